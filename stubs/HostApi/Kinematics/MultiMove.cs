// Stand-in for the kinematics library: the coordinated-motion calculation of a robot and the unit
// that holds its workpiece, as far as the add-in's coordinated-motion dialog uses it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace KIRTech.MultiMove.API
{
    /// <summary>
    /// One calculation: the mechanisms taking part, the calculation itself and its results (the
    /// simulation).
    /// </summary>
    public partial class CKT_KIRTech : IDisposable
    {
        public CKT_KIRTech()
        {
            WatchDog = new CKT_WatchDog();
            KinematicsCollection = new CKT_KinematicsCollection();
            Simulation = new CKT_ResultsCollection();
            Calculation = new CKT_Calculation(this);
        }

        public CKT_WatchDog WatchDog { get; private set; }

        public CKT_KinematicsCollection KinematicsCollection { get; private set; }

        public CKT_Calculation Calculation { get; private set; }

        /// <summary>The results of the last calculation.</summary>
        public CKT_ResultsCollection Simulation { get; private set; }

        public void Dispose()
        {
            KinematicsCollection.Clear();
            Simulation.Clear();
        }
    }

    /// <summary>While enabled, a calculation that runs longer than 30 seconds is stopped.</summary>
    public partial class CKT_WatchDog
    {
        internal static readonly TimeSpan TimeLimit = TimeSpan.FromSeconds(30);

        public bool Enabled { get; set; } = true;
    }

    public partial class CKT_KinematicsCollection
    {
        private readonly List<CKT_Kinematics> items = new List<CKT_Kinematics>();

        /// <summary>Adds mechanism in the given role, enabled.</summary>
        public CKT_Kinematics Add(Mechanism mechanism, CKT_Kinematics.eKT_KinRole role)
        {
            CKT_Kinematics kinematics = new CKT_Kinematics(mechanism, role);
            items.Add(kinematics);
            return kinematics;
        }

        public int Count { get { return items.Count; } }

        public CKT_Kinematics this[int index] { get { return items[index]; } }

        internal CKT_Kinematics Find(CKT_Kinematics.eKT_KinRole role)
        {
            return items.Find(k => k.Enabled && k.Role == role);
        }

        internal void Clear()
        {
            items.Clear();
        }
    }

    /// <summary>
    /// A mechanism in the calculation. With EnabledTolerance, a robot target it cannot reach may
    /// be moved along (indexes 0 to 2, metres) or turned about (3 to 5, radians) its own axes by up
    /// to StartValuesTolerance wherever WeightsTolerance is above 0.
    /// </summary>
    public partial class CKT_Kinematics
    {
        internal CKT_Kinematics(Mechanism mechanism, eKT_KinRole role)
        {
            Mechanism = mechanism;
            Role = role;
            Enabled = true;
        }

        public Mechanism Mechanism { get; private set; }

        public eKT_KinRole Role { get; private set; }

        public bool Enabled { get; set; }

        public bool EnabledTolerance { get; set; }

        public double[] StartValuesTolerance { get; set; } = new double[6];

        public double[] WeightsTolerance { get; set; } = new double[6];
    }

    /// <summary>
    /// The joints found for each target: the robot's, followed by the object unit's when the loop
    /// is closed. Valid when every target got joints.
    /// </summary>
    public partial class CKT_ResultsCollection
    {
        private readonly List<double[]> steps = new List<double[]>();

        public bool IsValid { get; internal set; }

        public int Count { get { return steps.Count; } }

        public double[] this[int index] { get { return (double[])steps[index].Clone(); } }

        internal void Add(double[] values)
        {
            steps.Add(values);
        }

        internal void Clear()
        {
            steps.Clear();
            IsValid = false;
        }
    }

    /// <summary>
    /// Solves the robot's joints for the move targets of the last path procedure of its task, one
    /// after the other, each nearest the one before. With the loop closed, the object unit holds
    /// the workpiece where it stands and its joints go with each result. A target without
    /// solution raises Event_Warn; the calculation goes on only when a handler returns true.
    /// </summary>
    public partial class CKT_Calculation
    {
        private readonly CKT_KIRTech owner;
        private bool loopClosed;

        internal CKT_Calculation(CKT_KIRTech owner)
        {
            this.owner = owner;
        }

        public event EventHandler_Warn Event_Warn;

        /// <summary>When set, the robot shows each result as it is found and stays at the last one.</summary>
        public bool EnabledSimOnline { get; set; }

        public void CloseLoop(bool closed)
        {
            loopClosed = closed;
        }

        public void Perform()
        {
            CKT_ResultsCollection results = owner.Simulation;
            results.Clear();
            CKT_Kinematics robot = owner.KinematicsCollection.Find(CKT_Kinematics.eKT_KinRole.eKT_KinRoleRobot);
            if (robot == null)
                return;
            CKT_Kinematics held = loopClosed ? owner.KinematicsCollection.Find(CKT_Kinematics.eKT_KinRole.eKT_KinRoleObject) : null;
            Mechanism mechanism = robot.Mechanism;
            double[] start = mechanism.GetJointValues(), seed = start;
            Stopwatch watch = Stopwatch.StartNew();
            bool valid = true;
            foreach (KeyValuePair<Matrix4, RsToolData> target in mechanism.MoveTargetsOfLastPath())
            {
                if (owner.WatchDog.Enabled && watch.Elapsed > CKT_WatchDog.TimeLimit)
                {
                    Warn(eKT_EventReason.eKT_ReasonTimeOut, results);
                    valid = false;
                    break;
                }
                double[] q = Solve(robot, target.Key, target.Value, seed);
                if (q == null)
                {
                    valid = false;
                    if (Warn(eKT_EventReason.eKT_ReasonNoSolution, results))
                        continue;
                    break;
                }
                seed = q;
                if (held != null)
                {
                    double[] both = new double[q.Length + held.Mechanism.GetJointValues().Length];
                    q.CopyTo(both, 0);
                    held.Mechanism.GetJointValues().CopyTo(both, q.Length);
                    results.Add(both);
                }
                else
                    results.Add(q);
                if (EnabledSimOnline)
                {
                    mechanism.SetJointValues(q, false);
                    QualeLia.AdditionalTools.CKT_Tools.GraphicUpdate();
                }
            }
            if (!EnabledSimOnline)
                mechanism.SetJointValues(start, false);
            results.IsValid = valid && results.Count > 0;
        }

        private bool Warn(eKT_EventReason reason, CKT_ResultsCollection results)
        {
            EventHandler_Warn handler = Event_Warn;
            return handler != null && handler(this, eKT_EventCaller.eKT_CallerCalculation, reason, results);
        }

        /// <summary>
        /// Joints within limits for the pose, or, with the tolerance enabled, for the pose moved or
        /// turned about one of its axes in tenths of the tolerance, nearest first; null when none.
        /// </summary>
        private static double[] Solve(CKT_Kinematics robot, Matrix4 pose, RsToolData tool, double[] seed)
        {
            Mechanism mechanism = robot.Mechanism;
            bool outside;
            double[] q = mechanism.SolveNearest(mechanism.FlangeInWorldFor(pose, tool), seed, out outside);
            if (!outside)
                return q;
            if (!robot.EnabledTolerance)
                return null;
            for (int k = 1; k <= 10; k++)
                for (int i = 0; i < 6; i++)
                {
                    if (robot.WeightsTolerance[i] <= 0 || robot.StartValuesTolerance[i] == 0)
                        continue;
                    foreach (double sign in new double[] { 1, -1 })
                    {
                        double d = sign * k * robot.StartValuesTolerance[i] / 10;
                        Vector3 axis = i % 3 == 0 ? Vector3.XVector : i % 3 == 1 ? Vector3.YVector : Vector3.ZVector;
                        Matrix4 offset = i < 3 ? new Matrix4(axis * d) : new Matrix4(new Vector3(), new Quaternion(axis, d));
                        q = mechanism.SolveNearest(mechanism.FlangeInWorldFor(pose.Multiply(offset), tool), seed, out outside);
                        if (!outside)
                            return q;
                    }
                }
            return null;
        }
    }
}
