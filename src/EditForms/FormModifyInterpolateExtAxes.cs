/*
 * Hosts the editor of the external-axis values at the start and end of a selected range above
 * Apply and Cancel buttons in a docked panel, and turns their clicks into ApplyPressed and
 * CancelPressed events. The owner reads the values to interpolate between from Ctrl. The layout
 * and the update follow FormModifyExtAxes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls;

namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
    public class FormModifyInterpolateExtAxes : System.Windows.Forms.UserControl
    {
        public delegate void FormModifyInterpolateExtAxesEventHandler(Object r, EventArgs e);
        public event FormModifyInterpolateExtAxesEventHandler CancelPressed;
        public event FormModifyInterpolateExtAxesEventHandler ApplyPressed;

        private string _Header;
        public bool FormVisible = false;

        private System.Windows.Forms.Button m_Apply;
        private System.Windows.Forms.Button m_Cancel;
        public ucModifyInterpolateExtAxes Ctrl;
        private Point _StartLocation;
        private System.ComponentModel.IContainer components;

        public FormModifyInterpolateExtAxes(string Header, Point StartLocation)
        {
            _Header = Header;
            _StartLocation = StartLocation;

            // InitializeComponent must run first, because BuildControls positions and styles
            // m_Apply and m_Cancel, which it creates.
            InitializeComponent();
            BuildControls();
        }

        public void UpdateControl(ItemListView View, ToolWindow tw)
        {
            Ctrl.UpdateControl(View);
            // Re-evaluated on every update, so Apply follows the selection the editor was just
            // given.
            m_Apply.Enabled = Ctrl.ValidSelection;
            tw.Caption = this._Header;
        }

        private void BuildControls()
        {
            this.SuspendLayout();

            this.Text = _Header;
            int pad_left = 4;
            int pad_top = 8;

            Ctrl = new ucModifyInterpolateExtAxes();
            this.Controls.Add(Ctrl);
            Ctrl.Location = new System.Drawing.Point(pad_left, pad_top);
            // Leaves the same margin on both sides, e.g. a client width of 284 with Left 4 gives
            // 276.
            Ctrl.Width = this.ClientSize.Width - (Ctrl.Left * 2);

            InterfaceHelper.DefineButton(m_Cancel, (int)InterfaceHelper.eButtonType.Cancel);
            InterfaceHelper.DefineButton(m_Apply, (int)InterfaceHelper.eButtonType.Apply);

            // Right-aligned 12 pixels in and 4 below the editor; with 75-wide buttons and width
            // 284, Cancel sits at x 197 and Apply at 118.
            m_Cancel.Location = new System.Drawing.Point(this.ClientSize.Width - m_Cancel.Width - 12, Ctrl.Top + Ctrl.Height + 4);
            m_Apply.Location = new System.Drawing.Point(m_Cancel.Left - m_Apply.Width - 4, m_Cancel.Top);

            // The panel height now ends at the buttons plus the helper's bottom border, replacing
            // the designer height.
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, m_Cancel.Top + m_Cancel.Height + InterfaceHelper.BottomBorder);

            Ctrl.Anchor = ((AnchorStyles)(((AnchorStyles.Top| AnchorStyles.Bottom)| AnchorStyles.Left)| AnchorStyles.Right));
            // Replaces the designer's Top|Right anchors so the buttons stay at the bottom when the
            // docked panel resizes.
            m_Cancel.Anchor = (((AnchorStyles.Bottom| AnchorStyles.Right)));
            m_Apply.Anchor = (((AnchorStyles.Bottom| AnchorStyles.Right)));

            this.Location = new Point(0, 0);
            this.Dock = DockStyle.Fill;
            this.ResumeLayout();
        }

        private void m_Apply_Click(object sender, EventArgs e)
        {
            EventArgs evt = new EventArgs();
            // With no handler attached the click does nothing.
            if (ApplyPressed != null)
            {
                ApplyPressed(this, evt);
            }
		}

		private void m_Cancel_Click(object sender, System.EventArgs e)
		{
            EventArgs evt = new EventArgs();
            if (CancelPressed != null)
            {
                CancelPressed(this, evt);
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.m_Apply = new System.Windows.Forms.Button();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_Apply
			// 
			this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Apply.Location = new System.Drawing.Point(121, 233);
			this.m_Apply.Name = "m_Apply";
			this.m_Apply.Size = new System.Drawing.Size(75, 24);
			this.m_Apply.TabIndex = 1;
			this.m_Apply.Text = "Apply";
			this.m_Apply.UseVisualStyleBackColor = true;
			this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
			// 
			// m_Cancel
			// 
			this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Cancel.Location = new System.Drawing.Point(202, 233);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(75, 24);
			this.m_Cancel.TabIndex = 2;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.UseVisualStyleBackColor = true;
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// FormModifyInterpolateExtAxes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_Apply);
			this.Name = "FormModifyInterpolateExtAxes";
			this.Size = new System.Drawing.Size(284, 266);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
