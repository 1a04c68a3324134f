/*
 * Builds the right-click menu of the browser tree from the type of the selected node's data
 * object, and carries out several of the actions that menu leads to. CreateContextMenuStrip
 * empties the shared _contextMenu, gives up while an undo step is open, and then adds entries
 * whose click handlers all act on ActiveTabView.SelectedNode. Editing actions such as rename are
 * wrapped in MainClass undo steps, so a failure is rolled back and logged under the same label.
 * The helpers below pass a configuration status to neighbouring path nodes, copy a process
 * template next to its source, remove a path together with its unused targets, and restore path
 * visibility in every controller task.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.Math;
using System.IO;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    /// <summary>
    /// PP tool window.
    /// </summary>
    public partial class PpBrowser : UserControl
    {
        #region EventHandler
        private void mnuRenameNode_Click(object sender, EventArgs e)
        {
            // The selected node's Tag must be a NodeBase; this cast and the task lookup run before
            // the try block, so a failure here opens no undo step.
            NodeBase nb = (NodeBase)this.ActiveTabView.SelectedNode.Tag;
            LgTask lgTask = NodeBase.GetLgTask(nb);
            // The label joins the owning task's name, the action name and the node's current text,
            // and the same label is used for the undo step and for the error log.
            string strLabel = UserMessage.GetUndoStepName(lgTask.Task.Name, "Rename node", this.ActiveTabView.SelectedNode.Text);
            MainClass.UndoStepStart(strLabel, false);
            try
            {
                // Label editing is switched on for the whole tree and the in-place editor is
                // opened on the selected node; BeginEdit returns at once and the user finishes the
                // edit.
                this.ActiveTabView.LabelEdit = true;
                this.ActiveTabView.SelectedNode.BeginEdit();
                // Empties the shared menu; CreateContextMenuStrip clears and refills it from
                // scratch each time it runs.
                this._contextMenu.Items.Clear();
            }
            catch (Exception ex)
            {
                // On failure the undo step is rolled back first, then the error is logged with the
                // localized failure prefix and the exception text.
                MainClass.UndoStepRollback();

                MainClass.OutputLog(LogMessageSeverity.Error , strLabel, ResManager.GetString("_FAILED") + ex.Message.ToString());
            }
            finally
            {
                // Runs on success and after a rollback, so the undo step opened above is always
                // closed.
                MainClass.UndoStepEnd();
            }
        }
        #endregion

        #region Tool window logic
        /// <summary>
        /// Displays the parameter editor in the UI as part of the dockable tool window.
        /// </summary>
        /// <param name="editor">The parameter editor to show in the tool window.</param>
        private void ShowPropertiesEditor(SettingEditor editor)
        {
            // Set the parameter editor as the properties window content
            MainClass.PropertiesToolWindow.Control = editor;
        }

        /// <summary>
        /// Close all child window if exists. 
        /// </summary>
        private void CloseAllChildWindow()
        {
            // The wizard is disposed and the field reset to null, so a second call skips it
            // instead of disposing it again.
            if (this._wizardForm != null)
            {
                this._wizardForm.Dispose();
                this._wizardForm = null;
            }

            //close process settings editor (the properties window is already gone when the add-in closes)
            if (MainClass.PropertiesToolWindow != null) MainClass.PropertiesToolWindow.CloseSettingEditor();
        }


        /// <summary>
        /// To create popup menu strip for each selected node.
        /// </summary>
        private void CreateContextMenuStrip()
        {
            //element clean
            this._contextMenu.Items.Clear();

            // While any undo step is open the method returns, so the menu stays empty.
            if (MainClass.UndoStepIsInUndoStep() == true)
            {
                return;
            }

            // If the Tag is not a NodeBase, nb is null, no type test below matches, and the menu
            // stays empty.
            TreeNode selectedNode = this.ActiveTabView.SelectedNode;
            NodeBase nb = selectedNode.Tag as NodeBase;

            // task item content menu
            if (nb is NodeTask)
            {
                // Task nodes get only the refresh, clean and sync entries and return at once.
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_ROBOT_REFRESH"), null, this.mnuRobotRefresh_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_ROBOT_CLEAN_VC"), null, this.mnuRobotCleanVC_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_ROBOT_SYNC_TO_VC"), null, this.mnuRobotSyncToVC_Click));
                return;
            }

            //process applications templates
            if (nb is NodeTemplateProcessTypeList)
            {
                // The process template list offers only import and export of the whole list.
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_IMPORT"), null, this.mnuProcessTemplatesImport_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_EXPORT"), null, this.mnuProcessTemplatesExport_Click));
                return;
            }
            else if (nb is NodeTemplateApplicationProperty)
            { 
                // A single process template can be copied, renamed, deleted or inspected; the copy
                // handler leads to CreateApplicationPropertyTemplateCopy below.
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PROCESS_TEMPLATES_COPY"), null, this.mnuProcessTemplateCopy_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_RENAME"), null, this.mnuRenameNode_Click));

                // Delete is offered only when the parent list holds more than one template, so the
                // last one can't be removed from this menu; for example, with one sibling only
                // copy, rename and properties appear.
                if (selectedNode.Parent.Nodes.Count > 1)
                {
                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DELETE"), null, this.mnuApplicationPropertyRemove_Click));
                }

                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PROPERTIES"), null, this.mnuProcessTemplateShowProperties_Click));
                return;
            }


            //approach depart templates
            else if (nb is NodeTemplateApproachDepartList)
            {
                // The approach/depart template list can create a new template or import and export
                // the list.
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_APPROACH_DEPART_TEMPLATES_CREATE"), null, this.mnuApproachDepartTemplatesCreate_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_IMPORT"), null, this.mnuApproachDepartTemplatesImport_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_EXPORT"), null, this.mnuApproachDepartTemplatesExport_Click));
                return;
            }
            else if (nb is NodeTemplateApproachDepart)
            {
                // A single approach/depart template can only be renamed or deleted.
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_RENAME"), null, this.mnuRenameNode_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DELETE"), null, this.mnuApproachDepartTempalteRemove_Click));
                return;
            }

            // approach templates
            else if (nb is NodeTemplateApproachTargetList)
            {
                // The approach and depart target lists each offer one add entry; the single
                // targets below offer delete and properties.
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_APPROACH_TARGETS_ADD_TARGET"), null, this.mnuApproachTargetsAddTarget_Click));
                return;
            }

            // depart templates
            else if (nb is NodeTemplateDepartTargetList)
            {
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DEPART_TARGETS_ADD_TARGET"), null, this.mnuDepartTargetsAddTarget_Click));
                return;
            }

            // approach helper
            else if (nb is NodeTemplateApproachTarget)
            {
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DELETE"), null, this.mnuApproachTargetRemove_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PROPERTIES"), null, this.mnuApproachTargetShowProperties_Click));
                return;
            }

            // delpart helper
            else if (nb is NodeTemplateDepartTarget)
            {
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DELETE"), null, this.mnuDepartTargetRemove_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PROPERTIES"), null, this.mnuDepartTargetShowProperties_Click));
                return;
            }

            //machining path generation settings
            if (nb is NodeTemplateMachiningPGSList)
            {
                // This block is reached only when no earlier template branch matched, because each
                // of those returns; from the surface branch on, the tests form one else-if chain
                // in which some branches fall through to the end.
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_IMPORT"), null, this.mnuPathGenerationSettingsTemplatesImport_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_EXPORT"), null, this.mnuPathGenerationSettingsTemplatesExport_Click));
                return;
            }
            else if (nb is NodeTemplateMachiningPGS)
            {
                // A path generation settings template offers rename, delete and properties, like a
                // machining surface below.
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_RENAME"), null, this.mnuRenameNode_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DELETE"), null, this.mnuPathGenerationSettingsTemplateRemove_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PROPERTIES"), null, this.mnuPathGenerationSettingsTemplateShowProperties_Click));
                return;
            }

            // surface item content menu
            if (nb is NodeMachiningSurfaceList)
            {
            }
            else if (nb is NodeMachiningSurface)
            {
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_RENAME"), null, this.mnuRenameNode_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DELETE"), null, this.mnuSurfaceRemove_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PROPERTIES"), null, this.mnuSurfaceShowProperties_Click));
            }
            else if (nb is NodeMachiningSurfaceSolution)
            {
                // An open solution offers only Close and returns; Open, auto configuration,
                // reverse, the visibility toggle, rename, delete and properties are added only for
                // a closed solution.
                if (IsPathOpen(this.ActiveTabView.SelectedNode))
                {
                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_SOLUTION_CLOSE"), null, this.mnuSolutionClose_Click));
                    return;
                }
                else
                {
                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_SOLUTION_OPEN"), null, this.mnuSolutionOpen_Click));
                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_SOLUTION_CONFIGURATION"), null, this.mnuSolutionAutoConfiguration_Click));
                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_SOLUTION_REVERSE"), null, this.mnuSolutionReverse_Click));
                }

                // One toggle entry is shown, chosen by the current visibility: Hide all when the
                // paths are shown, Show all otherwise.
                if (IsPathShown(this.ActiveTabView.SelectedNode))
                {
                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_SOLUTION_HIDE_ALL_PATHS"), null, this.mnuSolutionHideAllPaths_Click));
                }
                else
                {
                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_SOLUTION_SHOW_ALL_PATHS"), null, this.mnuSolutionShowAllPaths_Click));
                }

                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_RENAME"), null, this.mnuRenameNode_Click));
                
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DELETE"), null, this.mnuSolutionRemove_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PROPERTIES"), null, this.mnuSolutionShowProperties_Click));
            }
            // path
            else if (nb is NodePathProcedure)
            {
                // This is the same object as nb, read again from the Tag as a NodePathProcedure.
                NodePathProcedure nodePathProcedure = this.ActiveTabView.SelectedNode.Tag as NodePathProcedure;
                // Nodes in a multi-selection are recognised only by their back colour, and for
                // them the menu has a single Open entry.
                if (selectedNode.BackColor == AppSettings.MultiSelectedBackColor)
                {
                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PATH_OPEN"), null, this.mnuPathOpen_Click));
                }
                else
                {
                    // For a single open path only Close is offered, and the method returns before
                    // the visibility, rename and delete entries.
                    if (nodePathProcedure.PathIsOpen)
                    {
                        this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PATH_CLOSE"), null, this.mnuPathClose_Click));
                        return;
                    }
                    else
                    {
                        this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PATH_OPEN"), null, this.mnuPathOpen_Click));
                        this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PATH_CONFIGURATION"), null, this.mnuPathAutoConfiguration_Click));
                        this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PATH_REVERSE"), null, this.mnuPathReverse_Click));
                    }

                    // The show or hide entry follows the path's current ShowPath value.
                    if (nodePathProcedure.LgPath.ShowPath)
                    {
                        this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PATH_HIDE"), null, this.mnuPathHide_Click));
                    }
                    else
                    {
                        this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PATH_SHOW"), null, this.mnuPathShow_Click));
                    }

                    // Rename is added only when the path node allows label editing; delete is
                    // always added for a single path.
                    if (nodePathProcedure.AllowLabelEdit)
                    {
                        this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_RENAME"), null, this.mnuRenameNode_Click));
                    }

                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DELETE"), null, this.mnuPathRemove_Click));
                }
            }
            // schedule
            else if (nb is NodeSchedule)
            {
                // Clear all is offered only when the schedule has child items.
                if (selectedNode.Nodes.Count > 0)
                {
                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_SCHEDULE_CLEARALL_ITEMS"), null, this.mnuScheduleClearAllItems_Click));
                }
            }
            // schedule solutions
            else if (nb is NodeScheduleSolution)
            {
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DELETE"), null, this.mnuScheduleSolutionRemove_Click));
                // Move up is left out for the first child and move down for the last; for example,
                // with 3 solutions the one at Index 1 gets both, Index 0 only move down and Index
                // 2 only move up.
                if (selectedNode.Index > 0)
                {
                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_SCHEDULESOLUTION_MOVEUP"), null, this.mnuScheduleSolutionMoveUp_Click));
                }
                if (selectedNode.Index < selectedNode.Parent.Nodes.Count - 1)
                {
                    this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_SCHEDULESOLUTION_MOVEDOWN"), null, this.mnuScheduleSolutionMoveDown_Click));
                }
            }
            // calibration
            else if (nb is NodeCalibrationList)
            {
            }
            else if (nb is NodeCalibration)
            {
                // A calibration can be renamed or deleted, a calibration point only inspected, and
                // a calibration work object only deleted.
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_RENAME"), null, this.mnuRenameNode_Click));
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DELETE"), null, this.mnuCalibRemove_Click));
            }
            else if (nb is NodeCalibPoint)
            {
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_PROPERTIES"), null, this.mnuCalibPointShowProperties_Click));
            }
            else if (nb is NodeCalibWOBJ)
            {
                this._contextMenu.Items.Add(new ToolStripMenuItem(ResManager.GetString("BRW_POPUPMENU_DELETE"), null, this.mnuCalibWOBJRemove_Click));
            }
        }

        /// <summary>
        /// To put originator status on view matching that on the robot .
        /// </summary>
        /// <param name="src_tr">Selected node.</param>
        /// <param name="dest_tr">The path need to be configurated.</param>
        /// <param name="status">The configuration need to be set.</param>
        private void SetInterrelatedPathStatus(TreeNode src_tr, TreeNode dest_tr, ConfigurationStatus status)
        {
            // src_tr's Tag must be a path node; each path touched here gets the status on all its
            // targets and as its PathStatus, and its tree node is then redrawn by UpdateTreeNode.
            NodePathProcedure src_path = src_tr.Tag as NodePathProcedure;
            src_path.LgPath.SetAllTargetConfig(status);
            src_path.LgPath.PathStatus = status;
            src_path.UpdateTreeNode(src_tr);

            // dest_tr may carry a non-path Tag, which skips this block, but it must not be null
            // because its NextNode is read below.
            NodePathProcedure dest_path = dest_tr.Tag as NodePathProcedure;
            if (dest_path != null)
            {
                dest_path.LgPath.SetAllTargetConfig(status);
                dest_path.LgPath.PathStatus = status;
                dest_path.UpdateTreeNode(dest_tr);
            }

            // The source's direct siblings get the same status when they are paths; for example,
            // with sibling paths P1, P2, P3 and P2 as the source, P1 and P3 are set as well.
            TreeNode prvTn = src_tr.PrevNode;
            if (prvTn != null)
            {
                NodePathProcedure prvPath = prvTn.Tag as NodePathProcedure;
                if (prvPath != null)
                {
                    prvPath.LgPath.SetAllTargetConfig(status);
                    prvPath.LgPath.PathStatus = status;
                    prvPath.UpdateTreeNode(prvTn);
                }
            }

            TreeNode nextTn = src_tr.NextNode;
            if (nextTn != null)
            {
                NodePathProcedure nextPath = nextTn.Tag as NodePathProcedure;
                if (nextPath != null)
                {
                    nextPath.LgPath.SetAllTargetConfig(status);
                    nextPath.LgPath.PathStatus = status;
                    nextPath.UpdateTreeNode(nextTn);
                }
            }

            // On the destination side only the following sibling is updated, not the preceding
            // one.
            TreeNode nextTnInverse = dest_tr.NextNode;
            if (nextTnInverse != null)
            {
                NodePathProcedure nextPathInverse = nextTnInverse.Tag as NodePathProcedure;
                if (nextPathInverse != null)
                {
                    nextPathInverse.LgPath.SetAllTargetConfig(status);
                    nextPathInverse.LgPath.PathStatus = status;
                    nextPathInverse.UpdateTreeNode(nextTnInverse);
                }
            }
        }


        /// <summary>
        /// To copy procesee contents.
        /// </summary>
        /// <param name="Template">Source template</param>
        private void CreateApplicationPropertyTemplateCopy(TreeNode Template)
        {
            NodeTemplateApplicationProperty nodeTemplateApplicationProperty = Template.Tag as NodeTemplateApplicationProperty;
            // Assumes the active project is a Station; the controller and task are found again
            // from the indices stored on the template node.
            Station station = Project.ActiveProject as Station;

            RsTask task = station.Irc5Controllers[nodeTemplateApplicationProperty.ControllerIndex].Tasks[nodeTemplateApplicationProperty.TaskIndex] as RsTask;
            LgTask lgTask = new LgTask(task);

            // The copy comes from the task's CreateCopyProcessType and is placed into the
            // collection by the loop below.
            ApplicationProperty ap = lgTask.CreateCopyProcessType(nodeTemplateApplicationProperty.ApplicationProperty);
            ApplicationPropertyCollection coll = lgTask.MachiningProcessPropertiesTypes;
            int i;
            // The collection is searched by name and the copy is inserted right after the source,
            // then assigned back to the task property; for example, a source at index 2 puts the
            // copy at index 3.
            foreach (ApplicationProperty p in coll)
            {
                if (p.Name == nodeTemplateApplicationProperty.ApplicationProperty.Name)
                {
                    i = coll.IndexOf(p);
                    coll.Insert(i + 1, ap);
                    lgTask.MachiningProcessPropertiesTypes = coll;
                    // The loop stops at the first name match, so with duplicate names the copy
                    // follows the first one; with no match this loop inserts nothing.
                    break;
                }
            }

            // refresh the list
            this.LoadApplicationPropertyTemplates(Template.Parent, nodeTemplateApplicationProperty.ControllerIndex, nodeTemplateApplicationProperty.TaskIndex, nodeTemplateApplicationProperty.PathViewListIndex, true); 
        }

        /// <summary>
        /// Get the visible value of a path node.
        /// </summary>
        /// <param name="Node">The path to be tested.</param>
        /// <returns>Value whether points a path visibility</returns>
        private bool GetPathShownValue(TreeNode Node)
        {
            // Direct cast: a Tag that is not a NodePathProcedure throws instead of returning
            // false.
            NodePathProcedure path = (NodePathProcedure)Node.Tag;
            return path.LgPath.ShowPath;
        }

        /// <summary>
        /// Get the status of open value of path.
        /// </summary>
        /// <param name="Node">The node need to be tested.</param>
        /// <returns>The status of open value of the path</returns>
        private bool GetPathOpenValue(TreeNode Node)
        {
            // Same cast rule as GetPathShownValue; reads the open flag kept on the node object
            // itself, not on LgPath.
            NodePathProcedure path = (NodePathProcedure)Node.Tag;
            return path.PathIsOpen;
        }


        /// <summary>
        /// To remove all targets of path .
        /// </summary>
        /// <param name="tnToRemovePath">the node of path</param>
        /// <param name="lgTask">the task holding the path</param>
        private void RemoveTargetsByPathNode(TreeNode tnToRemovePath, LgTask lgTask)
        {
            // A node whose Tag is not a path procedure is ignored.
            NodePathProcedure nodePath = tnToRemovePath.Tag as NodePathProcedure;

            if (nodePath != null)
            {
                // The target list is taken before the procedure is removed, because the loop below
                // runs after the removal and works from this list.
                List<RsTarget> targetList = nodePath.LgPath.GetAllToPointAndCirPointTargets();

                lgTask.RemovePathProcedure(nodePath.LgPath.Path.Name, false);

                int n = targetList.Count;
                // The walk goes from the last target to the first, and a target is removed only
                // when the task reports it unused; because the procedure is already gone, targets
                // still used by other paths are kept.
                for (int j = n - 1; j >= 0; j--)
                {
                    RsTarget target = targetList[j];
                    if (lgTask.IsTargetInUse(target.Name) == false)
                    {
                        lgTask.RemoveTarget(target.RobTarget.Name);
                    }
                }
            }
        }


        /// <summary>
        /// To restore visibility of path.
        /// </summary>
        private void RestoreVisibility()
        {
            // Without an active project nothing happens; otherwise the project is assumed to be a
            // Station.
            if (Project.ActiveProject != null)
            {
                Station station = Project.ActiveProject as Station;

                // Every task of every IRC5 controller is wrapped in a new LgTask and restored, so
                // paths in all tasks are covered, not only the selected one.
                for (int i = 0; i < station.Irc5Controllers.Count; i++)
                {
                    RsIrc5Controller irc5Controller = station.Irc5Controllers[i];
                    for (int j = 0; j < irc5Controller.Tasks.Count; j++)
                    {
                        LgTask lgTask = new LgTask(irc5Controller.Tasks[j]);

                        lgTask.RestoreVisibility();
                    }
                }
            }
        }

        /// <summary>
        /// Separate path nodes and operation nodes(curve src node)
        /// </summary>
        /// <param name="TreeObj">source tree view</param>
        private void ShowPathNodes(TreeView TreeObj)
        {
            for (int i = 0; i < TreeObj.Nodes.Count; i++)
            {
                TreeNode node = (TreeNode)TreeObj.Nodes[i];
                if (node.Tag is NodeTask)
                {
                    for (int j = 0; j < node.Nodes.Count; j++)
                    {
                    }
                }
            }
        }
        #endregion
    }
}
