// Stand-in for the host's API: instruction descriptions (move and action), their parameter
// groups and parameters, and instruction templates with their default arguments.

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// What a RAPID instruction takes: parameter groups in argument order (the parameters of one
    /// group are alternatives of each other).
    /// </summary>
    public partial class RsInstructionDescription
    {
        private string _informationText = string.Empty;

        protected RsInstructionDescription(string name)
        {
            Name = name;
            InstructionParameterGroups = new ProjectObjectCollection<RsInstructionParameterGroup>(this);
        }

        public string InformationText
        {
            get { return _informationText; }
            set { SetValue(_informationText, value ?? string.Empty, v => _informationText = v, ProjectObjectChangeType.CreateChange); }
        }

        public ProjectObjectCollection<RsInstructionParameterGroup> InstructionParameterGroups { get; private set; }

        /// <summary>The parameter of that name in any group, or null.</summary>
        public RsInstructionParameter FindInstructionParameter(string name)
        {
            foreach (RsInstructionParameterGroup group in InstructionParameterGroups)
            {
                RsInstructionParameter p = group.InstructionParameters[name];
                if (p != null) return p;
            }
            return null;
        }
    }

    public partial class RsMoveInstructionDescription
    {
        public RsMoveInstructionDescription(string name, MotionType motionType) : base(name) { MotionType = motionType; }

        public MotionType MotionType { get; private set; }
    }

    /// <summary>An instruction that does not move the robot; its templates hold default arguments.</summary>
    public partial class RsActionInstructionDescription
    {
        public RsActionInstructionDescription(string name) : base(name)
        {
            InstructionTemplates = new ProjectObjectCollection<RsInstructionTemplate>(this);
        }

        public ProjectObjectCollection<RsInstructionTemplate> InstructionTemplates { get; private set; }
    }

    public partial class RsInstructionParameterGroup
    {
        public RsInstructionParameterGroup()
        {
            InstructionParameters = new ProjectObjectCollection<RsInstructionParameter>(this);
        }

        public ProjectObjectCollection<RsInstructionParameter> InstructionParameters { get; private set; }
    }

    public partial class RsInstructionParameter
    {
        public RsInstructionParameter(string name, string dataType)
        {
            Name = name;
            DataType = dataType;
            AccessMode = ParameterAccessMode.ReadOnly;
        }

        /// <summary>RAPID data type name, for example robtarget or num.</summary>
        public string DataType { get; set; }
        public bool Optional { get; set; }
        public ParameterAccessMode AccessMode { get; set; }
        /// <summary>True when the argument names a data declaration that is synchronized with the instruction.</summary>
        public bool SyncReferencedData { get; set; }
        public int Dimensions { get; set; }
        /// <summary>Which point of the motion a robtarget or jointtarget parameter is.</summary>
        public RsPointType PointType { get; set; }
    }

    /// <summary>
    /// Named set of argument values for one instruction. Inside a process template its name is
    /// the instruction's name and it serves one motion type.
    /// </summary>
    public partial class RsInstructionTemplate
    {
        public RsInstructionTemplate()
        {
            InstructionArguments = new RsInstructionArgumentCollection(this);
        }

        public RsInstructionArgumentCollection InstructionArguments { get; private set; }

        /// <summary>The motion this template serves inside a process template.</summary>
        internal MotionType MotionType { get; set; }
    }
}
