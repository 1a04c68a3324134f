/*
 * Drives the machining add-in's ribbon commands through its own user interface and checks what
 * they leave in the station, the task, the log and exported files. Each test opens an AddIn in a
 * using block, selects a tree node, executes a ribbon command id, and then finds controls by name
 * in the editor or dialog that opens, sets them and clicks a button. Dialogs answers or handles
 * any modal form raised meanwhile. The modify tests first apply a value to the whole solution and
 * then another to its second child node, checking that only Paths[1] changes. Private helpers wrap
 * that select, execute, set and apply sequence and read back moves, arguments and wizard data.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using Xunit;

namespace Machining.Tests
{
    /// <summary>
    /// Logger.Messages builds up over the whole run, so the tests note its count before acting and
    /// inspect only the messages that follow.
    /// </summary>
    public class RibbonTests
    {
        [Fact]
        public void CreateCalibrationMakesItsProcedureFivePointsAndWorkObjectNodes()
        {
            using (var addIn = new AddIn())
            {
                // The work object declared in the task is what the editor's _wobjList offers, and
                // index 0 is checked and selected below.
                addIn.Task.DataDeclarations.Add(new RsWorkObject { Name = "wobjTable" });
                addIn.Select(addIn.Node());
                addIn.Execute("RIBBON_CREATE_CALIBRATION");
                var editor = addIn.SettingEditor<CreateCalibEditor>();
                for (int i = 1; i <= 5; i++)
                    Ui.Find<PositionControl>(editor, "_pt" + i).Value = new Vector3(0.7 + 0.05 * i, 0, 0.7);
                Ui.Find<CheckedListBox>(editor, "_wobjList").SetItemChecked(0, true);
                Ui.Find<CheckedListBox>(editor, "_wobjList").SelectedIndex = 0;
                Ui.Find<Button>(editor, "_btnCreate").PerformClick();

                TreeNode calibration = addIn.Node("Calibrations", "Calib_1");
                // Six children are expected under Calib_1, and at least one of them must mention
                // wobjTable.
                Assert.Equal(6, calibration.Nodes.Count);
                Assert.Contains(calibration.Nodes.Cast<TreeNode>(), n => n.Text.Contains("wobjTable"));
                // Single already fails unless exactly one procedure is named Calib_1.
                Assert.NotNull(addIn.Task.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == "Calib_1"));
                for (int i = 1; i <= 5; i++)
                {
                    var target = addIn.Task.Targets.Cast<RsTarget>().Single(t => t.Name == "CalibPoint_" + i);
                    Assert.True(target.RobTarget.Frame.GlobalMatrix.Translation.AlmostEquals(new Vector3(0.7 + 0.05 * i, 0, 0.7)));
                }
                // Some task attribute must be a string mentioning Calib_1. A value that is not a
                // string becomes "" through as and ??, so it never matches.
                Assert.Contains(addIn.Task.Attributes.GetAttributeKeys().Cast<string>(), k => (addIn.Task.Attributes[k] as string ?? "").Contains("Calib_1"));
                // Synced, the procedure calls CalibWOBJ for the work object with the points and their measured twins,
                // in the station and in the controller.
                int mark = Logger.Messages.Count;
                // Any confirmation the sync raises is answered Yes.
                using (new Dialogs { Answer = DialogResult.Yes })
                    addIn.ClickMenu(addIn.Node(), "BRW_POPUPMENU_ROBOT_SYNC_TO_VC");
                AddIn.NoErrorsSince(mark);
                // This builds wobjTable followed by the ten point names. For i = 1..5 the names
                // are CalibPoint_1..CalibPoint_5. For i = 6..10, (i − 1) % 5 + 1 wraps back to
                // 1..5 and "_c" is added: i = 6 gives CalibPoint_1_c and i = 10 gives
                // CalibPoint_5_c. That makes 11 arguments in this order.
                string[] arguments = new[] { "wobjTable" }.Concat(Enumerable.Range(1, 10).Select(i => "CalibPoint_" + ((i - 1) % 5 + 1) + (i > 5 ? "_c" : ""))).ToArray();
                // Assert.Single returns the procedure's only instruction and fails on zero or
                // several.
                RsInstruction call = Assert.Single(addIn.Task.PathProcedures["Calib_1"].Instructions.Cast<RsInstruction>());
                Assert.Equal("CalibWOBJ", call.Name);
                Assert.Equal(arguments, call.InstructionArguments.Cast<RsInstructionArgument>().Select(a => a.Value));
                // The controller module must contain the same call as plain text, with its
                // arguments joined by ", " and ended by ";".
                Assert.Contains(AddIn.VcModules(), m => m.Text.Contains("CalibWOBJ " + string.Join(", ", arguments) + ";"));
            }
        }

        [Fact]
        public void ModifyProcessTemplateOnTheSolutionThenOnOnePath()
        {
            using (var addIn = AddIn.WithForceControl())
            {
                TreeNode solution = addIn.Solution("NormalProcess");
                RsPathProcedure solutionProc = addIn.Task.PathProcedures.Cast<RsPathProcedure>().Single(p => p.Name == "Solution_1");

                // The solution node is changed, so every path under it should switch.
                Modify(addIn, solution, "RIBBON_MODIFY_PROCESS_TEMPLATE", "_selProcTemplateCtrl", "PressureProcess");
                // Every move in every path must now use a definition beginning
                // FC_PressureProcess_.
                Assert.All(addIn.Paths.SelectMany(p => p.Instructions.OfType<RsMoveInstruction>()), m => Assert.StartsWith("FC_PressureProcess_", m.ProcessDefinitionName));
                // Take(2) compares in order: the solution procedure must begin with FCDeact and
                // then FCCalib.
                Assert.Equal(new[] { "FCDeact", "FCCalib" }, solutionProc.Instructions.Take(2).Select(i => i.Name));
                // The solution's wizard data records the template chosen at solution level.
                Assert.Equal("PressureProcess", WizardData(solution).MachiningInfo.MachiningApplicationProperty);

                // One path back to the process without force control: the others keep theirs.
                Modify(addIn, solution.Nodes[1], "RIBBON_MODIFY_PROCESS_TEMPLATE", "_selProcTemplateCtrl", "NormalProcess");
                // Only the second path returns to the NormalProcess definitions.
                Assert.All(addIn.Paths[1].Instructions.OfType<RsMoveInstruction>(), m => Assert.StartsWith("NormalProcess_", m.ProcessDefinitionName));
                Assert.All(addIn.Paths[0].Instructions.OfType<RsMoveInstruction>(), m => Assert.StartsWith("FC_PressureProcess_", m.ProcessDefinitionName));
                // LgPath reads the application property stored on the path itself.
                Assert.Equal("NormalProcess", new LgPath(addIn.Paths[1]).ApplicationPropertyName);
            }
        }

        [Fact]
        public void ModifyApproachDepartTemplateOnTheSolutionThenOnOnePath()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.Solution();
                // Applied on the solution node, so every path gets the Vertical template.
                Modify(addIn, solution, "RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE", "_selAppDepTempCtrl", "Vertical");

                // The template's two approach targets: 50 and 10 mm out along the face's normal.
                foreach (RsPathProcedure path in addIn.Paths)
                {
                    // The first NormalProcess_2 move is taken as where the process starts.
                    // Positions are in metres, and the face's normal here is +x, so 50 mm is +0.05
                    // in x.
                    Vector3 start = addIn.Position(Moves(path, "NormalProcess_2")[0]);
                    Vector3[] approach = Moves(path, "NormalProcess_1").Select(addIn.Position).ToArray();
                    // Order matters: the farther approach target comes first, then the nearer one.
                    Assert.Equal(2, approach.Length);
                    Assert.True(approach[0].AlmostEquals(start + new Vector3(0.05, 0, 0)));
                    Assert.True(approach[1].AlmostEquals(start + new Vector3(0.01, 0, 0)));
                    Assert.Equal("Vertical", new LgPath(path).ApproachDepartStyle);
                }
                Assert.Equal("Vertical", WizardData(solution).TargetAndPathInfo.ApproachDepartStyle);

                // After going back to "default" on the second path, that path has three approach
                // moves while the first keeps the template's two.
                Modify(addIn, solution.Nodes[1], "RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE", "_selAppDepTempCtrl", "default");
                Assert.Equal(3, Moves(addIn.Paths[1], "NormalProcess_1").Length);
                Assert.Equal(2, Moves(addIn.Paths[0], "NormalProcess_1").Length);
            }
        }

        [Fact]
        public void ModifySpeedOnTheSolutionThenOnOnePath()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.Solution();
                // The via speed is set on the whole solution; the next line sets the start speed
                // only on the second path.
                Modify(addIn, solution, "RIBBON_MODIFY_MACHINING_SPEED", "_viaSpeedCtrl", "v300");
                Modify(addIn, solution.Nodes[1], "RIBBON_MODIFY_MACHINING_SPEED", "_startSpeedCtrl", "v50");

                // NormalProcess_3 moves take the via speed. NormalProcess_1 moves keep v200 and
                // the first path's NormalProcess_2 move keeps v100, the values neither edit
                // touched.
                Assert.All(addIn.Paths.SelectMany(p => Moves(p, "NormalProcess_3")), m => Assert.Equal("v300", Argument(m, "Speed")));
                Assert.All(addIn.Paths.SelectMany(p => Moves(p, "NormalProcess_1")), m => Assert.Equal("v200", Argument(m, "Speed")));
                Assert.Equal("v50", Argument(Moves(addIn.Paths[1], "NormalProcess_2")[0], "Speed"));
                Assert.Equal("v100", Argument(Moves(addIn.Paths[0], "NormalProcess_2")[0], "Speed"));
            }
        }

        [Fact]
        public void ModifyForceOnTheSolutionThenOnOnePath()
        {
            using (var addIn = AddIn.WithForceControl())
            {
                TreeNode solution = addIn.Solution("PressureProcess");
                // The force is 25 on the whole solution and then 40 on the second path only.
                SetNumber(addIn, solution, "RIBBON_MODIFY_MACHINING_FORCE", "_machiningForceCtrl", 25);
                SetNumber(addIn, solution.Nodes[1], "RIBBON_MODIFY_MACHINING_FORCE", "_machiningForceCtrl", 40);

                // The force of the pressing moves (FCPress1LStart, FCPressL) of each path.
                Assert.All(addIn.Paths.Select((p, i) => new { p, i }), x => Assert.All(
                    x.p.Instructions.OfType<RsMoveInstruction>().Where(m => m.Name.StartsWith("FCPress") && m.Name != "FCPressEnd"),
                    m => Assert.Equal(x.i == 1 ? "40" : "25", Argument(m, "Force"))));
                // The wizard data keeps the solution-level 25, not the 40 set on one path.
                Assert.Equal(25, WizardData(solution).MachiningInfo.MachiningFCParameter.Force);
            }
        }

        [Fact]
        public void ModifyToolCompensationOnTheSolutionThenOnOnePath()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.Solution();
                // Compensation is entered in millimetres: 5 on the solution and 2 on the second
                // path.
                SetNumber(addIn, solution, "RIBBON_MODIFY_TOOL_COMPENSATION", "_toolCompensationCtrl", 5);
                SetNumber(addIn, solution.Nodes[1], "RIBBON_MODIFY_TOOL_COMPENSATION", "_toolCompensationCtrl", 2);

                // The process targets move off the face at x = 1.0 along its normal.
                for (int i = 0; i < addIn.Paths.Length; i++)
                    Assert.All(Moves(addIn.Paths[i], "NormalProcess_3"), m => Assert.Equal(i == 1 ? 1.002 : 1.005, addIn.Position(m).x, 9));
                // The stored value is in metres: 5 mm is 0.005.
                Assert.Equal(0.005, WizardData(solution).ToolAndWobjInfo.ToolCompensation, 9);
                Assert.Equal(0.002, new LgPath(addIn.Paths[1]).GetToolCompensation(), 9);
            }
        }

        [Fact]
        public void ModifyToolWorkingRangeOnTheSolutionThenOnOnePath()
        {
            using (var addIn = new AddIn())
            {
                TreeNode solution = addIn.Solution();
                // This first change is made inline because it sets two boxes, range and tool
                // centre, before btnApply.
                addIn.Select(solution);
                addIn.Execute("RIBBON_MODIFY_TOOL_WORKRANGE");
                var editor = (Control)MainClass.PropertiesToolWindow.Control.Controls[0];
                Ui.Find<NumericUpDown>(editor, "numericUpDownRange").Value = 90;
                Ui.Find<NumericUpDown>(editor, "numericUpDownToolCenter").Value = 30;
                Ui.Find<Button>(editor, "btnApply").PerformClick();
                // A range of 0 on one path turns its targets back.
                SetNumber(addIn, solution.Nodes[1], "RIBBON_MODIFY_TOOL_WORKRANGE", "numericUpDownRange", 0, "btnApply");

                // The targets turn about the tool's axis into the range round 30 degrees; their z stays against the face.
                for (int i = 0; i < addIn.Paths.Length; i++)
                {
                    // The 30° centre gives −π/6 as the z angle on the first path's targets, while
                    // the second path, with range 0, reads 0.
                    Assert.All(addIn.Targets(addIn.Paths[i]), t => Assert.Equal(i == 1 ? 0 : -System.Math.PI / 6, new LgTarget(t).AngleXYS.z, 9));
                    // Every target's z axis still points along −x, into the face.
                    Assert.All(addIn.Targets(addIn.Paths[i]), t => Assert.True(t.Transform.GlobalMatrix.GetAxisVector(Axis.Z).AlmostEquals(new Vector3(-1, 0, 0))));
                }
                // Degrees are stored as radians: 90° becomes π/2 and the 30° centre becomes π/6.
                Assert.Equal(System.Math.PI / 2, new LgPath(addIn.Paths[0]).ToolWorkingRange, 9);
                Assert.Equal(System.Math.PI / 6, new LgPath(addIn.Paths[0]).ToolWorkingPoint, 9);
                Assert.Equal(0, new LgPath(addIn.Paths[1]).ToolWorkingRange);
                // The wizard keeps the solution-level range, not the second path's 0.
                Assert.Equal(System.Math.PI / 2, WizardData(solution).TargetAndPathInfo.ToolAvailableMachiningAngle, 9);
            }
        }

        [Fact]
        public void ExportForceControlFilesHoldTheSolutionsPathsAndTargets()
        {
            using (var addIn = AddIn.WithForceControl())
            {
                addIn.Solution("PressureProcess");
                string dir;
                // Two items are expected from the export, and dir receives the folder that was
                // written.
                Assert.Equal(2, addIn.Export("RIBBON_EXPORT_RWM", "Side", out dir).Count);
                // The .pgf program file must list the MFCUserData.sys module, which in turn
                // declares tMachining.
                Assert.Contains("MFCUserData.sys", File.ReadAllText(Path.Combine(dir, "Side.pgf")));
                Assert.Contains("PERS tooldata tMachining", File.ReadAllText(Path.Combine(dir, "MFCUserData.sys")));
                var mfc = new System.Xml.XmlDocument();
                mfc.Load(Path.Combine(dir, "Side.mfc"));
                // //PathList/Path matches every Path element in the document. Their names must
                // equal addIn.Paths in the same order.
                var paths = mfc.SelectNodes("//PathList/Path").Cast<System.Xml.XmlElement>().ToArray();
                Assert.Equal(addIn.Paths.Select(p => p.Name), paths.Select(p => p["Name"].InnerText));
                // The speed-change parameters hold the speed levels too.
                Assert.Equal("3", paths[0]["SpeedChangeProcessExportParameters"]["SpeedLevels"].InnerText);
                // The first path's targets, in millimetres in the work object (here the world).
                RsTarget[] targets = addIn.Targets(addIn.Paths[0]);
                // The search .//Trans stays within the first path's element. X, Y and Z are in
                // millimetres and are scaled by 0.001, so X = 600 becomes 0.6.
                var trans = paths[0].SelectNodes(".//Trans").Cast<System.Xml.XmlElement>().Select(t => new Vector3(
                    double.Parse(t["X"].InnerText), double.Parse(t["Y"].InnerText), double.Parse(t["Z"].InnerText)).Multiply(0.001)).ToArray();
                Assert.Equal(targets.Length, trans.Length);
                for (int i = 0; i < trans.Length; i++)
                    Assert.True(trans[i].AlmostEquals(targets[i].Transform.GlobalMatrix.Translation, 1e-6));

                // A mode typed into the combo, none picked, exports the suggested one.
                string folder = Path.GetDirectoryName(dir);
                using (var dialogs = new Dialogs(form =>
                {
                    // The selection is cleared before the text is typed, so the combo holds typed
                    // text and no picked item.
                    Ui.Find<ComboBox>(form, "cbFCProcessType").SelectedIndex = -1;
                    Ui.Find<ComboBox>(form, "cbFCProcessType").Text = "Pressure";
                    Ui.Find<TextBox>(form, "tbPathName").Text = folder;
                    Ui.Find<TextBox>(form, "tbProgramName").Text = "Typed";
                    // Closed after the click whatever it does, so a failing export ends the dialog.
                    form.BeginInvoke(new MethodInvoker(() =>
                    {
                        try { Ui.Find<Button>(form, "btnOK").PerformClick(); }
                        finally { form.Close(); }
                    }));
                }) { Answer = DialogResult.Yes })
                {
                    addIn.Execute("RIBBON_EXPORT_RWM");
                    // Two message boxes are expected while the export runs.
                    Assert.Equal(2, dialogs.Messages.Count);
                }
                // The export makes a folder named after the program, holding Typed.pgf and
                // Typed.mfc.
                Assert.Contains("MFCUserData.sys", File.ReadAllText(Path.Combine(folder, "Typed", "Typed.pgf")));
                Assert.True(File.Exists(Path.Combine(folder, "Typed", "Typed.mfc")));
            }
        }

        [Fact]
        public void ExportRapidOfTheSyncedTaskWritesItsModules()
        {
            using (var addIn = new AddIn())
            {
                // Cuts along x over the top with a 100 mm tool, synced to the controller by the
                // wizard's last page (auto-configuration comes with it).
                addIn.GenerateSolution("Top", addIn.WorkpieceFace(new Vector3(0, 0, 1)), (wizard, page) =>
                {
                    // The callback runs for each wizard page: page 3 sets the tool width, page 4
                    // the first pattern's direction, and page 6 turns on the sync.
                    if (page == 3) Ui.Find<NumericUpDown>(wizard, "_toolWidthCtrl").Value = 100;
                    if (page == 4) Ui.Find<ComboBox>(AddIn.ChoosePattern<DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.Pattern_StraightFLPC>(wizard, 0), "_selDirectionCtrl").SelectedIndex = 4;
                    if (page == 6) Ui.Find<CheckBox>(wizard, "_syncToVCCtrl").Checked = true;
                });
                string dir;
                Assert.Equal(2, addIn.Export("RIBBON_EXPORT_RAPID", "Program", out dir).Count);
                // The .pgf must list Top.mod, named after the solution.
                Assert.Contains("<Module>Top.mod</Module>", File.ReadAllText(Directory.GetFiles(dir, "*.pgf").Single()));
                string module = File.ReadAllText(Path.Combine(dir, "Top.mod"));
                Assert.Contains("PROC Solution_1()", module);
                foreach (RsPathProcedure path in addIn.Paths)
                {
                    Assert.Contains("PROC " + path.Name + "()", module);
                    // Each target a robtarget at its place, in millimetres.
                    foreach (RsTarget target in addIn.Targets(path))
                    {
                        // This captures the first three comma-separated values of the robtarget's
                        // leading bracket. For "[[600,0,800]," that gives 600, 0 and 800, which
                        // scale to (0.6, 0, 0.8).
                        var m = System.Text.RegularExpressions.Regex.Match(module, "PERS robtarget " + target.Name + @" := \[\[([^,]+),([^,]+),([^\]]+)\]");
                        Assert.True(m.Success, target.Name);
                        var at = new Vector3(double.Parse(m.Groups[1].Value), double.Parse(m.Groups[2].Value), double.Parse(m.Groups[3].Value)).Multiply(0.001);
                        Assert.True(at.AlmostEquals(target.Transform.GlobalMatrix.Translation, 1e-6));
                    }
                }
            }
        }

        [Fact]
        public void CheckFindsTheDegenerateFaceAndHealReplacesThePartWithoutIt()
        {
            using (var addIn = new AddIn())
            {
                // A sheet of no width on the workpiece.
                Part workpiece = (Part)addIn.Station.GraphicComponents["Workpiece"];
                // The rectangle is 0.1 by 0, placed at (0.6, −0.15, 0.8).
                workpiece.Bodies.Add(Body.CreateSurfaceRectangle(new Matrix4(new Vector3(0.6, -0.15, 0.8)), 0.1, 0));
                addIn.Execute("RIBBON_DIAGNOSTICS_HEAL");
                var editor = addIn.SettingEditor<DRAVEVIO.Robotics.RSPP.Machining.OtherForms.CheckHealPartEditor>();
                Ui.Find<ComboBox>(editor, "cbParts").SelectedItem = "Workpiece";
                int before = DRAVEVIO.Robotics.RobotStudio.Logger.Messages.Count;

                // The order matters: check with the bad face present, heal with its confirmation
                // answered Yes, then check again.
                Ui.Find<Button>(editor, "btnCheck").PerformClick();
                using (var dialogs = new Dialogs { Answer = DialogResult.Yes })
                    Ui.Find<Button>(editor, "btnHeal").PerformClick();
                Ui.Find<Button>(editor, "btnCheck").PerformClick();

                var logged = DRAVEVIO.Robotics.RobotStudio.Logger.Messages.Skip(before).Select(m => m.Text).ToList();
                // The first message after the mark reports the error, and the last reports the
                // part clean.
                Assert.Contains("Error found in part: Workpiece, please heal it.", logged.First());
                Assert.Contains("No error found in part: Workpiece.", logged.Last());
                Part healed = (Part)addIn.Station.GraphicComponents["Workpiece"];
                // Healing swaps in a new Part under the same name rather than editing the old one.
                Assert.NotSame(workpiece, healed);
                // Faces are counted across all bodies and shells of the healed part.
                Assert.Equal(7, healed.Bodies.SelectMany(b => b.Shells).SelectMany(s => s.Faces).Count());

                // The ribbon is blocked while the editor shows, and free again once it is closed.
                Assert.False(addIn.Enabled("RIBBON_GENERAL_HELP_ABOUT"));
                Ui.Find<Button>(editor, "btnClose").PerformClick();
                Assert.True(addIn.Enabled("RIBBON_GENERAL_HELP_ABOUT"));
            }
        }

        [Fact]
        public void HelpLogsThatTheManualIsMissing()
        {
            using (var addIn = new AddIn())
            {
                int before = DRAVEVIO.Robotics.RobotStudio.Logger.Messages.Count;
                addIn.ExecuteHelp("RIBBON_GENERAL_HELP_CONTENTS");
                // Only messages logged after before are searched.
                Assert.Contains(DRAVEVIO.Robotics.RobotStudio.Logger.Messages.Skip(before), m => m.Text.Contains("Open manual failed"));
            }
        }

        [Fact]
        public void AboutShowsTheVersionAndNoLicence()
        {
            // The licence check is logged once a session: the next test's session starts afresh.
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            // Reflection reads MainClass's private static fields. If a name were missing, GetField
            // would return null and GetValue would throw.
            var fields = new[] { "_LicenseInfoDisplayed", "_ExpirationDate" }.Select(f => typeof(MainClass).GetField(f, flags)).ToArray();
            // The values are saved here and written back at the end, after the add-in is disposed.
            object[] session = fields.Select(f => f.GetValue(null)).ToArray();
            using (var addIn = new AddIn())
            {
                string[] texts = null;
                using (var dialogs = new Dialogs(form =>
                {
                    // The label texts are copied before the form closes, so they can be checked
                    // after the command returns.
                    texts = form.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                    form.Close();
                }))
                {
                    addIn.ExecuteHelp("RIBBON_GENERAL_HELP_ABOUT");
                }
                // The dialog must show the version of MainClass's own assembly.
                Assert.Contains(texts, t => t.Contains(typeof(MainClass).Assembly.GetName().Version.ToString()));
                Assert.Contains(texts, t => t.Contains("No License found"));
            }
            for (int i = 0; i < fields.Length; i++) fields[i].SetValue(null, session[i]);
        }

        /// <summary>Runs the modify command on the node: picks the item in the editor's list, then Apply (answering Yes).</summary>
        private static void Modify(AddIn addIn, TreeNode node, string command, string list, string item)
        {
            // The command must run after the selection, because it acts on the selected node. The
            // editor it opens is then taken as Controls[0] of the properties tool window.
            addIn.Select(node);
            addIn.Execute(command);
            var editor = (Control)MainClass.PropertiesToolWindow.Control.Controls[0];
            Ui.Find<ComboBox>(editor, list).SelectedItem = item;
            using (var dialogs = new Dialogs { Answer = DialogResult.Yes })
                Ui.Find<Button>(editor, "_btnApply").PerformClick();
        }

        /// <summary>Runs the modify command on the node: sets the editor's number box, then Apply.</summary>
        private static void SetNumber(AddIn addIn, TreeNode node, string command, string box, decimal value, string apply = "_btnApply")
        {
            // Same sequence as Modify, but with no Dialogs wrapper, so nothing answers a
            // confirmation. The NumericUpDown's Value setter throws if value falls outside its
            // Minimum and Maximum.
            addIn.Select(node);
            addIn.Execute(command);
            var editor = (Control)MainClass.PropertiesToolWindow.Control.Controls[0];
            Ui.Find<NumericUpDown>(editor, box).Value = value;
            Ui.Find<Button>(editor, apply).PerformClick();
        }

        private static DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.WizardData WizardData(TreeNode solution)
        {
            // The node's Tag must be a NodeMachiningSurfaceSolution, or the cast throws
            // InvalidCastException.
            return ((NodeMachiningSurfaceSolution)solution.Tag).GetSolutionWizardData();
        }

        /// <summary>The path's move instructions made from that process definition.</summary>
        private static RsMoveInstruction[] Moves(RsPathProcedure path, string definition)
        {
            // This returns an empty array when no move uses that definition.
            return path.Instructions.OfType<RsMoveInstruction>().Where(m => m.ProcessDefinitionName == definition).ToArray();
        }

        private static string Argument(RsInstruction instruction, string name)
        {
            // Single throws unless the instruction has exactly one argument with that name.
            return instruction.InstructionArguments.Cast<RsInstructionArgument>().Single(a => a.Name == name).Value;
        }
    }
}
