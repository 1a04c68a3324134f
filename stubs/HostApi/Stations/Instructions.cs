// Stand-in for the host's API: instructions in path procedures (move and action instructions)
// and their arguments.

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
}
