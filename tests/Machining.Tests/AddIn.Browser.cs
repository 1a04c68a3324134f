using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining;

namespace Machining.Tests
{
    /// <summary>What a user does in the browser beyond right-clicks: a solution, a calibration, rename, drag and drop, file dialogs.</summary>
    public sealed partial class AddIn
    {
        /// <summary>
        /// A solution made with the wizard on the block's side that faces the robot (x = 0.6, where
        /// the robot reaches every target).
        /// </summary>
        public TreeNode ReachableSolution()
        {
            return GenerateSolution("Side", WorkpieceFace(new Vector3(-1, 0, 0)));
        }

        /// <summary>The modules of the robot's task on its virtual controller.</summary>
        public static DRAVEVIO.Robotics.Controllers.RapidDomain.Module[] VcModules()
        {
            return MainClass.myVc.RsVirtControllers.List[0].VirtController.Rapid.GetTasks().Single(t => t.Name == "T_ROB1").GetModules();
        }

        /// <summary>
        /// Creates a calibration with the ribbon's editor, as a user does: the five points in
        /// wobj0 and the named work objects ticked. Returns the calibration's node.
        /// </summary>
        public TreeNode CreateCalibration(Vector3[] points, params string[] workObjects)
        {
            Select(Node("Calibrations"));
            Execute("RIBBON_CREATE_CALIBRATION");
            var editor = SettingEditor<DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl.CreateCalibEditor>();
            string name = Ui.Find<TextBox>(editor, "_tbName").Text;
            for (int i = 0; i < 5; i++)
                Ui.Find<DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl>(editor, "_pt" + (i + 1)).Value = points[i];
            var list = Ui.Find<CheckedListBox>(editor, "_wobjList");
            foreach (string wobj in workObjects)
            {
                int index = list.Items.Cast<object>().Select(o => o.ToString()).ToList().FindIndex(t => t.StartsWith(wobj));
                list.SetItemChecked(index, true);
                list.SelectedIndex = index;
            }
            editor._btnCreate.PerformClick();
            return Node("Calibrations", name);
        }

        /// <summary>Clicks Rename on the node, types the label into the tree's edit box and ends the edit.</summary>
        public void Rename(TreeNode node, string label)
        {
            ClickMenu(node, "BRW_POPUPMENU_RENAME");
            var box = (TextBox)typeof(TreeView).GetField("edit_text_box", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(node.TreeView);
            box.Text = label;
            node.EndEdit(false);
        }

        /// <summary>Drags the node onto the target as the tree reports it: drag over, then drop, with one event data.</summary>
        public void Drag(TreeNode node, TreeNode target, DragDropEffects allowed)
        {
            TreeView tree = target.TreeView;
            target.EnsureVisible();
            Ui.Pump();
            var at = tree.PointToScreen(new System.Drawing.Point(target.Bounds.Left + 2, target.Bounds.Top + target.Bounds.Height / 2));
            var e = new DragEventArgs(new DataObject(node), 1, at.X, at.Y, allowed, DragDropEffects.None);
            typeof(Control).GetMethod("OnDragOver", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { e });
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { e });
        }

        /// <summary>
        /// A handler for Dialogs that answers a file dialog: under Mono the dialog runs in a modal
        /// form of its own; the handler types the file name into its name box and clicks its
        /// Open/Save button, as a user does. The name is given as the host's dialogs give it, with
        /// a backslash before the file name (the add-in cuts names there; Mono maps it on access).
        /// </summary>
        public static Action<Form> FileDialog(string fileName)
        {
            fileName = Path.GetDirectoryName(fileName) + "\\" + Path.GetFileName(fileName);
            return form =>
            {
                object dialog = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Func<string, Control> field = name => (Control)typeof(FileDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                field("fileNameComboBox").Text = fileName;
                ((Button)field("openSaveButton")).PerformClick();
            };
        }

        /// <summary>Fails with the errors logged since the mark (a count of Logger.Messages), if any.</summary>
        public static void NoErrorsSince(int mark)
        {
            string[] errors = Logger.Messages.Skip(mark).Where(m => m.Severity == LogMessageSeverity.Error).Select(m => m.Text).ToArray();
            Assert(errors.Length == 0, string.Join(" | ", errors));
        }
    }
}
