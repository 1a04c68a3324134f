namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    partial class CreateMachiningSurfaceEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._btnCreate = new System.Windows.Forms.Button();
            this._nameLabel = new System.Windows.Forms.Label();
            this._tbName = new System.Windows.Forms.TextBox();
            this.selectedFace = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this._btnClear = new System.Windows.Forms.Button();
            this._btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _btnCreate
            // 
            this._btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCreate.Location = new System.Drawing.Point(94, 215);
            this._btnCreate.Name = "_btnCreate";
            this._btnCreate.Size = new System.Drawing.Size(75, 24);
            this._btnCreate.TabIndex = 6;
            this._btnCreate.Text = "Create";
            this._btnCreate.UseVisualStyleBackColor = true;
            this._btnCreate.Click += new System.EventHandler(this._btnCreate_Click);
            // 
            // _nameLabel
            // 
            this._nameLabel.AutoSize = true;
            this._nameLabel.Location = new System.Drawing.Point(3, 9);
            this._nameLabel.Name = "_nameLabel";
            this._nameLabel.Size = new System.Drawing.Size(35, 13);
            this._nameLabel.TabIndex = 1;
            this._nameLabel.Text = "Name";
            // 
            // _tbName
            // 
            this._tbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._tbName.Location = new System.Drawing.Point(3, 25);
            this._tbName.Name = "_tbName";
            this._tbName.Size = new System.Drawing.Size(244, 20);
            this._tbName.TabIndex = 2;
            // 
            // selectedFace
            // 
            this.selectedFace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.selectedFace.FormattingEnabled = true;
            this.selectedFace.Location = new System.Drawing.Point(3, 75);
            this.selectedFace.Name = "selectedFace";
            this.selectedFace.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.selectedFace.Size = new System.Drawing.Size(244, 134);
            this.selectedFace.TabIndex = 4;
            this.selectedFace.MouseUp += new System.Windows.Forms.MouseEventHandler(this.selectedFace_MouseUp);
            this.selectedFace.SelectedIndexChanged += new System.EventHandler(this.selectedFace_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(135, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Select Faces from 3D View";
            // 
            // _btnClear
            // 
            this._btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClear.Location = new System.Drawing.Point(16, 215);
            this._btnClear.Name = "_btnClear";
            this._btnClear.Size = new System.Drawing.Size(75, 24);
            this._btnClear.TabIndex = 5;
            this._btnClear.Text = "Clear";
            this._btnClear.UseVisualStyleBackColor = true;
            this._btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.Location = new System.Drawing.Point(172, 215);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 24);
            this._btnClose.TabIndex = 7;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // CreateMachiningSurfaceEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnClear);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.selectedFace);
            this.Controls.Add(this._tbName);
            this.Controls.Add(this._nameLabel);
            this.Controls.Add(this._btnCreate);
            this.Name = "CreateMachiningSurfaceEdit";
            this.Size = new System.Drawing.Size(250, 246);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button _btnCreate;
        private System.Windows.Forms.Label _nameLabel;
        private System.Windows.Forms.TextBox _tbName;
        private System.Windows.Forms.ListBox selectedFace;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button _btnClear;
        private System.Windows.Forms.Button _btnClose;

    }
}
