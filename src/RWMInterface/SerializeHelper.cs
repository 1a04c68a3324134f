/*
 * Writes fragments of the project file into an XmlTextWriter that the caller has already opened
 * and positioned. Each helper opens exactly one element, writes child elements holding the
 * ToString text of each field, and closes that element again. This leaves the writer's nesting as
 * it found it, so the caller can call these helpers between its own start and end calls in any
 * order. The caller still owns the writer and must close it.
 */
using System.Xml;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface
{
    internal class SerializeHelper
    {
        /// <summary>
        /// Serialize a RobTarget object  (without write to file )
        /// </summary>
        /// <param name="robTarget">RobTarget</param>
        public static void WriteRobTarget(XmlTextWriter wr, RobTarget robTarget)
        {
            // The pose is split into four child groups in a fixed order: Trans, Rot, Robconf, then
            // Extax.
            wr.WriteStartElement("RobTarget");
            wr.WriteStartElement("Trans");
            wr.WriteElementString("X", robTarget.Trans.X.ToString());
            wr.WriteElementString("Y", robTarget.Trans.Y.ToString());
            wr.WriteElementString("Z", robTarget.Trans.Z.ToString());
            wr.WriteEndElement();

            // Rotate

            wr.WriteStartElement("Rot");
            // Quaternion components are written exactly as stored. Nothing here normalizes them.
            wr.WriteElementString("Q1", robTarget.Rot.Q1.ToString());
            wr.WriteElementString("Q2", robTarget.Rot.Q2.ToString());
            wr.WriteElementString("Q3", robTarget.Rot.Q3.ToString());
            wr.WriteElementString("Q4", robTarget.Rot.Q4.ToString());
            wr.WriteEndElement();

            // robconf

            wr.WriteStartElement("Robconf");
            // Only these four configuration fields are saved.
            wr.WriteElementString("Cf1", robTarget.Robconf.Cf1.ToString());
            wr.WriteElementString("Cf4", robTarget.Robconf.Cf4.ToString());
            wr.WriteElementString("Cf6", robTarget.Robconf.Cf6.ToString());
            wr.WriteElementString("Cfx", robTarget.Robconf.Cfx.ToString());
            wr.WriteEndElement();

            // extax

            wr.WriteStartElement("Extax");
            // All six external axis values are always written, whether or not an axis is in use.
            wr.WriteElementString("Eax_a", robTarget.Extax.Eax_a.ToString());
            wr.WriteElementString("Eax_b", robTarget.Extax.Eax_b.ToString());
            wr.WriteElementString("Eax_c", robTarget.Extax.Eax_c.ToString());
            wr.WriteElementString("Eax_d", robTarget.Extax.Eax_d.ToString());
            wr.WriteElementString("Eax_e", robTarget.Extax.Eax_e.ToString());
            wr.WriteElementString("Eax_f", robTarget.Extax.Eax_f.ToString());
            wr.WriteEndElement();

            wr.WriteEndElement();
        }

        public static void WriteGrindingPara(System.Xml.XmlTextWriter wr, GrindingParameter grindingPara)
        {
            wr.WriteStartElement("PressureProcessExportParameters");
            wr.WriteElementString("ForceX", grindingPara.ForceX.ToString());
            wr.WriteElementString("ForceY", grindingPara.ForceY.ToString());
            wr.WriteElementString("ForceZ", grindingPara.ForceZ.ToString());
            // ForceFrame is cast to ReferenceForceFrame so that the enum name, not a number, goes
            // into the file.
            wr.WriteElementString("ForceFrame", ((ReferenceForceFrame)grindingPara.ForceFrame).ToString());
            wr.WriteElementString("Threshold", grindingPara.Threshold.ToString());
            wr.WriteElementString("ApproachChangeRate", grindingPara.ApproachChangeRate.ToString());
            wr.WriteElementString("DampingPara", grindingPara.DampingPara.ToString());
            wr.WriteElementString("TimeoutValue", grindingPara.TimeoutValue.ToString());
            wr.WriteElementString("RetreatChangeRate", grindingPara.RetreatChangeRate.ToString());
            wr.WriteElementString("ZeroContactForce", grindingPara.ZeroContactForce.ToString());
            // A Boolean field is written as its ToString text, "True" or "False".
            wr.WriteElementString("UseFFW", grindingPara.UseFFW.ToString());
            wr.WriteEndElement();
        }

        public static void WriteDeburringPara(System.Xml.XmlTextWriter wr, DeburringParameter deburringPara)
        {
            // The element name differs from the parameter class name, so a reader must look for
            // this tag to find the DeburringParameter values.
            wr.WriteStartElement("SpeedChangeProcessExportParameters");
            wr.WriteElementString("RefForce", deburringPara.RefForce.ToString());
            wr.WriteElementString("RecoveryName", deburringPara.RecoveryName);
            wr.WriteElementString("MultiRecover", deburringPara.MultiRecover.ToString());
            wr.WriteElementString("NonStop", deburringPara.NonStop.ToString());
            wr.WriteElementString("SpeedRatioMin", deburringPara.SpeedRatioMin.ToString());
            wr.WriteElementString("SpeedLevels", deburringPara.SpeedLevels.ToString());
            wr.WriteElementString("CutOffFreq", deburringPara.CutOffFreq.ToString());
            wr.WriteEndElement();
        }

    }
}
