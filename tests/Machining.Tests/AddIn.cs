using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Machining.Tests
{
    /// <summary>
    /// The add-in started as the host starts it, on the example station (with a controller folder
    /// of its own), but opened behind the licence check: OpenProcessPac is called as OnActivate
    /// calls it once the licence is granted, which the stand-in licence server never does.
    /// </summary>
    public sealed partial class AddIn : IDisposable
    {
        public readonly Station Station;
        public readonly MainClass Main = new MainClass();
        public readonly string SystemFolder = Path.Combine(Path.GetTempPath(), "MachiningTests", Guid.NewGuid().ToString("N"));

        public AddIn(bool open = true)
        {
            Ui.MainWindow.Refresh();
            Station = HostApp.ExampleStation.Build(SystemFolder);
            Main.OnLoad();
            if (open) Assert(Call<bool>("OpenProcessPac"), "OpenProcessPac failed");
            // The main window lays out the add-in's windows, as a running host has done before the
            // user's first click (a tree not shown yet raises no AfterSelect).
            Ui.Pump();
        }

        public RsTask Task { get { return Station.ActiveTask; } }

        /// <summary>The faces of the example workpiece: the block's six, then the curved patch.</summary>
        public Face[] WorkpieceFaces
        {
            get
            {
                Part part = (Part)Station.GraphicComponents["Workpiece"];
                return part.Bodies.SelectMany(b => b.Shells).SelectMany(s => s.Faces).ToArray();
            }
        }

        /// <summary>Creates a machining surface from faces with the ribbon command, as a user does.</summary>
        public TreeNode CreateSurface(string name, params Face[] faces)
        {
            Select(Node());
            Execute("RIBBON_CREATE_SURFACE");
            var editor = SettingEditor<DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl.CreateMachiningSurfaceEditor>();
            Ui.Find<TextBox>(editor, "_tbName").Text = name;
            Ui.Find<ListBox>(editor, "selectedFace").SelectedIndex = 0;
            foreach (Face face in faces) Ui.Pick(face);
            Ui.Find<Button>(editor, "_btnCreate").PerformClick();
            return Node("Surfaces", name);
        }

        /// <summary>The workpiece face whose outward normal (at its centre) is that direction.</summary>
        public Face WorkpieceFace(DRAVEVIO.Robotics.Math.Vector3 normal)
        {
            return WorkpieceFaces.First(f =>
            {
                var box = ((Part)Station.GraphicComponents["Workpiece"]).GetBoundingBox(true);
                var centre = box.min.Add(box.max).Multiply(0.5);
                var point = new DRAVEVIO.Robotics.Math.Vector3();
                var n = new DRAVEVIO.Robotics.Math.Vector3();
                f.GetNormalToSurface(centre, ref point, ref n);
                return n.AlmostEquals(normal, 1e-6);
            });
        }

        /// <summary>
        /// Creates a surface of the faces and runs the solution wizard on it with the ribbon
        /// command: each page as it opens (pages may be changed through the callback, given the
        /// wizard and the page index), then Finish. Returns the new solution's node.
        /// </summary>
        public TreeNode GenerateSolution(string surface, Face face, Action<DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.WizardForm, int> onPage = null, params Face[] moreFaces)
        {
            TreeNode surfaceNode = CreateSurface(surface, new[] { face }.Concat(moreFaces).ToArray());
            Select(surfaceNode);
            int before = surfaceNode.Nodes.Count;
            using (var dialogs = new Dialogs())
            {
                Execute("RIBBON_CREATE_SOLUTIONWIZARD");
                var wizard = Application.OpenForms.OfType<DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.WizardForm>().Single();
                for (int page = 0; page < 7; page++)
                {
                    if (onPage != null) onPage(wizard, page);
                    if (page < 6) Ui.Find<Button>(wizard, "_nextButton").PerformClick();
                }
                Ui.Find<Button>(wizard, "_finishButton").PerformClick();
                Assert(dialogs.Messages.Count == 0, string.Join(" | ", dialogs.Messages));
            }
            Assert(surfaceNode.Nodes.Count == before + 1, "no solution node was added");
            return surfaceNode.Nodes[surfaceNode.Nodes.Count - 1];
        }

        /// <summary>
        /// The setting editor the properties window shows, once the main window has laid it out (a
        /// button in a window not shown yet ignores PerformClick, and editors ignore picks then).
        /// </summary>
        public T SettingEditor<T>() where T : Control
        {
            Ui.Pump();
            return All(MainClass.PropertiesToolWindow.Control).OfType<T>().Single();
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        public PpBrowser Browser
        {
            get { return (PpBrowser)MainClass.BrowserToolWindow.Control.Controls[0]; }
        }

        public T Call<T>(string method, params object[] args)
        {
            MethodInfo m = typeof(MainClass).GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)m.Invoke(m.IsStatic ? null : Main, args);
        }

        /// <summary>Whether the add-in's command handler enables the ribbon button with this id.</summary>
        public bool Enabled(string id)
        {
            var e = new DRAVEVIO.Robotics.RobotStudio.Environment.UpdateCommandUIEventArgs(id, false);
            Call<object>("cmd_UpdateCommandUI", null, e);
            return e.Enabled;
        }

        /// <summary>
        /// Clicks the add-in's ribbon button with this id, after the host has asked the add-in
        /// whether it is enabled (a disabled button does nothing).
        /// </summary>
        public void Execute(string id)
        {
            var tab = DRAVEVIO.Robotics.RobotStudio.Environment.UIEnvironment.RibbonTabs.Single(t => t.Id == "MACHINING_RIBBON_TAB_NAME");
            var button = (DRAVEVIO.Robotics.RobotStudio.Environment.CommandBarButton)tab.Groups.Select(g => g.Controls[id]).Single(c => c != null);
            button.Enabled = Enabled(id);
            button.Execute();
        }

        /// <summary>Selects the tree node as a user's click does (tv_AfterSelect runs).</summary>
        public TreeNode Select(TreeNode node)
        {
            node.TreeView.SelectedNode = node;
            return node;
        }

        /// <summary>
        /// Right-clicks the node in the browser's tree (the tree selects it and builds its context
        /// menu) and returns the menu's items.
        /// </summary>
        public ToolStripItemCollection ContextMenu(TreeNode node)
        {
            node.EnsureVisible();
            Ui.Pump();
            TreeView tree = node.TreeView;
            var centre = new System.Drawing.Point(node.Bounds.Left + 2, node.Bounds.Top + node.Bounds.Height / 2);
            var args = new MouseEventArgs(MouseButtons.Right, 1, centre.X, centre.Y, 0);
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
            down.Invoke(tree, new object[] { args });
            up.Invoke(tree, new object[] { args });
            var menu = (ContextMenuStrip)typeof(PpBrowser).GetField("_contextMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Browser);
            menu.Close();
            return menu.Items;
        }

        /// <summary>Clicks the context-menu entry whose text is the resource string of that key.</summary>
        public void ClickMenu(TreeNode node, string resourceKey)
        {
            string text = ResManager.GetString(resourceKey);
            ToolStripItem item = ContextMenu(node).Cast<ToolStripItem>().FirstOrDefault(i => i.Text == text);
            Assert(item != null, "no menu entry " + resourceKey + " on " + node.Text);
            item.PerformClick();
        }

        /// <summary>The task's node in the browser's tree, or its child with that text.</summary>
        public TreeNode Node(params string[] path)
        {
            TreeNode node = Browser.ActiveTabView.Nodes[0];
            foreach (string text in path)
                node = node.Nodes.Cast<TreeNode>().First(n => n.Text == text);
            return node;
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition) throw new InvalidOperationException(message);
        }

        public void Dispose()
        {
            Call<object>("CloseProcessPac", true);
            MainClass.myVc = null;
            Project.ActiveProject = null;
            try { Directory.Delete(SystemFolder, true); } catch (IOException) { }
        }
    }
}
