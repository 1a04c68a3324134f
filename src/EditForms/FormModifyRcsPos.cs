/*
 * Wraps a ucModifyRcsPos editor with Apply and Cancel buttons so it can sit in a tool window.
 * UpdateControl hands the list view to the editor and resets Apply, and every change the editor
 * reports through ValueChanged enables Apply again. Apply disables itself and raises ApplyPressed;
 * Cancel raises CancelPressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
	/*****************************************************************************
	/// The user control used for the modify RCS position.
	/// <remarks> This type is a user control, which can be used in e.g. a Form or another UserControl. 
	/// </summary>
	******************************************************************************/
	///////////////////////////////////////////////////////////////////////////////////////////////////////////
	#region --- Class Definition ---	
	public class FormModifyRcsPos: UserControl
	{
		///////////////////////////////////////////////////////////////////////////
		#region --- Public Events ---
		public delegate void FormModifyRcsPosEventHandler(object r,EventArgs e);
		
		public event FormModifyRcsPosEventHandler CancelPressed;
		public event FormModifyRcsPosEventHandler ApplyPressed;
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Private/Internal Constants ---
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Private Variables and Objects ---
		//Objects
		public ucModifyRcsPos Ctrl;
		
		//Properties
		private string _Header;
		public bool FormVisible;
		Point _StartLocation;
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Constructors and Destructors ---
		///	<summary>
		///	Constructor
		///	</summary>
		public FormModifyRcsPos(string Header, Point StartLocation)
		{
			_Header = Header;
			_StartLocation = StartLocation;
			// InitializeComponent must run first, because BuildControls positions the
			// designer-made buttons.
			InitializeComponent();
			BuildControls();
		}
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Indexers and Properties ---
		public void UpdateControl(ItemListView View, ToolWindow tw)
		{
			// Loading is handed to Ctrl; Apply is then disabled so it lights only after the next
			// value change, and the tool window caption becomes the header.
			Ctrl.UpdateControl(View);			
			m_Apply.Enabled = false;
			tw.Caption = _Header;
		}
		#endregion

		///////////////////////////////////////////////////////////////////////////
		#region --- Private methods ---
		//Initial component placement and resizing///////////////////////////////////
		private void BuildControls()
		{
			// Layout is suspended while controls are added and moved, and resumed with a layout
			// pass at the end.
			this.SuspendLayout();
			Text = _Header;

			int LeftBorder = 4;
			int TopBorder = 4;
			Ctrl = new ucModifyRcsPos();
			Ctrl.ValueChanged += new ucModifyRcsPos.ucModifyRcsPosEventHandler(Ctrl_ValueChanged);
			this.Controls.Add(Ctrl);
			Ctrl.Location = new Point(LeftBorder, TopBorder);
			// Ctrl gets an equal border on both sides; with a client width of 284 and a left edge
			// of 4, its width is 276.
			Ctrl.Width = this.ClientSize.Width - Ctrl.Left * 2;
			Ctrl.TabIndex = 1;

			InterfaceHelper.DefineButton(m_Cancel, 1);
			InterfaceHelper.DefineButton(m_Apply, 0);

			//Position cancel and Apply
			m_Cancel.Location = new Point(
				this.ClientSize.Width - m_Cancel.Width - 12,
				Ctrl.Top + Ctrl.Height + 4);
				
			// Apply sits 4 pixels left of Cancel on the same row; if both buttons are 75 wide and
			// the client width is 284, Cancel starts at 197 and Apply at 118.
			m_Apply.Location = new Point(
				m_Cancel.Left - m_Apply.Width - 4, 
				m_Cancel.Top);

			//Resize form
			this.ClientSize = new Size(ClientSize.Width, m_Cancel.Top + m_Cancel.Height + InterfaceHelper.BottomBorder);

			//Anchoring
			Ctrl.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right);
			// Ctrl is anchored on all sides so it stretches with the panel, while the buttons stay
			// pinned bottom-right.
			m_Cancel.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
			m_Apply.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);

			// The designer location is reset, then the panel is docked to fill its parent.
			Location = new Point(0,0);
			this.Dock = DockStyle.Fill;
			this.ResumeLayout(true);
		}

		private void Ctrl_ValueChanged(object r, EventArgs e)
		{
			m_Apply.Enabled = true;			
		}

		/// <summary>
		/// ApplyPressed event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>	
		private void m_Apply_Click(object sender, EventArgs e)
		{
			// Apply disables itself before raising ApplyPressed and stays off until Ctrl reports
			// another change.
			m_Apply.Enabled = false;
			EventArgs ea = new EventArgs();
			if (ApplyPressed != null)
			{
				ApplyPressed(this, ea);
			}
		}

		/// <summary>
		/// Cancel event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>	
		private void m_Cancel_Click(object sender, EventArgs e)
		{
			// Raises CancelPressed only when a handler is attached; it leaves Apply as it is.
			EventArgs ea = new EventArgs();
			if (CancelPressed != null)
			{
				CancelPressed(this, ea);
			}
		}
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Overides from base class ---
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Windows Form Designer generated code ---
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The component container is disposed only on explicit disposal; the base class
			// releases the rest.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region --- Component Designer generated code ---
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_Apply = new System.Windows.Forms.Button();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_Apply
			// 
			this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Apply.Location = new System.Drawing.Point(125, 233);
			this.m_Apply.Name = "m_Apply";
			this.m_Apply.Size = new System.Drawing.Size(75, 24);
			this.m_Apply.TabIndex = 2;
			this.m_Apply.Text = "Apply";
			this.m_Apply.UseVisualStyleBackColor = true;
			this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
			// 
			// m_Cancel
			// 
			this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Cancel.Location = new System.Drawing.Point(206, 233);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(75, 24);
			this.m_Cancel.TabIndex = 3;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.UseVisualStyleBackColor = true;
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// FormModifyRcsPos
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_Apply);
			this.Name = "FormModifyRcsPos";
			this.Size = new System.Drawing.Size(284, 266);
			this.ResumeLayout(false);

		}
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button m_Apply;
		private System.Windows.Forms.Button m_Cancel;
		#endregion

		#endregion
	}//class FormModifyRcsPos
}//namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
