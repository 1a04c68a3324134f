/*
 * Lets the user view and change the machining contact force of either a whole surface solution or
 * a single path picked in the tree. UpdateCtrl reads the selected node and looks up its
 * application property. For the Machining and Machining_SpdChg processes it fills _paths with the
 * affected paths and shows the first path's force in the numeric box, enabling the panel.
 * btnApply_Click reuses _paths and the node kept in _selectTreeNode. Inside one undo step it
 * range-checks the value in SI units, writes it to the solution's wizard data when a solution is
 * selected, and sets it on every path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    public partial class ModifyMachiningForceEditor : SettingEditor
    {
        #region Data Member

        // Old machining force
        private double _oldForce;

        // Forces are shown in the active force unit.
        private static MeasuringUnit ActiveMeasuringUnit { get { return Quantity.Force.ActiveMeasuringUnit; } }

        /// <summary>
        /// Read from the solution's force-control parameters each time Apply runs.
        /// </summary>
        private double _zeroContactValue;

        /// <summary>
        /// The paths the force is read from and written to: every path call of a solution, or the
        /// single path of a path node. btnApply_Click indexes [0] and iterates it, so UpdateCtrl
        /// must have filled it first.
        /// </summary>
        private List<RsPathProcedure> _paths;

        // The node selected by the user in the tree
        private TreeNode _selectTreeNode;

        #endregion Data Member

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first, because UpdateCtrl sets the texts and values of the
        /// designer controls.
        /// </summary>
        public ModifyMachiningForceEditor(TreeNode treeNode)
        {
            InitializeComponent();
            this.UpdateCtrl(treeNode);
        }

        #endregion Constructors

        #region implementation of abstract methods

        /// <summary>
        /// Joins the resource title, the colon separator and the selected node's text. It needs
        /// _selectTreeNode, which UpdateCtrl sets before it calls UpdateTitle.
        /// </summary>
        public override string Title
        {
            get
            {
                return ResManager.GetString("ModifyForce_Title") + ResManager.GetString("TEXT_COLON_BLANK") + _selectTreeNode.Text;
            }
        }

        public override void ShowHelp()
        {
        }

        public override void CtrlClosingEdit()
        {
        }

        /// <summary>
        /// Runs from the constructor and can run again for another node. It re-localizes the
        /// labels, then decides from the node type and the process type whether editing is allowed.
        /// Forces are stored in SI (N) and shown converted to the active unit.
        /// </summary>
        public override void UpdateCtrl(TreeNode tn)
        {
            _setForceLabel.Text = ResManager.GetString("ModifyForce_SetForceLabel") + " (" + ActiveMeasuringUnit.DisplayName + ")";
            _btnApply.Text = ResManager.GetString("BTN_APPLY");
            _btnClose.Text = ResManager.GetString("BTN_CLOSE");

            // Stored first, because Title and btnApply_Click both read it later.
            _selectTreeNode = tn;
            ApplicationProperty application = null;

            //所选择的节点为Solve节点则修改Solve内所有Path的力值
            if (_selectTreeNode.Tag is NodeMachiningSurfaceSolution)
            {
                NodeMachiningSurfaceSolution nodeSolution = _selectTreeNode.Tag as NodeMachiningSurfaceSolution;
                LgTask task = new LgTask(nodeSolution.RsData);
                // The application property is found in the task by the name kept on the solution.
                // Its process type selects the branch below.
                application = ApplicationProperty.GetApplicationProperty(task.Task, nodeSolution.LgSurfaceSolutionProc.ApplicationPropertyName);

                if (application != null)//若解析残缺
                {
                    if (application.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg)
                    {
                        LgPath lgPath = nodeSolution.LgSurfaceSolutionProc;
                        // Learning paths are refused only for the speed-change process; for them
                        // the panel is disabled.
                        if (!lgPath.IsLearningPath)
                        {
                            // Every path call of the solution is collected, and Apply later gives
                            // all of them the new force.
                            _paths = nodeSolution.LgSurfaceSolutionProc.GetAllPathProcCalls();
                            if (_paths != null && _paths.Count > 0)//If no path found, but Solve is there in the tree, should not be found
                            {
                                // Only the first path's force is shown, so a solution whose paths
                                // differ displays the first one's value.
                                LgPath lgP = new LgPath(_paths[0]);
                                _oldForce = lgP.GetForce();
                                // GetForce returns SI, converted here to the active unit. Setting
                                // Value outside the control's range of 0 to 100000 throws, so the
                                // converted force must fall inside it.
                                _machiningForceCtrl.Value = (decimal)ActiveMeasuringUnit.ConvertFromSI(_oldForce);
                                _btnApply.Enabled = true;

                                //Toolwindow的title更新
                                MainClass.PropertiesToolWindow.UpdateTitle(this);

                                this.Enabled = true;
                            }
                            else
                            {
                                MainClass.PropertiesToolWindow.UpdateTitle(this);
                                // With no path to edit, the panel is disabled and the box reset to
                                // 0 once the user has been warned.
                                this.Enabled = false;
                                MessageBox.Show("It is invalid to modify the force value since there is no path in this solution!", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                _machiningForceCtrl.Value = 0;
                            }
                        }
                        else
                        {
                            this.Enabled = false;
                        }
                    }
                    else if (application.RobotProcessType == PpRobotProcess.RobotProcessType.Machining)
                    {
                        // Same as the speed-change branch, but without the learning-path check.
                        _paths = nodeSolution.LgSurfaceSolutionProc.GetAllPathProcCalls();
                        if (_paths != null && _paths.Count > 0)//若无数据点 但树中有Solve 可能是找不到的情况
                        {
                            LgPath lgP = new LgPath(_paths[0]);
                            _oldForce = lgP.GetForce();
                            _machiningForceCtrl.Value = (decimal)ActiveMeasuringUnit.ConvertFromSI(_oldForce);
                            _btnApply.Enabled = true;

                            //Toolwindow的title更新
                            MainClass.PropertiesToolWindow.UpdateTitle(this);

                            this.Enabled = true;
                        }
                        else
                        {
                            MainClass.PropertiesToolWindow.UpdateTitle(this);
                            this.Enabled = false;
                            MessageBox.Show("It is invalid to modify the force value since there is no path in this solution!", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            _machiningForceCtrl.Value = 0;
                        }
                    }
                    else
                        this.Enabled = false;
                }
                else
                    this.Enabled = false;
            }
            else if (_selectTreeNode.Tag is NodePathProcedure)
            {   //所选节点为一个path节点 则修改这个Path的力值
                NodePathProcedure nodePath = _selectTreeNode.Tag as NodePathProcedure;
                LgTask task = new LgTask(nodePath.RsData);
                // The application property is looked up in the same way, by the name kept on this
                // path.
                application = ApplicationProperty.GetApplicationProperty(task.Task, nodePath.LgPath.ApplicationPropertyName);

                if (application != null)//若解析残缺
                {
                    if (application.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg)
                    {
                        if (!nodePath.LgPath.IsLearningPath)
                        {
                            // For a path node, _paths holds just this one path, so Apply changes
                            // only it.
                            _paths = new List<RsPathProcedure>();
                            _paths.Add(nodePath.LgPath.Path);

                            LgPath lgP = new LgPath(_paths[0]);
                            _oldForce = lgP.GetForce();
                            _machiningForceCtrl.Value = (decimal)ActiveMeasuringUnit.ConvertFromSI(_oldForce);
                            _btnApply.Enabled = true;

                            //Toolwindow的title更新
                            MainClass.PropertiesToolWindow.UpdateTitle(this);

                            this.Enabled = true;
                        }
                        else
                        {
                            this.Enabled = false;
                        }
                    }
                    else if (application.RobotProcessType == PpRobotProcess.RobotProcessType.Machining)
                    {
                        _paths = new List<RsPathProcedure>();
                        _paths.Add(nodePath.LgPath.Path);

                        LgPath lgP = new LgPath(_paths[0]);
                        _oldForce = lgP.GetForce();
                        _machiningForceCtrl.Value = (decimal)ActiveMeasuringUnit.ConvertFromSI(_oldForce);
                        _btnApply.Enabled = true;

                        //Toolwindow的title更新
                        MainClass.PropertiesToolWindow.UpdateTitle(this);

                        this.Enabled = true;
                    }
                    else
                        this.Enabled = false;
                }
                else
                    this.Enabled = false;
            }
            else
                this.Enabled = false;
        }

        /// <summary>
        /// The undo step is opened before the try, so the finally always closes it, and a failure
        /// rolls back whatever was already written to the paths or the wizard data.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // The task comes from the first path's parent. The undo name lists every path name
            // followed by a space, e.g. "P1 P2 " for two paths.
            LgTask lgTask = new LgTask(_paths[0].Parent as RsTask);
            string pathname = "";
            foreach (RsPathProcedure path in _paths)
            {
                pathname = pathname + path.Name + " ";
            }
            string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Modify machining force", pathname);
            MainClass.UndoStepStart(undoStepName, false);

            try
            {
                // Stays disabled until the value changes again, since ValueChanged re-enables it.
                _btnApply.Enabled = false;
                NodeMachiningSurfaceSolution machiningSurfaceSolutionNode = null;
                if (_selectTreeNode.Tag is NodeMachiningSurfaceSolution)  //应用界面的力值修改
                {
                    machiningSurfaceSolutionNode = _selectTreeNode.Tag as NodeMachiningSurfaceSolution;
                }
                else if (_selectTreeNode.Tag is NodePathProcedure)  //树节点选择处的力值修改
                {
                    // For a path node, the solution is taken from the parent tree node. Its wizard
                    // data is read for the process type even though only the path is changed.
                    machiningSurfaceSolutionNode = _selectTreeNode.Parent.Tag as NodeMachiningSurfaceSolution;
                }

                WizardData wizardData = machiningSurfaceSolutionNode.GetSolutionWizardData();
                ApplicationProperty app = ApplicationProperty.GetApplicationProperty(wizardData.Task, wizardData.MachiningInfo.MachiningApplicationProperty);
                _zeroContactValue = wizardData.MachiningInfo.MachiningFCParameter.ZeroContactValue;

                // The process type here comes from the wizard data's application property, not
                // from the one UpdateCtrl looked up for the node.
                if (app.RobotProcessType == PpRobotProcess.RobotProcessType.Machining)
                {
                    // The range 0 to 1000 N is checked after converting to SI: 500 N passes, while
                    // 1200 N shows a warning and writes nothing. The undo step is still opened and
                    // closed.
                    if (ActiveMeasuringUnit.ConvertToSI((double)_machiningForceCtrl.Value) >= 0 && ActiveMeasuringUnit.ConvertToSI((double)_machiningForceCtrl.Value) <= 1000)
                    {
                        // Only a solution node updates the stored wizard force, so editing one
                        // path leaves the solution's parameter as it was.
                        if (_selectTreeNode.Tag is NodeMachiningSurfaceSolution && _paths.Count > 0)
                        {
                            wizardData.MachiningInfo.MachiningFCParameter.Force = ActiveMeasuringUnit.ConvertToSI((double)_machiningForceCtrl.Value);
                            machiningSurfaceSolutionNode.SetSolutionWizardData(wizardData); //机械工艺节点参数的修改 当右键编辑的时候 整个Solve的参数应显示不变
                        }

                        // The same SI value goes to every path, each wrapped in an LgPath to write
                        // it.
                        double newForce = ActiveMeasuringUnit.ConvertToSI((double)_machiningForceCtrl.Value);
                        foreach (RsPathProcedure path in _paths)
                        {
                            LgPath lgPath = new LgPath(path);
                            lgPath.SetMachiningForce(newForce, app);
                        }

                        MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
                        // Becomes the new baseline only after every path has taken the force.
                        _oldForce = newForce;
                    }
                    else
                        MessageBox.Show(ResManager.GetString("FCPARAM_ForceBadValue"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                else if (app.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg)
                {
                    // Same check and flow as the Machining branch, except that the solution value
                    // goes to the speed-change parameter's Reference instead of Force.
                    if (ActiveMeasuringUnit.ConvertToSI((double)_machiningForceCtrl.Value) >= 0 && ActiveMeasuringUnit.ConvertToSI((double)_machiningForceCtrl.Value) <= 1000)
                    {
                        if (_selectTreeNode.Tag is NodeMachiningSurfaceSolution && _paths.Count > 0)
                        {
                            wizardData.MachiningInfo.MachiningFCSpdChgParameter.Reference = ActiveMeasuringUnit.ConvertToSI((double)_machiningForceCtrl.Value);
                            machiningSurfaceSolutionNode.SetSolutionWizardData(wizardData); //机械工艺节点参数的修改 当右键编辑的时候 整个Solve的参数应显示不变
                        }

                        double newForce = ActiveMeasuringUnit.ConvertToSI((double)_machiningForceCtrl.Value);
                        foreach (RsPathProcedure path in _paths)
                        {
                            LgPath lgPath = new LgPath(path);
                            lgPath.SetMachiningForce(newForce, app);
                        }

                        MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
                        _oldForce = newForce;
                    }
                    else
                        MessageBox.Show(ResManager.GetString("FCPARAM_ForceBadValue"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }



            }
            catch (Exception ex)
            {
                //Undo on failure
                MainClass.UndoStepRollback();

                // The exception message is appended to the failure text in the log.
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                // Runs on success, warning and failure alike, so every UndoStepStart is paired
                // with an end.
                MainClass.UndoStepEnd();
            }
        }

        private void _btnClose_Click(object sender, EventArgs e)
        {
            // Closes the editor through the properties tool window that hosts it.
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }

        /// <summary>
        /// Any real change of value re-enables Apply, including the values UpdateCtrl sets in code.
        /// </summary>
        private void _machiningForceCtrl_ValueChanged(object sender, EventArgs e)
        {
            _btnApply.Enabled = true;
        }

        #endregion implementation of abstract methods
    }
}
