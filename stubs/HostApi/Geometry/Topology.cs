// Stand-in for the host's API: geometry topology. A part holds bodies, a body shells, a shell faces
// (each on a parametric surface, bounded by loops of coedges) and wires (chains of coedges); a
// coedge walks an edge forwards or backwards. Positions are in the body's own frame; the body's
// Transform places it in its part, the part's Transform in the station. Metres and radians.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class GraphicComponent
    {
        private Transform _transform;

        /// <summary>Placement in the parent graphic component, or in the world when there is none.</summary>
        public Transform Transform
        {
            get { return _transform ?? (_transform = PlacementIn(this)); }
        }

        /// <summary>A frame of the object relative to its parent graphic component (a part), or the world.</summary>
        internal static Transform PlacementIn(ProjectObject owner)
        {
            return new Transform(owner, delegate
            {
                GraphicComponent parent = owner.Parent as GraphicComponent;
                return parent != null ? parent.Transform.GlobalMatrix : Matrix4.Identity;
            });
        }

        public bool Visible { get; set; } = true;
    }

    public partial class Part
    {
        public Part()
        {
            Bodies = new BodyCollection(this);
        }

        public BodyCollection Bodies { get; private set; }

        public Color Color { get; set; } = Color.LightGray;

        public bool HasGeometry
        {
            get { return Bodies.Count > 0; }
        }

        /// <summary>Axis-aligned box around all bodies, in world coordinates when global is true,
        /// else in the part's own frame. An empty part gives a box of zero size at the origin.</summary>
        public BoundingBox GetBoundingBox(bool global)
        {
            BoundingBox box = new BoundingBox();
            bool first = true;
            foreach (Body body in Bodies)
            {
                Matrix4 frame = global ? body.Transform.GlobalMatrix : body.Transform.Matrix;
                foreach (Vector3 p in body.LocalPoints())
                {
                    box.Add(frame.MultiplyPoint(p), first);
                    first = false;
                }
            }
            return box;
        }

        /// <summary>Nearest point on any face of the part to a world point, with the outward normal
        /// there and the face it lies on. False when the part has no face.</summary>
        public bool GetNormalToSurface(Vector3 point, ref Vector3 pointOnSurface, ref Vector3 normal, ref Face face)
        {
            double best = double.MaxValue;
            bool found = false;
            foreach (Body body in Bodies)
                foreach (Shell shell in body.Shells)
                    foreach (Face f in shell.Faces)
                    {
                        Vector3 p = new Vector3(), n = new Vector3();
                        if (f.GetNormalToSurface(point, ref p, ref n) && p.Distance(point) < best)
                        {
                            best = p.Distance(point);
                            pointOnSurface = p;
                            normal = n;
                            face = f;
                            found = true;
                        }
                    }
            return found;
        }

        /// <summary>Attaches the part to parent (for example a work object) in the part's station.
        /// The part keeps its place; no caller mounts it.</summary>
        public void Attach(ProjectObject parent, bool mount, Matrix4 offset)
        {
            if (OwnerStation == null)
            {
                throw new System.InvalidOperationException("The part is not in a station.");
            }
            OwnerStation.Attachments.Add(new Attachment(parent, this));
        }

        /// <summary>The station whose GraphicComponents hold this part.</summary>
        internal Station OwnerStation;
    }

    /// <summary>The bodies of a part; adding a body makes the part its parent.</summary>
    public class BodyCollection : Collection<Body>
    {
        private readonly Part _owner;

        internal BodyCollection(Part owner)
        {
            _owner = owner;
        }

        public Body[] ToArray()
        {
            Body[] result = new Body[Count];
            CopyTo(result, 0);
            return result;
        }

        protected override void InsertItem(int index, Body item)
        {
            item.Parent = _owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, Body item)
        {
            this[index].Parent = null;
            item.Parent = _owner;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (Body body in this) body.Parent = null;
            base.ClearItems();
        }
    }

    /// <summary>The graphic components of a station, found by name. A component added without a
    /// name gets a free one (Part_1, Part_2, ...).</summary>
    public class GraphicComponentCollection : Collection<GraphicComponent>
    {
        private readonly Station _owner;

        internal GraphicComponentCollection(Station owner)
        {
            _owner = owner;
        }

        /// <summary>The component with that name, or null.</summary>
        public GraphicComponent this[string name]
        {
            get
            {
                foreach (GraphicComponent gc in this)
                    if (gc.Name == name) return gc;
                return null;
            }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        protected override void InsertItem(int index, GraphicComponent item)
        {
            if (string.IsNullOrEmpty(item.Name))
            {
                string prefix = item is Part ? "Part_" : "Component_";
                int n = 1;
                while (Contains(prefix + n)) n++;
                item.Name = prefix + n;
            }
            item.Parent = (object)_owner as ProjectObject;
            if (item is Part) ((Part)item).OwnerStation = _owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, GraphicComponent item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            GraphicComponent item = this[index];
            item.Parent = null;
            if (item is Part) ((Part)item).OwnerStation = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            while (Count > 0) RemoveItem(Count - 1);
        }
    }

    public partial class Body
    {
        private Transform _transform;

        internal Body()
        {
            Shells = new List<Shell>();
        }

        public List<Shell> Shells { get; private set; }

        /// <summary>Placement in the body's part, or in the world for a body outside any part.</summary>
        public Transform Transform
        {
            get { return _transform ?? (_transform = GraphicComponent.PlacementIn(this)); }
        }

        public Color Color { get; set; } = Color.Empty;

        /// <summary>True when the point (in the frame of the body's part) lies inside the body's
        /// closed faces.</summary>
        public bool IsPointInside(Vector3 point)
        {
            List<Vector3[]> tris = new List<Vector3[]>();
            foreach (Shell shell in Shells)
                foreach (Face face in shell.Faces) tris.AddRange(face.Surface.Triangles());
            return IntersectionPieces.Inside(point.TransformPoint(Matrix4.Identity, Transform.Matrix), tris);
        }

        /// <summary>Adds a new shell to the body and returns it.</summary>
        internal Shell AddShell()
        {
            Shell shell = new Shell();
            shell.Parent = this;
            Shells.Add(shell);
            return shell;
        }

        /// <summary>Points that span the body, in its own frame: face tessellations and wire facets.</summary>
        internal IEnumerable<Vector3> LocalPoints()
        {
            foreach (Shell shell in Shells)
            {
                foreach (Face face in shell.Faces)
                    foreach (Vector3[] tri in face.Surface.Triangles())
                        foreach (Vector3 p in tri) yield return p;
                foreach (Wire wire in shell.Wires)
                    foreach (Coedge c in wire.Coedges)
                        foreach (Vector3 p in c.Edge.FinePoints()) yield return p;
            }
        }
    }

    public partial class Shell
    {
        internal Shell()
        {
            Faces = new List<Face>();
            Wires = new List<Wire>();
        }

        public List<Face> Faces { get; private set; }

        public List<Wire> Wires { get; private set; }

        public Body Body
        {
            get { return Parent as Body; }
        }

        internal void AddFace(Face face)
        {
            face.Parent = this;
            Faces.Add(face);
        }

        internal void AddWire(Wire wire)
        {
            wire.Shell = this;
            Wires.Add(wire);
        }
    }

    public partial class Face
    {
        internal Face(Surface surface)
        {
            Surface = surface;
            Loops = new List<Loop>();
        }

        /// <summary>The parametric patch the face lies on, in the body's frame.</summary>
        internal Surface Surface;

        public List<Loop> Loops { get; private set; }

        public Body Body
        {
            get { return Parent is Shell ? ((Shell)Parent).Body : null; }
        }

        public FaceType FaceType
        {
            get { return Surface.FaceType; }
        }

        public string TypeDisplayName
        {
            get
            {
                switch (FaceType)
                {
                    case FaceType.Plane: return "Plane";
                    case FaceType.Sphere: return "Sphere";
                    default: return "Spline Surface";
                }
            }
        }

        public bool Visible { get; set; } = true;

        /// <summary>The body's world frame (identity for a face outside any body).</summary>
        internal Matrix4 GlobalMatrix
        {
            get { return Body != null ? Body.Transform.GlobalMatrix : Matrix4.Identity; }
        }

        /// <summary>Nearest point of the face to a world point, and the face's outward normal there,
        /// both in world coordinates. False when the face is degenerate.</summary>
        public bool GetNormalToSurface(Vector3 point, ref Vector3 pointOnSurface, ref Vector3 normal)
        {
            Matrix4 frame = GlobalMatrix;
            double u, v;
            Surface.Closest(point.TransformPoint(Matrix4.Identity, frame), out u, out v);
            Vector3 n = frame.MultiplyVector(Surface.Normal(u, v));
            if (!(n.Length() > 0)) return false;
            n.Normalize();
            pointOnSurface = frame.MultiplyPoint(Surface.Point(u, v));
            normal = n;
            return true;
        }

        public void GetURange(ref ParameterRange range)
        {
            if (range == null) range = new ParameterRange();
            range.Start = Surface.U0;
            range.End = Surface.U1;
        }

        public void GetVRange(ref ParameterRange range)
        {
            if (range == null) range = new ParameterRange();
            range.Start = Surface.V0;
            range.End = Surface.V1;
        }

        /// <summary>The face's triangles in world coordinates (for drawing, picking and intersecting).</summary>
        internal List<Vector3[]> WorldTriangles()
        {
            Matrix4 frame = GlobalMatrix;
            List<Vector3[]> result = new List<Vector3[]>();
            foreach (Vector3[] t in Surface.Triangles())
                result.Add(new Vector3[] { frame.MultiplyPoint(t[0]), frame.MultiplyPoint(t[1]), frame.MultiplyPoint(t[2]) });
            return result;
        }
    }

    /// <summary>
    /// The variants of the normal queries that hand their results back through out parameters.
    /// </summary>
    public static class GeometryQueries
    {
        public static bool GetNormalToSurface(this Face face, Vector3 point, out Vector3 pointOnSurface, out Vector3 normal)
        {
            pointOnSurface = new Vector3();
            normal = new Vector3();
            return face.GetNormalToSurface(point, ref pointOnSurface, ref normal);
        }

        public static bool GetNormalToSurface(this Part part, Vector3 point, ref Vector3 pointOnSurface, ref Vector3 normal, out Face face)
        {
            face = null;
            return part.GetNormalToSurface(point, ref pointOnSurface, ref normal, ref face);
        }
    }

    /// <summary>A closed chain of coedges bounding a face, counter-clockwise seen against the
    /// outward normal.</summary>
    public partial class Loop
    {
        internal Loop()
        {
            Coedges = new List<Coedge>();
        }

        public List<Coedge> Coedges { get; private set; }

        public Face Face { get; internal set; }

        internal void Add(Edge edge, bool reversed)
        {
            Coedge c = new Coedge(edge, reversed);
            c.Loop = this;
            Coedges.Add(c);
        }
    }

    /// <summary>One use of an edge in a loop or wire, along the edge or against it (Reversed).</summary>
    public partial class Coedge
    {
        internal Coedge(Edge edge, bool reversed)
        {
            Edge = edge;
            Reversed = reversed;
        }

        internal Loop Loop;
        internal Wire Wire;

        public Edge Edge { get; private set; }

        public bool Reversed { get; internal set; }

        public Vertex StartVertex
        {
            get { return Reversed ? Edge.EndVertex : Edge.StartVertex; }
        }

        public Vertex EndVertex
        {
            get { return Reversed ? Edge.StartVertex : Edge.EndVertex; }
        }

        public Body Body
        {
            get
            {
                if (Loop != null && Loop.Face != null) return Loop.Face.Body;
                return Wire != null ? Wire.Body : null;
            }
        }
    }

    /// <summary>An ordered chain of coedges, each starting where the one before ends.</summary>
    public partial class Wire
    {
        internal Wire()
        {
            Coedges = new List<Coedge>();
        }

        internal Shell Shell;

        public List<Coedge> Coedges { get; private set; }

        public Body Body
        {
            get { return Shell != null ? Shell.Body : null; }
        }

        public Vertex StartVertex
        {
            get { return Coedges.Count > 0 ? Coedges[0].StartVertex : null; }
        }

        public Vertex EndVertex
        {
            get { return Coedges.Count > 0 ? Coedges[Coedges.Count - 1].EndVertex : null; }
        }

        public double Length
        {
            get
            {
                double length = 0;
                foreach (Coedge c in Coedges) length += c.Edge.Length;
                return length;
            }
        }

        /// <summary>True when the wire ends where it starts.</summary>
        public bool Closed
        {
            get { return Coedges.Count > 0 && StartVertex.Position.AlmostEquals(EndVertex.Position); }
        }

        /// <summary>Walks the wire the other way: coedges in reverse order, each one flipped.</summary>
        public void ReverseDirection()
        {
            Coedges.Reverse();
            foreach (Coedge c in Coedges) c.Reversed = !c.Reversed;
        }

        internal void Add(Edge edge, bool reversed)
        {
            Coedge c = new Coedge(edge, reversed);
            c.Wire = this;
            Coedges.Add(c);
        }
    }

    public partial class Vertex
    {
        internal Vertex(Vector3 position)
        {
            Position = position;
        }

        public Vector3 Position { get; private set; }
    }

    public partial class BoundingBox
    {
        public Vector3 min;
        public Vector3 max;

        internal void Add(Vector3 p, bool first)
        {
            if (first)
            {
                min = p;
                max = p;
                return;
            }
            min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
            max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
        }
    }

    public partial class ParameterRange
    {
        public double Start { get; set; }
        public double End { get; set; }
    }

    /// <summary>An infinite plane through Point with the given Normal.</summary>
    public partial class Plane
    {
        public Plane(Vector3 normal, Vector3 point)
        {
            Normal = normal;
            Point = point;
        }

        public Vector3 Normal { get; set; }
        public Vector3 Point { get; set; }

        /// <summary>Foot of the perpendicular from p onto the plane.</summary>
        public Vector3 ProjectPoint(Vector3 p)
        {
            Vector3 n = Normal;
            n.Normalize();
            return p - n * (p - Point).Dot(n);
        }
    }
}
