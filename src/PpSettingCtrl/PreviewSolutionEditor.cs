/*
 * Read-only property panel for a machining surface solution, loaded from the solution's tree node.
 * OnInitial takes the tool name from the first move instruction of the first path procedure the
 * solution calls. The tolerance, selected pattern and target angles come from the solution's
 * wizard data. UpdateCtrl reloads the panel when the tree selection changes. Every box is disabled
 * in the designer and the learning check box is hidden, so nothing can be edited here.
 */
using System;
using System.Collections.Generic;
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
	/// ProjectViewSolution setting interface 
	/// </summary>
	public class PreviewSolutionEditor : SettingEditor
	{
        /// <summary>
        /// Tree node of the solution; OnInitial reads both its Text and its Tag.
        /// </summary>
        private TreeNode _SolutionNode = null;
		private System.ComponentModel.IContainer components;

		private GroupBox _gbMachInfo;

		private TextBox _tbAccuracy;

		private GroupBox _gbTlWbjInfo;

		private TextBox _tbTool;

		private GroupBox _gbPattern;

		private TextBox _tbPatternType;

		private GroupBox _gbOtherInfo;

		private TextBox _tbOrientation;

		private Button _btnClose;

		private GroupBox _gbName;

		private TextBox _tbName;
        private CheckBox _cbSupportLearning;
		/// <summary>
        /// Default Constructor
		/// </summary>
		public PreviewSolutionEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();	
		}
        /// <summary>
        /// Constructor with a treenode which stands for the solution
        /// </summary>
        /// <param name="snode">The treenode stands for solution</param>
        public PreviewSolutionEditor(TreeNode snode)
        {
            // The node is stored before OnInitial runs because OnInitial reads it.
            InitializeComponent(); 
            _SolutionNode = snode;
            OnInitial();
        }
        void OnInitial()
        {
            this.Enabled = true;
            // Tag is cast with "as", so a node of another type gives null here.
            NodeMachiningSurfaceSolution snode = _SolutionNode.Tag as NodeMachiningSurfaceSolution;
            LgPath surfProc = snode.LgSurfaceSolutionProc;
            _tbName.Text = _SolutionNode.Text;

            // Wizard data supplies the tolerance, pattern and orientation shown below.
            WizardData tempWzD = snode.GetSolutionWizardData();

            if (_SolutionNode.Tag is NodeMachiningSurfaceSolution)
            {
                LgTask curTask = new LgTask(snode.RsData);


                //Get a path procedure
                List<RsPathProcedure> rsPPList = snode.LgSurfaceSolutionProc.GetAllPathProcCalls();
                // The solution needs at least one path procedure call; with none, the else branch
                // disables the panel and clears the fields.
                if ((rsPPList != null) && (rsPPList.Count > 0))
                {
                    // Only the first path procedure is read, and the tool is the one used by its
                    // first move instruction.
                    LgPath lgPath = new LgPath(rsPPList[0]);
                    RsToolData rsTool = lgPath.GetToolDataInFirstMoveInstruction();

                    _tbTool.Text = rsTool != null ? rsTool.Name : "";

                    //convert the value in SI unit back to the current acitve measuing unit before displaying
                    double tempValue = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(tempWzD.MachiningInfo.MachiningMaxTolerance);
                    // Example: a tolerance stored as 0.0005 in SI metres shows as 0.5 when the
                    // active length unit is millimetres.
                    _tbAccuracy.Text = tempValue.ToString();

                    // SelectedPattern is used as an index into the Patterns collection, and that
                    // entry's text is shown.
                    _tbPatternType.Text = tempWzD.PatternInfo.Patterns[tempWzD.PatternInfo.SelectedPattern].PatternText;

                    // The angles are joined in work, travel, spin order, so travel 10, spin 0 and
                    // work 90 appear as "90:10:0".
                    _tbOrientation.Text = tempWzD.TargetAndPathInfo.TargetWorkAngle.ToString() + ":" + tempWzD.TargetAndPathInfo.TargetTravelAngle.ToString() + ":" + tempWzD.TargetAndPathInfo.TargetSpinAngle.ToString();

                    // The learning flag goes into a check box that is hidden and disabled in the
                    // designer.
                    _cbSupportLearning.Checked = surfProc.IsLearningPath;
                }
                else
                {
                    //Not probablly happen
                    MainClass.PropertiesToolWindow.UpdateTitle(this);
                    // The panel is disabled before the message box, so it stays inert while the
                    // message is shown.
                    this.Enabled = false;
                    MessageBox.Show("It is invalid to show properties of solution since there is no path in this solution!", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    _tbTool.Text = "";
                    _tbAccuracy.Text = "";
                    _tbPatternType.Text = "";
                    _tbOrientation.Text = "";
                }
            }
        }

        /// <summary>
        /// Title for settingeditor is "Solution Properties"
        /// </summary>
		public override string Title
		{
			get 
			{
				return ResManager.GetString("TW_TITLE_SOLUTION_PROPERTIES");
			}
		}
        void _btnApply_Click(object sender, EventArgs e)
        {

        }
        void _btnClose_Click(object sender, EventArgs e)
        {
            // Asks the shared properties window to close the current setting editor.
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }
        public override void UpdateCtrl(TreeNode tn)
        {
            // A solution node reloads every field through OnInitial; any other node disables the
            // panel and leaves its last values in place.
            if (tn.Tag is NodeMachiningSurfaceSolution)
            {
                _SolutionNode = tn;
                OnInitial();
            }
            else
            {
                this.Enabled = false;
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
            this._gbMachInfo = new System.Windows.Forms.GroupBox();
            this._tbAccuracy = new System.Windows.Forms.TextBox();
            this._gbTlWbjInfo = new System.Windows.Forms.GroupBox();
            this._tbTool = new System.Windows.Forms.TextBox();
            this._gbPattern = new System.Windows.Forms.GroupBox();
            this._tbPatternType = new System.Windows.Forms.TextBox();
            this._gbOtherInfo = new System.Windows.Forms.GroupBox();
            this._tbOrientation = new System.Windows.Forms.TextBox();
            this._cbSupportLearning = new System.Windows.Forms.CheckBox();
            this._btnClose = new System.Windows.Forms.Button();
            this._gbName = new System.Windows.Forms.GroupBox();
            this._tbName = new System.Windows.Forms.TextBox();
            this._gbMachInfo.SuspendLayout();
            this._gbTlWbjInfo.SuspendLayout();
            this._gbPattern.SuspendLayout();
            this._gbOtherInfo.SuspendLayout();
            this._gbName.SuspendLayout();
            this.SuspendLayout();
            // 
            // _gbMachInfo
            // 
            this._gbMachInfo.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this._gbMachInfo.Controls.Add(this._tbAccuracy);
            this._gbMachInfo.Location = new System.Drawing.Point(3, 55);
            this._gbMachInfo.Name = "_gbMachInfo";
            this._gbMachInfo.Padding = new System.Windows.Forms.Padding(5);
            this._gbMachInfo.Size = new System.Drawing.Size(256, 48);
            this._gbMachInfo.TabIndex = 2;
            this._gbMachInfo.TabStop = false;
            this._gbMachInfo.Text = "Machining Accuracy (mm)";
            // 
            // _tbAccuracy
            // 
            this._tbAccuracy.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tbAccuracy.Enabled = false;
            this._tbAccuracy.Location = new System.Drawing.Point(5, 18);
            this._tbAccuracy.Name = "_tbAccuracy";
            this._tbAccuracy.Size = new System.Drawing.Size(246, 20);
            this._tbAccuracy.TabIndex = 1;
            // 
            // _gbTlWbjInfo
            // 
            this._gbTlWbjInfo.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this._gbTlWbjInfo.Controls.Add(this._tbTool);
            this._gbTlWbjInfo.Location = new System.Drawing.Point(3, 110);
            this._gbTlWbjInfo.Name = "_gbTlWbjInfo";
            this._gbTlWbjInfo.Padding = new System.Windows.Forms.Padding(5);
            this._gbTlWbjInfo.Size = new System.Drawing.Size(256, 48);
            this._gbTlWbjInfo.TabIndex = 3;
            this._gbTlWbjInfo.TabStop = false;
            this._gbTlWbjInfo.Text = "Tool";
            // 
            // _tbTool
            // 
            this._tbTool.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tbTool.Enabled = false;
            this._tbTool.Location = new System.Drawing.Point(5, 18);
            this._tbTool.Name = "_tbTool";
            this._tbTool.Size = new System.Drawing.Size(246, 20);
            this._tbTool.TabIndex = 2;
            // 
            // _gbPattern
            // 
            this._gbPattern.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this._gbPattern.Controls.Add(this._tbPatternType);
            this._gbPattern.Location = new System.Drawing.Point(3, 165);
            this._gbPattern.Name = "_gbPattern";
            this._gbPattern.Padding = new System.Windows.Forms.Padding(5);
            this._gbPattern.Size = new System.Drawing.Size(256, 48);
            this._gbPattern.TabIndex = 4;
            this._gbPattern.TabStop = false;
            this._gbPattern.Text = "Pattern Type";
            // 
            // _tbPatternType
            // 
            this._tbPatternType.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tbPatternType.Enabled = false;
            this._tbPatternType.Location = new System.Drawing.Point(5, 18);
            this._tbPatternType.Name = "_tbPatternType";
            this._tbPatternType.Size = new System.Drawing.Size(246, 20);
            this._tbPatternType.TabIndex = 2;
            // 
            // _gbOtherInfo
            // 
            this._gbOtherInfo.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this._gbOtherInfo.Controls.Add(this._tbOrientation);
            this._gbOtherInfo.Location = new System.Drawing.Point(3, 220);
            this._gbOtherInfo.Name = "_gbOtherInfo";
            this._gbOtherInfo.Size = new System.Drawing.Size(256, 48);
            this._gbOtherInfo.TabIndex = 5;
            this._gbOtherInfo.TabStop = false;
            this._gbOtherInfo.Text = "Target Orientation(Work/Travel/Spin)";
            // 
            // _tbOrientation
            // 
            this._tbOrientation.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tbOrientation.Enabled = false;
            this._tbOrientation.Location = new System.Drawing.Point(5, 18);
            this._tbOrientation.Name = "_tbOrientation";
            this._tbOrientation.Size = new System.Drawing.Size(246, 20);
            this._tbOrientation.TabIndex = 10;
            // 
            // _cbSupportLearning
            // 
            this._cbSupportLearning.AutoSize = true;
            this._cbSupportLearning.Enabled = false;
            this._cbSupportLearning.Location = new System.Drawing.Point(3, 274);
            this._cbSupportLearning.Name = "_cbSupportLearning";
            this._cbSupportLearning.Size = new System.Drawing.Size(107, 17);
            this._cbSupportLearning.TabIndex = 6;
            this._cbSupportLearning.Text = "Support Learning";
            this._cbSupportLearning.UseVisualStyleBackColor = true;
            this._cbSupportLearning.Visible = false;
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.Location = new System.Drawing.Point(184, 274);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 24);
            this._btnClose.TabIndex = 7;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // _gbName
            // 
            this._gbName.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this._gbName.Controls.Add(this._tbName);
            this._gbName.Location = new System.Drawing.Point(3, 0);
            this._gbName.Name = "_gbName";
            this._gbName.Padding = new System.Windows.Forms.Padding(5);
            this._gbName.Size = new System.Drawing.Size(256, 48);
            this._gbName.TabIndex = 1;
            this._gbName.TabStop = false;
            this._gbName.Text = "Name";
            // 
            // _tbName
            // 
            this._tbName.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tbName.Enabled = false;
            this._tbName.Location = new System.Drawing.Point(5, 18);
            this._tbName.Name = "_tbName";
            this._tbName.Size = new System.Drawing.Size(246, 20);
            this._tbName.TabIndex = 1;
            // 
            // PreviewSolutionEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this._cbSupportLearning);
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._gbName);
            this.Controls.Add(this._gbOtherInfo);
            this.Controls.Add(this._gbPattern);
            this.Controls.Add(this._gbTlWbjInfo);
            this.Controls.Add(this._gbMachInfo);
            this.Name = "ProViewSolution";
            this.Size = new System.Drawing.Size(262, 314);
            this._gbMachInfo.ResumeLayout(false);
            this._gbMachInfo.PerformLayout();
            this._gbTlWbjInfo.ResumeLayout(false);
            this._gbTlWbjInfo.PerformLayout();
            this._gbPattern.ResumeLayout(false);
            this._gbPattern.PerformLayout();
            this._gbOtherInfo.ResumeLayout(false);
            this._gbOtherInfo.PerformLayout();
            this._gbName.ResumeLayout(false);
            this._gbName.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
