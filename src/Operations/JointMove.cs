/*
 * Moves a robot in joint space between the start and end items of a path segment, for preview. The
 * constructors read the robot and external-axis values at both ends, and fill any unused external
 * axes at the start from where the units stand now. They then size the step count from the largest
 * change of any single axis and work out an increment per axis. JumpToIndex then sets the active
 * external-axis units, and the serial-arm robot unless in external-only mode, to start plus
 * increment times index. DataValid stays false if a constructor returns early.
 */
using System;
using System.Collections;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;


namespace DRAVEVIO.Robotics.RSPP.Machining.Operations
{
    public class JointMove
    {
        /// <summary>
        /// Axis values equal to this constant are treated as having no value: they are left out of
        /// rotation sizing and get no increment.
        /// </summary>
        private const double cAXIS_NOT_USED = 9.0E9;

        private double[] _ExtAxValuesStart;
        private double[] _ExtAxValuesTo;

        private double[] _RobAxValuesStart;
        private double[] _RobAxValuesTo;

        private double[] _RobAxIncrement;
        private double[] _ExtAxIncrement;

        /// <summary>
        /// Number of positions, Count − 1 of them increments; valid JumpToIndex indices run from 0
        /// to Count − 1.
        /// </summary>
        private int _Count = 5;

        private RsTask _Task;
        /// <summary>
        /// Active external-axis mechanical units of the task, collected once in the constructor and
        /// reused by every jump.
        /// </summary>
        private ArrayList _ActiveExtAxMechUnits;
        private bool _MoveExtAxOnly;

        public bool DataValid;

        public JointMove(PathSegment Segment, double MaxDistOri, bool MoveExtAxOnly, int MaxJointIncrements)
        {
            DataValid = false;
            _MoveExtAxOnly = MoveExtAxOnly;

            double Max = 5.0;

            _Task = (RsTask)Segment.Start.PathProcedure.Parent;

            _ActiveExtAxMechUnits = GetActiveExtAxMechUnits(_Task);

            // In external-only mode the robot arrays are never read and stay null; CalcIncrement
            // and JumpToIndex skip them in this mode.
            if (_MoveExtAxOnly)
            {
                _ExtAxValuesTo = ExtAxisValues(Segment.To);
                _ExtAxValuesStart = ExtAxisValues(Segment.Start);
                // Only the start is filled. An axis with no value at the end gets no increment in
                // CalcIncrement, so it stays at its filled start value.
                ReplaceUnusedAxesWithPresent(ref _ExtAxValuesStart);                

                double ExtAxTotRotation = MaxTotRotation(ref _ExtAxValuesStart, ref _ExtAxValuesTo);

                Max = ExtAxTotRotation / MaxDistOri;
            }
            else
            {
                _RobAxValuesTo = RobotAxisValues(Segment.To);
                if (_RobAxValuesTo == null) return;
                _ExtAxValuesTo = ExtAxisValues(Segment.To);

                _RobAxValuesStart = RobotAxisValues(Segment.Start);
                if (_RobAxValuesStart == null) return;
                _ExtAxValuesStart = ExtAxisValues(Segment.Start);

                ReplaceUnusedAxesWithPresent(ref _ExtAxValuesStart);

                double RobotTotRotation = MaxTotRotation(ref _RobAxValuesStart, ref _RobAxValuesTo);
                double ExtAxTotRotation = MaxTotRotation(ref _ExtAxValuesStart, ref _ExtAxValuesTo);

                // The larger of the robot's and the external axes' biggest single-axis change sets
                // the step count.
                if (RobotTotRotation > ExtAxTotRotation)
                {
                    Max = RobotTotRotation / MaxDistOri;
                }
                else
                {
                    Max = ExtAxTotRotation / MaxDistOri;
                }
            }

            // Example: a biggest change of 30 with MaxDistOri 2 gives Max 15 and 16 positions. A
            // change of 4 gives 3 positions, which is raised to 5. The upper cap is applied last,
            // so a MaxJointIncrements below 5 wins.
            _Count = (int)Max + 1;
            if (_Count < 5) _Count = 5;
            if (_Count > MaxJointIncrements) _Count = MaxJointIncrements;

            CalcIncrement(_Count-1);

            DataValid = true;
        }


        /// <summary>
        /// Before each end is read, the matching point of ObjSegment is jumped to, so the robot
        /// values are computed with the object in that position. Failures are only logged. The end
        /// is read first and the start second.
        /// </summary>
        public JointMove(PathSegment ObjSegment, PathSegment Segment, double MaxDistOri, int MaxJointIncrements)
        {
            DataValid = false;

            double Max;

            _Task = (RsTask)Segment.Start.PathProcedure.Parent;

            _ActiveExtAxMechUnits = GetActiveExtAxMechUnits(_Task);


            if (!ObjSegment.To.JumpTo(false)) MainClass.OutputLog(LogMessageSeverity.Error, "JointMove:", "Failed to move object.");

            _RobAxValuesTo = RobotAxisValues(Segment.To);
            if (_RobAxValuesTo == null) return;
            _ExtAxValuesTo = ExtAxisValues(Segment.To);

            if (!ObjSegment.Start.JumpTo(false)) MainClass.OutputLog(LogMessageSeverity.Error, "JointMove:", "Failed to move object.");

            _RobAxValuesStart = RobotAxisValues(Segment.Start);
            if (_RobAxValuesStart == null) return;
            _ExtAxValuesStart = ExtAxisValues(Segment.Start);
            
            ReplaceUnusedAxesWithPresent(ref _ExtAxValuesStart);

            double RobotTotRotation = MaxTotRotation(ref _RobAxValuesStart, ref _RobAxValuesTo);
            double ExtAxTotRotation = MaxTotRotation(ref _ExtAxValuesStart, ref _ExtAxValuesTo);

            if (RobotTotRotation > ExtAxTotRotation)
            {
                Max = RobotTotRotation / MaxDistOri;
            }
            else
            {
                Max = ExtAxTotRotation / MaxDistOri;
            }
            
            _Count = (int)Max + 1;
            if (_Count < 5) _Count = 5;
            if (_Count > MaxJointIncrements) _Count = MaxJointIncrements;

            CalcIncrement(_Count - 1);

            DataValid = true;
        }


        /// <summary>
        /// Setting Count recomputes the increments from the same two end points, so later jumps use
        /// the new step size.
        /// </summary>
        public int Count
        {
            get
            {
                return _Count;
            }
            set
            {
                _Count = value;
                CalcIncrement(_Count-1);
            }
        }

        public bool HasActiveExtAxMechUnits
        {
            get
            {
                if (_ActiveExtAxMechUnits.Count > 0) return true;
                return false;
            }
        }

        /// <summary>
        /// Index 0 gives the start values and Count − 1 the end values. Both mechanisms are always
        /// tried; a failure in either makes the result false.
        /// </summary>
        public bool JumpToIndex(int Index)
        {
            bool Success = true;
            
            if (_ActiveExtAxMechUnits.Count > 0) 
            {
                double[] ExtAxValues = new double[_ExtAxValuesStart.Length];    
            
                for (int i = 0; i < _ExtAxValuesStart.Length; i++)
                {
                    ExtAxValues[i] = _ExtAxValuesStart[i] + _ExtAxIncrement[i] * Index;
                }
                if (!MoveActiveExtAxMechUnits(ExtAxValues)) Success = false;
            }

            if (!_MoveExtAxOnly)
            { 
                Mechanism mec = _Task.Mechanism;
                // Robot joints are only set when the task mechanism is a serial arm.
                if (mec.MechanismType == MechanismType.SerialArm)
                {
                    double[] RobAxValues = new double[_RobAxValuesStart.Length];

                    for (int i = 0; i < _RobAxValuesStart.Length; i++)
                    {
                        RobAxValues[i] = _RobAxValuesStart[i] + _RobAxIncrement[i] * Index;
                    }

                    if (!mec.SetJointValues(RobAxValues, false)) Success = false;
                }
            }

            return Success;
        }

        /// <summary>
        /// Each unit's current joint values are read, joints whose logical axis has a value are
        /// overwritten, and the whole array is written back. Logical axis minus 7 indexes the
        /// external array, so logical axis 7 reads index 0.
        /// </summary>
        private bool MoveActiveExtAxMechUnits(double[] ExtAxValues)
        {
            bool Success = true;
            for (int i = 0; i < _ActiveExtAxMechUnits.Count; i++)
            {
                RsMechanicalUnit mech = (RsMechanicalUnit)_ActiveExtAxMechUnits[i];
                
                int[] JointIndices = mech.GetMechanismJointIndex();
                int[] LogicalAxises = mech.GetLogicalAxis();
                double[] AxisValues = mech.Mechanism.GetJointValues();

                for (int j = 0; j < JointIndices.Length; j++)
                {
                    if (ExtAxValues[LogicalAxises[j] - 7] != cAXIS_NOT_USED)
                    {                        
                        AxisValues[JointIndices[j]] = ExtAxValues[LogicalAxises[j] - 7];
                    }
                    else
                    {
                        MainClass.OutputLog(LogMessageSeverity.Error, "Jump to", mech.Mechanism.Name + " logical axis: " + LogicalAxises[j] + " has no value.");
                    }
                }

                if (!mech.Mechanism.SetJointValues(AxisValues, false)) Success = false;
            }

            return Success;
        }

        /// <summary>
        /// Uses the same logical-axis mapping as MoveActiveExtAxMechUnits. An empty start entry
        /// becomes the unit's current joint value, so the move starts where the unit stands.
        /// </summary>
        private void ReplaceUnusedAxesWithPresent(ref double[] ExtAxValues)
        {
            for (int i = 0; i < _ActiveExtAxMechUnits.Count; i++)
            {
                RsMechanicalUnit mech = (RsMechanicalUnit)_ActiveExtAxMechUnits[i];

                int[] JointIndices = mech.GetMechanismJointIndex();
                int[] LogicalAxises = mech.GetLogicalAxis();
                double[] AxisValues = mech.Mechanism.GetJointValues();

                for (int j = 0; j < JointIndices.Length; j++)
                {
                    if (ExtAxValues[LogicalAxises[j] - 7] == cAXIS_NOT_USED)
                    {
                        ExtAxValues[LogicalAxises[j] - 7] = AxisValues[JointIndices[j]];
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only units whose mechanism is an external axis and whose activation mode is
        /// Active.
        /// </summary>
        private ArrayList GetActiveExtAxMechUnits(RsTask Task)
        {
            ArrayList ExtAxMechUnits = new ArrayList();

            RsMechanicalUnit[] mechUnits = RsIrc5Controller.FindMechanicalUnitsByTask(Task);

            foreach (RsMechanicalUnit mu in mechUnits)
            {
                if (mu.Mechanism.MechanismType == MechanismType.ExternalAxis)
                {

                    if (mu.ActivationMode == MechanicalUnitActivationMode.Active)
                    {
                        ExtAxMechUnits.Add(mu);
                    }
                }
            }

            return ExtAxMechUnits;
        }

        /// <summary>
        /// Each increment is (end − start) / NoIncerements; for example 10 to 40 over 15 increments
        /// gives 2. External entries where either end is unused keep the default 0.
        /// </summary>
        public void CalcIncrement(int NoIncerements)
        {
           

            if (!_MoveExtAxOnly)
            {
                _RobAxIncrement = new double[_RobAxValuesStart.Length];
                for (int i = 0; i < _RobAxValuesStart.Length; i++)
                {
                    _RobAxIncrement[i] = (_RobAxValuesTo[i] - _RobAxValuesStart[i]) / NoIncerements;
                }
            }

            _ExtAxIncrement = new double[_ExtAxValuesStart.Length];
            for (int i = 0; i < _ExtAxValuesStart.Length; i++)
            {
                if (_ExtAxValuesStart[i] != cAXIS_NOT_USED &&  _ExtAxValuesTo[i] != cAXIS_NOT_USED)
                {
                    _ExtAxIncrement[i] = (_ExtAxValuesTo[i] - _ExtAxValuesStart[i]) / NoIncerements;
                }
            }

        }

        /// <summary>
        /// Returns six values. For item type 1 they come from inverse kinematics on the target and
        /// tool, after a jump to the item when external units are active; a failure is logged and gives null.
        /// For type 2 they are read from the joint target; any other type gives zeros.
        /// </summary>
        private double[] RobotAxisValues(PathItem Item)
        {
            double[] Values = new double[6];

            if (Item.ItemType == (int)PathItem.eType.Target)
            {
                if (_ActiveExtAxMechUnits.Count > 0) Item.JumpTo(true);
                if (!_Task.Mechanism.CalculateInverseKinematics(Item.LgTarget.Target, Item.Tool, true, ref Values))
                {
                    MainClass.OutputLogDebug("CalculateInverseKinematics failed");
                    return null;
                }
            }else if (Item.ItemType == (int)PathItem.eType.JointTarget)
            {
                Values = Item.JointTarget.GetRobotAxes(true).GetAxisValues();
            }

            return Values;
        }

        /// <summary>
        /// Type 1 reads the robtarget's external axes and type 2 the joint target's; any other type
        /// gives six zeros.
        /// </summary>
        private double[] ExtAxisValues(PathItem Item)
        {
            double[] Values = new double[6];

            if (Item.ItemType == (int)PathItem.eType.Target)
            {
                ExternalAxisValues ExtValues =  Item.LgTarget.Target.RobTarget.GetExternalAxes(true);
                Values = ExtValues.GetAxisValues();

            }
            else if (Item.ItemType == (int)PathItem.eType.JointTarget)
            {
                Values = Item.JointTarget.GetExternalAxes(true).GetAxisValues();
            }

            return Values;
        }

        /// <summary>
        /// Largest absolute change over axes that have a value at both ends. Any exception, such as
        /// To being shorter than Start, gives 0, which later yields the minimum step count.
        /// </summary>
        private double MaxTotRotation(ref double[] Start, ref double[] To)
        {
            double value = 0.0;
            try
            {

                for (int i = 0; i < Start.Length; i++)
                {
                    if (Start[i] != cAXIS_NOT_USED && To[i] != cAXIS_NOT_USED)
                    {
                        double rot = System.Math.Abs(To[i] - Start[i]);
                        if (rot > value) value = rot;
                    }
                }
                return value;
            }
            catch
            {
                return 0.0;
            }
        }
    }
}
