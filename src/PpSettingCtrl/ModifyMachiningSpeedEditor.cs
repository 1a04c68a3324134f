/*
 * Shows six drop-down lists of speed data names for a machining surface solution or a single path
 * procedure. Each list is preselected with the speed the first path currently uses, and Apply
 * writes the chosen names back into every path. UpdateCtrl fills _paths and _selectTreeNode from
 * the selected tree node, and btnApply_Click later reads both, so it relies on UpdateCtrl having
 * found at least one path. Any selection change re-enables Apply, which the apply step disables.
 * All path edits go into one undo step that is rolled back and logged as failed if any path
 * throws.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
	#region

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using DRAVEVIO.Robotics.RobotStudio;
	using DRAVEVIO.Robotics.RobotStudio.Stations;
	using DRAVEVIO.Robotics.RSPP.Machining;
	using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

	#endregion

	/// <summary>
	///   The on setting modify.
	/// </summary>
	public class ModifyMachiningSpeedEditor : SettingEditor
	{
		#region Fields

		/// <summary>
		///   The selected path procedures.
		/// </summary>
		private List<RsPathProcedure> _paths;

		/// <summary>
		///   The _select tree node.
		/// </summary>
		private TreeNode _selectTreeNode;

		/// <summary>
		///   Required designer variable.
		/// </summary>
		private IContainer components;

		private Label _setViaSpeedLabel;

		/// <summary>
		/// Lists speed data names for process via moves; its text is written to every path as the
		/// ProcVia speed on Apply.
		/// </summary>
		private ComboBox _viaSpeedCtrl;

		/// <summary>
		/// Hidden by its designer settings; UpdateCtrl resets it to unchecked, and toggling it only
		/// re-enables Apply.
		/// </summary>
		private CheckBox _optimizeViaSpeedCtrl;

		private Button _btnClose;

		/// <summary>
		/// Disabled by each Apply and enabled again by UpdateCtrl or by any list or checkbox
		/// change, so a second Apply needs a new choice or a refresh.
		/// </summary>
		private Button _btnApply;

		/// <summary>
		/// Its text is written to every path as the Approach speed.
		/// </summary>
		private ComboBox _approachSpeedCtrl;

		private Label _setApproachSpeedLabel;

		private ComboBox _startSpeedCtrl;

		private Label _setStartSpeedLabel;

		private ComboBox _endSpeedCtrl;

		private Label _setEndSpeedLabel;

		/// <summary>
		/// One selection drives four instruction types on Apply: Air, Search, SingleProc and None;
		/// it is preselected from the first path's Air speed only.
		/// </summary>
		private ComboBox _otherSpeedCtrl;

		private Label _setOtherSpeedLabel;

		/// <summary>
		/// Its text is written to every path as the Depart speed.
		/// </summary>
		private ComboBox _departSpeedCtrl;

		private Label _setDepartSpeedLabel;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ModifyMachiningSpeedEditor"/> class.
		/// </summary>
		/// <param name="treeNode">
		///   The tree node.
		/// </param>
		public ModifyMachiningSpeedEditor(TreeNode treeNode)
		{
			// The designer controls must exist before UpdateCtrl sets their texts and items, so
			// this call has to come first.
			this.InitializeComponent();
			// Fills the panel for the given node at once, so _selectTreeNode is set before the
			// tool window reads Title.
			this.UpdateCtrl(treeNode);
		}

		#endregion

		#region Public Properties

		/// <summary>
		///   Get the title of control
		/// </summary>
		public override string Title
		{
			get
			{
				// Built from the resource title, a separator string and the selected node's text;
				// it reads _selectTreeNode, so it cannot be read before UpdateCtrl has set that
				// field.
				return ResManager.GetString("ModifySpeed_Title")
				       + ResManager.GetString("TEXT_COLON_BLANK") + this._selectTreeNode.Text;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		///   The show help.
		/// </summary>
		public override void ShowHelp()
		{
		}

		/// <summary>
		///  The ctrl closing edit
		/// </summary>
		public override void CtrlClosingEdit()
		{
		}

		/// <summary>
		/// Called when it is need to update the setting editor's settings by selecting a new <see cref="T:System.Windows.Forms.TreeNode"/> in the <see cref="T:DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl.PropertiesToolWindow"/>.
		/// </summary>
		/// <param name="tn">
		/// the selected tree node
		/// </param>
		public override void UpdateCtrl(TreeNode tn)
		{
			// Label and button texts are reloaded from resources on every call, replacing the
			// English defaults set by the designer.
			this._setApproachSpeedLabel.Text = ResManager.GetString("ModifySpeed_SetApproachSpeedLabel");
			this._setStartSpeedLabel.Text = ResManager.GetString("ModifySpeed_SetStartSpeedLabel");
			this._setViaSpeedLabel.Text = ResManager.GetString("ModifySpeed_SetViaSpeedLabel");

			this._setEndSpeedLabel.Text = ResManager.GetString("ModifySpeed_SetEndSpeedLabel");
			this._setDepartSpeedLabel.Text = ResManager.GetString("ModifySpeed_SetDepartSpeedLabel");
			this._setOtherSpeedLabel.Text = ResManager.GetString("ModifySpeed_SetAirSpeedLabel");
			this._optimizeViaSpeedCtrl.Text = ResManager.GetString("ModifySpeed_OptimizeViaSpeed");

			this._btnApply.Text = ResManager.GetString("BTN_APPLY");
			this._btnClose.Text = ResManager.GetString("BTN_CLOSE");

			// Stored before branching, so Title shows this node even when its type is unsupported
			// and the panel ends up disabled.
			this._selectTreeNode = tn;

			// Solution node: all path procedure calls of the surface solution are edited together.
			if (this._selectTreeNode.Tag is TreeViewNodeData.NodeMachiningSurfaceSolution)
			{
				TreeViewNodeData.NodeMachiningSurfaceSolution nodeTag =
					this._selectTreeNode.Tag as TreeViewNodeData.NodeMachiningSurfaceSolution;

				// Create speed drop down list
				var selectComboBox = new ComboBox { Sorted = true, DropDownStyle = ComboBoxStyle.DropDownList };
				LgTask lgTask = new LgTask(nodeTag.LgSurfaceSolutionProc.Task);

				// Keys are lowercased names and values keep the first spelling seen, so names that
				// differ only in case collapse: given "v100" then "V100", only "v100" is listed.
				var speeds = new Hashtable();
				// Candidate names are all speeddata declared in the task that owns the solution.
				string[] dataNames = Helper.GetDataNamesByDataType(lgTask.Task, "speeddata");

				if (dataNames.Length > 0)
				{
					for (int i = 0; i < dataNames.Length; ++i)
					{
						if (!speeds.ContainsKey(dataNames[i].ToLower()))
						{
							speeds.Add(dataNames[i].ToLower(), dataNames[i]);
						}
					}
				}

				// Hashtable order is not defined, but selectComboBox is Sorted, so its Items end
				// up in sorted order and the six lists copy that order.
				IDictionaryEnumerator myEnumerator = speeds.GetEnumerator();
				while (myEnumerator.MoveNext())
				{
					selectComboBox.Items.Add((string)myEnumerator.Value);
				}

				// Get the selected path procedures
				this._paths = nodeTag.LgSurfaceSolutionProc.GetAllPathProcCalls();
				// A null or empty result means the solution has no paths; the else branch then
				// disables the panel.
				if (this._paths != null && this._paths.Count > 0)
				{
					// Get some reference settings from first selected path procedure
					LgPath path = new LgPath(this._paths[0]);

					// Never changed, so the checkbox is always unchecked after loading.
					bool optimizeViaSpeed = false;

					// Only the first path is read; other paths may use different speeds, yet Apply
					// overwrites them all with these selections.
					string sApproachSpeed = path.GetSpeed(LgTarget.e_InstructionType.Approach);
					string sStartSpeed = path.GetSpeed(LgTarget.e_InstructionType.ProcStart);
					string sViaSpeed = path.GetSpeed(LgTarget.e_InstructionType.ProcVia);

					string sEndSpeed = path.GetSpeed(LgTarget.e_InstructionType.ProcEnd);
					string sDepartSpeed = path.GetSpeed(LgTarget.e_InstructionType.Depart);
					// The Air speed seeds the other list, although Apply writes that list to more
					// instruction types.
					string sOtherSpeed = path.GetSpeed(LgTarget.e_InstructionType.Air);

					// Apporach speed
					this._approachSpeedCtrl.Items.Clear();
					// Each list is cleared and refilled from the shared sorted list, so repeated
					// UpdateCtrl calls do not pile up items.
					for (var i = 0; i < selectComboBox.Items.Count; ++i)
					{
						this._approachSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
					}

					// With no current speed the first name is selected; if the task declares no
					// speeddata nothing is selected and the list's Text stays empty.
					if (sApproachSpeed.Length == 0)
					{
						if (this._approachSpeedCtrl.Items.Count > 0)
						{
							this._approachSpeedCtrl.SelectedIndex = 0;
						}
					}
					else
					{
						// Contains compares exactly, case included: if the path uses "V100" while
						// the list holds "v100", "V100" is appended at the end and selected.
						if (this._approachSpeedCtrl.Items.Contains(sApproachSpeed))
						{
							this._approachSpeedCtrl.SelectedIndex = this._approachSpeedCtrl.Items.IndexOf(sApproachSpeed);
						}
						else
						{
							// Appending keeps the current value selectable even when it is not
							// declared as speeddata, so an Apply without changes writes the same
							// name back.
							this._approachSpeedCtrl.Items.Add(sApproachSpeed);
							this._approachSpeedCtrl.SelectedIndex = this._approachSpeedCtrl.Items.IndexOf(sApproachSpeed);
						}
					}

					// Start speed
					this._startSpeedCtrl.Items.Clear();
					for (var i = 0; i < selectComboBox.Items.Count; ++i)
					{
						this._startSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
					}

					if (sStartSpeed.Length == 0)
					{
						if (this._startSpeedCtrl.Items.Count > 0)
						{
							this._startSpeedCtrl.SelectedIndex = 0;
						}
					}
					else
					{
						if (this._startSpeedCtrl.Items.Contains(sStartSpeed))
						{
							this._startSpeedCtrl.SelectedIndex = this._startSpeedCtrl.Items.IndexOf(sStartSpeed);
						}
						else
						{
							this._startSpeedCtrl.Items.Add(sStartSpeed);
							this._startSpeedCtrl.SelectedIndex = this._startSpeedCtrl.Items.IndexOf(sStartSpeed);
						}
					}

					// Via speed
					this._viaSpeedCtrl.Items.Clear();
					for (var i = 0; i < selectComboBox.Items.Count; ++i)
					{
						this._viaSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
					}

					if (sViaSpeed.Length == 0)
					{
						if ((this._viaSpeedCtrl.Items.Count > 0))
						{
							this._viaSpeedCtrl.SelectedIndex = 0;
						}
					}
					else
					{
						if (this._viaSpeedCtrl.Items.Contains(sViaSpeed))
						{
							this._viaSpeedCtrl.SelectedIndex = this._viaSpeedCtrl.Items.IndexOf(sViaSpeed);
						}
						else
						{
							this._viaSpeedCtrl.Items.Add(sViaSpeed);
							this._viaSpeedCtrl.SelectedIndex = this._viaSpeedCtrl.Items.IndexOf(sViaSpeed);
						}
					}

					// End speed
					this._endSpeedCtrl.Items.Clear();
					for (var i = 0; i < selectComboBox.Items.Count; ++i)
					{
						this._endSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
					}

					if (sEndSpeed.Length == 0)
					{
						if (this._endSpeedCtrl.Items.Count > 0)
						{
							this._endSpeedCtrl.SelectedIndex = 0;
						}
					}
					else
					{
						if (this._endSpeedCtrl.Items.Contains(sEndSpeed))
						{
							this._endSpeedCtrl.SelectedIndex = this._endSpeedCtrl.Items.IndexOf(sEndSpeed);
						}
						else
						{
							this._endSpeedCtrl.Items.Add(sEndSpeed);
							this._endSpeedCtrl.SelectedIndex = this._endSpeedCtrl.Items.IndexOf(sEndSpeed);
						}
					}

					// Depart speed
					this._departSpeedCtrl.Items.Clear();
					for (var i = 0; i < selectComboBox.Items.Count; ++i)
					{
						this._departSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
					}

					if (sDepartSpeed.Length == 0)
					{
						if (this._departSpeedCtrl.Items.Count > 0)
						{
							this._departSpeedCtrl.SelectedIndex = 0;
						}
					}
					else
					{
						if ((this._departSpeedCtrl.Items.Contains(sDepartSpeed)))
						{
							this._departSpeedCtrl.SelectedIndex = this._departSpeedCtrl.Items.IndexOf(sDepartSpeed);
						}
						else
						{
							this._departSpeedCtrl.Items.Add(sDepartSpeed);
							this._departSpeedCtrl.SelectedIndex = this._departSpeedCtrl.Items.IndexOf(sDepartSpeed);
						}
					}

					// Other speed
					this._otherSpeedCtrl.Items.Clear();
					for (var i = 0; i < selectComboBox.Items.Count; ++i)
					{
						this._otherSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
					}

					if (sOtherSpeed.Length == 0)
					{
						if (this._otherSpeedCtrl.Items.Count > 0)
						{
							this._otherSpeedCtrl.SelectedIndex = 0;
						}
					}
					else
					{
						if (this._otherSpeedCtrl.Items.Contains(sOtherSpeed))
						{
							this._otherSpeedCtrl.SelectedIndex = this._otherSpeedCtrl.Items.IndexOf(sOtherSpeed);
						}
						else
						{
							this._otherSpeedCtrl.Items.Add(sOtherSpeed);
							this._otherSpeedCtrl.SelectedIndex = this._otherSpeedCtrl.Items.IndexOf(sOtherSpeed);
						}
					}

					// Always false here, so the checkbox shows unchecked for every solution.
					this._optimizeViaSpeedCtrl.Checked = optimizeViaSpeed;

					// Refreshes the window title now that _selectTreeNode points at this node.
					MainClass.PropertiesToolWindow.UpdateTitle(this);
					// Set explicitly because no SelectedIndexChanged event fires when every list
					// stays empty.
					this._btnApply.Enabled = true;
					// Re-enables the panel in case a previous node had disabled it.
					this.Enabled = true;
				}
				else
				{
					//no paths in this solution
					MainClass.PropertiesToolWindow.UpdateTitle(this);

					// Disabling the whole panel also blocks Apply, whose handler indexes _paths[0]
					// and needs at least one path.
					this.Enabled = false;
					System.Windows.Forms.MessageBox.Show(
						"It is invalid to modify the speed value since there is no path in this solution!",
						ResManager.GetString("PP_APPNAME"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);

					// Cleared so that speeds from the previously selected node are not left on the
					// disabled panel.
					this._approachSpeedCtrl.Items.Clear();
					this._departSpeedCtrl.Items.Clear();
					this._endSpeedCtrl.Items.Clear();
					this._optimizeViaSpeedCtrl.Checked = false;
					this._otherSpeedCtrl.Items.Clear();
					this._viaSpeedCtrl.Items.Clear();
					this._startSpeedCtrl.Items.Clear();
				}
			}
			else if (this._selectTreeNode.Tag is TreeViewNodeData.NodePathProcedure)
			{
				// Path node: the lists are filled the same way as for a solution, but only this
				// one path is edited.
				TreeViewNodeData.NodePathProcedure nodeTag = this._selectTreeNode.Tag as TreeViewNodeData.NodePathProcedure;

				// Create speed drop down list              
				var selectComboBox = new ComboBox();
				selectComboBox.Sorted = true;
				selectComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				LgTask lgTask = new LgTask(nodeTag.LgPath.Task);

				var speeds = new Hashtable();
				// Candidate names come from the task that owns this path.
				string[] dataNames = Helper.GetDataNamesByDataType(lgTask.Task, "speeddata");

				if (dataNames.Length > 0)
				{
					for (int i = 0; i < dataNames.Length; ++i)
					{
						if (!speeds.ContainsKey(dataNames[i].ToLower()))
						{
							speeds.Add(dataNames[i].ToLower(), dataNames[i]);
						}
					}
				}

				IDictionaryEnumerator myEnumerator = speeds.GetEnumerator();
				while (myEnumerator.MoveNext())
				{
					selectComboBox.Items.Add((string)myEnumerator.Value);
				}

				// Get the selected path procedures
				this._paths = new List<RsPathProcedure>();
				// A one-element list, so the reads below always have a first path and Apply edits
				// only this path.
				this._paths.Add(nodeTag.LgPath.Path);

				// Get some reference settings from first selected path procedure
				LgPath path = new LgPath(this._paths[0]);

				bool optimizeViaSpeed = false;

				// These are this path's own current speeds, so the preselection matches exactly
				// what Apply would keep.
				string sApproachSpeed = path.GetSpeed(LgTarget.e_InstructionType.Approach);
				string sStartSpeed = path.GetSpeed(LgTarget.e_InstructionType.ProcStart);
				string sViaSpeed = path.GetSpeed(LgTarget.e_InstructionType.ProcVia);

				string sEndSpeed = path.GetSpeed(LgTarget.e_InstructionType.ProcEnd);
				string sDepartSpeed = path.GetSpeed(LgTarget.e_InstructionType.Depart);
				string sOtherSpeed = path.GetSpeed(LgTarget.e_InstructionType.Air);

				// Apporach speed
				this._approachSpeedCtrl.Items.Clear();
				for (var i = 0; i < selectComboBox.Items.Count; ++i)
				{
					this._approachSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
				}

				// Same empty-speed rule as for a solution: pick the first name if any exist.
				if (sApproachSpeed.Length == 0)
				{
					if (this._approachSpeedCtrl.Items.Count > 0)
					{
						this._approachSpeedCtrl.SelectedIndex = 0;
					}
				}
				else
				{
					// Same exact-match rule: a current name missing from the list is appended and
					// selected.
					if (this._approachSpeedCtrl.Items.Contains(sApproachSpeed))
					{
						this._approachSpeedCtrl.SelectedIndex = this._approachSpeedCtrl.Items.IndexOf(sApproachSpeed);
					}
					else
					{
						this._approachSpeedCtrl.Items.Add(sApproachSpeed);
						this._approachSpeedCtrl.SelectedIndex = this._approachSpeedCtrl.Items.IndexOf(sApproachSpeed);
					}
				}

				// Start speed
				this._startSpeedCtrl.Items.Clear();
				for (var i = 0; i < selectComboBox.Items.Count; ++i)
				{
					this._startSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
				}

				if (sStartSpeed.Length == 0)
				{
					if (this._startSpeedCtrl.Items.Count > 0)
					{
						this._startSpeedCtrl.SelectedIndex = 0;
					}
				}
				else
				{
					if (this._startSpeedCtrl.Items.Contains(sStartSpeed))
					{
						this._startSpeedCtrl.SelectedIndex = this._startSpeedCtrl.Items.IndexOf(sStartSpeed);
					}
					else
					{
						this._startSpeedCtrl.Items.Add(sStartSpeed);
						this._startSpeedCtrl.SelectedIndex = this._startSpeedCtrl.Items.IndexOf(sStartSpeed);
					}
				}

				// Via speed
				this._viaSpeedCtrl.Items.Clear();
				for (var i = 0; i < selectComboBox.Items.Count; ++i)
				{
					this._viaSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
				}

				if (sViaSpeed.Length == 0)
				{
					if ((this._viaSpeedCtrl.Items.Count > 0))
					{
						this._viaSpeedCtrl.SelectedIndex = 0;
					}
				}
				else
				{
					if (this._viaSpeedCtrl.Items.Contains(sViaSpeed))
					{
						this._viaSpeedCtrl.SelectedIndex = this._viaSpeedCtrl.Items.IndexOf(sViaSpeed);
					}
					else
					{
						this._viaSpeedCtrl.Items.Add(sViaSpeed);
						this._viaSpeedCtrl.SelectedIndex = this._viaSpeedCtrl.Items.IndexOf(sViaSpeed);
					}
				}

				// End speed
				this._endSpeedCtrl.Items.Clear();
				for (var i = 0; i < selectComboBox.Items.Count; ++i)
				{
					this._endSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
				}

				if (sEndSpeed.Length == 0)
				{
					if (this._endSpeedCtrl.Items.Count > 0)
					{
						this._endSpeedCtrl.SelectedIndex = 0;
					}
				}
				else
				{
					if (this._endSpeedCtrl.Items.Contains(sEndSpeed))
					{
						this._endSpeedCtrl.SelectedIndex = this._endSpeedCtrl.Items.IndexOf(sEndSpeed);
					}
					else
					{
						this._endSpeedCtrl.Items.Add(sEndSpeed);
						this._endSpeedCtrl.SelectedIndex = this._endSpeedCtrl.Items.IndexOf(sEndSpeed);
					}
				}

				// Depart speed
				this._departSpeedCtrl.Items.Clear();
				for (var i = 0; i < selectComboBox.Items.Count; ++i)
				{
					this._departSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
				}

				if (sDepartSpeed.Length == 0)
				{
					if (this._departSpeedCtrl.Items.Count > 0)
					{
						this._departSpeedCtrl.SelectedIndex = 0;
					}
				}
				else
				{
					if ((this._departSpeedCtrl.Items.Contains(sDepartSpeed)))
					{
						this._departSpeedCtrl.SelectedIndex = this._departSpeedCtrl.Items.IndexOf(sDepartSpeed);
					}
					else
					{
						this._departSpeedCtrl.Items.Add(sDepartSpeed);
						this._departSpeedCtrl.SelectedIndex = this._departSpeedCtrl.Items.IndexOf(sDepartSpeed);
					}
				}

				// Other speed
				this._otherSpeedCtrl.Items.Clear();
				for (var i = 0; i < selectComboBox.Items.Count; ++i)
				{
					this._otherSpeedCtrl.Items.Add((string)selectComboBox.Items[i]);
				}

				if (sOtherSpeed.Length == 0)
				{
					if (this._otherSpeedCtrl.Items.Count > 0)
					{
						this._otherSpeedCtrl.SelectedIndex = 0;
					}
				}
				else
				{
					if (this._otherSpeedCtrl.Items.Contains(sOtherSpeed))
					{
						this._otherSpeedCtrl.SelectedIndex = this._otherSpeedCtrl.Items.IndexOf(sOtherSpeed);
					}
					else
					{
						this._otherSpeedCtrl.Items.Add(sOtherSpeed);
						this._otherSpeedCtrl.SelectedIndex = this._otherSpeedCtrl.Items.IndexOf(sOtherSpeed);
					}
				}

				// Always false, as in the solution branch.
				this._optimizeViaSpeedCtrl.Checked = optimizeViaSpeed;

				MainClass.PropertiesToolWindow.UpdateTitle(this);
				this._btnApply.Enabled = true;
				// Re-enables the panel in case the previous node was unsupported or had no paths.
				this.Enabled = true;
			}
			else
			{
				// Other node types only disable the panel; _paths and the list items keep the
				// values from the previous node.
				this.Enabled = false;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">
		/// true if managed resources should be disposed; otherwise, false.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only when it was assigned; base disposal always runs, whether
			// disposing or finalizing.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The btn apply_ click.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		private void btnApply_Click(object sender, EventArgs e)
		{
			// The task is taken from the first path's parent and is used only to build the undo
			// step name.
			LgTask lgTask = new LgTask((this._paths[0].Parent as RsTask));

			String selectedPathsNames = "";
			foreach (RsPathProcedure path in this._paths)
			{
				// Names are joined with a trailing space, so paths "P1" and "P2" give "P1 P2 ".
				selectedPathsNames = selectedPathsNames + path.Name + " ";
			}

			// The same name labels the undo step and both log entries, so the log line matches the
			// undo history entry.
			string actionName = OtherForms.UserMessage.GetUndoStepName(lgTask.Task.Name, ResManager.GetString("ModifySpeed_Title"), selectedPathsNames);
			// Opened before any change, so all SetMachiningSpeed calls across all paths undo
			// together as one step.
			MainClass.UndoStepStart(actionName, false);
			try
			{
				// Turned off first and left off after success or failure, until a selection change
				// or UpdateCtrl enables it again.
				this._btnApply.Enabled = false;
				foreach (RsPathProcedure path in this._paths)
				{
					LgPath lgPath = new LgPath(path);

					// Text is the selected item's name, or an empty string when nothing is
					// selected in that list.
					lgPath.SetMachiningSpeed(LgTarget.e_InstructionType.Approach, this._approachSpeedCtrl.Text);
					lgPath.SetMachiningSpeed(LgTarget.e_InstructionType.ProcStart, this._startSpeedCtrl.Text);
					lgPath.SetMachiningSpeed(LgTarget.e_InstructionType.ProcVia, this._viaSpeedCtrl.Text);
					lgPath.SetMachiningSpeed(LgTarget.e_InstructionType.ProcEnd, this._endSpeedCtrl.Text);
					lgPath.SetMachiningSpeed(LgTarget.e_InstructionType.Depart, this._departSpeedCtrl.Text);
					lgPath.SetMachiningSpeed(LgTarget.e_InstructionType.Air, this._otherSpeedCtrl.Text);
					// Search, SingleProc and None get the other speed too, so that one choice
					// covers every instruction type without a list of its own.
					lgPath.SetMachiningSpeed(LgTarget.e_InstructionType.Search, this._otherSpeedCtrl.Text);
					lgPath.SetMachiningSpeed(LgTarget.e_InstructionType.SingleProc, this._otherSpeedCtrl.Text);
					lgPath.SetMachiningSpeed(LgTarget.e_InstructionType.None, this._otherSpeedCtrl.Text);
				}

				// Reached only when every path was updated without an exception.
				MainClass.OutputLog(LogMessageSeverity.Information, actionName, ResManager.GetString("_SUCCEED"));
			}
			catch (Exception ex)
			{
				// Rolling back discards the changes already made to earlier paths in this step, so
				// a failure leaves no path half updated.
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error, actionName, ResManager.GetString("_FAILED") + ex.Message);
			}
			finally
			{
				// Runs after success and after rollback alike, closing the step opened by
				// UndoStepStart.
				MainClass.UndoStepEnd();
			}
		}

		/// <summary>
		/// The btn close_ click.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		private void btnClose_Click(object sender, EventArgs e)
		{
			// Closing is left to the properties tool window that hosts this panel.
			MainClass.PropertiesToolWindow.CloseSettingEditor();
		}

		/// <summary>
		/// The optimize via speed ctrl_ checked changed.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		private void _optimizeViaSpeedCtrl_CheckedChanged(object sender, EventArgs e)
		{
			// Toggling the checkbox counts as a change and allows another Apply.
			this._btnApply.Enabled = true;
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this._setViaSpeedLabel = new Label();
			this._viaSpeedCtrl = new ComboBox();
			this._optimizeViaSpeedCtrl = new CheckBox();
			this._btnClose = new Button();
			this._btnApply = new Button();
			this._approachSpeedCtrl = new ComboBox();
			this._setApproachSpeedLabel = new Label();
			this._startSpeedCtrl = new ComboBox();
			this._setStartSpeedLabel = new Label();
			this._endSpeedCtrl = new ComboBox();
			this._setEndSpeedLabel = new Label();
			this._otherSpeedCtrl = new ComboBox();
			this._setOtherSpeedLabel = new Label();
			this._departSpeedCtrl = new ComboBox();
			this._setDepartSpeedLabel = new Label();
			this.SuspendLayout();

			// _setViaSpeedLabel
			this._setViaSpeedLabel.AutoSize = true;
			this._setViaSpeedLabel.Location = new Point(3, 111);
			this._setViaSpeedLabel.Name = "_setViaSpeedLabel";
			this._setViaSpeedLabel.Size = new Size(75, 13);
			this._setViaSpeedLabel.TabIndex = 5;
			this._setViaSpeedLabel.Text = "Set Via Speed";

			// _viaSpeedCtrl
			this._viaSpeedCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._viaSpeedCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
			this._viaSpeedCtrl.FormattingEnabled = true;
			this._viaSpeedCtrl.Location = new Point(6, 128);
			this._viaSpeedCtrl.Name = "_viaSpeedCtrl";
			this._viaSpeedCtrl.Size = new Size(251, 21);
			this._viaSpeedCtrl.TabIndex = 6;
			this._viaSpeedCtrl.SelectedIndexChanged += new EventHandler(this._viaSpeedCtrl_SelectedIndexChanged);

			// _optimizeViaSpeedCtrl
			this._optimizeViaSpeedCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._optimizeViaSpeedCtrl.AutoSize = true;
			this._optimizeViaSpeedCtrl.Location = new Point(6, 305);
			this._optimizeViaSpeedCtrl.Name = "_optimizeViaSpeedCtrl";
			this._optimizeViaSpeedCtrl.Size = new Size(15, 14);
			this._optimizeViaSpeedCtrl.TabIndex = 13;
			this._optimizeViaSpeedCtrl.UseVisualStyleBackColor = true;
			this._optimizeViaSpeedCtrl.Visible = false;
			this._optimizeViaSpeedCtrl.CheckedChanged += new EventHandler(this._optimizeViaSpeedCtrl_CheckedChanged);

			// _btnClose
			this._btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this._btnClose.Location = new Point(178, 305);
			this._btnClose.Name = "_btnClose";
			this._btnClose.Size = new Size(75, 24);
			this._btnClose.TabIndex = 15;
			this._btnClose.Text = "Close";
			this._btnClose.UseVisualStyleBackColor = true;
			this._btnClose.Click += new EventHandler(this.btnClose_Click);

			// _btnApply
			this._btnApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this._btnApply.Location = new Point(93, 305);
			this._btnApply.Name = "_btnApply";
			this._btnApply.Size = new Size(75, 24);
			this._btnApply.TabIndex = 14;
			this._btnApply.Text = "Apply";
			this._btnApply.UseVisualStyleBackColor = true;
			this._btnApply.Click += new EventHandler(this.btnApply_Click);

			// _approachSpeedCtrl
			this._approachSpeedCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._approachSpeedCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
			this._approachSpeedCtrl.FormattingEnabled = true;
			this._approachSpeedCtrl.Location = new Point(6, 27);
			this._approachSpeedCtrl.Name = "_approachSpeedCtrl";
			this._approachSpeedCtrl.Size = new Size(251, 21);
			this._approachSpeedCtrl.TabIndex = 2;
			this._approachSpeedCtrl.SelectedIndexChanged += new EventHandler(this._approachSpeedCtrl_SelectedIndexChanged);

			// _setApproachSpeedLabel
			this._setApproachSpeedLabel.AutoSize = true;
			this._setApproachSpeedLabel.Location = new Point(3, 10);
			this._setApproachSpeedLabel.Name = "_setApproachSpeedLabel";
			this._setApproachSpeedLabel.Size = new Size(106, 13);
			this._setApproachSpeedLabel.TabIndex = 1;
			this._setApproachSpeedLabel.Text = "Set Approach Speed";

			// _startSpeedCtrl
			this._startSpeedCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._startSpeedCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
			this._startSpeedCtrl.FormattingEnabled = true;
			this._startSpeedCtrl.Location = new Point(6, 78);
			this._startSpeedCtrl.Name = "_startSpeedCtrl";
			this._startSpeedCtrl.Size = new Size(251, 21);
			this._startSpeedCtrl.TabIndex = 4;
			this._startSpeedCtrl.SelectedIndexChanged += new EventHandler(this._startSpeedCtrl_SelectedIndexChanged);

			// _setStartSpeedLabel
			this._setStartSpeedLabel.AutoSize = true;
			this._setStartSpeedLabel.Location = new Point(3, 61);
			this._setStartSpeedLabel.Name = "_setStartSpeedLabel";
			this._setStartSpeedLabel.Size = new Size(82, 13);
			this._setStartSpeedLabel.TabIndex = 3;
			this._setStartSpeedLabel.Text = "Set Start Speed";

			// _endSpeedCtrl
			this._endSpeedCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._endSpeedCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
			this._endSpeedCtrl.FormattingEnabled = true;
			this._endSpeedCtrl.Location = new Point(6, 178);
			this._endSpeedCtrl.Name = "_endSpeedCtrl";
			this._endSpeedCtrl.Size = new Size(251, 21);
			this._endSpeedCtrl.TabIndex = 8;
			this._endSpeedCtrl.SelectedIndexChanged += new EventHandler(this._endSpeedCtrl_SelectedIndexChanged);

			// _setEndSpeedLabel
			this._setEndSpeedLabel.AutoSize = true;
			this._setEndSpeedLabel.Location = new Point(3, 161);
			this._setEndSpeedLabel.Name = "_setEndSpeedLabel";
			this._setEndSpeedLabel.Size = new Size(79, 13);
			this._setEndSpeedLabel.TabIndex = 7;
			this._setEndSpeedLabel.Text = "Set End Speed";

			// _otherSpeedCtrl
			this._otherSpeedCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._otherSpeedCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
			this._otherSpeedCtrl.FormattingEnabled = true;
			this._otherSpeedCtrl.Location = new Point(6, 278);
			this._otherSpeedCtrl.Name = "_otherSpeedCtrl";
			this._otherSpeedCtrl.Size = new Size(251, 21);
			this._otherSpeedCtrl.TabIndex = 12;
			this._otherSpeedCtrl.SelectedIndexChanged += new EventHandler(this._otherSpeedCtrl_SelectedIndexChanged);

			// _setOtherSpeedLabel
			this._setOtherSpeedLabel.AutoSize = true;
			this._setOtherSpeedLabel.Location = new Point(3, 261);
			this._setOtherSpeedLabel.Name = "_setOtherSpeedLabel";
			this._setOtherSpeedLabel.Size = new Size(86, 13);
			this._setOtherSpeedLabel.TabIndex = 11;
			this._setOtherSpeedLabel.Text = "Set Other Speed";

			// _departSpeedCtrl
			this._departSpeedCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._departSpeedCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
			this._departSpeedCtrl.FormattingEnabled = true;
			this._departSpeedCtrl.Location = new Point(6, 228);
			this._departSpeedCtrl.Name = "_departSpeedCtrl";
			this._departSpeedCtrl.Size = new Size(251, 21);
			this._departSpeedCtrl.TabIndex = 10;
			this._departSpeedCtrl.SelectedIndexChanged += new EventHandler(this._departSpeedCtrl_SelectedIndexChanged);

			// _setDepartSpeedLabel
			this._setDepartSpeedLabel.AutoSize = true;
			this._setDepartSpeedLabel.Location = new Point(3, 211);
			this._setDepartSpeedLabel.Name = "_setDepartSpeedLabel";
			this._setDepartSpeedLabel.Size = new Size(92, 13);
			this._setDepartSpeedLabel.TabIndex = 9;
			this._setDepartSpeedLabel.Text = "Set Depart Speed";

			// ModifyMachiningSpeedEditor
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this._departSpeedCtrl);
			this.Controls.Add(this._setDepartSpeedLabel);
			this.Controls.Add(this._otherSpeedCtrl);
			this.Controls.Add(this._setOtherSpeedLabel);
			this.Controls.Add(this._endSpeedCtrl);
			this.Controls.Add(this._setEndSpeedLabel);
			this.Controls.Add(this._startSpeedCtrl);
			this.Controls.Add(this._setStartSpeedLabel);
			this.Controls.Add(this._approachSpeedCtrl);
			this.Controls.Add(this._setApproachSpeedLabel);
			this.Controls.Add(this._btnClose);
			this.Controls.Add(this._btnApply);
			this.Controls.Add(this._optimizeViaSpeedCtrl);
			this.Controls.Add(this._viaSpeedCtrl);
			this.Controls.Add(this._setViaSpeedLabel);
			this.Name = "ModifyMachiningSpeedEditor";
			this.Size = new Size(260, 339);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		// Make the apply button enabled immediately
		private void _approachSpeedCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Any selection change, including those UpdateCtrl makes by setting SelectedIndex,
			// enables Apply.
			this._btnApply.Enabled = true;
		}

		private void _startSpeedCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			this._btnApply.Enabled = true;
		}

		private void _endSpeedCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			this._btnApply.Enabled = true;
		}

		private void _departSpeedCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			this._btnApply.Enabled = true;
		}

		/// <summary>
		/// The same rule holds for the other list, whose single choice is written to four
		/// instruction types.
		/// </summary>
		private void _otherSpeedCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			this._btnApply.Enabled = true;
		}

		/// <summary>
		/// The same rule holds for the via list, whose choice is written as the ProcVia speed.
		/// </summary>
		private void _viaSpeedCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			this._btnApply.Enabled = true;
		}
	}
}
