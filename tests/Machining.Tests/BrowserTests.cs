/*
 * Drives the machining add-in's browser tree through xUnit facts, each on a fresh AddIn inside a
 * using block. Most facts start from ReachableSolution, which returns a solution node whose
 * children are path nodes. They then act through ClickMenu, Rename, Drag or a setting editor, and
 * check up to three views of the result: the tree's node texts, the station's path procedures and
 * data, and what a refresh rebuilds from saved data. Error checks record Logger.Messages.Count
 * before the action and pass that mark to NoErrorsSince, so messages logged during setup are not
 * counted.
 */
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
        [Fact]
        public void SelectingANodeSelectsItsStationObjects()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.ReachableSolution();
                // The solution's first child is the node of the path procedure Path_1, and
                // selecting it selects that procedure alone.
                addIn.Select(solution.Nodes[0]);
                Assert.Equal(new object[] { addIn.Task.PathProcedures["Path_1"] }, addIn.Station.Selection.Cast<object>());

                addIn.Select(solution);
                // Selecting the solution selects one station object per child path node, so the
                // selection count must equal the child count.
                Assert.Equal(solution.Nodes.Count, addIn.Station.Selection.Cast<object>().Count());

                addIn.Select(solution.Parent);
                // The solution's parent is its surface node, and selecting it selects exactly the
                // workpiece face found by the (-1, 0, 0) vector.
                Assert.Equal(new object[] { addIn.WorkpieceFace(new Vector3(-1, 0, 0)) }, addIn.Station.Selection.Cast<object>());

                // Node() with no names gives the task node, the same node the robot-level menus
                // are clicked on, and selecting it selects the task's mechanism.
                addIn.Select(addIn.Node());
                Assert.Equal(new object[] { addIn.Task.Mechanism }, addIn.Station.Selection.Cast<object>());
            }
        }

        [Fact]
        public void SyncPutsTheSolutionIntoTheControllerAndCleanTakesItOut()
        {
            using (var addIn = new AddIn())
            {
                addIn.ReachableSolution();
                // The mark is taken after setup, so NoErrorsSince below judges only the sync and
                // the clean.
                int mark = Logger.Messages.Count;
                // The sync command runs while a Dialogs object answering Yes is alive.
                using (var dialogs = new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_SYNC_TO_VC");
                AddIn.NoErrorsSince(mark);
                // Only non-system modules are joined, so the checks below look at the generated
                // program and not at controller system code.
                string program = string.Join("\n", AddIn.VcModules().Where(m => !m.IsSystem).Select(m => m.Text));
                Assert.Contains("PROC Solution_1", program);
                Assert.Contains("PROC Path_10", program);
                Assert.Contains("robtarget", program);

                using (var dialogs = new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_CLEAN_VC");
                AddIn.NoErrorsSince(mark);
                // After the clean, every remaining module must be a system module; the module name
                // is the failure message, so a leftover module is named in the report.
                Assert.All(AddIn.VcModules(), m => Assert.True(m.IsSystem, m.Name));
                // Without this, the Assert.All above would also pass on an empty module list.
                Assert.NotEmpty(AddIn.VcModules());
            }
        }

        [Fact]
        public void RefreshRebuildsTheTaskSubtreeFromTheSavedData()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.ReachableSolution();
                // Refresh rebuilds the task subtree, so every node object taken before this call
                // is stale afterwards.
                addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_REFRESH");
                // The solution is looked up again by its names because the old node object no
                // longer belongs to the rebuilt tree.
                TreeNode rebuilt = addIn.Node("Surfaces", "Side", "Solution_1");
                // A different node object shows the subtree was rebuilt, while the next line shows
                // it matches: same path texts in the same order.
                Assert.NotSame(solution, rebuilt);
                Assert.Equal(solution.Nodes.Cast<TreeNode>().Select(n => n.Text), rebuilt.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The schedule is rebuilt as well, and its first entry still names the solution.
                Assert.Equal("Solution_1", addIn.Node("Schedule").Nodes[0].Text);
            }
        }

        [Fact]
        public void RenameChangesEachKindOfNodeAndRefusesAnInvalidName()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.ReachableSolution();
                int mark = Logger.Messages.Count;
                // Renaming a path node renames both the tree text and the station's path
                // procedure, as the next two lines check.
                addIn.Rename(solution.Nodes[0], "Pass_A");
                Assert.Equal("Pass_A", addIn.Node("Surfaces", "Side", "Solution_1").Nodes[0].Text);
                Assert.NotNull(addIn.Task.PathProcedures["Pass_A"]);
                // RAPID names don't tell case apart: the station keeps Path_2 and finds it as PATH_2.
                addIn.Rename(solution.Nodes[1], "PATH_2");
                // Renaming the solution also renames its entry in the schedule.
                addIn.Rename(solution, "Cut_A");
                Assert.NotNull(addIn.Task.PathProcedures["Cut_A"]);
                Assert.Equal("Cut_A", addIn.Node("Schedule").Nodes[0].Text);
                // Surfaces and each of the three kinds of template are renamed through the same
                // Rename call, and NoErrorsSince covers all six renames.
                addIn.Rename(addIn.Node("Surfaces", "Side"), "Flank");
                addIn.Rename(addIn.Node("Templates", "Process templates", "NormalProcess"), "Finish");
                addIn.Rename(addIn.Node("Templates", "Approach depart templates", "Vertical"), "Upright");
                addIn.Rename(addIn.Node("Templates", "Path generation settings templates", "Standard"), "Fine");
                AddIn.NoErrorsSince(mark);

                // Saved: a refresh from the stored data shows the new names.
                addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_REFRESH");
                // Take(2) restricts the check to the renamed first path and the second path; the
                // second keeps its old casing, so the case-only rename left the stored name
                // unchanged.
                Assert.Equal(new[] { "Pass_A", "Path_2" }, Texts(addIn.Node("Surfaces", "Flank", "Cut_A")).Take(2));
                // Each of these lookups uses the new template name in the tree rebuilt from saved
                // data.
                addIn.Node("Templates", "Process templates", "Finish");
                addIn.Node("Templates", "Approach depart templates", "Upright");
                addIn.Node("Templates", "Path generation settings templates", "Fine");

                using (var dialogs = new Dialogs())
                {
                    // A name with a space that begins with a digit is not a valid RAPID
                    // identifier, so the rename is refused with exactly one message.
                    addIn.Rename(addIn.Node("Surfaces", "Flank", "Cut_A", "Pass_A"), "2nd pass");
                    Assert.Single(dialogs.Messages);
                }
                // After the refusal the node and the procedure keep the name from before.
                Assert.Equal("Pass_A", addIn.Node("Surfaces", "Flank", "Cut_A").Nodes[0].Text);
                Assert.Null(addIn.Task.PathProcedures["2nd pass"]);
            }
        }

        [Fact]
        public void SavingTheStationSavesTheSyncedProgramOfEachTask()
        {
            using (var addIn = new AddIn())
            {
                addIn.ReachableSolution();
                // This sync runs with the dialogs answered No, unlike the browser sync test that
                // answers Yes.
                using (var dialogs = new Dialogs { Answer = DialogResult.No })
                    addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_SYNC_TO_VC");
                // The mark is taken after the sync, so only the save is judged.
                int mark = Logger.Messages.Count;

                // OnSaved is raised directly, as the station would raise it after a save.
                addIn.Station.OnSaved();

                AddIn.NoErrorsSince(mark);
                // The program folder sits under the system's HOME folder and is named after the
                // station and task; the .pgf program file and the .mod modules must be inside it.
                string folder = Path.Combine(addIn.SystemFolder, "HOME", "MachiningStation_T_ROB1");
                Assert.True(File.Exists(Path.Combine(folder, "MachiningStation_T_ROB1.pgf")));
                string program = string.Join("\n", Directory.GetFiles(folder, "*.mod").Select(File.ReadAllText));
                Assert.Contains("PROC Solution_1", program);
                Assert.Contains("PROC Path_10", program);
            }
        }

        /// <summary>
        /// Child node texts in tree order, copied to an array, so callers can change the tree while
        /// iterating over the result.
        /// </summary>
        private static string[] Texts(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// Instruction names in procedure order; for a solution or main procedure these are the
        /// names of the procedures it calls.
        /// </summary>
        private static string[] Calls(RsPathProcedure procedure)
        {
            return procedure.Instructions.Cast<RsInstruction>().Select(i => i.Name).ToArray();
        }

        /// <summary>
        /// For each move instruction of the path, the station target whose robtarget is the move's
        /// to-point. Single throws when no target, or more than one, shares that robtarget, so an
        /// ambiguous target fails the test instead of being picked at random.
        /// </summary>
        private static RsTarget[] ToPoints(AddIn addIn, string path)
        {
            return addIn.Task.PathProcedures[path].Instructions.OfType<RsMoveInstruction>()
                .Select(m => addIn.Task.FindTargetsByRobTarget(m.GetToPointArgument().Value).Single()).ToArray();
        }

        [Fact]
        public void DeletingASurfaceRemovesItsSolutionsFromTreeStationAndSchedule()
        {
            using (var addIn = new AddIn())
            {
                addIn.ReachableSolution();
                int mark = Logger.Messages.Count;
                // Deleting the surface needs confirmation, answered Yes.
                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(addIn.Node("Surfaces", "Side"), "BRW_POPUPMENU_DELETE");
                AddIn.NoErrorsSince(mark);
                // Both the surface list and the schedule end up empty, because the schedule entry
                // belonged to a solution on the deleted surface.
                Assert.Empty(addIn.Node("Surfaces").Nodes);
                Assert.Empty(addIn.Node("Schedule").Nodes);
                // None of the path procedures (Path_...) or the solution procedure may remain in
                // the task.
                Assert.DoesNotContain(addIn.Task.PathProcedures.Cast<RsPathProcedure>(), p => p.Name.StartsWith("Path_") || p.Name == "Solution_1");

                // After a refresh the surface is still gone, so the deletion also reached the
                // saved data.
                addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_REFRESH");
                Assert.Empty(addIn.Node("Surfaces").Nodes);
            }
        }

        [Fact]
        public void EditingASurfaceAddsAPickedFaceAndSavesIt()
        {
            using (var addIn = new AddIn())
            {
                // The surface starts with the +X face only; the editor then adds the +Z face by a
                // pick.
                TreeNode surface = addIn.CreateSurface("Side", addIn.WorkpieceFace(new Vector3(1, 0, 0)));
                int mark = Logger.Messages.Count;
                addIn.ClickMenu(surface, "BRW_POPUPMENU_PROPERTIES");
                // SettingEditor fetches the surface editor that the Properties menu opened, so its
                // controls can be driven directly.
                var editor = addIn.SettingEditor<DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl.PreviewSurfaceEditor>();
                Ui.Pick(addIn.WorkpieceFace(new Vector3(0, 0, 1)));
                Ui.Find<Button>(editor, "_btnApply").PerformClick();
                AddIn.NoErrorsSince(mark);

                addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_REFRESH");
                // After a refresh the saved face list holds the original face first and the picked
                // face second.
                Assert.Equal(new[] { addIn.WorkpieceFace(new Vector3(1, 0, 0)), addIn.WorkpieceFace(new Vector3(0, 0, 1)) },
                    ((NodeMachiningSurface)addIn.Node("Surfaces", "Side").Tag).FaceList);
            }
        }

        [Fact]
        public void SolutionAndPathOpenInThePathViewAndClose()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.ReachableSolution();
                int mark = Logger.Messages.Count;
                addIn.ClickMenu(solution, "BRW_POPUPMENU_SOLUTION_OPEN");
                // Opening the solution opens the path of every child node, and the node text names
                // any node that failed.
                Assert.All(solution.Nodes.Cast<TreeNode>(), n => Assert.True(((NodePathProcedure)n.Tag).PathIsOpen, n.Text));
                addIn.ClickMenu(solution, "BRW_POPUPMENU_SOLUTION_CLOSE");
                Assert.All(solution.Nodes.Cast<TreeNode>(), n => Assert.False(((NodePathProcedure)n.Tag).PathIsOpen, n.Text));

                // Opening one path node affects only that path: node 1 opens while node 0 stays
                // closed.
                addIn.ClickMenu(solution.Nodes[1], "BRW_POPUPMENU_PATH_OPEN");
                Assert.True(((NodePathProcedure)solution.Nodes[1].Tag).PathIsOpen);
                Assert.False(((NodePathProcedure)solution.Nodes[0].Tag).PathIsOpen);
                addIn.ClickMenu(solution.Nodes[1], "BRW_POPUPMENU_PATH_CLOSE");
                Assert.False(((NodePathProcedure)solution.Nodes[1].Tag).PathIsOpen);
                AddIn.NoErrorsSince(mark);
            }
        }

        [Fact]
        public void AutoConfigurationWritesConfigurationsOnTheTargetsOfASolutionAndOfAPath()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.ReachableSolution();
                int mark = Logger.Messages.Count;
                // Configuration is run on the first path only, so every target of Path_1 reaches
                // OK while the first target of Path_2 stays Undefined.
                addIn.ClickMenu(solution.Nodes[0], "BRW_POPUPMENU_PATH_CONFIGURATION");
                Assert.All(ToPoints(addIn, "Path_1"), t => Assert.Equal(ConfigurationStatus.OK, t.RobTarget.ConfigurationStatus));
                Assert.Equal(ConfigurationStatus.Undefined, ToPoints(addIn, "Path_2")[0].RobTarget.ConfigurationStatus);

                // The solution-level command then takes every path and each of its targets to
                // Valid.
                addIn.ClickMenu(solution, "BRW_POPUPMENU_SOLUTION_CONFIGURATION");
                AddIn.NoErrorsSince(mark);
                foreach (TreeNode path in solution.Nodes)
                {
                    Assert.Equal(ConfigurationStatus.Valid, ((NodePathProcedure)path.Tag).LgPath.PathStatus);
                    Assert.All(ToPoints(addIn, path.Text), t => Assert.Equal(ConfigurationStatus.Valid, t.RobTarget.ConfigurationStatus));
                }
            }
        }

        [Fact]
        public void ReversingAPathAndASolutionReversesTargetsAndPathOrder()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.ReachableSolution();
                // Global translations of the targets of Path_1 before any reversal.
                Vector3[] before = ToPoints(addIn, "Path_1").Select(t => t.Transform.GlobalMatrix.Translation).ToArray();
                int mark = Logger.Messages.Count;
                addIn.ClickMenu(solution.Nodes[0], "BRW_POPUPMENU_PATH_REVERSE");
                Vector3[] after = ToPoints(addIn, "Path_1").Select(t => t.Transform.GlobalMatrix.Translation).ToArray();
                // The second point must now sit second from the end and the second-to-last second.
                // For n targets, before[1] equals after[n - 2] and before[n - 2] equals after[1],
                // within 1e-9.
                Assert.True(before[1].AlmostEquals(after[after.Length - 2], 1e-9) && before[before.Length - 2].AlmostEquals(after[1], 1e-9));

                // Path order before the solution is reversed.
                string[] paths = Texts(solution);
                addIn.ClickMenu(solution, "BRW_POPUPMENU_SOLUTION_REVERSE");
                AddIn.NoErrorsSince(mark);
                // Enumerable.Reverse returns a reversed sequence and leaves paths unchanged, so
                // the same array can serve the next assertion too.
                Assert.Equal(Enumerable.Reverse(paths), Texts(solution));
                // The solution procedure calls its paths in the new reversed order; other calls
                // are filtered out by the Path_ prefix.
                Assert.Equal(Enumerable.Reverse(paths), Calls(addIn.Task.PathProcedures["Solution_1"]).Where(n => n.StartsWith("Path_")));
                Vector3[] again = ToPoints(addIn, "Path_1").Select(t => t.Transform.GlobalMatrix.Translation).ToArray();
                // Reversing the solution reverses Path_1 again, so its second target is back where
                // it began.
                Assert.True(before[1].AlmostEquals(again[1], 1e-9));
            }
        }

        [Fact]
        public void HidingAndShowingPathsOfASolutionAndOfAPath()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.ReachableSolution();
                int mark = Logger.Messages.Count;
                // Show then Hide on the same path must leave it hidden, so the last command wins.
                addIn.ClickMenu(solution.Nodes[0], "BRW_POPUPMENU_PATH_SHOW");
                addIn.ClickMenu(solution.Nodes[0], "BRW_POPUPMENU_PATH_HIDE");
                Assert.False(addIn.Task.PathProcedures["Path_1"].Visible);

                // Show all and hide all are checked on the station procedure of every child path,
                // looked up by node text.
                addIn.ClickMenu(solution, "BRW_POPUPMENU_SOLUTION_SHOW_ALL_PATHS");
                Assert.All(solution.Nodes.Cast<TreeNode>(), n => Assert.True(addIn.Task.PathProcedures[n.Text].Visible));
                addIn.ClickMenu(solution, "BRW_POPUPMENU_SOLUTION_HIDE_ALL_PATHS");
                Assert.All(solution.Nodes.Cast<TreeNode>(), n => Assert.False(addIn.Task.PathProcedures[n.Text].Visible));
                AddIn.NoErrorsSince(mark);
            }
        }

        [Fact]
        public void DeletingAPathAndASolutionRemovesThemFromTreeStationAndSavedData()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.ReachableSolution();
                int mark = Logger.Messages.Count;
                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(solution.Nodes[2], "BRW_POPUPMENU_DELETE");
                // Path_3 must vanish from the tree, the station, and the solution's calls, and
                // after a refresh also from the saved data.
                Assert.DoesNotContain("Path_3", Texts(solution));
                Assert.Null(addIn.Task.PathProcedures["Path_3"]);
                Assert.DoesNotContain("Path_3", Calls(addIn.Task.PathProcedures["Solution_1"]));
                addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_REFRESH");
                Assert.DoesNotContain("Path_3", Texts(addIn.Node("Surfaces", "Side", "Solution_1")));

                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(addIn.Node("Surfaces", "Side", "Solution_1"), "BRW_POPUPMENU_DELETE");
                AddIn.NoErrorsSince(mark);
                Assert.Empty(addIn.Node("Surfaces", "Side").Nodes);
                Assert.Empty(addIn.Node("Schedule").Nodes);
                Assert.Null(addIn.Task.PathProcedures["Solution_1"]);
                // Deleting the solution also removes the path procedures it owned, shown here with
                // Path_1.
                Assert.Null(addIn.Task.PathProcedures["Path_1"]);
            }
        }

        [Fact]
        public void ScheduleEntriesMoveAreRemovedAndClearedAndMainFollows()
        {
            using (var addIn = new AddIn())
            {
                addIn.ReachableSolution();
                // A second solution on the same face appears in the schedule as Solution_2.
                addIn.GenerateSolution("Again", addIn.WorkpieceFace(new Vector3(-1, 0, 0)));
                TreeNode schedule = addIn.Node("Schedule");
                // main is read once; its calls are expected to follow the schedule order after
                // every change below.
                RsPathProcedure main = addIn.Task.PathProcedures["main"];
                Assert.Equal(new[] { "Solution_1", "Solution_2" }, Texts(schedule));
                int mark = Logger.Messages.Count;

                // Moving entry 0 down swaps the two entries, in both the schedule and main.
                addIn.ClickMenu(schedule.Nodes[0], "BRW_POPUPMENU_SCHEDULESOLUTION_MOVEDOWN");
                Assert.Equal(new[] { "Solution_2", "Solution_1" }, Texts(schedule));
                Assert.Equal(new[] { "Solution_2", "Solution_1" }, Calls(main));
                // Moving entry 1 up restores the order, so the delete below removes Solution_1.
                addIn.ClickMenu(schedule.Nodes[1], "BRW_POPUPMENU_SCHEDULESOLUTION_MOVEUP");
                Assert.Equal(new[] { "Solution_1", "Solution_2" }, Calls(main));
                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(schedule.Nodes[0], "BRW_POPUPMENU_DELETE");
                // After deleting Solution_1 from the schedule, main calls only Solution_2.
                Assert.Equal(new[] { "Solution_2" }, Calls(main));
                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(schedule, "BRW_POPUPMENU_SCHEDULE_CLEARALL_ITEMS");
                AddIn.NoErrorsSince(mark);
                Assert.Empty(schedule.Nodes);
                Assert.Empty(Calls(main));
                // Clearing the schedule empties main's calls but keeps the solution procedures in
                // the station.
                Assert.NotNull(addIn.Task.PathProcedures["Solution_1"]);
            }
        }

        [Fact]
        public void SolutionPropertiesShowToolPatternAndName()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.ReachableSolution();
                addIn.ClickMenu(solution, "BRW_POPUPMENU_PROPERTIES");
                var editor = addIn.SettingEditor<DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl.PreviewSolutionEditor>();
                // The editor shows the solution's name, a tool name that resolves to a tooldata
                // declaration of the task, and a pattern type text that is not empty.
                Assert.Equal("Solution_1", Ui.Find<TextBox>(editor, "_tbName").Text);
                Assert.IsType<RsToolData>(addIn.Task.DataDeclarations[Ui.Find<TextBox>(editor, "_tbTool").Text]);
                Assert.NotEqual("", Ui.Find<TextBox>(editor, "_tbPatternType").Text);
            }
        }

        [Fact]
        public void DraggingCopiesASolutionIntoTheScheduleAndMovesAPathAmongItsSiblings()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.ReachableSolution();
                int mark = Logger.Messages.Count;
                // A copy drop onto the schedule adds a second entry for the same solution, so both
                // the schedule and main list Solution_1 twice.
                addIn.Drag(solution, addIn.Node("Schedule"), DragDropEffects.Copy);
                Assert.Equal(new[] { "Solution_1", "Solution_1" }, Texts(addIn.Node("Schedule")));
                Assert.Equal(new[] { "Solution_1", "Solution_1" }, Calls(addIn.Task.PathProcedures["main"]));

                // A move drop of path 0 onto path 2 places Path_1 after Path_3, giving 2, 3, 1, 4.
                addIn.Drag(solution.Nodes[0], solution.Nodes[2], DragDropEffects.Move);
                AddIn.NoErrorsSince(mark);
                Assert.Equal(new[] { "Path_2", "Path_3", "Path_1", "Path_4" }, Texts(solution).Take(4));
                // Take(4) limits both checks to the first four paths, and the Path_ filter drops
                // the solution's other calls.
                Assert.Equal(new[] { "Path_2", "Path_3", "Path_1", "Path_4" }, Calls(addIn.Task.PathProcedures["Solution_1"]).Where(n => n.StartsWith("Path_")).Take(4));
            }
        }

        [Fact]
        public void RenamingOrDeletingAPathOnTheStationRefreshesTheTree()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.ReachableSolution();
                // A rename alone reaches the tree and the schedule, and a refresh keeps the renamed ones.
                addIn.Task.PathProcedures["Path_2"].Name = "Edge_2";
                addIn.Task.PathProcedures["Solution_1"].Name = "DomeCut";
                // The UI is pumped so that the tree can pick up the station changes before it is
                // read.
                Ui.Pump(1000);
                Assert.Equal(new[] { "Path_1", "Edge_2", "Path_3" }, Texts(addIn.Node("Surfaces", "Side", "DomeCut")).Take(3));
                Assert.Equal("DomeCut", addIn.Node("Schedule").Nodes[0].Text);
                // A refresh before the removal shows that the saved data kept the station-side
                // names.
                addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_REFRESH");
                // With Path_3 removed from the station, Path_4 moves up to the third place.
                addIn.Task.PathProcedures.Remove(addIn.Task.PathProcedures["Path_3"]);
                Ui.Pump(1000);
                Assert.Equal(new[] { "Path_1", "Edge_2", "Path_4" }, Texts(addIn.Node("Surfaces", "Side", "DomeCut")).Take(3));

                // A second solution on the same surface (the editor refuses the taken name Side, so
                // the wizard runs on the existing one); deleting both leaves the surface empty.
                using (new Dialogs())
                    addIn.ReachableSolution();
                // Texts takes a copy, so removing procedures while this loop runs does not change
                // the sequence it walks.
                foreach (string name in Texts(addIn.Node("Surfaces", "Side")))
                    addIn.Task.PathProcedures.Remove(addIn.Task.PathProcedures[name]);
                Ui.Pump(1000);
                // With every solution of the surface removed on the station, the surface node has
                // no children left.
                Assert.Empty(addIn.Node("Surfaces", "Side").Nodes);
            }
        }

        private static RsInstruction[] CalibrationCalls(AddIn addIn, string calibration)
        {
            // Only the CalibWOBJ calls of the calibration procedure are kept, in order, so their
            // first argument lists the work objects being calibrated.
            return addIn.Task.PathProcedures[calibration].Instructions.Cast<RsInstruction>().Where(i => i.Name == "CalibWOBJ").ToArray();
        }

        [Fact]
        public void CalibrationPointAndCalibrationAreRenamedAndAWorkObjectAndTheCalibrationRemovedAndSaved()
        {
            using (var addIn = new AddIn())
            {
                // The UI is pumped before data is added to the task.
                Ui.Pump();
                addIn.Task.DataDeclarations.Add(new RsWorkObject { Name = "wobjTable" });
                addIn.Task.DataDeclarations.Add(new RsWorkObject { Name = "wobjFixture" });
                // Five points along X at 0.70, 0.75, 0.80, 0.85 and 0.90 m, each at z = 0.7.
                var points = Enumerable.Range(0, 5).Select(i => new Vector3(0.7 + 0.05 * i, 0, 0.7)).ToArray();
                TreeNode calibration = addIn.CreateCalibration(points, "wobjTable", "wobjFixture");
                // Seven children: the five points followed by the two work objects.
                Assert.Equal(7, calibration.Nodes.Count);
                int mark = Logger.Messages.Count;
                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_SYNC_TO_VC");
                // After a sync, there is one CalibWOBJ call per work object, in the order the work
                // objects were passed.
                Assert.Equal(new[] { "wobjTable", "wobjFixture" }, CalibrationCalls(addIn, calibration.Text).Select(c => c.InstructionArguments[0].Value));

                addIn.ClickMenu(calibration.Nodes[0], "BRW_POPUPMENU_PROPERTIES");
                var editor = addIn.SettingEditor<DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl.CalibrationPointEditor>();
                // The first point is renamed and moved through the editor; only its Y value
                // changes from 0.7's row.
                Ui.Find<TextBox>(editor, "_tbName").Text = "CalibTop";
                Ui.Find<DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl>(editor, "_pickPosition").Value = new Vector3(0.8, 0.1, 0.7);
                Ui.Find<Button>(editor, "_btnApply").PerformClick();
                // The moved point's robtarget is found by its new name, and its frame's Y must be
                // 0.1 to nine decimal places.
                Assert.Equal(0.1, ((RsRobTarget)addIn.Task.DataDeclarations["CalibTop"]).Frame.Y, 9);
                addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_REFRESH");
                // The calibration is fetched again by name because the refresh rebuilt its node.
                calibration = addIn.Node("Calibrations", calibration.Text);
                Assert.Equal("CalibTop", calibration.Nodes[0].Text);

                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(calibration.Nodes[6], "BRW_POPUPMENU_DELETE");
                addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_REFRESH");
                calibration = addIn.Node("Calibrations", calibration.Text);
                // Skip(5) passes over the five point nodes, leaving only the work object nodes.
                Assert.Equal(new[] { "wobjTable" }, Texts(calibration).Skip(5));
                Assert.Equal(new[] { "wobjTable" }, CalibrationCalls(addIn, calibration.Text).Select(c => c.InstructionArguments[0].Value));
                // Renaming the calibration node renames its procedure, found below under the new
                // name.
                addIn.Rename(calibration, "CalibTable");
                Assert.NotNull(addIn.Task.PathProcedures["CalibTable"]);

                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(calibration, "BRW_POPUPMENU_DELETE");
                AddIn.NoErrorsSince(mark);
                // Deleting the calibration empties the Calibrations node and removes its
                // procedure.
                Assert.Empty(addIn.Node("Calibrations").Nodes);
                Assert.Null(addIn.Task.PathProcedures["CalibTable"]);
            }
        }
    }
}
