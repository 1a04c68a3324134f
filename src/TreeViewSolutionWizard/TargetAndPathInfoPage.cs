/*
 * Lets the user edit the target and path settings kept in the wizard data's TargetAndPathInfo. The
 * constructor builds the controls, fills both combo boxes and converts the slider limits from SI
 * radians to the active angle unit. OpenThisPage copies the stored values into the controls,
 * ValidatePage and CloseThisPage copy them back through WriteToWizardData, and the path-connection
 * change handler is hooked only while the page is open. Each focus handler moves the arrow beside
 * the focused field and swaps the shared picture and text, often picking a side-tool or face-tool
 * picture. The LostFocus checks on the two protect distances set a shared flag and control that
 * ValidatePage reads before it lets the wizard move on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.Slider;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    /// <summary>
    /// This wizard page is to define the overall target and path information.
    /// </summary>
    public class TargetAndPathInfoPage : UserControl, IWizardPage
    {
        // wizard data
        private WizardData _wizardData;
        // 
        // Member variables
        //
        private bool _isDataNumeric;
        //store the relevant control which will be an argument of error provider
        private Control _invalidDataControl;

        /// <summary>
        /// Container the ErrorProvider is created in; Dispose releases it together with everything
        /// else added to it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region pathConnectionType and approachDepartStyle
        /// <summary>
        /// Pointer moved beside whichever field has focus; its X stays at the designer value and
        /// only its Y is changed, always in page coordinates.
        /// </summary>
        private PictureBox _leftArrowCtrl;
        #endregion 

        /// <summary>
        /// Shared with the picture below: every focus handler overwrites them, so they always
        /// describe the field that was focused last.
        /// </summary>
        private TextBox _descriptionTextCtrl;
        private PictureBox _descriptionPicCtrl;

        // 
        // Control used to validate numeric input
        //
        private ErrorProvider _errorProvider;

        // group box with the target relevant information
        private GroupBox _targetGroup;
        private Label _workAngleLabel;
        private Label _spinAngleLabel;
        private Label _travelAngleLabel;
        /// <summary>
        /// Switches between the spin angle slider and the tool machining angle slider, which are
        /// placed in the same spot so that only one of them shows at a time.
        /// </summary>
        private CheckBox _autoCaculateSpinAngleCtrl;
        private SliderEx _targetSpinAngleCtrl;
        private SliderEx _targetWorkAngleCtrl;
        private SliderEx _targetTravelAngleCtrl;

        // group box with the path relevant information
        private GroupBox _pathGroup;
        /// <summary>
        /// Drop-down list whose item 0 is always "default", followed by the approach/depart style
        /// names of the task.
        /// </summary>
        private ComboBox _approachDepartStyleCtrl;
        private Label _pathConnectionTypeLabel;
        private Label _approachDepartStyleLabel;
        private Label _protectDistancePathStartLabel;
        /// <summary>
        /// Both protect distance boxes allow 0 to 10000 in the active length unit, and their typed
        /// text is checked again on LostFocus.
        /// </summary>
        private NumericUpDown _protectDistancePathEndCtrl;
        private NumericUpDown _protectDistancePathStartCtrl;
        private Label _protectDistancePathEndLabel;
        /// <summary>
        /// The item order added in the constructor is the integer stored in
        /// PathConnectionType_ActiveQuantity and the index used by both switch statements.
        /// </summary>
        private ComboBox _pathConnectionTypeCtrl;
        private Label _toolAvailableMachiningAngleLabel;
        private SliderEx _toolAvailableMachiningAngleCtrl;
        /// <summary>
        /// The X, Y and Z boxes share one focus handler, which puts the arrow on their common row.
        /// </summary>
        private NumericUpDown _targetXOffsetCtrl;
        private NumericUpDown _targetZOffsetCtrl;
        private NumericUpDown _targetYOffsetCtrl;
        private Label _offsetLabel;
        private Label _endTargetOffsetLabel;
        private NumericUpDown _endTargetZOffsetCtrl;
        private NumericUpDown _endTargetXOffsetCtrl;
        private NumericUpDown _endTargetYOffsetCtrl;
        //
        // Constructors
        //
        public TargetAndPathInfoPage(WizardData wizardData)
        {
            // initialize the user interface elements
            this.InitializeComponent();
            // The spin slider is widened to the travel slider's width (107 to 210 pixels in the
            // designer layout), and the machining angle slider then copies its spot and size so
            // the two overlap exactly.
            this._targetSpinAngleCtrl.Width = this._targetTravelAngleCtrl.Width;

            _toolAvailableMachiningAngleLabel.Location = _spinAngleLabel.Location;
            _toolAvailableMachiningAngleCtrl.Location = _targetSpinAngleCtrl.Location;
            _toolAvailableMachiningAngleCtrl.Width = _targetSpinAngleCtrl.Width;

            // Uses the designer state of the box, which is unchecked; OpenThisPage later sets
            // Checked from the wizard data, and any change fires CheckedChanged, which applies the
            // same visibility rule again.
            if (_autoCaculateSpinAngleCtrl.Checked)
            {
                _spinAngleLabel.Visible = false;
                _targetSpinAngleCtrl.Visible = false;
                _toolAvailableMachiningAngleLabel.Visible = true;
                _toolAvailableMachiningAngleCtrl.Visible = true;
            }
            else
            {
                _spinAngleLabel.Visible = true;
                _targetSpinAngleCtrl.Visible = true;
                _toolAvailableMachiningAngleLabel.Visible = false;
                _toolAvailableMachiningAngleCtrl.Visible = false;
            }

            //connect focus events to manipulate leftArrow and picture
            _protectDistancePathStartCtrl.GotFocus += new EventHandler(_protectDistancePathStartCtrl_GotFocus);
            // Every focus hookup below goes to a handler that moves the arrow and replaces the
            // description picture and, for most fields, the text.
            _protectDistancePathEndCtrl.GotFocus += new EventHandler(_protectDistancePathEndCtrl_GotFocus);
            _pathConnectionTypeCtrl.GotFocus += new EventHandler(_pathConnectionTypeCtrl_GotFocus);
            _approachDepartStyleCtrl.GotFocus+=new EventHandler(_approachDepartStyleCtrl_GotFocus);

            _targetWorkAngleCtrl.GotFocus += new EventHandler(_targetWorkAngelCtrl_GotFocus);
            _targetTravelAngleCtrl.GotFocus += new EventHandler(_targetPushDragCtrl_GotFocus);
            _targetSpinAngleCtrl.GotFocus += new EventHandler(_targetSpinAngleCtrl_GotFocus);
            _autoCaculateSpinAngleCtrl.GotFocus += new EventHandler(_autoCaculateSpinAngleCtrl_GotFocus);
            _toolAvailableMachiningAngleCtrl.GotFocus += new EventHandler(_toolAvailableMachiningAngleCtrl_GotFocus);
            // The three target offset boxes share one handler, so focus on any of them shows the
            // same row and description.
            _targetXOffsetCtrl.GotFocus += new EventHandler(_targetOffsetCtrl_GotFocus);
            _targetYOffsetCtrl.GotFocus += new EventHandler(_targetOffsetCtrl_GotFocus);
            _targetZOffsetCtrl.GotFocus += new EventHandler(_targetOffsetCtrl_GotFocus);

            // The end offsets work the same way, but they sit in the path group, so their handler
            // adds that group's Y instead.
            _endTargetXOffsetCtrl.GotFocus += new EventHandler(_endTargetOffsetCtrl_GotFocus);
            _endTargetYOffsetCtrl.GotFocus += new EventHandler(_endTargetOffsetCtrl_GotFocus);
            _endTargetZOffsetCtrl.GotFocus += new EventHandler(_endTargetOffsetCtrl_GotFocus);

            _approachDepartStyleCtrl.SelectedIndexChanged += new EventHandler(_approachDepartStyleCtrl_SelectedIndexChanged);

            // Starts true so that ValidatePage passes until a protect distance check fails;
            // _invalidDataControl is set only together with a false flag.
            _isDataNumeric = true;

            // connect protectDistancePathStart and protectDistancePathEnd controls to mehtod
            this._protectDistancePathStartCtrl.LostFocus+=new EventHandler(_protectDistancePathStartCtrl_LostFocus);
            // These checks are the only code that clears the flag, and ValidatePage relies on
            // them.
            this._protectDistancePathEndCtrl.LostFocus+=new EventHandler(_protectDistancePathEndCtrll_LostFocus);
            // Must be stored before the code below, which reads Task, TargetAndPathInfo and
            // ToolAndWobjInfo from it.
            this._wizardData = wizardData;

            //set texts
            this._targetGroup.Text = ResManager.GetString("W_P4_TargetGroup");
            this._pathGroup.Text = ResManager.GetString("W_P4_PathGroup");
            // Angle labels add the active angle unit name in brackets and length labels add the
            // active length unit, matching the units of the _ActiveQuantity values shown in the
            // controls.
            this._workAngleLabel.Text = ResManager.GetString("W_P4_WorkAngleLable") + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            this._travelAngleLabel.Text = ResManager.GetString("W_P4_TravelAngleLable") + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            this._spinAngleLabel.Text = ResManager.GetString("W_P4_SpinAngleLable") + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            this._autoCaculateSpinAngleCtrl.Text = ResManager.GetString("W_P4_AutoCaculateSpinAngle");
            this._toolAvailableMachiningAngleLabel.Text = ResManager.GetString("W_P4_ToolAvailableMachiningAngleLabel") + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            this._pathConnectionTypeLabel.Text = ResManager.GetString("W_P4_PathConnectionTypeLabel");
            this._approachDepartStyleLabel.Text = ResManager.GetString("W_P4_ApproachDepartStyleLabel");
            this._protectDistancePathStartLabel.Text = ResManager.GetString("W_P4_ProtectDistancePathStartLabel") + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            this._protectDistancePathEndLabel.Text = ResManager.GetString("W_P4_ProtectDistancePathEndLabel") + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            this._offsetLabel.Text = ResManager.GetString("W_P4_OffsetLabel") + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            this._endTargetOffsetLabel.Text = ResManager.GetString("W_P4_EndOffsetLabel") + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            // The order of these four items fixes the indices 0 sweeping, 1 clipping, 2
            // miniclipping and 3 miniclipping without lifting; reordering them changes what a
            // stored index means.
            this._pathConnectionTypeCtrl.Items.Add(ResManager.GetString("W_P4_PathConnectionTypeSweeping"));
            this._pathConnectionTypeCtrl.Items.Add(ResManager.GetString("W_P4_PathConnectionTypeClipping"));
            this._pathConnectionTypeCtrl.Items.Add(ResManager.GetString("W_P4_PathConnectionTypeMiniclipping"));
            this._pathConnectionTypeCtrl.Items.Add(ResManager.GetString("W_P4_PathConnectionTypeMiniclippingWithoutLifting"));

            //-------------------------------------------------------------------------------------------------

            LgTask lgTask = new LgTask(_wizardData.Task);
            // Added first so that index 0 always exists as a fallback, even when the task has no
            // templates.
            _approachDepartStyleCtrl.Items.Add("default");
            // Either null level means there are no templates, and then "default" is the only
            // choice.
            if (lgTask.ApproachDepartTemplates!=null&&lgTask.ApproachDepartTemplates.ApproachDepartStyles!=null)
            {
                foreach (ApproachDepartStyle ads in lgTask.ApproachDepartTemplates.ApproachDepartStyles)
                {
                    // Names are added in template order; when Text is set later, the first entry
                    // that matches is selected.
                    _approachDepartStyleCtrl.Items.Add(ads.Name);
                }
            }
            // Setting Text on a DropDownList selects the matching item, and when the stored name
            // is not in the list SelectedIndex stays -1.
            this._approachDepartStyleCtrl.Text = _wizardData.TargetAndPathInfo.ApproachDepartStyle;
            // When the stored style is missing, the page falls back to "default" and writes that
            // name back so the wizard data agrees with what is shown.
            if (this._approachDepartStyleCtrl.SelectedIndex < 0)
            {
                this._approachDepartStyleCtrl.SelectedIndex = 0;
                _wizardData.TargetAndPathInfo.ApproachDepartStyle = this._approachDepartStyleCtrl.Text;
            }
            //-------------------------------------------------------------------------------------------------


            //set the limit of the slider
            SetSliderAngularLimit(this._targetWorkAngleCtrl, System.Math.PI, -System.Math.PI);
            // Limits are given in SI radians and converted by SetSliderAngularLimit; with degrees
            // active, ±π becomes ±180 for the work, travel and spin sliders, and the machining
            // angle range 0 to 2π becomes 0 to 360.
            SetSliderAngularLimit(this._targetTravelAngleCtrl, System.Math.PI, -System.Math.PI);
            SetSliderAngularLimit(this._targetSpinAngleCtrl, System.Math.PI, -System.Math.PI);
            SetSliderAngularLimit(this._toolAvailableMachiningAngleCtrl, System.Math.PI*2, 0);

            //the location of leftArrowCtrl
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._targetWorkAngleCtrl.Location.Y + this._targetGroup.Location.Y);

            //update the image and text
            if (this._wizardData.ToolAndWobjInfo.ToolType == ToolType.Side)
                _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_SideToolTargetWorkAnglePic;
            else
                _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_FaceToolTargetWorkAnglePic;
            // The first description shown is the work angle one, matching the arrow that was
            // placed on the work angle row just above.
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_TargetWorkAngleDescription");
        }

        //
        // IWizardPage methods
        //
        public string GetPageTitle()
        {
            // The title and help text come from resources, so the page holds no literal
            // user-visible strings here.
            return ResManager.GetString("W_P4_TargetAndPathInfoPageTitle");
        }

        public string GetHelpDescription()
        {
            return ResManager.GetString("W_P4_TargetAndPathInfoPageHelp");
        }

        /// <summary>
        /// Runs before the wizard leaves the page, and values are saved only when both checks pass.
        /// </summary>
        public bool ValidatePage()
        {
            // Removes the error icons from an earlier failed attempt before checking again.
            _errorProvider.Clear();

            // A DropDownList cannot hold free text, but its index can still be -1, so this is the
            // only way the style can be invalid.
            if (this._approachDepartStyleCtrl.SelectedIndex < 0)
            {
                _errorProvider.SetError(this._approachDepartStyleCtrl, ResManager.GetString("W_P4_Error_MustSelectApproachDepartStyle"));
                return false;
            }
            //validate the page content
            if (!this._isDataNumeric)
            {
                // _invalidDataControl was set in the same catch block that cleared the flag, so it
                // names the box that failed the last check.
                this._errorProvider.SetError(this._invalidDataControl, ResManager.GetString("W_P4_Error_NumericInputOutOfRange"));
                // Moving focus back raises that box's GotFocus, so the arrow and description
                // follow it.
                this._invalidDataControl.Focus();  
                return false;
            }
            _isDataNumeric=true;
            // Called only after both checks have passed.
            WriteToWizardData();
            return true;
        }

        /// <summary>
        /// Each assignment copies a stored value in the active unit into its control, and the path
        /// connection handler is hooked last.
        /// </summary>
        public bool OpenThisPage()
        {
            // Read the previously set values from the wizard data. All checking and control over the
            // values is done by the argument sliders and corresponding classes
            _targetWorkAngleCtrl.Value = this._wizardData.TargetAndPathInfo.TargetWorkAngle_ActiveQuantity;
            _targetTravelAngleCtrl.Value = this._wizardData.TargetAndPathInfo.TargetTravelAngle_ActiveQuantity;
            _targetSpinAngleCtrl.Value = this._wizardData.TargetAndPathInfo.TargetSpinAngle_ActiveQuantity;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
            // stored offsets must lie within ±1000000 and protect distances within 0..10000.
            _targetXOffsetCtrl.Value = (decimal)this._wizardData.TargetAndPathInfo.TargetOffset_X_ActiveQuantity;
            _targetYOffsetCtrl.Value = (decimal)this._wizardData.TargetAndPathInfo.TargetOffset_Y_ActiveQuantity;
            _targetZOffsetCtrl.Value = (decimal)this._wizardData.TargetAndPathInfo.TargetOffset_Z_ActiveQuantity;

            _endTargetXOffsetCtrl.Value = (decimal)this._wizardData.TargetAndPathInfo.EndTargetOffset_X_ActiveQuantity;
            _endTargetYOffsetCtrl.Value = (decimal)this._wizardData.TargetAndPathInfo.EndTargetOffset_Y_ActiveQuantity;
            _endTargetZOffsetCtrl.Value = (decimal)this._wizardData.TargetAndPathInfo.EndTargetOffset_Z_ActiveQuantity;

            // Assigning a different value fires CheckedChanged, which swaps the spin and machining
            // angle sliders and the description picture.
            _autoCaculateSpinAngleCtrl.Checked = this._wizardData.TargetAndPathInfo.AutoCaculateSpinAngle;
            _toolAvailableMachiningAngleCtrl.Value = this._wizardData.TargetAndPathInfo.ToolAvailableMachiningAngle_ActiveQuantity;
            
            // Must be -1 to 3 to match the four items, otherwise the combo box throws; the change
            // handler is not hooked yet, so restoring the index leaves the picture alone.
            _pathConnectionTypeCtrl.SelectedIndex=this._wizardData.TargetAndPathInfo.PathConnectionType_ActiveQuantity;
            // Matches the text the same way the constructor does, but here an unknown name is not
            // replaced with "default".
            this._approachDepartStyleCtrl.Text = _wizardData.TargetAndPathInfo.ApproachDepartStyle;
            _protectDistancePathStartCtrl.Value = (decimal)this._wizardData.TargetAndPathInfo.ProtectDistancePathStart_ActiveQuantity;
            _protectDistancePathEndCtrl.Value = (decimal)this._wizardData.TargetAndPathInfo.ProtectDistancePathEnd_ActiveQuantity;
            // Hooked after all values are restored and removed again in CloseThisPage, so each
            // opening adds exactly one subscription.
            _pathConnectionTypeCtrl.SelectedIndexChanged += new EventHandler(_pathConnectionTypeCtrl_SelectedIndexChanged);

            return true;
        }

        /// <summary>
        /// Saves the current control values without looking at _isDataNumeric or the selected
        /// style.
        /// </summary>
        public void CloseThisPage()
        {
            this.WriteToWizardData();
            // A new delegate for the same method and instance is equal to the one added in
            // OpenThisPage, so this removes that subscription.
            _pathConnectionTypeCtrl.SelectedIndexChanged -= new EventHandler(_pathConnectionTypeCtrl_SelectedIndexChanged);
        }

        //
        // Internal Helper Methods
        //
        private void WriteToWizardData()
        {
            // We use a special property that returns the value in current measure unit
            _wizardData.TargetAndPathInfo.TargetWorkAngle_ActiveQuantity = this._targetWorkAngleCtrl.Value;
            // Mirrors OpenThisPage field for field, so a value missing here would be shown on the
            // page but never saved.
            _wizardData.TargetAndPathInfo.TargetTravelAngle_ActiveQuantity = this._targetTravelAngleCtrl.Value;
            _wizardData.TargetAndPathInfo.TargetSpinAngle_ActiveQuantity = this._targetSpinAngleCtrl.Value;
            //the TargetOffsetCtrl is NumericUpDown
            _wizardData.TargetAndPathInfo.TargetOffset_X_ActiveQuantity = (double)this._targetXOffsetCtrl.Value;
            _wizardData.TargetAndPathInfo.TargetOffset_Y_ActiveQuantity = (double)this._targetYOffsetCtrl.Value;
            _wizardData.TargetAndPathInfo.TargetOffset_Z_ActiveQuantity = (double)this._targetZOffsetCtrl.Value;

            _wizardData.TargetAndPathInfo.EndTargetOffset_X_ActiveQuantity = (double)this._endTargetXOffsetCtrl.Value;
            _wizardData.TargetAndPathInfo.EndTargetOffset_Y_ActiveQuantity = (double)this._endTargetYOffsetCtrl.Value;
            _wizardData.TargetAndPathInfo.EndTargetOffset_Z_ActiveQuantity = (double)this._endTargetZOffsetCtrl.Value;

            _wizardData.TargetAndPathInfo.AutoCaculateSpinAngle = this._autoCaculateSpinAngleCtrl.Checked;
            _wizardData.TargetAndPathInfo.ToolAvailableMachiningAngle_ActiveQuantity = this._toolAvailableMachiningAngleCtrl.Value;
          
            // Stores the item index directly, and this is -1 when nothing is selected.
            _wizardData.TargetAndPathInfo.PathConnectionType_ActiveQuantity=this._pathConnectionTypeCtrl.SelectedIndex;
            // Stores the displayed name rather than the index, so "default" or a template name is
            // saved.
            _wizardData.TargetAndPathInfo.ApproachDepartStyle = _approachDepartStyleCtrl.Text;
            _wizardData.TargetAndPathInfo.ProtectDistancePathStart_ActiveQuantity = (double)_protectDistancePathStartCtrl.Value;
            _wizardData.TargetAndPathInfo.ProtectDistancePathEnd_ActiveQuantity = (double)_protectDistancePathEndCtrl.Value;
        }

        /// <summary>
        /// Converts SI bounds into the active angle unit and copies the outer limits into the inner
        /// ones, so the whole converted range can be used.
        /// </summary>
        private void SetSliderAngularLimit(SliderEx Slider, double Max, double Min)
        {
            Slider.OuterMaxLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(Max);
            Slider.OuterMinLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(Min);
            Slider.InnerMaxLimit = Slider.OuterMaxLimit;
            Slider.InnerMinLimit = Slider.OuterMinLimit;
        }

        /// <summary>
        /// Does the same as the angular version, but converts with the active length unit.
        /// </summary>
        private void SetSliderLengthLimit(SliderEx Slider, double Max, double Min)
        {
            Slider.OuterMaxLimit = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(Max);
            Slider.OuterMinLimit = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(Min);
            Slider.InnerMaxLimit = Slider.OuterMaxLimit;
            Slider.InnerMinLimit = Slider.OuterMinLimit;
        }

        #region focus event handlers
        /// <summary>
        /// The slider's location is relative to its group box, so the group's Y is added to place
        /// the arrow on the page, for example 33 + 7 = 40 for the work angle row.
        /// </summary>
        private void _targetWorkAngelCtrl_GotFocus(object sender, EventArgs e)
        {
            //set location of arrow
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._targetWorkAngleCtrl.Location.Y + this._targetGroup.Location.Y);

            //update the image and text
            if (this._wizardData.ToolAndWobjInfo.ToolType == ToolType.Side)
                _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_SideToolTargetWorkAnglePic;
            else
                _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_FaceToolTargetWorkAnglePic;
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_TargetWorkAngleDescription");
        }


        /// <summary>
        /// Travel angle row: 70 + 7 = 77; the picture again depends on whether the tool type is
        /// Side.
        /// </summary>
        private void _targetPushDragCtrl_GotFocus(object sender, EventArgs e)
        {
            //set location of arrow
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._targetTravelAngleCtrl.Location.Y + this._targetGroup.Location.Y);

            //update the image and text
            if (this._wizardData.ToolAndWobjInfo.ToolType == ToolType.Side)
                _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_SideToolTargetTravelAnglePic;
            else
                _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_FaceToolTargetTravelAnglePic;
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_TargetTravelAngleDescription");
        }

        /// <summary>
        /// Spin angle row: 131 + 7 = 138, the same row the machining angle slider uses because the
        /// constructor stacked them.
        /// </summary>
        private void _targetSpinAngleCtrl_GotFocus(object sender, EventArgs e)
        {
            //set location of arrow
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._targetSpinAngleCtrl.Location.Y + this._targetGroup.Location.Y);

            //update the image and text
            if (this._wizardData.ToolAndWobjInfo.ToolType == ToolType.Side)
                _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_SideToolTargetSpinAnglePic;
            else
                _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_FaceToolTargetSpinAnglePic;
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_TargetSpinAngleDescription");
        }

        /// <summary>
        /// All three offset boxes move the arrow to the X box's row, 170 + 7 = 177, and the picture
        /// does not depend on the tool type.
        /// </summary>
        private void _targetOffsetCtrl_GotFocus(object sender, EventArgs e)
        {
            //set location of arrow
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._targetXOffsetCtrl.Location.Y + this._targetGroup.Location.Y);

            _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_TargetOffsetPic;
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_TargetOffsetDescription");
        }

        /// <summary>
        /// Uses the path group's offset: 195 + 203 = 398.
        /// </summary>
        private void _endTargetOffsetCtrl_GotFocus(object sender, EventArgs e)
        {
            //set location of arrow
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._endTargetXOffsetCtrl.Location.Y + this._pathGroup.Location.Y);

            _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_EndTargetOffsetPic;
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_EndTargetOffsetDescription");
        }

        /// <summary>
        /// Arrow row 93 + 7 = 100; the picture follows the current check state, but the text is
        /// always the spin angle description.
        /// </summary>
        private void _autoCaculateSpinAngleCtrl_GotFocus(object sender, EventArgs e)
        {
            //set location of arrow
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._autoCaculateSpinAngleCtrl.Location.Y + this._targetGroup.Location.Y);

            //update the image and text
            if (_autoCaculateSpinAngleCtrl.Checked)
            {
                if (this._wizardData.ToolAndWobjInfo.ToolType == ToolType.Side)
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_SideToolAutoCalculateSpinAnglePic;
                else
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_FaceToolAutoCalculateSpinAnglePic;
            }
            else
            {
                if (this._wizardData.ToolAndWobjInfo.ToolType == ToolType.Side)
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_SideToolTargetSpinAnglePic;
                else
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_FaceToolTargetSpinAnglePic;
            }
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_TargetSpinAngleDescription");
        }

        /// <summary>
        /// Shown only while automatic spin calculation is checked; its arrow row is 131 + 7 = 138.
        /// </summary>
        private void _toolAvailableMachiningAngleCtrl_GotFocus(object sender, EventArgs e)
        {
            //set location of arrow
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._toolAvailableMachiningAngleCtrl.Location.Y + this._targetGroup.Location.Y);

            //update the image and text
            if (this._wizardData.ToolAndWobjInfo.ToolType == ToolType.Side)
                _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_SideToolAvailableMachiningAnglePic;
            else
                _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_FaceToolAvailableMachiningAnglePic;
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_ToolAvailableMachiningAngleDescription");
        }

        /// <summary>
        /// Changes only the picture, because the text was already set when the combo box got focus;
        /// the default case also covers index -1.
        /// </summary>
        private void _pathConnectionTypeCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (_pathConnectionTypeCtrl.SelectedIndex)
            {
                case 0://Sweeping
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_PathConnectionTypeSweepingPic;
                    break;
                case 1://Clipping
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_PathConnectionTypeClippingPic;
                    break;
                case 2://MiniClipping
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_PathConnectionTypeMiniClippingPic;
                    break;
                case 3://MiniClipping without lifting
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_PathConnectionTypeMiniClippingWithoutLiftingPic;
                    break;
                default:
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_PathConnectionTypeSweepingPic;
                    break;
            }
        }

        /// <summary>
        /// _pathConnectionTypeCtrl Got Focus
        /// </summary>
        private void _pathConnectionTypeCtrl_GotFocus(object sender, EventArgs e)
        {
            //set location of arrow
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._pathConnectionTypeCtrl.Location.Y + this._pathGroup.Location.Y);

            //update the image and text
            switch(_pathConnectionTypeCtrl.SelectedIndex)
            {
                // Uses the same index-to-picture mapping as the change handler, and both must be
                // kept in step with the item order from the constructor.
                case 0://Sweeping
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_PathConnectionTypeSweepingPic;
                    break;
                case 1://Clipping
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_PathConnectionTypeClippingPic;
                    break;
                case 2://MiniClipping
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_PathConnectionTypeMiniClippingPic;
                    break;
                case 3://MiniClipping without lifting
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_PathConnectionTypeMiniClippingWithoutLiftingPic;
                    break;
                default:
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_PathConnectionTypeSweepingPic;
                    break;
            }

            // Unlike the change handler, focus also replaces the text.
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_PathConnectionTypeDescription");
        }

        /// <summary>
        /// protectDistancePathStartCtrl Got Focus
        /// </summary>
        private void _protectDistancePathStartCtrl_GotFocus(object sender, EventArgs e)
        {
            //set location of arrow
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._protectDistancePathStartCtrl.Location.Y + this._pathGroup.Location.Y);

            //update the image and text
            _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_ProtectDistancePathStartPic;
            // The arrow row set above is 115 + 203 = 318 for the start distance box.
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_ProtectDistancePathStartDescription");
        }

        /// <summary>
        /// protectDistancePathEndCtrl Got Focus
        /// </summary>
        private void _protectDistancePathEndCtrl_GotFocus(object sender, EventArgs e)
        {
            //set location of arrow
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._protectDistancePathEndCtrl.Location.Y + this._pathGroup.Location.Y);

            //update the image and text
            _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_ProtectDistancePathEndPic;
            // The arrow row is 155 + 203 = 358 for the end distance box.
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_ProtectDistancePathEndDescription");
        }

        /// <summary>
        /// approachDepartStyleCtrl Got Focus
        /// </summary>
        private void _approachDepartStyleCtrl_GotFocus(object sender, EventArgs e)
        {
            //set location of arrow
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._approachDepartStyleCtrl.Location.Y + this._pathGroup.Location.Y);

            //update the image and text
            _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_ApproachDepartStylePic;
            // The arrow row is 73 + 203 = 276; the picture is the same for every style.
            this._descriptionTextCtrl.Text = ResManager.GetString("W_P4_ApproachDepartStyleDescription");
        }
        #endregion

        /// <summary>
        /// Wired up in InitializeComponent, so it also runs when OpenThisPage changes Checked; it
        /// swaps which slider is shown and updates the picture but leaves the text unchanged.
        /// </summary>
        private void _autoCaculateSpinAngleCtrl_CheckedChanged(object sender, EventArgs e)
        {
            // Moves the arrow to the checkbox row, 93 + 7 = 100, because a click can change the
            // check state without first raising GotFocus.
            this._leftArrowCtrl.Location = new Point(this._leftArrowCtrl.Location.X, this._autoCaculateSpinAngleCtrl.Location.Y + this._targetGroup.Location.Y);

            if (_autoCaculateSpinAngleCtrl.Checked)
            {
                _spinAngleLabel.Visible = false;
                _targetSpinAngleCtrl.Visible = false;
                _toolAvailableMachiningAngleLabel.Visible = true;
                _toolAvailableMachiningAngleCtrl.Visible = true;
                if (this._wizardData.ToolAndWobjInfo.ToolType == ToolType.Side)
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_SideToolAutoCalculateSpinAnglePic;
                else
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_FaceToolAutoCalculateSpinAnglePic;
            }
            else
            {
                _spinAngleLabel.Visible = true;
                _targetSpinAngleCtrl.Visible = true;
                _toolAvailableMachiningAngleLabel.Visible = false;
                _toolAvailableMachiningAngleCtrl.Visible = false;
                if (this._wizardData.ToolAndWobjInfo.ToolType == ToolType.Side)
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_SideToolTargetSpinAnglePic;
                else
                    _descriptionPicCtrl.Image = Machining.Properties.WizardImages.W_P4_FaceToolTargetSpinAnglePic;
            }
        }

        private void _approachDepartStyleCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        #region lost focus event handlers
        /// <summary>
        /// protectDistancePathEnd Leave EventHandler
        /// </summary>
        private void _protectDistancePathEndCtrll_LostFocus(object sender, EventArgs e)
        {
            // Parses the raw typed text, so "abc" or an empty box fails with a FormatException,
            // and "12000" parses but exceeds the maximum of 10000.
            try
            {
                //reset the flag, unless it holds a failure of the start box
                if (this._invalidDataControl != this._protectDistancePathStartCtrl) _isDataNumeric = true;

                //check the value
                decimal dTemp = decimal.Parse(this._protectDistancePathEndCtrl.Text);
                // Checks against the control's own bounds, so changing Minimum or Maximum in the
                // designer changes what passes here.
                if (dTemp < this._protectDistancePathEndCtrl.Minimum || dTemp > this._protectDistancePathEndCtrl.Maximum)
                {

                    // Throwing sends range failures into the same catch as parse failures, so both
                    // are handled the same way.
                    throw new Exception("Value out of Range");
                }
            }
            catch (Exception ex)
            {
                string strMsg = ex.Message;
                // Both handlers share this flag; a valid value in one box leaves a failure of the
                // other box in place.
                this._isDataNumeric = false;
                // Records which box ValidatePage should mark with the error icon and focus.
                this._invalidDataControl = this._protectDistancePathEndCtrl;
            }
        }

        /// <summary>
        /// protectDistancePathStart Leave EventHandler
        /// </summary>
        private void _protectDistancePathStartCtrl_LostFocus(object sender, EventArgs e)
        {
            // Same check as the end distance handler, with the same 0 to 10000 bounds taken from
            // the control.
            try
            {
                //reset the flag, unless it holds a failure of the end box
                if (this._invalidDataControl != this._protectDistancePathEndCtrl) _isDataNumeric = true;

                //check the value
                decimal dTemp = decimal.Parse(this._protectDistancePathStartCtrl.Text);
                if (dTemp < this._protectDistancePathStartCtrl.Minimum || dTemp > this._protectDistancePathStartCtrl.Maximum)
                {
                    throw new Exception("Value out of Range");
                }
            }
            catch (Exception ex)
            {
                string strMsg = ex.Message;
                this._isDataNumeric = false;
                // Remembers the start box so that ValidatePage points the user back to it.
                this._invalidDataControl = this._protectDistancePathStartCtrl;
            }
        }

        #endregion

        #region component initialization
        /// <summary>
        /// Standard Windows Forms disposal: disposing is true when called through Dispose() rather
        /// than from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Releases the container and the ErrorProvider it holds.
                components.Dispose();
            }
            // The base UserControl disposes the child controls, including the group boxes and
            // sliders.
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._leftArrowCtrl = new System.Windows.Forms.PictureBox();
            this._descriptionTextCtrl = new System.Windows.Forms.TextBox();
            this._descriptionPicCtrl = new System.Windows.Forms.PictureBox();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._targetGroup = new System.Windows.Forms.GroupBox();
            this._offsetLabel = new System.Windows.Forms.Label();
            this._targetZOffsetCtrl = new System.Windows.Forms.NumericUpDown();
            this._targetXOffsetCtrl = new System.Windows.Forms.NumericUpDown();
            this._targetYOffsetCtrl = new System.Windows.Forms.NumericUpDown();
            this._toolAvailableMachiningAngleCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._toolAvailableMachiningAngleLabel = new System.Windows.Forms.Label();
            this._workAngleLabel = new System.Windows.Forms.Label();
            this._spinAngleLabel = new System.Windows.Forms.Label();
            this._travelAngleLabel = new System.Windows.Forms.Label();
            this._autoCaculateSpinAngleCtrl = new System.Windows.Forms.CheckBox();
            this._targetSpinAngleCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._targetWorkAngleCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._targetTravelAngleCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._pathGroup = new System.Windows.Forms.GroupBox();
            this._endTargetOffsetLabel = new System.Windows.Forms.Label();
            this._approachDepartStyleCtrl = new System.Windows.Forms.ComboBox();
            this._endTargetZOffsetCtrl = new System.Windows.Forms.NumericUpDown();
            this._pathConnectionTypeLabel = new System.Windows.Forms.Label();
            this._endTargetXOffsetCtrl = new System.Windows.Forms.NumericUpDown();
            this._approachDepartStyleLabel = new System.Windows.Forms.Label();
            this._endTargetYOffsetCtrl = new System.Windows.Forms.NumericUpDown();
            this._protectDistancePathStartLabel = new System.Windows.Forms.Label();
            this._protectDistancePathEndCtrl = new System.Windows.Forms.NumericUpDown();
            this._protectDistancePathStartCtrl = new System.Windows.Forms.NumericUpDown();
            this._protectDistancePathEndLabel = new System.Windows.Forms.Label();
            this._pathConnectionTypeCtrl = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this._leftArrowCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._descriptionPicCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this._targetGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._targetZOffsetCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._targetXOffsetCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._targetYOffsetCtrl)).BeginInit();
            this._pathGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._endTargetZOffsetCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._endTargetXOffsetCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._endTargetYOffsetCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._protectDistancePathEndCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._protectDistancePathStartCtrl)).BeginInit();
            this.SuspendLayout();
            // 
            // _leftArrowCtrl
            // 
            this._leftArrowCtrl.BackColor = System.Drawing.Color.Transparent;
            this._leftArrowCtrl.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.WizardImages.W_ArrowLeft;
            this._leftArrowCtrl.Location = new System.Drawing.Point(226, 39);
            this._leftArrowCtrl.Name = "_leftArrowCtrl";
            this._leftArrowCtrl.Size = new System.Drawing.Size(25, 25);
            this._leftArrowCtrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._leftArrowCtrl.TabIndex = 25;
            this._leftArrowCtrl.TabStop = false;
            // 
            // _descriptionTextCtrl
            // 
            this._descriptionTextCtrl.BackColor = System.Drawing.Color.White;
            this._descriptionTextCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._descriptionTextCtrl.Location = new System.Drawing.Point(255, 273);
            this._descriptionTextCtrl.Multiline = true;
            this._descriptionTextCtrl.Name = "_descriptionTextCtrl";
            this._descriptionTextCtrl.ReadOnly = true;
            this._descriptionTextCtrl.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._descriptionTextCtrl.Size = new System.Drawing.Size(412, 155);
            this._descriptionTextCtrl.TabIndex = 2;
            // 
            // _descriptionPicCtrl
            // 
            this._descriptionPicCtrl.BackColor = System.Drawing.Color.White;
            this._descriptionPicCtrl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._descriptionPicCtrl.Location = new System.Drawing.Point(255, 17);
            this._descriptionPicCtrl.Name = "_descriptionPicCtrl";
            this._descriptionPicCtrl.Size = new System.Drawing.Size(412, 250);
            this._descriptionPicCtrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._descriptionPicCtrl.TabIndex = 26;
            this._descriptionPicCtrl.TabStop = false;
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // _targetGroup
            // 
            this._targetGroup.Controls.Add(this._offsetLabel);
            this._targetGroup.Controls.Add(this._targetZOffsetCtrl);
            this._targetGroup.Controls.Add(this._targetXOffsetCtrl);
            this._targetGroup.Controls.Add(this._targetYOffsetCtrl);
            this._targetGroup.Controls.Add(this._toolAvailableMachiningAngleCtrl);
            this._targetGroup.Controls.Add(this._toolAvailableMachiningAngleLabel);
            this._targetGroup.Controls.Add(this._workAngleLabel);
            this._targetGroup.Controls.Add(this._spinAngleLabel);
            this._targetGroup.Controls.Add(this._travelAngleLabel);
            this._targetGroup.Controls.Add(this._autoCaculateSpinAngleCtrl);
            this._targetGroup.Controls.Add(this._targetSpinAngleCtrl);
            this._targetGroup.Controls.Add(this._targetWorkAngleCtrl);
            this._targetGroup.Controls.Add(this._targetTravelAngleCtrl);
            this._targetGroup.Location = new System.Drawing.Point(3, 7);
            this._targetGroup.Name = "_targetGroup";
            this._targetGroup.Size = new System.Drawing.Size(222, 196);
            this._targetGroup.TabIndex = 0;
            this._targetGroup.TabStop = false;
            this._targetGroup.Text = "Target";
            // 
            // _offsetLabel
            // 
            this._offsetLabel.AutoSize = true;
            this._offsetLabel.Location = new System.Drawing.Point(4, 153);
            this._offsetLabel.Name = "_offsetLabel";
            this._offsetLabel.Size = new System.Drawing.Size(35, 13);
            this._offsetLabel.TabIndex = 11;
            this._offsetLabel.Text = "Offset";
            // 
            // _targetZOffsetCtrl
            // 
            this._targetZOffsetCtrl.DecimalPlaces = 2;
            this._targetZOffsetCtrl.Location = new System.Drawing.Point(138, 170);
            this._targetZOffsetCtrl.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this._targetZOffsetCtrl.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this._targetZOffsetCtrl.Name = "_targetZOffsetCtrl";
            this._targetZOffsetCtrl.Size = new System.Drawing.Size(67, 20);
            this._targetZOffsetCtrl.TabIndex = 14;
            // 
            // _targetXOffsetCtrl
            // 
            this._targetXOffsetCtrl.DecimalPlaces = 2;
            this._targetXOffsetCtrl.Location = new System.Drawing.Point(6, 170);
            this._targetXOffsetCtrl.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this._targetXOffsetCtrl.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this._targetXOffsetCtrl.Name = "_targetXOffsetCtrl";
            this._targetXOffsetCtrl.Size = new System.Drawing.Size(67, 20);
            this._targetXOffsetCtrl.TabIndex = 12;
            // 
            // _targetYOffsetCtrl
            // 
            this._targetYOffsetCtrl.DecimalPlaces = 2;
            this._targetYOffsetCtrl.Location = new System.Drawing.Point(72, 170);
            this._targetYOffsetCtrl.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this._targetYOffsetCtrl.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this._targetYOffsetCtrl.Name = "_targetYOffsetCtrl";
            this._targetYOffsetCtrl.Size = new System.Drawing.Size(67, 20);
            this._targetYOffsetCtrl.TabIndex = 13;
            // 
            // _toolAvailableMachiningAngleCtrl
            // 
            this._toolAvailableMachiningAngleCtrl.AllowEdit = true;
            this._toolAvailableMachiningAngleCtrl.BackColor = System.Drawing.Color.Transparent;
            this._toolAvailableMachiningAngleCtrl.FineTune = false;
            this._toolAvailableMachiningAngleCtrl.FineTuneDelta = 1D;
            this._toolAvailableMachiningAngleCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._toolAvailableMachiningAngleCtrl.InnerMaxLimit = 100D;
            this._toolAvailableMachiningAngleCtrl.InnerMinLimit = -100D;
            this._toolAvailableMachiningAngleCtrl.IsExtAxis = false;
            this._toolAvailableMachiningAngleCtrl.LargeDelta = 10D;
            this._toolAvailableMachiningAngleCtrl.Location = new System.Drawing.Point(107, 131);
            this._toolAvailableMachiningAngleCtrl.Name = "_toolAvailableMachiningAngleCtrl";
            this._toolAvailableMachiningAngleCtrl.OuterMaxLimit = 100D;
            this._toolAvailableMachiningAngleCtrl.OuterMinLimit = -100D;
            this._toolAvailableMachiningAngleCtrl.RubberBandMode = false;
            this._toolAvailableMachiningAngleCtrl.ShowButtons = true;
            this._toolAvailableMachiningAngleCtrl.ShowLimits = true;
            this._toolAvailableMachiningAngleCtrl.ShowSliderValue = true;
            this._toolAvailableMachiningAngleCtrl.Size = new System.Drawing.Size(97, 18);
            this._toolAvailableMachiningAngleCtrl.SmallDelta = 1D;
            this._toolAvailableMachiningAngleCtrl.TabIndex = 10;
            this._toolAvailableMachiningAngleCtrl.Text = "sliderEx1";
            this._toolAvailableMachiningAngleCtrl.Value = 0D;
            // 
            // _toolAvailableMachiningAngleLabel
            // 
            this._toolAvailableMachiningAngleLabel.AutoSize = true;
            this._toolAvailableMachiningAngleLabel.Location = new System.Drawing.Point(104, 113);
            this._toolAvailableMachiningAngleLabel.Name = "_toolAvailableMachiningAngleLabel";
            this._toolAvailableMachiningAngleLabel.Size = new System.Drawing.Size(86, 13);
            this._toolAvailableMachiningAngleLabel.TabIndex = 9;
            this._toolAvailableMachiningAngleLabel.Text = "Machining Angle";
            // 
            // _workAngleLabel
            // 
            this._workAngleLabel.AutoSize = true;
            this._workAngleLabel.Location = new System.Drawing.Point(3, 16);
            this._workAngleLabel.Name = "_workAngleLabel";
            this._workAngleLabel.Size = new System.Drawing.Size(121, 13);
            this._workAngleLabel.TabIndex = 2;
            this._workAngleLabel.Text = "Target Work Angle(deg)";
            // 
            // _spinAngleLabel
            // 
            this._spinAngleLabel.AutoSize = true;
            this._spinAngleLabel.Location = new System.Drawing.Point(3, 113);
            this._spinAngleLabel.Name = "_spinAngleLabel";
            this._spinAngleLabel.Size = new System.Drawing.Size(92, 13);
            this._spinAngleLabel.TabIndex = 7;
            this._spinAngleLabel.Text = "Target Spin Angle";
            // 
            // _travelAngleLabel
            // 
            this._travelAngleLabel.AutoSize = true;
            this._travelAngleLabel.Location = new System.Drawing.Point(3, 53);
            this._travelAngleLabel.Name = "_travelAngleLabel";
            this._travelAngleLabel.Size = new System.Drawing.Size(117, 13);
            this._travelAngleLabel.TabIndex = 4;
            this._travelAngleLabel.Text = "Target Push/Drag(deg)";
            // 
            // _autoCaculateSpinAngleCtrl
            // 
            this._autoCaculateSpinAngleCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._autoCaculateSpinAngleCtrl.AutoSize = true;
            this._autoCaculateSpinAngleCtrl.Location = new System.Drawing.Point(6, 93);
            this._autoCaculateSpinAngleCtrl.Name = "_autoCaculateSpinAngleCtrl";
            this._autoCaculateSpinAngleCtrl.Size = new System.Drawing.Size(165, 17);
            this._autoCaculateSpinAngleCtrl.TabIndex = 6;
            this._autoCaculateSpinAngleCtrl.Text = "Auto Caculate Spin Angle      ";
            this._autoCaculateSpinAngleCtrl.CheckedChanged += new System.EventHandler(this._autoCaculateSpinAngleCtrl_CheckedChanged);
            // 
            // _targetSpinAngleCtrl
            // 
            this._targetSpinAngleCtrl.AllowEdit = true;
            this._targetSpinAngleCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._targetSpinAngleCtrl.BackColor = System.Drawing.Color.Transparent;
            this._targetSpinAngleCtrl.FineTune = false;
            this._targetSpinAngleCtrl.FineTuneDelta = 0.1D;
            this._targetSpinAngleCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._targetSpinAngleCtrl.InnerMaxLimit = 100D;
            this._targetSpinAngleCtrl.InnerMinLimit = -100D;
            this._targetSpinAngleCtrl.IsExtAxis = false;
            this._targetSpinAngleCtrl.LargeDelta = 10D;
            this._targetSpinAngleCtrl.Location = new System.Drawing.Point(6, 131);
            this._targetSpinAngleCtrl.Name = "_targetSpinAngleCtrl";
            this._targetSpinAngleCtrl.OuterMaxLimit = 100D;
            this._targetSpinAngleCtrl.OuterMinLimit = -100D;
            this._targetSpinAngleCtrl.RubberBandMode = false;
            this._targetSpinAngleCtrl.ShowButtons = true;
            this._targetSpinAngleCtrl.ShowLimits = true;
            this._targetSpinAngleCtrl.ShowSliderValue = true;
            this._targetSpinAngleCtrl.Size = new System.Drawing.Size(107, 18);
            this._targetSpinAngleCtrl.SmallDelta = 1D;
            this._targetSpinAngleCtrl.TabIndex = 8;
            this._targetSpinAngleCtrl.Value = 0D;
            // 
            // _targetWorkAngleCtrl
            // 
            this._targetWorkAngleCtrl.AllowEdit = true;
            this._targetWorkAngleCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._targetWorkAngleCtrl.BackColor = System.Drawing.Color.Transparent;
            this._targetWorkAngleCtrl.FineTune = false;
            this._targetWorkAngleCtrl.FineTuneDelta = 0.1D;
            this._targetWorkAngleCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._targetWorkAngleCtrl.InnerMaxLimit = 100D;
            this._targetWorkAngleCtrl.InnerMinLimit = -100D;
            this._targetWorkAngleCtrl.IsExtAxis = false;
            this._targetWorkAngleCtrl.LargeDelta = 10D;
            this._targetWorkAngleCtrl.Location = new System.Drawing.Point(6, 33);
            this._targetWorkAngleCtrl.Name = "_targetWorkAngleCtrl";
            this._targetWorkAngleCtrl.OuterMaxLimit = 100D;
            this._targetWorkAngleCtrl.OuterMinLimit = -100D;
            this._targetWorkAngleCtrl.RubberBandMode = false;
            this._targetWorkAngleCtrl.ShowButtons = true;
            this._targetWorkAngleCtrl.ShowLimits = true;
            this._targetWorkAngleCtrl.ShowSliderValue = true;
            this._targetWorkAngleCtrl.Size = new System.Drawing.Size(210, 18);
            this._targetWorkAngleCtrl.SmallDelta = 1D;
            this._targetWorkAngleCtrl.TabIndex = 3;
            this._targetWorkAngleCtrl.Value = 0D;
            // 
            // _targetTravelAngleCtrl
            // 
            this._targetTravelAngleCtrl.AllowEdit = true;
            this._targetTravelAngleCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._targetTravelAngleCtrl.BackColor = System.Drawing.Color.Transparent;
            this._targetTravelAngleCtrl.FineTune = false;
            this._targetTravelAngleCtrl.FineTuneDelta = 0.1D;
            this._targetTravelAngleCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._targetTravelAngleCtrl.InnerMaxLimit = 100D;
            this._targetTravelAngleCtrl.InnerMinLimit = -100D;
            this._targetTravelAngleCtrl.IsExtAxis = false;
            this._targetTravelAngleCtrl.LargeDelta = 10D;
            this._targetTravelAngleCtrl.Location = new System.Drawing.Point(6, 70);
            this._targetTravelAngleCtrl.Name = "_targetTravelAngleCtrl";
            this._targetTravelAngleCtrl.OuterMaxLimit = 100D;
            this._targetTravelAngleCtrl.OuterMinLimit = -100D;
            this._targetTravelAngleCtrl.RubberBandMode = false;
            this._targetTravelAngleCtrl.ShowButtons = true;
            this._targetTravelAngleCtrl.ShowLimits = true;
            this._targetTravelAngleCtrl.ShowSliderValue = true;
            this._targetTravelAngleCtrl.Size = new System.Drawing.Size(210, 18);
            this._targetTravelAngleCtrl.SmallDelta = 1D;
            this._targetTravelAngleCtrl.TabIndex = 5;
            this._targetTravelAngleCtrl.Value = 0D;
            // 
            // _pathGroup
            // 
            this._pathGroup.Controls.Add(this._endTargetOffsetLabel);
            this._pathGroup.Controls.Add(this._approachDepartStyleCtrl);
            this._pathGroup.Controls.Add(this._endTargetZOffsetCtrl);
            this._pathGroup.Controls.Add(this._pathConnectionTypeLabel);
            this._pathGroup.Controls.Add(this._endTargetXOffsetCtrl);
            this._pathGroup.Controls.Add(this._approachDepartStyleLabel);
            this._pathGroup.Controls.Add(this._endTargetYOffsetCtrl);
            this._pathGroup.Controls.Add(this._protectDistancePathStartLabel);
            this._pathGroup.Controls.Add(this._protectDistancePathEndCtrl);
            this._pathGroup.Controls.Add(this._protectDistancePathStartCtrl);
            this._pathGroup.Controls.Add(this._protectDistancePathEndLabel);
            this._pathGroup.Controls.Add(this._pathConnectionTypeCtrl);
            this._pathGroup.Location = new System.Drawing.Point(3, 203);
            this._pathGroup.Name = "_pathGroup";
            this._pathGroup.Size = new System.Drawing.Size(222, 225);
            this._pathGroup.TabIndex = 1;
            this._pathGroup.TabStop = false;
            this._pathGroup.Text = "Path";
            // 
            // _endTargetOffsetLabel
            // 
            this._endTargetOffsetLabel.AutoSize = true;
            this._endTargetOffsetLabel.Location = new System.Drawing.Point(4, 178);
            this._endTargetOffsetLabel.Name = "_endTargetOffsetLabel";
            this._endTargetOffsetLabel.Size = new System.Drawing.Size(91, 13);
            this._endTargetOffsetLabel.TabIndex = 8;
            this._endTargetOffsetLabel.Text = "End Target Offset";
            // 
            // _approachDepartStyleCtrl
            // 
            this._approachDepartStyleCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._approachDepartStyleCtrl.FormattingEnabled = true;
            this._approachDepartStyleCtrl.Location = new System.Drawing.Point(7, 73);
            this._approachDepartStyleCtrl.Name = "_approachDepartStyleCtrl";
            this._approachDepartStyleCtrl.Size = new System.Drawing.Size(197, 21);
            this._approachDepartStyleCtrl.TabIndex = 3;
            // 
            // _endTargetZOffsetCtrl
            // 
            this._endTargetZOffsetCtrl.DecimalPlaces = 2;
            this._endTargetZOffsetCtrl.Location = new System.Drawing.Point(138, 195);
            this._endTargetZOffsetCtrl.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this._endTargetZOffsetCtrl.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this._endTargetZOffsetCtrl.Name = "_endTargetZOffsetCtrl";
            this._endTargetZOffsetCtrl.Size = new System.Drawing.Size(67, 20);
            this._endTargetZOffsetCtrl.TabIndex = 11;
            this._endTargetZOffsetCtrl.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // _pathConnectionTypeLabel
            // 
            this._pathConnectionTypeLabel.AutoSize = true;
            this._pathConnectionTypeLabel.Location = new System.Drawing.Point(3, 14);
            this._pathConnectionTypeLabel.Name = "_pathConnectionTypeLabel";
            this._pathConnectionTypeLabel.Size = new System.Drawing.Size(113, 13);
            this._pathConnectionTypeLabel.TabIndex = 0;
            this._pathConnectionTypeLabel.Text = "Path Connection Type";
            // 
            // _endTargetXOffsetCtrl
            // 
            this._endTargetXOffsetCtrl.DecimalPlaces = 2;
            this._endTargetXOffsetCtrl.Location = new System.Drawing.Point(6, 195);
            this._endTargetXOffsetCtrl.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this._endTargetXOffsetCtrl.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this._endTargetXOffsetCtrl.Name = "_endTargetXOffsetCtrl";
            this._endTargetXOffsetCtrl.Size = new System.Drawing.Size(67, 20);
            this._endTargetXOffsetCtrl.TabIndex = 9;
            this._endTargetXOffsetCtrl.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // _approachDepartStyleLabel
            // 
            this._approachDepartStyleLabel.AutoSize = true;
            this._approachDepartStyleLabel.Location = new System.Drawing.Point(3, 56);
            this._approachDepartStyleLabel.Name = "_approachDepartStyleLabel";
            this._approachDepartStyleLabel.Size = new System.Drawing.Size(114, 13);
            this._approachDepartStyleLabel.TabIndex = 2;
            this._approachDepartStyleLabel.Text = "Approach Depart Style";
            // 
            // _endTargetYOffsetCtrl
            // 
            this._endTargetYOffsetCtrl.DecimalPlaces = 2;
            this._endTargetYOffsetCtrl.Location = new System.Drawing.Point(72, 195);
            this._endTargetYOffsetCtrl.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this._endTargetYOffsetCtrl.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this._endTargetYOffsetCtrl.Name = "_endTargetYOffsetCtrl";
            this._endTargetYOffsetCtrl.Size = new System.Drawing.Size(67, 20);
            this._endTargetYOffsetCtrl.TabIndex = 10;
            // 
            // _protectDistancePathStartLabel
            // 
            this._protectDistancePathStartLabel.AutoSize = true;
            this._protectDistancePathStartLabel.Location = new System.Drawing.Point(3, 98);
            this._protectDistancePathStartLabel.Name = "_protectDistancePathStartLabel";
            this._protectDistancePathStartLabel.Size = new System.Drawing.Size(136, 13);
            this._protectDistancePathStartLabel.TabIndex = 4;
            this._protectDistancePathStartLabel.Text = "Protect Distance Path Start";
            // 
            // _protectDistancePathEndCtrl
            // 
            this._protectDistancePathEndCtrl.DecimalPlaces = 2;
            this._protectDistancePathEndCtrl.Location = new System.Drawing.Point(6, 155);
            this._protectDistancePathEndCtrl.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._protectDistancePathEndCtrl.Name = "_protectDistancePathEndCtrl";
            this._protectDistancePathEndCtrl.Size = new System.Drawing.Size(198, 20);
            this._protectDistancePathEndCtrl.TabIndex = 7;
            // 
            // _protectDistancePathStartCtrl
            // 
            this._protectDistancePathStartCtrl.DecimalPlaces = 2;
            this._protectDistancePathStartCtrl.Location = new System.Drawing.Point(6, 115);
            this._protectDistancePathStartCtrl.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._protectDistancePathStartCtrl.Name = "_protectDistancePathStartCtrl";
            this._protectDistancePathStartCtrl.Size = new System.Drawing.Size(198, 20);
            this._protectDistancePathStartCtrl.TabIndex = 5;
            // 
            // _protectDistancePathEndLabel
            // 
            this._protectDistancePathEndLabel.AutoSize = true;
            this._protectDistancePathEndLabel.Location = new System.Drawing.Point(3, 138);
            this._protectDistancePathEndLabel.Name = "_protectDistancePathEndLabel";
            this._protectDistancePathEndLabel.Size = new System.Drawing.Size(133, 13);
            this._protectDistancePathEndLabel.TabIndex = 6;
            this._protectDistancePathEndLabel.Text = "Protect Distance Path End";
            // 
            // _pathConnectionTypeCtrl
            // 
            this._pathConnectionTypeCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._pathConnectionTypeCtrl.FormattingEnabled = true;
            this._pathConnectionTypeCtrl.Location = new System.Drawing.Point(6, 31);
            this._pathConnectionTypeCtrl.Name = "_pathConnectionTypeCtrl";
            this._pathConnectionTypeCtrl.Size = new System.Drawing.Size(198, 21);
            this._pathConnectionTypeCtrl.TabIndex = 1;
            // 
            // TargetAndPathInfoPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._pathGroup);
            this.Controls.Add(this._targetGroup);
            this.Controls.Add(this._descriptionTextCtrl);
            this.Controls.Add(this._descriptionPicCtrl);
            this.Controls.Add(this._leftArrowCtrl);
            this.Name = "TargetAndPathInfoPage";
            this.Size = new System.Drawing.Size(680, 440);
            ((System.ComponentModel.ISupportInitialize)(this._leftArrowCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._descriptionPicCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this._targetGroup.ResumeLayout(false);
            this._targetGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._targetZOffsetCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._targetXOffsetCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._targetYOffsetCtrl)).EndInit();
            this._pathGroup.ResumeLayout(false);
            this._pathGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._endTargetZOffsetCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._endTargetXOffsetCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._endTargetYOffsetCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._protectDistancePathEndCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._protectDistancePathStartCtrl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

}
