/*
 * Animates one robot, or a tool robot together with a robot holding the workpiece, through the
 * selected items of the active path view, one segment at a time. PerformOperation walks the
 * selected indices and takes the prior motion item as each segment's start. It checks that the end
 * and start items can be reached, then hands the segment to one of four move helpers, chosen by
 * the motion types involved. Each helper steps a JointMove or LinCircMove interpolator index by
 * index and gives both robots the same number of steps. The helpers redraw at a throttled rate,
 * stop when the global stop flag is set, and store the final joint values and configuration on the
 * reached items. Speed and step limits come from the constructor, and every path reports 0 for
 * success, 1 for interrupted, 2 for fail or 3 for an exception.
 */
using System;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using QualeLia.AdditionalTools;
using System.Threading;
using System.Collections;
using Support = DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using PathItemMotionType = DRAVEVIO.Robotics.RobotStudio.Stations.MotionType;

namespace DRAVEVIO.Robotics.RSPP.Machining.Operations
{
    /// <summary>
    /// MoveTo --> Moves the robot (or two robots, for multiple mechanical units in a station)
    /// step by step from one path item to the next selected path item, no files
    /// are created.
    /// 
    /// ItemIndex --> Returns the index of the item in the item list, which is handled.
    /// </summary>

    public class MoveTo
    {
        /// <summary>
        /// Result codes of PerformOperation, numbered as PathView.eOperationResult: a stop by the
        /// user (UserAbort) has no name here. ErrorMoveTo is a failed move with ErrorMessage set,
        /// ErrorControllerState a run ended by an exception. PerformOperation has no code for
        /// Nothing; a run with nothing to move returns Succeed.
        /// </summary>
        public static class eReturn
        {
            public const int Succeed = (int)PathView.eOperationResult.OK;
            public const int ErrorMoveTo = (int)PathView.eOperationResult.Failed;
            public const int ErrorControllerState = (int)PathView.eOperationResult.Error;
            public const int Nothing = -1;
        }

        /// <summary>
        /// Prefix for the exception texts thrown by Path2SegmentList: the instance's ToString()
        /// followed by ": ".
        /// </summary>
        private string _name { get { return this.ToString() + ": "; } }

        /// <summary>
        /// These initial values never take effect, because the constructor always overwrites them
        /// from the global MoveTo settings. The position limit goes to LinCircMove as the maximum
        /// positional step, and the orientation limit goes to both interpolators.
        /// </summary>
        private double _MaxDistPos = 2.0 / 1000;
        private double _MaxDistOri = 0.2 / 10;
        /// <summary>
        /// Milliseconds passed to Thread.Sleep after each throttled redraw. The constructor scales
        /// this value with the chosen speed.
        /// </summary>
        private int _IncrWaitTime = 10;
        /// <summary>
        /// Created empty by the constructor; Path2SegmentList clears such a list before refilling
        /// it.
        /// </summary>
        private CMM_SegmentList m_segmentlist1;
        private CMM_SegmentList m_segmentlist2;

        /// <summary>
        /// Set at the start of each item the loop handles. After a stop requested before an item
        /// starts, it still holds the previous item's index; after a failure, it holds the index of
        /// the item that failed.
        /// </summary>
        public int ItemIndex;

        /// <summary>
        /// Set to the object robot's view index whenever a synchronised segment is found in a view
        /// other than the active one.
        /// </summary>
        private int objectViewPathViewListIndex = 0;

        /// <summary>
        /// Created once per instance in the constructor.
        /// </summary>
        QualeLia.MultiMove.API.CKT_QualeLia _MultiObject;

        /// <summary>
        /// Supplies the active view, the views holding the workpiece robot's paths, the JumpTo
        /// helpers and the call that clears all program pointers.
        /// </summary>
        private PathItemLists _ItemLists;

        /// <summary>
        /// MoveTo
        /// </summary>
        /// <param name="ItemLists">Item lists</param>
        /// <param name="MoveToSpeed">Speed 0-4: Set the speed of the movement, 0=slow --> 4=fast.</param>
        public MoveTo(PathItemLists ItemLists, int MoveToSpeed)
        {
            // Speed 4 cuts the wait to 1 ms and also turns off the per-step redraws in the
            // helpers. Speeds 0 and 1 lengthen the wait: the one equal to ppMoveTo_MSpeed.Slow
            // multiplies it by 20, the other by 2. Both also quarter the step limits and double
            // the increment limits, so the interpolators take finer steps. For example, a
            // configured wait of 10 ms becomes 200 ms or 20 ms. PlayBack only changes the redraw
            // rate.
            _MoveToSpeed = MoveToSpeed;

            _MaxDistPos = AppSettings.Global.MoveToSettings.MaxDistPos;
            _MaxDistOri = AppSettings.Global.MoveToSettings.MaxDistOri;
            _MaxJointIncrements = AppSettings.Global.MoveToSettings.MaxJointIncrements;
            _MaxLinIncrements = AppSettings.Global.MoveToSettings.MaxLinIncrements;
            _IncrWaitTime = AppSettings.Global.MoveToSettings.IncrementWaitTime;

            // The helpers count the steps after the first and redraw once the count exceeds this
            // limit. A limit of 0 redraws on every step; PlayBack's limit of 2 redraws on every
            // third step.
            _UpdateGraphicLimit = 0;
            if (_MoveToSpeed == 4)
            {
                _IncrWaitTime = 1;
            }
            else
            if ((_MoveToSpeed == 0) || (_MoveToSpeed == 1))
            {
                // Reached only for speeds 0 and 1, so exactly one of those two gets the factor 20.
                if (_MoveToSpeed == (int)ToolWindows.ppMoveTo_MSpeed.Slow)
                {
                    _IncrWaitTime *= 20;
                }
                else
                {
                    _IncrWaitTime *= 2;
                }
                // These reduced limits and raised increments are handed unchanged to every
                // JointMove and LinCircMove this instance builds.
                _MaxDistPos /= 4;
                _MaxDistOri /= 4;
                _MaxJointIncrements *= 2;
                _MaxLinIncrements *= 2;
            }
            else if (_MoveToSpeed == (int)ToolWindows.ppMoveTo_MSpeed.PlayBack)
            {
                _UpdateGraphicLimit = 2;
            }

            _ItemLists = ItemLists;

            // Built once here and kept for the life of the instance.
            _MultiObject = new QualeLia.MultiMove.API.CKT_QualeLia();

            // Both lists start empty.
            m_segmentlist1 = new CMM_SegmentList();
            m_segmentlist2 = new CMM_SegmentList();
        }


        /// <summary>
        /// Assigned in the constructor from the settings and the speed argument, before any move
        /// helper reads them.
        /// </summary>
        int _MaxJointIncrements;
        int _MaxLinIncrements;
        int _MoveToSpeed;
        int _UpdateGraphicLimit;

        /// <summary>
        /// PerformOperation clears this at the start of every run.
        /// </summary>
        public string ErrorMessage;
        /// <summary>
        /// Copied from the active view at the start of each run. SingleRobCircLinMove ORs it with
        /// the presence of a workpiece unit name to form MoveToIndex's second argument.
        /// </summary>
        bool _ToolRobotBaseFrameMoved = false;

        /// <summary>
        /// If already at startpoint then go to next point.
        /// </summary>
        /// <returns>0=success, 1=interrupted, 2=fail</returns>
        public int PerformOperation()
        {
            // Holds the result of the last segment tried. It is reset to 0 for each item, and a
            // nonzero value ends the loop.
            int ret = 0;
            try
            {
                this.ErrorMessage = String.Empty;

                // All selection, item lookup and prior-item searches below use this view as it
                // stands when the run starts.
                ppUserControls.ItemListView aview = _ItemLists.ActiveView;
                // Check whether the selected item is CircTarget
                if (!aview.RangeSelected && aview.ActivePathItem.IsCircTarget)
                {
                    // Jump to CircTarget directly
                    JumpTo oJumpTo = new JumpTo(this._ItemLists);
                    // A single selected circular target is the via point of a MoveC, not the end
                    // of a segment. So the robot is placed there directly, and no interpolated
                    // move is made.
                    if (oJumpTo.JumpToIndex(aview.ActiveIndex))
                        return 0;
                    else
                        return 2;
                }

                // True until the first segment's start pose has been set up. Until then, Reachable
                // treats the start item as a first item, which records it and shows its pointer.
                // The start jump and redraw below also happen once, because later segments begin
                // where the previous one ended.
                bool _allRobIncrUpdate = true; //To update simultanously (and slow).
                // Both bounds are inclusive, so each selected index, from min to max, is visited
                // once, in order.
                int range_min = aview.SelectedIndexMin;
                int range_max = aview.SelectedIndexMax;
                this._ToolRobotBaseFrameMoved = aview.BaseFrameMoved;
                for (int i = range_min; i <= range_max; i++)
                {
                    // The stop flag is checked before each item, so a stop between segments
                    // returns 1 without touching ItemIndex.
                    if (Support.AppSettings.StopOperation)
                        return 1;
                    ItemIndex = i;
                    ret = 0;

                    // Fresh segments are made for every item. The object segment stays empty
                    // unless the item is synchronised with a workpiece unit in another view.
                    PathSegment thisToolRobSeg = new PathSegment();
                    PathSegment thisObjRobotSeg = new PathSegment();

                    // The view's item controls are indexed in the same order as the selection
                    // indices.
                    thisToolRobSeg.To = (ppUserControls.PathItem)aview.ItemList.Controls[i];

                    // Moveable items
                    if (((thisToolRobSeg.To.ItemType & (int)PathItemType.AMoveable) != 0)
                        && !thisToolRobSeg.To.IsCircTarget)
                    {
                        // Only movable items that are not circular targets get here. Any other
                        // item is skipped with no redraw and no wait. TaskCtrl wraps the task that
                        // owns the item's procedure; its Task is used for joint reads and log
                        // prefixes.
                        LgTask TaskCtrl = new LgTask((RsTask)thisToolRobSeg.To.PathProcedure.Parent);

                        // A null start means no earlier motion item exists, so there is no segment
                        // to interpolate.
                        thisToolRobSeg.Start = aview.GetPriorMotionPathItemByIndex(i, false, false, true);
                        if (thisToolRobSeg.Start == null) // First move item, jump to it
                        {
                            // The first motion item is reached by a direct jump. For a joint move
                            // with a target, the target's configuration status is then set to the
                            // value cast from 2.
                            JumpTo tmpJump = new JumpTo(this._ItemLists);
                            if (tmpJump.JumpToIndex(thisToolRobSeg.To.Index))
                            {
                                thisToolRobSeg.To.ShowProgPointer = true;
                                if (thisToolRobSeg.To.HasTarget)
                                {
                                    if (thisToolRobSeg.To.MotionType == (int)PathItemMotionType.Joint) // Check configuration
                                        thisToolRobSeg.To.LgTarget.SetConfigurationStatus((ConfigurationStatus)2);
                                }
                            }
                            else
                                return 2;
                        }
                        else
                        {
                            // The end item is checked first and the start item second. The start
                            // uses the first-item flag while _allRobIncrUpdate is still true, so
                            // on the first segment it may also be jumped to and shown.
                            if (!this.Reachable(thisToolRobSeg.To, false))
                                return 2;

                            if (!this.Reachable(thisToolRobSeg.Start, _allRobIncrUpdate))
                                return 2;

                            // Synchronised items that name a workpiece unit need that unit's robot
                            // moved in step with the tool robot.
                            if (thisToolRobSeg.To.SyncMoveData.SyncMoveOn & thisToolRobSeg.To.SyncMoveData.UfMechUnitName != String.Empty)
                            {
                                // We have to move the object too
                                ppUserControls.ItemListView objv = _ItemLists.GetObjecItemView(thisToolRobSeg.To.SyncMoveData.UfMechUnitName);
                                // The workpiece robot's path must be open in some view. Otherwise
                                // an error is logged and the run fails.
                                if (objv == null)
                                {
                                    MainClass.OutputLog(LogMessageSeverity.Error, "Move to:", "Path that moves the object is not open.");
                                    return 2;
                                }
                                // When the unit's path is the active view itself, neither robot
                                // moves for this item and ret stays 0.
                                if (objv.PathViewListIndex != aview.PathViewListIndex) // Not it's own path
                                {
                                    objectViewPathViewListIndex = objv.PathViewListIndex;

                                    // The partner item is matched through the tool item's sync
                                    // data, not by index, because the two paths have their own
                                    // numbering.
                                    thisObjRobotSeg.To = objv.GetPathItemBySyncIdentAndIdentNo(0,thisToolRobSeg.To.SyncMoveData);

                                    if (thisObjRobotSeg.To == null)
                                        return 2;

                                    // The same prior-item search as for the tool robot, run in the
                                    // object robot's view.
                                    thisObjRobotSeg.Start = objv.GetPriorMotionPathItemByIndex(thisObjRobotSeg.To.Index, false, false, true);

                                    // Without a prior item on the object side, only the object
                                    // robot is jumped to its end item. The tool robot is not moved
                                    // for this item.
                                    if (thisObjRobotSeg.Start == null) // Illegal data, jump to it only
                                    {
                                        MainClass.OutputLogDebug("objItemNotFound");
                                        if (!thisObjRobotSeg.To.JumpTo(false))
                                            return 2;
                                    }
                                    else
                                    {
                                        // Both object items are checked as non-first items, so
                                        // they are never recorded here merely for being first.
                                        if (!this.Reachable(thisObjRobotSeg.To, false))
                                            return 2;

                                        if (!this.Reachable(thisObjRobotSeg.Start, false))
                                            return 2;

                                        // Wraps the object robot's task; its Task is what the move
                                        // helpers read joint values and configuration from.
                                        LgTask ObjTaskCtrl = new LgTask((RsTask)thisObjRobotSeg.Start.PathProcedure.Parent);

                                        // Jump the object robot to its start item
                                        if (!thisObjRobotSeg.Start.JumpTo(false))
                                            return 2;

                                        // The first synchronised segment gets one redraw and a
                                        // wait, so the start pose is visible before the
                                        // interpolation begins.
                                        if (_allRobIncrUpdate)
                                        {
                                            _allRobIncrUpdate = false;

                                            GraphicControl.UpdateAll();
                                            System.Windows.Forms.Application.DoEvents();
                                            System.Threading.Thread.Sleep(_IncrWaitTime);
                                        }

                                        // Called before either robot is stepped, on every
                                        // synchronised segment.
                                        thisToolRobSeg.To.SetMechanicalUnitActivationMode();

                                        // Get Circle intermediate point if CIRC.
                                        if (thisToolRobSeg.To.MotionType == (int)PathItemMotionType.Circular)
                                        {
                                            // For a circular tool move, the via point is the prior
                                            // circular-point item found with the search flags set
                                            // to true, true, false.
                                            thisToolRobSeg.Circ = aview.GetPriorMotionPathItemByIndex(thisToolRobSeg.To.Index, true, true, false);
                                        }

                                        // The object robot's motion type picks the helper. Joint
                                        // on both sides interpolates both robots in joints. An
                                        // object joint move with any other tool type uses
                                        // MultiRobJoint_CircLinMove. An object linear or circular
                                        // move uses MultiRobCircLin_CircLinMove.
                                        if ((thisObjRobotSeg.To.MotionType == (int)PathItemMotionType.Joint) && (thisToolRobSeg.To.MotionType == (int)PathItemMotionType.Joint))  // Joint - Joint
                                        {
                                            ret = this.MultiRobJoint_Joint(ObjTaskCtrl.Task, thisObjRobotSeg, TaskCtrl.Task, thisToolRobSeg);
                                        }
                                        else if (thisObjRobotSeg.To.MotionType == (int)PathItemMotionType.Joint)  // Joint - Linear/Circular
                                        {
                                            ret = this.MultiRobJoint_CircLinMove(ObjTaskCtrl.Task, thisObjRobotSeg, TaskCtrl.Task, thisToolRobSeg);
                                        }
                                        else if (thisObjRobotSeg.To.MotionType == (int)PathItemMotionType.Linear)  // Linear/Circular - Linear/Circular
                                        {
                                            ret = this.MultiRobCircLin_CircLinMove(ObjTaskCtrl.Task, thisObjRobotSeg, TaskCtrl.Task, thisToolRobSeg);
                                        }
                                        else if (thisObjRobotSeg.To.MotionType == (int)PathItemMotionType.Circular)  // Linear/Circular - Linear/Circular
                                        {
                                            // A circular object move also needs the object's own
                                            // via point. If none is found, the segment fails with
                                            // 2.
                                            thisObjRobotSeg.Circ = objv.GetPriorMotionPathItemByIndex(thisObjRobotSeg.To.Index, true, true, false);
                                            if (thisObjRobotSeg.Circ != null)
                                                ret = this.MultiRobCircLin_CircLinMove(ObjTaskCtrl.Task, thisObjRobotSeg, TaskCtrl.Task, thisToolRobSeg);
                                            else
                                                ret = 2; // Cannot find Circ pt
                                        }
                                    }
                                }
                            }
                            else // Move only one mechanical unit
                            {
                                // The tool robot is jumped to the segment start on the first
                                // segment of the run. It is also jumped there every time the item
                                // names a workpiece unit while sync is off, so the start pose is
                                // set again for such items.
                                if (_allRobIncrUpdate | (thisToolRobSeg.To.SyncMoveData.UfMechUnitName != String.Empty))
                                {
                                    _allRobIncrUpdate = false;

                                    JumpTo tmpJump = new JumpTo(_ItemLists);
                                    if (!tmpJump.JumpToIndex(thisToolRobSeg.Start.Index))
                                        return 2;

                                    GraphicControl.UpdateAll();
                                    System.Windows.Forms.Application.DoEvents();
                                    System.Threading.Thread.Sleep(_IncrWaitTime);
                                }

                                // Called before stepping, just as in the synchronised branch.
                                thisToolRobSeg.To.SetMechanicalUnitActivationMode();
                                // Joint items use joint interpolation, while linear and circular
                                // items use Cartesian interpolation. A circular item also needs
                                // its via point found first.
                                if (thisToolRobSeg.To.MotionType == (int)PathItemMotionType.Joint)
                                {
                                    ret = SingleRobJointMove(TaskCtrl.Task, thisToolRobSeg);
                                }
                                else if (thisToolRobSeg.To.MotionType == (int)PathItemMotionType.Linear)
                                {
                                    ret = SingleRobCircLinMove(TaskCtrl.Task, thisToolRobSeg);
                                }
                                else if (thisToolRobSeg.To.MotionType == (int)PathItemMotionType.Circular)
                                {
                                    // The same via-point search as in the synchronised branch, run
                                    // from the loop index.
                                    thisToolRobSeg.Circ = aview.GetPriorMotionPathItemByIndex(i, true, true, false);
                                    if (thisToolRobSeg.Circ != null)
                                        ret = SingleRobCircLinMove(TaskCtrl.Task, thisToolRobSeg);
                                    else
                                        ret = 2; // Cannot find Circ pt
                                }
                            }

                            if ((ret == 0) && (thisToolRobSeg.To.MotionType == (int)PathItemMotionType.Linear) | (thisToolRobSeg.To.MotionType == (int)PathItemMotionType.Circular))
                            {
                                // The start item's joint values are passed in. When
                                // ShowConfigurationWarning returns true, its text is logged as a
                                // warning under the task name.
                                string ws = string.Empty;
                                if (thisToolRobSeg.To.ShowConfigurationWarning(thisToolRobSeg.Start.JointValues, out ws))
                                    MainClass.OutputLog(LogMessageSeverity.Warning, TaskCtrl.Task.Name + ":", ws);
                            }
                        }

                        // Show result
                        if (ret != 0)
                        {
                            // Any nonzero result clears every program pointer and leaves the loop,
                            // so that result is what gets returned.
                            _ItemLists.ClearProgPointerAll();
                            break;
                        }

                        // After each successful item the view is redrawn. Between items the wait
                        // is JumpToWaitTime; after the last item, or at speed 4, it is the shorter
                        // step wait.
                        GraphicControl.UpdateAll();
                        System.Windows.Forms.Application.DoEvents();
                        if ((i < range_max) && (_MoveToSpeed != 4))
                            Thread.Sleep(AppSettings.Global.JumpToWaitTime);
                        else
                            Thread.Sleep(_IncrWaitTime);
                    }
                }
            }
            catch
            {
                // Any exception thrown while handling an item, including from helpers without
                // their own catch, ends the run with 3, which is kept apart from an ordinary
                // failure (2).
                ret = 3;
            }
            return ret;
        }

        

        /// <summary>
        /// Moves both robots by joint interpolation, one shared index at a time. It returns 0 when
        /// done, 1 when stopped, and 2 on invalid data, a failed jump or any exception.
        /// </summary>
        private int MultiRobJoint_Joint(RsTask TaskObjRob, PathSegment SegObjRobot,
                                        RsTask TaskToolRob, PathSegment SegToolRob)
        {
            try
            {
                LgTask objRob = new LgTask(TaskObjRob); // For Joint.

                // The object robot's interpolator uses only its own segment, while the tool
                // robot's interpolator is built from both segments. Either one reporting invalid
                // data ends the move with 2.
                JointMove objRobJointMove = new JointMove(SegObjRobot, _MaxDistOri, false, _MaxJointIncrements);
                if (!objRobJointMove.DataValid)
                    return 2; // Error

                JointMove toolRobJointMove = new JointMove(SegObjRobot, SegToolRob, _MaxDistOri, _MaxJointIncrements);
                if (!toolRobJointMove.DataValid)
                    return 2; // Error

                // The smaller step count is raised to the larger, so both robots pass through the
                // same indices and arrive together. For example, counts of 12 and 30 both become
                // 30.
                if (objRobJointMove.Count < toolRobJointMove.Count) // Get max one
                    objRobJointMove.Count = toolRobJointMove.Count; // Insert equal number of interpolation points (Joint-Joint)
                else if (toolRobJointMove.Count < objRobJointMove.Count) // Get max one
                    toolRobJointMove.Count = objRobJointMove.Count; // Insert equal number of interpolation points (Joint-Joint)

                int updatei = 0;
                for (int i = 0; i < objRobJointMove.Count; i++)
                {
                    // Within each step the object robot is placed first, then the tool robot.
                    if (!objRobJointMove.JumpToIndex(i))
                        return 2; // Error

                    if (toolRobJointMove.JumpToIndex(i))
                    {
                        // On the last index, the joint values and configuration just reached are
                        // stored on each end item that has a target. That makes them the recorded
                        // solution for those items.
                        if (i == (toolRobJointMove.Count - 1))
                        {
                            SegObjRobot.To.ShowProgPointer = true;
                            SegToolRob.To.ShowProgPointer = true;
                            if (SegObjRobot.To.HasTarget)
                            {
                                ConfigurationData objRobotConfig = TaskObjRob.Mechanism.GetConfiguration();
                                SegObjRobot.To.JointValues = TaskObjRob.Mechanism.GetJointValues();
                                new RobotConfigurationTools.SelectConfiguration(SegObjRobot.To, objRobotConfig, true);
                            }

                            if (SegToolRob.To.HasTarget)
                            {
                                ConfigurationData toolRobotConfig = TaskToolRob.Mechanism.GetConfiguration();
                                SegToolRob.To.JointValues = TaskToolRob.Mechanism.GetJointValues();
                                new RobotConfigurationTools.SelectConfiguration(SegToolRob.To, toolRobotConfig, true);
                            }
                        }
                        else
                        {
                            // The stop flag is read only on steps before the last, so a move that
                            // reaches its final index always finishes and records it.
                            if (Support.AppSettings.StopOperation)
                                return 1;
                            // Step 0 never triggers a redraw, and at speed 4 no step does.
                            // Otherwise a redraw and wait happen whenever the counter exceeds
                            // _UpdateGraphicLimit, and the counter then restarts.
                            if ((i > 0) && (_MoveToSpeed != 4))
                            {
                                updatei++;
                                if (updatei > _UpdateGraphicLimit)
                                {
                                    updatei = 0;
                                    GraphicControl.UpdateAll();
                                    Thread.Sleep(_IncrWaitTime);
                                    System.Windows.Forms.Application.DoEvents();
                                }
                            }
                        }
                    }
                    else
                        return 2; // Error
                }
            }
            catch
            {
                return 2; // Error
            }
            return 0;
        }

        /// <summary>
        /// Steps the object robot in joints and the tool robot linearly or circularly, using shared
        /// indices. There is no catch here, so exceptions reach PerformOperation and become 3.
        /// </summary>
        private int MultiRobJoint_CircLinMove(RsTask TaskObjRob, PathSegment SegObjRobot,
                                             RsTask TaskToolRob, PathSegment SegToolRob)
        {
            LgTask objRob = new LgTask(TaskObjRob); // For Joint.

            // Both interpolators are built from the current step limits.
            JointMove objRobJointMove = new JointMove(SegObjRobot, _MaxDistOri, false, _MaxJointIncrements);
            LinCircMove toolRobLinCircMove = new LinCircMove(SegToolRob, _MaxDistPos, _MaxDistOri, _MaxLinIncrements, _MaxJointIncrements);
            if (!objRobJointMove.DataValid || !toolRobLinCircMove.ValidSegment)
                return 2; // Error

            // The counts are equalised as in the joint-joint case. The else branch also covers
            // equal counts, setting the tool count to the same value.
            if (objRobJointMove.Count < toolRobLinCircMove.IpmCount) // Get max one
                objRobJointMove.Count = toolRobLinCircMove.IpmCount; // Insert equal number of interpolation points (Joint-Linear)
            else
                toolRobLinCircMove.IpmCount = objRobJointMove.Count;

            int updatei = 0;
            bool Msc_ok = false;
            for (int i = 0; i < objRobJointMove.Count; i++)
            {
                if (!objRobJointMove.JumpToIndex(i))
                    return 2; // Error

                // The tool robot is stepped with true as the second argument after the object
                // robot has been placed for the same index.
                if (toolRobLinCircMove.MoveToIndex(i, true))
                {
                    // Index 4 is the fifth joint, which is axis 5. The first step at which its
                    // absolute value falls below the configured limit logs one warning, and Msc_ok
                    // stops any repeat during this move.
                    double[] aux = TaskToolRob.Mechanism.GetJointValues();
                    if ((Msc_ok == false) && ((System.Math.Abs(aux[4])) < AppSettings.Global.MoveToSettings.LimitSingularityCheck_Axis5))
                    {
                        Msc_ok = true;
                        MainClass.OutputLog(LogMessageSeverity.Warning, TaskToolRob.Name +": "+ SegToolRob.To.ItemName +".", " Axis 5 close to singulariity during move.");
                    }

                    // When the tool reaches its via point, the joint values and configuration
                    // there are stored on the circular-point item and its pointer is shown.
                    if (toolRobLinCircMove.AtCircPoint) // Circular update config (since joints change)
                    {
                        ConfigurationData configs = TaskToolRob.Mechanism.GetConfiguration();
                        SegToolRob.Circ.JointValues = TaskToolRob.Mechanism.GetJointValues();
                        new RobotConfigurationTools.SelectConfiguration(SegToolRob.Circ, configs, true);
                        SegToolRob.Circ.ShowProgPointer = true;
                    }

                    // Here the stop flag is checked on every step, including the last, after the
                    // via-point update.
                    if (Support.AppSettings.StopOperation)
                        return 1;

                    // After equalisation, the tool's count equals the object's, so this index is
                    // the final step for both robots.
                    if (i == (toolRobLinCircMove.IpmCount - 1))
                    {
                        SegObjRobot.To.ShowProgPointer = true;
                        SegToolRob.To.ShowProgPointer = true;
                        if (SegObjRobot.To.HasTarget)
                        {
                            ConfigurationData objRobotConfig = TaskObjRob.Mechanism.GetConfiguration();
                            SegObjRobot.To.JointValues = TaskObjRob.Mechanism.GetJointValues();
                            new RobotConfigurationTools.SelectConfiguration(SegObjRobot.To, objRobotConfig, true);
                        }
                        if (SegToolRob.To.HasTarget)
                        {
                            ConfigurationData toolRobotConfig = TaskToolRob.Mechanism.GetConfiguration();
                            SegToolRob.To.JointValues = TaskToolRob.Mechanism.GetJointValues();
                            new RobotConfigurationTools.SelectConfiguration(SegToolRob.To, toolRobotConfig, true);
                        }
                    }
                    else if ((i > 0) && (_MoveToSpeed != 4))
                    {
                        updatei++;
                        if (updatei > _UpdateGraphicLimit)
                        {
                            updatei = 0;
                            GraphicControl.UpdateAll();
                            Thread.Sleep(_IncrWaitTime);
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                }
                else
                    return 2; // Error
            }

            return 0;
        }

        /// <summary>
        /// Steps both robots linearly or circularly: the object robot with false as MoveToIndex's
        /// second argument, the tool robot with true. It returns 0, 1 or 2.
        /// </summary>
        private int MultiRobCircLin_CircLinMove(RsTask TaskObjRob, PathSegment SegObjRobot,
                                             RsTask TaskToolRob, PathSegment SegToolRob)
        {
            LinCircMove objRobLinCircMove = new LinCircMove(SegObjRobot, _MaxDistPos, _MaxDistOri, _MaxLinIncrements, _MaxJointIncrements);
            LinCircMove toolRobLinCircMove = new LinCircMove(SegToolRob, _MaxDistPos, _MaxDistOri, _MaxLinIncrements, _MaxJointIncrements);

            // The counts are equalised before validity is checked, so an invalid segment still
            // ends the move with 2 before anything moves.
            if (objRobLinCircMove.IpmCount < toolRobLinCircMove.IpmCount) // Get max one
                objRobLinCircMove.IpmCount = toolRobLinCircMove.IpmCount;
            else
                toolRobLinCircMove.IpmCount = objRobLinCircMove.IpmCount;

            if (objRobLinCircMove.ValidSegment && toolRobLinCircMove.ValidSegment)
            {
                bool Msc_ok = false;
                int updatei = 0;
                for (int i = 0; i < objRobLinCircMove.IpmCount; i++)
                {
                    if (objRobLinCircMove.MoveToIndex(i, false))
                    {
                        if (toolRobLinCircMove.MoveToIndex(i, true))
                        {
                            // The same one-time axis 5 warning as in the joint-linear helper,
                            // based only on the tool robot.
                            double[] aux = TaskToolRob.Mechanism.GetJointValues();
                            if ((Msc_ok == false) && ((System.Math.Abs(aux[4])) < AppSettings.Global.MoveToSettings.LimitSingularityCheck_Axis5))
                            {
                                Msc_ok = true;
                                MainClass.OutputLog(LogMessageSeverity.Warning, TaskToolRob.Name + ": " + SegToolRob.To.ItemName + ".", " Axis 5 close to singulariity during move.");
                            }
                            // Each robot's via point is recorded separately, on the step where
                            // that robot's interpolator reports it is at its circular point.
                            if (objRobLinCircMove.AtCircPoint) // Circular update config (since joints change)
                            {
                                ConfigurationData config = TaskObjRob.Mechanism.GetConfiguration();
                                SegObjRobot.Circ.JointValues = TaskObjRob.Mechanism.GetJointValues();
                                new RobotConfigurationTools.SelectConfiguration(SegObjRobot.Circ, config, true);
                                SegObjRobot.Circ.ShowProgPointer = true;
                            }
                            if (toolRobLinCircMove.AtCircPoint) // Circular update config (since joints change)
                            {
                                ConfigurationData configs = TaskToolRob.Mechanism.GetConfiguration();
                                SegToolRob.Circ.JointValues = TaskToolRob.Mechanism.GetJointValues();
                                new RobotConfigurationTools.SelectConfiguration(SegToolRob.Circ, configs, true);
                                SegToolRob.Circ.ShowProgPointer = true;
                            }

                            if (Support.AppSettings.StopOperation)
                                return 1;

                            // On the last step, both end items always get their joint values and
                            // configuration stored, with no check for a target, unlike the joint
                            // helpers.
                            if (i == (objRobLinCircMove.IpmCount - 1))
                            {
                                ConfigurationData config = TaskObjRob.Mechanism.GetConfiguration();
                                SegObjRobot.To.JointValues = TaskObjRob.Mechanism.GetJointValues();
                                new RobotConfigurationTools.SelectConfiguration(SegObjRobot.To, config, true);
                                SegObjRobot.To.ShowProgPointer = true;

                                ConfigurationData configs = TaskToolRob.Mechanism.GetConfiguration();
                                SegToolRob.To.JointValues = TaskToolRob.Mechanism.GetJointValues();
                                new RobotConfigurationTools.SelectConfiguration(SegToolRob.To, configs, true);
                                SegToolRob.To.ShowProgPointer = true;
                            }
                            else if ((i > 0) && (_MoveToSpeed != 4))
                            {
                                updatei++;
                                if (updatei > _UpdateGraphicLimit)
                                {
                                    updatei = 0;
                                    GraphicControl.UpdateAll();
                                    Thread.Sleep(_IncrWaitTime);
                                    System.Windows.Forms.Application.DoEvents();
                                }
                            }
                        }
                        else
                            return 2; // Error
                    }
                    else
                        return 2; // Error
                }
                return 0;
            }
            return 2; // Error. 
        }

        /// <summary>
        /// Moves a single robot by joint interpolation from the segment start to its end. It
        /// returns 0, 1 or 2, and exceptions propagate to PerformOperation.
        /// </summary>
        private int SingleRobJointMove(RsTask Task, PathSegment SegToolRob)
        {
            LgTask objRob = new LgTask(Task); // For Joint.

            // Invalid interpolation data fails before any step is taken.
            JointMove toolRobJointMove = new JointMove(SegToolRob, _MaxDistOri, false, _MaxJointIncrements);

            if (!toolRobJointMove.DataValid)
                return 2; // Error

            int updatei = 0;
            for (int i = 0; i < toolRobJointMove.Count; i++)
            {
                if (toolRobJointMove.JumpToIndex(i))
                {
                    // On the last index the pointer is shown, and for an item with a target the
                    // reached joint values and configuration are recorded.
                    if (i == (toolRobJointMove.Count - 1))
                    {
                        SegToolRob.To.ShowProgPointer = true;
                        if (SegToolRob.To.HasTarget)
                        {
                            ConfigurationData config = Task.Mechanism.GetConfiguration();
                            SegToolRob.To.JointValues = Task.Mechanism.GetJointValues();
                            new RobotConfigurationTools.SelectConfiguration(SegToolRob.To, config, true);
                        }
                    }
                    else
                    {
                        if (Support.AppSettings.StopOperation)
                            return 1;
                        if ((i > 0) && (_MoveToSpeed != 4))
                        {
                            updatei++;
                            if (updatei > _UpdateGraphicLimit)
                            {
                                updatei = 0;
                                GraphicControl.UpdateAll();
                                Thread.Sleep(_IncrWaitTime);
                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                    }
                }
                else
                    return 2; // Error
            }
            return 0;
        }

        /// <summary>
        /// Moves a single robot linearly or circularly through the interpolation points. Via and
        /// end items are recorded when reached, and one warning is logged per move near axis 5
        /// singularity.
        /// </summary>
        private int SingleRobCircLinMove(RsTask Task, PathSegment SegToolRob)
        {
            LinCircMove toolRobLinCircMove = new LinCircMove(SegToolRob, _MaxDistPos, _MaxDistOri,
                _MaxLinIncrements, _MaxJointIncrements);
            if (toolRobLinCircMove.ValidSegment)
            {
                bool Msc_ok = false;
                int updatei = 0;
                for (int i = 0; i < toolRobLinCircMove.IpmCount; i++)
                {
                    // MoveToIndex's second argument is true when the item names a workpiece unit
                    // or the view reported its base frame moved.
                    if (toolRobLinCircMove.MoveToIndex(i, ((SegToolRob.To.SyncMoveData.UfMechUnitName != String.Empty) | this._ToolRobotBaseFrameMoved)))
                    {
                        double[] aux = Task.Mechanism.GetJointValues();
                        if ((Msc_ok == false) && ((System.Math.Abs(aux[4])) < AppSettings.Global.MoveToSettings.LimitSingularityCheck_Axis5))
                        {
                            Msc_ok = true;
                            MainClass.OutputLog(LogMessageSeverity.Warning, Task.Name + ": " + SegToolRob.To.ItemName + ".", " Axis 5 close to singulariity during move.");
                        }

                        if (toolRobLinCircMove.AtCircPoint) // Circular update config (since joints change)
                        {
                            ConfigurationData config = Task.Mechanism.GetConfiguration();
                            SegToolRob.Circ.JointValues = Task.Mechanism.GetJointValues();
                            new RobotConfigurationTools.SelectConfiguration(SegToolRob.Circ, config, true);
                            SegToolRob.Circ.ShowProgPointer = true;
                        }

                        // The final step always records joint values and configuration on the end
                        // item, and shows its pointer.
                        if (i == (toolRobLinCircMove.IpmCount - 1))
                        {
                            SegToolRob.To.ShowProgPointer = true;
                            ConfigurationData config = Task.Mechanism.GetConfiguration();
                            SegToolRob.To.JointValues = Task.Mechanism.GetJointValues();
                            new RobotConfigurationTools.SelectConfiguration(SegToolRob.To, config, true);
                        }
                        else
                        {
                            // The stop flag is checked only on steps before the last, so a reached
                            // end point is always recorded.
                            if (Support.AppSettings.StopOperation)
                                return 1;
                            if ((i > 0) && (_MoveToSpeed != 4))
                            {
                                updatei++;
                                if (updatei > _UpdateGraphicLimit)
                                {
                                    updatei = 0;
                                    GraphicControl.UpdateAll();
                                    Thread.Sleep(_IncrWaitTime);
                                    System.Windows.Forms.Application.DoEvents();
                                }
                            }
                        }
                    }
                    else
                        return 2; // Error

                }
                return 0;
            }
            else
                return 2; // Error             
        }


        /// <summary>
        /// Is the item reachable.
        /// If configstatus is unchecked then check it.
        /// If configstatus is invalid then return false.
        /// </summary>
        /// <param name="Item"></param>
        private bool Reachable(PathItem Item, bool FirstItem)
        {
            // A status equal to the value cast from -1 fails at once, with no further check.
            if (Item.ConfigurationStatus == (ConfigurationStatus)(-1))
                return false;

            // A status equal to the value cast from 0 gets checked. If the item names a workpiece
            // unit, that robot is first moved to the item's pose, so the check uses the matching
            // base pose.
            if (Item.ConfigurationStatus == (ConfigurationStatus)0)
            {
                if (Item.SyncMoveData.UfMechUnitName != string.Empty)
                {
                    // For MultiRob, objrob and toolrob must be at the same base pose for rec.
                    // Actually, the down stream item must have the same base as the item jumped too.
                    JumpTo tmp = new JumpTo(this._ItemLists);
                    if (!tmp.MoveObject(Item.Index))
                        return false;
                }

                // The first target or Joint target must be rec'ed (this also calc config).
                if (FirstItem | (Item.MotionType == (int)PathItemMotionType.Joint))
                {
                    // First items and joint items get a configuration search that records the
                    // item. The item is reachable when the search finds any solution.
                    RobotConfigurationTools.SelectConfiguration rec = new RobotConfigurationTools.SelectConfiguration(Item, true, true);
                    return rec.HasSolutions;
                }
                else if (Item.CanReach())
                    return true;
                else // Not reachable - do rec
                {
                    // A linear or circular item that CanReach rejects still gets the search run,
                    // which records configuration data, but the result is always false.
                    RobotConfigurationTools.SelectConfiguration rec = new RobotConfigurationTools.SelectConfiguration(Item, true, true);
                    return false;
                }
            }
            else
            {
                // For any other status, non-first items are accepted without a check. A first item
                // is jumped to only when it does not hold exactly 6 joint values; otherwise only
                // its pointer is shown.
                bool ok = true;
                if (FirstItem)
                {
                    // Rec first item without checking if reachable or not.
                    if (Item.JointValues.Length != 6)
                    {
                        // A workpiece-linked item is jumped to through the list-level JumpTo by
                        // index, so both robots move. Any other item jumps on its own.
                        if (Item.SyncMoveData.UfMechUnitName != string.Empty)
                        {
                            // For MultiRob, objrob and toolrob must be at the same base pose for rec.
                            // Actually, the down stream item must have the same base as the item jumped too.
                            JumpTo tmp = new JumpTo(this._ItemLists);
                            ok = tmp.JumpToIndex(Item.Index);
                        }
                        else
                            ok = Item.JumpTo(false);
                    }
                    Item.ShowProgPointer = true; // render it
                }

                return ok;
            }
        }

        /// <summary>
        /// Fills seglist with one interpolation matrix for each motion segment of a procedure,
        /// using the global matrices of the targets. The first move instruction only sets the
        /// starting target. Each later MoveL or MoveJ adds a segment from the previous to-point to
        /// its own. Each MoveC adds a segment through its circular point. For example, MoveJ p1,
        /// MoveL p2, MoveC c3 p4 gives two segments: p1 to p2, and p2 through c3 to p4.
        /// </summary>
        private void Path2SegmentList(RsPathProcedure pp, double max_dist_pos, double max_dist_ori, ref CMM_SegmentList seglist)
        {
            // The list is emptied first, so a failed build leaves only the segments added before
            // the exception.
            seglist.Clear();
            RsTask rep = pp.Parent as RsTask;
            RsTarget target_old = null;

            // Only instructions whose type display name is RsMoveInstruction are used; all other
            // instructions are skipped without changing the previous target.
            foreach (RsInstruction current in pp.Instructions)
            {
                CKT_IPOMatrix IPOM = null;
                if (current.TypeDisplayName.CompareTo("RsMoveInstruction") == 0)
                {
                    RsTarget[] toPoint = null;
                    RsTarget[] cirPoint = null;

                    foreach (RsInstructionArgument arg in current.InstructionArguments)
                    {
                        if (arg.Name.CompareTo("ToPoint") == 0)
                        {
                            if (!String.IsNullOrEmpty(arg.Value))
                            {
                                // Only the first target found for the named robtarget is used
                                // below.
                                toPoint = rep.FindTargetsByRobTarget(arg.Value);
                            }
                        }
                        else if (arg.Name.CompareTo("CirPoint") == 0)
                        {
                            if (!String.IsNullOrEmpty(arg.Value))
                            {
                                cirPoint = rep.FindTargetsByRobTarget(arg.Value);
                            }
                        }
                    }
                    // A move instruction without a usable to-point stops the build with an
                    // exception that names the instruction.
                    if (toPoint == null) throw new ApplicationException(_name +
                        "Can't find 'ToPoint': " + current.Name);
                    if (toPoint.Length < 1) throw new ApplicationException(_name +
                        "FindTargetsByRobTarget.Length<1 : " + current.Name);


                    if (target_old == null)
                    {
                        target_old = toPoint[0];
                    }
                    else
                    {
                        #region MoveC
                        // A MoveC also needs its circular point, or it throws.
                        if (current.Name.CompareTo("MoveC") == 0)
                        {
                            if (cirPoint == null) throw new ApplicationException(_name +
                                "Can't find 'CirPoint': " + current.Name);
                            if (cirPoint.Length < 1) throw new ApplicationException(_name +
                                "FindTargetsByRobTarget.Length<1: " + current.Name);
                            IPOM = new CKT_IPOMatrix(target_old.Transform.GlobalMatrix,
                                cirPoint[0].Transform.GlobalMatrix, toPoint[0].Transform.GlobalMatrix,
                                max_dist_pos, max_dist_ori);
                        }
                        #endregion
                        #region MoveJ and MoveL
                        else if ((current.Name.CompareTo("MoveL") == 0) || (current.Name.CompareTo("MoveJ") == 0))
                        {
                            IPOM = new CKT_IPOMatrix(target_old.Transform.GlobalMatrix,
                                       toPoint[0].Transform.GlobalMatrix,
                                max_dist_pos, max_dist_ori);
                        }
                        #endregion

                        // A move instruction named anything other than MoveC, MoveL or MoveJ
                        // leaves IPOM null and stops the build.
                        if (IPOM == null) throw new ApplicationException(_name +
                            "Strange: m_ipom == null");

                        seglist.Add(IPOM);
                        // Each segment's end becomes the next segment's start, so segments join
                        // end to end.
                        target_old = toPoint[0];
                    }
                }
            }
            // One move instruction gives no segment, so at least two are required.
            if (seglist.Count <= 0) throw new ApplicationException(_name +
                "A path must have a least 2 motion instructions !");
        }

        /// <summary>
        /// Typed collection of interpolation matrices kept in the base class's InnerList. Add and
        /// Clear are internal, while outside code gets only the indexer and the base collection's
        /// read access.
        /// </summary>
        private class CMM_SegmentList : ReadOnlyCollectionBase
        {
            internal CMM_SegmentList() { InnerList.Clear(); }

            public CKT_IPOMatrix this[int index]
            {
                // The cast always succeeds, because Add accepts only CKT_IPOMatrix instances.
                get { return ((CKT_IPOMatrix)InnerList[index]); }
            }

            internal void Add(CKT_IPOMatrix segment)
            {
                InnerList.Add(segment);
            }

            internal void Clear()
            {
                InnerList.Clear();
            }
        }
    }
}
