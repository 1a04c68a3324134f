// Stand-in for the kinematics library: interpolation of poses (straight or circular, with turning
// orientation) and of joint vectors in steps no longer than given distances.
using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace QualeLia.AdditionalTools
{
    /// <summary>
    /// Poses from a start pose to an end pose: the position along a straight line, or along the
    /// circle through a circle point; the orientation turning evenly (through the circle point's
    /// orientation on a circle). Count poses, step 0 the start and step Count - 1 the end.
    /// </summary>
    public partial class CKT_IPOMatrix
    {
        private readonly Quaternion startRotation, circRotation, endRotation;
        private readonly Vector3 startPoint, endPoint;
        private readonly bool circular;
        private Vector3 centre, u, v;
        private double radius, sweep, circFraction;
        private int count;

        public CKT_IPOMatrix(Matrix4 start, Matrix4 end, double maxDistPos, double maxDistOri)
            : this(null, null, start, null, end, maxDistPos, maxDistOri) { }

        public CKT_IPOMatrix(Matrix4 start, Matrix4 circ, Matrix4 end, double maxDistPos, double maxDistOri)
            : this(null, null, start, circ, end, maxDistPos, maxDistOri) { }

        /// <summary>
        /// As the tool-less form, for a segment that ends with endTool after starting with
        /// startTool: when both tools are held by the robot, or both stand in the station, the start
        /// pose is first taken over to endTool, so that step 0 is where the robot already is.
        /// </summary>
        public CKT_IPOMatrix(RsToolData startTool, RsToolData endTool, Matrix4 start, Matrix4 end, double maxDistPos, double maxDistOri)
            : this(startTool, endTool, start, null, end, maxDistPos, maxDistOri) { }

        public CKT_IPOMatrix(RsToolData startTool, RsToolData endTool, Matrix4 start, Matrix4 circ, Matrix4 end, double maxDistPos, double maxDistOri)
            : this(startTool, endTool, start, (Matrix4?)circ, end, maxDistPos, maxDistOri) { }

        private CKT_IPOMatrix(RsToolData startTool, RsToolData endTool, Matrix4 start, Matrix4? circ, Matrix4 end, double maxDistPos, double maxDistOri)
        {
            if (startTool != null && endTool != null && startTool != endTool && startTool.RobotHold == endTool.RobotHold)
            {
                start = startTool.RobotHold
                    ? start.Multiply(startTool.Frame.Matrix.Inverse()).Multiply(endTool.Frame.Matrix)
                    : start.Multiply(startTool.Frame.GlobalMatrix.Inverse()).Multiply(endTool.Frame.GlobalMatrix);
            }
            startPoint = start.Translation;
            endPoint = end.Translation;
            startRotation = start.Quaternion;
            endRotation = end.Quaternion;
            double length = startPoint.Distance(endPoint);
            double turn = startRotation.AngleTo(endRotation);
            if (circ.HasValue)
            {
                circRotation = circ.Value.Quaternion;
                circular = SetCircle(circ.Value.Translation);
                if (circular)
                {
                    length = radius * sweep;
                    turn = startRotation.AngleTo(circRotation) + circRotation.AngleTo(endRotation);
                }
            }
            count = 1 + System.Math.Max(1, System.Math.Max(Steps(length, maxDistPos), Steps(turn, maxDistOri)));
        }

        /// <summary>Number of poses, start and end included; at least 1.</summary>
        public int Count
        {
            get { return count; }
            set { count = System.Math.Max(1, value); }
        }

        /// <summary>Pose number step, 0 to Count - 1.</summary>
        public Matrix4 ExecuteStep(int step)
        {
            double t = count < 2 ? 1 : System.Math.Max(0, System.Math.Min(1, (double)step / (count - 1)));
            Vector3 position;
            Quaternion rotation;
            if (circular)
            {
                double angle = t * sweep;
                position = centre + u * (radius * System.Math.Cos(angle)) + v * (radius * System.Math.Sin(angle));
                rotation = t <= circFraction
                    ? Quaternion.Slerp(startRotation, circRotation, circFraction > 0 ? t / circFraction : 1)
                    : Quaternion.Slerp(circRotation, endRotation, (t - circFraction) / (1 - circFraction));
            }
            else
            {
                position = startPoint + (endPoint - startPoint) * t;
                rotation = Quaternion.Slerp(startRotation, endRotation, t);
            }
            return new Matrix4(position, rotation);
        }

        /// <summary>
        /// The circle from the start through p to the end; false when the three points lie on one
        /// line, which leaves the segment straight.
        /// </summary>
        private bool SetCircle(Vector3 p)
        {
            Vector3 a = p - startPoint, b = endPoint - startPoint, n = a.Cross(b);
            double nn = n.Dot(n);
            if (nn < 1e-18)
                return false;
            centre = startPoint + (b.Cross(n) * a.Dot(a) + n.Cross(a) * b.Dot(b)) / (2 * nn);
            u = startPoint - centre;
            radius = u.Length();
            u.Normalize();
            n.Normalize();
            v = n.Cross(u);
            sweep = AngleOnCircle(endPoint);
            circFraction = AngleOnCircle(p) / sweep;
            return true;
        }

        private double AngleOnCircle(Vector3 p)
        {
            double angle = System.Math.Atan2((p - centre).Dot(v), (p - centre).Dot(u));
            return angle < 0 ? angle + 2 * System.Math.PI : angle;
        }

        internal static int Steps(double distance, double maxStep)
        {
            return maxStep > 0 ? (int)System.Math.Ceiling(distance / maxStep - 1e-9) : 0;
        }
    }

    /// <summary>
    /// Joint vectors of a mechanism from start to end in even steps, none of which moves a linear
    /// joint further than the position distance or a turning joint further than the orientation
    /// distance. A vector has one value per joint type, taken from the front of start and end.
    /// Count vectors, step 0 the start and step Count - 1 the end.
    /// </summary>
    public partial class CKT_IPOJoint
    {
        private readonly double[] start, end;
        private int count;

        public CKT_IPOJoint(double[] start, double[] end, JointType[] jointTypes, double maxDistPos, double maxDistOri)
        {
            this.start = new double[jointTypes.Length];
            this.end = new double[jointTypes.Length];
            Array.Copy(start, this.start, jointTypes.Length);
            Array.Copy(end, this.end, jointTypes.Length);
            int steps = 1;
            for (int i = 0; i < jointTypes.Length; i++)
            {
                double max = jointTypes[i] == JointType.Revolute ? maxDistOri : maxDistPos;
                steps = System.Math.Max(steps, CKT_IPOMatrix.Steps(System.Math.Abs(this.end[i] - this.start[i]), max));
            }
            count = steps + 1;
        }

        /// <summary>Number of joint vectors, start and end included; at least 1.</summary>
        public int Count
        {
            get { return count; }
            set { count = System.Math.Max(1, value); }
        }

        /// <summary>Joint vector number step, 0 to Count - 1.</summary>
        public double[] ExecuteStep(int step)
        {
            double t = count < 2 ? 1 : System.Math.Max(0, System.Math.Min(1, (double)step / (count - 1)));
            double[] values = new double[start.Length];
            for (int i = 0; i < values.Length; i++)
                values[i] = start[i] + (end[i] - start[i]) * t;
            return values;
        }
    }
}
