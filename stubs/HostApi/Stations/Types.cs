// Stand-in for the host's API: the station model (projects, tasks, targets, data, procedures, instructions, templates).
// Type declarations with their bases and the enums; members live beside them in this folder.

namespace DRAVEVIO.Robotics.RobotStudio
{
    public partial class Project : ProjectObject { }
    public partial class ProjectObject { }
    public partial class ProjectObjectChangedEventArgs : System.EventArgs { }
    public partial class UndoContext { }
    public delegate void ProjectObjectChangedEventHandler(object sender, ProjectObjectChangedEventArgs e);
    // Create and Insert name an addition, Delete a removal, Rename and TextChange a renaming (the
    // callers compare queued changes under either name).
    public enum ProjectObjectChangeType
    {
        Added = 0, Create = 0, Insert = 0,
        Removed = 1, Delete = 1,
        Renamed = 2, Rename = 2, TextChange = 2,
        Moved = 3,
        Attribute = 4,
        CreateChange = 5,
        ReferenceRename = 6,
        SupressedStateChanged = 8
    }
    public enum CancelUndoStepType { Rollback }
    public partial class Selection { }
    public partial class SelectionEventArgs : System.EventArgs { }
    public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);
}

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Station : Project { }
    public partial class RsIrc5Controller : ProjectObject { }
    public partial class RsMechanicalUnit : ProjectObject { }
    public partial class RsTask : ProjectObject { }
    public partial class RsTarget : ProjectObject { }
    public partial class RsRobTarget : RsDataDeclaration { }
    public partial class RsJointTarget : RsDataDeclaration { }
    public partial class RsWorkObject : RsDataDeclaration { }
    public partial class RsToolData : RsDataDeclaration { }
    public partial class RsLoadData : RsDataDeclaration { }
    public partial class RsDataDeclaration : ProjectObject { }
    public partial class RsDataDeclarationCollection : ProjectObjectCollection<RsDataDeclaration> { }
    public partial class RsGenericDataDeclaration : RsDataDeclaration { }
    public partial class RsPathProcedure : ProjectObject { }
    public partial class RsPathProcedureCollection : ProjectObjectCollection<RsPathProcedure> { }
    public partial class RsInstruction : ProjectObject { }
    public partial class RsMoveInstruction : RsInstruction { }
    public partial class RsActionInstruction : RsInstruction { }
    public partial class RsInstructionArgument : ProjectObject { }
    public partial class RsInstructionDescription : ProjectObject { }
    public partial class RsMoveInstructionDescription : RsInstructionDescription { }
    public partial class RsActionInstructionDescription : RsInstructionDescription { }
    public partial class RsInstructionParameter : ProjectObject { }
    public partial class RsInstructionParameterGroup : ProjectObject { }
    public partial class RsInstructionTemplate : ProjectObject { }
    public partial class RsProcessDefinition : ProjectObject { }
    public partial class RsProcessTemplate : ProjectObject { }
    public partial class Transform { }
    public partial class Attachment : ProjectObject { }
    public partial class AttachmentCollection : ProjectObjectCollection<Attachment> { }
    public partial class SyncLogMessage { }
    public static partial class Simulator { }
    // The stored numbers are 0 variable, 1 persistent, 2 constant, 3 calibration data (the
    // generic-data dialog selects its list entry by that number); Var, NVar and Const are the
    // RAPID keywords of the first three.
    public enum RapidStorageType
    {
        Variable = 0, Var = 0,
        PersistentVariable = 1, Persistent = 1, NVar = 1,
        Constant = 2, Const = 2,
        CalibData = 3,
        TVar = 4,
        Preferred = 5,
        Shared = 6
    }
    // The add-in compares motion types as numbers too: 0 joint, 1 linear, 2 circular.
    public enum MotionType { None = -1, Joint = 0, Linear = 1, Circular = 2 }
    public enum RsPointType { None, Normal, Via, Circle, ToPoint, ToJointPos, Path }
    public enum ParameterAccessMode { ReadOnly, ReadWrite, InOut, Persistent, Variable, Reference, I5Struct }
    // Both names mean from the station to the controller.
    public enum SyncDirection { StationToController = 0, FromRobotStudio = 0 }
    public enum SyncLogMessageSeverity { Information, Warning, Error }
    public enum SimulationState { Ready, Running }
    public enum SystemState { Starting, Started }
    public enum MechanicalUnitActivationMode { Active, Deactivated }
}
