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
        /// <param name="obj">RobTarget</param>
        public static void WriteRobTarget(XmlTextWriter wr, RobTarget obj)
        {
            // The pose is split into four child groups in a fixed order: Trans, Rot, Robconf, then
            // Extax.
            wr.WriteStartElement("RobTarget");
            wr.WriteStartElement("Trans");
            wr.WriteElementString("X", obj.Trans.X.ToString());
            wr.WriteElementString("Y", obj.Trans.Y.ToString());
            wr.WriteElementString("Z", obj.Trans.Z.ToString());
            wr.WriteEndElement();

            // Rotate

            wr.WriteStartElement("Rot");
            // Quaternion components are written exactly as stored. Nothing here normalizes them.
            wr.WriteElementString("Q1", obj.Rot.Q1.ToString());
            wr.WriteElementString("Q2", obj.Rot.Q2.ToString());
            wr.WriteElementString("Q3", obj.Rot.Q3.ToString());
            wr.WriteElementString("Q4", obj.Rot.Q4.ToString());
            wr.WriteEndElement();

            // robconf

            wr.WriteStartElement("Robconf");
            // Only these four configuration fields are saved.
            wr.WriteElementString("Cf1", obj.Robconf.Cf1.ToString());
            wr.WriteElementString("Cf4", obj.Robconf.Cf4.ToString());
            wr.WriteElementString("Cf6", obj.Robconf.Cf6.ToString());
            wr.WriteElementString("Cfx", obj.Robconf.Cfx.ToString());
            wr.WriteEndElement();

            // extax

            wr.WriteStartElement("Extax");
            // All six external axis values are always written, whether or not an axis is in use.
            wr.WriteElementString("Eax_a", obj.Extax.Eax_a.ToString());
            wr.WriteElementString("Eax_b", obj.Extax.Eax_b.ToString());
            wr.WriteElementString("Eax_c", obj.Extax.Eax_c.ToString());
            wr.WriteElementString("Eax_d", obj.Extax.Eax_d.ToString());
            wr.WriteElementString("Eax_e", obj.Extax.Eax_e.ToString());
            wr.WriteElementString("Eax_f", obj.Extax.Eax_f.ToString());
            wr.WriteEndElement();

            wr.WriteEndElement();
        }

        public static void WriteGrindingPara(System.Xml.XmlTextWriter wr, GrindingParameter obj)
        {
            wr.WriteStartElement("PressureProcessExportParameters");
            wr.WriteElementString("ForceX", obj.ForceX.ToString());
            wr.WriteElementString("ForceY", obj.ForceY.ToString());
            wr.WriteElementString("ForceZ", obj.ForceZ.ToString());
            // ForceFrame is cast to ReferenceForceFrame so that the enum name, not a number, goes
            // into the file.
            wr.WriteElementString("ForceFrame", ((ReferenceForceFrame)obj.ForceFrame).ToString());
            wr.WriteElementString("Threshold", obj.Threshold.ToString());
            wr.WriteElementString("ApproachChangeRate", obj.ApproachChangeRate.ToString());
            wr.WriteElementString("DampingPara", obj.DampingPara.ToString());
            wr.WriteElementString("TimeoutValue", obj.TimeoutValue.ToString());
            wr.WriteElementString("RetreatChangeRate", obj.RetreatChangeRate.ToString());
            wr.WriteElementString("ZeroContactForce", obj.ZeroContactForce.ToString());
            // A Boolean field is written as its ToString text, "True" or "False".
            wr.WriteElementString("UseFFW", obj.UseFFW.ToString());
            wr.WriteEndElement();
        }

        public static void WriteDeburringPara(System.Xml.XmlTextWriter wr, DeburringParameter obj)
        {
            // The element name differs from the parameter class name, so a reader must look for
            // this tag to find the DeburringParameter values.
            wr.WriteStartElement("SpeedChangeProcessExportParameters");
            wr.WriteElementString("RefForce", obj.RefForce.ToString());
            wr.WriteElementString("RecoveryName", obj.RecoveryName);
            wr.WriteElementString("MultiRecover", obj.MultiRecover.ToString());
            wr.WriteElementString("NonStop", obj.NonStop.ToString());
            wr.WriteEndElement();
        }

    }
}
