/*
 * Shows one approach or departing target from the path tree as three position and three
 * orientation fields, and writes the edited values back on Apply. The fields are converted from
 * the stored SI values into the user's active length and angle units. UpdateCtrl takes a tree
 * node, keeps exactly one of the two target references set, fills the fields and sets the type
 * flag that Title reads. Editing any field enables Apply. Apply converts the fields back to SI,
 * stores them on the target, passes the approach/depart style of the node two levels up to the
 * task, and wraps all of it in one undo step with a log line.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using System.Drawing;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.Math;


namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    public class ApproachDepartTargetEditor : SettingEditor
    {
        private Button _btnClose;
        private Button _btnApply;
        private GroupBox _gbTargetProperty;
        private GroupBox _gbName;
        private TextBox _tbName;
        /// <summary>
        /// Node last passed to UpdateCtrl whose Tag is the edited target; Apply walks up from it to
        /// find the owning approach/depart node and uses its text in the undo step name.
        /// </summary>
        private TreeNode _approachDepartTargetNode;
        private NodeTemplateApproachTarget _nApproachTarget;
        private NodeTemplateDepartTarget _nDepartTarget;
        /// <summary>
        /// True when a departing target is shown; Title uses it to pick its text and Apply uses it
        /// to pick the target the task is read from.
        /// </summary>
        private bool bDepartTargetType;
        private NumericTextBoxArray m_Position;
        private NumericTextBoxArray m_Orientation;
        /// <summary>
        /// Convert between the SI values stored on the targets and the unit chosen by the user; the
        /// same active unit names the field labels, so what is shown and what is converted agree.
        /// </summary>
        private Quantity m_LengthQuantity = Quantity.Length;
        private Quantity m_AngleQuantity = Quantity.Angle;

        #region Initialize

        /// <summary>
        /// Constructor
        /// </summary>
        public ApproachDepartTargetEditor()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor, initialize Controls and updata date
        /// </summary>
        /// <param name="tr">Robtarget node</param>
        public ApproachDepartTargetEditor(TreeNode tr)
            : base()
        {
            InitializeComponent();
            // BuildControls adds its arrays into _gbTargetProperty, so it must run after
            // InitializeComponent, and UpdateCtrl needs those arrays in place to fill them.
            BuildControls();
            this.bDepartTargetType = false;
            this.UpdateCtrl(tr);
        }

        /// <summary>
        /// Read by the properties window through UpdateTitle; it follows bDepartTargetType, which
        /// UpdateCtrl sets before making that call.
        /// </summary>
        public override string Title
        {
            get
            {
                if (bDepartTargetType)
                {
                    return "Properties: Departing Target";
                }
                else
                {
                    return "Properties: Approach Target";
                }

            }
        }

        /// <summary>
        /// ControlsTo format
        /// </summary>
        private void BuildControls()
        {
            this.m_Position = new NumericTextBoxArray();
            this.m_Position.NumTextBoxes = 3;

            // A change in any of the three boxes turns Apply on; it stays on until a successful
            // Apply turns it off.
            for (int i = 0; i < this.m_Position.NumTextBoxes; i++)
            {
                this.m_Position[i].ValueChanged += new System.EventHandler(this.EnableApply);
            }
            // The unit name is read once here, so the label shows the unit that was active when
            // the editor was built.
            this.m_Position.LabelText = InterfaceHelper.TextPosition + " (" + this.m_LengthQuantity.ActiveMeasuringUnit.DisplayName + ")";
            this.m_Position.Location = new System.Drawing.Point(3, 19);
            this.m_Position.Size = new System.Drawing.Size(223, 33);
            this.m_Position.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._gbTargetProperty.Controls.Add(this.m_Position);

            this.m_Orientation = new NumericTextBoxArray();
            this.m_Orientation.NumTextBoxes = 3;

            for (int i = 0; i < this.m_Orientation.NumTextBoxes; i++)
            {
                this.m_Orientation[i].ValueChanged += new System.EventHandler(this.EnableApply);
            }

            this.m_Orientation.LabelText = InterfaceHelper.TextOrientation + " (" + this.m_AngleQuantity.ActiveMeasuringUnit.DisplayName + ")";
            this.m_Orientation.Location = new System.Drawing.Point(3, 59);
            this.m_Orientation.Size = new System.Drawing.Size(223, 33);
            this.m_Orientation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._gbTargetProperty.Controls.Add(this.m_Orientation);
            
        }

        #endregion

        #region event
        /// <summary>
        /// Apply button events
        /// </summary>
        private void _btnApply_Click(object sender, EventArgs e)
        {
            // The task is looked up from whichever target is shown; if no task is found, Apply
            // does nothing and the button stays enabled.
            LgTask tempLgTask = null;
            if (bDepartTargetType)
            {
                tempLgTask = NodeBase.GetLgTask(_nDepartTarget);
            }
            else
            {
                tempLgTask = NodeBase.GetLgTask(_nApproachTarget);
            }
            if (tempLgTask != null)
            {
                TreeNode tr = this._approachDepartTargetNode.Parent.Parent.Parent.Parent.Parent;
                // The node two levels above the target holds the approach/depart template in its
                // Tag; its name and style are handed to the task after the target changes.
                TreeNode treeTask = this._approachDepartTargetNode.Parent.Parent;
                NodeTemplateApproachDepart tempNodeTemplateApproach = treeTask.Tag as NodeTemplateApproachDepart;

                String strUndoStepName = UserMessage.GetUndoStepName(tempLgTask.Task.Name, "Eidt approach/departing target", _approachDepartTargetNode.Text);
                // Everything up to UndoStepEnd forms one undo step, so the position, orientation
                // and task update are undone together.
                MainClass.UndoStepStart(strUndoStepName, false);

                try
                {
                    // UpdateCtrl leaves exactly one of the two references set, so this test picks
                    // the target that is shown. Values go back to SI: for example, with
                    // millimetres active, 250 typed in a box is stored as 0.25.
                    if (_nApproachTarget != null)
                    {
                        _nApproachTarget.Postion = new DRAVEVIO.Robotics.Math.Vector3(
                                                               m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_Position[0].Value),
                                                               m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_Position[1].Value),
                                                               m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_Position[2].Value));
                        _nApproachTarget.Orientation = new DRAVEVIO.Robotics.Math.Vector3(
                                                                   m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Orientation[0].Value),
                                                                   m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Orientation[1].Value),
                                                                   m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Orientation[2].Value));
                    }
                    else
                    {
                        _nDepartTarget.Postion = new DRAVEVIO.Robotics.Math.Vector3(
                                                                m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_Position[0].Value),
                                                                m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_Position[1].Value),
                                                                m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_Position[2].Value));
                        _nDepartTarget.Orientation = new DRAVEVIO.Robotics.Math.Vector3(
                                                                 m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Orientation[0].Value),
                                                                 m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Orientation[1].Value),
                                                                 m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Orientation[2].Value));
                    }
                    // Runs after the target is changed, so the task receives the template style
                    // together with the new position and orientation.
                    tempLgTask.ModifyApproachDepartStyle(tempNodeTemplateApproach.Name,tempNodeTemplateApproach.ApproachDepartStyle);
                    
                    // Only a successful save turns Apply off; after a failure it stays enabled.
                    _btnApply.Enabled = false;

                    MainClass.OutputLog(LogMessageSeverity.Information, strUndoStepName, ResManager.GetString("_SUCCEED"));
                }

                catch (Exception ex)
                {
                    // Rollback undoes whatever part of the step already ran, and the error goes to
                    // the log instead of being thrown to the caller.
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(LogMessageSeverity.Error, strUndoStepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    // Ends the undo step on both paths, after any rollback.
                    MainClass.UndoStepEnd();
                }
            }
        }
        /// <summary>
        /// Close button events
        /// </summary>
        private void _btnClose_Click(object sender, EventArgs e)
        {
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }
        private void EnableApply(Object sender, EventArgs e)
        {
            _btnApply.Enabled = true;
        }

        #endregion
        /// <summary>
        /// Update the display according to the selected operation
        /// </summary>
        /// <param name="tn"></param>
        public override void UpdateCtrl(TreeNode tn)
        {
            // Nodes of any other kind leave the fields as they were and disable the whole editor.
            if (tn.Tag is NodeTemplateApproachTarget || tn.Tag is NodeTemplateDepartTarget)
            {
                this._approachDepartTargetNode = tn;
                // Both references are cleared first so that only the one for the new node is set;
                // Apply relies on this to choose its target.
                _nApproachTarget = null;
                _nDepartTarget = null;

                if (((TreeNode)tn).Tag is NodeTemplateApproachTarget)
                {
                    _nApproachTarget = _approachDepartTargetNode.Tag as NodeTemplateApproachTarget;
                    this.m_Position[0].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(_nApproachTarget.Postion.x);
                    this.m_Position[1].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(_nApproachTarget.Postion.y);
                    this.m_Position[2].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(_nApproachTarget.Postion.z);
                    // Angles are shown in the active unit; for example, with degrees active, a
                    // stored 1.5708 radians shows as about 90.
                    this.m_Orientation[0].Value = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(_nApproachTarget.Orientation.x);
                    this.m_Orientation[1].Value = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(_nApproachTarget.Orientation.y);
                    this.m_Orientation[2].Value = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(_nApproachTarget.Orientation.z);
                    this.bDepartTargetType = false;
                }
                else
                {
                    _nDepartTarget = _approachDepartTargetNode.Tag as NodeTemplateDepartTarget;
                    this.m_Position[0].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(_nDepartTarget.Postion.x);
                    this.m_Position[1].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(_nDepartTarget.Postion.y);
                    this.m_Position[2].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(_nDepartTarget.Postion.z);
                    this.m_Orientation[0].Value = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(_nDepartTarget.Orientation.x);
                    this.m_Orientation[1].Value = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(_nDepartTarget.Orientation.y);
                    this.m_Orientation[2].Value = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(_nDepartTarget.Orientation.z);
                    this.bDepartTargetType = true;
                }
                this._tbName.Text = tn.Text;

                // Runs after bDepartTargetType is set, so the title matches the kind of node.
                MainClass.PropertiesToolWindow.UpdateTitle(this);
                this.Enabled = true;
            }
            else
            {
                this.Enabled = false;
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components;


        /// <summary>
        /// Apply starts disabled and the name box is disabled, so only the position and orientation
        /// fields can be edited.
        /// </summary>
        private void InitializeComponent()
        {
            this._btnClose = new System.Windows.Forms.Button();
            this._btnApply = new System.Windows.Forms.Button();
            this._gbTargetProperty = new System.Windows.Forms.GroupBox();
            this._gbName = new System.Windows.Forms.GroupBox();
            this._tbName = new System.Windows.Forms.TextBox();
            this._gbName.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.Location = new System.Drawing.Point(154, 174);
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
            this._btnApply.Enabled = false;
            this._btnApply.Location = new System.Drawing.Point(73, 174);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(75, 24);
            this._btnApply.TabIndex = 3;
            this._btnApply.Text = "Apply";
            this._btnApply.UseVisualStyleBackColor = true;
            this._btnApply.Click += new System.EventHandler(this._btnApply_Click);
            // 
            // _gbTargetProperty
            // 
            this._gbTargetProperty.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._gbTargetProperty.Location = new System.Drawing.Point(3, 59);
            this._gbTargetProperty.Name = "_gbTargetProperty";
            this._gbTargetProperty.Size = new System.Drawing.Size(229, 109);
            this._gbTargetProperty.TabIndex = 2;
            this._gbTargetProperty.TabStop = false;
            // 
            // _gbName
            // 
            this._gbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._gbName.Controls.Add(this._tbName);
            this._gbName.Location = new System.Drawing.Point(3, 3);
            this._gbName.Name = "_gbName";
            this._gbName.Size = new System.Drawing.Size(229, 50);
            this._gbName.TabIndex = 1;
            this._gbName.TabStop = false;
            this._gbName.Text = "Name";
            // 
            // _tbName
            // 
            this._tbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._tbName.Enabled = false;
            this._tbName.Location = new System.Drawing.Point(0, 19);
            this._tbName.Name = "_tbName";
            this._tbName.Size = new System.Drawing.Size(226, 20);
            this._tbName.TabIndex = 1;
            // 
            // ApproachDepartTargetEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnApply);
            this.Controls.Add(this._gbName);
            this.Controls.Add(this._gbTargetProperty);
            this.Name = "ApproachDepartTargetEditor";
            this.Size = new System.Drawing.Size(232, 207);
            this._gbName.ResumeLayout(false);
            this._gbName.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
