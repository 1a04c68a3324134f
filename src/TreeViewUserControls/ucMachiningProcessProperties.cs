/*
 * Lets the user edit one machining template: for each of six path phases it shows a row of three
 * linked drop-downs, which are the process definition, a process template within it, and a motion
 * type offered by that template. UpdateControl loads the template's stored choices with change
 * handling switched off. Afterwards a new definition refills its template and motion lists, a new
 * template refills its motion list, and any change raises EnableApply so the host can offer Apply.
 * ApplyChanges writes every row back into the template and the task's template collection inside
 * one undo step, logs the outcome and raises DisableApply. Double-clicking a phase label builds
 * that phase's instruction arguments and shows them in a modal dialog, and every per-phase lookup
 * is keyed by the phase constants below.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms ;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewUserControls
{
	/// <summary>
	/// Summary description for ucMachiningProcesssProperties.
	/// </summary>
	public class ucMachiningProcessProperties : System.Windows.Forms.UserControl
	{
		#region delegate
		/// <summary>
		/// Signature shared by EnableApply and DisableApply; this control always raises them with
		/// itself as sender and a new, empty EventArgs.
		/// </summary>
		public delegate void MachiningProcessPropertiesEventHandler(object sender, EventArgs e);
		public delegate void ProcessPropertiesCreateGenDataEvent(object sender, PathViewEventData e);
		#endregion	

		#region Public event
		/// <summary>
		/// Raised after each user edit, but only while _EditValues is true, so loading values in
		/// UpdateControl never raises it.
		/// </summary>
		public event MachiningProcessPropertiesEventHandler EnableApply;
		/// <summary>
		/// Raised once at the end of every ApplyChanges call, whether the write succeeded or was
		/// rolled back.
		/// </summary>
		public event MachiningProcessPropertiesEventHandler DisableApply;
		#endregion	

	
		#region Fields
		/// <summary>
		/// Phase codes passed to every lookup helper and to the argument routines; the switches
		/// below only test them for equality, and an unknown code falls through to the Air
		/// controls.
		/// </summary>
		private const int AIR = 1;
		private const int APPROACH = 8;
		private const int DEPART = 16;
		private const int PROCSTART = 32;
		private const int PROCVIA = 64;
		private const int PROCEND = 128;
		private string _Header;
		private RsTask _Task;
		/// <summary>
		/// False while UpdateControl fills the lists; the change handlers check it so programmatic
		/// selections neither cascade into refills nor raise EnableApply.
		/// </summary>
		private bool _EditValues;
		/// <summary>
		/// Template under edit, taken from the node in UpdateControl; ApplyChanges writes the
		/// selections straight into it before storing it in the task.
		/// </summary>
		private DRAVEVIO.Robotics.RSPP.Machining.InstTemplates.ApplicationProperty _property;
		/// <summary>
		/// Its active measuring unit converts grid values to and from SI in GetLengthDoubleData.
		/// </summary>
		private DRAVEVIO.Robotics.RobotStudio.Quantity m_LengthQuantity = DRAVEVIO.Robotics.RobotStudio.Quantity.Length;
		private DRAVEVIO.Robotics.RobotStudio.Quantity m_TorchAngleQuantity = Quantity.Angle;
		/// <summary>
		/// Per-phase argument arrays, picked by GetArgDataArray from a phase code; cb_Enter and
		/// cb_TextChanged index into them with the position held in each combo box's tag.
		/// </summary>
		public PpInstructionArgumentData[] _AirInstructionArgumentDatas;
		public PpInstructionArgumentData[] _ApproachInstructionArgumentDatas;
		public PpInstructionArgumentData[] _ProcStartInstructionArgumentDatas;
		public PpInstructionArgumentData[] _ProcViaInstructionArgumentDatas;
		public PpInstructionArgumentData[] _ProcEndInstructionArgumentDatas;
		public PpInstructionArgumentData[] _DepartInstructionArgumentDatas;
		/// <summary>
		/// Filled by the label double-click handlers for whichever phase was clicked, then handed
		/// to the argument dialog.
		/// </summary>
		public PpInstructionArgumentData[] _InstructionArgumentDatas;
		private string _InitialDirectory = String.Empty;

		#endregion


		//Constructor
		public ucMachiningProcessProperties()
		{
			//Designer initialization
			InitializeComponent();

			//Build localize Controls
			BuildControls();
		}


		/// <summary>
		/// Loads a template into the panel. _Task and _property must be set before the fills,
		/// because each fill reads the task's process definitions and the template's stored names.
		/// </summary>
		public void UpdateControl(RsTask Task,
			NodeTemplateApplicationProperty Ntpt, 
			string Header)
		{
			// With _EditValues off, the SelectedIndex assignments inside the fills don't run the
			// definition and template handlers, so each row keeps its stored template and motion
			// type instead of being reset to the first entries.
			_EditValues = false;
			// Suspend the layout logic for the form.
			SuspendLayoutAll();
			_Header = Header;
			_Task = Task;
			_property = Ntpt.ApplicationProperty;
			_lMachiningTemplateName.Text = _property.Name;
			// Clears tooltips left from the template shown before.
			_toolTip.RemoveAll();
			// Rows are filled in phase order; each call rebuilds all three combo boxes of one
			// phase from the stored definition, template and motion type.
			FillDefinitionProcesstemplateInstComboBox(AIR, _property.ApplicationData.Air.DefinitionName, _property.ApplicationData.Air.TemplateName, _property.ApplicationData.Air.MotionType);
			FillDefinitionProcesstemplateInstComboBox(APPROACH, _property.ApplicationData.Approach.DefinitionName, _property.ApplicationData.Approach.TemplateName, _property.ApplicationData.Approach.MotionType);
			FillDefinitionProcesstemplateInstComboBox(PROCSTART, _property.ApplicationData.Start.DefinitionName, _property.ApplicationData.Start.TemplateName, _property.ApplicationData.Start.MotionType);
			FillDefinitionProcesstemplateInstComboBox(PROCVIA, _property.ApplicationData.Via.DefinitionName, _property.ApplicationData.Via.TemplateName, _property.ApplicationData.Via.MotionType);
			FillDefinitionProcesstemplateInstComboBox(PROCEND, _property.ApplicationData.End.DefinitionName, _property.ApplicationData.End.TemplateName, _property.ApplicationData.End.MotionType);
			FillDefinitionProcesstemplateInstComboBox(DEPART, _property.ApplicationData.Depart.DefinitionName, _property.ApplicationData.Depart.TemplateName, _property.ApplicationData.Depart.MotionType);
			
			// Turned back on only after all six rows are filled, so from here every selection
			// change counts as a user edit.
			_EditValues = true;
			// Resume the layout logic.
			ResumeLayoutAll();
		}


		/// <summary>
		/// Writes all six rows into _property and then replaces the task's stored template of the
		/// same name with it. Everything between UndoStepStart and UndoStepEnd is one undo step; if
		/// any line throws, the step is rolled back and the error message is logged, and
		/// UndoStepEnd still runs in finally so the step is always closed.
		/// </summary>
		public void ApplyChanges()
		{
			//Update the db.
			string undoStepName = UserMessage.GetUndoStepName(_Task.Name, "Modify machining template", _property.Name);
			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				// Each row needs a selected item in all three combo boxes; an empty list leaves
				// SelectedItem null and the call throws, which lands in the catch below. The
				// motion combo holds PpActiveMotionType entries, so the cast reads back the
				// MotionType chosen in the fill methods.
				_property.ApplicationData.Air.DefinitionName = _cbAirDefinition.SelectedItem.ToString();
				_property.ApplicationData.Air.TemplateName = _cbAirProcessTemplate.SelectedItem.ToString();
				_property.ApplicationData.Air.MotionType = ((PpActiveMotionType)_cbAirMotionType.SelectedItem).MotionType;
				_property.ApplicationData.Approach.DefinitionName = _cbApproachDefinition.SelectedItem.ToString();
				_property.ApplicationData.Approach.TemplateName = _cbApproachProcessTemplate.SelectedItem.ToString();
				_property.ApplicationData.Approach.MotionType = ((PpActiveMotionType)_cbApproachMotionType.SelectedItem).MotionType;
				_property.ApplicationData.Depart.DefinitionName = _cbDepartDefinition.SelectedItem.ToString();
				_property.ApplicationData.Depart.TemplateName = _cbDepartProcessTemplate.SelectedItem.ToString();
				_property.ApplicationData.Depart.MotionType = ((PpActiveMotionType)_cbDepartMotionType.SelectedItem).MotionType;
				_property.ApplicationData.Start.DefinitionName = _cbProcStartDefinition.SelectedItem.ToString();
				_property.ApplicationData.Start.TemplateName = _cbProcStartProcessTemplate.SelectedItem.ToString();
				_property.ApplicationData.Start.MotionType = ((PpActiveMotionType)_cbProcStartMotionType.SelectedItem).MotionType;
				_property.ApplicationData.End.DefinitionName = _cbProcEndDefinition.SelectedItem.ToString();
				_property.ApplicationData.End.TemplateName = _cbProcEndProcessTemplate.SelectedItem.ToString();
				_property.ApplicationData.End.MotionType = ((PpActiveMotionType)_cbProcEndMotionType.SelectedItem).MotionType;
				_property.ApplicationData.Via.DefinitionName = _cbProcViaDefinition.SelectedItem.ToString();
				_property.ApplicationData.Via.TemplateName = _cbProcViaProcessTemplate.SelectedItem.ToString();
				_property.ApplicationData.Via.MotionType = ((PpActiveMotionType)_cbProcViaMotionType.SelectedItem).MotionType;
				// The collection is read from the task, edited, and assigned back; the assignment
				// is what stores the change in the task.
				LgTask logicTask = new LgTask(_Task);
				ApplicationPropertyCollection par = logicTask.MachiningProcessPropertiesTypes;
				foreach (ApplicationProperty ip in par)
				{
					// Templates are matched by name only; the first match is replaced and break
					// ends the loop before the changed collection is enumerated any further.
					if (ip.Name == _property.Name)
					{
						// Inserting after the old entry and then removing it leaves the new one at
						// the old position: for [A, B, C] with B matched, Insert at 2 gives [A, B,
						// B', C] and Remove gives [A, B', C], when B and B' are distinct objects.
						int index = par.IndexOf(ip);
						par.Insert(index+1, _property);
						par.Remove(ip);
						logicTask.MachiningProcessPropertiesTypes = par; 
						break;
					}
				}
				// Logged only when no exception was thrown; if no stored template has the name,
				// nothing is replaced and success is still logged.
				MainClass.OutputLog(DRAVEVIO.Robotics.RobotStudio.LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
			}
			catch (Exception e)
			{
				// Undoes every change made since UndoStepStart, including rows that were only
				// partly written before the failure.
				MainClass.UndoStepRollback();
				MainClass.OutputLog(DRAVEVIO.Robotics.RobotStudio.LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + e.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}	
			// Raised after the undo step is closed, on both success and failure.
			EventArgs e2 = new EventArgs();
			if(DisableApply!=null)
			{
				DisableApply(this,e2);
			}	


		}


		/// <summary>
		/// Reads a length cell typed in the active display unit and returns it in SI. If the cell
		/// can't be converted, the default, which is already SI, is written back to the cell in
		/// display units and returned, so grid and result agree. With millimetres active, a cell of
		/// 25 returns 0.025; an unreadable cell with default 0.01 then shows 10 and returns 0.01.
		/// </summary>
		private double GetLengthDoubleData(DataGridViewCell Cell, double DefaultValue)
		{
			double value;

			if (PpHelper.ConvertCellValueToDouble(Cell, out value))
			{
				return m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(value);
			}
			else
			{
				Cell.Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(DefaultValue);
				return DefaultValue;
			}
		}


		/// <summary>
		/// Drops the task and template references; until UpdateControl runs again, any call that
		/// reads _Task or _property throws.
		/// </summary>
		public void ResetControl()
		{
			_Task = null;
			_property = null;
		}




		/// <summary>
		/// Runs once from the constructor after InitializeComponent: sets the localized phase
		/// labels and makes each drop-down list 5 pixels wider than its box, so the designer's
		/// 135-pixel boxes open 140-pixel lists.
		/// </summary>
		private void BuildControls()
		{
			this.SuspendLayout();
			_lbAir.Text = ResManager.GetString("TEXT_INSTRUCTION_TYPE_AIR") ;
			_lbApproach.Text = ResManager.GetString("TEXT_INSTRUCTION_TYPE_APPROACH");
			_lbProcStart.Text = ResManager.GetString("TEXT_INSTRUCTION_TYPE_PROCSTART");
			_lbProcVia.Text = ResManager.GetString("TEXT_INSTRUCTION_TYPE_PROCVIA");
			_lbProcEnd.Text = ResManager.GetString("TEXT_INSTRUCTION_TYPE_PROCEND");
			_lbDepart.Text = ResManager.GetString("TEXT_INSTRUCTION_TYPE_DEPART");
			_cbAirDefinition.DropDownWidth = _cbAirDefinition.Width + 5;
			_cbApproachDefinition.DropDownWidth = _cbApproachDefinition.Width + 5;
			_cbDepartDefinition.DropDownWidth = _cbDepartDefinition.Width + 5;
			_cbProcStartDefinition.DropDownWidth = _cbProcStartDefinition.Width + 5;
			_cbProcEndDefinition.DropDownWidth = _cbProcEndDefinition.Width + 5;
			_cbProcViaDefinition.DropDownWidth = _cbProcViaDefinition.Width + 5;
			_cbAirProcessTemplate.DropDownWidth = _cbAirProcessTemplate.Width + 5;
			_cbApproachProcessTemplate.DropDownWidth = _cbApproachProcessTemplate.Width + 5;
			_cbDepartProcessTemplate.DropDownWidth = _cbDepartProcessTemplate.Width + 5;
			_cbProcStartProcessTemplate.DropDownWidth = _cbProcStartProcessTemplate.Width + 5;
			_cbProcEndProcessTemplate.DropDownWidth = _cbProcEndProcessTemplate.Width + 5;
			_cbProcViaProcessTemplate.DropDownWidth = _cbProcViaProcessTemplate.Width + 5;
			_cbAirMotionType.DropDownWidth =  _cbAirMotionType.Width + 5;
			_cbApproachMotionType.DropDownWidth =  _cbApproachMotionType.Width + 5;
			_cbDepartMotionType.DropDownWidth =  _cbDepartMotionType.Width + 5;
			_cbProcStartMotionType.DropDownWidth =  _cbProcStartMotionType.Width + 5;
			_cbProcEndMotionType.DropDownWidth =  _cbProcEndMotionType.Width + 5;
			_cbProcViaMotionType.DropDownWidth =  _cbProcViaMotionType.Width + 5;

			this.ResumeLayout();
		}

		/// <summary>
		/// Turns a grid cell into a read-only caption: it shows the label on the control background
		/// colour and can't be edited.
		/// </summary>
		private void UpdateDataGridView(DataGridViewCell Cell, string Label)
		{
			Cell.Value = Label;
			Cell.Style.BackColor = SystemColors.Control;
			Cell.ReadOnly = true;
		}

		private void m_AddNewMachiningProcessTemplate_Click(object sender, System.EventArgs e)
		{		
		}

		/// <summary>
		/// Rebuilds one phase row from stored names. The definition list holds every process
		/// definition of the task and selects the one named DefinitionName, or the first when none
		/// matches; with duplicate names the last match wins. The template list is built from
		/// the selected definition, and the motion list, built from the selected template, offers Joint then
		/// Linear, each only if the template provides it.
		/// </summary>
		private void FillDefinitionProcesstemplateInstComboBox(int InstructionType, string DefinitionName, string TemplateName, MotionType ActiveMotionType)
		{	
			LgTask logicTask = new LgTask(_Task); 
			int SelectedIndex = 0;
			ComboBox cb = GetDefinitionComboBox(InstructionType);
			cb.Items.Clear();
			foreach (RsProcessDefinition pd in _Task.ProcessDefinitions)
			{
				cb.Items.Add(pd);
				if (pd.Name == DefinitionName)
				{
					SelectedIndex = cb.Items.Count - 1;
				}
			}
			// Assumes the task has at least one definition; setting index 0 on an empty list
			// throws ArgumentOutOfRangeException.
			cb.SelectedIndex = SelectedIndex;
			DefinitionName = cb.SelectedItem.ToString();
			// Reset so the template search starts again from the first item.
			SelectedIndex = 0;

			//Fill process template combobox	
			ComboBox templateCombo = GetProcessTemplateComboBox(InstructionType);
			templateCombo.Items.Clear();
			// Checked before indexing, so an unknown definition name gives an empty template list
			// instead of a lookup by a missing key.
			if (_Task.ProcessDefinitions.Contains(DefinitionName))
			{
				RsProcessDefinition definition = _Task.ProcessDefinitions[DefinitionName];
				foreach (RsProcessTemplate pt in definition.ProcessTemplates)
				{
					templateCombo.Items.Add(pt);
					if (pt.Name == TemplateName)
					{
						SelectedIndex = templateCombo.Items.Count - 1;
					}
				}
			}
			// When TemplateName is not found, the first template is selected; an empty list makes
			// this assignment throw.
			templateCombo.SelectedIndex = SelectedIndex; 
			SelectedIndex = 0;			

			//Fill instruction template combobox bases on the selected process template
			ComboBox instructionCombo = GetInstructionComboBox(InstructionType);
			instructionCombo.Items.Clear();
			TemplateName = templateCombo.SelectedItem.ToString();
			// Looked up by the selected names, so the motion choices follow the template the row
			// shows, also when a list fell back to its first entry.
			RsProcessTemplate   procssTemplate = logicTask.GetProcessTemplate(DefinitionName ,TemplateName);
			// Joint is always added before Linear, which fixes the positions searched in the loop
			// below.
			RsInstructionTemplate instructionTemp = procssTemplate.GetTemplate(MotionType.Joint);
			if(instructionTemp != null)
			{
				instructionCombo.Items.Add(new PpActiveMotionType(instructionTemp.Name, MotionType.Joint));
			}

			RsInstructionTemplate linearInstructionTemp = procssTemplate.GetTemplate(MotionType.Linear);
			if(linearInstructionTemp != null)
			{				
				instructionCombo.Items.Add(new PpActiveMotionType(linearInstructionTemp.Name, MotionType.Linear));
			}
			// Selects the stored motion type by position: with both templates present and Linear
			// stored, index 1; with only Linear present, Linear is at index 0. A motion type that
			// is not offered leaves the first entry selected.
			for(int i=0;i <instructionCombo.Items.Count;i++)
			{
				PpActiveMotionType entry = (PpActiveMotionType)instructionCombo.Items[i];
				if(entry.MotionType == ActiveMotionType)
				{
					SelectedIndex = i ;
					break;
				}
			}
			instructionCombo.SelectedIndex = SelectedIndex; 
		}

		/// <summary>
		/// Runs after the user picks a new definition: lists that definition's templates, selects
		/// the first, and rebuilds the motion list for it with the first entry selected. Because
		/// Items.Clear resets the selection to -1, setting index 0 raises the template combo's
		/// SelectedIndexChanged, whose handler already calls FillInstComboBox and raises
		/// EnableApply; the motion list is then rebuilt here for the same template.
		/// </summary>
		private void FillProcesstemplateInstComboBox(int InstructionType, string DefinitionName)
		{	
			LgTask logicTask = new LgTask(_Task); 

			//Fill process template combobox	
			ComboBox cb = GetProcessTemplateComboBox(InstructionType);
			cb.Items.Clear();
			if (_Task.ProcessDefinitions.Contains(DefinitionName))
			{
				RsProcessDefinition pd = _Task.ProcessDefinitions[DefinitionName];
				foreach (RsProcessTemplate pt in pd.ProcessTemplates)
				{
					cb.Items.Add(pt);
				}
			}

			// Needs at least one template in the definition; an empty list makes this assignment
			// throw.
			cb.SelectedIndex = 0;		

			//Fill instruction template combobox bases on the selected process template
			ComboBox instructionCombo = GetInstructionComboBox(InstructionType);
			instructionCombo.Items.Clear();
			// Reads the name back from the selected template so the motion list matches what the
			// row shows.
			string selectedItem = cb.SelectedItem.ToString();
			RsProcessTemplate   procssTemplate = logicTask.GetProcessTemplate(DefinitionName, selectedItem);
			RsInstructionTemplate instructionTemp = procssTemplate.GetTemplate(MotionType.Joint);
			if(instructionTemp != null)
			{
				instructionCombo.Items.Add(new PpActiveMotionType(instructionTemp.Name, MotionType.Joint));
			}

			RsInstructionTemplate linearInstructionTemp = procssTemplate.GetTemplate(MotionType.Linear);
			if(linearInstructionTemp != null)
			{				
				instructionCombo.Items.Add(new PpActiveMotionType(linearInstructionTemp.Name, MotionType.Linear));
			}
			instructionCombo.SelectedIndex = 0;
		}

		/// <summary>
		/// Runs after the user picks a new template: rebuilds the phase's motion list from that
		/// template and selects the first offered type, so a previously chosen motion type is not
		/// carried over.
		/// </summary>
		private void FillInstComboBox(int InstructionType, string DefinitionName, string TemplateName)
		{	
			LgTask logicTask = new LgTask(_Task); 

			//Fill instruction template combobox bases on the selected process template
			ComboBox cb = GetInstructionComboBox(InstructionType);
			cb.Items.Clear();
			RsProcessTemplate procssTemplate = logicTask.GetProcessTemplate(DefinitionName, TemplateName);
			RsInstructionTemplate instructionTemp = procssTemplate.GetTemplate(MotionType.Joint);
			if(instructionTemp != null)
			{
				cb.Items.Add(new PpActiveMotionType(instructionTemp.Name, MotionType.Joint));
			}
			RsInstructionTemplate linearInstructionTemp = procssTemplate.GetTemplate(MotionType.Linear);
			if(linearInstructionTemp != null)
			{				
				cb.Items.Add(new PpActiveMotionType(linearInstructionTemp.Name, MotionType.Linear));
			}

			// At least one of Joint or Linear must be offered; otherwise setting index 0 on the
			// empty list throws.
			cb.SelectedIndex = 0;
		}


		/// <summary>
		/// Shows the arguments of one phase in a modal dialog and returns when it closes; a null
		/// array shows nothing.
		/// </summary>
		private void FillInstArgumentPanel(int InstructionType, PpInstructionArgumentData[] InstructionArgumentDatas)
		{
			if (InstructionArgumentDatas == null)
			{
				return;
			}
			using (ProcessInstrutions pus = new ProcessInstrutions(InstructionType,InstructionArgumentDatas))
			{
				pus.ShowDialog();
			}
		}

		/// <summary>
		/// Lays out a panel whose controls are stored as two halves: the first half are inputs and
		/// the second half their captions, paired by position. Each pair gets one width, the
		/// caption's width when over 75 and 75 otherwise, and a height of 21; captions go at y 0,
		/// inputs at y 21, and x steps right by that width. With captions 60 and 90 wide, the first
		/// pair sits at x 4, 75 wide, the second at x 79, 90 wide.
		/// </summary>
		private void LayoutArgControls(Panel ArgList)
		{			
			ArgList.SuspendLayout();
			int wLabel = 75;  //default width
			int h = 21;
			int xlab = 4;
			int ylab = 0;
			//Loop through all the controls and resize them
			if (ArgList.Controls.Count > 0)
			{
				// Integer division, so with an odd control count the last control is not placed.
				int labs = ArgList.Controls.Count / 2;
				for (int i = 0; i < labs; i++)
				{
					//Get the widest label
					if (ArgList.Controls[i + labs].Width > 75)
					{
						wLabel = ArgList.Controls[i + labs].Width;
					}
					else
					{
						wLabel = 75;
					}

					// AutoSize is turned off so the caption keeps the size given on the next
					// lines.
					if (ArgList.Controls[i + labs] is Label)
						((Label)ArgList.Controls[i + labs]).AutoSize = false;
					ArgList.Controls[i].Size = new Size(wLabel, h);
					ArgList.Controls[i + labs].Size = ArgList.Controls[i].Size;
					ArgList.Controls[i].Location = new Point(xlab, h);
					ArgList.Controls[i + labs].Location = new Point(xlab, ylab);
					xlab = xlab + wLabel;

					// Drop-down inputs also get lists 5 pixels wider than the box.
					if (ArgList.Controls[i] is ComboBox)
					{
						ComboBox cb = (ComboBox)ArgList.Controls[i];
						cb.DropDownWidth = cb.Width + 5;
					}				
				}		
			}
			ArgList.ResumeLayout();
		}


        /// <summary>
        /// Fills an argument drop-down the first time it gets focus; the tag's ListFilled flag
        /// stops later focus changes from adding the names again. The tag also carries the phase
        /// code and the argument's index within that phase's array.
        /// </summary>
        private void cb_Enter(object sender, System.EventArgs e)
        {
	        ComboBox cb = (ComboBox)sender;		
	        PpInstructionArgumentData ArgumentData;
	        ComboBoxTagInfo ctag = (ComboBoxTagInfo)cb.Tag;
	        PpInstructionArgumentData[] InstructionArgumentDatas = GetArgDataArray(ctag.InstructionType);

	        if (!ctag.ListFilled)
	        {
		        ArgumentData = InstructionArgumentDatas[ctag.Index];
		        FillArgumentList(cb, ArgumentData);
		        ctag.ListFilled = true;
	        }

        }
        /// <summary>
        /// Adds the names of all task data of the argument's type, except the argument's current
        /// value, in alphabetical order. The hidden temporary combo box with Sorted set does the
        /// sorting before its items are copied across; for example names tool2, tool1, tool0 with
        /// current value tool1 are added as tool0, tool2.
        /// </summary>
        private void FillArgumentList(ComboBox cb, PpInstructionArgumentData  ArgumentData)
        {		
	        ComboBox cbTemp = new ComboBox();
	        cbTemp.Sorted = true;
	        cbTemp.DropDownStyle = ComboBoxStyle.DropDownList;
	        string value = ArgumentData.Value;
	        // Tool data is found by declaration type; every other type goes through the task's
	        // name lookup, whose Hashtable results come in no set order.
	        if (ArgumentData.DataType == "tooldata")
	        {
		        foreach (RsDataDeclaration dd in _Task.FindDataDeclarationsByType(typeof(RsToolData)))
		        {
			        if (value != dd.Name)
			        {
				        cbTemp.Items.Add(dd.Name);
			        }
		        }
	        }
	        else
	        {
		        LgTask logicTask = new LgTask(_Task);
                Hashtable datas = logicTask.GetDataNamesByTypeName(ArgumentData.DataType, true, ArgumentData.SyncReferencedData);

		        IDictionaryEnumerator en = datas.GetEnumerator();		
		        while (en.MoveNext())
		        {
			        if (value != (string)en.Value)
			        {			
				        cbTemp.Items.Add((string)en.Value);
			        }
		        }
	        }
	        for (int i =0;  i < cbTemp.Items.Count; i++)
	        {
		        cb.Items.Add((string)cbTemp.Items[i]);
	        }
        }


        /// <summary>
        /// Normalizes a typed argument value and raises EnableApply. The handler unsubscribes
        /// itself before writing cb.Text and subscribes again afterwards, because that write raises
        /// TextChanged again and would otherwise re-enter this method.
        /// </summary>
        private void cb_TextChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
		        ComboBox cb = (ComboBox)sender;
		        cb.TextChanged -= new System.EventHandler(cb_TextChanged);		
				
		        ComboBoxTagInfo ctag = (ComboBoxTagInfo)cb.Tag;
		        PpInstructionArgumentData[] InstructionArgumentDatas = GetArgDataArray(ctag.InstructionType);
		        PpInstructionArgumentData ArgumentData = InstructionArgumentDatas[ctag.Index];
		        // Blank text is left as typed; only num-based arguments are rewritten, through
		        // PpHelper.RapidNumValue with the argument's initial value.
		        string value =  cb.Text.Trim();
		        if (value.Length > 0)
		        {
                    if (ArgumentData.BaseDataType == "num" )
			        {
				        cb.Text = PpHelper.RapidNumValue(value, ArgumentData.InitValue,true);
			        }
		        }
		        cb.TextChanged += new System.EventHandler(cb_TextChanged);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }
        /// <summary>
        /// Only raises EnableApply; the new value is not stored here.
        /// </summary>
        private void nud_ValueChanged(object sender, System.EventArgs e)
        {		
	        if (_EditValues)
	        {
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }

        /// <summary>
        /// Maps a phase code to its argument array; an unknown code returns the Air array, and the
        /// result is null if that array was never assigned.
        /// </summary>
        private PpInstructionArgumentData[] GetArgDataArray(int InstructionType)
        {
	        switch (InstructionType)
	        {
		        case AIR:
			        return _AirInstructionArgumentDatas;
		        case APPROACH:
			        return _ApproachInstructionArgumentDatas;
		        case PROCSTART:
			        return _ProcStartInstructionArgumentDatas;
		        case PROCVIA:
			        return _ProcViaInstructionArgumentDatas;
		        case PROCEND:
			        return _ProcEndInstructionArgumentDatas;
		        case DEPART:
			        return  _DepartInstructionArgumentDatas;
		        default:
			        return  _AirInstructionArgumentDatas;
	        }
        }		
		/// <summary>
		/// Hides the template group while layout is suspended; ResumeLayoutAll must follow to apply
		/// layout and show the group again.
		/// </summary>
		private void SuspendLayoutAll()
		{
			this.SuspendLayout();
			_grTemplates.Visible = false;
		}

		private void ResumeLayoutAll()
		{
			this.ResumeLayout(true);
			_grTemplates.Visible = true;
		}

		
		/// <summary>
		/// Returns the selected motion entry of a phase, or null when its list has no selection;
		/// unknown codes read the Air row.
		/// </summary>
		private PpActiveMotionType GetActiveMotionType(int InstructionType)
		{
			switch (InstructionType)
			{
				case AIR:
					return (PpActiveMotionType)_cbAirMotionType.SelectedItem;
				case APPROACH:
					return (PpActiveMotionType)_cbApproachMotionType.SelectedItem;
				case PROCSTART:
					return (PpActiveMotionType)_cbProcStartMotionType.SelectedItem;
				case PROCVIA:
					return (PpActiveMotionType)_cbProcViaMotionType.SelectedItem;
				case PROCEND:
					return (PpActiveMotionType)_cbProcEndMotionType.SelectedItem;
				case DEPART:
					return (PpActiveMotionType)_cbDepartMotionType.SelectedItem;
				default :
					return (PpActiveMotionType)_cbAirMotionType.SelectedItem;
			}
		}

		/// <summary>
		/// Maps a phase code to that row's motion combo box; like the two lookups below, an unknown
		/// code falls back to the Air row, so it edits the Air controls.
		/// </summary>
		private ComboBox GetInstructionComboBox(int InstructionType)
		{
			switch (InstructionType)
			{
				case AIR:
					return _cbAirMotionType;
				case APPROACH:
					return _cbApproachMotionType;
				case PROCSTART:
					return _cbProcStartMotionType;
				case PROCVIA:
					return _cbProcViaMotionType;
				case PROCEND:
					return _cbProcEndMotionType;
				case DEPART:
					return _cbDepartMotionType;
				default :
					return _cbAirMotionType;
			}
		}

		/// <summary>
		/// Same mapping for the definition column.
		/// </summary>
		private ComboBox GetDefinitionComboBox(int InstructionType)
		{
			switch (InstructionType)
			{
				case AIR:
					return _cbAirDefinition;
				case APPROACH:
					return _cbApproachDefinition;
				case PROCSTART:
					return _cbProcStartDefinition;
				case PROCVIA:
					return _cbProcViaDefinition;
				case PROCEND:
					return _cbProcEndDefinition;
				case DEPART:
					return _cbDepartDefinition;
				default :
					return _cbAirDefinition;
			}
		}

		/// <summary>
		/// Same mapping for the process template column.
		/// </summary>
		private ComboBox GetProcessTemplateComboBox(int InstructionType)
		{
			switch (InstructionType)
			{
				case AIR:
					return _cbAirProcessTemplate;
				case APPROACH:
					return _cbApproachProcessTemplate;
				case PROCSTART:
					return _cbProcStartProcessTemplate;
				case PROCVIA:
					return _cbProcViaProcessTemplate;
				case PROCEND:
					return _cbProcEndProcessTemplate;
				case DEPART:
					return _cbDepartProcessTemplate;
				default :
					return _cbAirProcessTemplate;
			}
		}

        /// <summary>
        /// The six motion-type handlers only report the edit; the chosen entry is read from the
        /// combo box in ApplyChanges.
        /// </summary>
        private void _cbAirInstruction_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }

        private void _cbApproachInstruction_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	

	        }
        }

        private void _cbProcStartInstruction_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	

	        }
        }

        private void _cbProcViaInstruction_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	

	        }
        }

        private void _cbProcEndInstruction_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	

	        }
        }

        private void _cbDepartInstruction_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	

	        }
        }


        /// <summary>
        /// Builds the Air arguments from the row's current, possibly unapplied, selections and
        /// shows them. The handler reads the selected items directly, so a row with an empty list
        /// throws here instead of opening the dialog.
        /// </summary>
        private void _lbAir_DoubleClick(object sender, System.EventArgs e)
        {
	        //Instruction has changed need to fill Instruction data 		
	        PpActiveMotionType type = (PpActiveMotionType)_cbAirMotionType.SelectedItem;
	        string DefinitionName = _cbAirDefinition.SelectedItem.ToString();
            string tempName = _cbAirProcessTemplate.SelectedItem.ToString();
	        // The result goes into the shared _InstructionArgumentDatas, replacing whatever the
	        // last double-click of any phase left there.
	        _InstructionArgumentDatas = ApplicationProperty.GetPpInstructionArgumentDatas(_Task,DefinitionName, tempName, AIR, type.MotionType);
	        FillInstArgumentPanel(AIR ,_InstructionArgumentDatas);
        }

        /// <summary>
        /// Same steps as the Air handler, for the Approach row.
        /// </summary>
        private void _lbApproach_DoubleClick(object sender, System.EventArgs e)
        {
	        //Instruction has changed need to fill Instruction data 
	        PpActiveMotionType type = (PpActiveMotionType)_cbApproachMotionType.SelectedItem;
            string DefinitionName = _cbApproachDefinition.SelectedItem.ToString();
            string tempName = _cbApproachProcessTemplate.SelectedItem.ToString();
	        _InstructionArgumentDatas = ApplicationProperty.GetPpInstructionArgumentDatas(_Task,DefinitionName,tempName, APPROACH, type.MotionType);
	        FillInstArgumentPanel(APPROACH,_InstructionArgumentDatas);
        }

        private void _lbProcStart_DoubleClick(object sender, System.EventArgs e)
        {
	        //Instruction has changed need to fill Instruction data 
	        PpActiveMotionType type = (PpActiveMotionType)_cbProcStartMotionType.SelectedItem;
            string DefinitionName = _cbProcStartDefinition.SelectedItem.ToString();
            string tempName = _cbProcStartProcessTemplate.SelectedItem.ToString();
	        _InstructionArgumentDatas = ApplicationProperty.GetPpInstructionArgumentDatas(_Task, DefinitionName, tempName, PROCSTART, type.MotionType);
	        FillInstArgumentPanel(PROCSTART,_InstructionArgumentDatas);
        }

        private void _lbProcVia_DoubleClick(object sender, System.EventArgs e)
        {
	        //Instruction has changed need to fill Instruction data 
	        PpActiveMotionType type = (PpActiveMotionType)_cbProcViaMotionType.SelectedItem;
            string DefinitionName = _cbProcViaDefinition.SelectedItem.ToString();
            string tempName = _cbProcViaProcessTemplate.SelectedItem.ToString();
            _InstructionArgumentDatas = ApplicationProperty.GetPpInstructionArgumentDatas(_Task, DefinitionName, tempName, PROCVIA, type.MotionType);
	        FillInstArgumentPanel(PROCVIA,_InstructionArgumentDatas);
        }

        private void _lbProcEnd_DoubleClick(object sender, System.EventArgs e)
        {
	        //Instruction has changed need to fill Instruction data 
	        PpActiveMotionType type = (PpActiveMotionType)_cbProcEndMotionType.SelectedItem;
            string DefinitionName = _cbProcEndDefinition.SelectedItem.ToString();
            string tempName = _cbProcEndProcessTemplate.SelectedItem.ToString();
	        _InstructionArgumentDatas = ApplicationProperty.GetPpInstructionArgumentDatas(_Task,DefinitionName, tempName, PROCEND, type.MotionType);
	        FillInstArgumentPanel(PROCEND ,_InstructionArgumentDatas);
        }

        private void _lbDepart_DoubleClick(object sender, System.EventArgs e)
        {
	        //Instruction has changed need to fill Instruction data 
	        PpActiveMotionType type = (PpActiveMotionType)_cbDepartMotionType.SelectedItem;
            string DefinitionName = _cbDepartDefinition.SelectedItem.ToString();
            string tempName = _cbDepartProcessTemplate.SelectedItem.ToString();
	        _InstructionArgumentDatas = ApplicationProperty.GetPpInstructionArgumentDatas(_Task, DefinitionName, tempName, DEPART, type.MotionType);
	        FillInstArgumentPanel(DEPART,_InstructionArgumentDatas);
        }

        /// <summary>
        /// Definition handlers cascade downward: a new definition refills the template list, which
        /// in turn refills the motion list, and then EnableApply is raised. During UpdateControl
        /// _EditValues is false and the cascade is skipped.
        /// </summary>
        private void _cbAirDefinition_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string name = _cbAirDefinition.SelectedItem.ToString();
                FillProcesstemplateInstComboBox(AIR, name);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }

        /// <summary>
        /// Template handlers refill only the motion list, using the definition currently selected
        /// in the same row, and then raise EnableApply.
        /// </summary>
        private void _cbAirProcessTemplate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string definitionName = _cbAirDefinition.SelectedItem.ToString();
                string selectedItem = _cbAirProcessTemplate.SelectedItem.ToString();
                FillInstComboBox(AIR, definitionName, selectedItem);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }


        /// <summary>
        /// Same cascade as the Air definition handler, for the Approach row.
        /// </summary>
        private void _cbApproachDefinition_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string name = _cbApproachDefinition.SelectedItem.ToString();
                FillProcesstemplateInstComboBox(APPROACH, name);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }

        /// <summary>
        /// Same as the Air template handler, for the Approach row.
        /// </summary>
        private void _cbApproachProcessTemplate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string definitionName = _cbApproachDefinition.SelectedItem.ToString();
                string selectedItem = _cbApproachProcessTemplate.SelectedItem.ToString();
                FillInstComboBox(APPROACH, definitionName, selectedItem);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }

        private void _cbProcStartDefinition_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string name = _cbProcStartDefinition.SelectedItem.ToString();
                FillProcesstemplateInstComboBox(PROCSTART, name);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }

        private void _cbProcStartProcessTemplate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string definitionName = _cbProcStartDefinition.SelectedItem.ToString();
                string selectedItem = _cbProcStartProcessTemplate.SelectedItem.ToString();
                FillInstComboBox(PROCSTART, definitionName, selectedItem);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }

        private void _cbProcViaDefinition_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string name = _cbProcViaDefinition.SelectedItem.ToString();
                FillProcesstemplateInstComboBox(PROCVIA, name);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }
        private void _cbProcViaProcessTemplate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string definitionName = _cbProcViaDefinition.SelectedItem.ToString();
                string selectedItem = _cbProcViaProcessTemplate.SelectedItem.ToString();
                FillInstComboBox(PROCVIA, definitionName, selectedItem);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }

        private void _cbProcEndDefinition_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string name = _cbProcEndDefinition.SelectedItem.ToString();
                FillProcesstemplateInstComboBox(PROCEND, name);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }
        private void _cbProcEndProcessTemplate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string definitionName = _cbProcEndDefinition.SelectedItem.ToString();
                string selectedItem = _cbProcEndProcessTemplate.SelectedItem.ToString();
                FillInstComboBox(PROCEND, definitionName, selectedItem);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }

        private void _cbDepartDefinition_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string name = _cbDepartDefinition.SelectedItem.ToString();
                FillProcesstemplateInstComboBox(DEPART, name);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }

        private void _cbDepartProcessTemplate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	        if (_EditValues)
	        {
                //Set process template at first based on the defined process definition
                string definitionName = _cbDepartDefinition.SelectedItem.ToString();
                string selectedItem = _cbDepartProcessTemplate.SelectedItem.ToString();
                FillInstComboBox(DEPART, definitionName, selectedItem);
		        EventArgs e2 = new EventArgs();
		        if(EnableApply!=null)
		        {
			        EnableApply(this,e2);
		        }	
	        }
        }
	#region " Windows Form Designer generated code "

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer's container, which owns the tooltip, then lets the base class
			// release the child controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer Components
		/// <summary>
		/// Created in InitializeComponent; _toolTip is registered with it, so Dispose releases the
		/// tooltip through this container.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label _lbAir;
		private System.Windows.Forms.ToolTip _toolTip;
		private System.Windows.Forms.Label _lbApproach;
		private System.Windows.Forms.Label _lbProcStart;
		private System.Windows.Forms.Label _lbProcVia;
		private System.Windows.Forms.Label _lbProcEnd;
		private System.Windows.Forms.Label _lbDepart;
		private System.Windows.Forms.ComboBox _cbAirMotionType;
		private System.Windows.Forms.ComboBox _cbApproachMotionType;
		private System.Windows.Forms.ComboBox _cbProcStartMotionType;
		private System.Windows.Forms.ComboBox _cbProcViaMotionType;
		private System.Windows.Forms.ComboBox _cbProcEndMotionType;
		private System.Windows.Forms.ComboBox _cbDepartMotionType;
		private System.Windows.Forms.GroupBox _grTemplates;
		private System.Windows.Forms.Label _lbVirtualMachiningTemplateName;
		private System.Windows.Forms.Label _lMachiningTemplateName;
		private System.Windows.Forms.ComboBox _cbAirDefinition;
		private System.Windows.Forms.Label _lbDefinitionName;
		private System.Windows.Forms.Label _lbType;
		private System.Windows.Forms.Label _lbProcessTemplateName;
		private System.Windows.Forms.Label _lbMotionType;
		private System.Windows.Forms.ComboBox _cbApproachProcessTemplate;
		private System.Windows.Forms.ComboBox _cbApproachDefinition;
		private System.Windows.Forms.ComboBox _cbAirProcessTemplate;
		private System.Windows.Forms.ComboBox _cbDepartDefinition;
		private System.Windows.Forms.ComboBox _cbProcEndDefinition;
		private System.Windows.Forms.ComboBox _cbProcViaDefinition;
		private System.Windows.Forms.ComboBox _cbProcStartDefinition;
		private System.Windows.Forms.ComboBox _cbDepartProcessTemplate;
		private System.Windows.Forms.ComboBox _cbProcEndProcessTemplate;
		private System.Windows.Forms.ComboBox _cbProcViaProcessTemplate;
		private System.Windows.Forms.ComboBox _cbProcStartProcessTemplate;
		#endregion

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._lbAir = new System.Windows.Forms.Label();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this._lbApproach = new System.Windows.Forms.Label();
			this._lbProcStart = new System.Windows.Forms.Label();
			this._lbProcVia = new System.Windows.Forms.Label();
			this._lbProcEnd = new System.Windows.Forms.Label();
			this._lbDepart = new System.Windows.Forms.Label();
			this._cbAirMotionType = new System.Windows.Forms.ComboBox();
			this._cbApproachMotionType = new System.Windows.Forms.ComboBox();
			this._cbProcStartMotionType = new System.Windows.Forms.ComboBox();
			this._cbProcViaMotionType = new System.Windows.Forms.ComboBox();
			this._cbProcEndMotionType = new System.Windows.Forms.ComboBox();
			this._cbDepartMotionType = new System.Windows.Forms.ComboBox();
			this._grTemplates = new System.Windows.Forms.GroupBox();
			this._cbDepartDefinition = new System.Windows.Forms.ComboBox();
			this._cbProcEndDefinition = new System.Windows.Forms.ComboBox();
			this._cbProcViaDefinition = new System.Windows.Forms.ComboBox();
			this._cbProcStartDefinition = new System.Windows.Forms.ComboBox();
			this._cbDepartProcessTemplate = new System.Windows.Forms.ComboBox();
			this._cbProcEndProcessTemplate = new System.Windows.Forms.ComboBox();
			this._cbProcViaProcessTemplate = new System.Windows.Forms.ComboBox();
			this._cbProcStartProcessTemplate = new System.Windows.Forms.ComboBox();
			this._cbApproachProcessTemplate = new System.Windows.Forms.ComboBox();
			this._cbApproachDefinition = new System.Windows.Forms.ComboBox();
			this._cbAirProcessTemplate = new System.Windows.Forms.ComboBox();
			this._lbMotionType = new System.Windows.Forms.Label();
			this._lbProcessTemplateName = new System.Windows.Forms.Label();
			this._lbDefinitionName = new System.Windows.Forms.Label();
			this._lbType = new System.Windows.Forms.Label();
			this._cbAirDefinition = new System.Windows.Forms.ComboBox();
			this._lbVirtualMachiningTemplateName = new System.Windows.Forms.Label();
			this._lMachiningTemplateName = new System.Windows.Forms.Label();
			this._grTemplates.SuspendLayout();
			this.SuspendLayout();
			// 
			// _lbAir
			// 
			this._lbAir.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._lbAir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lbAir.Location = new System.Drawing.Point(10, 41);
			this._lbAir.Name = "_lbAir";
			this._lbAir.Size = new System.Drawing.Size(100, 21);
			this._lbAir.TabIndex = 5;
			this._lbAir.Text = "Air";
			this._lbAir.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._lbAir.DoubleClick += new System.EventHandler(this._lbAir_DoubleClick);
			// 
			// _lbApproach
			// 
			this._lbApproach.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._lbApproach.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lbApproach.Location = new System.Drawing.Point(10, 62);
			this._lbApproach.Name = "_lbApproach";
			this._lbApproach.Size = new System.Drawing.Size(100, 21);
			this._lbApproach.TabIndex = 9;
			this._lbApproach.Text = "Approach";
			this._lbApproach.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._lbApproach.DoubleClick += new System.EventHandler(this._lbApproach_DoubleClick);
			// 
			// _lbProcStart
			// 
			this._lbProcStart.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._lbProcStart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lbProcStart.Location = new System.Drawing.Point(10, 83);
			this._lbProcStart.Name = "_lbProcStart";
			this._lbProcStart.Size = new System.Drawing.Size(100, 21);
			this._lbProcStart.TabIndex = 13;
			this._lbProcStart.Text = "ProcStart";
			this._lbProcStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._lbProcStart.DoubleClick += new System.EventHandler(this._lbProcStart_DoubleClick);
			// 
			// _lbProcVia
			// 
			this._lbProcVia.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._lbProcVia.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lbProcVia.Location = new System.Drawing.Point(10, 104);
			this._lbProcVia.Name = "_lbProcVia";
			this._lbProcVia.Size = new System.Drawing.Size(100, 21);
			this._lbProcVia.TabIndex = 17;
			this._lbProcVia.Text = "ProcVia";
			this._lbProcVia.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._lbProcVia.DoubleClick += new System.EventHandler(this._lbProcVia_DoubleClick);
			// 
			// _lbProcEnd
			// 
			this._lbProcEnd.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._lbProcEnd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lbProcEnd.Location = new System.Drawing.Point(10, 125);
			this._lbProcEnd.Name = "_lbProcEnd";
			this._lbProcEnd.Size = new System.Drawing.Size(100, 21);
			this._lbProcEnd.TabIndex = 21;
			this._lbProcEnd.Text = "ProcEnd";
			this._lbProcEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._lbProcEnd.DoubleClick += new System.EventHandler(this._lbProcEnd_DoubleClick);
			// 
			// _lbDepart
			// 
			this._lbDepart.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._lbDepart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lbDepart.Location = new System.Drawing.Point(10, 146);
			this._lbDepart.Name = "_lbDepart";
			this._lbDepart.Size = new System.Drawing.Size(100, 21);
			this._lbDepart.TabIndex = 25;
			this._lbDepart.Text = "Depart";
			this._lbDepart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._lbDepart.DoubleClick += new System.EventHandler(this._lbDepart_DoubleClick);
			// 
			// _cbAirMotionType
			// 
			this._cbAirMotionType.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbAirMotionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbAirMotionType.FormattingEnabled = true;
			this._cbAirMotionType.Location = new System.Drawing.Point(381, 41);
			this._cbAirMotionType.Name = "_cbAirMotionType";
			this._cbAirMotionType.Size = new System.Drawing.Size(135, 21);
			this._cbAirMotionType.TabIndex = 8;
			this._cbAirMotionType.SelectedIndexChanged += new System.EventHandler(this._cbAirInstruction_SelectedIndexChanged);
			// 
			// _cbApproachMotionType
			// 
			this._cbApproachMotionType.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbApproachMotionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbApproachMotionType.FormattingEnabled = true;
			this._cbApproachMotionType.Location = new System.Drawing.Point(381, 62);
			this._cbApproachMotionType.Name = "_cbApproachMotionType";
			this._cbApproachMotionType.Size = new System.Drawing.Size(135, 21);
			this._cbApproachMotionType.TabIndex = 12;
			this._cbApproachMotionType.SelectedIndexChanged += new System.EventHandler(this._cbApproachInstruction_SelectedIndexChanged);
			// 
			// _cbProcStartMotionType
			// 
			this._cbProcStartMotionType.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbProcStartMotionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbProcStartMotionType.FormattingEnabled = true;
			this._cbProcStartMotionType.Location = new System.Drawing.Point(381, 83);
			this._cbProcStartMotionType.Name = "_cbProcStartMotionType";
			this._cbProcStartMotionType.Size = new System.Drawing.Size(135, 21);
			this._cbProcStartMotionType.TabIndex = 16;
			this._cbProcStartMotionType.SelectedIndexChanged += new System.EventHandler(this._cbProcStartInstruction_SelectedIndexChanged);
			// 
			// _cbProcViaMotionType
			// 
			this._cbProcViaMotionType.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbProcViaMotionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbProcViaMotionType.FormattingEnabled = true;
			this._cbProcViaMotionType.Location = new System.Drawing.Point(381, 104);
			this._cbProcViaMotionType.Name = "_cbProcViaMotionType";
			this._cbProcViaMotionType.Size = new System.Drawing.Size(135, 21);
			this._cbProcViaMotionType.TabIndex = 20;
			this._cbProcViaMotionType.SelectedIndexChanged += new System.EventHandler(this._cbProcViaInstruction_SelectedIndexChanged);
			// 
			// _cbProcEndMotionType
			// 
			this._cbProcEndMotionType.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbProcEndMotionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbProcEndMotionType.FormattingEnabled = true;
			this._cbProcEndMotionType.Location = new System.Drawing.Point(381, 125);
			this._cbProcEndMotionType.Name = "_cbProcEndMotionType";
			this._cbProcEndMotionType.Size = new System.Drawing.Size(135, 21);
			this._cbProcEndMotionType.TabIndex = 24;
			this._cbProcEndMotionType.SelectedIndexChanged += new System.EventHandler(this._cbProcEndInstruction_SelectedIndexChanged);
			// 
			// _cbDepartMotionType
			// 
			this._cbDepartMotionType.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbDepartMotionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbDepartMotionType.FormattingEnabled = true;
			this._cbDepartMotionType.Location = new System.Drawing.Point(381, 146);
			this._cbDepartMotionType.Name = "_cbDepartMotionType";
			this._cbDepartMotionType.Size = new System.Drawing.Size(135, 21);
			this._cbDepartMotionType.TabIndex = 28;
			this._cbDepartMotionType.SelectedIndexChanged += new System.EventHandler(this._cbDepartInstruction_SelectedIndexChanged);
			// 
			// _grTemplates
			// 
			this._grTemplates.Controls.Add(this._cbDepartDefinition);
			this._grTemplates.Controls.Add(this._cbProcEndDefinition);
			this._grTemplates.Controls.Add(this._cbProcViaDefinition);
			this._grTemplates.Controls.Add(this._cbProcStartDefinition);
			this._grTemplates.Controls.Add(this._cbDepartProcessTemplate);
			this._grTemplates.Controls.Add(this._cbProcEndProcessTemplate);
			this._grTemplates.Controls.Add(this._cbProcViaProcessTemplate);
			this._grTemplates.Controls.Add(this._cbProcStartProcessTemplate);
			this._grTemplates.Controls.Add(this._cbApproachProcessTemplate);
			this._grTemplates.Controls.Add(this._cbApproachDefinition);
			this._grTemplates.Controls.Add(this._cbAirProcessTemplate);
			this._grTemplates.Controls.Add(this._lbMotionType);
			this._grTemplates.Controls.Add(this._lbProcessTemplateName);
			this._grTemplates.Controls.Add(this._lbDefinitionName);
			this._grTemplates.Controls.Add(this._lbType);
			this._grTemplates.Controls.Add(this._cbAirDefinition);
			this._grTemplates.Controls.Add(this._lbAir);
			this._grTemplates.Controls.Add(this._cbAirMotionType);
			this._grTemplates.Controls.Add(this._cbDepartMotionType);
			this._grTemplates.Controls.Add(this._lbApproach);
			this._grTemplates.Controls.Add(this._cbProcEndMotionType);
			this._grTemplates.Controls.Add(this._cbApproachMotionType);
			this._grTemplates.Controls.Add(this._cbProcViaMotionType);
			this._grTemplates.Controls.Add(this._lbProcStart);
			this._grTemplates.Controls.Add(this._cbProcStartMotionType);
			this._grTemplates.Controls.Add(this._lbDepart);
			this._grTemplates.Controls.Add(this._lbProcVia);
			this._grTemplates.Controls.Add(this._lbProcEnd);
			this._grTemplates.Location = new System.Drawing.Point(24, 42);
			this._grTemplates.Name = "_grTemplates";
			this._grTemplates.Size = new System.Drawing.Size(544, 188);
			this._grTemplates.TabIndex = 3;
			this._grTemplates.TabStop = false;
			this._grTemplates.Text = "Templates";
			// 
			// _cbDepartDefinition
			// 
			this._cbDepartDefinition.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbDepartDefinition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbDepartDefinition.FormattingEnabled = true;
			this._cbDepartDefinition.Location = new System.Drawing.Point(111, 146);
			this._cbDepartDefinition.Name = "_cbDepartDefinition";
			this._cbDepartDefinition.Size = new System.Drawing.Size(135, 21);
			this._cbDepartDefinition.TabIndex = 26;
			this._cbDepartDefinition.SelectedIndexChanged += new System.EventHandler(this._cbDepartDefinition_SelectedIndexChanged);
			// 
			// _cbProcEndDefinition
			// 
			this._cbProcEndDefinition.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbProcEndDefinition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbProcEndDefinition.FormattingEnabled = true;
			this._cbProcEndDefinition.Location = new System.Drawing.Point(111, 125);
			this._cbProcEndDefinition.Name = "_cbProcEndDefinition";
			this._cbProcEndDefinition.Size = new System.Drawing.Size(135, 21);
			this._cbProcEndDefinition.TabIndex = 22;
			this._cbProcEndDefinition.SelectedIndexChanged += new System.EventHandler(this._cbProcEndDefinition_SelectedIndexChanged);
			// 
			// _cbProcViaDefinition
			// 
			this._cbProcViaDefinition.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbProcViaDefinition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbProcViaDefinition.FormattingEnabled = true;
			this._cbProcViaDefinition.Location = new System.Drawing.Point(111, 104);
			this._cbProcViaDefinition.Name = "_cbProcViaDefinition";
			this._cbProcViaDefinition.Size = new System.Drawing.Size(135, 21);
			this._cbProcViaDefinition.TabIndex = 18;
			this._cbProcViaDefinition.SelectedIndexChanged += new System.EventHandler(this._cbProcViaDefinition_SelectedIndexChanged);
			// 
			// _cbProcStartDefinition
			// 
			this._cbProcStartDefinition.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbProcStartDefinition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbProcStartDefinition.FormattingEnabled = true;
			this._cbProcStartDefinition.Location = new System.Drawing.Point(111, 83);
			this._cbProcStartDefinition.Name = "_cbProcStartDefinition";
			this._cbProcStartDefinition.Size = new System.Drawing.Size(135, 21);
			this._cbProcStartDefinition.TabIndex = 14;
			this._cbProcStartDefinition.SelectedIndexChanged += new System.EventHandler(this._cbProcStartDefinition_SelectedIndexChanged);
			// 
			// _cbDepartProcessTemplate
			// 
			this._cbDepartProcessTemplate.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbDepartProcessTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbDepartProcessTemplate.FormattingEnabled = true;
			this._cbDepartProcessTemplate.Location = new System.Drawing.Point(246, 146);
			this._cbDepartProcessTemplate.Name = "_cbDepartProcessTemplate";
			this._cbDepartProcessTemplate.Size = new System.Drawing.Size(135, 21);
			this._cbDepartProcessTemplate.TabIndex = 27;
			this._cbDepartProcessTemplate.SelectedIndexChanged += new System.EventHandler(this._cbDepartProcessTemplate_SelectedIndexChanged);
			// 
			// _cbProcEndProcessTemplate
			// 
			this._cbProcEndProcessTemplate.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbProcEndProcessTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbProcEndProcessTemplate.FormattingEnabled = true;
			this._cbProcEndProcessTemplate.Location = new System.Drawing.Point(246, 125);
			this._cbProcEndProcessTemplate.Name = "_cbProcEndProcessTemplate";
			this._cbProcEndProcessTemplate.Size = new System.Drawing.Size(135, 21);
			this._cbProcEndProcessTemplate.TabIndex = 23;
			this._cbProcEndProcessTemplate.SelectedIndexChanged += new System.EventHandler(this._cbProcEndProcessTemplate_SelectedIndexChanged);
			// 
			// _cbProcViaProcessTemplate
			// 
			this._cbProcViaProcessTemplate.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbProcViaProcessTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbProcViaProcessTemplate.FormattingEnabled = true;
			this._cbProcViaProcessTemplate.Location = new System.Drawing.Point(246, 104);
			this._cbProcViaProcessTemplate.Name = "_cbProcViaProcessTemplate";
			this._cbProcViaProcessTemplate.Size = new System.Drawing.Size(135, 21);
			this._cbProcViaProcessTemplate.TabIndex = 19;
			this._cbProcViaProcessTemplate.SelectedIndexChanged += new System.EventHandler(this._cbProcViaProcessTemplate_SelectedIndexChanged);
			// 
			// _cbProcStartProcessTemplate
			// 
			this._cbProcStartProcessTemplate.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbProcStartProcessTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbProcStartProcessTemplate.FormattingEnabled = true;
			this._cbProcStartProcessTemplate.Location = new System.Drawing.Point(246, 83);
			this._cbProcStartProcessTemplate.Name = "_cbProcStartProcessTemplate";
			this._cbProcStartProcessTemplate.Size = new System.Drawing.Size(135, 21);
			this._cbProcStartProcessTemplate.TabIndex = 15;
			this._cbProcStartProcessTemplate.SelectedIndexChanged += new System.EventHandler(this._cbProcStartProcessTemplate_SelectedIndexChanged);
			// 
			// _cbApproachProcessTemplate
			// 
			this._cbApproachProcessTemplate.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbApproachProcessTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbApproachProcessTemplate.FormattingEnabled = true;
			this._cbApproachProcessTemplate.Location = new System.Drawing.Point(246, 62);
			this._cbApproachProcessTemplate.Name = "_cbApproachProcessTemplate";
			this._cbApproachProcessTemplate.Size = new System.Drawing.Size(135, 21);
			this._cbApproachProcessTemplate.TabIndex = 11;
			this._cbApproachProcessTemplate.SelectedIndexChanged += new System.EventHandler(this._cbApproachProcessTemplate_SelectedIndexChanged);
			// 
			// _cbApproachDefinition
			// 
			this._cbApproachDefinition.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbApproachDefinition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbApproachDefinition.FormattingEnabled = true;
			this._cbApproachDefinition.Location = new System.Drawing.Point(111, 62);
			this._cbApproachDefinition.Name = "_cbApproachDefinition";
			this._cbApproachDefinition.Size = new System.Drawing.Size(135, 21);
			this._cbApproachDefinition.TabIndex = 10;
			this._cbApproachDefinition.SelectedIndexChanged += new System.EventHandler(this._cbApproachDefinition_SelectedIndexChanged);
			// 
			// _cbAirProcessTemplate
			// 
			this._cbAirProcessTemplate.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbAirProcessTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbAirProcessTemplate.FormattingEnabled = true;
			this._cbAirProcessTemplate.Location = new System.Drawing.Point(246, 41);
			this._cbAirProcessTemplate.Name = "_cbAirProcessTemplate";
			this._cbAirProcessTemplate.Size = new System.Drawing.Size(135, 21);
			this._cbAirProcessTemplate.TabIndex = 7;
			this._cbAirProcessTemplate.SelectedIndexChanged += new System.EventHandler(this._cbAirProcessTemplate_SelectedIndexChanged);
			// 
			// _lbMotionType
			// 
			this._lbMotionType.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._lbMotionType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lbMotionType.Location = new System.Drawing.Point(381, 21);
			this._lbMotionType.Name = "_lbMotionType";
			this._lbMotionType.Size = new System.Drawing.Size(135, 20);
			this._lbMotionType.TabIndex = 4;
			this._lbMotionType.Text = "Motion Type";
			this._lbMotionType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lbProcessTemplateName
			// 
			this._lbProcessTemplateName.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._lbProcessTemplateName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lbProcessTemplateName.Location = new System.Drawing.Point(246, 21);
			this._lbProcessTemplateName.Name = "_lbProcessTemplateName";
			this._lbProcessTemplateName.Size = new System.Drawing.Size(135, 20);
			this._lbProcessTemplateName.TabIndex = 3;
			this._lbProcessTemplateName.Text = "Process Template";
			this._lbProcessTemplateName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lbDefinitionName
			// 
			this._lbDefinitionName.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._lbDefinitionName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lbDefinitionName.Location = new System.Drawing.Point(111, 21);
			this._lbDefinitionName.Name = "_lbDefinitionName";
			this._lbDefinitionName.Size = new System.Drawing.Size(135, 20);
			this._lbDefinitionName.TabIndex = 2;
			this._lbDefinitionName.Text = "Definition";
			this._lbDefinitionName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lbType
			// 
			this._lbType.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._lbType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lbType.Location = new System.Drawing.Point(10, 21);
			this._lbType.Name = "_lbType";
			this._lbType.Size = new System.Drawing.Size(101, 20);
			this._lbType.TabIndex = 1;
			this._lbType.Text = "Type";
			this._lbType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _cbAirDefinition
			// 
			this._cbAirDefinition.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._cbAirDefinition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbAirDefinition.FormattingEnabled = true;
			this._cbAirDefinition.Location = new System.Drawing.Point(111, 41);
			this._cbAirDefinition.Name = "_cbAirDefinition";
			this._cbAirDefinition.Size = new System.Drawing.Size(135, 21);
			this._cbAirDefinition.TabIndex = 6;
			this._cbAirDefinition.SelectedIndexChanged += new System.EventHandler(this._cbAirDefinition_SelectedIndexChanged);
			// 
			// _lbVirtualMachiningTemplateName
			// 
			this._lbVirtualMachiningTemplateName.AutoSize = true;
			this._lbVirtualMachiningTemplateName.Location = new System.Drawing.Point(30, 12);
			this._lbVirtualMachiningTemplateName.Name = "_lbVirtualMachiningTemplateName";
			this._lbVirtualMachiningTemplateName.Size = new System.Drawing.Size(134, 13);
			this._lbVirtualMachiningTemplateName.TabIndex = 1;
			this._lbVirtualMachiningTemplateName.Text = "Machining Template Name";
			this._lbVirtualMachiningTemplateName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lMachiningTemplateName
			// 
			this._lMachiningTemplateName.BackColor = System.Drawing.SystemColors.Window;
			this._lMachiningTemplateName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lMachiningTemplateName.Location = new System.Drawing.Point(176, 8);
			this._lMachiningTemplateName.Name = "_lMachiningTemplateName";
			this._lMachiningTemplateName.Size = new System.Drawing.Size(278, 21);
			this._lMachiningTemplateName.TabIndex = 2;
			this._lMachiningTemplateName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ucMachiningProcessProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._lMachiningTemplateName);
			this.Controls.Add(this._lbVirtualMachiningTemplateName);
			this.Controls.Add(this._grTemplates);
			this.Name = "ucMachiningProcessProperties";
			this.Size = new System.Drawing.Size(587, 266);
			this._grTemplates.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion

	}
}
