/*
 * Shows one entry of a robot path program as a small stacked control. The entry is a path start,
 * an action instruction or a move to a Cartesian or joint target. One of the three Init overloads
 * clears the previous state, reads the instruction at InstructionIndex of PathProcedure, and then
 * wires events and lays out the labels, always in that order. The Update methods rebuild icon,
 * tooltip and sync label from the instruction. The shared background-color routine reapplies
 * selection colors and the tooltip. Mouse handlers turn clicks into PathItemEventData raised
 * through ItemClick, ItemDoubleClick and ImageChanged. Further helpers warn of large axis jumps,
 * read or set configuration, and test reachability.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathLists;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
	public class PathItem : UserControl
	{
		#region "Definitions"

		/// <summary>
		/// Signature shared by all three events; the sender is always this PathItem and e carries
		/// Index, ItemType and the event kind.
		/// </summary>
		public delegate void PathItemEventHandler(object r, PathItemEventData e);

		/// <summary>
		/// Bit mask for the mark row: Cursor and PP can be shown together, as 0x3.
		/// </summary>
		[Flags]
		public enum eCursorImage
		{
			Nothing = 0x0,
			Cursor = 0x1,
			PP = 0x2
		}

		/// <summary>
		/// Kinds of entry, stored in ItemType as an int. Action kinds all lie at 0x8 or above, so
		/// the code tests ItemType &gt; PathDivider to find an action instruction.
		/// </summary>
		[Flags]
		public enum eType
		{
			Any = 0x0,
			Target = 0x1,
			JointTarget = 0x2,
			PathDivider = 0x4,

			// Action instructions
			Rapid = 0x8,
			RecoveryPosReset = 0x10,
			RecoveryPosSet = 0x20,
			SyncMoveOff = 0x40,
			SyncMoveOn = 0x80,
			WaitSyncTask = 0x100,
			ActUnit = 0x200,
			DeactUnit = 0x400,
		}

		/// <summary>
		/// Item kinds as the list and the path view compare them with ItemType; each is an eType
		/// value. MoveStart and MoveEnd are the sync on and off instructions, MoveSynchronization
		/// the wait for the other tasks, MechStart and MechEnd the unit activations, and ProcStart
		/// any other action instruction.
		/// </summary>
		public static class PathItemType
		{
			public const int PThTarget = (int)eType.Target;
			public const int PathProcedureDivider = (int)eType.PathDivider;
			public const int PThProcStart = (int)eType.Rapid;
			public const int PThMoveStart = (int)eType.SyncMoveOn;
			public const int PThMoveEnd = (int)eType.SyncMoveOff;
			public const int PThMoveSynchronization = (int)eType.WaitSyncTask;
			public const int PThMechStart = (int)eType.ActUnit;
			public const int PThMechEnd = (int)eType.DeactUnit;
		}

		/// <summary>
		/// Item kinds as the path view's menus compare them with ItemType: a path row, a target
		/// instruction and a procedure call (any action instruction). StartEndProc is the row that
		/// starts a procedure, the path row.
		/// </summary>
		public static class EItemType
		{
			public const int ptPath = (int)eType.PathDivider;
			public const int ptInstruction = (int)eType.Target;
			public const int ptProcCall = (int)eType.Rapid;
			public const int ptStartEndProc = (int)eType.PathDivider;
		}

		/// <summary>
		/// Target item kinds as the edit forms and JumpToHelper compare them with ItemType.
		/// </summary>
		public static class eItemType
		{
			public const int eTarget = (int)eType.Target;
			public const int ItemType_Pos_Target = (int)eType.Target;
			public const int ItemType_Joint_Target = (int)eType.JointTarget;
		}

		public static class ItemTypes
		{
			public const int Target = (int)eType.Target;
		}

		/// <summary>
		/// Roles of a target as InstructionType reports them, from LgTarget.e_InstructionType:
		/// Linear is a plain (air) move, Begin, Process and End are the start, via and end targets
		/// of a process section.
		/// </summary>
		public static class PathItemInstructionType
		{
			public const int Linear = (int)LgTarget.e_InstructionType.Air;
			public const int Approach = (int)LgTarget.e_InstructionType.Approach;
			public const int Begin = (int)LgTarget.e_InstructionType.ProcStart;
			public const int Process = (int)LgTarget.e_InstructionType.ProcVia;
			public const int End = (int)LgTarget.e_InstructionType.ProcEnd;
			public const int Depart = (int)LgTarget.e_InstructionType.Depart;
		}

		/// <summary>
		/// Motion kinds as MotionType holds them, the motion type of the move's description.
		/// </summary>
		public static class PathItemMotionType
		{
			public const int Lin = (int)RobotStudio.Stations.MotionType.Linear;
			public const int Circ = (int)RobotStudio.Stations.MotionType.Circular;
		}

		public static class PathItemSearchType
		{
			public const int Normal = (int)LgTarget.eSearchType.Normal;
		}

		#endregion

		#region "Components"

		private Label m_Item;
		private Label lbCursorPP;
		private Label lbConnector;
		/// <summary>
		/// Shows the label text for a sync identifier on SyncMoveOn, SyncMoveOff and WaitSyncTask
		/// items; created in BuildControls rather than in InitializeComponent.
		/// </summary>
		private VLabel m_SyncLabel;
		private ToolTip m_ItemToolTip;
		private System.ComponentModel.IContainer components;

		#endregion

		#region "Events"

		/// <summary>
		/// Carries most notifications: plain clicks, selection, edit-from and edit-to, the three
		/// menu pop-ups and show-as-geometry requests, told apart by the event kind in e.
		/// </summary>
		public event PathItemEventHandler ItemClick;

		public event PathItemEventHandler ItemDoubleClick;

		/// <summary>
		/// Raised only when the program pointer or the cursor mark is switched on from off.
		/// </summary>
		public event PathItemEventHandler ImageChanged;

		#endregion

		#region "Data"

		private const int _ItemHeight = 16;
		private const int _ItemWidth = 24;
		private const int _Pos0 = 0;
		private const int _Pos1 = 16;
		private const int _Pos2 = 32;

		private bool _Selected;
		/// <summary>
		/// Marked and selected both drive the background color; neither raises an event.
		/// </summary>
		private bool _Marked;
		private bool _ViewIsActive;
		/// <summary>
		/// Used only by action items; for Target items the value is read from LgTarget instead.
		/// </summary>
		private bool _IsProcessSection;
		private bool _IsViaTarget;
		private bool _IsCircTarget;
		/// <summary>
		/// Prefix of the tooltip, the ItemId followed by the procedure name; the Update methods
		/// append the instruction text to it.
		/// </summary>
		private string _ToolTipTextLine1;
		private string _ToolTipText;
		private PpRsData _RsData;

		#endregion

		#region "Methods"

		public PathItem()
		{
			// InitializeComponent must run first, because BuildControls sets properties on the
			// labels it creates.
			InitializeComponent();
			BuildControls();
			// Placeholder values until an Init overload runs: no related item, and sync data with
			// IdentNo -1.
			RelatedIndex = -1;
			_RsData = new PpRsData(0, 0);
			SyncMoveData = new PpSyncMoveData(-1, string.Empty, false);
		}

		/// <summary>
		/// Sets the item up as the start of a path procedure. The whole 24x48 control becomes the
		/// connector label carrying the PathDivider image, and the tooltip is the ItemId and
		/// procedure name, for example "[1]  " plus the name.
		/// </summary>
		public void Init(int Index, PpRsData RsData, RsPathProcedure PathProcedure)
		{
			// Unhooks handlers and clears type, indexes and targets, so calling Init again on a
			// reused item does not leave handlers subscribed twice.
			pvResetData();
			this.Index = Index;
			_RsData = RsData;
			SyncMoveData = new PpSyncMoveData(this.Index, string.Empty, false);
			this.PathProcedure = PathProcedure;
			InstructionIndex = 0;
			// ItemType must be set before ActivateEvents and pvLocateControls, since both branch
			// on it.
			ItemType = (int)eType.PathDivider;
			lbConnector.Visible = true;
			lbConnector.Image = AppSettings.GetPathItemImage("PathDivider");
			_ToolTipTextLine1 = ItemId + "  " + PathProcedure.Name.ToString();
			_ToolTipText = _ToolTipTextLine1;
			m_ItemToolTip.SetToolTip(lbConnector, _ToolTipText);
			ActivateEvents();
			pvLocateControls();
		}

		/// <summary>
		/// Sets the item up for the action instruction at InstructionIndex; UpdateActionItem reads
		/// the instruction and derives ItemType from it.
		/// </summary>
		public void Init(int Index, PpRsData RsData, RsPathProcedure PathProcedure, int InstructionIndex)
		{
			pvResetData();
			this.Index = Index;
			_RsData = RsData;
			SyncMoveData = new PpSyncMoveData(this.Index, string.Empty, false);
			this.PathProcedure = PathProcedure;
			this.InstructionIndex = InstructionIndex;
			_ToolTipTextLine1 = ItemId + "  " + PathProcedure.Name.ToString() + ": ";
			UpdateActionItem();
			ActivateEvents();
			pvLocateControls();
		}

		/// <summary>
		/// Sets the item up for a move instruction. It shows the instruction's ToPoint, or its
		/// circle point or via point when the flags say so, as a joint target or a Cartesian
		/// target.
		/// </summary>
		public void Init(int Index, PpRsData RsData, RsPathProcedure PathProcedure, int InstructionIndex, bool IsCircTarget, bool IsViaTarget, PpSyncMoveData SyncMoveData)
		{
			pvResetData();
			this.Index = Index;
			_RsData = RsData;
			// Stores the result of Copy() rather than the caller's object.
			this.SyncMoveData = SyncMoveData.Copy();
			this.PathProcedure = PathProcedure;
			this.InstructionIndex = InstructionIndex;
			_IsCircTarget = IsCircTarget;
			_IsViaTarget = IsViaTarget;
			RsTask Task = PathProcedure.Parent as RsTask;
			LgMoveInstruction Instruction = new LgMoveInstruction(PathProcedure.Instructions[this.InstructionIndex] as RsMoveInstruction);
			// Instructions with a joint position become JointTarget items. JointValues is filled
			// from the robot axes only when the task's mechanism is a robot.
			if (Instruction.HasJointPos)
			{
				ItemType = (int)eType.JointTarget;
				if (_IsViaTarget)
				{
					JointTarget = Instruction.ViaJointTarget;
				}
				else
				{
					JointTarget = Instruction.JointTarget;
				}
				if ((Task.Mechanism.MechanismType == MechanismType.Robot))
				{
					RobotAxisValues RobotValue = JointTarget.GetRobotAxes(true);
					JointValues = RobotValue.GetAxisValues();
				}
				LgTarget = null;
			}
			else
			{
				// Cartesian items wrap the chosen robtarget in an LgTarget and take JointValues
				// from its configuration data. These values are what ShowConfigurationWarning
				// compares.
				ItemType = (int)eType.Target;
				if (_IsCircTarget)
				{
					LgTarget = new LgTarget(Instruction.CircPoint);
				}
				else if (_IsViaTarget)
				{
					LgTarget = new LgTarget(Instruction.ViaPoint);
				}
				else
				{
					LgTarget = new LgTarget(Instruction.ToPoint);
				}
				JointValues = LgTarget.Target.RobTarget.ConfigurationData.GetJointValues();
				JointTarget = null;
			}
			_ToolTipTextLine1 = ItemId + "  " + PathProcedure.Name.ToString() + ": ";
			// Runs before ActivateEvents, because the Target branch there subscribes to
			// LgTarget.Modified and LgTarget must already be set.
			UpdateMotionItem(IsCircTarget, _IsViaTarget);
			ActivateEvents();
			pvLocateControls();
		}

		/// <summary>
		/// Rebuilds an action item from its instruction: type, icon, tooltip and the sync label.
		/// Procedure calls get "ProcedureCall" in place of the instruction type text. The tooltip
		/// continues after a line break with the instruction name and its formatted argument list.
		/// </summary>
		public void UpdateActionItem()
		{
			RsTask Task = PathProcedure.Parent as RsTask;
			LgActionInstruction ActinInstruction = new LgActionInstruction(PathProcedure.Instructions[InstructionIndex] as RsActionInstruction);
			ItemType = ActinInstruction.InstructionType;
			if (ActinInstruction.IsPathProcedureCall)
			{
				_ToolTipText = _ToolTipTextLine1 + "ProcedureCall" + "\r\n" + ActinInstruction.ActionInstruction.Name + ArgumentListFormatter.GetFormattedArgumentList(PathProcedure.Instructions[InstructionIndex], null);
			}
			else
			{
				_ToolTipText = _ToolTipTextLine1 + ActinInstruction.InstructionTypeAsText + "\r\n" + ActinInstruction.ActionInstruction.Name + ArgumentListFormatter.GetFormattedArgumentList(PathProcedure.Instructions[InstructionIndex], null);
			}

			// Update GUI
			PathItemHelper.SelectActionItemImage(m_Item, ItemType);
			PathItemHelper.SelectCursorImage(lbCursorPP, (int)eCursorImage.Nothing);
			lbConnector.Image = AppSettings.GetPathItemImage("VerticalLine");

			// Ranslate the name of the sync instruction
			if ((ItemType & ((int)eType.SyncMoveOff | (int)eType.SyncMoveOn | (int)eType.WaitSyncTask)) != 0)
			{
				SyncMoveData.SyncIdentName = ActinInstruction.GetArgumentValueByArgName("SyncID");
				PpBrowser Browser = MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser;
				m_SyncLabel.Text = Browser.SyncIdentLabelList.LabelText(_RsData.ControllerIndex, SyncMoveData.SyncIdentName);
				// SyncMoveOn is only ever set to true here; other sync kinds leave the current
				// value as it is.
				if (ItemType == (int)eType.SyncMoveOn)
				{
					SyncMoveData.SyncMoveOn = true;
				}
				m_SyncLabel.Visible = true;
				// The connector shows only for sync items inside a process section; all other
				// action items hide it.
				if (IsProcessSection)
				{
					lbConnector.Visible = true;
				}
				else
				{
					lbConnector.Visible = false;
				}
			}
			else
			{
				m_SyncLabel.Visible = false;
				lbConnector.Visible = false;
			}
			pvSetObjectsBackColor();
		}

		/// <summary>
		/// Refreshes a motion item with its current circle and via flags, for example after an
		/// index shift or new sync data.
		/// </summary>
		public void UpdateMotionItem()
		{
			UpdateMotionItem(IsCircTarget, _IsViaTarget);
		}

		/// <summary>
		/// Rereads the move instruction at InstructionIndex and refreshes the icon, connector
		/// image, tooltip and sync data. The held LgTarget or JointTarget is replaced only when the
		/// instruction now names a different point and that point is valid; otherwise the existing
		/// object is kept.
		/// </summary>
		public void UpdateMotionItem(bool IsCircTarget, bool IsViaTarget)
		{
			m_SyncLabel.Visible = false;
			// Cleared first so that a value left from an earlier target does not remain when the
			// condition below fails.
			SyncMoveData.UfMechUnitName = string.Empty;
			RsTask Task = PathProcedure.Parent as RsTask;
			RsMoveInstruction MoveInstruction = PathProcedure.Instructions[InstructionIndex] as RsMoveInstruction;
			LgMoveInstruction Instruction = new LgMoveInstruction(MoveInstruction);
			SyncMoveData.IdentNo = Instruction.IdentNo;
			_IsCircTarget = IsCircTarget;
			_IsViaTarget = IsViaTarget;
			if ((ItemType & (int)eType.Target) != 0)
			{
				if (_IsCircTarget)
				{
					if (LgTarget.Target.RobTarget.Name != Instruction.CircPointName && Instruction.CirclePointValid())
					{
						LgTarget = new LgTarget(Instruction.CircPoint);
					}
				}
				else if (_IsViaTarget)
				{
					if (LgTarget.Target.RobTarget.Name != Instruction.ViaPointName && Instruction.ViaPointValid())
					{
						LgTarget = new LgTarget(Instruction.ViaPoint);
					}
				}
				else
				{
					if (LgTarget.Target.RobTarget.Name != Instruction.ToPointName && Instruction.ToPointValid)
					{
						LgTarget = new LgTarget(Instruction.ToPoint);
					}
				}
				// Approach and departure targets get their own connector image; every other target
				// type gets the "Nothing" image.
				int TargetType = LgTarget.InstructionType;
				MotionType = pvGetMotionType(Task, MoveInstruction);
				_IsProcessSection = LgTarget.IsProcessSection;
				PathItemHelper.SelectTargetItemImage(m_Item, lbConnector, LgTarget.Target, LgTarget.InstructionType, MotionType, _IsCircTarget, _IsViaTarget);
				if (TargetType == (int)LgTarget.InstructionTypes.Approach)
				{
					// Approach
					lbConnector.Image = AppSettings.GetPathItemImage("ConnectApp");
				}
				else if (TargetType == (int)LgTarget.InstructionTypes.Departure)
				{
					// Departure
					lbConnector.Image = AppSettings.GetPathItemImage("ConnectDep");
				}
				else
				{
					lbConnector.Image = AppSettings.GetPathItemImage("Nothing");
				}
				_ToolTipText = _ToolTipTextLine1 + " " + LgTarget.InstructionTypeAsText + "\r\n" + MoveInstruction.Name + " " + ArgumentListFormatter.GetFormattedArgumentList(PathProcedure.Instructions[InstructionIndex], null);
				// A user-frame mechanical unit is recorded for sync only when the work object's
				// user frame is not programmed, the work object is not robot-held, and a unit name
				// is given.
				if (!LgTarget.Target.WorkObject.UserFrameProgrammed & !LgTarget.Target.WorkObject.RobotHold & LgTarget.Target.WorkObject.UserFrameMechanicalUnit.Length > 0)
				{
					SyncMoveData.UfMechUnitName = LgTarget.Target.WorkObject.UserFrameMechanicalUnit;
				}
			}
			else
			{
				// Joint targets are always shown as Air motion with the MoveAbsJ_G image and no
				// connector.
				MotionType = (int)MotionTypes.Air;
				if (_IsViaTarget)
				{
					if (JointTarget.Name != Instruction.ViaPointName && Instruction.ViaPointValid())
					{
						JointTarget = Instruction.ViaJointTarget;
					}
				}
				else
				{
					if (JointTarget.Name != Instruction.JointPosName && Instruction.JointTargetValid)
					{
						JointTarget = Instruction.JointTarget;
					}
				}
				m_Item.Image = AppSettings.GetPathItemImage("MoveAbsJ_G");
				lbConnector.Visible = false;
				_ToolTipText = _ToolTipTextLine1 + " Air " + "\r\n" + MoveInstruction.Name + " " + ArgumentListFormatter.GetFormattedArgumentList(PathProcedure.Instructions[InstructionIndex], null);
			}
			PathItemHelper.SelectCursorImage(lbCursorPP, (int)eCursorImage.Nothing);
			pvSetObjectsBackColor();
		}

		/// <summary>
		/// Adds the sync label and makes every child label transparent, so the item background set
		/// in pvSetObjectsBackColor shows through. Tooltips wait 1000 ms before showing.
		/// </summary>
		private void BuildControls()
		{
			m_SyncLabel = new VLabel();
			Controls.Add(m_SyncLabel);

			m_Item.BackColor = Color.Transparent;
			m_SyncLabel.BackColor = Color.Transparent;
			lbCursorPP.BackColor = Color.Transparent;
			lbConnector.BackColor = Color.Transparent;

			m_SyncLabel.Visible = false;
			m_SyncLabel.BorderStyle = BorderStyle.FixedSingle;
			m_SyncLabel.Text = "";

			_ViewIsActive = false;
			m_ItemToolTip.AutomaticDelay = 1000;
		}

		/// <summary>
		/// Subscribes the mouse handlers that fit ItemType. Path starts react only on the
		/// connector. Action and motion items also react on the icon and on the control itself;
		/// action items also catch right-button presses on the sync label. Only Target items listen
		/// to LgTarget.Modified so the icon follows edits.
		/// </summary>
		private void ActivateEvents()
		{
			if ((ItemType & (int)eType.PathDivider) != 0)
			{
				// Path
				lbConnector.Click += lbConnector_Click;
				lbConnector.MouseDown += StoreRightClick;
				lbConnector.MouseUp += Connector_MouseUp;
			}
			else if (ItemType > (int)eType.PathDivider)
			{
				// Action instruction
				m_Item.Click += m_Item_Click;
				m_Item.MouseDown += StoreRightClick;
				m_Item.MouseUp += m_Item_MouseUp;
				m_Item.DoubleClick += m_Item_DoubleClick;
				Click += PathItem_Click;
				MouseDown += StoreRightClick;
				MouseUp += PathItem_MouseUp;
				lbConnector.Click += lbConnector_Click;
				lbConnector.MouseDown += StoreRightClick;
				lbConnector.MouseUp += Connector_MouseUp;
				m_SyncLabel.MouseDown += StoreRightClick;
			}
			else
			{
				// Motion instructions
				m_Item.Click += m_Item_Click;
				m_Item.MouseDown += StoreRightClick;
				m_Item.MouseUp += m_Item_MouseUp;
				m_Item.DoubleClick += m_Item_DoubleClick;
				Click += PathItem_Click;
				MouseDown += StoreRightClick;
				MouseUp += PathItem_MouseUp;
				lbConnector.Click += lbConnector_Click;
				lbConnector.MouseDown += StoreRightClick;
				lbConnector.MouseUp += Connector_MouseUp;
				if ((ItemType & (int)eType.Target) != 0)
				{
					LgTarget.Modified += LgTarget_Modified;
				}
			}
		}

		/// <summary>
		/// Removes every handler whatever the type; removing a handler that was never added does
		/// nothing in C#. LgTarget.Modified can be unhooked only while LgTarget is still set, which
		/// is why pvResetData calls this before clearing LgTarget.
		/// </summary>
		private void DeactivateEvents()
		{
			lbConnector.Click -= lbConnector_Click;
			lbConnector.MouseDown -= StoreRightClick;
			lbConnector.MouseUp -= Connector_MouseUp;

			m_Item.Click -= m_Item_Click;
			m_Item.MouseDown -= StoreRightClick;
			m_Item.MouseUp -= m_Item_MouseUp;
			m_Item.DoubleClick -= m_Item_DoubleClick;
			Click -= PathItem_Click;
			MouseDown -= StoreRightClick;
			MouseUp -= PathItem_MouseUp;
			m_SyncLabel.MouseDown -= StoreRightClick;
			if ((ItemType & (int)eType.Target) != 0)
			{
				if ((LgTarget != null))
				{
					LgTarget.Modified -= LgTarget_Modified;
				}
			}
		}

		/// <summary>
		/// Drops the references to program objects before disposing the designer components.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				PathProcedure = null;
				LgTarget = null;
				JointTarget = null;
				SyncMoveData = null;
				_RsData = null;
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			lbCursorPP = new Label();
			m_Item = new Label();
			lbConnector = new Label();
			m_ItemToolTip = new ToolTip(components);
			SuspendLayout();
			// 
			// lbCursorPP
			// 
			lbCursorPP.BackColor = SystemColors.Window;
			lbCursorPP.Location = new Point(8, 0);
			lbCursorPP.Name = "lbCursorPP";
			lbCursorPP.Size = new Size(16, 16);
			lbCursorPP.TabIndex = 0;
			// 
			// m_Item
			// 
			m_Item.BackColor = SystemColors.Window;
			m_Item.Location = new Point(0, 16);
			m_Item.Name = "m_Item";
			m_Item.Size = new Size(24, 16);
			m_Item.TabIndex = 1;
			// 
			// lbConnector
			// 
			lbConnector.BackColor = SystemColors.Window;
			lbConnector.Location = new Point(-3, 32);
			lbConnector.Name = "lbConnector";
			lbConnector.Size = new Size(24, 16);
			lbConnector.TabIndex = 2;
			// 
			// PathItem
			// 
			Controls.Add(lbConnector);
			Controls.Add(m_Item);
			Controls.Add(lbCursorPP);
			Name = "PathItem";
			Size = new Size(29, 91);
			ResumeLayout(false);
		}

		public string ToolTipText
		{
			get { return _ToolTipText; }
		}

		/// <summary>
		/// One-based label for the item. For example, Index 2 with InstructionIndex 4 gives
		/// "[3:5]", while a path start with Index 0 gives "[1]".
		/// </summary>
		public string ItemId
		{
			get
			{
				int ix = Index + 1;
				if (ItemType == (int)eType.PathDivider)
				{
					return "[" + ix.ToString() + "]";
				}
				else
				{
					int iy = InstructionIndex + 1;
					return "[" + ix.ToString() + ":" + iy.ToString() + "]";
				}
			}
		}

		public void PositionControls()
		{
			pvLocateControls();
		}

		/// <summary>
		/// Only Cartesian targets are changed. The offset is applied against the nominal stick-out
		/// taken from the instruction's tool geometry.
		/// </summary>
		public void SetOffsetFromStickOut(Vector3 OffsetStickOut)
		{
			if (HasTarget)
			{
				LgPpTool MechTool = new LgPpTool(Tool);
				ProcessPacToolGeometryProperties ToolProps = MechTool.Properties;
				LgTarget.SetOffsetFromStickOut(OffsetStickOut, ToolProps.NominalStickOut);
			}
		}

		/// <summary>
		/// Returns false without changing anything when no active mechanical units have been
		/// assigned.
		/// </summary>
		public bool SetMechanicalUnitActivationMode()
		{
			if ((ActiveMechUnits != null))
			{
				LgTask lgTask = new LgTask(_RsData);
				return lgTask.SetMechanicalUnitActivationMode(ActiveMechUnits);
			}
			return false;
		}

		/// <summary>
		/// The jump goes ahead only after the mechanical unit activation mode has been set.
		/// </summary>
		public bool JumpTo(bool MoveExtAxesOnly)
		{
			if (SetMechanicalUnitActivationMode())
			{
				return JumpToHelper.JumpToItem(this, MoveExtAxesOnly);
			}
			return false;
		}

		/// <summary>
		/// Any exception while reading the parent, including a NullReferenceException from a null
		/// PathProcedure, counts as invalid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				try
				{
					if ((PathProcedure.Parent != null))
						return true;
					else
						return false;
				}
				catch (Exception ex)
				{
					return false;
				}
			}
		}

		public bool IsViaTarget
		{
			get { return (ItemType & (int)eType.Target) != 0 && _IsViaTarget; }
		}

		public bool IsViaJointPos
		{
			get { return (ItemType & (int)eType.JointTarget) != 0 && _IsViaTarget; }
		}

		public bool IsCircTarget
		{
			get { return (ItemType & (int)eType.Target) != 0 && _IsCircTarget; }
		}

		/// <summary>
		/// The switch compares exact values, so action items return only the ItemId. Targets add
		/// the robtarget name, joint targets the joint target name, and path starts the procedure
		/// name, each after two spaces.
		/// </summary>
		public string ItemName
		{
			get
			{
				string Txt = ItemId;
				switch (ItemType)
				{
					case (int)eType.Target:
						Txt += "  " + LgTarget.Target.RobTarget.Name;
						break;
					case (int)eType.JointTarget:
						Txt += "  " + JointTarget.Name;
						break;
					case (int)eType.PathDivider:
						Txt += "  " + PathProcedure.Name;
						break;
				}

				return Txt;
			}
		}

		public bool IsApproachOrDepart
		{
			get
			{
				int _ItemType = ItemType;
				return (_ItemType == (int)eType.Target && LgTarget.IsApproachDepart);
			}
		}

		/// <summary>
		/// Path starts and joint targets are never process sections. Target items ask LgTarget, and
		/// action items return the value stored through the setter.
		/// </summary>
		public bool IsProcessSection
		{
			get
			{
				switch (ItemType)
				{
					case (int)eType.Target:
						return LgTarget.IsProcessSection;
					case (int)eType.JointTarget:
						return false;
					case (int)eType.PathDivider:
						return false;
					default:
						return _IsProcessSection;
				}
			}
			set
			{
				// Only action items accept the value; they are rebuilt and laid out again, because
				// connector visibility and row positions depend on it.
				if (ItemType > (int)eType.PathDivider)
				{
					_IsProcessSection = value;
					UpdateActionItem();
					pvLocateControls();
				}
			}
		}

		/// <summary>
		/// True when either a Cartesian or a joint target is held, which is only after the motion
		/// Init overload.
		/// </summary>
		public bool IsMotionInst
		{
			get
			{
				if (LgTarget != null)
				{
					return true;
				}
				if (JointTarget != null)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Joint targets get their configuration from the task's mechanism through LgMech. An empty
		/// RobotConfiguration is returned when there is no mechanism or no target.
		/// </summary>
		public RobotConfiguration GetConfigSetting
		{
			get
			{
				if ((LgTarget != null))
				{
					return LgTarget.ConfigSetting;
				}
				else if ((JointTarget != null))
				{
					LgTask MechTask = new LgTask(_RsData);
					Mechanism myMech = MechTask.Task.Mechanism;
					if ((myMech != null))
					{
						LgMech lgMech = new LgMech(myMech);
						return lgMech.GetConfigSetting(JointTarget);
					}
					return new RobotConfiguration();
				}
				else
				{
					return new RobotConfiguration();
				}
			}
		}

		/// <summary>
		/// Only Cartesian targets are changed. When the configuration data yields no joint values,
		/// the mechanism's current joint values are used instead, so JointValues is never left
		/// empty here.
		/// </summary>
		public void SetConfiguration(ConfigurationData ConfigData, RobotConfiguration ConfigSetting, ConfigurationStatus ConfigurationStatus)
		{
			if (HasTarget)
			{
				JointValues = ConfigData.GetJointValues();
				if (JointValues.Length == 0)
				{
					LgTask MechTask = new LgTask(_RsData);
					JointValues = MechTask.Task.Mechanism.GetJointValues();
				}
				LgTarget.SetConfiguration(ConfigData, ConfigSetting, ConfigurationStatus);
			}
		}

		public ConfigurationStatus ConfigurationStatus
		{
			get
			{
				if ((LgTarget != null))
				{
					return LgTarget.Target.RobTarget.ConfigurationStatus;
				}
				else if ((JointTarget != null))
				{
					return ConfigurationStatus.Joints;
				}
				else
				{
					return ConfigurationStatus.None;
				}
			}
		}

		/// <summary>
		/// Compares this item's six joint values with the previous item's against the limit L from
		/// the MoveTo settings. Axis pairs 1+4, 1+6, 3+4 and 3+6 are tested first against 2L, and
		/// the first pair that fails sets the message. Example: L=90, axis 1 moves 100 and axis 4
		/// moves 90; 190 &gt; 180, so the message names axes 1 and 4. Otherwise the first single
		/// axis moving more than L is named. Arrays of any other length than six give false.
		/// </summary>
		public bool ShowConfigurationWarning(double[] JointValueLastItem, out string WarningText)
		{
			bool result = false;
			WarningText = string.Empty;
			if ((JointValueLastItem.Length == 6 && JointValues.Length == 6))
			{
				double dMove14 = System.Math.Abs(JointValues[0] - JointValueLastItem[0]);
				double dMove36 = System.Math.Abs(JointValues[2] - JointValueLastItem[2]);
				double dMove44 = System.Math.Abs(JointValues[3] - JointValueLastItem[3]);
				double dMove66 = System.Math.Abs(JointValues[5] - JointValueLastItem[5]);

				// The axis are coupled, means axis 4 (wrist) moves when axis 6 (the spindle) is rotated.
				if ((dMove14 + dMove44 > 2 * AppSettings.Global.MoveToSettings.LimitConfigCheck))
				{
					WarningText = ItemName + ":  Possible configuration problem with axis: 1 and 4 during move";
					return true;
				}
				if ((dMove14 + dMove66 > 2 * AppSettings.Global.MoveToSettings.LimitConfigCheck))
				{
					WarningText = ItemName + ":  Possible configuration problem with axis: 1 and 6 during move";
					return true;
				}
				if ((dMove36 + dMove44 > 2 * AppSettings.Global.MoveToSettings.LimitConfigCheck))
				{
					WarningText = ItemName + ":  Possible configuration problem with axis: 3 and 4 during move";
					return true;
				}
				if ((dMove36 + dMove66 > 2 * AppSettings.Global.MoveToSettings.LimitConfigCheck))
				{
					WarningText = ItemName + ":  Possible configuration problem with axis: 3 and 6 during move";
					return true;
				}

				for (int i = 0; i < JointValues.Length; i++)
				{
					if (System.Math.Abs(JointValues[i] - JointValueLastItem[i]) > AppSettings.Global.MoveToSettings.LimitConfigCheck)
					{
						int IndexAxis = i + 1;
						WarningText = ItemName + ":  Possible configuration problem with axis: " + IndexAxis + " during move";
						result = true;
						break;
					}
				}
			}
			return result;
		}

		public bool HasTarget
		{
			get
			{
				if ((LgTarget != null))
				{
					return true;
				}
				return false;
			}
		}

		public bool HasJointTarget
		{
			get
			{
				if ((JointTarget != null))
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Whether the view is in active (online) mode; this changes the background colors and
		/// which menu or edit events the clicks raise.
		/// </summary>
		public bool IsActive
		{
			get { return _ViewIsActive; }
			set
			{
				_ViewIsActive = value;
				pvSetObjectsBackColor();
			}
		}

		public bool Selected
		{
			get { return _Selected; }
			set
			{
				_Selected = value;
				pvSetObjectsBackColor();
			}
		}

		/// <summary>
		/// Cartesian items report LgTarget's type and joint items report Joint. Path starts and
		/// action items fall back to Target.
		/// </summary>
		public int InstructionType
		{
			get
			{
				if (HasTarget)
				{
					return LgTarget.InstructionType;
				}
				else if (HasJointTarget)
				{
					return (int)LgTarget.InstructionTypes.Joint;
				}

				return (int)LgTarget.InstructionTypes.Target;
			}
		}

		public bool Marked
		{
			get { return _Marked; }
			set
			{
				_Marked = value;
				pvSetObjectsBackColor();
			}
		}

		/// <summary>
		/// Both mark properties treat lbCursorPP.Tag as the current eCursorImage mask, cast to int.
		/// Example: with Tag 1 (cursor), setting this true selects mask 3 and raises ImageChanged;
		/// setting it false again selects 3 &amp; 1 = 1 without an event.
		/// </summary>
		public bool ShowProgPointer
		{
			get
			{
				if (((int)lbCursorPP.Tag & (int)eCursorImage.PP) != 0)
				{
					return true;
				}
				return false;
			}
			set
			{
				if (value)
				{
					if (((int)lbCursorPP.Tag & (int)eCursorImage.PP) == 0)
					{
						PathItemHelper.SelectCursorImage(lbCursorPP, ((int)lbCursorPP.Tag & (int)eCursorImage.Cursor) | (int)eCursorImage.PP);
						PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemImageChanged);
						if (ImageChanged != null)
						{
							ImageChanged(this, myEvent);
						}
					}
				}
				else
				{
					PathItemHelper.SelectCursorImage(lbCursorPP, (int)lbCursorPP.Tag & (int)eCursorImage.Cursor);
				}
			}
		}

		/// <summary>
		/// Mirrors ShowProgPointer for the cursor bit and keeps the PP bit. Turning it on raises
		/// ImageChanged with the ItemToCursorPos kind.
		/// </summary>
		public bool ShowCursor
		{
			get
			{
				if (((int)lbCursorPP.Tag & (int)eCursorImage.Cursor) != 0)
				{
					return true;
				}
				return false;
			}
			set
			{
				if (value)
				{
					if (((int)lbCursorPP.Tag & (int)eCursorImage.Cursor) == 0)
					{
						PathItemHelper.SelectCursorImage(lbCursorPP, ((int)lbCursorPP.Tag & (int)eCursorImage.PP | (int)eCursorImage.Cursor));
						PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemToCursorPos);
						if (ImageChanged != null)
						{
							ImageChanged(this, myEvent);
						}
					}
				}
				else
				{
					PathItemHelper.SelectCursorImage(lbCursorPP, (int)lbCursorPP.Tag & (int)eCursorImage.PP);
				}
			}
		}

		/// <summary>
		/// Reads the tool from the move instruction at InstructionIndex again on every call.
		/// </summary>
		public RsToolData Tool
		{
			get
			{
				LgMoveInstruction Instruction = new LgMoveInstruction(PathProcedure.Instructions[InstructionIndex] as RsMoveInstruction);
				return Instruction.ToolData;
			}
		}

		public void UpdateSyncData(PpSyncMoveData SyncMoveData)
		{
			this.SyncMoveData = SyncMoveData.Copy();
			if (IsMotionInst)
			{
				UpdateMotionItem(IsCircTarget, _IsViaTarget);
			}
		}

		/// <summary>
		/// Shifts the index by one so the item points at the same instruction after the procedure's
		/// list changes; motion items then reread their data from the new position.
		/// </summary>
		public void IncrementInstructionIndex()
		{
			InstructionIndex += 1;
			if (IsMotionInst)
			{
				UpdateMotionItem(IsCircTarget, _IsViaTarget);
			}
		}

		public void DecrementInstructionIndex()
		{
			InstructionIndex -= 1;
			if (IsMotionInst)
			{
				UpdateMotionItem(IsCircTarget, _IsViaTarget);
			}
		}

		/// <summary>
		/// The three template queries return false for anything that is not a motion item, and
		/// otherwise reread the move instruction.
		/// </summary>
		public bool HasJointProcTemplate
		{
			get
			{
				if (!IsMotionInst)
				{
					return false;
				}
				LgMoveInstruction Instruction = new LgMoveInstruction(PathProcedure.Instructions[InstructionIndex] as RsMoveInstruction);
				return Instruction.HasJointProcTemplate;
			}
		}

		public bool HasLinearProcTemplate
		{
			get
			{
				if (!IsMotionInst)
				{
					return false;
				}
				LgMoveInstruction Instruction = new LgMoveInstruction(PathProcedure.Instructions[InstructionIndex] as RsMoveInstruction);
				return Instruction.HasLinearProcTemplate;
			}
		}

		public bool HasCircularProcTemplate
		{
			get
			{
				if (!IsMotionInst)
				{
					return false;
				}
				LgMoveInstruction Instruction = new LgMoveInstruction(PathProcedure.Instructions[InstructionIndex] as RsMoveInstruction);
				return Instruction.HasCircularProcTemplate;
			}
		}

		public LgMoveInstruction GetLgMoveInstruction
		{
			get
			{
				if (IsMotionInst)
				{
					return new LgMoveInstruction(PathProcedure.Instructions[InstructionIndex] as RsMoveInstruction);
				}
				return null;
			}
		}

		/// <summary>
		/// Click is also raised for the right button, so the shared right-button flag stored on
		/// MouseDown is checked to ignore those clicks. Clicks on the control area only select
		/// while the view is inactive.
		/// </summary>
		private void PathItem_Click(object sender, EventArgs e)
		{
			if ((_ViewIsActive == false && !PathView.MouseButtenRightPressed))
			{
				PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemClick);
				if (ItemClick != null)
					ItemClick(this, myEvent);
			}
		}

		private void m_Item_DoubleClick(object sender, EventArgs e)
		{
			if (PathView.MouseButtenRightPressed == false)
			{
				// The double click is passed on with the ItemImageChanged kind.
				PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemImageChanged);
				if (ItemDoubleClick != null)
					ItemDoubleClick(this, myEvent);
			}
		}

		/// <summary>
		/// In an inactive view a left click raises ItemClick. In an active view Shift sends
		/// EditMoveFrom and Ctrl sends EditMoveTo; other clicks select the item.
		/// </summary>
		private void m_Item_Click(object sender, EventArgs e)
		{
			if (_ViewIsActive == false)
			{
				if (!PathView.MouseButtenRightPressed)
				{
					PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemClick);
					if (ItemClick != null)
						ItemClick(this, myEvent);
				}
			}
			else
			{
				if ((ModifierKeys & Keys.Shift) != 0)
				{
					PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.EditMoveFrom);
					if (ItemClick != null)
						ItemClick(this, myEvent);
				}
				else if ((ModifierKeys & Keys.Control) != 0)
				{
					PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.EditMoveTo);
					if (ItemClick != null)
						ItemClick(this, myEvent);
				}
				else if (PathView.MouseButtenRightPressed == false || _Marked == false & _Selected == false)
				{
					pvCheckIfValid();
					PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.PathItemSelect);
					if (ItemClick != null)
						ItemClick(this, myEvent);
				}
			}
		}

		/// <summary>
		/// Runs on every MouseDown and overwrites the flag shared through PathView, so the Click
		/// that follows knows which button was pressed.
		/// </summary>
		private void StoreRightClick(object sender, MouseEventArgs e)
		{
			if ((e.Button == MouseButtons.Right))
			{
				PathView.MouseButtenRightPressed = true;
			}
			else
			{
				PathView.MouseButtenRightPressed = false;
			}
		}

		private void PathItem_MouseUp(object sender, MouseEventArgs e)
		{
			// Change to offline properties
			if (_ViewIsActive == false && e.Button == MouseButtons.Right)
			{
				// Mouse coordinates are relative to this control; adding Left and Top turns them
				// into the parent's coordinates for the menu position.
				Point Pt = new Point(e.X + Left, e.Y + Top);
				PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemsOfflineMenuPopUp, Pt);
				if (ItemClick != null)
					ItemClick(this, myEvent);
			}
		}

		private void m_Item_MouseUp(object sender, MouseEventArgs e)
		{
			if ((e.Button == MouseButtons.Right))
			{
				// The icon's own offset is added as well, so the menu opens where the click landed
				// in the parent.
				Point Pt = new Point(e.X + m_Item.Left + Left, e.Y + m_Item.Top + Top);
				if (_ViewIsActive == true)
				{
					PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemsOnlineMenuPopUp, Pt);
					if (ItemClick != null)
						ItemClick(this, myEvent);
				}
				else
				{
					PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemsOfflineMenuPopUp, Pt);
					if (ItemClick != null)
						ItemClick(this, myEvent);
				}
			}
		}

		/// <summary>
		/// With the right button, an active view offers the edit menu for a selected Target item
		/// and the online menu for a path start; other items in an active view raise nothing. An
		/// inactive view always offers the offline menu.
		/// </summary>
		private void Connector_MouseUp(object sender, MouseEventArgs e)
		{
			if ((e.Button == MouseButtons.Right))
			{
				if (_ViewIsActive == true)
				{
					if ((ItemType == (int)eType.Target & _Selected))
					{
						Point Pt = new Point(e.X + lbConnector.Left + Left, e.Y + lbConnector.Top + Top);
						PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.EditMenuPopUp, Pt);
						if (ItemClick != null)
							ItemClick(this, myEvent);
					}
					else if (ItemType == (int)eType.PathDivider)
					{
						Point Pt = new Point(e.X + lbConnector.Left + Left, e.Y + lbConnector.Top + Top);
						PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemsOnlineMenuPopUp, Pt);
						if (ItemClick != null)
							ItemClick(this, myEvent);
					}
				}
				else
				{
					Point Pt = new Point(e.X + lbConnector.Left + Left, e.Y + lbConnector.Top + Top);
					PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemsOfflineMenuPopUp, Pt);
					if (ItemClick != null)
						ItemClick(this, myEvent);
				}
			}
		}

		/// <summary>
		/// One click can raise two events in order: an ItemClick for left clicks, then
		/// ItemShowAsGeomTarget when the view is active and the item is a Target or a path start.
		/// </summary>
		private void lbConnector_Click(object sender, EventArgs e)
		{
			if ((PathView.MouseButtenRightPressed == false))
			{
				PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemClick);
				if (ItemClick != null)
					ItemClick(this, myEvent);
			}
			if (_ViewIsActive && (ItemType & ((int)eType.Target | (int)eType.PathDivider)) != 0)
			{
				PathItemEventData myEvent = new PathItemEventData(Index, ItemType, PathItemEventData.ePathItemEvent.ItemShowAsGeomTarget);
				if (ItemClick != null)
					ItemClick(this, myEvent);
			}
		}

		/// <summary>
		/// Refreshes the icon when the target changes, using the motion type and flags cached at
		/// the last update.
		/// </summary>
		private void LgTarget_Modified(object r, EventArgs e)
		{
			PathItemHelper.SelectTargetItemImage(m_Item, lbConnector, LgTarget.Target, LgTarget.InstructionType, MotionType, _IsCircTarget, _IsViaTarget);
		}

		/// <summary>
		/// Looks the instruction name up among the task's instruction descriptions; names without a
		/// move description count as Other.
		/// </summary>
		private int pvGetMotionType(RsTask Task, RsMoveInstruction Instruction)
		{
			RsMoveInstructionDescription MoidDesc = Task.InstructionDescriptions[Instruction.Name] as RsMoveInstructionDescription;
			if ((MoidDesc != null))
			{
				return (int)MoidDesc.MotionType;
			}
			else
			{
				return (int)MotionTypes.Other;
			}
		}

		/// <summary>
		/// Reapplies the background colors and the tooltip; every state setter and Update method
		/// ends here. Priority: selected in an inactive view gives LightBlue, selected in an active
		/// view gives Cyan, marked gives LightBlue, otherwise transparent. Path starts color the
		/// connector, all other items the icon.
		/// </summary>
		private void pvSetObjectsBackColor()
		{
			// All tooltips are removed first, then set again with the current text on whichever
			// label is visible in front.
			m_ItemToolTip.RemoveAll();

			if (_ViewIsActive)
			{
				BackColor = AppSettings.ActiveBackColor;
			}
			else
			{
				BackColor = AppSettings.NotActiveBackColor;
			}

			if (ItemType == (int)eType.PathDivider)
			{
				if (_Selected && _ViewIsActive == false)
				{
					lbConnector.BackColor = Color.LightBlue;
				}
				else if (_Selected)
				{
					lbConnector.BackColor = Color.Cyan;
				}
				else if (_Marked)
				{
					lbConnector.BackColor = Color.LightBlue;
				}
				else
				{
					lbConnector.BackColor = Color.Transparent;
				}
				m_ItemToolTip.SetToolTip(lbConnector, _ToolTipText);
				lbConnector.BringToFront();
			}
			else
			{
				if (_Selected && _ViewIsActive == false)
				{
					m_Item.BackColor = Color.LightBlue;
				}
				else if (_Selected)
				{
					m_Item.BackColor = Color.Cyan;
				}
				else if (_Marked)
				{
					m_Item.BackColor = Color.LightBlue;
				}
				else
				{
					m_Item.BackColor = Color.Transparent;
				}
				m_ItemToolTip.SetToolTip(m_Item, _ToolTipText);
				m_Item.BringToFront();
			}
		}

		/// <summary>
		/// Only logs an error when the target has lost its parent; the caller still raises the
		/// select event afterwards.
		/// </summary>
		private void pvCheckIfValid()
		{
			if ((ItemType & (int)eType.Target) > 0)
			{
				if (LgTarget.Target.Parent == null)
				{
					MainClass.OutputLog(LogMessageSeverity.Error, "PathItem: " + Index, "is invalid.");
					return;
				}
			}
			else if ((ItemType & (int)eType.JointTarget) > 0)
			{
				if (JointTarget.Parent == null)
				{
					MainClass.OutputLog(LogMessageSeverity.Error, "PathItem: " + Index, "is invalid.");
					return;
				}
			}
		}

		/// <summary>
		/// The control is 24x48 in three 16-pixel rows. A path start stretches the connector over
		/// the whole area. Otherwise the sync label sits on row 0. A process section puts the
		/// cursor on row 1 and the icon on row 2; any other item puts the cursor on row 0 and the
		/// icon on row 1.
		/// </summary>
		private void pvLocateControls()
		{
			Size = new Size(_ItemWidth, 48);
			if (ItemType == (int)eType.PathDivider)
			{
				lbConnector.Size = Size;
				lbConnector.Location = new Point(0, 0);
			}
			else
			{
				m_Item.Size = new Size(_ItemWidth, 16);
				lbCursorPP.Size = new Size(_ItemWidth, 16);
				lbConnector.Size = new Size(_ItemWidth, 16);
				m_SyncLabel.Size = new Size(_ItemWidth, 16);
				m_SyncLabel.DisplayNormal = true;

				m_SyncLabel.Location = new Point(0, 0);
				if (IsProcessSection)
				{
					m_Item.Location = new Point(0, 32);
					lbCursorPP.Location = new Point(0, 16);
				}
				else
				{
					m_Item.Location = new Point(0, 16);
					lbCursorPP.Location = new Point(0, 0);
				}
				lbConnector.Location = new Point(0, pvGetConnectorPos());
			}
		}

		/// <summary>
		/// With sync text the connector takes row 1 at y=16. Otherwise it sits right below the
		/// icon: 16+16=32 normally, or 32+16=48 in a process section.
		/// </summary>
		private int pvGetConnectorPos()
		{
			if (m_SyncLabel.Text.Length > 0)
			{
				return 16;
			}
			return m_Item.Top + m_Item.Height;
		}

		/// <summary>
		/// Unhooking events must come before LgTarget is cleared. The index and motion type become
		/// -1 and the type becomes Any until Init sets them again.
		/// </summary>
		private void pvResetData()
		{
			DeactivateEvents();

			PathItemHelper.SelectCursorImage(lbCursorPP, (int)eCursorImage.Nothing);
			m_ItemToolTip.RemoveAll();

			_Selected = false;
			_Marked = false;
			RelatedIndex = -1;
			ItemType = (int)eType.Any;
			InstructionIndex = -1;
			MotionType = -1;
			LgTarget = null;
			JointTarget = null;
		}

		/// <summary>
		/// Tests a Cartesian target, so LgTarget must be set. For a robot-held tool the target's
		/// global pose is passed with the tool frame. Otherwise the tool's global frame is passed
		/// with the product user frame × object frame × robtarget frame. The first matrix is moved
		/// into the mechanism base frame through the inverted world pose before the mechanism's
		/// CanReach is asked.
		/// </summary>
		public bool CanReach()
		{
			RsTask Task = PathProcedure.Parent as RsTask;
			Mechanism mech = Task.Mechanism;
			Matrix4 MechWorld = mech.Transform.GlobalMatrix;
			Matrix4 WorldMech = MechWorld;
			WorldMech.InvertRigid();
			RsToolData MoveInstructionTool = Tool;
			Matrix4 Mt = default(Matrix4);
			Matrix4 Target = default(Matrix4);

			if ((MoveInstructionTool.RobotHold))
			{
				Mt = LgTarget.Target.Transform.GlobalMatrix;
				Target = MoveInstructionTool.Frame.Matrix;
			}
			else
			{
				Mt = MoveInstructionTool.Frame.GlobalMatrix;
				Target = LgTarget.Target.WorkObject.UserFrame.Matrix * LgTarget.Target.WorkObject.ObjectFrame.Matrix * LgTarget.Target.RobTarget.Frame.Matrix;
			}

			return mech.CanReach(WorldMech * Mt, Target);
		}

		#endregion

		#region "Properties"

		public PpSyncMoveData SyncMoveData;
		public bool PriorPath;
		public bool NextPath;
		/// <summary>
		/// Starts empty so the length checks in ShowConfigurationWarning give false until values
		/// are set.
		/// </summary>
		public double[] JointValues = new double[0];
		/// <summary>
		/// Zero-based position in the list; ItemId shows it plus one.
		/// </summary>
		public int Index;
		public int RelatedIndex;
		/// <summary>
		/// Holds an eType value as an int, Any after a reset.
		/// </summary>
		public int ItemType;
		/// <summary>
		/// Zero-based index into PathProcedure.Instructions; -1 after a reset and 0 for path
		/// starts.
		/// </summary>
		public int InstructionIndex;
		public int MotionType;
		public LgTarget LgTarget;
		public RsJointTarget JointTarget;
		public RsPathProcedure PathProcedure;
		public PpActiveMechUnits ActiveMechUnits;

		#endregion

	}
}
