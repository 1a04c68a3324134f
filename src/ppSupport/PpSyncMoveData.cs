/*
 * Holds the state of one synchronised move: its sync item index, identifier name, on/off flag, a
 * motion item counter, an IdentNo and a unit name. Both constructors start MotionItemIndex at 0,
 * IdentNo at -1 and the unit name empty. Copy returns a separate object, so advancing the copy's
 * counter leaves the original unchanged.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport
{
    public class PpSyncMoveData
    {
        public int SyncItemIndex;
        public string SyncIdentName;
        public bool SyncMoveOn;
        public int MotionItemIndex;
        public float IdentNo;
        public string UfMechUnitName;
        public PpSyncMoveData()
        {
            MotionItemIndex = 0;
            SyncItemIndex = 0;
            SyncIdentName = string.Empty;
            IdentNo = -1;
            SyncMoveOn = false;
            UfMechUnitName = string.Empty;
        }
        public PpSyncMoveData(int SyncItemIndex, string SyncIdentName, bool SyncMoveOn)
        {
            MotionItemIndex = 0;
            this.SyncItemIndex = SyncItemIndex;
            this.SyncIdentName = SyncIdentName;
            IdentNo = -1;
            this.SyncMoveOn = SyncMoveOn;
            UfMechUnitName = string.Empty;
        }
        /// <summary>
        /// All six fields are carried over; the strings are shared references, which is harmless
        /// because strings are immutable.
        /// </summary>
        public PpSyncMoveData Copy()
        {
            return new PpSyncMoveData(SyncItemIndex, SyncIdentName, SyncMoveOn)
            {
                MotionItemIndex = MotionItemIndex,
                IdentNo = IdentNo,
                UfMechUnitName = UfMechUnitName
            };
        }

        public void IncrementMotionItemIndex()
        {
            MotionItemIndex++;
        }
    }
}
