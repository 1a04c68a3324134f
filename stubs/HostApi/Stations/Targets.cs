// Stand-in for the host's API: targets (a robtarget shown in a work object, with its own
// reference frame) and jumping the robot to them.

using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class RsTarget
    {
        public RsTarget(RsWorkObject workObject, RsRobTarget robTarget)
        {
            WorkObject = workObject;
            RobTarget = robTarget;
            Name = robTarget.Name;
            ReferenceFrame = new Transform(this, () => WorkObject.ObjectFrame.GlobalMatrix);
            Transform = new TargetTransform(this);
            Visible = true;
        }

        public RsWorkObject WorkObject { get; private set; }
        public RsRobTarget RobTarget { get; private set; }

        /// <summary>The target's local frame (relative to the work object's object frame).</summary>
        public Transform ReferenceFrame { get; private set; }

        /// <summary>The target frame: Matrix is its pose in the work object (the robtarget's frame).</summary>
        public Transform Transform { get; private set; }

        public bool Visible { get; set; }
        public bool ShowName { get; set; }
        public bool ShowReferenceFrame { get; set; }

        /// <summary>
        /// Asks the task's robot to bring the tool (held by the robot) to the target, keeping the
        /// robtarget's configuration when it has a valid one.
        /// </summary>
        public bool JumpTo(RsToolData tool)
        {
            RsTask task = (Parent ?? RobTarget.Parent) as RsTask;
            if (task == null || task.Mechanism == null || tool == null || !tool.RobotHold) return false;
            ConfigurationStatus status = RobTarget.ConfigurationStatus;
            bool match = status == ConfigurationStatus.Valid || status == ConfigurationStatus.Calculated || status == ConfigurationStatus.Used;
            return task.Mechanism.JumpToPose(Transform.GlobalMatrix, tool.Frame.Matrix, RobTarget.ConfigurationData, match);
        }

        private class TargetTransform : Transform
        {
            private readonly RsTarget _target;

            public TargetTransform(RsTarget target) : base(null, () => target.WorkObject.ObjectFrame.GlobalMatrix) { _target = target; }

            public override Matrix4 Matrix
            {
                get { return _target.RobTarget.Frame.Matrix; }
                set
                {
                    _target.RobTarget.Frame.Matrix = value;
                    ProjectObject.RaiseChanged(_target, ProjectObjectChangeType.Moved);
                }
            }
        }
    }
}
