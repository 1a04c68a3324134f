// Stand-in for the host's API: a rotation as a quaternion [q1, q2, q3, q4], q1 the scalar part.
namespace DRAVEVIO.Robotics.Math
{
    public partial struct Quaternion
    {
        public double q1;
        public double q2;
        public double q3;
        public double q4;

        public Quaternion(double q1, double q2, double q3, double q4)
        {
            this.q1 = q1;
            this.q2 = q2;
            this.q3 = q3;
            this.q4 = q4;
        }

        /// <summary>The rotation given by Euler angles in radians, as in <see cref="EulerXYZ"/>.</summary>
        public Quaternion(double rx, double ry, double rz) : this()
        {
            EulerXYZ = new Vector3(rx, ry, rz);
        }

        /// <summary>The rotation by angle (radians, right hand) about axis.</summary>
        public Quaternion(Vector3 axis, double angle)
        {
            axis.Normalize();
            double s = System.Math.Sin(angle / 2);
            q1 = System.Math.Cos(angle / 2);
            q2 = axis.x * s;
            q3 = axis.y * s;
            q4 = axis.z * s;
        }

        public void Normalize()
        {
            double l = System.Math.Sqrt(q1 * q1 + q2 * q2 + q3 * q3 + q4 * q4);
            if (l > 0) { q1 /= l; q2 /= l; q3 /= l; q4 /= l; }
            else { q1 = 1; }
        }

        /// <summary>Euler angles of this rotation, with the same convention as Matrix4.EulerXYZ.</summary>
        public Vector3 EulerXYZ
        {
            get { Matrix4 m = Matrix4.Identity; m.Quaternion = this; return m.EulerXYZ; }
            set { Matrix4 m = Matrix4.Identity; m.EulerXYZ = value; this = m.Quaternion; }
        }

        public static Quaternion FromMatrix(Matrix4 m)
        {
            double tr = m[0, 0] + m[1, 1] + m[2, 2];
            Quaternion q;
            if (tr > 0)
            {
                double s = System.Math.Sqrt(tr + 1.0) * 2;
                q = new Quaternion(0.25 * s, (m[2, 1] - m[1, 2]) / s, (m[0, 2] - m[2, 0]) / s, (m[1, 0] - m[0, 1]) / s);
            }
            else if (m[0, 0] > m[1, 1] && m[0, 0] > m[2, 2])
            {
                double s = System.Math.Sqrt(1.0 + m[0, 0] - m[1, 1] - m[2, 2]) * 2;
                q = new Quaternion((m[2, 1] - m[1, 2]) / s, 0.25 * s, (m[0, 1] + m[1, 0]) / s, (m[0, 2] + m[2, 0]) / s);
            }
            else if (m[1, 1] > m[2, 2])
            {
                double s = System.Math.Sqrt(1.0 + m[1, 1] - m[0, 0] - m[2, 2]) * 2;
                q = new Quaternion((m[0, 2] - m[2, 0]) / s, (m[0, 1] + m[1, 0]) / s, 0.25 * s, (m[1, 2] + m[2, 1]) / s);
            }
            else
            {
                double s = System.Math.Sqrt(1.0 + m[2, 2] - m[0, 0] - m[1, 1]) * 2;
                q = new Quaternion((m[1, 0] - m[0, 1]) / s, (m[0, 2] + m[2, 0]) / s, (m[1, 2] + m[2, 1]) / s, 0.25 * s);
            }
            q.Normalize();
            return q;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0},{1},{2},{3}]", q1, q2, q3, q4);
        }
    }
}
