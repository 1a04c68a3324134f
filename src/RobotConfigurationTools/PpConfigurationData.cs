/*
 * Formats a robot arm configuration as text: the four configuration values in square brackets,
 * then the joint angles in parentheses. Each angle is converted from SI into the active angle unit
 * and rounded to a whole number. The joint values are read once in the constructor. The
 * configuration values are read from the wrapped ConfigurationData each time ToString runs.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools {
    class PpConfigurationData {
        ConfigurationData ConfigurationData;
        public double[] jointValues = new double[0];

        /// <summary>
        /// The active measuring unit of this quantity decides which unit the joint angles are shown
        /// in.
        /// </summary>
        Quantity m_AngleQuantity = Quantity.Angle;

        public PpConfigurationData(ConfigurationData ConfigurationData) {
            this.ConfigurationData = ConfigurationData;
            this.jointValues = this.ConfigurationData.GetJointValues();
        }


        //Returns the joint configuration in Text
        public override string ToString() {
            return GetConfigurationAsText() + GetJointValuesAsText();
        }

        private string GetConfigurationAsText() {
            string Configuration = "[ " +
                                    ConfigurationData.Cf1.ToString() + ", " +
                                    ConfigurationData.Cf4.ToString() + ", " +
                                    ConfigurationData.Cf6.ToString() + ", " +
                                    ConfigurationData.Cfx.ToString() + " ]";
            return Configuration;
        }

        private string GetJointValuesAsText() {
            string jointValuesText = string.Empty;
            // With no joint values, ToString returns only the bracketed configuration.
            if (this.jointValues.Length > 0) {
                jointValuesText = "     ( ";
                for (int i = 0; i < this.jointValues.Length; i++) {
                    // Example: 1.5708 converted into degrees gives about 90.0003, and the "0"
                    // format writes it as "90".
                    double angleValue = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(this.jointValues[i]);
                    // The first value gets no leading comma, giving text like "     ( 0, 90, -45
                    // )".
                    if (i == 0) {
                        jointValuesText += angleValue.ToString("0");
                    }
                    else {
                        jointValuesText += ", " + angleValue.ToString("0");
                    }
                }
                jointValuesText += " )";
            }
            return jointValuesText;
        }
        
    }
}
