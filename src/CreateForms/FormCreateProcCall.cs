/*
 * Docked panel that offers the task's other path procedures for a procedure-call instruction. The
 * constructor builds the designer controls and then repositions them. The host calls UpdateControl
 * with the active path view; it captures the controller, task and RsData, then fills the drop-down
 * with the sorted names of every other procedure. Apply raises ApplyPressed, and the Instruction
 * getter then builds the call for the selected name from the captured RsData. Cancel raises
 * HideForm. _SelectedIndex carries the user's choice from one refresh to the next.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;

namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms
{
    /// <summary>
    /// Summary description for FormCreateProcCall.
    /// </summary>
    public class FormCreateProcCall : System.Windows.Forms.UserControl
    {
		public delegate void FormCreateProcCallEventHandler(object r, System.EventArgs e);
		public event FormCreateProcCallEventHandler HideForm;
		public event FormCreateProcCallEventHandler ApplyPressed;

		private System.Windows.Forms.Label m_lbInstruction;
		private System.Windows.Forms.ComboBox m_Instruction;
		private System.Windows.Forms.Button m_Cancel;
		private System.Windows.Forms.Button m_Apply;
		private System.Windows.Forms.ImageList m_FormImages;
		private System.ComponentModel.IContainer components;

		private int _ControllerIndex = 0;
		private int _TaskIndex = 0;
		/// <summary>
		/// Written by UpdateControl and by the Instruction getter, and restored on the next
		/// UpdateControl if it is still in range.
		/// </summary>
		private int _SelectedIndex = 0; // Old selected index
		private string _ModuleName = "module1";
		private string _Header;
		public PpInstructionArgumentData[] InstructionArgumentDatas = null;
		private System.Drawing.Point _StartLocation;
        private PpRsData _RsData;

        public bool FormVisible = false;

        private System.Windows.Forms.ToolTip m_ToolTip;

        private enum e_FormImages
		{
			NotNailed,Nailed,NotSelected,Selected
		} 

        /// <summary>
        /// InitializeComponent must come first, because BuildControls moves and resizes the
        /// controls it creates.
        /// </summary>
        public FormCreateProcCall(string Header, Point StartLocation)
        {
            InitializeComponent();
			_Header = Header;
			_StartLocation=StartLocation;
			BuildControls();
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is released here, which holds the image list and the
            // tooltip.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateProcCall));
			this.m_lbInstruction = new System.Windows.Forms.Label();
			this.m_Instruction = new System.Windows.Forms.ComboBox();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_Apply = new System.Windows.Forms.Button();
			this.m_FormImages = new System.Windows.Forms.ImageList(this.components);
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
			// 
			// m_lbInstruction
			// 
			this.m_lbInstruction.AutoSize = true;
            this.m_lbInstruction.Location = new System.Drawing.Point(3, 6);
			this.m_lbInstruction.Name = "m_lbInstruction";
			this.m_lbInstruction.Size = new System.Drawing.Size(112, 13);
			this.m_lbInstruction.TabIndex = 1;
			this.m_lbInstruction.Text = "Path Procedure Name";
			// 
			// m_Instruction
			// 
			this.m_Instruction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_Instruction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_Instruction.Location = new System.Drawing.Point(3, 33);
			this.m_Instruction.Name = "m_Instruction";
			this.m_Instruction.Size = new System.Drawing.Size(317, 21);
			this.m_Instruction.TabIndex = 2;
			this.m_Instruction.SelectedIndexChanged += new System.EventHandler(this.m_Instruction_SelectedIndexChanged);
			// 
			// m_Cancel
			// 
			this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Cancel.Location = new System.Drawing.Point(245, 125);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(75, 24);
			this.m_Cancel.TabIndex = 4;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// m_Apply
			// 
			this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Apply.Location = new System.Drawing.Point(163, 125);
			this.m_Apply.Name = "m_Apply";
			this.m_Apply.Size = new System.Drawing.Size(75, 24);
			this.m_Apply.TabIndex = 3;
			this.m_Apply.Text = "Apply";
			this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
			// 
			// m_FormImages
			// 
			this.m_FormImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_FormImages.ImageStream")));
			this.m_FormImages.TransparentColor = System.Drawing.Color.Transparent;
			this.m_FormImages.Images.SetKeyName(0, "");
			this.m_FormImages.Images.SetKeyName(1, "");
			// 
			// FormCreateProcCall
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.m_Apply);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_Instruction);
			this.Controls.Add(this.m_lbInstruction);
			this.Name = "FormCreateProcCall";
			this.Size = new System.Drawing.Size(327, 168);
			this.ResumeLayout(false);
			this.PerformLayout();
        }
		#endregion

		#region Controls

		#region Build controls
		/// <summary>
		/// Replaces the designer layout. The drop-down sits at y=20 with its label directly above
		/// it. The button row starts 4 pixels below the drop-down's bottom edge; a 21-pixel
		/// drop-down puts it at y=45.
		/// </summary>
		private void BuildControls()
		{
			this.SuspendLayout();
			
			int ypos = 12;
            int xpadding = 8, usableWidth;

            const int YPad = 4;

			// Leaves 8 pixels on each side, so a 327-pixel client width gives 311.
			usableWidth = this.ClientSize.Width-2*xpadding;

			m_Instruction.Location=new Point(xpadding,20);
			m_lbInstruction.Location=new Point(xpadding, m_Instruction.Top - m_lbInstruction.Height);

			m_Instruction.Width=usableWidth;

			ypos=m_Instruction.Bottom+YPad;

			InterfaceHelper.DefineButton(m_Cancel, 1);
			InterfaceHelper.DefineButton(m_Apply, 12);
			
			// Cancel sits 12 pixels from the right edge, and Apply sits 4 pixels to its left on
			// the same row.
			m_Cancel.Location=new Point(this.ClientSize.Width-m_Cancel.Width-12,ypos);
			m_Apply.Location=new Point(m_Cancel.Left-m_Apply.Width-4,m_Cancel.Top);
			
			// The height is cut to just below the buttons plus the shared bottom border.
			this.ClientSize=new Size(this.ClientSize.Width,m_Cancel.Top+m_Cancel.Height+InterfaceHelper.BottomBorder);

            // The bottom-right anchors are set only after the layout above, so the later Dock=Fill
            // resize keeps the buttons pinned to that corner.
            m_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_Apply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_ToolTip.SetToolTip(m_Apply, ResManager.GetString("TOOLTIP_AUTO_OK"));

            this.Location = new Point(0, 0);
            this.Dock = DockStyle.Fill;		
		
			this.ResumeLayout();
		}
		#endregion

		#region Events

		#region Events from the form
		/// <summary>
		/// Must run before Instruction is read, because it captures the RsData that Instruction
		/// builds from.
		/// </summary>
		public void UpdateControl(ItemListView View, ToolWindow tw)
		{
			tw.Caption=_Header + " " + InterfaceHelper.TextAfter + ": " + View.ActivePathItem.ItemName;
			_ControllerIndex=View.ControllerIndex;
			_TaskIndex=View.TaskIndex;
            _RsData = View.RsData;
            // _ModuleName changes only when the active procedure names a non-empty module;
            // otherwise the previous value stays.
            if (View.ActivePathItem.PathProcedure.ModuleName.Length > 0) {
                _ModuleName = View.ActivePathItem.PathProcedure.ModuleName;
            }

            Station station = (Station)Project.ActiveProject;
            LgTask task = new LgTask(station.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex]);

            Control c = ((Window)MainClass.BrowserToolWindow).Control.Controls[0];
			

			ArrayList PosValues=new ArrayList();
            RsPathProcedureCollection pathProcs = task.Task.PathProcedures;
            RsPathProcedure pathProcItem = null;

            for (int i = 0; i < pathProcs.Count; i++)
            {
                pathProcItem = pathProcs[i];
                if (pathProcItem != null)
                {
                    // Leaves out the active path's own procedure, so it is never offered as a call
                    // target.
                    if (View.ActivePathItem.PathProcedure.Name != pathProcItem.Name)
                    {
                        PosValues.Add(pathProcItem.Name);
                    }
                }
            }

			// With no candidates the old items are not cleared; Apply is only disabled.
			if (PosValues.Count>0)
			{
				PosValues.Sort();
				m_Instruction.Items.Clear();
				for(int i=0;i<PosValues.Count;i++)
				{
					m_Instruction.Items.Add((string)PosValues[i]);
				}
				// The previous choice is restored if it still fits. For example, index 3 with only
				// two names falls back to 0.
				if(_SelectedIndex<m_Instruction.Items.Count)
				{
					m_Instruction.SelectedIndex=_SelectedIndex;
				}
				else
				{
					m_Instruction.SelectedIndex=0;
				}	
				_SelectedIndex=m_Instruction.SelectedIndex;
                this.m_Apply.Enabled = true;
			}
			else
			{
                this.m_Apply.Enabled = false;
			}
		}
        public void ResetControl()
        {
        }
        /// <summary>
        /// Reading this property also records the current selection into _SelectedIndex.
        /// </summary>
        public RsActionInstruction Instruction
        {
            get
            {
                _SelectedIndex = m_Instruction.SelectedIndex;
                LgTask lTask = new LgTask(_RsData);
                RsActionInstruction Instruction = lTask.CreateProcedureCallInstruction(m_Instruction.SelectedItem as string);
            return Instruction;
            }                
        }

		#endregion
		#region Event handlers from the buttons
		/// <summary>
		/// HideForm is raised only when a handler is subscribed.
		/// </summary>
		private void m_Cancel_Click(object sender, System.EventArgs e)  
		{
			ResetControl();
			System.EventArgs ea=new System.EventArgs();
			if(this.HideForm!=null)
			{
				this.HideForm(this, ea);
			}
		}
        /// <summary>
        /// Only raises ApplyPressed; this control inserts nothing into the path itself.
        /// </summary>
        private void m_Apply_Click(object sender, System.EventArgs e)  
		{
			System.EventArgs ea=new System.EventArgs();
			if(this.ApplyPressed!=null)
			{
				this.ApplyPressed(this, ea);
			}
		}

        private void m_Instruction_SelectedIndexChanged(object sender, EventArgs e)
        {
		}
		#endregion
		#endregion

	}
	#endregion
}
