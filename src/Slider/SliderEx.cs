/*
 * Provides the step buttons and the numeric edit box that sit inside a SliderEx parent. Pressing a
 * button steps the parent's Value once. A timer then repeats the step after 300 ms and every 40 ms
 * after that, until the mouse is released. Shift selects the large step, and fine-tune mode uses
 * m_fineTuneDelta, or ten times it with Shift. Typing a digit or minus on a button opens the
 * parent's edit box, which filters keys through ValidChars. Stepping stops while the parent is in
 * edit mode.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.Slider {
    /// <summary>
    /// Internal class that used as buttons in Slider
    /// </summary>
    [ToolboxItem(true)]
    class MyButton : Button {
        internal bool m_bForward;
        /// <summary>
        /// Drives auto-repeat while the mouse is held. It is started in OnMouseDown and stopped on
        /// mouse up or when edit mode begins.
        /// </summary>
        Timer m_Timer;

        public MyButton() {
            SetStyle(ControlStyles.Selectable, false);
            m_Timer = new Timer();
            m_Timer.Tick += new EventHandler(TimerEventProcessor);
        }

        private void TimerEventProcessor(Object myObject, EventArgs myEventArgs) {
            // The cast requires the parent to be a SliderEx and throws otherwise.
            SliderEx sliderEx = (SliderEx) Parent;
            // Stops repeating once the parent's edit box is active, so stepping cannot change
            // Value underneath it.
            if (sliderEx.m_bEditMode) {
                m_Timer.Stop();
                return;
            }

            // Example: with fine tune on and m_fineTuneDelta at 0.1, Shift gives a step of 1.0 and
            // no Shift gives 0.1.
            double delta = ((ModifierKeys & Keys.Shift) == Keys.Shift) ? sliderEx.m_largeDelta : sliderEx.m_smallDelta;
            if ( sliderEx.m_bFineTune ) {
                delta = ((ModifierKeys & Keys.Shift) == Keys.Shift) ? sliderEx.m_fineTuneDelta * 10 : sliderEx.m_fineTuneDelta;
            }

            sliderEx.Value += (m_bForward) ? +delta : -delta;
            // After the first 300 ms delay, later ticks come every 40 ms, about 25 steps a second.
            m_Timer.Interval = 40;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space) {
                MoveSlider();
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e) {
            char keyChar = e.KeyChar;
            // Only a digit or minus opens the edit box, and the typed character is passed on as
            // its starting text.
            if (ValidChars.activateChars.IndexOf(keyChar) != -1) {
                // change to edit mode
                ((SliderEx)Parent).DisplayEditBox(keyChar.ToString());
            }

            base.OnKeyPress(e);
        }

        /// <summary>
        /// Uses the same step rule as the timer ticks, so a single step and a held step move the
        /// same amount.
        /// </summary>
        private void MoveSlider() {
            SliderEx sliderEx = (SliderEx)Parent;
            if (sliderEx.m_bEditMode) {
                return;
            }

            double delta = ((ModifierKeys & Keys.Shift) == Keys.Shift) ? sliderEx.m_largeDelta : sliderEx.m_smallDelta;
            if (sliderEx.m_bFineTune) {
                delta = ((ModifierKeys & Keys.Shift) == Keys.Shift) ? sliderEx.m_fineTuneDelta * 10 : sliderEx.m_fineTuneDelta;
            }

            sliderEx.Value += (m_bForward) ? +delta : -delta;
        }

        /// <summary>
        /// One step happens at once on press, and the timer fires its first repeat 300 ms later.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            ((SliderEx)Parent).OnBeginDrag();
            // Focus goes to the slider because the button itself is set to be not selectable.
            Parent.Focus();
            base.OnMouseDown(e);

            MoveSlider();

            m_Timer.Interval = 300;
            m_Timer.Start();
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            // Repeating stops before the parent is told the drag has ended.
            base.OnMouseUp(e);
            m_Timer.Stop();
            ((SliderEx)Parent).OnEndDrag();
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
    }   //end of MyButton

    /// <summary>
    /// Internal class used as edit box in Slider
    /// </summary>
    internal class MyTextBox : TextBox {
        public bool m_bCancelled;
        public ErrorProvider m_errorProvider;
        /// <summary>
        /// Lets the next KeyPress through even though Backspace's character is not in
        /// validateChars.
        /// </summary>
        bool m_bPressedBackKey;
        public MyTextBox() {
            this.m_bCancelled = false;
            m_bPressedBackKey = false;
            m_errorProvider = new ErrorProvider();
        }

        public override bool PreProcessMessage(ref Message msg) {
            // Return and Escape are caught here, before normal TextBox handling, and marked
            // handled. Both move focus off the edit box, and only Escape sets m_bCancelled.
            if (msg.Msg == 0x100) { // WM_KEYDOWN
                Keys keyData = (Keys)((int)msg.WParam);
                
                if (keyData == Keys.Return) {
                    Parent.Parent.Focus();
                    return true;
                } else if (keyData == Keys.Escape) {
                    m_bCancelled = true;
                    Parent.Parent.Focus();
                    return true;
                }
            }

            return base.PreProcessMessage(ref msg);
        }

        protected override void OnKeyDown(KeyEventArgs e) {
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up) {
                // Up and Down move focus to the previous or next control after the slider in its
                // container, wrapping at the ends.
                Parent.Parent.SelectNextControl(this.Parent, (e.KeyCode == Keys.Down), true, false, true);
            }
            base.OnKeyDown(e);

            if (e.KeyCode == Keys.Back) {
                m_bPressedBackKey = true;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e) {
            base.OnKeyUp(e);
        }

        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);

            // Selecting all the text means the first keystroke replaces the old value.
            Select(0, this.Text.Length);
        }

        protected override void OnKeyPress(KeyPressEventArgs e) {
            char keyChar = e.KeyChar;

            // Example: 'a' is dropped, while '5', ',', '.' and space pass.
            if (ValidChars.validateChars.IndexOf(keyChar) == -1 && !m_bPressedBackKey) {
                e.Handled = true;
            }

            m_bPressedBackKey = false;
            base.OnKeyPress(e);
        }
    }   //end of MyTextBox

    /// <summary>
    /// Internal class of valid chars
    /// </summary>
    internal class ValidChars {
        public ValidChars() {
        }

        public static string activateChars = "-0123456789";
        /// <summary>
        /// Every character that opens the edit box is also accepted by it.
        /// </summary>
        public static string validateChars = "-0123456789,. ";  //validateChars - be the supset of activateChar
    }
}
