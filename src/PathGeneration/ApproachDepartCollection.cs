/*
 * Holds named approach and depart styles, each with two ordered lists of target positions given as
 * translation and orientation vectors, and converts the whole collection to and from XML text with
 * XmlSerializer. Public fields and parameterless constructors are what the serializer reads and
 * writes. Conversion errors are swallowed: reading gives null and writing gives an empty string,
 * so callers must check for both.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


using System.Windows.Forms;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

// Approach and depart target styles

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    /// <summary>
    /// A translation plus an orientation vector, both zero by default.
    /// </summary>
    public class TargetPosition
    {
        /// <summary>
        /// Translation can be just a position or position and rotation.
        /// </summary>
        public Vector3 Translation = new Vector3(0,0,0);
        public Vector3 Orientation = new Vector3(0, 0, 0);
        public TargetPosition(Vector3 trans,Vector3 orientation) 
        {
            this.Translation = trans;
            this.Orientation = orientation;
        }
        /// <summary>
        /// Needed by XmlSerializer, which creates instances before filling their fields.
        /// </summary>
        public TargetPosition()
        {
 
        }
    }
    public class ApproachDepartStyle
    {
        public string Name ;

        public List<TargetPosition> ApproachTargets = new List<TargetPosition>();
        public List<TargetPosition> DepartTargets = new List<TargetPosition>();
        /// <summary>
        /// Contains compares by reference because TargetPosition does not override Equals, so the
        /// same object is added once, but two distinct objects with equal vectors are both added.
        /// </summary>
        public void AddApproachTarget(TargetPosition tp) 
        {
            if (!this.ApproachTargets.Contains(tp))
            {
                this.ApproachTargets.Add(tp);
            }

        }
        public void AddDepartTarget(TargetPosition tp) 
        {
            
            if (!this.DepartTargets.Contains(tp))
            {
                this.DepartTargets.Add(tp);
            }
        }
        /// <summary>
        /// Removing a target that is not in the list does nothing.
        /// </summary>
        public void RemoveApproachTarget(TargetPosition tp)
        {
            if (this.ApproachTargets.Contains(tp))
            {
                this.ApproachTargets.Remove(tp);
            }
        }
        public void RemoveDepartTarget(TargetPosition tp)
        {
            if (this.DepartTargets.Contains(tp))
            {
                this.DepartTargets.Remove(tp);
            }
        }
        /// <summary>
        /// Searches approach targets first, so an object in both lists is removed from the approach
        /// list only; a target in neither list throws ArgumentException.
        /// </summary>
        public void RemoveTargets(TargetPosition tp) 
        {
            if (this.ApproachTargets.Contains(tp))
            {
                this.ApproachTargets.Remove(tp);
            }
            else if (this.DepartTargets.Contains(tp))
            {
                this.DepartTargets.Remove(tp);
            }
            else 
            {
                ArgumentException myEx = new ArgumentException("The TargetPostion Not in the Container");
                throw myEx;
            }
        }
        
    }
    public class ApproachDepartCollection
    {
        public List<ApproachDepartStyle> ApproachDepartStyles = new List<ApproachDepartStyle>();

        public ApproachDepartCollection()
        {
            
        }
        /// <summary>
        /// Returns the first style whose name matches exactly, case-sensitive, or null when none
        /// does; with duplicate names the later styles are never found.
        /// </summary>
        public ApproachDepartStyle GetApproachDepartStyleByName(string name) 
        {
            foreach (ApproachDepartStyle s in this.ApproachDepartStyles) 
            {
                if (s.Name == name) 
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds a collection from text made by ToString. DTD processing is prohibited and no
        /// resolver is set, so no external resources are loaded. Any failure, including malformed
        /// XML or a null string, returns null.
        /// </summary>
        public static ApproachDepartCollection FromString(string str) 
        {
            try
            {
                DRAVEVIO.Robotics.RSPP.Machining.PathGeneration.ApproachDepartCollection DeserializeRobtarget = null;
                TextReader textReader = new StringReader(str);
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                XmlSerializer deserializer = new XmlSerializer(typeof(DRAVEVIO.Robotics.RSPP.Machining.PathGeneration.ApproachDepartCollection));
                DeserializeRobtarget = deserializer.Deserialize(XmlReader.Create(textReader, readerSettings)) as DRAVEVIO.Robotics.RSPP.Machining.PathGeneration.ApproachDepartCollection;
                return DeserializeRobtarget;
            }
            catch (Exception) 
            {
                return null;
            }
        }

        /// <summary>
        /// Serialises the collection as XML text; writing through a StringWriter makes the
        /// declaration state utf-16. Any failure returns an empty string.
        /// </summary>
        public override string ToString()
        {
            try
            {
                StringWriter textWriter = new StringWriter();
                XmlSerializer serializer = new XmlSerializer(typeof(DRAVEVIO.Robotics.RSPP.Machining.PathGeneration.ApproachDepartCollection));
                serializer.Serialize(textWriter, this);
                return textWriter.ToString();
            }
            catch (Exception)
            {
                return "";
            }

        }



    }
}
