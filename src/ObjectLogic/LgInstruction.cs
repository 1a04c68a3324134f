/*
 * Wraps one RsInstruction to read and write its arguments by name or index. Name lookup through
 * GetInstructionArgument ignores case, while ModifyArgumentByParameterName matches case exactly.
 * The modify methods apply an argument data record by its kind: switches only toggle Enabled,
 * optional arguments get both Enabled and Value, and required ones get only Value. Their errors
 * are logged as warnings, not thrown.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
	public class LgInstruction
  {
		public RsInstruction Instruction;

    public LgInstruction(RsInstruction Instruction)
    {
      this.Instruction = Instruction;
    }

    public string GetArgumentValueByArgName(string ArgumentName)
    {
      RsInstructionArgument arg = GetInstructionArgument(Instruction, ArgumentName);
      if (arg != null)
      {
        return arg.Value;
      }
      else
      {
        // A missing argument reads as an empty string, the same as an argument with an empty
        // value.
        return string.Empty;
      }
    }

    public void ModifyArgument(ppSupport.PpInstructionArgumentData InstArgData)
    {
      try
      {
        // Indexes into the instruction's own argument list; an out-of-range index is caught below
        // and only logged.
        RsInstructionArgument myArg = this.Instruction.InstructionArguments[InstArgData.ArgumentIndex];
        if (myArg != null)
        {
          if (InstArgData.DataType.ToLower() == "switch")
          {
            myArg.Enabled = InstArgData.Enabled;
          }
          else
          {
            if (InstArgData.Optional)
            {
              myArg.Enabled = InstArgData.Enabled;
              myArg.Value = InstArgData.Value;
            }
            else
            {
              myArg.Value = InstArgData.Value;
            }
          }
        }
      }
      catch (Exception ex)
      {
        MainClass.OutputLog(LogMessageSeverity.Warning, "Modify argument: ", ex.Message);
      }
    }

    public void ModifyArgumentByParameterName(ppSupport.PpInstructionArgumentData InstArgData)
    {
      try
      {
        RsInstructionArgument myArg = null;
        for (int i = 0; i < this.Instruction.InstructionArguments.Count; i++)
        {
          // Uses an exact, case-sensitive name comparison. The first match is used, and no match
          // leaves the instruction unchanged.
          if (Instruction.InstructionArguments[i].Name == InstArgData.ParameterName)
          {
            myArg = Instruction.InstructionArguments[i];
            break;
          }
        }
        if (myArg != null)
        {
          if (InstArgData.DataType.ToLower() == "switch")
          {
            myArg.Enabled = InstArgData.Enabled;
          }
          else
          {
            if (InstArgData.Optional)
            {
              myArg.Enabled = InstArgData.Enabled;
              myArg.Value = InstArgData.Value;
            }
            else
            {
              myArg.Value = InstArgData.Value;
            }
          }
        }
      }
      catch (Exception ex)
      {
        MainClass.OutputLog(LogMessageSeverity.Warning, "Modify argument: ", ex.Message);
      }
    }

    public void SetArgumentValueByArgName(RsTask Task, string ArgumentName, string Value)
    {
      RsInstructionArgument arg = GetInstructionArgument(Instruction, ArgumentName);
      if (arg != null)
      {
        // For optional parameters the value decides Enabled: a non-empty value turns the argument
        // on, and an empty one turns it off.
        if (IsOptional(Task, arg.Name))
        {
          if (Value != string.Empty)
          {
            arg.Enabled = true;
          }
          else
          {
            arg.Enabled = false;
          }
        }
        // The value is written in both cases, including for required parameters.
        arg.Value = Value;
      }
    }

    private bool IsOptional(RsTask Task, string ParamterName)
    {
      // Looks up the description by the instruction's name in the given task, so the task must be
      // one that defines this instruction.
      RsInstructionDescription instrDescription = Task.InstructionDescriptions[Instruction.Name];
      RsInstructionParameter parameter = instrDescription.FindInstructionParameter(ParamterName);
      return parameter.Optional;
    }
    private static RsInstructionArgument GetInstructionArgument(RsInstruction Instruction, string ArgumentName)
    {
      for (int i = 0; i < Instruction.InstructionArguments.Count; i++)
      {
        // The match is case-insensitive: "Speed" matches an argument named "speed".
        if (Instruction.InstructionArguments[i].Name.ToLower() == ArgumentName.ToLower())
        {
          return Instruction.InstructionArguments[i];
        }
      }
      return null;
    }
  }
}
