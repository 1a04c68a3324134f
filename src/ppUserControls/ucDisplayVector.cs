/*
 * Shows a caption, an edit button and three read-only boxes with the x, y and z of a vector, each
 * with two decimals. The constructor first runs the designer setup and then lays out the controls
 * at run time, sizing the three boxes equally to fill the width beside the button. Setting Vector
 * or Vector_4 from code refreshes the boxes but does not raise ValueChanged. Only a confirmed edit
 * in the input dialog stores the new vector and raises the event.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
    public class ucDisplayVector : UserControl
    {
        public delegate void DisplayVectorEventHandler(object r, System.EventArgs e);
        /// <summary>
        /// Raised only after the user confirms the edit dialog with OK, and never when the vector
        /// is set from code.
        /// </summary>
        public event DisplayVectorEventHandler ValueChanged;
        private Vector3 _Vector;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_x;
        private System.Windows.Forms.Label m_y;
        private System.Windows.Forms.Label m_z;
        private System.Windows.Forms.Button m_Edit;
        private System.Windows.Forms.Label m_LabelText;

        public ucDisplayVector()
        {
            InitializeComponent();
            this.BuildControls();
        }

        public string LabelText
        {
            set
            {
                m_LabelText.Text = value;
            }
        }

        public Vector3 Vector
        {
            get
            {
                return _Vector;
            }
            set
            {
                _Vector = value;
                this.UpdateNumBoxes(_Vector);
                SetControlsWidth();
            }
        }

        /// <summary>
        /// Sets the ucDisplayVector for Vector_4 values. The 4-value is ignored, but all the
        /// values are displayed.
        /// </summary>
        public Vector4 Vector_4
        {
            set
            {
                _Vector = new Vector3(value);
                this.UpdateNumBoxes(_Vector);
                SetControlsWidth();
            }
        }

        public int NewWidth
        {
            set
            {
                // Setting the width through this property also recomputes the three box widths,
                // which a plain Width assignment would not do.
                this.Width = value;
                SetControlsWidth();
            }
        }

        private void BuildControls()
        {
            m_LabelText.Location = new System.Drawing.Point(0, 0);

            m_Edit.Location = new System.Drawing.Point(0, m_LabelText.Height);
            // The button auto-sizes, so its width follows the resource text. The box layout below
            // therefore has to run after the text is set.
            m_Edit.Text = ResManager.GetString("BTN_MODIFY");

            // Places the x box 2 pixels right of the button and centers it vertically on the
            // button.
            m_x.Location = new System.Drawing.Point(m_Edit.Width + 2, m_Edit.Top + (m_Edit.Height - m_x.Height) / 2);
            // m_y and m_z are automatically sized and positioned when in NewWidth property
            this.SetControlsWidth();
            // The control ends at the bottom of the button.
            this.Height = m_Edit.Top + m_Edit.Height;

        }

        private void SetControlsWidth()
        {
            // Gives each box a third of the width left after the button and 8 pixels of gaps. With
            // a width of 224 and a button of 50, each box is 55 pixels wide.
            m_x.Width = (this.Width - m_Edit.Width  - 8) / 3;
            m_y.Width = m_x.Width;
            m_z.Width = m_x.Width;
            // The y and z boxes follow with 2-pixel gaps and share the x box's top.
            m_y.Location = new System.Drawing.Point(m_x.Left + m_x.Width + 2, m_x.Top);
            m_z.Location = new System.Drawing.Point(m_y.Left + m_y.Width + 2, m_x.Top);
        }

        private void UpdateNumBoxes(Vector3 v)
        {
            string Format = "0.00";
            m_x.Text = v.x.ToString(Format);
            m_y.Text = v.y.ToString(Format);
            m_z.Text = v.z.ToString(Format);
        }

        private void m_Edit_Click(object sender, EventArgs e)
        {
            FormDataInput FormInput = new FormDataInput(ResManager.GetString("PP_APPNAME") + ": " + m_Edit.Text,
                                                        this.m_LabelText.Text, 
                                                        this.m_LabelText.Text,
                                                        new Vector3(), 
                                                        _Vector,
                                                        true, true);

            // The dialog opens with its left edge at the mouse and its vertical center on the
            // mouse.
            FormInput.Location = new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y -
                                                          (FormInput.Height / 2));

            // The dialog is shown modally over the main window, and cancelling it leaves the
            // stored vector unchanged.
            if (FormInput.ShowDialog((IWin32Window)UIEnvironment.MainWindow) == DialogResult.OK)
            {
                _Vector = FormInput.Vector;
                this.UpdateNumBoxes(_Vector);
                EventArgs a = new EventArgs();
                if (ValueChanged != null)
                {
                    ValueChanged(this, a);
                }
            }
            FormInput.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_x = new System.Windows.Forms.Label();
            this.m_y = new System.Windows.Forms.Label();
            this.m_z = new System.Windows.Forms.Label();
            this.m_Edit = new System.Windows.Forms.Button();
            this.m_LabelText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_x
            // 
            this.m_x.BackColor = System.Drawing.SystemColors.HighlightText;
            this.m_x.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_x.Location = new System.Drawing.Point(52, 18);
            this.m_x.Name = "m_x";
            this.m_x.Size = new System.Drawing.Size(54, 19);
            this.m_x.TabIndex = 1;
            this.m_x.Text = "0.00";
            this.m_x.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_y
            // 
            this.m_y.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_y.BackColor = System.Drawing.SystemColors.HighlightText;
            this.m_y.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_y.Location = new System.Drawing.Point(112, 18);
            this.m_y.Name = "m_y";
            this.m_y.Size = new System.Drawing.Size(54, 19);
            this.m_y.TabIndex = 2;
            this.m_y.Text = "0.00";
            this.m_y.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_z
            // 
            this.m_z.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_z.BackColor = System.Drawing.SystemColors.HighlightText;
            this.m_z.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_z.Location = new System.Drawing.Point(167, 18);
            this.m_z.Name = "m_z";
            this.m_z.Size = new System.Drawing.Size(54, 19);
            this.m_z.TabIndex = 3;
            this.m_z.Text = "0.00";
            this.m_z.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_Edit
            // 
            this.m_Edit.AutoSize = true;
            this.m_Edit.Location = new System.Drawing.Point(3, 18);
            this.m_Edit.Name = "m_Edit";
            this.m_Edit.Size = new System.Drawing.Size(50, 23);
            this.m_Edit.TabIndex = 4;
            this.m_Edit.Text = "Edit";
            this.m_Edit.UseVisualStyleBackColor = true;
            this.m_Edit.Click += new System.EventHandler(this.m_Edit_Click);
            // 
            // m_LabelText
            // 
            this.m_LabelText.AutoSize = true;
            this.m_LabelText.Location = new System.Drawing.Point(3, 2);
            this.m_LabelText.Name = "m_LabelText";
            this.m_LabelText.Size = new System.Drawing.Size(54, 13);
            this.m_LabelText.TabIndex = 5;
            this.m_LabelText.Text = "LabelText";
            // 
            // ucDisplayVector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_LabelText);
            this.Controls.Add(this.m_Edit);
            this.Controls.Add(this.m_z);
            this.Controls.Add(this.m_y);
            this.Controls.Add(this.m_x);
            this.Name = "ucDisplayVector";
            this.Size = new System.Drawing.Size(224, 42);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
