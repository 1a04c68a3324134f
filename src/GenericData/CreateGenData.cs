/*
 * Builds a dialog that creates one named data item, with its name, storage kind and value, in the
 * controller tasks the user checks. The constructor picks a data description, fills one checkbox
 * per controller task, and stacks the controls. Apply only stores the name and storage kind in the
 * shared description `_GenericData` and closes with OK. `CreateData` reads those values, so the
 * actual creation belongs after the dialog has returned OK. For the "tasks" data type, the value
 * and array length are rebuilt from the checked boxes on every change. The separate `Tasks` class
 * builds the same kind of value from a plain list of names.
 */
using System;

using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
namespace DRAVEVIO.Robotics.RSPP.Machining.GenericData
{
	/// <summary>
	/// Dialog for selecting into which Tasks the GenericData should be created
	/// </summary>
	public class FormCreateGenData: System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_Cancel;


		private System.Windows.Forms.Button m_Apply;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The opened task. Its Parent is cast to the controller to enumerate all tasks, and its
		/// checkbox is always checked and disabled.
		/// </summary>
		private DRAVEVIO.Robotics.RobotStudio.Stations.RsTask _Task;
		private ppSupport.PpInstructionArgumentData  InstructionArgumentData;
		/// <summary>
		/// Assigned as module name only on the normal data path in CreateData; the task-list path
		/// keeps whatever module name the description already has.
		/// </summary>
		private string _ProgramModuleName = "Module1";

		private System.Windows.Forms.GroupBox m_grTaskList;
		private System.Windows.Forms.TextBox m_DataName;
		private System.Windows.Forms.Label m_lbDataName;
		private System.Windows.Forms.ComboBox m_StorageType;
		private System.Windows.Forms.TextBox m_Expression;
		/// <summary>
		/// Description shared by the constructor, the Apply handler, the checkbox handler and
		/// CreateData; every step reads and writes this same object.
		/// </summary>
		private PpGenericDataDescription _GenericData;
		private System.Drawing.Point _StartLocation;
        public FormCreateGenData(DRAVEVIO.Robotics.RobotStudio.Stations.RsTask Task, string Header, ppSupport.PpInstructionArgumentData InstructionArgumentData, string InitialName, System.Drawing.Point StartLocation)
        {
            InitializeComponent();

            _Task = Task;
            this.Text = Header + " " + InstructionArgumentData.DataType;
            this.InstructionArgumentData = InstructionArgumentData;
            _StartLocation = StartLocation;

            // Layout stays suspended while BuildControls and LayoutArgControls move controls, and
            // resumes only at the end of the constructor.
            this.SuspendLayout();
            BuildControls();

            LgTask LgT = new LgTask(_Task);
            // If tasklist in RapidArgument (mostly multimove)
            // Create list of tasks in program
            if (this.InstructionArgumentData.DataType.ToLower() == "tasks")
            {
                m_grTaskList.Text = "Task List";
                // The checkboxes must exist before the expression and length are computed from
                // them; every task starts checked, so the length equals the controller's task
                // count.
                TasksFillDataList(true);

                _GenericData = AppSettings.DefaultRapidData.GenericRapidDatas.FindFirstGenericDataByDataType(InstructionArgumentData.DataType);
                _GenericData.Expression = CreateTaskListExpression();
                _GenericData.ArrayLength = TaskListArrayLength();
            }
            else
            {
                m_grTaskList.Text = "Create in Tasks";
                // Only the opened task's box starts checked, so by default the data is created in
                // that task alone.
                TasksFillDataList(false);

                CreateGenericData CgenD = new CreateGenericData(LgT.Task);

                if (InstructionArgumentData.DataType == "partadv")
                {
                    _GenericData = LgT.GetDefaultPartAdvData;
                }
                else
                {
                    _GenericData = AppSettings.DefaultRapidData.GenericRapidDatas.FindFirstGenericDataByDataType(InstructionArgumentData.DataType);
                }
            }

            // A null InitialName is not equal to string.Empty and would take this branch.
            if (InitialName != string.Empty)
            {
                _GenericData.DataName = LgT.GetValidRapidName(_GenericData.DataName, InitialName, 1);
            }
            else
            {
                _GenericData.DataName = LgT.GetValidGenericDataName(this.InstructionArgumentData.DataType, _GenericData.DataName);
            }

            m_DataName.Text = _GenericData.DataName;
            // For task lists this shows the generated expression; LayoutArgControls later disables
            // the box so the user cannot edit it.
            m_Expression.Text = _GenericData.Expression;
            m_DataName.Focus();

            // Create list of storagetypes

            FillStorageTypeList(m_StorageType, this.InstructionArgumentData.AccessMode);

            // The storage kind is kept as an int in the description, so it is cast to the enum to
            // match the combo items; a kind not allowed for this access mode falls back to the
            // first listed entry.
            if (m_StorageType.Items.Contains((DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType) _GenericData.RapidStorageType))
            {
                m_StorageType.SelectedItem = (DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType) _GenericData.RapidStorageType;
            }
            else
            {
                m_StorageType.SelectedIndex = 0;
            }

            LayoutArgControls();
            // Centres the form roughly on the start point by shifting it up-left a quarter of its
            // size, e.g. a 347x299 form at (800,600) gives (714,526) before the helper adjusts it.
            this.Location = PpHelper.AdjustedFormStartLocation(_StartLocation.X - this.Width / 4, _StartLocation.Y - this.Height / 4, this.Width, this.Height);
            this.ResumeLayout(true);
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Drops the task reference so the disposed form no longer holds the controller
				// object.
				_Task = null;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			m_Cancel = new System.Windows.Forms.Button();
			m_Apply = new System.Windows.Forms.Button();
			m_lbDataName = new System.Windows.Forms.Label();
			m_grTaskList = new System.Windows.Forms.GroupBox();
			m_DataName = new System.Windows.Forms.TextBox();
			m_StorageType = new System.Windows.Forms.ComboBox();
			m_Expression = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// m_Cancel
			// 
			this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Cancel.Location = new System.Drawing.Point(263, 263);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(75, 24);
			this.m_Cancel.TabIndex = 0;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// m_Apply
			// 
			this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Apply.Location = new System.Drawing.Point(182, 263);
			this.m_Apply.Name = "m_Apply";
			this.m_Apply.Size = new System.Drawing.Size(75, 24);
			this.m_Apply.TabIndex = 1;
			this.m_Apply.Text = "Apply";
			this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
			// 
			// m_lbDataName
			// 
			this.m_lbDataName.AutoSize = true;
			this.m_lbDataName.Location = new System.Drawing.Point(8, 9);
			this.m_lbDataName.Name = "m_lbDataName";
			this.m_lbDataName.Size = new System.Drawing.Size(35, 13);
			this.m_lbDataName.TabIndex = 3;
			this.m_lbDataName.Text = "Name";
			// 
			// m_grTaskList
			// 
			this.m_grTaskList.Location = new System.Drawing.Point(11, 112);
			this.m_grTaskList.Name = "m_grTaskList";
			this.m_grTaskList.Size = new System.Drawing.Size(324, 139);
			this.m_grTaskList.TabIndex = 4;
			this.m_grTaskList.TabStop = false;
			this.m_grTaskList.Text = "Task List";
			// 
			// m_DataName
			// 
			this.m_DataName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_DataName.Location = new System.Drawing.Point(11, 25);
			this.m_DataName.Name = "m_DataName";
			this.m_DataName.Size = new System.Drawing.Size(324, 20);
			this.m_DataName.TabIndex = 5;
			this.m_DataName.Text = "Name";
			// 
			// m_StorageType
			// 
			this.m_StorageType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_StorageType.FormattingEnabled = true;
			this.m_StorageType.Location = new System.Drawing.Point(11, 51);
			this.m_StorageType.Name = "m_StorageType";
			this.m_StorageType.Size = new System.Drawing.Size(328, 21);
			this.m_StorageType.TabIndex = 6;
			// 
			// m_Expression
			// 
			this.m_Expression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_Expression.Location = new System.Drawing.Point(11, 78);
			this.m_Expression.Name = "m_Expression";
			this.m_Expression.Size = new System.Drawing.Size(328, 20);
			this.m_Expression.TabIndex = 7;
			// 
			// FormCreateGenData
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(347, 299);
			this.ControlBox = false;
			this.Controls.Add(this.m_Expression);
			this.Controls.Add(this.m_StorageType);
			this.Controls.Add(this.m_DataName);
			this.Controls.Add(this.m_grTaskList);
			this.Controls.Add(this.m_lbDataName);
			this.Controls.Add(this.m_Apply);
			this.Controls.Add(this.m_Cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormCreateGenData";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "FormCreateGenData";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion


        private void BuildControls()
        {
            // Runs before the positions are computed, since the widths below depend on the
            // resulting ClientSize.
            InterfaceHelper.FormSettings(this);

            // VerticalInterval acts as the running y coordinate, and HorizontalInterval doubles as
            // the 4-pixel vertical gap between rows.
            int HorizontalInterval = 4;
            int VerticalInterval = 8;


            m_lbDataName.Location = new Point(HorizontalInterval, VerticalInterval);
            m_lbDataName.Text = ResManager.GetString("NAME");
            VerticalInterval += m_lbDataName.Height;

            m_DataName.Location = new Point(HorizontalInterval, VerticalInterval);
            // Leaves equal margins on both sides, e.g. client width 347 with left 4 gives width
            // 339.
            m_DataName.Width = ClientSize.Width - 2 * m_DataName.Left;
            VerticalInterval += m_DataName.Height + HorizontalInterval;

            m_StorageType.Location = new Point(HorizontalInterval, VerticalInterval);
            m_StorageType.Width = m_DataName.Width;
            VerticalInterval += m_StorageType.Height + HorizontalInterval;

            m_Expression.Location = new Point(HorizontalInterval, VerticalInterval);
            m_Expression.Width = m_DataName.Width;
            VerticalInterval += m_Expression.Height + HorizontalInterval;

            m_grTaskList.Location = new Point(HorizontalInterval, VerticalInterval);
            // The fixed height of 150 is provisional; LayoutArgControls resizes the group to fit
            // its checkboxes.
            m_grTaskList.Size = new Size(m_DataName.Width, 150);
            VerticalInterval += m_grTaskList.Height + HorizontalInterval;

            InterfaceHelper.DefineButton(m_Cancel, (int)InterfaceHelper.eButtonType.Cancel);
            InterfaceHelper.DefineButton(m_Apply, (int)InterfaceHelper.eButtonType.OK);
            // Cancel sits 12 pixels from the right edge, and Apply sits to its left with a 4-pixel
            // gap.
            m_Cancel.Location = new Point(ClientSize.Width - m_Cancel.Width - 12, VerticalInterval);
            m_Apply.Location = new Point(m_Cancel.Left - m_Apply.Width - HorizontalInterval, m_Cancel.Top);

            this.MinimumSize = new Size(2 * m_Cancel.Width + 48, 100);
            // The form height is set so the bottom border sits just under Cancel.
            this.ClientSize = new Size(this.ClientSize.Width, m_Cancel.Top + m_Cancel.Height + InterfaceHelper.BottomBorder);
        }

		/// <summary>
		/// Creates the RAPID GenericData for selected tasks
		/// </summary>
		/// <returns></returns>
		public bool CreateData()
		{
			bool created = false;
			// Assumes the task's parent is an IRC5 controller; the cast throws otherwise.
			DRAVEVIO.Robotics.RobotStudio.Stations.RsIrc5Controller Rc = (DRAVEVIO.Robotics.RobotStudio.Stations.RsIrc5Controller) _Task.Parent;

            if (InstructionArgumentData.DataType.ToLower() == "tasks")
            {
                // Takes the value from the (disabled) text box, which the checkbox handler keeps
                // current, not from the description.
                _GenericData.Expression = m_Expression.Text;

                // If more then one task, create the GenericData also in the other tasks
                if (_GenericData.ArrayLength > 1)
                {
                    for (int i = 0; i < m_grTaskList.Controls.Count; ++i)
                    {
                        // The cast relies on the group holding only the checkboxes added by
                        // TasksFillDataList.
                        CheckBox Cb = (CheckBox)m_grTaskList.Controls[i];

                        if (Cb.Checked)
                        {
                            // Tag holds the task's index in the controller, so the controller's
                            // task order must not have changed since the list was filled.
                            DRAVEVIO.Robotics.RobotStudio.Stations.RsTask TempTask = Rc.Tasks[(int)Cb.Tag];
                            CreateGenericData CgenD = new CreateGenericData(TempTask);

                            // Creating data can be question to user if data already exists, so 
                            // also check if the task to be created, is the opened task
                            if (CgenD.CreateNew(_GenericData, true) && _Task.Name == TempTask.Name)
                            {
                                created = true;
                            }
                        }
                    }
                }
                else
                {
                    OtherForms.UserMessage Um = new OtherForms.UserMessage(_GenericData.DataName, OtherForms.UserMessage.eType.InvalidTaskListCount);
                }
            }
            else
            {
                for (int i = 0; i < m_grTaskList.Controls.Count; ++i)
                {
                    CheckBox Cb = (CheckBox)m_grTaskList.Controls[i];

                    if (Cb.Checked)
                    {
                        DRAVEVIO.Robotics.RobotStudio.Stations.RsTask TempTask = Rc.Tasks[(int)Cb.Tag];
                        CreateGenericData CgenD = new CreateGenericData(TempTask);
                        // Set on every pass, so each task gets the data in the same module.
                        _GenericData.ModuleName = _ProgramModuleName;

                        if (CgenD.CreateNew(_GenericData, true))
                        {
                            // Creating data can be question to user if data already exists, so 
                            // also check if the task to be created, is the opened task
                            if (_Task.Name == TempTask.Name)
                            {
                                created = true;
                            }
                        }
                    }
                }
            }

            return created;
        }

        /// <summary>
        /// Returns the (last) created GenericData
        /// </summary>
        public string DataName
        {
            // Returns the name Apply stored, or the constructor's proposed name if the dialog was
            // cancelled.
            get
            {
                return _GenericData.DataName;
            }
        }
        private void m_Apply_Click(object sender, System.EventArgs e)
        {
            // The selected enum value is unboxed to the int the description stores.
            _GenericData.RapidStorageType = (int)m_StorageType.SelectedItem;
            _GenericData.DataName = m_DataName.Text;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void m_Cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        // Fills the Storagetype control with all alternatives allowed for specified access mode
        /// </summary>
        /// <param name="Cb"></param>
        /// <param name="AccessMode"></param>
        private void FillStorageTypeList(System.Windows.Forms.ComboBox Cb, DRAVEVIO.Robotics.RobotStudio.Stations.ParameterAccessMode AccessMode)
        {
            // Cleared first so a repeated call does not duplicate entries; item order matters
            // because the constructor falls back to index 0, giving Preferred for Reference,
            // PersistentVariable for ReadWrite and I5Struct, and Constant for ReadOnly. Any other
            // access mode leaves the list empty.
            Cb.Items.Clear();

            switch (AccessMode)
            {
                case DRAVEVIO.Robotics.RobotStudio.Stations.ParameterAccessMode.Reference:
                    Cb.Items.Add(DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType.Preferred);
                    Cb.Items.Add(DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType.PersistentVariable);
                    Cb.Items.Add(DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType.Constant);
                    Cb.Items.Add(DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType.Variable);
                    break;

                case DRAVEVIO.Robotics.RobotStudio.Stations.ParameterAccessMode.I5Struct:
                case DRAVEVIO.Robotics.RobotStudio.Stations.ParameterAccessMode.ReadWrite:
                    Cb.Items.Add(DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType.PersistentVariable);
                    Cb.Items.Add(DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType.Constant);
                    Cb.Items.Add(DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType.Variable);
                    break;

                case DRAVEVIO.Robotics.RobotStudio.Stations.ParameterAccessMode.ReadOnly:
                    Cb.Items.Add(DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType.Constant);
                    Cb.Items.Add(DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType.Variable);
                    break;
            }
        }

        private void TasksFillDataList(bool CreateTaskList)
        {
            // Clearing first lets the list be rebuilt, with one checkbox per controller task in
            // controller order.
            m_grTaskList.Controls.Clear();
            m_grTaskList.Tag = CreateTaskList; // Info about if it is tasklist or creation of normal GenericData

            DRAVEVIO.Robotics.RobotStudio.Stations.RsIrc5Controller RsC = (DRAVEVIO.Robotics.RobotStudio.Stations.RsIrc5Controller)_Task.Parent;

            for (int i = 0; i < RsC.Tasks.Count; ++i)
            {
                DRAVEVIO.Robotics.RobotStudio.Stations.RsTask RsT = RsC.Tasks[i];

                CheckBox Cb = new CheckBox();
                Cb.Tag = i; // Store indexnumber so it is easy to get the requested task from the Robotstudio Controller object
                Cb.Text = RsT.Name;

                // Check and disable checkbox if it is the opened task in this controller
                if (_Task.Name == RsT.Name)
                {
                    Cb.Enabled = false;
                    // The opened task can never be unchecked, so the checked count is always at
                    // least 1.
                    Cb.Checked = true;
                }
                else
                {
                    Cb.Checked = CreateTaskList; // Default check checkbox if current TaskList
                }

                m_grTaskList.Controls.Add(Cb);

                if (CreateTaskList)
                {
                    // Only task lists react to checking; in normal mode the boxes are read just
                    // once, by CreateData.
                    Cb.CheckedChanged += new EventHandler(taskList_CheckedChanged);
                }
            }
        }
        private void taskList_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the text box rather than the description; CreateData copies the box text into
            // the description.
            m_Expression.Text = CreateTaskListExpression();
            _GenericData.ArrayLength = TaskListArrayLength();
        }

        private int TaskListArrayLength()
        {
            // The count becomes the array length, so CreateData can refuse a list of one.
            int numberOfCheckedControls = 0;
            for (int i = 0; i < m_grTaskList.Controls.Count; ++i)
            {
                CheckBox Cb = (CheckBox)m_grTaskList.Controls[i];
                if (Cb.Checked)
                {
                    numberOfCheckedControls++;
                }
            }
            return numberOfCheckedControls;
        }
        /// <summary>
        /// Creates the String expression fom the checkedboxes.
        /// </summary>
        /// <returns></returns>
        private string CreateTaskListExpression()
        {
            // The double-quote character, used to wrap each task name.
            char c = '\x0022';
            string temp = "[";

            for (int i = 0; i < m_grTaskList.Controls.Count; ++i)
            {
                CheckBox Cb = (CheckBox)m_grTaskList.Controls[i];

                if (Cb.Checked)
                {
                    // A length of 1 means only the opening bracket is present, so the first entry
                    // gets no leading comma; with boxes "A" and "B" checked and "C" unchecked the
                    // result is [["A"],["B"]].
                    if (temp.Length == 1)
                    {
                        temp += "[" + c + Cb.Text + c + "]";
                    }
                    else
                    {
                        temp += ",[" + c + Cb.Text + c + "]";
                    }
                }
            }
            temp += "]";

            return temp;
        }

        private void LayoutArgControls()
        {
            int HorizontalInterval = 4;
            // The first checkbox starts 12 pixels down, leaving room for the group caption.
            int VerticalInterval = 12;
            // The non-short-circuit `|` evaluates both sides; a normal value is editable only when
            // it starts empty and the type is not syncident in any casing.
            bool normalValueEditable = !(m_Expression.Text != string.Empty | _GenericData.DataType.ToLower() == "syncident");

            if (m_grTaskList.Controls.Count > 0)
            {
                for (int i = 0; i < m_grTaskList.Controls.Count; ++i)
                {
                    m_grTaskList.Controls[i].Location = new Point(HorizontalInterval, VerticalInterval);
                    // Each box spans the group width less 4 pixels on each side.
                    m_grTaskList.Controls[i].Width = m_grTaskList.Width - 2 * HorizontalInterval;
                    VerticalInterval += m_grTaskList.Controls[i].Height;
                }

                // The group shrinks or grows to fit its boxes, e.g. three boxes 24 high end at 84
                // and give a group height of 88.
                m_grTaskList.Height = VerticalInterval + HorizontalInterval;

                // The buttons are placed below the group instead of the position BuildControls
                // gave them.
                VerticalInterval = m_grTaskList.Top + m_grTaskList.Height + HorizontalInterval;

                m_grTaskList.Visible = true;
                // A task-list value is always generated from the checkboxes, so it is not
                // editable; a normal value, created in the checked tasks, follows the normal rule.
                m_Expression.Enabled = !(bool)m_grTaskList.Tag && normalValueEditable;
            }
            else	// Only normal argument
            {
                VerticalInterval = m_Expression.Top + m_Expression.Height + HorizontalInterval;
                m_grTaskList.Visible = false;

                m_Expression.Enabled = normalValueEditable;
            }

            m_Cancel.Location = new Point(ClientSize.Width - m_Cancel.Width - 12, VerticalInterval);
            m_Apply.Location = new Point(m_Cancel.Left - m_Apply.Width - HorizontalInterval, m_Cancel.Top);
            this.MinimumSize = new Size(2 * m_Cancel.Width + 48, 100);
            // Same as BuildControls, so the form height follows the new button position.
            this.ClientSize = new Size(this.ClientSize.Width, m_Cancel.Top + m_Cancel.Height + InterfaceHelper.BottomBorder);
        }
	}


	/// <summary>
	/// Class only used temporary to create the GenericData TasksList
	/// </summary>
    public class Tasks
    {
        public string Name = "Tasks";
        public string DataName;
        ArrayList _Tasks;

        public Tasks(string DataName)
        {
            this.DataName = DataName;
            _Tasks = new ArrayList();
        }

        public void AddTask(string TaskName)
        {
            // Duplicates are not checked; a repeated name would appear twice in the value and
            // count twice in the array length.
            _Tasks.Add(TaskName);
        }

        /// <summary>
        /// Create GenericData DataName "Tasks" for specific tasks
        /// </summary>
        /// <param name="Controller"></param>
        /// <returns></returns>
        public bool CreateData(DRAVEVIO.Robotics.RobotStudio.Stations.RsIrc5Controller Controller)
        {
            // Returns false at once on an empty list; otherwise true only if at least one
            // controller task name matched.
            bool Retur = false;

            if (_Tasks.Count == 0)
            {
                return Retur;
            }

            char c = '\x0022';
            string expression = "[";
            // A name that matches no controller task still appears in the value and still counts
            // towards the array length.
            for (int i = 0; i < _Tasks.Count; ++i)
            {
                if (i == 0)
                {
                    expression = expression + "[" + c + (string)_Tasks[i] + c + "]";
                }
                else
                {
                    expression = expression + ",[" + c + (string)_Tasks[i] + c + "]";
                }
            }
            expression = expression + "]";

            for (int i = 0; i < Controller.Tasks.Count; ++i)
            { // Check all tasks
                DRAVEVIO.Robotics.RobotStudio.Stations.RsTask RsT = Controller.Tasks[i];

                // Matching is an exact, case-sensitive string comparison.
                if (InTaskList(RsT.Name))
                {
                    LgTask LgT = new LgTask(RsT);
                    // The array length is the full list count, and the data goes into the module
                    // named by VcProcDataModuleName of each matching task.
                    LgT.CreateGenericOneDimArrayData("tasks", DataName, _Tasks.Count, expression, DRAVEVIO.Robotics.RobotStudio.Stations.RapidStorageType.Constant, LgT.VcProcDataModuleName);
                    Retur = true;
                }
            }

            return Retur;
        }

        /// <summary>
        /// Returns true if TaskName is in TaskList
        /// </summary>
        /// <param name="TaskName"></param>
        /// <returns></returns>
        private bool InTaskList(string TaskName)
        {
            for (int i = 0; i < _Tasks.Count; ++i)
            {
                if (TaskName == (string)_Tasks[i])
                {
                    return true;
                }
            }
            return false;
        }
    }
}
