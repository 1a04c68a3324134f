/*
 * Dialog that shows and applies the machining process properties of the task named by a browser
 * tree node. The constructor reads a NodeTemplateApplicationProperty from the node's Tag, resolves
 * its RsTask through LgTask, and then runs the designer setup followed by BuildControls.
 * BuildControls creates the ucMachiningProcessProperties control, sizes the form around it, places
 * Apply and Close beneath it and fills it through UpdateControl. The user control raises
 * EnableApply and DisableApply to switch the Apply button on and off. Apply hands the edits to the
 * control's ApplyChanges, and Close closes the form.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewForms
{
  public class FormProcessProperties : System.Windows.Forms.Form
  {
    #region Data Members
    private string _Header;
    private System.ComponentModel.IContainer components = null;
    public bool FormVisible = false;
    public TreeViewUserControls.ucMachiningProcessProperties MachiningCtrl;
    private RsTask _Task;
    private NodeTemplateApplicationProperty _np;
    private System.Windows.Forms.Button m_Apply;
    private System.Windows.Forms.Button m_Close;
    #endregion // Data Members

    public FormProcessProperties(string Header, TreeNode tn) : base()
    {
      _Header = Header;
      // The node's Tag must be a NodeTemplateApplicationProperty; with any other Tag, _np is null
      // and the next line cannot read its indices.
      this._np = tn.Tag as NodeTemplateApplicationProperty;
      ObjectLogic.LgTask lgtask = new ObjectLogic.LgTask(_np.ControllerIndex, _np.TaskIndex);
      this._Task = lgtask.Task;
      // InitializeComponent has to run before BuildControls, because BuildControls positions and
      // sizes m_Apply and m_Close, which InitializeComponent creates.
      InitializeComponent();
      BuildControls();
    }

    /// <summary>
    /// Call by FormProcessProperties() and by Update Robot items of the tree views
    /// </summary>
    /// <param name="Task"></param>
    public void UpdateControl(RsTask Task) {
      // Replaces the header that BuildControls put in the caption; the same localized title is
      // passed to the user control below.
      this.Text = ResManager.GetString("PP_APPNAME");
      // Every refresh starts with Apply disabled until the control raises EnableApply.
      m_Apply.Enabled = false;
      // Only the Machining, Machining_SpdChg and GeneralProcess types fill the control; for any
      // other type it keeps its earlier contents.
      if (_np.ApplicationProperty.RobotProcessType == DRAVEVIO.Robotics.RSPP.Machining.CAPI.PpRobotProcess.RobotProcessType.Machining || _np.ApplicationProperty.RobotProcessType == DRAVEVIO.Robotics.RSPP.Machining.CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg ||
        _np.ApplicationProperty.RobotProcessType == DRAVEVIO.Robotics.RSPP.Machining.CAPI.PpRobotProcess.RobotProcessType.GeneralProcess) {
        MachiningCtrl.UpdateControl(Task, _np, this.Text);
      }
    }

    /// <summary>
    /// Build Controls with handlers
    /// </summary>
    private void BuildControls() {
      this.SuspendLayout();
      this.Text = _Header;
      int left = 4;
      int top = 4;
      MachiningCtrl = new TreeViewUserControls.ucMachiningProcessProperties();
      this.Controls.Add(MachiningCtrl);
      this.MachiningCtrl.Location = new System.Drawing.Point(left, top);
      this.MachiningCtrl.TabIndex = 1;

      InterfaceHelper.DefineButton(this.m_Close, 1);
      InterfaceHelper.DefineButton(this.m_Apply, 0);

      // The form is the control's width plus a margin of left on each side; for example, a 400 px
      // control gives a 408 px form.
      this.Width = 2*left+MachiningCtrl.Width;
      // Close sits 12 px in from the client area's right edge and 2 px below the bottom of the
      // control.
      this.m_Close.Location = new System.Drawing.Point(this.ClientSize.Width-this.m_Close.Width-12, this.MachiningCtrl.Height+2);
      // Apply is placed 4 px to the left of Close, on the same row.
      this.m_Apply.Location = new System.Drawing.Point(this.m_Close.Left-this.m_Apply.Width-4,this.m_Close.Top);
      // Height is the outer size of the form, so the 35 extra pixels cover the caption bar and
      // border as well as the bottom margin.
      this.Height = this.m_Close.Top + this.m_Close.Height + 35;

      this.MachiningCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.MachiningCtrl.EnableApply += new TreeViewUserControls.ucMachiningProcessProperties.MachiningProcessPropertiesEventHandler(this.MachiningCtrl_EnableApply);
      this.MachiningCtrl.DisableApply += new TreeViewUserControls.ucMachiningProcessProperties.MachiningProcessPropertiesEventHandler(this.MachiningCtrl_DisableApply);
      this.m_Close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.m_Apply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

      // Refits the control to the client width, which is smaller than Width; for example, a client
      // width of 402 gives a control 394 px wide.
      this.MachiningCtrl.Width =this.ClientSize.Width - this.MachiningCtrl.Left*2;
      // Runs while layout is suspended; ResumeLayout(true) then lays out all controls in one pass.
      UpdateControl(this._Task);
      this.ResumeLayout(true);
    }

    #region Events to enable the Apply Button
    private void MachiningCtrl_EnableApply(Object r, EventArgs e)
    {
      this.m_Apply.Enabled = true;
    }

    private void MachiningCtrl_DisableApply(Object r, EventArgs e)
    {
      this.m_Apply.Enabled = false;
    }
    #endregion // Events to enable the Apply Button

    #region WindowControlsEvents
    private void m_Apply_Click(object sender, System.EventArgs e)
    {
      // Apply stays enabled after this call until the control raises DisableApply.
      this.MachiningCtrl.ApplyChanges();
    }

    private void m_Close_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }
    #endregion // WindowControlsEvents

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Buttons and MachiningCtrl are in Controls, so base Form disposal releases them; only the
      // designer container is released here.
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
      this.m_Apply = new System.Windows.Forms.Button();
      this.m_Close = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // m_Apply
      // 
      this.m_Apply.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.m_Apply.Enabled = false;
      this.m_Apply.Location = new System.Drawing.Point(119, 233);
      this.m_Apply.Name = "m_Apply";
      this.m_Apply.Size = new System.Drawing.Size(75, 24);
      this.m_Apply.TabIndex = 2;
      this.m_Apply.Text = "Apply";
      this.m_Apply.UseVisualStyleBackColor = true;
      this.m_Apply.Click+= new EventHandler(this.m_Apply_Click);
      // 
      // m_Close
      // 
      this.m_Close.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.m_Close.Location = new System.Drawing.Point(200, 233);
      this.m_Close.Name = "m_Close";
      this.m_Close.Size = new System.Drawing.Size(75, 24);
      this.m_Close.TabIndex = 3;
      this.m_Close.Text = "Close";
      this.m_Close.UseVisualStyleBackColor = true;
      this.m_Close.Click+= new EventHandler(this.m_Close_Click);
      // 
      // FormProcessProperties
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(284, 266);
      this.Controls.Add(this.m_Close);
      this.Controls.Add(this.m_Apply);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormProcessProperties";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Process Properties";
      this.ResumeLayout(false);
    }
    #endregion // Windows Form Designer generated code
  }  // end FormProcessProperties
}
