// Stand-in for the host's API: the robot mechanism and its kinematics.
// Type declarations; members live beside them in this folder.

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Mechanism : GraphicComponent { }
    public partial class RobotAxisValues { }
    public partial class ExternalAxisValues { }
    public partial struct ConfigurationData { }
    public enum ForwardKinematicsResult { Success, OutsideJointLimits }
    public partial class Flange { }

    /// <summary>
    /// Kinds of mechanism. The add-in names the one kind of robot arm and the one kind of external
    /// axis unit in several ways; the names of one kind share a value (0 robot, 3 other).
    /// </summary>
    public enum MechanismType
    {
        Robot = 0,
        RobotArm = Robot,
        SerialArm = Robot,
        SerialRobot = Robot,
        ExternalAxis = 3,
        Other = ExternalAxis,
        External = ExternalAxis,
        ExternalAxesStationary = ExternalAxis,
        ExternalMechanicalUnit = ExternalAxis,
        ExternalRailTrackGantry = ExternalAxis,
        SimpleDevice = ExternalAxis,
        Device = ExternalAxis,
        DeviceArm = ExternalAxis,
        SwivelPositioner = ExternalAxis,
        GeneralMechanism = ExternalAxis,
    }

    /// <summary>A joint turns (radians) or slides (metres); Prismatic and Linear are the same.</summary>
    public enum JointType { Revolute = 0, Prismatic = 1, Linear = Prismatic }

    /// <summary>
    /// State of a robtarget's configuration, ordered so that a path takes the lowest state of its
    /// targets: -1 no solution, 0 not checked yet (every edit resets to it), 1 a configuration was
    /// found, 2 the configuration is confirmed (chosen, jumped to or run).
    /// </summary>
    public enum ConfigurationStatus
    {
        NoSolution = -1,
        Failed = NoSolution,
        Bad = NoSolution,
        NotUsed = NoSolution,
        InvalidStateJointUndefined = NoSolution,

        Undefined = 0,
        None = Undefined,
        NotValidConfig = Undefined,
        Invalid = Undefined,
        Default = Undefined,
        Off = Undefined,
        Unvalidated = Undefined,
        Disabled = Undefined,

        Calculated = 1,
        Preferred = Calculated,
        Nearest = Calculated,
        NotInSync = Calculated,
        OutSync = Calculated,
        Last = Calculated,

        Valid = 2,
        OK = Valid,
        On = Valid,
        Executed = Valid,
        Used = Valid,
        Joints = Valid,
    }
}
