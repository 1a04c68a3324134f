/*
 * Provides a docked panel of sliders that edits the robot joint and external axis values of one
 * path point, moving the station's mechanisms live as the sliders change. UpdateControl loads the
 * active point, finds the task's mechanical units, sets each slider's limits, value and mapping,
 * and then arms the handlers through _SetValues. ResetControl and InitControls return the panel to
 * an empty state. The slider handlers move the robot or an external mechanism, Present copies the
 * mechanisms' present joints back into the sliders, and Apply converts the slider values to SI
 * units in the public value fields before raising ApplyPressed. A single undo step opens on the
 * first edit and closes on Close, on a reload, or when a one-second timer runs out after focus
 * leaves the control that opened it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.Slider;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using RobotStudio;

namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
	/// <summary>
	/// Slider values are kept in the active display unit, while the mechanisms and the public value
	/// fields use SI units, so every read or write goes through the conversion held in m_quantity.
	/// </summary>
	public class FormEditAxesValues : DoubleBufferUserControl
	{
		#region Declarations
		private const double cAXIS_NOT_USED = 9e9;

        /// <summary>
        /// Raised with UndoEventData each time its Action switches to Start or End, so the host can
        /// bracket the slider edits as one undo step.
        /// </summary>
        public delegate void FormEditAxesUndoHandler(Object r, PathViewEventData e);
        public event FormEditAxesValues.FormEditAxesUndoHandler UndoHandler;

        public delegate void FormEditAxesValuesEventHandler(Object r, EventArgs e);
        /// <summary>
        /// HideForm is raised after Close has reset the panel. ApplyPressed is raised after Apply
        /// has filled RobotAxesValues and ExternalAxesValues. UpdateToolIndicator is raised after
        /// each external mechanism move.
        /// </summary>
        public event FormEditAxesValues.FormEditAxesValuesEventHandler HideForm;
        public event FormEditAxesValues.FormEditAxesValuesEventHandler ApplyPressed;
        public event FormEditAxesValuesEventHandler UpdateToolIndicator;

		private System.Windows.Forms.GroupBox m_grRobotAxes;
		private System.Windows.Forms.GroupBox m_grExternalAxes;
		private System.Windows.Forms.Button m_Close;
		private System.Windows.Forms.Button m_Apply;
		/// <summary>
		/// Six robot sliders indexed by joint, 0 for axis 1 up to 5 for axis 6. All are built in
		/// BuildControls and are shown only when a robot is found for a joint-target point.
		/// </summary>
		private DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx[] m_RobotAxes = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx[6];
		/// <summary>
		/// Six external sliders, where index i holds logical axis i + 7, so logical axes 7 to 12
		/// map to indexes 0 to 5. Each enabled slider carries its ExtAxesMapping in Tag.
		/// </summary>
		private DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx[] m_ExtAxes = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx[6];
		private System.Windows.Forms.ToolTip m_ToolTip;
		private System.Windows.Forms.Button m_Present;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Gate for the slider and button handlers. It is false while the code itself writes slider
		/// values or rebuilds the panel, so those writes neither move mechanisms nor open an undo
		/// step. UpdateControl sets it true last, and whenever it is true UndoEventData is set.
		/// </summary>
		private bool _SetValues;
		/// <summary>
		/// Shared conversion state. Each method assigns Angle or Length just before it converts, so
		/// no conversion may rely on the value an earlier call left here.
		/// </summary>
		private DRAVEVIO.Robotics.RobotStudio.Quantity m_quantity = Quantity.Angle;
		/// <summary>
		/// Name of the control that last lost focus while an undo step was open. The timer ends the
		/// step only if this name matches the step's ObjectName.
		/// </summary>
		private string _LastLostFocusControlName = string.Empty;

		// Public access to Joint Values
		public RobotAxisValues RobotAxesValues;
		/// <summary>
		/// Filled from the point in UpdateControl and overwritten in SI units by Apply, but only
		/// for external axes whose sliders are enabled. The host reads it, together with
		/// RobotAxesValues, after ApplyPressed.
		/// </summary>
		public ExternalAxisValues ExternalAxesValues;
		public bool FormVisible;
        /// <summary>
        /// True when the robot has a parallel arm. In that case the inner limits of axes 2 and 3
        /// are read again from the mechanism after every move, because they follow the current
        /// pose.
        /// </summary>
        private bool _Axes23Linked;
		private string Header;
        /// <summary>
        /// Shared by the robot and external sliders. While it is set, ValueChanged counts changes
        /// so that a drag moves the mechanisms only on some of them.
        /// </summary>
        private bool _LeftMouseButtonDown;
		/// <summary>
		/// Counts the changes since the last robot move during a drag, cycling from 0 to 5 and back
		/// to 0.
		/// </summary>
		private int _RobotAxesValueChangeCount;
		private int _ExtAxesValueChangeCount;
		/// <summary>
		/// Mechanisms keyed by name for the active external units of the loaded point. It is
		/// created at the end of BuildControls and cleared by InitControls.
		/// </summary>
		private Hashtable m_ExtAxesMechs;
		/// <summary>
		/// Robot mechanism of the task, set only for joint-target points. While it is null, the
		/// robot sliders are inactive and Apply and Present leave the robot values alone.
		/// </summary>
		private DRAVEVIO.Robotics.RobotStudio.Stations.Mechanism m_RobotMech;

		#endregion
		/// <summary>
		/// Step sizes in SI units: metres for prismatic joints and radians for rotational joints,
		/// converted by SetSliderDeltas. In fine-tune mode the small step uses the fine value and
		/// the large step uses ten times that value.
		/// </summary>
		private double _FineTunePrism = 0.001;
		private double _SmallDeltaPrism = 0.01;
		private double _LargeDeltaPrism = 0.1;
		/// <summary>
		/// For rotation, if the active angle unit is degrees, π/180 gives 1, π/36 gives 5 and π/4
		/// gives 45 after rounding.
		/// </summary>
		private double _FineTuneRot = System.Math.PI / 180;
		private double _SmallDeltaRot = System.Math.PI / 36;
		private double _LargeDeltaRot = System.Math.PI / 4;
        private System.Windows.Forms.CheckBox m_FineTune;
		/// <summary>
		/// One-second timer, set in InitializeComponent, that closes an open undo step after focus
		/// has left the editing control.
		/// </summary>
		private Timer tiUndoEnd;

        /// <summary>
        /// Created for each loaded point in UpdateControl, and set to null by InitControls once any
        /// open step has ended. Its Action records whether a step is open.
        /// </summary>
        public PathViewEventData UndoEventData = null;
        private Point _StartLocation;

		#region Constructoren
		public FormEditAxesValues(string Header, Point StartLocation)
		{
			// The designer controls must exist before BuildControls places the sliders inside the
			// group boxes and repositions the buttons.
			InitializeComponent();

			this.Header = Header;
			_StartLocation = StartLocation;

			BuildControls();
		}

        #endregion Constructoren

		protected override void Dispose(bool disposing)
		{
			// ResetControl runs before the components are disposed, so an open undo step is ended
			// and the host receives its End.
			ResetControl();
			
			// release the resources
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_grRobotAxes = new System.Windows.Forms.GroupBox();
			this.m_grExternalAxes = new System.Windows.Forms.GroupBox();
			this.m_Close = new System.Windows.Forms.Button();
			this.m_Apply = new System.Windows.Forms.Button();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_Present = new System.Windows.Forms.Button();
			this.m_FineTune = new System.Windows.Forms.CheckBox();
			this.tiUndoEnd = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// m_grRobotAxes
			// 
			this.m_grRobotAxes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_grRobotAxes.Location = new System.Drawing.Point(8, -1);
			this.m_grRobotAxes.Name = "m_grRobotAxes";
			this.m_grRobotAxes.Size = new System.Drawing.Size(280, 136);
			this.m_grRobotAxes.TabIndex = 0;
			this.m_grRobotAxes.TabStop = false;
			this.m_grRobotAxes.Text = "Robot axes";
			// 
			// m_grExternalAxes
			// 
			this.m_grExternalAxes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_grExternalAxes.Location = new System.Drawing.Point(8, 139);
			this.m_grExternalAxes.Name = "m_grExternalAxes";
			this.m_grExternalAxes.Size = new System.Drawing.Size(280, 152);
			this.m_grExternalAxes.TabIndex = 1;
			this.m_grExternalAxes.TabStop = false;
			this.m_grExternalAxes.Text = "External axes";
			// 
			// m_Close
			// 
			this.m_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Close.Location = new System.Drawing.Point(212, 312);
			this.m_Close.Name = "m_Close";
			this.m_Close.Size = new System.Drawing.Size(75, 24);
			this.m_Close.TabIndex = 2;
			this.m_Close.Text = "Close";
			this.m_Close.Click += new System.EventHandler(this.m_Close_Click);
			// 
			// m_Apply
			// 
			this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Apply.Location = new System.Drawing.Point(132, 312);
			this.m_Apply.Name = "m_Apply";
			this.m_Apply.Size = new System.Drawing.Size(75, 24);
			this.m_Apply.TabIndex = 3;
			this.m_Apply.Text = "Apply";
			this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
			// 
			// m_Present
			// 
			this.m_Present.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Present.Location = new System.Drawing.Point(52, 312);
			this.m_Present.Name = "m_Present";
			this.m_Present.Size = new System.Drawing.Size(75, 24);
			this.m_Present.TabIndex = 7;
			this.m_Present.Text = "Present";
			this.m_Present.Click += new System.EventHandler(this.m_Present_Click);
			// 
			// m_FineTune
			// 
			this.m_FineTune.AutoSize = true;
			this.m_FineTune.Location = new System.Drawing.Point(12, 293);
			this.m_FineTune.Name = "m_FineTune";
			this.m_FineTune.Size = new System.Drawing.Size(74, 17);
			this.m_FineTune.TabIndex = 8;
			this.m_FineTune.Text = "Fine Tune";
			this.m_FineTune.UseVisualStyleBackColor = true;
			this.m_FineTune.CheckedChanged += new System.EventHandler(this.m_FineTune_CheckedChanged);
			// 
			// tiUndoEnd
			// 
			this.tiUndoEnd.Interval = 1000;
			this.tiUndoEnd.Tick += new System.EventHandler(this.tiUndoEnd_Tick);
			// 
			// FormEditAxesValues
			// 
			this.AutoScroll = true;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.Controls.Add(this.m_FineTune);
			this.Controls.Add(this.m_Present);
			this.Controls.Add(this.m_Apply);
			this.Controls.Add(this.m_Close);
			this.Controls.Add(this.m_grExternalAxes);
			this.Controls.Add(this.m_grRobotAxes);
			this.Name = "FormEditAxesValues";
			this.Size = new System.Drawing.Size(296, 344);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Reports whether slider changes are waiting to be applied. Apply is enabled only by a
		/// mechanism move or by Present, and it is disabled again by loading, resetting or range
		/// selection.
		/// </summary>
		public bool ApplyEnabled
		{
			get
			{
				return m_Apply.Enabled;
			}
		}
		#endregion Public Properties

		#region Public functions and procedures
		/// <summary>
		/// Used when several path items are selected. The panel stays visible, but no values can be
		/// edited, presented or applied, and only Close stays usable.
		/// </summary>
		public void SetControlsAsRangeSelected()
		{
			m_Present.Enabled = false;
			m_Apply.Enabled = false;
			m_grRobotAxes.Enabled = false;
			m_grExternalAxes.Enabled = false;
		}
		#endregion Public functions and procedures

        #region Create the controls to edit path target

        /// <summary>
        /// Loads the active path item of View into the sliders. InitControls first ends any earlier
        /// undo step and clears the state, and then a new UndoEventData is made for this point.
        /// Items of type 1 get only the external axes, read from their robtarget. Items of type 2
        /// also get the robot's six joints from their joint target. Any other item type leaves both
        /// groups disabled. At the end the change counters are cleared, range selection disables
        /// editing, and _SetValues is set so the handlers become active.
        /// </summary>
        public void UpdateControl(ItemListView View, DRAVEVIO.Robotics.RobotStudio.Environment.ToolWindow tw)
        {
            InitControls();

            bool blnEnableRobot = false;
            bool blnEnableExt = false;
            bool[] blnEnableExtSliders = new bool[6] { false, false, false, false, false, false };

            PathItem PI = View.ActivePathItem;
            this.Text = Header + ": " + PI.ItemName;
            // The undo step is labelled with the task name and the panel caption, so the host can
            // name the step after the point.
            UndoEventData = new PathViewEventData(2, View.TaskName + " " + this.Text);

            if (PI.ItemType == (int)PathItem.eType.Target)
            {
                // Only the external axes are read in this branch. The robot group stays disabled
                // because blnEnableRobot is never set here.
                ExternalAxesValues = PI.LgTarget.Target.RobTarget.GetExternalAxes(true);

                // get all accessible mechanical units, considering active when find the external ones 
                RsTask Task;
                double[] Min;
                double[] Max;
                double[] Values;
                int[] jointIndex;
                int[] logicalAxes;
                JointType[] jointTypes;
                int i;

                // The path procedure's parent is cast to a task to list its mechanical units. Only
                // active external units are used, and the name check skips a mechanism that was
                // already added.
                Task = (RsTask)PI.PathProcedure.Parent;
                RsMechanicalUnit[] mecUnits = RsIrc5Controller.FindMechanicalUnitsByTask(Task);
                foreach (RsMechanicalUnit mecUnit in mecUnits)
                {
                    if (mecUnit.Mechanism.MechanismType == MechanismType.ExternalMechanicalUnit
                        && mecUnit.ActivationMode == MechanicalUnitActivationMode.Active
                        && !m_ExtAxesMechs.Contains(mecUnit.Mechanism.Name))
                    {
                        m_ExtAxesMechs.Add(mecUnit.Mechanism.Name, mecUnit.Mechanism);

                        blnEnableExt = true;
                        // Values holds the point's whole external axis set, indexed by logical
                        // axis minus 7 and not by the mechanism's joint index.
                        Values = ExternalAxesValues.GetAxisValues();
                        mecUnit.Mechanism.GetJointLimits(out Min, out Max);
                        if (System.Linq.Enumerable.SequenceEqual(Min, Max))
                        {
                            MainClass.OutputLogDebug("edit ext axes", "(staticMin == staticMax)");
                        }
                        jointIndex = mecUnit.GetMechanismJointIndex();
                        logicalAxes = mecUnit.GetLogicalAxis();
                        jointTypes = mecUnit.Mechanism.GetJointTypes();

                        // Each joint of the unit becomes one mapping. Joints that AxesCanBeMoved
                        // rejects keep their slider disabled and hidden.
                        for (i = 0; i < jointIndex.Length; i++)
                        {
                            ExtAxesMapping ExtAxMap = new ExtAxesMapping(mecUnit.Name,
                                                                         mecUnit.Mechanism.Name,
                                                                         jointIndex[i],
                                                                         logicalAxes[i],
                                                                         jointTypes[i]);
                            if (ExtAxMap.AxesCanBeMoved(ref Min, ref Max))
                            {
                                SetSliderLimitsExtAx(m_ExtAxes, ExtAxMap, ref Min, ref Max, ref Values);
                                // Example: a joint on logical axis 8 lands on slider index 1 and,
                                // on Apply, in Eax_b.
                                blnEnableExtSliders[ExtAxMap.LogicalAxis - 7] = true;
                                m_ToolTip.SetToolTip(m_ExtAxes[ExtAxMap.LogicalAxis - 7], ExtAxMap.InfoString);
                            }
                        }
                    }
                }
            }
            else if (PI.ItemType == (int)PathItem.eType.JointTarget)
            {
                ExternalAxesValues = PI.JointTarget.GetExternalAxes(true);

                // get all accessible mechanical units, considering active when find the external ones 
                RsTask Task;
                double[] Min;
                double[] Max;
                double[] Values;
                int[] jointIndex;
                int[] logicalAxes;
                JointType[] jointTypes;
                int i;

                Task = (RsTask)PI.PathProcedure.Parent;
                RsMechanicalUnit[] mecUnits = RsIrc5Controller.FindMechanicalUnitsByTask(Task);
                foreach (RsMechanicalUnit mecUnit in mecUnits)
                {
                    // A robot unit fills the six robot sliders from the point's joint target and
                    // uses the static joint limits as the slider range.
                    if (mecUnit.Mechanism.MechanismType == MechanismType.Robot)
                    {
                        blnEnableRobot = true;
                        m_RobotMech = mecUnit.Mechanism;
                        RobotAxesValues = PI.JointTarget.GetRobotAxes(true);
                        Values = RobotAxesValues.GetAxisValues();
                        _Axes23Linked = RobotSupport.RobotHasParallelArm(m_RobotMech);

                        // The static limits give each joint's full range. For linked axes 2 and 3,
                        // the pose-dependent limits are applied later as inner limits by moves and
                        // by Present.
                        m_RobotMech.GetStaticJointLimits(out Min, out Max);
                        SetSliderLimitsRobot(m_RobotAxes, ref Min, ref Max, ref Values);
                        // Shows each robot slider and gives its tooltip the unit name, the axis
                        // number counted from 1, and the mechanism name.
                        for (i = 0; i < Values.Length; i++)
                        {
                            m_RobotAxes[i].Visible = true;
                            m_ToolTip.SetToolTip(m_RobotAxes[i], mecUnit.Name + " : " + (i + 1).ToString() + " : " + mecUnit.Mechanism.Name);
                        }
                    }
                    else if (mecUnit.Mechanism.MechanismType == MechanismType.ExternalMechanicalUnit
                        && mecUnit.ActivationMode == MechanicalUnitActivationMode.Active
                        && !m_ExtAxesMechs.Contains(mecUnit.Mechanism.Name))
                    {
                        m_ExtAxesMechs.Add(mecUnit.Mechanism.Name, mecUnit.Mechanism);

                        blnEnableExt = true;
                        Values = ExternalAxesValues.GetAxisValues();
                        mecUnit.Mechanism.GetJointLimits(out Min, out Max);
                        jointIndex = mecUnit.GetMechanismJointIndex();
                        logicalAxes = mecUnit.GetLogicalAxis();
                        jointTypes = mecUnit.Mechanism.GetJointTypes();

                        // Unlike the type 1 branch, this branch logs the joints that cannot be
                        // moved.
                        for (i = 0; i < jointIndex.Length; i++)
                        {
                            ExtAxesMapping ExtAxMap = new ExtAxesMapping(mecUnit.Name,
                                                                         mecUnit.Mechanism.Name,
                                                                         jointIndex[i],
                                                                         logicalAxes[i],
                                                                         jointTypes[i]);
                            if (ExtAxMap.AxesCanBeMoved(ref Min, ref Max))
                            {
                                SetSliderLimitsExtAx(m_ExtAxes, ExtAxMap, ref Min, ref Max, ref Values);
                                blnEnableExtSliders[ExtAxMap.LogicalAxis - 7] = true;
                                m_ToolTip.SetToolTip(m_ExtAxes[ExtAxMap.LogicalAxis - 7], ExtAxMap.InfoString);
                            }
                            else
                            {
                                MainClass.OutputLogDebug("EditAxesValues",
                                                         "Not moving"
                                                         + i.ToString()
                                                         + " jointIndex: "
                                                         + jointIndex[i].ToString()
                                                         + " logicalAxis: "
                                                         + logicalAxes[i].ToString());
                            }
                        }
                    }
                }
            }
            // A disabled group has its sliders reset to ±π and hidden, so no slider from an
            // earlier point stays visible.
            m_grRobotAxes.Enabled = blnEnableRobot;
            if (!m_grRobotAxes.Enabled)
            {
                ResetSliders(m_RobotAxes);
            }
            m_grExternalAxes.Enabled = blnEnableExt;
            if (!m_grExternalAxes.Enabled)
            {
                ResetSliders(m_ExtAxes);
            }
            // Runs after the group resets, so the per-slider flags decide which external sliders
            // are shown. Disabled sliders also lose their Tag mapping.
            EnableExtAxSliders(m_ExtAxes, blnEnableExtSliders);

            // Apply always starts disabled and is enabled by the first mechanism move or by
            // Present.
            if (m_grRobotAxes.Enabled | m_grExternalAxes.Enabled)
            {
                m_Present.Enabled = true;
                m_Apply.Enabled = false;
                m_Close.Enabled = true;
            }
            else
            {
                m_Present.Enabled = false;
                m_Apply.Enabled = false;
                m_Close.Enabled = true;
            }
            _RobotAxesValueChangeCount = 0;
            _ExtAxesValueChangeCount = 0;

            if (View.RangeSelected)
            {
                this.SetControlsAsRangeSelected();
            }
            _SetValues = true;

            ((DRAVEVIO.Robotics.RobotStudio.Environment.Window)tw).Caption = this.Text;
        }

        /// <summary>
        /// Returns the panel to its empty state. The caption goes back to Header, any open undo
        /// step is ended, all sliders are reset to ±π and hidden, and both groups are disabled,
        /// leaving only Close usable.
        /// </summary>
        public void ResetControl()
        {
            this.Text = this.Header;
            this.InitControls();

            this.m_Present.Enabled = false;
            this.m_Apply.Enabled = false;
            this.m_Close.Enabled = true;

            this.ResetSliders(this.m_RobotAxes);
            this.ResetSliders(this.m_ExtAxes);

            this.m_grRobotAxes.Enabled = false;
            this.m_grExternalAxes.Enabled = false;
        }

        /// <summary>
        /// Clears the per-point state. _SetValues goes false first so the handlers stay inert
        /// during the rebuild. An open undo step is ended and its data is dropped, which is why
        /// Control_LostFocus and the timer can rely on _SetValues meaning that UndoEventData is
        /// set.
        /// </summary>
        private void InitControls()
        {
            _SetValues = false;
            this.RobotAxesValues = new RobotAxisValues();
            this.ExternalAxesValues = new ExternalAxisValues();
            m_ToolTip.RemoveAll();
            m_RobotMech = null;
            m_ExtAxesMechs.Clear();

            if (UndoEventData != null)
            {
                tiUndoEnd.Stop();
                UndoEnd();
                this.UndoEventData = null;
            }
            _LastLostFocusControlName = string.Empty;
        }

        #endregion Create the controls

        #region Initializing controls

        /// <summary>
        /// Creates the twelve sliders once, stacks them in their group boxes and sizes each group
        /// to fit, then places Fine Tune and the buttons below. It must run before UpdateControl or
        /// ResetControl, because it creates the m_ExtAxesMechs table that InitControls clears.
        /// </summary>
        private void BuildControls()
        {
            int y;
            int i;

            this.SuspendLayout();
            _SetValues = false;

            #region Robot axes

            int x = 4;
            y = 4;
            this.m_grRobotAxes.Location = new System.Drawing.Point(x, y);
            // The group's width leaves a margin on the right equal to its left offset, 4 pixels on
            // each side.
            this.m_grRobotAxes.Width = this.ClientSize.Width - (2 * this.m_grRobotAxes.Left);

            m_quantity = Quantity.Angle;

            y = 16;
            for (i = 0; i < m_RobotAxes.Length; i++)
            {
                m_RobotAxes[i] = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
                m_RobotAxes[i].Name = "m_RobotAxes_" + i.ToString();
                m_RobotAxes[i].Tag = null;
                this.m_grRobotAxes.Controls.Add(this.m_RobotAxes[i]);
                m_RobotAxes[i].Location = new System.Drawing.Point(x, y);
                m_RobotAxes[i].Width = this.m_grRobotAxes.ClientSize.Width - (x * 2);
                m_RobotAxes[i].Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                m_RobotAxes[i].TabIndex = i + 1;
                SetSliderDeltas(m_RobotAxes[i]);
                m_RobotAxes[i].FineTune = false;
                m_RobotAxes[i].AllowEdit = true;

                // Each slider moves down by its height minus one, so neighbouring sliders share a
                // one-pixel edge. For example, a height of 20 gives tops at 16, 35 and 54.
                y += m_RobotAxes[i].Height - 1;

                m_RobotAxes[i].ValueChanged += new System.EventHandler(this.m_RobotAxesValues_ValueChanged);
                m_RobotAxes[i].MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_RobotAxesValues_MouseDown);
                m_RobotAxes[i].MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_RobotAxesValues_MouseUp);
                m_RobotAxes[i].LostFocus += new System.EventHandler(this.Control_LostFocus);
            }

            // The group's height is the bottom of the last slider plus an 8 pixel margin.
            this.m_grRobotAxes.ClientSize = new System.Drawing.Size(this.m_grRobotAxes.ClientSize.Width, y + 8);

            #endregion Robot axes

            #region External axes

            // 
            // m_grExternalAxes
            // 
            this.m_grExternalAxes.Location = new System.Drawing.Point(this.m_grRobotAxes.Left, this.m_grRobotAxes.Top + this.m_grRobotAxes.Height + 8);
            // The external group sits 8 pixels below the robot group and takes the same width.
            this.m_grExternalAxes.Width = this.m_grRobotAxes.Width;

            y = 16;
            for (i = 0; i < m_ExtAxes.Length; i++)
            {
                m_ExtAxes[i] = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
                m_ExtAxes[i].Name = "m_ExtAxes_" + i.ToString();
                m_ExtAxes[i].Tag = null;
                this.m_grExternalAxes.Controls.Add(this.m_ExtAxes[i]);
                m_ExtAxes[i].Location = new System.Drawing.Point(x, y);
                m_ExtAxes[i].Width = this.m_grExternalAxes.ClientSize.Width - (x * 2);
                m_ExtAxes[i].Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                m_ExtAxes[i].TabIndex = i + 1;
                m_ExtAxes[i].SmallDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_SmallDeltaRot), 0);
                m_ExtAxes[i].LargeDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_LargeDeltaRot), 0);
                // SetSliderDeltas replaces the steps set just above. Tag is still null here, so it
                // uses its placeholder mapping.
                SetSliderDeltas(m_ExtAxes[i]);
                m_ExtAxes[i].FineTune = false;
                m_ExtAxes[i].AllowEdit = true;

                y += m_ExtAxes[i].Height - 1;

                m_ExtAxes[i].ValueChanged += new System.EventHandler(this.m_ExtAxes_ValueChanged);
                m_ExtAxes[i].MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_ExtAxes_MouseDown);
                m_ExtAxes[i].MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_ExtAxes_MouseUp);
                m_ExtAxes[i].LostFocus += new System.EventHandler(this.Control_LostFocus);
            }

            this.m_grExternalAxes.ClientSize = new System.Drawing.Size(this.m_grExternalAxes.ClientSize.Width, y + 8);

            #endregion External axes

            m_FineTune.Location = new System.Drawing.Point(this.m_grExternalAxes.Left, this.m_grExternalAxes.Top + this.m_grExternalAxes.Height + 2);
            m_FineTune.Text = "Fine Tune";
            
            #region Buttons

            InterfaceHelper.DefineButton(this.m_Close, (int)InterfaceHelper.eButtonType.Cancel);
            InterfaceHelper.DefineButton(this.m_Apply, (int)InterfaceHelper.eButtonType.Apply);
            InterfaceHelper.DefineButton(this.m_Present, (int)InterfaceHelper.eButtonType.Calculate);

            // The buttons are right-aligned in a row under Fine Tune. Close sits at the group's
            // right edge, and Apply and Present are each placed 4 pixels to the left of the button
            // before them.
            this.m_Close.Location = this.LocationNextControl(m_FineTune, m_grExternalAxes.Left + m_grExternalAxes.Width - this.m_Close.Width, 0);
            this.m_Apply.Location = new System.Drawing.Point(this.m_Close.Left - this.m_Apply.Width - 4, this.m_Close.Top);
            this.m_Present.Location = new System.Drawing.Point(this.m_Apply.Left - this.m_Present.Width - 4, this.m_Apply.Top);

            // The height ends one bottom border below the buttons, and the width is the control's
            // minimum width.
            this.ClientSize = new System.Drawing.Size(this.MinimumSize.Width,
                                                      this.m_Close.Top + this.m_Close.Height + InterfaceHelper.BottomBorder);

            #endregion Buttons
            m_ExtAxesMechs = new Hashtable();

            // Fine Tune and Present also report when they lose focus, because both can open an
            // undo step.
            m_FineTune.LostFocus += new EventHandler(this.Control_LostFocus);
            m_Present.LostFocus += new EventHandler(this.Control_LostFocus);

            this.Location = new System.Drawing.Point(0, 0);
            // Fills the host tool window, so the location set by the designer no longer applies.
            this.Dock = DockStyle.Fill;
            this.ResumeLayout(true);
        }

        #endregion Initializing controls

        /// <summary>
        /// Returns a point at x position Left, placed just below cntrl plus Spacing.
        /// </summary>
        private System.Drawing.Point LocationNextControl(System.Windows.Forms.Control cntrl, int Left, int Spacing)
        {
            return new System.Drawing.Point(Left, (cntrl.Top + cntrl.Height + Spacing));
        }

		/// <summary>
		/// When focus leaves an editing control while a step is open, this remembers that control
		/// and restarts the one-second timer. Stopping the timer first means only the latest focus
		/// loss counts.
		/// </summary>
		private void Control_LostFocus(object sender, System.EventArgs e)
		{
			if (_SetValues && this.UndoEventData.Action == PathViewEventData.UndoEventAction.Start)
			{
				tiUndoEnd.Stop();
				Control ctrl = (Control)sender;
				_LastLostFocusControlName = ctrl.Name;
				tiUndoEnd.Start();
			}
		}

        /// <summary>
        /// Opens an undo step if none is open and raises UndoHandler once. Later calls during the
        /// same step only set ObjectName to the control now being edited and stop the timer, so
        /// continued editing keeps the step open.
        /// </summary>
        private void UndoStart(string ObjectName)
        {
			tiUndoEnd.Stop();
			this.UndoEventData.ObjectName = ObjectName;
            if (this.UndoEventData.Action != PathViewEventData.UndoEventAction.Start)
            {
				this.UndoEventData.Action = PathViewEventData.UndoEventAction.Start;
				if (UndoHandler != null)
				{
					UndoHandler(this, UndoEventData);
				}
			}
		}

		/// <summary>
		/// Closes the step and notifies the host only when a step is open, so the calls from Close,
		/// the timer and InitControls raise End at most once per step.
		/// </summary>
		private void UndoEnd()
		{
			if (this.UndoEventData.Action == PathViewEventData.UndoEventAction.Start)
			{
				this.UndoEventData.Action = PathViewEventData.UndoEventAction.End;
				if (UndoHandler != null)
				{
					UndoHandler(this, UndoEventData);
				}
            }
		}

		/// <summary>
		/// Ends the step only if the control that lost focus is the one that last called UndoStart.
		/// If focus leaves a slider that was never changed, the names differ and the step stays
		/// open.
		/// </summary>
		private void tiUndoEnd_Tick(object sender, EventArgs e)
		{
			tiUndoEnd.Stop();
			if (_LastLostFocusControlName == this.UndoEventData.ObjectName)
			{
				UndoEnd();
			}
		}

        #region RobotAxes

        # region Eventhandlers

        /// <summary>
        /// Copies the mechanisms' present joint values into the sliders without moving anything,
        /// then enables Apply so those values can be written to the point.
        /// </summary>
        private void m_Present_Click(object sender, System.EventArgs e)
		{
			if (_SetValues)
			{
				this.UndoStart(m_Present.Name);
                if (m_RobotMech != null)
                {
                    SetRobotSlidersToPresent();
                }
                SetExtAxesSlidersToPresent();
				m_Apply.Enabled = true;
			}
		}

		/// <summary>
		/// Converts the slider values to SI units and stores them in the public value fields, then
		/// raises ApplyPressed so the host can write them to the point. Robot values are stored
		/// only when a robot is loaded, and each external value only when its slider is enabled, so
		/// the other axes keep the point's own values.
		/// </summary>
		private void m_Apply_Click(object sender, System.EventArgs e)
		{
			this.UndoStart(m_Apply.Name);
            if (m_RobotMech != null)
            {
                m_quantity = Quantity.Angle;
                RobotAxesValues.Rax_1 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[0].Value);
                RobotAxesValues.Rax_2 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[1].Value);
                RobotAxesValues.Rax_3 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[2].Value);
                RobotAxesValues.Rax_4 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[3].Value);
                RobotAxesValues.Rax_5 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[4].Value);
                RobotAxesValues.Rax_6 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[5].Value);
            }
            #region External Axes
            // Enabled slider i feeds Eax letter i, from a for index 0 up to f for index 5,
            // matching logical axes 7 to 12.
            if (m_ExtAxes[0].Enabled)
            {
                ExternalAxesValues.Eax_a = this.ConvertedExtAxesSliderValue(0);
            }
            if (m_ExtAxes[1].Enabled)
            {
                ExternalAxesValues.Eax_b = this.ConvertedExtAxesSliderValue(1);
            }
            if (m_ExtAxes[2].Enabled)
            {
                ExternalAxesValues.Eax_c = this.ConvertedExtAxesSliderValue(2);
            }
            if (m_ExtAxes[3].Enabled)
            {
                ExternalAxesValues.Eax_d = this.ConvertedExtAxesSliderValue(3);
            }
            if (m_ExtAxes[4].Enabled)
            {
                ExternalAxesValues.Eax_e = this.ConvertedExtAxesSliderValue(4);
            }
            if (m_ExtAxes[5].Enabled)
            {
                ExternalAxesValues.Eax_f = this.ConvertedExtAxesSliderValue(5);
            }
            #endregion

            EventArgs eManualFunctionArgs = new EventArgs();
			if (ApplyPressed != null)
			{
				ApplyPressed(this, eManualFunctionArgs);
			}
		}

        /// <summary>
        /// Reads the slider's mapping from Tag to choose Length or Angle, then returns the slider
        /// value in SI units. Only enabled sliders should be passed, because only they have a Tag.
        /// </summary>
        private double ConvertedExtAxesSliderValue(int Index)
        {
            ExtAxesMapping ExtAxMap = (ExtAxesMapping)m_ExtAxes[Index].Tag;
            if (ExtAxMap.JointType == JointType.Prismatic)
            {
                m_quantity = Quantity.Length;
            }
            else
            {
                m_quantity = Quantity.Angle;
            }
            return m_quantity.ActiveMeasuringUnit.ConvertToSI(m_ExtAxes[Index].Value);               
        }

		/// <summary>
		/// Stops the timer and ends any open step before ResetControl, then raises HideForm so the
		/// host can hide the window.
		/// </summary>
		private void m_Close_Click(object sender, System.EventArgs e)
		{
			tiUndoEnd.Stop();
			if (UndoEventData != null)
			{
				UndoEnd();
			}
			ResetControl();
			EventArgs eManualFunctionArgs = new EventArgs();
			if (this.HideForm != null)
			{
				HideForm(this, eManualFunctionArgs);
			}
		}

        #endregion Eventhandlers

        #region Utility Procedures

        /// <summary>
        /// Resets each slider to a range of ±π, shown in the angle unit and rounded, sets its value
        /// to zero and hides it. In degrees, for example, the range becomes -180 to 180.
        /// </summary>
        private void ResetSliders(SliderEx[] Slider)
        {
            m_quantity = Quantity.Angle;

            for (int i = 0; i < Slider.Length; i++)
            {
                Slider[i].OuterMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(System.Math.PI), 0);
                Slider[i].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(System.Math.PI), 0);
                Slider[i].OuterMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(-System.Math.PI), 0);
                Slider[i].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(-System.Math.PI), 0);
                Slider[i].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(0.0);
                Slider[i].Visible = false;
            }
        }

        /// <summary>
        /// Enable[i] sets both whether slider i is enabled and whether it is visible. Disabled
        /// sliders lose their mapping, so Present and Apply skip them.
        /// </summary>
        private void EnableExtAxSliders(SliderEx[] Slider, bool[] Enable)
        {
            for (int i = 0; i < Slider.Length; i++)
            {
                Slider[i].Enabled = Enable[i];
                Slider[i].Visible = Enable[i];
                if (!Slider[i].Enabled)
                {
                    Slider[i].Tag = null;
                }
            }
        }

        /// <summary>
        /// Sets each robot slider's inner and outer limits to the same rounded joint limits, and
        /// its value to the unrounded point value, all in the angle unit. Min, Max and Values must
        /// each hold at least six entries.
        /// </summary>
        private void SetSliderLimitsRobot(SliderEx[] Slider, ref double[] Min, ref double[] Max, ref double[] Values)
        {
            m_quantity = Quantity.Angle;
            for (int i = 0; i < Slider.Length; i++)
            {
                Slider[i].OuterMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Max[i]), 0);
                Slider[i].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Max[i]), 0);
                Slider[i].OuterMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Min[i]), 0);
                Slider[i].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Min[i]), 0);
                Slider[i].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(Values[i]);
            }
        }

		/// <summary>
		/// Binds one external slider to its mapping and sets its limits and value. The limits come
		/// from the mechanism's own joint index, while the value comes from the point's external
		/// axis set at the slider index.
		/// </summary>
		private void SetSliderLimitsExtAx(SliderEx[] Slider, ExtAxesMapping ExtAxMap, ref double[] Min, ref double[] Max, ref double[] Values)
        {
            int SliderIndex = ExtAxMap.LogicalAxis - 7;
            int JointIndex = ExtAxMap.JointIndex;
            Slider[SliderIndex].Tag = ExtAxMap;
            Slider[SliderIndex].Enabled = true;
			double max = Max[JointIndex];
			double min = Min[JointIndex];
			
            if (ExtAxMap.JointType == JointType.Prismatic)
            {
                m_quantity = Quantity.Length;
            }
            else
            {
	            m_quantity = Quantity.Angle;
	            // Allow current axis value 
	            // in addition to rotational joint limits
	            if (max >= 4 * System.Math.PI && Values[SliderIndex] <= 4 * System.Math.PI)
				{
					max = 4 * System.Math.PI;
				}
	            if (min <= -4 * System.Math.PI && Values[SliderIndex] >= -4 * System.Math.PI)
				{
					min = -4 * System.Math.PI;
				}
            }
            // Called after Tag is set, so the step sizes match the joint type.
            this.SetSliderDeltas(Slider[SliderIndex]);
            Slider[SliderIndex].OuterMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(max), 0);
            Slider[SliderIndex].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(max), 0);
            Slider[SliderIndex].OuterMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(min), 0);
            Slider[SliderIndex].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(min), 0);
            Slider[SliderIndex].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(Values[SliderIndex]);
        }

        /// <summary>
        /// Writes the robot's current joints into the sliders with the handlers off. For linked
        /// axes 2 and 3, the inner limits are first opened to the outer limits so the old pose's
        /// range does not apply while the values are written. They are then set from the limits the
        /// mechanism reports for its present pose.
        /// </summary>
        private void SetRobotSlidersToPresent()
        {
            m_quantity = Quantity.Angle;
            _SetValues = false;
            if (_Axes23Linked)
            {
                m_RobotAxes[1].InnerMaxLimit = m_RobotAxes[1].OuterMaxLimit;
                m_RobotAxes[2].InnerMaxLimit = m_RobotAxes[2].OuterMaxLimit;
                m_RobotAxes[1].InnerMinLimit = m_RobotAxes[1].OuterMinLimit;
                m_RobotAxes[2].InnerMinLimit = m_RobotAxes[2].OuterMinLimit;
            }
            double[] Values = m_RobotMech.GetJointValues();
            for (int i = 0; i < m_RobotAxes.Length; i++)
            {
                m_RobotAxes[i].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(Values[i]);
            }
            if (_Axes23Linked)
            {
                double[] Min;
                double[] Max;
                this.m_RobotMech.GetJointLimits(out Min, out Max);
                m_RobotAxes[1].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Max[1]), 0);
                m_RobotAxes[2].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Max[2]), 0);
                m_RobotAxes[1].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Min[1]), 0);
                m_RobotAxes[2].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Min[2]), 0);
            }
            _SetValues = true;
        }

        /// <summary>
        /// For each enabled external slider, looks up its mechanism by name and shows the present
        /// value of the mapped joint, converting by joint type. Sliders without a mapping are
        /// skipped.
        /// </summary>
        private void SetExtAxesSlidersToPresent()
        {
            _SetValues = false;
            for (int i = 0; i < m_ExtAxes.Length; i++)
            {
                if (m_ExtAxes[i].Enabled && m_ExtAxes[i].Tag != null)
                {
                    ExtAxesMapping ExtAxMap = (ExtAxesMapping)m_ExtAxes[i].Tag;
                    if (ExtAxMap.JointType == JointType.Prismatic)
                    {
                        m_quantity = Quantity.Length;
                    }
                    else
                    {
                        m_quantity = Quantity.Angle;
                    }
                    Mechanism Mech = (Mechanism)m_ExtAxesMechs[ExtAxMap.MechanismName];
                    double[] Values = Mech.GetJointValues();
                    m_ExtAxes[i].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(Values[ExtAxMap.JointIndex]);
                }
            }
            _SetValues = true;
        }

		/// <summary>
		/// Starts or continues the undo step and moves the robot to all six slider values. During a
		/// mouse drag only every sixth change moves it. The count starts at 0, the first change
		/// moves and counts 1, changes 2 to 6 count on, and the seventh finds the count past 5, resets
		/// it to 0 and moves again. Changes made while the button is up keep the count at 0
		/// and always move.
		/// </summary>
		private void m_RobotAxesValues_ValueChanged(object sender, EventArgs e)
		{
			if (_SetValues)
			{
				Control Ctrl = (Control)sender;
				this.UndoStart(Ctrl.Name);
				if (this._RobotAxesValueChangeCount > 5)
				{
				    this._RobotAxesValueChangeCount = 0;
				}
				if (this._RobotAxesValueChangeCount == 0)
				{
				    this.MoveRobot(false);
				}
				if (_LeftMouseButtonDown)
				{
	                _RobotAxesValueChangeCount++;
                }
            }
		}
		
        /// <summary>
        /// Starts a drag count. It is ignored while no point is loaded.
        /// </summary>
        private void m_RobotAxesValues_MouseDown(object sender, MouseEventArgs e)
        {
            if (_SetValues)
            {
                _LeftMouseButtonDown = true;
                _RobotAxesValueChangeCount = 0;
            }
        }
        
        /// <summary>
        /// At the end of a drag, one more move applies the final slider values if more than one
        /// change went by since the last move.
        /// </summary>
        private void m_RobotAxesValues_MouseUp(object sender, MouseEventArgs e)
        {
            if (_SetValues)
            {
				Control Ctrl = (Control)sender;
				this.UndoStart(Ctrl.Name);
                _LeftMouseButtonDown = false;
                if (_RobotAxesValueChangeCount > 1)
                {
                    this.MoveRobot(false);
                }
                _RobotAxesValueChangeCount = 0;
            }
        }

		/// <summary>
		/// Moving the robot by setting joint values
		/// </summary>
		private void MoveRobot(bool UpdateController)
		{
            // Converts the six slider values to SI units and sets them on the robot.
            // UpdateController is passed through and is false from every caller here. For linked
            // axes, the inner limits of axes 2 and 3 are then refreshed for the new pose, and
            // Apply is enabled.
            if (m_RobotMech != null)
            {
                m_quantity = Quantity.Angle;
                double[] GetJointValues = new double[6];
                for (int i = 0; i < m_RobotAxes.Length; i++)
                {
                    GetJointValues[i] = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[i].Value);
                }
                m_RobotMech.SetJointValues(GetJointValues, UpdateController);
                if (_Axes23Linked)
                {
                    double[] Min;
                    double[] Max;
                    this.m_RobotMech.GetJointLimits(out Min, out Max);
                    m_RobotAxes[1].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Max[1]), 0);
                    m_RobotAxes[1].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Min[1]), 0);
                    m_RobotAxes[2].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Max[2]), 0);
                    m_RobotAxes[2].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Min[2]), 0);
                }
                if (!m_Apply.Enabled)
                {
                    m_Apply.Enabled = true;
                }
            }
		}

        #endregion

        #endregion Robot Axes

        # region External axes

        # region Eventhandlers

        /// <summary>
        /// Moves only the external mechanism behind the changed slider. The same drag counting as
        /// for the robot sliders applies, and here the undo step is opened only on the changes that
        /// cause a move.
        /// </summary>
        private void m_ExtAxes_ValueChanged(object sender, EventArgs e)
		{
			if (_SetValues)
			{
                if (_ExtAxesValueChangeCount > 5)
                {
                    _ExtAxesValueChangeCount = 0;
                }
                if (_ExtAxesValueChangeCount == 0)
                {
                    SliderEx Ctrl = (SliderEx)sender;
                    ExtAxesMapping ExtAxMap = (ExtAxesMapping)Ctrl.Tag;
                    this.UndoStart(Ctrl.Name);
                    this.MoveExtAxMech(ExtAxMap, Ctrl.Value, false);
                }

                if (_LeftMouseButtonDown)
				{
	                _ExtAxesValueChangeCount++;
				}
			}
		}
		
		/// <summary>
		/// Unlike the robot handler, this runs even before a point is loaded, but the count is used
		/// only while _SetValues is set.
		/// </summary>
		private void m_ExtAxes_MouseDown(object sender, MouseEventArgs e)
		{
            this._LeftMouseButtonDown = true;
            _ExtAxesValueChangeCount = 0;
		}
		
		/// <summary>
		/// Repeats the final move at the end of a drag, as the robot sliders do.
		/// </summary>
		private void m_ExtAxes_MouseUp(object sender, MouseEventArgs e)
		{
            if (_SetValues)
			{
                this._LeftMouseButtonDown = false;
                if (_ExtAxesValueChangeCount > 1)
                {
                    SliderEx Ctrl = (SliderEx)sender;
                    ExtAxesMapping ExtAxMap = (ExtAxesMapping)Ctrl.Tag;
                    this.UndoStart(Ctrl.Name);
                    this.MoveExtAxMech(ExtAxMap, Ctrl.Value, false);
                }
                _ExtAxesValueChangeCount = 0;
            }
        }

	    /// <summary>
	    /// Moving the external axis on behalf of the slider values
	    /// </summary>
	    private void MoveExtAxMech(ExtAxesMapping ExtAxMap, double SliderValue, bool UpdateController)
        {
            // Reads all joints of the named mechanism, replaces only the mapped joint with the
            // converted slider value, and writes them all back so the other joints keep their
            // present values. It then enables Apply and raises UpdateToolIndicator.
            if (ExtAxMap.JointType == JointType.Prismatic)
            {
                m_quantity = Quantity.Length;
            }
            else
            {
                m_quantity = Quantity.Angle;
            }
            Mechanism Mech = (Mechanism)m_ExtAxesMechs[ExtAxMap.MechanismName];
            double[] joints = Mech.GetJointValues();
            joints[ExtAxMap.JointIndex] = m_quantity.ActiveMeasuringUnit.ConvertToSI(SliderValue);
            Mech.SetJointValues(joints, UpdateController);
            if (!m_Apply.Enabled)
            {
                m_Apply.Enabled = true;
            }
            EventArgs eManualFunctionArgs = new EventArgs();
            if (this.UpdateToolIndicator != null)
            {
                this.UpdateToolIndicator(this, eManualFunctionArgs);
            }
		}
		
		#endregion Eventhandlers

        #endregion External axes
		
		/// <summary>
		/// Recomputes the step sizes of all twelve sliders. This counts as an edit, so it opens or
		/// continues an undo step.
		/// </summary>
		private void m_FineTune_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_SetValues)
			{
				this.UndoStart(m_FineTune.Name);
				for (int i = 0; i < m_RobotAxes.Length; i++)
				{
				    this.SetSliderDeltas(this.m_RobotAxes[i]);
				}
				for (int i = 0; i < m_ExtAxes.Length; i++)
				{
				    this.SetSliderDeltas(this.m_ExtAxes[i]);
				}
			}
		}
		
		/// <summary>
		/// Chooses the step sizes by joint type. Sliders without a mapping, which include all robot
		/// sliders, use a placeholder mapping with the default joint type.
		/// </summary>
		private void SetSliderDeltas(SliderEx Slider)
		{
			
			ExtAxesMapping ExtAxMap = new ExtAxesMapping("Dummy", "Dummy", 0, 0, default(JointType));
			if (Slider.Tag != null)
			{
				ExtAxMap = (ExtAxesMapping)Slider.Tag;
			}
            // If the active length unit is millimetres, fine tune gives steps of 1 and 10 and
            // normal mode gives 10 and 100.
            if (ExtAxMap.JointType == JointType.Prismatic)
            {
                m_quantity = Quantity.Length;
                if (m_FineTune.Checked)
                {
					Slider.SmallDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_FineTunePrism), 0);
					Slider.LargeDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_FineTunePrism * 10.0), 0);
                }
                else
                {
					Slider.SmallDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_SmallDeltaPrism), 0);
					Slider.LargeDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_LargeDeltaPrism), 0);
                }
            }
            else
            {
                m_quantity = Quantity.Angle;
                if (m_FineTune.Checked)
                {
					Slider.SmallDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_FineTuneRot), 0);
					Slider.LargeDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_FineTuneRot * 10.0), 0);
                }
                else
                {
					Slider.SmallDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_SmallDeltaRot), 0);
					Slider.LargeDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_LargeDeltaRot), 0);
                }
            }
        }
    }
}
