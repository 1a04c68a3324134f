/*
 * Wraps a process definition so it can be marked private through a stored attribute and so the
 * search type of its joint-motion instruction can be found.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    /// <summary>
    /// From an ie this file lets us get some aspects of the instructiondescriptions/instructions
    /// that are about proces pac specific.
    /// </summary>
    internal class LgPpProcessDefinition
    {
        public RsProcessDefinition ProcessDefinition;

        //================================================================================
        public LgPpProcessDefinition(RsProcessDefinition ProcessDefinition)
        {
            this.ProcessDefinition = ProcessDefinition;
        }

        //================================================================================
        public void SetToPrivate()
        {
            ObjAttributes.WriteInt(ProcessDefinition, "Private", 1);
        }

        //================================================================================
        public int SearchInstructionType
        {
            // Follows a chain: the first process template, its joint-motion instruction template,
            // the move instruction description of that name in the parent task, then its
            // SearchType. Any missing link returns -1. The parent must be a task, because the cast
            // runs before any check.
            get
            {
                LgTask task = new LgTask((RsTask)ProcessDefinition.Parent);
                
                if (ProcessDefinition.ProcessTemplates.Count == 0)
                    return -1;
                
                // Only the first template is consulted, even when the definition has several.
                RsProcessTemplate procTemp = (RsProcessTemplate)ProcessDefinition.ProcessTemplates[0];
                RsInstructionTemplate instrTemp = procTemp.GetTemplate(MotionType.Joint);
                if (instrTemp == null)
                    return -1;

                RsMoveInstructionDescription instrDesc = task.GetMoveInstructionDescription(instrTemp.Name);
                if (instrDesc == null)
                    return -1;
                
                LgPpMoveInstructionDescription lgPpMoveInstructionDescription = 
                    new LgPpMoveInstructionDescription(instrDesc);

                return lgPpMoveInstructionDescription.SearchType;
            }
        }
    }
}
