using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    /// <summary>
    /// A settings editor whose Title comes from resources; _btnClose asks the properties tool
    /// window to close it.
    /// </summary>
    public class CreateCalibEditor : SettingEditor
    {
        private enum PT_SEL
        {
            PT1,
            PT2,
            PT3,
            PT4,
            PT5,
            NULLPT,
        }

        private LgTask _lgTask;   // the LgTask I'm serving now;
        private TreeNode trCalibrations;
        /// <summary>
        /// Assigned only in _btnCreate_Click and replaced on every click, so each calibration gets
        /// its own five point objects.
        /// </summary>
        private NodeCalibPoint _point1, _point2, _point3, _point4, _point5;
        /// <summary>
        /// Runs parallel to _wobjList.Items: FillList adds to both in the same order, so a checked
        /// index in the list is the index of its RsWorkObject here.
        /// </summary>
        private ArrayList _wobjAL;

        System.ComponentModel.IContainer components;
        private GroupBox _gbName;
        private TextBox _tbName;
        private Button _btnClose;
        private GroupBox PositonZone;
        private PositionControl _pt3;
        private PositionControl _pt2;
        private PositionControl _pt1;
        private CheckedListBox _wobjList;
        private GroupBox _gbwobjs;
        private PositionControl _pt4;
        private PositionControl _pt5;
        public Button _btnCreate;

        //the constructor
        public CreateCalibEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// constructor
        /// </summary>
        public CreateCalibEditor(LgTask lt, TreeNode calibListNode)
        {
            InitializeComponent();

            //the lgTask this view is related with
            this._lgTask = lt;

            // The node's Tag must be a NodeBase and it must have a Parent, because
            // _btnCreate_Click reads both.
            trCalibrations = calibListNode;

            ToDoRefresh();
        }

        /// <summary>
        /// Also called after every create attempt, so a failed or finished create always leaves an
        /// empty form with a new default name.
        /// </summary>
        private void ToDoRefresh()
        {
            //refresh the default name
            updateName();

            // Every point starts at the origin; a point the user leaves unchanged is saved as (0,
            // 0, 0).
            _pt1.Value = new DRAVEVIO.Robotics.Math.Vector3(0, 0, 0);
            _pt2.Value = new DRAVEVIO.Robotics.Math.Vector3(0, 0, 0);
            _pt3.Value = new DRAVEVIO.Robotics.Math.Vector3(0, 0, 0);
            _pt4.Value = new DRAVEVIO.Robotics.Math.Vector3(0, 0, 0);
            _pt5.Value = new DRAVEVIO.Robotics.Math.Vector3(0, 0, 0);

            //refresh all the labels
            _pt1.LabelText = ResManager.GetString("PREFIX_CALIBRATION_POINT") + "_" + "1";
            _pt2.LabelText = ResManager.GetString("PREFIX_CALIBRATION_POINT") + "_" + "2";
            _pt3.LabelText = ResManager.GetString("PREFIX_CALIBRATION_POINT") + "_" + "3";
            _pt4.LabelText = ResManager.GetString("PREFIX_CALIBRATION_POINT") + "_" + "4";
            _pt5.LabelText = ResManager.GetString("PREFIX_CALIBRATION_POINT") + "_" + "5";


            // Must exist before FillList, which calls Clear on it; a fresh list also drops the
            // work objects of the previous refresh.
            _wobjAL = new ArrayList();
            //refresh the list

            FillList();

            //disable create button
            _btnCreate.Enabled = false;
        }

        private void updateName()
        {
            // The task builds the default name from prefix "Calib", separator "_" and starting
            // number 1, so the suggestion tracks the procedures already in the task.
            string newName = _lgTask.GetValidRapidName("Calib", "_", 1);

            _tbName.Text = newName;
        }

        public override string Title
        {
            get
            {
                return ResManager.GetString("TW_TITLE_CREATE_CALIBRATION");
            }
        }

        public string Pt1Name
        {
            // Read and written only through _point1, which is null until the first create, so
            // these properties are usable only during or after a click.
            get { return _point1.LgCalibPoint.Target.Name; }
            set
            {
                // Target.Name and RobTarget.Name are set together so the target and its declared
                // robtarget carry the same name.
                _point1.LgCalibPoint.Target.Name = value;
                _point1.LgCalibPoint.Target.RobTarget.Name = value;
            }
        }


        public string Pt2Name
        {
            get { return _point2.LgCalibPoint.Target.Name; }
            set
            {
                _point2.LgCalibPoint.Target.Name = value;
                _point2.LgCalibPoint.Target.RobTarget.Name = value;
            }
        }

        public string Pt3Name
        {
            get { return _point3.LgCalibPoint.Target.Name; }
            set
            {
                _point3.LgCalibPoint.Target.Name = value;
                _point3.LgCalibPoint.Target.RobTarget.Name = value;
            }
        }

        public string Pt4Name
        {
            get { return _point4.LgCalibPoint.Target.Name; }
            set
            {
                _point4.LgCalibPoint.Target.Name = value;
                _point4.LgCalibPoint.Target.RobTarget.Name = value;
            }
        }

        public string Pt5Name
        {
            get { return _point5.LgCalibPoint.Target.Name; }
            set
            {
                _point5.LgCalibPoint.Target.Name = value;
                _point5.LgCalibPoint.Target.RobTarget.Name = value;
            }
        }


        private void _btnCreate_Click(object sender, EventArgs e)
        {
            // The name is checked at click time because the user can edit the text box after the
            // default was filled in.
            if (!_lgTask.IsValidRapidNameNotInUse(_tbName.Text))
            {
                MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_NAME"), ResManager.GetString("PP_APPNAME"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Create stays disabled until EnableCreate runs again after the work-object list
                // changes.
                _btnCreate.Enabled = false;
                return;
            }

            // The same string labels the undo step and both log messages.
            string undoNameStr = UserMessage.GetUndoStepName(_lgTask.Task.Name, "Create calibration", _tbName.Text);
            // Every station change below goes into this one step. The catch rolls it back and the
            // finally always ends it, so a failure leaves no partial procedure behind.
            MainClass.UndoStepStart(undoNameStr, false);
            try
            {
                // The five point nodes take their indexes from the calibration list node, while
                // the procedure node takes them from _lgTask.
                NodeBase nbase = trCalibrations.Tag as NodeBase;
                // All five targets use wobj0 as their frame, so the entered coordinates are read
                // in that frame. wobj0 is also kept out of the selectable list.
                RsWorkObject refWobj = _lgTask.FindWorkObject("wobj0");
                _point1 = new NodeCalibPoint(nbase.ControllerIndex, nbase.TaskIndex, nbase.PathViewListIndex, new RsTarget(refWobj, new RsRobTarget()));
                _point2 = new NodeCalibPoint(nbase.ControllerIndex, nbase.TaskIndex, nbase.PathViewListIndex, new RsTarget(refWobj, new RsRobTarget()));
                _point3 = new NodeCalibPoint(nbase.ControllerIndex, nbase.TaskIndex, nbase.PathViewListIndex, new RsTarget(refWobj, new RsRobTarget()));
                _point4 = new NodeCalibPoint(nbase.ControllerIndex, nbase.TaskIndex, nbase.PathViewListIndex, new RsTarget(refWobj, new RsRobTarget()));
                _point5 = new NodeCalibPoint(nbase.ControllerIndex, nbase.TaskIndex, nbase.PathViewListIndex, new RsTarget(refWobj, new RsRobTarget()));

                NodeCalibration nc = new NodeCalibration(_lgTask.ControllerIndex, _lgTask.TaskIndex, _lgTask.PathViewListIndex, new RsPathProcedure(_tbName.Text));
                TreeNode ncnode = new TreeNode();
                // The procedure is added to the task before any point, so a later exception leaves
                // it in the station until the rollback removes it.
                _lgTask.Task.PathProcedures.Add(nc.LgCalibrationProc.Path);
                //do the data binding:
                //dara binding to the point1 and pathtarget
                string ptName = _lgTask.GetValidRapidName("CalibPoint", "_", 1);
                // The name is chosen only after the previous point's robtarget has been declared,
                // so the task already holds the earlier names when the next one is picked. The
                // same holds for points 2 to 5.
                this.Pt1Name = ptName;
                RsTarget temptg = _point1.LgCalibPoint.Target;
                // Only the X, Y and Z of the frame are set from the input; the rest of the
                // robtarget keeps what new RsRobTarget() gave it.
                _point1.LgCalibPoint.Target.RobTarget.Frame.X = _pt1.Value.x;
                _point1.LgCalibPoint.Target.RobTarget.Frame.Y = _pt1.Value.y;
                _point1.LgCalibPoint.Target.RobTarget.Frame.Z = _pt1.Value.z;
                // Each point is registered twice: its robtarget as task data and its RsTarget in
                // the task's targets.
                _lgTask.Task.DataDeclarations.Add(_point1.LgCalibPoint.Target.RobTarget);
                _lgTask.Task.Targets.Add(temptg);


                //dara binding to the point2 and pathtarget
                ptName = _lgTask.GetValidRapidName("CalibPoint", "_", 1);
                Pt2Name = ptName;
                _point2.LgCalibPoint.Target.RobTarget.Frame.X = _pt2.Value.x;
                _point2.LgCalibPoint.Target.RobTarget.Frame.Y = _pt2.Value.y;
                _point2.LgCalibPoint.Target.RobTarget.Frame.Z = _pt2.Value.z;
                _lgTask.Task.DataDeclarations.Add(_point2.LgCalibPoint.Target.RobTarget);
                _lgTask.Task.Targets.Add(_point2.LgCalibPoint.Target);


                //dara binding to the point3 and pathtarget
                ptName = _lgTask.GetValidRapidName("CalibPoint", "_", 1);
                Pt3Name = ptName;
                _point3.LgCalibPoint.Target.RobTarget.Frame.X = _pt3.Value.x;
                _point3.LgCalibPoint.Target.RobTarget.Frame.Y = _pt3.Value.y;
                _point3.LgCalibPoint.Target.RobTarget.Frame.Z = _pt3.Value.z;
                _lgTask.Task.DataDeclarations.Add(_point3.LgCalibPoint.Target.RobTarget);
                _lgTask.Task.Targets.Add(_point3.LgCalibPoint.Target);


                //dara binding to the point4 and pathtarget
                ptName = _lgTask.GetValidRapidName("CalibPoint", "_", 1);
                Pt4Name = ptName;
                _point4.LgCalibPoint.Target.RobTarget.Frame.X = _pt4.Value.x;
                _point4.LgCalibPoint.Target.RobTarget.Frame.Y = _pt4.Value.y;
                _point4.LgCalibPoint.Target.RobTarget.Frame.Z = _pt4.Value.z;
                _lgTask.Task.DataDeclarations.Add(_point4.LgCalibPoint.Target.RobTarget);
                _lgTask.Task.Targets.Add(_point4.LgCalibPoint.Target);


                //dara binding to the point5 and pathtarget
                ptName = _lgTask.GetValidRapidName("CalibPoint", "_", 1);
                Pt5Name = ptName;
                _point5.LgCalibPoint.Target.RobTarget.Frame.X = _pt5.Value.x;
                _point5.LgCalibPoint.Target.RobTarget.Frame.Y = _pt5.Value.y;
                _point5.LgCalibPoint.Target.RobTarget.Frame.Z = _pt5.Value.z;
                _lgTask.Task.DataDeclarations.Add(_point5.LgCalibPoint.Target.RobTarget);
                _lgTask.Task.Targets.Add(_point5.LgCalibPoint.Target);                
                //do the data binding - end


                ncnode.Tag = nc;
                // The tree is built detached and attached to trCalibrations only near the end, so
                // an exception before that point leaves the visible tree unchanged.
                nc.UpdateTreeNode(ncnode);

                //the 1st leaf node - the calib point1
                TreeNode trtarget1 = new TreeNode();
                trtarget1.Tag = _point1;
                this._point1.UpdateTreeNode(trtarget1);
                ncnode.Nodes.Add(trtarget1);
                //end of the 1st leaf node


                //the 2nd leaf node - the calib point2
                TreeNode trtarget2 = new TreeNode();
                trtarget2.Tag = _point2;
                this._point2.UpdateTreeNode(trtarget2);
                ncnode.Nodes.Add(trtarget2);
                //end of the 2nd leaf node

                //the 3rd leaf node - the calib point3
                TreeNode trtarget3 = new TreeNode();
                trtarget3.Tag = _point3;
                this._point3.UpdateTreeNode(trtarget3);
                ncnode.Nodes.Add(trtarget3);
                //end of the 3rd leaf node


                //the 4th leaf node - the calib point4
                TreeNode trtarget4 = new TreeNode();
                trtarget4.Tag = _point4;
                this._point4.UpdateTreeNode(trtarget4);
                ncnode.Nodes.Add(trtarget4);
                //end of the 4th leaf node
                //the 5th leaf node - the calib point5
                TreeNode trtarget5 = new TreeNode();
                trtarget5.Tag = _point5;
                this._point5.UpdateTreeNode(trtarget5);
                ncnode.Nodes.Add(trtarget5);
                //end of the 5th leaf node
                _lgTask.CalibTargetsNum = 5;
                //5 calib point has been added
                //need to add in the refered wobjs
                foreach (int index in _wobjList.CheckedIndices)
                {
                    // The index comes from _wobjList and is valid in _wobjAL because both lists
                    // were filled together by the last FillList.
                    NodeCalibWOBJ wobjNodeData = new NodeCalibWOBJ(nc.ControllerIndex, nc.TaskIndex, nc.PathViewListIndex, _wobjAL[index] as RsWorkObject);
                    TreeNode nodeOfWobj = new TreeNode();
                    nodeOfWobj.Tag = wobjNodeData;
                    wobjNodeData.UpdateTreeNode(nodeOfWobj);
                    ncnode.Nodes.Add(nodeOfWobj);
                }
                //end of the wobject part

                //add this calibration into the calibration tree node
                trCalibrations.Nodes.Add(ncnode);


                //refresh the view
                _lgTask.SaveMachiningDataStructure(this.trCalibrations.Parent);

                MainClass.OutputLog(LogMessageSeverity.Information, undoNameStr, ResManager.GetString("_SUCCEED"));
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                // The exception message is appended directly after the resource text.
                MainClass.OutputLog(LogMessageSeverity.Error, undoNameStr, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
            //refresh the contents
            ToDoRefresh();
        }

        private void EnableCreate(Object sender, EventArgs e)
        {
            // Only the number of checked items decides; with CheckOnClick set, a click toggles the
            // check, and this handler runs on SelectedIndexChanged.
            if (_wobjList.CheckedItems.Count > 0)
            {
                _btnCreate.Enabled = true;
            }
            else
            {
                _btnCreate.Enabled = false;
            }
        }

        private Part FindAttachedPartForWobj(RsWorkObject rw)
        {
            // Looks in the active project's attachments, so the project must be a Station.
            Station stn = (Project.ActiveProject as Station);
            AttachmentCollection acCol = stn.Attachments;
            ProjectObject pAttaches = null;

            foreach (Attachment ac in acCol)
            {
                // Attachments missing either end are skipped.
                if (ac.AttachmentParent != null && ac.AttachmentChild != null)
                {

                    pAttaches = ac.AttachmentParent;

                    // Returns the first attachment whose child is this work object and whose
                    // parent is a Part. If none matches, the result is null and the list shows the
                    // bare name.
                    if (ac.AttachmentChild.Equals(rw) && pAttaches is Part)
                    {
                        return (pAttaches as Part);

                    }
                }
            }
            return null;
        }

        private void FillList()
        {
            // Both the display list and the object list are cleared together to keep their indexes
            // aligned.
            _wobjList.Items.Clear();
            _wobjAL.Clear();

            foreach (RsDataDeclaration dp in _lgTask.Task.DataDeclarations)
            {
                // wobj0 is excluded in any letter case, since it is already the fixed reference
                // frame of the targets.
                if (dp is RsWorkObject && dp.Name.ToLower() != "wobj0")
                {
                    Part part = FindAttachedPartForWobj(dp as RsWorkObject);

                    if (part != null)
                    {
                        // The shown text is not the object's name, which is why the object itself
                        // is kept in _wobjAL.
                        _wobjList.Items.Add(dp.Name + "( Attacheded to:" + part.Name + "; )");
                    }
                    else
                    {
                        _wobjList.Items.Add(dp.Name);

                    }
                    // Added after either display branch, so every listed item has exactly one
                    // matching entry.
                    _wobjAL.Add(dp);
                }
            }
        }

        private void HighLightUi(PositionControl pc)
        {
            // Marks the point input that has focus; UnHightUI restores the default colors on
            // Leave.
            pc.BackColor = AppSettings.HighLightBackColor;
        }
        
        private void UnHightUI(PositionControl pc)
        {
            pc.ResetBackColor();
            pc.ResetForeColor();
        }

        /// <summary>
        /// The five Enter/Leave pairs do the same work on whichever PositionControl raised them;
        /// each is wired to its own control in InitializeComponent.
        /// </summary>
        private void pt1Enter(object sender, EventArgs e)
        {
            HighLightUi(sender as PositionControl);
        }

        private void pt1Leave(object sender, EventArgs e)
        {
            UnHightUI(sender as PositionControl);
        }
        
        private void pt2Enter(object sender, EventArgs e)
        {
            HighLightUi(sender as PositionControl);
        }

        private void pt2Leave(object sender, EventArgs e)
        {
            UnHightUI(sender as PositionControl);
        }

        private void pt3Enter(object sender, EventArgs e)
        {
            HighLightUi(sender as PositionControl);
        }

        private void pt3Leave(object sender, EventArgs e)
        {
            UnHightUI(sender as PositionControl);
        }

        private void pt4Enter(object sender, EventArgs e)
        {
            HighLightUi(sender as PositionControl);
        }

        private void pt4Leave(object sender, EventArgs e)
        {
            UnHightUI(sender as PositionControl);
        }

        private void pt5Enter(object sender, EventArgs e)
        {
            HighLightUi(sender as PositionControl);
        }

        private void pt5Leave(object sender, EventArgs e)
        {
            UnHightUI(sender as PositionControl);
        }


        #region Windows Forms Designer generated code

        /// <summary>
        /// Besides layout, this wires the Create and Close clicks, the focus highlight of the five
        /// point inputs, and EnableCreate to the work-object list. Each point input has three
        /// length boxes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateCalibEditor));
            this._gbName = new System.Windows.Forms.GroupBox();
            this._tbName = new System.Windows.Forms.TextBox();
            this._btnCreate = new System.Windows.Forms.Button();
            this._btnClose = new System.Windows.Forms.Button();
            this.PositonZone = new System.Windows.Forms.GroupBox();
            this._pt5 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt4 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt3 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt2 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt1 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._gbwobjs = new System.Windows.Forms.GroupBox();
            this._wobjList = new System.Windows.Forms.CheckedListBox();
            this._gbName.SuspendLayout();
            this.PositonZone.SuspendLayout();
            this._gbwobjs.SuspendLayout();
            this.SuspendLayout();
            // 
            // _gbName
            // 
            this._gbName.Controls.Add(this._tbName);
            resources.ApplyResources(this._gbName, "_gbName");
            this._gbName.Name = "_gbName";
            this._gbName.TabStop = false;
            // 
            // _tbName
            // 
            resources.ApplyResources(this._tbName, "_tbName");
            this._tbName.Name = "_tbName";
            // 
            // _btnCreate
            // 
            resources.ApplyResources(this._btnCreate, "_btnCreate");
            this._btnCreate.Name = "_btnCreate";
            this._btnCreate.UseVisualStyleBackColor = true;
            this._btnCreate.Click += new System.EventHandler(this._btnCreate_Click);
            // 
            // _btnClose
            // 
            resources.ApplyResources(this._btnClose, "_btnClose");
            this._btnClose.Name = "_btnClose";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // PositonZone
            // 
            this.PositonZone.Controls.Add(this._pt5);
            this.PositonZone.Controls.Add(this._pt4);
            this.PositonZone.Controls.Add(this._pt3);
            this.PositonZone.Controls.Add(this._pt2);
            this.PositonZone.Controls.Add(this._pt1);
            resources.ApplyResources(this.PositonZone, "PositonZone");
            this.PositonZone.Name = "PositonZone";
            this.PositonZone.TabStop = false;
            // 
            // _pt5
            // 
            resources.ApplyResources(this._pt5, "_pt5");
            this._pt5.ErrorProviderControl = null;
            this._pt5.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt5.LabelText = null;
            this._pt5.Name = "_pt5";
            this._pt5.NumTextBoxes = 3;
            this._pt5.ReadOnly = false;
            this._pt5.RefCoordSys = null;
            this._pt5.ShowLabel = true;
            this._pt5.VerticalLayout = false;
            this._pt5.Leave += new System.EventHandler(this.pt5Leave);
            this._pt5.Enter += new System.EventHandler(this.pt5Enter);
            // 
            // _pt4
            // 
            resources.ApplyResources(this._pt4, "_pt4");
            this._pt4.ErrorProviderControl = null;
            this._pt4.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt4.LabelText = null;
            this._pt4.Name = "_pt4";
            this._pt4.NumTextBoxes = 3;
            this._pt4.ReadOnly = false;
            this._pt4.RefCoordSys = null;
            this._pt4.ShowLabel = true;
            this._pt4.VerticalLayout = false;
            this._pt4.Leave += new System.EventHandler(this.pt4Leave);
            this._pt4.Enter += new System.EventHandler(this.pt4Enter);
            // 
            // _pt3
            // 
            resources.ApplyResources(this._pt3, "_pt3");
            this._pt3.ErrorProviderControl = null;
            this._pt3.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt3.LabelText = null;
            this._pt3.Name = "_pt3";
            this._pt3.NumTextBoxes = 3;
            this._pt3.ReadOnly = false;
            this._pt3.RefCoordSys = null;
            this._pt3.ShowLabel = true;
            this._pt3.VerticalLayout = false;
            this._pt3.Leave += new System.EventHandler(this.pt3Leave);
            this._pt3.Enter += new System.EventHandler(this.pt3Enter);
            // 
            // _pt2
            // 
            resources.ApplyResources(this._pt2, "_pt2");
            this._pt2.ErrorProviderControl = null;
            this._pt2.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt2.LabelText = null;
            this._pt2.Name = "_pt2";
            this._pt2.NumTextBoxes = 3;
            this._pt2.ReadOnly = false;
            this._pt2.RefCoordSys = null;
            this._pt2.ShowLabel = true;
            this._pt2.VerticalLayout = false;
            this._pt2.Leave += new System.EventHandler(this.pt2Leave);
            this._pt2.Enter += new System.EventHandler(this.pt2Enter);
            // 
            // _pt1
            // 
            resources.ApplyResources(this._pt1, "_pt1");
            this._pt1.ErrorProviderControl = null;
            this._pt1.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt1.LabelText = null;
            this._pt1.Name = "_pt1";
            this._pt1.NumTextBoxes = 3;
            this._pt1.ReadOnly = false;
            this._pt1.RefCoordSys = null;
            this._pt1.ShowLabel = true;
            this._pt1.VerticalLayout = false;
            this._pt1.Leave += new System.EventHandler(this.pt1Leave);
            this._pt1.Enter += new System.EventHandler(this.pt1Enter);
            // 
            // _gbwobjs
            // 
            resources.ApplyResources(this._gbwobjs, "_gbwobjs");
            this._gbwobjs.Controls.Add(this._wobjList);
            this._gbwobjs.Name = "_gbwobjs";
            this._gbwobjs.TabStop = false;
            // 
            // _wobjList
            // 
            resources.ApplyResources(this._wobjList, "_wobjList");
            this._wobjList.CheckOnClick = true;
            this._wobjList.FormattingEnabled = true;
            this._wobjList.Name = "_wobjList";
            this._wobjList.SelectedIndexChanged += new System.EventHandler(this.EnableCreate);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScrollMinSize = this.Size;
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnCreate);
            this.Controls.Add(this._gbwobjs);
            this.Controls.Add(this.PositonZone);
            this.Controls.Add(this._gbName);
            this.Name = "CreateCalibEdit";
            this._gbName.ResumeLayout(false);
            this._gbName.PerformLayout();
            this.PositonZone.ResumeLayout(false);
            this._gbwobjs.ResumeLayout(false);
            this.ResumeLayout(false);
        }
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
        #endregion

        /// <summary>
        /// Closing goes through the properties tool window, which hosts this editor.
        /// </summary>
        private void _btnClose_Click(object sender, EventArgs e)
        {
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }

    }
}
