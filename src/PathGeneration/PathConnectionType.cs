/*
 * Lists the path connection styles, numbered from 0 in declaration order. The wizard offers the
 * first four; GeneratePathOnFace.ApplyPathConnectionType leaves the paths as they are for the
 * others.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration {
    /// <ingroup MachiningDotNet>
    public enum PathConnectionType {

        Sweeping,

        Clipping,

        MiniClipping,

        MiniClippingWithoutLifting,

        AirPath,

        Nodes,

        Skip,
    }
}
