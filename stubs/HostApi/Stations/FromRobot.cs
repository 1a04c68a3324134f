// Stand-in for the host's API: the station members the robot stand-in needs. The mechanical units
// of a controller (which mechanism each unit drives, its task, its logical axes, whether it is
// active) and looking them up by task or mechanism.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>A unit of a controller that drives one mechanism for one task.</summary>
    public partial class RsMechanicalUnit
    {
        private readonly int firstLogicalAxis;
        private MechanicalUnitActivationMode activationMode = MechanicalUnitActivationMode.Active;

        /// <summary>
        /// A unit driving mechanism; its joints are the controller's logical axes firstLogicalAxis
        /// onwards (1 to 6 for a robot, 7 to 12 for external axes a to f). Only a unit that is no
        /// robot may be deactivated.
        /// </summary>
        public RsMechanicalUnit(string name, Mechanism mechanism, int firstLogicalAxis)
        {
            Name = name;
            Mechanism = mechanism;
            this.firstLogicalAxis = firstLogicalAxis;
            DeactivationAllowed = mechanism.MechanismType != MechanismType.Robot;
        }

        public string Name { get; set; }

        public Mechanism Mechanism { get; private set; }

        /// <summary>The task that moves this unit; set when the unit is added to a controller.</summary>
        public RsTask Task { get; internal set; }

        public bool DeactivationAllowed { get; private set; }

        /// <summary>Deactivating a unit that may not be deactivated leaves it active.</summary>
        public MechanicalUnitActivationMode ActivationMode
        {
            get { return activationMode; }
            set
            {
                if (value == MechanicalUnitActivationMode.Active || DeactivationAllowed)
                    activationMode = value;
            }
        }

        /// <summary>The unit that carries this unit's base (a track under a robot), or null.</summary>
        public RsMechanicalUnit BaseFrameMovedBy { get; set; }

        public RsMechanicalUnit GetBaseFrameMovedBy()
        {
            return BaseFrameMovedBy;
        }

        /// <summary>The mechanism joint behind each logical axis of the unit: 0, 1, 2 ...</summary>
        public int[] GetMechanismJointIndex()
        {
            int[] index = new int[Mechanism.GetJointTypes().Length];
            for (int i = 0; i < index.Length; i++)
                index[i] = i;
            return index;
        }

        /// <summary>The controller's logical axis of each joint, in joint order.</summary>
        public int[] GetLogicalAxis()
        {
            int[] axes = GetMechanismJointIndex();
            for (int i = 0; i < axes.Length; i++)
                axes[i] += firstLogicalAxis;
            return axes;
        }
    }

    public partial class RsIrc5Controller
    {
        private readonly List<RsMechanicalUnit> mechanicalUnits = new List<RsMechanicalUnit>();

        /// <summary>
        /// Adds a unit to this controller, moved by task; the unit's mechanism gets the task too
        /// unless it already has one.
        /// </summary>
        public void AddMechanicalUnit(RsMechanicalUnit unit, RsTask task)
        {
            mechanicalUnits.Add(unit);
            task.mechanicalUnits.Add(unit);
            unit.Task = task;
            if (unit.Mechanism.Task == null)
                unit.Mechanism.Task = task;
        }

        public RsMechanicalUnit[] FindMechanicalUnitsByMechanism(Mechanism mechanism)
        {
            return mechanicalUnits.FindAll(u => u.Mechanism == mechanism).ToArray();
        }

        public static RsMechanicalUnit[] FindMechanicalUnitsByTask(RsTask task)
        {
            return task.mechanicalUnits.ToArray();
        }
    }

    public partial class RsTask
    {
        internal readonly List<RsMechanicalUnit> mechanicalUnits = new List<RsMechanicalUnit>();
    }

    // Smallest versions of station members the robot stand-in reads, owned by the station area;
    // the station area's own members replace them when the areas are merged.

    public partial class Transform
    {
        public Matrix4 Matrix { get; set; } = Matrix4.Identity;

        public Matrix4 GlobalMatrix
        {
            get { return Matrix; }
            set { Matrix = value; }
        }
    }

    public partial class RsToolData
    {
        public bool RobotHold { get; set; } = true;

        public Transform Frame { get; } = new Transform();
    }

    public partial class RsTarget
    {
        public Transform Transform { get; } = new Transform();

        public RsWorkObject WorkObject { get; set; }

        public RsRobTarget RobTarget { get; set; }
    }

    public partial class RsRobTarget
    {
        public ConfigurationData ConfigurationData { get; set; }
    }

    public partial class RsWorkObject
    {
        public Transform UserFrame { get; } = new Transform();

        public Transform ObjectFrame { get; } = new Transform();
    }
}
