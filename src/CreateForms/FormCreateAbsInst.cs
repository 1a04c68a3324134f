/*
 * Lets the user set joint values for an absolute joint move. UpdateControl reads the task's
 * mechanical units and sets up one slider per robot joint and one per movable external logical
 * axis (7 to 12), each with its limits and current value. It also fills the process list with
 * valid MoveAbs templates. Dragging a slider moves the station mechanism live, throttled while the
 * mouse is held, and Present reloads the sliders from the current pose. Apply converts slider
 * values to SI in RobotAxesValues and ExternalAxesValues and raises ApplyPressed so the host can
 * read them. User edits are grouped into one undo step through UndoHandler, and _SetValues stays
 * false while code writes slider values so those writes neither move mechanisms nor start undo.
 */
#region Imports

using System;
  using System.Collections;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Diagnostics;
  using DRAVEVIO.Robotics.RobotStudio;
  using DRAVEVIO.Robotics.RobotStudio.Environment;
  using RsStation = DRAVEVIO.Robotics.RobotStudio.Stations;
  using DRAVEVIO.Robotics.RSPP.Machining;
  using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
  using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
  using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
  using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
  using DRAVEVIO.Robotics.RSPP.Machining.Slider;
  using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;

#endregion

namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms 
{
  /// <summary>
  /// Hosts subscribe to UndoHandler for the Create and Store undo notifications, to HideForm for
  /// Cancel and to ApplyPressed for confirmed values.
  /// </summary>
  public class FormCreateAbsInst : System.Windows.Forms.UserControl 
  {
    #region Constants

    private const double cAXIS_NOT_USED = 9E+9;

    #endregion

    #region Nested Types

    public delegate void FormCreateAbsInstEventHandler(object r, System.EventArgs e);
    public delegate void FormCreateAbsInstUndoHandler(object r, PathViewEventData e);

    public event FormCreateAbsInstUndoHandler UndoHandler;
    public event FormCreateAbsInstEventHandler HideForm;
    public event FormCreateAbsInstEventHandler ApplyPressed;

    #endregion

    #region Properties

    public enum e_FormImages { NotNailed, Nailed }

    #endregion

    #region Fields

    System.Windows.Forms.Label m_lbActiveProcess;
    System.Windows.Forms.ComboBox m_ActiveProcess;
    System.Windows.Forms.Button m_Apply;
    System.Windows.Forms.Button m_Cancel;
    System.Windows.Forms.ImageList m_FormImages;
    System.Windows.Forms.GroupBox m_grExternalAxes;
    System.Windows.Forms.GroupBox m_grRobotAxes;

    /// <summary>
    /// Fixed six slots each. Robot sliders are indexed by joint, external sliders by logical axis
    /// minus 7, so axis 7 is slot 0 and axis 12 is slot 5.
    /// </summary>
    private SliderEx[] m_RobotAxes = new SliderEx[6];
    private SliderEx[] m_ExtAxes = new SliderEx[6];
    /// <summary>
    /// Shared scratch quantity for unit conversion. Every method reassigns it to Angle or Length
    /// before converting, so its previous value must never be relied on.
    /// </summary>
    private Quantity m_quantity = Quantity.Angle;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// False while the panel is being filled or sliders are set from code. Handlers that start undo
    /// or move mechanisms check it first.
    /// </summary>
    private bool _SetValues;
    /// <summary>
    /// Filled with SI values on Apply and read by ApplyPressed subscribers.
    /// </summary>
    public RsStation.RobotAxisValues RobotAxesValues;
    public RsStation.ExternalAxisValues ExternalAxesValues;

    public bool FormVisible;

    /// <summary>
    /// Drag state for throttling. While the left button is down each change bumps a counter, and a
    /// mechanism is moved only when its counter is zero.
    /// </summary>
    private bool _LeftMouseButtonDown = false;
    private int _RobotAxesValueChangeCount = 0;
    private int _ExtAxesValueChangeCount = 0;
    /// <summary>
    /// Active external-axis mechanisms keyed by mechanism name, looked up through a slider's
    /// ExtAxesMapping.MechanismName.
    /// </summary>
    private System.Collections.Hashtable m_ExtAxesMechs;

    private System.Windows.Forms.Button m_Present;

    private RsStation.Mechanism m_RobotMech;
    private System.Windows.Forms.ToolTip m_ToolTip;


    private string _Header;
    private ArrayList _applicationTemplates;
    /// <summary>
    /// Remembered process selection, restored by UpdateControl after the list is rebuilt.
    /// </summary>
    private int _SelectedIndexLast;

    /// <summary>
    /// Jog step sizes in SI units: metres for linear joints, radians for revolute ones.
    /// </summary>
    private double _FineTunePrism;
    private double _SmallDeltaPrism;
    private double _LargeDeltaPrism;
    private double _FineTuneRot;
    private double _SmallDeltaRot;
    private System.Windows.Forms.CheckBox m_FineTune;
    private double _LargeDeltaRot;

    /// <summary>
    /// Current undo group. Its Action goes from None to Create on the first edit and to Store when
    /// the group closes.
    /// </summary>
    public PathViewEventData UndoEventData;
    private System.Windows.Forms.Timer tiUndoEnd;
    /// <summary>
    /// Name of the control that last lost focus. The undo timer closes the group only if this is
    /// still the control last edited.
    /// </summary>
    private string _LastLostFocusControlName = string.Empty;
    private System.Drawing.Point _StartLocation;

    /// <summary>
    /// True for a parallel-arm robot, where the limits of joints 2 and 3 depend on each other and
    /// are recomputed after each move.
    /// </summary>
    private bool _Axes23Linked;

    #endregion

    public FormCreateAbsInst(string Header, System.Drawing.Point StartLocation) 
    {
      _Header = Header;
      _StartLocation = StartLocation;

      // Linear steps of 0.001, 0.01 and 0.1 m.
      _FineTunePrism = 0.001;
      _SmallDeltaPrism = 0.01;
      _LargeDeltaPrism = 0.1;

      // Rotary steps of 1, 5 and 45 degrees, in radians; for example 5 * PI / 180 is about 0.0873.
      _FineTuneRot = 1.0 * System.Math.PI / 180.0;
      _SmallDeltaRot = 5.0 * System.Math.PI / 180.0;
      _LargeDeltaRot = 45.0 * System.Math.PI / 180.0;
  
      _applicationTemplates = new ArrayList();

      // InitializeComponent must run first, because BuildControls repositions and wires the
      // designer-created controls.
      InitializeComponent();

      BuildControls();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) 
    {
      if( disposing ) 
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() 
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateAbsInst));
      this.m_ActiveProcess = new System.Windows.Forms.ComboBox();
      this.m_Apply = new System.Windows.Forms.Button();
      this.m_Cancel = new System.Windows.Forms.Button();
      this.m_FormImages = new System.Windows.Forms.ImageList(this.components);
      this.m_grRobotAxes = new System.Windows.Forms.GroupBox();
      this.m_grExternalAxes = new System.Windows.Forms.GroupBox();
      this.m_lbActiveProcess = new System.Windows.Forms.Label();
      this.m_Present = new System.Windows.Forms.Button();
      this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.m_FineTune = new System.Windows.Forms.CheckBox();
      this.tiUndoEnd = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      // 
      // m_ActiveProcess
      // 
      this.m_ActiveProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right));
      this.m_ActiveProcess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ActiveProcess.Location = new System.Drawing.Point(8, 40);
      this.m_ActiveProcess.Name = "m_ActiveProcess";
      this.m_ActiveProcess.Size = new System.Drawing.Size(347, 21);
      this.m_ActiveProcess.TabIndex = 2;
      this.m_ActiveProcess.SelectedIndexChanged += new System.EventHandler(this.m_ActiveProcess_SelectedIndexChanged);
      // 
      // m_Apply
      // 
      this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Apply.Location = new System.Drawing.Point(207, 357);
      this.m_Apply.Name = "m_Apply";
      this.m_Apply.Size = new System.Drawing.Size(75, 24);
      this.m_Apply.TabIndex = 7;
      this.m_Apply.Text = "Apply";
      this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
      // 
      // m_Cancel
      // 
      this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Cancel.Location = new System.Drawing.Point(288, 357);
      this.m_Cancel.Name = "m_Cancel";
      this.m_Cancel.Size = new System.Drawing.Size(75, 24);
      this.m_Cancel.TabIndex = 8;
      this.m_Cancel.Text = "Cancel";
      this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
      // 
      // m_FormImages
      // 
      this.m_FormImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_FormImages.ImageStream")));
      this.m_FormImages.TransparentColor = System.Drawing.Color.Transparent;
      this.m_FormImages.Images.SetKeyName(0, "");
      this.m_FormImages.Images.SetKeyName(1, "");
      // 
      // m_grRobotAxes
      // 
      this.m_grRobotAxes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.m_grRobotAxes.Location = new System.Drawing.Point(8, 80);
      this.m_grRobotAxes.Name = "m_grRobotAxes";
      this.m_grRobotAxes.Size = new System.Drawing.Size(355, 104);
      this.m_grRobotAxes.TabIndex = 3;
      this.m_grRobotAxes.TabStop = false;
      this.m_grRobotAxes.Text = "Robot axes";
      // 
      // m_grExternalAxes
      // 
      this.m_grExternalAxes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.m_grExternalAxes.Location = new System.Drawing.Point(8, 192);
      this.m_grExternalAxes.Name = "m_grExternalAxes";
      this.m_grExternalAxes.Size = new System.Drawing.Size(355, 120);
      this.m_grExternalAxes.TabIndex = 4;
      this.m_grExternalAxes.TabStop = false;
      this.m_grExternalAxes.Text = "External axes";
      // 
      // m_lbActiveProcess
      // 
      this.m_lbActiveProcess.Location = new System.Drawing.Point(8, 16);
      this.m_lbActiveProcess.Name = "m_lbActiveProcess";
      this.m_lbActiveProcess.Size = new System.Drawing.Size(128, 16);
      this.m_lbActiveProcess.TabIndex = 1;
      this.m_lbActiveProcess.Text = "Process";
      // 
      // m_Present
      // 
      this.m_Present.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Present.Location = new System.Drawing.Point(126, 357);
      this.m_Present.Name = "m_Present";
      this.m_Present.Size = new System.Drawing.Size(75, 24);
      this.m_Present.TabIndex = 6;
      this.m_Present.Text = "Present";
      this.m_Present.Click += new System.EventHandler(this.m_Present_Click);
      // 
      // m_FineTune
      // 
      this.m_FineTune.AutoSize = true;
      this.m_FineTune.Location = new System.Drawing.Point(8, 357);
      this.m_FineTune.Name = "m_FineTune";
      this.m_FineTune.Size = new System.Drawing.Size(74, 17);
      this.m_FineTune.TabIndex = 5;
      this.m_FineTune.Text = "Fine Tune";
      this.m_FineTune.UseVisualStyleBackColor = true;
      this.m_FineTune.CheckedChanged += new System.EventHandler(this.m_FineTune_CheckedChanged);
      // 
      // tiUndoEnd
      // 
      this.tiUndoEnd.Interval = 1000;
      this.tiUndoEnd.Tick += new System.EventHandler(this.tiUndoEnd_Tick);
      // 
      // FormCreateAbsInst
      // 
      this.AutoScroll = true;
      this.Controls.Add(this.m_FineTune);
      this.Controls.Add(this.m_Present);
      this.Controls.Add(this.m_lbActiveProcess);
      this.Controls.Add(this.m_grExternalAxes);
      this.Controls.Add(this.m_grRobotAxes);
      this.Controls.Add(this.m_Cancel);
      this.Controls.Add(this.m_Apply);
      this.Controls.Add(this.m_ActiveProcess);
      this.Name = "FormCreateAbsInst";
      this.Size = new System.Drawing.Size(371, 389);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    /// <summary>
    /// Creates the twelve sliders at run time and lays the panel out top to bottom: process list,
    /// robot group, external group, fine-tune box, then the button row.
    /// </summary>
    private void BuildControls()
    {
      _SetValues = false;
      
      int NullShift = 8;

      int FullWidth = this.ClientSize.Width - 2 * NullShift;

      m_ActiveProcess.Location = new System.Drawing.Point(8, 20);
      // The label sits directly above the combo box, its bottom touching the combo's top.
      m_lbActiveProcess.Location = new System.Drawing.Point(NullShift, m_ActiveProcess.Top - m_lbActiveProcess.Height);
      m_ActiveProcess.Width = this.ClientSize.Width - 2 * m_ActiveProcess.Left;

      m_grRobotAxes.Location = LocationNextControl(m_ActiveProcess, NullShift, 4);
      m_grRobotAxes.Width = FullWidth;
      m_quantity = Quantity.Angle;

      int L = 4;
      int T = 16;
      int I;
      // All six robot sliders are always created; UpdateControl only changes their limits, values
      // and visibility.
      for(I = 0; I < m_RobotAxes.Length; I++)
      {
        m_RobotAxes[I] = new SliderEx();
        m_RobotAxes[I].Name = "m_RobotAxes_" + I.ToString();
        m_RobotAxes[I].Tag = null;
        m_grRobotAxes.Controls.Add(m_RobotAxes[I]);
        m_RobotAxes[I].Location = new System.Drawing.Point(L, T);
        m_RobotAxes[I].Width = m_grRobotAxes.ClientSize.Width - L * 2;
        m_RobotAxes[I].Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
          | System.Windows.Forms.AnchorStyles.Right)));
        m_RobotAxes[I].TabIndex = I + 1;

        // Robot sliders have a null Tag, so SetSliderDeltas treats them as revolute and gives them
        // angle steps.
        SetSliderDeltas(m_RobotAxes[I]);
        m_RobotAxes[I].FineTune = false;
        m_RobotAxes[I].AllowEdit = true;

        // Each slider starts one pixel above the previous one's bottom so their borders overlap.
        // After the loop the group is sized to the final T plus the margin.
        T += m_RobotAxes[I].Height - 1;

        m_RobotAxes[I].ValueChanged += new EventHandler(m_RobotAxesValues_ValueChanged);
        m_RobotAxes[I].MouseDown    += new MouseEventHandler(m_RobotAxesValues_MouseDown);
        m_RobotAxes[I].MouseUp      += new MouseEventHandler(m_RobotAxesValues_MouseUp);
        // Every editable control reports lost focus so the undo timer can close the group.
        m_RobotAxes[I].LostFocus    += new EventHandler(Control_LostFocus);
      }
      m_grRobotAxes.ClientSize = new Size(m_grRobotAxes.ClientSize.Width, T + NullShift);

      // The external group goes below the resized robot group, so the robot loop must finish
      // before this position is computed.
      m_grExternalAxes.Location = new System.Drawing.Point(m_grRobotAxes.Left, m_grRobotAxes.Top + m_grRobotAxes.Height + NullShift);
      m_grExternalAxes.Width = m_grRobotAxes.Width;
      T = 16;
      for(I = 0; I < m_ExtAxes.Length; I++)
      {
        m_ExtAxes[I] = new SliderEx();
        m_ExtAxes[I].Name = "m_ExtAxes_" + I.ToString();
        m_ExtAxes[I].Tag = null;
        m_grExternalAxes.Controls.Add(m_ExtAxes[I]);
        m_ExtAxes[I].Location = new System.Drawing.Point(L, T);
        m_ExtAxes[I].Width = m_grExternalAxes.ClientSize.Width - L * 2;
        m_ExtAxes[I].Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
          | System.Windows.Forms.AnchorStyles.Right)));
      
        m_ExtAxes[I].TabIndex = I + 1;
        m_ExtAxes[I].SmallDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_SmallDeltaRot), 0);
        m_ExtAxes[I].LargeDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_LargeDeltaRot), 0);
        SetSliderDeltas(m_ExtAxes[I]);
        m_ExtAxes[I].FineTune = false;
        m_ExtAxes[I].AllowEdit = true;

        T += m_ExtAxes[I].Height - 1;

        m_ExtAxes[I].ValueChanged += new EventHandler(m_ExtAxes_ValueChanged);
        m_ExtAxes[I].MouseDown += new MouseEventHandler(m_ExtAxes_MouseDown);
        m_ExtAxes[I].MouseUp += new MouseEventHandler(m_ExtAxes_MouseUp);
        m_ExtAxes[I].LostFocus    += new EventHandler(Control_LostFocus);
      }
      m_grExternalAxes.ClientSize = new Size(m_grExternalAxes.ClientSize.Width, T + NullShift);

      m_FineTune.Location = new System.Drawing.Point(m_grExternalAxes.Left, m_grExternalAxes.Top + m_grExternalAxes.Height + 2);
      m_FineTune.Text = "Fine Tune";

      InterfaceHelper.DefineButton(m_Cancel, (int)InterfaceHelper.eButtonType.Close);
      InterfaceHelper.DefineButton(m_Apply, (int)InterfaceHelper.eButtonType.Create);
      InterfaceHelper.DefineButton(m_Present, (int)InterfaceHelper.eButtonType.Present);

      // Cancel is right-aligned to the external group's right edge below the fine-tune box. Apply
      // and Present follow to its left with 4-pixel gaps.
      m_Cancel.Location = LocationNextControl(m_FineTune, 
                                              m_grExternalAxes.Left + m_grExternalAxes.Width - m_Cancel.Width, 0);
      m_Apply.Location = new System.Drawing.Point(m_Cancel.Left - m_Apply.Width - 4, m_Cancel.Top);
      m_Present.Location = new System.Drawing.Point(m_Apply.Left - m_Present.Width - 4, m_Apply.Top);

      this.ClientSize = new Size(this.MinimumSize.Width, m_Cancel.Top + m_Cancel.Height + InterfaceHelper.BottomBorder);

      // Created here, after the sliders, because InitControls clears it on every UpdateControl.
      m_ExtAxesMechs = new Hashtable();

      m_FineTune.LostFocus    += new EventHandler(Control_LostFocus);
      m_Present.LostFocus     += new EventHandler(Control_LostFocus);
      m_ActiveProcess.LostFocus += new EventHandler(Control_LostFocus);

      this.Location = new System.Drawing.Point(0, 0);
      this.Dock = DockStyle.Fill;
    }

    /// <summary>
    /// Returns a point at the given left edge, Spacing pixels below the control's bottom.
    /// </summary>
    private System.Drawing.Point LocationNextControl(System.Windows.Forms.Control cntrl, int Left, int Spacing)
    {
      return new System.Drawing.Point(Left, cntrl.Top + cntrl.Height + Spacing);
    }

    /// <summary>
    /// Reading also stores the index so UpdateControl can restore it. Combo items and
    /// _applicationTemplates share indexes because both are filled in the same loop. Callers need
    /// an item selected: at index -1 the ArrayList indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public InstTemplates.ApplicationTemplate SelectedApplicationTemplate
    {
      get
      {
        _SelectedIndexLast = m_ActiveProcess.SelectedIndex;
        return (InstTemplates.ApplicationTemplate)_applicationTemplates[_SelectedIndexLast];
      }
    }

    public bool ApplyEnabled
    {
      get
      {
        return m_Apply.Enabled;
      }
    }
    
    /// <summary>
    /// Rebuilds the panel for the view's active path item. It closes any open undo group, reads the
    /// mechanical units of the task that owns the path procedure, and sets up the sliders and the
    /// template list. _SetValues is set only at the end, so none of that setup causes moves or undo
    /// entries.
    /// </summary>
    public void UpdateControl(ItemListView View, ToolWindow tw)
    {
      DRAVEVIO.Robotics.RSPP.Machining.ppUserControls.PathItem RsTgtContainer;
      RsStation.RsTask RsTask;
      RsStation.RsMechanicalUnit[] MechanicalUnits;

      _SetValues = false;
       
      InitControls();
      
      this.Text = _Header + " " + InterfaceHelper.TextAfter + ": " + View.ActivePathItem.ItemName;
      // Each update gets a fresh undo group whose Action stays None until the first user edit.
      UndoEventData = new PathViewEventData(PathViewEventData.PathviewActions.None, View.TaskName + " " + this.Text);

      bool RobotEnable = false;
      bool ExtAxesEnable = false;
      // Indexed by logical axis minus 7. Slots left false are hidden by EnableExtAxSliders.
      bool[] ExtAxesEnabled = new bool[6];

      RobotAxesValues = new RsStation.RobotAxisValues();
      ExternalAxesValues = new RsStation.ExternalAxisValues();

      RsTgtContainer = View.ActivePathItem;

      // Assumes the path procedure's parent is a task.
      RsTask = (RsStation.RsTask)RsTgtContainer.PathProcedure.Parent;
      
      MechanicalUnits = RsStation.RsIrc5Controller.FindMechanicalUnitsByTask(RsTask);

      foreach (RsStation.RsMechanicalUnit RsMechUnit in MechanicalUnits)
      {
        // A serial arm becomes the robot; if several exist, the last one found is used.
        if (RsMechUnit.Mechanism.MechanismType == RsStation.MechanismType.SerialArm)
        {
          RobotEnable = true;
          m_RobotMech = RsMechUnit.Mechanism;
          double[] Values;
          double[] MinValues;
          double[] MaxValues;
          LgMech MechLogic;

          Values = m_RobotMech.GetJointValues();

          MechLogic = new LgMech(m_RobotMech);
          _Axes23Linked = MechLogic.HasParallelArm;

          //Get robot Static limits (hard limits)
          m_RobotMech.GetStaticJointLimits(out MinValues, out MaxValues);
          // Outer and inner limits both start from the static limits. For a linked arm,
          // SetSliderLimitsRobot then narrows the inner limits of joints 2 and 3.
          SetSliderLimitsRobot(m_RobotAxes, ref MinValues, ref MaxValues, ref Values);
          //Enable axis sliders
          
          for (int I = 0; I < Values.Length; I++)
          {
            m_RobotAxes[I].Visible = true;
            int J = I + 1;
            m_ToolTip.SetToolTip(m_RobotAxes[I], RsMechUnit.Name + ": " + J.ToString() + " : " + m_RobotMech.Name);
          }
        }
        else if (RsMechUnit.Mechanism.MechanismType == RsStation.MechanismType.DeviceArm && RsMechUnit.ActivationMode == RsStation.MechanicalUnitActivationMode.Active)
        {
          //Add device ( external axes )

          if (!m_ExtAxesMechs.Contains(RsMechUnit.Mechanism.Name))
          {
            // Registered by name so later slider moves can find this mechanism from the mapping's
            // MechanismName.
            m_ExtAxesMechs.Add(RsMechUnit.Mechanism.Name, RsMechUnit.Mechanism);
            ExtAxesEnable = true;

            double[] ExtAxesValues;
            double[] ExtAxesMinimumValues;
            double[] ExtAxesMaximumValues;
            int[] JointIndexes;
            int[] LogicalAxes;
            RsStation.JointType[] JointTypes;
            ExtAxesValues = RsMechUnit.Mechanism.GetJointValues();

            RsMechUnit.Mechanism.GetJointLimits(out ExtAxesMinimumValues, out ExtAxesMaximumValues);

            JointIndexes = RsMechUnit.GetMechanismJointIndex();
            LogicalAxes = RsMechUnit.GetLogicalAxis();
            JointTypes = RsMechUnit.Mechanism.GetJointTypes();
            for (int I = 0; I < JointIndexes.Length; I++)
            {
              // Maps this joint of the mechanism to its logical axis. The slider slot is
              // LogicalAxis - 7, so logical axis 8 drives m_ExtAxes[1].
              ExtAxesMapping ExtAxMap = new ExtAxesMapping(RsMechUnit.Name, RsMechUnit.Mechanism.Name, JointIndexes[I], LogicalAxes[I], JointTypes[I]);

              if (ExtAxMap.AxesCanBeMoved(ref ExtAxesMaximumValues, ref ExtAxesMinimumValues))
              {
                SetSliderLimitsExtAx(m_ExtAxes, ExtAxMap, ref ExtAxesMinimumValues, ref ExtAxesMaximumValues, ref ExtAxesValues);
                ExtAxesEnabled[ExtAxMap.LogicalAxis - 7] = true;


                m_ToolTip.SetToolTip(m_ExtAxes[ExtAxMap.LogicalAxis - 7], ExtAxMap.InfoString);
              }
              else
              {
                //This logical axis must be 7-12 logically.                  
                SetExtAxesValues(ExtAxMap, ref ExtAxesValues);

                MainClass.OutputLogDebug("EditAxesValues", "Not moving" + I.ToString() + " jointIndex: " + JointIndexes[I].ToString() + " logicalAxis: " + LogicalAxes[I].ToString());
              }

            }
          }
        }
      }

      m_grRobotAxes.Enabled = RobotEnable;
      m_grExternalAxes.Enabled = ExtAxesEnable;
      if (!m_grExternalAxes.Enabled)
      {
        // With no active device arm, every external slider gets a plus/minus PI range and a zero
        // value (for example -180 to 180 if the unit is degrees). EnableExtAxSliders then hides
        // all of them.
        ResetSliders(m_ExtAxes);
      }
      EnableExtAxSliders(m_ExtAxes, ExtAxesEnabled);
     
      if (m_RobotMech != null)
      {
        pvAddRsInstructionTemplates(RsTask, true);
      }
      else
      {
        pvAddRsInstructionTemplates(RsTask, false);
      }

      // Clamps a stale index to the new list: with 3 templates and a remembered index of 4, the
      // first entry is selected.
      if (_SelectedIndexLast >= m_ActiveProcess.Items.Count)
      {
        _SelectedIndexLast = 0;
      }
      if (m_ActiveProcess.Items.Count > 0)
      {
        // Setting the index raises SelectedIndexChanged, but _SetValues is still false, so no undo
        // group opens.
        m_ActiveProcess.SelectedIndex = _SelectedIndexLast;
      }
      _RobotAxesValueChangeCount = 0;
      _ExtAxesValueChangeCount = 0;
      _SetValues = true;
      tw.Caption = this.Text;
    }

    public void ResetControl()
    {
    }

    #region Form events

    /// <summary>
    /// Stops the pending timer and closes the undo group at once, before asking the host to hide
    /// the panel.
    /// </summary>
    private void m_Cancel_Click(object sender, System.EventArgs e)
    {
      tiUndoEnd.Stop();
      UndoEnd();
      System.EventArgs NoArgs = new System.EventArgs();
      if (HideForm != null)
      {
        HideForm(this, NoArgs);
      }
    }

    /// <summary>
    /// Changing the template counts as an edit and opens an undo group.
    /// </summary>
    private void m_ActiveProcess_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (_SetValues)
      {
        UndoStart(m_ActiveProcess.Name);
      }
    }

    /// <summary>
    /// Reloads the sliders from the pose the mechanisms have now. The setter methods clear
    /// _SetValues, so these writes move nothing.
    /// </summary>
    private void m_Present_Click(object sender, System.EventArgs e)
    {
      if (_SetValues)
      {
        UndoStart(m_Present.Name);
        if (m_RobotMech != null)
        {
          SetRobotSlidersToPresent();
        }
        SetExtAxesSlidersToPresent();
      }
    }

    /// <summary>
    /// Converts the displayed values back to SI. Disabled external sliders are skipped, so their
    /// fields keep what UpdateControl stored through SetExtAxesValues, or the default value.
    /// </summary>
    private void m_Apply_Click(object sender, System.EventArgs e)
    {
      try
      {
        UndoStart(m_Apply.Name);
        if (m_RobotMech != null)
        {
          // Robot joints are always converted as angles.
          m_quantity = Quantity.Angle;
          RobotAxesValues.Rax_1 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[0].Value);
          RobotAxesValues.Rax_2 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[1].Value);
          RobotAxesValues.Rax_3 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[2].Value);
          RobotAxesValues.Rax_4 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[3].Value);
          RobotAxesValues.Rax_5 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[4].Value);
          RobotAxesValues.Rax_6 = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[5].Value);
        }

        if (m_ExtAxes[0].Enabled)
          ExternalAxesValues.Eax_a = ConvertedExtAxesSliderValue(0);

        if (m_ExtAxes[1].Enabled)
          ExternalAxesValues.Eax_b = ConvertedExtAxesSliderValue(1);

        if (m_ExtAxes[2].Enabled)
          ExternalAxesValues.Eax_c = ConvertedExtAxesSliderValue(2);

        if (m_ExtAxes[3].Enabled)
          ExternalAxesValues.Eax_d = ConvertedExtAxesSliderValue(3);

        if (m_ExtAxes[4].Enabled)
          ExternalAxesValues.Eax_e = ConvertedExtAxesSliderValue(4);

        if (m_ExtAxes[5].Enabled)
          ExternalAxesValues.Eax_f = ConvertedExtAxesSliderValue(5);

        System.EventArgs NoArgs = new System.EventArgs();
        if (ApplyPressed != null)
        {
          ApplyPressed(this, NoArgs);
        }
      }
      catch (System.Exception Exc)
      {
        string Mess = Exc.Message;
      }
    }

    /// <summary>
    /// Every change joins the undo group, but the robot moves only when the counter is 0. While
    /// dragging, the counter runs from 1 to 5 and then wraps, so the 1st, 7th and 13th changes move
    /// the robot. Changes made without the mouse leave the counter at 0 and move the robot every
    /// time.
    /// </summary>
    private void m_RobotAxesValues_ValueChanged(object sender, EventArgs e)
    {
      if (_SetValues)
      {
        System.Windows.Forms.Control ctrl = (System.Windows.Forms.Control)sender;
        UndoStart(ctrl.Name);
        if (_RobotAxesValueChangeCount == 0)
        {
          MoveRobot(false);
        }
        if (_LeftMouseButtonDown)
        {
          _RobotAxesValueChangeCount++;
          if (_RobotAxesValueChangeCount > 5)
          {
            _RobotAxesValueChangeCount = 0;
          }
        }
      }
    }

    private void m_RobotAxesValues_MouseDown(object sender, MouseEventArgs e)
    {
      _LeftMouseButtonDown = true;
      _RobotAxesValueChangeCount = 0;
    }

    /// <summary>
    /// On release, a counter other than 1 means changes may have arrived after the last throttled
    /// move, so the final slider position is applied. The counter is then cleared for the next drag.
    /// </summary>
    private void m_RobotAxesValues_MouseUp(object sender, MouseEventArgs e)
    {
      if (_SetValues)
      {
        System.Windows.Forms.Control ctrl = (System.Windows.Forms.Control)sender;
        UndoStart(ctrl.Name);
        _LeftMouseButtonDown = false;
        if (_RobotAxesValueChangeCount != 1)
        {
          MoveRobot(false);
        }
        _RobotAxesValueChangeCount = 0;
      }
    }

    /// <summary>
    /// Uses the same throttle as the robot sliders, but undo starts only on the changes that move.
    /// Only the dragged axis's mechanism moves, found through the ExtAxesMapping in the slider's
    /// Tag.
    /// </summary>
    private void m_ExtAxes_ValueChanged(object sender, EventArgs e)
    {
      if (_SetValues)
      {
        if (_ExtAxesValueChangeCount == 0)
        {
          SliderEx SldExAxes = (SliderEx)sender;
          ExtAxesMapping ExtAxMap = (ExtAxesMapping)SldExAxes.Tag;
          UndoStart(SldExAxes.Name);
          MoveExtAxMech(ExtAxMap, SldExAxes.Value, false);
        }
        if (_LeftMouseButtonDown)
        {
          _ExtAxesValueChangeCount++;
          if (_ExtAxesValueChangeCount > 5)
          {
            _ExtAxesValueChangeCount = 0;
          }
        }
      }
    }

    private void m_ExtAxes_MouseDown(object sender, MouseEventArgs e)
    {
      _LeftMouseButtonDown = true;
      _ExtAxesValueChangeCount = 0;
    }

    /// <summary>
    /// Applies the final position if changes came after the last throttled move, then clears the
    /// counter.
    /// </summary>
    private void m_ExtAxes_MouseUp(object sender, MouseEventArgs e)
    {
      _LeftMouseButtonDown = false;
      if (_ExtAxesValueChangeCount != 1)
      {
        SliderEx SldExAxes = (SliderEx)sender;
        ExtAxesMapping ExtAxMap = (ExtAxesMapping)SldExAxes.Tag;
        UndoStart(SldExAxes.Name);
        MoveExtAxMech(ExtAxMap, SldExAxes.Value, false);
      }
      _ExtAxesValueChangeCount = 0;
    }
    #endregion

    /// <summary>
    /// Rebuilds the combo and its parallel template list from the task's non-private process
    /// definitions. Only joint-motion air templates that are valid for the task and named MoveAbs
    /// are kept, and both lists stay index-aligned.
    /// </summary>
    private void pvAddRsInstructionTemplates(RsStation.RsTask Task, bool IsRobot)
    {
      m_ActiveProcess.Items.Clear();
      _applicationTemplates.Clear();

      foreach (RsStation.RsProcessDefinition Process in Task.ProcessDefinitions)
      {
        if (ObjAttributes.RsProcessDefinitionIsPrivate(Process) == false)
        {
          foreach (RsStation.RsProcessTemplate PTemplate in Process.ProcessTemplates)
          {
            ApplicationTemplate AppInstTempl;

            AppInstTempl = new ApplicationTemplate(Process.Name, Process.Name, PTemplate.Name,
              RsStation.MotionType.Joint, 
              LgTarget.e_InstructionType.Air);

            if ((AppInstTempl.IsValid(Task)) && (AppInstTempl.DefinitionName == "MoveAbs"))
            {
              _applicationTemplates.Add(AppInstTempl);
              m_ActiveProcess.Items.Add(AppInstTempl.FullName);
            }
          }
        }
      }
    }


    /// <summary>
    /// Resets the per-update state. An open undo group is stored first, so edits made for the
    /// previous path item are not left pending.
    /// </summary>
    private void InitControls()
    {
      RobotAxesValues = new RsStation.RobotAxisValues();
      ExternalAxesValues = new RsStation.ExternalAxisValues();

      m_RobotMech = null;
      m_ExtAxesMechs.Clear();

      if (UndoEventData != null)
      {
        tiUndoEnd.Stop();
        UndoEnd();
        UndoEventData = null;
      }
      _LastLostFocusControlName = string.Empty;
    }

    /// <summary>
    /// Returns an external slider's value in SI, picking length or angle units from the mapping in
    /// its Tag. Only enabled sliders should be passed, because only their Tag holds a mapping.
    /// </summary>
    private double ConvertedExtAxesSliderValue(int Index)
    {
      ExtAxesMapping ExtAxMap = (ExtAxesMapping)m_ExtAxes[Index].Tag;

      if (ExtAxMap.JointType == RsStation.JointType.Linear)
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
    /// Writes one joint value into the Eax field of its logical axis. Axes outside 7 to 12 match no
    /// case and are ignored.
    /// </summary>
    private void SetExtAxesValues(ExtAxesMapping ExtAxMap, ref double[] Values)
    {
      if (ExtAxMap.JointType == RsStation.JointType.Linear)
      {
        m_quantity = Quantity.Length;
      }
      else
      {
        m_quantity = Quantity.Angle;
      }
      switch (ExtAxMap.LogicalAxis)
      {
      case 7:
        ExternalAxesValues.Eax_a = Values[ExtAxMap.JointIndex];
        break;
      case 8:
        ExternalAxesValues.Eax_b = Values[ExtAxMap.JointIndex];
        break;
      case 9:
        ExternalAxesValues.Eax_c = Values[ExtAxMap.JointIndex];
        break;
      case 10:
        ExternalAxesValues.Eax_d = Values[ExtAxMap.JointIndex];
        break;
      case 11:
        ExternalAxesValues.Eax_e = Values[ExtAxMap.JointIndex];
        break;
      case 12:
        ExternalAxesValues.Eax_f = Values[ExtAxMap.JointIndex];
        break;
      }
    }

    private void ResetSliders(SliderEx[] Slider)
    {
      m_quantity = Quantity.Angle;
      for (int I = 0; I < Slider.Length; I++)
      {
        Slider[I].OuterMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(System.Math.PI), 0);
        Slider[I].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(System.Math.PI), 0);
        Slider[I].OuterMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(-System.Math.PI), 0);
        Slider[I].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(-System.Math.PI), 0);
        Slider[I].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(0.0);
        Slider[I].Visible = true;
      }
    }

    /// <summary>
    /// Sets all six robot sliders from the limit and value arrays, which must each hold at least
    /// six entries.
    /// </summary>
    private void SetSliderLimitsRobot(SliderEx[] Slider, ref double[] Min, ref double[] Max, ref double[] Values)
    {
      m_quantity = Quantity.Angle;
      for (int I = 0; I < Slider.Length; I++)
      {
        Slider[I].OuterMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Max[I]), 0);
        Slider[I].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Max[I]), 0);
        Slider[I].OuterMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Min[I]), 0);
        Slider[I].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(Min[I]), 0);
        Slider[I].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(Values[I]);
        Slider[I].Visible = true;
      }
      // For a linked arm, the inner limits of joints 2 and 3 come from the pose-dependent limits,
      // while the outer limits keep the static range.
      if (_Axes23Linked)
      {
        double[] MinValues;
        double[] MaxValues;
        m_RobotMech.GetJointLimits(out MinValues, out MaxValues);
                
        this.m_RobotAxes[1].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MaxValues[1]), 0);
        this.m_RobotAxes[2].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MaxValues[2]), 0);
        this.m_RobotAxes[1].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MinValues[1]), 0);
        this.m_RobotAxes[2].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MinValues[2]), 0);
      }
    }

    /// <summary>
    /// Binds the mapping to the slider for its logical axis, enables that slider, and sets its
    /// limits and value in display units.
    /// </summary>
    private void SetSliderLimitsExtAx(SliderEx[] Slider, ExtAxesMapping ExtAxMap, ref double[] Min, ref double[] Max, ref double[] Values)
    {
      int LogAx = ExtAxMap.LogicalAxis - 7;
      int JiJ = ExtAxMap.JointIndex;

      Slider[LogAx].Tag = ExtAxMap;
      Slider[LogAx].Enabled = true;

      double MaxValue = Max[ExtAxMap.JointIndex];
      double MinValue = Min[ExtAxMap.JointIndex];

      if (ExtAxMap.JointType == RsStation.JointType.Linear)
      {
        m_quantity = Quantity.Length;
      }
      else
      {
        m_quantity = Quantity.Angle;
        // A revolute range is capped at plus/minus 4*PI (720 degrees), but only when the current
        // value already lies inside the cap, so the slider can always show the present value. For
        // example, a max of 10*PI with a value of 3 becomes 4*PI; with a value of 13 the max stays
        // 10*PI.
        if (MaxValue >= 4.0 * System.Math.PI && Values[JiJ] <= 4.0 * System.Math.PI)
        {
          MaxValue = 4.0 * System.Math.PI;
        }
        if (MinValue <= -4.0 * System.Math.PI && Values[JiJ] >= -4.0 * System.Math.PI)
        {
          MinValue = -4.0 * System.Math.PI;
        }
      }

      SetSliderDeltas(Slider[LogAx]);
      Slider[LogAx].OuterMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MaxValue), 0);
      Slider[LogAx].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MaxValue), 0);
      Slider[LogAx].OuterMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MinValue), 0);
      Slider[LogAx].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MinValue), 0);
      Slider[LogAx].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(Values[JiJ]);
    }

    /// <summary>
    /// Picks step sizes from the slider's joint type and the fine-tune box. A null Tag, as on every
    /// robot slider, falls back to a revolute mapping.
    /// </summary>
    private void SetSliderDeltas(SliderEx Slider)
    {
      ExtAxesMapping ExtAxMap = new ExtAxesMapping("Dummy", "Dummy", 0, 0, RsStation.JointType.Revolute);

      if (Slider.Tag != null)
      {
        ExtAxMap = (ExtAxesMapping)Slider.Tag;
      }

      if (ExtAxMap.JointType == RsStation.JointType.Linear)
      {
        m_quantity = Quantity.Length;
        if (m_FineTune.Checked)
        {
          Slider.SmallDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_FineTunePrism), 0);
          Slider.LargeDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(10*_FineTunePrism), 0);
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
          Slider.LargeDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(10 * _FineTuneRot), 0);

        }
        else
        {
          // Normal rotary steps are 5 and 45 degrees; if the active angle unit is degrees, they
          // display as 5 and 45.
          Slider.SmallDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_SmallDeltaRot), 0);
          Slider.LargeDelta = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(_LargeDeltaRot), 0);
        }
      }
    }

    private void SetRobotSlidersToPresent()
    {
      m_quantity = Quantity.Angle;
      _SetValues = false;
      // Widening the inner limits of joints 2 and 3 to the outer ones lets the present pose be
      // written even if it lies outside the inner limits left from the previous pose. The
      // pose-dependent limits are read back afterwards.
      if (_Axes23Linked)
      {
        //Set hard limits temporary

        this.m_RobotAxes[1].InnerMaxLimit = this.m_RobotAxes[1].OuterMaxLimit;
        this.m_RobotAxes[2].InnerMaxLimit = this.m_RobotAxes[2].OuterMaxLimit;
        this.m_RobotAxes[1].InnerMinLimit = this.m_RobotAxes[1].OuterMinLimit;
        this.m_RobotAxes[2].InnerMinLimit = this.m_RobotAxes[2].OuterMinLimit;
      }

      double[] Values = m_RobotMech.GetJointValues();
      for (int I = 0; I < m_RobotAxes.Length; I++)
      {
        m_RobotAxes[I].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(Values[I]);
      }

      if (_Axes23Linked)
      {
        double[] MinValues;
        double[] MaxValues;

        //Set forward kinematic limits (they can depend on each other)

        m_RobotMech.GetJointLimits(out MinValues, out MaxValues);

        this.m_RobotAxes[1].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MaxValues[1]), 0);
        this.m_RobotAxes[2].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MaxValues[2]), 0);
        this.m_RobotAxes[1].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MinValues[1]), 0);
        this.m_RobotAxes[2].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MinValues[2]), 0);
      }

      _SetValues = true;
    }

    /// <summary>
    /// Refreshes only enabled sliders that have a mapping. Each one reads its joint from the
    /// mechanism registered under the mapping's MechanismName.
    /// </summary>
    private void SetExtAxesSlidersToPresent()
    {
      _SetValues = false;

      for (int I = 0; I < m_ExtAxes.Length; I++)
      {
        if (m_ExtAxes[I].Enabled && m_ExtAxes[I].Tag != null)
        {
          ExtAxesMapping ExtAxMap = (ExtAxesMapping)m_ExtAxes[I].Tag;

          if (ExtAxMap.JointType == RsStation.JointType.Linear)
          {
            m_quantity = Quantity.Length;
          }
          else
          {
            m_quantity = Quantity.Angle;
          }

          RsStation.Mechanism Mech = (RsStation.Mechanism)m_ExtAxesMechs[ExtAxMap.MechanismName];

          double[] Values = Mech.GetJointValues();
          m_ExtAxes[I].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(Values[ExtAxMap.JointIndex]);
        }
      }
      _SetValues = true;
    }

    /// <summary>
    /// Writes all six robot slider values, converted to SI, to the robot mechanism, passing
    /// UpdateController through (every caller here passes false). For a linked arm, the inner
    /// limits of joints 2 and 3 are then refreshed for the new pose.
    /// </summary>
    private void MoveRobot(bool UpdateController)
    {
      if (m_RobotMech != null)
      {
        m_quantity = Quantity.Angle;
        double[] Values = new double[6];
        for (int I = 0; I < 6; I++)
        {
          Values[I] = m_quantity.ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[I].Value);
        }
        m_RobotMech.SetJointValues(Values, UpdateController);

        if (_Axes23Linked)
        {
          double[] MinValues;
          double[] MaxValues;
          m_RobotMech.GetJointLimits(out MinValues, out MaxValues);

          this.m_RobotAxes[1].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MaxValues[1]), 0);
          this.m_RobotAxes[1].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MinValues[1]), 0);
          this.m_RobotAxes[2].InnerMaxLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MaxValues[2]), 0);
          this.m_RobotAxes[2].InnerMinLimit = System.Math.Round(m_quantity.ActiveMeasuringUnit.ConvertFromSI(MinValues[2]), 0);
        }
      }
    }

    /// <summary>
    /// Reads the mechanism's full joint array, replaces only this joint and writes the array back,
    /// so the mechanism's other joints keep their values.
    /// </summary>
    private void MoveExtAxMech(ExtAxesMapping ExtAxMap, double SliderValue, bool UpdateController)
    {
      if (ExtAxMap.JointType == RsStation.JointType.Linear)
      {
        m_quantity = Quantity.Length;
      }
      else
      {
        m_quantity = Quantity.Angle;
      }
      RsStation.Mechanism Mech = (RsStation.Mechanism)m_ExtAxesMechs[ExtAxMap.MechanismName];

      double[] Values = Mech.GetJointValues();
      Values[ExtAxMap.JointIndex] = m_quantity.ActiveMeasuringUnit.ConvertToSI(SliderValue);
      Mech.SetJointValues(Values, UpdateController);

      // The first external-axis move enables Apply.
      if (!m_Apply.Enabled)
      {
        m_Apply.Enabled = true;
      }

    }

    /// <summary>
    /// Shows and enables exactly the slots flagged in Enable. Disabled slots lose their mapping, so
    /// a Tag from an earlier update cannot be used by mistake.
    /// </summary>
    private void EnableExtAxSliders(SliderEx[] Slider, bool[] Enable)
    {
      for (int I = 0; I < Slider.Length; I++)
      {
        Slider[I].Enabled = Enable[I];
        Slider[I].Visible = Enable[I];
        if (!Slider[I].Enabled)
        {
          Slider[I].Tag = null;
        }
      }
    }

    /// <summary>
    /// Linear search that returns the first process definition with the given name, or null when
    /// none matches.
    /// </summary>
    private RsStation.RsProcessDefinition FindProcessDefinition(RsStation.RsTask Task, string ProcDefName)
    {
      RsStation.RsProcessDefinition RsProcDef = null;
      for (int I = 0; I < Task.ProcessDefinitions.Count; I++)
      {
        if (Task.ProcessDefinitions[I].Name == ProcDefName)
        {
          RsProcDef = Task.ProcessDefinitions[I];
          break;
        }
      }

      return RsProcDef;
    }

    /// <summary>
    /// Linear search that returns the first template with the given name in the definition, or null
    /// when none matches.
    /// </summary>
    private RsStation.RsProcessTemplate FindProcessTemplate(RsStation.RsProcessDefinition Process, string ProcTemplateName)
    {
      RsStation.RsProcessTemplate RsProcTempl = null;
      for (int I = 0; I < Process.ProcessTemplates.Count; I++)
      {
        if (Process.ProcessTemplates[I].Name == ProcTemplateName)
        {
          RsProcTempl = Process.ProcessTemplates[I];
          break;
        }
      }
      return RsProcTempl;
    }

    /// <summary>
    /// Toggling fine tune is an undoable edit and recomputes the step sizes on all twelve sliders,
    /// hidden ones included.
    /// </summary>
    private void m_FineTune_CheckedChanged(object sender, EventArgs e)
    {
      if (_SetValues)
      {
        UndoStart(m_FineTune.Name);
        for (int I = 0; I < m_RobotAxes.Length; I++)
        {
          SetSliderDeltas(m_RobotAxes[I]);
        }
        for (int I = 0; I < m_ExtAxes.Length; I++)
        {
          SetSliderDeltas(m_ExtAxes[I]);
        }
      }
    }

    /// <summary>
    /// While a group is open, arms the one-second timer that may close it and remembers which
    /// control lost focus. The order of the &amp;&amp; matters: _SetValues stays false until
    /// UpdateControl has created UndoEventData.
    /// </summary>
    private void Control_LostFocus(object sender, EventArgs e)
    {
      if (_SetValues && this.UndoEventData.Action == PathViewEventData.PathviewActions.Create)
      {
        tiUndoEnd.Stop();
        System.Windows.Forms.Control ctrl = (System.Windows.Forms.Control)sender;
        _LastLostFocusControlName = ctrl.Name;
        tiUndoEnd.Start();
      }
    }

    /// <summary>
    /// Opens an undo group on the first edit only. The handler receives Create once; later calls
    /// just retarget ObjectName and cancel any pending close, so a burst of edits becomes one undo
    /// step.
    /// </summary>
    private void UndoStart(string ObjectName)
    {
      tiUndoEnd.Stop();

      UndoEventData.ObjectName = ObjectName;
      if (UndoEventData.Action != PathViewEventData.PathviewActions.Create)
      {
        UndoEventData.Action = PathViewEventData.PathviewActions.Create;
        if (UndoHandler != null)
        {
          UndoHandler(this, UndoEventData);
        }
      }
    }

    /// <summary>
    /// Closes an open group by sending Store. When no group is open it sends nothing, so repeated
    /// calls add no extra notifications.
    /// </summary>
    private void UndoEnd()
    {
      if (UndoEventData.Action == PathViewEventData.PathviewActions.Create)
      {
        UndoEventData.Action = PathViewEventData.PathviewActions.Store;
        if (UndoHandler != null)
        {
          UndoHandler(this, UndoEventData);
        }
      }
    }

    /// <summary>
    /// One second after a control lost focus, the group closes only if that control is still the
    /// last one edited. If editing moved on, UndoStart has stopped the timer or changed ObjectName,
    /// and the group stays open.
    /// </summary>
    private void tiUndoEnd_Tick(object sender, EventArgs e)
    {
      tiUndoEnd.Stop();
      if (_LastLostFocusControlName == UndoEventData.ObjectName)
      {
        UndoEnd();
      }
    }
  }
}
