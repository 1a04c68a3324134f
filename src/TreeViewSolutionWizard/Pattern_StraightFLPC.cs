/*
 * Provides a Windows Forms panel that turns a chosen cutting direction and two offsets into a
 * local frame tied to a reference part. It draws that frame's start and end cutting planes, an
 * arrow between them, and the part frame as 3D indicators. The direction is held only as three
 * slider angles (Euler XYZ, in the active angle unit). Combo-box presets and picked face normals
 * are both converted into these angles, relative to the part's global matrix, through the
 * AxisDirection setter. Every setter and slider change ends in UpdateIndicator, which draws only
 * while EnableControl is true and otherwise removes all indicators. EnableControl also adds or
 * removes the graphic pick handler, guarded by a flag so it is never subscribed twice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml.Serialization;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using static DRAVEVIO.Robotics.RobotStudio.Quantity;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.Slider;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    public class Pattern_StraightFLPC: System.Windows.Forms.UserControl
    {
        #region Designer Generate Code

        private System.Windows.Forms.GroupBox _directionBox;
        private System.Windows.Forms.GroupBox _startAndEndPointBox;
        private DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx _rotateYCtrl;
        private DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx _rotateXCtrl;
        private DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx _startPointSliderCtrl;
        private DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx _endPointSliderCtrl;
        private System.Windows.Forms.Label _rotateYLable;
        private System.Windows.Forms.Label _rotateXLable;
        private System.Windows.Forms.Label _startPointLable;
        private System.Windows.Forms.Label _endPointLable;
        private System.Windows.Forms.ComboBox _selDirectionCtrl;
        private System.Windows.Forms.Label _rotateZLable;
        private DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx _rotateZCtrl;
        /// <summary>
        /// Designer container; Dispose releases it when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor and Dispose

        /// <summary>
        /// referencePart must be non-null, because its bounding box is read below and again on
        /// every UpdateIndicator. toolProtectionDistance goes through the property setter, whose
        /// redraw call has no effect yet because _enableControl starts false.
        /// </summary>
        public Pattern_StraightFLPC(Part referencePart, Face[] faces, double toolProtectionDistance)
        {
            InitializeComponent();
            
            _referencePart = referencePart;
            _faces = faces;
            this.ToolProtectionDistance = toolProtectionDistance;

            // Change Text
            _directionBox.Text = ResManager.GetString("StraightFLPC_DirectionBox");
            // The order of these eleven items fixes the indices the SelectedIndexChanged switch
            // relies on: 0 applies no preset, 1-3 use the part frame, 4-6 the world frame, 7-9 the
            // UCS, and 10 the face normal. The pick handler treats the last item as face-normal
            // mode, so inserting an item shifts both.
            _selDirectionCtrl.Items.Add(ResManager.GetString("StraightFLPC_SelDirectionAs"));
            _selDirectionCtrl.Items.Add(ResManager.GetString("StraightFLPC_AlongLocalAxisX"));
            _selDirectionCtrl.Items.Add(ResManager.GetString("StraightFLPC_AlongLocalAxisY"));
            _selDirectionCtrl.Items.Add(ResManager.GetString("StraightFLPC_AlongLocalAxisZ"));
            _selDirectionCtrl.Items.Add(ResManager.GetString("StraightFLPC_AlongGlobalAxisX"));
            _selDirectionCtrl.Items.Add(ResManager.GetString("StraightFLPC_AlongGlobalAxisY"));
            _selDirectionCtrl.Items.Add(ResManager.GetString("StraightFLPC_AlongGlobalAxisZ"));
            _selDirectionCtrl.Items.Add(ResManager.GetString("StraightFLPC_AlongUCSAxisX"));
            _selDirectionCtrl.Items.Add(ResManager.GetString("StraightFLPC_AlongUCSAxisY"));
            _selDirectionCtrl.Items.Add(ResManager.GetString("StraightFLPC_AlongUCSAxisZ"));
            _selDirectionCtrl.Items.Add(ResManager.GetString("StraightFLPC_AlongFaceNormal"));

            // Each label carries the active unit's display name, because the sliders hold values
            // in active units while the properties convert to and from SI.
            _rotateXLable.Text = ResManager.GetString("StraightFLPC_RotateXLable")+"("+ Angle.ActiveMeasuringUnit.DisplayName+")";
            _rotateYLable.Text = ResManager.GetString("StraightFLPC_RotateYLable") + "(" + Angle.ActiveMeasuringUnit.DisplayName + ")";
            _rotateZLable.Text = ResManager.GetString("StraightFLPC_RotateZLable") + "(" + Angle.ActiveMeasuringUnit.DisplayName + ")";
            _startAndEndPointBox.Text = ResManager.GetString("StraightFLPC_PointBox");
            _startPointLable.Text = ResManager.GetString("StraightFLPC_StartPoint") + "(" + Length.ActiveMeasuringUnit.DisplayName + ")";
            _endPointLable.Text = ResManager.GetString("StraightFLPC_EndPoint") + "(" + Length.ActiveMeasuringUnit.DisplayName + ")";

            // Rotate X,Y,Z Ctrls
            _rotateXCtrl.OuterMaxLimit = Angle.ActiveMeasuringUnit.ConvertFromSI((double)System.Math.PI);
            // Each rotation slider spans -pi to pi radians converted to the active angle unit;
            // with degrees active that gives -180 to 180, replacing the designer defaults.
            _rotateXCtrl.OuterMinLimit = Angle.ActiveMeasuringUnit.ConvertFromSI((double)-System.Math.PI);

            // The inner limits are copied from the outer ones, so both ranges coincide.
            _rotateXCtrl.InnerMaxLimit = _rotateXCtrl.OuterMaxLimit;
            _rotateXCtrl.InnerMinLimit = _rotateXCtrl.OuterMinLimit;
 
            _rotateYCtrl.OuterMaxLimit = Angle.ActiveMeasuringUnit.ConvertFromSI((double)System.Math.PI);
            _rotateYCtrl.OuterMinLimit = Angle.ActiveMeasuringUnit.ConvertFromSI((double)-System.Math.PI);

            _rotateYCtrl.InnerMaxLimit = _rotateYCtrl.OuterMaxLimit;
            _rotateYCtrl.InnerMinLimit = _rotateYCtrl.OuterMinLimit;

            _rotateZCtrl.OuterMaxLimit = Angle.ActiveMeasuringUnit.ConvertFromSI((double)System.Math.PI);
            _rotateZCtrl.OuterMinLimit = Angle.ActiveMeasuringUnit.ConvertFromSI((double)-System.Math.PI);

            _rotateZCtrl.InnerMaxLimit = _rotateZCtrl.OuterMaxLimit;
            _rotateZCtrl.InnerMinLimit = _rotateZCtrl.OuterMinLimit;
 
            // Start And End Point Ctrls
            Vector3 maxPoint, minPoint;
            double boundDiagonal;
            // The part's bounding box supplies min and max, which set the offset slider range and,
            // in UpdateIndicator, the indicator sizes.
            BoundingBox boundBox = _referencePart.GetBoundingBox(true);
            minPoint = boundBox.min;
            maxPoint = boundBox.max;
   
            // Half the box diagonal bounds the offsets. For example, min (0,0,0) and max
            // (0.2,0.2,0.1) give a diagonal of sqrt(0.09) = 0.3, so the half is 0.15.
            boundDiagonal = maxPoint.Distance(minPoint) / 2;
            // A degenerate box (min equal to max) would give a zero range, so it falls back to 0.1
            // in SI length.
            if(boundDiagonal <= 0)
            {
                boundDiagonal = 0.1;
            }

            // The start slider ranges over plus or minus the half diagonal in active units; 0.15 m
            // becomes -150 to 150 when millimetres are active. The outer limits copy the inner
            // ones.
            _startPointSliderCtrl.InnerMaxLimit = Length.ActiveMeasuringUnit.ConvertFromSI(boundDiagonal);
            _startPointSliderCtrl.InnerMinLimit = Length.ActiveMeasuringUnit.ConvertFromSI(-boundDiagonal);
            _startPointSliderCtrl.OuterMaxLimit = _startPointSliderCtrl.InnerMaxLimit;
            _startPointSliderCtrl.OuterMinLimit = _startPointSliderCtrl.InnerMinLimit;

            // The end slider gets the same range as the start slider.
            _endPointSliderCtrl.InnerMaxLimit = Length.ActiveMeasuringUnit.ConvertFromSI(boundDiagonal);
            _endPointSliderCtrl.InnerMinLimit = Length.ActiveMeasuringUnit.ConvertFromSI(-boundDiagonal);
            _endPointSliderCtrl.OuterMaxLimit = _endPointSliderCtrl.InnerMaxLimit;
            _endPointSliderCtrl.OuterMinLimit = _endPointSliderCtrl.InnerMinLimit;

            // Moving from no selection to index 0 raises SelectedIndexChanged; no case matches
            // index 0, and the closing UpdateIndicator call does nothing visible while the control
            // is disabled.
            _selDirectionCtrl.SelectedIndex = 0;

            // add pick surface event
            if (!_addPickSurfaceEvent)
            {
                // The handler is attached while the panel is still disabled; it checks
                // _enableControl itself, so picks are ignored until enabling. The flag stops
                // EnableControl from adding a second subscription.
                GraphicPicker.GraphicPick += new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                _addPickSurfaceEvent = true;
            }

        }

        #endregion

        #region Properties

        /// <summary>
        /// Not a direction vector: x, y and z are rotation angles in radians about X, Y and Z
        /// (Euler XYZ). They are read from the three sliders, and UpdateIndicator applies them in
        /// the part's frame.
        /// </summary>
        public Vector3 AxisDirection
        {
            get
            {
                Vector3 euler = new Vector3(Angle.ActiveMeasuringUnit.ConvertToSI(this._rotateXCtrl.Value), Angle.ActiveMeasuringUnit.ConvertToSI(this._rotateYCtrl.Value), Angle.ActiveMeasuringUnit.ConvertToSI(this._rotateZCtrl.Value));

                return euler;
            }

            set
            {
                // The tolerance comparison makes re-applying the current angles a no-op. Otherwise
                // the three sliders are written in SI-to-unit form and the indicators are redrawn
                // once more explicitly.
                if (!value.AlmostEquals(this.AxisDirection))
                {
                    _rotateXCtrl.Value = Angle.ActiveMeasuringUnit.ConvertFromSI(value.x);
                    _rotateYCtrl.Value = Angle.ActiveMeasuringUnit.ConvertFromSI(value.y);
                    _rotateZCtrl.Value = Angle.ActiveMeasuringUnit.ConvertFromSI(value.z);

                    UpdateIndicator();
                }
            }
        }

        /// <summary>
        /// Offset in SI length along the local frame's Z axis where the start cutting plane and the
        /// arrow's tail are placed; the slider stores it in active units.
        /// </summary>
        public double StartPosition
        {
            get
            {
                return Length.ActiveMeasuringUnit.ConvertToSI(_startPointSliderCtrl.Value);
            }
            set
            {
                // Assignments within tolerance of the current value neither touch the slider nor
                // redraw.
                if (!Globals.AlmostEquals(this.StartPosition, value))
                {
                    _startPointSliderCtrl.Value = Length.ActiveMeasuringUnit.ConvertFromSI(value);

                    UpdateIndicator();
                }
            }
        }

        /// <summary>
        /// Offset in SI length along the local frame's Z axis for the end cutting plane; the arrow
        /// runs from StartPosition to this value.
        /// </summary>
        public double EndPosition
        {
            get
            {
                return Length.ActiveMeasuringUnit.ConvertToSI(_endPointSliderCtrl.Value);
            }
            set
            {
                if (!Globals.AlmostEquals(this.EndPosition, value))
                {
                    _endPointSliderCtrl.Value = Length.ActiveMeasuringUnit.ConvertFromSI(value);

                    UpdateIndicator();
                }
            }
        }

        /// <summary>
        /// Enabling attaches the pick handler (if not attached) and draws indicators; disabling
        /// detaches it and removes every indicator. Repeating the current value changes nothing.
        /// </summary>
        public bool EnableControl
        {
            set
            {
                if (_enableControl != value)
                {
                    _enableControl = value;

                    if (_enableControl)
                    {
                        // add pick surface event
                        if (!_addPickSurfaceEvent)
                        {
                            GraphicPicker.GraphicPick += new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                            _addPickSurfaceEvent = true;
                        }
                    }
                    else
                    {
                        // remove pick surface event
                        if (_addPickSurfaceEvent)
                        {
                            // A freshly created delegate still detaches the handler, because
                            // delegate removal matches by target and method.
                            GraphicPicker.GraphicPick -= new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                            _addPickSurfaceEvent = false;
                        }
                    }

                    // With the flag just updated, this call either draws all indicators or removes
                    // them.
                    UpdateIndicator();
                }
            }

            get
            {
                return _enableControl;
            }
        }

        public Part ReferencePart
        {
            get
            {
                return _referencePart;
            }
        }

        public double ToolProtectionDistance
        {
            get
            {
                return toolProtectionDistance;
            }

            set
            {
                // Only an exact change of value triggers a redraw.
                if (toolProtectionDistance != value)
                {
                    toolProtectionDistance = value;
                    UpdateIndicator();
                }
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// The part whose bounding box sizes the sliders and indicators and whose global matrix is
        /// the reference for every direction angle.
        /// </summary>
        private Part _referencePart = null;
        private Face[] _faces = null;

        private bool _enableControl = false;

        private double toolProtectionDistance = 0;

        // Indicator
        private IndicatorObject _indicatorStartCircle;
        /// <summary>
        /// Indicators are created lazily by UpdateIndicator and then reused by setting Position and
        /// ObjectSize. Only RemoveIndicator (and, for the arrow, a zero length) releases them and
        /// sets them to null, so the next update recreates them.
        /// </summary>
        private IndicatorObject _indicatorStartCuttingPlane;
        private IndicatorObject _indicatorLine;
        private IndicatorObject _indicatorEndCircle;
        private IndicatorObject _indicatorEndCuttingPlane;
        private IndicatorObject _indicatorLocalFrame;

        // Add Pick Surface Event
        private bool _addPickSurfaceEvent = false;

        #endregion

        #region Interface Members

        /// <summary>
        /// Update FaceIndicator
        /// </summary>
        public void UpdateIndicator()
        {
            // Redraws everything from the current slider state. It builds a frame at the
            // transformed box centre, rotates it by AxisDirection, moves it into the part's global
            // matrix, and shifts copies along its Z axis to StartPosition and EndPosition.
            if (_enableControl)
            {
                // Calculate local frame
                Vector3 maxPoint, minPoint;
                double boundDiagonal;
                BoundingBox boundBox = _referencePart.GetBoundingBox(true);
                maxPoint = boundBox.max;
                minPoint = boundBox.min;

                // Same half diagonal and 0.1 fallback as in the constructor, recomputed because
                // the part may have changed since.
                boundDiagonal = maxPoint.Distance(minPoint) / 2;

                if (boundDiagonal <= 0)
                {
                    boundDiagonal = 0.1;
                }


                Vector3 localFrameCenter = new Vector3();

                // Midpoint of the box, e.g. min (0,0,0) and max (0.2,0.2,0.1) give (0.1,0.1,0.05).
                localFrameCenter.x = (maxPoint.x + minPoint.x) / 2;
                localFrameCenter.y = (maxPoint.y + minPoint.y) / 2;
                localFrameCenter.z = (maxPoint.z + minPoint.z) / 2;

                // The centre is mapped through the part's global matrix before it becomes the
                // frame origin.
                localFrameCenter = localFrameCenter.TransformPoint(Matrix4.Identity, _referencePart.Transform.GlobalMatrix);

                Quaternion localRotation = new Quaternion();
                // The slider angles become the frame's rotation, so AxisDirection (0,0,0) keeps Z
                // as the cutting axis.
                localRotation.EulerXYZ = this.AxisDirection;

                Matrix4 localFrameMatrix = new Matrix4(localFrameCenter, localRotation);

                // Left-multiplying by the part's global matrix makes the angles act relative to
                // the part's orientation.
                localFrameMatrix = _referencePart.Transform.GlobalMatrix.Multiply(localFrameMatrix);

                Matrix4 startPosition = localFrameMatrix;
                // TranslateLocal moves along the frame's own Z axis, so a StartPosition of -0.05
                // places the start 0.05 against the cutting direction.
                startPosition.TranslateLocal(0,0,this.StartPosition);

                Matrix4 endPosition = localFrameMatrix;
                endPosition.TranslateLocal(0,0,this.EndPosition);

                // The cutting planes sit at exactly the same offsets as the arrow's ends.
                Matrix4 startCuttingPlanePosition = localFrameMatrix;
                startCuttingPlanePosition.TranslateLocal(0,0,this.StartPosition);

                Matrix4 endCuttingPlanePosition = localFrameMatrix;
                endCuttingPlanePosition.TranslateLocal(0,0,this.EndPosition);

 
                if (_indicatorStartCuttingPlane == null)
                {
                    // Plane size is 1.2 times the half diagonal, e.g. 0.15 * 1.2 = 0.18.
                    _indicatorStartCuttingPlane = IndicatorObject.CreateIndicator_SquareFace(startCuttingPlanePosition, boundDiagonal * 1.2);
                }
                else
                {
                    _indicatorStartCuttingPlane.Position = startCuttingPlanePosition;
                    _indicatorStartCuttingPlane.ObjectSize = boundDiagonal*1.2;
                }

                // Signed arrow length. With start -0.05 and end 0.1 the arrow is 0.15 long; if the
                // end lies before the start, the negative value is passed on as the size.
                double lineLength = this.EndPosition - this.StartPosition;

                // The comparison is exact, so only identical offsets remove the arrow; tiny
                // nonzero lengths still draw it.
                if (lineLength == 0)
                {
                    if (_indicatorLine != null)
                    {
                        _indicatorLine.Remove();
                    }
                    _indicatorLine = null;
                }
                else
                {
                    if (_indicatorLine == null)
                    {
                        _indicatorLine = IndicatorObject.CreateIndicator_ArrowAlongZ(startPosition, lineLength);
                    }
                    else
                    {
                        _indicatorLine.Position = startPosition;
                        _indicatorLine.ObjectSize = lineLength;
                    }
                }

                if (_indicatorEndCuttingPlane == null)
                {
                    _indicatorEndCuttingPlane = IndicatorObject.CreateIndicator_SquareFace(endCuttingPlanePosition, boundDiagonal * 1.2);
                }
                else
                {
                    _indicatorEndCuttingPlane.Position = endCuttingPlanePosition;
                    _indicatorEndCuttingPlane.ObjectSize = boundDiagonal * 1.2;
                }

                // The frame indicator uses the full diagonal times 1.2, e.g. 0.3 * 1.2 = 0.36.
                lineLength = maxPoint.Distance(minPoint);
                lineLength *= 1.2;

                if (_indicatorLocalFrame == null)
                {
                    // This frame sits at the part's own global matrix, not the rotated cutting
                    // frame, so it shows the reference the angles are measured from.
                    _indicatorLocalFrame = IndicatorObject.CreateIndicator_RSFrame(_referencePart.Transform.GlobalMatrix, lineLength);
                }
                else
                {
                    _indicatorLocalFrame.Position = _referencePart.Transform.GlobalMatrix;
                    _indicatorLocalFrame.ObjectSize = lineLength;
                }
            }
            else
            {
                RemoveIndicator();
            }
        }

        /// <summary>
        /// Removes each existing indicator from the view and clears its field; a second call finds
        /// only nulls and does nothing.
        /// </summary>
        private void RemoveIndicator()
        {
            if (_indicatorStartCircle != null)
            {
                _indicatorStartCircle.Remove();
                _indicatorStartCircle = null;
            }

            if (_indicatorLine != null)
            {
                _indicatorLine.Remove();
                _indicatorLine = null;
            }
            if (_indicatorEndCircle != null)
            {
                _indicatorEndCircle.Remove();
                _indicatorEndCircle = null;
            }
            if (_indicatorLocalFrame != null)
            {
                _indicatorLocalFrame.Remove();
                _indicatorLocalFrame = null;
            }
            if (_indicatorStartCuttingPlane != null)
            {
                _indicatorStartCuttingPlane.Remove();
                _indicatorStartCuttingPlane = null;
            }
            if (_indicatorEndCuttingPlane != null)
            {
                _indicatorEndCuttingPlane.Remove();
                _indicatorEndCuttingPlane = null;
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Converts a picked face's normal into AxisDirection. It acts only when the panel is
        /// enabled and the last combo item (face normal) is selected.
        /// </summary>
        private void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
        {
            if (this._enableControl)
            {
                if(_selDirectionCtrl.SelectedIndex == _selDirectionCtrl.Items.Count-1)
                {
                    // Picks of anything other than a Face are ignored.
                    if (e.PickedObject is Face)
                    {
                        Face pickedFace = e.PickedObject as Face;
                        Vector3 pickedPoint = new Vector3(e.PickedPosition.x, e.PickedPosition.y, e.PickedPosition.z);

                        Vector3 vbase = new Vector3();
                        Vector3 normalDirection = new Vector3();

                        // When no normal can be computed at the picked point, nothing changes.
                        if (pickedFace.GetNormalToSurface(pickedPoint, ref vbase, ref normalDirection))
                        {
                            Matrix4 targetMatrix = Matrix4.Identity;

                            { // Z 
                                Vector3 z = new Vector3(0, 0, 1);
                                Vector3 pickedZ = normalDirection;

                                // The rotation that carries world Z onto the normal uses the angle
                                // between them and, as its axis, their cross product.
                                double rotationAngle = z.Angle(pickedZ);
                                Vector3 axisDir = z.Cross(pickedZ);

                                // A normal already along +Z leaves targetMatrix as identity,
                                // giving zero rotation relative to world before conversion to
                                // part-relative angles.
                                if(!Globals.AlmostEquals(rotationAngle,0))
                                {
                                    if (Globals.AlmostEquals(rotationAngle, System.Math.PI))
                                    {
                                        // For a normal along -Z the cross product is zero and
                                        // cannot be normalised, so the identity's Y axis (0,1,0)
                                        // is used; a half turn about it maps Z to -Z.
                                        axisDir = new Vector3(targetMatrix.y);

                                        axisDir.Normalize();

                                        targetMatrix.Rotate(new Vector3(0,0,0), axisDir, System.Math.PI);
                                    }
                                    else
                                    {
                                        axisDir.Normalize();

                                        // The angle from Angle has no sign, so it is negated when
                                        // MathCommon.CaculateSign returns false for this pair and
                                        // axis.
                                        if(!MathCommon.CaculateSign(z, pickedZ, axisDir))
                                        {
                                            rotationAngle = (-1) * rotationAngle;
                                        }

                                        targetMatrix.Rotate(new Vector3(0, 0, 0), axisDir, rotationAngle);
                                    }
                                }
                            }
                            
                            Matrix4 partMatrix = _referencePart.Transform.GlobalMatrix;

                            // Pre-multiplying by the inverse part matrix expresses the world
                            // rotation in the part's frame, matching how UpdateIndicator applies
                            // AxisDirection.
                            targetMatrix = (partMatrix.Inverse()).Multiply(targetMatrix);

                            // The setter writes the sliders and redraws only if the angles differ
                            // from the current ones.
                            this.AxisDirection = targetMatrix.EulerXYZ;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each preset builds a world rotation whose Z axis points along the chosen axis. It then
        /// converts that rotation to part-relative Euler angles via inverse(part) * frame and
        /// stores them in AxisDirection; face-normal mode only switches the picker.
        /// </summary>
        private void _selDirectionCtrl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Matrix4 targetFrame = Matrix4.Identity;

            switch (_selDirectionCtrl.SelectedIndex)
            {
                case 1://Local X direction
                {
                    targetFrame = _referencePart.Transform.GlobalMatrix;
                    // The part frame is turned a quarter turn about its Axis.Normal vector, at its
                    // own origin, so that its Z takes a new direction.
                    targetFrame.Rotate(targetFrame.Translation, targetFrame.GetAxisVector(Axis.Normal),System.Math.PI/2);


                    Matrix4 worldToPart = _referencePart.Transform.GlobalMatrix.Inverse();

                    targetFrame = worldToPart.Multiply(targetFrame);

                    this.AxisDirection = targetFrame.EulerXYZ;
                    break;
                }
                
                case 2://Local Y Direction
                {
                    targetFrame = _referencePart.Transform.GlobalMatrix;
                    // The Y presets turn by minus a quarter turn about Axis.Tangent instead.
                    targetFrame.Rotate(targetFrame.Translation, targetFrame.GetAxisVector(Axis.Tangent), -System.Math.PI/2);

                    Matrix4 worldToPart = _referencePart.Transform.GlobalMatrix.Inverse();

                    targetFrame = worldToPart.Multiply(targetFrame);

                    this.AxisDirection = targetFrame.EulerXYZ;
                    break;                    
                }

                case 3://Local Z Direction
                {
                    // The part frame itself, so inverse(part) * part reduces to identity and the
                    // angles become (0,0,0).
                    targetFrame = _referencePart.Transform.GlobalMatrix;

                    Matrix4 worldToPart = _referencePart.Transform.GlobalMatrix.Inverse();

                    targetFrame = worldToPart.Multiply(targetFrame);

                    this.AxisDirection = targetFrame.EulerXYZ;
                    break;                    
                }

                case 4://Global X Direction
                {
                    // Starts from the world identity frame, so the result depends on the part's
                    // orientation after the inverse multiply.
                    targetFrame.Rotate(targetFrame.Translation, targetFrame.GetAxisVector(Axis.Normal),System.Math.PI/2);

                    Matrix4 worldToPart = _referencePart.Transform.GlobalMatrix.Inverse();

                    targetFrame = worldToPart.Multiply(targetFrame);

                    this.AxisDirection = targetFrame.EulerXYZ;
                    break;  
                }
                        
                case 5://Global Y Direction
                {
                    targetFrame.Rotate(targetFrame.Translation, targetFrame.GetAxisVector(Axis.Tangent), -System.Math.PI/2);

                    Matrix4 worldToPart = _referencePart.Transform.GlobalMatrix.Inverse();

                    targetFrame = worldToPart.Multiply(targetFrame);

                    this.AxisDirection = targetFrame.EulerXYZ;
                    break;                       
                }

                case 6://Global Z Direction
                {
                    // World Z: the result is just the inverse of the part's global matrix.
                    targetFrame = Matrix4.Identity;

                    Matrix4 worldToPart = _referencePart.Transform.GlobalMatrix.Inverse();

                    targetFrame = worldToPart.Multiply(targetFrame);

                    this.AxisDirection = targetFrame.EulerXYZ;
                    break;
                }

                case 7://UCS X Direction
                {
                    // The active project is cast to Station to read its UCS; these presets assume
                    // a station is open.
                    Station station = (Station)Project.ActiveProject;

                    targetFrame = station.UCS.GlobalMatrix;
                    targetFrame.Rotate(targetFrame.Translation, targetFrame.GetAxisVector(Axis.Normal),System.Math.PI/2);

                    Matrix4 worldToPart = _referencePart.Transform.GlobalMatrix.Inverse();

                    targetFrame = worldToPart.Multiply(targetFrame);

                    this.AxisDirection = targetFrame.EulerXYZ;
                    break;  
                }

                case 8://UCS Y Direction
                {
                    Station station = (Station)Project.ActiveProject;

                    targetFrame = station.UCS.GlobalMatrix;
                    targetFrame.Rotate(targetFrame.Translation, targetFrame.GetAxisVector(Axis.Tangent), -System.Math.PI/2);

                    Matrix4 worldToPart = _referencePart.Transform.GlobalMatrix.Inverse();

                    targetFrame = worldToPart.Multiply(targetFrame);

                    this.AxisDirection = targetFrame.EulerXYZ;
                    break;
                }

                case 9://UCS Z Direction
                {
                    Station station = (Station)Project.ActiveProject;

                    targetFrame = station.UCS.GlobalMatrix;

                    Matrix4 worldToPart = _referencePart.Transform.GlobalMatrix.Inverse();

                    targetFrame = worldToPart.Multiply(targetFrame);

                    this.AxisDirection = targetFrame.EulerXYZ;
                    break;                     
                }

                case 10://Parallel To Face Normal
                {
                    GraphicControl graphicControl = DRAVEVIO.Robotics.RSPP.Machining.MainClass.GetGraphicControl();

                    if (graphicControl != null)
                    {
                        if (graphicControl.Picker != null)
                        {
                            // The face-normal option sets no angles itself; it switches the picker
                            // to face selection so the next pick reaches
                            // GraphicPicker_GraphicPick.
                            graphicControl.Picker.SelectionMode = SelectionModes.FaceMode;
                        }
                    }

                    break;
                }
            }

            // Redraws for every index, including 0 and 10, even when the AxisDirection setter
            // skipped its own redraw.
            UpdateIndicator();
        }

        /// <summary>
        /// Every slider change redraws the indicators from the current slider values.
        /// </summary>
        private void _rotateXCtrl_ValueChanged(object sender, System.EventArgs e)
        {
            UpdateIndicator();
        }

        private void _rotateYCtrl_ValueChanged(object sender, System.EventArgs e)
        {
            UpdateIndicator();
        }

        private void _rotateZCtrl_ValueChanged(object sender, System.EventArgs e)
        {
            UpdateIndicator();
        }

        private void _startPointSliderCtrl_ValueChanged(object sender, System.EventArgs e)
        {
            UpdateIndicator();
        }

        private void _endPointSliderCtrl_ValueChanged(object sender, System.EventArgs e)
        {
            UpdateIndicator();
        }
        #endregion

        #region Designer Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed cleanup disposes the designer container; the base class runs in both
            // cases.
            if( disposing )
            {
                if (_addPickSurfaceEvent)
                {
                    GraphicPicker.GraphicPick -= new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                    _addPickSurfaceEvent = false;
                }
                RemoveIndicator();

                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout and event wiring; the texts, combo items and slider limits set here are
        /// replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this._directionBox = new System.Windows.Forms.GroupBox();
            this._rotateZLable = new System.Windows.Forms.Label();
            this._rotateZCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._selDirectionCtrl = new System.Windows.Forms.ComboBox();
            this._rotateYLable = new System.Windows.Forms.Label();
            this._rotateXLable = new System.Windows.Forms.Label();
            this._rotateYCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._rotateXCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._startAndEndPointBox = new System.Windows.Forms.GroupBox();
            this._endPointSliderCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._startPointSliderCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._endPointLable = new System.Windows.Forms.Label();
            this._startPointLable = new System.Windows.Forms.Label();
            this._directionBox.SuspendLayout();
            this._startAndEndPointBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _directionBox
            // 
            this._directionBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._directionBox.Controls.Add(this._rotateZLable);
            this._directionBox.Controls.Add(this._rotateZCtrl);
            this._directionBox.Controls.Add(this._selDirectionCtrl);
            this._directionBox.Controls.Add(this._rotateYLable);
            this._directionBox.Controls.Add(this._rotateXLable);
            this._directionBox.Controls.Add(this._rotateYCtrl);
            this._directionBox.Controls.Add(this._rotateXCtrl);
            this._directionBox.Location = new System.Drawing.Point(3, 3);
            this._directionBox.Name = "_directionBox";
            this._directionBox.Size = new System.Drawing.Size(194, 193);
            this._directionBox.TabIndex = 1;
            this._directionBox.TabStop = false;
            this._directionBox.Text = "Direction";
            // 
            // _rotateZLable
            // 
            this._rotateZLable.AutoSize = true;
            this._rotateZLable.Location = new System.Drawing.Point(6, 149);
            this._rotateZLable.Name = "_rotateZLable";
            this._rotateZLable.Size = new System.Drawing.Size(137, 13);
            this._rotateZLable.TabIndex = 6;
            this._rotateZLable.Text = "Rotate Around Local Z Axis";
            // 
            // _rotateZCtrl
            // 
            this._rotateZCtrl.AllowEdit = true;
            this._rotateZCtrl.BackColor = System.Drawing.Color.Transparent;
            this._rotateZCtrl.FineTune = false;
            this._rotateZCtrl.FineTuneDelta = 1;
            this._rotateZCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._rotateZCtrl.InnerMaxLimit = 180;
            this._rotateZCtrl.InnerMinLimit = -180;
            this._rotateZCtrl.IsExtAxis = false;
            this._rotateZCtrl.LargeDelta = 10;
            this._rotateZCtrl.Location = new System.Drawing.Point(6, 166);
            this._rotateZCtrl.Name = "_rotateZCtrl";
            this._rotateZCtrl.OuterMaxLimit = 180;
            this._rotateZCtrl.OuterMinLimit = -180;
            this._rotateZCtrl.RubberBandMode = false;
            this._rotateZCtrl.ShowButtons = true;
            this._rotateZCtrl.ShowLimits = true;
            this._rotateZCtrl.ShowSliderValue = true;
            this._rotateZCtrl.Size = new System.Drawing.Size(181, 18);
            this._rotateZCtrl.SmallDelta = 1;
            this._rotateZCtrl.TabIndex = 7;
            this._rotateZCtrl.Text = "sliderEx2";
            this._rotateZCtrl.Value = 0;
            this._rotateZCtrl.ValueChanged += new System.EventHandler(this._rotateZCtrl_ValueChanged);
            // 
            // _selDirectionCtrl
            // 
            this._selDirectionCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._selDirectionCtrl.FormattingEnabled = true;
            this._selDirectionCtrl.Location = new System.Drawing.Point(6, 19);
            this._selDirectionCtrl.Name = "_selDirectionCtrl";
            this._selDirectionCtrl.Size = new System.Drawing.Size(181, 21);
            this._selDirectionCtrl.TabIndex = 1;
            this._selDirectionCtrl.SelectedIndexChanged += new System.EventHandler(this._selDirectionCtrl_SelectedIndexChanged);
            // 
            // _rotateYLable
            // 
            this._rotateYLable.AutoSize = true;
            this._rotateYLable.Location = new System.Drawing.Point(6, 101);
            this._rotateYLable.Name = "_rotateYLable";
            this._rotateYLable.Size = new System.Drawing.Size(137, 13);
            this._rotateYLable.TabIndex = 3;
            this._rotateYLable.Text = "Rotate Around Local Y Axis";
            // 
            // _rotateXLable
            // 
            this._rotateXLable.AutoSize = true;
            this._rotateXLable.Location = new System.Drawing.Point(6, 55);
            this._rotateXLable.Name = "_rotateXLable";
            this._rotateXLable.Size = new System.Drawing.Size(137, 13);
            this._rotateXLable.TabIndex = 2;
            this._rotateXLable.Text = "Rotate Around Local X Axis";
            // 
            // _rotateYCtrl
            // 
            this._rotateYCtrl.AllowEdit = true;
            this._rotateYCtrl.BackColor = System.Drawing.Color.Transparent;
            this._rotateYCtrl.FineTune = false;
            this._rotateYCtrl.FineTuneDelta = 1;
            this._rotateYCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._rotateYCtrl.InnerMaxLimit = 180;
            this._rotateYCtrl.InnerMinLimit = -180;
            this._rotateYCtrl.IsExtAxis = false;
            this._rotateYCtrl.LargeDelta = 10;
            this._rotateYCtrl.Location = new System.Drawing.Point(6, 118);
            this._rotateYCtrl.Name = "_rotateYCtrl";
            this._rotateYCtrl.OuterMaxLimit = 180;
            this._rotateYCtrl.OuterMinLimit = -180;
            this._rotateYCtrl.RubberBandMode = false;
            this._rotateYCtrl.ShowButtons = true;
            this._rotateYCtrl.ShowLimits = true;
            this._rotateYCtrl.ShowSliderValue = true;
            this._rotateYCtrl.Size = new System.Drawing.Size(181, 18);
            this._rotateYCtrl.SmallDelta = 1;
            this._rotateYCtrl.TabIndex = 5;
            this._rotateYCtrl.Text = "sliderEx2";
            this._rotateYCtrl.Value = 0;
            this._rotateYCtrl.ValueChanged += new System.EventHandler(this._rotateYCtrl_ValueChanged);
            // 
            // _rotateXCtrl
            // 
            this._rotateXCtrl.AllowEdit = true;
            this._rotateXCtrl.BackColor = System.Drawing.Color.Transparent;
            this._rotateXCtrl.FineTune = false;
            this._rotateXCtrl.FineTuneDelta = 1;
            this._rotateXCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._rotateXCtrl.InnerMaxLimit = 180;
            this._rotateXCtrl.InnerMinLimit = -180;
            this._rotateXCtrl.IsExtAxis = false;
            this._rotateXCtrl.LargeDelta = 10;
            this._rotateXCtrl.Location = new System.Drawing.Point(6, 72);
            this._rotateXCtrl.Name = "_rotateXCtrl";
            this._rotateXCtrl.OuterMaxLimit = 180;
            this._rotateXCtrl.OuterMinLimit = -180;
            this._rotateXCtrl.RubberBandMode = false;
            this._rotateXCtrl.ShowButtons = true;
            this._rotateXCtrl.ShowLimits = true;
            this._rotateXCtrl.ShowSliderValue = true;
            this._rotateXCtrl.Size = new System.Drawing.Size(181, 18);
            this._rotateXCtrl.SmallDelta = 1;
            this._rotateXCtrl.TabIndex = 3;
            this._rotateXCtrl.Text = "xx";
            this._rotateXCtrl.Value = 0;
            this._rotateXCtrl.ValueChanged += new System.EventHandler(this._rotateXCtrl_ValueChanged);
            // 
            // _startAndEndPointBox
            // 
            this._startAndEndPointBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._startAndEndPointBox.Controls.Add(this._endPointSliderCtrl);
            this._startAndEndPointBox.Controls.Add(this._startPointSliderCtrl);
            this._startAndEndPointBox.Controls.Add(this._endPointLable);
            this._startAndEndPointBox.Controls.Add(this._startPointLable);
            this._startAndEndPointBox.Location = new System.Drawing.Point(3, 202);
            this._startAndEndPointBox.Name = "_startAndEndPointBox";
            this._startAndEndPointBox.Size = new System.Drawing.Size(194, 110);
            this._startAndEndPointBox.TabIndex = 2;
            this._startAndEndPointBox.TabStop = false;
            this._startAndEndPointBox.Text = "Start and End Point";
            // 
            // _endPointSliderCtrl
            // 
            this._endPointSliderCtrl.AllowEdit = true;
            this._endPointSliderCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._endPointSliderCtrl.BackColor = System.Drawing.Color.Transparent;
            this._endPointSliderCtrl.FineTune = false;
            this._endPointSliderCtrl.FineTuneDelta = 1E-03;
            this._endPointSliderCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._endPointSliderCtrl.InnerMaxLimit = 100;
            this._endPointSliderCtrl.InnerMinLimit = -100;
            this._endPointSliderCtrl.IsExtAxis = false;
            this._endPointSliderCtrl.LargeDelta = 10;
            this._endPointSliderCtrl.Location = new System.Drawing.Point(6, 82);
            this._endPointSliderCtrl.Name = "_endPointSliderCtrl";
            this._endPointSliderCtrl.OuterMaxLimit = 100;
            this._endPointSliderCtrl.OuterMinLimit = -100;
            this._endPointSliderCtrl.RubberBandMode = false;
            this._endPointSliderCtrl.ShowButtons = true;
            this._endPointSliderCtrl.ShowLimits = true;
            this._endPointSliderCtrl.ShowSliderValue = true;
            this._endPointSliderCtrl.Size = new System.Drawing.Size(182, 18);
            this._endPointSliderCtrl.SmallDelta = 1;
            this._endPointSliderCtrl.TabIndex = 4;
            this._endPointSliderCtrl.Text = "sliderEx1";
            this._endPointSliderCtrl.Value = 0;
            this._endPointSliderCtrl.ValueChanged += new System.EventHandler(this._endPointSliderCtrl_ValueChanged);
            // 
            // _startPointSliderCtrl
            // 
            this._startPointSliderCtrl.AllowEdit = true;
            this._startPointSliderCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._startPointSliderCtrl.BackColor = System.Drawing.Color.Transparent;
            this._startPointSliderCtrl.FineTune = false;
            this._startPointSliderCtrl.FineTuneDelta = 1E-03;
            this._startPointSliderCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._startPointSliderCtrl.InnerMaxLimit = 100;
            this._startPointSliderCtrl.InnerMinLimit = -100;
            this._startPointSliderCtrl.IsExtAxis = false;
            this._startPointSliderCtrl.LargeDelta = 10;
            this._startPointSliderCtrl.Location = new System.Drawing.Point(6, 35);
            this._startPointSliderCtrl.Name = "_startPointSliderCtrl";
            this._startPointSliderCtrl.OuterMaxLimit = 100;
            this._startPointSliderCtrl.OuterMinLimit = -100;
            this._startPointSliderCtrl.RubberBandMode = false;
            this._startPointSliderCtrl.ShowButtons = true;
            this._startPointSliderCtrl.ShowLimits = true;
            this._startPointSliderCtrl.ShowSliderValue = true;
            this._startPointSliderCtrl.Size = new System.Drawing.Size(182, 18);
            this._startPointSliderCtrl.SmallDelta = 1;
            this._startPointSliderCtrl.TabIndex = 2;
            this._startPointSliderCtrl.Text = "sliderEx1";
            this._startPointSliderCtrl.Value = 0;
            this._startPointSliderCtrl.ValueChanged += new System.EventHandler(this._startPointSliderCtrl_ValueChanged);
            // 
            // _endPointLable
            // 
            this._endPointLable.AutoSize = true;
            this._endPointLable.Location = new System.Drawing.Point(6, 66);
            this._endPointLable.Name = "_endPointLable";
            this._endPointLable.Size = new System.Drawing.Size(137, 13);
            this._endPointLable.TabIndex = 3;
            this._endPointLable.Text = "Rotate Around Local X Axis";
            // 
            // _startPointLable
            // 
            this._startPointLable.AutoSize = true;
            this._startPointLable.Location = new System.Drawing.Point(6, 19);
            this._startPointLable.Name = "_startPointLable";
            this._startPointLable.Size = new System.Drawing.Size(137, 13);
            this._startPointLable.TabIndex = 1;
            this._startPointLable.Text = "Rotate Around Local Y Axis";
            // 
            // Pattern_StraightFLPC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._startAndEndPointBox);
            this.Controls.Add(this._directionBox);
            this.Name = "Pattern_StraightFLPC";
            this.Size = new System.Drawing.Size(200, 330);
            this._directionBox.ResumeLayout(false);
            this._directionBox.PerformLayout();
            this._startAndEndPointBox.ResumeLayout(false);
            this._startAndEndPointBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
