/*
 * One station controller as the add-in works with it: the station controller (through
 * LgController), its motion tasks as PpRsTaskInfo entries, and the virtual controller that runs
 * its system once a scan has found it (VirtControllerAdd). The operations here act on that virtual
 * controller and report failure as false instead of throwing: ready mode, the panel, stopping
 * execution, the operating mode and the motors. UpdateControllerInfo reads what the add-in needs
 * from the controller: a production manager is present when a task declares the ExecEngine
 * routine the main procedure then calls; the system's options tell whether its robots have force
 * control (their tasks run the Machining process) and whether MultiMove is coordinated; a partadv
 * declared in a task gives the default values of new partadv data.
 */
using System;
using System.IO;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
	public class PpRsControllerInfo
	{
		/// <summary>
		/// Option of a controller system whose robots have force control.
		/// </summary>
		private const string cOptionForceControl = "Force Control";
		/// <summary>
		/// Option of a controller system whose robots can move coordinated.
		/// </summary>
		private const string cOptionMultiMoveCoordinated = "MultiMove Coordinated";

		/// <summary>
		/// How long ForceControllerToAutoMode waits for the new mode, in milliseconds.
		/// </summary>
		private const int cAutoModeTimeout = 5000;

		private LgController _Controller;
		private Controller _VirtController;
		private bool _HasProductionManager;
		private bool _HasMultiMoveCoordinated;
		private string _DefaultPartAdvExpression;

		public PpRsTaskInfoList TaskInfoList;

		/// <param name="Controller">The station controller; its ControllerIndex must be written.</param>
		/// <param name="ControllerID">Position in the list of controllers the add-in keeps, which
		/// that list itself gives.</param>
		/// <param name="ControllerIndex">Position of the controller in the station.</param>
		public PpRsControllerInfo(LgController Controller, int ControllerID, int ControllerIndex)
		{
			_Controller = Controller;
			this.ControllerIndex = ControllerIndex;
			TaskInfoList = Controller.GetAllMotionTasks();
		}

		public int ControllerIndex { get; private set; }

		/// <summary>
		/// The station controller.
		/// </summary>
		internal RsIrc5Controller RsController
		{
			get { return _Controller.Controller; }
		}

		/// <summary>
		/// The connection to the virtual controller, null until a scan has found it.
		/// </summary>
		public Controller VirtController
		{
			get { return _VirtController; }
		}

		public void VirtControllerAdd(Controller VirtController)
		{
			_VirtController = VirtController;
		}

		/// <summary>
		/// Name of the controller's system folder.
		/// </summary>
		public string ShortName
		{
			get { return _Controller.ShortName(); }
		}

		public string ToolTipText
		{
			get { return BaseDirectory; }
		}

		/// <summary>
		/// Full path of the controller's system folder.
		/// </summary>
		public string BaseDirectory
		{
			get { return _Controller.BaseDirectory; }
		}

		/// <summary>
		/// The RobotWare folder in the system folder (the first folder whose name starts with RW),
		/// or an empty string when it has none.
		/// </summary>
		public string RobotWarePath
		{
			get
			{
				string[] folders = Directory.Exists(BaseDirectory) ? Directory.GetDirectories(BaseDirectory, "RW*") : new string[0];
				return folders.Length > 0 ? folders[0] : string.Empty;
			}
		}

		public bool HasProductionManager
		{
			get { return _HasProductionManager; }
		}

		public bool HasMultiMoveCoordinated
		{
			get { return _HasMultiMoveCoordinated; }
		}

		/// <summary>
		/// A new copy of the default partadv description, with the value of the partadv declared
		/// in the controller when it has one.
		/// </summary>
		public PpGenericDataDescription DefaultPartAdv
		{
			get
			{
				PpGenericDataDescription partAdv = AppSettings.DefaultRapidData.GenericRapidDatas.FindFirstGenericDataByDataType("partadv");
				if (_DefaultPartAdvExpression != null)
					partAdv.Expression = _DefaultPartAdvExpression;
				return partAdv;
			}
		}

		/// <summary>
		/// True when the virtual controller is connected and at run level Ready.
		/// </summary>
		public bool InReadyMode()
		{
			try
			{
				return _VirtController != null && _VirtController.Connected && _VirtController.RunLevel == Level.Ready;
			}
			catch (Exception ex)
			{
				MainClass.OutputLogDebug(ShortName + ": InReadyMode ", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Logs on as the default user and attaches to the virtual panel once, which shows that the
		/// controller can be operated.
		/// </summary>
		public bool TestAttachToVirtPanel()
		{
			try
			{
				if (_VirtController.CurrentUser == null)
					_VirtController.Logon(UserInfo.DefaultUser);
				VirtualPanel panel = VirtualPanel.Attach(_VirtController);
				panel.Dispose();
				return true;
			}
			catch (Exception ex)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, ShortName + ": Attach to the virtual panel failed.", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Stops RAPID execution when it runs; true when execution is stopped.
		/// </summary>
		public bool StopProgramExecution()
		{
			try
			{
				Rapid rapid = _VirtController.Rapid;
				if (rapid.ExecutionStatus != ExecutionStatus.Stopped)
				{
					using (Mastership.Request(rapid))
					{
						rapid.Stop();
					}
				}
				return rapid.ExecutionStatus == ExecutionStatus.Stopped;
			}
			catch (Exception ex)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, ShortName + ": Stop program execution failed.", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Switches the controller to automatic mode through its virtual panel. With
		/// WaitForAutoMode it waits for the new mode and is true only once the controller is in
		/// it; otherwise it is true as soon as the change was asked for, and the caller waits.
		/// </summary>
		public bool ForceControllerToAutoMode(bool WaitForAutoMode = true)
		{
			try
			{
				if (_VirtController.OperatingMode == ControllerOperatingMode.Auto)
					return true;
				VirtualPanel panel = VirtualPanel.Attach(_VirtController);
				try
				{
					panel.ChangeMode(ControllerOperatingMode.Auto);
				}
				finally
				{
					panel.Dispose();
				}
				if (!WaitForAutoMode)
					return true;
				DateTime end = DateTime.Now.AddMilliseconds(cAutoModeTimeout);
				while (_VirtController.OperatingMode != ControllerOperatingMode.Auto && DateTime.Now < end)
					System.Threading.Thread.Sleep(100);
				return _VirtController.OperatingMode == ControllerOperatingMode.Auto;
			}
			catch (Exception ex)
			{
				MainClass.OutputLogDebug(ShortName + ": Force controller to auto mode ", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Switches the motors on or off (in automatic mode only); true when they are in that state.
		/// </summary>
		public bool SetControllerState(ControllerState State)
		{
			try
			{
				if (_VirtController.State != State)
					_VirtController.State = State;
				return _VirtController.State == State;
			}
			catch (Exception ex)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, ShortName + ": Set controller state " + State.ToString() + " failed.", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// True when no task of the virtual controller runs.
		/// </summary>
		public bool AllTasksNotExecuting()
		{
			try
			{
				foreach (Task t in _VirtController.Rapid.GetTasks())
				{
					if (t.ExecutionStatus == ExecutionStatus.Running)
						return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				MainClass.OutputLogDebug(ShortName + ": AllTasksNotExecuting ", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Reads the production manager, the options and the default partadv from the virtual
		/// controller, and sets the robot process of every task; false when they could not be read.
		/// </summary>
		public bool UpdateControllerInfo()
		{
			try
			{
				string[] options = _VirtController.Options;
				bool forceControl = Array.IndexOf(options, cOptionForceControl) >= 0;
				_HasMultiMoveCoordinated = Array.IndexOf(options, cOptionMultiMoveCoordinated) >= 0;

				_HasProductionManager = false;
				_DefaultPartAdvExpression = null;
				foreach (Task t in _VirtController.Rapid.GetTasks())
				{
					if (t.SearchRapidSymbol(RapidSymbolSearchProperties.CreateDefaultForRoutine(false), "ExecEngine").Length > 0)
						_HasProductionManager = true;
					foreach (Module m in t.GetModules())
					{
						RapidSymbol[] partAdvs = m.SearchRapidSymbol(RapidSymbolSearchProperties.CreateDefault(), "partadv", string.Empty);
						if (partAdvs.Length > 0 && _DefaultPartAdvExpression == null)
							_DefaultPartAdvExpression = m.GetRapidData(partAdvs[0].Name).StringValue;
					}
				}

				for (int i = 0; i < TaskInfoList.Count; i++)
				{
					PpRsTaskInfo taskInfo = TaskInfoList[i];
					bool machining = forceControl && taskInfo.MechanismType == MechanismType.Robot;
					taskInfo.RobotProcess = new PpRobotProcess(machining ? PpRobotProcess.RobotProcessType.Machining : PpRobotProcess.RobotProcessType.Generic);
				}
				return true;
			}
			catch (Exception ex)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, ShortName + ": Read controller information failed.", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// The task at that position in the controller, or null.
		/// </summary>
		public PpRsTaskInfo FindPpRsTaskInfo(int TaskIndex)
		{
			for (int i = 0; i < TaskInfoList.Count; i++)
			{
				if (TaskInfoList[i].TaskIndex == TaskIndex)
					return TaskInfoList[i];
			}
			return null;
		}

		/// <summary>
		/// The task of that name, or null.
		/// </summary>
		public PpRsTaskInfo FindPpRsTaskInfo(string TaskName)
		{
			for (int i = 0; i < TaskInfoList.Count; i++)
			{
				if (TaskInfoList[i].TaskName == TaskName)
					return TaskInfoList[i];
			}
			return null;
		}

		/// <summary>
		/// Removes the temporary simulation module from the task at that position, keeping the
		/// program named after the station and the task.
		/// </summary>
		public void RemovePpTempSimulationModule(int TaskIndex)
		{
			PpRsTaskInfo taskInfo = FindPpRsTaskInfo(TaskIndex);
			if (taskInfo == null || !InReadyMode())
				return;
			LgVcTask vcTask = new LgVcTask(_VirtController, taskInfo.TaskName);
			if (vcTask.VcTask != null)
				vcTask.RemovePpTempSimulationModule(Project.ActiveProject.Name + "_" + taskInfo.TaskName);
		}
	}
}
