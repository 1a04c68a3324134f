/*
 * Geometry helpers for the path maths. ThreePointCircle finds the circle through three points, as
 * LgPathMath needs it to turn a circular move into tangent directions.
 */
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    public class MathFunctions
    {
        /// <summary>
        /// The circle through P1, P2 and P3: its radius, its centre and the unit normal of its
        /// plane, turned so that Normal × (P - Center) points along the way P1, P2, P3. Example:
        /// (1,0,0), (0,1,0), (-1,0,0) give radius 1, centre (0,0,0) and normal (0,0,1). Returns
        /// false, with zero outputs, when the points lie on one line or two of them coincide.
        /// </summary>
        public static bool ThreePointCircle(Vector3 P1, Vector3 P2, Vector3 P3, out double Radius, out Vector3 Center, out Vector3 Normal)
        {
            Radius = 0;
            Center = new Vector3();
            Normal = new Vector3();

            Vector3 a = P2 - P1;
            Vector3 b = P3 - P1;
            Vector3 n = a.Cross(b);
            double nn = n.Dot(n);
            if (nn < Globals.Tolerance * Globals.Tolerance * a.Dot(a) * b.Dot(b) || nn == 0)
                return false;

            // Centre = P1 + ((|a|² b - |b|² a) × n) / (2 |n|²), equally far from all three points
            // and in their plane.
            Vector3 c = (b * a.Dot(a) - a * b.Dot(b)).Cross(n) / (2 * nn);
            Center = P1 + c;
            Radius = c.Length();
            Normal = n / System.Math.Sqrt(nn);
            return true;
        }
    }
}
