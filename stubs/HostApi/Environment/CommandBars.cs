// Stand-in for the host's API: ribbon tabs, ribbon groups, command bars and their controls. Each
// control keeps its state itself and shows it on a tool strip item (a button, a drop-down, a combo
// box, a label or a separator) that the main window or a ToolBarControl places.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public partial class ChangeNotifyingCollection<T>
    {
        /// <summary>Raised after an item was added, removed or replaced.</summary>
        internal event EventHandler Changed;

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }

        private void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }

    public partial class CommandBarControlCollection
    {
        /// <summary>The control with the given id, or null when there is none.</summary>
        public CommandBarControl this[string id]
        {
            get
            {
                foreach (CommandBarControl control in this)
                {
                    if (control.Id == id) return control;
                }
                return null;
            }
        }
    }

    public partial class RibbonTab
    {
        public RibbonTab(string id, string caption)
        {
            Id = id;
            Caption = caption;
            Groups = new ChangeNotifyingCollection<RibbonGroup>();
            Groups.Changed += delegate { UIEnvironment.OnRibbonChanged(); };
        }

        public string Id { get; private set; }
        public string Caption { get; private set; }
        public ChangeNotifyingCollection<RibbonGroup> Groups { get; private set; }
    }

    public partial class RibbonGroup
    {
        public RibbonGroup(string id, string caption)
        {
            Id = id;
            Caption = caption;
            Controls = new CommandBarControlCollection();
            Controls.Changed += delegate { UIEnvironment.OnRibbonChanged(); };
        }

        public string Id { get; private set; }
        public string Caption { get; private set; }
        public Image Image { get; set; }
        public CommandBarControlCollection Controls { get; private set; }

        /// <summary>
        /// Sets the control's size for the ribbon's wide, medium and narrow states. The main window is
        /// always wide, so the first entry counts: Large shows the large image above the caption.
        /// </summary>
        public void SetControlLayout(CommandBarControl control, RibbonControlLayout[] layouts)
        {
            control.Layout = layouts != null && layouts.Length > 0 ? layouts[0] : RibbonControlLayout.Small;
        }
    }

    public partial class CommandBar
    {
        public CommandBar()
        {
            Controls = new CommandBarControlCollection();
        }

        public CommandBarControlCollection Controls { get; private set; }
    }

    public partial class ToolBarControl
    {
        public ToolBarControl()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            CommandBar = new CommandBar();
            CommandBar.Controls.Changed += delegate { FillItems(); };
            UIEnvironment.AddToolBar(this);
        }

        /// <summary>The controls shown on this tool strip.</summary>
        public CommandBar CommandBar { get; private set; }

        private void FillItems()
        {
            SuspendLayout();
            Items.Clear();
            foreach (CommandBarControl control in CommandBar.Controls)
            {
                Items.Add(control.ItemFor(false));
            }
            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) UIEnvironment.RemoveToolBar(this);
            base.Dispose(disposing);
        }
    }

    public partial class CommandBarControl
    {
        private string caption;
        private string helpText;
        private string disabledReason;
        private bool enabled = true;
        private Image image;
        private Image largeImage;
        private RibbonControlLayout layout = RibbonControlLayout.Small;
        private bool itemInMenu;

        /// <summary>The tool strip item that shows this control, once it was placed.</summary>
        internal ToolStripItem Item;

        protected CommandBarControl(string id, string caption)
        {
            Id = id;
            this.caption = caption;
        }

        public string Id { get; private set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value; Sync(); }
        }

        /// <summary>Shown as the tool tip.</summary>
        public string HelpText
        {
            get { return helpText; }
            set { helpText = value; Sync(); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value) return;
                enabled = value;
                Sync();
            }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Sync(); }
        }

        /// <summary>Shown instead of Image when the ribbon lays the control out large.</summary>
        public Image LargeImage
        {
            get { return largeImage; }
            set { largeImage = value; Sync(); }
        }

        internal RibbonControlLayout Layout
        {
            get { return layout; }
            set { layout = value; Sync(); }
        }

        /// <summary>Shown as the tool tip instead of the help text while the control is disabled.</summary>
        internal string DisabledReason
        {
            get { return disabledReason; }
            set
            {
                if (disabledReason == value) return;
                disabledReason = value;
                Sync();
            }
        }

        /// <summary>The item that shows this control on a tool strip, or in a drop-down menu when <paramref name="inMenu"/>.</summary>
        internal virtual ToolStripItem ItemFor(bool inMenu)
        {
            if (Item == null || itemInMenu != inMenu)
            {
                Item = CreateItem(inMenu);
                itemInMenu = inMenu;
            }
            Sync();
            return Item;
        }

        protected virtual ToolStripItem CreateItem(bool inMenu)
        {
            return inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
        }

        /// <summary>Writes the control's state onto its tool strip item.</summary>
        internal virtual void Sync()
        {
            if (Item == null) return;
            bool large = layout == RibbonControlLayout.Large && !itemInMenu;
            Item.Text = caption;
            Item.Enabled = enabled;
            Item.ToolTipText = !enabled && !string.IsNullOrEmpty(disabledReason) ? disabledReason : helpText;
            Item.Image = large && largeImage != null ? largeImage : image;
            Item.TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            Item.ImageScaling = large ? ToolStripItemImageScaling.None : ToolStripItemImageScaling.SizeToFit;
        }
    }

    public partial class CommandBarButton
    {
        private bool isChecked;

        public CommandBarButton(string id) : this(id, id) { }

        public CommandBarButton(string id, string caption) : base(id, caption) { }

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; Sync(); }
        }

        /// <summary>Marks a button that toggles; its Checked state shows as a pressed button or a checked menu item.</summary>
        public bool DisplayAsCheckBox { get; set; }

        public event ExecuteCommandEventHandler ExecuteCommand;

        /// <summary>Raised when the host asks whether the button is enabled; the handler sets e.Enabled.</summary>
        public event UpdateCommandUIEventHandler UpdateCommandUI;

        /// <summary>The host's own button for one of its commands, found by the command id.</summary>
        public static CommandBarButton FromID(string id)
        {
            return HostCommands.GetButton(id);
        }

        /// <summary>What a click does: runs the command's handlers, then tells UIEnvironment.ExecutedCommand.</summary>
        public void Execute()
        {
            if (!Enabled) return;
            ExecuteCommandEventHandler handler = ExecuteCommand;
            if (handler != null) handler(this, new ExecuteCommandEventArgs(Id));
            UIEnvironment.OnExecutedCommand(this);
        }

        internal void OnUpdateCommandUI(UpdateCommandUIEventArgs e)
        {
            UpdateCommandUIEventHandler handler = UpdateCommandUI;
            if (handler != null) handler(this, e);
        }

        protected override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripItem item = base.CreateItem(inMenu);
            item.Click += delegate { Execute(); };
            return item;
        }

        internal override void Sync()
        {
            base.Sync();
            ToolStripButton button = Item as ToolStripButton;
            if (button != null) button.Checked = isChecked;
            ToolStripMenuItem menuItem = Item as ToolStripMenuItem;
            if (menuItem != null) menuItem.Checked = isChecked;
        }
    }

    public partial class CommandBarPopup
    {
        public CommandBarPopup(string id, string caption) : base(id, caption)
        {
            Controls = new CommandBarControlCollection();
            Controls.Changed += delegate { FillDropDown(); };
        }

        /// <summary>The controls of the drop-down menu.</summary>
        public CommandBarControlCollection Controls { get; private set; }

        /// <summary>The host's own menu, found by its id.</summary>
        public static CommandBarPopup FromID(string id)
        {
            return HostCommands.GetPopup(id);
        }

        protected override ToolStripItem CreateItem(bool inMenu)
        {
            return inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripDropDownButton();
        }

        internal override ToolStripItem ItemFor(bool inMenu)
        {
            ToolStripItem item = base.ItemFor(inMenu);
            FillDropDown();
            return item;
        }

        private void FillDropDown()
        {
            ToolStripDropDownItem dropDown = Item as ToolStripDropDownItem;
            if (dropDown == null) return;
            dropDown.DropDownItems.Clear();
            foreach (CommandBarControl control in Controls)
            {
                dropDown.DropDownItems.Add(control.ItemFor(true));
            }
        }
    }

    public partial class CommandBarComboBox
    {
        private readonly ToolStripComboBox comboBox = new ToolStripComboBox();
        private bool filling;

        public CommandBarComboBox(string id) : base(id, id)
        {
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.SelectedIndexChanged += delegate
            {
                EventHandler handler = SelectionChanged;
                if (!filling && handler != null) handler(this, EventArgs.Empty);
            };
            Items = new ChangeNotifyingCollection<CommandBarComboBoxItem>();
            Items.Changed += delegate { FillComboBox(); };
            Item = comboBox;
        }

        public ChangeNotifyingCollection<CommandBarComboBoxItem> Items { get; private set; }

        public int SelectedIndex
        {
            get { return comboBox.SelectedIndex; }
            set { comboBox.SelectedIndex = value; }
        }

        public int Width
        {
            get { return comboBox.Width; }
            set { comboBox.Width = value; }
        }

        /// <summary>Raised when another item was selected.</summary>
        public event EventHandler SelectionChanged;

        internal override ToolStripItem ItemFor(bool inMenu)
        {
            Sync();
            return comboBox;
        }

        internal override void Sync()
        {
            comboBox.Enabled = Enabled;
            comboBox.ToolTipText = !Enabled && !string.IsNullOrEmpty(DisabledReason) ? DisabledReason : HelpText;
        }

        private void FillComboBox()
        {
            int selected = comboBox.SelectedIndex;
            filling = true;
            comboBox.Items.Clear();
            foreach (CommandBarComboBoxItem item in Items)
            {
                comboBox.Items.Add(item);
            }
            if (selected < comboBox.Items.Count) comboBox.SelectedIndex = selected;
            filling = false;
        }
    }

    public partial class CommandBarComboBoxItem
    {
        public CommandBarComboBoxItem(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; set; }

        public override string ToString() { return Caption; }
    }

    public partial class CommandBarHeader
    {
        /// <summary>A text label on a command bar; its Caption is the text.</summary>
        public CommandBarHeader(string id) : base(id, string.Empty) { }

        protected override ToolStripItem CreateItem(bool inMenu)
        {
            return new ToolStripLabel();
        }
    }

    public partial class CommandBarSeparator
    {
        public CommandBarSeparator() : base(string.Empty, string.Empty) { }

        protected override ToolStripItem CreateItem(bool inMenu)
        {
            return new ToolStripSeparator();
        }

        internal override void Sync() { }
    }

    public partial class ExecuteCommandEventArgs
    {
        public ExecuteCommandEventArgs(string id) { Id = id; }

        /// <summary>Id of the command to run.</summary>
        public string Id { get; private set; }
    }

    public partial class ExecutedCommandEventArgs
    {
        public ExecutedCommandEventArgs(CommandBarControl control) { Control = control; }

        /// <summary>The control whose command has just run.</summary>
        public CommandBarControl Control { get; private set; }
    }

    public partial class UpdateCommandUIEventArgs
    {
        public UpdateCommandUIEventArgs(string id, bool enabled)
        {
            Id = id;
            Enabled = enabled;
        }

        public string Id { get; private set; }

        /// <summary>Starts as the control's current state; the handlers set it.</summary>
        public bool Enabled { get; set; }
    }

    public partial class TrackCommandBarControlEventArgs
    {
        public TrackCommandBarControlEventArgs(string id, bool enabled)
        {
            Id = id;
            Enabled = enabled;
        }

        public string Id { get; private set; }
        public bool Enabled { get; private set; }

        /// <summary>Set by a handler to tell the user why the disabled control is disabled.</summary>
        public string DisabledReason { get; set; }
    }
}
