// Stand-in for the host's API: the robot task (the RAPID program of one controller task) with
// its data, targets, procedures, instruction descriptions and process definitions.

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class RsTask
    {
        public RsTask(string name)
        {
            Name = name;
            DataDeclarations = new RsDataDeclarationCollection(this);
            Targets = new ProjectObjectCollection<RsTarget>(this);
            PathProcedures = new RsPathProcedureCollection(this);
            InstructionDescriptions = new RsInstructionDescriptionCollection(this);
            ProcessDefinitions = new ProjectObjectCollection<RsProcessDefinition>(this);
            EntryPoint = "main";
            Visible = true;
            using (System.IO.StringReader text = new System.IO.StringReader(DefaultDefinitions))
                ImportProcessDefinitions(System.Xml.XmlReader.Create(text));
        }

        public RsDataDeclarationCollection DataDeclarations { get; private set; }
        public ProjectObjectCollection<RsTarget> Targets { get; private set; }
        public RsPathProcedureCollection PathProcedures { get; private set; }
        public RsInstructionDescriptionCollection InstructionDescriptions { get; private set; }
        public ProjectObjectCollection<RsProcessDefinition> ProcessDefinitions { get; private set; }

        /// <summary>The robot (or other mechanism) the task moves.</summary>
        public Mechanism Mechanism { get; set; }

        public RsToolData ActiveTool { get; set; }
        public RsWorkObject ActiveWorkObject { get; set; }
        public RsPathProcedure ActivePathProcedure { get; set; }

        /// <summary>The procedure a simulation of the task starts with.</summary>
        public string EntryPoint { get; set; }

        /// <summary>Whether the simulation runs this task.</summary>
        public bool Simulate { get; set; }

        public bool Visible { get; set; }

        /// <summary>The declarations that are of that type (or derive from it).</summary>
        public RsDataDeclaration[] FindDataDeclarationsByType(Type type)
        {
            List<RsDataDeclaration> found = new List<RsDataDeclaration>();
            foreach (RsDataDeclaration d in DataDeclarations)
                if (type.IsInstanceOfType(d)) found.Add(d);
            return found.ToArray();
        }

        /// <summary>The targets that show the robtarget of that name, whatever its case.</summary>
        public RsTarget[] FindTargetsByRobTarget(string robTargetName)
        {
            List<RsTarget> found = new List<RsTarget>();
            foreach (RsTarget t in Targets)
                if (string.Equals(t.RobTarget.Name, robTargetName, StringComparison.OrdinalIgnoreCase)) found.Add(t);
            return found.ToArray();
        }

        public RsTarget[] FindTargetsByRobTarget(RsRobTarget robTarget)
        {
            List<RsTarget> found = new List<RsTarget>();
            foreach (RsTarget t in Targets)
                if (t.RobTarget == robTarget) found.Add(t);
            return found.ToArray();
        }

        public RsTarget[] FindTargetsByWorkObject(RsWorkObject workObject)
        {
            List<RsTarget> found = new List<RsTarget>();
            foreach (RsTarget t in Targets)
                if (t.WorkObject == workObject) found.Add(t);
            return found.ToArray();
        }

        /// <summary>
        /// The first of name + separator + index (index counting up from startIndex) that is a
        /// valid RAPID name and not used by the task's data or procedures.
        /// </summary>
        public string GetValidRapidName(string name, string separator, int startIndex)
        {
            for (int i = startIndex; ; i++)
            {
                string candidate = name + separator + i;
                if (IsValidRapidName(candidate) && !DataDeclarations.Contains(candidate) && !PathProcedures.Contains(candidate))
                    return candidate;
                if (candidate.Length > MaxRapidNameLength) throw new ArgumentException(name + " gives no valid RAPID name.");
            }
        }

        /// <summary>
        /// RAPID identifiers: a letter, then letters, digits or underscores, at most 32
        /// characters, not a reserved word.
        /// </summary>
        public static bool IsValidRapidName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Length <= MaxRapidNameLength
                && Regex.IsMatch(name, "^[A-Za-z][A-Za-z0-9_]*$")
                && Array.IndexOf(ReservedWords, name.ToUpperInvariant()) < 0;
        }

        /// <summary>Sets the task's robot to its home position (all axes zero).</summary>
        public void JumpHome()
        {
            if (Mechanism != null) Mechanism.SetJointValues(new double[Mechanism.GetJointValues().Length], true);
        }

        private const int MaxRapidNameLength = 32;

        private static readonly string[] ReservedWords =
        {
            "ALIAS", "AND", "BACKWARD", "CASE", "CONNECT", "CONST", "DEFAULT", "DIV", "DO", "ELSE", "ELSEIF",
            "ENDFOR", "ENDFUNC", "ENDIF", "ENDMODULE", "ENDPROC", "ENDRECORD", "ENDTEST", "ENDTRAP", "ENDWHILE",
            "ERROR", "EXIT", "FALSE", "FOR", "FROM", "FUNC", "GOTO", "IF", "INOUT", "LOCAL", "MOD", "MODULE",
            "NOSTEPIN", "NOT", "NOVIEW", "OR", "PERS", "PROC", "RAISE", "READONLY", "RECORD", "RETRY", "RETURN",
            "STEP", "SYSMODULE", "TASK", "TEST", "THEN", "TO", "TRAP", "TRUE", "TRYNEXT", "UNDO", "VAR",
            "VIEWONLY", "WHILE", "WITH", "XOR"
        };
    }
}
