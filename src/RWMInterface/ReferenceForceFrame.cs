/*
 * Three force reference frames with implicit values 0 to 2, matching enumForceFrameRef member for
 * member, so a cast between the two keeps the frame.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface {
    /// <summary>
    /// Reference Frame types.
    /// <param name="TOOL">Tool Reference Frame</param>
    /// <param name="WOBJ">WOBJ Reference Frame</param>
    /// <param name="PATH">PATH (Tragectory Reference Frame)</param>
    /// </summary>
    public enum ReferenceForceFrame {
        Tool,
        Wobj,
        Path,
    }
}
