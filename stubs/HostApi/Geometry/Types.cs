// Stand-in for the host's API: geometry (parts, bodies, faces, edges, wires) and temporary graphics.
// Type declarations; members live beside them in this folder.

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class GraphicComponent { }
    public partial class Part { }
    public partial class Body { }
    public partial class Shell { }
    public partial class Face { }
    public partial class Loop { }
    public partial class Coedge { }
    public partial class Edge { }
    public partial class Wire { }
    public partial class Vertex { }
    public partial class BoundingBox { }
    public partial class ParameterRange { }
    public partial class Plane { }
    public partial class TemporaryGraphic { }
    public enum FaceType { BSpline }
}
