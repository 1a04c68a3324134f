// Stand-in for the host's API: the robot task (RAPID program of one controller task) with its
// data, targets, procedures, instruction descriptions and process definitions.

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class RsTask
    {
        public RsTask(string name)
        {
            Name = name;
            InstructionDescriptions = new ProjectObjectCollection<RsInstructionDescription>(this);
            ProcessDefinitions = new ProjectObjectCollection<RsProcessDefinition>(this);
            using (System.IO.StringReader text = new System.IO.StringReader(DefaultDefinitions))
                ImportProcessDefinitions(System.Xml.XmlReader.Create(text));
        }

        public ProjectObjectCollection<RsInstructionDescription> InstructionDescriptions { get; private set; }
        public ProjectObjectCollection<RsProcessDefinition> ProcessDefinitions { get; private set; }
    }
}
