// Stand-in for the host's API: the station side of the virtual controllers: the station members the
// controller stand-in reads (added here until the station stand-in has them).

using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public partial class Project
    {
        public static Project ActiveProject { get; set; }
    }
}

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Station
    {
        public List<RsIrc5Controller> Irc5Controllers { get; } = new List<RsIrc5Controller>();
    }

    public partial class RsIrc5Controller
    {
        /// <summary>The controller's system folder; its virtual controller keeps HOME there.</summary>
        public string SystemPath { get; set; }

        public List<RsTask> Tasks { get; } = new List<RsTask>();
    }

    public partial class RsTask
    {
        public string Name { get; set; }

        public object Parent { get; set; }
    }
}
