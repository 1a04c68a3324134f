/*
 * Wraps an instruction template and answers questions about it through the move instruction
 * description of the same name in the owning task. If that description can't be reached, or the
 * instruction is not a move instruction, the checks return false.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
	public class LgInstructionTemplate
  {
		public RsInstructionTemplate InstructionTemplate;
  
    public LgInstructionTemplate(RsInstructionTemplate InstructionTemplate)
    {
      this.InstructionTemplate = InstructionTemplate;
    }

    public bool WireArgumentOn
    {
      get
      {
        RsMoveInstructionDescription moveInstrDescr = GetMoveInstructionDescription();
        if (moveInstrDescr == null)
        {
          return false;
        }

        // Wire counts as on only when the move description defines a Wire parameter and the
        // template holds an enabled Wire argument.
        RsInstructionParameter wireParam = moveInstrDescr.FindInstructionParameter("Wire");
        if (wireParam == null)
        {
          return false;
        }

        RsInstructionArgument wireArgument = GetInstructionArgument("Wire");
        if (wireArgument == null)
        {
          return false;
        }
        return wireArgument.Enabled;
      }
    }

    public bool HasArgument(string ArgumentName)
    {
      RsMoveInstructionDescription myInstructionDescription = GetMoveInstructionDescription();
      if (myInstructionDescription == null)
      {
        return false;
      }
      // Checks the description's parameters, not the template's arguments, so a known parameter
      // still gives true when the template lacks that argument.
      RsInstructionParameter myInstructionParameter = myInstructionDescription.FindInstructionParameter(ArgumentName);
      if (myInstructionParameter != null)
      {
        return true;
      }
      return false;
    }

    //--------------------------------------- private methods ------------------------------------
    //
    private RsInstructionArgument GetInstructionArgument(string ArgumentName)
    {
      // The Contains check returns null for a missing name instead of using the indexer.
      if (InstructionTemplate.InstructionArguments.Contains(ArgumentName))
      {
        return InstructionTemplate.InstructionArguments[ArgumentName];
      }
      else
      {
        return null;
      }
    }

    private RsMoveInstructionDescription GetMoveInstructionDescription()
    {
      try
      {
        // The task is taken as the third parent up from the template; a failed cast or lookup
        // falls into the catch and yields null.
        RsTask myTask = (RsTask)this.InstructionTemplate.Parent.Parent.Parent;
        RsInstructionDescription myInstruction = myTask.InstructionDescriptions[(InstructionTemplate).Name];

        if (myInstruction is RsMoveInstructionDescription)
          return (RsMoveInstructionDescription)myInstruction;

        return null;

      }
      catch
      {
        return null;
      }
    }
  }
}
