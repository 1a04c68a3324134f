/*
 * Interpolates target orientation between the ends of a range selection in the active item list.
 * Each inner target is weighted by its share of the cumulative path length, with linear and
 * circular segments measured separately. The orientation is set either through the targets' XYS
 * angles or as a rotation about Z relative to the first target. Circle geometry comes from a
 * three-point circumcircle. The same part of the control also sets the station UCS from a target's
 * reference frame inside an undo step, pushes range-selection state to open edit forms while
 * refreshing the toolbar, and greys out the whole toolbar.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining.EditForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.Operations;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;


namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    /// <summary>
    /// This control is the ui component in the paths and targets docking window. 
    /// </summary>
    public partial class PathView : System.Windows.Forms.UserControl
    {
        #region private methods

        /// <summary>
        /// Clears the field when the form is disposed, so it no longer refers to a disposed form.
        /// </summary>
        private void m_ModifyInterpolateExtAxes_Disposed(object sender, EventArgs e)
        {
            m_ModifyInterpolateExtAxes = null;
        }

        /// <summary>
        /// Interpolates target axis values between the selected target and the target with index IndexSelectedItem
        /// </summary>
        /// <param name="IndexSelectedItem">Index of the motion target that targets will be interpolated to</param>
        /// <param name="InterpolateInWorld">If true the targets will be interpolated in World</param>
        public bool InterpolateTargetAngles(out int IndexSelectedItem, bool InterpolateInWorld, bool InterpolateInRCS, bool InterpolateRCS_AllAxes)
        {
            // Used only when InterpolateInWorld is set; any failed MoveObject makes the whole
            // method return false at that point.
            JumpTo jumpTo = new JumpTo(ItemLists);

            ppUserControls.ItemListView itemListView = ItemLists.ActiveView;

            int selectedIndexMin = itemListView.SelectedIndexMin;
            int selectedIndexMax = itemListView.SelectedIndexMax;
            int indexSelectedItem = ItemLists.ActiveView.ActivePathItem.Index;       // Move operation must base calculations on selected ie first, regardless if rangeselect is up or down direction.
            // The out value is assigned before any return, so the caller gets it even when the
            // method returns false.
            IndexSelectedItem = indexSelectedItem;

            LgTask lgTask = new LgTask(itemListView.RsData);
            Mechanism robot = lgTask.Task.Mechanism;

            PathItem pathItemMax = itemListView.GetPathItemByIndex(selectedIndexMax);

            // If the last selected item carries no target, the nearest prior motion item becomes
            // the end of the interpolation.
            if (!pathItemMax.HasTarget)
            {
                pathItemMax = itemListView.GetPriorMotionPathItemByIndex(selectedIndexMax, true, false, true);
            }

            if (InterpolateInWorld)
            {
                bool OK = jumpTo.MoveObject(pathItemMax.Index);

                if (OK == false)
                {
                    return false;
                }
            }

            // The end matrix is read after the optional move to the end item.
            DRAVEVIO.Robotics.Math.Matrix4 m4Max = pathItemMax.LgTarget.Target.Transform.GlobalMatrix;

            PathItem pathItemMin = itemListView.GetMotionItemByIndex(selectedIndexMin, true, true);

            if (InterpolateInWorld)
            {
                bool OK = jumpTo.MoveObject(pathItemMin.Index);

                if (OK == false)
                {
                    return false;
                }
            }

            DRAVEVIO.Robotics.Math.Matrix4 m4Min = pathItemMin.LgTarget.Target.Transform.GlobalMatrix;

            // Expresses the end target in the start target's frame; the Z Euler angle of that
            // relative transform is the total turn to spread over the inner targets. Example: if
            // the end is turned 0.6 rad about the start's Z, a target halfway along the path gets
            // 0.3 rad.
            Matrix4 m4MinInv = m4Min.Inverse();
            Matrix4 m4MinInvm4Max = m4MinInv.Multiply(m4Max);
            double dAngle_ZMaxInMin = m4MinInvm4Max.EulerXYZ.z;

            // Get the radius length of circle segment, needed to correctly interpolate attitude along
            // circular segment. 

            DRAVEVIO.Robotics.Math.Vector3 v3LastPoint = m4Min.Translation;
            DRAVEVIO.Robotics.Math.Vector3 v3MidPoint = new Vector3();
            DRAVEVIO.Robotics.Math.Vector3 v3NewPoint = new Vector3();
            double dLELength = 0;
            // Holds the cumulative path length after each non-circ target in (min, max], in path
            // order; the last entry equals dLELength. Example: start at x=0, targets at x=10 and
            // x=30, end at x=60 gives al = [10, 30, 60].
            System.Collections.ArrayList al = new System.Collections.ArrayList();

            for (int i = pathItemMin.Index + 1; i <= pathItemMax.Index; i++)
            {
                PathItem pathItem = itemListView.GetPathItemByIndex(i);

                if (pathItem.HasTarget)
                {
                    DRAVEVIO.Robotics.Math.Matrix4 targetFrame = pathItem.LgTarget.Target.Transform.GlobalMatrix;

                    // A circ target only records the arc's middle point; the arc is measured when
                    // the following CircularMove target supplies its end point.
                    if (pathItem.IsCircTarget)
                    {
                        v3MidPoint = targetFrame.Translation;
                    }
                    else if (pathItem.MotionType == (int)MotionTypes.CircularMove)
                    {
                        v3NewPoint = targetFrame.Translation;
                        // The arc runs from the last recorded point through the stored middle
                        // point to this target. A degenerate (collinear) arc adds 0 to the length.
                        dLELength += GetCircleSegmentLength(v3LastPoint, v3MidPoint, v3NewPoint);
                        al.Add(dLELength);
                        v3LastPoint = v3NewPoint;
                    }
                    else     // Assume linear motion motion type was found
                    {
                        v3NewPoint = targetFrame.Translation;
                        // A linear segment adds the straight distance between consecutive target
                        // positions.
                        dLELength += v3NewPoint.Subtract(v3LastPoint).Length();
                        al.Add(dLELength);
                        v3LastPoint = v3NewPoint;
                    }
                }
            }

            // RCS mode blends the XYS angles linearly from the start values to the end values by
            // path-length fraction.
            if (InterpolateInRCS)
            {
                Vector3 vAngleXYS_Min = pathItemMin.LgTarget.AngleXYS;
                Vector3 vAngleXYS_Max = pathItemMax.LgTarget.AngleXYS;
                Vector3 vAngleXYS_Delta = vAngleXYS_Max - vAngleXYS_Min;
                // ALIndex is advanced only for non-circ targets, the same ones the length loop
                // added to al, so al[ALIndex] is this target's cumulative length. The loop stops
                // before the end item, so the last entry is never read here.
                int ALIndex = -1;

                for (int i = pathItemMin.Index + 1; i < pathItemMax.Index; i++)
                {
                    PathItem pathItem = itemListView.GetPathItemByIndex(i);

                    if (pathItem.HasTarget && !pathItem.IsCircTarget)
                    {
                        ALIndex++;
                        double dSegmentLength = (double)al[ALIndex];

                        // When all targets coincide (total length 0), every inner target gets the
                        // same fraction, 1/(entries−1).
                        double dScale = 1 / (double)(al.Count - 1);

                        if (dLELength > 0)
                        {
                            // Example with al = [10, 30, 60]: the first inner target gets 10/60 ≈
                            // 0.167 and the second 30/60 = 0.5 of each angle delta.
                            dScale = dSegmentLength / dLELength;
                        }

                        Vector3 vAngleXYS = pathItem.LgTarget.AngleXYS;
                        vAngleXYS.x = vAngleXYS_Min.x + vAngleXYS_Delta.x * dScale;
                        vAngleXYS.y = vAngleXYS_Min.y + vAngleXYS_Delta.y * dScale;
                        vAngleXYS.z = vAngleXYS_Min.z + vAngleXYS_Delta.z * dScale;

                        // Flags passed with the new angles. By default only the third entry is
                        // set; InterpolateRCS_AllAxes sets all three.
                        bool[] bUpdateRCS_Grid = {false, false, true};

                        if (InterpolateRCS_AllAxes)
                        {
                            bUpdateRCS_Grid[0] = true;
                            bUpdateRCS_Grid[1] = true;
                        }

                        pathItem.LgTarget.SetAngleXYS( vAngleXYS, bUpdateRCS_Grid );

                        // For a circular move, the item one index before it receives the same XYS
                        // angles, so both points of the arc share the orientation.
                        if (pathItem.MotionType == (int)MotionTypes.CircularMove)
                        {
                            PathItem pathItemEnd = itemListView.GetPathItemByIndex(pathItem.Index - 1);
                            pathItemEnd.LgTarget.SetAngleXYS(pathItem.LgTarget.AngleXYS);
                        }
                    }
                }
            }
            else
            {
                // World/tool mode turns each inner target about Z relative to the start matrix, by
                // the same length fraction.
                int ALIndex = -1;

                for (int i = pathItemMin.Index + 1; i < pathItemMax.Index; i++)
                {
                    PathItem pathItem = itemListView.GetPathItemByIndex(i);

                    if (pathItem.HasTarget)
                    {
                        if (InterpolateInWorld)
                        {
                            // In world mode every item with a target is jumped to, circ targets
                            // included. A failure returns false and leaves targets already
                            // processed in this loop changed.
                            bool OK = jumpTo.MoveObject(pathItem.Index);

                            if (OK == false)
                            {
                                return false;
                            }
                        }

                        // Circ targets are not interpolated; they only receive angles through the
                        // copy after their circular move.
                        if (!pathItem.IsCircTarget)
                        {
                            ALIndex++;
                            double dSegmentLength = (double)al[ALIndex];

                            double dScale = 1 / (double)(al.Count - 1);

                            if (dLELength > 0)
                            {
                                dScale = dSegmentLength / dLELength;
                            }

                            double dScale2 = dScale;
                            double dAngle_Z_Diff = dAngle_ZMaxInMin * dScale2;
                            RsTarget rsi = pathItem.LgTarget.Target;
                            LgTargetMath lgit = new LgTargetMath(rsi);
                            // The new orientation is built from the start matrix m4Min and the
                            // scaled Z angle, then written back to the station target through
                            // UpdateTarget.
                            lgit.TargetMatrix_SetZ_Of_EulerXYZ(m4Min, dAngle_Z_Diff);
                            lgit.UpdateTarget(ref rsi);

                            if (pathItem.MotionType == (int)MotionTypes.CircularMove)
                            {
                                PathItem pathItemEnd = itemListView.GetPathItemByIndex(pathItem.Index - 1);
                                pathItemEnd.LgTarget.SetAngleXYS(pathItem.LgTarget.AngleXYS);
                            }
                        }
                    }
                }
            }

            // Also returned when the range has no inner targets and nothing was changed.
            return true; 
        }

        /// <summary>
        /// Returns the length of a circle segment, it does so by finding the circle these 3 points are contained in and
        /// it calculates the arc lengh from that circle
        /// </summary>
        /// <param name="vStartPt"></param>
        /// <param name="vMidPt"></param>
        /// <param name="vEndPt"></param>
        /// <returns></returns>
        private double GetCircleSegmentLength(Vector3 vStartPt, Vector3 vMidPt, Vector3 vEndPt)
        {
            double dCircleLength = 0;
            double dRadius;
            Vector3 vCenter;
            Vector3 vPlaneNormal;

            // Collinear points give false, and the length stays 0.
            if (CalcCircleData3Pt(vStartPt, vMidPt, vEndPt, out dRadius, out vCenter, out vPlaneNormal))
            {
                Vector3 tempStart = vStartPt - vCenter;
                Vector3 tempVia = vMidPt - vCenter;
                Vector3 tempTo = vEndPt - vCenter;
                double a1 = tempStart.Angle(tempVia);
                double a2 = tempVia.Angle(tempTo);
                double a1p2 = tempStart.Angle(tempTo);
                double circSegmentAngle;
                // An arc passing more than a half turn needs the long way round. Example with
                // unsigned angles: points at 0°, 120° and 240° give a1 = a2 = 120°, a sum of 240°
                // > 180°, a1p2 = 120°, so the arc is 360° − 120° = 240°, about 41.9 for radius 10.
                if (a1 + a2 > System.Math.PI)
                {
                    circSegmentAngle = 2 * System.Math.PI - a1p2;
                }
                else
                {
                    circSegmentAngle = a1p2;
                }
                dCircleLength = circSegmentAngle * dRadius;
            }

            return dCircleLength;
        }

        /// <summary>
        /// returns all circle data provided 3 points
        /// </summary>
        /// <param name="vStartPt"></param>
        /// <param name="vMidPt"></param>
        /// <param name="vEndPt"></param>
        /// <param name="dRadius"></param>
        /// <param name="vCenterPt"></param>
        /// <param name="vNormal"></param>
        /// <returns></returns>
        private bool CalcCircleData3Pt(
          Vector3 vStartPt,
          Vector3 vMidPt,
          Vector3 vEndPt,
          out double dRadius,
          out Vector3 vCenterPt,
          out Vector3 vNormal)
        {
            // Works with edge vectors a = start→via and b = start→end, placing the start point at
            // the origin.
            Vector3 vStartVia = vMidPt - vStartPt;
            Vector3 vStartTo = vEndPt - vStartPt;

            Vector3 vNormalCalc = vStartVia.Cross(vStartTo);
            // Squared length of a×b. It is zero when the three points are collinear, and every
            // result below divides by it.
            double dUDenominator = vNormalCalc[0] * vNormalCalc[0] + vNormalCalc[1] * vNormalCalc[1] + vNormalCalc[2] * vNormalCalc[2];

            // Out parameters must be assigned on every path, so fixed values go out with false;
            // GetCircleSegmentLength reads none of them in that case.
            if (dUDenominator < 1E-18)
            {
                //there are three points very close to the same line
                dRadius = 1;
                vCenterPt = new Vector3(1, 0, 0);
                vNormal = new Vector3(0, 0, 1);
                return false;
            }
            else
            {
                double a2 = vStartVia[0] * vStartVia[0] + vStartVia[1] * vStartVia[1] + vStartVia[2] * vStartVia[2];
                double b2 = vStartTo[0] * vStartTo[0] + vStartTo[1] * vStartTo[1] + vStartTo[2] * vStartTo[2];
                double ab = vStartVia.Dot(vStartTo);

                // Circumradius r = |a||b||a−b| / (2|a×b|), computed in squared form. Example:
                // start (0,0,0), via (1,1,0), end (2,0,0) gives a2=2, b2=4, ab=2, denominator 4
                // and r = sqrt(2·4·2/16) = 1.
                dRadius = System.Math.Sqrt(a2 * b2 * (a2 - 2 * ab + b2) / (4 * dUDenominator));

                // Circumcentre relative to the start point, shifted back by vStartPt. With the
                // same example: a gets weight 4·0 = 0, b gets 2·2 = 4, so the centre is
                // (2,0,0)·4/8 = (1,0,0).
                vCenterPt = (vStartVia * (b2 * (a2 - ab)) + vStartTo * (a2 * (b2 - ab))) / (2 * dUDenominator) + vStartPt;

                // Unit normal of the circle's plane; its sign follows the start→via, start→end
                // winding, giving (0,0,−1) in the example.
                vNormal = vNormalCalc / System.Math.Sqrt(dUDenominator);
                vNormal.Normalize();

                return true;
            }
        }

        /// <summary>
        /// Called when the user has clicked on the set "Target ref. as UCS" menu item.
        /// </summary>
        void mnuSetTargetRefAsUCS_Click(object sender, EventArgs e)
        {
            // The menu is cleared before any work, so the click leaves it empty whatever the
            // outcome.
            m_Menu.Items.Clear();
            string sUndo = "";

            if (ItemLists.ActiveView != null)
            {
                // The task name prefixes both the undo step label and any error log entry.
                sUndo += ItemLists.ActiveView.TaskName + ": ";
            }

            sUndo += "Set target reference as UCS";

            // The UCS change is wrapped in one undo step. On an exception it is rolled back and
            // logged, and the finally block always ends the step, after any rollback.
            MainClass.UndoStepStart(sUndo, false);

            try
            {
                if (ItemLists.ActiveView != null && ItemLists.ActiveView.ActivePathItem != null)
                {
                    Station station = (Station)Project.ActiveProject;
                    PathItem path = ItemLists.ActiveView.ActivePathItem;

                    // An active item without a target leaves the UCS unchanged, but an undo step
                    // is still opened and closed.
                    if (path.HasTarget == true)
                    {
                        station.UCS = path.LgTarget.Target.ReferenceFrame;
                    }
                }
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, sUndo, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }


        /// <summary>
        /// Event-driven form of the parameterless overload below, with the same body; keep the two
        /// in step when changing either.
        /// </summary>
        private void ItemView_UpdateToolbar(object r, EventArgs e)
        {
            string sUndo = "";

            if (ItemLists.ActiveView != null)
            {
                sUndo += ItemLists.ActiveView.TaskName + ": ";
            }

            // The string is used only to label a logged failure; no undo step is opened here.
            sUndo += "Update toolbar";

            try
            {
                // The whole refresh is skipped while _StopButtonActive is set.
                if (_StopButtonActive == false)
                {
                    // With a range selected, the selection is pushed to the station selection
                    // collection. Only edit forms that exist and are visible are switched to range
                    // mode.
                    if (ItemLists.ActiveView.RangeSelected == true)
                    {
                        pvAddToStationSelectionCollection();

                        if (m_EditTarget != null)
                        {
                            if (m_EditTarget.FormVisible == true)
                            {
                                m_EditTarget.SetControlsAsRangeSelected();
                            }
                        }

                        if (m_EditAxesValues != null)
                        {
                            if (m_EditAxesValues.FormVisible == true)
                            {
                                m_EditAxesValues.SetControlsAsRangeSelected();
                            }
                        }

                        if (m_EditInst != null)
                        {
                            if (m_EditInst.FormVisible == true)
                            {
                                m_EditInst.SetControlsAsRangeSelected();
                            }
                        }
                    }

                    // Runs whether or not a range is selected.
                    UpdateToolBar(false);
                }
            }
            catch (Exception ex)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, sUndo, ResManager.GetString("_FAILED") + ex.Message);
            }
        }
        /// <summary>
        /// Update toolbar to the path view
        /// </summary>
        private void ItemView_UpdateToolbar()
        {
            string sUndo = "";

            if (ItemLists.ActiveView != null)
            {
                sUndo += ItemLists.ActiveView.TaskName + ": ";
            }

            sUndo += "Update toolbar";

            try
            {
                if (_StopButtonActive == false)
                {
                    if (ItemLists.ActiveView.RangeSelected == true)
                    {
                        pvAddToStationSelectionCollection();

                        if (m_EditTarget != null)
                        {
                            if (m_EditTarget.FormVisible == true)
                            {
                                m_EditTarget.SetControlsAsRangeSelected();
                            }
                        }

                        if (m_EditAxesValues != null)
                        {
                            if (m_EditAxesValues.FormVisible == true)
                            {
                                m_EditAxesValues.SetControlsAsRangeSelected();
                            }
                        }

                        if (m_EditInst != null)
                        {
                            if (m_EditInst.FormVisible == true)
                            {
                                m_EditInst.SetControlsAsRangeSelected();
                            }
                        }
                    }

                    UpdateToolBar(false);
                }
            }
            catch (Exception ex)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, sUndo, ResManager.GetString("_FAILED") + ex.Message);
            }
        }

        /// <summary>
        /// Disable toolbar to the path view
        /// </summary>
        private void DisableToolBar()
        {
            // Make all icons in GUI gray out
            for (int i = 0; i < m_ToolStrip.CommandBar.Controls.Count; i++)
            {
                // Plain buttons are disabled directly. For popups, only buttons one level down are
                // disabled; deeper nested popups are not walked.
                if (m_ToolStrip.CommandBar.Controls[i] is CommandBarButton)
                {
                    CommandBarButton control = (CommandBarButton)m_ToolStrip.CommandBar.Controls[i];
                    control.Enabled = false;
                }
                else if (m_ToolStrip.CommandBar.Controls[i] is CommandBarPopup)
                {
                    CommandBarPopup control = (CommandBarPopup)m_ToolStrip.CommandBar.Controls[i];
                    for (int j = 0; j < control.Controls.Count; j++)
                    {
                        if (control.Controls[j] is CommandBarButton)
                        {
                            CommandBarButton button = (CommandBarButton)control.Controls[j];
                            button.Enabled = false;
                        }
                    }
                }
            }
            // The strip itself is disabled after its items, so the controls stay off even where
            // the item loop did not reach.
            m_ToolStrip.Enabled = false;
        }

        #endregion
    }
}
