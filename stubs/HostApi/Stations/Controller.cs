// Stand-in for the host's API: the station's robot controller (its system folder, tasks and
// mechanical units).

using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class RsIrc5Controller
    {
        public RsIrc5Controller(string name, string systemPath)
        {
            Name = name;
            SystemPath = systemPath;
            Tasks = new ProjectObjectCollection<RsTask>(this);
            MechanicalUnits = new ProjectObjectCollection<RsMechanicalUnit>(this);
        }

        /// <summary>The controller system's folder; the virtual controller is found by it.</summary>
        public string SystemPath { get; private set; }

        /// <summary>Set by the virtual controller when its system has started.</summary>
        public SystemState SystemState { get; set; }

        public ProjectObjectCollection<RsTask> Tasks { get; private set; }
        public ProjectObjectCollection<RsMechanicalUnit> MechanicalUnits { get; private set; }

        public static RsMechanicalUnit[] FindMechanicalUnitsByTask(RsTask task)
        {
            List<RsMechanicalUnit> found = new List<RsMechanicalUnit>();
            RsIrc5Controller controller = task.Parent as RsIrc5Controller;
            if (controller != null)
                foreach (RsMechanicalUnit unit in controller.MechanicalUnits)
                    if (unit.Task == task) found.Add(unit);
            return found.ToArray();
        }

        public RsMechanicalUnit[] FindMechanicalUnitsByMechanism(Mechanism mechanism)
        {
            List<RsMechanicalUnit> found = new List<RsMechanicalUnit>();
            foreach (RsMechanicalUnit unit in MechanicalUnits)
                if (unit.Mechanism == mechanism) found.Add(unit);
            return found.ToArray();
        }
    }

    /// <summary>
    /// A mechanism as the controller drives it: for one task, with logical axis numbers (1-6 for
    /// the robot, 7-12 for external axes).
    /// </summary>
    public partial class RsMechanicalUnit
    {
        private MechanicalUnitActivationMode _activationMode;

        public RsMechanicalUnit(string name, Mechanism mechanism, RsTask task, int[] logicalAxes, int[] mechanismJointIndex)
        {
            Name = name;
            Mechanism = mechanism;
            Task = task;
            LogicalAxes = logicalAxes;
            MechanismJointIndex = mechanismJointIndex;
        }

        public Mechanism Mechanism { get; private set; }
        public RsTask Task { get; private set; }
        private int[] LogicalAxes { get; set; }
        private int[] MechanismJointIndex { get; set; }

        /// <summary>Only external units (logical axes from 7) can be deactivated.</summary>
        public bool DeactivationAllowed { get { return LogicalAxes.Length > 0 && LogicalAxes[0] > 6; } }

        public MechanicalUnitActivationMode ActivationMode
        {
            get { return _activationMode; }
            set { SetValue(_activationMode, value, v => _activationMode = v, ProjectObjectChangeType.CreateChange); }
        }

        /// <summary>The unit (a track) that carries this unit's base frame; null when fixed.</summary>
        public RsMechanicalUnit BaseFrameMovedBy { get; set; }

        public RsMechanicalUnit GetBaseFrameMovedBy() { return BaseFrameMovedBy; }

        /// <summary>Logical axis number of each of the unit's axes.</summary>
        public int[] GetLogicalAxis() { return (int[])LogicalAxes.Clone(); }

        /// <summary>Index in the mechanism's joint values of each of the unit's axes.</summary>
        public int[] GetMechanismJointIndex() { return (int[])MechanismJointIndex.Clone(); }
    }
}
