/*
 * Holds one argument of a RAPID instruction as the add-in presents it for editing. It records the
 * signature (name, declared type, optional flag, access mode, group position), the current and
 * initial value, and whether the value may be changed. The constructor looks up the base type of
 * an alias data type through the global settings. It then decides ModifyEnabled: always true for
 * action instructions, otherwise from the instruction type, data type and point type.
 * ParameterText and ToolTipText build display strings in RAPID argument notation.
 */
using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport
{
    public class PpInstructionArgumentData
    {
        /// <summary>
        /// The type names are lowercase because pvCheckIfModifyEnable compares them with DataType
        /// converted to lowercase.
        /// </summary>
        public const string TypeSwitch = "switch";
        public const string TypeJointTarget = "jointtarget";
        public const string TypeRobTarget = "robtarget";
        public const string TypeWObjData = "wobjdata";
        public const string TypeToolData = "tooldata";
        public const string TypeTasksData = "tasks";
        public const string TypeSyncIdentData = "syncident";
        public const string TypeNumData = "num";
        public const string TypeStringData = "string";
        public const string TypeIdentNo = "identno";
        public int ArgumentIndex;
        public string ParameterName;
        public string DataType;
        public Boolean Optional;
        public Boolean SyncReferencedData;
        public ParameterAccessMode AccessMode;
        public int Dimensions;
        public int ParameterGroupCount;
        public int ParameterGroupIndex;
        public Boolean Enabled;
        public string Value;
        /// <summary>
        /// InitValue keeps the value passed to the constructor, so callers can compare it with
        /// Value after edits.
        /// </summary>
        public string InitValue;
        public Boolean ModifyEnabled;
        public string BaseDataType;
        public Boolean Modified;
        public RsPointType PointType;
        public int InstructionType;

        public PpInstructionArgumentData(int InstructionType, Boolean IsActionInstruction, int ArgumentIndex, string ParameterName, string DataType, Boolean Optional, Boolean SyncReferencedData, ParameterAccessMode AccessMode, int Dimensions, int ParameterGroupCount, int ParameterGroupIndex, Boolean Enabled, string Value, RsPointType PointType)
        {
            this.InstructionType = InstructionType;
            this.ArgumentIndex = ArgumentIndex;
            this.ParameterName = ParameterName;
            this.DataType = DataType;
            // An alias type is resolved to its base type, while DataType keeps the declared name
            // for display.
            this.BaseDataType = AppSettings.Global.AliasDataTypes.GetBaseDataType(DataType);
            this.Optional = Optional;
            this.SyncReferencedData = SyncReferencedData;
            this.AccessMode = AccessMode;
            this.Dimensions = Dimensions;
            this.ParameterGroupCount = ParameterGroupCount;
            this.ParameterGroupIndex = ParameterGroupIndex;
            this.Enabled = Enabled;
            this.Value = Value;
            this.InitValue = Value;
            this.PointType = PointType;

            if (IsActionInstruction)
            {
                ModifyEnabled = true;
            }
            else
            {
                ModifyEnabled = pvCheckIfModifyEnable(this.InstructionType, this.BaseDataType, this.PointType);
            }
            
            // Modified always starts false. Nothing in this class sets it.
            this.Modified = false;
        }

        public string ParameterText
        {
            get
            {
                // The first member of an optional group is shown as "\ Name", and later
                // alternatives in the same group as "| Name".
                if ((Optional) & (ParameterGroupIndex == 0))
                {
                    return "\\ " + ParameterName;
                }
                else if (Optional)
                {
                    return "| " + ParameterName;
                }
                else
                {
                    return ParameterName;
                }
            }
        }

        public string ToolTipText
        {
            get
            {
                // Only InOut, Persistent and Variable get a keyword, so an optional first-in-group
                // PERS tooldata Tool shows as "\ PERS tooldata  Tool".
                string ModeText = string.Empty;
                if (AccessMode == ParameterAccessMode.InOut)
                {
                    ModeText = "INOUT ";
                }
                else if (AccessMode == ParameterAccessMode.Persistent)
                {
                    ModeText = "PERS ";
                }
                else if (AccessMode == ParameterAccessMode.Variable)
                {
                    ModeText = "VAR ";
                }
                if ((Optional) & (ParameterGroupIndex == 0))
                {
                    return "\\ " + ModeText + DataType + "  " + ParameterName;
                }
                else if (Optional)
                {
                    return "| " + ModeText + DataType + "  " + ParameterName;
                }
                else
                {
                    return ModeText + DataType + "  " + ParameterName;
                }
            }
        }


        private static Boolean pvCheckIfModifyEnable(int InstructionType, string DataType, RsPointType PointType)
        {
            switch (DataType.ToLower())
            {
                case PpInstructionArgumentData.TypeRobTarget:
                    // Taken together, a robtarget is editable when the instruction type is 1 or 4,
                    // or when PointType is the default value.
                    if (InstructionType == (int)ObjectLogic.LgTarget.e_InstructionType.None)
                    {
                        if (PointType != default(RsPointType))
                        {
                            return false;
                        }
                    }
                    else if (InstructionType == (int)ObjectLogic.LgTarget.e_InstructionType.Air || (int)ObjectLogic.LgTarget.e_InstructionType.SingleProc == InstructionType)
                    {
                        return true;
                    }
                    else
                    {
                        if (PointType != default(RsPointType))
                        {
                            return false;
                        }
                    }
                    return true;
                case PpInstructionArgumentData.TypeJointTarget:
                    // A jointtarget is editable only for instruction type 1.
                    if (InstructionType == (int)ObjectLogic.LgTarget.e_InstructionType.Air)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case PpInstructionArgumentData.TypeWObjData:
                    // A wobjdata argument is never editable unless the instruction is an action
                    // instruction, which the constructor handles before calling here.
                    return false;
                default:
                    return true;
            }
        }
    }
}
