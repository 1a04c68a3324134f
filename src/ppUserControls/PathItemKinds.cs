/*
 * Names the path list, its helpers and the operations use for the kinds of a PathItem. Each takes
 * its values from what the item holds: ItemType holds a PathItem.eType value, InstructionType the
 * role of the target (LgTarget.e_InstructionType) and MotionType the motion type of the move's
 * description.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
    /// <summary>
    /// Item kinds compared with ItemType, alone or as a mask: a path start, a Cartesian target, a
    /// joint target (a section row), and either of the two as the items a move can go to.
    /// </summary>
    public static class PathItemType
    {
        public const int StartIndicator = (int)PathItem.eType.PathDivider;
        public const int TargetInstruction = (int)PathItem.eType.Target;
        public const int Move = (int)PathItem.eType.Target;
        public const int SectionRowInstruction = (int)PathItem.eType.JointTarget;
        public const int AMoveable = (int)PathItem.eType.Target | (int)PathItem.eType.JointTarget;
    }

    /// <summary>
    /// Motion kinds kept in PathItem.MotionType: joint targets count as Air, moving like a joint
    /// move, and a move without a move description counts as Other.
    /// </summary>
    public enum MotionTypes
    {
        Other = (int)MotionType.None,
        Air = (int)MotionType.Joint,
        CircularMove = (int)MotionType.Circular
    }

    /// <summary>
    /// Kinds of move instruction compared with InstructionType. A procedure call is an item
    /// without a target. Circle and via points report the role of their own target, so
    /// InstructionType never holds Circular or Via; the values lie outside the roles.
    /// </summary>
    public static class MoveInstructionType
    {
        public const int Circular = 0x800;
        public const int Via = 0x1000;
        public const int ProcCall = (int)LgTarget.InstructionTypes.Target;
    }

    /// <summary>
    /// Target roles that have an icon family of their own.
    /// </summary>
    public enum eMotionProcedureType
    {
        ApproachType = (int)LgTarget.e_InstructionType.Approach,
        DepartType = (int)LgTarget.e_InstructionType.Depart,
        StartType = (int)LgTarget.e_InstructionType.ProcStart,
        EndType = (int)LgTarget.e_InstructionType.ProcEnd
    }

    /// <summary>
    /// Roles shown with the move icons: a plain (air) move. The two circular process kinds are
    /// no role of a target; their values lie outside the roles.
    /// </summary>
    public enum eMotionProcType
    {
        MotionProc = (int)LgTarget.e_InstructionType.Air,
        MotionProcCirc = 0x800,
        MotionProcConnectCirc = 0x1000
    }

    /// <summary>
    /// The via targets of a process section, also shown with the move icons.
    /// </summary>
    public enum eMotionProcType2
    {
        ViaType = (int)LgTarget.e_InstructionType.ProcVia
    }

    public enum eMotionType
    {
        JointMotion = (int)MotionType.Joint,
        LinearMotion = (int)MotionType.Linear,
        CircularMotion = (int)MotionType.Circular
    }

    /// <summary>
    /// Action item kinds that choose the icon, as ItemType holds them. The procedure moves and
    /// the singularity and configuration settings have no kind of their own in PathItem.eType;
    /// their values follow after its last one.
    /// </summary>
    public enum eProcEventType
    {
        rrlSyncMoveOff = (int)PathItem.eType.SyncMoveOff,
        rrlSyncMoveOn = (int)PathItem.eType.SyncMoveOn,
        rrlWaitSyncTask = (int)PathItem.eType.WaitSyncTask,
        rrlMoveJProcDP = 0x800,
        rrlMoveLProcDP = 0x1000,
        rrlMoveCProcDP = 0x2000,
        rrlSingArea = 0x4000,
        rrlConfL = 0x8000
    }

    /// <summary>
    /// Indexes into the robot axis values of an interpolation record; NumberOfAxes is the length.
    /// </summary>
    public enum MoveItemDataRobotAxes
    {
        Axis1,
        Axis2,
        Axis3,
        Axis4,
        Axis5,
        Axis6,
        NumberOfAxes
    }

    /// <summary>
    /// Indexes into the external axis values of an interpolation record; NumberOfAxes is the
    /// length.
    /// </summary>
    public enum MoveItemDataExternalAxes
    {
        AxisA,
        AxisB,
        AxisC,
        AxisD,
        AxisE,
        AxisF,
        NumberOfAxes
    }
}
