// Stand-in for the host's API: quaternion members the robot and kinematics stand-ins use
// (interpolating orientations).
namespace DRAVEVIO.Robotics.Math
{
    public partial struct Quaternion
    {
        private static double Dot(Quaternion a, Quaternion b)
        {
            return a.q1 * b.q1 + a.q2 * b.q2 + a.q3 * b.q3 + a.q4 * b.q4;
        }

        /// <summary>Angle in radians, 0 to pi, of the rotation that takes this orientation to b.</summary>
        public double AngleTo(Quaternion b)
        {
            Quaternion a = this;
            a.Normalize();
            b.Normalize();
            double d = System.Math.Abs(Dot(a, b));
            return 2 * System.Math.Acos(d > 1 ? 1 : d);
        }

        /// <summary>
        /// The orientation a fraction t (0 to 1) of the way from a to b, turning at constant speed
        /// about one axis along the shorter way.
        /// </summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, double t)
        {
            a.Normalize();
            b.Normalize();
            double d = Dot(a, b);
            if (d < 0)
            {
                b = new Quaternion(-b.q1, -b.q2, -b.q3, -b.q4);
                d = -d;
            }
            double wa = 1 - t, wb = t;
            if (d < 1 - 1e-9)
            {
                double th = System.Math.Acos(d);
                double s = System.Math.Sin(th);
                wa = System.Math.Sin((1 - t) * th) / s;
                wb = System.Math.Sin(t * th) / s;
            }
            Quaternion r = new Quaternion(wa * a.q1 + wb * b.q1, wa * a.q2 + wb * b.q2, wa * a.q3 + wb * b.q3, wa * a.q4 + wb * b.q4);
            r.Normalize();
            return r;
        }
    }
}
