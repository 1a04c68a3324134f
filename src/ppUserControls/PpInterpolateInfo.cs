/*
 * Collects one record per path target in order and spreads robot wrist and external axis values
 * across them in proportion to path length. Callers Add records whose SegmentLength and axis
 * arrays are already set, so TotalLength becomes the sum of all segment lengths. The interpolate
 * methods then rewrite the arrays of every record after the first so that values run from the
 * first record's values toward the last record's. The arrays are written in place, so anyone
 * holding a reference to one of them sees the new values. GetCircPointExternalAxisValues and the
 * per-record getters turn the arrays into SDK axis value objects.
 */
using System.Collections;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
    /// <summary>
    /// Keeps PpInterpolateInfo records in insertion order. The first record is the fixed start from
    /// which all later records are recomputed.
    /// </summary>
    public class PpInterpolateInfoList
    {
        /// <summary>
        /// The list is untyped, and the indexer casts every entry back to PpInterpolateInfo, so
        /// only PpInterpolateInfo objects may be stored here.
        /// </summary>
        public ArrayList List = new ArrayList();
        /// <summary>
        /// Running sum of the SegmentLength of every added record, the first one included. Clear
        /// sets it back to zero.
        /// </summary>
        public double TotalLength;

        public PpInterpolateInfo this[int index]
        {
            get { return (PpInterpolateInfo)List[index]; }
        }
  
        public int Count
        {
            get { return List.Count; }
        }

        /// <summary>
        /// SegmentLength must be final before Add, because a later change to it is not reflected in
        /// TotalLength.
        /// </summary>
        public void Add(PpInterpolateInfo NewInterpolateInfo)
        {
            //Keep track of total lenght and add to list
            TotalLength += NewInterpolateInfo.SegmentLength;
            List.Add(NewInterpolateInfo);
        }

        public void Clear()
        {
            //Clear the list
            TotalLength = 0;
            List.Clear();
        }

        /// <summary>
        /// Rewrites the wrist axes, from Axis4 to the end of the array, of every record after the
        /// first. It returns false and changes nothing when the first record's array length is not
        /// NumberOfAxes. Each record gets the first record's value plus its cumulative length
        /// fraction times the difference between the first and last records.
        /// </summary>
        public bool InterpolateRobotWristAxes()
        {
            bool result = false;

            if (this[0].RobotAxesValuesArray.Length == (int)MoveItemDataRobotAxes.NumberOfAxes)
            {
                double[] AxesDiff = new double[this[0].RobotAxesValuesArray.Length];

                //Total wrist rotation for all wrist axes
                for (int i = (int)MoveItemDataRobotAxes.Axis4; i < AxesDiff.Length; i++)
                {
                    // A difference of 0.001 or less counts as no change, so that axis is copied
                    // flat from the first record instead of being scaled.
                    double diff = this[Count - 1].RobotAxesValuesArray[i] - this[0].RobotAxesValuesArray[i];
                    if (System.Math.Abs(diff) > 0.001)
                        AxesDiff[i] = diff;
                    else
                        AxesDiff[i] = 0;
                }

                //Interpolate axes value
                double CompleteFactor = 0;

                for (int i = 1; i < Count; i++)
                {
                    // Without any length the steps are equal. With 4 records each factor is 1/3,
                    // giving cumulative factors of 1/3, 2/3 and 1.
                    double factor = 1.0/(Count - 1);
                    // With lengths 0, 10 and 30 (TotalLength 40) the cumulative factors are 0.25
                    // and 1.0, so a wrist axis going from 0 to 80 becomes 20 and 80. The sum
                    // reaches 1 only when the first record's SegmentLength is 0, because that
                    // length counts in TotalLength but is never added here.
                    if (TotalLength > 0)
                        factor = this[i].SegmentLength/TotalLength;

                    // The factor is cumulative, so each value is measured from the first record
                    // and not from the record before it.
                    CompleteFactor += factor;

                    for (int idx = (int) MoveItemDataRobotAxes.Axis4; idx < AxesDiff.Length; idx++)
                    {
                        if (AxesDiff[idx] != 0)
                            this[i].RobotAxesValuesArray[idx] = this[0].RobotAxesValuesArray[idx] +
                                                                CompleteFactor*AxesDiff[idx];
                        else
                            this[i].RobotAxesValuesArray[idx] = this[0].RobotAxesValuesArray[idx];
                    }
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Uses the same scheme as InterpolateRobotWristAxes, but over all external axes starting
        /// at index 0, and it is gated on MoveItemDataExternalAxes.NumberOfAxes.
        /// </summary>
        public bool InterpolateExtAxesValues()
        {
            bool result = false;

            if (this[0].ExternalAxesValuesArray.Length == (int)MoveItemDataExternalAxes.NumberOfAxes)
            {
                double[] AxesDiff = new double[this[0].ExternalAxesValuesArray.Length];

                //Total diff of all external axes
                for (int i = 0; i < AxesDiff.Length; i++)
                {
                    double diff = this[Count - 1].ExternalAxesValuesArray[i] - this[0].ExternalAxesValuesArray[i];
                    if (System.Math.Abs(diff) > 0.001)
                        AxesDiff[i] = diff;
                    else
                        AxesDiff[i] = 0;
                }

                //Interpolate axes value
                double CompleteFactor = 0;

                for (int i = 1; i < Count; i++)
                {
                    double factor = 1.0/(Count - 1);
                    if (TotalLength > 0)
                        factor = this[i].SegmentLength/TotalLength;

                    CompleteFactor += factor;

                    for (int idx = 0; idx < AxesDiff.Length; idx++)
                    {
                        if (AxesDiff[idx] != 0)
                            this[i].ExternalAxesValuesArray[idx] = this[0].ExternalAxesValuesArray[idx] +
                                                                   CompleteFactor*AxesDiff[idx];
                        else
                            this[i].ExternalAxesValuesArray[idx] = this[0].ExternalAxesValuesArray[idx];
                    }
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns the per-axis mean of record Index and record Index - 1 as the external axis
        /// values of a circular point. Index must be at least 1, and the arrays must hold at least
        /// six values. For example, 100 and 200 give 150, and equal values are copied unchanged.
        /// </summary>
        public ExternalAxisValues GetCircPointExternalAxisValues(int Index)
        {
            //Create an average of current and prior ExPos
            double[] MiddleAxisValues = new double[this[Index].ExternalAxesValuesArray.Length];

            for (int i = 0; i < MiddleAxisValues.Length; i++)
            {
                if (this[Index].ExternalAxesValuesArray[i] != this[Index - 1].ExternalAxesValuesArray[i])
                    MiddleAxisValues[i] = (this[Index].ExternalAxesValuesArray[i] +
                                           this[Index - 1].ExternalAxesValuesArray[i])/2;
                else
                    MiddleAxisValues[i] = this[Index].ExternalAxesValuesArray[i];
            }


            ExternalAxisValues ExPos = new ExternalAxisValues
                                           {
                                               Eax_a = MiddleAxisValues[0], 
                                               Eax_b = MiddleAxisValues[1],
                                               Eax_c = MiddleAxisValues[2], 
                                               Eax_d = MiddleAxisValues[3], 
                                               Eax_e = MiddleAxisValues[4], 
                                               Eax_f = MiddleAxisValues[5]
                                           };
            return ExPos;
        }
    }

    /// <summary>
    /// Record for one target. ItemIndex ties it to its item, SegmentLength feeds the length
    /// weighting, and the two arrays are read and overwritten by the list's interpolate methods.
    /// </summary>
    public class PpInterpolateInfo
    {
        public int ItemIndex;
        public double SegmentLength;
        public double Factor;
        public double[] ExternalAxesValuesArray;
        public double[] RobotAxesValuesArray;

  
        /// <summary>
        /// Starts with zero length and null arrays. Both arrays must be assigned before any
        /// interpolation or getter runs.
        /// </summary>
        public PpInterpolateInfo(int ItemIndex)
        {
            this.ItemIndex = ItemIndex;
            SegmentLength = 0;
        }

        /// <summary>
        /// Builds a new RobotAxisValues from the array on every read, so values returned earlier do
        /// not follow later changes to the array.
        /// </summary>
        public RobotAxisValues GetRobotAxisValues
        {
            get
            {
                RobotAxisValues AxisPos = new RobotAxisValues
                                              {
                                                  Rax_1 = RobotAxesValuesArray[(int) MoveItemDataRobotAxes.Axis1], 
                                                  Rax_2 = RobotAxesValuesArray[(int)MoveItemDataRobotAxes.Axis2],
                                                  Rax_3 = RobotAxesValuesArray[(int) MoveItemDataRobotAxes.Axis3],
                                                  Rax_4 = RobotAxesValuesArray[(int) MoveItemDataRobotAxes.Axis4],
                                                  Rax_5 = RobotAxesValuesArray[(int) MoveItemDataRobotAxes.Axis5],
                                                  Rax_6 = RobotAxesValuesArray[(int)MoveItemDataRobotAxes.Axis6]
                                              };

                return AxisPos;
            }
        }

        /// <summary>
        /// Same as GetRobotAxisValues, for the six external axes A to F.
        /// </summary>
        public ExternalAxisValues GetExternalAxisValues
        {
            get
            {
                ExternalAxisValues ExPos = new ExternalAxisValues
                                               {
                                                   Eax_a = ExternalAxesValuesArray[(int) MoveItemDataExternalAxes.AxisA],
                                                   Eax_b = ExternalAxesValuesArray[(int) MoveItemDataExternalAxes.AxisB],
                                                   Eax_c = ExternalAxesValuesArray[(int) MoveItemDataExternalAxes.AxisC],
                                                   Eax_d = ExternalAxesValuesArray[(int) MoveItemDataExternalAxes.AxisD],
                                                   Eax_e = ExternalAxesValuesArray[(int) MoveItemDataExternalAxes.AxisE],
                                                   Eax_f = ExternalAxesValuesArray[(int) MoveItemDataExternalAxes.AxisF]
                                               };

                return ExPos;
            }
        }
    }
}
