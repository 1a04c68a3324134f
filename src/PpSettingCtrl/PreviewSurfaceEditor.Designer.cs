namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    partial class PreviewSurfaceEditor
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
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._btnClose = new System.Windows.Forms.Button();
            this._btnApply = new System.Windows.Forms.Button();
            this._gbName = new System.Windows.Forms.GroupBox();
            this._tbName = new System.Windows.Forms.TextBox();
            this._gbSurfaceList = new System.Windows.Forms.GroupBox();
            this.selectedFace = new System.Windows.Forms.ListBox();
            this._gbName.SuspendLayout();
            this._gbSurfaceList.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.Location = new System.Drawing.Point(172, 207);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 24);
            this._btnClose.TabIndex = 4;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // _btnApply
            // 
            this._btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnApply.Location = new System.Drawing.Point(91, 207);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(75, 24);
            this._btnApply.TabIndex = 3;
            this._btnApply.Text = "Apply";
            this._btnApply.UseVisualStyleBackColor = true;
            this._btnApply.Click += new System.EventHandler(this._btnApply_Click);
            // 
            // _gbName
            // 
            this._gbName.Controls.Add(this._tbName);
            this._gbName.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbName.Location = new System.Drawing.Point(0, 0);
            this._gbName.Name = "_gbName";
            this._gbName.Size = new System.Drawing.Size(253, 43);
            this._gbName.TabIndex = 1;
            this._gbName.TabStop = false;
            this._gbName.Text = "Name";
            // 
            // _tbName
            // 
            this._tbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._tbName.Enabled = false;
            this._tbName.Location = new System.Drawing.Point(3, 16);
            this._tbName.Name = "_tbName";
            this._tbName.Size = new System.Drawing.Size(244, 20);
            this._tbName.TabIndex = 1;
            // 
            // _gbSurfaceList
            // 
            this._gbSurfaceList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._gbSurfaceList.Controls.Add(this.selectedFace);
            this._gbSurfaceList.Location = new System.Drawing.Point(0, 43);
            this._gbSurfaceList.Name = "_gbSurfaceList";
            this._gbSurfaceList.Size = new System.Drawing.Size(250, 158);
            this._gbSurfaceList.TabIndex = 2;
            this._gbSurfaceList.TabStop = false;
            this._gbSurfaceList.Text = "Faces";
            // 
            // _lstFaces
            // 
            this.selectedFace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.selectedFace.FormattingEnabled = true;
            this.selectedFace.Location = new System.Drawing.Point(3, 16);
            this.selectedFace.Name = "_lstFaces";
            this.selectedFace.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.selectedFace.Size = new System.Drawing.Size(244, 134);
            this.selectedFace.TabIndex = 1;
            this.selectedFace.MouseUp += new System.Windows.Forms.MouseEventHandler(this.selectedFace_MouseUp);
            this.selectedFace.SelectedIndexChanged += new System.EventHandler(this.selectedFace_SelectedIndexChanged);
            // 
            // PreviewSurfaceEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._gbSurfaceList);
            this.Controls.Add(this._btnApply);
            this.Controls.Add(this._gbName);
            this.Name = "ProViewSurface";
            this.Size = new System.Drawing.Size(253, 235);
            this._gbName.ResumeLayout(false);
            this._gbName.PerformLayout();
            this._gbSurfaceList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button _btnClose;
        private System.Windows.Forms.GroupBox _gbName;
        private System.Windows.Forms.TextBox _tbName;
        private System.Windows.Forms.GroupBox _gbSurfaceList;
        private System.Windows.Forms.ListBox selectedFace;
        private System.Windows.Forms.Button _btnApply;
    }
}
