// Stand-in for the kinematics library: the inverse-kinematics solver of a robot (optionally on a
// track), the station redraw, and the library's entry object.
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace QualeLia.AdditionalTools
{
    /// <summary>
    /// Solves robot joints for tool poses with the robot's own inverse kinematics, nearest the
    /// joints given as seed.
    /// </summary>
    public partial class CKT_KinSolver
    {
        public CKT_KinSolver(Mechanism robot) : this(robot, null) { }

        /// <summary>For a robot whose base is carried by track.</summary>
        public CKT_KinSolver(Mechanism robot, Mechanism track)
        {
            ParentMechanismRobot = robot;
            ParentMechanismTrack = track;
        }

        public Mechanism ParentMechanismRobot { get; private set; }

        public Mechanism ParentMechanismTrack { get; private set; }

        /// <summary>
        /// Robot joints, nearest seed, that bring the tool onto pose. For a tool the robot holds,
        /// pose is the target in the world; for a tool standing in the station, it is the target
        /// in the flange (through the robot-held work object). When no solution lies within the
        /// joint limits, outside is set and the nearest solution outside them is returned, or null
        /// when the pose is out of reach.
        /// </summary>
        public double[] KinInverse(RsToolData tool, double[] seed, Matrix4 pose, out bool outside)
        {
            return ParentMechanismRobot.SolveNearest(ParentMechanismRobot.FlangeInWorldFor(pose, tool), seed, out outside);
        }

        /// <summary>
        /// As the form without track, after moving the track to trackValues; outside is also set,
        /// with null returned, when the track cannot take those values.
        /// </summary>
        public double[] KinInverse(RsToolData tool, double[] seed, double[] trackValues, Matrix4 pose, ref bool outside)
        {
            if (ParentMechanismTrack != null && !ParentMechanismTrack.SetJointValues(trackValues, false))
            {
                outside = true;
                return null;
            }
            return KinInverse(tool, seed, pose, out outside);
        }
    }

    public partial class CKT_Tools
    {
        /// <summary>Redraws every open window now, so the station shows the mechanisms' new joints.</summary>
        public static void GraphicUpdate()
        {
            foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                form.Refresh();
        }
    }
}
