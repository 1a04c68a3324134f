// Stand-in for the host's API: intersection curves. Both sides are tessellated in world
// coordinates, their triangles are intersected pairwise, and the pieces are chained into ordered
// polylines (accurate to the tessellation). Wires of one body are cut down to the parts that lie
// inside the other (closed) body. The result is a wire body in world coordinates, or null.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Body
    {
        /// <summary>The curves where two faces meet, or null when they do not.</summary>
        public static Body CreateIntersectionCurve(Face face1, Face face2)
        {
            IntersectionPieces pieces = new IntersectionPieces();
            pieces.AddFaces(face1.WorldTriangles(), face2.WorldTriangles());
            return pieces.ToBody();
        }

        /// <summary>The curves where the faces of two bodies meet, plus the parts of either body's
        /// wires that lie inside the other body; null when there are none.</summary>
        public static Body CreateIntersectionCurve(Body body1, Body body2)
        {
            IntersectionPieces pieces = new IntersectionPieces();
            List<Vector3[]> all1 = new List<Vector3[]>(), all2 = new List<Vector3[]>();
            foreach (Shell s1 in body1.Shells)
                foreach (Face f1 in s1.Faces) all1.AddRange(f1.WorldTriangles());
            foreach (Shell s2 in body2.Shells)
                foreach (Face f2 in s2.Faces) all2.AddRange(f2.WorldTriangles());
            pieces.AddFaces(all1, all2);
            pieces.AddWiresInside(body1, all2);
            pieces.AddWiresInside(body2, all1);
            return pieces.ToBody();
        }
    }

    /// <summary>Straight pieces of intersection, welded at common ends and chained into polylines.</summary>
    internal class IntersectionPieces
    {
        private const double Weld = 1e-9;
        private readonly List<Vector3> _points = new List<Vector3>();
        private readonly List<int[]> _segments = new List<int[]>();
        private readonly List<Vector3> _hints = new List<Vector3>();
        private readonly HashSet<long> _seen = new HashSet<long>();

        /// <summary>Adds the piece a-b; hint is the direction the chain through it should run.</summary>
        private void Add(Vector3 a, Vector3 b, Vector3 hint)
        {
            int i = PointIndex(a), j = PointIndex(b);
            if (i == j) return;
            long key = (long)System.Math.Min(i, j) * 1000000007L + System.Math.Max(i, j);
            if (!_seen.Add(key)) return;
            _segments.Add(new int[] { i, j });
            _hints.Add(hint);
        }

        private int PointIndex(Vector3 p)
        {
            for (int i = 0; i < _points.Count; i++)
                if (_points[i].Distance(p) <= Weld) return i;
            _points.Add(p);
            return _points.Count - 1;
        }

        internal void AddFaces(List<Vector3[]> tris1, List<Vector3[]> tris2)
        {
            List<Vector3[]> boxes2 = new List<Vector3[]>();
            foreach (Vector3[] t in tris2) boxes2.Add(Box(t));
            foreach (Vector3[] a in tris1)
            {
                Vector3[] boxA = Box(a);
                for (int k = 0; k < tris2.Count; k++)
                {
                    Vector3[] boxB = boxes2[k];
                    if (boxA[0].x > boxB[1].x + Weld || boxB[0].x > boxA[1].x + Weld ||
                        boxA[0].y > boxB[1].y + Weld || boxB[0].y > boxA[1].y + Weld ||
                        boxA[0].z > boxB[1].z + Weld || boxB[0].z > boxA[1].z + Weld) continue;
                    Triangles(a, tris2[k]);
                }
            }
        }

        private static Vector3[] Box(Vector3[] t)
        {
            Vector3 min = t[0], max = t[0];
            foreach (Vector3 p in t)
            {
                min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
            }
            return new Vector3[] { min, max };
        }

        /// <summary>The piece where two triangles cross: each is cut by the other's plane, and the
        /// two cuts overlap along the line where the planes meet. Coplanar triangles give nothing.</summary>
        private void Triangles(Vector3[] a, Vector3[] b)
        {
            Vector3 na = (a[1] - a[0]).Cross(a[2] - a[0]), nb = (b[1] - b[0]).Cross(b[2] - b[0]);
            if (!(na.Length() > 0) || !(nb.Length() > 0)) return;
            na.Normalize();
            nb.Normalize();
            Vector3 dir = na.Cross(nb);
            if (dir.Length() < 1e-12) return;
            Vector3 p1, p2, q1, q2;
            if (!PlaneCut(a, nb, nb.Dot(b[0]), out p1, out p2)) return;
            if (!PlaneCut(b, na, na.Dot(a[0]), out q1, out q2)) return;
            double tp1 = dir.Dot(p1), tp2 = dir.Dot(p2), tq1 = dir.Dot(q1), tq2 = dir.Dot(q2);
            if (tp1 > tp2) { Vector3 s = p1; p1 = p2; p2 = s; double t = tp1; tp1 = tp2; tp2 = t; }
            double lo = System.Math.Max(tp1, System.Math.Min(tq1, tq2));
            double hi = System.Math.Min(tp2, System.Math.Max(tq1, tq2));
            if (hi - lo <= 1e-15) return;
            double span = tp2 - tp1;
            Add(p1 + (p2 - p1) * ((lo - tp1) / span), p1 + (p2 - p1) * ((hi - tp1) / span), dir);
        }

        /// <summary>The segment where a triangle crosses the plane n.x = d; false when it only
        /// touches it or misses it.</summary>
        private static bool PlaneCut(Vector3[] t, Vector3 n, double d, out Vector3 p, out Vector3 q)
        {
            p = q = new Vector3();
            double[] s = new double[3];
            for (int i = 0; i < 3; i++)
            {
                s[i] = n.Dot(t[i]) - d;
                if (System.Math.Abs(s[i]) < 1e-12) s[i] = 0;
            }
            List<Vector3> pts = new List<Vector3>();
            for (int i = 0; i < 3; i++)
            {
                int j = (i + 1) % 3;
                if (s[i] == 0) pts.Add(t[i]);
                if (s[i] * s[j] < 0) pts.Add(t[i] + (t[j] - t[i]) * (s[i] / (s[i] - s[j])));
            }
            if (pts.Count != 2) return false;
            p = pts[0];
            q = pts[1];
            return true;
        }

        /// <summary>Adds the parts of the wires of body that lie inside the closed surface made of
        /// the triangles solid.</summary>
        internal void AddWiresInside(Body body, List<Vector3[]> solid)
        {
            if (solid.Count == 0) return;
            Matrix4 frame = body.Transform.GlobalMatrix;
            foreach (Shell shell in body.Shells)
                foreach (Wire wire in shell.Wires)
                    foreach (Coedge c in wire.Coedges)
                    {
                        Vector3[] pts = c.Edge.FinePoints();
                        for (int k = 0; k + 1 < pts.Length; k++)
                            AddInside(frame.MultiplyPoint(pts[k]), frame.MultiplyPoint(pts[k + 1]), solid);
                    }
        }

        private void AddInside(Vector3 p, Vector3 q, List<Vector3[]> solid)
        {
            List<double> ts = new List<double> { 0, 1 };
            foreach (Vector3[] t in solid)
            {
                double hit;
                if (RayHit(p, q - p, t, out hit) && hit > 0 && hit < 1) ts.Add(hit);
            }
            ts.Sort();
            for (int k = 0; k + 1 < ts.Count; k++)
            {
                if (ts[k + 1] - ts[k] < 1e-12) continue;
                if (Inside(p + (q - p) * ((ts[k] + ts[k + 1]) / 2), solid))
                    Add(p + (q - p) * ts[k], p + (q - p) * ts[k + 1], q - p);
            }
        }

        /// <summary>Odd number of crossings of a ray from p means inside.</summary>
        internal static bool Inside(Vector3 p, List<Vector3[]> solid)
        {
            Vector3 dir = new Vector3(0.5413, 0.6218, 0.5660);
            int count = 0;
            foreach (Vector3[] t in solid)
            {
                double hit;
                if (RayHit(p, dir, t, out hit) && hit > 1e-12) count++;
            }
            return count % 2 == 1;
        }

        /// <summary>Where the line origin + s dir crosses the triangle (s returned in hit).</summary>
        private static bool RayHit(Vector3 origin, Vector3 dir, Vector3[] t, out double hit)
        {
            hit = 0;
            Vector3 e1 = t[1] - t[0], e2 = t[2] - t[0];
            Vector3 h = dir.Cross(e2);
            double a = e1.Dot(h);
            if (System.Math.Abs(a) < 1e-18) return false;
            Vector3 s = origin - t[0];
            double u = s.Dot(h) / a;
            if (u < 0 || u > 1) return false;
            Vector3 qv = s.Cross(e1);
            double v = dir.Dot(qv) / a;
            if (v < 0 || u + v > 1) return false;
            hit = e2.Dot(qv) / a;
            return true;
        }

        /// <summary>Chains the pieces into polylines, each running along the hints of its pieces;
        /// one wire (of one polyline edge) per chain.</summary>
        internal Body ToBody()
        {
            if (_segments.Count == 0) return null;
            Dictionary<int, List<int>> byPoint = new Dictionary<int, List<int>>();
            for (int s = 0; s < _segments.Count; s++)
                foreach (int p in _segments[s])
                {
                    if (!byPoint.ContainsKey(p)) byPoint[p] = new List<int>();
                    byPoint[p].Add(s);
                }
            bool[] used = new bool[_segments.Count];
            List<Edge> edges = new List<Edge>();
            // Open chains start at loose ends; what is left are closed loops.
            List<int> starts = new List<int>();
            foreach (KeyValuePair<int, List<int>> kv in byPoint)
                if (kv.Value.Count % 2 == 1) starts.Add(kv.Key);
            for (int s = 0; s < _segments.Count; s++) starts.Add(_segments[s][0]);
            foreach (int start in starts)
            {
                List<int> chain = new List<int> { start };
                double along = 0;
                int current = start;
                while (true)
                {
                    int next = -1;
                    foreach (int s in byPoint[current])
                        if (!used[s]) { next = s; break; }
                    if (next < 0) break;
                    used[next] = true;
                    int other = _segments[next][0] == current ? _segments[next][1] : _segments[next][0];
                    along += (_points[other] - _points[current]).Dot(_hints[next]);
                    chain.Add(other);
                    current = other;
                }
                if (chain.Count < 2) continue;
                if (along < 0) chain.Reverse();
                // Corners in line with their neighbours (where the cut crosses the diagonal of a
                // flat pair of triangles) are dropped.
                List<Vector3> pts = new List<Vector3> { _points[chain[0]] };
                for (int i = 1; i + 1 < chain.Count; i++)
                    if (Edge.DistanceToSegment(_points[chain[i]], pts[pts.Count - 1], _points[chain[i + 1]]) > 1e-10)
                        pts.Add(_points[chain[i]]);
                pts.Add(_points[chain[chain.Count - 1]]);
                edges.Add(Edge.Polyline(pts.ToArray(), null));
            }
            return edges.Count > 0 ? Body.WireBody(edges.ToArray(), true) : null;
        }
    }
}
