/*
 * Pairs a controller index with a task index; the constructor stores both as given, without range
 * checks.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport
{
    public class PpRsData
    {
        public int ControllerIndex;
        public int TaskIndex;
        public PpRsData(int ControllerIndex, int TaskIndex)
        {
            this.ControllerIndex = ControllerIndex;
            this.TaskIndex = TaskIndex;
        }
    }
}
