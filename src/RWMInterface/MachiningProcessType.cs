/*
 * Two process types with explicit values 10 and 20, so the default value 0 of a field of this type
 * matches neither member.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface {
    /// <summary>
    /// MachiningProcessType types.
    /// <param name="SpeedChangeProcess = 10">Speed change type</param>
    /// <param name="PressureProcess = 20">Pressure based type</param>
    /// </summary>
    public enum MachiningProcessType {
        SpeedChangeProcess = 10,
        PressureProcess = 20,
    }
}
