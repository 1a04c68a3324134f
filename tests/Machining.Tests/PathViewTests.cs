using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.EditForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using Xunit;

namespace Machining.Tests
{
    public class PathViewTests
    {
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
                    RsPathProcedure path = addIn.Task.PathProcedures[node.Text];
                    Assert.Equal((int)PathItem.eType.PathDivider, items[next].ItemType);
                    Assert.Same(path, items[next++].PathProcedure);
                    foreach (RsMoveInstruction move in path.Instructions.OfType<RsMoveInstruction>())
                    {
                        PathItem item = items[next++];
                        Assert.Same(move, path.Instructions[item.InstructionIndex]);
                        Assert.Equal(move.GetToPointArgument().Value, item.LgTarget.Target.RobTarget.Name);
                    }
                }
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

                AddIn.Click(items[2]);
                Assert.Same(items[2], list.ActivePathItem);
                AddIn.Key(view, Keys.Right);
                Assert.Equal(3, list.ActiveIndex);
                AddIn.Key(view, Keys.Down);      // to the start of the process
                Assert.Equal(5, list.ActiveIndex);
                AddIn.Key(view, Keys.Right, Keys.Shift);
                AddIn.Key(view, Keys.Right, Keys.Shift);
                Assert.Equal(new[] { 5, 6, 7 }, list.SelectedItems.Cast<int>());
                AddIn.Click(items[9], modifiers: Keys.Shift);
                Assert.Equal(5, list.SelectedIndexMin);
                Assert.Equal(9, list.SelectedIndexMax);
                AddIn.Click(items[3]);
                AddIn.Click(items[8], modifiers: Keys.Control);
                Assert.Equal(new[] { 3, 8 }, list.SelectedItems.Cast<int>());

                AddIn.Click(items[4], MouseButtons.Right);
                ContextMenuStrip menu = AddIn.Menu(view);
                Assert.Same(items[4], list.ActivePathItem);
                Assert.Contains(menu.Items.Cast<ToolStripItem>(), i => i.Text == ResManager.GetString("PTH_TOOLBAR_EDIT"));
                Assert.Contains(menu.Items.Cast<ToolStripItem>(), i => i.Text == ResManager.GetString("PTH_MENU_JUMP_TO"));
                menu.Close();

                AddIn.Click(items[6], clicks: 2);
                FormEditInst editor = AddIn.TargetForm<FormEditInst>();
                Assert.True(editor.FormVisible);
                Assert.True(MainClass.PathTargetViewToolWindow.Visible);
            }
        }
    }
}
