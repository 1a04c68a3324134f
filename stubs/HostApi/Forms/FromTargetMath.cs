// Stand-in for the host's API: the graphics control's temporary graphics and the control that has
// the focus, as the add-in's indicators use them.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public partial class GraphicControl
    {
        private readonly TemporaryGraphicCollection _TemporaryGraphics = new TemporaryGraphicCollection();

        /// <summary>The graphics control last activated; null while none is open.</summary>
        public static GraphicControl ActiveGraphicControl { get; set; }

        public TemporaryGraphicCollection TemporaryGraphics { get { return _TemporaryGraphics; } }
    }
}
