/*
 * Wraps a joint target to overwrite or offset selected external axis values. ModifyExternalAxes
 * merges the new values with the current ones under a mask and writes the result back through a
 * six-value ExternalAxisValues.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    internal class LgPpJointTarget
    {
        public RsJointTarget JointTarget;

        //================================================================================
        public LgPpJointTarget(RsJointTarget JointTarget)
        {
            this.JointTarget = JointTarget;
        }

        //================================================================================
        public void ModifyExternalAxes(ExternalAxisValues ExternalAxisValues,
            bool[] Mask, bool ModRelative)
        {
            ExternalAxisValues oldExternalAxisValues = JointTarget.GetExternalAxes(true);
            double[] CurValues = oldExternalAxisValues.GetAxisValues();
            if (CurValues != null)
            {
                double[] NewExtAxValues = ExternalAxisValues.GetAxisValues();
                for (int i = 0; i < CurValues.Length; i++)
                {
                    // For each axis: a masked-in axis takes the new value, or adds it to the
                    // current one when relative, and a masked-out axis keeps its current value.
                    // Example: current (10, 20), new (5, 5) and mask (true, false) in relative
                    // mode give (15, 20). Mask needs at least as many entries as there are current
                    // values.
                    if (Mask[i])
                    {
                        if (ModRelative)
                        {
                            NewExtAxValues[i] = NewExtAxValues[i] + CurValues[i];
                        }
                    }
                    else
                    {
                        NewExtAxValues[i] = CurValues[i];
                    }
                }

                JointTarget.SetExternalAxes(ConvertToExternalAxisValues(NewExtAxValues), true);
            }
        }

        //================================================================================
        private ExternalAxisValues ConvertToExternalAxisValues(double[] ExtAxValues)
        {
            ExternalAxisValues ext = new ExternalAxisValues();
            // Only a six-element array is copied. Any other length gives an ExternalAxisValues
            // with its constructor defaults.
            if (ExtAxValues.Length == 6)
            {
                ext.Eax_a = ExtAxValues[0];
                ext.Eax_b = ExtAxValues[1];
                ext.Eax_c = ExtAxValues[2];
                ext.Eax_d = ExtAxValues[3];
                ext.Eax_e = ExtAxValues[4];
                ext.Eax_f = ExtAxValues[5];
            }
            return ext;
        }
    }
}
