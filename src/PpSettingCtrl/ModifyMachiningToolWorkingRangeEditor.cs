/*
 * Lets the user set a tool working range angle and a working center angle, either for one path
 * procedure or for every path of a surface solution; the tag of the selected tree node decides
 * which. UpdateCtrl loads the first path's tool frame, tool compensation and current angles into
 * the fields. Each change to the range value redraws a temporary arc preview around the tool
 * frame. Apply writes both angles to every stored path inside one undo step and rolls the step
 * back on any exception. Closing the editor removes the preview.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using static DRAVEVIO.Robotics.RobotStudio.Quantity;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    public class ModifyMachiningToolWorkingRangeEditor : SettingEditor
    {
        /// <summary>
        /// Paths changed on Apply: one entry for a path node, or every path call of a solution.
        /// Element 0 supplies the tool frame, the compensation and the owning task.
        /// </summary>
        private List<RsPathProcedure> _paths = null;
        /// <summary>
        /// Global frame of the tool data in the first move instruction of the first path. The
        /// preview is drawn around its origin, in its XY plane.
        /// </summary>
        private Math.Matrix4 _m4TCP;
        /// <summary>
        /// Tool compensation of the first path. The preview draws at 1.2 times this value and first
        /// raises zero or negative values to 0.01.
        /// </summary>
        private double _toolRadius = 0.0;

        /// <summary>
        /// Preview graphic now shown, or null. It is rebuilt on every redraw and removed on close.
        /// </summary>
        private IndicatorObject _indicatorWorkingRange;


        /// <summary>
        /// Node the editor was opened for. Its tag chooses solution or single-path mode, and its
        /// text ends the title.
        /// </summary>
        private TreeNode _selectTreeNode = null;

        private System.ComponentModel.IContainer components = null;
        private NumericUpDown numericUpDownRange;
        private Button btnClose;
        private Button btnApply;
        private CheckBox cbSetRange;
        private CheckBox cbToolCenter;
        private NumericUpDown numericUpDownToolCenter;

        public ModifyMachiningToolWorkingRangeEditor(TreeNode tn)
        {
            InitializeComponent();
            UpdateCtrl(tn);
        }

        public override string Title
        {
            get
            {
                // Reads _selectTreeNode, so it depends on UpdateCtrl having already run, as the
                // constructor ensures.
                return ResManager.GetString("TW_TITLE_ADJUST_PATH_RANGE_TOOL_WORK_POINT") + ResManager.GetString("TEXT_COLON_BLANK") + _selectTreeNode.Text;
            }
        }

        public override void ShowHelp()
        {
        }

        /// <summary>
        /// Close edit ctrl
        /// </summary>
        public override void CtrlClosingEdit()
        {
            // The preview lives in the 3D view, not in this control, so it must be removed
            // explicitly when editing ends.
            RemoveIndicator();
        }

        #region  Interface Method   /////////////////

        public override void UpdateCtrl(TreeNode tn)
        {
            // Captions are rebuilt on each update so they show the angle unit that is active now.
            cbSetRange.Text = ResManager.GetString("RIBBON_MODIFY_TOOL_WORKRANGE") + "(" + Angle.ActiveMeasuringUnit.DisplayName + ")";
            cbToolCenter.Text = ResManager.GetString("LABEL_TEXT_ROTATE_WORKING_POINT") + "(" + Angle.ActiveMeasuringUnit.DisplayName + ")";

            _selectTreeNode = tn as TreeNode;

            if (_selectTreeNode.Tag is NodeMachiningSurfaceSolution)
            {
                NodeMachiningSurfaceSolution nodeMachiningSurfaceSolution = _selectTreeNode.Tag as NodeMachiningSurfaceSolution;
                // All path calls of the solution are edited together. An empty or null list falls
                // to the disabled branch below.
                _paths = nodeMachiningSurfaceSolution.LgSurfaceSolutionProc.GetAllPathProcCalls();

                if (_paths != null && _paths.Count > 0)
                {
                    LgPath lGPath = new LgPath(_paths[0]);
                    RsToolData firstToolData = lGPath.GetToolDataInFirstMoveInstruction();
                    _m4TCP = firstToolData != null ? firstToolData.Frame.GlobalMatrix : Math.Matrix4.Identity;
                    _toolRadius = lGPath.GetToolCompensation();

                    // Values are held in SI units and converted to the display unit. The converted
                    // value must lie within the field's Minimum and Maximum, or the setter throws.
                    // Setting Value raises ValueChanged, which redraws the preview.
                    numericUpDownRange.Value = (decimal)Angle.ActiveMeasuringUnit.ConvertFromSI(lGPath.ToolWorkingRange);
                    numericUpDownToolCenter.Value = (decimal)Angle.ActiveMeasuringUnit.ConvertFromSI(lGPath.ToolWorkingPoint);

                    MainClass.PropertiesToolWindow.UpdateTitle(this);

                    this.Enabled = true;
                }
                else
                {
                    MainClass.PropertiesToolWindow.UpdateTitle(this);
                    // With no paths, _paths is empty, so the Apply code that uses _paths[0] cannot
                    // be reached through the disabled panel.
                    this.Enabled = false;
                    MessageBox.Show("It is invalid to modify the tool working range since there is no path in this solution!", ResManager.GetString("PP_APPNAME"));
                }
            }
            else if (_selectTreeNode.Tag is NodePathProcedure)
            {
                NodePathProcedure nodePathProcedure = _selectTreeNode.Tag as NodePathProcedure;
                _paths = new List<RsPathProcedure>();
                _paths.Add(nodePathProcedure.LgPath.Path);

                LgPath lGPath = new LgPath(_paths[0]);
                RsToolData firstToolData = lGPath.GetToolDataInFirstMoveInstruction();
                _m4TCP = firstToolData != null ? firstToolData.Frame.GlobalMatrix : Math.Matrix4.Identity;
                _toolRadius = lGPath.GetToolCompensation();

                numericUpDownRange.Value = (decimal)Angle.ActiveMeasuringUnit.ConvertFromSI(lGPath.ToolWorkingRange);
                numericUpDownToolCenter.Value = (decimal)Angle.ActiveMeasuringUnit.ConvertFromSI(lGPath.ToolWorkingPoint);

                MainClass.PropertiesToolWindow.UpdateTitle(this);

                this.Enabled = true;
            }
            else
            {
                // Any other tag leaves _paths and the tool frame as they were and only disables
                // the panel.
                this.Enabled = false;
            }

            // Redraws once the fields and the tool frame are loaded, because setting values that
            // did not change raises no event.
            UpdateIndicator();
        }
        #endregion

        private void cbToolCenter_CheckedChanged(object sender, EventArgs e)
        {
            // Only toggles whether the field can be edited. Apply reads the value either way.
            numericUpDownToolCenter.Enabled = cbToolCenter.Checked;
        }

        private void cbSetRange_CheckedChanged(object sender, EventArgs e)
        {
            numericUpDownRange.Enabled = cbSetRange.Checked;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Every path is processed through the task that owns the first path.
            LgTask lgTask = new LgTask(_paths[0].Parent as RsTask);

            // Builds a space-separated list of names for the undo label, e.g. "P1 P2 ".
            string paths = "";
            foreach (RsPathProcedure path in _paths)
            {
                paths += path.Name + " ";
            }


            // 1. Recording the undo step

            string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, ResManager.GetString("TOOL_WORK_RANGE_ADJUST"), paths);
            // Every station change until UndoStepEnd is grouped into this one undo step, and the
            // catch block rolls all of them back together.
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                // Stays disabled until the next successful preview redraw enables it again.
                btnApply.Enabled = false;

                double dAvailableAngleNew = Angle.ActiveMeasuringUnit.ConvertToSI(Convert.ToDouble(numericUpDownRange.Value));
                double toolCenterAngle = Angle.ActiveMeasuringUnit.ConvertToSI(Convert.ToDouble(numericUpDownToolCenter.Value));

                TreeNode nodeMachiningSurfaceSolution = null;
                NodeMachiningSurfaceSolution nodeSolution = null;
                WizardData solutionWizardData = null;

                if (_paths.Count > 0)
                {
                    LgPath lGPath = new LgPath(_paths[0]);
                    // 2.1 Update the node click store data.
                    PpBrowser tw = (MainClass.BrowserToolWindow).Control.Controls[0] as PpBrowser;

                    // Finds the tree node of the first path, then takes its parent's tag as the
                    // solution node.
                    nodeMachiningSurfaceSolution = tw.GetPathNodeByName(lgTask.ControllerIndex, lgTask.TaskIndex, _paths[0].Name);
                    nodeSolution = nodeMachiningSurfaceSolution.Parent.Tag as NodeMachiningSurfaceSolution;
                    solutionWizardData = nodeSolution.GetSolutionWizardData();
                }

                if (_selectTreeNode.Tag is NodeMachiningSurfaceSolution && _paths.Count > 0)
                {
                    // Only the range is stored in the solution's wizard data, and only in solution
                    // mode. The center angle goes only to the paths.
                    solutionWizardData.TargetAndPathInfo.ToolAvailableMachiningAngle = dAvailableAngleNew;

                    nodeSolution.SetSolutionWizardData(solutionWizardData);
                }

                foreach (RsPathProcedure path in _paths)
                {
                    LgPath lGPath = new LgPath(path);
                    // 2. Create coordinate system matrix

                    Math.Matrix4 m4ControllerToBase;
                    Math.Matrix4 m4ControllerTool;
                    Math.Matrix4 m4BaseToTool;
                    // Identity is kept for any matrix whose source is absent: no mechanism, or no
                    // tool data on the first move.
                    m4ControllerToBase = m4ControllerTool = m4BaseToTool = Math.Matrix4.Identity;

                    RsToolData firstMoveToolData = lGPath.GetToolDataInFirstMoveInstruction();

                    if (lgTask.Task.Mechanism != null)
                    {
                        if (firstMoveToolData != null)
                        {
                            // Activates the first move's tool and sends the robot home before
                            // frames are read, so the global matrices below reflect that tool at
                            // the home pose.
                            lgTask.Task.ActiveTool = firstMoveToolData;
                        }

                        lgTask.Task.JumpHome();

                        RsToolData toolData = lgTask.Task.DataDeclarations["tool0"] as RsToolData;
                        // The frame of the task's tool0 declaration is passed as the controller
                        // tool matrix.
                        m4ControllerTool = toolData.Frame.GlobalMatrix;
                        m4ControllerToBase = (lgTask.Task.Mechanism as GraphicComponent).Transform.GlobalMatrix;
                    }

                    if (firstMoveToolData != null)
                    {
                        m4BaseToTool = firstMoveToolData.Frame.GlobalMatrix;
                    }

                    // Each path gets the same center and range, with matrices computed for that
                    // path's own first-move tool.
                    lGPath.SetWorkingPointAndRange(toolCenterAngle, dAvailableAngleNew, m4ControllerToBase, m4BaseToTool, m4ControllerTool);

                    // 5.2.2 Update node click store data
                    PpBrowser tw = (MainClass.BrowserToolWindow).Control.Controls[0] as PpBrowser;
                    TreeNode nodePath = tw.GetPathNodeByName(lgTask.ControllerIndex, lgTask.TaskIndex, path.Name);
                    NodePathProcedure nodePathProcedure = nodePath.Tag as NodePathProcedure;
                    // Refreshes the path's tree node so it shows the new values.
                    nodePathProcedure.UpdateTreeNode(nodePath);

                }

                MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so the undo step is always closed.
                MainClass.UndoStepEnd();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }

        private void numericUpDownRange_ValueChanged(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        private void numericUpDownToolCenter_ValueChanged(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        /// <summary>
        /// Draws the span of the range as an arc around the TCP, plus two radial lines back to it.
        /// Example: range 90°, center 10° gives rotations of -35°, 10° and 55° about the tool Z
        /// axis.
        /// </summary>
        private void UpdateIndicator()
        {
            RemoveIndicator();

            try
            {
                // Keeps the arc radius non-zero so the three points stay apart. The 0.01 also
                // persists in the field.
                if (_toolRadius <= 0.0)
                {
                    _toolRadius = 0.01;
                }

                double toolAvailableAngle = Angle.ActiveMeasuringUnit.ConvertToSI(Convert.ToDouble(numericUpDownRange.Value));
                double toolCenterAngle = Angle.ActiveMeasuringUnit.ConvertToSI(Convert.ToDouble(numericUpDownToolCenter.Value));

                // Each of the three rotations below starts from the same stored tool frame.
                Math.Matrix4 m4TCP = _m4TCP;

                Math.Vector3 vtPathStart = new Math.Vector3();
                Math.Vector3 vtPathMiddle = new Math.Vector3();
                Math.Vector3 vtPathEnd = new Math.Vector3();

                Math.Vector3 v3TCP = m4TCP.Translation;

                Math.Matrix4 mTCPStart = m4TCP;

                // Rotates about the frame's own Z axis through its origin. The point is the origin
                // plus the rotated Y axis scaled by 1.2 times the radius, e.g. radius 0.005 gives
                // 0.006.
                mTCPStart.Rotate(mTCPStart.Translation, mTCPStart.GetAxisVector(Math.Axis.Az), (toolCenterAngle - toolAvailableAngle / 2));
                vtPathStart = v3TCP + mTCPStart.GetAxisVector(Math.Axis.Ay).Multiply(_toolRadius * 1.2);

                Math.Matrix4 mTCPMiddle = m4TCP;

                mTCPMiddle.Rotate(mTCPMiddle.Translation, mTCPMiddle.GetAxisVector(Math.Axis.Az), toolCenterAngle);
                vtPathMiddle = v3TCP + mTCPMiddle.GetAxisVector(Math.Axis.Ay).Multiply(_toolRadius * 1.2);

                Math.Matrix4 mTCPEnd = m4TCP;

                mTCPEnd.Rotate(mTCPEnd.Translation, mTCPEnd.GetAxisVector(Math.Axis.Az), (toolCenterAngle + toolAvailableAngle / 2));
                vtPathEnd = v3TCP + mTCPEnd.GetAxisVector(Math.Axis.Ay).Multiply(_toolRadius * 1.2);

                Part part = new Part();

                // An arc needs three distinct points. A range of 0 or 360 puts the start on the
                // end, so only the radial lines are drawn.
                if (!vtPathStart.AlmostEquals(vtPathEnd) && !vtPathStart.AlmostEquals(vtPathMiddle) && !vtPathEnd.AlmostEquals(vtPathMiddle))
                {
                    // When start and middle are at most 0.0002 apart, a straight line replaces the
                    // arc.
                    if (vtPathStart.Distance(vtPathMiddle) > 0.0002)
                    {
                        Body ab = Body.CreateArc(vtPathStart, vtPathEnd, vtPathMiddle);
                        part.Bodies.Add(ab);
                    }
                    else
                    {
                        Body ab = Body.CreateLine(vtPathStart, vtPathEnd);
                        part.Bodies.Add(ab);
                    }
                }


                // Radial lines close the wedge back to the TCP and are skipped when a point
                // coincides with it.
                if (!vtPathStart.AlmostEquals(v3TCP))
                {
                    Body ab = Body.CreateLine(vtPathStart, v3TCP);
                    part.Bodies.Add(ab);
                }

                if (!vtPathEnd.AlmostEquals(v3TCP))
                {
                    Body ab = Body.CreateLine(vtPathEnd, v3TCP);
                    part.Bodies.Add(ab);
                }

                this._indicatorWorkingRange = IndicatorObject.CreateIndicator_FromPart(part, 1.0);
                // Apply becomes usable again only after a preview has been built.
                btnApply.Enabled = true;
            }
            catch (Exception)
            {
                // On any failure no preview is left, and Apply keeps its previous state.
                RemoveIndicator();
            }
        }
        private void RemoveIndicator()
        {
            if (this._indicatorWorkingRange != null)
            {
                this._indicatorWorkingRange.Remove();
                // Cleared so a second remove call does nothing.
                this._indicatorWorkingRange = null;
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
            this.numericUpDownRange = new System.Windows.Forms.NumericUpDown();
            this.cbSetRange = new System.Windows.Forms.CheckBox();
            this.cbToolCenter = new System.Windows.Forms.CheckBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.numericUpDownToolCenter = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownToolCenter)).BeginInit();
            this.SuspendLayout();
            // 
            // numericUpDownRange
            // 
            this.numericUpDownRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownRange.Location = new System.Drawing.Point(1, 23);
            this.numericUpDownRange.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.numericUpDownRange.Name = "numericUpDownRange";
            this.numericUpDownRange.Size = new System.Drawing.Size(212, 20);
            this.numericUpDownRange.TabIndex = 2;
            this.numericUpDownRange.ValueChanged += new System.EventHandler(this.numericUpDownRange_ValueChanged);
            // 
            // cbSetRange
            // 
            this.cbSetRange.AutoSize = true;
            this.cbSetRange.Checked = true;
            this.cbSetRange.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSetRange.Location = new System.Drawing.Point(0, 3);
            this.cbSetRange.Name = "cbSetRange";
            this.cbSetRange.Size = new System.Drawing.Size(125, 17);
            this.cbSetRange.TabIndex = 1;
            this.cbSetRange.Text = "Tool Working Range";
            this.cbSetRange.UseVisualStyleBackColor = true;
            this.cbSetRange.CheckedChanged += new System.EventHandler(this.cbSetRange_CheckedChanged);
            // 
            // cbToolCenter
            // 
            this.cbToolCenter.AutoSize = true;
            this.cbToolCenter.Checked = true;
            this.cbToolCenter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbToolCenter.Location = new System.Drawing.Point(2, 49);
            this.cbToolCenter.Name = "cbToolCenter";
            this.cbToolCenter.Size = new System.Drawing.Size(124, 17);
            this.cbToolCenter.TabIndex = 3;
            this.cbToolCenter.Text = "Tool Working Center";
            this.cbToolCenter.UseVisualStyleBackColor = true;
            this.cbToolCenter.CheckedChanged += new System.EventHandler(this.cbToolCenter_CheckedChanged);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(58, 95);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 24);
            this.btnApply.TabIndex = 5;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(138, 95);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 24);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // numericUpDownToolCenter
            // 
            this.numericUpDownToolCenter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownToolCenter.Location = new System.Drawing.Point(0, 69);
            this.numericUpDownToolCenter.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.numericUpDownToolCenter.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            int.MinValue});
            this.numericUpDownToolCenter.Name = "numericUpDownToolCenter";
            this.numericUpDownToolCenter.Size = new System.Drawing.Size(213, 20);
            this.numericUpDownToolCenter.TabIndex = 4;
            this.numericUpDownToolCenter.ValueChanged += new System.EventHandler(this.numericUpDownToolCenter_ValueChanged);
            // 
            // ModifyMachiningToolWorkingRangeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.cbSetRange);
            this.Controls.Add(this.numericUpDownRange);
            this.Controls.Add(this.cbToolCenter);
            this.Controls.Add(this.numericUpDownToolCenter);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnApply);
            this.Name = "ModifyMachiningToolWorkingRangeEditor";
            this.Size = new System.Drawing.Size(220, 134);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownToolCenter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
