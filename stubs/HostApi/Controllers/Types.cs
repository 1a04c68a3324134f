// Stand-in for the host's API: the controller SDK (virtual controllers).
// Type declarations; members live beside them in this folder (Controller.cs: discovery, connection,
// mastership, panel; Rapid.cs: tasks, modules, symbols and data; RapidValues.cs: the RAPID values).

namespace DRAVEVIO.Robotics.Controllers
{
    public partial class Controller { }
    public partial class ControllerFactory { }
    public partial class GenericControllerException { }
    public partial class Mastership { }
    public partial class UserInfo { }
    public partial class VirtualPanel { }
    public enum ControllerOperatingMode { Auto, ManualReducedSpeed }
    public enum ControllerState { MotorsOff, MotorsOn }
    public enum Level { Ready }
    public enum VirtualTimeMode { FreeRun, Unmonitored }
}

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public partial class Rapid { }
    public partial class Task { }
    public partial class Module { }
    public partial class RapidData { }
    public partial class RapidSymbol { }
    public partial class RapidSymbolSearchProperties { }
    public partial interface IRapidData { }
    public partial struct RobTarget { }
    public partial struct ToolData { }
    public partial struct WobjData { }
    public partial struct Bool { }
    public partial struct String { }
    public partial struct Pos { }
    public partial struct Orient { }
    public partial struct ConfData { }
    public partial struct ExtJoint { }
    public partial struct Pose { }
    public partial struct LoadData { }
    public enum ExecutionStatus { Stopped, Running }
    public enum SymbolSearchMethod { Block, Scope }
    [System.Flags] public enum SymbolTypes { Constant = 1, Variable = 2, PersistentVariable = 4, RapidData = Constant | Variable | PersistentVariable, Procedure = 8, TrapInstruction = 16 }
    public enum RapidLoadMode { Replace }
}

namespace DRAVEVIO.Robotics.Controllers.Discovery
{
    public partial class NetworkScanner { }
    public partial class ControllerInfo { }
    public enum NetworkScannerSearchCriterias { Virtual }
}

namespace RobotStudio.API.Internal
{
    public partial class ControllerHelper { }
}
