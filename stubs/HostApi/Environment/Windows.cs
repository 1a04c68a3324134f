// Stand-in for the host's API: tool windows and document windows. A window is docked at a side of
// the main window, tabbed with another window, or (a document window) shown in the document area.
// Windows that share a place form a group; the main window shows each group as tab pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public partial class Window
    {
        private static Window activeWindow;
        private readonly Dictionary<string, bool> tabVisibility = new Dictionary<string, bool>();
        private Control control;
        private string caption;
        private bool visible;

        /// <summary>The windows placed together, or null while the window is not in UIEnvironment.Windows.</summary>
        internal WindowGroup Group;

        /// <summary>The tab page the main window shows the window on, once it was shown.</summary>
        internal TabPage Page;

        protected Window(object id, Control control, string caption)
        {
            Id = id == null ? null : id.ToString();
            this.control = control;
            this.caption = caption;
            DefaultTabVisibility = true;
        }

        public string Id { get; private set; }

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                if (Page != null) Page.Text = value;
            }
        }

        /// <summary>The content of the window.</summary>
        public Control Control
        {
            get { return control; }
            set
            {
                control = value;
                UIEnvironment.OnLayoutChanged();
            }
        }

        /// <summary>Whether the window is open. A tool window also shows only on the ribbon tabs it is visible on.</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                UIEnvironment.OnLayoutChanged();
                EventHandler handler = VisibleChanged;
                if (handler != null) handler(this, EventArgs.Empty);
            }
        }

        public event EventHandler VisibleChanged;

        /// <summary>Raised before the window is removed; setting Cancel keeps it.</summary>
        public event CancelEventHandler Closing;

        /// <summary>Whether a tool window shows on ribbon tabs that SetTabVisibility was not called for.</summary>
        public bool DefaultTabVisibility { get; set; }

        /// <summary>Shows or hides a tool window while the ribbon tab with the given id is active.</summary>
        public void SetTabVisibility(string tabId, bool visible)
        {
            tabVisibility[tabId] = visible;
            UIEnvironment.OnLayoutChanged();
        }

        internal bool IsVisibleOnTab(string tabId)
        {
            bool result;
            if (tabId != null && tabVisibility.TryGetValue(tabId, out result)) return result;
            return DefaultTabVisibility;
        }

        /// <summary>The window that was activated last; setting it brings the window's tab page to the front.</summary>
        public static Window ActiveWindow
        {
            get { return activeWindow; }
            set
            {
                activeWindow = value;
                if (value != null && value.Group != null)
                {
                    value.Group.Selected = value;
                    UIEnvironment.OnLayoutChanged();
                }
            }
        }

        internal bool OnClosing()
        {
            CancelEventArgs e = new CancelEventArgs();
            CancelEventHandler handler = Closing;
            if (handler != null) handler(this, e);
            return !e.Cancel;
        }

        /// <summary>Removes the window from the main window if it is still there and disposes its page and content.</summary>
        public void Dispose()
        {
            if (UIEnvironment.Windows.Contains(this)) UIEnvironment.Windows.Remove(this);
            if (activeWindow == this) activeWindow = null;
            if (Page != null)
            {
                Page.Dispose();
                Page = null;
            }
            else if (control != null)
            {
                control.Dispose();
            }
        }
    }

    public partial class ToolWindow
    {
        public ToolWindow(object id, Control control, string caption) : base(id, control, caption) { }

        /// <summary>Whether the window is the front page of its tab group; setting true brings it to the front.</summary>
        public bool ActiveTab
        {
            get { return Group != null && Group.Selected == this; }
            set
            {
                if (!value || Group == null) return;
                Group.Selected = this;
                UIEnvironment.OnLayoutChanged();
            }
        }

        /// <summary>Whether the user may not open or close the window; the add-in keeps control of Visible.</summary>
        public bool VisibleLocked { get; set; }
    }

    public partial class DocumentWindow
    {
        public DocumentWindow(object id, Control control, string caption) : base(id, control, caption) { }
    }

    /// <summary>Windows shown together as tab pages at one side of the main window (Fill: the document area).</summary>
    internal class WindowGroup
    {
        public WindowGroup(DockStyle side) { Side = side; }

        public readonly DockStyle Side;
        public readonly List<Window> Windows = new List<Window>();
        public Window Selected;

        /// <summary>The tab control the main window shows the group on.</summary>
        public TabControl Tabs;
    }

    public partial class WindowCollection
    {
        private readonly List<Window> windows = new List<Window>();

        /// <summary>The groups in layout order: within one side, earlier groups come first (top or left).</summary>
        internal readonly List<WindowGroup> Groups = new List<WindowGroup>();

        /// <summary>The window with the given id, or null.</summary>
        public Window this[string id]
        {
            get
            {
                foreach (Window window in windows)
                {
                    if (window.Id == id) return window;
                }
                return null;
            }
        }

        public int Count { get { return windows.Count; } }

        public bool Contains(Window window) { return windows.Contains(window); }

        /// <summary>Docks the window at a side of the main window, after the windows already docked there.</summary>
        public void AddDocked(ToolWindow window, DockStyle dockStyle)
        {
            DockStyle side = dockStyle == DockStyle.None ? DockStyle.Fill : dockStyle;
            WindowGroup group = side == DockStyle.Fill ? DocumentGroup() : new WindowGroup(side);
            Place(window, group);
            if (!Groups.Contains(group)) Groups.Add(group);
            UIEnvironment.OnLayoutChanged();
        }

        /// <summary>Docks the window beside another one: above it for Top or Left, below it for Bottom or Right.</summary>
        public void AddDocked(ToolWindow window, DockStyle dockStyle, Window relativeTo)
        {
            if (relativeTo == null || relativeTo.Group == null)
            {
                AddDocked(window, dockStyle);
                return;
            }
            WindowGroup group = new WindowGroup(relativeTo.Group.Side);
            Place(window, group);
            int index = Groups.IndexOf(relativeTo.Group);
            if (dockStyle == DockStyle.Bottom || dockStyle == DockStyle.Right) index++;
            Groups.Insert(index, group);
            UIEnvironment.OnLayoutChanged();
        }

        /// <summary>Adds the window as a further tab page beside <paramref name="tabbedWith"/>.</summary>
        public void AddTabbed(ToolWindow window, ToolWindow tabbedWith)
        {
            if (tabbedWith == null || tabbedWith.Group == null || window == tabbedWith)
            {
                throw new ArgumentException("The window to tab with is not shown in the main window.", "tabbedWith");
            }
            WindowGroup group = tabbedWith.Group;
            Detach(window);
            group.Windows.Insert(group.Windows.IndexOf(tabbedWith) + 1, window);
            window.Group = group;
            if (!windows.Contains(window)) windows.Add(window);
            UIEnvironment.OnLayoutChanged();
        }

        /// <summary>Takes the window out of the main window, unless a Closing handler cancels.</summary>
        public void Remove(Window window)
        {
            if (window == null || !windows.Contains(window)) return;
            if (!window.OnClosing()) return;
            Detach(window);
            windows.Remove(window);
            UIEnvironment.OnLayoutChanged();
        }

        /// <summary>Shows a document window in the document area.</summary>
        internal void AddDocument(DocumentWindow window)
        {
            Place(window, DocumentGroup());
            UIEnvironment.OnLayoutChanged();
        }

        /// <summary>The group of the document area, made when first needed.</summary>
        private WindowGroup DocumentGroup()
        {
            WindowGroup group = Groups.Find(delegate(WindowGroup g) { return g.Side == DockStyle.Fill; });
            if (group == null)
            {
                group = new WindowGroup(DockStyle.Fill);
                Groups.Add(group);
            }
            return group;
        }

        private void Place(Window window, WindowGroup group)
        {
            Detach(window);
            group.Windows.Add(window);
            window.Group = group;
            if (!windows.Contains(window)) windows.Add(window);
        }

        private void Detach(Window window)
        {
            WindowGroup group = window.Group;
            if (group == null) return;
            group.Windows.Remove(window);
            if (group.Selected == window) group.Selected = null;
            if (group.Windows.Count == 0 && group.Side != DockStyle.Fill) Groups.Remove(group);
            window.Group = null;
        }

        public IEnumerator<Window> GetEnumerator()
        {
            return new List<Window>(windows).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
