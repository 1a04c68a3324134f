// Stand-in for the host's API: the host's own commands that an add-in can place on its command
// bars (CommandBarButton.FromID, CommandBarPopup.FromID). The commands act on the selected targets.
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    internal static class HostCommands
    {
        private static readonly Dictionary<string, string> captions = new Dictionary<string, string>
        {
            { "ModifyCopyOrientation", "Copy Orientation" },
            { "ModifyApplyOrientation", "Apply Orientation" },
            { "ViewRobotAtTarget", "View Robot at Target" },
            { "MenuToolAtTarget", "View Tool at Target" },
        };
        private static readonly Dictionary<string, CommandBarControl> controls = new Dictionary<string, CommandBarControl>();
        private static Matrix4? copiedOrientation;

        internal static CommandBarButton GetButton(string id)
        {
            CommandBarControl control;
            if (!controls.TryGetValue(id, out control))
            {
                CommandBarButton button = new CommandBarButton(id, CaptionOf(id));
                button.ExecuteCommand += Button_ExecuteCommand;
                button.UpdateCommandUI += Button_UpdateCommandUI;
                controls[id] = control = button;
            }
            return control as CommandBarButton;
        }

        /// <summary>A host menu. The stand-in has no entries to put in it: showing a tool at a target needs the renderer.</summary>
        internal static CommandBarPopup GetPopup(string id)
        {
            CommandBarControl control;
            if (!controls.TryGetValue(id, out control))
            {
                controls[id] = control = new CommandBarPopup(id, CaptionOf(id));
            }
            return control as CommandBarPopup;
        }

        private static string CaptionOf(string id)
        {
            string caption;
            return captions.TryGetValue(id, out caption) ? caption : id;
        }

        /// <summary>The host enables its commands from the selection: one target to copy from or to view, any targets to apply to.</summary>
        private static void Button_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
        {
            Station station = HostObjects.ActiveStation();
            Selection selection = station != null ? station.Selection : new Selection();
            bool oneTarget = selection.Count == 1 && selection.SingleSelectedObject is RsTarget;
            switch (e.Id)
            {
                case "ModifyCopyOrientation":
                    e.Enabled = oneTarget;
                    break;
                case "ModifyApplyOrientation":
                    e.Enabled = copiedOrientation != null && selection.OfType<RsTarget>().Any();
                    break;
                case "ViewRobotAtTarget":
                    e.Enabled = oneTarget && station.ActiveTask != null;
                    break;
            }
        }

        private static void Button_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            Station station = HostObjects.ActiveStation();
            if (station == null) return;
            RsTarget single = station.Selection.Count == 1 ? station.Selection.SingleSelectedObject as RsTarget : null;
            switch (e.Id)
            {
                case "ModifyCopyOrientation":
                    // Remembers the orientation of the one selected target.
                    if (single != null) copiedOrientation = single.Transform.GlobalMatrix;
                    break;
                case "ModifyApplyOrientation":
                    // Gives every selected target the remembered orientation; their positions stay.
                    if (copiedOrientation == null) break;
                    foreach (object selected in Selection.SelectedObjects)
                    {
                        RsTarget target = selected as RsTarget;
                        if (target == null) continue;
                        Matrix4 frame = copiedOrientation.Value;
                        frame.Translation = target.Transform.GlobalMatrix.Translation;
                        target.Transform.GlobalMatrix = frame;
                    }
                    break;
                case "ViewRobotAtTarget":
                    // Moves the active task's robot to the one selected target with the active tool.
                    if (single != null && station.ActiveTask != null && !single.JumpTo(station.ActiveTask.ActiveTool))
                    {
                        Logger.AddMessage(new LogMessage("The robot cannot reach " + HostObjects.NameOf(single) + ".", LogMessageSeverity.Warning));
                    }
                    break;
            }
        }
    }
}
