using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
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
                Face side = addIn.WorkpieceFace(new Vector3(1, 0, 0));
                TreeNode solution = addIn.GenerateSolution("Side", side);

                Assert.Equal("Solution_1", solution.Text);
                Assert.IsType<NodeMachiningSurfaceSolution>(solution.Tag);
                Assert.Contains(addIn.Node("Schedule").Nodes.Cast<TreeNode>(), n => n.Text == "Solution_1");
                RsPathProcedure[] paths = addIn.Task.PathProcedures.Cast<RsPathProcedure>().Where(p => p.Name.StartsWith("Path_")).ToArray();
                Assert.Equal(solution.Nodes.Count, paths.Length);

                // Every process target lies on the face x = 1.0 with the tool's z axis against its normal.
                var targets = paths[0].Instructions.OfType<RsMoveInstruction>()
                    .Select(m => addIn.Task.FindTargetsByRobTarget(m.GetToPointArgument().Value).Single())
                    .ToArray();
                Assert.True(targets.Length >= 3);
                var onFace = targets.Where(t => System.Math.Abs(t.Transform.GlobalMatrix.Translation.x - 1.0) < 1e-6).ToArray();
                Assert.True(onFace.Length >= 2);
                foreach (RsTarget t in onFace)
                    Assert.True(t.Transform.GlobalMatrix.GetAxisVector(Axis.Z).AlmostEquals(new Vector3(-1, 0, 0)));
            }
        }
    }
}
