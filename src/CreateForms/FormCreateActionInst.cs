/*
 * Shows a panel where the user picks an action instruction template for one robot task and edits
 * its arguments, then builds the finished instruction on demand. UpdateControl loads the sorted
 * templates of the task chosen in the path view and fills a panel with one label and one value
 * control per argument. Control events write user edits back into InstructionArgumentDatas and
 * enable Apply once every required argument has a value. Apply raises ApplyPressed, and the host
 * then reads Instruction, which creates a new instruction from the selected template and applies
 * only the modified arguments. The _SetValues flag is cleared whenever code changes controls
 * itself, so the event handlers skip those changes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using Rs = DRAVEVIO.Robotics.RobotStudio.Stations;
using Env = DRAVEVIO.Robotics.RobotStudio.Environment;
using RSApp = DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.GenericData;

namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms
{
  public partial class FormCreateActionInst : DRAVEVIO.Robotics.RSPP.Machining.EditForms.DoubleBufferUserControl
  {
    private enum e_FormImages
    {
      NotNailed,
      Nailed,
      NotSelected,
      Selected,
    }

    /// <summary>
    /// Controller and task positions in the active station, taken from the path view; each method
    /// that needs the task looks it up again through these indices.
    /// </summary>
    private int _ControllerIndex;
    private int _TaskIndex;

    private string _Header;
    /// <summary>
    /// Is true only while the panel is idle and waiting for user input. Code that changes
    /// selections or text clears it first, so the handlers ignore the events those changes raise.
    /// </summary>
    private bool _SetValues = false;
    /// <summary>
    /// Keeps its previous value when the active path procedure reports an empty module name.
    /// </summary>
    private string _ModuleName = "module1";
    public bool FormVisible = false;
    private System.Windows.Forms.ToolTip m_ToolTip;
    /// <summary>
    /// Remembers the last template the user chose, so the next UpdateControl call can select the
    /// same template again if the list is still long enough.
    /// </summary>
    private int _SelectedIndex;
    /// <summary>
    /// Height of one argument row in pixels, and also the width kept free for the panel's vertical
    /// scroll bar in LayoutArgControls.
    /// </summary>
    private int _ControlHeight = 20;

    /// <summary>
    /// Runs parallel to the argument panel: entry i belongs to label Controls[i] and value control
    /// Controls[i + Length].
    /// </summary>
    public PpInstructionArgumentData[] InstructionArgumentDatas;

    private Point _StartLocation;

    private CreateActionInstCreateGenDataEvent _CreateGenData;

    /// <summary>
    /// Raised twice around creating new data from a value list: once before the data is created and
    /// once after, with Action set to 1.
    /// </summary>
    public event CreateActionInstCreateGenDataEvent CreateGenData
    {
      add { _CreateGenData += value; }
      remove { _CreateGenData -= value; }
    }

    private FormCreateActionInstEventHandler _HideForm;

    public event FormCreateActionInstEventHandler HideForm
    {
      add { _HideForm += value; }
      remove { _HideForm -= value; }
    }

    private FormCreateActionInstEventHandler _ApplyPressed;

    public event FormCreateActionInstEventHandler ApplyPressed
    {
      add { _ApplyPressed += value; }
      remove { _ApplyPressed -= value; }
    }


    /// <summary>
    /// Lays out the controls immediately, but the panel stays empty until the host calls
    /// UpdateControl.
    /// </summary>
    public FormCreateActionInst(string Header, Point StartLocation)
    {
      InitializeComponent();
      _Header = Header;
      _StartLocation = StartLocation;
      BuildControls();
    }

    /// <summary>
    /// Replaces the designer positions at run time: the template combo is placed first, its label
    /// sits just above it, and the argument panel and buttons follow downward with 4-pixel gaps.
    /// The control's height is then cut to end just below the buttons.
    /// </summary>
    private void BuildControls()
    {
      int X;
      int MaxX;
      int Y;
      Size S;

      m_ToolTip = new System.Windows.Forms.ToolTip(components);
      _SetValues = false;
      SuspendLayout();

      X = 8;
      S = ClientSize;
      MaxX = S.Width - X;

      Y = 20;

      m_Instruction.Location = new System.Drawing.Point(X, Y);
      m_lbInstruction.Location = new System.Drawing.Point(X, m_Instruction.Top - m_lbInstruction.Height);
      m_Instruction.Width = MaxX - X;
      Y = m_Instruction.Bounds.Bottom + 4;

      m_lbInstArgs.Location = new Point(X, Y);
      Y = m_lbInstArgs.Bounds.Bottom;
      m_InstArgs.Location = new Point(X, Y);
      m_InstArgs.Size = new Size(m_Instruction.Width, 150);

      InterfaceHelper.DefineButton(m_Cancel, 1);
      InterfaceHelper.DefineButton(m_Apply, 12);

      m_Cancel.Location = new Point(ClientSize.Width - m_Cancel.Width - 12, m_InstArgs.Bounds.Bottom + 4);
      m_Apply.Location = new Point(m_Cancel.Left - m_Apply.Width - 4, m_Cancel.Top);
      ClientSize = new Size(ClientSize.Width, m_Cancel.Bottom + InterfaceHelper.BottomBorder);

      // The argument panel is anchored on all sides, so it absorbs any resize, and the buttons
      // stay pinned to the bottom-right. The Layout handler re-lays out the argument rows after
      // each resize.
      m_InstArgs.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
          | AnchorStyles.Left)
          | AnchorStyles.Right)));
      m_Cancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      m_Apply.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));

      m_InstArgs.Layout += new LayoutEventHandler(this.m_InstArgs_Layout);
      this.Location = new Point(0, 0);
      this.Dock = DockStyle.Fill;
      ResumeLayout();
    }

    /// <summary>
    /// Rebuilds the whole panel for the path view's active item and task. Setting
    /// m_Instruction.SelectedIndex below raises SelectedIndexChanged, but _SetValues is still
    /// false, so the handler does nothing and this method builds the argument rows itself.
    /// </summary>
    public void UpdateControl(ItemListView View, Env.ToolWindow tw )
    {
      LgTask LgTask;
      int Index;

      _SetValues = false;
      DisposeArgControls(m_InstArgs.Controls);
      m_InstArgs.Controls.Clear();
      m_Apply.Enabled = false;
      Text = _Header + " " + InterfaceHelper.TextAfter+": " + View.ActivePathItem.ItemName;
      _ControllerIndex = View.ControllerIndex;
      _TaskIndex = View.TaskIndex;
      if (View.ActivePathItem.PathProcedure.ModuleName.Length > 0)
      {
        _ModuleName = View.ActivePathItem.PathProcedure.ModuleName;
      }
      // Assumes the active project is a station that holds the controller and task at the stored
      // indices.
      Rs.Station Station = RSApp.Project.ActiveProject as Rs.Station;
      Rs.RsIrc5Controller controller = Station.Irc5Controllers[_ControllerIndex];
      Rs.RsTask task = controller.Tasks[_TaskIndex];
      LgTask = new LgTask(task);
      PpActionInstructionTemplates ActInstrTemplates = LgTask.ActionInstructionTemplates;
      ActInstrTemplates.Sort();
      m_Instruction.Items.Clear();
      for (Index = 0; Index < ActInstrTemplates.Count; Index++)
      {
        m_Instruction.Items.Add(ActInstrTemplates[Index]);
      }

      // add an instruction, select it and add the default
      // arguments to it.
      if (m_Instruction.Items.Count > 0)
      {
        // Example: if the user last picked the template at index 3 and the new task has only 2
        // templates, the first template is selected instead.
        if (_SelectedIndex < m_Instruction.Items.Count)
        {
          m_Instruction.SelectedIndex = _SelectedIndex;
        }
        else
        {
          m_Instruction.SelectedIndex = 0;
        }

        InstructionArgumentDatas = LgTask.GetPpActionInstructionArgumentDatas(m_Instruction.SelectedItem as PpActionInstructionTemplate);
        // With no argument data the method stops here, leaving Apply disabled, the panel empty and
        // the tool window caption unchanged.
        if (InstructionArgumentDatas == null)
        {
          _SetValues = true;
          return;
        }

        FillInstArgumentPanel(m_InstArgs);
        LayoutArgControls();
        // _SetValues is set only after the rows are built and laid out, so later user edits start
        // being handled from this point on.
        m_Apply.Enabled = InstructionArgumentsComplete();
        _SetValues = true;
      }
      tw.Caption = Text;
    }

    private static void DisposeArgControls(Control.ControlCollection Controls)
    {
      for (int Index = Controls.Count - 1; Index >= 0; Index--)
      {
        Controls[Index].Dispose();
      }
    }

    public void ResetControl()
    {
    }

    /// <summary>
    /// Each read creates a new instruction from the selected template in the live task and returns
    /// null if that fails. Only arguments marked Modified are written, so unchanged arguments keep
    /// the template defaults. Read this after Apply, which copies the control values into
    /// InstructionArgumentDatas first.
    /// </summary>
    public Rs.RsActionInstruction Instruction
    {
      get
      {
        Rs.Station Station = RSApp.Project.ActiveProject as Rs.Station;
        Rs.RsIrc5Controller controller = Station.Irc5Controllers[_ControllerIndex];
        Rs.RsTask task = controller.Tasks[_TaskIndex];
        LgTask LgTask = new LgTask(task);

        Rs.RsActionInstruction CreatedActInstr = LgTask.CreateActionInstruction(m_Instruction.SelectedItem as PpActionInstructionTemplate);
        if (CreatedActInstr == null)
        {
          return null;
        }
        LgInstruction Instruction = new LgInstruction(CreatedActInstr);
        for (int Cnt = 0; Cnt < InstructionArgumentDatas.Length; Cnt++)
        {
          PpInstructionArgumentData InstArgData = InstructionArgumentDatas[Cnt];
          if (InstArgData.Modified)
          {
            Instruction.ModifyArgument(InstArgData);
          }
        }
        return Instruction.Instruction as Rs.RsActionInstruction;
      }
    }

    /// <summary>
    /// Asks the host to hide the panel through HideForm; nothing is written back to the argument
    /// data.
    /// </summary>
    private void m_Cancel_Click(object sender, System.EventArgs e)
    {
      this.ResetControl();
      EventArgs EventArgs = new EventArgs();
      if (this._HideForm != null)
      {
        this._HideForm(this, EventArgs);
      }
    }

    /// <summary>
    /// Copies the current control values into InstructionArgumentDatas before raising ApplyPressed,
    /// so a subscriber reading Instruction sees what is on screen.
    /// </summary>
    private void m_Apply_Click(object sender, System.EventArgs e)
    {
      UpdateInstructionArgumentDatas();
      EventArgs EventArgs = new EventArgs();
      if (this._ApplyPressed != null)
      {
        this._ApplyPressed(this, EventArgs);
      }
    }

    private void m_Instruction_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Handles only template changes made by the user. It reloads the argument data for the newly
      // chosen template and rebuilds every row.
      if (_SetValues)
      {
        _SetValues = false;
        _SelectedIndex = m_Instruction.SelectedIndex;
        Rs.Station Station = RSApp.Project.ActiveProject as Rs.Station;
        Rs.RsIrc5Controller controller = Station.Irc5Controllers[_ControllerIndex];
        Rs.RsTask task = controller.Tasks[_TaskIndex];
        LgTask LgTask = new LgTask(task);
        InstructionArgumentDatas = LgTask.GetPpActionInstructionArgumentDatas(m_Instruction.SelectedItem as PpActionInstructionTemplate);
        FillInstArgumentPanel(m_InstArgs);
        LayoutArgControls();
        m_Apply.Enabled = (InstructionArgumentDatas != null) && InstructionArgumentsComplete();
        _SetValues = true;
      }
    }

    /// <summary>
    /// Adds all labels first and then all value controls in the same argument order. Other methods
    /// find the value control for argument i at Controls[i + count], so this order must not change.
    /// Controls start hidden until LayoutArgControls has positioned them.
    /// </summary>
    private void FillInstArgumentPanel(EditForms.DoubleBufferPanel ArgList)
    {
      ComboBox CbArg;
      Label LbArg;
      System.Int32 Index;
      PpInstructionArgumentData InstArgData;

      DisposeArgControls(ArgList.Controls);
      ArgList.Controls.Clear();
      if (InstructionArgumentDatas == null)
      {
        return;
      }

      for (Index = 0; Index < InstructionArgumentDatas.Length; Index++)
      {
        LbArg = new Label();
        LbArg.Visible = false;
        LbArg.TextAlign = ContentAlignment.MiddleLeft;
        LbArg.BorderStyle = BorderStyle.FixedSingle;
        ArgList.Controls.Add(LbArg);

        InstArgData = InstructionArgumentDatas[Index];
        LbArg.Text = InstArgData.ParameterText;
      }

      // textboxes or combobox
      for (Index = 0; Index < InstructionArgumentDatas.Length; Index++)
      {
        InstArgData = InstructionArgumentDatas[Index];
        // A switch is shown as a two-entry list, disabled at 0 and enabled at 1, and its Value is
        // stored as "0" or "1". Its list is marked filled, so cb_Enter never loads data names into
        // it.
        if (InstArgData.DataType == "switch")
        {
          CbArg = new ComboBox();
          CbArg.Visible = false;
          CbArg.DropDownStyle = ComboBoxStyle.DropDownList;
          ArgList.Controls.Add(CbArg);
          CbArg.Items.Add(ResManager.GetString("FUNCTION_DISABLED"));
          CbArg.Items.Add(ResManager.GetString("FUNCTION_ENABLED"));
          if (InstArgData.Enabled == true)
          {
            CbArg.SelectedIndex = 1;
          }
          else
          {
            CbArg.SelectedIndex = 0;
          }
          InstArgData.Value = CbArg.SelectedIndex.ToString();

          ComboBoxTagInfo Tag = new ComboBoxTagInfo(Index, CbArg.SelectedIndex);
          Tag.ListFilled = true;
          Tag.LastSelectedIndex = CbArg.SelectedIndex;
          CbArg.Tag = Tag;
          CbArg.Enter += new System.EventHandler(this.cb_Enter);
          CbArg.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
        }
        else if (InstArgData.ModifyEnabled == false)
        {
          LbArg = new Label();
          LbArg.Visible = false;
          LbArg.TextAlign = ContentAlignment.MiddleLeft;
          LbArg.BorderStyle = BorderStyle.FixedSingle;
          ArgList.Controls.Add(LbArg);
          LbArg.Text = InstArgData.Value;
        }
        else if ((InstArgData.BaseDataType.ToLower() == "num") || (InstArgData.BaseDataType.ToLower() == "string"))
        {
          CbArg = new ComboBox();
          CbArg.Visible = false;
          CbArg.DropDownStyle = ComboBoxStyle.DropDown;
          ArgList.Controls.Add(CbArg);

          if (InstArgData.Optional == true)
          {
            CbArg.Items.Add(string.Empty);
          }
          if ((InstArgData.Enabled == true) && (InstArgData.Value != string.Empty))
          {
            CbArg.Items.Add(InstArgData.Value);
          }
          if (CbArg.Items.Count > 0)
          {
            CbArg.SelectedIndex = CbArg.Items.Count - 1;
          }

          ComboBoxTagInfo Tag = new ComboBoxTagInfo(Index, CbArg.SelectedIndex);
          CbArg.Tag = Tag;
          CbArg.Enter += new System.EventHandler(this.cb_Enter);
          CbArg.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
          CbArg.TextChanged += new System.EventHandler(this.cb_TextChanged);
        }
        else if ((InstArgData.BaseDataType.ToLower() == "tooldata") || (InstArgData.BaseDataType.ToLower() == "wobjdata"))
        {
          CbArg = new ComboBox();
          CbArg.Visible = false;
          CbArg.DropDownStyle = ComboBoxStyle.DropDownList;
          ArgList.Controls.Add(CbArg);
          if (InstArgData.Optional == true)
          {
            CbArg.Items.Add(string.Empty);
            if (InstArgData.Enabled == true)
            {
              CbArg.Items.Add(InstArgData.Value);
            }
          }
          else
          {
            CbArg.Items.Add(InstArgData.Value);
          }
          if (CbArg.Items.Count > 0)
          {
            CbArg.SelectedIndex = CbArg.Items.Count - 1;
          }

          ComboBoxTagInfo Tag = new ComboBoxTagInfo(Index, CbArg.SelectedIndex);
          CbArg.Tag = Tag;
          CbArg.Enter += new System.EventHandler(this.cb_Enter);
          CbArg.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
        }
        else
        {
          CbArg = new ComboBox();
          CbArg.Visible = false;
          CbArg.DropDownStyle = ComboBoxStyle.DropDownList;
          ArgList.Controls.Add(CbArg);
          if (InstArgData.Optional == true)
          {
            CbArg.Items.Add(string.Empty);
            if (InstArgData.Enabled == true)
            {
              CbArg.Items.Add(InstArgData.Value);
            }
            if (InstArgData.SyncReferencedData == true)
            {
              CbArg.Items.Add(ResManager.GetString("CREATE_NEW_GEN_DATA"));
            }
          }
          else
          {
            CbArg.Items.Add(InstArgData.Value);
            if (InstArgData.SyncReferencedData == true)
            {
              CbArg.Items.Add(ResManager.GetString("CREATE_NEW_GEN_DATA"));
            }
          }
          if (InstArgData.SyncReferencedData == true)
          {
            CbArg.SelectedIndex = CbArg.Items.Count - 2;
          }
          else
          {
            CbArg.SelectedIndex = CbArg.Items.Count - 1;
          }

          ComboBoxTagInfo Tag = new ComboBoxTagInfo(Index, CbArg.SelectedIndex);
          CbArg.Tag = Tag;
          CbArg.Enter += new System.EventHandler(this.cb_Enter);
          CbArg.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
        }
      }
    }

    /// <summary>
    /// Copies each value combo box into its argument data and sets Modified only when the value
    /// actually changes. An empty result sets Enabled to false, and any other value sets it to
    /// true. Only lowercase "num" and "string" are normalized here.
    /// </summary>
    private void UpdateInstructionArgumentDatas()
    {
      int Count = InstructionArgumentDatas.Length;
      for (int Index = 0; Index < Count; Index++)
      {
        if (m_InstArgs.Controls[Index + Count] is ComboBox)
        {
          ComboBox Cb = m_InstArgs.Controls[Index + Count] as ComboBox;
          ComboBoxTagInfo Tag = Cb.Tag as ComboBoxTagInfo;
          PpInstructionArgumentData InstArgData = InstructionArgumentDatas[Index];
          // An editable box uses a picked list entry as it is. Typed text is trimmed and put into
          // RAPID form through PpHelper, with the num conversion falling back on InitValue.
          if (Cb.DropDownStyle == ComboBoxStyle.DropDown)
          {
            string Value = string.Empty;
            object SelectedItem = Cb.SelectedItem;
            if (SelectedItem != null)
            {
              Value = SelectedItem.ToString();
            }
            else
            {
              Value = Cb.Text.Trim();
              if(Value.Length > 0)
              {
                if (InstArgData.BaseDataType == "num")
                {
                  Value = PpHelper.RapidNumValue(Value, InstArgData.InitValue, false);
                }
                else
                {
                  if (InstArgData.BaseDataType == "string")
                  {
                    Value = PpHelper.RapidStringValue(Value);
                  }
                }
              }
              else
              {
                Value = string.Empty;
              }
            }
            if (Value != InstArgData.Value)
            {
              InstArgData.Value = Value;
              InstArgData.Modified = true;

              if (InstArgData.Value.Length > 0)
              {
                InstArgData.Enabled = true;
              }
              else
              {
                InstArgData.Enabled = false;
              }
            }
          }
          else
          {
            // Maps switch index 1 to enabled; index 0 and an empty selection both disable the
            // switch.
            if (InstArgData.DataType.ToLower() == "switch")
            {
              if (Cb.SelectedIndex.ToString() != InstArgData.Value)
              {
                InstArgData.Value = Cb.SelectedIndex.ToString();
                InstArgData.Modified = true;

                if (Cb.SelectedIndex == 1)
                {
                  InstArgData.Enabled = true;
                }
                else
                {
                  InstArgData.Enabled = false;
                }
              }
            }
            else
            {
              object SelectedItem = Cb.SelectedItem;
              if (SelectedItem != null)
              {
                if (SelectedItem.ToString() != InstArgData.Value)
                {
                  InstArgData.Value = SelectedItem.ToString();
                  InstArgData.Modified = true;

                  if (InstArgData.Value.Length > 0)
                  {
                    InstArgData.Enabled = true;
                  }
                  else
                  {
                    InstArgData.Enabled = false;
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Loads the names of the matching task data into a value list the first time it gets focus, so
    /// opening the panel does not query every data type. The ListFilled flag on the tag keeps the
    /// names from being added twice.
    /// </summary>
    private void cb_Enter(object sender, System.EventArgs e)
    {
      ComboBox Cb;
      ComboBoxTagInfo Tag;
      PpInstructionArgumentData InstArgData;

      Cb = (ComboBox)sender;
      Tag = (ComboBoxTagInfo)Cb.Tag;

      if (Tag.ListFilled == false)
      {
        InstArgData = InstructionArgumentDatas[Tag.Index];
        FillArgumentList(Cb, InstArgData);
        Tag.ListFilled = true;
      }
    }

    /// <summary>
    /// Returns false if any argument that is required and modifiable has an empty Value. Optional
    /// arguments and fixed arguments never block Apply.
    /// </summary>
    private bool InstructionArgumentsComplete()
    {
      bool Complete = true;
      for (int Index = 0; Index < InstructionArgumentDatas.Length; Index++)
      {
        PpInstructionArgumentData InstArgData = InstructionArgumentDatas[Index];
        if ((InstArgData.Optional == false) && (InstArgData.ModifyEnabled == true))
        {
          if (InstArgData.Value == string.Empty)
          {
            Complete = false;
          }
        }
      }

      return Complete;
    }
    /// <summary>
    /// Adds the names of task data of the argument's type to cb, leaving out the name that is
    /// already shown so it does not appear twice. The names are first collected in a throwaway
    /// sorted combo box, so they are appended in alphabetical order.
    /// </summary>
    private void FillArgumentList(ComboBox cb, PpInstructionArgumentData ArgumentData)
    {
      ComboBox Cb = new ComboBox();
      Cb.Sorted = true;
      Cb.DropDownStyle = ComboBoxStyle.DropDownList;

      Rs.Station Station = RSApp.Project.ActiveProject as Rs.Station;
      Rs.RsIrc5Controller controller = Station.Irc5Controllers[_ControllerIndex];
      Rs.RsTask task = controller.Tasks[_TaskIndex];

      string Text = cb.Text.Trim();
      // In a fixed list with one entry, that entry is the current value; with two entries, the
      // value follows the leading empty entry or precedes the create-new entry. In other cases the
      // displayed text is taken as the current value.
      if ((cb.DropDownStyle == ComboBoxStyle.DropDownList) && (cb.Items.Count == 1))
        Text = (string)cb.Items[0];
      // alternatively mark modified variable in cb.Items[1]
      else if ((cb.DropDownStyle == ComboBoxStyle.DropDownList) && (cb.Items.Count == 2))
        Text = ((string)cb.Items[1] == ResManager.GetString("CREATE_NEW_GEN_DATA")) ? (string)cb.Items[0] : (string)cb.Items[1];

      switch (ArgumentData.DataType)
      {
        case "tooldata":
          foreach (Rs.RsToolData dd in task.FindDataDeclarationsByType(typeof(Rs.RsToolData)))
          {
            if (Text != dd.Name)
              Cb.Items.Add(dd.Name);
          }
          break;
        case "wobjdata":
          foreach (Rs.RsWorkObject dd in task.FindDataDeclarationsByType(typeof(Rs.RsWorkObject)))
          {
            if (Text != dd.Name)
              Cb.Items.Add(dd.Name);
          }
          break;
        // Targets are listed by the name of their robtarget, taken from the task's target
        // collection.
        case "robtarget":
          foreach (Rs.RsTarget dd in task.Targets)
          {
            if (Text != dd.RobTarget.Name)
              Cb.Items.Add(dd.RobTarget.Name);
          }
          break;
        case "jointtarget":
          foreach (Rs.RsJointTarget dd in task.FindDataDeclarationsByType(typeof(Rs.RsJointTarget)))
          {
            if (Text != dd.Name)
              Cb.Items.Add(dd.Name);
          }
          break;
        // Any other type is looked up by name through LgTask. The names are read from the
        // Hashtable values, whose order is unspecified, which the sorted combo box then puts in
        // order.
        default:
          LgTask LgTask = new LgTask(task);
          Hashtable CompItemsList = LgTask.GetDataNamesByTypeName(ArgumentData.DataType, true, ArgumentData.SyncReferencedData);
          foreach (System.Collections.DictionaryEntry Data in CompItemsList)
          {
            if (Text != (string)Data.Value)
              Cb.Items.Add((string)Data.Value);
          }
          break;
      }

      for (int Index = 0; Index < Cb.Items.Count; Index++)
      {
        cb.Items.Add((string)Cb.Items[Index]);
      }
    }

    /// <summary>
    /// The handler is detached and _SetValues cleared because the code below sets SelectedIndex
    /// itself, which would otherwise call this handler again.
    /// </summary>
    private void cb_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (_SetValues)
      {
        _SetValues = false;
        ComboBox Cb = (ComboBox)sender;
        Cb.SelectedIndexChanged -= new System.EventHandler(this.cb_SelectedIndexChanged);
        ComboBoxTagInfo Tag = (ComboBoxTagInfo)Cb.Tag;
        PpInstructionArgumentData InstArgData = InstructionArgumentDatas[Tag.Index];

        // *Create new GD
        if (Cb.DropDownStyle == ComboBoxStyle.DropDownList && (string) Cb.SelectedItem == ResManager.GetString("CREATE_NEW_GEN_DATA"))
        {
            Rs.Station Station = RSApp.Project.ActiveProject as Rs.Station;
            Rs.RsIrc5Controller controller = Station.Irc5Controllers[_ControllerIndex];
            Rs.RsTask task = controller.Tasks[_TaskIndex];
            FormCreateGenData Dlg = new FormCreateGenData(task, ResManager.GetString("CREATE_NEW_GEN_DATA"), InstArgData, string.Empty, new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y));
            if (Dlg.ShowDialog(Env.UIEnvironment.MainWindow) == DialogResult.OK)
            {
                PathViewEventData PVetag = new PathViewEventData(0, _Header + " Create: " + Dlg.DataName);
                if (this._CreateGenData != null)
                {
                    this._CreateGenData(this, PVetag);
                }
                if (Dlg.CreateData() == true)
                {
                    Cb.Items.Add(Dlg.DataName);
                    Cb.SelectedIndex = Cb.Items.Count - 1;
                }
                else
                {
                    Cb.SelectedIndex = Tag.LastSelectedIndex;
                }
                PVetag.Action = 1;
                if (this._CreateGenData != null)
                {
                    this._CreateGenData(this, PVetag);
                }
            }
            else
            {
                Cb.SelectedIndex = Tag.LastSelectedIndex;
            }
            Dlg.Dispose();
        }

        // Only a selection the user actually changed, while the box has focus, updates the data.
        // Selecting an optional argument that belongs to a group of several resets the other
        // members of the group first.
        if ((Cb.Focused == true) && (Cb.SelectedIndex != Tag.LastSelectedIndex))
        {
          if ((InstArgData.Optional == true) & (InstArgData.ParameterGroupCount > 1))
          {
            UpdateParameterGroup(InstArgData);
          }
          UpdateInstructionArgumentDatas();
          m_Apply.Enabled = InstructionArgumentsComplete();
        }
        // Recording the new index here lets the next call detect a real change and lets the create
        // path restore the selection after a cancel.
        Tag.LastSelectedIndex = Cb.SelectedIndex;
        Cb.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
        _SetValues = true;
      }
    }

    /// <summary>
    /// Resets every other argument in the same group to list entry 0; for optional arguments built
    /// here that entry is the empty value. Example: ArgumentIndex 5 with ParameterGroupIndex 1 and
    /// ParameterGroupCount 3 gives First 4 and Last 6, so arguments 4 and 6 are reset. _SetValues
    /// is already false here, so these changes raise no further updates.
    /// </summary>
    private void UpdateParameterGroup(PpInstructionArgumentData InstArgData)
    {
      int Count = InstructionArgumentDatas.Length;
      int First = InstArgData.ArgumentIndex - InstArgData.ParameterGroupIndex;
      int Last = First + InstArgData.ParameterGroupCount - 1;
      for (int Index = First; Index <= Last; Index++)
      {
        if (Index != InstArgData.ArgumentIndex)
        {
          ComboBox Cb = m_InstArgs.Controls[Index + Count] as ComboBox;
          ComboBoxTagInfo Tag = Cb.Tag as ComboBoxTagInfo;
          Cb.SelectedIndex = 0;
          // Keeps the tag in step so later selection events compare against the reset index.
          Tag.LastSelectedIndex = Cb.SelectedIndex;
        }
      }
    }

    /// <summary>
    /// Reacts only to typed text, that is when the selected index has not changed since the last
    /// selection event. A valid number is rewritten in RAPID form. The handler is detached while
    /// Cb.Text is set, so it does not run again for its own change.
    /// </summary>
    private void cb_TextChanged(object sender, System.EventArgs e)
    {
      if (_SetValues)
      {
        ComboBox Cb = (ComboBox)sender;
        Cb.TextChanged -= new System.EventHandler(this.cb_TextChanged);
        ComboBoxTagInfo Tag = (ComboBoxTagInfo)Cb.Tag;
        if (Tag.LastSelectedIndex == Cb.SelectedIndex)
        {
          PpInstructionArgumentData InstArgData = InstructionArgumentDatas[Tag.Index];
          string Text = Cb.Text.Trim();
          if (Text.Length > 0)
          {
              if ((InstArgData.BaseDataType == "num") && PpHelper.IsRapidNumValue(Text) == true)
              {
                  Cb.Text = PpHelper.RapidNumValue(Text, InstArgData.InitValue, true);
            }
          }

          UpdateInstructionArgumentDatas();
          m_Apply.Enabled = InstructionArgumentsComplete();
        }

        Cb.TextChanged += new System.EventHandler(this.cb_TextChanged);
      }
    }

    /// <summary>
    /// Re-lays out the rows when the panel resizes, but not while rows are being rebuilt.
    /// </summary>
    private void m_InstArgs_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
    {
      if (_SetValues)
      {
        LayoutArgControls();
      }
    }

    /// <summary>
    /// Places argument i's label at x 0 and its value control at x Width, with 21 pixels between
    /// rows. Controls.Count / 2 is the number of rows; if the rows are taller than the panel, 20
    /// pixels are kept free for the scroll bar. Example: a panel 308 pixels wide with 8 rows (160
    /// pixels) in a shorter client area gives columns of (308 - 20) / 2 = 144.
    /// </summary>
    private void LayoutArgControls()
    {
      int
        Width;
      m_InstArgs.SuspendLayout();
      if (m_InstArgs.Controls.Count > 0)
      {
        if (m_InstArgs.ClientSize.Height < _ControlHeight * (m_InstArgs.Controls.Count / 2))
        {
          Width = (m_InstArgs.Width - _ControlHeight) / 2;
        }
        else
        {
          Width = (m_InstArgs.Width - 2) / 2;
        }

        int ArgCount = this.InstructionArgumentDatas.Length;
        int Y = 0;

        for (int Index = 0; Index < ArgCount; Index++)
        {
          m_InstArgs.Controls[Index + ArgCount].Size = new Size(Width, _ControlHeight);
          m_InstArgs.Controls[Index].Size = m_InstArgs.Controls[Index + ArgCount].Size;
          m_InstArgs.Controls[Index + ArgCount].Location = new Point(Width, Y);
          m_InstArgs.Controls[Index].Location = new Point(0, Y);
          Y = Y + m_InstArgs.Controls[Index + ArgCount].Height + 1;

          if (m_InstArgs.Controls[Index + ArgCount] is ComboBox)
          {
            ComboBox CbInstArgVal = m_InstArgs.Controls[Index + ArgCount] as ComboBox;
            if (CbInstArgVal != null)
            {
              // Makes each drop-down list 5 pixels wider than its box.
              CbInstArgVal.DropDownWidth = CbInstArgVal.Width + 5;
            }
          }
        }

        // Controls are shown only after every row has been positioned, so no control appears at
        // its default location first.
        for (int Index = 0; Index < ArgCount; Index++)
        {
          m_InstArgs.Controls[Index].Visible = true;
          m_InstArgs.Controls[Index + ArgCount].Visible = true;
        }
      }
      m_InstArgs.ResumeLayout();
    }

    /// <summary>
    /// Signature of CreateGenData: the sender and a PathViewEventData that carries an action code
    /// and text.
    /// </summary>
    public delegate void CreateActionInstCreateGenDataEvent(object r, PathViewEventData e);
    public delegate void FormCreateActionInstEventHandler(object r, System.EventArgs e);
  }
}
