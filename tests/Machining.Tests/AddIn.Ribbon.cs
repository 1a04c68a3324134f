using System.Collections.Generic;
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

        /// <summary>The task's path procedures the wizard made for passes (named Path_...).</summary>
        public RsPathProcedure[] Paths
        {
            get { return Task.PathProcedures.Cast<RsPathProcedure>().Where(p => p.Name.StartsWith("Path_")).ToArray(); }
        }

        /// <summary>The targets the move instructions of the procedure go to, in order.</summary>
        public RsTarget[] Targets(RsPathProcedure path)
        {
            return path.Instructions.OfType<RsMoveInstruction>()
                .Select(m => Task.FindTargetsByRobTarget(m.GetToPointArgument().Value).Single())
                .ToArray();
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
