/*
 * Shows the position of a selected path target in a reference frame the user picks, converted from
 * SI to the active length unit, and reports edits through ValueChanged. UpdateControl chooses the
 * target, rebuilds the frame list and fills the three boxes through UpdateNumTextBoxes. The
 * _SetValues flag is cleared while boxes are filled in code, so only user edits raise
 * ValueChanged. Callers then read Position (converted back to SI), Mask, UseLocalReference and
 * Reference.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls; 
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic; 

namespace DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls
{
	public class ucModifyRcsPos : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Index of the Local frame in the list UpdateControl builds (World 0, work object 1, UCS
		/// 2, Local 3); the list order must stay in step with this value.
		/// </summary>
		private const int cLOCAL_REFERENCE			= 3;

		#region Classmembers
		/// <summary>
		/// Per-axis switch for X, Y and Z, kept in step with the tree checkboxes by
		/// m_MaskSel_AfterCheck; all three start on.
		/// </summary>
		private bool[] _Enabled = {true,true,true};
		private NumericTextBoxArray m_RcsPosition;

		public delegate void ucModifyRcsPosEventHandler(object r, EventArgs e);
		RefCoordSys		refCoordSys;
		WorldRefCoordSys	worldRefCoordSys;
		UcsRefCoordSys		ucsRefCoordSys;
		ParentRefCoordSys	parentRefCoordSys;
		LocalRefCoordSys	localRefCoordSys;

		private int			_SelectedRefCoordIndex;
		/// <summary>
		/// While false, box and frame-selection changes made in code are ignored and do not raise
		/// ValueChanged.
		/// </summary>
		private bool		_SetValues				= false;
		private int			_InstructionType;
		private bool		_IsProcessSection;
		private bool		_ValidSelection;
		private LgTargetMath Data;
		/// <summary>
		/// Refreshed only by UpdateNumTextBoxes when a frame list exists and a non-local frame is
		/// selected; otherwise it keeps its previous value.
		/// </summary>
		public			Matrix4	Reference;

		public event ucModifyRcsPosEventHandler ValueChanged;
		private Quantity			m_LengthQuantity				= Quantity.Length;
		#endregion


		#region Public Methods
		public ucModifyRcsPos () : base ()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			BuildControls();
			Reference = new Matrix4();
		}

		/// <summary>
		/// Must run before the panel holds real data: until then Data is null and the boxes are
		/// empty.
		/// </summary>
		public void UpdateControl(ItemListView View)
		{
			_SetValues = false;
			m_RcsPosition.LabelText		= ResManager.GetString("LABEL_TEXT_POSITION") + " (" + m_LengthQuantity.ActiveMeasuringUnit.DisplayName + ")";
			
			PathItem Item = null;
			// The active item wins; otherwise the first valid item in the selected index range is
			// used, scanning from the lowest index.
			if (IsValidPathItem(View.ActivePathItem))
			{
				Item = View.ActivePathItem;
			}
			else
			{
				for (int i = View.SelectedIndexMin; i <= View.SelectedIndexMax; i++)
				{
					if (IsValidPathItem((PathItem)View.ItemList.Controls[i]))
					{
						Item = (PathItem)View.ItemList.Controls[i];
						break;
					}
				}
			}

			if (Item != null)
			{	// at least one valid selection
				RsTarget Target = Item.LgTarget.Target;
				Data = new LgTargetMath(Target);

				// A new frame list is built on every call, so the work object and local frames
				// always match the chosen target.
				refCoordSys			= new RefCoordSys();
				worldRefCoordSys	= new WorldRefCoordSys("World");
				ucsRefCoordSys		= new UcsRefCoordSys("UCS");
				parentRefCoordSys	= new ParentRefCoordSys(Target.WorkObject.Name);
				parentRefCoordSys.Transform = Target.WorkObject.ObjectFrame;
				localRefCoordSys	= new LocalRefCoordSys("Local");
				localRefCoordSys.Transform = Target.ReferenceFrame;
				refCoordSys.Items.Add(worldRefCoordSys);
				refCoordSys.Items.Add(parentRefCoordSys);
				refCoordSys.Items.Add(ucsRefCoordSys);
				refCoordSys.Items.Add(localRefCoordSys);
				m_RefCoordSystem.RefCoordSys	= refCoordSys;
				// _SetValues is false here, so any SelectionChanged raised by this assignment is
				// ignored and the stored index is kept across updates.
				m_RefCoordSystem.SelectedIndex	= _SelectedRefCoordIndex;

				_InstructionType	= Item.LgTarget.InstructionType;
				_IsProcessSection	= Item.IsProcessSection;
				_ValidSelection		= true;
			}
			else
			{	// no valid selection
				// With no valid item the boxes are filled from an empty LgTargetMath, and
				// refCoordSys keeps whatever list an earlier call left.
				Data				= new LgTargetMath();
				_InstructionType	= (int)LgTarget.ITypes.Undefined;
				_IsProcessSection	= false;
				_ValidSelection		= false;
			}

			UpdateNumTextBoxes();
			_SetValues = true;
		}


		public bool ValidSelection
		{
			get
			{
				return _ValidSelection;
			}
		}

		public  bool ModifyRelative
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The checkbox is hidden in InitializeComponent and checked in BuildControls, so this
		/// returns true unless code unchecks it.
		/// </summary>
		public bool ModifyTargetMatrix
		{
			get
			{
				if (m_LinkToTarget.Checked)
				return true;

				return false;
			}
		}

		/// <summary>
		/// True only when the fourth entry (Local) is selected; the boxes then show zeros.
		/// </summary>
		public  bool UseLocalReference
		{
			get
			{
				if (_SelectedRefCoordIndex == cLOCAL_REFERENCE)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Box values are in the active display unit and are converted back to SI here, so this is
		/// the reverse of UpdateNumTextBoxes.
		/// </summary>
		public  Vector3 Position
		{
			get
			{
				Vector3 v = new Vector3();
				v.x = m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_RcsPosition[0].Value);
				v.y = m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_RcsPosition[1].Value);
				v.z = m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_RcsPosition[2].Value);
				return v;
			}
		}

		/// <summary>
		/// Returns a copy, so a caller that changes the array does not change the panel's axis
		/// switches.
		/// </summary>
		public bool[] Mask
		{
			get
			{
				bool[] ret = {_Enabled[0], _Enabled[1], _Enabled[2]};
				return ret;
			}
		}

		/// <summary>
		/// Accepts more instruction types than IsValidPathItem does, which allows only MoveL,
		/// MoveC, MoveAbsJ and process sections.
		/// </summary>
		public bool IsValidInstructionType(int InstructionType)
		{
			switch (InstructionType)
			{
				case (int)LgTarget.ITypes.MoveL :
				case (int)LgTarget.ITypes.MoveC :
				case (int)LgTarget.ITypes.MoveAbsJ :
				case (int)LgTarget.ITypes.SearchL :
				case (int)LgTarget.ITypes.SearchC :
				case (int)LgTarget.ITypes.SoftMove0 :
					return true;
				default :
					return false;
			}
		}
		#endregion


		#region Private Methods
		/// <summary>
		/// Lays the controls out from the top down by moving a running top value, and places the
		/// position boxes to the right of the axis tree.
		/// </summary>
		private void BuildControls ()
		{
			int left   = 0;
			int top    = 0;
			
			
			m_lbRefCoordSystem.Location	= new Point(left, top);
			top = m_lbRefCoordSystem.Top + m_lbRefCoordSystem.Height;
			m_RefCoordSystem.Location = new Point(left, top); 
			top = m_RefCoordSystem.Top + m_RefCoordSystem.Height + 4;
			m_MaskSel.Location			= new Point(left, top);
			m_MaskSel.Width				= 70;

			m_lbRefCoordSystem.Text		= ResManager.GetString("LABEL_TEXT_REFERENCE");
			m_LinkToTarget.Text			= ResManager.GetString("LABEL_TEXT_LINK_TO_TARGET");
			m_LinkToTarget.Checked		= true;
			m_RcsPosition				= new NumericTextBoxArray();
			m_RcsPosition.NumTextBoxes	= 3;
			for (int i = 0; i < m_RcsPosition.NumTextBoxes; i++)
			{
				m_RcsPosition[i].ValueChanged += new EventHandler(ucModifyRcsPos_ValueChanged);
			}
			this.Controls.Add(m_RcsPosition);
			m_RcsPosition.Top			= m_MaskSel.Top;
			m_RcsPosition.LabelText		= InterfaceHelper.TextPositionXYZ + " (" + m_LengthQuantity.ActiveMeasuringUnit.DisplayName + ")";
			// The panel height comes from the position boxes, and the axis tree is stretched to
			// fill the height that remains.
			Height						= m_RcsPosition.Top + m_RcsPosition.Height + 30;
			m_MaskSel.Height			= Height - m_MaskSel.Top;
			m_RcsPosition.Left			= m_MaskSel.Left + m_MaskSel.Width + 4;
			m_RcsPosition.Width			= this.Width - m_RcsPosition.Left;
			m_RcsPosition.Anchor		= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			// m_MaskSel
			m_MaskSel.Nodes.Clear();
			TreeNode t = new TreeNode("X");
			t.Tag = 0;
			t.Checked = true;
			m_MaskSel.Nodes.Add(t);
			t = new TreeNode("Y");
			t.Tag = 1;
			t.Checked = true;
			m_MaskSel.Nodes.Add(t);
			t = new TreeNode("Z");
			t.Tag = 2;
			t.Checked = true;
			m_MaskSel.Nodes.Add(t);
			t.EnsureVisible();
			m_MaskSel.AfterCheck		+= new TreeViewEventHandler(m_MaskSel_AfterCheck);

			m_RefCoordSystem.SelectionChanged += new EventHandler (m_RefCoordSystem_SelectionChanged);
		}

		private void ucModifyRcsPos_ValueChanged(object sender, EventArgs e)
		{
			if (_SetValues)
			{
				EventArgs ev = new EventArgs();
				if (ValueChanged != null) ValueChanged(this, ev);
			}
		}

		/// <summary>
		/// Not guarded by _SetValues, so every check change raises ValueChanged, including changes
		/// made in code.
		/// </summary>
		private void m_MaskSel_AfterCheck(object sender,System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode n		= e.Node;
			// Tag is 0, 1 or 2 and is used directly as the index into _Enabled.
			int index		= (int)n.Tag;
			_Enabled[index]	= n.Checked;

			CheckStatus();

			// indicate to the outer world that something happened
			EventArgs ex = new EventArgs();
			if (ValueChanged != null) ValueChanged (this, ex);
		}

		/// <summary>
		/// A box is disabled whenever its axis is switched off in the tree.
		/// </summary>
		private void CheckStatus()
		{
			for (int i=0; i<3; i++)
			{
				m_RcsPosition[i].Enabled = _Enabled[i];
			}
		}

		/// <summary>
		/// Ignored while values are filled in code, so only a user's choice updates the stored
		/// index and redraws the boxes.
		/// </summary>
		private void m_RefCoordSystem_SelectionChanged(object sender, EventArgs e)
		{
			if (_SetValues)
			{
				_SelectedRefCoordIndex		= m_RefCoordSystem.SelectedIndex;
				UpdateNumTextBoxes ();

				EventArgs ex = new EventArgs();
				if (ValueChanged != null) ValueChanged (this, ex);
			}
		}

		private void ucModifyRCS_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			SetControlsSize();
		}

		private void SetControlsSize()
		{
			int NewWidth					= (this.Width - 8) / 3;
			m_RcsPosition.Left				= NewWidth + 8;
			m_RcsPosition.Width				= NewWidth * 2;
		}

		/// <summary>
		/// Clears _SetValues while writing, so the ValueChanged handlers on the boxes stay silent,
		/// and sets it back on exit.
		/// </summary>
		private void UpdateNumTextBoxes()
		{
			_SetValues = false;
			if (_SelectedRefCoordIndex == cLOCAL_REFERENCE)
			{
				m_RcsPosition[0].Value = 0;
				m_RcsPosition[1].Value = 0;
				m_RcsPosition[2].Value = 0;
			}
			else
			{
				Matrix4 Mat = Data.RefMatrix;
				if (refCoordSys != null)
				{
					// Converts the target matrix into the currently chosen frame before its
					// translation is shown.
					Mat = refCoordSys.Current.GetMatrixInReference(null, Mat);
					Reference = refCoordSys.Current.GetMatrixInReference(null, new Matrix4(new Vector3(0,0,0),new Vector3(0,0,0))).Inverse();
				}
				// Translations are in SI; with millimetres active, a translation of 0.5 shows as
				// 500.
				m_RcsPosition[0].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(Mat.Translation.x);
				m_RcsPosition[1].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(Mat.Translation.y);
				m_RcsPosition[2].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(Mat.Translation.z);
			}

			_SetValues = true;
		}


		/// <summary>
		/// Only target items qualify; process sections pass whatever their instruction type is.
		/// </summary>
		private bool IsValidPathItem(PathItem Item)
		{
			if (Item.ItemType == (int)PathItem.ItemTypes.Target)
			{
				if (Item.LgTarget.IsProcessSection)
				{	// it's a process section
					return true;
				}
				switch (Item.LgTarget.InstructionType)
				{
					case (int)LgTarget.ITypes.MoveL :
					case (int)LgTarget.ITypes.MoveC :
					case (int)LgTarget.ITypes.MoveAbsJ :
						return true;
				}
			}
			return false;
		}
		#endregion


		#region Auto generated stuff
		private System.ComponentModel.IContainer components;
		private ReferenceComboBox m_RefCoordSystem;
		private System.Windows.Forms.Label m_lbRefCoordSystem;
		private System.Windows.Forms.TreeView m_MaskSel;
		private System.Windows.Forms.CheckBox m_LinkToTarget;
		private System.Windows.Forms.ImageList m_ImageList;

		private void m_LinkToTarget_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_SetValues)
			{
				EventArgs ev = new EventArgs();
				if (ValueChanged != null) ValueChanged(this, ev);
			}
		}

		/// <summary>
		/// Releases the designer container and the image list that belongs to it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("X");
			System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Y");
			System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Z");
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucModifyRcsPos));
			this.m_RefCoordSystem = new ReferenceComboBox();
			this.m_lbRefCoordSystem = new System.Windows.Forms.Label();
			this.m_MaskSel = new System.Windows.Forms.TreeView();
			this.m_LinkToTarget = new System.Windows.Forms.CheckBox();
			this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// m_RefCoordSystem
			// 
			this.m_RefCoordSystem.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.m_RefCoordSystem.GraphicalFrameSize = 0.25;
			this.m_RefCoordSystem.GraphicalFrameWidth = 5;
			this.m_RefCoordSystem.Location = new System.Drawing.Point(0, 25);
			this.m_RefCoordSystem.Name = "m_RefCoordSystem";
			this.m_RefCoordSystem.RefCoordSys = null;
			this.m_RefCoordSystem.ShowGraphicalFrame = true;
			this.m_RefCoordSystem.Size = new System.Drawing.Size(288, 21);
			this.m_RefCoordSystem.TabIndex = 2;
			this.m_RefCoordSystem.Text = "referenceComboBox1";
			// 
			// m_lbRefCoordSystem
			// 
			this.m_lbRefCoordSystem.AutoSize = true;
			this.m_lbRefCoordSystem.Location = new System.Drawing.Point(0, 5);
			this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
			this.m_lbRefCoordSystem.Size = new System.Drawing.Size(57, 13);
			this.m_lbRefCoordSystem.TabIndex = 1;
			this.m_lbRefCoordSystem.Text = "Reference";
			// 
			// m_MaskSel
			// 
			this.m_MaskSel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.m_MaskSel.CheckBoxes = true;
			this.m_MaskSel.Location = new System.Drawing.Point(0, 75);
			this.m_MaskSel.Name = "m_MaskSel";
			treeNode1.Name = "Node0";
			treeNode1.Text = "X";
			treeNode2.Name = "Node1";
			treeNode2.Text = "Y";
			treeNode3.Name = "Node2";
			treeNode3.Text = "Z";
			this.m_MaskSel.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
			treeNode1,
			treeNode2,
			treeNode3});
			this.m_MaskSel.Size = new System.Drawing.Size(65, 80);
			this.m_MaskSel.TabIndex = 3;
			// 
			// m_LinkToTarget
			// 
			this.m_LinkToTarget.AutoSize = true;
			this.m_LinkToTarget.Location = new System.Drawing.Point(113, 52);
			this.m_LinkToTarget.Name = "m_LinkToTarget";
			this.m_LinkToTarget.Size = new System.Drawing.Size(90, 17);
			this.m_LinkToTarget.TabIndex = 4;
			this.m_LinkToTarget.Text = "LinkToTarget";
			this.m_LinkToTarget.UseVisualStyleBackColor = true;
			this.m_LinkToTarget.Visible = false;
			this.m_LinkToTarget.CheckedChanged += new System.EventHandler(this.m_LinkToTarget_CheckedChanged);
			// 
			// m_ImageList
			// 
			this.m_ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ImageList.ImageStream")));
			this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_ImageList.Images.SetKeyName(0, "NotSelected.ico");
			this.m_ImageList.Images.SetKeyName(1, "Selected.ico");
			// 
			// ucModifyRcsPos
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_LinkToTarget);
			this.Controls.Add(this.m_MaskSel);
			this.Controls.Add(this.m_lbRefCoordSystem);
			this.Controls.Add(this.m_RefCoordSystem);
			this.Name = "ucModifyRcsPos";
			this.Size = new System.Drawing.Size(288, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion


	}
}
