/*
 * Names MoveTo gives to two of the speeds in the path view's move-to speed box, whose selected
 * index it receives: Slow is the slowest setting, PlayBack the fast one, which redraws the
 * graphics only every few steps.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    public enum ppMoveTo_MSpeed
    {
        Slow = (int)PathView.eMoveToSpeed.Slowest,
        PlayBack = (int)PathView.eMoveToSpeed.Fast
    }
}
