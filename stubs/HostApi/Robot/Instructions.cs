// Stand-in for the host's API: the mechanism members that read the move instructions of its task
// (the configurations of an instruction's target, the targets of a path).
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Mechanism
    {
        /// <summary>
        /// Every configuration that brings the instruction's tool onto its ToPoint target, as for
        /// a target and tool; empty when the instruction names no target or tool of the task.
        /// </summary>
        public ConfigurationData[] GetAllConfigurations(RsMoveInstruction instruction)
        {
            RsTarget target;
            RsToolData tool;
            return TargetOf(instruction, out target, out tool) ? GetAllConfigurations(target, tool) : new ConfigurationData[0];
        }

        /// <summary>
        /// The pose (see <see cref="FlangeInWorldFor"/>) and tool of each move instruction of the
        /// task's last path procedure that names a target.
        /// </summary>
        internal IEnumerable<KeyValuePair<Matrix4, RsToolData>> MoveTargetsOfLastPath()
        {
            if (Task == null || Task.PathProcedures.Count == 0)
                yield break;
            foreach (RsInstruction instruction in Task.PathProcedures[Task.PathProcedures.Count - 1].Instructions)
            {
                RsMoveInstruction move = instruction as RsMoveInstruction;
                RsTarget target;
                RsToolData tool;
                if (move != null && TargetOf(move, out target, out tool))
                    yield return new KeyValuePair<Matrix4, RsToolData>(PoseFor(target, tool), tool);
            }
        }

        /// <summary>
        /// The instruction's ToPoint target in the task (the one in the instruction's work object
        /// when several share the robtarget) and its tool.
        /// </summary>
        private bool TargetOf(RsMoveInstruction instruction, out RsTarget target, out RsToolData tool)
        {
            target = null;
            tool = null;
            RsInstructionArgument to = instruction.GetToPointArgument(), toolArgument = instruction.GetToolArgument();
            if (Task == null || to == null || toolArgument == null || string.IsNullOrEmpty(to.Value))
                return false;
            tool = Task.DataDeclarations[toolArgument.Value] as RsToolData;
            RsInstructionArgument wobjArgument = instruction.GetWObjArgument();
            RsWorkObject wobj = Task.DataDeclarations[wobjArgument == null || wobjArgument.Value.Length == 0 ? "wobj0" : wobjArgument.Value] as RsWorkObject;
            RsTarget[] targets = Task.FindTargetsByRobTarget(to.Value);
            foreach (RsTarget t in targets)
                if (target == null && t.WorkObject == wobj)
                    target = t;
            if (target == null && targets.Length > 0)
                target = targets[0];
            return target != null && tool != null;
        }
    }
}
