/*
 * Context-menu handlers for the program browser, each acting on the node selected in the active
 * tab. Nearly every handler follows one pattern: clear the context menu, read the selected node's
 * Tag to find the task, build an undo step name, open an undo step, and do the work inside try. On
 * any exception it rolls back and logs the failure with the exception message appended, and the
 * finally block always ends the undo step, so every UndoStepStart is paired with exactly one
 * UndoStepEnd. The remove actions first ask the user to confirm, then keep the tree, the stored
 * machining data and the schedule in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    public partial class PpBrowser : UserControl
    {
        /// <summary>
        /// Asks whether to clean the task's program modules before syncing. Yes cleans and syncs,
        /// No only syncs, and Cancel does nothing beyond re-enabling the tab control. On success
        /// the entry point is set to main and success is logged.
        /// </summary>
        private void mnuRobotSyncToVC_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode node = ActiveTabView.SelectedNode;

            // Hard cast: the selected node's Tag must be a NodeTask. Any other tag throws here,
            // before an undo step is opened, so nothing is rolled back or logged.
            TreeViewNodeData.NodeTask nodeTask = (TreeViewNodeData.NodeTask)node.Tag;
            DRAVEVIO.Robotics.RobotStudio.Stations.Station ws = (DRAVEVIO.Robotics.RobotStudio.Stations.Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
            // ControllerIndex and TaskIndex stored on the node data index straight into the active
            // station's controllers and that controller's tasks.
            DRAVEVIO.Robotics.RobotStudio.Stations.RsIrc5Controller controller = ws.Irc5Controllers[nodeTask.ControllerIndex];

            // The tab control stays disabled through the dialog and the sync. It is enabled again
            // at the end of the method whichever answer the user gives.
            _tabContrl.Enabled = false;

            RsTask task = controller.Tasks[nodeTask.TaskIndex];
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = new DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask(task);

            // Both flags start false, so Cancel, or closing the dialog, leaves the sync block
            // skipped entirely.
            bool deleteAllProgramModulesInTask = false;
            bool synchromizeToVc = false;
						//Ask to delete program modules.
						DialogResult result = MessageBox.Show(ResManager.GetString("MSG_DLG_CLEAN_TASK_MODULES_QUESTION"), 
												"Machining", 
												MessageBoxButtons.YesNoCancel, 
												MessageBoxIcon.Question);
						// Yes sets both flags and No sets only the sync flag, so cleaning never
						// happens without a sync.
						if (result == DialogResult.Yes)
						{
							deleteAllProgramModulesInTask = true;
							synchromizeToVc = true;
						}
						else if (result == DialogResult.No)
						{
							synchromizeToVc = true;
						}

            if (synchromizeToVc)
            {
                ArrayList ControllerWatcherList = new ArrayList();
                // The progress bar starts before the undo step opens and stops only after it has
                // ended.
                MachiningPP.Common.ThreadedProgressPane.StartProgressBar();

                // The name is built from the task name, the action text and the node's own task
                // name, and it is reused for the failure log.
                string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(task.Name, "Synchronize to VC", nodeTask.Task.Name);

                MainClass.UndoStepStart(undoStepName, false);

                try
                {
                    // Cleaning runs inside the same undo step as the sync and always before it, so
                    // the sync writes into the cleaned task.
                    if (deleteAllProgramModulesInTask)
                    {
                        MainClass.myVc.CleanTaskModules(task);
                    }

                    // The sync result is stored on lgTask.Synchronized even when it is false. A
                    // false result is then turned into a bare exception so it takes the same
                    // rollback-and-log path as a thrown error.
                    bool taskSynchromized = lgTask.SyncTaskToVC();
                    lgTask.Synchronized = taskSynchromized;
                    if (taskSynchromized == false)
                    {
                        throw (new Exception());
                    }

                    // This runs only after a successful sync. The success log is keyed by task
                    // name plus the action text, not by the undo step name.
                    MainClass.myVc.SetEntryPointToMain(task);
                    MainClass.OutputLog(LogMessageSeverity.Information, lgTask.Task.Name + ": Synchronize to VC", ResManager.GetString("_SUCCEED"));
                }
                catch (Exception ex)
                {
                    // Rollback comes first, then the log entry. UndoStepEnd still runs in finally
                    // after the rollback.
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }

                // Reached on both success and handled failure, because the catch swallows the
                // exception.
                MachiningPP.Common.ThreadedProgressPane.StopProgressBar();
            }

            _tabContrl.Enabled = true;
        }

        /// <summary>
        /// To refresh the node in the tree view
        /// </summary>
				private void mnuRobotRefresh_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode node = ActiveTabView.SelectedNode;
            // Cast to NodeBase, so any node type that carries ControllerIndex and TaskIndex can be
            // refreshed.
            TreeViewNodeData.NodeBase nodeData = (TreeViewNodeData.NodeBase)node.Tag;
            DRAVEVIO.Robotics.RobotStudio.Stations.Station ws = (DRAVEVIO.Robotics.RobotStudio.Stations.Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
            // The task is looked up by the two indices on the node data, and only its name is
            // used, to label the undo step.
            RsTask task = ws.Irc5Controllers[nodeData.ControllerIndex].Tasks[nodeData.TaskIndex];
            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(task.Name, "Refresh");

            // This is the only handler here that passes true as the second argument to
            // UndoStepStart.
            MainClass.UndoStepStart(undoStepName, true);

            try
            {
                // The refresh is applied to the selected node with true as its second argument.
                // Only a failure is logged; success writes nothing.
                TreeViewQuickRefresh(node, true);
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
        /// <summary>
        /// The wizard is shown for the selected node inside one undo step, so whatever it changes
        /// falls into that step and is rolled back if it throws.
        /// </summary>
        private void mnuSurfaceCreateSolution_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = node.Tag as TreeViewNodeData.NodeBase;
            // The task logic object comes from the node data through GetLgTask instead of from
            // controller and task indices.
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);

            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Create surface", node.Text);

            MainClass.UndoStepStart(undoStepName, false);

            try
            {
                ShowWizardForm(node);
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


        /// <summary>
        /// Removing a surface first closes every open path under it, each in its own undo step. It
        /// then deletes matching entries from the 3D view list and removes the surface from the
        /// tree and from the machining data. Finally it saves the data structure and updates the
        /// schedule.
        /// </summary>
        private void mnuSurfaceRemove_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeMachiningSurface nodeSurface = node.Tag as TreeViewNodeData.NodeMachiningSurface;

            // The surface name is used only in the confirmation text; the data removal further
            // down is keyed by node.Text.
            string surface = nodeSurface.SurfaceName;

            DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage message = new DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage(surface, DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.eType.DeleteSurface);
            

            // Button1 is the default. Any answer but Yes leaves the method without opening an undo
            // step.
            DialogResult dlgResult = message.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);

            if (dlgResult == DialogResult.Yes)
            {
                DRAVEVIO.Robotics.RobotStudio.Stations.Station ws = (DRAVEVIO.Robotics.RobotStudio.Stations.Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
                DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = new DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask(ws.Irc5Controllers[nodeSurface.ControllerIndex].Tasks[nodeSurface.TaskIndex]);
                // The parent is captured before the node is removed, because a removed TreeNode no
                // longer has a Parent and parent.Parent is needed for the save.
                TreeNode parent = node.Parent;

                string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Remove surface", node.Text);

                MainClass.UndoStepStart(undoStepName, false);
                try
                {
                    // Only children whose path is open are closed. Each close is a nested undo
                    // step inside the outer one, and its catch swallows failures, so one failed
                    // close is logged but the surface removal continues.
                    foreach (TreeNode child in node.Nodes)
                    {
                        if (child != null)
                        {
                            if (IsPathOpen(child) == true)
                            {
                                TreeViewNodeData.NodeBase childNode = child.Tag as TreeViewNodeData.NodeBase;
                                DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask childLgTask = TreeViewNodeData.NodeBase.GetLgTask(childNode);


                                // The nested step is named from the child's own task and text, so
                                // the log shows which child failed.
                                string undoStepName1 = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(childLgTask.Task.Name, "Close solution", child.Text);

                                MainClass.UndoStepStart(undoStepName1, false);
                                try
                                {
                                    m_PathView.ClosePath(child);
                                }
                                catch (Exception ex)
                                {
                                    MainClass.UndoStepRollback();
                                    MainClass.OutputLog(LogMessageSeverity.Error, undoStepName1, ResManager.GetString("_FAILED") + ex.Message);
                                }
                                finally
                                {
                                    MainClass.UndoStepEnd();
                                }

                            }
                        }
                    }

                    //Remove from 3D view;
                    TreeNode grandParent = node.Parent.Parent.Nodes[1];


                    // For each child, the first entry with the same Text under grandParent is
                    // removed. The break leaves the inner foreach at once after the Remove, so the
                    // modified collection is never enumerated further. Example: children "A","B"
                    // and list "A","A","B" leave one "A".
                    foreach (TreeNode child in node.Nodes)
                    {
                        foreach (TreeNode node3D in grandParent.Nodes)
                        {
                            if (node3D.Text == child.Text)
                            {
                                node3D.Remove();
                                break;
                            }
                        }

                    }


                    // The tree node is removed first, then the surface is removed from the data by
                    // its Text, which is still readable after removal. The data is saved from the
                    // node above the surface list, and the schedule is updated last.
                    parent.Nodes.Remove(node);
                    lgTask.RemoveMachiningSurface(node.Text);
                    lgTask.SaveMachiningDataStructure(parent.Parent);
                    lgTask.UpdateSchedule();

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
        /// Hard cast of the Tag to NodeBase. The editor is built from the node and shown in the
        /// properties tool window, all inside one undo step.
        /// </summary>
        private void mnuSurfaceShowProperties_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = (TreeViewNodeData.NodeBase)node.Tag;
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);

            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Show properties of surface", node.Text);

            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl.PreviewSurfaceEditor pseditor = new DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl.PreviewSurfaceEditor(node);
                MainClass.PropertiesToolWindow.ShowSettingEditor(pseditor);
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

        /// <summary>
        /// The selected node is opened in the path view, and success is logged only when that call
        /// returns without throwing.
        /// </summary>
        private void mnuSolutionOpen_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = node.Tag as TreeViewNodeData.NodeBase;
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);

            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Open solution", node.Text);

            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                OpenSelectedNodeInPathView();
                MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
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

        /// <summary>
        /// The node is closed in the path view inside an undo step. Only a failure is logged.
        /// </summary>
        private void mnuSolutionClose_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();
            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = node.Tag as TreeViewNodeData.NodeBase;
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);

            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Close solution", node.Text);

            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                m_PathView.ClosePath(node);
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


        /// <summary>
        /// The selected node is read again from ActiveTabView and passed to the auto-configuration
        /// routine, inside an undo step named from the node text.
        /// </summary>
        private void mnuSolutionAutoConfiguration_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();
            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = node.Tag as TreeViewNodeData.NodeBase;
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);

            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Solution auto configuration", node.Text);

            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                solutionAutoPathConfiguration(ActiveTabView.SelectedNode);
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

        /// <summary>
        /// All paths of the selected solution are reversed by solutionReverseAllPaths as a single
        /// undo step.
        /// </summary>
        private void mnuSolutionReverse_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = node.Tag as TreeViewNodeData.NodeBase;
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);
            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Reverse solution", node.Text);

            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                solutionReverseAllPaths(ActiveTabView.SelectedNode);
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

        /// <summary>
        /// Every child of the solution node is taken as a NodePathProcedure, deselected with
        /// SelectPath(false, false), and its tree node is updated to match. The show handler below
        /// differs only in passing true as the second argument.
        /// </summary>
        private void mnuSolutionHideAllPaths_Click(object sender, EventArgs e)
        {

            _contextMenu.Items.Clear();

            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeMachiningSurfaceSolution nodeSolution = node.Tag as TreeViewNodeData.NodeMachiningSurfaceSolution;
            DRAVEVIO.Robotics.RobotStudio.Stations.Station ws = (DRAVEVIO.Robotics.RobotStudio.Stations.Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
            RsTask task = ws.Irc5Controllers[nodeSolution.ControllerIndex].Tasks[nodeSolution.TaskIndex];
            // The undo name uses the solution's path name plus "from 3D view" rather than the node
            // text.
            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(task.Name, "Hide solution", nodeSolution.LgSurfaceSolutionProc.Path.Name + " from 3D view");

            MainClass.UndoStepStart(undoStepName, false);

            try
            {
                // Index loop over the node's children. Each child's Tag must be a
                // NodePathProcedure.
                for (int i = 0; i < node.Nodes.Count; i++)
                {
                    DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData.NodePathProcedure nodePath = node.Nodes[i].Tag as DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData.NodePathProcedure;
                    nodePath.SelectPath(false, false);
                    nodePath.UpdateTreeNode(node.Nodes[i]);
                }
                MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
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

        /// <summary>
        /// Mirrors the hide handler but calls SelectPath(false, true) for each child path, then
        /// updates each tree node.
        /// </summary>
        private void mnuSolutionShowAllPaths_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();

            DRAVEVIO.Robotics.RobotStudio.Stations.Station ws = (DRAVEVIO.Robotics.RobotStudio.Stations.Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;

            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeMachiningSurfaceSolution nodeSolution = node.Tag as TreeViewNodeData.NodeMachiningSurfaceSolution;
            RsTask task = ws.Irc5Controllers[nodeSolution.ControllerIndex].Tasks[nodeSolution.TaskIndex];
            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(task.Name, "Show solution", nodeSolution.LgSurfaceSolutionProc.Path.Name + " in 3D view");

            MainClass.UndoStepStart(undoStepName, false);

            try
            {
                for (int i = 0; i < node.Nodes.Count; i++)
                {
                    DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData.NodePathProcedure nodePath = node.Nodes[i].Tag as DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData.NodePathProcedure;
                    // The second argument true is the only difference from the hide handler.
                    nodePath.SelectPath(false, true);
                    nodePath.UpdateTreeNode(node.Nodes[i]);
                }
                MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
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

        /// <summary>
        /// The Tag is read as a solution node, and PreviewSolutionEditor is shown in the properties
        /// window inside one undo step.
        /// </summary>
        private void mnuSolutionShowProperties_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = node.Tag as TreeViewNodeData.NodeMachiningSurfaceSolution;
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);

            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Show properties of solution", node.Text);

            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl.PreviewSolutionEditor pseditor = new DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl.PreviewSolutionEditor(node);
                MainClass.PropertiesToolWindow.ShowSettingEditor(pseditor);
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

        /// <summary>
        /// After confirmation by the solution's path name, this removes every matching entry from
        /// the 3D view list. It then removes the solution node from the tree and its data from the
        /// task, saves the data structure and updates the schedule.
        /// </summary>
        private void mnuSolutionRemove_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeMachiningSurfaceSolution nodeSolution = node.Tag as TreeViewNodeData.NodeMachiningSurfaceSolution;

            DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage message = new DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage(nodeSolution.LgSurfaceSolutionProc.Path.Name, DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.eType.DeleteSolution);
            // Any answer other than Yes returns without opening an undo step.
            DialogResult dlg = message.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);

            if (dlg == DialogResult.Yes)
            {

                DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeSolution);
                
				DRAVEVIO.Robotics.RobotStudio.Stations.Station station = (DRAVEVIO.Robotics.RobotStudio.Stations.Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
                
				string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Remove", node.Text);

                MainClass.UndoStepStart(undoStepName, false);
                try
                {
                    //Remove from 3D view;
                    TreeNode grandParent = node.Parent.Parent.Parent.Nodes[1];
                    int emptyParentsCount = grandParent.Nodes.Count;
                    int i;
                    // Walks the list from the last index down, so removing an entry never shifts
                    // one not yet visited. Example: three entries with matches at 0 and 2 gives
                    // i=2 removed, i=1 kept, i=0 removed. Unlike the surface removal, every match
                    // is removed.
                    for (i = emptyParentsCount - 1; i >= 0; i--)
                    {
                        if (node.Text.CompareTo(grandParent.Nodes[i].Text) == 0)
                            grandParent.Nodes[i].Remove();
                    }

                    // The parent is taken before the node is removed from it, because
                    // parent.Parent.Parent is needed afterwards for the save.
                    TreeNode parent = node.Parent;
                    parent.Nodes.Remove(node);
                    // The data entry is removed by the solution's path name, not by the node text
                    // used for the 3D list match.
                    lgTask.RemoveMachiningSolution(nodeSolution.LgSurfaceSolutionProc.Path.Name);
                    // The save starts three levels above the solution, one level higher than the
                    // surface removal, since solutions sit one level deeper in the tree.
                    lgTask.SaveMachiningDataStructure(parent.Parent.Parent);
                    lgTask.UpdateSchedule();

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

        private void mnuPathOpen_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();
            // The shared multi-selection list is emptied first so that nodes from an earlier
            // selection are not reopened.
            _multiSelectedTreeNodeList.Clear();
            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = node.Tag as TreeViewNodeData.NodeBase;
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);

            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Open path", node.Text);

            MainClass.UndoStepStart(undoStepName, false);

            try
            {
                // The list is filled only when both range ends are set. When they are not, it
                // stays empty and is passed as is.
                if (_tnPreSelectedBegin != null && _tnPreSelectedEnd != null)
                {
                    TreeNode parent = _tnPreSelectedBegin.Parent;
                    int idxEnd, idxStart;
                    // Start and end indices come from the two pre-selected nodes. The range is
                    // read from the children of the begin node's parent.
                    GetNodeBeginEndIndex(_tnPreSelectedBegin, _tnPreSelectedEnd, out idxStart, out idxEnd);
                    // Inclusive range: idxStart 2 and idxEnd 4 add the parent's children 2, 3 and
                    // 4.
                    for (int i = idxStart; i <= idxEnd; i++)
                    {
                        _multiSelectedTreeNodeList.Add(parent.Nodes[i]);
                    }
                }
                // Every collected node is opened in the path view as part of this single undo
                // step.
                OpenSelectedNodesInPathView(_multiSelectedTreeNodeList);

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

        /// <summary>
        /// The selected path node is closed in the path view inside an undo step. Only a failure is
        /// logged.
        /// </summary>
        private void mnuPathClose_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();
            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = node.Tag as TreeViewNodeData.NodeBase;
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);

            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Close path", node.Text);

            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                m_PathView.ClosePath(node);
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
        /// <summary>
        /// The speed change is applied to the selected node by pathsolutionModifyMachiningSpeed as
        /// a single undo step.
        /// </summary>
        private void mnuPathModifySpeed_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();

            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = node.Tag as TreeViewNodeData.NodeBase;
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);

            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Modify path speed", node.Text);

            MainClass.UndoStepStart(undoStepName, false);

            try
            {
                pathsolutionModifyMachiningSpeed(ActiveTabView.SelectedNode);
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

        /// <summary>
        /// The force change is applied to the selected node by pathsolutionModifyMachiningForce as
        /// a single undo step.
        /// </summary>
        private void mnuPathModifyForce_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();
            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = node.Tag as TreeViewNodeData.NodeBase;
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);

            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Modify path force", node.Text);

            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                pathsolutionModifyMachiningForce(ActiveTabView.SelectedNode);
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

        /// <summary>
        /// Path auto configuration runs on the selected node inside an undo step named from the
        /// node text. Failures are rolled back and logged like the other handlers.
        /// </summary>
        private void mnuPathAutoConfiguration_Click(object sender, EventArgs e)
        {
            _contextMenu.Items.Clear();
            TreeNode node = ActiveTabView.SelectedNode;
            TreeViewNodeData.NodeBase nodeBase = node.Tag as TreeViewNodeData.NodeBase;
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = TreeViewNodeData.NodeBase.GetLgTask(nodeBase);

            string undoStepName = DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, "Path auto configuration", node.Text);

            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                pathAutoConfiguration(ActiveTabView.SelectedNode);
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




}
