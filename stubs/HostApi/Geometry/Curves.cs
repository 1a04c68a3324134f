// Stand-in for the host's API: edges. An edge is either a circular arc (parameter = angle in
// radians, counter-clockwise about XAxis x YAxis) or a polyline (a line is a polyline of two
// points) whose parameter runs linearly between the given parameters of its points. All positions
// are in the frame of the edge's body.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Edge
    {
        internal bool IsArc;
        internal Vector3[] Points;   // polyline corners
        internal double[] Params;    // parameter at each corner, increasing
        internal Vector3 Center, XAxis, YAxis;
        internal double Radius;
        internal double T0, T1;      // parameter range
        internal Body OwnerBody;

        private Edge() { }

        /// <summary>A polyline through points, parameters given per point (or arc length from 0).</summary>
        internal static Edge Polyline(Vector3[] points, double[] parameters)
        {
            Edge e = new Edge();
            e.Points = points;
            if (parameters == null)
            {
                parameters = new double[points.Length];
                for (int i = 1; i < points.Length; i++)
                    parameters[i] = parameters[i - 1] + points[i].Distance(points[i - 1]);
            }
            e.Params = parameters;
            e.T0 = parameters[0];
            e.T1 = parameters[parameters.Length - 1];
            e.StartVertex = new Vertex(points[0]);
            e.EndVertex = points[0].Equals(points[points.Length - 1]) ? e.StartVertex : new Vertex(points[points.Length - 1]);
            return e;
        }

        internal static Edge Line(Vector3 start, Vector3 end, double t0, double t1)
        {
            return Polyline(new Vector3[] { start, end }, new double[] { t0, t1 });
        }

        /// <summary>An arc of the circle round center in the plane of the unit vectors x and y,
        /// from angle t0 to t1 (t1 greater than t0).</summary>
        internal static Edge Arc(Vector3 center, Vector3 x, Vector3 y, double radius, double t0, double t1)
        {
            Edge e = new Edge();
            e.IsArc = true;
            e.Center = center;
            e.XAxis = x;
            e.YAxis = y;
            e.Radius = radius;
            e.T0 = t0;
            e.T1 = t1;
            e.StartVertex = new Vertex(e.PointAt(t0));
            e.EndVertex = System.Math.Abs(t1 - t0 - 2 * System.Math.PI) < 1e-12 ? e.StartVertex : new Vertex(e.PointAt(t1));
            return e;
        }

        /// <summary>Lets the edge start and end at vertices shared with its neighbours.</summary>
        internal void UseVertices(Vertex start, Vertex end)
        {
            StartVertex = start;
            EndVertex = end;
        }

        /// <summary>A copy of the edge with its own vertices, belonging to body.</summary>
        internal Edge Copy(Body body)
        {
            Edge e = IsArc ? Arc(Center, XAxis, YAxis, Radius, T0, T1) : Polyline((Vector3[])Points.Clone(), (double[])Params.Clone());
            e.OwnerBody = body;
            return e;
        }

        public Vertex StartVertex { get; private set; }

        public Vertex EndVertex { get; private set; }

        public Body Body
        {
            get { return OwnerBody; }
        }

        public double Length
        {
            get
            {
                if (IsArc) return Radius * (T1 - T0);
                double length = 0;
                for (int i = 1; i < Points.Length; i++) length += Points[i].Distance(Points[i - 1]);
                return length;
            }
        }

        /// <summary>The point halfway along the edge.</summary>
        public Vector3 MidPoint
        {
            get { return PointAt(GetParameterAtLength(Length / 2)); }
        }

        public void GetParameterRange(ref ParameterRange range)
        {
            if (range == null) range = new ParameterRange();
            range.Start = T0;
            range.End = T1;
        }

        /// <summary>The parameter at the given distance along the edge from its start.</summary>
        public double GetParameterAtLength(double length)
        {
            if (length <= 0) return T0;
            if (IsArc) return Radius > 0 ? System.Math.Min(T1, T0 + length / Radius) : T0;
            for (int i = 1; i < Points.Length; i++)
            {
                double seg = Points[i].Distance(Points[i - 1]);
                if (length <= seg)
                    return seg > 0 ? Params[i - 1] + (Params[i] - Params[i - 1]) * length / seg : Params[i - 1];
                length -= seg;
            }
            return T1;
        }

        public Vector3 GetPointAtParameter(double parameter)
        {
            return PointAt(parameter);
        }

        /// <summary>Unit tangent, in the direction of rising parameter, at the point of the edge
        /// nearest to the given point (body frame).</summary>
        public Vector3 GetTangent(Vector3 point)
        {
            return TangentAt(ClosestParameter(point));
        }

        /// <summary>Curvature vector at a parameter: towards the centre of curvature, of length
        /// 1/radius; zero on straight parts.</summary>
        public Vector3 GetCurvature(double parameter)
        {
            if (IsArc)
            {
                return Radius > 0 ? (Center - PointAt(parameter)) / (Radius * Radius) : new Vector3();
            }
            if (Points.Length < 3) return new Vector3();
            // The corner nearest to the parameter, kept off the ends, and the circle through it
            // and its two neighbours.
            int k = Segment(parameter);
            int i = parameter - Params[k] < Params[k + 1] - parameter ? k : k + 1;
            i = System.Math.Max(1, System.Math.Min(Points.Length - 2, i));
            Vector3 a = Points[i - 1], b = Points[i], c = Points[i + 1];
            Vector3 center;
            if (!CircleCenter(a, b, c, out center)) return new Vector3();
            Vector3 toCenter = center - b;
            double r = toCenter.Length();
            return toCenter / (r * r);
        }

        /// <summary>
        /// Points and parameters from parameter start to end (either order; returned in rising
        /// parameter order). Neighbouring points are kept within maxTolerance of the edge, turn by
        /// at most maxAngle and lie at most maxLength apart; a zero value sets no limit.
        /// </summary>
        public void Facet(double start, double end, double maxTolerance, double maxLength, double maxAngle, ref Vector3[] points, ref double[] parameters)
        {
            double lo = System.Math.Max(T0, System.Math.Min(start, end));
            double hi = System.Math.Min(T1, System.Math.Max(start, end));
            List<double> ts = new List<double>();
            if (hi <= lo)
            {
                ts.Add(System.Math.Max(T0, System.Math.Min(T1, start)));
            }
            else if (IsArc)
            {
                double step = System.Math.PI;
                if (maxTolerance > 0 && maxTolerance < 2 * Radius) step = System.Math.Min(step, 2 * System.Math.Acos(1 - maxTolerance / Radius));
                if (maxAngle > 0) step = System.Math.Min(step, maxAngle);
                if (maxLength > 0 && Radius > 0) step = System.Math.Min(step, maxLength / Radius);
                int n = System.Math.Max(1, (int)System.Math.Ceiling((hi - lo) / step - 1e-9));
                for (int i = 0; i <= n; i++) ts.Add(lo + (hi - lo) * i / n);
            }
            else
            {
                List<double> corners = new List<double>();
                corners.Add(lo);
                for (int i = 0; i < Params.Length; i++)
                    if (Params[i] > lo && Params[i] < hi) corners.Add(Params[i]);
                corners.Add(hi);
                ts = Simplify(corners, maxTolerance, maxAngle);
                if (maxLength > 0)
                {
                    List<double> split = new List<double>();
                    split.Add(ts[0]);
                    for (int i = 1; i < ts.Count; i++)
                    {
                        int n = (int)System.Math.Ceiling(PointAt(ts[i]).Distance(PointAt(ts[i - 1])) / maxLength - 1e-9);
                        for (int j = 1; j <= n; j++) split.Add(ts[i - 1] + (ts[i] - ts[i - 1]) * j / n);
                    }
                    ts = split;
                }
            }
            points = new Vector3[ts.Count];
            parameters = ts.ToArray();
            for (int i = 0; i < ts.Count; i++) points[i] = PointAt(ts[i]);
        }

        /// <summary>Drops corners of a polyline run while the chord stays within tolerance of the
        /// corners it skips and the run turns by no more than maxAngle; with both zero every
        /// corner stays.</summary>
        private List<double> Simplify(List<double> ts, double tolerance, double maxAngle)
        {
            if (ts.Count <= 2 || (tolerance <= 0 && maxAngle <= 0)) return ts;
            List<double> kept = new List<double>();
            kept.Add(ts[0]);
            int i = 0;
            while (i < ts.Count - 1)
            {
                int j = i + 1;
                while (j + 1 < ts.Count && Fits(ts, i, j + 1, tolerance, maxAngle)) j++;
                kept.Add(ts[j]);
                i = j;
            }
            return kept;
        }

        private bool Fits(List<double> ts, int from, int to, double tolerance, double maxAngle)
        {
            Vector3 a = PointAt(ts[from]), b = PointAt(ts[to]);
            Vector3 firstDir = PointAt(ts[from + 1]) - a;
            for (int m = from + 1; m < to; m++)
            {
                Vector3 p = PointAt(ts[m]);
                if (tolerance > 0 && DistanceToSegment(p, a, b) > tolerance) return false;
                if (maxAngle > 0 && firstDir.Angle(PointAt(ts[m + 1]) - p) > maxAngle) return false;
            }
            return true;
        }

        internal Vector3 PointAt(double t)
        {
            if (IsArc)
                return Center + (XAxis * System.Math.Cos(t) + YAxis * System.Math.Sin(t)) * Radius;
            int k = Segment(t);
            double span = Params[k + 1] - Params[k];
            double f = span > 0 ? (t - Params[k]) / span : 0;
            f = System.Math.Max(0, System.Math.Min(1, f));
            return Points[k] + (Points[k + 1] - Points[k]) * f;
        }

        internal Vector3 TangentAt(double t)
        {
            Vector3 d;
            if (IsArc)
            {
                d = YAxis * System.Math.Cos(t) - XAxis * System.Math.Sin(t);
            }
            else
            {
                int k = Segment(t);
                d = Points[k + 1] - Points[k];
            }
            if (d.Length() > 0) d.Normalize();
            return d;
        }

        /// <summary>Parameter of the point of the edge nearest to p.</summary>
        internal double ClosestParameter(Vector3 p)
        {
            if (IsArc)
            {
                Vector3 d = p - Center;
                double angle = System.Math.Atan2(d.Dot(YAxis), d.Dot(XAxis));
                double twoPi = 2 * System.Math.PI;
                double a = T0 + ((angle - T0) % twoPi + twoPi) % twoPi;
                if (a <= T1) return a;
                // Outside the arc: the nearer end, measured round the circle.
                return a - T1 < T0 + twoPi - a ? T1 : T0;
            }
            double best = double.MaxValue, bestT = T0;
            for (int k = 0; k + 1 < Points.Length; k++)
            {
                Vector3 ab = Points[k + 1] - Points[k];
                double len2 = ab.Dot(ab);
                double f = len2 > 0 ? System.Math.Max(0, System.Math.Min(1, (p - Points[k]).Dot(ab) / len2)) : 0;
                double dist = p.Distance(Points[k] + ab * f);
                if (dist < best)
                {
                    best = dist;
                    bestT = Params[k] + (Params[k + 1] - Params[k]) * f;
                }
            }
            return bestT;
        }

        /// <summary>Dense points along the edge (for bounding boxes and drawing).</summary>
        internal Vector3[] FinePoints()
        {
            if (!IsArc) return Points;
            Vector3[] pts = null;
            double[] ts = null;
            Facet(T0, T1, 0, 0, System.Math.PI / 36, ref pts, ref ts);
            return pts;
        }

        /// <summary>Index k of the polyline segment [Params[k], Params[k+1]] that holds t.</summary>
        private int Segment(double t)
        {
            for (int k = 0; k + 2 < Params.Length; k++)
                if (t < Params[k + 1]) return k;
            return Params.Length - 2;
        }

        internal static double DistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            double len2 = ab.Dot(ab);
            double f = len2 > 0 ? System.Math.Max(0, System.Math.Min(1, (p - a).Dot(ab) / len2)) : 0;
            return p.Distance(a + ab * f);
        }

        /// <summary>Centre of the circle through three points; false when they are in line.</summary>
        internal static bool CircleCenter(Vector3 p1, Vector3 p2, Vector3 p3, out Vector3 center)
        {
            Vector3 a = p1 - p3, b = p2 - p3;
            Vector3 axb = a.Cross(b);
            double d = 2 * axb.Dot(axb);
            center = p3;
            if (d < 1e-30) return false;
            center = p3 + (b * a.Dot(a) - a * b.Dot(b)).Cross(axb) / d;
            return true;
        }
    }
}
