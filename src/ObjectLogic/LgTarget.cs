/*
 * Keeps the path-planning settings of one RsTarget as named attributes on that target through
 * ObjAttributes, so instruction kind, arm, wrist and tool config, search type, clear distance,
 * template name and curvature are read back from the target on every get rather than cached here.
 * Geometric edits all follow one pattern: build a fresh LgTargetMath from the target, let it
 * change the reference and target matrices, then write them back with UpdateTarget. Most edits
 * afterwards set the configuration status to NotValidConfig, which makes HasSolution false until
 * Calculated or Valid is set again, and raise Modified. The reference target kept in
 * _ReferenceTarget is stored by the conversion and SetAppDepPoint methods and reused by the
 * SetAppDepPoint overloads that take no reference, so approach and depart points can be rebuilt
 * from it.
 */
using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    public class LgTarget
    {
        #region SETTINGS for storage in frames
        /// <summary>
        /// Each getter and its setter must use the same key string; a getter whose key has no
        /// stored value returns the default it passes to ObjAttributes.
        /// </summary>
        private const string cKeyArmConfig = "ppArmConfig";         // serialized with FileXml
        private const string cKeyWristConfig = "ppWristConfig";     // serialized with FileXml
        private const string cKeyToolConfig = "ppToolConfig";       // serialized with FileXml
        private const string cKeyInstructionType = "ppInstructionType";// serialized with FileXml
        private const string cKeyStoredProcessTemplateName = "ppProcessTemplateName";   // serialized with FileXml
        private const string cKeySearchType = "ppSearchType"; 
        private const string cKeySearchClearDistance = "ppSearchClearDistance";
        private const string cKeyCurvature = "ppCurvature";
        #endregion SETTINGS for storage in frames

        /// <summary>
        /// Raised by SendTargetModifiedEvent with this LgTarget as sender and an empty EventArgs;
        /// several setters raise it more than once per call.
        /// </summary>
        public event LgTargetEventHandler Modified;
        public delegate void LgTargetEventHandler(object r, EventArgs e);

        public RsTarget Target;
        /// <summary>
        /// Target an approach or depart point is built from; null for air targets and after
        /// SetRefMatrixInvertOfTarget, and no getter exposes it.
        /// </summary>
        RsTarget _ReferenceTarget;

        #region enum section
        #region enum e_InstructionType
        /// <summary>
        /// The values are powers of two, but every switch below compares the whole stored int with
        /// one value, so a combination such as Air | Search = 3, or None, reaches the default
        /// branches: text "Air", reference type Air, neither approach/depart nor process.
        /// </summary>
        [Flags]
        public enum e_InstructionType
        {
            Air = 1,
            Search = 2,
            SingleProc = 4,
            Approach = 8,               // 1 Offset am Ende der Annäherung
            Depart = 16,                // 1 Offset am Anfang  der Abfahrt
            ProcStart = 32,             //          'EndMoveCond
            ProcVia = 64,
            ProcEnd = 128,             // ZoneDataEnd 
            None = 256,
        };
        #endregion enum e_InstructionType
        #region enum eTargetReferenceType
        /// <summary>
        /// TargetReferenceType returns these as ints, Air = 0 through Process = 5.
        /// </summary>
        public enum eTargetReferenceType { Air, NormalSearch, GroveSearch, SingleProc, ApproachDepart, Process };  // Ziel-Typ 
        #endregion enum eTargetReferenceType
        #region enum eSearchType
        /// <summary>
        /// Stored by SearchType as 0 for Normal and 1 for Grove.
        /// </summary>
        public enum eSearchType { Normal, Grove }                           //aus FormSearchType und FrmSearchParams1Norm2Grove
        #endregion enum eSearchType
        #region enum InstructionTypes
        /// <summary>
        /// What a path item reports as its instruction type: the role of its target, Joint for a
        /// joint target, which has no role, and Target (no role) for path starts and action items.
        /// </summary>
        public enum InstructionTypes
        {
            Approach = (int)e_InstructionType.Approach,
            Departure = (int)e_InstructionType.Depart,
            Target = (int)e_InstructionType.None,
            Joint = 512,
        };
        #endregion enum InstructionTypes
        #region enum ITypes
        /// <summary>
        /// Instruction kinds the position editor accepts, compared with the role in
        /// InstructionType: the same six roles the rotation editor changes (air, approach,
        /// depart, process start, via and end), in the order the editor lists them.
        /// Undefined is 0, the type kept while nothing valid is selected.
        /// </summary>
        public enum ITypes
        {
            Undefined = 0,
            MoveL = (int)e_InstructionType.Air,
            MoveC = (int)e_InstructionType.Approach,
            MoveAbsJ = (int)e_InstructionType.Depart,
            SearchL = (int)e_InstructionType.ProcStart,
            SearchC = (int)e_InstructionType.ProcVia,
            SoftMove0 = (int)e_InstructionType.ProcEnd,
        };
        #endregion enum ITypes
        #endregion enum section

        #region CONSTRUCTORS

        /// <summary>
        /// Unlike the other constructors it writes no attributes and leaves the configuration
        /// status as it is.
        /// </summary>
        public LgTarget(RsTarget Target)
        {           // for temporary use
            this.Target = Target;
            _ReferenceTarget = null;
        }


        /// <summary>
        /// Assigning InstructionType and ConfigSetting writes attributes onto the target; no
        /// handler can be attached yet inside a constructor, so the Modified event raised on a
        /// changed instruction type reaches nobody.
        /// </summary>
        public LgTarget(RsTarget Target, int InstructionType, RobotConfiguration ConfigSetting)
        {           // Constructor
            this.Target = Target;
            _ReferenceTarget = null;
            this.InstructionType = InstructionType;
            this.ConfigSetting = ConfigSetting;
            this.Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
        }


        /// <summary>
        /// LgTargetMath starts from RefFrame, places the target at Offset with AngleXYS.x and .y as
        /// angles and .z as spin, and UpdateTarget writes the resulting matrices into Target.
        /// </summary>
        public LgTarget(RsTarget Target, int InstructionType, RobotConfiguration ConfigSetting, Matrix4 RefFrame, Vector3 Offset, Vector3 AngleXYS)
        {   // Constructor
            this.Target = Target;
            _ReferenceTarget = null;
            this.InstructionType = InstructionType;
            this.ConfigSetting = ConfigSetting;
            this.Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
            LgTargetMath TgtMat = new LgTargetMath(RefFrame);
            TgtMat.SetTargetMatrix(Offset, AngleXYS.x, AngleXYS.y, AngleXYS.z);
            TgtMat.UpdateTarget(ref this.Target);
        }


        /// <summary>
        /// Same as the constructor above, but the caller supplies the already prepared matrices.
        /// </summary>
        public LgTarget(RsTarget Target, int InstructionType, RobotConfiguration ConfigSetting, LgTargetMath TargetMatrixData)
        {   // Constructor
            this.Target = Target;
            _ReferenceTarget = null;
            this.InstructionType = InstructionType;
            this.ConfigSetting = ConfigSetting;
            this.Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
            TargetMatrixData.UpdateTarget(ref this.Target);
        }
        #endregion CONSTRUCTORS

        #region PUBLIC PROPERTIES
        public Vector3 AngleXYS
        {
            get
            {
                // Computed on each read from the current reference-frame and target global
                // matrices, so it always reflects the latest move.
                LgTargetMath TgtMat = new LgTargetMath(Target.ReferenceFrame.GlobalMatrix, Target.Transform.GlobalMatrix);
                return TgtMat.AngleXYS;
            }
        }

        public string ConfigurationAsText
        {
            get
            {
                // Only Cf1, Cf4, Cf6 and Cfx appear, e.g. 0, -1, 0, 1 give "[0,-1,0,1]".
                ConfigurationData currConfig = Target.RobTarget.ConfigurationData;
                return "[" + currConfig.Cf1.ToString() + "," +
                             currConfig.Cf4.ToString() + "," +
                             currConfig.Cf6.ToString() + "," +
                             currConfig.Cfx.ToString() + "]";
            }
        }


        //'-----------------------------------------------------------------------------------------

        public Vector3 Curvature
        // Curvature for Weaving
        {
            get
            {
                // Returns the zero vector when no curvature has been stored.
                return ObjAttributes.ReadVector3(Target, cKeyCurvature, new Vector3(0, 0, 0));
            }
            set
            {
                ObjAttributes.WriteVector3(Target, cKeyCurvature, value);
            }
        }

        //'-----------------------------------------------------------------------------------------
        //'             'ret = ConfigSetting	'wird in Xml gespeichert
        public RobotConfiguration ConfigSetting
        {
            get
            {
                // Builds a new RobotConfiguration from the three stored ints on each read, so
                // changing the returned object stores nothing until it is assigned back.
                return ReadRobotConfiguration();

            }
            set
            {
                WriteRobotConfiguration(value);
            }
        }

        public bool HasSolution
        {
            // Any other status, including the NotValidConfig set by most edits here, counts as no
            // solution.
            get { return (Target.RobTarget.ConfigurationStatus == ConfigurationStatus.Calculated || Target.RobTarget.ConfigurationStatus == ConfigurationStatus.Valid); }
        }

        #region Instruction Type as Text

        public string InstructionTypeAsText
        {
            get
            {
                // Depart is shown as "Departing"; None and combined flag values fall to the
                // default "Air".
                switch (InstructionType)
                {
                    case (int)e_InstructionType.Air:
                        return "Air";
                    case (int)e_InstructionType.Approach:
                        return "Approach";
                    case (int)e_InstructionType.ProcStart:
                        return "Start";
                    case (int)e_InstructionType.ProcVia:
                        return "Via";
                    case (int)e_InstructionType.ProcEnd:
                        return "End";
                    case (int)e_InstructionType.Depart:
                        return "Departing";
                    case (int)e_InstructionType.Search:
                        return "Search";
                    case (int)e_InstructionType.SingleProc:
                        return "SingleProc";
                    default:
                        return "Air";
                }
            }
        }

        #endregion Instruction Type as Text

        public int InstructionType      // Target Instruction Type - normally Air
        {
            // Returns Air (1) when no instruction type has been stored.
            get { return ObjAttributes.ReadInt(Target, cKeyInstructionType, (int)e_InstructionType.Air); }
            set
            {
                // Compares with the stored value first, so assigning the current value neither
                // writes nor raises Modified.
                if (value != InstructionType)
                {
                    ObjAttributes.WriteInt(Target, cKeyInstructionType, value);     // store in serialized stationProperties
                    SendTargetModifiedEvent();
                }
            }
        }

        public bool IsApproachDepart
        {
            get
            {
                // True only for exactly Approach (8) or Depart (16).
                switch (InstructionType)
                {
                    case (int)e_InstructionType.Approach:
                        return true;
                    case (int)e_InstructionType.Depart:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool IsProcessSection
        {
            get
            {
                // True only for exactly ProcStart, ProcVia or ProcEnd (32, 64, 128).
                switch (InstructionType)
                {
                    case (int)e_InstructionType.ProcStart:
                        return true;
                    case (int)e_InstructionType.ProcVia:
                        return true;
                    case (int)e_InstructionType.ProcEnd:
                        return true;
                    default:
                        return false;
                }
            }
        }
        #endregion PUBLIC PROPERTIES

        public Vector3 Offset        // OFFSET to reference frame
        {
            get
            {
                // Translation of the target expressed in its reference frame, recomputed on each
                // read by TargetOffset.
                return (TargetOffset());
            }
        }

        public RsTarget ReferenceTarget      // ask in cont it won't change default
        {
            set
            {
                // Only replaces the reference the reference-less SetAppDepPoint overloads follow;
                // nothing moves and Modified is not raised.
                _ReferenceTarget = value;
            }
        }


        public int SearchType     // Type of Search      0 = Normal, 1 = Grove
        {       // ask in constructor of cont

            get
            {
                // Returns Normal (0) when nothing is stored; the setter writes without comparing
                // and never raises Modified.
                return ObjAttributes.ReadInt(Target, cKeySearchType, (int)eSearchType.Normal);
            }
            set
            {
                ObjAttributes.WriteInt(Target, cKeySearchType, value);
            }
        }

        public double SearchClearDistance
        {
            set
            {
                // Write-only; read back through GetSearchClearDistance, which lets the caller
                // choose the default.
                ObjAttributes.WriteDouble(Target, cKeySearchClearDistance, value);
            }
        }

        public string StoredApplicationPropertyName
        {
            get
            {
                // Uses the process-template key, so this name and the template name share one
                // stored attribute.
                return ObjAttributes.ReadString(Target, cKeyStoredProcessTemplateName);
            }
            set
            {
                ObjAttributes.WriteString(Target, cKeyStoredProcessTemplateName, value);
            }
        }

        public int TargetReferenceType      // used in cont.FrameEditor.RemoveTarget() --> OK here
        {
            get
            {
                // Depart maps to ApproachDepart like Approach; None and combined values map to Air.
                switch (InstructionType)
                {
                    case (int)e_InstructionType.Air:
                        return (int)eTargetReferenceType.Air;
                    case (int)e_InstructionType.Approach:
                        return (int)eTargetReferenceType.ApproachDepart;
                    case (int)e_InstructionType.Depart:
                        return (int)eTargetReferenceType.ApproachDepart;
                    case (int)e_InstructionType.ProcStart:
                        return (int)eTargetReferenceType.Process;
                    case (int)e_InstructionType.ProcVia:
                        return (int)eTargetReferenceType.Process;
                    case (int)e_InstructionType.ProcEnd:
                        return (int)eTargetReferenceType.Process;
                    case (int)e_InstructionType.Search:
                        // Any stored search type other than 0 gives GroveSearch.
                        return ((SearchType == (int)eSearchType.Normal) ? (int)eTargetReferenceType.NormalSearch : (int)eTargetReferenceType.GroveSearch);
                    case (int)e_InstructionType.SingleProc:
                        return (int)eTargetReferenceType.SingleProc;
                    default:
                        return (int)eTargetReferenceType.Air;
                }
            }
        }

        public void ModifyExternalAxes(ExternalAxisValues ExternalAxisValues, bool SendModifyEvent, bool[] Mask, bool ModRelative)
        {
            // Current axes come from the target; for each index a masked entry takes the new
            // value, plus the old one when ModRelative, and an unmasked entry keeps the old value,
            // e.g. old [10, 20], new [5, 5], Mask [true, false], relative give [15, 20]. Mask and
            // the new values need at least as many entries as the current axes, or indexing
            // throws.
            ExternalAxisValues ExtValues = Target.RobTarget.GetExternalAxes(true);
            double[] old = ExtValues.GetAxisValues();
            // Without current axis values the method changes nothing and raises no event.
            if (old != null)
            {
                double[] ExtAxeValues = ExternalAxisValues.GetAxisValues();
                for (int i = 0; i < old.Length; i++)
                {
                    if (Mask[i])     // if anything selected
                    {
                        if (ModRelative)
                            ExtAxeValues[i] += old[i];
                    }
                    else
                    {
                        ExtAxeValues[i] = old[i];
                    }
                }
                // Passes true for the flag that SetExternalAxes below exposes as
                // convertSIToRapidData; ConvertToExternalAxisValues only fills the axes when
                // exactly six values are present.
                Target.RobTarget.SetExternalAxes(ConvertToExternalAxisValues(ExtAxeValues), true);
                if (SendModifyEvent)
                {
                    Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
                    SendTargetModifiedEvent();
                }
            }
        }

        /// <summary>
        /// Stores the reference, rebuilds the reference matrix from it and writes both matrices
        /// back; the InstructionType assignment raises Modified if the type changed, and the
        /// explicit call raises it again. The configuration status is left as it was.
        /// </summary>
        public void ConvertToApproachInstruction(RsTarget ReferenceTarget)         // used in cont.FormProcessTemplates
        {
            _ReferenceTarget = ReferenceTarget;
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.ModifyRefMatrixAsAppDepPoint(ReferenceTarget);
            TgtMath.UpdateTarget(ref Target, true);
            InstructionType = (int)e_InstructionType.Approach;
            SendTargetModifiedEvent();
        }

        /// <summary>
        /// Identical to ConvertToApproachInstruction except that the stored instruction type
        /// becomes Depart.
        /// </summary>
        public void ConvertToDepartInstruction(RsTarget ReferenceTarget)         // used in cont.FormProcessTemplates
        {
            _ReferenceTarget = ReferenceTarget;
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.ModifyRefMatrixAsAppDepPoint(ReferenceTarget);
            TgtMath.UpdateTarget(ref Target, true);
            InstructionType = (int)e_InstructionType.Depart;
            SendTargetModifiedEvent();
        }

        /// <summary>
        /// Drops the reference and derives the reference matrix from the target's own pose, then
        /// stores Air; as with the other conversions Modified may fire twice.
        /// </summary>
        public void ConvertToAirInstruction()         // used in cont.FormProcessTemplates
        {
            _ReferenceTarget = null;
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.SetRefMatrixInvertOfTarget();
            TgtMath.UpdateTarget(ref Target, true);
            InstructionType = (int)e_InstructionType.Air;
            SendTargetModifiedEvent();
        }

        public double GetSearchClearDistance(double DefaultClearDistance)
        {
            // Returns DefaultClearDistance when no clear distance has been stored on the target.
            return ObjAttributes.ReadDouble(Target, cKeySearchClearDistance, DefaultClearDistance);
        }


        /// <summary>
        /// With ModifyTargetMatrix false the matrices are still written back, but the status stays
        /// unchanged and no event is raised.
        /// </summary>
        public void RefMatrixSet(Matrix4 RefMatrix, bool ModifyTargetMatrix)
        {
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.SetRefMatrix(RefMatrix, ModifyTargetMatrix);
            TgtMath.UpdateTarget(ref Target);

            if (ModifyTargetMatrix)
            {
                Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
                SendTargetModifiedEvent();
            }
        }


        /// <summary>
        /// Always raises Modified; the configuration status is left unchanged regardless of
        /// ModifyTargetMatrix.
        /// </summary>
        public void RefMatrix_RotateAround_X_To_Vector(Vector3 Vector, bool ModifyTargetMatrix)
        {
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.RotateRefMatrix_Around_X_To_Vector(Vector, ModifyTargetMatrix);     // ret = False, wenn (Vector.Length = 0)
            TgtMath.UpdateTarget(ref Target);
            SendTargetModifiedEvent();
        }


        public void RefMatrixRotateXYZ_Local(Vector3 Rotation, bool ModifyTargetMatrix)       // used in cont.FormObjcPosition
        {
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.RotateRefMatrixXYZ_Local(Rotation, ModifyTargetMatrix);
            TgtMath.UpdateTarget(ref Target);
            SendTargetModifiedEvent();
        }


        /// <summary>
        /// Any index other than 0 or 1, including negative ones, sets the Z vector.
        /// </summary>
        public void RefMatrixSet_Vector(Vector3 Vector, bool ModifyTargetMatrix, int VectorIndex)
        {       // VectorIndex XAxis = 0, YAxis = 1, ZAxis = 2
            LgTargetMath TgtMath = new LgTargetMath(Target);
            switch (VectorIndex)
            {
                case (0):
                    TgtMath.SetRefMatrixX_Vector(Vector, ModifyTargetMatrix);
                    break;
                case (1):
                    TgtMath.SetRefMatrixY_Vector(Vector, ModifyTargetMatrix);
                    break;
                default:
                    TgtMath.SetRefMatrixZ_Vector(Vector, ModifyTargetMatrix);
                    break;
            }
            TgtMath.UpdateTarget(ref Target);
            SendTargetModifiedEvent();
        }

        /// <summary>
        /// Missing attributes give arm 1, wrist 1 and tool 0.
        /// </summary>
        private RobotConfiguration ReadRobotConfiguration()
        {
            RobotConfiguration result = new RobotConfiguration();
            result.ArmConfig = ObjAttributes.ReadInt(Target, cKeyArmConfig, 1);
            result.WristConfig = ObjAttributes.ReadInt(Target, cKeyWristConfig, 1);
            result.ToolConfig = ObjAttributes.ReadInt(Target, cKeyToolConfig, 0);
            return result;
        }


        /// <summary>
        /// The reference's external axes are copied onto this target before the pose is rebuilt, so
        /// both share the same axis values; ReferenceTarget must not be null, since its RobTarget
        /// is read at once. The status is always reset, the event only when asked.
        /// </summary>
        public void SetAppDepPoint(RsTarget ReferenceTarget, double zvOffset, bool SendModifyEvent)
        {
            _ReferenceTarget = ReferenceTarget;
            Target.RobTarget.SetExternalAxes(_ReferenceTarget.RobTarget.GetExternalAxes(false), false);
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.ModifyAsAppDepPoint(_ReferenceTarget, zvOffset);
            TgtMath.UpdateTarget(ref Target);
            Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
            if (SendModifyEvent)
                SendTargetModifiedEvent();
        }


        /// <summary>
        /// Same sequence as the overload above, with an additional xvOffset passed to
        /// ModifyAsAppDepPoint.
        /// </summary>
        public void SetAppDepPoint(RsTarget ReferenceTarget, double xvOffset, double zvOffset, bool SendModifyEvent)
        {
            _ReferenceTarget = ReferenceTarget;
            Target.RobTarget.SetExternalAxes(_ReferenceTarget.RobTarget.GetExternalAxes(false), false);
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.ModifyAsAppDepPoint(_ReferenceTarget, xvOffset, zvOffset);
            TgtMath.UpdateTarget(ref Target);
            Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
            if (SendModifyEvent)
                SendTargetModifiedEvent();
        }


        /// <summary>
        /// Same sequence, with ModifyAsAppDepPoint using no offset values.
        /// </summary>
        public void SetAppDepPoint(RsTarget ReferenceTarget, Boolean SendModifyEvent)
        {
            _ReferenceTarget = ReferenceTarget;
            Target.RobTarget.SetExternalAxes(_ReferenceTarget.RobTarget.GetExternalAxes(false), false);
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.ModifyAsAppDepPoint(_ReferenceTarget);
            TgtMath.UpdateTarget(ref Target);
            Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
            if (SendModifyEvent)
                SendTargetModifiedEvent();
        }


        /// <summary>
        /// Rebuilds from the stored reference; without one the call does nothing at all, not even
        /// the status reset.
        /// </summary>
        public void SetAppDepPoint(double zvOffset, Boolean SendModifyEvent)
        {
            if (_ReferenceTarget != null)
            {
                Target.RobTarget.SetExternalAxes(_ReferenceTarget.RobTarget.GetExternalAxes(false), false);
                LgTargetMath TgtMath = new LgTargetMath(Target);
                TgtMath.ModifyAsAppDepPoint(_ReferenceTarget, zvOffset);
                TgtMath.UpdateTarget(ref Target);
                Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
                if (SendModifyEvent)
                    SendTargetModifiedEvent();
            }
        }


        /// <summary>
        /// Same as the overload above, without an offset value.
        /// </summary>
        public void SetAppDepPoint(bool SendModifyEvent)
        {
            if (_ReferenceTarget != null)
            {
                Target.RobTarget.SetExternalAxes(_ReferenceTarget.RobTarget.GetExternalAxes(false), false);
                LgTargetMath TgtMath = new LgTargetMath(Target);
                TgtMath.ModifyAsAppDepPoint(_ReferenceTarget);
                TgtMath.UpdateTarget(ref Target);
                Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
                if (SendModifyEvent)
                    SendTargetModifiedEvent();
            }
        }

        public void SetExternalAxes(ExternalAxisValues ExternalAxisValues, bool convertSIToRapidData, bool SendModifyEvent)
        {
            // The axes are written in every case; only with SendModifyEvent is the status reset
            // and Modified raised.
            Target.RobTarget.SetExternalAxes(ExternalAxisValues, convertSIToRapidData);
            if (SendModifyEvent)
            {
                Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
                SendTargetModifiedEvent();
            }
        }

        /// <summary>
        /// Neither resets the configuration status nor raises Modified, unlike
        /// ConvertToAirInstruction, and it leaves the stored instruction type as it is.
        /// </summary>
        public void SetRefMatrixInvertOfTarget()
        {
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.SetRefMatrixInvertOfTarget();
            TgtMath.UpdateTarget(ref Target);
            _ReferenceTarget = null;
        }


        public void SetTargetMatrix(Matrix4 RefMatrix, Matrix4 TargetMatrix)
        {
            // Writes both matrices directly instead of going through LgTargetMath, then
            // invalidates the configuration.
            Target.ReferenceFrame.GlobalMatrix = RefMatrix;                                          // TgtMath.UpdateTarget will exec Target.Transform.GlobalMatrix = value;
            Target.Transform.GlobalMatrix = TargetMatrix;
            Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
            SendTargetModifiedEvent();
        }


        public void SetTargetMatrix(LgTargetMath Data)
        {
            // Same as above, taking both matrices from an LgTargetMath already prepared by the
            // caller.
            Target.ReferenceFrame.GlobalMatrix = Data.RefMatrix;                                          // TgtMath.UpdateTarget will exec Target.Transform.GlobalMatrix = value;
            Target.Transform.GlobalMatrix = Data.TargetMatrix;
            Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
            SendTargetModifiedEvent();
        }

        public void SetRcsPosition(Vector3 NewPos, bool[] Mask, bool ModifyTargetMatrix)
        {
            // Only the components selected by Mask are moved; the status is not reset, but
            // Modified is always raised.
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.SetRcsLocalPosition(NewPos, Mask, ModifyTargetMatrix);     // used when moved in jogging
            TgtMath.UpdateTarget(ref Target);
            SendTargetModifiedEvent();
        }

        public void SetRcsPosition(Matrix4 Reference, Vector3 NewPos, bool[] Mask, bool ModRelative, bool ModifyTargetMatrix)
        {
            // Position is taken relative to the given Reference matrix and, with ModRelative,
            // added to the current one; status is not reset.
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.SetRcsPosition(Reference, NewPos, Mask, ModRelative, ModifyTargetMatrix);
            TgtMath.UpdateTarget(ref Target);
            SendTargetModifiedEvent();
        }


        public void SetOffsetFromStickOut(Vector3 OffsetStickOut, Double NominalStickout)
        {
            LgTargetMath TgtMath = new LgTargetMath(Target);
            // Leaves the configuration status unchanged and always raises Modified.
            TgtMath.SetOffsetFromStickOut(OffsetStickOut, NominalStickout);
            TgtMath.UpdateTarget(ref Target);
            SendTargetModifiedEvent();

        }

        /// <summary>
        /// The offset and angle setters below all leave the configuration status unchanged and
        /// always raise Modified, even though the pose may have moved.
        /// </summary>
        public void SetOffset(Vector3 NewOffset, bool AddRelative)
        {
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.SetOffset(NewOffset, AddRelative);
            TgtMath.UpdateTarget(ref Target);
            SendTargetModifiedEvent();
        }

        public void SetOffset(Vector3 NewOffset, bool[] Mask)
        {
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.SetOffset(NewOffset, Mask);
            TgtMath.UpdateTarget(ref Target);
            SendTargetModifiedEvent();
        }

        public void SetAngleXYS(Vector3 NewAngleXYS)
        {
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.SetAngleXYS(NewAngleXYS);
            TgtMath.UpdateTarget(ref Target);
            SendTargetModifiedEvent();
        }

        public void SetAngleXYS(Vector3 NewAngleXYS, bool[] Mask)
        {
            LgTargetMath TgtMath = new LgTargetMath(Target);
            TgtMath.SetAngleXYS(NewAngleXYS, Mask);
            TgtMath.UpdateTarget(ref Target);
            SendTargetModifiedEvent();

        }

        public void SetConfigSetting(RobotConfiguration ConfigSetting)
        {
            // The ConfigSetting setter writes the three config ints to the target before the
            // status is invalidated.
            this.ConfigSetting = ConfigSetting;
            Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
            SendTargetModifiedEvent();
        }

        public void SetConfigurationStatus(ConfigurationStatus ConfigurationStatus)
        {
            // Sets any status directly, so Calculated or Valid here make HasSolution true without
            // any solving.
            Target.RobTarget.ConfigurationStatus = ConfigurationStatus;
            SendTargetModifiedEvent();
        }


        public void SetConfiguration(ConfigurationData ConfigData, ConfigurationStatus ConfigurationStatus)
        {
            // Stores the joint configuration data and its status together in one call with one
            // event.
            Target.RobTarget.ConfigurationData = ConfigData;
            Target.RobTarget.ConfigurationStatus = ConfigurationStatus;
            SendTargetModifiedEvent();
        }

        public void SetConfiguration(ConfigurationData ConfigData, RobotConfiguration ConfigSetting, ConfigurationStatus ConfigurationStatus)
        {
            // Also persists the config setting attributes between data and status.
            Target.RobTarget.ConfigurationData = ConfigData;
            this.ConfigSetting = ConfigSetting;
            Target.RobTarget.ConfigurationStatus = ConfigurationStatus;
            SendTargetModifiedEvent();
        }


        public void SetTargetLocationInRefFrame(Vector3 Pos, double RX, double RY, double Spin)
        {
            LgTargetMath TgtMath = new LgTargetMath(Target);
            // Only the target transform is written, directly from TargetMatrix; the reference
            // frame is left unchanged because UpdateTarget is not called.
            TgtMath.SetTargetMatrix(Pos, RX, RY, Spin);
            Target.Transform.GlobalMatrix = TgtMath.TargetMatrix;
            Target.RobTarget.ConfigurationStatus = ConfigurationStatus.NotValidConfig;
            SendTargetModifiedEvent();
        }

        public void UpdateTarget(Matrix4 TargetMatrix, ConfigurationData ConfigData, RobotConfiguration ConfigSetting, ConfigurationStatus ConfigurationStatus)
        {
            // The transform is set first so that, for an exact Air type, the LgTargetMath built
            // next derives the reference matrix from the new pose; other types keep their
            // reference frame.
            Target.Transform.GlobalMatrix = TargetMatrix;
            if (InstructionType == (int)e_InstructionType.Air)
            {
                LgTargetMath TgtMath = new LgTargetMath(Target);
                TgtMath.SetRefMatrixInvertOfTarget();
                TgtMath.UpdateTarget(ref Target);
            }
            Target.RobTarget.ConfigurationData = ConfigData;
            this.ConfigSetting = ConfigSetting;
            Target.RobTarget.ConfigurationStatus = ConfigurationStatus;
            SendTargetModifiedEvent();

        }

        #region PRIVATE SUBROUTINES
        #region Methods for storing instruction related data

        private void WriteRobotConfiguration(RobotConfiguration ConfigSetting)
        {
            ObjAttributes.WriteInt(Target, cKeyArmConfig, ConfigSetting.ArmConfig);
            ObjAttributes.WriteInt(Target, cKeyWristConfig, ConfigSetting.WristConfig);
            ObjAttributes.WriteInt(Target, cKeyToolConfig, ConfigSetting.ToolConfig);
        }

        #endregion Methods for storing instruction related data
        #endregion

        /// <summary>
        /// Any length other than six returns a new ExternalAxisValues with no axis filled from the
        /// array.
        /// </summary>
        private ExternalAxisValues ConvertToExternalAxisValues(double[] ExtAxValues)
        {
            ExternalAxisValues result = new ExternalAxisValues();
            if (ExtAxValues.Length == 6)
            {
                result.Eax_a = ExtAxValues[0];
                result.Eax_b = ExtAxValues[1];
                result.Eax_c = ExtAxValues[2];
                result.Eax_d = ExtAxValues[3];
                result.Eax_e = ExtAxValues[4];
                result.Eax_f = ExtAxValues[5];
            }
            return result;
        }

        private Vector4 Reverse(Vector4 v)
        {
            // Negates x, y and z and keeps w, e.g. (1, 2, 3, 4) gives (-1, -2, -3, 4).
            Vector4 result = new Vector4(-v.x, -v.y, -v.z, v.w);
            return result;
        }

        private double RAD(double Degrees)
        {
            // Degrees to radians, e.g. 180 gives pi.
            return (Degrees * System.Math.PI / 180);
        }

        private void SendTargetModifiedEvent()
        {
            EventArgs e = new EventArgs();
            // The null check skips raising when no handler is attached.
            if (Modified != null)
                Modified(this, e);
        }

        private Vector3 TargetOffset()  // private
        {
            // Inverse reference times target gives the target pose in reference coordinates, e.g.
            // an unrotated reference at (100, 0, 0) and a target at (150, 20, 0) give (50, 20, 0).
            Matrix4 myRefMatInv = Target.ReferenceFrame.GlobalMatrix.Inverse();
            Matrix4 myRefMatTarg = Target.Transform.GlobalMatrix;
            Matrix4 ScreenVector = myRefMatInv.Multiply(myRefMatTarg);
            return ScreenVector.Translation;
        }

    }

}
