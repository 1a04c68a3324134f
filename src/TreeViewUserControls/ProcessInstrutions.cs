/*
 * Builds a fixed-size form that shows each instruction argument as one column in a scrolling
 * panel: a description label on top and a disabled value control below. The constructor makes two
 * passes over the argument array, adding all value controls first and then all description labels.
 * LayoutArgControls depends on that order to pair control i with label i + n. None of the value
 * controls can be edited, and the Close button is the only action.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewUserControls
{
	/// <summary>
	/// Summary description for ProcessInstrutions.
	/// </summary>
	public class ProcessInstrutions : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Button for closing GUI.
		/// </summary>
		private Button m_btnClose;
		
		/// <summary>
		/// Panel for holding controls for arguments.
		/// </summary>
        private Panel panelArgList;

		/// <summary>
		/// Initializing null constructor.
		/// </summary>
		public ProcessInstrutions()
		{
			// With no arguments the panel stays empty and LayoutArgControls is never called, so
			// only the Close button shows.
			InitializeComponent();
		}

		/// <summary>
		/// Initializing Constructor.
		/// </summary>
		/// <param name="InstructionType"> type of instruction.</param>
		/// <param name="InstructionArgumentDatas">Instruction arguments.</param>
		public ProcessInstrutions( int InstructionType, PpInstructionArgumentData[] InstructionArgumentDatas)
		{
			//Defining Geometry.
			InitializeComponent();

			//Creating a Combo and output texts .
			for (int i = 0; i < InstructionArgumentDatas.Length; i++)
			{
				PpInstructionArgumentData argdata = InstructionArgumentDatas[i];
				// The argument's index i is stored in each combo's ComboBoxTagInfo, along with its
				// selected index and InstructionType.
				if (argdata.DataType == "switch")
				{
					ComboBox switchComboControl = new ComboBox();
					switchComboControl.DropDownStyle = ComboBoxStyle.DropDownList;
					panelArgList.Controls.Add(switchComboControl);

					switchComboControl.Items.Add( ResManager.GetString("FUNCTION_DISABLED") );
					switchComboControl.Items.Add( ResManager.GetString("FUNCTION_ENABLED")  );
					if (argdata.Enabled == true)
					{
						// Enabled arguments show the second item, and disabled arguments the
						// first.
						switchComboControl.SelectedIndex = 1; 
					}
					else
					{
						switchComboControl.SelectedIndex = 0;
					}
					// argdata.Value is set to "1" or "0" to match the selected index.
					argdata.Value = switchComboControl.SelectedIndex.ToString();
					ComboBoxTagInfo switchComboControlTagInfo = new ComboBoxTagInfo(i, switchComboControl.SelectedIndex, InstructionType);
					switchComboControlTagInfo.ListFilled = true;
					switchComboControl.Tag = switchComboControlTagInfo;
					switchComboControl.Enabled = false;
				} // if (argdata.DataType == "switch")
				else if (argdata.ModifyEnabled == false)
				{
					// Arguments that cannot be modified are shown as plain text, whatever their
					// data type.
					Label outputText = new Label();
					outputText.TextAlign = ContentAlignment.MiddleLeft;
					outputText.BorderStyle = BorderStyle.FixedSingle;
					panelArgList.Controls.Add(outputText);
					outputText.Text = argdata.Value;
				}
				else if (argdata.BaseDataType.ToLower() == "num")
				{
					NumericUpDown outputNum = new NumericUpDown();
					// The range is 0 to 100000 by default and is widened to hold a parsed value
					// outside it. Text that is not a number is shown as 0.
					outputNum.Maximum = 100000;
					decimal numValue;
					if (argdata.Enabled==true && argdata.Value != null && decimal.TryParse(argdata.Value, out numValue))
					{
						outputNum.Minimum = System.Math.Min(outputNum.Minimum, numValue);
						outputNum.Maximum = System.Math.Max(outputNum.Maximum, numValue);
						outputNum.Value = numValue;
					}
					else
						outputNum.Value = 0;
						
					if (argdata.Enabled == false)
						outputNum.Enabled = false;
					panelArgList.Controls.Add(outputNum);
					outputNum.Enabled = false;
				}
				else if (argdata.BaseDataType.ToLower() == "string")
				{
					ComboBox stringComboControl = new ComboBox();
					stringComboControl.DropDownStyle = ComboBoxStyle.DropDownList;
					panelArgList.Controls.Add(stringComboControl);
					if (argdata.Optional == true)
					{
						stringComboControl.Items.Add(string.Empty);
					}
					if (argdata.Enabled == true)
					{
						stringComboControl.Items.Add(argdata.Value);
					}
					// Selects the last item, so the value wins over the empty entry. If the
					// argument is neither optional nor enabled the list is empty, and Count - 1
					// gives -1, which means no selection.
					stringComboControl.SelectedIndex = stringComboControl.Items.Count - 1;
					ComboBoxTagInfo stringComboControlTagInfo = new ComboBoxTagInfo(i, stringComboControl.SelectedIndex, InstructionType);
					stringComboControl.Tag = stringComboControlTagInfo;
					stringComboControl.Enabled = false;
				}
				else
				{
					ComboBox argCombocontrol = new ComboBox();
					argCombocontrol.DropDownStyle = ComboBoxStyle.DropDownList;
					panelArgList.Controls.Add(argCombocontrol);
					if (argdata.Optional == true)
					{
						argCombocontrol.Items.Add(string.Empty);
						if (argdata.Enabled == true)
						{
							argCombocontrol.Items.Add(argdata.Value);
						}
						if(argdata.SyncReferencedData == true)
						{
							argCombocontrol.Items.Add(ResManager.GetString("CREATE_NEW_GEN_DATA"));
						}
						
					}
					else // argdata.Optional =0.Hence combo should be populated with default value
					{
						argCombocontrol.Items.Add(argdata.Value);
						if(argdata.SyncReferencedData == true)
						{
							argCombocontrol.Items.Add(ResManager.GetString("CREATE_NEW_GEN_DATA"));
						}
					}
					// The "create new" entry is always added last, so Count - 2 selects the item
					// just before it. For example, optional + enabled + sync gives ["", value,
					// create]: Count is 3, so index 1 selects the value. Optional + sync without
					// enabled gives ["", create] and selects the empty entry.
					if(argdata.SyncReferencedData == true)
						argCombocontrol.SelectedIndex = argCombocontrol.Items.Count -2 ;
					else
						argCombocontrol.SelectedIndex = argCombocontrol.Items.Count -1; 
					argCombocontrol.Enabled = false;
					ComboBoxTagInfo argCombocontrolArgInfo = new ComboBoxTagInfo(i, argCombocontrol.SelectedIndex, InstructionType);
					argCombocontrol.Tag = argCombocontrolArgInfo;
				}// if(argdata.BaseDataType.ToLower() == "num")
			 }

			//Creating description texts for each Arguments.
			for (int i = 0; i < InstructionArgumentDatas.Length; i++)
			{
				Label outputText = new Label();
                
				// AutoSize lets the label grow to fit its text, so LayoutArgControls can read that
				// width before it fixes the size.
				outputText.AutoSize = true;
                outputText.TextAlign = ContentAlignment.MiddleLeft;
				outputText.BorderStyle = BorderStyle.FixedSingle;
				panelArgList.Controls.Add(outputText);
				PpInstructionArgumentData argdata = InstructionArgumentDatas[i];
				outputText.Text = argdata.ParameterText;
			}
			// Must run after both loops, because layout assumes the panel holds exactly the n
			// value controls followed by the n labels.
			LayoutArgControls();
		}

		/// <summary>
		/// Method to determine position of all Arguments control.
		/// </summary>
		private void LayoutArgControls()
		{
			panelArgList.SuspendLayout();
			int controlwidth = 75;
			int controlHeight = 21;
			int startXPos = 4;
			int startYPos = 0;
			if (panelArgList.Controls.Count > 0)
			{
				// Value controls are at indices 0..n-1 and their labels at n..2n-1. An odd control
				// count would leave the last one unplaced.
				int controlCount = panelArgList.Controls.Count/2;
				for(int i=0; i<controlCount; i++)
				{
					// A column is as wide as its label, with a minimum of 75. For example, labels
					// of width 120 and 60 give columns 120 and 75 wide, at x = 4 and x = 124.
					if (panelArgList.Controls[i+controlCount].Width >75)
						controlwidth = panelArgList.Controls[i+controlCount].Width;
					else
						controlwidth = 75;

					if (panelArgList.Controls[i+controlCount] is Label)
					{
						Label tmpLabel = (Label)panelArgList.Controls[i+controlCount];
						// AutoSize is turned off so that the size assigned next is kept rather
						// than recomputed from the text.
						tmpLabel.AutoSize=false;
					}

					panelArgList.Controls[i].Size = new Size(controlwidth, controlHeight);
					panelArgList.Controls[i+controlCount].Size = panelArgList.Controls[i].Size;

					// Labels form the top row at y = 0, and value controls the row below at y =
					// 21, one control height down.
					panelArgList.Controls[i].Location = new Point(startXPos, controlHeight);
					panelArgList.Controls[i+controlCount].Location = new Point(startXPos, startYPos);
					startXPos = startXPos + controlwidth;

					if (panelArgList.Controls[i] is ComboBox)
					{
						ComboBox tmpCombo = (ComboBox)panelArgList.Controls[i];
						// The drop-down list is made 5 pixels wider than the combo itself.
						tmpCombo.DropDownWidth = tmpCombo.Width + 5;
					}
				}
			}
			panelArgList.ResumeLayout();
		}

		/// <summary>
		/// Event handler when Close button is clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_btnClose_Click(object sender, EventArgs e)
		{
			// The form has no DialogResult set, so closing reports nothing back to the caller.
			Close();
		}

	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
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
            this.m_btnClose = new System.Windows.Forms.Button();
            this.panelArgList = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_btnClose
            // 
            this.m_btnClose.Location = new System.Drawing.Point(503, 112);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 23);
            this.m_btnClose.TabIndex = 0;
            this.m_btnClose.Text = "Close";
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // panelArgList
            // 
            this.panelArgList.AutoScroll = true;
            this.panelArgList.Location = new System.Drawing.Point(12, 17);
            this.panelArgList.Name = "panelArgList";
            this.panelArgList.Size = new System.Drawing.Size(566, 81);
            this.panelArgList.TabIndex = 1;
            // 
            // ProcessInstrutions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(602, 137);
            this.Controls.Add(this.panelArgList);
            this.Controls.Add(this.m_btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProcessInstrutions";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ProcessInstrutions";
            this.ResumeLayout(false);

		}
		#endregion
    }
}
