// Stand-in for the host's API: path procedures (a task's RAPID procedures made of instructions).

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class RsPathProcedure
    {
        private string _moduleName = string.Empty;

        public RsPathProcedure(string name)
        {
            Name = name;
            Instructions = new ProjectObjectCollection<RsInstruction>(this);
            Visible = true;
        }

        /// <summary>The instructions in program order.</summary>
        public ProjectObjectCollection<RsInstruction> Instructions { get; private set; }

        public string ModuleName
        {
            get { return _moduleName; }
            set { SetValue(_moduleName, value ?? string.Empty, v => _moduleName = v, ProjectObjectChangeType.TextChange); }
        }

        /// <summary>Whether synchronizing writes this procedure to the controller.</summary>
        public bool Synchronize { get; set; }

        public bool Visible { get; set; }
        public bool ShowName { get; set; }
    }

    public partial class RsPathProcedureCollection
    {
        internal RsPathProcedureCollection(ProjectObject owner) : base(owner) { }

        public bool TryGetPathProcedure(string name, out RsPathProcedure pathProcedure)
        {
            pathProcedure = this[name];
            return pathProcedure != null;
        }
    }
}
