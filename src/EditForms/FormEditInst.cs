/*
 * Shows the arguments of the instruction selected in a path view as a two-column panel of labels
 * and value controls, lets the user change them, and reports the result through events.
 * UpdateControl reads the selected path item and loads its argument descriptions into
 * InstructionArgumentDatas through LgMoveInstruction or LgActionInstruction. FillInstArgumentPanel
 * then creates one label and one value control per argument, and LayoutArgControls places them.
 * Drop-down lists are filled with data names on first focus, from the controller task whose
 * indices UpdateControl saved. Edits are written back by UpdateInstructionArgumentDatas, which
 * also decides whether Apply is enabled, and Apply or Close raise ApplyPressed or HideForm. The
 * _SetValues flag keeps the change handlers quiet while the panel is being rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.GenericData;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
    /// <summary>
    /// Docked user control that the host refreshes by calling UpdateControl on each selection
    /// change and listens to through ApplyPressed, HideForm and CreateGenData; the edited state is
    /// exposed through InstructionArgumentDatas and Action.
    /// </summary>
    public class FormEditInst : DoubleBufferUserControl
    {
        #region Public delegates
        /// <summary>
        /// Signature for CreateGenData. The PathViewEventData carries a text built from the header
        /// and the new data name, and its Action is set to eAction.ChangePpProcess on the second of
        /// the two raises around a creation.
        /// </summary>
        public delegate void EditFormsCreateGenDataEvent(object r, PathViewEventData e);
        #endregion

        #region Public members
        /// <summary>
        /// specifies if the form is still visible
        /// </summary>
        public bool FormVisible;
        /// <summary>
        /// Holds an eAction value as int. UpdateControl resets it to NoAction, and each user edit
        /// in a value control sets it to ModifyInstrArguments.
        /// </summary>
        public int Action = (int)eAction.NoAction;
        /// <summary>
        /// specifies representation of the instruction parameters inside the form
        /// </summary>
        public PpInstructionArgumentData[] InstructionArgumentDatas;
        #endregion

        #region Public enumerations
        /// <summary>
        /// Kinds of change the panel reports. Only NoAction and ModifyInstrArguments are written to
        /// Action here; ChangePpProcess is put into the event data after new data is created.
        /// </summary>
        public enum eAction
        {
            NoAction = 0,
            ChangePpProcess,
            ChangeRsProcess,
            ModifyInstrArguments,
        }
        #endregion

        #region Private variables and constants
        /// <summary>
        /// Backing delegate of CreateGenData. All three backing fields are written only through the
        /// Interlocked loops in the event accessors.
        /// </summary>
        private EditFormsCreateGenDataEvent _CreateGenDataEventDelegate = null;
        private FormEditInstEventHandler _HideFormEventHandler = null;
        private FormEditInstEventHandler _ApplyPressedEventHandler = null;

        /// <summary>
        /// Shows the name of the move instruction's application property, or nothing when it has
        /// none; it is hidden for action instructions.
        /// </summary>
        private Label m_lbActiveAppProperty;

        private Button m_Close;
        private Button m_Apply;

        /// <summary>
        /// Scrolling panel that UpdateControl refills with label/value pairs; Apply and Close are
        /// moved to sit 10 pixels below it.
        /// </summary>
        private DoubleBufferPanel m_InstArgs;
        private Label m_lbInstArgs;

        private System.ComponentModel.IContainer components;

        private int _InstructionType;
        /// <summary>
        /// Controller and task indices are saved from the view in UpdateControl. FillArgumentList
        /// and the create-new path use them to look up the RsTask again in the active station.
        /// </summary>
        private int _ControllerIndex;		//index of controller node (determined during action)
        private int _TaskIndex;				//index of task node (determined during action)
        private int _PathViewListIndex;		//index of instruction in curent list (determined during action)

        /// <summary>
        /// Used only as the allowance for a vertical scroll bar in LayoutArgControls; the rows
        /// themselves are sized with a local constant of the same value.
        /// </summary>
        private int _ControlHeight = 20;	// height of a label or combobox control in the argument panel
        private string _Header;				//Panel header
        /// <summary>
        /// False while the panel is being rebuilt or while a change handler is running.
        /// cb_SelectedIndexChanged, cb_TextChanged and the panel Layout handler do nothing while it
        /// is false, so selections set in code while the panel is filled do not count as user
        /// edits.
        /// </summary>
        private bool _SetValues;
        #endregion

        private Label m_lbTop;
        private ToolTip m_ToolTip;
        private System.Drawing.Point _StartLocation;
        /// <summary>
        /// Cleared on every UpdateControl; its AutoPopDelay of 120000 ms keeps a tip up for two
        /// minutes.
        /// </summary>
        private ToolTip m_ToolTipProcess;

        #region Public constructors
        /// <summary>
        /// Header becomes the prefix of the panel text, as "Header: item name", and of the
        /// create-data event text. The designer code builds the controls first, and BuildControls
        /// then adjusts them.
        /// </summary>
        public FormEditInst(string Header, System.Drawing.Point StartLocation)
            : base()
        {
            Name = "FormEditInst";
            _Header = Header;
            _StartLocation = StartLocation;
            InitializeComponent();
            BuildControls();
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be 
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container that owns both tooltips; the child controls are disposed by
            // the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer layout. UpdateControl later replaces the Apply and Close positions set here,
        /// and BuildControls replaces m_lbTop's text.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_lbActiveAppProperty = new System.Windows.Forms.Label();
            this.m_Close = new Button();
            this.m_Apply = new Button();
            this.m_InstArgs = new DoubleBufferPanel();
            this.m_lbInstArgs = new Label();
            this.m_lbTop = new System.Windows.Forms.Label();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_ToolTipProcess = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();

            // m_lbActiveAppProperty
            this.m_lbActiveAppProperty.AutoSize = true;
            this.m_lbActiveAppProperty.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_lbActiveAppProperty.Location = new System.Drawing.Point(11, 26);
            this.m_lbActiveAppProperty.Name = "m_lbActiveAppProperty";
            this.m_lbActiveAppProperty.Size = new System.Drawing.Size(103, 15);
            this.m_lbActiveAppProperty.TabIndex = 1;
            this.m_lbActiveAppProperty.Text = "Application Property";

            // m_Close
            this.m_Close.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.m_Close.Location = new System.Drawing.Point(214, 314);
            this.m_Close.Name = "m_Close";
            this.m_Close.Size = new System.Drawing.Size(75, 24);
            this.m_Close.TabIndex = 4;
            this.m_Close.Text = "Close";
            this.m_Close.Click += new System.EventHandler(m_Close_Click);

            // m_Apply
            this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.m_Apply.Location = new System.Drawing.Point(133, 314);
            this.m_Apply.Name = "m_Apply";
            this.m_Apply.Size = new System.Drawing.Size(75, 24);
            this.m_Apply.TabIndex = 3;
            this.m_Apply.Text = "Apply";
            this.m_Apply.Click += new System.EventHandler(m_Apply_Click);

            // m_InstArgs
            this.m_InstArgs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_InstArgs.AutoScroll = true;
            this.m_InstArgs.Location = new System.Drawing.Point(11, 72);
            this.m_InstArgs.Name = "m_InstArgs";
            this.m_InstArgs.Size = new System.Drawing.Size(278, 236);
            this.m_InstArgs.TabIndex = 5;

            // m_lbInstArgs
            this.m_lbInstArgs.AutoSize = true;
            this.m_lbInstArgs.Location = new System.Drawing.Point(8, 52);
            this.m_lbInstArgs.Name = "m_lbInstArgs";
            this.m_lbInstArgs.Size = new System.Drawing.Size(57, 13);
            this.m_lbInstArgs.TabIndex = 6;
            this.m_lbInstArgs.Text = "Arguments";
            this.m_lbInstArgs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // m_lbTop
            this.m_lbTop.AutoSize = true;
            this.m_lbTop.Location = new System.Drawing.Point(8, 9);
            this.m_lbTop.Name = "m_lbTop";
            this.m_lbTop.Size = new System.Drawing.Size(48, 13);
            this.m_lbTop.TabIndex = 7;
            this.m_lbTop.Text = "m_lbTop";

            // m_ToolTipProcess
            this.m_ToolTipProcess.AutoPopDelay = 120000;
            this.m_ToolTipProcess.InitialDelay = 500;
            this.m_ToolTipProcess.ReshowDelay = 100;
            // 
            // FormEditInst
            // 
            this.AutoScroll = true;
            this.AutoValidate = AutoValidate.Disable;
            this.BackgroundImageLayout = ImageLayout.None;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.m_lbTop);
            this.Controls.Add(this.m_lbInstArgs);
            this.Controls.Add(this.m_lbActiveAppProperty);
            this.Controls.Add(this.m_InstArgs);
            this.Controls.Add(this.m_Apply);
            this.Controls.Add(this.m_Close);
            this.Name = "FormEditInst";
            this.Size = new System.Drawing.Size(294, 341);
            this.Load += new System.EventHandler(this.FormEditInst_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Private functions
        /// <summary>
        /// Runs once after InitializeComponent: sets the localized header text, styles the two
        /// buttons, hooks the panel layout and docks the control to fill its host.
        /// </summary>
        private void BuildControls()
        {
            // Handlers stay inactive until UpdateControl has filled the panel for the first time.
            _SetValues = false;

            this.m_lbTop.Text = ResManager.GetString("RIBBON_MODIFY_PROCESS_TEMPLATE");

            InterfaceHelper.DefineButton(this.m_Close, 1);
            InterfaceHelper.DefineButton(this.m_Apply, 0);
            // Re-lays out the argument rows whenever the panel lays itself out; m_InstArgs_Layout
            // checks _SetValues first.
            this.m_InstArgs.Layout += m_InstArgs_Layout;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        /// <summary>
        /// True only after an edit leaves every required argument filled. It is false right after
        /// UpdateControl and while a range is selected.
        /// </summary>
        public bool ApplyEnabled
        {
            get { return this.m_Apply.Enabled; }
        }

        /// <summary>
        /// Used when several path items are selected: the arguments are shown but can neither be
        /// edited nor applied.
        /// </summary>
        public void SetControlsAsRangeSelected()
        {
            m_Apply.Enabled = false;
            m_InstArgs.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the panel for View.ActivePathItem. It must run on each selection change before
        /// the user edits, because it resets Action, disables Apply and saves the controller, task
        /// and list indices that later lookups use.
        /// </summary>
        public void UpdateControl(ItemListView View, RobotStudio.Environment.ToolWindow tw)
        {
            m_InstArgs.Enabled = true;
            // Silences the change handlers while controls are created and their selections are set
            // in code; each path through the method turns them back on at its end.
            _SetValues = false;
            this.Action = (int)eAction.NoAction;
            this.SuspendLayout();
            m_Apply.Enabled = false;
            m_InstArgs.Enabled = true;

            PathItem pi = View.ActivePathItem;

            _ControllerIndex = View.ControllerIndex;
            _TaskIndex = View.TaskIndex;
            _PathViewListIndex = View.PathViewListIndex;
            _InstructionType = pi.InstructionType;

            RsPathProcedure PathProcedure = pi.PathProcedure;
            RsTask Task = (RsTask)PathProcedure.Parent;

            this.Text = _Header + ": " + pi.ItemName;

            // Item type 4 shows no arguments. The argument heading is hidden and the method
            // returns early, leaving the panel content and the tool window caption as they were.
            if (pi.ItemType == (int)PathItem.eType.PathDivider)
            {
                m_lbInstArgs.Visible = false;
                if (View.RangeSelected)
                {
                    SetControlsAsRangeSelected();
                }
                this.ResumeLayout();
                _SetValues = true;
                m_InstArgs.ResumeLayout(true);
                return;
            }

            // Arguments of an item marked PriorPath are shown read-only.
            if (pi.PriorPath)
            {
                m_InstArgs.Enabled = false;
            }
            else
            {
                m_InstArgs.Enabled = true;
            }

            // Item type 1 is an instruction that may be a move or an action. A move also shows its
            // application property name above the arguments.
            if (pi.ItemType == (int)PathItem.eType.Target)
            {
                m_InstArgs.SuspendLayout();
                m_lbTop.Visible = false;
                m_lbActiveAppProperty.Visible = false;

                RsInstruction inst = PathProcedure.Instructions[pi.InstructionIndex];
                // Cleared first so that a failed lookup leaves null. Null makes
                // FillInstArgumentPanel empty the panel and makes InstructionArgumentsComplete
                // return false.
                InstructionArgumentDatas = null;

                if (inst is RsMoveInstruction)
                {
                    LgMoveInstruction mi = new LgMoveInstruction((RsMoveInstruction)inst);
                    ApplicationProperty appprop = mi.GetApplicationProperty();
                    m_lbTop.Visible = true;
                    m_lbActiveAppProperty.Visible = true;
                    if (appprop != null)
                    {
                        m_lbActiveAppProperty.Text = appprop.Name;
                    }
                    else
                    {
                        m_lbActiveAppProperty.Text = string.Empty;
                    }
                    InstructionArgumentDatas = mi.GetPpInstructionArgumentDatas();
                    // On failure, the instruction's ErrorMessage is passed to a UserMessage titled
                    // with the panel text.
                    if (InstructionArgumentDatas == null) new UserMessage(this.Text, mi.ErrorMessage);
                }
                else
                {
                    LgActionInstruction ai = new LgActionInstruction((RsActionInstruction)inst);
                    InstructionArgumentDatas = ai.GetPpInstructionArgumentDatas();
                    if (InstructionArgumentDatas == null) new UserMessage(this.Text, ai.ErrorMessage);
                }
                this.m_ToolTipProcess.RemoveAll();
                m_lbInstArgs.Text = inst.Name + " :";
                m_lbInstArgs.Visible = true;
                // Fill must come before layout, because LayoutArgControls sizes and shows the
                // controls that the fill created hidden.
                this.FillInstArgumentPanel(m_InstArgs);
                // Called directly because the panel's Layout handler does nothing while _SetValues
                // is still false.
                this.LayoutArgControls();
                if (View.RangeSelected)
                {
                    SetControlsAsRangeSelected();
                }

                // The buttons follow the panel's bottom edge, 10 pixels below it.
                m_Apply.Top = m_InstArgs.Bottom + 10;
                m_Close.Top = m_InstArgs.Bottom + 10;
                m_InstArgs.ResumeLayout();
            }
            else if (pi.ItemType == (int)PathItem.eType.Rapid)
            {
                // Item type 8 handles action instructions only. For any other instruction
                // InstructionArgumentDatas stays null, and the panel ends up empty.
                m_InstArgs.SuspendLayout();
                m_lbTop.Visible = false;
                m_lbActiveAppProperty.Visible = false;

                RsInstruction inst = PathProcedure.Instructions[pi.InstructionIndex];
                InstructionArgumentDatas = null;

                if (inst is RsActionInstruction)
                {
                    LgActionInstruction ai = new LgActionInstruction((RsActionInstruction)inst);
                    InstructionArgumentDatas = ai.GetPpInstructionArgumentDatas();
                    if (InstructionArgumentDatas == null) new UserMessage(this.Text, ai.ErrorMessage);
                    // Arguments of an FCSpdChgAct action are shown but cannot be edited.
                    if (ai.ActionInstruction.Name == "FCSpdChgAct")
                    {
                        m_InstArgs.Enabled = false;
                    }
                }
                this.m_ToolTipProcess.RemoveAll();
                m_lbInstArgs.Text = inst.Name + " :";
                m_lbInstArgs.Visible = true;
                this.FillInstArgumentPanel(m_InstArgs);
                this.LayoutArgControls();
                if (View.RangeSelected) this.SetControlsAsRangeSelected();

                m_Apply.Top = m_InstArgs.Bottom + 10;
                m_Close.Top = m_InstArgs.Bottom + 10;
                m_InstArgs.ResumeLayout();
            }
            else if (pi.HasJointTarget)
            {
                // An item with a joint target is treated as a move instruction and shows its
                // application property, the same way as a type 1 move.
                RsInstruction inst = PathProcedure.Instructions[pi.InstructionIndex];
                InstructionArgumentDatas = null;

                LgMoveInstruction mi = new LgMoveInstruction((RsMoveInstruction)inst);
                ApplicationProperty appprop = mi.GetApplicationProperty();
                m_lbTop.Visible = true;
                m_lbActiveAppProperty.Visible = true;
                if (appprop != null)
                {
                    m_lbActiveAppProperty.Text = appprop.Name;
                }
                else
                {
                    m_lbActiveAppProperty.Text = string.Empty;
                }
                InstructionArgumentDatas = mi.GetPpInstructionArgumentDatas();
                if (InstructionArgumentDatas == null) new UserMessage(this.Text, mi.ErrorMessage);
 
                this.m_ToolTipProcess.RemoveAll();
                m_lbInstArgs.Text = inst.Name + " :";
                m_lbInstArgs.Visible = true;
                this.FillInstArgumentPanel(m_InstArgs);
                this.LayoutArgControls();
                if (View.RangeSelected) this.SetControlsAsRangeSelected();

                m_Apply.Top = m_InstArgs.Bottom + 10;
                m_Close.Top = m_InstArgs.Bottom + 10;
                m_InstArgs.ResumeLayout();
            }
            // Handlers become active only now, after every control has its initial selection.
            _SetValues = true;
            this.ResumeLayout();
            // The tool window caption mirrors the panel text, "Header: item name".
            tw.Caption = this.Text;
        }

        /// <summary>
        /// Builds the panel content in a fixed order: first one label per argument, then one value
        /// control per argument. So label i is Controls[i], and its value control is Controls[i +
        /// N]. UpdateInstructionArgumentDatas, UpdateParameterGroup and LayoutArgControls all index
        /// by this rule. Every control starts hidden until LayoutArgControls places it.
        /// </summary>
        private void FillInstArgumentPanel(DoubleBufferPanel ArgList)
        {
            this.m_ToolTip.RemoveAll();
            ArgList.Controls.Clear();
            // Returning after the clear leaves an empty panel, so LayoutArgControls has nothing to
            // place.
            if (InstructionArgumentDatas == null) return;


            for (int i = 0; i < InstructionArgumentDatas.Length; i++)
            {
                Label lb = new Label();
                lb.Visible = false;
                lb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                ArgList.Controls.Add(lb);

                PpInstructionArgumentData ArgData = InstructionArgumentDatas[i];
                lb.Text = ArgData.ParameterText;
                this.m_ToolTip.SetToolTip(lb, ArgData.ToolTipText);
            }

            for (int i = 0; i < InstructionArgumentDatas.Length; i++)
            {
                PpInstructionArgumentData ArgData = InstructionArgumentDatas[i];

                // A switch becomes a fixed two-entry list: index 0 is disabled and index 1 is
                // enabled. Its Value is the index as text, for example "1" when enabled.
                // ListFilled is true, so cb_Enter never adds data names to it.
                if (ArgData.DataType == "switch")
                {
                    ComboBox cb = new ComboBox();
                    cb.Visible = false;
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    ArgList.Controls.Add(cb);
                    cb.Items.Add(ResManager.GetString("FUNCTION_DISABLED"));
                    cb.Items.Add(ResManager.GetString("FUNCTION_ENABLED"));
                    if (ArgData.Enabled)
                    {
                        cb.SelectedIndex = 1;
                    }
                    else
                    {
                        cb.SelectedIndex = 0;
                    }
                    ArgData.Value = cb.SelectedIndex.ToString();
                    ComboBoxTagInfo cbti = new ComboBoxTagInfo(i, cb.SelectedIndex);
                    cbti.ListFilled = true;
                    cb.Tag = cbti;
                    cb.Enter += cb_Enter;
                    cb.SelectedIndexChanged += cb_SelectedIndexChanged;
                }
                else if (!ArgData.ModifyEnabled)
                {
                    // An argument that may not be changed gets a read-only label with its current
                    // value. It has no tag, and UpdateInstructionArgumentDatas skips it because it
                    // looks only at combo boxes.
                    Label lb = new Label();
                    lb.Visible = false;
                    lb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    lb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    ArgList.Controls.Add(lb);
                    lb.Text = ArgData.Value;
                }
                else if (ArgData.BaseDataType.ToLower() == "string")
                {
                    // String and num arguments use an editable DropDown so that a literal can be
                    // typed. An optional argument gets an empty first entry, and the current value
                    // is added only when the argument is enabled.
                    ComboBox cb = new ComboBox();
                    cb.Visible = false;
                    cb.DropDownStyle = ComboBoxStyle.DropDown;
                    ArgList.Controls.Add(cb);
                    if (ArgData.Optional) cb.Items.Add(string.Empty);
                    if (ArgData.Enabled) cb.Items.Add(ArgData.Value);
                    // Selects the last entry. Optional and enabled gives the items empty then
                    // value, so index 1, the value. Optional and disabled gives only the empty
                    // entry, index 0. Neither gives no items and index -1, which leaves no
                    // selection.
                    cb.SelectedIndex = cb.Items.Count - 1;
                    ComboBoxTagInfo cbti = new ComboBoxTagInfo(i, cb.SelectedIndex);
                    cb.Tag = cbti;
                    cb.Enter += cb_Enter;
                    cb.SelectedIndexChanged += cb_SelectedIndexChanged;
                    cb.TextChanged += cb_TextChanged;
                }
                else if (ArgData.BaseDataType.ToLower() == "num")
                {
                    ComboBox cb = new ComboBox();
                    cb.Visible = false;
                    cb.DropDownStyle = ComboBoxStyle.DropDown;
                    ArgList.Controls.Add(cb);
                    if (ArgData.Optional) cb.Items.Add(string.Empty);
                    if (ArgData.Enabled) cb.Items.Add(ArgData.Value);
                    // For data kept in sync, the create-new entry is appended last, so Count - 2
                    // selects the entry before it. Optional, enabled and synced gives empty,
                    // value, create-new, and index 1.
                    if (ArgData.SyncReferencedData) cb.Items.Add(ResManager.GetString("CREATE_NEW_GEN_DATA"));
                    if (ArgData.SyncReferencedData)
                    {
                        cb.SelectedIndex = cb.Items.Count - 2;
                    }
                    else
                    {
                        cb.SelectedIndex = cb.Items.Count - 1;
                    }
                    ComboBoxTagInfo cbti = new ComboBoxTagInfo(i, cb.SelectedIndex);
                    cb.Tag = cbti;
                    cb.Enter += cb_Enter;
                    cb.SelectedIndexChanged += cb_SelectedIndexChanged;
                    cb.TextChanged += cb_TextChanged;
                }
                else if (ArgData.BaseDataType.ToLower() == "tooldata" || ArgData.BaseDataType.ToLower() == "wobjdata")
                {
                    // Tool and work object lists never get the create-new entry. A required one
                    // always lists its current value; an optional one starts with the empty entry.
                    ComboBox cb = new ComboBox();
                    cb.Visible = false;
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    ArgList.Controls.Add(cb);
                    if (ArgData.Optional)
                    {
                        cb.Items.Add(string.Empty);
                        if (ArgData.Enabled) cb.Items.Add(ArgData.Value);
                    }
                    else
                    {
                        cb.Items.Add(ArgData.Value);
                    }
                    if (cb.Items.Count > 0) cb.SelectedIndex = cb.Items.Count - 1;
                    ComboBoxTagInfo cbti = new ComboBoxTagInfo(i, cb.SelectedIndex);
                    cb.Tag = cbti;
                    cb.Enter += cb_Enter;
                    cb.SelectedIndexChanged += cb_SelectedIndexChanged;
                }
                else
                {
                    // Any other data type is a fixed DropDownList, and a required one always lists
                    // its value. Synced data gives value then create-new, where Count - 2 selects
                    // index 0, the value.
                    ComboBox cb = new ComboBox();
                    cb.Visible = false;
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    ArgList.Controls.Add(cb);
                    if (ArgData.Optional)
                    {
                        cb.Items.Add(string.Empty);
                        if (ArgData.Enabled) cb.Items.Add(ArgData.Value);
                        if (ArgData.SyncReferencedData) cb.Items.Add(ResManager.GetString("CREATE_NEW_GEN_DATA"));
                    }
                    else
                    {
                        cb.Items.Add(ArgData.Value);
                        if (ArgData.SyncReferencedData) cb.Items.Add(ResManager.GetString("CREATE_NEW_GEN_DATA"));
                    }
                    if (ArgData.SyncReferencedData)
                    {
                        cb.SelectedIndex = cb.Items.Count - 2;
                    }
                    else
                    {
                        cb.SelectedIndex = cb.Items.Count - 1;
                    }
                    ComboBoxTagInfo cbti = new ComboBoxTagInfo(i, cb.SelectedIndex);
                    cb.Tag = cbti;
                    cb.Enter += cb_Enter;
                    cb.SelectedIndexChanged += cb_SelectedIndexChanged;
                }
            }

        }

        /// <summary>
        /// Counts label/value pairs, relying on the panel holding exactly two controls per
        /// argument.
        /// </summary>
        public int InstArgumumentDataCount { get { return m_InstArgs.Controls.Count / 2; } }

        /// <summary>
        /// Copies the current control values into InstructionArgumentDatas before ApplyPressed is
        /// raised, so subscribers see the edited values.
        /// </summary>
        private void m_Apply_Click(object sender, EventArgs e)
        {
            this.UpdateInstructionArgumentDatas();
            System.EventArgs er = new System.EventArgs();
            if (_ApplyPressedEventHandler != null) _ApplyPressedEventHandler(this, er);
        }

        /// <summary>
        /// Writes each value control back into its InstructionArgumentDatas entry. Modified is
        /// marked only when the new text differs from the stored Value, and read-only labels are
        /// skipped.
        /// </summary>
        private void UpdateInstructionArgumentDatas()
        {
            if (InstructionArgumentDatas == null) return;
            int DataCount = InstructionArgumentDatas.Length;

            for (int i = 0; i < DataCount; i++)
            {
                // The value control for argument i sits N places after its label, where N is the
                // argument count.
                if ((m_InstArgs.Controls[i + DataCount] is ComboBox))
                {
                    ComboBox cb = m_InstArgs.Controls[i + DataCount] as ComboBox;
                    ComboBoxTagInfo cbti = (ComboBoxTagInfo)cb.Tag;
                    PpInstructionArgumentData ArgData = InstructionArgumentDatas[i];
                    if (cb.DropDownStyle == ComboBoxStyle.DropDown)
                    {
                        // for DropDown Text we distinct 2 major cases
                        //   (a) it is an item of the list, in this case RSTEXT.1 is not added but a e.g. "5" is added
                        string strValue = string.Empty;
                        // A selected list entry is taken as it is, so a listed "5" stays "5".
                        // Typed text that matches no entry has no SelectedItem and is converted
                        // below.
                        Object SelectedItem = cb.SelectedItem;
                        if (SelectedItem != null)
                        {
                            strValue = SelectedItem.ToString();
                        }
                        else
                        {
                            // (b) a textbox text is selected
                            strValue = cb.Text.Trim();
                            if (strValue.Length > 0)
                            {
                                if (ArgData.BaseDataType == "num")
                                {
                                    // Typed num text goes through PpHelper.RapidNumValue with the
                                    // argument's InitValue, and typed string text goes through
                                    // PpHelper.RapidStringValue. Whitespace-only text becomes
                                    // empty.
                                    strValue = PpHelper.RapidNumValue(strValue, ArgData.InitValue, false);
                                }
                                else if (ArgData.BaseDataType == "string")
                                {
                                    strValue = PpHelper.RapidStringValue(strValue);
                                }
                            }
                            else
                            {
                                strValue = string.Empty;
                            }
                        }
                        if (strValue != ArgData.Value)
                        {
                            ArgData.Value = strValue;
                            ArgData.Modified = true;
                            // For an optional argument, an empty value switches it off and any
                            // text switches it on.
                            if (ArgData.Optional)
                            {
                                if (ArgData.Value.Length > 0) { ArgData.Enabled = true; } else { ArgData.Enabled = false; }
                            }
                        }
                    }
                    else
                    {
                        // A switch value is compared as the selected index in text form. Changing
                        // from disabled to enabled stores "1" and sets Enabled to true.
                        if (ArgData.DataType.ToLower() == "switch")
                        {
                            int switchIndex = cb.SelectedIndex;
                            if (switchIndex.ToString() != ArgData.Value)
                            {
                                ArgData.Value = cb.SelectedIndex.ToString();
                                ArgData.Modified = true;
                                if (cb.SelectedIndex == 1) { ArgData.Enabled = true; } else { ArgData.Enabled = false; }
                            }
                        }
                        else
                        {
                            // For a fixed list, a missing selection leaves the stored value
                            // untouched.
                            Object SelectedItem = cb.SelectedItem;
                            if (SelectedItem != null)
                            {
                                if (SelectedItem.ToString() != ArgData.Value)
                                {
                                    ArgData.Value = SelectedItem.ToString();
                                    ArgData.Modified = true;
                                    if (ArgData.Optional)
                                    {
                                        if (ArgData.Value.Length > 0) { ArgData.Enabled = true; } else { ArgData.Enabled = false; }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only raises HideForm; hiding the panel is left to the subscriber.
        /// </summary>
        private void m_Close_Click(object sender, EventArgs e)
        {
            System.EventArgs er = new System.EventArgs();
            if (_HideFormEventHandler != null) _HideFormEventHandler(this, er);
        }

        private void FormEditInst_Load(object sender, EventArgs e)
        {
        }

        private void FormEditInst_Layout(object sender, LayoutEventArgs e)
        {
        }

        /// <summary>
        /// Fills a list with data names the first time the box gets focus, so opening the panel
        /// does not query every data declaration. ListFilled keeps later visits from adding the
        /// names again.
        /// </summary>
        private void cb_Enter(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            ComboBoxTagInfo cbti = (ComboBoxTagInfo)cb.Tag;
            if (cbti.ListFilled == false)
            {
                PpInstructionArgumentData ArgData = InstructionArgumentDatas[cbti.Index];
                this.FillArgumentList(cb, ArgData);
                cbti.ListFilled = true;
            }
        }

        /// <summary>
        /// Appends to cb the names of task data that match the argument's data type, leaving out
        /// the name the box now shows because that name is already an entry. Names are gathered in
        /// a hidden Sorted ComboBox and copied over. They therefore arrive in alphabetical order
        /// after the entries FillInstArgumentPanel placed, including any create-new entry.
        /// </summary>
        private void FillArgumentList(ComboBox cb, PpInstructionArgumentData ArgumentData)
        {
            ComboBox TmpCB = new ComboBox();
            TmpCB.Sorted = true;
            TmpCB.DropDownStyle = ComboBoxStyle.DropDownList;
            Station vLocalStation = (Station)Project.ActiveProject;
            // The task is found again in the active station using the indices saved in
            // UpdateControl; these must still be valid for the active project.
            RsTask Task = vLocalStation.Irc5Controllers[this._ControllerIndex].Tasks[this._TaskIndex];
            // The trimmed current text is excluded in every branch, so it is not listed twice.
            string ToExclude = cb.Text.Trim();
            if (ArgumentData.DataType == "tooldata")
            {
                RsDataDeclaration[] Declarations = Task.FindDataDeclarationsByType(typeof(RsToolData));
                for (int i = 0; i < Declarations.Length; i++)
                {
                    RsToolData Declaration = (RsToolData)Declarations[i];
                    if (ToExclude != Declaration.Name)
                    {
                        TmpCB.Items.Add(Declaration.Name);
                    }
                }
            }
            else if (ArgumentData.DataType == "wobjdata")
            {
                RsDataDeclaration[] Declarations = Task.FindDataDeclarationsByType(typeof(RsWorkObject));
                for (int i = 0; i < Declarations.Length; i++)
                {
                    RsWorkObject Declaration = (RsWorkObject)Declarations[i];
                    if (ToExclude != Declaration.Name)
                    {
                        TmpCB.Items.Add(Declaration.Name);
                    }
                }
            }
            // here additional types are handled
            else if (ArgumentData.DataType == "robtarget")
            {
                // Synced robtargets come from LgTask already sorted and with ToExclude removed.
                if (ArgumentData.SyncReferencedData)
                {
                    LgTask lgTask = new LgTask(Task);
                    ArrayList relevantDataNames = lgTask.GetDataNamesByTypeAsSortedList(ArgumentData.DataType, true, ArgumentData.SyncReferencedData, ToExclude);
                    for (int m = 0; m < relevantDataNames.Count; m++)
                    {
                        TmpCB.Items.Add((string)relevantDataNames[m]);
                    }
                }
                else
                {
                    // With a current target and an InstructionType other than 256, only targets
                    // are offered that share that target's work object and have the same
                    // instruction type. The work object is taken from the first target that uses
                    // the current robtarget.
                    if (!string.IsNullOrEmpty(ToExclude) && ArgumentData.InstructionType != (int)LgTarget.e_InstructionType.None)
                    {
                        RsTarget[] targetsWithSelectedRobTarget = Task.FindTargetsByRobTarget(ToExclude);
                        // When no target uses the current robtarget, the method returns before
                        // copying anything, and the list gets no names.
                        if (targetsWithSelectedRobTarget.Length <= 0)
                            return;
                        RsTarget[] targets = Task.FindTargetsByWorkObject(targetsWithSelectedRobTarget[0].WorkObject);
                        if (targets.Length <= 0)
                            return;

                        for (int i = 0; i < targets.Length; i++)
                        {
                            if (ToExclude != targets[i].RobTarget.Name)
                            {
                                LgTarget LgTarget = new LgTarget(targets[i]);
                                if (LgTarget.InstructionType == ArgumentData.InstructionType)
                                    TmpCB.Items.Add(targets[i].RobTarget.Name);
                            }
                        }
                    }
                    else
                    {
                        // Without a current target, or for InstructionType 256, every target of
                        // the task whose TargetReferenceType is 0 is offered.
                        foreach (RsTarget RobTarget in Task.Targets)
                        {
                            if (ToExclude != RobTarget.RobTarget.Name)
                            {
                                LgTarget LgTarget = new LgTarget(RobTarget);
                                if (LgTarget.TargetReferenceType == 0)
                                {
                                    TmpCB.Items.Add(RobTarget.RobTarget.Name);
                                }
                            }
                        }
                    }
                }
            }
            else if (ArgumentData.DataType == "jointtarget")
            {
                RsDataDeclaration[] Declarations = Task.FindDataDeclarationsByType(typeof(RsJointTarget));
                for (int i = 0; i < Declarations.Length; i++)
                {
                    RsJointTarget Declaration = (RsJointTarget)Declarations[i];
                    if (ToExclude != Declaration.Name)
                    {
                        TmpCB.Items.Add(Declaration.Name);
                    }
                }
            }
            else
            {
                // Other data types are looked up by type name. The hashtable values are the data
                // names, and its unordered enumeration is why the sorted temporary box matters.
                LgTask lgTask = new LgTask(Task);
                System.Collections.Hashtable HT = lgTask.GetDataNamesByTypeName(ArgumentData.DataType, true, ArgumentData.SyncReferencedData);
                foreach (DictionaryEntry DE in HT)
                {
                    if (ToExclude != (string)DE.Value)
                    {
                        TmpCB.Items.Add((string)DE.Value);
                    }
                }
            }
            for (int i = 0; i < TmpCB.Items.Count; i++)
            {
                cb.Items.Add((string)TmpCB.Items[i]);
            }
        }

        /// <summary>
        /// Handles a user selection. It runs the create-new dialog when that entry is picked, then
        /// records the edit and checks again whether Apply may be enabled.
        /// </summary>
        private void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_SetValues)
            {
                // Clearing _SetValues and detaching this handler stop the SelectedIndex
                // assignments below, and those in UpdateParameterGroup, from re-entering this
                // method.
                _SetValues = false;
                ComboBox cb = (ComboBox)sender;
                // deactivates tempoarily the change event handler
                cb.SelectedIndexChanged -= cb_SelectedIndexChanged;
                //----------------------------------------
                ComboBoxTagInfo cbti = (ComboBoxTagInfo)cb.Tag;
                PpInstructionArgumentData ArgData = InstructionArgumentDatas[cbti.Index];
                //----------------------------------------
                if (cb.DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    // A DropDownList box is checked by its selected item, and an editable DropDown
                    // box by its text.
                    if ((string)cb.SelectedItem == ResManager.GetString("CREATE_NEW_GEN_DATA"))
                    {
                        Station vLocalStation = (Station)Project.ActiveProject;
                        RsTask Task = vLocalStation.Irc5Controllers[this._ControllerIndex].Tasks[this._TaskIndex];
                        // Opens the modal create dialog at the mouse position, for the current
                        // argument and task.
                        FormCreateGenData CreateForm = new FormCreateGenData(Task, ResManager.GetString("CREATE_NEW_GEN_DATA"), ArgData, string.Empty, new System.Drawing.Point(
                            Control.MousePosition.X, Control.MousePosition.Y));
                        if (CreateForm.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
                        {
                            // CreateGenData is raised twice: once before CreateData with the event
                            // data as constructed, and once after it with Action set to
                            // ChangePpProcess, whether or not creation succeeded.
                            PathViewEventData pvd = new PathViewEventData(0, _Header + " Create: " + CreateForm.DataName);
                            if (_CreateGenDataEventDelegate != null) _CreateGenDataEventDelegate(this, pvd);
                            if (CreateForm.CreateData() == true)
                            {
                                // The new name is appended and selected; once the list has been
                                // filled, it lands after the sorted names.
                                cb.Items.Add(CreateForm.DataName);
                                cb.SelectedIndex = cb.Items.Count - 1;
                            }
                            else
                            {
                                // A failed creation, like a cancelled dialog, restores the
                                // previous selection, so the create-new entry never stays
                                // selected.
                                cb.SelectedIndex = cbti.LastSelectedIndex;
                            }
                            pvd.Action = (int)eAction.ChangePpProcess;
                            if (_CreateGenDataEventDelegate != null) _CreateGenDataEventDelegate(this, pvd);
                        }
                        else
                        {
                            cb.SelectedIndex = cbti.LastSelectedIndex;
                        }
                    }
                }
                else
                {
                    // Same create-new flow for editable boxes, where the entry is matched by the
                    // box text.
                    if (cb.Text == ResManager.GetString("CREATE_NEW_GEN_DATA"))
                    {
                        Station vLocalStation = (Station)Project.ActiveProject;
                        RsTask Task = vLocalStation.Irc5Controllers[this._ControllerIndex].Tasks[this._TaskIndex];
                        FormCreateGenData CreateForm = new FormCreateGenData(Task, ResManager.GetString("CREATE_NEW_GEN_DATA"), ArgData, string.Empty, new System.Drawing.Point(Control.MousePosition.X,
                           Control.MousePosition.Y));
                        if (CreateForm.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
                        {
                            PathViewEventData pvd = new PathViewEventData(0, _Header + " Create: " + CreateForm.DataName);
                            if (_CreateGenDataEventDelegate != null) _CreateGenDataEventDelegate(this, pvd);
                            if (CreateForm.CreateData() == true)
                            {
                                cb.Items.Add(CreateForm.DataName);
                                cb.SelectedIndex = cb.Items.Count - 1;
                            }
                            else
                            {
                                cb.SelectedIndex = cbti.LastSelectedIndex;
                            }
                            pvd.Action = (int)eAction.ChangePpProcess;
                            if (_CreateGenDataEventDelegate != null) _CreateGenDataEventDelegate(this, pvd);
                        }
                        else
                        {
                            cb.SelectedIndex = cbti.LastSelectedIndex;
                        }
                    }
                }
                //----------------------------------------
                if (cb.Focused && cb.SelectedIndex != cbti.LastSelectedIndex)
                {
                    // Counts as an edit only when the box has focus and the index really changed.
                    // A create-new that was reverted to the same index is therefore not an edit.
                    this.Action = (int)eAction.ModifyInstrArguments;
                    // Picking a value in an optional argument that shares a parameter group with
                    // others resets the other members of that group to their first entry.
                    if (ArgData.Optional & ArgData.ParameterGroupCount > 1)
                    {
                        UpdateParameterGroup(ArgData);
                    }
                    this.UpdateInstructionArgumentDatas();
                    // Apply is enabled only while every required, modifiable argument has a value.
                    m_Apply.Enabled = InstructionArgumentsComplete();
                }
                // Saved even when nothing counted as an edit, so the next revert and the next
                // change test compare against the current selection.
                cbti.LastSelectedIndex = cb.SelectedIndex;
                //----------------------------------------
                // activates the change event handler
                cb.SelectedIndexChanged += cb_SelectedIndexChanged;
                //----------------------------------------
                _SetValues = true;
            }
        }

        /// <summary>
        /// Resets every other argument in InstArgData's parameter group to index 0, which is the
        /// empty entry for an optional list. The group starts at ArgumentIndex -
        /// ParameterGroupIndex and has ParameterGroupCount members. For example, ArgumentIndex 5,
        /// ParameterGroupIndex 2 and count 3 give arguments 3 to 5, so 3 and 4 are reset.
        /// ArgumentIndex is used as a position in InstructionArgumentDatas.
        /// </summary>
        private void UpdateParameterGroup(PpInstructionArgumentData InstArgData)
        {
            int startIndex = InstArgData.ArgumentIndex - InstArgData.ParameterGroupIndex;
            int endIndex = startIndex + InstArgData.ParameterGroupCount - 1;
            int DataCount = InstructionArgumentDatas.Length;
            for (int i = startIndex; i <= endIndex; i++)
            {
                if (i != InstArgData.ArgumentIndex)
                {
                    ComboBox cb = m_InstArgs.Controls[i + DataCount] as ComboBox;
                    ComboBoxTagInfo cbti = cb.Tag as ComboBoxTagInfo;
                    // The change event this fires is ignored because the caller has cleared
                    // _SetValues. For the same reason, LastSelectedIndex is updated here by hand.
                    cb.SelectedIndex = 0;
                    cbti.LastSelectedIndex = cb.SelectedIndex;
                }
            }
        }

        /// <summary>
        /// Handles text changes in an editable box while _SetValues is true. The handler is
        /// detached while it runs, so rewriting cb.Text does not call it again.
        /// </summary>
        private void cb_TextChanged(object sender, EventArgs e)
        {
            if (_SetValues)
            {
                ComboBox cb = (ComboBox)sender;
                // deactivates tempoarily the change event handler
                cb.TextChanged -= cb_TextChanged;
                //----------------------------------------
                ComboBoxTagInfo cbti = (ComboBoxTagInfo)cb.Tag;
                // Acts only when the selected index still equals the one last recorded in the tag.
                if ((cbti.LastSelectedIndex == cb.SelectedIndex))
                {
                    PpInstructionArgumentData ArgData = InstructionArgumentDatas[cbti.Index];
                    string Str = cb.Text.Trim();
                    if (Str.Length > 0)
                    {
                        if (ArgData.BaseDataType == "num")
                        {
                            // Num text that PpHelper.IsRapidNumValue accepts is rewritten into the
                            // form RapidNumValue returns. The last argument is true here and false
                            // in UpdateInstructionArgumentDatas.
                            if (PpHelper.IsRapidNumValue(Str))
                                cb.Text = PpHelper.RapidNumValue(Str, ArgData.InitValue, true);
                        }
                    }

                    this.UpdateInstructionArgumentDatas();
                    m_Apply.Enabled = InstructionArgumentsComplete();
                    this.Action = (int)eAction.ModifyInstrArguments;
                }
                // activates the change event handler
                cb.TextChanged += cb_TextChanged;
            }
        }

        /// <summary>
        /// Returns false when no arguments were loaded, or when any required and modifiable
        /// argument has an empty Value; optional and read-only arguments never block. It reads the
        /// stored values in InstructionArgumentDatas, so it reflects the most recent
        /// UpdateInstructionArgumentDatas.
        /// </summary>
        private bool InstructionArgumentsComplete()
        {
            if (InstructionArgumentDatas != null)
            {
                for (int i = 0; i < InstructionArgumentDatas.Length; i++)
                {
                    PpInstructionArgumentData ArgData = InstructionArgumentDatas[i];
                    if ((ArgData.Optional == false) && (ArgData.ModifyEnabled == true) &&
                        (ArgData.Value == string.Empty)) return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Re-lays out only while the handlers are active. While the panel is being rebuilt,
        /// UpdateControl calls LayoutArgControls itself.
        /// </summary>
        private void m_InstArgs_Layout(object sender, LayoutEventArgs e)
        {
            if (_SetValues)
            {
                LayoutArgControls();
            }
        }

        /// <summary>
        /// Places label i at x 0 and value control i at x w on the same row, both w wide, and then
        /// makes all of them visible. Rows are stacked by the value control's height plus 1 pixel.
        /// </summary>
        private void LayoutArgControls()
        {
            int ControlHeight = 20;

            if (m_InstArgs.Controls.Count > 0)
            {
                int w;
                // we need a vertical scroll bar
                if (m_InstArgs.ClientSize.Height < _ControlHeight * (m_InstArgs.Controls.Count / 2))
                {
                    // When rows of 20 pixels each would exceed the client height, 20 pixels are
                    // held back for the scroll bar. A 278-wide panel gives w = 129 in that case
                    // and w = 138 otherwise.
                    w = (m_InstArgs.Width - _ControlHeight) / 2;
                }
                else
                {
                    w = (m_InstArgs.Width - 2) / 2;
                }
                // Relies on InstructionArgumentDatas being non-null whenever the panel has
                // controls. This holds because FillInstArgumentPanel leaves the panel empty when
                // it is null.
                int InstructionDataCount = InstructionArgumentDatas.Length;
                int ryHeight = 0;

                for (int i = 0; i < InstructionDataCount; i++)
                {
                    // The value control is sized first and its size is copied to the label, so
                    // both columns match.
                    m_InstArgs.Controls[i + InstructionDataCount].Size = new System.Drawing.Size(w, ControlHeight);
                    m_InstArgs.Controls[i].Size = m_InstArgs.Controls[i + InstructionDataCount].Size;
                    m_InstArgs.Controls[i + InstructionDataCount].Location = new System.Drawing.Point(w, ryHeight);
                    m_InstArgs.Controls[i].Location = new System.Drawing.Point(0, ryHeight);
                    ryHeight += m_InstArgs.Controls[i + InstructionDataCount].Height + 1;
                    if (m_InstArgs.Controls[i + InstructionDataCount] is ComboBox)
                    {
                        ComboBox TmpCB = m_InstArgs.Controls[i + InstructionDataCount] as ComboBox;
                        // Makes the drop-down 5 pixels wider than the box.
                        if (TmpCB != null) TmpCB.DropDownWidth = TmpCB.Width + 5;
                    }
                }
                // Visible is set only after every control is placed, so the hidden controls from
                // FillInstArgumentPanel never show at their default position.
                for (int i = 0; i < InstructionDataCount; i++)
                {
                    m_InstArgs.Controls[i].Visible = true;
                    m_InstArgs.Controls[i + InstructionDataCount].Visible = true;
                }
            }
        }
        #endregion

        #region FormEditInst event code
        /// <summary>
        /// Custom accessors add or remove a handler without a lock. Each try combines the delegate
        /// last read with the new one. Interlocked.CompareExchange stores the result only if the
        /// field still holds the delegate that was read, and the loop retries otherwise, so
        /// concurrent subscribers are not lost.
        /// </summary>
        public event EditFormsCreateGenDataEvent CreateGenData
        {
            add
            {
                EditFormsCreateGenDataEvent CurrentCreateGenDataEventDelegate = _CreateGenDataEventDelegate;
                EditFormsCreateGenDataEvent PreviousCreateGenDataEventDelegate;
                do
                {
                    PreviousCreateGenDataEventDelegate = CurrentCreateGenDataEventDelegate;
                    EditFormsCreateGenDataEvent NextCreateGenDataEventDelegate = (EditFormsCreateGenDataEvent)(Delegate.Combine(PreviousCreateGenDataEventDelegate, value));
                    CurrentCreateGenDataEventDelegate = System.Threading.Interlocked.CompareExchange(ref _CreateGenDataEventDelegate, NextCreateGenDataEventDelegate, PreviousCreateGenDataEventDelegate);
                } while (CurrentCreateGenDataEventDelegate != PreviousCreateGenDataEventDelegate);
            }
            remove
            {
                EditFormsCreateGenDataEvent CurrentCreateGenDataEventDelegate = _CreateGenDataEventDelegate;
                EditFormsCreateGenDataEvent PreviousCreateGenDataEventDelegate;
                do
                {
                    PreviousCreateGenDataEventDelegate = CurrentCreateGenDataEventDelegate;
                    EditFormsCreateGenDataEvent NextCreateGenDataEventDelegate = (EditFormsCreateGenDataEvent)(Delegate.Remove(PreviousCreateGenDataEventDelegate, value));
                    CurrentCreateGenDataEventDelegate = System.Threading.Interlocked.CompareExchange(ref _CreateGenDataEventDelegate, NextCreateGenDataEventDelegate, PreviousCreateGenDataEventDelegate);
                } while (CurrentCreateGenDataEventDelegate != PreviousCreateGenDataEventDelegate);
            }
        }

        /// <summary>
        /// Raised by the Close button; uses the same lock-free add and remove as CreateGenData.
        /// </summary>
        public event FormEditInstEventHandler HideForm
        {
            add
            {
                FormEditInstEventHandler CurrentHideFormEventHandler = _HideFormEventHandler;
                FormEditInstEventHandler PreviousHideFormEventHandler;
                do
                {
                    PreviousHideFormEventHandler = CurrentHideFormEventHandler;
                    FormEditInstEventHandler NextHideFormEventHandler = (FormEditInstEventHandler)(Delegate.Combine(PreviousHideFormEventHandler, value));
                    CurrentHideFormEventHandler = System.Threading.Interlocked.CompareExchange(ref _HideFormEventHandler, NextHideFormEventHandler, PreviousHideFormEventHandler);
                } while (CurrentHideFormEventHandler != PreviousHideFormEventHandler);
            }
            remove
            {
                FormEditInstEventHandler CurrentHideFormEventHandler = _HideFormEventHandler;
                FormEditInstEventHandler PreviousHideFormEventHandler;
                do
                {
                    PreviousHideFormEventHandler = CurrentHideFormEventHandler;
                    FormEditInstEventHandler NextHideFormEventHandler = (FormEditInstEventHandler)(Delegate.Remove(PreviousHideFormEventHandler, value));
                    CurrentHideFormEventHandler = System.Threading.Interlocked.CompareExchange(ref _HideFormEventHandler, NextHideFormEventHandler, PreviousHideFormEventHandler);
                } while (CurrentHideFormEventHandler != PreviousHideFormEventHandler);
            }
        }

        /// <summary>
        /// Raised by Apply after the values have been written back into InstructionArgumentDatas;
        /// uses the same accessor pattern.
        /// </summary>
        public event FormEditInstEventHandler ApplyPressed
        {
            add
            {
                FormEditInstEventHandler CurrentApplyPressedEventHandler = _ApplyPressedEventHandler;
                FormEditInstEventHandler PreviousApplyPressedEventHandler;
                do
                {
                    PreviousApplyPressedEventHandler = CurrentApplyPressedEventHandler;
                    FormEditInstEventHandler NextApplyPressedEventHandler = (FormEditInstEventHandler)(Delegate.Combine(PreviousApplyPressedEventHandler, value));
                    CurrentApplyPressedEventHandler = System.Threading.Interlocked.CompareExchange(ref _ApplyPressedEventHandler, NextApplyPressedEventHandler, PreviousApplyPressedEventHandler);
                } while (CurrentApplyPressedEventHandler != PreviousApplyPressedEventHandler);
            }
            remove
            {
                FormEditInstEventHandler CurrentApplyPressedEventHandler = _ApplyPressedEventHandler;
                FormEditInstEventHandler PreviousApplyPressedEventHandler;
                do
                {
                    PreviousApplyPressedEventHandler = CurrentApplyPressedEventHandler;
                    FormEditInstEventHandler NextApplyPressedEventHandler = (FormEditInstEventHandler)(Delegate.Remove(PreviousApplyPressedEventHandler, value));
                    CurrentApplyPressedEventHandler = System.Threading.Interlocked.CompareExchange(ref _ApplyPressedEventHandler, NextApplyPressedEventHandler, PreviousApplyPressedEventHandler);
                } while (CurrentApplyPressedEventHandler != PreviousApplyPressedEventHandler);
            }
        }

        /// <summary>
        /// Defines the signature of the Delegate <see cref="FormEditInstEventHandler"/> required for a method that performs operations in the FormEditInst class.
        /// </summary>
        /// <param name="r">The sender to which the method attaches the event.</param>
        /// <param name="e">The event to be attached.</param>
        public delegate void FormEditInstEventHandler(object r, System.EventArgs e);
        #endregion
    }
}
