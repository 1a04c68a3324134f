using System;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;


namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms
{
    public class MachiningProcessParasTmplEditorForm : Form
    {
        public PathGenerationSettings _pathGenerationSettings;
        private EditMachiningInfoPage _EditMachiningInfoPage;
        private EditToolAndWObjInfoPage _EditToolAndWObjInfoPage;
        private EditPatternInfoPage _EditPatternInfoPage;
        private EditTargetAndPathInfoPage _EditTargetAndPathInfoPage;

        private TreeNode _treenode;
        public UserControl _errorPage;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _applyButton;
        private System.Windows.Forms.Button _closeButton;
        private System.Windows.Forms.TabControl _tabControl1;
        private System.Windows.Forms.TabPage _tabPage1;
        private System.Windows.Forms.TabPage _tabPage2;
        private System.Windows.Forms.TabPage _tabPage3;
        private System.Windows.Forms.TabPage _tabPage4;

        public MachiningProcessParasTmplEditorForm(TreeNode tn, NodeTemplateMachiningPGS nmp)
        {
            InitializeComponent();

            Text = ResManager.GetString("PP_APPNAME");

            _pathGenerationSettings = PathGenerationSettings.FromString(nmp.PathGenerationSettings.ToString());
            _treenode = tn;
            _errorPage = null;

            _EditMachiningInfoPage = new EditMachiningInfoPage(nmp, this);
            _tabPage1.Controls.Add(_EditMachiningInfoPage);
            _tabPage1.Text = ResManager.GetString("E_MachiningInfoPageTitle");
            
            _EditToolAndWObjInfoPage = new EditToolAndWObjInfoPage(nmp, this); 
            _tabPage2.Controls.Add(_EditToolAndWObjInfoPage);
            _tabPage2.Text = ResManager.GetString("E_ToolAndWorkObjectInfoPageTitle");

            _EditPatternInfoPage = new EditPatternInfoPage(nmp, this);
            _tabPage3.Controls.Add(_EditPatternInfoPage);
            _tabPage3.Text = ResManager.GetString("E_PatternInfoPageTitle");

            _EditTargetAndPathInfoPage = new EditTargetAndPathInfoPage(nmp, this);
            _tabPage4.Controls.Add(_EditTargetAndPathInfoPage);
            _tabPage4.Text = ResManager.GetString("E_OtherInfoPageTitle");
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void _applyButton_Click(object sender, EventArgs e)
        {
            _applyButton.Enabled = false;

            NodeBase nb = _treenode.Tag as NodeBase;

            // check parameters first
            _errorPage = null;

            try
            {
                _EditMachiningInfoPage.ValidatePage();
                _EditToolAndWObjInfoPage.ValidatePage();
                _EditPatternInfoPage.ValidatePage();
                _EditTargetAndPathInfoPage.ValidatePage();
            }
            catch (Exception ex)
            {
                string strTmp = ex.Message;
                _errorPage = null; ;
            }

            if (_errorPage != null)
            {
                MessageBox.Show(
                    "There exists invalid data, please check and apply again!",
                    ResManager.GetString("PP_APPNAME"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                _applyButton.Enabled = true;
                _tabControl1.SelectedIndex = PageIndex(_errorPage);
                return;
            }

            LgTask lTask = NodeBase.GetLgTask(nb);
            string strUndoStepName = UserMessage.GetUndoStepName(
                lTask.Task.Name,
                "Modify solution configuration tempalte",
                _treenode.Text);

            MainClass.UndoStepStart(strUndoStepName, false);
            try
            {
                _EditMachiningInfoPage.SetValues();
                _EditToolAndWObjInfoPage.SetValues();
                _EditPatternInfoPage.SetValues();
                _EditTargetAndPathInfoPage.SetValues();

                lTask.ModifyProcessParasTemplate(_treenode.Index, _pathGenerationSettings);

                NodeTemplateMachiningPGS vmp = _treenode.Tag as NodeTemplateMachiningPGS;
                vmp.PathGenerationSettings = _pathGenerationSettings;

                MainClass.OutputLog(LogMessageSeverity.Information,
                    strUndoStepName,
                    ResManager.GetString("_SUCCEED"));
            }
            catch (Exception ex1)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error,
                    strUndoStepName,
                    ResManager.GetString("_FAILED") + ex1.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        public int PageIndex(UserControl editPage)
        {
            if (editPage is EditMachiningInfoPage)
            {
                return 0;
            }
            else if (editPage is EditToolAndWObjInfoPage)
            {
                return 1;
            }
            else if (editPage is EditPatternInfoPage)
            {
                return 2;
            }
            else if (editPage is EditTargetAndPathInfoPage)
            {
                return 3;
            }

            return 0;
        }

        public void EnableApplyButton()
        {
            _applyButton.Enabled = true;
        }

        private void _tabControl1_SelectedIndexChanged(object sender, EventArgs e)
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
            this._applyButton = new System.Windows.Forms.Button();
            this._closeButton = new System.Windows.Forms.Button();
            this._tabControl1 = new System.Windows.Forms.TabControl();
            this._tabPage1 = new System.Windows.Forms.TabPage();
            this._tabPage2 = new System.Windows.Forms.TabPage();
            this._tabPage3 = new System.Windows.Forms.TabPage();
            this._tabPage4 = new System.Windows.Forms.TabPage();
            this._tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _applyButton
            // 
            this._applyButton.Enabled = false;
            this._applyButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._applyButton.Location = new System.Drawing.Point(499, 485);
            this._applyButton.Name = "_applyButton";
            this._applyButton.Size = new System.Drawing.Size(75, 24);
            this._applyButton.TabIndex = 2;
            this._applyButton.Text = "Apply";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new System.EventHandler(this._applyButton_Click);
            // 
            // _closeButton
            // 
            this._closeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._closeButton.Location = new System.Drawing.Point(580, 485);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(75, 24);
            this._closeButton.TabIndex = 3;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // _tabControl1
            // 
            this._tabControl1.Controls.Add(this._tabPage1);
            this._tabControl1.Controls.Add(this._tabPage2);
            this._tabControl1.Controls.Add(this._tabPage3);
            this._tabControl1.Controls.Add(this._tabPage4);
            this._tabControl1.Location = new System.Drawing.Point(12, 12);
            this._tabControl1.Name = "_tabControl1";
            this._tabControl1.SelectedIndex = 0;
            this._tabControl1.Size = new System.Drawing.Size(647, 467);
            this._tabControl1.TabIndex = 1;
            this._tabControl1.SelectedIndexChanged += new System.EventHandler(this._tabControl1_SelectedIndexChanged);
            // 
            // _tabPage1
            // 
            this._tabPage1.Location = new System.Drawing.Point(4, 22);
            this._tabPage1.Name = "_tabPage1";
            this._tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this._tabPage1.Size = new System.Drawing.Size(639, 441);
            this._tabPage1.TabIndex = 0;
            this._tabPage1.Text = "Machining Infomation";
            this._tabPage1.UseVisualStyleBackColor = true;
            // 
            // _tabPage2
            // 
            this._tabPage2.Location = new System.Drawing.Point(4, 22);
            this._tabPage2.Name = "_tabPage2";
            this._tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this._tabPage2.Size = new System.Drawing.Size(639, 411);
            this._tabPage2.TabIndex = 1;
            this._tabPage2.Text = "Tool & WObj Information";
            this._tabPage2.UseVisualStyleBackColor = true;
            // 
            // _tabPage3
            // 
            this._tabPage3.Location = new System.Drawing.Point(4, 22);
            this._tabPage3.Name = "_tabPage3";
            this._tabPage3.Size = new System.Drawing.Size(639, 411);
            this._tabPage3.TabIndex = 2;
            this._tabPage3.Text = "Pattern Information";
            this._tabPage3.UseVisualStyleBackColor = true;
            // 
            // _tabPage4
            // 
            this._tabPage4.Location = new System.Drawing.Point(4, 22);
            this._tabPage4.Name = "_tabPage4";
            this._tabPage4.Size = new System.Drawing.Size(639, 411);
            this._tabPage4.TabIndex = 3;
            this._tabPage4.Text = "Target & Path Information";
            this._tabPage4.UseVisualStyleBackColor = true;
            // 
            // MachiningProcessParasTmplEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(677, 519);
            this.Controls.Add(this._tabControl1);
            this.Controls.Add(this._closeButton);
            this.Controls.Add(this._applyButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MachiningProcessParasTmplEditorForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EditMachiningProcessParasTemplate";
            this._tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
