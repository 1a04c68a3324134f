/*
 * Builds a working list of frame data for the targets of one machining path and derives the travel
 * direction into and out of each target. Each frame is then re-oriented so its x axis follows the
 * path while its z axis stays as close as possible to the old one. The panel constructors compute
 * path vectors at once; the PositionData constructor does not, so UpdatePathVectors must run
 * before UpdateRefFrames there. UpdateSelectedViaPoint moves a circular via point onto its arc and
 * then repeats both steps. Every change lands in the RefFrameData objects held in RefFrameDatas,
 * and Modified marks the frames that changed.
 */
using System.Collections;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    public class LgPathMath
    {
        /// <summary>
        /// Holds one RefFrameData per item with a target, in panel order. Items without targets are
        /// left out, so PathItemIndex keeps each entry's panel position.
        /// </summary>
        public ArrayList RefFrameDatas;
        /// <summary>
        /// Position of the selected item inside RefFrameDatas, not inside the panel.
        /// </summary>
        public int Index;

        //================================================================================
        public LgPathMath(Panel ItemList, int RangeStartIndex, int RangeEndIndex)
        {
            RefFrameDatas = new ArrayList();

            // Both range ends are inclusive. This constructor never sets Index, so it stays 0.
            for (int i = RangeStartIndex; i <= RangeEndIndex; i++)
            {
                PathItem pathItem = (PathItem)ItemList.Controls[i];
                if (pathItem.HasTarget)
                {
                    RefFrameData refFrameData = new RefFrameData(
                        pathItem.LgTarget.Target.ReferenceFrame.GlobalMatrix,
                        i, pathItem.InstructionType, pathItem.MotionType, pathItem.IsCircTarget);
                    RefFrameDatas.Add(refFrameData);
                }
            }

            // Calculate all the path vectors.
			UpdatePathVectors();
		}

        //================================================================================
        public LgPathMath(Panel ItemList, int ItemIndex)
        {
            RefFrameDatas = new ArrayList();

            // The range grows outward from the selected item until a path boundary is met or
            // enough distinct positions are found; see the two range methods below.
            int PathStartIndex = GetPathRangeStartIndex(ItemList, ItemIndex);
            int PathEndIndex = GetPathRangeEndIndex(ItemList, ItemIndex);    
            for (int i = PathStartIndex; i <= PathEndIndex; i++)
            {
                PathItem pathItem = (PathItem)ItemList.Controls[i];
                if (pathItem.HasTarget)
                {
                    RefFrameData refFrameData = new RefFrameData(
                        pathItem.LgTarget.Target.ReferenceFrame.GlobalMatrix, i,
                        pathItem.InstructionType, pathItem.MotionType, pathItem.IsCircTarget);
                    RefFrameDatas.Add(refFrameData);
                    // Index is set only when the selected item itself has a target.
                    if(i == ItemIndex)
                        Index = RefFrameDatas.Count - 1;
                }               
            }

            // Calculate all the path vectors.
            UpdatePathVectors();
        }

        //================================================================================
        public LgPathMath(PositionData ItemList, int ItemIndex)
        {
            RefFrameDatas = new ArrayList();

            // Every PositionData entry becomes a list entry, so the given index can be used
            // directly. Path vectors are not computed here.
            Index = ItemIndex;

            for (int i = 0; i < ItemList.Count; i++ )
            {
                Frames tmpFrame = ItemList[i];
                RefFrameData refFrameData = new RefFrameData(
                        tmpFrame.Frame, i, tmpFrame.InstructionType,
                        tmpFrame.MotionType, tmpFrame.IsCircTarget);
                RefFrameDatas.Add(refFrameData);
            }
        }

        //================================================================================
        public void UpdateSelectedViaPoint()
        {
            // A previous and a next entry are needed, so Index must lie between 1 and Count - 2:
            // start, via point and end of the circle.
            RefFrameData lastRefFrameData = (RefFrameData)RefFrameDatas[Index - 1];
            RefFrameData selectedRefFrameData = (RefFrameData)RefFrameDatas[Index];
            RefFrameData nextRefFrameData = (RefFrameData)RefFrameDatas[Index + 1];

            // Calculate all the points on a circle.       
            Vector3 p1 = CalcCircleCenter(lastRefFrameData.RefMatrix.Translation,
                nextRefFrameData.RefMatrix.Translation, lastRefFrameData.PathVect_1);
            // Two center estimates are made, one from the start point with its incoming direction
            // and one from the end point with its reversed outgoing direction. Their midpoint p3
            // is used as the center.
            Vector3 pathVect_2 = nextRefFrameData.PathVect_2.Multiply(-1);
            Vector3 p2 = CalcCircleCenter(nextRefFrameData.RefMatrix.Translation,
                lastRefFrameData.RefMatrix.Translation, pathVect_2);
            Vector3 p3 = p1.Add(p2).Divide(2);

            // Calculate radius of the circle.
            Vector3 p4 = lastRefFrameData.RefMatrix.Translation.Subtract(p3);
            double radius = p4.Length();

            // Calculate the point on the circle.
            Vector3 p5 = nextRefFrameData.RefMatrix.Translation.Add(
                lastRefFrameData.RefMatrix.Translation).Divide(2);
            // The via point is placed where the ray from the center through the chord midpoint
            // meets the circle, which is mid-arc. Example: center (0,0,0), start (1,0,0) and end
            // (0,1,0) give radius 1, chord midpoint (0.5,0.5,0) and a new via point at
            // (0.707,0.707,0).
            Vector3 p6 = p5.Subtract(p3);
            p6.Normalize();
            Vector3 p7 = p6.Multiply(radius);
            Vector3 newCircTargetPos = p3.Add(p7);

            // Modify the center position of the selected instruction.        
            selectedRefFrameData.RefMatrix.Translation = newCircTargetPos;
            // Only the translation is changed here. The vectors are then recomputed from the new
            // position before the frames are rebuilt, because the via point's tangent depends on
            // where it now lies.
            selectedRefFrameData.Modified = true;

            // Calculate all the path vectors.
            UpdatePathVectors();

            // Update the reference frame.
            UpdateRefFrames();
        }

        //================================================================================
        private Vector3 CalcCircleCenter(Vector3 p1, Vector3 p2, Vector3 xv)
        {
            // Finds the center of the circle that touches xv at p1 and passes through p2. A local
            // frame at p1 has x along xv, z normal to the plane of xv and the chord, and y in that
            // plane toward p2, so the center lies on local y.
            Vector3 f = p2.Subtract(p1);
            f.Normalize();

            Vector3 z = xv.Cross(f);
            z.Normalize();
            f = z.Cross(xv);
            f.Normalize();

            Matrix4 matrix = new Matrix4(p1);
            matrix.x = new Vector4(xv, 0);
            matrix.y = new Vector4(f, 0);
            matrix.z = new Vector4(z, 0);
            Matrix4 invMatrix = matrix.Inverse();

            // Let a be the angle between the chord and local y, and p the chord length. The
            // isosceles triangle p1, p2, center gives R = p·sin(a)/sin(π−2a), which equals
            // p/(2·cos a). Example: p1 (0,0,0), xv (1,0,0) and p2 (1,1,0) give a = 45 degrees, p =
            // √2, R = 1 and center (0,1,0).
            Vector3 LP = invMatrix.MultiplyPoint(p2);
            double a = LP.Angle(new Vector3(0, 1, 0));
            double p = LP.Length();
            double R = (p * System.Math.Sin(a)) / System.Math.Sin(System.Math.PI - (2 * a));

            Vector3 p3 = f.Multiply(R);
            p3 = p3.Add(p1);

            R *= 1000;

            return p3;
        }

        //================================================================================
        public void ConvertFromAirToProcess()
        {
            // Update the reference frame.
            UpdateRefFrames();
        }

        //================================================================================
        public void UpdatePathCoordinateSystem()
        {
            // Update the reference frame.
            UpdateRefFrames();
        }

        //================================================================================
        public void UpdateRefFrames()
        {
            // The first frame is realigned only when its instruction type is 32, and the last only
            // when it is 128. Every frame in between is always realigned. Translations are left as
            // they are.
            for (int i = 0; i < RefFrameDatas.Count; i++)
            {
                RefFrameData refFrameData = (RefFrameData)RefFrameDatas[i];
                if (i == 0)
                {
                    // First take point.
                    if (refFrameData.InstructionType == (int)LgTarget.e_InstructionType.ProcStart)
                        CalcRefFrame(ref refFrameData, true, false);
                }
                else if (i == RefFrameDatas.Count - 1)
                {
                    // Last take point.
                    if (refFrameData.InstructionType == (int)LgTarget.e_InstructionType.ProcEnd)
                        CalcRefFrame(ref refFrameData, false, true);
                }
                else
                {
                    // Mid point.
                    CalcRefFrame(ref refFrameData, false, false);
                }
            }
        }

        //================================================================================
        private void CalcRefFrame(ref RefFrameData RefFrame,
            bool FirstPoint, bool LastPoint)
        {
            // The new x axis is the travel direction. It is the outgoing direction at the first
            // point, the incoming one at the last, and their sum elsewhere, which bisects a
            // corner. Example: incoming (1,0,0) and outgoing (0,1,0) give x = (0.707,0.707,0).
            Vector3 xAxis = new Vector3();
            if(FirstPoint)
                xAxis = RefFrame.PathVect_2;
            else if(LastPoint)
                xAxis = RefFrame.PathVect_1;
            else
                xAxis = RefFrame.PathVect_1.Add(RefFrame.PathVect_2);

            xAxis.Normalize();

            // The old z axis acts as a guide. Computing y = z × x and then z = x × y gives an
            // orthonormal frame whose z is the old z with its part along x removed. With x =
            // (0.707,0.707,0) and old z = (0,0,1), y becomes (−0.707,0.707,0) and z stays (0,0,1).
            Vector3 zAxis = new Vector3(RefFrame.RefMatrix.z);
            zAxis.Normalize();

            Vector3 yAxis = zAxis.Cross(xAxis);
            yAxis.Normalize();

            zAxis = xAxis.Cross(yAxis);
            zAxis.Normalize();

            // Modified is set only when x turns by more than 0.0001, and it is never cleared here.
            if (xAxis.Angle(new Vector3(RefFrame.RefMatrix.x)) > 0.0001)
                RefFrame.Modified = true;

            // Create the basis.
            RefFrame.RefMatrix.x = new Vector4(xAxis, 0);
            RefFrame.RefMatrix.y = new Vector4(yAxis, 0);
            RefFrame.RefMatrix.z = new Vector4(zAxis, 0);            
        }

        //================================================================================
        public void UpdatePathVectors()
        {
            // Segments are handled by their end entry, starting at 1 so each one has a
            // predecessor. A list of fewer than two entries has no segment.
            int Index = 1;
            while (Index < RefFrameDatas.Count)
            {
                RefFrameData lastRefFrameData = (RefFrameData)RefFrameDatas[Index];

                // Motion type 2 makes this entry a circle's via point and the next entry its end
                // point. Both are handled together and stepped over, and the following linear
                // segment starts from the circle's end point.
                if (lastRefFrameData.MotionType == (int)MotionTypes.CircularMove)
                {
                    SetPathVectorsCirc(Index);
                    Index = Index + 2;
                }
                else
                {
                    SetPathVectorsLin(Index);
                    Index++;
                }

            }
        }

        //================================================================================
        private void SetPathVectorsLin(int Index)
        {
            // Stays 0 for segments shorter than 0.001, so a VectLength of 0 marks a point with no
            // direction of its own; the first entry always keeps 0.
            double SelectedInstructionLength = 0;

            RefFrameData lastRefFrameData = (RefFrameData)RefFrameDatas[Index - 1];
            RefFrameData selectedRefFrameData = (RefFrameData)RefFrameDatas[Index];

            // Calculate the path vector.
            Vector3 pathvector = (selectedRefFrameData.RefMatrix.Translation).
                Subtract(lastRefFrameData.RefMatrix.Translation);    
            // Coincident points borrow a direction. The previous point's incoming direction is
            // used if that point had real length; otherwise the first later point at least 0.001
            // away supplies it. Example: A(0,0,0), B(0,0,0), C(10,0,0): A has VectLength 0, so C −
            // B gives (1,0,0) for A's outgoing and B's incoming vectors. If no such point exists,
            // the old vectors stay.
            if (pathvector.Length() < 0.001)
            {
                // Check if last instruction has a path vector.
                if (lastRefFrameData.VectLength >= 0.001)
                {
                    // Copy the last path vector.
                    lastRefFrameData.PathVect_2 = lastRefFrameData.PathVect_1;
                    selectedRefFrameData.PathVect_1 = lastRefFrameData.PathVect_2;
                }
                else
                {
                    if (Index + 1 < RefFrameDatas.Count)
                    {
                        // Get the next instruction vect.
                        for (int i = Index + 1; i < RefFrameDatas.Count; i++)
                        {
                            RefFrameData nextRefFrameData = (RefFrameData)RefFrameDatas[i];
                            pathvector = (nextRefFrameData.RefMatrix.Translation).
                                Subtract(selectedRefFrameData.RefMatrix.Translation);
                            if (pathvector.Length() >= 0.001)
                            {
                                pathvector.Normalize();
                                lastRefFrameData.PathVect_2 = pathvector;
                                selectedRefFrameData.PathVect_1 = pathvector;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                SelectedInstructionLength = pathvector.Length();
                pathvector.Normalize();
                // Each segment's direction is stored twice: as the outgoing vector of its start
                // and as the incoming vector of its end.
                lastRefFrameData.PathVect_2 = pathvector;
                selectedRefFrameData.PathVect_1 = pathvector;
            }

            selectedRefFrameData.VectLength = SelectedInstructionLength;
        }

        //================================================================================
        private void SetPathVectorsCirc(int Index)
        {
            // p1 is used as the center and p2 as the axis: each tangent is p2 crossed with the
            // unit vector from p1 to the point. When ThreePointCircle returns false, none of the
            // three entries changes.
            Vector3 p1, p2;
            double radius;

            RefFrameData lastRefFrameData = (RefFrameData)RefFrameDatas[Index - 1];
            RefFrameData selectedRefFrameData = (RefFrameData)RefFrameDatas[Index];
            RefFrameData nextRefFrameData = (RefFrameData)RefFrameDatas[Index + 1];
            if (MathFunctions.ThreePointCircle(lastRefFrameData.RefMatrix.Translation,
                selectedRefFrameData.RefMatrix.Translation,
                nextRefFrameData.RefMatrix.Translation, out radius, out p1, out p2))
            {    
                // SelectedInstruction - PathVect_2   
                Vector3 r = (lastRefFrameData.RefMatrix.Translation).Subtract(p1);
                r.Normalize();
                lastRefFrameData.PathVect_2 = p2.Cross(r);
                
                // SelectedInstruction - PathVect_1
                r = (selectedRefFrameData.RefMatrix.Translation).Subtract(p1);
                r.Normalize();
                selectedRefFrameData.PathVect_1 = p2.Cross(r);
                // The circle runs on through the via point, so its outgoing vector is its incoming
                // one. The via and end points both get VectLength 0.001, which passes the 0.001
                // test in SetPathVectorsLin, so a following coincident point copies their incoming
                // direction.
                selectedRefFrameData.PathVect_2 = selectedRefFrameData.PathVect_1;
                selectedRefFrameData.VectLength = 0.001;

                // NextInstruction - PathVect_1
                r = (nextRefFrameData.RefMatrix.Translation).Subtract(p1);
                r.Normalize();
                nextRefFrameData.PathVect_1 = p2.Cross(r);
                nextRefFrameData.PathVect_1.Normalize();
                nextRefFrameData.VectLength = 0.001;
            }
        }

        //================================================================================
        /// <summary>
        /// In the specified itemlist find the "parent" that define the path that we are in.
        /// (The parent is the first instruction that is the start of an new independant path.)
        /// </summary>
        /// <param name="ItemList"></param>
        /// <param name="ItemIndex"></param>
        /// <returns></returns>
        private int GetPathRangeStartIndex(Panel ItemList, int ItemIndex)
        {
            // Search backwards from the selected instruction for the first motion instruction.
            PathItem curPathItem = (PathItem)ItemList.Controls[ItemIndex];
            // Walks backward over motion items that are not circle targets. FourPos holds the
            // selected position plus up to two more, each more than 0.001 from the one stored
            // before it. The search stops when the slots are full, at a type 32 item (included),
            // or at any other type except -1, in which case the range starts just after that item.
            Vector3[] FourPos = new Vector3[3];
            FourPos[0] = curPathItem.LgTarget.Target.ReferenceFrame.GlobalMatrix.Translation;

            int FourPosIndex = 1;
            bool blnStop = false;
            int TmpItemIndex = ItemIndex;

            // Example: the selected A, then going back B at A's position, then C and D at distinct
            // positions, all type 64. A and B do not advance the slot, C advances it and D fills
            // the last one, so the range starts at D. If the list runs out first, the last type 64
            // or 128 item seen is returned, or the selected index if there was none.
            for (int i = ItemIndex; i >= 0; i--)
            {
                PathItem pathItem = (PathItem)ItemList.Controls[i];
                if ((pathItem.IsMotionInst && !pathItem.IsCircTarget))
                {
                    switch (pathItem.InstructionType)
                    {
                        // The instruction is not in use.
                        case -1:
                            break;

                        // The path break here.
                        case (int)LgTarget.e_InstructionType.ProcStart:
                            TmpItemIndex = i;
                            blnStop = true;
                            break;

                        case (int)LgTarget.e_InstructionType.ProcVia:
                        case (int)LgTarget.e_InstructionType.ProcEnd:
                            TmpItemIndex = i;
                            FourPos[FourPosIndex] = pathItem.LgTarget.Target.ReferenceFrame.GlobalMatrix.Translation;
                            // Check distance between the first instructions.
                            Vector3 didtancebetween = FourPos[FourPosIndex - 1].Subtract(FourPos[FourPosIndex]);
                            if (didtancebetween.Length() > 0.001)
                                FourPosIndex++;
                            if (FourPosIndex >= FourPos.Length)
                            {
                                blnStop = true;
                            }
                            break;

                        // The break here, and the instruction is part of the path.
                        default:
                            TmpItemIndex = i + 1;
                            blnStop = true;
                            break;
                    }

                    // Stop the calculation here.
                    if (blnStop)
                        break;
                }
            }

            return TmpItemIndex;
        }

        /// <summary>
        /// Find the index of the last instruction of the path that the specified item is in.
        /// </summary>
        /// <param name="ItemList"></param>
        /// <param name="ItemIndex"></param>
        /// <returns></returns>
        private int GetPathRangeEndIndex(Panel ItemList, int ItemIndex)
        {
            // Walks forward as a mirror of the backward search. It counts type 32 and 64 items by
            // distinct position, ends on a type 128 item (included), and ends just before any
            // other type; type -1 items and circle targets are passed over.
            PathItem curPathItem = (PathItem)ItemList.Controls[ItemIndex];
            Vector3[] FourPos = new Vector3[3];
            FourPos[0] = curPathItem.LgTarget.Target.ReferenceFrame.GlobalMatrix.Translation;

            int FourPosIndex = 1;
            bool blnStop = false;
            int TmpItemIndex = ItemIndex;
            // Search forwards from the selected instruction.
            for (int i = ItemIndex; i < ItemList.Controls.Count; i++)
            {
                PathItem pathItem = (PathItem)ItemList.Controls[i];
                if ((pathItem.IsMotionInst && !pathItem.IsCircTarget))
                {
                    switch (pathItem.InstructionType)
                    {
                        // The instruction is not in use.
                        case -1:
                            break;

                        case (int)LgTarget.e_InstructionType.ProcStart:
                        case (int)LgTarget.e_InstructionType.ProcVia:
                            TmpItemIndex = i;
                            FourPos[FourPosIndex] = pathItem.LgTarget.Target.ReferenceFrame.GlobalMatrix.Translation;
                            // Check distance between the first instructions.
                            Vector3 didtancebetween = FourPos[FourPosIndex - 1].Subtract(FourPos[FourPosIndex]);
                            if (didtancebetween.Length() > 0.001)
                                FourPosIndex++;
                            if (FourPosIndex >= FourPos.Length)
                            {
                                blnStop = true;
                            }
                            break;

                        // The last instruction in the path.
                        case (int)LgTarget.e_InstructionType.ProcEnd:
                            TmpItemIndex = i;
                            blnStop = true;
                            break;

                        // The break here, and the instruction is part of the path.
                        default:
                            TmpItemIndex = i - 1;
                            blnStop = true;
                            break;
                    }

                    // Stop the calculation here.
                    if (blnStop)
                        break;
                }
            }

            return TmpItemIndex;
        }
    }
}
