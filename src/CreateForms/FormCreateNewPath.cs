/*
 * Runs a panel that turns surface points the user picks, three tool angles and two templates into
 * a new machining path placed right after the selected path. The constructor builds the layout
 * from the view's active path item. UpdateControl must run before Apply, because it fills the
 * wizard data, the solution node and the face list that generation reads. Slider edits are copied
 * in radians into one shared angle vector, and Apply reads that vector. On Apply, a polyline
 * through the picked points is projected onto the faces, and its targets get a tool-axis, spin and
 * speed pass. The new path then gets a call instruction and a tree node, all inside one undo step
 * that is rolled back on any exception.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms
{
	using System;
	using System.Drawing;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;

    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

    using DRAVEVIO.Robotics.RSPP.Machining;
    using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
    using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
    using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
    using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
    using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
    using DRAVEVIO.Robotics.RSPP.Machining.Slider;

	public class FormCreateNewPath : System.Windows.Forms.UserControl
    {

        #region Fields

        private System.Windows.Forms.GroupBox m_DataInput;
        /// <summary>
        /// Holds the list of positions picked on the geometry; this class only creates it and never
        /// reads it.
        /// </summary>
        public PositionData GeometryPositions = new PositionData();                      // position on geometry selected on wizard page 1
        private System.Windows.Forms.ImageList m_ilDataInput;
        private System.Windows.Forms.ComboBox m_ActiveProcess;
        private System.Windows.Forms.Label m_lbActiveProcess;
        private System.Windows.Forms.ComboBox m_ActiveApproachDepart;
        private System.Windows.Forms.Label m_lbActiveApproachDeaprt;
        private Quantity m_LengthQuantity = Quantity.Length;
        private Quantity m_AngleQuantity = Quantity.Angle;

        private System.ComponentModel.IContainer components;

        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.RefCoordSys refCoordSys;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.WorldRefCoordSys worldRefCoordSys;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.UcsRefCoordSys ucsRefCoordSys;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.ParentRefCoordSys parentRefCoordSys;

        /// <summary>
        /// Remembers the approach/depart selection between UpdateControl calls, so the combo box
        /// reopens on the template last chosen while the panel was active.
        /// </summary>
        private int _ApproachDepartTemplateIndex = 0;

        private System.Windows.Forms.ImageList m_FormImages;

        private System.Windows.Forms.Button m_Apply;
        private System.Windows.Forms.Button m_Cancel;
        /// <summary>
        /// Tree node whose children name the approach/depart templates; DeactivateControl drops it.
        /// </summary>
        private System.Windows.Forms.TreeNode _ApproachDepartsNode = null;

        #endregion

        #region Events

        public delegate void FormAddNewPathEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised only after a new path has been generated and inserted with no exception, so
        /// handlers can read newPath, newTargets and newSelectedNode.
        /// </summary>
        public event FormAddNewPathEventHandler ApplyPressed;
        public event FormAddNewPathEventHandler CanceledPressed;

        #endregion

        /// <summary>
        /// Stays false while UpdateControl fills the combo boxes, so the SelectedIndexChanged
        /// events fired by that filling do not overwrite the remembered template index.
        /// </summary>
        private bool _ControlActivated = false;

        #region Constructor

        private System.Windows.Forms.TextBox m_NewpathName;
        private System.Windows.Forms.Label m_lbNewPathName;

        private PickTargetOnSurfaceControl pickTargetControl = null;
        private String _Header = String.Empty;
        private System.Windows.Forms.ToolTip m_ToolTip;

        private double _NominalStickout = 0.0;

        /// <summary>
        /// Index 0 is the work angle, 1 the travel angle and 2 the spin angle; values are in the
        /// active angle display unit.
        /// </summary>
        private SliderEx[] m_Sliders = new SliderEx[3];
        
        private Point _StartLocation = new Point(0, 0);
        /// <summary>
        /// Filled through the out parameter of the path generator on Apply and then adjusted in
        /// place by the spin and side-tool steps.
        /// </summary>
        public List<RsTarget> newTargets = new List<RsTarget>();
        public bool FormVisible = false;
        private ItemListView _view;
        private ToolWindow _tw;

        /// <summary>
        /// Set by the path generator on Apply; null until the first successful generation.
        /// </summary>
        public RsPathProcedure newPath = null;
        /// <summary>
        /// Tree node inserted for the last generated path, left for the ApplyPressed handler to
        /// select.
        /// </summary>
        public System.Windows.Forms.TreeNode newSelectedNode = null;

        private PpBrowser browser = null;

        /// <summary>
        /// Target angles in SI radians: x is work, y is travel and z is spin; this is the vector
        /// passed to path generation.
        /// </summary>
        private Vector3 m_targetAngleXYS = new Vector3();
        /// <summary>
        /// Builds the layout immediately, so View must already have an active path item whose
        /// module name matches a surface node in the browser.
        /// </summary>
        public FormCreateNewPath(string Header, Point StartLocation, ItemListView View)
		{
            // The browser is looked up first because BuildControls calls GetSurfaceNode, which
            // queries it; the cast yields null if the first child is not a PpBrowser.
            browser = (MainClass.BrowserToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls[0] as PpBrowser;
			//
			// Required for Windows Form Designer support
			//
			this._Header = Header;
			this._StartLocation = StartLocation;
			this._view = View;
            this._ControlActivated = false;
            InitializeComponent();

            BuildControls();
		}

        public int ApproachDepartTemplateIndex
        {
            get { return _ApproachDepartTemplateIndex; }
        }

        /// <summary>
        /// Turns on-surface point picking on or off; callers pass Enabled &amp;&amp; Visible so
        /// picking only runs while the panel can actually be seen and used.
        /// </summary>
        public void SetIndictorEnable(bool bEnable)
        {
            if (pickTargetControl != null)
            {
                pickTargetControl.EnableControl = bEnable;
            }
        }

        /// <summary>
        /// Rebinds the panel to the view's currently selected path. It makes that path's task,
        /// procedure, work object and tool active in the station, then loads the solution and
        /// surface nodes, templates and wizard defaults. It must run before Apply can work.
        /// </summary>
        public void UpdateControl(ItemListView View, ToolWindow tw)
        {
            this._view = View;
            this._tw = tw;
            this._ControlActivated = false;

            this.Text = this._Header + " " + InterfaceHelper.TextAfter + ": " + View.ActivePathItem.ItemName;
            Station Station = Project.ActiveProject as Station;
            // The active task is switched first, since every later read of ActiveTask in this
            // method depends on it.
            Station.ActiveTask = Station.Irc5Controllers[View.ControllerIndex].Tasks[View.TaskIndex];

            PathItem SelectedNode = this._view.ActivePathItem;
            LgPath lgSelectedPath = new LgPath(SelectedNode.PathProcedure);
            Station.ActiveTask.ActivePathProcedure = (RsPathProcedure)SelectedNode.PathProcedure;

            // An item of type 1 carries its own target, so its work object is used directly; for
            // any other item the nearest prior motion item is searched, and if none exists the
            // active work object is left unchanged.
            if (SelectedNode.ItemType == (int)PathItem.eType.Target)
            {
                Station.ActiveTask.ActiveWorkObject = SelectedNode.LgTarget.Target.WorkObject;
            }
            else
            {
                PathItem oldTarget = View.GetPriorMotionPathItemByIndex(SelectedNode.Index, true, true, true);
                if (oldTarget != null)
                {
                    Station.ActiveTask.ActiveWorkObject = oldTarget.LgTarget.Target.WorkObject;
                }
            }

            LgPpTool tool = new LgPpTool(Station.ActiveTask.ActiveTool);
            this._NominalStickout = tool.Properties.NominalStickOut;

            this.m_trSurfaceNode = this.GetSurfaceNode(this._view.ControllerIndex, this._view.TaskIndex, lgSelectedPath.Path.ModuleName);
            NodeMachiningSurface NodeSurface = this.m_trSurfaceNode.Tag as NodeMachiningSurface;

            TreeNode trPathNode = this.GetPathNode(this._view.ControllerIndex, this._view.TaskIndex, lgSelectedPath.Path.Name);
            // The solution tree node is the parent of the path node; the new path node is later
            // inserted among its children.
            this.m_trSolution = trPathNode.Parent;
            this.m_ndSolution = this.m_trSolution.Tag as NodeMachiningSurfaceSolution;

            // Replaces the face list that BuildControls gave the pick control, so points are
            // picked on the faces of the surface that owns the currently selected path.
            this.pickTargetControl._facelist = NodeSurface.FaceList;

            // With no faces nothing can be picked, so the whole panel is disabled and setup stops
            // here, leaving _ControlActivated false.
            if (this.pickTargetControl._facelist == null || this.pickTargetControl._facelist.Length == 0)
            {
                this.Enabled = false;
                return;
            }

            this.Enabled = true;

            this.m_NewpathName.Text = lgSelectedPath.GetNewPathNameNextPath();
            // Offers three reference frames: world, the active work object (placed at its object
            // frame) and UCS.
            this.refCoordSys = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.RefCoordSys();
            this.worldRefCoordSys = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.WorldRefCoordSys("World");
            this.ucsRefCoordSys = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.UcsRefCoordSys("UCS");
            this.parentRefCoordSys = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.ParentRefCoordSys(Station.ActiveTask.ActiveWorkObject.Name);
            this.parentRefCoordSys.Transform = Station.ActiveTask.ActiveWorkObject.ObjectFrame;
            this.refCoordSys.Items.Add(this.worldRefCoordSys);
            this.refCoordSys.Items.Add(this.parentRefCoordSys);
            this.refCoordSys.Items.Add(this.ucsRefCoordSys);

            LoadProcessTemplates(lgSelectedPath.ApplicationPropertyName);

            // Filling this combo box fires SelectedIndexChanged, which is ignored here because
            // _ControlActivated is still false.
            LoadApproachDepartTemplates(View);

            this._wizardData = this.m_ndSolution.GetSolutionWizardData();

            // Wizard angles are stored in radians; the sliders show the active display unit, so
            // for example π/4 appears as 45 when the unit is degrees.
            m_Sliders[0].Value = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(this._wizardData.TargetAndPathInfo.TargetWorkAngle);
            m_Sliders[1].Value = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(this._wizardData.TargetAndPathInfo.TargetTravelAngle);
            m_Sliders[2].Value = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(this._wizardData.TargetAndPathInfo.TargetSpinAngle);
            
            // The shared angle vector is copied straight from the SI wizard values rather than
            // read back from the sliders, so it matches the solution defaults exactly.
            this.m_targetAngleXYS.x = this._wizardData.TargetAndPathInfo.TargetWorkAngle;
            this.m_targetAngleXYS.y = this._wizardData.TargetAndPathInfo.TargetTravelAngle;
            this.m_targetAngleXYS.z = this._wizardData.TargetAndPathInfo.TargetSpinAngle;

            tw.Caption = this.Text;

            // A path needs at least three picked points: with two points Apply stays disabled, and
            // with three it is enabled.
            if (pickTargetControl._selectedPointsListCtrl.Items.Count > 2)
            {
                this.m_Apply.Enabled = true;
            }

            else
            {
                this.m_Apply.Enabled = false;
            }

            SetIndictorEnable(this.Enabled && this.Visible);

            this._ControlActivated = true;
        }

        /// <summary>
        /// Removes every tooltip and forgets the template tree node; Dispose also calls this.
        /// </summary>
        public void DeactivateControl()
        {
            this.m_ToolTip.RemoveAll();
            this._ApproachDepartsNode = null;
        }

        /// <summary>
        /// Shows only the selected path's own application property name as the one and only process
        /// choice.
        /// </summary>
        private void LoadProcessTemplates(string ProcessTmplName)
        {
            this.m_ActiveProcess.Items.Clear();
            this.m_ActiveProcess.Items.Add(ProcessTmplName);
            this.m_ActiveProcess.SelectedIndex = 0;
            return;
        }

        private TreeNode GetSurfaceNode(int controllerIndex, int taskIndex, string surfaceName)
        {
            return browser.GetSurfaceNodeByName(controllerIndex, taskIndex, surfaceName);
        }

        private TreeNode GetPathNode(int controllerIndex, int taskIndex, string pathName)
        {
            return browser.GetPathNodeByName(controllerIndex, taskIndex, pathName);
        }

        /// <summary>
        /// Lists the template names in tree order and reselects the remembered index; if the
        /// browser has no template node or it has no children, the combo box stays empty.
        /// </summary>
        private void LoadApproachDepartTemplates(ItemListView View)
        {
            this._ApproachDepartsNode = browser.GetApproachDepartTemplateListNode(View.ControllerIndex, View.TaskIndex);

            this.m_ActiveApproachDepart.Items.Clear();

            if (this._ApproachDepartsNode != null && this._ApproachDepartsNode.Nodes.Count > 0)
            {
                for (int i = 0; i < this._ApproachDepartsNode.Nodes.Count; i++)
                {
                    this.m_ActiveApproachDepart.Items.Add(this._ApproachDepartsNode.Nodes[i].Text);
                }

                this.m_ActiveApproachDepart.SelectedIndex = this._ApproachDepartTemplateIndex < this.m_ActiveApproachDepart.Items.Count ? this._ApproachDepartTemplateIndex : 0;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Runs on both dispose paths, including finalization, before the container of
            // components is released.
            this.DeactivateControl();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateNewPath));
            this.m_DataInput = new System.Windows.Forms.GroupBox();
            this.m_lbAngleXYZ = new System.Windows.Forms.Label();
            this.m_ilDataInput = new System.Windows.Forms.ImageList(this.components);
            this.m_ActiveProcess = new System.Windows.Forms.ComboBox();
            this.m_lbActiveProcess = new System.Windows.Forms.Label();
            this.m_ActiveApproachDepart = new System.Windows.Forms.ComboBox();
            this.m_lbActiveApproachDeaprt = new System.Windows.Forms.Label();
            this.m_FormImages = new System.Windows.Forms.ImageList(this.components);
            this.m_Apply = new System.Windows.Forms.Button();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_NewpathName = new System.Windows.Forms.TextBox();
            this.m_lbNewPathName = new System.Windows.Forms.Label();
            this._cbOptimizeCornerTargets = new System.Windows.Forms.CheckBox();
            this.m_DataInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_DataInput
            // 
            this.m_DataInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DataInput.Controls.Add(this.m_lbAngleXYZ);
            this.m_DataInput.Location = new System.Drawing.Point(8, 125);
            this.m_DataInput.Name = "m_DataInput";
            this.m_DataInput.Size = new System.Drawing.Size(416, 227);
            this.m_DataInput.TabIndex = 7;
            this.m_DataInput.TabStop = false;
            this.m_DataInput.Text = "Data Input";
            // 
            // m_lbAngleXYZ
            // 
            this.m_lbAngleXYZ.AutoSize = true;
            this.m_lbAngleXYZ.Location = new System.Drawing.Point(6, 16);
            this.m_lbAngleXYZ.Name = "m_lbAngleXYZ";
            this.m_lbAngleXYZ.Size = new System.Drawing.Size(148, 13);
            this.m_lbAngleXYZ.TabIndex = 12;
            this.m_lbAngleXYZ.Text = "Work/Travel/Spin Angle(deg)";
            // 
            // m_ilDataInput
            // 
            this.m_ilDataInput.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ilDataInput.ImageStream")));
            this.m_ilDataInput.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ilDataInput.Images.SetKeyName(0, "");
            this.m_ilDataInput.Images.SetKeyName(1, "");
            // 
            // m_ActiveProcess
            // 
            this.m_ActiveProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ActiveProcess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ActiveProcess.Location = new System.Drawing.Point(8, 58);
            this.m_ActiveProcess.Name = "m_ActiveProcess";
            this.m_ActiveProcess.Size = new System.Drawing.Size(416, 21);
            this.m_ActiveProcess.TabIndex = 4;
            // 
            // m_lbActiveProcess
            // 
            this.m_lbActiveProcess.AutoSize = true;
            this.m_lbActiveProcess.Location = new System.Drawing.Point(12, 42);
            this.m_lbActiveProcess.Name = "m_lbActiveProcess";
            this.m_lbActiveProcess.Size = new System.Drawing.Size(92, 13);
            this.m_lbActiveProcess.TabIndex = 3;
            this.m_lbActiveProcess.Text = "Process Template";
            // 
            // m_ActiveApproachDepart
            // 
            this.m_ActiveApproachDepart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ActiveApproachDepart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ActiveApproachDepart.Location = new System.Drawing.Point(8, 98);
            this.m_ActiveApproachDepart.Name = "m_ActiveApproachDepart";
            this.m_ActiveApproachDepart.Size = new System.Drawing.Size(416, 21);
            this.m_ActiveApproachDepart.TabIndex = 6;
            this.m_ActiveApproachDepart.SelectedIndexChanged += new System.EventHandler(this.m_ActiveApproachDepartTmpl_SelectedIndexChanged);
            // 
            // m_lbActiveApproachDeaprt
            // 
            this.m_lbActiveApproachDeaprt.AutoSize = true;
            this.m_lbActiveApproachDeaprt.Location = new System.Drawing.Point(12, 82);
            this.m_lbActiveApproachDeaprt.Name = "m_lbActiveApproachDeaprt";
            this.m_lbActiveApproachDeaprt.Size = new System.Drawing.Size(135, 13);
            this.m_lbActiveApproachDeaprt.TabIndex = 5;
            this.m_lbActiveApproachDeaprt.Text = "Approach Depart Template";
            // 
            // m_FormImages
            // 
            this.m_FormImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_FormImages.ImageStream")));
            this.m_FormImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_FormImages.Images.SetKeyName(0, "");
            this.m_FormImages.Images.SetKeyName(1, "");
            // 
            // m_Apply
            // 
            this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Apply.Location = new System.Drawing.Point(264, 382);
            this.m_Apply.Name = "m_Apply";
            this.m_Apply.Size = new System.Drawing.Size(75, 24);
            this.m_Apply.TabIndex = 8;
            this.m_Apply.Text = "Apply";
            this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.Location = new System.Drawing.Point(345, 382);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(75, 24);
            this.m_Cancel.TabIndex = 9;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
            // 
            // m_newpathName
            // 
            this.m_NewpathName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_NewpathName.Location = new System.Drawing.Point(8, 19);
            this.m_NewpathName.Name = "m_NewpathName";
            this.m_NewpathName.Size = new System.Drawing.Size(416, 20);
            this.m_NewpathName.TabIndex = 2;
            // 
            // m_lbNewPathName
            // 
            this.m_lbNewPathName.AutoSize = true;
            this.m_lbNewPathName.Location = new System.Drawing.Point(12, 3);
            this.m_lbNewPathName.Name = "m_lbNewPathName";
            this.m_lbNewPathName.Size = new System.Drawing.Size(35, 13);
            this.m_lbNewPathName.TabIndex = 1;
            this.m_lbNewPathName.Text = "Name";
            // 
            // _cbOptimizeCornerTargets
            // 
            this._cbOptimizeCornerTargets.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._cbOptimizeCornerTargets.ForeColor = System.Drawing.SystemColors.ControlText;
            this._cbOptimizeCornerTargets.Location = new System.Drawing.Point(8, 358);
            this._cbOptimizeCornerTargets.Name = "_cbOptimizeCornerTargets";
            this._cbOptimizeCornerTargets.Size = new System.Drawing.Size(197, 17);
            this._cbOptimizeCornerTargets.TabIndex = 10;
            this._cbOptimizeCornerTargets.Text = "Optimize Corner Targets";
            // 
            // FormCreateNewPath
            // 
            this.AutoScroll = true;
            this.Controls.Add(this._cbOptimizeCornerTargets);
            this.Controls.Add(this.m_lbNewPathName);
            this.Controls.Add(this.m_NewpathName);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_Apply);
            this.Controls.Add(this.m_lbActiveApproachDeaprt);
            this.Controls.Add(this.m_lbActiveProcess);
            this.Controls.Add(this.m_ActiveApproachDepart);
            this.Controls.Add(this.m_ActiveProcess);
            this.Controls.Add(this.m_DataInput);
            this.Name = "FormCreateNewPath";
            this.Size = new System.Drawing.Size(432, 412);
            this.m_DataInput.ResumeLayout(false);
            this.m_DataInput.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #endregion
        
        #region build controls
        /// <summary>
        /// Lays the controls out top to bottom. Each control is placed a fixed gap below the one
        /// above it and widened to the client width minus its left margin on both sides. The three
        /// angle sliders and the point-pick control are created inside the data group box, and the
        /// Apply/Cancel buttons go below it.
        /// </summary>
        private void BuildControls()
        {
            int Indent = 8;     // stagger distance between form control edges

            int     clientwidth;
            int     fromleft;
            int     frombottom;
            int     slider;

            Size clientSize = this.ClientSize;

            // Example: a client width of 432 with an indent of 8 gives 416 usable pixels.
            clientwidth = clientSize.Width - 2 * Indent;

            this.m_ToolTip = new ToolTip(this.components);
            this.m_ToolTip.Active = true;
            this.m_ToolTip.AutomaticDelay = 500;            // default popup delay in milliseconds 
            this.m_ToolTip.AutoPopDelay = 1000 * 60;        // maximum popup duration

            // new path name
            this.m_NewpathName.Width = (this.ClientSize.Width - (2 * this.m_NewpathName.Left));
            // The label sits directly above the text box, with its bottom edge on the box's top
            // edge.
            this.m_lbNewPathName.Location = new System.Drawing.Point(Indent, this.m_NewpathName.Top - this.m_lbNewPathName.Height);

            // process template controls
            this.m_lbActiveProcess.Location = this.LocationNextControl(this.m_NewpathName, Indent, 4);
            this.m_lbActiveProcess.Text = InterfaceHelper.TextProcess;

            this.m_ActiveProcess.Location = this.LocationNextControl(this.m_lbActiveProcess, Indent, 0);
            this.m_ActiveProcess.Width = this.m_NewpathName.Width;

            // approach/depart template controls
            this.m_lbActiveApproachDeaprt.Location = this.LocationNextControl(this.m_ActiveProcess, Indent, 4);
            this.m_lbActiveApproachDeaprt.Text = InterfaceHelper.TextApproachDepartTmpl;

            this.m_ActiveApproachDepart.Location = this.LocationNextControl(this.m_lbActiveApproachDeaprt, Indent, 0);
            this.m_ActiveApproachDepart.Width = this.m_NewpathName.Width;
            fromleft = this.m_ActiveApproachDepart.Top;
            frombottom = this.m_ActiveApproachDepart.Height;

            // opptimize corner cb
            this._cbOptimizeCornerTargets.Location = this.LocationNextControl(this.m_ActiveApproachDepart, Indent, 4);

            // position data control
            this.m_DataInput.Location = this.LocationNextControl(this._cbOptimizeCornerTargets, Indent, 4);
            this.m_DataInput.Text = InterfaceHelper.TextDataInput;
            this.m_DataInput.Width = (this.ClientSize.Width - 2 * this.m_DataInput.Left);

            // From here on, sizes are measured inside the group box rather than inside the panel.
            clientSize = this.m_DataInput.ClientSize;
            clientwidth = clientSize.Width - 2 * Indent;
            fromleft = this.m_DataInput.Top;

            // primary tcp orientation controls
            m_lbAngleXYZ.Text = ResManager.GetString("LABEL_TEXT_ANGLE_XYS") + " (" + m_AngleQuantity.ActiveMeasuringUnit.DisplayName + ")";
            this.m_lbAngleXYZ.Location = new System.Drawing.Point(Indent, 15);
                        
            this.m_DataInput.Controls.Add(this.m_lbAngleXYZ);
            // The running y position for nested controls starts just under the angle label.
            slider = this.m_lbAngleXYZ.Top + this.m_lbAngleXYZ.Height;

            for (int i = 0; i < this.m_Sliders.Length; i++)
            {
                m_Sliders[i] = new SliderEx();
                // The tag holds the slider's index, which identifies which angle it edits.
                m_Sliders[i].Tag = i;

                m_DataInput.Controls.Add(this.m_Sliders[i]);
                m_Sliders[i].Location = new System.Drawing.Point(Indent, slider);
                m_Sliders[i].Width = m_DataInput.ClientSize.Width - (2 * Indent);
                m_Sliders[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                m_Sliders[i].TabIndex = 12 + i;
                m_Sliders[i].SmallDelta = 1.0;
                m_Sliders[i].LargeDelta = 10.0;
                m_Sliders[i].FineTune = false;
                m_Sliders[i].FineTuneDelta = 0.1;
                m_Sliders[i].AllowEdit = true;

                // Stepping by height minus one makes neighbouring sliders share a one-pixel
                // border.
                slider += m_Sliders[i].Height - 1;
                m_Sliders[i].ValueChanged += new EventHandler(Sliders_ValueChanged);
                m_Sliders[i].Click += new EventHandler(Sliders_Click);

                // Limits are given in radians and converted to display units: work and spin span
                // ±π (±180 degrees), while travel spans ±π/2 (±90 degrees).
                switch (i)
                {
                    case 0:
                        SetSliderAngularLimit(m_Sliders[i], System.Math.PI, -System.Math.PI);
                        break;
                    case 1:
                        SetSliderAngularLimit(m_Sliders[i], System.Math.PI / 2, -System.Math.PI / 2);
                        break;
                    case 2:
                        SetSliderAngularLimit(m_Sliders[i], System.Math.PI, -System.Math.PI);
                        break;
                }
            }

            Station station = Project.ActiveProject as Station;

            PathItem item = this._view.ActivePathItem;
            LgPath path = new LgPath(item.PathProcedure);
            // The surface node is found by the selected path's module name; its face list seeds
            // the pick control until UpdateControl replaces it.
            TreeNode surfaceNode = GetSurfaceNode(this._view.ControllerIndex, this._view.TaskIndex, path.Path.ModuleName);

            NodeMachiningSurface nodeSurface = surfaceNode.Tag as NodeMachiningSurface;
            this.pickTargetControl = new PickTargetOnSurfaceControl(nodeSurface.FaceList);

            this.m_DataInput.Controls.Add(this.pickTargetControl);
            this.pickTargetControl.Width = m_DataInput.ClientSize.Width - (2 * Indent);
            this.pickTargetControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right; ;
            // Places the pick control one slider height above the running position, plus 25
            // pixels, under the last slider.
            this.pickTargetControl.Location = new System.Drawing.Point(Indent, slider - m_Sliders[0].Height + 25);
            this.pickTargetControl.ListChanged += new PickTargetOnSurfaceControl.PickTargetOnSurfaceControlEventHandler(this.pickTargetControl_ListChanged);
            this.pickTargetControl.EnableControl = true;

            slider += this.pickTargetControl.Height;

            // The group box is grown to fit its contents, with a 10-pixel margin below the pick
            // control.
            m_DataInput.ClientSize = new Size(m_DataInput.ClientSize.Width, slider + 10);

            // apply, cancel
            InterfaceHelper.DefineButton(this.m_Cancel, 1);
            InterfaceHelper.DefineButton(this.m_Apply, 12);
            // Cancel is right-aligned with the group box and sits 4 pixels below it; Apply is
            // placed 4 pixels to the left of Cancel.
            this.m_Cancel.Location = this.LocationNextControl(this.m_DataInput, this.m_DataInput.Left + this.m_DataInput.Width - this.m_Cancel.Width, 4);
            this.m_Apply.Location = new System.Drawing.Point(this.m_Cancel.Left - this.m_Apply.Width - 4, this.m_Cancel.Top);
            // The panel's height ends at the bottom of the buttons plus the helper's bottom
            // border.
            this.ClientSize = new Size(this.ClientSize.Width, this.m_Cancel.Top + this.m_Cancel.Height + InterfaceHelper.BottomBorder);

            this.Location = new Point(0, 0);
            this.Dock = DockStyle.Fill;

            // These handlers keep point picking active only while the panel is both enabled and
            // visible.
            this.EnabledChanged += new EventHandler(this.FormCreateNewPath_EnabledChanged);
            this.VisibleChanged += new EventHandler(this.FormCreateNewPath_VisibleChanged);
        }

        private void FormCreateNewPath_VisibleChanged(object sender, EventArgs e)
        {
            SetIndictorEnable(this.Enabled && this.Visible);
                        
        }

        private void FormCreateNewPath_EnabledChanged(object sender, EventArgs e)
        {
            SetIndictorEnable(this.Enabled && this.Visible);
        }

        /// <summary>
        /// Recomputes Apply availability whenever the picked point list changes, using the same
        /// three-point minimum as UpdateControl.
        /// </summary>
        private void pickTargetControl_ListChanged(object r, System.EventArgs e)
        {
            if (pickTargetControl._selectedPointsListCtrl.Items.Count > 2)
            {
                this.m_Apply.Enabled = true;
            }

            else
            {
                this.m_Apply.Enabled = false;
            }
        }
        /// <summary>
        /// Returns a point at the given x, Spacing pixels below the bottom of cntrl; for example,
        /// Top 19, Height 20 and Spacing 4 give y = 43.
        /// </summary>
        private System.Drawing.Point LocationNextControl(Control cntrl, int Left, int Spacing)
        {
            return new Point(Left, cntrl.Top + cntrl.Height + Spacing);
        }
        private void m_Cancel_Click(object sender, EventArgs e)
        {
            if (this.CanceledPressed != null)
            {
                this.CanceledPressed(this, new EventArgs());
            }
        }

        private void m_Apply_Click(object sender, EventArgs e)
        {
            this.SendApplyClicked();
        }

        /// <summary>
        /// Generates and inserts the new path. The name is checked before the undo step opens, so a
        /// rejected name leaves no undo step behind. Everything after that runs inside the undo
        /// step: any exception rolls it back and logs the error, the step is always ended, and
        /// ApplyPressed fires only on success.
        /// </summary>
        private void SendApplyClicked()
        {
            // The part is taken from the parent of the first face's body; its global transform
            // later positions the picked polyline.
            Part part = this.pickTargetControl._facelist[0].Body.Parent as Part;
            Part targetPart = new Part();
            Station Station = Project.ActiveProject as Station;
            // The task comes from the view's controller and task indexes, not from
            // Station.ActiveTask.
            RsTask rsTask = Station.Irc5Controllers[this._view.ControllerIndex].Tasks[this._view.TaskIndex];
            PathItem item = this._view.ActivePathItem;
            LgTask ltas = new LgTask(rsTask);
            LgPath path = new LgPath(item.PathProcedure);

            if (!ltas.IsValidRapidNameNotInUse(this.m_NewpathName.Text))
            {
                System.Windows.Forms.MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_NAME"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string undoStepName = OtherForms.UserMessage.GetUndoStepName(ltas.Task.Name, "Create new path");
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                // These matrices stay identity when the task has no mechanism.
                Matrix4 mechMatrix = Matrix4.Identity, toolMatrix = Matrix4.Identity, tool0Matrix = Matrix4.Identity;
                // move mechanism to home and set active tool
                RsToolData wizardTool = this._wizardData.Task.DataDeclarations[this._wizardData.ToolAndWobjInfo.ToolData] as RsToolData;
                // The wizard's tool is made active and the mechanism is jumped home before tool0
                // and mechanism matrices are read, so those matrices describe the home pose.
                if (ltas.Task.Mechanism != null)
                {
                    if (wizardTool != null)
                        ltas.Task.ActiveTool = wizardTool;
                    ltas.Task.JumpHome();
                    RsToolData toolDataTool0 = ltas.Task.DataDeclarations["tool0"] as RsToolData;
                    tool0Matrix = toolDataTool0.Frame.GlobalMatrix;
                    mechMatrix = ltas.Task.Mechanism.Transform.GlobalMatrix;
                }
                // calculate the shift between external axes before and after jumpHome
                if (wizardTool != null)
                    toolMatrix = wizardTool.Frame.GlobalMatrix;

                Part partModule1 = new Part();
                RsWorkObject workObject = this._wizardData.Task.DataDeclarations[this._wizardData.ToolAndWobjInfo.WorkObject] as RsWorkObject;

                // prepare data for generate path
                double checkTolerance = this._wizardData.MachiningInfo.MachiningMaxTolerance;
                double maxAngle = this._wizardData.MachiningInfo.MachiningMaxAngle;
                Vector3 toolOffset = new Vector3();
                toolOffset.x = this._wizardData.TargetAndPathInfo.TargetOffset_X;
                toolOffset.y = this._wizardData.TargetAndPathInfo.TargetOffset_Y;
                // Tool compensation is subtracted along z; for example, an offset of 5 with a
                // compensation of 2 gives 3.
                toolOffset.z = this._wizardData.TargetAndPathInfo.TargetOffset_Z - this._wizardData.ToolAndWobjInfo.ToolCompensation;

                Vector3 endTargetOffset = new Vector3();
                endTargetOffset.x = this._wizardData.TargetAndPathInfo.EndTargetOffset_X;
                endTargetOffset.y = this._wizardData.TargetAndPathInfo.EndTargetOffset_Y;
                endTargetOffset.z = this._wizardData.TargetAndPathInfo.EndTargetOffset_Z;

                double aDistPath1 = this._wizardData.TargetAndPathInfo.ProtectDistancePathStart;
                double aDistPath2 = this._wizardData.TargetAndPathInfo.ProtectDistancePathEnd;
                FCParameter fcParam = this._wizardData.MachiningInfo.MachiningFCParameter;
                FCSpdChgParameter fcSpdParam = this._wizardData.MachiningInfo.MachiningFCSpdChgParameter;

                // Looks up the wizard's application property by exact name, and falls back to the
                // default property when no name matches.
                InstTemplates.ApplicationPropertyCollection colApp = ltas.MachiningProcessPropertiesTypes;
                InstTemplates.ApplicationProperty appProp = null;
                for (int i = 0; i < colApp.Count; i++)
                {
                    if (colApp[i].Name == this._wizardData.MachiningInfo.MachiningApplicationProperty)
                    {
                        appProp = colApp[i];
                        break;
                    }
                }

                if (appProp == null)
                {
                    appProp = InstTemplates.ApplicationProperty.GetDefaultApplicationProperty();
                }

                Vector3 surfaceNormalDir = new Vector3(0, 0, 0);
                double toolWidth = this._wizardData.ToolAndWobjInfo.ToolWidth;
                double toolOverlap0 = this._wizardData.MachiningInfo.MachiningOverlap / 100;
                // get the ignore hole length parameter
                double toolIgnoreHoleLen = this._wizardData.ToolAndWobjInfo.ToolIgnoreHoleLength;
                if (toolIgnoreHoleLen < 0.0001)
                    toolIgnoreHoleLen = 0.0001;

                // The polyline passes through the picked points in order; giving it the part's
                // global matrix places those points in the part's frame.
                Body curveToProject = Body.CreatePolyLine(this.pickTargetControl.Points.ToArray());
                curveToProject.Transform.GlobalMatrix = part.Transform.GlobalMatrix;           
                // create normal path
                Pass pass = new Pass();
                // wire0 is the wire intersect with the face surface
                pass.WireFaces.Add(new WireFace(curveToProject.Shells[0].Wires[0], null));
                // Projects the curve onto the pick control's faces using the shared angle vector
                // and the template name shown in the combo box, and returns the new procedure and
                // its targets through the out fields.
                PathGeneration.GeneratePathOnFace.CreatePathOnCurve(rsTask, path.Path.ModuleName, appProp, workObject, wizardTool,
                    this._wizardData.ToolAndWobjInfo.ToolType, 0.1, pickTargetControl._facelist, pass,
                    checkTolerance, maxAngle, toolOffset, this.m_targetAngleXYS, this.m_ActiveApproachDepart.Text, 
                    0, 0, fcParam, fcSpdParam, false, this._cbOptimizeCornerTargets.Checked,
                    out newPath, out newTargets, endTargetOffset);
                
                newPath.Name = this.m_NewpathName.Text;
                LgPath lgPath = new LgPath(newPath);

                // For tool type 0, the target z axes are adjusted using the home-pose mechanism
                // matrix and the tool matrix.
                if ((int)this._wizardData.ToolAndWobjInfo.ToolType == 0)
                {
                    PathGeneration.GeneratePathOnFace.AdjustTargetZAxisForSideTool(this.newTargets, mechMatrix, toolMatrix);
                }

                // calculate the min spin angle
                if (this._wizardData.TargetAndPathInfo.AutoCaculateSpinAngle)
                {
                    // Automatic spin is applied only when the available machining angle is
                    // positive; otherwise the generated spin is kept as it is.
                    if (this._wizardData.TargetAndPathInfo.ToolAvailableMachiningAngle > 0.0)
                        lgPath.SetWorkingPointAndRange(
                            0,
                            this._wizardData.TargetAndPathInfo.ToolAvailableMachiningAngle,
                            mechMatrix,
                            toolMatrix,
                            tool0Matrix);
                }
                else
                {
                    foreach (RsTarget tar in this.newTargets)
                    {
                        LgTarget lgtar = new LgTarget(tar);
                        Vector3 xys = lgtar.AngleXYS;
                        // For tool type 0, a negative work angle flips the spin by π; for example,
                        // x = −0.3 and z = 0.2 give z ≈ 3.34.
                        if ((xys.x < 0.0) && ((int)this._wizardData.ToolAndWobjInfo.ToolType == 0))
                            xys.z += System.Math.PI;
                        lgtar.SetAngleXYS(xys);
                    }
                }

                // adjust the speed
                if (this._wizardData.MachiningInfo.OptimizeSpeed)
                {
                    // The first character of each speed string is dropped before parsing; a string
                    // that does not parse throws, which rolls back the whole undo step.
                    double minSpeed = double.Parse(this._wizardData.MachiningInfo.MinSpeedOnFace.Substring(1));
                    double maxSpeed = double.Parse(this._wizardData.MachiningInfo.MaxSpeedOnFace.Substring(1));
                    PathGeneration.GeneratePathOnFace.AdjustProcViaPointSpeedInPath(
                        new RsPathProcedure[] { newPath },
                        minSpeed,
                        maxSpeed,
                        this._wizardData.MachiningInfo.ReverseOptimizedSpeed);
                }
                
                // save the current application property name to the path
                lgPath.ApplicationPropertyName = this._wizardData.MachiningInfo.MachiningApplicationProperty;

                // save the path generation settings to the path
                lgPath.PathGenerationSettings = this._wizardData.PathGenerationSettings.ToString();

                // create the call instruction
                RsActionInstruction callInstruction = ltas.CreateProcedureCallInstruction(newPath.Name);
                // add the call instruction after the call of the selected path
                if (callInstruction != null)
                {
                    // The first instruction named like the selected path is the anchor for the
                    // call; if none matches, the call is created but never added.
                    foreach (RsInstruction instruction in m_ndSolution.LgSurfaceSolutionProc.Path.Instructions)
                    {
                        if (instruction.Name == path.Path.Name)
                        {
                            m_ndSolution.LgSurfaceSolutionProc.Path.Instructions.Add(callInstruction, instruction);
                            break;
                        }
                    }
                }

                // add the node to solution treeview
                NodePathProcedure lgpath = new NodePathProcedure(m_ndSolution.ControllerIndex,
                    m_ndSolution.TaskIndex,
                    m_ndSolution.PathViewListIndex,
                    this.newPath);
                TreeNode trNewPathProcNode = new TreeNode();
                trNewPathProcNode.Tag = lgpath;
                lgpath.UpdateTreeNode(trNewPathProcNode);
                // insert the new path after the selected path
                int ppInsertIndex = 0;
                foreach (TreeNode tn in this.m_trSolution.Nodes) // loop the old nodes
                {
                    // find the selected path
                    if (tn.Text == path.Path.Name)
                    {
                        ppInsertIndex = this.m_trSolution.Nodes.IndexOf(tn);
                        break;
                    }

                }
                // Example: with children [A, B, C] and B selected, B is at index 1, so the new
                // node goes to index 2, between B and C.
                this.m_trSolution.Nodes.Insert(ppInsertIndex + 1, trNewPathProcNode);
                newSelectedNode = trNewPathProcNode;
                // Add output window
                undoStepName = OtherForms.UserMessage.GetUndoStepName(ltas.Task.Name, "Create new path", trNewPathProcNode.Text);
                MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
                if (this.ApplyPressed != null)
                {
                    this.ApplyPressed(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                // Add output window
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        public void ClearAllPickedPoints()
        {
            if (this.pickTargetControl != null)
            {
                this.pickTargetControl.ClearAllPoints();
            }
        }

        /// <summary>
        /// Records user template choices only after activation, so programmatic refills in
        /// UpdateControl cannot reset the remembered index.
        /// </summary>
        private void m_ActiveApproachDepartTmpl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this._ControlActivated == true)
            {
                this._ApproachDepartTemplateIndex = this.m_ActiveApproachDepart.SelectedIndex;
            }
        }

        private int CalcAngleSign(Vector3 Trans, Vector3 PosX, Vector3 NormalPos, Vector3 zv)
        {
            Vector3 xv = PosX - Trans;
            xv.Normalize();
            Vector3 yv = zv;
            yv.Normalize();
            zv = yv.Cross(xv);
            yv = xv.Cross(zv);
            Matrix4 toolInvert = new Matrix4(Trans);
            toolInvert.x = new Vector4(xv, 0.0);
            toolInvert.y = new Vector4(zv, 0.0);
            toolInvert.z = new Vector4(yv, 0.0);
            toolInvert = toolInvert.Inverse();
            Vector3 vpos = toolInvert.MultiplyPoint(NormalPos);
            if (vpos.y < 0.0)
                return -1;
            else
                return 1;
        }

        /// <summary>
        /// Sets both outer and inner limits to the same converted range, so the slider's full track
        /// is usable.
        /// </summary>
        private void SetSliderAngularLimit(SliderEx Slider, double Max, double Min)
        {
            Slider.OuterMaxLimit = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(Max);
            Slider.OuterMinLimit = this.m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(Min);
            Slider.InnerMaxLimit = Slider.OuterMaxLimit;
            Slider.InnerMinLimit = Slider.OuterMinLimit;
        }

        private void SetSliderLengthLimit(SliderEx Slider, double Max, double Min)
        {
            Slider.OuterMaxLimit = this.m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(Max);
            Slider.OuterMinLimit = this.m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(Min);
            Slider.InnerMaxLimit = Slider.OuterMaxLimit;
            Slider.InnerMinLimit = Slider.OuterMinLimit;
        }

        /// <summary>
        /// Rereads all three sliders and converts their display values to radians; for example, 90
        /// degrees becomes π/2. The Click handler below does the same, so the vector stays in sync
        /// whichever event fires.
        /// </summary>
        private void Sliders_ValueChanged(object sender, EventArgs e)
        {
            m_targetAngleXYS.x = m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Sliders[0].Value);
            m_targetAngleXYS.y = m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Sliders[1].Value);
            m_targetAngleXYS.z = m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Sliders[2].Value);
        }

        private void Sliders_Click(object sender, EventArgs e)
        {
            m_targetAngleXYS.x = m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Sliders[0].Value);
            m_targetAngleXYS.y = m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Sliders[1].Value);
            m_targetAngleXYS.z = m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Sliders[2].Value);
        }
        #endregion

        #region private
        /// <summary>
        /// The solution node data and its tree node are both set in UpdateControl, and Apply uses
        /// them to insert the call and the new tree node.
        /// </summary>
        private NodeMachiningSurfaceSolution m_ndSolution;
        private TreeNode m_trSurfaceNode;
        private TreeNode m_trSolution;
        private CheckBox _cbOptimizeCornerTargets;
        private Label m_lbAngleXYZ;
        /// <summary>
        /// Holds the solution's saved settings (tool, work object, offsets, tolerances, speeds); it
        /// is null until UpdateControl loads it, and Apply reads it throughout.
        /// </summary>
        private DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.WizardData _wizardData;
        #endregion
    }
}
