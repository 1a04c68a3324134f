/*
 * Reports a parallel arm when joint index 1's current limit range differs in width from its static
 * range.
 */
using System.Reflection.Emit;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport
{
    public class RobotSupport
    {
        public static bool RobotHasParallelArm(Mechanism Mech)
        {
            Mech.GetStaticJointLimits(out double[] min1, out double[] max1);
            Mech.GetJointLimits(out double[] min2, out double[] max2);

            // Needs at least two joints. Any width difference counts: static -1..1 against current
            // -1..0.8 gives widths 2 and 1.8, so the result is true.
            double rng1 = max1[1] - min1[1];
            double rng2 = max2[1] - min2[1];

            if (rng1 == rng2)
                return false;
            else
                return true;
        }
    }
}
