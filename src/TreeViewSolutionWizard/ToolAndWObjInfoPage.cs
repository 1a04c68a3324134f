/*
 * Lets the user choose a work object and tool data, pick side or face working, and enter tool
 * width, compensation and ignore-hole length, then checks and stores these in the shared
 * WizardData. The constructor fills the combo boxes from the task's data declarations.
 * OpenThisPage copies the stored values into the controls and only then subscribes the selection
 * handlers, which push combo choices into WizardData as they change. Focus handlers move the arrow
 * and swap the help picture and text; lost-focus handlers record whether a typed number is out of
 * range. ValidatePage checks everything and, only if every check passes, writes all values back.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
	/// <summary>
	/// Wizard page whose controls mirror ToolAndWobjInfo; tool type index 0 means side working and
	/// any other index means face working throughout the class.
	/// </summary>
	public class ToolAndWObjInfoPage : UserControl, IWizardPage
	{
		private WizardData _wizardData;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ComboBox _toolDataNameCtrl;

		private System.Windows.Forms.Label _toolDataNameLabel;

		private System.Windows.Forms.Label _toolWidthLabel;

		private System.Windows.Forms.ComboBox _workObjectNameCtrl;

		private System.Windows.Forms.Label _wobjectNameLabel;

		private System.Windows.Forms.ComboBox _toolTypeCtrl;

		private System.Windows.Forms.Label _toolTypeLabel;

		private System.Windows.Forms.Label _toolCompensationLabel;

		private System.Windows.Forms.PictureBox _leftArrowCtrl;

		private System.Windows.Forms.NumericUpDown _toolCompensationCtrl;

		private System.Windows.Forms.NumericUpDown _toolWidthCtrl;

		private System.Windows.Forms.TextBox _descriptionTextCtrl;

		private System.Windows.Forms.PictureBox _descriptionPicCtrl;

		/// <summary>
		/// Tool type index seen at the last selection change, used to show the change warning only
		/// when the index really moves.
		/// </summary>
		private int _toolTypePreSelectedIndex;

		/// <summary>
		/// Result of the most recent numeric lost-focus check; ValidatePage refuses to continue
		/// while it is false.
		/// </summary>
		private bool _isDataNumeric;

		/// <summary>
		/// Numeric field that last failed its range check; ValidatePage sets the error on it and
		/// focuses it.
		/// </summary>
		private Control _invalidDataControl;

		private System.Windows.Forms.ErrorProvider _errorProvider;

		private System.Windows.Forms.NumericUpDown _toolIgnoreHoleLengthCtrl;

		private System.Windows.Forms.Label _toolIgnoreHoleLengthLabel;

		public ToolAndWObjInfoPage(WizardData wizardData)
		{
			this.InitializeComponent();
			this._toolDataNameCtrl.GotFocus += new EventHandler(this._toolDataNameCtrl_GotFocus);
			this._workObjectNameCtrl.GotFocus += new EventHandler(this._workObjectNameCtrl_GotFocus);
			this._toolTypeCtrl.GotFocus += new EventHandler(this._toolTypeCtrl_GotFocus);
			this._toolCompensationCtrl.GotFocus += new EventHandler(this._toolCompensationCtrl_GotFocus);
			this._toolWidthCtrl.GotFocus += new EventHandler(this._toolWidthCtrl_GotFocus);
			this._toolIgnoreHoleLengthCtrl.GotFocus += new EventHandler(this._toolIgnoreHoleLengthCtrl_GotFocus);
			this._isDataNumeric = true;
			this._toolCompensationCtrl.LostFocus += new EventHandler(this._toolCompensationCtrl_LostFocus);
			this._toolWidthCtrl.LostFocus += new EventHandler(this._toolWidthCtrl_LostFocus);
			this._toolIgnoreHoleLengthCtrl.LostFocus += new EventHandler(this._toolIgnoreHoleLengthCtrl_LostFocus);
			this._wizardData = wizardData;
			// tool0 and wobj0 always come first; the loop below skips them, comparing in lower
			// case, so neither is listed twice.
			this._toolDataNameCtrl.Items.Add("tool0");
			this._workObjectNameCtrl.Items.Add("wobj0");
			foreach (RsDataDeclaration item in wizardData.Task.DataDeclarations)
			{
				if (item is RsToolData && item.Name.ToLower() != "tool0")
				{
					this._toolDataNameCtrl.Items.Add(item.Name);
				}
				else if (item is RsWorkObject && item.Name.ToLower() != "wobj0")
				{
					this._workObjectNameCtrl.Items.Add(item.Name);
				}
			}
			// The create-default entry is added last; ValidatePage compares the stored work object
			// name with this same string to skip the lookup.
			this._workObjectNameCtrl.Items.Add(ResManager.GetString("W_P2_CREATE_DEFAULT_WORK_OBJECT"));
			// Side working must be added first so it gets index 0, the index every picture and
			// angle choice tests for.
			this._toolTypeCtrl.Items.Add(ResManager.GetString("W_P2_SideWorking"));
			this._toolTypeCtrl.Items.Add(ResManager.GetString("W_P2_FaceWorking"));
			this._wobjectNameLabel.Text = ResManager.GetString("W_P2_WobjectNameLabel");
			this._toolDataNameLabel.Text = ResManager.GetString("W_P2_ToolDataNameLabel");
			// Length labels show the active measuring unit, which is the unit the *_ActiveQuantity
			// values are read and written in.
			this._toolWidthLabel.Text = ResManager.GetString("W_P2_ToolWidthLabel") + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
			this._toolTypeLabel.Text = ResManager.GetString("W_P2_ToolTypeLabel");
			this._toolCompensationLabel.Text = ResManager.GetString("W_P2_ToolCompensationLabel") + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
			this._toolIgnoreHoleLengthLabel.Text = ResManager.GetString("W_P2_ToolIgnoreHoleLengthLabel") + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
			this._leftArrowCtrl.Location = new System.Drawing.Point(this._leftArrowCtrl.Location.X, this._workObjectNameCtrl.Location.Y);
			this._descriptionPicCtrl.Image = WizardImages.W_P2_WorkObjectPic;
			this._descriptionTextCtrl.Text = ResManager.GetString("W_P2_WorkObjectDescription");
		}

		public string GetPageTitle()
		{
			return ResManager.GetString("W_P3_ToolAndWorkObjectInfoPageTitle");
		}

		public string GetHelpDescription()
		{
			return ResManager.GetString("W_P3_ToolAndWorkObjectInfoPageHelp");
		}

		/// <summary>
		/// Checks run against values already stored in WizardData, because combo choices are pushed
		/// there as soon as they change. The first failure sets an error icon on its control and
		/// returns false; WriteToWizardData runs only when all checks pass.
		/// </summary>
		public bool ValidatePage()
		{
			this._errorProvider.Clear();
			if (this._wizardData.ToolAndWobjInfo.WorkObject != ResManager.GetString("W_P2_CREATE_DEFAULT_WORK_OBJECT"))
			{
				// The work object name must resolve to an RsWorkObject in the task; a missing name
				// or a declaration of another type fails here.
				if (!this._wizardData.Task.DataDeclarations.TryGetDataDeclaration(this._wizardData.ToolAndWobjInfo.WorkObject, out RsDataDeclaration dataDeclaration) || dataDeclaration == null || !(dataDeclaration is RsWorkObject))
				{
					this._errorProvider.SetError(this._workObjectNameCtrl, ResManager.GetString("W_P2_Error_WorkObjectInvalid"));
					return false;
				}
				if (dataDeclaration != null && dataDeclaration is RsWorkObject)
				{
					bool isPart = false;
					bool isLink = false;
					RsMechanicalUnit mechanicalUnit = null;
					RsWorkObject workObj = dataDeclaration as RsWorkObject;
					// Needs at least one machining surface, because index 0 is read without a
					// check; its body's parent is looked up to see how the part is attached.
					Part parent = ((ProjectObject)this._wizardData.MachiningSurface[0].Body).Parent as Part;
					LgTask lgTask = new LgTask(this._wizardData.Task);
					lgTask.GetRelationshipPartWithAttachment(parent, out isPart, out isLink, out mechanicalUnit);
					// When the part is attached to a mechanical unit whose name differs from the
					// work object's user-frame unit, the user is asked; Yes accepts the mismatch
					// and validation goes on.
					if (isPart && workObj.UserFrameMechanicalUnit != mechanicalUnit.Name)
					{
						DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(ResManager.GetString("W_P2_Error_WorkObjectSelectedNotBelongExternalAxis"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if (dialogResult == DialogResult.No)
						{
							this._errorProvider.SetError(this._workObjectNameCtrl, ResManager.GetString("W_P2_Error_WorkObjectChanged"));
							return false;
						}
					}
				}
			}
			// The tool data name is always checked, including when the default work object is to
			// be created.
			if (!this._wizardData.Task.DataDeclarations.TryGetDataDeclaration(this._wizardData.ToolAndWobjInfo.ToolData, out RsDataDeclaration toolDeclaration) || toolDeclaration == null || !(toolDeclaration is RsToolData))
			{
				this._errorProvider.SetError(this._toolDataNameCtrl, ResManager.GetString("W_P2_Error_ToolDataInvalid"));
				return false;
			}
			if (this._wizardData.ToolAndWobjInfo.ToolWidth < 0.0)
			{
				this._errorProvider.SetError(this._toolWidthCtrl, ResManager.GetString("W_P2_Error_ToolWidthMustMoreThanZero"));
				return false;
			}
			// Set by the lost-focus handlers: typed text that could not be parsed, or lay outside
			// the control's Minimum and Maximum, blocks the page here.
			if (!this._isDataNumeric)
			{
				this._errorProvider.SetError(this._invalidDataControl, ResManager.GetString("W_P4_Error_NumericInputOutOfRange"));
				this._invalidDataControl.Focus();
				return false;
			}
			this._isDataNumeric = true;
			this.WriteToWizardData();
			return true;
		}

		/// <summary>
		/// Control values are set before the handlers are attached, so loading does not write back
		/// or raise the tool type warning. NumericUpDown.Value throws if the stored value lies
		/// outside the control's range, so stored quantities must fit those limits.
		/// </summary>
		public bool OpenThisPage()
		{
			this._workObjectNameCtrl.Text = this._wizardData.ToolAndWobjInfo.WorkObject;
			this._toolDataNameCtrl.Text = this._wizardData.ToolAndWobjInfo.ToolData;
			this._toolWidthCtrl.Value = (decimal)this._wizardData.ToolAndWobjInfo.ToolWidth_ActiveQuantity;
			this._toolTypeCtrl.SelectedIndex = this._wizardData.ToolAndWobjInfo.ToolType_ActiveQuantity;
			this._toolCompensationCtrl.Value = (decimal)this._wizardData.ToolAndWobjInfo.ToolCompensation_ActiveQuantity;
			this._toolIgnoreHoleLengthCtrl.Value = (decimal)this._wizardData.ToolAndWobjInfo.ToolIgnoreHoleLength_ActiveQuantity;
			this._toolDataNameCtrl.SelectedIndexChanged += this._toolDataNameCtrl_SelectedIndexChanged;
			this._workObjectNameCtrl.SelectedIndexChanged += this._workObjectNameCtrl_SelectedIndexChanged;
			this._toolTypeCtrl.SelectedIndexChanged += this._toolTypeCtrl_SelectedIndexChanged;
			// Starts change tracking from the loaded tool type so the first real change by the
			// user shows the warning.
			this._toolTypePreSelectedIndex = this._toolTypeCtrl.SelectedIndex;
			return true;
		}

		private void _toolDataNameCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			this._wizardData.ToolAndWobjInfo.ToolData = this._toolDataNameCtrl.Text;
		}

		private void _workObjectNameCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			this._wizardData.ToolAndWobjInfo.WorkObject = this._workObjectNameCtrl.Text;
		}

		/// <summary>
		/// Saves whatever is shown, without validation, then detaches the handlers so the next
		/// OpenThisPage can attach them once again without doubling them.
		/// </summary>
		public void CloseThisPage()
		{
			this.WriteToWizardData();
			this._toolDataNameCtrl.SelectedIndexChanged -= this._toolDataNameCtrl_SelectedIndexChanged;
			this._workObjectNameCtrl.SelectedIndexChanged -= this._workObjectNameCtrl_SelectedIndexChanged;
			this._toolTypeCtrl.SelectedIndexChanged -= this._toolTypeCtrl_SelectedIndexChanged;
		}

		/// <summary>
		/// Copies every control into ToolAndWobjInfo; numeric values go through the
		/// *_ActiveQuantity properties, so they are in the active measuring unit.
		/// </summary>
		private void WriteToWizardData()
		{
			this._wizardData.ToolAndWobjInfo.WorkObject = this._workObjectNameCtrl.Text;
			this._wizardData.ToolAndWobjInfo.ToolData = this._toolDataNameCtrl.Text;
			this._wizardData.ToolAndWobjInfo.ToolWidth_ActiveQuantity = (double)this._toolWidthCtrl.Value;
			this._wizardData.ToolAndWobjInfo.ToolType_ActiveQuantity = this._toolTypeCtrl.SelectedIndex;
			this._wizardData.ToolAndWobjInfo.ToolCompensation_ActiveQuantity = (double)this._toolCompensationCtrl.Value;
			this._wizardData.ToolAndWobjInfo.ToolIgnoreHoleLength_ActiveQuantity = (double)this._toolIgnoreHoleLengthCtrl.Value;
		}

		/// <summary>
		/// Each focus handler moves the arrow level with its control and shows the side or face
		/// picture for the current tool type, plus that field's help text.
		/// </summary>
		private void _toolDataNameCtrl_GotFocus(object sender, EventArgs e)
		{
			this._leftArrowCtrl.Location = new System.Drawing.Point(this._leftArrowCtrl.Location.X, this._toolDataNameCtrl.Location.Y);
			if (this._toolTypeCtrl.SelectedIndex == 0)
			{
				this._descriptionPicCtrl.Image = WizardImages.W_P2_SideToolDataPic;
			}
			else
			{
				this._descriptionPicCtrl.Image = WizardImages.W_P2_FaceToolDataPic;
			}
			this._descriptionTextCtrl.Text = ResManager.GetString("W_P2_ToolDataDescription");
		}

		private void _toolWidthCtrl_GotFocus(object sender, EventArgs e)
		{
			this._leftArrowCtrl.Location = new System.Drawing.Point(this._leftArrowCtrl.Location.X, this._toolWidthCtrl.Location.Y);
			if (this._toolTypeCtrl.SelectedIndex == 0)
			{
				this._descriptionPicCtrl.Image = WizardImages.W_P2_SideToolWidthPic;
			}
			else
			{
				this._descriptionPicCtrl.Image = WizardImages.W_P2_FaceToolWidthPic;
			}
			this._descriptionTextCtrl.Text = ResManager.GetString("W_P2_ToolWidthDescription");
		}

		private void _toolTypeCtrl_GotFocus(object sender, EventArgs e)
		{
			this._leftArrowCtrl.Location = new System.Drawing.Point(this._leftArrowCtrl.Location.X, this._toolTypeCtrl.Location.Y);
			if (this._toolTypeCtrl.SelectedIndex == 0)
			{
				this._descriptionPicCtrl.Image = WizardImages.W_P2_SideToolTypePic;
			}
			else
			{
				this._descriptionPicCtrl.Image = WizardImages.W_P2_FaceToolTypePic;
			}
			this._descriptionTextCtrl.Text = ResManager.GetString("W_P2_ToolTypeDescription");
		}

		private void _toolCompensationCtrl_GotFocus(object sender, EventArgs e)
		{
			this._leftArrowCtrl.Location = new System.Drawing.Point(this._leftArrowCtrl.Location.X, this._toolCompensationCtrl.Location.Y);
			if (this._toolTypeCtrl.SelectedIndex == 0)
			{
				this._descriptionPicCtrl.Image = WizardImages.W_P2_SideToolCompensationPic;
			}
			else
			{
				this._descriptionPicCtrl.Image = WizardImages.W_P2_FaceToolCompensationPic;
			}
			this._descriptionTextCtrl.Text = ResManager.GetString("W_P2_ToolCompensationDescription");
		}

		/// <summary>
		/// The work object help has one picture whatever the tool type.
		/// </summary>
		private void _workObjectNameCtrl_GotFocus(object sender, EventArgs e)
		{
			this._leftArrowCtrl.Location = new System.Drawing.Point(this._leftArrowCtrl.Location.X, this._workObjectNameCtrl.Location.Y);
			this._descriptionPicCtrl.Image = WizardImages.W_P2_WorkObjectPic;
			this._descriptionTextCtrl.Text = ResManager.GetString("W_P2_WorkObjectDescription");
		}

		/// <summary>
		/// Resets the target angles for the new tool type: side working gives a work angle of PI/2
		/// (90 degrees) and face working gives 0, with the travel angle 0 either way. This
		/// overwrites angles entered on another page.
		/// </summary>
		private void _toolTypeCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this._toolTypeCtrl.SelectedIndex == 0)
			{
				this._wizardData.TargetAndPathInfo.TargetWorkAngle = System.Math.PI / 2.0;
				this._wizardData.TargetAndPathInfo.TargetTravelAngle = 0.0;
				this._descriptionPicCtrl.Image = WizardImages.W_P2_SideToolTypePic;
			}
			else
			{
				this._wizardData.TargetAndPathInfo.TargetWorkAngle = 0.0;
				this._wizardData.TargetAndPathInfo.TargetTravelAngle = 0.0;
				this._descriptionPicCtrl.Image = WizardImages.W_P2_FaceToolTypePic;
			}
			// Re-selecting the same entry still resets the angles but shows no message.
			if (this._toolTypePreSelectedIndex != this._toolTypeCtrl.SelectedIndex)
			{
				System.Windows.Forms.MessageBox.Show(ResManager.GetString("MSG_DLG_TOOL_TYPE_CHAGNED"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			this._toolTypePreSelectedIndex = this._toolTypeCtrl.SelectedIndex;
		}

		private void _toolIgnoreHoleLengthCtrl_GotFocus(object sender, EventArgs e)
		{
			this._leftArrowCtrl.Location = new System.Drawing.Point(this._leftArrowCtrl.Location.X, this._toolIgnoreHoleLengthCtrl.Location.Y);
			if (this._toolTypeCtrl.SelectedIndex == 0)
			{
				this._descriptionPicCtrl.Image = WizardImages.W_P2_SideToolIgnoreHoleLengthPic;
			}
			else
			{
				this._descriptionPicCtrl.Image = WizardImages.W_P2_FaceToolIgnoreHoleLengthPic;
			}
			this._descriptionTextCtrl.Text = ResManager.GetString("W_P2_ToolIgnoreHoleLengthDescription");
		}

		/// <summary>
		/// Each lost-focus handler first sets the flag to true, so the flag and _invalidDataControl
		/// only describe the field most recently left. Parsing uses the current culture; a parse
		/// failure and an out-of-range value both end in the catch block.
		/// </summary>
		private void _toolWidthCtrl_LostFocus(object sender, EventArgs e)
		{
			try
			{
				this._isDataNumeric = true;
				decimal typedValue = decimal.Parse(this._toolWidthCtrl.Text);
				if (typedValue < this._toolWidthCtrl.Minimum || typedValue > this._toolWidthCtrl.Maximum)
				{
					throw new Exception("Value out of Range");
				}
			}
			catch (Exception)
			{
				this._isDataNumeric = false;
				this._invalidDataControl = this._toolWidthCtrl;
			}
		}

		private void _toolCompensationCtrl_LostFocus(object sender, EventArgs e)
		{
			try
			{
				this._isDataNumeric = true;
				decimal typedValue = decimal.Parse(this._toolCompensationCtrl.Text);
				if (typedValue < this._toolCompensationCtrl.Minimum || typedValue > this._toolCompensationCtrl.Maximum)
				{
					throw new Exception("Value out of Range");
				}
			}
			catch (Exception)
			{
				this._isDataNumeric = false;
				this._invalidDataControl = this._toolCompensationCtrl;
			}
		}

		private void _toolIgnoreHoleLengthCtrl_LostFocus(object sender, EventArgs e)
		{
			try
			{
				this._isDataNumeric = true;
				decimal typedValue = decimal.Parse(this._toolIgnoreHoleLengthCtrl.Text);
				if (typedValue < this._toolIgnoreHoleLengthCtrl.Minimum || typedValue > this._toolIgnoreHoleLengthCtrl.Maximum)
				{
					throw new Exception("Value out of Range");
				}
			}
			catch (Exception)
			{
				this._isDataNumeric = false;
				this._invalidDataControl = this._toolIgnoreHoleLengthCtrl;
			}
		}

		/// <summary>
		/// Disposes the designer container, which holds the ErrorProvider, and then the base
		/// control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout; the NumericUpDown Minimum and Maximum set here are the limits the
		/// lost-focus handlers check typed text against, and the combo boxes are DropDownList, so
		/// only listed names can be chosen.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._toolDataNameCtrl = new System.Windows.Forms.ComboBox();
			this._toolDataNameLabel = new System.Windows.Forms.Label();
			this._toolWidthLabel = new System.Windows.Forms.Label();
			this._workObjectNameCtrl = new System.Windows.Forms.ComboBox();
			this._wobjectNameLabel = new System.Windows.Forms.Label();
			this._toolTypeCtrl = new System.Windows.Forms.ComboBox();
			this._toolTypeLabel = new System.Windows.Forms.Label();
			this._toolCompensationLabel = new System.Windows.Forms.Label();
			this._toolCompensationCtrl = new System.Windows.Forms.NumericUpDown();
			this._toolWidthCtrl = new System.Windows.Forms.NumericUpDown();
			this._descriptionTextCtrl = new System.Windows.Forms.TextBox();
			this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._toolIgnoreHoleLengthCtrl = new System.Windows.Forms.NumericUpDown();
			this._toolIgnoreHoleLengthLabel = new System.Windows.Forms.Label();
			this._descriptionPicCtrl = new System.Windows.Forms.PictureBox();
			this._leftArrowCtrl = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)this._toolCompensationCtrl).BeginInit();
			((System.ComponentModel.ISupportInitialize)this._toolWidthCtrl).BeginInit();
			((System.ComponentModel.ISupportInitialize)this._errorProvider).BeginInit();
			((System.ComponentModel.ISupportInitialize)this._toolIgnoreHoleLengthCtrl).BeginInit();
			((System.ComponentModel.ISupportInitialize)this._descriptionPicCtrl).BeginInit();
			((System.ComponentModel.ISupportInitialize)this._leftArrowCtrl).BeginInit();
			base.SuspendLayout();
			this._toolDataNameCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._toolDataNameCtrl.FormattingEnabled = true;
			this._toolDataNameCtrl.Location = new System.Drawing.Point(6, 121);
			this._toolDataNameCtrl.Name = "_toolDataNameCtrl";
			this._toolDataNameCtrl.Size = new System.Drawing.Size(203, 21);
			this._toolDataNameCtrl.TabIndex = 6;
			this._toolDataNameLabel.AutoSize = true;
			this._toolDataNameLabel.Location = new System.Drawing.Point(3, 105);
			this._toolDataNameLabel.Name = "_toolDataNameLabel";
			this._toolDataNameLabel.Size = new System.Drawing.Size(85, 13);
			this._toolDataNameLabel.TabIndex = 5;
			this._toolDataNameLabel.Text = "Tool Data Name";
			this._toolWidthLabel.AutoSize = true;
			this._toolWidthLabel.Location = new System.Drawing.Point(3, 154);
			this._toolWidthLabel.Name = "_toolWidthLabel";
			this._toolWidthLabel.Size = new System.Drawing.Size(59, 13);
			this._toolWidthLabel.TabIndex = 7;
			this._toolWidthLabel.Text = "Tool Width";
			this._workObjectNameCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._workObjectNameCtrl.FormattingEnabled = true;
			this._workObjectNameCtrl.Location = new System.Drawing.Point(6, 26);
			this._workObjectNameCtrl.Name = "_workObjectNameCtrl";
			this._workObjectNameCtrl.Size = new System.Drawing.Size(203, 21);
			this._workObjectNameCtrl.TabIndex = 2;
			this._wobjectNameLabel.AutoSize = true;
			this._wobjectNameLabel.Location = new System.Drawing.Point(3, 10);
			this._wobjectNameLabel.Name = "_wobjectNameLabel";
			this._wobjectNameLabel.Size = new System.Drawing.Size(98, 13);
			this._wobjectNameLabel.TabIndex = 1;
			this._wobjectNameLabel.Text = "Work Object Name";
			this._toolTypeCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._toolTypeCtrl.FormattingEnabled = true;
			this._toolTypeCtrl.Location = new System.Drawing.Point(6, 77);
			this._toolTypeCtrl.Name = "_toolTypeCtrl";
			this._toolTypeCtrl.Size = new System.Drawing.Size(203, 21);
			this._toolTypeCtrl.TabIndex = 4;
			this._toolTypeLabel.AutoSize = true;
			this._toolTypeLabel.Location = new System.Drawing.Point(3, 61);
			this._toolTypeLabel.Name = "_toolTypeLabel";
			this._toolTypeLabel.Size = new System.Drawing.Size(55, 13);
			this._toolTypeLabel.TabIndex = 3;
			this._toolTypeLabel.Text = "Tool Type";
			this._toolCompensationLabel.AutoSize = true;
			this._toolCompensationLabel.Location = new System.Drawing.Point(3, 207);
			this._toolCompensationLabel.Name = "_toolCompensationLabel";
			this._toolCompensationLabel.Size = new System.Drawing.Size(98, 13);
			this._toolCompensationLabel.TabIndex = 9;
			this._toolCompensationLabel.Text = "Tool Compensation";
			this._toolCompensationCtrl.DecimalPlaces = 2;
			this._toolCompensationCtrl.Location = new System.Drawing.Point(6, 223);
			int[] decimalBits = new int[4];
			decimalBits[0] = 10000;
			this._toolCompensationCtrl.Maximum = new decimal(decimalBits);
			this._toolCompensationCtrl.Name = "_toolCompensationCtrl";
			this._toolCompensationCtrl.Size = new System.Drawing.Size(203, 20);
			this._toolCompensationCtrl.TabIndex = 10;
			this._toolWidthCtrl.DecimalPlaces = 2;
			this._toolWidthCtrl.Location = new System.Drawing.Point(6, 171);
			decimalBits = new int[4];
			decimalBits[0] = 10000;
			this._toolWidthCtrl.Maximum = new decimal(decimalBits);
			decimalBits = new int[4];
			decimalBits[0] = 1;
			this._toolWidthCtrl.Minimum = new decimal(decimalBits);
			this._toolWidthCtrl.Name = "_toolWidthCtrl";
			this._toolWidthCtrl.Size = new System.Drawing.Size(203, 20);
			this._toolWidthCtrl.TabIndex = 8;
			decimalBits = new int[4];
			decimalBits[0] = 1;
			this._toolWidthCtrl.Value = new decimal(decimalBits);
			this._descriptionTextCtrl.BackColor = System.Drawing.Color.White;
			this._descriptionTextCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this._descriptionTextCtrl.Location = new System.Drawing.Point(255, 271);
			this._descriptionTextCtrl.Multiline = true;
			this._descriptionTextCtrl.Name = "_descriptionTextCtrl";
			this._descriptionTextCtrl.ReadOnly = true;
			this._descriptionTextCtrl.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._descriptionTextCtrl.Size = new System.Drawing.Size(412, 155);
			this._descriptionTextCtrl.TabIndex = 13;
			this._errorProvider.ContainerControl = this;
			this._toolIgnoreHoleLengthCtrl.DecimalPlaces = 2;
			this._toolIgnoreHoleLengthCtrl.Location = new System.Drawing.Point(6, 274);
			decimalBits = new int[4];
			decimalBits[0] = 10000;
			this._toolIgnoreHoleLengthCtrl.Maximum = new decimal(decimalBits);
			this._toolIgnoreHoleLengthCtrl.Name = "_toolIgnoreHoleLengthCtrl";
			this._toolIgnoreHoleLengthCtrl.Size = new System.Drawing.Size(203, 20);
			this._toolIgnoreHoleLengthCtrl.TabIndex = 12;
			this._toolIgnoreHoleLengthLabel.AutoSize = true;
			this._toolIgnoreHoleLengthLabel.Location = new System.Drawing.Point(3, 256);
			this._toolIgnoreHoleLengthLabel.Name = "_toolIgnoreHoleLengthLabel";
			this._toolIgnoreHoleLengthLabel.Size = new System.Drawing.Size(122, 13);
			this._toolIgnoreHoleLengthLabel.TabIndex = 11;
			this._toolIgnoreHoleLengthLabel.Text = "Tool Ignore Hole Length";
			this._descriptionPicCtrl.BackColor = System.Drawing.Color.White;
			this._descriptionPicCtrl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._descriptionPicCtrl.Location = new System.Drawing.Point(255, 17);
			this._descriptionPicCtrl.Name = "_descriptionPicCtrl";
			this._descriptionPicCtrl.Size = new System.Drawing.Size(412, 250);
			this._descriptionPicCtrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this._descriptionPicCtrl.TabIndex = 18;
			this._descriptionPicCtrl.TabStop = false;
			this._leftArrowCtrl.BackColor = System.Drawing.Color.Transparent;
			this._leftArrowCtrl.Image = WizardImages.W_ArrowLeft;
			this._leftArrowCtrl.Location = new System.Drawing.Point(226, 26);
			this._leftArrowCtrl.Name = "_leftArrowCtrl";
			this._leftArrowCtrl.Size = new System.Drawing.Size(25, 25);
			this._leftArrowCtrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this._leftArrowCtrl.TabIndex = 15;
			this._leftArrowCtrl.TabStop = false;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this._toolIgnoreHoleLengthCtrl);
			base.Controls.Add(this._toolIgnoreHoleLengthLabel);
			base.Controls.Add(this._descriptionTextCtrl);
			base.Controls.Add(this._descriptionPicCtrl);
			base.Controls.Add(this._toolWidthCtrl);
			base.Controls.Add(this._toolCompensationCtrl);
			base.Controls.Add(this._leftArrowCtrl);
			base.Controls.Add(this._toolCompensationLabel);
			base.Controls.Add(this._toolTypeCtrl);
			base.Controls.Add(this._toolTypeLabel);
			base.Controls.Add(this._workObjectNameCtrl);
			base.Controls.Add(this._wobjectNameLabel);
			base.Controls.Add(this._toolWidthLabel);
			base.Controls.Add(this._toolDataNameCtrl);
			base.Controls.Add(this._toolDataNameLabel);
			base.Name = "ToolAndWObjInfoPage";
			base.Size = new System.Drawing.Size(680, 440);
			((System.ComponentModel.ISupportInitialize)this._toolCompensationCtrl).EndInit();
			((System.ComponentModel.ISupportInitialize)this._toolWidthCtrl).EndInit();
			((System.ComponentModel.ISupportInitialize)this._errorProvider).EndInit();
			((System.ComponentModel.ISupportInitialize)this._toolIgnoreHoleLengthCtrl).EndInit();
			((System.ComponentModel.ISupportInitialize)this._descriptionPicCtrl).EndInit();
			((System.ComponentModel.ISupportInitialize)this._leftArrowCtrl).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
