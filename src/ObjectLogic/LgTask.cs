/*
 * Wraps one robot-controller task of the station and keeps all per-task state on it as string, int
 * and bool attributes. That state includes XML-serialized template collections and the structure
 * of machining surfaces, solutions, schedule and calibrations. Every read of such an attribute
 * deserializes a fresh object, so a caller edits a copy and must assign it back, or call a save
 * method, for the change to stick. On top of that state the code creates and names RAPID data,
 * targets and procedure-call instructions, and removes surfaces, solutions and calibrations
 * together with their data. It also pushes data and procedures to the virtual controller in a
 * fixed order, and writes a project file plus its program files to disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;
using System.Text;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.RWMInterface;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools;
using static DRAVEVIO.Robotics.RSPP.Machining.CAPI.PpRobotProcess;
using DRAVEVIO.Robotics.RSPP.Machining.GenericData;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
	/// <summary>
	/// Holds only the task reference, the error-message slots and the name-length bound. Any number
	/// of instances over the same task therefore share state through the task's attributes, not
	/// through fields.
	/// </summary>
	public class LgTask
	{
		//object attributes
		private const string cKeyGoHomePathName		 		= "ppKeyGoHomePathName";

        /// <summary>
        /// Attribute keys under which values are stored on the RsTask via ObjAttributes. A saved
        /// station finds its values again only under the same key text, so renaming a key makes
        /// existing stations fall back to the getter defaults.
        /// </summary>
        private const string cKeyNoOfPathProcedures = "ppKeyNoOfPathProcedures";
		private const string cKeyVcMainModuleName			 		= "ppKeyVcMainModuleName";
		private const string cKeyVcProcDataModuleName		 		= "ppKeyVcProcDataModuleName";
		private const string cKeyVcCalibDataModuleName		 		= "ppKeyVcCalibDataModuleName";
		private const string cKeyVcSetupModuleName			 		= "ppKeyVcSetupModuleName";
		private const string cKeyVcServiceModuleName		 		= "ppKeyVcServiceModuleName";

		private const string cKeyControllerIndex					= "ppKeyControllerIndex";
		private const string cKeyTaskIndex							= "ppKeyTaskIndex";
		private const string cKeyPathViewListIndex					= "ppKeyPathViewListIndex";
		private const string cKeyPathColor							= "ppKeyPathColor";
		private const string cKeyDefaultTargetPrefix				= "ppKeyDefaultTargetPrefix";
		private const string cKeySeamNamePrefix						= "ppKeySeamNamePrefix";
		private const string cKeyNewPathNamePrefix					= "ppKeyNewPathNamePrefix";
		private const string cKeySeamNameAddPathName				= "ppKeySeamNameAddPathName";
		private const string cKeyNewPathNameAddPathName				= "ppKeyNewPathNameAddPathName";
		/// <summary>
		/// Both this key and the next are written as 1 on every procedure-call description that
		/// CreateProcedureCallInstruction creates.
		/// </summary>
		private const string cKeyPrivate								= "Private";
		private const string cKeyExcludeFromRapidNameValidation		= "ExcludeFromRapidNameValidation";
		private const string cKeyPartCyclesData						= "KeyPartCyclesData";
		/// <summary>
		/// Holds the whole surfaces, schedule and calibration structure as one XML string.
		/// SaveMachiningDataStructure writes it and the MachiningDataStructure getter parses it.
		/// </summary>
		private const string cKeyMachiningDataStructureData			= "KeyMachiningDataStructureData";
		private const string cKeyMachiningApproachDepartTemplates	= "KeyMachiningApproachDepartTemplates";
		private const string cKeyMachiningProcessParasTemplates		= "KeyMachiningProcessParasTemplates";
		private const string cKeyMachiningSynchonized				= "KeyMachiningSynchonized";
		private const string cKeyMachiningProcessTypes				= "KeyMachiningProcessTypes";
		/// <summary>
		/// Read by CalibTargetsNum, which falls back to 5 when this key was never written.
		/// </summary>
		private const string cKeyCalibTargetsNum					= "KeyCalibTargetsNum";
		private const string cKeyNewMachiningStationBoolean			= "KeyNewMachiningStationBoolean";
		private const string cKeyMachiningPowerPacVersion			= "KeyMachiningPowerPacVersion";
 
		//Module names
		public const string cTaskMainEntry			= "main";
		/// <summary>
		/// Declaration name that SyncTaskToVC moves into the main module and syncs alongside the
		/// tool and work-object data.
		/// </summary>
		public const string cTaskFCLoadData			= "FCLoadData";
		public const string cTaskFCSpdChgForceRef	= "FCSpdChgForceRef";

		/// <summary>
		/// Same module name that CreateRWMToolWobjModule writes as literal text into
		/// MFCUserData.sys and that CreateRWMPGF lists in the program file.
		/// </summary>
		public const string RWMTOOLWOBJ_MODULE_NAME	= "MFCUserData";

		//The task :)
		public RsTask Task;
		/// <summary>
		/// Most members dereference Task, so the wrapped task must not be null for them.
		/// </summary>
		public LgTask( RsTask Task ){this.Task = Task;}
		/// <summary>
		/// Casts the active project to Station, so a project of another kind throws. The controller
		/// and task indices must address an existing task.
		/// </summary>
		public LgTask( Int32 ContrIndex, Int32 TaskIndex ){
			Station station			= (Station) Project.ActiveProject;
			this.Task				= station.Irc5Controllers[ContrIndex].Tasks[TaskIndex];
		}
		/// <summary>
		/// Task stays null when the active project is not a station or the station has no
		/// controllers. Callers must check Task before using such an instance. RsData supplies the
		/// controller and task indices.
		/// </summary>
		public LgTask ( PpRsData RsData )
		{
			Project project = Project.ActiveProject;
			if ( project is Station ) {
				Station station = (Station)project;
				if ( station.Irc5Controllers.Count > 0 ) {
					this.Task = station.Irc5Controllers[ RsData.ControllerIndex ].Tasks[ RsData.TaskIndex ];
				}
			}
			else {
				this.Task = null;
			}
		}


		//error messages
		public string[] ErrorMessage	= new string[]{string.Empty, string.Empty, string.Empty};
		/// <summary>
		/// Upper bound that every name generator here trims to. Prefixes are subtracted from it so
		/// that prefix plus body stays within it.
		/// </summary>
		public int MaxRapidNameLength	= 32;

		

		//Attribute functions

		public bool SavedMachiningStation {
			// Plain flag on the task. It reads false until something writes it, because no default
			// is passed.
			get { return ObjAttributes.ReadBool( Task, cKeyNewMachiningStationBoolean ); }
			set { ObjAttributes.WriteBool( Task, cKeyNewMachiningStationBoolean, value ); }
		}

		/// <summary>
		/// Stored as free text. Nothing in this class compares or parses it.
		/// </summary>
		public string MachiningPowerPacVersion {
			get { return ObjAttributes.ReadString( Task, cKeyMachiningPowerPacVersion ); }
			set { ObjAttributes.WriteString( Task, cKeyMachiningPowerPacVersion, value); }
		}

		/// <summary>
		/// Parsed from the attribute on every read, so each call returns a new collection. It
		/// returns null while nothing was stored. The setter ignores null, so the attribute can be
		/// overwritten through this property but never cleared.
		/// </summary>
		public ApplicationPropertyCollection MachiningProcessPropertiesTypes {get
			{
				string props = ObjAttributes.ReadString(Task, cKeyMachiningProcessTypes);
				if(props != "")
				{
					ApplicationPropertyCollection prio = ApplicationPropertyCollection.FromString(props);
					return prio;
				}
				return null;
			}
			set { 
                if ( value != null ) {
				    ObjAttributes.WriteString(Task, cKeyMachiningProcessTypes, value.ToString()); 
                }
			}
		}

		/// <summary>
		/// Same read-a-copy, write-back rule as the machining templates: edits to the returned
		/// object are lost unless it is assigned back. It is null until a default import or an
		/// assignment stores something.
		/// </summary>
		public ApproachDepartCollection ApproachDepartTemplates
		{
			get{
				string dept = ObjAttributes.ReadString( Task, cKeyMachiningApproachDepartTemplates );
				if(dept != "")
				{
					ApproachDepartCollection adc = ApproachDepartCollection.FromString(dept);
					return adc;
				}
				return null;
			}
			set{ 
                if ( value != null ) {
				    ObjAttributes.WriteString(Task, cKeyMachiningApproachDepartTemplates, value.ToString()); 
                }
			}
		}

		/// <summary>
		/// Stored under the process-parameter template key. It follows the same copy-on-read rule
		/// and is null until ImportDefaultSolutionConfigurationTemplates or an assignment writes
		/// it.
		/// </summary>
		public PathGenerationSettingsCollection PathGenerationSettingsTemplates
		{
			get
			{
				string dept = ObjAttributes.ReadString(Task, cKeyMachiningProcessParasTemplates);
				if(dept != "")
				{
					PathGenerationSettingsCollection psc = PathGenerationSettingsCollection.FromString(dept);
					return psc;
				}
				return null;
			}
			set{ 
                if ( value != null ) {
				    ObjAttributes.WriteString(Task, cKeyMachiningProcessParasTemplates, value.ToString()); 
                }
			}
		}

		/// <summary>
		/// Defaults to 5 when unset. SaveMachiningDataStructure uses it to split a calibration
		/// node's children: the first CalibTargetsNum are target names and the rest are work-object
		/// names.
		/// </summary>
		public int CalibTargetsNum {
			get { return ObjAttributes.ReadInt( Task, cKeyCalibTargetsNum, 5 ); }
			set { ObjAttributes.WriteInt( Task, cKeyCalibTargetsNum, value );}
		}

		/// <summary>
		/// Replaces the template named Name with mppPara at the same position, then writes the
		/// whole collection back. Example: the match is at index 2; Insert puts mppPara at 2 and
		/// pushes the old item to 3, and Remove drops it, leaving mppPara at 2. The loop breaks
		/// right after the change, so iteration never continues over the modified collection. It
		/// needs stored templates, since the getter yields null otherwise. Names compare
		/// case-sensitively, and no match leaves everything unchanged.
		/// </summary>
		public void ModifyApplicationPropertyName(string Name, ApplicationProperty mppPara)
		{
			//we have a valid processType property
			ApplicationPropertyCollection mppc = MachiningProcessPropertiesTypes;
			foreach(ApplicationProperty mpp in mppc)
			{
				if (mpp.Name == Name)
				{
					int index = mppc.IndexOf(mpp);
					mppc.Insert(index, mppPara);
					mppc.Remove(mpp);
					MachiningProcessPropertiesTypes = mppc;
					break;
				}
			}
			return;
		}

		/// <summary>
		/// Same insert-then-remove replacement as ModifyApplicationPropertyName, applied to
		/// approach/depart styles. It keeps the replaced style's position and saves the collection
		/// afterwards.
		/// </summary>
		public void ModifyApproachDepartStyle(string Name, ApproachDepartStyle adsPara)
		{
			ApproachDepartCollection adc = ApproachDepartTemplates;
			foreach(ApproachDepartStyle ads in adc.ApproachDepartStyles)
			{
				if(ads.Name == Name)
				{
					int index = adc.ApproachDepartStyles.IndexOf(ads);
					adc.ApproachDepartStyles.Insert(index, adsPara);
					adc.ApproachDepartStyles.Remove(ads);
					ApproachDepartTemplates = adc;
					break;
				}
			}
			return;
		}

		/// <summary>
		/// Replaces by position rather than by name. nodeIndex is taken as the list position, so
		/// the caller's ordering must match the stored list. RemoveAt followed by Insert at the
		/// same index keeps every other item where it was.
		/// </summary>
		public void ModifyProcessParasTemplate(int nodeIndex, PathGenerationSettings pgs)
		{
			PathGenerationSettingsCollection psc = PathGenerationSettingsTemplates;
			psc.PathGenerationSettingsList.RemoveAt(nodeIndex);
			psc.PathGenerationSettingsList.Insert(nodeIndex, pgs);
			PathGenerationSettingsTemplates = psc;
		}

		/// <summary>
		/// Appends at the end and saves. No duplicate-name check is made here;
		/// IsValidProcessParasSettingsTemplateNameNotInUse exists for that.
		/// </summary>
		public void AddPathGenerationSettingsTemplate(PathGenerationSettings pgs)
		{
			PathGenerationSettingsCollection psc = PathGenerationSettingsTemplates;
			psc.PathGenerationSettingsList.Add(pgs);
			PathGenerationSettingsTemplates = psc;
		}

		/// <summary>
		/// Removes only the first style whose name matches exactly, then saves. The break keeps the
		/// loop from continuing after the collection changed.
		/// </summary>
		public void RemoveApproachDepartTemplate(string AprchDptStyleName)
		{
			ApproachDepartCollection adc = ApproachDepartTemplates;
			foreach(ApproachDepartStyle ads in adc.ApproachDepartStyles)
			{
				if(ads.Name == AprchDptStyleName) 
				{
					adc.ApproachDepartStyles.Remove(ads);
					ApproachDepartTemplates = adc;
					break;
				}
			}
		}

		/// <summary>
		/// Index-based removal. Later templates shift down by one, so any index the caller holds
		/// for them becomes stale.
		/// </summary>
		public void RemoveProcessParasTemplate(int nodeIndex)
		{
			PathGenerationSettingsCollection psc = PathGenerationSettingsTemplates;
			psc.PathGenerationSettingsList.RemoveAt(nodeIndex);
			PathGenerationSettingsTemplates = psc;
		}

		/// <summary>
		/// Appends without a name check and writes the collection back.
		/// </summary>
		public void AddAppproachDepartStyle(ApproachDepartStyle _ads) 
		{
			ApproachDepartCollection adc = ApproachDepartTemplates;
			adc.ApproachDepartStyles.Add(_ads);
			ApproachDepartTemplates = adc;
		} 

		/// <summary>
		/// A name passes only if it is non-empty, a legal RAPID name, and differs
		/// case-insensitively from every stored template name. Example: 'grind' is rejected when
		/// 'Grind' exists.
		/// </summary>
		public bool IsValidApplicationPropertyNameNotInUse(string newName)
		{
			if(string.IsNullOrEmpty(newName)) 
			{
				return false;
			}
			if(!DRAVEVIO.Robotics.RobotStudio.Stations.RsTask.IsValidRapidName(newName)) 
			{
				return false;
			}
			ApplicationPropertyCollection mppc = MachiningProcessPropertiesTypes;
			foreach(ApplicationProperty mpp in mppc)
			{
				if (mpp.Name.ToLower() == newName.ToLower())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same three tests against the stored approach/depart style names, comparing
		/// case-insensitively.
		/// </summary>
		public bool IsValidApproachDepartTempalteNameNotInUse(string newName)
		{
			if(string.IsNullOrEmpty(newName)) 
			{
				return false;
			}
			if(!DRAVEVIO.Robotics.RobotStudio.Stations.RsTask.IsValidRapidName(newName)) 
			{
				return false;
			}
			ApproachDepartCollection adc = ApproachDepartTemplates;
			foreach(ApproachDepartStyle ads in adc.ApproachDepartStyles)
			{
				if (ads.Name.ToLower() == newName.ToLower())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same three tests against the stored path-generation settings names, comparing
		/// case-insensitively.
		/// </summary>
		public bool IsValidProcessParasSettingsTemplateNameNotInUse(string newName)
		{
			if(string.IsNullOrEmpty(newName)) 
			{
				return false;
			}
			if(!DRAVEVIO.Robotics.RobotStudio.Stations.RsTask.IsValidRapidName(newName)) 
			{
				return false;
			}
			PathGenerationSettingsCollection psc = PathGenerationSettingsTemplates;
			foreach(PathGenerationSettings pgs in psc.PathGenerationSettingsList)
			{
				if (pgs.Name.ToLower() == newName.ToLower())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks against the texts of the surface tree nodes passed in, not against the stored
		/// data structure. The comparison is case-insensitive.
		/// </summary>
		public bool IsValidSurfaceNameNotInUse(string newName, TreeNode SurfacesNode)
		{
			if(string.IsNullOrEmpty(newName)) 
			{
				return false;
			}
			if(!DRAVEVIO.Robotics.RobotStudio.Stations.RsTask.IsValidRapidName(newName)) 
			{
				return false;
			}
			foreach(TreeNode tn in SurfacesNode.Nodes)
			{
				if (tn.Text.ToLower() == newName.ToLower())
				{
					return false;
				}
			}
			return true;
		}
        
		/// <summary>
		/// Looks up, for every solution of every surface, the procedure of the same name. It
		/// returns true at the first one whose LgPath is not a learning path. It needs a stored
		/// data structure; a missing procedure is passed to LgPath as the null FindPathProcedure
		/// returns.
		/// </summary>
		public bool ExistNonLearningSolution()
		{
			PpMachiningDataStructure MDataStruct = MachiningDataStructure;
			foreach(PpMachiningSurface PMS in MDataStruct.MachiningSurfaces)
			{
				foreach(PpSolution PS in PMS.Cycles)
				{
					RsPathProcedure PathProc = FindPathProcedure(PS.Name);
					LgPath lgPath = new LgPath(PathProc);
					if(!lgPath.IsLearningPath) 
					{
						return true;
					}
				}
			}
			return false;	
		}
		/// <summary>
		/// Works in two stages. First it collects the distinct application-property names used by
		/// all solution procedures. Then it maps each name to its robot process type, keeping each
		/// type once.
		/// </summary>
		public List<RobotProcessType> GetAllUsedRobotProcessType()
		{
			List<RobotProcessType> myReturn = new List<RobotProcessType>();
			List<string> usedPropertyName = new List<string>();
			PpMachiningDataStructure MDataStruct = MachiningDataStructure;
			foreach(PpMachiningSurface PMS in MDataStruct.MachiningSurfaces)
			{
				foreach(PpSolution PS in PMS.Cycles)
				{
					RsPathProcedure PathProc = FindPathProcedure(PS.Name);
					LgPath lgPath = new LgPath(PathProc);
					if(!usedPropertyName.Contains(lgPath.ApplicationPropertyName)) 
					{
						usedPropertyName.Add(lgPath.ApplicationPropertyName);
					}
				}
			}
			foreach(string s in usedPropertyName)
			{
				// Names that do not resolve to a stored property give null and are skipped.
				ApplicationProperty property = ApplicationProperty.GetApplicationProperty(Task, s);
				if(property != null && ! myReturn.Contains(property.RobotProcessType))
				{
					myReturn.Add(property.RobotProcessType);
				}
			}
			return myReturn;
		}
		
		/// <summary>
		/// Mirror of ExistNonLearningSolution: it returns true at the first solution procedure that
		/// is a learning path.
		/// </summary>
		public bool ExistLearningSolution()
		{
			PpMachiningDataStructure MDataStruct = MachiningDataStructure;
			foreach(PpMachiningSurface PMS in MDataStruct.MachiningSurfaces)
			{
				foreach(PpSolution PS in PMS.Cycles)
				{
					RsPathProcedure PathProc = FindPathProcedure(PS.Name);
					LgPath lgPath = new LgPath(PathProc);
					if(lgPath.IsLearningPath) 
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Central uniqueness test behind every name generator here. A name must be non-empty and a
		/// legal RAPID name, and must not already be a data declaration or path procedure of the
		/// task. It must also differ from the calibration and main module names, which compare
		/// exactly. When the virtual-controller helper exists, the name must not be a module loaded
		/// in this task.
		/// </summary>
		public bool IsValidRapidNameNotInUse(string newName)
		{
			if(string.IsNullOrEmpty(newName)) 
			{
				return false;
			}
			if(!DRAVEVIO.Robotics.RobotStudio.Stations.RsTask.IsValidRapidName(newName)) 
			{
				return false;
			}
			if(Task.DataDeclarations.Contains(newName) || Task.PathProcedures.Contains(newName))
			{
				return false;
			}
			if(newName == VcCalibDataModuleName || newName == VcMainModuleName) 
			{
				return false;
			}
			//only used when VC is installed
			if(MainClass.myVc != null && MainClass.myVc.ContainsModule(Task, newName, false))
			{
				return false;
			}
			return true;
		}
        
		/// <summary>
		/// Collects the speeddata names reported for the task, keeping one spelling per
		/// case-insensitive name (the first seen). It then matches speed against those kept
		/// spellings exactly. Example: the controller lists 'V100' and 'v100'; only 'V100' is kept,
		/// so 'V100' returns true and 'v100' returns false.
		/// </summary>
		public bool IsSpeedInVC(string speed)
		{
			Hashtable ht = new Hashtable();
			string[] activeDataNames= Helper.GetDataNamesByDataType(Task, "speeddata");
			if(activeDataNames.Length > 0)
			{
				for(Int32 i=0; i < activeDataNames.Length; i++)
				{
					if(!ht.ContainsKey(activeDataNames[i].ToLower()))
					{
						ht.Add(activeDataNames[i].ToLower(), activeDataNames[i]);
					}
				}
			}
			IDictionaryEnumerator idicionaryEnumerator = ht.GetEnumerator();
			while(idicionaryEnumerator.MoveNext())
			{
				if((string)idicionaryEnumerator.Value == speed)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds one entry per procedure that has a module name. The entries are added once per
		/// procedure, not once per module.
		/// </summary>
		public PpModuleInfoList GetUsedModuleList()
		{
			PpModuleInfoList myReturn = new PpModuleInfoList();
			for(Int32 i = 0; i < Task.PathProcedures.Count; i++)
			{
				RsPathProcedure path = Task.PathProcedures[i];
				if (path.ModuleName != string.Empty) {
					myReturn.Add( new ppModuleInfo(path.ModuleName,false,true));
				}
			}
			return myReturn;
		}

		/// <summary>
		/// Makes every procedure visible, then lets each LgPath restore the visibility of its own
		/// contents.
		/// </summary>
		public void RestoreVisibility()
		{
			for(int i = 0; i < Task.PathProcedures.Count; i++)
			{
				Task.PathProcedures[i].Visible = true;
				LgPath thePath = new LgPath(Task.PathProcedures[i]);
				thePath.RestoreVisibility(); 
			}			
		}

		/// <summary>
		/// Set default module name that is same as surface node name.
		/// </summary>
		public void SetDefaultModuleName(TreeNode Node)
		{
			// The module name becomes 'm' plus the parent node's text; for example, parent 'Face1'
			// gives 'mFace1'. Node.Tag is cast directly, so a tag of another type throws, while a
			// null tag skips the update. Node.Parent must exist.
			NodePathProcedure tagObject = (NodePathProcedure)Node.Tag;
			if(tagObject != null)
			{
				tagObject.LgPath.Path.ModuleName = "m" + Node.Parent.Text;
				tagObject.LgPath.UpdatePath();
			}
		}


		/// <summary>
		/// Concatenates the mechanism names of robot and stationary external-axis units with no
		/// separator; for example, 'R1' and 'T1' become 'R1T1'. An empty string means the task has
		/// none.
		/// </summary>
		public string MechUnitsAsText {
			get
			{
				string myReturn			= string.Empty;
				RsMechanicalUnit[] MUs	= RsIrc5Controller.FindMechanicalUnitsByTask(Task);
				foreach(RsMechanicalUnit MU in MUs)
				{
					if(MU.Mechanism.MechanismType == MechanismType.Robot || MU.Mechanism.MechanismType == MechanismType.ExternalAxesStationary)
					{
						myReturn += MU.Mechanism.Name;
					}
				}
				return myReturn;
			}
		}

		/// <summary>
		/// Exact, case-sensitive match on the unit name, not the mechanism name. Returns null when
		/// no unit of this task matches.
		/// </summary>
		public RsMechanicalUnit GetMechUnitByName(String MechUnitName)
		{
			RsMechanicalUnit[] MUs	= RsIrc5Controller.FindMechanicalUnitsByTask(Task);
			foreach(RsMechanicalUnit MU in MUs)
			{
				if(MU.Name == MechUnitName) return MU;
			}
			return null;
		}

        /// <summary>
        /// Runs two passes over units that may be deactivated. The first pass deactivates active
        /// units missing from ActiveMechUnits; the second activates deactivated units listed in it.
        /// Units that cannot be deactivated are never touched. After each activation the mode is
        /// read back. A unit that stays deactivated sets the result to false and shows a user
        /// message, but the loop carries on with the remaining units.
        /// </summary>
        public bool SetMechanicalUnitActivationMode(ppSupport.PpActiveMechUnits ActiveMechUnits)
		{
			bool myReturn			= true;
			RsMechanicalUnit[] MUs	= RsIrc5Controller.FindMechanicalUnitsByTask(Task);
			//First deativate 
			foreach(RsMechanicalUnit MU in MUs)
			{
				if(MU.DeactivationAllowed && MU.ActivationMode == MechanicalUnitActivationMode.Active)
				{
					if(!ActiveMechUnits.Contains(MU.Name))
					{
						MU.ActivationMode = MechanicalUnitActivationMode.Deactivated;
					}
				}
			}
			//Activate
			foreach(RsMechanicalUnit MU in MUs)
			{
				if(MU.DeactivationAllowed && MU.ActivationMode == MechanicalUnitActivationMode.Deactivated)
				{
					if(ActiveMechUnits.Contains(MU.Name))
					{
						MU.ActivationMode = MechanicalUnitActivationMode.Active;
						if(MU.ActivationMode != MechanicalUnitActivationMode.Active)
						{
							myReturn = false;
							string[] Message = new string[]{MU.Mechanism.Name, "Not able to activate: " + MU.Name};
							new UserMessage("Mechanism activation error", Message);
						}
					}
				}
			}
			//success
			return myReturn;
		}
		/// <summary>
		/// Lists every unit allowed to be deactivated, whatever its current mode. These are the
		/// same units SetMechanicalUnitActivationMode can switch.
		/// </summary>
		public ArrayList GetMechUnitsThatCanBeActivated()
		{
			
			ArrayList myReturn		= new ArrayList();
			RsMechanicalUnit[] MUs	= RsIrc5Controller.FindMechanicalUnitsByTask(Task);
			foreach(RsMechanicalUnit MU in MUs)
			{
				if(MU.DeactivationAllowed)
				{
					myReturn.Add(MU.Name);
				}
			}
			return myReturn;
		}

		

		/// <summary>
		/// Updating ModuleName for all RsToolData and RsWorkObject to the main module 
		/// </summary>
		public void UpdateModuleNameForAllCalibData()
		{
			// Moves every tool and work-object declaration into the main module, except those
			// whose module is 'base' in any casing. Nothing happens when the main module name is
			// empty.
			string newModuleName = VcMainModuleName;
			if(newModuleName != string.Empty)
			{
				foreach(RsToolData theTool in Task.FindDataDeclarationsByType(typeof(RsToolData)))
				{
					if(theTool.ModuleName.ToLower() != "base")
					{
						theTool.ModuleName = newModuleName;
					}
				}
				foreach(RsWorkObject theWorkObject in Task.FindDataDeclarationsByType(typeof(RsWorkObject)))
				{
					if(theWorkObject.ModuleName.ToLower() != "base")
					{
						theWorkObject.ModuleName = newModuleName;
					}
				}
			}
		}

		/// <summary>
		/// Requires stored templates: the getter returns null when nothing is stored, and a foreach
		/// over null throws.
		/// </summary>
		public ArrayList GetNamesForAllPpProcesses()
		{
			ArrayList myReturn = new ArrayList();
			foreach(ApplicationProperty prio in MachiningProcessPropertiesTypes)
			{
				myReturn.Add(prio.Name);
			}
			return myReturn;
		}

		/// <summary>
		/// Takes the process name from the file name after its first underscore; for example,
		/// '02_Grind.xml' gives 'Grind'. With no underscore, IndexOf gives -1 and the whole name is
		/// kept. Definitions Grind_0 to Grind_5 are deleted before importing so that no old copy of
		/// that process remains. With Validate, it checks that those six exist and that each one's
		/// move instructions can be imported. Any failure or exception is logged and makes the
		/// result false.
		/// </summary>
		public bool ImportRsProcessDefinitions(string FileName, bool Validate)
		{
			bool myReturn		= true;

			string NameNoIndex	= System.IO.Path.GetFileNameWithoutExtension(FileName);
			int indexPos		= NameNoIndex.IndexOf('_');
			string ProcessName	= NameNoIndex.Substring(indexPos+1);
			
			DeletePpProcessTemplate(ProcessName);
			//Try to import this nonmotion definition
			TextReader tr = null;
			try
			{
				tr = new StreamReader(FileName);
				XmlTextReader reader = new XmlTextReader(tr);
				// Turns off resolution of external entities and DTD references while the
				// definitions file is read.
				reader.XmlResolver = null;
				
				Task.ImportProcessDefinitions(reader);
				
				// The reader is closed before validation, which only reads the definitions now
				// held by the task.
				tr.Close();
				if(Validate)
				{
					//Check if validate
					for(int i = 0; i < 6; i++)
					{
						string DefName = ProcessName + "_" + i.ToString();
						RsProcessDefinition theDef = FindProcessDefinition(DefName);
						if(theDef!=null)
						{
							if(theDef.ProcessTemplates.Count > 0)
							{
							
								// Only the first process template of each definition is checked; a
								// definition with no templates passes. Its joint, linear and
								// circular instruction templates are each imported when missing,
								// and every one that cannot be imported is logged.
								RsProcessTemplate theTpl = theDef.ProcessTemplates[0];
                
								RsInstructionTemplate Template = theTpl.GetTemplate(MotionType.Joint);
								if(Template != null)
								{
									
									if(!ImportMoveInstructionIfNotPresent(Template))
									{
										MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Import RsProcessDefinitions: " + DefName , "failed. Instruction: " + Template.Name + " missing.");
										myReturn = false;
									}
								}

								Template = theTpl.GetTemplate(MotionType.Linear);
								if(Template != null)
								{
									if(!ImportMoveInstructionIfNotPresent(Template))
									{
										MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Import RsProcessDefinitions: " + DefName , "failed. Instruction: " + Template.Name + " missing.");
										myReturn = false;
									}
								}

								Template = theTpl.GetTemplate(MotionType.Circular);
								if(Template != null)
								{
									if(!ImportMoveInstructionIfNotPresent(Template))
									{
										MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Import RsProcessDefinitions: " + DefName , "failed. Instruction: " + Template.Name + " missing.");
										myReturn = false;
									}
								}
							}
						}
						else
						{
							MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Import RsProcessDefinitions: " + DefName , "failed.");
							myReturn = false;
						}
					}
				}
			}
			catch(Exception e)
			{
				if(tr != null)
				{
					tr.Close();
				}
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Import RsProcessDefinitions: " + ProcessName + " failed." , e.Message );
				myReturn = false;
			}
			if(!myReturn)
			{
				DeleteProcessDefinition(ProcessName);
			}
			return myReturn;
		}

		/// <summary>
		/// Imports the activate and deactivate action-instruction files from the Machining
		/// subfolder every time it is called; there is no presence check here. A missing file or a
		/// failed import throws. If the first import succeeds and the second fails, the first stays
		/// imported.
		/// </summary>
		public void ImportActionInstructionIfNotPresentForSpdChg()
	    {
			string FileActIns	= AppSettings.cDefaultActionInstructionDirectory + "\\Machining\\FCSpdChgAct.xml";
			if(!System.IO.File.Exists(FileActIns))
			{
				throw (new Exception("FCSpdChgAct action instruction template missed."));
			}
			ControllerInstructions conInst = new ControllerInstructions(Task);
			if(!conInst.ImportActionInstruction(FileActIns))
			{
				throw (new Exception("FCSpdChgAct action instruction template import failed."));
			}			
			FileActIns	= AppSettings.cDefaultActionInstructionDirectory + "\\Machining\\FCSpdChgDeact.xml";
			if(!System.IO.File.Exists(FileActIns))
			{
				throw (new Exception("FCSpdChgDeact action instruction template missed."));
			}
			conInst = new ControllerInstructions(Task);
			if(!conInst.ImportActionInstruction(FileActIns))
			{
				throw (new Exception("FCSpdChgDeact action instruction template import failed."));
			}			
		}

		/// <summary>
		/// Looks for '&lt;Name&gt;.xml' first in the Common subfolder, then in the subfolder named
		/// by the task's robot-process application directory. It returns false when neither file
		/// exists, otherwise whatever the import returns. The fallback dereferences MainClass.myVc
		/// and the controller and task info, so the virtual-controller helper must know this task.
		/// </summary>
		public bool ImportMoveInstructionIfNotPresent(RsInstructionTemplate InstTemplate)
		{
			bool myReturn								= true;
			string FileLocation							= AppSettings.cDefaultMoveInstructionDirectory + "\\Common\\" + InstTemplate.Name + ".xml";
			//Default for this robot
			if(!System.IO.File.Exists(FileLocation))
			{
				PpRsControllerInfo contrInfo			= MainClass.myVc.RsVirtControllers.FindRsControllerInfo((RsIrc5Controller)Task.Parent);
				PpRsTaskInfo taskInfo					= contrInfo.FindPpRsTaskInfo(Task.Name);
				FileLocation						= AppSettings.cDefaultMoveInstructionDirectory + "\\" + taskInfo.RobotProcess.ApplicationDirectoryName + "\\" + InstTemplate.Name + ".xml";
				if(!System.IO.File.Exists(FileLocation))
				{
					FileLocation	= string.Empty;
				}
			}
			if(FileLocation != string.Empty)
			{
				ControllerInstructions conInst = new ControllerInstructions(Task);
				myReturn				= conInst.ImportMoveInstruction(FileLocation);
			}
			else
			{
				myReturn				= false;
			}
            
			return myReturn;
		}

		/// <summary>
		/// Loads defaults only when the task has no stored machining templates yet. With templates
		/// present, it just opens and closes the file and returns true. Loaded templates are first
		/// filtered by ValidateProcessTemplates and then merged into a new empty collection, so
		/// only duplicates inside the file itself can prompt the user. On error it shows a message
		/// box, logs, and returns false. bProcessTemplatesNewAdded tells the caller whether
		/// defaults were applied.
		/// </summary>
		public bool ImportDefaultApplicationPropertyTemplates(string fileName, PpRsTaskInfo TaskInfo, out bool bProcessTemplatesNewAdded)
		{
			bProcessTemplatesNewAdded = false;
			StreamReader rdr							= null;
			try
			{
				rdr										= new StreamReader(fileName);
				ApplicationPropertyCollection prio		= MachiningProcessPropertiesTypes;
				if(prio == null)
				{
					bProcessTemplatesNewAdded						= true;
					prio											= new ApplicationPropertyCollection();
					XmlSerializer serializer				= new XmlSerializer(typeof(ApplicationPropertyCollection));
					ApplicationPropertyCollection prioing	= serializer.Deserialize(rdr) as ApplicationPropertyCollection;
					ValidateProcessTemplates(prioing, true);
					DealwithMachiningProcessTemplateDuplicationName(ref prioing, ref prio, TaskInfo);
					MachiningProcessPropertiesTypes						= prio;
				}
				rdr.Close();
				rdr										= null;
				return true;
			}
			catch(Exception e)
			{
				MessageBox.Show("Import default machining templates failed:" + e.Message, ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				MainClass.OutputLog(LogMessageSeverity.Error, "Import default machining templates", ResManager.GetString("_FAILED") + e.Message );
				if(rdr != null)
				{
					rdr.Close();
				}
			}
			return false;
		}
        
		/// <summary>
		/// Same pattern for approach/depart styles: they are imported only when none are stored
		/// yet, with no validity filter. Duplicate names inside the file go through the
		/// overwrite/discard dialog.
		/// </summary>
		public bool ImportDefaultApproachDepartTemplates(string fileName)
		{
			StreamReader rdr							= null;
			try
			{
				rdr										= new StreamReader(fileName);
				ApproachDepartCollection adc			= ApproachDepartTemplates;
				if(adc == null)
				{
					adc									= new ApproachDepartCollection();
					XmlSerializer serializer			= new XmlSerializer(typeof(ApproachDepartCollection));
					ApproachDepartCollection adcing		= serializer.Deserialize(rdr) as ApproachDepartCollection;
					DealwithApproachDepartTemplateDuplicationName(adcing, adc);
					ApproachDepartTemplates				= adc;
				}
				rdr.Close();
				rdr										= null;
				return true;
			}
			catch(Exception e)
			{
				MessageBox.Show("Import default approach/departing templates failed:" + e.Message, ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				MainClass.OutputLog(LogMessageSeverity.Error, "Import default approach/departing templates", ResManager.GetString("_FAILED") + e.Message );
				if(rdr != null)
				{
					rdr.Close();
				}
			}
			return false;
		}


		/// <summary>
		/// Scans indexes 0 through iIndexChecked inclusive with a case-sensitive CompareTo, so
		/// 'Grind' and 'grind' count as different here. Passing count-1 checks the whole list; for
		/// an empty list that is -1, and the result is false.
		/// </summary>
		public bool ParasSettingTemplateNameIsRepearted(int iIndexChecked, PathGenerationSettings pgsChecking, PathGenerationSettingsCollection pgsc)
		{
			for(int i = 0; i <= iIndexChecked; ++i)
			{
				if(pgsc.PathGenerationSettingsList[i].Name.CompareTo(pgsChecking.Name) == 0) 
					return true;
			}
			return false;
		}

		/// <summary>
		/// Same inclusive scan and case-sensitive comparison over machining templates. The
		/// collection must hold at least iIndexChecked+1 items.
		/// </summary>
		public bool ProcessTemplateNameIsRepearted(int iIndexChecked, ApplicationProperty mppChecking, ApplicationPropertyCollection mppc)
		{
			for(int i = 0; i <= iIndexChecked; ++i)
			{
				if(mppc[i].Name.CompareTo(mppChecking.Name) == 0) 
					return true;
			}
			return false;
		}

		/// <summary>
		/// Same inclusive scan over approach/depart styles, used by the merge below to test each
		/// incoming name.
		/// </summary>
		public bool ApproachDempartTemplateNameIsRepearted(int iIndexChecked, ApproachDepartStyle adsChecking, ApproachDepartCollection adc)
		{
			for(int i = 0; i <= iIndexChecked; ++i)
			{
				if(adc.ApproachDepartStyles[i].Name.CompareTo(adsChecking.Name) == 0) 
					return true;
			}
			return false;
		}


		/// <summary>
		/// Unlike the other two default importers, this one writes the collection back even when
		/// templates already existed, storing the same content again. A parse error or missing file
		/// shows a message, logs, and returns false.
		/// </summary>
		public bool ImportDefaultSolutionConfigurationTemplates(string fileName)
		{
			StreamReader rdr								= null;
			try
			{
				rdr											= new StreamReader(fileName);
				PathGenerationSettingsCollection pgsc		= PathGenerationSettingsTemplates;
				if(pgsc == null)
				{
					pgsc									= new PathGenerationSettingsCollection();
					XmlSerializer serializer				= new XmlSerializer(typeof(PathGenerationSettingsCollection));
					PathGenerationSettingsCollection pgscing= serializer.Deserialize(rdr) as PathGenerationSettingsCollection;
					DealwithProcessParasTemplateDuplicationName(pgscing, pgsc);
				}
				PathGenerationSettingsTemplates				= pgsc;
				rdr.Close();
				rdr											= null;
				return true;
			}
			catch(Exception e)
			{
				MessageBox.Show("Import default solution configuration templates failed:" + e.Message, ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				MainClass.OutputLog(LogMessageSeverity.Error, "Import default solution configuration templates", ResManager.GetString("_FAILED") + e.Message );
				if(rdr != null)
				{
					rdr.Close();
				}
			}
			return false;
		}

		/// <summary>
		/// Serializes the stored collection into the caller's stream. XmlSerializer does not close
		/// the stream, so closing it is left to the caller.
		/// </summary>
		public void ExportApproachDepartTemplate(Stream fs) 
		{
			XmlSerializer serializer						= new XmlSerializer(typeof(ApproachDepartCollection));
			serializer.Serialize(fs, ApproachDepartTemplates);
		}

		/// <summary>
		/// Merges the streamed styles into the stored ones through the overwrite/discard dialog and
		/// saves them. It then rereads the collection and drops every style, old or new, whose name
		/// is not a legal RAPID name. The loop walks an array snapshot, so removing from adcNew
		/// does not disturb it. A null stored collection makes the merge throw, since the merge
		/// dereferences it.
		/// </summary>
		public void ImportApproachDepartTempalte(Stream fs)
		{
			XmlSerializer serializer						= new XmlSerializer(typeof(ApproachDepartCollection));
			ApproachDepartCollection adcing					= serializer.Deserialize(fs) as ApproachDepartCollection;
			ApproachDepartCollection adc					= ApproachDepartTemplates;
			DealwithApproachDepartTemplateDuplicationName(adcing, adc);
			ApproachDepartTemplates							= adc;
			try
			{
				ApproachDepartStyle[] ads					= ApproachDepartTemplates.ApproachDepartStyles.ToArray();
				ApproachDepartCollection adcNew				= ApproachDepartTemplates;
				for(int i = 0; i < ads.Length ;i++)
				{
					if(!RsTask.IsValidRapidName(ads[i].Name))
					{
						foreach(ApproachDepartStyle ades in adcNew.ApproachDepartStyles)
						{
							if(ades.Name.CompareTo(ads[i].Name) == 0)
							{
								adcNew.ApproachDepartStyles.Remove(ades);
								break;
							}
						}
					}
				}
				ApproachDepartTemplates							= adcNew;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Writes the stored path-generation settings into the caller's stream in XmlSerializer
		/// format, readable by ImportProcessParasTempalte.
		/// </summary>
		public void ExportProcessParasTemplates(Stream fs) 
		{
			XmlSerializer serializer					= new XmlSerializer(typeof(PathGenerationSettingsCollection));
			serializer.Serialize(fs, PathGenerationSettingsTemplates);
		}
		
		/// <summary>
		/// Removes from mppcing every template that reports itself invalid for this task. It
		/// iterates over an array copy so that removal during the loop is allowed. Every removal is
		/// logged as a warning on a user import; on initial loading, only when the task's robot
		/// process Type is 0x04.
		/// </summary>
		public void ValidateProcessTemplates(ApplicationPropertyCollection mppcing, bool initLoading)
		{
			ApplicationProperty[] ams				= mppcing.ToArray();
			PpRsTaskInfo taskInfo					= GetPpRsTaskInfo;
			foreach(ApplicationProperty mpp in ams)
			{
				if(!mpp.IsValid(Task))
				{
					if(taskInfo.RobotProcess.Type==0x04 || !initLoading)
					{
						MainClass.OutputLog(LogMessageSeverity.Warning, Task.Name + ": The importing machining template " + mpp.Name + " is invalid for this system. Import it", "failed." );
					}
					mppcing.Remove(mpp);
					continue;
				}
			}
		}

		/// <summary>
		/// If mppced is null, the imported collection simply becomes the result. Otherwise each
		/// imported template of type Machining, Machining_SpdChg or the enum default is appended
		/// when its name is new. When the name clashes, the overwrite/discard dialog decides.
		/// Templates of any other type are skipped silently.
		/// </summary>
		public void DealwithMachiningProcessTemplateDuplicationName(ref ApplicationPropertyCollection mppcing, ref ApplicationPropertyCollection mppced, PpRsTaskInfo TaskInfo)
		{
			if(mppced == null)
			{
				mppced										= mppcing;
				return;
			}
			ApplicationPropertyCollection whereFilling		= mppced;
			int iCountOfImporting							= mppcing.Count;
			bool OverwriteAll								= false;
			bool ShowOverwritingMessage						= false;
			bool bNewAdd									= false;
			for(int i=0; i<iCountOfImporting; i++)
			{
				// The count is refreshed on every pass, so a name repeated within the imported set
				// clashes with its own earlier copy.
				int iCountInProcessTemplates				= whereFilling.Count;
				ApplicationProperty amp						= mppcing[i];
				if(amp.RobotProcessType != RobotProcessType.Machining && amp.RobotProcessType != RobotProcessType.Machining_SpdChg && amp.RobotProcessType != default(RobotProcessType))
				{
					continue;
				}
				if(!ProcessTemplateNameIsRepearted(iCountInProcessTemplates - 1, amp, whereFilling))
				{
					whereFilling.Add(amp);
					continue;
				}
				// Dialog results: OK replaces this one; Yes replaces this and every later clash
				// without asking; No keeps the existing one; Cancel keeps the existing ones for
				// this and all later clashes. Example: clashes A, B, C; answering No for A and
				// then Yes for B keeps A and replaces B and C.
				OverwriteDiscardDlg dlg					= new OverwriteDiscardDlg(amp.Name);
				if(!OverwriteAll) 
				{
					switch(dlg.ShowDialog())
					{
						case DialogResult.OK:
							bNewAdd							= true;
							break;
						case DialogResult.Yes:
							bNewAdd							= true;
							OverwriteAll					= true;
							break;
						case DialogResult.No:
							ShowOverwritingMessage			= true;
							break;
						case DialogResult.Cancel:
							ShowOverwritingMessage			= true;
							OverwriteAll					= true;
							break;
						default:
							break;
					}
				}
				if(ShowOverwritingMessage)
				{
					ShowOverwritingMessage					= false;
					if(OverwriteAll) ShowOverwritingMessage	= true;
				}
				// Replacement keeps the position: the new item is inserted before the match and
				// the old one, now at j+1, is removed. Searching the first
				// iCountInProcessTemplates entries covers every item that existed before this
				// pass.
				if(bNewAdd)
				{
					for(int j = 0; j < iCountInProcessTemplates; j++)
					{
						if(amp.Name.CompareTo(whereFilling[j].Name) == 0) 
						{
							whereFilling.Insert(j, amp  );
							whereFilling.RemoveAt(j+1);
							break;
						}
					}
					bNewAdd							= false;
					if(OverwriteAll) bNewAdd		= true;
				}
			}
		}

		/// <summary>
		/// Same merge and dialog rules as the ref overload, but with no null shortcut and no
		/// process-type filter, so mppced must be non-null.
		/// </summary>
		public void DealwithMachiningProcessTemplateDuplicationName(ApplicationPropertyCollection mppcing, ApplicationPropertyCollection mppced)
		{
			ApplicationPropertyCollection whereFilling		= mppced;
			int iCountOfImporting							= mppcing.Count;
			bool OverwriteAll								= false;
			bool ShowOverwritingMessage						= false;
			bool bNewAdd									= false;
			for(int i=0; i<iCountOfImporting; i++)
			{
				int iCountInProcessTemplates				= whereFilling.Count;
				ApplicationProperty amp						= mppcing[i];
				if(!ProcessTemplateNameIsRepearted(iCountInProcessTemplates - 1, amp, whereFilling))
				{
					whereFilling.Add(amp);
					continue;
				}
				OverwriteDiscardDlg dlg					= new OverwriteDiscardDlg(amp.Name);
				if(!OverwriteAll) 
				{
					switch(dlg.ShowDialog())
					{
						case DialogResult.OK:
							bNewAdd							= true;
							break;
						case DialogResult.Yes:
							bNewAdd							= true;
							OverwriteAll					= true;
							break;
						case DialogResult.No:
							ShowOverwritingMessage			= true;
							break;
						case DialogResult.Cancel:
							ShowOverwritingMessage			= true;
							OverwriteAll					= true;
							break;
						default:
							break;
					}
				}
				if(ShowOverwritingMessage)
				{
					ShowOverwritingMessage					= false;
					if(OverwriteAll) ShowOverwritingMessage	= true;
				}
				if(bNewAdd)
				{
					for(int j = 0; j < iCountInProcessTemplates; j++)
					{
						if(amp.Name.CompareTo(whereFilling[j].Name) == 0) 
						{
							whereFilling.Insert(j, amp  );
							whereFilling.RemoveAt(j+1);
							break;
						}
					}
					bNewAdd							= false;
					if(OverwriteAll) bNewAdd		= true;
				}
			}
		}

		/// <summary>
		/// Applies the same dialog rules to approach/depart styles. It mutates adced in place and
		/// saves nothing, so the caller must write the collection back.
		/// </summary>
		public void DealwithApproachDepartTemplateDuplicationName(ApproachDepartCollection adcing, ApproachDepartCollection adced)
		{
			ApproachDepartCollection whereFilling			= adced;
			int iCountOfImporting							= adcing.ApproachDepartStyles.Count;
			bool OverwriteAll								= false;
			bool ShowOverwritingMessage						= false;
			bool bNewAdd									= false;
			for(int i=0; i<iCountOfImporting; i++)
			{
				int iCountInにApproachDepart				= whereFilling.ApproachDepartStyles.Count;
				ApproachDepartStyle adsing					= adcing.ApproachDepartStyles[i];
				if(!ApproachDempartTemplateNameIsRepearted(iCountInにApproachDepart - 1, adsing, whereFilling))
				{
					whereFilling.ApproachDepartStyles.Add(adsing);
					continue;
				}
				OverwriteDiscardDlg dlg					= new OverwriteDiscardDlg(adsing.Name);
				if(!OverwriteAll) 
				{
					switch(dlg.ShowDialog())
					{
						case DialogResult.OK:
							bNewAdd							= true;
							break;
						case DialogResult.Yes:
							bNewAdd							= true;
							OverwriteAll					= true;
							break;
						case DialogResult.No:
							ShowOverwritingMessage			= true;
							break;
						case DialogResult.Cancel:
							ShowOverwritingMessage			= true;
							OverwriteAll					= true;
							break;
						default:
							break;
					}
				}
				if(ShowOverwritingMessage)
				{
					ShowOverwritingMessage					= false;
					if(OverwriteAll) ShowOverwritingMessage	= true;
				}
				if(bNewAdd)
				{
					for(int j = 0; j < iCountInにApproachDepart; j++)
					{
						if(adsing.Name.CompareTo(whereFilling.ApproachDepartStyles[j].Name) == 0) 
						{
							whereFilling.ApproachDepartStyles.Insert(j, adsing  );
							whereFilling.ApproachDepartStyles.RemoveAt(j+1);
							break;
						}
					}
					bNewAdd							= false;
					if(OverwriteAll) bNewAdd		= true;
				}
			}
		}

		/// <summary>
		/// Applies the same dialog rules to path-generation settings, in place.
		/// ImportDefaultSolutionConfigurationTemplates and ImportProcessParasTempalte store the
		/// result afterwards.
		/// </summary>
		public void DealwithProcessParasTemplateDuplicationName(PathGenerationSettingsCollection pgscing, PathGenerationSettingsCollection pgsced)
		{
			PathGenerationSettingsCollection whereFilling	= pgsced;
			int iCountOfImporting							= pgscing.PathGenerationSettingsList.Count;
			bool OverwriteAll								= false;
			bool ShowOverwritingMessage						= false;
			bool bNewAdd									= false;
			for(int i=0; i<iCountOfImporting; i++)
			{
				int iCountInにProcessParaS					= whereFilling.PathGenerationSettingsList.Count;
				PathGenerationSettings pgs					= pgscing.PathGenerationSettingsList[i];
				if(!ParasSettingTemplateNameIsRepearted(iCountInにProcessParaS - 1, pgs, whereFilling))
				{
					whereFilling.PathGenerationSettingsList.Add(pgs);
					continue;
				}
				OverwriteDiscardDlg dlg					= new OverwriteDiscardDlg(pgs.Name);
				if(!OverwriteAll) 
				{
					switch(dlg.ShowDialog())
					{
						case DialogResult.OK:
							bNewAdd							= true;
							break;
						case DialogResult.Yes:
							bNewAdd							= true;
							OverwriteAll					= true;
							break;
						case DialogResult.No:
							ShowOverwritingMessage			= true;
							break;
						case DialogResult.Cancel:
							ShowOverwritingMessage			= true;
							OverwriteAll					= true;
							break;
						default:
							break;
					}
				}
				if(ShowOverwritingMessage)
				{
					ShowOverwritingMessage					= false;
					if(OverwriteAll) ShowOverwritingMessage	= true;
				}
				if(bNewAdd)
				{
					for(int j = 0; j < iCountInにProcessParaS; j++)
					{
						if(pgs.Name.CompareTo(whereFilling.PathGenerationSettingsList[j].Name) == 0) 
						{
							whereFilling.PathGenerationSettingsList.Insert(j, pgs  );
							whereFilling.PathGenerationSettingsList.RemoveAt(j+1);
							break;
						}
					}
					bNewAdd									= false;
					if(OverwriteAll) bNewAdd				= true;
				}
			}
		}
        
		/// <summary>
		/// Tries source.Name plus '_1', '_2', and so on until
		/// ApplicationProperty.ValidNewProcessName accepts one; for example, 'Grind' with 'Grind_1'
		/// taken yields 'Grind_2'. A candidate that is not a legal RAPID name throws at once. The
		/// copy is returned but not added to the stored collection.
		/// </summary>
		public ApplicationProperty CreateCopyProcessType(ApplicationProperty source)
		{
			string Name								= string.Empty;
			int i									= 0;
			do
			{
				++i;
				Name								= source.Name + "_" + i.ToString();
				if(!RsTask.IsValidRapidName(Name))
					throw new Exception("The new machining template name: " + Name + "is invaild in RAPID. Please change the source name: " + source.Name + ".");
			}while(!ApplicationProperty.ValidNewProcessName(this, Name));
			ApplicationProperty newProcessType		= source.CreateCopy();
			newProcessType.Name						= Name;
			newProcessType.Description				= "This is copy of Machining Template " + source.Name;
			return newProcessType;
		}

		/// <summary>
		/// Merges the streamed settings through the dialog and saves them. It then rereads them and
		/// drops every entry with an illegal RAPID name, old entries included. The array snapshot
		/// keeps the outer loop independent of the removals.
		/// </summary>
		public void ImportProcessParasTempalte(Stream fs)
		{
			XmlSerializer serializer						= new XmlSerializer(typeof(PathGenerationSettingsCollection));
			PathGenerationSettingsCollection pgscing		= serializer.Deserialize(fs) as PathGenerationSettingsCollection;
			PathGenerationSettingsCollection pgsc			= PathGenerationSettingsTemplates;
			DealwithProcessParasTemplateDuplicationName(pgscing, pgsc);
			PathGenerationSettingsTemplates					= pgsc;
			try
			{
				PathGenerationSettings[] pgss				= PathGenerationSettingsTemplates.PathGenerationSettingsList.ToArray();
				PathGenerationSettingsCollection pgscNew	= PathGenerationSettingsTemplates;
				for(int i = 0; i < pgss.Length ;i++)
				{
					if(!RsTask.IsValidRapidName(pgss[i].Name))
					{
						foreach(PathGenerationSettings pgsp in pgscNew.PathGenerationSettingsList)
						{
							if(pgsp.Name.CompareTo(pgss[i].Name) == 0)
							{
								pgscNew.PathGenerationSettingsList.Remove(pgsp);
								break;
							}
						}
					}
				}
				PathGenerationSettingsTemplates				= pgscNew;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// tr.Tag must be a NodeTemplateProcessTypeList, since its TaskInfo is read
		/// unconditionally. Imported templates are validated with initLoading false, so every
		/// invalid one is logged. They are then merged with the process-type filter and saved, and
		/// finally every stored template with an illegal RAPID name is dropped.
		/// </summary>
		public void ImportMachiningProcessTypeTempalates(Stream fs, TreeNode tr)
		{
			NodeTemplateProcessTypeList ntptl				= tr.Tag as NodeTemplateProcessTypeList;
			XmlSerializer serializer						= new XmlSerializer(typeof(ApplicationPropertyCollection));
			ApplicationPropertyCollection mppcing			= serializer.Deserialize(fs) as ApplicationPropertyCollection;
			ApplicationPropertyCollection mppc				= MachiningProcessPropertiesTypes;
			ValidateProcessTemplates(mppcing, false);
			DealwithMachiningProcessTemplateDuplicationName(ref mppcing, ref mppc, ntptl.TaskInfo);
			MachiningProcessPropertiesTypes					= mppc;
			try
			{
				ApplicationProperty[] mpps					= MachiningProcessPropertiesTypes.ToArray();
				ApplicationPropertyCollection mppcNew		= MachiningProcessPropertiesTypes;
				for(int i = 0; i < mpps.Length; ++i)
				{
					if(!RsTask.IsValidRapidName(mpps[i].Name))
					{
						foreach(ApplicationProperty map in mppcNew)
						{
							if(map.Name.CompareTo(mpps[i].Name) == 0)
							{
								mppcNew.Remove(map);
								break;
							}
						}
					}
				}
				MachiningProcessPropertiesTypes				= mppcNew;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Works on the lgTask argument, not on this instance. It removes the first template whose
		/// name matches exactly and saves the collection back.
		/// </summary>
		public void RemoveApplicationProperty(LgTask lgTask, ApplicationProperty mppToRemove)
		{
			//we have a valid processType property
			ApplicationPropertyCollection mppc = lgTask.MachiningProcessPropertiesTypes;
			foreach(ApplicationProperty mpp in mppc)
			{
				if (mpp.Name == mppToRemove.Name)
				{
					mppc.Remove(mpp);
					lgTask.MachiningProcessPropertiesTypes = mppc;
					break;
				}
			}
		}

		//Functions
        

		public void DeletePpProcessTemplate(string ProcessName)
		{
			// Removes the six definitions ProcessName_0 to ProcessName_5, the set
			// ImportRsProcessDefinitions imports and validates. Missing ones are skipped.
			DeleteProcessDefinition(ProcessName + "_0");
			DeleteProcessDefinition(ProcessName + "_1");
			DeleteProcessDefinition(ProcessName + "_2");
			DeleteProcessDefinition(ProcessName + "_3");
			DeleteProcessDefinition(ProcessName + "_4");
			DeleteProcessDefinition(ProcessName + "_5");
		}

		/// <summary>
		/// Repeats until nothing named DefinitionName remains or a removal fails, so several
		/// definitions sharing the name are all removed.
		/// </summary>
		public void DeleteProcessDefinition(string DefinitionName)
		{
			bool ok = true;
			while (ok == true)
			{
				ok = DeleteOneProcessDefinition(DefinitionName);
			}
		}

		/// <summary>
		/// Reports whether one definition was removed. Any exception counts as nothing removed,
		/// which ends the caller's loop.
		/// </summary>
		private bool DeleteOneProcessDefinition(string DefinitionName)
		{
			try
			{
				if (Task.ProcessDefinitions.Contains(DefinitionName))
				{
					RsProcessDefinition ProcessDefinition = Task.ProcessDefinitions[DefinitionName];
					Task.ProcessDefinitions.Remove(ProcessDefinition);
					return true;
				}
				else
					return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Creates a robtarget named by GetTargetName and wraps it as a target in the active work
		/// object. It copies the current external-axis positions into the target and registers both
		/// with the task. The declaration is added before the target is built on it. The LgTarget
		/// object is discarded; only its constructor's effect on myReturn is kept.
		/// </summary>
		public RsTarget CreateTarget(LgTargetMath TargetMatrixData, DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools.RobotConfiguration ConfigSetting, int InstructionType)
		{
			RsRobTarget NewRobTarget	= new RsRobTarget();
			NewRobTarget.Name			= GetTargetName();
			NewRobTarget.Synchronize	= true;
			Task.DataDeclarations.Add(NewRobTarget);
			RsTarget myReturn			= new RsTarget(Task.ActiveWorkObject, NewRobTarget);
			myReturn.Name				= NewRobTarget.Name;
			myReturn.RobTarget.SetExternalAxes(GetPresentExtAxValues(Task.ActiveWorkObject), true);
			myReturn.ShowReferenceFrame	= true;
			new LgTarget(myReturn, InstructionType, 
								   ConfigSetting, 
								   TargetMatrixData);
			Task.Targets.Add(myReturn);
			return myReturn;
		}
		/// <summary>
		/// Same as the overload above, but the robtarget goes into moduleName and the target into
		/// wObj, whose external-axis values are used. The LgTarget receives a reference frame, an
		/// offset and angles instead of a matrix.
		/// </summary>
		public RsTarget CreateTarget(string moduleName, Matrix4 RefFrame, Vector3 Offset, Vector3 AngleXYS, DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools.RobotConfiguration ConfigSetting, int InstructionType, RsWorkObject wObj)
		{
			RsRobTarget NewRobTarget	= new RsRobTarget();
			NewRobTarget.Name			= GetTargetName();
			NewRobTarget.Synchronize	= true;
			NewRobTarget.ModuleName		= moduleName;
			Task.DataDeclarations.Add(NewRobTarget);
			RsTarget myReturn			= new RsTarget(wObj, NewRobTarget);
			myReturn.Name				= NewRobTarget.Name;
			myReturn.RobTarget.SetExternalAxes(GetPresentExtAxValues(wObj), true);
			myReturn.ShowReferenceFrame	= true;
			new LgTarget(myReturn, InstructionType, 
								   ConfigSetting, 
								   RefFrame, Offset, AngleXYS);
			Task.Targets.Add(myReturn);
			return myReturn;
		}

		/// <summary>
		/// Builds external-axis values from current joint positions of at most two stationary
		/// external-axis units. One is the unit moving wObj's user frame, used only when the user
		/// frame is not programmed, the object is not robot-held and a unit name is set. The other
		/// is the unit moving the robot's base frame. Other units contribute nothing, so their axes
		/// keep the ExternalAxisValues defaults.
		/// </summary>
		public ExternalAxisValues GetPresentExtAxValues(RsWorkObject wObj)
		{
			ExternalAxisValues myReturn	= new ExternalAxisValues();
			RsMechanicalUnit[] MUs						= RsIrc5Controller.FindMechanicalUnitsByTask(Task);
			RsMechanicalUnit robotMU					= null;
			foreach(RsMechanicalUnit MU in MUs)
			{
				if(MU.Mechanism.MechanismType == MechanismType.Robot)
				{
					robotMU								= MU;
					break;
				}
			}
			// The track is the stationary external-axis unit of this task that equals the unit
			// moving the robot's base frame. It stays null when the task has no robot or no such
			// unit.
			RsMechanicalUnit baseFrameExternalTrack	= null;
			if(robotMU != null)
			{
				RsMechanicalUnit baseFrameMovedBy		= robotMU.GetBaseFrameMovedBy();
				if(baseFrameMovedBy != null)
				{
					foreach(RsMechanicalUnit MU in MUs)
					{
						if(MU.Mechanism.MechanismType == MechanismType.ExternalAxesStationary && MU.Equals(baseFrameMovedBy))
						{
							baseFrameExternalTrack		= MU;
							break;
						}
					}
				}
			}
			foreach(RsMechanicalUnit MU in MUs)
			{
				if(MU.Mechanism.MechanismType == MechanismType.ExternalAxesStationary && MU.Name == wObj.UserFrameMechanicalUnit)
				{
					if(!wObj.UserFrameProgrammed && !wObj.RobotHold && wObj.UserFrameMechanicalUnit.Length > 0)
					{
						//World frame programmed
						bool mechanismDeactivated	= false;
						// A deactivated unit is activated just long enough to read its joints and
						// then deactivated again, so the call leaves activation modes as they
						// were.
						if(MU.ActivationMode == MechanicalUnitActivationMode.Deactivated) 
						{
							mechanismDeactivated	= true;
							MU.ActivationMode		= MechanicalUnitActivationMode.Active;
						}
						double[] JVs				= MU.Mechanism.GetJointValues();
						int[] JointIdxs				= MU.GetMechanismJointIndex();
						int[] LAs					= MU.GetLogicalAxis();
						JointType[] JTs				= MU.Mechanism.GetJointTypes();
						// JointIdxs maps each axis of the unit to its index in the mechanism's
						// joint array, and LAs gives its logical axis number. The two arrays are
						// walked in parallel.
						for(int i = 0; i < JointIdxs.Length; ++i)
						{
							MapToExternalAxesValues(ref myReturn, LAs[i], JVs[JointIdxs[i]]);
						}
						if(mechanismDeactivated) MU.ActivationMode = MechanicalUnitActivationMode.Deactivated;
					}
				}
				else if(baseFrameExternalTrack != null && MU.Mechanism.MechanismType == MechanismType.ExternalAxesStationary && MU.Equals(baseFrameExternalTrack))
				{
					bool mechanismDeactivated	= false;
					if(MU.ActivationMode == MechanicalUnitActivationMode.Deactivated) 
					{
						mechanismDeactivated	= true;
						MU.ActivationMode		= MechanicalUnitActivationMode.Active;
					}
					double[] JVs				= MU.Mechanism.GetJointValues();
					int[] JointIdxs				= MU.GetMechanismJointIndex();
					int[] LAs					= MU.GetLogicalAxis();
					JointType[] JTs				= MU.Mechanism.GetJointTypes();
					for(int i = 0; i < JointIdxs.Length; ++i)
					{
						MapToExternalAxesValues(ref myReturn, LAs[i], JVs[JointIdxs[i]]);
					}
					if(mechanismDeactivated) MU.ActivationMode = MechanicalUnitActivationMode.Deactivated;
				}
			}
			return myReturn;
		}
		/// <summary>
		/// Takes every active stationary external-axis unit of the task, with no regard to work
		/// objects. Deactivated units are skipped rather than briefly activated.
		/// </summary>
		public ExternalAxisValues GetPresentExtAxValues()
		{
			ExternalAxisValues myReturn	= new ExternalAxisValues();
				RsMechanicalUnit[] MUs	= RsIrc5Controller.FindMechanicalUnitsByTask(Task);
				foreach(RsMechanicalUnit MU in MUs)
				{
					if(MU.Mechanism.MechanismType == MechanismType.ExternalAxesStationary && MU.ActivationMode == MechanicalUnitActivationMode.Active)
					{
						double[] JVs		= MU.Mechanism.GetJointValues();
						int[] JointIdxs		= MU.GetMechanismJointIndex();
						int[] LAs			= MU.GetLogicalAxis();
						JointType[] JTs		= MU.Mechanism.GetJointTypes();
						for(int i = 0; i < JointIdxs.Length; ++i)
						{
							MapToExternalAxesValues(ref myReturn, LAs[i], JVs[JointIdxs[i]]);
						}
					}
				}
			return myReturn;
		}

		/// <summary>
		/// Logical axes 7 to 12 fill Eax_a to Eax_f in order; for example, logical axis 9 sets
		/// Eax_c. Any other number is ignored. The value is passed by ref, so assignments reach the
		/// caller's variable even if ExternalAxisValues is a value type.
		/// </summary>
		private void MapToExternalAxesValues(ref ExternalAxisValues ExtAxValues, int LogicalAxis, double Value)
		{
			switch(LogicalAxis)
			{
				case 7:
				{
					ExtAxValues.Eax_a		= Value;
					break;
				}
				case 8:
				{
					ExtAxValues.Eax_b		= Value;
					break;
				}
				case 9:
				{
					ExtAxValues.Eax_c		= Value;
					break;
				}
				case 10:
				{
					ExtAxValues.Eax_d		= Value;
					break;
				}
				case 11:
				{
					ExtAxValues.Eax_e		= Value;
					break;
				}
				case 12:
				{
					ExtAxValues.Eax_f		= Value;
					break;
				}
				default:{
					break;
				}
			}
		}

		/// <summary>
		/// Places the data in the process-data module of this task.
		/// </summary>
		public RsGenericDataDeclaration CreateGenericData(string DataType, string DataName, string Expression, RapidStorageType StorageType)
		{
			return CreateGenericData(DataType, DataName, Expression, StorageType, VcProcDataModuleName);
		}

		/// <summary>
		/// Throws when DataName fails IsValidRapidNameNotInUse, so a generated or checked name is
		/// expected. An empty Expression leaves InitialExpression unset. The declaration is marked
		/// for synchronization and logged roughly as it would read in RAPID.
		/// </summary>
		public RsGenericDataDeclaration CreateGenericData(string DataType, string DataName, string Expression, RapidStorageType StorageType, string ModuleName)
		{
			RsGenericDataDeclaration myReturn	= null;
			if(IsValidRapidNameNotInUse(DataName))
			{
				myReturn						= new RsGenericDataDeclaration(DataName, DataType);
				if(Expression != string.Empty)
				{
					myReturn.InitialExpression	= Expression;
				}
				myReturn.StorageType			= StorageType;
				myReturn.ModuleName				= ModuleName;
				myReturn.Synchronize			= true;
				Task.DataDeclarations.Add(myReturn);
				if(Expression != string.Empty)
				{
					MainClass.OutputLog(LogMessageSeverity.Information, Task.Name + ": Created in module:", ModuleName + " " + myReturn.StorageType.ToString() + "  " + DataType + "  " + DataName + " := " + Expression + ".");
				}
				else
				{
					MainClass.OutputLog(LogMessageSeverity.Information, Task.Name + ": Created in module:", ModuleName + " " + myReturn.StorageType.ToString() + "  " + DataType + "  " + DataName + ".");
				}
			}
			else
			{
				throw (new Exception("Invalid generic data name :" + DataName + "."));
			}
			return myReturn;
		}

		/// <summary>
		/// Declares a one-dimensional array whose single dimension is Count; for example, Count 4
		/// and name arr log 'arr{4}'. The name rules and exception are the same as for
		/// CreateGenericData.
		/// </summary>
		public void CreateGenericOneDimArrayData(string DataType, string DataName, int Count, string Expression, RapidStorageType StorageType, string ModuleName)
		{
			if(IsValidRapidNameNotInUse(DataName))
			{
				int[] vals						= new int[1];
				vals[0]							= Count;
				RsGenericDataDeclaration gdd	= new RsGenericDataDeclaration(DataName, DataType, vals);
				if(Expression != string.Empty)
				{
					gdd.InitialExpression		= Expression;
				}
				gdd.StorageType					= StorageType;
				gdd.ModuleName					= ModuleName;
				gdd.Synchronize					= true;
				Task.DataDeclarations.Add(gdd);
				if(Expression != string.Empty)
				{
					MainClass.OutputLog(LogMessageSeverity.Information, Task.Name + ": Created in module:", ModuleName + " " + gdd.StorageType.ToString() + "  " + DataType + "  " + DataName + "{" + Count.ToString() + "} := " + Expression + ";");
				}
				else
				{
					MainClass.OutputLog(LogMessageSeverity.Information, Task.Name + ": Created in module:", ModuleName + " " + gdd.StorageType.ToString() + "  " + DataType + "  " + DataName + "{" + Count.ToString() + "};");
				}
			}
			else
			{
				throw (new Exception("Invalid generic data name."));
			}
		}

		/// <summary>
		/// Checks and fills every enabled argument of every template of the named action
		/// instruction, parameter by parameter. It returns false at the first argument that cannot
		/// be satisfied. Arguments filled before a failure stay changed. Switch, tooldata,
		/// jointtarget, robtarget and wobjdata arguments are skipped. An unknown instruction name
		/// gives false without a message.
		/// </summary>
		public bool ActionInstructionValid(string ActionInstructionName)
		{
			RsActionInstructionDescription ActionInstructionDescriptions = GetActionInstructionDescription(ActionInstructionName);
			if(ActionInstructionDescriptions == null) return false;
			CreateGenericData CGD = new CreateGenericData(Task);
			for(int PG = 0 ; PG < ActionInstructionDescriptions.InstructionParameterGroups.Count ; PG++)
			{
				RsInstructionParameterGroup Pg = ActionInstructionDescriptions.InstructionParameterGroups[PG];
				for(int P = 0; P < Pg.InstructionParameters.Count; P++)
				{
					RsInstructionParameter petoval = Pg.InstructionParameters[P];
					for(int T = 0; T < ActionInstructionDescriptions.InstructionTemplates.Count; T++)
					{
						// Arguments are looked up by parameter name; a template without that
						// argument yields null and is skipped.
						RsInstructionArgument ArgVal = ActionInstructionDescriptions.InstructionTemplates[T].InstructionArguments[petoval.Name];
						if(ArgVal != null && CheckIfModifyEnable(petoval.DataType) && ArgVal.Enabled && petoval.DataType != "switch" && petoval.DataType != "tooldata")
						{
							LgTask lgTask = new LgTask(Task);
							// For an empty argument that is neither num nor string, it takes the
							// first data of that type from the controller or the station. Failing
							// that, it creates the configured default when the parameter syncs
							// referenced data.
							if(ArgVal.Value.Length == 0 && petoval.DataType != "num" && petoval.DataType != "string")
							{
								string activeDataName			= lgTask.FindFirstDataByTypeName(petoval.DataType, true, petoval.SyncReferencedData);
								if(activeDataName != string.Empty)
								{
									ArgVal.Value				= activeDataName;
								}
								else
								{
									if(petoval.SyncReferencedData && AppSettings.DefaultRapidData.GenericRapidDatas.ContainsDataType(petoval.DataType))
									{
										PpGenericDataDescription genData		= AppSettings.DefaultRapidData.GenericRapidDatas.FindFirstGenericDataByDataType(petoval.DataType);
										if(CGD.CreateNew(genData, true))
										{
											ArgVal.Value		= genData.DataName;
										}
										else
										{
											// Slot 1 of ErrorMessage carries the reason. It is
											// only ever assigned here, never cleared, so it keeps
											// the last failure text.
											ErrorMessage[1]		= "Missing data: " + petoval.DataType;
											return false;
										}
									}
									else
									{
										ErrorMessage[1]			= "VC is missing data of type: " + petoval.DataType;
										return false;
									}
								}
							}
							else if(petoval.SyncReferencedData)
							{
								// For a filled argument with synced references, the named data
								// must exist on the controller or station, or be creatable as
								// default data of the type.
								if(!lgTask.IsGenericDataPresent(petoval.DataType, ArgVal.Value, true, true) && !CGD.CreateNewDefaultData(petoval.DataType, ArgVal.Value))
								{
									ErrorMessage[1]				= "Failed to create: " + petoval.DataType + " " + ArgVal.Value;
									return false;
								}
							}
							else if(petoval.DataType != "num" && petoval.DataType != "string" && !lgTask.IsGenericDataPresent(petoval.DataType, ArgVal.Value, true, false))
							{
								// Otherwise a filled argument that is neither num nor string must
								// already be declared on the controller; the station is not
								// searched.
								ErrorMessage[1]					= petoval.DataType + " " + ArgVal.Value + " Not declared in the VC";
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Case-insensitive test; the three target and work-object types are never filled in by
		/// ActionInstructionValid.
		/// </summary>
		private bool CheckIfModifyEnable(string DataType)
		{
			switch(DataType.ToLower())
			{
				case "jointtarget":
                case "robtarget":
                case "wobjdata":
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Repeats until no description with that name remains or a removal fails, as
		/// DeleteProcessDefinition does for definitions.
		/// </summary>
		public void DeleteInstructionDescription(string DescriptionName)
		{
			bool ok = true;
			while (ok == true)
			{
				ok = DeleteOneInstructionDescription(DescriptionName);
			}
		}

		private bool DeleteOneInstructionDescription(string DescriptionName)
		{
			try
			{
				if (Task.InstructionDescriptions.Contains(DescriptionName))
				{
					RsInstructionDescription InstructionDescription = Task.InstructionDescriptions[DescriptionName];
					Task.InstructionDescriptions.Remove(InstructionDescription);
					return true;
				}
				else
					return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// This flag and the next default to true when never written.
		/// </summary>
		public bool SeamNameAddPathName {
			get { return ObjAttributes.ReadBool( Task, cKeySeamNameAddPathName, true ); }
			set { ObjAttributes.WriteBool( Task, cKeySeamNameAddPathName, value ); }
		}

		public bool NewPathNameAddPathName {
			get { return ObjAttributes.ReadBool( Task, cKeyNewPathNameAddPathName, true ); }
			set { ObjAttributes.WriteBool( Task, cKeyNewPathNameAddPathName, value ); }
		}

		/// <summary>
		/// This prefix and the next fall back to resource strings while the task stores none of its
		/// own.
		/// </summary>
		public string SeamNamePrefix {
			get { return ObjAttributes.ReadString( Task, cKeySeamNamePrefix, ResManager.GetString("DEFAULT_WELD_PRE_FIX") );}
			set { ObjAttributes.WriteString( Task, cKeySeamNamePrefix, value ); }
		}
        
		public string NewPathNamePrefix {
			get { return ObjAttributes.ReadString( Task, cKeyNewPathNamePrefix, ResManager.GetString("DEFAULT_NEWPATH_PRE_FIX") );}
			set { ObjAttributes.WriteString( Task, cKeyNewPathNamePrefix, value ); }
		}
        
		/// <summary>
		/// Numbering starts after the current number of cycle nodes and counts up. A name is
		/// accepted when it is neither a sibling's text nor in use as a RAPID name. Example: 2
		/// cycles and prefix 'Part' give 'Part3' unless that is taken.
		/// </summary>
		public string GetValidPartCycleName(TreeNode CyclesNode)
		{
			int cnt						= CyclesNode.Nodes.Count;
			string prefix				= AppSettings.Global.CreateDefaults.PartPrefix;
			string myReturn				= null;

			do 
			{
				cnt++;
				myReturn				= prefix + cnt.ToString();
			}
			while(!IsValidPartCycleName(CyclesNode, Task, myReturn));

			return myReturn;
		}

		private bool IsValidPartCycleName(TreeNode CyclesNode, RsTask Task, string Name)
		{
			bool CycleNameAlreadyExist	= false; 

			// Check if the name is in use			
			for(int i = 0; i < CyclesNode.Nodes.Count; ++i)
			{
				if(CyclesNode.Nodes[i].Text == Name)
				{
					CycleNameAlreadyExist = true;
					break;		
				}
			}
			
			// Both conditions are evaluated because & does not short-circuit. The sibling check
			// compares exactly, while IsValidRapidNameNotInUse adds the RAPID checks.
			if(IsValidRapidNameNotInUse(Name) & !CycleNameAlreadyExist)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uses the global path prefix as the initial name, so numbering starts right after any
		/// index it already carries.
		/// </summary>
		public string GetValidPathName()
		{
			string prefix					= AppSettings.Global.CreateDefaults.PathPrefix;
			return GetValidPathName(prefix);
		}
		/// <summary>
		/// Splits a trailing index off InitialName with PpHelper.RemoveIndexNumber. It then tries
		/// the base with index+1, index+2 and so on, each trimmed to MaxRapidNameLength, until a
		/// name is free. The path-procedure test is repeated beside IsValidRapidNameNotInUse, and
		/// both run because | does not short-circuit.
		/// </summary>
		public string GetValidPathName(string InitialName)
		{
			int nStrT                       = 0;
			string strTemp					= PpHelper.RemoveIndexNumber(InitialName, out nStrT);
			string myReturn					= null;
			do
			{
				nStrT++;
				myReturn				= PpHelper.TrimStringLengthKeepEnd(strTemp + nStrT.ToString(), MaxRapidNameLength, true);
			}while(!IsValidRapidNameNotInUse(myReturn) | Task.PathProcedures.Contains(myReturn));
			return myReturn;
		}

		/// <summary>
		/// Numbering starts at one more than the number of generic declarations of DataType,
		/// ignoring case. Example: two existing speeddata give PreFix + '3' as the first try.
		/// InitialName is empty, so the name is just prefix plus number.
		/// </summary>
		public string GetValidGenericDataName(string DataType, string PreFix)
		{
			int counter 									= 1;
			foreach(RsGenericDataDeclaration gdd in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
			{
				if(gdd.DataType.ToLower() == DataType.ToLower())
				{
					counter ++;
				}
			}

			return GetValidRapidName(PreFix, string.Empty, counter);
		}
			
		
		/// <summary>
		/// Strips a trailing index from InitialName and continues with the index after it.
		/// </summary>
		public string GetValidRapidName(string PreFix, string InitialName)
		{
            int index                   = 0;
			string strTemp				= PpHelper.RemoveIndexNumber(InitialName, out index);
			return GetValidRapidName(PreFix, strTemp, index+1);
		}
		/// <summary>
		/// Tries up to 20000 candidates. Attempts below 10000 use the body plus a rising index,
		/// keeping the prefix whole and trimming only the body so the total fits
		/// MaxRapidNameLength; prefix 'pd_' leaves 29 characters. From attempt 10000 it switches to
		/// 'Default1', 'Default2', and so on. If every candidate is taken, the last one tried is
		/// returned without a further check.
		/// </summary>
		public string GetValidRapidName(string PreFix, string InitialName, int InitIndex)
		{
            int nStrT                   = InitIndex;
			string myReturn				= string.Empty;
			int counter					= 0;
			do
			{
				counter++;
				if(counter >= 10000)
				{
					if(counter == 10000)
					{
						nStrT			= 1;
					}
					myReturn			= PpHelper.TrimStringLengthKeepEnd("Default" + nStrT.ToString(), MaxRapidNameLength, true);
				}
				else if(PreFix.Length > 0)
				{
					myReturn			= PreFix + PpHelper.TrimStringLengthKeepEnd(InitialName + nStrT.ToString(), MaxRapidNameLength-PreFix.Length, false);
				}
				else
				{
					myReturn			= PpHelper.TrimStringLengthKeepEnd(InitialName + nStrT.ToString(), MaxRapidNameLength, true);
				}
				nStrT++;
			}while(!IsValidRapidNameNotInUse(myReturn) && counter < 20000);
			return myReturn;
		}

		/// <summary>
		/// Controller and task indices stored on the task default to 0. HasProductionManager,
		/// GetDefaultPartAdvData and GetPpRsTaskInfo look the task up through them, so they must
		/// match the task's real position.
		/// </summary>
		public int ControllerIndex {
			get { return ObjAttributes.ReadInt( Task, cKeyControllerIndex, 0 ); }
			set { ObjAttributes.WriteInt( Task, cKeyControllerIndex, value ); }
		}

		public int TaskIndex {
			get { return ObjAttributes.ReadInt( Task, cKeyTaskIndex, 0 ); }
			set { ObjAttributes.WriteInt( Task, cKeyTaskIndex, value ); }
		}

		public bool Synchronized {
			get { return ObjAttributes.ReadBool( Task, cKeyMachiningSynchonized ); }
			set { ObjAttributes.WriteBool( Task, cKeyMachiningSynchonized, value ); }
		}

		/// <summary>
		/// Selects the palette entry DefaultColor uses while no explicit path colour is stored.
		/// </summary>
		public int PathViewListIndex {
			get { return ObjAttributes.ReadInt( Task, cKeyPathViewListIndex, 0 ); }
			set { ObjAttributes.WriteInt( Task, cKeyPathViewListIndex, value ); }
		}

		/// <summary>
		/// Stored as an ARGB int; while unset, the colour follows PathViewListIndex through
		/// DefaultColor. Setting it also recolours every path procedure of the task at once.
		/// </summary>
		public Color PathColor {
			get { return Color.FromArgb( ObjAttributes.ReadInt( Task, cKeyPathColor, DefaultColor(this.PathViewListIndex) ));}
			set { 
				ObjAttributes.WriteInt( Task, cKeyPathColor, value.ToArgb() );
				for(int i = 0; i < Task.PathProcedures.Count; i++)
				{
					LgPath thePath = new LgPath(Task.PathProcedures[i]);
					thePath.Color = value;
				}
			}
		}

		/// <summary>
		/// Indexes 0 to 4 pick distinct colours; any other index, including negative ones, gives
		/// LightCyan.
		/// </summary>
		private int DefaultColor(int ListIndex) {
			switch( ListIndex ) {
				case 0:
					return Color.Cyan.ToArgb();
				case 1:
					return Color.Wheat.ToArgb();
				case 2:
					return Color.Yellow.ToArgb();
				case 3:
					return Color.LightGreen.ToArgb();
				case 4:
					return Color.Violet.ToArgb();
				default:
					return Color.LightCyan.ToArgb();
			}
		}

		/// <summary>
		/// Built fresh on every read and needs MainClass.myVc. The main entry procedure gets one
		/// body line: 'ExecEngine' when the controller has a production manager, otherwise
		/// 'WaitTime 0.01'. The second line is also used when the helper does not know the
		/// controller.
		/// </summary>
		public ppModuleInfo VcMainModuleInfo {
			get 
			{
				ppModuleInfo myReturn		= new ppModuleInfo(VcMainModuleName, false, true);
				myReturn.ProcedureInfo.ProcedureName = cTaskMainEntry;
				myReturn.Comment			= Task.Name;
				PpRsControllerInfo conInfo	= MainClass.myVc.RsVirtControllers.FindRsControllerInfo((RsIrc5Controller)Task.Parent);
				
				if(conInfo != null)
				{
					if(conInfo.HasProductionManager)
					{
						myReturn.ProcedureInfo.List.Add("ExecEngine");
					}
					else
					{
						myReturn.ProcedureInfo.List.Add("WaitTime 0.01");
					}
				}
				else
				{
					myReturn.ProcedureInfo.List.Add("WaitTime 0.01");
				}
				return myReturn;
			}
		}

		public ppModuleInfo VcProcessDataModuleInfo {
			get 
			{
				return new ppModuleInfo(VcProcDataModuleName, false, true);
			}
		}

		/// <summary>
		/// Same module name as VcCalibDataModuleName, flagged as a resource file;
		/// SyncCalibrationToVC loads it before syncing calibrations.
		/// </summary>
		public ppModuleInfo VcCalibDataModuleInfo {
			get 
			{
				ppModuleInfo myReturn	= new ppModuleInfo(VcCalibDataModuleName, false, true);
				myReturn.IsResourceFile = true;
				return myReturn;
			}
		}

		/// <summary>
		/// A fixed module with four persistent bool arrays of four elements, each initialised to
		/// FALSE. None of its content depends on the task.
		/// </summary>
		public ppModuleInfo VcArcBlockinModuleInfo {
			get 
			{
				ppModuleInfo myReturn			= new ppModuleInfo("sPpVcBlocking", true, false);
				myReturn.ModuleGenericDatas.List.Add("PERS bool BlockWeldingInt{4}:=[FALSE,FALSE,FALSE,FALSE]");
				myReturn.ModuleGenericDatas.List.Add("PERS bool BlockWeavingInt{4}:=[FALSE,FALSE,FALSE,FALSE]");
				myReturn.ModuleGenericDatas.List.Add("PERS bool BlockTrackingInt{4}:=[FALSE,FALSE,FALSE,FALSE]");
				myReturn.ModuleGenericDatas.List.Add("PERS bool BlockAllInt{4}:=[FALSE,FALSE,FALSE,FALSE]");
				return myReturn;
			}
		}

		/// <summary>
		/// Module names come from the task's attributes and fall back to the global VC settings
		/// while unset. Changing a global default therefore only affects tasks that never stored
		/// their own name.
		/// </summary>
		public string VcMainModuleName {
			get 
			{
				return ObjAttributes.ReadString( Task, cKeyVcMainModuleName, AppSettings.Global.VcSettings.DefaultMainModuleName );
			}
			set {
				ObjAttributes.WriteString( Task, cKeyVcMainModuleName, value );
			}
		}

		public string VcProcDataModuleName {
			get 
			{
				return ObjAttributes.ReadString( Task, cKeyVcProcDataModuleName, AppSettings.Global.VcSettings.DefaultProcDataModuleName );
			}
			set {
				ObjAttributes.WriteString( Task, cKeyVcProcDataModuleName, value );
			}
		}

		public string VcCalibDataModuleName {
			get 
			{
				return ObjAttributes.ReadString( Task, cKeyVcCalibDataModuleName, AppSettings.Global.VcSettings.DefaultCalibDataModuleName );
			}
			set {
				ObjAttributes.WriteString( Task, cKeyVcCalibDataModuleName, value );
			}
		}

		public string VcSetupModuleName {
			get 
			{
				return ObjAttributes.ReadString( Task, cKeyVcSetupModuleName, AppSettings.Global.VcSettings.DefaultSetupModuleName );
			}
			set {
				ObjAttributes.WriteString( Task, cKeyVcSetupModuleName, value );
			}
		}

		public string DefaultTargetPrefix {
			get { return ObjAttributes.ReadString( Task, cKeyDefaultTargetPrefix, AppSettings.Global.CreateDefaults.TargetPrefix );}
			set { ObjAttributes.WriteString( Task, cKeyDefaultTargetPrefix, value ); }
		}

		public string VcServiceModuleName {
			get 
			{
				return ObjAttributes.ReadString( Task, cKeyVcServiceModuleName, AppSettings.Global.VcSettings.DefaultServiceModuleName );
			}
			set {
				ObjAttributes.WriteString( Task, cKeyVcServiceModuleName, value );
			}
		}

		/// <summary>
		/// Empty until a go-home procedure is chosen; ValidateGoHomepath clears it again when that
		/// procedure disappears.
		/// </summary>
		public string GoHomePathName {
			get {
				return ObjAttributes.ReadString( Task, cKeyGoHomePathName , string.Empty);
			}
			set {
				ObjAttributes.WriteString( Task, cKeyGoHomePathName , value);
			}
		}

		/// <summary>
		/// Null when no name is stored or the named procedure no longer exists.
		/// </summary>
		public RsPathProcedure GoHomePath {
			get { 
				string Path = GoHomePathName;
				return FindPathProcedure(Path); 
			}
		}

		/// <summary>
		/// Clears the stored name when its procedure is gone. Otherwise the procedure is wrapped in
		/// an LgPath that is discarded straight away.
		/// </summary>
		public void ValidateGoHomepath()
		{
			string Path = GoHomePathName;
			if(Path != string.Empty)
			{
				RsPathProcedure pathP = FindPathProcedure(Path);
				if(pathP == null) 
				{
					GoHomePathName = string.Empty;
				}
				else
				{
					LgPath goP = new LgPath(pathP);
				}
			}
		}

		/// <summary>
		/// This will store PathProcedures.Count in the task attributes
		/// </summary>
		public void StorePathProceduresCount()
		{
			// Takes the snapshot that PathProcedureAdded and PathProcedureRemoved compare against.
			ObjAttributes.WriteInt(Task, cKeyNoOfPathProcedures, Task.PathProcedures.Count);
		}

		/// <summary>
		/// This will check if PathProcedures were added since the count was stored
		/// </summary>
		/// <returns></returns>
		public bool PathProcedureAdded()
		{
			// Compares counts only. Before any snapshot the stored value is 0, so any procedure
			// counts as added. Adding one and removing another between checks reports neither.
			int NoOfPathProc	= ObjAttributes.ReadInt(Task, cKeyNoOfPathProcedures, 0);
			if(NoOfPathProc < Task.PathProcedures.Count)
				return true;
			else
				return false;
		}

		/// <summary>
		/// This will check if PathProcedures were removed since the count was stored
		/// </summary>
		/// <returns></returns>
		public bool PathProcedureRemoved()
		{
			int NoOfPathProc	= ObjAttributes.ReadInt(Task, cKeyNoOfPathProcedures, 0);
			if(NoOfPathProc > Task.PathProcedures.Count)
				return true;
			else
				return false;
		}


		/// <summary>
		/// Null when the name is missing, belongs to a move-instruction description, or the lookup
		/// throws.
		/// </summary>
		public RsActionInstructionDescription FindActionInstructionDescription(string InstName)
		{
			try
			{
				if (Task.InstructionDescriptions.Contains(InstName))
				{
					RsInstructionDescription TC = Task.InstructionDescriptions[InstName];
					if(TC is RsActionInstructionDescription)
					{
						return (RsActionInstructionDescription) TC;
					}
					else
					{
						return null;
					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		public RsMoveInstructionDescription FindMoveInstructionDescription(string InstName)
		{
			try
			{
				if (Task.InstructionDescriptions.Contains(InstName))
				{
					RsInstructionDescription TC = Task.InstructionDescriptions[InstName];
					if(TC is RsMoveInstructionDescription)
					{
						return (RsMoveInstructionDescription) TC;
					}
					else
					{
						return null;
					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		public RsProcessDefinition FindProcessDefinition(string ProcDefName)
		{
			if (Task.ProcessDefinitions.Contains(ProcDefName))
				return Task.ProcessDefinitions[ProcDefName];
			else
				return null;
		}

		/// <summary>
		/// Modules share the RAPID uniqueness test with data and procedures; no module-specific
		/// rule is added.
		/// </summary>
		public bool IsValidModuleName(string newName)
		{
			return IsValidRapidNameNotInUse(newName);
		}

		/// <summary>
		/// Get a unique name for the target.
		/// </summary>
		/// <returns>Unique target name</returns>
		private string GetTargetName()
		{
			return GetTargetName(DefaultTargetPrefix );	
		}

		/// <summary>
		/// Get a unique name for the target.
		/// </summary>
		/// <returns>Unique target name</returns>
		private string GetTargetName( string Prefix )
		{
			// Numbering starts after the current target count. Example: prefix 'Target_' with 3
			// targets tries 'Target_4', then 'Target_5' if that is taken, until
			// IsValidRapidNameNotInUse accepts one.
			int i = Task.Targets.Count;
			i++;
			string Name		= Prefix + i.ToString();
			while(!IsValidRapidNameNotInUse(Name))
			{
				i++;
				Name = Prefix + i.ToString();
			}
			return Name;	
		}

		/// <summary>
		/// Exact, case-sensitive name match among joint-target declarations; null when none
		/// matches.
		/// </summary>
		public RsJointTarget FindJointTargetByName(string Name)
		{
			foreach(RsJointTarget myReturn in Task.FindDataDeclarationsByType(typeof(RsJointTarget)))
			{
				if(myReturn.Name == Name)
				{
					return myReturn;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds Prefix, an underscore and one more than the joint-target count. Example: 'Home'
		/// with 2 declared joint targets tries 'Home_3', then 'Home_4', and so on.
		/// </summary>
		public string GetJointTargetName(string Prefix)
		{
			RsDataDeclaration[] dds = Task.FindDataDeclarationsByType(typeof(RsJointTarget));
			//Number of declared joint targets
			int i = dds.Length;
			i++;
			string Name		= Prefix + "_" + i.ToString();
			while(!IsValidRapidNameNotInUse(Name))
			{
				i++;
				Name = Prefix + "_" + i.ToString();
			}
			return Name;	
		}

		public RsWorkObject FindWorkObject(string WorkObjectName)
		{
			foreach(RsWorkObject myReturn in Task.FindDataDeclarationsByType(typeof(RsWorkObject)))
			{
				if(myReturn.Name == WorkObjectName)
				{
					return myReturn;
				}
			}
			return null;
		}

		public RsToolData FindToolData(string ToolDataName)
		{
			foreach(RsToolData myReturn in Task.FindDataDeclarationsByType(typeof(RsToolData)))
			{
				if(myReturn.Name == ToolDataName)
				{
					return myReturn;
				}
			}
			return null;
		}

		//Only the surface itself
		public void RenameMachiningSurface(string oldMachiningSurfaceName, string newMachiningSurfaceName)
		{
			// Returns silently when the new name fails the RAPID uniqueness test. Data
			// declarations and procedures whose module carries the old surface name are moved to a
			// module with the new name. Errors, including a missing data structure, are logged
			// rather than thrown.
			try
			{
				if(!IsValidModuleName(newMachiningSurfaceName)) return;
				PpMachiningDataStructure MachDataStructure	= MachiningDataStructure;
				PpMachiningSurface PMS	= MachDataStructure.MachiningSurfaces[oldMachiningSurfaceName];
				if(PMS != null) 
				{
					(PMS).MachiningSurfaceName			= newMachiningSurfaceName;
					//Update modulename for datadeclarations
					foreach(RsDataDeclaration dd in Task.DataDeclarations)
					{
						if(dd.ModuleName == oldMachiningSurfaceName)
						{
							dd.ModuleName				= newMachiningSurfaceName;
						}
					}
					//Update modulename for pathprocedures
					foreach(RsPathProcedure pp in Task.PathProcedures)
					{
						if(pp.ModuleName == oldMachiningSurfaceName)
						{
							pp.ModuleName				= newMachiningSurfaceName;
						}
					}
				}
			}
			catch(Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Rename machining surface: " + oldMachiningSurfaceName + " failed.", e.Message);
			}
		}
		//Surface itself and all its data and paths
		public void RemoveMachiningSurface(string machiningSurfaceName)
		{
			// Removes each of the surface's solutions together with the paths and data they call.
			// It then drops the surface from the structure read at the start and unloads the
			// module named after the surface from the virtual controller.
			try
			{
				PpMachiningDataStructure MachDataStructure	= MachiningDataStructure;
				PpMachiningSurface PMS	= MachDataStructure.MachiningSurfaces[machiningSurfaceName];
				if(PMS != null) 
				{
					//Remove all cycles
					foreach(PpSolution solution in PMS.Cycles)
					{
						RemoveMachiningSolution(solution.Name);
					}
					//remove surface
					MachDataStructure.MachiningSurfaces.Remove(PMS);
					//Remove all remanining paths and actioninstructionsdescription
					MainClass.myVc.RemoveModule(Task, machiningSurfaceName);
				}
			}
			catch(Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Remove machining surface: " + machiningSurfaceName + " failed.", e.Message);
			}
		}

		/// <summary>
		/// Removes every target that uses the robtarget, then the declaration itself if it is a
		/// robtarget. Empty names and names without targets are ignored.
		/// </summary>
		private void RemoveRsTargetsByName(string name)
		{
			if(string.IsNullOrEmpty(name)) return;
			RsTarget[] targets	= Task.FindTargetsByRobTarget(name);
			if(targets == null) return;
			foreach(RsTarget target in targets)
			{
				Task.Targets.Remove(target);
			}
			RsDataDeclaration dd;
			if (Task.DataDeclarations.Contains(name))
			{
				dd	= Task.DataDeclarations[name] as RsRobTarget;
				if(dd != null)
				{
					Task.DataDeclarations.Remove( dd );
				}
			}
		}

		//Calibration and its data
		public void RemoveCalibration(string name)
		{
			//Remove PathProcedure for calibration
			RsPathProcedure calPath = null;
			// Removes the calibration procedure. Then, for the matching calibration entry, it
			// removes each target name and its '_c' twin with their robtarget declarations; for
			// example, 'P1' also removes 'P1_c'.
			Task.PathProcedures.TryGetPathProcedure(name, out calPath);
			if(calPath != null) 
			{
				Task.PathProcedures.Remove(calPath);
			}
			//Loop through all calibration
			PpMachiningDataStructure MachDataStructure	= MachiningDataStructure;
			foreach(PpCalibData calData in MachDataStructure.CalibDatas)
			{
				if(calData.CalibDataName == name)
				{
					//Remove targets: ...
					PpCalibTargetNames calTargetNames	= calData.TargetNames;
					PpCalibTargetNames allTargetNames	= new PpCalibTargetNames();
					foreach(string s in calTargetNames)
					{
						allTargetNames.Add(s);
					}
					foreach(string s in calTargetNames)
					{
						allTargetNames.Add(s + "_c");
					}
					foreach(string s in allTargetNames)
					{
						if(s != null)
							RemoveRsTargetsByName(s);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Removes the last call with that name from the main entry procedure.
		/// </summary>
		public void RemoveSheduleSolution(string name)
		{
			RemoveProcInstruction(VcMainModuleInfo.ProcedureInfo.ProcedureName, name);
		}

		/// <summary>
		/// Removes the first CalibWOBJ call in the calibration procedure whose first argument is the
		/// work object.
		/// </summary>
		public void RemoveCalibWOBJ(string calibName, string wobjName)
		{
			RsPathProcedure calPath = null;
			Task.PathProcedures.TryGetPathProcedure(calibName, out calPath);
			if(calPath != null) 
			{
				RsInstruction instToRemove = null;
				foreach(RsInstruction ins in calPath.Instructions)
				{
					if(ins is RsActionInstruction && ins.Name == "CalibWOBJ" && ins.InstructionArguments[0].Value == wobjName)
					{
						instToRemove = ins;
						break;
					}
				}
				if(instToRemove != null)
				{
					calPath.Instructions.Remove(instToRemove);
				}
			}
		}

		private void RemoveProcInstruction(string proc, string name)
		{
			RsPathProcedure calPath = null;
			Task.PathProcedures.TryGetPathProcedure(proc, out calPath);
			if(calPath != null) 
			{
				int n = calPath.Instructions.Count;
				RsInstruction instToRemove = null;
				// Scans backwards, so when several calls share the name only the last one is
				// removed.
				for(int i = n-1; i >= 0; i--)
				{
					if(calPath.Instructions[i].Name == name)
					{
						instToRemove = calPath.Instructions[i];
						break;
					}
				}
				if(instToRemove != null)
				{
					calPath.Instructions.Remove(instToRemove);
				}
			}
		}

		/// <summary>
		/// Update Schedule: Create or update pathprocedure and it's call statements
		/// </summary>
		public bool UpdateSchedule()
		{
			// Clears the main entry procedure, or creates it, then adds one call per scheduled
			// procedure name in schedule order. Names without an existing procedure are skipped
			// silently. Any exception, including a missing data structure, is logged and gives
			// false.
			try
			{
				PpMachiningDataStructure MachDataStructure	= MachiningDataStructure;
				RsPathProcedure schedule					= null;
				Task.PathProcedures.TryGetPathProcedure(VcMainModuleInfo.ProcedureInfo.ProcedureName, out schedule);
				if(schedule != null) 
				{
					//Clear instructions of pathprocedure if it allready exist
					int n = schedule.Instructions.Count;
					for(int i = n-1; i >= 0; i--)
					{
						RsInstruction inst = schedule.Instructions[i];
						schedule.Instructions.Remove(inst);
					}
				}
				else
				{
					//Create new
					schedule			= new RsPathProcedure(VcMainModuleInfo.ProcedureInfo.ProcedureName);
					// Only a newly created procedure is placed in the main module; an existing one
					// keeps its module.
					schedule.ModuleName = VcMainModuleInfo.Name;
					Task.PathProcedures.Add(schedule);
				}
				//Add procedures included in the shedule
				foreach(string ProcName in MachDataStructure.Schedule.ProcNames)
				{
					//Does procedure exist
					RsPathProcedure targetPath = null;
					Task.PathProcedures.TryGetPathProcedure(ProcName, out targetPath);
					if(targetPath != null)
					{
						RsActionInstruction ActIns = CreateProcedureCallInstruction(ProcName);
						schedule.Instructions.Add(ActIns);
					}
				}
				return true;
			}
			catch(Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Update schedule failed.", e.Message);
			}
			return false;
		}

		/// <summary>
		/// Rebuild the solution procedure with calls to its paths, 
		/// replacing calls to oldName with calls to newName.
		/// Create the procedure if missing.
		/// </summary>
		public bool UpdateSolution(string solutionName, string surfaceName, 
			                       string newName, string oldName)
		{
			// The procedure is cleared or created even if the surface or solution is not found
			// afterwards; it then stays empty and false is returned. Example: solution paths P1,
			// P2 with oldName 'p2' and newName 'P3' give calls P1, P3. A newly created procedure
			// gets no module name here.
			try
			{
				PpMachiningDataStructure MachDataStructure	= MachiningDataStructure;
				RsPathProcedure solution					= null;
				PpSolutions cycles							= null;
				PpSolutionPathNames pathNames				= null;
				Task.PathProcedures.TryGetPathProcedure(solutionName, out solution);
				if(solution != null) 
				{
					//Clear instructions of pathprocedure if it allready exist
					int n = solution.Instructions.Count;
					for(int i = n-1; i >= 0; i--)
					{
						RsInstruction inst = solution.Instructions[i];
						solution.Instructions.Remove(inst);
					}
				}
				else
				{
					//Create new
					solution											= new RsPathProcedure(solutionName);
					Task.PathProcedures.Add(solution);
				}
				//Get procedures included in the shedule
				int PMScnt = MachDataStructure.MachiningSurfaces.Count;
				for(int i=0; i < PMScnt; ++i)
				{
					if(MachDataStructure.MachiningSurfaces[i].MachiningSurfaceName == surfaceName)
					{
						cycles														= MachDataStructure.MachiningSurfaces[i].Cycles;
						break;
					}
				}
				if(cycles != null)
				{
					int solcnt = cycles.Count;
					for(int i=0; i < solcnt; ++i)
					{
						if(cycles[i].Name == solutionName)
						{
							pathNames												= cycles[i].ProcNames;
							break;
						}
					}
				}
				if(pathNames != null)
				{
					foreach(string ProcName in pathNames)
					{
						if(solution != null)
						{
							RsActionInstruction ActIns								= null;
							// The old-name test ignores case, so every matching entry in the path
							// list is redirected to newName.
							if(ProcName.ToLower() == oldName.ToLower())
							{
								ActIns												= CreateProcedureCallInstruction(newName);
							}
							else
							{
								ActIns												= CreateProcedureCallInstruction(ProcName);
							}
							solution.Instructions.Add(ActIns);
						}
					}
					return true;
				}
			}
			catch(Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Update path failed.", e.Message);
			}
			return false;
		}

		/// <summary>
		/// Renames the robtarget declaration, then its target only if exactly one target uses it.
		/// With zero or several targets, the declaration stays renamed but false is returned.
		/// </summary>
		public bool RenameCalibPoint(string oldName, string newName)
		{
			RsDataDeclaration dd		= null;
			Task.DataDeclarations.TryGetDataDeclaration(oldName, out dd);
			if(dd != null && dd is RsRobTarget)
			{
				dd.Name					= newName;
				RsTarget[] targets		= Task.FindTargetsByRobTarget(dd as RsRobTarget);
				if(targets.Length == 1)
				{
					targets[0].Name		= newName;
					return true;
				}
				return false;
			}
			return false;
		}
		//Only this one machining solution
		//Also removes all active sub-procedures and pathprocedure.
		public void RemoveMachiningSolution(string machiningSolutionName)
		{
			// Each action instruction that calls a path procedure removes that procedure together
			// with its target data. Then the solution procedure itself and its call description
			// are removed. The description is removed even when the procedure did not exist.
			try
			{
				RsPathProcedure MachSol;

				if(Task.PathProcedures.TryGetPathProcedure(machiningSolutionName,out MachSol)) 
				{
					if(MachSol != null) 
					{
						//Remove all Instructions refering sub procedures
						foreach(RsInstruction IN in MachSol.Instructions)
						{
							if(IN is RsActionInstruction)
							{
								LgActionInstruction lgAction = new LgActionInstruction((RsActionInstruction)IN);
								if(lgAction.IsPathProcedureCall)
								{
									RemovePathProcedure(IN.Name, true);
								}
							}
						}
						//Remove Solution
						Task.PathProcedures.Remove(MachSol);
					}
				}
				RemoveActionInstructionDescription(machiningSolutionName);
			}
			catch(Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Remove machining solution: " + machiningSolutionName + " failed.", e.Message);
			}
		}

		//Removes the specified procedure and its call description, and optionally the robtargets and jointtargets it uses.
		public void RemovePathProcedure(string PathName, bool RemoveData)
		{
            // With RemoveData, it first gathers the target names used by move instructions. A
            // joint-position move contributes only its joint target; otherwise circle, via and to
            // points are gathered. Hashtable keys make each shared name appear once.
            RsPathProcedure PathProc		= FindPathProcedure(PathName);
            if ( PathProc != null ) {
				//remove RapidDatas (Targets, JointTargets)
				Hashtable tempTable			= new Hashtable();
				if(RemoveData)
				{
					//Remove all datadeclarations (& targets) that were used in this procedure
					for(int IN = 0; IN < PathProc.Instructions.Count; ++IN)
					{
						if(PathProc.Instructions[IN] is RsMoveInstruction)
						{
							LgMoveInstruction lgMoveInstruction	= new LgMoveInstruction((RsMoveInstruction)PathProc.Instructions[IN]);
							if(lgMoveInstruction.HasJointPos)
							{
								if(!tempTable.ContainsKey(lgMoveInstruction.JointPosName))
								{
									tempTable.Add(lgMoveInstruction.JointPosName,"JointTargetName");
								}
							}
							else
							{
								if(lgMoveInstruction.HasCircPoint)
								{
									if(!tempTable.ContainsKey(lgMoveInstruction.CircPointName))
									{
										tempTable.Add(lgMoveInstruction.CircPointName,"RobTargetName");
									}
								}
								if(lgMoveInstruction.HasViaPoint)
								{
									if(!tempTable.ContainsKey(lgMoveInstruction.ViaPointName))
									{
										tempTable.Add(lgMoveInstruction.ViaPointName,"RobTargetName");
									}
								}
								if(!tempTable.ContainsKey(lgMoveInstruction.ToPointName))
								{
									tempTable.Add(lgMoveInstruction.ToPointName,"RobTargetName");
								}
							}
						}
					}
				}
				// The procedure is removed before its data. Afterwards any call description with
				// the path's name is removed, whether or not the procedure existed.
				Task.PathProcedures.Remove(PathProc);
				if(RemoveData)
				{
					//Remove all data
					foreach (DictionaryEntry de in tempTable)
					{
						switch((string)de.Value)
						{
							case "RobTargetName":
							{
								RemoveTarget((string)de.Key);
								break;
							}
							case "JointTargetName":
							{
								RemoveJointTarget((string)de.Key);
								break;
							}
						}
					}
				}
			}
			RemoveActionInstructionDescription(PathName);
		}

		/// <summary>
		/// Only the first target using the robtarget is removed, and only when the declaration's
		/// type display name is robtarget in any casing.
		/// </summary>
		public void RemoveTarget(string RobTargetName)
		{
			if(string.IsNullOrEmpty(RobTargetName)) return;
			RsTarget[] targets	= Task.FindTargetsByRobTarget(RobTargetName);
			if(targets.Length > 0 && Task.DataDeclarations.Contains(targets[0].RobTarget.Name))
			{
				RsDataDeclaration TempDD = Task.DataDeclarations[targets[0].RobTarget.Name];
				if(TempDD.TypeDisplayName.ToLower() == "robtarget")
				{
					Task.DataDeclarations.Remove(TempDD);
					Task.Targets.Remove(targets[0]);
				}
			}
		}

		/// <summary>
		/// The declaration is removed only when its type display name is jointtarget, so a
		/// different kind of data with that name stays.
		/// </summary>
		public void RemoveJointTarget(string JointTargetName)
		{
			if(Task.DataDeclarations.Contains(JointTargetName))
			{
				RsDataDeclaration TempDD = Task.DataDeclarations[JointTargetName];
				if(TempDD.TypeDisplayName.ToLower() == "jointtarget")
				{
					Task.DataDeclarations.Remove(TempDD);
				}
			}
		}

		public RsPathProcedure FindPathProcedure(string PathName)
		{
			if (Task.PathProcedures.Contains(PathName))
				return Task.PathProcedures[PathName];
			else
				return null;
		}

		public RsInstruction FindRsInstructionInPathProcedure(RsPathProcedure rsPathProcedure, string riName)
		{
			foreach(RsInstruction ins in rsPathProcedure.Instructions)
			{
				if(ins.Name == riName)
				{
					return ins;
				}
			}
			return null;
		}

		public RsTarget FindTarget(string Name)
		{
			foreach(RsTarget RobTargetStore in Task.Targets)
			{
				if(RobTargetStore.Name == Name)
				{
					return RobTargetStore;
				}
			}
			return null;
		}

		/// <summary>
		/// Merges names from the controller and from station generic declarations, keyed by lower
		/// case. DataName is then tested case-insensitively; for example, 'TOOL1' matches a
		/// declared 'tool1'.
		/// </summary>
		public bool DataDeclared(string DataName, string DataTypeName, bool SearchController, bool SearchStation)
		{
			Hashtable ht								= new Hashtable();
			if(SearchController)
			{
				string[] actives						= Helper.GetDataNamesByDataType(Task, DataTypeName);
				if(actives.Length > 0)
				{
					for(Int32 i=0; i < actives.Length; i++)
					{
						if(!ht.ContainsKey(actives[i].ToLower()))
						{
							ht.Add(actives[i].ToLower(), actives[i]);
						}
					}
				}
			}
			if(SearchStation)
			{
				foreach(RsGenericDataDeclaration dd in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
				{
					if(dd.DataType.ToLower() == DataTypeName.ToLower() && !ht.ContainsKey(dd.Name.ToLower()))
					{
						ht.Add(dd.Name.ToLower(), dd.Name);
					} 
				}
			}
			return ht.ContainsKey(DataName.ToLower());
		}

		public void ListAllGenericData()
		{
			foreach(RsGenericDataDeclaration dd in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
			{
				MainClass.OutputLogDebug(Task.Name, dd.ModuleName + " " + dd.StorageType.ToString() + " " + dd.Name + ":=" + dd.InitialExpression);
			}			
		}
		
		/// <summary>
		/// Returns the declaration only when it is generic and its type matches, ignoring case.
		/// </summary>
		public RsGenericDataDeclaration FindGenericData(string DataType, string DataName)
		{
			if(Task.DataDeclarations.Contains(DataName))
			{
				RsGenericDataDeclaration retval							= Task.DataDeclarations[DataName] as RsGenericDataDeclaration;
				if(retval != null && retval.DataType.ToLower() == DataType.ToLower())
				{
					return retval;
				}
			}
			return null;
		}
		public RsGenericDataDeclaration FindGenericDataByTypeAndName(string DataType, string DataName)
		{
			if(DataName == string.Empty) return null;
			if(Task.DataDeclarations.Contains(DataName))
			{
				RsGenericDataDeclaration retval							= Task.DataDeclarations[DataName] as RsGenericDataDeclaration;
				if(retval != null && retval.DataType.ToLower() == DataType.ToLower())
				{
					return retval;
				}
			}
			return null;
		}

		/// <summary>
		/// Controller names win: the first name the controller reports is returned before the
		/// station is searched. string.Empty means nothing was found.
		/// </summary>
		public string FindFirstDataByTypeName(string DataTypeName, bool SearchController, bool SearchStation)
		{
			if(SearchController)
			{
				string[] actives							= Helper.GetDataNamesByDataType(Task, DataTypeName);
				if(actives.Length > 0)
				{
					return actives[0];
				}
			}
			if(SearchStation)
			{
				foreach(RsGenericDataDeclaration dd in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
				{
					if(dd.DataType.ToLower() == DataTypeName.ToLower()) 
					{
						return dd.Name;
					}
				}
			}
			return string.Empty;
		}

		public bool IsGenericDataPresent(string DataTypeName, string DataName, bool SearchController, bool SearchStation)
		{
			if(SearchController)
			{
				string[] actives							= Helper.GetDataNamesByDataType(Task, DataTypeName);
				if(actives.Length > 0)
				{
					for(Int32 i=0; i < actives.Length; i++)
					{
						if(actives[i].ToLower() == DataName.ToLower())
						{
							return true;
						}
					}
				}
			}
			if(SearchStation)
			{
				foreach(RsGenericDataDeclaration dd in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
				{
					if(dd.DataType.ToLower() == DataTypeName.ToLower() && dd.Name.ToLower() == DataName.ToLower()) 
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Keys are lower-case names and values keep the first spelling seen, controller names
		/// before station names.
		/// </summary>
		public Hashtable GetDataNamesByTypeName(string DataTypeName, bool SearchController, bool SearchStation)
		{
			Hashtable myReturn = new Hashtable();
			if(SearchController)
			{
				//Return the var names from the controller
				string[] actives = Helper.GetDataNamesByDataType(Task, DataTypeName);
				if(actives.Length > 0)
				{
					for(Int32 i=0; i < actives.Length; i++)
					{
						if(!myReturn.ContainsKey(actives[i].ToLower()))
						{
							myReturn.Add(actives[i].ToLower(), actives[i]);
						}
					}
				}
			}
			if(SearchStation)
			{
				//The var may not be loaded on the controller
				foreach(RsGenericDataDeclaration dd in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
				{
					if(dd.DataType.ToLower() == DataTypeName.ToLower() && !myReturn.ContainsKey(dd.Name.ToLower())) 
					{
						myReturn.Add(dd.Name.ToLower(), dd.Name);
					}
				}
			}
			return myReturn;
		}
		/// <summary>
		/// Sorted list containing all data (from both station or the controller when loaded) of a specific type. 
		/// Remove all from ExcludeFromList.
		/// </summary>
		/// <param name="DataTypeName"></param>
		/// <param name="SearchController"></param>
		/// <param name="SearchStation"></param>
		/// <param name="ExcludeFromList"></param>
		/// <returns></returns>
		public ArrayList GetDataNamesByTypeAsSortedList(string DataTypeName, bool SearchController, bool SearchStation, string ExcludeFromList)
		{
			Hashtable theList			= new Hashtable();
			if(SearchController)
			{
				string[] actives = Helper.GetDataNamesByDataType(Task, DataTypeName);
				if(actives.Length > 0)
				{
					for(int i=0; i < actives.Length; i++)
					{
						if(!theList.ContainsKey(actives[i].ToLower()))
						{
							theList.Add(actives[i].ToLower(), actives[i]);
						}
					}
				}
			}
			if(SearchStation)
			{
				foreach(RsGenericDataDeclaration dd in Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration)))
				{
					if(dd.DataType.ToLower() == DataTypeName.ToLower() && !theList.ContainsKey(dd.Name.ToLower())) 
					{
						theList.Add(dd.Name.ToLower(), dd.Name);
					}
				}
			}
			ArrayList myReturn			= new ArrayList();
			IDictionaryEnumerator ide	= theList.GetEnumerator();
			string sVal;
			while(ide.MoveNext())
			{
				sVal					= (string)ide.Value;
				// The exclusion compares the exact spelling. Sort then uses ArrayList's default
				// string comparison.
				if(ExcludeFromList != sVal)
				{
					myReturn.Add(sVal);
				}
			}
			myReturn.Sort();
			return myReturn;
		}

		/// <summary>
		/// Lists one entry per template of every action-instruction description, except the
		/// procedure-call descriptions recognised by pvIsProcedureCallInstruction.
		/// </summary>
		public PpActionInstructionTemplates ActionInstructionTemplates
		{
			get
			{
				PpActionInstructionTemplates myReturn = new PpActionInstructionTemplates();
				for(int ID = 0; ID < Task.InstructionDescriptions.Count; ID++)
				{

					if(Task.InstructionDescriptions[ID] is RsActionInstructionDescription)
					{
						RsActionInstructionDescription ActDesc = (RsActionInstructionDescription)Task.InstructionDescriptions[ID];
						if(!pvIsProcedureCallInstruction(ActDesc))
						{
							for(int IT = 0; IT < ActDesc.InstructionTemplates.Count; IT++)
							{
								myReturn.Add(new PpActionInstructionTemplate(ActDesc.Name, ActDesc.InstructionTemplates[IT].Name));
							}
						}
					}
				}
				return myReturn;
			}
		}

		/// <summary>
		/// Recognises exactly the shape CreateProcedureCallInstruction builds: information text
		/// 'PROC', one template, and no arguments.
		/// </summary>
		private bool pvIsProcedureCallInstruction(RsActionInstructionDescription ActionInstructionDescription)
		{
			if(ActionInstructionDescription.InformationText == "PROC" &&
				ActionInstructionDescription.InstructionTemplates.Count == 1 &&
				ActionInstructionDescription.InstructionTemplates[0].InstructionArguments.Count == 0)
			{
				return true;
			}
			return false;
		}

		public RsActionInstruction CreateActionInstruction(PpActionInstructionTemplate Template)
		{
			return this.CreateActionInstruction(Template.DescriptionName, Template.TemplateName);
		}

		/// <summary>
		/// Null when the description or the template is missing. A move-instruction description
		/// fails the cast, which is caught and also yields null.
		/// </summary>
		public RsActionInstruction CreateActionInstruction(string DescriptionName, string TemplateName)
		{
			try
			{
				if (Task.InstructionDescriptions.Contains(DescriptionName))
				{
					RsInstructionTemplate Template = GetActionInstructionTemplate((RsActionInstructionDescription)Task.InstructionDescriptions[DescriptionName], TemplateName);
					if(Template != null)
						return new RsActionInstruction(Task, DescriptionName, TemplateName);
					else
						return null;
				}
				else
					return null;
			}
			catch
			{
				return null;
			}
		}

		private RsActionInstructionDescription GetActionInstructionDescription(string DescriptionName)
		{
			try
			{
				if (Task.InstructionDescriptions.Contains(DescriptionName))
				{
					return (RsActionInstructionDescription)Task.InstructionDescriptions[DescriptionName];
				}
				else
					return null;
			}
			catch
			{
				return null;
			}
		}

		private RsInstructionTemplate GetActionInstructionTemplate(RsActionInstructionDescription ActionInstructionDescription, string TemplateName)
		{
			for(int I = 0 ; I < ActionInstructionDescription.InstructionTemplates.Count ; I++)
			{
				if(ActionInstructionDescription.InstructionTemplates[I].Name == TemplateName)
				{
					return ActionInstructionDescription.InstructionTemplates[I];
				}
			}
			return null;
		}

		/// <summary>
		/// Resolves the definition's process template, its move template for the motion type, and
		/// the move description named after that template, then pairs them up. Returns null when
		/// the definition or description is missing.
		/// </summary>
		public DRAVEVIO.Robotics.RSPP.Machining.ppSupport.PpInstructionArgumentData[] GetPpMoveInstructionArgumentDatas(string DefinitionName, string TemplateName, MotionType MotionType)
		{
			if(!Task.ProcessDefinitions.Contains(DefinitionName)) return null;
			RsProcessDefinition ProcDef	= Task.ProcessDefinitions[DefinitionName];
			RsInstructionTemplate InstTemplate = GetRsInstructionTemplate(ProcDef, TemplateName, MotionType);
			RsMoveInstructionDescription InstDesc = GetMoveInstructionDescription(InstTemplate.Name);
			if(InstDesc != null)
				return GetPpInstructionArgumentDatas(InstTemplate, InstDesc);
			return null;
		}

		public RsProcessTemplate GetProcessTemplate(string DefinitionName, string TemplateName)
		{
			try
			{
				if(Task.ProcessDefinitions.Contains(DefinitionName))
				{
					RsProcessDefinition ProcessDefinition = Task.ProcessDefinitions[DefinitionName];
					for(int I = 0 ; I < ProcessDefinition.ProcessTemplates.Count ; I++)
					{
						if(ProcessDefinition.ProcessTemplates[I].Name == TemplateName)
						{
							return ProcessDefinition.ProcessTemplates[I];
						}
					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		public RsInstructionTemplate GetMoveInstructionTemplate(string DefinitionName, string TemplateName, MotionType MotionType)
		{
			try
			{
				if(!Task.ProcessDefinitions.Contains(DefinitionName)) return null;
				RsProcessDefinition ProcDef			= Task.ProcessDefinitions[DefinitionName];
				RsInstructionTemplate InstTemplate	= GetRsInstructionTemplate(ProcDef, TemplateName, MotionType);
				if(InstTemplate != null)
					return InstTemplate;
				return null;
			}
			catch
			{
				return null;
			}
		}

		public RsMoveInstructionDescription GetMoveInstructionDescription(string InstName)
		{
			try
			{
				if (Task.InstructionDescriptions.Contains(InstName))
				{
					RsInstructionDescription TC = Task.InstructionDescriptions[InstName];
					if(TC is RsMoveInstructionDescription)
					{
						return (RsMoveInstructionDescription) TC;
					}
					else
					{
						return null;
					}
				}
				else
					return null;
			}
			catch
			{
				return null;
			}
		}

		public RsMoveInstructionDescription[] GetAllMoveInstructionDescription()
		{
			try
			{
				List<RsMoveInstructionDescription> myReturn = new List<RsMoveInstructionDescription>();
				foreach(RsInstructionDescription desc in Task.InstructionDescriptions)
				{
					if(desc is RsMoveInstructionDescription)
					{
						myReturn.Add(desc as RsMoveInstructionDescription);
					}
				}
				return myReturn.ToArray();
			}
			catch
			{
				return null;
			}
		}

		public RsActionInstructionDescription[] GetAllActionInstructionDescription()
		{
			try
			{
				List<RsActionInstructionDescription> myReturn = new List<RsActionInstructionDescription>();
				foreach(RsInstructionDescription desc in Task.InstructionDescriptions)
				{
					if(desc is RsActionInstructionDescription)
					{
						myReturn.Add(desc as RsActionInstructionDescription);
					}
				}
				return myReturn.ToArray();
			}
			catch
			{
				return null;
			}
		}

		private RsInstructionTemplate GetRsInstructionTemplate(RsProcessDefinition Process, string ProcTemplateName, MotionType MotionType)
		{
			for(int I = 0 ; I < Process.ProcessTemplates.Count ; I++)
			{
				if(Process.ProcessTemplates[I].Name == ProcTemplateName)
				{
					return Process.ProcessTemplates[I].GetTemplate(MotionType);
				}
			}
			return null;
		}

		/// <summary>
		/// Flattens the description's parameter groups in order and pairs the M-th parameter with
		/// the M-th template argument. Example: groups of 2 and 3 parameters with a template of 5
		/// arguments give 5 entries. With 4 arguments the fifth parameter makes it return null;
		/// with 6, the final count check does. The second constructor argument is false here and
		/// true in the action version.
		/// </summary>
		private PpInstructionArgumentData[] GetPpInstructionArgumentDatas(RsInstructionTemplate InstTmpl, RsMoveInstructionDescription InstDec)
		{
			PpInstructionArgumentData[] ArgData = new PpInstructionArgumentData[InstTmpl.InstructionArguments.Count];
			int M = 0;
			for(int PG = 0 ; PG < InstDec.InstructionParameterGroups.Count ; PG++)
			{
				RsInstructionParameterGroup Pg = InstDec.InstructionParameterGroups[PG];
				for(int P = 0; P < Pg.InstructionParameters.Count; P++)
				{
					RsInstructionParameter Pra = Pg.InstructionParameters[P];
					if(M < ArgData.Length)
					{
						ArgData[M] = new PpInstructionArgumentData(256, false, M, Pra.Name, Pra.DataType, Pra.Optional, Pra.SyncReferencedData, Pra.AccessMode, Pra.Dimensions,
                            Pg.InstructionParameters.Count, P, 
							InstTmpl.InstructionArguments[M].Enabled, InstTmpl.InstructionArguments[M].Value,
							Pra.PointType);
						M++;
					}
					else
					{
						return null; //Error
					}
				}
			}
			if(M == ArgData.Length)
				return ArgData;
			return null; //Error
		}

		/// <summary>
		/// Uses the same pairing as for move instructions after finding the template by name.
		/// Returns null when the description is missing, is not an action description, or lacks the
		/// template.
		/// </summary>
		public PpInstructionArgumentData[] GetPpActionInstructionArgumentDatas(PpActionInstructionTemplate Template)
		{
			if(!Task.InstructionDescriptions.Contains(Template.DescriptionName)) return null;
			if( !(Task.InstructionDescriptions[Template.DescriptionName] is RsActionInstructionDescription) ) return null;
			RsActionInstructionDescription InstDesc = (RsActionInstructionDescription)Task.InstructionDescriptions[Template.DescriptionName];
			RsInstructionTemplate InstTmpl = null;
			int I = 0;
			for(I = 0 ; I < InstDesc.InstructionTemplates.Count ; I++)
			{
				if(InstDesc.InstructionTemplates[I].Name == Template.TemplateName)
				{
					InstTmpl = InstDesc.InstructionTemplates[I]; 
					break;
				}
			}
			if(InstTmpl == null) return null;

			PpInstructionArgumentData[] ArgData = new PpInstructionArgumentData[InstTmpl.InstructionArguments.Count];
			int M = 0;
			for(int PG = 0 ; PG < InstDesc.InstructionParameterGroups.Count ; PG++)
			{
				RsInstructionParameterGroup Pg = InstDesc.InstructionParameterGroups[PG];
				for(int P = 0; P < Pg.InstructionParameters.Count; P++)
				{
					RsInstructionParameter Pra = Pg.InstructionParameters[P];
					if(M < ArgData.Length)
					{
						ArgData[M] = new PpInstructionArgumentData(256, true, M, Pra.Name, Pra.DataType, Pra.Optional, Pra.SyncReferencedData, Pra.AccessMode, Pra.Dimensions,
                            Pg.InstructionParameters.Count, P, 
							InstTmpl.InstructionArguments[M].Enabled, InstTmpl.InstructionArguments[M].Value,
							Pra.PointType);
						M++;
					}
					else
					{
						return null; //Error
					}
				}
			}
			if(M == ArgData.Length)
				return ArgData;
			return null; //Error
		}

		/// <summary>
		/// Looks the controller up by the stored ControllerIndex through MainClass.myVc.
		/// </summary>
		public bool HasProductionManager {get{
			return MainClass.myVc.RsVirtControllers.HasProductionManager(ControllerIndex); 
		}}

		/// <summary>
		/// Falls back to the first global default of type partadv when the helper does not know the
		/// stored controller index.
		/// </summary>
		public PpGenericDataDescription GetDefaultPartAdvData {
			get {
				PpRsControllerInfo conInfo	= MainClass.myVc.RsVirtControllers.FindRsControllerInfo(this.ControllerIndex);
				if(conInfo != null)
				{
					return conInfo.DefaultPartAdv;
				}
				return AppSettings.DefaultRapidData.GenericRapidDatas.FindFirstGenericDataByDataType("partadv");
			}
		}

		/// <summary>
		/// Chains two lookups by stored indices; if the controller is unknown, the call on the null
		/// result throws.
		/// </summary>
		public PpRsTaskInfo GetPpRsTaskInfo {
			get { 
				return MainClass.myVc.RsVirtControllers.FindRsControllerInfo(ControllerIndex).FindPpRsTaskInfo(TaskIndex);
			}
		}

		/// <summary>
		/// Be sure to remove all Actins instructions and Programs
		/// </summary>
		public bool SyncTaskToVC()
		{
			// Returns true at once when no structure is stored. Otherwise it unloads every surface
			// module, the main module and the default calibration module from the virtual
			// controller, and rebuilds the main schedule. It then pushes tool, work-object and
			// FCLoadData declarations into the main module, each surface's solutions and paths,
			// the calibrations, and last the main procedure, which calls the solution procedures.
			PpMachiningDataStructure MachDataStructure	= MachiningDataStructure;
			if(MachDataStructure == null) return true;

			//Remove all modules
			foreach(PpMachiningSurface PMS in MachDataStructure.MachiningSurfaces)
			{
				MainClass.myVc.RemoveModule(Task, PMS.MachiningSurfaceName);
			}
			MainClass.myVc.RemoveModule(Task, VcMainModuleInfo.Name);
			MainClass.myVc.RemoveModule(Task, AppSettings.Global.VcSettings.DefaultCalibDataModuleName);

			//Update the schedule in the main module
			if(UpdateSchedule())
			{
				//Remove modules
				MainClass.myVc.RemoveModule(Task, VcMainModuleInfo.Name);

				//Synchronize all data items in the main Module
				RsIrc5Controller contr = (RsIrc5Controller)Task.Parent;
				foreach(RsDataDeclaration dd in Task.DataDeclarations)
				{
					// These declarations are moved into the main module before syncing, wherever
					// they lived before.
					if(dd is RsToolData || dd is RsWorkObject || dd.Name == LgTask.cTaskFCLoadData )
					{
						dd.ModuleName		= VcMainModuleInfo.Name; 
						try
						{
							dd.Synchronize		= true;
							List<SyncLogMessage> SLM = new List<SyncLogMessage>();
							// Declarations are addressed as 'module/name'; a failure is logged and
							// the loop moves on to the next declaration.
							Task.SyncData( dd.ModuleName + "/" + dd.Name, SyncDirection.StationToController, SLM);
						}
						catch(Exception e)
						{
							MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": " + dd.ModuleName, "synchronize to VC failed. " + e.ToString());
						}
					}
				}

				//Synchronize all paths in the surfaces modules
				foreach(PpMachiningSurface PMS in MachDataStructure.MachiningSurfaces)
				{
					SyncSurfaceToVC(PMS.MachiningSurfaceName);
				}

				//Sync calibration
				SyncCalibrationToVC();

				//sync main
				RsPathProcedure main	= Task.PathProcedures[this.VcMainModuleInfo.ProcedureInfo.ProcedureName];
				LgPath lgMain			= new LgPath( main );
				SyncRsPathProcedure(lgMain);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Syncs each solution of the named surface into a module named after the surface. It
		/// always returns true; individual failures are only logged.
		/// </summary>
		private bool SyncSurfaceToVC(string surfaceName)
		{
			PpMachiningDataStructure MachDataStructure	= MachiningDataStructure;
			foreach(PpMachiningSurface PMS in MachDataStructure.MachiningSurfaces)
			{
				if(PMS.MachiningSurfaceName == surfaceName)
				{
					foreach(PpSolution solution in PMS.Cycles)
					{
						//Load/Sync paths
						SyncSinglePathProcedureToVC(solution.Name, surfaceName);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Loads the calibration module before syncing calibration data into it, then stops at the
		/// first calibration that fails.
		/// </summary>
		private bool SyncCalibrationToVC()
		{
			MainClass.myVc.LoadModule(Task, VcCalibDataModuleInfo);
			PpMachiningDataStructure MachDataStructure	= MachiningDataStructure;
			if(MachDataStructure == null) return true;
			foreach(PpCalibData calibData in MachDataStructure.CalibDatas)
			{
				if(!SyncSingleCalibrationToVC(calibData)) return false;
			}
			return true;
		}

		/// <summary>
		/// robtargets holds the N target names followed by their '_c' twins, e.g. A, B, C, A_c,
		/// B_c, C_c, so index i+N is the twin of index i. Each target is synced, and its twin is
		/// found or created in the default calibration module and synced too. The procedure is then
		/// refilled with one calibration call per work object and synced. A calibration without a
		/// procedure is skipped and counts as success.
		/// </summary>
		private bool SyncSingleCalibrationToVC(PpCalibData calibData)
		{
			bool success		= true;
			RsPathProcedure cal = FindPathProcedure(calibData.CalibDataName);

			RsIrc5Controller contr = (RsIrc5Controller)Task.Parent;
			PpCalibTargetNames tr					= calibData.TargetNames;
			PpCalibTargetNames robtargets			= new PpCalibTargetNames();
			foreach(string s in tr)
			{
				robtargets.Add(s);
			}
			foreach(string s in tr)
			{
				robtargets.Add(s + "_c");
			}

			if(cal != null)
			{
				for(int i = 0; i < tr.Count; i++) 
				{
					string s				= robtargets[i];
					// The indexer is used directly, so every listed target must be declared.
					RsDataDeclaration target	= Task.DataDeclarations[s];
					try
					{
						target.Synchronize		= true;
						List<SyncLogMessage> SLM = new List<SyncLogMessage>();
						Task.SyncData( target.ModuleName + "/" + target.Name, SyncDirection.StationToController, SLM);
					}
					catch(Exception e)
					{
						MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": " + target.ModuleName, "synchronize to VC failed. " + e.ToString());
					}
					//Create robtarget for calibration
					try
					{
						// The twin of target i sits N places further on, at i + tr.Count.
						string sc					= robtargets[i + tr.Count];
						RsRobTarget calTarget		= null;
						RsDataDeclaration temp		= null;
						Task.DataDeclarations.TryGetDataDeclaration(sc, out temp);
						if(temp != null)
						{
							calTarget				= temp as RsRobTarget;
						}
						if(calTarget == null)
						{
							calTarget				= new RsRobTarget();
							calTarget.Name			= sc;
							calTarget.ModuleName	= AppSettings.Global.VcSettings.DefaultCalibDataModuleName;
							Task.DataDeclarations.Add(calTarget);
						}
						calTarget.Synchronize	= true;
						List<SyncLogMessage> SLM = new List<SyncLogMessage>();
						Task.SyncData(calTarget.ModuleName + "/" + calTarget.Name, SyncDirection.StationToController, SLM);
					}
					catch(Exception e)
					{
						MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Calibration:", "Create robtarget for calibration failed. " + e.ToString());
					}
				}

				cal.Synchronize		= true;
				try
				{
					//Remove Instructions in that procedure and fill with new
					if(cal.Instructions.Count > 0)
					{
						int n = cal.Instructions.Count;
						for(int i = n-1; i >= 0; i--)
						{
							RsInstruction inst = cal.Instructions[i];
							cal.Instructions.Remove(inst);
						}
					}

					foreach(string wobj in calibData.WObjNames)
					{
						// Instructions that cannot be built are skipped, so a work object then has
						// no call in the procedure.
						RsActionInstruction actin = CreateCalibrationActionInstruction(wobj, robtargets);
						if(actin != null)
						{
							cal.Instructions.Add(actin);
						}
					}
					ArrayList problems = new ArrayList();
					success = Task.SyncPathProcedure(cal.ModuleName + "/" + cal.Name, SyncDirection.StationToController, problems);

					MainClass.OutputLog(LogMessageSeverity.Information, Task.Name + ": " + cal.ModuleName + ": " + cal.Name, "synchronize to VC.");
				}
				catch(Exception e)
				{
					success = false;
					MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": " + cal.ModuleName + " synchronize to VC: " + cal.Name + " failed.", e.ToString());
				}
			}

			return success;
		}

		/// <summary>
		/// Each tree node's text is looked up as a procedure name. With a production manager, it
		/// moves the setup and service menu data to the procedure's module or the process-data
		/// module, as their flags say, and syncs them. It then syncs the recovery procedures and
		/// path procedures the procedure calls, and the procedure itself. The result reflects only
		/// the last procedure synced; earlier failures are only logged.
		/// </summary>
		public bool SyncSetupOrServiceProcedureToVC(ArrayList OpenedPathList)
		{
			bool success												= true;
			for(int i = 0; i < OpenedPathList.Count; ++i)
			{
				TreeNode tn												= (TreeNode)OpenedPathList[i];
				RsPathProcedure path									= FindPathProcedure(tn.Text
						);
				if(path != null)
				{
					LgPath lgPath										= new LgPath(path);
					string setupDataName								= lgPath.SetupDataName;
					if(setupDataName != string.Empty && HasProductionManager)
					{
						RsGenericDataDeclaration setupData				= FindGenericDataByTypeAndName("MenuData", setupDataName);
						if(setupData != null)
						{
							LgGenericDataDeclaration lgSetup			= new LgGenericDataDeclaration(setupData);
							if(lgSetup.SyncToProgramModule)
							{
								lgSetup.GenericDataDeclaration.ModuleName	= lgPath.Path.ModuleName;
							}
							else if(lgSetup.SyncToProcDataModule)
							{
								lgSetup.GenericDataDeclaration.ModuleName	= VcProcDataModuleName;
							}
							lgSetup.SyncDataToVc();
						}
					}
					string serviceDataName								= lgPath.ServiceDataName;
					if(serviceDataName != string.Empty && HasProductionManager)
					{
						RsGenericDataDeclaration serviceData			= FindGenericDataByTypeAndName("MenuData", serviceDataName);
						if(serviceData != null)
						{
							LgGenericDataDeclaration lgService			= new LgGenericDataDeclaration(serviceData);
							if(lgService.SyncToProgramModule)
							{
								lgService.GenericDataDeclaration.ModuleName	= lgPath.Path.ModuleName;
							}
							else if(lgService.SyncToProcDataModule)
							{
								lgService.GenericDataDeclaration.ModuleName	= VcProcDataModuleName;
							}
							lgService.SyncDataToVc();
						}
					}
					List<RsPathProcedure> recoveryPaths					= lgPath.GetAllRecoveryProcCalls();
					if(recoveryPaths != null)
					{
						for(int k = 0; k < recoveryPaths.Count; ++k)
						{
							RsPathProcedure rePath						= recoveryPaths[k];
							LgPath calledPath									= new LgPath(rePath);
							SyncRsPathProcedure(calledPath);
						}
					}
					List<RsPathProcedure> pathProcs						= lgPath.GetAllPathProcCalls();
					if(pathProcs != null)
					{
						for(int k = 0; k < pathProcs.Count; ++k)
						{
							RsPathProcedure rePath						= pathProcs[k];
							LgPath calledPath									= new LgPath(rePath);
							SyncRsPathProcedure(calledPath);
						}
					}
					success												= SyncRsPathProcedure(lgPath);
				}
			}
			return success;
		}

		/// <summary>
		/// Same steps as the list overload for a single node. It returns false only when the final
		/// sync of the procedure itself fails, and true when no procedure has that name.
		/// </summary>
		public bool SyncSetupOrServiceProcedureToVC(TreeNode PathNode)
		{
			bool success												= true;
			RsPathProcedure path										= FindPathProcedure(PathNode.Text);
			if(path != null)
			{
				LgPath lgPath											= new LgPath(path);
				string setupDataName									= lgPath.SetupDataName;
				if(setupDataName != string.Empty && HasProductionManager)
				{
					RsGenericDataDeclaration setupData					= FindGenericDataByTypeAndName("MenuData", setupDataName);
					if(setupData != null)
					{
						LgGenericDataDeclaration lgSetup				= new LgGenericDataDeclaration(setupData);
						if(lgSetup.SyncToProgramModule)
						{
							lgSetup.GenericDataDeclaration.ModuleName	= lgPath.Path.ModuleName;
						}
						else if(lgSetup.SyncToProcDataModule)
						{
							lgSetup.GenericDataDeclaration.ModuleName	= VcProcDataModuleName;
						}
						lgSetup.SyncDataToVc();
					}
				}
				string serviceDataName									= lgPath.ServiceDataName;
				if(serviceDataName != string.Empty && HasProductionManager)
				{
					RsGenericDataDeclaration serviceData				= FindGenericDataByTypeAndName("MenuData", serviceDataName);
					if(serviceData != null)
					{
						LgGenericDataDeclaration lgService				= new LgGenericDataDeclaration(serviceData);
						if(lgService.SyncToProgramModule)
						{
							lgService.GenericDataDeclaration.ModuleName	= lgPath.Path.ModuleName;
						}
						else if(lgService.SyncToProcDataModule)
						{
							lgService.GenericDataDeclaration.ModuleName	= VcProcDataModuleName;
						}
						lgService.SyncDataToVc();
					}
				}
				List<RsPathProcedure> recoveryPaths						= lgPath.GetAllRecoveryProcCalls();
				if(recoveryPaths != null)
				{
					for(int k = 0; k < recoveryPaths.Count; ++k)
					{
						RsPathProcedure rePath							= recoveryPaths[k];
						LgPath calledPath										= new LgPath(rePath);
						SyncRsPathProcedure(calledPath);
					}
				}
				List<RsPathProcedure> pathProcs							= lgPath.GetAllPathProcCalls();
				if(pathProcs != null)
				{
					for(int k = 0; k < pathProcs.Count; ++k)
					{
						RsPathProcedure rePath							= pathProcs[k];
						LgPath calledPath										= new LgPath(rePath);
						SyncRsPathProcedure(calledPath);
					}
				}
				success													= SyncRsPathProcedure(lgPath);
			}
			return success;
		}

		/// <summary>
		/// Moves the solution into ModuleName when one is given. For each path the solution calls,
		/// it syncs that path's recovery procedures before the path itself, and it syncs the
		/// solution last. Only the solution's own sync result is returned; false when it does not
		/// exist.
		/// </summary>
		public bool SyncSinglePathProcedureToVC(string PathName, string ModuleName)
		{
			RsPathProcedure solution									= FindPathProcedure(PathName);
			if(solution != null)
			{
				LgPath lgSolution										= new LgPath(solution);
				if(ModuleName != string.Empty) lgSolution.Path.ModuleName= ModuleName; 
				List<RsPathProcedure> pathProcs							= lgSolution.GetAllPathProcCalls();
				if(pathProcs != null)
				{
					for(int i = 0; i < pathProcs.Count; ++i)
					{
						RsPathProcedure path							= pathProcs[i];
						LgPath lgPath									= new LgPath(path);
						List<RsPathProcedure> recoveryPaths				= lgPath.GetAllRecoveryProcCalls();
						if(recoveryPaths != null)
						{
							for(int k = 0; k < recoveryPaths.Count; ++k)
							{
								RsPathProcedure rePath					= recoveryPaths[k];
								LgPath calledPath								= new LgPath(rePath);
								SyncRsPathProcedure(calledPath);
							}
						}
						SyncRsPathProcedure(lgPath);
					}
				}
				return SyncRsPathProcedure(lgSolution);
			}
			return false;
		}

		/// <summary>
		/// Refreshes the path's sync references and marks it for synchronization before pushing
		/// 'module/name' from station to controller. Exceptions are logged and give false.
		/// </summary>
		private bool SyncRsPathProcedure(LgPath LgPath)
		{
			bool success										= false;
			LgPath.UpdateSyncReferences();
			LgPath.Path.Synchronize								= true;
			RsIrc5Controller contr								= (RsIrc5Controller)Task.Parent;
			try
			{
				ArrayList problems								= new ArrayList();
				success											= Task.SyncPathProcedure(LgPath.Path.ModuleName + "/" + LgPath.Path.Name, SyncDirection.StationToController, problems);
				MainClass.OutputLog(LogMessageSeverity.Information, Task.Name + ": " + LgPath.Path.ModuleName + ": " + LgPath.Path.Name, "synchronize to VC.");
			}
			catch(Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": " + LgPath.Path.ModuleName + ": " + LgPath.Path.Name + " synchronize to VC failed.", e.ToString());
			}
			return success;
		}


		//Creates the procedure call description if missing, then a call instruction to it.
		public RsActionInstruction CreateProcedureCallInstruction(string ProcedureCallName)
		{
			// If no description with a 'default' template exists under this name, it creates one
			// in the shape pvIsProcedureCallInstruction expects. That shape has information text
			// 'PROC', a single argument-less 'default' template, and the Private and
			// ExcludeFromRapidNameValidation attributes set to 1. Either way a new call
			// instruction is returned; on error it logs and returns null.
			try
			{
				RsActionInstruction ActIns = CreateActionInstruction(ProcedureCallName, "default");
				if(ActIns == null)
				{
					RsActionInstructionDescription ActDescription = new RsActionInstructionDescription(ProcedureCallName);
					ActDescription.InformationText				= "PROC";
					RsInstructionTemplate Temp					= new RsInstructionTemplate();
					Temp.Name									= "default";
					ActDescription.InstructionTemplates.Add(Temp);
					ObjAttributes.WriteInt(ActDescription, cKeyPrivate, 1);
	                ObjAttributes.WriteInt(ActDescription, cKeyExcludeFromRapidNameValidation, 1);
					Task.InstructionDescriptions.Add(ActDescription);
				}
				RsActionInstruction myReturn				= new RsActionInstruction(Task, ProcedureCallName, "default");
				return myReturn;
			}
			catch(Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ":", "Create procedure call: " + ProcedureCallName + " failed. " + e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Walks backwards so removals do not shift indexes still to be visited. It removes every
		/// action description whose name matches, ignoring case; move descriptions with that name
		/// stay.
		/// </summary>
		public void RemoveActionInstructionDescription(string callName)
		{
			try
			{
				int n =	Task.InstructionDescriptions.Count;
				for(int i = n-1; i >=0; i--)
				{
					RsInstructionDescription desc = Task.InstructionDescriptions[i];
					if(desc is RsActionInstructionDescription)
					{
						RsActionInstructionDescription actDesc = desc as RsActionInstructionDescription;
						if(actDesc.Name.ToLower() == callName.ToLower())
						{
							Task.InstructionDescriptions.Remove(actDesc);
						}
					}
				}
			}
			catch(Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ":", "Remove procedure call: " + callName + " Failed: " + e.ToString());
			}
		}

		/// <summary>
		/// Imports CalibWOBJ from the Machining action-instruction folder when it is not yet known,
		/// returning null if the file is missing or the import fails. Argument 0 receives the work
		/// object and arguments 1 onward the robtarget list in order. With the default 5 targets
		/// plus 5 twins, that means arguments 1 to 10. Too few arguments throw, which is logged and
		/// yields null.
		/// </summary>
		public RsActionInstruction CreateCalibrationActionInstruction(string wobj, PpCalibTargetNames robtargets)
		{
			try
			{
				if(GetActionInstructionDescription("CalibWOBJ") == null)
				{
					string FileActIns						= AppSettings.cDefaultActionInstructionDirectory + "\\Machining\\CalibWOBJ.xml";
					if(!System.IO.File.Exists(FileActIns))
					{
						return null;
					}
					if(FileActIns != string.Empty)
					{
						ControllerInstructions conInst = new ControllerInstructions(Task);
						if(!conInst.ImportActionInstruction(FileActIns))
						{
							return null;
						}
					}
				}
				// The template requested here is named 'Default' with a capital D, unlike the
				// 'default' used for procedure calls.
				RsActionInstruction forCalibWobj		= new RsActionInstruction(Task, "CalibWOBJ", "Default");
				forCalibWobj.InstructionArguments[0].Value = wobj;
				int i;
				for(i = 0; i < robtargets.Count; i++)
				{
					forCalibWobj.InstructionArguments[i+1].Value = robtargets[i];
				}
				return forCalibWobj;
			}
			catch(Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ":", "Create procedure call: Calibration failed. " + e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Create default partdata name from partname.
		/// </summary>
		/// <param name="PartName"></param>
		/// <returns></returns>
		public string DefaultPartDataName(string PartName)
		{
			// 'pd_' plus the part name trimmed to 29 characters keeps the result within 32; for
			// example, 'Part1' gives 'pd_Part1'. The result is not checked for uniqueness.
			return "pd_" + PpHelper.TrimStringLengthKeepEnd(PartName, MaxRapidNameLength-3, false);
		}

		/// <summary>
		/// Create default menudata name from pathname.
		/// </summary>
		/// <param name="PathName"></param>
		/// <returns></returns>
		public string DefaultMenuDataName(string PathName, int MenuDataType)
		{
			// Builds 'md', the menu-data type number and the path name trimmed to
			// MaxRapidNameLength-3. Example: type 1 and 'Path10' give 'md1Path10'. The result is
			// not checked for uniqueness.
			return "md" + MenuDataType.ToString() + PpHelper.TrimStringLengthKeepEnd(PathName, MaxRapidNameLength-3, false);
		}

		/// <summary>
		/// Searches every move instruction of every procedure for the name as a joint, circle, via
		/// or to point, comparing exactly and case-sensitively.
		/// </summary>
		public bool IsTargetInUse(string targetName)
		{
			foreach(RsPathProcedure path in Task.PathProcedures)
			{
				foreach(RsInstruction instruc in path.Instructions)
				{
					if(instruc is RsMoveInstruction)
					{
						LgMoveInstruction lgInstruc = new LgMoveInstruction((RsMoveInstruction)instruc);
						if(lgInstruc.HasJointPos && lgInstruc.JointPosName == targetName)
						{
							return true;
						}
						if(lgInstruc.HasCircPoint && lgInstruc.CircPointName == targetName)
						{
							return true;
						}
						if(lgInstruc.HasViaPoint && lgInstruc.ViaPointName == targetName)
						{
							return true;
						}
						if(lgInstruc.HasToPoint && lgInstruc.ToPointName == targetName)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// True when any procedure contains a path-procedure call whose instruction name equals
		/// pathName exactly.
		/// </summary>
		public bool IsPathInUse(string pathName)
		{
			foreach(RsPathProcedure path in Task.PathProcedures)
			{
				foreach(RsInstruction instruc in path.Instructions)
				{
					if(instruc is RsActionInstruction)
					{
						LgActionInstruction lgInstruc = new LgActionInstruction((RsActionInstruction)instruc);
						if(lgInstruc.IsPathProcedureCall && lgInstruc.ActionInstruction.Name == pathName)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Rebuilds the whole structure from the task's tree and stores it as XML. Surface nodes
		/// contain solution nodes whose children are path names, and the schedule node's children
		/// are scheduled procedure names. Each calibration node's first CalibTargetsNum children
		/// are target names and the rest are work-object names; with the default 5 and 7 children,
		/// that gives 5 targets and 2 work objects. The stored structure is replaced entirely, so
		/// anything not in the tree is dropped.
		/// </summary>
		public void SaveMachiningDataStructure(TreeNode TaskNode)
		{
			NodeBase ntask = TaskNode.Tag as NodeBase;
			if(!(ntask is NodeTask))
				return;
			try
			{
				TreeNode solutionNode		= null;
				TreeNode scheduleNode		= null;
				TreeNode calibrationNode	= null;
				//get solutionNode, scheduleNode and calibrationNode from the current task.
				foreach(TreeNode tn in TaskNode.Nodes)
				{
					NodeBase nb		= tn.Tag as NodeBase;
					// If any of the three list nodes is missing, it stays null and the build below
					// throws. The exception is logged as a warning and nothing is saved.
					if(nb is NodeMachiningSurfaceList)
						solutionNode	= tn;
					else if(nb is NodeSchedule)
						scheduleNode	= tn;
					else if(nb is NodeCalibrationList)
						calibrationNode	= tn;
				}
				
				PpMachiningSurfaces PMSs			= new PpMachiningSurfaces();
				{
					//create PMSs from solutionNode
					for(int idx1=0; idx1<solutionNode.Nodes.Count; idx1++)
					{
						TreeNode surfaceNode		= solutionNode.Nodes[idx1];
						PpSolutions cycles			= new PpSolutions();
						for(int idx2=0; idx2 <surfaceNode.Nodes.Count; idx2++)
						{
							TreeNode cycleNode		= surfaceNode.Nodes[idx2];
							PpSolutionPathNames paths	= new PpSolutionPathNames();
							for( int idx3=0; idx3<cycleNode.Nodes.Count; idx3++)
							{
								paths.Add(cycleNode.Nodes[idx3].Text);
							}
							PpSolution cycle				= new PpSolution(paths);
							NodeMachiningSurfaceSolution nodeSolution	= cycleNode.Tag as NodeMachiningSurfaceSolution;
							// The solution name is taken from its procedure, not from the node
							// text.
							cycle.Name						= nodeSolution.LgSurfaceSolutionProc.Path.Name;
							cycles.Add(cycle);
						}
						PpMachiningSurface PMS			= new PpMachiningSurface(cycles);
						NodeMachiningSurface nms			= surfaceNode.Tag as NodeMachiningSurface;
						PMS.MachiningSurfaceName			= nms.SurfaceName;
						PMS.SaveFaceList(nms.FaceList);
						PMSs.Add(PMS);
					}
				}
				{
					//create PMS from scheduleNode
					PpSolutionPathNames pathNames		= new PpSolutionPathNames();
					foreach(TreeNode tn in scheduleNode.Nodes)
					{
						pathNames.Add(tn.Text);
					}
					
					PpSolution PMSchedule			= new PpSolution(pathNames);
					
					{
						//create CalibData Collection from calibrationNode
						PpCalibDatas PMCalibData			= new PpCalibDatas();
						for(int idx1=0; idx1<calibrationNode.Nodes.Count; idx1++)
						{
							TreeNode calibNode			= calibrationNode.Nodes[idx1];
							PpCalibTargetNames targetNames = new PpCalibTargetNames();
							// Expects each calibration node to have at least CalibTargetsNum
							// children; fewer throws and aborts the whole save.
							for(int idx2=0; idx2 <CalibTargetsNum; idx2++)
							{
								targetNames.Add(calibNode.Nodes[idx2].Text);
							}
							PpCalibWorkObjectNames workObjNames	= new PpCalibWorkObjectNames();
							for(int idx3=CalibTargetsNum; idx3 <calibNode.Nodes.Count; idx3++)
							{
								workObjNames.Add(calibNode.Nodes[idx3].Text);
							}
							PpCalibData calibData			= new PpCalibData(targetNames, workObjNames);
							calibData.CalibDataName			= calibNode.Text;
							PMCalibData.Add(calibData);
						}
						PpMachiningDataStructure MachiningDS	= new PpMachiningDataStructure(PMSs, PMSchedule, PMCalibData);
						MachiningDS.TaskName					= Task.Name;

						XmlSerializer serializer					    = new XmlSerializer(typeof(PpMachiningDataStructure));
						StringBuilder result							= new StringBuilder();
					
						serializer.Serialize(new StringWriter(result), MachiningDS);
						ObjAttributes.WriteString( Task, cKeyMachiningDataStructureData, result.ToString());
					}
				}
			}
			catch(Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Warning, Task.Name + ": Save machining data structure failed." , e.Message);
			}
		}
		/// <summary>
		/// Stores the caller-built parts unchanged, in the same XML format and attribute as the
		/// tree-based save.
		/// </summary>
		public void SaveMachiningDataStructure(PpMachiningSurfaces MachiningSurfaces,
			PpSolution MachiningSchedules,
			PpCalibDatas MachiningCalibDatas)
		{
			try
			{
				PpMachiningDataStructure MachiningDS				= new PpMachiningDataStructure(MachiningSurfaces, MachiningSchedules, MachiningCalibDatas);
				MachiningDS.TaskName								= Task.Name;

				XmlSerializer serializer							= new XmlSerializer(typeof(PpMachiningDataStructure));
				StringBuilder result								= new StringBuilder();
					
				serializer.Serialize(new StringWriter(result), MachiningDS);
				ObjAttributes.WriteString( Task, cKeyMachiningDataStructureData, result.ToString());
			}
			catch(Exception e)
			{
				MainClass.OutputLog(LogMessageSeverity.Warning, Task.Name + ": Save machining data structure failed." , e.Message);
			}
		}

		/// <summary>
		/// Deserialized from the attribute on every read, so callers get an independent copy;
		/// changes reach the task only through SaveMachiningDataStructure. Null when nothing is
		/// stored or the XML cannot be parsed; the parse failure is also logged.
		/// </summary>
		public PpMachiningDataStructure MachiningDataStructure {
			get
			{
				try
				{
					string xmlCode									= ObjAttributes.ReadString( Task, cKeyMachiningDataStructureData, string.Empty);
					if(xmlCode != string.Empty)
					{
						XmlSerializer serializer					= new XmlSerializer(typeof(PpMachiningDataStructure));
						PpMachiningDataStructure MachiningDS		= (PpMachiningDataStructure)serializer.Deserialize(new StringReader(xmlCode));
						return MachiningDS;
					}
					return null;
				}
				catch(Exception e)
				{
					MainClass.OutputLog(LogMessageSeverity.Warning, Task.Name + ": Get machining data structure failed.", e.Message);
					return null;
				}
			}
		}

		//Functions
		public bool ExportRWMInterface(string pathName, string fileName,
			MachiningProcessType FCProcessType,
			FCParameter fcParameter, FCSpdChgParameter fcSpdChgParameter)
		{
			// Builds a project from the stored structure with one path per procedure named in any
			// solution. Each path gets fixed learning, default-target and deburring settings plus
			// grinding settings from fcParameter. The project is written as '<fileName>.mfc'
			// through MFCFileGenerator, and the program files through CreateRWMPGF. Any exception
			// yields false without a message. Unsupported move kinds show a warning and also
			// return false, after the directory may already have been created.
			try
			{
				if(!Directory.Exists(pathName))
				{
					Directory.CreateDirectory(pathName);
				}
				MachiningCellV2 MFCtst					= new MachiningCellV2();

				//PPMachining DataStructure
				PpMachiningDataStructure MDataStruct		= this.MachiningDataStructure;

				//Generate some static parameters
				//Grindparameter
				GrindingParameter gPara						= new GrindingParameter();
				gPara.ForceX								= fcParameter.Fx;
				gPara.ForceY								= fcParameter.Fy;
				gPara.ForceZ								= fcParameter.Fz;
				gPara.Threshold								= fcParameter.ForceThreshold;
				gPara.ApproachChangeRate					= fcParameter.ForceChange;
				gPara.DampingPara							= fcParameter.DampingTune;
				gPara.TimeoutValue							= fcParameter.TimeOut;
				gPara.RetreatChangeRate						= fcParameter.ForceChange;
				// Zero-contact force as a truncated percentage of the nominal force. Example:
				// ZeroContactValue 5 and Force 50 give 10.
				gPara.ZeroContactForce						= (int)(fcParameter.ZeroContactValue/(double)fcParameter.Force*100.0);
				gPara.UseFFW								= fcParameter.UseSpdFFW;
				gPara.ForceFrame							= (int)(fcParameter.ForceFrameRef);

				DeburringParameter dbPara					= new DeburringParameter();
				dbPara.RefForce								= fcSpdChgParameter.Reference;
				dbPara.RecoveryName							= fcSpdChgParameter.RecoverFunName;
				dbPara.MultiRecover							= fcSpdChgParameter.MultipleRecover;
				dbPara.NonStop								= fcSpdChgParameter.NonStopAllTime;
				//Don't do anything and no recovery at all if NonStopAllTime is chosen
				if(fcSpdChgParameter.NonStopAllTime)
				{
					dbPara.RecoveryName						= "";
				}
				// Fixed values, not taken from either parameter object.
				dbPara.SpeedRatioMin						= 0.2;
				dbPara.SpeedLevels							= 3.0;
				dbPara.CutOffFreq							= 125;

				DefaultTargetParameter defTargetPara		= new DefaultTargetParameter();
				defTargetPara.SpeedName						= "v50";
				defTargetPara.ZoneName						= "z1";
				defTargetPara.ForceMagn						= 10;

				LearningParameter lPara						= new LearningParameter();
				lPara.LearningForceDirection				= 2;
				lPara.PathAccuracy							= 0.2;
				lPara.MinDistance							= 1;
				lPara.MaxDistance							= 100;

				SpeedData rsSpeedData						= new SpeedData();
				rsSpeedData.vTcp							= 10;
				rsSpeedData.vOri							= 500;
				rsSpeedData.vLeax							= 5000;
				rsSpeedData.vReax							= 1000;
				lPara.Speed									= rsSpeedData;
				lPara.LearningForceMagn						= 10;

				MFCtst.LearningPara							= lPara;
				MFCtst.DefaultTargetPara					= defTargetPara;
				MFCtst.ProcessType							= FCProcessType;
				DateTime datetime							= DateTime.Now;
				// The timestamp text uses the current culture's format.
				MFCtst.Datetime								= datetime.ToString();
				//This is the file name of the RAPID program we generate. Esecutable file.
				MFCtst.RapidProgramFileName					= fileName + ".pgf";
				foreach(PpMachiningSurface PMS in MDataStruct.MachiningSurfaces)
				{
					foreach(PpSolution cycle in PMS.Cycles)
					{
						foreach(string Proc in cycle.ProcNames)
						{
							//Get instructions of this procedure
							MachiningPath mpath				= new MachiningPath();
							mpath.Name						= Proc;
							mpath.GrindingPara				= gPara;
							mpath.DeburringPara				= dbPara;
							mpath.Learned					= false;
							RsMoveInstruction movetmp		= null;
							RsPathProcedure prText			= this.FindPathProcedure(Proc);
							// i records whether a process target has been seen in this path; it
							// restarts at 0 for every path.
							int i							= 0;
							// Instructions other than moves are ignored. The work object and tool
							// for the whole path come from its first move.
							foreach(RsInstruction inst in prText.Instructions)
							{
								if(inst is RsMoveInstruction)
								{
									RsMoveInstruction mmove	= (RsMoveInstruction)inst;
									if(movetmp == null)
									{
										movetmp					= mmove;
										//WOBJ and TOOL are taken from the first move instruction
										mpath.WobjName			= movetmp.GetWObjArgument().Value.ToString();
										mpath.ToolName			= movetmp.GetToolArgument().Value.ToString();
									}
									LgMoveInstruction moveInst	= new LgMoveInstruction(mmove);

									if(moveInst.CircPoint != null)
									{
										MessageBox.Show("It does not support exporting CirPoint to RWM. Please convert it to ToPoint type.",
											ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning );
										return false;
									}
									if(moveInst.JointTarget != null)
									{
										MessageBox.Show("It does not support exporting JointTarget to RWM. Please convert it to ToPoint type.",
											ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning );
										return false;
									}
									if(moveInst.ViaJointTarget != null)
									{
										MessageBox.Show("It does not support exporting ViaJointTarget to RWM. Please convert it to ToPoint type.",
											ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning );
										return false;
									}

									// The to-point argument's value is looked up as a target name.
									RsTarget robotarget				= this.FindTarget(mmove.GetToPointArgument().Value.ToString());
									//Any process start with Search
									//should specify a first search point whose type is approach, the last process point should have type withdraw
									MachiningTargetType targetTyp	= MachiningTargetType.Approach;
									LgTarget lgTarg					= new LgTarget(robotarget);
									// Instruction types 1, 8 and 16 become Approach before any
									// other type has appeared and Withdraw after; every other type
									// becomes Process. Example: types 1, 2, 2, 1 give Approach,
									// Process, Process, Withdraw.
									if(lgTarg.InstructionType == (int)LgTarget.e_InstructionType.Air || lgTarg.InstructionType == (int)LgTarget.e_InstructionType.Approach || lgTarg.InstructionType == (int)LgTarget.e_InstructionType.Depart)
									{
										if(i==0)
											targetTyp				= MachiningTargetType.Approach;
										else
											targetTyp				= MachiningTargetType.Withdraw;
									}
									else
									{
										targetTyp					= MachiningTargetType.Process;
										i							= 1;
									}
									// Moves without a zone argument are exported with 'fine'.
									string zoneStr					= "fine";
									if(mmove.InstructionArguments.Contains("zone"))
									{
										zoneStr						= mmove.InstructionArguments["zone"].Value.ToString();
									}
									// 5.0 is passed for every target, and every target is also
									// marked taught and linear regardless of the RAPID move type.
									MachiningTarget targ			= new MachiningTarget(robotarget, targetTyp, robotarget.Name, 
										mmove.InstructionArguments["speed"].Value.ToString(), 
										zoneStr, 
										5.0);
									targ.Status						= StatusType.Taught;
									targ.Move						= Movement.Linear;
									mpath.Targets.Add(targ);
								}
							}
							MFCtst.Paths.Add(mpath);
						}
					}
				}
				//We also create a FCConfig file for easy enabling the application in the machining.ext program
				MFCFileGenerator MFCfilegen				= new MFCFileGenerator();
				// The project file is written before the program files, so it exists even if
				// CreateRWMPGF then fails.
				MFCfilegen.WriteProjectFileV2(pathName + "//" + fileName + ".mfc", MFCtst);
				//Create pgf files
				CreateRWMPGF(pathName, fileName);
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Writes MFCUserData.sys as a system module. It declares every tool except tool0 as PERS
		/// tooldata with a matching '&lt;tool&gt;_LD' load data, every work object except wobj0 as
		/// PERS wobjdata, and empty SpindleOn and SpindleOff procedures. Exceptions are logged
		/// rather than thrown.
		/// </summary>
		private void CreateRWMToolWobjModule(string Path)
		{
			string moduleName		= Path + "\\MFCUserData.sys";
			TextWriter moduleFile	= null;
			try
			{
				moduleFile				= new StreamWriter( moduleName );
				
				moduleFile.WriteLine("%%%");
				moduleFile.WriteLine("  VERSION: 1");
				moduleFile.WriteLine("  LANGUAGE: ENGLISH");
				moduleFile.WriteLine("%%%");

				moduleFile.WriteLine("MODULE MFCUserData(SYSMODULE)");
                
				RsDataDeclaration[] tools	= Task.FindDataDeclarationsByType(typeof(RsToolData));
				RsDataDeclaration[] wobjs	= Task.FindDataDeclarationsByType(typeof(RsWorkObject));
				foreach(RsDataDeclaration dd in tools)
				{
					RsToolData tool			= (RsToolData)dd;
					// tool0 is skipped by a case-insensitive name test, and wobj0 the same way
					// below.
					if(tool.Name.ToLower() != "tool0")
					{
						moduleFile.WriteLine("  PERS tooldata " + tool.Name + " := " + ToolData2String(tool) + ";");
					}
				}
				moduleFile.WriteLine("  ");
				foreach(RsDataDeclaration dd in tools)
				{
					RsToolData tool			= (RsToolData)dd;
					if(tool.Name.ToLower() != "tool0")
					{
						moduleFile.WriteLine("  PERS LoadData " + tool.Name + "_LD := " + ToolLoadData2String(tool) + ";");
					}
				}
				moduleFile.WriteLine("  ");
				foreach(RsDataDeclaration dd in wobjs)
				{
					RsWorkObject wobj		= (RsWorkObject)dd;
					if(wobj.Name.ToLower() != "wobj0")
					{
						moduleFile.WriteLine("  PERS wobjdata " + wobj.Name + " := " + Wobj2String(wobj) + ";");
					}
				}
				moduleFile.WriteLine("  ");
				moduleFile.WriteLine("  !____________________________________________________________________________________________________________");
				moduleFile.WriteLine("  ");
				moduleFile.WriteLine("  !The two routines below are leave for customer to implement. They will be call in the exported modules");
				moduleFile.WriteLine("  !____________________________________________________________________________________________________________");
				moduleFile.WriteLine("  PROC SpindleOn()");
				moduleFile.WriteLine("  ");
				moduleFile.WriteLine("  ENDPROC");
				moduleFile.WriteLine("  ");
				moduleFile.WriteLine("  PROC SpindleOff()");
				moduleFile.WriteLine("  ");
				moduleFile.WriteLine("  ENDPROC");
				moduleFile.WriteLine("  ");
				moduleFile.WriteLine("ENDMODULE");
				moduleFile.Close();    			
			}
			catch(Exception e)
			{
				if(moduleFile != null)
				{
					moduleFile.Close();
				}
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Create tool Wobj module for RWM failed.", e.Message);
			}
		}

		/// <summary>
		/// Builds a RAPID load-data literal: mass, centre of gravity, axes of moment, then the
		/// three inertia components, each multiplied by 1000. All numbers use the invariant
		/// culture, so the decimal separator is always a point whatever the PC's locale.
		/// </summary>
		private string ToolLoadData2String(RsToolData tool)
		{
			string retVal							= "";
			retVal									= "[" + tool.LoadData.Mass.ToString(CultureInfo.InvariantCulture) + "," + //Mass
				Vector2String(tool.LoadData.Cog) + "," + //Cog
				Vector2String(tool.LoadData.Aom) + "," + //Aom
				(tool.LoadData.Inertia.x*1000.0).ToString(CultureInfo.InvariantCulture) + "," + //Inertia x
				(tool.LoadData.Inertia.y*1000.0).ToString(CultureInfo.InvariantCulture) + "," + //Inertia y
				(tool.LoadData.Inertia.z*1000.0).ToString(CultureInfo.InvariantCulture) + "]"; //Inertia z
			return retVal;
		}
		/// <summary>
		/// Builds a RAPID tooldata literal: the robhold flag, the frame translation times 1000 with
		/// its quaternion, then the same load fields as ToolLoadData2String. The flag comes from
		/// bool.ToString, i.e. 'True' or 'False'.
		/// </summary>
		private string ToolData2String(RsToolData tool)
		{
			string retVal							= "";
			retVal		= "[" + tool.RobotHold.ToString() + ",[" + //RobotHold
				Vector2String(tool.Frame.Matrix.Translation.Multiply(1000.0)) + "," + Vector2String(tool.Frame.Matrix.Quaternion) + "],[" +
				tool.LoadData.Mass.ToString(CultureInfo.InvariantCulture) + "," + //Mass
				Vector2String(tool.LoadData.Cog) + "," + //Cog
				Vector2String(tool.LoadData.Aom) + "," + //Aom
				(tool.LoadData.Inertia.x*1000.0).ToString(CultureInfo.InvariantCulture) + "," + //Inertia x
				(tool.LoadData.Inertia.y*1000.0).ToString(CultureInfo.InvariantCulture) + "," + //Inertia y
				(tool.LoadData.Inertia.z*1000.0).ToString(CultureInfo.InvariantCulture) + "]]"; //Inertia z
			return retVal;
		}
		/// <summary>
		/// Writes robhold, the user-frame-programmed flag and the quoted unit name. Then come the
		/// user frame and the object frame, each as translation times 1000 plus quaternion.
		/// </summary>
		private string Wobj2String(RsWorkObject wobj)
		{
			string retVal							= "";
			retVal		= "[" + wobj.RobotHold.ToString() + "," + //RobotHold
				wobj.UserFrameProgrammed.ToString() + ",\"" + 
				wobj.UserFrameMechanicalUnit + "\",[" +
				Vector2String(wobj.UserFrame.Matrix.Translation.Multiply(1000.0)) + "," + 
				Vector2String(wobj.UserFrame.Matrix.Quaternion) + "],[" +
				Vector2String(wobj.ObjectFrame.Matrix.Translation.Multiply(1000.0)) + "," + 
				Vector2String(wobj.ObjectFrame.Matrix.Quaternion) + "]]";
			return retVal;
		}
		/// <summary>
		/// Bracketed x, y, z in invariant culture.
		/// </summary>
		private string Vector2String(DRAVEVIO.Robotics.Math.Vector3 vec)
		{
			return "[" + vec.x.ToString(CultureInfo.InvariantCulture) + "," + vec.y.ToString(CultureInfo.InvariantCulture)+ "," + vec.z.ToString(CultureInfo.InvariantCulture)+ "]";
		}
		/// <summary>
		/// Writes w first, then x, y, z.
		/// </summary>
		private string Vector2String(DRAVEVIO.Robotics.Math.Vector4 vec)
		{
			return "[" + vec.w.ToString(CultureInfo.InvariantCulture) + "," + vec.x.ToString(CultureInfo.InvariantCulture)+ "," + vec.y.ToString(CultureInfo.InvariantCulture)+ "," + vec.z.ToString(CultureInfo.InvariantCulture)+  "]";
		}
		/// <summary>
		/// Writes q1 to q4 in that order, the same bracketed form used for frames above.
		/// </summary>
		private string Vector2String(DRAVEVIO.Robotics.Math.Quaternion vec)
		{
			return "[" + vec.q1.ToString(CultureInfo.InvariantCulture) + "," + vec.q2.ToString(CultureInfo.InvariantCulture)+ "," + vec.q3.ToString(CultureInfo.InvariantCulture)+ "," + vec.q4.ToString(CultureInfo.InvariantCulture)+  "]";
		}

		/// <summary>
		/// Writes '&lt;ProgramName&gt;.pgf' as a small XML program list with one module entry.
		/// MFCUserData.sys is generated beside it before being listed. Returns true once the file
		/// is closed. Errors inside CreateRWMToolWobjModule are logged there and do not change this
		/// result. The writer is opened before the try, so an unwritable path throws to the caller.
		/// </summary>
		public bool CreateRWMPGF(string path, string ProgramName)
		{
			char c										= '"';
			bool myReturn								= false;
			string PGFFileName							= path + "\\" + ProgramName + ".pgf";

			TextWriter pgffile							= new StreamWriter( PGFFileName );
			try
			{
				pgffile.WriteLine("<?xml version=" + c + "1.0" + c + " encoding=" + c + "ISO-8859-1" + c + "?>");
				pgffile.WriteLine("<Program>");

				CreateRWMToolWobjModule(path);
				pgffile.WriteLine("  <Module>MFCUserData.sys</Module>");

				pgffile.WriteLine("</Program>");
				pgffile.Close();
				myReturn								= true;
			}
			catch(Exception e)
			{
				if(pgffile != null)
				{
					pgffile.Close();
				}
				MainClass.OutputLog(LogMessageSeverity.Error, Task.Name + ": Create PGF file for RWM failed.", e.Message);
			}
			return myReturn;

		}

		/// <summary>
		/// partAttachedExternal: referencedPart is attached to some external axis
		/// partAttachedRobot: referencedPart is attached to robot
		/// attachedExternalAxis: referencedPart is attached to the attachedExternalAxis
		/// </summary>
		/// <param name="referencedPart"></param>
		/// <param name="partAttachedExternal"></param>
		/// <param name="partAttachedRobot"></param>
		public void GetRelationshipPartWithAttachment(Part referencedPart, out bool partAttachedExternal, 
			out bool partAttachedRobot, out RsMechanicalUnit attachedExternalAxis)
		{
			// Checks every attachment in the station whose child is referencedPart. It matches the
			// attachment's mechanism by name against this task's units and sets the matching flag.
			// A stationary external-axis match also returns the unit. Both flags can become true
			// through different attachments, and later matches overwrite attachedExternalAxis.
			partAttachedExternal								= false;
			partAttachedRobot									= false;
			attachedExternalAxis								= null;

			//We might have more than one attachment with our part as a child
			Station station										= Task.ContainingProject as Station;

			foreach (Attachment a in station.Attachments)
			{
                //Get all the attachments						
				ProjectObject ap								= a.AttachmentParent;  
				ProjectObject ac								= a.AttachmentChild;
				// Filled by climbing from the attachment parent's own parent while objects are
				// mechanisms. The last one reached is kept, so nested mechanisms resolve to the
				// outermost of the chain. If that first parent is not a mechanism, nothing is
				// found.
				ProjectObject mechParent						= null;

				//We find the mechanism the selection is connected to, if any
				if (ap != null)
					for (ProjectObject temp = ap.Parent; temp is Mechanism; temp = temp.Parent)
						mechParent							= temp;

				//If there is an attachment with a child
				if ((mechParent != null) && (ac != null))					
				{
					Mechanism mech							= mechParent as Mechanism;
					RsMechanicalUnit[] MUs					= RsIrc5Controller.FindMechanicalUnitsByTask(Task);
					foreach(RsMechanicalUnit MU in MUs)
					{
						if(MU.Mechanism.MechanismType == MechanismType.ExternalAxesStationary)
						{
							// The break ends only the unit loop; the outer loop keeps checking the
							// remaining attachments.
							if(mech.Name == MU.Mechanism.Name && ac.Equals(referencedPart))
							{
								partAttachedExternal		= true;
								attachedExternalAxis		= MU;
								break;
							}
						}
						else if(MU.Mechanism.MechanismType == MechanismType.Robot)
						{
							if(mech.Name == MU.Mechanism.Name && ac.Equals(referencedPart))
							{
								partAttachedRobot			= true;
								break;
							}
						}
					}
				}
			}
	
		}
	}
}
