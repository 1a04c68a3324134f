/*
 * Derives arm, wrist and tool posture codes for a robot mechanism from its joint values and
 * configuration data. LgMech compares the span of the second axis in the static and the current
 * joint limits. A difference sends the robot down the geometric path, where the model name selects
 * axis offsets and lengths held in an LgPpMechData. CalcConfigSetting, reached through three
 * GetConfigSetting overloads, settles which configuration and joint values to use. It then takes
 * the arm code from Cfx or from ElbowUpInfront, the wrist code from the fifth joint's sign and the
 * tool code from Cf6.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    /// <summary>
    /// Holds no state but the mechanism, so every property reads it again on each call.
    /// </summary>
    public class LgMech
    {
        //Variabler
        public Mechanism Mechanism;

        //Konstruktor
        public LgMech(Mechanism Mechanism)
        {
            this.Mechanism = Mechanism;
        }

        //Egenskaper
        public LgPpMechData MechData
        {
            // Builds a new instance on every read. If the mechanism is not a robot, or the two
            // spans are equal, the arm code comes from Cfx. Otherwise the model name picks fixed
            // dimensions, and unlisted models get the same values as the third case.
            get
            {
                if ( Mechanism.MechanismType == MechanismType.Robot)
                {
                    double[] JointLimitMin_Lower;
                    double[] JointLimitMax_Upper;

                    double[] JointLimitMin_LowerRad;
                    double[] JointLimitMax_Higher;

                    double Axis_2, Axis_2Align;

                    //-------------------For Axis2 is [1]
                    Mechanism.GetStaticJointLimits(out JointLimitMin_Lower, out JointLimitMax_Upper);

                    //-------------------For Axis2 is [1]
                    Mechanism.GetJointLimits(out JointLimitMin_LowerRad, out JointLimitMax_Higher);

                    Axis_2 = (JointLimitMax_Upper[1] - JointLimitMin_Lower[1]);
                    Axis_2Align = (JointLimitMax_Higher[1] - JointLimitMin_LowerRad[1]);

                    // This is an exact floating point comparison, so spans that differ by any
                    // amount take the per-model path.
                    if (Axis_2 == Axis_2Align)
                    {
                        return new LgPpMechData();
                    }

                    MainClass.OutputLog(LogMessageSeverity.Information, "Mechanism.ModelName: ", Mechanism.ModelName);

                    switch (Mechanism.ModelName)
                    {
                        case "IRB1400H_5_128__01":
                            return new LgPpMechData(-150, 450, 120, 720);
                        case "IRB1400_5_144__01":
                        case "IRB1410_5_144__01":
                            return new LgPpMechData(150, 600, 120, 720);
                        case "IRB2400L_7_180__01":
                            return new LgPpMechData(100, 855, 150, 870);
                        case "IRB2400_10_150__01":
                        case "IRB2400_16_150__01":
                            return new LgPpMechData(100, 705, 135, 755);
                        default:
                            return new LgPpMechData(100, 855, 150, 870);
                    }
                }
                else
                {
                    return new LgPpMechData();
                }
            }
        }
        public bool HasParallelArm
        {
            // Repeats the span test from MechData, so for any mechanism this equals
            // !MechData.UsesCfx.
            get
            {
                if (Mechanism.MechanismType == MechanismType.Robot)
                {
                    double[] JointLimitMin_Lower;
                    double[] JointLimitMax_Upper;

                    double[] JointLimitMin_LowerRad;
                    double[] JointLimitMax_Higher;

                    double Axis_2, Axis_2Align;

                    //-------------------For Axis2 is [1]
                    Mechanism.GetStaticJointLimits(out JointLimitMin_Lower, out JointLimitMax_Upper);
                    //-------------------For Axis2 is [1]
                    Mechanism.GetJointLimits(out JointLimitMin_LowerRad, out JointLimitMax_Higher);

                    Axis_2 = (JointLimitMax_Upper[1] - JointLimitMin_Lower[1]);
                    Axis_2Align = (JointLimitMax_Higher[1] - JointLimitMin_LowerRad[1]);

                    if (Axis_2 == Axis_2Align)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Passes a null target and asks CalcConfigSetting to replace the configuration with the
        /// mechanism's present one.
        /// </summary>
        public RobotConfigurationTools.RobotConfiguration GetConfigSetting()
        {
            RsJointTarget JointTarget = null;
            return CalcConfigSetting(new ConfigurationData(),JointTarget,true);
        }
        public RobotConfigurationTools.RobotConfiguration GetConfigSetting(RsJointTarget JointTarget)
        {
            return CalcConfigSetting(new ConfigurationData(),JointTarget,false);
        }
        public RobotConfigurationTools.RobotConfiguration GetConfigSetting(ConfigurationData Config)
        {
            RsJointTarget JointTarget = null; 
            return CalcConfigSetting(Config, JointTarget, false);
        }

        private RobotConfigurationTools.RobotConfiguration CalcConfigSetting(ConfigurationData Config, RsJointTarget JointTarget, bool GetPresentConfiguration)
        {
            RobotConfigurationTools.RobotConfiguration OutConfig = new RobotConfigurationTools.RobotConfiguration();

            if (Mechanism.MechanismType != MechanismType.Robot)
            {
                return OutConfig;
            }

            // The steps run in order. A joint target replaces both the joint values and the
            // configuration derived from them. An empty array falls back to the current joints.
            // The present-configuration flag then replaces Config but leaves the joint values
            // alone.
            double[] Jointvalue = Config.GetJointValues();

            if (JointTarget != null)
            {
                Jointvalue = JointTarget.GetRobotAxes(true).GetAxisValues();
                Config = Mechanism.GetConfiguration( Jointvalue );
            }

            if (Jointvalue.Length == 0)
            {
                Jointvalue = Mechanism.GetJointValues();
            }

            if (GetPresentConfiguration)
            {
                Config = Mechanism.GetConfiguration();
            }

            LgPpMechData MechData = this.MechData;

            if (MechData.UsesCfx)
            {
                // Cfx values pair up: 0 or 1 gives 1, 2 or 3 gives 2, 4 or 5 gives -2, and 6 or 7
                // gives -1. Any other value leaves ArmConfig as the new RobotConfiguration set it.
                switch (Config.Cfx)
                {
                    case 0:
                    case 1:
                        OutConfig.ArmConfig = 1;
                        break;
                    case 2:
                    case 3:
                        OutConfig.ArmConfig = 2;
                        break;
                    case 4:
                    case 5:
                        OutConfig.ArmConfig = -2;
                        break;
                    case 6:
                    case 7:
                        OutConfig.ArmConfig = -1;
                        break;
                }
            }
            else
            {
                // Indexes 1 and 2 are the second and third joints, and this branch only yields 1
                // or -2.
                if (MechData.ElbowUpInfront(Jointvalue[1], Jointvalue[2]))
                {
                    OutConfig.ArmConfig = 1;
                }
                else
                {
                    OutConfig.ArmConfig = -2;
                }
            }

            // Index 4 is the fifth joint, and exactly zero counts as positive.
            if (Jointvalue[4] >= 0)
            {
                OutConfig.WristConfig = 1;
            }
            else
            {
                OutConfig.WristConfig = -1;
            }
            // Cf6 of 0 or -1 gives 0, below -1 gives -1, and above 0 gives 1. For example, Cf6 =
            // -3 yields -1 and Cf6 = 2 yields 1.
            if (Config.Cf6 == 0 | Config.Cf6 == -1)
            {
                OutConfig.ToolConfig = 0;
            }
            else if (Config.Cf6 < -1)
            {
                OutConfig.ToolConfig = -1;
            }
            else
            {
                OutConfig.ToolConfig = 1;
            }

            return OutConfig;

        }
    }

    /// <summary>
    /// Holds either the Cfx flag alone or four dimensions for the geometric arm test. The
    /// constructor used decides which, and nothing can change them afterwards.
    /// </summary>
    public class LgPpMechData
    {
        private bool _UsesCfx;
        private double _OffsetAxis_2;
        private double _LengthAxis_2;
        private double _OffsetAxis_3;
        private double _LengthAxis_3;

        public LgPpMechData()
        {
            _UsesCfx = true;
            _OffsetAxis_2 = 0;
            _LengthAxis_2 = 0;
            _OffsetAxis_3 = 0;
            _LengthAxis_3 = 0;
        }
        public LgPpMechData(double OffsetAxis_2, double LengthAxis_2, double OffsetAxis_3, double LengthAxis_3)
        {
            _UsesCfx = false;
            _OffsetAxis_2 = OffsetAxis_2;
            _LengthAxis_2 = LengthAxis_2;
            _OffsetAxis_3 = OffsetAxis_3;
            _LengthAxis_3 = LengthAxis_3;
        }

        public bool UsesCfx { get { return _UsesCfx; } }

        /// <summary>
        /// Returns true when the two terms sum to zero or more. Math.Sin and Math.Cos need radians.
        /// With 100, 855, 150, 870 and both angles 0, the terms are 100 and 870, so the sum of 970
        /// gives true. With the third angle at pi, the second term is about -870, and the sum of
        /// about -770 gives false.
        /// </summary>
        public bool ElbowUpInfront(double AngleAxes2, double AngleAxes3)
        {
            double ArmPos1 = System.Math.Sin(AngleAxes2) * _LengthAxis_2 + _OffsetAxis_2;
            // Subtracting Math.Sin(-AngleAxes3) times the offset is the same as adding
            // Math.Sin(AngleAxes3) times it.
            double ArmPos2 = System.Math.Cos(AngleAxes3) * _LengthAxis_3 - System.Math.Sin(-AngleAxes3) * _OffsetAxis_3;
            double ArmPosSum = ArmPos1 + ArmPos2;

            if (ArmPosSum >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
