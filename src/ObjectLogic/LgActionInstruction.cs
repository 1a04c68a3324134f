/*
 * Wraps a robot action instruction with helpers that read and set its arguments by name, classify
 * it by instruction name and check it against its instruction description. The task is taken from
 * the instruction's grandparent once, at construction, and is used for every description lookup.
 * GetPpInstructionArgumentDatas pairs each argument with its parameter description, and when it
 * cannot it leaves a three-line reason in ErrorMessage. UpdateSyncReferences uses those pairs to
 * move referenced data declarations into the right module.
 */
using System;
using System.Reflection;

using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    /// <summary>
    /// LgActionInstruction
    /// </summary>
    public class LgActionInstruction
    {
        /// <summary>
        /// This field is public and writable; the task held in _Task is not refreshed if it is
        /// replaced.
        /// </summary>
        public RsActionInstruction ActionInstruction;
        RsTask _Task;
        /// <summary>
        /// Three lines of status text that GetPpInstructionArgumentDatas rewrites on each call.
        /// After a null result, they describe why.
        /// </summary>
        public string[] ErrorMessage = new string[3] { string.Empty, string.Empty, string.Empty };

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ActionInstruction"></param>
        public LgActionInstruction(RsActionInstruction ActionInstruction)
        {
            this.ActionInstruction = ActionInstruction;
            // Requires the instruction to sit two levels below a task. Otherwise the cast yields
            // null and later description lookups fail.
            _Task = this.ActionInstruction.Parent.Parent as RsTask;
        }

        /// <summary>
        /// FindActionInstructionDescriptions
        /// </summary>
        /// <param name="InstructionName"></param>
        /// <returns></returns>
        RsActionInstructionDescription FindActionInstructionDescriptions(string InstructionName)
        {
            if (_Task.InstructionDescriptions.Contains(InstructionName))
            {
                if (_Task.InstructionDescriptions[InstructionName] is RsActionInstructionDescription)
                    return _Task.InstructionDescriptions[InstructionName] as RsActionInstructionDescription;
                return null;
            }
            else
                return null;

        }

        /// <summary>
        /// SetSeamName
        /// </summary>
        /// <param name="SeamName"></param>
        public void SetSeamName(String SeamName)
        {
            // An empty name leaves the argument unchanged. A non-empty name is passed through
            // PpHelper.RapidStringValue before it is stored.
            if (SeamName.Length > 0)
                SetArgumentValueByArgName("SeamName", PpHelper.RapidStringValue(SeamName));
        }
        /// <summary>
        /// GetArgumentValueByArgName
        /// </summary>
        /// <param name="ArgumentName"></param>
        /// <returns></returns>
        public String GetArgumentValueByArgName(String ArgumentName)
        {
            // An absent argument and an argument with an empty value both return an empty string,
            // so callers cannot tell them apart.
            RsInstructionArgument argument = GetInstructionArgumentByArgName(ArgumentName);
            if (argument != null)
                return argument.Value;
            else
                return string.Empty;
        }
        /// <summary>
        /// SetArgumentValueByArgName
        /// </summary>
        /// <param name="ArgumentName"></param>
        /// <param name="ArgumentValue"></param>
        public void SetArgumentValueByArgName(String ArgumentName, String ArgumentValue)
        {
            RsInstructionArgument argument = GetInstructionArgumentByArgName(ArgumentName);
            if (argument != null)
            {
                // Enables a disabled optional argument first, so the value set next takes effect
                // in the instruction. An unknown name does nothing.
                if (argument.Enabled == false)
                    argument.Enabled = true;
                argument.Value = ArgumentValue;
            }
        }

        /// <summary>
        /// GetInstructionArgumentByArgName
        /// </summary>
        /// <param name="ArgumentName"></param>
        /// <returns></returns>
        public RsInstructionArgument GetInstructionArgumentByArgName(String ArgumentName)
        {
            // A linear scan that compares lower-cased names, so "SEAMNAME" finds "SeamName". The
            // first match wins.
            for (int index = 0; index < this.ActionInstruction.InstructionArguments.Count; index++)
            {
                if (this.ActionInstruction.InstructionArguments[index].Name.ToLower() == ArgumentName.ToLower())
                    return this.ActionInstruction.InstructionArguments[index];
            }
            return null;
        }

        /// <summary>
        /// UpdateSyncReferences
        /// </summary>
        /// <param name="ProgramModuleName"></param>
        public void UpdateSyncReferences(string ProgramModuleName)
        {
            // Any exception is logged as an error with the task name and then swallowed, so
            // callers never see it.
            try
            {
                LgTask lgtask = new LgTask(this.ActionInstruction.Parent.Parent as RsTask);
                string VcProcDataModuleName = lgtask.VcProcDataModuleName;
                // Null when the arguments and descriptions don't line up; in that case nothing is
                // moved.
                PpInstructionArgumentData[] ppDatas = this.GetPpInstructionArgumentDatas();

                if (ppDatas != null)
                {
                    //Set data type to syncronize
                    foreach (PpInstructionArgumentData data in ppDatas)
                    {
                        // Only normal-point arguments whose parameter asks for synchronised data
                        // are handled, and the argument value is used as the data name.
                        if (data.SyncReferencedData && data.PointType == RsPointType.Normal)
                        {
                            RsGenericDataDeclaration dataDeclaration = lgtask.FindGenericDataByTypeAndName(data.DataType, data.Value);
                            if (dataDeclaration != null)
                            {
                                LgGenericDataDeclaration lgDataDeclaration = new LgGenericDataDeclaration(dataDeclaration);
                                // Data owned by the program manager stays where it is. Other data
                                // goes to the given program module if it syncs there, and to the
                                // task's VcProcData module otherwise.
                                if (lgDataDeclaration.IsProgramManagerData == false)
                                {
                                    if (lgDataDeclaration.SyncToProgramModule)
                                        lgDataDeclaration.GenericDataDeclaration.ModuleName = ProgramModuleName;
                                    else
                                        lgDataDeclaration.GenericDataDeclaration.ModuleName = VcProcDataModuleName;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LgTask lgtask = new LgTask(this.ActionInstruction.Parent.Parent as RsTask);
                if (lgtask != null)
                    MainClass.OutputLog(LogMessageSeverity.Error, lgtask.Task.Name + ":", "Action instruction update sync references failed." + ex.Message);
                else
                    MainClass.OutputLog(LogMessageSeverity.Error, "Action instruction update sync references failed.", ex.Message);
            }

        }

        /// <summary>
        /// GetPpInstructionArgumentDatas
        /// </summary>
        /// <returns></returns>
        public PpInstructionArgumentData[] GetPpInstructionArgumentDatas()
        {
            // Messages are prepared before each exit, so a null return leaves the matching reason:
            // a missing description here, then a count or name mismatch below.
            ErrorMessage[0] = "Selected action instruction";
            ErrorMessage[1] = "Missing ActionInstructionDescription: " + this.ActionInstruction.Name;
            ErrorMessage[2] = string.Empty;

            RsActionInstructionDescription ActionInstructionDescription = null;
            if (_Task.InstructionDescriptions.Contains(this.ActionInstruction.Name))
            {
                if (_Task.InstructionDescriptions[this.ActionInstruction.Name] is RsActionInstructionDescription)
                    ActionInstructionDescription = _Task.InstructionDescriptions[this.ActionInstruction.Name] as RsActionInstructionDescription;
                else
                    return null;
            }
            else
                return null;

            ErrorMessage[1] = "and instruction: " + ActionInstructionDescription.Name;
            ErrorMessage[2] = "does not have the same number of arguments";

            // One entry for each argument of the instruction, filled in the order of the
            // description's groups and parameters.
            PpInstructionArgumentData[] ppDatas = new PpInstructionArgumentData[this.ActionInstruction.InstructionArguments.Count];
            int Index = 0;
            for (int y1 = 0; y1 < ActionInstructionDescription.InstructionParameterGroups.Count; y1++)
            {
                RsInstructionParameterGroup parameterGroup = ActionInstructionDescription.InstructionParameterGroups[y1];
                for (int x1 = 0; x1 < parameterGroup.InstructionParameters.Count; x1++)
                {
                    RsInstructionParameter parameter = parameterGroup.InstructionParameters[x1];
                    // If there are more parameters than arguments, the method returns null.
                    if (Index < ppDatas.Length)
                    {
                        // Names must match exactly and in order. For example, parameters A, B, C
                        // against arguments A, C fail at index 1 with a mismatch message naming C
                        // and B.
                        if (parameter.Name == this.ActionInstruction.InstructionArguments[Index].Name)
                        {
                            // Each entry records the parameter's group size and its position
                            // within the group, plus the argument's enabled state and value. The
                            // type code passed is WaitSyncTaskInstruction for every instruction.
                            ppDatas[Index] = new PpInstructionArgumentData((int)PpInstructionType.WaitSyncTaskInstruction, true, Index, parameter.Name,
                                parameter.DataType, parameter.Optional, parameter.SyncReferencedData, parameter.AccessMode, parameter.Dimensions,
                                parameterGroup.InstructionParameters.Count, x1, this.ActionInstruction.InstructionArguments[Index].Enabled,
                                this.ActionInstruction.InstructionArguments[Index].Value, parameter.PointType);
                            Index++;
                        }
                        else
                        {
                            ErrorMessage[1] = "and instruction: " + ActionInstructionDescription.Name;
                            ErrorMessage[2] = "Has argument name missmatch, Index: " + Index.ToString() + " Argument: " +
                                this.ActionInstruction.InstructionArguments[Index].Name + " and " + parameter.Name;
                            return null;
                        }
                    }
                    else
                        return null;
                }
            }

            // If there are fewer parameters than arguments, Index stays short of the length, which
            // also gives null. For example, three arguments against two parameters stop at Index
            // 2.
            if (Index == ppDatas.Length)
                return ppDatas;
            else
                return null;
        }

        /// <summary>
        /// InstructionType
        /// </summary>
        public int InstructionType
        {
            get
            {
                // The name match ignores case. Any name not listed counts as a plain action
                // instruction.
                switch (ActionInstruction.Name.ToLower())
                {
                    case "waitsynctask":
                        return (int)PpInstructionType.WaitSyncTaskInstruction;
                    case "syncmoveon":
                        return (int)PpInstructionType.SyncMoveOnInstruction;
                    case "syncmoveoff":
                        return (int)PpInstructionType.SyncMoveOffInstruction;
                    case "recoveryposset":
                        return (int)PpInstructionType.RecoveryPosSetInstruction;
                    case "recoveryposreset":
                        return (int)PpInstructionType.RecoveryPosResetInstruction;
                    case "actunit":
                        return (int)PpInstructionType.ActUnitInstruction;
                    case "deactunit":
                        return (int)PpInstructionType.DeActUnitInstruction;
                    default:
                        return (int)PpInstructionType.ActionInstruction;
                }
            }
        }

        /// <summary>
        /// InstructionTypeAsText
        /// </summary>
        public String InstructionTypeAsText
        {
            get
            {
                // Turns the type code back into display text. Unlisted instructions show "Rapid
                // Instruction".
                switch ((PpInstructionType)this.InstructionType)
                {
                    case PpInstructionType.WaitSyncTaskInstruction:
                        return "WaitSyncTask";
                    case PpInstructionType.SyncMoveOnInstruction:
                        return "SyncMoveOn";
                    case PpInstructionType.SyncMoveOffInstruction:
                        return "SyncMoveOff";
                    case PpInstructionType.RecoveryPosSetInstruction:
                        return "RecoveryPosSet";
                    case PpInstructionType.RecoveryPosResetInstruction:
                        return "RecoveryPosReset";
                    case PpInstructionType.ActUnitInstruction:
                        return "ActUnit";
                    case PpInstructionType.DeActUnitInstruction:
                        return "DeactUnit";
                    default:
                        return (String)"Rapid Instruction";
                }
            }
        }

        /// <summary>
        /// IsPathProcedureCall
        /// </summary>
        public bool IsPathProcedureCall
        {
            get
            {
                try
                {
                    // True only when the description's InformationText is exactly "PROC" and it
                    // has a single template with no arguments. A missing description or any
                    // exception gives false.
                    RsActionInstructionDescription actionInstructionDescription = FindActionInstructionDescriptions(this.ActionInstruction.Name);
                    if (actionInstructionDescription != null)
                    {
                        if (actionInstructionDescription.InformationText == "PROC" && actionInstructionDescription.InstructionTemplates.Count == 1 &&
                        actionInstructionDescription.InstructionTemplates[0].InstructionArguments.Count == 0)
                            return true;
                        else
                            return false;
                    }
                    else
                        return false;
                }
                catch
                {
                    return false;
                }

            }
        }
    }
}
