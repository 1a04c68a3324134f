/*
 * Creates or updates generic RAPID data declarations in a robot task, wrapped in an LgTask, from
 * PpGenericDataDescription objects, and writes each creation or change to the output log.
 * UpdateGenericData brings an existing declaration's module, storage type and initial expression
 * in line with the description, or prepares the sync flags and hands a new one to CreateNew.
 * CreateNewDefaultData takes the first default description for a data type, gives it the requested
 * name and also goes through CreateNew. The sync flags decide the module shown in the log:
 * ProgramData, ProcessData or the declaration's own module name.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;

namespace DRAVEVIO.Robotics.RSPP.Machining.GenericData
{
  internal class CreateGenericData
  {
    #region Data members
    private LgTask _LgTask;    
    #endregion Data members

    #region Constructors
    public CreateGenericData(RsTask Task)
    {
      _LgTask = new LgTask(Task);
    }

    #endregion Constructors

    #region Public Methods
    /// <summary>
    /// Returns true when an existing declaration was found and reconciled, when a new one was
    /// created, or when an undeclared robtarget or jointtarget is skipped, and false when a
    /// declared item can't be found by type and name or creation fails.
    /// </summary>
    public bool UpdateGenericData(PpGenericDataDescription GenericDataDescription, bool IsSystemModule)
    {
      if (_LgTask.DataDeclared(GenericDataDescription.DataName, GenericDataDescription.DataType, false, true))
      {
        bool RDADataChanged = false;
        RsGenericDataDeclaration dd = _LgTask.FindGenericDataByTypeAndName(GenericDataDescription.DataType, GenericDataDescription.DataName);
        if (dd != null)
        {
          LgGenericDataDeclaration LgDD = new LgGenericDataDeclaration(dd);

          // For a system module whose module differs from the description, the declaration is
          // moved there and both sync flags are cleared.
          if (IsSystemModule && LgDD.GenericDataDeclaration.ModuleName != GenericDataDescription.ModuleName)
          {
            RDADataChanged = true;
            LgDD.SyncToProgramModule = false;
            LgDD.SyncToProcDataModule = false;
            LgDD.GenericDataDeclaration.ModuleName = GenericDataDescription.ModuleName;
          }
          // This check runs after the system-module one, so when the target is the process data
          // module the ProcessData sync flag wins.
          if (GenericDataDescription.ModuleName == _LgTask.VcProcDataModuleName &&
              (LgDD.SyncToProgramModule || !LgDD.SyncToProcDataModule ||
               LgDD.GenericDataDeclaration.ModuleName != GenericDataDescription.ModuleName))
          {
            RDADataChanged = true;
            LgDD.SyncToProgramModule = false;
            LgDD.SyncToProcDataModule = true;
            LgDD.GenericDataDeclaration.ModuleName = GenericDataDescription.ModuleName;
          }
          // The description holds the storage type as an int, so the declaration's enum is cast
          // for the comparison.
          if ((int)dd.StorageType != GenericDataDescription.RapidStorageType)
          {
            RDADataChanged = true;
            LgDD.GenericDataDeclaration.StorageType = (RapidStorageType)GenericDataDescription.RapidStorageType;
          }
          // This reads the storage type possibly just changed above, so an item being made Shared
          // keeps its old initial expression.
          if (LgDD.GenericDataDeclaration.InitialExpression != GenericDataDescription.Expression && LgDD.GenericDataDeclaration.StorageType != RapidStorageType.Shared)
          {
            RDADataChanged = true;
            LgDD.GenericDataDeclaration.InitialExpression = GenericDataDescription.Expression;
          }
          string moduleName = LgDD.GenericDataDeclaration.ModuleName;
          if (LgDD.SyncToProgramModule) { moduleName = "ProgramData"; }
          else if (LgDD.SyncToProcDataModule) { moduleName = "ProcessData"; }
          if (RDADataChanged)
          {
            MainClass.OutputLog(RobotStudio.LogMessageSeverity.Information,
                                _LgTask.Task.Name + ":", "Update: " + moduleName + " " +
                                                      dd.StorageType.ToString() + " " +  
                                                      GenericDataDescription.DataType + " " +
                                                      GenericDataDescription.DataName + ":=" +
                                                      GenericDataDescription.Expression + ".");
          }
          return true;
        }
        return false;
      }
      else
      {
        // Undeclared robtarget and jointtarget items are never created here; they count as
        // success.
        if (GenericDataDescription.DataType != "robtarget" &&
            GenericDataDescription.DataType != "jointtarget")
        {
          //Check RDA modulname vs layoutfilen
          if (GenericDataDescription.ModuleName == _LgTask.VcProcDataModuleName)
          {
            //Force sync to ProcessData module
            GenericDataDescription.SyncToProgramModule = false;
            GenericDataDescription.SyncToProcDataModule = true;
          }
          else if (IsSystemModule)
          {
            //Force sync to ProgramData module
            GenericDataDescription.SyncToProgramModule = false;
            GenericDataDescription.SyncToProcDataModule = false;
          }
          // No user message is requested, so an invalid or used name only yields false.
          return CreateNew(GenericDataDescription, false);
        }
        else
        {
          return true;
        }
      }
    }

    /// <summary>
    /// Returns false when the settings hold no default for the type; otherwise sets DataName on the
    /// description found and creates it with user messages on.
    /// </summary>
    public bool CreateNewDefaultData(string DataType, string DataName)
    {
      if (AppSettings.DefaultRapidData.GenericRapidDatas.ContainsDataType(DataType))
      {
        PpGenericDataDescription GenData = AppSettings.DefaultRapidData.GenericRapidDatas.FindFirstGenericDataByDataType(DataType); 
        GenData.DataName = DataName;
        return CreateNew(GenData, true);
      }
      return false;
    }

    public bool CreateNew(PpGenericDataDescription GenericData, bool ShowUserMessage)
    {
      string returnText;
      if (_LgTask.IsValidRapidNameNotInUse(GenericData.DataName))
      {
        try
        {
          RsGenericDataDeclaration dd;
          // A positive ArrayLength gives a one-dimensional array: length 5 and name d give the log
          // text d{5}.
          if (GenericData.ArrayLength > 0)
          {
            int[] indexes = new int[1];
            indexes[0] = GenericData.ArrayLength;
            dd = new RsGenericDataDeclaration(GenericData.DataName, GenericData.DataType, indexes);
            returnText = dd.Name + "{" + GenericData.ArrayLength.ToString() + "}";
          }
          else
          {
            dd = new RsGenericDataDeclaration(GenericData.DataName, GenericData.DataType);
            returnText = dd.Name;
          }
          // An empty expression leaves the new declaration's initial expression as constructed.
          if (GenericData.Expression != string.Empty)
          {
            dd.InitialExpression = GenericData.Expression;
          }
          dd.StorageType = (RapidStorageType)GenericData.RapidStorageType;
          dd.Synchronize = true;
          dd.ModuleName = GenericData.ModuleName;
          // The declaration is added to the task before the LgGenericDataDeclaration wrapper sets
          // its sync flags.
          _LgTask.Task.DataDeclarations.Add(dd);
          LgGenericDataDeclaration LgDD = new LgGenericDataDeclaration(dd);
          LgDD.SyncToProgramModule = GenericData.SyncToProgramModule;
          LgDD.SyncToProcDataModule = GenericData.SyncToProcDataModule;
          
          //Create a text for the message window
          string moduleName = LgDD.GenericDataDeclaration.ModuleName;
          if (LgDD.SyncToProgramModule) { moduleName = "ProgramData"; }
          else if (LgDD.SyncToProcDataModule) { moduleName = "ProcessData"; }
          // The log line shows the initial expression only when one was given.
          if (GenericData.Expression != string.Empty)
          {
            MainClass.OutputLog(RobotStudio.LogMessageSeverity.Information,
                                _LgTask.Task.Name + ":", "Create: " + moduleName + " " + dd.StorageType.ToString() + "  " + dd.DataType + "  " + returnText + " := " + dd.InitialExpression + ";");
          }
          else
          {
            MainClass.OutputLog(RobotStudio.LogMessageSeverity.Information,
                                _LgTask.Task.Name + ":", "Create: " + moduleName + " " + dd.StorageType.ToString() + "  " + dd.DataType + "  " + returnText + ";");
          }
          return true;
        }
        catch(Exception ex)
        {
          // Any failure while building or adding the declaration is logged as a warning and
          // reported as false.
          MainClass.OutputLog(RobotStudio.LogMessageSeverity.Warning,
                              _LgTask.Task.Name + ": Create generic data failed.", ex.Message);
          return false;
        }
      }
      else
      {
        // A UserMessage for an invalid name is made only when the caller asks for it.
        if (ShowUserMessage)
        {
          UserMessage msg = new UserMessage(GenericData.DataName, UserMessage.eType.InvalidRapidName);
        }
        return false;
      }
    }
    #endregion Public Methods
  }
}
