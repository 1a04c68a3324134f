// Stand-in for the host's API: the robot members the station model calls (tasks, targets, jump
// to, simulation). The robot area owns these types and writes these members for real
// (CONTRACTS item 3); this part only lets the station model build on its own branch and goes
// when the robot area's part is merged.

using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Mechanism
    {
        private double[] _joints = new double[6];

        public double[] GetJointValues() { return (double[])_joints.Clone(); }

        public bool SetJointValues(double[] values, bool updateController)
        {
            if (values == null || values.Length != _joints.Length) return false;
            _joints = (double[])values.Clone();
            return true;
        }

        public JointType[] GetJointTypes() { return new JointType[_joints.Length]; }

        public Flange[] GetFlanges() { return new Flange[0]; }

        /// <summary>Without kinematics no pose can be reached.</summary>
        public bool JumpToPose(Matrix4 targetInWorld, Matrix4 toolInFlange, ConfigurationData configuration, bool matchConfiguration) { return false; }
    }

    public partial class Flange
    {
        public Matrix4 GlobalMatrix { get { return Matrix4.Identity; } }
    }

    public partial class RobotAxisValues
    {
        public double Axis1 { get; set; }
        public double Axis2 { get; set; }
        public double Axis3 { get; set; }
        public double Axis4 { get; set; }
        public double Axis5 { get; set; }
        public double Axis6 { get; set; }
        public double[] GetAxisValues() { return new double[] { Axis1, Axis2, Axis3, Axis4, Axis5, Axis6 }; }
    }

    public partial class ExternalAxisValues
    {
        public double Eax_a { get; set; }
        public double Eax_b { get; set; }
        public double Eax_c { get; set; }
        public double Eax_d { get; set; }
        public double Eax_e { get; set; }
        public double Eax_f { get; set; }
        public double[] GetAxisValues() { return new double[] { Eax_a, Eax_b, Eax_c, Eax_d, Eax_e, Eax_f }; }
    }
}
