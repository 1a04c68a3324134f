/*
 * Lets the user pick a station controller, one of its tasks and a path generation settings
 * template, name the solution and set corner target optimisation, then checks these choices and
 * copies them into the shared WizardData. The constructor fills three combo boxes in a cascade:
 * controllers from the active station, tasks of the chosen controller, then templates for that
 * task. Event handlers keep the cascade in step when a choice changes and ask before switching
 * template. The wizard calls OpenThisPage to load stored values into the controls, and
 * ValidatePage or CloseThisPage to write them back.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;


namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
	/// <summary>
	/// Wizard page bound to one WizardData instance; every read and write of the user's choices
	/// goes through that object.
	/// </summary>
	public class MachiningSolutionPage : UserControl, IWizardPage
    {
        #region Fields
        /// <summary>
        /// Index of the last template the user accepted, used to tell a real change from a repeat
        /// and to restore the choice after Cancel. It is static, so it outlives this page and
        /// carries the choice into the next page built with newInstance false.
        /// </summary>
        private static int _selectPGSTempCtrlSelectedIndexPre = 0;
        // first page
        private System.Windows.Forms.Label _selectPGSTempLabel;
        private System.Windows.Forms.ComboBox _selectPGSTempCtrl;
        private System.Windows.Forms.PictureBox _descriptionPicCtrl;
        private System.Windows.Forms.Label _selectControllerLabel;
        private System.Windows.Forms.ComboBox _selectControllerCtrl;
        private System.Windows.Forms.Label _selectTaskLabel;
        private System.Windows.Forms.ComboBox _selectTaskCtrl;
        private System.Windows.Forms.Label _solutionNameLabel;
        private System.Windows.Forms.TextBox _solutionNameCtrl;

        private ErrorProvider _errorProvider;
        /// <summary>
        /// Index 0 of the template list always holds this entry, so the user can return to the
        /// settings the wizard started with.
        /// </summary>
        private DRAVEVIO.Robotics.RSPP.Machining.PathGeneration.PathGenerationSettings _originalPGSTemplate;
        private WizardData _wizardData;

        private System.ComponentModel.IContainer components;
        private CheckBox _solutionAsLearningCtrl;
        private CheckBox _cbOptimizeCornerTargets;
        #endregion

        #region Constructors

        public MachiningSolutionPage(WizardData wizardData, bool newInstance)
        {
            // required for Win Form Designer support
            InitializeComponent();

            _wizardData = wizardData;

            // backup the original PGSTemplate , so that when user switch different PGSTemplate
            // needn't create the instance again
            _originalPGSTemplate = PathGenerationSettings.FromString(_wizardData.PathGenerationSettings.ToString());
            // The entry shows in the list under the resource text for the default template,
            // whatever name the incoming settings had.
            _originalPGSTemplate.Name = ResManager.GetString("W_PN1_DefaultPGS");

            // A fresh wizard starts on the default template; a reopened page keeps the remembered
            // index.
            if (newInstance)
                _selectPGSTempCtrlSelectedIndexPre = 0;

            // A stored controller or task index outside the current lists jumps to the catch
            // block, which rebuilds everything from controller 0 and task 0.
            try
            {
                Station station = (Station)Project.ActiveProject;
                // Controllers are listed in station order, so a combo index is also the index into
                // Irc5Controllers.
                foreach (RsIrc5Controller irc5Controller in station.Irc5Controllers)
                    _selectControllerCtrl.Items.Add(irc5Controller.ToString());
                if (_wizardData.ControllerIndex < 0 || _wizardData.ControllerIndex >= _selectControllerCtrl.Items.Count)
                    throw new Exception();
                _selectControllerCtrl.SelectedIndex = _wizardData.ControllerIndex;

                RsIrc5Controller controller = station.Irc5Controllers[_wizardData.ControllerIndex];
                // Tasks are listed in controller order, so a combo index is also the index into
                // Tasks.
                foreach (RsTask task in controller.Tasks)
                    _selectTaskCtrl.Items.Add(task.Name);
                if (_wizardData.TaskIndex < 0 || _wizardData.TaskIndex >= _selectTaskCtrl.Items.Count)
                    throw new Exception();
                _selectTaskCtrl.SelectedIndex = _wizardData.TaskIndex;

                LgTask lgTask = new LgTask(controller.Tasks[_wizardData.TaskIndex]);

                PathGenerationSettingsCollection pgsTempsInTask = lgTask.PathGenerationSettingsTemplates;
                _selectPGSTempCtrl.SuspendLayout();
                _selectPGSTempCtrl.Items.Clear();
                // List order is fixed: default entry, then templates stored in the task, then the
                // temporary ones held by the browser; a remembered index points into this order.
                _selectPGSTempCtrl.Items.Add(new PGSItemInfo(_originalPGSTemplate));
                if (pgsTempsInTask != null)
                {
                    foreach (PathGenerationSettings pgs in pgsTempsInTask.PathGenerationSettingsList)
                        _selectPGSTempCtrl.Items.Add(new PGSItemInfo(pgs));
                }
                // The browser tool window's first child control is cast to PpBrowser to get the
                // temporary templates for this controller and task.
                PpBrowser ppBrowser = (MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser);
                PathGenerationSettingsCollection tempPGSTempsInVirtualProject =
                    ppBrowser.DuplicateTempPathGenerationSettings(lgTask.ControllerIndex, lgTask.TaskIndex);
                foreach (PathGenerationSettings pgsTemplate in tempPGSTempsInVirtualProject.PathGenerationSettingsList)
                    _selectPGSTempCtrl.Items.Add(new PGSItemInfo(pgsTemplate));
                _selectPGSTempCtrl.SelectedIndex = _selectPGSTempCtrlSelectedIndexPre;

                _selectPGSTempCtrl.ResumeLayout();
            }
            catch (Exception)
            {
                // Falls back to the first controller and task and clears the remembered template
                // name before repeating the same fill.
                _wizardData.ControllerIndex = 0;
                _wizardData.TaskIndex = 0;
                _wizardData.SelectedPGSTemplateName = String.Empty;

                Station station = (Station)Project.ActiveProject;
                _selectControllerCtrl.Items.Clear();
                foreach (RsIrc5Controller controller in station.Irc5Controllers)
                    _selectControllerCtrl.Items.Add(controller.ToString());
                _selectControllerCtrl.SelectedIndex = _wizardData.ControllerIndex;

                RsIrc5Controller selectedController = station.Irc5Controllers[_wizardData.ControllerIndex];
                _selectTaskCtrl.Items.Clear();
                foreach (RsTask task in selectedController.Tasks)
                    _selectTaskCtrl.Items.Add(task.Name);
                _selectTaskCtrl.SelectedIndex = _wizardData.TaskIndex;

                LgTask lgTask = new LgTask(selectedController.Tasks[_wizardData.TaskIndex]);

                PathGenerationSettingsCollection pgsTempsInTask = lgTask.PathGenerationSettingsTemplates;
                _selectPGSTempCtrl.SuspendLayout();
                _selectPGSTempCtrl.Items.Clear();
                _selectPGSTempCtrl.Items.Add(new PGSItemInfo(_originalPGSTemplate));
                if (pgsTempsInTask != null)
                {
                    foreach (PathGenerationSettings pgs in pgsTempsInTask.PathGenerationSettingsList)
                        _selectPGSTempCtrl.Items.Add(new PGSItemInfo(pgs));
                }
                PpBrowser ppBrowser = (MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser);
                PathGenerationSettingsCollection tempPGSTempsInVirtualProject =
                    ppBrowser.DuplicateTempPathGenerationSettings(lgTask.ControllerIndex, lgTask.TaskIndex);
                foreach (PathGenerationSettings pgsTemplate in tempPGSTempsInVirtualProject.PathGenerationSettingsList)
                    _selectPGSTempCtrl.Items.Add(new PGSItemInfo(pgsTemplate));
                _selectPGSTempCtrl.SelectedIndex = 0;
                _selectPGSTempCtrl.ResumeLayout();
            }
            // Stores the index the combo actually took, so the first handler call compares against
            // it.
            _selectPGSTempCtrlSelectedIndexPre = _selectPGSTempCtrl.SelectedIndex;

            // Attached only now, so setting SelectedIndex during the fill above neither rebuilds
            // lists nor shows the change prompt.
            _selectPGSTempCtrl.SelectedIndexChanged += new EventHandler(_selectPGSTempCtrl_SelectedIndexChanged);
            _selectControllerCtrl.SelectedIndexChanged += new EventHandler(_selectControllerCtrl_SelectedIndexChanged);
            _selectTaskCtrl.SelectedIndexChanged += new EventHandler(_selectTaskCtrl_SelectedIndexChanged);
            _solutionAsLearningCtrl.CheckedChanged += new EventHandler(_solutionAsLearningCtrl_CheckedChanged);
            // Label texts come from resources and replace the designer defaults.
            _selectControllerLabel.Text = ResManager.GetString("W_PN1_SelectController");
            _selectTaskLabel.Text = ResManager.GetString("W_PN1_SelectTask");
            _solutionNameLabel.Text = ResManager.GetString("W_PN1_SolutionName");
            _selectPGSTempLabel.Text = ResManager.GetString("W_PN1_SelectPGSTemplate");
            _descriptionPicCtrl.Image = WizardImages.W_P0_MachiningPic;
        }
        #endregion

        #region IWizardPage Implement
        public string GetPageTitle()
        {
            return ResManager.GetString("W_PN1_MachiningSolutionPageTitle");
        }

        public string GetHelpDescription()
        {
            return ResManager.GetString("W_PN1_MachiningSolutionPageHelp");
        }

        /// <summary>
        /// Checks controller, task, name and template in that order, marks the first bad control
        /// with the error provider and returns false; the values reach the wizard data only when
        /// every check passes. Example: with 2 controllers, indexes 0 and 1 pass, while -1 (nothing
        /// chosen) fails the first check.
        /// </summary>
        public bool ValidatePage()
        {
            // Removes marks from an earlier attempt so only the current failure shows.
            _errorProvider.Clear();
            Station station = (Station)Project.ActiveProject;
            // Bounds come from the live station counts, not from the combo item counts.
            if (_selectControllerCtrl.SelectedIndex < 0 ||
                _selectControllerCtrl.SelectedIndex > station.Irc5Controllers.Count - 1)
            {
                _errorProvider.SetError(_selectControllerCtrl, ResManager.GetString("W_PN1_Error_ControllerNotExist"));
                return false;
            }
            RsIrc5Controller controller = station.Irc5Controllers[_selectControllerCtrl.SelectedIndex];
            if (_selectTaskCtrl.SelectedIndex < 0 ||
                _selectTaskCtrl.SelectedIndex > controller.Tasks.Count - 1)
            {
                _errorProvider.SetError(_selectTaskCtrl, ResManager.GetString("W_PN1_Error_TaskNotExist"));
                return false;
            }
            RsTask task = controller.Tasks[_selectTaskCtrl.SelectedIndex];
            LgTask lgtask = new LgTask(task);
            // The name must pass the selected task's IsValidRapidNameNotInUse check.
            if (_solutionNameCtrl.Text.Length < 0
                || (!lgtask.IsValidRapidNameNotInUse(_solutionNameCtrl.Text)))
            {
                _errorProvider.SetError(_solutionNameCtrl, ResManager.GetString("W_PN1_Error_InvalidSolutionName"));
                return false;
            }
            if (_selectPGSTempCtrl.SelectedIndex < 0)
            {
                _errorProvider.SetError(_selectPGSTempCtrl, ResManager.GetString("W_PN1_Error_InvalidTemplate"));
                return false;
            }

            WriteToWizardData();

            return true;
        }

        /// <summary>
        /// Controller is set before task because a controller change rebuilds the task list and
        /// selects its first task, which the next line then overrides. Setting an index equal to
        /// the current one raises no change event, so nothing is rebuilt then.
        /// </summary>
        public bool OpenThisPage()
        {
            _selectControllerCtrl.SelectedIndex = _wizardData.ControllerIndex;
            _selectTaskCtrl.SelectedIndex = _wizardData.TaskIndex;
            _solutionNameCtrl.Text = _wizardData.SolutionName;
            _solutionAsLearningCtrl.Checked = _wizardData.SolutionIsLearning;
            // Reads the flag from the current settings object, which the template handler may have
            // replaced.
            _cbOptimizeCornerTargets.Checked = _wizardData.PathGenerationSettings.OptimizeTargetsAtCorner;

            return true;
        }

        /// <summary>
        /// Saves the control states without validation, so leaving the page keeps the user's input.
        /// </summary>
        public void CloseThisPage()
        {
            WriteToWizardData();
        }
        #endregion

        #region Helper Functions

        /// <summary>
        /// Copies the editable choices into the wizard data; the template is not written here
        /// because the template handler assigns it as soon as the selection changes.
        /// </summary>
        private void WriteToWizardData()
        {
            _wizardData.ControllerIndex = _selectControllerCtrl.SelectedIndex;
            _wizardData.TaskIndex = _selectTaskCtrl.SelectedIndex;
            _wizardData.SolutionName = _solutionNameCtrl.Text;
            _wizardData.SolutionIsLearning = _solutionAsLearningCtrl.Checked;
            // Writes into whatever settings object the wizard data holds, which after a template
            // pick is the object stored in that list item.
            _wizardData.PathGenerationSettings.OptimizeTargetsAtCorner = _cbOptimizeCornerTargets.Checked;
        }

        #endregion

        #region Event Handler
        /// <summary>
        /// Rebuilds the task list for the new controller and selects its first task, which raises
        /// the task handler and so rebuilds the template list as well.
        /// </summary>
        private void _selectControllerCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = _selectControllerCtrl.SelectedIndex;
            Station station = (Station)Project.ActiveProject;
            RsIrc5Controller controller = station.Irc5Controllers[index];

            _selectTaskCtrl.Items.Clear();
            foreach (RsTask task in controller.Tasks)
                _selectTaskCtrl.Items.Add(task.Name);
            _selectTaskCtrl.SelectedIndex = 0;
        }

        private void _solutionAsLearningCtrl_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the template list for the chosen task in the same order as the constructor and
        /// resets the choice to the default entry.
        /// </summary>
        private void _selectTaskCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = _selectTaskCtrl.SelectedIndex;
            Station station = (Station)Project.ActiveProject;
            RsTask task = station.Irc5Controllers[_selectControllerCtrl.SelectedIndex].Tasks[index];
            LgTask lgtask = new LgTask(task);
            PathGenerationSettingsCollection pgsTempsInTask = lgtask.PathGenerationSettingsTemplates;
            _selectPGSTempCtrl.SuspendLayout();
            _selectPGSTempCtrl.Items.Clear();
            _selectPGSTempCtrl.Items.Add(new PGSItemInfo(_originalPGSTemplate));
            _selectPGSTempCtrlSelectedIndexPre = 0;
            _selectPGSTempCtrl.SelectedIndex = 0;
            // Keeps the remembered index at the default entry, so a later pick in this new list is
            // compared with 0.
            _selectPGSTempCtrlSelectedIndexPre = _selectPGSTempCtrl.SelectedIndex;
            if (pgsTempsInTask != null)
            {
                foreach (PathGenerationSettings pgs in pgsTempsInTask.PathGenerationSettingsList)
                    _selectPGSTempCtrl.Items.Add(new PGSItemInfo(pgs));
            }
            PpBrowser ppBrowser = (MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser);
            PathGenerationSettingsCollection tempPGSTempsInVirtualProject =
                ppBrowser.DuplicateTempPathGenerationSettings(lgtask.ControllerIndex, lgtask.TaskIndex);
            foreach (PathGenerationSettings pgsTemplate in tempPGSTempsInVirtualProject.PathGenerationSettingsList)
                _selectPGSTempCtrl.Items.Add(new PGSItemInfo(pgsTemplate));
            _selectPGSTempCtrl.ResumeLayout();
        }

        /// <summary>
        /// Asks before switching to a different template and reverts on Cancel, then points the
        /// wizard data at the chosen template and shows its corner flag. Example: with remembered
        /// index 2, picking 3 and pressing Cancel sets the combo back to 2 and assigns entry 2's
        /// settings; pressing OK makes 3 the remembered index.
        /// </summary>
        private void _selectPGSTempCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Detached while running, so reverting the selection below does not re-enter this
            // handler and prompt a second time.
            _selectPGSTempCtrl.SelectedIndexChanged -= new EventHandler(_selectPGSTempCtrl_SelectedIndexChanged);

            // No prompt for an empty selection (-1) or for re-selecting the remembered entry.
            if (_selectPGSTempCtrl.SelectedIndex >= 0 && _selectPGSTempCtrlSelectedIndexPre != _selectPGSTempCtrl.SelectedIndex)
            {
                if (MessageBox.Show(ResManager.GetString("MSG_DLG_CHANGE_SOLUTION_CONFIGURATION_TEMP"), ResManager.GetString("PP_APPNAME"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    _selectPGSTempCtrlSelectedIndexPre = _selectPGSTempCtrl.SelectedIndex;
                }
                else
                    _selectPGSTempCtrl.SelectedIndex = _selectPGSTempCtrlSelectedIndexPre;
            }

            PGSItemInfo item = _selectPGSTempCtrl.SelectedItem as PGSItemInfo;

            if (item != null)
            {
                // Assigns the item's own settings object, not a copy, so later edits through the
                // wizard data change that listed template.
                _wizardData.PathGenerationSettings = item.PGSTemplate;
            }
            else
            {
                // With no selected item the wizard data gets new default settings.
                _wizardData.PathGenerationSettings = new PathGenerationSettings();
            }
            _cbOptimizeCornerTargets.Checked = _wizardData.PathGenerationSettings.OptimizeTargetsAtCorner;
            // Reattached at the end so the next user pick is handled again.
            _selectPGSTempCtrl.SelectedIndexChanged += new EventHandler(_selectPGSTempCtrl_SelectedIndexChanged);

        }

        #endregion Event Handler

        #region Override Form Functions

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which also owns the error provider.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._selectPGSTempLabel = new System.Windows.Forms.Label();
            this._selectPGSTempCtrl = new System.Windows.Forms.ComboBox();
            this._descriptionPicCtrl = new System.Windows.Forms.PictureBox();
            this._selectControllerLabel = new System.Windows.Forms.Label();
            this._selectControllerCtrl = new System.Windows.Forms.ComboBox();
            this._selectTaskLabel = new System.Windows.Forms.Label();
            this._selectTaskCtrl = new System.Windows.Forms.ComboBox();
            this._solutionNameLabel = new System.Windows.Forms.Label();
            this._solutionNameCtrl = new System.Windows.Forms.TextBox();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._solutionAsLearningCtrl = new System.Windows.Forms.CheckBox();
            this._cbOptimizeCornerTargets = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this._descriptionPicCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _selectPGSTempLabel
            // 
            this._selectPGSTempLabel.AutoSize = true;
            this._selectPGSTempLabel.Location = new System.Drawing.Point(3, 122);
            this._selectPGSTempLabel.Name = "_selectPGSTempLabel";
            this._selectPGSTempLabel.Size = new System.Drawing.Size(200, 13);
            this._selectPGSTempLabel.TabIndex = 4;
            this._selectPGSTempLabel.Text = "Select Path Generation Setting Template";
            // 
            // _selectPGSTempCtrl
            // 
            this._selectPGSTempCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._selectPGSTempCtrl.FormattingEnabled = true;
            this._selectPGSTempCtrl.Location = new System.Drawing.Point(6, 139);
            this._selectPGSTempCtrl.Name = "_selectPGSTempCtrl";
            this._selectPGSTempCtrl.Size = new System.Drawing.Size(203, 21);
            this._selectPGSTempCtrl.TabIndex = 5;
            // 
            // _descriptionPicCtrl
            // 
            this._descriptionPicCtrl.BackColor = System.Drawing.Color.Gainsboro;
            this._descriptionPicCtrl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._descriptionPicCtrl.Location = new System.Drawing.Point(255, 17);
            this._descriptionPicCtrl.Name = "_descriptionPicCtrl";
            this._descriptionPicCtrl.Size = new System.Drawing.Size(412, 364);
            this._descriptionPicCtrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._descriptionPicCtrl.TabIndex = 17;
            this._descriptionPicCtrl.TabStop = false;
            // 
            // _selectControllerLabel
            // 
            this._selectControllerLabel.AutoSize = true;
            this._selectControllerLabel.Location = new System.Drawing.Point(3, 16);
            this._selectControllerLabel.Name = "_selectControllerLabel";
            this._selectControllerLabel.Size = new System.Drawing.Size(84, 13);
            this._selectControllerLabel.TabIndex = 0;
            this._selectControllerLabel.Text = "Select Controller";
            // 
            // _selectControllerCtrl
            // 
            this._selectControllerCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._selectControllerCtrl.FormattingEnabled = true;
            this._selectControllerCtrl.Location = new System.Drawing.Point(6, 33);
            this._selectControllerCtrl.Name = "_selectControllerCtrl";
            this._selectControllerCtrl.Size = new System.Drawing.Size(203, 21);
            this._selectControllerCtrl.TabIndex = 1;
            // 
            // _selectTaskLabel
            // 
            this._selectTaskLabel.AutoSize = true;
            this._selectTaskLabel.Location = new System.Drawing.Point(3, 69);
            this._selectTaskLabel.Name = "_selectTaskLabel";
            this._selectTaskLabel.Size = new System.Drawing.Size(64, 13);
            this._selectTaskLabel.TabIndex = 2;
            this._selectTaskLabel.Text = "Select Task";
            // 
            // _selectTaskCtrl
            // 
            this._selectTaskCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._selectTaskCtrl.FormattingEnabled = true;
            this._selectTaskCtrl.Location = new System.Drawing.Point(6, 86);
            this._selectTaskCtrl.Name = "_selectTaskCtrl";
            this._selectTaskCtrl.Size = new System.Drawing.Size(203, 21);
            this._selectTaskCtrl.TabIndex = 3;
            // 
            // _solutionNameLabel
            // 
            this._solutionNameLabel.AutoSize = true;
            this._solutionNameLabel.Location = new System.Drawing.Point(3, 175);
            this._solutionNameLabel.Name = "_solutionNameLabel";
            this._solutionNameLabel.Size = new System.Drawing.Size(76, 13);
            this._solutionNameLabel.TabIndex = 6;
            this._solutionNameLabel.Text = "Solution Name";
            // 
            // _solutionNameCtrl
            // 
            this._solutionNameCtrl.Location = new System.Drawing.Point(6, 192);
            this._solutionNameCtrl.Name = "_solutionNameCtrl";
            this._solutionNameCtrl.Size = new System.Drawing.Size(203, 20);
            this._solutionNameCtrl.TabIndex = 7;
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // _solutionAsLearningCtrl
            // 
            this._solutionAsLearningCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._solutionAsLearningCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._solutionAsLearningCtrl.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._solutionAsLearningCtrl.Location = new System.Drawing.Point(6, 267);
            this._solutionAsLearningCtrl.Name = "_solutionAsLearningCtrl";
            this._solutionAsLearningCtrl.Size = new System.Drawing.Size(197, 17);
            this._solutionAsLearningCtrl.TabIndex = 9;
            this._solutionAsLearningCtrl.Text = "Set Solution For Learning";
            this._solutionAsLearningCtrl.Visible = false;
            // 
            // _cbOptimizeCornerTargets
            // 
            this._cbOptimizeCornerTargets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._cbOptimizeCornerTargets.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._cbOptimizeCornerTargets.ForeColor = System.Drawing.SystemColors.ControlText;
            this._cbOptimizeCornerTargets.Location = new System.Drawing.Point(6, 233);
            this._cbOptimizeCornerTargets.Name = "_cbOptimizeCornerTargets";
            this._cbOptimizeCornerTargets.Size = new System.Drawing.Size(197, 17);
            this._cbOptimizeCornerTargets.TabIndex = 8;
            this._cbOptimizeCornerTargets.Text = "Optimize Corner Targets";
            // 
            // MachiningSolutionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._cbOptimizeCornerTargets);
            this.Controls.Add(this._solutionAsLearningCtrl);
            this.Controls.Add(this._solutionNameCtrl);
            this.Controls.Add(this._solutionNameLabel);
            this.Controls.Add(this._selectTaskLabel);
            this.Controls.Add(this._selectTaskCtrl);
            this.Controls.Add(this._selectControllerLabel);
            this.Controls.Add(this._selectControllerCtrl);
            this.Controls.Add(this._descriptionPicCtrl);
            this.Controls.Add(this._selectPGSTempLabel);
            this.Controls.Add(this._selectPGSTempCtrl);
            this.Name = "MachiningSolutionPage";
            this.Size = new System.Drawing.Size(680, 440);
            ((System.ComponentModel.ISupportInitialize)(this._descriptionPicCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Wraps a settings template for the combo box; the combo shows ToString, so each entry appears
    /// under the template's Name.
    /// </summary>
    class PGSItemInfo
    {
        private PathGenerationSettings _pgsTemplate;

        public PGSItemInfo(PathGenerationSettings pgsTemplate)
        {
            _pgsTemplate = pgsTemplate;
        }

        public override string ToString()
        {
            return _pgsTemplate.Name;
        }

        /// <summary>
        /// Returns the template by reference, which lets the template handler hand the listed
        /// object itself to the wizard data.
        /// </summary>
        public PathGenerationSettings PGSTemplate
        {
            get
            {
                return _pgsTemplate;
            }
            set
            {
                _pgsTemplate = value;
            }
        }

    }
}
