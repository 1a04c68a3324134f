/*
 * Collects machining settings for one wizard step and copies them between the page's controls and
 * the shared WizardData.MachiningInfo object. The wizard host calls OpenThisPage to load the
 * stored values into the controls. It calls ValidatePage to check them, which writes them back
 * only when every check passes, and CloseThisPage, which writes them back without checking. Focus
 * handlers move a pointer arrow beside the focused field and swap the help picture and text.
 * LostFocus handlers record whether the typed numeric text parses within each control's range, and
 * ValidatePage reports the result. The chosen process type decides whether the force-control
 * button is enabled and which parameter dialog it opens.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using static DRAVEVIO.Robotics.RobotStudio.Quantity;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
	/// <summary>
	/// Implements IWizardPage. Lasting state lives in the WizardData passed to the constructor,
	/// while the controls hold only the values being edited.
	/// </summary>
	public class MachiningInfoPage : UserControl, IWizardPage
	{
        Label _maxToleranceLabel;
        /// <summary>
        /// Shared with the rest of the wizard; every read and write of settings goes through its
        /// MachiningInfo.
        /// </summary>
        private WizardData _wizardData;

        private NumericUpDown _maxToleranceCtrl;
        private NumericUpDown _machiningOverlapCtrl;
        private Label _machiningOverlapLabel;
        private Label _machiningProcessTypeLabel;
        private ComboBox _machiningProcessTypeCtrl;
        private Label _maxSpeedOnFaceLabel;
        private PictureBox _leftArrowCtrl;
        private PictureBox _descriptionPicCtrl;
        private TextBox _descriptionTextCtrl;
        /// <summary>
        /// False when the most recent LostFocus check on tolerance, overlap or angle failed;
        /// ValidatePage refuses the page while it is false.
        /// </summary>
        private bool _isDataNumeric;
        /// <summary>
        /// Set every time _isDataNumeric becomes false, so it is never null when ValidatePage reads
        /// it.
        /// </summary>
        private Control _invalidDataControl;
        private NumericUpDown _maxAngleCtrl;
        private Label _maxAngelLabel;
        private ComboBox _maxSpeedOnFaceCtrl;
        private ErrorProvider _errorProvider;
        private Button _FCParamBtn;
        private CheckBox _optimizeSpeedCtrl;
        private GroupBox _optimizeSpeedGroup;
        private Label _minSpeedOnFaceLabel;
        private ComboBox _minSpeedOnFaceCtrl;
        private CheckBox _reverseOptimizedSpeedCtrl;

        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Builds the controls, fills the process-type and speed lists, and points the help area at
		/// the tolerance field; stored values are loaded later by OpenThisPage, not here.
		/// </summary>
		public MachiningInfoPage(WizardData wizardData)
		{
			// Must run first, because every handler registration and label assignment below uses
			// controls it creates.
			InitializeComponent();
            // The GotFocus handlers only update the arrow and the help area; they are registered
            // here rather than in the designer code.
            _maxToleranceCtrl.GotFocus += new EventHandler(_maxToleranceCtrl_GotFocus);
			_machiningOverlapCtrl.GotFocus += new EventHandler(_machiningOverlapCtrl_GotFocus);
			_maxAngleCtrl.GotFocus += new EventHandler(_maxAngleCtrl_GotFocus);
			_machiningProcessTypeCtrl.GotFocus += new EventHandler(_machiningProcessTypeCtrl_GotFocus);
            _optimizeSpeedCtrl.GotFocus += new EventHandler(_optimizeSpeedCtrl_GotFocus);
			_maxSpeedOnFaceCtrl.GotFocus += new EventHandler(_maxSpeedOnFaceCtrl_GotFocus);
			_minSpeedOnFaceCtrl.GotFocus += new EventHandler(_minSpeedOnFaceCtrl_GotFocus);

            _isDataNumeric = true;
            
            // validating entered characters to be numeric
            _maxToleranceCtrl.LostFocus += new EventHandler(_maxToleranceCtrl_LostFocus);
            _machiningOverlapCtrl.LostFocus += new EventHandler(_machiningOverlapCtrl_LostFocus);
            _maxAngleCtrl.LostFocus += new EventHandler(_maxAngleCtrl_LostFocus);

            // Stored before the process-type lookup below, which reads _wizardData.Task.
            _wizardData											= wizardData;

            // Appends the active length unit's display name because tolerance is edited as an
            // active-unit quantity; the angle label gets the active angle unit the same way.
            _maxToleranceLabel.Text = ResManager.GetString("W_P1_MaxToleranceLabel") + 
                " (" + Length.ActiveMeasuringUnit.DisplayName + ")";
            _maxAngelLabel.Text                                 = ResManager.GetString("W_P1_MaxAngelLabel") + 
                " (" + Angle.ActiveMeasuringUnit.DisplayName + ")";
            _machiningOverlapLabel.Text                         = ResManager.GetString("W_P1_MachiningOverlapLabel");
			_machiningProcessTypeLabel.Text						= ResManager.GetString("W_P1_MachiningProcessTypeLabel");
		
            _optimizeSpeedGroup.Text                            = ResManager.GetString("W_P1_OptimizeSpeedGroup");
            _optimizeSpeedCtrl.Text                             = ResManager.GetString("W_P1_OptimizeSpeed");
            _reverseOptimizedSpeedCtrl.Text                     = ResManager.GetString("W_P1_ReverseOptimizedSpeed");
            _maxSpeedOnFaceLabel.Text                           = ResManager.GetString("W_P1_MaxSpeedOnFaceLabel");
			_minSpeedOnFaceLabel.Text							= ResManager.GetString("W_P1_MinSpeedOnFaceLabel");

			_FCParamBtn.Text                                    = ResManager.GetString("W_P1_FCParamBtnLabel");

            // Process-type names come from the task's machining process property types; the combo
            // box text later identifies the chosen entry by name.
            LgTask task                                         = new LgTask(_wizardData.Task);
			ApplicationPropertyCollection appProperties			= task.MachiningProcessPropertiesTypes;
			if (null != appProperties && appProperties.Count>0) 
			{
				for (int i=0; i<appProperties.Count; i++)
				{
					_machiningProcessTypeCtrl.Items.Add(appProperties[i].Name);
				}
			}
			else
			{
				// With no types available the stored property is cleared and the list stays empty,
				// so ValidatePage rejects the page with its must-select error.
				wizardData.MachiningInfo.MachiningApplicationProperty = string.Empty;
				MessageBox.Show(ResManager.GetString("MSG_DLG_NO_MACHINING_TEMP_EXIST"),
					 ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			/************Init speed list for minSpeedOnFace********************************/
			_minSpeedOnFaceCtrl.Items.Clear();
			// Entries are added in ascending order of the number after v; ValidatePage's
			// max-versus-min check compares positions in the lists, not this text.
			_minSpeedOnFaceCtrl.Items.Add("v10"); 
			_minSpeedOnFaceCtrl.Items.Add("v20"); 
			_minSpeedOnFaceCtrl.Items.Add("v30"); 
			_minSpeedOnFaceCtrl.Items.Add("v40"); 
			_minSpeedOnFaceCtrl.Items.Add("v50"); 
			_minSpeedOnFaceCtrl.Items.Add("v60"); 
			_minSpeedOnFaceCtrl.Items.Add("v70"); 
			_minSpeedOnFaceCtrl.Items.Add("v80");
			_minSpeedOnFaceCtrl.Items.Add("v90"); 
			_minSpeedOnFaceCtrl.Items.Add("v100"); 
			_minSpeedOnFaceCtrl.Items.Add("v150"); 
			_minSpeedOnFaceCtrl.Items.Add("v200");
			_minSpeedOnFaceCtrl.Items.Add("v300"); 
			_minSpeedOnFaceCtrl.Items.Add("v400"); 
			_minSpeedOnFaceCtrl.Items.Add("v500"); 
			_minSpeedOnFaceCtrl.Items.Add("v600");
			_minSpeedOnFaceCtrl.Items.Add("v800"); 
			_minSpeedOnFaceCtrl.Items.Add("v1000"); 
			_minSpeedOnFaceCtrl.Items.Add("v1500"); 
			_minSpeedOnFaceCtrl.Items.Add("v2000");
			_minSpeedOnFaceCtrl.Items.Add("v2500"); 
			_minSpeedOnFaceCtrl.Items.Add("v3000"); 
			_minSpeedOnFaceCtrl.Items.Add("v4000"); 
			_minSpeedOnFaceCtrl.Items.Add("v5000");
			_minSpeedOnFaceCtrl.Items.Add("v6000"); 
			_minSpeedOnFaceCtrl.Items.Add("v7000");
			/******************************************************************************/

			/************Init speed list for maxSpeedOnFace********************************/
			_maxSpeedOnFaceCtrl.Items.Clear();
			// Filled the same way as the minimum list, from v20 up to v7000.
			_maxSpeedOnFaceCtrl.Items.Add("v20"); 
			_maxSpeedOnFaceCtrl.Items.Add("v30"); 
			_maxSpeedOnFaceCtrl.Items.Add("v40"); 
			_maxSpeedOnFaceCtrl.Items.Add("v50"); 
			_maxSpeedOnFaceCtrl.Items.Add("v60"); 
			_maxSpeedOnFaceCtrl.Items.Add("v70"); 
			_maxSpeedOnFaceCtrl.Items.Add("v80");
			_maxSpeedOnFaceCtrl.Items.Add("v90"); 
			_maxSpeedOnFaceCtrl.Items.Add("v100"); 
			_maxSpeedOnFaceCtrl.Items.Add("v150"); 
			_maxSpeedOnFaceCtrl.Items.Add("v200");
			_maxSpeedOnFaceCtrl.Items.Add("v300"); 
			_maxSpeedOnFaceCtrl.Items.Add("v400"); 
			_maxSpeedOnFaceCtrl.Items.Add("v500"); 
			_maxSpeedOnFaceCtrl.Items.Add("v600");
			_maxSpeedOnFaceCtrl.Items.Add("v800"); 
			_maxSpeedOnFaceCtrl.Items.Add("v1000"); 
			_maxSpeedOnFaceCtrl.Items.Add("v1500"); 
			_maxSpeedOnFaceCtrl.Items.Add("v2000");
			_maxSpeedOnFaceCtrl.Items.Add("v2500"); 
			_maxSpeedOnFaceCtrl.Items.Add("v3000"); 
			_maxSpeedOnFaceCtrl.Items.Add("v4000"); 
			_maxSpeedOnFaceCtrl.Items.Add("v5000");
			_maxSpeedOnFaceCtrl.Items.Add("v6000"); 
			_maxSpeedOnFaceCtrl.Items.Add("v7000");
			/******************************************************************************/

            _leftArrowCtrl.Location = new Point(_leftArrowCtrl.Location.X, _maxToleranceCtrl.Location.Y);
            // Starts the help area on the tolerance field, matching that field's focus handler.
            _descriptionPicCtrl.Image = WizardImages.W_P1_MaxTolerancePic;
            _descriptionTextCtrl.Text = ResManager.GetString("W_P1_MaxToleranceDescription");
        }

        #region IWizardPage Members

        public string GetPageTitle()
        {
            return ResManager.GetString("W_P1_MachiningInfoPageTitle");
        }

        public string GetHelpDescription()
        {
            return ResManager.GetString("W_P1_MachiningInfoPageHelp");
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, flagging one control in the error
        /// provider. Only a full pass calls WriteToWizardData, so a rejected page leaves the shared
        /// data unchanged except MachiningApplicationProperty, which the selection handler writes
        /// on every change.
        /// </summary>
        public bool ValidatePage()
        {
            // Removes icons left from a previous attempt, so only the current failure is shown.
            _errorProvider.Clear();

            // Tolerance and angle may not both be zero, but one zero is allowed; for example,
            // tolerance 0 with angle 5 passes.
            if (_maxToleranceCtrl.Value == 0 && _maxAngleCtrl.Value == 0)
            {
                _errorProvider.SetError(_maxToleranceCtrl, ResManager.GetString("W_P1_Error_ToleranceAndAngleNotBoth0"));
                return false;
            }

            // Reduces to this: the stored property is empty, or nothing is selected in the list;
            // either case gives the must-select error.
            if (string.Empty == _wizardData.MachiningInfo.MachiningApplicationProperty 
                || (string.Empty != _wizardData.MachiningInfo.MachiningApplicationProperty 
                && _machiningProcessTypeCtrl.SelectedIndex < 0))
            {
                _errorProvider.SetError(_machiningProcessTypeCtrl, 
                    ResManager.GetString("W_P1_Error_MustSelectMachiningProcessType"));
                return false;
            }

            // Runs while the optimize check box is checked; both speed lists then need a
            // selection.
            if (_optimizeSpeedCtrl.Checked)
            {
                if (_maxSpeedOnFaceCtrl.SelectedIndex < 0)
                {
                    _errorProvider.SetError(_maxSpeedOnFaceCtrl,
                        ResManager.GetString("W_P1_Error_MustSelectMachiningMaxSpeed"));
                    return false;
                }
                if (_minSpeedOnFaceCtrl.SelectedIndex < 0)
                {
                    _errorProvider.SetError(_minSpeedOnFaceCtrl,
                        ResManager.GetString("W_P1_Error_MustSelectMachiningMinSpeed"));
                    return false;
                }
                // Compares the selected positions in the two lists, not the speed texts.
                if (_maxSpeedOnFaceCtrl.SelectedIndex < _minSpeedOnFaceCtrl.SelectedIndex)
                {
                    _errorProvider.SetError(_maxSpeedOnFaceCtrl,
                        ResManager.GetString("W_P1_Error_MaxSpeedCanNotLessThanMinSpeed"));
                    return false;
                }
            }

            // Reports the control named by the latest failed LostFocus check and moves focus back
            // to it.
            if (!_isDataNumeric)
            {
                _errorProvider.SetError(_invalidDataControl,
                    ResManager.GetString("W_P4_Error_NumericInputOutOfRange"));
                _invalidDataControl.Focus();
                return false; 
            }
            else
                _isDataNumeric = true;
            
            // Reached only after every check above has passed.
            WriteToWizardData();
            return true;
        }

        /// <summary>
        /// Loads the shared values into the controls. Setting NumericUpDown.Value throws
        /// ArgumentOutOfRangeException outside the control's range, which the designer sets to
        /// 0–1000 for tolerance, 0–360 for angle and 0–99 for overlap.
        /// </summary>
        public bool OpenThisPage()
        {
            _maxToleranceCtrl.Value = (decimal)_wizardData.MachiningInfo.MachiningMaxTolerance_ActiveQuantity;
            _maxAngleCtrl.Value = (decimal)_wizardData.MachiningInfo.MachiningMaxAngle_ActiveQuantity;
            _machiningOverlapCtrl.Value = (decimal)_wizardData.MachiningInfo.MachiningOverlap;

            // On this drop-down list, assigning Text selects the item with that name, which can
            // raise SelectedIndexChanged and refresh the button.
            _machiningProcessTypeCtrl.Text = _wizardData.MachiningInfo.MachiningApplicationProperty;

            // Assigning Checked raises CheckedChanged only when the value changes, so the enable
            // states below are set explicitly to cover an unchanged value.
            _optimizeSpeedCtrl.Checked = _wizardData.MachiningInfo.OptimizeSpeed;
            _maxSpeedOnFaceCtrl.Text = _wizardData.MachiningInfo.MaxSpeedOnFace;
			_minSpeedOnFaceCtrl.Text = _wizardData.MachiningInfo.MinSpeedOnFace;
			_reverseOptimizedSpeedCtrl.Checked = _wizardData.MachiningInfo.ReverseOptimizedSpeed;

            if (_optimizeSpeedCtrl.Checked)
            {
                _maxSpeedOnFaceLabel.Enabled = true;
                _maxSpeedOnFaceCtrl.Enabled = true;
				_minSpeedOnFaceLabel.Enabled = true;
				_minSpeedOnFaceCtrl.Enabled = true;
				_reverseOptimizedSpeedCtrl.Enabled = true;
            }
            else
            {
                _maxSpeedOnFaceLabel.Enabled = false;
                _maxSpeedOnFaceCtrl.Enabled = false;
				_minSpeedOnFaceLabel.Enabled = false;
				_minSpeedOnFaceCtrl.Enabled = false;
				_reverseOptimizedSpeedCtrl.Enabled = false;
            }

			// Called explicitly because assigning the process-type text need not change the
			// selection or raise its event.
			SetFCParamBtnStatus();

            return true;
        }

		/// <summary>
		/// Set the status of the button to edit Force control parameters according to whether selected 
		/// machiningProcessType is processType:Machining or processType:Machining_SpdChg
		/// </summary>
		private void SetFCParamBtnStatus()
		{
			// With an empty list no type can be chosen, so the button stays disabled.
			if (_machiningProcessTypeCtrl.Items.Count > 0)
			{
				LgTask task = new LgTask(_wizardData.Task);
				InstTemplates.ApplicationProperty appProperty = InstTemplates.ApplicationProperty.GetApplicationProperty(
					_wizardData.Task, _machiningProcessTypeCtrl.Text);
				// A name that matches no application property returns null and disables the
				// button; only the Machining and Machining_SpdChg process types enable it,
				// matching the two dialogs _FCParamBtn_Click can open.
				if (appProperty != null 
                    && appProperty.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining)
				{
                    _FCParamBtn.Enabled = true;
				}
                else if (appProperty != null
                    && appProperty.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg)
                {
                    _FCParamBtn.Enabled = true;
                }
				else
				{
					_FCParamBtn.Enabled = false;
				}
			}
			else
			{
				_FCParamBtn.Enabled = false;
			}
		}

        /// <summary>
        /// Writes back without validating, so values left invalid or unselected still reach the
        /// shared data.
        /// </summary>
        public void CloseThisPage()
        {
            WriteToWizardData();
        }

        #endregion

        /// <summary>
        /// Writes the user entered data to the wizard data.
        /// </summary>
        private void WriteToWizardData()
        {
            // Decimal control values are cast to double; tolerance and angle go to the active-unit
            // quantity properties, in the units shown in their labels.
            _wizardData.MachiningInfo.MachiningMaxTolerance_ActiveQuantity = (double)_maxToleranceCtrl.Value;
            _wizardData.MachiningInfo.MachiningMaxAngle_ActiveQuantity = (double)_maxAngleCtrl.Value;
            _wizardData.MachiningInfo.MachiningOverlap = (double)_machiningOverlapCtrl.Value;
            // Process type and both speeds are stored as combo box text, which is empty when
            // nothing is selected.
            _wizardData.MachiningInfo.MachiningApplicationProperty = _machiningProcessTypeCtrl.Text;

            _wizardData.MachiningInfo.OptimizeSpeed = _optimizeSpeedCtrl.Checked;
            _wizardData.MachiningInfo.MaxSpeedOnFace = _maxSpeedOnFaceCtrl.Text;
			_wizardData.MachiningInfo.MinSpeedOnFace = _minSpeedOnFaceCtrl.Text;
			_wizardData.MachiningInfo.ReverseOptimizedSpeed = _reverseOptimizedSpeedCtrl.Checked;
        }

        /// <summary>
        /// Each focus handler lines the arrow up with its control and swaps the help picture and
        /// text for that field.
        /// </summary>
        private void _maxToleranceCtrl_GotFocus(object sender, EventArgs e)
        {
            _leftArrowCtrl.Location = new Point(_leftArrowCtrl.Location.X, _maxToleranceCtrl.Location.Y);
            _descriptionPicCtrl.Image = WizardImages.W_P1_MaxTolerancePic;
            _descriptionTextCtrl.Text = ResManager.GetString("W_P1_MaxToleranceDescription");
        }

        private void _maxAngleCtrl_GotFocus(object sender, EventArgs e)
        {
            _leftArrowCtrl.Location = new Point(_leftArrowCtrl.Location.X, _maxAngleCtrl.Location.Y);
            _descriptionPicCtrl.Image = WizardImages.W_P1_MaxAnglePic;
            _descriptionTextCtrl.Text = ResManager.GetString("W_P1_MaxAngleDescription");
        }

        private void _machiningOverlapCtrl_GotFocus(object sender, EventArgs e)
        {
            _leftArrowCtrl.Location = new Point(_leftArrowCtrl.Location.X, _machiningOverlapCtrl.Location.Y);
            _descriptionPicCtrl.Image = WizardImages.W_P1_MachiningOverLapPic;
            _descriptionTextCtrl.Text = ResManager.GetString("W_P1_MachiningOverLapDescription");
        }

        private void _machiningProcessTypeCtrl_GotFocus(object sender, EventArgs e)
        {
            _leftArrowCtrl.Location = new Point(_leftArrowCtrl.Location.X, _machiningProcessTypeCtrl.Location.Y);
            _descriptionPicCtrl.Image = WizardImages.W_P1_MachiningProcessTypePic;
            _descriptionTextCtrl.Text = ResManager.GetString("W_P1_MachiningProcessTypeDescription");
        }

        private void _maxSpeedOnFaceCtrl_GotFocus(object sender, EventArgs e)
        {
            // Controls inside the group box have locations relative to the group, so the group's Y
            // is added to place the arrow in page coordinates.
            _leftArrowCtrl.Location = new Point(_leftArrowCtrl.Location.X, 
                _maxSpeedOnFaceCtrl.Location.Y + _optimizeSpeedGroup.Location.Y);
            _descriptionPicCtrl.Image = WizardImages.W_P1_MachiningSpeedPic;
            _descriptionTextCtrl.Text = ResManager.GetString("W_P1_MachiningMaxSpeedDescription");
        }

		private void _minSpeedOnFaceCtrl_GotFocus(object sender, EventArgs e)
		{
			_leftArrowCtrl.Location = new Point(_leftArrowCtrl.Location.X, 
				_minSpeedOnFaceCtrl.Location.Y + _optimizeSpeedGroup.Location.Y);
			_descriptionPicCtrl.Image = WizardImages.W_P1_MachiningSpeedPic;
			_descriptionTextCtrl.Text = ResManager.GetString("W_P1_MachiningMinSpeedDescription");
		}

        private void _optimizeSpeedCtrl_GotFocus(object sender, EventArgs e)
        {
            _leftArrowCtrl.Location = new Point(_leftArrowCtrl.Location.X, 
                _optimizeSpeedCtrl.Location.Y + _optimizeSpeedGroup.Location.Y);
            _descriptionPicCtrl.Image = WizardImages.W_P1_OptimizeSpeedPic;
            _descriptionTextCtrl.Text = ResManager.GetString("W_P1_OptimizeSpeedDescription");
        }

		/// <summary>
		/// Looks up the selected process type by name and opens the dialog for its robot process
		/// type; any other type opens nothing.
		/// </summary>
		private void _FCParamBtn_Click(object sender, EventArgs e)
		{
			LgTask task										= new LgTask(_wizardData.Task);
			InstTemplates.ApplicationProperty appProperty	= InstTemplates.ApplicationProperty.GetApplicationProperty(
				_wizardData.Task, _machiningProcessTypeCtrl.Text);

            // No dialog opens unless the property is valid for the task.
            if (appProperty.IsValid(_wizardData.Task))
            {
                if (appProperty.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining)
                {
                    // The dialog receives the FC parameter object held in MachiningInfo and opens
                    // at this page's Right and Top values; ShowDialog blocks until it closes, and
                    // its result is not read.
                    FCParameterForm tmpFCParamForm = new FCParameterForm(_wizardData.MachiningInfo.MachiningFCParameter);
                    tmpFCParamForm.Left = this.Right;
                    tmpFCParamForm.Top = this.Top;
                    tmpFCParamForm.ShowDialog();
                    tmpFCParamForm.Dispose();
                }
                else if (appProperty.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg)
                {
                    // The speed-change dialog also receives the task wrapper built above.
                    SpdChgParameterForm tmpFCSpdChgParamForm 
                        = new SpdChgParameterForm(_wizardData.MachiningInfo.MachiningFCSpdChgParameter, task);
                    tmpFCSpdChgParamForm.Left = this.Right;
                    tmpFCSpdChgParamForm.Top = this.Top;
                    tmpFCSpdChgParamForm.ShowDialog();
                    tmpFCSpdChgParamForm.Dispose();
                }
            }

		}

		/// <summary>
		/// Writes the name straight into shared data, so ValidatePage's empty check sees the
		/// selection before WriteToWizardData runs; then it refreshes the button.
		/// </summary>
		private void _machiningProcessTypeCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			_wizardData.MachiningInfo.MachiningApplicationProperty = _machiningProcessTypeCtrl.Text;
			SetFCParamBtnStatus();
		}

		/// <summary>
		/// Moves the arrow to the check box and enables or disables the speed inputs with it;
		/// values in disabled lists are kept and still written by WriteToWizardData.
		/// </summary>
		private void _optimizeSpeedCtrl_CheckedChanged(object sender, EventArgs e)
		{
			_leftArrowCtrl.Location = new Point(_leftArrowCtrl.Location.X, 
				_optimizeSpeedCtrl.Location.Y + _optimizeSpeedGroup.Location.Y);

			if (_optimizeSpeedCtrl.Checked)
			{
				_maxSpeedOnFaceLabel.Enabled = true;
				_maxSpeedOnFaceCtrl.Enabled = true;
				_minSpeedOnFaceLabel.Enabled = true;
				_minSpeedOnFaceCtrl.Enabled = true;
				_reverseOptimizedSpeedCtrl.Enabled = true;
			}
			else
			{
				_maxSpeedOnFaceLabel.Enabled = false;
				_maxSpeedOnFaceCtrl.Enabled = false;
				_minSpeedOnFaceLabel.Enabled = false;
				_minSpeedOnFaceCtrl.Enabled = false;
				_reverseOptimizedSpeedCtrl.Enabled = false;
			}
		}

        /// <summary>
        /// Checks the raw Text rather than Value, so text typed by hand is tested against the
        /// control's Minimum and Maximum.
        /// </summary>
        private void _maxToleranceCtrl_LostFocus(object sender, EventArgs e)
        {
            try
            {
                // Each handler resets the flag to true first, so the flag reflects only the field
                // that lost focus most recently; for example, a bad tolerance followed by a good
                // angle leaves it true.
                _isDataNumeric = true;
                // decimal.Parse uses the current culture and throws on empty or non-numeric text;
                // that exception and the range exception below land in the same catch.
                decimal tmp = decimal.Parse(_maxToleranceCtrl.Text);
                if (tmp < _maxToleranceCtrl.Minimum || tmp > _maxToleranceCtrl.Maximum)
                    throw new Exception("Value out of Range");
            }
            catch (Exception msg)
            {
                msg.ToString();
                _isDataNumeric = false;
                // Remembered so ValidatePage can flag this field and move focus back to it.
                _invalidDataControl = _maxToleranceCtrl;
            }
        }

        /// <summary>
        /// Same check as for tolerance, made against the overlap control's range.
        /// </summary>
        private void _machiningOverlapCtrl_LostFocus(object sender, EventArgs e)
        {
            try
            {
                _isDataNumeric = true;
                decimal tmp = decimal.Parse(_machiningOverlapCtrl.Text);
                if (tmp < _machiningOverlapCtrl.Minimum || tmp > _machiningOverlapCtrl.Maximum)
                    throw new Exception("Value out of Range");
            }
            catch (Exception msg)
            {
                msg.ToString();
                _isDataNumeric = false;
                _invalidDataControl = _machiningOverlapCtrl;
            }
        }

        /// <summary>
        /// Same check again, made against the angle control's range.
        /// </summary>
        private void _maxAngleCtrl_LostFocus(object sender, EventArgs e)
        {
            try
            {
                _isDataNumeric = true;
                decimal tmp = decimal.Parse(_maxAngleCtrl.Text);
                if (tmp < _maxAngleCtrl.Minimum || tmp > _maxAngleCtrl.Maximum)
                    throw new Exception("Value out of Range");
            }
            catch (Exception msg)
            {
                msg.ToString();
                _isDataNumeric = false;
                _invalidDataControl = _maxAngleCtrl;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The error provider is registered in components, so it is disposed here only on an
            // explicit dispose.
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
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._maxToleranceLabel = new System.Windows.Forms.Label();
            this._maxToleranceCtrl = new System.Windows.Forms.NumericUpDown();
            this._machiningOverlapCtrl = new System.Windows.Forms.NumericUpDown();
            this._machiningOverlapLabel = new System.Windows.Forms.Label();
            this._machiningProcessTypeLabel = new System.Windows.Forms.Label();
            this._machiningProcessTypeCtrl = new System.Windows.Forms.ComboBox();
            this._maxSpeedOnFaceLabel = new System.Windows.Forms.Label();
            this._leftArrowCtrl = new System.Windows.Forms.PictureBox();
            this._descriptionPicCtrl = new System.Windows.Forms.PictureBox();
            this._descriptionTextCtrl = new System.Windows.Forms.TextBox();
            this._maxAngleCtrl = new System.Windows.Forms.NumericUpDown();
            this._maxAngelLabel = new System.Windows.Forms.Label();
            this._maxSpeedOnFaceCtrl = new System.Windows.Forms.ComboBox();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._FCParamBtn = new System.Windows.Forms.Button();
            this._optimizeSpeedCtrl = new System.Windows.Forms.CheckBox();
            this._optimizeSpeedGroup = new System.Windows.Forms.GroupBox();
            this._reverseOptimizedSpeedCtrl = new System.Windows.Forms.CheckBox();
            this._minSpeedOnFaceLabel = new System.Windows.Forms.Label();
            this._minSpeedOnFaceCtrl = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this._maxToleranceCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._machiningOverlapCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._leftArrowCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._descriptionPicCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._maxAngleCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this._optimizeSpeedGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // _maxToleranceLabel
            // 
            this._maxToleranceLabel.AutoSize = true;
            this._maxToleranceLabel.Location = new System.Drawing.Point(3, 10);
            this._maxToleranceLabel.Name = "_maxToleranceLabel";
            this._maxToleranceLabel.Size = new System.Drawing.Size(130, 13);
            this._maxToleranceLabel.TabIndex = 1;
            this._maxToleranceLabel.Text = "Machining Max Tolerance";
            // 
            // _maxToleranceCtrl
            // 
            this._maxToleranceCtrl.DecimalPlaces = 2;
            this._maxToleranceCtrl.Location = new System.Drawing.Point(6, 26);
            this._maxToleranceCtrl.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._maxToleranceCtrl.Name = "_maxToleranceCtrl";
            this._maxToleranceCtrl.Size = new System.Drawing.Size(203, 20);
            this._maxToleranceCtrl.TabIndex = 2;
            this._maxToleranceCtrl.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _machiningOverlapCtrl
            // 
            this._machiningOverlapCtrl.Location = new System.Drawing.Point(6, 122);
            this._machiningOverlapCtrl.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this._machiningOverlapCtrl.Name = "_machiningOverlapCtrl";
            this._machiningOverlapCtrl.Size = new System.Drawing.Size(203, 20);
            this._machiningOverlapCtrl.TabIndex = 6;
            // 
            // _machiningOverlapLabel
            // 
            this._machiningOverlapLabel.AutoSize = true;
            this._machiningOverlapLabel.Location = new System.Drawing.Point(3, 106);
            this._machiningOverlapLabel.Name = "_machiningOverlapLabel";
            this._machiningOverlapLabel.Size = new System.Drawing.Size(113, 13);
            this._machiningOverlapLabel.TabIndex = 5;
            this._machiningOverlapLabel.Text = "Machining Overlap (%)";
            // 
            // _machiningProcessTypeLabel
            // 
            this._machiningProcessTypeLabel.AutoSize = true;
            this._machiningProcessTypeLabel.Location = new System.Drawing.Point(3, 155);
            this._machiningProcessTypeLabel.Name = "_machiningProcessTypeLabel";
            this._machiningProcessTypeLabel.Size = new System.Drawing.Size(124, 13);
            this._machiningProcessTypeLabel.TabIndex = 7;
            this._machiningProcessTypeLabel.Text = "Machining Process Type";
            // 
            // _machiningProcessTypeCtrl
            // 
            this._machiningProcessTypeCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._machiningProcessTypeCtrl.FormattingEnabled = true;
            this._machiningProcessTypeCtrl.Location = new System.Drawing.Point(6, 172);
            this._machiningProcessTypeCtrl.Name = "_machiningProcessTypeCtrl";
            this._machiningProcessTypeCtrl.Size = new System.Drawing.Size(203, 21);
            this._machiningProcessTypeCtrl.TabIndex = 8;
            this._machiningProcessTypeCtrl.SelectedIndexChanged += new System.EventHandler(this._machiningProcessTypeCtrl_SelectedIndexChanged);
            // 
            // _maxSpeedOnFaceLabel
            // 
            this._maxSpeedOnFaceLabel.AutoSize = true;
            this._maxSpeedOnFaceLabel.Location = new System.Drawing.Point(4, 51);
            this._maxSpeedOnFaceLabel.Name = "_maxSpeedOnFaceLabel";
            this._maxSpeedOnFaceLabel.Size = new System.Drawing.Size(105, 13);
            this._maxSpeedOnFaceLabel.TabIndex = 2;
            this._maxSpeedOnFaceLabel.Text = "Max Speed On Face";
            // 
            // _leftArrowCtrl
            // 
            this._leftArrowCtrl.BackColor = System.Drawing.Color.Transparent;
            this._leftArrowCtrl.Image = DRAVEVIO.Robotics.RSPP.Machining.Properties.WizardImages.W_ArrowLeft;
            this._leftArrowCtrl.Location = new System.Drawing.Point(226, 26);
            this._leftArrowCtrl.Name = "_leftArrowCtrl";
            this._leftArrowCtrl.Size = new System.Drawing.Size(25, 25);
            this._leftArrowCtrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._leftArrowCtrl.TabIndex = 13;
            this._leftArrowCtrl.TabStop = false;
            // 
            // _descriptionPicCtrl
            // 
            this._descriptionPicCtrl.BackColor = System.Drawing.Color.White;
            this._descriptionPicCtrl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._descriptionPicCtrl.Location = new System.Drawing.Point(255, 17);
            this._descriptionPicCtrl.Name = "_descriptionPicCtrl";
            this._descriptionPicCtrl.Size = new System.Drawing.Size(412, 250);
            this._descriptionPicCtrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._descriptionPicCtrl.TabIndex = 14;
            this._descriptionPicCtrl.TabStop = false;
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
            this._descriptionTextCtrl.TabIndex = 11;
            // 
            // _maxAngleCtrl
            // 
            this._maxAngleCtrl.Location = new System.Drawing.Point(6, 74);
            this._maxAngleCtrl.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this._maxAngleCtrl.Name = "_maxAngleCtrl";
            this._maxAngleCtrl.Size = new System.Drawing.Size(203, 20);
            this._maxAngleCtrl.TabIndex = 4;
            // 
            // _maxAngelLabel
            // 
            this._maxAngelLabel.AutoSize = true;
            this._maxAngelLabel.Location = new System.Drawing.Point(3, 58);
            this._maxAngelLabel.Name = "_maxAngelLabel";
            this._maxAngelLabel.Size = new System.Drawing.Size(109, 13);
            this._maxAngelLabel.TabIndex = 3;
            this._maxAngelLabel.Text = "Machining Max Angle";
            // 
            // _maxSpeedOnFaceCtrl
            // 
            this._maxSpeedOnFaceCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._maxSpeedOnFaceCtrl.FormattingEnabled = true;
            this._maxSpeedOnFaceCtrl.Location = new System.Drawing.Point(7, 68);
            this._maxSpeedOnFaceCtrl.Name = "_maxSpeedOnFaceCtrl";
            this._maxSpeedOnFaceCtrl.Size = new System.Drawing.Size(160, 21);
            this._maxSpeedOnFaceCtrl.TabIndex = 3;
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // _FCParamBtn
            // 
            this._FCParamBtn.Location = new System.Drawing.Point(6, 199);
            this._FCParamBtn.Name = "_FCParamBtn";
            this._FCParamBtn.Size = new System.Drawing.Size(203, 23);
            this._FCParamBtn.TabIndex = 9;
            this._FCParamBtn.Text = "Set Force Control Parameters";
            this._FCParamBtn.UseVisualStyleBackColor = true;
            this._FCParamBtn.Click += new System.EventHandler(this._FCParamBtn_Click);
            // 
            // _optimizeSpeedCtrl
            // 
            this._optimizeSpeedCtrl.AutoSize = true;
            this._optimizeSpeedCtrl.Location = new System.Drawing.Point(7, 26);
            this._optimizeSpeedCtrl.Name = "_optimizeSpeedCtrl";
            this._optimizeSpeedCtrl.Size = new System.Drawing.Size(101, 17);
            this._optimizeSpeedCtrl.TabIndex = 1;
            this._optimizeSpeedCtrl.Text = "Optimize speed ";
            this._optimizeSpeedCtrl.UseVisualStyleBackColor = true;
            this._optimizeSpeedCtrl.CheckedChanged += new System.EventHandler(this._optimizeSpeedCtrl_CheckedChanged);
            // 
            // _optimizeSpeedGroup
            // 
            this._optimizeSpeedGroup.Controls.Add(this._reverseOptimizedSpeedCtrl);
            this._optimizeSpeedGroup.Controls.Add(this._minSpeedOnFaceLabel);
            this._optimizeSpeedGroup.Controls.Add(this._minSpeedOnFaceCtrl);
            this._optimizeSpeedGroup.Controls.Add(this._optimizeSpeedCtrl);
            this._optimizeSpeedGroup.Controls.Add(this._maxSpeedOnFaceLabel);
            this._optimizeSpeedGroup.Controls.Add(this._maxSpeedOnFaceCtrl);
            this._optimizeSpeedGroup.Location = new System.Drawing.Point(6, 237);
            this._optimizeSpeedGroup.Name = "_optimizeSpeedGroup";
            this._optimizeSpeedGroup.Size = new System.Drawing.Size(200, 191);
            this._optimizeSpeedGroup.TabIndex = 10;
            this._optimizeSpeedGroup.TabStop = false;
            this._optimizeSpeedGroup.Text = "Optimize Speed On surface";
            // 
            // _reverseOptimizedSpeedCtrl
            // 
            this._reverseOptimizedSpeedCtrl.AutoSize = true;
            this._reverseOptimizedSpeedCtrl.Location = new System.Drawing.Point(7, 151);
            this._reverseOptimizedSpeedCtrl.Name = "_reverseOptimizedSpeedCtrl";
            this._reverseOptimizedSpeedCtrl.Size = new System.Drawing.Size(101, 17);
            this._reverseOptimizedSpeedCtrl.TabIndex = 6;
            this._reverseOptimizedSpeedCtrl.Text = "Reverse speed ";
            this._reverseOptimizedSpeedCtrl.UseVisualStyleBackColor = true;
            // 
            // _minSpeedOnFaceLabel
            // 
            this._minSpeedOnFaceLabel.AutoSize = true;
            this._minSpeedOnFaceLabel.Location = new System.Drawing.Point(4, 101);
            this._minSpeedOnFaceLabel.Name = "_minSpeedOnFaceLabel";
            this._minSpeedOnFaceLabel.Size = new System.Drawing.Size(102, 13);
            this._minSpeedOnFaceLabel.TabIndex = 4;
            this._minSpeedOnFaceLabel.Text = "Min Speed On Face";
            // 
            // _minSpeedOnFaceCtrl
            // 
            this._minSpeedOnFaceCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._minSpeedOnFaceCtrl.FormattingEnabled = true;
            this._minSpeedOnFaceCtrl.Location = new System.Drawing.Point(7, 118);
            this._minSpeedOnFaceCtrl.Name = "_minSpeedOnFaceCtrl";
            this._minSpeedOnFaceCtrl.Size = new System.Drawing.Size(160, 21);
            this._minSpeedOnFaceCtrl.TabIndex = 5;
            // 
            // MachiningInfoPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._optimizeSpeedGroup);
            this.Controls.Add(this._FCParamBtn);
            this.Controls.Add(this._maxAngleCtrl);
            this.Controls.Add(this._maxAngelLabel);
            this.Controls.Add(this._descriptionTextCtrl);
            this.Controls.Add(this._descriptionPicCtrl);
            this.Controls.Add(this._leftArrowCtrl);
            this.Controls.Add(this._machiningProcessTypeCtrl);
            this.Controls.Add(this._machiningProcessTypeLabel);
            this.Controls.Add(this._machiningOverlapCtrl);
            this.Controls.Add(this._machiningOverlapLabel);
            this.Controls.Add(this._maxToleranceCtrl);
            this.Controls.Add(this._maxToleranceLabel);
            this.Name = "MachiningInfoPage";
            this.Size = new System.Drawing.Size(680, 440);
            ((System.ComponentModel.ISupportInitialize)(this._maxToleranceCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._machiningOverlapCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._leftArrowCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._descriptionPicCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._maxAngleCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this._optimizeSpeedGroup.ResumeLayout(false);
            this._optimizeSpeedGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
	}
}
