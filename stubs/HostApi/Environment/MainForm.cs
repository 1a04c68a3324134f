// Stand-in for the host's API: the host's main window. It shows the ribbon tabs as tool strips, the
// tool windows docked at its sides or tabbed together, the document windows (the graphics view
// among them) in the middle, and the output window with the log. It is drawn from UIEnvironment:
// changes there are laid out once the window is idle again.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public partial class MainForm
    {
        private static readonly DockStyle[] sides = { DockStyle.Left, DockStyle.Right, DockStyle.Bottom, DockStyle.Top };
        private readonly TabControl ribbon = new TabControl();
        private readonly TabControl documents = new TabControl();
        private readonly Dictionary<DockStyle, Panel> sidePanels = new Dictionary<DockStyle, Panel>();
        private readonly Dictionary<DockStyle, Splitter> sideSplitters = new Dictionary<DockStyle, Splitter>();
        private readonly ListView output = new ListView();
        private readonly Timer commandTimer = new Timer();
        private readonly List<RibbonTab> hostTabs = new List<RibbonTab>();
        private readonly List<Window> hostWindows = new List<Window>();
        private readonly ToolWindow outputWindow;
        private bool building;
        private bool ribbonPending;
        private bool layoutPending;
        private bool scheduled;

        /// <summary>
        /// Creates the main window with the host's own ribbon tabs, the graphics view of the active
        /// station and the output window, and makes it UIEnvironment.MainWindow.
        /// </summary>
        public MainForm()
        {
            Text = "Host";
            Size = new Size(1280, 860);
            UIEnvironment.MainWindow = this;

            // Docking goes from the last added control inwards: ribbon, left, right, bottom, top, documents.
            documents.Dock = DockStyle.Fill;
            documents.SelectedIndexChanged += Tabs_SelectedIndexChanged;
            Controls.Add(documents);
            for (int i = sides.Length - 1; i >= 0; i--)
            {
                DockStyle side = sides[i];
                Splitter splitter = new Splitter { Dock = side, Visible = false };
                Panel panel = new Panel { Dock = side, Visible = false };
                if (side == DockStyle.Left || side == DockStyle.Right) panel.Width = 300; else panel.Height = 200;
                panel.Resize += delegate { SizeGroups(panel); };
                Controls.Add(splitter);
                Controls.Add(panel);
                sidePanels[side] = panel;
                sideSplitters[side] = splitter;
            }
            ribbon.Dock = DockStyle.Top;
            ribbon.Height = 96;
            ribbon.SelectedIndexChanged += Ribbon_SelectedIndexChanged;
            Controls.Add(ribbon);

            UIEnvironment.RibbonChanged += UIEnvironment_RibbonChanged;
            UIEnvironment.LayoutChanged += UIEnvironment_LayoutChanged;
            Logger.MessageAdded += Logger_MessageAdded;

            hostTabs.Add(new RibbonTab("Home", "Home"));
            hostTabs.Add(new RibbonTab("Modify", "Modify"));
            foreach (RibbonTab tab in hostTabs) UIEnvironment.RibbonTabs.Add(tab);
            if (UIEnvironment.ActiveRibbonTab == null) UIEnvironment.ActiveRibbonTab = hostTabs[0];

            DocumentWindow graphics = new DocumentWindow("Graphics", new GraphicControl(), "Station");
            UIEnvironment.Windows.AddDocument(graphics);
            graphics.Visible = true;
            hostWindows.Add(graphics);

            output.View = View.Details;
            output.FullRowSelect = true;
            output.Columns.Add("Time", 70);
            output.Columns.Add("Severity", 80);
            output.Columns.Add("Category", 140);
            output.Columns.Add("Message", 900);
            outputWindow = new ToolWindow("Output", output, "Output");
            UIEnvironment.Windows.AddDocked(outputWindow, DockStyle.Bottom);
            outputWindow.Visible = true;
            hostWindows.Add(outputWindow);
            foreach (LogMessage message in Logger.Messages) AddOutputLine(message);

            commandTimer.Interval = 250;
            commandTimer.Tick += delegate { UIEnvironment.UpdateCommandStates(); };
            commandTimer.Start();

            BuildRibbon();
            LayoutWindows();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            BuildRibbon();
            LayoutWindows();
        }

        private void UIEnvironment_RibbonChanged(object sender, EventArgs e)
        {
            ribbonPending = true;
            Schedule();
        }

        private void UIEnvironment_LayoutChanged(object sender, EventArgs e)
        {
            layoutPending = true;
            Schedule();
        }

        /// <summary>Lays out once the current change is done; before the window has a handle, OnHandleCreated does it.</summary>
        private void Schedule()
        {
            if (scheduled || !IsHandleCreated || IsDisposed) return;
            scheduled = true;
            BeginInvoke(new MethodInvoker(delegate
            {
                scheduled = false;
                if (ribbonPending) BuildRibbon();
                if (layoutPending) LayoutWindows();
            }));
        }

        /// <summary>One tab page per ribbon tab, each holding a tool strip with the tab's groups, separated and captioned.</summary>
        private void BuildRibbon()
        {
            ribbonPending = false;
            building = true;
            ribbon.SuspendLayout();
            List<TabPage> oldPages = new List<TabPage>();
            foreach (TabPage page in ribbon.TabPages)
            {
                ((ToolStrip)page.Controls[0]).Items.Clear();
                oldPages.Add(page);
            }
            ribbon.TabPages.Clear();
            foreach (TabPage page in oldPages) page.Dispose();

            foreach (RibbonTab tab in UIEnvironment.RibbonTabs)
            {
                ToolStrip strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden };
                foreach (RibbonGroup group in tab.Groups)
                {
                    if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                    strip.Items.Add(new ToolStripLabel(group.Caption) { ForeColor = SystemColors.GrayText });
                    foreach (CommandBarControl control in group.Controls)
                    {
                        strip.Items.Add(control.ItemFor(false));
                    }
                }
                TabPage tabPage = new TabPage(tab.Caption) { Tag = tab };
                tabPage.Controls.Add(strip);
                ribbon.TabPages.Add(tabPage);
            }
            ribbon.ResumeLayout();
            building = false;
            SelectActiveRibbonPage();
        }

        private void SelectActiveRibbonPage()
        {
            foreach (TabPage page in ribbon.TabPages)
            {
                if (page.Tag == UIEnvironment.ActiveRibbonTab && ribbon.SelectedTab != page)
                {
                    building = true;
                    ribbon.SelectedTab = page;
                    building = false;
                }
            }
        }

        private void Ribbon_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (building || ribbon.SelectedTab == null) return;
            UIEnvironment.ActiveRibbonTab = (RibbonTab)ribbon.SelectedTab.Tag;
        }

        /// <summary>
        /// Shows each window group that has a window to show: at its side, the first group of a side at
        /// the top (or left), each further one below (or right of) it behind a splitter.
        /// </summary>
        private void LayoutWindows()
        {
            layoutPending = false;
            SelectActiveRibbonPage();
            string tabId = UIEnvironment.ActiveRibbonTab == null ? null : UIEnvironment.ActiveRibbonTab.Id;
            building = true;
            foreach (DockStyle side in sides)
            {
                List<TabControl> shown = new List<TabControl>();
                foreach (WindowGroup group in UIEnvironment.Windows.Groups)
                {
                    if (group.Side == side && ShowGroup(group, tabId)) shown.Add(group.Tabs);
                }
                Panel panel = sidePanels[side];
                bool vertical = side == DockStyle.Left || side == DockStyle.Right;
                panel.SuspendLayout();
                foreach (Control old in new List<Control>(ControlsOf(panel)))
                {
                    panel.Controls.Remove(old);
                    if (old is Splitter) old.Dispose();
                }
                for (int i = shown.Count - 1; i >= 0; i--)
                {
                    TabControl tabs = shown[i];
                    if (i == shown.Count - 1)
                    {
                        tabs.Dock = DockStyle.Fill;
                    }
                    else
                    {
                        tabs.Dock = vertical ? DockStyle.Top : DockStyle.Left;
                        panel.Controls.Add(new Splitter { Dock = tabs.Dock });
                    }
                    panel.Controls.Add(tabs);
                }
                SizeGroups(panel);
                panel.ResumeLayout();
                panel.Visible = shown.Count > 0;
                sideSplitters[side].Visible = shown.Count > 0;
            }
            foreach (WindowGroup group in UIEnvironment.Windows.Groups)
            {
                if (group.Side == DockStyle.Fill) ShowGroup(group, tabId);
            }
            building = false;
        }

        /// <summary>Gives the groups of a side equal shares of it.</summary>
        private static void SizeGroups(Panel panel)
        {
            List<Control> groups = new List<Control>();
            foreach (Control control in panel.Controls)
            {
                if (control is TabControl) groups.Add(control);
            }
            foreach (Control group in groups)
            {
                if (group.Dock == DockStyle.Top) group.Height = panel.Height / groups.Count;
                else if (group.Dock == DockStyle.Left) group.Width = panel.Width / groups.Count;
            }
        }

        private static IEnumerable<Control> ControlsOf(Control parent)
        {
            foreach (Control control in parent.Controls) yield return control;
        }

        /// <summary>Puts the group's shown windows on its tab control; false when none is shown.</summary>
        private bool ShowGroup(WindowGroup group, string tabId)
        {
            if (group.Tabs == null)
            {
                if (group.Side == DockStyle.Fill)
                {
                    group.Tabs = documents;
                }
                else
                {
                    group.Tabs = new TabControl();
                    group.Tabs.SelectedIndexChanged += Tabs_SelectedIndexChanged;
                }
            }
            List<TabPage> pages = new List<TabPage>();
            foreach (Window window in group.Windows)
            {
                if (!window.Visible) continue;
                if (!(window is DocumentWindow) && !window.IsVisibleOnTab(tabId)) continue;
                pages.Add(PageOf(window));
            }
            TabControl tabs = group.Tabs;
            bool same = tabs.TabPages.Count == pages.Count;
            for (int i = 0; same && i < pages.Count; i++) same = tabs.TabPages[i] == pages[i];
            if (!same)
            {
                tabs.TabPages.Clear();
                foreach (TabPage page in pages) tabs.TabPages.Add(page);
            }
            if (group.Selected != null && pages.Contains(group.Selected.Page)) tabs.SelectedTab = group.Selected.Page;
            return pages.Count > 0;
        }

        private static TabPage PageOf(Window window)
        {
            if (window.Page == null) window.Page = new TabPage { Tag = window };
            window.Page.Text = window.Caption;
            Control content = window.Control;
            if (content != null && content.Parent != window.Page)
            {
                window.Page.Controls.Clear();
                content.Dock = DockStyle.Fill;
                window.Page.Controls.Add(content);
            }
            return window.Page;
        }

        private void Tabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (building) return;
            TabControl tabs = (TabControl)sender;
            Window window = tabs.SelectedTab == null ? null : tabs.SelectedTab.Tag as Window;
            if (window != null && window.Group != null) window.Group.Selected = window;
        }

        private void Logger_MessageAdded(object sender, LogMessageEventArgs e)
        {
            if (IsDisposed) return;
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { Logger_MessageAdded(sender, e); }));
                return;
            }
            AddOutputLine(e.Message);
            if (e.Message.Severity == LogMessageSeverity.Error && Equals(Options.GetValue(null, "OutputWindow.ActivateOnError"), true))
            {
                outputWindow.Visible = true;
                outputWindow.ActiveTab = true;
            }
        }

        private void AddOutputLine(LogMessage message)
        {
            ListViewItem item = new ListViewItem(message.Time.ToLongTimeString());
            item.SubItems.Add(message.Severity.ToString());
            item.SubItems.Add(Logger.GetCategoryCaption(message.CategoryId));
            item.SubItems.Add(message.Text);
            if (message.Severity == LogMessageSeverity.Error) item.ForeColor = Color.DarkRed;
            else if (message.Severity == LogMessageSeverity.Warning) item.ForeColor = Color.DarkOrange;
            output.Items.Add(item);
            item.EnsureVisible();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                commandTimer.Dispose();
                UIEnvironment.RibbonChanged -= UIEnvironment_RibbonChanged;
                UIEnvironment.LayoutChanged -= UIEnvironment_LayoutChanged;
                Logger.MessageAdded -= Logger_MessageAdded;
                foreach (RibbonTab tab in hostTabs) UIEnvironment.RibbonTabs.Remove(tab);
                foreach (Window window in hostWindows) UIEnvironment.Windows.Remove(window);
                if (UIEnvironment.MainWindow == this) UIEnvironment.MainWindow = null;
            }
            base.Dispose(disposing);
        }
    }
}
