// Stand-in for the host's API: a 3-component vector in metres (or radians when it holds angles).
using System;

namespace DRAVEVIO.Robotics.Math
{
    public partial struct Vector3
    {
        public double x;
        public double y;
        public double z;

        public static readonly Vector3 XVector = new Vector3(1, 0, 0);
        public static readonly Vector3 YVector = new Vector3(0, 1, 0);
        public static readonly Vector3 ZVector = new Vector3(0, 0, 1);

        public Vector3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>The first three components of a homogeneous vector.</summary>
        public Vector3(Vector4 v) : this(v.x, v.y, v.z) { }

        public double this[int index]
        {
            get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException(); }
            set
            {
                if (index == 0) x = value;
                else if (index == 1) y = value;
                else if (index == 2) z = value;
                else throw new IndexOutOfRangeException();
            }
        }

        public double Length() { return System.Math.Sqrt(x * x + y * y + z * z); }

        /// <summary>Scales this vector to unit length; a zero vector stays zero.</summary>
        public void Normalize()
        {
            double l = Length();
            if (l > 0) { x /= l; y /= l; z /= l; }
        }

        public Vector3 Add(Vector3 v) { return new Vector3(x + v.x, y + v.y, z + v.z); }
        public Vector3 Subtract(Vector3 v) { return new Vector3(x - v.x, y - v.y, z - v.z); }
        public Vector3 Multiply(double s) { return new Vector3(x * s, y * s, z * s); }
        public Vector3 Divide(double s) { return new Vector3(x / s, y / s, z / s); }
        public double Dot(Vector3 v) { return x * v.x + y * v.y + z * v.z; }
        public Vector3 Cross(Vector3 v) { return new Vector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x); }
        public double Distance(Vector3 v) { return Subtract(v).Length(); }

        /// <summary>Angle in radians, 0 to pi, between this vector and v.</summary>
        public double Angle(Vector3 v)
        {
            double l = Length() * v.Length();
            if (l == 0) return 0;
            return System.Math.Atan2(Cross(v).Length(), Dot(v));
        }

        public bool AlmostEquals(Vector3 v) { return AlmostEquals(v, Globals.Tolerance); }
        public bool AlmostEquals(Vector3 v, double tolerance)
        {
            return System.Math.Abs(x - v.x) <= tolerance && System.Math.Abs(y - v.y) <= tolerance && System.Math.Abs(z - v.z) <= tolerance;
        }

        /// <summary>Takes this point, given in frame <paramref name="from"/>, into frame <paramref name="to"/>.</summary>
        public Vector3 TransformPoint(Matrix4 from, Matrix4 to)
        {
            return to.Inverse().MultiplyPoint(from.MultiplyPoint(this));
        }

        /// <summary>Takes this direction, given in frame <paramref name="from"/>, into frame <paramref name="to"/>.</summary>
        public Vector3 TransformVector(Matrix4 from, Matrix4 to)
        {
            return to.Inverse().MultiplyVector(from.MultiplyVector(this));
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return a.Add(b); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return a.Subtract(b); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, double s) { return a.Multiply(s); }
        public static Vector3 operator *(double s, Vector3 a) { return a.Multiply(s); }
        public static Vector3 operator /(Vector3 a, double s) { return a.Divide(s); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is Vector3 && this == (Vector3)obj; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0},{1},{2}]", x, y, z);
        }
    }
}
