/*
 * Builds a tool window that pairs five ItemListView lists, collected in ItemLists, with a command
 * bar docked along the top. Construction order matters: InitializeComponent loads the image list,
 * BuildControls creates the timers, tooltip and lists, InitToolStrip then builds the toolbar from
 * those pieces, and only after that can ItemLists.Show read the toolbar height. Every toolbar
 * button created here sends its clicks to the shared cmd_ExecuteCommand handler. Commands borrowed
 * from RobotStudio by id are not wired that way; their effect is caught afterwards through
 * UIEnvironment.ExecutedCommand.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Resources;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Runtime.InteropServices;
namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    public partial class PathView : UserControl
    {
        #region column setup for Listview

        private System.ComponentModel.IContainer components;
        private ppUserControls.ItemListView m_ItemView1;

        /// <summary>
        /// Images are looked up here by resource name (not by number) for the buttons built by
        /// AddCommandBarButtonById3, AddCommandBarButtonAsCheckboxById and
        /// AddCommandBarButtonById2.
        /// </summary>
        ResourceManager m_Icons = new ResourceManager("DRAVEVIO.Robotics.RSPP.Machining.Properties.PathViewImages", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Holds all five list views: m_ItemView1 at position 0, followed by the four views created
        /// in BuildControls.
        /// </summary>
        public PathItemLists ItemLists;

        public int ProjectObjectChangedCount;

        private bool _toolIndicatorEnabled;

        #endregion

        #region tool strip setup

        private ContextMenuStrip m_Menu;
        private ToolBarControl m_ToolStrip;
        /// <summary>
        /// Each dialog field from here down has its own bool flag beside it. Dispose calls
        /// CleanUpUsedForms for these dialogs before the container components are released.
        /// </summary>
        private RobotConfigurationTools.SetRobotConfig m_SetRobConfForm;
        private bool _ShowRobConfForm;
        private EditForms.FormEditInst m_EditInst;
        private bool _ShowEditInst;
        private EditForms.FormEditTarget m_EditTarget;
        private bool _ShowEditTarget;
        private EditForms.FormEditAxesValues m_EditAxesValues;
        private bool _ShowEditAxesValues;
        private CreateForms.FormCreateProcCall m_CreateProcCall;
        private bool _CreateProcCallShown;
        private CreateForms.FormCreateAbsInst m_CreateAbsInst;
        private bool _CreateAbsInstShown;
        private CreateForms.FormCreateNewPath m_CreateNewPath;
        private bool _CreateNewPathShown;
        private CreateForms.FormCreateMachiningcInst m_CreateMachiningInst;
        private bool _CreateMachiningInstShown;
        private CreateForms.FormCreateAirInst m_CreateAirInst;
        private bool _CreateAirInstShown;
        private CreateForms.FormCreateActionInst m_CreateActionInst;
        private bool _CreateActionInstShown;
        private EditForms.FormModifyOffset m_ModifyOffset;
        private bool _ModifyOffsetShown;
        private EditForms.FormModifyRcsPos m_ModifyRcsPos;
        private bool _ModifyRcsPosShown;
        private EditForms.FormModifyRcsRot m_ModifyRcsRot;
        private bool _ModifyRcsRotShown;
        private EditForms.FormModifyExtAxes m_ModifyExtAxes;
        private bool _ModifyExtAxesShown;
        private EditForms.FormModifyInterpolateExtAxes m_ModifyInterpolateExtAxes;
        private bool _ModifyInterpolateExtAxesShown;

        private ToolTip m_PathViewToolTip;
        private CommandBarComboBox m_MoveToSpeed;

        /// <summary>
        /// Nine fixed values in ascending order, from 0.01 up to 0.2.
        /// </summary>
        private double[] _AppDepOffsetArray = new double[] { 0.01, 0.02, 0.03, 0.04, 0.05, 0.075, 0.1, 0.15, 0.2 };

        private IndicatorObject m_ToolIndicator;

        /// <summary>
        /// AddConfigTools creates this from the toolbar image list and the three arm, wrist and
        /// tool configuration buttons.
        /// </summary>
        RobotConfigurationTools.ToolBarConfigSetting m_ActiveConfigSetting;

        /// <summary>
        /// InitializeComponent fills this list with thirty images at positions 0 to 29, all with
        /// empty keys, so they can only be reached by number. Asking for a number outside that
        /// range throws.
        /// </summary>
        ImageList il_ToolBar;
        bool _AutoConficCalcOn;

        private CommandBarHeader m_SelectedObjectName;

        /// <summary>
        /// Static, so every PathView instance shares this one value.
        /// </summary>
        public static bool MouseButtenRightPressed;

        Quantity m_LengthQuantity = Quantity.Length;
        Quantity m_AngleQuantity = Quantity.Angle;

        /// <summary>
        /// Set to -1 in the constructor once the toolbar exists.
        /// </summary>
        private int _ControllerIndex;

        private string undoNameLastSimulation;
        private bool _StopButtonActive;
        /// <summary>
        /// BuildControls creates both timers stopped: the operation timer ticks every 100 ms and
        /// the simulation timer every 2000 ms.
        /// </summary>
        private System.Windows.Forms.Timer _StartOperationTimer;
        private System.Windows.Forms.Timer _StartSimulationTimer;
        private bool _RetrySimulationStart;
        private bool _RetrySimulationNextTick;
        private string _StartOperationId;
        private bool bPathTargetShownBefore;
        public bool IsActive;
        private bool _EnableReSize = true;
        #endregion

        #region constructor
        public PathView()
        {
            InitializeComponent();
            m_Menu.Items.Clear(); // Clear here to remove (hide) items created in the designer
            ToolIndicatorEnabled = true; // Show the tool by default

            // BuildControls must run before InitToolStrip, because InitToolStrip uses the tooltip
            // created there. InitToolStrip in turn must run before ItemLists.Show, which needs the
            // toolbar height.
            BuildControls();
            InitToolStrip();
            ItemLists.Show(m_ToolStrip.Height, this.Width);
            this._ControllerIndex = -1;
            // Commands cannot run straight after construction, because the toolbar is switched off
            // here.
            m_ToolStrip.Enabled = false;
            // The Layout handler is attached last, once all child controls and the toolbar exist.
            this.Layout += new LayoutEventHandler(PathView_Layout);

            
        }
        #endregion

        #region BuildControls
        private void BuildControls()
        {            
            this.SuspendLayout();
            //
            // timer controls
            //
            this._StartOperationTimer = new System.Windows.Forms.Timer(this.components);
            // The timers are created with the components container, so Dispose releases them
            // together with it.
            this._StartOperationTimer.Enabled = false;
            this._StartOperationTimer.Stop();
            this._StartOperationTimer.Interval = 100;
            this._StartOperationTimer.Tick += new EventHandler(_StartOperationTimer_Tick);

            this._StartSimulationTimer = new System.Windows.Forms.Timer(this.components);
            this._StartSimulationTimer.Enabled = false;
            this._StartSimulationTimer.Stop();
            this._StartSimulationTimer.Interval = 2000;
            this._StartSimulationTimer.Tick += new EventHandler(_StartSimulationTimer_Tick);
            //
            // ItemView_1
            //
            ItemLists = new PathItemLists();
            // All five views attach the same seven handlers, so events from any list arrive at one
            // shared set of PathView methods.
            m_ItemView1.SetViewActive += ItemView_SetViewActive;
            m_ItemView1.ReActivateView += ItemView_ReActivateView;
            m_ItemView1.ShowMenu += ItemView_ShowMenu;
            m_ItemView1.ItemDoubleClick += this.ItemView_ItemDoubleClick;
            m_ItemView1.TargetSelected += ItemView_TargetSelected;
            m_ItemView1.AnyClick += ItemView_AnyClick;
            m_ItemView1.UpdateToolbar += ItemView_UpdateToolbar;
            // The designer view is renamed so that the five views are named ItemView_0 through
            // ItemView_4 in list order.
            m_ItemView1.Name = "ItemView_0";
            ItemLists.List.Add(m_ItemView1);
            //
            // additional ItemViews
            //
            for (int index = 1; index <= 4; index++)
            {
                ppUserControls.ItemListView ItemView_Forth = new ppUserControls.ItemListView(index);
                ItemView_Forth.Name = "ItemView_" + index.ToString();
                // m_ItemView1 was already added to Controls in InitializeComponent, so only the
                // new views are added here.
                this.Controls.Add(ItemView_Forth);
                ItemView_Forth.Anchor = m_ItemView1.Anchor;
                // Each new view takes the designer view's size, 648 by 56.
                ItemView_Forth.Size = m_ItemView1.Size;
                ItemView_Forth.SetViewActive += ItemView_SetViewActive;
                ItemView_Forth.ReActivateView += ItemView_ReActivateView;
                ItemView_Forth.ShowMenu += ItemView_ShowMenu;
                ItemView_Forth.ItemDoubleClick += this.ItemView_ItemDoubleClick;
                ItemView_Forth.TargetSelected += ItemView_TargetSelected;
                ItemView_Forth.AnyClick += ItemView_AnyClick;
                ItemView_Forth.UpdateToolbar += ItemView_UpdateToolbar;
                ItemView_Forth.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
                ItemLists.List.Add(ItemView_Forth);
            }            
            m_PathViewToolTip = new ToolTip();
            m_PathViewToolTip = new ToolTip(this.components);

            // Passing true runs the layout that was held back while the controls were added.
            this.ResumeLayout(true);
        }
        #endregion

        #region methods of the User Control

        private void PathView_Load(object sender, EventArgs e)
        {
        }

        #region Dispose()
        /// <summary>
        /// CleanUpUsedForms runs on every call, including when disposing is false, and the view
        /// stops following the host's commands. Only the container, which owns the timers, menu,
        /// image list and tooltip, depends on disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            CleanUpUsedForms();
            UIEnvironment.ExecutedCommand -= new ExecutedCommandEventHandler(UIEnvironment_ExecutedCommand);
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #endregion

        #region helping methods to setup the control
        /// <summary>
        /// Designer setup: creates the container, the context menu, the first list view and the
        /// toolbar image list.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PathView));
            this.m_Menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_ItemView1 = new DRAVEVIO.Robotics.RSPP.Machining.ppUserControls.ItemListView();
            this.il_ToolBar = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // m_Menu
            // 
            this.m_Menu.Name = "m_Menu";
            this.m_Menu.Size = new System.Drawing.Size(61, 4);
            // 
            // m_ItemView1
            // 
            this.m_ItemView1.ActiveIndex = -1;
            this.m_ItemView1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_ItemView1.IsActive = false;
            this.m_ItemView1.Location = new System.Drawing.Point(-12, 52); // Out of sight
            this.m_ItemView1.Name = "m_ItemView1";
            this.m_ItemView1.Size = new System.Drawing.Size(648, 56);
            this.m_ItemView1.TabIndex = 9;
            this.m_ItemView1.TaskName = "";
            // 
            // il_ToolBar
            // 
            this.il_ToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_ToolBar.ImageStream")));
            this.il_ToolBar.TransparentColor = System.Drawing.Color.Transparent;
            this.il_ToolBar.Images.SetKeyName(0, "");
            this.il_ToolBar.Images.SetKeyName(1, "");
            this.il_ToolBar.Images.SetKeyName(2, "");
            this.il_ToolBar.Images.SetKeyName(3, "");
            this.il_ToolBar.Images.SetKeyName(4, "");
            this.il_ToolBar.Images.SetKeyName(5, "");
            this.il_ToolBar.Images.SetKeyName(6, "");
            this.il_ToolBar.Images.SetKeyName(7, "");
            this.il_ToolBar.Images.SetKeyName(8, "");
            this.il_ToolBar.Images.SetKeyName(9, "");
            this.il_ToolBar.Images.SetKeyName(10, "");
            this.il_ToolBar.Images.SetKeyName(11, "");
            this.il_ToolBar.Images.SetKeyName(12, "");
            this.il_ToolBar.Images.SetKeyName(13, "");
            this.il_ToolBar.Images.SetKeyName(14, "");
            this.il_ToolBar.Images.SetKeyName(15, "");
            this.il_ToolBar.Images.SetKeyName(16, "");
            this.il_ToolBar.Images.SetKeyName(17, "");
            this.il_ToolBar.Images.SetKeyName(18, "");
            this.il_ToolBar.Images.SetKeyName(19, "");
            this.il_ToolBar.Images.SetKeyName(20, "");
            this.il_ToolBar.Images.SetKeyName(21, "");
            this.il_ToolBar.Images.SetKeyName(22, "");
            this.il_ToolBar.Images.SetKeyName(23, "");
            this.il_ToolBar.Images.SetKeyName(24, "");
            this.il_ToolBar.Images.SetKeyName(25, "");
            this.il_ToolBar.Images.SetKeyName(26, "");
            this.il_ToolBar.Images.SetKeyName(27, "");
            this.il_ToolBar.Images.SetKeyName(28, "");
            this.il_ToolBar.Images.SetKeyName(29, "");
            // 
            // PathView
            // 
            this.Controls.Add(this.m_ItemView1);
            this.Name = "PathView";
            this.Size = new System.Drawing.Size(624, 136);
            this.Load += new System.EventHandler(this.PathView_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds the toolbar groups from left to right, with separators between them: view tools,
        /// orientation copy and apply, robot and tool at target, create and edit menus,
        /// configuration, execution, the speed box and finally the header for the selected object
        /// name.
        /// </summary>
        private void InitToolStrip()
        {
            //
            // Main Toolstrip where the commands are
            //
            this.m_ToolStrip = new ToolBarControl();

            CommandBar m_CommandBar = m_ToolStrip.CommandBar;

            // This button shows as a checkbox, and its state comes from ToolIndicatorEnabled.
            AddCommandBarButtonAsCheckboxById(m_CommandBar, "PTH_TOOLBAR_ENABLE_TOOL_INDICATOR", "PTH_TOOLBAR_ENABLE_TOOL_INDICATOR_HELP", "EnableToolIndicator");
            AddCommandBarButtonById3(m_CommandBar, "PTH_TOOLBAR_SET_VIEW_CENTER", "PTH_TOOLBAR_SET_VIEW_CENTER_HELP", "ViewViewCenter", "Simulation");
            AddCommandBarButtonById3(m_CommandBar, "PTH_TOOLBAR_SELECT_ALL_PATHS", "PTH_TOOLBAR_SELECT_ALL_PATHS_HELP", "SelectAllPaths", "Simulation");
            m_CommandBar.Controls.Add(new CommandBarSeparator());

            // These are existing RobotStudio commands taken by id, so clicking them does not reach
            // cmd_ExecuteCommand. UIEnvironment_ExecutedCommand reacts after they have run.
            AddRSCommandToCommandBar(m_CommandBar, "ModifyCopyOrientation");
            AddRSCommandToCommandBar(m_CommandBar, "ModifyApplyOrientation");
            
            m_CommandBar.Controls.Add(new CommandBarSeparator());

            AddRSCommandToCommandBar(m_CommandBar, "ViewRobotAtTarget");
            AddRSCommandPopupToCommandBar(m_CommandBar, "MenuToolAtTarget");

            m_CommandBar.Controls.Add(new CommandBarSeparator());

            ToolBarAddCreateTools(m_CommandBar);
            ToolBarAddEditTools(m_CommandBar);
            
            m_CommandBar.Controls.Add(new CommandBarSeparator());

            AddConfigTools(m_CommandBar);
            
            m_CommandBar.Controls.Add(new CommandBarSeparator());

            AddExecTools(m_CommandBar);

            m_CommandBar.Controls.Add(new CommandBarSeparator());
            //
            // Find maximum MoveTo Speed for MoveTo function
            //
            m_MoveToSpeed = new CommandBarComboBox("MoveToSpeed");
            m_MoveToSpeed.Width = 75;
            CommandBarComboBoxItem m_Slowest = new CommandBarComboBoxItem("Slowest");
            m_MoveToSpeed.Items.Add(m_Slowest);
            CommandBarComboBoxItem m_Slow = new CommandBarComboBoxItem("Slow");
            m_MoveToSpeed.Items.Add(m_Slow);
            CommandBarComboBoxItem m_Normal = new CommandBarComboBoxItem("Normal");
            m_MoveToSpeed.Items.Add(m_Normal);
            CommandBarComboBoxItem m_Fast = new CommandBarComboBoxItem("Fast");
            m_MoveToSpeed.Items.Add(m_Fast);
            CommandBarComboBoxItem m_Fastest = new CommandBarComboBoxItem("Fastest");
            m_MoveToSpeed.Items.Add(m_Fastest);
            m_MoveToSpeed.SelectedIndex = 2;
            m_MoveToSpeed.Caption = "MoveToSpeed";
            m_MoveToSpeed.HelpText = "MoveTo Speed Control";            
            m_CommandBar.Controls.Add(m_MoveToSpeed);
            m_CommandBar.Controls.Add(new CommandBarSeparator());
            //
            // Setup Tool tip for command controls
            //
            m_PathViewToolTip.RemoveAll();
            m_PathViewToolTip.AutomaticDelay = 500;
            m_PathViewToolTip.Active = true;

            // This header holds the name of the selected object; its help text comes from
            // ResManager.
            m_SelectedObjectName = new CommandBarHeader("SelectedObjectName");
            m_SelectedObjectName.HelpText = ResManager.GetString("TOOLTIP_SelectObjectName");
            m_CommandBar.Controls.Add(m_SelectedObjectName);

            // Once docked at the top, the toolbar's Height is what the constructor passes to
            // ItemLists.Show.
            this.Controls.Add(m_ToolStrip);
            this.m_ToolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_ToolStrip.Size = new System.Drawing.Size(ClientRectangle.Width, 24);
            this.m_ToolStrip.Dock = System.Windows.Forms.DockStyle.Top;

            // The handler is attached only after SelectedIndex is set to 2, so the starting
            // selection does not fire it.
            m_MoveToSpeed.SelectionChanged += new EventHandler(m_MoveToSpeed_SelectionChanged);

            //  When a command is executed for the modifying position or opientation
            //  select: Copy or Apply, the operation is not done immediately. Instead 
            //  the orientation of the target needs to be updated after translation of
            //  instruction data to robottarget and robjoint. For example the property
            //  IsConfigurationDefined must be false after applying of orientation.
            //
            UIEnvironment.ExecutedCommand += new ExecutedCommandEventHandler(UIEnvironment_ExecutedCommand);
        }

        
        /// <summary>
        /// While the simulator state is Running, any speed change is undone and the box returns to
        /// Normal at index 2. For example, picking Fastest during a simulation shows Normal again.
        /// </summary>
        void m_MoveToSpeed_SelectionChanged(object sender, EventArgs e)
        {
            if (Simulator.State == SimulationState.Running)
            {
                m_MoveToSpeed.SelectedIndex = 2;
            }
        }

        /// <summary>
        /// Both orientation commands refresh the target data views. Only Apply also marks the
        /// active target's configuration as undefined and rebuilds its motion item, when there is an
        /// active view whose active path item has a target.
        /// </summary>
        void UIEnvironment_ExecutedCommand(object sender, ExecutedCommandEventArgs e)
        {
            if ((e.Control.Id == "ModifyCopyOrientation") || (e.Control.Id == "ModifyApplyOrientation"))
            {
                if (e.Control.Id == "ModifyApplyOrientation" && ItemLists.ActiveView != null && ItemLists.ActiveView.ActivePathItem != null && ItemLists.ActiveView.ActivePathItem.HasTarget)
                {
                    // Update orientation data in InstructionData
                    ppUserControls.PathItem pathItem = ItemLists.ActiveView.ActivePathItem;
                    pathItem.LgTarget.Target.RobTarget.ConfigurationStatus = ConfigurationStatus.Undefined;
                    pathItem.UpdateMotionItem();
                }
                UpdateTargetDataViews();
            }
        }

        void m_MoveToSpeed_MouseHover(object sender, EventArgs e)
        {
            m_PathViewToolTip.Active = true;
        }
        
        /// <summary>
        /// Six create entries share this one menu. The number passed to each is its position in
        /// il_ToolBar, and -1 means no image.
        /// </summary>
        private void ToolBarAddCreateTools(CommandBar cb)
        {
            CommandBarPopup pop = new CommandBarPopup("PTH_TOOLBAR_CREATE", ResManager.GetString("PTH_TOOLBAR_CREATE"));
            pop.HelpText = ResManager.GetString("PTH_TOOLBAR_CREATE_TOOLTIP");
            AddCommandBarPopUpButtonById(pop, "PTH_TOOLBAR_CREATE_NEW_PATH", 9);
            AddCommandBarPopUpButtonById(pop, "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION", 8);
            AddCommandBarPopUpButtonById(pop, "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION", 8);
            AddCommandBarPopUpButtonById(pop, "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION", 8);
            AddCommandBarPopUpButtonById(pop, "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION", 8);
            AddCommandBarPopUpButtonById(pop, "PTH_TOOLBAR_CREATE_PROC_CALL", 8);                       
            cb.Controls.Add(pop);
        }

        private void ToolBarAddEditTools(CommandBar cb)
        {
            CommandBarPopup pop = new CommandBarPopup("PTH_TOOLBAR_EDIT", ResManager.GetString("PTH_TOOLBAR_EDIT"));
            pop.HelpText = ResManager.GetString("PTH_TOOLBAR_EDIT_TOOLTIP");
            // With -1, AddCommandBarPopUpButtonById skips setting an image, so the edit entries
            // show text only.
            AddCommandBarPopUpButtonById(pop, "PTH_TOOLBAR_EDIT_INSTRUCTION", -1);
            AddCommandBarPopUpButtonById(pop, "PTH_TOOLBAR_EDIT_TARGET", -1);
            AddCommandBarPopUpButtonById(pop, "PTH_TOOLBAR_EDIT_EXT_AXES", -1);
            cb.Controls.Add(pop);
        }

        /// <summary>
        /// Builds a menu with a check entry and a set entry, then three separate buttons. It looks
        /// those three up again by id in cb.Controls, so the ids must match exactly the ones just
        /// added.
        /// </summary>
        private void AddConfigTools(CommandBar cb)
        {
            CommandBarPopup pop = new CommandBarPopup("PTH_TOOLBAR_CONFIG", ResManager.GetString("PTH_TOOLBAR_CONFIG"));
            pop.HelpText = ResManager.GetString("PTH_TOOLBAR_CONFIG_TOOLTIP");
            AddCommandBarPopUpButtonById(pop, "PTH_TOOLBAR_CONFIG_CHECK", 24);
            AddCommandBarPopUpButtonById(pop, "PTH_TOOLBAR_CONFIG_SET", 5);            
            // Automatic configuration calculation starts switched off whenever the configuration
            // tools are built.
            _AutoConficCalcOn = false;
            cb.Controls.Add(pop);

            AddCommandBarButtonById(cb, "PTH_TOOLBAR_CONFIG_ARM", "PTH_TOOLBAR_CONFIG_ARM_HELP", 24);
            AddCommandBarButtonById(cb, "PTH_TOOLBAR_CONFIG_WRIST", "PTH_TOOLBAR_CONFIG_WRIST_HELP", 29);
            AddCommandBarButtonById(cb, "PTH_TOOLBAR_CONFIG_TOOL", "PTH_TOOLBAR_CONFIG_TOOL_HELP", 26);

            CommandBarButton armButton = (CommandBarButton)cb.Controls["PTH_TOOLBAR_CONFIG_ARM"];
            CommandBarButton wristButton = (CommandBarButton)cb.Controls["PTH_TOOLBAR_CONFIG_WRIST"];
            CommandBarButton toolButton = (CommandBarButton)cb.Controls["PTH_TOOLBAR_CONFIG_TOOL"];
            m_ActiveConfigSetting = new RobotConfigurationTools.ToolBarConfigSetting(il_ToolBar, armButton, wristButton, toolButton);            
        }

        /// <summary>
        /// Adds jump-to, move-to, simulate and stop, in that order. Their images come from m_Icons
        /// by name.
        /// </summary>
        private void AddExecTools(CommandBar cb)
        {
            AddCommandBarButtonById3(cb, "PTH_TOOLBAR_EXECUTE_JUMP_TO", "PTH_TOOLBAR_EXECUTE_JUMP_TO_HELP", "JumpToTarget", "");
            AddCommandBarButtonById3(cb, "PTH_TOOLBAR_EXECUTE_MOVE_TO", "PTH_TOOLBAR_EXECUTE_MOVE_TO_HELP", "MoveToMoveInstruction", "");
            AddCommandBarButtonById3(cb, "PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS", "PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS_HELP", "MoveAlongPathProcedure", "");
            AddCommandBarButtonById3(cb, "PTH_TOOLBAR_EXECUTE_STOP", "PTH_TOOLBAR_EXECUTE_STOP_HELP", "SimulationStop", "Simulation");
        }

        /// <summary>
        /// The caption is the resource text for Id. An image is taken from il_ToolBar only when
        /// ImageIndex is not -1.
        /// </summary>
        private void AddCommandBarPopUpButtonById(CommandBarPopup PopUp, string Id, int ImageIndex)
        {
            CommandBarButton cb = new CommandBarButton(Id, ResManager.GetString(Id));
            if (ImageIndex != -1)
            {
                Bitmap im = (Bitmap)il_ToolBar.Images[ImageIndex];
                cb.Image = im;
            }
            cb.Enabled = true;
            cb.ExecuteCommand += cmd_ExecuteCommand;
            PopUp.Controls.Add(cb);
        }

        /// <summary>
        /// The caption is looked up from Id, the help text from a separate key, and the image by
        /// name from m_Icons.
        /// </summary>
        private void AddCommandBarButtonById3(CommandBar cb, string Id, string HelpText, string ImageId, string Category)
        {
            CommandBarButton mycb = new CommandBarButton(Id);
            mycb.HelpText = ResManager.GetString(HelpText);
            mycb.Caption = ResManager.GetString(Id);
            mycb.Image = (Image)m_Icons.GetObject(ImageId);
            mycb.Enabled = true;
            mycb.ExecuteCommand += cmd_ExecuteCommand;
            cb.Controls.Add(mycb);
        }

        /// <summary>
        /// Like AddCommandBarButtonById3, but shown as a checkbox whose starting state copies
        /// ToolIndicatorEnabled.
        /// </summary>
        private void AddCommandBarButtonAsCheckboxById(CommandBar cb, string Id, string HelpText, string ImageId)
        {
            CommandBarButton mycb = new CommandBarButton(Id);
            mycb.HelpText = ResManager.GetString(HelpText);
            mycb.Caption = ResManager.GetString(Id);
            mycb.Image = (Image)m_Icons.GetObject(ImageId);
            mycb.Enabled = true;
            mycb.DisplayAsCheckBox = true;
            mycb.Checked = this.ToolIndicatorEnabled;
            mycb.ExecuteCommand += cmd_ExecuteCommand;
            cb.Controls.Add(mycb);
        }

        /// <summary>
        /// FromID returns RobotStudio's own button for that command id, which is added as it stands
        /// without a local handler.
        /// </summary>
        private void AddRSCommandToCommandBar(CommandBar cb, string IDinRS)
        {
            CommandBarButton _cmdBtn = CommandBarButton.FromID(IDinRS);
            cb.Controls.Add(_cmdBtn);
        }

        /// <summary>
        /// The same as AddRSCommandToCommandBar, but for a whole RobotStudio menu found by id.
        /// </summary>
        private void AddRSCommandPopupToCommandBar(CommandBar cb, string IDinRS)
        {
            CommandBarPopup _cmdPop = CommandBarPopup.FromID(IDinRS);
            cb.Controls.Add(_cmdPop);
        }

        /// <summary>
        /// The m_Icons resource here is an Icon, which is turned into a bitmap. Both caption and
        /// help text come from Id.
        /// </summary>
        private void AddCommandBarButtonById2(CommandBar cb, string Id, string IconId)
        {
            CommandBarButton mycb = new CommandBarButton(Id);
            Icon icon = (Icon)m_Icons.GetObject(IconId);
            mycb.Image = icon.ToBitmap();            
            mycb.HelpText = ResManager.GetString(Id);
            mycb.Caption = ResManager.GetString(Id);
            mycb.Enabled = true;
            mycb.ExecuteCommand += cmd_ExecuteCommand;
            cb.Controls.Add(mycb);
        }

        /// <summary>
        /// The image is taken by position in il_ToolBar, and the caption and help text come from
        /// two different resource keys.
        /// </summary>
        private void AddCommandBarButtonById(CommandBar cb, string Id, string HelpText, int ImageIndex)
        {
            CommandBarButton mycb = new CommandBarButton(Id);
            Bitmap im = (Bitmap)il_ToolBar.Images[ImageIndex];
            mycb.Image = im;
            mycb.HelpText = ResManager.GetString(HelpText);
            mycb.Caption = ResManager.GetString(Id);
            mycb.Enabled = true;
            mycb.ExecuteCommand += cmd_ExecuteCommand;
            cb.Controls.Add(mycb);
        }

        /// <summary>
        /// Places the button at position Index rather than at the end. The ToolTip text is used as
        /// given, not looked up in the resources.
        /// </summary>
        private void InsertCommandBarButton(CommandBar cb, int Index, string Id, int ImageIndex, string ToolTip)
        {
            CommandBarButton mycb = new CommandBarButton(Id);
            Bitmap im = (Bitmap)il_ToolBar.Images[ImageIndex];
            mycb.Image = im;
            mycb.HelpText = ToolTip;
            mycb.Enabled = true;
            mycb.ExecuteCommand += cmd_ExecuteCommand;
            cb.Controls.Insert(Index, mycb);
        }

        #endregion
    }
}
