/*
 * A docked panel that hosts a ucModifyRcsRot editor above Apply and Cancel buttons and reports the
 * button clicks to the host through the ApplyPressed and CancelPressed events. The host calls
 * UpdateControl to load an item view, which leaves Apply disabled until the editor raises
 * ValueChanged. BuildControls runs after InitializeComponent because it creates the editor, then
 * moves, resizes and re-anchors the buttons the designer code made.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;

namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
  public class FormModifyRcsRot : System.Windows.Forms.UserControl
  {
    public event FormModifyRcsRotEventHandler CancelPressed;
    public event FormModifyRcsRotEventHandler ApplyPressed;
    public delegate void FormModifyRcsRotEventHandler(object r, EventArgs e);

    private string _Header;
    public bool FormVisible;
    public DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls.ucModifyRcsRot Ctrl;
    private Point _StartLocation;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button m_Apply;
    private System.Windows.Forms.Button m_Cancel;
    #region Constructors
    /// <summary>
    /// The header is stored before BuildControls runs because BuildControls copies it into Text,
    /// and InitializeComponent must come first because BuildControls positions m_Apply and
    /// m_Cancel.
    /// </summary>
    public FormModifyRcsRot(string Header, Point StartLocation)
    {
      _Header = Header;
      _StartLocation = StartLocation;
      InitializeComponent();
      BuildControls();
    }
    #endregion Constructors

    #region Public Methods
    /// <summary>
    /// Apply is disabled after the view is loaded, so a ValueChanged raised during loading does not
    /// leave it enabled, and the tool window caption takes the stored header.
    /// </summary>
    public void UpdateControl(DRAVEVIO.Robotics.RSPP.Machining.ppUserControls.ItemListView View, 
                              DRAVEVIO.Robotics.RobotStudio.Environment.ToolWindow tw)
    {
      Ctrl.UpdateControl(View);
      m_Apply.Enabled = false;
      tw.Caption = _Header;
    }
    #endregion


    #region Private Methods
    private void BuildControls()
    {
      SuspendLayout();
      this.Text = _Header;
      int left = 4;
      int top = 4;
      //
      //    Ctrl
      //
      Ctrl = new DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls.ucModifyRcsRot();
      Ctrl.ValueChanged += new DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls.ucModifyRcsRot.ucModifyRcsRotEventHandler(Ctrl_ValueChanged);
      Controls.Add(Ctrl);
      Ctrl.Location = new Point(left, top);
      // The editor keeps the same margin on both sides: with a client width of 284 and Left of 4
      // it becomes 276 wide.
      Ctrl.Width = ClientSize.Width - Ctrl.Left*2;
      Ctrl.TabIndex = 1;

      //
      //    Buttons
      //
      InterfaceHelper.DefineButton(m_Cancel, 1);
      InterfaceHelper.DefineButton(m_Apply, 0);

      //
      //    Layout after moving the buttons
      //
      m_Cancel.Location = new Point(this.ClientSize.Width - m_Cancel.Width - 12, 
                                    Ctrl.Top + Ctrl.Height + 4);
      // Apply sits on Cancel's row, 4 pixels to its left.
      m_Apply.Location = new Point(m_Cancel.Left - m_Apply.Width - 4, m_Cancel.Top);

      // The height is set so the panel ends BottomBorder pixels below the buttons.
      this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, 
                                                m_Cancel.Top + m_Cancel.Height + InterfaceHelper.BottomBorder);
      
      // These anchors replace the designer's Top|Right, so when the docked panel resizes the
      // editor stretches and the buttons stay in the bottom-right corner.
      Ctrl.Anchor   = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      m_Cancel.Anchor  = AnchorStyles.Bottom | AnchorStyles.Right;
      m_Apply.Anchor= AnchorStyles.Bottom | AnchorStyles.Right;

      this.Location = new Point(0, 0);
      this.Dock = DockStyle.Fill;
      ResumeLayout(true);
    }

    /// <summary>
    /// Any edit in the hosted editor enables Apply.
    /// </summary>
    private void Ctrl_ValueChanged(object r, EventArgs e)
    {
      m_Apply.Enabled = true;
    }
    private void m_Apply_Click(object sender, EventArgs e)
    {
      // Both events pass this panel as sender, not the clicked button.
      EventArgs ee = new EventArgs();
      if (ApplyPressed != null) { ApplyPressed(this, ee); }
    }

    private void m_Cancel_Click(object sender, EventArgs e)
    {
      EventArgs ee = new EventArgs();
      if (CancelPressed != null) { this.CancelPressed(this, ee); }
    }
    #endregion Private Methods

    #region Designer
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.m_Apply = new System.Windows.Forms.Button();
      this.m_Cancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // m_Apply
      // 
      this.m_Apply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.m_Apply.Location = new System.Drawing.Point(123, 233);
      this.m_Apply.Name = "m_Apply";
      this.m_Apply.Size = new System.Drawing.Size(75, 24);
      this.m_Apply.TabIndex = 2;
      this.m_Apply.Text = "Apply";
      this.m_Apply.UseVisualStyleBackColor = true;
      this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
      // 
      // m_Cancel
      // 
      this.m_Cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.m_Cancel.Location = new System.Drawing.Point(204, 233);
      this.m_Cancel.Name = "m_Cancel";
      this.m_Cancel.Size = new System.Drawing.Size(75, 24);
      this.m_Cancel.TabIndex = 3;
      this.m_Cancel.Text = "Cancel";
      this.m_Cancel.UseVisualStyleBackColor = true;
      this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
      // 
      // FormModifyRcsRot
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.Controls.Add(this.m_Cancel);
      this.Controls.Add(this.m_Apply);
      this.Name = "FormModifyRcsRot";
      this.Size = new System.Drawing.Size(284, 266);
      this.ResumeLayout(false);
    }
    #endregion Designer
  }
}
