/*
 * Drives the path view tool window of a machining add-in through its UI and checks the task it
 * edits. Each test builds a fresh AddIn inside a using block, generates a solution of paths on a
 * workpiece face, and opens that solution or one of its paths in a PathView. It then clicks, keys,
 * runs toolbar or menu commands and picks points on faces. Create and edit forms are found by
 * type, filled through controls looked up by name, and committed with their m_Apply button. The
 * assertions read the task's path procedures, instructions, targets and joint data back, and check
 * the view's items.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.EditForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using Xunit;

namespace Machining.Tests
{
    public class PathViewTests
    {
        /// <summary>
        /// Generates a solution named "Side" on the workpiece face found by the direction (1, 0,
        /// 0). In the item layout the tests rely on, item 0 is the prior path's last move. Item 1
        /// is the first path's divider, items 2-4 its approach moves, 5 the start, 6 the via, 7 the
        /// end and 8-10 its departs. Item 11 is the next path's divider.
        /// </summary>
        private static TreeNode Solution(AddIn addIn)
        {
            return addIn.GenerateSolution("Side", addIn.WorkpieceFace(new Vector3(1, 0, 0)));
        }

        [Fact]
        public void OpenSolutionListsEachPathsInstructionsAndTargets()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = Solution(addIn);
                PathItem[] items = AddIn.Items(addIn.OpenInPathView(solution));

                // After the last move of the path before, each path: its divider, then one item per move.
                int next = 1;
                foreach (TreeNode node in solution.Nodes)
                {
                    // Each solution child node's text is the name of a path procedure in the task.
                    RsPathProcedure path = addIn.Task.PathProcedures[node.Text];
                    Assert.Equal((int)PathItem.eType.PathDivider, items[next].ItemType);
                    Assert.Same(path, items[next++].PathProcedure);
                    foreach (RsMoveInstruction move in path.Instructions.OfType<RsMoveInstruction>())
                    {
                        PathItem item = items[next++];
                        // InstructionIndex counts every instruction of the procedure, not just
                        // moves, so the lookup goes through path.Instructions.
                        Assert.Same(move, path.Instructions[item.InstructionIndex]);
                        Assert.Equal(move.GetToPointArgument().Value, item.LgTarget.Target.RobTarget.Name);
                    }
                }
                // Every item has been matched, so the view shows nothing beyond the dividers and
                // moves.
                Assert.Equal(items.Length, next);
                Assert.True(items[0].PriorPath);
            }
        }

        [Fact]
        public void ClicksAndKeysSelectItemsRightClickOpensMenuDoubleClickOpensEditor()
        {
            using (var addIn = new AddIn())
            {
                PathView view = addIn.OpenInPathView(Solution(addIn));
                ItemListView list = view.ItemLists.ActiveView;
                PathItem[] items = AddIn.Items(view);

                // A single left click makes the item active; the later clicks and keys build the
                // selection from this anchor.
                AddIn.Click(items[2]);
                Assert.Same(items[2], list.ActivePathItem);
                // Right moves one item: from 2 to 3.
                AddIn.Key(view, Keys.Right);
                Assert.Equal(3, list.ActiveIndex);
                // From item 3, inside the approach moves, Down lands on item 5 rather than 4.
                AddIn.Key(view, Keys.Down);      // to the start of the process
                Assert.Equal(5, list.ActiveIndex);
                // Each Shift+Right extends the selection from 5, so two presses select 5, 6 and 7.
                AddIn.Key(view, Keys.Right, Keys.Shift);
                AddIn.Key(view, Keys.Right, Keys.Shift);
                Assert.Equal(new[] { 5, 6, 7 }, list.SelectedItems.Cast<int>());
                // Shift-click extends the range from the anchor 5 to 9, and SelectedIndexMin and
                // SelectedIndexMax report its ends.
                AddIn.Click(items[9], modifiers: Keys.Shift);
                Assert.Equal(5, list.SelectedIndexMin);
                Assert.Equal(9, list.SelectedIndexMax);
                // A plain click replaces the selection with item 3, and a Control-click adds item
                // 8 without a range, leaving exactly {3, 8}.
                AddIn.Click(items[3]);
                AddIn.Click(items[8], modifiers: Keys.Control);
                Assert.Equal(new[] { 3, 8 }, list.SelectedItems.Cast<int>());

                // A right click also makes the clicked item active before the context menu opens.
                AddIn.Click(items[4], MouseButtons.Right);
                ContextMenuStrip menu = AddIn.Menu(view);
                Assert.Same(items[4], list.ActivePathItem);
                // Menu entries are matched by their localised text from ResManager, so the check
                // holds under any UI language.
                Assert.Contains(menu.Items.Cast<ToolStripItem>(), i => i.Text == ResManager.GetString("PTH_TOOLBAR_EDIT"));
                Assert.Contains(menu.Items.Cast<ToolStripItem>(), i => i.Text == ResManager.GetString("PTH_MENU_JUMP_TO"));
                // Closed so the open menu does not catch the double-click that follows.
                menu.Close();

                // Double-clicking a move opens the instruction editor and also shows the target
                // view tool window.
                AddIn.Click(items[6], clicks: 2);
                FormEditInst editor = AddIn.TargetForm<FormEditInst>();
                Assert.True(editor.FormVisible);
                Assert.True(MainClass.PathTargetViewToolWindow.Visible);
            }
        }

        [Fact]
        public void ToolbarShowsToolCentresViewSelectsAllAndCopiesOrientation()
        {
            using (var addIn = new AddIn())
            {
                PathView view = addIn.OpenInPathView(Solution(addIn));
                ItemListView list = view.ItemLists.ActiveView;
                PathItem[] items = AddIn.Items(view);
                var graphics = GraphicControl.ActiveGraphicControl;
                ListView shown = graphics.Controls.OfType<ListView>().Single();
                // Counts rows in the graphics control's list whose second column reads
                // "(temporary)"; that count measures what the view draws, such as the tool
                // indicator.
                System.Func<int> drawn = () => shown.Items.Cast<ListViewItem>().Count(r => r.SubItems[1].Text == "(temporary)");

                AddIn.Click(items[5]);
                int withTool = drawn();
                // The toolbar button toggles: the first press removes the tool indicator and
                // lowers the count, and the second restores it to the same number.
                AddIn.Toolbar(view, "PTH_TOOLBAR_ENABLE_TOOL_INDICATOR");
                Assert.True(drawn() < withTool);
                AddIn.Toolbar(view, "PTH_TOOLBAR_ENABLE_TOOL_INDICATOR");
                Assert.Equal(withTool, drawn());

                // Centring the view on item 5 and then on item 15 must move the camera's LookFrom
                // by exactly the offset between the two targets. The view is translated, not
                // turned.
                AddIn.Toolbar(view, "PTH_TOOLBAR_SET_VIEW_CENTER");
                Vector3 from5 = graphics.LookFrom;
                AddIn.Click(items[15]);
                AddIn.Toolbar(view, "PTH_TOOLBAR_SET_VIEW_CENTER");
                Vector3 moved = items[15].LgTarget.Target.Transform.GlobalMatrix.Translation.Subtract(items[5].LgTarget.Target.Transform.GlobalMatrix.Translation);
                Assert.True(graphics.LookFrom.Subtract(from5).AlmostEquals(moved, 1e-9));

                // The host's orientation commands: copy from a turned target, apply to another.
                RsTarget turned = items[5].LgTarget.Target, other = items[6].LgTarget.Target;
                // Turns the target a quarter turn about its own Z axis through its origin, so its
                // X axis differs from the other target's.
                Matrix4 frame = turned.Transform.GlobalMatrix;
                frame.Rotate(frame.Translation, frame.GetAxisVector(Axis.Z), System.Math.PI / 2);
                turned.Transform.GlobalMatrix = frame;
                Vector3 place = other.Transform.GlobalMatrix.Translation;
                // Marking it Valid first makes the reset to Undefined observable after the
                // orientation is applied.
                other.RobTarget.ConfigurationStatus = ConfigurationStatus.Valid;   // as a configured target
                AddIn.Click(items[5]);
                // Copy reads the orientation of the active item 5; apply writes it to the then
                // active item 6.
                AddIn.Toolbar(view, "ModifyCopyOrientation");
                AddIn.Click(items[6]);
                AddIn.Toolbar(view, "ModifyApplyOrientation");
                // The other target takes the turned X axis but keeps its position, and its
                // configuration is cleared because its orientation changed.
                Assert.True(other.Transform.GlobalMatrix.GetAxisVector(Axis.X).AlmostEquals(frame.GetAxisVector(Axis.X)));
                Assert.True(other.Transform.GlobalMatrix.Translation.AlmostEquals(place));
                Assert.Equal(ConfigurationStatus.Undefined, other.RobTarget.ConfigurationStatus);

                // Selects every item from 1 to the end, which is all except item 0, the prior
                // path's move.
                AddIn.Toolbar(view, "PTH_TOOLBAR_SELECT_ALL_PATHS");
                Assert.Equal(Enumerable.Range(1, items.Length - 1), list.SelectedItems.Cast<int>());
            }
        }

        [Fact]
        public void AddApproachAndDepartInstructionsAroundTheProcess()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = Solution(addIn);
                RsPathProcedure path = addIn.Task.PathProcedures[solution.Nodes[0].Text];
                // The path without its approach and depart moves: start, via, end.
                RsInstruction[] moves = path.Instructions.ToArray();
                // The path's instructions are 3 approach moves, start, via, end and then departs.
                // Removing the first 3 and all from index 6 on leaves start, via and end at
                // indices 0 to 2.
                foreach (RsInstruction move in moves.Take(3).Concat(moves.Skip(6))) path.Instructions.Remove(move);
                RsMoveInstruction start = (RsMoveInstruction)path.Instructions[0], end = (RsMoveInstruction)path.Instructions[2];
                PathView view = addIn.OpenInPathView(solution.Nodes[0]);
                PathItem[] items = AddIn.Items(view);
                // Prior move, divider and three moves.
                Assert.Equal(5, items.Length);   // the path before's last move, the divider, three moves

                // Item 2 is the start move, now the first instruction; the approach moves are
                // inserted before it.
                AddIn.ClickMenu(view, items[2], "PTH_TOOLBAR_CREATE", "PTH_MENU_ADD_APPROACH_INSTRUCTION");
                // The start's new index equals the number of approach moves added, for example 3
                // if three were inserted.
                int added = path.Instructions.ToList().IndexOf(start);
                Assert.True(added > 0);
                // The end is looked up by instruction rather than by index, since the approach
                // moves shifted every item after them.
                AddIn.ClickMenu(view, AddIn.Items(view).Single(i => i.PathProcedure == path && i.IsMotionInst && path.Instructions[i.InstructionIndex] == end), "PTH_TOOLBAR_CREATE", "PTH_MENU_ADD_DEPART_INSTRUCTION");
                // As many departs as approaches are expected: with 3 approach moves, 3 + start,
                // via, end + 3 departs gives 9 instructions.
                Assert.Equal(added + 3 + added, path.Instructions.Count);

                // The approach moves come down to the start along the tool axis, the depart moves leave the end the same way.
                System.Func<RsMoveInstruction, Matrix4> frame = m => addIn.Task.FindTargetsByRobTarget(m.GetToPointArgument().Value).Single().Transform.GlobalMatrix;
                Vector3 axis = frame(start).GetAxisVector(Axis.Z);
                RsMoveInstruction approach = (RsMoveInstruction)path.Instructions[added - 1], depart = (RsMoveInstruction)path.Instructions[added + 3];
                Vector3 up = frame(start).Translation.Subtract(frame(approach).Translation);
                Vector3 off = frame(depart).Translation.Subtract(frame(end).Translation);
                // The start minus the approach points along the start's Z axis, so the approach
                // lies on the tool axis on its negative side. The depart sits on the same side of
                // the end.
                Assert.True(up.Length() > 0 && up.Angle(axis) < 1e-6);
                Assert.True(off.Length() > 0 && off.Angle(-axis) < 1e-6);
                PathItem[] after = AddIn.Items(view);
                // Two leading items, the prior move and the divider, then one item per
                // instruction.
                Assert.Equal(2 + path.Instructions.Count, after.Length);
                // With the layout prior, divider, approaches, the last approach is at 1 + added.
                // Start, via and end follow at 2, 3 and 4 past it, so 1 + added + 4 is the first
                // depart.
                Assert.Equal(PathItem.PathItemInstructionType.Approach, after[1 + added].InstructionType);
                Assert.Equal(PathItem.PathItemInstructionType.Depart, after[1 + added + 4].InstructionType);
            }
        }

        [Fact]
        public void NewPathThroughPickedPointsFollowsTheSelectedPath()
        {
            using (var addIn = new AddIn())
            {
                Face side = addIn.WorkpieceFace(new Vector3(1, 0, 0));
                TreeNode solution = addIn.GenerateSolution("Side", side);
                PathView view = addIn.OpenInPathView(solution);
                // The new path goes after the path whose divider is active.
                AddIn.Click(AddIn.Items(view)[1]);   // the first path's divider
                AddIn.Toolbar(view, "PTH_TOOLBAR_CREATE_NEW_PATH");
                var form = AddIn.TargetForm<DRAVEVIO.Robotics.RSPP.Machining.CreateForms.FormCreateNewPath>();
                // Three picks on the side face, each 0.1 off the plane x = 1 at height 0.62,
                // spread along y.
                foreach (double y in new[] { -0.1, 0.0, 0.1 }) AddIn.PickAt(side, new Vector3(1.1, y, 0.62));
                Ui.Find<TextBox>(form, "m_NewpathName").Text = "Picked";
                Ui.Find<Button>(form, "m_Apply").PerformClick();

                // The new path becomes the second solution node, directly after the first path.
                Assert.Equal("Picked", solution.Nodes[1].Text);
                RsPathProcedure path = addIn.Task.PathProcedures["Picked"];
                // Keeps only the targets lying on the plane x = 1; at least two of them must exist
                // and keep the picked height 0.62.
                var onFace = path.Instructions.OfType<RsMoveInstruction>()
                    .Select(m => addIn.Task.FindTargetsByRobTarget(m.GetToPointArgument().Value).Single().Transform.GlobalMatrix.Translation)
                    .Where(p => System.Math.Abs(p.x - 1.0) < 1e-6).ToArray();
                Assert.True(onFace.Length >= 2);
                Assert.All(onFace, p => Assert.Equal(0.62, p.z, 6));
                // solution.Text names the main procedure, whose instructions call the paths in
                // order; the call to "Picked" must directly follow the call to the first path.
                RsInstruction[] calls = addIn.Task.PathProcedures[solution.Text].Instructions.ToArray();
                Assert.Equal("Picked", calls[System.Array.FindIndex(calls, c => c.Name == solution.Nodes[0].Text) + 1].Name);
                Assert.Contains(AddIn.Items(view), i => i.PathProcedure == path);
            }
        }

        [Fact]
        public void MachiningInstructionAtAPickedPointFollowsTheSelectedOne()
        {
            using (var addIn = new AddIn())
            {
                Face side = addIn.WorkpieceFace(new Vector3(1, 0, 0));
                TreeNode solution = addIn.GenerateSolution("Side", side);
                PathView view = addIn.OpenInPathView(solution);
                // Item 6 is the first path's via move.
                PathItem via = AddIn.Items(view)[6];
                RsPathProcedure path = via.PathProcedure;
                RsInstruction before = path.Instructions[via.InstructionIndex];
                int count = path.Instructions.Count;
                AddIn.Click(via);
                AddIn.Toolbar(view, "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION");
                var form = AddIn.TargetForm<DRAVEVIO.Robotics.RSPP.Machining.CreateForms.FormCreateMachiningcInst>();
                // Picked 0.2 off the face, at y 0.01 and z 0.66.
                AddIn.PickAt(side, new Vector3(1.2, 0.01, 0.66));
                Ui.Find<Button>(form, "m_Apply").PerformClick();

                Assert.Equal(count + 1, path.Instructions.Count);
                // The new instruction sits directly after the via. It is located by the via's new
                // index because its neighbours may have shifted.
                var added = (RsMoveInstruction)path.Instructions[path.Instructions.ToList().IndexOf(before) + 1];
                Matrix4 frame = addIn.Task.FindTargetsByRobTarget(added.GetToPointArgument().Value).Single().Transform.GlobalMatrix;
                // The target lies on the face plane x = 1 at the picked y and z, with its Z axis
                // (-1, 0, 0), opposite the face direction used to find it.
                Assert.True(frame.Translation.AlmostEquals(new Vector3(1, 0.01, 0.66), 1e-6));
                Assert.True(frame.GetAxisVector(Axis.Z).AlmostEquals(new Vector3(-1, 0, 0), 1e-6));
                // The new process move takes item 7, pushing the end move down by one.
                Assert.Equal(PathItem.PathItemInstructionType.Process, AddIn.Items(view)[7].InstructionType);
            }
        }

        [Fact]
        public void AirMoveToAPickedPointFollowsTheLastDepart()
        {
            using (var addIn = new AddIn())
            {
                PathView view = addIn.OpenInPathView(Solution(addIn));
                // Item 10 is the first path's last depart, which is also its last instruction.
                PathItem depart = AddIn.Items(view)[10];
                RsPathProcedure path = depart.PathProcedure;
                int count = path.Instructions.Count;
                AddIn.Click(depart);
                AddIn.Toolbar(view, "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION");
                var form = AddIn.TargetForm<DRAVEVIO.Robotics.RSPP.Machining.CreateForms.FormCreateAirInst>();
                AddIn.PickAt(addIn.WorkpieceFace(new Vector3(0, 0, 1)), new Vector3(0.8, 0.05, 0.9));
                Ui.Find<Button>(form, "m_Apply").PerformClick();

                Assert.Equal(count + 1, path.Instructions.Count);
                // Inserting after the last instruction puts the new move at index count, the old
                // instruction count.
                var air = (RsMoveInstruction)path.Instructions[count];
                Matrix4 frame = addIn.Task.FindTargetsByRobTarget(air.GetToPointArgument().Value).Single().Transform.GlobalMatrix;
                // Picked on the face found by (0, 0, 1) at z 0.9, the target ends at z 0.7 with x
                // and y unchanged.
                Assert.True(frame.Translation.AlmostEquals(new Vector3(0.8, 0.05, 0.7), 1e-6));
                Assert.Equal(PathItem.PathItemInstructionType.Linear, AddIn.Items(view)[11].InstructionType);
            }
        }

        [Fact]
        public void AbsoluteJointMoveWithTheEnteredAxesFollowsTheLastDepart()
        {
            using (var addIn = new AddIn())
            {
                // The track is external axis a, whose slider is m_ExtAxes_0.
                addIn.AddTrack();
                // A second sliding axis, locked at 1.5 m, as external axis b.
                Mechanism locked = Mechanism.CreateExternalAxis(new[] { JointType.Prismatic }, new[] { 1.5 }, new[] { 1.5 });
                locked.Name = "Locked";
                ((RsIrc5Controller)addIn.Task.Parent).MechanicalUnits.Add(new RsMechanicalUnit("LOCKED_1", locked, addIn.Task, new[] { 8 }, new[] { 0 }));
                PathView view = addIn.OpenInPathView(Solution(addIn));
                PathItem depart = AddIn.Items(view)[10];
                RsPathProcedure path = depart.PathProcedure;
                int count = path.Instructions.Count;
                AddIn.Click(depart);
                AddIn.Toolbar(view, "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION");
                var form = AddIn.TargetForm<DRAVEVIO.Robotics.RSPP.Machining.CreateForms.FormCreateAbsInst>();
                double[] degrees = { 10, -20, 30, 0, 45, -60 };
                // Sliders are sorted by their Top so the array runs axis 1 to axis 6 down the
                // group box.
                var sliders = Ui.Find<GroupBox>(form, "m_grRobotAxes").Controls.OfType<DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx>().OrderBy(c => c.Top).ToArray();
                for (int i = 0; i < 6; i++) sliders[i].Value = degrees[i];
                var track = Ui.Find<DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx>(form, "m_ExtAxes_0");
                // The form shows the track's limits in millimetres, 0 to 2000.
                Assert.Equal(new[] { 0.0, 2000.0 }, new[] { track.OuterMinLimit, track.OuterMaxLimit });   // mm
                track.Value = 1200;
                Ui.Find<Button>(form, "m_Apply").PerformClick();

                Assert.Equal(count + 1, path.Instructions.Count);
                var move = (RsMoveInstruction)path.Instructions[count];
                // The joint target is found among the task's data declarations by the name in the
                // move's ToJointPos argument.
                var joints = (RsJointTarget)addIn.Task.DataDeclarations[move.GetToJointPosArgument().Value];
                RobotAxisValues axes = joints.GetRobotAxes(true);
                double[] radians = { axes.Rax_1, axes.Rax_2, axes.Rax_3, axes.Rax_4, axes.Rax_5, axes.Rax_6 };
                // Slider values are degrees and the stored axes radians: 30 gives π/6 and -60
                // gives -π/3.
                for (int i = 0; i < 6; i++) Assert.Equal(degrees[i] * System.Math.PI / 180, radians[i], 9);
                ExternalAxisValues external = joints.GetExternalAxes(true);
                // The 1200 mm slider value is stored as 1.2 m, and the locked axis b keeps its
                // fixed 1.5.
                Assert.Equal(1.2, external.Eax_a, 9);
                Assert.Equal(1.5, external.Eax_b, 9);
                Assert.Same(joints, AddIn.Items(view)[11].JointTarget);
            }
        }

        /// <summary>An action instruction the user has defined in the task.</summary>
        private static void AddWaitTime(AddIn addIn)
        {
            // Defines WaitTime with one num parameter Time and a template Default that gives Time
            // the value 1. Both the action form and new RsActionInstruction(task, "WaitTime",
            // "Default") then know the instruction.
            addIn.Task.ImportProcessDefinitions(System.Xml.XmlReader.Create(new System.IO.StringReader(
                "<ProcessDefinitions><ActionInstructionDescription Name='WaitTime'><ParameterGroup><Parameter Name='Time' DataType='num'/></ParameterGroup>" +
                "<InstructionTemplate Name='Default'><Argument Name='Time' Value='1'/></InstructionTemplate></ActionInstructionDescription></ProcessDefinitions>")));
        }

        [Fact]
        public void ActionInstructionWithTheEnteredArgumentFollowsTheLastDepart()
        {
            using (var addIn = new AddIn())
            {
                AddWaitTime(addIn);
                PathView view = addIn.OpenInPathView(Solution(addIn));
                PathItem depart = AddIn.Items(view)[10];
                RsPathProcedure path = depart.PathProcedure;
                int count = path.Instructions.Count;
                AddIn.Click(depart);
                AddIn.Toolbar(view, "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION");
                var form = AddIn.TargetForm<DRAVEVIO.Robotics.RSPP.Machining.CreateForms.FormCreateActionInst>();
                ComboBox instruction = Ui.Find<ComboBox>(form, "m_Instruction");
                // Picks the first list entry whose text starts with WaitTime, since an entry's
                // text may carry more than the name.
                instruction.SelectedIndex = instruction.Items.Cast<object>().ToList().FindIndex(i => i.ToString().StartsWith("WaitTime"));
                Control arguments = Ui.Find<Control>(form, "m_InstArgs");
                // Typed under a culture whose decimal separator is a comma: the point still is one.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    AddIn.Type((ComboBox)arguments.Controls[1], "2.5");   // the value box of Time, after its label
                    Ui.Find<Button>(form, "m_Apply").PerformClick();
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }

                // The action is appended after the last depart, so it sits at the old count and
                // shows as item 11.
                Assert.Equal(count + 1, path.Instructions.Count);
                var action = (RsActionInstruction)path.Instructions[count];
                Assert.Equal("WaitTime", action.Name);
                Assert.Equal("2.5", action.InstructionArguments["Time"].Value);
                Assert.Same(path, AddIn.Items(view)[11].PathProcedure);
                Assert.Equal(count, AddIn.Items(view)[11].InstructionIndex);
            }
        }

        [Fact]
        public void ProcedureCallToTheChosenPathFollowsTheLastDepart()
        {
            using (var addIn = new AddIn())
            {
                PathView view = addIn.OpenInPathView(Solution(addIn));
                PathItem depart = AddIn.Items(view)[10];
                RsPathProcedure path = depart.PathProcedure;
                int count = path.Instructions.Count;
                AddIn.Click(depart);
                AddIn.Toolbar(view, "PTH_TOOLBAR_CREATE_PROC_CALL");
                var form = AddIn.TargetForm<DRAVEVIO.Robotics.RSPP.Machining.CreateForms.FormCreateProcCall>();
                // The combo offers path procedures by name; "Path_3" is the third generated path.
                Ui.Find<ComboBox>(form, "m_Instruction").SelectedItem = "Path_3";
                Ui.Find<Button>(form, "m_Apply").PerformClick();

                Assert.Equal(count + 1, path.Instructions.Count);
                // A procedure call is stored as an action instruction named after the called
                // procedure, and the view shows it as a Rapid item.
                Assert.Equal("Path_3", ((RsActionInstruction)path.Instructions[count]).Name);
                Assert.Equal((int)PathItem.eType.Rapid, AddIn.Items(view)[11].ItemType);
            }
        }

        [Fact]
        public void EditedInstructionArgumentIsWrittenToTheInstruction()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = Solution(addIn);
                AddWaitTime(addIn);
                RsPathProcedure first = addIn.Task.PathProcedures["Path_1"];
                var wait = new RsActionInstruction(addIn.Task, "WaitTime", "Default");
                // The wait goes in relative to the path's last instruction and SetDO relative to
                // the wait. The test relies on them showing as items 11 and 12, right after the
                // last depart.
                first.Instructions.Add(wait, first.Instructions[first.Instructions.Count - 1]);
                addIn.Task.ImportProcessDefinitions(System.Xml.XmlReader.Create(new System.IO.StringReader(
                    "<ProcessDefinitions><ActionInstructionDescription Name='SetDO'><ParameterGroup><Parameter Name='Signal' DataType='signaldo' SyncReferencedData='true'/></ParameterGroup>" +
                    "<InstructionTemplate Name='Default'><Argument Name='Signal' Value='do1'/></InstructionTemplate></ActionInstructionDescription></ProcessDefinitions>")));
                first.Instructions.Add(new RsActionInstruction(addIn.Task, "SetDO", "Default"), wait);
                PathView view = addIn.OpenInPathView(solution);
                PathItem via = AddIn.Items(view)[6];
                var move = (RsMoveInstruction)via.PathProcedure.Instructions[via.InstructionIndex];
                // Z starts disabled; typing a value into its box must enable it as well as set it.
                Assert.False(move.InstructionArguments["Z"].Enabled);
                AddIn.Click(via, clicks: 2);
                var form = AddIn.TargetForm<FormEditInst>();
                int z = System.Array.FindIndex(form.InstructionArgumentDatas, a => a.ParameterName == "Z");
                Control arguments = Ui.Find<Control>(form, "m_InstArgs");
                // The argument panel's value boxes follow one control per argument, so the box for
                // argument z sits at Length + z.
                AddIn.Type((ComboBox)arguments.Controls[form.InstructionArgumentDatas.Length + z], "5");
                Ui.Find<Button>(form, "m_Apply").PerformClick();

                Assert.True(move.InstructionArguments["Z"].Enabled);
                Assert.Equal("5", move.InstructionArguments["Z"].Value);

                // An action has no target.
                AddIn.Click(AddIn.Items(view)[11], clicks: 2);
                form = AddIn.TargetForm<FormEditInst>();
                AddIn.Type((ComboBox)Ui.Find<Control>(form, "m_InstArgs").Controls[1], "3");
                Ui.Find<Button>(form, "m_Apply").PerformClick();
                Assert.Equal("3", wait.InstructionArguments["Time"].Value);

                // A new data of a type with no default value is typed in by the user.
                bool editable = false;
                AddIn.Click(AddIn.Items(view)[12], clicks: 2);
                form = AddIn.TargetForm<FormEditInst>();
                // While the Dialogs scope is open, each form that opens is handed to the callback.
                // The callback records whether its expression box is editable and closes the form
                // so the test does not block.
                using (new Dialogs(f => { editable = Ui.Find<TextBox>(f, "m_Expression").Enabled; f.Close(); }))
                {
                    var signal = (ComboBox)Ui.Find<Control>(form, "m_InstArgs").Controls[1];
                    // The last entry creates new data; a signaldo has no default value, so the
                    // dialog must let the user type one.
                    signal.SelectedIndex = signal.Items.Count - 1;   // the create-new entry
                }
                Assert.True(editable);
            }
        }

        [Fact]
        public void ModifiedTargetPoseIsWrittenToTheTarget()
        {
            using (var addIn = new AddIn())
            {
                PathView view = addIn.OpenInPathView(Solution(addIn));
                PathItem via = AddIn.Items(view)[6];
                RsTarget target = via.LgTarget.Target;
                Vector3 before = target.Transform.GlobalMatrix.Translation;
                // Marked Valid first so the change to NotValidConfig after the move can be seen.
                target.RobTarget.ConfigurationStatus = ConfigurationStatus.Valid;   // as a configured target
                AddIn.Click(via);
                AddIn.Toolbar(view, "PTH_TOOLBAR_EDIT_TARGET");
                var form = AddIn.TargetForm<FormEditTarget>();
                var reference = Ui.Find<PosInput>(form, "m_RefPosition");
                // The third box is Z in millimetres: 650 becomes 0.65 m.
                reference.NumTextBoxArray[2].Value = 650;   // mm, in the world frame
                Ui.Find<Button>(form, "m_Apply").PerformClick();

                Matrix4 frame = target.Transform.GlobalMatrix;
                // Only the height changes; x and y stay as before, and the target's reference
                // frame moves to the same point.
                Assert.True(frame.Translation.AlmostEquals(new Vector3(before.x, before.y, 0.65), 1e-6));
                Assert.True(target.ReferenceFrame.GlobalMatrix.Translation.AlmostEquals(new Vector3(before.x, before.y, 0.65), 1e-6));
                Assert.Equal(ConfigurationStatus.NotValidConfig, target.RobTarget.ConfigurationStatus);
            }
        }

        [Fact]
        public void EditedExternalAxisIsWrittenAndEveryDepartFollows()
        {
            using (var addIn = new AddIn())
            {
                // A turntable as the task's external axis a.
                Mechanism table = Mechanism.CreateExternalAxis(new[] { JointType.Revolute }, new[] { -System.Math.PI }, new[] { System.Math.PI });
                table.Task = addIn.Task;
                addIn.Station.GraphicComponents.Add(table);
                ((RsIrc5Controller)addIn.Task.Parent).MechanicalUnits.Add(new RsMechanicalUnit("STN_1", table, addIn.Task, new[] { 7 }, new[] { 0 }));
                PathView view = addIn.OpenInPathView(Solution(addIn));
                PathItem end = AddIn.Items(view)[7];
                // Item 7 is the first path's end move.
                Assert.Equal(PathItem.PathItemInstructionType.End, end.InstructionType);

                AddIn.Click(end);
                AddIn.Toolbar(view, "PTH_TOOLBAR_EDIT_EXT_AXES");
                var form = AddIn.TargetForm<FormEditAxesValues>();
                // 30 degrees, stored as π/6 radians.
                Ui.Find<DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx>(form, "m_ExtAxes_0").Value = 30;   // degrees
                Ui.Find<Button>(form, "m_Apply").PerformClick();

                // The end and every depart of its run.
                foreach (PathItem item in AddIn.Items(view).Skip(7).Take(4))
                    Assert.Equal(System.Math.PI / 6, item.LgTarget.Target.RobTarget.GetExternalAxes(true).Eax_a, 9);

                // A slider drag whose sixth change is its last still leaves the axis at the slider.
                var slider = Ui.Find<DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx>(form, "m_ExtAxes_0");
                var press = new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0);
                // OnMouseDown and OnMouseUp are protected members of Control, so they are invoked
                // through reflection to fake a drag.
                System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                typeof(Control).GetMethod("OnMouseDown", hidden).Invoke(slider, new object[] { press });
                // Six changes of 5 to 30 degrees; the last, 30, must be the value the turntable's
                // joint ends at, π/6.
                for (int i = 1; i <= 6; i++) slider.Value = 5 * i;   // degrees
                typeof(Control).GetMethod("OnMouseUp", hidden).Invoke(slider, new object[] { press });
                Assert.Equal(System.Math.PI / 6, table.GetJointValues()[0], 9);
            }
        }
    }
}
