/*
 * Reads a search type marker from the information text of a move instruction description.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    /// <summary>
    /// From an ie this file lets us get some aspects of the instructiondescriptions/instructions
    /// that are about proces pac specific.
    /// </summary>
    internal class LgPpMoveInstructionDescription
    {
        public RsMoveInstructionDescription MoveInstructionDescription;

        //================================================================================
        public LgPpMoveInstructionDescription(RsMoveInstructionDescription MoveInstructionDescription)
        {
            this.MoveInstructionDescription = MoveInstructionDescription;
        }

        //================================================================================
        public int SearchType
        {
            // Text containing SearchType=1 gives 0, SearchType=2 gives 1, and neither gives -1.
            // The checks run in that order, so text holding both markers gives 0, and so does text
            // containing SearchType=12.
            get
            {
                // When the user has created a workpiece, if pp instructions are used, then
                // we need to know if the instruction is something that ProcessPac can alter in
                // anyway.
                if (this.MoveInstructionDescription.InformationText.Contains("SearchType=1"))
                    return 0;

                else if (this.MoveInstructionDescription.InformationText.Contains("SearchType=2"))
                    return 1;

                else
                    return -1;
            }
        }
    }
}
