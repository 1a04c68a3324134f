/*
 * Keeps the machining state of a RobotStudio path procedure as attributes on the procedure itself,
 * such as its status, colour, section count and serialized path generation settings, and edits its
 * instructions. A move instruction is changed by building a replacement, inserting it next to the
 * original and then removing the original, so most editing methods need an index that points at a
 * move instruction. UpdatePath and VerifyPath walk the instructions to recompute status, colour
 * and the APP, MACHINING_START, MACHINING, MACHINING_END, DEP sequence. ReversePath flips that
 * sequence. The Get* readers first follow a leading procedure call into the called path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    /// <summary>
    /// Besides Path and ProcessSectionInfoList, this class keeps no state of its own. Every
    /// property reads or writes an attribute on Path at the moment it is used, so several LgPath
    /// objects built for the same procedure read the same stored values.
    /// </summary>
    public class LgPath
    {
        /// <summary>
        /// These keys name the attributes that ObjAttributes stores on the RsPathProcedure. Each
        /// property reads back the default it passes when its key has never been written, so a
        /// fresh path needs no initialisation step.
        /// </summary>
        private const string cKeyPathStatus = "ppKeyPathStatus";
        private const string cKeyPathType = "ppKeyPathType";
        private const string cKeyProcSectionsCount = "ppKeyProcSectionsCount";
        private const string cKeyShowPath = "ppKeyShowPath";
        private const string cKeyPathColor = "ppKeyPathColor";
        private const string cKeySetupDataName = "ppKeySetupDataName";
        private const string cKeyServiceDataName = "ppKeyServiceDataName";
        private const string cKeyPathGenerationSettings = "ppKeyPathGenerationSettings";
        private const string cKeyApplicationPropertyName = "ppKeyApplicationPropertyName";
        private const string cKeyToolWorkingPoint = "ppKeyToolWorkingPoint";
        private const string cKeyToolWorkingRange = "ppKeyToolWorkingRange";
        private const string cKeyIsLearningPath = "ppKeyIsLearningPath";
        private const string cKeyIsOptimizedPathAtCorner = "ppKeyIsOptimizedPathAtCorner";
        private const string cKeyEndTargetOffset = "ppKeyEndTargetOffset";

        /// <summary>
        /// The wrapped procedure. Most methods cast its Parent to RsTask directly. Only PathValid,
        /// the PathStatus property and VerifyPath check first that the path is attached.
        /// </summary>
        public RsPathProcedure Path;         //RobotStudio Object
        /// <summary>
        /// Only UpdatePath fills this list. It clears the list and then adds one ProcessSectionInfo
        /// for each MACHINING_START move, in path order. The list stays empty until UpdatePath has
        /// run.
        /// </summary>
        public ArrayList ProcessSectionInfoList;  //ProcessSectionInfo

        /// <summary>
        /// Wraps the given procedure as it is. ProcessSectionInfoList starts empty and is filled by
        /// the first UpdatePath.
        /// </summary>
        public LgPath(RsPathProcedure Path)
        {
            this.Path = Path;
            ProcessSectionInfoList = new ArrayList();
        }

        /// <summary>
        /// Looks the procedure up again by name in the task that belongs to the tree node's data,
        /// rather than reusing the node's own path object. Path is therefore whatever
        /// FindPathProcedure returns for that name.
        /// </summary>
        public LgPath(NodePathProcedure PathNode)
        {
            LgTask LgTask = new LgTask(PathNode.RsData);
            Path = LgTask.FindPathProcedure(((ProjectObject)PathNode.LgPath.Path).Name);

            ProcessSectionInfoList = new ArrayList();
        }


        /// <summary>
        /// Reads 0 while the path is missing or detached, and a write is then dropped without
        /// notice. Several methods here store 0 after they change targets, and UpdatePath is the
        /// method that stores a computed status.
        /// </summary>
        public ConfigurationStatus PathStatus
        {
            get
            {
                if (PathValid)
                    return (ConfigurationStatus)ppSupport.ObjAttributes.ReadInt(Path, cKeyPathStatus, 0);
                else
                    return 0;
            }
            set
            {
                if (PathValid)
                    ppSupport.ObjAttributes.WriteInt(Path, cKeyPathStatus, (int)value);
            }
        }

        /// <summary>
        /// Reads -1 while the attribute has never been written. Unlike PathStatus, it does not
        /// check PathValid.
        /// </summary>
        public int PathType
        {
            get { return ppSupport.ObjAttributes.ReadInt(Path, cKeyPathType, -1); }
            set { ppSupport.ObjAttributes.WriteInt(Path, cKeyPathType, value); }
        }

        /// <summary>
        /// UpdatePath writes here the number of MACHINING_START moves it counted. It reads 0 before
        /// the first update.
        /// </summary>
        public int ProcSectionsCount
        {
            get { return ppSupport.ObjAttributes.ReadInt(Path, cKeyProcSectionsCount, 0); }
            set { ppSupport.ObjAttributes.WriteInt(Path, cKeyProcSectionsCount, value); }
        }

        /// <summary>
        /// The flag is stored first and then applied right away. True selects the Normal visibility
        /// setting and false the Hiden one, and SetVisibilityMode turns that setting into path and
        /// target visibility.
        /// </summary>
        public bool ShowPath
        {
            get { return ppSupport.ObjAttributes.ReadBool(Path, cKeyShowPath, false); }
            set
            {
                ppSupport.ObjAttributes.WriteBool(Path, cKeyShowPath, value);
                if (value == true)
                {
                    SetVisibilityMode((int)VisibilityMode.Normal);
                }
                else
                {
                    SetVisibilityMode((int)VisibilityMode.Hiden);
                }
            }
        }

        /// <summary>
        /// When true, ApplyPpProcessTmpl skips every force-control conversion and every
        /// speed-change action insert, and applies the plain Start, Via and End templates instead.
        /// </summary>
        public bool IsLearningPath
        {
            get { return ppSupport.ObjAttributes.ReadBool(Path, cKeyIsLearningPath, false); }
            set { ppSupport.ObjAttributes.WriteBool(Path, cKeyIsLearningPath, value); }
        }

        public bool IsOptimizedPathAtCorner
        {
            get { return ppSupport.ObjAttributes.ReadBool(Path, cKeyIsOptimizedPathAtCorner, false); }
            set { ppSupport.ObjAttributes.WriteBool(Path, cKeyIsOptimizedPathAtCorner, value); }
        }

        /// <summary>
        /// ReversePath uses this offset to place the generated end target: x along the target
        /// frame's x axis, y along its y axis, and z along its negative z axis. The vector built
        /// below is returned while nothing has been stored.
        /// </summary>
        public Vector3 EndTargetOffset
        {
            get
            {
                Vector3 defaultOffset = new Vector3(0.003, 0.000, 0.003);
                return ObjAttributes.ReadVector3(Path, cKeyEndTargetOffset, defaultOffset);
            }
            set { ObjAttributes.WriteVector3(Path, cKeyEndTargetOffset, value); }
        }

        /// <summary>
        /// The colour is stored as a 32-bit ARGB integer, with Color.Yellow as the default. Setting
        /// it calls UpdatePath, which repaints every move instruction with the new colour.
        /// </summary>
        public Color Color
        {
            get
            {
                Color defaultlColor = Color.Yellow;
                int argb = ObjAttributes.ReadInt(Path, cKeyPathColor, defaultlColor.ToArgb());
                return Color.FromArgb(argb);
            }
            set
            {
                ObjAttributes.WriteInt(Path, cKeyPathColor, value.ToArgb());
                UpdatePath();
            }
        }

        public string SetupDataName
        {
            get { return ppSupport.ObjAttributes.ReadString(Path, cKeySetupDataName, string.Empty); }
            set { ppSupport.ObjAttributes.WriteString(Path, cKeySetupDataName, value); }
        }

        public string ServiceDataName
        {
            get { return ppSupport.ObjAttributes.ReadString(Path, cKeyServiceDataName, string.Empty); }
            set { ppSupport.ObjAttributes.WriteString(Path, cKeyServiceDataName, value); }
        }

        /// <summary>
        /// Holds a PathGenerationSettings object serialized as XML text. ApproachDepartStyle,
        /// PathConnectionType and ReversePath deserialize it on every access, so if the text is
        /// empty or not valid for that type, XmlSerializer throws in those readers.
        /// </summary>
        public string PathGenerationSettings
        {
            get { return ppSupport.ObjAttributes.ReadString(Path, cKeyPathGenerationSettings, string.Empty); }
            set { ppSupport.ObjAttributes.WriteString(Path, cKeyPathGenerationSettings, value); }
        }

        /// <summary>
        /// Name of the ApplicationProperty that ApplyPpProcessTmpl applied last. ReversePath looks
        /// the property up by this name when it builds the new end move.
        /// </summary>
        public string ApplicationPropertyName
        {
            get { return ppSupport.ObjAttributes.ReadString(Path, cKeyApplicationPropertyName, string.Empty); }
            set { ppSupport.ObjAttributes.WriteString(Path, cKeyApplicationPropertyName, value); }
        }

        /// <summary>
        /// Deserializes the complete settings on every read, so each access costs a full XML parse.
        /// Exceptions from Deserialize reach the caller.
        /// </summary>
        public string ApproachDepartStyle
        {
            get
            {
                using (StringReader reader = new StringReader(PathGenerationSettings))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(PathGenerationSettings));
                    PathGenerationSettings settings = (PathGenerationSettings)deserializer.Deserialize(reader);

                    return settings.TargetPathInfo.ApproachDepartStyle;
                }
            }
            // Read-modify-write: the settings are deserialized, one field is changed, and the
            // whole object is stored back through its ToString, so the other fields keep their
            // values.
            set
            {
                using (StringReader reader = new StringReader(PathGenerationSettings))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(PathGenerationSettings));
                    PathGenerationSettings settings = (PathGenerationSettings)deserializer.Deserialize(reader);

                    settings.TargetPathInfo.ApproachDepartStyle = value;
                    PathGenerationSettings = settings.ToString();
                }
            }
        }

        /// <summary>
        /// Works like ApproachDepartStyle, on TargetPathInfo.PathConnectionType. ReversePath
        /// branches on the MiniClippingWithoutLifting value of this property.
        /// </summary>
        public PathConnectionType PathConnectionType
        {
            get
            {
                using (StringReader reader = new StringReader(PathGenerationSettings))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(PathGenerationSettings));
                    PathGenerationSettings settings = (PathGenerationSettings)deserializer.Deserialize(reader);

                    return settings.TargetPathInfo.PathConnectionType;
                }
            }
            set
            {
                using (StringReader reader = new StringReader(PathGenerationSettings))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(PathGenerationSettings));
                    PathGenerationSettings settings = (PathGenerationSettings)deserializer.Deserialize(reader);

                    settings.TargetPathInfo.PathConnectionType = value;
                    PathGenerationSettings = settings.ToString();
                }
            }
        }

        /// <summary>
        /// SetWorkingPointAndRange writes this value together with ToolWorkingRange. Both read 0
        /// until then.
        /// </summary>
        public double ToolWorkingPoint
        {
            get { return ppSupport.ObjAttributes.ReadDouble(Path, cKeyToolWorkingPoint, 0); }
            set { ppSupport.ObjAttributes.WriteDouble(Path, cKeyToolWorkingPoint, value); }
        }

        public double ToolWorkingRange
        {
            get { return ppSupport.ObjAttributes.ReadDouble(Path, cKeyToolWorkingRange, 0); }
            set { ppSupport.ObjAttributes.WriteDouble(Path, cKeyToolWorkingRange, value); }
        }

        /// <summary>
        /// Returns null for a detached path. A parent that is not an RsTask makes the cast throw.
        /// </summary>
        public RsTask Task
        {
            get
            {
                if (Path.Parent != null)
                    return (RsTask)Path.Parent;
                else
                    return null;
            }
        }

        /// <summary>
        /// True only when Path is set and has a parent. Any exception raised while reading Parent
        /// is reported as false instead of reaching the caller.
        /// </summary>
        public bool PathValid
        {
            get
            {
                try
                {
                    if (Path != null)
                    {
                        if (Path.Parent != null)
                            return true;
                        else
                            return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Refreshes status, colour and thickness first, then switches the path to the Selected
        /// visibility setting.
        /// </summary>
        public void OpenPath()
        {
            UpdatePath();
            SetVisibilityMode((int)VisibilityMode.Selected);
        }

        /// <summary>
        /// After the refresh, visibility goes back to Normal or Hiden, according to the stored
        /// ShowPath flag.
        /// </summary>
        public void ClosePath(bool PathSelected)
        {
            UpdatePath();
            if (ShowPath == true)
            {
                SetVisibilityMode((int)VisibilityMode.Normal);
            }
            else
            {
                SetVisibilityMode((int)VisibilityMode.Hiden);
            }
        }

        /// <summary>
        /// Applies the Restore visibility setting without recomputing status or colour.
        /// </summary>
        public void RestoreVisibility()
        {
            SetVisibilityMode((int)VisibilityMode.Restore);
        }

        public void SelectPath(bool Select)
        {
        }

        /// <summary>
        /// Walks the instructions backwards, so that removing the instruction at i never shifts an
        /// index that is still to be visited. Only move instructions are checked, and action
        /// instructions always stay.
        /// </summary>
        public void RemoveInvalidInstructions()
        {
            if (Path.Instructions.Count > 0)
            {
                for (int i = Path.Instructions.Count - 1; i >= 0; i--)
                {
                    if (Path.Instructions[i] is RsMoveInstruction)
                    {
                        // A move whose process template cannot be resolved is removed without any
                        // look at its targets.
                        if (ProcTemplateValid((RsMoveInstruction)Path.Instructions[i]) == true)
                        {
                            // bRemved guards the later checks. After a removal, index i holds the
                            // instruction that came after it, which was already checked, and a
                            // second Remove at i would delete that one.
                            bool bRemved = false;
                            LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                            if (lgInst.HasCircPoint && !lgInst.CirclePointValid())
                            {
                                MainClass.OutputLog(LogMessageSeverity.Warning, Path.Name + " Instruction index: " + i.ToString(), "removed, CirclePoint NOT valid");
                                Path.Instructions.Remove(Path.Instructions[i]);
                                bRemved = true;
                            }
                            if (lgInst.HasViaPoint && (bRemved != true) && (!lgInst.ViaPointValid()))
                            {
                                MainClass.OutputLog(LogMessageSeverity.Warning, Path.Name + " Instruction index: " + i.ToString(), "removed. ViaPoint not valid.");
                                Path.Instructions.Remove(Path.Instructions[i]);
                                bRemved = true;
                            }
                            // The ToPoint check runs only for moves that have a ToPoint.
                            // Joint-target moves go to the else-if branch, which needs its own
                            // bRemved test because a move already removed for its circle or via
                            // point also falls through to that branch.
                            if (lgInst.HasToPoint && (bRemved != true))
                            {
                                if (!lgInst.ToPointValid)
                                {
                                    MainClass.OutputLog(LogMessageSeverity.Warning, Path.Name + " Instruction index: " + i.ToString(), "removed. ToPoint not valid.");
                                    Path.Instructions.Remove(Path.Instructions[i]);
                                }
                            }
                            else if (lgInst.HasJointPos)
                            {
                                if (bRemved != true)
                                {
                                    if (!lgInst.JointTargetValid)
                                    {
                                        MainClass.OutputLog(LogMessageSeverity.Warning, Path.Name + " Instruction index: " + i.ToString(), "removed. JointTarget not valid.");
                                        Path.Instructions.Remove(Path.Instructions[i]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            MainClass.OutputLog(LogMessageSeverity.Warning, Path.Name + " Instruction index: " + i.ToString(), "removed. Template not valid.");
                            Path.Instructions.Remove(Path.Instructions[i]);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Apply different process template into processes based on user's selection
        /// </summary>
        public void ApplyPpProcessTmpl(ApplicationProperty property, int StartIndex, int EndIndex)
        {
            // StartIndex and EndIndex are inclusive positions in Path.Instructions. EndIndex is
            // adjusted below whenever instructions are removed or inserted, so it keeps pointing
            // at the same last instruction.
            RsTask Task = (RsTask)Path.Parent;

            // Existing speed-change actions are removed first, walking backwards, so applying a
            // template again does not leave duplicate FCSpdChgAct or FCSpdChgDeact actions. Each
            // removal lowers EndIndex by one. Example: a range 3 to 12 holding one such action
            // ends as 3 to 11.
            for (int i = EndIndex; i >= StartIndex; i--)// remvoe FCSpdChgAct and FCSpdChgDeact of oirginal instructions
            {
                if (Path.Instructions[i] is RsActionInstruction)
                {
                    LgActionInstruction lgActInst = new LgActionInstruction((RsActionInstruction)Path.Instructions[i]);
                    if (lgActInst.ActionInstruction.Name == "FCSpdChgAct" || lgActInst.ActionInstruction.Name == "FCSpdChgDeact")
                    {
                        Path.Instructions.Remove(lgActInst.ActionInstruction);
                        EndIndex--;
                    }
                }
            }

            // Joint-target moves are skipped. Every other move gets the template picked by its
            // instruction type, and types not named in the switch fall back to the Air template.
            for (int i = StartIndex; i <= EndIndex; i++)
            {
                if (Path.Instructions[i] is RsMoveInstruction)
                {
                    LgMoveInstruction lgInst = new LgMoveInstruction(Path.Instructions[i] as RsMoveInstruction);
                    if (!lgInst.HasJointPos)
                    {
                        switch (lgInst.InstructionType)
                        {
                            case (int)LgMoveInstruction.e_InstructionType.APP:
                                ChangeRsInstructionTemplate(i, property.ApplicationData.Approach);
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.MACHINING_START:
                                // Only the plain Machining process outside learning mode turns the
                                // start move into a force-control pressure start. Other process
                                // types and learning paths get the Start template unchanged.
                                if (property.RobotProcessType == Machining.CAPI.PpRobotProcess.RobotProcessType.Machining && !IsLearningPath)
                                {
                                    ChangeInstToFCPressureStartInst(i, property.ApplicationData.Start);
                                }
                                else
                                {
                                    ChangeRsInstructionTemplate(i, property.ApplicationData.Start);
                                }
                                // For Machining_SpdChg, an FCSpdChgAct action is added, anchored
                                // on the instruction before the start move. Its arguments come
                                // from a default FCSpdChgParameter, not from the stored path
                                // settings. At index 0 the anchor is null.
                                if (property.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg && !IsLearningPath)// speed change use FC step
                                {
                                    #region Adding FC speed changing instructions

                                    RsInstruction validInstToInsertBehind = null;
                                    if (i >= 1)// connect FCSpdChgActivate inst after APP
                                    {
                                        validInstToInsertBehind = Path.Instructions[i - 1];
                                    }
                                    RsActionInstruction actInst = new RsActionInstruction(Task, "FCSpdChgAct", "Default");
                                    FCSpdChgParameter spdChgParameter = new FCSpdChgParameter();
                                    GeneratePathOnFace.ModifyFCSpdChgActivateInstructionArguments(spdChgParameter, actInst);
                                    Path.Instructions.Add(actInst, validInstToInsertBehind);
                                    // The loop treats the new action as taking a slot before the
                                    // start move, so i and EndIndex both step forward by one.
                                    // Example: with the start move at 5 and EndIndex 12, the loop
                                    // continues from 6 with EndIndex 13.
                                    i = i + 1;// one more instruction is added
                                    EndIndex = EndIndex + 1;

                                    #endregion
                                }
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.MACHINING:
                                if (property.RobotProcessType == Machining.CAPI.PpRobotProcess.RobotProcessType.Machining && !IsLearningPath)
                                {
                                    ChangeInstToFCPressureViaInst(i, property.ApplicationData.Via);
                                }
                                else
                                {
                                    ChangeRsInstructionTemplate(i, property.ApplicationData.Via);
                                }
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.MACHINING_END:
                                // For Machining_SpdChg, the FCSpdChgDeact action is inserted
                                // before the end move is converted, anchored on the instruction
                                // before it. i is then advanced, so the template change below
                                // reaches the end move at its new position.
                                if (property.RobotProcessType == Machining.CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg && !IsLearningPath)
                                {
                                    #region Adding FC speed changing instructions

                                    RsInstruction validInstToInsertBehind = null;
                                    if (i >= 1)// connect FCSpdChgDeactivate inst after END
                                    {
                                        validInstToInsertBehind = Path.Instructions[i - 1];
                                    }
                                    RsActionInstruction actInst = new RsActionInstruction(Task, "FCSpdChgDeact", "Default");
                                    Path.Instructions.Add(actInst, validInstToInsertBehind);
                                    i = i + 1;// one more instruction is added
                                    EndIndex = EndIndex + 1;

                                    #endregion
                                }
                                // Same rule as for the start move: plain Machining outside
                                // learning mode gets the force-control end conversion, and
                                // everything else gets the End template.
                                if (property.RobotProcessType == Machining.CAPI.PpRobotProcess.RobotProcessType.Machining && !IsLearningPath)
                                {
                                    ChangeInstToFCPressureEndInst(i, property.ApplicationData.End);
                                }
                                else
                                {
                                    ChangeRsInstructionTemplate(i, property.ApplicationData.End);
                                }
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.DEP:
                                ChangeRsInstructionTemplate(i, property.ApplicationData.Depart);
                                break;
                            default:
                                ChangeRsInstructionTemplate(i, property.ApplicationData.Air);
                                break;
                        }
                    }
                }
            }
            // The property name is stored only after all moves in the range are converted.
            // ReversePath later uses it to find the property again.
            ApplicationPropertyName = property.Name;
        }

        /// <summary>
        /// Apply approach & depart template into instruction based on user' selection
        /// </summary>
        public void ApplyAppDepTemp(string appDepTemplateName, ApplicationProperty property, FCParameter fCParam, bool firstPath, bool lastPath, PathConnectionType pathConncetionType)
        {
            // insts is a snapshot, so removing APP and DEP moves from the live path does not
            // disturb the loop over the array.
            RsPathProcedure path = Path;
            LgTask LgTask = new LgTask(Task);
            RsInstruction[] insts = path.Instructions.ToArray();
            List<RsTarget> ToBeDelTargets = new List<RsTarget>();

            // remove APP/DP, auto generate from new template, its target should be deleted
            for (int i = 0; i < insts.Length; i++)
            {
                RsMoveInstruction mInst = insts[i] as RsMoveInstruction;
                if (mInst != null)
                {
                    LgMoveInstruction lgInst = new LgMoveInstruction(mInst);
                    if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.APP
                        || lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.DEP)
                    {
                        // ToPoint and CircPoint are read while the instruction is still at hand,
                        // and are then queued for deletion together with the removed move.
                        RsTarget toPoint = lgInst.ToPoint;
                        RsTarget circPoint = lgInst.CircPoint;
                        path.Instructions.Remove(mInst);
                        if (toPoint != null)
                            ToBeDelTargets.Add(toPoint);
                        if (circPoint != null)
                            ToBeDelTargets.Add(circPoint);
                    }
                }
            }
            int TotalTargets = ToBeDelTargets.Count;

            // A queued target is deleted only when no other instruction in the task still uses it
            // by name. A target shared with another move stays.
            for (int i = TotalTargets - 1; i >= 0; i--)
            {
                RsTarget target = ToBeDelTargets[i];
                if (LgTask.IsTargetInUse(target.Name) == false)
                {
                    LgTask.RemoveTarget(target.RobTarget.Name);
                }
            }

            // For every connection type except MiniClipping, each machining section gets a new
            // approach and a new depart. With MiniClipping, only the first path gets an approach
            // and only the last path gets a depart.
            if (pathConncetionType != PathConnectionType.MiniClipping)
            {
                // add app
                // some exsiting APP/DEP instructions are removed,need to re-get insts
                insts = path.Instructions.ToArray();
                // The loop runs backwards over a fresh snapshot. An approach inserted at index i
                // then cannot shift the MACHINING_START moves still to be handled, because they
                // all lie before i, so snapshot indexes still match the live path.
                for (int i = insts.Length - 1; i >= 0; i--)
                {
                    RsMoveInstruction mInst = insts[i] as RsMoveInstruction;
                    if (mInst != null)
                    {
                        LgMoveInstruction lgInst = new LgMoveInstruction(mInst);
                        if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_START)
                        {
                            List<RsTarget> addedTargets = new List<RsTarget>();
                            GeneratePathOnFace.AddApproachInstruction(Task, path, i, property, appDepTemplateName, out addedTargets);
                        }
                    }
                }

                // add depart
                insts = path.Instructions.ToArray();// re-get insts
                // Departs are added in a second pass over a new snapshot, because the approaches
                // added above changed every index after them.
                for (int i = insts.Length - 1; i >= 0; i--)
                {
                    RsMoveInstruction mInst = insts[i] as RsMoveInstruction;
                    if (mInst != null)
                    {
                        LgMoveInstruction lgInst = new LgMoveInstruction(mInst);
                        if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_END)
                        {
                            List<RsTarget> addedTargets = new List<RsTarget>();
                            GeneratePathOnFace.AddDepartInstruction(Task, path, i, property, appDepTemplateName, out addedTargets);
                        }
                    }
                }
            }
            else
            {
                // add app
                // some exsiting APP/DEP instructions are removed,need to re-get insts
                if (firstPath == true)
                {
                    // MiniClipping: firstPath alone decides whether this path gets any approach.
                    // Otherwise the loop is the same as in the other branch.
                    insts = path.Instructions.ToArray();
                    for (int i = insts.Length - 1; i >= 0; i--)
                    {
                        RsMoveInstruction mInst = insts[i] as RsMoveInstruction;
                        if (mInst != null)
                        {
                            LgMoveInstruction lgInst = new LgMoveInstruction(mInst);
                            if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_START)
                            {
                                List<RsTarget> addedTargets = new List<RsTarget>();
                                GeneratePathOnFace.AddApproachInstruction(Task, path, i, property, appDepTemplateName, out addedTargets);
                            }
                        }
                    }
                }

                // MiniClipping: lastPath alone decides whether this path gets any depart.
                if (lastPath == true)
                {
                    // add depart
                    insts = path.Instructions.ToArray();// re-get insts
                    for (int i = insts.Length - 1; i >= 0; i--)
                    {
                        RsMoveInstruction mInst = insts[i] as RsMoveInstruction;
                        if (mInst != null)
                        {
                            LgMoveInstruction lgInst = new LgMoveInstruction(mInst);
                            if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_END)
                            {
                                List<RsTarget> addedTargets = new List<RsTarget>();
                                GeneratePathOnFace.AddDepartInstruction(Task, path, i, property, appDepTemplateName, out addedTargets);
                            }
                        }
                    }
                }
            }

            // PathStatus is reset because new approach and depart targets were added. The template
            // name is stored as the style, and an empty name is stored as "default".
            PathStatus = 0;
            if (appDepTemplateName.Equals(string.Empty))
            {
                ApproachDepartStyle = "default";
            }
            else
            {
                ApproachDepartStyle = appDepTemplateName;
            }
        }

        /// <summary>
        /// Apply a new template to an existing instruction
        /// </summary>
        public void ChangeRsInstructionTemplate(int InstructionIndex, ApplicationTemplate appTemplate)
        {
            RsTask Task = (RsTask)Path.Parent;

            // Nothing changes when the index points at an action instruction, or when
            // CopyWithNewInstTemplate returns null. In both cases the old instruction stays in
            // place.
            if (Path.Instructions[InstructionIndex] is RsMoveInstruction)
            {
                RsMoveInstruction oldInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
                LgMoveInstruction LgInst = new LgMoveInstruction(oldInst);
                RsMoveInstruction newInst = LgInst.CopyWithNewInstTemplate(appTemplate);

                // copy original instruction attributes
                if (newInst != null)
                {
                    // All instruction attributes are carried over, so whatever this add-in stores
                    // as instruction attributes survives the change of template.
                    string[] instAttrKeys = oldInst.Attributes.GetAttributeKeys();
                    foreach (string key in instAttrKeys)
                    {
                        newInst.Attributes.Add(key, oldInst.Attributes[key]);
                    }

                    // copy original instruction arguments' attributes
                    foreach (RsInstructionArgument newArg in newInst.InstructionArguments)
                    {
                        // Arguments are matched by name. A name found in both instructions gets
                        // the old attributes, value and enabled state. Names that exist only in
                        // the new template keep the template's defaults, and names that exist only
                        // in the old instruction are dropped.
                        if (oldInst.InstructionArguments.Contains(newArg.Name) == true)
                        {
                            string[] argAttrKeys = oldInst.InstructionArguments[newArg.Name].Attributes.GetAttributeKeys();
                            foreach (string key in argAttrKeys)
                            {
                                newArg.Attributes.Add(key, oldInst.InstructionArguments[newArg.Name].Attributes[key]);
                            }
                            // copy arguments value
                            newArg.Value = oldInst.InstructionArguments[newArg.Name].Value;
                            newArg.Enabled = oldInst.InstructionArguments[newArg.Name].Enabled;
                        }
                    }

                    Path.Instructions.Add(newInst, oldInst);// put it before old inst to keep motion continuity
                    Path.Instructions.Remove(Path.Instructions[InstructionIndex]);
                }
            }
        }

        /// <summary>
        /// Invoked for Windows force control machining robot, converting a instruction into a new machining start instruction
        /// </summary>
        /// <param name="InstructionIndex"></param>
        /// <param name="appTemplate"></param>
        public void ChangeInstToFCPressureStartInst(int InstructionIndex, ApplicationTemplate appTemplate)
        {
            RsTask Task = (RsTask)Path.Parent;

            // Same copy-and-replace steps as ChangeRsInstructionTemplate, followed by a rewrite of
            // the pressure-start arguments before the new move goes into the path.
            if (Path.Instructions[InstructionIndex] is RsMoveInstruction)
            {
                RsMoveInstruction oldInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
                LgMoveInstruction LgInst = new LgMoveInstruction(oldInst);
                RsMoveInstruction newInst = LgInst.CopyWithNewInstTemplate(appTemplate);

                // copy original instruction attributes
                if (newInst != null)
                {
                    string[] instAttrKeys = oldInst.Attributes.GetAttributeKeys();
                    foreach (string key in instAttrKeys)
                    {
                        newInst.Attributes.Add(key, oldInst.Attributes[key]);
                    }

                    // copy original instruction arguments' attributes
                    foreach (RsInstructionArgument newArg in newInst.InstructionArguments)
                    {
                        if (oldInst.InstructionArguments.Contains(newArg.Name) == true)
                        {
                            string[] argAttrKeys = oldInst.InstructionArguments[newArg.Name].Attributes.GetAttributeKeys();
                            foreach (string key in argAttrKeys)
                            {
                                newArg.Attributes.Add(key, oldInst.InstructionArguments[newArg.Name].Attributes[key]);
                            }
                            // copy arguments value
                            newArg.Value = oldInst.InstructionArguments[newArg.Name].Value;
                            newArg.Enabled = oldInst.InstructionArguments[newArg.Name].Enabled;
                        }
                    }

                    // A fresh FCParameter supplies the force-control arguments. Values copied from
                    // the old move for those arguments are therefore overwritten with
                    // FCParameter's defaults, not with the MachiningFCParameter stored in
                    // PathGenerationSettings.
                    FCParameter fCParam = new FCParameter();
                    GeneratePathOnFace.ModifyFCPressureStartInstructionArguments(fCParam, newInst);

                    Path.Instructions.Add(newInst, oldInst);// put it before old inst to keep motion continuity
                    Path.Instructions.Remove(Path.Instructions[InstructionIndex]);
                }
            }
        }

        /// <summary>
        /// Invoked for Windows force control machining robot, converting a instruction into a new machining end instruction
        /// </summary>
        /// <param name="InstructionIndex"></param>
        /// <param name="appTemplate"></param>
        public void ChangeInstToFCPressureEndInst(int InstructionIndex, ApplicationTemplate appTemplate)
        {
            RsTask Task = (RsTask)Path.Parent;

            // Same steps as the start conversion, except that the arguments are rewritten by
            // ModifyFCPressureEndInstructionArguments.
            if (Path.Instructions[InstructionIndex] is RsMoveInstruction)
            {
                RsMoveInstruction oldInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
                LgMoveInstruction LgInst = new LgMoveInstruction(oldInst);
                RsMoveInstruction newInst = LgInst.CopyWithNewInstTemplate(appTemplate);

                // copy original instruction attributes
                if (newInst != null)
                {
                    string[] instAttrKeys = oldInst.Attributes.GetAttributeKeys();
                    foreach (string key in instAttrKeys)
                    {
                        newInst.Attributes.Add(key, oldInst.Attributes[key]);
                    }

                    // copy original instruction arguments' attributes
                    foreach (RsInstructionArgument newArg in newInst.InstructionArguments)
                    {
                        if (oldInst.InstructionArguments.Contains(newArg.Name) == true)
                        {
                            string[] argAttrKeys = oldInst.InstructionArguments[newArg.Name].Attributes.GetAttributeKeys();
                            foreach (string key in argAttrKeys)
                            {
                                newArg.Attributes.Add(key, oldInst.InstructionArguments[newArg.Name].Attributes[key]);
                            }
                            // copy arguments value
                            newArg.Value = oldInst.InstructionArguments[newArg.Name].Value;
                            newArg.Enabled = oldInst.InstructionArguments[newArg.Name].Enabled;
                        }
                    }

                    // As for the start move, the end arguments come from a default FCParameter,
                    // not from the stored path settings.
                    FCParameter fCParam = new FCParameter();
                    GeneratePathOnFace.ModifyFCPressureEndInstructionArguments(fCParam, newInst);

                    Path.Instructions.Add(newInst, oldInst);// put it before old inst to keep motion continuity
                    Path.Instructions.Remove(Path.Instructions[InstructionIndex]);
                }
            }
        }

        /// <summary>
        /// Invoked for Windows force control machining robot, converting a instruction into a new machining via instruction
        /// </summary>
        /// <param name="InstructionIndex"></param>
        /// <param name="appTemplate"></param>
        public void ChangeInstToFCPressureViaInst(int InstructionIndex, ApplicationTemplate appTemplate)
        {
            RsTask Task = (RsTask)Path.Parent;

            // Same copy-and-replace steps as above. Only the force argument is then rewritten, by
            // position.
            if (Path.Instructions[InstructionIndex] is RsMoveInstruction)
            {
                RsMoveInstruction oldInst = (RsMoveInstruction)Path.Instructions[InstructionIndex];
                LgMoveInstruction LgInst = new LgMoveInstruction(oldInst);
                RsMoveInstruction newInst = LgInst.CopyWithNewInstTemplate(appTemplate);

                // copy original instruction attributes
                if (newInst != null)
                {
                    string[] instAttrKeys = oldInst.Attributes.GetAttributeKeys();
                    foreach (string key in instAttrKeys)
                    {
                        newInst.Attributes.Add(key, oldInst.Attributes[key]);
                    }

                    // copy original instruction arguments' attributes
                    foreach (RsInstructionArgument newArg in newInst.InstructionArguments)
                    {
                        if (oldInst.InstructionArguments.Contains(newArg.Name) == true)
                        {
                            string[] argAttrKeys = oldInst.InstructionArguments[newArg.Name].Attributes.GetAttributeKeys();
                            foreach (string key in argAttrKeys)
                            {
                                newArg.Attributes.Add(key, oldInst.InstructionArguments[newArg.Name].Attributes[key]);
                            }
                            // copy arguments value
                            newArg.Value = oldInst.InstructionArguments[newArg.Name].Value;
                            newArg.Enabled = oldInst.InstructionArguments[newArg.Name].Enabled;
                        }
                    }

                    FCParameter fCParam = new FCParameter();
                    // The force argument is addressed by position: 3 for circular moves and 2 for
                    // all others. The value uses the invariant culture, so a force of 12.5 is
                    // written as 12.5 even on a locale with a decimal comma.
                    if (LgInst.MotionType == MotionType.Circular)
                    {
                        GeneratePathOnFace.ModifyInstructionArgument(3, true,
                            fCParam.Force.ToString(System.Globalization.CultureInfo.InvariantCulture),
                            newInst);
                    }
                    else
                    {
                        GeneratePathOnFace.ModifyInstructionArgument(2, true,
                            fCParam.Force.ToString(System.Globalization.CultureInfo.InvariantCulture),
                            newInst);
                    }

                    Path.Instructions.Add(newInst, oldInst);// put it before old inst to keep motion continuity
                    Path.Instructions.Remove(Path.Instructions[InstructionIndex]);
                }
            }
        }

        /// <summary>
        /// Takes the type as a plain int and casts it to LgTarget.e_InstructionType. Callers in
        /// this class pass LgMoveInstruction.e_InstructionType values, so the integer is carried
        /// across from one enum to the other.
        /// </summary>
        public void ChangeInstructionType(int InstructionIndex, int NewInstructionType)
        {
            ConvertInstType(InstructionIndex, (LgTarget.e_InstructionType)NewInstructionType);
        }

        /// <summary>
        /// Change instruction IDPoint type (Instruction Type), caution here, Idpoint which is the type changed, 
        /// NOT instruction
        /// </summary>
        /// <param name="instructionIndex"></param>
        /// <param name="newInstructionType"></param>
        public void ConvertInstType(int instructionIndex, LgTarget.e_InstructionType newInstructionType)
        {
            // Only the ToPoint and CircPoint targets carry the type, so joint-target moves and
            // action instructions are left unchanged. The local Task is not needed for this.
            RsTask Task = (RsTask)Path.Parent;

            if (Path.Instructions[instructionIndex] is RsMoveInstruction)
            {
                RsMoveInstruction existInst = (RsMoveInstruction)Path.Instructions[instructionIndex];
                LgMoveInstruction lgInst = new LgMoveInstruction(existInst);

                if (lgInst.ToPoint != null)
                {
                    LgTarget lgToPoint = new LgTarget(lgInst.ToPoint);
                    lgToPoint.InstructionType = (int)newInstructionType;
                }
                if (lgInst.CircPoint != null)
                {
                    LgTarget lgCircPoint = new LgTarget(lgInst.CircPoint);
                    lgCircPoint.InstructionType = (int)newInstructionType;
                }
            }
        }

        public void ConvertMotionTypeJointToLinear(int instructionIndex)
        {
            // The replacement keeps the work object, ToPoint and tool of the old move and reuses
            // its process definition and template names. CopyInstructionArg copies the remaining
            // arguments from the old move.
            RsTask Task = (RsTask)Path.Parent;

            RsMoveInstruction exsitinstMoveL = (RsMoveInstruction)Path.Instructions[instructionIndex];
            RsMoveInstruction toBeInserted = new RsMoveInstruction(Task, exsitinstMoveL.ProcessDefinitionName, exsitinstMoveL.ProcessTemplateName, MotionType.Linear, exsitinstMoveL.GetWObjArgument().Value, exsitinstMoveL.GetToPointArgument().Value, exsitinstMoveL.GetToolArgument().Value);
            LgPathHelper.CopyInstructionArg(Task, exsitinstMoveL, toBeInserted);
            Path.Instructions.Add(toBeInserted, exsitinstMoveL);

            LgMoveInstruction lgInst = new LgMoveInstruction(exsitinstMoveL);
            RsTarget toPoint = lgInst.ToPoint;
            // The ToPoint is the same target the new move uses. Only a Valid status is lowered to
            // Invalid, and Undefined or Invalid statuses stay as they are.
            if (toPoint.RobTarget.ConfigurationStatus == ConfigurationStatus.Valid)
            {
                toPoint.RobTarget.ConfigurationStatus = ConfigurationStatus.Invalid;
            }
            Path.Instructions.Remove(Path.Instructions[instructionIndex]);
        }

        /// <summary>
        /// Mirror of ConvertMotionTypeJointToLinear with MotionType.Joint. The old move at
        /// instructionIndex may have any motion type despite the variable name.
        /// </summary>
        public void ConvertMotionTypeLinearToJoint(int instructionIndex)
        {
            RsTask Task = (RsTask)Path.Parent;

            RsMoveInstruction exsitinstMoveL = (RsMoveInstruction)Path.Instructions[instructionIndex];
            RsMoveInstruction toBeInserted = new RsMoveInstruction(Task, exsitinstMoveL.ProcessDefinitionName, exsitinstMoveL.ProcessTemplateName, MotionType.Joint, exsitinstMoveL.GetWObjArgument().Value, exsitinstMoveL.GetToPointArgument().Value, exsitinstMoveL.GetToolArgument().Value);
            LgPathHelper.CopyInstructionArg(Task, exsitinstMoveL, toBeInserted);
            Path.Instructions.Add(toBeInserted, exsitinstMoveL);

            LgMoveInstruction lgInst = new LgMoveInstruction(exsitinstMoveL);
            RsTarget toPoint = lgInst.ToPoint;
            if (toPoint.RobTarget.ConfigurationStatus == ConfigurationStatus.Valid)
            {
                toPoint.RobTarget.ConfigurationStatus = ConfigurationStatus.Invalid;
            }
            Path.Instructions.Remove(Path.Instructions[instructionIndex]);
        }

        /// <summary>
        /// Merges two consecutive moves into one circular move. The ToPoint of the move at
        /// instructionIndex becomes the circle point, and the ToPoint of the next move becomes the
        /// end point. Both positions must hold move instructions, or the casts throw. Example:
        /// moves at 4 to pA and at 5 to pB become one circular move through pA to pB.
        /// </summary>
        public void ConvertMotionTypeLinearToCircular(int instructionIndex)
        {
            RsTask Task = (RsTask)Path.Parent;

            RsMoveInstruction exsitinstMoveL = (RsMoveInstruction)Path.Instructions[instructionIndex];
            RsMoveInstruction exsitinstMoveC = (RsMoveInstruction)Path.Instructions[instructionIndex + 1];
            // The work object, tool, template names and copied arguments all come from the second
            // move, which ends at the same point as the new circle.
            RsMoveInstruction NewinstMoveC = new RsMoveInstruction(Task, exsitinstMoveC.ProcessDefinitionName, exsitinstMoveC.ProcessTemplateName, exsitinstMoveC.GetWObjArgument().Value, exsitinstMoveL.GetToPointArgument().Value, exsitinstMoveC.GetToPointArgument().Value, exsitinstMoveC.GetToolArgument().Value);
            LgPathHelper.CopyInstructionArg(Task, exsitinstMoveC, NewinstMoveC);
            Path.Instructions.Add(NewinstMoveC, exsitinstMoveC);
            // Both removals use the same index, because the first one shifts the second original
            // down into that position.
            Path.Instructions.Remove(Path.Instructions[instructionIndex]);
            Path.Instructions.Remove(Path.Instructions[instructionIndex]);
        }

        /// <summary>
        /// Splits one circular move into two linear moves, first to the circle point and then to
        /// the end point. Both get the circular move's process names and copied arguments. Example:
        /// a circle through pA to pB becomes a linear move to pA followed by a linear move to pB.
        /// </summary>
        public void ConvertMotionTypeCircularToLinear(int instructionIndex)
        {
            RsTask Task = (RsTask)Path.Parent;

            RsMoveInstruction exsitinstMoveC = (RsMoveInstruction)Path.Instructions[instructionIndex];
            RsMoveInstruction NewinstMoveL_1 = new RsMoveInstruction(Task, exsitinstMoveC.ProcessDefinitionName, exsitinstMoveC.ProcessTemplateName, MotionType.Linear, exsitinstMoveC.GetWObjArgument().Value, exsitinstMoveC.GetCirPointArgument().Value, exsitinstMoveC.GetToolArgument().Value);
            RsMoveInstruction NewinstMoveL_2 = new RsMoveInstruction(Task, exsitinstMoveC.ProcessDefinitionName, exsitinstMoveC.ProcessTemplateName, MotionType.Linear, exsitinstMoveC.GetWObjArgument().Value, exsitinstMoveC.GetToPointArgument().Value, exsitinstMoveC.GetToolArgument().Value);

            LgPathHelper.CopyInstructionArg(Task, exsitinstMoveC, NewinstMoveL_1);
            LgPathHelper.CopyInstructionArg(Task, exsitinstMoveC, NewinstMoveL_2);

            Path.Instructions.Add(NewinstMoveL_1, exsitinstMoveC);
            // The second linear move is anchored on the first one, so the pair keeps
            // circle-point-then-end-point order. The original circular move is removed afterwards.
            Path.Instructions.Add(NewinstMoveL_2, NewinstMoveL_1);
            Path.Instructions.Remove(Path.Instructions[instructionIndex]);
        }

        /// <summary>
        /// Drops the via point and moves straight to the ToPoint. SetVisibilityMode calls this when
        /// ViaPointValid fails.
        /// </summary>
        public void ConvertMotionTypeBadViaToLinear(int instructionIndex)
        {
            RsTask Task = (RsTask)Path.Parent;

            RsMoveInstruction existInst = (RsMoveInstruction)Path.Instructions[instructionIndex];
            RsMoveInstruction NewInst = new RsMoveInstruction(Task, existInst.ProcessDefinitionName, existInst.ProcessTemplateName, MotionType.Linear, existInst.GetWObjArgument().Value, existInst.GetToPointArgument().Value, existInst.GetToolArgument().Value);

            LgPathHelper.CopyInstructionArg(Task, existInst, NewInst);
            Path.Instructions.Add(NewInst, existInst);

            LgMoveInstruction lgInst = new LgMoveInstruction(NewInst);
            if (lgInst.InstructionType == (int)LgTarget.e_InstructionType.Search)
            {
                lgInst.InstructionType = (int)LgMoveInstruction.e_InstructionType.START;
            }

            Path.Instructions.Remove(Path.Instructions[instructionIndex]);
        }

        /// <summary>
        /// Same straight replacement for a circular move whose circle point fails CirclePointValid.
        /// The circle point is discarded here, whereas ConvertMotionTypeCircularToLinear keeps it
        /// as an extra linear target.
        /// </summary>
        public void ConvertMotionTypeBadCircularToLinear(int instructionIndex)
        {
            RsTask Task = (RsTask)Path.Parent;

            RsMoveInstruction existInst = (RsMoveInstruction)Path.Instructions[instructionIndex];
            RsMoveInstruction NewInst = new RsMoveInstruction(Task, existInst.ProcessDefinitionName, existInst.ProcessTemplateName, MotionType.Linear, existInst.GetWObjArgument().Value, existInst.GetToPointArgument().Value, existInst.GetToolArgument().Value);

            LgPathHelper.CopyInstructionArg(Task, existInst, NewInst);
            Path.Instructions.Add(NewInst, existInst);

            Path.Instructions.Remove(Path.Instructions[instructionIndex]);
        }

        /// <summary>
        /// Pairs the move instructions of two sections in order, the k-th move of this path with
        /// the k-th move of path2, and makes their zones agree on fine. Only the range on this path
        /// is validated, and path2's indexes are used as given. Non-move instructions are skipped
        /// on both sides, and the result is always true.
        /// </summary>
        public bool CheckMultiMoveSection(int startIndex1, int endIndex1, RsPathProcedure path2, int startIndex2, int endIndex2)
        {
            // next2 is the position in path2 where the search for the next partner starts. Each
            // pairing moves it past the partner just used, so a path2 move is never paired twice.
            int next2 = startIndex2;
            if (startIndex1 >= 0 && startIndex1 <= endIndex1 && endIndex1 < Path.Instructions.Count)
            {
                for (int i = startIndex1; i <= endIndex1; i++)
                {
                    if (Path.Instructions[i] is RsMoveInstruction)
                    {
                        LgMoveInstruction lgInst1 = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                        // The last move of this section is forced to fine before it is paired, so
                        // its partner in path2 becomes fine as well.
                        if (i == endIndex1)
                        {
                            lgInst1.SetArgumentValueByArgName("Zone", "fine");
                        }
                        // When path2's section runs out, the remaining moves of this path keep
                        // their zones, apart from the last one, which is already fine.
                        if (next2 <= endIndex2)
                        {
                            for (int j = next2; j <= endIndex2; j++)
                            {
                                if (path2.Instructions[j] is RsMoveInstruction)
                                {
                                    LgMoveInstruction lgInst2 = new LgMoveInstruction((RsMoveInstruction)path2.Instructions[j]);
                                    // Fine wins in both directions: if either move of a pair has
                                    // zone fine, the other is set to fine too. Example: z10 paired
                                    // with fine gives fine on both, while z10 paired with z20
                                    // leaves both unchanged.
                                    if (lgInst1.GetArgumentValueByArgName("Zone") == "fine")
                                    {
                                        lgInst2.SetArgumentValueByArgName("Zone", "fine");
                                    }
                                    else if (lgInst2.GetArgumentValueByArgName("Zone") == "fine")
                                    {
                                        lgInst1.SetArgumentValueByArgName("Zone", "fine");
                                    }
                                    next2 = j + 1;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Get a specific section as a new path
        /// </summary>
        public RsPathProcedure GetSectonAsNewPath(string pathName, int startIndex, int endIndex)
        {
            // The new procedure is only created here. It is not added to any task or module.
            RsPathProcedure newPath = new RsPathProcedure(pathName);
            // An invalid range, such as startIndex greater than endIndex or endIndex past the last
            // instruction, gives an empty procedure.
            if (startIndex >= 0 && startIndex <= endIndex && endIndex < Path.Instructions.Count)
            {
                for (int i = startIndex; i <= endIndex; i++)
                {
                    if (Path.Instructions[i] is RsMoveInstruction)
                    {
                        // Action instructions in the range are not copied. Each move is reduced by
                        // GetAsSimpleInst and then gets zone fine and speed v1000, whatever the
                        // original used.
                        LgMoveInstruction lgInsti = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                        LgMoveInstruction lgInstNewPath = new LgMoveInstruction(lgInsti.GetAsSimpleInst());
                        lgInstNewPath.SetArgumentValueByArgName("Zone", "fine");
                        lgInstNewPath.SetArgumentValueByArgName("Speed", "v1000");

                        newPath.Instructions.Add(lgInstNewPath.MoveInstruction);
                    }
                }
            }

            return newPath;
        }

        public void AddInstructionsFromPath(ref RsPathProcedure newPath, int startIndex, int endIndex)
        {
            // Appends simple copies of the moves in the range to the end of newPath, keeping their
            // zone and speed. An invalid range adds nothing.
            if (startIndex >= 0 && startIndex <= endIndex && endIndex < Path.Instructions.Count)
            {
                for (int i = startIndex; i <= endIndex; i++)
                {
                    if (Path.Instructions[i] is RsMoveInstruction)
                    {
                        LgMoveInstruction lgInsti = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                        LgMoveInstruction lgInstNewPath = new LgMoveInstruction(lgInsti.GetAsSimpleInst());
                        newPath.Instructions.Add(lgInstNewPath.MoveInstruction);
                    }
                }
            }
        }

        public void AddPathItem(PathItem item, bool asSimpleInst)
        {
            // Items that are not motion instructions are ignored. With asSimpleInst, the move is
            // reduced by GetAsSimpleInst first. Otherwise the MoveInstruction of the source path
            // is added itself.
            if (item.IsMotionInst == true)
            {
                RsPathProcedure path = item.PathProcedure;
                LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)path.Instructions[item.InstructionIndex]);
                if (asSimpleInst == true)
                {
                    LgMoveInstruction simInst = new LgMoveInstruction(lgInst.GetAsSimpleInst());
                    Path.Instructions.Add(simInst.MoveInstruction);
                }
                else
                {
                    Path.Instructions.Add(lgInst.MoveInstruction);
                }
            }
        }

        public void UpdatePath()
        {
            try
            {
                // The list is cleared before anything else. If an exception is logged later, the
                // list keeps whatever sections were added before the failure.
                ProcessSectionInfoList.Clear();
                ProcessSectionInfo processSectionInfo = new ProcessSectionInfo();
                if (Path != null)
                {
                    RsTask Task = (RsTask)Path.Parent;
                    LgTask lgTask = new LgTask(Task);
                    // pathStatus starts at Valid and only moves to a smaller ConfigurationStatus
                    // value, so the result is the lowest status among all targets checked.
                    ConfigurationStatus pathStatus = ConfigurationStatus.Valid;
                    int ProcessCount = 0;
                    // Stays false when the path has no move instructions, and the status then
                    // becomes Undefined.
                    bool PathValidStatus = false;
                    // Color is read once before the loop, because every read goes to the stored
                    // attribute.
                    Color pathColor = this.Color;
                    for (int i = 0; i < Path.Instructions.Count; i++)
                    {
                        if (Path.Instructions[i] is RsMoveInstruction)
                        {
                            PathValidStatus = true;
                            LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                            double thickness = AppSettings.Global.VisibilitySettings.PathThicknessDefault;
                            if (lgInst.HasToPoint)
                            {
                                if (lgInst.HasCircPoint)
                                {
                                    // Circle and via points count toward the status only when they
                                    // are valid. An invalid one is skipped here, not removed.
                                    if (lgInst.CirclePointValid())
                                    {
                                        LgTarget lgCircPoint = new LgTarget(lgInst.CircPoint);
                                        // Each target's RobTarget gets the path's module name, so
                                        // targets follow the module of the path that uses them.
                                        lgCircPoint.Target.RobTarget.ModuleName = Path.ModuleName;
                                        if (pathStatus > lgCircPoint.Target.RobTarget.ConfigurationStatus)
                                            pathStatus = lgCircPoint.Target.RobTarget.ConfigurationStatus;
                                    }
                                }
                                else if (lgInst.HasViaPoint)
                                {
                                    if (lgInst.ViaPointValid())
                                    {
                                        LgTarget lgViaPoint = new LgTarget(lgInst.ViaPoint);
                                        lgViaPoint.Target.RobTarget.ModuleName = Path.ModuleName;
                                        if (pathStatus > lgViaPoint.Target.RobTarget.ConfigurationStatus)
                                            pathStatus = lgViaPoint.Target.RobTarget.ConfigurationStatus;
                                    }
                                }

                                LgTarget lgToPoint = new LgTarget(lgInst.ToPoint);
                                lgToPoint.Target.RobTarget.ModuleName = Path.ModuleName;
                                if (pathStatus > lgToPoint.Target.RobTarget.ConfigurationStatus)
                                    pathStatus = lgToPoint.Target.RobTarget.ConfigurationStatus;
                                // Each MACHINING_START move opens one process section. Its name is
                                // the SeamName argument when that is set, otherwise the task's
                                // SeamNamePrefix followed by the running count, so the third
                                // section without a seam name is named prefix plus 3. The
                                // section's status is the status of its start target.
                                if (lgToPoint.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_START)
                                {
                                    ProcessCount++;
                                    string seamName = lgInst.GetArgumentValueByArgName("SeamName");
                                    if (seamName != string.Empty)
                                    {
                                        processSectionInfo = new ProcessSectionInfo(seamName, lgToPoint.Target.RobTarget.ConfigurationStatus);
                                    }
                                    else
                                    {
                                        processSectionInfo = new ProcessSectionInfo(lgTask.SeamNamePrefix + ProcessCount.ToString(), lgToPoint.Target.RobTarget.ConfigurationStatus);
                                    }

                                    ProcessSectionInfoList.Add(processSectionInfo);
                                }

                                // Machining and end moves get the process thickness. All other
                                // moves, including the start move, keep the default thickness.
                                if (lgToPoint.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING || lgToPoint.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_END)
                                {
                                    thickness = AppSettings.Global.VisibilitySettings.PathThicknessProcess;
                                }
                            }
                            else if (lgInst.HasJointPos && lgInst.JointTargetValid)
                            {
                                // Joint-target moves only get their module names updated, and they
                                // do not affect pathStatus.
                                lgInst.JointTarget.ModuleName = Path.ModuleName;
                                if (lgInst.HasViaPoint)
                                    if (lgInst.ViaJointTarget != null)
                                        lgInst.ViaJointTarget.ModuleName = Path.ModuleName;
                            }

                            // Colour and thickness are set on every move, including moves whose
                            // circle or via point was skipped above.
                            lgInst.MoveInstruction.Color = pathColor;
                            lgInst.MoveInstruction.Thickness = thickness;
                        }
                    }

                    if (PathValidStatus == false)
                        pathStatus = ConfigurationStatus.Undefined;
                    PathStatus = pathStatus;
                    ProcSectionsCount = ProcessCount;

                    processSectionInfo = new ProcessSectionInfo();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged instead of thrown, so callers such as the Color setter and
                // OpenPath carry on after a failed refresh.
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", ex.Message);
            }
        }

        /// <summary>
        /// Update the path sync references to a new module name
        /// </summary>
        /// <param name="newModuleName"></param>
        public void UpdateSyncReferences(string newModuleName)
        {
            // The new module name is written to the path first, because the overload below reads
            // Path.ModuleName.
            this.Path.ModuleName = newModuleName;

            UpdateSyncReferences();
        }

        /// <summary>
        /// Update the stored sync references to the current module name
        /// </summary>
        public void UpdateSyncReferences()
        {
            try
            {
                if (Path != null)
                {
                    RsTask Task = (RsTask)Path.Parent;
                    LgTask lgTask = new LgTask(Task);
                    // Every instruction that is not a move is cast to an action instruction. An
                    // exception anywhere stops the loop and is logged, and the later instructions
                    // keep their old references.
                    for (int i = 0; i < Path.Instructions.Count; i++)
                    {
                        if (Path.Instructions[i] is RsMoveInstruction)
                        {
                            LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                            lgInst.UpdateSyncReferences(Path.ModuleName);
                        }
                        else
                        {
                            LgActionInstruction lgActInst = new LgActionInstruction((RsActionInstruction)Path.Instructions[i]);
                            lgActInst.UpdateSyncReferences(Path.ModuleName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", "Failed to update sync references: " + ex.Message);
            }
        }

        public void VerifyPath()
        {
            // Returns without changes when the path is missing or detached, unlike most methods
            // here, which cast Parent directly.
            if (Path == null)
                return;
            if (Path.Parent == null)
                return;

            RsTask Task = (RsTask)Path.Parent;
            // A path that PathHasBeenReversed judges reversed is flipped back by ReversePath
            // before the sequence is checked.
            if (PathHasBeenReversed() == true)
            {
                ReversePath();
            }

            Color pathColor = this.Color;
            LgMoveInstruction previousInst = null;
            for (int i = 0; i < Path.Instructions.Count; i++)
            {
                if (Path.Instructions[i] is RsMoveInstruction)
                {
                    LgMoveInstruction CurrentInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                    double thickness = AppSettings.Global.VisibilitySettings.PathThicknessDefault;
                    // MACHINING_START and MACHINING_END moves are never relabelled. Every other
                    // move is checked against the type of the move before it.
                    if (CurrentInst.InstructionType != (int)LgMoveInstruction.e_InstructionType.MACHINING_START
                        && CurrentInst.InstructionType != (int)LgMoveInstruction.e_InstructionType.MACHINING_END)
                    {
                        if (previousInst == null)
                        {
                            // The bitwise tests treat the types as flags, so a zero result means
                            // the current type is none of the types listed. The first move must be
                            // START, APP or MACHINING_START, or it becomes START.
                            if ((CurrentInst.InstructionType & ((int)LgMoveInstruction.e_InstructionType.START
                                                                | (int)LgMoveInstruction.e_InstructionType.APP
                                                                | (int)LgMoveInstruction.e_InstructionType.MACHINING_START)) == 0)
                            {
                                ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.START);
                            }
                        }
                        else
                        {
                            // After START, only START, APP or MACHINING_START may follow. Anything
                            // else is relabelled START.
                            if (previousInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.START)
                            {
                                if ((CurrentInst.InstructionType & ((int)LgMoveInstruction.e_InstructionType.START
                                                                | (int)LgMoveInstruction.e_InstructionType.APP
                                                                | (int)LgMoveInstruction.e_InstructionType.MACHINING_START)) == 0)
                                {
                                    ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.START);
                                }
                            }
                            else if (previousInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.APP)
                            {
                                // After APP, only APP or MACHINING_START are kept, and anything
                                // else becomes APP. Example: an APP followed by a DEP relabels the
                                // DEP move as APP.
                                if ((CurrentInst.InstructionType & ((int)LgMoveInstruction.e_InstructionType.APP
                                                                | (int)LgMoveInstruction.e_InstructionType.MACHINING_START)) == 0)
                                {
                                    ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.APP);
                                }
                            }
                            else if (previousInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_START)
                            {
                                // Inside a section, after MACHINING_START, a move that is neither
                                // MACHINING nor MACHINING_END becomes MACHINING.
                                if ((CurrentInst.InstructionType & ((int)LgMoveInstruction.e_InstructionType.MACHINING
                                                                | (int)LgMoveInstruction.e_InstructionType.MACHINING_END)) == 0)
                                {
                                    ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.MACHINING);
                                }
                            }
                            else if (previousInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING)
                            {
                                // The same rule applies after a MACHINING move, so a stray APP or
                                // DEP inside a section is absorbed as MACHINING.
                                if ((CurrentInst.InstructionType & ((int)LgMoveInstruction.e_InstructionType.MACHINING
                                                                | (int)LgMoveInstruction.e_InstructionType.MACHINING_END)) == 0)
                                {
                                    ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.MACHINING);
                                }
                            }
                            else if (previousInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_END)
                            {
                                // After MACHINING_END, a move that is not START, APP, DEP or
                                // MACHINING_START becomes DEP, so a MACHINING move left after the
                                // end is turned into a depart.
                                if ((CurrentInst.InstructionType & ((int)LgMoveInstruction.e_InstructionType.START
                                                                | (int)LgMoveInstruction.e_InstructionType.APP
                                                                | (int)LgMoveInstruction.e_InstructionType.DEP
                                                                | (int)LgMoveInstruction.e_InstructionType.MACHINING_START)) == 0)
                                {
                                    ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.DEP);
                                }
                            }
                            else if (previousInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.DEP)
                            {
                                // After DEP, the same set is allowed as after MACHINING_END, and
                                // anything else becomes DEP.
                                if ((CurrentInst.InstructionType & ((int)LgMoveInstruction.e_InstructionType.START
                                                                | (int)LgMoveInstruction.e_InstructionType.APP
                                                                | (int)LgMoveInstruction.e_InstructionType.DEP
                                                                | (int)LgMoveInstruction.e_InstructionType.MACHINING_START)) == 0)
                                {
                                    ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.DEP);
                                }
                            }
                        }
                    }
                    // Uses the same thickness rule as UpdatePath: the process thickness for
                    // MACHINING and MACHINING_END, the default for all other moves.
                    if ((CurrentInst.InstructionType & ((int)LgMoveInstruction.e_InstructionType.MACHINING
                                                                | (int)LgMoveInstruction.e_InstructionType.MACHINING_END)) != 0)
                    {
                        thickness = AppSettings.Global.VisibilitySettings.PathThicknessProcess;
                    }
                    CurrentInst.MoveInstruction.Color = pathColor;
                    CurrentInst.MoveInstruction.Thickness = thickness;
                    // previousInst is updated only for moves, so action instructions between moves
                    // do not break the sequence check.
                    previousInst = CurrentInst;

                }
            }
        }

        /// <summary>
        /// Sets all targets in this path's target configuration status.
        /// </summary>
        /// <param name="status">The desired status.</param>
        public void SetAllTargetConfig(ConfigurationStatus status)
        {
            RsPathProcedure path = this.Path;

            // count is taken once, which is enough because this loop only changes target statuses
            // and never adds or removes instructions.
            for (int count = path.Instructions.Count, i = 0; i < count; i++)
            {
                RsMoveInstruction moveInstruction = path.Instructions[i] as RsMoveInstruction;
                if (moveInstruction != null)
                {
                    LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(moveInstruction);

                    // Joint targets are not touched. A target used by several moves is set once
                    // for each use, with the same result.
                    if (lgMoveInstruction.ToPoint != null)
                    {
                        LgTarget lgTargetToPoint = new LgTarget(lgMoveInstruction.ToPoint);
                        lgTargetToPoint.SetConfigurationStatus(status);
                    }

                    if (lgMoveInstruction.CircPoint != null)
                    {
                        LgTarget lgTargetCircPoint = new LgTarget(lgMoveInstruction.CircPoint);
                        lgTargetCircPoint.SetConfigurationStatus(status);
                    }
                }
            }
        }

        /// <summary>
        /// Reverse the machining path direction
        /// </summary>
        public void ReversePath()
        {
            // Runs in stages. It relabels types and reverses each move's direction, reverses the
            // instruction order, regenerates the start and end moves, rebuilds the force-control
            // start and end moves, swaps the speed-change and ActUnit/DeactUnit actions, and
            // finally marks every target Undefined. Each later stage finds its moves by the types
            // written in earlier stages, so the stages cannot be reordered.
            RsPathProcedure path = this.Path;
            // First, change the approach and departure instructions
            // according to current path connection type
            if (PathConnectionType != PathConnectionType.MiniClippingWithoutLifting)
            {
                // With lifting, APP and DEP swap, a former MACHINING_START becomes a plain
                // MACHINING move, and MACHINING_END becomes MACHINING_START. Stage three then
                // replaces that new start.
                for (int i = 0; i < path.Instructions.Count; i++)
                {
                    if (path.Instructions[i] is RsMoveInstruction)
                    {
                        LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                        // ReversePathDirection(false) is applied to each move before its type is
                        // swapped.
                        lgInst.ReversePathDirection(false);
                        switch (lgInst.InstructionType)
                        {
                            case (int)LgMoveInstruction.e_InstructionType.MACHINING:
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.APP:
                                ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.DEP);
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.MACHINING_START:
                                ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.MACHINING);
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.MACHINING_END:
                                ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.MACHINING_START);
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.DEP:
                                ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.APP);
                                break;
                        }
                    }
                }
            }
            else
            {
                // Without lifting, the start and end moves simply swap types and stage three is
                // skipped, so no targets are removed or created.
                for (int i = 0; i < path.Instructions.Count; i++)
                {
                    if (path.Instructions[i] is RsMoveInstruction)
                    {
                        LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                        lgInst.ReversePathDirection(false);
                        switch (lgInst.InstructionType)
                        {
                            case (int)LgMoveInstruction.e_InstructionType.MACHINING:
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.APP:
                                ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.DEP);
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.MACHINING_START:
                                ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.MACHINING_END);
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.MACHINING_END:
                                ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.MACHINING_START);
                                break;
                            case (int)LgMoveInstruction.e_InstructionType.DEP:
                                ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.APP);
                                break;
                        }
                    }
                }
            }

            // The order is reversed by taking a snapshot, emptying the path, and appending the
            // snapshot from its last element. The instruction objects themselves are reused.
            RsInstruction[] insts = path.Instructions.ToArray();
            while (path.Instructions.Count > 0)
            {
                path.Instructions.Remove(path.Instructions[0]);
            }

            for (int i = insts.Length - 1; i >= 0; i--)
            {
                path.Instructions.Add(insts[i]);
            }

            // Second, remove the machining start instruction in each path
            // and regenerate new one instruction for this path
            if (PathConnectionType != PathConnectionType.MiniClippingWithoutLifting)
            {
                // Example: APP, MS, M1, M2, ME, DEP has become APP, MS (the old ME), M2, M1, M
                // (the old MS), DEP. The old ME is removed with its targets, M2 becomes the start,
                // and a new end is generated from the old MS target.
                for (int i = path.Instructions.Count - 1; i >= 0; i--)
                {
                    if (path.Instructions[i] is RsMoveInstruction)
                    {
                        LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                        if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_START)
                        {
                            LgTask lgTask = new LgTask(Task);
                            // The removed start move's ToPoint and CircPoint targets are deleted
                            // by name, together with the move.
                            lgTask.RemoveTarget(lgInst.ToPointName);
                            lgTask.RemoveTarget(lgInst.CircPointName);
                            path.Instructions.Remove(path.Instructions[i]);
                            break;
                        }
                    }
                }

                for (int i = 0; i < path.Instructions.Count; i++)
                {
                    if (path.Instructions[i] is RsMoveInstruction)
                    {
                        LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                        if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING)
                        {
                            // The first MACHINING move in the new order takes over as
                            // MACHINING_START.
                            ChangeInstructionType(i, (int)LgMoveInstruction.e_InstructionType.MACHINING_START);
                            break;
                        }
                    }
                }

                for (int i = path.Instructions.Count - 1; i >= 0; i--)
                {
                    if (path.Instructions[i] is RsMoveInstruction)
                    {
                        LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                        // The last MACHINING move, which is the former start move, supplies the
                        // target from which the new end target is derived.
                        if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING)
                        {
                            // clone a target for end instruction
                            RsTarget originalTargetInMINewInst = lgInst.ToPoint;
                            if (originalTargetInMINewInst != null)
                            {
                                RsTarget targetInMINewInst = null;
                                // get new ToPoint (which is a clone of the current one with offsets)
                                LgTask lgTask = new LgTask(Task);
                                LgTarget targetToPoint = new LgTarget(originalTargetInMINewInst);
                                // The new end pose starts from the target's global frame and is
                                // shifted by EndTargetOffset along that frame's own axes. With the
                                // default offset of 0.003, 0, 0.003, it moves 0.003 along x and
                                // 0.003 against z, with no shift along y.
                                Matrix4 newToPointGlobalMatrix = originalTargetInMINewInst.ReferenceFrame.GlobalMatrix;
                                Vector3 transx = new Vector3(newToPointGlobalMatrix.x);
                                Vector3 transy = new Vector3(newToPointGlobalMatrix.y);
                                Vector3 transz = new Vector3(newToPointGlobalMatrix.z);
                                // An axis of zero length skips Normalize and Multiply, so
                                // Translate then receives the zero vector and the pose does not
                                // move along that axis.
                                if (transx.Length() > 0)
                                {
                                    transx.Normalize();
                                    transx = transx.Multiply(EndTargetOffset.x);
                                }
                                newToPointGlobalMatrix.Translate(transx);
                                if (transy.Length() > 0)
                                {
                                    transy.Normalize();
                                    transy = transy.Multiply(EndTargetOffset.y);
                                }
                                newToPointGlobalMatrix.Translate(transy);

                                transz = transz.Multiply(-1);
                                if (transz.Length() > 0)
                                {
                                    transz.Normalize();
                                    transz = transz.Multiply(EndTargetOffset.z);
                                }
                                newToPointGlobalMatrix.Translate(transz);
                                // Unlike the later settings read, this one has no fallback.
                                // Unreadable PathGenerationSettings throw out of ReversePath at
                                // this point.
                                XmlSerializer deserializer = new XmlSerializer(typeof(PathGenerationSettings));
                                PathGenerationSettings settings = (PathGenerationSettings)deserializer.Deserialize(new StringReader(this.PathGenerationSettings));
                                // The new end move uses the old target's module, work object,
                                // Offset and AngleXYS, the tool of the machining move, the
                                // property named by ApplicationPropertyName, a default
                                // RobotConfiguration and the stored force-control parameters. It
                                // is placed using index i.
                                GeneratePathOnFace.AddMachiningEndInstruction(Task, originalTargetInMINewInst.RobTarget.ModuleName, path, originalTargetInMINewInst.WorkObject, lgInst.ToolData, ApplicationProperty.GetApplicationProperty(Task, this.ApplicationPropertyName),
                                                                            i, newToPointGlobalMatrix, targetToPoint.Offset, targetToPoint.AngleXYS, new RobotConfiguration(), settings.MachiningInfo.MachiningFCParameter, out targetInMINewInst);
                                break;
                            }
                        }
                    }
                }
            }

            // The defaults from new FCParameter and FCSpdChgParameter stay in use when the stored
            // settings cannot be deserialized, because the catch below ignores the error.
            FCParameter fCParam = new FCParameter();
            FCSpdChgParameter spdChgParam = new FCSpdChgParameter();
            ApplicationProperty property = null;
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(PathGenerationSettings));
                PathGenerationSettings settings = (PathGenerationSettings)deserializer.Deserialize(new StringReader(this.PathGenerationSettings));
                fCParam = settings.MachiningInfo.MachiningFCParameter;
                spdChgParam = settings.MachiningInfo.MachiningFCSpdChgParameter;
            }
            catch
            {
            }

            // move the process data
            RsInstruction[] IndexInsts = path.Instructions.ToArray();
            // For the plain Machining process, start and end moves are rebuilt from the property's
            // Start and End templates, with the same work object, ToPoint and tool and with
            // fCParam force arguments. The loop runs over a snapshot because it inserts and
            // removes in the live path.
            for (int i = 0; i < IndexInsts.Length; i++)
            {
                if (IndexInsts[i] is RsMoveInstruction)
                {
                    LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)IndexInsts[i]);
                    // property is overwritten for every move. After the loop, it holds the
                    // application property of the last move in the path, or null, and the
                    // speed-change stage below depends on that value.
                    property = lgInst.GetApplicationProperty();
                    if (property != null)
                    {
                        if (property.RobotProcessType == Machining.CAPI.PpRobotProcess.RobotProcessType.Machining)
                        {
                            if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_START)
                            {
                                RsTask Task = path.Parent as RsTask;
                                // The rebuilt move is anchored on the old one, and the old one is
                                // then removed by reference, so its place in the path is kept
                                // whatever the index.
                                RsMoveInstruction lgIns = new RsMoveInstruction(Task, property.ApplicationData.Start.DefinitionName, property.ApplicationData.Start.TemplateName, property.ApplicationData.Start.MotionType, lgInst.WObjName, lgInst.ToPointName, lgInst.ToolName);

                                // make sure the Machining Force is up to date.
                                GeneratePathOnFace.ModifyFCPressureStartInstructionArguments(fCParam, lgIns);
                                // Insert the machining start inst before any machining instructions.
                                path.Instructions.Add(lgIns, lgInst.MoveInstruction);
                                // Remove the old machining start instruction.
                                path.Instructions.Remove(lgInst.MoveInstruction);
                            }
                            else if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_END)
                            {
                                RsTask Task = path.Parent as RsTask;
                                RsMoveInstruction lgIns = new RsMoveInstruction(Task, property.ApplicationData.End.DefinitionName, property.ApplicationData.End.TemplateName, property.ApplicationData.End.MotionType, lgInst.WObjName, lgInst.ToPointName, lgInst.ToolName);

                                // make sure the Machining Force is up to date.
                                GeneratePathOnFace.ModifyFCPressureEndInstructionArguments(fCParam, lgIns);
                                // Insert the machining end inst at the end of machining instructions.
                                path.Instructions.Add(lgIns, lgInst.MoveInstruction);
                                // Remove the old machining end instruction.
                                path.Instructions.Remove(lgInst.MoveInstruction);
                            }
                        }
                    }
                }
            }
            // For Machining_SpdChg, each activate action becomes a deactivate and each deactivate
            // becomes an activate, because the reversed section is entered where it used to be
            // left. Anchors are looked up in the snapshot taken just before this loop.
            if (property != null && property.RobotProcessType == Machining.CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg)
            {
                // move the process data
                RsInstruction[] indexInsts = path.Instructions.ToArray();
                for (int i = 0; i < indexInsts.Length; i++)
                {
                    if (indexInsts[i] is RsActionInstruction)
                    {
                        LgActionInstruction lgActInst = new LgActionInstruction((RsActionInstruction)indexInsts[i]);
                        if (lgActInst.ActionInstruction.Name == "FCSpdChgAct")
                        {
                            // GetValidInstructionToInsertSpdChgDeactInst picks the anchor for the
                            // replacing deactivate, and a null anchor is passed on as it is.
                            RsActionInstruction newDeactInst = new RsActionInstruction(Task, "FCSpdChgDeact", "Default");
                            RsInstruction validInstToInsertBehind = GetValidInstructionToInsertSpdChgDeactInst(indexInsts, i);
                            path.Instructions.Add(newDeactInst, validInstToInsertBehind);
                            // Remove the old speed change instruction.
                            path.Instructions.Remove(lgActInst.ActionInstruction);
                        }
                        else if (lgActInst.ActionInstruction.Name == "FCSpdChgDeact")
                        {
                            RsActionInstruction newDeactInst = new RsActionInstruction(Task, "FCSpdChgAct", "Default");
                            // The new activate gets spdChgParam, which holds the stored
                            // speed-change settings or, if they could not be read, the defaults.
                            GeneratePathOnFace.ModifyFCSpdChgActivateInstructionArguments(spdChgParam, newDeactInst);
                            RsInstruction validInstToInsertBehind = GetValidInstructionToInsertSpdChgActInst(indexInsts, i);
                            path.Instructions.Add(newDeactInst, validInstToInsertBehind);
                            // Remove the old speed change instruction.
                            path.Instructions.Remove(lgActInst.ActionInstruction);
                        }
                    }
                }
            }

            // Go through all the instructions
            RsInstruction[] indexInsts2 = path.Instructions.ToArray();
            // ActUnit and DeactUnit are swapped in the same way, keeping the MechUnit argument. An
            // action whose MechUnit is empty is left unchanged.
            for (int i = 0; i < indexInsts2.Length; i++)
            {
                if (indexInsts2[i] is RsActionInstruction)
                {
                    LgActionInstruction lgActInst = new LgActionInstruction((RsActionInstruction)indexInsts2[i]);
                    // go through all the ActUnit/DeactUnit
                    if (lgActInst.ActionInstruction.Name == "ActUnit")
                    {
                        string mechUnitName = lgActInst.GetArgumentValueByArgName("MechUnit");
                        if (mechUnitName.Length > 0)
                        {
                            RsTask Task = path.Parent as RsTask;
                            LgTask lgt = new LgTask(Task);
                            // The replacement is created from a Default template through
                            // LgTask.CreateActionInstruction and gets the unit name as argument 0.
                            // It is anchored on the old action, which is then removed.
                            RsActionInstruction newActInst = lgt.CreateActionInstruction(new PpActionInstructionTemplate("DeactUnit", "Default"));
                            // make sure the mechanism unit name is UP to date
                            GeneratePathOnFace.ModifyInstructionArgument(0, true, mechUnitName, newActInst);

                            RsInstruction insertBeforeInst = indexInsts2[i];
                            path.Instructions.Add(newActInst, insertBeforeInst);
                            // Remove the old ActUnit
                            path.Instructions.Remove(lgActInst.ActionInstruction);
                        }
                    }
                    else if (lgActInst.ActionInstruction.Name == "DeactUnit")
                    {
                        string mechUnitName = lgActInst.GetArgumentValueByArgName("MechUnit");
                        if (mechUnitName.Length > 0)
                        {
                            RsTask Task = path.Parent as RsTask;
                            LgTask lgt = new LgTask(Task);
                            RsActionInstruction newActInst = lgt.CreateActionInstruction(new PpActionInstructionTemplate("ActUnit", "Default"));
                            // make sure the mechanism unit name is UP to date
                            GeneratePathOnFace.ModifyInstructionArgument(0, true, mechUnitName, newActInst);

                            RsInstruction insertBeforeInst = indexInsts2[i];
                            path.Instructions.Add(newActInst, insertBeforeInst);
                            // Remove the old DeactUnit
                            path.Instructions.Remove(lgActInst.ActionInstruction);
                        }
                    }
                }
            }

            // All ToPoint and CircPoint statuses become Undefined and PathStatus becomes 0,
            // because every move now runs in the opposite direction.
            SetAllTargetConfig(ConfigurationStatus.Undefined);
            PathStatus = 0;
        }

        /// <summary>
        /// Chooses the anchor for an activate action that replaces the deactivate at
        /// CurrentDeactInstIndex in insts. If the instruction before it is a Machining_SpdChg
        /// MACHINING_START move, the anchor is the instruction before that move, the same anchor
        /// ApplyPpProcessTmpl uses. Any other Machining_SpdChg move is itself the anchor. Example:
        /// a deactivate at 8 after a start move at 7 gives insts[6].
        /// </summary>
        private RsInstruction GetValidInstructionToInsertSpdChgActInst(RsInstruction[] insts, int CurrentDeactInstIndex)
        {
            if (CurrentDeactInstIndex - 1 >= 0 && insts[CurrentDeactInstIndex - 1] is RsMoveInstruction)
            {
                LgMoveInstruction mInst = new LgMoveInstruction((RsMoveInstruction)insts[CurrentDeactInstIndex - 1]);
                ApplicationProperty prop = mInst.GetApplicationProperty();
                if (prop != null && prop.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg)
                {
                    if (mInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_START)
                    {
                        if (CurrentDeactInstIndex - 2 >= 0)
                        {
                            return insts[CurrentDeactInstIndex - 2];
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return insts[CurrentDeactInstIndex - 1];
                    }
                }
            }

            // null is returned when there is no preceding instruction, when it is not a move, or
            // when its property is missing or not Machining_SpdChg.
            return null;
        }

        /// <summary>
        /// Counterpart for a deactivate that replaces the activate at CurrentActInstIndex. A
        /// preceding Machining_SpdChg MACHINING_END move makes the anchor the instruction before
        /// that move, matching the FCSpdChgDeact placement in ApplyPpProcessTmpl. The null cases
        /// are the same as for the activate.
        /// </summary>
        private RsInstruction GetValidInstructionToInsertSpdChgDeactInst(RsInstruction[] insts, int CurrentActInstIndex)
        {
            if (CurrentActInstIndex - 1 >= 0 && insts[CurrentActInstIndex - 1] is RsMoveInstruction)
            {
                LgMoveInstruction mInst = new LgMoveInstruction((RsMoveInstruction)insts[CurrentActInstIndex - 1]);
                ApplicationProperty prop = mInst.GetApplicationProperty();
                if (prop != null && prop.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg)
                {
                    if (mInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_END)
                    {
                        if (CurrentActInstIndex - 2 >= 0)
                        {
                            return insts[CurrentActInstIndex - 2];
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return insts[CurrentActInstIndex - 1];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the name of the last PathProc call in the path's leading run of action instructions;
        /// for a solution that is its last path, which FindPathBefore takes as the path before its first.
        /// If a path procedure has no PathProc calls the loop is broken when finding an RsMoveInstruction.
        /// </summary>
        /// <returns>The path procedure name.</returns>
        public string GetFirstPathProcCall()
        {
            // Only the leading run of action instructions is searched. The loop stops at the first
            // instruction that is not an action, so a call placed after a move is never found, and
            // the result is then an empty string.
            if (Path.Instructions.Count == 0)
                return string.Empty;

            string name = string.Empty;

            for (int i = 0; i < Path.Instructions.Count; i++)
            {
                if (!(Path.Instructions[i] is RsActionInstruction))
                    break;

                LgActionInstruction instruction = new LgActionInstruction((RsActionInstruction)Path.Instructions[i]);
                if (instruction.IsPathProcedureCall == true)
                    name = instruction.ActionInstruction.Name;
            }

            return name;
        }


        /// <summary>
        /// Gets all the targets referenced or belonging to this path procedure.
        /// </summary>
        /// <returns>A list of RsTargets.</returns>
        public List<RsTarget> GetAllToPointAndCirPointTargets()
        {
            // Targets are collected in instruction order without a duplicate check. A target used
            // by two moves appears twice, and callers such as SetToolCompensation then process it
            // twice.
            RsPathProcedure path = this.Path;
            int count = path.Instructions.Count;
            List<RsTarget> targetList = new List<RsTarget>();

            for (int i = 0; i < count; i++)
            {
                RsMoveInstruction instruction = path.Instructions[i] as RsMoveInstruction;
                if (instruction != null)
                {
                    LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(instruction);
                    if (lgMoveInstruction.ToPoint != null)
                        targetList.Add(lgMoveInstruction.ToPoint);
                    if (lgMoveInstruction.CircPoint != null)
                        targetList.Add(lgMoveInstruction.CircPoint);
                }
            }

            return targetList;
        }

        /// <summary>
        /// Get all the joint targets referenced or belonging to this path procedure.
        /// </summary>
        /// <returns>A list of RsJointTargets.</returns>
        public List<RsJointTarget> GetAllJointTargets()
        {
            // Only each move's JointTarget is collected, without a duplicate check. Moves that use
            // robtargets add nothing.
            RsPathProcedure path = this.Path;
            int count = path.Instructions.Count;
            List<RsJointTarget> jointList = new List<RsJointTarget>();

            for (int i = 0; i < count; i++)
            {
                RsMoveInstruction instruction = path.Instructions[i] as RsMoveInstruction;
                if (instruction != null)
                {
                    LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(instruction);
                    if (lgMoveInstruction.JointTarget != null)
                        jointList.Add(lgMoveInstruction.JointTarget);
                }
            }

            return jointList;
        }

        /// <summary>
        /// Get the toolDataName from the first move-instruction.
        /// </summary>
        /// <returns>The RsToolData.</returns>
        public RsToolData GetToolDataInFirstMoveInstruction()
        {
            // Returns null when the path has no move instructions. SetWorkingPointAndRange then
            // keeps robotHold false.
            RsToolData toolData = null;

            RsPathProcedure path = this.Path;
            int count = path.Instructions.Count;
            for (int i = 0; i < count; i++)
            {
                RsMoveInstruction instruction = path.Instructions[i] as RsMoveInstruction;
                if (instruction != null)
                {
                    LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(instruction);
                    toolData = lgMoveInstruction.ToolData;
                    break;// break for loop
                }
            }

            return toolData;
        }

        /// <summary>
        /// Get all the path procedures that are called from this path procedure.
        /// </summary>
        /// <returns>List of RsPathProcedures.</returns>
        public List<RsPathProcedure> GetAllPathProcCalls()
        {
            // Each called procedure appears once, in order of its first call. Calls whose name
            // matches no procedure in the task are skipped.
            List<RsPathProcedure> pathList = new List<RsPathProcedure>();

            if (Path.Instructions.Count > 0)
            {
                for (int i = 0; i < Path.Instructions.Count; i++)
                {
                    if (Path.Instructions[i] is RsActionInstruction)
                    {
                        LgActionInstruction instruction = new LgActionInstruction((RsActionInstruction)Path.Instructions[i]);
                        if (instruction.IsPathProcedureCall == true)
                        {
                            RsPathProcedure path;
                            if (Task.PathProcedures.TryGetPathProcedure(instruction.ActionInstruction.Name, out path))
                            {
                                if (pathList.Contains(path) == false)
                                    pathList.Add(path);
                            }
                        }
                    }
                }
            }

            return pathList;
        }

        public List<RsPathProcedure> GetAllRecoveryProcCalls()
        {
            // Collects the procedures named in the second argument of each FCSpdChgAct action.
            // Actions with fewer than two arguments are skipped, and each procedure is listed
            // once.
            List<RsPathProcedure> pathList = new List<RsPathProcedure>();

            if (Path.Instructions.Count > 0)
            {
                for (int i = 0; i < Path.Instructions.Count; i++)
                {
                    if (Path.Instructions[i] is RsActionInstruction)
                    {
                        RsActionInstruction RsActInst = (RsActionInstruction)Path.Instructions[i];
                        LgActionInstruction instruction = new LgActionInstruction(RsActInst);
                        if (instruction.ActionInstruction.Name == "FCSpdChgAct")// the instruction is FC pressure servo speed change activate
                        {
                            if (RsActInst.InstructionArguments.Count > 1)
                            {
                                RsInstructionArgument recoveryName = RsActInst.InstructionArguments[1];
                                if (recoveryName != null)
                                {
                                    RsPathProcedure path;
                                    // The argument holds the name in double quotes, which are
                                    // stripped before the lookup. A quoted "RecoverA" looks up
                                    // RecoverA.
                                    string strareccoverName = PpHelper.RemoveDoubleQuotes(recoveryName.Value);
                                    if (Task.PathProcedures.TryGetPathProcedure(strareccoverName, out path))
                                    {
                                        if (pathList.Contains(path) == false)
                                            pathList.Add(path);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return pathList;
        }

        public string GetNewPathNameNextPath()
        {
            return LgPathHelper.GetNewPathNameNextPath(this.Path);
        }

        /// <summary>
        /// Gets the tool compensation of the first stored target in this path procedure.
        /// </summary>
        /// <returns>The tool compensation.</returns>
        public double GetToolCompensation()
        {
            // If the path starts with a procedure call, the value comes from the called procedure,
            // recursively. Otherwise it is the negated z offset of the first MACHINING move's
            // ToPoint. Example: an offset z of -0.002 gives 0.002, the inverse of
            // SetToolCompensation. The result is 0.0 when there is no such move or it has no
            // ToPoint.
            double toolComp = 0.0;
            string pathName = GetFirstPathProcCall();
            if (pathName == null || pathName.Length == 0)
            {
                RsPathProcedure path = this.Path;
                for (int i = 0; i < path.Instructions.Count; i++)
                {
                    RsMoveInstruction instruction = path.Instructions[i] as RsMoveInstruction;
                    if (instruction != null)
                    {
                        LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(instruction);
                        if (lgMoveInstruction.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING)
                        {
                            if (lgMoveInstruction.ToPoint == null)
                                break;

                            LgTarget lgTarget = new LgTarget(lgMoveInstruction.ToPoint);
                            toolComp = -lgTarget.Offset.z;
                            break;
                        }
                    }
                }
            }
            else
            {
                LgPath lgPath = new LgPath(Task.PathProcedures[pathName]);
                toolComp = lgPath.GetToolCompensation();
            }

            return toolComp;
        }

        public FCSpdChgParameter GetFCSpdChgParameter()
        {
            // Starts from a default FCSpdChgParameter and overwrites only the fields whose
            // arguments are present. A leading procedure call is followed, as in
            // GetToolCompensation.
            FCSpdChgParameter fcAdvSettings = new FCSpdChgParameter();
            string pathName = GetFirstPathProcCall();
            ApplicationProperty appProperty = null;
            if (pathName == null || pathName.Length == 0)
            {
                RsPathProcedure path = this.Path;
                // appProperty ends as the property of the last move instruction. Only a
                // Machining_SpdChg value leads to reading the first FCSpdChgAct action.
                for (int i = 0; i < path.Instructions.Count; i++)
                {
                    RsMoveInstruction instruction = path.Instructions[i] as RsMoveInstruction;
                    if (instruction != null)
                    {
                        LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(instruction);
                        appProperty = lgMoveInstruction.GetApplicationProperty();
                    }
                }

                if (appProperty != null && appProperty.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg)
                {
                    for (int i = 0; i < path.Instructions.Count; i++)
                    {
                        if (path.Instructions[i] is RsActionInstruction)
                        {
                            LgActionInstruction ActInst = new LgActionInstruction((RsActionInstruction)path.Instructions[i]);
                            if (ActInst.ActionInstruction.Name == "FCSpdChgAct")
                            {
                                RsInstructionArgument arg = null;
                                if (path.Instructions[i].InstructionArguments.TryGetInstructionArgument("Reference", ref arg))
                                {
                                    // Reference is parsed with the invariant culture, the same way
                                    // SetMachiningForce writes it. Text that is not a number
                                    // throws FormatException.
                                    fcAdvSettings.Reference = double.Parse(arg.Value, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (path.Instructions[i].InstructionArguments.TryGetInstructionArgument("RecoverFunName", ref arg))
                                {
                                    fcAdvSettings.RecoverFunName = arg.Value;
                                }
                                if (path.Instructions[i].InstructionArguments.TryGetInstructionArgument("NonStopAllTime", ref arg))
                                {
                                    // Boolean.Parse accepts only true or false text, in any case
                                    // and with surrounding white space, and throws FormatException
                                    // otherwise.
                                    fcAdvSettings.NonStopAllTime = Boolean.Parse(arg.Value);
                                }
                                if (path.Instructions[i].InstructionArguments.TryGetInstructionArgument("MultipleRecover", ref arg))
                                {
                                    fcAdvSettings.MultipleRecover = Boolean.Parse(arg.Value);
                                }
                                break;
                            }
                        }
                    }
                }

            }
            else
            {
                LgPath lgPath = new LgPath(Task.PathProcedures[pathName]);
                fcAdvSettings = lgPath.GetFCSpdChgParameter();
            }

            return fcAdvSettings;
        }

        /// <summary>
        /// Gets the machining force value from the first pressure servo argument in FC pressure servo step file
        /// or the FC speed change activate argument
        /// </summary>
        /// <returns>The machining force.</returns>
        public double GetForce()
        {
            // Returns 0.0 when no force is found. A leading procedure call is followed, as in the
            // other readers.
            double force = 0.0;
            string pathName = GetFirstPathProcCall();
            ApplicationProperty appProperty = null;
            if (pathName == null || pathName.Length == 0)
            {
                RsPathProcedure path = this.Path;
                for (int i = 0; i < path.Instructions.Count; i++)
                {
                    RsMoveInstruction instruction = path.Instructions[i] as RsMoveInstruction;
                    if (instruction != null)
                    {
                        LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(instruction);
                        appProperty = lgMoveInstruction.GetApplicationProperty();
                        // For plain Machining, the force is the Force argument of the first
                        // MACHINING move whose property is Machining. The break there also keeps
                        // appProperty at Machining, so the speed-change branch below is skipped.
                        if (appProperty != null && appProperty.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining)
                        {
                            if (lgMoveInstruction.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING)
                            {
                                RsInstructionArgument arg = null;
                                if (instruction.InstructionArguments.TryGetInstructionArgument("Force", ref arg))
                                {
                                    force = double.Parse(arg.Value, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                break;// break for loop
                            }
                        }
                    }
                }

                // Reached with Machining_SpdChg only when the loop ran to the end, where
                // appProperty belongs to the last move. The force is then the Reference argument
                // of the first FCSpdChgAct action.
                if (appProperty != null && appProperty.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg)
                {
                    for (int i = 0; i < path.Instructions.Count; i++)
                    {
                        if (path.Instructions[i] is RsActionInstruction)
                        {
                            LgActionInstruction ActInst = new LgActionInstruction((RsActionInstruction)path.Instructions[i]);
                            if (ActInst.ActionInstruction.Name == "FCSpdChgAct")
                            {
                                RsInstructionArgument arg = null;
                                if (path.Instructions[i].InstructionArguments.TryGetInstructionArgument("Reference", ref arg))
                                {
                                    force = double.Parse(arg.Value, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                break;
                            }
                        }
                    }
                }

            }
            else
            {
                LgPath lgPath = new LgPath(Task.PathProcedures[pathName]);
                force = lgPath.GetForce();
            }

            return force;
        }

        /// <summary>
        /// Gets the speed of the first instruction which has the given instruction type.
        /// </summary>
        /// <param name="instType">The instruction type.</param>
        /// <returns>The speed.</returns>
        public string GetSpeed(LgTarget.e_InstructionType instType)
        {
            // Returns the Speed argument text of the first move of the given type. It is empty
            // when there is no such move or the move has no Speed argument, and a leading
            // procedure call is followed.
            string speed = string.Empty;
            string pathName = GetFirstPathProcCall();
            if (pathName == null || pathName.Length == 0)
            {
                RsPathProcedure path = this.Path;
                for (int i = 0; i < path.Instructions.Count; i++)
                {
                    RsMoveInstruction instruction = path.Instructions[i] as RsMoveInstruction;
                    if (instruction != null)
                    {
                        LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(instruction);
                        if (lgMoveInstruction.InstructionType == (int)instType)
                        {
                            RsInstructionArgument arg = null;
                            if (instruction.InstructionArguments.TryGetInstructionArgument("Speed", ref arg))
                            {
                                speed = arg.Value;
                            }
                            break;// break for loop
                        }
                    }
                }
            }
            else
            {
                LgPath lgPath = new LgPath(Task.PathProcedures[pathName]);
                speed = lgPath.GetSpeed(instType);
            }

            return speed;
        }

        /// <summary>
        /// Gets the tool data name in the first path procedure call.
        /// If no path procedure call was found the path itself is checked for a tool data.
        /// </summary>
        /// <returns>The tool data name.</returns>
        public string GetToolDataName()
        {
            // Only the first move's ToolName is read, so later moves with other tools are not
            // looked at.
            string tool = string.Empty;
            string pathName = GetFirstPathProcCall();
            if (pathName == null || pathName.Length == 0)
            {
                RsPathProcedure path = this.Path;
                for (int i = 0; i < path.Instructions.Count; i++)
                {
                    RsMoveInstruction instruction = path.Instructions[i] as RsMoveInstruction;
                    if (instruction != null)
                    {
                        LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(instruction);
                        tool = lgMoveInstruction.ToolName;
                        break;// break for loop
                    }
                }
            }
            else
            {
                LgPath lgPath = new LgPath(Task.PathProcedures[pathName]);
                tool = lgPath.GetToolDataName();
            }

            return tool;
        }

        public void SetSyncIdent(int startIndex, int endIndex, float startIdent, float identIncrement)
        {
            // Works only when startIndex holds SyncMoveOn and endIndex holds SyncMoveOff, and
            // otherwise returns without changes.
            RsInstruction inst = Path.Instructions[startIndex];
            if (inst.Name != "SyncMoveOn")
                return;

            inst = Path.Instructions[endIndex];
            if (inst.Name != "SyncMoveOff")
                return;

            // The search starts at SyncMoveOn and walks backwards to the nearest move, which is
            // set to zone fine. When there is no move before it, nothing is changed.
            for (int i = startIndex; i >= 0; --i)
            {
                RsInstruction instruction = Path.Instructions[i];
                if (instruction is RsMoveInstruction)
                {
                    LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)instruction);
                    lgInst.SetArgumentValueByArgName("Zone", "fine");
                    break;
                }
            }

            LgMoveInstruction previousInst = null;
            // Moves in the range get consecutive ident numbers. Example: startIdent 10 with
            // identIncrement 5 gives 10, 15 and 20 to three moves. A negative startIdent is
            // replaced by 10.
            float ident = startIdent;
            if (ident < 0)
                ident = 10.0f;

            for (int i = startIndex; i <= endIndex; i++)
            {
                if (Path.Instructions[i] is RsMoveInstruction)
                {
                    previousInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                    previousInst.IdentNo = ident;
                    ident += identIncrement;
                }
            }

            // The last move inside the range is also set to fine. A range without moves changes
            // nothing here.
            if (previousInst != null)
                previousInst.SetArgumentValueByArgName("Zone", "fine");
        }

        /// <summary>
        /// Sets the working point & range
        /// </summary>
        public void SetWorkingPointAndRange(double toolWorkingPoint, double toolWorkingRange, Matrix4 robotGlobalFrame, Matrix4 homePositionTCP, Matrix4 homePositionTool0)
        {
            // robotHold comes from the tool of the first move and stays false without one. Only
            // the per-location spin adjustment uses it.
            bool robotHold = false;
            List<RsTarget> Targets = GetAllToPointAndCirPointTargets();
            RsToolData toolData = GetToolDataInFirstMoveInstruction();
            if (toolData != null)
            {
                robotHold = toolData.RobotHold;
            }

            //Set all the Targets rotation
            if (toolWorkingRange >= System.Math.PI * 2)
            {
                GeneratePathOnFace.AdjustTargetSpinAngle(Targets, robotGlobalFrame, homePositionTCP);
                ToolWorkingRange = toolWorkingRange;
                ToolWorkingPoint = toolWorkingPoint;
            }
            else
            {
                // Otherwise, targets are split by position: those before the first MACHINING
                // target, all MACHINING targets, and every other target after the first MACHINING
                // one. The last group includes MACHINING_END, DEP and non-machining targets that
                // lie between sections.
                List<RsTarget> NonMachiningTargets = new List<RsTarget>();
                List<RsTarget> firstMachingTargets = new List<RsTarget>();
                List<RsTarget> secondMachingTargets = new List<RsTarget>();
                bool machined = false;
                foreach (RsTarget target in Targets)
                {
                    LgTarget lgTarget = new LgTarget(target);
                    if (lgTarget.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING)
                    {
                        machined = true;
                        firstMachingTargets.Add(target);
                    }
                    else
                    {
                        if (!machined)
                            NonMachiningTargets.Add(target);
                        else
                            secondMachingTargets.Add(target);
                    }
                }

                // Only MACHINING targets are fitted into the working range. The others copy a z
                // spin angle: earlier targets take the angle of the first machining target, and
                // later ones take the angle of the last.
                if (firstMachingTargets.Count > 0)
                {
                    GeneratePathOnFace.AdjustTargetSpinAngleByTargetLocation(firstMachingTargets, robotGlobalFrame, homePositionTool0, homePositionTCP, robotHold, toolWorkingPoint, toolWorkingRange);

                    foreach (RsTarget target in NonMachiningTargets)
                    {
                        LgTarget lgTargetFirstMach = new LgTarget(firstMachingTargets[0]);
                        LgTarget lgTargetNonMach = new LgTarget(target);
                        // The mask marks only the z component, matching the vector, which carries
                        // only a z value.
                        lgTargetNonMach.SetAngleXYS(new Vector3(0, 0, lgTargetFirstMach.AngleXYS.z), new bool[] { false, false, true });
                    }

                    foreach (RsTarget target in secondMachingTargets)
                    {
                        LgTarget lgTargetLastMach = new LgTarget(firstMachingTargets[firstMachingTargets.Count - 1]);
                        LgTarget lgTargetSecondMach = new LgTarget(target);
                        lgTargetSecondMach.SetAngleXYS(new Vector3(0, 0, lgTargetLastMach.AngleXYS.z), new bool[] { false, false, true });
                    }

                    // With no MACHINING target, nothing is adjusted, and the stored working point
                    // and range keep their old values.
                    ToolWorkingRange = toolWorkingRange;
                    ToolWorkingPoint = toolWorkingPoint;
                }
            }
            // PathStatus is reset in every case, even when no target was adjusted.
            PathStatus = 0;
        }

        /// <summary>
        /// Sets the tool compensation.
        /// </summary>
        /// <param name="newToolCompensation">The new tool compensation.</param>
        public void SetToolCompensation(double newToolCompensation)
        {
            // Writes the negated value into the z offset of every ToPoint and CircPoint, keeps the
            // x and y offsets, and marks each target Undefined. Example: 0.002 sets z to -0.002,
            // which GetToolCompensation reads back as 0.002.
            List<RsTarget> targetList = GetAllToPointAndCirPointTargets();
            foreach (RsTarget iTarget in targetList)
            {
                LgTarget lgTarget = new LgTarget(iTarget);
                Vector3 offset = lgTarget.Offset;
                offset.z = -newToolCompensation;
                lgTarget.SetOffset(offset, false);
                lgTarget.SetConfigurationStatus(ConfigurationStatus.Undefined);
            }
            PathStatus = 0;
            return;
        }

        /// <summary>
        /// Sets the machining force of the approach, machining and departure instructions.
        /// </summary>
        /// <param name="newMachiningForce">The new machining force.</param>
        public void SetMachiningForce(double newMachiningForce, ApplicationProperty property)
        {
            // Plain Machining writes the force into every move that has a Force argument and
            // enables that argument. Machining_SpdChg writes it into the Reference argument of
            // every FCSpdChgAct action. Other process types change nothing. The value uses the
            // invariant culture, so 12.5 is written as 12.5 on any locale.
            RsPathProcedure path = this.Path;
            if (property.RobotProcessType == Machining.CAPI.PpRobotProcess.RobotProcessType.Machining)
            {
                for (int i = 0; i < path.Instructions.Count; i++)
                {
                    RsMoveInstruction instruction = path.Instructions[i] as RsMoveInstruction;
                    if (instruction != null)
                    {
                        LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(instruction);
                        RsInstructionArgument arg = null;
                        if (instruction.InstructionArguments.TryGetInstructionArgument("Force", ref arg))
                        {
                            arg.Enabled = true;
                            arg.Value = newMachiningForce.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            else if (property.RobotProcessType == Machining.CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg)
            {
                for (int i = 0; i < path.Instructions.Count; i++)
                {
                    if (path.Instructions[i] is RsActionInstruction)
                    {
                        LgActionInstruction actInst = new LgActionInstruction((RsActionInstruction)path.Instructions[i]);
                        if (actInst.ActionInstruction.Name == "FCSpdChgAct")
                        {
                            RsInstructionArgument arg = null;
                            if (path.Instructions[i].InstructionArguments.TryGetInstructionArgument("Reference", ref arg))
                            {
                                arg.Enabled = true;
                                arg.Value = newMachiningForce.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the machining speed of the approach, machining and departure instructions.
        /// </summary>
        /// <param name="newMachiningSpeed">The new machining speed.</param>
        public void SetMachiningSpeed(LgTarget.e_InstructionType instType, string newMachiningSpeed)
        {
            // Only moves whose instruction type equals instType are changed. The speed text is
            // written as given and the argument is enabled.
            RsPathProcedure path = this.Path;
            for (int i = 0; i < path.Instructions.Count; i++)
            {
                RsMoveInstruction instruction = path.Instructions[i] as RsMoveInstruction;
                if (instruction != null)
                {
                    LgMoveInstruction lgMoveInstruction = new LgMoveInstruction(instruction);
                    if (lgMoveInstruction.InstructionType == (int)instType)
                    {
                        RsInstructionArgument arg = null;
                        if (instruction.InstructionArguments.TryGetInstructionArgument("Speed", ref arg))
                        {
                            arg.Enabled = true;
                            arg.Value = newMachiningSpeed;
                        }
                    }
                }
            }
        }

        /**Private function**/
        private bool ProcTemplateValid(RsMoveInstruction MoveInstruction)
        {
            // Any exception from GetProcessTemplate counts as an invalid template. The returned
            // template itself is not used.
            bool IsValid = true;
            try
            {
                MoveInstruction.GetProcessTemplate();
            }

            catch
            {
                IsValid = false;
            }

            return IsValid;
        }

        /// <summary>
        /// Decides by the first APP, MACHINING_START, MACHINING_END or DEP move. APP or
        /// MACHINING_START first means forward, and MACHINING_END or DEP first means reversed.
        /// START and MACHINING moves are passed over, and a path with none of the four reads as
        /// forward. Example: START, DEP, MACHINING_END returns true.
        /// </summary>
        private bool PathHasBeenReversed()
        {
            RsPathProcedure path = this.Path;
            for (int i = 0; i < path.Instructions.Count; i++)
            {
                if (path.Instructions[i] is RsMoveInstruction)
                {
                    LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                    if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.APP)
                    {
                        return false;
                    }
                    else if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_START)
                    {
                        return false;
                    }
                    else if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.MACHINING_END)
                    {
                        return true;
                    }
                    else if (lgInst.InstructionType == (int)LgMoveInstruction.e_InstructionType.DEP)
                    {
                        return true;
                    }

                }
            }

            return false;
        }

        private void SetVisibilityMode(int ViewMode)
        {
            try
            {
                // ViewMode selects a PpVisibilitySetting. It sets path visibility and name
                // display, and supplies a target setting for each instruction type. Any exception
                // is logged as a warning.
                PpVisibilitySetting visibilitySetting = AppSettings.Global.VisibilitySettings.GetSetting(ViewMode);
                Path.Visible = visibilitySetting.ShowPath;
                Path.ShowName = visibilitySetting.ShowPathName;

                RsTask Task = (RsTask)Path.Parent;

                if (Path.Instructions.Count > 0)
                {
                    for (int i = 0; i < Path.Instructions.Count; i++)
                    {
                        if (Path.Instructions[i] is RsMoveInstruction)
                        {
                            LgMoveInstruction lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                            PpTargetVisibilitySetting targetVisibilitySetting = visibilitySetting.GetTargetVisibilitySetting(lgInst.InstructionType);
                            if (lgInst.HasToPoint)
                            {
                                // Update the visibility of the way points.
                                LgTarget lgTarget = new LgTarget(lgInst.ToPoint);
                                // A move whose ToPoint cannot be resolved is only logged. It is
                                // neither changed nor removed here.
                                if (lgTarget.Target == null)
                                {
                                    MainClass.OutputLog(LogMessageSeverity.Warning, Task.Name + ": " + Path.Name + ":", "Instruction index " + i.ToString() + " is not valid ToPoint Name: " + lgInst.ToPointName + ".");
                                }
                                else
                                {
                                    lgTarget.Target.ShowName = targetVisibilitySetting.ShowTargetName;
                                    lgTarget.Target.Visible = targetVisibilitySetting.ShowTarget;
                                    lgTarget.Target.ShowReferenceFrame = targetVisibilitySetting.ShowTargetReference;

                                    if (lgInst.HasCircPoint)
                                    {
                                        // An invalid circle point changes the path itself: the
                                        // move is replaced by a linear move, and lgInst is wrapped
                                        // again around the replacement at the same index.
                                        if (!lgInst.CirclePointValid())
                                        {
                                            ConvertMotionTypeBadCircularToLinear(i);
                                            lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                                        }
                                        else
                                        {
                                            LgTarget lgTargetCircPoint = new LgTarget(lgInst.CircPoint);
                                            lgTargetCircPoint.Target.ShowName = targetVisibilitySetting.ShowTargetName;
                                            lgTargetCircPoint.Target.Visible = targetVisibilitySetting.ShowTarget;
                                            lgTargetCircPoint.Target.ShowReferenceFrame = targetVisibilitySetting.ShowTargetReference;
                                        }
                                    }
                                    else if (lgInst.HasViaPoint)
                                    {
                                        // An invalid via point is handled the same way, through
                                        // ConvertMotionTypeBadViaToLinear.
                                        if (!lgInst.ViaPointValid())
                                        {
                                            ConvertMotionTypeBadViaToLinear(i);
                                            lgInst = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                                        }
                                        else
                                        {
                                            LgTarget lgTargetViaPoint = new LgTarget(lgInst.ViaPoint);
                                            lgTargetViaPoint.Target.ShowName = targetVisibilitySetting.ShowTargetName;
                                            lgTargetViaPoint.Target.Visible = targetVisibilitySetting.ShowTarget;
                                            lgTargetViaPoint.Target.ShowReferenceFrame = targetVisibilitySetting.ShowTargetReference;
                                        }
                                    }
                                }
                            }
                            else if (lgInst.HasJointPos)
                            {
                                // Joint targets only get Visible, because the name and frame
                                // settings are applied to robtargets only. An invalid joint target
                                // is logged and left in place.
                                if (lgInst.JointTargetValid)
                                {
                                    RsJointTarget JointTarget = lgInst.JointTarget;
                                    JointTarget.Visible = targetVisibilitySetting.ShowTarget;
                                    if (lgInst.HasViaPoint)
                                    {
                                        RsJointTarget viaJointTarget = lgInst.ViaJointTarget;
                                        if (viaJointTarget != null)
                                        {
                                            viaJointTarget.Visible = targetVisibilitySetting.ShowTarget;
                                        }
                                    }
                                }
                                else
                                {
                                    MainClass.OutputLog(LogMessageSeverity.Warning, Task.Name + ": " + Path.Name + ":", "Instruction index " + i.ToString() + " is not valid JointPos name: " + lgInst.JointPosName + ".");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", "Failed to set visibility mode: " + ex.Message);
            }
        }

        private RsInstructionArgument GetInstructionArgument(RsMoveInstruction FromInst, string ArgName)
        {
            try
            {
                RsInstructionArgument argument = FromInst.InstructionArguments[ArgName];
                return argument;
            }
            catch
            {
                return null;
            }
        }

    }
}
