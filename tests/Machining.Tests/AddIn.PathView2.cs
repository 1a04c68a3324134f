using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.PathLists;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;

namespace Machining.Tests
{
    public sealed partial class AddIn
    {
        /// <summary>
        /// Generates a solution on the face (by default the block's +x side; direction picks the
        /// straight cutting direction by its index in the pattern page's list), opens its first
        /// path in the path view with the browser's own command and returns the active list.
        /// </summary>
        public ItemListView OpenPathForModify(Face face = null, int direction = 0)
        {
            TreeNode solution = GenerateSolution("Side", face ?? WorkpieceFace(new DRAVEVIO.Robotics.Math.Vector3(1, 0, 0)),
                (wizard, page) => { if (page == 4 && direction > 0) Ui.Find<ComboBox>(Ui.Find<Control>(wizard, "Pattern_StraightFLPC"), "_selDirectionCtrl").SelectedIndex = direction; });
            ClickMenu(solution.Nodes[0], "BRW_POPUPMENU_PATH_OPEN");
            Ui.Pump();
            return ModifyUi.View.ItemLists.ActiveView;
        }

        /// <summary>Puts a track (one sliding axis, 0 to 2 m, logical axis 7) into the robot's task.</summary>
        public void AddTrack()
        {
            Mechanism track = Mechanism.CreateExternalAxis(new[] { JointType.Prismatic }, new[] { 0.0 }, new[] { 2.0 });
            track.Name = "Track";
            track.Task = Task;
            ((RsIrc5Controller)Task.Parent).MechanicalUnits.Add(new RsMechanicalUnit("TRACK_1", track, Task, new[] { 7 }, new[] { 0 }));
        }
    }

    /// <summary>The path view as the modify jobs use it: pick items, use their menu and the toolbar.</summary>
    public static class ModifyUi
    {
        private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

        public static PathView View
        {
            get { return (PathView)MainClass.PathViewToolWindow.Control; }
        }

        /// <summary>The list's items, the path's row and its instructions.</summary>
        public static PathItem[] Items(ItemListView view)
        {
            return view.ItemList.Controls.Cast<PathItem>().ToArray();
        }

        /// <summary>Clicks the item's icon with that button (a click in an inactive list first activates it).</summary>
        public static void ClickItem(PathItem item, MouseButtons button = MouseButtons.Left)
        {
            Click(Part(item, "m_Item"), button);
        }

        /// <summary>Selects the items from..to as a click on the first and a shift-click on the last does.</summary>
        public static void SelectRange(PathItem from, PathItem to)
        {
            ClickItem(from);
            if (!from.Selected) ClickItem(from);
            var itemClick = (MulticastDelegate)typeof(PathItem).GetField("ItemClick", Hidden).GetValue(to);
            itemClick.DynamicInvoke(to, new PathItemEventData(to.Index, to.ItemType, PathItemEventData.ePathItemEvent.EditMoveFrom));
        }

        /// <summary>
        /// Right-clicks the item's icon (or its connector, or the list's title) and clicks the
        /// entry of the path view's menu reached through those resource keys (a submenu's key,
        /// then its entry's); a key that is no resource is the entry's own text.
        /// </summary>
        public static void ItemMenu(PathItem item, params string[] keys) { Menu(Part(item, "m_Item"), keys); }

        public static void ConnectorMenu(PathItem item, params string[] keys) { Menu(Part(item, "lbConnector"), keys); }

        public static void ListMenu(ItemListView view, params string[] keys) { Menu(Part(view, "m_TaskName"), keys); }

        /// <summary>Clicks the path view's toolbar button with that id (as the toolbar has enabled it).</summary>
        public static void Command(string id)
        {
            CommandBar bar = ((ToolBarControl)typeof(PathView).GetField("m_ToolStrip", Hidden).GetValue(View)).CommandBar;
            bar.Controls.OfType<CommandBarButton>()
                .Concat(bar.Controls.OfType<CommandBarPopup>().SelectMany(p => p.Controls.OfType<CommandBarButton>()))
                .Single(b => b.Id == id).Execute();
        }

        /// <summary>Lets the path view's operation timer start the operation and waits until it is over.</summary>
        public static void AwaitOperation()
        {
            FieldInfo running = typeof(PathView).GetField("_StopButtonActive", Hidden);
            DateTime end = DateTime.Now.AddSeconds(60);
            do Ui.Pump(200); while ((bool)running.GetValue(View) && DateTime.Now < end);
        }

        /// <summary>The panel the path target window shows.</summary>
        public static T TargetPanel<T>() where T : Control
        {
            return MainClass.PathTargetViewToolWindow.Control.Controls.OfType<T>().Single();
        }

        private static void Menu(Control control, string[] keys)
        {
            Click(control, MouseButtons.Right);
            var menu = (ContextMenuStrip)typeof(PathView).GetField("m_Menu", Hidden).GetValue(View);
            // The path view shows its menu on the clicked list; Mono's menu does not record the
            // control it is shown on (the .NET one does), so it is told here.
            Control list = control;
            while (!(list is ItemListView)) list = list.Parent;
            if (menu.SourceControl == null)
                typeof(ContextMenuStrip).GetMethod("SetSourceControl", Hidden).Invoke(menu, new object[] { list });
            IEnumerable<ToolStripItem> items = menu.Items.Cast<ToolStripItem>();
            ToolStripItem entry = null;
            foreach (string key in keys)
            {
                entry = items.FirstOrDefault(i => i.Text == ResManager.GetString(key));
                if (entry == null) throw new InvalidOperationException("no menu entry " + key + " in " + string.Join(", ", items.Select(i => i.Text)));
                var sub = entry as ToolStripMenuItem;
                items = sub == null ? Enumerable.Empty<ToolStripItem>() : sub.DropDownItems.Cast<ToolStripItem>();
            }
            entry.PerformClick();
            menu.Close();
            PathView.MouseButtenRightPressed = false;
        }

        private static Control Part(Control owner, string field)
        {
            return (Control)owner.GetType().GetField(field, Hidden).GetValue(owner);
        }

        private static void Click(Control control, MouseButtons button)
        {
            var args = new MouseEventArgs(button, 1, 2, 2, 0);
            foreach (string method in new[] { "OnMouseDown", "OnClick", "OnMouseUp" })
                typeof(Control).GetMethod(method, Hidden).Invoke(control, new object[] { args });
        }
    }
}
