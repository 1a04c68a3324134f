/*
 * Edits a single path target through an LgTargetMath model held in Data, which carries a reference
 * matrix and a target matrix. UpdateControl loads the active path item, builds the list of
 * reference frames, fills the position inputs and decides which groups and sliders are enabled for
 * that kind of target. Every user edit writes into Data and then calls UpdateOutputBoxes, which
 * pushes Data back into all controls and moves the preview indicators. These edits come from the
 * sliders, the position boxes, the tool position, a 3D pick or a change of frame. The _SetValues
 * flag is lowered during that push so the controls' own change events do not feed back into Data.
 * Close and Apply only raise the HideForm and ApplyPressed events to the host.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
    using DRAVEVIO.Robotics.RSPP.Machining;
    using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
    using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
    using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
    using DRAVEVIO.Robotics.RSPP.Machining.Slider;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// Docked user control that owns the target model, its editing controls and two temporary 3D
    /// indicators. After construction, UpdateControl must be called before any edit takes effect,
    /// because the handlers ignore input while _SetValues is false.
    /// </summary>
    public class FormEditTarget : UserControl
    {
        /// <summary>
        /// Converts angles between SI radians, which Data stores, and the user's active display
        /// unit, which the sliders and text boxes show.
        /// </summary>
        private DRAVEVIO.Robotics.RobotStudio.Quantity m_AngleQuantity = DRAVEVIO.Robotics.RobotStudio.Quantity.Angle;
        /// <summary>
        /// Converts lengths between SI and the active display unit; used only when slider 1 shows a
        /// search clearance distance.
        /// </summary>
        private DRAVEVIO.Robotics.RobotStudio.Quantity m_LengthQuantity = DRAVEVIO.Robotics.RobotStudio.Quantity.Length;
        /// <summary>
        /// Three orientation sliders indexed 0 to 2, whose Tag holds that index. For a non-via
        /// process target, slider 0 is hidden and slider 1 shows a clearance distance instead of an
        /// angle.
        /// </summary>
        private SliderEx[] m_Sliders = new SliderEx[3];
        /// <summary>
        /// Working copy of the target that every edit changes. UpdateControl replaces it with a
        /// fresh instance, so unapplied edits are lost when the active item changes.
        /// </summary>
        public LgTargetMath Data = new LgTargetMath();
        private int[] _RefModifyTypeSelIndex = new int[6];
        /// <summary>
        /// Backing delegate for HideForm, raised by the Close button.
        /// </summary>
        private FormEditTargetEventHandler FormEditTargetEvent_HideForm;
        /// <summary>
        /// Backing delegate for ApplyPressed, raised by the Apply button.
        /// </summary>
        private FormEditTargetEventHandler FormEditTargetEvent_ApplyPressed;
        private Label m_lbRefCoordSystem;
        private ReferenceComboBox m_RefCoordSystem;
        private RefCoordSys refCoordSys;
        private WorldRefCoordSys worldRefCoordSys;
        private UcsRefCoordSys ucsRefCoordSys;
        private ParentRefCoordSys parentRefCoordSys;
        private LocalRefCoordSys localRefCoordSys;
        /// <summary>
        /// Remembers the chosen reference frame across UpdateControl calls, which rebuild the frame
        /// list and restore this index.
        /// </summary>
        private int _SelectedRefCoordIndex;
        private GroupBox m_grReference;
        private GroupBox m_grOffset;
        private Button m_Close;
        private Button m_Apply;
        private Button m_Present;
        private string _Header;
        /// <summary>
        /// Guard flag. It is false while controls are filled by code, so change handlers skip
        /// programmatic changes. When true on entry to UpdateOutputBoxes, it marks a user edit that
        /// enables Apply.
        /// </summary>
        private bool _SetValues;
        private PosInput m_RefPosition;
        private NumericTextBoxArray m_RefOrientation;
        private PosInput m_TargetPosition;
        private ToolTip m_ToolTip;
        private Label m_lbOrinetSliders;
        
        public bool FormVisible;
        private PosInputData _RefPositionPosInputData;
        private PosInputData _TargetPositionPosInputData;
        private ImageList m_ImageList;
        private IContainer components;
        /// <summary>
        /// True while this control is subscribed to GraphicPicker.GraphicPick.
        /// DeactivateGrapickPickMode unsubscribes only when it is set.
        /// </summary>
        private bool _GrapickPickModeActive;
        /// <summary>
        /// Tool preview at Data.TargetMatrix; created lazily by UpdateIndicator and released by
        /// RemoveIndicator.
        /// </summary>
        private IndicatorObject m_IndicatorTool;
        /// <summary>
        /// Frame preview at Data.RefMatrix; created and released together with m_IndicatorTool.
        /// </summary>
        private IndicatorObject m_IndicatorReference;
        /// <summary>
        /// Copied from the target in UpdateControl; m_Present_Click recomputes the reference matrix
        /// only when this is 1.
        /// </summary>
        private int _InstructionType;
        /// <summary>
        /// Controller and task indices from the last UpdateControl; m_Present_Click uses them to
        /// find the active tool.
        /// </summary>
        private int _ControllerIndex;
        private int _TaskIndex;
        private int _PathViewListIndex;
        /// <summary>
        /// Copy of Data.RefMatrix taken whenever UpdateOutputBoxes is called with StoreRefMatrix
        /// true.
        /// </summary>
        private Matrix4 _StoredRefMatrix;
        /// <summary>
        /// Target reference type read in UpdateControl. EnableControls switches on it, with
        /// explicit branches for Process, 4 and 5.
        /// </summary>
        private int _TargetReferenceType;
        private bool _IsViaTarget;
        private bool _IsCircTarget;
        /// <summary>
        /// Non-null only for a process target that is not a via target. When set, slider 1 edits
        /// the clearance distance instead of the Y angle.
        /// </summary>
        private SearchData _SearchData;
        /// <summary>
        /// Pending enabled states for the frame combo box and both group boxes. They are rebuilt in
        /// every UpdateControl, changed by EnableControls, then applied by ActivateSettings.
        /// </summary>
        private ControlSettings _RefCoordSystem;
        private ControlSettings _grReference;
        private ControlSettings _grOffset;
        private Point _StartLocation;

        /// <summary>
        /// Handlers are added and removed with a compare-and-swap retry loop, so concurrent
        /// subscribe or unsubscribe calls cannot overwrite one another.
        /// </summary>
        public event FormEditTargetEventHandler HideForm
        {
            add
            {
                FormEditTargetEventHandler seen;
                FormEditTargetEventHandler hideForm = this.FormEditTargetEvent_HideForm;
                do
                {
                    seen = hideForm;
                    FormEditTargetEventHandler updated = (FormEditTargetEventHandler)Delegate.Combine(seen, value);
                    // If another thread changed the delegate since it was read, CompareExchange
                    // returns that newer value and the loop retries the combine with it.
                    hideForm = System.Threading.Interlocked.CompareExchange<FormEditTargetEventHandler>(ref this.FormEditTargetEvent_HideForm, updated, seen);
                }
                while (hideForm != seen);
            }
            remove
            {
                FormEditTargetEventHandler seen;
                FormEditTargetEventHandler hideForm = this.FormEditTargetEvent_HideForm;
                do
                {
                    seen = hideForm;
                    FormEditTargetEventHandler updated = (FormEditTargetEventHandler)Delegate.Remove(seen, value);
                    hideForm = System.Threading.Interlocked.CompareExchange<FormEditTargetEventHandler>(ref this.FormEditTargetEvent_HideForm, updated, seen);
                }
                while (hideForm != seen);
            }
        }

        /// <summary>
        /// Uses the same retry loop as HideForm; raised when the Apply button is clicked.
        /// </summary>
        public event FormEditTargetEventHandler ApplyPressed
        {
            add
            {
                FormEditTargetEventHandler seen;
                FormEditTargetEventHandler applyPressed = this.FormEditTargetEvent_ApplyPressed;
                do
                {
                    seen = applyPressed;
                    FormEditTargetEventHandler updated = (FormEditTargetEventHandler)Delegate.Combine(seen, value);
                    applyPressed = System.Threading.Interlocked.CompareExchange<FormEditTargetEventHandler>(ref this.FormEditTargetEvent_ApplyPressed, updated, seen);
                }
                while (applyPressed != seen);
            }
            remove
            {
                FormEditTargetEventHandler seen;
                FormEditTargetEventHandler applyPressed = this.FormEditTargetEvent_ApplyPressed;
                do
                {
                    seen = applyPressed;
                    FormEditTargetEventHandler updated = (FormEditTargetEventHandler)Delegate.Remove(seen, value);
                    applyPressed = System.Threading.Interlocked.CompareExchange<FormEditTargetEventHandler>(ref this.FormEditTargetEvent_ApplyPressed, updated, seen);
                }
                while (applyPressed != seen);
            }
        }

        /// <summary>
        /// InitializeComponent must run first because BuildControls repositions, resizes and
        /// localizes the controls it creates.
        /// </summary>
        public FormEditTarget(string Header, Point StartLocation)
        {
            this._Header = Header;
            this._StartLocation = StartLocation;
            this.InitializeComponent();
            this.BuildControls();
        }

        /// <summary>
        /// Only on a disposing call with a live container does this stop pick mode, remove the
        /// indicators and reset both position inputs before disposing the components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.ResetControl();
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        

        /// <summary>
        /// Creates the child controls with design-time positions and texts; BuildControls later
        /// overrides most of these locations, widths and texts.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormEditTarget));
            this.m_lbRefCoordSystem = new System.Windows.Forms.Label();
            this.m_RefCoordSystem = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox();
            this.m_grReference = new System.Windows.Forms.GroupBox();
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_RefPosition = new DRAVEVIO.Robotics.RSPP.Machining.ppUserControls.PosInput();
            this.m_grOffset = new System.Windows.Forms.GroupBox();
            this.m_lbOrinetSliders = new System.Windows.Forms.Label();
            this.m_TargetPosition = new DRAVEVIO.Robotics.RSPP.Machining.ppUserControls.PosInput();
            this.m_Close = new System.Windows.Forms.Button();
            this.m_Apply = new System.Windows.Forms.Button();
            this.m_Present = new System.Windows.Forms.Button();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_grReference.SuspendLayout();
            this.m_grOffset.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lbRefCoordSystem
            // 
            this.m_lbRefCoordSystem.AutoSize = true;
            this.m_lbRefCoordSystem.Location = new System.Drawing.Point(8, 8);
            this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
            this.m_lbRefCoordSystem.Size = new System.Drawing.Size(50, 16);
            this.m_lbRefCoordSystem.TabIndex = 0;
            this.m_lbRefCoordSystem.Text = "Refrence";
            // 
            // m_RefCoordSystem
            // 
            this.m_RefCoordSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefCoordSystem.GraphicalFrameSize = 0.25;
            this.m_RefCoordSystem.GraphicalFrameWidth = 5;
            this.m_RefCoordSystem.Location = new System.Drawing.Point(8, 32);
            this.m_RefCoordSystem.Name = "m_RefCoordSystem";
            this.m_RefCoordSystem.RefCoordSys = null;
            this.m_RefCoordSystem.ShowGraphicalFrame = true;
            this.m_RefCoordSystem.Size = new System.Drawing.Size(472, 21);
            this.m_RefCoordSystem.TabIndex = 1;
            this.m_RefCoordSystem.Text = "";
            // 
            // m_grReference
            // 
            this.m_grReference.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grReference.Controls.Add(this.m_RefPosition);
            this.m_grReference.Location = new System.Drawing.Point(8, 64);
            this.m_grReference.Name = "m_grReference";
            this.m_grReference.Size = new System.Drawing.Size(472, 160);
            this.m_grReference.TabIndex = 2;
            this.m_grReference.TabStop = false;
            this.m_grReference.Text = "Target Reference";
            // 
            // m_ImageList
            // 
            this.m_ImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.m_ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ImageList.ImageStream")));
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_RefPosition
            // 
            this.m_RefPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefPosition.Index = 0;
            this.m_RefPosition.IsActive = false;
            this.m_RefPosition.Location = new System.Drawing.Point(8, 24);
            this.m_RefPosition.Name = "m_RefPosition";
            this.m_RefPosition.Size = new System.Drawing.Size(408, 32);
            this.m_RefPosition.TabIndex = 3;
            // 
            // m_grOffset
            // 
            this.m_grOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grOffset.Controls.Add(this.m_lbOrinetSliders);
            this.m_grOffset.Controls.Add(this.m_TargetPosition);
            this.m_grOffset.Location = new System.Drawing.Point(8, 232);
            this.m_grOffset.Name = "m_grOffset";
            this.m_grOffset.Size = new System.Drawing.Size(472, 224);
            this.m_grOffset.TabIndex = 8;
            this.m_grOffset.TabStop = false;
            this.m_grOffset.Text = "Target";
            // 
            // m_lbOrinetSliders
            // 
            this.m_lbOrinetSliders.AutoSize = true;
            this.m_lbOrinetSliders.Location = new System.Drawing.Point(8, 88);
            this.m_lbOrinetSliders.Name = "m_lbOrinetSliders";
            this.m_lbOrinetSliders.Size = new System.Drawing.Size(60, 16);
            this.m_lbOrinetSliders.TabIndex = 11;
            this.m_lbOrinetSliders.Text = "Orientation";
            // 
            // m_TargetPosition
            // 
            this.m_TargetPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TargetPosition.Index = 0;
            this.m_TargetPosition.IsActive = false;
            this.m_TargetPosition.Location = new System.Drawing.Point(8, 48);
            this.m_TargetPosition.Name = "m_TargetPosition";
            this.m_TargetPosition.ShowArrow = false;
            this.m_TargetPosition.Size = new System.Drawing.Size(448, 32);
            this.m_TargetPosition.TabIndex = 10;
            // 
            // m_Close
            // 
            this.m_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Close.Location = new System.Drawing.Point(384, 464);
            this.m_Close.Name = "m_Close";
            this.m_Close.Size = new System.Drawing.Size(75, 24);
            this.m_Close.TabIndex = 17;
            this.m_Close.Text = "Close";
            this.m_Close.Click += new System.EventHandler(this.m_Close_Click);
            // 
            // m_Apply
            // 
            this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Apply.Location = new System.Drawing.Point(296, 464);
            this.m_Apply.Name = "m_Apply";
            this.m_Apply.Size = new System.Drawing.Size(75, 24);
            this.m_Apply.TabIndex = 16;
            this.m_Apply.Text = "Apply";
            this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
            // 
            // m_Present
            // 
            this.m_Present.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Present.Location = new System.Drawing.Point(208, 464);
            this.m_Present.Name = "m_Present";
            this.m_Present.Size = new System.Drawing.Size(75, 24);
            this.m_Present.TabIndex = 15;
            this.m_Present.Text = "Present";
            this.m_Present.Click += new System.EventHandler(this.m_Present_Click);
            // 
            // FormEditTarget
            // 
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(488, 518);
            this.Controls.Add(this.m_Present);
            this.Controls.Add(this.m_Apply);
            this.Controls.Add(this.m_Close);
            this.Controls.Add(this.m_grOffset);
            this.Controls.Add(this.m_grReference);
            this.Controls.Add(this.m_RefCoordSystem);
            this.Controls.Add(this.m_lbRefCoordSystem);
            this.Name = "FormEditTarget";
            this.Text = "Modify Target";
            this.m_grReference.ResumeLayout(false);
            this.m_grOffset.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Lays the controls out top to bottom using a running Top cursor. It also localizes the
        /// captions, creates the reference orientation boxes and the three sliders in code, and
        /// hooks their events.
        /// </summary>
        private void BuildControls()
        {
            int Left;
            int Top;
            int Height;

            this.SuspendLayout();

            // Events raised while the controls are being built find _SetValues false and leave
            // Data untouched until UpdateControl completes.
            this._SetValues = false;
            this._GrapickPickModeActive = false;

            Left = 6;
            Top = 8;
            this.m_lbRefCoordSystem.Text = ResManager.GetString("LABEL_TEXT_REFERENCE");
            this.m_lbRefCoordSystem.Location = new Point(Left, Top);
            Top = this.m_lbRefCoordSystem.Top + this.m_lbRefCoordSystem.Height;
            this.m_RefCoordSystem.Location = new Point(Left, Top);
            // The width leaves a margin equal to the left offset on both sides of the panel.
            this.m_RefCoordSystem.Width = (this.ClientSize.Width - (2 * this.m_RefCoordSystem.Left));
            this.m_RefCoordSystem.SelectionChanged += new System.EventHandler(this.m_RefCoordSystem_SelectionChanged);
            Top = this.m_RefCoordSystem.Top + this.m_RefCoordSystem.Height + 4;

            this.m_grReference.Text = ResManager.GetString("LABEL_TEXT_TARGET_REFERENCE");
            this.m_grReference.Location = new Point(Left, Top);
            this.m_grReference.Width = this.ClientSize.Width - (2 * this.m_grReference.Left);
            // Top restarts at 16 because children of a group box are placed relative to the group,
            // below its caption.
            Top = 16;
            this._RefPositionPosInputData = new PosInputData(ResManager.GetString("LABEL_TEXT_POSITION"), System.String.Empty, 16, 1, false, true);
            this.m_RefPosition.Location = new Point(Left, Top);
            this.m_RefPosition.Width = this.m_grReference.ClientSize.Width - (2 * this.m_RefPosition.Left);
            Top = this.m_RefPosition.Top + this.m_RefPosition.Height + 4;
            this.m_RefPosition.SelectPosInput += new PosInput.PosInputEventHandler(this.m_RefPosition_SelectPosInput);
            this.m_RefPosition.ValueChanged += new PosInput.PosInputEventHandler(this.m_RefPosition_ValueChanged);

            // Three text boxes showing the reference frame's rotation in the active angle unit.
            // UpdateOutputBoxes fills them from the EulerZYX angles of the reference expressed in
            // the selected frame.
            this.m_RefOrientation = new NumericTextBoxArray();
            this.m_grReference.Controls.Add(this.m_RefOrientation);
            this.m_RefOrientation.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.m_RefOrientation.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.NoQuantity;
            this.m_RefOrientation.Name = "m_RefOrientation";
            this.m_RefOrientation.NumTextBoxes = 3;
            this.m_RefOrientation.ShowLabel = true;
            this.m_RefOrientation.TabIndex = 4;
            this.m_RefOrientation.Text = System.String.Empty;
            this.m_RefOrientation.VerticalLayout = false;
            this.m_RefOrientation.LabelText = ResManager.GetString("LABEL_TEXT_ROTATION") + " (" + m_AngleQuantity.ActiveMeasuringUnit.DisplayName + ")";
            this.m_RefOrientation.Location = new Point(Left, Top);
            this.m_RefOrientation.Width = m_RefPosition.Width - 16;
            Top = this.m_RefOrientation.Top + this.m_RefOrientation.Height + 4;
            // Shrinks the reference group to end just below its last child.
            this.m_grReference.ClientSize = new Size(this.m_grReference.ClientSize.Width, Top);

            Top = this.m_grReference.Top + this.m_grReference.Height + 4;
            this.m_grOffset.Text = ResManager.GetString("LABEL_TEXT_TARGET");
            this.m_grOffset.Location = new Point(Left, Top);
            this.m_grOffset.Width = this.ClientSize.Width - (2 * this.m_grOffset.Left);
            Top = 16;
            this._TargetPositionPosInputData = new PosInputData(ResManager.GetString("LABEL_TEXT_OFFSET"), System.String.Empty, 16, 1, false, true);
            this.m_TargetPosition.Location = new Point(Left, Top);
            this.m_TargetPosition.Width = this.m_grOffset.ClientSize.Width - (2 * this.m_grOffset.Left);
            Top = this.m_TargetPosition.Top + this.m_TargetPosition.Height + 4;
            this.m_TargetPosition.SelectPosInput += new PosInput.PosInputEventHandler(this.m_TargetPosition_SelectPosInput);
            this.m_TargetPosition.ValueChanged += new PosInput.PosInputEventHandler(this.m_TargetPosition_ValueChanged);


            this.m_lbOrinetSliders.Location = new Point(Left, Top);
            Top = this.m_lbOrinetSliders.Top + this.m_lbOrinetSliders.Height;
            // Builds the three sliders. Each step is 1 unit, a large step is 10, and the value is
            // editable as text.
            for ( int i = 0; i < this.m_Sliders.Length; i++)
            {
                this.m_Sliders[i] = new SliderEx();
                // Sliders_ValueChanged reads this Tag to tell which slider moved.
                this.m_Sliders[i].Tag = i;
                this.m_grOffset.Controls.Add(this.m_Sliders[i]);
                this.m_Sliders[i].Location = new Point(Left, Top);
                this.m_Sliders[i].Width = this.m_grOffset.ClientSize.Width - (Left * 2);
                this.m_Sliders[i].Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
                this.m_Sliders[i].TabIndex = 12 + i;
                this.m_Sliders[i].SmallDelta = 1;
                this.m_Sliders[i].LargeDelta = 10;
                this.m_Sliders[i].FineTune = false;
                this.m_Sliders[i].FineTuneDelta = 0.1;
                this.m_Sliders[i].AllowEdit = true;
                // Each slider is placed one pixel higher than the previous one ends, so their
                // borders overlap.
                Top += this.m_Sliders[i].Height - 1;
                this.m_Sliders[i].ValueChanged += new EventHandler(this.Sliders_ValueChanged);
                this.m_Sliders[i].Click += new EventHandler(this.Sliders_Click);

                // Sliders 0 and 2 span ±π and slider 1 spans ±π/2. With degrees active these
                // become ±180 and ±90; EnableControls may later replace slider 1's range.
                switch (i)
                {
                    case 0:
                        SetSliderAngularLimit(this.m_Sliders[i], System.Math.PI, -System.Math.PI);
                        break;

                    case 1:
                        SetSliderAngularLimit(this.m_Sliders[i], System.Math.PI / 2, -System.Math.PI / 2);
                        break;

                    case 2:
                        SetSliderAngularLimit(this.m_Sliders[i], System.Math.PI, -System.Math.PI);
                        break;
                }
            }

            // Adds a 10-pixel bottom margin below the last slider.
            this.m_grOffset.ClientSize = new Size(this.m_grOffset.ClientSize.Width, Top + 10);

            InterfaceHelper.DefineButton(this.m_Close, (int)InterfaceHelper.eButtonType.Close);
            InterfaceHelper.DefineButton(this.m_Apply, (int)InterfaceHelper.eButtonType.Apply);
            InterfaceHelper.DefineButton(this.m_Present, (int)InterfaceHelper.eButtonType.Present);
            
            // Buttons are right-aligned below the offset group in the order Close, Apply, Present
            // from right to left, with 4-pixel gaps.
            this.m_Close.Location = new Point(this.ClientSize.Width - this.m_Close.Width - 12, this.m_grOffset.Top + this.m_grOffset.Height + 4);
            this.m_Apply.Location = new Point(this.m_Close.Left - this.m_Apply.Width - 4, this.m_Close.Top);
            this.m_Present.Location = new Point(this.m_Apply.Left - this.m_Present.Width - 4, this.m_Close.Top);

            Height = this.m_Close.Top + this.m_Close.Height + InterfaceHelper.BottomBorder;
            this.ClientSize = new Size(this.MinimumSize.Width, Height);

            this.GotFocus += new System.EventHandler(this.FormEditTarget_GotFocus);

            this.Location = new Point(0, 0);
            // Fills the hosting window, so the size computed above only sets the minimum layout.
            this.Dock = DockStyle.Fill;
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Converts the SI radian limits into the active angle unit. Because the inner limits equal
        /// the outer limits, the whole range is usable; for example, Max π with degrees gives 180.
        /// </summary>
        private void SetSliderAngularLimit(SliderEx Slider, double Max,  double Min)
        {
            Slider.OuterMaxLimit = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(Max);
            Slider.OuterMinLimit = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(Min);
            Slider.InnerMaxLimit = Slider.OuterMaxLimit;
            Slider.InnerMinLimit = Slider.OuterMinLimit;
        }

        /// <summary>
        /// Like SetSliderAngularLimit, but for lengths. For example, a 0.02 m limit becomes 20 when
        /// millimetres are active.
        /// </summary>
        private void SetSliderLengthLimit(SliderEx Slider, double Max, double Min)
        {
            Slider.OuterMaxLimit = this.m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(Max);
            Slider.OuterMinLimit = this.m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(Min);
            Slider.InnerMaxLimit = Slider.OuterMaxLimit;
            Slider.InnerMinLimit = Slider.OuterMinLimit;
        }

        private void FormEditTarget_GotFocus(object sender, System.EventArgs e)
        {
            MainClass.OutputLogDebug("FormEditTarget", "GotFocus");
        }

        /// <summary>
        /// True after any user edit has passed through UpdateOutputBoxes. False after
        /// EnableControls, DisableControls or a range selection.
        /// </summary>
        public bool ApplyEnabled
        {
            get { return this.m_Apply.Enabled; }
        }

        /// <summary>
        /// Disables the Present button, the apply button and the sliders and the target input box.
        /// The sliders are disabled as when modifying more than one target the sliders are ignored.
        /// The target input box is disabled because any modifications made while more than one target is selected is ignored.
        /// The arrow is hidden since its not possible to point a graphic location when modifying more than one target.
        /// </summary>
        public void SetControlsAsRangeSelected()
        {
            // Pick mode stops first so that a pending 3D pick cannot change Data after the
            // controls are locked.
            this.DeactivateGrapickPickMode();

            this.m_Present.Enabled = false;
            this.m_Apply.Enabled = false;
            this.m_TargetPosition.ShowArrow = false;

            // Disabling the group boxes also disables every child inside them.
            this.m_grOffset.Enabled = false;
            this.m_grReference.Enabled = false;
        }

        
        /// <summary>
        /// Main entry point, called when the active item changes. It reloads Data and the frames,
        /// configures the controls for the target kind, and leaves _SetValues true so that later
        /// changes count as edits.
        /// </summary>
        public void UpdateControl(ItemListView View, ToolWindow tw)
        {
            this.SuspendLayout();

            _SetValues = false;

            // Fresh settings objects are created on each call, so states from the previous item do
            // not carry over.
            this._RefCoordSystem = new ControlSettings(this.m_RefCoordSystem, true, false);
            this._grReference = new ControlSettings(this.m_grReference, true, false);
            this._grOffset = new ControlSettings(this.m_grOffset, true, false);

            if (View.ActivePathItem.ItemType == PathItem.eItemType.eTarget)
            {
                this._RefCoordSystem.Enabled = true;

                // Clears the previous target's pick subscription and previews before the new
                // target is loaded.
                this.DeactivateGrapickPickMode();
                this.RemoveIndicator();

                this._ControllerIndex = View.ControllerIndex;
                this._TaskIndex = View.TaskIndex;
                this._PathViewListIndex = View.PathViewListIndex;
                PathItem activePathItem = View.ActivePathItem;
                this._InstructionType = activePathItem.LgTarget.InstructionType;
                this._TargetReferenceType = activePathItem.LgTarget.TargetReferenceType;
                this._IsCircTarget = activePathItem.IsCircTarget;
                this._IsViaTarget = activePathItem.IsViaTarget;

                // The search case applies only to non-via process targets. With wire argument on,
                // it uses the gas-cup clearance for a wire search and UseWire true. With it off,
                // it uses the wire clearance for a gas-cup search and UseWire false. Without a
                // wire argument, it uses the gas-cup clearance and UseWire true.
                if ((this._TargetReferenceType == (int) (eTargetType.Process)) && !this._IsViaTarget)
                {
                    RsPathProcedure pathProcedure = activePathItem.PathProcedure;
                    // The instruction at the item's index is cast to RsMoveInstruction, so it must
                    // be a move instruction or the cast throws.
                    LgMoveInstruction lgInstruction = new LgMoveInstruction((RsMoveInstruction)pathProcedure.Instructions[activePathItem.InstructionIndex]);
                    LgPpTool lgPpTool = new LgPpTool(lgInstruction.ToolData);
                    ProcessPacToolGeometryProperties TGP = lgPpTool.Properties;
                    if (lgInstruction.HasWireArgument)
                    {
                        if (lgInstruction.WireArgumentOn)
                        {
                            this._SearchData = new SearchData(TGP, activePathItem.LgTarget.GetSearchClearDistance(TGP.GasCupClearanceWireSearch), true, TGP.MaxGasCupClearance);
                        }
                        else
                        {
                            this._SearchData = new SearchData(TGP, activePathItem.LgTarget.GetSearchClearDistance(TGP.WireClearanceGasCupSearch), false, TGP.MaxWireClearance);
                        }
                    }
                    else
                    {
                        this._SearchData = new SearchData(TGP, activePathItem.LgTarget.GetSearchClearDistance(TGP.GasCupClearanceWireSearch), true, TGP.MaxGasCupClearance);
                    }
                }
                else
                {
                    this._SearchData = null;
                }

                RsTarget activeTarget = View.ActivePathItem.LgTarget.Target;
                this.Data = new LgTargetMath(activeTarget);
                this.Text = this._Header + ": " + View.ActivePathItem.ItemName;

                // Frame list order is World, the target's work object (using its ObjectFrame),
                // UCS, then Local (using the target's ReferenceFrame). _SelectedRefCoordIndex
                // depends on this order.
                this.refCoordSys = new RefCoordSys();
                this.worldRefCoordSys = new WorldRefCoordSys("World");
                this.ucsRefCoordSys = new UcsRefCoordSys("UCS");
                this.parentRefCoordSys = new ParentRefCoordSys(activeTarget.WorkObject.Name);
                this.parentRefCoordSys.Transform = activeTarget.WorkObject.ObjectFrame;
                this.localRefCoordSys = new LocalRefCoordSys("Local");
                this.localRefCoordSys.Transform = activeTarget.ReferenceFrame;

                this.refCoordSys.Items.Add(this.worldRefCoordSys);
                this.refCoordSys.Items.Add(this.parentRefCoordSys);
                this.refCoordSys.Items.Add(this.ucsRefCoordSys);
                this.refCoordSys.Items.Add(this.localRefCoordSys);

                this.m_RefCoordSystem.RefCoordSys = this.refCoordSys;
                // Restores the frame the user chose for an earlier target.
                this.m_RefCoordSystem.SelectedIndex = this._SelectedRefCoordIndex;

                this.m_RefPosition.InitControl(0, 0, this.refCoordSys);
                this.m_RefPosition.ActivateControl(this._RefPositionPosInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, this.Data.RefMatrix, false);
                this.m_RefPosition.AutoViewCenter = false;

                // The target input gets Data.RefMatrix, matching the later MatrixUpdate calls that
                // pass the reference along with the target.
                this.m_TargetPosition.InitControl(2, 0, this.Data.RefMatrix);
                this.m_TargetPosition.ActivateControl(this._TargetPositionPosInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, this.Data.TargetMatrix, false);
                this.m_TargetPosition.AutoViewCenter = false;

                // Runs before UpdateOutputBoxes so slider 1 has its angle or length limits before
                // its value is written.
                this.EnableControls(this._TargetReferenceType, this._IsCircTarget, this._IsViaTarget);

                this.DeactivateGrapickPickMode();

                // Called while _SetValues is false, so it only fills the controls; it neither
                // enables Apply nor draws indicators.
                this.UpdateOutputBoxes(true, false, -1);
            }
            else
            {
                // For a non-target item, the model is emptied and the controls are locked, but the
                // boxes still refresh to show the empty model.
                this.Data = new LgTargetMath();
                this.Data.SetRefMatrixInvertOfTarget();

                this.DisableControls();

                this.UpdateOutputBoxes(true, false, -1);
            }

            // Applies the enabled states that EnableControls may have just changed.
            this._RefCoordSystem.ActivateSettings();
            this._grReference.ActivateSettings();
            this._grOffset.ActivateSettings();

            //  If the instruction is a range selection stop all settings from beeing made.
            if (View.RangeSelected)
            {
                this.SetControlsAsRangeSelected();
            }

            this.ResumeLayout(true);
            // User edits count only from this point on.
            _SetValues = true;
            // The tool window caption mirrors Text, which holds the header and the item name for a
            // target.
            tw.Caption = this.Text;
        }

        /// <summary>
        /// Clearance distance in SI units for a search target, or 0 when the target is not a search
        /// target.
        /// </summary>
        public double SearchClearDistance
        {
            get
            {
                if (this._SearchData != null)
                {
                    return this._SearchData.ClearDistance;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Stops pick mode, removes the 3D previews and resets both position inputs; Dispose calls
        /// it too.
        /// </summary>
        public void ResetControl()
        {
            DeactivateGrapickPickMode();
            RemoveIndicator();
            
            if (m_RefPosition != null)
            {
                this.m_RefPosition.ResetControl ();
            }
            if (this.m_TargetPosition != null)
            {
                this.m_TargetPosition.ResetControl();
            }
        }

        /// <summary>
        /// Starts with every child enabled, then adjusts them by reference type and applies all
        /// settings at the end. Apply is disabled because nothing has been edited yet.
        /// </summary>
        private void EnableControls(int TargetReferenceType, bool IsCircTarget, bool IsViaTarget)
        {
            ControlSettings cs_RefPosition = new ControlSettings(this.m_RefPosition, true, false);
            ControlSettings cs_RefOrientation = new ControlSettings(this.m_RefOrientation, true, false);
            // Settings objects collect changes so that all of them are applied together after the
            // switch.
            ControlSettings cs_TargetPosition = new ControlSettings(this.m_TargetPosition, true, true);

            ControlSettings cs_lbOrientation = new ControlSettings(this.m_lbOrinetSliders, true, true, ResManager.GetString("LABEL_TEXT_ANGLE_XYS") + " (" + m_AngleQuantity.ActiveMeasuringUnit.DisplayName + ")");
            ControlSettings cs_SliderAngleX = new ControlSettings(this.m_Sliders[0], true, true);
            ControlSettings cs_SliderAngleY = new ControlSettings(this.m_Sliders[1], true, true);
            ControlSettings cs_SliderAngleZ = new ControlSettings(this.m_Sliders[2], true, true);

            ControlSettings cs_Present = new ControlSettings(this.m_Present, true, true);

            this.m_ToolTip.SetToolTip(this.m_Sliders[0], ResManager.GetString("TOOLTIP_SLIDER_ANGLE_X") + " (" + m_AngleQuantity.ActiveMeasuringUnit.DisplayName + ")");
            this.m_ToolTip.SetToolTip(this.m_Sliders[1], ResManager.GetString("TOOLTIP_SLIDER_ANGLE_Y") + " (" + m_AngleQuantity.ActiveMeasuringUnit.DisplayName + ")");
            this.m_ToolTip.SetToolTip(this.m_Sliders[2], ResManager.GetString("TOOLTIP_SLIDER_ANGLE_Z") + " (" + m_AngleQuantity.ActiveMeasuringUnit.DisplayName + ")");

            switch (TargetReferenceType)
            {
                // Type 4 switches on only the offset group; slider 1 keeps its ±π/2 angle range.
                case (int)LgTarget.eTargetReferenceType.ApproachDepart:
                    
                    this.SetSliderAngularLimit(this.m_Sliders[1], System.Math.PI / 2, -System.Math.PI / 2);
                    this._grOffset.Enabled = true;
                    break;

                // Present is disabled for process targets. Via targets keep their angles fixed by
                // disabling all sliders. Other process targets become search targets, where slider
                // 1 sets a clearance and only slider 2 rotates.
                case (int) (eTargetType.Process):
                    
                    cs_Present.Enabled = false;
                    this._grOffset.Enabled = true;

                    if (IsViaTarget)
                    {
                        cs_SliderAngleX.Enabled = false;
                        cs_SliderAngleY.Enabled = false;
                        cs_SliderAngleZ.Enabled = false;
                    }
                    else
                    {
                        cs_SliderAngleX.Visible = false;
                        cs_lbOrientation.Text = ResManager.GetString("LABEL_TEXT_ANGLE_CLEARDIST_SPIN");
                        this.m_ToolTip.SetToolTip(this.m_Sliders[1], ResManager.GetString("TOOLTIP_SLIDER_SEARCH_CLEAR_DIST") + " (" + m_LengthQuantity.ActiveMeasuringUnit.DisplayName + ")");
                        
                        this._grReference.Enabled = true;

                        // Relies on _SearchData, which UpdateControl always sets for a non-via
                        // process target.
                        this.SetSliderLengthLimit(this.m_Sliders[1], this._SearchData.MaxClearance, this._SearchData.MinClearance);
                        // The offset position is disabled because the position comes from the
                        // search geometry instead.
                        cs_TargetPosition.Enabled = false;
                    }


                    break;

                case (int)LgTarget.eTargetReferenceType.Process:
                    this.SetSliderAngularLimit(this.m_Sliders[1], System.Math.PI / 2, -System.Math.PI / 2);
                    this._TargetReferenceType = (int)LgTarget.eTargetReferenceType.Process;
                    this._grReference.Enabled = true;
                    this._grOffset.Enabled = true;
                    break;

                // All other types enable both groups and use an angle range of ±π/2 on slider 1.
                default:
                    this.SetSliderAngularLimit(this.m_Sliders[1], System.Math.PI / 2, -System.Math.PI / 2);
                    this._grReference.Enabled = true;
                    this._grOffset.Enabled = true;
                    break;
            }

            cs_RefPosition.ActivateSettings();
            cs_RefOrientation.ActivateSettings();
            cs_TargetPosition.ActivateSettings();
            cs_lbOrientation.ActivateSettings();
            cs_SliderAngleX.ActivateSettings();
            cs_SliderAngleY.ActivateSettings();
            cs_SliderAngleZ.ActivateSettings();
            cs_Present.ActivateSettings();

            this.m_Apply.Enabled = false;
        }

        /// <summary>
        /// Used for non-target items. The panel title falls back to the plain header, and Present
        /// and Apply stay off.
        /// </summary>
        private void DisableControls()
        {
            this.DeactivateGrapickPickMode();
            this.RemoveIndicator();
            
            this.Text = this._Header;

            this.m_Present.Enabled = false;
            this.m_Apply.Enabled = false;
            this.m_TargetPosition.ShowArrow = false;
        }

        /// <summary>
        /// The panel does not hide itself; it only informs subscribers, and nothing happens if none
        /// are attached.
        /// </summary>
        private void m_Close_Click(object sender, System.EventArgs e)
        {
            System.EventArgs args = new EventArgs();
            if (this.FormEditTargetEvent_HideForm != null)
            {
                this.FormEditTargetEvent_HideForm(this, args);
            }
        }

        /// <summary>
        /// Applying the change is left to ApplyPressed subscribers; the panel only raises the
        /// event.
        /// </summary>
        private void m_Apply_Click(object sender, System.EventArgs e)
        {
            System.EventArgs args = new EventArgs();
            if (this.FormEditTargetEvent_ApplyPressed != null)
            {
                this.FormEditTargetEvent_ApplyPressed(this, args);
            }
        }

        /// <summary>
        /// Copies the global frame of the active tool in the remembered controller and task into
        /// the target. For instruction type 1 it also recomputes the reference, then moves focus to
        /// Apply.
        /// </summary>
        private void m_Present_Click(object sender, System.EventArgs e)
        {
            if (this._SetValues)
            {
                Station station = (Station)Project.ActiveProject;

                // Assumes the active project is a Station and that the stored indices are still
                // valid; otherwise the cast or the indexing throws.
                RsTask activeTask = (RsTask)(station.Irc5Controllers[this._ControllerIndex]).Tasks[this._TaskIndex];

                this.Data.TargetMatrix = activeTask.ActiveTool.Frame.GlobalMatrix;
                if (this._InstructionType == (int)LgTarget.e_InstructionType.Air)
                {
                    this.Data.SetRefMatrixInvertOfTarget();
                }

                this.DeactivateGrapickPickMode();
                this.UpdateOutputBoxes(true, true, -1);
            }
        }

        /// <summary>
        /// A click on a slider stops any 3D pick and refreshes all outputs, which also enables
        /// Apply.
        /// </summary>
        private void Sliders_Click(object sender, System.EventArgs e)
        {
            if (this._SetValues)
            {
                this.DeactivateGrapickPickMode();
                this.UpdateOutputBoxes(true, false, -1);
            }
        }

        /// <summary>
        /// Converts slider values from display units to SI and writes them into Data. Search
        /// targets treat slider 1 as a clearance; other targets treat all three sliders as angles.
        /// </summary>
        private void Sliders_ValueChanged(object sender, System.EventArgs e)
        {
            if (this._SetValues)
            {
                SliderEx Slider = (SliderEx)sender;
                int Tag = (int)Slider.Tag;

                Vector3 AngleXYS = this.Data.AngleXYS;
                if (_SearchData != null)        // The target is a search target.
                {
                    // Slider 1 rebuilds the target as a search point. For example, with
                    // millimetres active a value of 15 becomes 0.015 m, measured from the gas-cup
                    // bottom when UseWire is set, otherwise from the search hit point.
                    if (Tag == 1)
                    {
                        Vector3 FirstPos;
                        if (this._SearchData.UseWire)
                        {
                            FirstPos = this._SearchData.ToolGeometryProperties.BottomOfGasCup;
                        }
                        else
                        {
                            FirstPos = this._SearchData.ToolGeometryProperties.SearchHitPoint;
                        }
                        this._SearchData.ClearDistance = this.m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(this.m_Sliders[1].Value);
                        this.Data.SetAsNormalSearchPoint(FirstPos, this._SearchData.ClearDistance, this._SearchData.ToolGeometryProperties.WireDiameter, this._SearchData.UseWire);
                    }
                    else
                    {
                        // Any other slider writes only the Z angle from slider 2; X and Y keep
                        // Data's current values.
                        AngleXYS.z = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(this.m_Sliders[2].Value);
                        this.Data.SetAngleXYS(AngleXYS);
                    }
                }
                else
                {
                    // With degrees active, a value of 90 on slider 0 becomes π/2 radians for the X
                    // angle.
                    AngleXYS.x = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(this.m_Sliders[0].Value);
                    AngleXYS.y = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(this.m_Sliders[1].Value);
                    AngleXYS.z = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(this.m_Sliders[2].Value);
                    this.Data.SetAngleXYS(AngleXYS);
                }
                // With -1, every slider is rewritten from Data, including the one just moved.
                UpdateOutputBoxes(true, false, -1);
            }
        }

        /// <summary>
        /// Removing a newly created delegate works because delegate equality compares the target
        /// object and the method. The target arrow is hidden whenever pick mode ends.
        /// </summary>
        private void DeactivateGrapickPickMode()
        {
            if (this._GrapickPickModeActive)
            {
                GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
                this._GrapickPickModeActive = false;

                if (this.m_TargetPosition.ShowArrow)
                {
                    this.m_TargetPosition.ShowArrow = false;
                }
            }
        }

        /// <summary>
        /// This subscribes without checking, so callers call DeactivateGrapickPickMode first to
        /// avoid a second subscription.
        /// </summary>
        private void ActivateGrapickPickMode()
        {
            GraphicPicker.GraphicPick += new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
            this._GrapickPickModeActive = true;
        }


        /// <summary>
        /// Acts only while the target arrow is shown. It moves the target to the picked point, ends
        /// pick mode after that one pick, and moves focus to Apply.
        /// </summary>
        private void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
        {
            if (this.m_TargetPosition.ShowArrow)
            {
                // Keeps the input data that is active on the target input, so that later
                // activations reuse it.
                this._TargetPositionPosInputData = this.m_TargetPosition.GetActivePosInputData();
                this.Data.SetTargetMatrixTranslation(e.PickedPosition);

                this.DeactivateGrapickPickMode();

                this.UpdateOutputBoxes(true, true, -1);
            }
        }

        /// <summary>
        /// Restarts pick mode without showing the target arrow.
        /// </summary>
        private void m_RefPosition_SelectPosInput(object r, System.EventArgs e)
        {
            this.DeactivateGrapickPickMode();

            this.ActivateGrapickPickMode();

            this.UpdateOutputBoxes(true, false, -1);
        }

        /// <summary>
        /// A second click while the arrow is shown cancels the pick. Otherwise it shows the arrow
        /// and waits for a 3D pick.
        /// </summary>
        private void m_TargetPosition_SelectPosInput(object r, EventArgs e)
        {
            if (this.m_TargetPosition.ShowArrow)
            {
                this.DeactivateGrapickPickMode();
            }
            else
            {
                this.DeactivateGrapickPickMode();
                this.m_TargetPosition.ShowArrow = true;
                this.ActivateGrapickPickMode();

                this.UpdateOutputBoxes(true, false, -1);
            }
         }

        /// <summary>
        /// Copies the edited reference matrix into Data; the second argument is passed as true.
        /// </summary>
        private void m_RefPosition_ValueChanged(object r, EventArgs e)
        {
            if (this._SetValues)
            {
                this.Data.SetRefMatrix(this.m_RefPosition.Matrix, true);

                this.DeactivateGrapickPickMode();

                this.UpdateOutputBoxes(true, false, -1);
            }
        }

        /// <summary>
        /// Replaces the whole target matrix with the value from the target input.
        /// </summary>
        private void m_TargetPosition_ValueChanged(object r, EventArgs e)
        {
            if (this._SetValues)
            {
                this.Data.TargetMatrix = this.m_TargetPosition.Matrix;
                this.DeactivateGrapickPickMode();

                this.UpdateOutputBoxes(true, false, -1);
            }
        }


        /// <summary>
        /// Writes Data into every control. A user edit, signalled by _SetValues being true on
        /// entry, also enables Apply and moves the indicators. ExcludeSlider skips one slider
        /// index, and -1 writes all three. On return _SetValues is always true, whatever it was on
        /// entry.
        /// </summary>
        private void UpdateOutputBoxes(bool StoreRefMatrix, bool SetFocusToApply, int ExcludeSlider)
        {
            if (this._SetValues)
            {
                this.m_Apply.Enabled = true;
                this.UpdateIndicator();
                if (SetFocusToApply)
                {
                    this.m_Apply.Focus();
                }
            }

            // Lowered while the controls are written so their change events do nothing.
            this._SetValues = false;

            if (StoreRefMatrix)
            {
                this._StoredRefMatrix = this.Data.RefMatrix;
            }

            this.m_RefPosition.MatrixUpdate(this.Data.RefMatrix);
            this.m_TargetPosition.MatrixUpdate(this.Data.TargetMatrix, this.Data.RefMatrix);

            // Shows the reference orientation in the frame chosen in the combo box. It falls back
            // to the raw matrix before the frame list exists.
            Matrix4 SelRefMatrix = this.Data.RefMatrix;
            if (this.refCoordSys != null)
            {
                SelRefMatrix = this.refCoordSys.Current.GetMatrixInReference(null, SelRefMatrix);
            }

                Vector3 sliderRefAngleXYZ = SelRefMatrix.EulerZYX;
                this.m_RefOrientation[0].Value = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(sliderRefAngleXYZ.x);
                this.m_RefOrientation[1].Value = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(sliderRefAngleXYZ.y);
                this.m_RefOrientation[2].Value = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(sliderRefAngleXYZ.z);

            Vector3 sliderTargetAngleXYS = this.Data.AngleXYS;

            // For example, ExcludeSlider 1 writes sliders 0 and 2 but leaves slider 1 as it is.
            if (ExcludeSlider != 0)
            {
                this.m_Sliders[0].Value = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(sliderTargetAngleXYS.x);
            }

            if (ExcludeSlider != 1)
            {
                if (this._SearchData != null)        // The target is a search target.
                {
                    // Search targets show the clearance here; 0.015 m appears as 15 when
                    // millimetres are active.
                    this.m_Sliders[1].Value = this.m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(this._SearchData.ClearDistance);
                }
                else
                {
                    this.m_Sliders[1].Value = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(sliderTargetAngleXYS.y);
                }
            }

            if (ExcludeSlider != 2)
            {
                this.m_Sliders[2].Value = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(sliderTargetAngleXYS.z);
            }

            this._SetValues = true;
        }

        /// <summary>
        /// Creates each indicator on first use and moves it afterwards. The frame is drawn at twice
        /// the configured size and the tool in light green.
        /// </summary>
        private void UpdateIndicator()
        {
            if (this.m_IndicatorReference == null)
            {
                this.m_IndicatorReference = IndicatorObject.CreateIndicator_RefFrame(this.Data.RefMatrix, 2*AppSettings.Global.TemporaryObjectSizes.RefFrame);
            }
            else
            {
                this.m_IndicatorReference.Position = this.Data.RefMatrix;
            }

            if (this.m_IndicatorTool == null)
            {
                this.m_IndicatorTool = IndicatorObject.CreateIndicator_NormalTool(this.Data.TargetMatrix, AppSettings.Global.TemporaryObjectSizes.ModifyToolHeight);
                this.m_IndicatorTool.ObjectColor = System.Drawing.Color.LightGreen;
            }
            else
            {
                this.m_IndicatorTool.Position = this.Data.TargetMatrix;
            }
        }

        /// <summary>
        /// Setting the fields to null makes the next UpdateIndicator create new indicators.
        /// </summary>
        private void RemoveIndicator()
        {
            if (this.m_IndicatorReference != null)
            {
                this.m_IndicatorReference.Remove();
                this.m_IndicatorReference = null;
            }
            if (this.m_IndicatorTool != null)
            {
                this.m_IndicatorTool.Remove();
                this.m_IndicatorTool = null;
            }
        }

        /// <summary>
        /// A change of frame only re-expresses the displayed values. Data, the indicators and the
        /// Apply state stay unchanged.
        /// </summary>
        private void m_RefCoordSystem_SelectionChanged(object sender, EventArgs e)
        {
            if (this._SetValues)
            {
                this.DeactivateGrapickPickMode();

                this._SelectedRefCoordIndex = this.m_RefCoordSystem.SelectedIndex;
                // Lets the reference position boxes redisplay their values for the newly selected
                // frame.
                this.m_RefPosition.UpdateNumTextBoxArray();

                Matrix4 SelRefMatrix = this.Data.RefMatrix;
                if (this.refCoordSys != null)
                {
                    SelRefMatrix = this.refCoordSys.Current.GetMatrixInReference(null, SelRefMatrix);
                }
                Vector3 sliderRefAngleXYZ = SelRefMatrix.EulerZYX;

                this.m_RefOrientation[0].Value = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(sliderRefAngleXYZ.x);
                this.m_RefOrientation[1].Value = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(sliderRefAngleXYZ.y);
                this.m_RefOrientation[2].Value = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(sliderRefAngleXYZ.z);
            }
        }

        /// <summary>
        /// Signature shared by the HideForm and ApplyPressed events.
        /// </summary>
        public delegate void FormEditTargetEventHandler(object r, System.EventArgs e);

        /// <summary>
        /// Named values compared against _TargetReferenceType; EnableControls handles types 4 and 5
        /// through LgTarget.eTargetReferenceType.
        /// </summary>
        private enum eTargetType
        {
            Default = 0,
            Process = 1,
            Air = 2
        };
    }
}
