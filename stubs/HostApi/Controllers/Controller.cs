// Stand-in for the host's API: the controller SDK, discovery of and connection to the station's
// virtual controllers, which run in-process: one per station controller, found by its system folder.
// Also the mastership, operating mode, motors state, virtual panel and logon, and the calls a
// routine of a controller program makes, which the simulation follows.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Controllers
{
    /// <summary>
    /// A running virtual controller: the device behind every Controller connected to it. One runs
    /// for each station controller whose system folder exists; the folder holds its HOME folder.
    /// Once it has been reached, the station controller's system state is Started.
    /// </summary>
    internal class VirtualController
    {
        private static readonly Dictionary<string, VirtualController> running = new Dictionary<string, VirtualController>();

        internal readonly string SystemDirectory;
        internal readonly Rapid Rapid;
        internal readonly List<Controller> Clients = new List<Controller>();
        internal RsIrc5Controller Station;
        internal ControllerOperatingMode OperatingMode = ControllerOperatingMode.Auto;
        internal ControllerState State = ControllerState.MotorsOff;

        static VirtualController()
        {
            Simulator.ControllerRoutineCalls = RoutineCalls;
        }

        /// <summary>
        /// The first word of each statement of the task's procedure of that name in the program of
        /// the task's virtual controller, in order; null when there is no such procedure.
        /// </summary>
        private static IList<string> RoutineCalls(RsTask task, string routine)
        {
            RsIrc5Controller controller = task.Parent as RsIrc5Controller;
            VirtualController vc = controller != null ? For(controller) : null;
            Task t = vc != null ? vc.Rapid.FindTask(task.Name) : null;
            if (t == null) return null;
            foreach (Module m in t.Modules)
                foreach (string block in m.Blocks)
                {
                    RapidSymbol s = RapidSymbol.FromBlock(block, m);
                    if (s == null || s.Type != SymbolTypes.Procedure || !string.Equals(s.Name, routine, StringComparison.OrdinalIgnoreCase)) continue;
                    string[] lines = block.Split('\n');
                    return lines.Skip(1).Take(lines.Length - 2).Select(l => l.Trim().Split(' ', ';', ',')[0]).Where(w => w.Length > 0).ToList();
                }
            return null;
        }

        private VirtualController(string systemDirectory)
        {
            SystemDirectory = systemDirectory;
            Rapid = new Rapid(this);
            Directory.CreateDirectory(Path.Combine(systemDirectory, "HOME"));
        }

        /// <summary>The full path of the station controller's system folder.</summary>
        internal static string SystemDirectoryOf(RsIrc5Controller controller)
        {
            return Path.GetFullPath(controller.SystemPath);
        }

        /// <summary>The virtual controller of a station controller, or null when it has no system folder or the folder does not exist.</summary>
        internal static VirtualController For(RsIrc5Controller controller)
        {
            if (string.IsNullOrEmpty(controller.SystemPath))
                return null;
            string dir = SystemDirectoryOf(controller);
            if (!Directory.Exists(dir))
                return null;
            VirtualController vc;
            if (!running.TryGetValue(dir, out vc))
                running[dir] = vc = new VirtualController(dir);
            vc.Station = controller;
            controller.SystemState = SystemState.Started;
            return vc;
        }

        internal string Name
        {
            get { return new DirectoryInfo(SystemDirectory).Name; }
        }

        internal IEnumerable<string> StationTaskNames()
        {
            foreach (RsTask t in Station.Tasks)
                yield return t.Name;
        }

        internal void SetOperatingMode(ControllerOperatingMode mode)
        {
            if (OperatingMode == mode) return;
            OperatingMode = mode;
            foreach (Controller c in Clients.ToArray()) c.RaiseOperatingModeChanged();
        }

        internal void SetState(ControllerState state)
        {
            if (State == state) return;
            State = state;
            foreach (Controller c in Clients.ToArray()) c.RaiseStateChanged();
        }
    }

    /// <summary>A connection to a virtual controller.</summary>
    public partial class Controller : IDisposable
    {
        private readonly VirtualController device;
        private UserInfo user;

        internal Controller(VirtualController device)
        {
            this.device = device;
            Connected = true;
            device.Clients.Add(this);
        }

        public event EventHandler ConnectionChanged;
        public event EventHandler OperatingModeChanged;
        public event EventHandler StateChanged;

        /// <summary>The system name: the name of the system folder.</summary>
        public string Name { get { return device.Name; } }

        public bool IsVirtual { get { return true; } }

        public bool Connected { get; private set; }

        public Level RunLevel { get { return Level.Ready; } }

        public ControllerOperatingMode OperatingMode { get { return device.OperatingMode; } }

        /// <summary>Motors on or off; the motors can be switched from a program only in automatic mode.</summary>
        public ControllerState State
        {
            get { return device.State; }
            set
            {
                CheckConnected();
                if (device.OperatingMode != ControllerOperatingMode.Auto)
                    throw new GenericControllerException(Name + ": the motors state can be changed only in automatic mode.");
                device.SetState(value);
            }
        }

        public Rapid Rapid
        {
            get { CheckConnected(); return device.Rapid; }
        }

        /// <summary>The user logged on, or null.</summary>
        public UserInfo CurrentUser { get { return user; } }

        public void Logon(UserInfo user)
        {
            CheckConnected();
            this.user = user;
        }

        public void Logoff()
        {
            user = null;
        }

        /// <summary>Closes the connection; the virtual controller goes on running.</summary>
        public void Dispose()
        {
            if (!Connected) return;
            Connected = false;
            user = null;
            device.Clients.Remove(this);
            if (ConnectionChanged != null) ConnectionChanged(this, EventArgs.Empty);
        }

        internal VirtualController Device { get { return device; } }

        internal void CheckConnected()
        {
            if (!Connected)
                throw new GenericControllerException("The controller is not connected.");
        }

        internal void RaiseOperatingModeChanged()
        {
            if (OperatingModeChanged != null) OperatingModeChanged(this, EventArgs.Empty);
        }

        internal void RaiseStateChanged()
        {
            if (StateChanged != null) StateChanged(this, EventArgs.Empty);
        }
    }

    public partial class ControllerFactory
    {
        /// <summary>Connects to the virtual controller that a scan found.</summary>
        public static Controller CreateFrom(ControllerInfo info)
        {
            VirtualController vc = info.StationController != null ? VirtualController.For(info.StationController) : null;
            if (vc == null)
                throw new GenericControllerException("No controller runs in " + info.BaseDirectory.FullName + ".");
            return new Controller(vc);
        }
    }

    public partial class GenericControllerException : Exception
    {
        public GenericControllerException(string message) : base(message) { }
    }

    /// <summary>Write access to the RAPID domain, held until disposed.</summary>
    public partial class Mastership : IDisposable
    {
        private Rapid rapid;

        private Mastership(Rapid rapid)
        {
            this.rapid = rapid;
            rapid.Take();
        }

        public static Mastership Request(Rapid rapid)
        {
            return new Mastership(rapid);
        }

        public void Release()
        {
            if (rapid == null) return;
            rapid.Give();
            rapid = null;
        }

        public void Dispose()
        {
            Release();
        }
    }

    public partial class UserInfo
    {
        public static readonly UserInfo DefaultUser = new UserInfo("Default User");

        public UserInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>The virtual controller's panel: the operating mode key.</summary>
    public partial class VirtualPanel : IDisposable
    {
        private Controller controller;

        private VirtualPanel(Controller controller)
        {
            this.controller = controller;
        }

        public static VirtualPanel Attach(Controller controller)
        {
            controller.CheckConnected();
            return new VirtualPanel(controller);
        }

        public void ChangeMode(ControllerOperatingMode mode)
        {
            if (controller == null)
                throw new ObjectDisposedException("VirtualPanel");
            controller.CheckConnected();
            controller.Device.SetOperatingMode(mode);
        }

        public void Dispose()
        {
            controller = null;
        }
    }
}

namespace DRAVEVIO.Robotics.Controllers.Discovery
{
    /// <summary>Finds the virtual controllers of the active station: those whose system folder exists.</summary>
    public partial class NetworkScanner
    {
        private readonly List<ControllerInfo> found = new List<ControllerInfo>();

        public void Scan()
        {
            found.Clear();
            object project = Project.ActiveProject;
            Station station = project as Station;
            if (station == null) return;
            foreach (RsIrc5Controller c in station.Irc5Controllers)
            {
                if (VirtualController.For(c) != null)
                    found.Add(new ControllerInfo(c));
            }
        }

        /// <summary>The controllers found by the last scan; every one is virtual.</summary>
        public ControllerInfo[] GetControllers(NetworkScannerSearchCriterias criterias)
        {
            return found.ToArray();
        }
    }

    public partial class ControllerInfo
    {
        internal readonly RsIrc5Controller StationController;

        internal ControllerInfo(RsIrc5Controller controller)
        {
            StationController = controller;
            BaseDirectory = new DirectoryInfo(VirtualController.SystemDirectoryOf(controller));
        }

        /// <summary>The controller's system folder.</summary>
        public DirectoryInfo BaseDirectory { get; private set; }

        public string Name { get { return BaseDirectory.Name; } }

        public bool IsVirtual { get { return true; } }
    }
}

namespace RobotStudio.API.Internal
{
    using DRAVEVIO.Robotics.Controllers;
    using DRAVEVIO.Robotics.Controllers.RapidDomain;
    using DRAVEVIO.Robotics.RobotStudio.Stations;

    /// <summary>Reaches a station task's counterpart on its virtual controller.</summary>
    public partial class ControllerHelper
    {
        /// <summary>
        /// Names of the data of the given type declared in the station task's controller task, in
        /// the named module (every module when null); routine data is not kept, so a routine name
        /// finds nothing. inUse keeps only data that the task's code uses.
        /// </summary>
        public static string[] GetDataNamesByDataType(RsTask task, string moduleName, string routineName, string dataType, bool inUse)
        {
            RsIrc5Controller controller = task.Parent as RsIrc5Controller;
            VirtualController vc = controller != null ? VirtualController.For(controller) : null;
            Task t = vc != null ? vc.Rapid.FindTask(task.Name) : null;
            if (t == null)
                throw new GenericControllerException(task.Name + ": no task on a virtual controller.");
            if (routineName != null)
                return new string[0];
            RapidSymbolSearchProperties p = RapidSymbolSearchProperties.CreateDefault();
            p.InUse = inUse;
            Module[] modules = t.GetModules().Where(m => moduleName == null || string.Equals(m.Name, moduleName, StringComparison.OrdinalIgnoreCase)).ToArray();
            return modules.SelectMany(m => m.SearchRapidSymbol(p, dataType, string.Empty)).Select(s => s.Name).ToArray();
        }
    }
}
