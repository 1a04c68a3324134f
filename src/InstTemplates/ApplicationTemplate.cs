/*
 * Describes one application template as a process definition name, a process template name and a
 * motion type, and resolves that triple against a robot task. The lookup goes from task to process
 * definition by name, then to process template by exact name, then to the instruction template for
 * the motion type, and every step returns null when nothing matches. IsValid adds a step that
 * imports the move instruction into the task when needed. The Has…Point and PointCount queries
 * read the point types of the matching move instruction description. Static factories give the six
 * default templates, all on the joint motion of Move.Default.
 */
using System;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.InstTemplates
{
    /// <summary>
    /// Class representing an RsProcessTemplate and an RsInstructionTemplate in a LgTask.
    /// </summary>
    public class ApplicationTemplate
    {
        /// <summary>
        /// Name of the ApplicationTemplate.
        /// </summary>
        public string Name;

        /// <summary>
        /// SE-Library name of the RsProcessDefinition in which the RsProcessTemplate is defined.
        /// </summary>
        public string DefinitionName;
        /// <summary>
        /// SE-Library name of the RsInstructionTemplate.
        /// </summary>
        public string TemplateName;

        /// <summary>
        /// MotionType of the RsInstructionTemplate to use.
        /// 
        /// One of MotionType.Joint, MotionType.Linear, MotionType.Circular.
        /// </summary>
        public MotionType MotionType;
        /// <summary>
        /// Type of the ApplicationTemplate.
        /// </summary>
        public LgTarget.e_InstructionType Type;

        /// <summary>
        /// Constructor
        /// </summary>
        public ApplicationTemplate() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name used for UI purposes</param>
        /// <param name="definitionName">RsProcessDefinition SE-Library name</param>
        /// <param name="templateName">RsInstructionTemplate SE-Library name</param>
        /// <param name="activeMotionType">MotionType of the RsInstructionTemplate to use</param>
        /// <param name="type">Type of the ApplicationTemplate</param>
        public ApplicationTemplate(string name, 
                                   string definitionName, 
                                   string templateName,
                                   MotionType activeMotionType,
                                   LgTarget.e_InstructionType type
                                   )
        {
            // Fields are public and mutable. The parameterless constructor leaves both names null
            // and the enum fields at their defaults, so such an instance resolves only after its
            // fields are set.
            this.Name = name;
            this.Type = type;
            this.DefinitionName = definitionName;
            this.TemplateName = templateName;
            this.MotionType = activeMotionType;
        }

        /// <summary>
        /// Checks if this ApplicationTemplate is valid in the project.
        /// </summary>
        /// <param name="task">RapidTask</param>
        /// <returns>true if the ApplicationTemplate is valid</returns>
        public bool IsValid(RsTask task)
        {
            // The wrapper is used only for the import call and for the task name in the log
            // message.
            LgTask tk = new LgTask(task);
            // A missing process definition or template name makes this null, and the template is
            // then reported as not valid without any log entry.
            RsProcessTemplate pt = GetRsProcessTemplate(task, this.DefinitionName, this.TemplateName);
            if (pt != null)
            {
                // The process template may define no instruction template for this motion type;
                // GetTemplate then yields null and validation fails without logging.
                RsInstructionTemplate it = pt.GetTemplate(this.MotionType);
                if (it != null)
                {
                    // A false result from the import is the only failure that is logged, as an
                    // error prefixed with the task name and naming the instruction template.
                    if (!tk.ImportMoveInstructionIfNotPresent(it))
                    {
                        MainClass.OutputLog(LogMessageSeverity.Error, tk.Task.Name + ":",
                            "Instruction description: " + it.Name + " missing");
                        return false;
                    }
                    else
                    {
                        // True only when all three lookups succeeded and the import call returned
                        // true.
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;

            }
        }

        /// <summary>
        /// Resolves the instruction template, looks up the task's instruction description under the
        /// template's name, and scans every parameter of every parameter group, returning true at
        /// the first one whose point type is Circle. It returns false when the template cannot be
        /// resolved, when the description is not a move instruction description, or when no
        /// parameter matches.
        /// </summary>
        public bool HasCircPoint(RsTask task)
        {
            RsInstructionTemplate it = GetRsInstructionTemplate(task);
            if (it != null)
            {
                RsInstructionDescription id = task.InstructionDescriptions[it.Name];
                if (id is RsMoveInstructionDescription)
                {
                    RsMoveInstructionDescription mid = (RsMoveInstructionDescription)id;
                    // Groups and parameters are walked in order and the scan stops at the first
                    // match, so how many parameters match makes no difference.
                    for (int i = 0; i < id.InstructionParameterGroups.Count; i++)
                    {
                        for (int m = 0; m < id.InstructionParameterGroups[i].InstructionParameters.Count; m++)
                        {
                            RsInstructionParameter p = id.InstructionParameterGroups[i].InstructionParameters[m];
                            if (p.PointType == RsPointType.Circle)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same search as HasCircPoint, looking for a ToPoint parameter; false covers an unresolved
        /// template, a description that is not a move instruction description, and no match.
        /// </summary>
        public bool HasToPoint(RsTask task)
        {
            RsInstructionTemplate it = GetRsInstructionTemplate(task);
            if (it != null)
            {
                RsInstructionDescription id = task.InstructionDescriptions[it.Name];
                if (id is RsMoveInstructionDescription)
                {
                    RsMoveInstructionDescription mid = (RsMoveInstructionDescription)id;
                    for (int i = 0; i < id.InstructionParameterGroups.Count; i++)
                    {
                        for (int m = 0; m < id.InstructionParameterGroups[i].InstructionParameters.Count; m++)
                        {
                            RsInstructionParameter p = id.InstructionParameterGroups[i].InstructionParameters[m];
                            if (p.PointType == RsPointType.ToPoint)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same search as HasCircPoint, looking for a Via parameter.
        /// </summary>
        public bool HasViaPoint(RsTask task)
        {
            RsInstructionTemplate it = GetRsInstructionTemplate(task);
            if (it != null)
            {
                RsInstructionDescription id = task.InstructionDescriptions[it.Name];
                if (id is RsMoveInstructionDescription)
                {
                    RsMoveInstructionDescription mid = (RsMoveInstructionDescription)id;
                    for (int i = 0; i < id.InstructionParameterGroups.Count; i++)
                    {
                        for (int m = 0; m < id.InstructionParameterGroups[i].InstructionParameters.Count; m++)
                        {
                            RsInstructionParameter p = id.InstructionParameterGroups[i].InstructionParameters[m];
                            if (p.PointType == RsPointType.Via)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same search as HasCircPoint, looking for a ToJointPos parameter.
        /// </summary>
        public bool HasToJointPos(RsTask task)
        {
            RsInstructionTemplate it = GetRsInstructionTemplate(task);
            if (it != null)
            {
                RsInstructionDescription id = task.InstructionDescriptions[it.Name];
                if (id is RsMoveInstructionDescription)
                {
                    RsMoveInstructionDescription mid = (RsMoveInstructionDescription)id;
                    for (int i = 0; i < id.InstructionParameterGroups.Count; i++)
                    {
                        for (int m = 0; m < id.InstructionParameterGroups[i].InstructionParameters.Count; m++)
                        {
                            RsInstructionParameter p = id.InstructionParameterGroups[i].InstructionParameters[m];
                            if (p.PointType == RsPointType.ToJointPos)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts, across all parameter groups of the move instruction description, every parameter
        /// whose point type isn't Path, so a description with a ToPoint, a Via and a Path parameter
        /// gives 2. The count is 0 when the template cannot be resolved or the description isn't a
        /// move instruction description.
        /// </summary>
        public int PointCount(RsTask task)
        {
            int cnt = 0;
            RsInstructionTemplate it = GetRsInstructionTemplate(task);
            if (it != null)
            {
                RsInstructionDescription id = task.InstructionDescriptions[it.Name];
                if (id is RsMoveInstructionDescription)
                {
                    RsMoveInstructionDescription mid = (RsMoveInstructionDescription)id;
                    for (int i = 0; i < id.InstructionParameterGroups.Count; i++)
                    {
                        for (int m = 0; m < id.InstructionParameterGroups[i].InstructionParameters.Count; m++)
                        {
                            RsInstructionParameter p = id.InstructionParameterGroups[i].InstructionParameters[m];
                            if (p.PointType != RsPointType.Path)
                            {
                                cnt++;
                            }
                        }
                    }
                }
            }
            return cnt;
        }
        /// <summary>
        /// Gets the RsInstructionTemplate for this ApplicationTemplate
        /// </summary>
        /// <param name="task">RsTask</param>
        /// <returns>the RsInstructionTemplate</returns>
        public RsInstructionTemplate GetRsInstructionTemplate(RsTask task)
        {
            // Returns null when the process template is missing. A found process template may
            // still give null for a motion type it doesn't define, which callers must check.
            RsProcessTemplate pt = GetRsProcessTemplate(task, this.DefinitionName, this.TemplateName);
            if (pt != null)
            {
                return pt.GetTemplate(this.MotionType);
            }
            return null;
        }

        /// <summary>
        /// Gets the name of the ApplicationTemplate is a user readable way.
        /// </summary>
        public string FullName
        {
            get
            {
                // For the default templates this gives "Move.Default.Joint", since the enum's
                // ToString yields the member name. Name and Type are not part of it, so templates
                // that differ only in those share one FullName.
                return this.DefinitionName + "." + this.TemplateName + "." + this.MotionType.ToString();
            }
        }

        /// <summary>
        /// Gets the RsProcessDefinition for a specified process definition name.
        /// </summary>
        /// <param name="task">RsTask</param>
        /// <param name="processDefinitionName">RsProcessDefinition SE-Library name</param>
        /// <returns>the RsProcessDefinition or null</returns>
        public static RsProcessDefinition GetRsProcessDefinition(RsTask task, string processDefinitionName)
        {
            // Checking Contains first means the indexer is reached only for a known name, so an
            // unknown definition gives null.
            if (task.ProcessDefinitions.Contains(processDefinitionName))
            {
                return task.ProcessDefinitions[processDefinitionName];
            }
            return null;
        }

        /// <summary>
        /// Gets the RsProcessTemplate for a specified process definition name and process template name.
        /// </summary>
        /// <param name="task">RsTask</param>
        /// <param name="processDefinitionName">RsProcessDefinition SE-Library name</param>
        /// <param name="processTemplateName">RsProcessTemplate SE-Library name</param>
        /// <returns>the RsProcessTemplate or null</returns>
        public static RsProcessTemplate GetRsProcessTemplate(RsTask task, 
                                                             string processDefinitionName,
                                                             string processTemplateName)
        {
            RsProcessDefinition pd = GetRsProcessDefinition(task, processDefinitionName);
            if (pd != null)
            {
                // Templates are matched by exact, case-sensitive name and the first match wins; a
                // definition without that template gives null.
                foreach (RsProcessTemplate pt in pd.ProcessTemplates)
                {
                    if (pt.Name == processTemplateName)
                    {
                        return pt;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the ApplicationTemplate for "Air" move instructions using the joint motion of "Move.Default"
        /// </summary>
        /// <returns>the ApplicationTemplate</returns>
        public static ApplicationTemplate GetDefaultApplicationTemplate_Air()
        {
            // Each factory returns a new instance, so callers can change its fields without
            // affecting later defaults. All six share the Move definition, the Default template
            // and joint motion, and differ only in Name and Type.
            return
                new ApplicationTemplate("Air", "Move",
                                        "Default", MotionType.Joint, LgTarget.e_InstructionType.Air);
        }

        /// <summary>
        /// Gets the ApplicationTemplate for "Approach" move instructions using the joint motion of "Move.Default"
        /// </summary>
        /// <returns>the ApplicationTemplate</returns>
        public static ApplicationTemplate GetDefaultApplicationTemplate_Approach()
        {
            return
                new ApplicationTemplate("Approach", "Move",
                                        "Default", MotionType.Joint, LgTarget.e_InstructionType.Approach);
        }

        /// <summary>
        /// Gets the ApplicationTemplate for "ProcStart" (process start) move instructions using the joint motion of "Move.Default"
        /// </summary>
        /// <returns>the ApplicationTemplate</returns>
        public static ApplicationTemplate GetDefaultApplicationTemplate_ProcStart()
        {
            return
                new ApplicationTemplate("ProcStart", "Move",
                                        "Default", MotionType.Joint, LgTarget.e_InstructionType.ProcStart);
        }

        /// <summary>
        /// Gets the ApplicationTemplate for "ProcVia" (process via point or corner preceding a circle, virtual point) move instructions using the joint motion of "Move.Default"
        /// </summary>
        /// <returns>the ApplicationTemplate</returns>
        public static ApplicationTemplate GetDefaultApplicationTemplate_ProcVia()
        {
            // ProcVia resolves to the same joint template as the other defaults, so its point-type
            // queries and PointCount give the same results.
            return
                new ApplicationTemplate("ProcVia", "Move",
                                        "Default", MotionType.Joint, LgTarget.e_InstructionType.ProcVia);
        }

        /// <summary>
        /// Gets the ApplicationTemplate for "ProcEnd" (process end) move instructions using the joint motion of "Move.Default"
        /// </summary>
        /// <returns>the ApplicationTemplate</returns>
        public static ApplicationTemplate GetDefaultApplicationTemplate_ProcEnd()
        {
            return
                new ApplicationTemplate("ProcEnd", "Move",
                                        "Default", MotionType.Joint, LgTarget.e_InstructionType.ProcEnd);
        }

        /// <summary>
        /// Gets the ApplicationTemplate for "Depart" (departing instructions) move instructions using the joint motion of "Move.Default"
        /// </summary>
        /// <returns>the ApplicationTemplate</returns>
        public static ApplicationTemplate GetDefaultApplicationTemplate_Depart()
        {
            return
                new ApplicationTemplate("Depart", "Move",
                                        "Default", MotionType.Joint, LgTarget.e_InstructionType.Depart);
        }
    }
} 
