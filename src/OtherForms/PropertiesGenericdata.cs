/*
 * Edits where one generic data item is synchronised, its storage class and its expression, working
 * on the PpGenericDataDescription handed in by the caller. The constructor builds the controls,
 * lays them out in code and fills them from the description. The change handlers only enable OK
 * and keep the two sync check boxes and the module combo box consistent with each other. Nothing
 * is written back until OK, which copies the control values into the description and closes with
 * DialogResult.OK; Close leaves the description untouched and returns Cancel. The _SetValues flag,
 * shared by all handlers, silences them while the code itself is setting control values.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;

using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

// Form to edit the sync module, storage class and expression of a Generic Data Item
namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms
{
  public class PropertiesGenericdata : Form
  {
    #region Private Member Variables

    /// <summary>
    /// Form title, built as data type, colon, data name; it must be set before BuildControls copies
    /// it into Text.
    /// </summary>
    private String _Header = String.Empty;
    /// <summary>
    /// Screen point the caller wants the dialog near; BuildControls shifts it up and left by a
    /// quarter of the form size before placing the form.
    /// </summary>
    private Point _StartLocation;
    /// <summary>
    /// False while code sets control values; every change handler checks it, so programmatic
    /// updates neither enable OK nor trigger the check-box cross updates.
    /// </summary>
    private bool _SetValues = false;

    /// <summary>
    /// Description being edited; m_Ok_Click writes the chosen values into it and the caller reads
    /// them back from this field.
    /// </summary>
    public PpGenericDataDescription GenericDataDescription;

    #endregion

    #region Constructor and Updater Functions

    public PropertiesGenericdata(LgTask LgTask, PpGenericDataDescription GenericDataDescription, Point StartLocation)
    {
      _SetValues = false;

      this.GenericDataDescription = GenericDataDescription;

      _Header = this.GenericDataDescription.DataType + " : " + this.GenericDataDescription.DataName;

      _StartLocation = StartLocation;

      // The order matters: controls must exist before BuildControls lays them out, and
      // BuildControls attaches the change handlers before pvUpdateControl fills the controls,
      // which is why _SetValues stays false until filling ends.
      InitializeComponent();

      BuildControls();

      pvUpdateControl(LgTask);
    }

    /// <summary>
    /// Fills the controls from the description. The module list shows the current module first,
    /// then every open module known to the task, including its used, process-data and
    /// calibration-data modules.
    /// </summary>
    private void pvUpdateControl(LgTask LgTask)
    {
      m_Ok.Enabled = false;

      m_SyncToModule.Items.Clear();

      // An empty module name is not listed; the loop below skips the current name so it appears
      // only once.
      if (GenericDataDescription.ModuleName.Length > 0)
      {
        m_SyncToModule.Items.Add(GenericDataDescription.ModuleName);
      }

      PpModuleInfoList ModuleList = MainClass.myVc.GetModuleList(LgTask.Task);

      // Make sure the used modules are there
      PpModuleInfoList ModuleInfo = LgTask.GetUsedModuleList();
      ModuleInfo.Add(LgTask.VcProcessDataModuleInfo);
      ModuleInfo.Add(LgTask.VcCalibDataModuleInfo);
      if (ModuleInfo.Count > 0)
      {
        ModuleList.AddList(ModuleInfo);
      }

      for (int i = 0; i < ModuleList.Count; i++)
      {
        if ((ModuleList[i].IsOpen == true) && (ModuleList[i].Name != GenericDataDescription.ModuleName))
        {
          m_SyncToModule.Items.Add(ModuleList[i].Name);
        }
      }


      // Program-module sync wins if both flags are set; in either sync case the combo box is
      // disabled and blanked, and only the third case shows the stored module name.
      if (GenericDataDescription.SyncToProgramModule == true)
      {
        m_SyncToProgramModule.Checked = true;
        m_SyncToProcDataModule.Checked = false;
        m_SyncToModule.Enabled = false;
        m_SyncToModule.Text = String.Empty;
      }
      else if (GenericDataDescription.SyncToProcDataModule == true)
      {
        m_SyncToProgramModule.Checked = false;
        m_SyncToProcDataModule.Checked = true;
        m_SyncToModule.Enabled = false;
        m_SyncToModule.Text = String.Empty;
      }
      else
      {
        m_SyncToProgramModule.Checked = false;
        m_SyncToProcDataModule.Checked = false;
        m_SyncToModule.Enabled = true;
        m_SyncToModule.Text = GenericDataDescription.ModuleName;
      }

      // Items are added in this fixed order because SelectedIndex is taken straight from the
      // stored RapidStorageType number: 0 Variable, 1 Persistent, 2 Constant, 3 CalibData. A
      // stored value outside -1 to 3 makes the assignment throw ArgumentOutOfRangeException.
      m_VariableType.Items.Add(RapidStorageType.Variable);
      m_VariableType.Items.Add(RapidStorageType.Persistent);
      m_VariableType.Items.Add(RapidStorageType.Constant);
      m_VariableType.Items.Add(RapidStorageType.CalibData);
      m_VariableType.SelectedIndex = GenericDataDescription.RapidStorageType;

      m_Expression.Text = GenericDataDescription.Expression;

      // From here on, edits by the user count as changes.
      _SetValues = true;
    }


    #endregion

    #region Build controls for the form

    /// <summary>
    /// Lays controls out top to bottom in code, overriding the designer positions: Top advances by
    /// each control's height plus 4, or plus 2 after a label so the label sits close to its field.
    /// </summary>
    private void BuildControls()
    {
      this.SuspendLayout();

      // Make sure there are no extraneous tooltips
      m_ToolTip.RemoveAll();

      // Set the form title
      Text = _Header;

      InterfaceHelper.FormSettings(this);

      // Initial size of the form
      ClientSize = new Size(1000, 1000);

      int LeftEdge = 4;
      int Top = 4;

      m_SyncToProgramModule.Location = new Point(LeftEdge, Top);
      Top += m_SyncToProgramModule.Height + 4;
      m_SyncToProgramModule.Text = "Sync to Program Module";
      m_ToolTip.SetToolTip(m_SyncToProgramModule, "The data will be syncronized to the same module as the data is associated with");

      m_SyncToProcDataModule.Location = new Point(LeftEdge, Top);
      Top += m_SyncToProcDataModule.Height + 4;
      m_SyncToProcDataModule.Text = "Sync to Process Data Module";
      m_ToolTip.SetToolTip(m_SyncToProcDataModule, "The data will be syncronized to the process data module");

      // m_lbSyncToModule label
      m_lbSyncToModule.Location = new Point(LeftEdge, Top);
      Top += m_lbSyncToModule.Height + 2;
      m_lbSyncToModule.Text = "Sync to Module";

      m_SyncToModule.Location = new Point(LeftEdge, Top);
      m_SyncToModule.Width = 200;
      Top += m_SyncToModule.Height + 4;
      m_ToolTip.SetToolTip(m_SyncToModule, "The data will be syncronized to the selected module");

      // m_lbVariableType
      m_lbVariableType.Location = new Point(LeftEdge, Top);
      Top += m_lbVariableType.Height + 2;
      m_lbVariableType.Text = "Storage Class";

      m_VariableType.Location = new Point(LeftEdge, Top);
      m_VariableType.Width = 200;
      Top += m_VariableType.Height + 4;
      m_ToolTip.SetToolTip(m_VariableType, "The data will be syncronized as selected type");

      m_lbExpression.Location = new Point(LeftEdge, Top);
      Top += m_lbExpression.Height + 2;
      m_lbExpression.Text = "Expression";

      m_Expression.Location = new Point(LeftEdge, Top);
      // Spans the temporary 1000-pixel client width minus both margins, 1000 - 2 * 4 = 992; its
      // right anchor makes it follow later width changes.
      m_Expression.Width = ClientSize.Width -2 * LeftEdge;
      m_ToolTip.SetToolTip(m_Expression, "Edit with care, data will only be validated in the VC");

      Top += m_Expression.Height + 4;

      // Set control locations.
      InterfaceHelper.DefineButton(m_Close, (int)InterfaceHelper.eButtonType.Close);
      InterfaceHelper.DefineButton(m_Ok, (int)InterfaceHelper.eButtonType.OK);

      // Buttons sit right-aligned on the next row, Close 12 pixels from the right edge and OK 4
      // pixels left of Close.
      m_Close.Location = new Point(ClientSize.Width - m_Close.Width - 12, Top);
      m_Ok.Location = new Point(m_Close.Left - m_Ok.Width - 4, m_Close.Top);

      // Set the height of the form
      ClientSize = new Size(ClientSize.Width, m_Close.Top + m_Close.Height + InterfaceHelper.BottomBorder);

      // Minimum and maximum both use the current height, so only the width can be resized, between
      // the combo width plus 20 (220) and 1600 pixels.
      MinimumSize = new System.Drawing.Size(m_VariableType.Width + 20, Height);
      MaximumSize = new System.Drawing.Size(1600, Height);

      // set form location
      Location = PpHelper.AdjustedFormStartLocation(_StartLocation.X - this.Width / 4, _StartLocation.Y - this.Height / 4, this.Width, this.Height);
      
      m_SyncToProgramModule.CheckedChanged += new EventHandler(m_SyncToProgramModule_CheckedChanged);
      m_SyncToProcDataModule.CheckedChanged += new EventHandler(m_SyncToProcDataModule_CheckedChanged);
      m_VariableType.SelectedIndexChanged += new EventHandler(m_VariableType_SelectedIndexChanged);
      m_SyncToModule.TextChanged +=new EventHandler(m_SyncToModule_TextChanged);
      m_Expression.TextChanged += new EventHandler(m_Expression_TextChanged);

      ResumeLayout(true);
    }
    
    /// <summary>
    /// This handler and the two below only enable OK, and only for changes made by the user.
    /// </summary>
    void m_Expression_TextChanged(object sender, EventArgs e)
    {
      if (_SetValues == true)
      {
        m_Ok.Enabled = true;
      }
    }

    void m_SyncToModule_TextChanged(object sender, EventArgs e)
    {
      if (_SetValues == true)
      {
        m_Ok.Enabled = true;
      }
    }

    void m_VariableType_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (_SetValues == true)
      {
        m_Ok.Enabled = true;
      }
    }

    /// <summary>
    /// Keeps the sync choices exclusive. _SetValues is cleared first because unchecking the other
    /// box fires its handler; without the guard that handler would take its else branch and refill
    /// and re-enable the combo box, undoing this one. Unchecking this box returns the combo box to
    /// the stored module name.
    /// </summary>
    void m_SyncToProcDataModule_CheckedChanged(object sender, EventArgs e)
    {
      if (_SetValues == true)
      {
        _SetValues = false;

        m_Ok.Enabled = true;

        if(m_SyncToProcDataModule.Checked == true)
        {
          m_SyncToProgramModule.Checked = false;
          m_SyncToModule.Enabled = false;
          m_SyncToModule.Text = String.Empty;
        }
        else
        {
          m_SyncToModule.Enabled = true;
          m_SyncToModule.Text = GenericDataDescription.ModuleName;
        }

        _SetValues = true;
      }
    }

    /// <summary>
    /// Same logic as the process-data handler with the roles of the two check boxes swapped.
    /// </summary>
    void m_SyncToProgramModule_CheckedChanged(object sender, EventArgs e)
    {
      if (_SetValues == true)
      {
        _SetValues = false;

        m_Ok.Enabled = true;

        if (m_SyncToProgramModule.Checked == true)
        {
          m_SyncToProcDataModule.Checked = false;
          m_SyncToModule.Enabled = false;
          m_SyncToModule.Text = String.Empty;
        }
        else
        {
          m_SyncToModule.Enabled = true;
          m_SyncToModule.Text = GenericDataDescription.ModuleName;
        }

        _SetValues = true;
      }
    }

    #endregion

    #region eventhandlers

    /// <summary>
    /// Leaves the description exactly as it was passed in.
    /// </summary>
    private void m_Close_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// The module name changes only when neither sync box is checked; an empty combo text then
    /// falls back to the name Module1, and with either box checked the stored name is kept.
    /// </summary>
    private void m_Ok_Click(object sender, EventArgs e)
    {
      if (m_SyncToProgramModule.Checked == true)
      {
        GenericDataDescription.SyncToProgramModule = true;
        GenericDataDescription.SyncToProcDataModule = false;
      }
      else if (m_SyncToProcDataModule.Checked == true)
      {
        GenericDataDescription.SyncToProgramModule = false;
        GenericDataDescription.SyncToProcDataModule = true;
      }
      else
      {
        GenericDataDescription.SyncToProgramModule = false;
        GenericDataDescription.SyncToProcDataModule = false;

        if (m_SyncToModule.Text.Length > 0)
        {
          GenericDataDescription.ModuleName = m_SyncToModule.Text;          
        }
        else
        {
          GenericDataDescription.ModuleName = "Module1";
        }

      }

      // The index maps back to the storage-type number through the item order set in
      // pvUpdateControl.
      GenericDataDescription.RapidStorageType = m_VariableType.SelectedIndex;
      GenericDataDescription.Expression = m_Expression.Text;      

      DialogResult = DialogResult.OK;
      Close();
    }

    #endregion

    #region Destructor for the form

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Designed generated properties

    // ****** Everything after this point are generated by the GUI designer

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button m_Close;
    private System.Windows.Forms.ToolTip m_ToolTip;
    private System.Windows.Forms.Button m_Ok;
    private System.Windows.Forms.CheckBox m_SyncToProcDataModule;
    private System.Windows.Forms.CheckBox m_SyncToProgramModule;
    /// <summary>
    /// The module box keeps the default DropDown style, so a name not in the list can be typed; the
    /// storage class box is a DropDownList and allows only the listed values.
    /// </summary>
    private System.Windows.Forms.ComboBox m_SyncToModule;
    private System.Windows.Forms.Label m_lbSyncToModule;
    private System.Windows.Forms.Label m_lbVariableType;
    private System.Windows.Forms.ComboBox m_VariableType;
    private System.Windows.Forms.Label m_lbExpression;
    private System.Windows.Forms.TextBox m_Expression;

    /// <summary>
    /// Positions, sizes and some texts set here, such as the Variable Type label and the Process
    /// Data title, are replaced by BuildControls, which runs right after this method.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.m_Close = new System.Windows.Forms.Button();
      this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.m_Ok = new System.Windows.Forms.Button();
      this.m_SyncToProcDataModule = new System.Windows.Forms.CheckBox();
      this.m_SyncToProgramModule = new System.Windows.Forms.CheckBox();
      this.m_SyncToModule = new System.Windows.Forms.ComboBox();
      this.m_lbSyncToModule = new System.Windows.Forms.Label();
      this.m_lbVariableType = new System.Windows.Forms.Label();
      this.m_VariableType = new System.Windows.Forms.ComboBox();
      this.m_lbExpression = new System.Windows.Forms.Label();
      this.m_Expression = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // m_Close
      // 
      this.m_Close.Location = new System.Drawing.Point(249, 210);
      this.m_Close.Name = "m_Close";
      this.m_Close.Size = new System.Drawing.Size(75, 24);
      this.m_Close.TabIndex = 0;
      this.m_Close.Text = "Close";
      this.m_Close.UseVisualStyleBackColor = true;
      this.m_Close.Click += new System.EventHandler(this.m_Close_Click);
      // 
      // m_Ok
      // 
      this.m_Ok.Location = new System.Drawing.Point(168, 210);
      this.m_Ok.Name = "m_Ok";
      this.m_Ok.Size = new System.Drawing.Size(75, 24);
      this.m_Ok.TabIndex = 1;
      this.m_Ok.Text = "OK";
      this.m_Ok.UseVisualStyleBackColor = true;
      this.m_Ok.Click += new System.EventHandler(this.m_Ok_Click);
      // 
      // m_SyncToProcDataModule
      // 
      this.m_SyncToProcDataModule.AutoSize = true;
      this.m_SyncToProcDataModule.Location = new System.Drawing.Point(12, 38);
      this.m_SyncToProcDataModule.Name = "m_SyncToProcDataModule";
      this.m_SyncToProcDataModule.Size = new System.Drawing.Size(167, 17);
      this.m_SyncToProcDataModule.TabIndex = 2;
      this.m_SyncToProcDataModule.Text = "Sync to Process Data Module";
      this.m_SyncToProcDataModule.UseVisualStyleBackColor = true;
      // 
      // m_SyncToProgramModule
      // 
      this.m_SyncToProgramModule.AutoSize = true;
      this.m_SyncToProgramModule.Location = new System.Drawing.Point(12, 12);
      this.m_SyncToProgramModule.Name = "m_SyncToProgramModule";
      this.m_SyncToProgramModule.Size = new System.Drawing.Size(142, 17);
      this.m_SyncToProgramModule.TabIndex = 3;
      this.m_SyncToProgramModule.Text = "Sync to Program Module";
      this.m_SyncToProgramModule.UseVisualStyleBackColor = true;
      // 
      // m_SyncToModule
      // 
      this.m_SyncToModule.FormattingEnabled = true;
      this.m_SyncToModule.Location = new System.Drawing.Point(7, 85);
      this.m_SyncToModule.Name = "m_SyncToModule";
      this.m_SyncToModule.Size = new System.Drawing.Size(184, 21);
      this.m_SyncToModule.TabIndex = 4;
      // 
      // m_lbSyncToModule
      // 
      this.m_lbSyncToModule.AutoSize = true;
      this.m_lbSyncToModule.Location = new System.Drawing.Point(9, 69);
      this.m_lbSyncToModule.Name = "m_lbSyncToModule";
      this.m_lbSyncToModule.Size = new System.Drawing.Size(81, 13);
      this.m_lbSyncToModule.TabIndex = 5;
      this.m_lbSyncToModule.Text = "Sync to Module";
      // 
      // m_lbVariableType
      // 
      this.m_lbVariableType.AutoSize = true;
      this.m_lbVariableType.Location = new System.Drawing.Point(9, 118);
      this.m_lbVariableType.Name = "m_lbVariableType";
      this.m_lbVariableType.Size = new System.Drawing.Size(72, 13);
      this.m_lbVariableType.TabIndex = 6;
      this.m_lbVariableType.Text = "Variable Type";
      // 
      // m_VariableType
      // 
      this.m_VariableType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_VariableType.FormattingEnabled = true;
      this.m_VariableType.Location = new System.Drawing.Point(7, 134);
      this.m_VariableType.Name = "m_VariableType";
      this.m_VariableType.Size = new System.Drawing.Size(189, 21);
      this.m_VariableType.TabIndex = 7;
      // 
      // m_lbExpression
      // 
      this.m_lbExpression.AutoSize = true;
      this.m_lbExpression.Location = new System.Drawing.Point(9, 168);
      this.m_lbExpression.Name = "m_lbExpression";
      this.m_lbExpression.Size = new System.Drawing.Size(58, 13);
      this.m_lbExpression.TabIndex = 8;
      this.m_lbExpression.Text = "Expression";
      // 
      // m_Expression
      // 
      this.m_Expression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Expression.Location = new System.Drawing.Point(7, 184);
      this.m_Expression.Name = "m_Expression";
      this.m_Expression.Size = new System.Drawing.Size(326, 20);
      this.m_Expression.TabIndex = 9;
      // 
      // PropertiesGenericdata
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.ClientSize = new System.Drawing.Size(334, 245);
      this.ControlBox = false;
      this.Controls.Add(this.m_Expression);
      this.Controls.Add(this.m_lbExpression);
      this.Controls.Add(this.m_VariableType);
      this.Controls.Add(this.m_lbVariableType);
      this.Controls.Add(this.m_lbSyncToModule);
      this.Controls.Add(this.m_SyncToModule);
      this.Controls.Add(this.m_SyncToProgramModule);
      this.Controls.Add(this.m_SyncToProcDataModule);
      this.Controls.Add(this.m_Ok);
      this.Controls.Add(this.m_Close);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PropertiesGenericdata";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Process Data";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
