// Stand-in for the host's API: a 4x4 homogeneous frame. Columns x, y and z are the axes, t the
// origin; points are column vectors, so A.Multiply(B) applies B first, then A.
namespace DRAVEVIO.Robotics.Math
{
    public partial struct Matrix4
    {
        public Vector4 x;
        public Vector4 y;
        public Vector4 z;
        public Vector4 t;

        public static Matrix4 Identity
        {
            get { return new Matrix4(new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3()); }
        }

        public Matrix4(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis, Vector3 translation)
        {
            x = new Vector4(xAxis, 0);
            y = new Vector4(yAxis, 0);
            z = new Vector4(zAxis, 0);
            t = new Vector4(translation, 1);
        }

        /// <summary>A frame with no rotation at the given origin.</summary>
        public Matrix4(Vector3 translation) : this()
        {
            this = Identity;
            Translation = translation;
        }

        /// <summary>A frame at the given origin, rotated by Euler angles as in <see cref="EulerXYZ"/>.</summary>
        public Matrix4(Vector3 translation, Vector3 eulerXYZ) : this(translation)
        {
            EulerXYZ = eulerXYZ;
        }

        public Matrix4(Vector3 translation, Quaternion rotation) : this(translation)
        {
            Quaternion = rotation;
        }

        /// <summary>Element at row r, column c (both 0 to 3).</summary>
        public double this[int r, int c]
        {
            get { Vector4 col = Column(c); return r == 0 ? col.x : r == 1 ? col.y : r == 2 ? col.z : col.w; }
            set
            {
                Vector4 col = Column(c);
                if (r == 0) col.x = value; else if (r == 1) col.y = value; else if (r == 2) col.z = value; else col.w = value;
                if (c == 0) x = col; else if (c == 1) y = col; else if (c == 2) z = col; else t = col;
            }
        }

        private Vector4 Column(int c) { return c == 0 ? x : c == 1 ? y : c == 2 ? z : t; }

        public Vector3 Translation
        {
            get { return new Vector3(t); }
            set { t = new Vector4(value, 1); }
        }

        public Vector3 GetAxisVector(Axis axis)
        {
            switch (axis)
            {
                case Axis.X: return new Vector3(x);
                case Axis.Y: return new Vector3(y);
                default: return new Vector3(z);
            }
        }

        public Matrix4 Multiply(Matrix4 m)
        {
            Matrix4 r = new Matrix4();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += this[i, k] * m[k, j];
                    r[i, j] = s;
                }
            return r;
        }

        public static Matrix4 operator *(Matrix4 a, Matrix4 b) { return a.Multiply(b); }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            return new Vector3(x.x * p.x + y.x * p.y + z.x * p.z + t.x,
                               x.y * p.x + y.y * p.y + z.y * p.z + t.y,
                               x.z * p.x + y.z * p.y + z.z * p.z + t.z);
        }

        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(x.x * v.x + y.x * v.y + z.x * v.z,
                               x.y * v.x + y.y * v.y + z.y * v.z,
                               x.z * v.x + y.z * v.y + z.z * v.z);
        }

        /// <summary>The general inverse (Gauss-Jordan); a singular matrix gives non-finite values.</summary>
        public Matrix4 Inverse()
        {
            double[,] a = new double[4, 8];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    a[i, j] = this[i, j];
                    a[i, j + 4] = i == j ? 1 : 0;
                }
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++)
                    if (System.Math.Abs(a[r, c]) > System.Math.Abs(a[p, c])) p = r;
                for (int j = 0; j < 8; j++) { double tmp = a[c, j]; a[c, j] = a[p, j]; a[p, j] = tmp; }
                double d = a[c, c];
                for (int j = 0; j < 8; j++) a[c, j] /= d;
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r, c];
                    for (int j = 0; j < 8; j++) a[r, j] -= f * a[c, j];
                }
            }
            Matrix4 inv = new Matrix4();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++) inv[i, j] = a[i, j + 4];
            return inv;
        }

        public void Invert() { this = Inverse(); }

        /// <summary>Inverts a rotation-and-translation frame by transposing the rotation.</summary>
        public void InvertRigid()
        {
            Vector3 ax = new Vector3(x), ay = new Vector3(y), az = new Vector3(z), p = Translation;
            Vector3 nx = new Vector3(ax.x, ay.x, az.x);
            Vector3 ny = new Vector3(ax.y, ay.y, az.y);
            Vector3 nz = new Vector3(ax.z, ay.z, az.z);
            this = new Matrix4(nx, ny, nz, new Vector3(-ax.Dot(p), -ay.Dot(p), -az.Dot(p)));
        }

        /// <summary>Moves the frame by v, given in world coordinates.</summary>
        public void Translate(Vector3 v) { Translation = Translation + v; }

        /// <summary>Moves the frame along its own axes.</summary>
        public void TranslateLocal(double dx, double dy, double dz)
        {
            Translation = Translation + GetAxisVector(Axis.X) * dx + GetAxisVector(Axis.Y) * dy + GetAxisVector(Axis.Z) * dz;
        }

        /// <summary>Turns the frame by angle (radians, right hand) about the line through point along axis.</summary>
        public void Rotate(Vector3 point, Vector3 axis, double angle)
        {
            Matrix4 rot = new Matrix4(new Vector3(), new Quaternion(axis, angle));
            Matrix4 there = new Matrix4(point);
            Matrix4 back = new Matrix4(-point);
            this = there.Multiply(rot).Multiply(back).Multiply(this);
        }

        /// <summary>
        /// Euler angles (x, y, z) in radians of the rotation Rx(x)·Ry(y)·Rz(z): turns about the
        /// frame's own X, then its new Y, then its new Z. Setting keeps the translation.
        /// </summary>
        public Vector3 EulerXYZ
        {
            get
            {
                double sy = Clamp(this[0, 2]);
                double ay = System.Math.Asin(sy);
                double ax, az;
                if (System.Math.Abs(sy) < 1 - 1e-12)
                {
                    ax = System.Math.Atan2(-this[1, 2], this[2, 2]);
                    az = System.Math.Atan2(-this[0, 1], this[0, 0]);
                }
                else
                {
                    ax = System.Math.Atan2(this[2, 1], this[1, 1]);
                    az = 0;
                }
                return new Vector3(ax, ay, az);
            }
            set { SetRotation(Rx(value.x).Multiply(Ry(value.y)).Multiply(Rz(value.z))); }
        }

        /// <summary>
        /// Euler angles (x, y, z) in radians of the rotation Rz(z)·Ry(y)·Rx(x): turns about the
        /// frame's own Z, then its new Y, then its new X. Setting keeps the translation.
        /// </summary>
        public Vector3 EulerZYX
        {
            get
            {
                double sy = Clamp(-this[2, 0]);
                double ay = System.Math.Asin(sy);
                double ax, az;
                if (System.Math.Abs(sy) < 1 - 1e-12)
                {
                    ax = System.Math.Atan2(this[2, 1], this[2, 2]);
                    az = System.Math.Atan2(this[1, 0], this[0, 0]);
                }
                else
                {
                    ax = 0;
                    az = System.Math.Atan2(-this[0, 1], this[1, 1]);
                }
                return new Vector3(ax, ay, az);
            }
            set { SetRotation(Rz(value.z).Multiply(Ry(value.y)).Multiply(Rx(value.x))); }
        }

        /// <summary>The rotation part as a unit quaternion. Setting keeps the translation.</summary>
        public Quaternion Quaternion
        {
            get { return Quaternion.FromMatrix(this); }
            set
            {
                Quaternion q = value;
                q.Normalize();
                double w = q.q1, a = q.q2, b = q.q3, c = q.q4;
                x = new Vector4(1 - 2 * (b * b + c * c), 2 * (a * b + w * c), 2 * (a * c - w * b), 0);
                y = new Vector4(2 * (a * b - w * c), 1 - 2 * (a * a + c * c), 2 * (b * c + w * a), 0);
                z = new Vector4(2 * (a * c + w * b), 2 * (b * c - w * a), 1 - 2 * (a * a + b * b), 0);
            }
        }

        /// <summary>
        /// A frame with its origin at p1, its x axis towards p2 and p3 on the side of its positive y axis.
        /// </summary>
        public static Matrix4 FromThreePoint(Vector3 p1, Vector3 p2, Vector3 p3)
        {
            Vector3 ax = p2 - p1;
            ax.Normalize();
            Vector3 az = ax.Cross(p3 - p1);
            az.Normalize();
            Vector3 ay = az.Cross(ax);
            return new Matrix4(ax, ay, az, p1);
        }

        private void SetRotation(Matrix4 r) { x = r.x; y = r.y; z = r.z; }

        private static double Clamp(double v) { return v > 1 ? 1 : v < -1 ? -1 : v; }

        private static Matrix4 Rx(double a)
        {
            double c = System.Math.Cos(a), s = System.Math.Sin(a);
            return new Matrix4(new Vector3(1, 0, 0), new Vector3(0, c, s), new Vector3(0, -s, c), new Vector3());
        }

        private static Matrix4 Ry(double a)
        {
            double c = System.Math.Cos(a), s = System.Math.Sin(a);
            return new Matrix4(new Vector3(c, 0, -s), new Vector3(0, 1, 0), new Vector3(s, 0, c), new Vector3());
        }

        private static Matrix4 Rz(double a)
        {
            double c = System.Math.Cos(a), s = System.Math.Sin(a);
            return new Matrix4(new Vector3(c, s, 0), new Vector3(-s, c, 0), new Vector3(0, 0, 1), new Vector3());
        }

        public override string ToString()
        {
            return "[" + x + "," + y + "," + z + "," + t + "]";
        }
    }
}
