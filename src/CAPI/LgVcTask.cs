/*
 * Wraps one RAPID task of a virtual controller, found by name when the object is built, and offers
 * module and procedure queries, enable switching, program and module loading, module removal and
 * export on it. The program-building methods write a temporary .pgf XML program file and its
 * module files into the system temp folder through pvCreateModule, then pass the .pgf to
 * LoadProgramFromFile, the one place where program loads reach the controller. Loads need RAPID
 * mastership and stopped execution, and each delete or load is followed by a one-second pause.
 * Most failures are logged through MainClass and reported as return values rather than thrown, so
 * callers should check the bool results.
 */
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RobotStudio;
using System.Threading;

namespace DRAVEVIO.Robotics.RSPP.Machining.CAPI
{
	/// <summary>
	/// All controller access goes through the task handle found at construction and the controller
	/// it came from, so one instance serves exactly one task for its lifetime.
	/// </summary>
	internal class LgVcTask
    {
        /// <summary>
        /// Null when no task matched the name given to the constructor; the methods below
        /// dereference it directly, so the task name must exist on the controller.
        /// </summary>
        public DRAVEVIO.Robotics.Controllers.RapidDomain.Task VcTask;
        /// <summary>
        /// Kept for RAPID-domain operations such as mastership requests, execution status and task
        /// lookup.
        /// </summary>
        private DRAVEVIO.Robotics.Controllers.Controller _VirtController;

        //'TASK'
        public LgVcTask(Controller VirtController, string TaskName)
        {
            // Must be assigned before the lookup, because pvFindTaskByName reads the controller
            // from this field.
            _VirtController = VirtController;
            VcTask = pvFindTaskByName(TaskName);
        }

        //'TASK'
        private DRAVEVIO.Robotics.Controllers.RapidDomain.Task pvFindTaskByName(string TaskName)
        {
            // Fetches all tasks from the controller on each call; the lookup runs only once, from
            // the constructor.
            DRAVEVIO.Robotics.Controllers.RapidDomain.Task[] DRAVEVIOTasks = _VirtController.Rapid.GetTasks();
            for (int i=0; i < DRAVEVIOTasks.Length; i++)
            {
                // Case-sensitive exact match; the first task with that name wins, and no match
                // falls through to null.
                if((DRAVEVIOTasks[i]).Name == TaskName)
                {
                    return DRAVEVIOTasks[i];
                }
            }
            return null;           
        }

        //Return true when the module belongs to the RAPID program,
        //Return false when the module not exists
        public bool ContainsModule(string ModuleName)
        {
            bool RetVal = false;
       
            Module[] Modules;

            // Searches every module of the task, whether system, encoded or view-only.
            Modules = VcTask.GetModules();
            foreach (Module m in Modules)
            {
                // Case-insensitive comparison, so "MPPTEMPSIM" matches "mPpTempSim"; RemoveModule,
                // by contrast, compares case-sensitively.
                if (m.Name.ToLower() == ModuleName.ToLower())
                {
                    RetVal = true;
                    //End Loop!
                    break;
                }
            }
            return RetVal;
        }

        //Return true when the procedure belongs to the RAPID program,
        //Return false when the procedure not exists
        public bool ContainsProcedure(string ProcedureName, bool SearchClosedModules, bool IncludeSystemModules) 
        {
            bool RetVal = false;
 
            Module[] modules;
            modules = VcTask.GetModules();
            foreach (Module m in modules)
            {
                // Non-short-circuit operators, so pvIsOpenModule runs for every module. A module
                // is searched when it is open or closed modules are wanted, and when it is not a
                // system module or system modules are wanted. With both flags false, as
                // ExportRAPIDProgram passes them, only open user modules are searched.
                if ((pvIsOpenModule(m) | SearchClosedModules) & (!(m.IsSystem) | IncludeSystemModules))
                {
                    RapidSymbolSearchProperties srchProp = new RapidSymbolSearchProperties();
                    // Asks for procedure symbols that are global and declared directly in this
                    // module, without descending into nested blocks.
                    srchProp.SearchMethod = SymbolSearchMethod.Block;
                    srchProp.GlobalSymbols = true;
                    srchProp.Recursive = false;
                    srchProp.Types = SymbolTypes.Procedure;
                    // Returns null instead of throwing when the search fails, so a module that
                    // cannot be searched is skipped rather than ending the whole check.
                    RapidSymbol[] syms = pvGetRapidSymbolsInModule(m, srchProp, string.Empty, string.Empty);
                    if (syms != null)
                    {
                        foreach (RapidSymbol r in syms)
                        {
                            try
                            {
                                // Case-insensitive, so "Main" and "main" both count. The loop does
                                // not stop at a match, so every remaining symbol and module is
                                // still visited.
                                if (r.Name.ToLower() == ProcedureName.ToLower())
                                {
                                    RetVal = true;
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // A symbol that fails to read is only logged; the search goes on
                                // and the result stays whatever earlier matches set.
                                MainClass.OutputLogDebug(VcTask.Name + " SearchTaskForProcName Error: ", ex.Message);                                
                            }
                        }   
                    }
                }
            }
            return RetVal;
        }

        //Set the RAPID enable to true/false
        public Boolean SetEnable(bool Enabled)
        {
            bool RetVal = false;

            try
            {
                // Mastership is requested only when the value actually has to change, so the call
                // costs nothing when the task is already in the wanted state.
                if (VcTask.Enabled != Enabled)
                {
                    using (DRAVEVIO.Robotics.Controllers.Mastership.Request(_VirtController.Rapid))
                    {

                        VcTask.Enabled = Enabled;
                        // True means the task is now in the requested state, whether it was
                        // changed here or already set; false comes only from an exception.
                        RetVal = true;
                    }
                }
                else
                {
                    RetVal = true;
                }
            }
            catch (System.Exception ex)
            {
                // The failure is logged and false is returned; the task's previous Enabled value
                // is left as it was.
                MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Set enable to: " + Enabled.ToString() + " failed", ex.Message);
            }

            return RetVal;
        }

        //Create a RAPID program file with the modules of the list
        //and load it into the virtual controller
        public void LoadEmptyProgram(string ProgramName, PpModuleInfoList ModuleList, bool UnloadProgramFirst)
        {
            // Double-quote character, used to build the XML attribute values in the .pgf file.
            char q = '\u0022';
            string TempPath = System.IO.Path.GetTempPath();
            // Program file path is the temp folder plus the program name, so ProgramName "Prog1"
            // gives "<temp>Prog1.pgf"; an old file with that name is deleted first.
            string mProgramFile = TempPath + ProgramName + ".pgf";

            //Delete RAPID Program File
            pvDeleteFile(mProgramFile);

            // create the PPT programm file
            System.IO.TextWriter ProgramFile = new System.IO.StreamWriter(mProgramFile);

            try
            {
                // The .pgf is an XML list of the module files that make up the program, with main
                // as the entry routine.
                ProgramFile.WriteLine("<?xml" + " version=" + q + "1.0" + q + " encoding=" + q + "ISO-8859-1" + q + "?>");
                ProgramFile.WriteLine("<Program entry=" + q + "main" + q + ">");
                if (ModuleList.Count > 0)
                {
                    for (int i = 0; i < ModuleList.Count; i++)
                    {
                        // Each module file is written into the same temp folder so the .pgf can
                        // name it by bare file name.
                        pvCreateModule(TempPath, ModuleList[i]);
                        ProgramFile.WriteLine("  <Module>" + ModuleList[i].Name + ModuleList[i].FileExtension + "</Module>");
                    }
                }
                ProgramFile.WriteLine("</Program>");
                ProgramFile.Close();

                // Load failure is only logged; this method returns nothing, so callers get no
                // signal of success.
                if (!LoadProgramFromFile(mProgramFile, UnloadProgramFirst))
                {
                    MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Load empty program, ", "failed");
                }
            }
            catch (System.Exception ex)
            {
                // Closes the writer when an exception stops the listing early; on the normal path
                // it was already closed before the load so the controller can read a complete
                // file.
                if (ProgramFile != null)
                {
                    ProgramFile.Close();
                }
                MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Load empty program, ", ex.Message);
            }
        }

        //Load a RAPID program from the hard disk -
        public bool LoadProgramFromFile(string FileName, bool UnloadProgramFirst)
        {
            bool RetVal = false;

            // A missing file returns false at once, without a log entry.
            if (System.IO.File.Exists(FileName))
            {
                try
                {
                    // When this client already holds mastership, no new request is made. Otherwise
                    // the else branch below does the same steps inside a scoped request that is
                    // released when the using block ends.
                    if (_VirtController.Rapid.IsMaster)
                    {

                        // Programs are loaded only while RAPID execution is stopped; any other
                        // status is logged and false returned.
                        if (_VirtController.Rapid.ExecutionStatus == (ExecutionStatus.Stopped))
                        {
                            if (UnloadProgramFirst) 
                            {
                                // With UnloadProgramFirst the whole current program is deleted
                                // first, then a one-second pause gives the controller time to
                                // settle.
                                VcTask.DeleteProgram();
                                Thread.Sleep(1000);
                            }
                            // Replace mode replaces the task's program with the one listed in the
                            // file, and another one-second pause follows the load.
                            VcTask.LoadProgramFromFile(FileName, RapidLoadMode.Replace);
                            Thread.Sleep(1000);
                            RetVal = true;
                        }
                        else
                        {
                            MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + " Load program from file failed: ", "Wrong execution status: " + _VirtController.Rapid.ExecutionStatus.ToString());
                        }
                    }
                    else
                    {
                        using (DRAVEVIO.Robotics.Controllers.Mastership.Request(_VirtController.Rapid))
                        {
                            if (_VirtController.Rapid.ExecutionStatus == (ExecutionStatus.Stopped))
                            {
                                if (UnloadProgramFirst)
                                {
                                    VcTask.DeleteProgram();
                                    Thread.Sleep(1000);
                                }
                                VcTask.LoadProgramFromFile(FileName, RapidLoadMode.Replace);
                                Thread.Sleep(1000);
                                RetVal = true;
                            }
                            else
                            {
                                MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + " Load program from file failed: ", "Wrong execution status: " + _VirtController.Rapid.ExecutionStatus.ToString());
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Load program from file failed. ", ex.Message);
                }
            }
            return RetVal;
        }

        //Load a RAPID module from the hard disk -
        public bool LoadModuleFromFile(string FileName)
        {
            // Unlike LoadProgramFromFile this always requests mastership, even when this client
            // already holds it.
            bool RetVal = false;
            if (System.IO.File.Exists(FileName))
            {
                try
                {
                    using (DRAVEVIO.Robotics.Controllers.Mastership.Request(_VirtController.Rapid))
                    {
                        if (_VirtController.Rapid.ExecutionStatus == (ExecutionStatus.Stopped))
                        {
                            // Replace mode swaps in the module from the file. As with program
                            // loads, execution must be stopped, and a one-second pause follows.
                            VcTask.LoadModuleFromFile(FileName, RapidLoadMode.Replace);
                            Thread.Sleep(1000);
                            RetVal = true;
                        }
                        else
                        {
                            // The log text refers to a calibration module, but the method loads
                            // whatever module file it is given.
                            MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Load calibration module from file failed.", "Wrong execution status: " + _VirtController.Rapid.ExecutionStatus.ToString());
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Load calibration module from file failed.", ex.Message);
                }
            }
            return RetVal;
        }

        //Save the RAPID program in the folder FilePath as the program ProgramName:
        //the program file ProgramName.pgf and its module files
        public Boolean SaveProgram(string FilePath, string ProgramName)
        {
            bool RetVal = false;
            // The controller names the program file after the task's program, so the program is
            // saved into an empty temp folder first and its one program file copied under the
            // requested name; module files keep their names.
            string TempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PpSave_" + VcTask.Name);
            try
            {
                if (System.IO.Directory.Exists(TempPath))
                {
                    System.IO.Directory.Delete(TempPath, true);
                }
                VcTask.SaveProgramToFile(TempPath);

                System.IO.Directory.CreateDirectory(FilePath);
                foreach (string file in System.IO.Directory.GetFiles(TempPath))
                {
                    string name = System.IO.Path.GetExtension(file).ToLower() == ".pgf" ? ProgramName + ".pgf" : System.IO.Path.GetFileName(file);
                    System.IO.File.Copy(file, System.IO.Path.Combine(FilePath, name), true);
                }
                System.IO.Directory.Delete(TempPath, true);
                RetVal = true;
            }
            catch (System.Exception ex)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Failed to save program " + ProgramName + ".", ex.Message);
            }
            return RetVal;
        }

        //Save the RAPID program at the path filePath
        //when the program contains a main procedure
        public Boolean ExportRAPIDProgram(string filePath)
        {
            // False is returned both when main is missing and when saving throws; each case is
            // logged with its own reason.
            bool RetVal = false;          

            //Check if there's main procedure before exporting
            if (ContainsProcedure("main", false, false))
            {
                try
                {
                    //Create new directory if not exist
                    System.IO.Directory.CreateDirectory(filePath);

                    //Save RAPID program
                    VcTask.SaveProgramToFile(filePath);

                    RetVal = true;
                }
                catch (System.Exception ex)
                {
                    MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Failed to export RAPID program.", ex.Message);
                }
            }
            else
            {
                MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Failed to export RAPID program.", "Main procedure is missing.");
            }

            return RetVal;
        }

        //Create an empty module named "mPpTempSim"
        //Create a RAPID program named ProgramName and add the TmpSim procedure to main
        //Load this program into the virtual controller
        //Delete the module mPpTempSim from the RAPID system
        //The RAPID program remains with the name ProgramName
        public Boolean SetProgramName(string ProgramName)
        {
            // RetVal turns false when an exception is thrown or the load fails; a failed load is
            // also logged.
            bool RetVal = true;
            char q = '\u0022';

            // Same argument pattern as GetModuleInfoList uses: a non-system module with the third
            // flag true, the value given there to open modules. With no procedure or data set
            // here, pvCreateModule writes an empty module.
            ppModuleInfo ppModuleInfo = new ppModuleInfo("mPpTempSim", false, true);           
            
            string TempPath = System.IO.Path.GetTempPath();
            string mProgramFile = TempPath + ProgramName + ".pgf";

            // Overwrites any earlier .pgf of the same name, since the file name depends only on
            // ProgramName.
            pvDeleteFile(mProgramFile);
            System.IO.TextWriter ProgramFile = new System.IO.StreamWriter(mProgramFile);

            try
            {
                ProgramFile.WriteLine("<?xml" + " version=" + q + "1.0" + q + " encoding=" + q + "ISO-8859-1" + q + "?>");
                ProgramFile.WriteLine("<Program entry=" + q + "main" + q + ">");

                pvCreateModule(TempPath, ppModuleInfo);
                ProgramFile.WriteLine("  <Module>" + ppModuleInfo.Name + ppModuleInfo.FileExtension + "</Module>");
                ProgramFile.WriteLine("</Program>");

                ProgramFile.Close();

                // Loaded without unloading first; Replace mode still swaps the program. The
                // temporary module is removed only when the load succeeded, and on failure it is
                // not loaded at all.
                if (LoadProgramFromFile(mProgramFile, false))
                {
                    RemoveModule("mPpTempSim");
                }
                else
                {
                    MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Set program name failed.", "");
                    RetVal = false;
                }
            }
            catch (System.Exception ex)
            {
                if (ProgramFile != null)
                {
                    ProgramFile.Close();
                }

                RetVal = false;
                MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Failed to set program name.", ex.Message);
            }

            return RetVal;
        }

        /// <summary>
        /// Only does work when mPpTempSim is present in the task; otherwise it returns without
        /// touching any file or the controller.
        /// </summary>
        public void RemovePpTempSimulationModule(string ProgramName)
        {
            char q = '\u0022';
            
            //Only when the module exists
            if (ContainsModule("mPpTempSim"))
            {
                ppModuleInfo ppModuleInfo = new ppModuleInfo("mPpTempSim", false, true);
                string TempPath = System.IO.Path.GetTempPath();
                // Same steps as SetProgramName: reload a program named ProgramName holding only an
                // empty mPpTempSim module, then remove that module, so the task's program takes
                // that name again and keeps its other modules.
                string mProgramFile = TempPath + ProgramName + ".pgf";

                pvDeleteFile(mProgramFile);
                System.IO.TextWriter ProgramFile = new System.IO.StreamWriter(mProgramFile);

                try
                {
                    ProgramFile.WriteLine("<?xml" + " version=" + q + "1.0" + q + " encoding=" + q + "ISO-8859-1" + q + "?>");
                    ProgramFile.WriteLine("<Program entry=" + q + "main" + q + ">");

                    pvCreateModule(TempPath, ppModuleInfo);
                    ProgramFile.WriteLine("  <Module>" + ppModuleInfo.Name + ppModuleInfo.FileExtension + "</Module>");
                    ProgramFile.WriteLine("</Program>");

                    ProgramFile.Close();
                    if (LoadProgramFromFile(mProgramFile, false))
                    {
                        RemoveModule("mPpTempSim");
                    }
                    else
                    {
                        // Errors here are only logged; nothing is returned, so callers cannot tell
                        // whether the module is still present.
                        MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Load program from file: " + mProgramFile + " ", "failed.");
                    }
                }
                catch (System.Exception ex)
                {
                    if (ProgramFile != null)
                    {
                        ProgramFile.Close();
                    }
                    MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Failed to load empty program.", ex.Message);
                }
            }
        }

        //Create a RAPID program named ProgramName whose entry is the procedure of ModuleInfo
        //Load this program with the module ModuleInfo into the virtual controller
        public bool LoadTempSimProgram(string ProgramName, ppModuleInfo ModuleInfo)
        {
            char q = '\u0022';
            // True only when LoadProgramFromFile reports success; file-writing exceptions and load
            // failures both give false.
            bool RetVal = false; 

            string TempPath = System.IO.Path.GetTempPath();
            string mProgramFile = TempPath + ProgramName + ".pgf";

            pvDeleteFile(mProgramFile);
            System.IO.TextWriter ProgramFile = new System.IO.StreamWriter(mProgramFile);

            try
            {
                ProgramFile.WriteLine("<?xml" + " version=" + q + "1.0" + q + " encoding=" + q + "ISO-8859-1" + q + "?>");
                // The program's entry routine is the module's procedure rather than main, so the
                // loaded program starts directly in that procedure.
                ProgramFile.WriteLine("<Program entry=" + q + ModuleInfo.ProcedureInfo.ProcedureName + q + ">");

                // The procedure name and its body lines must already be set on ModuleInfo, because
                // pvCreateModule writes the PROC block from them.
                pvCreateModule(TempPath, ModuleInfo);
                ProgramFile.WriteLine("  <Module>" + ModuleInfo.Name + ModuleInfo.FileExtension + "</Module>");

                ProgramFile.WriteLine("</Program>");
                ProgramFile.Close();

                if (LoadProgramFromFile(mProgramFile, false))
                {
                    RetVal = true;
                }
            }
            catch (System.Exception ex)
            {
                if (ProgramFile != null)
                {
                    ProgramFile.Close();                   
                }
                MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Failed to load temporary program.", ex.Message);
            }

            return RetVal;
        }

        /// <summary>
        /// Deletes at most one module, the first whose name matches case-sensitively; an unknown
        /// name does nothing and logs nothing.
        /// </summary>
        public void RemoveModule(string ModuleName)
        {
            try
            {
                Module[] modules;

                // Reuses mastership already held by this client; otherwise it takes it only for
                // the search and delete, like LoadProgramFromFile.
                if (_VirtController.Rapid.IsMaster)
                {
                    modules = VcTask.GetModules();
                    foreach (Module m in modules)
                    {
                        if (m.Name == ModuleName)
                        {
                            m.Delete();
                            break;
                        }
                    }
                }
                else
                {
                    using (DRAVEVIO.Robotics.Controllers.Mastership.Request(_VirtController.Rapid))
                    {
                        modules = VcTask.GetModules();
                        foreach (Module m in modules)
                        {
                            if (m.Name == ModuleName)
                            {
                                m.Delete();
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures are logged and swallowed, so callers such as SetProgramName keep going
                // even if the module stays loaded.
                MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Remove module: " + ModuleName + " failed.", ex.Message);
            }
        }

        //Return a list with all actual modules informations
        public PpModuleInfoList GetModuleInfoList()
        {
            // Builds a fresh list on every call with one entry per module, in the order the task
            // reports them.
            PpModuleInfoList ModuleInfoList = new PpModuleInfoList();

            Module[] Modules;

            Modules = VcTask.GetModules();
            foreach (Module m in Modules)
            {
                // Uses the same four flags as pvIsOpenModule: any of them marks the entry as not
                // open, passing false as the third argument.
                if (m.IsEncoded | m.IsNoView | m.IsReadOnly | m.IsViewOnly)
                {
                    ModuleInfoList.Add(new ppModuleInfo(m.Name, m.IsSystem, false));
                }
                else
                {
                    ModuleInfoList.Add(new ppModuleInfo(m.Name, m.IsSystem, true));
                }
            }

            return ModuleInfoList;
        }

        /// <summary>
        /// Public entry to pvCreateModule, letting callers write a module file into a folder of
        /// their choice without loading it.
        /// </summary>
        public void CreateModule(string path, ppModuleInfo info)
        {
            pvCreateModule(path, info);
        }

        //Create a module file in the given path
        //All generiv data and the content of the procedure must be reserved before calling
        private void pvCreateModule(string Path, ppModuleInfo ModuleInfo)
        {
            // System modules get .sys and all others .mod; the .pgf listing uses
            // ModuleInfo.FileExtension instead of this value.
            string FileExt = ".mod";
            if (ModuleInfo.IsSystem)
            {
                FileExt = ".sys";
            }
            // A backslash is always inserted, so the file lands directly inside Path under the
            // module name.
            string ModuleFile = Path + "\\" + ModuleInfo.Name + FileExt;
            pvDeleteFile(ModuleFile);
            System.IO.TextWriter objFile = null;
            try
            {
                objFile = new System.IO.StreamWriter(ModuleFile);

                // Resource modules are copied as text from the resources, and only the configured
                // calibration data module has one; for any other resource module, or an empty
                // text, nothing is written.
                if (ModuleInfo.IsResourceFile) 
                {
                    if (ModuleInfo.Name == AppSettings.Global.VcSettings.DefaultCalibDataModuleName)
                    {
                        string CalibModuleStr = ResManager.GetTextFile("FILE_CALIBRATION_MODULE");

                        if (CalibModuleStr != "")
                        {
                            objFile.Write(CalibModuleStr);
                            objFile.Close();
                        }
                    }

                }
                else
                {
                    // RAPID module file header, which must come before the MODULE line.
                    objFile.WriteLine("%%%");                              //Header      
                    objFile.WriteLine("  VERSION: 1");
                    objFile.WriteLine("  LANGUAGE: ENGLISH");
                    objFile.WriteLine("%%%");                     

                    //Write module tag
                    if (ModuleInfo.IsSystem & !ModuleInfo.IsOpen)
                    {
                        objFile.WriteLine("MODULE " + ModuleInfo.Name + " (SYSMODULE,VIEWONLY)"); 
                    }
                    else if (ModuleInfo.IsSystem)
                    {
                        objFile.WriteLine("MODULE " + ModuleInfo.Name + " (SYSMODULE)");  
                    }
                    else
                    {
                        objFile.WriteLine("MODULE " + ModuleInfo.Name);                        
                    }

                    //Write comment
                    if (ModuleInfo.Comment != string.Empty)
                    {
                        // The comment becomes a single RAPID comment line, so it must not contain
                        // line breaks.
                        objFile.WriteLine("! " + ModuleInfo.Comment);                      
                    }

                    //Write generic datas
                    if (ModuleInfo.ModuleGenericDatas.List.Count > 0)
                    {
                        for (int i = 0; i < ModuleInfo.ModuleGenericDatas.List.Count; i++)
                        {
                            // Each data declaration gets a semicolon appended, so entries must be
                            // stored without one; "VAR num n := 0" is written as "VAR num n :=
                            // 0;".
                            objFile.WriteLine(ModuleInfo.ModuleGenericDatas.List[i] + ";");
                        }
                    }

                    //Write procedure tag
                    if (ModuleInfo.ProcedureInfo.ProcedureName != string.Empty)
                    {
                        // The procedure block is written only when a name is set. With name
                        // "TmpSim" and one body line "MoveAbsJ jp,v100,fine,tool0", the output is
                        // "PROC TmpSim()", "  MoveAbsJ jp,v100,fine,tool0;" and "ENDPROC".
                        objFile.WriteLine("PROC " + ModuleInfo.ProcedureInfo.ProcedureName + "()");

                        //Write RAPID procedure block
                        for (int i = 0; i < ModuleInfo.ProcedureInfo.List.Count; i++)
                        {
                            objFile.WriteLine("  " + ModuleInfo.ProcedureInfo.List[i] + ";");
                        }

                        objFile.WriteLine("ENDPROC");
                    }	

                    objFile.WriteLine("ENDMODULE");                          
                    objFile.Close();
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged and not thrown, so callers go on to list a module file that
                // may be missing or incomplete.
                MainClass.OutputLog(LogMessageSeverity.Error, VcTask.Name + ": Failed to create module.", ex.Message);
            }
            finally
            {
                if (objFile != null)
                {
                    objFile.Close();
                }
            }
        }

        //Help Func
        //Return true if the module is an open RAPID module
        private bool pvIsOpenModule(Module m)
        {
            // A module is open only when it is not encoded, no-view, read-only or view-only; any
            // one of these flags makes it closed.
            if (m.IsEncoded | m.IsNoView | m.IsReadOnly | m.IsViewOnly)
            {
                return false;
            }
            return true;
        }

        //Delete file without conform
        private static void pvDeleteFile(string FileName)
        {
            // A missing file is not an error. A delete that fails is logged and not thrown, so
            // callers go on to reopen the same path.
            try
            {
                if (System.IO.File.Exists(FileName))
                {
                    System.IO.File.Delete(FileName);
                }
            }
            catch (System.Exception ex)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, "Failed to delete file.", ex.Message);
            }
        }

        //Help Func
        //Search Rapid Symbols in Module - no error will occur
        private DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbol[] pvGetRapidSymbolsInModule(Module Module, RapidSymbolSearchProperties SearchProperties, string DataType, string SearchExpression)
        {
            try
            {
                // Searches only this module's symbols, using the given properties, data type and
                // search expression.
                return Module.SearchRapidSymbol(SearchProperties, DataType, SearchExpression);
            }
            catch
            {
                // Any exception becomes null, so every caller must check for null before looping
                // over the result, as ContainsProcedure does.
                return null;
            }
        }
    }
}
