namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    partial class ModifyMachiningForceEditor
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
            this._btnClose = new System.Windows.Forms.Button();
            this._btnApply = new System.Windows.Forms.Button();
            this._setForceLabel = new System.Windows.Forms.Label();
            this._machiningForceCtrl = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this._machiningForceCtrl)).BeginInit();
            this.SuspendLayout();
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.Location = new System.Drawing.Point(173, 59);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 24);
            this._btnClose.TabIndex = 4;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // _btnApply
            // 
            this._btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnApply.Location = new System.Drawing.Point(87, 59);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(75, 24);
            this._btnApply.TabIndex = 3;
            this._btnApply.Text = "Apply";
            this._btnApply.UseVisualStyleBackColor = true;
            this._btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // _setForceLabel
            // 
            this._setForceLabel.AutoSize = true;
            this._setForceLabel.Location = new System.Drawing.Point(3, 9);
            this._setForceLabel.Name = "_setForceLabel";
            this._setForceLabel.Size = new System.Drawing.Size(101, 13);
            this._setForceLabel.TabIndex = 1;
            this._setForceLabel.Text = "Set machining force";
            // 
            // _machiningForceCtrl
            // 
            this._machiningForceCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._machiningForceCtrl.Location = new System.Drawing.Point(6, 26);
            this._machiningForceCtrl.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this._machiningForceCtrl.Name = "_machiningForceCtrl";
            this._machiningForceCtrl.Size = new System.Drawing.Size(244, 20);
            this._machiningForceCtrl.TabIndex = 2;
            this._machiningForceCtrl.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._machiningForceCtrl.ValueChanged += new System.EventHandler(this._machiningForceCtrl_ValueChanged);
            // 
            // ModifyMachiningForceEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this._machiningForceCtrl);
            this.Controls.Add(this._setForceLabel);
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnApply);
            this.Name = "ModifyMachiningForceEditor";
            this.Size = new System.Drawing.Size(254, 85);
            ((System.ComponentModel.ISupportInitialize)(this._machiningForceCtrl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button _btnClose;
        private System.Windows.Forms.Button _btnApply;
        private System.Windows.Forms.Label _setForceLabel;
        private System.Windows.Forms.NumericUpDown _machiningForceCtrl;
    }
}
