// Stand-in for the host's API: instructions in path procedures (move and action instructions
// made from templates) and their arguments.

using System;
using System.Drawing;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>One argument of an instruction or template: whether it is written, and its RAPID text.</summary>
    public partial class RsInstructionArgument
    {
        private string _value;
        private bool _enabled;

        public RsInstructionArgument(string name, string value, bool enabled)
        {
            Name = name;
            _value = value ?? string.Empty;
            _enabled = enabled;
        }

        public string Value
        {
            get { return _value; }
            set { SetValue(_value, value ?? string.Empty, v => _value = v, ProjectObjectChangeType.TextChange); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { SetValue(_enabled, value, v => _enabled = v, ProjectObjectChangeType.TextChange); }
        }
    }

    public class RsInstructionArgumentCollection : ProjectObjectCollection<RsInstructionArgument>
    {
        internal RsInstructionArgumentCollection(ProjectObject owner) : base(owner) { }

        /// <summary>The argument of that name; RAPID names ignore case.</summary>
        public new RsInstructionArgument this[string name]
        {
            get
            {
                foreach (RsInstructionArgument a in this) if (string.Equals(a.Name, name, System.StringComparison.OrdinalIgnoreCase)) return a;
                return null;
            }
        }

        public new bool Contains(string name) { return this[name] != null; }

        public bool TryGetInstructionArgument(string name, ref RsInstructionArgument argument)
        {
            argument = this[name];
            return argument != null;
        }

        /// <summary>Adds a copy of each argument (value, enabled flag, attributes).</summary>
        internal void AddCopies(RsInstructionArgumentCollection arguments)
        {
            foreach (RsInstructionArgument a in arguments) Add((RsInstructionArgument)a.CloneWithoutParent());
        }
    }

    /// <summary>A RAPID instruction in a path procedure; Name is the instruction's name (its description's).</summary>
    public partial class RsInstruction
    {
        private readonly RsTask _task;

        protected RsInstruction(RsTask task, string name, RsInstructionTemplate template)
        {
            _task = task;
            Name = name;
            InstructionArguments = new RsInstructionArgumentCollection(this);
            InstructionArguments.AddCopies(template.InstructionArguments);
        }

        public RsInstructionArgumentCollection InstructionArguments { get; private set; }

        public string TypeDisplayName { get { return GetType().Name; } }

        /// <summary>The task the instruction was made for (its procedure's task once added).</summary>
        internal RsTask Task { get { return (Parent != null ? Parent.Parent as RsTask : null) ?? _task; } }

        /// <summary>A free copy with copies of the arguments and attributes.</summary>
        public RsInstruction Copy()
        {
            RsInstruction copy = (RsInstruction)CloneWithoutParent();
            copy.InstructionArguments = new RsInstructionArgumentCollection(copy);
            copy.InstructionArguments.AddCopies(InstructionArguments);
            return copy;
        }
    }

    /// <summary>
    /// A move made from a process template's instruction template for one motion type; the
    /// point, work object and tool arguments are found through the description's parameters.
    /// </summary>
    public partial class RsMoveInstruction
    {
        private double _thickness = 1;

        public RsMoveInstruction(RsTask task, string processDefinitionName, string processTemplateName, MotionType motionType, string wobjName, string toPointName, string toolName)
            : base(task, FindTemplate(task, processDefinitionName, processTemplateName, motionType).Name, FindTemplate(task, processDefinitionName, processTemplateName, motionType))
        {
            ProcessDefinitionName = processDefinitionName;
            ProcessTemplateName = processTemplateName;
            SetArgument(GetWObjArgument(), wobjName);
            SetArgument(GetToPointArgument(), toPointName);
            SetArgument(GetToolArgument(), toolName);
        }

        public RsMoveInstruction(RsTask task, string processDefinitionName, string processTemplateName, string wobjName, string cirPointName, string toPointName, string toolName)
            : this(task, processDefinitionName, processTemplateName, MotionType.Circular, wobjName, toPointName, toolName)
        {
            SetArgument(GetCirPointArgument(), cirPointName);
        }

        /// <summary>A move to a joint position, made from the first of the joint, linear, circular templates that takes one.</summary>
        public RsMoveInstruction(RsTask task, string processDefinitionName, string processTemplateName, string toJointPosName)
            : base(task, FindJointPosTemplate(task, processDefinitionName, processTemplateName).Name, FindJointPosTemplate(task, processDefinitionName, processTemplateName))
        {
            ProcessDefinitionName = processDefinitionName;
            ProcessTemplateName = processTemplateName;
            SetArgument(GetToJointPosArgument(), toJointPosName);
        }

        public string ProcessDefinitionName { get; private set; }
        public string ProcessTemplateName { get; private set; }

        /// <summary>Colour and line thickness of the path drawn for this move.</summary>
        public Color Color { get; set; }
        public double Thickness { get { return _thickness; } set { _thickness = value; } }

        /// <summary>The process template the move was made from; throws when it is gone.</summary>
        public RsProcessTemplate GetProcessTemplate()
        {
            RsProcessTemplate template = FindProcessTemplate(Task, ProcessDefinitionName, ProcessTemplateName);
            if (template == null) throw new InvalidOperationException("Process template " + ProcessDefinitionName + "." + ProcessTemplateName + " not found.");
            return template;
        }

        public RsInstructionArgument GetToPointArgument() { return FindArgument(p => p.PointType == RsPointType.ToPoint); }
        public RsInstructionArgument GetCirPointArgument() { return FindArgument(p => p.PointType == RsPointType.Circle); }
        public RsInstructionArgument GetViaPointArgument() { return FindArgument(p => p.PointType == RsPointType.Via); }
        public RsInstructionArgument GetToJointPosArgument() { return FindArgument(p => p.PointType == RsPointType.ToJointPos); }
        public RsInstructionArgument GetToolArgument() { return FindArgument(p => p.DataType == "tooldata"); }
        public RsInstructionArgument GetWObjArgument() { return FindArgument(p => p.DataType == "wobjdata"); }

        /// <summary>
        /// Brings the robot to the move's end point (joint position, or to-point with the move's
        /// tool and work object); a to-point first brings the task's other active units to its
        /// external axis values, and the jump fails when one of them is outside its limits.
        /// </summary>
        public bool JumpTo()
        {
            RsTask task = Task;
            if (task == null) return false;
            RsInstructionArgument jointPos = GetToJointPosArgument();
            if (jointPos != null)
            {
                RsJointTarget jointTarget = task.DataDeclarations[jointPos.Value] as RsJointTarget;
                return jointTarget != null && jointTarget.JumpTo();
            }
            RsInstructionArgument toPoint = GetToPointArgument();
            if (toPoint == null) return false;
            RsInstructionArgument wobj = GetWObjArgument();
            string wobjName = wobj != null && wobj.Enabled ? wobj.Value : "wobj0";
            RsTarget target = null;
            foreach (RsTarget t in task.FindTargetsByRobTarget(toPoint.Value))
                if (target == null || t.WorkObject.Name == wobjName) target = t;
            RsInstructionArgument toolArg = GetToolArgument();
            RsToolData tool = toolArg != null ? task.DataDeclarations[toolArg.Value] as RsToolData : task.ActiveTool;
            return target != null && MoveExternalAxes(task, target.RobTarget.GetExternalAxes(true)) && target.JumpTo(tool);
        }

        /// <summary>
        /// Sets each logical axis from 7 of the task's active units, other than its robot, to the
        /// value (axis 7 takes the first, 9E9 leaves the axis where it is); false, moving none,
        /// when a value is outside its unit's joint limits.
        /// </summary>
        private static bool MoveExternalAxes(RsTask task, ExternalAxisValues axes)
        {
            double[] values = axes.GetAxisValues();
            var moves = new System.Collections.Generic.Dictionary<Mechanism, double[]>();
            foreach (RsMechanicalUnit unit in RsIrc5Controller.FindMechanicalUnitsByTask(task))
            {
                if (unit.Mechanism == task.Mechanism || unit.ActivationMode != MechanicalUnitActivationMode.Active) continue;
                int[] logical = unit.GetLogicalAxis(), index = unit.GetMechanismJointIndex();
                double[] joints = moves.ContainsKey(unit.Mechanism) ? moves[unit.Mechanism] : unit.Mechanism.GetJointValues();
                for (int i = 0; i < logical.Length; i++)
                    if (logical[i] > 6 && values[logical[i] - 7] != ExternalAxisValues.NotUsed) joints[index[i]] = values[logical[i] - 7];
                if (!unit.Mechanism.WithinLimits(joints)) return false;
                moves[unit.Mechanism] = joints;
            }
            foreach (var move in moves) move.Key.SetJointValues(move.Value, true);
            return true;
        }

        internal MotionType MotionType
        {
            get
            {
                RsMoveInstructionDescription description = Task != null ? Task.InstructionDescriptions[Name] as RsMoveInstructionDescription : null;
                return description != null ? description.MotionType : MotionType.None;
            }
        }

        private RsInstructionArgument FindArgument(Predicate<RsInstructionParameter> match)
        {
            RsInstructionDescription description = Task != null ? Task.InstructionDescriptions[Name] : null;
            if (description == null) return null;
            foreach (RsInstructionParameterGroup group in description.InstructionParameterGroups)
                foreach (RsInstructionParameter p in group.InstructionParameters)
                    if (match(p) && InstructionArguments.Contains(p.Name)) return InstructionArguments[p.Name];
            return null;
        }

        private static void SetArgument(RsInstructionArgument argument, string value)
        {
            if (argument == null || string.IsNullOrEmpty(value)) return;
            argument.Value = value;
            argument.Enabled = true;
        }

        private static RsProcessTemplate FindProcessTemplate(RsTask task, string processDefinitionName, string processTemplateName)
        {
            RsProcessDefinition definition = task != null ? task.ProcessDefinitions[processDefinitionName] : null;
            return definition != null ? definition.ProcessTemplates[processTemplateName] : null;
        }

        private static RsInstructionTemplate FindTemplate(RsTask task, string processDefinitionName, string processTemplateName, MotionType motionType)
        {
            RsProcessTemplate processTemplate = FindProcessTemplate(task, processDefinitionName, processTemplateName);
            RsInstructionTemplate template = processTemplate != null ? processTemplate.GetTemplate(motionType) : null;
            if (template == null) throw new ArgumentException("No " + motionType + " instruction template in " + processDefinitionName + "." + processTemplateName + ".");
            return template;
        }

        private static RsInstructionTemplate FindJointPosTemplate(RsTask task, string processDefinitionName, string processTemplateName)
        {
            foreach (MotionType motionType in new[] { MotionType.Joint, MotionType.Linear, MotionType.Circular })
            {
                RsProcessTemplate processTemplate = FindProcessTemplate(task, processDefinitionName, processTemplateName);
                RsInstructionTemplate template = processTemplate != null ? processTemplate.GetTemplate(motionType) : null;
                RsInstructionDescription description = template != null ? task.InstructionDescriptions[template.Name] : null;
                if (description == null) continue;
                foreach (RsInstructionParameterGroup group in description.InstructionParameterGroups)
                    foreach (RsInstructionParameter p in group.InstructionParameters)
                        if (p.PointType == RsPointType.ToJointPos) return template;
            }
            throw new ArgumentException("No joint-position instruction template in " + processDefinitionName + "." + processTemplateName + ".");
        }
    }

    /// <summary>An instruction that does not move the robot, made from an action description's template.</summary>
    public partial class RsActionInstruction
    {
        public RsActionInstruction(RsTask task, string descriptionName, string templateName)
            : base(task, descriptionName, FindTemplate(task, descriptionName, templateName))
        {
        }

        private static RsInstructionTemplate FindTemplate(RsTask task, string descriptionName, string templateName)
        {
            RsActionInstructionDescription description = task.InstructionDescriptions[descriptionName] as RsActionInstructionDescription;
            RsInstructionTemplate template = description != null ? description.InstructionTemplates[templateName] : null;
            if (template == null) throw new ArgumentException("No action instruction template " + descriptionName + "." + templateName + ".");
            return template;
        }
    }
}
