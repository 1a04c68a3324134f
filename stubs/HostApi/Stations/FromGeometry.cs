// Stand-in for the host's API: the station's graphic components.

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Station
    {
        private GraphicComponentCollection _graphicComponents;

        /// <summary>Parts (and other graphic components) placed in the station, keyed by name.</summary>
        public GraphicComponentCollection GraphicComponents
        {
            get { return _graphicComponents ?? (_graphicComponents = new GraphicComponentCollection(this)); }
        }
    }
}
