// Stand-in for the host's API: robot values the controller stand-in reads when it writes targets as
// RAPID text (declared here until the robot stand-in has them).

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class ConfigurationData
    {
        public int Cf1;
        public int Cf4;
        public int Cf6;
        public int Cfx;
    }

    /// <summary>The six external axes; 9E9 for an axis that no unit uses.</summary>
    public partial class ExternalAxisValues
    {
        public double Eax_a = 9E9;
        public double Eax_b = 9E9;
        public double Eax_c = 9E9;
        public double Eax_d = 9E9;
        public double Eax_e = 9E9;
        public double Eax_f = 9E9;
    }

    /// <summary>The six robot axes, in radians.</summary>
    public partial class RobotAxisValues
    {
        public double Rax_1;
        public double Rax_2;
        public double Rax_3;
        public double Rax_4;
        public double Rax_5;
        public double Rax_6;

        public double[] GetAxisValues()
        {
            return new double[] { Rax_1, Rax_2, Rax_3, Rax_4, Rax_5, Rax_6 };
        }
    }
}
