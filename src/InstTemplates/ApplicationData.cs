/*
 * Holds the instruction templates of one process template as a serializable list and gives typed
 * access to them by instruction type. Only the ApplicationTemplates list is written to XML. The
 * Air, Approach, Start, Via, End and Depart properties are XmlIgnore views that scan the list on
 * each call and return the first template of that type, or null. GetAppTempByInstructionType
 * routes an instruction type to the matching view, and IsValid requires every template in the list
 * to be valid for a task.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;

namespace DRAVEVIO.Robotics.RSPP.Machining.InstTemplates
{
    public class ApplicationData
    {
        #region Attributes

        /// <summary>
        /// The list starts empty, so a new ApplicationData can be filled with Add without a null
        /// check.
        /// </summary>
        private List<ApplicationTemplate> _applicationTemplates = new List<ApplicationTemplate>();

        #endregion


        #region Properties

        public List<ApplicationTemplate> ApplicationTemplates
        {
            get
            {
                return _applicationTemplates;
            }
            // The setter replaces the whole list. It must not be given null, because the lookups
            // and IsValid iterate the list directly.
            set
            {
                _applicationTemplates = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps this computed view out of the XML, since the template itself is already
        /// stored in ApplicationTemplates. If the list holds two Air templates, only the first one
        /// is returned.
        /// </summary>
        [XmlIgnore]
        public ApplicationTemplate Air
        {
            get
            {
                foreach (ApplicationTemplate ApplicationTemplate in _applicationTemplates)
                {
                    if (ApplicationTemplate.Type == LgTarget.e_InstructionType.Air)
                    {
                        return ApplicationTemplate;
                    }
                }
                return null;
            }
        }
        [XmlIgnore]
        public ApplicationTemplate Approach
        {
            get
            {
                foreach (ApplicationTemplate ApplicationTemplate in _applicationTemplates)
                {
                    if (ApplicationTemplate.Type == LgTarget.e_InstructionType.Approach)
                    {
                        return ApplicationTemplate;
                    }
                }
                return null;
            }
        }

        [XmlIgnore]
        public ApplicationTemplate Start
        {
            get
            {
                foreach (ApplicationTemplate ApplicationTemplate in _applicationTemplates)
                {
                    if (ApplicationTemplate.Type == LgTarget.e_InstructionType.ProcStart)
                    {
                        return ApplicationTemplate;
                    }
                }
                return null;
            }
        }

        [XmlIgnore]
        public ApplicationTemplate Via
        {
            get
            {
                foreach (ApplicationTemplate ApplicationTemplate in _applicationTemplates)
                {
                    if (ApplicationTemplate.Type == LgTarget.e_InstructionType.ProcVia)
                    {
                        return ApplicationTemplate;
                    }
                }
                return null;
            }
        }

        [XmlIgnore]
        public ApplicationTemplate End
        {
            get
            {
                foreach (ApplicationTemplate ApplicationTemplate in _applicationTemplates)
                {
                    if (ApplicationTemplate.Type == LgTarget.e_InstructionType.ProcEnd)
                    {
                        return ApplicationTemplate;
                    }
                }
                return null;
            }
        }

        [XmlIgnore]
        public ApplicationTemplate Depart
        {
            get
            {
                foreach (ApplicationTemplate ApplicationTemplate in _applicationTemplates)
                {
                    if (ApplicationTemplate.Type == LgTarget.e_InstructionType.Depart)
                    {
                        return ApplicationTemplate;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Maps each instruction type to the property that searches for it; for example, ProcStart
        /// goes to Start. Any other value gives null.
        /// </summary>
        public ApplicationTemplate GetAppTempByInstructionType(LgTarget.e_InstructionType instructionType)
        {
            switch (instructionType)
            {
                case LgTarget.e_InstructionType.Air: return Air;
                case LgTarget.e_InstructionType.Approach: return Approach;
                case LgTarget.e_InstructionType.Depart: return Depart;
                case LgTarget.e_InstructionType.ProcStart: return Start;
                case LgTarget.e_InstructionType.ProcVia: return Via;
                case LgTarget.e_InstructionType.ProcEnd: return End;
                default: return null;
            }
        }

        /// <summary>
        /// An empty list counts as valid, because the loop finds nothing to reject.
        /// </summary>
        public bool IsValid(RsTask task)
        {
            foreach (ApplicationTemplate applicationTemplate in _applicationTemplates)
            {
                if (!applicationTemplate.IsValid(task))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
