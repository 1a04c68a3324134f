/*
 * Describes how one joint of a mechanism maps onto a logical external axis, numbered 7 to 12. The
 * object can build a one-line display string and check whether that joint's limit range is wide
 * enough to move. The constructor stores its arguments as given, and AxesCanBeMoved reads the
 * caller's limit arrays at JointIndex.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio.Stations;
namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport
{
    public class ExtAxesMapping
    {
        public ExtAxesMapping(string MechanicalUnitName, string MechanismName, int JointIndex, int LogicalAxis, JointType JointType)
        {
            this.MechanicalUnitName = MechanicalUnitName;
            this.MechanismName = MechanismName;
            this.JointIndex = JointIndex;
            this.LogicalAxis = LogicalAxis;
            this.JointType = JointType;
        }

        public string InfoString => MechanismName + "  J" + JointIndex + "  :   " + MechanicalUnitName + "  " + LogicalAxisName;

        /// <summary>
        /// Axes outside 7..12 return false before any array is read. For the other axes, JointIndex
        /// must be a valid index into both Min and Max. The absolute width is used, so swapped
        /// limits still count. Example: a prismatic joint with Min 0 and Max 0.0005 has width
        /// 0.0005, which is below 0.001, so the result is false.
        /// </summary>
        public bool AxesCanBeMoved(ref double[] Min, ref double[] Max)
        {
            if (LogicalAxis < 7 | LogicalAxis > 12)
                return false;

            if (JointType == JointType.Prismatic)
            {
                if (System.Math.Abs(Max[JointIndex] - Min[JointIndex]) >= 0.001)
                    return true;
                else
                    return false;
            }
            else
            {
                if (System.Math.Abs(Max[JointIndex] - Min[JointIndex]) >= 0.017453292519943295)
                    return true;
                else 
                    return false;
            }
        }

        /// <summary>
        /// Any value outside 7..12 gives "ExtAx_X", so InfoString can still be built for an
        /// unmapped axis.
        /// </summary>
        public string LogicalAxisName =>
                LogicalAxis switch
                {
                    7 => "ExtAx_a",
                    8 => "ExtAx_b",
                    9 => "ExtAx_c",
                    10 => "ExtAx_d",
                    11 => "ExtAx_e",
                    12 => "ExtAx_f",
                    _ => "ExtAx_X",
                };

        public string MechanicalUnitName;
        public string MechanismName;
        public int JointIndex;
        public int LogicalAxis;
        public JointType JointType;
    }
}
