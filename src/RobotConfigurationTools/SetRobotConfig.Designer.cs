using System.Windows.Forms;
namespace DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools {

	/// <summary>
	/// Summary description for SetRobotConfig.
	/// </summary>
	public class SetRobotConfig : System.Windows.Forms.UserControl {
		private const int Space = 8;


		#region Events Control
		public delegate void SetRobotConfigEventHandler(object r, System.EventArgs e);

		public event SetRobotConfigEventHandler HideForm; 
		public event SetRobotConfigEventHandler ApplyPressed; 

		public delegate void UndoEventHandler(object r, DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathViewEventData e);
		public event UndoEventHandler UndoStartStop;
		#endregion


		#region Controls Layout

		private System.Windows.Forms.GroupBox	grArmConfig;

		private System.Windows.Forms.GroupBox	grWristConfig;

		private System.Windows.Forms.GroupBox	grToolConfig;

		private System.Windows.Forms.PictureBox	pbArm1;
		private System.Windows.Forms.PictureBox	pbArm2;
		private System.Windows.Forms.PictureBox	pbArm3;
		private System.Windows.Forms.PictureBox	pbArm4;
		private System.Windows.Forms.PictureBox	pbArm3B;
		private System.Windows.Forms.PictureBox	pbArm2B;

		/// <summary>
		///Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pbWrist1;
		private System.Windows.Forms.PictureBox pbWrist2;
		private System.Windows.Forms.PictureBox pbTool1;
		private System.Windows.Forms.PictureBox pbTool2;
		private System.Windows.Forms.PictureBox pbTool3;
		int _ArmConfig;
		int _WristConfig;
		int _ToolConfig;
		private System.Windows.Forms.Button m_Close;
		private System.Windows.Forms.Button m_Apply;
		private int _ControllerIndex;
		private int _TaskIndex;
		private System.Windows.Forms.ComboBox m_Solutions;
		private bool _SearchSolutions;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private SelectConfiguration _SelectConfig;
		private string _Header;
		#endregion Controls Layout

		public bool FormVisible;
		private bool _SetValues;
		private string _TaskName;
		private System.Windows.Forms.Label m_PreviousConfig;
		private System.Windows.Forms.Label m_lbPreviousConfig;
		private System.Windows.Forms.Label m_lbCurrentConfig;
		private System.Windows.Forms.Label m_lbChangeFromPrevious;
		private System.Windows.Forms.Label m_ChangeFromPrevious;
		private DRAVEVIO.Robotics.RobotStudio.Quantity m_AngleQuantity = DRAVEVIO.Robotics.RobotStudio.Quantity.Angle;
		private double[] _JointValuesLastMotionItem = new double[0];
		private bool _HasJointValuesLastMotionItem;
		private bool _MechHasParallelArm;
		private DRAVEVIO.Robotics.RSPP.Machining.ppUserControls.PathItem _ActivePathItem;
		private System.Drawing.Color _DefaultBackColor;


		public SetRobotConfig(string Header, System.Drawing.Point StartLocation) {

			_SetValues = false;
			_Header = Header;
			this.InitializeComponent();
			this.BuildControls();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public void UpdateControl(DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathItemLists ItemLists, bool SearchSolutions, DRAVEVIO.Robotics.RobotStudio.Environment.ToolWindow tw) {

			// prevent the event seclectionChanged during update
			_SetValues = false;

			bool GetBestSolutions = false;

			_SearchSolutions = SearchSolutions;

			// remove old settings
			m_Solutions.Items.Clear();
			m_Apply.Enabled = false;
			m_Solutions.Enabled = false;
			grArmConfig.Enabled = false;
			grWristConfig.Enabled = false;
			grToolConfig.Enabled = false;

			DRAVEVIO.Robotics.RSPP.Machining.ppUserControls.ItemListView lvw = ItemLists.ActiveView;

			_TaskName = lvw.TaskName;
			_ActivePathItem = lvw.ActivePathItem;
			_ControllerIndex = lvw.ControllerIndex;
			_TaskIndex = lvw.TaskIndex;

			DRAVEVIO.Robotics.RobotStudio.Stations.Station stn = (DRAVEVIO.Robotics.RobotStudio.Stations.Station)DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject;
			DRAVEVIO.Robotics.RobotStudio.Stations.RsTask rsTask = stn.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex];

			if (_ActivePathItem.IsMotionInst && rsTask.Mechanism.MechanismType == DRAVEVIO.Robotics.RobotStudio.Stations.MechanismType.Robot) {

				PpConfigurationData TargetConfig = null;
				_JointValuesLastMotionItem = new double[0];
				_HasJointValuesLastMotionItem = false;

				DRAVEVIO.Robotics.RobotStudio.Stations.Mechanism mechRob = rsTask.Mechanism;
				DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgMech LgRob = new DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgMech(mechRob);
				_MechHasParallelArm = LgRob.HasParallelArm;

				SetArmConfigVisibility(!_MechHasParallelArm);

				// retrieve JointValues of last Motion PathItem
				DRAVEVIO.Robotics.RSPP.Machining.ppUserControls.PathItem LastMotionItem = lvw.GetPriorMotionPathItemByIndex(_ActivePathItem.Index, false, false, true);
				if (LastMotionItem != null) {
					if (LastMotionItem.JointValues.Length == 6) {
						_JointValuesLastMotionItem = (double[])LastMotionItem.JointValues;
						_HasJointValuesLastMotionItem = true;
					}
				}

				RobotConfiguration ps;

				if (_ActivePathItem.HasTarget) {

					// robtarget
					grArmConfig.Enabled = true;
					grWristConfig.Enabled = true;
					grToolConfig.Enabled = true;

					ps = _ActivePathItem.LgTarget.ConfigSetting;

					if (_ActivePathItem.LgTarget.Target.RobTarget.ConfigurationStatus == DRAVEVIO.Robotics.RobotStudio.Stations.ConfigurationStatus.NotInSync || _ActivePathItem.LgTarget.Target.RobTarget.ConfigurationStatus == DRAVEVIO.Robotics.RobotStudio.Stations.ConfigurationStatus.OutSync) {
						// the actual target has a configurationstatus defined 
						TargetConfig = new PpConfigurationData( _ActivePathItem.LgTarget.Target.RobTarget.ConfigurationData);
						if (TargetConfig.jointValues.Length == 0) {
							// if the robottarget has no jointValues, use the jointValue of the PathItem
							TargetConfig.jointValues = _ActivePathItem.JointValues;
						}
					} else {
						GetBestSolutions = _SearchSolutions;
					}

					SetDesiredConfigImage(ps);

				} else {

					// jointTarget
					ResetDesiredConfigImage();

				}

				if (TargetConfig != null) {
					m_PreviousConfig.Text = TargetConfig.ToString();
				} else {
					m_PreviousConfig.Text = string.Empty;
				}

				DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathViewEventData cpe;
				DRAVEVIO.Robotics.RSPP.Machining.Operations.JumpTo NewSolution;

				if (lvw.RangeSelected | !_SearchSolutions) {
					this.Text = _Header + " " + lvw.SelectedIndexMin.ToString() + " - " + lvw.SelectedIndexMax.ToString();
					m_PreviousConfig.Text = string.Empty;
					m_ChangeFromPrevious.Text = string.Empty;

					ResetActiveConfigImage();
					EnableClickControls();

				} else {
					if (GetBestSolutions) {

						this.Text = _Header + ": " + _ActivePathItem.ItemName;

						if (GetAllSolutionsUndefinedTarget(ItemLists)) {
							EnableClickControls();
						} else {
							m_Solutions.BackColor = System.Drawing.Color.Red;
							m_ChangeFromPrevious.Text = string.Empty;
						}

					} else {

						if (_ActivePathItem.HasTarget) {

							this.Text = _Header + ": " + _ActivePathItem.ItemName;

							cpe = new DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathViewEventData(0, _TaskName + " JumpTo: " + _ActivePathItem.ItemName);
							if (UndoStartStop != null)
								UndoStartStop(this, cpe);

							NewSolution = new DRAVEVIO.Robotics.RSPP.Machining.Operations.JumpTo(ItemLists);
							if (NewSolution.PerformOperation(DRAVEVIO.Robotics.RSPP.Machining.Operations.JumpTo.Methode.JumpTo | DRAVEVIO.Robotics.RSPP.Machining.Operations.JumpTo.Methode.MoveMechanicalGroup, false) == (int)DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathView.eOperationResult.OK) {

								ps = LgRob.GetConfigSetting(mechRob.GetConfiguration());
								SetActiveConfigImage(ps);

								if (TargetConfig.jointValues.Length == 0)
									// if the robottarget has no jointValues, use the jointValue of the PathItem
									TargetConfig.jointValues = _ActivePathItem.JointValues;
								m_ChangeFromPrevious.Text = CalcChangeFromPrevious(TargetConfig.jointValues);
								m_PreviousConfig.Text = TargetConfig.ToString();
								EnableClickControls();

							} else {

								// result=Failed
								ResetActiveConfigImage();
								m_Solutions.BackColor = System.Drawing.Color.Red;
								m_ChangeFromPrevious.Text = string.Empty;
								new DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage(ItemLists.ActiveView, NewSolution.ItemIndex, DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.eType.JumpToFailed, NewSolution.ErrorMessage);

							}

							cpe.Action = 1;
							if (UndoStartStop != null)
								UndoStartStop(this, cpe);

						} else if (_ActivePathItem.HasJointTarget) {

							this.Text = _Header + ": " + _ActivePathItem.ItemName;

							cpe = new DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathViewEventData(0, _TaskName + " JumpTo: " + _ActivePathItem.ItemName);
							if (UndoStartStop != null)
								UndoStartStop(this, cpe);

							if (_ActivePathItem.JumpTo(false)) {

								ps = LgRob.GetConfigSetting(mechRob.GetConfiguration());
								SetActiveConfigImage(ps);

								TargetConfig = new PpConfigurationData(mechRob.GetConfiguration());
								if (TargetConfig.jointValues.Length == 0)
									// if the robottarget has no jointValues, use the jointValue of the PathItem
									TargetConfig.jointValues = _ActivePathItem.JointValues;
								m_ChangeFromPrevious.Text = CalcChangeFromPrevious(TargetConfig.jointValues);
								m_PreviousConfig.Text = TargetConfig.ToString();

							} else {

								ResetActiveConfigImage();
								m_PreviousConfig.Text = string.Empty;
							}

							m_Solutions.BackColor = System.Drawing.Color.White;
							cpe.Action = 1;
							if (UndoStartStop != null)
								UndoStartStop(this, cpe);

						} else {

							this.Text = _Header;

							ResetActiveConfigImage();
							m_Solutions.BackColor = System.Drawing.Color.White;
							m_PreviousConfig.Text = string.Empty;
							m_ChangeFromPrevious.Text = string.Empty;

						}
					}
				}
			} else {

				ResetControl();
			}

			(tw as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Caption = this.Text;
			_SetValues = true;
		}

		private void EnableClickControls() {
			m_Solutions.BackColor = System.Drawing.Color.White;
			grArmConfig.Enabled = true;
			grWristConfig.Enabled = true;
			grToolConfig.Enabled = true;
			if (_SearchSolutions)
				m_Solutions.Enabled = true;
		}

		public DRAVEVIO.Robotics.RobotStudio.Stations.ConfigurationStatus ConfigStatus {
			get {

				if (_SelectConfig.SolutionCount > 0)
					return DRAVEVIO.Robotics.RobotStudio.Stations.ConfigurationStatus.NotInSync;

				return DRAVEVIO.Robotics.RobotStudio.Stations.ConfigurationStatus.NotUsed;

			}
		}

		public RobotConfiguration ConfigSetting {
			get {

				RobotConfiguration ps = new RobotConfiguration(_ArmConfig, _WristConfig, _ToolConfig);

				return ps;

			}
		}

		public DRAVEVIO.Robotics.RobotStudio.Stations.ConfigurationData ConfigData {
			get {

				if (_SelectConfig.SolutionCount > 0)
					return _SelectConfig.ConfigData;
				else
					return new DRAVEVIO.Robotics.RobotStudio.Stations.ConfigurationData();

			}
		}

		public bool SetConfig {
			get {
				return _SearchSolutions;
			}
		}

		public void ResetControl() {
			this.Text = _Header;
			ResetActiveConfigImage();
			ResetDesiredConfigImage();
			_SelectConfig = null;
			_ActivePathItem = null;

			m_Solutions.Items.Clear();
			m_Solutions.BackColor = System.Drawing.Color.White;
			m_Solutions.Enabled = false;

			m_Apply.Enabled = false;

			m_PreviousConfig.Text = string.Empty;
			m_ChangeFromPrevious.Text = string.Empty;

			grArmConfig.Enabled = false;
			grWristConfig.Enabled = false;
			grToolConfig.Enabled = false;
		}


		#region Methode Intialisize Control

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetRobotConfig));
			this.grArmConfig = new System.Windows.Forms.GroupBox();
			this.pbArm4 = new System.Windows.Forms.PictureBox();
			this.pbArm3 = new System.Windows.Forms.PictureBox();
			this.pbArm2 = new System.Windows.Forms.PictureBox();
			this.pbArm1 = new System.Windows.Forms.PictureBox();
			this.pbArm2B = new System.Windows.Forms.PictureBox();
			this.pbArm3B = new System.Windows.Forms.PictureBox();
			this.grWristConfig = new System.Windows.Forms.GroupBox();
			this.pbWrist2 = new System.Windows.Forms.PictureBox();
			this.pbWrist1 = new System.Windows.Forms.PictureBox();
			this.grToolConfig = new System.Windows.Forms.GroupBox();
			this.pbTool3 = new System.Windows.Forms.PictureBox();
			this.pbTool2 = new System.Windows.Forms.PictureBox();
			this.pbTool1 = new System.Windows.Forms.PictureBox();
			this.m_Apply = new System.Windows.Forms.Button();
			this.m_Close = new System.Windows.Forms.Button();
			this.m_Solutions = new System.Windows.Forms.ComboBox();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_PreviousConfig = new System.Windows.Forms.Label();
			this.m_lbPreviousConfig = new System.Windows.Forms.Label();
			this.m_lbCurrentConfig = new System.Windows.Forms.Label();
			this.m_lbChangeFromPrevious = new System.Windows.Forms.Label();
			this.m_ChangeFromPrevious = new System.Windows.Forms.Label();
			this.grArmConfig.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbArm4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbArm3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbArm2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbArm1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbArm2B)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbArm3B)).BeginInit();
			this.grWristConfig.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbWrist2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbWrist1)).BeginInit();
			this.grToolConfig.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbTool3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbTool2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbTool1)).BeginInit();
			this.SuspendLayout();
			// 
			// grArmConfig
			// 
			this.grArmConfig.Controls.Add(this.pbArm4);
			this.grArmConfig.Controls.Add(this.pbArm3);
			this.grArmConfig.Controls.Add(this.pbArm2);
			this.grArmConfig.Controls.Add(this.pbArm1);
			this.grArmConfig.Controls.Add(this.pbArm2B);
			this.grArmConfig.Controls.Add(this.pbArm3B);
			this.grArmConfig.Location = new System.Drawing.Point(1, 0);
			this.grArmConfig.Name = "grArmConfig";
			this.grArmConfig.Size = new System.Drawing.Size(196, 137);
			this.grArmConfig.TabIndex = 0;
			this.grArmConfig.TabStop = false;
			this.grArmConfig.Text = "Arm";
			// 
			// pbArm4
			// 
			this.pbArm4.Image = ((System.Drawing.Image)(resources.GetObject("pbArm4.Image")));
			this.pbArm4.Location = new System.Drawing.Point(111, 76);
			this.pbArm4.Name = "pbArm4";
			this.pbArm4.Size = new System.Drawing.Size(69, 54);
			this.pbArm4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbArm4.TabIndex = 3;
			this.pbArm4.TabStop = false;
			// 
			// pbArm3
			// 
			this.pbArm3.Image = ((System.Drawing.Image)(resources.GetObject("pbArm3.Image")));
			this.pbArm3.Location = new System.Drawing.Point(16, 76);
			this.pbArm3.Name = "pbArm3";
			this.pbArm3.Size = new System.Drawing.Size(69, 54);
			this.pbArm3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbArm3.TabIndex = 2;
			this.pbArm3.TabStop = false;
			// 
			// pbArm2
			// 
			this.pbArm2.BackColor = System.Drawing.SystemColors.Control;
			this.pbArm2.Image = ((System.Drawing.Image)(resources.GetObject("pbArm2.Image")));
			this.pbArm2.Location = new System.Drawing.Point(111, 19);
			this.pbArm2.Name = "pbArm2";
			this.pbArm2.Size = new System.Drawing.Size(69, 51);
			this.pbArm2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbArm2.TabIndex = 1;
			this.pbArm2.TabStop = false;
			// 
			// pbArm1
			// 
			this.pbArm1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbArm1.Image = ((System.Drawing.Image)(resources.GetObject("pbArm1.Image")));
			this.pbArm1.Location = new System.Drawing.Point(17, 19);
			this.pbArm1.Name = "pbArm1";
			this.pbArm1.Size = new System.Drawing.Size(68, 51);
			this.pbArm1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbArm1.TabIndex = 0;
			this.pbArm1.TabStop = false;
			// 
			// pbArm2B
			// 
			this.pbArm2B.Image = ((System.Drawing.Image)(resources.GetObject("pbArm2B.Image")));
			this.pbArm2B.Location = new System.Drawing.Point(111, 19);
			this.pbArm2B.Name = "pbArm2B";
			this.pbArm2B.Size = new System.Drawing.Size(69, 51);
			this.pbArm2B.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbArm2B.TabIndex = 5;
			this.pbArm2B.TabStop = false;
			// 
			// pbArm3B
			// 
			this.pbArm3B.Image = ((System.Drawing.Image)(resources.GetObject("pbArm3B.Image")));
			this.pbArm3B.Location = new System.Drawing.Point(16, 76);
			this.pbArm3B.Name = "pbArm3B";
			this.pbArm3B.Size = new System.Drawing.Size(69, 54);
			this.pbArm3B.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbArm3B.TabIndex = 4;
			this.pbArm3B.TabStop = false;
			// 
			// grWristConfig
			// 
			this.grWristConfig.Controls.Add(this.pbWrist2);
			this.grWristConfig.Controls.Add(this.pbWrist1);
			this.grWristConfig.Location = new System.Drawing.Point(2, 138);
			this.grWristConfig.Name = "grWristConfig";
			this.grWristConfig.Size = new System.Drawing.Size(104, 138);
			this.grWristConfig.TabIndex = 1;
			this.grWristConfig.TabStop = false;
			this.grWristConfig.Text = "Wrist";
			// 
			// pbWrist2
			// 
			this.pbWrist2.Image = ((System.Drawing.Image)(resources.GetObject("pbWrist2.Image")));
			this.pbWrist2.Location = new System.Drawing.Point(16, 73);
			this.pbWrist2.Name = "pbWrist2";
			this.pbWrist2.Size = new System.Drawing.Size(68, 58);
			this.pbWrist2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbWrist2.TabIndex = 1;
			this.pbWrist2.TabStop = false;
			// 
			// pbWrist1
			// 
			this.pbWrist1.Image = ((System.Drawing.Image)(resources.GetObject("pbWrist1.Image")));
			this.pbWrist1.Location = new System.Drawing.Point(16, 15);
			this.pbWrist1.Name = "pbWrist1";
			this.pbWrist1.Size = new System.Drawing.Size(68, 53);
			this.pbWrist1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbWrist1.TabIndex = 0;
			this.pbWrist1.TabStop = false;
			// 
			// grToolConfig
			// 
			this.grToolConfig.Controls.Add(this.pbTool3);
			this.grToolConfig.Controls.Add(this.pbTool2);
			this.grToolConfig.Controls.Add(this.pbTool1);
			this.grToolConfig.Location = new System.Drawing.Point(112, 138);
			this.grToolConfig.Name = "grToolConfig";
			this.grToolConfig.Size = new System.Drawing.Size(85, 138);
			this.grToolConfig.TabIndex = 2;
			this.grToolConfig.TabStop = false;
			this.grToolConfig.Text = "Tool";
			// 
			// pbTool3
			// 
			this.pbTool3.Image = ((System.Drawing.Image)(resources.GetObject("pbTool3.Image")));
			this.pbTool3.Location = new System.Drawing.Point(16, 97);
			this.pbTool3.Name = "pbTool3";
			this.pbTool3.Size = new System.Drawing.Size(53, 34);
			this.pbTool3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbTool3.TabIndex = 2;
			this.pbTool3.TabStop = false;
			// 
			// pbTool2
			// 
			this.pbTool2.Image = ((System.Drawing.Image)(resources.GetObject("pbTool2.Image")));
			this.pbTool2.Location = new System.Drawing.Point(16, 57);
			this.pbTool2.Name = "pbTool2";
			this.pbTool2.Size = new System.Drawing.Size(53, 36);
			this.pbTool2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbTool2.TabIndex = 1;
			this.pbTool2.TabStop = false;
			// 
			// pbTool1
			// 
			this.pbTool1.Image = ((System.Drawing.Image)(resources.GetObject("pbTool1.Image")));
			this.pbTool1.Location = new System.Drawing.Point(16, 15);
			this.pbTool1.Name = "pbTool1";
			this.pbTool1.Size = new System.Drawing.Size(53, 37);
			this.pbTool1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbTool1.TabIndex = 0;
			this.pbTool1.TabStop = false;
			// 
			// m_Apply
			// 
			this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Apply.Location = new System.Drawing.Point(117, 351);
			this.m_Apply.Name = "m_Apply";
			this.m_Apply.Size = new System.Drawing.Size(80, 24);
			this.m_Apply.TabIndex = 3;
			this.m_Apply.Text = "Apply";
			this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
			// 
			// m_Close
			// 
			this.m_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Close.Location = new System.Drawing.Point(207, 351);
			this.m_Close.Name = "m_Close";
			this.m_Close.Size = new System.Drawing.Size(80, 24);
			this.m_Close.TabIndex = 4;
			this.m_Close.Text = "Close";
			this.m_Close.Click += new System.EventHandler(this.m_Close_Click);
			// 
			// m_Solutions
			// 
			this.m_Solutions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Solutions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_Solutions.Location = new System.Drawing.Point(57, 277);
			this.m_Solutions.Name = "m_Solutions";
			this.m_Solutions.Size = new System.Drawing.Size(230, 21);
			this.m_Solutions.TabIndex = 5;
			// 
			// m_PreviousConfig
			// 
			this.m_PreviousConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_PreviousConfig.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_PreviousConfig.Location = new System.Drawing.Point(56, 301);
			this.m_PreviousConfig.Name = "m_PreviousConfig";
			this.m_PreviousConfig.Size = new System.Drawing.Size(231, 18);
			this.m_PreviousConfig.TabIndex = 6;
			this.m_PreviousConfig.Text = "[0,0,0,0]";
			this.m_PreviousConfig.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lbPreviousConfig
			// 
			this.m_lbPreviousConfig.Location = new System.Drawing.Point(5, 280);
			this.m_lbPreviousConfig.Name = "m_lbPreviousConfig";
			this.m_lbPreviousConfig.Size = new System.Drawing.Size(50, 21);
			this.m_lbPreviousConfig.TabIndex = 7;
			this.m_lbPreviousConfig.Text = "New";
			this.m_lbPreviousConfig.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lbCurrentConfig
			// 
			this.m_lbCurrentConfig.Location = new System.Drawing.Point(5, 299);
			this.m_lbCurrentConfig.Name = "m_lbCurrentConfig";
			this.m_lbCurrentConfig.Size = new System.Drawing.Size(50, 18);
			this.m_lbCurrentConfig.TabIndex = 8;
			this.m_lbCurrentConfig.Text = "Current";
			this.m_lbCurrentConfig.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lbChangeFromPrevious
			// 
			this.m_lbChangeFromPrevious.Location = new System.Drawing.Point(5, 327);
			this.m_lbChangeFromPrevious.Name = "m_lbChangeFromPrevious";
			this.m_lbChangeFromPrevious.Size = new System.Drawing.Size(50, 18);
			this.m_lbChangeFromPrevious.TabIndex = 9;
			this.m_lbChangeFromPrevious.Text = "Change";
			this.m_lbChangeFromPrevious.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_ChangeFromPrevious
			// 
			this.m_ChangeFromPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ChangeFromPrevious.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_ChangeFromPrevious.Location = new System.Drawing.Point(56, 327);
			this.m_ChangeFromPrevious.Name = "m_ChangeFromPrevious";
			this.m_ChangeFromPrevious.Size = new System.Drawing.Size(230, 18);
			this.m_ChangeFromPrevious.TabIndex = 10;
			this.m_ChangeFromPrevious.Text = "{0,0,0,0}";
			this.m_ChangeFromPrevious.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SetRobotConfig
			// 
			this.AutoScroll = true;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.Controls.Add(this.m_ChangeFromPrevious);
			this.Controls.Add(this.m_lbChangeFromPrevious);
			this.Controls.Add(this.m_lbCurrentConfig);
			this.Controls.Add(this.m_lbPreviousConfig);
			this.Controls.Add(this.m_PreviousConfig);
			this.Controls.Add(this.m_Solutions);
			this.Controls.Add(this.m_Close);
			this.Controls.Add(this.m_Apply);
			this.Controls.Add(this.grToolConfig);
			this.Controls.Add(this.grArmConfig);
			this.Controls.Add(this.grWristConfig);
			this.Name = "SetRobotConfig";
			this.Size = new System.Drawing.Size(291, 378);
			this.grArmConfig.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbArm4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbArm3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbArm2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbArm1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbArm2B)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbArm3B)).EndInit();
			this.grWristConfig.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbWrist2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbWrist1)).EndInit();
			this.grToolConfig.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbTool3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbTool2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbTool1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Build Interface
		/// </summary>
		private void BuildControls() {

			this.SuspendLayout();

			m_lbPreviousConfig.Text = "New";
			m_lbCurrentConfig.Text = "Current";

			DRAVEVIO.Robotics.RSPP.Machining.InterfaceHelper.DefineButton(m_Close, (int)DRAVEVIO.Robotics.RSPP.Machining.InterfaceHelper.eButtonType.Cancel);
			DRAVEVIO.Robotics.RSPP.Machining.InterfaceHelper.DefineButton(m_Apply, (int)DRAVEVIO.Robotics.RSPP.Machining.InterfaceHelper.eButtonType.Apply);

			_DefaultBackColor = pbArm1.BackColor;
			pbArm1.Tag = 1;
			pbArm2.Tag = -1;
			pbArm3.Tag = 2;
			pbArm4.Tag = -2;

			pbWrist1.Tag = 1;
			pbWrist2.Tag = -1;

			pbTool1.Tag = 1;
			pbTool2.Tag = 0;
			pbTool3.Tag = -1;

			pbArm2B.Enabled = false;
			pbArm3B.Enabled = false;

			pbArm1.Click += new System.EventHandler(this.pbArm_Click);
			pbArm2.Click += new System.EventHandler(this.pbArm_Click);
			pbArm3.Click += new System.EventHandler(this.pbArm_Click);
			pbArm4.Click += new System.EventHandler(this.pbArm_Click);

			pbWrist1.Click += new System.EventHandler(this.pbWrist_Click);
			pbWrist2.Click += new System.EventHandler(this.pbWrist_Click);

			pbTool1.Click += new System.EventHandler(this.pbTool_Click);
			pbTool2.Click += new System.EventHandler(this.pbTool_Click);
			pbTool3.Click += new System.EventHandler(this.pbTool_Click);

			m_ToolTip.SetToolTip(pbArm1, "Elbow up, wrist in front");
			m_ToolTip.SetToolTip(pbArm2, "Elbow up, wrist behind ");
			m_ToolTip.SetToolTip(pbArm3, "Elbow down, wrist in front");
			m_ToolTip.SetToolTip(pbArm4, "Elbow down, wrist behind");

			m_ToolTip.SetToolTip(pbWrist1, "Axis 5 positive ");
			m_ToolTip.SetToolTip(pbWrist2, "Axis 5 negative");

			m_ToolTip.SetToolTip(pbTool1, "Axis 6 most positive");
			m_ToolTip.SetToolTip(pbTool2, "Axis 6 close to 0");
			m_ToolTip.SetToolTip(pbTool3, "Axis 6 most negative");

			m_ToolTip.SetToolTip(m_PreviousConfig, "Current Robot Configuration");
			m_ToolTip.SetToolTip(m_Solutions, "New Robot Configuration");
			m_ToolTip.SetToolTip(m_ChangeFromPrevious, "Axes Change from last motion Instruction");

			this.Layout += new System.Windows.Forms.LayoutEventHandler(SetRobotConfig_Layout);
			m_Solutions.SelectedIndexChanged += new System.EventHandler(m_Solutions_SelectedIndexChanged);
			m_Solutions.MouseEnter += new System.EventHandler(m_Solutions_MouseEnter);

			// default: Start position (uses system setting otherwise)
			this.Location = new System.Drawing.Point(0, 0);

			// default: fill container client area (requires parent to supply appropriate space)
			this.Dock = DockStyle.Fill;

			// allow WinForms to update the control layout
			this.ResumeLayout(true);

		}

		void SetArmConfigVisibility(bool UsesCfx) {
			if (UsesCfx) {
				pbArm2.Visible = true;
				pbArm3.Visible = true;
				pbArm2B.Visible = false;
				pbArm3B.Visible = false;
			} else {
				pbArm2B.Visible = true;
				pbArm3B.Visible = true;
				pbArm2.Visible = false;
				pbArm3.Visible = false;
			}
		}

		void ValidatePpConfigsetting(RobotConfiguration Setting, bool UsesCfx) {

			int Config1 = Setting.ArmConfig;
			switch (Config1) {
				case 1:
					_ArmConfig = 1;
					break;
				case -1:
					if (UsesCfx) {
						_ArmConfig = -1;
					} else {
						_ArmConfig = 1;
					}
					break;
				case 2:
					if (UsesCfx) {
						_ArmConfig = 2;
					} else {
						_ArmConfig = 1;
					}
					break;
				case -2:
					_ArmConfig = -2;
					break;
				default:
					_ArmConfig = 1;
					break;
			}

			int Config2 = Setting.WristConfig;
			switch (Config2) {
				case 1:
					_WristConfig = 1;
					break;
				case -1:
					_WristConfig = -1;
					break;
				default:
					_WristConfig = 1;
					break;
			}

			int Config3 = Setting.ToolConfig;
			switch (Config3) {
				case 1:
					_ToolConfig = 1;
					break;
				case 0:
					_ToolConfig= 0;
					break;
				case -1:
					_ToolConfig = -1;
					break;
				default:
					_ToolConfig = 0;
					break;
			}
		}

		string CalcChangeFromPrevious(double[] JointValues) {
			string Changes = string.Empty;

			if (_HasJointValuesLastMotionItem && (JointValues.Length > 0)) {
				Changes += "( ";
				for (int i = 0; i < JointValues.Length; i++) {
					double ChangeRad = m_AngleQuantity.ActiveMeasuringUnit.ConvertFromSI(JointValues[i] - _JointValuesLastMotionItem[i]);
					if (i == 0) {
						Changes += " " + ChangeRad.ToString("0");
					} else {
						Changes += ", " + ChangeRad.ToString("0");
					}
				}
				Changes += " )";
			}

			return Changes;
		}
		private void pbArm_Click(object sender, System.EventArgs e) {
			System.Windows.Forms.PictureBox p =(System.Windows.Forms.PictureBox)sender;
			_ArmConfig = (int)p.Tag;
			SetArmConfig(_ArmConfig);
			if (_SearchSolutions) {
				SelectNewSolution();
			} else {
				m_Apply.Enabled = true;
			}
		}

		private void pbWrist_Click(object sender, System.EventArgs e) {
			System.Windows.Forms.PictureBox p =(System.Windows.Forms.PictureBox)sender;
			_WristConfig = (int)p.Tag;
			SetWristConfig(_WristConfig);
			if (_SearchSolutions) {
				SelectNewSolution();
			} else {
				m_Apply.Enabled = true;
			}
		}

		private void pbTool_Click(object sender, System.EventArgs e) {
			System.Windows.Forms.PictureBox p =(System.Windows.Forms.PictureBox)sender;
			_ToolConfig = (int)p.Tag;
			SetToolConfig(_ToolConfig);
			if (_SearchSolutions) {
				SelectNewSolution();
			} else {
				m_Apply.Enabled = true;
			}
		}

		private void m_Apply_Click(object sender, System.EventArgs e) {
			System.EventArgs a = new System.EventArgs();
			if (ApplyPressed!=null)
				ApplyPressed(this, a);
		}

		private void m_Close_Click(object sender, System.EventArgs e) {
			System.EventArgs a = new System.EventArgs();
			if (HideForm!=null)
				HideForm(this, a);
		}

		private void SetRobotConfig_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
		}

		private void GetAllSolutions(bool SearchBestSolution) {
			DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathViewEventData cpe = new DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathViewEventData(0, _TaskName + " Test Configuration: " + _ActivePathItem.ItemName);
			if (UndoStartStop!=null)
				UndoStartStop(this, cpe);

			if (FillSolutionList(_ActivePathItem.LgTarget.Target, _ControllerIndex, _TaskIndex, SearchBestSolution)) {
				if (_ActivePathItem.JointValues.Length == 0)
					// if the robottarget has no jointValues, use the jointValue of the PathItem
					_ActivePathItem.JointValues = _SelectConfig.ConfigData.GetJointValues();
				_ActivePathItem.ShowProgPointer = true;
				m_ChangeFromPrevious.Text = CalcChangeFromPrevious(_SelectConfig.ConfigData.GetJointValues());
				m_Solutions.BackColor = System.Drawing.Color.White;
				m_Solutions.Enabled = true;
			} else {
				m_Solutions.BackColor = System.Drawing.Color.Red;
				m_ChangeFromPrevious.Text = string.Empty;
			}

			cpe.Action = 1;
			if (UndoStartStop!=null)
				UndoStartStop(this, cpe);
		}

		private bool GetAllSolutionsUndefinedTarget(ToolWindows.PathItemLists ItemLists) {
			bool IsOK = true;

			DRAVEVIO.Robotics.RSPP.Machining.ppUserControls.ItemListView ListView = ItemLists.ActiveView;

			DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathViewEventData cpe = new DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathViewEventData(0, _TaskName + " " + this.Text);
			if (UndoStartStop!=null)
				UndoStartStop(this, cpe);
			if (MoveObject(ItemLists)) {
				if (FillSolutionList(ListView.ActivePathItem.LgTarget.Target, _ControllerIndex, _TaskIndex, true)) {
					ListView.ActivePathItem.SetConfiguration(_SelectConfig.ConfigData, _SelectConfig.ConfigSetting, DRAVEVIO.Robotics.RobotStudio.Stations.ConfigurationStatus.NotInSync);
					PpConfigurationData TargetConfig = new PpConfigurationData(_SelectConfig.ConfigData);
					m_PreviousConfig.Text = TargetConfig.ToString();
					ListView.ActivePathItem.ShowProgPointer = true;
					m_ChangeFromPrevious.Text = CalcChangeFromPrevious(_SelectConfig.ConfigData.GetJointValues());
				} else {
					IsOK = false;
				}
			} else {
				IsOK = false;
			}
			cpe.Action = 1;
			if (UndoStartStop!=null)
				UndoStartStop(this, cpe);

			return IsOK;
		}


		private bool MoveObject(DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathItemLists ItemLists) {
			bool IsOK = true;
			if (ItemLists.ActiveView.ActivePathItem.JumpTo(true)) {
				if (ItemLists.ActiveView.ActivePathItem.HasTarget) {
					if (ItemLists.ActiveView.ActivePathItem.SyncMoveData.UfMechUnitName != string.Empty) {
						DRAVEVIO.Robotics.RSPP.Machining.Operations.JumpTo jumpTo = new DRAVEVIO.Robotics.RSPP.Machining.Operations.JumpTo(ItemLists);
						if (!jumpTo.MoveObject(ItemLists.ActiveView.ActivePathItem.Index)) {
							IsOK = false;
							new DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage(ItemLists.ActiveView, jumpTo.ItemIndex, DRAVEVIO.Robotics.RSPP.Machining.OtherForms.UserMessage.eType.JumpToFailed, jumpTo.ErrorMessage);
						}
					}
				}
			} else {
				IsOK = false;
			}
			return IsOK;
	}
		private bool FillSolutionList(DRAVEVIO.Robotics.RobotStudio.Stations.RsTarget Target, int ControllerIndex, int TaskIndex, bool SearchBestSolutions) {

			m_Solutions.Items.Clear();
			DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTarget LgTarget = new DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic.LgTarget(Target);
			m_Solutions.Text = LgTarget.ConfigurationAsText;

			_SelectConfig = new SelectConfiguration(Target, ControllerIndex, TaskIndex);

			if (_SelectConfig.SolutionCount > 0) {

				for (int i = 0; i < _SelectConfig.SolutionCount; i++) {
					PpConfigurationData ConfigSetting = new PpConfigurationData(_SelectConfig.GetRobotConfiguration(i));
					m_Solutions.Items.Add(ConfigSetting);
				}

				if (SearchBestSolutions) {

					m_Solutions.SelectedIndex = _SelectConfig.IndexBestSolution;
					RobotConfiguration ps = _SelectConfig.MoveMechToIndex(m_Solutions.SelectedIndex);
					SetActiveConfigImage(ps);
				}

				return true;
			} else {
				return false;
			}
		}

		private void m_Solutions_MouseEnter(object sender, System.EventArgs e) {
			if (_SearchSolutions && _SetValues) {
				if (m_Solutions.Items.Count == 0) {
					_SetValues = false;
					GetAllSolutions(true);
					_SetValues = true;
				}
			}
		}
		private void m_Solutions_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (_SetValues && m_Solutions.Items.Count > 0) {
				_SelectConfig.IndexBestSolution = m_Solutions.SelectedIndex;
				MoveMechanism(true);
				m_Apply.Enabled = true;
			}
		}

		private void SelectNewSolution() {
			if (_SetValues) {
				_SetValues = false;

				// fill the list-box with the possible configuration combinations for the active position
				if (m_Solutions.Items.Count == 0) {
					GetAllSolutions(false);
				}

				if (_SelectConfig.SolutionCount > 0) {

					// update the configurationSettings whith the new desired settings
					_SelectConfig.ConfigSetting = this.ConfigSetting;

					// select the best-matching solution
					m_Solutions.SelectedIndex = _SelectConfig.IndexBestSolution;
					MoveMechanism(false);
					m_Apply.Enabled = true;
				}
				_SetValues = true;
			}
		}

		private void MoveMechanism(bool UpdateDesiredConfigImage) {

			DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathViewEventData cpe = new DRAVEVIO.Robotics.RSPP.Machining.ToolWindows.PathViewEventData(0, _TaskName + " Test Configuration: " + _ActivePathItem.ItemName);
			if (UndoStartStop!=null)
				UndoStartStop(this, cpe);

			RobotConfiguration ps = _SelectConfig.MoveMechToIndex(m_Solutions.SelectedIndex);
			SetActiveConfigImage(ps);

			if (UpdateDesiredConfigImage) {
				RobotConfiguration Sq = _SelectConfig.ConfigSetting;
				_ArmConfig = Sq.ArmConfig;
				_WristConfig = Sq.WristConfig;
				_ToolConfig = Sq.ToolConfig;
				SetArmConfig(_ArmConfig);
				SetWristConfig(_WristConfig);
				SetToolConfig(_ToolConfig);
			}

			m_ChangeFromPrevious.Text = CalcChangeFromPrevious(_SelectConfig.ConfigData.GetJointValues());

			cpe.Action = 1;
			if (UndoStartStop!=null)
				UndoStartStop(this, cpe);
		}

		private void SetActiveConfigImage(RobotConfiguration ConfigSetting) {

			if (ConfigSetting.ArmConfig == (int)pbArm1.Tag) {
				pbArm1.BackColor = System.Drawing.Color.White;
			} else {
				pbArm1.BackColor = _DefaultBackColor;
			}
			if (ConfigSetting.ArmConfig == (int)pbArm2.Tag) {
				pbArm2.BackColor = System.Drawing.Color.White;
			} else {
				pbArm2.BackColor = _DefaultBackColor;
			}

			if (ConfigSetting.ArmConfig == (int)pbArm3.Tag) {
				pbArm3.BackColor = System.Drawing.Color.White;
			} else {
				pbArm3.BackColor = _DefaultBackColor;
			}

			if (ConfigSetting.ArmConfig == (int)pbArm4.Tag) {
				pbArm4.BackColor = System.Drawing.Color.White;
			} else {
				pbArm4.BackColor = _DefaultBackColor;
			}

			if (ConfigSetting.WristConfig == (int)pbWrist1.Tag) {
				pbWrist1.BackColor = System.Drawing.Color.White;
			} else {
				pbWrist1.BackColor = _DefaultBackColor;
			}

			if (ConfigSetting.WristConfig == (int)pbWrist2.Tag) {
				pbWrist2.BackColor = System.Drawing.Color.White;
			} else {
				pbWrist2.BackColor = _DefaultBackColor;
			}

			if (ConfigSetting.ToolConfig == (int)pbTool1.Tag) {
				pbTool1.BackColor = System.Drawing.Color.White;
			} else {
				pbTool1.BackColor = _DefaultBackColor;
			}

			if (ConfigSetting.ToolConfig == (int)pbTool2.Tag) {
				pbTool2.BackColor = System.Drawing.Color.White;
			} else {
				pbTool2.BackColor = _DefaultBackColor;
			}

			if (ConfigSetting.ToolConfig == (int)pbTool3.Tag) {
				pbTool3.BackColor = System.Drawing.Color.White;
			} else {
				pbTool3.BackColor = _DefaultBackColor;
			}

		}

		private void ResetActiveConfigImage() {
			pbArm1.BackColor = _DefaultBackColor;
			pbArm2.BackColor = _DefaultBackColor;
			pbArm3.BackColor = _DefaultBackColor;
			pbArm4.BackColor = _DefaultBackColor;
			pbWrist1.BackColor = _DefaultBackColor;
			pbWrist2.BackColor = _DefaultBackColor;
			pbTool1.BackColor = _DefaultBackColor;
			pbTool2.BackColor = _DefaultBackColor;
			pbTool3.BackColor = _DefaultBackColor;
		}

		private void SetDesiredConfigImage(RobotConfiguration ConfigSetting) {

			ValidatePpConfigsetting(ConfigSetting, !_MechHasParallelArm);
			this.SetArmConfig(_ArmConfig);
			this.SetWristConfig(_WristConfig);
			this.SetToolConfig(_ToolConfig);
		}

		private void ResetDesiredConfigImage() {

			pbArm1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			pbArm2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			pbArm3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			pbArm4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			pbWrist1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			pbWrist2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			pbTool1.BorderStyle  = System.Windows.Forms.BorderStyle.None;
			pbTool2.BorderStyle  = System.Windows.Forms.BorderStyle.None;
			pbTool3.BorderStyle  = System.Windows.Forms.BorderStyle.None;

		}
		private void SetArmConfig(int ArmConfig) {

			if (ArmConfig == (int)pbArm1.Tag) {
				pbArm1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			} else {
				pbArm1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			}

			if (ArmConfig == (int)pbArm2.Tag) {
				pbArm2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			} else {
				pbArm2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			}

			if (ArmConfig == (int)pbArm3.Tag) {
				pbArm3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			} else {
				pbArm3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			}

			if (ArmConfig == (int)pbArm4.Tag) {
				pbArm4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			} else {
				pbArm4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			}
		}

		private void SetWristConfig(int WristConfig) {

			if (WristConfig == (int)pbWrist1.Tag) {
				pbWrist1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			} else {
				pbWrist1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			}

			if (WristConfig == (int)pbWrist2.Tag) {
				pbWrist2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			} else {
				pbWrist2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			}
		}

		private void SetToolConfig(int ToolConfig) {

			if (ToolConfig == (int)pbTool1.Tag) {
				pbTool1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			} else {
				pbTool1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			}

			if (ToolConfig == (int)pbTool2.Tag) {
				pbTool2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			} else {
				pbTool2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			}

			if (ToolConfig == (int)pbTool3.Tag) {
				pbTool3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			} else {
				pbTool3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			}
		}

		private void AdjustObjectSizes(int ClientWidth, bool Init) {

			// calculate size of axis-6 arrows; axis-1..3 arrows are 33% larger!
			int a;
			if (ClientWidth < 162) {
				a = 24;
			} else {
				a = (int)((ClientWidth - 72) / 3.75);
			}

			int tpSize = (int)(a * 0.75);

			// update control sizes
			pbArm1.Size = new System.Drawing.Size(a, a);
			pbArm2.Size = new System.Drawing.Size(a, a);
			pbArm3.Size = new System.Drawing.Size(a, a);
			pbArm4.Size = new System.Drawing.Size(a, a);
			pbArm2B.Size = new System.Drawing.Size(a, a);
			pbArm3B.Size = new System.Drawing.Size(a, a);

			pbWrist1.Size = new System.Drawing.Size(a, a);
			pbWrist2.Size = new System.Drawing.Size(a, a);

			pbTool1.Size = new System.Drawing.Size(tpSize, tpSize);
			pbTool2.Size = new System.Drawing.Size(tpSize, tpSize);
			pbTool3.Size = new System.Drawing.Size(tpSize, tpSize);

			grToolConfig.Size = new System.Drawing.Size(16 + tpSize, 40 + (3 * tpSize));
			grArmConfig.Size = new System.Drawing.Size(24 + (2 * a), grToolConfig.Height);
			grWristConfig.Size = new System.Drawing.Size(16 + a, grToolConfig.Height);

			grArmConfig.Location = new System.Drawing.Point(0, 0);
			grWristConfig.Location = new System.Drawing.Point(grArmConfig.Width + Space, 0);
			grToolConfig.Location = new System.Drawing.Point(grWristConfig.Left + grWristConfig.Width + Space, 0);

			pbTool1.Location = new System.Drawing.Point(Space, 16);
			pbTool2.Location = new System.Drawing.Point(Space, (24 + tpSize));
			pbTool3.Location = new System.Drawing.Point(Space, (32 + (2 * tpSize)));

			int yArmsGap = (grArmConfig.Height - (2 * a)) / 4;
			pbArm1.Location = new System.Drawing.Point(8, (2 * yArmsGap));
			pbArm2.Location = new System.Drawing.Point((16 + a), (2 * yArmsGap));
			pbArm2B.Location = pbArm2.Location;
			pbArm3.Location = new System.Drawing.Point(8, (3 * yArmsGap + a));
			pbArm3B.Location = pbArm3.Location;
			pbArm4.Location = new System.Drawing.Point((16 + a), (3 * yArmsGap + a));

			pbWrist1.Location = new System.Drawing.Point(8, 2 * yArmsGap);
			pbWrist2.Location = new System.Drawing.Point(8, 3 * yArmsGap + a);

			if (Init) {
				int LeftPos = Space;
				int TopPos = grToolConfig.Top + grToolConfig.Height + (Space / 2);
				m_lbPreviousConfig.Location = new System.Drawing.Point(LeftPos, TopPos);
				m_Solutions.Location = new System.Drawing.Point(m_lbPreviousConfig.Left + m_lbPreviousConfig.Width + Space, TopPos);
				m_Solutions.Width = this.Width - m_Solutions.Left - LeftPos;

				TopPos += m_Solutions.Height  + (Space / 2);
				m_lbCurrentConfig.Location = new System.Drawing.Point(LeftPos, TopPos);
				m_PreviousConfig.Location = new System.Drawing.Point(m_Solutions.Left, TopPos);
				m_PreviousConfig.Width = m_Solutions.Width;

				TopPos += m_PreviousConfig.Height + (Space / 2);
				m_lbChangeFromPrevious.Location = new System.Drawing.Point(LeftPos, TopPos);
				m_ChangeFromPrevious.Location = new System.Drawing.Point(m_Solutions.Left, TopPos);
				m_ChangeFromPrevious.Width = m_Solutions.Width;

				TopPos += m_ChangeFromPrevious.Height+ (Space / 2);
			} else {
				int LeftPos = Space;
				int TopPos = grToolConfig.Top + grToolConfig.Height + (Space / 2);
				m_lbPreviousConfig.Top = TopPos;
				m_Solutions.Top = TopPos;

				TopPos += m_Solutions.Height  + (Space / 2);
				m_lbCurrentConfig.Top = TopPos;
				m_PreviousConfig.Top = TopPos;

				TopPos += m_PreviousConfig.Height + (Space / 2);
				m_lbChangeFromPrevious.Top = TopPos;
				m_ChangeFromPrevious.Top = TopPos;

				TopPos += m_ChangeFromPrevious.Height+ (Space / 2);

				m_Solutions.Width = this.Width - m_Solutions.Left -LeftPos;
				m_PreviousConfig.Width = m_Solutions.Width;
				m_ChangeFromPrevious.Width = m_Solutions.Width;
			}

			this.ClientSize = new System.Drawing.Size(grToolConfig.Left + grToolConfig.Width + 4, m_Apply.Top + m_Apply.Height + Space);
		}
		#endregion Methode Intialisize Control
	}
}
