/*
 * Provides the step buttons and the numeric edit box that sit inside a SliderEx parent. Pressing a
 * button steps the parent's Value once. A timer then repeats the step after 300 ms and every 40 ms
 * after that, until the mouse is released. Shift selects the large step, and fine-tune mode uses
 * m_fineTuneDelta, or ten times it with Shift. Typing a digit or minus on a button opens the
 * parent's edit box, which filters keys through ValidChars. Stepping stops while the parent is in
 * edit mode.
 * SliderEx itself draws a track for the outer limits with the inner limits, the range the value
 * may take, marked on it, the value as a thumb and optionally as text, and the outer limits as
 * text. Dragging on the track, the buttons, the arrow keys and the edit box all set Value, which
 * keeps to the inner limits and raises ValueChanged when it changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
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

    /// <summary>
    /// Slider for one numeric value in display units, with step buttons and an edit box
    /// </summary>
    public class SliderEx : Control {
        public event EventHandler ValueChanged;

        internal bool m_bEditMode;
        internal bool m_bFineTune;
        internal double m_smallDelta = 1.0;
        internal double m_largeDelta = 10.0;
        internal double m_fineTuneDelta = 0.1;

        double m_value;
        double m_outerMinLimit = -100.0;
        double m_outerMaxLimit = 100.0;
        double m_innerMinLimit = -100.0;
        double m_innerMaxLimit = 100.0;
        bool m_bAllowEdit = true;
        bool m_bShowButtons = true;
        bool m_bShowLimits = true;
        bool m_bShowSliderValue = true;
        bool m_bDragging;
        MyButton m_backButton;
        MyButton m_forwardButton;
        MyTextBox m_editBox;

        const int cButtonWidth = 16;
        const int cThumbWidth = 5;

        public SliderEx() {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);

            m_backButton = new MyButton();
            m_backButton.m_bForward = false;
            m_backButton.Text = "<";
            m_forwardButton = new MyButton();
            m_forwardButton.m_bForward = true;
            m_forwardButton.Text = ">";
            m_editBox = new MyTextBox();
            m_editBox.Visible = false;
            m_editBox.AutoSize = false;
            m_editBox.LostFocus += new EventHandler(EditBox_LostFocus);
            m_editBox.KeyDown += new KeyEventHandler(EditBox_KeyDown);
            Controls.Add(m_backButton);
            Controls.Add(m_forwardButton);
            Controls.Add(m_editBox);

            Size = new Size(200, 18);
        }

        /// <summary>
        /// Kept within the inner limits; ValueChanged is raised only when the value changes.
        /// </summary>
        public double Value {
            get { return m_value; }
            set {
                double newValue = value;
                if (m_innerMinLimit <= m_innerMaxLimit) {
                    newValue = System.Math.Max(m_innerMinLimit, System.Math.Min(m_innerMaxLimit, newValue));
                }
                if (newValue != m_value) {
                    m_value = newValue;
                    Invalidate();
                    if (ValueChanged != null) {
                        ValueChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// The ends of the track.
        /// </summary>
        public double OuterMinLimit {
            get { return m_outerMinLimit; }
            set { m_outerMinLimit = value; Invalidate(); }
        }

        public double OuterMaxLimit {
            get { return m_outerMaxLimit; }
            set { m_outerMaxLimit = value; Invalidate(); }
        }

        /// <summary>
        /// The range the value may take, within the outer limits.
        /// </summary>
        public double InnerMinLimit {
            get { return m_innerMinLimit; }
            set { m_innerMinLimit = value; Invalidate(); }
        }

        public double InnerMaxLimit {
            get { return m_innerMaxLimit; }
            set { m_innerMaxLimit = value; Invalidate(); }
        }

        public double SmallDelta {
            get { return m_smallDelta; }
            set { m_smallDelta = value; }
        }

        public double LargeDelta {
            get { return m_largeDelta; }
            set { m_largeDelta = value; }
        }

        public double FineTuneDelta {
            get { return m_fineTuneDelta; }
            set { m_fineTuneDelta = value; }
        }

        /// <summary>
        /// Steps by FineTuneDelta instead of SmallDelta and LargeDelta.
        /// </summary>
        public bool FineTune {
            get { return m_bFineTune; }
            set { m_bFineTune = value; }
        }

        /// <summary>
        /// Whether typing a number opens the edit box.
        /// </summary>
        public bool AllowEdit {
            get { return m_bAllowEdit; }
            set { m_bAllowEdit = value; }
        }

        public bool ShowButtons {
            get { return m_bShowButtons; }
            set { m_bShowButtons = value; LayoutChildren(); Invalidate(); }
        }

        public bool ShowLimits {
            get { return m_bShowLimits; }
            set { m_bShowLimits = value; Invalidate(); }
        }

        public bool ShowSliderValue {
            get { return m_bShowSliderValue; }
            set { m_bShowSliderValue = value; Invalidate(); }
        }

        /// <summary>
        /// Kept for the forms that set it; the slider moves the same way either way.
        /// </summary>
        public bool RubberBandMode { get; set; }

        /// <summary>
        /// Kept for the forms that set it; the slider moves the same way either way.
        /// </summary>
        public bool IsExtAxis { get; set; }

        /// <summary>
        /// Opens the edit box over the track with StartText in it, unless editing is not
        /// allowed. Leaving the box takes its number as the new value; Escape drops it.
        /// </summary>
        public void DisplayEditBox(string StartText) {
            if (!m_bAllowEdit || m_bEditMode) {
                return;
            }
            m_bEditMode = true;
            m_editBox.m_bCancelled = false;
            m_editBox.Bounds = TrackRectangle();
            m_editBox.Text = StartText;
            m_editBox.Visible = true;
            m_editBox.BringToFront();
            m_editBox.Focus();
            m_editBox.Select(m_editBox.Text.Length, 0);
        }

        /// <summary>
        /// A step button was pressed: told on as a mouse press on the slider, as dragging the
        /// track is.
        /// </summary>
        internal void OnBeginDrag() {
            base.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        internal void OnEndDrag() {
            base.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        private void EditBox_LostFocus(object sender, EventArgs e) {
            if (!m_bEditMode) {
                return;
            }
            if (!m_editBox.m_bCancelled) {
                string text = m_editBox.Text.Replace(" ", "").Replace(',', '.');
                double newValue;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out newValue)) {
                    m_editBox.m_errorProvider.SetError(this, string.Empty);
                    Value = newValue;
                } else {
                    m_editBox.m_errorProvider.SetError(this, "Not a number: " + m_editBox.Text);
                }
            }
            m_editBox.Visible = false;
            m_bEditMode = false;
            Invalidate();
        }

        /// <summary>
        /// Return and Escape end the edit by taking the focus back, for when the box's own
        /// handling could not move the focus away.
        /// </summary>
        private void EditBox_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape) {
                m_editBox.m_bCancelled = (e.KeyCode == Keys.Escape);
                Focus();
                e.Handled = true;
            }
        }

        private double StepDelta() {
            bool shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
            if (m_bFineTune) {
                return shift ? m_fineTuneDelta * 10 : m_fineTuneDelta;
            }
            return shift ? m_largeDelta : m_smallDelta;
        }

        protected override bool IsInputKey(Keys keyData) {
            switch (keyData & Keys.KeyCode) {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e) {
            if (!m_bEditMode) {
                if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down) {
                    Value -= StepDelta();
                    e.Handled = true;
                } else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up) {
                    Value += StepDelta();
                    e.Handled = true;
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e) {
            if (ValidChars.activateChars.IndexOf(e.KeyChar) != -1) {
                DisplayEditBox(e.KeyChar.ToString());
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            Focus();
            if (e.Button == MouseButtons.Left && TrackRectangle().Contains(e.Location)) {
                m_bDragging = true;
                Capture = true;
                Value = ValueAt(e.X);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            if (m_bDragging) {
                Value = ValueAt(e.X);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            if (m_bDragging) {
                m_bDragging = false;
                Capture = false;
            }
            base.OnMouseUp(e);
        }

        protected override void OnResize(EventArgs e) {
            LayoutChildren();
            base.OnResize(e);
        }

        protected override void OnEnabledChanged(EventArgs e) {
            Invalidate();
            base.OnEnabledChanged(e);
        }

        private void LayoutChildren() {
            if (m_backButton == null) {
                return;
            }
            int height = ClientSize.Height;
            m_backButton.Visible = m_bShowButtons;
            m_forwardButton.Visible = m_bShowButtons;
            m_backButton.Bounds = new Rectangle(0, 0, cButtonWidth, height);
            m_forwardButton.Bounds = new Rectangle(ClientSize.Width - cButtonWidth, 0, cButtonWidth, height);
            if (m_bEditMode) {
                m_editBox.Bounds = TrackRectangle();
            }
        }

        /// <summary>
        /// The client area between the buttons, or all of it without buttons.
        /// </summary>
        private Rectangle TrackRectangle() {
            int inset = m_bShowButtons ? cButtonWidth : 0;
            return new Rectangle(inset, 0, System.Math.Max(1, ClientSize.Width - 2 * inset), ClientSize.Height);
        }

        private int PositionOf(Rectangle track, double value) {
            double range = m_outerMaxLimit - m_outerMinLimit;
            double fraction = (range > 0) ? (value - m_outerMinLimit) / range : 0.0;
            fraction = System.Math.Max(0.0, System.Math.Min(1.0, fraction));
            return track.Left + (int)System.Math.Round(fraction * (track.Width - 1));
        }

        private double ValueAt(int x) {
            Rectangle track = TrackRectangle();
            double fraction = (track.Width > 1) ? (double)(x - track.Left) / (track.Width - 1) : 0.0;
            fraction = System.Math.Max(0.0, System.Math.Min(1.0, fraction));
            return m_outerMinLimit + fraction * (m_outerMaxLimit - m_outerMinLimit);
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle track = TrackRectangle();
            track.Width -= 1;
            track.Height -= 1;

            // The whole track stands for the outer limits; the part within the inner limits is
            // drawn in the window colour.
            using (Brush outer = new SolidBrush(SystemColors.ControlLight)) {
                g.FillRectangle(outer, track);
            }
            int innerLeft = PositionOf(track, m_innerMinLimit);
            int innerRight = PositionOf(track, m_innerMaxLimit);
            if (innerRight > innerLeft) {
                using (Brush inner = new SolidBrush(Enabled ? SystemColors.Window : SystemColors.Control)) {
                    g.FillRectangle(inner, innerLeft, track.Top, innerRight - innerLeft, track.Height);
                }
            }
            g.DrawRectangle(SystemPens.ControlDark, track);

            Color textColor = Enabled ? ForeColor : SystemColors.GrayText;
            if (m_bShowLimits) {
                TextRenderer.DrawText(g, FormatValue(m_outerMinLimit), Font, track, SystemColors.GrayText,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
                TextRenderer.DrawText(g, FormatValue(m_outerMaxLimit), Font, track, SystemColors.GrayText,
                    TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
            if (m_bShowSliderValue && !m_bEditMode) {
                TextRenderer.DrawText(g, FormatValue(m_value), Font, track, textColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }

            int thumb = PositionOf(track, m_value);
            using (Brush thumbBrush = new SolidBrush(Enabled ? SystemColors.Highlight : SystemColors.ControlDark)) {
                g.FillRectangle(thumbBrush, thumb - cThumbWidth / 2, track.Top + 1, cThumbWidth, track.Height - 1);
            }
            if (Focused) {
                ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(track, -1, -1));
            }
        }

        protected override void OnGotFocus(EventArgs e) {
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e) {
            Invalidate();
            base.OnLostFocus(e);
        }

        private static string FormatValue(double value) {
            return value.ToString("0.##");
        }
    }
}
