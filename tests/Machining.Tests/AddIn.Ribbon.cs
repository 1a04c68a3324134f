using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;

namespace Machining.Tests
{
    /// <summary>Harness for the ribbon commands: the wizard's pattern page, picks at a point, the made targets.</summary>
    public sealed partial class AddIn
    {
        /// <summary>The add-in opened on a controller system built with the force-control option.</summary>
        public static AddIn WithForceControl()
        {
            var addIn = new AddIn(open: false);
            File.WriteAllText(Path.Combine(addIn.SystemFolder, "options.txt"), "Force Control\n");
            Assert(addIn.Call<bool>("OpenProcessPac"), "OpenProcessPac failed");
            return addIn;
        }

        /// <summary>
        /// Runs the export command on the task node, filling the export form as a user does: a folder under the system folder
        /// and the program's name, each message answered Yes. Returns the messages shown; the program's files are in programFolder.
        /// </summary>
        public System.Collections.Generic.List<string> Export(string command, string program, out string programFolder)
        {
            string folder = Path.Combine(SystemFolder, "export");
            Directory.CreateDirectory(folder);
            Select(Node());
            using (var dialogs = new Dialogs(form =>
            {
                Ui.Find<TextBox>(form, "tbPathName").Text = folder;
                Ui.Find<TextBox>(form, "tbProgramName").Text = program;
                form.BeginInvoke(new MethodInvoker(Ui.Find<Button>(form, "btnOK").PerformClick));
            }) { Answer = DialogResult.Yes })
            {
                Execute(command);
                programFolder = Path.Combine(folder, program);
                return dialogs.Messages;
            }
        }

        /// <summary>Clicks the button with this id in the help menu of the add-in's ribbon tab, after the host has asked whether it is enabled.</summary>
        public void ExecuteHelp(string id)
        {
            var tab = DRAVEVIO.Robotics.RobotStudio.Environment.UIEnvironment.RibbonTabs.Single(t => t.Id == "MACHINING_RIBBON_TAB_NAME");
            var help = (DRAVEVIO.Robotics.RobotStudio.Environment.CommandBarPopup)tab.Groups.Select(g => g.Controls["RIBBON_GROUP_HELP"]).Single(c => c != null);
            var button = (DRAVEVIO.Robotics.RobotStudio.Environment.CommandBarButton)help.Controls[id];
            button.Enabled = Enabled(id);
            button.Execute();
        }

        /// <summary>The wizard's page now shown, of that type.</summary>
        public static T Page<T>(WizardForm wizard) where T : Control
        {
            return All(wizard).OfType<T>().Single();
        }

        /// <summary>Chooses the pattern in the pattern page's combo box as a user does; returns its settings control.</summary>
        public static T ChoosePattern<T>(WizardForm wizard, int index) where T : Control
        {
            PatternInfoPage page = Page<PatternInfoPage>(wizard);
            Ui.Find<ComboBox>(page, "_patternCtrl").SelectedIndex = index;
            return All(page).OfType<T>().Single();
        }

        /// <summary>Picks the face at its point nearest to near (the view is turned to look at near first).</summary>
        public static void PickAt(Face face, Vector3 near)
        {
            GraphicControl.ActiveGraphicControl.ViewCenter(near, 0);
            Ui.Pick(face);
        }

        /// <summary>
        /// A solution of straight plane cutting (the wizard's defaults) on the workpiece's side at
        /// x = 1.0, with the process template of that name when one is given; returns its node.
        /// </summary>
        public TreeNode Solution(string process = null)
        {
            TreeNode solution = GenerateSolution("Side", WorkpieceFace(new Vector3(1, 0, 0)), (wizard, page) =>
            {
                if (page == 2 && process != null) Ui.Find<ComboBox>(wizard, "_machiningProcessTypeCtrl").SelectedItem = process;
            });
            // The main window lays out its windows as a running host has done long before the
            // user's next click (the tree's first showing selects its node again).
            Ui.Pump();
            return solution;
        }

        /// <summary>The task's path procedures the wizard made for passes (named Path_...).</summary>
        public RsPathProcedure[] Paths
        {
            get { return Task.PathProcedures.Cast<RsPathProcedure>().Where(p => p.Name.StartsWith("Path_")).ToArray(); }
        }

        /// <summary>The targets the move instructions of the procedure go to, in order.</summary>
        public RsTarget[] Targets(RsPathProcedure path)
        {
            return path.Instructions.OfType<RsMoveInstruction>().Select(Target).ToArray();
        }

        public RsTarget Target(RsMoveInstruction move)
        {
            return Task.FindTargetsByRobTarget(move.GetToPointArgument().Value).Single();
        }

        /// <summary>Where the move instruction goes, in world coordinates.</summary>
        public Vector3 Position(RsMoveInstruction move)
        {
            return Target(move).Transform.GlobalMatrix.Translation;
        }

        /// <summary>The targets of the procedure that lie on the face with the tool's z axis against its normal there.</summary>
        public RsTarget[] TargetsOnFace(RsPathProcedure path, Face face)
        {
            return Targets(path).Where(t =>
            {
                Matrix4 m = t.Transform.GlobalMatrix;
                Vector3 point = new Vector3(), normal = new Vector3();
                return face.GetNormalToSurface(m.Translation, ref point, ref normal)
                    && point.Distance(m.Translation) < 1e-4
                    && m.GetAxisVector(Axis.Z).AlmostEquals(normal.Multiply(-1), 1e-3);
            }).ToArray();
        }
    }
}
