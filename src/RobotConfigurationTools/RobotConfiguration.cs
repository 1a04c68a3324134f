/*
 * Holds a robot's arm, wrist and tool configuration as three plain integers, with enums that name
 * the values each may take.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools
{
    /// <summary>
    /// Robot configuration.
    /// </summary>
    public class RobotConfiguration
    {
        /// <summary>
        /// Public fields with no range check; values outside the enums are stored as given.
        /// </summary>
        public int ArmConfig;
        public int WristConfig;
        public int ToolConfig;

        public enum eArm : int
        {
            ElbowUpInfront = 1,
            ElbowDownInfront = 2,
            ElbowUpBehind = -1,
            ElbowDownBehind = -2
        }

        public enum eWrist : int
        {
            Positive = 1,
            Negative = -1
        }

        public enum eTool : int
        {
            Positive = 1,
            Neutral = 0,
            Negative = -1
        }

        /// <summary>
        /// The default is arm 1 (ElbowUpInfront), wrist 1 (Positive) and tool 0 (Neutral).
        /// </summary>
        public RobotConfiguration()
        {
            ArmConfig = 1;
            WristConfig = 1;
            ToolConfig = 0;
        }

        public RobotConfiguration(int ArmConfig, int WristConfig, int ToolConfig)
        {
            this.ArmConfig = ArmConfig;
            this.WristConfig = WristConfig;
            this.ToolConfig = ToolConfig;
        }
    }
}
