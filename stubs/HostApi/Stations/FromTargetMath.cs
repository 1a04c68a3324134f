// Stand-in for the host's API: the two frames of a target, as the add-in's target maths reads and
// writes them (global matrices only).
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class RsTarget
    {
        private readonly Transform _ReferenceFrame = new Transform();
        private readonly Transform _Transform = new Transform();

        /// <summary>The frame the target is placed on.</summary>
        public Transform ReferenceFrame { get { return _ReferenceFrame; } }

        /// <summary>The target's own frame.</summary>
        public Transform Transform { get { return _Transform; } }
    }
}
