/*
 * Saves a wanted Visible, Enabled and Text state for one control; ActivateSettings later writes
 * that saved state back onto it.
 */
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
	class ControlSettings
	{
		public Control Control;
		public bool Visible;
		public bool Enabled;
		public string Text;

		public ControlSettings(Control Control, bool Visible, bool Enabled)
		{
			this.Control = Control;
			this.Visible = Visible;
			this.Enabled = Enabled;
			// Without a text argument, the control's text at construction is stored, so
			// ActivateSettings restores that text.
			this.Text = Control.Text;
		}

		public ControlSettings(Control Control, bool Visible, bool Enabled, string Text)
		{
			this.Control = Control;
			this.Visible = Visible;
			this.Enabled = Enabled;
			this.Text = Text;
		}

		public void ActivateSettings()
		{
			if(Control.Visible != this.Visible)
			{
				Control.Visible = this.Visible;
			}
			if(Control.Enabled != this.Enabled)
			{
				Control.Enabled = this.Enabled;
			}
			if (Control.Text != this.Text)
			{
				Control.Text = this.Text;
			}
		}
	}
}
