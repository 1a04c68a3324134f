/*
 * Moves the robot to the positions of selected path items in the active view, along with units
 * that carry its work object or run in sync with it. Before the active item moves, an item with a
 * UfMechUnitName first moves the matching item in the view that owns that unit. After it moves, an
 * item with a SyncIdentName moves the matching item in every other open view. ActivateTimer and
 * its Tick handler step through the selection one item per tick and raise Finished, while
 * PerformOperation does the whole selection in one blocking loop with return codes. JumpToIndex
 * and MoveObject handle a single item, and ItemIndex and MoveComplete carry progress and can be
 * read by callers.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using System;
using System.Threading;
using System.Windows.Forms;
using JumpToMode = DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathView.eMoveToSpeed;



namespace DRAVEVIO.Robotics.RSPP.Machining.Operations
{
    public class JumpTo
    {
        public delegate void JumpToEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Result codes of PerformOperation, numbered as PathView.eOperationResult: a stop by the
        /// user (UserAbort) has no name here. FakeData is a failed jump with ErrorMessage set,
        /// ErrorJumpTo a run ended by an exception. PerformOperation has no code for Nothing; a
        /// run with nothing to move returns Succeed.
        /// </summary>
        public static class eReturn
        {
            public const int Succeed = (int)PathView.eOperationResult.OK;
            public const int FakeData = (int)PathView.eOperationResult.Failed;
            public const int ErrorJumpTo = (int)PathView.eOperationResult.Error;
            public const int Nothing = -1;
        }

        /// <summary>
        /// Ways of moving to an item, combined with |. PerformOperation takes the combination
        /// where it takes a speed index.
        /// </summary>
        public static class Methode
        {
            public const int JumpTo = 0x1;
            public const int MoveMechanicalGroup = 0x2;
        }

        /// <summary>
        /// Raised by the tick handler when stepping stops, both after the last item and after a
        /// failed move. Check MoveComplete to tell which case occurred.
        /// </summary>
        public event JumpToEventHandler Finished;

        /// <summary>
        /// Created anew by each ActivateTimer call. As a Windows Forms timer, it ticks on the UI
        /// thread.
        /// </summary>
        private System.Windows.Forms.Timer _JumpToTimer;

        /// <summary>
        /// Last selected index, which is the inclusive end of timer stepping.
        /// </summary>
        private int _EndIndex;

        private PathItemLists _ItemLists;
        
        /// <summary>
        /// Result of the most recent jump of an active-view item. It stays false when no item in
        /// the range qualified.
        /// </summary>
        public bool MoveComplete;

        /// <summary>
        /// Index of the current item. The tick handler resumes its scan from here.
        /// </summary>
        public int ItemIndex;

        private const double cAXIS_NOT_USED = (1.0e10 * 0.9);

        /// <summary>
        /// Set on failure by PerformOperation and MoveObject and never cleared by this class, so
        /// read it only after a failing return.
        /// </summary>
        public string ErrorMessage = string.Empty;

        public JumpTo(PathItemLists ItemLists)
        {
            _ItemLists = ItemLists;
        }

        // Activates the timer for jump to animation mode
        // Uses the PathItemLists.ActiveView
        public void ActivateTimer()
        {
            // The selection bounds are copied once, so later selection changes do not affect a
            // running sequence.
            ItemIndex = _ItemLists.ActiveView.SelectedIndexMin;
            _EndIndex = _ItemLists.ActiveView.SelectedIndexMax;
            if (_JumpToTimer != null)
                _JumpToTimer.Dispose();
            _JumpToTimer = new System.Windows.Forms.Timer();
            // Interval between next movement
            _JumpToTimer.Interval = 10; 
            _JumpToTimer.Tick += _JumpToTimer_Tick;
            // The 10 ms interval makes the first step start almost at once. The tick handler
            // raises the interval to 1000 ms for later steps.
            _JumpToTimer.Start();

            // Resetting MoveComplete after Start still happens before the first tick, because a
            // Forms timer only ticks once control returns to the message loop.
            MoveComplete = false;
        }

        // Performs all movements from jump to in a single loop
        // Uses the PathItemLists.ActiveView
        public int PerformOperation(int JumpToSpeed, bool AllowStopOperation)
        {
            // Returns 0 on success, 1 when stopped by the user, 2 with ErrorMessage set after a
            // failed move, and 3 on any exception.
            try
            {
                // The wait between items derives from JumpToWaitTime. With 100 ms, Slow gives
                // 1000, Normal 500, Fast 50 (integer division) and Fastest 1, and any other mode
                // keeps the base 100.
                Int32 MinWaitTime = ppSupport.AppSettings.Global.JumpToWaitTime;
                if (JumpToSpeed == (int)JumpToMode.Slow)
                    MinWaitTime = 10 * ppSupport.AppSettings.Global.JumpToWaitTime;
                else if (JumpToSpeed == (int)JumpToMode.Normal)
                    MinWaitTime = 5 * ppSupport.AppSettings.Global.JumpToWaitTime;
                else if (JumpToSpeed == (int)JumpToMode.Fast)
                    MinWaitTime = ppSupport.AppSettings.Global.JumpToWaitTime / 2;
                else if (JumpToSpeed == (int)JumpToMode.Fastest)
                    MinWaitTime = 1;

                int SelectedMin = _ItemLists.ActiveView.SelectedIndexMin;
                int SelectedMax = _ItemLists.ActiveView.SelectedIndexMax;
                MoveComplete = false;


                // Every index in the range is visited. Items that are not motion items, or that
                // are neither selected nor marked, are passed over without any wait.
                for (int i = SelectedMin; i <= SelectedMax; i++)
                {
                    ItemIndex = i;

                    int ActivePathIndex = -1;
                    if (_ItemLists.ActiveView != null)
                    {
                        PathItem pathItem = (PathItem) _ItemLists.ActiveView.ItemList.Controls[i];

                        // | binds tighter than &&, so this reads: a target or section row item
                        // that is also selected or marked.
                        if ((pathItem.ItemType & ((int) PathItemType.TargetInstruction | (int) PathItemType.SectionRowInstruction)) != 0 && pathItem.Selected | pathItem.Marked)
                        {
                            

                            // Check cooperation first
                            // If the movement is an UF-movement, start the other movement 
                            if (pathItem.SyncMoveData.UfMechUnitName != string.Empty)
                            {
                                // A missing owning view aborts with code 2. When the owning view
                                // is the active one, nothing extra is moved and ActivePathIndex
                                // stays -1.
                                ItemListView LvSync = _ItemLists.GetObjecItemView(pathItem.SyncMoveData.UfMechUnitName);
                                if (LvSync != null)
                                {
                                    // Make Sure that we do not jump back to the same path that's currenlt active
                                    if (!_ItemLists.IsActiveView(LvSync.PathViewListIndex))
                                    {
                                        //Make sure we exlude the task currently being teach from the sync jump
                                        ActivePathIndex = LvSync.PathViewListIndex;
                                        
                                        // A matching item that cannot be found in the owning view
                                        // is skipped without error.
                                        PathItem pathItemSync = LvSync.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                                        if (pathItemSync != null)
                                        {
                                            if (!pathItemSync.JumpTo(false))
                                            {
                                                ErrorMessage = "Failed to move object, robot in task: " + LvSync.TaskName;
                                                return 2; //Error
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    ErrorMessage = "Path that moves the object is not open";
                                    return 2; //Error
                                }

                            }

                            // Move robot to point
                            MoveComplete = pathItem.JumpTo(false);

                            // Check it this target is sync. If yes start all the other paths
                            bool SyncMoveSuccess = false;
                            if (pathItem.SyncMoveData.SyncIdentName != string.Empty)
                            {
                                // The matching item is moved in every open, non-active view other
                                // than the one just moved for the UfMechUnitName. Any failure
                                // aborts with 2, and SyncMoveSuccess records that at least one
                                // partner moved.
                                for (int j = 0; j < _ItemLists.List.Count; j++)
                                {
                                    ItemListView LvSync = (ItemListView)_ItemLists.List[j];

                                    // Make sure we jump to panels with open tree nodes only
                                    // Make sure we do not jump back to the same path that's currenlt active
                                    // And make sure we exlude the task currently being teach from the sync jump
                                    if (LvSync.HasOpenNodes && !_ItemLists.IsActiveView(LvSync.PathViewListIndex) && LvSync.PathViewListIndex != ActivePathIndex)
                                    {
                                        PathItem pathItemSync = LvSync.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                                        if (pathItemSync != null)
                                        {
                                            if (pathItemSync.JumpTo(false))
                                                SyncMoveSuccess = true;
                                            else
                                            {
                                                ErrorMessage = "JumpTo failed for robot in task: " + LvSync.TaskName;
                                                return 2; //Error
                                            }
                                        }
                                    }
                                }
                            }

                            // Check if it should stop the operation and return
                            if (AppSettings.StopOperation)
                            {
                                // StopOperation is only read here and never reset. When
                                // AllowStopOperation is false, it is ignored.
                                if (AllowStopOperation)
                                    return 1; //Operation is interruppted by the user
                            }
                            
                            // If the path is not completed, jump to it another time
                            // This helps when having smaller steps, MaxStep=10mm
                            if (!MoveComplete)
                            {
                                // A second attempt is made only after a partner moved. Without a
                                // partner move, an incomplete jump fails at once.
                                if (SyncMoveSuccess)
                                    MoveComplete = pathItem.JumpTo(false);
                            }

                            // Cotinue if the move was 100% completed 
                            // Move all synchronous UF-MechUnits (due to task synk all synk UF-objects obtain the same new position)
                            
                            if(MoveComplete)
                            {
                                // Redraws the graphics and pumps messages so each step shows
                                // before the next. The sleep is skipped after the final item.
                                GraphicControl.UpdateAll();
                                Application.DoEvents();

                                if (i < SelectedMax)
                                    Thread.Sleep(MinWaitTime);
                            }
                            else
                            {
                                ErrorMessage = "Not able to JumpTo selected target";
                                return 2; //Error
                            }
                        }
                    }
                }
                return 0; //Success       
            }
            catch
            {
                // Any exception ends the run with 3 and leaves ErrorMessage unchanged. Positions
                // already reached are not reverted.
                return 3;
            }
        }


        private void _JumpToTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so no further tick fires while this one moves items. It
            // is restarted only when another step is due.
            _JumpToTimer.Stop();

            MoveComplete = false;

            int ActivePathIndex = -1; //Just struggling to keep track of what path we are controlling at the moment

              //Note ItemIndexMin is sepearte variabel used to controll timer lopp
            for (int i = ItemIndex; i <= _EndIndex; i++)
            {
                // Unlike PerformOperation, Selected and Marked are not checked here. The first
                // motion item from ItemIndex up to _EndIndex is moved and the scan then stops, so
                // each tick moves exactly one item.
                PathItem pathItemCtrl = (PathItem) _ItemLists.ActiveView.ItemList.Controls[i];
                // JumpTo is only performed on target instructions or section row instruction
                if ((pathItemCtrl.ItemType & ((int)PathItemType.TargetInstruction | (int)PathItemType.SectionRowInstruction)) != 0)
                {

                    // Check cooperation first
                    // If the movement is an UF-movement, start the other movement 
                    if (pathItemCtrl.SyncMoveData.UfMechUnitName != string.Empty)
                    {
                        // Partner failures here are only logged and never stop the sequence.
                        ItemListView LvSync = _ItemLists.GetObjecItemView(pathItemCtrl.SyncMoveData.UfMechUnitName);
                        if (LvSync != null)
                        {
                            // Make Sure that we do not jump back to the same path that's currenlt active
                            if (!_ItemLists.IsActiveView(LvSync.PathViewListIndex))
                            {
                                //Make sure we excude the task currently being teach from the sync jump
                                //Note this by no means a fool proof check, as we aren't realy sure who moves first
                                ActivePathIndex = LvSync.PathViewListIndex;
                                
                                PathItem pathItemSync = LvSync.GetPathItemBySyncIdentAndIdentNo(0, pathItemCtrl.SyncMoveData);
                                if (pathItemSync != null)
                                {
                                    if (!pathItemSync.JumpTo(false))
                                    {
                                        MainClass.OutputLog(LogMessageSeverity.Error, "Jump to:", "Failed to move object.");
                                    }
                                }
                            }
                        }
                        else
                        {
                            MainClass.OutputLog(LogMessageSeverity.Warning, "Jump to:",
                                                "Path that moves the object is not open.");
                        }

                    }

                    // Move robot to point
                    MoveComplete = pathItemCtrl.JumpTo(false);


                    if (pathItemCtrl.SyncMoveData.SyncIdentName != string.Empty)
                    {
                        for (int j = 0; j < _ItemLists.List.Count; j++)
                        {
                            ItemListView LvSync = (ItemListView)_ItemLists.List[j];
                            
                            // Make sure we jump to panels with open tree nodes only
                            // Make sure we do not jump back to the same path that's currenlt active
                            // And make sure we exlude the task currently being teach from the sync jump
                            if (LvSync.HasOpenNodes && !_ItemLists.IsActiveView(LvSync.PathViewListIndex) && LvSync.PathViewListIndex != ActivePathIndex)
                            {
                                PathItem pathItemSync = LvSync.GetPathItemBySyncIdentAndIdentNo(0, pathItemCtrl.SyncMoveData);
                                if (pathItemSync != null)
                                {
                                    if (!pathItemSync.JumpTo(false))
                                    {
                                        MainClass.OutputLog(LogMessageSeverity.Warning, "Jump to:",
                                                            "Failed to move tool robot.");
                                    }
                                }
                            }
                        }
                    }

                    // A failed jump leaves ItemIndex unchanged and ends the sequence through
                    // Finished below.
                    if (!MoveComplete)
                        break;

                    ItemIndex = i;
                    break;
                }
            }

            // Example: with selection 3 to 5, all targets, the ticks move 3, 4 and 5 one second
            // apart, and Finished fires after item 5. If item 4 were not a motion item, the second
            // tick would skip to 5 and Finished would follow without a third tick.
            if (ItemIndex < _EndIndex && MoveComplete)
            {
                ItemIndex++;

                _JumpToTimer.Interval = 1000;
                _JumpToTimer.Start();
            }
            else
            {
                // The timer stays allocated after Finished. Dispose releases it.
                EventArgs args = new EventArgs();

                if(Finished !=null)
                    Finished(this, args);
            }
        }

        public bool JumpToIndex(int PathItemIndex)
        {
              // Defaults to a full move, including synchronized partners in other views.
              return JumpToIndex(PathItemIndex, false, true);
        }

        public bool JumpToIndex(int PathItemIndex, bool MoveObjectOnly, bool MoveAllViews)
        {
            bool success = false;

            // Returns only whether the active item reached its target, because partner failures
            // are logged rather than returned. An out-of-range index or a non-motion item returns
            // false without moving anything.
            if (PathItemIndex >= 0 & PathItemIndex < _ItemLists.ActiveView.ItemList.Controls.Count)
            {
                PathItem pathItem = (PathItem) _ItemLists.ActiveView.ItemList.Controls[PathItemIndex];

                if ((pathItem.ItemType & ((int) PathItemType.TargetInstruction | (int) PathItemType.SectionRowInstruction)) != 0)
                {
                    int ActivePathIndex = -1;
                    // Check cooperation first
                    // If the movement is an UF-movement, start the other movement 
                    if (pathItem.SyncMoveData.UfMechUnitName != string.Empty)
                    {
                        ItemListView LvSync = _ItemLists.GetObjecItemView(pathItem.SyncMoveData.UfMechUnitName);
                        if (LvSync != null)
                        {
                            // Make Sure that we do not jump back to the same path that's currenlt active
                            if (!_ItemLists.IsActiveView(LvSync.PathViewListIndex))
                            {
                                //Make sure we exlude the task currently being teach from the sync jump
                                ActivePathIndex = LvSync.PathViewListIndex;
                                
                                PathItem pathItemSync = LvSync.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                                if (pathItemSync != null)
                                {
                                    if (!pathItemSync.JumpTo(false))
                                    {
                                        MainClass.OutputLog(LogMessageSeverity.Error, "Jump to:", "Failed to move object.");
                                    }
                                }
                            }
                        }
                        else
                        {
                            MainClass.OutputLog(LogMessageSeverity.Warning, "Jump to:",
                                                "Path that moves the object is not open.");
                        }

                    }

                    // Move robot to point
                    success = pathItem.JumpTo(MoveObjectOnly);


                    // MoveObjectOnly is passed only to the active item, and partners always get a
                    // full move. With MoveAllViews false, sync partners are skipped, but the
                    // UfMechUnitName owner above has already been moved.
                    if(MoveAllViews)
                    {
                        if (pathItem.SyncMoveData.SyncIdentName != string.Empty)
                        {
                            for (int i = 0; i < _ItemLists.List.Count; i++)
                            {
                                ItemListView LvSync = (ItemListView)_ItemLists.List[i];

                                // Make sure we jump to panels with open tree nodes only
                                // Make sure we do not jump back to the same path that's currenlt active
                                // And make sure we exlude the task currently being teach from the sync jump
                                if (LvSync.HasOpenNodes && !_ItemLists.IsActiveView(LvSync.PathViewListIndex) && LvSync.PathViewListIndex != ActivePathIndex)
                                {
                                    PathItem pathItemSync = LvSync.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                                    if (pathItemSync != null)
                                    {
                                        if (!pathItemSync.JumpTo(false))
                                        {
                                            MainClass.OutputLog(LogMessageSeverity.Warning, "Jump to:", "Failed to move tool robot.");
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }

            return success;
        }

        public bool MoveObject(int PathItemIndex)
        {
            // Returns true when the item has no UfMechUnitName and its object move succeeded.
            bool result = true;

            PathItem pathItem = (PathItem)_ItemLists.ActiveView.ItemList.Controls[PathItemIndex];

            // A failed object move returns false before any partner is touched.
            if (!pathItem.JumpTo(true))
                return false;

            // Check cooperation first
            // If the movement is an UF-movement, start the other movement 
            if (pathItem.SyncMoveData.UfMechUnitName != string.Empty)
            {
                ItemListView LvSync = _ItemLists.GetObjecItemView(pathItem.SyncMoveData.UfMechUnitName);
                // When the owning view is the active one, the object move is repeated from this
                // view and its result is returned.
                if (LvSync != null)
                {
                    // The object is located on a path that is NOT currently open
                    // The jump to needs to be performed on another view

                    if (!_ItemLists.IsActiveView(LvSync.PathViewListIndex))
                    {
                        PathItem pathItemSync = LvSync.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                        // Unlike the other methods, a matching item that cannot be found counts as
                        // an error here.
                        if (pathItemSync != null)
                        {
                            if (!pathItemSync.JumpTo(false))
                            {
                                ErrorMessage = "Failed to move object";
                                result = false; //Error
                            }
                        }
                        else
                        {
                            ErrorMessage = "Item that moves the object could not be found";
                            result = false; //Error
                        }
                    }
                    else
                    {
                        // The object is located on the active path
                        // The Jump to can be performed from this view
                        result = pathItem.JumpTo(true);
                    }
                }
                else
                {
                    ErrorMessage = "Path that moves the object is not open";
                    result = false; //Error
                }

            }

            return result;
        }

        public void Dispose()
        {
            // Releases only the timer. The class does not declare IDisposable, so callers must
            // call this directly.
            if (_JumpToTimer != null)
                _JumpToTimer.Dispose();
        }
    }

   
}
