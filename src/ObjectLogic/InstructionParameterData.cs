/*
 * Holds one instruction parameter's name, its optional flag and its place within its parameter
 * group, and builds a display text from them.
 */
using System;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    /// <summary>
    /// InstructionParameterData
    /// </summary>
    public struct InstructionParameterData
    {
        public String ParameterName;
        public String ParameterText;
        public bool Optional;
        public int ParameterGroupCount;
        public int ParameterGroupIndex;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ParameterName"></param>
        /// <param name="Optional"></param>
        /// <param name="ParameterGroupCount"></param>
        /// <param name="ParameterGroupIndex"></param>
        public InstructionParameterData(String ParameterName, bool Optional, int ParameterGroupCount, int ParameterGroupIndex)
        {
            this.ParameterName = ParameterName;
            this.Optional = Optional;
            this.ParameterGroupCount = ParameterGroupCount;
            this.ParameterGroupIndex = ParameterGroupIndex;

            // The first optional parameter of a group gets a backslash prefix, later optional ones
            // get a bar, and required ones get two spaces. For example, an optional Speed at index
            // 0 gives "\ Speed", and at index 1 it gives "| Speed".
            if (this.Optional & this.ParameterGroupIndex == 0)
                this.ParameterText = "\\ " + this.ParameterName;
            else if (this.Optional)
                this.ParameterText = "| " + this.ParameterName;
            else
                this.ParameterText = "  " + this.ParameterName;
        }
    }
}
