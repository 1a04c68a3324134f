/*
 * Lets the user change the tool compensation offset on every path of a selected machining surface
 * solution, or on one selected path. UpdateCtrl runs from the constructor and again whenever the
 * selection changes. It stores the tree node and the list of target paths, then shows the first
 * path's offset converted from SI into the active length unit. On Apply, the shown value goes back
 * to SI and is written into the solution's wizard data (for a solution node) and into each path,
 * and the matching browser nodes are refreshed. All of this happens in one undo step that is
 * rolled back and logged if anything fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using static DRAVEVIO.Robotics.RobotStudio.Quantity;

namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    public class ModifyMachiningToolCompensationEditor : SettingEditor
    {
        /// <summary>
        /// Offset read from the first target path, in SI units, when the editor is filled; reset to
        /// the applied SI value after a successful Apply.
        /// </summary>
        private double _oldToolCompensation;
        /// <summary>
        /// Paths that Apply writes to: every path procedure call of the selected solution, or a
        /// one-item list holding the selected path.
        /// </summary>
        private List<RsPathProcedure> _paths;
        /// <summary>
        /// Node whose Tag picks the branch in UpdateCtrl and Apply, and whose Text ends the Title.
        /// </summary>
        private TreeNode _selectTreeNode;

        private IContainer components;
        private Button _btnClose;
        private Button _btnApply;
        private NumericUpDown _toolCompensationCtrl;
        private Label _toolCompensationLable;
       
        public ModifyMachiningToolCompensationEditor(TreeNode treeNode)
            : base()
        {
            InitializeComponent();     
            // UpdateCtrl must run after InitializeComponent, because it writes text and values
            // into the controls that call creates.
            this.UpdateCtrl(treeNode);
        }
        /// <summary>
        /// return the Title of SettingEditor
        /// </summary>
        public override string Title
        {
            get
            {
                // Reads _selectTreeNode, so it gives a usable title only once UpdateCtrl has
                // stored a node.
                return ResManager.GetString("TW_TITLE_MODIFY_TOOL_COMPENSATION")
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
            try
            {
                //set the label
                _toolCompensationLable.Text = ResManager.GetString("ModifyToolCompensation_SetToolCompensationLabel") +
                    " (" + Length.ActiveMeasuringUnit.DisplayName + ")";

                //set the button
                _btnApply.Text = ResManager.GetString("BTN_APPLY");
                _btnClose.Text = ResManager.GetString("BTN_CLOSE");
                // Stored before the type checks so Title and Apply see the node even when the
                // editor ends up disabled.
                _selectTreeNode = tn;
                if (_selectTreeNode.Tag is NodeMachiningSurfaceSolution)
                {
                    NodeMachiningSurfaceSolution nodeSolution = _selectTreeNode.Tag as NodeMachiningSurfaceSolution;
                    _paths = nodeSolution.LgSurfaceSolutionProc.GetAllPathProcCalls();
                    if ((_paths != null) && (_paths.Count > 0))
                    {
                        // Only the first path is read. If the paths hold different offsets, the
                        // field shows the first one's value and Apply overwrites all of them with
                        // it.
                        LgPath lgPath = new LgPath(_paths[0]);
                        _oldToolCompensation = lgPath.GetToolCompensation();
                        // The stored offset is in SI units and the field in the active length
                        // unit, so with millimetres shown a stored 0.005 appears as 5.00. A value
                        // outside the field's range makes the Value setter throw, which the catch
                        // below only logs.
                        _toolCompensationCtrl.Value = (decimal)Length.ActiveMeasuringUnit.ConvertFromSI(_oldToolCompensation);
                        _btnApply.Enabled = true;
                        // Called after _selectTreeNode is set so the window title picks up the new
                        // node's text.
                        MainClass.PropertiesToolWindow.UpdateTitle(this);
                        this.Enabled = true;
                    }
                    else
                    {
                        // With no paths the editor is disabled and the user warned, so Apply can't
                        // be pressed on an empty list.
                        MainClass.PropertiesToolWindow.UpdateTitle(this);
                        this.Enabled = false;
                        MessageBox.Show("It is invalid to modify the tool compensation value since there is no path in this solution!",
                               ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else if (_selectTreeNode.Tag is NodePathProcedure)
                {
                    NodePathProcedure nodePathProc = _selectTreeNode.Tag as NodePathProcedure;
                    // A single path still goes into a list so Apply handles both node types with
                    // the same loop.
                    _paths = new List<RsPathProcedure>();
                    _paths.Add(nodePathProc.LgPath.Path);
                    LgPath lgPath = new LgPath(_paths[0]);
                    _oldToolCompensation = lgPath.GetToolCompensation();
                    _toolCompensationCtrl.Value = (decimal)Length.ActiveMeasuringUnit.ConvertFromSI(_oldToolCompensation);
                    _btnApply.Enabled = true;
                    MainClass.PropertiesToolWindow.UpdateTitle(this);
                    this.Enabled = true;
                }
                else
                {
                    // Any other node type only disables the editor; _paths keeps whatever an
                    // earlier call stored.
                    this.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failure part-way leaves the controls partly
                // updated.
                MainClass.OutputLogDebug("UpdateCtrl", ResManager.GetString("_FAILED") + ex.Message);
            }
        }
        /// <summary>
        /// apply button event method
        /// </summary>
        /// <param name="sender">the object that send the event</param>
        /// <param name="e">the incident parameter</param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // The task comes from the first path, and every path is then looked up in the browser
            // under this task's controller and task indexes.
            LgTask task = new LgTask(_paths[0].Parent as RsTask);
            // Each name is followed by a space, so paths P1 and P2 give "P1 P2 ", which labels the
            // undo step and the log entries.
            string pathNames = "";
            foreach (RsPathProcedure path in _paths)
            {
                pathNames += path.Name + " ";
            }
            string undoStepName = UserMessage.GetUndoStepName(task.Task.Name, "Modify tool compensation" , pathNames);

            // Everything up to UndoStepEnd forms one undo step; on an exception the catch rolls it
            // back before the finally closes it.
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                // Apply stays disabled afterwards, after success or failure, until the value
                // changes or UpdateCtrl runs again.
                _btnApply.Enabled = false;
                if (_selectTreeNode.Tag is NodeMachiningSurfaceSolution
                  && _paths.Count > 0)
                {
                    LgPath lgPath = new LgPath(_paths[0]);
                    // The solution node is reached again through the browser tree, as the parent
                    // of the first path's node, rather than from _selectTreeNode.
                    PpBrowser ppBrowser = MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser;
                    TreeNode pathNode = ppBrowser.GetPathNodeByName(task.ControllerIndex, task.TaskIndex, _paths[0].Name);
                    NodeMachiningSurfaceSolution nodeSolution = pathNode.Parent.Tag as NodeMachiningSurfaceSolution;
                    WizardData wd = nodeSolution.GetSolutionWizardData();
                    // The wizard data is read, given the new SI offset and written back whole, so
                    // the solution's stored setup matches its paths.
                    wd.ToolAndWobjInfo.ToolCompensation = Length.ActiveMeasuringUnit.ConvertToSI((double)_toolCompensationCtrl.Value);

                    nodeSolution.SetSolutionWizardData(wd);
                }
                foreach (RsPathProcedure path in _paths)
                {
                    LgPath lgPath = new LgPath(path);
                    // Converted from the active unit back to SI, so 5.00 shown in millimetres is
                    // stored as 0.005.
                    double toolCompensation = Length.ActiveMeasuringUnit.ConvertToSI((double)_toolCompensationCtrl.Value);
                    lgPath.SetToolCompensation(toolCompensation);
                    PpBrowser ppBrowser = MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser;
                    TreeNode pathNode = ppBrowser.GetPathNodeByName(task.ControllerIndex, task.TaskIndex, path.Name);
                    NodePathProcedure nodePathProc = pathNode.Tag as NodePathProcedure;
                    // Redraws the path's tree node from the changed path.
                    nodePathProc.UpdateTreeNode(pathNode);
                }
                MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
                // Stored only after every path was written, so a failed Apply keeps the earlier
                // value.
                _oldToolCompensation = Length.ActiveMeasuringUnit.ConvertToSI((double)_toolCompensationCtrl.Value);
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
        /// <summary>
        /// close button event method
        /// </summary>
        /// <param name="sender">the object that send the event</param>
        /// <param name="e">the incident parameter</param>
        private void _btnClose_Click(object sender, EventArgs e)
        {
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }
        private void _toolCompensationCtrl_ValueChanged(object sender, EventArgs e)
        {
            // Any change, including the value set by UpdateCtrl, enables Apply again.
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
        /// The ValueChanged handler is wired here, so later changes to the field from code also
        /// enable Apply.
        /// </summary>
        private void InitializeComponent()
        {
            this._btnClose = new System.Windows.Forms.Button();
            this._btnApply = new System.Windows.Forms.Button();
            this._toolCompensationCtrl = new System.Windows.Forms.NumericUpDown();
            this._toolCompensationLable = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._toolCompensationCtrl)).BeginInit();
            this.SuspendLayout();
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.Location = new System.Drawing.Point(139, 61);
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
            this._btnApply.Location = new System.Drawing.Point(58, 61);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(75, 24);
            this._btnApply.TabIndex = 3;
            this._btnApply.Text = "Apply";
            this._btnApply.UseVisualStyleBackColor = true;
            this._btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // _toolCompensationCtrl
            // 
            this._toolCompensationCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._toolCompensationCtrl.DecimalPlaces = 2;
            this._toolCompensationCtrl.Location = new System.Drawing.Point(6, 26);
            this._toolCompensationCtrl.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._toolCompensationCtrl.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this._toolCompensationCtrl.Name = "_toolCompensationCtrl";
            this._toolCompensationCtrl.Size = new System.Drawing.Size(208, 20);
            this._toolCompensationCtrl.TabIndex = 2;
            this._toolCompensationCtrl.ValueChanged += new System.EventHandler(this._toolCompensationCtrl_ValueChanged);
            // 
            // _toolCompensationLable
            // 
            this._toolCompensationLable.AutoSize = true;
            this._toolCompensationLable.Location = new System.Drawing.Point(3, 9);
            this._toolCompensationLable.Name = "_toolCompensationLable";
            this._toolCompensationLable.Size = new System.Drawing.Size(98, 13);
            this._toolCompensationLable.TabIndex = 1;
            this._toolCompensationLable.Text = "Tool Compensation";
            // 
            // ModifyMachiningToolCompensationEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this._toolCompensationCtrl);
            this.Controls.Add(this._toolCompensationLable);
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnApply);
            this.Name = "ModifyMachiningToolCompensationEditor";
            this.Size = new System.Drawing.Size(217, 88);
            ((System.ComponentModel.ISupportInitialize)(this._toolCompensationCtrl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
