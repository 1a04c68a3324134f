/*
 * Three base controls that turn on user painting, painting wholly in WM_PAINT and double
 * buffering, then apply these styles. Drawing then goes to an off-screen buffer first and flickers
 * less.
 */
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
    /// <summary>
    /// Internal, unlike the two public bases below.
    /// </summary>
    class DoubleBufferPanel : Panel
    {
        public DoubleBufferPanel()
        {
            // UpdateStyles makes the new style bits take effect on the window.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            UpdateStyles();
        }
    }


    /// <summary>
    /// Custom UserControl with double buffering enabled to reduce flickering.
    /// </summary>
    public class DoubleBufferUserControl : UserControl
    {
        /// <summary>
        /// Public constructor
        /// </summary>
        public DoubleBufferUserControl()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();
        }
    }

    /// <summary>
    /// Custom GroupBox with double buffering enabled to reduce flickering.
    /// </summary>
    public class DoubleBufferGroupBox : GroupBox
    {
        /// <summary>
        /// Public constructor
        /// </summary>
        public DoubleBufferGroupBox()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();
        }
    }
}
