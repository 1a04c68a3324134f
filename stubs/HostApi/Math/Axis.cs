// Stand-in for the host's API: names of the axes of a frame, and shared tolerances.
namespace DRAVEVIO.Robotics.Math
{
    /// <summary>
    /// The axes of a frame. Tangent, Normal and Binormal name the x, y and z axes of a frame that
    /// follows a curve; Ax, Ay and Az are the same axes again.
    /// </summary>
    public enum Axis
    {
        X = 0,
        Y = 1,
        Z = 2,
        Ax = X,
        Ay = Y,
        Az = Z,
        Tangent = X,
        Normal = Y,
        Binormal = Z,
    }

    public static partial class Globals
    {
        /// <summary>Distance below which two values count as equal.</summary>
        public const double Tolerance = 1e-6;

        public static bool AlmostEquals(this double a, double b)
        {
            return System.Math.Abs(a - b) <= Tolerance;
        }
    }
}
