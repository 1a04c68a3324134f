/*
 * Builds and maintains the browser tree on each controller tab, then keeps those trees in step
 * with the station. RefreshTreeView rebuilds one controller's tree from scratch. It resets the
 * shared sync label list, loads the machining definitions for each task and adds a robot or
 * external-axis node per task. QuickRefresh walks every tab's task nodes and calls
 * TreeViewQuickRefresh, which either rebuilds the branches from the saved machining data or prunes
 * nodes whose paths, targets or work objects no longer exist. tv_AfterLabelEdit applies a rename
 * inside an undo step, saves the machining data and updates the schedule, and rolls the step back
 * on any failure. Tabs are matched to controllers by position, so tab i must hold the TreeView for
 * controller list entry i.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
	public partial class PpBrowser : UserControl
	{
		/// <summary>
		/// Clears and repopulates tv for one controller and returns true only when the controller
		/// has at least one task entry. The controller's label list is cleared first, so each task
		/// registers its labels again through InitLabelList.
		/// </summary>
		private bool RefreshTreeView(PpRsControllerInfo RsControllerInfo, TreeView tv)
		{
            SyncIdentLabelList.ClearLabelList(RsControllerInfo.ControllerIndex);
			tv.Nodes.Clear();
			// The active project is taken to be a Station, and the controller is looked up by the
			// index stored in the info rather than by name.
			Station station = Project.ActiveProject as Station;
			RsIrc5Controller rsIrc5Controller = station.Irc5Controllers[RsControllerInfo.ControllerIndex];
			for (int i = 0; i < RsControllerInfo.TaskInfoList.Count; i++)
			{
				PpRsTaskInfo ppRsTaskInfo = RsControllerInfo.TaskInfoList[i];
				RsTask rsTask = rsIrc5Controller.Tasks[ppRsTaskInfo.TaskIndex];
				LgTask lgTask = new LgTask(rsTask);
                SyncIdentLabelList.InitLabelList(RsControllerInfo.ControllerIndex, ppRsTaskInfo.TaskIndex);
				// The indices copied from the info tie the LgTask to its path view list,
				// controller and task.
				lgTask.PathViewListIndex = ppRsTaskInfo.PathViewIndex;
				lgTask.ControllerIndex = RsControllerInfo.ControllerIndex;
				lgTask.TaskIndex = ppRsTaskInfo.TaskIndex;
				tv.ImageList = TreeViewNodeData.NodeBase.ImageList;
				ValidateMachiningDataStructure(lgTask);
				// Both branches stamp the version and load the definitions. An unsaved task is
				// also marked as saved once its definitions are loaded.
				if (!lgTask.SavedMachiningStation)
				{
					LoadDefinitions(RsControllerInfo.ControllerIndex, ppRsTaskInfo.TaskIndex);
					lgTask.SavedMachiningStation = true;
					lgTask.MachiningPowerPacVersion = "5.11";
				}
				else
				{
					lgTask.MachiningPowerPacVersion = "5.11";
					LoadDefinitions(RsControllerInfo.ControllerIndex, ppRsTaskInfo.TaskIndex);
				}
				// A task whose mechanism type is neither Robot nor ExternalAxis still gets its
				// definitions loaded but gets no tree node.
				if (ppRsTaskInfo.MechanismType == MechanismType.Robot)
				{
					this.AddRobotNode(tv, RsControllerInfo.ControllerIndex, ppRsTaskInfo.TaskIndex, ppRsTaskInfo.PathViewIndex);
				}
				else if (ppRsTaskInfo.MechanismType == MechanismType.ExternalAxis)
				{
					this.AddExAxesNode(tv, RsControllerInfo.ControllerIndex, ppRsTaskInfo.TaskIndex, ppRsTaskInfo.PathViewIndex);
				}
			}
			// ShowPathNodes runs once, after all task nodes are added. An empty task list leaves
			// tv empty and returns false.
			if (RsControllerInfo.TaskInfoList.Count > 0)
			{
				this.ShowPathNodes(tv);
				return true;
			}
			return false;
		}

		/// <summary>
		/// This check and the two below return false unconditionally. The saved-data branch of
		/// TreeViewQuickRefresh therefore always clears and rebuilds the calibration, schedule and
		/// surface nodes.
		/// </summary>
		private bool MachiningCalibrationValid(PpCalibDatas calibrations, TreeNode calibrationsNode)
		{
			return false;
		}

		private bool MachiningScheduleValid(PpSolution schedule, TreeNode scheduleNode)
		{
			return false;
		}

		private bool MachiningSurfacesValid(PpMachiningSurfaces surfaces, TreeNode surfacesNode)
		{
            return false;
        }

		/// <summary>
		/// With UseSavedPartCyclesData false, prunes child nodes whose RAPID paths, calibration
		/// targets or work objects are no longer valid and redraws the rest in place. With true,
		/// rebuilds surfaces, schedule, calibrations and templates from MachiningDataStructure.
		/// Either way it ends by saving the structure from TaskNode and updating the schedule.
		/// </summary>
		private void TreeViewQuickRefresh(TreeNode TaskNode, bool UseSavedPartCyclesData)
		{
			NodeBase nodeBase = (NodeBase)TaskNode.Tag;
			LgTask lgTask = new LgTask(nodeBase.RsData);
			for (int i = 0; i < TaskNode.Nodes.Count; i++)
			{
				NodeBase childData = (NodeBase)TaskNode.Nodes[i].Tag;
				if (childData is NodeMachiningSurfaceList)
				{
					TreeNode surfaceListNode = TaskNode.Nodes[i];
					if (!UseSavedPartCyclesData)
					{
						for (int j = 0; j < surfaceListNode.Nodes.Count; j++)
						{
							TreeNode surfaceNode = surfaceListNode.Nodes[j];
							
                            foreach(TreeNode solutionNode in new ArrayList(surfaceNode.Nodes))
							{
								NodeMachiningSurfaceSolution solution = solutionNode.Tag as NodeMachiningSurfaceSolution;
								// A valid solution is only redrawn. An invalid one is closed in
								// the path view if open, detached from its surface node and
								// removed from its task by path name.
								if (solution.LgSurfaceSolutionProc.PathValid)
								{
									solution.UpdateTreeNode(solutionNode);
								}
								else
								{
									if (this.IsPathOpen(solutionNode))
									{
										this.m_PathView.ClosePath(solutionNode);
									}
									surfaceNode.Nodes.Remove(solutionNode);
									LgTask solutionTask = NodeBase.GetLgTask(solution);
									solutionTask.RemoveMachiningSolution(solution.LgSurfaceSolutionProc.Path.Name);
								}
								// Path procedures are checked only under solutions that are still
								// valid. Invalid ones are collected first, so the child collection
								// is not changed while it is being indexed.
								if (solution.LgSurfaceSolutionProc.PathValid)
								{
									ArrayList invalidPaths = new ArrayList();
									for (int k = 0; k < solutionNode.Nodes.Count; k++)
									{
										TreeNode pathNode = solutionNode.Nodes[k];
										NodePathProcedure pathProcedure = pathNode.Tag as NodePathProcedure;
										if (pathProcedure.LgPath.PathValid)
										{
											pathProcedure.UpdateTreeNode(pathNode);
										}
										else
										{
											invalidPaths.Add(pathNode);
										}
									}
									if (invalidPaths.Count > 0)
									{
										// When any invalid path is open, ClosePath is called once,
										// with the first invalid node.
										bool pathOpen = false;
										for (int l = 0; l < invalidPaths.Count; l++)
										{
											TreeNode invalidNode = invalidPaths[l] as TreeNode;
											NodePathProcedure invalidProcedure = invalidNode.Tag as NodePathProcedure;
											if (invalidProcedure.PathIsOpen)
											{
												pathOpen = true;
												break;
											}
										}
										if (pathOpen)
										{
											this.m_PathView.ClosePath(invalidPaths[0] as TreeNode);
										}
										// For each removed node, the procedure is dropped from the
										// task by its tree text. Then the first same-named
										// instruction is deleted from the parent solution's path;
										// the break stops after that one match. Finally the
										// go-home path is revalidated.
										for (int m = 0; m < invalidPaths.Count; m++)
										{
											TreeNode removedNode = invalidPaths[m] as TreeNode;
											string pathName = removedNode.Text;
											solutionNode.Nodes.Remove(removedNode);
											lgTask.RemovePathProcedure(pathName, false);
											NodeMachiningSurfaceSolution parentSolution = solutionNode.Tag as NodeMachiningSurfaceSolution;
											foreach (RsInstruction rsInstruction in parentSolution.LgSurfaceSolutionProc.Path.Instructions)
											{
												if (rsInstruction.Name == removedNode.Text)
												{
													parentSolution.LgSurfaceSolutionProc.Path.Instructions.Remove(rsInstruction);
													break;
												}
											}
											// The item list is picked by the child node's
											// PathViewListIndex. It is refreshed only if nothing
											// was closed above, it belongs to the same controller
											// and task, and it has the removed path open.
											if (!pathOpen && this.m_PathView != null)
											{
												ItemListView itemList = this.m_PathView.ItemLists.List[childData.PathViewListIndex];
												if (itemList.HasOpenNodes && itemList.ControllerIndex == childData.ControllerIndex && itemList.TaskIndex == childData.TaskIndex && itemList.PathIsOpen(pathName))
												{
													itemList.RefreshItemList(true);
												}
											}
											lgTask.ValidateGoHomepath();
										}
                                    }
								}
							}
						}
					}
					else if (lgTask.MachiningDataStructure != null)
					{
						// Because MachiningSurfacesValid returns false, this branch always closes
						// the task's path view and hides the path view window when no views remain
						// open. It then rebuilds the surface nodes; a null surfaces object leaves
						// the list empty.
						PpMachiningSurfaces machiningSurfaces = lgTask.MachiningDataStructure.MachiningSurfaces;
						if (!this.MachiningSurfacesValid(machiningSurfaces, surfaceListNode))
						{
							if (this.m_PathView != null)
							{
								this.m_PathView.CloseView(nodeBase.PathViewListIndex, false, 0);
							}
							if (MainClass.PathViewToolWindow != null && MainClass.PathViewToolWindow.Visible && (this.m_PathView == null || !this.m_PathView.ItemLists.HasOpenViews))
							{
								MainClass.PathViewToolWindow.Visible = false;
							}
							surfaceListNode.Nodes.Clear();
							if (machiningSurfaces != null)
							{
								this.AddMachiningSurfaces(machiningSurfaces, surfaceListNode, nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex);
							}
						}
					}
					else
					{
						// A task with no machining data structure gets an empty surface branch.
						surfaceListNode.Nodes.Clear();
					}
				}
				else if (childData is NodeSchedule)
				{
					TreeNode scheduleNode = TaskNode.Nodes[i];
					if (!UseSavedPartCyclesData)
					{
						ArrayList invalidSolutions = new ArrayList();
						foreach (TreeNode scheduleSolutionNode in scheduleNode.Nodes)
						{
							NodeScheduleSolution scheduleSolution = scheduleSolutionNode.Tag as NodeScheduleSolution;
							// A schedule solution is kept when its path and its solution are both
							// valid, or when the first recorded object change is a Rename. For
							// example, if List[0] is a Rename, every schedule solution under the
							// node is redrawn regardless of validity.
							if ((scheduleSolution.LgScheduleSolutionProc.PathValid && scheduleSolution.SchdeuleSolutionValid) || MainClass._ObjectChangedDatas.List[0].ChangeType == ProjectObjectChangeType.Rename)
							{
								scheduleSolution.UpdateTreeNode(scheduleSolutionNode);
							}
							else
							{
								invalidSolutions.Add(scheduleSolutionNode);
							}
						}
						// Nodes are removed only after the foreach completes, and UpdateSchedule
						// then runs once for the whole batch.
						if (invalidSolutions.Count > 0)
						{
							foreach (TreeNode removedNode in invalidSolutions)
							{
								scheduleNode.Nodes.Remove(removedNode);
							}
							lgTask.UpdateSchedule();
						}
					}
					else if (lgTask.MachiningDataStructure != null)
					{
						// As with surfaces, the false return from MachiningScheduleValid means the
						// schedule branch is always cleared and rebuilt from the saved schedule,
						// if there is one.
						PpSolution schedule = lgTask.MachiningDataStructure.Schedule;
						if (!this.MachiningScheduleValid(schedule, scheduleNode))
						{
							scheduleNode.Nodes.Clear();
							if (schedule != null)
							{
								this.AddMachiningSchedule(schedule, scheduleNode, nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex);
							}
						}
					}
					else
					{
						scheduleNode.Nodes.Clear();
					}
				}
				else if (childData is NodeCalibrationList)
				{
					TreeNode calibrationListNode = TaskNode.Nodes[i];
					if (!UseSavedPartCyclesData)
					{
						// A calibration is marked invalid if its path is invalid or if any of its
						// first CalibTargetsNum child nodes has no target. Work-object children
						// that do not match a declaration in the task are pruned.
						ArrayList invalidCalibrations = new ArrayList();
						foreach (TreeNode calibrationNode in calibrationListNode.Nodes)
						{
							NodeCalibration calibration = calibrationNode.Tag as NodeCalibration;
							if (calibration.LgCalibrationProc.PathValid)
							{
								calibration.UpdateTreeNode(calibrationNode);
							}
							else
							{
								invalidCalibrations.Add(calibrationNode);
								break;
							}
							// Child order is fixed: CalibTargetsNum target point nodes come first,
							// followed by the work-object nodes.
							for (int k = 0; k < lgTask.CalibTargetsNum; k++)
							{
								TreeNode pointNode = calibrationNode.Nodes[k];
								NodeCalibPoint calibPoint = pointNode.Tag as NodeCalibPoint;
								if (calibPoint.LgCalibPoint.Target != null)
								{
									calibPoint.UpdateTreeNode(pointNode);
								}
								else
								{
									invalidCalibrations.Add(calibrationNode);
									break;
								}
							}
							// Once a calibration is marked invalid, the outer loop stops, so the
							// calibrations after it are neither redrawn nor checked.
							if (invalidCalibrations.Contains(calibrationNode))
							{
								break;
							}
							ArrayList invalidWorkObjects = new ArrayList();
							for (int l = lgTask.CalibTargetsNum; l < calibrationNode.Nodes.Count; l++)
							{
								TreeNode workObjectNode = calibrationNode.Nodes[l];
								NodeCalibWOBJ calibWorkObject = workObjectNode.Tag as NodeCalibWOBJ;
								if (calibWorkObject.WorkObject != null)
								{
									bool found = false;
									foreach (RsDataDeclaration rsDataDeclaration in lgTask.Task.DataDeclarations)
									{
										// Work objects are matched by name with both sides
										// lowercased. For example, "Wobj1" matches a declaration
										// "wobj1".
										if (rsDataDeclaration is RsWorkObject && rsDataDeclaration.Name.ToLower() == calibWorkObject.WorkObject.Name.ToLower())
										{
											found = true;
											break;
										}
									}
									if (found)
									{
										calibWorkObject.UpdateTreeNode(workObjectNode);
									}
									else
									{
										invalidWorkObjects.Add(workObjectNode);
									}
								}
								else
								{
									invalidWorkObjects.Add(workObjectNode);
								}
							}
							if (invalidWorkObjects.Count > 0)
							{
								foreach (TreeNode removedNode in invalidWorkObjects)
								{
									calibrationNode.Nodes.Remove(removedNode);
								}
							}
							// A calibration left with five or fewer child nodes after pruning is
							// removed as well.
							if (calibrationNode.Nodes.Count <= 5)
							{
								invalidCalibrations.Add(calibrationNode);
							}
						}
						if (invalidCalibrations.Count > 0)
						{
							foreach (TreeNode removedNode in invalidCalibrations)
							{
								calibrationListNode.Nodes.Remove(removedNode);
							}
						}
					}
					else if (lgTask.MachiningDataStructure != null)
					{
						// The false return from MachiningCalibrationValid makes this a full
						// rebuild from the saved calibration data, if there is any.
						PpCalibDatas calibDatas = lgTask.MachiningDataStructure.CalibDatas;
						if (!this.MachiningCalibrationValid(calibDatas, calibrationListNode))
						{
							calibrationListNode.Nodes.Clear();
							if (calibDatas != null)
							{
								this.AddMachiningCalibrations(calibDatas, calibrationListNode, nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex);
							}
						}
					}
					else
					{
						calibrationListNode.Nodes.Clear();
					}
				}
				else if (childData is NodeTemplateList)
				{
					TreeNode templateListNode = TaskNode.Nodes[i];
					// Templates are rebuilt only from saved data; the pruning path leaves them
					// untouched. Each of the three groups gets a fresh node: its Tag is set before
					// the Load call fills it, and UpdateTreeNode draws it once it is attached.
					if (UseSavedPartCyclesData)
					{
						templateListNode.Nodes.Clear();
						NodeBase nodeData = new NodeTask(nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex);
						PpRsControllerInfo ppRsControllerInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(nodeBase.ControllerIndex);
						// The task info is looked up by controller and task index, because the
						// process-type list node takes it as an argument.
						PpRsTaskInfo ppRsTaskInfo = ppRsControllerInfo.FindPpRsTaskInfo(nodeBase.TaskIndex);
						nodeData = new NodeTemplateProcessTypeList(nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex, 0, ppRsTaskInfo);
						TreeNode processTypeNode = new TreeNode();
						processTypeNode.Tag = nodeData;
						this.LoadApplicationPropertyTemplates(processTypeNode, nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex, false);
						templateListNode.Nodes.Add(processTypeNode);
						nodeData.UpdateTreeNode(processTypeNode);
						nodeData = new NodeTemplateApproachDepartList(nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex);
						TreeNode approachDepartNode = new TreeNode();
						approachDepartNode.Tag = nodeData;
						this.LoadApproachDepartTemplates(approachDepartNode, nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex);
						templateListNode.Nodes.Add(approachDepartNode);
						nodeData.UpdateTreeNode(approachDepartNode);
						nodeData = new NodeTemplateMachiningPGSList(nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex);
						TreeNode pgsNode = new TreeNode();
						pgsNode.Tag = nodeData;
						this.LoadPathGenerationSettings_Templates(pgsNode, nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex);
						templateListNode.Nodes.Add(pgsNode);
						nodeData.UpdateTreeNode(pgsNode);
					}
				}
			}
			// Saving runs after every branch, so the stored structure matches the pruned or
			// rebuilt tree.
			lgTask.SaveMachiningDataStructure(TaskNode);
			lgTask.UpdateSchedule();
		}

		/// <summary>
		/// True rebuilds every task from saved data. Otherwise a task is pruned when a recorded
		/// change matches its controller and task. It is also pruned when any RsWorkObject change
		/// is global (ControllerIndex -1), an attribute change, a rename or an insert. For example,
		/// a work-object rename on one controller refreshes the tasks of every controller.
		/// </summary>
		private void QuickRefresh(bool machiningDataStructure)
		{
			for (int i = 0; i < MainClass.myVc.RsVirtControllers.List.Count; i++)
			{
				TabPage tabPage = this._tabContrl.TabPages[i];
				// Each tab's first control must be its TreeView.
				TreeView treeView = (TreeView)tabPage.Controls[0];
				for (int j = 0; j < treeView.Nodes.Count; j++)
				{
					NodeBase nodeBase = (NodeBase)treeView.Nodes[j].Tag;
					if (nodeBase is NodeTask)
					{
						if (machiningDataStructure)
						{
							this.TreeViewQuickRefresh(treeView.Nodes[j], true);
						}
						else
						{
							for (int k = 0; k < MainClass._ObjectChangedDatas.List.Count; k++)
							{
								if (MainClass._ObjectChangedDatas.List[k].ControllerIndex == nodeBase.ControllerIndex && MainClass._ObjectChangedDatas.List[k].TaskIndex == nodeBase.TaskIndex)
								{
									this.TreeViewQuickRefresh(treeView.Nodes[j], false);
									// The break ensures each task is refreshed at most once,
									// however many changes match it.
									break;
								}
								PpObjectChangedData ppObjectChangedData = MainClass._ObjectChangedDatas.List[k];
								if (ppObjectChangedData.ChangeObject == "RsWorkObject" && (ppObjectChangedData.ControllerIndex == -1 || ppObjectChangedData.ChangeType == ProjectObjectChangeType.Attribute || ppObjectChangedData.ChangeType == ProjectObjectChangeType.Rename || ppObjectChangedData.ChangeType == ProjectObjectChangeType.Insert))
								{
									this.TreeViewQuickRefresh(treeView.Nodes[j], false);
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the control's name and default size between SuspendLayout and ResumeLayout.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PpBrowser));
			this.SuspendLayout();
			base.Name = "PpBrowser";
			base.Size = new Size(248, 424);
			this.ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			// Components are disposed only on an explicit Dispose, not from a finalizer.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void tabContrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Any tab switch clears all item lists in the path view tool window. Nothing is
			// cleared when that window's control is not a PathView.
			PathView pathView = MainClass.PathViewToolWindow == null ? null : MainClass.PathViewToolWindow.Control as PathView;
			if (pathView != null)
			{
				pathView.ItemListsClear();
			}
		}

		private void tv_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Label editing is switched off first, so another rename needs LabelEdit enabled
			// again. A null label means the edit was cancelled or left unchanged, so nothing else
			// runs.
			this.ActiveTabView.LabelEdit = false;
			if (e.Label == null)
			{
				e.CancelEdit = true;
				return;
			}
			NodeBase nodeBase = (NodeBase)e.Node.Tag;
			Station station = Project.ActiveProject as Station;
			LgTask lgTask = new LgTask(station.Irc5Controllers[nodeBase.ControllerIndex].Tasks[nodeBase.TaskIndex]);
			// The undo step name combines the task name, the rename text and "old - new". The same
			// name is used for the log entry on failure.
			string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, ResManager.GetString("BRW_POPUPMENU_RENAME"), e.Node.Text + " - " + e.Label);
			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				if (e.Node.Tag is NodeTemplateApplicationProperty)
				{
					NodeTemplateApplicationProperty nodeTemplateApplicationProperty = e.Node.Tag as NodeTemplateApplicationProperty;
					string oldName = nodeTemplateApplicationProperty.ApplicationProperty.Name;
					// Names are compared case-insensitively. Renaming "Path1" to "PATH1" skips
					// validation and every model change. The tree label still takes the new text,
					// and the data is still saved below.
					if (!(oldName.ToLower() == e.Label.ToLower()))
					{
						if (!lgTask.IsValidApplicationPropertyNameNotInUse(e.Label))
						{
							// Each failed check throws. The catch then cancels the edit and rolls
							// back the undo step.
							throw new Exception(ResManager.GetString("EXCEPTION_INVALID_NAME"));
						}
						nodeTemplateApplicationProperty.ApplicationProperty.Name = e.Label;
						// The old name is passed so the stored application property can be
						// located.
						lgTask.ModifyApplicationPropertyName(oldName, nodeTemplateApplicationProperty.ApplicationProperty);
						nodeTemplateApplicationProperty.UpdateTreeNode(e.Node);
					}
				}
				else if (e.Node.Tag is NodeTemplateApproachDepart)
				{
					NodeTemplateApproachDepart nodeTemplateApproachDepart = e.Node.Tag as NodeTemplateApproachDepart;
					string oldName = nodeTemplateApproachDepart.Name;
					if (!(oldName.ToLower() == e.Label.ToLower()))
					{
						if (!lgTask.IsValidApproachDepartTempalteNameNotInUse(e.Label))
						{
							throw new Exception(ResManager.GetString("EXCEPTION_INVALID_NAME"));
						}
						nodeTemplateApproachDepart.Name = e.Label;
						// The approach/depart style is located by its old name.
						lgTask.ModifyApproachDepartStyle(oldName, nodeTemplateApproachDepart.ApproachDepartStyle);
						nodeTemplateApproachDepart.UpdateTreeNode(e.Node);
					}
				}
				else if (e.Node.Tag is NodeTemplateMachiningPGS)
				{
					NodeTemplateMachiningPGS nodeTemplateMachiningPGS = e.Node.Tag as NodeTemplateMachiningPGS;
					string oldName = nodeTemplateMachiningPGS.PathGenerationSettings.Name;
					if (!(oldName.ToLower() == e.Label.ToLower()))
					{
						if (!lgTask.IsValidProcessParasSettingsTemplateNameNotInUse(e.Label))
						{
							throw new Exception(ResManager.GetString("EXCEPTION_INVALID_NAME"));
						}
						nodeTemplateMachiningPGS.PathGenerationSettings.Name = e.Label;
						// The path generation settings template is located by the node's index
						// within its parent, not by name.
						lgTask.ModifyProcessParasTemplate(e.Node.Index, nodeTemplateMachiningPGS.PathGenerationSettings);
						nodeTemplateMachiningPGS.UpdateTreeNode(e.Node);
					}
				}
				else if (e.Node.Tag is NodeMachiningSurface)
				{
					NodeMachiningSurface nodeMachiningSurface = e.Node.Tag as NodeMachiningSurface;
					string surfaceName = nodeMachiningSurface.SurfaceName;
					if (!(surfaceName.ToLower() == e.Label.ToLower()))
					{
						// A surface name must be unused as a RAPID name and unused among the
						// surfaces under the parent list node.
						if (!lgTask.IsValidRapidNameNotInUse(e.Label) || !lgTask.IsValidSurfaceNameNotInUse(e.Label, e.Node.Parent))
						{
							throw new Exception(ResManager.GetString("EXCEPTION_INVALID_NAME"));
						}
						// RenameMachiningSurface is called with the old name before SurfaceName
						// changes, because the old name is what locates the surface.
						lgTask.RenameMachiningSurface(nodeMachiningSurface.SurfaceName, e.Label);
						nodeMachiningSurface.SurfaceName = e.Label;
						nodeMachiningSurface.UpdateTreeNode(e.Node);
					}
				}
				else if (e.Node.Tag is NodeMachiningSurfaceSolution)
				{
					NodeMachiningSurfaceSolution nodeMachiningSurfaceSolution = e.Node.Tag as NodeMachiningSurfaceSolution;
					string oldName = nodeMachiningSurfaceSolution.LgSurfaceSolutionProc.Path.Name;
					if (!(oldName.ToLower() == e.Label.ToLower()))
					{
						// For a solution, the surface list node is the grandparent, so the new
						// name is checked against the surfaces there.
						if (!lgTask.IsValidRapidNameNotInUse(e.Label) || !lgTask.IsValidSurfaceNameNotInUse(e.Label, e.Node.Parent.Parent))
						{
							throw new Exception(ResManager.GetString("EXCEPTION_INVALID_NAME"));
						}
						nodeMachiningSurfaceSolution.LgSurfaceSolutionProc.Path.Name = e.Label;
						nodeMachiningSurfaceSolution.UpdateTreeNode(e.Node);
						// Every schedule solution node of the same task is redrawn after a
						// solution rename. This assumes GetScheduleNode returns a node.
						TreeNode scheduleNode = this.GetScheduleNode(nodeMachiningSurfaceSolution.ControllerIndex, nodeMachiningSurfaceSolution.TaskIndex);
						foreach (TreeNode treeNode in scheduleNode.Nodes)
						{
							NodeScheduleSolution nodeScheduleSolution = treeNode.Tag as NodeScheduleSolution;
							nodeScheduleSolution.UpdateTreeNode(treeNode);
						}
					}
				}
				else if (e.Node.Tag is NodePathProcedure)
				{
					NodePathProcedure nodePathProcedure = e.Node.Tag as NodePathProcedure;
					string oldName = nodePathProcedure.LgPath.Path.Name;
					if (!(oldName.ToLower() == e.Label.ToLower()))
					{
						// For a path procedure, the surface list is three levels up.
						// UpdateSolution receives the parent solution's text, the surface's text,
						// and the new and old names.
						if (!lgTask.IsValidRapidNameNotInUse(e.Label) || !lgTask.IsValidSurfaceNameNotInUse(e.Label, e.Node.Parent.Parent.Parent))
						{
							throw new Exception(ResManager.GetString("EXCEPTION_INVALID_NAME"));
						}
						nodePathProcedure.LgPath.Path.Name = e.Label;
						nodePathProcedure.UpdateTreeNode(e.Node);
						lgTask.UpdateSolution(e.Node.Parent.Text, e.Node.Parent.Parent.Text, e.Label, oldName);
					}
				}
				else if (e.Node.Tag is NodeCalibration)
				{
					NodeCalibration nodeCalibration = e.Node.Tag as NodeCalibration;
					string oldName = nodeCalibration.LgCalibrationProc.Path.Name;
					if (!(oldName.ToLower() == e.Label.ToLower()))
					{
						// Calibrations are checked only against RAPID names in use.
						if (!lgTask.IsValidRapidNameNotInUse(e.Label))
						{
							throw new Exception(ResManager.GetString("EXCEPTION_INVALID_NAME"));
						}
						nodeCalibration.LgCalibrationProc.Path.Name = e.Label;
						nodeCalibration.UpdateTreeNode(e.Node);
					}
				}
				else
				{
					// Any other node kind cannot be renamed, so its edit is always cancelled
					// through the catch.
					throw new Exception(ResManager.GetString("EXCEPTION_INVALID_NAME"));
				}
				TreeNode taskNode = this.GetTaskNode(nodeBase.ControllerIndex, nodeBase.TaskIndex);
				// After a successful rename, the task's whole structure is saved from its tree
				// node and the schedule is updated.
				lgTask.SaveMachiningDataStructure(taskNode);
				lgTask.UpdateSchedule();
			}
			catch (Exception ex)
			{
				// Cancelling restores the old label. The model changes made in the try are undone
				// by rolling back the step, and then the error is logged and shown.
				e.CancelEdit = true;
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
				MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_NAME"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			finally
			{
				// The undo step is ended on every path, including after a rollback.
				MainClass.UndoStepEnd();
			}
		}
	}
}
