/*
 * Builds the browser tree for one robot task: a task node with folders for machining surfaces
 * (each with its solutions and their paths), the schedule held in the main procedure, calibrations
 * with their targets and work objects, and a templates folder for process type, approach/depart
 * and path-generation settings templates. Every node carries a tag object that holds the
 * controller index, task index and path view list index, and that tag fills in the node's display
 * through UpdateTreeNode. The stored machining data names procedures, targets and work objects by
 * string, so each builder looks them up in the task and logs or skips names that no longer
 * resolve. ValidateMachiningDataStructure instead prunes such stale names from the stored data and
 * saves it only if something changed. Default templates are imported from the configured template
 * directory before the template folders are filled, and LoadDefinitions imports process definition
 * files into the task.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using System.IO;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
	public partial class PpBrowser : UserControl
	{
		/// <summary>
		/// Adds one node per calibration whose procedure exists in the task, each with child nodes
		/// for its targets and work objects. A calibration whose procedure is missing is logged as
		/// an error and gets no node. The station is read from the active project, so the indices
		/// must address a controller and task that exist there.
		/// </summary>
		private void AddMachiningCalibrations(PpCalibDatas calibrations, TreeNode node, int contrIndex, int taskIndex, int pathViewListIndex)
		{
			Station station = (Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
			RsTask nTask = station.Irc5Controllers[contrIndex].Tasks[taskIndex];
			LgTask lgTask = new LgTask(nTask);
			foreach (PpCalibData calibData in calibrations)
			{
				RsPathProcedure calibProc = lgTask.FindPathProcedure(calibData.CalibDataName);
				if (calibProc == null)
				{
					MainClass.OutputLog(LogMessageSeverity.Error, lgTask.Task.Name + ":", "Calibration procedure: " + calibData.CalibDataName + " not found!");
				}
				else
				{
					TreeNode calibNode = new TreeNode();
					NodeCalibration calibTND_Tag = new NodeCalibration(contrIndex, taskIndex, pathViewListIndex, calibProc);
					calibNode.Tag = calibTND_Tag;
					node.Nodes.Add(calibNode);
					calibTND_Tag.UpdateTreeNode(calibNode);
					// Target names come from the stored calibration data. Names that FindTarget
					// cannot resolve produce no child node and no log entry, unlike a missing
					// calibration procedure; work objects below are handled the same way.
					foreach (string target in calibData.TargetNames)
					{
						RsTarget rstarget = lgTask.FindTarget(target);
						if (rstarget != null)
						{
							TreeNode targetNode = new TreeNode();
							NodeCalibPoint targetTND_Tag = new NodeCalibPoint(contrIndex, taskIndex, pathViewListIndex, rstarget);
							targetNode.Tag = targetTND_Tag;
							calibNode.Nodes.Add(targetNode);
							targetTND_Tag.UpdateTreeNode(targetNode);
						}
					}
					foreach (string workObject in calibData.WObjNames)
					{
						RsWorkObject wObj = lgTask.FindWorkObject(workObject);
						if (wObj != null)
						{
							TreeNode wobjNode = new TreeNode();
							NodeCalibWOBJ wobjTND_Tag = new NodeCalibWOBJ(contrIndex, taskIndex, pathViewListIndex, wObj);
							wobjNode.Tag = wobjTND_Tag;
							calibNode.Nodes.Add(wobjNode);
							wobjTND_Tag.UpdateTreeNode(wobjNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds three levels under the surfaces folder: the surface, then a solution for each
		/// entry of its Cycles (a procedure of that name), then a path for each name in the
		/// solution's ProcNames. Surfaces that fail IsValidSurface are skipped without a log entry.
		/// A missing solution procedure is logged and its whole subtree is skipped, while a missing
		/// path is logged and only that leaf is skipped. For example, a valid surface with one
		/// solution listing paths P1 and P2, where only P1 exists, yields surface, solution and P1
		/// nodes plus one error for P2.
		/// </summary>
		private void AddMachiningSurfaces(PpMachiningSurfaces surfaces, TreeNode surfacesNode, int contrIndex, int taskIndex, int pathViewListIndex)
		{
			Station station = (Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
			RsTask nTask = station.Irc5Controllers[contrIndex].Tasks[taskIndex];
			LgTask lg_task = new LgTask(nTask);
			foreach (PpMachiningSurface surface in surfaces)
			{
				if (surface.IsValidSurface())
				{
					// The tag receives every face of the surface together with its name.
					NodeMachiningSurface surf_TND_Tag = new NodeMachiningSurface(contrIndex, taskIndex, pathViewListIndex, surface.GetAllFaces(), surface.MachiningSurfaceName);
					TreeNode surfaceNode = new TreeNode();
					surfaceNode.Tag = surf_TND_Tag;
					surfacesNode.Nodes.Add(surfaceNode);
					surf_TND_Tag.UpdateTreeNode(surfaceNode);

					foreach (PpSolution solution in surface.Cycles)
					{
						RsPathProcedure solutionProc = lg_task.FindPathProcedure(solution.Name);
						if (solutionProc == null)
						{
							MainClass.OutputLog(LogMessageSeverity.Error, lg_task.Task.Name + ":", "Solution:" + solution.Name + " not found!");
							// Skipping here also leaves the solution's paths unvisited, since
							// there is no solution node to hang them under.
							continue;
						}

						NodeMachiningSurfaceSolution solution_TND_Tag = new NodeMachiningSurfaceSolution(contrIndex, taskIndex, pathViewListIndex, solutionProc);

						TreeNode solutionNode = new TreeNode();
						solutionNode.Tag = solution_TND_Tag;
						surfaceNode.Nodes.Add(solutionNode);
						solution_TND_Tag.UpdateTreeNode(solutionNode);

						foreach (string pathName in solution.ProcNames)
						{
							RsPathProcedure path = lg_task.FindPathProcedure(pathName);
							if (path == null)
							{
								MainClass.OutputLog(LogMessageSeverity.Error, lg_task.Task.Name + ":", "Path:" + pathName + " not found!");
								continue;
							}

							NodePathProcedure path_TND_Tag = new NodePathProcedure(contrIndex, taskIndex, pathViewListIndex, path);
							TreeNode pathNode = new TreeNode();
							pathNode.Tag = path_TND_Tag;
							solutionNode.Nodes.Add(pathNode);
							path_TND_Tag.UpdateTreeNode(pathNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds one child per procedure name in the schedule, in stored order. Names with no
		/// matching procedure in the task are logged and skipped, so the displayed schedule can be
		/// shorter than the stored list.
		/// </summary>
		private void AddMachiningSchedule(PpSolution schedule, TreeNode scheduleNode, int contrIndex, int taskIndex, int pathViewListIndex)
		{
			Station station = (Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
			RsTask nTask = station.Irc5Controllers[contrIndex].Tasks[taskIndex];
			LgTask lg_task = new LgTask(nTask);

			foreach (string pathName in schedule.ProcNames)
			{
				RsPathProcedure path = lg_task.FindPathProcedure(pathName);
				if (path == null)
				{
					MainClass.OutputLog(LogMessageSeverity.Error, lg_task.Task.Name + ":", "Scheduled path:" + pathName + " not found!");
					continue;
				}

				NodeScheduleSolution scheduleData_TND_Tag = new NodeScheduleSolution(contrIndex, taskIndex, pathViewListIndex, path);
				TreeNode childNode = new TreeNode();
				childNode.Tag = scheduleData_TND_Tag;
				scheduleNode.Nodes.Add(childNode);
				scheduleData_TND_Tag.UpdateTreeNode(childNode);
			}
		}

		/// <summary>
		/// Removes stored references that no longer resolve in the task and writes the structure
		/// back only when bChanged was set. Surfaces that fail IsValidSurface are dropped whole.
		/// For valid surfaces, a solution whose procedure is missing is removed along with its
		/// action instruction description. A path whose procedure is missing is removed from the
		/// solution together with the call instruction to it. Any exception is caught and logged as
		/// a single error line, and SaveMachiningDataStructure is then not reached.
		/// </summary>
		private void ValidateMachiningDataStructure(LgTask lgTask)
		{
			try
			{
				PpMachiningDataStructure MachiningDataStructure = lgTask.MachiningDataStructure;
				bool bChanged = false;
				if (MachiningDataStructure == null)
					return;
				PpMachiningSurfaces Surfaces = MachiningDataStructure.MachiningSurfaces;
				PpMachiningSurfaces RemovedSurfaces = new PpMachiningSurfaces();
				if (Surfaces != null)
				{
					// The loops run from the last index down so that removing the current element
					// does not shift entries still to be visited. Example: with ProcNames A, B, C
					// and B missing, k visits C, then B (removed, so C moves to index 1), then A,
					// and none is skipped.
					for (int i = Surfaces.Count - 1; i >= 0; i--)
					{
						if (Surfaces[i].IsValidSurface())
						{
							for (int j = Surfaces[i].Cycles.Count - 1; j >= 0; j--)
							{
								RsPathProcedure solutionProc = lgTask.FindPathProcedure(Surfaces[i].Cycles[j].Name);
								if (solutionProc == null)
								{
									lgTask.RemoveActionInstructionDescription(Surfaces[i].Cycles[j].Name);
									Surfaces[i].Cycles.Remove(Surfaces[i].Cycles[j]);
									bChanged = true;
									continue;
								}

								// Reached only for a solution whose procedure exists, because the
								// call instructions are searched for inside solutionProc.
								for (int k = Surfaces[i].Cycles[j].ProcNames.Count - 1; k >= 0; k--)
								{
									RsPathProcedure path = lgTask.FindPathProcedure(Surfaces[i].Cycles[j].ProcNames[k]);
									if (path == null)
									{
										// The call to the missing path is looked up inside the
										// solution procedure by the path name and removed if
										// found; the stored name is removed either way.
										RsInstruction callRoutineInstr = lgTask.FindRsInstructionInPathProcedure(solutionProc, Surfaces[i].Cycles[j].ProcNames[k]);
										if (callRoutineInstr != null)
										{
											solutionProc.Instructions.Remove(callRoutineInstr);
										}
										lgTask.RemoveActionInstructionDescription(Surfaces[i].Cycles[j].ProcNames[k]);
										Surfaces[i].Cycles[j].ProcNames.Remove(Surfaces[i].Cycles[j].ProcNames[k]);
										bChanged = true;
										continue;
									}
								}
							}
						}
						else
						{
							// Invalid surfaces are only collected here. They are removed from
							// Surfaces after the loop, and each removal marks the data as changed.
							RemovedSurfaces.Add(Surfaces[i]);
						}
					}
					foreach (PpMachiningSurface surface in RemovedSurfaces)
					{
						Surfaces.Remove(surface);
						bChanged = true;
					}
				}

				// The schedule is checked against the main procedure named by VcMainModuleInfo. If
				// that procedure exists, two passes remove names: first those with no procedure in
				// the task, whose call is also removed from the main procedure, then those the
				// main procedure no longer calls. If it is missing, an empty procedure is created
				// in the main module and the schedule is cleared, matching what the second pass
				// would do against an empty procedure.
				PpSolution Schedule = MachiningDataStructure.Schedule;
				if (Schedule != null)
				{
					RsPathProcedure mainProc = null;
					lgTask.Task.PathProcedures.TryGetPathProcedure(lgTask.VcMainModuleInfo.ProcedureInfo.ProcedureName, out mainProc);
					if (mainProc != null)
					{
						for (int i = Schedule.ProcNames.Count - 1; i >= 0; i--)
						{
							RsPathProcedure path = lgTask.FindPathProcedure(Schedule.ProcNames[i]);
							if (path == null)
							{
								RsInstruction callRoutineInstr = lgTask.FindRsInstructionInPathProcedure(mainProc, Schedule.ProcNames[i]);
								if (callRoutineInstr != null)
								{
									mainProc.Instructions.Remove(callRoutineInstr);
								}
								Schedule.ProcNames.Remove(Schedule.ProcNames[i]);
								bChanged = true;
								continue;
							}
						}

						// This pass runs after the first, so it only sees names whose procedure
						// exists. For example, with names A and B both present in the task but
						// main calling only A, B is removed here.
						for (int i = Schedule.ProcNames.Count - 1; i >= 0; i--)
						{
							RsInstruction callRoutineInstr = lgTask.FindRsInstructionInPathProcedure(mainProc, Schedule.ProcNames[i]);
							if (callRoutineInstr == null)
							{
								Schedule.ProcNames.Remove(Schedule.ProcNames[i]);
								bChanged = true;
								continue;
							}
						}

					}
					else
					{
						mainProc = new RsPathProcedure(lgTask.VcMainModuleInfo.ProcedureInfo.ProcedureName);
						mainProc.ModuleName = lgTask.VcMainModuleInfo.Name;
						lgTask.Task.PathProcedures.Add(mainProc);
						Schedule.ProcNames.Clear();
						bChanged = true;
					}
				}

				// Calibrations are kept or dropped only by whether their procedure exists; their
				// target and work object lists are not checked here.
				PpCalibDatas CalibDatas = MachiningDataStructure.CalibDatas;
				if (CalibDatas != null)
				{
					for (int i = CalibDatas.Count - 1; i >= 0; i--)
					{
						RsPathProcedure soluctionProc = lgTask.FindPathProcedure(CalibDatas[i].CalibDataName);
						if (soluctionProc == null)
						{
							CalibDatas.Remove(CalibDatas[i]);
							bChanged = true;
						}
					}
				}

				if (bChanged)
				{
					// The three collections are passed back as pruned, and a part that was absent
					// is passed as null.
					lgTask.SaveMachiningDataStructure(Surfaces, Schedule, CalibDatas);
				}
			}
			catch
			{
				MainClass.OutputLog(LogMessageSeverity.Error, lgTask.Task.Name + ": Validate machining data", "failed.");
			}
		}

		/// <summary>
		/// Builds the whole subtree for one task and adds it as a root node of tv. It returns
		/// before touching the tree if no controller or task info is found for the indices. The
		/// folders for surfaces, schedule and calibrations are always added, and stay empty when
		/// the task has no machining data structure.
		/// </summary>
		private void AddRobotNode(TreeView tv, int ContrIndex, int TaskIndex, int PathViewListIndex)
		{
			Station station = (Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
			RsTask nTask = station.Irc5Controllers[ContrIndex].Tasks[TaskIndex];
			LgTask lgTask = new LgTask(nTask);
			PpRsControllerInfo controllerInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(ContrIndex);
			if (controllerInfo == null)
			{
				return;
			}
			PpRsTaskInfo taskInfo = controllerInfo.FindPpRsTaskInfo(TaskIndex);
			if (taskInfo == null)
			{
				return;
			}

			lgTask.ValidateGoHomepath();
			lgTask.StorePathProceduresCount();

			//add rsTask node
			NodeBase rsTask_TND_Tag = new NodeTask(ContrIndex, TaskIndex, PathViewListIndex);
			TreeNode rsTaskNode = new TreeNode();
			rsTaskNode.Tag = rsTask_TND_Tag;
			tv.Nodes.Add(rsTaskNode);
			rsTask_TND_Tag.UpdateTreeNode(rsTaskNode);

			//add machining data folder
			PpMachiningDataStructure machiningDataStructure = lgTask.MachiningDataStructure;
			NodeBase machiningDataStructure_TND_Tag = new NodeMachiningSurfaceList(ContrIndex, TaskIndex, PathViewListIndex);
			TreeNode machiningDataStructureNode = new TreeNode();
			machiningDataStructureNode.Tag = machiningDataStructure_TND_Tag;
			rsTaskNode.Nodes.Add(machiningDataStructureNode);
			machiningDataStructure_TND_Tag.UpdateTreeNode(machiningDataStructureNode);

			//add surface folder
			if (machiningDataStructure != null)
			{
				if (machiningDataStructure.MachiningSurfaces != null)
				{
					AddMachiningSurfaces(machiningDataStructure.MachiningSurfaces, machiningDataStructureNode, ContrIndex, TaskIndex, PathViewListIndex);
				}
			}

			//add schedule node
			RsPathProcedure mainProc = lgTask.FindPathProcedure(ResManager.GetString("main"));
			NodeBase schedule_TND_Tag = new NodeSchedule(ContrIndex, TaskIndex, PathViewListIndex, mainProc);
			TreeNode scheduleNode = new TreeNode();
			scheduleNode.Tag = schedule_TND_Tag;
			rsTaskNode.Nodes.Add(scheduleNode);
			schedule_TND_Tag.UpdateTreeNode(scheduleNode);
			if (machiningDataStructure != null)
			{
				if (machiningDataStructure.Schedule != null)
				{
					AddMachiningSchedule(machiningDataStructure.Schedule, scheduleNode, ContrIndex, TaskIndex, PathViewListIndex);
				}
			}

			//add calibration data
			NodeBase calibration_TND_Tag = new NodeCalibrationList(ContrIndex, TaskIndex, PathViewListIndex);
			TreeNode calibrationNode = new TreeNode();
			calibrationNode.Tag = calibration_TND_Tag;
			rsTaskNode.Nodes.Add(calibrationNode);
			calibration_TND_Tag.UpdateTreeNode(calibrationNode);
			if (machiningDataStructure != null)
			{
				if (machiningDataStructure.CalibDatas != null)
				{
					AddMachiningCalibrations(machiningDataStructure.CalibDatas, calibrationNode, ContrIndex, TaskIndex, PathViewListIndex);
				}
			}
			// Default templates are imported before the template folders are built, so the folders
			// list what was just imported. The out flag from the import is handed on to
			// LoadApplicationPropertyTemplates.
			bool bProcessTemplatesNewAdded = false;
			LoadTemplates(ContrIndex, TaskIndex, PathViewListIndex, taskInfo, out bProcessTemplatesNewAdded);

			//add machining templates folder
			NodeBase machiningTemplates_TND_Tag = new NodeTemplateList(ContrIndex, TaskIndex, PathViewListIndex);
			TreeNode machiningTemplatesNode = new TreeNode();
			machiningTemplatesNode.Tag = machiningTemplates_TND_Tag;
			rsTaskNode.Nodes.Add(machiningTemplatesNode);
			machiningTemplates_TND_Tag.UpdateTreeNode(machiningTemplatesNode);
			
			//add machining process type template folder
			NodeBase machiningProcessTypeTemplates_TND_Tag = new NodeTemplateProcessTypeList(ContrIndex, TaskIndex, PathViewListIndex, 0, taskInfo);
			TreeNode machiningProcessTypeTemplatesNode = new TreeNode();
			machiningProcessTypeTemplatesNode.Tag = machiningProcessTypeTemplates_TND_Tag;
			// The folder is filled before it is attached to machiningTemplatesNode. The loader
			// gets its task from this node's tag, so the tag must be set first; the two folders
			// below follow the same order.
			LoadApplicationPropertyTemplates(machiningProcessTypeTemplatesNode, ContrIndex, TaskIndex, PathViewListIndex, bProcessTemplatesNewAdded);
			machiningTemplatesNode.Nodes.Add(machiningProcessTypeTemplatesNode);
			machiningProcessTypeTemplates_TND_Tag.UpdateTreeNode(machiningProcessTypeTemplatesNode);

			//add approach/depart templates folder
			NodeBase approachDepartTemplates_TND_Tag = new NodeTemplateApproachDepartList(ContrIndex, TaskIndex, PathViewListIndex);
			TreeNode approachDepartTemplatesNode = new TreeNode();
			approachDepartTemplatesNode.Tag = approachDepartTemplates_TND_Tag;
			LoadApproachDepartTemplates(approachDepartTemplatesNode, ContrIndex, TaskIndex, PathViewListIndex);
			machiningTemplatesNode.Nodes.Add(approachDepartTemplatesNode);
			approachDepartTemplates_TND_Tag.UpdateTreeNode(approachDepartTemplatesNode);

			//add machining process seeting parameter templates folder
			NodeBase machiningPGSTemplates_TND_Tag = new NodeTemplateMachiningPGSList(ContrIndex, TaskIndex, PathViewListIndex);
			TreeNode machiningPGSTemplatesNode = new TreeNode();
			machiningPGSTemplatesNode.Tag = machiningPGSTemplates_TND_Tag;
			LoadPathGenerationSettings_Templates(machiningPGSTemplatesNode, ContrIndex, TaskIndex, PathViewListIndex);
			machiningTemplatesNode.Nodes.Add(machiningPGSTemplatesNode);
			machiningPGSTemplates_TND_Tag.UpdateTreeNode(machiningPGSTemplatesNode);
		}

		/// <summary>
		/// Shows the process templates.
		/// </summary>
		private void LoadApproachDepartTemplates(TreeNode ApproachDepartTemplatesNode, int ControllerIndex, int TaskIndex, int PathViewListIndex)
		{
			// Existing children are cleared first, so calling this again rebuilds the list instead
			// of adding duplicates. The task is taken from the folder node's tag, which must
			// already be set.
			ApproachDepartTemplatesNode.Nodes.Clear();
			LgTask lgTask = NodeBase.GetLgTask(ApproachDepartTemplatesNode.Tag as NodeBase);
			ApproachDepartCollection ApproachDeparts = lgTask.ApproachDepartTemplates;
			if (ApproachDeparts == null)
				return;
			foreach (ApproachDepartStyle sty in ApproachDeparts.ApproachDepartStyles)
			{
				TreeNode StyleNode = new TreeNode();
				NodeTemplateApproachDepart ProcessTND_tag = new NodeTemplateApproachDepart(ControllerIndex, TaskIndex, PathViewListIndex, sty);
				StyleNode.Tag = ProcessTND_tag;
				ProcessTND_tag.UpdateTreeNode(StyleNode);
				// Each style node gets its targets from AddApproachDepartTargets before the style
				// node itself is attached to the folder.
				AddApproachDepartTargets(StyleNode);
				ApproachDepartTemplatesNode.Nodes.Add(StyleNode);
			}
		}

		/// <summary>
		/// Imports up to three default template files, one for each setting that is not empty:
		/// process templates (.prt), approach/depart styles (.adt) and path-generation settings
		/// (.pgs). Each file is expected in the default template directory under its configured
		/// name. A missing file is skipped without a log entry, and each import is logged as
		/// success or failure. Returns false only when an exception escapes, and true otherwise,
		/// even if an import failed.
		/// </summary>
		private bool LoadDefaultTemplates(LgTask LgTask, PpRsTaskInfo TaskInfo, out bool bProcessTemplatesNewAdded)
		{
			bProcessTemplatesNewAdded = false;
			try
			{
				//load default templates
				if (AppSettings.Global.MachiningProcessTemplates != string.Empty)
				{
					// For example, a setting value of Milling gives cDefaultProcTemplateDirectory
					// followed by \Milling.prt.
					string sMachiningTemplates = AppSettings.cDefaultProcTemplateDirectory + "\\" + AppSettings.Global.MachiningProcessTemplates + ".prt";
					if (File.Exists(sMachiningTemplates))
					{
						// Only this import can set bProcessTemplatesNewAdded. It stays false if
						// the setting is empty or the file is missing.
						if (LgTask.ImportDefaultApplicationPropertyTemplates(sMachiningTemplates, TaskInfo, out bProcessTemplatesNewAdded))
						{
							MainClass.OutputLog(LogMessageSeverity.Information, LgTask.Task.Name + ": Machining templates", ResManager.GetString("MSG_OUTPUT_IMPORTED_SUCCEED"));
						}
						else
						{
							MainClass.OutputLog(LogMessageSeverity.Error, LgTask.Task.Name + ": Machining templates", ResManager.GetString("MSG_OUTPUT_IMPORTED_FAILED"));
						}
					}
				}

				if (AppSettings.Global.MachiningApproachDepartStyles != string.Empty)
				{
					string sMachiningTemplates = AppSettings.cDefaultProcTemplateDirectory + "\\" + AppSettings.Global.MachiningApproachDepartStyles + ".adt";
					if (File.Exists(sMachiningTemplates))
					{
						if (LgTask.ImportDefaultApproachDepartTemplates(sMachiningTemplates))
						{
							MainClass.OutputLog(LogMessageSeverity.Information, LgTask.Task.Name + ": Approach/departing templates", ResManager.GetString("MSG_OUTPUT_IMPORTED_SUCCEED"));
						}
						else
						{
							MainClass.OutputLog(LogMessageSeverity.Error, LgTask.Task.Name + ": Approach/departing templates", ResManager.GetString("MSG_OUTPUT_IMPORTED_FAILED"));
						}
					}
				}

				if (AppSettings.Global.MachiningPathGenerationSettingsTemplates != string.Empty)
				{
					string sMachiningTemplates = AppSettings.cDefaultProcTemplateDirectory + "\\" + AppSettings.Global.MachiningPathGenerationSettingsTemplates + ".pgs";
					if (File.Exists(sMachiningTemplates))
					{
						if (LgTask.ImportDefaultSolutionConfigurationTemplates(sMachiningTemplates))
						{
							MainClass.OutputLog(LogMessageSeverity.Information, LgTask.Task.Name + ": Solution configuration templates", ResManager.GetString("MSG_OUTPUT_IMPORTED_SUCCEED"));
						}
						else
						{
							MainClass.OutputLog(LogMessageSeverity.Error, LgTask.Task.Name + ": Solution configuration templates", ResManager.GetString("MSG_OUTPUT_IMPORTED_FAILED"));
						}
					}
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Shows the process application property templates.
		/// </summary>
		private void LoadApplicationPropertyTemplates(TreeNode MachiningProcessTypeTemplatesNode, int ControllerIndex, int TaskIndex, int PathViewListIndex, bool bProcessTemplatesNewAdded)
		{
			// Existing children are cleared so a repeated call rebuilds the list.
			MachiningProcessTypeTemplatesNode.Nodes.Clear();
			LgTask lgTask = NodeBase.GetLgTask(MachiningProcessTypeTemplatesNode.Tag as NodeBase);
			ApplicationPropertyCollection AppProperties = lgTask.MachiningProcessPropertiesTypes;
			// A null collection is replaced by an empty one, so the loop below simply adds
			// nothing.
			if (AppProperties == null)
				AppProperties = new ApplicationPropertyCollection();

			//load application properties
			//machining processes
			foreach (ApplicationProperty pro in AppProperties)
			{
				// Properties for which IsValid returns false on this task get no template node.
				if (!pro.IsValid(lgTask.Task))
					continue;
				AddApplicationPropertyTemplateNode(MachiningProcessTypeTemplatesNode, ControllerIndex, TaskIndex, PathViewListIndex, pro);
			}
		}

		/// <summary>
		/// Shows the process templates.
		/// </summary>
		private void LoadPathGenerationSettings_Templates(TreeNode MachiningProcessParaTemplatesNode, int ControllerIndex, int TaskIndex, int PathViewListIndex)
		{
			MachiningProcessParaTemplatesNode.Nodes.Clear();
			LgTask lgTask = NodeBase.GetLgTask(MachiningProcessParaTemplatesNode.Tag as NodeBase);
			PathGenerationSettingsCollection PGS = lgTask.PathGenerationSettingsTemplates;
			if (PGS == null)
				return;
			NodeBase SolutionPathGenerationSettingsTemplatesNodeTypeTND = MachiningProcessParaTemplatesNode.Tag as NodeBase;
			foreach (PathGenerationSettings pgs in PGS.PathGenerationSettingsList)
			{
				// Child tags take their indices from the folder node's tag rather than from the
				// method's parameters.
				NodeTemplateMachiningPGS PGS_TND_tag = new NodeTemplateMachiningPGS(SolutionPathGenerationSettingsTemplatesNodeTypeTND.ControllerIndex, SolutionPathGenerationSettingsTemplatesNodeTypeTND.TaskIndex, SolutionPathGenerationSettingsTemplatesNodeTypeTND.PathViewListIndex, pgs);
				TreeNode PGSNode = new TreeNode();
				PGSNode.Tag = PGS_TND_tag;
				MachiningProcessParaTemplatesNode.Nodes.Add(PGSNode);
				PGS_TND_tag.UpdateTreeNode(PGSNode);
			}
		}

		/// <summary>
		/// Load the default templates from robotstudio directory.
		/// </summary>
		private void LoadTemplates(int ControllerIndex, int TaskIndex, int PathViewListIndex, PpRsTaskInfo TaskInfo, out bool bProcessTemplatesNewAdded)
		{
			// Wraps the indexed task in a new LgTask and hands the import to LoadDefaultTemplates,
			// passing bProcessTemplatesNewAdded through.
			Station station = (Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
			RsTask nTask = station.Irc5Controllers[ControllerIndex].Tasks[TaskIndex];
			LgTask lg_task = new LgTask(nTask);

			LoadDefaultTemplates(lg_task, TaskInfo, out bProcessTemplatesNewAdded);
		}

		/// <summary>
		/// Imports process definition files from the default definitions directory into the task.
		/// The normal process file is always imported. When the task's robot process type is 4, two
		/// further files are imported, followed by ImportActionInstructionIfNotPresentForSpdChg.
		/// Nothing is imported if no controller or task info exists for the indices.
		/// </summary>
		private void LoadDefinitions(int ControllerIndex, int TaskIndex)
		{
			Station station = (Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
			RsTask nTask = station.Irc5Controllers[ControllerIndex].Tasks[TaskIndex];
			LgTask lg_task = new LgTask(nTask);
			PpRsControllerInfo controllerInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(ControllerIndex);
			if (controllerInfo == null)
			{
				return;
			}
			PpRsTaskInfo taskInfo = controllerInfo.FindPpRsTaskInfo(TaskIndex);
			if (taskInfo == null)
			{
				return;
			}

			//load normal process definitions
			string sFileWithPath = AppSettings.cDefaultProcDefinitionsDirectory + "\\ProcessDefinitions_NormalProcess.xml";
			lg_task.ImportRsProcessDefinitions(sFileWithPath, true);

			//load flexible consoider process defintions
			if (taskInfo.RobotProcess.Type == 4)
			{
				sFileWithPath = AppSettings.cDefaultProcDefinitionsDirectory + "\\ProcessDefinitions_FC_PressureProcess.xml";
				lg_task.ImportRsProcessDefinitions(sFileWithPath, true);

				sFileWithPath = AppSettings.cDefaultProcDefinitionsDirectory + "\\ProcessDefinitions_FC_SpdChgProcess.xml";
				lg_task.ImportRsProcessDefinitions(sFileWithPath, true);

				//if there is no adc instruction added, but with process definitions, we have to add adc instruction
				lg_task.ImportActionInstructionIfNotPresentForSpdChg();
			}
		}
	}
}
