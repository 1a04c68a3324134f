// Stand-in for the host's API: the robot mechanism and its kinematics.
// Type declarations; members live beside them in this folder.

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Mechanism { }
    public partial class RobotAxisValues { }
    public partial class ExternalAxisValues { }
    public partial class ConfigurationData { }
    public partial class ForwardKinematicsResult { }
    public partial class Flange { }
    public enum MechanismType { Robot, RobotArm, SerialRobot, SerialArm, ExternalAxis, ExternalAxesStationary, ExternalMechanicalUnit, ExternalRailTrackGantry, External, SimpleDevice, Device, DeviceArm, SwivelPositioner, GeneralMechanism, Other }
    public enum JointType { Revolute, Prismatic, Linear }
    public enum ConfigurationStatus { None, Undefined, Valid, OK, NotValidConfig, Invalid, Bad, Failed, NoSolution, Preferred, Nearest, Default, Last, Joints, Calculated, Used, NotUsed, Executed, Unvalidated, On, Off, Disabled, NotInSync, OutSync, InvalidStateJointUndefined }
}
