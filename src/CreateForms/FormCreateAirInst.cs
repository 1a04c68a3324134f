/*
 * Lets the user place a non-cutting move target for the active path item, either by picking in the
 * 3D graphics or by typing a position, and keeps the result in the public LgTargetMath Data as a
 * target matrix plus a reference matrix whose Z and X directions can be reset by two vector
 * inputs. UpdateControl must run first: it binds the task, tool, work object and reference frames,
 * fills the process list, seeds Data from the active tool's frame and subscribes to the static
 * GraphicPicker.GraphicPick event. Picks and typed edits all write into Data.
 * UpdateNumTextBoxArrays then writes Data back into the text boxes and moves the on-screen marker,
 * with _SetValues false so those writes don't loop back into Data. Apply, Cancel and Auto OK only
 * raise ApplyPressed or HideForm, and DeactivateControl removes the marker and the pick
 * subscription.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;

using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;

namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms
{
    /// <summary>
    /// Summary description for FormCreateAirInst.
    /// </summary>
    public class FormCreateAirInst : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label m_lbActiveProcess;
        private System.Windows.Forms.ImageList m_FormImages;
        private System.Windows.Forms.ComboBox m_ActiveProcess;
        private System.Windows.Forms.Button m_Cancel;
        private System.Windows.Forms.Button m_Apply;
        private System.Windows.Forms.GroupBox m_DataInput;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_lbRefCoordSystem;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox m_RefCoordSystem;
        // ------------------------ Reference data ---------------
        private RefCoordSys refCoordSys;
        private WorldRefCoordSys worldRefCoordSys;
        private UcsRefCoordSys ucsRefCoordSys;
        private ParentRefCoordSys parentRefCoordSys;
        /// <summary>
        /// Index into refCoordSys.Items, which UpdateControl fills as World, then the active work
        /// object, then UCS. It survives later UpdateControl calls, so the panel reopens in the
        /// frame last chosen.
        /// </summary>
        private int _SelectedRefCoordIndex = 0;             // Selected reference coordinate system
        // -------------------------------------------------------
        private PosInputData _Ref_Z_VectInputData;
        private PosInput m_Ref_Z_Vector;
        private PosInputData _Ref_X_VectInputData;
        private PosInput m_Ref_X_Vector;
        /// <summary>
        /// Selection and snap modes for position picking. The pick handler copies the picker's
        /// current modes back here, so the next activation restores them.
        /// </summary>
        private PosInputData airPosInputData;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray m_PosInput;
        private System.Windows.Forms.Label m_Arrow;
        /// <summary>
        /// False while UpdateControl rebuilds the panel, so setting the reference combo box there
        /// doesn't overwrite _SelectedRefCoordIndex or redraw from half-set data.
        /// </summary>
        private bool _ActivationComplete = false;

        private System.Windows.Forms.Cursor m_pickCursor = null;
        private GraphicControl m_GraphicControl = null;
        /// <summary>
        /// Gates the text box and vector ValueChanged handlers. It is false while
        /// UpdateNumTextBoxArrays writes values and before that method first runs, so only user
        /// edits reach Data.
        /// </summary>
        private bool _SetValues = false;

        private RsTask _Task = null;
        public event FormCreateAirInstEventHandler HideForm;                // Event Hide form
        public event FormCreateAirInstEventHandler ApplyPressed;            // Event apply presses

        // ----------------------------------------------------
        private Quantity m_LengthQuantity = Quantity.Length;
        /// <summary>
        /// Holds the valid air templates in the same order as m_ActiveProcess.Items, so a combo
        /// index also indexes this list.
        /// </summary>
        private ArrayList _validProcessTemplates = new ArrayList();
        /// <summary>
        /// Marker showing Data.TargetMatrix in the graphics. It is created on first display, then
        /// only moved, and DeactivateControl removes it.
        /// </summary>
        private IndicatorObject m_Indicator = null;
        private Button m_Present;

        /// <summary>
        /// Target and reference matrices that position picks, typed coordinates and both vector
        /// inputs edit. SetInputDataAsActiveTool replaces the whole object.
        /// </summary>
        public LgTargetMath Data;

        private string _Header;                             // Header of the window
        /// <summary>
        /// Last process combo index. UpdateControl resets it to 0 when it is past the new item
        /// count.
        /// </summary>
        private int _SelectedIndexLast = 0;
        private CheckBox m_AutoOk;
        private ToolTip m_ToolTip;
        private Point _StartLocation = new Point(0, 0);

        /// <summary>
        /// True while GraphicPicker_GraphicPick is hooked to the static GraphicPicker.GraphicPick
        /// event, so DeactivateGrapickPickMode unhooks only once.
        /// </summary>
        private bool _GrapickPickModeActive = false;
        public bool FormVisible = false;

        private ItemListView _view;
        private PpBrowser browser;

        public delegate void FormCreateAirInstEventHandler(object r, EventArgs e);

        public FormCreateAirInst(string Header, Point StartLocation)
        {
            // Takes the first control of the browser tool window as a PpBrowser. The surface and
            // path node lookups behind SelectedApplicationTemplate go through it.
            browser = ((Window)MainClass.BrowserToolWindow).Control.Controls[0] as PpBrowser;
            _Header = Header;
            _StartLocation = StartLocation;
            // BuildControls adds controls to and positions the designer-created ones, so it must
            // run after InitializeComponent.
            InitializeComponent();
            BuildControls();

            LoadPickCursor();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Runs before component disposal, so the marker is removed and the handler leaves the
            // static pick event, which would otherwise keep calling into this panel.
            DeactivateControl();
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateAirInst));
            this.m_lbActiveProcess = new System.Windows.Forms.Label();
            this.m_FormImages = new System.Windows.Forms.ImageList(this.components);
            this.m_ActiveProcess = new System.Windows.Forms.ComboBox();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_Apply = new System.Windows.Forms.Button();
            this.m_DataInput = new System.Windows.Forms.GroupBox();
            this.m_Arrow = new System.Windows.Forms.Label();
            this.m_lbRefCoordSystem = new System.Windows.Forms.Label();
            this.m_Present = new System.Windows.Forms.Button();
            this.m_DataInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lbActiveProcess
            // 
            this.m_lbActiveProcess.AutoSize = true;
            this.m_lbActiveProcess.Location = new System.Drawing.Point(8, 8);
            this.m_lbActiveProcess.Name = "m_lbActiveProcess";
            this.m_lbActiveProcess.Size = new System.Drawing.Size(77, 13);
            this.m_lbActiveProcess.TabIndex = 1;
            this.m_lbActiveProcess.Text = "Active process";
            this.m_lbActiveProcess.Visible = false;
            // 
            // m_FormImages
            // 
            this.m_FormImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_FormImages.ImageStream")));
            this.m_FormImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_FormImages.Images.SetKeyName(0, "");
            this.m_FormImages.Images.SetKeyName(1, "");
            this.m_FormImages.Images.SetKeyName(2, "");
            this.m_FormImages.Images.SetKeyName(3, "");
            // 
            // m_ActiveProcess
            // 
            this.m_ActiveProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ActiveProcess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ActiveProcess.Location = new System.Drawing.Point(8, 32);
            this.m_ActiveProcess.Name = "m_ActiveProcess";
            this.m_ActiveProcess.Size = new System.Drawing.Size(376, 21);
            this.m_ActiveProcess.TabIndex = 2;
            this.m_ActiveProcess.Visible = false;
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.Location = new System.Drawing.Point(304, 259);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(75, 24);
            this.m_Cancel.TabIndex = 7;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
            // 
            // m_Apply
            // 
            this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Apply.Location = new System.Drawing.Point(224, 259);
            this.m_Apply.Name = "m_Apply";
            this.m_Apply.Size = new System.Drawing.Size(75, 24);
            this.m_Apply.TabIndex = 6;
            this.m_Apply.Text = "Apply";
            this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
            // 
            // m_DataInput
            // 
            this.m_DataInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DataInput.Controls.Add(this.m_Arrow);
            this.m_DataInput.Controls.Add(this.m_lbRefCoordSystem);
            this.m_DataInput.Location = new System.Drawing.Point(8, 64);
            this.m_DataInput.Name = "m_DataInput";
            this.m_DataInput.Size = new System.Drawing.Size(376, 144);
            this.m_DataInput.TabIndex = 3;
            this.m_DataInput.TabStop = false;
            this.m_DataInput.Text = "Data input";
            // 
            // m_Arrow
            // 
            this.m_Arrow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Arrow.ImageIndex = 2;
            this.m_Arrow.ImageList = this.m_FormImages;
            this.m_Arrow.Location = new System.Drawing.Point(328, 72);
            this.m_Arrow.Name = "m_Arrow";
            this.m_Arrow.Size = new System.Drawing.Size(32, 16);
            this.m_Arrow.TabIndex = 4;
            this.m_Arrow.Click += new System.EventHandler(this.m_Arrow_Click);
            // 
            // m_lbRefCoordSystem
            // 
            this.m_lbRefCoordSystem.AutoSize = true;
            this.m_lbRefCoordSystem.Location = new System.Drawing.Point(8, 16);
            this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
            this.m_lbRefCoordSystem.Size = new System.Drawing.Size(57, 13);
            this.m_lbRefCoordSystem.TabIndex = 0;
            this.m_lbRefCoordSystem.Text = "Reference";
            // 
            // m_Present
            // 
            this.m_Present.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Present.Location = new System.Drawing.Point(144, 259);
            this.m_Present.Name = "m_Present";
            this.m_Present.Size = new System.Drawing.Size(75, 24);
            this.m_Present.TabIndex = 5;
            this.m_Present.Text = "Present";
            this.m_Present.Click += new System.EventHandler(this.m_Present_Click);
            // 
            // FormCreateAirInst
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.m_Present);
            this.Controls.Add(this.m_DataInput);
            this.Controls.Add(this.m_Apply);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_ActiveProcess);
            this.Controls.Add(this.m_lbActiveProcess);
            this.Name = "FormCreateAirInst";
            this.Size = new System.Drawing.Size(392, 291);
            this.m_DataInput.ResumeLayout(false);
            this.m_DataInput.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Build control

        /// <summary>
        /// Creates the numeric position row, the hidden Z and X vector inputs, the reference combo
        /// box and the Auto OK box. It then lays everything out top to bottom from a running height
        /// h with an 8-pixel margin and wires the change events.
        /// </summary>
        private void BuildControls()
        {
            this.SuspendLayout();
            m_PosInput = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
            m_Ref_Z_Vector = new PosInput(0, 2);
            m_Ref_X_Vector = new PosInput(1, 0);
            m_Ref_Z_Vector.Visible = false;
            m_Ref_X_Vector.Visible = false;
            m_RefCoordSystem = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox();
            // 
            // m_PosInput
            // 
            this.m_PosInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_PosInput.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.None;
            this.m_PosInput.LabelText = null;
            this.m_PosInput.Location = new System.Drawing.Point(16, 56);
            this.m_PosInput.Name = "m_PosInput";
            this.m_PosInput.NumTextBoxes = 3;
            this.m_PosInput.ShowLabel = true;
            this.m_PosInput.Size = new System.Drawing.Size(312, 34);
            this.m_PosInput.TabIndex = 3;
            this.m_PosInput.Text = "numericTextBoxArray1";
            this.m_PosInput.VerticalLayout = false;
            // 
            // m_RefCoordSystem
            // 
            this.m_RefCoordSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefCoordSystem.GraphicalFrameSize = 0.25;
            this.m_RefCoordSystem.GraphicalFrameWidth = 5;
            this.m_RefCoordSystem.Location = new System.Drawing.Point(16, 32);
            this.m_RefCoordSystem.Name = "m_RefCoordSystem";
            this.m_RefCoordSystem.RefCoordSys = null;
            this.m_RefCoordSystem.ShowGraphicalFrame = true;
            this.m_RefCoordSystem.Size = new System.Drawing.Size(352, 21);
            this.m_RefCoordSystem.TabIndex = 1;
            this.m_RefCoordSystem.Text = "referenceComboBox1";
            this.m_RefCoordSystem.Click += new System.EventHandler(this.m_RefCoordSystem_Click);

            this.m_DataInput.Controls.Add(this.m_PosInput);
            this.m_DataInput.Controls.Add(this.m_Ref_Z_Vector);
            this.m_DataInput.Controls.Add(this.m_Ref_X_Vector);
            this.m_DataInput.Controls.Add(this.m_RefCoordSystem);

            m_ToolTip = new ToolTip(components);
            m_AutoOk = new CheckBox();
            m_AutoOk.AutoSize = true;
            m_AutoOk.Location = new System.Drawing.Point(8, 261);
            m_AutoOk.Name = "m_AutoOk";
            m_AutoOk.Size = new System.Drawing.Size(66, 17);
            m_AutoOk.TabIndex = 4;
            m_AutoOk.Text = "Auto OK";
            m_AutoOk.UseVisualStyleBackColor = true;
            this.Controls.Add(this.m_AutoOk);

            airPosInputData = new PosInputData(ResManager.GetString("LABEL_TEXT_POSITION"),
                                                       string.Empty, 16, 0, false, true);

            // l is the left margin. h holds the top of the next control, first in this panel and
            // then inside m_DataInput.
            int l = 8;
            int w, h;

            Size _FormSize = this.ClientSize;
            w = _FormSize.Width - 2 * l;
            h = 0;

            h += 4;
            m_DataInput.Location = new Point(l, h);
            m_DataInput.Width = w;

            Size _m2 = m_DataInput.ClientSize;
            w = _m2.Width - 2 * l;
            h = 16;

            m_lbRefCoordSystem.Location = new Point(l, h);
            h += m_lbRefCoordSystem.Height;
            m_RefCoordSystem.Location = new Point(l, h);
            m_RefCoordSystem.Width = w;
            h += m_RefCoordSystem.Height + 4;
            m_PosInput.Location = new Point(l, h);
            m_PosInput.Width = w - 16;
            m_PosInput.LabelText = ResManager.GetString("LABEL_TEXT_POSITION") + " (" +
                                                m_LengthQuantity.ActiveMeasuringUnit.DisplayName + ")";
            h += m_PosInput.Height;
            m_Arrow.Size = new Size(16, 16);
            // Puts the pick arrow at the right end of the position row, 4 pixels above its bottom
            // edge, in the 16 pixels left free by the narrower m_PosInput.
            m_Arrow.Location = new Point(l + w - m_Arrow.Width, h - m_Arrow.Height - 4);
            m_Arrow.ImageIndex = 2;


            h += 4;
            // The Z and X vector inputs share one location and start hidden. They sit below the
            // position row, but h isn't advanced for them.
            m_Ref_Z_Vector.Location = new Point(l, h);
            m_Ref_Z_Vector.Width = w;
            m_Ref_Z_Vector.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_Ref_Z_Vector.AutoViewCenter = false;
            _Ref_Z_VectInputData = new PosInputData(ResManager.GetString("LABEL_TEXT_POSITION"),
                InterfaceHelper.TextVectorIndex(2) + " " + InterfaceHelper.Textvector, 16, 0, false, false, true);
            m_Ref_Z_Vector.SelectPosInput += new PosInput.PosInputEventHandler(this.m_Ref_Z_Vector_SelectPosInput);
            m_Ref_Z_Vector.ValueChanged += new PosInput.PosInputEventHandler(this.m_Ref_Z_Vector_ValueChanged);

            m_Ref_X_Vector.Location = new Point(l, h);
            m_Ref_X_Vector.Width = w;
            m_Ref_X_Vector.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_Ref_X_Vector.AutoViewCenter = false;
            _Ref_X_VectInputData = new PosInputData(ResManager.GetString("LABEL_TEXT_POSITION"),
                InterfaceHelper.TextVectorIndex(0) + " " + InterfaceHelper.Textvector, 0, 0, false, false, true);
            m_Ref_X_Vector.SelectPosInput += new PosInput.PosInputEventHandler(this.m_Ref_X_Vector_SelectPosInput);
            m_Ref_X_Vector.ValueChanged += new PosInput.PosInputEventHandler(this.m_Ref_X_Vector_ValueChanged);

            // Ends the group box at h, just under the position row, since the vector inputs are
            // hidden.
            m_DataInput.ClientSize = new Size(m_DataInput.ClientSize.Width, h);

            InterfaceHelper.DefineButton(m_Cancel, 1);
            InterfaceHelper.DefineButton(m_Apply, 12);
            InterfaceHelper.DefineButton(m_Present, 6);

            // Below the group box comes Auto OK, then the buttons laid out right to left: Cancel
            // flush with the group box's right edge, then Apply and Present, each 4 pixels left of
            // the previous button.
            h = m_DataInput.Top + m_DataInput.Height + 4;

            m_AutoOk.Location = new Point(m_DataInput.Left, h);
            h = m_AutoOk.Top + m_AutoOk.Height;

            m_Cancel.Location = new Point(m_DataInput.Left + m_DataInput.Width - m_Cancel.Width, h);
            m_Apply.Location = new Point(m_Cancel.Left - m_Apply.Width - 4, m_Cancel.Top);
            m_Present.Location = new Point(m_Apply.Left - m_Present.Width - 4, m_Apply.Top);

            // Height ends at the button row plus InterfaceHelper.BottomBorder; width is taken from
            // MinimumSize.
            this.ClientSize = new Size(this.MinimumSize.Width, m_Cancel.Top + m_Cancel.Height + InterfaceHelper.BottomBorder);

            // Wired after layout. The handler still waits for _ActivationComplete before it
            // records a selection.
            m_RefCoordSystem.SelectionChanged += new System.EventHandler(this.m_RefCoordSystem_SelectionChanged);

            m_DataInput.Visible = true;

            // Both ValueChanged and Validated of each coordinate box lead to UpdateMatrix, gated
            // by _SetValues.
            m_PosInput[0].ValueChanged += new System.EventHandler(this.m_PosInput_ValueChanged);
            m_PosInput[1].ValueChanged += new System.EventHandler(this.m_PosInput_ValueChanged);
            m_PosInput[2].ValueChanged += new System.EventHandler(this.m_PosInput_ValueChanged);
            m_PosInput[0].Validated += new System.EventHandler(this.m_PosInput_Validated);
            m_PosInput[1].Validated += new System.EventHandler(this.m_PosInput_Validated);
            m_PosInput[2].Validated += new System.EventHandler(this.m_PosInput_Validated);

            m_AutoOk.Text = ResManager.GetString("LABEL_TEXT_AUTO_OK");
            m_ToolTip.SetToolTip(m_AutoOk, ResManager.GetString("TOOLTIP_AUTO_OK"));

            this.Location = new System.Drawing.Point(0, 0);
            this.Dock = DockStyle.Fill;
            this.ResumeLayout(true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Resolves the air template for the active path. It finds the path's tree node in the
        /// browser by controller, task, module and path name, and reads the application property
        /// named by its NodePathProcedure. It falls back to the default property when none is found
        /// and returns that property's Air template. It reads _view, so UpdateControl must have
        /// run.
        /// </summary>
        public ApplicationTemplate SelectedApplicationTemplate
        {
            get
            {
                Station station = Project.ActiveProject as Station;
                RsTask task = station.Irc5Controllers[_view.ControllerIndex].Tasks[_view.TaskIndex];
                PathItem pathItem = _view.ActivePathItem;
                LgTask Task = new LgTask(task);

                LgPath path = new LgPath(pathItem.PathProcedure);

                TreeNode surfaceNode = GetSurfaceNode(_view.ControllerIndex, _view.TaskIndex, path.Path.ModuleName);
                TreeNode pathNode = GetPathNode(_view.ControllerIndex, _view.TaskIndex, surfaceNode, path.Path.Name);

                NodePathProcedure node_PathProcedure = pathNode.Tag as NodePathProcedure;
                ApplicationProperty ApplianceProperty = null;

                if (node_PathProcedure != null)
                {
                    ApplianceProperty = ApplicationProperty.GetApplicationProperty(task, node_PathProcedure.LgPath.ApplicationPropertyName);
                }
                if (ApplianceProperty == null)
                {
                    ApplianceProperty = ApplicationProperty.GetDefaultApplicationProperty();
                }

                return ApplianceProperty.ApplicationData.Air;
            }
        }

        /// <summary>
        /// Reports the Apply button state. This panel itself never disables Apply.
        /// </summary>
        public bool ApplyEnabled
        {
            get
            {
                return m_Apply.Enabled;
            }
        }

        #endregion

        private TreeNode GetSurfaceNode(int controllerIndex, int taskIndex, string surfaceName)
        {
            return browser.GetSurfaceNodeByName(controllerIndex, taskIndex, surfaceName);
        }

        private TreeNode GetPathNode(int controllerIndex, int taskIndex, TreeNode surfaceNode, string pathName)
        {
            return browser.GetPathNodeByName(controllerIndex, taskIndex, pathName);
        }

        /// <summary>
        /// Prepares the panel for the path item in View. It binds task, work object and tool,
        /// builds the reference frames, fills the process list, seeds Data from the tool, activates
        /// the vector inputs and starts position picking. The steps are ordered because later steps
        /// read Data and refCoordSys.
        /// </summary>
        public void UpdateControl(ItemListView View, ToolWindow tw)
        {
            _view = View;
            // Cleared first, so the SelectedIndex set below is not taken as a user choice.
            // DeactivateControl drops the old marker and pick hook, so ActivateGrapickPickMode
            // below doesn't subscribe a second time.
            _ActivationComplete = false;
            DeactivateControl();

            Text = _Header + " " + InterfaceHelper.TextAfter + ": " + View.ActivePathItem.ItemName;

            Station Station = (Station)Project.ActiveProject;
            _Task = Station.Irc5Controllers[View.ControllerIndex].Tasks[View.TaskIndex];

            LgTask Task = new LgTask(_Task);
            Station.ActiveTask = Task.Task;

            // Work object and tool are made active only when the names in View resolve. Otherwise
            // the task keeps its current ones, and the reference frame and Data below use whatever
            // is active.
            RsWorkObject workObject = Task.FindWorkObject(View.WorkObjectName);
            if (workObject != null)
            {
                Station.ActiveTask.ActiveWorkObject = workObject;
            }
            RsToolData toolData = Task.FindToolData(View.ToolDataName);
            if (toolData != null)
            {
                Station.ActiveTask.ActiveTool = toolData;
            }

            // References
            refCoordSys = new RefCoordSys();
            // Item order fixes the meaning of _SelectedRefCoordIndex: 0 is World, 1 is the active
            // work object with its object frame as transform, and 2 is UCS.
            worldRefCoordSys = new WorldRefCoordSys("World");
            ucsRefCoordSys = new UcsRefCoordSys("UCS");
            parentRefCoordSys = new ParentRefCoordSys(Station.ActiveTask.ActiveWorkObject.Name);
            parentRefCoordSys.Transform = Station.ActiveTask.ActiveWorkObject.ObjectFrame;
            refCoordSys.Items.Add(worldRefCoordSys);
            refCoordSys.Items.Add(parentRefCoordSys);
            refCoordSys.Items.Add(ucsRefCoordSys);
            m_RefCoordSystem.RefCoordSys = refCoordSys;
            m_RefCoordSystem.SelectedIndex = _SelectedRefCoordIndex;

            m_GraphicControl = GetGraphicControl();
            // Refilling the combo box can shrink it, hence the index clamp below.
            pvAddRsInstructionTemplates(_Task);

            if (_SelectedIndexLast >= m_ActiveProcess.Items.Count)
            {
                _SelectedIndexLast = 0;
            }

            if (m_ActiveProcess.Items.Count > 0)
            {
                m_ActiveProcess.SelectedIndex = _SelectedIndexLast;
            }

            // Seeds Data from the active tool's global frame. This must precede ActivateControl,
            // which reads Data.RefMatrix.
            SetInputDataAsActiveTool();

            m_Ref_Z_Vector.InitControl(0, 0, refCoordSys);
            m_Ref_Z_Vector.ActivateControl(_Ref_Z_VectInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, 2, false);
            m_Ref_X_Vector.InitControl(0, 0, refCoordSys);
            m_Ref_X_Vector.ActivateControl(_Ref_X_VectInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, 0, false);

            // activate graphical pick
            m_GraphicControl.Picker.SelectionMode = (SelectionModes)airPosInputData.SelectionMode;
            // Starts in position-pick mode with the last used selection and snap modes and the
            // cross cursor.
            m_GraphicControl.Picker.SnapMode = (SnapMode)airPosInputData.SnapMode;
            m_Arrow.ImageIndex = (int)e_FormImages.Selected;
            m_GraphicControl.Cursor = m_pickCursor;
            ActivateGrapickPickMode();
            // Shows the starting values and places the marker. _ActivationComplete is set only
            // after this.
            UpdateNumTextBoxArrays();
            _ActivationComplete = true;
            tw.Caption = Text;
        }

        /// <summary>
        /// Undoes the graphic side of UpdateControl. m_Indicator is nulled and picking is guarded
        /// by a flag, so a second call leaves those alone.
        /// </summary>
        public void DeactivateControl()
        {
            if (m_Indicator != null)
            {
                m_Indicator.Remove();
                m_Indicator = null;
            }
            DeactivateGrapickPickMode();

            if (m_Ref_Z_Vector != null)
            {
                m_Ref_Z_Vector.ResetControl();
            }
            if (m_Ref_X_Vector != null)
            {
                m_Ref_X_Vector.ResetControl();
            }
        }

        /// <summary>
        /// Cancel only raises HideForm, and only if it has subscribers.
        /// </summary>
        private void m_Cancel_Click(object sender, System.EventArgs e)
        {
            EventArgs r = new EventArgs();
            if (HideForm != null)
            {
                HideForm(this, r);
            }
        }

        private void m_Apply_Click(object sender, System.EventArgs e)
        {
            SendApplyClicked();
        }

        private void m_RefCoordSystem_Click(object sender, System.EventArgs e)
        {
        }

        private void m_RefCoordSystem_SelectionChanged(object sender, System.EventArgs e)
        {
            if (_ActivationComplete)
            {
                // Remembered for the next UpdateControl. The boxes are redrawn in the new frame
                // while Data stays unchanged.
                _SelectedRefCoordIndex = m_RefCoordSystem.SelectedIndex;
                UpdateNumTextBoxArrays();
            }
        }

        /// <summary>
        /// Toggles position picking. Turning it on first unhooks any active pick, which also hides
        /// a shown Z or X arrow, so only one pick target is live. Turning it off sets the arrow to
        /// NotSelected and restores the default cursor.
        /// </summary>
        private void m_Arrow_Click(object sender, System.EventArgs e)
        {
            if (m_Arrow.ImageIndex == (int)e_FormImages.NotSelected)
            {
                // activate pick mode
                DeactivateGrapickPickMode();
                m_Arrow.ImageIndex = (int)e_FormImages.Selected;
                m_GraphicControl.Picker.SelectionMode = (SelectionModes)airPosInputData.SelectionMode;
                m_GraphicControl.Picker.SnapMode = (SnapMode)airPosInputData.SnapMode;
                m_GraphicControl.Cursor = m_pickCursor;
                ActivateGrapickPickMode();
            }
            else
            {
                DeactivateGrapickPickMode();
            }
        }

        /// <summary>
        /// Routes one graphics pick by the active target. With the arrow Selected it places the
        /// target; otherwise it sets the Z or X reference direction of whichever vector input shows
        /// its arrow. It then redraws and, with Auto OK checked, raises ApplyPressed. Any exception
        /// is logged under the task name instead of being thrown.
        /// </summary>
        private void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
        {
            try
            {
                if (m_Arrow.ImageIndex == (int)e_FormImages.Selected)
                {
                    // Each position pick starts over from the active tool's frame, discarding
                    // earlier picks and vector edits.
                    SetInputDataAsActiveTool();
                    airPosInputData.SelectionMode = (int)m_GraphicControl.Picker.SelectionMode;
                    airPosInputData.SnapMode = (int)m_GraphicControl.Picker.SnapMode;

                    if (e.PickedObject is Face)
                    {
                        LgPpFace face = new LgPpFace((Face)e.PickedObject);
                        // If no normal is found at the picked point, the target is not moved, but
                        // Data has already been reset to the tool frame above.
                        if (face.UpdateNormalVector(e.PickedPosition))
                        {
                            Data.SetTargetMatrixTranslation(e.PickedPosition);
                            Data.SetRefMatrixInvertOfTarget();
                            // The target moves to the point, the reference becomes its inverse,
                            // and the reference Z is turned onto the face normal.
                            Data.SetRefMatrixZ_Vector(face.NormalVector, true);
                        }
                    }
                    else
                    {
                        // Non-face picks, including a null PickedObject, only move the target, so
                        // its orientation stays that of the tool.
                        Data.SetTargetMatrixTranslation(e.PickedPosition);
                        Data.SetRefMatrixInvertOfTarget();
                    }
                }
                else
                {
                    if (m_Ref_Z_Vector.ShowArrow)
                    {
                        // With SelectFace set, a pick that hits no face is ignored: no redraw and
                        // no Auto OK.
                        if (m_Ref_Z_Vector.SelectFace && (e.PickedObject == null)) return;
                        if (m_Ref_Z_Vector.SelectFace && !(e.PickedObject is Face)) return;

                        // Keeps the vector input's active data, so the next UpdateControl
                        // reactivates it with the same settings.
                        _Ref_Z_VectInputData = m_Ref_Z_Vector.GetActivePosInputData();
                        if (e.PickedObject is Face)
                        {
                            LgPpFace face = new LgPpFace((Face)e.PickedObject);
                            if (face.UpdateNormalVector(e.PickedPosition))
                            {
                                Data.SetRefMatrixZ_Vector(face.NormalVector, true);
                            }
                        }
                        else
                        {
                            // The direction runs from the reference origin to the picked point.
                            // For example, origin (0.1, 0, 0) and pick (0.1, 0, 0.3) give (0, 0,
                            // 0.3), normalized to (0, 0, 1). A pick exactly at the origin has
                            // length 0 and is ignored.
                            Vector3 zvector = e.PickedPosition.Subtract(Data.RefMatrix.Translation);
                            if (zvector.Length() > 0.0)
                            {
                                zvector.Normalize();
                                Data.RotateRefMatrix_Around_X_To_Vector(zvector, true);
                            }
                        }
                    }
                    else if (m_Ref_X_Vector.ShowArrow)
                    {
                        if (m_Ref_X_Vector.SelectFace && (e.PickedObject == null)) return;
                        if (m_Ref_X_Vector.SelectFace && !(e.PickedObject is Face)) return;

                        _Ref_X_VectInputData = m_Ref_X_Vector.GetActivePosInputData();
                        if (e.PickedObject is Face)
                        {
                            LgPpFace face = new LgPpFace((Face)e.PickedObject);
                            if (face.UpdateNormalVector(e.PickedPosition))
                            {
                                Data.SetRefMatrixX_Vector(face.NormalVector, true);
                            }
                        }
                        else
                        {
                            // Uses the same direction rule as for Z. Here the target is turned
                            // about its Z axis toward that direction and the reference is rebuilt
                            // as the target's inverse, instead of the reference being rotated
                            // directly.
                            Vector3 xvector = e.PickedPosition.Subtract(Data.RefMatrix.Translation);
                            if (xvector.Length() > 0.0)
                            {
                                xvector.Normalize();
                                Data.RotateTargetMatrix_Around_Z_To_Vector(xvector);
                                Data.SetRefMatrixInvertOfTarget();
                            }
                        }
                    }
                }
                // Runs for every accepted pick, so the marker and boxes match Data before Auto OK
                // sends Apply.
                UpdateNumTextBoxArrays();
                if (m_AutoOk.Checked)
                {
                    SendApplyClicked();
                }
            }
            catch (Exception err)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, _Task.Name + ": Create air instruction.", err.Message);
            }
        }

        /// <summary>
        /// Typed coordinates reach Data only when _SetValues is true, that is, not while
        /// UpdateNumTextBoxArrays is writing them.
        /// </summary>
        private void m_PosInput_ValueChanged(object sender, System.EventArgs e)
        {
            if (_SetValues)
            {
                UpdateMatrix();
            }
        }

        private void m_PosInput_Validated(object sender, System.EventArgs e)
        {
            if (_SetValues)
            {
                UpdateMatrix();
            }
        }

        private void m_Ref_Z_Vector_ValueChanged(object r, System.EventArgs e)
        {
            if (_SetValues)
            {
                // Takes the face normal held by the vector input as the new reference Z.
                // UpdateNumTextBoxArrays clears _SetValues while it writes, so any ValueChanged
                // raised during that update is ignored.
                Data.SetRefMatrixZ_Vector(m_Ref_Z_Vector.FaceNormal, true);
                UpdateNumTextBoxArrays();
            }
        }

        /// <summary>
        /// Toggles picking for the Z direction. A second select turns it off. Otherwise the current
        /// pick target, position or X, is dropped before Z's arrow is shown and picking is hooked
        /// again, so the pick handler sees only one active target.
        /// </summary>
        private void m_Ref_Z_Vector_SelectPosInput(object r, System.EventArgs e)
        {
            if (m_Ref_Z_Vector.ShowArrow)
            {
                DeactivateGrapickPickMode();
            }
            else
            {
                DeactivateGrapickPickMode();
                m_Ref_Z_Vector.ShowArrow = true;
                ActivateGrapickPickMode();
            }
        }

        private void m_Ref_X_Vector_ValueChanged(object r, System.EventArgs e)
        {
            if (_SetValues)
            {
                Data.SetRefMatrixX_Vector(m_Ref_X_Vector.FaceNormal, true);
                UpdateNumTextBoxArrays();
            }
        }

        /// <summary>
        /// Same toggle as for the Z vector, applied to X.
        /// </summary>
        private void m_Ref_X_Vector_SelectPosInput(object r, System.EventArgs e)
        {
            if (m_Ref_X_Vector.ShowArrow)
            {
                DeactivateGrapickPickMode();
            }
            else
            {
                DeactivateGrapickPickMode();
                m_Ref_X_Vector.ShowArrow = true;
                ActivateGrapickPickMode();
            }
        }

        private void LoadPickCursor()
        {
            try
            {
                // Both the normal path and the error path end with the cross cursor.
                m_pickCursor = Cursors.Cross;
            }
            catch (Exception e)
            {
                MainClass.OutputLogDebug("PosInput", "LoadPickCursor " + e.Message);
                m_pickCursor = Cursors.Cross;
            }
        }

        /// <summary>
        /// Indices into m_FormImages. m_Arrow shows NotSelected (2) or Selected (3), and that index
        /// is what the pick handler tests to decide whether a pick places the target.
        /// </summary>
        private enum e_FormImages
        {
            NotNailed = 0,
            Nailed,
            NotSelected,
            Selected
        }

        /// <summary>
        /// Add all valid air instruction templates of the task's process definitions to the process combo box.
        /// </summary>
        private void pvAddRsInstructionTemplates(RsTask Task)
        {
            // Rebuilds both lists together. Definitions named MoveAbs and private ones are
            // skipped. Every template of the rest yields a Joint and then a Linear air candidate,
            // each kept only if it is valid for the task. For example, a definition with templates
            // A and B, all valid, adds A Joint, A Linear, B Joint, B Linear.
            _validProcessTemplates.Clear();
            m_ActiveProcess.Items.Clear();
            foreach (RsProcessDefinition rsProcessDefinition in Task.ProcessDefinitions)
            {
                if (rsProcessDefinition.Name != "MoveAbs" && !ObjAttributes.RsProcessDefinitionIsPrivate(rsProcessDefinition))
                {
                    foreach (RsProcessTemplate rsProcessTemplate in rsProcessDefinition.ProcessTemplates)
                    {
                        ApplicationTemplate temp = new ApplicationTemplate(rsProcessDefinition.Name, rsProcessDefinition.Name,
                            rsProcessTemplate.Name,
                            MotionType.Joint, LgTarget.e_InstructionType.Air);

                        if (temp.IsValid(Task))
                        {
                            _validProcessTemplates.Add(temp);
                            m_ActiveProcess.Items.Add(temp.FullName);
                        }

                        temp = new ApplicationTemplate(rsProcessDefinition.Name, rsProcessDefinition.Name, rsProcessTemplate.Name,
                            MotionType.Linear, LgTarget.e_InstructionType.Air);
                        if (temp.IsValid(Task))
                        {
                            _validProcessTemplates.Add(temp);
                            m_ActiveProcess.Items.Add(temp.FullName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the values in numTextBoxArrays.
        /// </summary>
        private void UpdateNumTextBoxArrays()
        {
            // Cleared during the writes so the text box and vector change handlers skip them. It
            // is set again at the end even when something fails.
            _SetValues = false;
            try
            {
                // The marker is created on first display and only moved afterwards.
                if (m_Indicator == null)
                {
                    m_Indicator = IndicatorObject.CreateIndicator_NormalTool(Data.TargetMatrix,
                        AppSettings.Global.TemporaryObjectSizes.ModifyToolHeight);
                }
                else
                {
                    m_Indicator.Position = Data.TargetMatrix;
                }

                #region Position data

                // Expresses the global target in the frame chosen in the combo box, so the boxes
                // show coordinates relative to World, the work object or UCS.
                Matrix4 testmatrix = refCoordSys.Current.GetMatrixInReference(null, Data.TargetMatrix);

                // Matrix values are in SI metres and are converted to the display unit. For
                // example, 0.25 m shows as 250 when millimetres are active.
                m_PosInput[0].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(testmatrix.Translation.x);
                m_PosInput[1].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(testmatrix.Translation.y);
                m_PosInput[2].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(testmatrix.Translation.z);

                #endregion

                // Both vector inputs get the reference matrix so their shown directions follow
                // Data.
                m_Ref_Z_Vector.MatrixUpdate(Data.RefMatrix);
                m_Ref_X_Vector.MatrixUpdate(Data.RefMatrix);
            }
            catch
            {
                // Failures here are only written to the debug log, not thrown.
                MainClass.OutputLogDebug("UpdateNumTextBoxArrays: catch");
            }
            _SetValues = true;
        }

        /// <summary>
        /// Apply and Auto OK both end here. Nothing is raised when ApplyPressed has no subscribers.
        /// </summary>
        private void SendApplyClicked()
        {
            EventArgs r = new EventArgs();
            if (ApplyPressed != null)
            {
                ApplyPressed(this, r);
            }
        }

        /// <summary>
        /// Acts only when picking is hooked. It unhooks the handler and returns the position arrow
        /// to NotSelected, restoring the default cursor when a model is loaded. It also hides both
        /// vector arrows.
        /// </summary>
        private void DeactivateGrapickPickMode()
        {
            if (_GrapickPickModeActive)
            {
                GraphicPicker.GraphicPick -= new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                _GrapickPickModeActive = false;
                if (m_Arrow.ImageIndex == (int)e_FormImages.Selected)
                {
                    m_Arrow.ImageIndex = (int)e_FormImages.NotSelected;
                    if ((m_GraphicControl != null) && (m_GraphicControl.RootObject != null))
                    {
                        m_GraphicControl.Cursor = Cursors.Default;
                    }
                }
                if (m_Ref_Z_Vector.ShowArrow)
                {
                    m_Ref_Z_Vector.ShowArrow = false;
                }
                if (m_Ref_X_Vector.ShowArrow)
                {
                    m_Ref_X_Vector.ShowArrow = false;
                }
            }
        }

        private void ActivateGrapickPickMode()
        {
            // Subscribes unconditionally, so every caller deactivates first; a double subscription
            // would run each pick twice.
            GraphicPicker.GraphicPick += new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
            _GrapickPickModeActive = true;
        }

        /// <summary>
        /// Returns the first window holding a GraphicControl, or null. UpdateControl sets its
        /// picker at once, so a graphics window must be open.
        /// </summary>
        private GraphicControl GetGraphicControl()
        {
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window.Control is GraphicControl)
                {
                    return (GraphicControl)window.Control;
                }
            }
            return null;
        }

        /// <summary>
        /// Turns the three typed coordinates into a new target position while keeping its
        /// orientation in the chosen frame. It expresses the target in the reference frame, swaps
        /// in the typed translation converted to SI, and maps the result back to global. For
        /// example, with a work object frame shifted 1 m along world X and millimetres active,
        /// typing 100, 0, 0 gives a global position of (1.1, 0, 0) m. The reference is then rebuilt
        /// as the target's inverse and the marker is moved.
        /// </summary>
        public void UpdateMatrix()
        {
            Matrix4 targetInRef = Data.TargetMatrix;
            // Before UpdateControl has built the frames, the values are taken as global.
            if (this.refCoordSys != null)
            {
                targetInRef = refCoordSys.Current.GetMatrixInReference(null, targetInRef);
            }

            Vector3 typedPosition = new Vector3(m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(this.m_PosInput[0].Value),
                 m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(this.m_PosInput[1].Value),
                 m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(this.m_PosInput[2].Value));

            targetInRef.Translation = typedPosition;
            if (this.refCoordSys != null)
            {
                Data.TargetMatrix = refCoordSys.Current.GetGlobalMatrixFromReference(targetInRef);
            }
            else
            {
                Data.TargetMatrix = targetInRef;
            }
            Data.SetRefMatrixInvertOfTarget();

            if (m_Indicator == null)
            {
                m_Indicator = IndicatorObject.CreateIndicator_NormalTool(Data.TargetMatrix,
                        AppSettings.Global.TemporaryObjectSizes.ModifyToolHeight);
            }
            else
            {
                m_Indicator.Position = Data.TargetMatrix;
            }
        }

        /// <summary>
        /// Resets Data to the active tool's current frame and redisplays it. Errors are caught and
        /// dropped.
        /// </summary>
        private void m_Present_Click(object sender, EventArgs e)
        {
            try
            {
                SetInputDataAsActiveTool();
                UpdateNumTextBoxArrays();
            }
            catch (Exception x)
            {
                string y = x.Message;
            }
        }

        /// <summary>
        /// Replaces Data with one built from the active tool's global frame and sets the reference
        /// as the inverse of the target. It reads _Task, so UpdateControl must have run.
        /// </summary>
        private void SetInputDataAsActiveTool()
        {
            Matrix4 p = _Task.ActiveTool.Frame.GlobalMatrix;
            Data = new LgTargetMath(new Matrix4(new Vector3()), p);
            Data.SetRefMatrixInvertOfTarget();
        }
    }
}
