/*
 * Pairs a process section's name with its configuration status, as a plain holder for these two
 * values.
 */
using DRAVEVIO.Robotics.Math;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
    class ProcessSectionInfo
    {
        public string SectionName;

        public ConfigurationStatus ConfigurationStatus;

        /// <summary>
        /// The empty constructor gives an empty name and the enum's default status rather than
        /// null.
        /// </summary>
        public ProcessSectionInfo()
        {
            this.SectionName = string.Empty;
            this.ConfigurationStatus = default(ConfigurationStatus);
        }

        public ProcessSectionInfo(string SectionName, ConfigurationStatus ConfigurationStatus)
        {
            this.SectionName = SectionName;
            this.ConfigurationStatus = ConfigurationStatus;
        }
    }
}
