// Stand-in for the host's API: the graphics control that has the focus, as the add-in's
// indicators use it.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public partial class GraphicControl
    {
        /// <summary>The graphics control last activated; null while none is open.</summary>
        public static GraphicControl ActiveGraphicControl { get; set; }
    }
}
