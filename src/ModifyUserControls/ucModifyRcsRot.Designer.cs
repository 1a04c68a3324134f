namespace DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls {
    partial class ucModifyRcsRot {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox m_RefCoordSystem;
        private System.Windows.Forms.Label m_lbRefCoordSystem;
        private System.Windows.Forms.CheckBox m_LinkToTarget;
        private System.Windows.Forms.ImageList m_ImageList;
        private System.Windows.Forms.CheckBox m_ModRelative;
        private System.Windows.Forms.ComboBox m_RefModifyType;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucModifyRcsRot));
            this.m_RefCoordSystem = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox();
            this.m_lbRefCoordSystem = new System.Windows.Forms.Label();
            this.m_LinkToTarget = new System.Windows.Forms.CheckBox();
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_ModRelative = new System.Windows.Forms.CheckBox();
            this.m_RefModifyType = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_RefCoordSystem
            // 
            this.m_RefCoordSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefCoordSystem.GraphicalFrameSize = 0.25;
            this.m_RefCoordSystem.GraphicalFrameWidth = 5;
            this.m_RefCoordSystem.Location = new System.Drawing.Point(0, 40);
            this.m_RefCoordSystem.Name = "m_RefCoordSystem";
            this.m_RefCoordSystem.RefCoordSys = null;
            this.m_RefCoordSystem.ShowGraphicalFrame = true;
            this.m_RefCoordSystem.Size = new System.Drawing.Size(288, 21);
            this.m_RefCoordSystem.TabIndex = 2;
            this.m_RefCoordSystem.Text = "referenceComboBox1";
            // 
            // m_lbRefCoordSystem
            // 
            this.m_lbRefCoordSystem.AutoSize = true;
            this.m_lbRefCoordSystem.Location = new System.Drawing.Point(0, 20);
            this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
            this.m_lbRefCoordSystem.Size = new System.Drawing.Size(57, 13);
            this.m_lbRefCoordSystem.TabIndex = 1;
            this.m_lbRefCoordSystem.Text = "Reference";
            // 
            // m_LinkToTarget
            // 
            this.m_LinkToTarget.AutoSize = true;
            this.m_LinkToTarget.Location = new System.Drawing.Point(113, 67);
            this.m_LinkToTarget.Name = "m_LinkToTarget";
            this.m_LinkToTarget.Size = new System.Drawing.Size(90, 17);
            this.m_LinkToTarget.TabIndex = 4;
            this.m_LinkToTarget.Text = "LinkToTarget";
            this.m_LinkToTarget.UseVisualStyleBackColor = true;
            this.m_LinkToTarget.Visible = false;
            this.m_LinkToTarget.CheckedChanged += new System.EventHandler(this.m_LinkToTarget_CheckedChanged);
            // 
            // m_ImageList
            // 
            this.m_ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ImageList.ImageStream")));
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ImageList.Images.SetKeyName(0, "NotSelected.ico");
            this.m_ImageList.Images.SetKeyName(1, "Selected.ico");
            // 
            // m_ModRelative
            // 
            this.m_ModRelative.AutoSize = true;
            this.m_ModRelative.Checked = true;
            this.m_ModRelative.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_ModRelative.Location = new System.Drawing.Point(0, 67);
            this.m_ModRelative.Name = "m_ModRelative";
            this.m_ModRelative.Size = new System.Drawing.Size(65, 17);
            this.m_ModRelative.TabIndex = 3;
            this.m_ModRelative.Text = "Relative";
            this.m_ModRelative.UseVisualStyleBackColor = true;
            this.m_ModRelative.Visible = false;
            this.m_ModRelative.CheckedChanged += new System.EventHandler(this.m_ModRelative_CheckedChanged);
            // 
            // m_RefModifyType
            // 
            this.m_RefModifyType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefModifyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_RefModifyType.FormattingEnabled = true;
            this.m_RefModifyType.Location = new System.Drawing.Point(0, 90);
            this.m_RefModifyType.Name = "m_RefModifyType";
            this.m_RefModifyType.Size = new System.Drawing.Size(288, 21);
            this.m_RefModifyType.TabIndex = 5;
            // 
            // ucModifyRcsRot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_RefModifyType);
            this.Controls.Add(this.m_ModRelative);
            this.Controls.Add(this.m_LinkToTarget);
            this.Controls.Add(this.m_lbRefCoordSystem);
            this.Controls.Add(this.m_RefCoordSystem);
            this.Name = "ucModifyRcsRot";
            this.Size = new System.Drawing.Size(288, 266);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
