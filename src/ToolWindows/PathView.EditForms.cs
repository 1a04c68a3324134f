/*
 * Builds the Edit submenu of the path view's context menu from the active list view and its
 * selected path item, then sends each menu choice to an edit panel or a conversion routine. The
 * instruction, target and axis-value panels are each created once and hosted in the shared
 * path-target tool window, then reused. Show flags such as _ShowEditInst decide whether a Show
 * method opens or closes its panel. Apply handlers write the panel's values back to the active
 * path item, refresh the target data views and log the result. Menu clicks, Show calls and apply
 * handlers each wrap their work in UndoStepStart/UndoStepEnd, and most of them roll back when an
 * exception occurs.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;


using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.EditForms;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    public partial class PathView : UserControl
    {

        #region "Events"

        #region "Modify menu"

        /// <summary>
        /// Builds a root Edit item, fills it from either the range-selection flags or the single
        /// active path item, and adds it to m_Menu only when at least one entry qualified, so an
        /// empty Edit submenu is never shown.
        /// </summary>
        private void ShowModifyMenu()
        {
            // The title is used only in the failure log. For a task named "T1" it becomes "T1:
            // Show modify menu", and without an active view it is just "Show modify menu".
            string htString = "";
            if (ItemLists.ActiveView != null)
            {
                htString = htString + ItemLists.ActiveView.TaskName + ": ";
            }
            htString = htString + "Show modify menu";
            try
            {
                ToolStripMenuItem rootMenu = new ToolStripMenuItem(ResManager.GetString("PTH_TOOLBAR_EDIT"));

                Station station = (Station)Project.ActiveProject;
                // The task is looked up through the active view's controller and task indexes, so
                // both indexes must be valid for the current station or the lookup throws into the
                // catch below.
                RsTask myTask = station.Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];

                // A range selection only gets bulk operations, and only when it includes at least
                // one target. A range without targets adds nothing, so no Edit submenu appears at
                // all.
                if (ItemLists.ActiveView.RangeSelected)
                {
                    if (ItemLists.ActiveView.SelectionNotIncludesTarget == false)
                    {
                        // The circular and linear conversions are decided by the view for the
                        // whole selection. Each is added on its own, so both, one or neither may
                        // appear.
                        if (ItemLists.ActiveView.SelectionCanBeConvertedToCircular == true)
                        {
                            AddToModifyMenu(rootMenu, "PTH_MENU_CONVERT_FROM_LINEAR_TO_CIRCULAR");
                        }
                        if (ItemLists.ActiveView.SelectionCanBeConvertedToLinear == true)
                        {
                            AddToModifyMenu(rootMenu, "PTH_MENU_CONVERT_FROM_CIRCULAR_TO_LINEAR");
                        }

                        // These five bulk modifications are offered for every range that includes
                        // targets, whatever the motion types in it.
                        AddToModifyMenu(rootMenu, "PTH_MENU_MODIFY_RCS_POS");
                        AddToModifyMenu(rootMenu, "PTH_MENU_MODIFY_RCS_ROT");
                        AddToModifyMenu(rootMenu, "PTH_MENU_MODIFY_OFFSET");
                        AddToModifyMenu(rootMenu, "PTH_MENU_MODIFY_EXT_AXES");
                        AddToModifyMenu(rootMenu, "PTH_MENU_MODIFY_INTERPOLATE_EXT_AXES");
                    }
                }
                else
                {
                    // A single selection works from the active path item. If that item is null,
                    // the next line throws inside the try, and the failure is logged with no Edit
                    // item added.
                    PathItem myPathItem = ItemLists.ActiveView.ActivePathItem;

                    if (myPathItem.IsMotionInst)
                    {
                        // Motion instructions with a Cartesian target get the instruction and axis
                        // editors. Only ItemType 1 additionally gets the target editor.
                        if (myPathItem.HasTarget)
                        {
                            AddToModifyMenu(rootMenu, "PTH_TOOLBAR_EDIT_INSTRUCTION");
                            if (myPathItem.ItemType == (int)PathItem.eType.Target)
                            {
                                AddToModifyMenu(rootMenu, "PTH_TOOLBAR_EDIT_TARGET");
                            }
                            AddToModifyMenu(rootMenu, "PTH_TOOLBAR_EDIT_EXT_AXES");
                            // The single & evaluates both flags but gives the same result as &&.
                            // The circle-point adjustment needs a circular target that also lies
                            // in a process section.
                            if ((myPathItem.IsCircTarget & myPathItem.IsProcessSection))
                            {
                                AddToModifyMenu(rootMenu, "PTH_MENU_ADJUST_CIRCLE_POINT");
                            }
                            // Approach and depart items may switch between joint and linear moves
                            // whenever a matching process template exists. Other items also need
                            // RelatedIndex == -1.
                            if (myPathItem.IsApproachOrDepart == true)
                            {
                                if ((myPathItem.MotionType == (int)eMotionType.LinearMotion && myPathItem.HasJointProcTemplate))
                                {
                                    AddToModifyMenu(rootMenu, "PTH_MENU_CONVERT_TO_JOINT_MOVE");
                                }
                                if ((myPathItem.MotionType == (int)eMotionType.JointMotion && myPathItem.HasLinearProcTemplate))
                                {
                                    AddToModifyMenu(rootMenu, "PTH_MENU_CONVERT_TO_LINEAR_MOVE");
                                }
                            }
                            else
                            {
                                // Example: with MotionType 1, a joint template present and
                                // RelatedIndex 4, no conversion is offered. With RelatedIndex -1,
                                // "convert to joint move" is added.
                                if ((myPathItem.MotionType == (int)eMotionType.LinearMotion && myPathItem.HasJointProcTemplate && myPathItem.RelatedIndex == -1))
                                {
                                    AddToModifyMenu(rootMenu, "PTH_MENU_CONVERT_TO_JOINT_MOVE");
                                }
                                if ((myPathItem.MotionType == (int)eMotionType.JointMotion && myPathItem.HasLinearProcTemplate && myPathItem.RelatedIndex == -1))
                                {
                                    AddToModifyMenu(rootMenu, "PTH_MENU_CONVERT_TO_LINEAR_MOVE");
                                }
                            }

                            // The role conversions are decided by the active view rather than by
                            // the item, and each check adds its entry independently, so several
                            // conversions can appear together.
                            if (ItemLists.ActiveView.SelectionCanBeConvertedToAir)
                            {
                                AddToModifyMenu(rootMenu, "PTH_MENU_CONVERT_TO_AIR_INSTRUCTION");
                            }
                            if (ItemLists.ActiveView.SelectionCanBeConvertedToApproach)
                            {
                                AddToModifyMenu(rootMenu, "PTH_MENU_CONVERT_TO_APPROACH_INSTRUCTION");
                            }
                            if (ItemLists.ActiveView.SelectionCanBeConvertedToProcVia)
                            {
                                AddToModifyMenu(rootMenu, "PTH_MENU_CONVERT_TO_PROCVIA_INSTRUCTION");
                            }
                            if (ItemLists.ActiveView.SelectionCanBeConvertedToDepart)
                            {
                                AddToModifyMenu(rootMenu, "PTH_MENU_CONVERT_TO_DEPART_INSTRUCTION");
                            }
                        }
                        else if (myPathItem.HasJointTarget)
                        {
                            AddToModifyMenu(rootMenu, "PTH_TOOLBAR_EDIT_INSTRUCTION");
                        }
                    }
                    else if (myPathItem.ItemType == (int)PathItem.eType.Rapid)
                    {
                        AddToModifyMenu(rootMenu, "PTH_TOOLBAR_EDIT_INSTRUCTION");
                    }
                }
                if (rootMenu.DropDownItems.Count > 0)
                {
                    m_Menu.Items.Add(rootMenu);
                }
            }
            catch (System.Exception ex)
            {
                // Any exception while building is logged under htString. Items added to rootMenu
                // before the failure are discarded, because rootMenu is never attached.
                MainClass.OutputLog(LogMessageSeverity.Error, htString, ResManager.GetString("_FAILED") + ex.Message);
            }
        }


        /// <summary>
        /// The resource key is stored as the item's Name, so the click handler can dispatch on the
        /// key instead of the localized caption. All items share one Click handler.
        /// </summary>
        private void AddToModifyMenu(ToolStripMenuItem Menu, string Id)
        {
            ToolStripMenuItem myItem = new ToolStripMenuItem(ResManager.GetString(Id));
            myItem.Name = Id;
            myItem.Click += mnuModifyMenu_Click;
            Menu.DropDownItems.Add(myItem);
        }

        /// <summary>
        /// Dispatches on the clicked item's Name, which AddToModifyMenu set to its resource key,
        /// and clears m_Menu so the context menu starts empty when it is next built.
        /// </summary>
        private void mnuModifyMenu_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem myItem = (ToolStripMenuItem)sender;
            string myVerb = myItem.Name;
            m_Menu.Items.Clear();

            // This check runs before any undo step is opened, so a click with no active view only
            // logs an error and leaves the undo history untouched.
            if (ItemLists.ActiveView == null)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Modify", ResManager.GetString("_FAILED"));
                return;
            }

            // The whole action runs inside one undo step. The finally always ends it, including
            // after a rollback. The Show methods called below open and close their own steps
            // inside this one.
            string htString = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Modify");

            MainClass.UndoStepStart(htString, false);
            try
            {
                switch (myVerb)
                {
                    // Each panel case follows the same order. Other target views are closed first,
                    // so only one panel holds the shared tool window. The show flag is set before
                    // the Show method, because that method reads it. UpdateControl then reloads
                    // the panel for the current selection, even when it was already visible.
                    case "PTH_TOOLBAR_EDIT_INSTRUCTION":
                        CloseAllTargetViews();
                        _ShowEditInst = true;
                        ShowEditInst();
                        m_EditInst.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        break;
                    case "PTH_TOOLBAR_EDIT_TARGET":
                        CloseAllTargetViews();
                        _ShowEditTarget = true;
                        ShowEditTarget();
                        m_EditTarget.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        break;
                    case "PTH_TOOLBAR_EDIT_EXT_AXES":
                        CloseAllTargetViews();
                        _ShowEditAxesValues = true;
                        ShowEditAxesValues();
                        m_EditAxesValues.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        break;
                    case "PTH_MENU_MODIFY_RCS_POS":
                        CloseAllTargetViews();
                        _ModifyRcsPosShown = true;
                        ShowModifyRcsPos();
                        m_ModifyRcsPos.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        break;
                    case "PTH_MENU_MODIFY_RCS_ROT":
                        CloseAllTargetViews();
                        _ModifyRcsRotShown = true;
                        ShowModifyRcsRot();
                        m_ModifyRcsRot.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        break;
                    case "PTH_MENU_MODIFY_OFFSET":
                        CloseAllTargetViews();
                        _ModifyOffsetShown = true;
                        ShowModifyOffset();
                        m_ModifyOffset.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        break;
                    case "PTH_MENU_MODIFY_EXT_AXES":
                        CloseAllTargetViews();
                        _ModifyExtAxesShown = true;
                        ShowModifyExternalAxesValues();
                        m_ModifyExtAxes.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        break;
                    case "PTH_MENU_MODIFY_INTERPOLATE_EXT_AXES":
                        CloseAllTargetViews();
                        _ModifyInterpolateExtAxesShown = true;
                        ShowModifyInterpolateExternalAxesValues();
                        m_ModifyInterpolateExtAxes.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        break;
                    // The remaining verbs go straight to their conversion routines. A verb not
                    // listed here falls through and only opens and closes an empty undo step.
                    case "PTH_MENU_ADJUST_CIRCLE_POINT":
                        mnuAdjustCirclePoint();
                        break;
                    case "PTH_MENU_CONVERT_FROM_LINEAR_TO_CIRCULAR":
                        mnuModifyConvertLinToCirc();
                        break;
                    case "PTH_MENU_CONVERT_FROM_CIRCULAR_TO_LINEAR":
                        mnuModifyConvertCircToLin();
                        break;
                    case "PTH_MENU_CONVERT_TO_JOINT_MOVE":
                        mnuModifyConvertLinToJoint();
                        break;
                    case "PTH_MENU_CONVERT_TO_LINEAR_MOVE":
                        mnuModifyConvertJointToLin();
                        break;
                    case "PTH_MENU_CONVERT_TO_AIR_INSTRUCTION":
                        mnuModifyConvertToAirInst();
                        break;
                    case "PTH_MENU_CONVERT_TO_APPROACH_INSTRUCTION":
                        mnuModifyConvertToAppInst();
                        break;
                    case "PTH_MENU_CONVERT_TO_PROCVIA_INSTRUCTION":
                        mnuModifyConvertToProcVia();
                        break;
                    case "PTH_MENU_CONVERT_TO_DEPART_INSTRUCTION":
                        mnuModifyConvertToDepInst();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // The rollback happens before logging, and the finally then ends the step. So a
                // failed panel open or conversion leaves no partial change in the undo history.
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, htString, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        #endregion "Modify menu"

        #region "ShowEditInst"

        /// <summary>
        /// Opens or closes the instruction panel according to _ShowEditInst. With the flag set, the
        /// panel is taken down when there is no active view, created on first use, or re-shown when
        /// it exists but is hidden. With the flag cleared, a visible panel is removed.
        /// </summary>
        private void ShowEditInst()
        {
            string htString = "";
            if (ItemLists.ActiveView != null)
            {
                htString = htString + ItemLists.ActiveView.TaskName + ": ";
            }
            htString = htString + "Show Form: Modify instruction";

            MainClass.UndoStepStart(htString, false);
            try
            {
                if (_ShowEditInst == true)
                {
                    // Without an active view, a visible panel is taken out of the tool window and
                    // the window is hidden. A panel already marked hidden is left alone.
                    if (ItemLists.ActiveView == null)
                    {
                        if (m_EditInst != null && m_EditInst.FormVisible == true)
                        {
                            MainClass.PathTargetViewToolWindow.Visible = false;
                            MainClass.PathTargetViewToolWindow.Control.Controls.Clear();
                            m_EditInst.FormVisible = false;
                        }
                    }
                    else if (m_EditInst == null & !(ItemLists.ActiveView.ActivePathItem == null))
                    {
                        // Create a New Process Form
                        m_EditInst = new FormEditInst(ResManager.GetString("PTH_TOOLBAR_EDIT") + " " + ResManager.GetString("PTH_TOOLBAR_EDIT_INSTRUCTION"), new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y));
                        // The handlers are subscribed only here, at creation, so reusing the
                        // instance later never subscribes them twice. The Disposed handler nulls
                        // the field, so the next call builds a fresh panel at the current mouse
                        // position.
                        m_EditInst.Disposed += m_EditInst_Disposed;
                        m_EditInst.HideForm += m_EditInst_HideForm;
                        m_EditInst.ApplyPressed += m_EditInst_ApplyPressed;
                        m_EditInst.CreateGenData += m_EditInst_CreateGenData;
                        m_EditInst.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        // The panel is added to the tool window's control collection. Other panels
                        // were removed earlier by the Clear calls in the close paths.
                        MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_EditInst);
                        MainClass.PathTargetViewToolWindow.Visible = true;
                        m_EditInst.FormVisible = true;
                        // A panel that was disabled while hidden is re-enabled so it accepts input
                        // as soon as it is shown.
                        if (!m_EditInst.Enabled)
                        {
                            m_EditInst.Enabled = true;
                        }
                    }
                    else if (ItemLists.ActiveView.ActivePathItem != null && !m_EditInst.FormVisible)
                    {
                        // Reaching this branch with m_EditInst null means ActivePathItem is null,
                        // because the previous branch would otherwise have run. The && stops
                        // before m_EditInst is dereferenced. A panel that is already visible is
                        // left as it is.
                        m_EditInst.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_EditInst);
                        MainClass.PathTargetViewToolWindow.Visible = true;
                        m_EditInst.FormVisible = true;
                        if (!m_EditInst.Enabled)
                        {
                            m_EditInst.Enabled = true;
                        }
                    }
                }
                else if (m_EditInst != null && m_EditInst.FormVisible == true)
                {
                    // Closing restores the tool window to its earlier visibility,
                    // bPathTargetShownBefore, rather than always hiding it, and then clears the
                    // window's controls.
                    MainClass.PathTargetViewToolWindow.Visible = bPathTargetShownBefore;
                    MainClass.PathTargetViewToolWindow.Control.Controls.Clear();
                    m_EditInst.FormVisible = false;
                }
            }
            catch (System.Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, htString, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Lets the panel open and close its own undo step. Action 0 starts a step with the name
        /// the panel supplies, and any other value ends the current one, so the panel must send
        /// them in pairs.
        /// </summary>
        private void m_EditInst_CreateGenData(object r, PathViewEventData e)
        {
            if (e.Action == PathViewEventData.UndoEventAction.Start)
            {
                MainClass.UndoStepStart(e.UndoStepName, false);
            }
            else
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Only Action 3 changes the instruction. Any other value skips the switch but still
        /// refreshes the views and logs success inside an empty undo step.
        /// </summary>
        private void m_EditInst_ApplyPressed(object r, System.EventArgs e)
        {
            Station station = (Station)Project.ActiveProject;
            if (ItemLists.ActiveView == null)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Modify instruction", ResManager.GetString("_FAILED"));
                return;
            }

            string htString = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Modify instruction");

            MainClass.UndoStepStart(htString, false);
            try
            {
                switch (m_EditInst.Action)
                {
                    case (int)FormEditInst.eAction.ModifyInstrArguments:
                        PathItem myPathItem = ItemLists.ActiveView.ActivePathItem;
                        RsTask myTask = (RsTask)myPathItem.PathProcedure.Parent;
                        // The instruction is found through the path item's procedure at
                        // InstructionIndex, so the item's index must still match the procedure's
                        // instruction list.
                        RsInstruction myInstruction = myPathItem.PathProcedure.Instructions[myPathItem.InstructionIndex];

                        LgInstruction myLgInstruction = new LgInstruction(myInstruction);
                        // Only arguments flagged as Modified are written. For an item with a
                        // target, each write resets its configuration status to Default. Example:
                        // with 5 arguments of which 2 changed, ModifyArgument runs twice and the
                        // status is reset twice.
                        for (int indexValue = 0; indexValue <= m_EditInst.InstructionArgumentDatas.Length - 1; indexValue++)
                        {
                            PpInstructionArgumentData instructionArgumentData = m_EditInst.InstructionArgumentDatas[indexValue];
                            if (instructionArgumentData.Modified == true)
                            {
                                myLgInstruction.ModifyArgument(instructionArgumentData);
                                if (myPathItem.HasTarget)
                                    myPathItem.LgTarget.Target.RobTarget.ConfigurationStatus = ConfigurationStatus.Default;
                            }
                        }
                        // The list row at the item's index is refreshed once, after all arguments
                        // are written, so the view shows the new arguments.
                        ItemLists.ActiveView.UpdateItem(myPathItem.Index);

                        break;
                }

                // Target data views are refreshed after every apply, whatever the action value.
                pvUpdateTargetDataViews();
                MainClass.OutputLog(LogMessageSeverity.Information, htString, ResManager.GetString("_SUCCEED"));
            }
            catch (System.Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, htString, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Clears the flag before closing, so a later Show call treats the panel as closed.
        /// </summary>
        private void m_EditInst_HideForm(object r, System.EventArgs e)
        {
            _ShowEditInst = false;
            CloseAllTargetViews();
        }

        /// <summary>
        /// Drops the reference to the disposed panel, so the next ShowEditInst creates a new one
        /// instead of reusing it.
        /// </summary>
        private void m_EditInst_Disposed(object sender, System.EventArgs e)
        {
            m_EditInst = null;
        }

        #endregion "ShowEditInst"

        #region "ShowEditTarget"

        /// <summary>
        /// Follows the same show and close logic as ShowEditInst. In addition, the panel's
        /// ResetControl is called whenever it is taken down. Without an active view, an existing
        /// panel is removed even if it is not marked visible.
        /// </summary>
        private void ShowEditTarget()
        {
            string htString = "";
            if (ItemLists.ActiveView != null)
            {
                htString = htString + ItemLists.ActiveView.TaskName + ": ";
            }
            htString = htString + "Show Form: Modify target";

            MainClass.UndoStepStart(htString, false);
            try
            {
                if (_ShowEditTarget == true)
                {
                    if (ItemLists.ActiveView == null)
                    {
                        if (m_EditTarget != null)
                        {
                            MainClass.PathTargetViewToolWindow.Visible = false;
                            MainClass.PathTargetViewToolWindow.Control.Controls.Clear();
                            m_EditTarget.ResetControl();
                            m_EditTarget.FormVisible = false;
                        }

                    }
                    else if (m_EditTarget == null & !(ItemLists.ActiveView.ActivePathItem == null))
                    {
                        // Create a New Process Form
                        m_EditTarget = new FormEditTarget(ResManager.GetString("PTH_TOOLBAR_EDIT") + " " + ResManager.GetString("PTH_TOOLBAR_EDIT_TARGET"), new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y));
                        m_EditTarget.Disposed += m_EditTarget_Disposed;
                        m_EditTarget.HideForm += m_EditTarget_HideForm;
                        m_EditTarget.ApplyPressed += m_EditTarget_ApplyPressed;
                        m_EditTarget.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_EditTarget);
                        MainClass.PathTargetViewToolWindow.Visible = true;
                        m_EditTarget.FormVisible = true;
                        if (!m_EditTarget.Enabled)
                        {
                            m_EditTarget.Enabled = true;
                        }
                    }
                    else if (ItemLists.ActiveView.ActivePathItem != null && !m_EditTarget.FormVisible)
                    {
                        m_EditTarget.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_EditTarget);
                        MainClass.PathTargetViewToolWindow.Visible = true;
                        m_EditTarget.FormVisible = true;
                        if (!m_EditTarget.Enabled)
                        {
                            m_EditTarget.Enabled = true;
                        }
                    }
                }
                else if (m_EditTarget != null && m_EditTarget.FormVisible == true)
                {
                    MainClass.PathTargetViewToolWindow.Visible = bPathTargetShownBefore;
                    MainClass.PathTargetViewToolWindow.Control.Controls.Clear();
                    m_EditTarget.ResetControl();
                    m_EditTarget.FormVisible = false;
                }
            }
            catch (System.Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, htString, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Writes the panel's matrix to the active item's target. Under InstructionType 2, a target
        /// that is not the via point also has its via point adjusted. When SearchType is 0, the
        /// panel's search clear distance is copied too.
        /// </summary>
        private void m_EditTarget_ApplyPressed(object r, System.EventArgs e)
        {
            if (ItemLists.ActiveView == null)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Modify target", ResManager.GetString("_FAILED"));
                return;
            }
            string htString;
            // The item is captured before the undo step starts. A null item makes SetTargetMatrix
            // throw inside the try, which rolls the step back and logs the failure.
            PathItem pathItemIn = ItemLists.ActiveView.ActivePathItem;
            htString = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Modify target");

            MainClass.UndoStepStart(htString, false);
            try
            {
                pathItemIn.LgTarget.SetTargetMatrix(m_EditTarget.Data);
                if (pathItemIn.InstructionType == (int)LgTarget.e_InstructionType.Search && pathItemIn.IsViaTarget == false)
                {
                    // The via point is recomputed from the item's index after the new matrix has
                    // been set, so it is based on the moved target.
                    ItemLists.ActiveView.AdjustViaPoint(pathItemIn.Index);
                    if (pathItemIn.LgTarget.SearchType == (int)LgTarget.eSearchType.Normal)
                        pathItemIn.LgTarget.SearchClearDistance = m_EditTarget.SearchClearDistance;
                }

                pvUpdateTargetDataViews();
                MainClass.OutputLog(LogMessageSeverity.Information, htString, ResManager.GetString("_SUCCEED"));
            }
            catch (System.Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, htString, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        private void m_EditTarget_HideForm(object r, System.EventArgs e)
        {
            _ShowEditTarget = false;
            CloseAllTargetViews();
        }

        private void m_EditTarget_Disposed(object sender, System.EventArgs e)
        {
            m_EditTarget = null;
        }

        /// <summary>
        /// The flag is checked first, and the refresh needs the axis panel's Apply to be enabled.
        /// So the axis panel is only reloaded while it is shown for editing.
        /// </summary>
        private void m_EditTarget_Activated(object sender, System.EventArgs e)
        {
            if (_ShowEditAxesValues == true && m_EditAxesValues.ApplyEnabled)
            {
                m_EditAxesValues.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
            }
        }

        #endregion "ShowEditTarget"

        #region "ShowEditAxesValues"

        /// <summary>
        /// Follows the same show and close logic as ShowEditTarget, for the axis-value panel. That
        /// panel also raises undo and tool-indicator events, which are forwarded below.
        /// </summary>
        private void ShowEditAxesValues()
        {
            string htString = "";
            if (ItemLists.ActiveView != null)
            {
                htString = htString + ItemLists.ActiveView.TaskName + ": ";
            }
            htString = htString + "Show Form: Edit Axes Values";

            MainClass.UndoStepStart(htString, false);
            try
            {
                if (_ShowEditAxesValues == true)
                {
                    if (ItemLists.ActiveView == null)
                    {
                        if (m_EditAxesValues != null)
                        {
                            MainClass.PathTargetViewToolWindow.Visible = false;
                            MainClass.PathTargetViewToolWindow.Control.Controls.Clear();
                            m_EditAxesValues.ResetControl();
                            m_EditAxesValues.FormVisible = false;
                        }
                    }
                    else if (m_EditAxesValues == null & !(ItemLists.ActiveView.ActivePathItem == null))
                    {
                        // Create a New Process Form
                        m_EditAxesValues = new FormEditAxesValues(ResManager.GetString("PTH_TOOLBAR_EDIT") + " " + ResManager.GetString("PTH_TOOLBAR_EDIT_EXT_AXES"), new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y));
                        // The hide, apply, undo and tool-indicator handlers are subscribed once,
                        // when the panel is created. Reused instances keep these subscriptions.
                        m_EditAxesValues.HideForm += m_EditAxesValues_HideForm;
                        m_EditAxesValues.ApplyPressed += m_EditAxesValues_ApplyPressed;
                        m_EditAxesValues.UndoHandler += m_EditAxesValues_UndoHandler;
                        m_EditAxesValues.UpdateToolIndicator += m_EditAxesValues_UpdateToolIndicator;
                        m_EditAxesValues.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_EditAxesValues);
                        MainClass.PathTargetViewToolWindow.Visible = true;
                        m_EditAxesValues.FormVisible = true;
                        if (!m_EditAxesValues.Enabled)
                        {
                            m_EditAxesValues.Enabled = true;
                        }
                    }
                    else if (ItemLists.ActiveView.ActivePathItem != null && !m_EditAxesValues.FormVisible)
                    {
                        m_EditAxesValues.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                        MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_EditAxesValues);
                        MainClass.PathTargetViewToolWindow.Visible = true;
                        m_EditAxesValues.FormVisible = true;
                        if (!m_EditAxesValues.Enabled)
                        {
                            m_EditAxesValues.Enabled = true;
                        }
                    }
                }
                else if (m_EditAxesValues != null && m_EditAxesValues.FormVisible == true)
                {
                    MainClass.PathTargetViewToolWindow.Visible = bPathTargetShownBefore;
                    MainClass.PathTargetViewToolWindow.Control.Controls.Clear();
                    m_EditAxesValues.ResetControl();
                    m_EditAxesValues.FormVisible = false;
                }
            }
            catch (System.Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, htString, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }
        /// <summary>
        /// Forwards the panel's request straight to ToolIndicatorShow.
        /// </summary>
        private void m_EditAxesValues_UpdateToolIndicator(object r, System.EventArgs e)
        {
            ToolIndicatorShow();
        }

        /// <summary>
        /// Uses the same protocol as m_EditInst_CreateGenData: Action 0 opens an undo step under
        /// the name the panel supplies, and any other value ends one.
        /// </summary>
        private void m_EditAxesValues_UndoHandler(object r, PathViewEventData e)
        {
            if (e.Action == PathViewEventData.UndoEventAction.Start)
            {
                MainClass.UndoStepStart(e.UndoStepName, false);
            }
            else
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// The undo step name comes from the panel's UndoEventData rather than from the task name,
        /// so the apply joins the naming the panel uses for its own steps. A failed write is rolled
        /// back and logged, and the step is ended either way.
        /// </summary>
        private void m_EditAxesValues_ApplyPressed(object r, System.EventArgs e)
        {
            string htString;
            htString = m_EditAxesValues.UndoEventData.UndoStepName;
            MainClass.UndoStepStart(htString, false);
            try
            {
                PathItem pathItem = ItemLists.ActiveView.ActivePathItem;
                // For a Cartesian target, only the external axes are written, and the approach or
                // depart point linked at this index is then updated. For a joint target, both robot
                // and external axes are written. An item with neither still runs the sync pass and the
                // refresh.
                if (pathItem.HasTarget)
                {
                    pathItem.LgTarget.SetExternalAxes(m_EditAxesValues.ExternalAxesValues, true, true);
                    ItemLists.ActiveView.UpdateApproachOrDepartPoint(pathItem.Index);
                }
                else if (pathItem.HasJointTarget)
                {
                    pathItem.JointTarget.SetRobotAxes(m_EditAxesValues.RobotAxesValues, true);
                    pathItem.JointTarget.SetExternalAxes(m_EditAxesValues.ExternalAxesValues, true);
                }

                // An empty SyncIdentName means the item is not synchronized, and the loop over the
                // other views is skipped.
                if (pathItem.SyncMoveData.SyncIdentName != string.Empty)
                {
                    for (int i = 0; i < ItemLists.List.Count; i++)
                    {
                        ItemListView myView = ItemLists.List[i];
                        // Views without open nodes are skipped, and so is the active view itself,
                        // matched by PathViewListIndex. Only other views that are open are searched
                        // for the counterpart.
                        if ((myView.HasOpenNodes && myView.PathViewListIndex != ItemLists.ActiveView.PathViewListIndex))
                        {
                            PathItem syncedItem = myView.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
                            if (syncedItem != null)
                            {
                                if (syncedItem.HasTarget)
                                {
                                    // A counterpart found by sync ident and ident number has its
                                    // configuration status reset to 0, but only when it carries a
                                    // Cartesian target.
                                    syncedItem.LgTarget.SetConfigurationStatus(0);
                                }
                            }
                        }
                    }
                }

                // The views are refreshed before the undo step is ended, so the refresh belongs to the
                // same undo step as the axis changes.
                pvUpdateTargetDataViews();
            }
            catch (System.Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, htString, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Clears the flag so a later ShowEditAxesValues call takes the close path, then closes
        /// every target view.
        /// </summary>
        private void m_EditAxesValues_HideForm(object r, System.EventArgs e)
        {
            _ShowEditAxesValues = false;
            CloseAllTargetViews();
        }

        #endregion "ShowEditAxesValues"


        #endregion "Events"
    }
}
