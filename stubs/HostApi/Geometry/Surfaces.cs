// Stand-in for the host's API: the parametric patches under faces. A plane patch is a polygon in
// the plane's (u, v) coordinates (metres); a cylinder patch spans an angle u (radians) and a height
// v; a sphere patch spans longitude u and latitude v. Each patch gives points, outward normals,
// the nearest point, triangles and iso-parameter curves, all in the frame of the face's body.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    internal abstract class Surface
    {
        internal double U0, U1, V0, V1;

        internal abstract FaceType FaceType { get; }
        internal abstract Vector3 Point(double u, double v);
        internal abstract Vector3 Normal(double u, double v);
        /// <summary>Parameters of the point of the patch nearest to p.</summary>
        internal abstract void Closest(Vector3 p, out double u, out double v);
        internal abstract List<Vector3[]> Triangles();
        /// <summary>Edges of the curve where v is constant (u runs); none when v is off the patch.</summary>
        internal abstract List<Edge> CurvesAtV(double v);
        /// <summary>Edges of the curve where u is constant (v runs); none when u is off the patch.</summary>
        internal abstract List<Edge> CurvesAtU(double u);
        internal abstract Surface Copy();

        internal double Area()
        {
            double area = 0;
            foreach (Vector3[] t in Triangles()) area += (t[1] - t[0]).Cross(t[2] - t[0]).Length() / 2;
            return area;
        }

        internal static double Clamp(double x, double lo, double hi)
        {
            return x < lo ? lo : x > hi ? hi : x;
        }

        /// <summary>Triangles of a grid of nu x nv cells over the parameter box; cells that shrink
        /// to a line (at a pole) give no triangle.</summary>
        protected List<Vector3[]> Grid(int nu, int nv)
        {
            List<Vector3[]> tris = new List<Vector3[]>();
            for (int i = 0; i < nu; i++)
                for (int j = 0; j < nv; j++)
                {
                    double ua = U0 + (U1 - U0) * i / nu, ub = U0 + (U1 - U0) * (i + 1) / nu;
                    double va = V0 + (V1 - V0) * j / nv, vb = V0 + (V1 - V0) * (j + 1) / nv;
                    Vector3 p00 = Point(ua, va), p10 = Point(ub, va), p11 = Point(ub, vb), p01 = Point(ua, vb);
                    AddTriangle(tris, p00, p10, p11);
                    AddTriangle(tris, p00, p11, p01);
                }
            return tris;
        }

        private static void AddTriangle(List<Vector3[]> tris, Vector3 a, Vector3 b, Vector3 c)
        {
            if ((b - a).Cross(c - a).Length() > 1e-18) tris.Add(new Vector3[] { a, b, c });
        }

        protected bool OnPatch(double x, double lo, double hi)
        {
            double eps = 1e-9 * System.Math.Max(1, hi - lo);
            return x >= lo - eps && x <= hi + eps;
        }
    }

    /// <summary>A flat face: Origin + u XAxis + v YAxis inside the polygon (Us[i], Vs[i]);
    /// the outward normal is XAxis x YAxis.</summary>
    internal class PlaneSurface : Surface
    {
        internal Vector3 Origin, XAxis, YAxis;
        internal double[] Us, Vs;

        internal PlaneSurface(Vector3 origin, Vector3 xAxis, Vector3 yAxis, double[] us, double[] vs)
        {
            Origin = origin;
            XAxis = xAxis;
            YAxis = yAxis;
            Us = us;
            Vs = vs;
            U0 = double.MaxValue; U1 = double.MinValue; V0 = double.MaxValue; V1 = double.MinValue;
            for (int i = 0; i < us.Length; i++)
            {
                U0 = System.Math.Min(U0, us[i]); U1 = System.Math.Max(U1, us[i]);
                V0 = System.Math.Min(V0, vs[i]); V1 = System.Math.Max(V1, vs[i]);
            }
        }

        internal override FaceType FaceType { get { return FaceType.Plane; } }

        internal override Vector3 Point(double u, double v) { return Origin + XAxis * u + YAxis * v; }

        internal override Vector3 Normal(double u, double v) { return XAxis.Cross(YAxis); }

        internal override void Closest(Vector3 p, out double u, out double v)
        {
            u = (p - Origin).Dot(XAxis);
            v = (p - Origin).Dot(YAxis);
            if (Inside(u, v)) return;
            // Outside the polygon: the nearest point of its boundary.
            double best = double.MaxValue, bu = u, bv = v;
            int n = Us.Length;
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                double du = Us[j] - Us[i], dv = Vs[j] - Vs[i];
                double len2 = du * du + dv * dv;
                double f = len2 > 0 ? Clamp(((u - Us[i]) * du + (v - Vs[i]) * dv) / len2, 0, 1) : 0;
                double cu = Us[i] + du * f, cv = Vs[i] + dv * f;
                double d = (cu - u) * (cu - u) + (cv - v) * (cv - v);
                if (d < best) { best = d; bu = cu; bv = cv; }
            }
            u = bu;
            v = bv;
        }

        private bool Inside(double u, double v)
        {
            bool inside = false;
            for (int i = 0, j = Us.Length - 1; i < Us.Length; j = i++)
                if ((Vs[i] > v) != (Vs[j] > v) && u < (Us[j] - Us[i]) * (v - Vs[i]) / (Vs[j] - Vs[i]) + Us[i])
                    inside = !inside;
            return inside;
        }

        /// <summary>Ear clipping of the polygon.</summary>
        internal override List<Vector3[]> Triangles()
        {
            List<Vector3[]> tris = new List<Vector3[]>();
            List<int> idx = new List<int>();
            double area = 0;
            for (int i = 0; i < Us.Length; i++)
            {
                int j = (i + 1) % Us.Length;
                area += Us[i] * Vs[j] - Us[j] * Vs[i];
                idx.Add(i);
            }
            if (area < 0) idx.Reverse();
            int guard = 0;
            while (idx.Count > 3 && guard++ < 10000)
            {
                bool clipped = false;
                for (int k = 0; k < idx.Count && !clipped; k++)
                {
                    int a = idx[(k + idx.Count - 1) % idx.Count], b = idx[k], c = idx[(k + 1) % idx.Count];
                    if (Cross(a, b, c) <= 0) continue;
                    bool empty = true;
                    foreach (int m in idx)
                        if (m != a && m != b && m != c && InTriangle(m, a, b, c)) { empty = false; break; }
                    if (!empty) continue;
                    tris.Add(new Vector3[] { Point(Us[a], Vs[a]), Point(Us[b], Vs[b]), Point(Us[c], Vs[c]) });
                    idx.RemoveAt(k);
                    clipped = true;
                }
                if (!clipped) break;
            }
            if (idx.Count == 3 && Cross(idx[0], idx[1], idx[2]) > 0)
                tris.Add(new Vector3[] { Point(Us[idx[0]], Vs[idx[0]]), Point(Us[idx[1]], Vs[idx[1]]), Point(Us[idx[2]], Vs[idx[2]]) });
            return tris;
        }

        private double Cross(int a, int b, int c)
        {
            return (Us[b] - Us[a]) * (Vs[c] - Vs[a]) - (Vs[b] - Vs[a]) * (Us[c] - Us[a]);
        }

        private bool InTriangle(int m, int a, int b, int c)
        {
            return Cross(a, b, m) >= 0 && Cross(b, c, m) >= 0 && Cross(c, a, m) >= 0;
        }

        internal override List<Edge> CurvesAtV(double v)
        {
            List<Edge> edges = new List<Edge>();
            if (!OnPatch(v, V0, V1)) return edges;
            foreach (double[] span in Spans(Vs, Us, Clamp(v, V0 + 1e-9 * (V1 - V0), V1 - 1e-9 * (V1 - V0))))
                edges.Add(Edge.Line(Point(span[0], v), Point(span[1], v), span[0], span[1]));
            return edges;
        }

        internal override List<Edge> CurvesAtU(double u)
        {
            List<Edge> edges = new List<Edge>();
            if (!OnPatch(u, U0, U1)) return edges;
            foreach (double[] span in Spans(Us, Vs, Clamp(u, U0 + 1e-9 * (U1 - U0), U1 - 1e-9 * (U1 - U0))))
                edges.Add(Edge.Line(Point(u, span[0]), Point(u, span[1]), span[0], span[1]));
            return edges;
        }

        /// <summary>Intervals of the other coordinate where the line "fixed = value" is inside the polygon.</summary>
        private static List<double[]> Spans(double[] fixedCoords, double[] otherCoords, double value)
        {
            List<double> cuts = new List<double>();
            int n = fixedCoords.Length;
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                double a = fixedCoords[i], b = fixedCoords[j];
                if ((a <= value && value < b) || (b <= value && value < a))
                    cuts.Add(otherCoords[i] + (otherCoords[j] - otherCoords[i]) * (value - a) / (b - a));
            }
            cuts.Sort();
            List<double[]> spans = new List<double[]>();
            for (int i = 0; i + 1 < cuts.Count; i += 2)
                if (cuts[i + 1] > cuts[i]) spans.Add(new double[] { cuts[i], cuts[i + 1] });
            return spans;
        }

        internal override Surface Copy()
        {
            return new PlaneSurface(Origin, XAxis, YAxis, (double[])Us.Clone(), (double[])Vs.Clone());
        }
    }

    /// <summary>A piece of a cylinder round the line Center + v Axis: angle u from XAxis towards
    /// YAxis (Axis = XAxis x YAxis), height v. The outward normal points away from the axis.</summary>
    internal class CylinderSurface : Surface
    {
        internal Vector3 Center, XAxis, YAxis, Axis;
        internal double Radius;

        internal CylinderSurface(Vector3 center, Vector3 xAxis, Vector3 yAxis, double radius, double u0, double u1, double v0, double v1)
        {
            Center = center;
            XAxis = xAxis;
            YAxis = yAxis;
            Axis = xAxis.Cross(yAxis);
            Radius = radius;
            U0 = u0; U1 = u1; V0 = v0; V1 = v1;
        }

        internal override FaceType FaceType { get { return FaceType.BSpline; } }

        internal override Vector3 Point(double u, double v)
        {
            return Center + (XAxis * System.Math.Cos(u) + YAxis * System.Math.Sin(u)) * Radius + Axis * v;
        }

        internal override Vector3 Normal(double u, double v)
        {
            return XAxis * System.Math.Cos(u) + YAxis * System.Math.Sin(u);
        }

        internal override void Closest(Vector3 p, out double u, out double v)
        {
            Vector3 d = p - Center;
            v = Clamp(d.Dot(Axis), V0, V1);
            double angle = System.Math.Atan2(d.Dot(YAxis), d.Dot(XAxis));
            double twoPi = 2 * System.Math.PI;
            u = U0 + ((angle - U0) % twoPi + twoPi) % twoPi;
            if (u > U1) u = u - U1 < U0 + twoPi - u ? U1 : U0;
        }

        internal override List<Vector3[]> Triangles()
        {
            return Grid(System.Math.Max(1, (int)System.Math.Ceiling((U1 - U0) / (System.Math.PI / 72))), 1);
        }

        internal override List<Edge> CurvesAtV(double v)
        {
            List<Edge> edges = new List<Edge>();
            if (OnPatch(v, V0, V1)) edges.Add(Edge.Arc(Center + Axis * v, XAxis, YAxis, Radius, U0, U1));
            return edges;
        }

        internal override List<Edge> CurvesAtU(double u)
        {
            List<Edge> edges = new List<Edge>();
            if (OnPatch(u, U0, U1)) edges.Add(Edge.Line(Point(u, V0), Point(u, V1), V0, V1));
            return edges;
        }

        internal override Surface Copy()
        {
            return new CylinderSurface(Center, XAxis, YAxis, Radius, U0, U1, V0, V1);
        }
    }

    /// <summary>A sphere round Center: longitude u from XAxis towards YAxis, latitude v towards
    /// Axis = XAxis x YAxis. The outward normal points away from the centre.</summary>
    internal class SphereSurface : Surface
    {
        internal Vector3 Center, XAxis, YAxis, Axis;
        internal double Radius;

        internal SphereSurface(Vector3 center, Vector3 xAxis, Vector3 yAxis, double radius)
        {
            Center = center;
            XAxis = xAxis;
            YAxis = yAxis;
            Axis = xAxis.Cross(yAxis);
            Radius = radius;
            U0 = 0; U1 = 2 * System.Math.PI; V0 = -System.Math.PI / 2; V1 = System.Math.PI / 2;
        }

        internal override FaceType FaceType { get { return FaceType.Sphere; } }

        internal override Vector3 Point(double u, double v)
        {
            return Center + Normal(u, v) * Radius;
        }

        internal override Vector3 Normal(double u, double v)
        {
            return (XAxis * System.Math.Cos(u) + YAxis * System.Math.Sin(u)) * System.Math.Cos(v) + Axis * System.Math.Sin(v);
        }

        internal override void Closest(Vector3 p, out double u, out double v)
        {
            Vector3 d = p - Center;
            u = System.Math.Atan2(d.Dot(YAxis), d.Dot(XAxis));
            if (u < 0) u += 2 * System.Math.PI;
            double flat = System.Math.Sqrt(d.Dot(XAxis) * d.Dot(XAxis) + d.Dot(YAxis) * d.Dot(YAxis));
            v = System.Math.Atan2(d.Dot(Axis), flat);
        }

        internal override List<Vector3[]> Triangles()
        {
            return Grid(36, 18);
        }

        internal override List<Edge> CurvesAtV(double v)
        {
            List<Edge> edges = new List<Edge>();
            double r = Radius * System.Math.Cos(v);
            if (OnPatch(v, V0, V1) && r > 1e-12)
                edges.Add(Edge.Arc(Center + Axis * (Radius * System.Math.Sin(v)), XAxis, YAxis, r, U0, U1));
            return edges;
        }

        internal override List<Edge> CurvesAtU(double u)
        {
            List<Edge> edges = new List<Edge>();
            if (OnPatch(u, U0, U1))
                edges.Add(Edge.Arc(Center, XAxis * System.Math.Cos(u) + YAxis * System.Math.Sin(u), Axis, Radius, V0, V1));
            return edges;
        }

        internal override Surface Copy()
        {
            return new SphereSurface(Center, XAxis, YAxis, Radius);
        }
    }
}
