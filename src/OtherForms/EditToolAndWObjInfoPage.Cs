using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;

namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms
{
    public class EditToolAndWObjInfoPage : UserControl
    {
        PathGenerationSettings _pathGenerationSettings;
        private System.ComponentModel.IContainer components;
        private Label _wobjectNameLabel;
        private Label _toolDataNameLabel;
        private Label _toolWidthLabel;
        private NumericUpDown _toolWidthCtrl;
        private Label _toolTypeLabel;
        private ComboBox _toolTypeCtrl;
        private Label _toolCompensationLabel;
        private NumericUpDown _toolCompensationCtrl;
        private NumericUpDown _toolIgnoreHoleLengthCtrl;
        private Label _toolIgnoreHoleLengthLabel;

        MachiningProcessParasTmplEditorForm _parentForm;
        private ComboBox _toolDataNameCtrl;
        private ComboBox _workObjectNameCtrl;


        // ===================================== Construction ===================================

        public EditToolAndWObjInfoPage(
            NodeTemplateMachiningPGS nmp,
            MachiningProcessParasTmplEditorForm parentForm)
        {
            InitializeComponent();

            _parentForm = parentForm;
            _pathGenerationSettings = _parentForm._pathGenerationSettings;

            // Tool
            _toolDataNameCtrl.Items.Add("tool0");
            _workObjectNameCtrl.Items.Add("wobj0");

            Station station = Project.ActiveProject as Station;
            RsTask t = station.Irc5Controllers[nmp.ControllerIndex].Tasks[nmp.TaskIndex] as RsTask;
            LgTask lt = new LgTask(t);
            foreach (RsDataDeclaration dataDeclaration in lt.Task.DataDeclarations)
            {
                if (dataDeclaration is RsToolData && dataDeclaration.Name.ToLower() != "tool0")
                {
                    _toolDataNameCtrl.Items.Add(dataDeclaration.Name);
                }
                else if (dataDeclaration is RsWorkObject && dataDeclaration.Name.ToLower() != "wobj0")
                {
                    _workObjectNameCtrl.Items.Add(dataDeclaration.Name);
                }
            }

            // WORK OBJECT
            _workObjectNameCtrl.Items.Add(ResManager.GetString("W_P2_CREATE_DEFAULT_WORK_OBJECT"));
            _toolTypeCtrl.Items.Add(ResManager.GetString("W_P2_SideWorking"));
            _toolTypeCtrl.Items.Add(ResManager.GetString("W_P2_FaceWorking"));

            GetValues();

            _wobjectNameLabel.Text = ResManager.GetString("W_P2_WobjectNameLabel");
            _toolDataNameLabel.Text = ResManager.GetString("W_P2_ToolDataNameLabel");
            _toolWidthLabel.Text = ResManager.GetString("W_P2_ToolWidthLabel") + " (" +
                Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            _toolTypeLabel.Text = ResManager.GetString("W_P2_ToolTypeLabel");
            _toolCompensationLabel.Text = ResManager.GetString("W_P2_ToolCompensationLabel") + " (" +
                Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            _toolIgnoreHoleLengthLabel.Text = ResManager.GetString("W_P2_ToolIgnoreHoleLengthLabel") + " (" +
                Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            _toolWidthCtrl.Value = (decimal)_pathGenerationSettings.ToolWOBJInfo.ToolWidth_ActiveQuantity;
            _toolCompensationCtrl.Value = (decimal)_pathGenerationSettings.ToolWOBJInfo.ToolCompensation_ActiveQuantity;
            _toolIgnoreHoleLengthCtrl.Value = (decimal)_pathGenerationSettings.ToolWOBJInfo.ToolIgnoreHoleLength_ActiveQuantity;

            _toolWidthCtrl.ValueChanged += new EventHandler(_toolWidthCtrl_ValueChanged);
            _toolCompensationCtrl.ValueChanged += new EventHandler(_toolCompensationCtrl_ValueChanged);
            _toolIgnoreHoleLengthCtrl.ValueChanged += new EventHandler(_toolIgnoreHoleLengthCtrl_ValueChanged);
        }


        private void _toolWidthCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _toolCompensationCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _toolAvailableMachiningAngleCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _toolTypeCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void _toolTypeCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _toolIgnoreHoleLengthCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _toolDataNameCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _workObjectNameCtrl_Click(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        public void ValidatePage()
        {
            if (_toolWidthCtrl.Text.Length == 0 ||
                _toolCompensationCtrl.Text.Length == 0 ||
                _toolIgnoreHoleLengthCtrl.Text.Length == 0)
            {
                _parentForm._errorPage = this;
            }
        }

        private void GetValues()
        {
            _workObjectNameCtrl.Text = _pathGenerationSettings.ToolWOBJInfo.WorkObject;
            _toolDataNameCtrl.Text = _pathGenerationSettings.ToolWOBJInfo.ToolData;
            _toolWidthCtrl.Value = (decimal)_pathGenerationSettings.ToolWOBJInfo.ToolWidth_ActiveQuantity;
            _toolTypeCtrl.SelectedIndex = _pathGenerationSettings.ToolWOBJInfo.ToolType_ActiveQuantity;
            _toolCompensationCtrl.Value = (decimal)_pathGenerationSettings.ToolWOBJInfo.ToolCompensation_ActiveQuantity;
            _toolIgnoreHoleLengthCtrl.Value = (decimal)_pathGenerationSettings.ToolWOBJInfo.ToolIgnoreHoleLength_ActiveQuantity;
        }

        public void SetValues()
        {
            _pathGenerationSettings.ToolWOBJInfo.WorkObject = _workObjectNameCtrl.Text;
            _pathGenerationSettings.ToolWOBJInfo.ToolData = _toolDataNameCtrl.Text;
            _pathGenerationSettings.ToolWOBJInfo.ToolWidth_ActiveQuantity = (double)_toolWidthCtrl.Value;
            _pathGenerationSettings.ToolWOBJInfo.ToolType_ActiveQuantity = _toolTypeCtrl.SelectedIndex;
            _pathGenerationSettings.ToolWOBJInfo.ToolCompensation_ActiveQuantity = (double)_toolCompensationCtrl.Value;
            _pathGenerationSettings.ToolWOBJInfo.ToolIgnoreHoleLength_ActiveQuantity = (double)_toolIgnoreHoleLengthCtrl.Value;
        }

        private void _toolWidthCtrl_ValueChanged(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _toolCompensationCtrl_ValueChanged(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _toolIgnoreHoleLengthCtrl_ValueChanged(object sender, EventArgs e)
        {
            _parentForm.EnableApplyButton();
        }

        private void _toolTypeLabel_Click(object sender, EventArgs e)
        {

        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._wobjectNameLabel = new System.Windows.Forms.Label();
            this._toolDataNameLabel = new System.Windows.Forms.Label();
            this._toolWidthLabel = new System.Windows.Forms.Label();
            this._toolWidthCtrl = new System.Windows.Forms.NumericUpDown();
            this._toolTypeLabel = new System.Windows.Forms.Label();
            this._toolTypeCtrl = new System.Windows.Forms.ComboBox();
            this._toolCompensationLabel = new System.Windows.Forms.Label();
            this._toolCompensationCtrl = new System.Windows.Forms.NumericUpDown();
            this._toolIgnoreHoleLengthCtrl = new System.Windows.Forms.NumericUpDown();
            this._toolIgnoreHoleLengthLabel = new System.Windows.Forms.Label();
            this._toolDataNameCtrl = new System.Windows.Forms.ComboBox();
            this._workObjectNameCtrl = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this._toolWidthCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._toolCompensationCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._toolIgnoreHoleLengthCtrl)).BeginInit();
            this.SuspendLayout();
            // 
            // _wobjectNameLabel
            // 
            this._wobjectNameLabel.AutoSize = true;
            this._wobjectNameLabel.Location = new System.Drawing.Point(33, 20);
            this._wobjectNameLabel.Name = "_wobjectNameLabel";
            this._wobjectNameLabel.Size = new System.Drawing.Size(98, 13);
            this._wobjectNameLabel.TabIndex = 1;
            this._wobjectNameLabel.Text = "Work Object Name";
            // 
            // _toolDataNameLabel
            // 
            this._toolDataNameLabel.AutoSize = true;
            this._toolDataNameLabel.Location = new System.Drawing.Point(33, 121);
            this._toolDataNameLabel.Name = "_toolDataNameLabel";
            this._toolDataNameLabel.Size = new System.Drawing.Size(85, 13);
            this._toolDataNameLabel.TabIndex = 5;
            this._toolDataNameLabel.Text = "Tool Data Name";
            // 
            // _toolWidthLabel
            // 
            this._toolWidthLabel.AutoSize = true;
            this._toolWidthLabel.Location = new System.Drawing.Point(33, 180);
            this._toolWidthLabel.Name = "_toolWidthLabel";
            this._toolWidthLabel.Size = new System.Drawing.Size(59, 13);
            this._toolWidthLabel.TabIndex = 7;
            this._toolWidthLabel.Text = "Tool Width";
            // 
            // _toolWidthCtrl
            // 
            this._toolWidthCtrl.DecimalPlaces = 2;
            this._toolWidthCtrl.Location = new System.Drawing.Point(36, 196);
            this._toolWidthCtrl.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._toolWidthCtrl.Name = "_toolWidthCtrl";
            this._toolWidthCtrl.Size = new System.Drawing.Size(203, 20);
            this._toolWidthCtrl.TabIndex = 8;
            this._toolWidthCtrl.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this._toolWidthCtrl.Click += new System.EventHandler(this._toolWidthCtrl_Click);
            // 
            // _toolTypeLabel
            // 
            this._toolTypeLabel.AutoSize = true;
            this._toolTypeLabel.Location = new System.Drawing.Point(33, 70);
            this._toolTypeLabel.Name = "_toolTypeLabel";
            this._toolTypeLabel.Size = new System.Drawing.Size(55, 13);
            this._toolTypeLabel.TabIndex = 3;
            this._toolTypeLabel.Text = "Tool Type";
            this._toolTypeLabel.Click += new System.EventHandler(this._toolTypeLabel_Click);
            // 
            // _toolTypeCtrl
            // 
            this._toolTypeCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._toolTypeCtrl.FormattingEnabled = true;
            this._toolTypeCtrl.Location = new System.Drawing.Point(36, 86);
            this._toolTypeCtrl.Name = "_toolTypeCtrl";
            this._toolTypeCtrl.Size = new System.Drawing.Size(203, 21);
            this._toolTypeCtrl.TabIndex = 4;
            this._toolTypeCtrl.SelectedIndexChanged += new System.EventHandler(this._toolTypeCtrl_SelectedIndexChanged);
            this._toolTypeCtrl.Click += new System.EventHandler(this._toolTypeCtrl_Click);
            // 
            // _toolCompensationLabel
            // 
            this._toolCompensationLabel.AutoSize = true;
            this._toolCompensationLabel.Location = new System.Drawing.Point(33, 239);
            this._toolCompensationLabel.Name = "_toolCompensationLabel";
            this._toolCompensationLabel.Size = new System.Drawing.Size(98, 13);
            this._toolCompensationLabel.TabIndex = 9;
            this._toolCompensationLabel.Text = "Tool Compensation";
            // 
            // _toolCompensationCtrl
            // 
            this._toolCompensationCtrl.DecimalPlaces = 2;
            this._toolCompensationCtrl.Location = new System.Drawing.Point(36, 255);
            this._toolCompensationCtrl.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._toolCompensationCtrl.Name = "_toolCompensationCtrl";
            this._toolCompensationCtrl.Size = new System.Drawing.Size(203, 20);
            this._toolCompensationCtrl.TabIndex = 10;
            this._toolCompensationCtrl.Click += new System.EventHandler(this._toolCompensationCtrl_Click);
            // 
            // _toolIgnoreHoleLengthCtrl
            // 
            this._toolIgnoreHoleLengthCtrl.DecimalPlaces = 2;
            this._toolIgnoreHoleLengthCtrl.Location = new System.Drawing.Point(36, 320);
            this._toolIgnoreHoleLengthCtrl.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._toolIgnoreHoleLengthCtrl.Name = "_toolIgnoreHoleLengthCtrl";
            this._toolIgnoreHoleLengthCtrl.Size = new System.Drawing.Size(203, 20);
            this._toolIgnoreHoleLengthCtrl.TabIndex = 12;
            this._toolIgnoreHoleLengthCtrl.Click += new System.EventHandler(this._toolIgnoreHoleLengthCtrl_Click);
            // 
            // _toolIgnoreHoleLengthLabel
            // 
            this._toolIgnoreHoleLengthLabel.AutoSize = true;
            this._toolIgnoreHoleLengthLabel.Location = new System.Drawing.Point(33, 303);
            this._toolIgnoreHoleLengthLabel.Name = "_toolIgnoreHoleLengthLabel";
            this._toolIgnoreHoleLengthLabel.Size = new System.Drawing.Size(122, 13);
            this._toolIgnoreHoleLengthLabel.TabIndex = 11;
            this._toolIgnoreHoleLengthLabel.Text = "Tool Ignore Hole Length";
            // 
            // _toolDataNameCtrl
            // 
            this._toolDataNameCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._toolDataNameCtrl.FormattingEnabled = true;
            this._toolDataNameCtrl.Location = new System.Drawing.Point(36, 137);
            this._toolDataNameCtrl.Name = "_toolDataNameCtrl";
            this._toolDataNameCtrl.Size = new System.Drawing.Size(203, 21);
            this._toolDataNameCtrl.TabIndex = 6;
            this._toolDataNameCtrl.Click += new System.EventHandler(this._toolDataNameCtrl_Click);
            // 
            // _workObjectNameCtrl
            // 
            this._workObjectNameCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._workObjectNameCtrl.FormattingEnabled = true;
            this._workObjectNameCtrl.Location = new System.Drawing.Point(36, 36);
            this._workObjectNameCtrl.Name = "_workObjectNameCtrl";
            this._workObjectNameCtrl.Size = new System.Drawing.Size(203, 21);
            this._workObjectNameCtrl.TabIndex = 2;
            this._workObjectNameCtrl.Click += new System.EventHandler(this._workObjectNameCtrl_Click);
            // 
            // EditToolAndWObjInfoPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._workObjectNameCtrl);
            this.Controls.Add(this._toolDataNameCtrl);
            this.Controls.Add(this._toolIgnoreHoleLengthCtrl);
            this.Controls.Add(this._toolIgnoreHoleLengthLabel);
            this.Controls.Add(this._toolCompensationCtrl);
            this.Controls.Add(this._toolCompensationLabel);
            this.Controls.Add(this._toolTypeCtrl);
            this.Controls.Add(this._toolTypeLabel);
            this.Controls.Add(this._toolWidthCtrl);
            this.Controls.Add(this._toolWidthLabel);
            this.Controls.Add(this._toolDataNameLabel);
            this.Controls.Add(this._wobjectNameLabel);
            this.Name = "EditToolAndWObjInfoPage";
            this.Size = new System.Drawing.Size(638, 440);
            ((System.ComponentModel.ISupportInitialize)(this._toolWidthCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._toolCompensationCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._toolIgnoreHoleLengthCtrl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
