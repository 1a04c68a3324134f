/*
 * Groups the path items of one motion segment: a start item, an end item and an optional circle
 * point. The segment counts as circular exactly when the circle point is set.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.Operations
{
    using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio.Stations;

    public class PathSegment
    {
        public PathItem Start;

        public PathItem Circ;

        public PathItem To;

        public PathSegment()
        {
            Start = null;
            Circ = null;
            To = null;
        }

        public PathSegment(PathItem Start,PathItem To)
        {
            this.Start = Start;
            this.Circ = null;
            this.To = To;
        }

        public PathSegment(PathItem Start, PathItem Circ, PathItem To)
        {
            this.Start = Start;
            this.Circ = Circ;
            this.To = To;
        }

        /// <summary>
        /// Only Circ is checked. Start and To may still be null, for example after the
        /// parameterless constructor.
        /// </summary>
        public bool IsCircular
        {
            get
            {
                if (Circ == null) return false;

                return true;
            }
        }
    }
}
