/*
 * Shows a dialog that exports a force-controlled machining program for one robot task. The
 * constructor asks the task which robot process types its solutions use. It turns that combination
 * into a suggested entry in the mode combo and a status message, and it disables OK when the set
 * is empty or not recognised. OK joins the chosen folder and program name into a target folder and
 * asks before replacing an existing one. ExportRWMProgram then reads the chosen mode and picks a
 * matching solution. It takes that solution's force-control parameters from the wizard data on its
 * task-tree node and passes everything to the task's export call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining;
using static DRAVEVIO.Robotics.RSPP.Machining.CAPI.PpRobotProcess;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.RWMInterface;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;

namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms
{
	/// <summary>
	/// Modal dialog built from a task object and that task's tree node; the tree node must hold the
	/// machining surface list as a direct child for parameter lookup to find anything.
	/// </summary>
	public class ForceControlExportForm : Form
	{
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Process types reported by the task; null or an empty list leaves OK disabled.
        /// </summary>
        private List<RobotProcessType> _robotProcessTypeList = null;

		private LgTask _lgTask;

        /// <summary>
        /// Index into cbFCProcessType: 0 is PressureProcess and 1 is SpeedChangeProcess, following
        /// the order the items are added in the constructor.
        /// </summary>
        private int _selectedIndex = 0;

        /// <summary>
        /// Overwritten from the combo selection at export time, so this initial value is never what
        /// gets exported.
        /// </summary>
        private MachiningProcessType _robotProcessType = MachiningProcessType.PressureProcess;

        /// <summary>
        /// Both parameter sets are taken from the same solution's wizard data and are always passed
        /// to the export together, whichever mode is chosen.
        /// </summary>
        private FCParameter _fcPara = null;

        private FCSpdChgParameter _fcSpdChgPara = null;

        /// <summary>
        /// Shown in rtbStatus; stays empty when the process-type list is null or empty.
        /// </summary>
        private string _warningMsg = "";

        private System.Windows.Forms.Label labelFCProcessType;
        private System.Windows.Forms.Label labelPath;
        private System.Windows.Forms.TextBox tbPathName;
        private System.Windows.Forms.Button btnPath;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox tbProgramName;
        private System.Windows.Forms.Label labelProgram;
        private System.Windows.Forms.ComboBox cbFCProcessType;
        private Label labelStatus;
        private RichTextBox rtbStatus;
        /// <summary>
        /// Task tree node whose children are searched for solution nodes by display text.
        /// </summary>
        private TreeNode _tnTask;


        public ForceControlExportForm(LgTask lgTask, TreeNode tnTask)
		{
            _lgTask = lgTask;
            _tnTask = tnTask;
            // Controls are created here, so the combo, OK button and text boxes can only be
            // touched after this call.
            InitializeComponent();

            // Add supported FC robot process types
            cbFCProcessType.Items.Add(MachiningProcessType.PressureProcess);
            // The order of these two items fixes the meaning of _selectedIndex.
            cbFCProcessType.Items.Add(MachiningProcessType.SpeedChangeProcess);

            _robotProcessTypeList = _lgTask.GetAllUsedRobotProcessType();
            if (_robotProcessTypeList != null)
            {
                if (_robotProcessTypeList.Count > 0)
                {
                    // Each recognised combination picks a suggested mode; any other combination of
                    // the same size disables OK. Example: {Generic, Machining_SpdChg} reaches case
                    // 2, second branch, and selects index 1 (Speed Change).
                    switch (_robotProcessTypeList.Count)
                    {
                        case 1:
                            if (_robotProcessTypeList.Contains(RobotProcessType.Generic))
                            {
                                _warningMsg = "The all of solutions created only 'Normal Process', it's recommended to convert them to 'Pressure Process' or 'Speed Change Process'.";
                                _selectedIndex = 0;
                            }
                            else if (_robotProcessTypeList.Contains(RobotProcessType.Machining))
                            {
                                _warningMsg = "The all of solutions created only support 'Pressure Process', it's not recommended to convert them to 'Speed Change Process'.";
                                _selectedIndex = 0;
                            }
                            else if (_robotProcessTypeList.Contains(RobotProcessType.Machining_SpdChg))
                            {
                                _warningMsg = "The all of solutions created only support 'Speed Change Process', it's not recommended to convert them to 'Pressure Process'.";
                                _selectedIndex = 1;
                            }
                            else
                            {
                                // A single type other than Generic, Machining or Machining_SpdChg
                                // cannot be exported, so OK is disabled while the combo still
                                // shows index 0.
                                _warningMsg = "There exists at least one solution is not created by Machining PowerPac and can't be exported!";
                                _selectedIndex = 0;
                                this.btnOK.Enabled = false;
                            }
                            break;
                        case 2:
                            if (_robotProcessTypeList.Contains(RobotProcessType.Generic) && _robotProcessTypeList.Contains(RobotProcessType.Machining))
                            {
                                _warningMsg = "The all of solutions created support 'Normal Process' and 'Pressure Process', it's recommended to convert them to 'Pressure Process'.";
                                _selectedIndex = 0;
                            }
                            else if (_robotProcessTypeList.Contains(RobotProcessType.Generic) && _robotProcessTypeList.Contains(RobotProcessType.Machining_SpdChg))
                            {
                                _warningMsg = "The all of solutions created support 'Normal Process' and 'Speed Change Process', it's recommended to convert them to 'Speed Change Process'.";
                                _selectedIndex = 1;
                            }
                            else if (_robotProcessTypeList.Contains(RobotProcessType.Machining_SpdChg) && _robotProcessTypeList.Contains(RobotProcessType.Machining))
                            {
                                _warningMsg = "The all of solutions created support 'Pressure Process' and 'Speed Change Process', it's recommended to convert them to 'Pressure Process'.";
                                _selectedIndex = 0;
                            }
                            else
                            {
                                _warningMsg = "There exists at least one solution is not created by Machining PowerPac and can't be exported!";
                                _selectedIndex = 0;
                                this.btnOK.Enabled = false;
                            }
                            break;
                        // Three entries are accepted only when they are exactly Generic, Machining
                        // and Machining_SpdChg.
                        case 3:
                            if (_robotProcessTypeList.Contains(RobotProcessType.Generic) && _robotProcessTypeList.Contains(RobotProcessType.Machining) && _robotProcessTypeList.Contains(RobotProcessType.Machining_SpdChg))
                            {
                                _warningMsg = "The all of solutions created support 'Normal Process', 'Pressure Process' and 'Speed Change Process', it's recommended to convert them to 'Pressure Process'.";
                                _selectedIndex = 0;
                            }
                            else
                            {
                                _warningMsg = "There exists at least one solution is not created by Machining PowerPac and can't be exported!";
                                _selectedIndex = 0;
                                this.btnOK.Enabled = false;
                            }
                            break;
                        // Four or more entries always disable OK.
                        default:
                            _warningMsg = "There exists at least one solution is not created by Machining PowerPac and can't be exported!";
                            _selectedIndex = 0;
                            this.btnOK.Enabled = false;
                            break;
                    }
                    // Applied only for a non-empty list; otherwise the combo stays unselected and
                    // OK is disabled, so export is never reached with an empty selection.
                    cbFCProcessType.SelectedIndex = _selectedIndex;
                }
                else
                {
                    this.btnOK.Enabled = false;
                }
            }
            else
            {
                btnOK.Enabled = false;
            }

            rtbStatus.Text = _warningMsg;

			this.Text = ResManager.GetString("PP_APPNAME");
            // Default name is "RWM_", the name of the task's grandparent, "_", then the task name;
            // e.g. grandparent "Station" and task "T_ROB1" give "RWM_Station_T_ROB1".
            tbProgramName.Text = "RWM_" + _lgTask.Task.Parent.Parent.Name + "_" + _lgTask.Task.Name;
		}

		/// <summary>
		/// Maps the mode to a process type (Pressure to Machining, Speed Change to
		/// Machining_SpdChg). It returns the first solution, in surface and cycle order, whose
		/// application property has that type. Otherwise it returns the first solution of any type,
		/// or an empty string when no solution exists.
		/// </summary>
		private string GetFirstValidSolutionName(MachiningProcessType selectedProcessType)
		{
            RobotProcessType robotProcessType = RobotProcessType.Machining;
            if (selectedProcessType == MachiningProcessType.SpeedChangeProcess)
            {
                robotProcessType = RobotProcessType.Machining_SpdChg;
            }

			PpMachiningDataStructure machiningDataStructure = _lgTask.MachiningDataStructure;
            foreach (PpMachiningSurface mSurface in machiningDataStructure.MachiningSurfaces)
			{
                foreach (PpSolution ppSolution in mSurface.Cycles)
				{
					// The solution's path procedure is found by name, and its application property
					// name leads to the process type recorded for that path.
					RsPathProcedure rsPathProcedure = _lgTask.FindPathProcedure(ppSolution.Name);
					LgPath lgPath = new LgPath(rsPathProcedure);
					ApplicationProperty appProperty = ApplicationProperty.GetApplicationProperty(_lgTask.Task, lgPath.ApplicationPropertyName);
                    if (appProperty != null && appProperty.RobotProcessType == robotProcessType)
					{
                        return ppSolution.Name;
					}					
				}
			}

            // Fallback loop: returns on its first iteration, so this is simply the first solution
            // overall.
            foreach (PpMachiningSurface mSurface in machiningDataStructure.MachiningSurfaces)
            {
                foreach (PpSolution ppSolution in mSurface.Cycles)
                {
                    return ppSolution.Name;
                }
            }

			return String.Empty;
		}

		/// <summary>
		/// Finds the first child tagged as a machining surface list, then compares every
		/// grandchild's text with the solution name.
		/// </summary>
		private WizardData GetWizardDataBySolutionName(string solutionName)
		{
			TreeNode tnMachiningSurfaceList = null;
            foreach (TreeNode child in _tnTask.Nodes)
            {
                NodeBase nodeBase = child.Tag as NodeBase;
                if (nodeBase is NodeMachiningSurfaceList)
                {
                    tnMachiningSurfaceList = child;
                    break;
                }
            }


			TreeNode tnSolution = null;
			if (tnMachiningSurfaceList != null)
			{
				// loop through all (SOLUTION) child nodes
                foreach (TreeNode node in tnMachiningSurfaceList.Nodes)
				{
					foreach (TreeNode child in node.Nodes)
					{
						// if it is the solution which is specified
						if (child.Text == solutionName)
						{
							tnSolution = child;
							// This break leaves only the inner loop, so the outer loop keeps
							// scanning and a later node with the same text replaces an earlier
							// match.
							break;
						}
					}
				}
			}
			
			WizardData wizardData;
			if (tnSolution != null)
			{
				NodeMachiningSurfaceSolution node = tnSolution.Tag as NodeMachiningSurfaceSolution;
				wizardData = node.GetSolutionWizardData();
			}
			else
			{
				// Used when nothing matches, including when GetFirstValidSolutionName returned an
				// empty string.
				wizardData = new WizardData(0, 0); // default data
			}

			return wizardData;
		}

        /// <summary>
        /// Cancelling the folder picker leaves the path text unchanged.
        /// </summary>
        private void btnPath_Click(object sender, System.EventArgs e)
        {
            using (FolderBrowserDialog browserDlg = new FolderBrowserDialog())
            {
                if (browserDlg.ShowDialog() == DialogResult.OK)
                {
                    tbPathName.Text = browserDlg.SelectedPath;
                }
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Does nothing when either text box is empty.
            if (_lgTask != null && this.tbPathName.Text != "" && this.tbProgramName.Text != "")
            {
                string path = tbPathName.Text;
                string fileName = this.tbProgramName.Text;

                // Trailing backslashes are stripped so exactly one separator is added; e.g.
                // "C:\RWMDefault\" with "RWM_A_B" becomes "C:\RWMDefault\RWM_A_B".
                path = path.TrimEnd('\\');
                path += "\\" + fileName;

                if (System.IO.Directory.Exists(path))
                {
                    DialogResult result = MessageBox.Show("This folder already contained a folder named " + fileName + ".\nDo you want to replace the folder?", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // Yes exports into the existing folder, No returns focus to the name box so
                    // another name can be typed, and Cancel closes the dialog without exporting.
                    switch (result)
                    {
                        case DialogResult.Yes:
                            ExportRWMProgram(path, fileName);
                            break;
                        case DialogResult.No:
                            tbProgramName.Focus();
                            break;
                        case DialogResult.Cancel:
                            this.DialogResult = DialogResult.Cancel;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    ExportRWMProgram(path, fileName);
                }
            }
        }

        private void ExportRWMProgram(string path, string fileName)
        {
            // Read at export time, so a mode the user changed after the suggestion is what gets
            // exported.
            _robotProcessType = cbFCProcessType.SelectedItem != null ? ((MachiningProcessType)cbFCProcessType.SelectedItem) : ((MachiningProcessType)cbFCProcessType.Items[_selectedIndex]);
            string solutionName = GetFirstValidSolutionName(_robotProcessType);

            // find the related machinig solution wizard data
            WizardData wizardData = GetWizardDataBySolutionName(solutionName);
            _fcPara = wizardData.MachiningInfo.MachiningFCParameter;
            _fcSpdChgPara = wizardData.MachiningInfo.MachiningFCSpdChgParameter;

            // Used here only as the label for the log entry.
            string undoDescription = UserMessage.GetUndoStepName(_lgTask.Task.Name, "Export RWM");

            if (_lgTask.ExportRWMInterface(path, fileName, _robotProcessType,_fcPara,_fcSpdChgPara))
            {
                // On success the dialog hides before the message box so the box stands alone, then
                // closes and logs; on failure the dialog stays open for another try.
                DialogResult = DialogResult.OK;
                this.Hide();

                System.Windows.Forms.MessageBox.Show("Export RWM sucessfully!", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
                MainClass.OutputLog(LogMessageSeverity.Information, undoDescription, ResManager.GetString("_SUCCEED"));
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Export RWM failed!", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                MainClass.OutputLog(LogMessageSeverity.Error, undoDescription, ResManager.GetString("_FAILED"));
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a modal form closes it.
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForceControlExportForm));
            this.labelFCProcessType = new System.Windows.Forms.Label();
            this.labelPath = new System.Windows.Forms.Label();
            this.tbPathName = new System.Windows.Forms.TextBox();
            this.btnPath = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tbProgramName = new System.Windows.Forms.TextBox();
            this.labelProgram = new System.Windows.Forms.Label();
            this.cbFCProcessType = new System.Windows.Forms.ComboBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.rtbStatus = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // labelFCProcessType
            // 
            this.labelFCProcessType.AutoSize = true;
            this.labelFCProcessType.Location = new System.Drawing.Point(5, 20);
            this.labelFCProcessType.Name = "labelFCProcessType";
            this.labelFCProcessType.Size = new System.Drawing.Size(85, 13);
            this.labelFCProcessType.TabIndex = 3;
            this.labelFCProcessType.Text = "FC ProcessType";
            // 
            // labelPath
            // 
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new System.Drawing.Point(9, 109);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(29, 13);
            this.labelPath.TabIndex = 4;
            this.labelPath.Text = "Path";
            // 
            // tbPathName
            // 
            this.tbPathName.Location = new System.Drawing.Point(92, 106);
            this.tbPathName.Name = "tbPathName";
            this.tbPathName.Size = new System.Drawing.Size(277, 20);
            this.tbPathName.TabIndex = 5;
            this.tbPathName.Text = "C:\\RWMDefault";
            // 
            // btnPath
            // 
            this.btnPath.Location = new System.Drawing.Point(380, 106);
            this.btnPath.Name = "btnPath";
            this.btnPath.Size = new System.Drawing.Size(32, 24);
            this.btnPath.TabIndex = 6;
            this.btnPath.Text = "...";
            this.btnPath.UseVisualStyleBackColor = true;
            this.btnPath.Click += new System.EventHandler(this.btnPath_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(268, 159);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(353, 159);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tbProgramName
            // 
            this.tbProgramName.Location = new System.Drawing.Point(92, 133);
            this.tbProgramName.Name = "tbProgramName";
            this.tbProgramName.Size = new System.Drawing.Size(277, 20);
            this.tbProgramName.TabIndex = 10;
            this.tbProgramName.Text = "RWMDefault";
            // 
            // labelProgram
            // 
            this.labelProgram.AutoSize = true;
            this.labelProgram.Location = new System.Drawing.Point(9, 136);
            this.labelProgram.Name = "labelProgram";
            this.labelProgram.Size = new System.Drawing.Size(46, 13);
            this.labelProgram.TabIndex = 9;
            this.labelProgram.Text = "Program";
            // 
            // cbFCProcessType
            // 
            this.cbFCProcessType.FormattingEnabled = true;
            this.cbFCProcessType.Location = new System.Drawing.Point(93, 14);
            this.cbFCProcessType.Name = "cbFCProcessType";
            this.cbFCProcessType.Size = new System.Drawing.Size(276, 21);
            this.cbFCProcessType.TabIndex = 11;
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(5, 41);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(37, 13);
            this.labelStatus.TabIndex = 12;
            this.labelStatus.Text = "Status";
            // 
            // rtbStatus
            // 
            this.rtbStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtbStatus.Location = new System.Drawing.Point(93, 41);
            this.rtbStatus.Name = "rtbStatus";
            this.rtbStatus.ReadOnly = true;
            this.rtbStatus.Size = new System.Drawing.Size(277, 59);
            this.rtbStatus.TabIndex = 13;
            this.rtbStatus.Text = "";
            // 
            // ForceControlExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(441, 193);
            this.Controls.Add(this.rtbStatus);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.cbFCProcessType);
            this.Controls.Add(this.tbProgramName);
            this.Controls.Add(this.labelProgram);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnPath);
            this.Controls.Add(this.tbPathName);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.labelFCProcessType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ForceControlExportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Machining";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
