/*
 * Read-only property panel for a path, showing the path's tree node text in a name box. The Apply
 * button is created disabled and its handler does nothing. Close asks the properties window to
 * close the editor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;

namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
	/// <summary>
	/// PreviewPathEditor setting interface 
	/// </summary>
	public class PreviewPathEditor : SettingEditor
	{
        /// <summary>
        /// Tree node of the path; stays null when the default constructor is used.
        /// </summary>
        private TreeNode _PathNode = null;
        private System.Windows.Forms.Label _lbPathName;
        private TextBox _tbPathName;
        private System.ComponentModel.IContainer components;

        private Button _btnApply;

        private Button _btnClose;
        /// <summary>
        /// OnInitial
        /// </summary>
        void OnInitial()
        {
            // Needs _PathNode and the controls to exist, so it is only called after both are set.
            _tbPathName.Text = _PathNode.Text;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public PreviewPathEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pthNode">Treenode which stands for path</param>
        public PreviewPathEditor(TreeNode pthNode)
        {
            // The controls must exist before OnInitial writes into the name box.
            InitializeComponent();
            _PathNode = pthNode;
            OnInitial();
        }
        void _btnApply_Click(object sender, EventArgs e)
        {

        }
        void _btnClose_Click(object sender, EventArgs e)
        {
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }
        /// <summary>
        /// Title for settingeditor is "Path Properties"
        /// </summary>
        public override string Title
        {
            get
            {
                // The title is read from the resource strings each time it is requested.
                return ResManager.GetString("TW_TITLE_PATH_PROPERTIES");
            }
        } 
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._lbPathName = new System.Windows.Forms.Label();
            this._tbPathName = new System.Windows.Forms.TextBox();
            this._btnApply = new System.Windows.Forms.Button();
            this._btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _lbPathName
            // 
            this._lbPathName.AutoSize = true;
            this._lbPathName.Location = new System.Drawing.Point(3, 14);
            this._lbPathName.Name = "_lbPathName";
            this._lbPathName.Size = new System.Drawing.Size(60, 13);
            this._lbPathName.TabIndex = 1;
            this._lbPathName.Text = "Path Name";
            // 
            // _tbPathName
            // 
            this._tbPathName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._tbPathName.Location = new System.Drawing.Point(3, 31);
            this._tbPathName.Name = "_tbPathName";
            this._tbPathName.Size = new System.Drawing.Size(244, 20);
            this._tbPathName.TabIndex = 2;
            // 
            // _btnApply
            // 
            this._btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this._btnApply.Enabled = false;
            this._btnApply.Location = new System.Drawing.Point(91, 70);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(75, 24);
            this._btnApply.TabIndex = 3;
            this._btnApply.Text = "Apply";
            this._btnApply.UseVisualStyleBackColor = true;
            this._btnApply.Click += new System.EventHandler(this._btnApply_Click);
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this._btnClose.Location = new System.Drawing.Point(172, 70);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 24);
            this._btnClose.TabIndex = 4;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // PreviewPathEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnApply);
            this.Controls.Add(this._tbPathName);
            this.Controls.Add(this._lbPathName);
            this.Name = "ProViewPath";
            this.Size = new System.Drawing.Size(250, 96);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


	}
}
