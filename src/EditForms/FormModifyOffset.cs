/*
 * Edits the position offset and three tool angles of one target picked from a path list.
 * UpdateControl takes the active or first valid selected item, wraps its target in LgTargetMath
 * and fills two text box arrays, converting from SI into the active display units. A check tree
 * with an offset group and an angle group writes the six-entry _Enabled mask, which enables the
 * matching boxes and is exposed as OffsetMask and AngleXYSMask. Any edit, check or node selection
 * enables Apply; Apply disables itself and raises ApplyPressed, and the owner reads the
 * SI-converted values and masks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
	/*****************************************************************************
	/// The user control used for the modify offset.
	/// <remarks> This type is a user control, which can be used in e.g. a Form or another UserControl. 
	/// </summary>
	******************************************************************************/
	///////////////////////////////////////////////////////////////////////////////////////////////////////////
	#region --- Class Definition ---	
	public class FormModifyOffset: UserControl
	{
		///////////////////////////////////////////////////////////////////////////
		#region --- Public Events ---
		public delegate void FormModifyOffsetEventHandler(object r,EventArgs e);
		
		public event FormModifyOffsetEventHandler CancelPressed;
		public event FormModifyOffsetEventHandler ApplyPressed;
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Private/Internal Constants ---
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Private Variables and Objects ---
		//Objects
		private NumericTextBoxArray m_Offset; 
		private NumericTextBoxArray m_Angle;
		private TreeNode nXyz;
		private TreeNode nAngle;
		
		//Properties
		private string _Header;
		private Quantity m_LengthQuantity = Quantity.Length;
		private Quantity m_AngleQuantity = Quantity.Angle;
		private int _InstructionType;
		private bool _IsProcessSection;

		public bool FormVisible;
		/// <summary>
		/// Per-axis enable mask: entries 0 to 2 are offset X, Y, Z and 3 to 5 are angles Work,
		/// Travel, Spin, matching the leaf node tags. All axes start enabled.
		/// </summary>
		bool[] _Enabled = new bool[6]{true,true,true,true,true,true};
		/// <summary>
		/// Target data read by UpdateTextBoxArrays; it is replaced only when UpdateControl finds a
		/// valid item.
		/// </summary>
		LgTargetMath _Data;
		Point _StartLocation;
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Constructors and Destructors ---
		///	<summary>
		///	Constructor
		///	</summary>
		public FormModifyOffset(string Header, Point StartLocation)
		{
			_Header = Header;
			_StartLocation = StartLocation;
			InitializeComponent();
			BuildControls();
		}
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Indexers and Properties ---
		public bool ApplyEnabled
		{
			get {return m_Apply.Enabled;}
		}

		/// <summary>
		/// Refreshes the panel for the current selection; it also relabels both arrays with the
		/// active unit names, so a unit change appears after the next call.
		/// </summary>
		public void UpdateControl(ItemListView View, ToolWindow tw)
		{
			m_Offset.LabelText = ResManager.GetString("LABEL_TEXT_OFFSET_XYZ") + " (" + m_LengthQuantity.ActiveMeasuringUnit.DisplayName + ")";
			m_Angle.LabelText = ResManager.GetString("LABEL_TEXT_ANGLE_XYS") + " (" + m_AngleQuantity.ActiveMeasuringUnit.DisplayName + ")";

			PathItem Item = null;
			// The active item wins; otherwise the range from SelectedIndexMin to SelectedIndexMax,
			// both inclusive, is scanned and the first valid item is used.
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
			if(Item != null)
			{
				RsTarget Target = Item.LgTarget.Target;
				_Data = new LgTargetMath(Target);
				_InstructionType = Item.LgTarget.InstructionType;
				_IsProcessSection = Item.IsProcessSection;
				UpdateTextBoxArrays();
			}
			else
			{
				// With no valid item only the stored type and flag are reset, so
				// IsValidInstructionType then accepts only type 0.
				_InstructionType = (int)LgTarget.ITypes.Undefined;
				_IsProcessSection = false;
			}
			// Apply starts disabled after each refresh and is enabled again by the first edit,
			// check or node selection.
			m_Apply.Enabled = false;
			tw.Caption = this.Text;
		}

		public bool ModifyRelative
		{
			get 
			{
				return false; 
			}
		}

		/// <summary>
		/// Converts each offset box from the active length unit to SI; with millimetres active, a
		/// box value of 25 becomes 0.025. The mask is returned separately by OffsetMask.
		/// </summary>
		public Vector3 Offset
		{
			get
			{
				Vector3 Ret = new Vector3();
				Ret.x = m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_Offset[0].Value);
				Ret.y = m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_Offset[1].Value);
				Ret.z = m_LengthQuantity.ActiveMeasuringUnit.ConvertToSI(m_Offset[2].Value);
				return Ret;
			}
		}

		public bool IsValidInstructionType(int InstructionType)
		{
			// For a process-section target only instruction types 32, 64 and 128 pass; otherwise
			// the type must equal the one stored by the last UpdateControl. For example, with a
			// non-process item of type 1 stored, type 1 passes and 32 fails.
			if (_IsProcessSection)
			{
				switch (InstructionType)
				{
					case (int)LgTarget.e_InstructionType.ProcStart:
					case (int)LgTarget.e_InstructionType.ProcVia:
					case (int)LgTarget.e_InstructionType.ProcEnd:
						return true;
					default:
						return false;
				}				
			}			
			else if (InstructionType == _InstructionType)
			{				
				return true;
			}
			return false;
		}

		public bool[] OffsetMask
		{
			get
			{
				// Returns a new array holding the first three mask entries, so changing it leaves
				// _Enabled untouched.
				bool[] Ret = new bool[3]{_Enabled[0],_Enabled[1],_Enabled[2]};
				return Ret;
			}
		}

		public Vector3 AngleXYS
		{
			get
			{
				Vector3 Ret = new Vector3();
				// Same conversion as Offset, using the active angle unit; with degrees active, 90
				// becomes about 1.5708 radians.
				Ret.x = m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Angle[0].Value);
				Ret.y = m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Angle[1].Value);
				Ret.z = m_AngleQuantity.ActiveMeasuringUnit.ConvertToSI(m_Angle[2].Value);
				return Ret;
			}
		}

		public bool[] AngleXYSMask
		{
			get
			{
				bool[] Ret = new bool[3]{_Enabled[3],_Enabled[4],_Enabled[5]};
				return Ret;
			}
		}

		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Public methods ---
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Private methods ---
		/// <summary>
		/// Check if PathItem is targetpoint
		/// </summary>
		/// <param name="Item"></param>
		/// <returns></returns>
		private bool IsValidPathItem(PathItem Item)
		{
			// Only item type 1 qualifies, and then only if its target is in a process section or
			// has instruction type 1.
			if (Item.ItemType == (int)PathItem.eType.Target)
			{
				if (Item.LgTarget.IsProcessSection)
				{
					return true;
				}
				else if (Item.LgTarget.InstructionType == (int)LgTarget.e_InstructionType.Air)
				{
					return true;
				}
				return false;
			}
			return false;
		}

		private void UpdateTextBoxArrays()
		{
			// Copies the target's offset and angles into the boxes, converting from SI to the
			// active display units.
			Vector3 O = _Data.Offset;
			m_Offset[0].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(O.x);
			m_Offset[1].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(O.y);
			m_Offset[2].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(O.z);
			Vector3 AngleXYS = _Data.AngleXYS;
			m_Angle[0].Value  = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(AngleXYS.x);
			m_Angle[1].Value  = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(AngleXYS.y);
			m_Angle[2].Value  = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(AngleXYS.z);
		}

		private void ResetTextBoxArrays()
		{
			m_Offset[0].Value = 0;
			m_Offset[1].Value = 0;
			m_Offset[2].Value = 0;
			m_Angle[0].Value  = 0;
			m_Angle[1].Value  = 0;
			m_Angle[2].Value  = 0;
		}

		//Events//////////////////////////////////////////////////////////////////
		#region --- Private/Internal Events ---
		/// <summary>
		/// ApplyPressed event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>	
		private void m_Apply_Click(object sender, EventArgs e)
		{
			// Apply is disabled before the event is raised, so the same values cannot be sent
			// again until something changes.
			m_Apply.Enabled = false;
			EventArgs ea = new EventArgs();
			if (ApplyPressed != null)
			{
				ApplyPressed(this, ea);
			}
		}

		/// <summary>
		/// Cancel event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>	
		private void m_Cancel_Click(object sender, EventArgs e)
		{
			EventArgs ea = new EventArgs();
			if (CancelPressed != null)
			{
				CancelPressed(this, ea);
			}
		}

		private void m_MaskSel_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Selecting a node, not only checking it, also enables Apply.
			m_Apply.Enabled = true;
		}

		private void BuildControls()
		{
			// Runs after InitializeComponent because it uses the designer-made tree and buttons;
			// it rebuilds the tree, creates the box arrays, applies the first mask, then sizes and
			// places the controls.
			Height = 200;
			Text = _Header;

			m_MaskSel.Location = new Point(0, 4);
			InterfaceHelper.DefineButton(m_Cancel, 1);
			InterfaceHelper.DefineButton(m_Apply, 0);

			m_MaskSel.Nodes.Clear();
			nXyz = new TreeNode(ResManager.GetString("LABEL_TEXT_OFFSET")); 
			// Tag -1 marks the offset group and -2 the angle group; leaf tags 0 to 5 are direct
			// indexes into _Enabled, which Offset_AfterCheck relies on.
			nXyz.Tag = -1;
			nXyz.Checked = true;

			TreeNode nX = new TreeNode("X");
			nX.Tag = 0;
			nX.Checked = true;
			nXyz.Nodes.Add(nX);

			TreeNode nY = new TreeNode("Y");
			nY.Tag = 1;
			nY.Checked = true;
			nXyz.Nodes.Add(nY);

			TreeNode nZ = new TreeNode("Z");
			nZ.Tag = 2;
			nZ.Checked = true;
			nXyz.Nodes.Add(nZ);		
			
			m_MaskSel.Nodes.Add(nXyz);
			nZ.EnsureVisible();

			nAngle = new TreeNode(InterfaceHelper.TextAngle);
			nAngle.Tag = -2;
			nAngle.Checked = true;

			TreeNode nWork = new TreeNode("Work");
			nWork.Tag = 3;
			nWork.Checked = true;
			nAngle.Nodes.Add(nWork);

			TreeNode nTravel = new TreeNode("Travel");
			nTravel.Tag = 4;
			nTravel.Checked = true;
			nAngle.Nodes.Add(nTravel);		
			
			TreeNode nSpin = new TreeNode("Spin");
			nSpin.Tag = 5;
			nSpin.Checked = true;
			// Every later check change goes through Offset_AfterCheck, which keeps _Enabled and
			// the box states in step with the tree.
			m_MaskSel.AfterCheck += new TreeViewEventHandler(Offset_AfterCheck);
			nAngle.Nodes.Add(nSpin);

			m_MaskSel.Nodes.Add(nAngle);
			nSpin.EnsureVisible();
			m_MaskSel.Width = 100;	
		
			m_Offset = new NumericTextBoxArray();
			m_Offset.NumTextBoxes = 3;
			m_Offset.TabIndex = 3;
			for (int i = 0; i < m_Offset.NumTextBoxes; i++)
			{
				m_Offset[i].ValueChanged += new System.EventHandler(FormModifyOffset_ValueChanged);
			}
			this.Controls.Add(m_Offset);

			m_Angle = new NumericTextBoxArray();
			m_Angle.NumTextBoxes = 3;
			m_Angle.TabIndex = 5;
			for (int i = 0; i < m_Angle.NumTextBoxes; i++)
			{
				m_Angle[i].ValueChanged += new System.EventHandler(FormModifyAngle_ValueChanged);
			}
			this.Controls.Add(m_Angle);
	
			// The group updates fill _Enabled from the tree and CheckStatus then enables the
			// boxes; both need the nodes and arrays created above.
			UpdateOffsetGroup();
			UpdateAngleGroup();
			CheckStatus();

			// Sizing has to run before the buttons are placed, because their positions come from
			// m_Angle and m_MaskSel.
			SetControlsSize();

			//Position cancel and Apply
			m_Cancel.Location = new Point(
				m_Angle.Left + m_Angle.Width - m_Cancel.Width,
				m_MaskSel.Top + m_MaskSel.Height - m_Cancel.Height);
				
			m_Apply.Location = new Point(
				m_Cancel.Left - m_Apply.Width - 4, 
				m_Cancel.Top);

			//Resize form
			this.ClientSize = new Size(ClientSize.Width, m_Cancel.Top + m_Cancel.Height + InterfaceHelper.BottomBorder);

			//Anchoring
			m_Cancel.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
			m_Apply.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);

			Location = new Point(0,0);
			this.Dock = DockStyle.Fill;
			// Attached last, so every later resize reruns SetControlsSize.
			this.Layout += new LayoutEventHandler(FormModifyOffset_Layout);
		}

		private void FormModifyAngle_ValueChanged(object sender, EventArgs e)
		{
			m_Apply.Enabled = true;
		}

		private void FormModifyOffset_ValueChanged(object sender, EventArgs e)
		{
			m_Apply.Enabled = true;
		}

		private void FormModifyOffset_Layout(object sender, LayoutEventArgs e)
		{
			SetControlsSize();
		}

		private void SetControlsSize()
		{
			int TreeWidth;
			
			// One third of the client width minus 12 goes to the tree and two thirds to the
			// arrays, using integer division; a client width of 315 gives 101 for the tree and 202
			// for each array.
			TreeWidth = (ClientSize.Width - 12)/3;

			m_MaskSel.Height = ClientSize.Height - m_MaskSel.Top - InterfaceHelper.BottomBorder;
			m_MaskSel.Width = TreeWidth;
		
			//Modify offset group
			m_Offset.Width = TreeWidth * 2;
		
			//Positioning
			m_Offset.Location = new Point(
				m_MaskSel.Left + m_MaskSel.Width + 4,
				m_MaskSel.Top);

			//Angle
			m_Angle.Width = m_Offset.Width;
			m_Angle.Location = new Point(
				m_Offset.Left,
				m_Offset.Top + m_Offset.Height + 4);
		}

		/// <summary>
		/// Event handler for the offset mask check
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Offset_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Group tags refresh the whole group from its leaves; leaf tags write only their own
			// mask entry, and only while their group is checked.
			TreeNode CurrentNode = e.Node;
			int CurrentNodeTag = (int)CurrentNode.Tag;
			switch (CurrentNodeTag)
			{
				case -1:
					UpdateOffsetGroup();
					break;
				case -2:
					UpdateAngleGroup();
					break;
				default:
					int ParentNodeTag = (int)CurrentNode.Parent.Tag;
					if (ParentNodeTag == -1)
					{
						// While the group is unchecked, leaf changes are not stored, and
						// rechecking the group rereads every leaf; unchecking Offset, then Y, then
						// rechecking Offset leaves entry 1 false.
						if (nXyz.Checked)
						{
							_Enabled[CurrentNodeTag] = CurrentNode.Checked;
						}
					}
					else
					{
						if (nAngle.Checked)
						{
							_Enabled[CurrentNodeTag] = CurrentNode.Checked;
						}
					}
					break;
			}
			CheckStatus();
			m_Apply.Enabled = true;
			MainClass.OutputLogDebug("FormModifyOffset", "Offset_AfterCheck");
		}

		private void CheckStatus()
		{
			// Box i follows mask entry i for the offset and entry i + 3 for the angle.
			for (int i = 0; i < 3; i++)
			{
				m_Offset[i].Enabled = _Enabled[i];
				m_Angle[i].Enabled = _Enabled[i+3];
			}
		}

		private void UpdateOffsetGroup()
		{
			// A checked group copies each child's state into entries 0 to 2 in child order; an
			// unchecked group clears all three whatever the children show.
			if (nXyz.Checked)
			{
				for (int i = 0; i < nXyz.Nodes.Count; i++)
				{
					_Enabled[i] = nXyz.Nodes[i].Checked;
				}
			}
			else
			{
				_Enabled[0] = false;
				_Enabled[1] = false;
				_Enabled[2] = false;
			}		
		}

		private void UpdateAngleGroup()
		{
			if (nAngle.Checked)
			{
				for (int i = 0; i < nAngle.Nodes.Count; i++)
				{
					_Enabled[i+3] = nAngle.Nodes[i].Checked;
				}
			}
			else 
			{
				_Enabled[3] = false;
				_Enabled[4] = false;
				_Enabled[5] = false;
			}		
		}

		#endregion
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Overides from base class ---
		#endregion
		///////////////////////////////////////////////////////////////////////////
		#region --- Windows Form Designer generated code ---
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region --- Component Designer generated code ---
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_Apply = new System.Windows.Forms.Button();
			TreeNode treeNode1 = new TreeNode("Node1");
			TreeNode treeNode2 = new TreeNode("Node0", new System.Windows.Forms.TreeNode[] {
            treeNode1});
			this.m_MaskSel = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// m_Cancel
			// 
			this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Cancel.Location = new System.Drawing.Point(228, 135);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(75, 24);
			this.m_Cancel.TabIndex = 7;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.UseVisualStyleBackColor = true;
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// m_Apply
			// 
			this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Apply.Location = new System.Drawing.Point(147, 135);
			this.m_Apply.Name = "m_Apply";
			this.m_Apply.Size = new System.Drawing.Size(75, 24);
			this.m_Apply.TabIndex = 6;
			this.m_Apply.Text = "Apply";
			this.m_Apply.UseVisualStyleBackColor = true;
			this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
			// 
			// m_MaskSel
			// 
			this.m_MaskSel.CheckBoxes = true;
			this.m_MaskSel.Location = new System.Drawing.Point(8, 8);
			this.m_MaskSel.Name = "m_MaskSel";
			treeNode1.Checked = true;
			treeNode1.Name = "Node1";
			treeNode1.Text = "Node1";
			treeNode2.Checked = true;
			treeNode2.Name = "Node0";
			treeNode2.Text = "Node0";
			this.m_MaskSel.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode2});
			this.m_MaskSel.Size = new System.Drawing.Size(108, 118);
			this.m_MaskSel.TabIndex = 1;
			this.m_MaskSel.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_MaskSel_AfterSelect);
			// 
			// FormModifyOffset
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.m_MaskSel);
			this.Controls.Add(this.m_Apply);
			this.Controls.Add(this.m_Cancel);
			this.Name = "FormModifyOffset";
			this.Size = new System.Drawing.Size(315, 173);
			this.ResumeLayout(false);

		}
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button m_Cancel;
		private System.Windows.Forms.Button m_Apply;
		private System.Windows.Forms.TreeView m_MaskSel;
		#endregion

		#endregion
	}//class FormModifyOffset
}//namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
