/*
 * A modal dialog for entering a position and a direction vector. The constructor fills both sets
 * of boxes from the values passed in and can lock either set. Apply accepts the vector only if it
 * has nonzero length, normalizes it and stores it with the position before closing with OK. Cancel
 * closes without reading the boxes, and Invert negates the stored vector. Callers read Position
 * and Vector after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms
{
	public class FormDataInput : System.Windows.Forms.Form
	{
		#region class member
		/// <summary>
		/// Hold the values passed to the constructor until Apply overwrites them, so after Cancel
		/// they still hold the input (negated if Invert was used).
		/// </summary>
		Vector3				_Position;
		Vector3				_Vector;
		NumericTextBoxArray	m_Position, m_Vector;
		#endregion


		#region Public Methods
		public FormDataInput (string Header, string PosLabel, string VectorLabel, Vector3 Position, Vector3 Vector, bool PosChangable, bool VectorChangable) : base ()
		{
			InitializeComponent();
			BuildControls();

			Text							= Header;
			m_Position.LabelText			= PosLabel;
			m_Vector.LabelText				= VectorLabel;
			_Position						= Position;
			UpdateNumBoxes(m_Position, _Position);
			_Vector							= Vector;
			UpdateNumBoxes(m_Vector, _Vector);
			m_Position.Enabled				= PosChangable;
			m_Vector.Enabled				= VectorChangable;
		}


		public Vector3 Position
		{
			get
			{
				return _Position;
			}
		}

		public Vector3 Vector
		{
			get
			{
				return _Vector;
			}
		}
		#endregion


		#region Private methods
		/// <summary>
		/// Builds the two box rows under each other, puts the buttons in a right-aligned row below
		/// them and fixes the form height so only the width can change.
		/// </summary>
		private void BuildControls()
		{
			int left		= 8;
			int top			= 8;
	
			InterfaceHelper.FormSettings(this);
			InterfaceHelper.DefineButton(m_Apply, 8);
			InterfaceHelper.DefineButton(m_Cancel, 2);
			InterfaceHelper.DefineButton(m_Invert, 9);

			m_Position					= new NumericTextBoxArray();
			m_Position.Anchor			= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_Position.LabelText		= "vector +z";
			m_Position.Location			= new System.Drawing.Point(left, top);
			m_Position.Name				= "m_Vector";
			m_Position.NumTextBoxes		= 3;
			m_Position.ShowLabel		= true;
			m_Position.Width			= this.ClientSize.Width - 2 * m_Position.Left;
			m_Position.TabIndex			= 0;
			m_Position.VerticalLayout	= false;
			this.Controls.Add(m_Position);

			top							= m_Position.Top + m_Position.Height + 2;

			m_Vector					= new NumericTextBoxArray();
			m_Vector.Anchor				= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_Vector.LabelText			= "vector +z";
			m_Vector.Location			= new System.Drawing.Point(left, top);
			m_Vector.Name				= "m_Vector";
			m_Vector.NumTextBoxes		= 3;
			m_Vector.ShowLabel			= true;
			m_Vector.Width				= this.ClientSize.Width - 2 * m_Vector.Left;
			m_Vector.TabIndex			= 1;
			m_Vector.VerticalLayout		= false;
			this.Controls.Add(m_Vector);

			// These defaults are overwritten by the constructor, which runs UpdateNumBoxes after
			// BuildControls.
			m_Vector[0].Value			= 0;
			m_Vector[1].Value			= 0;
			m_Vector[2].Value			= 1;
			// Each component is bounded to -1 to 1 with a step of 0.1.
			m_Vector[0].MinValue		= -1;
			m_Vector[0].MaxValue		= 1;
			m_Vector[1].MinValue		= -1;
			m_Vector[1].MaxValue		= 1;
			m_Vector[2].MinValue		= -1;
			m_Vector[2].MaxValue		= 1;
			m_Vector[0].StepSize		= 0.1;
			m_Vector[1].StepSize		= 0.1;
			m_Vector[2].StepSize		= 0.1;
			top							= m_Vector.Top + m_Vector.Height + 2;

			m_Cancel.Location			= new System.Drawing.Point(this.ClientSize.Width - m_Cancel.Width - 12, top);
			m_Apply.Location			= new System.Drawing.Point(m_Cancel.Left - m_Apply.Width - 4, m_Cancel.Top);
			m_Invert.Location			= new System.Drawing.Point(m_Apply.Left - m_Apply.Width - 4, m_Apply.Top);

			// With 75-pixel buttons the minimum width is 3 * 75 + 48 = 273.
			this.MinimumSize			= new System.Drawing.Size (3 * m_Cancel.Width + 48, 20);
			this.MaximumSize			= new System.Drawing.Size (this.MaximumSize.Width, this.MaximumSize.Width);
			this.ClientSize				= new System.Drawing.Size (this.MinimumSize.Width, m_Cancel.Top + m_Cancel.Height + InterfaceHelper.BottomBorder);
			// Setting the minimum and maximum height to the current height after sizing the client
			// area locks the height.
			this.MinimumSize			= new System.Drawing.Size (this.MinimumSize.Width, this.Height);
			this.MaximumSize			= new System.Drawing.Size (this.MaximumSize.Width, this.Height);
		}


		private void UpdateNumBoxes(NumericTextBoxArray NumBox, Vector3 v)
		{
			NumBox[0].Value = v.x;
			NumBox[1].Value = v.y;
			NumBox[2].Value = v.z;
		}

		/// <summary>
		/// A zero vector shows a message and leaves the dialog open; otherwise (0, 3, 4), for
		/// example, is stored as (0, 0.6, 0.8).
		/// </summary>
		private void m_Apply_Click (object sender, System.EventArgs e)
		{
			Vector3 v = new Vector3 (m_Vector[0].Value, m_Vector[1].Value, m_Vector[2].Value);
			if (v.Length() > 0)
			{
				v				.Normalize();
				_Vector			= v;
				// The position is stored as entered, with no range check or unit conversion.
				_Position		= new Vector3 (m_Position[0].Value, m_Position[1].Value, m_Position[2].Value);
				DialogResult	= DialogResult.OK;
				this			.Close();
			}
			else
				new UserMessage(m_Vector.LabelText, UserMessage.eType.InvalidVector);
		}

		private void m_Cancel_Click (object sender, System.EventArgs e)
		{
			DialogResult		= DialogResult.Cancel;
			this				.Close();
		}

		private void m_Invert_Click(object sender, System.EventArgs e)
		{
			// Negates the stored vector, not the box contents, then writes it back to the boxes.
			_Vector = new Vector3 (-_Vector.x, -_Vector.y, -_Vector.z);
			UpdateNumBoxes(m_Vector, _Vector);
		}
		#endregion


		#region Automatically generated code
		private System.ComponentModel.IContainer components;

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
			this.m_Apply = new System.Windows.Forms.Button();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_Invert = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_Apply
			// 
			this.m_Apply.Location = new System.Drawing.Point(79, 126);
			this.m_Apply.Name = "m_Apply";
			this.m_Apply.Size = new System.Drawing.Size(75, 24);
			this.m_Apply.TabIndex = 3;
			this.m_Apply.Text = "Apply";
			this.m_Apply.UseVisualStyleBackColor = true;
			this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
			// 
			// m_Cancel
			// 
			this.m_Cancel.Location = new System.Drawing.Point(157, 126);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(75, 24);
			this.m_Cancel.TabIndex = 4;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.UseVisualStyleBackColor = true;
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// m_Invert
			// 
			this.m_Invert.Location = new System.Drawing.Point(1, 126);
			this.m_Invert.Name = "m_Invert";
			this.m_Invert.Size = new System.Drawing.Size(75, 24);
			this.m_Invert.TabIndex = 2;
			this.m_Invert.Text = "Invert";
			this.m_Invert.UseVisualStyleBackColor = true;
			this.m_Invert.Click += new System.EventHandler(this.m_Invert_Click);
			// 
			// FormDataInput
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(237, 158);
			this.ControlBox = false;
			this.Controls.Add(this.m_Invert);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_Apply);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDataInput";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "FormDataInput";
			this.ResumeLayout(false);
		}

		private Button	m_Apply;
		private Button	m_Cancel;
		private Button m_Invert;
		#endregion
	}
}
