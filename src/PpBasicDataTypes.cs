/*
 * Records which station objects changed so that program trees and path views can be refreshed
 * afterwards. PpObjectChangedDatas pairs a list of PpObjectChangedData entries with refresh flags.
 * Each entry stores a type tag, the object's name and the change type. Where the object has a
 * parent, the entry also stores the controller, task and path-view indices that LgTask derives
 * from the owning task. Metrics holds shared slider sizes.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
	public class PpObjectChangedDatas
	{
		public PpObjectChangedList List;
		public bool RefreshProgTree;
		public bool RefreshAllPathViews;
		public bool RefreshPathViewIfNeeded;
		public bool UnReDone;
		public PpObjectChangedDatas()
		{
			// The list is created once here, and Clear empties it in place rather than replacing
			// it, so references to List stay valid.
			List = new PpObjectChangedList();
		}
		/// <summary>
		/// Resets the list and every flag together so the same instance can collect the next batch
		/// of changes.
		/// </summary>
		public void Clear()
		{
			List.Clear();
			RefreshProgTree = false;
			RefreshAllPathViews = false;
			RefreshPathViewIfNeeded = false;
			UnReDone = false;
		}

	}
	/// <summary>
	/// Typed wrapper over a private ArrayList. Add is the only way in and accepts only
	/// PpObjectChangedData, so the cast in the indexer always holds.
	/// </summary>
	public class PpObjectChangedList
	: System.Collections.ICollection
	{
		System.Collections.ArrayList List = new System.Collections.ArrayList();

		/// <summary>
		/// Read-only; an index outside 0..Count-1 throws ArgumentOutOfRangeException from the
		/// ArrayList.
		/// </summary>
		public PpObjectChangedData this[int index] 
		{ 
			get { return (PpObjectChangedData)List[index]; } 
		}
		public void CopyTo(System.Array a, int index)
		{
			List.CopyTo(a , index);
		}
		public int Count
		{
			get{return List.Count;}
		}
		public object SyncRoot
		{
			// SyncRoot is the list itself and IsSynchronized is false. No member locks, so
			// concurrent callers must lock on SyncRoot themselves.
			get{ return this; }
		}
		public bool IsSynchronized
		{
			get{return false;}
		}
		public System.Collections.IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}
		public void Add(PpObjectChangedData NewChangedData)
		{
			List.Add(NewChangedData);
		}
		public void Clear()
		{
			List.Clear();
		}
	}

	public class PpObjectChangedData
	{
		public RsTarget Target;
		public RsJointTarget JointTarget;
		public RsWorkObject WorkObject;
		public RsToolData ToolData;
		/// <summary>
		/// -1 means no owning task was resolved. Constructors whose object has no parent leave all
		/// three indices at -1.
		/// </summary>
		public int ControllerIndex = -1;
		public int TaskIndex = -1;
		public int PathViewListIndex = -1;
		
		/// <summary>
		/// Set by each constructor to a fixed tag naming the kind of object, such as "RsTarget",
		/// next to that object's name.
		/// </summary>
		public string ChangeObject = string.Empty;
		public string ChangeObjectName = string.Empty;
		/// <summary>
		/// This default is always overwritten, because every constructor assigns the ChangeType it
		/// is given.
		/// </summary>
		public DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangeType ChangeType = DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangeType.CreateChange;

		public PpObjectChangedData(Station stn, DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{			
			this.ChangeObject = "Station";
			this.ChangeObjectName = stn.Name;
			this.ControllerIndex = -1;
			this.TaskIndex = -1;
			this.PathViewListIndex = -1;
			this.ChangeType = ChangeType;
		}
		public PpObjectChangedData(RsTask Task, DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{			
			this.ChangeObject = "RsTask";
			this.ChangeObjectName = Task.Name;
			// LgTask turns the task into its controller, task and path-view indices. The
			// constructors below repeat this for the task that owns their object.
			ObjectLogic.LgTask LgTaskHelper = new ObjectLogic.LgTask(Task);
			this.ControllerIndex = LgTaskHelper.ControllerIndex;
			this.TaskIndex = LgTaskHelper.TaskIndex;
			this.PathViewListIndex = LgTaskHelper.PathViewListIndex;
			this.ChangeType = ChangeType;
		}
		public PpObjectChangedData(Mechanism Mech, DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{			
			this.ChangeObject = "Mechanism";
			this.ChangeObjectName = Mech.Name;
			// The mechanism's parent is cast straight to RsTask, so a parent of any other type
			// throws InvalidCastException.
			ObjectLogic.LgTask LgTaskHelper = new ObjectLogic.LgTask((RsTask)Mech.Parent);
			this.ControllerIndex = LgTaskHelper.ControllerIndex;
			this.TaskIndex = LgTaskHelper.TaskIndex;
			this.PathViewListIndex = LgTaskHelper.PathViewListIndex;
			this.ChangeType = ChangeType;
		}
		public PpObjectChangedData(RsPathProcedure PathProcedure, DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{			
			this.ChangeObject = "RsPathProcedure";
			this.ChangeObjectName = PathProcedure.Name;
			this.ChangeType = ChangeType;
			// With no parent, the three indices keep their -1 defaults while name and change type
			// are still recorded.
			if (PathProcedure.Parent != null)
			{
				ObjectLogic.LgTask LgTaskHelper = new ObjectLogic.LgTask((RsTask)PathProcedure.Parent);
				this.ControllerIndex = LgTaskHelper.ControllerIndex;
				this.TaskIndex = LgTaskHelper.TaskIndex;
				this.PathViewListIndex = LgTaskHelper.PathViewListIndex;
			}
		}
		public PpObjectChangedData(RsInstruction Instruction, DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{			
			this.ChangeObject = "RsInstruction";
			this.ChangeObjectName = Instruction.Name;
			this.ChangeType = ChangeType;
			if (Instruction.Parent != null)
			{
				// The owning task is taken from the instruction's grandparent, not its direct
				// parent.
				ObjectLogic.LgTask LgTaskHelper = new ObjectLogic.LgTask((RsTask)Instruction.Parent.Parent);
				this.ControllerIndex = LgTaskHelper.ControllerIndex;
				this.TaskIndex = LgTaskHelper.TaskIndex;
				this.PathViewListIndex = LgTaskHelper.PathViewListIndex;
			}
		}
		/// <summary>
		/// Target, JointTarget, WorkObject and ToolData entries also keep a reference to the
		/// changed object itself. The other kinds keep only its name.
		/// </summary>
		public PpObjectChangedData(RsTarget Target, DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{			
			this.ChangeObject = "RsTarget";
			this.ChangeObjectName = Target.Name;
			this.Target = Target;
			this.ChangeType = ChangeType;
			if (this.Target.Parent != null)
			{
				ObjectLogic.LgTask LgTaskHelper = new ObjectLogic.LgTask((RsTask)this.Target.Parent);
				this.ControllerIndex = LgTaskHelper.ControllerIndex;
				this.TaskIndex = LgTaskHelper.TaskIndex;
				this.PathViewListIndex = LgTaskHelper.PathViewListIndex;
			}
		}
		public PpObjectChangedData(RsJointTarget JointTarget, DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{			
			this.ChangeObject = "RsJointTarget";
			this.ChangeObjectName = JointTarget.Name;
			this.JointTarget = JointTarget;
			this.ChangeType = ChangeType;
			if (this.JointTarget.Parent != null)
			{
				ObjectLogic.LgTask LgTaskHelper = new ObjectLogic.LgTask((RsTask)this.JointTarget.Parent);
				this.ControllerIndex = LgTaskHelper.ControllerIndex;
				this.TaskIndex = LgTaskHelper.TaskIndex;
				this.PathViewListIndex = LgTaskHelper.PathViewListIndex;
			}
		}

		public PpObjectChangedData(RsWorkObject WorkObject, DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{			
			this.ChangeObject = "RsWorkObject";
			this.ChangeObjectName = WorkObject.Name;
			this.WorkObject = WorkObject;
			this.ChangeType = ChangeType;
			if (this.WorkObject.Parent != null)
			{
				ObjectLogic.LgTask LgTaskHelper = new ObjectLogic.LgTask((RsTask)this.WorkObject.Parent);
				this.ControllerIndex = LgTaskHelper.ControllerIndex;
				this.TaskIndex = LgTaskHelper.TaskIndex;
				this.PathViewListIndex = LgTaskHelper.PathViewListIndex;
			}
		}

		public PpObjectChangedData(RsToolData ToolData, DRAVEVIO.Robotics.RobotStudio.ProjectObjectChangeType ChangeType)
		{			
			this.ChangeObject = "RsToolData";
			this.ChangeObjectName = ToolData.Name;
			this.ToolData = ToolData;
			this.ChangeType = ChangeType;
			if (this.ToolData.Parent != null)
			{
				ObjectLogic.LgTask LgTaskHelper = new ObjectLogic.LgTask((RsTask)this.ToolData.Parent);
				this.ControllerIndex = LgTaskHelper.ControllerIndex;
				this.TaskIndex = LgTaskHelper.TaskIndex;
				this.PathViewListIndex = LgTaskHelper.PathViewListIndex;
			}
		}
	}

	/// <summary>
	/// Public static, non-readonly fields, so an assignment anywhere changes these sizes for every
	/// later reader.
	/// </summary>
	public class Metrics
	{
		public static int SliderHeight = 18;
		public static int SliderMinWidth = 50;
		public static int SliderGripperWidth = 35;
		public static int	SliderButtonWidth = 22;
		public static int	SliderButtonHeight = 18;
	}
}
