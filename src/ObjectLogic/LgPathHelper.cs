/*
 * Copies argument values from one move instruction to another and picks an unused name for a copy
 * of a path procedure. CopyInstructionArg looks up each source argument's declared data type in
 * the task's instruction description. It skips target, tool and work object types and copies
 * Enabled and Value onto the same-named argument of the target instruction. The private helpers
 * return null or an empty string, rather than failing, when an argument or parameter cannot be
 * found.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    class LgPathHelper
    {
        //================================================================================
        public static void CopyInstructionArg(RsTask Task,
            RsMoveInstruction FromInst, RsMoveInstruction ToInst)
        {
            // Each argument's data type is resolved through its own instruction's description.
            // Without a source description nothing is copied.
            RsInstructionDescription FromInstrDesc = Task.InstructionDescriptions[FromInst.Name];
            if (FromInstrDesc == null)
                return;

            string DataType;
            RsInstructionArgument ToInstArg;
            string ToDataType;

            foreach (RsInstructionArgument FromInstArg in FromInst.InstructionArguments)
            {
                DataType = GetDataDeclarationDataType(FromInstrDesc, FromInstArg);
                // RAPID tooldata, wobjdata, jointtarget and robtarget arguments are never copied,
                // so the target keeps its own values for them. An empty type passes this check but
                // is stopped by the non-empty test below.
                if (CopyValueOfThisType(DataType))
                {
                    ToInstArg = GetMoveInstructionArgument(ToInst, FromInstArg.Name);
                    if (ToInstArg != null)
                    {
                        ToDataType = GetDataDeclarationDataType(
                            Task.InstructionDescriptions[ToInst.Name], ToInstArg);
                        // Enabled is copied with Value, so an optional argument that is switched
                        // off on the source is also switched off on the target.
                        if (DataType != string.Empty && DataType == ToDataType)
                        {
                            ToInstArg.Enabled = FromInstArg.Enabled;
                            ToInstArg.Value = FromInstArg.Value;
                        }
                    }
                }
            }
        }

        //================================================================================
        public static string GetNewPathNameNextPath(RsPathProcedure Path)
        {
            string NewPathName = string.Empty;

            // The procedure's parent must be a task, or this cast throws.
            LgTask Task = new LgTask((RsTask)Path.Parent);

            // Find a path name that is not in use.
            int index = 0;
            do
            {
                // Candidates are Name_1, Name_2 and so on, so a path called Main is first tried as
                // Main_1. The loop gives up after Main_20000 and returns that candidate whether or
                // not it is free.
                index++;

                // The assigned name needs to fit the maximum RAPID name length.
                NewPathName = ppSupport.PpHelper.TrimStringLengthKeepEnd(Path.Name + "_" + 
                    index.ToString(), Task.MaxRapidNameLength, true);
            } while (!Task.IsValidRapidNameNotInUse(NewPathName) && index < 20000);

            return NewPathName;
        }

        //================================================================================
        private static RsInstructionArgument GetMoveInstructionArgument(
            RsMoveInstruction MoveInstruction, string ArgumentName)
        {
            // Any exception from the argument lookup is turned into null, so the caller only needs
            // a null test.
            try
            {
                return MoveInstruction.InstructionArguments[ArgumentName];
            }
            catch
            {
                return null;
            }
        }

        //================================================================================
        private static bool CopyValueOfThisType(string DataType)
        {
            switch (DataType)
            {
                case "tooldata":
                case "wobjdata":
                case "jointtarget":
                case "robtarget":
                    return false;
            }
            return true;
        }

        //================================================================================
        private static string GetDataDeclarationDataType(RsInstructionDescription instrDesc,
            RsInstructionArgument arg)
        {
            if (arg == null)
                return string.Empty;
            if (instrDesc == null)
                return string.Empty;

            // Returns the declared type of the first parameter, in any group, whose name equals
            // the argument's name. An empty string means there was no match or a null input.
            foreach (RsInstructionParameterGroup paramGroup in instrDesc.InstructionParameterGroups)
            {
                foreach (RsInstructionParameter param in paramGroup.InstructionParameters)
                {
                    if (param.Name == arg.Name)
                    {
                        string sParamType = param.DataType;
                        return sParamType;
                    }
                }
            }
            return string.Empty;
        }

    }
}
