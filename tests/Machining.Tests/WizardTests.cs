/*
 * Drives the machining solution wizard on the test workpiece once for each path pattern and checks
 * the paths and targets it produces. Each test gives GenerateSolution a name, a face and an
 * optional callback that receives the wizard and its page number. Page 4 chooses the pattern by
 * index, and pages 0, 3 and 5 set options such as corner optimizing, the work object, protect
 * distances and offsets. Further faces may follow the callback. The asserts then read target
 * positions and tool z axes in the resulting path procedures, mostly for targets lying on the
 * machined face.
 */
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using Xunit;

namespace Machining.Tests
{
    public class WizardTests
    {
        [Fact]
        public void StraightPlaneCuttingMakesPathsOfTargetsOnTheFace()
        {
            using (var addIn = new AddIn())
            {
                // The face whose normal is +x; the asserts below find it at x = 1.0.
                Face side = addIn.WorkpieceFace(new Vector3(1, 0, 0));
                TreeNode solution = addIn.GenerateSolution("Side", side);

                Assert.Equal("Solution_1", solution.Text);
                Assert.IsType<NodeMachiningSurfaceSolution>(solution.Tag);
                // The solution also appears under Schedule, and the number of Path_ procedures
                // equals its child count, one procedure per path node.
                Assert.Contains(addIn.Node("Schedule").Nodes.Cast<TreeNode>(), n => n.Text == "Solution_1");
                RsPathProcedure[] paths = addIn.Task.PathProcedures.Cast<RsPathProcedure>().Where(p => p.Name.StartsWith("Path_")).ToArray();
                Assert.Equal(solution.Nodes.Count, paths.Length);

                // Every process target lies on the face x = 1.0 with the tool's z axis against its normal.
                var targets = paths[0].Instructions.OfType<RsMoveInstruction>()
                    .Select(m => addIn.Task.FindTargetsByRobTarget(m.GetToPointArgument().Value).Single())
                    .ToArray();
                Assert.True(targets.Length >= 3);
                // Only targets within 1e-6 of x = 1.0 are checked; the path's other targets are
                // not.
                var onFace = targets.Where(t => System.Math.Abs(t.Transform.GlobalMatrix.Translation.x - 1.0) < 1e-6).ToArray();
                Assert.True(onFace.Length >= 2);
                // A tool z axis of (-1, 0, 0) points into the face, against its +x normal.
                foreach (RsTarget t in onFace)
                    Assert.True(t.Transform.GlobalMatrix.GetAxisVector(Axis.Z).AlmostEquals(new Vector3(-1, 0, 0)));

                // Over the front and the top along global Y, with protect distances 20 and 30 mm.
                TreeNode block = addIn.GenerateSolution("Block", addIn.WorkpieceFace(new Vector3(-1, 0, 0)), (wizard, page) =>
                {
                    // On page 4 the first pattern, Pattern_StraightFLPC at index 0, gets direction
                    // entry 5.
                    if (page == 4) Ui.Find<ComboBox>(AddIn.ChoosePattern<Pattern_StraightFLPC>(wizard, 0), "_selDirectionCtrl").SelectedIndex = 5;
                    if (page == 5)
                    {
                        // Page 5 holds the protect distances; 20 mm goes to the start and 30 mm to
                        // the end of each pass.
                        Ui.Find<NumericUpDown>(wizard, "_protectDistancePathStartCtrl").Value = 20;
                        Ui.Find<NumericUpDown>(wizard, "_protectDistancePathEndCtrl").Value = 30;
                    }
                }, addIn.WorkpieceFace(new Vector3(0, 0, 1)));
                // Each pass is trimmed at its own start and end only, so it runs on over the shared edge.
                foreach (TreeNode pathNode in block.Nodes)
                    Assert.Contains(addIn.Targets(addIn.Task.PathProcedures[pathNode.Text]), t =>
                    {
                        Vector3 p = t.Transform.GlobalMatrix.Translation;
                        // x = 0.6, z = 0.7 is the line where, in these asserts, the front face
                        // meets the top face.
                        return System.Math.Abs(p.x - 0.6) < 1e-6 && System.Math.Abs(p.z - 0.7) < 1e-6;
                    });

                // A start entry that is not a number fails the page, even after a valid end entry.
                // Then 120 mm at each end use up the front's 100 mm, so no pass machines the front.
                bool held = false;
                TreeNode trimmed = addIn.GenerateSolution("Trimmed", addIn.WorkpieceFace(new Vector3(-1, 0, 0)), (wizard, page) =>
                {
                    if (page == 4) Ui.Find<ComboBox>(AddIn.ChoosePattern<Pattern_StraightFLPC>(wizard, 0), "_selDirectionCtrl").SelectedIndex = 5;
                    if (page != 5) return;
                    var start = Ui.Find<NumericUpDown>(wizard, "_protectDistancePathStartCtrl");
                    var end = Ui.Find<NumericUpDown>(wizard, "_protectDistancePathEndCtrl");
                    // The start gets non-numeric text, and the end gets a valid 120 afterwards.
                    Leave(start, "abc");
                    Leave(end, "120");
                    // ValidatePage is called while the start still holds "abc"; held records that
                    // the page refused.
                    held = !Ui.Find<TargetAndPathInfoPage>(wizard, "TargetAndPathInfoPage").ValidatePage();
                    // The start is corrected to 120 so the page passes and the wizard can finish,
                    // because the asserts below need a solution with path nodes.
                    Leave(start, "120");
                }, addIn.WorkpieceFace(new Vector3(0, 0, 1)));
                Assert.True(held);
                Face front = addIn.WorkpieceFace(new Vector3(-1, 0, 0));
                // Trimming must still leave passes, since they cover the top, but none of them may
                // have a target on the front.
                Assert.NotEmpty(trimmed.Nodes);
                foreach (TreeNode pathNode in trimmed.Nodes)
                    Assert.Empty(addIn.TargetsOnFace(addIn.Task.PathProcedures[pathNode.Text], front));
            }
        }

        /// <summary>Types the text into the box's edit field and leaves the box.</summary>
        private static void Leave(NumericUpDown box, string text)
        {
            // NumericUpDown keeps typed text in its inner TextBox; Value changes only after that
            // text is validated.
            box.Controls.OfType<TextBox>().Single().Text = text;
            // OnLostFocus is protected, so it is invoked by reflection; NumericUpDown parses its
            // edit text when it loses focus, as when a user tabs away.
            typeof(Control).GetMethod("OnLostFocus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(box, new object[] { System.EventArgs.Empty });
        }

        [Fact]
        public void CustomizedPlaneCuttingCutsAcrossThePickedLine()
        {
            using (var addIn = new AddIn())
            {
                Face side = addIn.WorkpieceFace(new Vector3(1, 0, 0));
                addIn.GenerateSolution("Side", side, (wizard, page) =>
                {
                    if (page != 4) return;
                    // Index 1 is the customized pattern; the two picks below define its line on
                    // the side face.
                    AddIn.ChoosePattern<Pattern_CustomizedFLPC>(wizard, 1);
                    // The picks differ only in y, from -0.1 to 0.1, at z = 0.65, so the picked
                    // line runs along y.
                    AddIn.PickAt(side, new Vector3(1.0, -0.1, 0.65));
                    AddIn.PickAt(side, new Vector3(1.0, 0.1, 0.65));
                });

                // Planes across the line along y: each path runs down the face at one y.
                RsPathProcedure[] paths = addIn.Paths;
                Assert.True(paths.Length >= 2);
                foreach (RsPathProcedure path in paths)
                {
                    RsTarget[] onFace = addIn.TargetsOnFace(path, side);
                    Assert.True(onFace.Length >= 2);
                    // To six decimals, every on-face target of a path shares the y of the first.
                    Assert.All(onFace, t => Assert.Equal(onFace[0].Transform.GlobalMatrix.Translation.y, t.Transform.GlobalMatrix.Translation.y, 6));
                    // That shared y lies within the picked line's span of -0.1 to 0.1.
                    Assert.InRange(onFace[0].Transform.GlobalMatrix.Translation.y, -0.1, 0.1);
                }
            }
        }

        [Fact]
        public void CircularPlaneCuttingFansOutRoundTheAxis()
        {
            using (var addIn = new AddIn())
            {
                // A turntable axis standing on the floor under the workpiece's centre.
                Face top = addIn.WorkpieceFace(new Vector3(0, 0, 1));
                addIn.GenerateSolution("Top", top, (wizard, page) =>
                {
                    if (page != 4) return;
                    // Index 2 is the circular pattern; it gets direction entry 6, an axis through
                    // (0.8, 0, 0) and radius 50.
                    var circular = AddIn.ChoosePattern<Pattern_CircumRotatePC>(wizard, 2);
                    Ui.Find<ComboBox>(circular, "_selDirectionCtrl").SelectedIndex = 6;
                    Ui.Find<PositionControl>(circular, "_axisPointCtrl").Value = new Vector3(0.8, 0, 0);
                    Ui.Find<NumericUpDown>(circular, "_radiusCtrl").Value = 50;
                });

                // Each path runs along a ray from the axis.
                RsPathProcedure[] paths = addIn.Paths;
                Assert.True(paths.Length >= 4);
                foreach (RsPathProcedure path in paths)
                {
                    // Subtracting (0.8, 0, 0.7) measures each target from the point where the axis
                    // at x = 0.8, y = 0 passes the top face at z = 0.7.
                    Vector3[] onFace = addIn.TargetsOnFace(path, top).Select(t => t.Transform.GlobalMatrix.Translation - new Vector3(0.8, 0, 0.7)).ToArray();
                    Assert.True(onFace.Length >= 2);
                    // A zero cross product means each offset is parallel to the last one; for
                    // example (0.1, 0.05, 0) × (0.2, 0.1, 0) = 0, while (0.1, 0, 0) × (0, 0.1, 0)
                    // has length 0.01.
                    Assert.All(onFace, p => Assert.Equal(0, p.Cross(onFace[onFace.Length - 1]).Length(), 6));
                }
            }
        }

        [Fact]
        public void IsoParametricCurvesFollowTheCurvedFace()
        {
            using (var addIn = new AddIn())
            {
                // Face 6 is asserted to be a B-spline, so the pattern runs on a curved face.
                Face curved = addIn.WorkpieceFaces[6];
                Assert.Equal(FaceType.BSpline, curved.FaceType);
                addIn.GenerateSolution("Curved", curved, (wizard, page) =>
                {
                    // Index 3 is the iso-parametric pattern; no other settings are changed.
                    if (page == 4) AddIn.ChoosePattern<Pattern_UVCurve>(wizard, 3);
                });

                RsPathProcedure[] paths = addIn.Paths;
                Assert.True(paths.Length >= 2);
                foreach (RsPathProcedure path in paths)
                {
                    RsTarget[] onFace = addIn.TargetsOnFace(path, curved);
                    Assert.True(onFace.Length >= 3);
                    // All on-face targets of a path share one y, so on this face each curve runs
                    // at constant y.
                    Assert.All(onFace, t => Assert.Equal(onFace[0].Transform.GlobalMatrix.Translation.y, t.Transform.GlobalMatrix.Translation.y, 6));
                }
            }
        }

        [Fact]
        public void CustomizedPointsMakeOnePathThroughThePickedPointsInANewWorkObject()
        {
            using (var addIn = new AddIn())
            {
                Face top = addIn.WorkpieceFace(new Vector3(0, 0, 1));
                var picked = new[] { new Vector3(0.7, -0.1, 0.7), new Vector3(0.9, -0.1, 0.7), new Vector3(0.9, 0.1, 0.7) };
                addIn.GenerateSolution("Top", top, (wizard, page) =>
                {
                    if (page == 3)
                    {
                        var wobj = Ui.Find<ComboBox>(wizard, "_workObjectNameCtrl");
                        // The last work object entry is chosen; the asserts below expect it to
                        // yield a new work object named Wobj_Top_1.
                        wobj.SelectedIndex = wobj.Items.Count - 1;
                    }
                    if (page != 4) return;
                    AddIn.ChoosePattern<Pattern_CustomizedPoints>(wizard, 4);
                    foreach (Vector3 p in picked) AddIn.PickAt(top, p);
                });

                // Single() requires exactly one work object other than wobj0 after generation.
                RsWorkObject made = addIn.Task.DataDeclarations.OfType<RsWorkObject>().Single(w => w.Name != "wobj0");
                Assert.Equal("Wobj_Top_1", made.Name);
                RsPathProcedure path = addIn.Paths.Single();
                RsTarget[] onFace = addIn.TargetsOnFace(path, top);
                foreach (Vector3 p in picked)
                    Assert.Contains(onFace, t => t.Transform.GlobalMatrix.Translation.AlmostEquals(p, 1e-6));
                // Every target of the path uses the new work object, not only those on the face.
                Assert.All(addIn.Targets(path), t => Assert.Same(made, t.WorkObject));
            }
        }

        [Fact]
        public void AlongEdgesMakesOnePathAlongThePickedEdges()
        {
            using (var addIn = new AddIn())
            {
                // Picks on the top face next to its edge at x = 1.0 and its edge at y = 0.15; corner
                // targets optimized, targets 10 mm to the side.
                Face top = addIn.WorkpieceFace(new Vector3(0, 0, 1));
                addIn.GenerateSolution("Top", top, (wizard, page) =>
                {
                    // Page 0 holds the corner optimizing checkbox.
                    if (page == 0) Ui.Find<CheckBox>(wizard, "_cbOptimizeCornerTargets").Checked = true;
                    // The 10 mm y offset moves each target sideways off its edge.
                    if (page == 5) Ui.Find<NumericUpDown>(wizard, "_targetYOffsetCtrl").Value = 10;
                    if (page != 4) return;
                    AddIn.ChoosePattern<Pattern_AlongEdge>(wizard, 5);
                    AddIn.PickAt(top, new Vector3(1.1, 0, 0.7));
                    AddIn.PickAt(top, new Vector3(0.8, 0.3, 0.7));
                });

                // Beside the edges, 10 mm out; the corner's two targets meet and the path ends at the second edge's end.
                RsTarget[] atFace = addIn.Targets(addIn.Paths.Single()).Where(t => System.Math.Abs(t.Transform.GlobalMatrix.Translation.z - 0.7) < 1e-9).ToArray();
                // The edge at x = 1.0 plus 10 mm gives 1.01, and the edge at y = 0.15 plus 10 mm
                // gives 0.16. The first edge starts at y = -0.15 and the second ends at x = 0.6.
                var expected = new[] { new Vector3(1.01, -0.15, 0.7), new Vector3(1.01, 0.16, 0.7), new Vector3(1.01, 0.16, 0.7), new Vector3(0.6, 0.16, 0.7) };
                Assert.Equal(expected.Length, atFace.Length);
                for (int i = 0; i < expected.Length; i++)
                {
                    Assert.True(atFace[i].Transform.GlobalMatrix.Translation.AlmostEquals(expected[i], 1e-6), atFace[i].Transform.GlobalMatrix.Translation.ToString());
                    // A tool z axis of (0, 0, -1) points against the top face's +z normal.
                    Assert.True(atFace[i].Transform.GlobalMatrix.GetAxisVector(Axis.Z).AlmostEquals(new Vector3(0, 0, -1)));
                }
            }
        }
    }
}
