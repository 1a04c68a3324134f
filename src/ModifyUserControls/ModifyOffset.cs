/*
 * Hosts a single check-box tree view, named New, that fills most of a 221 by 209 user control;
 * InitializeComponent builds it, and Dispose releases the designer's component container.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining;

namespace DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls
{
	public class ModifyOffset : System.Windows.Forms.UserControl
	{		
		private TreeView New;
		private System.ComponentModel.IContainer components;

		public ModifyOffset()
		{			
			InitializeComponent();

		}
		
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
		private void InitializeComponent()
		{
            this.New = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // New
            // 
            this.New.CheckBoxes = true;
            this.New.Location = new System.Drawing.Point(3, 0);
            this.New.Name = "New";
            this.New.Size = new System.Drawing.Size(194, 184);
            this.New.TabIndex = 0;
            // 
            // ModifyOffset
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.New);
            this.Name = "ModifyOffset";
            this.Size = new System.Drawing.Size(221, 209);
            this.ResumeLayout(false);

		}
		#endregion

	}
}
