// Stand-in for the host's API: maths members needed by the callers of the UI stand-in.
namespace DRAVEVIO.Robotics.Math
{
    public partial struct Vector3
    {
        /// <summary>A copy of the vector.</summary>
        public Vector3(Vector3 v) : this(v.x, v.y, v.z) { }
    }
}
