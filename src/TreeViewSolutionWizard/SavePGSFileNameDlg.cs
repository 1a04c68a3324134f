/*
 * A modal dialog that asks for a name for a new path-generation settings template of an LgTask. It
 * suggests a free default name when it opens, and it closes with OK only when the typed name
 * passes its checks. The caller reads the result through TemplateName.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
	public class SavePGSFileNameDlg : Form
	{
		private System.Windows.Forms.Label _nameLabel;
		private System.Windows.Forms.TextBox _nameCtrl;
		private System.Windows.Forms.Button _CancelBtn;
		private System.Windows.Forms.Button _OKBtn;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Supplies the existing templates used by the uniqueness check. It must be set before
        /// GetUniqueNameForPGS runs, which is why the constructor assigns it first.
        /// </summary>
        private LgTask _lgTask = null;

        public SavePGSFileNameDlg(LgTask lgTask)
		{
            //
			// Required for Windows Form Designer support
			//
            InitializeComponent();

            this.Text = ResManager.GetString("PP_APPNAME");
            this._OKBtn.Text = ResManager.GetString("BTN_OK");
            this._CancelBtn.Text = ResManager.GetString("BTN_CANCEL");
            this._nameLabel.Text = ResManager.GetString("W_PleaseEnterTemplateName");

            _lgTask = lgTask;

            this._nameCtrl.Text = GetUniqueNameForPGS();
        }

	

		private void _OKBtn_Click(object sender, System.EventArgs e)
		{
            // The three checks run in order: not empty, not already used by a template in the
            // task, and a valid RAPID name. Every failure shows the same message and leaves
            // DialogResult unset, so the dialog stays open for another try.
            if (this._nameCtrl.Text.Length <= 0)
            {
                MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_NAME"), ResManager.GetString("PP_APPNAME"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (!this.IsUniqueNameForPGS(this._nameCtrl.Text))
            {
                MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_NAME"), ResManager.GetString("PP_APPNAME"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (!RsTask.IsValidRapidName(this._nameCtrl.Text))
            {
                MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_NAME"), ResManager.GetString("PP_APPNAME"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

			// Setting DialogResult closes the modal dialog. The OK button has no DialogResult of
			// its own, so this line is the only way OK closes the dialog.
			this.DialogResult = DialogResult.OK;
		}

		private void _CancelBtn_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

        public string TemplateName 
        {
            set { _nameCtrl.Text = value; }
            get { return _nameCtrl.Text; }        
        }

        /// <summary>
        /// Counts up from 1 until a name is free. For example, if SolutionConfiguration_1 and
        /// SolutionConfiguration_2 exist, the result is SolutionConfiguration_3.
        /// </summary>
        private string GetUniqueNameForPGS()
        {
            int i = 0;
            string strName = "";
            do
            {
                i++;
                strName = "SolutionConfiguration_" + i.ToString();
            }
            while (!this.IsUniqueNameForPGS(strName));
            
            return strName;
        }

        private bool IsUniqueNameForPGS(string name)
        {
            // When the task has no template collection, every name counts as unique. The
            // comparison is exact and case-sensitive.
            PathGenerationSettingsCollection pgsCollection = _lgTask.PathGenerationSettingsTemplates;

            if (pgsCollection != null)
            {
                foreach (PathGenerationSettings pgs in pgsCollection.PathGenerationSettingsList)
                {
                    if (pgs.Name == name)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #region Windows Form Designer generated code
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		#endregion Windows Form Designer generated code

        private void InitializeComponent()
        {
            this._nameLabel = new System.Windows.Forms.Label();
            this._nameCtrl = new System.Windows.Forms.TextBox();
            this._CancelBtn = new System.Windows.Forms.Button();
            this._OKBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _nameLabel
            // 
            this._nameLabel.AutoSize = true;
            this._nameLabel.Location = new System.Drawing.Point(4, 13);
            this._nameLabel.Name = "_nameLabel";
            this._nameLabel.Size = new System.Drawing.Size(162, 13);
            this._nameLabel.TabIndex = 1;
            this._nameLabel.Text = "Please enter a name for template";
            // 
            // _nameCtrl
            // 
            this._nameCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._nameCtrl.Location = new System.Drawing.Point(7, 30);
            this._nameCtrl.Name = "_nameCtrl";
            this._nameCtrl.Size = new System.Drawing.Size(228, 20);
            this._nameCtrl.TabIndex = 2;
            // 
            // _CancelBtn
            // 
            this._CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelBtn.Location = new System.Drawing.Point(169, 67);
            this._CancelBtn.Name = "_CancelBtn";
            this._CancelBtn.Size = new System.Drawing.Size(66, 23);
            this._CancelBtn.TabIndex = 4;
            this._CancelBtn.Text = "Cancel";
            this._CancelBtn.UseVisualStyleBackColor = true;
            this._CancelBtn.Click += new System.EventHandler(this._CancelBtn_Click);
            // 
            // _OKBtn
            // 
            this._OKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._OKBtn.Location = new System.Drawing.Point(97, 67);
            this._OKBtn.Name = "_OKBtn";
            this._OKBtn.Size = new System.Drawing.Size(66, 23);
            this._OKBtn.TabIndex = 3;
            this._OKBtn.Text = "OK";
            this._OKBtn.UseVisualStyleBackColor = true;
            this._OKBtn.Click += new System.EventHandler(this._OKBtn_Click);
            // 
            // SavePGSFileNameDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(247, 93);
            this.Controls.Add(this._OKBtn);
            this.Controls.Add(this._CancelBtn);
            this.Controls.Add(this._nameCtrl);
            this.Controls.Add(this._nameLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SavePGSFileNameDlg";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SavePGSFileNameDlg";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	}
}
