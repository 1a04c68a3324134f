/*
 * Property panel for one calibration point, shown in the add-in's properties window, that lets the
 * user edit the point's name and X/Y/Z position. A constructor or UpdateCtrl loads the panel from
 * the tree node: the node's Tag gives the calibration point, and its target frame fills the
 * position control. Apply first checks a changed name, then renames and moves the point inside one
 * undo step. It writes a success or failure entry to the log, and on failure rolls the whole step
 * back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;

namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{

    /// <summary>
    /// Settting interface for calibration point
    /// </summary>
    public class CalibrationPointEditor : SettingEditor
    {
        /// <summary>
        /// Calibration point taken from the tree node's Tag; Apply reads and writes through it.
        /// </summary>
        private NodeCalibPoint cb = null;
        /// <summary>
        /// Tree node being edited; its Text is the saved name that the name box is compared against
        /// and reset to.
        /// </summary>
        private TreeNode _treeNode;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Default constructor
        /// </summary>
        public CalibrationPointEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with a treenode which stands for the calibration point
        /// </summary>
        public CalibrationPointEditor(TreeNode tr)
        {
            // The fields are set before InitializeComponent because they are not controls; the
            // lines after it write into controls, so they must follow it.
            this.Enabled = true;
            _treeNode = tr;
            cb = tr.Tag as NodeCalibPoint;

            InitializeComponent();

            Transform calibPointTran = cb.LgCalibPoint.Target.RobTarget.Frame;
            _pickPosition.Value = new DRAVEVIO.Robotics.Math.Vector3(calibPointTran.X, calibPointTran.Y, calibPointTran.Z);
            _tbName.Text = tr.Text;
            // Loading values into the controls can raise the position control's ValueChanged, so
            // Apply is switched off again afterwards.
            _btnApply.Enabled = false;
        }

        void _pickPosition_Pick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Title for screen
        /// </summary>
        public override string Title
        {
            get
            {
                return ResManager.GetString("TW_TITLE_CALLIBRATION_POINT_PROPERTIES");
            }
        }
        void _btnApply_Click(object sender, EventArgs e)
        {
            // These name checks run before the undo step is opened, so a rejected name never
            // leaves an empty undo step or a log entry.
            LgTask curLgTask = NodeBase.GetLgTask(cb);

            if (_tbName.Text != _treeNode.Text)
            {
                // Example: "CalibPointLeft01" has 16 characters, so it is rejected here and the
                // box returns to the tree node's text.
                if (_tbName.Text.Length > 14)
                {
                    MessageBox.Show("Name is too long (Max 14 charaters).", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    _tbName.Text = _treeNode.Text;
                    return;
                }

                if (!curLgTask.IsValidRapidNameNotInUse(_tbName.Text))
                {
                    MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_NAME"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    _tbName.Text = _treeNode.Text;
                    _btnApply.Enabled = false;
                    return;
                }
            }
            // This same string labels the undo step and heads the log entry for either outcome.
            string undoStepName = UserMessage.GetUndoStepName(curLgTask.Task.Name, "Modify", _tbName.Text);
            MainClass.UndoStepStart(undoStepName, false);  
            try
            {
                if (_tbName.Text != _treeNode.Text)
                {
                    if (curLgTask.RenameCalibPoint(_treeNode.Text, _tbName.Text))
                    {
                        cb.UpdateTreeNode(_treeNode);
                        // The stored calibration names its points, so it is saved from the task node.
                        curLgTask.SaveMachiningDataStructure(_treeNode.Parent.Parent.Parent);
                    }
                    else
                    {      
                        // The box is reset to the target's current name, and the exception sends
                        // control to the rollback and the error log entry.
                        _tbName.Text = this.cb.LgCalibPoint.Target.Name;
                        throw new Exception("Modify calibration point failed.");
                    }
   
                }

                // The position is written after the rename and inside the same undo step, so a
                // rollback undoes both.
                cb.LgCalibPoint.Target.RobTarget.Frame.X = _pickPosition.Value.x;
                cb.LgCalibPoint.Target.RobTarget.Frame.Y = _pickPosition.Value.y;
                cb.LgCalibPoint.Target.RobTarget.Frame.Z = _pickPosition.Value.z;

                MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
            }
            catch (Exception exp)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName,ResManager.GetString("_FAILED") + exp.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
            // Apply is switched off after either outcome, so another change is needed before it
            // can run again.
            _btnApply.Enabled = false;
        }
        /// <summary>
        /// Wired to the position control's ValueChanged event and the name box's TextChanged event.
        /// </summary>
        void EnableApply(object sender, EventArgs e)
        {
            _btnApply.Enabled = true;
        }
        /// <summary>
        /// Lets the properties window reuse this panel when the tree selection changes; for a node
        /// that is not a calibration point the whole panel is disabled and keeps its old values.
        /// </summary>
        public override void UpdateCtrl(TreeNode tn)
        {
            if (tn.Tag is NodeCalibPoint)
            {
                this.Enabled = true;              
                _treeNode = tn;
                cb = tn.Tag as NodeCalibPoint;

                 Transform calibPointTran = cb.LgCalibPoint.Target.RobTarget.Frame;
                _pickPosition.Value = new DRAVEVIO.Robotics.Math.Vector3(calibPointTran.X, calibPointTran.Y, calibPointTran.Z);
                _tbName.Text = tn.Text;
                _btnApply.Enabled = false;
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
            this._btnApply = new System.Windows.Forms.Button();
            this._btnClose = new System.Windows.Forms.Button();
            this._gbname = new System.Windows.Forms.GroupBox();
            this._tbName = new System.Windows.Forms.TextBox();
            this._gbPosition = new System.Windows.Forms.GroupBox();
            this._pickPosition = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._gbname.SuspendLayout();
            this._gbPosition.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnApply
            // 
            this._btnApply.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._btnApply.Enabled = false;
            this._btnApply.Location = new System.Drawing.Point(116, 118);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(75, 24);
            this._btnApply.TabIndex = 3;
            this._btnApply.Text = "Apply";
            this._btnApply.UseVisualStyleBackColor = true;
            this._btnApply.Click += new System.EventHandler(this._btnApply_Click);
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._btnClose.Location = new System.Drawing.Point(197, 118);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 24);
            this._btnClose.TabIndex = 4;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // _gbname
            // 
            this._gbname.Controls.Add(this._tbName);
            this._gbname.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbname.Location = new System.Drawing.Point(0, 0);
            this._gbname.Name = "_gbname";
            this._gbname.Size = new System.Drawing.Size(275, 44);
            this._gbname.TabIndex = 1;
            this._gbname.TabStop = false;
            this._gbname.Text = "Name";
            // 
            // _tbName
            // 
            this._tbName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tbName.Enabled = true;
            this._tbName.Location = new System.Drawing.Point(3, 16);
            this._tbName.Name = "_tbName";
            this._tbName.Size = new System.Drawing.Size(269, 20);
            this._tbName.TabIndex = 1;
            this._tbName.TextChanged += new System.EventHandler(this.EnableApply);
            // 
            // _gbPosition
            // 
            this._gbPosition.Controls.Add(this._pickPosition);
            this._gbPosition.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbPosition.Location = new System.Drawing.Point(0, 44);
            this._gbPosition.Name = "_gbPosition";
            this._gbPosition.Size = new System.Drawing.Size(275, 68);
            this._gbPosition.TabIndex = 2;
            this._gbPosition.TabStop = false;
            // 
            // _pickPosition
            // 
            this._pickPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pickPosition.ErrorProviderControl = null;
            this._pickPosition.ExpressionErrorString = "Bad Expression";
            this._pickPosition.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Position;
            this._pickPosition.LabelText = "Position";
            this._pickPosition.Location = new System.Drawing.Point(3, 16);
            this._pickPosition.MaxValueErrorString = "Value exceeds maximum";
            this._pickPosition.MinValueErrorString = "Value is below minimum";
            this._pickPosition.Name = "_pickPosition";
            this._pickPosition.NumTextBoxes = 3;
            this._pickPosition.ReadOnly = false;
            this._pickPosition.RefCoordSys = null;
            this._pickPosition.ShowLabel = true;
            this._pickPosition.Size = new System.Drawing.Size(269, 34);
            this._pickPosition.TabIndex = 1;
            this._pickPosition.Text = "Position";
            this._pickPosition.VerticalLayout = false;
            this._pickPosition.ValueChanged += new System.EventHandler(this.EnableApply);
            // 
            // CalibrationPointEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnApply);
            this.Controls.Add(this._gbPosition);
            this.Controls.Add(this._gbname);
            this.Name = "CalibrationPointEditor";
            this.Size = new System.Drawing.Size(275, 149);
            this._gbname.ResumeLayout(false);
            this._gbname.PerformLayout();
            this._gbPosition.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Button _btnApply;

        private Button _btnClose;

        private GroupBox _gbname;

        private TextBox _tbName;

        private GroupBox _gbPosition;

        private PositionControl _pickPosition;
        private void _btnClose_Click(object sender, EventArgs e)
        {
            // Asks the shared properties window to close the current setting editor.
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }
    }
}
