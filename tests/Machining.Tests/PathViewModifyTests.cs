/*
 * Exercises the path view's modify, configuration and robot commands on a path opened by
 * OpenPathForModify, whose items ModifyUi.Items returns as an array indexed by list position. Each
 * fact selects an item or range, runs a menu entry, and fills the form that ModifyUi.TargetPanel
 * returns, reading its private controls by reflection through Field. It then presses Apply and
 * compares poses, offsets, external axis values, move instructions or configuration states with a
 * snapshot taken before. Doubles are compared within 1e-9, through the Tolerance comparer or
 * AlmostEquals.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.EditForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using Xunit;

namespace Machining.Tests
{
    /// <summary>The path view's modify, configuration and robot jobs on a generated path.</summary>
    public class PathViewModifyTests
    {
        /// <summary>
        /// Reads an instance field by name from the object's runtime type by reflection. Private
        /// fields declared on a base class are not found that way, and a missing field ends in a
        /// NullReferenceException from GetValue instead of a named failure.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// The target's global pose; items without a target must not be passed here.
        /// </summary>
        private static Matrix4 Pose(PathItem item)
        {
            return item.LgTarget.Target.Transform.GlobalMatrix;
        }

        /// <summary>Every item's pose, the identity for an item without a target.</summary>
        private static Matrix4[] Poses(PathItem[] items)
        {
            // The identity placeholder keeps the array aligned with items, so before[i] always
            // belongs to items[i].
            return items.Select(i => i.HasTarget ? Pose(i) : Matrix4.Identity).ToArray();
        }

        /// <summary>Each approach (items 2-4) keeps its place seen from the start (5), each depart (8-10) from the end (7).</summary>
        private static void AssertApproachAndDepartFollow(Matrix4[] before, PathItem[] items)
        {
            // Each index is compared with its own anchor.
            foreach (int i in new[] { 2, 3, 4, 8, 9, 10 })
            {
                // Indices below 5 are approaches anchored at the start, item 5; the rest are
                // departs anchored at the end, item 7.
                int anchor = i < 5 ? 5 : 7;
                // anchor⁻¹ · item is the item's pose seen from its anchor; if it is the same
                // before and after, the item moved rigidly with its anchor.
                Assert.True(before[anchor].Inverse().Multiply(before[i]).AlmostEquals(Pose(items[anchor]).Inverse().Multiply(Pose(items[i]))), "item " + i);
            }
        }

        [Fact]
        public void ModifyPositionInWorldSetsTheHeightOfThePassAndItsApproachAndDepartFollow()
        {
            using (var addIn = new AddIn())
            {
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify());
                Matrix4[] before = Poses(items);
                ModifyUi.SelectRange(items[5], items[7]);
                // The command is opened from item 5, the first item of the selected range.
                ModifyUi.ItemMenu(items[5], "PTH_TOOLBAR_EDIT", "PTH_MENU_MODIFY_RCS_POS");
                var panel = ModifyUi.TargetPanel<FormModifyRcsPos>();
                // In the mask the first two nodes are unchecked, so only the third value, Z, is
                // applied.
                TreeView mask = Field<TreeView>(panel.Ctrl, "m_MaskSel");
                mask.Nodes[0].Checked = false;
                mask.Nodes[1].Checked = false;
                // The entry is in millimetres: 650 becomes a Z of 0.65 m, checked below.
                Field<NumericTextBoxArray>(panel.Ctrl, "m_RcsPosition")[2].Value = 650;
                Ui.Find<Button>(panel, "m_Apply").PerformClick();

                // Item 0 lies outside the range and must keep its pose exactly.
                Assert.Equal(before[0], Pose(items[0]));
                for (int i = 5; i <= 7; i++)
                {
                    Vector3 p = Pose(items[i]).Translation, was = before[i].Translation;
                    // X and Y keep their old values and only Z becomes 0.65, compared element by
                    // element within 1e-9.
                    Assert.Equal(new[] { was.x, was.y, 0.65 }, new[] { p.x, p.y, p.z }, new Tolerance());
                }
                AssertApproachAndDepartFollow(before, items);
            }
        }

        /// <summary>Items first..last turned 10 degrees about their own X axis, in place.</summary>
        private static void AssertTurnedAboutX(Matrix4[] before, PathItem[] items, int first, int last)
        {
            for (int i = first; i <= last; i++)
            {
                Matrix4 now = Pose(items[i]), was = before[i];
                // A turn about X leaves the X axis where it was.
                Assert.True(now.GetAxisVector(Axis.X).AlmostEquals(was.GetAxisVector(Axis.X), 1e-9), "item " + i);
                // The angle between the old and new Z axes is acos of their dot product. Min(1, …)
                // keeps rounding from pushing the dot past 1, where Acos would return NaN. The
                // angle must be 10 degrees to six decimal places.
                Assert.Equal(10, Math.Acos(Math.Min(1, now.GetAxisVector(Axis.Z).Dot(was.GetAxisVector(Axis.Z)))) * 180 / Math.PI, 6);
                // The translation is unchanged, so the turn is in place.
                Assert.True(now.Translation.AlmostEquals(was.Translation, 1e-9), "item " + i);
            }
        }

        [Fact]
        public void ModifyOrientationTurnsThePassAboutItsXAndItsApproachAndDepartFollow()
        {
            using (var addIn = new AddIn())
            {
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify());
                Matrix4[] before = Poses(items);
                ModifyUi.SelectRange(items[5], items[7]);
                ModifyUi.ItemMenu(items[5], "PTH_TOOLBAR_EDIT", "PTH_MENU_MODIFY_RCS_ROT");
                var panel = ModifyUi.TargetPanel<FormModifyRcsRot>();
                // Relative mode adds the entered angle to each target's current orientation, 10
                // degrees about X here.
                Field<CheckBox>(panel.Ctrl, "m_ModRelative").Checked = true;
                Field<NumericTextBoxArray>(panel.Ctrl, "m_Rotation")[0].Value = 10;
                Ui.Find<Button>(panel, "m_Apply").PerformClick();

                AssertTurnedAboutX(before, items, 5, 7);
                AssertApproachAndDepartFollow(before, items);

                // With the whole run selected, each target turns once, by the entered angle.
                before = Poses(items);
                // The range now covers approaches, pass and departs, items 2 through 10, and each
                // must turn by 10 degrees and no more.
                ModifyUi.SelectRange(items[2], items[10]);
                Field<NumericTextBoxArray>(panel.Ctrl, "m_Rotation")[0].Value = 10;
                Ui.Find<Button>(panel, "m_Apply").PerformClick();
                AssertTurnedAboutX(before, items, 2, 10);

                // An air target's z axis set from a typed vector; a process target then offers its one choice.
                ModifyUi.ClickItem(items[2]);
                // Item 2 becomes an air target first, so the vector choice below is available for
                // it.
                ModifyUi.ItemMenu(items[2], "PTH_TOOLBAR_EDIT", "PTH_MENU_CONVERT_TO_AIR_INSTRUCTION");
                ModifyUi.SelectRange(items[2], items[3]);
                ModifyUi.ItemMenu(items[2], "PTH_TOOLBAR_EDIT", "PTH_MENU_MODIFY_RCS_ROT");
                Field<CheckBox>(panel.Ctrl, "m_ModRelative").Checked = false;
                ComboBox axis = Field<ComboBox>(panel.Ctrl, "m_RefModifyType");
                // Index 2 of the reference type combo is the choice that opens a vector form,
                // filled by the callback given to Dialogs.
                axis.SelectedIndex = 2;
                using (new Dialogs(form =>
                {
                    NumericTextBoxArray vector = Field<NumericTextBoxArray>(form, "m_Vector");
                    vector[0].Value = 0;
                    vector[1].Value = -1;
                    vector[2].Value = 0;
                    Ui.Find<Button>(form, "m_Apply").PerformClick();
                }))
                    Ui.Find<Button>(panel, "m_Modify").PerformClick();
                Ui.Find<Button>(panel, "m_Apply").PerformClick();
                // The air target's Z axis now points along -Y.
                Assert.True(Pose(items[2]).GetAxisVector(Axis.Z).AlmostEquals(new Vector3(0, -1, 0), 1e-9));
                ModifyUi.ClickItem(items[5]);
                // With the process target item 5 selected, the combo falls back to index 0, the
                // single choice it offers.
                Assert.Equal(0, axis.SelectedIndex);
            }
        }

        [Fact]
        public void ModifyOffsetSetsTheZOffsetOfEveryProcessTargetInTheRange()
        {
            using (var addIn = new AddIn())
            {
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify());
                // Offsets before the change; items without a target get a zero vector to keep
                // indices aligned.
                Vector3[] before = items.Select(i => i.HasTarget ? i.LgTarget.Offset : new Vector3()).ToArray();
                ModifyUi.SelectRange(items[5], items[7]);
                ModifyUi.ItemMenu(items[5], "PTH_TOOLBAR_EDIT", "PTH_MENU_MODIFY_OFFSET");
                var panel = ModifyUi.TargetPanel<FormModifyOffset>();
                TreeView mask = Field<TreeView>(panel, "m_MaskSel");
                // The nested mask nodes for X and Y and the second top-level node are unchecked,
                // so only the Z offset is applied.
                mask.Nodes[0].Nodes[0].Checked = false;
                mask.Nodes[0].Nodes[1].Checked = false;
                mask.Nodes[1].Checked = false;
                // 5 mm becomes an offset of 0.005 m.
                Field<NumericTextBoxArray>(panel, "m_Offset")[2].Value = 5;
                Ui.Find<Button>(panel, "m_Apply").PerformClick();

                for (int i = 5; i <= 7; i++)
                    Assert.Equal(new[] { before[i].x, before[i].y, 0.005 }, new[] { items[i].LgTarget.Offset.x, items[i].LgTarget.Offset.y, items[i].LgTarget.Offset.z }, new Tolerance());
                // Item 4 is just outside the range and keeps its offset.
                Assert.True(items[4].LgTarget.Offset.AlmostEquals(before[4], 1e-9));
            }
        }

        private static double Track(PathItem item)
        {
            // The first external axis value, the track position, of the target's robtarget.
            return item.LgTarget.Target.RobTarget.GetExternalAxes(true).Eax_a;
        }

        [Fact]
        public void ModifyExternalAxesSetsTheTrackOfEveryTargetInTheRange()
        {
            using (var addIn = new AddIn())
            {
                // A track is added before the path is opened, so the targets carry a track value.
                addIn.AddTrack();
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify());
                ModifyUi.SelectRange(items[5], items[7]);
                ModifyUi.ItemMenu(items[5], "PTH_TOOLBAR_EDIT", "PTH_MENU_MODIFY_EXT_AXES");
                var panel = ModifyUi.TargetPanel<FormModifyExtAxes>();
                // 500 mm becomes 0.5 m on the track axis.
                Ui.Find<NumericTextBox>(panel, "m_ExtAxesValues_0").Value = 500;
                Ui.Find<Button>(panel, "m_Apply").PerformClick();

                // The range is a pass from its start to its end; its approaches and departs follow them.
                Assert.Equal(Enumerable.Repeat(0.5, 9), items.Skip(2).Take(9).Select(Track));
            }
        }

        [Fact]
        public void InterpolateExternalAxesSpreadsTheTrackAlongThePathLength()
        {
            using (var addIn = new AddIn())
            {
                addIn.AddTrack();
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify());
                // The range is approaches through departs, items 2 to 10, nine items.
                ModifyUi.SelectRange(items[2], items[10]);
                ModifyUi.ItemMenu(items[5], "PTH_TOOLBAR_EDIT", "PTH_MENU_MODIFY_INTERPOLATE_EXT_AXES");
                var panel = ModifyUi.TargetPanel<FormModifyInterpolateExtAxes>();
                Ui.Find<NumericTextBox>(panel, "m_ExtAxesStartValues_0").Value = 200;
                Ui.Find<NumericTextBox>(panel, "m_ExtAxesEndValues_0").Value = 800;
                Ui.Find<Button>(panel, "m_Apply").PerformClick();

                // along[i] is the path length from item 2 to item i + 2, summed over straight
                // segments between consecutive translations, so along[0] is 0 and along[8] is the
                // total.
                double[] along = new double[9];
                for (int i = 1; i < 9; i++)
                    along[i] = along[i - 1] + Pose(items[i + 2]).Translation.Subtract(Pose(items[i + 1]).Translation).Length();
                for (int i = 0; i < 9; i++)
                    Assert.Equal(0.2 + 0.6 * along[i] / along[8], Track(items[i + 2]), 9);
            }
        }

        private static string Moves(AddIn addIn)
        {
            // One token per move of Path_1, written name:to-point, or name:circle-point,to-point
            // for a move with a circle point, such as MoveC:p3,p4.
            return string.Join(" ", addIn.Task.PathProcedures["Path_1"].Instructions.OfType<RsMoveInstruction>().Select(m =>
                m.Name + ":" + (m.GetCirPointArgument() != null ? m.GetCirPointArgument().Value + "," : "") + m.GetToPointArgument().Value));
        }

        [Fact]
        public void ConvertRolesBetweenAirApproachAndDepart()
        {
            using (var addIn = new AddIn())
            {
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify());
                // Item 2 is clicked twice before the conversion menu is used.
                ModifyUi.ClickItem(items[2]);
                ModifyUi.ClickItem(items[2]);
                ModifyUi.ItemMenu(items[2], "PTH_TOOLBAR_EDIT", "PTH_MENU_CONVERT_TO_AIR_INSTRUCTION");
                // Each conversion is checked through the numeric instruction type the target
                // reports right after it.
                Assert.Equal(1, items[2].LgTarget.InstructionType);
                ModifyUi.ItemMenu(items[2], "PTH_TOOLBAR_EDIT", "PTH_MENU_CONVERT_TO_APPROACH_INSTRUCTION");
                Assert.Equal(8, items[2].LgTarget.InstructionType);
                // The same round trip on the last depart, item 10, first to air and then to a
                // depart.
                ModifyUi.ClickItem(items[10]);
                ModifyUi.ItemMenu(items[10], "PTH_TOOLBAR_EDIT", "PTH_MENU_CONVERT_TO_AIR_INSTRUCTION");
                Assert.Equal(1, items[10].LgTarget.InstructionType);
                ModifyUi.ItemMenu(items[10], "PTH_TOOLBAR_EDIT", "PTH_MENU_CONVERT_TO_DEPART_INSTRUCTION");
                Assert.Equal(16, items[10].LgTarget.InstructionType);
            }
        }

        [Fact]
        public void ConvertMotionTypesLinearJointAndCircular()
        {
            using (var addIn = new AddIn())
            {
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify(addIn.WorkpieceFaces[6], 5));
                // Move list before any change, used as the reference for each expected string.
                string linear = Moves(addIn);
                ModifyUi.ClickItem(items[3]);
                ModifyUi.ClickItem(items[3]);
                ModifyUi.ItemMenu(items[3], "PTH_TOOLBAR_EDIT", "PTH_MENU_CONVERT_TO_JOINT_MOVE");
                // Only item 3's move, the one to p12, turns from MoveL into MoveJ; every other
                // token stays the same.
                Assert.Equal(linear.Replace("MoveL:p12", "MoveJ:p12"), Moves(addIn));
                ModifyUi.ItemMenu(items[3], "PTH_TOOLBAR_EDIT", "PTH_MENU_CONVERT_TO_LINEAR_MOVE");
                Assert.Equal(linear, Moves(addIn));
                ModifyUi.SelectRange(items[7], items[8]);
                ModifyUi.ItemMenu(items[7], "PTH_TOOLBAR_EDIT", "PTH_MENU_CONVERT_FROM_LINEAR_TO_CIRCULAR");
                // Items 7 and 8 merge into one circular move, with p3 as the circle point and p4
                // as the to-point.
                Assert.Equal(linear.Replace("MoveL:p3 MoveL:p4", "MoveC:p3,p4"), Moves(addIn));
                // The item list is read again because the circular conversion changed the view's
                // items.
                items = ModifyUi.Items(ModifyUi.View.ItemLists.ActiveView);
                ModifyUi.SelectRange(items[7], items[8]);
                // Converting back gives the original linear moves.
                ModifyUi.ItemMenu(items[7], "PTH_TOOLBAR_EDIT", "PTH_MENU_CONVERT_FROM_CIRCULAR_TO_LINEAR");
                Assert.Equal(linear, Moves(addIn));
            }
        }

        [Fact]
        public void AdjustCirclePointPutsItHalfWayAlongTheArc()
        {
            using (var addIn = new AddIn())
            using (var dialogs = new Dialogs { Answer = DialogResult.Yes })
            {
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify(addIn.WorkpieceFaces[6], 5));
                ModifyUi.ClickItem(items[8]);
                ModifyUi.ClickItem(items[8]);
                // Item 8 is deleted first, so the circular move built from items 7 and 8 uses p3
                // and p5.
                ModifyUi.ItemMenu(items[8], "PTH_MENU_DELETE_ITEM");
                items = ModifyUi.Items(ModifyUi.View.ItemLists.ActiveView);
                ModifyUi.SelectRange(items[7], items[8]);
                ModifyUi.ItemMenu(items[7], "PTH_TOOLBAR_EDIT", "PTH_MENU_CONVERT_FROM_LINEAR_TO_CIRCULAR");
                items = ModifyUi.Items(ModifyUi.View.ItemLists.ActiveView);
                // items[6] is the arc's start, items[8] its end and items[7] the circle point,
                // read before the adjustment.
                Vector3 from = Pose(items[6]).Translation, to = Pose(items[8]).Translation, was = Pose(items[7]).Translation;
                // Skip(3).Take(4) selects the fourth to seventh moves, among them the circular
                // move through p3 to p5.
                Assert.Equal("MoveL:p1 MoveL:p2 MoveC:p3,p5 MoveL:p6", string.Join(" ", Moves(addIn).Split(' ').Skip(3).Take(4)));
                ModifyUi.ClickItem(items[7]);
                ModifyUi.ItemMenu(items[7], "PTH_TOOLBAR_EDIT", "PTH_MENU_ADJUST_CIRCLE_POINT");
                Vector3 now = Pose(items[7]).Translation;
                // After the adjustment the circle point is equally far from both ends, to nine
                // decimal places.
                Assert.Equal(now.Subtract(from).Length(), now.Subtract(to).Length(), 9);
                // Before the adjustment it was not, so the check above does not pass by chance.
                Assert.NotEqual(was.Subtract(from).Length(), was.Subtract(to).Length(), 6);
            }
        }

        [Fact]
        public void ApproachDistancePresetMovesTheApproachAwayFromTheStart()
        {
            using (var addIn = new AddIn())
            {
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify());
                ModifyUi.ClickItem(items[4]);
                ModifyUi.ClickItem(items[4]);
                // The approach starts 10 mm from the start of the pass.
                Assert.Equal(0.01, Pose(items[4]).Translation.Subtract(Pose(items[5]).Translation).Length(), 9);
                // The connector menu entry is found by its localized text with the preset
                // appended, here 30 mm.
                ModifyUi.ConnectorMenu(items[4], ResManager.GetString("PTH_MENU_SET_APP_DISTANCE") + ": 30 mm");
                // After the preset the distance is 0.03 m.
                Assert.Equal(0.03, Pose(items[4]).Translation.Subtract(Pose(items[5]).Translation).Length(), 9);
            }
        }

        [Fact]
        public void DeleteARangeAndRemoveTheConfigurationOfAnother()
        {
            using (var addIn = new AddIn())
            using (var dialogs = new Dialogs { Answer = DialogResult.Yes })
            {
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify());
                ModifyUi.SelectRange(items[8], items[10]);
                // Deleting items 8 to 10 leaves six moves, p4 to p6 followed by p1 to p3.
                ModifyUi.ItemMenu(items[8], "PTH_MENU_DELETE_ITEM");
                Assert.Equal("MoveL:p4 MoveL:p5 MoveL:p6 MoveL:p1 MoveL:p2 MoveL:p3", Moves(addIn));
                // The deleted moves' targets p7, p8 and p9 are also gone from the station.
                Assert.DoesNotContain(addIn.Task.Targets.Cast<RsTarget>(), t => new[] { "p7", "p8", "p9" }.Contains(t.Name));

                items = ModifyUi.Items(ModifyUi.View.ItemLists.ActiveView);
                // Every remaining target is set to Valid so that the removal has a visible effect.
                foreach (PathItem p in items.Skip(2)) p.LgTarget.Target.RobTarget.ConfigurationStatus = ConfigurationStatus.Valid;
                ModifyUi.SelectRange(items[2], items[7]);
                ModifyUi.ItemMenu(items[2], "PTH_MENU_REMOVE_CONFIGURATION");
                // Items 2 through 7 now cover all remaining targets, and each ends Off.
                Assert.All(items.Skip(2), i => Assert.Equal(ConfigurationStatus.Off, i.LgTarget.Target.RobTarget.ConfigurationStatus));
                // The single Dialogs collects messages from both the delete and the removal, two
                // in all.
                Assert.Equal(2, dialogs.Messages.Count);
            }
        }

        [Fact]
        public void SetUcsSelectThePathAndCloseIt()
        {
            using (var addIn = new AddIn())
            using (var dialogs = new Dialogs())
            {
                ItemListView view = addIn.OpenPathForModify();
                PathItem[] items = ModifyUi.Items(view);
                ModifyUi.ClickItem(items[5]);
                ModifyUi.ClickItem(items[5]);
                // The UCS must become the very reference frame object of item 5's target.
                ModifyUi.ItemMenu(items[5], "PTH_MENU_SET_TARGET_REF_AS_UCS");
                Assert.Same(items[5].LgTarget.Target.ReferenceFrame, addIn.Station.UCS);

                // Select this path, from the connector of item 1, selects items 1 through 10.
                ModifyUi.ConnectorMenu(items[1], "PTH_MENU_SELECT_THIS_PATH");
                Assert.Equal(new[] { 1, 10 }, new[] { view.SelectedIndexMin, view.SelectedIndexMax });
                // Items from 3 on must all show as marked.
                Assert.True(items.Skip(3).All(i => i.Marked));

                // Closing the path leaves no open view and no open node in the view that was used.
                ModifyUi.ListMenu(view, "PTH_MENU_CLOSE_PATH");
                Assert.Equal(0, ModifyUi.View.ItemLists.OpenViewCount);
                Assert.False(view.HasOpenNodes);

                // The host's orientation commands still work on the station's targets with no path open.
                RsTarget copied = items[5].LgTarget.Target, other = items[6].LgTarget.Target;
                Matrix4 frame = copied.Transform.GlobalMatrix;
                // Rotates the frame a quarter turn about its own Z axis, so its orientation
                // differs from the other target's.
                frame.Rotate(frame.Translation, frame.GetAxisVector(Axis.Z), System.Math.PI / 2);
                copied.Transform.GlobalMatrix = frame;
                addIn.Station.Selection.Clear();
                addIn.Station.Selection.Add(copied);
                // The orientation is copied from the selected target, then applied to the other
                // one once it is the only selection.
                AddIn.Toolbar(ModifyUi.View, "ModifyCopyOrientation");
                addIn.Station.Selection.Clear();
                addIn.Station.Selection.Add(other);
                AddIn.Toolbar(ModifyUi.View, "ModifyApplyOrientation");
                // The other target's X axis now matches the rotated frame's X axis.
                Assert.True(other.Transform.GlobalMatrix.GetAxisVector(Axis.X).AlmostEquals(frame.GetAxisVector(Axis.X)));
            }
        }

        [Fact]
        public void SetConfigurationChosenFromTheSolutionsOfTheTarget()
        {
            using (var addIn = new AddIn())
            {
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify(addIn.WorkpieceFace(new Vector3(-1, 0, 0))));
                ModifyUi.ClickItem(items[5]);
                ModifyUi.ClickItem(items[5]);
                ModifyUi.ItemMenu(items[5], "PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_SET");
                var form = ModifyUi.TargetPanel<DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools.SetRobotConfig>();
                var solutions = Field<ComboBox>(form, "m_Solutions");
                // The solution first shown is not the last one, so selecting the last is a real
                // change.
                Assert.NotEqual(solutions.Items.Count - 1, solutions.SelectedIndex);
                solutions.SelectedIndex = solutions.Items.Count - 1;
                // The mechanism's joints are read right after the selection and are expected in
                // the target's configuration once applied.
                double[] chosen = addIn.Task.Mechanism.GetJointValues();
                // The configuration text is the item text up to its first ']', without spaces,
                // with the bracket put back.
                string config = solutions.SelectedItem.ToString().Split(']')[0].Replace(" ", "") + "]";
                Ui.Find<Button>(form, "m_Apply").PerformClick();

                RsRobTarget target = items[5].LgTarget.Target.RobTarget;
                // The applied configuration leaves the target NotInSync with its joint values set
                // to the chosen solution.
                Assert.Equal(ConfigurationStatus.NotInSync, target.ConfigurationStatus);
                Assert.Equal(chosen, target.ConfigurationData.GetJointValues(), new Tolerance());
                Assert.Equal(config, items[5].LgTarget.ConfigurationAsText);
            }
        }

        [Fact]
        public void CheckReachabilityGivesReachableTargetsAConfigurationAndNoOtherOne()
        {
            using (var addIn = new AddIn())
            {
                addIn.AddTrack();
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify(addIn.WorkpieceFace(new Vector3(-1, 0, 0))));
                // The track cannot go to 5 m, so the target at items[6] cannot be reached.
                items[6].LgTarget.Target.RobTarget.SetExternalAxes(new ExternalAxisValues { Eax_a = 5, Eax_b = 9e9, Eax_c = 9e9, Eax_d = 9e9, Eax_e = 9e9, Eax_f = 9e9 }, true);
                ModifyUi.SelectRange(items[2], items[10]);
                ModifyUi.ItemMenu(items[2], "PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_CHECK");
                // The check runs as an operation, awaited before the results are read.
                ModifyUi.AwaitOperation();

                // Only item 6 fails; every other target from item 2 on gets Calculated and six
                // joint values.
                Assert.False(items[6].LgTarget.HasSolution);
                Assert.Equal(ConfigurationStatus.NoSolution, items[6].LgTarget.Target.RobTarget.ConfigurationStatus);
                foreach (PathItem p in items.Skip(2).Where(i => i != items[6]))
                {
                    Assert.Equal(ConfigurationStatus.Calculated, p.LgTarget.Target.RobTarget.ConfigurationStatus);
                    Assert.Equal(6, p.LgTarget.Target.RobTarget.ConfigurationData.GetJointValues().Length);
                }
            }
        }

        [Fact]
        public void JumpToPutsTheRobotAtTheTargetsSolutionAndNotBeyondTheTrack()
        {
            using (var addIn = new AddIn())
            {
                addIn.AddTrack();
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify(addIn.WorkpieceFace(new Vector3(-1, 0, 0))));
                ModifyUi.ClickItem(items[6]);
                ModifyUi.ClickItem(items[6]);
                ModifyUi.ItemMenu(items[6], "PTH_MENU_JUMP_TO");
                ModifyUi.AwaitOperation();

                double[] joints = addIn.Task.Mechanism.GetJointValues();
                // After the jump the joints match the target's stored configuration and the tool
                // frame sits on the target.
                Assert.Equal(items[6].LgTarget.Target.RobTarget.ConfigurationData.GetJointValues(), joints, new Tolerance());
                Assert.True(addIn.Task.ActiveTool.Frame.GlobalMatrix.Translation.AlmostEquals(Pose(items[6]).Translation, 1e-9));

                // A track value beyond the track's 0-2 m: the jump fails, and neither the track nor the robot moves.
                items[7].LgTarget.Target.RobTarget.SetExternalAxes(new ExternalAxisValues { Eax_a = 3.0 }, true);
                using (var dialogs = new Dialogs())
                {
                    ModifyUi.ClickItem(items[7]);
                    ModifyUi.ItemMenu(items[7], "PTH_MENU_JUMP_TO");
                    ModifyUi.AwaitOperation();
                    // The failed jump shows exactly one message.
                    Assert.Single(dialogs.Messages);
                }
                // The robot keeps the joints from the first jump, and the track stays at 0.
                Assert.Equal(joints, addIn.Task.Mechanism.GetJointValues(), new Tolerance());
                Assert.Equal(new[] { 0.0 }, ((RsIrc5Controller)addIn.Task.Parent).MechanicalUnits["TRACK_1"].Mechanism.GetJointValues());
            }
        }

        [Fact]
        public void MoveToMovesTheRobotAlongTheRange()
        {
            using (var addIn = new AddIn())
            {
                PathItem[] items = ModifyUi.Items(addIn.OpenPathForModify(addIn.WorkpieceFace(new Vector3(-1, 0, 0))));
                ModifyUi.SelectRange(items[4], items[7]);
                ModifyUi.ItemMenu(items[4], "PTH_MENU_MOVE_TO");
                ModifyUi.AwaitOperation();

                // The tool ends at the last item of the range, item 7.
                Assert.True(addIn.Task.ActiveTool.Frame.GlobalMatrix.Translation.AlmostEquals(Pose(items[7]).Translation, 1e-9));

                // A joint move whose target is moved out of reach after its configuration was
                // recorded: the move fails and the robot stays at the move's start.
                ModifyUi.ClickItem(items[4]);
                // Item 4 becomes a joint move, and the range is run once so its configuration is
                // recorded.
                ModifyUi.ItemMenu(items[4], "PTH_TOOLBAR_EDIT", "PTH_MENU_CONVERT_TO_JOINT_MOVE");
                ModifyUi.SelectRange(items[4], items[7]);
                ModifyUi.ItemMenu(items[4], "PTH_MENU_MOVE_TO");
                ModifyUi.AwaitOperation();
                // The target moves 3 m along X after the run, so the joint move can no longer
                // reach it.
                items[4].LgTarget.Target.Transform.X += 3;
                using (var dialogs = new Dialogs())
                {
                    ModifyUi.ItemMenu(items[4], "PTH_MENU_MOVE_TO");
                    ModifyUi.AwaitOperation();
                    Assert.Single(dialogs.Messages);
                }
                // The robot stays at item 3, where the move to item 4 starts.
                Assert.True(addIn.Task.ActiveTool.Frame.GlobalMatrix.Translation.AlmostEquals(Pose(items[3]).Translation, 1e-9));
            }
        }

        [Fact]
        public void SimulateTheOpenPathAndStopAndKeepTheSpeedMeanwhile()
        {
            using (var dialogs = new Dialogs())
            using (var addIn = new AddIn())
            {
                addIn.OpenPathForModify(addIn.WorkpieceFace(new Vector3(-1, 0, 0)));
                ModifyUi.Command("PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS");
                // Waits for at most 30 seconds, pumping the UI in steps, for the simulation to
                // run.
                DateTime end = DateTime.Now.AddSeconds(30);
                while (Simulator.State != SimulationState.Running && DateTime.Now < end) Ui.Pump(50);
                Assert.Equal(SimulationState.Running, Simulator.State);
                // The simulation runs through the task entry point PpTempSim.
                Assert.Equal("PpTempSim", addIn.Task.EntryPoint);
                double[] start = addIn.Task.Mechanism.GetJointValues();
                Ui.Pump(1000);
                // Some time later the joints have moved, so the simulation is running.
                Assert.NotEqual(start, addIn.Task.Mechanism.GetJointValues(), new Tolerance());
                var speed = Field<DRAVEVIO.Robotics.RobotStudio.Environment.CommandBarComboBox>(ModifyUi.View, "m_MoveToSpeed");
                speed.SelectedIndex = 4;
                // Choosing index 4 during the simulation leaves the combo at index 2, so the speed
                // does not change while it runs.
                Assert.Equal(2, speed.SelectedIndex);

                ModifyUi.Command("PTH_TOOLBAR_EXECUTE_STOP");
                Assert.Equal(SimulationState.Ready, Simulator.State);
                double[] stopped = addIn.Task.Mechanism.GetJointValues();
                Ui.Pump(300);
                // After the stop the joints stay exactly where they were when the simulation
                // stopped.
                Assert.Equal(stopped, addIn.Task.Mechanism.GetJointValues());
            }
        }

        /// <summary>
        /// Compares doubles within 1e-9 for xUnit's collection assertions.
        /// </summary>
        private sealed class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return Math.Abs(a - b) < 1e-9; }
            /// <summary>
            /// The constant hash puts every value in one bucket, so near-equal values are never
            /// kept apart by their hash and Equals alone decides.
            /// </summary>
            public int GetHashCode(double d) { return 0; }
        }
    }
}
