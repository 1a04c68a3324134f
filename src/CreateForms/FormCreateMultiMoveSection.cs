/*
 * Builds a docked panel whose two group boxes list the arguments of the SyncMoveOn and SyncMoveOff
 * instruction templates as label/value rows, one row per argument. UpdateControl loads argument
 * data for the active path's controller task, fills both groups and lays them out. Combo box
 * handlers then keep the argument arrays and the Apply button in step as the user picks, types or
 * creates data. Apply copies control state into the arrays and raises ApplyPressed.
 * SyncMoveOnInstruction and SyncMoveOffInstruction then build fresh instructions with every
 * modified argument applied. The _SetValues flag stays false while code rebuilds or changes
 * controls, so the handlers ignore those changes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.GenericData;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms 
{
	public class FormCreateMultiMoveSection : DRAVEVIO.Robotics.RSPP.Machining.EditForms.DoubleBufferUserControl
	{
		#region variables
		/// <summary>
		/// Raised twice around creating new data from the create-new combo entry: first with action
		/// 0 before the data is created, then with action 1 once creation has finished or failed.
		/// </summary>
		public delegate void CreateMultiMoveSectionCreateGenDataEvent(object sender, PathViewEventData e);
		public event CreateMultiMoveSectionCreateGenDataEvent CreateGenData;
		public delegate void CreateMultiMoveSectionEventHandler(object sender, EventArgs e);
		public event CreateMultiMoveSectionEventHandler CancelPressed;
		public event CreateMultiMoveSectionEventHandler ApplyPressed;
		string _ModuleName = "module1";
		/// <summary>
		/// Height of every argument row in pixels; BuildControls sizes the groups from it and
		/// AdjustInstArgumentControlLocation sizes the rows from it.
		/// </summary>
		int _ControlHeight=20;
		private DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.PpActionInstructionTemplate _TmplSyncMoveOn = new PpActionInstructionTemplate("SyncMoveOn", "Default");
		private DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.PpActionInstructionTemplate _TmplSyncMoveOff = new PpActionInstructionTemplate("SyncMoveOff", "Default");
		#endregion
        private System.Windows.Forms.Label m_lbInstruction;
		private System.Windows.Forms.Button m_Cancel;
		private System.Windows.Forms.Button m_Apply;
        private string _Header;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label m_Instruction;
        private int _ControllerIndex;
        private int _TaskIndex;
        private string _PathName;
        /// <summary>
        /// Guard flag for the Layout, SelectedIndexChanged and TextChanged handlers, which do
        /// nothing while it is false. UpdateControl sets it true only after both groups are filled.
        /// </summary>
        private bool _SetValues = false;
        public bool FormVisible=false;
        /// <summary>
        /// Argument data for SyncMoveOn; element i belongs to label control i and value control i +
        /// Length in m_SyncMoveOn.
        /// </summary>
        PpInstructionArgumentData[] InstructionArgumentDatas;
        private DRAVEVIO.Robotics.RSPP.Machining.EditForms.DoubleBufferGroupBox m_SyncMoveOff;
        private DRAVEVIO.Robotics.RSPP.Machining.EditForms.DoubleBufferGroupBox m_SyncMoveOn;
        /// <summary>
        /// Argument data for SyncMoveOff, indexed the same way against the controls of
        /// m_SyncMoveOff.
        /// </summary>
        PpInstructionArgumentData[] InstArgDatasSyncMoveOff;
        private Point _StartLocation;
        public FormCreateMultiMoveSection(string Header, Point StartLocation)
        {
            // The header becomes the panel text only when UpdateControl runs.
            _Header = Header;
            _StartLocation = StartLocation;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            BuildControls();
        }
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lbInstruction = new System.Windows.Forms.Label();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_Apply = new System.Windows.Forms.Button();
			this.m_Instruction = new System.Windows.Forms.Label();
			this.m_SyncMoveOff = new DRAVEVIO.Robotics.RSPP.Machining.EditForms.DoubleBufferGroupBox();
			this.m_SyncMoveOn = new DRAVEVIO.Robotics.RSPP.Machining.EditForms.DoubleBufferGroupBox();
			this.SuspendLayout();
			// 
			// m_lbInstruction
			// 
			this.m_lbInstruction.AutoSize = true;
			this.m_lbInstruction.Location = new System.Drawing.Point(8, 8);
			this.m_lbInstruction.Name = "m_lbInstruction";
			this.m_lbInstruction.Size = new System.Drawing.Size(95, 13);
			this.m_lbInstruction.TabIndex = 1;
			this.m_lbInstruction.Text = "Create Instructions";
			// 
			// m_Cancel
			// 
			this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Cancel.Location = new System.Drawing.Point(318, 283);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(75, 24);
			this.m_Cancel.TabIndex = 6;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// m_Apply
			// 
			this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Apply.Location = new System.Drawing.Point(232, 283);
			this.m_Apply.Name = "m_Apply";
			this.m_Apply.Size = new System.Drawing.Size(75, 24);
			this.m_Apply.TabIndex = 5;
			this.m_Apply.Text = "Apply";
			this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
			// 
			// m_Instruction
			// 
			this.m_Instruction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Instruction.BackColor = System.Drawing.SystemColors.Window;
			this.m_Instruction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_Instruction.Location = new System.Drawing.Point(8, 30);
			this.m_Instruction.Name = "m_Instruction";
			this.m_Instruction.Size = new System.Drawing.Size(385, 20);
			this.m_Instruction.TabIndex = 2;
			this.m_Instruction.Text = "SyncMoveOn";
			this.m_Instruction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_SyncMoveOff
			// 
			this.m_SyncMoveOff.Location = new System.Drawing.Point(8, 137);
			this.m_SyncMoveOff.Name = "m_SyncMoveOff";
			this.m_SyncMoveOff.Size = new System.Drawing.Size(385, 115);
			this.m_SyncMoveOff.TabIndex = 4;
			this.m_SyncMoveOff.TabStop = false;
			this.m_SyncMoveOff.Text = "SyncMoveOff";
			// 
			// m_SyncMoveOn
			// 
			this.m_SyncMoveOn.Location = new System.Drawing.Point(8, 53);
			this.m_SyncMoveOn.Name = "m_SyncMoveOn";
			this.m_SyncMoveOn.Size = new System.Drawing.Size(385, 78);
			this.m_SyncMoveOn.TabIndex = 3;
			this.m_SyncMoveOn.TabStop = false;
			this.m_SyncMoveOn.Text = "SyncMoveOn";
			// 
			// FormCreateMultiMoveSection
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.m_SyncMoveOn);
			this.Controls.Add(this.m_SyncMoveOff);
			this.Controls.Add(this.m_Instruction);
			this.Controls.Add(this.m_Apply);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_lbInstruction);
			this.MinimumSize = new System.Drawing.Size(100, 100);
			this.Name = "FormCreateMultiMoveSection";
			this.Size = new System.Drawing.Size(409, 319);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#region Controls
		/// <summary>
		/// Stacks the title label, the instruction text, the two groups and the buttons from the
		/// top with a 4 px margin. Each group's height is fixed for a set number of rows: 3 * (20 +
		/// 1) + 20 = 83 px for SyncMoveOn and 2 * 21 + 20 = 62 px for SyncMoveOff. Rows start 16 px
		/// down and step 21 px, so three rows end at 79 px, inside the 83 px group.
		/// </summary>
		private void BuildControls()
		{
            // Keeps the Layout handlers attached below from laying out the still empty groups
            // during construction.
            _SetValues = false;
			SuspendLayout();
			int I = 8;
			int hIndent=4;
			int dWidth,vIndent;
			dWidth=ClientSize.Width-(2*hIndent);
			vIndent=4;
			m_lbInstruction.Location=new Point(hIndent,I);
			I=m_lbInstruction.Top+m_lbInstruction.Height;
			m_Instruction.Location=new Point(hIndent,I);
			m_Instruction.Width=dWidth;
			I=m_Instruction.Top+m_Instruction.Height+vIndent;
			m_SyncMoveOn.Location = new System.Drawing.Point(hIndent, I);
            int nGroupHeight = 3*(_ControlHeight + 1) + 20;
            m_SyncMoveOn.Size = new System.Drawing.Size(dWidth, nGroupHeight);
            I = I + m_SyncMoveOn.Height+4;
            nGroupHeight = 2 * (_ControlHeight + 1) + 20;
            m_SyncMoveOff.Location = new System.Drawing.Point(hIndent, I);
            m_SyncMoveOff.Width = dWidth;
            m_SyncMoveOff.Size = new System.Drawing.Size(dWidth, nGroupHeight);
            I = I + m_SyncMoveOff.Height + 4;

            InterfaceHelper.DefineButton(this.m_Cancel, 1);
            InterfaceHelper.DefineButton(this.m_Apply, 12);
			// Cancel sits 12 px from the right edge and Apply sits 4 px to its left on the same
			// row, just below the SyncMoveOff group.
			m_Cancel.Location=new Point(ClientSize.Width-m_Cancel.Width-12,I);
			m_Apply.Location=new Point(m_Cancel.Left-m_Apply.Width-4,m_Cancel.Top);
			// Shrinks or grows the panel height so that it ends at the buttons plus the standard
			// bottom border; the width is left unchanged.
			ClientSize=new System.Drawing.Size(ClientSize.Width,m_Cancel.Top+m_Cancel.Height+InterfaceHelper.BottomBorder);
			m_SyncMoveOn.Anchor=AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_SyncMoveOff.Anchor=AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_Cancel.Anchor=AnchorStyles.Bottom | AnchorStyles.Right;
			m_Apply.Anchor=AnchorStyles.Bottom | AnchorStyles.Right;
			// When an anchored group is resized, these handlers re-run the row layout so that the
			// two columns keep half of the new width each.
			m_SyncMoveOn.Layout+=m_SyncMoveOn_Layout;
			m_SyncMoveOff.Layout+=m_SyncMoveOff_Layout;
			Location=new Point(0,0);
			Dock=DockStyle.Fill;
			ResumeLayout();
		}

        private void m_SyncMoveOff_Layout(object sender, LayoutEventArgs e)
        {
            if (_SetValues) AdjustInstArgumentControlLocation(m_SyncMoveOff);
        }
        private void m_SyncMoveOn_Layout(object sender, LayoutEventArgs e)
        {
            if (_SetValues) AdjustInstArgumentControlLocation(m_SyncMoveOn);
        }
        /// <summary>
        /// Lays out a group whose first half of controls are labels and second half are the
        /// matching value controls, as FillInstArgumentControl adds them. Each label goes in the
        /// left column and its value control in the right column of the same row. Example: a client
        /// width of 377 gives (377 - 8) / 2 = 184 px per column, with rows at y = 16, 37 and 58.
        /// </summary>
        private void AdjustInstArgumentControlLocation(DRAVEVIO.Robotics.RSPP.Machining.EditForms.DoubleBufferGroupBox Group)
		{
			Group.SuspendLayout();
			int ControlCount=Group.Controls.Count;
			if (ControlCount > 0)
			{
				int VIndent=16;
				int HIndent=4;
				// Relies on labels and value controls coming in equal numbers; Count / 2 is the
				// number of arguments.
				int Cnt=ControlCount/2;
				int ComboXWidth=(Group.ClientSize.Width-2*HIndent)/2;
				for(int i=0;i<Cnt;i++)
				{
					Group.Controls[i+Cnt].Size=new System.Drawing.Size(ComboXWidth,_ControlHeight);
					Group.Controls[i].Size=Group.Controls[i+Cnt].Size;
					Group.Controls[i+Cnt].Location=new Point(HIndent+ComboXWidth,VIndent);
					Group.Controls[i].Location=new Point(HIndent,VIndent);
                    VIndent=VIndent+Group.Controls[i].Height+1;
					if(Group.Controls[i+Cnt] is ComboBox)
					{
						ComboBox cb=Group.Controls[i+Cnt] as ComboBox;
						// Makes the drop-down list slightly wider than the box.
						if(cb!=null) cb.DropDownWidth=cb.Width+5;
					}
				}
				// Controls are created hidden and shown only after they are sized and placed, so
				// they never show at their default position.
				for(int i=0;i<Cnt;i++)
				{
					Group.Controls[i].Visible=true;
					Group.Controls[i+Cnt].Visible=true;
				}
			}
			Group.ResumeLayout();
		}

        #endregion
        #region Button_Click
        private void m_Cancel_Click(object sender, System.EventArgs e)
		{
			EventArgs cei=new EventArgs();
			if(CancelPressed!=null)CancelPressed(this,cei);
		}
		/// <summary>
		/// Writes the current combo box state into both argument arrays before raising
		/// ApplyPressed, so that the instruction properties read afterwards see the user's choices.
		/// </summary>
		private void m_Apply_Click(object sender, System.EventArgs e)
		{
            UpdateInstructionArgumentDatas(m_SyncMoveOn);
            UpdateInstructionArgumentDatas(m_SyncMoveOff);
			EventArgs cei=new EventArgs();
			if(ApplyPressed!=null)ApplyPressed(this,cei);
		}
		#endregion
        /// <summary>
        /// Rebuilds both groups for the view's active path. If either template yields no argument
        /// data, the method returns early: Apply stays disabled, _SetValues stays false and the
        /// tool window caption is not set.
        /// </summary>
        public void UpdateControl(ItemListView View, ToolWindow tw)
        {
            Enabled = true;
            _SetValues = false;
            // Removes the rows of any earlier path before the new argument data is loaded.
            for (int i = m_SyncMoveOn.Controls.Count - 1; i >= 0; i--) m_SyncMoveOn.Controls[i].Dispose();
            for (int i = m_SyncMoveOff.Controls.Count - 1; i >= 0; i--) m_SyncMoveOff.Controls[i].Dispose();
            m_SyncMoveOn.Controls.Clear();
            m_SyncMoveOff.Controls.Clear();
            m_Apply.Enabled = false;
            this.Text = _Header;

            _ControllerIndex = View.ControllerIndex;
            _TaskIndex = View.TaskIndex;
            Station station = (Station)Project.ActiveProject;
            LgTask CurLgTask = new LgTask(station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex]);
            // An empty module name falls back to "module1".
            if (View.ActivePathItem.PathProcedure.ModuleName.Length > 0)
                _ModuleName = View.ActivePathItem.PathProcedure.ModuleName;
            else _ModuleName = "module1";
            _PathName = View.ActivePathItem.PathProcedure.Name;
            m_lbInstruction.Text = "Create Instructions";
            m_Instruction.Text = _TmplSyncMoveOn.ToString() + " ... " + _TmplSyncMoveOff.ToString();
            InstructionArgumentDatas = CurLgTask.GetPpActionInstructionArgumentDatas(_TmplSyncMoveOn);
            if (InstructionArgumentDatas == null) return;
            FillInstArgumentControl(m_SyncMoveOn, InstructionArgumentDatas);
            AdjustInstArgumentControlLocation(m_SyncMoveOn);
            InstArgDatasSyncMoveOff = CurLgTask.GetPpActionInstructionArgumentDatas(_TmplSyncMoveOff);
            if (InstArgDatasSyncMoveOff == null) return;
            FillInstArgumentControl(m_SyncMoveOff, InstArgDatasSyncMoveOff);
            AdjustInstArgumentControlLocation(m_SyncMoveOff);
            // The non-short-circuit & checks both arrays; Apply needs every required argument of
            // both instructions to be filled.
            if (InstructionArgumentsComplete(InstructionArgumentDatas) &
                InstructionArgumentsComplete(InstArgDatasSyncMoveOff))
                m_Apply.Enabled = true;
            else
                m_Apply.Enabled = false;
            // From here on the handlers treat combo box changes as user input.
            _SetValues = true;
            tw.Caption=Text;
        }
        /// <summary>
        /// Fixed start value and step of 10 that the panel reports to its users.
        /// </summary>
        public float IdentNoStart { get { return 10.0f; } }
        public float IdentNoIncrement { get { return 10.0f; } }
        /// <summary>
        /// Builds a new SyncMoveOn instruction on every read, applying only the arguments flagged
        /// Modified. It returns null when the task cannot create the instruction, and it relies on
        /// UpdateControl having loaded InstructionArgumentDatas.
        /// </summary>
        public RsActionInstruction SyncMoveOnInstruction
        {
            get
            {
                Station station = (Station)Project.ActiveProject;
                LgTask CurLgTask = new LgTask(station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex]);
                RsActionInstruction Inst = CurLgTask.CreateActionInstruction(_TmplSyncMoveOn);
                if (Inst == null) return null;
                LgInstruction LgInst = new LgInstruction(Inst);
                for (int i = 0; i < InstructionArgumentDatas.Length; i++)
                {
                    PpInstructionArgumentData argData = InstructionArgumentDatas[i];
                    if (argData.Modified) LgInst.ModifyArgument(argData);
                }
                return (RsActionInstruction)LgInst.Instruction;
            }
        }
        /// <summary>
        /// Same as SyncMoveOnInstruction for SyncMoveOff, except that modified arguments are
        /// applied by parameter name rather than by ModifyArgument.
        /// </summary>
        public RsActionInstruction SyncMoveOffInstruction
        {
            get
            {
                Station station = (Station)Project.ActiveProject;
                LgTask CurLgTask = new LgTask(station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex]);
                RsActionInstruction Inst = CurLgTask.CreateActionInstruction(_TmplSyncMoveOff);
                if (Inst == null) return null;
                LgInstruction LgInst = new LgInstruction(Inst);
                for (int i = 0; i < InstArgDatasSyncMoveOff.Length; i++)
                {
                    PpInstructionArgumentData argData = InstArgDatasSyncMoveOff[i];
                    if (argData.Modified) LgInst.ModifyArgumentByParameterName(argData);
                }
                return (RsActionInstruction)LgInst.Instruction;
            }
        }
        /// <summary>
        /// Adds one hidden label per argument first and then one hidden value control per argument.
        /// This keeps label i at index i and its value control at index i + Length, the layout that
        /// the layout, update and parameter group code index into. Each combo box's tag records the
        /// group name, the argument index and the last selected index.
        /// </summary>
        private void FillInstArgumentControl(DRAVEVIO.Robotics.RSPP.Machining.EditForms.DoubleBufferGroupBox ArgList, PpInstructionArgumentData[] ArgDatas)
        {
            ArgList.Controls.Clear();
            if (ArgDatas == null) return;
            for (int i = 0; i < ArgDatas.Length; i++)
            {
                Label lbl = new Label();
                lbl.Visible = false;
                lbl.TextAlign = ContentAlignment.MiddleLeft;
                lbl.BorderStyle = BorderStyle.FixedSingle;
                ArgList.Controls.Add(lbl);
                lbl.Text = ArgDatas[i].ParameterText;
            }
            for (int i = 0; i < ArgDatas.Length; i++)
            {
                PpInstructionArgumentData arg = ArgDatas[i];
                // Switch arguments become a fixed Disabled/Enabled list. The argument value is set
                // at once to "0" or "1" to match, and ListFilled is set so that entering the box
                // never loads task data.
                if (arg.DataType == "switch")
                {
                    ComboBox cb = new ComboBox();
                    cb.Visible = false;
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    ArgList.Controls.Add(cb);
                    cb.Items.Add(ResManager.GetString("FUNCTION_DISABLED"));
                    cb.Items.Add(ResManager.GetString("FUNCTION_ENABLED"));
                    if (arg.Enabled) cb.SelectedIndex = 1;
                    else cb.SelectedIndex = 0;
                    arg.Value = cb.SelectedIndex.ToString();
                    ComboBoxTagInfo cbi = new ComboBoxTagInfo(ArgList.Name, i, cb.SelectedIndex);
                    cbi.ListFilled = true;
                    cbi.LastSelectedIndex = cb.SelectedIndex;
                    cb.Tag = cbi;
                    cb.Enter += cb_Enter;
                    cb.SelectedIndexChanged += cb_SelectedIndexChanged;
                }
                else if (arg.ModifyEnabled == false)
                {
                    Label lbl = new Label();
                    lbl.Visible = false;
                    lbl.TextAlign = ContentAlignment.MiddleLeft;
                    lbl.BorderStyle = BorderStyle.FixedSingle;
                    ArgList.Controls.Add(lbl);
                    lbl.Text = arg.Value;
                }
                else if (arg.BaseDataType.ToLower() == "num" || arg.BaseDataType.ToLower() == "string")
                {
                    ComboBox cb = new ComboBox();
                    cb.Visible = false;
                    cb.DropDownStyle = ComboBoxStyle.DropDown;
                    ArgList.Controls.Add(cb);
                    if (arg.Optional) cb.Items.Add(String.Empty);
                    if (arg.Enabled) cb.Items.Add(arg.Value);
                    cb.SelectedIndex = cb.Items.Count - 1;
                    ComboBoxTagInfo cbi = new ComboBoxTagInfo(ArgList.Name, i, cb.SelectedIndex);
                    cb.Tag = cbi;
                    cb.Enter += cb_Enter;
                    cb.SelectedIndexChanged += cb_SelectedIndexChanged;
                    cb.TextChanged += cb_TextChanged;
                }
                else
                {
                    ComboBox cb = new ComboBox();
                    cb.Visible = false;
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    ArgList.Controls.Add(cb);
                    // Other data types get a fixed list: an optional argument starts with an empty
                    // entry, and the create-new entry comes last when the data is sync-referenced.
                    // Selecting Count - 2 when create-new is present picks the entry before it.
                    // Example: [empty, value, create-new] selects the value, while [empty,
                    // create-new] selects the empty entry.
                    if (arg.Optional)
                    {
                        cb.Items.Add(String.Empty);
                        if (arg.Enabled) cb.Items.Add(arg.Value);
                        if (arg.SyncReferencedData) cb.Items.Add(ResManager.GetString("CREATE_NEW_GEN_DATA"));
                    }
                    else
                    {
                        cb.Items.Add(arg.Value);
                        if (arg.SyncReferencedData) cb.Items.Add(ResManager.GetString("CREATE_NEW_GEN_DATA"));
                    }
                    if (arg.SyncReferencedData) cb.SelectedIndex = cb.Items.Count - 2;
                    else cb.SelectedIndex = cb.Items.Count - 1;
                    ComboBoxTagInfo cbi = new ComboBoxTagInfo(ArgList.Name, i, cb.SelectedIndex);
                    cb.Tag = cbi;
                    cb.Enter += cb_Enter;
                    cb.SelectedIndexChanged += cb_SelectedIndexChanged;
                }
            }
        }
        /// <summary>
        /// Any group other than m_SyncMoveOn maps to the SyncMoveOff array.
        /// </summary>
        private PpInstructionArgumentData[] GetInstructionArgumentDatas(GroupBox ArgList)
        {
            if (ArgList.Name == "m_SyncMoveOn")
                return InstructionArgumentDatas;
            else
                return InstArgDatasSyncMoveOff;
        }
        /// <summary>
        /// Copies each combo box's state into its argument data and sets Modified only when the
        /// value actually changes. Typed num and string text is normalized through PpHelper; for
        /// any box, an empty result also clears Enabled. A switch stores its index as "0" or "1",
        /// and Enabled is true only for "1".
        /// </summary>
        private void UpdateInstructionArgumentDatas(GroupBox ArgList)
        {
            PpInstructionArgumentData[] InstArgDatas = GetInstructionArgumentDatas(ArgList);
            int ArgCount = InstArgDatas.Length;
            for (int i = 0; i < ArgCount; i++)
            {
                // Label rows (unmodifiable arguments) are skipped, so their data is never touched.
                if (ArgList.Controls[i + ArgCount] is ComboBox)
                {
                    ComboBox cb = ArgList.Controls[i + ArgCount] as ComboBox;
                    PpInstructionArgumentData argData = InstArgDatas[i];
                    if (cb.DropDownStyle == ComboBoxStyle.DropDown)
                    {
                        string s = String.Empty;
                        object o = cb.SelectedItem;
                        if (o != null)
                            s = o.ToString(); // existing item choosen
                        else
                        {
                            s = cb.Text.Trim();
                            if (s.Length > 0)
                            {
                                if (argData.BaseDataType == "num")
                                    s = PpHelper.RapidNumValue(s, argData.InitValue, false);
                                else if (argData.BaseDataType == "string")
                                    s = PpHelper.RapidStringValue(s);
                            }
                            else
                                s = String.Empty;
                        }
                        if (s != argData.Value)
                        {
                            argData.Value = s;
                            argData.Modified = true;
                            if (argData.Value.Length > 0)
                                argData.Enabled = true;
                            else argData.Enabled = false;
                        }
                    }
                    else
                    {
                        if (argData.DataType.ToLower() == "switch")
                        {
                            if (cb.SelectedIndex.ToString() != argData.Value)
                            {
                                argData.Value = cb.SelectedIndex.ToString();
                                argData.Modified = true;
                                if (argData.Value == "1") argData.Enabled = true;
                                else argData.Enabled = false;
                            }
                        }
                        else
                        {
                            object o = cb.SelectedItem;
                            if (o != null && o.ToString() != argData.Value)
                            {
                                argData.Value = o.ToString();
                                argData.Modified = true;
                                if (argData.Value.Length > 0)
                                    argData.Enabled = true;
                                else argData.Enabled = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills a combo box's list with the task's matching data names the first time it gets
        /// focus, rather than querying every argument up front.
        /// </summary>
        private void cb_Enter(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            GroupBox ArgList = (GroupBox)cb.Parent;
            PpInstructionArgumentData[] Arg = GetInstructionArgumentDatas(ArgList);
            ComboBoxTagInfo Info = (ComboBoxTagInfo)cb.Tag;
            if (!Info.ListFilled)
            {
                PpInstructionArgumentData argData = Arg[Info.Index];
                FillArgumentList(cb, argData);
                Info.ListFilled = true;
            }
        }
        /// <summary>
        /// An argument array is incomplete when any argument that is required and modifiable has an
        /// empty value; optional and read-only arguments never block it, and an empty array counts
        /// as complete.
        /// </summary>
        private bool InstructionArgumentsComplete(PpInstructionArgumentData[] ArgumentData)
        {
            bool Complete = true;
            for (int i = 0; i < ArgumentData.Length; i++)
            {
                PpInstructionArgumentData argData = ArgumentData[i];
                if (!argData.Optional && argData.ModifyEnabled && argData.Value == String.Empty)
                    Complete = false;
            }
            return Complete;
        }
        /// <summary>
        /// Appends the task's data names of the argument's type to the combo box, sorted
        /// alphabetically and without the name taken as the existing one. A hidden sorted ComboBox
        /// serves only to order the names and is never shown. Because the names go after the
        /// existing entries, the create-new entry keeps its position.
        /// </summary>
        private void FillArgumentList(ComboBox cb, PpInstructionArgumentData ArgumentData)
        {
            ComboBox ArgList = new ComboBox();
            ArgList.Sorted = true;
            ArgList.DropDownStyle = ComboBoxStyle.DropDownList;
            Station station = (Station)Project.ActiveProject;
            RsTask rsTask = station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex];
            string ExistingName = cb.Text.Trim();
            // For a fixed list, the existing name is taken from the first entry, or the second
            // when the first is the empty entry, instead of the box text.
            if (cb.DropDownStyle == ComboBoxStyle.DropDownList && cb.Items.Count > 0)
                ExistingName = (string)cb.Items[0];
            if (cb.DropDownStyle == ComboBoxStyle.DropDownList && ExistingName.Length == 0 && cb.Items.Count > 1)
                ExistingName = (string)cb.Items[1];
            // Tool data names come from the task's tool data declarations; all other types are
            // looked up by type name through LgTask.
            if (ArgumentData.DataType == "tooldata")
            {
                foreach (RsDataDeclaration dtRead in rsTask.FindDataDeclarationsByType(typeof(RsToolData)))
                {
                    if (ExistingName != dtRead.Name)
                        ArgList.Items.Add(dtRead.Name);
                }
            }
            else
            {
                LgTask CurLgTask = new LgTask(rsTask);
                // Names are read from the hashtable's values.
                Hashtable names = CurLgTask.GetDataNamesByTypeName(ArgumentData.DataType, true, ArgumentData.SyncReferencedData);
                IDictionaryEnumerator enu = names.GetEnumerator();
                while (enu.MoveNext())
                {
                    if (ExistingName != (string)enu.Value)
                        ArgList.Items.Add((string)enu.Value);
                }
            }
            for (int i = 0; i < ArgList.Items.Count; i++)
                cb.Items.Add((string)ArgList.Items[i]);
        }
        /// <summary>
        /// Handles a user's choice. _SetValues is cleared and the handler unhooked while this code
        /// changes selections itself, so those changes do not re-enter here or trigger the sibling
        /// boxes' handlers. Both are restored at the end.
        /// </summary>
        private void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_SetValues)
            {
                _SetValues = false;
                ComboBox cb = (ComboBox)sender;
                GroupBox ArgList = (GroupBox)cb.Parent;
                PpInstructionArgumentData[] Arg = GetInstructionArgumentDatas(ArgList);
                cb.SelectedIndexChanged -= cb_SelectedIndexChanged;
                ComboBoxTagInfo Info = (ComboBoxTagInfo)cb.Tag;
                PpInstructionArgumentData argData = Arg[Info.Index];
                // Choosing the create-new entry opens the data creation dialog. A name prefix
                // built from the path name is proposed, and the dialog appears at the mouse.
                if (cb.DropDownStyle == ComboBoxStyle.DropDownList &&
                    (string)cb.SelectedItem == ResManager.GetString("CREATE_NEW_GEN_DATA"))
                {
                    Station station = (Station)Project.ActiveProject;
                    RsTask rsTask = station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex];
                    Machining.GenericData.FormCreateGenData fd = new Machining.GenericData.FormCreateGenData(rsTask, ResManager.GetString("CREATE_NEW_GEN_DATA"),
                        argData, _PathName + "_",
                        new Point(MousePosition.X, MousePosition.Y));
                    if (fd.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
                    {
                        PathViewEventData pvep = new PathViewEventData(0, _Header + " Create: " + fd.DataName);
                        if (CreateGenData != null) CreateGenData(this, pvep);
                        // On success the new name is added and selected; on failure or cancel the
                        // previous selection is restored from the tag.
                        if (fd.CreateData())
                        {
                            cb.Items.Add(fd.DataName);
                            cb.SelectedIndex = cb.Items.Count - 1;
                        }
                        else cb.SelectedIndex=Info.LastSelectedIndex;
                        pvep.Action = 1;
                        if (CreateGenData != null) CreateGenData(this, pvep);
                    }
                    else cb.SelectedIndex = Info.LastSelectedIndex;
                    fd.Dispose();
                }
                // Only a box with focus whose selection really changed updates the argument data
                // and the Apply state.
                if (cb.Focused && (cb.SelectedIndex != Info.LastSelectedIndex))
                {
                    // Choosing a value for an optional argument in a parameter group clears the
                    // other members of that group.
                    if (argData.Optional & argData.ParameterGroupCount > 1)
                        UpdateParameterGroup(ArgList, argData);
                    UpdateInstructionArgumentDatas(ArgList);
                    if (InstructionArgumentsComplete(InstructionArgumentDatas) &
                        InstructionArgumentsComplete(InstArgDatasSyncMoveOff))
                        m_Apply.Enabled = true;
                    else
                        m_Apply.Enabled = false;
                }
                // Remembers the selection so that a later cancelled creation can fall back to it.
                Info.LastSelectedIndex = cb.SelectedIndex;
                cb.SelectedIndexChanged += cb_SelectedIndexChanged;
                _SetValues = true;
            }
        }
        /// <summary>
        /// Resets every other member of the argument's parameter group to entry 0, the empty entry
        /// of an optional list. The group spans ArgumentIndex - ParameterGroupIndex for
        /// ParameterGroupCount arguments. Example: ArgumentIndex 5, ParameterGroupIndex 1 and
        /// ParameterGroupCount 3 give indices 4 to 6, so boxes 4 and 6 are reset.
        /// </summary>
        private void UpdateParameterGroup(GroupBox ArgList, PpInstructionArgumentData InstArgData)
        {
            int GrStrt = InstArgData.ArgumentIndex - InstArgData.ParameterGroupIndex;
            int GrEnd = GrStrt + InstArgData.ParameterGroupCount - 1;
            int LblCount = GetInstructionArgumentDatas(ArgList).Length;
            for (int Idx = GrStrt; Idx <= GrEnd; Idx++)
            {
                if (Idx != InstArgData.ArgumentIndex)
                {
                    // Value controls sit after the labels, at the argument index plus the label
                    // count.
                    ComboBox cb = ArgList.Controls[Idx + LblCount] as ComboBox;
                    ComboBoxTagInfo Tg = cb.Tag as ComboBoxTagInfo;
                    cb.SelectedIndex = 0;
                    Tg.LastSelectedIndex = cb.SelectedIndex;
                }
            }
        }
        /// <summary>
        /// Updates the argument value as the user types in a num or string box, so that the Apply
        /// state follows the text live.
        /// </summary>
        private void cb_TextChanged(object sender, EventArgs e)
        {
            if (_SetValues)
            {
                ComboBox cb = (ComboBox)sender;
                ComboBoxTagInfo Info = (ComboBoxTagInfo)cb.Tag;
                GroupBox ArgList = (GroupBox)cb.Parent;
                PpInstructionArgumentData[] Arg = GetInstructionArgumentDatas(ArgList);
                PpInstructionArgumentData argData = Arg[Info.Index];
                string val = cb.Text.Trim();
                if (val.Length > 0)
                {
                    // Num text is normalized through PpHelper and written back, so the box shows
                    // the normalized value.
                    if (argData.BaseDataType == "num")
                    {
                        string rapidNum = PpHelper.RapidNumValue(val, argData.InitValue, true);
                        if (rapidNum != argData.Value)
                        {
                            argData.Value = rapidNum;
                            argData.Modified = true;
                            argData.Enabled = true;
                        }
                        cb.Text = argData.Value;
                    }
                    else if (argData.BaseDataType == "string")
                        argData.Value = val;
                }
                else
                    argData.Value = String.Empty;
                if ((InstructionArgumentsComplete(InstructionArgumentDatas) &
                    InstructionArgumentsComplete(InstArgDatasSyncMoveOff)))
                    m_Apply.Enabled = true;
                else
                    m_Apply.Enabled = false;
            }
        }
    }
}
