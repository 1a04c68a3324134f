/*
 * Checks the machining add-in's start and shutdown in the host. When the licence is refused,
 * activation fails after logging why and leaves no browser window or ribbon tab. Opening builds
 * the ribbon tab, the properties window and a browser tree of one task node with four folders, and
 * closing removes them again. Ribbon buttons are enabled or disabled by the selected node.
 */
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RSPP.Machining;
using Xunit;

namespace Machining.Tests
{
    public class StartTests
    {
        [Fact]
        public void ActivationStopsAtTheRefusedLicence()
        {
            // With open: false the add-in is built unopened, so the test calls CanActivate and
            // OnActivate itself.
            using (var addIn = new AddIn(open: false))
            {
                string reason;
                Assert.True(addIn.Main.CanActivate(out reason), reason);
                // Only messages logged after this count are searched, so earlier entries in
                // Logger.Messages cannot satisfy the asserts below.
                int before = Logger.Messages.Count;

                Assert.False(addIn.Main.OnActivate());

                var logged = Logger.Messages.Skip(before).Select(m => m.Text).ToList();
                Assert.Contains(logged, t => t.Contains("Did NOT find license"));
                Assert.Contains(logged, t => t.Contains("License check failed"));
                Assert.Null(MainClass.BrowserToolWindow);
                Assert.DoesNotContain(UIEnvironment.RibbonTabs, t => t.Id == "MACHINING_RIBBON_TAB_NAME");
            }
        }

        [Fact]
        public void OpeningBuildsTabBrowserTreeAndPropertiesAndClosingRemovesThem()
        {
            using (var addIn = new AddIn())
            {
                Assert.Contains(UIEnvironment.RibbonTabs, t => t.Id == "MACHINING_RIBBON_TAB_NAME");
                Assert.NotNull(MainClass.PropertiesToolWindow);
                var tree = addIn.Browser.ActiveTabView;
                Assert.NotNull(tree);
                // Single() requires exactly one top node, and that node must belong to the T_ROB1
                // task.
                var taskNode = tree.Nodes.Cast<System.Windows.Forms.TreeNode>().Single();
                Assert.Contains("T_ROB1", taskNode.Text);
                Assert.Equal(new[] { "Surfaces", "Schedule", "Calibrations", "Templates" },
                    taskNode.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text));

                // CloseProcessPac is called by name with true; afterwards both tool windows are
                // null again and the tab is gone, undoing what opening set up.
                addIn.Call<object>("CloseProcessPac", true);
                Assert.Null(MainClass.BrowserToolWindow);
                Assert.Null(MainClass.PropertiesToolWindow);
                Assert.DoesNotContain(UIEnvironment.RibbonTabs, t => t.Id == "MACHINING_RIBBON_TAB_NAME");
            }
        }
    
        [Fact]
        public void RibbonButtonsFollowTheSelectedNode()
        {
            using (var addIn = new AddIn())
            {
                Assert.True(addIn.Enabled("RIBBON_GENERAL_HELP_ABOUT"));
                // Help About is already enabled above; with no node selected, Create Surface must
                // be disabled.
                addIn.Browser.ActiveTabView.SelectedNode = null;
                Assert.False(addIn.Enabled("RIBBON_CREATE_SURFACE"));

                // Selecting the node that Node() returns with no path enables Create Surface but
                // not Modify Process Template.
                addIn.Select(addIn.Node());
                Assert.True(addIn.Enabled("RIBBON_CREATE_SURFACE"));
                Assert.False(addIn.Enabled("RIBBON_MODIFY_PROCESS_TEMPLATE"));
            }
        }
    }
}
