/*
 * Links the machining tree browser to the active station. Selecting a node selects the matching
 * station objects and refreshes the property editor, and double-clicking a node opens its editor.
 * Dragging reorders path and schedule nodes, and each drop runs inside one undo step. Shift-click
 * ranges are tracked in the begin and end fields. RefreshMultiSelectedTreeNodeBackcolor paints a
 * range and keeps the original colours so they can be put back later, and a double-click copies
 * the painted range into _multiSelectedTreeNodeList before opening the path view. A drag starts in
 * tv_ItemDrag, tv_DragOver picks the effect from the node under the pointer, and tv_DragDrop acts
 * only when the dragged node's type matches that effect.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewForms;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using MachiningPP.Common;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    /// <summary>
    /// The Virtual Controller browser is a tree that containers node inherited from NodeBase.
    /// </summary>
    public partial class PpBrowser : UserControl
    {
        /// <summary>
        /// Called when the tree node is selected and jump to the properties browser
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Every exception in this handler is caught and ignored, so a node that cannot be
            // resolved to a controller and task leaves both the station selection and the property
            // editor unchanged.
            try
            {
                // The node comes from the active view's SelectedNode. Its ControllerIndex and
                // TaskIndex pick the controller in the active station and the task inside that
                // controller.
                NodeBase nb = this.ActiveTabView.SelectedNode.Tag as NodeBase;
                Station stn = Project.ActiveProject as Station;
                RsIrc5Controller cont = stn.Irc5Controllers[nb.ControllerIndex];
                RsTask task = cont.Tasks[nb.TaskIndex];
                // Each branch clears the station selection before adding objects, so only the
                // objects of the current node stay selected. A task node selects the mechanism
                // that runs that task.
                if (nb is NodeTask)
                {
                    Mechanism mh = task.Mechanism;
                    stn.Selection.Clear();
                    stn.Selection.Add(mh);
                }
                else
                {
                    // A machining surface selects all of its faces together, one Add per face in
                    // FaceList.
                    if (nb is NodeMachiningSurface)
                    {
                        stn.Selection.Clear();
                        NodeMachiningSurface ns = nb as NodeMachiningSurface;
                        foreach (Face f in ns.FaceList)
                        {
                            stn.Selection.Add(f);
                        }
                    }
                    else
                    {
                        // A surface solution selects the station path of every direct child that
                        // carries a NodePathProcedure. Children with no tag or with another tag
                        // type are skipped, so a solution with no path children ends with an empty
                        // selection.
                        if (nb is NodeMachiningSurfaceSolution)
                        {
                            stn.Selection.Clear();
                            foreach (TreeNode node in this.ActiveTabView.SelectedNode.Nodes)
                            {
                                if (null != node.Tag)
                                {
                                    NodePathProcedure np = node.Tag as NodePathProcedure;
                                    if (null != np)
                                    {
                                        stn.Selection.Add(np.LgPath.Path);
                                    }
                                }
                            }
                        }
                        else if (nb is NodePathProcedure)
                        {
                            stn.Selection.Clear();
                            stn.Selection.Add(((NodePathProcedure)nb).LgPath.Path);
                        }
                        else if (nb is NodeCalibPoint)
                        {
                            stn.Selection.Clear();
                            stn.Selection.Add(((NodeCalibPoint)nb).LgCalibPoint.Target);
                        }
                        else if (nb is NodeCalibWOBJ)
                        {
                            stn.Selection.Clear();
                            stn.Selection.Add(((NodeCalibWOBJ)nb).WorkObject);
                        }
                        else
                        {
                            // Any other node type leaves the station selection empty rather than
                            // keeping objects from the previously selected node.
                            stn.Selection.Clear();
                        }
                    }
                }
                TreeNode tn = e.Node;
                {
                    // The property editor is refreshed only when the properties tool window
                    // exists, is visible and already hosts a control, and only when that first
                    // control is a SettingEditor. Otherwise nothing is updated.
                    if ((null != MainClass.PropertiesToolWindow) && MainClass.PropertiesToolWindow.Visible && (MainClass.PropertiesToolWindow.Control.Controls.Count > 0))
                    {
                        SettingEditor setting_editor = MainClass.PropertiesToolWindow.Control.Controls[0] as SettingEditor;
                        if (null != setting_editor)
                        {
                            setting_editor.UpdateCtrl(tn);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void tv_DragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Ope the editor by the tree node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_DoubleClick(object sender, EventArgs e)
        {
            // Without an active view or a selected node there is nothing to open, so the handler
            // returns before reading any node data.
            if (this.ActiveTabView == null)
            {
                return;
            }
            if (this.ActiveTabView.SelectedNode == null)
            {
                return;
            }
            TreeNode tn = this.ActiveTabView.SelectedNode;
            NodeBase nb = tn.Tag as NodeBase;
            LgTask lgTask = NodeBase.GetLgTask(nb);
            try
            {
                if (nb is NodePathProcedure)
                {
                    // The list is rebuilt from the last painted shift range (_tnPreSelectedBegin
                    // to _tnPreSelectedEnd) in ascending index order. With no painted range it
                    // stays empty and the path view opens only the selected node. Example: begin
                    // at index 4 and end at index 2 give the range 2..4, so Nodes[2], Nodes[3] and
                    // Nodes[4] of the begin node's parent are added.
                    this._multiSelectedTreeNodeList.Clear();
                    if (this._tnPreSelectedBegin != null && this._tnPreSelectedEnd != null)
                    {
                        TreeNode parentNode = this._tnPreSelectedBegin.Parent;
                        int iBegin;
                        int iEnd;
                        this.GetNodeBeginEndIndex(this._tnPreSelectedBegin, this._tnPreSelectedEnd, out iBegin, out iEnd);
                        for (int i = iBegin; i <= iEnd; i++)
                        {
                            this._multiSelectedTreeNodeList.Add(parentNode.Nodes[i]);
                        }
                    }
                    this.OpenSelectedNodeInPathView();
                }
                else
                {
                    // The process properties node opens a modal dialog. Approach and depart
                    // targets share one editor type, which is shown in the properties tool window.
                    // A machining process node opens the parameter form, and a calibration point
                    // gets its own editor. Any other node type does nothing on double-click.
                    if (nb is NodeTemplateApplicationProperty)
                    {
                        FormProcessProperties formProperties = new FormProcessProperties(ResManager.GetString("BRW_POPUPMENU_PROPERTIES"), this.ActiveTabView.SelectedNode);
                        formProperties.ShowDialog();
                    }
                    else if (nb is NodeTemplateApproachTarget)
                    {
                        ApproachDepartTargetEditor editor = new ApproachDepartTargetEditor(tn);
                        MainClass.PropertiesToolWindow.ShowSettingEditor(editor);
                    }
                    else if (nb is NodeTemplateDepartTarget)
                    {
                        ApproachDepartTargetEditor editor = new ApproachDepartTargetEditor(tn);
                        MainClass.PropertiesToolWindow.ShowSettingEditor(editor);
                    }
                    else if (nb is NodeTemplateMachiningPGS)
                    {
                        NodeTemplateMachiningPGS nm = tn.Tag as NodeTemplateMachiningPGS;
                        this.ShowEditMachiningProcessParaForm(tn, nm);
                    }
                    else if (nb is NodeCalibPoint)
                    {
                        CalibrationPointEditor editor = new CalibrationPointEditor(tn);
                        MainClass.PropertiesToolWindow.ShowSettingEditor(editor);
                    }
                }
            }
            catch (Exception ex)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, tn.Text, ResManager.GetString("_FAILED") + ex.Message);
            }
        }

        /// <summary>
        /// Check the drag item whether can be dropped into the drag target
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_DragOver(object sender, DragEventArgs e)
        {
            // Only a TreeNode dragged within the active view is considered. For other data, for
            // the pointer over empty space, or for pairs not handled below, the Effect is left
            // unchanged.
            if (e.Data.GetDataPresent(typeof(TreeNode)) && sender.Equals(this.ActiveTabView))
            {
                TreeNode dragNode = e.Data.GetData(typeof(TreeNode)) as TreeNode;

                Point tvp = this.ActiveTabView.PointToClient(new Point(e.X, e.Y));
                TreeNode dropnode = this.ActiveTabView.GetNodeAt(tvp);
                if (dropnode == null)
                {
                    return;
                }
                NodeBase nb = dropnode.Tag as NodeBase;
                // Over a schedule or a schedule solution, a dragged surface solution copies and
                // any other node moves. tv_DragDrop acts only when the source type matches the
                // effect, so a path node over a schedule shows Move but changes nothing when
                // dropped.
                if (nb is NodeSchedule || nb is NodeScheduleSolution)
                {
                    if (dragNode.Tag is NodeMachiningSurfaceSolution)
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                }
                // A path dragged over another path may move. tv_DragDrop later accepts this only
                // if both paths share the same parent.
                if (nb is NodePathProcedure && dragNode.Tag is NodePathProcedure)
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Add the TreeNode according to the cuurent drag drop status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)) && sender.Equals(this.ActiveTabView))
            {
                bool succeed = false;
                TreeNode ds = e.Data.GetData(typeof(TreeNode)) as TreeNode;
                NodeBase nb = ds.Tag as NodeBase;
                Point point = new Point(e.X, e.Y);
                Point tvp = this.ActiveTabView.PointToClient(point);
                TreeNode dt = this.ActiveTabView.GetNodeAt(tvp);
                if (dt == null)
                {
                    return;
                }
                // The undo step is named from the dragged node's task and the texts of both nodes.
                // It is opened before any change and always closed in finally. An exception rolls
                // the step back and logs the message as a failure.
                LgTask lgTask = NodeBase.GetLgTask(ds.Tag as NodeBase);
                string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Drag-drop from " + ds.Text + " to " + dt.Text);
                MainClass.UndoStepStart(undoStepName, false);
                try
                {
                    // Dropping a node onto itself skips every change, including the save and the
                    // schedule update. Nothing is logged, because succeed stays false.
                    if (!dt.Equals(ds))
                    {
                        // A copied surface solution becomes a new NodeScheduleSolution node that
                        // wraps it, and UpdateTreeNode fills in the node's display. Dropped on a
                        // schedule, it becomes that schedule's first child. Dropped on a schedule
                        // solution, it is inserted right after that entry. The new node is then
                        // selected.
                        if (ds.Tag is NodeMachiningSurfaceSolution && e.Effect == DragDropEffects.Copy)
                        {
                            if (dt.Tag is NodeSchedule)
                            {
                                TreeNode treeNode = new TreeNode();
                                NodeScheduleSolution ns = new NodeScheduleSolution(ds.Tag as NodeMachiningSurfaceSolution);
                                treeNode.Tag = ns;
                                ns.UpdateTreeNode(treeNode);
                                dt.Nodes.Insert(0, treeNode);
                                this.ActiveTabView.SelectedNode = dt.Nodes[0];
                                succeed = true;
                            }
                            else if (dt.Tag is NodeScheduleSolution)
                            {
                                TreeNode treeNode = new TreeNode();
                                NodeScheduleSolution ns = new NodeScheduleSolution(ds.Tag as NodeMachiningSurfaceSolution);
                                treeNode.Tag = ns;
                                ns.UpdateTreeNode(treeNode);
                                // Example: a target entry at index 2 puts the new node at index 3,
                                // directly below the target.
                                int index = dt.Index;
                                dt.Parent.Nodes.Insert(index + 1, treeNode);
                                this.ActiveTabView.SelectedNode = dt.Parent.Nodes[index + 1];
                                succeed = true;
                            }
                        }
                        else if (ds.Tag is NodeScheduleSolution && e.Effect == DragDropEffects.Move)
                        {
                            // A moved schedule entry is removed first and then inserted. Dropped
                            // on a schedule it becomes the first child, and dropped on another
                            // entry it lands just after that entry.
                            if (dt.Tag is NodeSchedule)
                            {
                                dt.Nodes.Remove(ds);
                                dt.Nodes.Insert(0, ds);
                                this.ActiveTabView.SelectedNode = dt.Nodes[0];
                                succeed = true;
                            }
                            else if (dt.Tag is NodeScheduleSolution)
                            {
                                dt.Parent.Nodes.Remove(ds);
                                // dt.Index is read after ds has been removed. Example: ds at index
                                // 1 and dt at index 3 leave dt at index 2 after the removal, so ds
                                // is inserted at 3, right after dt, and that same index is then
                                // selected.
                                dt.Parent.Nodes.Insert(dt.Index + 1, ds);
                                this.ActiveTabView.SelectedNode = dt.Parent.Nodes[dt.Index + 1];
                                succeed = true;
                            }
                        }
                        else if (ds.Tag is NodePathProcedure && e.Effect == DragDropEffects.Move)
                        {
                            NodePathProcedure np = ds.Tag as NodePathProcedure;
                            // A path can move after a sibling path in the same surface solution,
                            // or onto its own parent surface solution to become the first child.
                            // Drops onto any other node change nothing.
                            if (dt.Parent.Equals(ds.Parent))
                            {
                                // The move is refused when the dragged path is open. It is also
                                // refused when the target path and the node after it are both
                                // open, so an open path is never moved and nothing is placed
                                // between two open neighbours.
                                bool bCanMove = true;
                                if (np.PathIsOpen)
                                {
                                    bCanMove = false;
                                }
                                TreeNode nextNode = dt.NextNode;
                                if (nextNode != null && nextNode.Tag is NodePathProcedure)
                                {
                                    NodePathProcedure targetPath = dt.Tag as NodePathProcedure;
                                    NodePathProcedure nextPath = nextNode.Tag as NodePathProcedure;
                                    if (targetPath.PathIsOpen && nextPath.PathIsOpen)
                                    {
                                        bCanMove = false;
                                    }
                                }
                                if (bCanMove)
                                {
                                    // SetInterrelatedPathStatus is called with Disabled on the
                                    // source and target before the tree nodes are reordered.
                                    this.SetInterrelatedPathStatus(ds, dt, ConfigurationStatus.Disabled);
                                    dt.Parent.Nodes.Remove(ds);
                                    dt.Parent.Nodes.Insert(dt.Index + 1, ds);
                                    this.ActiveTabView.SelectedNode = dt.Parent.Nodes[dt.Index + 1];
                                    TreeNode parentNode = dt.Parent;
                                    // The station path of the parent surface solution is reordered
                                    // to match the tree. The first instruction whose name equals
                                    // the dragged node's text is removed and added again, with the
                                    // first instruction named like the target passed as the second
                                    // argument. If either name is not found, the instruction order
                                    // stays as it was.
                                    NodeMachiningSurfaceSolution msSolution = parentNode.Tag as NodeMachiningSurfaceSolution;
                                    foreach (RsInstruction instruction in msSolution.LgSurfaceSolutionProc.Path.Instructions)
                                    {
                                        if (instruction.Name == ds.Text)
                                        {
                                            foreach (RsInstruction targetInstruction in msSolution.LgSurfaceSolutionProc.Path.Instructions)
                                            {
                                                if (targetInstruction.Name == dt.Text)
                                                {
                                                    msSolution.LgSurfaceSolutionProc.Path.Instructions.Remove(instruction);
                                                    msSolution.LgSurfaceSolutionProc.Path.Instructions.Add(instruction, targetInstruction);
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    succeed = true;
                                }
                                else
                                {
                                    // When the move is refused, only a warning is logged. The save
                                    // and schedule update below still run inside the undo step.
                                    MainClass.OutputLog(LogMessageSeverity.Warning, lgTask.Task.Name + ": For path is open, can't move " + ds.Text, ".");
                                }
                            }
                            else if (dt.Tag is NodeMachiningSurfaceSolution && dt.Equals(ds.Parent))
                            {
                                // Moving a path onto its own surface solution is refused only when
                                // the path is open. The neighbour check above does not apply here.
                                bool bCanMove2 = true;
                                if (np.PathIsOpen)
                                {
                                    bCanMove2 = false;
                                }
                                if (bCanMove2)
                                {
                                    this.SetInterrelatedPathStatus(ds, dt, ConfigurationStatus.Disabled);
                                    dt.Nodes.Remove(ds);
                                    dt.Nodes.Insert(0, ds);
                                    this.ActiveTabView.SelectedNode = dt.Nodes[0];
                                    // The matching instruction is removed and added again with
                                    // null as the second argument, which mirrors the tree, where
                                    // the path is now the first child.
                                    NodeMachiningSurfaceSolution msn = dt.Tag as NodeMachiningSurfaceSolution;
                                    foreach (RsInstruction draggedInstruction in msn.LgSurfaceSolutionProc.Path.Instructions)
                                    {
                                        if (draggedInstruction.Name == ds.Text)
                                        {
                                            msn.LgSurfaceSolutionProc.Path.Instructions.Remove(draggedInstruction);
                                            msn.LgSurfaceSolutionProc.Path.Instructions.Add(draggedInstruction, null);
                                            break;
                                        }
                                    }
                                    succeed = true;
                                }
                                else
                                {
                                    MainClass.OutputLog(LogMessageSeverity.Warning, lgTask.Task.Name + ": For path is open, can't move " + ds.Text, ".");
                                }
                            }
                        }
                        // This runs after every branch, even one that changed nothing. The task's
                        // machining data is saved from the task node found by the dragged node's
                        // controller and task indices, and then the schedule is rebuilt, all
                        // inside the open undo step.
                        lgTask.SaveMachiningDataStructure(this.GetTaskNode(nb.ControllerIndex, nb.TaskIndex));
                        lgTask.UpdateSchedule();
                    }
                    // A success message is written only when one of the branches actually changed
                    // the tree.
                    if (succeed)
                    {
                        MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
                    }
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
            }
        }

        /// <summary>
        /// Assign the drag info
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only left-button drags start a drag. The allowed effect depends on the node type:
            // surface solutions copy, while schedule entries and paths move. Other node types
            // never start a drag. DoDragDrop returns only when the drag operation ends.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            TreeNode tn = e.Item as TreeNode;
            NodeBase nb = tn.Tag as NodeBase;
            if (nb is NodeMachiningSurfaceSolution)
            {
                this.DoDragDrop(tn, DragDropEffects.Copy);
            }
            if (nb is NodeScheduleSolution)
            {
                this.DoDragDrop(tn, DragDropEffects.Move);
            }
            if (nb is NodePathProcedure)
            {
                this.DoDragDrop(tn, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Select the treenode according to the position of the mouse whose keys are pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_MouseDown(object sender, MouseEventArgs e)
        {
            // Both left and right presses move the tree selection to the node under the pointer,
            // so AfterSelect and the context menu act on the clicked node. Only a left press
            // updates the shift-range tracking.
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Left)
            {
                if (this.ActiveTabView != null)
                {
                    TreeNode selectedNode = this.ActiveTabView.GetNodeAt(e.X, e.Y);
                    if (selectedNode != null)
                    {
                        this.ActiveTabView.SelectedNode = selectedNode;
                        if (e.Button == MouseButtons.Left)
                        {
                            this.DealwithMouseLeftShiftKey(selectedNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pop the mouse right menu according to the position of the mouse pointer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_MouseUp(object sender, MouseEventArgs e)
        {
            // On right button release over a node, the shift range is kept or cleared first. Then
            // the context menu is rebuilt for the selected node and shown at the pointer.
            if (e.Button == MouseButtons.Right && this.ActiveTabView != null)
            {
                TreeNode selectedNode = this.ActiveTabView.GetNodeAt(e.X, e.Y);
                if (selectedNode != null)
                {
                    this.DealwithMouseRightShiftKey(selectedNode);
                    this.CreateContextMenuStrip();
                    this._contextMenu.Show(this.ActiveTabView, new Point(e.X, e.Y));
                }
            }
        }

        /// <summary>
        /// Select the node of the virtual controller browser
        /// </summary>
        /// <param name="tn"></param>
        private void DealwithMouseLeftShiftKey(TreeNode tn)
        {
            // Range tracking applies only to path nodes, and a click on any other node clears the
            // anchor, the end and the multi flag. A plain click on a path makes it the anchor. A
            // shift-click on a sibling of the anchor sets the end and marks a multi-selection. A
            // shift-click on the anchor itself or on a non-sibling records the end but clears the
            // multi flag, so the painted range is removed. A shift-click with no anchor makes the
            // node the anchor.
            NodeBase nb = tn.Tag as NodeBase;
            if (nb is NodePathProcedure)
            {
                if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != Keys.None)
                {
                    if (this._tnNowSelectedBegin != null)
                    {
                        if (tn.Parent.Equals(this._tnNowSelectedBegin.Parent) && !tn.Equals(this._tnNowSelectedBegin))
                        {
                            this._tnNowSelectedEnd = tn;
                            this._bMultiSelectedPath = true;
                        }
                        else
                        {
                            this._tnNowSelectedEnd = tn;
                            this._bMultiSelectedPath = false;
                        }
                    }
                    else
                    {
                        this._bMultiSelectedPath = false;
                        this._tnNowSelectedBegin = tn;
                        this._tnNowSelectedEnd = null;
                    }
                }
                else
                {
                    this._bMultiSelectedPath = false;
                    this._tnNowSelectedBegin = tn;
                    this._tnNowSelectedEnd = null;
                }
            }
            else
            {
                this._bMultiSelectedPath = false;
                this._tnNowSelectedBegin = null;
                this._tnNowSelectedEnd = null;
            }
            // Repainting always follows the state change, so the range colours never lag behind
            // the fields above.
            this.RefreshMultiSelectedTreeNodeBackcolor();
        }

        /// <summary>
        /// Select the tree node by the mouse right 
        /// </summary>
        /// <param name="tn"></param>
        private void DealwithMouseRightShiftKey(TreeNode tn)
        {
            // A right-click inside the painted range leaves the range as it is. A right-click on
            // any node outside it clears the range and restores its colours.
            if (tn.BackColor != AppSettings.MultiSelectedBackColor)
            {
                this._bMultiSelectedPath = false;
                this._tnNowSelectedBegin = null;
                this._tnNowSelectedEnd = null;
                this.RefreshMultiSelectedTreeNodeBackcolor();
            }
        }

        /// <summary>
        /// Returns the two sibling indices in ascending order. Example: begin at index 5 and end at
        /// index 2 give iBegin 2 and iEnd 5. If either node is null, both results are 0, so callers
        /// loop over index 0 only.
        /// </summary>
        private void GetNodeBeginEndIndex(TreeNode tnBegin, TreeNode tnEnd, out int iBegin, out int iEnd)
        {
            iBegin = 0;
            iEnd = 0;
            if (tnBegin != null && tnEnd != null)
            {
                if (tnBegin.Index < tnEnd.Index)
                {
                    iBegin = tnBegin.Index;
                    iEnd = tnEnd.Index;
                }
                else
                {
                    iBegin = tnEnd.Index;
                    iEnd = tnBegin.Index;
                }
            }
        }

        /// <summary>
        /// Change the backcolor of the tree node seleced whose a bit brighter
        /// </summary>
        private void RefreshMultiSelectedTreeNodeBackcolor()
        {
            // In multi mode, the previous range first gets back its saved colours. The list offset
            // is i - iBegin, so for a range 3..5 the list entries 0..2 map to nodes 3..5. The new
            // range's current colours are then saved, its nodes are painted, and it becomes the
            // previous range.
            if (this._bMultiSelectedPath)
            {
                if (this._tnPreSelectedBegin != null && this._tnPreSelectedEnd != null)
                {
                    TreeNode parentNode = this._tnPreSelectedBegin.Parent;
                    int iBegin;
                    int iEnd;
                    this.GetNodeBeginEndIndex(this._tnPreSelectedBegin, this._tnPreSelectedEnd, out iBegin, out iEnd);
                    for (int i = iBegin; i <= iEnd; i++)
                    {
                        parentNode.Nodes[i].BackColor = (Color)this._originPreSelectedTreeNodeColorList[i - iBegin];
                    }
                }
                // When the multi flag is set but no complete new range exists, the method only
                // restores the old colours and leaves the previous-range fields as they were.
                if (this._tnNowSelectedBegin != null && this._tnNowSelectedEnd != null)
                {
                    TreeNode parentNode = this._tnNowSelectedBegin.Parent;
                    int iBegin;
                    int iEnd;
                    this.GetNodeBeginEndIndex(this._tnNowSelectedBegin, this._tnNowSelectedEnd, out iBegin, out iEnd);
                    this._originPreSelectedTreeNodeColorList.Clear();
                    for (int i = iBegin; i <= iEnd; i++)
                    {
                        this._originPreSelectedTreeNodeColorList.Add(parentNode.Nodes[i].BackColor);
                        parentNode.Nodes[i].BackColor = AppSettings.MultiSelectedBackColor;
                    }
                    this._tnPreSelectedBegin = this._tnNowSelectedBegin;
                    this._tnPreSelectedEnd = this._tnNowSelectedEnd;
                    return;
                }
            }
            else if (this._tnPreSelectedBegin != null && this._tnPreSelectedEnd != null)
            {
                TreeNode parentNode = this._tnPreSelectedBegin.Parent;
                // If the end node has left the tree, the end is set to null, and
                // GetNodeBeginEndIndex then returns 0..0, so only the parent's first child is
                // restored.
                if (this._tnPreSelectedEnd.Parent == null)
                {
                    this._tnPreSelectedEnd = null;
                }
                int iBegin;
                int iEnd;
                this.GetNodeBeginEndIndex(this._tnPreSelectedBegin, this._tnPreSelectedEnd, out iBegin, out iEnd);
                for (int i = iBegin; i <= iEnd; i++)
                {
                    NodePathProcedure np = parentNode.Nodes[i].Tag as NodePathProcedure;
                    if (this.IsPathOpen(parentNode.Nodes[i]))
                    {
                        parentNode.Nodes[i].BackColor = np.LgPath.Color;
                    }
                    else
                    {
                        parentNode.Nodes[i].BackColor = (Color)this._originPreSelectedTreeNodeColorList[i - iBegin];
                    }
                }
                this._tnPreSelectedBegin = null;
                this._tnPreSelectedEnd = null;
            }
        }

        /// <summary>
        /// Clean the Virtual Controller's program.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuRobotCleanVC_Click(object sender, EventArgs e)
        {
            // The menu items are cleared so the menu is rebuilt on its next display. The tab
            // control stays disabled from here through the confirmation dialog and the cleaning,
            // and it is enabled again at the end even when the user answers No.
            this._contextMenu.Items.Clear();
            TreeNode tn = this.ActiveTabView.SelectedNode;
            NodeTask nt = (NodeTask)tn.Tag;
            Station stn = (Station)Project.ActiveProject;
            RsIrc5Controller controller = stn.Irc5Controllers[nt.ControllerIndex];
            this._tabContrl.Enabled = false;
            RsTask stnTask = controller.Tasks[nt.TaskIndex];
            // This LgTask wraps the station task so that its name can be used in the log message.
            LgTask lgTask = new LgTask(stnTask);
            bool continueDeal = false;
            DialogResult dr = MessageBox.Show(ResManager.GetString("MSG_DLG_CLEAN_VC_QUESTION"), "Machining", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                continueDeal = true;
            }
            if (continueDeal)
            {
                // The progress bar runs around the undo step. The task modules are cleaned first,
                // and then the entry point is set to main. Any failure rolls the undo step back
                // and logs the message, and the undo step is always closed before the progress bar
                // stops.
                ThreadedProgressPane.StartProgressBar();
                string undoName = UserMessage.GetUndoStepName(stnTask.Name, ResManager.GetString("BRW_POPUPMENU_ROBOT_CLEAN_VC"), nt.Task.Name);
                MainClass.UndoStepStart(undoName, false);
                try
                {
                    MainClass.myVc.CleanTaskModules(stnTask);
                    MainClass.myVc.SetEntryPointToMain(stnTask);
                    MainClass.OutputLog(LogMessageSeverity.Information, lgTask.Task.Name + ": " + ResManager.GetString("BRW_POPUPMENU_ROBOT_CLEAN_VC"), ResManager.GetString("_SUCCEED"));
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(LogMessageSeverity.Error, undoName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
                ThreadedProgressPane.StopProgressBar();
            }
            this._tabContrl.Enabled = true;
        }
    }
}
