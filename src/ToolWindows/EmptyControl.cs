/*
 * A control with no child controls of its own, holding only the standard designer setup and the
 * disposal of an optional components container.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    public class EmptyControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public EmptyControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EmptyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "EmptyControl";
            this.ResumeLayout(false);
        }
    }
}
