/*
 * The process a robot task runs. RobotProcessType names the process kinds of both robots and
 * process templates: Generic for the normal process without force control, Machining for the
 * force-controlled pressure process and Machining_SpdChg for the force-controlled speed-change
 * process. A robot's Type is the number of its kind, so a robot with force-controlled machining
 * has Type 0x04, and its instruction descriptions lie in the subfolder named after its kind.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.CAPI
{
    public class PpRobotProcess
    {
        /// <summary>
        /// Generic comes first, so a template whose stored type is missing counts as Generic.
        /// GeneralProcess is the same kind: the template import keeps default(RobotProcessType),
        /// the template properties form edits GeneralProcess, and the force-control export calls
        /// Generic the normal process.
        /// </summary>
        public enum RobotProcessType
        {
            Generic = 0,
            GeneralProcess = Generic,
            Machining_SpdChg = 2,
            Machining = 4,
        }

        /// <summary>
        /// The number of the robot's RobotProcessType.
        /// </summary>
        public int Type;

        public PpRobotProcess(RobotProcessType ProcessType)
        {
            Type = (int)ProcessType;
        }

        /// <summary>
        /// Subfolder of the move and action instruction directories that holds the descriptions
        /// of this process, for example Machining for Type 0x04.
        /// </summary>
        public string ApplicationDirectoryName
        {
            get { return ((RobotProcessType)Type).ToString(); }
        }
    }
}
