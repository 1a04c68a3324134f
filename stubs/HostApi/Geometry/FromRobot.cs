// Stand-in for the host's API: the graphic-component member the robot stand-in reads (its
// placement). Smallest version, owned by the geometry area; the geometry area's own member
// replaces it when the areas are merged.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class GraphicComponent
    {
        public Transform Transform { get; } = new Transform();
    }
}
