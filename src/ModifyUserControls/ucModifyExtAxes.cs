/*
 * Builds a panel entirely in code: a Relative check box above a group of six rows, each a check
 * box with a numeric text box, and shows only the rows for track or gantry joints that can move on
 * the selected path target. UpdateControl reads the target's external axis values and finds the
 * task's active mechanical units of that type. It stores one ExtAxesMapping per movable joint in
 * the Tag of the text box at slot LogicalAxis - 7, then fills the boxes. Callers then read
 * ValidSelection, ModifyRelative, ExtAxMask and ExtAxesValues. Values are shown in the active
 * length or angle unit and converted to SI when read back; _SetValues keeps the Relative toggle
 * from refreshing boxes while an update is still running.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Drawing;

using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls
{
    /// <summary>
    /// This UserControl is built entirely from code,
    /// and there is no .designer.cs file defining it
    /// </summary>
    public class ucModifyExtAxes : UserControl
    {
        #region variable declarations

        private const double cAXIS_NOT_USED = 9E9;
        
        /// <summary>
        /// False while BuildControls or UpdateControl is rebuilding the rows;
        /// m_ModRelative_CheckedChanged refreshes the boxes only when this is true.
        /// </summary>
        private bool _SetValues;

        /// <summary>
        /// Set by UpdateControl to true when at least one row ended up visible.
        /// </summary>
        private bool _ValidSelection;

        /// <summary>
        /// External axis values read from the selected target, or an empty instance from
        /// InitControls; ExtAxesValues writes the checked rows into it before returning it.
        /// </summary>
        private ExternalAxisValues _ExternalAxesValues;

        #endregion


        /// <summary>
        /// Slot i holds logical axis i + 7, so axes 7 to 12 map to slots 0 to 5, and slot i
        /// corresponds to Eax_a through Eax_f in that order.
        /// </summary>
        private NumericTextBox[] m_ExtAxesValues = new NumericTextBox[6];
        private CheckBox[] m_ExtAxesCb = new CheckBox[6];
        
        /// <summary>
        /// Keyed by mechanism name; Hashtable.Add throws if the same name is added twice in one
        /// update, and InitControls clears it so each update starts empty.
        /// </summary>
        private Hashtable m_ExtAxesMechs;

        /// <summary>
        /// Reassigned before every conversion: Length for prismatic joints, Angle for all others.
        /// </summary>
        private Quantity m_quantity = Quantity.Angle;

        private IContainer components;
        private CheckBox m_ModRelative;
        private GroupBox m_grExternalAxes;
        private ToolTip m_ToolTip;

        #region constructor and Dispose
        /// <summary>
        /// InitializeComponent must run first, because BuildControls positions the rows relative to
        /// m_ModRelative and m_grExternalAxes, which it creates.
        /// </summary>
        public ucModifyExtAxes()
        {
            InitializeComponent();
            BuildControls();
        }

        /// <summary>
        /// components owns the tooltip, so disposing it releases the tooltip too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region dynamic_controls
        /// <summary>
        /// Rebuilds the rows for the view's active path item; for any item that is neither a linear
        /// nor a joint target no row gets a mapping, so all rows are hidden and ValidSelection
        /// becomes false.
        /// </summary>
        public void UpdateControl(ppUserControls.ItemListView View)
        {
            _SetValues = false;
            // Clears the tags, tooltips and mechanism table from the previous selection, so rows
            // that stay unmapped are skipped by UpdateNumTextBoxes.
            this.InitControls();

            bool[] axControlsEnabled = new bool[] { false, false, false, false, false, false };

            // here comes the magic
            ppUserControls.PathItem ActivePathItem = View.ActivePathItem;
            if (ActivePathItem.ItemType == ppUserControls.ItemListView.ItemTypes.cLINEARTARGET)
            {
                // Linear targets carry their external axes in the RobTarget; the joint target
                // branch below follows the same steps but reads from the JointTarget.
                _ExternalAxesValues = ActivePathItem.LgTarget.Target.RobTarget.GetExternalAxes(true);
                // for each external axis, populate the UI
                RsTask task = (RsTask)ActivePathItem.PathProcedure.Parent;
                RsMechanicalUnit[] mechUnits = RsIrc5Controller.FindMechanicalUnitsByTask(task);
                foreach (RsMechanicalUnit mechUnit in mechUnits)
                {
                    // the last condition is important, because
                    // otherwise we'll end up listing the External axes
                    // even though their only active in conjunction
                    // with a different robot in the workcell
                    if (mechUnit.Mechanism.MechanismType == MechanismType.ExternalRailTrackGantry &&
                        mechUnit.ActivationMode == MechanicalUnitActivationMode.Active &&
                        !m_ExtAxesMechs.Contains(mechUnit.Mechanism.Name))
                    {
                        // add the Eax Mechanism to the hashtable
                        m_ExtAxesMechs.Add(mechUnit.Mechanism.Name, mechUnit.Mechanism);

                        _ExternalAxesValues.GetAxisValues();

                        double[] staticMin;
                        double[] staticMax;
                        mechUnit.Mechanism.GetJointLimits(out staticMin, out staticMax);
                        if (System.Linq.Enumerable.SequenceEqual(staticMin, staticMax))
                        {
                            MainClass.OutputLogDebug("edit ext axes", "(staticMin == staticMax)");
                        }

                        // for each unit add a mapping

                        int[] jointIndex = mechUnit.GetMechanismJointIndex();
                        int[] logicalAxis = mechUnit.GetLogicalAxis();
                        JointType[] jointTypes = mechUnit.Mechanism.GetJointTypes();
                        for (int k = 0; k < jointIndex.Length; k++)
                        {
                            ppSupport.ExtAxesMapping mapping = new ppSupport.ExtAxesMapping(
                                mechUnit.Name, mechUnit.Mechanism.Name,
                                jointIndex[k], logicalAxis[k], jointTypes[k]);
                            // The limits are passed by ref to the mapping, and only joints it
                            // accepts get a row; the others are logged and stay hidden.
                            if (mapping.AxesCanBeMoved(ref staticMin, ref staticMax))
                            {
                                // set up the UI
                                int idx = mapping.LogicalAxis - 7;
                                // Logical axis 7 gives row 0 and axis 9 gives row 2; a logical
                                // axis outside 7 to 12 would index past the six-slot arrays and
                                // throw.
                                axControlsEnabled[idx] = true;
                                // The tag is what later tells ConvertedExtAxesSliderValue and
                                // UpdateNumTextBoxes which unit to use for this row.
                                m_ExtAxesValues[idx].Tag = mapping;
                                m_ToolTip.SetToolTip(m_ExtAxesCb[idx], mapping.InfoString);
                                // The label joins the mechanism name, " J" and the joint index, so
                                // joint 1 of a mechanism named Track reads "Track J1".
                                m_ExtAxesCb[idx].Text = mapping.MechanismName + " J" +
                                    mapping.JointIndex;
                            }
                            else
                            {
                                MainClass.OutputLogDebug("EditAxesValues",
                                    "Not moving" + k.ToString() + " jointIndex: " +
                                    jointIndex[k].ToString() + " logicalAxis: " +
                                    logicalAxis[k].ToString());
                            }
                        }

                    }
                }

            }
            else if (ActivePathItem.ItemType == ppUserControls.ItemListView.ItemTypes.cJOINTTARGET)
            {
                _ExternalAxesValues = ActivePathItem.JointTarget.GetExternalAxes(true);
                // for each external axis, populate the UI
                RsTask task = (RsTask)ActivePathItem.PathProcedure.Parent;
                
                RsMechanicalUnit[] mechUnits = RsIrc5Controller.FindMechanicalUnitsByTask(task);
                foreach (RsMechanicalUnit mechUnit in mechUnits)
                {
                    // the last condition is important, because
                    // otherwise we'll end up listing the External axes
                    // even though their only active in conjunction
                    // with a different robot in the workcell
                    if (mechUnit.Mechanism.MechanismType == MechanismType.ExternalRailTrackGantry &&
                        mechUnit.ActivationMode == MechanicalUnitActivationMode.Active &&
                        !m_ExtAxesMechs.Contains(mechUnit.Mechanism.Name))
                    {
                        // add the Eax Mechanism to the hashtable
                        m_ExtAxesMechs.Add(mechUnit.Mechanism.Name, mechUnit.Mechanism);

                        _ExternalAxesValues.GetAxisValues();

                        double[] staticMin;
                        double[] staticMax;
                        mechUnit.Mechanism.GetJointLimits(out staticMin, out staticMax);

                        // for each unit add a mapping

                        int[] jointIndex = mechUnit.GetMechanismJointIndex();
                        int[] logicalAxis = mechUnit.GetLogicalAxis();
                        JointType[] jointTypes = mechUnit.Mechanism.GetJointTypes();
                        for (int k = 0; k < jointIndex.Length; k++)
                        {
                            ppSupport.ExtAxesMapping mapping = new ppSupport.ExtAxesMapping(mechUnit.Name, mechUnit.Mechanism.Name,
                                jointIndex[k], logicalAxis[k], jointTypes[k]);
                            if (mapping.AxesCanBeMoved(ref staticMin, ref staticMax))
                            {
                                // set up the UI
                                int idx = mapping.LogicalAxis - 7;
                                m_ExtAxesValues[idx].Tag = mapping;
                                axControlsEnabled[idx] = true;
                                m_ToolTip.SetToolTip(m_ExtAxesCb[idx], mapping.InfoString);
                                m_ExtAxesCb[idx].Text = mapping.MechanismName + " J" +
                                    mapping.JointIndex;
                            }
                            else
                            {
                                MainClass.OutputLogDebug("EditAxesValues",
                                    "Not moving" + k.ToString() + " jointIndex: " +
                                    jointIndex[k].ToString() + " logicalAxis: " +
                                    logicalAxis[k].ToString());
                            }
                        }

                    }
                }
            }
           

            // Recomputed from scratch, so a selection with no movable joints leaves every row
            // hidden.
            _ValidSelection = false;
            for (int i = 0; i < axControlsEnabled.Length; i++)
            {
                // Visible rows start checked and hidden rows unchecked, so ExtAxMask and
                // ExtAxesValues never pick up a hidden row.
                m_ExtAxesCb[i].Checked = axControlsEnabled[i];
                m_ExtAxesCb[i].Visible = axControlsEnabled[i];
                m_ExtAxesValues[i].Visible = axControlsEnabled[i];
                if (axControlsEnabled[i])
                {
                    _ValidSelection = true;
                }
            }

            // Boxes are filled while _SetValues is still false, and the Relative toggle is only
            // live once filling is done.
            this.UpdateNumTextBoxes();
            _SetValues = true;
        }
        /// <summary>
        /// Check if any control has been enabled.
        /// </summary>
        public bool ValidSelection
        {
            get { return (_ValidSelection); }
        }

        /// <summary>
        /// Get the checked state of Relative Check Control
        /// </summary>
        public bool ModifyRelative
        {
            get
            {
                if (m_ModRelative.Checked)
                {
                    return (true);
                }
                return (false);
            }
        }

        /// <summary>
        /// Index i of the mask matches row i and logical axis i + 7; unchecking a visible row
        /// leaves that axis out of ExtAxesValues.
        /// </summary>
        public bool[] ExtAxMask
        {
            get
            {
                bool[] mask = new bool[6] {
                    m_ExtAxesCb[0].Checked,
                    m_ExtAxesCb[1].Checked,
                    m_ExtAxesCb[2].Checked,
                    m_ExtAxesCb[3].Checked,
                    m_ExtAxesCb[4].Checked,
                    m_ExtAxesCb[5].Checked };
                return (mask);
            }
        }

        /// <summary>
        /// Only checked rows overwrite the values read from the target; the others keep the
        /// target's values. In relative mode the boxes start at zero, so a checked axis returns the
        /// typed entry itself, not the target value plus that entry.
        /// </summary>
        public ExternalAxisValues ExtAxesValues
        {
            get
            {
                if (m_ExtAxesCb[0].Checked)
                {
                    _ExternalAxesValues.Eax_a = this.ConvertedExtAxesSliderValue(0);
                }
                if (m_ExtAxesCb[1].Checked)
                {
                    _ExternalAxesValues.Eax_b = this.ConvertedExtAxesSliderValue(1);
                }
                if (m_ExtAxesCb[2].Checked)
                {
                    _ExternalAxesValues.Eax_c = this.ConvertedExtAxesSliderValue(2);
                }
                if (m_ExtAxesCb[3].Checked)
                {
                    _ExternalAxesValues.Eax_d = this.ConvertedExtAxesSliderValue(3);
                }
                if (m_ExtAxesCb[4].Checked)
                {
                    _ExternalAxesValues.Eax_e = this.ConvertedExtAxesSliderValue(4);
                }
                if (m_ExtAxesCb[5].Checked)
                {
                    _ExternalAxesValues.Eax_f = this.ConvertedExtAxesSliderValue(5);
                }

                return (_ExternalAxesValues);
            }
        }

        /// <summary>
        /// Converts the display value of a row to SI using the unit chosen from the row's mapping;
        /// with millimetres as the active length unit, a prismatic entry of 1500 comes back as 1.5.
        /// The row needs a mapping in its Tag, which every checked row has after UpdateControl.
        /// </summary>
        private double ConvertedExtAxesSliderValue(Int32 Index)
        {
            ppSupport.ExtAxesMapping mapping = (ppSupport.ExtAxesMapping)m_ExtAxesValues[Index].Tag;
            if (mapping.JointType == JointType.Prismatic)
            {
                m_quantity = Quantity.Length;
            }
            else
            {
                m_quantity = Quantity.Angle;
            }
            return (m_quantity.ActiveMeasuringUnit.ConvertToSI(m_ExtAxesValues[Index].Value));
        }

        #endregion

        #region GUI
        /// <summary>
        /// Puts the Relative box at the origin and the group 4 pixels below it, then stacks six
        /// rows inside the group, each as tall as its text box.
        /// </summary>
        private void BuildControls()
        {
            
           _SetValues = false;

           // start placing the controls
           int x = 0;
           int y = 0;
           m_ModRelative.Location = new Point(x, y);

           y = m_ModRelative.Top + m_ModRelative.Height + 4;
           m_grExternalAxes.Location = new Point(x, y);

           x = 4;
           y = 16;
            
           for (int i = 0; i < 6; i++)
           {
                m_ExtAxesCb[i] = new CheckBox();
                // The check box keeps its row number in Tag, while the text box Tag is kept for
                // the axis mapping.
                m_ExtAxesCb[i].Tag = i;
                m_ExtAxesCb[i].TextAlign = ContentAlignment.MiddleLeft;
                m_ExtAxesCb[i].Name = "m_ExtAxesCb_" + i.ToString();
                m_grExternalAxes.Controls.Add(m_ExtAxesCb[i]);
                m_ExtAxesCb[i].Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                 
                m_ExtAxesValues[i] = new NumericTextBox();
                m_ExtAxesValues[i].Name = "m_ExtAxesValues_" + i.ToString();
                // This width is provisional; AdjustControlsWidth sets the final widths once all
                // rows exist.
                m_ExtAxesValues[i].Width = m_grExternalAxes.Width - m_ExtAxesValues[i].Left - 4;
                m_ExtAxesValues[i].ShowLabel = false;
                m_ExtAxesValues[i].Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                m_grExternalAxes.Controls.Add(m_ExtAxesValues[i]);

                m_ExtAxesValues[i].Location = new Point(m_ExtAxesCb[i].Left + m_ExtAxesCb[i].Width + 2, y);
                // Centres the check box vertically against the taller text box of the same row.
                m_ExtAxesCb[i].Location = new Point(x, y + (m_ExtAxesValues[i].Height - m_ExtAxesCb[i].Height) / 2);
                
                 y += m_ExtAxesValues[i].Height;
            }

           // Created here because InitControls calls Clear on it on every update.
           m_ExtAxesMechs = new Hashtable();
           AdjustControlsWidth();
           // Handling layout keeps the column widths in proportion whenever the group is resized.
           m_grExternalAxes.Layout += new LayoutEventHandler(m_grExternalAxes_Layout);
        }

        void m_grExternalAxes_Layout(object sender, LayoutEventArgs e)
        {
            AdjustControlsWidth();
        }

        /// <summary>
        /// Splits the group width minus a margin on each side into thirds: two for the label and
        /// one for the value. For width 255 and a left margin of 4, w = 247 / 3 = 82, giving a 164
        /// pixel check box and an 82 pixel box starting at 168.
        /// </summary>
        private void AdjustControlsWidth()
        {
            int w = (m_grExternalAxes.Width - 2 * m_ExtAxesCb[0].Left) / 3;
            for (int i = 0; i < 6; i++)
            {
                m_ExtAxesCb[i].Width = 2 * w;
                m_ExtAxesValues[i].Width = w;
                m_ExtAxesValues[i].Left = m_ExtAxesCb[i].Left + m_ExtAxesCb[i].Width;
            }
        }

        /// <summary>
        /// The check box labels are not reset here; UpdateControl only rewrites labels for rows it
        /// maps and hides the rest.
        /// </summary>
        private void InitControls()
        {
            _ExternalAxesValues = new ExternalAxisValues();
            m_ToolTip.RemoveAll();
            m_ExtAxesMechs.Clear();
            for (int i = 0; i < m_ExtAxesValues.Length; i++)
            {
                m_ExtAxesValues[i].Tag = null;
            }
        }

        /// <summary>
        /// Creates the Relative box and the group box; the tooltip is created with components as
        /// its container so Dispose can release it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            m_ModRelative = new CheckBox();
            m_grExternalAxes = new GroupBox();
            m_ToolTip = new ToolTip(components);
            this.SuspendLayout();

            m_ModRelative.AutoSize = true;
            m_ModRelative.Location = new Point(0, 0);
            m_ModRelative.Name = "m_ModRelative";
            m_ModRelative.Size = new Size(65, 17);
            m_ModRelative.TabIndex = 0;
            m_ModRelative.Text = "Relative";
            m_ModRelative.UseVisualStyleBackColor = true;
            m_ModRelative.CheckedChanged += new EventHandler(m_ModRelative_CheckedChanged);

            m_grExternalAxes.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            m_grExternalAxes.Location = new Point(3, 23);
            m_grExternalAxes.Name = "m_grExternalAxes";
            m_grExternalAxes.Size = new Size(255, 127);
            m_grExternalAxes.TabIndex = 1;
            m_grExternalAxes.TabStop = false;
            m_grExternalAxes.Text = "External axes";

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(m_grExternalAxes);
            this.Controls.Add(m_ModRelative);
            this.Name = "ucModifyExtAxes";
            this.Size = new Size(261, 150);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// In relative mode every box shows 0 as a starting offset; otherwise each mapped row shows
        /// the target's SI value converted to the active display unit.
        /// </summary>
        private void UpdateNumTextBoxes()
        {
            if (m_ModRelative.Checked)
            {
                for (int i = 0; i < m_ExtAxesValues.Length; i++)
                {
                    m_ExtAxesValues[i].Value = 0.0;
                }
            }
            else
            {
                for (int i = 0; i < m_ExtAxesValues.Length; i++)
                {
                    ppSupport.ExtAxesMapping mapping = (ppSupport.ExtAxesMapping)m_ExtAxesValues[i].Tag;
                    if (mapping != null)
                    {
                        // Because the tag was stored at LogicalAxis - 7, idx equals i, and the
                        // same index selects the value from GetAxisValues.
                        int idx = mapping.LogicalAxis - 7;
                        int j = idx;

                        double[] staticAxesValues = _ExternalAxesValues.GetAxisValues();

                        if (mapping.JointType == JointType.Prismatic)
                        {
                            m_quantity = Quantity.Length;
                        }
                        else
                        {
                            m_quantity = Quantity.Angle;
                        }
                        m_ExtAxesValues[idx].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(
                            staticAxesValues[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Switching between relative and absolute swaps the boxes between zero offsets and the
        /// target's current values, but only after UpdateControl has finished filling them.
        /// </summary>
        private void m_ModRelative_CheckedChanged(object sender, EventArgs e)
        {
            if (_SetValues)
            {
                this.UpdateNumTextBoxes();
            }
        }
    }
}
