/*
 * Lets the user define a circular pattern as an axis frame relative to a part. Three angle sliders
 * hold XYZ Euler angles, a position control holds the axis point and a numeric box holds the
 * radius, all in the part's local frame. Combo box presets and surface picks in the 3D view build
 * a frame, convert it to part-local Euler angles and push them through AxisDirection into the
 * sliders. Every slider, point or radius change calls UpdateIndicator, which draws or moves a
 * circle, an arrow along the frame's Z axis and the part's frame. Nothing is drawn and picks are
 * ignored until EnableControl becomes true.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    public partial class Pattern_CircumRotatePC : System.Windows.Forms.UserControl
    {
        #region members

        /// <summary>
        /// Part whose global matrix turns every local value here into world coordinates for the
        /// indicators and back into local coordinates for presets and picks.
        /// </summary>
        private Part _referencePart;
        private Face[] _faces;
        /// <summary>
        /// Starts false, so no indicators are drawn and GraphicPicker_GraphicPick does nothing
        /// until the owner sets EnableControl to true.
        /// </summary>
        private bool _enableControl;

        /// <summary>
        /// The three indicators are created on first use in UpdateIndicator, moved on later calls,
        /// and reset to null by RemoveIndicator, so null means not currently shown.
        /// </summary>
        private IndicatorObject _indicatorAxisDirection;
        private IndicatorObject _indicatorCircle;
        private IndicatorObject _indicatorLocalFrame;

        /// <summary>
        /// Tracks whether GraphicPicker_GraphicPick is subscribed to the static GraphicPick event,
        /// so the constructor and EnableControl never add it twice or remove it when it is absent.
        /// </summary>
        private bool _addPickSurfaceEvent = false;

        #endregion

        #region constructor

        /// <summary>
        /// InitializeComponent must run first because every control field used below is created
        /// there.
        /// </summary>
        public Pattern_CircumRotatePC( Part referencePart, Face[] faces )
		{
			//
			// Required for Windows Form Designer support
		    //
		    InitializeComponent();

		    // referencePart must not be null, since the next statements and every later indicator
		    // or preset calculation dereference it.
		    _referencePart = referencePart;
		    _faces = faces;

		    //add this code because they are non-modal dialogs
            _axisPointCtrl.ReferenceMatrix = _referencePart.Transform.GlobalMatrix;

            //info------------------
            _directionBox.Text = ResManager.GetString( "CircumRotatePC_DirectionBox" );

            // Item order is relied on by _selDirectionCtrl_SelectIndexChanged, which switches on
            // the index, and the face-normal entry must stay last because
            // GraphicPicker_GraphicPick compares SelectedIndex with Items.Count - 1.
            _selDirectionCtrl.Items.Add( ResManager.GetString( "CircumRotatePC_SelDirectionAs" ) );
            _selDirectionCtrl.Items.Add( ResManager.GetString( "CircumRotatePC_AlongLocalAxisX" ) );
            _selDirectionCtrl.Items.Add( ResManager.GetString( "CircumRotatePC_AlongLocalAxisY" ) );
            _selDirectionCtrl.Items.Add( ResManager.GetString( "CircumRotatePC_AlongLocalAxisZ" ) );
            _selDirectionCtrl.Items.Add( ResManager.GetString( "CircumRotatePC_AlongGlobalAxisX" ) );
            _selDirectionCtrl.Items.Add( ResManager.GetString( "CircumRotatePC_AlongGlobalAxisY" ) );
            _selDirectionCtrl.Items.Add( ResManager.GetString( "CircumRotatePC_AlongGlobalAxisZ" ) );
            _selDirectionCtrl.Items.Add( ResManager.GetString( "CircumRotatePC_AlongUCSAxisX" ) );
            _selDirectionCtrl.Items.Add( ResManager.GetString( "CircumRotatePC_AlongUCSAxisY" ) );
            _selDirectionCtrl.Items.Add( ResManager.GetString( "CircumRotatePC_AlongUCSAxisZ" ) );
            _selDirectionCtrl.Items.Add( ResManager.GetString( "CircumRotatePC_AlongFaceNormal" ) );
            
            // Each label gets the active angle unit's display name appended, so the slider values
            // are read in that unit and converted to SI radians by AxisDirection.
            _rotateXLable.Text = ResManager.GetString( "CircumRotatePC_RotateXLable" ) + "(" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            _rotateYLable.Text = ResManager.GetString( "CircumRotatePC_RotateYLable" ) + "(" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            _rotateZLable.Text = ResManager.GetString( "StraightFLPC_RotateZLable" ) + "(" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";

            _axisPointCtrl.LabelText = ResManager.GetString( "CircumRotatePC_AxisPointLable" );
            // Radius is shown in the active length unit; the Radius property converts to and from
            // SI on every access.
            _radiusLabel.Text = ResManager.GetString( "CircumRotatePC_RadiusLable" ) + "(" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";

            //range--------------
            _rotateXCtrl.OuterMaxLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI( System.Math.PI );
            // The slider limits span minus pi to pi radians in the active unit, for example -180
            // to 180 when degrees are active, and the inner limits are set to match so no narrower
            // band exists.
            _rotateXCtrl.OuterMinLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI( -System.Math.PI );
            _rotateXCtrl.InnerMaxLimit = _rotateXCtrl.OuterMaxLimit;
            _rotateXCtrl.InnerMinLimit = _rotateXCtrl.OuterMinLimit;

            _rotateYCtrl.OuterMaxLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI( System.Math.PI );
            _rotateYCtrl.OuterMinLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI( -System.Math.PI );
            _rotateYCtrl.InnerMaxLimit = _rotateYCtrl.OuterMaxLimit;
            _rotateYCtrl.InnerMinLimit = _rotateYCtrl.OuterMinLimit;

            _rotateZCtrl.OuterMaxLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI( System.Math.PI );
            _rotateZCtrl.OuterMinLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI( -System.Math.PI );
            _rotateZCtrl.InnerMaxLimit = _rotateZCtrl.OuterMaxLimit;
            _rotateZCtrl.InnerMinLimit = _rotateZCtrl.OuterMinLimit;

            // Index 0 has no case in the switch, so this initial selection fires
            // SelectedIndexChanged without changing the angles.
            _selDirectionCtrl.SelectedIndex = 0;

            // The handler is subscribed at construction even though _enableControl is still false;
            // picks are filtered inside the handler until the control is enabled.
            if( !_addPickSurfaceEvent )
            {
                GraphicPicker.GraphicPick += new GraphicPickEventHandler( GraphicPicker_GraphicPick );
                _addPickSurfaceEvent = true;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Not a direction vector: x, y and z are Euler angles in radians that UpdateIndicator
        /// feeds to Quaternion.EulerXYZ, and the arrow is drawn along the resulting frame's Z axis.
        /// </summary>
        public Vector3 AxisDirection
        {
            get
            {
                // Example: slider values 90, 0, 0 with degrees active give (pi/2, 0, 0).
                Vector3 val = new Vector3( Quantity.Angle.ActiveMeasuringUnit.ConvertToSI( _rotateXCtrl.Value ),
                                           Quantity.Angle.ActiveMeasuringUnit.ConvertToSI( _rotateYCtrl.Value ),
                                           Quantity.Angle.ActiveMeasuringUnit.ConvertToSI( _rotateZCtrl.Value ) );
                return val;
            }
            set
            {
                // Skipping nearly equal values avoids redundant slider writes and indicator
                // redraws.
                if ( value.AlmostEquals( this.AxisDirection ) )
                    return;

                // Each slider assignment can raise ValueChanged and so call UpdateIndicator on its
                // own, with the final call covering the case where none of the values changed.
                _rotateXCtrl.Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI( value.x );
                _rotateYCtrl.Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI( value.y );
                _rotateZCtrl.Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI( value.z );

                UpdateIndicator();
            }
        }

        /// <summary>
        /// Read and written in the part's local frame; UpdateIndicator multiplies it by the part's
        /// global matrix before drawing.
        /// </summary>
        public Vector3 AxisPoint
        {
            get
            {
                return _axisPointCtrl.Value;
            }
            set
            {
                if ( _axisPointCtrl.Value.AlmostEquals( value ) )
                    return;

                _axisPointCtrl.Value = value;

                UpdateIndicator();
            }
        }

        /// <summary>
        /// Returned in SI units; for example 50 shown with millimetres active gives 0.05.
        /// </summary>
        public double Radius
        {
            get
            {
                return Quantity.Length.ActiveMeasuringUnit.ConvertToSI( ( double ) _radiusCtrl.Value );
            }
            set
            {
                if ( Globals.AlmostEquals( this.Radius, value ) )
                    return;

                // NumericUpDown throws ArgumentOutOfRangeException for a value outside its range,
                // so value must convert to between 0 and the maximum of 100000000 set in the
                // designer.
                _radiusCtrl.Value = ( decimal ) Quantity.Length.ActiveMeasuringUnit.ConvertFromSI( value );

                UpdateIndicator();
            }
        }

        /// <summary>
        /// Turning on switches the active graphic picker to surface selection and subscribes the
        /// pick handler; turning off unsubscribes it, and the UpdateIndicator call then removes all
        /// indicators.
        /// </summary>
        public bool EnableControl
        {
            get
            {
                return _enableControl;
            }
            set
            {
                if ( _enableControl != value )
                {
                    _enableControl = value;

                    if ( _enableControl )
                    {
                        if ( GraphicControl.ActiveGraphicControl != null )
                        {
                            if ( GraphicControl.ActiveGraphicControl.Picker != null )
                            {
                                GraphicControl.ActiveGraphicControl.Picker.SelectionMode = SelectionModes.Surfaces;
                            }
                        }

                        if( !_addPickSurfaceEvent )
                        {
                            GraphicPicker.GraphicPick += new GraphicPickEventHandler( GraphicPicker_GraphicPick );
                            _addPickSurfaceEvent = true;
                        }
                    }
                    else
                    {
                        if( _addPickSurfaceEvent )
                        {
                            // Removing with a new delegate works because delegates compare equal
                            // by target and method.
                            GraphicPicker.GraphicPick -= new GraphicPickEventHandler( GraphicPicker_GraphicPick );
                            _addPickSurfaceEvent = false;
                        }
                    }

                    UpdateIndicator();
                }
            }
        }

        public Part ReferencePart
        {
            get
            {
                return _referencePart;
            }
        }

        #endregion

        #region member method

        /// <summary>
        /// Needs _referencePart to be set, and while enabled it creates or updates the three
        /// indicators from the current slider, point and radius values.
        /// </summary>
        public void UpdateIndicator()
        {
            if( this._enableControl )
            {
                Vector3 max, min;

                BoundingBox box = _referencePart.GetBoundingBox( true );
                max = box.max;
                min = box.min;

                // Arrow length is half the bounding box diagonal plus 0.1. Example: min (0,0,0)
                // and max (0.3,0.4,0) give a diagonal of 0.5 and an arrow of 0.35.
                double indicatorAxisDirectionLength = max.Distance( min ) / 2.0;
                indicatorAxisDirectionLength += 0.1;
                Quaternion quat = new Quaternion();

                quat.EulerXYZ = AxisDirection;
                Matrix4 axisCoord = new Matrix4( this.AxisPoint, quat );
                // Premultiplying by the part's global matrix turns the part-local axis frame into
                // world coordinates, so the indicators follow the part when it is moved.
                axisCoord = _referencePart.Transform.GlobalMatrix.Multiply( axisCoord );

                if( this._indicatorCircle == null )
                {
                    this._indicatorCircle = IndicatorObject.CreateIndicator_Circle( axisCoord, this.Radius );
                }
                else
                {
                    this._indicatorCircle.Position = axisCoord;
                    this._indicatorCircle.ObjectSize = this.Radius;
                }

                if( this._indicatorAxisDirection == null )
                {
                    this._indicatorAxisDirection = IndicatorObject.CreateIndicator_ArrowAlongZ( axisCoord, indicatorAxisDirectionLength );
                }
                else
                {
                    this._indicatorAxisDirection.Position = axisCoord;
                    this._indicatorAxisDirection.ObjectSize = indicatorAxisDirectionLength;
                }

                //localFrame--------
                double localFrameSize = max.Distance( min );
                localFrameSize *= 1.2;

                if( this._indicatorLocalFrame == null )
                {
                    this._indicatorLocalFrame = IndicatorObject.CreateIndicator_RSFrame( _referencePart.Transform.GlobalMatrix, localFrameSize );
                }
                else
                {
                    this._indicatorLocalFrame.Position = _referencePart.Transform.GlobalMatrix;
                    this._indicatorLocalFrame.ObjectSize = localFrameSize;
                }
            }
            else
            {
                RemoveIndicator();
            }
        }

        #endregion

        #region event handler

        /// <summary>
        /// Only acts when the control is enabled, the last combo item (face normal) is selected,
        /// and a Face was picked; all other picks are ignored.
        /// </summary>
        private void GraphicPicker_GraphicPick( object sender, GraphicPickEventArgs e )
        {
            if( this._enableControl && ( _selDirectionCtrl.SelectedIndex == _selDirectionCtrl.Items.Count - 1 ) &&
                e.PickedObject is Face )
            {
                Face FaceSelected = e.PickedObject as Face;
                Vector3 pos = new Vector3( e.PickedPosition.x, e.PickedPosition.y, e.PickedPosition.z );
                Vector3 n, u;

                // When GetNormalToSurface returns false the pick is ignored and the angles stay as
                // they were.
                if( FaceSelected.GetNormalToSurface( pos, out n, out u ) )
                {
                    // Builds a rotation that carries the world Z axis onto the vector u from
                    // GetNormalToSurface, starting from identity.
                    Matrix4 m = Matrix4.Identity;

                    //z axis
                    Vector3 from = Vector3.ZVector;
                    Vector3 to = u;

                    double angle = from.Angle( to );
                    Vector3 axis = from.Cross( to );

                    // An angle near zero leaves m as identity, and an angle near pi has a zero
                    // cross product, so a fixed axis is used instead.
                    if( !Globals.AlmostEquals( angle, 0 ) )
                    {
                        if( Globals.AlmostEquals( angle, System.Math.PI ) )
                        {
                            // m is still identity here, so m.y is the world Y axis, and a half
                            // turn about it maps Z to -Z.
                            axis = new Vector3( m.y );
                            axis.Normalize();

                            m.Rotate( new Vector3(), axis, System.Math.PI );
                        }
                        else
                        {
                            axis.Normalize();

                            //get sign
                            if( !MathCommon.CaculateSign( from, to, axis ) )
                            {
                                angle *= -1;
                            }

                            m.Rotate( new Vector3(), axis, angle );
                        }

                    }

                    // Premultiplying by the inverse of the part's global matrix expresses the
                    // world rotation in the part's frame, which is what the sliders hold.
                    Matrix4 matInverse = this._referencePart.Transform.GlobalMatrix.Inverse();
                    m = matInverse.Multiply( m );

                    // Goes through the property setter, so the sliders and indicators update
                    // together.
                    this.AxisDirection = m.EulerXYZ;
                }
            }
        }

        /// <summary>
        /// Every preset builds a world frame, converts it into the part's frame with the inverse
        /// global matrix, and stores its Euler angles through AxisDirection; index 0 matches no
        /// case and changes nothing.
        /// </summary>
        private void _selDirectionCtrl_SelectIndexChanged( object sender, EventArgs e )
        {
            Matrix4 mat = Matrix4.Identity;
            
            switch( this._selDirectionCtrl.SelectedIndex )
            {
                case 1:
                {
                    // Starts from the part's world frame and gives it a quarter turn about its own
                    // Z axis through its origin.
                    mat = this._referencePart.Transform.GlobalMatrix;
                    mat.Rotate( mat.Translation, mat.GetAxisVector( Axis.Z ), System.Math.PI / 2 );

                    Matrix4 matInverse = this._referencePart.Transform.GlobalMatrix.Inverse();
                    mat = matInverse.Multiply( mat );

                    this.AxisDirection = mat.EulerXYZ;
                    break;
                }

                case 2:
                {
                    mat = this._referencePart.Transform.GlobalMatrix;
                    mat.Rotate( mat.Translation, mat.GetAxisVector( Axis.Y ), -System.Math.PI / 2 );

                    Matrix4 matInverse = this._referencePart.Transform.GlobalMatrix.Inverse();
                    mat = matInverse.Multiply( mat );

                    this.AxisDirection = mat.EulerXYZ;
                    break;
                }

                // The inverse times the same matrix is identity, so the angles become (0, 0, 0)
                // and the arrow follows the part's local Z axis.
                case 3:
                {
                    mat = this._referencePart.Transform.GlobalMatrix;
                    Matrix4 matInverse = this._referencePart.Transform.GlobalMatrix.Inverse();
                    mat = matInverse.Multiply( mat );

                    this.AxisDirection = mat.EulerXYZ;
                    break;
                }

                // Cases 4 to 6 repeat cases 1 to 3 starting from the world identity frame instead
                // of the part's frame.
                case 4:
                {
                    mat.Rotate( mat.Translation, mat.GetAxisVector( Axis.Z ), System.Math.PI / 2 );

                    Matrix4 matInverse = this._referencePart.Transform.GlobalMatrix.Inverse();
                    mat = matInverse.Multiply( mat );

                    this.AxisDirection = mat.EulerXYZ;
                    break;
                }

                case 5:
                {
                    mat.Rotate( mat.Translation, mat.GetAxisVector( Axis.Y ), -System.Math.PI / 2 );

                    Matrix4 matInverse = this._referencePart.Transform.GlobalMatrix.Inverse();
                    mat = matInverse.Multiply( mat );

                    this.AxisDirection = mat.EulerXYZ;
                    break;
                }

                case 6:
                {
                    // The result is the inverse of the part's global matrix, that is the world
                    // frame seen from the part.
                    mat = Matrix4.Identity;
                    Matrix4 matInverse = this._referencePart.Transform.GlobalMatrix.Inverse();
                    mat = matInverse.Multiply( mat );

                    this.AxisDirection = mat.EulerXYZ;
                    break;
                }

                case 7:
                {
                    // Cases 7 to 9 start from the station's user coordinate system, so the active
                    // project must be a Station, otherwise station is null.
                    Station station = Project.ActiveProject as Station;
                    mat = station.UCS.GlobalMatrix;
                    mat.Rotate( mat.Translation, mat.GetAxisVector( Axis.Z ), System.Math.PI / 2 );

                    Matrix4 matInverse = this._referencePart.Transform.GlobalMatrix.Inverse();
                    mat = matInverse.Multiply( mat );

                    this.AxisDirection = mat.EulerXYZ;
                    break;
                }

                case 8:
                {
                    Station station = Project.ActiveProject as Station;
                    mat = station.UCS.GlobalMatrix;
                    mat.Rotate( mat.Translation, mat.GetAxisVector( Axis.Y ), -System.Math.PI / 2 );

                    Matrix4 matInverse = this._referencePart.Transform.GlobalMatrix.Inverse();
                    mat = matInverse.Multiply( mat );

                    this.AxisDirection = mat.EulerXYZ;
                    break;
                }

                case 9:
                {
                    Station station = Project.ActiveProject as Station;
                    mat = station.UCS.GlobalMatrix;
                    Matrix4 matInverse = this._referencePart.Transform.GlobalMatrix.Inverse();
                    mat = matInverse.Multiply( mat );

                    this.AxisDirection = mat.EulerXYZ;
                    break;
                }

                // The face-normal preset only switches the picker to surface selection; the angles
                // change later when GraphicPicker_GraphicPick receives a face.
                case 10:
                {
                    GraphicControl gc = MainClass.GetGraphicControl();

                    if( gc != null )
                    {
                        if( gc.Picker != null )
                        {
                            gc.Picker.SelectionMode = SelectionModes.Surfaces;
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The slider, point and radius handlers below all just refresh the indicators, and those
        /// refreshes do nothing visible while the control is disabled.
        /// </summary>
        private void _rotateXCtrl_ValueChanged( object sender, EventArgs e )
        {
            UpdateIndicator();
        }

        private void _rotateYCtrl_ValueChanged( object sender, EventArgs e )
        {
            UpdateIndicator();
        }

        private void _rotateZCtrl_ValueChanged( object sender, EventArgs e )
        {
            UpdateIndicator();
        }

        private void _axisPointCtrl_ValueChanged( object sender, EventArgs e )
        {
            UpdateIndicator();
        }

        private void _radiusCtrl_ValueChanged( object sender, EventArgs e )
        {
            UpdateIndicator();
        }

        #endregion

        #region private method

        /// <summary>
        /// Each indicator is removed from the view and its field reset to null, so the next enabled
        /// UpdateIndicator creates it again.
        /// </summary>
        private void RemoveIndicator()
        {
            if (this._indicatorAxisDirection != null)
            {
                this._indicatorAxisDirection.Remove();
                this._indicatorAxisDirection = null;
            }
            if (this._indicatorCircle != null)
            {
                this._indicatorCircle.Remove();
                this._indicatorCircle = null;
            }
            if (this._indicatorLocalFrame != null)
            {
                this._indicatorLocalFrame.Remove();
                this._indicatorLocalFrame = null;
            }
        }

        #endregion

    }
}
