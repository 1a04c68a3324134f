/*
 * Bundles an action code, an undo step name, an object name and two flags into one object passed
 * with path-view events. The three constructors differ only in which flags they accept; ObjectName
 * always starts empty, and flags not given default to false.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
	//Event action data info for common use...
	//------------------------------------------------------------------------------
	public class PathViewEventData
	{
		/// <summary>
		/// Start is 0, End is 1 and None is 2.
		/// </summary>
		public enum eAction { Start = 0, End, None };
		/// <summary>
		/// The eAction values under the names the edit forms use for their undo steps.
		/// </summary>
		public static class UndoEventAction
		{
			public const int Start = (int)eAction.Start;
			public const int End = (int)eAction.End;
		}
		/// <summary>
		/// Create opens the undo step, Store closes it and None is the state before the first edit.
		/// </summary>
		public static class PathviewActions
		{
			public const int Create = (int)eAction.Start;
			public const int Store = (int)eAction.End;
			public const int None = (int)eAction.None;
		}
		/// <summary>
		/// Action is stored as a plain int, so eAction values must be cast when it is set or
		/// compared.
		/// </summary>
		public int Action;
		public string UndoStepName;
		public string ObjectName;
		public bool AppendIfPossible;
		public bool ForceEndUndoStep;
		//----------------------------------------------------------------
		public PathViewEventData(int Action, string UndoStepName)
		{
			this.Action = Action;
			this.UndoStepName = UndoStepName;
			this.ObjectName = string.Empty;
			this.AppendIfPossible = false;
			this.ForceEndUndoStep = false;
		}
		//----------------------------------------------------------------
		public PathViewEventData(int Action, string UndoStepName, bool AppendIfPossible)
		{
			this.Action = Action;
			this.UndoStepName = UndoStepName;
			this.ObjectName = string.Empty;
			this.AppendIfPossible = AppendIfPossible;
			this.ForceEndUndoStep = false;
		}
		//----------------------------------------------------------------
		public PathViewEventData(int Action, string UndoStepName, bool AppendIfPossible, bool ForceEndUndoStep)
		{
			this.Action = Action;
			this.UndoStepName = UndoStepName;
			this.ObjectName = string.Empty;
			this.AppendIfPossible = AppendIfPossible;
			this.ForceEndUndoStep = ForceEndUndoStep;
		}

	} //-----------------------------------------------------------------------
}
