/*
 * Keeps the tool geometry properties for a tool data object, stored on that object as an XML
 * string attribute. The constructor reads that attribute and otherwise falls back to a defaults
 * file in the product's app data directory. When that file is missing or unreadable, it builds
 * fixed defaults and writes them to the file. Edits persist only through WritePropertiesToObject.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    internal class LgPpTool
    {
        private const string cKeyToolProperties = "ppToolProperties";

        public RsToolData ToolData;
        public ProcessPacToolGeometryProperties Properties;

        //================================================================================
        public LgPpTool(RsToolData ToolData)
        {
            this.ToolData = ToolData;
            Properties = ReadPropertiesFromObject();
            if (Properties == null)
            {
                Properties = LoadDefaultData(AppSettings.cProductAppDataDirectory + "InitToolGeometryProperties_5_08.xml");
            }
            // The name always comes from the tool data, even when the stored or default properties
            // carry another one, so a renamed tool is picked up on the next load.
            Properties.Name = ToolData.Name;
        }

        //================================================================================
        public void Dispose()
        {
            // Only drops the references. Edits to Properties are lost unless
            // WritePropertiesToObject ran first.
            ToolData = null;
            Properties = null;
        }

        //================================================================================
        public void WritePropertiesToObject()
        {
            try
            {
                // Any serialization or attribute write error is logged as a warning and swallowed,
                // and the method returns normally either way.
                XmlSerializer serializer = new XmlSerializer(typeof(ProcessPacToolGeometryProperties));
                StringBuilder sb = new StringBuilder();

                TextWriter textWriter = new StringWriter(sb);
                serializer.Serialize(textWriter, Properties);

                ObjAttributes.WriteString(ToolData, cKeyToolProperties, sb.ToString());
            }
            catch (Exception ex)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "Failed to write tool properties to object.", ex.Message);
            }
        }

        //================================================================================
        private ProcessPacToolGeometryProperties ReadPropertiesFromObject()
        {
            ProcessPacToolGeometryProperties tempToolProperties = null;
            string xmlString = ObjAttributes.ReadString(ToolData, cKeyToolProperties, String.Empty);
            // An empty or absent attribute gives null, which sends the constructor to the
            // defaults. There is no catch here, so a stored string that fails to deserialize
            // throws out of the constructor.
            if (xmlString.Length > 0)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProcessPacToolGeometryProperties));
                tempToolProperties =
                    (ProcessPacToolGeometryProperties)serializer.Deserialize(new StringReader(xmlString));
            }
            return tempToolProperties;
        }

        //================================================================================
        private ProcessPacToolGeometryProperties LoadDefaultData(string FileName)
        {
            ProcessPacToolGeometryProperties tempToolProperties;

            TextReader textReader = null;

            try
            {
                if (File.Exists(FileName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProcessPacToolGeometryProperties));

                    // Clearing XmlResolver keeps the reader from resolving external entities or
                    // DTDs referenced in the file.
                    textReader = new StreamReader(FileName);
                    XmlTextReader reader = new XmlTextReader(textReader);
                    reader.XmlResolver = null;

                    tempToolProperties =
                        (ProcessPacToolGeometryProperties)serializer.Deserialize(reader);

                    textReader.Close();

                    // Validate runs after the reader is closed. If it or the parse throws, the
                    // catch below replaces the result with the fixed defaults.
                    tempToolProperties.Validate();
                }
                else
                {
                    // A missing file gets the fixed defaults written to it, so the next load finds
                    // a file.
                    tempToolProperties = new ProcessPacToolGeometryProperties(
                        "DefaultToolGeometryProperties",
                        0.015,
                        new Vector3(0.009501, 0, 0.0165),
                        0.003,
                        new Vector3(0.009501, 0, 0.0165),
                        0.003,
                        0.001);
                    SaveDefaultData(tempToolProperties, FileName);
                }
            }
            catch
            {
                // A file that fails to parse or validate is overwritten with the same fixed
                // defaults.
                if (textReader != null)
                    textReader.Close();
    
                tempToolProperties = new ProcessPacToolGeometryProperties(
                    "DefaultToolGeometryProperties",
                    0.015,
                    new Vector3(0.009501, 0, 0.0165),
                    0.003,
                    new Vector3(0.009501, 0, 0.0165),
                    0.003,
                    0.001);    
                SaveDefaultData(tempToolProperties, FileName);
            }

            return tempToolProperties;
        }

        //================================================================================
        private void SaveDefaultData(ProcessPacToolGeometryProperties toolProperties,
            string FileName)
        {
            XmlSerializer serializer =
                new XmlSerializer(typeof(ProcessPacToolGeometryProperties));
            StringBuilder sb = new StringBuilder();

            // StreamWriter creates the file or overwrites an existing one.
            TextWriter textWriter = new StreamWriter(FileName);
            serializer.Serialize(textWriter, toolProperties);
            textWriter.Close();
        }
    }
}
