// Stand-in for the host's API: the station (the project the add-in works in) and its selection.

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Station
    {
        private readonly Selection _selection = new Selection();

        public Selection Selection { get { return _selection; } }
    }
}
