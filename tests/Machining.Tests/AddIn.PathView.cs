using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;

namespace Machining.Tests
{
    public sealed partial class AddIn
    {
        private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// Opens a solution or path node in the path view with the browser's own menu command and
        /// returns the path view.
        /// </summary>
        public PathView OpenInPathView(TreeNode node)
        {
            ClickMenu(node, node.Tag is NodeMachiningSurfaceSolution ? "BRW_POPUPMENU_SOLUTION_OPEN" : "BRW_POPUPMENU_PATH_OPEN");
            Ui.Pump();
            return (PathView)MainClass.PathViewToolWindow.Control;
        }

        /// <summary>The items of the path view's active list, in list order.</summary>
        public static PathItem[] Items(PathView view)
        {
            return view.ItemLists.ActiveView.ItemList.Controls.Cast<PathItem>().ToArray();
        }

        /// <summary>
        /// Clicks the item as a user does (mouse down, click, [double click,] mouse up) on its icon,
        /// or on a path's divider, holding the modifier keys meanwhile.
        /// </summary>
        public static void Click(PathItem item, MouseButtons button = MouseButtons.Left, int clicks = 1, Keys modifiers = Keys.None)
        {
            string shown = item.ItemType == (int)PathItem.eType.PathDivider ? "lbConnector" : "m_Item";
            var icon = (Control)typeof(PathItem).GetField(shown, Hidden).GetValue(item);
            var args = new MouseEventArgs(button, clicks, 2, 2, 0);
            Hold(modifiers, () =>
            {
                Raise(icon, "OnMouseDown", args);
                Raise(icon, "OnClick", args);
                if (clicks == 2) Raise(icon, "OnDoubleClick", args);
                Raise(icon, "OnMouseUp", args);
            });
        }

        /// <summary>Presses the key in the list (which takes the keys of the active list), holding the modifiers.</summary>
        public static void Key(PathView view, Keys key, Keys modifiers = Keys.None)
        {
            var keys = (Control)typeof(ItemListView).GetField("m_KeyEventControl", Hidden).GetValue(view.ItemLists.ActiveView);
            Hold(modifiers, () => Raise(keys, "OnKeyDown", new KeyEventArgs(key | modifiers)));
        }

        /// <summary>
        /// Right-clicks the item and clicks the context-menu entry reached through the resource
        /// keys of its texts (a submenu, then its entry).
        /// </summary>
        public static void ClickMenu(PathView view, PathItem item, params string[] keys)
        {
            Click(item, MouseButtons.Right);
            ToolStripItemCollection entries = Menu(view).Items;
            ToolStripItem entry = null;
            foreach (string key in keys)
            {
                entry = entries.Cast<ToolStripItem>().FirstOrDefault(i => i.Text == ResManager.GetString(key));
                Assert(entry != null, "no path view menu entry " + key + " on " + item.ItemName);
                if (entry is ToolStripMenuItem) entries = ((ToolStripMenuItem)entry).DropDownItems;
            }
            Menu(view).Close();
            entry.PerformClick();
            Ui.Pump();
        }

        /// <summary>The path view's context menu.</summary>
        public static ContextMenuStrip Menu(PathView view)
        {
            return (ContextMenuStrip)typeof(PathView).GetField("m_Menu", Hidden).GetValue(view);
        }

        /// <summary>
        /// Clicks the path view's toolbar button (or entry of a toolbar menu) with that id, once
        /// the host has refreshed the buttons' states.
        /// </summary>
        public static void Toolbar(PathView view, string id)
        {
            var strip = (ToolBarControl)typeof(PathView).GetField("m_ToolStrip", Hidden).GetValue(view);
            var button = strip.CommandBar.Controls.Cast<CommandBarControl>()
                .Select(c => c.Id == id ? c : c is CommandBarPopup ? ((CommandBarPopup)c).Controls[id] : null)
                .First(c => c != null);
            Ui.Pump(300);
            ((CommandBarButton)button).Execute();
            Ui.Pump();
        }

        /// <summary>Types the text into the combo box: typed text leaves no list item selected.</summary>
        public static void Type(ComboBox box, string text)
        {
            box.SelectedIndex = -1;
            box.Text = text;
        }

        /// <summary>The form the path view shows in the path target window.</summary>
        public static T TargetForm<T>() where T : Control
        {
            return MainClass.PathTargetViewToolWindow.Control.Controls.OfType<T>().Single();
        }

        /// <summary>Runs the action while the modifier keys are held down (as the keyboard state reports them).</summary>
        private static void Hold(Keys modifiers, Action action)
        {
            var keyboard = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var state = (byte[])keyboard.GetType().GetField("key_state_table", Hidden).GetValue(keyboard);
            int[] codes = { (modifiers & Keys.Shift) != 0 ? 0x10 : -1, (modifiers & Keys.Control) != 0 ? 0x11 : -1 };
            foreach (int code in codes.Where(c => c > 0)) state[code] |= 0x80;
            try { action(); }
            finally { foreach (int code in codes.Where(c => c > 0)) state[code] &= 0x7f; }
        }

        private static void Raise(Control control, string method, EventArgs args)
        {
            typeof(Control).GetMethod(method, Hidden).Invoke(control, new object[] { args });
        }
    }
}
