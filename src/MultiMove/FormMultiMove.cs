/*
 * Dialog that prepares a coordinated-motion calculation between the robot running the selected
 * path section and the mechanical unit named in that section's sync-move data. ActivateControl
 * must run first: it copies the selected instructions into a temporary path procedure on the tool
 * task, registers the tool mechanism and then the object mechanism with _MultiObject, and enables
 * Calc only if the object unit was found. Calc writes the tool-Z tolerance settings into the tool
 * kinematics, runs the calculation and enables Apply when the simulation is valid.
 * DeactivateControl runs on Cancel and on dispose, freeing _MultiObject and removing the temporary
 * path by its saved name.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;

namespace DRAVEVIO.Robotics.RSPP.Machining.MultiMove
{
	public class FormMultiMove : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_Apply;
		private System.Windows.Forms.Button m_Cancel;

		private System.Windows.Forms.Label m_lbToolMech;
		private System.Windows.Forms.Label m_lbObjectMech;

		private ppUserControls.ItemListView _ToolRobotView;
		private string _ToolPathName;
		private ppUserControls.ItemListView _ObjectRobotView;

		private ToolWindows.ItemListViews _Views;
		/// <summary>
		/// Created anew on each activation. Index 0 of its KinematicsCollection is the tool robot,
		/// and index 1 is the object unit when one was found.
		/// </summary>
		private KIRTech.MultiMove.API.CKT_KIRTech _MultiObject;
		/// <summary>
		/// Its active measuring unit converts the tolerance the user types into SI before it
		/// reaches the calculation.
		/// </summary>
		private DRAVEVIO.Robotics.RobotStudio.Quantity m_quantity = DRAVEVIO.Robotics.RobotStudio.Quantity.Angle;
		private System.Windows.Forms.Button m_Calculate;
		private System.Windows.Forms.GroupBox m_grToolRbt;
		private System.Windows.Forms.CheckBox m_AllowRotToolZToolRbt;
		/// <summary>
		/// Becomes true only after the object unit has been registered; it decides whether Calc is
		/// enabled.
		/// </summary>
		private bool _Activated = false;
		private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.NumericTextBox m_ToolToleranceToolRbt;
		private ToolWindows.PathItemLists _ItemLists;
       
        /// <summary>
        ///    Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
			
		public FormMultiMove()
		{
			// BuildControls repositions controls that InitializeComponent creates, so it must come
			// second.
			InitializeComponent();
			BuildControls();
		}
		protected override void Dispose( bool disposing )
		{		
			if( disposing )
			{
				// Also runs after Cancel has already deactivated. The second pass finds
				// _ToolRobotView null and removes no path.
				DeactivateControl();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.m_Apply = new System.Windows.Forms.Button();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_lbToolMech = new System.Windows.Forms.Label();
			this.m_lbObjectMech = new System.Windows.Forms.Label();
			this.m_Calculate = new System.Windows.Forms.Button();
			this.m_grToolRbt = new System.Windows.Forms.GroupBox();
			this.m_ToolToleranceToolRbt = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.NumericTextBox();
			this.m_AllowRotToolZToolRbt = new System.Windows.Forms.CheckBox();
			this.m_grToolRbt.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_Apply
			// 
			this.m_Apply.Location = new System.Drawing.Point(163, 248);
			this.m_Apply.Name = "m_Apply";
			this.m_Apply.Size = new System.Drawing.Size(75, 24);
			this.m_Apply.TabIndex = 0;
			this.m_Apply.Text = "Apply";
			this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
			// 
			// m_Cancel
			// 
			this.m_Cancel.Location = new System.Drawing.Point(247, 248);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(75, 24);
			this.m_Cancel.TabIndex = 1;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// m_lbToolMech
			// 
			this.m_lbToolMech.AutoSize = true;
			this.m_lbToolMech.Location = new System.Drawing.Point(8, 16);
			this.m_lbToolMech.Name = "m_lbToolMech";
			this.m_lbToolMech.Size = new System.Drawing.Size(58, 13);
			this.m_lbToolMech.TabIndex = 2;
			this.m_lbToolMech.Text = "Tool Mech";
			this.m_lbToolMech.Click += new System.EventHandler(this.m_lbToolMech_Click);
			// 
			// m_lbObjectMech
			// 
			this.m_lbObjectMech.AutoSize = true;
			this.m_lbObjectMech.Location = new System.Drawing.Point(8, 48);
			this.m_lbObjectMech.Name = "m_lbObjectMech";
			this.m_lbObjectMech.Size = new System.Drawing.Size(68, 13);
			this.m_lbObjectMech.TabIndex = 3;
			this.m_lbObjectMech.Text = "Object Mech";
			// 
			// m_Calculate
			// 
			this.m_Calculate.Location = new System.Drawing.Point(79, 248);
			this.m_Calculate.Name = "m_Calculate";
			this.m_Calculate.Size = new System.Drawing.Size(75, 24);
			this.m_Calculate.TabIndex = 4;
			this.m_Calculate.Text = "Calc";
			this.m_Calculate.Click += new System.EventHandler(this.m_Calculate_Click);
			// 
			// m_grToolRbt
			// 
			this.m_grToolRbt.Controls.Add(this.m_ToolToleranceToolRbt);
			this.m_grToolRbt.Controls.Add(this.m_AllowRotToolZToolRbt);
			this.m_grToolRbt.Location = new System.Drawing.Point(8, 72);
			this.m_grToolRbt.Name = "m_grToolRbt";
			this.m_grToolRbt.Size = new System.Drawing.Size(312, 72);
			this.m_grToolRbt.TabIndex = 5;
			this.m_grToolRbt.TabStop = false;
			this.m_grToolRbt.Text = "Tool Robot";
			// 
			// m_ToolToleranceToolRbt
			// 
			this.m_ToolToleranceToolRbt.ErrorProviderControl = null;
			this.m_ToolToleranceToolRbt.ExpressionErrorString = "Bad Expression";
			this.m_ToolToleranceToolRbt.LabelText = null;
			this.m_ToolToleranceToolRbt.Location = new System.Drawing.Point(136, 16);
			this.m_ToolToleranceToolRbt.MaxValue = 1000000000;
			this.m_ToolToleranceToolRbt.MaxValueErrorString = "Value exceeds maximum";
			this.m_ToolToleranceToolRbt.MinValue = -1000000000;
			this.m_ToolToleranceToolRbt.MinValueErrorString = "Value is below minimum";
			this.m_ToolToleranceToolRbt.Name = "m_ToolToleranceToolRbt";
			this.m_ToolToleranceToolRbt.Quantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.None;
			this.m_ToolToleranceToolRbt.ReadOnly = false;
			this.m_ToolToleranceToolRbt.ShowLabel = true;
			this.m_ToolToleranceToolRbt.Size = new System.Drawing.Size(72, 34);
			this.m_ToolToleranceToolRbt.StepSize = 1;
			this.m_ToolToleranceToolRbt.TabIndex = 1;
			this.m_ToolToleranceToolRbt.Text = "numericTextBox1";
			this.m_ToolToleranceToolRbt.UserEdited = false;
			this.m_ToolToleranceToolRbt.Value = 0;
			// 
			// m_AllowRotToolZToolRbt
			// 
			this.m_AllowRotToolZToolRbt.Location = new System.Drawing.Point(8, 24);
			this.m_AllowRotToolZToolRbt.Name = "m_AllowRotToolZToolRbt";
			this.m_AllowRotToolZToolRbt.Size = new System.Drawing.Size(96, 16);
			this.m_AllowRotToolZToolRbt.TabIndex = 0;
			this.m_AllowRotToolZToolRbt.Text = "Allow rot tool Z";
			this.m_AllowRotToolZToolRbt.CheckedChanged += new System.EventHandler(this.m_AllowRotToolZToolRbt_CheckedChanged);
			// 
			// FormMultiMove
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(328, 292);
			this.ControlBox = false;
			this.Controls.Add(this.m_grToolRbt);
			this.Controls.Add(this.m_Calculate);
			this.Controls.Add(this.m_lbObjectMech);
			this.Controls.Add(this.m_lbToolMech);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_Apply);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMultiMove";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "FormMultiMove";
			this.m_grToolRbt.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		public void ActivateControl(ToolWindows.PathItemLists ItemLists)
		{
			// Both buttons start disabled, so if the object unit cannot be found the dialog stays
			// unable to calculate or apply.
			this._Activated = false;
			this.m_Apply.Enabled = false;
			this.m_Calculate.Enabled = false;

			this._ItemLists = ItemLists;
			this._Views = ItemLists.List;
			// The active view is treated as the tool robot. Its controller and task indices locate
			// the tool task here and again in DeactivateControl.
			this._ToolRobotView = this._ItemLists.ActiveView;
			
			Station stn = (Station)Project.ActiveProject;
			RsTask tl_Task = stn.Irc5Controllers[this._ToolRobotView.ControllerIndex].Tasks[this._ToolRobotView.TaskIndex];
			LgTask tl_TaskHelper = new LgTask(tl_Task);


			// The copied section is bounded by the next motion item from the lowest selected index
			// and the prior motion item from the highest.
			PathItem m_FirstPathItem = this._ToolRobotView.GetNextMotionPathItemByIndex(this._ToolRobotView.SelectedIndexMin, false);			
			PathItem m_LastPathItem = this._ToolRobotView.GetPriorMotionPathItemByIndex(this._ToolRobotView.SelectedIndexMax, false, false, true);

			this.Text = "MultiMove";

			this.m_lbToolMech.Text = tl_Task.Mechanism.Name;
			this.m_grToolRbt.Text = tl_Task.Mechanism.Name;

			LgPath PathHelper = new LgPath((RsPathProcedure)m_FirstPathItem.PathProcedure);
			// The name is kept in _ToolPathName because DeactivateControl removes the temporary
			// procedure by that name.
			this._ToolPathName = tl_TaskHelper.GetValidPathName("ppTemp");
			RsPathProcedure NewPathProcedure = PathHelper.GetSectonAsNewPath(this._ToolPathName, m_FirstPathItem.InstructionIndex, m_LastPathItem.InstructionIndex);
			// The copied section stays in the tool task until DeactivateControl removes it.
			tl_Task.PathProcedures.Add(NewPathProcedure);

			this._MultiObject = new KIRTech.MultiMove.API.CKT_KIRTech();
			this._MultiObject.WatchDog.Enabled = false;

			// Added first, so the tool mechanism sits at index 0, which DefineToolTolerance reads
			// back.
			this._MultiObject.KinematicsCollection.Add(tl_Task.Mechanism, KIRTech.MultiMove.API.CKT_Kinematics.eKT_KinRole.eKT_KinRoleRobot);
			this._MultiObject.KinematicsCollection[0].Enabled = true;
			
			// Find object robot
			this._ObjectRobotView = this.GetObjecItemView(this._Views, m_FirstPathItem.SyncMoveData);
			// The object task comes from the controller and task indices of the view whose
			// mechanical-unit collection holds the unit name in the first item's sync-move data.
			RsTask obj_Task = (this._ObjectRobotView != null) ? stn.Irc5Controllers[this._ObjectRobotView.ControllerIndex].Tasks[this._ObjectRobotView.TaskIndex] : null;

			if (obj_Task != null)
				{
				RsMechanicalUnit[] MechanicalUnits1 = RsIrc5Controller.FindMechanicalUnitsByTask(obj_Task);

				// The unit is matched by exact name among the object task's units; a null result
				// leaves _Activated false.
				RsMechanicalUnit obj_MechUnit = this.GetObjectMechanicalUnit(obj_Task, m_FirstPathItem.SyncMoveData);
				if (obj_MechUnit != null)
					{
					this.m_lbObjectMech.Text = obj_MechUnit.Mechanism.Name;
					// Added second, so the object mechanism is index 1 of the collection.
					this._MultiObject.KinematicsCollection.Add(obj_MechUnit.Mechanism, KIRTech.MultiMove.API.CKT_Kinematics.eKT_KinRole.eKT_KinRoleObject);

					// Mechanism type 0 = robot, 3 = other
					if (obj_MechUnit.Mechanism.MechanismType == MechanismType.Other)
						{
						MainClass.OutputLogDebug(obj_MechUnit.Mechanism.Name + " is External axes");

						int[] jointIndex = obj_MechUnit.GetMechanismJointIndex();
						int[] LogicalAxis = obj_MechUnit.GetLogicalAxis();

						double[] StartValues = new double[6] {0,0,0,0,0,0};

						for(int i = 0; i < jointIndex.Length; i++)
							{
							StartValues[jointIndex[i]] = 1;
							MainClass.OutputLogDebug(i.ToString() + " jointIndex: " + jointIndex[i].ToString() + " logicalAxis: " + LogicalAxis[i].ToString());
							}

						// Only an external-axis unit has Enabled set explicitly at index 1. For a
						// robot unit the flag is left as Add set it.
						this._MultiObject.KinematicsCollection[1].Enabled = true;
						}
						else
						{
						MainClass.OutputLogDebug(obj_MechUnit.Mechanism.Name + " is Robot");
						}

					
					this._Activated = true;
					}
				}

			if(this._Activated)
				{
				// Online simulation, the warning handler and the closed loop are set only after
				// both kinematics exist.
				this._MultiObject.Calculation.EnabledSimOnline = true;
				this._MultiObject.Calculation.Event_Warn += new KIRTech.MultiMove.API.CKT_Calculation.EventHandler_Warn(this.Calculation_Event_Warn);
				this._MultiObject.Calculation.CloseLoop(true);

				this.m_Calculate.Enabled = true;
				}
		}
		private void DeactivateControl()
		{
			MainClass.OutputLogDebug("DeactivateControl");

			this._Views = null;
			if(this._MultiObject != null)
				this._MultiObject.Dispose();

			if(this._ToolRobotView != null)
				{
				// The tool task is looked up again from the stored view indices so the temporary
				// procedure can be removed from it.
				Station stn = (Station)Project.ActiveProject;
				RsTask Task = stn.Irc5Controllers[this._ToolRobotView.ControllerIndex].Tasks[this._ToolRobotView.TaskIndex];
				LgTask TaskHelper = new LgTask(Task);
				TaskHelper.RemovePathProcedure(this._ToolPathName, false);
				}
			// With the view cleared, a later call skips path removal.
			this._ToolRobotView = null;
			this._ObjectRobotView = null;
			
		}
		/// <summary>
		/// Returns the first view that has open nodes and whose mechanical-unit collection contains
		/// SyncMoveData.UfMechUnitName, or null if there is none.
		/// </summary>
		private ItemListView GetObjecItemView(ToolWindows.ItemListViews Views, DRAVEVIO.Robotics.RSPP.Machining.ppSupport.PpSyncMoveData SyncMoveData)
		{
			for(int v=0; v<this._Views.Count; v++)
				{
				ItemListView iv = (ItemListView)Views[v];
				if (iv.HasOpenNodes)
			  		{
					if (iv.IsInMechUnitCollection(SyncMoveData.UfMechUnitName))
						return iv;
					}
				}
			return null;	
		}
		/// <summary>
		/// Same exact-name match as GetObjectMechanicalUnit, but returns the unit's mechanism, or
		/// null when no unit of the task has that name.
		/// </summary>
		private Mechanism GetObjectMechanism(RsTask Task, string MechUnitName)
		{
			RsMechanicalUnit[] MechanicalUnits = RsIrc5Controller.FindMechanicalUnitsByTask(Task);
			foreach (RsMechanicalUnit MU in MechanicalUnits)
				{
				if (MU.Name == MechUnitName)
					{
					return MU.Mechanism;
					}
				}
			return null;	
		}
		private RsMechanicalUnit GetObjectMechanicalUnit(RsTask Task, ppSupport.PpSyncMoveData SyncMoveData)
		{
			RsMechanicalUnit[] MechanicalUnits = RsIrc5Controller.FindMechanicalUnitsByTask(Task);
			foreach (RsMechanicalUnit MU in MechanicalUnits)
				{
				if (MU.Name == SyncMoveData.UfMechUnitName)
					{
					return MU;
					}
				}
			return null;	
		}

		/// <summary>
		/// Places the group box across the client width with Gap margins, then Cancel, Apply and
		/// Calc from right to left in one row under it. With 75-wide buttons and a 328 client
		/// width, Cancel lands at x 245, Apply at 166 and Calc at 87.
		/// </summary>
		private void BuildControls()
		{
			int Top = 8;
			int Gap = 4;
			
			InterfaceHelper.FormSettings(this);

			//Button Ok, Apply & Cancel
			InterfaceHelper.DefineButton(this.m_Apply, (int)InterfaceHelper.eButtonType.Apply);
			InterfaceHelper.DefineButton(this.m_Cancel, (int)InterfaceHelper.eButtonType.Cancel);
			InterfaceHelper.DefineButton(this.m_Calculate, (int)InterfaceHelper.eButtonType.Calculate);

			//Label Box

			Top = (this.m_lbObjectMech.Top+this.m_lbObjectMech.Height+Gap);
			this.m_grToolRbt.Location	= new Point(Gap,Top);
			this.m_grToolRbt.Width = this.ClientSize.Width - 2 * this.m_grToolRbt.Left;	

			Top = this.m_grToolRbt.Top+this.m_grToolRbt.Height+4;
			//Get position for buttons for Ok, Cancel,& Apply Buttons
			this.m_Cancel.Location = new Point(this.ClientSize.Width-this.m_Cancel.Width-8, Top);
			this.m_Apply.Location = new Point(this.m_Cancel.Left-this.m_Apply.Width-4, Top);
			this.m_Calculate.Location = new Point(this.m_Apply.Left-this.m_Calculate.Width-4, Top);

			// Minimum width fits the three buttons in a row plus margin.
			this.MinimumSize = new Size(3 * this.m_Apply.Width + 20, 100);

			// The client height ends just below the button row plus the helper's bottom border.
			this.ClientSize = new Size(this.ClientSize.Width,
				(this.m_Cancel.Top + this.m_Cancel.Height + InterfaceHelper.BottomBorder));
			// Minimum and maximum height both equal the current height, so the dialog can only be
			// resized in width.
			this.MinimumSize = new Size(this.MinimumSize.Width, this.Height);
			//We also want a maximum size, same as the minimum
			this.MaximumSize = new Size(this.MaximumSize.Width, this.Height);
		}

		private void m_lbToolMech_Click(object sender, System.EventArgs e)
		{
		}

		private void m_Apply_Click(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Copies entries 0 to 5 into axes 1 to 6; an array with fewer than six entries throws
		/// IndexOutOfRangeException.
		/// </summary>
		private RobotAxisValues CreateRobAxesValues(double[] values)
		{
			RobotAxisValues RobAxesValues = new RobotAxisValues();
			RobAxesValues.Rax_1 = values[0];
			RobAxesValues.Rax_2 = values[1];
			RobAxesValues.Rax_3 = values[2];
			RobAxesValues.Rax_4 = values[3];
			RobAxesValues.Rax_5	= values[4];
			RobAxesValues.Rax_6	= values[5];
			return RobAxesValues;
		}
		private void m_Cancel_Click(object sender, System.EventArgs e)
		{
			// DialogResult is set before cleanup so a ShowDialog caller sees Cancel.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.DeactivateControl();
			this.Close();
		}

		private void m_Calculate_Click(object sender, System.EventArgs e)
		{
			// Apply is disabled first and re-enabled only for a valid simulation, so an invalid
			// result leaves it off.
			this.m_Apply.Enabled = false;
			// Tolerance settings are written before Perform so each calculation uses the current
			// checkbox and value.
			this.DefineToolTolerance();
			this._MultiObject.Calculation.Perform();

			if(this._MultiObject.Simulation.IsValid)
				{
				MainClass.OutputLogDebug("m_Calculate_Click: " + this._MultiObject.Simulation.Count.ToString());
				
				this.m_Apply.Enabled = true;
				}

		}
		private bool Calculation_Event_Warn(KIRTech.MultiMove.API.CKT_Calculation parent_calculation, KIRTech.MultiMove.API.CKT_Calculation.eKT_EventCaller caller, 
											KIRTech.MultiMove.API.CKT_Calculation.eKT_EventReason reason, KIRTech.MultiMove.API.CKT_ResultsCollection results_collection)
		{
			// Logs every warning and returns false, without looking at caller, reason or results.
			MainClass.OutputLogDebug("Calculation_Event_Warn");
		
			return false;
		}

		private void m_AllowRotToolZToolRbt_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}
		/// <summary>
		/// Only index 5 of the six-element arrays is ever set, so the tolerance applies to that
		/// single component of the tool kinematics.
		/// </summary>
		private void DefineToolTolerance()
		{
			KIRTech.MultiMove.API.CKT_Kinematics kin = this._MultiObject.KinematicsCollection[0];

			if(this.m_AllowRotToolZToolRbt.Checked)
				{
				kin.EnabledTolerance = true;
				double[] StartValTol = new double[6];
				// For example, 90 entered while the active angle unit is degrees converts to about
				// 1.5708 radians, which is stored at index 5 before the weight there is set to 1.
				double Tol = this.m_quantity.ActiveMeasuringUnit.ConvertToSI(this.m_ToolToleranceToolRbt.Value);
				StartValTol[5] = Tol;
				kin.StartValuesTolerance = StartValTol;
				StartValTol[5] = 1;
				kin.WeightsTolerance = StartValTol;

				MainClass.OutputLogDebug("ToolTolerance active");
				}
				else
				{
				// When tolerance is disabled, start values and weights are given the same all-zero
				// array.
				kin.EnabledTolerance = false;
				double[] StartValTol = new double[6];
				kin.StartValuesTolerance = StartValTol;
				kin.WeightsTolerance = StartValTol;
				MainClass.OutputLogDebug("ToolTolerance NOT active");
				}

		}
	}
}
