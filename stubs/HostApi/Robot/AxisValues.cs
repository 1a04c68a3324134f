// Stand-in for the host's API: the axis values of a joint position (six robot axes, six external
// axes) and the configuration data of a robot position.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>The six robot axes of a joint position, in radians.</summary>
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

    /// <summary>
    /// The six external axes a to f of a position, in radians or metres. An axis that no unit
    /// uses holds <see cref="NotUsed"/>.
    /// </summary>
    public partial class ExternalAxisValues
    {
        public const double NotUsed = 9E9;

        public double Eax_a = NotUsed;
        public double Eax_b = NotUsed;
        public double Eax_c = NotUsed;
        public double Eax_d = NotUsed;
        public double Eax_e = NotUsed;
        public double Eax_f = NotUsed;

        public double[] GetAxisValues()
        {
            return new double[] { Eax_a, Eax_b, Eax_c, Eax_d, Eax_e, Eax_f };
        }
    }

    /// <summary>
    /// Configuration of a robot position: Cf1, Cf4 and Cf6 are the quarter turns of axes 1, 4 and 6
    /// (0 for 0 to 90 degrees, -1 for -90 to 0, 1 for 90 to 180 and so on); Cfx is twice the arm
    /// posture (0 elbow up in front, 1 elbow down in front, 2 elbow down behind, 3 elbow up behind)
    /// plus 1 when axis 5 is negative. A configuration worked out from joints keeps those joints.
    /// </summary>
    public partial struct ConfigurationData
    {
        public int Cf1;
        public int Cf4;
        public int Cf6;
        public int Cfx;
        private double[] jointValues;

        internal ConfigurationData(int cf1, int cf4, int cf6, int cfx, double[] jointValues)
        {
            Cf1 = cf1;
            Cf4 = cf4;
            Cf6 = cf6;
            Cfx = cfx;
            this.jointValues = jointValues == null ? null : (double[])jointValues.Clone();
        }

        /// <summary>The joints this configuration was worked out from; empty when it was not.</summary>
        public double[] GetJointValues()
        {
            return jointValues == null ? new double[0] : (double[])jointValues.Clone();
        }

        /// <summary>True when Cf1, Cf4, Cf6 and Cfx are all the same.</summary>
        public bool SameConfiguration(ConfigurationData other)
        {
            return Cf1 == other.Cf1 && Cf4 == other.Cf4 && Cf6 == other.Cf6 && Cfx == other.Cfx;
        }

        public override string ToString()
        {
            return "[" + Cf1 + "," + Cf4 + "," + Cf6 + "," + Cfx + "]";
        }
    }
}
