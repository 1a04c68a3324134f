namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    partial class Pattern_CustomizedPoints
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                EnableControl = false;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this._btnClearAllPoints = new System.Windows.Forms.Button();
            this._targetPointsListLabel = new System.Windows.Forms.Label();
            this._pointsListCtrl = new System.Windows.Forms.ListBox();
            this._btnMoveUp = new System.Windows.Forms.Button();
            this._btnMoveDown = new System.Windows.Forms.Button();
            this._btnDelete = new System.Windows.Forms.Button();
            this._isSplineCtrl = new System.Windows.Forms.CheckBox();
            this._isLoopCtrl = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // _btnClearAllPoints
            // 
            this._btnClearAllPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnClearAllPoints.Location = new System.Drawing.Point(3, 261);
            this._btnClearAllPoints.Name = "_btnClearAllPoints";
            this._btnClearAllPoints.Size = new System.Drawing.Size(90, 23);
            this._btnClearAllPoints.TabIndex = 6;
            this._btnClearAllPoints.Text = "Clear All Points";
            this._btnClearAllPoints.UseVisualStyleBackColor = true;
            this._btnClearAllPoints.Click += new System.EventHandler(this._btnClearAllPoints_Click);
            // 
            // _targetPointsListLabel
            // 
            this._targetPointsListLabel.AutoSize = true;
            this._targetPointsListLabel.Location = new System.Drawing.Point(3, 3);
            this._targetPointsListLabel.Name = "_targetPointsListLabel";
            this._targetPointsListLabel.Size = new System.Drawing.Size(114, 13);
            this._targetPointsListLabel.TabIndex = 1;
            this._targetPointsListLabel.Text = "Feature Line point  List";
            // 
            // _pointsListCtrl
            // 
            this._pointsListCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pointsListCtrl.FormattingEnabled = true;
            this._pointsListCtrl.HorizontalScrollbar = true;
            this._pointsListCtrl.Location = new System.Drawing.Point(3, 20);
            this._pointsListCtrl.Name = "_pointsListCtrl";
            this._pointsListCtrl.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._pointsListCtrl.Size = new System.Drawing.Size(166, 225);
            this._pointsListCtrl.TabIndex = 2;
            this._pointsListCtrl.SelectedIndexChanged += new System.EventHandler(this._featureLinePointsListCtrl_SelectedIndexChanged);
            this._pointsListCtrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this._featureLinePointsListCtrl_MouseUp);
            // 
            // _btnMoveUp
            // 
            this._btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnMoveUp.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.ArrowUp;
            this._btnMoveUp.Location = new System.Drawing.Point(171, 20);
            this._btnMoveUp.Name = "_btnMoveUp";
            this._btnMoveUp.Size = new System.Drawing.Size(26, 23);
            this._btnMoveUp.TabIndex = 3;
            this._btnMoveUp.UseVisualStyleBackColor = true;
            this._btnMoveUp.Click += new System.EventHandler(this._btnMoveUp_Click);
            // 
            // _btnMoveDown
            // 
            this._btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnMoveDown.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.ArrowDown;
            this._btnMoveDown.Location = new System.Drawing.Point(171, 55);
            this._btnMoveDown.Name = "_btnMoveDown";
            this._btnMoveDown.Size = new System.Drawing.Size(26, 23);
            this._btnMoveDown.TabIndex = 4;
            this._btnMoveDown.UseVisualStyleBackColor = true;
            this._btnMoveDown.Click += new System.EventHandler(this._btnMoveDown_Click);
            // 
            // _btnDelete
            // 
            this._btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnDelete.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.Delete;
            this._btnDelete.Location = new System.Drawing.Point(171, 90);
            this._btnDelete.Name = "_btnDelete";
            this._btnDelete.Size = new System.Drawing.Size(26, 23);
            this._btnDelete.TabIndex = 5;
            this._btnDelete.UseVisualStyleBackColor = true;
            this._btnDelete.Click += new System.EventHandler(this._btnDelete_Click);
            // 
            // _isSplineCtrl
            // 
            this._isSplineCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._isSplineCtrl.AutoSize = true;
            this._isSplineCtrl.Location = new System.Drawing.Point(3, 290);
            this._isSplineCtrl.Name = "_isSplineCtrl";
            this._isSplineCtrl.Size = new System.Drawing.Size(72, 17);
            this._isSplineCtrl.TabIndex = 7;
            this._isSplineCtrl.Text = "Is Spline?";
            this._isSplineCtrl.UseVisualStyleBackColor = true;
            this._isSplineCtrl.CheckedChanged += new System.EventHandler(this._isSplineCtrl_CheckedChanged);
            // 
            // _isLoopCtrl
            // 
            this._isLoopCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._isLoopCtrl.AutoSize = true;
            this._isLoopCtrl.Location = new System.Drawing.Point(3, 310);
            this._isLoopCtrl.Name = "_isLoopCtrl";
            this._isLoopCtrl.Size = new System.Drawing.Size(67, 17);
            this._isLoopCtrl.TabIndex = 8;
            this._isLoopCtrl.Text = "Is Loop?";
            this._isLoopCtrl.UseVisualStyleBackColor = true;
            this._isLoopCtrl.CheckedChanged += new System.EventHandler(this._isLoopCtrl_CheckedChanged);
            // 
            // Pattern_CustomizedPoints
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._isSplineCtrl);
            this.Controls.Add(this._isLoopCtrl);
            this.Controls.Add(this._btnDelete);
            this.Controls.Add(this._btnMoveDown);
            this.Controls.Add(this._btnMoveUp);
            this.Controls.Add(this._btnClearAllPoints);
            this.Controls.Add(this._targetPointsListLabel);
            this.Controls.Add(this._pointsListCtrl);
            this.Name = "Pattern_CustomizedPoints";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(200, 330);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button _btnClearAllPoints;
        private System.Windows.Forms.Label _targetPointsListLabel;
        private System.Windows.Forms.ListBox _pointsListCtrl;
        private System.Windows.Forms.Button _btnMoveUp;
        private System.Windows.Forms.Button _btnMoveDown;
        private System.Windows.Forms.Button _btnDelete;
        private System.Windows.Forms.CheckBox _isSplineCtrl;
        private System.Windows.Forms.CheckBox _isLoopCtrl;
        #endregion
    }
}
