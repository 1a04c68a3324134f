/*
 * Saves a whole machining cell as one indented UTF-8 XML project file. The file has a fixed order:
 * project information, then user settings (process type, default target parameters, learning
 * parameters), then one Path element per path. Each path holds its tool and work object names,
 * both process parameter blocks, the wear offset, its taught targets and its learned targets.
 * Every WriteStartElement is paired with a WriteEndElement, and each end call closes the most
 * recently opened element, so moving or dropping a single call changes the nesting of everything
 * after it. SerializeHelper writes the robtarget and parameter fragments into the same open
 * writer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.Robotics.Controllers;
using System.Xml;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using System.IO;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface
{
    public class MFCFileGenerator
    {
        /// <summary>
        /// Creates the file at local, replacing an existing file, and closes it when done. Every
        /// Index attribute written below is the zero-based position in its list, so a reader can
        /// rebuild the order from it.
        /// </summary>
        public void WriteProjectFileV2(string local, MachiningCellV2 cell)
        {
            XmlTextWriter wr = new XmlTextWriter(local, Encoding.UTF8);
            try
            {
            wr.Formatting = Formatting.Indented;
            wr.WriteStartDocument();
            wr.WriteStartElement("MFCProjectFile");
            // The version attribute is a fixed string and does not come from the cell.
            wr.WriteAttributeString("Version", "2.000");

            //-----------------
            // Project Info.
            //-----------------
            wr.WriteStartElement("Information");
            wr.WriteElementString("MFCProjectName", cell.ProjectFileName);
            wr.WriteElementString("RapidProgramFileName", cell.RapidProgramFileName);
            wr.WriteElementString("PictureName", cell.PictureName);
            wr.WriteElementString("Description", cell.Description);
            // The timestamp is the moment of saving, not a value stored in the cell.
            wr.WriteElementString("Datetime", DateTime.Now.ToString());
            wr.WriteEndElement();

            //-------------------------
            // User settings
            //-------------------------
            wr.WriteStartElement("UserSettings");
            wr.WriteElementString("ProcessType", cell.ProcessType.ToString());

            wr.WriteStartElement("NewTargetParameters");
            wr.WriteElementString("SpeedName", cell.DefaultTargetPara.SpeedName);
            wr.WriteElementString("ZoneName", cell.DefaultTargetPara.ZoneName);
            wr.WriteElementString("ForceMagn", cell.DefaultTargetPara.ForceMagn.ToString());
            wr.WriteEndElement();

            wr.WriteStartElement("LearningParameters");
            wr.WriteElementString("LearningSpeed", cell.LearningPara.Speed.ToString());
            wr.WriteElementString("LearningForceMagn", cell.LearningPara.LearningForceMagn.ToString());
            // The stored direction is cast to ForceDirection so that the enum member name is
            // written. A value with no matching member would be written as its digits.
            wr.WriteElementString("LearningForceDirection", ((ForceDirection)cell.LearningPara.LearningForceDirection).ToString());
            wr.WriteElementString("PathAccuracy", cell.LearningPara.PathAccuracy.ToString());
            wr.WriteElementString("MinDistance", cell.LearningPara.MinDistance.ToString());
            wr.WriteElementString("MaxDistance", cell.LearningPara.MaxDistance.ToString());
            wr.WriteEndElement();

            // Closes UserSettings. Its two nested blocks were already closed just above.
            wr.WriteEndElement();

            //-------------------------
            // Path List
            //-------------------------
            wr.WriteStartElement("PathList");
            // Paths are read by position from 0 to Count-1, and that position becomes the Index
            // attribute.
            for (int i = 0; i < cell.Count; i++)
            {
                MachiningPath path = cell[i];
                wr.WriteStartElement("Path");
                wr.WriteAttributeString("Index", i.ToString());

                // Path Info
                wr.WriteElementString("Name", path.Name);
                wr.WriteElementString("ToolName", path.ToolName);
                wr.WriteElementString("WobjName", path.WobjName);
                wr.WriteElementString("ExportedModuleName", path.ExportedModuleName);

                // apply odd process parameter in v1.
                SerializeHelper.WriteGrindingPara(wr, path.GrindingPara);
                SerializeHelper.WriteDeburringPara(wr, path.DeburringPara);

                // Apply to path. Offset the path to compensate wear
                wr.WriteStartElement("OffsetPathToCompensateWearParameters");
                wr.WriteElementString("DeltaY", path.OffsetPathDeltaY.ToString());
                wr.WriteElementString("DeltaZ", path.OffsetPathDeltaZ.ToString());
                wr.WriteEndElement();

                // Taught point list
                wr.WriteStartElement("TaughtTargetList");
                // A path indexes its own taught targets the same way the cell indexes its paths.
                for (int j = 0; j < path.Count; j++)
                {
                    MachiningTarget robt = path[j];
                    wr.WriteStartElement("TaughtTarget");
                    wr.WriteAttributeString("Index", j.ToString());

                    wr.WriteElementString("Name", robt.Name);
                    wr.WriteElementString("TargetType", robt.TargetType.ToString());
                    wr.WriteElementString("Status", robt.Status.ToString());
                    wr.WriteElementString("Move", robt.Move.ToString());
                    wr.WriteElementString("Force", robt.Force.ToString());
                    wr.WriteElementString("Speed", robt.Speed);
                    wr.WriteElementString("Zone", robt.Zone);
                    // following info are used to re-generate program data. But this is obviously waste of space. Be careful.
                    SerializeHelper.WriteRobTarget(wr, robt.Target);
                    wr.WriteEndElement();
                }
                wr.WriteEndElement();

                // Learned target list
                wr.WriteStartElement("LearnedTargetList");
                // An empty LearnedTargetList element is still written for an unlearned path, so
                // every Path always contains the element.
                if (path.Learned)
                {
                    for (int j = 0; j < path.LearnedPointList.Count; j++)
                    {
                        RobTarget robt = path.LearnedPointList[j];
                        wr.WriteStartElement("LearnedTarget");
                        wr.WriteAttributeString("Index", j.ToString());

                        SerializeHelper.WriteRobTarget(wr, robt);

                        wr.WriteEndElement();
                    }
                }
                wr.WriteEndElement();

                wr.WriteEndElement(); // path
            }
            // Closes PathList, and the next end call closes the MFCProjectFile root.
            wr.WriteEndElement(); // path list

            wr.WriteEndElement();
            wr.WriteEndDocument();
            }
            finally
            {
                // Close flushes the buffered XML and releases the file handle. Until this runs the
                // file may be incomplete on disk.
                wr.Close();
            }
        }
    }
}
