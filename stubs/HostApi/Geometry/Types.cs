// Stand-in for the host's API: geometry (parts, bodies, faces, edges, wires) and temporary graphics.
// Type declarations; members live beside them in this folder.

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class GraphicComponent : ProjectObject { }
    public partial class Part : GraphicComponent { }
    public partial class Body : ProjectObject { }
    public partial class Shell : ProjectObject { }
    public partial class Face : ProjectObject { }
    public partial class Loop { }
    public partial class Coedge { }
    public partial class Edge { }
    public partial class Wire { }
    public partial class Vertex { }
    public partial class BoundingBox { }
    public partial class ParameterRange { }
    public partial class Plane { }
    public partial class TemporaryGraphic { }
    /// <summary>Kind of surface under a face; a curved patch reports BSpline.</summary>
    public enum FaceType { Plane, BSpline, Sphere }
}
