/*
 * Lets the user re-orient one selected path target, either through a relative rotation typed into
 * three angle boxes or by setting one target axis from a typed vector, a picked face normal or a
 * picked point. UpdateControl must run first: it picks the target, snapshots its reference matrix
 * into an LgTargetMath and builds the list of reference frames. The event handlers then change
 * Data.RefMatrix, refresh the display through UpdateNumTextBoxes and raise ValueChanged so the
 * host can read Rotation, Vector, Reference and the mode flags. The _SetValues flag is cleared
 * during programmatic updates so the handlers ignore the events those updates cause.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;

namespace DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls {
    public partial class ucModifyRcsRot : UserControl {

        #region Defines

        /// <summary>
        /// Index of the Local frame in the reference combo; it matches the fourth item
        /// UpdateControl adds (World, work object, UCS, Local).
        /// </summary>
        private const int cLOCAL_REFERENCE = 3;

        #endregion // Defines

        #region Private members

        /// <summary>
        /// Its values are used as indexes into _RefModifyTypeSelIndex, so that array's length of
        /// three must match the number of members.
        /// </summary>
        private enum eTargetType {
            Default = 0,
            Process = 1,
            Air = 2,
        }

        private NumericTextBoxArray m_Rotation;
        /// <summary>
        /// Vector input that shows and edits the axis being set; it also owns the arrow shown while
        /// graphic picking is active.
        /// </summary>
        private PosInput m_RefOrientVector;
        /// <summary>
        /// Converts between the angle unit the user has active and SI units for the rotation boxes.
        /// </summary>
        private RobotStudio.Quantity m_AngleQuantity = RobotStudio.Quantity.Angle;

        private RefCoordSys refCoordSys;
        private WorldRefCoordSys worldRefCoordSys;
        private UcsRefCoordSys ucsRefCoordSys;
        private ParentRefCoordSys parentRefCoordSys;
        private LocalRefCoordSys localRefCoordSys;
        /// <summary>
        /// Last frame the user chose outside relative mode, restored when relative mode is turned
        /// off again.
        /// </summary>
        private int _SelectedRefCoordIndex;

        /// <summary>
        /// False while the control changes its own widgets, so change handlers skip their work and
        /// do not raise ValueChanged.
        /// </summary>
        private bool _SetValues;
        private int _InstructionType;
        private bool _IsProcessSection;
        private bool _ValidSelection;
        private LgTargetMath Data;
        /// <summary>
        /// Orientation of the target when it was selected; mode changes copy it back into
        /// Data.RefMatrix to discard earlier edits.
        /// </summary>
        private Matrix4 _InitialRefMatrix;
        private int _TargetType;
        private PosInputData _ProcessVectPosInputData = new PosInputData();
        /// <summary>
        /// One input state per axis (x, y, z) for non-process targets, indexed by the selection in
        /// m_RefModifyType.
        /// </summary>
        private PosInputData[] _AirVectPosInputData = new PosInputData[3];
        /// <summary>
        /// Remembers the chosen modify type separately for each target type, indexed by the
        /// eTargetType value.
        /// </summary>
        private int[] _RefModifyTypeSelIndex = new int[3];

        /// <summary>
        /// Tracks whether GraphicPick_GraphicPick is subscribed, so deactivation only unsubscribes
        /// once.
        /// </summary>
        private bool _GrapickPickModeActive;


        #endregion // Private members

        #region Public members

        public delegate void ucModifyRcsRotEventHandler(object r, EventArgs e);

        public event ucModifyRcsRotEventHandler ValueChanged;
        /// <summary>
        /// Inverse of the current reference frame's matrix, recomputed each time UpdateNumTextBoxes
        /// runs.
        /// </summary>
        public Matrix4 Reference;

        #endregion // Public members

        #region Constructors

        public ucModifyRcsRot() {
            // BuildControls runs after the designer code because it repositions and relabels the
            // designer-created controls.
            InitializeComponent();
            BuildControls();
            Reference = new Matrix4();
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Uses the active item if it is a valid target, otherwise the first valid item in the
        /// selected range. With no valid item it falls back to an empty LgTargetMath and marks the
        /// selection invalid, which disables the inputs in ShowControls.
        /// </summary>
        public void UpdateControl(ItemListView View) {
            _SetValues = false;
            PathItem PathItem = null;

            if (IsValidPathItem(View.ActivePathItem)) {
                PathItem = View.ActivePathItem;
            }
            else {
                for (int i = View.SelectedIndexMin; i <= View.SelectedIndexMax; i++) {
                    if (IsValidPathItem((PathItem)View.ItemList.Controls[i])) {
                        PathItem = (PathItem)View.ItemList.Controls[i];
                        break;
                    }
                }
            }

            if (PathItem != null) {
                RsTarget RsTarget = PathItem.LgTarget.Target;

                Data = new LgTargetMath(RsTarget);
                _InitialRefMatrix = Data.RefMatrix;

                // The frames are added in a fixed order, so Local ends up at cLOCAL_REFERENCE.
                this.refCoordSys = new RefCoordSys();
                this.worldRefCoordSys = new WorldRefCoordSys("World");
                this.ucsRefCoordSys = new UcsRefCoordSys("UCS");

                this.parentRefCoordSys = new ParentRefCoordSys(RsTarget.WorkObject.Name);
                this.parentRefCoordSys.Transform = RsTarget.WorkObject.ObjectFrame;

                this.localRefCoordSys = new LocalRefCoordSys("Local");
                this.localRefCoordSys.Transform = RsTarget.ReferenceFrame;

                this.refCoordSys.Items.Add(worldRefCoordSys);
                this.refCoordSys.Items.Add(parentRefCoordSys);
                this.refCoordSys.Items.Add(ucsRefCoordSys);
                this.refCoordSys.Items.Add(localRefCoordSys);

                m_RefCoordSystem.RefCoordSys = this.refCoordSys;
                m_RefOrientVector.InitControl(0, 11, refCoordSys);

                _InstructionType = PathItem.LgTarget.InstructionType;
                _IsProcessSection = PathItem.IsProcessSection;

                // Only the first rotation box stays editable, so a relative change here is a
                // rotation about x alone.
                m_Rotation[1].Enabled = false;
                m_Rotation[2].Enabled = false;

                // Relative rotations are always expressed in the target's own frame, so the
                // reference is locked to Local.
                if (m_ModRelative.Checked) {
                    m_RefCoordSystem.SelectedIndex = cLOCAL_REFERENCE;
                    m_RefCoordSystem.Enabled = false;
                }
                // The target type follows the process section flag, and the vector input is started
                // with the matching input data and axis index.
                _TargetType = _IsProcessSection ? (int)eTargetType.Process : (int)eTargetType.Air;
                if (_TargetType == (int)eTargetType.Process) {
                    m_RefOrientVector.ActivateControl(_ProcessVectPosInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, 2, false);
                }
                else {
                    m_RefOrientVector.ActivateControl(_AirVectPosInputData[_RefModifyTypeSelIndex[_TargetType]], AppSettings.Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, _RefModifyTypeSelIndex[_TargetType], false);
                }
                EnableControls();
                _ValidSelection = true;
            }
            else {
                Data = new LgTargetMath();
                _InstructionType = (int)LgTarget.ITypes.Undefined;
                _IsProcessSection = false;
                _ValidSelection = false;
            }

            UpdateNumTextBoxes();
            // Set only at the end so the changes made above do not trigger the handlers.
            _SetValues = true;
        }

        #endregion // Methods

        #region Public properties

        public bool ValidSelection { get { return _ValidSelection; } }

        public bool IsProcessSection { get { return _IsProcessSection; } }

        /// <summary>
        /// True when the rotation boxes are used; false when an axis is set from a vector or a
        /// pick.
        /// </summary>
        public bool ModifyRelative {
            get {
                if (m_ModRelative.Checked) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Passed as the last argument to the LgTargetMath calls when a typed vector is applied;
        /// picked vectors always pass false.
        /// </summary>
        public bool ModifyTargetMatrix {
            get {
                if (m_LinkToTarget.Checked) {
                    return true;
                }
                return false;
            }
        }

        public bool UseLocalReference {
            get {
                if (m_RefCoordSystem.SelectedIndex == cLOCAL_REFERENCE) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Each box is converted from the active unit to SI; for example, 90 in degrees becomes
        /// about 1.5708 radians.
        /// </summary>
        public Vector3 Rotation {
            get { return new Vector3() { x = (m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Rotation[0].Value)), y = (m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Rotation[1].Value)), z = (m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Rotation[2].Value)) }; }
        }

        public int ShowVector { get { return m_RefOrientVector.ShowVector; } }

        #endregion // Public properties

        #region Public methods

        /// <summary>
        /// Returns the axis of the current reference matrix chosen by ShowVector; values 0, 1 and 2
        /// pick x, y and z, and any other value also gives z.
        /// </summary>
        public Vector3 Vector {
            get {
                switch (ShowVector) {
                    case 0: return new Vector3(Data.RefMatrix.x);
                    case 1: return new Vector3(Data.RefMatrix.y);
                    case 2: return new Vector3(Data.RefMatrix.z);
                    default: return new Vector3(Data.RefMatrix.z);  
                }
            }
        }
            
        /// <summary>
        /// Accepts only the listed single values; any other number, including a combination such as
        /// 9, returns false.
        /// </summary>
        public bool IsValidInstructionType(int InstructionType) {
            switch (InstructionType) {
                case (int)LgTarget.ITypes.MoveL:
                case (int)LgTarget.ITypes.MoveC:
                case (int)LgTarget.ITypes.MoveAbsJ:
                case (int)LgTarget.ITypes.SearchL:
                case (int)LgTarget.ITypes.SearchC:
                case (int)LgTarget.ITypes.SoftMove0:
                {
                    return true;
                }
                default: {
                    return false;
                }
            }
        }

        public void ResetControl() {
            m_RefOrientVector.ResetControl();
        }

        #endregion // Public methods

        #region Private methods

        /// <summary>
        /// Stacks the controls top to bottom. The rotation boxes and the modify-type combo share
        /// the same position because ShowControls shows only one of them at a time. The control's
        /// height ends at the bottom of the vector input.
        /// </summary>
        private void BuildControls() {
            int xPos = 0;
            int yPos = 0;

            m_lbRefCoordSystem.Location = new Point(xPos, yPos);

            yPos = m_lbRefCoordSystem.Top + m_lbRefCoordSystem.Height;
            m_RefCoordSystem.Location = new Point(xPos, yPos);

            yPos = m_RefCoordSystem.Top + m_RefCoordSystem.Height + 4;

            // Linking to the target is on by default.
            m_LinkToTarget.Checked = true;
            m_LinkToTarget.Text = ResManager.GetString("LABEL_TEXT_LINK_TO_TARGET");
            m_lbRefCoordSystem.Text = ResManager.GetString("LABEL_TEXT_REFERENCE");

            m_Rotation = new NumericTextBoxArray();
            m_Rotation.NumTextBoxes = 3;
            for (int dim = 0; dim < m_Rotation.NumTextBoxes; dim++) {
                // Every box forwards its edits to ValueChanged through
                // ucModifyRcsRot_ValueChanged.
                m_Rotation[dim].ValueChanged += new EventHandler(ucModifyRcsRot_ValueChanged);
            }
            this.Controls.Add(m_Rotation);
            m_Rotation.Location = new Point(xPos, yPos);

            m_Rotation.Width = this.Width - m_Rotation.Left;
            m_Rotation.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            m_Rotation.LabelText = InterfaceHelper.TextRotationXYS + " (" + m_AngleQuantity.ActiveMeasuringUnit.DisplayName + ")";

            // Input state for process targets, labelled with the surface-normal text; the x, y and
            // z entries below serve non-process targets.
            _ProcessVectPosInputData = new PosInputData(
                ResManager.GetString("LABEL_TEXT_POSITION"),
                InterfaceHelper.TextBasePlateNormal,
                16,
                0,
                true,
                false,
                true);
            _AirVectPosInputData[0] = new PosInputData(
                ResManager.GetString("LABEL_TEXT_POSITION"),
                "x " + InterfaceHelper.Textvector,
                0,
                5,
                false,
                false,
                true);
            _AirVectPosInputData[1] = new PosInputData(
                ResManager.GetString("LABEL_TEXT_POSITION"),
                "y " + InterfaceHelper.Textvector,
                0,
                5,
                false,
                false,
                true);
            _AirVectPosInputData[2] = new PosInputData(
                ResManager.GetString("LABEL_TEXT_POSITION"),
                "z " + InterfaceHelper.Textvector,
                16,
                0,
                false,
                false,
                true);

            m_RefModifyType.Location = new Point(xPos, yPos);
            m_RefModifyType.Width = m_Rotation.Width;
            yPos = m_RefModifyType.Top + m_RefModifyType.Height + 4;
            m_RefModifyType.SelectedIndexChanged += new EventHandler(m_RefModifyType_SelectedIndexChanged);

            m_RefOrientVector = new PosInput(1, 2);
            m_RefOrientVector.Location = new Point(xPos, yPos);

            m_RefOrientVector.Width = m_Rotation.Width;
            m_RefOrientVector.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            m_RefOrientVector.AutoViewCenter = false;

            m_RefOrientVector.SelectPosInput += new PosInput.PosInputEventHandler(m_RefOrientVector_SelectPosInput);
            m_RefOrientVector.ValueChanged += new PosInput.PosInputEventHandler(m_RefOrientVector_ValueChanged);
            this.Controls.Add(m_RefOrientVector);

            yPos = m_RefOrientVector.Top + m_RefOrientVector.Height;
            this.Height = yPos;

            this.m_RefCoordSystem.SelectionChanged += new System.EventHandler(m_RefCoordSystem_SelectionChanged);
        }

        /// <summary>
        /// Enables the inputs only when UpdateControl found a valid target, and swaps which inputs
        /// are visible. Relative mode shows the angle boxes; absolute mode shows the modify-type
        /// combo and the vector input.
        /// </summary>
        private void ShowControls() {
            if (_ValidSelection) {
                m_RefCoordSystem.Enabled = !m_ModRelative.Checked;
                m_ModRelative.Enabled = true;
                m_LinkToTarget.Enabled = true;
                m_Rotation.Enabled = true;
                m_RefModifyType.Enabled = true;
                m_RefOrientVector.Enabled = true;
            }
            else {
                m_RefCoordSystem.Enabled = false;
                m_ModRelative.Enabled = false;
                m_LinkToTarget.Enabled = false;
                m_Rotation.Enabled = false;
                m_RefModifyType.Enabled = false;
                m_RefOrientVector.Enabled = false;
            }

            if (m_ModRelative.Checked) {
                m_Rotation.Visible = true;
                m_RefModifyType.Visible = false;
                m_RefOrientVector.Visible = false;
            }
            else {
                m_Rotation.Visible = false;
                m_RefModifyType.Visible = true;
                m_RefOrientVector.Visible = true;
            }
        }

        // Events

        private void m_RefCoordSystem_SelectionChanged(object sender, System.EventArgs e) {
            // The index is saved only for user changes; when relative mode forces Local,
            // _SetValues is false, so the user's previous choice survives.
            if (_SetValues) {
                _SelectedRefCoordIndex = m_RefCoordSystem.SelectedIndex;
                UpdateNumTextBoxes();
                EventArgs Args = new EventArgs();
                if (ValueChanged != null) ValueChanged(this, Args);
            }
        }

        /// <summary>
        /// Discards any earlier orientation edit, stores the new choice for the current target type
        /// and restarts the vector input with the matching data and axis. Picking is stopped during
        /// the switch so that the old subscription and arrow are cleared before it is turned on
        /// again.
        /// </summary>
        private void m_RefModifyType_SelectedIndexChanged(object sender, EventArgs e) {
            if (_SetValues && (_TargetType != (int)eTargetType.Default)) {
                Data.RefMatrix = _InitialRefMatrix;

                _SetValues = false;
                _RefModifyTypeSelIndex[_TargetType] = m_RefModifyType.SelectedIndex;
                DeactivateGrapickPickMode();
                if (_TargetType == (int)eTargetType.Process) {
                    m_RefOrientVector.ActivateControl(_ProcessVectPosInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, 2, false);
                }
                else if (_TargetType == (int)eTargetType.Air) {
                    // For non-process targets the stored selection is both the index of the input
                    // data and the axis index, so choosing y (1) edits the y axis.
                    m_RefOrientVector.ActivateControl(_AirVectPosInputData[_RefModifyTypeSelIndex[_TargetType]], AppSettings.Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, _RefModifyTypeSelIndex[_TargetType], false);
                }
                UpdateNumTextBoxes();
                ActivateGrapickPickMode();
                _SetValues = true;
            }
            // This notification sits outside the guard, so it is also sent for programmatic index
            // changes.
            EventArgs Args = new EventArgs();
            if (ValueChanged != null) ValueChanged(this, Args);
        }

        private void m_ModRelative_CheckedChanged(object sender, EventArgs e) {
            if (_SetValues) {
                // Switching modes restores the original orientation so the two kinds of edit are
                // never stacked.
                Data.RefMatrix = _InitialRefMatrix;
                if (m_ModRelative.Checked) {
                    // Guarding the forced switch keeps m_RefCoordSystem_SelectionChanged from
                    // overwriting _SelectedRefCoordIndex with the Local index.
                    _SetValues = false;
                    m_RefCoordSystem.SelectedIndex = cLOCAL_REFERENCE;
                    m_RefCoordSystem.Enabled = false;
                    _SetValues = true;
                }
                else {
                    // Restores the frame the user had chosen before relative mode locked it.
                    m_RefCoordSystem.SelectedIndex = _SelectedRefCoordIndex;
                    m_RefCoordSystem.Enabled = true;
                }
                UpdateNumTextBoxes();

                EventArgs Args = new EventArgs();
                if (ValueChanged != null) ValueChanged(this, Args);
            }
        }

        /// <summary>
        /// Uses the arrow as the indicator of picking state: a visible arrow means picking is
        /// active, so selecting the input again turns it off.
        /// </summary>
        private void m_RefOrientVector_SelectPosInput(object r, EventArgs e) {
            if (m_RefOrientVector.ShowArrow) {
                DeactivateGrapickPickMode();
            }
            else {
                ActivateGrapickPickMode();
            }
        }

        /// <summary>
        /// Applies a vector typed into the input. Process targets rotate the matrix about its x
        /// axis toward the vector, while other targets replace the x, y or z axis according to the
        /// stored modify type.
        /// </summary>
        private void m_RefOrientVector_ValueChanged(object r, EventArgs e) {
            if (_TargetType == (int)eTargetType.Process) {
                Data.RotateRefMatrix_Around_X_To_Vector(m_RefOrientVector.FaceNormal, m_LinkToTarget.Checked);
            }
            else if (_TargetType == (int)eTargetType.Air) {
                switch (_RefModifyTypeSelIndex[_TargetType]) {
                    case 0: Data.SetRefMatrixX_Vector(m_RefOrientVector.FaceNormal, m_LinkToTarget.Checked); break;
                    case 1: Data.SetRefMatrixY_Vector(m_RefOrientVector.FaceNormal, m_LinkToTarget.Checked); break;
                    case 2: Data.SetRefMatrixZ_Vector(m_RefOrientVector.FaceNormal, m_LinkToTarget.Checked); break;
                }
            }
            UpdateNumTextBoxes();
            EventArgs Args = new EventArgs();
            if (ValueChanged != null) ValueChanged(this, Args);
        }

        #endregion // Events


        #region Private methods

        private void EnableControls() {
            if (_IsProcessSection) {
                m_RefModifyType.Items.Clear();
                m_RefModifyType.Items.Add(InterfaceHelper.TextSet + " " + InterfaceHelper.TextBasePlateNormal);
                m_RefModifyType.SelectedIndex = _RefModifyTypeSelIndex[_TargetType];
                m_RefModifyType.Enabled = true;
            }
            else {
                m_RefModifyType.Items.Clear();
                m_RefModifyType.Items.Add(InterfaceHelper.TextSet + " x " + InterfaceHelper.Textvector);
                m_RefModifyType.Items.Add(InterfaceHelper.TextSet + " y " + InterfaceHelper.Textvector);
                m_RefModifyType.Items.Add(InterfaceHelper.TextSet + " z " + InterfaceHelper.Textvector);
                m_RefModifyType.SelectedIndex = _RefModifyTypeSelIndex[_TargetType];
                m_RefModifyType.Enabled = true;
            }
        }

        private void DeactivateGrapickPickMode() {
            if (_GrapickPickModeActive) {
                GraphicPicker.GraphicPick -= new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                _GrapickPickModeActive = false;
                m_RefOrientVector.ShowArrow = false;
            }
        }

        private void ActivateGrapickPickMode() {
            GraphicPicker.GraphicPick += new GraphicPickEventHandler(GraphicPicker_GraphicPick);
            _GrapickPickModeActive = true;
            m_RefOrientVector.ShowArrow = true;
        }

        /// <summary>
        /// Handles a click in the graphics view while picking is active.
        /// </summary>
        private void GraphicPicker_GraphicPick(System.Object sender, GraphicPickEventArgs e) {
            // In face-selection mode, clicks on nothing or on anything other than a face are
            // ignored and picking stays active.
            if (m_RefOrientVector.SelectFace && e.PickedObject == null) {
                return;
            }
            if (m_RefOrientVector.SelectFace && !(e.PickedObject is DRAVEVIO.Robotics.RobotStudio.Stations.Face)) {
                return;
            }

            LgPpFace Face;
            Vector3 Vect;
            if (e.PickedObject is DRAVEVIO.Robotics.RobotStudio.Stations.Face) {
                Face = new LgPpFace((DRAVEVIO.Robotics.RobotStudio.Stations.Face)e.PickedObject);
                // Nothing changes when no normal can be computed at the picked point.
                if (Face.UpdateNormalVector(e.PickedPosition)) {
                    if (_TargetType == (int)eTargetType.Process) {
                        // The current input state is saved before picking is stopped, so the
                        // entered data is kept when the input is activated again.
                        _ProcessVectPosInputData = m_RefOrientVector.GetActivePosInputData();
                        Data.RotateRefMatrix_Around_X_To_Vector(Face.NormalVector, false);
                        DeactivateGrapickPickMode();
                        UpdateNumTextBoxes();
                    }
                    else if (_TargetType == (int)eTargetType.Air) {
                        _AirVectPosInputData[_RefModifyTypeSelIndex[_TargetType]] = m_RefOrientVector.GetActivePosInputData();
                        switch (_RefModifyTypeSelIndex[_TargetType]) {
                            case 0: Data.SetRefMatrixX_Vector(Face.NormalVector, false); break;
                            case 1: Data.SetRefMatrixY_Vector(Face.NormalVector, false); break;
                            case 2: Data.SetRefMatrixZ_Vector(Face.NormalVector, false); break;
                        }
                        DeactivateGrapickPickMode();
                        UpdateNumTextBoxes();
                    }
                }
            }
            else {
                MainClass.OutputLogDebug("Modify Target", "Not face");
                _AirVectPosInputData[_RefModifyTypeSelIndex[_TargetType]] = m_RefOrientVector.GetActivePosInputData();
                Vect = new Vector3(e.PickedPosition);
                Vect = Vect.Subtract(Data.RefMatrix.Translation);
                // A pick exactly at the target origin gives a zero vector with no direction, so it
                // is skipped and picking stays active.
                if (Vect.Length() > 0) {
                    Vect.Normalize();
                    switch (_RefModifyTypeSelIndex[_TargetType]) {
                        case 0: Data.SetRefMatrixX_Vector(Vect, false); break;
                        case 1: Data.SetRefMatrixY_Vector(Vect, false); break;
                        case 2: Data.SetRefMatrixZ_Vector(Vect, false); break;
                    }
                    DeactivateGrapickPickMode();
                    UpdateNumTextBoxes();
                }
            }
        }

        /// <summary>
        /// Also resets the relative rotation boxes to zero, because the relative mode works from
        /// the restored original matrix. In absolute mode the vector input is refreshed from the
        /// current matrix instead.
        /// </summary>
        private void UpdateNumTextBoxes() {
            _SetValues = false;
            if (this.refCoordSys != null) {
                // The current frame is evaluated with a matrix built from zero translation and
                // rotation vectors, and the result is inverted before it is stored in Reference.
                Reference = this.refCoordSys.Current.GetMatrixInReference(null, new DRAVEVIO.Robotics.Math.Matrix4(new DRAVEVIO.Robotics.Math.Vector3(), new DRAVEVIO.Robotics.Math.Vector3(0.0, 0.0, 0.0))).Inverse();
            }

            if (m_ModRelative.Checked) {
                m_Rotation[0].Value = 0.0;
                m_Rotation[1].Value = 0.0;
                m_Rotation[2].Value = 0.0;
            }
            else {
                m_RefOrientVector.MatrixUpdate(Data.RefMatrix);
            }

            ShowControls();
            _SetValues = true;
        }

        /// <summary>
        /// Accepts target items that are either in a process section or have instruction type 1;
        /// every other item type is rejected.
        /// </summary>
        private bool IsValidPathItem(PathItem Item) {
            if (Item.ItemType == (int)PathItem.eType.Target) {
                if (Item.LgTarget.IsProcessSection) {
                    return true;
                }
                else if (Item.LgTarget.InstructionType == (int)LgTarget.e_InstructionType.Air) {
                    return true;
                }
                else {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Only notifies the host, because the checkbox value is read when a vector is applied or
        /// through ModifyTargetMatrix.
        /// </summary>
        private void m_LinkToTarget_CheckedChanged(object sender, EventArgs e) {
            if (_SetValues) {
                EventArgs Args = new EventArgs();
                if (ValueChanged != null) ValueChanged(this, Args);
            }
        }

        /// <summary>
        /// Forwards user edits of the rotation boxes; the zeroing in UpdateNumTextBoxes happens
        /// with _SetValues false and is not forwarded.
        /// </summary>
        private void ucModifyRcsRot_ValueChanged(object sender, EventArgs e) {
            if (_SetValues) {
                EventArgs Args = new EventArgs();
                if (ValueChanged != null) ValueChanged(this, Args);
            }
        }

        #endregion // Private methods
    }
}
