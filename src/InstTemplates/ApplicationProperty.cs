/*
 * Describes one machining process template: a name, a description, a robot process type and an
 * ApplicationData holding one instruction template per motion phase. Instances are stored and
 * copied through XML serialization, with ToString and FromString as the round trip and CreateCopy
 * built on them. Static helpers go through LgTask to look up a template by name in a task's
 * collection and to check that a new name is unused. Another helper turns a stored process
 * template into an array of instruction argument data by matching its arguments against the move
 * instruction's parameter description.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.InstTemplates
{
    public class ApplicationProperty
    {

        #region Attributes

        /// <summary>
        /// This is the attribute key written onto a process definition to mark it private.
        /// SetRsProcessDefinitionToPrivate writes it with the value 1.
        /// </summary>
        const string cKeyPrivate = "Private";

        public PpRobotProcess.RobotProcessType RobotProcessType;

        /// <summary>
        /// The public fields are what XmlSerializer writes and reads, so adding or renaming one
        /// changes the stored XML format.
        /// </summary>
        public string Name = string.Empty;
        public string Version = "5.11";
        public string Description = string.Empty;

        public ApplicationData ApplicationData = new ApplicationData();

        #endregion

        #region Public methods

        public ApplicationProperty()
        {
        }

        public ApplicationProperty(string Name, string Description)
        {
        }

        /// <summary>
        /// Builds a template holding the six default instruction templates in the fixed order Air,
        /// Approach, ProcStart, ProcVia, ProcEnd, Depart. The Clear call empties the list first, so
        /// exactly these six are present.
        /// </summary>
        public static ApplicationProperty GetDefaultApplicationProperty()
        {
            ApplicationProperty _DefaultApplicationProperty = new ApplicationProperty();
            _DefaultApplicationProperty.ApplicationData.ApplicationTemplates.Clear();

            ApplicationTemplate applicationTemplate = ApplicationTemplate.GetDefaultApplicationTemplate_Air();
            _DefaultApplicationProperty.ApplicationData.ApplicationTemplates.Add(applicationTemplate);
            applicationTemplate = ApplicationTemplate.GetDefaultApplicationTemplate_Approach();
            _DefaultApplicationProperty.ApplicationData.ApplicationTemplates.Add(applicationTemplate);
            applicationTemplate = ApplicationTemplate.GetDefaultApplicationTemplate_ProcStart();
            _DefaultApplicationProperty.ApplicationData.ApplicationTemplates.Add(applicationTemplate);
            applicationTemplate = ApplicationTemplate.GetDefaultApplicationTemplate_ProcVia();
            _DefaultApplicationProperty.ApplicationData.ApplicationTemplates.Add(applicationTemplate);
            applicationTemplate = ApplicationTemplate.GetDefaultApplicationTemplate_ProcEnd();
            _DefaultApplicationProperty.ApplicationData.ApplicationTemplates.Add(applicationTemplate);
            applicationTemplate = ApplicationTemplate.GetDefaultApplicationTemplate_Depart();
            _DefaultApplicationProperty.ApplicationData.ApplicationTemplates.Add(applicationTemplate);

            return _DefaultApplicationProperty;
        }

        /// <summary>
        /// The name is compared exactly, with case counted, and the first match wins. The method
        /// returns null when the task's collection is missing, empty or has no template with that
        /// name.
        /// </summary>
        public static ApplicationProperty GetApplicationProperty(RsTask task, string applicationPropertyName)
        {
            LgTask lgTask = new LgTask(task);
            ApplicationPropertyCollection applicationProperties = lgTask.MachiningProcessPropertiesTypes;

            ApplicationProperty applicationProperty = null;
            if ((applicationProperties != null) && (applicationProperties.Count > 0))
            {
                for (int i = 0; i < applicationProperties.Count; i++)
                {
                    if (applicationProperties[i].Name == applicationPropertyName)
                    {
                        applicationProperty = applicationProperties[i];
                        break;
                    }
                }
            }

            return applicationProperty;
        }

        /// <summary>
        /// Create a copy of the current object.
        /// </summary>
        /// <returns>A new instance of the ApplicationProperty.</returns>
        public ApplicationProperty CreateCopy()
        {
            // The copy is a deep one made by an XML round trip, so only serialized public fields
            // carry over. If serialization fails, ToString gives an empty string and FromString
            // then returns null.
            string str = ToString();
            return FromString(str);
        }

        /// <summary>
        /// A name is accepted only if no existing template has the same name when case is ignored.
        /// For example, "Milling" is rejected when "MILLING" exists, although the case-sensitive
        /// lookup in GetApplicationProperty would treat the two as different.
        /// </summary>
        public static bool ValidNewProcessName(LgTask lgTask, string newName)
        {
            ApplicationPropertyCollection _applicationProperties = lgTask.MachiningProcessPropertiesTypes;
            // The collection from the task is iterated directly, so it has to be non-null when
            // this is called.
            foreach (ApplicationProperty applicationProperty in _applicationProperties)
            {
                if (applicationProperty.Name.ToLower() == newName.ToLower())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Load a ApplicationProperty object from the given string.
        /// </summary>
        /// <param name="str">The string for ApplicationProperty</param>
        /// <returns>A new instance of the ApplicationProperty</returns>
        public static ApplicationProperty FromString(string str)
        {
            try
            {
                // Errors from empty or malformed XML are caught and reported as null rather than
                // thrown.
                StringReader sr = new StringReader(str);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ApplicationProperty));
                return xmlSerializer.Deserialize(sr) as ApplicationProperty;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Convert ApplicationProperty object into xml serialized string.
        /// </summary>
        /// <returns>The xml serialized string</returns>
        public override string ToString()
        {
            try
            {
                StringWriter strw = new StringWriter();
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ApplicationProperty));
                xmlSerializer.Serialize(strw, this);
                return strw.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// A process template counts as valid only when every instruction template in its
        /// ApplicationData is valid for the task.
        /// </summary>
        public bool IsValid(RsTask task)
        {
            return ApplicationData.IsValid(task);
        }

        /// <summary>
        /// Marks as private the process definitions used by the Approach, Start, Via, End and
        /// Depart templates. It does this only after IsValid has accepted all templates, and the
        /// Air template's definition is not touched.
        /// </summary>
        public void SetRsProcessDefinitionsToPrivate(RsTask task)
        {
            if (IsValid(task))
            {
                SetRsProcessDefinitionToPrivate(task, ApplicationData.Approach.DefinitionName);
                SetRsProcessDefinitionToPrivate(task, ApplicationData.Start.DefinitionName);
                SetRsProcessDefinitionToPrivate(task, ApplicationData.Via.DefinitionName);
                SetRsProcessDefinitionToPrivate(task, ApplicationData.End.DefinitionName);
                SetRsProcessDefinitionToPrivate(task, ApplicationData.Depart.DefinitionName);
            }
        }

        /// <summary>
        /// Resolves a stored process template to argument data in four steps. It finds the
        /// RsProcessTemplate by definition and template name, picks its instruction template for
        /// the requested motion type, and finds the move instruction description of that name in
        /// the task. It then pairs the instruction template's arguments with the description's
        /// parameters. A missing piece at any step returns null.
        /// </summary>
        public static PpInstructionArgumentData[] GetPpInstructionArgumentDatas(RsTask Task, string DefinitionName, string ProcessTemplateName, int InstructionType, MotionType MotionType)
        {
            LgTask lgTask = new LgTask(Task);

            RsProcessTemplate processTemplate = ApplicationTemplate.GetRsProcessTemplate(Task, DefinitionName, ProcessTemplateName);
            if (processTemplate == null)
            {
                return null;
            }
            // If the process template has no instruction for the requested motion, the first one
            // found in the order Joint, Linear, Circular is used instead.
            RsInstructionTemplate tempate_Temp = processTemplate.GetTemplate(MotionType);
            if (tempate_Temp == null)
            {
                tempate_Temp = processTemplate.GetTemplate(MotionType.Joint);
            }
            if (tempate_Temp == null)
            {
                tempate_Temp = processTemplate.GetTemplate(MotionType.Linear);
            }
            if (tempate_Temp == null)
            {
                tempate_Temp = processTemplate.GetTemplate(MotionType.Circular);
            }
            if (tempate_Temp == null)
            {
                return null;
            }

            // The instruction template's name is what identifies the move instruction whose
            // parameter description is needed.
            RsMoveInstructionDescription Desc_Temp = lgTask.FindMoveInstructionDescription(tempate_Temp.Name);
            if (Desc_Temp == null)
            {
                return null;
            }
            PpInstructionArgumentData[] ArgumentDatas = FillPpInstructionArgumentDatas(tempate_Temp, Desc_Temp);
            return ArgumentDatas;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Definitions that are not found in the task are ignored. Definitions already marked
        /// private are left unchanged, so the attribute is written at most once.
        /// </summary>
        private void SetRsProcessDefinitionToPrivate(RsTask Task, string DefinitionName)
        {
            LgTask lgTask = new LgTask(Task);
            RsProcessDefinition ProcessDefinition = lgTask.FindProcessDefinition(DefinitionName);
            if (ProcessDefinition != null)
            {
                if (!ObjAttributes.RsProcessDefinitionIsPrivate(ProcessDefinition))
                {
                    ObjAttributes.WriteInt(ProcessDefinition, cKeyPrivate, 1);
                }
            }
        }

        /// <summary>
        /// Walks the instruction's parameters group by group in declaration order and requires each
        /// one to match the next template argument by name. For example, arguments A, B with groups
        /// [A] and [B] give two entries. Groups [A, C] fail on C, and groups [A], [B], [D] fail
        /// because D has no argument left. The array is returned only when every argument was
        /// matched; otherwise the result is null.
        /// </summary>
        private static PpInstructionArgumentData[] FillPpInstructionArgumentDatas(RsInstructionTemplate InstTmpl, RsMoveInstructionDescription InstDec)
        {
            PpInstructionArgumentData[] retVal = new PpInstructionArgumentData[InstTmpl.InstructionArguments.Count];
            int m = 0;
            for (int i = 0; i < InstDec.InstructionParameterGroups.Count; i++)
            {
                RsInstructionParameterGroup g = InstDec.InstructionParameterGroups[i];
                for (int j = 0; j < g.InstructionParameters.Count; j++)
                {
                    RsInstructionParameter p = g.InstructionParameters[j];
                    if (m < retVal.Length)
                    {
                        if (p.Name == InstTmpl.InstructionArguments[m].Name)
                        {
                            // Each entry combines the parameter's declared metadata with the
                            // template argument's enabled flag and value. It also stores the size
                            // of the parameter's group and the parameter's position j inside that
                            // group.
                            retVal[m] = new PpInstructionArgumentData(256, false, m, p.Name,
                                                                      p.DataType, p.Optional,
                                                                      p.SyncReferencedData,
                                                                      p.AccessMode, p.Dimensions,
                                                                      g.InstructionParameters.Count, j,
                                                                      InstTmpl.InstructionArguments[m].Enabled,
                                                                      InstTmpl.InstructionArguments[m].Value,
                                                                      p.PointType);
                            m++;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            // This catches a description with fewer parameters than the template has arguments,
            // which would otherwise leave null slots at the end of the array.
            if (m == retVal.Length)
                return retVal;

            return null;
        }

        #endregion
    }
}
