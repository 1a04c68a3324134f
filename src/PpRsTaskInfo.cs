/*
 * Describes one motion task of a station controller as the add-in uses it: its name, its place in
 * the controller (TaskIndex), the path view list it is shown in (PathViewIndex), the controller
 * and task indices as PpRsData, the kind of mechanism it moves, whether another unit carries the
 * robot's base frame, and the robot process it runs. The process is Generic until the controller
 * info reads the controller's options (PpRsControllerInfo.UpdateControllerInfo).
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
	public class PpRsTaskInfo
	{
		public string TaskName;
		public int TaskIndex;
		public int PathViewIndex;
		public PpRsData RsData;
		public MechanismType MechanismType;
		/// <summary>
		/// True when the task's robot stands on another mechanical unit (a track) that moves its
		/// base frame.
		/// </summary>
		public bool BaseFrameMoved;
		public PpRobotProcess RobotProcess = new PpRobotProcess(PpRobotProcess.RobotProcessType.Generic);

		/// <param name="Task">The station task.</param>
		/// <param name="PathViewIndex">Position among the motion tasks the add-in lists.</param>
		/// <param name="ControllerIndex">Position of the task's controller in the station.</param>
		/// <param name="TaskIndex">Position of the task in its controller.</param>
		/// <param name="MechanismType">Kind of mechanism the task moves.</param>
		public PpRsTaskInfo(RsTask Task, int PathViewIndex, int ControllerIndex, int TaskIndex, MechanismType MechanismType)
		{
			this.TaskName = Task.Name;
			this.TaskIndex = TaskIndex;
			this.PathViewIndex = PathViewIndex;
			this.RsData = new PpRsData(ControllerIndex, TaskIndex);
			this.MechanismType = MechanismType;
			foreach (RsMechanicalUnit unit in RsIrc5Controller.FindMechanicalUnitsByTask(Task))
			{
				if (unit.Mechanism == Task.Mechanism && unit.GetBaseFrameMovedBy() != null)
					BaseFrameMoved = true;
			}
		}
	}

	public class PpRsTaskInfoList
	{
		private List<PpRsTaskInfo> _List = new List<PpRsTaskInfo>();

		public PpRsTaskInfo this[int index]
		{
			get { return _List[index]; }
		}

		public int Count
		{
			get { return _List.Count; }
		}

		public void Add(PpRsTaskInfo TaskInfo)
		{
			_List.Add(TaskInfo);
		}
	}
}
