/*
 * Names SelectConfiguration uses for the values of a RobotConfiguration and for the working space
 * a configuration's Cfx reports. The arm, wrist and tool names take the values of
 * RobotConfiguration.eArm, eWrist and eTool, which the configuration form's buttons carry too.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools
{
    /// <summary>
    /// Arm settings: the arm in front of or behind the base, with the elbow up (normal) or down
    /// (arm backwards).
    /// </summary>
    public enum ArmBacking
    {
        FrontNormal = (int)RobotConfiguration.eArm.ElbowUpInfront,
        FrontArmBackwards = (int)RobotConfiguration.eArm.ElbowDownInfront,
        BackNormal = (int)RobotConfiguration.eArm.ElbowUpBehind,
        BackArmBackwards = (int)RobotConfiguration.eArm.ElbowDownBehind
    }

    /// <summary>
    /// Wrist settings by the sign of axis 5.
    /// </summary>
    public enum PositiveNegative
    {
        Positive = (int)RobotConfiguration.eWrist.Positive,
        Negative = (int)RobotConfiguration.eWrist.Negative,
        Zero = 0
    }

    /// <summary>
    /// Tool settings by the quadrant of axis 6: around zero, negative or positive.
    /// </summary>
    public enum ToolBacking
    {
        Config1 = (int)RobotConfiguration.eTool.Neutral,
        Config2 = (int)RobotConfiguration.eTool.Negative,
        Config3 = (int)RobotConfiguration.eTool.Positive
    }

    /// <summary>
    /// Working spaces reported in Cfx, two values for each arm setting.
    /// </summary>
    public enum CfWorkingSpace
    {
        Front = 0,
        Front2 = 1,
        Back = 2,
        Back2 = 3,
        Backside = 4,
        Backside2 = 5,
        Frontside = 6,
        Frontside2 = 7
    }
}
