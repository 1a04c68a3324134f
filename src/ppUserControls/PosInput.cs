/*
 * Holds one pose in global coordinates and lets the user edit its translation relative to a
 * reference, which is either a RefCoordSys or a plain reference matrix. Construction lays out two
 * alternative views: three numeric boxes, or a read-only vector row with a Modify button.
 * InitControl then fixes the index, indicator type and reference. ActivateControl loads the
 * PosInputData, resets state and hooks the box events, so edits reach _Matrix only after it or a
 * setter has hooked them. Setters convert global to reference values with events detached; box
 * edits and the Modify dialog convert back and raise ValueChanged, while a lazily created 3D
 * indicator follows _Matrix.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
    /// <summary>
    /// UserControl whose authoritative value is _Matrix in global coordinates. Everything shown in
    /// the boxes or the vector labels is derived from it relative to the reference, and everything
    /// typed is converted back into it.
    /// </summary>
    public class PosInput : UserControl
    {
        /// <summary>
        /// Three horizontal numeric boxes holding X, Y and Z in the active length unit, relative to
        /// the reference. Built in code by BuildControls rather than by InitializeComponent.
        /// </summary>
        public NumericTextBoxArray NumTextBoxArray;
        /// <summary>
        /// Small image label at the right edge; image 0 is shown while picking is off and image 1
        /// while ShowArrow is on. Clicking it raises SelectPosInput.
        /// </summary>
        private System.Windows.Forms.Label m_Label;
        private System.Windows.Forms.ImageList imList;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// When not null, this reference takes precedence over _RefMatrix in UpdateNumTextBoxArray
        /// and UpdateMatrix.
        /// </summary>
        private RefCoordSys m_RefCoordSys;
        /// <summary>
        /// Reference frame used to express _Matrix for display when m_RefCoordSys is null; the
        /// RefMatrix and RefFramePosition setters change it.
        /// </summary>
        private Matrix4 _RefMatrix;
        /// <summary>
        /// The edited pose in global coordinates; the indicator is placed at this matrix.
        /// </summary>
        private Matrix4 _Matrix;
        /// <summary>
        /// First graphic window found at InitControl time; ShowArrow and GetActivePosInputData read
        /// its cursor and picker, so both depend on one having been found.
        /// </summary>
        private GraphicControl m_GraphicControl;
        private bool _IsActive;
        private bool _ShowArrow;
        /// <summary>
        /// True once the pose holds a real value (set, picked, typed or entered in the dialog).
        /// ActivateControl only creates an indicator when this is true, and UpdateMatrix only moves
        /// it then.
        /// </summary>
        public bool _PickPositionValid;
        private double _IndicatorSize;
        private int _Index;
        private IndicatorObject m_Indicator;
        /// <summary>
        /// Stored as int and cast to IndicatorObject.IndicatorObjectType wherever an indicator is
        /// created; None means no indicator is ever created.
        /// </summary>
        private int _IndicatorType;
        private int _IndicatorColorIndex;
        private bool _AutoViewCenter;
        private System.Windows.Forms.Button m_Modify;
        private System.Windows.Forms.Label m_LabelText;
        private System.Windows.Forms.Label m_xv;
        private System.Windows.Forms.Label m_yv;
        private System.Windows.Forms.Label m_zv;
        /// <summary>
        /// Axis of the pose selected by ShowVector, expressed in the reference frame; shown in
        /// m_xv, m_yv and m_zv and passed to the Modify dialog.
        /// </summary>
        private Vector3 _Vector;
        /// <summary>
        /// -1 selects the plain three-box view; 0, 1 or 2 selects the vector view showing the
        /// pose's x, y or z axis respectively (see DisplayVector).
        /// </summary>
        public int ShowVector;
        private Cursor m_pickCursor;

        /// <summary>
        /// Converts between SI metres held in the matrices and the user's active length unit shown
        /// in the boxes.
        /// </summary>
        private Quantity m_quantity = Quantity.Length;
        private PosInputData _PosInputData = new PosInputData();
        /// <summary>
        /// Defaults to true, so moving the reference drags the pose along with it unless a caller
        /// sets LinkToReference to false.
        /// </summary>
        private bool _LinkToReference = true;

        /// <summary>
        /// BuildControls runs before InitControl, so the first layout in SetControlHeight uses the
        /// ShowVector value present at that moment; InitControl then sets it to -1 until
        /// ActivateControl chooses a view.
        /// </summary>
        public PosInput()
        {
            ShowVector = -1;
            InitializeComponent();
            BuildControls();
            // Index 0 and indicator type 5 are passed as the defaults here.
            InitControl(0, 5);
            LoadPickCursor();
        }

        public PosInput(int Index)
        {
            ShowVector = -1;
            InitializeComponent();
            BuildControls();
            InitControl(Index, 5);
            LoadPickCursor();
        }

        public PosInput(int Index, int ShowVector)
        {
            // InitControl, called below, sets ShowVector back to -1; the value assigned here only
            // affects the initial layout done by BuildControls.
            this.ShowVector = ShowVector;
            InitializeComponent();
            BuildControls();
            InitControl(Index, 5);
            LoadPickCursor();
        }

        /// <summary>
        /// These two constructors leave ShowVector at its field default of 0 during BuildControls,
        /// so the first layout is the vector view until ActivateControl calls SetControlHeight
        /// again.
        /// </summary>
        public PosInput(int Index, RefCoordSys RefCoordSys)
        {
            InitializeComponent();
            BuildControls();
            InitControl(Index, 5, RefCoordSys);
            LoadPickCursor();
        }

        public PosInput(int Index, int IndicatorType, RefCoordSys RefCoordSys)
        {
            InitializeComponent();
            BuildControls();
            InitControl(Index, IndicatorType, RefCoordSys);
            LoadPickCursor();
        }

        // Create a new cursor
        void LoadPickCursor()
        {
            try
            {
                // Picking uses the standard cross cursor, which is installed on the graphic
                // control when ShowArrow turns on.
                m_pickCursor = Cursors.Cross;
            }
            catch (System.Exception ex)
            {
                MainClass.OutputLogDebug("PosInput", "LoadPickCursor " + ex.Message);
                m_pickCursor = Cursors.Cross;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PosInput));
            this.m_Label = new System.Windows.Forms.Label();
            this.imList = new System.Windows.Forms.ImageList(this.components);
            this.m_Modify = new System.Windows.Forms.Button();
            this.m_LabelText = new System.Windows.Forms.Label();
            this.m_xv = new System.Windows.Forms.Label();
            this.m_yv = new System.Windows.Forms.Label();
            this.m_zv = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_Label
            // 
            this.m_Label.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.m_Label.ImageIndex = 0;
            this.m_Label.ImageList = this.imList;
            this.m_Label.Location = new System.Drawing.Point(224, 25);
            this.m_Label.Name = "m_Label";
            this.m_Label.Size = new System.Drawing.Size(16, 16);
            this.m_Label.TabIndex = 1;
            this.m_Label.Click += new System.EventHandler(this.m_Label_Click);
            // 
            // imList
            // 
            this.imList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imList.ImageStream")));
            this.imList.TransparentColor = System.Drawing.Color.Transparent;
            this.imList.Images.SetKeyName(0, "");
            this.imList.Images.SetKeyName(1, "");
            // 
            // m_Modify
            // 
            this.m_Modify.AutoSize = true;
            this.m_Modify.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_Modify.Location = new System.Drawing.Point(3, 25);
            this.m_Modify.Name = "m_Modify";
            this.m_Modify.Size = new System.Drawing.Size(48, 23);
            this.m_Modify.TabIndex = 2;
            this.m_Modify.Text = "Modify";
            this.m_Modify.UseVisualStyleBackColor = true;
            this.m_Modify.Click += new System.EventHandler(this.m_Modify_Click);
            // 
            // m_LabelText
            // 
            this.m_LabelText.AutoSize = true;
            this.m_LabelText.Location = new System.Drawing.Point(0, 0);
            this.m_LabelText.Name = "m_LabelText";
            this.m_LabelText.Size = new System.Drawing.Size(54, 13);
            this.m_LabelText.TabIndex = 3;
            this.m_LabelText.Text = "LabelText";
            // 
            // m_xv
            // 
            this.m_xv.BackColor = System.Drawing.SystemColors.Window;
            this.m_xv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_xv.Location = new System.Drawing.Point(57, 28);
            this.m_xv.Name = "m_xv";
            this.m_xv.Size = new System.Drawing.Size(38, 20);
            this.m_xv.TabIndex = 4;
            this.m_xv.Text = "0.00";
            this.m_xv.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_yv
            // 
            this.m_yv.Anchor = AnchorStyles.None;
            this.m_yv.BackColor = System.Drawing.SystemColors.Window;
            this.m_yv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_yv.Location = new System.Drawing.Point(101, 28);
            this.m_yv.Name = "m_yv";
            this.m_yv.Size = new System.Drawing.Size(38, 20);
            this.m_yv.TabIndex = 5;
            this.m_yv.Text = "0.00";
            this.m_yv.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_zv
            // 
            this.m_zv.Anchor = AnchorStyles.None;
            this.m_zv.BackColor = System.Drawing.SystemColors.Window;
            this.m_zv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_zv.Location = new System.Drawing.Point(145, 28);
            this.m_zv.Name = "m_zv";
            this.m_zv.Size = new System.Drawing.Size(38, 20);
            this.m_zv.TabIndex = 6;
            this.m_zv.Text = "0.00";
            this.m_zv.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PosInput
            // 
            this.Controls.Add(this.m_zv);
            this.Controls.Add(this.m_yv);
            this.Controls.Add(this.m_xv);
            this.Controls.Add(this.m_LabelText);
            this.Controls.Add(this.m_Modify);
            this.Controls.Add(this.m_Label);
            this.Name = "PosInput";
            this.Size = new System.Drawing.Size(240, 53);
            this.Load += new System.EventHandler(this.PosInput_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Adds the numeric box array and positions the designer controls; must run after
        /// InitializeComponent because it reads m_Label, m_Modify and m_xv sizes. Layout and Resize
        /// handlers are attached last so later size changes recompute the vector row.
        /// </summary>
        private void BuildControls()
        {
            var x = 0;
            var y = 0;

            // width
            Width = 240;

            // PosInputArray
            #region "PoseInputArray"
            NumTextBoxArray = new NumericTextBoxArray();
            NumTextBoxArray.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            NumTextBoxArray.LabelText = "Position";
            NumTextBoxArray.Location = new System.Drawing.Point(x, y);
            NumTextBoxArray.Name = "NumTextBoxArray";
            NumTextBoxArray.NumTextBoxes = 3;
            NumTextBoxArray.ShowLabel = true;
            // The boxes take the full width minus the image label, e.g. 240 - 16 = 224 pixels, and
            // the label is then placed at x = 224.
            NumTextBoxArray.Width = Width - m_Label.Width;
            NumTextBoxArray.TabIndex = 0;
            NumTextBoxArray.VerticalLayout = false;
            Controls.Add(NumTextBoxArray);
            #endregion

            //m_Label
            m_Label.Location = new System.Drawing.Point(NumTextBoxArray.Width,
                NumTextBoxArray.Height - m_Label.Height - 1);

            // write text for vector
            x = 0;
            y = 0;
            m_LabelText.Location = new System.Drawing.Point(x, y);

            y += m_LabelText.Height;
            // Button caption comes from the resource table; with AutoSize on, its width can change
            // here, which is why m_xv is positioned from m_Modify.Width afterwards.
            m_Modify.Text = ResManager.GetString("BTN_MODIFY");
            m_Modify.Location = new System.Drawing.Point(x, y);

            // Centers the label vertically on the button: with heights 23 and 20, the top is
            // offset by (23 - 20) / 2 = 1 pixel in integer division.
            m_xv.Location = new System.Drawing.Point(m_Modify.Width + 2, m_Modify.Top + (m_Modify.Height - m_xv.Height)/2);

            SetControlsWidth();
            SetControlHeight();

            this.Layout += this.PosInput_Layout;
            this.Resize += this.PosInput_Resize;
        }

        /// <summary>
        /// Splits the space between the Modify button and the image label into three equal value
        /// labels with 2-pixel gaps. Example: label left 224, button width 48 gives (224 - 48 - 6)
        /// / 3 = 56; xv starts at 50, yv at 108 and zv at 166, ending at 222.
        /// </summary>
        private void SetControlsWidth()
        {
            // The 6 accounts for the three 2-pixel gaps (after the button, after xv, after yv);
            // integer division drops any remainder.
            m_xv.Width = (m_Label.Left - m_Modify.Width - 6)/3;
            m_yv.Width = m_xv.Width;
            m_zv.Width = m_xv.Width;
            m_yv.Location = new System.Drawing.Point(m_xv.Left + m_xv.Width + 2, m_xv.Top);
            m_zv.Location = new System.Drawing.Point(m_yv.Left + m_yv.Width + 2, m_xv.Top);
        }

        /// <summary>
        /// Switches between the two views and sizes the control to the bottom of whichever one is
        /// visible. Call it again whenever ShowVector changes, as ActivateControl does.
        /// </summary>
        private void SetControlHeight()
        {
            if (DisplayVector())
            {
                Height = m_Modify.Top + m_Modify.Height;
                NumTextBoxArray.Visible = false;
                m_LabelText.Visible = true;
                m_Modify.Visible = true;
                m_xv.Visible = true;
                m_yv.Visible = true;
                m_zv.Visible = true;
                // In vector view the image label is re-centered on the z value label; the else
                // branch puts it back against the bottom of the numeric boxes.
                m_Label.Top = (m_zv.Top + (m_zv.Height - m_Label.Height)/2);
            }
            else
            {
                Height = NumTextBoxArray.Top + NumTextBoxArray.Height;
                m_Label.Top = NumTextBoxArray.Height - m_Label.Height - 1;
                NumTextBoxArray.Visible = true;
                m_LabelText.Visible = false;
                m_Modify.Visible = false;
                m_xv.Visible = false;
                m_yv.Visible = false;
                m_zv.Visible = false;
            }
        }

        /// <summary>
        /// Only 0, 1 and 2 select the vector view; -1 or any other value gives the numeric box
        /// view.
        /// </summary>
        private bool DisplayVector()
        {
            if ((ShowVector >= 0) && (ShowVector <= 2))
                return true;
            return false;
        }

        /// <summary>
        /// Both Resize and Layout re-run the width split, so the vector row keeps fitting between
        /// the button and the image label.
        /// </summary>
        private void PosInput_Resize(object sender, System.EventArgs e)
        {
            SetControlsWidth();
        }

        private void PosInput_Layout(object sender,LayoutEventArgs e)
        {
            SetControlsWidth();
        }

        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        public bool SelectFace
        {
            get { return _PosInputData.SelectFace; }
        }

        public bool LinkToReference
        {
            set { _LinkToReference = value; }
        }
        #region "Poseition"

        // NOTE! Accessing Position changes Indicator position also
        public Matrix4 Matrix
        {
            get { return _Matrix; }
            set
            {
                _Matrix = value;
                _PickPositionValid = true;
                UpdateNumTextBoxArray();
                UpdateIndicator(false, true);
            }
        }

        /// <summary>
        /// Only the translation is replaced; the orientation already in _Matrix is kept, and the
        /// same refresh as Matrix follows.
        /// </summary>
        public Vector3 Position
        {
            get { return _Matrix.Translation; }
            set
            {
                _Matrix.Translation = value;
                _PickPositionValid = true;
                UpdateNumTextBoxArray();
                UpdateIndicator(false, true);
            }
        }

        /// <summary>
        /// Write-only. With linking on, the pose is first expressed in the old reference, then
        /// re-attached to the new one. Example with identity rotations: old ref at (1,0,0), pose at
        /// (3,2,0) gives (2,2,0) in the reference; moving the ref to (5,0,0) puts the pose at
        /// (7,2,0).
        /// </summary>
        public Matrix4 RefMatrix
        {
            set
            {
                // If linked to reference, Matrix in reference frame is preserved
                // while position is changed when RefMatrix is changed
                if (_LinkToReference)
                {
                    // The inverse must be taken from the old _RefMatrix before it is overwritten
                    // two lines below.
                    Matrix4 RefMatrixInverted = _RefMatrix.Inverse();
                    Matrix4 MatrixInRef = RefMatrixInverted.Multiply(_Matrix);
                    _RefMatrix = value;
                    _Matrix = _RefMatrix.Multiply(MatrixInRef);
                }
                else
                    _RefMatrix = value;

                // The boxes are refreshed even when linked, because the relative values only stay
                // unchanged if m_RefCoordSys is null; with a RefCoordSys set, display uses that
                // instead of _RefMatrix.
                UpdateNumTextBoxArray();
                // Unlike UpdateIndicator, this creates the indicator without checking
                // _PickPositionValid and without turning on its crosshair; an existing indicator
                // is just moved to the new global pose.
                if (m_Indicator == null)
                {
                    switch ((IndicatorObject.IndicatorObjectType)_IndicatorType)
                    {
                        case IndicatorObject.IndicatorObjectType.NormalTool:
                            m_Indicator = IndicatorObject.CreateIndicator_NormalTool(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.FaceTool:
                            m_Indicator = IndicatorObject.CreateIndicator_FaceTool(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.SideTool:
                            m_Indicator = IndicatorObject.CreateIndicator_SideTool(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.Sphere:
                            m_Indicator = IndicatorObject.CreateIndicator_Sphere(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.Circle:
                            m_Indicator = IndicatorObject.CreateIndicator_Circle(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.RefFrame:
                            m_Indicator = IndicatorObject.CreateIndicator_RefFrame(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.RSFrame:
                            m_Indicator = IndicatorObject.CreateIndicator_RSFrame(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.SearchVector:
                            m_Indicator = IndicatorObject.CreateIndicator_SearchVector(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.ArrowAlongZ:
                            m_Indicator = IndicatorObject.CreateIndicator_ArrowAlongZ(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.None:
                            break;
                        default:
                            break;
                    }
                }
                else
                    m_Indicator.Position = _Matrix;
            }
        }

        /// <summary>
        /// Same logic as RefMatrix, but only the reference's translation is replaced, so its
        /// rotation stays. Example: ref at (1,0,0), pose at (3,2,0), new ref position (0,0,0) moves
        /// the pose to (2,2,0) when linked.
        /// </summary>
        public Vector3 RefFramePosition
        {
            set
            {
                // If linked to reference, Matrix in reference frame is preserved
                // while position is changed when RefMatrix is changed
                if (_LinkToReference)
                {
                    Matrix4 RefMatrixInverted = _RefMatrix.Inverse();
                    Matrix4 MatrixInRef = RefMatrixInverted.Multiply(_Matrix);
                    _RefMatrix.Translation = value;
                    _Matrix = _RefMatrix.Multiply(MatrixInRef);
                }
                else
                    _RefMatrix.Translation = value;

                UpdateNumTextBoxArray();
                if (m_Indicator == null)
                {
                    switch ((IndicatorObject.IndicatorObjectType)_IndicatorType)
                    {
                        case IndicatorObject.IndicatorObjectType.NormalTool:
                            m_Indicator = IndicatorObject.CreateIndicator_NormalTool(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.FaceTool:
                            m_Indicator = IndicatorObject.CreateIndicator_FaceTool(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.SideTool:
                            m_Indicator = IndicatorObject.CreateIndicator_SideTool(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.Sphere:
                            m_Indicator = IndicatorObject.CreateIndicator_Sphere(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.Circle:
                            m_Indicator = IndicatorObject.CreateIndicator_Circle(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.RefFrame:
                            m_Indicator = IndicatorObject.CreateIndicator_RefFrame(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.RSFrame:
                            m_Indicator = IndicatorObject.CreateIndicator_RSFrame(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.SearchVector:
                            m_Indicator = IndicatorObject.CreateIndicator_SearchVector(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.ArrowAlongZ:
                            m_Indicator = IndicatorObject.CreateIndicator_ArrowAlongZ(_Matrix, _IndicatorSize);
                            break;
                        case IndicatorObject.IndicatorObjectType.None:
                            break;
                        default:
                            break;
                    }
                }
                else
                    m_Indicator.Position = _Matrix;
            }
        }

        /// <summary>
        /// Sets the reference without re-expressing the pose, so the given Position stays the
        /// global pose and only the displayed relative values change. This differs from the
        /// RefMatrix setter, which moves the pose when linked.
        /// </summary>
        public void MatrixUpdate(Matrix4 Position, Matrix4 RefFrame)
        {
            _RefMatrix = RefFrame;
            MatrixUpdate(Position);
        }

        /// <summary>
        /// Same effect as the Matrix setter: marks valid, refreshes boxes, creates or moves the
        /// indicator.
        /// </summary>
        public void MatrixUpdate(Matrix4 Position)
        {
            _Matrix = Position;
            _PickPositionValid = true;
            UpdateNumTextBoxArray();
            UpdateIndicator(false, true);
        }

        /// <summary>
        /// Returns an axis of the global pose: 0 gives the x column, 1 the y column, and any other
        /// value, including -1, the z column. Unlike _Vector, this is not expressed in the
        /// reference frame.
        /// </summary>
        public Vector3 FaceNormal
        {
            get
            {
                switch (ShowVector)
                {
                    case 0:
                        return new Vector3(_Matrix.x);
                    case 1:
                        return new Vector3(_Matrix.y);
                    default:
                        return new Vector3(_Matrix.z);
                }
            }
        }
        #endregion

        public bool AutoViewCenter
        {
            set { _AutoViewCenter = value; }
        }

        public int IndicatorType
        {
            get { return _IndicatorType; }
        }

        /// <summary>
        /// Stored for indicators created later and applied at once to an existing one.
        /// </summary>
        public double IndicatorSize
        {
            set
            {
                _IndicatorSize = value;
                if (m_Indicator != null)
                    m_Indicator.ObjectSize = _IndicatorSize;
            }
        }

        /// <summary>
        /// Turning on installs the pick cursor and the PosInputData selection and snap modes on the
        /// graphic control, and shows the crosshair if the pose is valid. Turning off restores the
        /// default cursor and hides the crosshair. Both directions use m_GraphicControl, which must
        /// not be null.
        /// </summary>
        public bool ShowArrow
        {
            get { return _ShowArrow; }
            set
            {
                _ShowArrow = value;
                if (_ShowArrow)
                {
                    // enable picking of positions
                    m_GraphicControl.Cursor = m_pickCursor;

                    m_Label.ImageIndex = 1;
                    m_GraphicControl.Picker.SelectionMode = (SelectionModes)_PosInputData.SelectionMode;
                    m_GraphicControl.Picker.SnapMode = (DRAVEVIO.Robotics.RobotStudio.Stations.Forms.SnapMode)_PosInputData.SnapMode;
                    // Without a valid pose there is nothing to mark, so no indicator is created
                    // and the view is not centered.
                    if (_PickPositionValid)
                    {
                        UpdateIndicator(true, false);
                        if (_AutoViewCenter)
                            SetViewCenter(_Matrix.Translation);
                    }
                }
                else
                {
                    // disable picking positions
                    m_GraphicControl.Cursor = Cursors.Default;
                    m_Label.ImageIndex = 0;
                    if (m_Indicator != null)
                        m_Indicator.ShowCrossHair = false;
                }
            }
        }

        #region "ActiveControl"
        /// <summary>
        /// Copies the graphic control's current selection and snap modes back into the stored
        /// PosInputData before returning it, the reverse of what ShowArrow applies.
        /// </summary>
        public PosInputData GetActivePosInputData()
        {
            _PosInputData.SelectionMode = (int)m_GraphicControl.Picker.SelectionMode;
            _PosInputData.SnapMode = (int)m_GraphicControl.Picker.SnapMode;
            return _PosInputData;
        }

        public bool PickPositionValid
        {
            get { return _PickPositionValid; }
        }

        public bool IsActive
        {
            get { return _IsActive; }
            set { _IsActive = value; }
        }

        /// <summary>
        /// Appends the active unit's display name in parentheses, e.g. "Start" becomes "Start (mm)"
        /// when millimetres are active.
        /// </summary>
        public string LabelText
        {
            set { NumTextBoxArray.LabelText = value + " (" + m_quantity.ActiveMeasuringUnit.DisplayName + ")"; }
        }

        public string VectorText
        {
            set { m_LabelText.Text = value; }
        }

        public PosInputData PosInputData
        {
            set { _PosInputData = value; }
        }

        /// <summary>
        /// Resets identity, indicator type and reference to none (a default Matrix4). It does not
        /// touch events or the indicator; ActivateControl must follow before use.
        /// </summary>
        public void InitControl(int Index, int IndicatorType)
        {
            _Index = Index;
            _IndicatorType = IndicatorType;
            _RefMatrix = new Matrix4();
            m_RefCoordSys = null;
            // The graphic control is looked up once here; if no graphic window exists yet this
            // stays null.
            m_GraphicControl = GetGraphicControl();

            _IsActive = false;
            _Matrix = new Matrix4(new Vector3(), new Vector3(0, 0, 0));
            _PickPositionValid = false;

            _ShowArrow = false;
            m_Label.ImageIndex = 0;
            ShowVector = -1;
        }

        /// <summary>
        /// Same as above but with a RefCoordSys, which then overrides _RefMatrix for all display
        /// and edit conversions.
        /// </summary>
        public void InitControl(int Index, int IndicatorType, RefCoordSys RefCoordSys)
        {
            _Index = Index;
            _IndicatorType = IndicatorType;
            _RefMatrix = new Matrix4();
            m_RefCoordSys = RefCoordSys;
            m_GraphicControl = GetGraphicControl();

            _IsActive = false;
            _Matrix = new Matrix4(new Vector3(), new Vector3(0, 0, 0));
            _PickPositionValid = false;

            _ShowArrow = false;
            m_Label.ImageIndex = 0;
            ShowVector = -1;
        }

        /// <summary>
        /// Same as above but with an explicit reference matrix and no RefCoordSys.
        /// </summary>
        public void InitControl(int Index, int IndicatorType, Matrix4 RefFrame)
        {
            _Index = Index;
            _IndicatorType = IndicatorType;
            _RefMatrix = RefFrame;
            m_RefCoordSys = null;
            m_GraphicControl = GetGraphicControl();

            _IsActive = false;
            _Matrix = new Matrix4(new Vector3(), new Vector3(0, 0, 0));
            _PickPositionValid = false;

            _ShowArrow = false;
            m_Label.ImageIndex = 0;
            ShowVector = -1;
        }

        /// <summary>
        /// Activates with an empty pose. The order matters: ResetControl detaches events and
        /// removes any old indicator, the boxes are zeroed while nothing listens, events are then
        /// attached exactly once, and SetControlHeight runs after ShowVector may have been changed.
        /// </summary>
        public void ActivateControl(PosInputData PosInputData, double IndicatorSize)
        {
            _PosInputData = PosInputData;
            _IndicatorSize = IndicatorSize;

            NumTextBoxArray.LabelText = _PosInputData.LabelText + " (" + m_quantity.ActiveMeasuringUnit.DisplayName + ")";
            m_LabelText.Text = _PosInputData.VectorText;

            // Face selection forces the z-axis vector view and, unless the type is SearchVector,
            // an ArrowAlongZ indicator. This changes _IndicatorType permanently for later
            // activations.
            if ((_IndicatorType != (int)(IndicatorObject.IndicatorObjectType.None)) && _PosInputData.SelectFace)
            {
                if (_IndicatorType != (int)(IndicatorObject.IndicatorObjectType.SearchVector))
                    _IndicatorType = (int)(IndicatorObject.IndicatorObjectType.ArrowAlongZ);
                ShowVector = 2;
                _IndicatorColorIndex = ShowVector;
            }
            else
                _IndicatorColorIndex = _Index;
            ResetControl();
            InitNumTextBoxArray();
            ActivateChangeEvents();
            SetControlHeight();
            _IsActive = true;
        }

        /// <summary>
        /// Activates with a starting pose. ResetControl clears _PickPositionValid and _Matrix, so
        /// they are restored afterwards; UpdateNumTextBoxArray fills the boxes and re-attaches the
        /// change events at its end.
        /// </summary>
        public void ActivateControl(PosInputData PosInputData, double IndicatorSize, Matrix4 InitPosition,
            bool PickPositionValid)
        {
            _PosInputData = PosInputData;
            _IndicatorSize = IndicatorSize;

            NumTextBoxArray.LabelText = _PosInputData.LabelText + " (" + m_quantity.ActiveMeasuringUnit.DisplayName + ")";
            m_LabelText.Text = _PosInputData.VectorText;

            if ((_IndicatorType != (int)(IndicatorObject.IndicatorObjectType.None)) && _PosInputData.SelectFace)
            {
                if (_IndicatorType != (int)(IndicatorObject.IndicatorObjectType.SearchVector))
                    _IndicatorType = (int)(IndicatorObject.IndicatorObjectType.ArrowAlongZ);
                ShowVector = 2;
                _IndicatorColorIndex = ShowVector;
            }
            else
                _IndicatorColorIndex = _Index;

            ResetControl();
            _PickPositionValid = PickPositionValid;
            _Matrix = InitPosition;
            UpdateNumTextBoxArray();

            // The indicator is created here only for a valid starting pose; otherwise it appears
            // on the first edit or pick through UpdateIndicator.
            if (_PickPositionValid)
            {
                switch ((IndicatorObject.IndicatorObjectType)_IndicatorType)
                {
                    case IndicatorObject.IndicatorObjectType.NormalTool:
                        m_Indicator = IndicatorObject.CreateIndicator_NormalTool(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.FaceTool:
                        m_Indicator = IndicatorObject.CreateIndicator_FaceTool(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.SideTool:
                        m_Indicator = IndicatorObject.CreateIndicator_SideTool(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.Sphere:
                        m_Indicator = IndicatorObject.CreateIndicator_Sphere(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.Circle:
                        m_Indicator = IndicatorObject.CreateIndicator_Circle(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.RefFrame:
                        m_Indicator = IndicatorObject.CreateIndicator_RefFrame(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.RSFrame:
                        m_Indicator = IndicatorObject.CreateIndicator_RSFrame(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.SearchVector:
                        m_Indicator = IndicatorObject.CreateIndicator_SearchVector(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.ArrowAlongZ:
                        m_Indicator = IndicatorObject.CreateIndicator_ArrowAlongZ(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.None:
                        break;
                    default:
                        break;
                }
            }
            SetControlHeight();
            _IsActive = true;
        }

        /// <summary>
        /// Variant where the caller chooses the displayed axis. The PosInputData.SelectFace rule is
        /// not applied here, so the indicator type is left unchanged.
        /// </summary>
        public void ActivateControl(PosInputData PosInputData, double IndicatorSize, Matrix4 InitPosition, int ShowVector,
            bool PickPositionValid)
        {
            _PosInputData = PosInputData;
            _IndicatorSize = IndicatorSize;

            NumTextBoxArray.LabelText = _PosInputData.LabelText + " (" + m_quantity.ActiveMeasuringUnit.DisplayName + ")";
            m_LabelText.Text = _PosInputData.VectorText;

            // ShowVector must be set before UpdateNumTextBoxArray, since it decides which axis is
            // copied into _Vector, and before SetControlHeight, since it decides the view.
            this.ShowVector = ShowVector;
            if (_IndicatorType == (int)(IndicatorObject.IndicatorObjectType.ArrowAlongZ))
                _IndicatorColorIndex = this.ShowVector;
            else
                _IndicatorColorIndex = _Index;

            ResetControl();
            _PickPositionValid = PickPositionValid;
            _Matrix = InitPosition;
            UpdateNumTextBoxArray();

            if (_PickPositionValid)
            {
                switch ((IndicatorObject.IndicatorObjectType)_IndicatorType)
                {
                    case IndicatorObject.IndicatorObjectType.NormalTool:
                        m_Indicator = IndicatorObject.CreateIndicator_NormalTool(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.FaceTool:
                        m_Indicator = IndicatorObject.CreateIndicator_FaceTool(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.SideTool:
                        m_Indicator = IndicatorObject.CreateIndicator_SideTool(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.Sphere:
                        m_Indicator = IndicatorObject.CreateIndicator_Sphere(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.Circle:
                        m_Indicator = IndicatorObject.CreateIndicator_Circle(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.RefFrame:
                        m_Indicator = IndicatorObject.CreateIndicator_RefFrame(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.RSFrame:
                        m_Indicator = IndicatorObject.CreateIndicator_RSFrame(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.SearchVector:
                        m_Indicator = IndicatorObject.CreateIndicator_SearchVector(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.ArrowAlongZ:
                        m_Indicator = IndicatorObject.CreateIndicator_ArrowAlongZ(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.None:
                        break;
                    default:
                        break;
                }
            }
            SetControlHeight();
            _IsActive = true;
        }

        /// <summary>
        /// Returns the control to an empty, non-picking state. It detaches box events first, so a
        /// caller must re-attach them (ActivateChangeEvents or UpdateNumTextBoxArray) for edits to
        /// take effect.
        /// </summary>
        public void ResetControl()
        {
            DeactivateChangeEvents();
            _Matrix = new Matrix4(new Vector3(), new Vector3(0, 0, 0));
            // _Vector is taken from the reset matrix so the vector labels have a defined value
            // before any pose is loaded.
            _Vector = new Vector3(_Matrix.z);
            _PickPositionValid = false;
            _AutoViewCenter = false;
            // The cursor is only restored when picking was on and the graphic control still has a
            // root object.
            if (_ShowArrow && m_GraphicControl != null && m_GraphicControl.RootObject != null)
                m_GraphicControl.Cursor = Cursors.Default;
            _ShowArrow = false;
            m_Label.ImageIndex = 0;
            if (m_Indicator != null)
            {
                m_Indicator.Remove();
                m_Indicator = null;
            }

            // Editability of all three boxes follows PosInputData.PosChangable; it is reapplied on
            // every reset.
            NumTextBoxArray[0].Enabled = _PosInputData.PosChangable;
            NumTextBoxArray[1].Enabled = _PosInputData.PosChangable;
            NumTextBoxArray[2].Enabled = _PosInputData.PosChangable;
        }

        /// <summary>
        /// Zeroes the boxes and shows _Vector; callers detach events first so this does not count
        /// as a user edit.
        /// </summary>
        private void InitNumTextBoxArray()
        {
            NumTextBoxArray[0].Value = 0;
            NumTextBoxArray[1].Value = 0;
            NumTextBoxArray[2].Value = 0;
            UpdateVector(_Vector);
        }

        private void UpdateVector(Vector3 v)
        {
            // Two decimals in the current culture, e.g. 0.7071 is shown as 0.71.
            const string GeneralNumberFormat = "0.00";
            m_xv.Text = v.x.ToString(GeneralNumberFormat);
            m_yv.Text = v.y.ToString(GeneralNumberFormat);
            m_zv.Text = v.z.ToString(GeneralNumberFormat);
        }

        /// <summary>
        /// Shows _Matrix relative to the reference: m_RefCoordSys if set, otherwise
        /// inverse(_RefMatrix) times _Matrix. Example: ref at (1,0,0), pose at (3,2,0) shows 2, 2,
        /// 0 converted from metres to the active unit. Events are detached while the boxes are
        /// written so this never raises ValueChanged.
        /// </summary>
        public void UpdateNumTextBoxArray()
        {
            try
            {
                DeactivateChangeEvents();
                Matrix4 Position = _Matrix;
                if (m_RefCoordSys == null)
                {
                    Matrix4 RefMatrixInverted = _RefMatrix.Inverse();
                    Matrix4 TargetInRef = RefMatrixInverted.Multiply(_Matrix);
                    Position = TargetInRef;
                }
                else
                    Position = m_RefCoordSys.Current.GetMatrixInReference(null, _Matrix);

                NumTextBoxArray[0].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(Position.Translation.x);
                NumTextBoxArray[1].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(Position.Translation.y);
                NumTextBoxArray[2].Value = m_quantity.ActiveMeasuringUnit.ConvertFromSI(Position.Translation.z);
                if (DisplayVector())
                {
                    switch (ShowVector)
                    {
                        case 0:
                            _Vector = new Vector3(Position.x);
                            break;
                        case 1:
                            _Vector = new Vector3(Position.y);
                            break;
                        case 2:
                            _Vector = new Vector3(Position.z);
                            break;
                    }
                    UpdateVector(_Vector);
                }
                // This re-attaches the handlers even if they were detached before the call, so it
                // also serves as the activation step in two ActivateControl variants. If anything
                // above throws, the catch only logs and the handlers stay detached.
                ActivateChangeEvents();
            }
            catch
            {
                MainClass.OutputLogDebug("UpdateNumTextBoxArray: catch");
            }
        }

        /// <summary>
        /// Must be paired with DeactivateChangeEvents; attaching twice in a row would subscribe
        /// each handler twice and raise ValueChanged twice per edit. Removing a handler that is not
        /// attached is harmless in .NET.
        /// </summary>
        private void ActivateChangeEvents()
        {
            NumTextBoxArray[0].ValueChanged += PosInput_ValueChanged_0;
            NumTextBoxArray[1].ValueChanged += PosInput_ValueChanged_1;
            NumTextBoxArray[2].ValueChanged += PosInput_ValueChanged_2;
            NumTextBoxArray[0].Validated += PosInput_Validated_0;
            NumTextBoxArray[1].Validated += PosInput_Validated_1;
            NumTextBoxArray[2].Validated += PosInput_Validated_2;
        }

        private void DeactivateChangeEvents()
        {
            NumTextBoxArray[0].ValueChanged -= PosInput_ValueChanged_0;
            NumTextBoxArray[1].ValueChanged -= PosInput_ValueChanged_1;
            NumTextBoxArray[2].ValueChanged -= PosInput_ValueChanged_2;
            NumTextBoxArray[0].Validated -= PosInput_Validated_0;
            NumTextBoxArray[1].Validated -= PosInput_Validated_1;
            NumTextBoxArray[2].Validated -= PosInput_Validated_2;
        }

        private void SetNumTextBoxArrayBackColor(Color BackColor)
        {
            m_Label.BackColor = BackColor;
        }
        #endregion

        /// <summary>
        /// Creates the indicator when none exists and the type is not None, always with the
        /// crosshair shown, ignoring both arguments. Otherwise it sets the crosshair from
        /// ShowCrossHair and moves the indicator to _Matrix when UpdateMatrix is true.
        /// </summary>
        private void UpdateIndicator(bool ShowCrossHair, bool UpdateMatrix)
        {
            if ((m_Indicator == null) && _IndicatorType != (int)IndicatorObject.IndicatorObjectType.None)
            {
                // Create Indicator
                switch ((IndicatorObject.IndicatorObjectType)_IndicatorType)
                {
                    case IndicatorObject.IndicatorObjectType.NormalTool:
                        m_Indicator = IndicatorObject.CreateIndicator_NormalTool(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.FaceTool:
                        m_Indicator = IndicatorObject.CreateIndicator_FaceTool(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.SideTool:
                        m_Indicator = IndicatorObject.CreateIndicator_SideTool(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.Sphere:
                        // This is the only creation path that gives the Sphere indicator an
                        // explicit colour.
                        m_Indicator = IndicatorObject.CreateIndicator_Sphere(_Matrix, _IndicatorSize, Color.Aqua);
                        break;
                    case IndicatorObject.IndicatorObjectType.Circle:
                        m_Indicator = IndicatorObject.CreateIndicator_Circle(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.RefFrame:
                        m_Indicator = IndicatorObject.CreateIndicator_RefFrame(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.RSFrame:
                        m_Indicator = IndicatorObject.CreateIndicator_RSFrame(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.SearchVector:
                        m_Indicator = IndicatorObject.CreateIndicator_SearchVector(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.ArrowAlongZ:
                        m_Indicator = IndicatorObject.CreateIndicator_ArrowAlongZ(_Matrix, _IndicatorSize);
                        break;
                    case IndicatorObject.IndicatorObjectType.None:
                        break;
                    default:
                        break;
                }

                if (m_Indicator != null)
                    m_Indicator.ShowCrossHair = true;
            }
            else if (_IndicatorType != (int)IndicatorObject.IndicatorObjectType.None)
            {
                // Update Indicator
                m_Indicator.ShowCrossHair = ShowCrossHair;
                if (UpdateMatrix)
                    m_Indicator.Position = _Matrix;
            }
        }

        #region "Event Handlers"
        /// <summary>
        /// All six box handlers, for ValueChanged and Validated on X, Y and Z, funnel into
        /// SendValueChangedEvent, so one edit can raise ValueChanged both when the value changes
        /// and when focus leaves the box.
        /// </summary>
        private void PosInput_ValueChanged_0(object sender, System.EventArgs e)
        {
            SendValueChangedEvent();
        }

        private void PosInput_ValueChanged_1(object sender, System.EventArgs e)
        {
            SendValueChangedEvent();
        }

        private void PosInput_ValueChanged_2(object sender, System.EventArgs e)
        {
            SendValueChangedEvent();
        }

        private void PosInput_Validated_0(object sender, System.EventArgs e)
        {
            SendValueChangedEvent();
        }

        private void PosInput_Validated_1(object sender, System.EventArgs e)
        {
            SendValueChangedEvent();
        }

        private void PosInput_Validated_2(object sender, System.EventArgs e)
        {
            SendValueChangedEvent();
        }
        #endregion

        /// <summary>
        /// A user edit makes the pose valid before UpdateMatrix runs, so UpdateMatrix always shows
        /// and moves the indicator with its crosshair here; listeners are notified only after
        /// _Matrix holds the new value.
        /// </summary>
        private void SendValueChangedEvent()
        {
            _PickPositionValid = true;
            UpdateMatrix();

            System.EventArgs e = new System.EventArgs();

            if (ValueChanged != null)
                // Invokes the delegates.
                ValueChanged(this, e);
        }

        /// <summary>
        /// The box values are passed to the dialog in the display unit, and the dialog's result is
        /// converted to SI by UpdateMatrix. The dialog opens at the mouse, vertically centered on
        /// the cursor.
        /// </summary>
        private void m_Modify_Click(object sender, System.EventArgs e)
        {
            // Input new data
            var InitPosition = new Vector3(NumTextBoxArray[0].Value, NumTextBoxArray[1].Value, NumTextBoxArray[2].Value);
            var frmDataInput = new FormDataInput(ResManager.GetString("PP_APPNAME") + ": " + m_Modify.Text,
                NumTextBoxArray.LabelText, m_LabelText.Text, InitPosition, _Vector, _PosInputData.PosChangable,
                _PosInputData.VectorChangable);
            frmDataInput.Location = new Point(Control.MousePosition.X, Control.MousePosition.Y - frmDataInput.Height/2);
            if (frmDataInput.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
            {
                _PickPositionValid = true;
                // The dialog may change the axis as well as the position, so the boxes and vector
                // labels are rebuilt from the new _Matrix right after.
                UpdateMatrix(frmDataInput.Position, frmDataInput.Vector);
                UpdateNumTextBoxArray();

                var args = new System.EventArgs();

                if (ValueChanged != null)
                    // Invokes the delegates.
                    ValueChanged(this, args);
            }
            frmDataInput.Dispose();
        }

        /// <summary>
        /// Rebuilds _Matrix from the three boxes while keeping the current orientation relative to
        /// the reference. Example: ref at (1,0,0), boxes 2000, 2000, 0 in millimetres become
        /// (2,2,0) in the reference and (3,2,0) globally.
        /// </summary>
        public void UpdateMatrix()
        {
            // The current pose is expressed in the same reference as the display so that only its
            // translation is replaced and its rotation is kept.
            Matrix4 Position = _Matrix;
            if (m_RefCoordSys == null)
            {
                Matrix4 RefMatrixInverted = _RefMatrix.Inverse();
                Matrix4 TargetInRef = RefMatrixInverted.Multiply(_Matrix);
                Position = TargetInRef;
            }
            else
                Position = m_RefCoordSys.Current.GetMatrixInReference(null, _Matrix);

            Position.Translation = new Vector3
            {
                x = m_quantity.ActiveMeasuringUnit.ConvertToSI(NumTextBoxArray[0].Value),
                y = m_quantity.ActiveMeasuringUnit.ConvertToSI(NumTextBoxArray[1].Value),
                z = m_quantity.ActiveMeasuringUnit.ConvertToSI(NumTextBoxArray[2].Value)
            };
            // The inverse of the mapping used for display: through m_RefCoordSys if set, otherwise
            // by premultiplying with _RefMatrix.
            if (m_RefCoordSys != null)
                _Matrix = m_RefCoordSys.Current.GetGlobalMatrixFromReference(Position);
            else
                _Matrix = _RefMatrix.Multiply(Position);

            if (_PickPositionValid)
                UpdateIndicator(true, true);
        }

        //Used after modify is pressed
        public void UpdateMatrix(Vector3 NewPosition, Vector3 NewVector)
        {
            Matrix4 Position = _Matrix;
            if (m_RefCoordSys == null)
            {
                Matrix4 RefMatrixInverted = _RefMatrix.Inverse();
                Matrix4 TargetInRef = RefMatrixInverted.Multiply(_Matrix);
                Position = TargetInRef;
            }
            else
                Position = m_RefCoordSys.Current.GetMatrixInReference(null, _Matrix);

            Position.Translation = new Vector3
            {
                x = m_quantity.ActiveMeasuringUnit.ConvertToSI(NewPosition.x),
                y = m_quantity.ActiveMeasuringUnit.ConvertToSI(NewPosition.y),
                z = m_quantity.ActiveMeasuringUnit.ConvertToSI(NewPosition.z)
            };
            if (NewVector.Length() > 0)
            {
                // LgTargetMath adjusts the pose expressed in the reference frame, so NewVector is
                // treated as a reference-frame direction, matching _Vector as displayed.
                var Temp = new LgTargetMath(Position);
                switch (ShowVector)
                {
                    case 0:
                        Temp.SetRefMatrixX_Vector(NewVector, false);
                        break;
                    case 1:
                        Temp.SetRefMatrixY_Vector(NewVector, false);
                        break;
                    case 2:
                        Temp.SetRefMatrixZ_Vector(NewVector, false);
                        break;
                    default:
                        break;
                }
                Position = Temp.RefMatrix;
            }

            if (m_RefCoordSys != null)
                _Matrix = m_RefCoordSys.Current.GetGlobalMatrixFromReference(Position);
            else
                _Matrix = _RefMatrix.Multiply(Position);

            if (_PickPositionValid)
                UpdateIndicator(true, true);
        }

        private void PosInput_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Asks listeners to select this input only when the position or the vector may be changed;
        /// read-only inputs ignore the click.
        /// </summary>
        private void m_Label_Click(object sender, System.EventArgs e)
        {
            if (_PosInputData.PosChangable || _PosInputData.VectorChangable)
            {
                var v = new System.EventArgs();

                if (SelectPosInput != null)
                    // Invokes the delegates.
                    SelectPosInput(this, v);
            }
        }

        /// <summary>
        /// Centers every focusable graphic window on the given global position, not only the one
        /// held in m_GraphicControl.
        /// </summary>
        private void SetViewCenter(Vector3 Position)
        {
            foreach (Window w in UIEnvironment.Windows)
            {
                if (w.Control is GraphicControl)
                {
                    var graphicCtrl = (GraphicControl)w.Control;
                    if (graphicCtrl.CanFocus)
                        graphicCtrl.ViewCenter(Position, 0.15f);
                }
            }
        }

        /// <summary>
        /// Builds a rotation whose z axis is zv from a helper x axis: the global x axis, or the
        /// global y axis when zv.x is 0.9 or more. Example: zv (0,0,1) gives yv = z × x = (0,1,0)
        /// and xv = y × z = (1,0,0).
        /// </summary>
        private void SetPositionZVector(ref Matrix4 Position, Vector3 zv)
        {
            var xv = new Vector3();

            if (zv.x < 0.9)
                xv = new Vector3(1, 0, 0);
            else
                xv = new Vector3(0, 1, 0);

            Vector3 yv = zv.Cross(xv);
            xv = yv.Cross(zv);
            Position.x = new Vector4(xv, 0);
            Position.y = new Vector4(yv, 0);
            Position.z = new Vector4(zv, 0);
        }

        #region "MainEvents"
        /// <summary>
        /// Both events use this signature with plain EventArgs; the sender is the PosInput itself.
        /// </summary>
        public delegate void PosInputEventHandler(object r, System.EventArgs e);

        /// <summary>
        /// Raised from m_Label_Click when the position or the vector is editable.
        /// </summary>
        public event PosInputEventHandler SelectPosInput;

        /// <summary>
        /// Raised after user edits in the boxes and after the Modify dialog returns OK, always
        /// after _Matrix has been updated. Programmatic setters such as Matrix or Position do not
        /// raise it.
        /// </summary>
        public event PosInputEventHandler ValueChanged;

        private void NumTextBoxArray_Validated(object sender, System.EventArgs e)
        {
            var v = new System.EventArgs();

            if (ValueChanged != null)
                // Invokes the delegates.
                ValueChanged(this, v);
        }
        #endregion

        /// <summary>
        /// Returns the first graphic control in UIEnvironment.Windows order, or null when no window
        /// hosts one.
        /// </summary>
        private GraphicControl GetGraphicControl()
        {
            // find active Graphic Control
            foreach (Window w in UIEnvironment.Windows)
            {
                if (w.Control is GraphicControl)
                {
                    var gc = (GraphicControl)w.Control;
                    return gc;
                }
            }
            return null;
        }
    }
}
