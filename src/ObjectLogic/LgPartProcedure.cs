/*
 * Wraps one robot path procedure and keeps its settings as named attributes on the procedure
 * object itself: path type, linked partdata name and the names of the paths before and after it.
 * The properties pass straight through to ObjAttributes, so every method reads the current stored
 * values instead of cached copies. SetPartDataName finds the linked PartData declaration in the
 * owning task, renames it after the procedure, stores that name back and rewrites the procedure
 * name inside the declaration's initial expression. The module-name overload of
 * UpdateSyncReferences sets the module first, then runs the parameterless version, which depends
 * on it.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.GenericData;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
   /// <summary>
   /// Logical class representing a robot path procedure
   /// </summary>
   class LgPartProcedure
   {
      const string cKeyPathStatus = "ppKeyPathStatus";                        // Attribute key for path status
      const string cKeyPathType = "ppKeyPathType";                        // Attribute key for path type
      const string cKeyPartDataName = "ppKeyPartDataName";                    // Attribute key for partdata name
      const string cKeyPathBeforeName = "ppKeyPathBeforeName";                 // Attribute key for path-before name
      const string cKeyPathAfterName = "ppKeyPathAfterName";                  // Attribute key for path-after name
      /// <summary>
      /// The property accessors read and write this object without a null check; the two update
      /// methods below check it first.
      /// </summary>
      public RsPathProcedure Path;

      /// <summary>
      /// Constructor...
      /// </summary>
      public LgPartProcedure(RsPathProcedure Path)
      {
         this.Path = Path;
      }
      public LgPartProcedure(NodePathProcedure PathNode)
      {
         // The field is set to the procedure that the task returns for the node's path name, not
         // to the node's own path object.
         LgTask lgTask = new LgTask(PathNode.RsData);
         Path = lgTask.FindPathProcedure(PathNode.LgPath.Path.Name);
      }
      /// <summary>
      /// Get and Set path type
      /// </summary>
      public int PathType
      {
         // -1 is passed as the fallback for a procedure that has no stored type.
         get { return ObjAttributes.ReadInt(Path, cKeyPathType, -1); }
         set { ObjAttributes.WriteInt(Path, cKeyPathType, value); }
      }

      /// <summary>
      /// Get and Set partdata name
      /// </summary>
      public string PartDataName
      {
         get { return ObjAttributes.ReadString(Path, cKeyPartDataName, string.Empty); }
         set { ObjAttributes.WriteString(Path, cKeyPartDataName, value); }
      }

      /// <summary>
      /// Get and Set path-before name
      /// </summary>
      public string PathBeforeName
      {
         get { return ObjAttributes.ReadString(Path, cKeyPathBeforeName, string.Empty); }
         set { ObjAttributes.WriteString(Path, cKeyPathBeforeName, value); }
      }

      /// <summary>
      /// Get and Set path-after name
      /// </summary>
      public string PathAfterName
      {
         get { return ObjAttributes.ReadString(Path, cKeyPathAfterName, string.Empty); }
         set { ObjAttributes.WriteString(Path, cKeyPathAfterName, value); }
      }

      /// <summary>
      /// Update referenced path-before procedure
      /// </summary>
      public void UpdatePathBeforeName(string NewName)
      {
         // Comparing first means the attribute is written only when the name really changes.
         if (PathBeforeName != NewName)
            PathBeforeName = NewName;
      }

      /// <summary>
      /// Update referenced path-after procedure
      /// </summary>
      public void UpdatePathAfterName(string NewName)
      {
         if (PathAfterName != NewName)
            PathAfterName = NewName;
      }

      /// <summary>
      /// Update synchronized references for this object after a copy operation
      /// fixing the module name in all referenced routines
      /// </summary>
      public void UpdateSyncReferences(string NewModuleName)
      {
         // Update rapid module name...
         Path.ModuleName = NewModuleName;

         // Update other references...
         UpdateSyncReferences();  // NOTE: Module name must be correct here!
      }

      /// <summary>
      /// Updates partdata name
      /// </summary>
      public void SetPartDataName()
      {
         try
         {
            // Get path procedure declaration...
            if (Path != null)
            {
               // Get task information...
               LgTask lgTask = new LgTask((RsTask)Path.Parent);

               // Get the current part data element...
               RsGenericDataDeclaration PartDataDecl =
                  lgTask.FindGenericDataByTypeAndName("PartData",
                  PartDataName);

               // If no PartData declaration has the stored name, nothing is renamed.
               if (PartDataDecl != null)
               {
                  // Set it to procedure name...
                  if (lgTask.IsValidRapidNameNotInUse(lgTask.DefaultPartDataName(Path.Name)))
                  {
                     // The declaration is renamed before the attribute, and both get the same
                     // name, so later lookups by PartDataName still find the declaration.
                     PartDataDecl.Name = lgTask.DefaultPartDataName(Path.Name);
                     PartDataName = lgTask.DefaultPartDataName(Path.Name);

                     // Get partdata object...
                     PartData lgPartData = new PartData(PartDataDecl.InitialExpression);

                     // Update procedure name...
                     if (lgPartData.IsDynamic)
                     {
                        // This local hides the PartDataName property inside this block, so the
                        // concatenation below uses the split part name, not the stored attribute.
                        string PartDataName;
                        string Url;

                        // For example, if the split returns the part name "Part1" and the
                        // procedure is named "Proc2", PathProcName becomes "Part1@Proc2"; if the
                        // split fails, PathProcName is left unchanged.
                        if (lgPartData.SplitPartNameAndUrl(out PartDataName, out Url) == true)
                           lgPartData.PathProcName = PartDataName + "@" + Path.Name;
                     }
                     else
                        lgPartData.PathProcName = Path.Name;

                     // Set new initial expression...
                     PartDataDecl.InitialExpression = lgPartData.ToString();
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // Errors are logged, not rethrown, so a caller cannot tell that the rename failed.
            MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC"), "SetPartDataName: " + ex.Message);
         }
      }

      /// <summary>
      /// Update synchronized references for this object
      /// </summary>
      public void UpdateSyncReferences()
      {
         try
         {
            // Get path procedure declaration...
            if (Path != null)
            {
               // Get task information...
               LgTask lgTask = new LgTask((RsTask)Path.Parent);

               // Get the current part data element...
               RsGenericDataDeclaration PartDataDecl =
                  lgTask.FindGenericDataByTypeAndName("PartData",
                  PartDataName);

               if (PartDataDecl != null)
               {
                  LgGenericDataDeclaration lgPartData = new LgGenericDataDeclaration(PartDataDecl);

                  // Get partdata object...
                  PartData partData = new PartData(PartDataDecl.InitialExpression);
               }
            }
         }
         catch (Exception ex)
         {
            // As in SetPartDataName, any failure here is only logged and never reaches the caller.
            MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC"), "UpdateSyncReferences: " + ex.Message);
         }
      }
   }
}
