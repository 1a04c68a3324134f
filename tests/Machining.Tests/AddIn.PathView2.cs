using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.PathLists;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;

namespace Machining.Tests
{
    /// <summary>The path view as the modify jobs use it: open a path, pick items, use their menu.</summary>
    public sealed partial class AddIn
    {
        /// <summary>
        /// Generates a solution on the face (by default the block's +x side), opens its first path
        /// in the path view with the browser's own command and returns the path view's active list.
        /// </summary>
        public ItemListView OpenPathForModify(DRAVEVIO.Robotics.RobotStudio.Stations.Face face = null, int direction = 0)
        {
            TreeNode solution = GenerateSolution("Side", face ?? WorkpieceFace(new DRAVEVIO.Robotics.Math.Vector3(1, 0, 0)),
                (wizard, page) => { if (page == 4 && direction > 0) Ui.Find<ComboBox>(Ui.Find<Control>(wizard, "Pattern_StraightFLPC"), "_selDirectionCtrl").SelectedIndex = direction; });
            ClickMenu(solution.Nodes[0], "BRW_POPUPMENU_PATH_OPEN");
            Ui.Pump();
            return PathView.ItemLists.ActiveView;
        }

        public PathView PathView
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
            var itemClick = (MulticastDelegate)typeof(PathItem).GetField("ItemClick", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(to);
            itemClick.DynamicInvoke(to, new PathItemEventData(to.Index, to.ItemType, PathItemEventData.ePathItemEvent.EditMoveFrom));
        }

        /// <summary>
        /// Right-clicks the item's icon (or its connector, or the list's title with a list) and
        /// clicks the entry of the path view's menu reached through those resource keys (a
        /// submenu's key, then its entry's); a key that is no resource is the entry's own text.
        /// </summary>
        public void ItemMenu(PathItem item, params string[] keys) { Menu(Part(item, "m_Item"), keys); }

        public void ConnectorMenu(PathItem item, params string[] keys) { Menu(Part(item, "lbConnector"), keys); }

        public void ListMenu(ItemListView view, params string[] keys) { Menu(Part(view, "m_TaskName"), keys); }

        private void Menu(Control control, string[] keys)
        {
            Click(control, MouseButtons.Right);
            var menu = (ContextMenuStrip)typeof(PathView).GetField("m_Menu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PathView);
            // The path view shows its menu on the clicked list; Mono's menu does not record the
            // control it is shown on (the .NET one does), so it is told here.
            Control list = control;
            while (!(list is ItemListView)) list = list.Parent;
            if (menu.SourceControl == null)
                typeof(ContextMenuStrip).GetMethod("SetSourceControl", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { list });
            IEnumerable<ToolStripItem> items = menu.Items.Cast<ToolStripItem>();
            ToolStripItem entry = null;
            foreach (string key in keys)
            {
                entry = items.FirstOrDefault(i => i.Text == ResManager.GetString(key));
                Assert(entry != null, "no menu entry " + key + " in " + string.Join(", ", items.Select(i => i.Text)));
                var sub = entry as ToolStripMenuItem;
                items = sub == null ? Enumerable.Empty<ToolStripItem>() : sub.DropDownItems.Cast<ToolStripItem>();
            }
            entry.PerformClick();
            menu.Close();
            PathView.MouseButtenRightPressed = false;
        }

        private static Control Part(Control owner, string field)
        {
            return (Control)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static void Click(Control control, MouseButtons button)
        {
            var args = new MouseEventArgs(button, 1, 2, 2, 0);
            Raise(control, "OnMouseDown", args);
            Raise(control, "OnClick", args);
            Raise(control, "OnMouseUp", args);
        }

        /// <summary>Clicks the path view's toolbar button with that id (as the toolbar has enabled it).</summary>
        public void PathCommand(string id)
        {
            var bar = ((DRAVEVIO.Robotics.RobotStudio.Environment.ToolBarControl)typeof(PathView).GetField("m_ToolStrip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PathView)).CommandBar;
            var buttons = bar.Controls.OfType<DRAVEVIO.Robotics.RobotStudio.Environment.CommandBarButton>()
                .Concat(bar.Controls.OfType<DRAVEVIO.Robotics.RobotStudio.Environment.CommandBarPopup>().SelectMany(p => p.Controls.OfType<DRAVEVIO.Robotics.RobotStudio.Environment.CommandBarButton>()));
            buttons.Single(b => b.Id == id).Execute();
        }

        /// <summary>Lets the path view's operation timer start the operation and waits until it is over.</summary>
        public void AwaitOperation()
        {
            FieldInfo running = typeof(PathView).GetField("_StopButtonActive", BindingFlags.Instance | BindingFlags.NonPublic);
            DateTime end = DateTime.Now.AddSeconds(60);
            do Ui.Pump(200); while ((bool)running.GetValue(PathView) && DateTime.Now < end);
        }

        /// <summary>Puts a track (one sliding axis, 0 to 2 m, logical axis 7) into the robot's task.</summary>
        public void AddTrack()
        {
            var track = DRAVEVIO.Robotics.RobotStudio.Stations.Mechanism.CreateExternalAxis(
                new[] { DRAVEVIO.Robotics.RobotStudio.Stations.JointType.Prismatic }, new[] { 0.0 }, new[] { 2.0 });
            track.Name = "Track";
            track.Task = Task;
            ((DRAVEVIO.Robotics.RobotStudio.Stations.RsIrc5Controller)Task.Parent).MechanicalUnits.Add(
                new DRAVEVIO.Robotics.RobotStudio.Stations.RsMechanicalUnit("TRACK_1", track, Task, new[] { 7 }, new[] { 0 }));
        }

        /// <summary>The panel the path target window shows.</summary>
        public T TargetPanel<T>() where T : Control
        {
            return MainClass.PathTargetViewToolWindow.Control.Controls.OfType<T>().Single();
        }

        private static void Raise(Control control, string method, EventArgs args)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
        }
    }
}
