// Stand-in for the host's API: the station model (projects, tasks, targets, data, procedures, instructions, templates).
// Type declarations; members live beside them in this folder.

namespace DRAVEVIO.Robotics.RobotStudio
{
    public partial class Project { }
    public partial class ProjectObject { }
    public partial class ProjectObjectChangedEventArgs { }
    public partial class UndoContext { }
    public delegate void ProjectObjectChangedEventHandler(object sender, ProjectObjectChangedEventArgs e);
    public enum ProjectObjectChangeType { Added, Removed, Renamed, Moved, Attribute, Insert, Create, CreateChange, Delete, Rename, ReferenceRename, TextChange, SupressedStateChanged }
    public enum CancelUndoStepType { Rollback }
    public partial class Selection { }
    public partial class SelectionEventArgs { }
    public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);
}

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Station { }
    public partial class RsIrc5Controller { }
    public partial class RsMechanicalUnit { }
    public partial class RsTask { }
    public partial class RsTarget { }
    public partial class RsRobTarget { }
    public partial class RsJointTarget { }
    public partial class RsWorkObject { }
    public partial class RsToolData { }
    public partial class RsLoadData { }
    public partial class RsDataDeclaration { }
    public partial class RsDataDeclarationCollection { }
    public partial class RsGenericDataDeclaration { }
    public partial class RsPathProcedure { }
    public partial class RsPathProcedureCollection { }
    public partial class RsInstruction { }
    public partial class RsMoveInstruction { }
    public partial class RsActionInstruction { }
    public partial class RsInstructionArgument { }
    public partial class RsInstructionDescription { }
    public partial class RsMoveInstructionDescription { }
    public partial class RsActionInstructionDescription { }
    public partial class RsInstructionParameter { }
    public partial class RsInstructionParameterGroup { }
    public partial class RsInstructionTemplate { }
    public partial class RsProcessDefinition { }
    public partial class RsProcessTemplate { }
    public partial class Transform { }
    public partial class Attachment { }
    public partial class AttachmentCollection { }
    public partial class SyncLogMessage { }
    public partial class Simulator { }
    public enum RapidStorageType { Variable, Var, Constant, Const, PersistentVariable, Persistent, NVar, TVar, Preferred, Shared, CalibData }
    public enum MotionType { None, Joint, Linear, Circular }
    public enum RsPointType { None, Normal, Via, Circle, ToPoint, ToJointPos, Path }
    public enum ParameterAccessMode { ReadOnly, ReadWrite, InOut, Persistent, Variable, Reference, I5Struct }
    public enum SyncDirection { StationToController, FromRobotStudio }
    public enum SyncLogMessageSeverity { Information, Warning, Error }
    public enum SimulationState { Ready, Running }
    public enum SystemState { Starting, Started }
    public enum MechanicalUnitActivationMode { Active, Deactivated }
}
