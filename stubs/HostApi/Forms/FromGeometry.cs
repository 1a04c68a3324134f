// Stand-in for the host's API: the temporary graphics of a graphics control (drawn items are
// recorded by the geometry part's TemporaryGraphicCollection).
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public partial class GraphicControl
    {
        private TemporaryGraphicCollection _temporaryGraphics;

        public TemporaryGraphicCollection TemporaryGraphics
        {
            get { return _temporaryGraphics ?? (_temporaryGraphics = new TemporaryGraphicCollection()); }
        }
    }
}
