// Stand-in for the host's API: a homogeneous 4-component vector, one column of a Matrix4.
namespace DRAVEVIO.Robotics.Math
{
    public partial struct Vector4
    {
        public double x;
        public double y;
        public double z;
        public double w;

        public Vector4(double x, double y, double z, double w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public Vector4(Vector3 v, double w) : this(v.x, v.y, v.z, w) { }

        /// <summary>Scales the x, y, z part to unit length; w stays as it is.</summary>
        public void Normalize()
        {
            double l = System.Math.Sqrt(x * x + y * y + z * z);
            if (l > 0) { x /= l; y /= l; z /= l; }
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0},{1},{2},{3}]", x, y, z, w);
        }
    }
}
