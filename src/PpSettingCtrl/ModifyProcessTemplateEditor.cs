/*
 * Lets the user switch the process template of a machining surface solution and its paths, and
 * keeps the solution path's FCDeact and FCCalib instructions in step with the chosen template.
 * UpdateCtrl stores the solution node, the solution path and the target paths. It then reads the
 * current template name from the first path and fills the drop-down with the task's process names,
 * preselecting the current one. Apply looks up the chosen template and asks the user to confirm.
 * Inside one undo step, it applies the template to the solution path and every target path,
 * records it in the solution's wizard data, and rebuilds or removes the force-control
 * instructions. Any exception rolls the step back and is logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    public class ModifyProcessTemplateEditor : SettingEditor
    {
        private IContainer components;
        /// <summary>
        /// Path procedure of the solution itself; it receives the template over instructions 0 to 0
        /// and carries the FCDeact and FCCalib instructions.
        /// </summary>
        private RsPathProcedure _solutionPath;
        /// <summary>
        /// Target paths: every path procedure call of the solution, or a one-item list with the
        /// selected path.
        /// </summary>
        private List<RsPathProcedure> _paths;
        /// <summary>
        /// Template name of the first target path; used to preselect the list and updated after a
        /// successful Apply.
        /// </summary>
        private string _oldProcessTypeName;
        private TreeNode _selectTreeNode;
        /// <summary>
        /// Solution whose wizard data Apply updates; for a path node it is taken from the parent
        /// node.
        /// </summary>
        private NodeMachiningSurfaceSolution _nodeSolution;
        private Label _selProcTemplateLabel;
        private Button _btnClose;
        private Button _btnApply;
        private ComboBox _selProcTemplateCtrl;

        public ModifyProcessTemplateEditor(TreeNode treeNode)
            : base()
        {
            InitializeComponent();
            // UpdateCtrl must follow InitializeComponent because it fills controls that call
            // creates.
            this.UpdateCtrl(treeNode);
        }
        /// <summary>
        /// return the Title of SettingEditor
        /// </summary>
        public override string Title
        {
            get
            {
                // Depends on _selectTreeNode, which UpdateCtrl sets.
                return ResManager.GetString("ModifyProcTemp_Title")
                    + ResManager.GetString("TEXT_COLON_BLANK") + _selectTreeNode.Text;
            }
        }
        public override void ShowHelp()
        {
            return;
        }
        /// <summary>
        /// The relevant action taken on closing setting editor.
        /// </summary>
        public override void CtrlClosingEdit()
        {
        }

        /// <summary>
        /// update the ctrl
        /// </summary>
        /// <param name="tn">the tree node for modify path</param>
        public override void UpdateCtrl(TreeNode tn)
        {
            //set the label
            _selProcTemplateLabel.Text = ResManager.GetString("RIBBON_MODIFY_PROCESS_TEMPLATE");

            //set the button
            _btnApply.Text = ResManager.GetString("BTN_APPLY");
            _btnClose.Text = ResManager.GetString("BTN_CLOSE");

            _selectTreeNode = tn;
            if (_selectTreeNode.Tag is NodeMachiningSurfaceSolution)
            {
                _nodeSolution = _selectTreeNode.Tag as NodeMachiningSurfaceSolution;
                // Read even when the solution has no paths, but then the editor is disabled, so
                // Apply can't use it.
                _solutionPath = _nodeSolution.LgSurfaceSolutionProc.Path;
                _paths = _nodeSolution.LgSurfaceSolutionProc.GetAllPathProcCalls();
                if ((_paths != null) && (_paths.Count > 0))
                {
                    LgPath lgPath = new LgPath(_paths[0]);
                    _oldProcessTypeName = lgPath.ApplicationPropertyName;
                    // Cleared before refilling so repeated UpdateCtrl calls don't stack duplicate
                    // names.
                    _selProcTemplateCtrl.Items.Clear();
                    LgTask task = new LgTask(lgPath.Task);
                    ArrayList alNames = task.GetNamesForAllPpProcesses();
                    if (alNames.Count > 0)
                    {
                        for (int i = 0; i < alNames.Count; i++)
                        {
                            _selProcTemplateCtrl.Items.Add(alNames[i]);
                            // If no name matches the current template, nothing is selected.
                            if ((string)alNames[i] == _oldProcessTypeName)
                            {
                                // Count - 1 is the index of the item just added: for names A, B, C
                                // with B current, index 1 is selected. Selecting also fires
                                // SelectedIndexChanged, which enables Apply.
                                _selProcTemplateCtrl.SelectedIndex = _selProcTemplateCtrl.Items.Count - 1;
                            }
                        }
                    }
                    _btnApply.Enabled = true;
                    MainClass.PropertiesToolWindow.UpdateTitle(this);
                    this.Enabled = true;
                }
                else
                {
                    MainClass.PropertiesToolWindow.UpdateTitle(this);
                    this.Enabled = false;
                    MessageBox.Show("It is invalid to modify the machining template since there is no path in this solution!",
                           ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else if (_selectTreeNode.Tag is NodePathProcedure)
            {
                // A path node must sit directly under a solution node, since the solution is taken
                // from its parent.
                _nodeSolution = _selectTreeNode.Parent.Tag as NodeMachiningSurfaceSolution;
                _solutionPath = _nodeSolution.LgSurfaceSolutionProc.Path;
                NodePathProcedure nodePathProc = _selectTreeNode.Tag as NodePathProcedure;
                _paths = new List<RsPathProcedure>();
                _paths.Add(nodePathProc.LgPath.Path);
                LgPath lgPath = new LgPath(_paths[0]);
                _oldProcessTypeName = lgPath.ApplicationPropertyName;
                _selProcTemplateCtrl.Items.Clear();
                LgTask task = new LgTask(lgPath.Task);
                ArrayList alNames = task.GetNamesForAllPpProcesses();
                if (alNames.Count > 0)
                {
                    for (int i = 0; i < alNames.Count; i++)
                    {
                        _selProcTemplateCtrl.Items.Add(alNames[i]);
                        if ((string)alNames[i] == _oldProcessTypeName)
                        {
                            _selProcTemplateCtrl.SelectedIndex = _selProcTemplateCtrl.Items.Count - 1;
                        }
                    }
                }
                _btnApply.Enabled = true;
                MainClass.PropertiesToolWindow.UpdateTitle(this);
                this.Enabled = true;
            }
            else
            {
                this.Enabled = false;
            }
        }
        /// <summary>
        /// close button event method
        /// </summary>
        /// <param name="sender">the object that send the event</param>
        /// <param name="e">the incident parameter</param>
        private void _btnClose_Click(object sender, EventArgs e)
        {
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }
        /// <summary>
        /// apply button event method
        /// </summary>
        /// <param name="sender">the object that send the event</param>
        /// <param name="e">the incident parameter</param>
        private void _btnApply_Click(object sender, EventArgs e)
        {
            // The task comes from the solution path, not from the target paths.
            LgTask task = new LgTask(_solutionPath.Parent as RsTask);
            ApplicationProperty ap = ApplicationProperty.GetApplicationProperty(task.Task,
                _selProcTemplateCtrl.Text);
            // If the task has no template of that name, Apply returns before any change or undo
            // step.
            if (ap == null)
            {
                return;
            }
            if (ap.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg)
            {
                // This import runs before the confirmation and outside the undo step, so it stays
                // even when the user answers No.
                task.ImportActionInstructionIfNotPresentForSpdChg();
            }
            // Any answer but Yes stops here, with no change beyond the import above.
            if (MessageBox.Show(ResManager.GetString("MSG_DLG_MODIFY_MACHINING_TEMP_WARNNING"),
                ResManager.GetString("PP_APPNAME"), MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            string undoStepName = UserMessage.GetUndoStepName(task.Task.Name,
                "Modify machining template", _solutionPath.Name);
            // All changes below form one undo step, rolled back in the catch and closed in the
            // finally.
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                // Apply stays disabled until the selection changes or UpdateCtrl runs again.
                _btnApply.Enabled = false;

                LgPath lgPathInSln = new LgPath(_solutionPath);
                // The solution path gets the template over the range 0 to 0. Each target path gets
                // it over all its instructions: a path with 5 instructions uses 0 to 4.
                lgPathInSln.ApplyPpProcessTmpl(ap, 0, 0);
                foreach (RsPathProcedure pathProc in _paths)
                {
                    LgPath lgPath = new LgPath(pathProc);
                    lgPath.ApplyPpProcessTmpl(ap, 0, pathProc.Instructions.Count - 1);
                }
                WizardData wd = _nodeSolution.GetSolutionWizardData();
                // The wizard data records the template by the name shown in the list.
                wd.MachiningInfo.MachiningApplicationProperty = _selProcTemplateCtrl.Text;
                _nodeSolution.SetSolutionWizardData(wd);

                // Tool data is found by the name used on the first target path; its load data is
                // passed to FCCalib below.
                LgPath lgPathInFace = new LgPath(_paths[0]);
                string toolDataName = lgPathInFace.GetToolDataName();
                RsDataDeclaration rsDataDecl = null;
                lgPathInFace.Task.DataDeclarations.TryGetDataDeclaration(
                    toolDataName, out rsDataDecl);
                // If the name doesn't resolve to tool data, a machining template throws when the
                // load data is read below and the whole step is rolled back.
                RsToolData toolData = rsDataDecl as RsToolData;
                RsLoadData loadData = null;
                // Both machining template types get the force-control setup; every other type only
                // has it removed.
                if (ap.RobotProcessType == PpRobotProcess.RobotProcessType.Machining ||
                    ap.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg)
                {
                    //add FCDeact, FCCalib
                    loadData = toolData.LoadData;
                    RsInstruction[] insts = _solutionPath.Instructions.ToArray();
                    // The loop walks a copy made by ToArray, so removing from the live collection
                    // doesn't disturb it. Old FCCalib and FCDeact action instructions are removed
                    // first so the two added below are not duplicated.
                    foreach (RsInstruction inst in insts)
                    {
                        if (inst is RsActionInstruction)
                        {
                            if (inst.Name == "FCCalib" || inst.Name == "FCDeact")
                            {
                                _solutionPath.Instructions.Remove(inst);
                                continue;
                            }
                        }
                    }
                    // FCDeact is added before FCCalib, with 0 and 1 as their last arguments;
                    // FCCalib also gets the load data read above.
                    GeneratePathOnFace.AddMachiningFCDeactInstruction(task.Task, _solutionPath, 0);
                    GeneratePathOnFace.AddMachiningFCCalibInstruction(task.Task, _solutionPath, loadData, 1);
                }
                else
                {
                    //remove FCDeact, FCCalib
                    RsInstruction[] insts = _solutionPath.Instructions.ToArray();
                    // Same removal without re-adding, so switching to a non-machining template
                    // leaves no FCDeact or FCCalib in the solution path.
                    foreach (RsInstruction inst in insts)
                    {
                        if (inst is RsActionInstruction)
                        {
                            if (inst.Name == "FCCalib" || inst.Name == "FCDeact")
                            {
                                _solutionPath.Instructions.Remove(inst);
                                continue;
                            }
                        }
                    }
                }

                MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
                // Updated only after every step succeeded.
                _oldProcessTypeName = _selProcTemplateCtrl.Text;
            }
            catch (Exception error)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + error.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }
        private void _selProcTemplateCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any selection change, including the preselection in UpdateCtrl, enables Apply again.
            _btnApply.Enabled = true;
        }

        /// <summary>
        /// Dispose 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The drop-down is a DropDownList, so only names that UpdateCtrl added can be chosen and
        /// Text is always one of them.
        /// </summary>
        private void InitializeComponent()
        {
            this._selProcTemplateLabel = new System.Windows.Forms.Label();
            this._btnClose = new System.Windows.Forms.Button();
            this._btnApply = new System.Windows.Forms.Button();
            this._selProcTemplateCtrl = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _selProcTemplateLabel
            // 
            this._selProcTemplateLabel.AutoSize = true;
            this._selProcTemplateLabel.Location = new System.Drawing.Point(3, 9);
            this._selProcTemplateLabel.Name = "_selProcTemplateLabel";
            this._selProcTemplateLabel.Size = new System.Drawing.Size(125, 13);
            this._selProcTemplateLabel.TabIndex = 1;
            this._selProcTemplateLabel.Text = "Selete Process Template";
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.Location = new System.Drawing.Point(179, 61);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 24);
            this._btnClose.TabIndex = 4;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // _btnApply
            // 
            this._btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnApply.Location = new System.Drawing.Point(98, 61);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(75, 24);
            this._btnApply.TabIndex = 3;
            this._btnApply.Text = "Apply";
            this._btnApply.UseVisualStyleBackColor = true;
            this._btnApply.Click += new System.EventHandler(this._btnApply_Click);
            // 
            // _selProcTemplateCtrl
            // 
            this._selProcTemplateCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._selProcTemplateCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._selProcTemplateCtrl.FormattingEnabled = true;
            this._selProcTemplateCtrl.Location = new System.Drawing.Point(6, 25);
            this._selProcTemplateCtrl.Name = "_selProcTemplateCtrl";
            this._selProcTemplateCtrl.Size = new System.Drawing.Size(248, 21);
            this._selProcTemplateCtrl.TabIndex = 2;
            this._selProcTemplateCtrl.SelectedIndexChanged += new System.EventHandler(this._selProcTemplateCtrl_SelectedIndexChanged);
            // 
            // ModifyProcessTemplateEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._selProcTemplateCtrl);
            this.Controls.Add(this._selProcTemplateLabel);
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnApply);
            this.Name = "ModifyProcessTemplateEditor";
            this.Size = new System.Drawing.Size(257, 88);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
