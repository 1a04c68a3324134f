/*
 * Three target roles numbered 0 to 2 in declaration order; an unset field defaults to Approach,
 * since it is the zero value.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface {
    /// <summary>
    /// TargetType types.
    /// <param name="Approach">Approach machining targets</param>
    /// <param name="Process">Process machining targets</param>
    /// <param name="Withdraw">Withdraw machining targets</param>
    /// </summary>
    public enum MachiningTargetType {
        Approach,
        Process,
        Withdraw,
    }
}
