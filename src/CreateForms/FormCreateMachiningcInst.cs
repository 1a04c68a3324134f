/*
 * Lets the user replace the active path instruction by picking a point on one of the machining
 * surface's faces. UpdateControl must run first: it loads the surface's face list, builds the
 * reference coordinate systems from the current target and subscribes to graphic picks. A pick on
 * a listed face sets the second position input and enables OK, while any other pick resets the
 * inputs. OK or the auto timer then builds a frame whose z axis opposes the face normal and whose
 * x axis runs from the previous to the new position. That frame goes to the path generator before
 * ApplyPressed is raised.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms
{
	public class FormCreateMachiningcInst : UserControl
	{
		/// <summary>
		/// Smallest step FindNormalToSurfaceAlongVector takes, so a test point lying on the
		/// surface, at zero distance from it, still moves.
		/// </summary>
		private const double distanceError = 0.0001;

		/// <summary>
		/// Raised by Cancel; the host decides how the panel is hidden.
		/// </summary>
		public event FormCreateMachiningcInst.FormCreateMachiningInstEventHandler HideForm;

		/// <summary>
		/// Raised at the end of SendApplyClicked, also when no path procedure node was found and
		/// nothing was regenerated.
		/// </summary>
		public event FormCreateMachiningcInst.FormCreateMachiningInstEventHandler ApplyPressed;

		private GroupBox m_DataInput;

		private Label m_lbRefCoordSystem;

		private ReferenceComboBox m_RefCoordSystem;

		/// <summary>
		/// Holds the four systems offered in the combo box; rebuilt on each UpdateControl for a
		/// process section.
		/// </summary>
		private RefCoordSys refCoordSys;

		private WorldRefCoordSys worldRefCoordSys;

		private UcsRefCoordSys ucsRefCoordSys;

		private ParentRefCoordSys parentRefCoordSys;

		private LocalRefCoordSys localRefCoordSys;

		/// <summary>
		/// Survives across UpdateControl calls, so the next instruction opens with the reference
		/// system last chosen.
		/// </summary>
		private int _SelectedRefCoordIndex;

        private Button m_Apply;

		private Button m_Close;

		/// <summary>
		/// Input that receives picked positions: the second position input after
		/// UpdateUsedPosInputs, null after the Z vector input is selected.
		/// </summary>
		private PosInput m_ActivePosInput;

		/// <summary>
		/// Index 0 shows the previous target position, index 1 the newly picked point.
		/// </summary>
		private PosInput[] m_PosInputs = new PosInput[2];

		private PosInputData[] posInputDataLin = new PosInputData[2];

		/// <summary>
		/// Settings for m_Ref_Z_Vector, the hidden input that holds the frame found by
		/// pvShowBasePlate.
		/// </summary>
		private PosInputData _Ref_Z_VectInputData;

		private PosInput m_Ref_Z_Vector;

		private double _IndicatorSize;

		private int _ControllerIndex;

		private int _TaskIndex;

		private string _ProcessTemplateName;

		public PositionData GeometryPositions = new PositionData();

		/// <summary>
		/// Face of the last valid pick; SendApplyClicked uses it to get the surface normal at the
		/// new position.
		/// </summary>
		private Face _selectedFace;

		/// <summary>
		/// Either 1 or -1, set from the previous target's AngleXYS.x; pvShowBasePlate multiplies
		/// its probe offsets by it, flipping their direction.
		/// </summary>
		private  int _TargetRotSign;

		private ImageList m_FormImages;

		private IContainer components;

		private string _Header;

		private ToolTip m_ToolTip;

		private System.Windows.Forms.Timer tiAutoOk;

		/// <summary>
		/// False while UpdateControl repopulates the controls, so SelectionChanged does not store
		/// the indices the combo box passes through.
		/// </summary>
		private bool _SetValues;

		private Point _StartLocation;

		/// <summary>
		/// Part probed by pvShowBasePlate; DeactivateControl clears it.
		/// </summary>
		private Part _SelectedPart;

		private ArrayList tempParts;

		private GraphicControl m_GraphicControl;

		public bool FormVisible;

		private ItemListView _view;

		private ToolWindow _tw;

		public TreeNode newSelectedNode;

		/// <summary>
		/// Previous target of the active instruction; its RefMatrix places the first position input
		/// and the Z vector input.
		/// </summary>
		public LgTargetMath TargetBefore;


		private PpBrowser browser;

		public delegate void FormCreateMachiningInstEventHandler(object r, EventArgs e);

		public enum e_FormImages
		{
			NotNailed,
			Nailed
		}

		/// <summary>
		/// Faces of the active path's machining surface; a pick counts only if it hits one of
		/// these.
		/// </summary>
		private Face[] _facelist = null;
        private Label label1;
        /// <summary>
        /// Set by GraphicPicker_GraphicPick when the picked face is in _facelist.
        /// </summary>
        private bool bPickedValid;

        public FormCreateMachiningcInst(ItemListView View, string Header, Point StartLocation)
		{
            // The surface and path node lookups go through this browser, taken from the first
            // control of the browser tool window.
            this.browser = ((Window)MainClass.BrowserToolWindow).Control.Controls[0] as PpBrowser;
            this._Header = Header;
			this._StartLocation = StartLocation;
			this._SetValues = false;
			this.InitializeComponent();
			this.BuildControls();
			// Entry 0 describes the previous position and entry 1 the target point;
			// UpdateUsedPosInputs pairs them with m_PosInputs by index.
			this.posInputDataLin[0] = new PosInputData(InterfaceHelper.TextPreviousPosition, string.Empty, 16, 0, false, false);
			this.posInputDataLin[1] = new PosInputData(InterfaceHelper.TextToPoint, string.Empty, 16, 0, false, true);
			this._Ref_Z_VectInputData = new PosInputData(ResManager.GetString("LABEL_TEXT_POSITION"), InterfaceHelper.TextBasePlate, 16, 0, true, true, true);
		}

		/// <summary>
		/// Disposes the designer container, which owns the image list, tooltip and timer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormCreateMachiningcInst));
			this.m_DataInput = new GroupBox();
			this.m_RefCoordSystem = new ReferenceComboBox();
			this.m_lbRefCoordSystem = new Label();
			this.m_Close = new Button();
			this.m_Apply = new Button();
			this.m_FormImages = new ImageList(this.components);
			this.m_ToolTip = new ToolTip(this.components);
			this.tiAutoOk = new System.Windows.Forms.Timer(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.m_DataInput.SuspendLayout();
			this.SuspendLayout();
			this.m_DataInput.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.m_DataInput.Controls.Add(this.m_RefCoordSystem);
			this.m_DataInput.Controls.Add(this.m_lbRefCoordSystem);
			this.m_DataInput.Location = new Point(3, 3);
			this.m_DataInput.Name = "m_DataInput";
			this.m_DataInput.Size = new Size(298, 102);
			this.m_DataInput.TabIndex = 1;
			this.m_DataInput.TabStop = false;
			this.m_DataInput.Text = "Data Input";
			this.m_RefCoordSystem.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.m_RefCoordSystem.GraphicalFrameSize = 0.25;
			this.m_RefCoordSystem.GraphicalFrameWidth = 5;
			this.m_RefCoordSystem.Location = new Point(8, 40);
			this.m_RefCoordSystem.Name = "m_RefCoordSystem";
			this.m_RefCoordSystem.RefCoordSys = null;
			this.m_RefCoordSystem.ShowGraphicalFrame = true;
			this.m_RefCoordSystem.Size = new Size(282, 21);
			this.m_RefCoordSystem.TabIndex = 1;
			this.m_RefCoordSystem.Text = "referenceComboBox1";
			this.m_lbRefCoordSystem.AutoSize = true;
			this.m_lbRefCoordSystem.Location = new Point(8, 16);
			this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
			this.m_lbRefCoordSystem.Size = new Size(57, 13);
			this.m_lbRefCoordSystem.TabIndex = 0;
			this.m_lbRefCoordSystem.Text = "Reference";
			this.m_Close.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.m_Close.Location = new Point(215, 361);
			this.m_Close.Name = "m_Close";
			this.m_Close.Size = new Size(75, 24);
			this.m_Close.TabIndex = 3;
			this.m_Close.Text = "Cancel";
			this.m_Close.Click += new EventHandler(this.m_Cancel_Click);
			this.m_Apply.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.m_Apply.Location = new Point(135, 361);
			this.m_Apply.Name = "m_Apply";
			this.m_Apply.Size = new Size(75, 24);
			this.m_Apply.TabIndex = 2;
			this.m_Apply.Text = "OK";
			this.m_ToolTip.SetToolTip(this.m_Apply, resources.GetString("m_Apply.ToolTip"));
			this.m_Apply.Click += new EventHandler(this.m_Apply_Click);
			this.m_FormImages.ImageStream = (ImageListStreamer)resources.GetObject("m_FormImages.ImageStream");
			this.m_FormImages.TransparentColor = Color.Transparent;
			this.m_FormImages.Images.SetKeyName(0, "");
			this.m_FormImages.Images.SetKeyName(1, "");
			this.tiAutoOk.Interval = 500;
			this.tiAutoOk.Tick += new EventHandler(this.tiAutoOk_Tick);
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 210);
			this.label1.MaximumSize = new System.Drawing.Size(190, 200);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(189, 91);
			this.label1.TabIndex = 10;
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.Visible = false;
			this.AutoScroll = true;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_Apply);
			this.Controls.Add(this.m_Close);
			this.Controls.Add(this.m_DataInput);
			this.Name = nameof(FormCreateMachiningcInst);
			this.Size = new Size(298, 398);
			this.m_DataInput.ResumeLayout(false);
			this.m_DataInput.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Lays out the controls with an 8 pixel margin on each side: with the designer width of
		/// 298 the group box gets 298 - 16 = 282 pixels, and its children get the group's client
		/// width minus 16. Each position input is placed 4 pixels below the one before it.
		/// </summary>
		private void BuildControls()
		{
			base.SuspendLayout();
			int xNextControl = 8;
			Size size = base.ClientSize;
			int Width = size.Width - 2 * xNextControl;
			this.m_DataInput.Location = new Point(4, 4);
			this.m_DataInput.Width = Width;
			Width = this.m_DataInput.ClientSize.Width - 2 * xNextControl;
			this.m_lbRefCoordSystem.Location = new Point(xNextControl, 16);
			this.m_RefCoordSystem.Location = this.LocationNextControl(this.m_lbRefCoordSystem, xNextControl, 0);
			((Control)this.m_RefCoordSystem).Width = Width;
			int yNextControl = ((Control)this.m_RefCoordSystem).Top + ((Control)this.m_RefCoordSystem).Height + 4;
			for (int i = 0; i < this.m_PosInputs.Length; i++)
			{
				this.m_PosInputs[i] = new PosInput(i);
				this.m_PosInputs[i].Location = new Point(xNextControl, yNextControl);
				this.m_PosInputs[i].Width = Width;
				yNextControl = yNextControl + this.m_PosInputs[i].Height + 4;
				((Control)this.m_PosInputs[i]).Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
				this.m_DataInput.Controls.Add(this.m_PosInputs[i]);
			}
			// The Z vector input is created hidden below the position inputs; pvSetControlHeight
			// moves it again once the heights are known.
			this.m_Ref_Z_Vector = new PosInput(0, 2);
			((Control)this.m_Ref_Z_Vector).Visible = false;
			this.m_DataInput.Controls.Add(this.m_Ref_Z_Vector);
			((Control)this.m_Ref_Z_Vector).Location = new Point(xNextControl, yNextControl);
			((Control)this.m_Ref_Z_Vector).Width = Width;
			((Control)this.m_Ref_Z_Vector).Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.m_Ref_Z_Vector.AutoViewCenter = false;
			this.m_Ref_Z_Vector.SelectPosInput += new PosInput.PosInputEventHandler(this.m_Ref_Z_Vector_SelectPosInput);
			((Control)this.m_DataInput).Text = InterfaceHelper.TextDataInput;
			InterfaceHelper.DefineButton(this.m_Close, (int)InterfaceHelper.eButtonType.Close);
			InterfaceHelper.DefineButton(this.m_Apply, (int)InterfaceHelper.eButtonType.OK);
			// Must follow the loop above, since it reads the second position input's final place.
			this.pvSetControlHeight();
			this.m_RefCoordSystem.SelectionChanged += new EventHandler(this.m_RefCoordSystem_SelectionChanged);
			this.m_lbRefCoordSystem.Text = ResManager.GetString("LABEL_TEXT_REFERENCE");
			this.m_ToolTip.SetToolTip(this.m_DataInput, ResManager.GetString("TOOLTIP_CREATE_MACHINING_INST"));
			this.tiAutoOk.Interval = 500;
			// The timer stays stopped here; its Tick handler stops it again before applying.
			this.tiAutoOk.Stop();
			this.tempParts = new ArrayList();
			((Control)this).Location = new Point(0, 0);
			((Control)this).Dock = DockStyle.Fill;
			((Control)this).ResumeLayout();
		}

		/// <summary>
		/// Sizes the group box to end 4 pixels below the second position input, puts Cancel
		/// right-aligned 4 pixels below the group and OK 4 pixels to its left, then fits the
		/// panel's height to the buttons plus the bottom border.
		/// </summary>
		private void pvSetControlHeight()
		{
			((Control)this.m_Ref_Z_Vector).Top = ((Control)this.m_PosInputs[1]).Top + ((Control)this.m_PosInputs[1]).Height + 4;
			((Control)this.m_DataInput).Height = ((Control)this.m_PosInputs[1]).Bottom + 4;
			this.m_Close.Location = LocationNextControl(this.m_DataInput, this.m_DataInput.Left + this.m_DataInput.Width - ((Control)this.m_Close).Width, 4);
			this.m_Apply.Location = new Point(this.m_Close.Left - ((Control)this.m_Apply).Width - 4, this.m_Close.Top);
			this.ClientSize = new Size(((Control)this).MinimumSize.Width, this.m_Close.Top + this.m_Close.Height + InterfaceHelper.BottomBorder);
		}

		/// <summary>
		/// Returns a point at the given left edge, Spacing pixels below the bottom of cntrl.
		/// </summary>
		private Point LocationNextControl(Control cntrl, int Left, int Spacing)
		{
			return new Point(Left, cntrl.Top + cntrl.Height + Spacing);
		}



		/// <summary>
		/// Prepares the panel for the active path item of View. Picking is reset and re-armed, then
		/// the surface face list is read, then for a process section the reference systems and
		/// position inputs are filled from the instruction's target. With no faces the panel is
		/// disabled and the method returns before _SetValues is set, so reference selections are
		/// ignored.
		/// </summary>
		public void UpdateControl(ItemListView View, ToolWindow tw)
		{
            this._view = View;
            this._tw = tw;
            this.m_GraphicControl = GetGraphicControl();
            this.tiAutoOk.Stop();
            this._SetValues = false;
            // Unsubscribing before subscribing again keeps a single pick handler attached however
            // often UpdateControl runs.
            DeactivateControl();
            ActivateGrapickPickMode();
            this.Text = this._Header + " " + InterfaceHelper.TextAfter + ": " + View.ActivePathItem.ItemName;
			Station station = Project.ActiveProject as Station;
			PathItem actPathItem = _view.ActivePathItem;
			LgPath actLgPath = new LgPath(actPathItem.PathProcedure);
			station.ActiveTask.ActivePathProcedure = actPathItem.PathProcedure;
            this._ControllerIndex = this._view.ControllerIndex;
			this._TaskIndex = this._view.TaskIndex;
			this._ProcessTemplateName = this._view.GetStoredProcessTemplateName(actPathItem.Index, false);

            // The surface node is found by the path's module name, and its face list limits which
            // picks are accepted.
            TreeNode surfaceNode = this.GetSurfaceNode(_view.ControllerIndex, _view.TaskIndex, actLgPath.Path.ModuleName);
            NodeMachiningSurface tag = surfaceNode.Tag as NodeMachiningSurface;
			this._facelist = tag.FaceList;
			if (this._facelist == null || this._facelist.Length == 0)
			{
				base.Enabled = false;
				return;
			}
			if (actPathItem.IsProcessSection)
			{
				RsTarget target = actPathItem.LgTarget.Target;
				refCoordSys = new RefCoordSys();
				worldRefCoordSys = new WorldRefCoordSys("World");
				ucsRefCoordSys = new UcsRefCoordSys("UCS");
				// Parent is the target's work object frame and Local the target's own reference
				// frame; the list order World, Parent, UCS, Local fixes the meaning of
				// _SelectedRefCoordIndex.
				parentRefCoordSys = new ParentRefCoordSys(target.WorkObject.Name);
				((RefCoordSysItem)parentRefCoordSys).Transform = target.WorkObject.ObjectFrame;
				localRefCoordSys = new LocalRefCoordSys("Local");
				((RefCoordSysItem)localRefCoordSys).Transform = target.ReferenceFrame;
				refCoordSys.Items.Add(worldRefCoordSys);
				refCoordSys.Items.Add(parentRefCoordSys);
				refCoordSys.Items.Add(ucsRefCoordSys);
				refCoordSys.Items.Add(localRefCoordSys);
				m_RefCoordSystem.RefCoordSys = refCoordSys;
				m_RefCoordSystem.SelectedIndex = _SelectedRefCoordIndex;
				_IndicatorSize = AppSettings.Global.TemporaryObjectSizes.SphereRadius;
				TargetBefore = new LgTargetMath(target);
				_ = TargetBefore.AngleXYS;
				// Any x angle above zero gives -1; zero or below gives 1.
				if (TargetBefore.AngleXYS.x > 0.0)
				{
					this._TargetRotSign = -1;
				}
				else
				{
					this._TargetRotSign = 1;
				}
				this.UpdateUsedPosInputs();
			}
			((Window)tw).Caption = this.Text;
			this._SetValues = true;
			// OK stays disabled until a pick lands on a listed face.
			this.m_Apply.Enabled = false;
		}



		/// <summary>
		/// Returns the control of the first document window that shows graphics, or null if none
		/// exists, and hooks that window's Closing so the field is cleared when it closes.
		/// </summary>
		private GraphicControl GetGraphicControl()
		{
			GraphicControl result = null;
			foreach (Window window in UIEnvironment.Windows)
			{
				if (window.Control is GraphicControl && window is DocumentWindow)
				{
					window.Closing -= new CancelEventHandler(this.w_Closing);
					window.Closing += new CancelEventHandler(this.w_Closing);
					result = (GraphicControl)window.Control;
					break;
				}
			}
			return result;
		}

		private void m_GraphicControl_Disposed(object sender, EventArgs e)
		{
			this.m_GraphicControl = null;
		}

		private void w_Closing(object sender, CancelEventArgs e)
		{
			this.m_GraphicControl = null;
		}

		/// <summary>
		/// Index 0 shows the previous target, placed by its RefMatrix; index 1 receives picks and
		/// becomes the active input. The Z vector input starts at the same matrix.
		/// </summary>
		private void UpdateUsedPosInputs()
		{
			this.m_PosInputs[0].InitControl(0, 5, refCoordSys);
			this.m_PosInputs[0].ActivateControl(this.posInputDataLin[0], this._IndicatorSize);
			this.m_PosInputs[0].Matrix = TargetBefore.RefMatrix;
			this.m_PosInputs[0].AutoViewCenter = false;
			this.m_PosInputs[1].InitControl(1, 5, refCoordSys);
			this.m_PosInputs[1].ActivateControl(this.posInputDataLin[1], this._IndicatorSize);
			this.m_PosInputs[1].AutoViewCenter = false;
			this.m_Ref_Z_Vector.InitControl(2, 11, refCoordSys);
			this.m_Ref_Z_Vector.ActivateControl(this._Ref_Z_VectInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, TargetBefore.RefMatrix, 2, true);
			this.m_ActivePosInput = this.m_PosInputs[1];
			this.m_ActivePosInput.ShowArrow = true;
		}

		/// <summary>
		/// Clears the part, all position inputs and the pick handler; ActivateGrapickPickMode must
		/// follow for picks to be seen again.
		/// </summary>
		public void DeactivateControl()
		{
			this._SelectedPart = null;
			for (int i = 0; i < this.m_PosInputs.Length; i++)
			{
				this.m_PosInputs[i].ResetControl();
			}
			this.m_Ref_Z_Vector.ResetControl();
			this.DeactivateGrapickPickMode();
		}

		public int TargetSign
		{
			get
			{
				return this._TargetRotSign;
			}
		}

		/// <summary>
		/// Acts only after UpdateControl has finished. Stores the new index for the next
		/// instruction and refreshes the shown numbers of inputs that already hold a picked
		/// position.
		/// </summary>
		private void m_RefCoordSystem_SelectionChanged(object sender, EventArgs e)
		{
			if (this._SetValues)
			{
				this._SelectedRefCoordIndex = this.m_RefCoordSystem.SelectedIndex;
				for (int i = 0; i < this.m_PosInputs.Length; i++)
				{
					if (this.m_PosInputs[i].PickPositionValid)
					{
						this.m_PosInputs[i].UpdateNumTextBoxArray();
					}
				}
			}
		}

		private void DeactivateGrapickPickMode()
		{
			GraphicPicker.GraphicPick -= this.GraphicPicker_GraphicPick;
		}

		/// <summary>
		/// Also switches the graphics picker to face selection, so picks deliver Face objects that
		/// can be matched against _facelist.
		/// </summary>
		private void ActivateGrapickPickMode()
		{
			if (this.m_PosInputs[1] != null)
			{
				this.m_PosInputs[1].ShowArrow = true;
			}
			GraphicPicker.GraphicPick += this.GraphicPicker_GraphicPick;
            MainClass.GetGraphicControl().Picker.SelectionMode = SelectionModes.Face;
        }

		/// <summary>
		/// Accepts a pick only when an input is active and the picked object is a face of the
		/// machining surface. On success the first vector from the face's GetNormalToSurface, the
		/// one CreateNewTargetRCSGlobalFrame treats as the hit point, becomes the new position and
		/// OK is enabled. Otherwise the input is zeroed, OK disabled and the controls reset, with
		/// picking re-armed so the user can try again.
		/// </summary>
		private void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
		{
			if (this._facelist == null || this._facelist.Length == 0)
			{
				return;
			}
			// Cleared first so an earlier valid pick never carries over to this one.
			this.bPickedValid = false;
			this._selectedFace = null;
			Vector3 pickedPoint;
			Vector3 hitPoint = default;
			Vector3 hitPointNormal = default;
			if (this.m_ActivePosInput != null && e.PickedObject != null)
			{
				ProjectObject parent = this._facelist[0].Body.Parent;
				pickedPoint = new Vector3(e.PickedPosition.x, e.PickedPosition.y, e.PickedPosition.z);
				if (e.PickedObject is Face)
				{
					this._selectedFace = (e.PickedObject as Face);
					Face[] facelist = this._facelist;
					// Face equality decides membership; a face of another surface leaves
					// bPickedValid false.
					foreach (Face face in facelist)
					{
						if (face.Equals(this._selectedFace))
						{
							this.bPickedValid = true;
							break;
						}
					}
				}
				if (this.bPickedValid && this._selectedFace != null)
				{
					this._selectedFace.GetNormalToSurface(pickedPoint, ref hitPoint, ref hitPointNormal);
					this.m_ActivePosInput.Position = hitPoint;
					this.pvShowBasePlate();
					this.m_Apply.Enabled = true;
					this.m_ActivePosInput.ShowArrow = true;
				}
				else
				{
					this.m_ActivePosInput.ShowArrow = true;
					this.bPickedValid = false;
					this.m_ActivePosInput.Position = new Vector3(0.0, 0.0, 0.0);
					this.m_Apply.Enabled = false;
					this.DeactivateControl();
					this.ActivateGrapickPickMode();
				}
			}
			else
			{
				if (this.m_ActivePosInput != null)
				{
					this.m_ActivePosInput.ShowArrow = true;
				}
				this.bPickedValid = false;
				if (this.m_ActivePosInput != null)
				{
					this.m_ActivePosInput.Position = new Vector3(0.0, 0.0, 0.0);
				}
				this.m_Apply.Enabled = false;
				this.DeactivateControl();
				this.ActivateGrapickPickMode();
			}
		}

		private TreeNode GetSurfaceNode(int controllerIndex, int taskIndex, string surfaceName)
		{
            return this.browser.GetSurfaceNodeByName(controllerIndex, taskIndex, surfaceName);
		}

        private TreeNode GetPathNode(int controllerIndex, int taskIndex, TreeNode surfaceNode, string pathName)
        {
            return this.browser.GetPathNodeByName(controllerIndex, taskIndex, pathName);
        }

        /// <summary>
        /// Returns the distance from TestPoint to the nearest surface point of Part, or -1 when the
        /// part is hidden, has no geometry, or the lookup fails or throws.
        /// </summary>
        private double pvDistanceToTestPoint(Part Part, Vector3 TestPoint)
		{
			double distance = -1.0;
			try
			{
				if (Part.Visible && Part.HasGeometry)
				{
					Vector3 nearestPoint = default;
					Vector3 nearestNormal = default;
					if (this.pvGetNormalToSurface(Part, TestPoint, out nearestPoint, out nearestNormal, out Face _))
					{
						distance = nearestPoint.Subtract(TestPoint).Length();
					}
				}
			}
			catch
			{
				distance = -1.0;
			}
			return distance;
		}

		/// <summary>
		/// Builds frames from the new and previous positions and the previous face normal. With a
		/// part set it tries up to four probe points around FrameBefore's origin in its xy plane,
		/// searching along the face normal. The radius starts at 0.0005 and grows by 0.001 when the
		/// probe ended inside the part; otherwise the angle turns by pi/8. The first hit sets the Z
		/// vector input's matrix; with none, its position falls back to FrameBefore's origin.
		/// </summary>
		private void pvShowBasePlate()
		{
			Frames frames = new Frames(this.m_PosInputs[1].Position, this.m_PosInputs[0].Position, this.m_PosInputs[0].FaceNormal, 1, 64, 1, false);
			if (this._SelectedPart != null)
			{
				bool hitFound = false;
				double probeAngle = 0.0;
				double probeRadius = 0.0005;
				for (int i = 0; i < 4; i++)
				{
					
						// Example: the first try, angle 0 and sign 1, gives the local offset (0,
						// 0.0005, 0), mapped into world by FrameBefore.
						Vector3 targetPosDeltaVector = frames.FrameBefore.MultiplyPoint(new Vector3(System.Math.Sin(probeAngle) * this._TargetRotSign * probeRadius, System.Math.Cos(probeAngle) * this._TargetRotSign * probeRadius, 0));
						Vector3 hitPoint = default;
						Vector3 hitPointNormal = new Vector3(0.0, 0.0, 1.0);
						if (this.FindNormalToSurfaceAlongVector(this._SelectedPart, targetPosDeltaVector, this.m_PosInputs[0].FaceNormal, 0.005, out hitPoint, out hitPointNormal, out bool TestPointInside))
					{
						hitFound = true;
						this.m_Ref_Z_Vector.Matrix = this.pvConvertNormalToSurfaceToMatrix(this._SelectedPart, hitPoint, hitPointNormal);
						break;
					}
					else if (TestPointInside)
					{
						probeRadius += 0.001;
					}
					else
					{
						probeAngle += System.Math.PI / 8.0;
					}
				}

				if (!hitFound)
				{
					this.m_Ref_Z_Vector.Position = frames.FrameBefore.Translation;
				}
			}
		}

		/// <summary>
		/// Walks a test point along SearchVector for at most 10 steps, staying within
		/// MaxSearchDistance of the start. Each step queries the nearest surface point from the
		/// test point and from a point 0.003 ahead, and a failed query ends the search. It succeeds
		/// once the ahead point is outside, the vector from the hit point to the test point lies
		/// within pi/20 (9 degrees) of SearchVector and the distance is small. IsInsidePart reports
		/// the last ahead point's state.
		/// </summary>
		private bool FindNormalToSurfaceAlongVector(Part Part, Vector3 StartTestPoint, Vector3 SearchVector, double MaxSearchDistance, out Vector3 HitPointResult, out Vector3 HitPointNormalResult, out bool IsInsidePart)
		{
			bool found = false;
			HitPointResult = default;
			HitPointNormalResult = new Vector3(0.0, 0.0, 1.0);
			IsInsidePart = true;
			Vector3 testPoint = StartTestPoint;
			for (int i = 0; i < 10; i++)
			{
				Vector3 aheadPoint = testPoint.Add(SearchVector.Multiply(0.003));
				Vector3 hitPoint;
				Vector3 hitPointNormal;
				bool testPointInside;
				bool aheadPointInside;
				if (!this.pvSearchNormalToSurface(Part, testPoint, out hitPoint, out hitPointNormal, out testPointInside)
					|| !this.pvSearchNormalToSurface(Part, aheadPoint, out Vector3 _, out Vector3 _, out aheadPointInside))
				{
					break;
				}
				IsInsidePart = aheadPointInside;
				Vector3 toSurface = testPoint.Subtract(hitPoint);
				if (testPoint.Subtract(StartTestPoint).Length() > MaxSearchDistance)
				{
					break;
				}
				double angle = 0.0;
				if (toSurface.Length() > 1e-05)
				{
					angle = SearchVector.Angle(toSurface);
				}
				// Test point outside but ahead point inside means the walk would enter the part,
				// so the search gives up.
				if (aheadPointInside && !testPointInside)
				{
					break;
				}
				if (!aheadPointInside && angle < System.Math.PI / 20.0 && (toSurface.Length() < MaxSearchDistance || toSurface.Length() < 0.001))
				{
					HitPointResult = hitPoint;
					HitPointNormalResult = hitPointNormal;
					found = true;
					break;
				}
				// The step equals the current distance to the surface, at least distanceError;
				// inside the part it moves forward along SearchVector, outside it moves back.
				// Example: a test point inside the part 0.002 from the surface moves 0.002
				// forward.
				double step = System.Math.Max(distanceError, toSurface.Length());
				if (testPointInside)
				{
					testPoint = testPoint.Add(SearchVector.Multiply(step));
				}
				else
				{
					testPoint = testPoint.Subtract(SearchVector.Multiply(step));
				}
				if (testPoint.Subtract(StartTestPoint).Length() > MaxSearchDistance)
				{
					break;
				}
				// The outputs keep the last probed point even when the search ends without
				// success; pvShowBasePlate reads them only when true is returned.
				HitPointResult = hitPoint;
				HitPointNormalResult = hitPointNormal;
			}
			return found;
		}

		/// <summary>
		/// Finds the nearest surface point and normal on Part and whether TestPoint lies inside the
		/// body of the nearest face. The inside test uses the point moved into the part's local
		/// coordinates through the inverse global matrix. Any exception, including a missing face,
		/// yields false with zeroed outputs and outside.
		/// </summary>
		private bool pvSearchNormalToSurface(Part Part, Vector3 TestPoint, out Vector3 HitPoint, out Vector3 HitPointNormal, out bool TestPointInside)
		{
			bool found = false;
			Face face = null;
			HitPoint = default;
			HitPointNormal = default;
			try
			{
				Part.GetNormalToSurface(TestPoint, ref HitPoint, ref HitPointNormal, ref face);
				Matrix4 partInverse = Part.Transform.GlobalMatrix.Inverse();
				Vector3 localTestPoint = partInverse.MultiplyPoint(TestPoint);
				TestPointInside = face.Body.IsPointInside(localTestPoint);
				found = true;
			}
			catch
			{
				HitPoint = default;
				HitPointNormal = default;
				TestPointInside = false;
			}
			return found;
		}

		/// <summary>
		/// Builds a frame at HitPoint whose z axis is the unit normal and whose x axis is the
		/// part's x axis projected onto the surface plane. When the normal is almost parallel to
		/// the part's x axis, whose cross product would be near zero, the part's y axis is used
		/// instead. Example: normal (0,0,1) and part x (1,0,0) give y = (0,1,0) and x = (1,0,0).
		/// </summary>
		private Matrix4 pvConvertNormalToSurfaceToMatrix(Part Part, Vector3 HitPoint, Vector3 HitPointNormal)
		{
			Vector3 zAxis = HitPointNormal;
            zAxis.Normalize();
			Vector3 partX = new Vector3(Part.Transform.GlobalMatrix.x);
			Vector3 partY = new Vector3(Part.Transform.GlobalMatrix.y);
			Vector3 xAxis;
			Vector3 yAxis;
		    if ((zAxis.AlmostEquals(partX)) | (zAxis.AlmostEquals(-partX)))
		    {
		        xAxis = partY.Cross(zAxis);
		        xAxis.Normalize();
		        yAxis = zAxis.Cross(xAxis);
		        yAxis.Normalize();
		    }
		    else
		    {
		        yAxis = zAxis.Cross(partX);
		        yAxis.Normalize();
		        xAxis = yAxis.Cross(zAxis);
		        xAxis.Normalize();
		    }
            return new Matrix4(HitPoint)
			{
				x = new Vector4(xAxis, 0.0),
				y = new Vector4(yAxis, 0.0),
				z = new Vector4(zAxis, 0.0)
			};
		}

		/// <summary>
		/// Same lookup as pvSearchNormalToSurface without the inside test; returns false, zeroed
		/// vectors and a null Face on any exception.
		/// </summary>
		private bool pvGetNormalToSurface(Part Part, Vector3 TestPoint, out Vector3 HitPoint, out Vector3 HitPointNormal, out Face Face)
		{
			bool found = true;
			HitPoint = default;
			HitPointNormal = default;
			Face = null;
			try
			{
                Part.GetNormalToSurface(TestPoint, ref HitPoint, ref HitPointNormal, ref Face);
			}
			catch
			{
				Face = null;
				HitPoint = default;
				HitPointNormal = default;
				found = false;
			}
			return found;
		}

		private void m_Cancel_Click(object sender, EventArgs e)
		{
			EventArgs e2 = new EventArgs();
			if (this.HideForm != null)
			{
				this.HideForm(this, e2);
			}
		}

		/// <summary>
		/// Stops the timer before applying so one tick causes one apply.
		/// </summary>
		private void tiAutoOk_Tick(object sender, EventArgs e)
		{
			this.tiAutoOk.Stop();
			this.SendApplyClicked();
		}

		private void m_Apply_Click(object sender, EventArgs e)
		{
			this.SendApplyClicked();
		}

		/// <summary>
		/// OK is disabled first so a second click cannot start another regeneration. The path node
		/// is looked up by the path's module and name. The instruction is regenerated at the old
		/// instruction index with the old offset, angles and configuration, a zero anchor and the
		/// path's application property, or the default one if the task has none.
		/// </summary>
		private void SendApplyClicked()
		{
			this.m_Apply.Enabled = false;
			Matrix4 newTargetFrame = this.CreateNewTargetRCSGlobalFrame(this._selectedFace, this.m_PosInputs[0].Position, this.m_PosInputs[1].Position);
            Station station = Project.ActiveProject as Station;

            RsTask task = station.Irc5Controllers[_view.ControllerIndex].Tasks[_view.TaskIndex];
            PathItem oldInstruction = _view.ActivePathItem;
            LgTask logicTask = new LgTask(task);
            LgPath logicPath = new LgPath(oldInstruction.PathProcedure);
            Part workingPieceRef = new Part();
            Vector3 anchor = new Vector3(0.0, 0.0, 0.0);
            TreeNode surfaceNode = this.GetSurfaceNode(_view.ControllerIndex, _view.TaskIndex, logicPath.Path.ModuleName);
            TreeNode pathNode = GetPathNode(_view.ControllerIndex, _view.TaskIndex, surfaceNode, ((ProjectObject)logicPath.Path).Name);
            NodePathProcedure nodePathProc = pathNode.Tag as NodePathProcedure;
            List<RsTarget> targetInstructions = new List<RsTarget>();
            RobotConfiguration configSettings = this._view.GetConfigSetting(oldInstruction.Index);
            double speed;
            if (nodePathProc != null)
            {
                // The value from GetForce is what is passed as the speed argument.
                speed = nodePathProc.LgPath.GetForce();
                ApplicationProperty applicationProperty = ApplicationProperty.GetApplicationProperty(task, nodePathProc.LgPath.ApplicationPropertyName);
                if (applicationProperty == null)
                {
                    applicationProperty = ApplicationProperty.GetDefaultApplicationProperty();
                }
                GeneratePathOnFace.AddMachiningInstruction(task, logicPath.Path.ModuleName, oldInstruction.PathProcedure, logicPath.Task.ActiveWorkObject, logicPath.Task.ActiveTool, applicationProperty, oldInstruction.InstructionIndex, newTargetFrame, oldInstruction.LgTarget.Offset, oldInstruction.LgTarget.AngleXYS, anchor, 1, false, configSettings, speed, out targetInstructions);
            }
            EventArgs e2 = new EventArgs();
			if (this.ApplyPressed != null)
			{
				this.ApplyPressed(this, e2);
			}
		}

        /// <summary>
        /// Builds the new target frame at NewTargetPosition: z is the reversed face normal there, x
        /// points from the previous to the new position, made perpendicular to z, and y = z × x. Example: previous (0,0,0),
        /// new (10,0,0) and normal (0,0,1) give z = (0,0,-1), x = (1,0,0) and y = (0,-1,0). If both
        /// positions coincide, x is a zero vector and has no direction.
        /// </summary>
        public Matrix4 CreateNewTargetRCSGlobalFrame(Face selectedFace, Vector3 PreviousTargetPosition, Vector3 NewTargetPosition)
        {
            Vector3 HitPoint = default;
            Vector3 Normal = default;
            Vector3 x;
            Vector3 y;
            Vector3 z;
            selectedFace.GetNormalToSurface(NewTargetPosition, ref HitPoint, ref Normal);
            z = Normal.Multiply(-1.0);
            x = NewTargetPosition - PreviousTargetPosition;
            y = z.Cross(x);
            x = y.Cross(z);
            x.Normalize();
            y.Normalize();
            z.Normalize();
            Matrix4 OriginalTargetFrame = new Matrix4(x, y, z, NewTargetPosition);

            return OriginalTargetFrame;

        }



        /// <summary>
        /// Selecting the Z vector input clears the active input, so later picks take the reset
        /// branch of GraphicPicker_GraphicPick until UpdateControl runs again.
        /// </summary>
        private void m_Ref_Z_Vector_SelectPosInput(object r, EventArgs e)
		{
			if (!this.m_Ref_Z_Vector.ShowArrow)
			{
				this.m_Ref_Z_Vector.ShowArrow = true;
			}
			this.m_ActivePosInput = null;
		}


    }
}
