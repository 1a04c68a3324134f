namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    partial class CreatApproachDepartEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;       

        private System.Windows.Forms.GroupBox _gbName;
        private System.Windows.Forms.GroupBox _gbApproachTargets;
        private System.Windows.Forms.GroupBox _gbDepartTargets;
        private System.Windows.Forms.Panel _pnAddApproach;
        private System.Windows.Forms.NumericUpDown _NewApproachTargetsCount;
        private System.Windows.Forms.Panel _pnAddDepart;
        private System.Windows.Forms.NumericUpDown _NewDepartTargetsCount;
	    private System.Windows.Forms.TextBox _tbName;
        private System.Windows.Forms.Button _btnClose;
        private System.Windows.Forms.Button _btnCreate;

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
            this._gbName = new System.Windows.Forms.GroupBox();
            this._tbName = new System.Windows.Forms.TextBox();

            this._gbApproachTargets = new System.Windows.Forms.GroupBox();
            _pnAddApproach = new System.Windows.Forms.Panel();
            this._NewApproachTargetsCount = new System.Windows.Forms.NumericUpDown();

            this._gbDepartTargets = new System.Windows.Forms.GroupBox();
            _pnAddDepart = new System.Windows.Forms.Panel();
            this._NewDepartTargetsCount = new System.Windows.Forms.NumericUpDown();

            this._btnClose = new System.Windows.Forms.Button();
            this._btnCreate = new System.Windows.Forms.Button();
           
            this._gbName.SuspendLayout();

            this._gbApproachTargets.SuspendLayout();

            this._pnAddApproach.SuspendLayout();

            ((System.ComponentModel.ISupportInitialize)(this._NewApproachTargetsCount)).BeginInit();

            this._gbDepartTargets.SuspendLayout();

            this._pnAddDepart.SuspendLayout();
            
            ((System.ComponentModel.ISupportInitialize)(this._NewDepartTargetsCount)).BeginInit();
            this.SuspendLayout();

            //
            //_gbName
            //
            _gbName.Controls.Add(this._tbName);            
            _gbName.Dock = System.Windows.Forms.DockStyle.Top;
            _gbName.Location = new System.Drawing.Point(0, 0);
            _gbName.Name = "_gbName";
            _gbName.Size = new System.Drawing.Size(292, 47);
            _gbName.TabIndex = 1;
            _gbName.TabStop = false;
            _gbName.Text = "Template Name";

            // 
            // _tbName
            // 
            this._tbName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tbName.Location = new System.Drawing.Point(3, 16);
            this._tbName.Name = "_tbName";
            this._tbName.Size = new System.Drawing.Size(286, 20);
            this._tbName.TabIndex = 1;
            this._tbName.TextChanged += new System.EventHandler(this._tbName_TextChanged);



            //
            //_gbApproachTargets
            //
            _gbApproachTargets.Controls.Add(this._pnAddApproach);            
            _gbApproachTargets.Dock = System.Windows.Forms.DockStyle.Top;
            _gbApproachTargets.Location = new System.Drawing.Point(0, 47);
            _gbApproachTargets.Name = "_gbApproachTargets";
            _gbApproachTargets.Size = new System.Drawing.Size(292, 42);
            _gbApproachTargets.TabIndex = 2;
            _gbApproachTargets.TabStop = false;
            _gbApproachTargets.Text = "Number of Approach Targets";

            // 
            // _pnAddApproach
            // 
            _pnAddApproach.Controls.Add(this._NewApproachTargetsCount);
            _pnAddApproach.Dock = System.Windows.Forms.DockStyle.Fill;
            _pnAddApproach.Location = new System.Drawing.Point(3, 16);
            _pnAddApproach.Name = "_pnAddApproach";
            _pnAddApproach.Size = new System.Drawing.Size(286, 23);
            _pnAddApproach.TabIndex = 1;            

            // 
            // _NewApproachTargetsCount
            // 
            this._NewApproachTargetsCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this._NewApproachTargetsCount.Location = new System.Drawing.Point(0, 0);
            this._NewApproachTargetsCount.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._NewApproachTargetsCount.Name = "_NewApproachTargetsCount";
            this._NewApproachTargetsCount.Size = new System.Drawing.Size(286, 20);
            this._NewApproachTargetsCount.TabIndex = 1;
            this._NewApproachTargetsCount.ValueChanged += new System.EventHandler(this._NewApproachTargetsCount_ValueChanged);           

            //
            //_gbDepartTargets
            //
            _gbDepartTargets.Controls.Add(this._pnAddDepart);            
            _gbDepartTargets.Dock = System.Windows.Forms.DockStyle.Top;
            _gbDepartTargets.Location = new System.Drawing.Point(0, 89);
            _gbDepartTargets.Name = "_gbDepartTargets";
            _gbDepartTargets.Size = new System.Drawing.Size(292, 42);
            _gbDepartTargets.TabIndex = 3;
            _gbDepartTargets.TabStop = false;
            _gbDepartTargets.Text = "Number of Departing Targets";
            // 
            // _pnAddDepart
            // 
            _pnAddDepart.Controls.Add(this._NewDepartTargetsCount);
            _pnAddDepart.Dock = System.Windows.Forms.DockStyle.Fill;
            _pnAddDepart.Location = new System.Drawing.Point(3, 16);
            _pnAddDepart.Name = "_pnAddDepart";
            _pnAddDepart.Size = new System.Drawing.Size(286, 23);
            _pnAddDepart.TabIndex = 1;

            // 
            // _NewDepartTargetsCount
            // 
            this._NewDepartTargetsCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this._NewDepartTargetsCount.Location = new System.Drawing.Point(0, 0);
            this._NewDepartTargetsCount.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._NewDepartTargetsCount.Name = "_NewDepartTargetsCount";
            this._NewDepartTargetsCount.Size = new System.Drawing.Size(286, 20);
            this._NewDepartTargetsCount.TabIndex = 1;
            this._NewDepartTargetsCount.ValueChanged += new System.EventHandler(this._NewDepartTargetsCount_ValueChanged);

            //
            //_btnClose
            //
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._btnClose.Location = new System.Drawing.Point(213, 141);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 24);
            this._btnClose.TabIndex = 5;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);

            //
            //_btnCreate
            //
            this._btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));            
            this._btnCreate.Location = new System.Drawing.Point(132, 141);
            this._btnCreate.Name = "_btnCreate";
            this._btnCreate.Size = new System.Drawing.Size(75, 24);
            this._btnCreate.TabIndex = 4;
            this._btnCreate.Text = "Create";
            this._btnCreate.UseVisualStyleBackColor = true;
            this._btnCreate.Enabled = false;
            this._btnCreate.Click += new System.EventHandler(this._btnCreate_Click);
           

            //
            // CreatApproachDepartEditor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;    
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._gbDepartTargets);
            this.Controls.Add(this._btnCreate);
            this.Controls.Add(this._gbApproachTargets);
            this.Controls.Add(this._gbName);
            this.Name = "CreatApproachDepartEditor";
            this.Size = new System.Drawing.Size(292, 168);
            
            this._gbName.ResumeLayout(false);
            this._gbName.PerformLayout();

            this._gbApproachTargets.ResumeLayout(false);

            this._pnAddApproach.ResumeLayout(false);

            ((System.ComponentModel.ISupportInitialize)(this._NewApproachTargetsCount)).EndInit(); 

            this._gbDepartTargets.ResumeLayout(false);

            this._pnAddDepart.ResumeLayout(false);

            ((System.ComponentModel.ISupportInitialize)(this._NewDepartTargetsCount)).EndInit(); 

            this.ResumeLayout(false);
        }

        #endregion

    }
}
