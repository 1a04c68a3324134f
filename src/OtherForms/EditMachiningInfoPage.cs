/*
 * Edits the machining part of a path-generation settings object that this page shares with its
 * parent form. Values are read into numeric boxes, combo boxes and check boxes, and are written
 * back when the parent calls SetValues. The constructor works in a fixed order: it localises the
 * labels, fills the process-type list from the task's machining property types, fills the speed
 * lists, loads the values, defaults any choice that is missing, and only then attaches the
 * value-changed handlers. Almost every user action calls the parent's EnableApplyButton. The
 * parameter button is enabled only for a valid Machining or Machining_SpdChg process type, and it
 * opens the matching modal dialog.
 */
using System;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms
{

    /// <summary>
    /// User control hosted by MachiningProcessParasTmplEditorForm, which supplies the settings
    /// object and collects validation errors.
    /// </summary>
    public class EditMachiningInfoPage : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// nmp supplies the controller and task indices used to find the task, and parentForm must
        /// already hold its _pathGenerationSettings.
        /// </summary>
        public EditMachiningInfoPage( NodeTemplateMachiningPGS nmp, MachiningProcessParasTmplEditorForm parentForm)
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();

            //Add any constructor code after InitializeComponent call
            _parentForm = parentForm;
            // The page edits the parent's settings object itself, not a copy of its own, so
            // anything written here is seen by the parent form.
            _pathGenerationSettings = _parentForm._pathGenerationSettings;

            _nmp = nmp;

            // The tolerance and angle labels show the active unit because the values loaded below
            // are the _ActiveQuantity properties, which are in that unit.
            _maxToleranceLabel.Text = ResManager.GetString("W_P1_MaxToleranceLabel") + " (" + DRAVEVIO.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            _maxAngelLabel.Text = ResManager.GetString("W_P1_MaxAngelLabel") + " (" + DRAVEVIO.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            _machiningOverlapLabel.Text = ResManager.GetString("W_P1_MachiningOverlapLabel");
            _machiningProcessTypeLabel.Text = ResManager.GetString("W_P1_MachiningProcessTypeLabel");
            _optimizeSpeedGroup.Text = ResManager.GetString("W_P1_OptimizeSpeedGroup");
            _optimizeSpeedCtrl.Text = ResManager.GetString("W_P1_OptimizeSpeed");
            _reverseOptimizedSpeedCtrl.Text = ResManager.GetString("W_P1_ReverseOptimizedSpeed");
            _maxSpeedOnFaceLabel.Text = ResManager.GetString("W_P1_MaxSpeedOnFaceLabel");
            _minSpeedOnFaceLabel.Text = ResManager.GetString("W_P1_MinSpeedOnFaceLabel");
            _FCParamBtn.Text = ResManager.GetString("W_P1_FCParamBtnLabel");

            // This requires the active project to be a Station. Otherwise `as` yields null and the
            // next line throws.
            Station stataion = Project.ActiveProject as Station;
            RsTask rstask = stataion.Irc5Controllers[nmp.ControllerIndex].Tasks[nmp.TaskIndex];
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = new DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask(rstask);
            DRAVEVIO.Robotics.RSPP.Machining.InstTemplates.ApplicationPropertyCollection machiningap = lgTask.MachiningProcessPropertiesTypes;
            // With a null collection the combo stays empty. SetFCParamBtnStatus then disables the
            // parameter button because Items.Count is 0.
            if (machiningap != null)
            {
                for (int i = 0; i < machiningap.Count; i++)
                {
                    _machiningApplicationPropertyCtrl.Items.Add(machiningap[i].Name);
                }
            }
            // The minimum list starts at v10 and the maximum list at v20, so the same name sits
            // one index lower in the minimum list. For example, v20 is index 1 here and index 0 in
            // the maximum list.
            _minSpeedOnFaceCtrl.Items.Clear();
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

            _maxSpeedOnFaceCtrl.Items.Clear();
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

            // The speed lists must be filled before this call. Setting Text on a DropDownList
            // combo selects an item only if a matching entry already exists.
            GetValues();

            // If the saved speed name matched no entry, the first entry (v20) is selected and
            // written back so the settings hold a listed name.
            if (_maxSpeedOnFaceCtrl.SelectedIndex < 0)
            {
                _maxSpeedOnFaceCtrl.SelectedIndex = 0;
                _pathGenerationSettings.MachiningInfo.MaxSpeedOnFace = _maxSpeedOnFaceCtrl.Text;
            }
            // Same default for the minimum list, where the first entry is v10.
            if (_minSpeedOnFaceCtrl.SelectedIndex < 0)
            {
                _minSpeedOnFaceCtrl.SelectedIndex = 0;
                _pathGenerationSettings.MachiningInfo.MinSpeedOnFace = _minSpeedOnFaceCtrl.Text;
            }

            // With no matching process type, nothing stays selected and the control's current text
            // is copied into the settings.
            if (_machiningApplicationPropertyCtrl.SelectedIndex < 0)
            {
                _machiningApplicationPropertyCtrl.SelectedIndex = -1;
                _pathGenerationSettings.MachiningInfo.MachiningApplicationProperty = _machiningApplicationPropertyCtrl.Text;
            }
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside the designer limits.
            // These are 0–1000 for tolerance, 0–360 for angle and 0–99 for overlap, so a saved
            // tolerance of 1500 would throw here.
            _maxToleranceCtrl.Value = ((decimal)_pathGenerationSettings.MachiningInfo.MachiningMaxTolerance_ActiveQuantity);
            _maxAngleCtrl.Value = ((decimal)_pathGenerationSettings.MachiningInfo.MachiningMaxAngle_ActiveQuantity);
            _machiningOverlapCtrl.Value = ((decimal)_pathGenerationSettings.MachiningInfo.MachiningOverlap);

            // The handlers are attached only after the values are loaded, so the initial
            // assignments above do not call EnableApplyButton.
            _maxToleranceCtrl.ValueChanged += new EventHandler(_maxToleranceCtrl_ValueChanged);
            _maxAngleCtrl.ValueChanged += new EventHandler(_maxAngleCtrl_ValueChanged);
            _machiningOverlapCtrl.ValueChanged += new EventHandler(_machiningOverlapCtrl_ValueChanged);

            // CheckedChanged fires only when the state changes. When the saved flag is false,
            // which is the check box default, GetValues raises no event, so this block sets the
            // enable state directly.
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
            // Runs last so that it sees the process type chosen or defaulted above.
            SetFCParamBtnStatus();
        }

        /// <summary>
        /// Reports failure only by setting the parent's _errorPage to this page. It never clears
        /// that field and returns nothing.
        /// </summary>
        public void ValidatePage()
        {
            // An empty text means the user cleared a numeric box, even though its Value still
            // holds a number.
            if (_maxToleranceCtrl.Text.Length == 0 || _maxAngleCtrl.Text.Length == 0 ||
                _machiningOverlapCtrl.Text.Length == 0)
            {
                _parentForm._errorPage = this;
            }
            // The speed checks run while the optimize check box is checked; both speed lists then
            // need a selection.
            if (_optimizeSpeedCtrl.Checked)
            {
                if (_maxSpeedOnFaceCtrl.SelectedIndex < 0)
                {
                    _parentForm._errorPage = this;
                }
                if (_minSpeedOnFaceCtrl.SelectedIndex < 0)
                {
                    _parentForm._errorPage = this;
                }
                // The comparison is between list positions, not speed names. Max index 3 (v50)
                // against min index 3 (v40) passes, and max index 0 (v20) against min index 1
                // (v20) sets the error page.
                if (_maxSpeedOnFaceCtrl.SelectedIndex < _minSpeedOnFaceCtrl.SelectedIndex)
                {
                    _parentForm._errorPage = this;
                }
            }
        }

        /// <summary>
        /// Copies the settings into the controls. It is called once from the constructor, and
        /// setting Checked here can raise _optimizeSpeedCtrl_CheckedChanged.
        /// </summary>
        private void GetValues()
        {
            _maxToleranceCtrl.Value = ((decimal)_pathGenerationSettings.MachiningInfo.MachiningMaxTolerance_ActiveQuantity);
            _maxAngleCtrl.Value = ((decimal)_pathGenerationSettings.MachiningInfo.MachiningMaxAngle_ActiveQuantity);
            _machiningOverlapCtrl.Value = ((decimal)_pathGenerationSettings.MachiningInfo.MachiningOverlap);
            _machiningApplicationPropertyCtrl.Text = _pathGenerationSettings.MachiningInfo.MachiningApplicationProperty;
            _optimizeSpeedCtrl.Checked = _pathGenerationSettings.MachiningInfo.OptimizeSpeed;
            _maxSpeedOnFaceCtrl.Text = _pathGenerationSettings.MachiningInfo.MaxSpeedOnFace;
            _minSpeedOnFaceCtrl.Text = _pathGenerationSettings.MachiningInfo.MinSpeedOnFace;
            _reverseOptimizedSpeedCtrl.Checked = _pathGenerationSettings.MachiningInfo.ReverseOptimizedSpeed;
        }

        /// <summary>
        /// Copies every control back into the shared settings. Tolerance, angle, overlap and the
        /// speed options reach the settings only through this call, apart from the constructor
        /// defaults.
        /// </summary>
        public void SetValues()
        {
            // The decimal-to-double casts keep the units shown on the labels, because the
            // _ActiveQuantity setters take the active unit.
            _pathGenerationSettings.MachiningInfo.MachiningMaxTolerance_ActiveQuantity = ((double)_maxToleranceCtrl.Value);
            _pathGenerationSettings.MachiningInfo.MachiningMaxAngle_ActiveQuantity = ((double)_maxAngleCtrl.Value);
            _pathGenerationSettings.MachiningInfo.MachiningOverlap = ((double)_machiningOverlapCtrl.Value);
            _pathGenerationSettings.MachiningInfo.MachiningApplicationProperty = _machiningApplicationPropertyCtrl.Text;
            _pathGenerationSettings.MachiningInfo.OptimizeSpeed = _optimizeSpeedCtrl.Checked;
            _pathGenerationSettings.MachiningInfo.MaxSpeedOnFace = _maxSpeedOnFaceCtrl.Text;
            _pathGenerationSettings.MachiningInfo.MinSpeedOnFace = _minSpeedOnFaceCtrl.Text;
            _pathGenerationSettings.MachiningInfo.ReverseOptimizedSpeed = _reverseOptimizedSpeedCtrl.Checked;
        }

        /// <summary>
        /// Click fires on a mouse click, including the spin arrows, but not on typing. The
        /// ValueChanged handlers cover typed changes.
        /// </summary>
        private void _maxAngleCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _machiningOverlapCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _maxToleranceCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _machiningSpeedOnFaceCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        /// <summary>
        /// Unlike the other fields, the process type goes into the settings straight away. The
        /// button state then follows the new choice.
        /// </summary>
        private void _machiningApplicationPropertyCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            _pathGenerationSettings.MachiningInfo.MachiningApplicationProperty = _machiningApplicationPropertyCtrl.Text;
            SetFCParamBtnStatus();
            _parentForm.EnableApplyButton();
        }

        /// <summary>
        /// Looks up the selected name as an application property of the task. The button is enabled
        /// only if the property exists, is valid for the task, and has process type Machining or
        /// Machining_SpdChg.
        /// </summary>
        private void SetFCParamBtnStatus()
        {
            // An empty list means the task offers no machining property types, so the button stays
            // disabled without a lookup.
            if (_machiningApplicationPropertyCtrl.Items.Count > 0)
            {
                Station stataion = Project.ActiveProject as Station;
                RsTask rstask = stataion.Irc5Controllers[_nmp.ControllerIndex].Tasks[_nmp.TaskIndex];
                DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = new DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask(rstask);
                ApplicationProperty app = ApplicationProperty.GetApplicationProperty(rstask, _machiningApplicationPropertyCtrl.Text);
                if (app != null && app.IsValid(rstask) && app.RobotProcessType == PpRobotProcess.RobotProcessType.Machining)
                {
                    _FCParamBtn.Enabled = true;
                }
                else if (app != null && app.IsValid(rstask) && app.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg)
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

        private void _machiningProcessTypeCtrl_Click(object sender, EventArgs e)
        {

        }

        private void _optimizeSpeedCtrl_Click(object sender, EventArgs e)
        {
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
            _parentForm.EnableApplyButton();
        }

        /// <summary>
        /// Opens a modal dialog chosen by the selected property's process type. ShowDialog blocks
        /// until the dialog closes, and for any other process type nothing opens.
        /// </summary>
        private void _FCParamBtn_Click(object sender, EventArgs e)
        {
            Station stataion = Project.ActiveProject as Station;
            RsTask rstask = stataion.Irc5Controllers[_nmp.ControllerIndex].Tasks[_nmp.TaskIndex];
            DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask lgTask = new DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTask(rstask);
            ApplicationProperty app = ApplicationProperty.GetApplicationProperty(rstask, _machiningApplicationPropertyCtrl.Text);
            if (app.IsValid(rstask) && app.RobotProcessType == PpRobotProcess.RobotProcessType.Machining)
            {
                // The dialog receives the settings' MachiningFCParameter object, and its
                // ControlsClicked event turns on the parent's Apply button.
                DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.FCParameterForm form = new DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.FCParameterForm(_pathGenerationSettings.MachiningInfo.MachiningFCParameter);

                form.BackColor = SystemColors.Control;
                // The dialog is placed at this page's right edge and top, as taken from the page's
                // own Right and Top properties.
                form.Left = this.Right;
                form.Top = this.Top;
                form.ControlsClicked += new DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.FCParameterForm.FCParameterFormClickEventHandler(fCForm_ControlsClicked);
                form.ShowDialog();
                form.Dispose();


            }
            else if (app.IsValid(rstask) && app.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg)
            {
                // The speed-change dialog gets the MachiningFCSpdChgParameter object together with
                // the task wrapper.
                DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.SpdChgParameterForm form = new DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.SpdChgParameterForm(
                    _pathGenerationSettings.MachiningInfo.MachiningFCSpdChgParameter, lgTask);

                form.BackColor = SystemColors.Control;
                form.Left = this.Right;
                form.Top = this.Top;
                form.ControlsClicked += new DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.SpdChgParameterForm.SpdChgParameterFormClickEventHandler(spdChgForm_ControlsClicked);
                form.ShowDialog();
                form.Dispose();
            }
        }
        /// <summary>
        /// Raised by the speed-change dialog whenever its controls are clicked.
        /// </summary>
        private void spdChgForm_ControlsClicked(Object r, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        /// <summary>
        /// Raised by the force-control dialog whenever its controls are clicked.
        /// </summary>
        private void fCForm_ControlsClicked(Object r, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        /// <summary>
        /// Attached in the constructor after loading, so only later edits, including typed ones,
        /// call this.
        /// </summary>
        private void _maxToleranceCtrl_ValueChanged(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _maxAngleCtrl_ValueChanged(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _machiningOverlapCtrl_ValueChanged(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        /// <summary>
        /// Keeps the speed controls enabled only while the box is ticked. This also runs when
        /// GetValues sets Checked, which is why it does not touch the Apply button.
        /// </summary>
        private void _optimizeSpeedCtrl_CheckedChanged(object sender, EventArgs e)
        {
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
        /// Any click on the speed lists counts as a change, even if the selection stays the same.
        /// </summary>
        private void _maxSpeedOnFaceCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _minSpeedOnFaceCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }



        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Windows Forms designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>


        private System.Windows.Forms.NumericUpDown _maxToleranceCtrl;
        private System.Windows.Forms.Label _maxToleranceLabel;
        /// <summary>
        /// The same instance as _parentForm._pathGenerationSettings, assigned in the constructor.
        /// </summary>
        private DRAVEVIO.Robotics.RSPP.Machining.PathGeneration.PathGenerationSettings _pathGenerationSettings;
        private System.Windows.Forms.NumericUpDown _maxAngleCtrl;
        private System.Windows.Forms.Label _maxAngelLabel;
        private System.Windows.Forms.NumericUpDown _machiningOverlapCtrl;
        private System.Windows.Forms.Label _machiningOverlapLabel;

        private System.Windows.Forms.Label _machiningProcessTypeLabel;

        private System.Windows.Forms.ComboBox _machiningApplicationPropertyCtrl;
        private System.Windows.Forms.Button _FCParamBtn;
        private System.Windows.Forms.Label _minSpeedOnFaceLabel;
        private System.Windows.Forms.ComboBox _minSpeedOnFaceCtrl;
        private System.Windows.Forms.Label _maxSpeedOnFaceLabel;
        private System.Windows.Forms.CheckBox _optimizeSpeedCtrl;
        private System.Windows.Forms.GroupBox _optimizeSpeedGroup;
        private System.Windows.Forms.ComboBox _maxSpeedOnFaceCtrl;
        private System.Windows.Forms.CheckBox _reverseOptimizedSpeedCtrl;
        /// <summary>
        /// Receives EnableApplyButton calls and the _errorPage set by ValidatePage.
        /// </summary>
        private MachiningProcessParasTmplEditorForm _parentForm;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the controller and task indices used each time the task is looked up.
        /// </summary>
        NodeTemplateMachiningPGS _nmp;
        /// <summary>
        /// Creates the controls and sets their limits. Tolerance and angle use two decimals,
        /// overlap uses one decimal with step 0.1, and the speed lists are drop-down-only so their
        /// text must be a listed entry.
        /// </summary>
        private void InitializeComponent()
        {
            this._maxToleranceCtrl = new System.Windows.Forms.NumericUpDown();
            this._maxToleranceLabel = new System.Windows.Forms.Label();
            this._maxAngleCtrl = new System.Windows.Forms.NumericUpDown();
            this._maxAngelLabel = new System.Windows.Forms.Label();
            this._machiningOverlapCtrl = new System.Windows.Forms.NumericUpDown();
            this._machiningOverlapLabel = new System.Windows.Forms.Label();
            this._machiningProcessTypeLabel = new System.Windows.Forms.Label();
            this._machiningApplicationPropertyCtrl = new System.Windows.Forms.ComboBox();
            this._FCParamBtn = new System.Windows.Forms.Button();
            this._minSpeedOnFaceLabel = new System.Windows.Forms.Label();
            this._minSpeedOnFaceCtrl = new System.Windows.Forms.ComboBox();
            this._maxSpeedOnFaceLabel = new System.Windows.Forms.Label();
            this._optimizeSpeedCtrl = new System.Windows.Forms.CheckBox();
            this._optimizeSpeedGroup = new System.Windows.Forms.GroupBox();
            this._reverseOptimizedSpeedCtrl = new System.Windows.Forms.CheckBox();
            this._maxSpeedOnFaceCtrl = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this._maxToleranceCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._maxAngleCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._machiningOverlapCtrl)).BeginInit();
            this._optimizeSpeedGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // _maxToleranceCtrl
            // 
            this._maxToleranceCtrl.DecimalPlaces = 2;
            this._maxToleranceCtrl.Location = new System.Drawing.Point(34, 40);
            this._maxToleranceCtrl.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._maxToleranceCtrl.Name = "_maxToleranceCtrl";
            this._maxToleranceCtrl.Size = new System.Drawing.Size(203, 20);
            this._maxToleranceCtrl.TabIndex = 1;
            this._maxToleranceCtrl.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._maxToleranceCtrl.Click += new System.EventHandler(this._maxToleranceCtrl_Click);
            // 
            // _maxToleranceLabel
            // 
            this._maxToleranceLabel.AutoSize = true;
            this._maxToleranceLabel.Location = new System.Drawing.Point(34, 22);
            this._maxToleranceLabel.Name = "_maxToleranceLabel";
            this._maxToleranceLabel.Size = new System.Drawing.Size(130, 13);
            this._maxToleranceLabel.TabIndex = 0;
            this._maxToleranceLabel.Text = "Machining Max Tolerance";
            // 
            // _maxAngleCtrl
            // 
            this._maxAngleCtrl.DecimalPlaces = 2;
            this._maxAngleCtrl.Location = new System.Drawing.Point(34, 84);
            this._maxAngleCtrl.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this._maxAngleCtrl.Name = "_maxAngleCtrl";
            this._maxAngleCtrl.Size = new System.Drawing.Size(203, 20);
            this._maxAngleCtrl.TabIndex = 3;
            this._maxAngleCtrl.Click += new System.EventHandler(this._maxAngleCtrl_Click);
            // 
            // _maxAngelLabel
            // 
            this._maxAngelLabel.AutoSize = true;
            this._maxAngelLabel.Location = new System.Drawing.Point(34, 67);
            this._maxAngelLabel.Name = "_maxAngelLabel";
            this._maxAngelLabel.Size = new System.Drawing.Size(109, 13);
            this._maxAngelLabel.TabIndex = 2;
            this._maxAngelLabel.Text = "Machining Max Angle";
            // 
            // _machiningOverlapCtrl
            // 
            this._machiningOverlapCtrl.DecimalPlaces = 1;
            this._machiningOverlapCtrl.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this._machiningOverlapCtrl.Location = new System.Drawing.Point(34, 127);
            this._machiningOverlapCtrl.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this._machiningOverlapCtrl.Name = "_machiningOverlapCtrl";
            this._machiningOverlapCtrl.Size = new System.Drawing.Size(203, 20);
            this._machiningOverlapCtrl.TabIndex = 5;
            this._machiningOverlapCtrl.Click += new System.EventHandler(this._machiningOverlapCtrl_Click);
            // 
            // _machiningOverlapLabel
            // 
            this._machiningOverlapLabel.AutoSize = true;
            this._machiningOverlapLabel.Location = new System.Drawing.Point(34, 110);
            this._machiningOverlapLabel.Name = "_machiningOverlapLabel";
            this._machiningOverlapLabel.Size = new System.Drawing.Size(110, 13);
            this._machiningOverlapLabel.TabIndex = 4;
            this._machiningOverlapLabel.Text = "Machining Overlap(%)";
            // 
            // _machiningProcessTypeLabel
            // 
            this._machiningProcessTypeLabel.AutoSize = true;
            this._machiningProcessTypeLabel.Location = new System.Drawing.Point(34, 149);
            this._machiningProcessTypeLabel.Name = "_machiningProcessTypeLabel";
            this._machiningProcessTypeLabel.Size = new System.Drawing.Size(124, 13);
            this._machiningProcessTypeLabel.TabIndex = 6;
            this._machiningProcessTypeLabel.Text = "Machining Process Type";
            // 
            // _machiningApplicationPropertyCtrl
            // 
            this._machiningApplicationPropertyCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._machiningApplicationPropertyCtrl.FormattingEnabled = true;
            this._machiningApplicationPropertyCtrl.Location = new System.Drawing.Point(34, 166);
            this._machiningApplicationPropertyCtrl.Name = "_machiningApplicationPropertyCtrl";
            this._machiningApplicationPropertyCtrl.Size = new System.Drawing.Size(200, 21);
            this._machiningApplicationPropertyCtrl.TabIndex = 7;
            this._machiningApplicationPropertyCtrl.SelectedIndexChanged += new System.EventHandler(this._machiningApplicationPropertyCtrl_SelectedIndexChanged);
            this._machiningApplicationPropertyCtrl.Click += new System.EventHandler(this._machiningProcessTypeCtrl_Click);
            // 
            // _FCParamBtn
            // 
            this._FCParamBtn.Location = new System.Drawing.Point(34, 189);
            this._FCParamBtn.Name = "_FCParamBtn";
            this._FCParamBtn.Size = new System.Drawing.Size(200, 23);
            this._FCParamBtn.TabIndex = 8;
            this._FCParamBtn.Text = "Set Force Control Parameters";
            this._FCParamBtn.UseVisualStyleBackColor = true;
            this._FCParamBtn.Click += new System.EventHandler(this._FCParamBtn_Click);
            // 
            // _minSpeedOnFaceLabel
            // 
            this._minSpeedOnFaceLabel.AutoSize = true;
            this._minSpeedOnFaceLabel.Location = new System.Drawing.Point(4, 101);
            this._minSpeedOnFaceLabel.Name = "_minSpeedOnFaceLabel";
            this._minSpeedOnFaceLabel.Size = new System.Drawing.Size(102, 13);
            this._minSpeedOnFaceLabel.TabIndex = 3;
            this._minSpeedOnFaceLabel.Text = "Min Speed On Face";
            // 
            // _minSpeedOnFaceCtrl
            // 
            this._minSpeedOnFaceCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._minSpeedOnFaceCtrl.FormattingEnabled = true;
            this._minSpeedOnFaceCtrl.Location = new System.Drawing.Point(7, 118);
            this._minSpeedOnFaceCtrl.Name = "_minSpeedOnFaceCtrl";
            this._minSpeedOnFaceCtrl.Size = new System.Drawing.Size(187, 21);
            this._minSpeedOnFaceCtrl.TabIndex = 4;
            this._minSpeedOnFaceCtrl.Click += new System.EventHandler(this._minSpeedOnFaceCtrl_Click);
            // 
            // _maxSpeedOnFaceLabel
            // 
            this._maxSpeedOnFaceLabel.AutoSize = true;
            this._maxSpeedOnFaceLabel.Location = new System.Drawing.Point(4, 51);
            this._maxSpeedOnFaceLabel.Name = "_maxSpeedOnFaceLabel";
            this._maxSpeedOnFaceLabel.Size = new System.Drawing.Size(105, 13);
            this._maxSpeedOnFaceLabel.TabIndex = 1;
            this._maxSpeedOnFaceLabel.Text = "Max Speed On Face";
            // 
            // _optimizeSpeedCtrl
            // 
            this._optimizeSpeedCtrl.AutoSize = true;
            this._optimizeSpeedCtrl.Location = new System.Drawing.Point(7, 20);
            this._optimizeSpeedCtrl.Name = "_optimizeSpeedCtrl";
            this._optimizeSpeedCtrl.Size = new System.Drawing.Size(101, 17);
            this._optimizeSpeedCtrl.TabIndex = 0;
            this._optimizeSpeedCtrl.Text = "Optimize speed ";
            this._optimizeSpeedCtrl.UseVisualStyleBackColor = true;
            this._optimizeSpeedCtrl.CheckedChanged += new System.EventHandler(this._optimizeSpeedCtrl_CheckedChanged);
            this._optimizeSpeedCtrl.Click += new System.EventHandler(this._optimizeSpeedCtrl_Click);
            // 
            // _optimizeSpeedGroup
            // 
            this._optimizeSpeedGroup.Controls.Add(this._reverseOptimizedSpeedCtrl);
            this._optimizeSpeedGroup.Controls.Add(this._minSpeedOnFaceLabel);
            this._optimizeSpeedGroup.Controls.Add(this._minSpeedOnFaceCtrl);
            this._optimizeSpeedGroup.Controls.Add(this._optimizeSpeedCtrl);
            this._optimizeSpeedGroup.Controls.Add(this._maxSpeedOnFaceLabel);
            this._optimizeSpeedGroup.Controls.Add(this._maxSpeedOnFaceCtrl);
            this._optimizeSpeedGroup.Location = new System.Drawing.Point(34, 218);
            this._optimizeSpeedGroup.Name = "_optimizeSpeedGroup";
            this._optimizeSpeedGroup.Size = new System.Drawing.Size(200, 196);
            this._optimizeSpeedGroup.TabIndex = 9;
            this._optimizeSpeedGroup.TabStop = false;
            this._optimizeSpeedGroup.Text = "Optimize Speed On surface";
            // 
            // _reverseOptimizedSpeedCtrl
            // 
            this._reverseOptimizedSpeedCtrl.AutoSize = true;
            this._reverseOptimizedSpeedCtrl.Location = new System.Drawing.Point(7, 151);
            this._reverseOptimizedSpeedCtrl.Name = "_reverseSpeedCtrl";
            this._reverseOptimizedSpeedCtrl.Size = new System.Drawing.Size(101, 17);
            this._reverseOptimizedSpeedCtrl.TabIndex = 5;
            this._reverseOptimizedSpeedCtrl.Text = "Reverse speed ";
            this._reverseOptimizedSpeedCtrl.UseVisualStyleBackColor = true;
            // 
            // _maxSpeedOnFaceCtrl
            // 
            this._maxSpeedOnFaceCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._maxSpeedOnFaceCtrl.FormattingEnabled = true;
            this._maxSpeedOnFaceCtrl.Location = new System.Drawing.Point(7, 68);
            this._maxSpeedOnFaceCtrl.Name = "_maxSpeedOnFaceCtrl";
            this._maxSpeedOnFaceCtrl.Size = new System.Drawing.Size(187, 21);
            this._maxSpeedOnFaceCtrl.TabIndex = 2;
            this._maxSpeedOnFaceCtrl.Click += new System.EventHandler(this._maxSpeedOnFaceCtrl_Click);
            // 
            // EditMachiningInfoPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._optimizeSpeedGroup);
            this.Controls.Add(this._FCParamBtn);
            this.Controls.Add(this._machiningApplicationPropertyCtrl);
            this.Controls.Add(this._machiningProcessTypeLabel);
            this.Controls.Add(this._machiningOverlapLabel);
            this.Controls.Add(this._machiningOverlapCtrl);
            this.Controls.Add(this._maxAngelLabel);
            this.Controls.Add(this._maxAngleCtrl);
            this.Controls.Add(this._maxToleranceLabel);
            this.Controls.Add(this._maxToleranceCtrl);
            this.Name = "EditMachiningInfoPage";
            this.Size = new System.Drawing.Size(638, 440);
            ((System.ComponentModel.ISupportInitialize)(this._maxToleranceCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._maxAngleCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._machiningOverlapCtrl)).EndInit();
            this._optimizeSpeedGroup.ResumeLayout(false);
            this._optimizeSpeedGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
