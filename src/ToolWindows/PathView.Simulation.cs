/*
 * Runs the path view's robot operations on the UI thread: checking whether the selected path items
 * can be reached, jumping or moving the robot to them, and simulating every task that has an open
 * view. Each operation opens a named undo step, rolls it back and logs the failure on an
 * exception, ends the step in finally, and then calls UpdateToolBar(false). Between items,
 * Application.DoEvents and short sleeps keep the window painting, and AppSettings.StopOperation is
 * polled so the stop button can break a loop. Starting a simulation is split across
 * DoOperationSimulateOpenPaths, Simulator_StateChanged and _StartSimulationTimer_Tick. They share
 * _RetrySimulationStart, _RetrySimulationNextTick and undoNameLastSimulation, which keep the undo
 * step open until the simulation returns to Ready and restart it once if it stops soon after it
 * first runs.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.Operations;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using MachiningPP.Common;


namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    public partial class PathView : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Walks the selected index range of the active view and, for each item that is selected or
        /// marked, jumps to it and computes all its robot configurations. Items with at least one
        /// solution get the program pointer shown. The loop stops at the first synchronized item
        /// that cannot be moved to, or when the stop button is pressed. In that case that item
        /// becomes the active one, and the target data views are not refreshed.
        /// </summary>
        void DoOperationCheckReach()
        {
            if (ItemLists.ActiveView == null)
            { // Just to be sure
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Check reachability", ResManager.GetString("_FAILED")); 
                return;
            }

            // The range runs from min to max inclusive. Items inside it that are neither selected
            // nor marked are skipped below, so a selection with gaps is handled by filtering
            // inside the loop.
            int vIndxMin = ItemLists.ActiveView.SelectedIndexMin;
            int vIndxMax = ItemLists.ActiveView.SelectedIndexMax;
            string vUndoName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Check reachability", ItemLists.ActiveView.SelectedRangeAsText);

            // The whole loop runs inside one undo step, so an exception from any item rolls back
            // the step as a single unit.
            MainClass.UndoStepStart(vUndoName, false);
            try
            {
                // A value of -1 means the loop covered the whole range. Any other value is the
                // index where it stopped, and it is used after the loop to set the active item.
                int failedItemIndex = -1;
                for (int indx = vIndxMin; indx <= vIndxMax; indx++)
                {
                    if (AppSettings.StopOperation)
                    { // Stop button has been pressed, stop the operation
                        // Recording the current index sends a stop down the same path as a
                        // failure: the program pointer is cleared and this item becomes active.
                        failedItemIndex = indx;
                        break;
                    }
                    // DoEvents runs later in each pass, and the view can be closed during it, so
                    // the view is checked again on every pass. Using continue lets the loop run
                    // out without indexing into a missing view.
                    if (ItemLists == null || ItemLists.ActiveView == null) continue;
                    // The cast requires every control in ItemList to be a PathItem, indexed the
                    // same way as the selection range.
                    PathItem pathItem = (PathItem)ItemLists.ActiveView.ItemList.Controls[indx];
                    if (pathItem != null && (pathItem.Selected || pathItem.Marked))
                    {
                        // JumpTo(true) is tried first. Configurations are computed only when the
                        // jump succeeds and the item has a target.
                        if (pathItem.JumpTo(true))
                        {
                            if (pathItem.HasTarget)
                            {
                                // A non-empty UfMechUnitName marks a synchronized move. All lists
                                // must then be moved together through a JumpTo object before
                                // configurations are computed.
                                if (pathItem.SyncMoveData.UfMechUnitName != string.Empty)
                                { // Synchronised movements. Must jump ALL movements on ALL PART LISTS in this Position/Instruction.
                                    JumpTo jumpToObject = new JumpTo(ItemLists);
                                    if (jumpToObject.MoveObject(pathItem.Index))
                                    { // It was sucessful in jumping to the point. This point is reachable
                                        SelectConfiguration selConfig = new SelectConfiguration(pathItem, true, true); // calculate all configs
                                        // The pointer is shown only when at least one
                                        // configuration exists. A target that can be reached but
                                        // has no solution leaves the pointer hidden and does not
                                        // stop the loop.
                                        if (selConfig.HasSolutions) pathItem.ShowProgPointer = true;
                                    }
                                    else
                                    { // This is where the robot could not even move to the target
                                        // The failure is reported against this index with its
                                        // reason text. The loop then ends at this first
                                        // synchronized item that could not be moved.
                                        UserMessage vUserMsg = new UserMessage(ItemLists.ActiveView, indx, UserMessage.eType.CheckReachFailed, "Not able to move the object");
                                        failedItemIndex = indx;
                                        break;
                                    }
                                }
                                else
                                { // NOT Synchronised movements
                                    SelectConfiguration selConfig = new SelectConfiguration(pathItem, true, true); // calculate all configs
                                    if (selConfig.HasSolutions) pathItem.ShowProgPointer = true;
                                }
                            }
                        }
                        else
                        {
                            // A failed jump marks the target as unreachable (-1, as SelectConfiguration
                            // does) and hides the pointer, but it does not end the check. Only a
                            // failed synchronized move or the stop button breaks the loop.
                            if (pathItem.LgTarget != null) pathItem.LgTarget.SetConfigurationStatus((ConfigurationStatus)(-1));
                            pathItem.ShowProgPointer = false;
                        }
                        // After each checked item the view scrolls to the pointer and the graphics
                        // redraw. DoEvents lets the window paint and the stop button be clicked
                        // while the loop still holds the UI thread.
                        if (ItemLists != null && ItemLists.ActiveView != null) ItemLists.ActiveView.ProgPointerEnsureVisible();
                        if (GraphicControl.ActiveGraphicControl != null) GraphicControl.ActiveGraphicControl.Update();
                        System.Windows.Forms.Application.DoEvents();
                        // The 10 ms pause is skipped after the last selected index, so checking a
                        // single item adds no delay. SelectedIndexMax is read again here, after
                        // DoEvents, instead of reusing vIndxMax.
                        if (ItemLists != null && ItemLists.ActiveView != null && indx < ItemLists.ActiveView.SelectedIndexMax) { Thread.Sleep(10); }
                    }
                }
                if (failedItemIndex != -1)
                {
                    // On a stop or failure the pointer is cleared and the stopping item becomes
                    // active, so the user sees where the check ended.
                    _StopButtonActive = false;
                    if (ItemLists != null && ItemLists.ActiveView != null)
                    {
                        ItemLists.ActiveView.ClearProgPointer();
                        ItemLists.ActiveView.ActiveIndex = failedItemIndex;
                    }
                }
                else
                {
                    pvUpdateTargetDataViews();
                }

                // Success is logged whenever no exception escapes, including after a stop or an
                // unreachable item. Only an exception leads to the rollback and failure log below.
                MainClass.OutputLog(LogMessageSeverity.Information, vUndoName, ResManager.GetString("_SUCCEED") );
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, vUndoName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                // UndoStepEnd runs on every path, including after a rollback, so each
                // UndoStepStart above is paired with one end. The toolbar is then refreshed with
                // false, whereas the simulation restart passes true.
                MainClass.UndoStepEnd();
                UpdateToolBar(false);
            }
        }

        /// <summary>
        /// Hands the whole selection to a JumpTo object, which jumps at the speed chosen in
        /// m_MoveToSpeed, and turns its result code into UI feedback. Only FakeData creates a user
        /// message. Both failure codes clear the pointer and make the failing item active. Nothing
        /// leaves everything as it was. Success refreshes the item list and target data views
        /// unless the stop button was pressed.
        /// </summary>
        void DoOperationJumpToSelectedItems()
        {
            if (ItemLists.ActiveView == null)
            { // Just to be sure
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Jump to", ResManager.GetString("_FAILED"));
                return;
            }
            JumpTo vJumpTo = new JumpTo(ItemLists);
            string vUndoName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Jump to", ItemLists.ActiveView.SelectedRangeAsText);
            MainClass.UndoStepStart(vUndoName, false);

            try
            {
                // The raw selected index of the speed box is passed, so its item order must match
                // the speeds JumpTo works with.
                switch (vJumpTo.PerformOperation(m_MoveToSpeed.SelectedIndex, true))
                {
                    case JumpTo.eReturn.FakeData: // Failed, no target data
                        UserMessage vUserMsg = new UserMessage(ItemLists.ActiveView, vJumpTo.ItemIndex, UserMessage.eType.JumpToFailed, vJumpTo.ErrorMessage);
                        _StopButtonActive = false;
                        // The message and the flag reset happen before this check, so they still
                        // run when the view has gone; only the view updates are skipped.
                        if (ItemLists == null || ItemLists.ActiveView == null) break;
                        ItemLists.ActiveView.ClearProgPointer();
                        ItemLists.ActiveView.ActiveIndex = vJumpTo.ItemIndex;
                        break;
                    case JumpTo.eReturn.ErrorJumpTo: // Failed jump, normaly locked target/D.O. or out of reach
                        _StopButtonActive = false;
                        if (ItemLists == null || ItemLists.ActiveView == null) break;
                        ItemLists.ActiveView.ClearProgPointer();
                        ItemLists.ActiveView.ActiveIndex = vJumpTo.ItemIndex;
                        break;
                    case JumpTo.eReturn.Nothing: // Nothing to be done, no movement or DO.
                        break;
                    case JumpTo.eReturn.Succeed: // Succeed
                    // Because default shares the success branch, any result code not listed above
                    // is treated as a success.
                    default:
                        if (AppSettings.StopOperation)
                        { // Stop button has been pressed, stop the operation
                            _StopButtonActive = false;
                            if (ItemLists != null && ItemLists.ActiveView != null)
                            {
                                ItemLists.ActiveView.ClearProgPointer();
                                ItemLists.ActiveView.ActiveIndex = vJumpTo.ItemIndex;
                            }
                        }
                        else
                        {
                            // Refreshing starts one row above the first selected index. A
                            // selection starting at 5 refreshes from 4, and one starting at 0
                            // passes -1. The target data views are updated only when
                            // RefreshItemList returns true.
                            int vNewIndxMin = ItemLists.ActiveView.SelectedIndexMin;
                            if (ItemLists.ActiveView.RefreshItemList(vNewIndxMin - 1, false))
                            {
                                pvUpdateTargetDataViews();
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, vUndoName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
                UpdateToolBar(false);
            }
        }

        /// <summary>
        /// Follows the jump-to pattern, but moves the robot along the selected range through a
        /// MoveTo object built with the chosen speed. Only ErrorMoveTo creates a user message. A
        /// controller that is not in auto mode just clears the pointer and selects the failing
        /// item.
        /// </summary>
        void DoOperationMoveToSelectedRange()
        {
            if (ItemLists.ActiveView == null)
            { // Just to be sure
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Move to", ResManager.GetString("_FAILED"));
                return;
            }

            string vUndoName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Move to", ItemLists.ActiveView.SelectedRangeAsText);
            try
            {
                MoveTo vMoveTo = new MoveTo(ItemLists, m_MoveToSpeed.SelectedIndex);
                MainClass.UndoStepStart(vUndoName, false);
                switch (vMoveTo.PerformOperation())
                {
                    case  MoveTo.eReturn.ErrorMoveTo: // Failed, something related to Movet To failed (Plnt, WObj data or slot)
                        _StopButtonActive = false;
                        if (ItemLists == null || ItemLists.ActiveView == null) break;
                        ItemLists.ActiveView.ClearProgPointer();
                        ItemLists.ActiveView.ActiveIndex = vMoveTo.ItemIndex;
                        // Unlike jump-to, the message here is created after the null check, so it
                        // is skipped when the view is gone.
                        UserMessage vUserMsg = new UserMessage(ItemLists.ActiveView, vMoveTo.ItemIndex, UserMessage.eType.MoveToFailed, vMoveTo.ErrorMessage);
                        break;
                    case  MoveTo.eReturn.ErrorControllerState: // Failed, the controller not in auto mode
                        _StopButtonActive = false;
                        if (ItemLists == null || ItemLists.ActiveView == null) break;
                        ItemLists.ActiveView.ClearProgPointer();
                        ItemLists.ActiveView.ActiveIndex = vMoveTo.ItemIndex;
                        break;
                    case MoveTo.eReturn.Nothing: // Nothing to be done, no movement
                        break;
                    case MoveTo.eReturn.Succeed: // Succeed
                    default:
                        if (AppSettings.StopOperation)
                        { // Stop button has been pressed, stop the operation
                            _StopButtonActive = false;
                            if (ItemLists != null && ItemLists.ActiveView != null)
                            {
                                ItemLists.ActiveView.ClearProgPointer();
                                ItemLists.ActiveView.ActiveIndex = vMoveTo.ItemIndex;
                            }
                        }
                        else
                        {
                            int vNewIndxMin = ItemLists.ActiveView.SelectedIndexMin;
                            // As in jump-to, the list is refreshed from one row above the first
                            // selected index, and the data views are updated only if that refresh
                            // succeeds.
                            if (ItemLists.ActiveView.RefreshItemList(vNewIndxMin - 1, false))
                            {
                                pvUpdateTargetDataViews();
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, vUndoName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
                UpdateToolBar(false);
            }

        }

        /// <summary>
        /// Prepares and starts a simulation of every task that has an open view on the active
        /// view's controller. It forces each station controller into auto mode, leaves only the
        /// active controller simulated and turns motors on. For each task it then either loads a
        /// temporary PpTempSim module that calls the open procedures, or disables the task and
        /// removes that module. Once Simulator.Start is reached, the undo step stays open for
        /// Simulator_StateChanged to end. On earlier exits the finally block ends it.
        /// </summary>
        void DoOperationSimulateOpenPaths()
        {
            // This flag is set only after Simulator.Start has been called. The finally block reads
            // it to decide whether cleanup happens here or is left to the StateChanged handler.
            bool _StopLoopAfterfirstStart = false;
            // Removing the handler first, which does nothing if it is not attached, keeps a
            // repeated run from adding it twice when it is subscribed again before Start.
            Simulator.StateChanged -= Simulator_StateChanged; // in case this event still triggers from earlier events
            Station station = (Station)Project.ActiveProject;

            ThreadedProgressPane.StartProgressBar();

            // The simulated objects are copied before the loop below changes that collection, so
            // "already simulated" reflects the state on entry.
            ArrayList aAlreadySimObject = new ArrayList();
            foreach (object robObj in Simulator.ActiveConfiguration.SimulatedObjects.ToArray())
            {
                aAlreadySimObject.Add(robObj);
            }

            for (int i = 0; i < station.Irc5Controllers.Count; i++)
            { // Check each controller
                RsIrc5Controller controller = station.Irc5Controllers[i];
                PpRsControllerInfo aRsControllerInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(controller);
                // Every controller in the station is forced into auto mode, not only the one being
                // simulated. If any of them fails, the operation is abandoned before an undo step
                // is started.
                if (aRsControllerInfo.ForceControllerToAutoMode())
                {
                    // Only the controller whose index matches the active view's ControllerIndex is
                    // simulated. It is added unless already present, and every other station
                    // controller is removed if present.
                    bool aControllerToSimulate = aRsControllerInfo.ControllerIndex == ItemLists.ActiveView.ControllerIndex;
                    bool aAlreadySimulated = aAlreadySimObject.Contains(controller);
                    if (aControllerToSimulate && !aAlreadySimulated)
                    { // Turn these controllers on simulation
                        Simulator.ActiveConfiguration.SimulatedObjects.Add(controller);
                    }
                    else if (!aControllerToSimulate)
                    { // Turn OFF simulation for the others
                        if (aAlreadySimulated)
                        {
                            Simulator.ActiveConfiguration.SimulatedObjects.Remove(controller);
                        }
                    }
                }
                else
                { // Failed to set controller in Auto mode, can not simulate
                    MainClass.OutputLog(LogMessageSeverity.Error, aRsControllerInfo.ShortName, "Not able to set Controller to Auto Mode.");
                    ThreadedProgressPane.StopProgressBar();
                    UpdateToolBar(false);
                    return;
                }
            }

            // ControllerIndex is used here as a position in station.Irc5Controllers, and above it
            // is compared with the controller info's index, so the two numberings must agree.
            int indx = this.ItemLists.ActiveView.ControllerIndex;
            PpRsControllerInfo vRsControllerInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(station.Irc5Controllers[indx]);
            if (vRsControllerInfo == null)
            { // Controller not in tree, can not simulate 
                MainClass.OutputLog(LogMessageSeverity.Error, ((ProjectObject)station.Irc5Controllers[indx]).Name + ":", "Failed to find controller.");
                ThreadedProgressPane.StopProgressBar();
                UpdateToolBar(false);
                return;
            }

            // The name is stored in a field so that a timer restart can reopen the undo step under
            // the same label.
            undoNameLastSimulation = vRsControllerInfo.ShortName + ": Simulate open paths.";
            string vUndoName = undoNameLastSimulation;
            MainClass.UndoStepStart(vUndoName, true);  // True to KEEP the Undo step name

            try
            {
                // If motors cannot be switched on, the setup is skipped without a log entry, and
                // finally ends the undo step without starting the simulation.
                if (vRsControllerInfo.SetControllerState(ControllerState.MotorsOn))
                {
                    string vTasksName = string.Empty;
                    string vSyncTasks = string.Empty;
                    // vTasksName gets a name from GetTaskNamesForAllOpenViews. It is used both as
                    // the name of the persistent tasks variable and as the task list argument of
                    // WaitSyncTask.
                    ArrayList TaskNames = ItemLists.GetTaskNamesForAllOpenViews(out vTasksName);
                    string vTaskList = string.Empty;
                    // With one open task vSyncTasks stays empty. With more, a RAPID declaration is
                    // built: for tasks A and B and a name TL it reads PERS tasks
                    // TL{2}:=[["A"],["B"]].
                    if (TaskNames.Count > 1)
                    { // Build the instruction if it is a synchronized movement
                        for (int j = 0; j < TaskNames.Count; j++)
                        { // For each task
                            if (j == 0)
                            { // first task
                                vTaskList += "[\"" + (string)TaskNames[j] + "\"]";
                            }
                            else
                            { // next task
                                vTaskList += ",[\"" + (string)TaskNames[j] + "\"]";
                            }
                        }
                        vSyncTasks = "PERS tasks " + vTasksName + "{" + TaskNames.Count.ToString() + "}:=[" + vTaskList + "]";
                    }

                    for (int j = 0; j < vRsControllerInfo.TaskInfoList.Count; j++)
                    { // For each task
                        // A stop here ends the undo step and returns at once. Tasks already
                        // handled in this loop keep their new setup, and later tasks are left
                        // unchanged.
                        if (AppSettings.StopOperation)
                        { // Stop button has been pressed, stop the operation
                            UpdateToolBar(false);
                            return;
                        }
                        PpRsTaskInfo vRobotTask = vRsControllerInfo.TaskInfoList[j];
                        LgVcTask vLgVcTask = new LgVcTask(vRsControllerInfo.VirtController, vRobotTask.TaskName); //  the object to manage the controller tasks
                        // A task is simulated only if some open view shows it. That view supplies
                        // both the first motion to jump to and the list of procedures to call.
                        ItemListView vOpenView = ItemLists.FindOpenViewByTaskName(vRobotTask.TaskName); // Is this task open in any view?
                        if (vOpenView != null)
                        { // Yes, there is a view open
                            // Jumping to the first motion item puts the robot at the start of the
                            // path before simulating. A failed jump is logged but does not stop
                            // this task's setup.
                            PathItem pathItem = vOpenView.GetMotionItemByIndex(0, false, false); // Read only motion
                            if (pathItem != null)
                            {
                                if (pathItem.JumpTo(false))
                                { // Jump to first instruction/target
                                    GraphicControl.UpdateAll();
                                    System.Windows.Forms.Application.DoEvents();
                                    System.Threading.Thread.Sleep(10);
                                }
                                else MainClass.OutputLog(LogMessageSeverity.Error, vRobotTask.TaskName + ": Jump to first instruction", "failed.");
                            }
                            LgTask vLgTask = new LgTask(vRobotTask.RsData);
                            // The temporary module mPpTempSim holds one procedure, PpTempSim,
                            // which becomes the task entry point below. Its body is filled with
                            // one line per opened node.
                            ppModuleInfo infoAux = new ppModuleInfo("mPpTempSim", false, true);
                            infoAux.ProcedureInfo.ProcedureName = "PpTempSim";
                            vLgTask.SyncSetupOrServiceProcedureToVC(vOpenView.OpenedNodeList); // Sync the vc instructions with view instructions

                            // A plain list of procedure calls is used when only one task is open
                            // or the controller has no coordinated MultiMove. Otherwise the calls
                            // are wrapped between two WaitSyncTask lines.
                            if (vSyncTasks == string.Empty | !vRsControllerInfo.HasMultiMoveCoordinated)
                            {

                                // Set PpTempSim procedure as the regular instructions
                                for (int i = 0; i < vOpenView.OpenedNodeList.Count; i++)
                                {
                                    TreeNode pathNode = (TreeNode)vOpenView.OpenedNodeList[i];
                                    NodeBase vNodeBase = (NodeBase)pathNode.Tag;
                                    if (vNodeBase is NodePathProcedureSection)
                                    { // If it is the 'NodePathProcedureSection', we need to send its parent (NodePathProcedure) name
                                        infoAux.ProcedureInfo.List.Add(pathNode.Parent.Text);
                                    }
                                    else
                                    { // If it is the NodePathProcedure or any other type, just send its name
                                        infoAux.ProcedureInfo.List.Add(pathNode.Text);
                                    }
                                }
                            }
                            else
                            {
                                // Add the global syn tasks variable
                                infoAux.ModuleGenericDatas.List.Add(vSyncTasks);
                                // Add the global variables
                                infoAux.ModuleGenericDatas.List.Add("VAR syncident idPpTempStart");
                                // Both sync identifiers are declared as module data. With RAPID
                                // WaitSyncTask, every listed task waits at idPpTempStart before
                                // the first call and at idPpTempEnd after the last, so coordinated
                                // tasks start and finish together.
                                infoAux.ModuleGenericDatas.List.Add("VAR syncident idPpTempEnd");
                                infoAux.ProcedureInfo.List.Add("WaitSyncTask idPpTempStart," + vTasksName);
                                for (int i = 0; i < vOpenView.OpenedNodeList.Count; i++)
                                {
                                    TreeNode pathNode = (TreeNode)vOpenView.OpenedNodeList[i];
                                    NodeBase vNodeBase = (NodeBase)pathNode.Tag;
                                    if (vNodeBase is NodePathProcedureSection)
                                    { // If it is the 'NodePathProcedureSection', we need to send its parent (NodePathProcedure) name
                                        infoAux.ProcedureInfo.List.Add(pathNode.Parent.Text);
                                    }
                                    else
                                    { // If it is the NodePathProcedure or any other type, just send its name
                                        infoAux.ProcedureInfo.List.Add(pathNode.Text);
                                    }
                                }
                                infoAux.ProcedureInfo.List.Add("WaitSyncTask idPpTempEnd," + vTasksName);
                            }
                            // The store name joins the station and task names with an underscore:
                            // station Cell and task T1 give Cell_T1.
                            string storeName = ((ProjectObject)station).Name + "_" + ((ProjectObject)vLgTask.Task).Name;
                            // Only a module that loads successfully leads to enabling the task,
                            // setting PpTempSim as its entry point, turning on simulation and
                            // clearing the old trace. If loading fails, the task is left as it was
                            // with no log entry.
                            if (vLgVcTask.LoadTempSimProgram(storeName, infoAux))
                            {
                                vLgVcTask.SetEnable(true);
                                vLgTask.Task.EntryPoint = "PpTempSim";
                                vLgTask.Task.Simulate = true;
                                vLgTask.Task.Mechanism.ClearTrace();
                                System.Threading.Thread.Sleep(100);
                                if (GraphicControl.ActiveGraphicControl != null) GraphicControl.ActiveGraphicControl.Update();
                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                        else
                        { // No view is open for this Task
                            // A task with no open view is disabled, set not to simulate, and loses
                            // any PpTempSim module from an earlier run, so it does not move during
                            // this simulation.
                            vLgVcTask.SetEnable(false);
                            LgTask vLgTask = new LgTask(vRobotTask.RsData); // the object to manage the local Task in the  RobotStudio station
                            vLgTask.Task.Simulate = false;
                            vRsControllerInfo.RemovePpTempSimulationModule(vRobotTask.TaskIndex); ; // Remove the PPTempSim module            
                            System.Threading.Thread.Sleep(100);
                            if (GraphicControl.ActiveGraphicControl != null) GraphicControl.ActiveGraphicControl.Update();
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    // The process timer is reset so that it measures only this run.
                    Simulator.ProcessTimerEnabled = true;
                    Simulator.ResetProcessTimer();
                    // Add the handler to update the teach pendant after simmulation has ended.
                    Simulator.StateChanged += Simulator_StateChanged;
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                    // Setting _RetrySimulationStart lets the first Running state schedule one
                    // restart check. Setting _RetrySimulationNextTick to false makes that check
                    // begin at its first stage.
                    _RetrySimulationStart = true;
                    _RetrySimulationNextTick = false;
                    if (!AppSettings.StopOperation)
                    {
                        // Start is skipped if stop was pressed during setup. In that case
                        // _StopLoopAfterfirstStart stays false and the finally block does the
                        // cleanup.
                        Simulator.Start();
                        _StopLoopAfterfirstStart = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, vUndoName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                // Once the simulation has started, the progress bar, handler and undo step are
                // left for Simulator_StateChanged. On failure, an early exit or a stop, they are
                // released here and any pending retry is cancelled.
                if (!_StopLoopAfterfirstStart)
                {
                    _RetrySimulationStart = false;
                    ThreadedProgressPane.StopProgressBar();
                    Simulator.StateChanged -= Simulator_StateChanged;
                    pvUpdateTargetDataViews();
                    MainClass.UndoStepEnd();
                }
            }
        }

        /// <summary>
        /// Chooses the simulator's virtual time mode from the RobotStudio options. When AutoVTMode
        /// is on, Unmonitored is used only if the event table has entries. When it is off, FreeRun
        /// is used only if the FreeRun option is set, and Unmonitored otherwise.
        /// </summary>
        void HandleVirtualTimeMode()
        {
            bool unMonitored = false;
            bool containsEvents = Simulator.ActiveConfiguration.EventTable.EventTableEntries.Count > 0;
            // The casts require each option to return a boxed bool.
            if ((bool)Options.GetValue("RobotStudio", "VirtualTime.AutoVTMode"))
            {
                if (containsEvents)
                    unMonitored = true;
            }
            else if (!(bool)Options.GetValue("RobotStudio", "VirtualTime.FreeRun"))
            {
                unMonitored = true;
            }
            if (unMonitored)
            {
                Simulator.ActiveConfiguration.VirtualTimeMode = VirtualTimeMode.Unmonitored;
            }
            else
            {
                Simulator.ActiveConfiguration.VirtualTimeMode = VirtualTimeMode.FreeRun;
            }
        }

        /// <summary>
        /// Runs the two-stage restart check that Simulator_StateChanged schedules. The timer is
        /// stopped first so each tick is handled once. The first stage re-arms the timer for 5000
        /// ms if the simulation is already back in Ready. The second stage, if it is still Ready,
        /// starts the simulation again with the same calls as the first start and reopens the undo
        /// step under the stored name.
        /// </summary>
        private void _StartSimulationTimer_Tick(object sender, EventArgs e)
        {
            _StartSimulationTimer.Stop();
            bool startNextFlag = false;
            // Example: after a start at t=0, Running arms the 2000 ms timer. If the run has ended
            // by t=2 s, this branch re-arms for 5 s, and at about t=7 s the next branch restarts
            // it if it is still Ready. If it is Running at a tick, nothing happens and the timer
            // stays stopped.
            if (Simulator.State == SimulationState.Ready && _RetrySimulationNextTick == false)
            {//Second start command failed, but not a major error, so retry
                if (!AppSettings.StopOperation)
                {
                    _RetrySimulationNextTick = true;
                    _StartSimulationTimer.Interval = 5000;
                    _StartSimulationTimer.Start();
                }
            }
            else if (Simulator.State == SimulationState.Ready && _RetrySimulationNextTick == true && !AppSettings.StopOperation)
            {//Still not running after the retry, so start the simulation again
                MainClass.OutputLog(LogMessageSeverity.Information, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC"), ": Simulation Re-Started.");
                // The toolbar is refreshed with true here, the opposite of the value passed when
                // operations finish.
                UpdateToolBar(true);
                string vUndoName = undoNameLastSimulation;
                MainClass.UndoStepStart(vUndoName, true);  // True to KEEP the Undo step name
                try
                {
                    // The handler was removed when the state went to Ready, so it is added back
                    // below to end the new undo step when this run finishes. _RetrySimulationStart
                    // is already false, so this second run schedules no further check, and the
                    // restart happens at most once.
                    Simulator.ProcessTimerEnabled = true;
                    Simulator.ResetProcessTimer();
                    // Add the handler to update the teach pendant after simmulation has ended.
                    Simulator.StateChanged += Simulator_StateChanged;
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                    if (!AppSettings.StopOperation)
                    {
                        Simulator.Start();
                        startNextFlag = true;
                    }
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(LogMessageSeverity.Error, vUndoName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    // As with the first start, cleanup happens here only when Start was not
                    // reached.
                    if (!startNextFlag)
                    {
                        ThreadedProgressPane.StopProgressBar();
                        Simulator.StateChanged -= Simulator_StateChanged;
                        pvUpdateTargetDataViews();
                        MainClass.UndoStepEnd();
                    }
                }
            }
        }

        /// <summary>
        /// Completes what DoOperationSimulateOpenPaths started. On Running it stops the progress
        /// bar and, only for the first Running state, arms the restart check. On Ready it detaches
        /// itself, refreshes the target data views and ends the undo step left open at start. Any
        /// other state is ignored.
        /// </summary>
        private void Simulator_StateChanged(object sender, EventArgs e)
        {
            if (Simulator.State == SimulationState.Running)
            {//Simulation is running, schedule the restart check
                ThreadedProgressPane.StopProgressBar();
                // The interval is set back to 2000 ms on each Running state because the first
                // stage of the tick may have changed it to 5000 ms.
                _StartSimulationTimer.Interval = 2000;
                if (_RetrySimulationStart && !AppSettings.StopOperation)
                {
                    _StartSimulationTimer.Start();
                }
                // Clearing the flag after the first Running state means later Running states,
                // including the one caused by the restart, never re-arm the timer.
                _RetrySimulationStart = false;
            }
            else if (Simulator.State == SimulationState.Ready )
            {
                // Detaching on Ready makes the handler end the undo step only once per started
                // run, until the restart adds it again.
                Simulator.StateChanged -= Simulator_StateChanged;
                pvUpdateTargetDataViews();
                MainClass.UndoStepEnd();
            }
        }


    }
}
