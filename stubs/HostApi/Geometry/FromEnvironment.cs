// Stand-in for the host's API: geometry members that the graphics view stand-in (Forms) uses,
// declared here in their smallest form until the geometry area's own part declares them; where that
// part has the same member, its version stays and this one goes.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Part
    {
        public List<Body> Bodies { get; } = new List<Body>();

        /// <summary>The box around the part's faces; a part without faces gives an empty box at the origin.</summary>
        public BoundingBox GetBoundingBox(bool global) { return new BoundingBox(); }
    }

    public partial class Body
    {
        public List<Shell> Shells { get; } = new List<Shell>();
    }

    public partial class Shell
    {
        public List<Face> Faces { get; } = new List<Face>();
    }

    public partial class BoundingBox
    {
        public Vector3 min;
        public Vector3 max;
    }

    public partial class Face
    {
        /// <summary>The surface point nearest to <paramref name="point"/> and the normal there; false when the face has no surface.</summary>
        public bool GetNormalToSurface(Vector3 point, ref Vector3 pointOnSurface, ref Vector3 normal) { return false; }
    }
}
