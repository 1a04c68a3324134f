// Stand-in for the host's API: numeric input boxes. A NumericTextBox holds a number in the unit it
// shows; it takes what the user typed when Enter is pressed or the box is left, checks it and its
// limits, and raises ValueChanged. A NumericTextBoxArray is a row (or column) of such boxes under one
// label; a PositionControl is an array of three that holds a position in metres.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public partial class NumericTextBox
    {
        private const int LabelHeight = 14;
        private readonly Label label = new Label();
        private readonly TextBox textBox = new TextBox();
        private ErrorProvider ownErrorProvider;
        private double value;
        private bool edited;
        private bool settingText;
        private string labelText;
        private BuiltinQuantity quantity;

        public NumericTextBox()
        {
            MinValue = double.MinValue;
            MaxValue = double.MaxValue;
            StepSize = 1;
            ExpressionErrorString = "Bad Expression";
            MinValueErrorString = "Value is below minimum";
            MaxValueErrorString = "Value exceeds maximum";

            label.Dock = DockStyle.Top;
            label.Height = LabelHeight;
            textBox.Dock = DockStyle.Top;
            textBox.TextChanged += delegate { if (!settingText) edited = true; };
            textBox.KeyDown += TextBox_KeyDown;
            textBox.Validating += delegate { Commit(); };
            Controls.Add(textBox);
            Controls.Add(label);
            ShowText();
            Height = LabelHeight + textBox.Height;
        }

        /// <summary>The number, in the unit the box shows. Setting it raises ValueChanged when it changes.</summary>
        public double Value
        {
            get { return value; }
            set
            {
                bool changed = this.value != value;
                this.value = value;
                ShowText();
                if (changed) OnValueChanged();
            }
        }

        public event EventHandler ValueChanged;

        public double MinValue { get; set; }
        public double MaxValue { get; set; }

        /// <summary>What the Up and Down keys add or take away.</summary>
        public double StepSize { get; set; }

        /// <summary>True once the user has entered a value.</summary>
        public bool UserEdited { get; set; }

        public bool ReadOnly
        {
            get { return textBox.ReadOnly; }
            set { textBox.ReadOnly = value; }
        }

        public bool ShowLabel
        {
            get { return label.Visible; }
            set
            {
                label.Visible = value;
                Height = (value ? LabelHeight : 0) + textBox.Height;
            }
        }

        public string LabelText
        {
            get { return labelText; }
            set { labelText = value; ShowLabelText(); }
        }

        /// <summary>The quantity of the value; the label names its unit.</summary>
        public BuiltinQuantity Quantity
        {
            get { return quantity; }
            set { quantity = value; ShowLabelText(); }
        }

        /// <summary>Shows the input errors; when null, the box uses one of its own.</summary>
        public ErrorProvider ErrorProviderControl { get; set; }

        public string ExpressionErrorString { get; set; }
        public string MinValueErrorString { get; set; }
        public string MaxValueErrorString { get; set; }

        /// <summary>The unit a quantity is shown in, or empty when it has none.</summary>
        internal static string UnitOf(BuiltinQuantity quantity)
        {
            if (quantity == BuiltinQuantity.Length || quantity == BuiltinQuantity.Position)
            {
                return RobotStudio.Quantity.Length.ActiveMeasuringUnit.DisplayName;
            }
            return string.Empty;
        }

        private void ShowLabelText()
        {
            string unit = UnitOf(quantity);
            label.Text = unit.Length == 0 ? labelText : labelText + " (" + unit + ")";
        }

        private void ShowText()
        {
            settingText = true;
            textBox.Text = value.ToString("0.00", CultureInfo.CurrentCulture);
            settingText = false;
            edited = false;
        }

        private void OnValueChanged()
        {
            EventHandler handler = ValueChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Commit();
                e.Handled = true;
            }
            else if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && !ReadOnly && Commit())
            {
                double stepped = value + (e.KeyCode == Keys.Up ? StepSize : -StepSize);
                if (stepped >= MinValue && stepped <= MaxValue)
                {
                    UserEdited = true;
                    Value = stepped;
                }
                e.Handled = true;
            }
        }

        /// <summary>Takes the typed text as the value when it is a number within the limits; else shows why and restores the value.</summary>
        private bool Commit()
        {
            if (!edited) return true;
            double typed;
            string error = null;
            if (!double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed) &&
                !double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out typed))
            {
                error = ExpressionErrorString;
            }
            else if (typed < MinValue)
            {
                error = MinValueErrorString;
            }
            else if (typed > MaxValue)
            {
                error = MaxValueErrorString;
            }
            ErrorProvider errors = ErrorProviderControl ?? (ownErrorProvider ?? (ownErrorProvider = new ErrorProvider()));
            errors.SetError(textBox, error ?? string.Empty);
            if (error != null)
            {
                ShowText();
                return false;
            }
            UserEdited = true;
            Value = typed;
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ownErrorProvider != null) ownErrorProvider.Dispose();
            base.Dispose(disposing);
        }
    }

    public partial class NumericTextBoxArray
    {
        private const int LabelHeight = 14;
        private readonly Label label = new Label();
        private readonly List<NumericTextBox> boxes = new List<NumericTextBox>();
        private string labelText;
        private BuiltinQuantity labelQuantity;
        private bool verticalLayout;
        private bool readOnly;
        private ErrorProvider errorProvider;
        private string expressionErrorString = "Bad Expression";
        private string minValueErrorString = "Value is below minimum";
        private string maxValueErrorString = "Value exceeds maximum";

        public NumericTextBoxArray()
        {
            label.Height = LabelHeight;
            Controls.Add(label);
            NumTextBoxes = 3;
        }

        public NumericTextBox this[int index]
        {
            get { return boxes[index]; }
        }

        /// <summary>How many boxes there are; setting it makes new boxes, all set to 0.</summary>
        public int NumTextBoxes
        {
            get { return boxes.Count; }
            set
            {
                foreach (NumericTextBox box in boxes)
                {
                    Controls.Remove(box);
                    box.Dispose();
                }
                boxes.Clear();
                for (int i = 0; i < value; i++)
                {
                    NumericTextBox box = new NumericTextBox { ShowLabel = false, ReadOnly = readOnly, ErrorProviderControl = errorProvider };
                    box.ExpressionErrorString = expressionErrorString;
                    box.MinValueErrorString = minValueErrorString;
                    box.MaxValueErrorString = maxValueErrorString;
                    box.ValueChanged += Box_ValueChanged;
                    boxes.Add(box);
                    Controls.Add(box);
                }
                PerformLayout();
            }
        }

        public string LabelText
        {
            get { return labelText; }
            set { labelText = value; ShowLabelText(); }
        }

        /// <summary>The quantity of the values; the label names its unit.</summary>
        public BuiltinQuantity LabelQuantity
        {
            get { return labelQuantity; }
            set { labelQuantity = value; ShowLabelText(); }
        }

        public bool ShowLabel
        {
            get { return label.Visible; }
            set { label.Visible = value; PerformLayout(); }
        }

        /// <summary>Boxes one below the other instead of side by side.</summary>
        public bool VerticalLayout
        {
            get { return verticalLayout; }
            set { verticalLayout = value; PerformLayout(); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                foreach (NumericTextBox box in boxes) box.ReadOnly = value;
            }
        }

        public ErrorProvider ErrorProviderControl
        {
            get { return errorProvider; }
            set
            {
                errorProvider = value;
                foreach (NumericTextBox box in boxes) box.ErrorProviderControl = value;
            }
        }

        public string ExpressionErrorString
        {
            get { return expressionErrorString; }
            set
            {
                expressionErrorString = value;
                foreach (NumericTextBox box in boxes) box.ExpressionErrorString = value;
            }
        }

        public string MinValueErrorString
        {
            get { return minValueErrorString; }
            set
            {
                minValueErrorString = value;
                foreach (NumericTextBox box in boxes) box.MinValueErrorString = value;
            }
        }

        public string MaxValueErrorString
        {
            get { return maxValueErrorString; }
            set
            {
                maxValueErrorString = value;
                foreach (NumericTextBox box in boxes) box.MaxValueErrorString = value;
            }
        }

        /// <summary>Called when the value of one of the boxes changed.</summary>
        protected virtual void OnBoxValueChanged(NumericTextBox box) { }

        private void Box_ValueChanged(object sender, EventArgs e)
        {
            OnBoxValueChanged((NumericTextBox)sender);
        }

        private void ShowLabelText()
        {
            string unit = NumericTextBox.UnitOf(labelQuantity);
            label.Text = unit.Length == 0 ? labelText : labelText + " (" + unit + ")";
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int top = label.Visible ? LabelHeight : 0;
            label.SetBounds(0, 0, ClientSize.Width, LabelHeight);
            int count = boxes.Count;
            if (count == 0) return;
            const int gap = 4;
            for (int i = 0; i < count; i++)
            {
                NumericTextBox box = boxes[i];
                if (verticalLayout)
                {
                    box.SetBounds(0, top + i * (box.Height + gap), ClientSize.Width, box.Height);
                }
                else
                {
                    int width = (ClientSize.Width - gap * (count - 1)) / count;
                    box.SetBounds(i * (width + gap), top, width, box.Height);
                }
            }
        }
    }

    public partial class PositionControl
    {
        private bool settingValue;

        public PositionControl()
        {
            LabelQuantity = BuiltinQuantity.Position;
            ReferenceMatrix = Matrix4.Identity;
        }

        /// <summary>The frame Value is given in; the world frame by default.</summary>
        public Matrix4 ReferenceMatrix { get; set; }

        /// <summary>The frames the boxes can show the position in; when null, they show Value as it is.</summary>
        public RefCoordSys RefCoordSys { get; set; }

        /// <summary>The position in metres, in the ReferenceMatrix frame. The boxes show it in millimetres.</summary>
        public Vector3 Value
        {
            get
            {
                MeasuringUnit unit = Quantity.Length.ActiveMeasuringUnit;
                Vector3 shown = new Vector3(unit.ConvertToSI(this[0].Value), unit.ConvertToSI(this[1].Value), unit.ConvertToSI(this[2].Value));
                if (RefCoordSys == null || RefCoordSys.Current == null) return shown;
                Matrix4 world = RefCoordSys.Current.GetGlobalMatrixFromReference(new Matrix4(shown));
                return ReferenceMatrix.Inverse().Multiply(world).Translation;
            }
            set
            {
                Vector3 shown = value;
                if (RefCoordSys != null && RefCoordSys.Current != null)
                {
                    shown = RefCoordSys.Current.GetMatrixInReference(null, ReferenceMatrix.Multiply(new Matrix4(value))).Translation;
                }
                MeasuringUnit unit = Quantity.Length.ActiveMeasuringUnit;
                Vector3 before = Value;
                settingValue = true;
                this[0].Value = unit.ConvertFromSI(shown.x);
                this[1].Value = unit.ConvertFromSI(shown.y);
                this[2].Value = unit.ConvertFromSI(shown.z);
                settingValue = false;
                if (Value != before) OnValueChanged();
            }
        }

        /// <summary>Raised when the position changed, by the user or by setting Value.</summary>
        public event EventHandler ValueChanged;

        protected override void OnBoxValueChanged(NumericTextBox box)
        {
            if (!settingValue) OnValueChanged();
        }

        private void OnValueChanged()
        {
            EventHandler handler = ValueChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
