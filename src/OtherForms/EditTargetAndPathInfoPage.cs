/*
 * Lets the user edit the target and path part of a machining path generation settings object held
 * by the parent dialog. The constructor builds the controls and puts the active angle or length
 * unit into the labels. It then fills the two drop-downs, sets the angle slider ranges and copies
 * the stored values into the controls through GetValues. SetValues does the reverse, writing every
 * control back into the settings, so it relies on the constructor having finished. A checkbox
 * swaps the spin angle slider for the machining angle slider in the same spot, and nearly every
 * Click or ValueChanged handler only calls the parent's EnableApplyButton.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.Slider;

namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms {
    public class EditTargetAndPathInfoPage : UserControl {
        /// <summary>
        /// Taken from the parent form in the constructor; GetValues reads its TargetPathInfo into
        /// the controls and SetValues writes the controls back into it.
        /// </summary>
        private PathGenerationSettings _pathGenerationSettings;
        /// <summary>
        /// Used to fetch the settings once and otherwise only to call EnableApplyButton.
        /// </summary>
        private MachiningProcessParasTmplEditorForm _parentForm;
        private System.ComponentModel.IContainer components;
        private GroupBox _targetGroup;
        /// <summary>
        /// Shown instead of the spin angle slider when automatic spin is checked; the constructor
        /// moves it onto the spin slider's position and width so the two share one place.
        /// </summary>
        private SliderEx _toolAvailableMachiningAngleCtrl;
        private Label _toolAvailableMachiningAngleLabel;
        private Label _workAngleLabel;
        private Label _spinAngleLabel;
        /// <summary>
        /// Three boxes indexed 0, 1 and 2 for the X, Y and Z offset, in the active length unit; the
        /// end offset control below uses the same layout.
        /// </summary>
        private NumericTextBoxArray _targetOffsetCtrl;
        private Label _travelAngleLabel;
        private CheckBox _autoCaculateSpinAngleCtrl;
        private SliderEx _targetSpinAngleCtrl;
        private SliderEx _targetWorkAngleCtrl;
        private SliderEx _targetTravelAngleCtrl;
        private GroupBox _pathGroup;
        /// <summary>
        /// Item 0 is always the literal "default"; items from 1 on are the task's approach/depart
        /// style names in template order.
        /// </summary>
        private ComboBox _approachDepartStyleCtrl;
        private Label _pathConnectionTypeLabel;
        private Label _approachDepartStyleLabel;
        private Label _protectDistancePathStartLabel;
        private NumericUpDown _protectDistancePathEndCtrl;
        private NumericUpDown _protectDistancePathStartCtrl;
        private Label _protectDistancePathEndLabel;
        /// <summary>
        /// The item index is stored directly as the path connection type, so the order in which the
        /// constructor adds items defines the mapping.
        /// </summary>
        private ComboBox _pathConnectionTypeCtrl;
        private NumericTextBoxArray _endTargetOffsetCtrl;

        public EditTargetAndPathInfoPage(TreeViewNodeData.NodeTemplateMachiningPGS nmp, MachiningProcessParasTmplEditorForm parentForm) {
            // Must run first, since every statement below touches controls it creates.
            this.InitializeComponent();
            this._parentForm = parentForm;
            this._pathGenerationSettings = this._parentForm._pathGenerationSettings;
            // The spin slider takes the travel slider's width, and the machining angle label and
            // slider are placed exactly on the spin ones, so toggling auto spin swaps them in one
            // spot.
            this._targetSpinAngleCtrl.Width = this._targetTravelAngleCtrl.Width;
            this._toolAvailableMachiningAngleLabel.Location = this._spinAngleLabel.Location;
            this._toolAvailableMachiningAngleCtrl.Location = this._targetSpinAngleCtrl.Location;
            this._toolAvailableMachiningAngleCtrl.Width = this._targetSpinAngleCtrl.Width;
            // At this point the checkbox still has its designer default of unchecked, so the spin
            // slider shows; GetValues later sets Checked, and if the stored flag is true the
            // CheckedChanged handler swaps the pair.
            if (this._autoCaculateSpinAngleCtrl.Checked) {
                this._spinAngleLabel.Visible = false;
                this._targetSpinAngleCtrl.Visible = false;
                this._toolAvailableMachiningAngleLabel.Visible = true;
                this._toolAvailableMachiningAngleCtrl.Visible = true;
            } else {
                this._spinAngleLabel.Visible = true;
                this._targetSpinAngleCtrl.Visible = true;
                this._toolAvailableMachiningAngleLabel.Visible = false;
                this._toolAvailableMachiningAngleCtrl.Visible = false;
            }
            this._targetGroup.Text = ResManager.GetString("W_P4_TargetGroup");
            this._pathGroup.Text = ResManager.GetString("W_P4_PathGroup");
            // Angle labels carry the active angle unit name and length labels the active length
            // unit, matching the _ActiveQuantity values loaded into the controls.
            this._workAngleLabel.Text = ResManager.GetString("W_P4_WorkAngleLable") + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            this._travelAngleLabel.Text = ResManager.GetString("W_P4_TravelAngleLable") + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            this._spinAngleLabel.Text = ResManager.GetString("W_P4_SpinAngleLable") + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            this._autoCaculateSpinAngleCtrl.Text = ResManager.GetString("W_P4_AutoCaculateSpinAngle");
            this._toolAvailableMachiningAngleLabel.Text = ResManager.GetString("W_P4_ToolAvailableMachiningAngleLabel") + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            this._pathConnectionTypeLabel.Text = ResManager.GetString("W_P4_PathConnectionTypeLabel");
            this._approachDepartStyleLabel.Text = ResManager.GetString("W_P4_ApproachDepartStyleLabel");
            this._protectDistancePathStartLabel.Text = ResManager.GetString("W_P4_ProtectDistancePathStartLabel") + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            this._protectDistancePathEndLabel.Text = ResManager.GetString("W_P4_ProtectDistancePathEndLabel") + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            this._targetOffsetCtrl.LabelText = ResManager.GetString("W_P4_OffsetLabel") + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            this._endTargetOffsetCtrl.LabelText = ResManager.GetString("W_P4_EndOffsetLabel") + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            // These four must be added before GetValues, which selects by index; a stored type
            // outside 0 to 3 makes the SelectedIndex assignment throw.
            this._pathConnectionTypeCtrl.Items.Add(ResManager.GetString("W_P4_PathConnectionTypeSweeping"));
            this._pathConnectionTypeCtrl.Items.Add(ResManager.GetString("W_P4_PathConnectionTypeClipping"));
            this._pathConnectionTypeCtrl.Items.Add(ResManager.GetString("W_P4_PathConnectionTypeMiniclipping"));
            this._pathConnectionTypeCtrl.Items.Add(ResManager.GetString("W_P4_PathConnectionTypeMiniclippingWithoutLifting"));
            // Limits are given in radians and converted to the active unit; with degrees active,
            // ±π becomes ±180 and the machining angle range 0 to 2π becomes 0 to 360.
            this.SetSliderAngularLimit(this._targetWorkAngleCtrl, System.Math.PI, -System.Math.PI);
            this.SetSliderAngularLimit(this._targetTravelAngleCtrl, System.Math.PI, -System.Math.PI);
            this.SetSliderAngularLimit(this._targetSpinAngleCtrl, System.Math.PI, -System.Math.PI);
            this.SetSliderAngularLimit(this._toolAvailableMachiningAngleCtrl, 6.2831853071795862, 0.0);
            // The as cast gives null when the active project is not a Station, and the next line
            // then throws; the node's controller and task indices must also be in range.
            Station station = Project.ActiveProject as Station;
            RsTask task = station.Irc5Controllers[nmp.ControllerIndex].Tasks[nmp.TaskIndex];
            LgTask lgTask = new LgTask(task);
            // Added first so it sits at index 0, the fallback chosen after GetValues and the index
            // the SelectedIndexChanged handler ignores.
            this._approachDepartStyleCtrl.Items.Add("default");
            // Either level of the templates may be null; then only "default" is offered.
            if (lgTask.ApproachDepartTemplates != null && lgTask.ApproachDepartTemplates.ApproachDepartStyles != null) {
                foreach (ApproachDepartStyle approachDepartStyle in lgTask.ApproachDepartTemplates.ApproachDepartStyles) {
                    this._approachDepartStyleCtrl.Items.Add(approachDepartStyle.Name);
                }
            }
            this.GetValues();
            // On a drop-down list, setting Text to a name not in the items leaves nothing
            // selected, for example a stored style the task no longer has; the page then selects
            // "default" and writes it straight into the settings.
            if (this._approachDepartStyleCtrl.SelectedIndex < 0) {
                this._approachDepartStyleCtrl.SelectedIndex = 0;
                this._pathGenerationSettings.TargetPathInfo.ApproachDepartStyle = this._approachDepartStyleCtrl.Text;
            }
            // These repeat the assignments in GetValues. The ValueChanged handlers are hooked only
            // after them, so loading values does not enable Apply. Values outside 0 to 1000 make
            // NumericUpDown throw.
            this._protectDistancePathStartCtrl.Value = (decimal)this._pathGenerationSettings.TargetPathInfo.ProtectDistancePathStart_ActiveQuantity;
            this._protectDistancePathEndCtrl.Value = (decimal)this._pathGenerationSettings.TargetPathInfo.ProtectDistancePathEnd_ActiveQuantity;
            this._protectDistancePathStartCtrl.ValueChanged += this._protectDistancePathStartCtrl_ValueChanged;
            this._protectDistancePathEndCtrl.ValueChanged += this._protectDistancePathEndCtrl_ValueChanged;
        }
        /// <summary>
        /// Sets the outer range from SI values and makes the inner range equal to it, so the slider
        /// offers the whole span.
        /// </summary>
        private void SetSliderAngularLimit(SliderEx Slider, double Max, double Min) {
            Slider.OuterMaxLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(Max);
            Slider.OuterMinLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(Min);
            Slider.InnerMaxLimit = Slider.OuterMaxLimit;
            Slider.InnerMinLimit = Slider.OuterMinLimit;
        }

        /// <summary>
        /// Same as the angular version, but converts with the active length unit.
        /// </summary>
        private void SetSliderLengthLimit(SliderEx Slider, double Max, double Min) {
            Slider.OuterMaxLimit = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(Max);
            Slider.OuterMinLimit = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(Min);
            Slider.InnerMaxLimit = Slider.OuterMaxLimit;
            Slider.InnerMinLimit = Slider.OuterMinLimit;
        }

        /// <summary>
        /// These Click handlers all just enable the parent's Apply button; they react to clicks,
        /// and only the two protect distance boxes also react to ValueChanged.
        /// </summary>
        private void _targetWorkAngelCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _targetPushDragCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _autoCaculateSpinAngleCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _aproachDistanceCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _departDistanceCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _targetSpinAngleCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _targetOffsetCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        /// <summary>
        /// Same swap as in the constructor: only one label and slider pair of spin angle and
        /// machining angle is visible at a time. SetValues still saves both values whatever is
        /// shown.
        /// </summary>
        private void _autoCaculateSpinAngleCtrl_CheckedChanged(object sender, EventArgs e) {
            if (this._autoCaculateSpinAngleCtrl.Checked) {
                this._spinAngleLabel.Visible = false;
                this._targetSpinAngleCtrl.Visible = false;
                this._toolAvailableMachiningAngleLabel.Visible = true;
                this._toolAvailableMachiningAngleCtrl.Visible = true;
                return;
            }
            this._spinAngleLabel.Visible = true;
            this._targetSpinAngleCtrl.Visible = true;
            this._toolAvailableMachiningAngleLabel.Visible = false;
            this._toolAvailableMachiningAngleCtrl.Visible = false;
        }

        private void _approachDepartStyleEditor_ModifiedChanged(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _pathConnectionTypeCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        /// <summary>
        /// Index 0 (default) and -1 (none) leave the angles alone; any named style zeroes the
        /// stored work and travel angles in the settings, not in the sliders.
        /// </summary>
        private void _approachDepartStyleCtrl_SelectedIndexChanged(object sender, EventArgs e) {
            if (this._approachDepartStyleCtrl.SelectedIndex <= 0) {
                return;
            }
            this._pathGenerationSettings.TargetPathInfo.TargetWorkAngle = 0.0;
            this._pathGenerationSettings.TargetPathInfo.TargetTravelAngle = 0.0;
        }

        private void _approachDepartStyleCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        public void ValidatePage() {
        }

        /// <summary>
        /// Copies every field of TargetPathInfo into its control in active units. Setting Checked
        /// raises CheckedChanged, which updates visibility; setting Text on the style combo selects
        /// the matching name or nothing.
        /// </summary>
        private void GetValues() {
            this._targetWorkAngleCtrl.Value = this._pathGenerationSettings.TargetPathInfo.TargetWorkAngle_ActiveQuantity;
            this._targetTravelAngleCtrl.Value = this._pathGenerationSettings.TargetPathInfo.TargetTravelAngle_ActiveQuantity;
            this._targetSpinAngleCtrl.Value = this._pathGenerationSettings.TargetPathInfo.TargetSpinAngle_ActiveQuantity;
            this._targetOffsetCtrl[0].Value = this._pathGenerationSettings.TargetPathInfo.TargetOffset_X_ActiveQuantity;
            this._targetOffsetCtrl[1].Value = this._pathGenerationSettings.TargetPathInfo.TargetOffset_Y_ActiveQuantity;
            this._targetOffsetCtrl[2].Value = this._pathGenerationSettings.TargetPathInfo.TargetOffset_Z_ActiveQuantity;
            this._endTargetOffsetCtrl[0].Value = this._pathGenerationSettings.TargetPathInfo.EndTargetOffset_X_ActiveQuantity;
            this._endTargetOffsetCtrl[1].Value = this._pathGenerationSettings.TargetPathInfo.EndTargetOffset_Y_ActiveQuantity;
            this._endTargetOffsetCtrl[2].Value = this._pathGenerationSettings.TargetPathInfo.EndTargetOffset_Z_ActiveQuantity;
            this._autoCaculateSpinAngleCtrl.Checked = this._pathGenerationSettings.TargetPathInfo.AutoCaculateSpinAngle;
            this._toolAvailableMachiningAngleCtrl.Value = this._pathGenerationSettings.TargetPathInfo.ToolAvailableMachiningAngle_ActiveQuantity;
            // Throws if the stored type is not a valid index of the four items added in the
            // constructor.
            this._pathConnectionTypeCtrl.SelectedIndex = this._pathGenerationSettings.TargetPathInfo.PathConnectionType_ActiveQuantity;
            this._approachDepartStyleCtrl.Text = this._pathGenerationSettings.TargetPathInfo.ApproachDepartStyle;
            this._protectDistancePathStartCtrl.Value = (decimal)this._pathGenerationSettings.TargetPathInfo.ProtectDistancePathStart_ActiveQuantity;
            this._protectDistancePathEndCtrl.Value = (decimal)this._pathGenerationSettings.TargetPathInfo.ProtectDistancePathEnd_ActiveQuantity;
        }

        /// <summary>
        /// Writes every control back into TargetPathInfo in active units, the reverse of GetValues,
        /// including the values of hidden sliders.
        /// </summary>
        public void SetValues() {
            this._pathGenerationSettings.TargetPathInfo.TargetWorkAngle_ActiveQuantity = this._targetWorkAngleCtrl.Value;
            this._pathGenerationSettings.TargetPathInfo.TargetTravelAngle_ActiveQuantity = this._targetTravelAngleCtrl.Value;
            this._pathGenerationSettings.TargetPathInfo.TargetSpinAngle_ActiveQuantity = this._targetSpinAngleCtrl.Value;
            this._pathGenerationSettings.TargetPathInfo.TargetOffset_X_ActiveQuantity = this._targetOffsetCtrl[0].Value;
            this._pathGenerationSettings.TargetPathInfo.TargetOffset_Y_ActiveQuantity = this._targetOffsetCtrl[1].Value;
            this._pathGenerationSettings.TargetPathInfo.TargetOffset_Z_ActiveQuantity = this._targetOffsetCtrl[2].Value;
            this._pathGenerationSettings.TargetPathInfo.EndTargetOffset_X_ActiveQuantity = this._endTargetOffsetCtrl[0].Value;
            this._pathGenerationSettings.TargetPathInfo.EndTargetOffset_Y_ActiveQuantity = this._endTargetOffsetCtrl[1].Value;
            this._pathGenerationSettings.TargetPathInfo.EndTargetOffset_Z_ActiveQuantity = this._endTargetOffsetCtrl[2].Value;
            this._pathGenerationSettings.TargetPathInfo.AutoCaculateSpinAngle = this._autoCaculateSpinAngleCtrl.Checked;
            this._pathGenerationSettings.TargetPathInfo.ToolAvailableMachiningAngle_ActiveQuantity = this._toolAvailableMachiningAngleCtrl.Value;
            // Stores the combo index as the connection type; -1 is stored if nothing is selected.
            this._pathGenerationSettings.TargetPathInfo.PathConnectionType_ActiveQuantity = this._pathConnectionTypeCtrl.SelectedIndex;
            // Stores the shown text, which is "default" or a task style name because the drop-down
            // list allows no free text.
            this._pathGenerationSettings.TargetPathInfo.ApproachDepartStyle = this._approachDepartStyleCtrl.Text;
            // NumericUpDown holds decimals, so the distances are cast back to double here.
            this._pathGenerationSettings.TargetPathInfo.ProtectDistancePathStart_ActiveQuantity = (double)this._protectDistancePathStartCtrl.Value;
            this._pathGenerationSettings.TargetPathInfo.ProtectDistancePathEnd_ActiveQuantity = (double)this._protectDistancePathEndCtrl.Value;
        }

        /// <summary>
        /// Wired in the constructor after loading, so only later changes, whether typed, stepped or
        /// set in code, enable Apply.
        /// </summary>
        private void _protectDistancePathStartCtrl_ValueChanged(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _protectDistancePathStartCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _protectDistancePathEndCtrl_ValueChanged(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _protectDistancePathEndCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _toolAvailableMachiningAngleCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _targetTravelAngleCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }

        private void _targetWorkAngleCtrl_Click(object sender, EventArgs e) {
            this._parentForm.EnableApplyButton();
        }
        /// <summary>
        /// Disposes designer components along with the control; the base call disposes the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds and places the controls and wires the Click and CheckedChanged handlers. The
        /// texts and ±100 slider limits here are placeholders that the constructor replaces. The
        /// protect distance boxes allow 0 to 1000 with two decimals, and both combos are drop-down
        /// lists, so only listed items can be picked.
        /// </summary>
        private void InitializeComponent() {
            this._targetGroup = new GroupBox();
            this._toolAvailableMachiningAngleLabel = new Label();
            this._workAngleLabel = new Label();
            this._spinAngleLabel = new Label();
            this._targetOffsetCtrl = new NumericTextBoxArray();
            this._travelAngleLabel = new Label();
            this._autoCaculateSpinAngleCtrl = new CheckBox();
            this._pathGroup = new GroupBox();
            this._approachDepartStyleCtrl = new ComboBox();
            this._pathConnectionTypeLabel = new Label();
            this._approachDepartStyleLabel = new Label();
            this._protectDistancePathStartLabel = new Label();
            this._protectDistancePathEndCtrl = new NumericUpDown();
            this._protectDistancePathStartCtrl = new NumericUpDown();
            this._protectDistancePathEndLabel = new Label();
            this._pathConnectionTypeCtrl = new ComboBox();
            this._endTargetOffsetCtrl = new NumericTextBoxArray();
            this._toolAvailableMachiningAngleCtrl = new SliderEx();
            this._targetSpinAngleCtrl = new SliderEx();
            this._targetWorkAngleCtrl = new SliderEx();
            this._targetTravelAngleCtrl = new SliderEx();
            this._targetGroup.SuspendLayout();
            this._pathGroup.SuspendLayout();
            this._protectDistancePathEndCtrl.BeginInit();
            this._protectDistancePathStartCtrl.BeginInit();
            this.SuspendLayout();
            this._targetGroup.Controls.Add(this._toolAvailableMachiningAngleCtrl);
            this._targetGroup.Controls.Add(this._toolAvailableMachiningAngleLabel);
            this._targetGroup.Controls.Add(this._workAngleLabel);
            this._targetGroup.Controls.Add(this._spinAngleLabel);
            this._targetGroup.Controls.Add(this._targetOffsetCtrl);
            this._targetGroup.Controls.Add(this._travelAngleLabel);
            this._targetGroup.Controls.Add(this._autoCaculateSpinAngleCtrl);
            this._targetGroup.Controls.Add(this._targetSpinAngleCtrl);
            this._targetGroup.Controls.Add(this._targetWorkAngleCtrl);
            this._targetGroup.Controls.Add(this._targetTravelAngleCtrl);
            this._targetGroup.Location = new System.Drawing.Point(19, 13);
            this._targetGroup.Name = "_targetGroup";
            this._targetGroup.Size = new System.Drawing.Size(210, 196);
            this._targetGroup.TabIndex = 0;
            this._targetGroup.TabStop = false;
            this._targetGroup.Text = "Target";

            this._toolAvailableMachiningAngleLabel.AutoSize = true;
            this._toolAvailableMachiningAngleLabel.Location = new System.Drawing.Point(104, 113);
            this._toolAvailableMachiningAngleLabel.Name = "_toolAvailableMachiningAngleLabel";
            this._toolAvailableMachiningAngleLabel.Size = new System.Drawing.Size(86, 13);
            this._toolAvailableMachiningAngleLabel.TabIndex = 8;
            this._toolAvailableMachiningAngleLabel.Text = "Machining Angle";
            this._workAngleLabel.AutoSize = true;
            this._workAngleLabel.Location = new System.Drawing.Point(3, 16);
            this._workAngleLabel.Name = "_workAngleLabel";
            this._workAngleLabel.Size = new System.Drawing.Size(121, 13);
            this._workAngleLabel.TabIndex = 1;
            this._workAngleLabel.Text = "Target Work Angle(deg)";
            this._spinAngleLabel.AutoSize = true;
            this._spinAngleLabel.Location = new System.Drawing.Point(3, 113);
            this._spinAngleLabel.Name = "_spinAngleLabel";
            this._spinAngleLabel.Size = new System.Drawing.Size(92, 13);
            this._spinAngleLabel.TabIndex = 6;
            this._spinAngleLabel.Text = "Target Spin Angle";
            this._targetOffsetCtrl.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this._targetOffsetCtrl.ErrorProviderControl = null;
            this._targetOffsetCtrl.ExpressionErrorString = "Bad Expression";
            this._targetOffsetCtrl.LabelQuantity = BuiltinQuantity.Length;
            this._targetOffsetCtrl.LabelText = "OffSet";
            this._targetOffsetCtrl.Location = new System.Drawing.Point(6, 155);
            this._targetOffsetCtrl.MaxValueErrorString = "Value exceeds maximum";
            this._targetOffsetCtrl.MinValueErrorString = "Value is below minimum";
            this._targetOffsetCtrl.Name = "_targetOffsetCtrl";
            this._targetOffsetCtrl.NumTextBoxes = 3;
            this._targetOffsetCtrl.ReadOnly = false;
            this._targetOffsetCtrl.ShowLabel = true;
            this._targetOffsetCtrl.Size = new System.Drawing.Size(198, 33);
            this._targetOffsetCtrl.TabIndex = 10;
            this._targetOffsetCtrl.VerticalLayout = false;
            this._targetOffsetCtrl.Click += this._targetOffsetCtrl_Click;
            this._travelAngleLabel.AutoSize = true;
            this._travelAngleLabel.Location = new System.Drawing.Point(3, 53);
            this._travelAngleLabel.Name = "_travelAngleLabel";
            this._travelAngleLabel.Size = new System.Drawing.Size(117, 13);
            this._travelAngleLabel.TabIndex = 3;
            this._travelAngleLabel.Text = "Target Push/Drag(deg)";
            this._autoCaculateSpinAngleCtrl.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this._autoCaculateSpinAngleCtrl.AutoSize = true;
            this._autoCaculateSpinAngleCtrl.Location = new System.Drawing.Point(6, 93);
            this._autoCaculateSpinAngleCtrl.Name = "_autoCaculateSpinAngleCtrl";
            this._autoCaculateSpinAngleCtrl.Size = new System.Drawing.Size(165, 17);
            this._autoCaculateSpinAngleCtrl.TabIndex = 5;
            this._autoCaculateSpinAngleCtrl.Text = "Auto Caculate Spin Angle      ";
            this._autoCaculateSpinAngleCtrl.CheckedChanged += this._autoCaculateSpinAngleCtrl_CheckedChanged;
            this._autoCaculateSpinAngleCtrl.Click += this._autoCaculateSpinAngleCtrl_Click;
            this._pathGroup.Controls.Add(this._endTargetOffsetCtrl);
            this._pathGroup.Controls.Add(this._approachDepartStyleCtrl);
            this._pathGroup.Controls.Add(this._pathConnectionTypeLabel);
            this._pathGroup.Controls.Add(this._approachDepartStyleLabel);
            this._pathGroup.Controls.Add(this._protectDistancePathStartLabel);
            this._pathGroup.Controls.Add(this._protectDistancePathEndCtrl);
            this._pathGroup.Controls.Add(this._protectDistancePathStartCtrl);
            this._pathGroup.Controls.Add(this._protectDistancePathEndLabel);
            this._pathGroup.Controls.Add(this._pathConnectionTypeCtrl);
            this._pathGroup.Location = new System.Drawing.Point(19, 215);
            this._pathGroup.Name = "_pathGroup";
            this._pathGroup.Size = new System.Drawing.Size(210, 217);
            this._pathGroup.TabIndex = 1;
            this._pathGroup.TabStop = false;
            this._pathGroup.Text = "Path";
            this._approachDepartStyleCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            this._approachDepartStyleCtrl.FormattingEnabled = true;
            this._approachDepartStyleCtrl.Location = new System.Drawing.Point(7, 72);
            this._approachDepartStyleCtrl.Name = "_approachDepartStyleCtrl";
            this._approachDepartStyleCtrl.Size = new System.Drawing.Size(197, 21);
            this._approachDepartStyleCtrl.TabIndex = 3;
            this._approachDepartStyleCtrl.Click += this._approachDepartStyleCtrl_Click;
            this._pathConnectionTypeLabel.AutoSize = true;
            this._pathConnectionTypeLabel.Location = new System.Drawing.Point(3, 16);
            this._pathConnectionTypeLabel.Name = "_pathConnectionTypeLabel";
            this._pathConnectionTypeLabel.Size = new System.Drawing.Size(113, 13);
            this._pathConnectionTypeLabel.TabIndex = 0;
            this._pathConnectionTypeLabel.Text = "Path Connection Type";
            this._approachDepartStyleLabel.AutoSize = true;
            this._approachDepartStyleLabel.Location = new System.Drawing.Point(3, 56);
            this._approachDepartStyleLabel.Name = "_approachDepartStyleLabel";
            this._approachDepartStyleLabel.Size = new System.Drawing.Size(114, 13);
            this._approachDepartStyleLabel.TabIndex = 2;
            this._approachDepartStyleLabel.Text = "Approach Depart Style";
            this._protectDistancePathStartLabel.AutoSize = true;
            this._protectDistancePathStartLabel.Location = new System.Drawing.Point(3, 96);
            this._protectDistancePathStartLabel.Name = "_protectDistancePathStartLabel";
            this._protectDistancePathStartLabel.Size = new System.Drawing.Size(136, 13);
            this._protectDistancePathStartLabel.TabIndex = 4;
            this._protectDistancePathStartLabel.Text = "Protect Distance Path Start";
            this._protectDistancePathEndCtrl.DecimalPlaces = 2;
            this._protectDistancePathEndCtrl.Location = new System.Drawing.Point(6, 152);
            this._protectDistancePathEndCtrl.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._protectDistancePathEndCtrl.Name = "_protectDistancePathEndCtrl";
            this._protectDistancePathEndCtrl.Size = new System.Drawing.Size(198, 20);
            this._protectDistancePathEndCtrl.TabIndex = 7;
            this._protectDistancePathEndCtrl.Click += this._protectDistancePathEndCtrl_Click;
            this._protectDistancePathStartCtrl.DecimalPlaces = 2;
            this._protectDistancePathStartCtrl.Location = new System.Drawing.Point(6, 112);
            this._protectDistancePathStartCtrl.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._protectDistancePathStartCtrl.Name = "_protectDistancePathStartCtrl";
            this._protectDistancePathStartCtrl.Size = new System.Drawing.Size(198, 20);
            this._protectDistancePathStartCtrl.TabIndex = 5;
            this._protectDistancePathStartCtrl.Click += this._protectDistancePathStartCtrl_Click;
            this._protectDistancePathEndLabel.AutoSize = true;
            this._protectDistancePathEndLabel.Location = new System.Drawing.Point(3, 136);
            this._protectDistancePathEndLabel.Name = "_protectDistancePathEndLabel";
            this._protectDistancePathEndLabel.Size = new System.Drawing.Size(133, 13);
            this._protectDistancePathEndLabel.TabIndex = 6;
            this._protectDistancePathEndLabel.Text = "Protect Distance Path End";
            this._pathConnectionTypeCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            this._pathConnectionTypeCtrl.FormattingEnabled = true;
            this._pathConnectionTypeCtrl.Location = new System.Drawing.Point(6, 32);
            this._pathConnectionTypeCtrl.Name = "_pathConnectionTypeCtrl";
            this._pathConnectionTypeCtrl.Size = new System.Drawing.Size(198, 21);
            this._pathConnectionTypeCtrl.TabIndex = 1;
            this._pathConnectionTypeCtrl.Click += this._pathConnectionTypeCtrl_Click;
            this._endTargetOffsetCtrl.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this._endTargetOffsetCtrl.ErrorProviderControl = null;
            this._endTargetOffsetCtrl.ExpressionErrorString = "Bad Expression";
            this._endTargetOffsetCtrl.LabelQuantity = BuiltinQuantity.Length;
            this._endTargetOffsetCtrl.LabelText = "OffSet";
            this._endTargetOffsetCtrl.Location = new System.Drawing.Point(6, 176);
            this._endTargetOffsetCtrl.MaxValueErrorString = "Value exceeds maximum";
            this._endTargetOffsetCtrl.MinValueErrorString = "Value is below minimum";
            this._endTargetOffsetCtrl.Name = "_endTargetOffsetCtrl";
            this._endTargetOffsetCtrl.NumTextBoxes = 3;
            this._endTargetOffsetCtrl.ReadOnly = false;
            this._endTargetOffsetCtrl.ShowLabel = true;
            this._endTargetOffsetCtrl.Size = new System.Drawing.Size(198, 33);
            this._endTargetOffsetCtrl.TabIndex = 8;
            this._endTargetOffsetCtrl.VerticalLayout = false;
            this._endTargetOffsetCtrl.Click += this._targetOffsetCtrl_Click;
            this._toolAvailableMachiningAngleCtrl.AllowEdit = true;
            this._toolAvailableMachiningAngleCtrl.BackColor = System.Drawing.Color.Transparent;
            this._toolAvailableMachiningAngleCtrl.FineTune = false;
            this._toolAvailableMachiningAngleCtrl.FineTuneDelta = 1.0;
            this._toolAvailableMachiningAngleCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f);
            this._toolAvailableMachiningAngleCtrl.InnerMaxLimit = 100.0;
            this._toolAvailableMachiningAngleCtrl.InnerMinLimit = -100.0;
            this._toolAvailableMachiningAngleCtrl.IsExtAxis = false;
            this._toolAvailableMachiningAngleCtrl.LargeDelta = 10.0;
            this._toolAvailableMachiningAngleCtrl.Location = new System.Drawing.Point(107, 131);
            this._toolAvailableMachiningAngleCtrl.Name = "_toolAvailableMachiningAngleCtrl";
            this._toolAvailableMachiningAngleCtrl.OuterMaxLimit = 100.0;
            this._toolAvailableMachiningAngleCtrl.OuterMinLimit = -100.0;
            this._toolAvailableMachiningAngleCtrl.RubberBandMode = false;
            this._toolAvailableMachiningAngleCtrl.ShowButtons = true;
            this._toolAvailableMachiningAngleCtrl.ShowLimits = true;
            this._toolAvailableMachiningAngleCtrl.ShowSliderValue = true;
            this._toolAvailableMachiningAngleCtrl.Size = new System.Drawing.Size(97, 18);
            this._toolAvailableMachiningAngleCtrl.SmallDelta = 1.0;
            this._toolAvailableMachiningAngleCtrl.TabIndex = 9;
            this._toolAvailableMachiningAngleCtrl.Text = "sliderEx1";
            this._toolAvailableMachiningAngleCtrl.Value = 0.0;
            this._toolAvailableMachiningAngleCtrl.Click += this._toolAvailableMachiningAngleCtrl_Click;
            this._targetSpinAngleCtrl.AllowEdit = true;
            this._targetSpinAngleCtrl.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this._targetSpinAngleCtrl.BackColor = System.Drawing.Color.Transparent;
            this._targetSpinAngleCtrl.FineTune = false;
            this._targetSpinAngleCtrl.FineTuneDelta = 0.1;
            this._targetSpinAngleCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f);
            this._targetSpinAngleCtrl.InnerMaxLimit = 100.0;
            this._targetSpinAngleCtrl.InnerMinLimit = -100.0;
            this._targetSpinAngleCtrl.IsExtAxis = false;
            this._targetSpinAngleCtrl.LargeDelta = 10.0;
            this._targetSpinAngleCtrl.Location = new System.Drawing.Point(6, 131);
            this._targetSpinAngleCtrl.Name = "_targetSpinAngleCtrl";
            this._targetSpinAngleCtrl.OuterMaxLimit = 100.0;
            this._targetSpinAngleCtrl.OuterMinLimit = -100.0;
            this._targetSpinAngleCtrl.RubberBandMode = false;
            this._targetSpinAngleCtrl.ShowButtons = true;
            this._targetSpinAngleCtrl.ShowLimits = true;
            this._targetSpinAngleCtrl.ShowSliderValue = true;
            this._targetSpinAngleCtrl.Size = new System.Drawing.Size(95, 18);
            this._targetSpinAngleCtrl.SmallDelta = 1.0;
            this._targetSpinAngleCtrl.TabIndex = 7;
            this._targetSpinAngleCtrl.Value = 0.0;
            this._targetSpinAngleCtrl.Click += this._targetSpinAngleCtrl_Click;
            this._targetWorkAngleCtrl.AllowEdit = true;
            this._targetWorkAngleCtrl.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this._targetWorkAngleCtrl.BackColor = System.Drawing.Color.Transparent;
            this._targetWorkAngleCtrl.FineTune = false;
            this._targetWorkAngleCtrl.FineTuneDelta = 0.1;
            this._targetWorkAngleCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f);
            this._targetWorkAngleCtrl.InnerMaxLimit = 100.0;
            this._targetWorkAngleCtrl.InnerMinLimit = -100.0;
            this._targetWorkAngleCtrl.IsExtAxis = false;
            this._targetWorkAngleCtrl.LargeDelta = 10.0;
            this._targetWorkAngleCtrl.Location = new System.Drawing.Point(6, 33);
            this._targetWorkAngleCtrl.Name = "_targetWorkAngleCtrl";
            this._targetWorkAngleCtrl.OuterMaxLimit = 100.0;
            this._targetWorkAngleCtrl.OuterMinLimit = -100.0;
            this._targetWorkAngleCtrl.RubberBandMode = false;
            this._targetWorkAngleCtrl.ShowButtons = true;
            this._targetWorkAngleCtrl.ShowLimits = true;
            this._targetWorkAngleCtrl.ShowSliderValue = true;
            this._targetWorkAngleCtrl.Size = new System.Drawing.Size(198, 18);
            this._targetWorkAngleCtrl.SmallDelta = 1.0;
            this._targetWorkAngleCtrl.TabIndex = 2;
            this._targetWorkAngleCtrl.Value = 0.0;
            this._targetWorkAngleCtrl.Click += this._targetWorkAngleCtrl_Click;
            this._targetTravelAngleCtrl.AllowEdit = true;
            this._targetTravelAngleCtrl.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this._targetTravelAngleCtrl.BackColor = System.Drawing.Color.Transparent;
            this._targetTravelAngleCtrl.FineTune = false;
            this._targetTravelAngleCtrl.FineTuneDelta = 0.1;
            this._targetTravelAngleCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f);
            this._targetTravelAngleCtrl.InnerMaxLimit = 100.0;
            this._targetTravelAngleCtrl.InnerMinLimit = -100.0;
            this._targetTravelAngleCtrl.IsExtAxis = false;
            this._targetTravelAngleCtrl.LargeDelta = 10.0;
            this._targetTravelAngleCtrl.Location = new System.Drawing.Point(6, 70);
            this._targetTravelAngleCtrl.Name = "_targetTravelAngleCtrl";
            this._targetTravelAngleCtrl.OuterMaxLimit = 100.0;
            this._targetTravelAngleCtrl.OuterMinLimit = -100.0;
            this._targetTravelAngleCtrl.RubberBandMode = false;
            this._targetTravelAngleCtrl.ShowButtons = true;
            this._targetTravelAngleCtrl.ShowLimits = true;
            this._targetTravelAngleCtrl.ShowSliderValue = true;
            this._targetTravelAngleCtrl.Size = new System.Drawing.Size(198, 18);
            this._targetTravelAngleCtrl.SmallDelta = 1.0;
            this._targetTravelAngleCtrl.TabIndex = 4;
            this._targetTravelAngleCtrl.Value = 0.0;
            this._targetTravelAngleCtrl.Click += this._targetTravelAngleCtrl_Click;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._pathGroup);
            this.Controls.Add(this._targetGroup);
            this.Name = "EditTargetAndPathInfoPage";
            this.Size = new System.Drawing.Size(638, 440);
            this._targetGroup.ResumeLayout(false);
            this._targetGroup.PerformLayout();
            this._pathGroup.ResumeLayout(false);
            this._pathGroup.PerformLayout();
            this._protectDistancePathEndCtrl.EndInit();
            this._protectDistancePathStartCtrl.EndInit();
            this.ResumeLayout(false);
        }
    }
}
