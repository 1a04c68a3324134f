// Stand-in for the host's API: station members that the UI stand-in (Environment, Forms) uses,
// declared here in their smallest form until the station area's own part declares them; where that
// part has the same member, its version stays and this one goes.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public partial class Project
    {
        public static Project ActiveProject { get; set; }
    }

    public partial class ProjectObject
    {
        public string Name { get; set; }
    }

    public partial class Selection
    {
        public static List<object> SelectedObjects { get; } = new List<object>();

        public int Count { get { return SelectedObjects.Count; } }

        public object SingleSelectedObject { get { return SelectedObjects.Count == 1 ? SelectedObjects[0] : null; } }

        public void Clear() { SelectedObjects.Clear(); }

        public void Add(object item) { if (!SelectedObjects.Contains(item)) SelectedObjects.Add(item); }
    }
}

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Station
    {
        public Selection Selection { get; } = new Selection();

        public List<GraphicComponent> GraphicComponents { get; } = new List<GraphicComponent>();

        /// <summary>The user coordinate system.</summary>
        public Transform UCS { get; } = new Transform();

        public RsTask ActiveTask { get; set; }
    }

    public partial class Transform
    {
        public Matrix4 GlobalMatrix { get; set; } = Matrix4.Identity;
    }

    public partial class RsTask
    {
        public RsToolData ActiveTool { get; set; }
    }

    public partial class RsTarget
    {
        public Transform Transform { get; } = new Transform();

        /// <summary>Moves the robot to the target with the tool; false when it cannot reach it (without a robot, never).</summary>
        public bool JumpTo(RsToolData tool) { return false; }
    }
}
