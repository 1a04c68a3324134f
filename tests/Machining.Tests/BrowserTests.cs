using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using Xunit;

namespace Machining.Tests
{
    public class BrowserTests
    {
        private static Module[] VcModules()
        {
            return MainClass.myVc.RsVirtControllers.List[0].VirtController.Rapid.GetTasks().Single(t => t.Name == "T_ROB1").GetModules();
        }

        [Fact]
        public void SelectingANodeSelectsItsStationObjects()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.Solution();
                addIn.Select(solution.Nodes[0]);
                Assert.Equal(new object[] { addIn.Task.PathProcedures["Path_1"] }, addIn.Station.Selection.Cast<object>());

                addIn.Select(solution);
                Assert.Equal(solution.Nodes.Count, addIn.Station.Selection.Cast<object>().Count());

                addIn.Select(solution.Parent);
                Assert.Equal(new object[] { addIn.WorkpieceFace(new Vector3(1, 0, 0)) }, addIn.Station.Selection.Cast<object>());

                addIn.Select(addIn.Node());
                Assert.Equal(new object[] { addIn.Task.Mechanism }, addIn.Station.Selection.Cast<object>());
            }
        }

        [Fact]
        public void SyncPutsTheSolutionIntoTheControllerAndCleanTakesItOut()
        {
            using (var addIn = new AddIn())
            {
                addIn.Solution();
                int mark = Logger.Messages.Count;
                using (var dialogs = new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_SYNC_TO_VC");
                AddIn.NoErrorsSince(mark);
                string program = string.Join("\n", VcModules().Where(m => !m.IsSystem).Select(m => m.Text));
                Assert.Contains("PROC Solution_1", program);
                Assert.Contains("PROC Path_10", program);
                Assert.Contains("robtarget", program);

                using (var dialogs = new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_CLEAN_VC");
                AddIn.NoErrorsSince(mark);
                Assert.All(VcModules(), m => Assert.True(m.IsSystem, m.Name));
                Assert.NotEmpty(VcModules());
            }
        }

        [Fact]
        public void RefreshRebuildsTheTaskSubtreeFromTheSavedData()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.Solution();
                addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_REFRESH");
                TreeNode rebuilt = addIn.Node("Surfaces", "Side", "Solution_1");
                Assert.NotSame(solution, rebuilt);
                Assert.Equal(solution.Nodes.Cast<TreeNode>().Select(n => n.Text), rebuilt.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("Solution_1", addIn.Node("Schedule").Nodes[0].Text);
            }
        }

        [Fact]
        public void RenameChangesEachKindOfNodeAndRefusesAnInvalidName()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.Solution();
                int mark = Logger.Messages.Count;
                addIn.Rename(solution.Nodes[0], "Pass_A");
                Assert.Equal("Pass_A", addIn.Node("Surfaces", "Side", "Solution_1").Nodes[0].Text);
                Assert.NotNull(addIn.Task.PathProcedures["Pass_A"]);
                addIn.Rename(solution, "Cut_A");
                Assert.NotNull(addIn.Task.PathProcedures["Cut_A"]);
                Assert.Equal("Cut_A", addIn.Node("Schedule").Nodes[0].Text);
                addIn.Rename(addIn.Node("Surfaces", "Side"), "Flank");
                addIn.Rename(addIn.Node("Templates", "Process templates", "NormalProcess"), "Finish");
                addIn.Rename(addIn.Node("Templates", "Approach depart templates", "Vertical"), "Upright");
                addIn.Rename(addIn.Node("Templates", "Path generation settings templates", "Standard"), "Fine");
                AddIn.NoErrorsSince(mark);

                // Saved: a refresh from the stored data shows the new names.
                addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_REFRESH");
                Assert.Equal("Pass_A", addIn.Node("Surfaces", "Flank", "Cut_A").Nodes[0].Text);
                addIn.Node("Templates", "Process templates", "Finish");
                addIn.Node("Templates", "Approach depart templates", "Upright");
                addIn.Node("Templates", "Path generation settings templates", "Fine");

                using (var dialogs = new Dialogs())
                {
                    addIn.Rename(addIn.Node("Surfaces", "Flank", "Cut_A", "Pass_A"), "2nd pass");
                    Assert.Single(dialogs.Messages);
                }
                Assert.Equal("Pass_A", addIn.Node("Surfaces", "Flank", "Cut_A").Nodes[0].Text);
                Assert.Null(addIn.Task.PathProcedures["2nd pass"]);
            }
        }

        [Fact]
        public void SavingTheStationSavesTheSyncedProgramOfEachTask()
        {
            using (var addIn = new AddIn())
            {
                addIn.Solution();
                using (var dialogs = new Dialogs { Answer = DialogResult.No })
                    addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_SYNC_TO_VC");
                int mark = Logger.Messages.Count;

                addIn.Station.OnSaved();

                AddIn.NoErrorsSince(mark);
                string folder = Path.Combine(addIn.SystemFolder, "HOME", "MachiningStation_T_ROB1");
                Assert.True(File.Exists(Path.Combine(folder, "MachiningStation_T_ROB1.pgf")));
                string program = string.Join("\n", Directory.GetFiles(folder, "*.mod").Select(File.ReadAllText));
                Assert.Contains("PROC Solution_1", program);
                Assert.Contains("PROC Path_10", program);
            }
        }
    }
}
