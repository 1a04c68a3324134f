/*
 * Keeps the machining browser's per-controller trees and its open path views in step with station
 * changes, and runs the browser's solution-level commands. RefreshViewsIfNeeded drains the shared
 * MainClass._ObjectChangedDatas queue, turns the queued changes into refresh flags, and then
 * either rebuilds the tree, refreshes every path view, or updates single items in the open item
 * lists. The auto-configuration and reversal commands each wrap their edits in one undo step: it
 * is started before the work, rolled back on an exception, and always ended in a finally block.
 * AddControllerTabs builds one tab and tree per virtual controller. AddExAxesNode and the other
 * Add helpers build each task's subtree from its stored machining data structure.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using System.Drawing;

    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

    using DRAVEVIO.Robotics.Math;

    using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
    using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
    using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
    using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
    using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;

    using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;

    using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
    using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
    using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;

    using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

    using MachiningPP.Common;
    #endregion


    /// <summary>
    /// Pp Browser.
    /// </summary>
	public partial class PpBrowser : UserControl
	{
        /// <summary>
        /// Drains MainClass._ObjectChangedDatas and decides how much of the UI to refresh. An undo
        /// or redo triggers a full rebuild. Otherwise the queued changes set RefreshProgTree and
        /// RefreshAllPathViews, and any change named RsTempPath skips refreshing for the whole
        /// batch. In every case the queue is cleared at the end and the path view is re-enabled.
        /// </summary>
        public void RefreshViewsIfNeeded()
        {
            // After an undo or redo the individual entries are not examined: QuickRefresh(true)
            // rebuilds everything, the queue is cleared, and the method returns early. On this
            // path the path view's SetControlEnabled is not touched.
            if (MainClass._ObjectChangedDatas.UnReDone)
            {
                this.QuickRefresh(true);
                MainClass._ObjectChangedDatas.Clear();
                return;
            }

            // Becomes false if any queued entry has the name RsTempPath. That skips both the tree
            // refresh and the path-view refresh for the whole batch, but the queue is still
            // cleared below.
            bool save_changes = true;
            if (MainClass._ObjectChangedDatas.List.Count > 0)
            {
                // The scan only ever sets the two refresh flags and never resets them, so a flag
                // that was already true before this call stays true. Only the first branch that
                // matches applies to an entry. For example, an RsTarget Create with a
                // ControllerIndex other than -1 matches no branch and leaves both flags as they
                // are.
                for (int i = 0; i < MainClass._ObjectChangedDatas.List.Count; i ++)
                {
                    PpObjectChangedData o = MainClass._ObjectChangedDatas.List[i];

                    // A ControllerIndex of -1 marks an added task item. Every creation, deletion
                    // or text change of a path procedure needs the program tree rebuilt, and a
                    // text change also refreshes all path views.
                    if (o.ChangeObject == "RsPathProcedure" && o.ControllerIndex == -1 /*Added task item*/)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                    }
                    else if (o.ChangeObject == "RsPathProcedure" && o.ChangeType == ProjectObjectChangeType.Create)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                    }
                    else if (o.ChangeObject == "RsPathProcedure" && o.ChangeType == ProjectObjectChangeType.Delete)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                    }
                    else if (o.ChangeObject == "RsPathProcedure" && o.ChangeType == ProjectObjectChangeType.TextChange)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                        MainClass._ObjectChangedDatas.RefreshAllPathViews = true;
                    }
                    else if (o.ChangeObject == "RsToolData" && o.ControllerIndex == -1 /*Added task item*/)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                    }
                    else if (o.ChangeObject == "RsToolData" && o.ChangeType == ProjectObjectChangeType.Create)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                    }
                    else if (o.ChangeObject == "RsToolData" && o.ChangeType == ProjectObjectChangeType.Delete)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                    }
                    else if (o.ChangeObject == "RsTarget" && o.ControllerIndex == -1 /*Added task item*/)
                    {
                        MainClass._ObjectChangedDatas.RefreshAllPathViews = true;
                    }
                    else if (o.ChangeObject == "RsTarget" && o.ChangeType == ProjectObjectChangeType.Delete)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                    }
                    else if (o.ChangeObject == "RsWorkObject" && o.ControllerIndex == -1 /*Added task item*/)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                        MainClass._ObjectChangedDatas.RefreshAllPathViews = true;
                    }
                    else if (o.ChangeObject == "RsWorkObject" && o.ChangeType == ProjectObjectChangeType.Create)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                        MainClass._ObjectChangedDatas.RefreshAllPathViews = true;
                    }
                    else if (o.ChangeObject == "RsWorkObject" && o.ChangeType == ProjectObjectChangeType.Delete)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                        MainClass._ObjectChangedDatas.RefreshAllPathViews = true;
                    }
                    else if (o.ChangeObject == "RsWorkObject" && o.ChangeType == ProjectObjectChangeType.SupressedStateChanged)
                    {
                        MainClass._ObjectChangedDatas.RefreshProgTree = true;
                        MainClass._ObjectChangedDatas.RefreshAllPathViews = true;
                    }

                    // This test runs for every entry, whether or not one of the branches above
                    // matched.
                    if (o.ChangeObjectName == "RsTempPath")
                    {
                        save_changes = false;
                    }
                }
            }

            if (save_changes)
            {
                if (MainClass._ObjectChangedDatas.RefreshProgTree)
                {
                    this.QuickRefresh(false);
                }

                // A full path-view refresh replaces the per-item updates in the else branch. It
                // runs only while the path view exists and is active.
                if (MainClass._ObjectChangedDatas.RefreshAllPathViews)
                {
                    if (this.m_PathView != null)
                    {
                        if (this.m_PathView.IsActive)
                        {
                            this.m_PathView.RefreshAllViews();
                        }
                    }
                }
                else
                {
                    if (MainClass._ObjectChangedDatas.List.Count > 0)
                    {
                        if (this.m_PathView != null)
                        {
                            // Clears each item list's refreshed flag before the loop, so the
                            // !ItemListRefreshed test below starts from a fresh state for this
                            // batch.
                            this.m_PathView.ItemLists.ResetItemListRefreshedFlag();

                            for (int i = 0; i < MainClass._ObjectChangedDatas.List.Count; i++)
                            {
                                PpObjectChangedData o = MainClass._ObjectChangedDatas.List[i];
                                // An exception from one entry, for example a PathViewListIndex
                                // outside ItemLists.List, is swallowed and the loop goes on with
                                // the next entry.
                                try
                                {
                                    // o.PathViewListIndex: index to PathViewItemLists.List array
                                    ItemListView l = this.m_PathView.ItemLists.List[o.PathViewListIndex];
                                    // An entry is applied only to a list that has open nodes,
                                    // belongs to the same controller and task, and has not already
                                    // been refreshed in this pass.
                                    if (l.HasOpenNodes && l.ControllerIndex == o.ControllerIndex && l.TaskIndex == o.TaskIndex && !l.ItemListRefreshed)
                                    {
                                        // A path procedure whose suppressed state changed reloads
                                        // its whole item list, but only when that path is open in
                                        // the list. Target renames and target suppression changes
                                        // are ignored. Every other change goes to UpdateItem.
                                        if (o.ChangeObject == "RsPathProcedure" && o.ChangeType == ProjectObjectChangeType.SupressedStateChanged)
                                        {
                                            if (l.PathIsOpen(o.ChangeObjectName))
                                            {
                                                l.RefreshItemList(false);
                                            }
                                        }
                                        else if (o.ChangeObject == "RsTarget" && o.ChangeType == ProjectObjectChangeType.ReferenceRename)
                                        {
                                            // Do nothing!
                                        }
                                        else if (o.ChangeObject == "RsTarget" && o.ChangeType == ProjectObjectChangeType.SupressedStateChanged)
                                        {
                                            // Do nothing!
                                        }
                                        else
                                        {
                                            l.UpdateItem(o);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
            }
            // Runs on every non-undo path, including when save_changes is false, so the entries of
            // a skipped batch are dropped, not kept for later.
            MainClass._ObjectChangedDatas.Clear();
            if (this.m_PathView != null)
            {
                this.m_PathView.SetControlEnabled = true;
            }
        }

        /// <summary>
        /// Closes the child windows before restoring visibility.
        /// </summary>
        public void ResetControl()
        {
            CloseAllChildWindow();
            RestoreVisibility();
        }

        #region Resolve Path Problems

        /// <summary>
        /// Auto-configures every path procedure under a surface-solution node in one undo step. The
        /// node's Tag must be a NodeMachiningSurfaceSolution, and each child's Tag must be a
        /// NodePathProcedure. Each path's result is written to the path and to all of its targets,
        /// shown on its tree node, and logged.
        /// </summary>
        public void solutionAutoPathConfiguration(TreeNode tn)
        {
            // In machining surface, set all machining path with this tool's default configuration.
            NodeMachiningSurfaceSolution nms = tn.Tag as NodeMachiningSurfaceSolution;
            LgTask lgTask = new LgTask(nms.LgSurfaceSolutionProc.Task);

            string strSurfaceSolution = tn.Text;

            // With no child nodes, only a warning is logged. No undo step is opened and the
            // progress bar is not shown.
            if (tn.Nodes.Count > 0)
            {
                ThreadedProgressPane.StartProgressBar();

                string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Auto path configuration", strSurfaceSolution);
                // The undo step is started before the try block so that the finally block always
                // ends it exactly once. If any path throws, the rollback also undoes the paths
                // configured earlier in the loop.
                MainClass.UndoStepStart(undoStepName, false);

                try
                {
                    for (int i = 0; i < tn.Nodes.Count; i++)
                    {
                        string statusStampName = lgTask.Task.Name + ": Auto path configuration: " + tn.Nodes[i].Text;
                        NodePathProcedure npp = tn.Nodes[i].Tag as NodePathProcedure;
                        // On success, the path and all of its targets are marked Valid. On
                        // failure, they are marked InvalidStateJointUndefined. Both outcomes are
                        // logged at Information severity and differ only in the _SUCCEED or
                        // _FAILED text.
                        if (AutoConfiguration.DoAutoConfig(npp.LgPath.Path, true))
                        {
                            npp.LgPath.PathStatus = ConfigurationStatus.Valid;
                            npp.LgPath.SetAllTargetConfig(ConfigurationStatus.Valid);
                            npp.UpdateTreeNode(tn.Nodes[i]);

                            MainClass.OutputLog(LogMessageSeverity.Information, statusStampName, ResManager.GetString("_SUCCEED"));
                        }
                        else
                        {
                            npp.LgPath.PathStatus = ConfigurationStatus.InvalidStateJointUndefined;
                            npp.LgPath.SetAllTargetConfig(ConfigurationStatus.InvalidStateJointUndefined);
                            npp.UpdateTreeNode(tn.Nodes[i]);

                            MainClass.OutputLog(LogMessageSeverity.Information, statusStampName, ResManager.GetString("_FAILED"));
                        }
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

                // Runs after the finally block, so an exception that is caught above still reaches
                // it.
                ThreadedProgressPane.StopProgressBar();
            }
            else
            {
                MainClass.OutputLog(LogMessageSeverity.Warning,
                    lgTask.Task.Name + ": no path need to",
                    "auto configuration.");
            }
        }

        /// <summary>
        /// Opens the working-range editor for the given node in the properties tool window.
        /// </summary>
        public void solutionSetToolWorkRange(TreeNode tn)
        {
            ModifyMachiningToolWorkingRangeEditor editor = new ModifyMachiningToolWorkingRangeEditor(tn);
            MainClass.PropertiesToolWindow.ShowSettingEditor(editor);
        }

        /// <summary>
        /// Reverses a surface solution in one undo step. It reverses the order of the schedule
        /// nodes in the tree and of the instructions in the solution procedure, then reverses each
        /// path procedure that the procedure calls. The FCCalib and FCDeact actions are moved back
        /// to the end, and the machining data structure is saved.
        /// </summary>
        public void solutionReverseAllPaths(TreeNode tn)
        {
            NodeMachiningSurfaceSolution nms = tn.Tag as NodeMachiningSurfaceSolution;
            LgTask lgTask = new LgTask(nms.LgSurfaceSolutionProc.Task);

            string strSurfaceSolution = tn.Text;
            string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Reverse solution", strSurfaceSolution);
            MainClass.UndoStepStart(undoStepName, false);

            try
            {
                TreeNode surfaceSolution = ActiveTabView.SelectedNode;

                int jCount = tn.Nodes.Count;
                // Reverses the order by moving each node, from the second-to-last down to the
                // first, to the end. For A,B,C,D (count 4): j=2 gives A,B,D,C, j=1 gives A,D,C,B,
                // and j=0 gives D,C,B,A. The count is read from tn, but the nodes that are moved
                // are those of ActiveTabView.SelectedNode.
                for (int j = jCount - 2; j >= 0; j--)
                {
                    TreeNode schedule = surfaceSolution.Nodes[j];

                    surfaceSolution.Nodes.Remove(schedule);
                    surfaceSolution.Nodes.Add(schedule);
                }

                int k1Count = nms.LgSurfaceSolutionProc.Path.Instructions.Count;
                // Reverses the procedure's instruction list with the same remove-and-append scheme
                // as the tree nodes above, so both end up in the same reversed order.
                for (int k1 = k1Count - 2; k1 >= 0; k1--)
                {
                    RsInstruction instruction = nms.LgSurfaceSolutionProc.Path.Instructions[k1];

                    nms.LgSurfaceSolutionProc.Path.Instructions.Remove(instruction);
                    nms.LgSurfaceSolutionProc.Path.Instructions.Add(instruction);
                }

                RsInstruction actionDeact = null;
                RsInstruction actionCalib = null;
                // Collects FCDeact and FCCalib so they can be moved after the loop. Every other
                // action instruction that calls a path procedure has the called path reversed in
                // place. Move instructions are left alone.
                for (int k1 = 0; k1 < nms.LgSurfaceSolutionProc.Path.Instructions.Count; k1++)
                {
                    if (nms.LgSurfaceSolutionProc.Path.Instructions[k1] is RsActionInstruction)
                    {
                        if (nms.LgSurfaceSolutionProc.Path.Instructions[k1].Name == "FCDeact")
                        {
                            actionDeact = nms.LgSurfaceSolutionProc.Path.Instructions[k1];
                        }
                        else if (nms.LgSurfaceSolutionProc.Path.Instructions[k1].Name == "FCCalib")
                        {
                            actionCalib = nms.LgSurfaceSolutionProc.Path.Instructions[k1];
                        }
                        else
                        {
                            LgActionInstruction lgAI = new LgActionInstruction(nms.LgSurfaceSolutionProc.Path.Instructions[k1] as RsActionInstruction);
                            if (lgAI.IsPathProcedureCall)
                            {
                                LgPath lgPath = new LgPath(lgTask.FindPathProcedure(lgAI.ActionInstruction.Name));

                                lgPath.ReversePath();
                            }
                        }
                    }
                }

                // Both special actions are removed first and then added back, FCCalib before
                // FCDeact. After the reversal, [FCCalib, P1, P2, FCDeact] becomes [FCDeact, P2,
                // P1, FCCalib], and then P2, P1, FCCalib, FCDeact.
                if (actionDeact != null)
                {
                    nms.LgSurfaceSolutionProc.Path.Instructions.Remove(actionDeact);
                }

                if (actionCalib != null)
                {
                    nms.LgSurfaceSolutionProc.Path.Instructions.Remove(actionCalib);
                }

                if (actionCalib != null)
                {
                    nms.LgSurfaceSolutionProc.Path.Instructions.Add(actionCalib, null);
                }

                if (actionDeact != null)
                {
                    nms.LgSurfaceSolutionProc.Path.Instructions.Add(actionDeact, null);
                }

                // Redraws every schedule node after the reversal. Each node's Tag must be a
                // NodePathProcedure, or npp is null and the exception rolls back the undo step.
                foreach (TreeNode scheduleNode in surfaceSolution.Nodes)
                {
                    NodePathProcedure npp = scheduleNode.Tag as NodePathProcedure;
                    npp.UpdateTreeNode(scheduleNode);
                }

                // Saves using the node three levels above the selected node.
                lgTask.SaveMachiningDataStructure(ActiveTabView.SelectedNode.Parent.Parent.Parent);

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

        #endregion
        #region Show Setting Controls

        /// <summary>
        /// Finds the controller and task from the selected node's indices, looks up that task's
        /// calibration-list node, and opens the calibration editor with both.
        /// </summary>
        public void ShowSettingCtrl_CreateCalibration()
        {
            TreeNode tn = ActiveTabView.SelectedNode;
            NodeBase nb = tn.Tag as NodeBase;

            Station station = DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject as Station;
            LgTask lgTask = new LgTask(station.Irc5Controllers[nb.ControllerIndex].Tasks[nb.TaskIndex]);

            TreeNode calibrationList = GetCalibrationListNode(lgTask.ControllerIndex, lgTask.TaskIndex);

            CreateCalibEditor editor = new CreateCalibEditor(lgTask, calibrationList);
            MainClass.PropertiesToolWindow.ShowSettingEditor(editor);
        }

        public void ShowSettingCtrl_CheckAndHeal()
        {
            CheckHealPartEditor editor = new CheckHealPartEditor();
            MainClass.PropertiesToolWindow.ShowSettingEditor(editor);
            // Sets the flag only after the editor has been passed to the properties window.
            MainClass.IsDiagnosisShowing = true;
        }

        /// <summary>
        /// Opens the machining-surface editor for the task that owns the selected node. The node
        /// itself is passed so the editor can work on it. The cast to NodeBase throws if the Tag is
        /// of another type.
        /// </summary>
        public void ShowSettingCtrl_CreateMachiningSurface()
        {
            TreeNode tn = this.ActiveTabView.SelectedNode;
            NodeBase nb = (NodeBase)tn.Tag;

            Station station = (Station)Project.ActiveProject;
            LgTask lgTask = new LgTask(station.Irc5Controllers[nb.ControllerIndex].Tasks[nb.TaskIndex]);

            CreateMachiningSurfaceEditor editor = new CreateMachiningSurfaceEditor(lgTask, tn);
            MainClass.PropertiesToolWindow.ShowSettingEditor(editor);
        }
        #endregion

        #region Save and Load Machining Templates

        public void ShowEditMachiningProcessParaForm(TreeNode tn, NodeTemplateMachiningPGS pgs)
        {
            MachiningProcessParasTmplEditorForm editor = new MachiningProcessParasTmplEditorForm(tn, pgs);
            // Shown modally, so this call does not return until the template editor is closed.
            editor.ShowDialog();
        }
        #endregion

        #region Solution Navigator

        /// <summary>
        /// Opens a new, non-modal solution wizard unless one is already visible. It is prefilled from the selected node:
        /// controller 0, task 0 when nothing is selected; the surface name and faces for a surface;
        /// the stored wizard data for a solution; otherwise only the node's controller and task
        /// indices. Any exception is shown in an error message box.
        /// </summary>
        public void ShowWizardForm(TreeNode selectedNode)
        {
            // An already visible wizard is kept and no new form is created.
            if (this._wizardForm != null && this._wizardForm.Visible)
            {
                this._wizardForm.Visible = true;
                return;
            }

            try
            {
                if (selectedNode == null)
                {
                    WizardData solutionWizardData = new WizardData(0, 0);
                    this._wizardForm = new WizardForm(solutionWizardData);
                }
                else if (selectedNode.Tag is NodeMachiningSurface)
                {
                    NodeMachiningSurface tn = (NodeMachiningSurface)(selectedNode.Tag);

                    WizardData solutionWizardData = new WizardData(tn.ControllerIndex, tn.TaskIndex, selectedNode.Text, tn.FaceList);
                    this._wizardForm = new WizardForm(solutionWizardData);
                }
                else if (selectedNode.Tag is NodeMachiningSurfaceSolution)
                {
                    NodeMachiningSurfaceSolution tn = (NodeMachiningSurfaceSolution)(selectedNode.Tag);
                    WizardData solutionWizardData = tn.GetSolutionWizardData();
                    this._wizardForm = new WizardForm(solutionWizardData);
                }
                else
                {
                    NodeBase tn = selectedNode.Tag as NodeBase;
                    WizardData solutionWizardData = new WizardData(tn.ControllerIndex, tn.TaskIndex);
                    this._wizardForm = new WizardForm(solutionWizardData);
                }

                // Places the wizard's top edge at the vertical middle of the main window and its
                // left edge on the main window's left edge. For a main window at Top 100 with
                // Height 800, Top becomes 500.
                this._wizardForm.Top = UIEnvironment.MainWindow.Top + UIEnvironment.MainWindow.Height / 2;
                this._wizardForm.Left = UIEnvironment.MainWindow.Left;

                // As a form owned by the main window, the wizard stays in front of it and is
                // minimized and closed together with it.
                UIEnvironment.MainWindow.AddOwnedForm(this._wizardForm);

                this._wizardForm.Show(UIEnvironment.MainWindow);
            }
            catch (Exception _e)
            {
                MessageBox.Show(_e.Message, ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Add nodes

        /// <summary>
        /// Does nothing for a null node. Otherwise it rebuilds the approach and depart children of
        /// the node.
        /// </summary>
        public void AddApproachDepartTargetsToTreeNode(TreeNode tn)
        {
            if (tn != null)
            {
                this.AddApproachDepartTargets(tn);
            }
        }

        /// <summary>
        /// Replaces all children of an approach/depart style node with two list nodes, approach
        /// first and then depart. Each list node has one child per TargetPosition in the style's
        /// ApproachTargets or DepartTargets. All new nodes carry the style's controller, task and
        /// path-view list indices.
        /// </summary>
        private void AddApproachDepartTargets(TreeNode styleTreeNode)
        {
            // Clearing first means that repeated calls rebuild the children instead of adding
            // duplicates.
            styleTreeNode.Nodes.Clear();

            NodeTemplateApproachDepart styleData = styleTreeNode.Tag as NodeTemplateApproachDepart;
            NodeBase nodeData = new NodeTemplateApproachTargetList(styleData.ControllerIndex, styleData.TaskIndex, styleData.PathViewListIndex);
            TreeNode treeNode = new TreeNode();
            treeNode.Tag = nodeData;

            // The node is added to its parent before UpdateTreeNode is called, here and for every
            // child below.
            styleTreeNode.Nodes.Add(treeNode);
            nodeData.UpdateTreeNode(treeNode);

            foreach (TargetPosition tp in styleData.ApproachDepartStyle.ApproachTargets)
            {
                nodeData = new NodeTemplateApproachTarget(styleData.ControllerIndex, styleData.TaskIndex, styleData.PathViewListIndex, tp);
                TreeNode childNode = new TreeNode();
                childNode.Tag = nodeData;

                treeNode.Nodes.Add(childNode);
                nodeData.UpdateTreeNode(childNode);
            }

            nodeData = new NodeTemplateDepartTargetList(styleData.ControllerIndex, styleData.TaskIndex, styleData.PathViewListIndex);
            treeNode = new TreeNode();
            treeNode.Tag = nodeData;

            styleTreeNode.Nodes.Add(treeNode);
            nodeData.UpdateTreeNode(treeNode);

            foreach (TargetPosition tp in styleData.ApproachDepartStyle.DepartTargets)
            {
                nodeData = new NodeTemplateDepartTarget(styleData.ControllerIndex, styleData.TaskIndex, styleData.PathViewListIndex, tp);
                TreeNode childNode = new TreeNode();
                childNode.Tag = nodeData;

                treeNode.Nodes.Add(childNode);
                nodeData.UpdateTreeNode(childNode);
            }
        }

        /// <summary>
        /// Rebuilds all tabs from the active station. Each entry in
        /// MainClass.myVc.RsVirtControllers gets one tab, whose Tag holds that controller's index,
        /// and one tree view named ControllerIndex_ followed by that index. The context menu items
        /// are also cleared. If the active project is not a Station, no tabs are created, but the
        /// first tab is still selected and the control enabled.
        /// </summary>
        private void AddControllerTabs()
        {
            this._tabContrl.TabPages.Clear();
            this._tabContrl.ShowToolTips = true;

            this._contextMenu.Items.Clear();
            Project project = Project.ActiveProject;
            if (project is Station)
            {
                Station station = (Station)Project.ActiveProject;
                // The sync label list is sized by the station's IRC5 controller count, while the
                // tabs follow the virtual-controller list.
                this.SyncIdentLabelList = new PpSyncIdentLabelList(station.Irc5Controllers.Count);

                for (int i = 0; i < MainClass.myVc.RsVirtControllers.List.Count; i++)
                {
                    PpRsControllerInfo ctrl = MainClass.myVc.RsVirtControllers.List[i];

                    TabPage newTabPage = new TabPage(ctrl.ShortName);
                    newTabPage.ToolTipText = ctrl.ToolTipText;
                    newTabPage.Location = new Point(0, 0);
                    newTabPage.Size = new Size(this._tabContrl.ClientRectangle.Width, this._tabContrl.ClientRectangle.Height);
                    newTabPage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                    newTabPage.Tag = ctrl.ControllerIndex;

                    this._tabContrl.TabPages.Add(newTabPage);

                    TreeView ctrlTreeView = new TreeView();
                    ctrlTreeView.Name = "ControllerIndex_" + ctrl.ControllerIndex.ToString();
                    // Event handlers are attached and the tree is placed on the tab only when
                    // RefreshTreeView returns true. Otherwise the tab stays empty.
                    if (this.RefreshTreeView(ctrl, ctrlTreeView))
                    {
                        ctrlTreeView.Location = new Point(0, 0);
                        ctrlTreeView.Size = new Size(newTabPage.ClientRectangle.Width, newTabPage.ClientRectangle.Height);
                        ctrlTreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                        ctrlTreeView.AfterLabelEdit += new NodeLabelEditEventHandler(this.tv_AfterLabelEdit);
                        ctrlTreeView.AfterSelect += new TreeViewEventHandler(this.tv_AfterSelect);
                        ctrlTreeView.MouseDown += new MouseEventHandler(this.tv_MouseDown);
                        ctrlTreeView.MouseUp += new MouseEventHandler(this.tv_MouseUp);
                        ctrlTreeView.ItemDrag += new ItemDragEventHandler(this.tv_ItemDrag);
                        ctrlTreeView.DragEnter += new DragEventHandler(this.tv_DragEnter);
                        ctrlTreeView.DragDrop += new DragEventHandler(this.tv_DragDrop);
                        ctrlTreeView.DragOver += new DragEventHandler(this.tv_DragOver);
                        ctrlTreeView.DoubleClick += new System.EventHandler(this.tv_DoubleClick);

                        // Dropping is enabled here so the drag handlers attached above receive
                        // drops. HideSelection = false keeps the selected node highlighted while
                        // the tree is not focused.
                        ctrlTreeView.AllowDrop = true;
                        ctrlTreeView.HideSelection = false;
                        newTabPage.Controls.Add(ctrlTreeView);
                    }
                }
            }

            this._tabContrl.SelectedIndex = 0;
            this._tabContrl.Enabled = true;
        }

        /// <summary>
        /// Builds one task's subtree under a new task node in the given tree view. Its children, in
        /// order, are the machining-surface list, the schedule rooted at the procedure named by the
        /// "main" resource, and the calibration list. Each is filled from the task's
        /// MachiningDataStructure when that structure and the part it needs are not null.
        /// </summary>
        private void AddExAxesNode(TreeView tv, int contrIndex, int taskIndex, int pathViewListIndex)
        {
            Station station = (Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
            RsTask rsTask = station.Irc5Controllers[contrIndex].Tasks[taskIndex];
            LgTask lgTask = new LgTask(rsTask);
            // Called before the machining data structure is read below.
            lgTask.StorePathProceduresCount();
            lgTask.ValidateGoHomepath();

            NodeBase nb = new NodeTask(contrIndex, taskIndex, pathViewListIndex);
            TreeNode tn = new TreeNode();
            tn.Tag = nb;
            tv.Nodes.Add(tn);
            nb.UpdateTreeNode(tn);

            PpMachiningDataStructure mcds = lgTask.MachiningDataStructure;

            nb = new NodeMachiningSurfaceList(contrIndex, taskIndex, pathViewListIndex);
            TreeNode tnMachiningSurfaceList = new TreeNode();
            tnMachiningSurfaceList.Tag = nb;
            nb.UpdateTreeNode(tnMachiningSurfaceList);
            tn.Nodes.Add(tnMachiningSurfaceList);

            if (mcds != null)
            {
                if (mcds.MachiningSurfaces != null)
                {
                    AddMachiningSurfaces(mcds.MachiningSurfaces, tnMachiningSurfaceList, contrIndex, taskIndex, pathViewListIndex);
                }
            }

            TreeNode tnSchedule = new TreeNode();

            // The schedule node is always created, even when the task has no stored schedule. It
            // is then left without children.
            RsPathProcedure pathProcMain = lgTask.FindPathProcedure(ResManager.GetString("main"));
            NodeSchedule nsche = new NodeSchedule(contrIndex, taskIndex, pathViewListIndex, pathProcMain);
            tnSchedule.Tag = nsche;
            nsche.UpdateTreeNode(tnSchedule);
            tn.Nodes.Add(tnSchedule);

            if (mcds != null)
            {
                if (mcds.Schedule != null)
                {
                    AddMachiningSchedule(mcds.Schedule, tnSchedule, contrIndex, taskIndex, pathViewListIndex);
                }
            }

            nb = new NodeCalibrationList(contrIndex, taskIndex, pathViewListIndex);
            TreeNode tnCalibList = new TreeNode();
            tnCalibList.Tag = nb;
            tn.Nodes.Add(tnCalibList);
            nb.UpdateTreeNode(tnCalibList);

            if (mcds != null)
            {
                if (mcds.CalibDatas != null)
                {
                    AddMachiningCalibrations(mcds.CalibDatas, tnCalibList, contrIndex, taskIndex, pathViewListIndex);
                }
            }
        }

        /// <summary>
        /// Adds application property template.
        /// </summary>
        private void AddApplicationPropertyTemplateNode(TreeNode templates, int contrIndex, int taskIndex, int pathViewListIndex, ApplicationProperty property)
        {
            // Calls SetRsProcessDefinitionsToPrivate on the property for its task before wrapping
            // the property in a template node and adding that node under the templates node.
            Station station = (Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
            RsTask task = station.Irc5Controllers[contrIndex].Tasks[taskIndex];
            property.SetRsProcessDefinitionsToPrivate(task);

            NodeBase nb = new NodeTemplateApplicationProperty(contrIndex, taskIndex, pathViewListIndex, property);
            TreeNode lgAP = new TreeNode();
            lgAP.Tag = nb;
            templates.Nodes.Add(lgAP);
            nb.UpdateTreeNode(lgAP);
        }
        #endregion
    }
}
