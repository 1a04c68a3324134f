// Stand-in for the host's API: a mechanism of the station, either a six-axis robot arm with a
// spherical wrist or a plain external axis unit. Joint values and limits, forward and inverse
// kinematics, the configurations of a position, and jumping the robot to a pose.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Mechanism
    {
        // Robot arm dimensions in metres. Axis 1 turns about the base z axis. Axis 2 lies A1 in
        // front of axis 1 at height D1; the upper arm is A2 long; the forearm starts A3 above axis 3
        // and reaches D4 forward to the wrist centre, where axes 4, 5 and 6 meet; the flange lies D6
        // beyond the wrist centre. In the zero position the upper arm points up, the forearm points
        // forward along x, and the flange frame has its z axis along x and its x axis pointing down.
        // Axes 2, 3 and 5 turn about y (positive tilts forward and down), axes 4 and 6 about the
        // forearm. The wrist centre reaches up to about 1.4 m from axis 2.
        private const double D1 = 0.50, A1 = 0.15, A2 = 0.60, A3 = 0.12, D4 = 0.65, D6 = 0.10;
        private static readonly double[] RobotMin = Degrees(-180, -90, -180, -180, -125, -360);
        private static readonly double[] RobotMax = Degrees(180, 150, 75, 180, 125, 360);
        private const double LimitTolerance = 1e-9;

        private readonly bool isRobot;
        private readonly JointType[] jointTypes;
        private readonly double[] jointMin;
        private readonly double[] jointMax;
        private double[] joints;

        private Mechanism(string modelName, MechanismType type, JointType[] types, double[] min, double[] max)
        {
            ModelName = modelName;
            MechanismType = type;
            isRobot = type == MechanismType.Robot;
            jointTypes = types;
            jointMin = min;
            jointMax = max;
            joints = new double[types.Length];
            for (int i = 0; i < joints.Length; i++)
                joints[i] = System.Math.Max(min[i], System.Math.Min(max[i], 0));
        }

        /// <summary>
        /// A six-axis robot arm at the zero position, its base at the origin of its Transform. It
        /// reaches a workpiece 0.6 to 1.0 m in front of its base at table height with the tool
        /// pointing down. The caller names it and places it in a task.
        /// </summary>
        public static Mechanism CreateRobot()
        {
            JointType[] types = new JointType[6];
            return new Mechanism("Robot6-1400", MechanismType.Robot, types, (double[])RobotMin.Clone(), (double[])RobotMax.Clone());
        }

        /// <summary>
        /// An external axis unit: a chain of joints, each sliding along the x axis (metres) or turning
        /// about the z axis (radians) of the one before, within the given limits. Its flange is the
        /// frame at the end of the chain. The caller names it and places it in a task.
        /// </summary>
        public static Mechanism CreateExternalAxis(JointType[] types, double[] min, double[] max)
        {
            return new Mechanism("ExternalAxis", MechanismType.ExternalAxis, (JointType[])types.Clone(), (double[])min.Clone(), (double[])max.Clone());
        }

        public MechanismType MechanismType { get; private set; }

        public string ModelName { get; private set; }

        /// <summary>The task that moves this mechanism; whoever puts it in a task sets it.</summary>
        public RsTask Task { get; set; }

        public double[] GetJointValues()
        {
            return (double[])joints.Clone();
        }

        /// <summary>
        /// Moves the joints to values (radians or metres). Returns false, leaving the joints as they
        /// are, when the count is wrong or a value is outside its limits. The stand-in's controller
        /// keeps no joint state, so updateController changes nothing more.
        /// </summary>
        public bool SetJointValues(double[] values, bool updateController)
        {
            if (!WithinLimits(values))
                return false;
            joints = (double[])values.Clone();
            return true;
        }

        public void GetJointLimits(out double[] min, out double[] max)
        {
            min = (double[])jointMin.Clone();
            max = (double[])jointMax.Clone();
        }

        /// <summary>
        /// The hard limits of the joints. No joint limit of these mechanisms depends on another
        /// joint, so they are the same as <see cref="GetJointLimits"/>.
        /// </summary>
        public void GetStaticJointLimits(out double[] min, out double[] max)
        {
            GetJointLimits(out min, out max);
        }

        public JointType[] GetJointTypes()
        {
            return (JointType[])jointTypes.Clone();
        }

        /// <summary>The mechanism has one flange, the frame at the end of its chain.</summary>
        public Flange[] GetFlanges()
        {
            return new Flange[] { new Flange(this) };
        }

        /// <summary>The stand-in draws no trace of the tool, so there is none to clear.</summary>
        public void ClearTrace()
        {
        }

        /// <summary>
        /// The flange frame relative to the mechanism's base for the given joint values. The result
        /// tells whether the values lie within the joint limits.
        /// </summary>
        public Matrix4 CalculateForwardKinematics(double[] values, out ForwardKinematicsResult result)
        {
            if (values == null || values.Length != joints.Length)
            {
                result = ForwardKinematicsResult.OutsideJointLimits;
                return Matrix4.Identity;
            }
            result = WithinLimits(values) ? ForwardKinematicsResult.Success : ForwardKinematicsResult.OutsideJointLimits;
            return FlangeInBase(values);
        }

        /// <summary>
        /// Robot joints that bring frame, given in the flange, onto target, given relative to the
        /// mechanism's base. With useConfiguration the solution keeps the configuration of the joint
        /// values passed in; otherwise it is the one nearest the present joints. Returns false and
        /// leaves values alone when no solution lies within the limits.
        /// </summary>
        public bool CalculateInverseKinematics(Matrix4 target, Matrix4 frame, bool useConfiguration, ref double[] values)
        {
            Matrix4 flange = target.Multiply(frame.Inverse());
            double[] result = useConfiguration && values != null && values.Length == joints.Length
                ? Pick(Solutions(flange), GetConfiguration(values), values)
                : Pick(Solutions(flange), null, joints);
            if (result == null)
                return false;
            values = result;
            return true;
        }

        /// <summary>
        /// Robot joints that bring the tool onto the target. With useConfiguration the solution has
        /// the configuration stored in the target's robtarget; otherwise it is the one nearest the
        /// present joints. Returns false and leaves values alone when there is none within limits.
        /// </summary>
        public bool CalculateInverseKinematics(RsTarget target, RsToolData tool, bool useConfiguration, ref double[] values)
        {
            Matrix4 flange = FlangeInBaseFor(target, tool);
            double[] result = Pick(Solutions(flange), useConfiguration ? (ConfigurationData?)target.RobTarget.ConfigurationData : null, joints);
            if (result == null)
                return false;
            values = result;
            return true;
        }

        /// <summary>
        /// Every configuration, with its joints, that brings the tool onto the target within the
        /// joint limits, nearest the present joints first. Empty when the target is out of reach.
        /// </summary>
        public ConfigurationData[] GetAllConfigurations(RsTarget target, RsToolData tool)
        {
            List<double[]> solutions = Solutions(FlangeInBaseFor(target, tool));
            solutions.Sort((a, b) => Distance(a, joints).CompareTo(Distance(b, joints)));
            ConfigurationData[] result = new ConfigurationData[solutions.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = GetConfiguration(solutions[i]);
            return result;
        }

        /// <summary>
        /// True when some joints within the limits bring frame, given in the flange, onto target,
        /// given relative to the mechanism's base.
        /// </summary>
        public bool CanReach(Matrix4 target, Matrix4 frame)
        {
            return Solutions(target.Multiply(frame.Inverse())).Count > 0;
        }

        /// <summary>The configuration of the present joints.</summary>
        public ConfigurationData GetConfiguration()
        {
            return GetConfiguration(joints);
        }

        /// <summary>
        /// The configuration of a robot joint set (see <see cref="ConfigurationData"/>); it keeps the
        /// joints. Other mechanisms have configuration 0 everywhere.
        /// </summary>
        public ConfigurationData GetConfiguration(double[] values)
        {
            if (!isRobot || values == null || values.Length != 6)
                return new ConfigurationData(0, 0, 0, 0, values);
            double q2 = values[1], q23 = values[1] + values[2];
            bool behind = A1 + A2 * System.Math.Sin(q2) + D4 * System.Math.Cos(q23) + A3 * System.Math.Sin(q23) < 0;
            bool elbowUp = System.Math.Sin(values[2] + System.Math.Atan2(D4, A3)) >= 0;
            int arm = behind ? (elbowUp ? 3 : 2) : (elbowUp ? 0 : 1);
            return new ConfigurationData(Quarter(values[0]), Quarter(values[3]), Quarter(values[5]), 2 * arm + (values[4] < 0 ? 1 : 0), values);
        }

        /// <summary>
        /// Sets the joints to the solution that brings the tool frame (given in the flange) onto the
        /// target (given in the world): the one with the given configuration when
        /// matchConfiguration is set, else the one nearest the present joints. Returns false, with
        /// the joints unchanged, when there is no such solution within the limits. For a tool that
        /// stands in the station and a work object the robot holds, pass the tool's world frame as
        /// target and the target's frame in the flange as tool frame.
        /// </summary>
        public bool JumpToPose(Matrix4 targetInWorld, Matrix4 toolInFlange, ConfigurationData configuration, bool matchConfiguration)
        {
            Matrix4 flange = BaseInWorld().Inverse().Multiply(targetInWorld).Multiply(toolInFlange.Inverse());
            double[] result = Pick(Solutions(flange), matchConfiguration ? (ConfigurationData?)configuration : null, joints);
            if (result == null)
                return false;
            joints = result;
            return true;
        }

        /// <summary>
        /// The robot joints nearest seed that bring the flange onto flangeInWorld. When no solution
        /// lies within the limits, the nearest one outside them is returned and outside is set; when
        /// the pose is out of reach, null is returned and outside is set.
        /// </summary>
        internal double[] SolveNearest(Matrix4 flangeInWorld, double[] seed, out bool outside)
        {
            if (seed == null || seed.Length != joints.Length)
                seed = joints;
            Matrix4 flange = BaseInWorld().Inverse().Multiply(flangeInWorld);
            double[] result = Pick(Solutions(flange), null, seed);
            outside = result == null;
            if (result != null)
                return result;
            double best = double.MaxValue;
            foreach (double[] raw in RawSolutions(flange))
            {
                double[] q = raw;
                for (int i = 0; i < q.Length; i++)
                    q[i] += 2 * System.Math.PI * System.Math.Round((seed[i] - q[i]) / (2 * System.Math.PI));
                if (Distance(q, seed) < best)
                {
                    best = Distance(q, seed);
                    result = q;
                }
            }
            return result;
        }

        /// <summary>
        /// The flange frame, relative to the base, that puts the tool onto the target. A tool the
        /// robot holds is given in the flange and the target in the world. A tool standing in the
        /// station means the robot holds the work object: the target then lies in the flange
        /// through the work object's user and object frames.
        /// </summary>
        internal Matrix4 FlangeInWorldFor(Matrix4 pose, RsToolData tool)
        {
            if (tool.RobotHold)
                return pose.Multiply(tool.Frame.Matrix.Inverse());
            return tool.Frame.GlobalMatrix.Multiply(pose.Inverse());
        }

        /// <summary>The target as <see cref="FlangeInWorldFor"/> takes it for the tool.</summary>
        internal static Matrix4 PoseFor(RsTarget target, RsToolData tool)
        {
            return tool.RobotHold
                ? target.Transform.GlobalMatrix
                : target.WorkObject.UserFrame.Matrix.Multiply(target.WorkObject.ObjectFrame.Matrix).Multiply(target.RobTarget.Frame.Matrix);
        }

        private Matrix4 FlangeInBaseFor(RsTarget target, RsToolData tool)
        {
            return BaseInWorld().Inverse().Multiply(FlangeInWorldFor(PoseFor(target, tool), tool));
        }

        internal Matrix4 BaseInWorld()
        {
            return Transform.GlobalMatrix;
        }

        internal Matrix4 FlangeInBase(double[] q)
        {
            if (isRobot)
            {
                return Turn(Vector3.ZVector, q[0]).Multiply(Move(A1, 0, D1)).Multiply(Turn(Vector3.YVector, q[1]))
                    .Multiply(Move(0, 0, A2)).Multiply(Turn(Vector3.YVector, q[2])).Multiply(Move(D4, 0, A3))
                    .Multiply(Turn(Vector3.XVector, q[3])).Multiply(Turn(Vector3.YVector, q[4])).Multiply(Turn(Vector3.XVector, q[5]))
                    .Multiply(Move(D6, 0, 0)).Multiply(Turn(Vector3.YVector, System.Math.PI / 2));
            }
            Matrix4 m = Matrix4.Identity;
            for (int i = 0; i < q.Length; i++)
                m = m.Multiply(jointTypes[i] == JointType.Revolute ? Turn(Vector3.ZVector, q[i]) : Move(q[i], 0, 0));
            return m;
        }

        /// <summary>
        /// Every robot solution for the flange frame (relative to the base) within the joint limits,
        /// including those that differ by whole turns of an axis.
        /// </summary>
        private List<double[]> Solutions(Matrix4 flange)
        {
            List<double[]> result = new List<double[]>();
            foreach (double[] raw in RawSolutions(flange))
                AddTurns(raw, 0, result);
            return result;
        }

        private void AddTurns(double[] q, int axis, List<double[]> result)
        {
            if (axis == q.Length)
            {
                foreach (double[] r in result)
                    if (Distance(r, q) < 1e-9)
                        return;
                result.Add((double[])q.Clone());
                return;
            }
            double value = q[axis];
            for (int k = -2; k <= 2; k++)
            {
                q[axis] = value + k * 2 * System.Math.PI;
                if (q[axis] >= jointMin[axis] - LimitTolerance && q[axis] <= jointMax[axis] + LimitTolerance)
                    AddTurns(q, axis + 1, result);
            }
            q[axis] = value;
        }

        /// <summary>
        /// The robot solutions for the flange frame (relative to the base), angles in -pi to pi and
        /// limits not checked: arm in front or behind, elbow up or down, wrist flipped or not. Where
        /// the wrist centre lies on axis 1, or axis 5 is straight, the present joint keeps its value.
        /// </summary>
        private List<double[]> RawSolutions(Matrix4 flange)
        {
            List<double[]> result = new List<double[]>();
            if (!isRobot)
                return result;
            Vector3 w = flange.Translation - flange.GetAxisVector(Axis.Z) * D6;
            double l3 = System.Math.Sqrt(D4 * D4 + A3 * A3), beta = System.Math.Atan2(D4, A3);
            double front = System.Math.Sqrt(w.x * w.x + w.y * w.y) < 1e-9 ? joints[0] : System.Math.Atan2(w.y, w.x);
            Matrix4 rotation = flange;
            rotation.Translation = new Vector3();
            foreach (double q1 in new double[] { front, front + System.Math.PI })
            {
                double x = System.Math.Cos(q1) * w.x + System.Math.Sin(q1) * w.y - A1, z = w.z - D1;
                double c = (x * x + z * z - A2 * A2 - l3 * l3) / (2 * A2 * l3);
                if (System.Math.Abs(c) > 1 + 1e-12)
                    continue;
                double g = System.Math.Acos(System.Math.Max(-1, System.Math.Min(1, c)));
                foreach (double q3b in new double[] { g, -g })
                {
                    double q3 = q3b - beta;
                    double ux = System.Math.Cos(q3) * D4 + System.Math.Sin(q3) * A3;
                    double uz = -System.Math.Sin(q3) * D4 + System.Math.Cos(q3) * A3 + A2;
                    double q2 = System.Math.Atan2(x, z) - System.Math.Atan2(ux, uz);
                    Matrix4 wrist = Turn(Vector3.ZVector, q1).Multiply(Turn(Vector3.YVector, q2 + q3)).Inverse()
                        .Multiply(rotation).Multiply(Turn(Vector3.YVector, -System.Math.PI / 2));
                    double s5 = System.Math.Sqrt(wrist[1, 0] * wrist[1, 0] + wrist[2, 0] * wrist[2, 0]);
                    if (s5 < 1e-9)
                    {
                        if (wrist[0, 0] > 0)
                        {
                            double q4 = joints[3];
                            result.Add(Normalized(q1, q2, q3, q4, 0, System.Math.Atan2(wrist[2, 1], wrist[1, 1]) - q4));
                        }
                        continue;
                    }
                    double q5 = System.Math.Atan2(s5, wrist[0, 0]);
                    double a4 = System.Math.Atan2(wrist[1, 0], -wrist[2, 0]), a6 = System.Math.Atan2(wrist[0, 1], wrist[0, 2]);
                    result.Add(Normalized(q1, q2, q3, a4, q5, a6));
                    result.Add(Normalized(q1, q2, q3, a4 + System.Math.PI, -q5, a6 + System.Math.PI));
                }
            }
            return result;
        }

        /// <summary>
        /// The solution nearest seed, among those with the given configuration when one is given;
        /// null when there is none.
        /// </summary>
        private double[] Pick(List<double[]> solutions, ConfigurationData? configuration, double[] seed)
        {
            double[] best = null;
            foreach (double[] q in solutions)
            {
                if (configuration.HasValue && !GetConfiguration(q).SameConfiguration(configuration.Value))
                    continue;
                if (best == null || Distance(q, seed) < Distance(best, seed))
                    best = q;
            }
            return best;
        }

        internal bool WithinLimits(double[] values)
        {
            if (values == null || values.Length != joints.Length)
                return false;
            for (int i = 0; i < values.Length; i++)
                if (double.IsNaN(values[i]) || values[i] < jointMin[i] - LimitTolerance || values[i] > jointMax[i] + LimitTolerance)
                    return false;
            return true;
        }

        private static double Distance(double[] a, double[] b)
        {
            double d = 0;
            for (int i = 0; i < a.Length; i++)
                d += System.Math.Abs(a[i] - b[i]);
            return d;
        }

        private static int Quarter(double angle)
        {
            return (int)System.Math.Floor(angle / (System.Math.PI / 2) + 1e-9);
        }

        private static double[] Normalized(params double[] q)
        {
            for (int i = 0; i < q.Length; i++)
                q[i] = System.Math.IEEERemainder(q[i], 2 * System.Math.PI);
            return q;
        }

        private static double[] Degrees(params double[] d)
        {
            for (int i = 0; i < d.Length; i++)
                d[i] *= System.Math.PI / 180;
            return d;
        }

        private static Matrix4 Turn(Vector3 axis, double angle)
        {
            return new Matrix4(new Vector3(), new Quaternion(axis, angle));
        }

        private static Matrix4 Move(double x, double y, double z)
        {
            return new Matrix4(new Vector3(x, y, z));
        }
    }

    /// <summary>The frame at the end of a mechanism's chain, where a tool is mounted.</summary>
    public partial class Flange
    {
        private readonly Mechanism mechanism;

        internal Flange(Mechanism mechanism)
        {
            this.mechanism = mechanism;
        }

        /// <summary>The flange frame in the world at the mechanism's present joints.</summary>
        public Matrix4 GlobalMatrix
        {
            get { return mechanism.BaseInWorld().Multiply(mechanism.FlangeInBase(mechanism.GetJointValues())); }
        }
    }
}
