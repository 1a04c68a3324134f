/*
 * Context-menu handlers for the machining browser's tree. Most follow one pattern: read the
 * selected tree node and its Tag, find the logical task, and build an undo step name from the task
 * name, an action and the node text. The change itself runs between MainClass.UndoStepStart and
 * UndoStepEnd; any exception rolls the step back and is logged instead of rethrown. Tree edits are
 * written back through LgTask.SaveMachiningDataStructure, called on an ancestor node. Schedule
 * edits then call UpdateSchedule. Template import and export go through .prt files chosen in file
 * dialogs.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewForms;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;


namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    public partial class PpBrowser : UserControl
    {
        #region Event

        #region Path
        /// <summary>
        /// Reverses the selected path by handing the selected node to pathReverse inside one undo
        /// step. Unlike the show and hide handlers, it logs nothing on success, only on failure.
        /// </summary>
        private void mnuPathReverse_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode tn = ActiveTabView.SelectedNode;

            NodeBase nodeBase = tn.Tag as NodeBase;
            // GetLgTask resolves the logical task from the node's Tag; its task name starts every
            // undo step and log entry this handler writes.
            LgTask lgTask = NodeBase.GetLgTask(nodeBase);
            string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Reverse path", tn.Text);

            // The finally block always calls UndoStepEnd, so the step is closed whether the action
            // succeeded or was rolled back.
            MainClass.UndoStepStart(stepName, false);
            try
            {
                this.pathReverse(this.ActiveTabView.SelectedNode);
            }
            catch (Exception ex)
            {
                // The rollback comes before the log entry, and the exception is not rethrown, so
                // the menu click always returns normally.
                MainClass.UndoStepRollback();
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }
        /// <summary>
        /// Deletes a path procedure after a Yes/No confirmation. It removes the procedure from the
        /// task and the matching instruction from the parent surface solution's path. It refreshes
        /// any open path-browser list showing it, checks the go-home path, and saves the machining
        /// structure.
        /// </summary>
        private void mnuPathRemove_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode tn = ActiveTabView.SelectedNode;

            // This direct cast runs before the undo step opens, so a Tag of any other type throws
            // here with nothing started or rolled back.
            NodePathProcedure nodePth = (NodePathProcedure)tn.Tag;
            string specifiedName = nodePth.LgPath.Path.Name;
            UserMessage ms = new UserMessage(specifiedName, UserMessage.eType.DeletePath);
            DialogResult dlr = ms.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);

            if (dlr == DialogResult.Yes)
            {
                Station station = (Station)Project.ActiveProject;
                // The task is rebuilt from the controller and task indices stored on the node,
                // rather than through NodeBase.GetLgTask.
                LgTask lgTask = new LgTask(station.Irc5Controllers[nodePth.ControllerIndex].Tasks[nodePth.TaskIndex]);

                // The parent is captured up front because a TreeNode's Parent becomes null once
                // the node is removed from its collection, and the later save and reselection need
                // it.
                TreeNode tnParent = tn.Parent;
                string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Remove path", nodePth.LgPath.Path.Name);

                MainClass.UndoStepStart(stepName, false);
                try
                {
                    lgTask.RemovePathProcedure(specifiedName, true);

                    //Remove from Machining Structure
                    NodeMachiningSurfaceSolution nodeMachiningSurfaceSolution = tnParent.Tag as NodeMachiningSurfaceSolution;
                    // Only the first instruction whose name equals the node text is removed. The
                    // break is required because the collection is being enumerated, and continuing
                    // after Remove would step an invalidated enumerator. With two instructions
                    // named the same, only the earlier one goes.
                    foreach (RsInstruction rsInstruction in nodeMachiningSurfaceSolution.LgSurfaceSolutionProc.Path.Instructions)
                    {
                        if (rsInstruction.Name == tn.Text)
                        {
                            nodeMachiningSurfaceSolution.LgSurfaceSolutionProc.Path.Instructions.Remove(rsInstruction);
                            break;
                        }
                    }

                    ActiveTabView.Refresh();

                    //Remove from pathBrowser
                    if (m_PathView != null)
                    {
                        // PathViewListIndex picks the path-browser list tied to this node. That
                        // list is refreshed only if it has open nodes, belongs to the same
                        // controller and task, and currently has this path open.
                        ppUserControls.ItemListView itemListView = this.m_PathView.ItemLists.List[nodePth.PathViewListIndex];
                        if (itemListView.HasOpenNodes && itemListView.ControllerIndex == nodePth.ControllerIndex && itemListView.TaskIndex == nodePth.TaskIndex && itemListView.PathIsOpen(specifiedName))
                        {
                            itemListView.RefreshItemList(true);
                        }
                    }

                    lgTask.ValidateGoHomepath();
                    tnParent.Nodes.Remove(tn);
                    // The save is made from the node three levels above the surface-solution node,
                    // using tnParent because tn may already be detached.
                    lgTask.SaveMachiningDataStructure(tnParent.Parent.Parent.Parent);

                    // The selection moves to the surface-solution node so it no longer points at
                    // the deleted path.
                    ActiveTabView.SelectedNode = tnParent;
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
            }
        }

        /// <summary>
        /// Shows the selected path in the 3D view. The second argument of SelectPath is true here
        /// and false in the hide handler. UpdateTreeNode then redraws the tree node to match, and
        /// success is logged.
        /// </summary>
        private void mnuPathShow_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            NodePathProcedure nodePth = ActiveTabView.SelectedNode.Tag as NodePathProcedure;
            Station station = Project.ActiveProject as Station;
            // The RsTask is looked up by the node's stored controller and task indices and is used
            // only for its name in the undo step.
            RsTask rsTask = station.Irc5Controllers[nodePth.ControllerIndex].Tasks[nodePth.TaskIndex];
            string stepName = UserMessage.GetUndoStepName(rsTask.Name, "Show path", nodePth.LgPath.Path.Name + " in 3D view");

            MainClass.UndoStepStart(stepName, false);
            try
            {
                nodePth.SelectPath(false, true);
                nodePth.UpdateTreeNode(this.ActiveTabView.SelectedNode);
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Information, stepName, ResManager.GetString("_SUCCEED"));
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Mirror of the show handler: SelectPath gets false as its second argument, the node is
        /// redrawn, and success is logged under a "Hide path" step.
        /// </summary>
        private void mnuPathHide_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            NodePathProcedure nodePth = (NodePathProcedure)ActiveTabView.SelectedNode.Tag;

            Station station = (Station)Project.ActiveProject;
            RsTask rsTask = station.Irc5Controllers[nodePth.ControllerIndex].Tasks[nodePth.TaskIndex];
            string stepName = UserMessage.GetUndoStepName(rsTask.Name, "Hide path", nodePth.LgPath.Path.Name + " from 3D view");

            MainClass.UndoStepStart(stepName, false);
            try
            {
                nodePth.SelectPath(false, false);
                nodePth.UpdateTreeNode(this.ActiveTabView.SelectedNode);
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Information, stepName, ResManager.GetString("_SUCCEED"));
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /// <summary>
        /// Opens the path's settings in the properties tool window through a PreviewPathEditor
        /// built on the selected tree node. The undo step wraps the creation and display of that
        /// editor.
        /// </summary>
        private void mnuPathShowProperties_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode tn = ActiveTabView.SelectedNode;

            // The Tag is cast to NodePathProcedure but held as NodeBase, which is all GetLgTask
            // needs.
            NodeBase nodeBase = tn.Tag as NodePathProcedure;
            LgTask lgTask = NodeBase.GetLgTask(nodeBase);
            string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Show properties of path", tn.Text);

            MainClass.UndoStepStart(stepName, false);
            try
            {
                PpSettingCtrl.PreviewPathEditor editor = new PpSettingCtrl.PreviewPathEditor(tn);
                MainClass.PropertiesToolWindow.ShowSettingEditor(editor);
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }
        #endregion
        #region ScheduleSolution
        /// <summary>
        /// Moves the selected schedule entry one place up among its siblings, saves the structure
        /// and updates the schedule.
        /// </summary>
        private void mnuScheduleSolutionMoveUp_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode tn = ActiveTabView.SelectedNode;
            int index = tn.Index;

            // The first entry cannot move up. Returning before UndoStepStart means no empty undo
            // step is recorded.
            if (index == 0)
            {
                return;
            }

            NodeBase nodeBase = tn.Tag as NodeBase;
            LgTask lgTask = NodeBase.GetLgTask(nodeBase);
            string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Move-up", tn.Text);

            MainClass.UndoStepStart(stepName, false);
            try
            {
                // The parent is kept in a local because tn.Parent is null between Remove and
                // Insert.
                TreeNode node = tn.Parent;
                node.Nodes.Remove(tn);
                // After removal the list is one shorter, so inserting at index - 1 swaps the node
                // with its former predecessor. For example, a node at index 2 of 4 is removed,
                // leaving 3 nodes, and is inserted at 1, ahead of the old index-1 node.
                node.Nodes.Insert(index - 1, tn);
                // The node is reselected because removing it from the tree can move the selection
                // elsewhere.
                ActiveTabView.SelectedNode = node.Nodes[index - 1];

                // tn is attached again here, so tn.Parent.Parent is the schedule's owner node. The
                // structure is saved before UpdateSchedule reads it.
                lgTask.SaveMachiningDataStructure(tn.Parent.Parent);
                lgTask.UpdateSchedule();
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }
        /// <summary>
        /// Moves the selected schedule entry one place down, mirroring the move-up handler.
        /// </summary>
        private void mnuScheduleSolutionMoveDown_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode tn = ActiveTabView.SelectedNode;
            int index = tn.Index;

            // The last sibling cannot move down. The handler returns before any undo step is
            // opened.
            if (index == tn.Parent.Nodes.Count - 1)
            {
                return;
            }

            NodeBase nodeBase = tn.Tag as NodeBase;
            LgTask lgTask = NodeBase.GetLgTask(nodeBase);
            string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Move-down", tn.Text);

            MainClass.UndoStepStart(stepName, false);
            try
            {
                TreeNode node = tn.Parent;
                node.Nodes.Remove(tn);
                // Inserting at index + 1 into the shortened list places the node after its former
                // successor. For example, index 1 of 4: after removal 3 remain (0..2), and
                // insertion at 2 lands it after the node that was at index 2.
                node.Nodes.Insert(index + 1, tn);

                ActiveTabView.SelectedNode = node.Nodes[index + 1];

                lgTask.SaveMachiningDataStructure(tn.Parent.Parent);
                lgTask.UpdateSchedule();
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }
        /// <summary>
        /// Removes one schedule entry after confirmation, then saves from the schedule's parent and
        /// updates the schedule. Unlike most handlers here, it does not clear the context menu
        /// first.
        /// </summary>
        private void mnuScheduleSolutionRemove_Click(object sender, System.EventArgs e)
        {
            TreeNode tn = ActiveTabView.SelectedNode;
            NodeScheduleSolution nodeBase = tn.Tag as NodeScheduleSolution;

            string specifiedName = nodeBase.LgScheduleSolutionProc.Path.Name;
            UserMessage ms = new UserMessage(specifiedName, UserMessage.eType.DeleteScheduleSolution);
            DialogResult dlr = ms.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
            if (dlr == DialogResult.Yes)
            {
                // Captured before the removal, since tn.Parent is null afterwards and the save
                // needs tnParent.Parent.
                TreeNode tnParent = tn.Parent;
                LgTask lgTask = NodeBase.GetLgTask(tn.Tag as NodeBase);
                string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Remove schedule path", tn.Text);

                MainClass.UndoStepStart(stepName, false);
                try
                {
                    tnParent.Nodes.Remove(tn);

                    lgTask.SaveMachiningDataStructure(tnParent.Parent);
                    lgTask.UpdateSchedule();
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
            }
        }
        /// <summary>
        /// Empties the selected schedule node after a confirmation that always names "Solutions".
        /// If the node already has no children, it still saves and updates the schedule.
        /// </summary>
        private void mnuScheduleClearAllItems_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode tn = ActiveTabView.SelectedNode;

            String specifiedName = "Solutions";
            NodeBase nodeBase = tn.Tag as NodeBase;
            LgTask lgTask = NodeBase.GetLgTask(nodeBase);

            UserMessage ms = new UserMessage(specifiedName, UserMessage.eType.DeleteSchedule);
            DialogResult dlr = ms.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
            if (dlr == DialogResult.Yes)
            {
                // This overload takes no object name, so the step names only the task and the
                // action.
                string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Clear schedule");

                MainClass.UndoStepStart(stepName, false);
                try
                {
                    tn.Nodes.Clear();

                    // The save starts from the schedule node's parent, one level above the cleared
                    // node.
                    lgTask.SaveMachiningDataStructure(tn.Parent);
                    lgTask.UpdateSchedule();
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();

                    MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
            }
        }
        #endregion
        #region Calib WOBJ
        /// <summary>
        /// Removes one calibration work object from the task and the tree. If exactly five children
        /// are left under its calibration node, that whole calibration is removed as well, then the
        /// structure is saved.
        /// </summary>
        private void mnuCalibWOBJRemove_Click(object sender, System.EventArgs e)
        {
            TreeNode tn = ActiveTabView.SelectedNode;

            NodeCalibWOBJ nodeCalibWOBJ = tn.Tag as NodeCalibWOBJ;
            String specifiedName = nodeCalibWOBJ.WorkObject.Name;

            UserMessage ms = new UserMessage(specifiedName, UserMessage.eType.DeleteWorkObj);
            DialogResult dlr = ms.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
            if (dlr == DialogResult.Yes)
            {
                // The task is resolved from the Tag of the calibration work object, which was
                // already cast above.
                LgTask lgTask = NodeBase.GetLgTask(nodeCalibWOBJ);
                string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Remove calibration work-object", tn.Text);

                MainClass.UndoStepStart(stepName, false);
                try
                {
                    // The node three levels up is captured before tn is detached, because after
                    // removal tn.Parent is null and the path to it is lost.
                    TreeNode tnParent = tn.Parent.Parent.Parent;
                    //delete CalibWOBJ
                    lgTask.RemoveCalibWOBJ(tn.Parent.Text, tn.Text);
                    // The calibration node is kept in a local because tn.Parent is no longer
                    // reachable once tn is removed on the next line.
                    TreeNode tnCalibrationParent = tn.Parent;
                    //then remove wobj node
                    tn.Parent.Nodes.Remove(tn);

                    //if 5 wobj nodes remain, the calib node is removed too
                    if (tnCalibrationParent.Nodes.Count == 5)
                    {
                        lgTask.RemoveCalibration(tnCalibrationParent.Text);
                        tnCalibrationParent.Parent.Nodes.Remove(tnCalibrationParent);
                    }

                    // The save uses the ancestor captured at the start, which stays valid even
                    // when the calibration node itself was removed.
                    lgTask.SaveMachiningDataStructure(tnParent);
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
            }
        }
        #endregion

        #region Calibration

        /// <summary>
        /// Removes a whole calibration after confirmation. The dialog shows the calibration's path
        /// name, while the task removal uses the tree node's text.
        /// </summary>
        private void mnuCalibRemove_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode tn = ActiveTabView.SelectedNode;

            NodeCalibration nodeCalib = tn.Tag as NodeCalibration;
            String specifiedName = nodeCalib.LgCalibrationProc.Path.Name;
            UserMessage ms = new UserMessage(specifiedName, UserMessage.eType.DeleteCalibration);
            DialogResult dlr = ms.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);

            if (dlr == DialogResult.Yes)
            {
                LgTask lgTask = NodeBase.GetLgTask(nodeCalib);
                string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Remove calibration", tn.Text);

                MainClass.UndoStepStart(stepName, false);
                try
                {
                    // The grandparent is captured before the node is detached, since the save
                    // below needs it and tn.Parent becomes null after removal.
                    TreeNode tnParent = tn.Parent.Parent;

                    lgTask.RemoveCalibration(tn.Text);
                    tn.Parent.Nodes.Remove(tn);

                    lgTask.SaveMachiningDataStructure(tnParent);
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
            }
        }

        #endregion

        #region CalibPoint
        /// <summary>
        /// Shows a calibration point's settings by passing the selected node to a
        /// CalibrationPointEditor in the properties tool window, inside one undo step.
        /// </summary>
        private void mnuCalibPointShowProperties_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode tn = ActiveTabView.SelectedNode;

            NodeBase nodeBase = tn.Tag as NodeCalibPoint;
            LgTask lgTask = NodeBase.GetLgTask(nodeBase);
            string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Show properties of calibration point", tn.Text);

            MainClass.UndoStepStart(stepName, false);
            try
            {
                PpSettingCtrl.CalibrationPointEditor editor = new PpSettingCtrl.CalibrationPointEditor(tn);
                MainClass.PropertiesToolWindow.ShowSettingEditor(editor);
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }
        #endregion
        #region MachiningProcessTemplate
        /// <summary>
        /// Opens the machining template's properties form. ShowDialog is modal, so the undo step
        /// stays open while the form is shown, and whatever the form changes falls inside that
        /// step.
        /// </summary>
        private void mnuProcessTemplateShowProperties_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode tn = ActiveTabView.SelectedNode;

            NodeBase nodeBase = tn.Tag as NodeBase;
            LgTask lgTask = NodeBase.GetLgTask(nodeBase);
            string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Show properties of machining template", tn.Text);

            MainClass.UndoStepStart(stepName, false);
            try
            {
                FormProcessProperties form = new FormProcessProperties(ResManager.GetString("BRW_POPUPMENU_PROPERTIES"), this.ActiveTabView.SelectedNode);
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }


        /// <summary>
        /// Imports machining templates from a chosen .prt file into the task, then reloads the
        /// template nodes under the selected node. No undo step is used: failures go to a message
        /// box and to the log.
        /// </summary>
        private void mnuProcessTemplatesImport_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode tn = ActiveTabView.SelectedNode;

            //Get controller , task and lg task
            NodeBase nodeBase = ActiveTabView.SelectedNode.Tag as NodeBase;
            LgTask lgTask = NodeBase.GetLgTask(nodeBase);

            Stream myStream;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = ResManager.GetString("BRW_POPUPMENU_IMPORT_PROC_TMPL_FORM");
            openFileDialog.InitialDirectory = AppSettings.cProcTemplateDirectory;
            openFileDialog.ValidateNames = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.DefaultExt = "prt";
            // In the filter string, the text before the bar is what the dialog shows and the
            // pattern after it selects the .prt files.
            openFileDialog.Filter = "MachiningTemplates" + " (*.prt)| *.prt";

            try
            {
                // Passing the main window as owner keeps the dialog modal to it. Cancel skips the
                // whole import without any log entry.
                if (openFileDialog.ShowDialog(UIEnvironment.MainWindow).Equals(DialogResult.OK))
                {
                    if ((myStream = openFileDialog.OpenFile()) != null)
                    {
                        using (myStream)
                        {
                            // The stream and the selected tree node are both handed over, so the
                            // import reads from the file and can attach to the node.
                            lgTask.ImportMachiningProcessTypeTempalates(myStream, tn);
                            // The stream is closed before the templates are reloaded into the
                            // tree. The using block's later Dispose on an already closed stream
                            // does nothing more.
                            myStream.Close();
                            // The reload reuses the controller, task and path-view indices stored
                            // on the selected node.
                            this.LoadApplicationPropertyTemplates(tn, nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex, true);

                            MainClass.OutputLog(RobotStudio.LogMessageSeverity.Information, lgTask.Task.Name + ": Import machining templates", ResManager.GetString("_COMPLETELY"));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Import machining templates failed:" + ex.Message,
                                    ResManager.GetString("PP_APPNAME"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);

                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, "Import machining templates failed.", ex.Message);
            }
        }

        /// <summary>
        /// Writes the task's machining process property types as XML to a chosen .prt file. The
        /// undo step opens only after the user confirms the file name; cancelling does nothing.
        /// </summary>
        private void mnuProcessTemplatesExport_Click(object sender, System.EventArgs e)
        {
            NodeTemplateProcessTypeList nodeTempProcType = ActiveTabView.SelectedNode.Tag as NodeTemplateProcessTypeList;
            Station station = (Station)Project.ActiveProject;
            RsTask rsTask = station.Irc5Controllers[nodeTempProcType.ControllerIndex].Tasks[nodeTempProcType.TaskIndex];

            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Title = ResManager.GetString("BRW_POPUPMENU_EXPORT_PROC_TMPL_FORM");
            saveFileDialog.InitialDirectory = AppSettings.cProcTemplateDirectory;
            saveFileDialog.ValidateNames = true;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.CheckFileExists = false;
            // Together with CheckFileExists = false, this lets the user name a new file while
            // asking before replacing an existing one.
            saveFileDialog.OverwritePrompt = true;

            saveFileDialog.DefaultExt = "prt";
            saveFileDialog.FileName = "MyMachiningTemplates" + ".prt";
            saveFileDialog.Filter = "MachiningTemplates" + " (*.prt)| *.prt";

            if (saveFileDialog.ShowDialog(UIEnvironment.MainWindow).Equals(DialogResult.OK))
            {
                string stepName = UserMessage.GetUndoStepName(rsTask.Name, "Export machining templates");

                MainClass.UndoStepStart(stepName, false);

                // A fresh LgTask is built from the task resolved by the node's stored controller
                // and task indices.
                LgTask lgTask = new LgTask(rsTask);
                try
                {
                    // The serializer is created for ApplicationPropertyCollection, so the value
                    // serialized below must be of that type for the XML to be produced.
                    XmlSerializer ser = new XmlSerializer(typeof(ApplicationPropertyCollection));
                    // StreamWriter creates the file, or truncates it if it exists, as soon as it
                    // is constructed, before any XML is written.
                    using (StreamWriter writer = new StreamWriter(saveFileDialog.FileName))
                    {
                        string specifiedName = saveFileDialog.FileName.Substring(saveFileDialog.FileName.LastIndexOf('\\'));
                        specifiedName = specifiedName.Trim(new char[] { '\\' });
                        specifiedName = specifiedName.Substring(0, specifiedName.IndexOf('.'));

                        // The writer is closed right after serializing, which flushes the XML to disk
                        // before success is logged.
                        ser.Serialize(writer, lgTask.MachiningProcessPropertiesTypes);
                        writer.Close();
                    }

                    MainClass.OutputLog(RobotStudio.LogMessageSeverity.Information, stepName, ResManager.GetString("_SUCCEED"));
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
            }
        }
        /// <summary>
        /// Duplicates the selected machining template through CreateApplicationPropertyTemplateCopy
        /// within one undo step, logging success or rolling back and logging the error.
        /// </summary>
        private void mnuProcessTemplateCopy_Click(object sender, System.EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode tn = ActiveTabView.SelectedNode;
            NodeBase nodeBase = tn.Tag as NodeBase;
            LgTask lgTask = NodeBase.GetLgTask(nodeBase);

            // The step name carries the source template's node text, so the log shows which
            // template was copied.
            string stepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Copy machining template", tn.Text);

            MainClass.UndoStepStart(stepName, false);
            try
            {
                this.CreateApplicationPropertyTemplateCopy(this.ActiveTabView.SelectedNode);
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Information, stepName, ResManager.GetString("_SUCCEED"));
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(RobotStudio.LogMessageSeverity.Error, stepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }
        #endregion
        #endregion
    }
}
