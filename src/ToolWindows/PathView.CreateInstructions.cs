/*
 * Shows and hides side forms for creating a path and machining, air-move, absolute-joint and
 * action instructions in the path/target tool window, and applies what they submit to the selected
 * robot path. Each Show method reads its own _…Shown flag. When the flag is set and there is an
 * active view with a selected path item, it builds the form once or re-attaches it and makes the
 * window visible. When the flag is cleared, it detaches the form and restores the window's earlier
 * visibility. The Apply handlers make the view's task and path procedure active, insert
 * instructions beside the selected item and refresh the list. Each runs inside an undo step that
 * rolls back and logs on failure.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;

using DRAVEVIO.Robotics.RobotStudio.Stations;

using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.CreateForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
  
    /// <summary>
    /// This class represents the Dock window for the Robot Machining AddIn.
    /// </summary>
    public partial class PathView : UserControl
    {
        /// <summary>
        /// Shows or takes down the create-path form according to _CreateNewPathShown, keeping the
        /// tool window's visibility and contents in step with the form. The other Show methods
        /// below follow the same three-way pattern: take the form down when there is no active
        /// view, build or re-attach it when there is one, and detach it when the flag is cleared.
        /// </summary>
        private void ShowCreateNewPath()
        {
            // The log and undo-step name gets the task name as a prefix only when a view is
            // active. For example, a task T1 gives "T1: Show Form: Create new path", and with no
            // view it is just "Show Form: Create new path".
            string logName = "";

            if (ItemLists.ActiveView != null )
            {
                logName += ItemLists.ActiveView.TaskName + ": ";
            }
            logName += "Show Form: Create new path";

            // Even showing or hiding the form opens an undo step. The catch block rolls back and
            // the finally block always calls UndoStepEnd, so every exit leaves the step closed.
            MainClass.UndoStepStart(logName, false);


            try
            {
                // True means the form should be on screen and false means it should be taken down.
                if (this._CreateNewPathShown)
                {
                    // With no active view the form can't be bound to a task. A visible form is
                    // taken down and the tool window is hidden outright instead of being restored
                    // to its earlier state.
                    if (ItemLists.ActiveView == null)
                    {
                        if (m_CreateNewPath != null)
                        {
                            if (m_CreateNewPath.FormVisible)
                            {
                                MainClass.PathTargetViewToolWindow.Visible = false;
                                (MainClass.PathTargetViewToolWindow).Control.Controls.Clear();

                                // Both the FormVisible flag and the control's own Visible are
                                // cleared for this form. FormVisible is the flag later calls test.
                                m_CreateNewPath.FormVisible = false;
                                m_CreateNewPath.Visible = false;
                            }
                        }
                    }
                    else
                    {
                        // The single & evaluates both sides, which works here because ActiveView
                        // is already known to be non-null. A form is built only on the first show
                        // with a selected path item; later shows reuse it through the else-if
                        // branch, so the handlers below are attached once per form instance.
                        if ((m_CreateNewPath == null) & (ItemLists.ActiveView.ActivePathItem != null))
                        {
                            // The title joins two resource strings with a space, and the form
                            // opens at the pointer's current screen position.
                            m_CreateNewPath = new FormCreateNewPath(ResManager.GetString("PTH_TOOLBAR_CREATE") + " " + ResManager.GetString("PTH_TOOLBAR_CREATE_NEW_PATH"),
                                new Point(MousePosition.X, MousePosition.Y), ItemLists.ActiveView);

                            // Cancel goes to the handler shared by all the create forms. Of the
                            // forms here, only this one also reports its disposal back to the
                            // panel.
                            m_CreateNewPath.CanceledPressed += new FormCreateNewPath.FormAddNewPathEventHandler(CreateForms_CanceledPressed);
                            m_CreateNewPath.ApplyPressed += new FormCreateNewPath.FormAddNewPathEventHandler(m_CreateNewPath_ApplyPressed);
                            m_CreateNewPath.Disposed += new System.EventHandler(m_CreateNewPath_Disposed);

                            // The form is bound to the active view and the tool window before it
                            // is added, so it reflects the current task when it first appears.
                            m_CreateNewPath.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            // Hiding always clears the window's controls, so every show adds the
                            // form back as the window's content.
                            MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateNewPath);
                            MainClass.PathTargetViewToolWindow.Visible = true;
                            m_CreateNewPath.FormVisible = true;
                            m_CreateNewPath.Visible = true;

                            if (!m_CreateNewPath.Enabled) { m_CreateNewPath.Enabled = true; }
                            // Picked points are cleared on each show, so points from an earlier
                            // session don't carry into a new path.
                            m_CreateNewPath.ClearAllPickedPoints();

                        }
                        else  if ((ItemLists.ActiveView.ActivePathItem != null) && (!m_CreateNewPath.FormVisible))
                        {
                            // This branch is reached only when the form already exists and is
                            // hidden. If the form were null with an item selected, the branch
                            // above would have run. The && stops before FormVisible is read when
                            // nothing is selected, so with no selection nothing happens. Here the
                            // form is re-bound to the possibly changed active view and attached
                            // the same way as a new one.
                            m_CreateNewPath.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateNewPath);
                            MainClass.PathTargetViewToolWindow.Visible = true;
                            m_CreateNewPath.FormVisible = true;
                            m_CreateNewPath.Visible = true;

                            if (!m_CreateNewPath.Enabled) { m_CreateNewPath.Enabled = true; }
                            m_CreateNewPath.ClearAllPickedPoints();
                        }
                    }
                }
                else
                {
                    // Only a form that exists and is visible is touched, so repeated calls with
                    // the flag cleared do nothing.
                    if (m_CreateNewPath != null)
                    {
                        if (m_CreateNewPath.FormVisible)
                        {
                            // Unlike the no-view case, the window's visibility goes back to
                            // bPathTargetShownBefore instead of being forced off.
                            MainClass.PathTargetViewToolWindow.Visible = bPathTargetShownBefore;
                            MainClass.PathTargetViewToolWindow.Control.Controls.Clear();

                            // The form is deactivated before its visibility flags are cleared.
                            m_CreateNewPath.DeactivateControl();
                            m_CreateNewPath.FormVisible = false;
                            m_CreateNewPath.Visible = false;
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                // The rollback comes before the log entry, and UndoStepEnd in finally still closes
                // the step afterwards. The message is the _FAILED resource text followed by the
                // exception message.
                MainClass.UndoStepRollback();

                MainClass.OutputLog(LogMessageSeverity.Error, logName,                  
                     ResManager.GetString("_FAILED") + ex.Message);
            }

            finally
            {
                MainClass.UndoStepEnd();
            }


        }

        /// <summary>
        /// Applies the same show and hide pattern to the machining-instruction form, driven by
        /// _CreateMachiningInstShown. This form takes the active view in its constructor and
        /// signals hiding through HideForm. Only its FormVisible flag is toggled, never Visible.
        /// </summary>
        private void ShowCreateMachiningInst()
        {
            string logName = "";

            if (ItemLists.ActiveView != null)
            {
                logName += ItemLists.ActiveView.TaskName + ": ";
            }
            logName += "Show Form: Create machining instruction";

            MainClass.UndoStepStart(logName, false);


            try
            {
                if (this._CreateMachiningInstShown)
                {
                    if (ItemLists.ActiveView == null)
                    {
                        if (m_CreateMachiningInst != null)
                        {
                            // Only FormVisible is cleared here. Visible is left as it is, but the
                            // cleared tool window no longer holds the form.
                            if (m_CreateMachiningInst.FormVisible)
                            {
                                MainClass.PathTargetViewToolWindow.Visible = false;
                                (MainClass.PathTargetViewToolWindow).Control.Controls.Clear();

                                m_CreateMachiningInst.FormVisible = false;
                            }
                        }
                    }
                    else
                    {
                        // The form is built once, on the first show with a selected path item.
                        // Later shows take the else-if branch, so HideForm and ApplyPressed are
                        // attached only once per instance.
                        if ((m_CreateMachiningInst == null) & (ItemLists.ActiveView.ActivePathItem != null))
                        {
                            m_CreateMachiningInst = new FormCreateMachiningcInst(ItemLists.ActiveView,
                                ResManager.GetString("PTH_TOOLBAR_CREATE") + " " + ResManager.GetString("PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION"),
                                new Point(MousePosition.X, MousePosition.Y));

                            // HideForm is routed to the cancel handler shared with the other
                            // create forms.
                            m_CreateMachiningInst.HideForm += new FormCreateMachiningcInst.FormCreateMachiningInstEventHandler(CreateForms_CanceledPressed);
                            m_CreateMachiningInst.ApplyPressed += new FormCreateMachiningcInst.FormCreateMachiningInstEventHandler(m_CreateMachiningInst_ApplyPressed);

                            m_CreateMachiningInst.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateMachiningInst);
                            MainClass.PathTargetViewToolWindow.Visible = true;
                            m_CreateMachiningInst.FormVisible = true;

                            if (!m_CreateMachiningInst.Enabled) { m_CreateMachiningInst.Enabled = true; }

                        }
                        else if ((ItemLists.ActiveView.ActivePathItem != null) && (!m_CreateMachiningInst.FormVisible))
                        {
                            // An existing, hidden form with an item selected is re-bound to the
                            // current view and re-attached.
                            m_CreateMachiningInst.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateMachiningInst);
                            MainClass.PathTargetViewToolWindow.Visible = true;
                            m_CreateMachiningInst.FormVisible = true;
                            if (!m_CreateMachiningInst.Enabled) { m_CreateMachiningInst.Enabled = true; }
                        }
                    }
                }
                else
                {
                    if (m_CreateMachiningInst != null)
                    {
                        if (m_CreateMachiningInst.FormVisible)
                        {
                            // The window's visibility from before the form was shown is restored,
                            // rather than hidden outright as in the no-view branch.
                            MainClass.PathTargetViewToolWindow.Visible = bPathTargetShownBefore;
                            MainClass.PathTargetViewToolWindow.Control.Controls.Clear();

                            m_CreateMachiningInst.DeactivateControl();
                            m_CreateMachiningInst.FormVisible = false;
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                MainClass.UndoStepRollback();

                MainClass.OutputLog(LogMessageSeverity.Error, logName,
                     ResManager.GetString("_FAILED") + ex.Message);
            }

            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Runs when the machining form applies. It makes the view's task and the selected item's
        /// path procedure active on the station, turns a selected process end target into a via
        /// target, as the new instruction now follows it, and refreshes the list one row below the
        /// selected item.
        /// </summary>
        private void m_CreateMachiningInst_ApplyPressed(object r, EventArgs e)
        {
            // Without an active view there is no task to work on. The failure is logged under the
            // PATH_VIEW_NULL text and no undo step is opened.
            if (ItemLists.ActiveView == null)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Create machining instruction",
                       ResManager.GetString("_FAILED"));
                return;
            }

            if (ItemLists.ActiveView.ActivePathItem == null)
            { return; }

            // The selected item supplies both the path procedure and the row index the refresh is
            // based on.
            ppUserControls.PathItem selPathItem = ItemLists.ActiveView.ActivePathItem;
            int index = selPathItem.Index;

            ItemLists.ActiveView.GetConfigSetting(index);

            // The task is found through the view's controller and task indices in the active
            // station.
            Station station = (Station)Project.ActiveProject;
            DRAVEVIO.Robotics.RobotStudio.Stations.RsTask task = station.Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];

            // UserMessage builds the undo-step name from the task name and the action text, and
            // the same name is used for the log entries.
            string logName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Create machining instruction");

            MainClass.UndoStepStart(logName, false);
            
            try
            {
                // The task has to become active first, because the path procedure is assigned
                // through station.ActiveTask.
                station.ActiveTask = task;
                station.ActiveTask.ActivePathProcedure = selPathItem.PathProcedure;

                // Only an end target's role is changed; other instruction types are left as they
                // are.
                if (selPathItem.InstructionType == (int)ObjectLogic.LgTarget.e_InstructionType.ProcEnd)
                {
                    selPathItem.LgTarget.InstructionType = (int)ObjectLogic.LgTarget.e_InstructionType.ProcVia;
                }

                // The list is refreshed one past the selected item, so a selected Index of 4
                // refreshes at 5.
                index++;

                ItemLists.ActiveView.RefreshItemList(index, false);

                MainClass.OutputLog(LogMessageSeverity.Information, logName,
                    ResManager.GetString("_SUCCEED"));
            }
            catch (Exception exc)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, logName,
                   ResManager.GetString("_FAILED") + exc.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }

        }

        /// <summary>
        /// Applies the same show and hide pattern to the air-move form, driven by
        /// _CreateAirInstShown. The form gets only its title and the pointer position at
        /// construction; the active view reaches it through UpdateControl.
        /// </summary>
        private void ShowCreateAirInst()
        {
            string logName = "";

            if (ItemLists.ActiveView != null)
            {
                logName += ItemLists.ActiveView.TaskName + ": ";
            }
            logName += "Show Form: Create air instruction";

            MainClass.UndoStepStart(logName, false);

            try
            {
                if (this._CreateAirInstShown)
                {
                    if (ItemLists.ActiveView == null)
                    {
                        if (m_CreateAirInst != null)
                        {
                            if (m_CreateAirInst.FormVisible)
                            {
                                MainClass.PathTargetViewToolWindow.Visible = false;
                                (MainClass.PathTargetViewToolWindow).Control.Controls.Clear();

                                m_CreateAirInst.FormVisible = false;
                            }
                        }
                    }
                    else
                    {
                        // The form is built only on the first show with a selection, so its
                        // HideForm and ApplyPressed handlers are attached once.
                        if ((m_CreateAirInst == null) & (ItemLists.ActiveView.ActivePathItem != null))
                        {
                            m_CreateAirInst = new FormCreateAirInst(ResManager.GetString("PTH_TOOLBAR_CREATE") + " " + ResManager.GetString("PTH_TOOLBAR_CREATE_AIR_INSTRUCTION"),
                                new Point(MousePosition.X, MousePosition.Y));

                            // HideForm shares the cancel handler used by all the create forms.
                            m_CreateAirInst.HideForm += new FormCreateAirInst.FormCreateAirInstEventHandler(CreateForms_CanceledPressed);
                            m_CreateAirInst.ApplyPressed += new FormCreateAirInst.FormCreateAirInstEventHandler(m_CreateAirInst_ApplyPressed);

                            m_CreateAirInst.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateAirInst);
                            MainClass.PathTargetViewToolWindow.Visible = true;
                            m_CreateAirInst.FormVisible = true;

                            if (!m_CreateAirInst.Enabled) { m_CreateAirInst.Enabled = true; }
                        }
                        else if ((ItemLists.ActiveView.ActivePathItem != null) && (!m_CreateAirInst.FormVisible))
                        {
                            // An existing, hidden form is re-bound to the current view and
                            // re-attached.
                            m_CreateAirInst.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateAirInst);
                            MainClass.PathTargetViewToolWindow.Visible = true;
                            m_CreateAirInst.FormVisible = true;

                            if (!m_CreateAirInst.Enabled) { m_CreateAirInst.Enabled = true; }
                        }
                    }
                }
                else
                {
                    if (m_CreateAirInst != null)
                    {
                        if (m_CreateAirInst.FormVisible)
                        {
                            // The window's earlier visibility is restored, and the form is then
                            // deactivated and flagged hidden.
                            MainClass.PathTargetViewToolWindow.Visible = bPathTargetShownBefore;
                            MainClass.PathTargetViewToolWindow.Control.Controls.Clear();

                            m_CreateAirInst.DeactivateControl();
                            m_CreateAirInst.FormVisible = false;
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                MainClass.UndoStepRollback();

                MainClass.OutputLog(LogMessageSeverity.Error, logName,
                     ResManager.GetString("_FAILED") + ex.Message);
            }

            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Inserts an air move next to the selected path item. For a MoveHome item the procedure's
        /// first instruction is the reference, and a copy of it is added for the duration of the
        /// insert. The view supplies the robot configuration for the target row, and the index left
        /// by CreateAirMove drives the list refresh.
        /// </summary>
        private void m_CreateAirInst_ApplyPressed(object r, EventArgs e)
        {
            // With a view but no selected item, the handler returns silently before any undo step
            // opens. With no view at all, it falls through to the error log below.
            if (ItemLists.ActiveView != null && ItemLists.ActiveView.ActivePathItem == null)
            { return; }

            // Records whether a copy was added, so that the matching removal runs only in that
            // case.
            bool addedNewMoveInst = false;

            if (ItemLists.ActiveView == null)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Create air instruction",
                       ResManager.GetString("_FAILED"));
                return;
            }

            ppUserControls.PathItem selPathItem = ItemLists.ActiveView.ActivePathItem;
            int index = selPathItem.Index;
            
            Station station = (Station)Project.ActiveProject;
            // The task is found through the view's controller and task indices on the active
            // station.
            DRAVEVIO.Robotics.RobotStudio.Stations.RsTask task = station.Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];

            string logName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Create air instruction");

            MainClass.UndoStepStart(logName, false);

            try
            {
                // The task has to become active before its path procedure is set, because every
                // instruction access below goes through station.ActiveTask.ActivePathProcedure.
                station.ActiveTask = task;
                station.ActiveTask.ActivePathProcedure = selPathItem.PathProcedure;

                RsInstruction rsInstruction;


                // Add earlier the move instruction to the station,
                if (selPathItem.ItemType == (int)PathItem.eType.PathDivider)
                {
                    // When instructions exist, the first one becomes the reference, and a copy of
                    // it is added using that first instruction as the reference argument.
                    if (station.ActiveTask.ActivePathProcedure.Instructions.Count > 0)
                    {
                        rsInstruction = station.ActiveTask.ActivePathProcedure.Instructions[0];

                        RsInstruction copyInst = (RsInstruction)rsInstruction.Copy();
                        station.ActiveTask.ActivePathProcedure.Instructions.Add(copyInst, rsInstruction);
                        addedNewMoveInst = true;
                    }
                    else
                    {
                        // For an empty procedure there is no reference instruction, so
                        // CreateAirMove receives null and the row index starts at 0.
                        rsInstruction = null;
                        index = 0;
                    }
                }
                else
                {
                    // Any other item maps to its own instruction through InstructionIndex. The row
                    // index comes from the view's ActiveIndex instead of the item's Index.
                    rsInstruction = station.ActiveTask.ActivePathProcedure.Instructions[ItemLists.ActiveView.ActivePathItem.InstructionIndex];
                    index = ItemLists.ActiveView.ActiveIndex;
                }

                RobotConfiguration CfgSetting;



                // The configuration is read only after the branches above have settled index. In
                // the empty MoveHome case, it is therefore read for row 0.
                CfgSetting = ItemLists.ActiveView.GetConfigSetting(index);

                // index is passed by ref, so whatever value CreateAirMove leaves in it is the row
                // the list is refreshed at.
                CreateAirMove(station.ActiveTask,  rsInstruction, ref index, CfgSetting);

                // Exactly one copy was added above, and removing the instruction now at position 0
                // takes the count back down by one. The procedure then holds its earlier
                // instructions plus whatever CreateAirMove inserted.
                if (addedNewMoveInst)
                {
                    RsInstruction instFirst;
                    instFirst = station.ActiveTask.ActivePathProcedure.Instructions[0];
                    station.ActiveTask.ActivePathProcedure.Instructions.Remove(instFirst);
                }

                // The refresh runs after the removal, so the list shows the procedure in its final
                // state.
                ItemLists.ActiveView.RefreshItemList(index, false);

                // The target data views are updated after the list, as the joint and action
                // handlers also do.
                pvUpdateTargetDataViews();

                MainClass.OutputLog(LogMessageSeverity.Information, logName,
                    ResManager.GetString("_SUCCEED"));
            }
            catch (Exception exc)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, logName,
                   ResManager.GetString("_FAILED") + exc.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Applies the same show and hide pattern to the absolute-joint form, driven by
        /// _CreateAbsInstShown. This form also raises UndoHandler so it can open and close undo
        /// steps of its own. When hidden, it is reset with ResetControl instead of being
        /// deactivated.
        /// </summary>
        private void ShowCreateAbsInst()
        {
            string logName = "";

            if (ItemLists.ActiveView != null)
            {
                logName += ItemLists.ActiveView.TaskName + ": ";
            }
            logName += "Show Form: Create ABSJoint Instruction";

            MainClass.UndoStepStart(logName, false);


            try
            {
                if (this._CreateAbsInstShown)
                {
                    if (ItemLists.ActiveView == null)
                    {
                        if (m_CreateAbsInst != null)
                        {
                            if (m_CreateAbsInst.FormVisible)
                            {
                                MainClass.PathTargetViewToolWindow.Visible = false;
                                (MainClass.PathTargetViewToolWindow).Control.Controls.Clear();

                                m_CreateAbsInst.FormVisible = false;
                            }
                        }
                    }
                    else
                    {
                        // The form is built once per instance, so its three handlers, including
                        // UndoHandler, are attached only once.
                        if ((m_CreateAbsInst == null) & (ItemLists.ActiveView.ActivePathItem != null))
                        {
                            m_CreateAbsInst = new FormCreateAbsInst(ResManager.GetString("PTH_TOOLBAR_CREATE") + " " + ResManager.GetString("PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION"),
                                new Point(MousePosition.X, MousePosition.Y));

                            m_CreateAbsInst.HideForm += new FormCreateAbsInst.FormCreateAbsInstEventHandler(CreateForms_CanceledPressed);
                            m_CreateAbsInst.ApplyPressed += new FormCreateAbsInst.FormCreateAbsInstEventHandler(m_CreateAbsInst_ApplyPressed);
                            // UndoHandler lets the form group its own commands under a single undo
                            // step; see m_CreateAbsInst_UndoHandler.
                            m_CreateAbsInst.UndoHandler += new FormCreateAbsInst.FormCreateAbsInstUndoHandler(m_CreateAbsInst_UndoHandler);

                            m_CreateAbsInst.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateAbsInst);
                            MainClass.PathTargetViewToolWindow.Visible = true;
                            m_CreateAbsInst.FormVisible = true;

                            if (!m_CreateAbsInst.Enabled) { m_CreateAbsInst.Enabled = true; }

                        }
                        else if ((ItemLists.ActiveView.ActivePathItem != null) && (!m_CreateAbsInst.FormVisible))
                        {
                            // An existing, hidden form with an item selected is re-bound to the
                            // current view and re-attached.
                            m_CreateAbsInst.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateAbsInst);
                            MainClass.PathTargetViewToolWindow.Visible = true;
                            m_CreateAbsInst.FormVisible = true;
                            if (!m_CreateAbsInst.Enabled) { m_CreateAbsInst.Enabled = true; }
                        }
                    }
                }
                else
                {
                    if (m_CreateAbsInst != null)
                    {
                        if (m_CreateAbsInst.FormVisible)
                        {
                            MainClass.PathTargetViewToolWindow.Visible = bPathTargetShownBefore;
                            MainClass.PathTargetViewToolWindow.Control.Controls.Clear();

                            // This form is reset with ResetControl when it is taken down, where
                            // the path, machining and air forms are deactivated.
                            m_CreateAbsInst.ResetControl();
                            m_CreateAbsInst.FormVisible = false;
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                MainClass.UndoStepRollback();

                MainClass.OutputLog(LogMessageSeverity.Error, logName,
                     ResManager.GetString("_FAILED") + ex.Message);
            }

            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Inserts an absolute-joint move next to the selected path item, using the same MoveHome
        /// copy step as the air handler but with no robot configuration. Here index keeps the
        /// selected item's Index going into CreateAbsJointMove. An empty procedure under MoveHome
        /// passes a null reference without resetting index.
        /// </summary>
        private void m_CreateAbsInst_ApplyPressed(object r, EventArgs e)
        {
            // With a view but no selection, the handler returns silently and no undo step opens.
            // With no view, it logs the PATH_VIEW_NULL error below.
            if (ItemLists.ActiveView != null && ItemLists.ActiveView.ActivePathItem == null)
            { return; }

            // Set only when a copy of the first instruction is added, so the removal below pairs
            // with it.
            bool addedNewMoveInst = false;

            if (ItemLists.ActiveView == null)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Create ABS Joint instruction",
                       ResManager.GetString("_FAILED"));
                return;
            }

            ppUserControls.PathItem selPathItem = ItemLists.ActiveView.ActivePathItem;
            int index = selPathItem.Index;

            Station station = (Station)Project.ActiveProject;
            // The task is found through the view's controller and task indices.
            DRAVEVIO.Robotics.RobotStudio.Stations.RsTask task = station.Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];

            string logName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Create ABS Joint instruction");

            MainClass.UndoStepStart(logName, false);

            try
            {
                // The task is made active before its path procedure, which is assigned through
                // station.ActiveTask.
                station.ActiveTask = task;
                station.ActiveTask.ActivePathProcedure = selPathItem.PathProcedure;

                RsInstruction rsInstruction = null;

                // Add earlier the move instruction to the station,
                if (selPathItem.ItemType == (int)PathItem.eType.PathDivider)
                {
                    // A copy is added only when instructions exist. Otherwise rsInstruction stays
                    // null and addedNewMoveInst stays false, so no removal follows.
                    if (station.ActiveTask.ActivePathProcedure.Instructions.Count > 0)
                    {
                        rsInstruction = station.ActiveTask.ActivePathProcedure.Instructions[0];

                        RsInstruction copyInst = (RsInstruction)rsInstruction.Copy();
                        station.ActiveTask.ActivePathProcedure.Instructions.Add(copyInst, rsInstruction);
                        addedNewMoveInst = true;
                    }
                }
                else
                    rsInstruction = station.ActiveTask.ActivePathProcedure.Instructions[ItemLists.ActiveView.ActivePathItem.InstructionIndex];

                // index is passed by ref, and its value after the call selects the refreshed row.
                CreateAbsJointMove(station.ActiveTask, rsInstruction, ref  index);

                // One copy was added, so the instruction now at position 0 is removed to bring the
                // count back down by one.
                if (addedNewMoveInst)
                {
                    RsInstruction instFirst;
                    instFirst = station.ActiveTask.ActivePathProcedure.Instructions[0];
                    station.ActiveTask.ActivePathProcedure.Instructions.Remove(instFirst);
                }
                // The refresh happens after the removal, so the list shows the final procedure.
                ItemLists.ActiveView.RefreshItemList(index, false);

                pvUpdateTargetDataViews();
                MainClass.OutputLog(LogMessageSeverity.Information, logName,
                    ResManager.GetString("_SUCCEED"));
            }
            catch (Exception exc)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, logName,
                   ResManager.GetString("_FAILED") + exc.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Forwards the form's undo requests. Start opens a step under the name the form supplies,
        /// and any other action ends the current step, so the form must follow each Start with a
        /// later event to keep steps balanced.
        /// </summary>
        private void m_CreateAbsInst_UndoHandler(object r, PathViewEventData e)
        {
            // Catching this PathView event to be able to group commands under the same undoStep
            if (e.Action == (int)PathViewEventData.eAction.Start)
                MainClass.UndoStepStart(e.UndoStepName, false);
            else
                MainClass.UndoStepEnd();
        }

        /// <summary>
        /// Applies the same show and hide pattern to the action-instruction form, driven by
        /// _CreateActionInstShown. This form also raises CreateGenData, and it is reset with
        /// ResetControl when taken down.
        /// </summary>
        private void ShowCreateActionInst()
        {
            string logName = "";

            if (ItemLists.ActiveView != null)
            {
                logName += ItemLists.ActiveView.TaskName + ": ";
            }
            logName += "Show Form: Create action instruction";

            MainClass.UndoStepStart(logName, false);


            try
            {
                if (this._CreateActionInstShown)
                {
                    if (ItemLists.ActiveView == null)
                    {
                        if (m_CreateActionInst != null)
                        {
                            if (m_CreateActionInst.FormVisible)
                            {
                                MainClass.PathTargetViewToolWindow.Visible = false;
                                (MainClass.PathTargetViewToolWindow).Control.Controls.Clear();

                                m_CreateActionInst.FormVisible = false;
                            }
                        }
                    }
                    else
                    {
                        // The form is built once per instance, so ApplyPressed, HideForm and
                        // CreateGenData are each attached only once.
                        if ((m_CreateActionInst == null) & (ItemLists.ActiveView.ActivePathItem != null))
                        {
                            m_CreateActionInst = new FormCreateActionInst(ResManager.GetString("PTH_TOOLBAR_CREATE") + " " + ResManager.GetString("PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION"),
                                new Point(MousePosition.X, MousePosition.Y));

                            m_CreateActionInst.HideForm += new FormCreateActionInst.FormCreateActionInstEventHandler(CreateForms_CanceledPressed);
                            m_CreateActionInst.ApplyPressed += new FormCreateActionInst.FormCreateActionInstEventHandler(m_CreateActionInst_ApplyPressed);
                            // CreateGenData is subscribed only on this form.
                            m_CreateActionInst.CreateGenData += new FormCreateActionInst.CreateActionInstCreateGenDataEvent(m_CreateActionInst_CreateGenData);
                            

                            m_CreateActionInst.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateActionInst);
                            MainClass.PathTargetViewToolWindow.Visible = true;
                            m_CreateActionInst.FormVisible = true;

                            if (!m_CreateActionInst.Enabled) { m_CreateActionInst.Enabled = true; }

                        }
                        else if ((ItemLists.ActiveView.ActivePathItem != null) && (!m_CreateActionInst.FormVisible))
                        {
                            // An existing, hidden form is re-bound to the current view and
                            // re-attached.
                            m_CreateActionInst.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateActionInst);
                            MainClass.PathTargetViewToolWindow.Visible = true;
                            m_CreateActionInst.FormVisible = true;
                            if (!m_CreateActionInst.Enabled) { m_CreateActionInst.Enabled = true; }
                        }
                    }
                }
                else
                {
                    if (m_CreateActionInst != null)
                    {
                        if (m_CreateActionInst.FormVisible)
                        {
                            // The window's earlier visibility is restored, and the form is reset
                            // before being flagged hidden.
                            MainClass.PathTargetViewToolWindow.Visible = bPathTargetShownBefore;
                            MainClass.PathTargetViewToolWindow.Control.Controls.Clear();

                            m_CreateActionInst.ResetControl();
                            m_CreateActionInst.FormVisible = false;
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                MainClass.UndoStepRollback();

                MainClass.OutputLog(LogMessageSeverity.Error, logName,
                     ResManager.GetString("_FAILED") + ex.Message);
            }

            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Inserts the action instruction prepared by the form next to the selected path item and
        /// refreshes the list one row below it. The MoveHome copy of the first instruction, and its
        /// removal at position 0 afterwards, work as in the air and joint handlers.
        /// </summary>
        private void m_CreateActionInst_ApplyPressed(object r, EventArgs e)
        {
            // With a view but no selected item, the handler returns silently before any undo step
            // opens. With no view at all, it logs the error below.
            if (ItemLists.ActiveView != null && ItemLists.ActiveView.ActivePathItem == null)
            { return; }

            bool addedNewMoveInst = false;

            if (ItemLists.ActiveView == null)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Create action instruction",
                       ResManager.GetString("_FAILED"));
                return;
            }

            ppUserControls.PathItem selPathItem = ItemLists.ActiveView.ActivePathItem;
            int index = selPathItem.Index;

            Station station = (Station)Project.ActiveProject;
            // The task is found through the view's controller and task indices.
            DRAVEVIO.Robotics.RobotStudio.Stations.RsTask task = station.Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];

            string logName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Create action instruction");

            MainClass.UndoStepStart(logName, false);

            try
            {
                // Only the task is made active before the form's instruction is read. The path
                // procedure is set after the null check.
                station.ActiveTask = task;

                // The instruction comes from the form itself rather than being built here.
                RsActionInstruction rsActionInstruction = m_CreateActionInst.Instruction;
                
                // If the form has no instruction ready, this return leaves the try block and
                // finally still ends the undo step, with neither a success nor a failure message.
                if (rsActionInstruction == null)
                { return; }

                // The procedure is assigned through station.ActiveTask, so it follows the task
                // assignment above.
                station.ActiveTask.ActivePathProcedure = selPathItem.PathProcedure;

                RsInstruction rsInstruction = null;

                // Add earlier the move instruction to the station,
                if (selPathItem.ItemType == (int)PathItem.eType.PathDivider)
                {
                    // The copy is added only when instructions exist. Otherwise rsInstruction
                    // stays null and the action is added without a reference below.
                    if (station.ActiveTask.ActivePathProcedure.Instructions.Count > 0)
                    {
                        rsInstruction = station.ActiveTask.ActivePathProcedure.Instructions[0];

                        RsInstruction copyInst = (RsInstruction)rsInstruction.Copy();
                        station.ActiveTask.ActivePathProcedure.Instructions.Add(copyInst, rsInstruction);
                        addedNewMoveInst = true;
                    }
                }
                else
                {
                    rsInstruction = station.ActiveTask.ActivePathProcedure.Instructions[ItemLists.ActiveView.ActivePathItem.InstructionIndex];
                }

                // With a reference instruction, the action is added relative to it. With none,
                // which happens for MoveHome on an empty procedure, the single-argument Add is
                // used.
                if (rsInstruction != null)
                    station.ActiveTask.ActivePathProcedure.Instructions.Add(rsActionInstruction, rsInstruction);
                else
                    station.ActiveTask.ActivePathProcedure.Instructions.Add(rsActionInstruction);

                // Exactly one instruction was inserted, so the selection moves one row down, for
                // example from 2 to 3.
                index += 1;

                // The copy added for a MoveHome item is balanced by removing the instruction now
                // at position 0.
                if (addedNewMoveInst)
                {
                    RsInstruction instFirst;
                    instFirst = station.ActiveTask.ActivePathProcedure.Instructions[0];
                    station.ActiveTask.ActivePathProcedure.Instructions.Remove(instFirst);
                }

                // The list is refreshed after the removal, so it reflects the procedure's final
                // contents.
                ItemLists.ActiveView.RefreshItemList(index, false);

                pvUpdateTargetDataViews();

                MainClass.OutputLog(LogMessageSeverity.Information, logName,
                    ResManager.GetString("_SUCCEED"));
            }
            catch (Exception exc)
            {
                // The rollback undoes any partial insert, and finally still ends the undo step
                // after the error is logged.
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, logName,
                   ResManager.GetString("_FAILED") + exc.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }
    }
}
