/*
 * Imports instruction description XML files into one robot task after checking each file's name
 * against the instructions the task declares. The constructor builds a table that maps each
 * lower-case instruction name to the tag ActionInstruction or MoveInstruction. It reads the names
 * from the task when its controller is started and tops them up with a fixed set.
 * ImportActionInstruction and ImportMoveInstruction look up the file name in that table, call
 * DeleteInstructionDescription for it, import the file through ImportProcessDefinitionFile and log
 * the outcome. The table is filled only in the constructor.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.InstTemplates
{
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
    using System;
    using System.Collections;
    using System.IO;
    using System.Xml;

    internal class ControllerInstructions
    {
        private const string cActionInstruction = "ActionInstruction";
        private const string cMoveInstruction = "MoveInstruction";
        /// <summary>
        /// Keys are lower-case instruction names and values are the tag strings, so every lookup
        /// must lower-case the name too.
        /// </summary>
        private Hashtable _VcInstructionList;
        private RsTask _Task;

        public ControllerInstructions(RsTask Task)
        {
            // The task must be set before FillRoutineList runs, because that method reads it; a
            // null task leaves the table empty.
            this._Task = Task;
            this._VcInstructionList = new Hashtable();
            this.FillRoutineList();
        }

        public void ListAllProcedures()
        {
            // Only move entries are logged, one information line each; Hashtable enumeration order
            // is not the order in which the names were added.
            foreach (DictionaryEntry entry in this._VcInstructionList)
            {
                if (entry.Value.ToString() == "MoveInstruction")
                {
                    MainClass.OutputLog(LogMessageSeverity.Information, this._Task.Name + ResManager.GetString("TEXT_COLON"), entry.Value.ToString() + ": " + entry.Key.ToString() + ".");
                }
            }
        }

        /// <summary>
        /// Returns true only when the name is tagged ActionInstruction, the import succeeds and the
        /// task reports the instruction valid. Every other path returns false, and a missing or
        /// differently tagged name is logged as an error.
        /// </summary>
        public bool ImportActionInstruction(string Filename)
        {
            bool imported = false;
            LgTask task = new LgTask(this._Task);
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(Filename);
            // The key is the file name without its extension, lower-cased: "FCCalib.xml" matches
            // the fixed entry fccalib, which is tagged as an action.
            if (this._VcInstructionList.Contains(fileNameWithoutExtension.ToLower()))
            {
                if (((string)this._VcInstructionList[fileNameWithoutExtension.ToLower()]) == "ActionInstruction")
                {
                    // DeleteInstructionDescription receives the file name in its original case,
                    // before the import is attempted.
                    task.DeleteInstructionDescription(fileNameWithoutExtension);
                    // Because of &&, ActionInstructionValid is checked only after a successful
                    // import.
                    if (this.ImportProcessDefinitionFile(Filename) && task.ActionInstructionValid(fileNameWithoutExtension))
                    {
                        MainClass.OutputLog(LogMessageSeverity.Information, this._Task.Name + ResManager.GetString("TEXT_COLON"), "Action instruction: " + fileNameWithoutExtension.ToString() + ResManager.GetString("TEXT_BLANK") + ResManager.GetString("MSG_OUTPUT_IMPORTED_SUCCEED"));
                        imported = true;
                    }
                    return imported;
                }
                MainClass.OutputLog(LogMessageSeverity.Error, this._Task.Name + ResManager.GetString("TEXT_COLON"), "Instruction: " + fileNameWithoutExtension.ToString() + " is not declared as an action instruction in VC.");
                return imported;
            }
            MainClass.OutputLog(LogMessageSeverity.Error, this._Task.Name + ResManager.GetString("TEXT_COLON"), "Action instruction: " + fileNameWithoutExtension.ToString() + " not found in VC.");
            return imported;
        }

        /// <summary>
        /// Returns true only when the file imports. The name must be in the table under either tag;
        /// for example, "FCPressL.xml" uses the fixed move entry fcpressl.
        /// </summary>
        public bool ImportMoveInstruction(string Filename)
        {
            bool imported = false;
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(Filename);
            if (this._VcInstructionList.Contains(fileNameWithoutExtension.ToLower()))
            {
                if (((string)this._VcInstructionList[fileNameWithoutExtension.ToLower()]) == "MoveInstruction")
                {
                    new LgTask(this._Task).DeleteInstructionDescription(fileNameWithoutExtension);
                    if (this.ImportProcessDefinitionFile(Filename))
                    {
                        MainClass.OutputLog(LogMessageSeverity.Information, this._Task.Name + ResManager.GetString("TEXT_COLON"), "Move instruction: " + fileNameWithoutExtension.ToString() + ResManager.GetString("TEXT_BLANK") + ResManager.GetString("MSG_OUTPUT_IMPORTED_SUCCEED"));
                        imported = true;
                    }
                }
                else if (((string)this._VcInstructionList[fileNameWithoutExtension.ToLower()]) == "ActionInstruction")
                {
                    // A name tagged as an action is still imported as a move after this warning; a
                    // name absent from the table is refused below.
                    MainClass.OutputLog(LogMessageSeverity.Warning, this._Task.Name + ResManager.GetString("TEXT_COLON"), "Instruction: " + fileNameWithoutExtension.ToString() + " might not be a move instruction.");
                    new LgTask(this._Task).DeleteInstructionDescription(fileNameWithoutExtension);
                    if (this.ImportProcessDefinitionFile(Filename))
                    {
                        MainClass.OutputLog(LogMessageSeverity.Information, this._Task.Name + ResManager.GetString("TEXT_COLON"), "Move instruction: " + fileNameWithoutExtension.ToString() + ResManager.GetString("TEXT_BLANK") + ResManager.GetString("MSG_OUTPUT_IMPORTED_SUCCEED"));
                        imported = true;
                    }
                }
                else
                {
                    MainClass.OutputLog(LogMessageSeverity.Error, this._Task.Name + ResManager.GetString("TEXT_COLON"), "Instruction: " + fileNameWithoutExtension.ToString() + " is not declared as a move instruction in VC.");
                }
            }
            else
            {
                MainClass.OutputLog(LogMessageSeverity.Error, this._Task.Name + ResManager.GetString("TEXT_COLON"), "Move instruction: " + fileNameWithoutExtension.ToString() + " not found in VC.");
            }
            return imported;
        }

        private void FillRoutineList()
        {
            // Cleared first, so the table holds only what this pass adds.
            this._VcInstructionList.Clear();
            if (this._Task != null)
            {
                RsIrc5Controller parent = this._Task.Parent as RsIrc5Controller;
                LgTask task = new LgTask(this._Task);
                // Controller descriptions are read only when the task's parent is an IRC5
                // controller whose system is started; otherwise the table holds just the fixed
                // names below.
                if ((parent != null) && (parent.SystemState == SystemState.Started))
                {
                    RsMoveInstructionDescription[] moveInstructionDescription = task.GetAllMoveInstructionDescription();
                    RsActionInstructionDescription[] actionInstructionDescription = task.GetAllActionInstructionDescription();
                    // Action names are added before move names, and an existing key is never
                    // overwritten, so a name declared as both keeps the ActionInstruction tag.
                    foreach (RsActionInstructionDescription actionDescription in actionInstructionDescription)
                    {
                        if (!this._VcInstructionList.Contains(actionDescription.Name.ToLower()))
                        {
                            this._VcInstructionList.Add(actionDescription.Name.ToLower(), "ActionInstruction");
                        }
                    }
                    foreach (RsMoveInstructionDescription moveDescription in moveInstructionDescription)
                    {
                        if (!this._VcInstructionList.Contains(moveDescription.Name.ToLower()))
                        {
                            this._VcInstructionList.Add(moveDescription.Name.ToLower(), "MoveInstruction");
                        }
                    }
                }
                // The fixed names are added whenever the task is not null, even if the controller
                // is stopped, and never replace a tag already read from the controller.
                if (!this._VcInstructionList.Contains("FCPress1C".ToLower()))
                {
                    this._VcInstructionList.Add("FCPress1C".ToLower(), "MoveInstruction");
                }
                if (!this._VcInstructionList.Contains("FCPress1L".ToLower()))
                {
                    this._VcInstructionList.Add("FCPress1L".ToLower(), "MoveInstruction");
                }
                if (!this._VcInstructionList.Contains("FCPress1LStart".ToLower()))
                {
                    this._VcInstructionList.Add("FCPress1LStart".ToLower(), "MoveInstruction");
                }
                if (!this._VcInstructionList.Contains("FCPressLEnd".ToLower()))
                {
                    this._VcInstructionList.Add("FCPressLEnd".ToLower(), "MoveInstruction");
                }
                if (!this._VcInstructionList.Contains("FCPressL".ToLower()))
                {
                    this._VcInstructionList.Add("FCPressL".ToLower(), "MoveInstruction");
                }
                if (!this._VcInstructionList.Contains("FCPressC".ToLower()))
                {
                    this._VcInstructionList.Add("FCPressC".ToLower(), "MoveInstruction");
                }
                if (!this._VcInstructionList.Contains("FCPressEnd".ToLower()))
                {
                    this._VcInstructionList.Add("FCPressEnd".ToLower(), "MoveInstruction");
                }
                if (!this._VcInstructionList.Contains("FCSpdChgAct".ToLower()))
                {
                    this._VcInstructionList.Add("FCSpdChgAct".ToLower(), "ActionInstruction");
                }
                if (!this._VcInstructionList.Contains("FCSpdChgDeact".ToLower()))
                {
                    this._VcInstructionList.Add("FCSpdChgDeact".ToLower(), "ActionInstruction");
                }
                if (!this._VcInstructionList.Contains("FCDeact".ToLower()))
                {
                    this._VcInstructionList.Add("FCDeact".ToLower(), "ActionInstruction");
                }
                if (!this._VcInstructionList.Contains("FCCalib".ToLower()))
                {
                    this._VcInstructionList.Add("FCCalib".ToLower(), "ActionInstruction");
                }
            }
        }

        private bool ImportProcessDefinitionFile(string FileName)
        {
            TextReader input = null;
            try
            {
                input = new StreamReader(FileName);
                XmlTextReader reader = new XmlTextReader(input);
                // With XmlResolver set to null, the reader does not fetch external resources that
                // the XML refers to.
                reader.XmlResolver = null;
                this._Task.ImportProcessDefinitions(reader);
                // The stream is closed on both the success and the failure path. Any exception,
                // whether from opening the file or from the import, is logged as a warning and
                // reported as false.
                input.Close();
                return true;
            }
            catch (Exception exception)
            {
                if (input != null)
                {
                    input.Close();
                }
                MainClass.OutputLog(LogMessageSeverity.Warning, this._Task.Name + ResManager.GetString("TEXT_COLON"), "Failed to import instruction description file: " + exception.Message);
                return false;
            }
        }
    }
}
