// Stand-in for the host's API: the controller SDK (virtual controllers).
// Type declarations; members live beside them in this folder.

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
    public partial class Task { }
    public partial class Module { }
    public partial class RapidData { }
    public partial class RapidSymbol { }
    public partial class RapidSymbolSearchProperties { }
    public partial class RobTarget { }
    public partial class ToolData { }
    public partial class WobjData { }
    public partial class Bool { }
    public partial class String { }
    public enum ExecutionStatus { Stopped, Running }
    public enum SymbolSearchMethod { Block, Scope }
    [System.Flags] public enum SymbolTypes { RapidData, Constant, Variable, PersistentVariable, Procedure, TrapInstruction }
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
