// Stand-in for the host's API: the UI environment. It holds the ribbon tabs, the windows and the
// command events; the main window (MainForm) shows them. It works without a main window too: then
// nothing is drawn, but tabs, windows and events behave the same.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public static partial class UIEnvironment
    {
        private static RibbonTab activeRibbonTab;
        private static readonly List<ToolBarControl> toolBars = new List<ToolBarControl>();

        static UIEnvironment()
        {
            RibbonTabs = new ChangeNotifyingCollection<RibbonTab>();
            RibbonTabs.Changed += delegate
            {
                OnRibbonChanged();
                if (activeRibbonTab != null && !RibbonTabs.Contains(activeRibbonTab))
                {
                    ActiveRibbonTab = RibbonTabs.Count > 0 ? RibbonTabs[0] : null;
                }
            };
            Windows = new WindowCollection();
            VisualStyle = new VisualStyle();
        }

        /// <summary>The host's main window; null until a MainForm was created.</summary>
        public static Form MainWindow { get; internal set; }

        public static ChangeNotifyingCollection<RibbonTab> RibbonTabs { get; private set; }

        /// <summary>The selected ribbon tab. Tool windows show only on the tabs they are visible on.</summary>
        public static RibbonTab ActiveRibbonTab
        {
            get { return activeRibbonTab; }
            set
            {
                if (activeRibbonTab == value) return;
                activeRibbonTab = value;
                OnLayoutChanged();
                EventHandler handler = ActiveRibbonTabChanged;
                if (handler != null) handler(null, EventArgs.Empty);
            }
        }

        public static event EventHandler ActiveRibbonTabChanged;

        /// <summary>Raised for every shown command control when the host refreshes the enabled states.</summary>
        public static event UpdateCommandUIEventHandler UpdateCommandUI;

        /// <summary>Raised for every shown command control; a handler may give the reason a control is disabled.</summary>
        public static event TrackCommandBarControlEventHandler TrackCommandBarControl;

        /// <summary>Raised after a command control's command has run.</summary>
        public static event ExecutedCommandEventHandler ExecutedCommand;

        /// <summary>The tool windows and document windows of the main window.</summary>
        public static WindowCollection Windows { get; private set; }

        public static VisualStyle VisualStyle { get; private set; }

        /// <summary>Raised when tabs, groups or their controls change; the main window rebuilds its ribbon.</summary>
        internal static event EventHandler RibbonChanged;

        /// <summary>Raised when windows are added, removed, shown, hidden or selected; the main window lays them out.</summary>
        internal static event EventHandler LayoutChanged;

        internal static void OnRibbonChanged()
        {
            EventHandler handler = RibbonChanged;
            if (handler != null) handler(null, EventArgs.Empty);
        }

        internal static void OnLayoutChanged()
        {
            EventHandler handler = LayoutChanged;
            if (handler != null) handler(null, EventArgs.Empty);
        }

        internal static void OnExecutedCommand(CommandBarControl control)
        {
            ExecutedCommandEventHandler handler = ExecutedCommand;
            if (handler != null) handler(control, new ExecutedCommandEventArgs(control));
        }

        internal static void AddToolBar(ToolBarControl toolBar) { toolBars.Add(toolBar); }
        internal static void RemoveToolBar(ToolBarControl toolBar) { toolBars.Remove(toolBar); }

        /// <summary>
        /// Refreshes the enabled state of every control on the active ribbon tab and on every shown
        /// ToolBarControl: the control's own UpdateCommandUI handlers, then UIEnvironment.UpdateCommandUI,
        /// decide; TrackCommandBarControl then gives the tool tip of a disabled control.
        /// The main window does this a few times a second.
        /// </summary>
        internal static void UpdateCommandStates()
        {
            if (activeRibbonTab != null)
            {
                foreach (RibbonGroup group in new List<RibbonGroup>(activeRibbonTab.Groups))
                {
                    UpdateCommandStates(group.Controls);
                }
            }
            foreach (ToolBarControl toolBar in toolBars.ToArray())
            {
                if (toolBar.Visible && toolBar.IsHandleCreated) UpdateCommandStates(toolBar.CommandBar.Controls);
            }
        }

        private static void UpdateCommandStates(CommandBarControlCollection controls)
        {
            foreach (CommandBarControl control in new List<CommandBarControl>(controls))
            {
                if (control is CommandBarSeparator) continue;
                UpdateCommandUIEventArgs update = new UpdateCommandUIEventArgs(control.Id, control.Enabled);
                CommandBarButton button = control as CommandBarButton;
                if (button != null) button.OnUpdateCommandUI(update);
                UpdateCommandUIEventHandler updateHandler = UpdateCommandUI;
                if (updateHandler != null) updateHandler(control, update);
                control.Enabled = update.Enabled;

                TrackCommandBarControlEventArgs track = new TrackCommandBarControlEventArgs(control.Id, control.Enabled);
                TrackCommandBarControlEventHandler trackHandler = TrackCommandBarControl;
                if (trackHandler != null) trackHandler(control, track);
                control.DisabledReason = track.DisabledReason;

                CommandBarPopup popup = control as CommandBarPopup;
                if (popup != null) UpdateCommandStates(popup.Controls);
            }
        }
    }

    public partial class VisualStyle
    {
        /// <summary>Light background colour of tool window contents.</summary>
        public Color BackColorLight { get; set; } = SystemColors.ControlLightLight;
    }
}
