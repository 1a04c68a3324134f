/*
 * Lists four path connection styles, numbered 0 to 3 in declaration order.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration {
    /// <ingroup MachiningDotNet>
    public enum PathConnectionType {

        Sweeping,

        Clipping,

        MiniClipping,

        MiniClippingWithoutLifting,
    }
}
