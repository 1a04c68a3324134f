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
    public sealed class AddIn : IDisposable
    {
        public readonly Station Station;
        public readonly MainClass Main = new MainClass();
        public readonly string SystemFolder = Path.Combine(Path.GetTempPath(), "MachiningTests", Guid.NewGuid().ToString("N"));

        public AddIn(bool open = true)
        {
            Station = HostApp.ExampleStation.Build(SystemFolder);
            Main.OnLoad();
            if (open) Assert(Call<bool>("OpenProcessPac"), "OpenProcessPac failed");
        }

        public RsTask Task { get { return Station.ActiveTask; } }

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

        /// <summary>Clicks the ribbon button with this id.</summary>
        public static void Execute(string id)
        {
            DRAVEVIO.Robotics.RobotStudio.Environment.CommandBarButton.FromID(id).Execute();
        }

        /// <summary>Selects the tree node as a user's click does (tv_AfterSelect runs).</summary>
        public TreeNode Select(TreeNode node)
        {
            node.TreeView.SelectedNode = node;
            return node;
        }

        /// <summary>The task's node in the browser's tree, or its child with that text.</summary>
        public TreeNode Node(params string[] path)
        {
            TreeNode node = Browser.ActiveTabView.Nodes[0];
            foreach (string text in path)
                node = node.Nodes.Cast<TreeNode>().First(n => n.Text == text);
            return node;
        }

        /// <summary>Lets queued window messages and timer ticks run.</summary>
        public static void Pump(int milliseconds = 0)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do { Application.DoEvents(); System.Threading.Thread.Sleep(10); } while (DateTime.Now < end);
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
