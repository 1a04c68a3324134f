/*
 * Tests the browser's three template lists (process, approach-depart and path generation settings)
 * by clicking their context-menu entries as a user does. Each test opens its own AddIn and notes
 * the logger's message count. It drives each form the command opens through handlers given to
 * Dialogs. It then checks the tree's nodes and the task's stored data, read back through LgTask,
 * against each other. The export tests write a file under the add-in's system folder, which
 * Dispose deletes, then delete the list's entries and import the file to bring them back.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewForms;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewUserControls;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using Xunit;

namespace Machining.Tests
{
    /// <summary>The template jobs of the browser, each through its context-menu entry.</summary>
    public class BrowserTemplateTests
    {
        /// <summary>
        /// Child texts in tree order, so a list's contents can be compared with an expected array.
        /// </summary>
        private static string[] Texts(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// Finds the button by name anywhere under the form and clicks it the way a user's click
        /// does.
        /// </summary>
        private static void Click(Control form, string button)
        {
            Ui.Find<Button>(form, button).PerformClick();
        }

        [Fact]
        public void ProcessTemplatesCopyDeleteAndComeBackFromAnExportedFile()
        {
            using (var addIn = new AddIn())
            {
                Ui.Pump();
                string file = Path.Combine(addIn.SystemFolder, "templates.prt");
                TreeNode list = addIn.Node("Templates", "Process templates");
                // Messages logged before this point are left out of the final NoErrorsSince check,
                // so only the steps below are judged.
                int mark = Logger.Messages.Count;

                // Copying the one template adds a second entry whose name takes the suffix _1, as
                // the next assert expects.
                addIn.ClickMenu(list.Nodes[0], "BRW_POPUPMENU_PROCESS_TEMPLATES_COPY");
                Assert.Equal(new[] { "NormalProcess", "NormalProcess_1" }, Texts(list));
                // The file dialog is answered with this path. The export writes the whole list, so
                // the copy's name must appear in the file's text.
                using (new Dialogs(AddIn.FileDialog(file)))
                    addIn.ClickMenu(list, "BRW_POPUPMENU_EXPORT");
                Assert.Contains("NormalProcess_1", File.ReadAllText(file));

                // Answer Yes confirms the delete prompt.
                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(list.Nodes[1], "BRW_POPUPMENU_DELETE");
                Assert.Equal(new[] { "NormalProcess" }, Texts(list));
                // The task's stored process types must match the tree, so the delete removed the
                // data and not just the node.
                Assert.Equal(new[] { "NormalProcess" }, new LgTask(addIn.Task).MachiningProcessPropertiesTypes.Cast<DRAVEVIO.Robotics.RSPP.Machining.InstTemplates.ApplicationProperty>().Select(p => p.Name));

                // The file's NormalProcess clashes with the task's: the user keeps the task's.
                using (var dialogs = new Dialogs(AddIn.FileDialog(file), form => Click(form, "_DiscardBtn")))
                {
                    // The import finds the file's NormalProcess clashing with the task's. The
                    // handler keeps the task's, so only the deleted copy comes back, and no
                    // message may be shown.
                    addIn.ClickMenu(list, "BRW_POPUPMENU_IMPORT");
                    Assert.Empty(dialogs.Messages);
                }
                Assert.Equal(new[] { "NormalProcess", "NormalProcess_1" }, Texts(addIn.Node("Templates", "Process templates")));
                AddIn.NoErrorsSince(mark);
            }
        }

        [Fact]
        public void ProcessTemplatePropertiesApplyANewMotionType()
        {
            using (var addIn = new AddIn())
            {
                Ui.Pump();
                // Kept so the end of the test can prove Apply stored a different motion type.
                var before = new LgTask(addIn.Task).MachiningProcessPropertiesTypes[0].ApplicationData.Air.MotionType;
                // The air moves' template gives its optional num V a negative value.
                var v = new LgTask(addIn.Task).MachiningProcessPropertiesTypes[0].ApplicationData.Air.GetRsInstructionTemplate(addIn.Task).InstructionArguments["V"];
                // The argument must be enabled before its value counts. The check that -50 is
                // among the shown values proves the arguments dialog accepts a negative value.
                v.Enabled = true;
                v.Value = "-50";
                // Set inside the dialog handlers and checked only after the menu command returns.
                decimal[] shown = null;
                System.Exception error = null;
                int mark = Logger.Messages.Count;
                using (new Dialogs(form => form.BeginInvoke(new MethodInvoker(() =>
                {
                    // A double-click on the air row shows its arguments (posted, so that their
                    // dialog opens after this handler returns and is handled in turn).
                    try
                    {
                        // OnDoubleClick is protected, so it is reached through reflection. A
                        // handler's exception arrives wrapped in TargetInvocationException. It is
                        // unwrapped into error, so the form is still applied and closed and the
                        // failure shows in Assert.Null.
                        typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .Invoke(Ui.Find<Label>(form, "_lbAir"), new object[] { System.EventArgs.Empty });
                    }
                    catch (System.Reflection.TargetInvocationException e) { error = e.InnerException; }
                    var combo = Ui.Find<ComboBox>(form, "_cbAirMotionType");
                    // Moves to the next motion type, wrapping round: with 3 items, index 2 becomes
                    // 0. The choice therefore differs whenever there are at least two items.
                    combo.SelectedIndex = (combo.SelectedIndex + 1) % combo.Items.Count;
                    // Apply comes before Close so the change is stored before the form goes away.
                    Click(form, "m_Apply");
                    Click(form, "m_Close");
                })), arguments =>
                {
                    // The second handler gets the arguments dialog and records every numeric field
                    // in its list before closing it.
                    shown = Ui.Find<Panel>(arguments, "panelArgList").Controls.OfType<NumericUpDown>().Select(n => n.Value).ToArray();
                    Click(arguments, "m_btnClose");
                }))
                    addIn.ClickMenu(addIn.Node("Templates", "Process templates", "NormalProcess"), "BRW_POPUPMENU_PROPERTIES");
                AddIn.NoErrorsSince(mark);
                Assert.Null(error);
                Assert.Contains(-50m, shown);
                Assert.NotEqual(before, new LgTask(addIn.Task).MachiningProcessPropertiesTypes[0].ApplicationData.Air.MotionType);
            }
        }

        [Fact]
        public void ApproachDepartTemplateIsCreatedAndItsTargetsAddedEditedAndDeleted()
        {
            using (var addIn = new AddIn())
            {
                Ui.Pump();
                int mark = Logger.Messages.Count;
                // A new template with 1 approach target and 2 depart targets.
                addIn.ClickMenu(addIn.Node("Templates", "Approach depart templates"), "BRW_POPUPMENU_APPROACH_DEPART_TEMPLATES_CREATE");
                var editor = addIn.SettingEditor<CreatApproachDepartEditor>();
                Ui.Find<TextBox>(editor, "_tbName").Text = "Slanted";
                Ui.Find<NumericUpDown>(editor, "_NewApproachTargetsCount").Value = 1;
                Ui.Find<NumericUpDown>(editor, "_NewDepartTargetsCount").Value = 2;
                Click(editor, "_btnCreate");
                TreeNode template = addIn.Node("Templates", "Approach depart templates", "Slanted");

                // Adds a target to the approach group (Nodes[0]), making two. The new one is
                // Nodes[1], whose properties are opened next.
                addIn.ClickMenu(template.Nodes[0], "BRW_POPUPMENU_APPROACH_TARGETS_ADD_TARGET");
                addIn.ClickMenu(template.Nodes[0].Nodes[1], "BRW_POPUPMENU_PROPERTIES");
                var targetEditor = addIn.SettingEditor<ApproachDepartTargetEditor>();
                // The first numeric array in the target's property group is taken as its position,
                // and index 2 as z. The value 50 entered here is stored as 0.05, a factor of 1000.
                var position = targetEditor.Controls.Find("_gbTargetProperty", true).Single().Controls.OfType<NumericTextBoxArray>().First();
                position[2].Value = 50;
                Click(targetEditor, "_btnApply");
                // Deletes the first depart target, leaving one of the two.
                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(template.Nodes[1].Nodes[0], "BRW_POPUPMENU_DELETE");

                AddIn.NoErrorsSince(mark);
                var stored = new LgTask(addIn.Task).ApproachDepartTemplates.ApproachDepartStyles.Single(s => s.Name == "Slanted");
                // Stored data and tree must agree: two approach targets, one depart target.
                Assert.Equal(2, stored.ApproachTargets.Count);
                Assert.Equal(0.05, stored.ApproachTargets[1].Translation.z, 9);
                Assert.Single(stored.DepartTargets);
                Assert.Equal(2, template.Nodes[0].Nodes.Count);
                Assert.Single(template.Nodes[1].Nodes);
            }
        }

        [Fact]
        public void ApproachDepartTemplatesComeBackFromAnExportedFileAfterDeletion()
        {
            using (var addIn = new AddIn())
            {
                Ui.Pump();
                // Under the system folder, so Dispose removes the file with it.
                string file = Path.Combine(addIn.SystemFolder, "templates.adt");
                TreeNode list = addIn.Node("Templates", "Approach depart templates");
                int mark = Logger.Messages.Count;
                using (new Dialogs(AddIn.FileDialog(file)))
                    addIn.ClickMenu(list, "BRW_POPUPMENU_EXPORT");
                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(list.Nodes[0], "BRW_POPUPMENU_DELETE");
                // The example station holds a single approach-depart template, so deleting it
                // empties both the tree and the stored list.
                Assert.Empty(list.Nodes);
                Assert.Empty(new LgTask(addIn.Task).ApproachDepartTemplates.ApproachDepartStyles);

                using (new Dialogs(AddIn.FileDialog(file)))
                    addIn.ClickMenu(list, "BRW_POPUPMENU_IMPORT");
                AddIn.NoErrorsSince(mark);
                Assert.Equal(new[] { "Vertical" }, Texts(list));
                // The restored template's approach group has its two targets again.
                Assert.Equal(2, list.Nodes[0].Nodes[0].Nodes.Count);
                Assert.Equal(2, new LgTask(addIn.Task).ApproachDepartTemplates.ApproachDepartStyles.Single().ApproachTargets.Count);
            }
        }

        [Fact]
        public void PathGenerationSettingsTemplateIsEditedAndComesBackFromAnExportedFileAfterDeletion()
        {
            using (var addIn = new AddIn())
            {
                Ui.Pump();
                string file = Path.Combine(addIn.SystemFolder, "templates.pgs");
                TreeNode list = addIn.Node("Templates", "Path generation settings templates");
                int mark = Logger.Messages.Count;
                // The handler changes the overlap in the properties form, then applies and closes
                // it.
                using (new Dialogs(form =>
                {
                    Ui.Find<NumericUpDown>(form, "_machiningOverlapCtrl").Value = 0.25m;
                    Click(form, "_applyButton");
                    Click(form, "_closeButton");
                }))
                    addIn.ClickMenu(list.Nodes[0], "BRW_POPUPMENU_PROPERTIES");
                // The doubles are compared to 9 decimal places.
                Assert.Equal(0.25, new LgTask(addIn.Task).PathGenerationSettingsTemplates.PathGenerationSettingsList[0].MachiningInfo.MachiningOverlap, 9);

                using (new Dialogs(AddIn.FileDialog(file)))
                    addIn.ClickMenu(list, "BRW_POPUPMENU_EXPORT");
                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(list.Nodes[0], "BRW_POPUPMENU_DELETE");
                Assert.Empty(list.Nodes);
                Assert.Empty(new LgTask(addIn.Task).PathGenerationSettingsTemplates.PathGenerationSettingsList);

                using (new Dialogs(AddIn.FileDialog(file)))
                    addIn.ClickMenu(list, "BRW_POPUPMENU_IMPORT");
                AddIn.NoErrorsSince(mark);
                // The import brings back the single template with the edited overlap, not the
                // default.
                Assert.Equal(new[] { "Standard" }, Texts(list));
                Assert.Equal(0.25, new LgTask(addIn.Task).PathGenerationSettingsTemplates.PathGenerationSettingsList[0].MachiningInfo.MachiningOverlap, 9);
            }
        }
    }
}
