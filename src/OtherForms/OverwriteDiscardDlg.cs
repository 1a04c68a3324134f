/*
 * Asks whether an existing process-parameter template with the given name should be replaced. Each
 * button sets a different DialogResult for the caller to read from ShowDialog: Yes gives OK, Yes
 * to All gives Yes, No gives No and Cancel gives Cancel. The caller tells a single answer from an
 * answer for all remaining templates by these values.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms
{
    public class OverwriteDiscardDlg : Form
    {
        private System.ComponentModel.IContainer components;

        private Button _OverwriteBtn;
        private Button _DiscardBtn;
        private Label _messgeLabel;
        private Button _OverwriteAllBtn;
        private Button _DiscardAllBtn;
        private Label _actionLabel;
        private PictureBox iconBox;

        /// <summary>
        /// strHint is the template name shown in quotes in the message.
        /// </summary>
        public OverwriteDiscardDlg(string strHint)
        {
            InitializeComponent();
            this.Text = ResManager.GetString("PP_APPNAME");
            _messgeLabel.Text = "There already contains a template named '"
                                + strHint + "'";
            // A system question icon is shown in place of the form icon, which is hidden.
            iconBox.Image = SystemIcons.Question.ToBitmap();
        }

        private void _OverwriteBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void _OverwriteAllBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
        }

        private void _DiscardBtn_Click(object sender, EventArgs e)
        {
            // The designer also assigns DialogResult Cancel to this button, and this handler sets
            // No.
            this.DialogResult = DialogResult.No;
        }

        private void _DiscardAllBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void _InsertBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Ignore;
        }

        private void _InsertAllBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Retry;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._OverwriteBtn = new System.Windows.Forms.Button();
            this._DiscardBtn = new System.Windows.Forms.Button();
            this._messgeLabel = new System.Windows.Forms.Label();
            this._OverwriteAllBtn = new System.Windows.Forms.Button();
            this._DiscardAllBtn = new System.Windows.Forms.Button();
            this._actionLabel = new System.Windows.Forms.Label();
            this.iconBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _OverwriteBtn
            // 
            this._OverwriteBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._OverwriteBtn.Location = new System.Drawing.Point(79, 67);
            this._OverwriteBtn.Name = "_OverwriteBtn";
            this._OverwriteBtn.Size = new System.Drawing.Size(75, 24);
            this._OverwriteBtn.TabIndex = 4;
            this._OverwriteBtn.Text = "Yes";
            this._OverwriteBtn.UseVisualStyleBackColor = true;
            this._OverwriteBtn.Click += new System.EventHandler(this._OverwriteBtn_Click);
            // 
            // _DiscardBtn
            // 
            this._DiscardBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._DiscardBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._DiscardBtn.Location = new System.Drawing.Point(247, 67);
            this._DiscardBtn.Name = "_DiscardBtn";
            this._DiscardBtn.Size = new System.Drawing.Size(75, 24);
            this._DiscardBtn.TabIndex = 5;
            this._DiscardBtn.Text = "No";
            this._DiscardBtn.UseVisualStyleBackColor = true;
            this._DiscardBtn.Click += new System.EventHandler(this._DiscardBtn_Click);
            // 
            // _messgeLabel
            // 
            this._messgeLabel.AutoSize = true;
            this._messgeLabel.Location = new System.Drawing.Point(78, 16);
            this._messgeLabel.Name = "_messgeLabel";
            this._messgeLabel.Size = new System.Drawing.Size(50, 13);
            this._messgeLabel.TabIndex = 6;
            this._messgeLabel.Text = "Message";
            // 
            // _OverwriteAllBtn
            // 
            this._OverwriteAllBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._OverwriteAllBtn.Location = new System.Drawing.Point(163, 67);
            this._OverwriteAllBtn.Name = "_OverwriteAllBtn";
            this._OverwriteAllBtn.Size = new System.Drawing.Size(75, 24);
            this._OverwriteAllBtn.TabIndex = 7;
            this._OverwriteAllBtn.Text = "Yes to All";
            this._OverwriteAllBtn.UseVisualStyleBackColor = true;
            this._OverwriteAllBtn.Click += new System.EventHandler(this._OverwriteAllBtn_Click);
            // 
            // _DiscardAllBtn
            // 
            this._DiscardAllBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._DiscardAllBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._DiscardAllBtn.Location = new System.Drawing.Point(331, 67);
            this._DiscardAllBtn.Name = "_DiscardAllBtn";
            this._DiscardAllBtn.Size = new System.Drawing.Size(75, 24);
            this._DiscardAllBtn.TabIndex = 8;
            this._DiscardAllBtn.Text = "Cancel";
            this._DiscardAllBtn.UseVisualStyleBackColor = true;
            this._DiscardAllBtn.Click += new System.EventHandler(this._DiscardAllBtn_Click);
            // 
            // _actionLabel
            // 
            this._actionLabel.AutoSize = true;
            this._actionLabel.Location = new System.Drawing.Point(77, 41);
            this._actionLabel.Name = "_actionLabel";
            this._actionLabel.Size = new System.Drawing.Size(294, 13);
            this._actionLabel.TabIndex = 11;
            this._actionLabel.Text = "Would you like to replace the existing template with this one?";
            // 
            // iconBox
            // 
            this.iconBox.Location = new System.Drawing.Point(15, 14);
            this.iconBox.Name = "iconBox";
            this.iconBox.Size = new System.Drawing.Size(60, 40);
            this.iconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.iconBox.TabIndex = 12;
            this.iconBox.TabStop = false;
            // 
            // OverwriteDiscardDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 102);
            this.Controls.Add(this.iconBox);
            this.Controls.Add(this._actionLabel);
            this.Controls.Add(this._DiscardAllBtn);
            this.Controls.Add(this._OverwriteAllBtn);
            this.Controls.Add(this._messgeLabel);
            this.Controls.Add(this._DiscardBtn);
            this.Controls.Add(this._OverwriteBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OverwriteDiscardDlg";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Confirm Process Parameters Template Replace";
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
