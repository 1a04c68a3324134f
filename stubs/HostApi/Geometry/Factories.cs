// Stand-in for the host's API: making bodies. Wire bodies (lines, polylines, splines, circles,
// arcs, iso-parameter curves, joined edges and curves), face bodies (rectangles, discs, boxes,
// cylinder sectors, spheres), and checking and healing bodies. A new body sits outside any part
// with an identity Transform, so its own frame is the world (or whatever frame the caller's
// points are in).
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Body
    {
        #region wire bodies

        public static Body CreateLine(Vector3 start, Vector3 end)
        {
            if (start.Distance(end) <= 0) throw new System.ArgumentException("The line has no length.");
            return WireBody(new Edge[] { Edge.Line(start, end, 0, start.Distance(end)) });
        }

        /// <summary>A wire of straight edges through the points; repeated points are skipped.</summary>
        public static Body CreatePolyLine(Vector3[] points)
        {
            List<Edge> edges = new List<Edge>();
            Vector3 last = points[0];
            for (int i = 1; i < points.Length; i++)
            {
                if (points[i].Distance(last) <= 0) continue;
                edges.Add(Edge.Line(last, points[i], 0, points[i].Distance(last)));
                last = points[i];
            }
            if (edges.Count == 0) throw new System.ArgumentException("The polyline needs two different points.");
            return WireBody(edges.ToArray());
        }

        /// <summary>A smooth curve through the points (a Catmull-Rom curve kept as a fine polyline
        /// whose corners stay within tolerance of the curve).</summary>
        public static Body CreateSpline(Vector3[] points, double tolerance)
        {
            List<Vector3> p = new List<Vector3>();
            foreach (Vector3 q in points)
                if (p.Count == 0 || q.Distance(p[p.Count - 1]) > 0) p.Add(q);
            if (p.Count < 2) throw new System.ArgumentException("The spline needs two different points.");
            if (p.Count == 2) return CreateLine(p[0], p[1]);
            List<Vector3> fine = new List<Vector3>();
            fine.Add(p[0]);
            for (int i = 0; i + 1 < p.Count; i++)
            {
                Vector3 p0 = p[System.Math.Max(0, i - 1)], p1 = p[i], p2 = p[i + 1], p3 = p[System.Math.Min(p.Count - 1, i + 2)];
                int n = 4;
                // Halves the steps until the midpoint of every chord lies within tolerance of the curve.
                while (n < 256)
                {
                    double worst = 0;
                    for (int k = 0; k < n; k++)
                    {
                        Vector3 a = CatmullRom(p0, p1, p2, p3, (double)k / n), b = CatmullRom(p0, p1, p2, p3, (double)(k + 1) / n);
                        worst = System.Math.Max(worst, CatmullRom(p0, p1, p2, p3, (k + 0.5) / n).Distance((a + b) / 2));
                    }
                    if (worst <= tolerance) break;
                    n *= 2;
                }
                for (int k = 1; k <= n; k++) fine.Add(CatmullRom(p0, p1, p2, p3, (double)k / n));
            }
            return WireBody(new Edge[] { Edge.Polyline(fine.ToArray(), null) });
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, double s)
        {
            return (p1 * 2 + (p2 - p0) * s + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (s * s) + (p1 * 3 - p0 - p2 * 3 + p3) * (s * s * s)) * 0.5;
        }

        /// <summary>A full circle in the xy plane of frame, round its origin.</summary>
        public static Body CreateCircle(Matrix4 frame, double radius)
        {
            return WireBody(new Edge[] { Edge.Arc(frame.Translation, Unit(frame, Axis.X), Unit(frame, Axis.Y), radius, 0, 2 * System.Math.PI) });
        }

        /// <summary>The arc from start to end that passes through middle.</summary>
        public static Body CreateArc(Vector3 start, Vector3 end, Vector3 middle)
        {
            Vector3 center;
            if (!Edge.CircleCenter(start, middle, end, out center)) throw new System.ArgumentException("The arc points are in line.");
            Vector3 normal = (middle - start).Cross(end - middle);
            normal.Normalize();
            Vector3 x = start - center;
            double radius = x.Length();
            x.Normalize();
            Vector3 y = normal.Cross(x);
            double angle = System.Math.Atan2((end - center).Dot(y), (end - center).Dot(x));
            if (angle <= 0) angle += 2 * System.Math.PI;
            return WireBody(new Edge[] { Edge.Arc(center, x, y, radius, 0, angle) });
        }

        /// <summary>The curve of face where v is fixed and u runs; the edge parameter is u. Null
        /// when v is off the face. Points are in the frame of the face's body.</summary>
        public static Body CreateParametricCurveU(Face face, double v)
        {
            List<Edge> edges = face.Surface.CurvesAtV(v);
            return edges.Count > 0 ? WireBody(edges.ToArray(), true) : null;
        }

        /// <summary>The curve of face where u is fixed and v runs; the edge parameter is v.</summary>
        public static Body CreateParametricCurveV(Face face, double u)
        {
            List<Edge> edges = face.Surface.CurvesAtU(u);
            return edges.Count > 0 ? WireBody(edges.ToArray(), true) : null;
        }

        /// <summary>Copies of the edges chained end to end (within tolerance) into wires, one body
        /// per chain. An edge given twice is used once.</summary>
        public static Body[] JoinEdges(Edge[] edges, double tolerance)
        {
            List<Edge> items = new List<Edge>();
            List<bool> reversed = new List<bool>();
            foreach (Edge e in edges)
                if (!items.Contains(e)) { items.Add(e); reversed.Add(false); }
            return Chain(items, reversed, tolerance);
        }

        /// <summary>Copies of the wires' edges chained end to end into wires, one body per chain,
        /// the first wire keeping its direction. A wire given twice is used once.</summary>
        public static Body[] JoinCurves(Wire[] wires)
        {
            List<Edge> items = new List<Edge>();
            List<bool> reversed = new List<bool>();
            List<Wire> seen = new List<Wire>();
            foreach (Wire w in wires)
            {
                if (seen.Contains(w)) continue;
                seen.Add(w);
                foreach (Coedge c in w.Coedges) { items.Add(c.Edge); reversed.Add(c.Reversed); }
            }
            return Chain(items, reversed, 0);
        }

        private static Body[] Chain(List<Edge> edges, List<bool> reversed, double tolerance)
        {
            double tol = System.Math.Max(tolerance, Globals.Tolerance);
            List<Body> bodies = new List<Body>();
            while (edges.Count > 0)
            {
                List<Edge> chain = new List<Edge> { edges[0] };
                List<bool> dirs = new List<bool> { reversed[0] };
                edges.RemoveAt(0);
                reversed.RemoveAt(0);
                bool grown = true;
                while (grown)
                {
                    grown = false;
                    Vector3 head = End(chain[0], !dirs[0]);
                    Vector3 tail = End(chain[chain.Count - 1], dirs[dirs.Count - 1]);
                    for (int i = 0; i < edges.Count && !grown; i++)
                    {
                        Edge e = edges[i];
                        if (e.StartVertex.Position.Distance(tail) <= tol) { chain.Add(e); dirs.Add(false); }
                        else if (e.EndVertex.Position.Distance(tail) <= tol) { chain.Add(e); dirs.Add(true); }
                        else if (e.EndVertex.Position.Distance(head) <= tol) { chain.Insert(0, e); dirs.Insert(0, false); }
                        else if (e.StartVertex.Position.Distance(head) <= tol) { chain.Insert(0, e); dirs.Insert(0, true); }
                        else continue;
                        edges.RemoveAt(i);
                        reversed.RemoveAt(i);
                        grown = true;
                    }
                }
                Body body = new Body();
                Wire wire = new Wire();
                for (int i = 0; i < chain.Count; i++) wire.Add(chain[i].Copy(body), dirs[i]);
                body.AddShell().AddWire(wire);
                bodies.Add(body);
            }
            return bodies.ToArray();
        }

        /// <summary>End of an edge walked forwards (reversed false) or its start walked backwards.</summary>
        private static Vector3 End(Edge e, bool reversed)
        {
            return reversed ? e.StartVertex.Position : e.EndVertex.Position;
        }

        /// <summary>A body with one shell holding the edges as one wire in order (or one wire per
        /// edge when separate).</summary>
        internal static Body WireBody(Edge[] edges, bool separate = false)
        {
            Body body = new Body();
            Shell shell = body.AddShell();
            Wire wire = null;
            foreach (Edge e in edges)
            {
                if (wire == null || separate)
                {
                    wire = new Wire();
                    shell.AddWire(wire);
                }
                e.OwnerBody = body;
                wire.Add(e, false);
            }
            return body;
        }

        #endregion

        #region face bodies

        /// <summary>A flat rectangle in the xy plane of frame, one corner at its origin, length
        /// along x and width along y; the normal is the frame's z.</summary>
        public static Body CreateSurfaceRectangle(Matrix4 frame, double length, double width)
        {
            Body body = new Body();
            Shell shell = body.AddShell();
            Vector3[] c = new Vector3[] { new Vector3(0, 0, 0), new Vector3(length, 0, 0), new Vector3(length, width, 0), new Vector3(0, width, 0) };
            for (int i = 0; i < 4; i++) c[i] = frame.MultiplyPoint(c[i]);
            shell.AddFace(PolygonFace(body, c, new Dictionary<Vertex, Dictionary<Vertex, Edge>>(), Vertices(c)));
            return body;
        }

        /// <summary>A flat disc in the xy plane of frame, round its origin; the normal is the frame's z.</summary>
        public static Body CreateSurfaceCircle(Matrix4 frame, double radius)
        {
            Body body = new Body();
            Shell shell = body.AddShell();
            Vector3 x = Unit(frame, Axis.X), y = Unit(frame, Axis.Y);
            // The patch is bounded by a fine polygon; its loop is the true circle.
            int n = 128;
            double[] us = new double[n], vs = new double[n];
            for (int i = 0; i < n; i++)
            {
                us[i] = radius * System.Math.Cos(2 * System.Math.PI * i / n);
                vs[i] = radius * System.Math.Sin(2 * System.Math.PI * i / n);
            }
            Face face = new Face(new PlaneSurface(frame.Translation, x, y, us, vs));
            Loop loop = new Loop();
            loop.Face = face;
            Edge circle = Edge.Arc(frame.Translation, x, y, radius, 0, 2 * System.Math.PI);
            circle.OwnerBody = body;
            loop.Add(circle, false);
            face.Loops.Add(loop);
            shell.AddFace(face);
            return body;
        }

        /// <summary>A closed box with one corner at the origin of frame and sides length, width and
        /// height along its x, y and z axes. Its six flat faces share their twelve edges.</summary>
        public static Body CreateSolidBox(Matrix4 frame, double length, double width, double height)
        {
            Body body = new Body();
            Shell shell = body.AddShell();
            Vector3[] p = new Vector3[8];
            for (int i = 0; i < 8; i++)
                p[i] = frame.MultiplyPoint(new Vector3((i & 1) != 0 ? length : 0, (i & 2) != 0 ? width : 0, (i & 4) != 0 ? height : 0));
            Vertex[] v = Vertices(p);
            // Corner indices of each face, counter-clockwise seen from outside.
            int[][] faces = new int[][]
            {
                new int[] { 0, 2, 3, 1 }, new int[] { 4, 5, 7, 6 }, new int[] { 0, 1, 5, 4 },
                new int[] { 2, 6, 7, 3 }, new int[] { 0, 4, 6, 2 }, new int[] { 1, 3, 7, 5 },
            };
            Dictionary<Vertex, Dictionary<Vertex, Edge>> edges = new Dictionary<Vertex, Dictionary<Vertex, Edge>>();
            foreach (int[] f in faces)
            {
                Vector3[] corners = new Vector3[4];
                Vertex[] verts = new Vertex[4];
                for (int i = 0; i < 4; i++) { corners[i] = p[f[i]]; verts[i] = v[f[i]]; }
                shell.AddFace(PolygonFace(body, corners, edges, verts));
            }
            return body;
        }

        /// <summary>A curved sheet: the part of the cylinder of the given radius round the z axis
        /// of frame that runs from startAngle to endAngle (radians, from the frame's x towards its
        /// y) and from height 0 to height along z. Its normal points away from the axis; the face
        /// reports FaceType.BSpline, u being the angle and v the height.</summary>
        public static Body CreateSurfaceCylinderSector(Matrix4 frame, double radius, double startAngle, double endAngle, double height)
        {
            Body body = new Body();
            Shell shell = body.AddShell();
            CylinderSurface s = new CylinderSurface(frame.Translation, Unit(frame, Axis.X), Unit(frame, Axis.Y), radius, startAngle, endAngle, 0, height);
            Face face = new Face(s);
            Loop loop = new Loop();
            loop.Face = face;
            Edge bottom = s.CurvesAtV(0)[0], right = s.CurvesAtU(endAngle)[0], top = s.CurvesAtV(height)[0], left = s.CurvesAtU(startAngle)[0];
            foreach (Edge e in new Edge[] { bottom, right, top, left }) e.OwnerBody = body;
            loop.Add(bottom, false);
            loop.Add(right, false);
            loop.Add(top, true);
            loop.Add(left, true);
            face.Loops.Add(loop);
            shell.AddFace(face);
            return body;
        }

        /// <summary>A closed sphere; its one face has no edges.</summary>
        public static Body CreateSolidSphere(Vector3 center, double radius)
        {
            Body body = new Body();
            body.AddShell().AddFace(new Face(new SphereSurface(center, Vector3.XVector, Vector3.YVector, radius)));
            return body;
        }

        /// <summary>A flat face on the corners (counter-clockwise seen from outside); an edge
        /// already made for the opposite neighbour is reused, walked backwards.</summary>
        private static Face PolygonFace(Body body, Vector3[] c, Dictionary<Vertex, Dictionary<Vertex, Edge>> edges, Vertex[] verts)
        {
            Vector3 normal = new Vector3();
            for (int i = 0; i < c.Length; i++) normal = normal + c[i].Cross(c[(i + 1) % c.Length]);
            normal.Normalize();
            Vector3 x = c[1] - c[0];
            x.Normalize();
            Vector3 y = normal.Cross(x);
            double[] us = new double[c.Length], vs = new double[c.Length];
            for (int i = 0; i < c.Length; i++)
            {
                us[i] = (c[i] - c[0]).Dot(x);
                vs[i] = (c[i] - c[0]).Dot(y);
            }
            Face face = new Face(new PlaneSurface(c[0], x, y, us, vs));
            Loop loop = new Loop();
            loop.Face = face;
            for (int i = 0; i < c.Length; i++)
            {
                Vertex a = verts[i], b = verts[(i + 1) % c.Length];
                Edge shared;
                if (edges.ContainsKey(b) && edges[b].TryGetValue(a, out shared))
                {
                    loop.Add(shared, true);
                    continue;
                }
                Edge e = Edge.Line(a.Position, b.Position, 0, a.Position.Distance(b.Position));
                e.UseVertices(a, b);
                e.OwnerBody = body;
                if (!edges.ContainsKey(a)) edges[a] = new Dictionary<Vertex, Edge>();
                edges[a][b] = e;
                loop.Add(e, false);
            }
            face.Loops.Add(loop);
            return face;
        }

        private static Vertex[] Vertices(Vector3[] points)
        {
            Vertex[] v = new Vertex[points.Length];
            for (int i = 0; i < points.Length; i++) v[i] = new Vertex(points[i]);
            return v;
        }

        private static Vector3 Unit(Matrix4 frame, Axis axis)
        {
            Vector3 v = frame.GetAxisVector(axis);
            v.Normalize();
            return v;
        }

        #endregion

        #region check and heal

        /// <summary>The number of degenerate faces (no area, or not a number).</summary>
        public int Check()
        {
            int count = 0;
            foreach (Shell shell in Shells)
                foreach (Face face in shell.Faces)
                    if (IsDegenerate(face)) count++;
            return count;
        }

        /// <summary>A copy of the body without its degenerate faces.</summary>
        public static Body Heal(Body body)
        {
            Body copy = new Body();
            copy.Transform.Matrix = body.Transform.Matrix;
            copy.Color = body.Color;
            copy.Name = body.Name;
            Dictionary<Edge, Edge> edgeCopies = new Dictionary<Edge, Edge>();
            foreach (Shell shell in body.Shells)
            {
                Shell newShell = copy.AddShell();
                foreach (Face face in shell.Faces)
                {
                    if (IsDegenerate(face)) continue;
                    Face newFace = new Face(face.Surface.Copy());
                    newFace.Visible = face.Visible;
                    foreach (Loop loop in face.Loops)
                    {
                        Loop newLoop = new Loop();
                        newLoop.Face = newFace;
                        foreach (Coedge c in loop.Coedges) newLoop.Add(CopyOf(c.Edge, copy, edgeCopies), c.Reversed);
                        newFace.Loops.Add(newLoop);
                    }
                    newShell.AddFace(newFace);
                }
                foreach (Wire wire in shell.Wires)
                {
                    Wire newWire = new Wire();
                    foreach (Coedge c in wire.Coedges) newWire.Add(CopyOf(c.Edge, copy, edgeCopies), c.Reversed);
                    newShell.AddWire(newWire);
                }
            }
            return copy;
        }

        private static Edge CopyOf(Edge edge, Body body, Dictionary<Edge, Edge> copies)
        {
            Edge copy;
            if (!copies.TryGetValue(edge, out copy))
            {
                copy = edge.Copy(body);
                copies[edge] = copy;
            }
            return copy;
        }

        private static bool IsDegenerate(Face face)
        {
            double area = face.Surface.Area();
            return !(area > 1e-12);
        }

        #endregion
    }
}
