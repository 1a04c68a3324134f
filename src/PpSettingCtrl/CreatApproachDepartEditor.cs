/*
 * Dialog that creates a named approach/depart template for the robot task of the tree node it was
 * opened on. Editing the name or either count re-runs EnableCreate, which enables Create only for
 * an unused valid name and two positive counts. Create builds a style with that many default
 * targets, wraps it in a tree node under the templates node, registers it with the task, and logs
 * the result. All of this runs inside one undo step that is rolled back if anything throws.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;


namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    public partial class CreatApproachDepartEditor : SettingEditor
    {
        /// <summary>
        /// Tree node under which new template nodes are added. Its Tag supplies _nb.
        /// </summary>
        TreeNode _trApproachDepartTmpls;

        TreeNode _trAprchDpt;

        /// <summary>
        /// The template node data and style from the most recent Create; they are replaced on each
        /// click.
        /// </summary>
        NodeTemplateApproachDepart _ntad;
        ApproachDepartStyle _ads;

        /// <summary>
        /// Supplies the task lookup and the controller, task and path indices for new templates.
        /// </summary>
        NodeBase _nb;
        
        public CreatApproachDepartEditor()
        {
            InitializeComponent();
        }

        public CreatApproachDepartEditor(TreeNode tr)
        {
            InitializeComponent();
            _trApproachDepartTmpls = tr;
            _nb = tr.Tag as NodeBase;
            ToDoRefresh();
        }

        public override string Title { get { return ResManager.GetString("TW_TITLE_CREATE_APPROACH_DEPART_TEMPLATES"); } } 

        private void _NewDepartTargetsCount_ValueChanged(object sender, EventArgs e)
        {
            EnableCreate();
        }

        private void _NewApproachTargetsCount_ValueChanged(object sender, EventArgs e)
        {
            EnableCreate();
        }

        private void _tbName_TextChanged(object sender, EventArgs e)
        {
            EnableCreate();
        }

        private void ToDoRefresh()
        {
            // Clearing the fields after a successful create sets both counts to zero, which
            // disables Create again.
            _tbName.Text = "";                        
            _NewApproachTargetsCount.Value = 0;
            _NewDepartTargetsCount.Value = 0;
        }


        private void EnableCreate()
        {            
            LgTask lgTask = NodeBase.GetLgTask(_nb);
            // Both counts must be at least 1. The upper limit of 1000 comes from the Maximum set
            // on the count boxes.
            _btnCreate.Enabled =  lgTask.IsValidApproachDepartTempalteNameNotInUse(_tbName.Text) && _NewApproachTargetsCount.Value > 0 && _NewDepartTargetsCount.Value > 0;
        }

        private void _btnClose_Click(object sender, EventArgs e)
        {   
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }

        private void _btnCreate_Click(object sender, EventArgs e)
        {
            LgTask lgTask = NodeBase.GetLgTask(_nb);
            // The name is checked again at click time and the click is refused without opening an
            // undo step.
            if (!lgTask.IsValidApproachDepartTempalteNameNotInUse(_tbName.Text))
            {
                MessageBox.Show("The template name is invalid!", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            TreeNode trTmps = _trApproachDepartTmpls.Parent.Parent;

            string undoStepName = OtherForms.UserMessage.GetUndoStepName( lgTask.Task.Name, "Add new approach/departing template", _tbName.Text);
            // Every change below belongs to one undo step. The finally block always ends it, and
            // the catch block rolls it back first on failure.
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                _ads = new ApproachDepartStyle();

                // The lists are emptied so that they end up holding exactly the requested number
                // of default targets.
                _ads.ApproachTargets.Clear();
                _ads.DepartTargets.Clear();

                for (int i = 0; i < _NewApproachTargetsCount.Value; i++)
                {
                    TargetPosition tp = new TargetPosition();                    
                    _ads.ApproachTargets.Add(tp);
                }

                for (int i = 0; i < _NewDepartTargetsCount.Value; i++)
                {
                    TargetPosition tp = new TargetPosition();
                    _ads.DepartTargets.Add(tp);
                }
                _ntad = new NodeTemplateApproachDepart(_nb.ControllerIndex, _nb.TaskIndex, _nb.PathViewListIndex, _ads);

                _ntad.Name = _tbName.Text;

                _trAprchDpt = new TreeNode();
                _trAprchDpt.Text = _tbName.Text;
                _trAprchDpt.Tag = _ntad;

                _ntad.UpdateTreeNode(_trAprchDpt);

                PpBrowser ppBrowser = ((Window)MainClass.BrowserToolWindow).Control.Controls[0] as PpBrowser;

                // The browser adds child nodes for the targets before the template node is
                // attached to the tree.
                ppBrowser.AddApproachDepartTargetsToTreeNode(_trAprchDpt);

                _trApproachDepartTmpls.Nodes.Add(_trAprchDpt);

                // The style is registered with the task only after the tree node has been built,
                // so a failure earlier leaves the task unchanged apart from what the rollback
                // undoes.
                lgTask.AddAppproachDepartStyle(_ads);

                MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
                ToDoRefresh();

            }
            catch (Exception ex)
            {
                // The failure is written to the log along with the exception message; no message
                // box is shown.
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);                
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }
    }
}
