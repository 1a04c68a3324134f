/*
 * Wraps one move instruction and answers questions about it by resolving its arguments against the
 * owning task. The instruction's parent is taken as the path procedure and that parent's parent as
 * the task, so nearly every member assumes the instruction already sits in a path. Plain arguments
 * are looked up by name. Point arguments (to, via, circle, joint position) come from the
 * instruction's own getters and are then matched to targets or joint target declarations in the
 * task. UpdateSyncReferences moves tool, work object, target and other referenced declarations
 * into modules named by the task wrapper. CopyWithNewInstTemplate and GetAsSimpleInst build new
 * instructions in the same task from the current point names and copy selected argument values
 * over.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
	/// <summary>
	/// Holds no state apart from the wrapped instruction and the last argument-pairing message, so
	/// a new wrapper can be made for the same instruction at any time without losing anything.
	/// </summary>
	public class LgMoveInstruction
	{
		public RsMoveInstruction MoveInstruction;
		/// <summary>
		/// Three parts of a message: a subject, the instruction involved and the reason. Only
		/// GetPpInstructionArgumentDatas writes them, and it overwrites them on every call. After a
		/// successful call they still hold the count-mismatch wording, so read them only after that
		/// method returned null.
		/// </summary>
		public string[] ErrorMessage = new string[] { string.Empty, string.Empty, string.Empty };

		/// <summary>
		/// The roles of a move in a machining path, as InstructionType reports them: the numbers of
		/// LgTarget.e_InstructionType, which stores the role on the to-point.
		/// </summary>
		public enum e_InstructionType
		{
			START = (int)LgTarget.e_InstructionType.Air,
			APP = (int)LgTarget.e_InstructionType.Approach,
			DEP = (int)LgTarget.e_InstructionType.Depart,
			MACHINING_START = (int)LgTarget.e_InstructionType.ProcStart,
			MACHINING = (int)LgTarget.e_InstructionType.ProcVia,
			MACHINING_END = (int)LgTarget.e_InstructionType.ProcEnd,
		}
		
		/// <summary>
		/// Stores the instruction as given, without checks; members that cast Parent.Parent to a
		/// task throw if the instruction is not inside a path of a task.
		/// </summary>
		public LgMoveInstruction(RsMoveInstruction MoveInstruction)
		{
			this.MoveInstruction = MoveInstruction;
		}
		
		#region Public Methods
		/// <summary>
		/// Reports whether the via point names an existing target. For linear descriptions only a
		/// robtarget counts; for joint descriptions a joint target of that name is accepted as a
		/// fallback. Any other motion type, or no description, gives false. When a robtarget is
		/// found, that target's instruction type is also overwritten with this instruction's type,
		/// so the check changes target data.
		/// </summary>
		public bool ViaPointValid()
		{
			RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
			RsMoveInstructionDescription rsMoveInstructionDescription = (RsMoveInstructionDescription)rsTask.InstructionDescriptions[MoveInstruction.Name];

			if (rsMoveInstructionDescription != null)
			{
				if (rsMoveInstructionDescription.MotionType == MotionType.Linear)
				{
					//Is ViaPoint robTarget valid
					if (pvTargetIsValid(rsTask, MoveInstruction.GetViaPointArgument()))
					{
						// The type comes from the to-point through InstructionType, which gives 1
						// when there is no to-point. It is written onto the via target even though
						// the method only reports validity.
						LgTarget lgTarget = new LgTarget(this.ViaPoint);
						lgTarget.InstructionType = this.InstructionType; //We always have the same instruction type for ViaPoint and ToPoint						
						return true;
					}
					return false;
				}
				else if (rsMoveInstructionDescription.MotionType == MotionType.Joint)
				{
					//Is ViaPoint robTarget valid, else try jointTarget
					if (pvTargetIsValid(rsTask, MoveInstruction.GetViaPointArgument()))
					{
						LgTarget lgTarget = new LgTarget(this.ViaPoint);
						lgTarget.InstructionType = this.InstructionType; //We always have the same instruction type for ViaPoint and ToPoint						
						return true;
					}else if (pvJointTargetIsValid(rsTask, MoveInstruction.GetViaPointArgument()))
					{
						// For the joint fallback only the name is checked and no instruction type
						// is written.
						return true;
					}
					return false;
				}
				else
					return false; //Unsupported MotionType
			}
			return false;
		}

		/// <summary>
		/// Same check as ViaPointValid for the circle point, but only circular descriptions qualify
		/// and there is no joint target fallback. A valid circle point also gets the instruction's
		/// type written onto its target.
		/// </summary>
		public bool CirclePointValid()
		{
			RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
			RsMoveInstructionDescription rsMoveInstructionDescription = (RsMoveInstructionDescription)rsTask.InstructionDescriptions[MoveInstruction.Name];
			
			if (rsMoveInstructionDescription != null)
			{
				if ((rsMoveInstructionDescription.MotionType == MotionType.Circular))
				{
					//Is CirclePoint robTarget valid
					if (pvTargetIsValid(rsTask, MoveInstruction.GetCirPointArgument()))
					{
						LgTarget lgTarget = new LgTarget(this.CircPoint);
						lgTarget.InstructionType = this.InstructionType; //We always have the same instruction type for ViaPoint and ToPoint						
						return true;
					}
					return false;
				}
				else
					return false; //Unsupported MotionType
			}
			return false;
		}

		/// <summary>
		/// True when the argument exists, has a non-empty value and the task finds at least one
		/// target using a robtarget of that name. Any exception from the lookup is swallowed and
		/// reported as false.
		/// </summary>
		private bool pvTargetIsValid(RsTask Task, RsInstructionArgument InstArg)
		{
			try
			{
				//Is there an instruction argument
				if (InstArg == null)
					return false;
				
				//Is argument value empty
				if (string.IsNullOrEmpty(InstArg.Value))					
					return false;
				
				//Target of correct type exists for the requested name
				RsTarget[] targets = Task.FindTargetsByRobTarget(InstArg.Value);
				if (targets.Length > 0)
				{					
					return true;
				}
				
				return false;				
			}
			catch
			{				
			}
			
			return false;
		}
		
		/// <summary>
		/// Performs the same checks, in the same order, as pvTargetIsValid.
		/// </summary>
		private bool pvTargetIsValid2(RsTask Task, RsInstructionArgument InstArg)
		{
			try
			{
				//Is there an instruction argument
				if (InstArg == null)
					return false;
				
				//Is argument value empty
				if (string.IsNullOrEmpty(InstArg.Value))					
					return false;
				
				//Target of correct type exists for the requested name
				RsTarget[] targets = Task.FindTargetsByRobTarget(InstArg.Value);
				if (targets.Length > 0)
				{					
					return true;
				}
				
				return false;
			}
			catch
			{				
			}
			
			return false;
		}
		
		/// <summary>
		/// Looks the name up through LgTask.FindJointTargetByName; a null argument or an empty
		/// value gives false before any lookup is made.
		/// </summary>
		private bool pvJointTargetIsValid(RsTask Task, RsInstructionArgument InstArg)
		{
			if (InstArg == null)
				return false;
			if (InstArg.Value.Length == 0)
				return false;
			
			LgTask								lgTask = new LgTask(Task);
			RsJointTarget					robJointTarget = lgTask.FindJointTargetByName(InstArg.Value);
			
			if (robJointTarget != null)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// True only when the description declares a Wire parameter and the instruction's argument
		/// of that name exists and is enabled. HasWireArgument checks the description alone, so an
		/// instruction can have the parameter while the argument is switched off.
		/// </summary>
		public bool WireArgumentOn
		{
			get
			{
				RsMoveInstructionDescription Desc = GetInstructionDescription(MoveInstruction);
				
				if (Desc == null)
					return false;
				RsInstructionParameter InstParam = Desc.FindInstructionParameter("Wire");
				
				if (InstParam == null)
					return false;
				
				// The argument name is matched case-insensitively, so an argument named wire or
				// WIRE also counts.
				RsInstructionArgument InstArg = GetInstructionArgument(MoveInstruction, "Wire");
				
				if ((InstArg != null) && (InstArg.Enabled))
				{					
					return true;
				}
				
				return false;
			}
		}
		
		
		/// <summary>
		/// Depends only on the instruction description, not on whether the argument is enabled or
		/// has a value.
		/// </summary>
		public bool HasWireArgument
		{
			get
			{
				RsMoveInstructionDescription Desc = GetInstructionDescription(MoveInstruction);
				
				if (Desc == null)
					return false;
				RsInstructionParameter InstParam = Desc.FindInstructionParameter("Wire");
				
				if (InstParam != null)
					return true;
				
				return false;
			}
		
		}
		
		/// <summary>
		/// Returns the raw argument text, quotes included for string values, or an empty string
		/// when no argument matches. A disabled argument still returns its stored value.
		/// </summary>
		public string GetArgumentValueByArgName(string ArgumentName)
		{
			RsInstructionArgument InstArg = GetInstructionArgument(MoveInstruction, ArgumentName); 
			if (InstArg != null)
				return InstArg.Value;
			
			return string.Empty;
		}
		
		/// <summary>
		/// A missing or empty SeamName argument gives an empty string either way; otherwise quotes
		/// are stripped through PpHelper only when RemoveDoubleQuotes is set.
		/// </summary>
		public string GetSeamName(bool RemoveDoubleQuotes)
		{
			string ArgValue = string.Empty;

			ArgValue = GetArgumentValueByArgName("SeamName");
			if (ArgValue.Length > 0)
			{
				if (RemoveDoubleQuotes)
				{
					return PpHelper.RemoveDoubleQuotes(ArgValue);
				}
				else
				{
					return ArgValue;
				}
			}
		
				
			return string.Empty;
		}
		
		/// <summary>
		/// An empty name is ignored, so this method can't clear the seam name. Non-empty names are
		/// converted with PpHelper.RapidStringValue before being written.
		/// </summary>
		public void SetSeamName(string SeamName)
		{
			if (SeamName.Length > 0)
			{			
				SetArgumentValueByArgName("SeamName", PpHelper.RapidStringValue(SeamName));
			}
		}
		
		/// <summary>
		/// Enables the argument before writing so the new value is not left on a disabled argument.
		/// If no argument has that name (matched case-insensitively), nothing happens and no error
		/// is reported.
		/// </summary>
		public void SetArgumentValueByArgName(string ArgumentName, string ArgumentValue)
		{
			RsInstructionArgument InstArg = GetInstructionArgument(MoveInstruction, ArgumentName); 
			if (InstArg != null)
			{
				if (!InstArg.Enabled)
					InstArg.Enabled = true;
				InstArg.Value = ArgumentValue;
			}
		}
		
		/// <summary>
		/// Writes the name into the first robtarget parameter marked as a via point and returns
		/// true. A via parameter of any other data type is skipped. Returns false when the
		/// description is missing or is not a move description.
		/// </summary>
		public bool SetViaPointName(string TargetName)
		{					
			RsTask Task = (RsTask)MoveInstruction.Parent.Parent;
			
			if (!Task.InstructionDescriptions.Contains(MoveInstruction.Name))
				return false;
			
			RsMoveInstructionDescription instrDesc = Task.InstructionDescriptions[MoveInstruction.Name] as RsMoveInstructionDescription;
			
			if (instrDesc == null)
				return false;
			
			// Groups and parameters are walked in description order and the first match wins. A
			// via parameter without a matching argument does not end the search.
			for(int i = 0; i < instrDesc.InstructionParameterGroups.Count; i++)
			{
				RsInstructionParameterGroup instrParamGroup = instrDesc.InstructionParameterGroups[i];
				
				for (int j = 0; j < instrParamGroup.InstructionParameters.Count; j++)
				{
					RsInstructionParameter instrParam = instrParamGroup.InstructionParameters[j];					
					
					if (instrParam.DataType == "robtarget")
					{
						if (instrParam.PointType == RsPointType.Via)
						{
							//Looks like we have find the target name instruction argument
							RsInstructionArgument InstArg = GetInstructionArgument(MoveInstruction, instrParam.Name); 
							if (InstArg != null)
							{
								if (!InstArg.Enabled)
									InstArg.Enabled = true;
								InstArg.Value = TargetName;
								
								return true;
							}
						}						
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Switches every robtarget referenced by a read-only point parameter (any point type but
		/// None) to variable storage. Arguments with empty values are skipped, and only the first
		/// target the task finds for each name is changed.
		/// </summary>
		public void SetTargetsStorageType()
		{					
			RsTask Task = (RsTask)MoveInstruction.Parent.Parent;
			
			if (!Task.InstructionDescriptions.Contains(MoveInstruction.Name))
				return;
			
			RsMoveInstructionDescription instrDesc = Task.InstructionDescriptions[MoveInstruction.Name] as RsMoveInstructionDescription;
			
			if (instrDesc == null)
				return;
			
			for(int i = 0; i < instrDesc.InstructionParameterGroups.Count; i++)
			{
				RsInstructionParameterGroup instrParamGroup = instrDesc.InstructionParameterGroups[i];
				
				for (int j = 0; j < instrParamGroup.InstructionParameters.Count; j++)
				{
					RsInstructionParameter instrParam = instrParamGroup.InstructionParameters[j];					
					
					if ((instrParam.DataType == "robtarget") && (instrParam.PointType != RsPointType.None) && (instrParam.AccessMode == ParameterAccessMode.ReadOnly))
					{
						//Looks like we have find the target name instruction argument
						RsInstructionArgument InstArg = GetInstructionArgument(MoveInstruction, instrParam.Name); 
						if ((InstArg != null) && !string.IsNullOrEmpty(InstArg.Value))
						{
							//Set storage type												
							RsTarget[] targets = Task.FindTargetsByRobTarget(InstArg.Value);
							if (targets.Length > 0)
							{					
								RsRobTarget robTarget = targets[0].RobTarget;
								robTarget.StorageType = RapidStorageType.Variable;
							}							
						}
					}
				}
			}
		}
				
		/// <summary>
		/// Moves the instruction's data into modules. Tool and work object go to the task's main
		/// module, targets and joint targets go to ProgramModuleName, and other enabled
		/// sync-referenced arguments go to the program or process data module. Any exception stops
		/// the remaining steps and is logged with the task name.
		/// </summary>
		public void UpdateSyncReferences(string ProgramModuleName)
		{
			try{
				LgTask lgTask = new LgTask((RsTask)MoveInstruction.Parent.Parent);
				string procDataModuleName = lgTask.VcProcDataModuleName;
				string calibModuleName = lgTask.VcCalibDataModuleName;
				string mainModuleName = lgTask.VcMainModuleName;
				
				// ToolData falls back to the task's active tool when no tool argument names a
				// declaration, so the active tool can be moved to the main module too; WorkObject
				// behaves the same way.
				RsToolData rsToolData = this.ToolData;
				if (rsToolData != null)
					rsToolData.ModuleName = mainModuleName;
				
				RsWorkObject rsWObjData = this.WorkObject;
				if (rsWObjData != null)
					rsWObjData.ModuleName = mainModuleName;
				
				// The to-point and joint-position branches exclude each other, so an instruction
				// with a to-point argument never has its joint targets moved here.
				if (this.HasToPoint)
				{
					//Target data sync location
					LgTarget lgTarget = new LgTarget(this.ToPoint);
					lgTarget.Target.RobTarget.ModuleName = ProgramModuleName;
					
					// CirclePointValid and ViaPointValid also write the instruction type onto the
					// targets they accept, so this step updates those types as well as the module
					// names.
					if (HasCircPoint && CirclePointValid())
					{
						LgTarget lgCircTarget = new LgTarget(this.CircPoint);
						lgCircTarget.Target.RobTarget.ModuleName = ProgramModuleName;		
					}
					
					if (HasViaPoint && ViaPointValid())
					{
						LgTarget lgViaTarget = new LgTarget(this.ViaPoint);
						lgViaTarget.Target.RobTarget.ModuleName = ProgramModuleName;		
					}				
				}
				else if (HasJointPos)
				{
					this.JointTarget.ModuleName = ProgramModuleName;
					
					// ViaJointTarget searches joint target declarations only; a via argument
					// naming a robtarget yields null and is skipped.
					if (HasViaPoint)
					{
						RsJointTarget rsViaJointData = this.ViaJointTarget;
						if (rsViaJointData != null)
							rsViaJointData.ModuleName = ProgramModuleName;
					}
				}
				
				//Instruction argumetns
				PpInstructionArgumentData[] instArgumentDatas = GetPpInstructionArgumentDatas();
				if (instArgumentDatas != null)
				{
					for (int i = 0; i < instArgumentDatas.Length; i++)
					{
						PpInstructionArgumentData instrArgData = instArgumentDatas[i];
						
						//Only sync data declarations that are Enabled, of type SyncReferencedData, not points and exists
						if (instrArgData.Enabled && instrArgData.SyncReferencedData && instrArgData.PointType == RsPointType.None)
						{
							// A robtarget referenced as plain data is looked up directly among the
							// task's data declarations by name rather than through targets.
							if (instrArgData.DataType == "robtarget")
							{
								//Argument is a robtarget, special handling because data is a link
								if (lgTask.Task.DataDeclarations.Contains(instrArgData.Value))
								{
									RsRobTarget robData = lgTask.Task.DataDeclarations[instrArgData.Value] as RsRobTarget;
									if (robData != null)
									  robData.ModuleName = ProgramModuleName;
								}
							}
							else
							{
								//Argument data type is other than robtarget
								RsGenericDataDeclaration genDataDecl = lgTask.FindGenericDataByTypeAndName(instrArgData.DataType, instrArgData.Value);
								// Data found by type and name is moved only when it is not program
								// manager data. SyncToProgramModule is checked first, so a
								// declaration flagged for both goes to the program module, and one
								// flagged for neither stays put.
								if (genDataDecl != null)
								{
									LgGenericDataDeclaration lgDataDecl = new LgGenericDataDeclaration(genDataDecl);

									//Sync argument to certain module
									if (!lgDataDecl.IsProgramManagerData)
									{
										if (lgDataDecl.SyncToProgramModule)
										{
											//Sync to program module
											lgDataDecl.GenericDataDeclaration.ModuleName = ProgramModuleName;	
										}
										else if (lgDataDecl.SyncToProcDataModule)
										{
											//Sync to proc_data Module
											lgDataDecl.GenericDataDeclaration.ModuleName = procDataModuleName;

										}
									}
								}
							}					
						}
					}
				}
			}
			catch (Exception error)
			{
				// A fresh task wrapper is built here because the one created inside the try block
				// is out of scope.
				LgTask lgTask = new LgTask((RsTask)MoveInstruction.Parent.Parent);
				if (lgTask != null)
				{
					MainClass.OutputLog(LogMessageSeverity.Error, lgTask.Task.Name + ":", "Move instruction update sync references failed." + error.Message);
				}
				else
				{
					MainClass.OutputLog(LogMessageSeverity.Error, "Move instruction update sync references failed.", error.Message);
				}
			}
		}

		/// <summary>
		/// Pairs each argument with its parameter description, in order. Parameters are walked
		/// group by group, and the argument at the running index must have the same name as the
		/// current parameter. Once every argument is used up, the remaining parameters are ignored.
		/// Example: with parameters A, B, C and arguments A, B there are two entries. Arguments A,
		/// C stop at B; ErrorMessage then reports index 1, C and B, and the method returns null.
		/// </summary>
		public PpInstructionArgumentData[] GetPpInstructionArgumentDatas()
		{
			RsTask Task = (RsTask)MoveInstruction.Parent.Parent;
			// Preset for the missing-description case, so both early null returns leave a matching
			// message.
			ErrorMessage[0] = "Selected Move instruction";
			ErrorMessage[1] = "Missing MoveInstructionDescription: " + MoveInstruction.Name; 
			ErrorMessage[2] = string.Empty;
			
			RsMoveInstructionDescription instrDesc = null;
			
			if (Task.InstructionDescriptions.Contains(MoveInstruction.Name))
			{
				if (Task.InstructionDescriptions[MoveInstruction.Name] is RsMoveInstructionDescription)
				{
					instrDesc = (RsMoveInstructionDescription)Task.InstructionDescriptions[MoveInstruction.Name];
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
						
			// Sized by the argument count, not the parameter count, because only parameters that
			// have an argument produce an entry.
			PpInstructionArgumentData[] instrArgData = new PpInstructionArgumentData[MoveInstruction.InstructionArguments.Count];
			int Index = 0;

			// Preset for the case where the walk ends before every argument is matched.
			ErrorMessage[1] = "and instruction: " + instrDesc.Name;
			ErrorMessage[2] = "does not have the same number of arguments";

			for(int i = 0; i < instrDesc.InstructionParameterGroups.Count; i++)
			{
				RsInstructionParameterGroup instrParamGroup = instrDesc.InstructionParameterGroups[i];
				
				for (int j = 0; j < instrParamGroup.InstructionParameters.Count; j++)
				{
					RsInstructionParameter instrParam = instrParamGroup.InstructionParameters[j];
					
					if (Index < instrArgData.Length)
					{
						if (instrParam.Name == MoveInstruction.InstructionArguments[Index].Name)
						{

							// Besides the argument's own enabled state and value, each entry
							// records where its parameter sits: the group's parameter count and j,
							// the position inside that group.
							instrArgData[Index] = new PpInstructionArgumentData(InstructionType, false, Index, instrParam.Name, instrParam.DataType, instrParam.Optional,
								instrParam.SyncReferencedData, instrParam.AccessMode, instrParam.Dimensions,
								instrParamGroup.InstructionParameters.Count, j,
								MoveInstruction.InstructionArguments[Index].Enabled,
								MoveInstruction.InstructionArguments[Index].Value, instrParam.PointType);
							Index++;
						}							
						else
						{
							ErrorMessage[1] = "and instruction: " + instrDesc.Name;
							ErrorMessage[2] = "Has argument name missmatch, Index: " + Index.ToString() + " Argument: " + MoveInstruction.InstructionArguments[Index].Name + " and " + instrParam.Name;
							return null;
						}
					}
				}
			}
			
			// Fewer matches than arguments means some arguments had no parameter left to pair
			// with; that returns null with the preset count message.
			if (Index == instrArgData.Length)
			{
				return instrArgData;
			}
			
			return null;
		}

		#endregion
		
		#region Public Properties
		
		/// <summary>
		/// Reads the ID argument as a float. A missing or empty argument returns -1, and so does
		/// text that Convert.ToSingle can't parse in the invariant culture.
		/// </summary>
		public float IdentNo {
			get {
				
				string ArgValue = string.Empty;
				float FloatValue;
				
				ArgValue = GetArgumentValueByArgName("ID");
				if (ArgValue.Length > 0)
				{					
					try 
					{
						FloatValue = Convert.ToSingle(ArgValue, System.Globalization.CultureInfo.InvariantCulture);
					}
					catch
					{
						FloatValue = -1;
					}
				}
				else
				{
					return -1;
				}
				
				return FloatValue;
			}
			
			set {
				
				RsInstructionArgument InstArg = GetInstructionArgument(MoveInstruction, "ID"); 
				if (InstArg != null)
				{
					if (!InstArg.Enabled)
						InstArg.Enabled = true;
					// Written with the invariant culture, so 12.5f becomes 12.5 whatever the
					// machine's decimal separator.
					InstArg.Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}				
			}
		}		
		
		/// <summary>
		/// The type is stored on the to-point target; instructions without a to-point argument
		/// report 1.
		/// </summary>
		public int InstructionType {
			get {
				if (HasToPoint)
				{					
					LgTarget lgTarget = new LgTarget(this.ToPoint);
					return lgTarget.InstructionType; 	//We always have the same instruction type for ViaPoint and ToPoint
				}
				return 1;
			}
			
			// Writes to the circle point if present, otherwise to the via point, and always to the
			// to-point. Nothing is written without a to-point argument. Because the circle and via
			// branches exclude each other, a via point beside a circle point keeps its old type.
			set {
				if (HasToPoint)
				{
					if (HasCircPoint)
					{
						LgTarget lgTarget = new LgTarget(this.CircPoint);
						lgTarget.InstructionType = value;
					}
					else if (HasViaPoint)
					{
						LgTarget lgTarget = new LgTarget(this.ViaPoint);
						lgTarget.InstructionType = value;						
					}
					
					LgTarget lgToPoint = new LgTarget(this.ToPoint);
					lgToPoint.InstructionType = value;
				}
			}
		}		
		
		/// <summary>
		/// Falls back to Joint when the description is missing, whereas the private GetMotionType
		/// falls back to None.
		/// </summary>
		public MotionType MotionType {
			get {
				
				RsTask Task = (RsTask)MoveInstruction.Parent.Parent;
				
				RsMoveInstructionDescription Desc = (RsMoveInstructionDescription)Task.InstructionDescriptions[MoveInstruction.Name];
				if (Desc != null)
					return Desc.MotionType;
				
				return MotionType.Joint;
			}
		}
		
		/// <summary>
		/// The three Has...ProcTemplate properties ask the instruction's process template for an
		/// instruction template of one motion type. A null result or any exception gives false, and
		/// the exception message goes to the debug log.
		/// </summary>
		public bool HasJointProcTemplate
		{
			get
			{
				try
				{
					RsProcessTemplate rsProcTempl = MoveInstruction.GetProcessTemplate();
					RsInstructionTemplate rsInstTempl = rsProcTempl.GetTemplate(MotionType.Joint); 				
					if (rsInstTempl != null)
					{
						return true;
					}
					else
						return false;		
				}
				catch (Exception e)
				{
					MainClass.OutputLogDebug("HasJointProcTemplate", e.Message);

					return false;	
				}
			}
		}

		public bool HasLinearProcTemplate
		{
			get
			{
				try
				{
					RsProcessTemplate rsProcTempl = MoveInstruction.GetProcessTemplate();
					RsInstructionTemplate rsInstTempl = rsProcTempl.GetTemplate(MotionType.Linear); 				
					if (rsInstTempl != null)
					{
						return true;
					}
					else
						return false;		
				}
				catch (Exception e)
				{
					MainClass.OutputLogDebug("HasLinearProcTemplate", e.Message);

					return false;	
				}
			}
		}

		public bool HasCircularProcTemplate
		{
			get
			{
				try
				{
					RsProcessTemplate rsProcTempl = MoveInstruction.GetProcessTemplate();
					RsInstructionTemplate rsInstTempl = rsProcTempl.GetTemplate(MotionType.Circular); 				
					if (rsInstTempl != null)
					{
						return true;
					}
					else
						return false;		
				}
				catch (Exception e)
				{
					MainClass.OutputLogDebug("HasCircularProcTemplate", e.Message);
					return false;	
				}
			}
		}

		/// <summary>
		/// The four Has... point properties only test whether the argument exists. They do not look
		/// at its value or at whether a target of that name exists. A detached instruction with no
		/// parent reports false.
		/// </summary>
		public bool HasViaPoint
		{
			get
			{
				if (this.MoveInstruction.Parent == null)
					return false;
				
				RsInstructionArgument rsInstrArgument = this.MoveInstruction.GetViaPointArgument();
				
				if (rsInstrArgument != null)
				{
					return true;
				}
				
				return false;
			}
		}

		public bool HasCircPoint
		{
			get
			{
				if (this.MoveInstruction.Parent == null)
					return false;
				
				RsInstructionArgument rsInstrArgument = this.MoveInstruction.GetCirPointArgument();
				
				if (rsInstrArgument != null)
				{
					return true;
				}
				
				return false;
			}
		}
		
		public bool HasToPoint
		{
			get
			{
				if (this.MoveInstruction.Parent == null)
					return false;
				
				RsInstructionArgument rsInstrArgument = this.MoveInstruction.GetToPointArgument();
				
				if (rsInstrArgument != null)
				{
					return true;
				}
				
				return false;
			}
		}
		
		public bool HasJointPos
		{
			get
			{
				if (this.MoveInstruction.Parent == null)
					return false;
				
				RsInstructionArgument rsInstrArgument = this.MoveInstruction.GetToJointPosArgument();
				
				if (rsInstrArgument != null)
				{
					return true;
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// The point name properties return the argument value as stored, or an empty string for a
		/// detached instruction or a missing argument.
		/// </summary>
		public string ViaPointName
		{
			get
			{
				if (this.MoveInstruction.Parent == null)
					return string.Empty;
				
				RsInstructionArgument rsInstrArgument = this.MoveInstruction.GetViaPointArgument();
				
				if (rsInstrArgument != null)
				{
					return rsInstrArgument.Value;
				}
				
				return string.Empty;
			}
		}
		public string CircPointName
		{
			get
			{
				if (this.MoveInstruction.Parent == null)
					return string.Empty;
				
				RsInstructionArgument rsInstrArgument = this.MoveInstruction.GetCirPointArgument();
				
				if (rsInstrArgument != null)
				{
					return rsInstrArgument.Value;
				}
				
				return string.Empty;
			}
		}
		
		public string ToPointName
		{
			get
			{
				if (this.MoveInstruction.Parent == null)
					return string.Empty;
				
				RsInstructionArgument rsInstrArgument = this.MoveInstruction.GetToPointArgument();
				
				if (rsInstrArgument != null)
				{
					return rsInstrArgument.Value;
				}
				
				return string.Empty;
				
			}
		}
		
		public string JointPosName
		{
			get
			{
				if (this.MoveInstruction.Parent == null)
					return string.Empty;
				
				RsInstructionArgument rsInstrArgument = this.MoveInstruction.GetToJointPosArgument();
				
				if (rsInstrArgument != null)
				{
					return rsInstrArgument.Value;
				}
				
				return string.Empty;
				
			}
		}
		
		/// <summary>
		/// Unlike the point name properties, no parent check is made here; a missing tool argument
		/// gives an empty string.
		/// </summary>
		public string ToolName
		{
			get
			{
				RsInstructionArgument rsInstrArgument = this.MoveInstruction.GetToolArgument();
				
				if (rsInstrArgument != null)
				{
					return rsInstrArgument.Value;
				}
				else
					return string.Empty;
			}
		}
		
		/// <summary>
		/// Finds the tool argument through the first tooldata parameter of the description and
		/// requires a non-empty value. Whether a declaration of that name exists is not checked.
		/// </summary>
		public bool HasToolData()
		{
			RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
			RsInstructionArgument rsInstArg = GetToolDataInstArg(rsTask, this.MoveInstruction);		
			
			if (rsInstArg == null)
				return false;
			
			if (rsInstArg.Value.Length > 0)
				return true;
			
			return false;
		}
		
		public string WObjName
		{
			get
			{
				RsInstructionArgument rsInstrArgument = this.MoveInstruction.GetWObjArgument();
				
				if (rsInstrArgument != null)
				{
					return rsInstrArgument.Value;
				}
				else					
					return string.Empty;
			}	
		}
		
		/// <summary>
		/// Same test as HasToolData, using the first wobjdata parameter.
		/// </summary>
		public bool HasWobjData()
		{
			RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
			RsInstructionArgument rsInstArg = GetWobjDataInstArg(rsTask, this.MoveInstruction);		
			if (rsInstArg == null)
				return false;
			
			if (rsInstArg.Value.Length > 0)
				return true;
			
			return false;
		}
		
		/// <summary>
		/// Resolves the via name to the first target the task finds for that robtarget. A missing
		/// argument, an empty or unknown name, or any exception gives null. Only this getter has a
		/// try block; CircPoint and ToPoint let exceptions through.
		/// </summary>
		public RsTarget ViaPoint
		{
			get {
				try
				{
					RsInstructionArgument instArg = this.MoveInstruction.GetViaPointArgument();
					
					if (instArg == null)
						return null; //No instruction argument
					
					if (string.IsNullOrEmpty(instArg.Value))
						return null; //Empty name
					
					RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
					
					//Target of correct type exists for the requested name
					RsTarget[] targets = rsTask.FindTargetsByRobTarget(instArg.Value);
					if (targets.Length > 0)
					{
						return targets[0];
					}
					
					return null;
				}
				catch
				{
					return null;
				}
			}
		}
				
		public RsTarget CircPoint
		{
			get {
				RsInstructionArgument instArg = this.MoveInstruction.GetCirPointArgument();
				
				if (instArg == null)
					return null; //No instruction argument
				
				if (string.IsNullOrEmpty(instArg.Value))
					return null; //Empty name
				
				RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
				
				//Target of correct type exists for the requested name
				RsTarget[] targets = rsTask.FindTargetsByRobTarget(instArg.Value);
				if (targets.Length > 0)
				{
					return targets[0];
				}
				
				return null;
			}
		}
		
		public RsTarget ToPoint
		{
			get {
				RsInstructionArgument instArg = this.MoveInstruction.GetToPointArgument();
				
				if (instArg == null)
					return null; //No instruction argument
				
				if (string.IsNullOrEmpty(instArg.Value))
					return null; //Empty name
				
				RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
				
				//Target of correct type exists for the requested name
				RsTarget[] targets = rsTask.FindTargetsByRobTarget(instArg.Value);
				if (targets.Length > 0)
				{
					return targets[0];
				}
				
				return null;
			}
		}
		
		/// <summary>
		/// Same lookup as ToPoint, but it only reports whether a target was found.
		/// </summary>
		public bool ToPointValid
		{
			get {
				RsInstructionArgument instArg = this.MoveInstruction.GetToPointArgument();
				
				if (instArg == null)
					return false; //No instruction argument
				
				if (string.IsNullOrEmpty(instArg.Value))
					return false; //Empty name
				
				RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
				
				//Target of correct type exists for the requested name
				RsTarget[] targets = rsTask.FindTargetsByRobTarget(instArg.Value);
				if (targets.Length > 0)
				{
					return true;
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// Scans every joint target declaration of the task for an exact, case-sensitive name
		/// match.
		/// </summary>
		public bool JointTargetValid
		{
			get {
				RsInstructionArgument instArg = this.MoveInstruction.GetToJointPosArgument();
				
				if (instArg == null)
					return false; //No instruction argument
				
				if (this.MoveInstruction.Parent.Parent == null)
					return false; //No parent
				
				RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
				
				IEnumerator eRsJointTarget = rsTask.FindDataDeclarationsByType(typeof(RsJointTarget)).GetEnumerator();
				while (eRsJointTarget.MoveNext())
				{
					RsJointTarget rsJointData = (RsJointTarget)eRsJointTarget.Current;
					if (instArg.Value == rsJointData.Name)
					{
						return true;
					}
				}
				
				return false;
			}
		}
		
		
		/// <summary>
		/// Returns the declaration found by the same scan as JointTargetValid, or null.
		/// </summary>
		public RsJointTarget JointTarget
		{
			get {
				RsInstructionArgument instArg = this.MoveInstruction.GetToJointPosArgument();
				
				if (instArg == null)
					return null; //No instruction argument
				
				RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
				
				IEnumerator eRsJointTarget = rsTask.FindDataDeclarationsByType(typeof(RsJointTarget)).GetEnumerator();
				while (eRsJointTarget.MoveNext())
				{
					RsJointTarget rsJointData = (RsJointTarget)eRsJointTarget.Current;
					if (instArg.Value == rsJointData.Name)
					{
						return rsJointData;
					}
				}
				
				return null;
			}
		}
		
		/// <summary>
		/// Looks the via argument up among joint target declarations only, so a via point naming a
		/// robtarget gives null; any exception also gives null.
		/// </summary>
		public RsJointTarget ViaJointTarget
		{
			get {
				try
				{
					RsInstructionArgument instArg = this.MoveInstruction.GetViaPointArgument();
					
					if (instArg == null)
						return null; //No instruction argument
					
					RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
					
					IEnumerator eRsJointTarget = rsTask.FindDataDeclarationsByType(typeof(RsJointTarget)).GetEnumerator();
					while (eRsJointTarget.MoveNext())
					{
						RsJointTarget rsJointData = (RsJointTarget)eRsJointTarget.Current;
						if (instArg.Value == rsJointData.Name)
						{
							return rsJointData;
						}
					}
					
					return null;
				}
				catch
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Starts from the task's active tool and replaces it with the tooldata declaration whose
		/// name equals the tool argument, compared case-sensitively. With no tool argument, or one
		/// naming no declaration, the active tool is returned.
		/// </summary>
		public RsToolData ToolData
		{
			get {
				
				RsTask Task = (RsTask)MoveInstruction.Parent.Parent;
				
				RsToolData rsToolData = Task.ActiveTool;
			
				RsInstructionArgument InstrArg = MoveInstruction.GetToolArgument();
				if (InstrArg != null)
				{
					IEnumerator eRsDataDeclaration = Task.FindDataDeclarationsByType(typeof(RsToolData)).GetEnumerator();
					while(eRsDataDeclaration.MoveNext())
					{
						if (((RsDataDeclaration)eRsDataDeclaration.Current).Name.Equals(InstrArg.Value))
						{
							rsToolData = (RsToolData)eRsDataDeclaration.Current;
							break;
						}
					}
				}

				return rsToolData;
			}
		}

		/// <summary>
		/// Resolves the work object the same way as ToolData, falling back to the task's active
		/// work object.
		/// </summary>
		public RsWorkObject WorkObject
		{
			get {
				
				RsTask Task = (RsTask)MoveInstruction.Parent.Parent;
				
				RsWorkObject rsWorkObjData = Task.ActiveWorkObject;

				RsInstructionArgument InstrArg = MoveInstruction.GetWObjArgument();
				if (InstrArg != null)
				{
					IEnumerator eRsDataDeclaration = Task.FindDataDeclarationsByType(typeof(RsWorkObject)).GetEnumerator();
					while(eRsDataDeclaration.MoveNext())
					{
						if (((RsDataDeclaration)eRsDataDeclaration.Current).Name.Equals(InstrArg.Value))
						{
							rsWorkObjData = (RsWorkObject)eRsDataDeclaration.Current;
							break;
						}
					}
				}

				return rsWorkObjData;
			}
		}
		
		/// <summary>
		/// The rotation vector (0, 0, π) is half a turn about the local Z axis. It is applied to
		/// the circle point and to-point targets, while the via point is left as it is.
		/// ModifyTargetMatrix is passed on unchanged to LgTarget.
		/// </summary>
		public void ReversePathDirection(bool ModifyTargetMatrix)
		{
			DRAVEVIO.Robotics.Math.Vector3 Rotvect = new DRAVEVIO.Robotics.Math.Vector3(0, 0, System.Math.PI);
			
			if (HasCircPoint)
			{
				LgTarget lgTarget = new LgTarget(this.CircPoint);											
				lgTarget.RefMatrixRotateXYZ_Local(Rotvect, ModifyTargetMatrix);
			}
			
			if (HasToPoint)
			{
				LgTarget lgTarget = new LgTarget(this.ToPoint);						
				lgTarget.RefMatrixRotateXYZ_Local(Rotvect, ModifyTargetMatrix);
			}
		}
		
		/// <summary>
		/// Builds a new instruction in the same task from the given process definition and
		/// template, reusing the current point, tool and work object names. It then copies the
		/// other enabled arguments except tool, work object, targets, speed and zone, so speed and
		/// zone keep the new template's defaults. Any exception makes the method return null.
		/// </summary>
		public RsMoveInstruction CopyWithNewInstTemplate(ApplicationTemplate appTemplate)
		{
			RsMoveInstruction rsMoveInst = null;
			try
			{
				RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;

				// Joint-position moves are created from the joint position name alone. Via, tool
				// and work object values are written afterwards, only when the current instruction
				// has them and the new description offers a matching parameter.
				if (HasJointPos)
				{
					rsMoveInst = new RsMoveInstruction(rsTask, appTemplate.DefinitionName, appTemplate.TemplateName, JointPosName);
					
					if (HasViaPoint)
					{
						RsInstructionArgument rsViaNameInstrArg = GetViaPointInstArg(rsTask, rsMoveInst);
						if (rsViaNameInstrArg != null)
						{				
							rsViaNameInstrArg.Value = ViaPointName;
						}	
					}

					// HasToolData checks the current instruction, so an empty tool value there
					// leaves the new instruction's tool argument as constructed.
					RsInstructionArgument rsToolDataInstrArg = GetToolDataInstArg(rsTask, rsMoveInst);
					if ((rsToolDataInstrArg != null) && HasToolData())
					{										
						rsToolDataInstrArg.Value = ToolName;
					}

					RsInstructionArgument rsWobjDataInstrArg = GetWobjDataInstArg(rsTask, rsMoveInst);
					if ((rsWobjDataInstrArg != null) && HasWobjData())
					{										
						rsWobjDataInstrArg.Value = WObjName;
					}
				}
				else
				{
					// Circular moves use the constructor taking circle and to-point names; other
					// moves take their motion type from appTemplate rather than from the current
					// description.
					if (HasCircPoint)
					{
						rsMoveInst = new RsMoveInstruction(rsTask, appTemplate.DefinitionName, appTemplate.TemplateName, WObjName, CircPointName, ToPointName, ToolName);
					}
					else
					{
						RsProcessDefinition rsProcDefinition = rsTask.ProcessDefinitions[appTemplate.DefinitionName];					
						foreach(RsProcessTemplate rsProcTempl in rsProcDefinition.ProcessTemplates)
						{
							if (rsProcTempl.Name == appTemplate.TemplateName)
							{											
								break;
							}
						}

						rsMoveInst = new RsMoveInstruction(rsTask, appTemplate.DefinitionName, appTemplate.TemplateName, appTemplate.MotionType, WObjName, ToPointName, ToolName);
					}				

					if (HasViaPoint)
					{
						RsInstructionArgument rsViaNameInstrArg = GetViaPointInstArg(rsTask, rsMoveInst);
						if (rsViaNameInstrArg != null)
						{				
							rsViaNameInstrArg.Value = ViaPointName;
						}						
					}					
				}

				//Copy rest of instruction arguments from default instruction
				CopyInstructionArg(rsTask, this.MoveInstruction, rsMoveInst, false, false, false);
			}
			catch
			{				
				rsMoveInst = null;
			}
			
			return rsMoveInst;				
		}	

		/// <summary>
		/// Finds the first parameter whose data type is tooldata, ignoring case, and returns the
		/// argument with that parameter's name. Gives null when there is no description or no such
		/// parameter; exceptions from the lookups also give null.
		/// </summary>
		private RsInstructionArgument GetToolDataInstArg(RsTask Task, RsMoveInstruction Instruction)
		{
			RsInstructionDescription rsInstrDesc;
			
			
			try
			{
				rsInstrDesc = Task.InstructionDescriptions[Instruction.Name];
				
				if (rsInstrDesc == null)
					return null;
				
				foreach(RsInstructionParameterGroup paramGroup in rsInstrDesc.InstructionParameterGroups)
				{					
					foreach(RsInstructionParameter instParam in paramGroup.InstructionParameters)
					{
						if (instParam.DataType.ToLower() == "tooldata")
						{
							return Instruction.InstructionArguments[instParam.Name];
						}
					}
				}				
			}
			catch
			{
				
			}
			
			return null;
		}

		/// <summary>
		/// Same search as GetToolDataInstArg, for the first wobjdata parameter.
		/// </summary>
		private RsInstructionArgument GetWobjDataInstArg(RsTask Task, RsMoveInstruction Instruction)
		{
			RsInstructionDescription rsInstrDesc;
			try
			{
				rsInstrDesc = Task.InstructionDescriptions[Instruction.Name];
				
				if (rsInstrDesc == null)
					return null;
				
				foreach(RsInstructionParameterGroup paramGroup in rsInstrDesc.InstructionParameterGroups)
				{					
					foreach(RsInstructionParameter instParam in paramGroup.InstructionParameters)
					{
						if (instParam.DataType.ToLower() == "wobjdata")
						{
							return Instruction.InstructionArguments[instParam.Name];
						}
					}
				}				
			}
			catch
			{
				
			}
			
			return null;
		}
		
		/// <summary>
		/// Matches on point type only, so the first via parameter is returned whatever its data
		/// type.
		/// </summary>
		private RsInstructionArgument GetViaPointInstArg(RsTask Task, RsMoveInstruction Instruction)
		{
			RsInstructionDescription rsInstrDesc;
			try
			{
				rsInstrDesc = Task.InstructionDescriptions[Instruction.Name];
				
				if (rsInstrDesc == null)
					return null;
				
				foreach(RsInstructionParameterGroup paramGroup in rsInstrDesc.InstructionParameterGroups)
				{					
					foreach(RsInstructionParameter instParam in paramGroup.InstructionParameters)
					{
						if (instParam.PointType == RsPointType.Via)
						{
							return Instruction.InstructionArguments[instParam.Name];
						}
					}
				}				
			}
			catch
			{
				
			}
			
			return null;
		}
		
		/// <summary>
		/// Builds a dotted name from the process definition, template and instruction names, for
		/// example Def.Tpl.MoveX. Without a definition parent it gives Tpl.MoveX, and without a
		/// template the fixed text Invalid process.
		/// </summary>
		public string GetRsProcessTemplateName()
		{
			RsProcessTemplate rsProcTempl = MoveInstruction.GetProcessTemplate();
			if (rsProcTempl != null)
			{
				if (rsProcTempl.Parent is RsProcessDefinition)
				{
					RsProcessDefinition rsProcDefinition = (RsProcessDefinition)rsProcTempl.Parent;
					return rsProcDefinition.Name + "." + rsProcTempl.Name + "." + MoveInstruction.Name;
				}					
				else
					return rsProcTempl.Name + "." + MoveInstruction.Name;
			}
			return "Invalid process";
		}

		/// <summary>
		/// Builds an ApplicationTemplate from this instruction's process definition and template.
		/// It uses the motion type from the description (None if missing) and the to-point's
		/// instruction type. The result is returned only if it is valid for the task; otherwise, or
		/// without a definition parent, the method returns null.
		/// </summary>
		public ApplicationTemplate GetApplicationTemplate()
		{
			RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
			MotionType motionType = GetMotionType(rsTask);
			RsProcessTemplate rsProcTempl = MoveInstruction.GetProcessTemplate();
			
			if (rsProcTempl != null)
			{
				if (rsProcTempl.Parent is RsProcessDefinition)
				{
					RsProcessDefinition rsProcDefinition = (RsProcessDefinition)rsProcTempl.Parent;

					// The definition name is passed for both of the first two constructor
					// arguments.
					ApplicationTemplate appTempl = new ApplicationTemplate(rsProcDefinition.Name, rsProcDefinition.Name, rsProcTempl.Name, motionType, (LgTarget.e_InstructionType)this.InstructionType);
					if (appTempl.IsValid(rsTask))
						return appTempl;
					return null;
				}				
				else
					return null;	//Invalid ProcessDefinition				
			}
			return null;	//Invalid ProcessTemplate
		}

		/// <summary>
		/// Looks the property up by the name stored on the owning path. Any failure, including a
		/// parent that is not a path procedure, gives null.
		/// </summary>
		public ApplicationProperty GetApplicationProperty()
		{
			try
			{
				RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
				RsPathProcedure pathProc = (RsPathProcedure)MoveInstruction.Parent;
				LgPath lgPath = new LgPath(pathProc);

				ApplicationProperty appProp = ApplicationProperty.GetApplicationProperty(rsTask, lgPath.ApplicationPropertyName);

				if (appProp.IsValid(rsTask))
					return appProp;
				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns null when the task has no definition of that name or the lookup throws.
		/// </summary>
		private RsProcessDefinition GetRsProcDefinition(RsTask Task, string Name)
		{
			try
			{
				if (Task.ProcessDefinitions.Contains(Name))
				{
					return Task.ProcessDefinitions[Name];
				}
				
				return null;
			}
			catch
			{				
				return null;
			}
		}

		/// <summary>
		/// Writes the definition, template and motion type to the debug log. Nothing is logged when
		/// a template exists but its parent is not a process definition.
		/// </summary>
		public void PrintTemplates()
		{
			try{
				RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
				MotionType motionType = GetMotionType(rsTask);
				RsProcessTemplate rsProcTempl = MoveInstruction.GetProcessTemplate();

				if (rsProcTempl != null)
				{
					if (rsProcTempl.Parent is RsProcessDefinition)
					{
						RsProcessDefinition rsProcDefinition = (RsProcessDefinition)rsProcTempl.Parent;
						MainClass.OutputLogDebug("LgMoveInstruction", "RsProcessDefinition: " + rsProcDefinition.Name + " RsProcessTemplate: " + rsProcTempl.Name + " motionType: " + motionType.ToString());
					}					
				}
				else
				{
					MainClass.OutputLogDebug("LgMoveInstruction", "procTmpl == null");
				}
			}
			catch
			{
				MainClass.OutputLogDebug("LgMoveInstruction", "PrintTemplates failed");
			}
		}

		/// <summary>
		/// Creates a plain instruction in the same task from the Default template of a fixed
		/// definition. Joint-position moves use MoveAbs for device mechanisms and MoveExt
		/// otherwise. Circular moves use Move with circle and to-point names, and all others use
		/// Move with the description's motion type.
		/// </summary>
		public RsMoveInstruction GetAsSimpleInst()
		{
			RsTask rsTask = (RsTask)MoveInstruction.Parent.Parent;
			MotionType motionType = GetMotionType(rsTask);
			RsMoveInstruction rsMoveInst = null;

			if (HasJointPos)
			{
				//Check if mechanism has joints (for movemm programming only, we are not using joints with jog)
				if (rsTask.Mechanism.MechanismType == MechanismType.Device)
				{
					//ExternalAxis
					rsMoveInst = new RsMoveInstruction(rsTask, "MoveAbs", "Default", JointPosName);
				}
				else
				{
					//Robot
					rsMoveInst = new RsMoveInstruction(rsTask, "MoveExt", "Default", JointPosName);
				}				
			}
			else if (HasCircPoint)
			{
				rsMoveInst = new RsMoveInstruction(rsTask, "Move", "Default", WObjName, CircPointName, ToPointName, ToolName);
			}
			else
			{
				rsMoveInst = new RsMoveInstruction(rsTask, "Move", "Default", motionType, WObjName, ToPointName, ToolName);
			}
			
			new LgMoveInstruction(rsMoveInst).SetArgumentValueByArgName("Speed", "v1000");
			new LgMoveInstruction(rsMoveInst).SetArgumentValueByArgName("Zone", "fine");
			return rsMoveInst;
		}

		/// <summary>
		/// Copies enabled arguments from FromInst to ToInst when ValidDataType accepts their data
		/// type and ToInst has an argument of the same name and type. With CopyIdentNumberOnly,
		/// nothing is copied unless the ident number is enabled; then only identno and zonedata are
		/// copied, plus speeddata if CopySpeed is set. Disabled source arguments leave the target's
		/// defaults untouched.
		/// </summary>
		private void CopyInstructionArg(RsTask Task, RsMoveInstruction FromInst, RsMoveInstruction ToInst, bool CopyIdentNumberOnly, bool CopySpeed, bool CopyZone)
		{
			bool bCopyZone = CopyZone;
			bool bCopyAll = true;
			RsInstructionDescription InstrDesc = Task.InstructionDescriptions[FromInst.Name];
			if (InstrDesc == null)
				return;

			if (CopyIdentNumberOnly)
			{
				if (IdentNoEnabled(Task, FromInst))
				{
					//Copy ony ident
					bCopyAll = false;
					bCopyZone = true;						
				}
				else
				{
					//No ident number enabled
					return;
				}
			}

			//Instruction argumetns
			foreach(RsInstructionArgument instArg in FromInst.InstructionArguments)
			{
				string DataType = GetDataDeclarationDataType(InstrDesc, instArg);
				if (instArg.Enabled && ValidDataType(DataType, bCopyAll, CopySpeed, bCopyZone))
				{			
					//Is DeclarationDataType also available in new instruction template
					RsInstructionArgument newInstrArg = GetInstructionArgument2(ToInst, instArg.Name);
					if (newInstrArg != null)
					{
						string DataType2 = GetDataDeclarationDataType(Task.InstructionDescriptions[ToInst.Name], newInstrArg);
						if (DataType == DataType2)
						{
							newInstrArg.Enabled = instArg.Enabled;
							newInstrArg.Value = instArg.Value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the enabled state of the first argument whose parameter type is identno,
		/// compared case-sensitively. Gives false when there is no such argument or no description.
		/// </summary>
		private bool IdentNoEnabled(RsTask Task, RsMoveInstruction FromInst)
		{
			RsInstructionDescription InstrDesc = Task.InstructionDescriptions[FromInst.Name];
			if (InstrDesc == null)		
				return false;

			foreach(RsInstructionArgument instrArg in FromInst.InstructionArguments)
			{
				//Determine data declaration type
				string DataType = GetDataDeclarationDataType(InstrDesc, instrArg);

				if (DataType == "identno")
				{
					return instrArg.Enabled;
				}
			}
			return false;
		}

		/// <summary>
		/// Point, tool and work object types are never copied, so a copy keeps the points it was
		/// built with. speeddata and zonedata need their flags, identno is always copied, and any
		/// other type follows CopyAll. Example: num with CopyAll false gives false, and zonedata
		/// with CopyZone false reaches the break and gives false.
		/// </summary>
		private bool ValidDataType(string DataType, bool CopyAll, bool CopySpeed, bool CopyZone)
		{
			if (DataType == string.Empty)
				return false;

			switch (DataType.ToLower())
			{
				case "tooldata":
					return false;
				case "wobjdata":
					return false;
				case "jointtarget":
					return false;
				case "robtarget":
					return false;
				case "speeddata":
					if (CopySpeed)
						return true;
					break;
				case "zonedata":
					if (CopyZone)
						return true;
					break;
				case "identno":
					return true;
				default:
					return CopyAll;
			}

			return false;
		}

		/// <summary>
		/// Looks the argument up by exact name through the collection's indexer; any exception
		/// becomes null.
		/// </summary>
		private RsInstructionArgument GetInstructionArgument2(RsMoveInstruction ToInst, string ArgumentName)
		{
			try
			{
				RsInstructionArgument SpecifArg = ToInst.InstructionArguments[ArgumentName];
				
				return SpecifArg;
				
			}
			catch
			{
			}
			
			return null;
		}

		/// <summary>
		/// Maps an argument to its parameter's data type by exact name. An empty string means no
		/// matching parameter, which ValidDataType rejects.
		/// </summary>
		private string GetDataDeclarationDataType(RsInstructionDescription instrDesc, RsInstructionArgument arg)
		{
			if (arg == null)
				return string.Empty;
			if (instrDesc == null)
				return string.Empty;

			foreach (RsInstructionParameterGroup paramGroup in instrDesc.InstructionParameterGroups)
			{
				foreach(RsInstructionParameter instParam in paramGroup.InstructionParameters)
				{
					if (instParam.Name == arg.Name)
					{
						return instParam.DataType; 
					}
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns None, not Joint, when there is no description.
		/// </summary>
		private MotionType GetMotionType(RsTask Task)
		{
			RsMoveInstructionDescription Desc = (RsMoveInstructionDescription)Task.InstructionDescriptions[MoveInstruction.Name];
			
			if (Desc != null)
				return Desc.MotionType;
			
			return MotionType.None;			
		}
				
		/// <summary>
		/// Compares names after lowering both, so Speed and speed match; the first match in
		/// argument order wins.
		/// </summary>
		private static RsInstructionArgument GetInstructionArgument(RsMoveInstruction MoveInstruction, string ArgumentName)
		{
			for(int i = 0; i < MoveInstruction.InstructionArguments.Count; i++)
			{
				if ((MoveInstruction.InstructionArguments[i].Name.ToLower() == ArgumentName.ToLower()))
				{
					return MoveInstruction.InstructionArguments[i];
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns null for a description that is not a move description, and for any exception,
		/// including an instruction without a task above it.
		/// </summary>
		private RsMoveInstructionDescription GetInstructionDescription(RsMoveInstruction MoveInstruction)
		{
			try
			{
				RsTask Task = (RsTask)MoveInstruction.Parent.Parent;
				
				RsInstructionDescription Desc = Task.InstructionDescriptions[MoveInstruction.Name];
				
				if (Desc is RsMoveInstructionDescription)
				{
					return (RsMoveInstructionDescription)Desc;
				}
				
				return null;
			}
			catch 
			{
				return null;
			}

		}
		#endregion

	}
}
