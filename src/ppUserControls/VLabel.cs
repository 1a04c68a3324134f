/*
 * A label of the path list that shows its text either as a plain label or turned upright, read
 * from bottom to top, as the narrow task-name column beside the items needs it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
	public class VLabel : Label
	{
		private bool _DisplayNormal;

		/// <summary>
		/// True shows the text as a plain label, false turns it upright.
		/// </summary>
		public bool DisplayNormal
		{
			get { return _DisplayNormal; }
			set
			{
				_DisplayNormal = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_DisplayNormal)
			{
				base.OnPaint(e);
				return;
			}
			// The text is drawn into a box of the label's height by its width, turned a quarter
			// to the left about the bottom-left corner.
			using (Brush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				e.Graphics.TranslateTransform(0, ClientSize.Height);
				e.Graphics.RotateTransform(-90);
				e.Graphics.DrawString(Text, Font, brush, new RectangleF(0, 0, ClientSize.Height, ClientSize.Width), format);
				e.Graphics.ResetTransform();
			}
		}
	}
}
