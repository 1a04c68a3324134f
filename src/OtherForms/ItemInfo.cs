/*
 * Shows details of the item that is active in an ItemListView and keeps its target figures current
 * while that target exists. UpdateControl sets the caption and instruction text from the active
 * item. For a process section whose target has a parent, it caches the target and the tool's
 * nominal stick-out in fields, then fills the angle and distance labels. A 500 ms timer then calls
 * pvUpdateTargetInfo again on every tick, using those cached fields, until pvResetTargetInfo stops
 * the timer, clears the target and shows dashes.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms
{
  using System;
  using System.Windows.Forms;
  using System.Drawing;
  using DRAVEVIO.Robotics.RSPP.Machining;
  using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
  using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
  using DRAVEVIO.Robotics.RobotStudio;
  using DRAVEVIO.Robotics.RobotStudio.Environment;
  using DRAVEVIO.Robotics.RobotStudio.Stations;

  /// <summary>
  /// ItemInfo controls
  /// </summary>
  public class ItemInfo : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Handles the close button pressed event
    /// </summary>
    public delegate void ItemInfoEventHandler(object r, EventArgs e);

    /// <summary>
    /// The event handler
    /// </summary>
    public event ItemInfoEventHandler ClosePressed;

    /// <summary>
    /// Quantity for local length units
    /// </summary>
    private Quantity m_LengthQuantity = Quantity.Length;

    /// <summary>
    /// Quantity for local angle units
    /// </summary>
    private Quantity m_AngleQuantity = Quantity.Angle;

    /// <summary>
    /// Header of the form, informing the user of the selected information to be
    /// displayed
    /// </summary>
    private string _Header;

    /// <summary>
    /// Check if the form is visible
    /// </summary>
    public bool FormVisible;
    
    /// <summary>
    /// Selected target
    /// </summary>
    private RsTarget _Target;

    /// <summary>
    /// Nominal Stick-Out at the moment
    /// </summary>
    private double _NominalStickOut;

    /// <summary>
    /// Start location for the form
    /// </summary>
    private System.Drawing.Point _StartLocation;

    /// <summary>
    /// Required designer variable
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Created in InitializeComponent; the m_lb labels hold the captions and their partners hold
    /// the values.
    /// </summary>
    private System.Windows.Forms.Button m_Close;
    private System.Windows.Forms.Label m_PathAngle;
    private System.Windows.Forms.Label m_ToolAngle;
    private System.Windows.Forms.Label m_lbPathAngle;
    private System.Windows.Forms.Label m_lbToolAngle;
    private System.Windows.Forms.Timer tiAutoUpdate;
    private System.Windows.Forms.Label m_lbStickOut;
    private System.Windows.Forms.Label m_lbOffset;
    private System.Windows.Forms.Label m_StickOut;
    private System.Windows.Forms.Label m_Offset;
    private System.Windows.Forms.Label m_lbItemToolTipText;
    private System.Windows.Forms.Label m_ItemToolTipText;
    private System.Windows.Forms.ToolTip m_ToolTip;

    /// <summary>
    /// ItemInfo controls
    /// </summary>
    /// <param name="Header">The Text of the form</param>
    /// <param name="StartLocation">The start location for the form</param>
    public ItemInfo(string Header, System.Drawing.Point StartLocation)
    {
      // The header must be stored before BuildControls runs, because BuildControls shows it as the
      // caption and ResetControl restores it later.
      this._Header = Header;
      this._StartLocation = StartLocation;

      // InitializeComponent has to come first: BuildControls sets text on controls that only exist
      // after it has run, so swapping the calls would throw a NullReferenceException.
      this.InitializeComponent();
      this.BuildControls();
    }

    /// <summary>
    /// Update the controls
    /// </summary>
    /// <param name="View">View from the toolpath control</param>
    /// <param name="tw">The form for the item information</param>
    public void UpdateControl(ItemListView View, ToolWindow tw)
    {
      // The caption becomes header, colon, item name: for a header "Item Info" and an item named
      // "P10" it reads "Item Info: P10".
      PathItem tempPathItem = View.ActivePathItem;

      this.Text = this._Header + ": " + tempPathItem.ItemName;
      this.m_ItemToolTipText.Text = tempPathItem.ToolTipText;

      // Only process sections carry target figures; any other item resets the labels, which also
      // stops the timer.
      if (tempPathItem.IsProcessSection == true)
      {
        // Kept in a field so the timer tick can recompute the figures without the view.
        this._Target = tempPathItem.LgTarget.Target;

        // A target without a parent is treated as having no figures; pvUpdateTargetInfo checks the
        // parent again because the target can lose it between ticks.
        if (this._Target.Parent != null)
        {
          LgPpTool tempLgTool = new LgPpTool(tempPathItem.Tool);
          ProcessPacToolGeometryProperties tempProperties = tempLgTool.Properties;

          // Read once per UpdateControl; the ticks reuse this value, so a change to the tool shows
          // only after the next UpdateControl call.
          this._NominalStickOut = tempProperties.NominalStickOut;

          // Fills the labels and starts the timer.
          this.pvUpdateTargetInfo();
        }
        else
        {
          this.pvResetTargetInfo();
        }
      }
      else
      {
        this.pvResetTargetInfo();
      }


      ((ToolWindow)tw).Caption = this.Text;
    }

    /// <summary>
    /// Reset the control to the original state
    /// </summary>
    public void ResetControl()
    {
      // Drops the item name from the caption and clears the instruction, as well as the target
      // figures.
      this.Text = this._Header;
      this.m_ItemToolTipText.Text = string.Empty;
      this.pvResetTargetInfo();
    }

    /// <summary>
    /// Update the target information
    /// </summary>
    private void pvUpdateTargetInfo()
    {
      // A missing target puts the labels into the reset state instead of showing stale numbers.
      if (this._Target == null)
      {
        this.pvResetTargetInfo();
        return;
      }
      
      // A new LgTargetMath is built on every call, so each tick reflects the target's current
      // pose.
      if (this._Target.Parent != null)
      {
        LgTargetMath tempLgTargetMath = new LgTargetMath(this._Target);
        

        // Path Angle
        double tempPathAngle = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(tempLgTargetMath.AngleXYS.y);

        // Tool Angle in YZ-Plane
        double tempToolAngle = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(tempLgTargetMath.GetToolAngleInYZ_Plane());

        // Set the Text of the labels
        this.m_PathAngle.Text = tempPathAngle.ToString("0.00");
        this.m_ToolAngle.Text = tempToolAngle.ToString("0.00");

        // Get the Stick-Out
        DRAVEVIO.Robotics.Math.Vector3 tempStickOut = tempLgTargetMath.GetStickOut(this._NominalStickOut);

        // Convert the distance
        double tempDistanceY = this.m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(tempStickOut.y);
        // Both components are converted from SI to the active length unit; z feeds the Stick-Out
        // label and y feeds the Tool Offset label.
        double tempDistanceZ = this.m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(tempStickOut.z);

        // Set the Text of the labels
        this.m_StickOut.Text = tempDistanceZ.ToString("0.00");
        // Two decimals with rounding: a converted value of 12.346 shows as "12.35".
        this.m_Offset.Text = tempDistanceY.ToString("0.00");

        // Start the timer
        this.tiAutoUpdate.Enabled = true;
        // Starting a timer that is already running keeps it running, so repeated calls from the
        // tick just go on polling every 500 ms.
        this.tiAutoUpdate.Start();
      }
      else
      {
        // Detaching the target ends the polling, because the reset stops the timer.
        this.pvResetTargetInfo();
      }
    }

    /// <summary>
    /// Reset the target information
    /// </summary>
    private void pvResetTargetInfo()
    {
      // Stop and disable the timer
      this.tiAutoUpdate.Stop();
      // After this, updates resume only through UpdateControl, since the tick path needs a target.
      this.tiAutoUpdate.Enabled = false;

      // Set the target to null
      this._Target = null;

      // Change text to none on labels
      this.m_PathAngle.Text = "---";
      // "---" marks that there is no value, unlike the designer's initial "0.00".
      this.m_ToolAngle.Text = "---";
      this.m_StickOut.Text = "---";
      this.m_Offset.Text = "---";

    } // End pvResetTargetInfo()

    /// <summary>
    /// Build the components
    /// </summary>
    private void BuildControls()
    {
      // Layout is suspended so the size, caption and docking changes below are applied together at
      // ResumeLayout.
      this.SuspendLayout();

      this.Text = this._Header;
      // Once Dock is set to Fill below, the parent's client area decides the actual size.
      this.Size = new Size(300, 1000);

      // Set the text of the labels
      this.m_lbItemToolTipText.Text = "Instruction";
      // The unit names in the captions are built once here, while the values are converted with
      // the unit that is active at each update.
      this.m_lbPathAngle.Text = "Path Angle (" + this.m_AngleQuantity.ActiveMeasuringUnit.DisplayName + ")";
      this.m_lbToolAngle.Text = "Tool Angle (" + this.m_AngleQuantity.ActiveMeasuringUnit.DisplayName + ")";
      this.m_lbStickOut.Text = "Stick-Out (" + this.m_LengthQuantity.ActiveMeasuringUnit.DisplayName + ")";
      this.m_lbOffset.Text = "Tool Offset (" + this.m_LengthQuantity.ActiveMeasuringUnit.DisplayName + ")";

      InterfaceHelper.DefineButton(this.m_Close, (int)InterfaceHelper.eButtonType.Close);

      // Create the tooltip
      this.m_ToolTip.RemoveAll();
      this.m_ToolTip.ToolTipTitle = string.Empty;
      this.m_ToolTip.SetToolTip(
      this.m_ItemToolTipText,
      "Item index and name, and instruction text");

      this.m_ToolTip.SetToolTip(
      this.m_PathAngle,
      "Angle of the path in relationship to World. Positive value is down-hill, (Only valid for process points)");

      this.m_ToolTip.SetToolTip(
      this.m_ToolAngle,
      "Angle of the tool z axis in relationship to World, (Only valid for process points)");

      this.m_ToolTip.SetToolTip(
      this.m_StickOut,
      "Distance betwwen the end of contact tip to the target reference, (Only valid for process points)");

      this.m_ToolTip.SetToolTip(
      this.m_Offset,
      "Offset between the tool z axis and the target reference, (Only valid for process points)");

      this.Location = new System.Drawing.Point(0, 0);
      this.Dock = DockStyle.Fill;

      this.ResumeLayout(true);
    }

    /// <summary>
    /// The close button was pressed
    /// </summary>
    /// <param name="sender">The object that called this method</param>
    /// <param name="e">The empty EventArgs</param>
    private void m_Close_Click(object sender, EventArgs e)
    {
      // With no subscriber the click does nothing; otherwise the handlers get this control as
      // sender.
      EventArgs tempEvent = new EventArgs();

      if (ClosePressed != null)
      {
        this.ClosePressed(this, tempEvent);
      }
    }

    /// <summary>
    /// The event handler for the timer
    /// </summary>
    /// <param name="sender">The object that called this method</param>
    /// <param name="e">The empty EventArgs</param>
    private void tiAutoUpdate_Tick(object sender, EventArgs e)
    {
      // A Windows Forms timer ticks on the UI thread, so this call can set label text directly.
      this.pvUpdateTargetInfo();
    }

    /// <summary>
    /// Clean up any resources being used
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed</param>
    protected override void Dispose(bool disposing)
    {
      // The timer and tooltip were created with this container, so disposing it releases them; the
      // labels and button go through the base class via the Controls collection.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.m_Close = new System.Windows.Forms.Button();
      this.m_PathAngle = new System.Windows.Forms.Label();
      this.m_ToolAngle = new System.Windows.Forms.Label();
      this.m_lbPathAngle = new System.Windows.Forms.Label();
      this.m_lbToolAngle = new System.Windows.Forms.Label();
      this.tiAutoUpdate = new System.Windows.Forms.Timer(this.components);
      this.m_lbStickOut = new System.Windows.Forms.Label();
      this.m_lbOffset = new System.Windows.Forms.Label();
      this.m_StickOut = new System.Windows.Forms.Label();
      this.m_Offset = new System.Windows.Forms.Label();
      this.m_lbItemToolTipText = new System.Windows.Forms.Label();
      this.m_ItemToolTipText = new System.Windows.Forms.Label();
      this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // m_Close
      // 
      this.m_Close.Location = new System.Drawing.Point(189, 244);
      this.m_Close.Name = "m_Close";
      this.m_Close.Size = new System.Drawing.Size(75, 24);
      this.m_Close.TabIndex = 0;
      this.m_Close.Text = "Close";
      this.m_Close.UseVisualStyleBackColor = true;
      this.m_Close.Click += new System.EventHandler(this.m_Close_Click);
      // 
      // m_PathAngle
      // 
      this.m_PathAngle.BackColor = System.Drawing.SystemColors.Window;
      this.m_PathAngle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.m_PathAngle.Location = new System.Drawing.Point(2, 81);
      this.m_PathAngle.Name = "m_PathAngle";
      this.m_PathAngle.Size = new System.Drawing.Size(50, 20);
      this.m_PathAngle.TabIndex = 1;
      this.m_PathAngle.Text = "0.00";
      this.m_PathAngle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_ToolAngle
      // 
      this.m_ToolAngle.BackColor = System.Drawing.SystemColors.Window;
      this.m_ToolAngle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.m_ToolAngle.Location = new System.Drawing.Point(4, 176);
      this.m_ToolAngle.Name = "m_ToolAngle";
      this.m_ToolAngle.Size = new System.Drawing.Size(50, 20);
      this.m_ToolAngle.TabIndex = 2;
      this.m_ToolAngle.Text = "0.00";
      this.m_ToolAngle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lbPathAngle
      // 
      this.m_lbPathAngle.AutoSize = true;
      this.m_lbPathAngle.Location = new System.Drawing.Point(-1, 66);
      this.m_lbPathAngle.Name = "m_lbPathAngle";
      this.m_lbPathAngle.Size = new System.Drawing.Size(59, 13);
      this.m_lbPathAngle.TabIndex = 3;
      this.m_lbPathAngle.Text = "Path Angle";
      // 
      // m_lbToolAngle
      // 
      this.m_lbToolAngle.AutoSize = true;
      this.m_lbToolAngle.Location = new System.Drawing.Point(1, 161);
      this.m_lbToolAngle.Name = "m_lbToolAngle";
      this.m_lbToolAngle.Size = new System.Drawing.Size(58, 13);
      this.m_lbToolAngle.TabIndex = 4;
      this.m_lbToolAngle.Text = "Tool Angle";
      // 
      // tiAutoUpdate
      // 
      this.tiAutoUpdate.Interval = 500;
      this.tiAutoUpdate.Tick += new System.EventHandler(this.tiAutoUpdate_Tick);
      // 
      // m_lbStickOut
      // 
      this.m_lbStickOut.AutoSize = true;
      this.m_lbStickOut.Location = new System.Drawing.Point(1, 101);
      this.m_lbStickOut.Name = "m_lbStickOut";
      this.m_lbStickOut.Size = new System.Drawing.Size(51, 13);
      this.m_lbStickOut.TabIndex = 5;
      this.m_lbStickOut.Text = "Stick-Out";
      // 
      // m_lbOffset
      // 
      this.m_lbOffset.AutoSize = true;
      this.m_lbOffset.Location = new System.Drawing.Point(5, 196);
      this.m_lbOffset.Name = "m_lbOffset";
      this.m_lbOffset.Size = new System.Drawing.Size(35, 13);
      this.m_lbOffset.TabIndex = 6;
      this.m_lbOffset.Text = "Offset";
      // 
      // m_StickOut
      // 
      this.m_StickOut.BackColor = System.Drawing.SystemColors.Window;
      this.m_StickOut.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.m_StickOut.Location = new System.Drawing.Point(2, 126);
      this.m_StickOut.Name = "m_StickOut";
      this.m_StickOut.Size = new System.Drawing.Size(50, 20);
      this.m_StickOut.TabIndex = 7;
      this.m_StickOut.Text = "0.00";
      this.m_StickOut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_Offset
      // 
      this.m_Offset.BackColor = System.Drawing.SystemColors.Window;
      this.m_Offset.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.m_Offset.Location = new System.Drawing.Point(4, 221);
      this.m_Offset.Name = "m_Offset";
      this.m_Offset.Size = new System.Drawing.Size(50, 20);
      this.m_Offset.TabIndex = 8;
      this.m_Offset.Text = "0.00";
      this.m_Offset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lbItemToolTipText
      // 
      this.m_lbItemToolTipText.AutoSize = true;
      this.m_lbItemToolTipText.Location = new System.Drawing.Point(-1, -1);
      this.m_lbItemToolTipText.Name = "m_lbItemToolTipText";
      this.m_lbItemToolTipText.Size = new System.Drawing.Size(56, 13);
      this.m_lbItemToolTipText.TabIndex = 9;
      this.m_lbItemToolTipText.Text = "Instruction";
      // 
      // m_ItemToolTipText
      // 
      this.m_ItemToolTipText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.m_ItemToolTipText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.m_ItemToolTipText.Location = new System.Drawing.Point(2, 18);
      this.m_ItemToolTipText.Name = "m_ItemToolTipText";
      this.m_ItemToolTipText.Size = new System.Drawing.Size(278, 48);
      this.m_ItemToolTipText.TabIndex = 10;
      this.m_ItemToolTipText.Text = "Line 1\r\nLine 2";
      this.m_ItemToolTipText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ItemInfo
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.AutoScroll = true;
      this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
      this.Controls.Add(this.m_ItemToolTipText);
      this.Controls.Add(this.m_lbItemToolTipText);
      this.Controls.Add(this.m_Close);
      this.Controls.Add(this.m_Offset);
      this.Controls.Add(this.m_StickOut);
      this.Controls.Add(this.m_lbOffset);
      this.Controls.Add(this.m_lbStickOut);
      this.Controls.Add(this.m_lbToolAngle);
      this.Controls.Add(this.m_lbPathAngle);
      this.Controls.Add(this.m_ToolAngle);
      this.Controls.Add(this.m_PathAngle);
      this.Name = "ItemInfo";
      this.Size = new System.Drawing.Size(292, 286);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
