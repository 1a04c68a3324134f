/*
 * Builds the argument text shown after an instruction name in a path list, from the instruction's
 * arguments and the parameter descriptions held by its task. GetFormattedArgumentList walks up
 * from the instruction to its path procedure and then to the task, and looks up the instruction's
 * description there. For each argument, it finds the data type and whether the argument is
 * optional by matching the argument name against the description's parameters. An empty string
 * comes back if any link in that chain is missing.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
    internal class ArgumentListFormatter
    {

        /// <summary>
        /// ShowDataType filters arguments by data type. With null, all arguments are shown;
        /// otherwise only arguments whose declared type is in the array are kept.
        /// </summary>
        public static string GetFormattedArgumentList(RsInstruction instruction, string[] ShowDataType)
        {
            if (instruction == null)
                return string.Empty;

            RsPathProcedure pathProcedure = instruction.Parent as RsPathProcedure;
            if (pathProcedure == null)
                return string.Empty;

            RsTask task = pathProcedure.Parent as RsTask;
            if (task == null)
                return string.Empty;


            // Every piece appended below starts with a space, so a non-empty result always begins
            // with one. For example, required values p10 and v500, an optional T set to 5 and an
            // enabled switch Conc give " p10 v500 T:=5 \Conc".
            string formattedString = string.Empty;
            
            // Convert the string[] ShowDataType to a ArrayList.
            ArrayList ShowDataTypeList = new ArrayList();
            if (ShowDataType != null)
                ShowDataTypeList.AddRange(ShowDataType);
 
            RsInstructionDescription instrDesc = null;

            instrDesc = task.InstructionDescriptions[instruction.Name];

            if (instrDesc == null)
                return string.Empty;

            foreach (RsInstructionArgument arg in instruction.InstructionArguments)
            {
                string DataType = GetDataDeclarationDataType(task, instrDesc, arg);

                if ((ShowDataType != null) && (!ShowDataTypeList.Contains(DataType)))
                    // Hide argument.
                    continue;

                switch (DataType)
                {
                    // Switch arguments show only their name, and only when enabled; their value is
                    // not used.
                    case "switch":
                        if (SwitchIsPresent(arg))
                        {
                            formattedString += GetFormattedSwitchArgument(arg);
                        }
                        break;
                    default:
                        bool IsArgOptional = IsArgumentOptional(task, instrDesc, arg);

                        if (IsArgOptional)  // Indicates optional: name := param
                        {
                            // Optional and required arguments alike are skipped when disabled or
                            // when their value is empty.
                            if ((arg.Value != "") && arg.Enabled) // empty argumunt not shown
                            {
                                formattedString += GetFormattedOptionalArgument(arg);
                            }
                        }
                        else
                        {
                            if ((arg.Value != "") && arg.Enabled) // empty argumunt not shown
                            {
                                formattedString += " " + arg.Value;
                            }
                        }
                        break;
                }
            }

            return formattedString;
        }


        static bool SwitchIsPresent(RsInstructionArgument arg)
        {
            if (arg == null)
                return false;

            return arg.Enabled;
        }


        /// <summary>
        /// Optional arguments are written in name:=value form; for example, name T with value 5
        /// gives " T:=5".
        /// </summary>
        static string GetFormattedOptionalArgument(RsInstructionArgument arg)
        {
            if (arg == null)
                return string.Empty;

            return " " + arg.Name + ":=" + arg.Value;
        }



        /// <summary>
        /// A switch is written as a space, a backslash and its name, for example " \Conc".
        /// </summary>
        static string GetFormattedSwitchArgument(RsInstructionArgument arg)
        {
            if (arg == null)
                return string.Empty;

            return " " + '\\' + arg.Name;
        }


        /// <summary>
        /// Searches every parameter group for the first parameter with the argument's name. An
        /// argument with no match counts as required.
        /// </summary>
        static bool IsArgumentOptional(RsTask task, RsInstructionDescription instrDesc, RsInstructionArgument arg)
        {
            if (task == null || arg == null)
                return false;

            if (instrDesc == null)
                return false;

            foreach (RsInstructionParameterGroup ParGrp in instrDesc.InstructionParameterGroups)
            {
                foreach (RsInstructionParameter Par in ParGrp.InstructionParameters)
                {
                    if (Par.Name == arg.Name)
                    {
                        return Par.Optional;
                    }
                }
            }

            return false;
        }


        /*
         * This function returns the data type of a given instruction variable.
         * The function handles differences between simple types (num, string) and 
         * extenden types (speeddata, tool).
         * Example:
         * The variable "ToPoint" of type "robtarget" returns robtarget
         * The variable "MaxTime" of type "num" also returns num.
         * But the variable "Speed" of type "speeddata" occurs as "v500" which is a
         * value of type "speeddata". The function returns "speeddata" in this case.
         */
        static string GetDataDeclarationDataType(RsTask task, RsInstructionDescription instrDesc, RsInstructionArgument arg)
        {
            if (task == null || arg == null)
                return string.Empty;

            if (instrDesc == null)
                return string.Empty;

            // Uses the same name search as IsArgumentOptional; when no parameter matches, the type
            // is an empty string.
            foreach (RsInstructionParameterGroup ParGrp in instrDesc.InstructionParameterGroups)
            {
                foreach (RsInstructionParameter Par in ParGrp.InstructionParameters)
                {
                    if (Par.Name == arg.Name)
                    {
                        return Par.DataType;
                    }
                }
            }

            return string.Empty;
        }
    }

}
