/*
 * Wraps an RsGenericDataDeclaration in a task so RAPID data can be created from a
 * PpGenericDataDescription, edited from one, and pushed to the virtual controller. The creating
 * constructor validates and builds the declaration, adds it to the task, picks its module from the
 * sync flags and logs the result. On failure the declaration stays null, which SyncDataToVc
 * checks. Two sync flags are kept as attributes on the declaration, with defaults taken from the
 * application's default data descriptions for the same data type. Create and Update share one
 * module rule: program-module sync keeps the given module, and process-data sync forces the task's
 * process-data module.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using System;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic {
	internal class LgGenericDataDeclaration	{
        public  	RsGenericDataDeclaration GenericDataDeclaration;

        const	string cKeySyncToProgramModule    = "ppKeySyncToProgramModule";
        const	string cKeySyncToProcDataModule   = "ppKeySyncToProcDataModule";

        LgTask LgTask;

        public LgGenericDataDeclaration() {
        }

        public LgGenericDataDeclaration(RsGenericDataDeclaration GenericDataDeclaration) {
            this.GenericDataDeclaration = GenericDataDeclaration;
            // The declaration's parent is cast to RsTask, so this constructor expects a
            // declaration that sits directly in a task.
            LgTask = new LgTask((RsTask)GenericDataDeclaration.Parent);
        }

        public LgGenericDataDeclaration(RsTask Task, PpGenericDataDescription DataDescription, string ModuleName, bool ShowUserMessage) {
            LgTask = new LgTask(Task);
            bool createdOk = pvCreateNewDataInstance(DataDescription);
            if(createdOk) {
                // Only reached when the name was valid and unused and building the declaration did
                // not throw.
                LgTask.Task.DataDeclarations.Add(GenericDataDeclaration);
                string moduleName;
                // An empty module name falls back to "Module1"; the sync flags below may still
                // replace it.
                if (ModuleName == string.Empty)	{ 
                    moduleName = "Module1";
                } else {
                    moduleName = ModuleName;
                }
                // Program-module sync wins when both flags are set, so the two stored attributes
                // end up either exclusive or both false. Process-data sync ignores the passed
                // module name.
                if(DataDescription.SyncToProgramModule) {
                    this.SyncToProgramModule = true;					
                    this.SyncToProcDataModule = false;
                } else if(DataDescription.SyncToProcDataModule) {
                    this.SyncToProgramModule  = false;
                    this.SyncToProcDataModule = true;
                    moduleName = LgTask.VcProcDataModuleName;
                } else {
                    this.SyncToProgramModule  = false;
                    this.SyncToProcDataModule = false;
                }
                GenericDataDeclaration.ModuleName = moduleName;

                string dataName = DataDescription.DataName;
                if (DataDescription.ArrayLength > 0)
                {
                    // Only the logged name carries the array length: DataName "wd" with length 5
                    // logs "wd{5}". The declaration itself was built with the plain name and a
                    // one-element length array.
                    dataName = DataDescription.DataName + "{" + DataDescription.ArrayLength.ToString() + "}";
                }
                // The ":= expression" part is logged only when an initial expression was given.
                if (DataDescription.Expression != string.Empty) 
                {
                    MainClass.OutputLog(LogMessageSeverity.Information, 
                                                LgTask.Task.Name, 
                                                ": Create data: "
                                                + GenericDataDeclaration.ModuleName + " " 
                                                + GenericDataDeclaration.StorageType.ToString() + "  " 
                                                + GenericDataDeclaration.DataType + "  "
                                                + dataName + " := " + GenericDataDeclaration.InitialExpression
                                                + ".");
                } else
                {
                    MainClass.OutputLog(LogMessageSeverity.Information, 
                                                LgTask.Task.Name, 
                                                ": Create data: "
                                                + GenericDataDeclaration.ModuleName + " " 
                                                + GenericDataDeclaration.StorageType.ToString() + "  " 
                                                + GenericDataDeclaration.DataType + "  "
                                                + dataName
                                                + ".");
                }
            } else {
                // Also clears a declaration that pvCreateNewDataInstance may have assigned before
                // a later property set threw, so a failed create always leaves null here.
                GenericDataDeclaration = null;
                if (ShowUserMessage) {
                    // Shown only when the caller asks for it; the message reports the name as an
                    // invalid RAPID name.
                    new UserMessage(DataDescription.DataName, UserMessage.eType.InvalidRapidName);
                }
            }
        }

        public LgGenericDataDeclaration(RsTask Task, string DataType, string DataName) {
            LgTask = new LgTask(Task);
            GenericDataDeclaration = LgTask.FindGenericDataByTypeAndName(DataType, DataName);
        }


        public bool SyncToProgramModule {
            get	{ 			
                bool d = false;
                //check default attribute
                DRAVEVIO.Robotics.RSPP.Machining.PpGenericDataDescription dataInfo = DRAVEVIO.Robotics.RSPP.Machining.ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.FindFirstGenericDataByDataType(GenericDataDeclaration.DataType);
                if (dataInfo != null ) d = dataInfo.SyncToProgramModule;
                // Requires GenericDataDeclaration to be set; it is null after a failed create.
                return (ObjAttributes.ReadBool(GenericDataDeclaration, cKeySyncToProgramModule, d));
            }
            set { ObjAttributes.WriteBool(GenericDataDeclaration, cKeySyncToProgramModule, value); }
        }


        public bool SyncToProcDataModule {
            get	{ 			
                bool d = false;
                //check default attribute
                DRAVEVIO.Robotics.RSPP.Machining.PpGenericDataDescription dataInfo = DRAVEVIO.Robotics.RSPP.Machining.ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.FindFirstGenericDataByDataType(GenericDataDeclaration.DataType);
                if (dataInfo != null ) d = dataInfo.SyncToProcDataModule;
                // For unknown types the fallback description has this flag true, so such data
                // reads as process-data synced until an attribute is written.
                return (ObjAttributes.ReadBool(GenericDataDeclaration, cKeySyncToProcDataModule, d));
            }
            set { ObjAttributes.WriteBool(GenericDataDeclaration, cKeySyncToProcDataModule, value); }
        }


        public bool IsProgramManagerData {
            get	{
                // Resolves to the description's type test, which depends only on DataType, so
                // menudata, partdata and partadv give true even for types missing from the
                // settings.
                DRAVEVIO.Robotics.RSPP.Machining.PpGenericDataDescription dataInfo = DRAVEVIO.Robotics.RSPP.Machining.ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.FindFirstGenericDataByDataType(GenericDataDeclaration.DataType);
                if (dataInfo != null )  return dataInfo.IsProgramManagerData;
                
                return false;
            }
        }

        public bool CreateNewFromDefaults(string DataType, string DataName) {
            if (DRAVEVIO.Robotics.RSPP.Machining.ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.ContainsDataType(DataType)) {	//if known dataType then use default data info
                PpGenericDataDescription newDataInfo = DRAVEVIO.Robotics.RSPP.Machining.ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.FindFirstGenericDataByDataType(DataType);
                newDataInfo.DataName = DataName;	//overwrite dataName
                return false;
            } else {	//unknown dataType then return empty expression
                return false;
            }
        }


        public void Update(PpGenericDataDescription DataDescription) {
            // Uses the module name held in the description itself.
            Update(DataDescription, DataDescription.ModuleName);
        }

        public void Update(PpGenericDataDescription DataDescription, string ModuleName) {
            // Renames only when the new name differs and is a valid RAPID name not already used in
            // the task; otherwise the old name stays and no message is given.
            if(DataDescription.DataName != GenericDataDeclaration.Name && LgTask.IsValidRapidNameNotInUse(DataDescription.DataName)) {
                GenericDataDeclaration.Name = DataDescription.DataName;
            }
            // An empty expression keeps the current initial value instead of clearing it.
            if (DataDescription.Expression != string.Empty)	{
                GenericDataDeclaration.InitialExpression = DataDescription.Expression;
            }

            string moduleName;
            if (ModuleName == string.Empty) {
                moduleName = "Module1";
            } else {
                moduleName = ModuleName;
            }

            // Same module rule as creation: process-data sync overrides the module name with the
            // task's process-data module.
            if(DataDescription.SyncToProgramModule) {
                SyncToProgramModule = true;					
                SyncToProcDataModule = false;
            } else if(DataDescription.SyncToProcDataModule) {
                SyncToProgramModule = false;
                SyncToProcDataModule = true;
                moduleName = LgTask.VcProcDataModuleName;
            } else {
                SyncToProgramModule = false;
                SyncToProcDataModule = false;
            }

            GenericDataDeclaration.ModuleName =	moduleName;
            // The int is cast straight to RapidStorageType, so it must hold a value of that enum.
            GenericDataDeclaration.StorageType = (RapidStorageType)DataDescription.RapidStorageType;
        }

        public void SyncDataToVc() {
            if(GenericDataDeclaration != null) {
                RsIrc5Controller controller = (RsIrc5Controller)LgTask.Task.Parent;
                try {
                    GenericDataDeclaration.Synchronize = true;
                    System.Collections.Generic.List<SyncLogMessage> syncMessages = new 
                        System.Collections.Generic.List<SyncLogMessage>();
                    // Syncs only this one item, addressed as "Module/Name", from the station to
                    // the controller task. The messages collected in syncMessages are then logged
                    // together.
                    LgTask.Task.SyncData(
                        GenericDataDeclaration.ModuleName+"/"+
                        GenericDataDeclaration.Name, 
                        SyncDirection.FromRobotStudio, syncMessages);
                    MainClass.CreateSyncToVcLogMessage(LgTask.Task.Name + ": " 
                        + GenericDataDeclaration.ModuleName, syncMessages, false);

                } catch(Exception e) {
                    // Exceptions are logged as errors with the full exception text and are not
                    // rethrown.
                    MainClass.OutputLog(LogMessageSeverity.Error, LgTask.Task.Name + ": "
                        + this.GenericDataDeclaration.ModuleName, "synchronize to VC failed. " + e.ToString());
                }
            } else {
                // Reached after a failed create, since the creating constructor leaves the
                // declaration null.
                MainClass.OutputLog(LogMessageSeverity.Error, LgTask.Task.Name, "synchronize to VC failed.");
            }
        }


        //------------------------------------------ private methods  ------------------------------------------------
        private bool pvCreateNewDataInstance(PpGenericDataDescription DataDescription) {
            // The name check comes first, so an invalid or already used name returns false without
            // building anything.
            if (LgTask.IsValidRapidNameNotInUse(DataDescription.DataName))    {
                try {
                    // A positive length builds a one-dimensional array of that size; zero or a
                    // negative length builds a single value.
                    if (DataDescription.ArrayLength > 0) {
                        int[] lengthArray = new int[1];
                        lengthArray[0] = DataDescription.ArrayLength;
                        GenericDataDeclaration = new RsGenericDataDeclaration(DataDescription.DataName, DataDescription.DataType, lengthArray);
                    } else {
                        GenericDataDeclaration = new RsGenericDataDeclaration(DataDescription.DataName, DataDescription.DataType);
                    }
                    if (DataDescription.Expression != string.Empty) {
                        GenericDataDeclaration.InitialExpression = DataDescription.Expression;
                    }
                    GenericDataDeclaration.StorageType = (RapidStorageType)DataDescription.RapidStorageType;
                    GenericDataDeclaration.Synchronize = true;
                    return true;
                } catch(Exception ex) {
                    // Exceptions from building the declaration or setting its properties end here
                    // and become false.
                    MainClass.OutputLog(LogMessageSeverity.Error, "Failed to create generic data declaration.", ex.Message);
                    return false;
                }
            } else {
                return false;
            }
        }
    }
}
