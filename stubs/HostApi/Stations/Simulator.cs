// Stand-in for the host's API: the simulation (plays the simulated tasks' path procedures
// through their mechanisms) and the synchronization log messages.

using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// Start plays, for every task of the simulated controllers that has Simulate set, the
    /// procedure named by its entry point: each move instruction moves the task's mechanism in
    /// steps of a UI timer (joint moves in joint space, linear and circular moves along the
    /// tool path, at the speed of the Speed argument), procedure calls are followed. State is
    /// Running while anything moves and Ready again at the end or after Stop.
    /// </summary>
    public static partial class Simulator
    {
        private const double TickSeconds = 0.02;
        private static readonly System.Windows.Forms.Timer _timer = CreateTimer();
        private static readonly List<Player> _players = new List<Player>();
        private static readonly System.Diagnostics.Stopwatch _processTimer = new System.Diagnostics.Stopwatch();
        private static SimulationConfiguration _activeConfiguration = new SimulationConfiguration();

        public static event EventHandler StateChanged;

        public static SimulationState State { get; private set; }

        public static SimulationConfiguration ActiveConfiguration { get { return _activeConfiguration; } }

        /// <summary>Whether the process time of a run is measured.</summary>
        public static bool ProcessTimerEnabled { get; set; }

        /// <summary>
        /// Lists, in order, the procedure calls of a routine that is not a station procedure (one
        /// that lives only in the controller's program); set by the virtual-controller stand-in.
        /// </summary>
        public static Func<RsTask, string, IList<string>> ControllerRoutineCalls { get; set; }

        public static void ResetProcessTimer() { _processTimer.Reset(); }

        public static void Start()
        {
            if (State == SimulationState.Running) return;
            _players.Clear();
            foreach (object o in ActiveConfiguration.SimulatedObjects)
            {
                RsIrc5Controller controller = o as RsIrc5Controller;
                if (controller == null) continue;
                foreach (RsTask task in controller.Tasks)
                {
                    if (!task.Simulate || task.Mechanism == null) continue;
                    Player player = new Player(task);
                    Expand(task, task.EntryPoint, player.Moves, 0);
                    _players.Add(player);
                }
            }
            if (ProcessTimerEnabled) _processTimer.Start();
            SetState(SimulationState.Running);
            _timer.Start();
        }

        public static void Stop()
        {
            if (State != SimulationState.Running) return;
            _timer.Stop();
            _processTimer.Stop();
            _players.Clear();
            SetState(SimulationState.Ready);
        }

        private static System.Windows.Forms.Timer CreateTimer()
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = (int)(TickSeconds * 1000);
            timer.Tick += delegate
            {
                bool moving = false;
                foreach (Player p in _players) moving |= p.Step();
                if (!moving) Stop();
            };
            return timer;
        }

        private static void SetState(SimulationState state)
        {
            State = state;
            if (StateChanged != null) StateChanged(null, EventArgs.Empty);
        }

        /// <summary>Collects the move instructions of a procedure, following procedure calls.</summary>
        private static void Expand(RsTask task, string routine, List<RsMoveInstruction> moves, int depth)
        {
            if (depth > 20 || string.IsNullOrEmpty(routine)) return;
            RsPathProcedure procedure = task.PathProcedures[routine];
            if (procedure == null)
            {
                IList<string> calls = ControllerRoutineCalls != null ? ControllerRoutineCalls(task, routine) : null;
                if (calls != null) foreach (string call in calls) Expand(task, call, moves, depth + 1);
                return;
            }
            foreach (RsInstruction instruction in procedure.Instructions)
            {
                if (instruction is RsMoveInstruction) moves.Add((RsMoveInstruction)instruction);
                else if (task.PathProcedures.Contains(instruction.Name)) Expand(task, instruction.Name, moves, depth + 1);
            }
        }

        /// <summary>Moves one task's mechanism through its list of moves.</summary>
        private class Player
        {
            private readonly RsTask _task;
            private int _next;
            private Func<double, bool> _apply;
            private double _duration, _elapsed;

            public readonly List<RsMoveInstruction> Moves = new List<RsMoveInstruction>();

            public Player(RsTask task) { _task = task; }

            /// <summary>Advances one tick; false when all moves are done.</summary>
            public bool Step()
            {
                while (_apply == null)
                {
                    if (_next >= Moves.Count) return false;
                    Prepare(Moves[_next++]);
                }
                _elapsed += TickSeconds;
                double t = System.Math.Min(1.0, _elapsed / _duration);
                if (!_apply(t) || t >= 1.0) _apply = null;
                return true;
            }

            private void Prepare(RsMoveInstruction move)
            {
                Mechanism mechanism = _task.Mechanism;
                double[] start = mechanism.GetJointValues();
                RsInstructionArgument jointPos = move.GetToJointPosArgument();
                if (jointPos != null)
                {
                    RsJointTarget jointTarget = _task.DataDeclarations[jointPos.Value] as RsJointTarget;
                    if (jointTarget != null) JointMove(start, jointTarget.GetRobotAxes(true).GetAxisValues());
                    return;
                }

                RsInstructionArgument toPoint = move.GetToPointArgument();
                RsInstructionArgument toolArg = move.GetToolArgument();
                RsToolData tool = toolArg != null ? _task.DataDeclarations[toolArg.Value] as RsToolData : _task.ActiveTool;
                RsTarget target = FindTarget(move, toPoint);
                if (target == null || tool == null || !tool.RobotHold) return;

                if (move.MotionType == MotionType.Joint)
                {
                    if (target.JumpTo(tool)) JointMove(start, mechanism.GetJointValues());
                    mechanism.SetJointValues(start, false);
                    return;
                }

                Flange[] flanges = mechanism.GetFlanges();
                if (flanges.Length == 0) return;
                Matrix4 from = flanges[0].GlobalMatrix.Multiply(tool.Frame.Matrix);
                Matrix4 to = target.Transform.GlobalMatrix;
                RsTarget cirTarget = move.MotionType == MotionType.Circular ? FindTarget(move, move.GetCirPointArgument()) : null;
                Func<double, Vector3> position = Line(from.Translation, to.Translation);
                double length = from.Translation.Distance(to.Translation);
                if (cirTarget != null) Arc(from.Translation, cirTarget.Transform.GlobalMatrix.Translation, to.Translation, ref position, ref length);
                Quaternion q0 = from.Quaternion, q1 = to.Quaternion;
                ConfigurationData configuration = target.RobTarget.ConfigurationData;
                Matrix4 toolInFlange = tool.Frame.Matrix;
                _duration = System.Math.Max(TickSeconds, length / Speed(move));
                _elapsed = 0;
                _apply = t => mechanism.JumpToPose(new Matrix4(position(t), Blend(q0, q1, t)), toolInFlange, configuration, false);
            }

            private void JointMove(double[] start, double[] end)
            {
                double largest = 0;
                for (int i = 0; i < start.Length && i < end.Length; i++) largest = System.Math.Max(largest, System.Math.Abs(end[i] - start[i]));
                _duration = System.Math.Max(TickSeconds, largest / JointSpeed);
                _elapsed = 0;
                _apply = t =>
                {
                    double[] q = new double[start.Length];
                    for (int i = 0; i < q.Length; i++) q[i] = i < end.Length ? start[i] + (end[i] - start[i]) * t : start[i];
                    return _task.Mechanism.SetJointValues(q, false);
                };
            }

            private RsTarget FindTarget(RsMoveInstruction move, RsInstructionArgument point)
            {
                if (point == null) return null;
                RsInstructionArgument wobj = move.GetWObjArgument();
                string wobjName = wobj != null && wobj.Enabled ? wobj.Value : "wobj0";
                RsTarget found = null;
                foreach (RsTarget t in _task.FindTargetsByRobTarget(point.Value))
                    if (found == null || t.WorkObject.Name == wobjName) found = t;
                return found;
            }
        }

        /// <summary>Radians per second of a joint move.</summary>
        private const double JointSpeed = 1.0;

        /// <summary>Tool speed in metres per second from the Speed argument (vNNN in mm/s); 0.5 when unknown.</summary>
        private static double Speed(RsMoveInstruction move)
        {
            RsInstructionArgument speed = null;
            move.InstructionArguments.TryGetInstructionArgument("Speed", ref speed);
            double mmPerSecond;
            if (speed != null && speed.Value.Length > 1 && double.TryParse(speed.Value.Substring(1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out mmPerSecond) && mmPerSecond > 0)
                return mmPerSecond / 1000.0;
            return 0.5;
        }

        private static Func<double, Vector3> Line(Vector3 a, Vector3 b)
        {
            return t => a.Add(b.Subtract(a).Multiply(t));
        }

        /// <summary>The circle arc from a through b to c (left as the line when the points are in a row).</summary>
        private static void Arc(Vector3 a, Vector3 b, Vector3 c, ref Func<double, Vector3> position, ref double length)
        {
            Vector3 u = b.Subtract(a), v = c.Subtract(a), w = u.Cross(v);
            double ww = w.Dot(w);
            if (ww < 1e-18) return;
            Vector3 center = a.Add(v.Multiply(u.Dot(u)).Subtract(u.Multiply(v.Dot(v))).Cross(w).Divide(2 * ww));
            double radius = a.Distance(center);
            Vector3 e1 = a.Subtract(center).Divide(radius);
            Vector3 n = w.Divide(System.Math.Sqrt(ww));
            Vector3 e2 = n.Cross(e1);
            Vector3 pc = c.Subtract(center);
            double angle = System.Math.Atan2(pc.Dot(e2), pc.Dot(e1));
            if (angle <= 0) angle += 2 * System.Math.PI;
            position = t => center.Add(e1.Multiply(radius * System.Math.Cos(angle * t))).Add(e2.Multiply(radius * System.Math.Sin(angle * t)));
            length = radius * angle;
        }

        /// <summary>Normalized blend of two rotations along the shorter way.</summary>
        private static Quaternion Blend(Quaternion a, Quaternion b, double t)
        {
            double sign = a.q1 * b.q1 + a.q2 * b.q2 + a.q3 * b.q3 + a.q4 * b.q4 < 0 ? -1 : 1;
            Quaternion q = new Quaternion(a.q1 + (sign * b.q1 - a.q1) * t, a.q2 + (sign * b.q2 - a.q2) * t,
                                          a.q3 + (sign * b.q3 - a.q3) * t, a.q4 + (sign * b.q4 - a.q4) * t);
            q.Normalize();
            return q;
        }
    }

    /// <summary>What a simulation run includes: the simulated controllers, the event table and the time mode.</summary>
    public class SimulationConfiguration
    {
        public SimulationConfiguration()
        {
            SimulatedObjects = new List<object>();
            EventTable = new SimulationEventTable();
        }

        public List<object> SimulatedObjects { get; private set; }
        public SimulationEventTable EventTable { get; private set; }
        public VirtualTimeMode VirtualTimeMode { get; set; }
    }

    /// <summary>Station events (signal and collision triggers) of a simulation.</summary>
    public class SimulationEventTable
    {
        public SimulationEventTable() { EventTableEntries = new List<object>(); }

        public List<object> EventTableEntries { get; private set; }
    }

    /// <summary>One message of a synchronization between station and controller.</summary>
    public partial class SyncLogMessage
    {
        public SyncLogMessage(SyncLogMessageSeverity severity, string id, params string[] stringArguments)
        {
            Severity = severity;
            Id = id;
            StringArguments = new List<string>(stringArguments);
        }

        public SyncLogMessageSeverity Severity { get; private set; }
        public string Id { get; private set; }
        public List<string> StringArguments { get; private set; }
    }
}
