/*
 * Gives the six signed axis directions the values 0 to 5, positive before negative for each axis,
 * so value divided by two picks the axis and value modulo two the sign; Y_Negative is 3, giving
 * axis 1 and sign 1.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface {
    /// <summary>
    /// Force Direction types.
    /// <param name="X_POSITIVE">Positive X Axis</param>
    /// <param name="X_NEGATIVE">Negative X Axis</param>
    /// <param name="Y_POSITIVE">Positive Y Axis</param>
    /// <param name="Y_NEGATIVE">Negative Y Axis</param>
    /// <param name="Z_POSITIVE">Positive Z Axis</param>
    /// <param name="Z_NEGATIVE">Negative Z Axis</param>
    /// </summary>
    public enum ForceDirection {
        X_Positive = 0,
        X_Negative = 1,
        Y_Positive = 2,
        Y_Negative = 3,
        Z_Positive = 4,
        Z_Negative = 5,
    }
}
