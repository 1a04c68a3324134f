/*
 * Fixes the tool, wobj and path force frames at 0, 1 and 2, matching ReferenceForceFrame's
 * implicit order.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration {

    /// <summary>
    /// Force control reference frames.
    /// </summary>
    public enum enumForceFrameRef {
        FC_REFFRAME_TOOL = 0,
        FC_REFFRAME_WOBJ = 1,
        FC_REFFRAME_PATH = 2,
    }
}
