/*
 * Moves a robot step by step along one straight or circular path segment. The constructor works
 * out the segment's start pose, builds a single CKT_IPOMatrix from that pose, the optional circle
 * point and the end target, and clamps its step count. MoveToIndex then takes the pose at a given
 * step from that matrix, solves inverse kinematics and writes the joint values to the robot. A
 * JointMove object steps the external axes with the same count. _Ipm and _Invkin are set only when
 * ValidSegment ends up true, so callers must check it before using IpmCount or MoveToIndex.
 */
using System;
using System.Collections;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
namespace DRAVEVIO.Robotics.RSPP.Machining.Operations
{
    public class LinCircMove
    {
        /// <summary>
        /// The constructor sets this false first and true only after the interpolation matrix is
        /// built, so the initializer value is never what callers see.
        /// </summary>
        public bool ValidSegment = true;
        /// <summary>
        /// Set only when inverse kinematics reports a pose outside the joint limits; other failures
        /// of MoveToIndex leave it unchanged.
        /// </summary>
        public string ErrorMessage = string.Empty;
        #region Variables
        /// <summary>
        /// Holds at most one interpolation object: AddToSegmentList clears it and adds exactly one,
        /// and only index 0 is ever read.
        /// </summary>
        private CMM_SegmentList _SegList1;
        private readonly PathSegment _Segment;
        private QualeLia.AdditionalTools.CKT_IPOMatrix _Ipm;
        private QualeLia.AdditionalTools.CKT_KinSolver _Invkin;
        private readonly RsTask _Task;
        /// <summary>
        /// Position and orientation step limits, reused for every rebuild so that a recalculated
        /// segment has the same spacing.
        /// </summary>
        private readonly double _MaxDistPos, _MaxDistOri;
        /// <summary>
        /// Step count after clamping, kept here so that a Recalc rebuild can put it back on the new
        /// matrix.
        /// </summary>
        private int _IpmCount;
        private int _Index;
        private readonly JointMove _ExtAxes;
        private readonly Mechanism _Mechanism;
        #endregion Variables
        #region Constructors

        public LinCircMove(PathSegment Segment, double MaxDistPos, double MaxDistOri, int MaxLinIncrements, int MaxJointIncrements)
        {
            _MaxDistPos = MaxDistPos;
            _MaxDistOri = MaxDistOri;
            ValidSegment = false;
            ErrorMessage = string.Empty;

            // The start item's path procedure must be owned by an RsTask; otherwise this cast
            // throws.
            _Task = (RsTask)Segment.Start.PathProcedure.Parent;
            _Mechanism = _Task.Mechanism;

            // The external axes get their own increment cap, but their count is overwritten below
            // to match the robot's step count.
            _ExtAxes = new JointMove(Segment, MaxDistOri, true, MaxJointIncrements);

            _Segment = Segment;
            _SegList1 = new CMM_SegmentList();

            // Building fails only when a joint-target start pose fails forward kinematics;
            // ValidSegment then stays false and _Ipm stays null.
            if (AddToSegmentList(_Task, _Segment, _MaxDistPos, _MaxDistOri, ref _SegList1))
            {
                ValidSegment = true;
                _Invkin = new QualeLia.AdditionalTools.CKT_KinSolver(_Task.Mechanism);
                _Ipm = _SegList1[0];

                // Clamps the count into 5..MaxLinIncrements, with the maximum applied last.
                // Examples: 3 becomes 5 and 500 becomes 200 when the maximum is 200. If the
                // maximum is 4, then 3 becomes 5 and then 4.
                if (_Ipm.Count < 5)
                    _Ipm.Count = 5;
                if (_Ipm.Count > MaxLinIncrements)
                    _Ipm.Count = MaxLinIncrements;

                _IpmCount = _Ipm.Count;

                _Index = 0;
                // Keeps the external axes stepping in lockstep with the robot's path steps.
                _ExtAxes.Count = _IpmCount;
            }
        }
        #endregion Constructors
        #region Properties
        public int IpmCount
        {
            get => _IpmCount;
            // Writes through to _Ipm, so on an invalid segment (_Ipm null) setting this throws.
            set
            {
                _IpmCount = value;
                _Ipm.Count = _IpmCount;
            }
        }

        public int AtIndex => _Index;
        /// <summary>
        /// True only for circular segments, at the middle step found by integer division. Example:
        /// an IpmCount of 11 or 10 both give step 5.
        /// </summary>
        public bool AtCircPoint
        {
            get
            {
                if (_Segment.Circ != null && _Index == _IpmCount / 2)
                    return true;
                else
                    return false;
            }
        }
        #endregion Properties
        #region Public Methods

        /// <summary>
        /// External axes move first; if they cannot jump, the robot is left where it is. With
        /// Recalc, the segment is rebuilt from the current station poses and the saved step count
        /// is put back. On a pose outside the limits, the robot's joints stay unchanged and
        /// ErrorMessage is set. Any exception gives false without a message. _Index changes only
        /// when the move succeeds.
        /// </summary>
        public bool MoveToIndex(int Index, bool Recalc)
        {
            if (_ExtAxes.HasActiveExtAxMechUnits == true)
            {
                if (!_ExtAxes.JumpToIndex(Index))
                    return false;
            }

            if (Recalc)
            {
                if (AddToSegmentList(_Task, _Segment, _MaxDistPos, _MaxDistOri, ref _SegList1))
                {
                    _Invkin = new QualeLia.AdditionalTools.CKT_KinSolver(_Task.Mechanism);
                    _Ipm = _SegList1[0];
                    _Ipm.Count = _IpmCount;
                }
                else
                    return false;
            }
            try
            {
                Matrix4 T6x = _Ipm.ExecuteStep(Index);
                var TdA = _Segment.To.Tool;

                // The robot's current joint values are passed in together with the step pose and
                // the end tool.
                var JointValues = _Invkin.KinInverse(TdA, _Invkin.ParentMechanismRobot.GetJointValues(), T6x, out bool Outside);

                if (Outside)
                {
                    ErrorMessage = _Invkin.ParentMechanismRobot.Name + " Outside Jointlimits";
                    return false;
                }

                _Invkin.ParentMechanismRobot.SetJointValues(JointValues, false);
                _Index = Index;
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion Public Methods
        #region Private Methods
        /// <summary>
        /// Works out the start pose T0_Target in one of four ways, then adds one interpolation
        /// object built from the start pose, the optional circle point and the end target. Returns
        /// false only when forward kinematics of a joint-target start fails.
        /// </summary>
        private bool AddToSegmentList(RsTask Task, PathSegment Segment, double MaxDistPos, double MaxDistOri, ref CMM_SegmentList seglist)
        {
            seglist.Clear();
            Matrix4 T0_Target;

            // Joint-target start: runs forward kinematics on the stored axis values, places the
            // result in station coordinates with the mechanism's global transform, then applies
            // the end tool's frame.
            if (Segment.Start.HasJointTarget)
            {
                RobotAxisValues axes = Segment.Start.JointTarget.GetRobotAxes(true);
                double[] values = axes.GetAxisValues();
                ForwardKinematicsResult result = new ForwardKinematicsResult();

                Matrix4 T_Work = Task.Mechanism.CalculateForwardKinematics(values, out result);
                Matrix4 T_Station = ((GraphicComponent)Task.Mechanism).Transform.GlobalMatrix;

                if (result == ForwardKinematicsResult.Success)
                {
                    Matrix4 T_Work_Base = T_Station.Multiply(T_Work);
                    Matrix4 T6_Tool = Segment.To.Tool.Frame.Matrix;

                    T0_Target = T_Work_Base.Multiply(T6_Tool);
                }
                else
                    return false;
            }
            else if (Segment.Start.Tool.RobotHold && !Segment.To.Tool.RobotHold)
            {
                // Start tool held by the robot and end tool stationary: the end tool's global
                // frame is expressed relative to the work object's object frame, then placed
                // through the user and object frames.
                Matrix4 T_TargetW_ToolB = Segment.To.LgTarget.Target.WorkObject.ObjectFrame.GlobalMatrix.Inverse();
                Matrix4 T_TargetW_ToolF = T_TargetW_ToolB.Multiply(Segment.To.Tool.Frame.GlobalMatrix);

                T0_Target = Segment.To.LgTarget.Target.WorkObject.UserFrame.Matrix * Segment.To.LgTarget.Target.WorkObject.ObjectFrame.Matrix * T_TargetW_ToolF;
            }
            else if (Segment.Start.Tool.RobotHold)
                T0_Target = Segment.Start.LgTarget.Target.Transform.GlobalMatrix;
            else
                T0_Target = Segment.Start.LgTarget.Target.WorkObject.UserFrame.Matrix * Segment.Start.LgTarget.Target.WorkObject.ObjectFrame.Matrix * Segment.Start.LgTarget.Target.Transform.Matrix;

            // For a robot-held end tool, the circle point and end target use global transforms.
            // Otherwise they are built as user frame times object frame times target, and both
            // tools are handed to the interpolation object.
            if (Segment.To.Tool.RobotHold)
            {
                if (Segment.IsCircular)
                {
                    var T_Circ = Segment.Circ.LgTarget.Target.Transform.GlobalMatrix;
                    var T_Target = Segment.To.LgTarget.Target.Transform.GlobalMatrix;
                    var IpmObj1 = new QualeLia.AdditionalTools.CKT_IPOMatrix(T0_Target, T_Circ, T_Target, MaxDistPos, MaxDistOri);
                    seglist.Add(IpmObj1);
                }
                else
                {
                    var T_Target = Segment.To.LgTarget.Target.Transform.GlobalMatrix;
                    var IpmObj2 = new QualeLia.AdditionalTools.CKT_IPOMatrix(T0_Target, T_Target, MaxDistPos, MaxDistOri);
                    seglist.Add(IpmObj2);
                }
            }
            else
            {
                if (Segment.IsCircular)
                {
                    var T_Circ = Segment.Circ.LgTarget.Target.WorkObject.UserFrame.Matrix * Segment.Circ.LgTarget.Target.WorkObject.ObjectFrame.Matrix * Segment.Circ.LgTarget.Target.Transform.Matrix;
                    var T_Target = Segment.To.LgTarget.Target.WorkObject.UserFrame.Matrix * Segment.To.LgTarget.Target.WorkObject.ObjectFrame.Matrix * Segment.To.LgTarget.Target.Transform.Matrix;
                    var IpmObj1 = new QualeLia.AdditionalTools.CKT_IPOMatrix(Segment.Start.Tool, Segment.To.Tool, T0_Target, T_Circ, T_Target, MaxDistPos, MaxDistOri);
                    seglist.Add(IpmObj1);
                }
                else
                {
                    var T_Target2 = Segment.To.LgTarget.Target.Transform.Matrix;
                    var T_Target = Segment.To.LgTarget.Target.WorkObject.UserFrame.Matrix * Segment.To.LgTarget.Target.WorkObject.ObjectFrame.Matrix * Segment.To.LgTarget.Target.Transform.Matrix;
                    var IpmObj2 = new QualeLia.AdditionalTools.CKT_IPOMatrix(Segment.Start.Tool, Segment.To.Tool, T0_Target, T_Target, MaxDistPos, MaxDistOri);
                    seglist.Add(IpmObj2);
                }
            }
            return true;
        }
        #endregion Private Methods
        #region Private Types
        /// <summary>
        /// Typed read-only wrapper; Add and Clear are internal, so only this class fills it.
        /// </summary>
        private class CMM_SegmentList : ReadOnlyCollectionBase
        {
            internal CMM_SegmentList()
            {
                InnerList.Clear();
            }

            public QualeLia.AdditionalTools.CKT_IPOMatrix this[int index] => ((QualeLia.AdditionalTools.CKT_IPOMatrix)InnerList[index]);

            internal void Add(QualeLia.AdditionalTools.CKT_IPOMatrix segment)
            {
                InnerList.Add(segment);
            }

            internal void Clear()
            {
                InnerList.Clear();
            }
        }
        #endregion Private Types
    }
}
