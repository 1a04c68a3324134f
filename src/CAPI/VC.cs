/*
 * Keeps a list of the station's IRC5 controllers matched to virtual controllers found by a network
 * scan, and runs operations on those virtual controllers for station tasks. InitScanner must run
 * first: it fills RsVirtControllers, and every later method reads that list to find a virtual
 * controller by index, base directory or station controller. Most per-task operations check ready
 * mode, force auto mode, wrap the named task in an LgVcTask, and act only when its VcTask is not
 * null. Program names are always the station name, an underscore, then the task name. A disconnect
 * reported by the list is raised again as ControllerDisconnected.
 */
using System;
using System.IO;

using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

// RobotStudio namespaces
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

// our namespaces
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.GenericData;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

namespace DRAVEVIO.Robotics.RSPP.Machining.CAPI
{
	/// <summary>
	/// 
	/// Portable virtual controllers class
	/// 
	/// </summary>
	public class VC : IDisposable
	{
		/// <summary>
		/// Raised when RsVirtControllers reports a disconnect; the sender passed is always null, so
		/// handlers cannot tell which controller dropped.
		/// </summary>
		public event VCEventHandler ControllerDisconnected;
		public delegate void VCEventHandler(
					Object r, System.EventArgs e);

		/// <summary>
		/// Created on the first InitScanner call and reused by later calls; Dispose only drops the
		/// reference.
		/// </summary>
		private NetworkScanner scanner;
		/// <summary>
		/// Shared by every method here: controllers are added in InitScanner and later found by
		/// index, base directory or station controller.
		/// </summary>
		public PpRsVirtControllers RsVirtControllers;

		// Constructor
		public VC()
		{
			// Instantiate PowerPac VC List 
			RsVirtControllers = new PpRsVirtControllers();
			// Forwards the list's disconnect notification through
			// RsVirtControllerList_ControllerDisconnected to this class's own
			// ControllerDisconnected event.
			RsVirtControllers.ControllerDisconnected +=
			new VCEventHandler(
				RsVirtControllerList_ControllerDisconnected);
		}

		/// <summary>
		/// Unsubscribes first so a disconnect raised while the list is being disposed no longer
		/// reaches ControllerDisconnected, then deactivates controller events through ResetControls
		/// before disposing the list.
		/// </summary>
		public void Dispose()
		{
			if (RsVirtControllers != null)
			{
				RsVirtControllers.ControllerDisconnected -=
				new VCEventHandler(
				RsVirtControllerList_ControllerDisconnected);
			}
			ResetControls();
			RsVirtControllers.Dispose();
			RsVirtControllers = null;

			scanner = null;
		}

		// Reset controls dispose virtual controllers
		public void ResetControls()
		{
			// Only controller events are turned off; the controllers stay in the list and no
			// connection is closed here.
			if (RsVirtControllers != null)
				RsVirtControllers.DeactivateVirtControllerEvents();
		}

		/// <summary>
		/// Init VCList object and NetworkScanner object
		/// </summary>
		/// <returns></returns>
		public bool InitScanner()
		{
			// Events stay off while the list is rebuilt and are turned back on at the end only
			// when the whole scan succeeded.
			RsVirtControllers.DeactivateVirtControllerEvents();

			// get the station controllers
			Station station = Project.ActiveProject as Station;
			// Counts only the controllers that are kept, while i counts every station controller.
			// For example, if controller 0 has no tasks and controllers 1 and 2 have tasks, they
			// get IDs 0 and 1 but keep indices 1 and 2.
			int ControllerID = 0;
			RsVirtControllers.Dispose();
			for (int i = 0; i < station.Irc5Controllers.Count; i++)
			{
				// create a ppController object
				LgController ppController = new LgController(station.Irc5Controllers[i]);
				ppController.ControllerIndex = i;
				PpRsControllerInfo cInfo = new PpRsControllerInfo(ppController, ControllerID, i);
				// A controller with no entries in TaskInfoList is never added, so later lookups by
				// its index or directory find nothing.
				if (cInfo.TaskInfoList.Count > 0)
				{
					RsVirtControllers.List.Add(cInfo);
					ppController.ControllerIndex = i;
				    ControllerID++;
				}
			} // next controller

			// init the network scanner
			bool bScanOK = true;
			try
			{
				if (scanner == null)
				{
					// instantiate the network scanner
					scanner = new NetworkScanner();
				}
				// scan
				scanner.Scan();

                // Only virtual controllers are asked for; they are matched to station controllers
                // by BaseDirectory.FullName.
                ControllerInfo[] info = scanner.GetControllers(NetworkScannerSearchCriterias.Virtual);
				if (info != null && info.Length > 0)
				{
					// attach to real controllers
					for (int i = 0; i < info.Length; i++)
					{
						if (!(info[i] == null) && info[i].BaseDirectory != null)
						{
							// Found controllers whose directory belongs to no station controller
							// in the list are ignored and do not affect the result.
							if (RsVirtControllers.ContainsRsController(info[i].BaseDirectory.FullName))
							{
								PpRsControllerInfo cInfo = RsVirtControllers.FindRsControllerInfo(info[i].BaseDirectory.FullName);
								Controller vController = ControllerFactory.CreateFrom(info[i]);
								// The first matched controller that is not connected and at
								// Level.Ready makes the result false and ends the loop, so
								// controllers after it are not attached.
								if (IsControllerInReadyMode(vController))
								{
									// add!
									cInfo.VirtControllerAdd(vController);
								}
								else
								{
									if (vController != null)
										vController.Dispose();
									bScanOK = false;
									break;
								}
							}
						}
					} // next controller
				}
				else
				{
					// nothing found
					bScanOK = false;
				}
			}
			catch(Exception ex)
			{
				// Any exception while scanning or attaching is logged and turns the result false;
				// station controllers already added stay in the list.
				MainClass.OutputLog(
					LogMessageSeverity.Error,
					"Init Machining PowerPac failed.",
					ex.ToString());
				bScanOK = false;
			}

			// activate controller events
			if ((RsVirtControllers.List.Count > 0) && (bScanOK != false))
				RsVirtControllers.ActivateVirtControllerEvents();
			else
				ResetControls();
			// False when no virtual controller was found at all, when a matched one was not ready,
			// or when an exception occurred; in each case events are deactivated.
			return bScanOK;
		}

		/// <summary>
		/// True only when the controller is not null, is connected and its RunLevel is Level.Ready.
		/// Any exception while reading these properties gives false.
		/// </summary>
		private bool IsControllerInReadyMode(Controller Cont)
		{
			bool IsInReadyMode = false;
			try
			{
				if (Cont == null)
				{
					return false;
				}
				if (!Cont.Connected)
				{
					return false;
				}
				if (Cont.RunLevel != Level.Ready)
				{
					return false;
				}
				IsInReadyMode = true;
			}
			catch (Exception ex)
			{
				string text = ex.Message;
			}
			return IsInReadyMode;
		}

		// update controller properties
		public bool UpdateControllerInfo()
		{
			// Stays true unless a controller throws; an early return false happens on the first
			// controller that fails ready mode, panel attach, stop or auto mode, and the remaining
			// controllers are skipped.
			bool bUpdateInfo = true;

			if (RsVirtControllers.List.Count == 0)
				return false;

			for (int i = 0; i < RsVirtControllers.List.Count; i++)
			{
				try
				{
					PpRsControllerInfo VirtCInfo = RsVirtControllers.List[i];
					// Not being in ready mode is the one failure that also shows a message box to
					// the user before returning.
					if (!VirtCInfo.InReadyMode())
					{
					    System.Windows.Forms.MessageBox.Show(
                            VirtCInfo.ShortName + ": Unable to connect to the Virtual Controller\r\nRetry activating the PowerPac again", ResManager.GetString("PP_APPNAME"),
   						    System.Windows.Forms.MessageBoxButtons.OK,
						    System.Windows.Forms.MessageBoxIcon.Error);
					    return false;
                    }
					// logon for test
					if (!VirtCInfo.TestAttachToVirtPanel())
						return false;

					// stop program execution
					if (!VirtCInfo.StopProgramExecution())
						return false;

					// force all tasks to auto mode
					if (!VirtCInfo.ForceControllerToAutoMode(false))
						return false;

				    // Waits one second after the mode change and then pumps pending Windows
				    // messages so the UI stays responsive before the properties are read.
				    System.Threading.Thread.Sleep(1000);
                    System.Windows.Forms.Application.DoEvents();
				    // update controller properties
				    if (!VirtCInfo.UpdateControllerInfo())
				    {
						// A failed property read only warns the user; the loop goes on and the
						// result stays true.
						System.Windows.Forms.MessageBox.Show(
							VirtCInfo.ShortName + ": Unable to read all controller information\r\nSome functions may not work correctly", ResManager.GetString("PP_APPNAME"),
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
				    }
				}
				catch (Exception ex)
				{
					// An exception is logged and marks the result false, but the loop still moves
					// on to the next controller.
					MainClass.OutputLog(
						LogMessageSeverity.Error, 
						"Machining PowerPac update controller information failed.", 
						ex.ToString());
					bUpdateInfo = false;
				}
			} // next controller

			return bUpdateInfo;
		}

		/// <summary>
		/// Creates fresh empty EventArgs each time and passes null as the sender, dropping the
		/// original sender r.
		/// </summary>
		private void RsVirtControllerList_ControllerDisconnected(Object r, System.EventArgs e)
		{
			System.EventArgs arg = new System.EventArgs();

			if (ControllerDisconnected != null)
				ControllerDisconnected(null, arg);
		}

		/// <summary>
		/// Logs on as UserInfo.DefaultUser; any exception during logon gives false instead of being
		/// thrown.
		/// </summary>
		private bool pvControllerLogon(DRAVEVIO.Robotics.Controllers.Controller VirtController)
		{
			// login
			try
			{
				VirtController.Logon(DRAVEVIO.Robotics.Controllers.UserInfo.DefaultUser);
				return true;
			}
			catch
			{
				return false;
			} // end try
		} // pvControllerLogon()

		/// <summary>
		/// Rest programe pointer
		/// </summary>
		/// <param name="SystemPath"></param>
		/// <param name="RsTask"></param>
		public void ResetProgramPointer(string SystemPath, RsTask RsTask)
		{
			// get the VC task
			LgTask task = new LgTask(RsTask);
			// The virtual controller is found by the task's ControllerIndex; when none is found
			// the method does nothing and logs nothing.
			Controller controller = RsVirtControllers.GetVirtController(task.ControllerIndex);
			if (controller != null)
			{
				try
				{
					// set operating mode to Auto
					using (Mastership m = Mastership.Request(controller.Rapid))
					{
						// The mode change and the reset both happen while mastership of the RAPID
						// domain is held, and the using block releases it afterwards.
						if (controller.OperatingMode != ControllerOperatingMode.Auto)
						{
							SetOperatingModeAuto(controller);
						}

						// If no task on the virtual controller has this name, t is null and the
						// reset throws; the catch then logs a warning with the controller name.
						Task t = pvFindTaskByName(controller, RsTask.Name);
						t.ResetProgramPointer();
					}
				}
				catch (Exception ex)
				{
					MainClass.OutputLog(LogMessageSeverity.Warning, controller.Name + ": Reset programe pointer failed.", ex.Message);
				}
			}
		}

		/// <summary>
		/// Measured as SetOperatingModeAuto in RobotStudio
		/// </summary>
		/// <param name="aController"></param>
		private void SetOperatingModeAuto(Controller aController)
		{
			// Changes the mode through a VirtualPanel attached to the controller, the same way a
			// user would on the panel.
			VirtualPanel panel = VirtualPanel.Attach(aController);
			try
			{
				panel.ChangeMode(ControllerOperatingMode.Auto);
			}
			catch (TimeoutException ex)
			{
				// Only a TimeoutException is logged here; other exceptions pass to the caller,
				// such as ResetProgramPointer, whose catch logs them.
				MainClass.OutputLog(LogMessageSeverity.Warning,
					aController.Name + ": Set operating mode to Auto failed.",
					ex.Message);
			}
			finally
			{
				panel.Dispose();
			}
		}

		/// <summary>
		/// Load module in one task and in one motion task
		/// </summary>
		/// <param name="task"></param>
		/// <param name="info"></param>
		/// <returns></returns>
		public bool LoadModule(RsTask task, ppModuleInfo info)
		{
			try
			{
				// GetTempPath returns the path with a trailing separator, so a temp folder
				// C:\Temp\ and a module named mMain give C:\Temp\mMain.mod.
				string Tmp = System.IO.Path.GetTempPath();
				string FilePath = Tmp + info.Name + ".mod";
				// A file left from an earlier call is deleted first so an old module is never
				// loaded by mistake.
				if (File.Exists(FilePath))
					File.Delete(FilePath);

				LgController ppController = new LgController((RsIrc5Controller)task.Parent);

				// The controller is found by the station controller's ControllerIndex; a
				// controller dropped in InitScanner for having no tasks gives null and false.
				PpRsControllerInfo controllerInfo = RsVirtControllers.FindRsControllerInfo(ppController.ControllerIndex);
				if (controllerInfo == null)
					return false;

				if (!controllerInfo.InReadyMode())
					return false;

				LgVcTask vcTask = new LgVcTask(controllerInfo.VirtController, task.Name);
				if (vcTask.VcTask != null)
				{
					// CreateModule gets the temp folder and LoadModuleFromFile reads FilePath in
					// that folder, and the file is then deleted. An exception skips the delete and
					// ends in the catch.
					vcTask.CreateModule(Tmp, info);
					vcTask.LoadModuleFromFile(FilePath);
					File.Delete(FilePath);
					return true;
				}
			}
			catch (Exception ex)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, task.Name + ": Load module failed.", ex.Message);
			}

			// Reached when the task does not exist on the virtual controller, or after an
			// exception has been logged.
			return false;
		} // LoadModule()


		/// <summary>
		/// Loads default Machining programs in all tasks.
		/// When this function is called the controller
		/// must be in SystemState=4 and OperationalMode=3.
		/// </summary>
		public void LoadDefaultModulesInVc()
		{
			// Does nothing unless the active project is a Station, because the station name is
			// part of every program name.
			Project activeProject = Project.ActiveProject;

			if ((activeProject != null) && (activeProject is Station))
			{
				Station activeStation = (Station)activeProject;
				// All controllers: Act, V1, V2, V3...
				for (int VirtControllerID = 0; VirtControllerID < RsVirtControllers.List.Count; VirtControllerID++)
				{
					PpRsControllerInfo ppControllerInfo = RsVirtControllers.List[VirtControllerID];
					// A controller that is not ready, cannot be stopped or cannot be put in auto
					// mode ends the whole method, so later controllers are not processed.
					if (!ppControllerInfo.InReadyMode())
					{
						MainClass.OutputLog(LogMessageSeverity.Error, ppControllerInfo.ShortName + ": Load program failed.", "Not able to find virtual controller.");
						return;
					}

					if (!ppControllerInfo.StopProgramExecution())
					{
						MainClass.OutputLog(LogMessageSeverity.Error, ppControllerInfo.ShortName + ": Load program failed.", "Controller not in: " + ExecutionStatus.Stopped.ToString() + ".");
						return;
					}

					if (!ppControllerInfo.ForceControllerToAutoMode())
					{
						MainClass.OutputLog(LogMessageSeverity.Error, ppControllerInfo.ShortName + ": Load program failed.", "Controller not in: " + ControllerOperatingMode.Auto.ToString() + ".");
						return;
					}

					// programs in all tasks
					try
					{
						PpRsTaskInfoList taskInfoList = ppControllerInfo.TaskInfoList;
						for (int j = 0; j < taskInfoList.Count; j++)
						{
							PpRsTaskInfo taskInfo = taskInfoList[j];

							// vcTask wraps the task on the virtual controller and ppTask wraps the
							// same task in the station, so each step below works on both sides.
							LgVcTask vcTask = new LgVcTask(ppControllerInfo.VirtController, taskInfo.TaskName);
							LgTask ppTask = new LgTask(taskInfo.RsData);

							if (vcTask.VcTask != null)
							{
								// For a station named Cell1 and task T_ROB1 this gives
								// Cell1_T_ROB1, stored in the controller's HOME\Cell1_T_ROB1
								// folder.
								string programName = activeStation.Name + "_" + taskInfo.TaskName;
								string programLocation = ppControllerInfo.BaseDirectory + "\\HOME\\" + programName;
								
								PpModuleInfoList moduleList = vcTask.GetModuleInfoList();
								// A leftover mPpTempSim module is removed first so it is not part
								// of the task when the program is checked and loaded.
								if (moduleList.Contains("mPpTempSim"))
								{
									vcTask.RemovePpTempSimulationModule(programName);
								}
								//if program not found in mirror then load a default one or the modules into the task
								if (!vcTask.ContainsProcedure("main", false, true))
								{
									// try to load program, otherwise create new program
									if (!vcTask.LoadProgramFromFile(programLocation + ppSupport.AppSettings.cBackSlash + programName + ".pgf", false))
                                    {
                                        PpModuleInfoList moduleInfoList = new PpModuleInfoList();
                                        moduleInfoList.Add(ppTask.VcMainModuleInfo);
                                        if (!moduleList.Contains(ppTask.VcCalibDataModuleName))
                                            moduleInfoList.Add(ppTask.VcCalibDataModuleInfo);
                                        vcTask.LoadEmptyProgram(programName, moduleInfoList, false);
									}
								} // end if

								//we need to verify the modules in the task will indeed contain our generic modules before setting the main procedure as the entry point
								moduleList = vcTask.GetModuleInfoList();
							    PpModuleInfoList missingModules = new PpModuleInfoList();
								if (!moduleList.Contains(ppTask.VcCalibDataModuleName))
									missingModules.Add(ppTask.VcCalibDataModuleInfo);
                                if (missingModules.Count > 0)
                                {
                                    vcTask.LoadEmptyProgram(programName, missingModules, false);
                                }

								//Update entry point in all tasks to main always
								ppTask.Task.EntryPoint = "main";
							}

						} // end next task

					} // end try
					catch (Exception ex)
					{
						// An exception is logged for this controller only; the loop goes on with
						// the next controller.
						MainClass.OutputLog(
							LogMessageSeverity.Error,
							ppControllerInfo.ShortName + ": Load default program failed.",
							ex.Message);
					}
				} // end next controller
			} // end if

		} // LoadDefaultModulesInVc()

		/// <summary>
		/// remove all temp simulation modules
		/// </summary>
		public void RemoveAllTempSimulationModules()
		{
			Project activeProject = Project.ActiveProject;
			if ((activeProject is Station))
			{
				Station activeStation = (Station)activeProject;
				// All controllers: Act, V1, V2, V3...
				for (int i = 0; i < RsVirtControllers.List.Count; i++)
				{
					PpRsControllerInfo ppControllerInfo = RsVirtControllers.List[i];
					// A null or not ready controller ends the method, so controllers after it keep
					// their temporary modules.
					if (ppControllerInfo == null)
						return;
					if (!ppControllerInfo.InReadyMode())
						return;

					// forcing Controller into Auto mode
					if (ppControllerInfo.ForceControllerToAutoMode())
					{
						// remove from all tasks
						for (int j = 0; j < ppControllerInfo.TaskInfoList.Count; j++)
						{
							LgTask rsTask = new LgTask(ppControllerInfo.TaskInfoList[j].RsData);
							// The station task's entry point is set to main even when the task is
							// missing on the virtual controller.
							rsTask.Task.EntryPoint = "main";

							LgVcTask vcTask = new LgVcTask(ppControllerInfo.VirtController, ppControllerInfo.TaskInfoList[j].TaskName);
							if (vcTask.VcTask != null)
							{
								// Gives the same name used when the program was loaded, for
								// example Cell1_T_ROB1, so the right program's temporary module is
								// removed.
								string programName = activeStation.Name + "_" + ppControllerInfo.TaskInfoList[j].TaskName;

								vcTask.RemovePpTempSimulationModule(programName);

							}
						}
					}

				} // next controller
			}

		} // RemoveAllTempSimulationModules()


		/// <summary>
		/// Set task entry point to "main" after the VC is initialized.
		/// In order for kinematic changes will not occour during program execution.
		/// </summary>
		/// <param name="RsTask"></param>
		public void SetEntryPointToMain(RsTask RsTask)
		{
			// find the controller
			if ((RsTask.Parent is RsIrc5Controller) && (RsTask.Parent.Parent is Station))
			{
				// Works only when the task's parent is an IRC5 controller placed directly in a
				// station, because that station's name is used in the program name.
				PpRsControllerInfo ppControllerInfo = RsVirtControllers.FindRsControllerInfo((RsIrc5Controller)RsTask.Parent);
				if (ppControllerInfo == null)
					return;
				if (!ppControllerInfo.InReadyMode())
					return;

				// forcing Controller into Auto mode
				if (ppControllerInfo.ForceControllerToAutoMode())
				{
					LgTask ppRsTask = new LgTask(RsTask);
					// Set only after auto mode was forced; when that fails, nothing changes and
					// nothing is logged.
					ppRsTask.Task.EntryPoint = "main";


					LgVcTask ppVcTask = new LgVcTask(ppControllerInfo.VirtController, ppRsTask.Task.Name);
					if (ppVcTask.VcTask != null)
					{
						string programName = RsTask.Parent.Parent.Name + "_" + ppRsTask.Task.Name;
						ppVcTask.RemovePpTempSimulationModule(programName);
					}
				}
			} // end if


		} // SetEntryPointToMain()

		/// <summary>
		/// Set program names in all tasks
		/// </summary>
		/// <returns></returns>
		public bool SetProgramNameAllTasks()
		{
			// all controllers created?
			if (RsVirtControllers.List.Count == 0)
				return false;

			// Becomes true when at least one task on any controller got its name set, so a partial
			// failure still returns true.
			bool bVcOk = false;
			Project activeProject = Project.ActiveProject;
			if (activeProject is Station)
			{
				Station activeStation = (Station)activeProject;
				// All controllers: Act, V1, V2, V3...
				for (int i = 0; i < RsVirtControllers.List.Count; i++)
				{
					PpRsControllerInfo ppControllerInfo = RsVirtControllers.List[i];
					// The first controller that is null, not ready or has a task running ends the
					// loop; later controllers are left untouched.
					if ((ppControllerInfo == null) || (!ppControllerInfo.InReadyMode()) || (!ppControllerInfo.AllTasksNotExecuting()))
						break;

					// forcing Controller into Auto mode
					if (ppControllerInfo.ForceControllerToAutoMode())
					{
						// set program name in all tasks
						for (int j = 0; j < ppControllerInfo.TaskInfoList.Count; j++)
						{
							LgTask ppRsTask = new LgTask(ppControllerInfo.TaskInfoList[j].RsData);
							ppRsTask.Task.EntryPoint = "main";

							LgVcTask ppVcTask = new LgVcTask(ppControllerInfo.VirtController, ppControllerInfo.TaskInfoList[j].TaskName);
							if (ppVcTask.VcTask != null)
							{
								string programName = activeStation.Name + "_" + ppControllerInfo.TaskInfoList[j].TaskName;
								if (ppVcTask.SetProgramName(programName))
									bVcOk = true;
								else
								{
									// A failed rename is logged as a warning, and the loop goes on
									// with the next task.
									MainClass.OutputLog(LogMessageSeverity.Warning, ppControllerInfo.ShortName + ": " + ppControllerInfo.TaskInfoList[j].TaskName, "set program name " + programName + "failed.");
								}
							}
						} // next task
					}
				} // next controller
			}

			return bVcOk;
		} // SetProgramNameAllTasks()


		/// <summary>
		/// Export RAPID programs in all tasks.
		/// The file name will been
		///		"ControllerFullPath\HOME\programname_taskname.mod
		///		e.g. D:\VKON_001\HOME\programname_T_ROB1.mod
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public bool ExportRAPIDProgram(string filePath)
		{
			Project activeProject = Project.ActiveProject;
			// True when at least one task exported; tasks that fail to export are not logged, only
			// successes are.
			bool bDone = false;
			if (activeProject is Station)
			{
				Station activeStation = (Station)activeProject;
				// All controllers: Act, V1, V2, V3...
				for (int i = 0; i < RsVirtControllers.List.Count; i++)
				{
					PpRsControllerInfo ppControllerInfo = RsVirtControllers.List[i];
					// The first controller that is null or not ready ends the loop, and
					// controllers after it are not exported.
					if ((ppControllerInfo == null) || (!ppControllerInfo.InReadyMode()))
						break;
					if (ppControllerInfo.ForceControllerToAutoMode())
					{
						// save all tasks
						for (int j = 0; j < ppControllerInfo.TaskInfoList.Count; j++)
						{
							LgVcTask vcTask = new LgVcTask(ppControllerInfo.VirtController, ppControllerInfo.TaskInfoList[j].TaskName);
							if (vcTask.VcTask != null)
							{
								// The same filePath goes to every task; how each task's file is
								// named inside it is left to LgVcTask.ExportRAPIDProgram.
								if (vcTask.ExportRAPIDProgram(filePath))
								{
									bDone = true;
									MainClass.OutputLog(LogMessageSeverity.Information, ppControllerInfo.ShortName + ": " + ppControllerInfo.TaskInfoList[j].TaskName, "exported RAPID program successfully.");
								}
							}
						} // end next task
					}
					else
					{
						MainClass.OutputLog(LogMessageSeverity.Warning, ppControllerInfo.ShortName + ": Export RAPID programs failed.", "Controller not in Auto Mode.");
					}
				} // end next Controller
			} // end if

			return bDone;
		} // ExportRAPIDProgram()

		/// <summary>
		/// Save program in all tasks
		/// </summary>
		public void SaveProgramInAllMotionTasks()
		{
			Project activeProject = Project.ActiveProject;
			if (activeProject is Station)
			{
				Station activeStation = (Station)activeProject;
				// All controllers: Act, V1, V2, V3...
				for (int i = 0; i < RsVirtControllers.List.Count; i++)
				{
					PpRsControllerInfo ppControllerInfo = RsVirtControllers.List[i];
					// A null or not ready controller ends the method, so later controllers are not
					// saved.
					if (ppControllerInfo == null)
						return;
					if (!ppControllerInfo.InReadyMode())
						return;

					if (ppControllerInfo.ForceControllerToAutoMode())
					{
						// save all tasks
						for (int j = 0; j < ppControllerInfo.TaskInfoList.Count; j++)
						{
							LgVcTask vcTask = new LgVcTask(ppControllerInfo.VirtController, ppControllerInfo.TaskInfoList[j].TaskName);
							if (vcTask.VcTask != null)
							{
								string programName = activeStation.Name + "_" + ppControllerInfo.TaskInfoList[j].TaskName;
								// Saves into the controller's HOME folder, in a sub-folder with
								// the program's name, for example HOME\Cell1_T_ROB1;
								// LoadDefaultModulesInVc loads its .pgf file from there.
								string programLocation = ppControllerInfo.BaseDirectory + "\\HOME\\" + programName;
								if (vcTask.SaveProgram(programLocation, programName))
								{
									MainClass.OutputLog(LogMessageSeverity.Information, ppControllerInfo.ShortName + ": " + ppControllerInfo.TaskInfoList[j].TaskName, "saved program " + programName + " successfully");
								}
							}
						} // end next task
					}
					else
					{
						MainClass.OutputLog(LogMessageSeverity.Warning, ppControllerInfo.ShortName + ": Save programs failed.", "Controller not in Auto Mode.");
					}
				} // next Controller
			} // end if

		} // SaveProgramInAllMotionTasks()

		/// <summary>
		/// Force all controllers to auto mode
		/// </summary>
		/// <returns></returns>
		public bool ForceAllControllersToAutoMode()
		{
			// A controller that is not in ready mode ends the loop without making the result
			// false; only a failed mode change returns false.
			bool bDone = true;
			// All controllers: Act, V1, V2, V3...
			for (int i = 0; i < RsVirtControllers.List.Count; i++)
			{
				PpRsControllerInfo ppControllerInfo = RsVirtControllers.List[i];
				if (!ppControllerInfo.InReadyMode())
					break;
				if (!ppControllerInfo.ForceControllerToAutoMode())
				{
					MainClass.OutputLog(
						LogMessageSeverity.Error,
						ppControllerInfo.ShortName + ": Not in Auto Mode.",
						"");
					bDone = false;
					break;
				}
			}
			return bDone;
		} // ForceAllControllersToAutoMode()

		/// <summary>
		/// Set motion task enabled/disabled
		/// </summary>
		/// <param name="RsTask"></param>
		/// <param name="Enabled"></param>
		public void SetEnabled(RsTask RsTask, bool Enabled)
		{
			LgController ppController = new LgController((RsIrc5Controller)RsTask.Parent);
			// The controller is found by ControllerIndex here, while IsEnabled looks it up by
			// BaseDirectory.
			PpRsControllerInfo controllerInfo = RsVirtControllers.FindRsControllerInfo(ppController.ControllerIndex);

			if (controllerInfo == null)
				return;
			if (!controllerInfo.InReadyMode())
				return;

			// forcing Controller into Auto mode
			if (controllerInfo.ForceControllerToAutoMode())
			{
				LgVcTask vcTask = new LgVcTask(controllerInfo.VirtController, RsTask.Name);
				if (vcTask.VcTask != null)
				{
					// The controller name is used in the log, so controllerInfo must be non-null,
					// which the checks above ensure.
					if (!vcTask.SetEnable(Enabled))
						MainClass.OutputLog(LogMessageSeverity.Error, controllerInfo.ShortName + ": Enable task: " + RsTask.Name + " failed.", "Unknown problem.");
				}
			}
			else
			{
				MainClass.OutputLog(LogMessageSeverity.Error, controllerInfo.ShortName + ": Enable task: " + RsTask.Name + " failed.", "Controller not in Auto Mode.");
			}
		} // SetEnabled()

		/// <summary>
		/// Enabled status
		/// </summary>
		/// <param name="RsTask"></param>
		/// <returns></returns>
		public bool IsEnabled(RsTask RsTask)
		{
			LgController ppController = new LgController((RsIrc5Controller)RsTask.Parent);

			// Reads the state directly from the virtual controller without forcing auto mode; a
			// missing controller or task gives false.
			Controller vController = RsVirtControllers.GetVirtController(ppController.BaseDirectory);
			if (vController != null)
			{
				Task t = pvFindTaskByName(vController, RsTask.Name);
				if (t != null)
				{
					return t.Enabled;
				}
			}
			return false;
		} // IsEnabled()

		/// <summary>
		/// Gets if a module is apparent in a task.
		/// Can check system modules only or all modules.
		/// </summary>
		/// <param name="RsTask"></param>
		/// <param name="ModuleName"></param>
		/// <param name="CheckSystemModulesOnly"></param>
		/// <returns></returns>
		public bool ContainsModule(RsTask RsTask, string ModuleName, bool CheckSystemModulesOnly)
		{
			LgController ppController = new LgController((RsIrc5Controller)RsTask.Parent);

			Controller vController = RsVirtControllers.GetVirtController(ppController.BaseDirectory);
			if (vController != null)
			{
				Task t = pvFindTaskByName(vController, RsTask.Name);
				if (t != null)
				{
					// Names are compared with ==, which is exact and case sensitive, so mMain and
					// MMAIN do not match.
					Module[] mList = t.GetModules();
					foreach (Module m in mList)
					{
						//Only returns when the nodule exsits as a system module
						if (CheckSystemModulesOnly)
						{
							if ((m.IsSystem) && (m.Name == ModuleName))
								return true;
						}
						//Returns true if the module with the given name exists
						else
						{
							if (m.Name == ModuleName)
								return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Remove module in one task
		/// </summary>
		/// <param name="RsTask"></param>
		/// <param name="ModuleName"></param>
		/// <returns></returns>
		public bool RemoveModule(RsTask RsTask, string ModuleName)
		{
			// find the robot
			LgController ppController = new LgController((RsIrc5Controller)RsTask.Parent);

			// find the corresponding controller
			PpRsControllerInfo controllerInfo = RsVirtControllers.FindRsControllerInfo(ppController.ControllerIndex);
			// When the controller is not in the list or not ready, the method returns before
			// trying to force auto mode.
			if (controllerInfo == null)
				return false;

			if (!controllerInfo.InReadyMode())
				return false;

			if (controllerInfo.ForceControllerToAutoMode())
			{
				LgVcTask vcTask = new LgVcTask(controllerInfo.VirtController, RsTask.Name);
				if (vcTask.VcTask != null)
				{
					// Any result from RemoveModule is not checked; the method returns true once
					// the call completes without an exception.
					vcTask.RemoveModule(ModuleName);
					return true;
				}
			}
			else
			{
				MainClass.OutputLog(LogMessageSeverity.Error, controllerInfo.ShortName + ": " + RsTask.Name + " Remove module: " + ModuleName + " failed.", "Controller not in Auto Mode");
			}

			return false;
		} // RemoveModule()

		/// <summary>
		/// Remove all non-system modules in one task
		/// </summary>
		/// <param name="RsTask"></param>
		/// <returns></returns>
		public bool CleanTaskModules(RsTask RsTask)
		{

			try
			{
				// find the robot
				LgController ppController = new LgController((RsIrc5Controller)RsTask.Parent);

				// find the corresponding controller
				PpRsControllerInfo controllerInfo = RsVirtControllers.FindRsControllerInfo(ppController.ControllerIndex);
				// A missing or not ready controller gives false; a failed auto-mode change still
				// falls through to return true without removing anything.
				if (controllerInfo == null)
					return false;
				if (!controllerInfo.InReadyMode())
					return false;

				LgVcTask vcTask;
				PpModuleInfoList moduleInfoList;

				if (controllerInfo.ForceControllerToAutoMode())
				{
					vcTask = new LgVcTask(controllerInfo.VirtController, RsTask.Name);
					// The module list is read before VcTask is checked, and the loop walks this
					// separate list while modules are removed from the task.
					moduleInfoList = vcTask.GetModuleInfoList();
					if (vcTask.VcTask != null)
					{
						//this will clean all modules but system modules in this task
						foreach (ppModuleInfo info in moduleInfoList)
						{
							// System modules are always kept; every other module of the task is
							// removed by name.
							if (!info.IsSystem)
								vcTask.RemoveModule(info.Name);
						}                           
					}
				}
				return true;
			}
			catch (Exception e)
			{
				// An exception, for example when the parent is not an IRC5 controller and the cast
				// fails, is logged and gives false.
				MainClass.OutputLog(LogMessageSeverity.Error, "Failed to clean modules in task: " + RsTask.Name + ".", e.Message);
				return false;
			}
		} // CleanTaskModules()

		#region "Update Generic Data"
		/// <summary>
		/// This is called after layout operation to get the latest calibration data values
		/// for specific task the control has updated. It updates all variables in the given task.
		/// </summary>
		/// <param name="RsTask"></param>
		public void UpdateGenericDatasInTask(RsTask RsTask)
		{
			// Finds the virtual controller by the station controller's base directory; a missing
			// controller or task leaves the station unchanged.
			Controller vController = RsVirtControllers.GetVirtController(new LgController((RsIrc5Controller)RsTask.Parent).BaseDirectory);
		    if (vController != null)
		    {
		        Task t = pvFindTaskByName(vController, RsTask.Name);
		        if (t != null)
		        {
		            UpdateGenericDatas(t, RsTask);
		        }
		    }
		} // UpdateGenericDatasInTask()

		/// <summary>
		/// This is called upon saving a task in the mirrored controller in order to information about the updated cell calibration.
		/// It updates the generic data variable with the given type and name in a given task.
		/// </summary>
		/// <param name="SystemPath"></param>
		/// <param name="RsTask"></param>
		/// <param name="DataType"></param>
		/// <param name="DataName"></param>
		/// <param name="StorageType"></param>
		/// <returns></returns>
		public bool UpdateGenericDataInTask(string SystemPath, RsTask RsTask, string DataType, string DataName, RapidStorageType StorageType)
		{
			bool retVal = false;

			LgController ppController = new LgController((RsIrc5Controller)RsTask.Parent);

			// SystemPath is not read; the controller is found through the task's parent controller
			// instead.
			Controller vController = RsVirtControllers.GetVirtController(ppController.BaseDirectory);
			if (vController != null)
			{
				Task t = pvFindTaskByName(vController, RsTask.Name);
				if (t != null)
				{
					retVal = UpdateGenericData(t, RsTask, DataType, DataName, StorageType);
				}
			}
			return retVal;
		} // UpdateGenericDataInTask()

		private DRAVEVIO.Robotics.Controllers.Mastership RequestMaterShip(DRAVEVIO.Robotics.Controllers.Controller Cont)
		{
			try
			{
				Mastership retValue = null;
				// Mastership is requested only in auto mode; otherwise null is returned, as it is
				// on any exception. A non-null result is owned by the caller, who must dispose it
				// to release mastership.
				if (Cont.OperatingMode == ControllerOperatingMode.Auto)
				{
					retValue = Mastership.Request(Cont.Rapid);
				}
				return retValue;
			}
			catch (Exception e)
			{
				MainClass.OutputLogDebug("RequestMaterShip catch ", e.Message);
				return null;
			}
		} // RequestMaterShip()

		private bool pvReadIndexFromBoolArray(
			Controller VirtcController, string TaskName, string ModuleName, string VarName, int ArrayIndex)
		{
			bool retVal = false;
			try
			{
				// Reads one element of a RAPID bool array by index from the named task and module;
				// any failure is logged and gives false, so a failed read looks like a stored
				// false.
				RapidData arrayData =
					VirtcController.Rapid.GetRapidData(TaskName, ModuleName, VarName);
				DRAVEVIO.Robotics.Controllers.RapidDomain.Bool bValue = new Bool();
				bValue = (Bool)arrayData.ReadItem(ArrayIndex);
				retVal = bValue.ToBoolean();
			}
			catch (Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, 
					TaskName + ": " + ModuleName + " read: " + VarName + " failed.", e.Message); 
			}
			return retVal;
		}

		public PpModuleInfoList GetModuleList(RsTask RsTask)
		{
			PpModuleInfoList returnValue = new PpModuleInfoList();

			Controller vController = RsVirtControllers.GetVirtController(new LgController((RsIrc5Controller)RsTask.Parent).BaseDirectory);
			if (vController != null)
			{
				DRAVEVIO.Robotics.Controllers.RapidDomain.Task t = pvFindTaskByName(vController, RsTask.Name);
				if (t != null)
				{
					Module[] mList = t.GetModules();

					foreach (Module m in mList)
					{
						// The bitwise | evaluates all four flags; a module that is encoded,
						// hidden, read-only or view-only gets false as the third ppModuleInfo
						// argument, and any other module gets true.
						if (m.IsEncoded | m.IsNoView | m.IsReadOnly | m.IsViewOnly)
							returnValue.Add(new ppModuleInfo(m.Name, m.IsSystem, false));
						else
							returnValue.Add(new ppModuleInfo(m.Name, m.IsSystem, true));
					} // next module
				}
			}

			return returnValue;
		}

		private DRAVEVIO.Robotics.Controllers.RapidDomain.Task pvFindTaskByName(DRAVEVIO.Robotics.Controllers.Controller Controller, string TaskName)
		{
			// A linear search with exact, case-sensitive names; null when no task matches, which
			// callers test before using the result.
			DRAVEVIO.Robotics.Controllers.RapidDomain.Task[] tList = Controller.Rapid.GetTasks();
			for (int i = 0; i < tList.Length; i++)
			{
				if (tList[i].Name == TaskName)
				{
					return tList[i];
				}
			}
			return null;
		}


		/// <summary>
		/// This is a new update method that updates specific variable with provided name of type in GenericRapidData C# library.
		/// It opens a task on the mirrored controller and updates a specific variable defined as parameter in the task.
		/// </summary>
		/// <param name="Task"></param>
		/// <param name="RsTask"></param>
		/// <param name="DataType"></param>
		/// <param name="DataName"></param>
		/// <param name="StorageType"></param>
		/// <returns></returns>
		private bool UpdateGenericData(DRAVEVIO.Robotics.Controllers.RapidDomain.Task Task, RsTask RsTask, string DataType, string DataName, RapidStorageType StorageType)
		{
			bool updateData = false;

			// is this robot equipped with machining pp?
			CreateGenericData genericData = new CreateGenericData(RsTask);
			Module[] m = Task.GetModules();
			foreach (Module mod in m)
			{
				// Only modules whose data can be read are searched: encoded, hidden, read-only and
				// view-only modules are skipped.
				if (!mod.IsEncoded && !mod.IsNoView && !mod.IsReadOnly && !mod.IsViewOnly)
				{
					// get variables assigned to this generic data type - mod, data, robot tool only 
					RapidSymbolSearchProperties props = new RapidSymbolSearchProperties();
					// Searches only global symbols declared directly in the module block, not
					// inside routines.
					props.SearchMethod = SymbolSearchMethod.Block;
					props.GlobalSymbols = true;
					props.Recursive = false;
					switch (StorageType)
					{
						// Var maps to variables, NVar and TVar to persistent variables, Const to
						// constants, and any other value falls back to persistent variables.
						case RapidStorageType.Var:
							props.Types = SymbolTypes.Variable;
							break;
						case RapidStorageType.NVar:
						case RapidStorageType.TVar:
							props.Types = SymbolTypes.PersistentVariable;
							break;
						case RapidStorageType.Const:
							props.Types = SymbolTypes.Constant;
							break;
						default:
							props.Types = SymbolTypes.PersistentVariable;
							break;
					}
					// Symbols are searched by data type, and the name is compared in the loop
					// below, so only a symbol matching both type and DataName is updated.
					RapidSymbol[] dataList = GetRapidSymbolsInModule(mod, props, DataType);
					if (dataList != null)
					{
						foreach (RapidSymbol rapidsymbol in dataList)
						{
							if ((rapidsymbol.Name == DataName))
							{
								try
								{
									RapidData rapidData = mod.GetRapidData(rapidsymbol.Name);

									// define generic rapid data
									PpGenericDataDescription genericRapidData = AppSettings.DefaultRapidData.GenericRapidDatas.FindFirstGenericDataByDataType(DataType);
									genericRapidData.DataName = DataName;
									genericRapidData.RapidStorageType = (int)StorageType;
									genericRapidData.Expression = rapidData.StringValue;
									genericRapidData.ModuleName = mod.Name;

									if (genericData.UpdateGenericData(genericRapidData, mod.IsSystem))
									{
										// True when at least one matching symbol in any module was
										// updated; a failed update only logs a warning.
										updateData = true;
									}
									else
									{
										MainClass.OutputLog(LogMessageSeverity.Warning, Task.Name + ": Update ", mod.Name + " " + genericRapidData.DataType + " " + rapidsymbol.Name.ToString() + ":=" + rapidData.StringValue + " failed.");
									} // if
								}
								catch (Exception e)
								{
									// A failure on one symbol goes only to the debug log, so the
									// search goes on through the other symbols and modules.
									MainClass.OutputLogDebug(Task.Name + ": Update generic data error: ", e.Message);
								}

							} // if
						} // next variable
					} // if
				} // if not encoded
			}

			// False when no module held a symbol of this type and name, or when every update
			// failed.
			return updateData;
		} // UpdateGenericData()


		// Updates all generic data type variables in a given task
		private void UpdateGenericDatas(
		DRAVEVIO.Robotics.Controllers.RapidDomain.Task Task, RsTask RsTask)
		{
			// For every readable module, each generic data description in the app settings is
			// searched in turn, and every variable of its type is copied to the station task.
			Module[] modules = Task.GetModules();
			foreach (Module module in modules)
			{
				if (!module.IsEncoded && !module.IsNoView && !module.IsReadOnly && !module.IsViewOnly)
				{
					RapidSymbolSearchProperties props = new RapidSymbolSearchProperties();
					props.SearchMethod = SymbolSearchMethod.Block;
					props.GlobalSymbols = true;
					props.Recursive = false;
					// is this robot equipped with machining pp?
					CreateGenericData genericData = new CreateGenericData(RsTask);
					for (int j = 0; j < AppSettings.DefaultRapidData.GenericRapidDatas.List.Count; j++)
					{
						PpGenericDataDescription gData = AppSettings.DefaultRapidData.GenericRapidDatas.List[j];
						// The storage number chooses the search kind: 0 searches variables, 1 and
						// 2 persistent variables, 3 constants, and any other value also persistent
						// variables.
						switch (gData.RapidStorageType)
						{
							case 0:
								props.Types = SymbolTypes.Variable;
								break;
							case 1:
								props.Types = SymbolTypes.PersistentVariable;
								break;
							case 2:
								props.Types = SymbolTypes.PersistentVariable;
								break;
							case 3:
								props.Types = SymbolTypes.Constant;
								break;
							default:
								props.Types = SymbolTypes.PersistentVariable;
								break;
						}
						RapidSymbol[] variables = GetRapidSymbolsInModule(module, props, gData.DataType);
						if (variables != null)
						{
							foreach (RapidSymbol variable in variables)
							{
								try
								{
									RapidData rapidData = module.GetRapidData(variable.Name);
									// The same description object from the settings list is filled
									// with each variable in turn before UpdateGenericData is
									// called, so each call sees the values just set.
									gData.DataName = variable.Name;
									gData.Expression = rapidData.StringValue;
									gData.ModuleName = module.Name;
									if (!genericData.UpdateGenericData(gData, module.IsSystem))
									{
										MainClass.OutputLog(LogMessageSeverity.Warning, Task.Name + ": Update ", module.Name + " " + gData.DataType + " " + variable.Name.ToString() + ":=" + rapidData.StringValue + " failed.");
									}
								}
								catch (Exception e)
								{
									// A failure on one variable goes only to the debug log and the
									// loop moves on, so one bad value does not stop the update of
									// the rest.
									MainClass.OutputLogDebug(Task.Name + " Update generic data error: ", e.Message);
								}

							} // if
						} // if
					} // next gData
				} // if
			}
		} // UpdateGenericDatas()

		#endregion


		/// <summary>
		/// Not used.
		/// </summary>
		/// <param name="Task"></param>
		private void GetArcProc(DRAVEVIO.Robotics.Controllers.RapidDomain.Task Task)
		{
		}

		/// <summary>
		/// Search RAPID instructions. E.g. search all Arc instructions.
		/// </summary>
		/// <param name="Cont"></param>
		private void SearchInstructionsInMMC(DRAVEVIO.Robotics.Controllers.Controller Cont)
		{

		}

		/// <summary>
		/// Search RAPID instructions. E.g. all Arc instructions
		/// in task. OBS! Search argument with wildcard.
		/// </summary>
		/// <param name="Task"></param>
		private void SearchInstructions(DRAVEVIO.Robotics.Controllers.RapidDomain.Task Task)
		{
			try
			{
				RapidSymbolSearchProperties sProp =
					RapidSymbolSearchProperties.CreateDefaultForRoutine(false);
				sProp.GlobalSymbols = true;
				sProp.SearchMethod = SymbolSearchMethod.Scope;
				// The search string is a pattern, so it matches every symbol name that starts with
				// arc.
				string sSearch = "arc.*";
				RapidSymbol[] symList = Task.SearchRapidSymbol(sProp, sSearch);
				if (symList != null)
				{
					foreach (RapidSymbol sym in symList)
					{
						try
						{
							// Only symbols of type TrapInstruction are written to the debug log;
							// all other matches are ignored.
							if (sym.Type == SymbolTypes.TrapInstruction)
							{
								MainClass.OutputLogDebug("SearchInstructions", "Name: " + sym.Name + " Type: " + sym.Type.ToString());
							}
						}
						catch (Exception e)
						{
							MainClass.OutputLogDebug(Task.Name + " SearchInstructions ", e.Message);
						}
					}
				}
			}
			catch (Exception e)
			{
				MainClass.OutputLogDebug(Task.Name + " SearchInstructions ", e.Message);
			}
		}

		private RapidSymbol[] GetRapidSymbolsInModule(Module Module, RapidSymbolSearchProperties SearchProperties, string DataType)
		{
			try
			{
				// Searches the module for symbols of the given data type; any exception gives
				// null, which every caller checks and skips.
				return Module.SearchRapidSymbol(SearchProperties, DataType, "");
			}
			catch
			{
				return null;
			}
		}

	} // class
} // namespace
