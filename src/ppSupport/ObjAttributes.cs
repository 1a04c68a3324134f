/*
 * Reads and writes typed values (string, int, double, bool, Vector3) in a project object's
 * attribute table under string keys. Each write checks whether the key exists and compares the new
 * value with the stored one, calling Attributes.Add only when the key is missing or the value
 * differs; Add therefore both inserts and overwrites. Reads return a fallback when the key is
 * missing: zero, false, empty, a zero vector, or the caller's default. Any exception, such as a
 * stored value of another type, is logged as a warning and swallowed. Vector3 values are stored as
 * XML text.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport
{
    public class ObjAttributes
    {
        /// <summary>
        /// True only when "Private" holds the int 1. A missing key, any other number, or a non-int
        /// value (ReadInt logs it and returns 0) gives false.
        /// </summary>
        public static bool RsProcessDefinitionIsPrivate(ProjectObject Obj)
        {
            if (Obj.Attributes.ContainsAttributeKey("Private"))
            {
                if (ReadInt(Obj, "Private", 0) == 1)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        public static void WriteString(ProjectObject Obj, string Key, string value)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    // When the key exists, the value is re-added only if it differs from the
                    // stored one, so writing an unchanged value touches nothing.
                    if (value != ObjAttributes.ReadString(Obj, Key))
                        Obj.Attributes.Add(Key, value);
                }
                else
                    Obj.Attributes.Add(Key, value);
            }
            catch (Exception e)
            {
                // Failures are only logged; the caller gets no sign that the value was not stored.
                MainClass.OutputLog(LogMessageSeverity.Warning, "WriteString Attribute Key: " + Key, e.Message);
            }
        }

        public static void Remove(ProjectObject Obj, string Key)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    Obj.Attributes.Remove(Key);
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "Remove Attribute Key: " + Key, e.Message);
            }
        }

        public static string ReadString(ProjectObject Obj, string Key)
        {
            try
            {
                // The as cast yields null when the stored value is not a string. This overload can
                // therefore return null, while a missing key gives an empty string.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return Obj.Attributes[Key] as string;
                else
                    return string.Empty;
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "ReadString Attribute Key: " + Key, e.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Default is used only for a missing key or an exception; a stored non-string value still
        /// comes back as null.
        /// </summary>
        public static string ReadString(ProjectObject Obj, string Key, string Default)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return Obj.Attributes[Key] as string;
                else
                    return Default;
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "ReadString Attribute Key: " + Key, e.Message);
                return Default;
            }
        }

        public static void WriteInt(ProjectObject Obj, string Key, int value)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    // A mistyped stored value makes ReadInt log a warning and return 0, and that 0
                    // is what the comparison sees.
                    if (value != ObjAttributes.ReadInt(Obj, Key))
                        Obj.Attributes.Add(Key, value);
                }
                else
                    Obj.Attributes.Add(Key, value);
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "WriteInt Attribute Key: " + Key, e.Message);
            }
        }

        public static int ReadInt(ProjectObject Obj, string Key)
        {
            try
            {
                // Unboxing needs the stored object to be exactly an int; a boxed long or double
                // throws, and the catch returns 0.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (int)Obj.Attributes[Key];
                else
                    return 0;
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "ReadInt Attribute Key: " + Key, e.Message);
                return 0;
            }
        }

        public static int ReadInt(ProjectObject Obj, string Key, int Default)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (int)Obj.Attributes[Key];
                else
                    return Default;
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "ReadInt Attribute Key: " + Key, e.Message);
                return Default;
            }
        }

        public static void WriteDouble(ProjectObject Obj, string Key, double value)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    // Uses exact double equality, so any difference, however small, is written.
                    if (value != ObjAttributes.ReadDouble(Obj, Key))
                        Obj.Attributes.Add(Key, value);
                }
                else
                    Obj.Attributes.Add(Key, value);
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "WriteDouble Attribute Key: " + Key, e.Message);
            }
        }

        public static double ReadDouble(ProjectObject Obj, string Key)
        {
            try
            {
                // As with ReadInt, a stored value that is not a boxed double, such as an int,
                // throws on unboxing, and the catch returns 0.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (double)Obj.Attributes[Key];
                else
                    return 0;
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "ReadDouble Attribute Key: " + Key, e.Message);
                return 0;
            }
        }
        public static double ReadDouble(ProjectObject Obj, string Key, double Default)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (double)Obj.Attributes[Key];
                else
                    return Default;
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "ReadDouble Attribute Key: " + Key, e.Message);
                return Default;
            }
        }

        public static void WriteBool(ProjectObject Obj, string Key, bool value)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    if (value != ObjAttributes.ReadBool(Obj, Key))
                        Obj.Attributes.Add(Key, value);
                }
                else
                    Obj.Attributes.Add(Key, value);
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "WriteBool Attribute Key: " + Key, e.Message);
            }
        }

        public static bool ReadBool(ProjectObject Obj, string Key)
        {
            try
            {
                // A missing key and a failed cast both give false, so callers cannot tell those
                // cases apart from a stored false.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (bool)Obj.Attributes[Key];
                else
                    return false;
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "ReadBool Attribute Key: " + Key, e.Message);
                return false;
            }
        }

        public static bool ReadBool(ProjectObject Obj, string Key, bool Default)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (bool)Obj.Attributes[Key];
                else
                    return Default;
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "ReadBool Attribute Key: " + Key, e.Message);
                return Default;
            }
        }

        public static void WriteVector3(ProjectObject Obj, string Key, Vector3 value)
        {
            try
            {
                XmlSerializer ser;
                StringBuilder strbldr;
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    // The stored XML is decoded and compared first, so an equal vector is not
                    // serialized again.
                    if (value != ReadVector3(Obj, Key))
                    {
                        ser = new XmlSerializer(typeof(Vector3));
                        strbldr = new StringBuilder();
                        ser.Serialize(new StringWriter(strbldr), value);
                        Obj.Attributes.Add(Key, strbldr.ToString());
                    }
                }
                else
                {
                    // Both branches write the same XML text, built through a StringWriter over the
                    // builder.
                    ser = new XmlSerializer(typeof(Vector3));
                    strbldr = new StringBuilder();
                    ser.Serialize(new StringWriter(strbldr), value);
                    Obj.Attributes.Add(Key, strbldr.ToString());
                }
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "WriteVector3 Attribute Key: " + Key, e.Message);
            }
        }

        public static Vector3 ReadVector3(ProjectObject Obj, string Key)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    // If the stored value is not a string this is null. Constructing the
                    // StringReader then throws, and the catch returns the zero vector.
                    var strbldr = Obj.Attributes[Key] as string;

                    var ser = new XmlSerializer(typeof(Vector3));
                    var value = (Vector3)ser.Deserialize(new StringReader(strbldr));

                    return value;
                }
                else
                    return new Vector3(0, 0, 0);
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "ReadVector3 Attribute Key: " + Key, e.Message);
                return new Vector3(0, 0, 0);
            }
        }

        /// <summary>
        /// Same decoding as above, but a missing key or any failure returns the caller's Default.
        /// </summary>
        public static Vector3 ReadVector3(ProjectObject Obj, string Key, Vector3 Default)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    var strbldr = Obj.Attributes[Key] as string;

                    var ser = new XmlSerializer(typeof(Vector3));
                    var value = (Vector3)ser.Deserialize(new StringReader(strbldr));

                    return value;
                }
                else
                    return Default;
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "ReadVector3 Attribute Key: " + Key, e.Message);
                return Default;
            }
        }
    }
}
