/*
 * Drives the Create Surface editor through its controls. A click with an empty name raises one
 * message box. With a name and two faces picked into the face list, the same button creates a
 * surface node holding both faces and stores it among the task's attributes.
 */
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;
using Xunit;

namespace Machining.Tests
{
    public class SurfaceTests
    {
        [Fact]
        public void CreateSurfaceFromTwoPickedFacesAddsNodeAndSavesIt()
        {
            using (var addIn = new AddIn())
            {
                Face[] faces = addIn.WorkpieceFaces;
                addIn.Select(addIn.Node());
                addIn.Execute("RIBBON_CREATE_SURFACE");
                var editor = addIn.SettingEditor<CreateMachiningSurfaceEditor>();

                // Dialogs records every message box raised while it lives, so the counts below
                // show how many the editor raised.
                using (var dialogs = new Dialogs())
                {
                    // Refused without a name.
                    Ui.Find<TextBox>(editor, "_tbName").Text = "";
                    Ui.Find<Button>(editor, "_btnCreate").PerformClick();
                    Assert.Single(dialogs.Messages);

                    Ui.Find<TextBox>(editor, "_tbName").Text = "Top";
                    // Selecting the list's first row puts the editor in the state where the picks
                    // below go into its face list.
                    Ui.Find<ListBox>(editor, "selectedFace").SelectedIndex = 0;
                    Ui.Pick(faces[5]);
                    Ui.Pick(faces[6]);
                    Ui.Find<Button>(editor, "_btnCreate").PerformClick();
                    // Still one message in total, so the successful create raised none of its own.
                    Assert.Single(dialogs.Messages);
                }

                TreeNode surface = addIn.Node("Surfaces", "Top");
                Assert.Equal(2, ((DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData.NodeMachiningSurface)surface.Tag).FaceList.Length);
                // Some string attribute of the task mentions "Top", which is how the test sees
                // that the surface was saved with the task.
                Assert.Contains(addIn.Task.Attributes.GetAttributeKeys().Cast<string>(), k => (addIn.Task.Attributes[k] as string ?? "").Contains("Top"));
            }
        }
    }
}
