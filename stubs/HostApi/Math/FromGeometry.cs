// Stand-in for the host's API: comparing frames (used to drop duplicate cutting planes).
namespace DRAVEVIO.Robotics.Math
{
    public partial struct Matrix4
    {
        /// <summary>True when every element differs by at most Globals.Tolerance.</summary>
        public bool AlmostEquals(Matrix4 m)
        {
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    if (System.Math.Abs(this[r, c] - m[r, c]) > Globals.Tolerance) return false;
            return true;
        }
    }
}
