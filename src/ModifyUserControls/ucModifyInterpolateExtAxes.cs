/*
 * Shows and edits the external-axis values of the first and last selected path items.
 * UpdateControl reads both items' axis values in SI units, finds the task's active external-axis
 * units, tags one row for each movable joint with its mapping, shows and ticks only those rows,
 * and fills the boxes in display units. The caller then reads ExtAxMask and the two value
 * properties, which convert the ticked boxes back to SI and overwrite only those axes.
 * BuildControls creates the six rows once, and AdjustControlsWidth re-spaces them on every layout
 * of the group box.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RobotStudio;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;

namespace DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls
{
    /// <summary>
    /// ucModifyInterpolateExtAxes
    /// </summary>
    public class ucModifyInterpolateExtAxes : UserControl
    {
        private const double cAXIS_NOT_USED = 9e9;
        /// <summary>
        /// Cleared while the rows are being rebuilt and set again once UpdateControl has finished.
        /// </summary>
        private bool _SetValues;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_grExternalAxes;
        private System.Windows.Forms.ToolTip m_ToolTip;
        /// <summary>
        /// Six parallel rows indexed 0 to 5, one for each slot Eax_a to Eax_f; the start box, end
        /// box and check box at the same index belong together.
        /// </summary>
        private NumericTextBox[] m_ExtAxesStartValues = new NumericTextBox[6];
        private NumericTextBox[] m_ExtAxesEndValues = new NumericTextBox[6];
        private CheckBox[] m_ExtAxesCb = new CheckBox[6];
        /// <summary>
        /// Shared by every conversion. Each conversion first sets it to Length or Angle from the
        /// joint type, so its earlier value never matters.
        /// </summary>
        private Quantity m_quantity = Quantity.Angle;
        private bool _ValidSelection;
        /// <summary>
        /// SI values read from the first and last selected items. The value getters overwrite the
        /// ticked axes in place and return these objects.
        /// </summary>
        private ExternalAxisValues _ExternalAxesStartValues;
        private ExternalAxisValues _ExternalAxesEndValues;
        /// <summary>
        /// Mechanisms keyed by name and refilled on each UpdateControl. Hashtable.Add throws
        /// ArgumentException if the same name is added twice.
        /// </summary>
        private Hashtable m_ExtAxesMechs;
        private Label m_startLabel = new Label();
        private System.Windows.Forms.Label m_endLabel = new System.Windows.Forms.Label();

        /// <summary>
        /// Constructor
        /// </summary>
        public ucModifyInterpolateExtAxes()
        {
            // The designer setup must run first, because BuildControls adds its rows to the group
            // box and sizes them from its width.
            InitializeComponent();
            BuildControls();
        }

        /// <summary>
        /// UpdateControl ucModifyExtAxes
        /// </summary>
        /// <param name="View"></param>
        public void UpdateControl(ItemListView View)
        {
            _SetValues = false;
            // Resets the stored values, tooltips, mechanism table and row tags, so rows from an
            // earlier selection are neither filled nor read.
            InitControls();
            // One flag for each row. A row stays hidden and unticked unless a movable joint maps
            // to it.
            bool[] MechMask = new bool[6] { false, false, false, false, false, false };
            LgTask lgTask = new LgTask(View.RsData);

            PathItem firstItem = null;
            PathItem lastItem = null;
            // Axis values are read only when the task's mechanism is a robot. SelectedIndexMin
            // gives the start values and SelectedIndexMax gives the end values.
            if (lgTask.Task.Mechanism.MechanismType == MechanismType.Robot)
            {
                firstItem = View.GetPathItemByIndex(View.SelectedIndexMin);
                this._ExternalAxesStartValues = this.GetExternalAxesValueOnPathItem(firstItem);
                lastItem = View.GetPathItemByIndex(View.SelectedIndexMax);
                this._ExternalAxesEndValues = this.GetExternalAxesValueOnPathItem(lastItem);
            }

            // The task that owns the first selected item's path procedure decides which mechanical
            // units are offered.
            RsTask ownerTask = (RsTask)firstItem?.PathProcedure.Parent;

            RsMechanicalUnit[] mechanicalUnits = firstItem == null ? new RsMechanicalUnit[0] : RsIrc5Controller.FindMechanicalUnitsByTask(ownerTask);

            foreach (RsMechanicalUnit mechUnit in mechanicalUnits)
            {
                // Only active external-axis units are offered; all other units are skipped.
                if ((mechUnit.Mechanism.MechanismType == MechanismType.ExternalAxis) && 
                    (mechUnit.ActivationMode == MechanicalUnitActivationMode.Active) &&
                    !m_ExtAxesMechs.Contains(mechUnit.Mechanism.Name))
                {
                    m_ExtAxesMechs.Add(mechUnit.Mechanism.Name, mechUnit.Mechanism);
                    mechUnit.Mechanism.GetJointLimits(out double[] jointMinimum, out double[] jointMaximum);
                    //Check for static axes on joint
                    if (System.Linq.Enumerable.SequenceEqual(jointMinimum, jointMaximum))
                    {
                        MainClass.OutputLogDebug("edit ext axes", "(staticMin == staticMax)");
                    }

                    //Check the axes that are moving.
                    int[] mechanismJointIndex = mechUnit.GetMechanismJointIndex();
                    int[] logicalAxis = mechUnit.GetLogicalAxis();
                        var jointTypes = mechUnit.Mechanism.GetJointTypes();
                        // The joint index, logical axis and joint type arrays are read in
                        // parallel, with one entry for each joint of the unit.
                        for (int mechIndex = 0; mechIndex < mechanismJointIndex.Length; mechIndex++)
                        {
                            ExtAxesMapping solverOut = new ExtAxesMapping(mechUnit.Name, 
                                                                          mechUnit.Mechanism.Name,
                                                                          mechanismJointIndex[mechIndex], 
                                                                          logicalAxis[mechIndex], 
                                                                          jointTypes[mechIndex]);

                            // Joints that AxesCanBeMoved rejects for these limits get no row and
                            // are only logged.
                            if (false == solverOut.AxesCanBeMoved(ref jointMinimum, ref jointMaximum))
                            {
                                MainClass.OutputLogDebug("EditAxesValues", $"Not moving{mechIndex} jointIndex: {mechanismJointIndex[mechIndex]} logicalAxis: {logicalAxis[mechIndex]}");
                                continue;
                            }
                            // Logical axes 7 to 12 land in rows 0 to 5. For example, logical axis
                            // 9 gives row 2, which the getters write to Eax_c. Only these six
                            // values fit the arrays.
                            int indexOfWhichAxesIsConsidered = solverOut.LogicalAxis - 7;
                            MechMask[indexOfWhichAxesIsConsidered] = true;
                            // The mapping is stored in the Tag of both boxes. UpdateNumTextBoxes
                            // and the converters read the joint type and logical axis back from
                            // it.
                            m_ExtAxesStartValues[indexOfWhichAxesIsConsidered].Tag = solverOut;
                            m_ExtAxesEndValues[indexOfWhichAxesIsConsidered].Tag = solverOut;
                            m_ToolTip.SetToolTip(m_ExtAxesCb[indexOfWhichAxesIsConsidered], solverOut.InfoString);
                            // The label shows the mechanism name and joint index; for example, a
                            // mechanism named Track with joint 1 reads "Track J1".
                            m_ExtAxesCb[indexOfWhichAxesIsConsidered].Text = solverOut.MechanismName + " J" + solverOut.JointIndex.ToString();
                        }

                }
            }
            // The selection is valid only if at least one row is shown. With no active, movable
            // external joint, the panel reports an invalid selection.
            _ValidSelection = false;
            for (int index = 0; index < MechMask.Length; ++index)
            {
                // Every shown row starts ticked, so by default all movable axes are returned.
                m_ExtAxesCb[index].Checked = MechMask[index];
                m_ExtAxesCb[index].Visible = MechMask[index];
                m_ExtAxesStartValues[index].Visible = MechMask[index];
                m_ExtAxesEndValues[index].Visible = MechMask[index];
                if (MechMask[index])
                    _ValidSelection = true;
            }
            // Must follow the tagging loop, because only tagged boxes are filled.
            UpdateNumTextBoxes();
            // set true before making changes in the data model, otherwise events will be raised
            _SetValues = true;
        }

        /// <summary>
        /// Returns default values unless the item is a motion instruction that is neither a via
        /// target nor a circle target. A robtarget's external axes are preferred. A joint target is
        /// used only when there is no to-point and JumpTo(false) returns true. A missing move
        /// instruction also yields defaults.
        /// </summary>
        ExternalAxisValues GetExternalAxesValueOnPathItem(PathItem item)
        {
            ExternalAxisValues values = new ExternalAxisValues();

            if (item.IsMotionInst && !item.IsViaTarget && !item.IsCircTarget)
            {
                LgMoveInstruction lgMove = item.GetLgMoveInstruction;
                if (lgMove == null)
                    return values;
                if (lgMove.HasToPoint)
                {
                    RsTarget target = lgMove.ToPoint;
                    values = target.RobTarget.GetExternalAxes(true);
                }
                else if (lgMove.HasJointPos && item.JumpTo(false))
                {
                    RsJointTarget jointTarget = lgMove.JointTarget;
                    values = jointTarget.GetExternalAxes(true);
                }
            }

            return values;
        }

        /// <summary>
        /// ValidSelection
        /// </summary>
        public bool ValidSelection => this._ValidSelection;

        /// <summary>
        /// ModifyRelative
        /// </summary>
        public bool ModifyRelative  => false;

        /// <summary>
        /// ExtAxMask
        /// </summary>
        public bool[] ExtAxMask =>
          new bool[6] { m_ExtAxesCb[0].Checked, 
             m_ExtAxesCb[1].Checked, 
             m_ExtAxesCb[2].Checked, 
             m_ExtAxesCb[3].Checked, 
             m_ExtAxesCb[4].Checked,
             m_ExtAxesCb[5].Checked };

        /// <summary>
        /// ExtAxesStartValues
        /// </summary>
        public ExternalAxisValues ExtAxesStartValues
        {
            // Only ticked axes are replaced with the converted box values. Unticked axes keep what
            // was read from the first item. Slots 0 to 5 map to Eax_a to Eax_f.
            get
            {
                if (this.m_ExtAxesCb[0].Checked)
                    this._ExternalAxesStartValues.Eax_a = this.ConvertedStartExtAxesSliderValue(0);
                if (this.m_ExtAxesCb[1].Checked)
                    this._ExternalAxesStartValues.Eax_b = this.ConvertedStartExtAxesSliderValue(1);
                if (this.m_ExtAxesCb[2].Checked)
                    this._ExternalAxesStartValues.Eax_c = this.ConvertedStartExtAxesSliderValue(2);
                if (this.m_ExtAxesCb[3].Checked)
                    this._ExternalAxesStartValues.Eax_d = this.ConvertedStartExtAxesSliderValue(3);
                if (this.m_ExtAxesCb[4].Checked)
                    this._ExternalAxesStartValues.Eax_e = this.ConvertedStartExtAxesSliderValue(4);
                if (this.m_ExtAxesCb[5].Checked)
                    this._ExternalAxesStartValues.Eax_f = this.ConvertedStartExtAxesSliderValue(5);
                return this._ExternalAxesStartValues;
            }
        }

        /// <summary>
        /// ExtAxesEndValues
        /// </summary>
        public ExternalAxisValues ExtAxesEndValues
        {
            // Works like the start values, but uses the end boxes and the last selected item's
            // values.
            get
            {
                if (this.m_ExtAxesCb[0].Checked)
                    this._ExternalAxesEndValues.Eax_a = this.ConvertedEndExtAxesSliderValue(0);
                if (this.m_ExtAxesCb[1].Checked)
                    this._ExternalAxesEndValues.Eax_b = this.ConvertedEndExtAxesSliderValue(1);
                if (this.m_ExtAxesCb[2].Checked)
                    this._ExternalAxesEndValues.Eax_c = this.ConvertedEndExtAxesSliderValue(2);
                if (this.m_ExtAxesCb[3].Checked)
                    this._ExternalAxesEndValues.Eax_d = this.ConvertedEndExtAxesSliderValue(3);
                if (this.m_ExtAxesCb[4].Checked)
                    this._ExternalAxesEndValues.Eax_e = this.ConvertedEndExtAxesSliderValue(4);
                if (this.m_ExtAxesCb[5].Checked)
                    this._ExternalAxesEndValues.Eax_f = this.ConvertedEndExtAxesSliderValue(5);
                return this._ExternalAxesEndValues;
            }
        }

        /// <summary>
        /// Converts the start box at Index from display units to SI, using length units for
        /// prismatic joints and angle units otherwise. For example, 90 shown in degrees returns
        /// about 1.5708 radians. The row must carry a mapping Tag, which UpdateControl gives to
        /// every row it ticks.
        /// </summary>
        private double ConvertedStartExtAxesSliderValue(int Index)
        {
            ExtAxesMapping tag = (ExtAxesMapping)this.m_ExtAxesStartValues[Index].Tag;
            if (tag.JointType == JointType.Prismatic)
                this.m_quantity = Quantity.Length;
            else
                this.m_quantity = Quantity.Angle;
            return this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_ExtAxesStartValues[Index].Value);
        }

        /// <summary>
        /// Mirrors the start conversion, for the end box at the same index.
        /// </summary>
        private double ConvertedEndExtAxesSliderValue(int Index)
        {
            ExtAxesMapping tag = (ExtAxesMapping)this.m_ExtAxesEndValues[Index].Tag;
            if (tag.JointType == JointType.Prismatic)
                this.m_quantity = Quantity.Length;
            else
                this.m_quantity = Quantity.Angle;
            return this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_ExtAxesEndValues[Index].Value);
        }

        /// <summary>
        /// Creates the Start and End headers at y 8 and six rows below them. Each row holds a check
        /// box, a start box and an end box placed left to right at one height, and rows are stacked
        /// by the text box height.
        /// </summary>
        private void BuildControls()
        {
            // don't raise any events just yet
            this._SetValues = false;
            int groupLeft = 0;
            int top = 0; ;
            this.m_grExternalAxes.Location = new System.Drawing.Point(groupLeft, top);
            int left = 4;
            top = 8;
            this.m_startLabel.Text = "Start";
            this.m_startLabel.Location = new System.Drawing.Point(left, top);
            this.m_startLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.m_grExternalAxes.Controls.Add(m_startLabel);
            this.m_endLabel.Text = "End";
            // The End header starts where the Start header ends. AdjustControlsWidth later moves
            // both headers over their columns.
            this.m_endLabel.Location = new System.Drawing.Point(this.m_startLabel.Left + this.m_startLabel.Width, this.m_startLabel.Location.Y);
            this.m_endLabel.Anchor  = AnchorStyles.Top | AnchorStyles.Left;
            this.m_grExternalAxes.Controls.Add(this.m_endLabel);
            top += this.m_endLabel.Height;
            for (int index = 0; index < 6; ++index)
            {
                this.m_ExtAxesCb[index] = new CheckBox();
                // The check box Tag holds the row index as a boxed int; the text box Tags later
                // hold the axis mapping instead.
                this.m_ExtAxesCb[index].Tag = (object)index;
                this.m_ExtAxesCb[index].TextAlign = ContentAlignment.MiddleLeft;
                this.m_ExtAxesCb[index].Name = "m_ExtAxesCb_" + index.ToString();
                this.m_grExternalAxes.Controls.Add(this.m_ExtAxesCb[index]);
                this.m_ExtAxesCb[index].Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.m_ExtAxesStartValues[index] = new NumericTextBox();
                this.m_ExtAxesStartValues[index].Name = "m_ExtAxesStartValues_" + index.ToString();
                // These widths are provisional; AdjustControlsWidth overwrites them at the end of
                // BuildControls.
                this.m_ExtAxesStartValues[index].Width = this.m_grExternalAxes.Width - this.m_ExtAxesStartValues[index].Left - 4;
                this.m_ExtAxesStartValues[index].ShowLabel = false;
                this.m_ExtAxesStartValues[index].Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.m_grExternalAxes.Controls.Add(this.m_ExtAxesStartValues[index]);
                this.m_ExtAxesStartValues[index].Location = new Point(this.m_ExtAxesCb[index].Left + this.m_ExtAxesCb[index].Width + 2, top);
                this.m_ExtAxesEndValues[index] = new NumericTextBox();
                this.m_ExtAxesEndValues[index].Name = "m_ExtAxesEndValues_" + index.ToString();
                this.m_ExtAxesEndValues[index].Width = this.m_grExternalAxes.Width - this.m_ExtAxesStartValues[index].Left - 4;
                this.m_ExtAxesEndValues[index].ShowLabel = false;
                this.m_ExtAxesEndValues[index].Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.m_grExternalAxes.Controls.Add(this.m_ExtAxesEndValues[index]);
                this.m_ExtAxesEndValues[index].Location = new System.Drawing.Point(this.m_ExtAxesStartValues[index].Left + this.m_ExtAxesStartValues[index].Width + 2, top);
                // Centres the check box on the text box. A text box 20 high and a check box 24
                // high give an offset of -2.
                this.m_ExtAxesCb[index].Location = new System.Drawing.Point(left, top + (this.m_ExtAxesStartValues[index].Height - this.m_ExtAxesCb[index].Height) / 2);
                top += this.m_ExtAxesStartValues[index].Height;
            }
            // Created here, after the rows, so that InitControls can clear it before each update.
            this.m_ExtAxesMechs = new Hashtable();
            AdjustControlsWidth();
            // Hooked after the first sizing, so later resizes of the group box re-space the
            // columns.
            m_grExternalAxes.Layout += new System.Windows.Forms.LayoutEventHandler(this.m_grExternalAxes_Layout);
        }

        private void m_grExternalAxes_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            AdjustControlsWidth();
        }

        /// <summary>
        /// Splits the inner width into quarters: the check box takes two, and each value box takes
        /// one, with 2-pixel gaps. With the designer width of 255 and a left margin of 4, the
        /// quarter is (255 - 8) / 4 = 61 by integer division. The check box is then 122 wide, the
        /// start box starts at 128 and the end box at 191.
        /// </summary>
        private void AdjustControlsWidth()
        {
            int quarterWidth = (this.m_grExternalAxes.Width - 2 * this.m_ExtAxesCb[0].Left) / 4;
            for (int index = 0; index < 6; ++index)
            {
                this.m_ExtAxesCb[index].Width = 2 * quarterWidth;
                this.m_ExtAxesStartValues[index].Width = quarterWidth;
                this.m_ExtAxesStartValues[index].Left = this.m_ExtAxesCb[index].Left + this.m_ExtAxesCb[index].Width + 2;
                this.m_ExtAxesEndValues[index].Width = quarterWidth;
                this.m_ExtAxesEndValues[index].Left = this.m_ExtAxesStartValues[index].Left + this.m_ExtAxesStartValues[index].Width + 2;
            }
            // The headers take the width and position of the first row's columns, so they stay
            // above their boxes.
            this.m_startLabel.Width = quarterWidth;
            this.m_startLabel.Left = this.m_ExtAxesStartValues[0].Left;
            this.m_endLabel.Width = quarterWidth;
            this.m_endLabel.Left = this.m_ExtAxesEndValues[0].Left;
        }

        /// <summary>
        /// Fresh value objects replace the ones that the getters wrote into during the previous
        /// selection.
        /// </summary>
        private void InitControls()
        {
            this._ExternalAxesStartValues = new ExternalAxisValues();
            this._ExternalAxesEndValues = new ExternalAxisValues();
            this.m_ToolTip.RemoveAll();
            this.m_ExtAxesMechs.Clear();
            for (int index = 0; index < this.m_ExtAxesStartValues.Length; ++index)
                this.m_ExtAxesStartValues[index].Tag = (object)null;
            for (int index = 0; index < this.m_ExtAxesEndValues.Length; ++index)
                this.m_ExtAxesEndValues[index].Tag = (object)null;
        }

        /// <summary>
        /// For each tagged box, takes the SI value of its logical axis from GetAxisValues and shows
        /// it in the active length or angle unit. For example, 0.5 m shows as 500 when millimetres
        /// are active. The target index comes from the tag, and it equals the loop index because
        /// UpdateControl tags the row that the logical axis points to.
        /// </summary>
        private void UpdateNumTextBoxes()
        {
            for (int boxIndex = 0; boxIndex < this.m_ExtAxesStartValues.Length; ++boxIndex)
            {
                ExtAxesMapping tag = (ExtAxesMapping)this.m_ExtAxesStartValues[boxIndex].Tag;
                if (tag != null)
                {
                    int row = tag.LogicalAxis - 7;
                    double[] axisValues = _ExternalAxesStartValues.GetAxisValues();
                    if (tag.JointType == JointType.Prismatic)
                        this.m_quantity = Quantity.Length;
                    else
                        this.m_quantity = Quantity.Angle;
                    this.m_ExtAxesStartValues[row].Value = this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(axisValues[row]);
                }
            }
            // Does the same for the end boxes, using the last item's values.
            for (int boxIndex = 0; boxIndex < this.m_ExtAxesEndValues.Length; ++boxIndex)
            {
                ExtAxesMapping tag = (ExtAxesMapping)this.m_ExtAxesEndValues[boxIndex].Tag;
                if (tag != null)
                {
                    int row = tag.LogicalAxis - 7;
                    double[] axisValues = _ExternalAxesEndValues.GetAxisValues();
                    if (tag.JointType == JointType.Prismatic)
                        this.m_quantity = Quantity.Length;
                    else
                        this.m_quantity = Quantity.Angle;
                    this.m_ExtAxesEndValues[row].Value = this.m_quantity.ActiveMeasuringUnit.ConvertFromSI(axisValues[row]);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The tooltip is released through the container only on an explicit Dispose, not from
            // a finalizer.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The group box is anchored on all sides, so resizing the panel resizes the group box and
        /// raises its Layout event, which re-spaces the rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_grExternalAxes = new System.Windows.Forms.GroupBox();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // m_grExternalAxes
            // 
            this.m_grExternalAxes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_grExternalAxes.Location = new System.Drawing.Point(3, 3);
            this.m_grExternalAxes.Name = "m_grExternalAxes";
            this.m_grExternalAxes.Size = new System.Drawing.Size(255, 144);
            this.m_grExternalAxes.TabIndex = 1;
            this.m_grExternalAxes.TabStop = false;
            this.m_grExternalAxes.Text = "External axes";
            // 
            // ucModifyInterpolateExtAxes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_grExternalAxes);
            this.Name = "ucModifyInterpolateExtAxes";
            this.Size = new System.Drawing.Size(261, 150);
            this.ResumeLayout(false);
        }
    }
}
