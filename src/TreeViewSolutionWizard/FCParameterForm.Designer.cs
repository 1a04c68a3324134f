using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    partial class FCParameterForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._fxLabel = new System.Windows.Forms.Label();
            this._fxCtrl = new System.Windows.Forms.NumericUpDown();
            this._fyCtrl = new System.Windows.Forms.NumericUpDown();
            this._fyLabel = new System.Windows.Forms.Label();
            this._fzCtrl = new System.Windows.Forms.NumericUpDown();
            this._fzLabel = new System.Windows.Forms.Label();
            this._forceThresholdLabel = new System.Windows.Forms.Label();
            this._forceThresholdCtrl = new System.Windows.Forms.NumericUpDown();
            this._forceFrameRefLabel = new System.Windows.Forms.Label();
            this._forceFrameRefCtrl = new System.Windows.Forms.ComboBox();
            this._forceChangeLabel = new System.Windows.Forms.Label();
            this._forceChangeCtrl = new System.Windows.Forms.NumericUpDown();
            this._dampingTuneCtrl = new System.Windows.Forms.NumericUpDown();
            this._dampingTuneLabel = new System.Windows.Forms.Label();
            this._timeOutCtrl = new System.Windows.Forms.NumericUpDown();
            this._timeOutLabel = new System.Windows.Forms.Label();
            this._cancelBtn = new System.Windows.Forms.Button();
            this._oKBtn = new System.Windows.Forms.Button();
            this._forceCtrl = new System.Windows.Forms.NumericUpDown();
            this._forceLabel = new System.Windows.Forms.Label();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._zeroContactValueCtrl = new System.Windows.Forms.NumericUpDown();
            this._zeroContactValuelabel = new System.Windows.Forms.Label();
            this._useSpdFFWCtrl = new System.Windows.Forms.CheckBox();
            this._gbFCStart = new System.Windows.Forms.GroupBox();
            this._gbVia = new System.Windows.Forms.GroupBox();
            this._gbEnd = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this._fxCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._fyCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._fzCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._forceThresholdCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._forceChangeCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dampingTuneCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._timeOutCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._forceCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._zeroContactValueCtrl)).BeginInit();
            this._gbFCStart.SuspendLayout();
            this._gbVia.SuspendLayout();
            this._gbEnd.SuspendLayout();
            this.SuspendLayout();
            // 
            // _fxLabel
            // 
            this._fxLabel.AutoSize = true;
            this._fxLabel.Location = new System.Drawing.Point(3, 16);
            this._fxLabel.Name = "_fxLabel";
            this._fxLabel.Size = new System.Drawing.Size(160, 13);
            this._fxLabel.TabIndex = 0;
            this._fxLabel.Text = "Fx(Reference force in x diection)";
            // 
            // _fxCtrl
            // 
            this._fxCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._fxCtrl.Location = new System.Drawing.Point(6, 33);
            this._fxCtrl.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._fxCtrl.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this._fxCtrl.Name = "_fxCtrl";
            this._fxCtrl.Size = new System.Drawing.Size(250, 20);
            this._fxCtrl.TabIndex = 1;
            this._fxCtrl.ValueChanged += new System.EventHandler(this._fxCtrl_ValueChanged);
            this._fxCtrl.Click += new System.EventHandler(this._fxCtrl_Click);
            // 
            // _fyCtrl
            // 
            this._fyCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._fyCtrl.Location = new System.Drawing.Point(6, 74);
            this._fyCtrl.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._fyCtrl.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this._fyCtrl.Name = "_fyCtrl";
            this._fyCtrl.Size = new System.Drawing.Size(250, 20);
            this._fyCtrl.TabIndex = 3;
            this._fyCtrl.ValueChanged += new System.EventHandler(this._fyCtrl_ValueChanged);
            this._fyCtrl.Click += new System.EventHandler(this._fyCtrl_Click);
            // 
            // _fyLabel
            // 
            this._fyLabel.AutoSize = true;
            this._fyLabel.Location = new System.Drawing.Point(3, 57);
            this._fyLabel.Name = "_fyLabel";
            this._fyLabel.Size = new System.Drawing.Size(160, 13);
            this._fyLabel.TabIndex = 2;
            this._fyLabel.Text = "Fy(Reference force in y diection)";
            // 
            // _fzCtrl
            // 
            this._fzCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._fzCtrl.Location = new System.Drawing.Point(6, 115);
            this._fzCtrl.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._fzCtrl.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this._fzCtrl.Name = "_fzCtrl";
            this._fzCtrl.Size = new System.Drawing.Size(250, 20);
            this._fzCtrl.TabIndex = 5;
            this._fzCtrl.ValueChanged += new System.EventHandler(this._fzCtrl_ValueChanged);
            this._fzCtrl.Click += new System.EventHandler(this._fzCtrl_Click);
            // 
            // _fzLabel
            // 
            this._fzLabel.AutoSize = true;
            this._fzLabel.Location = new System.Drawing.Point(3, 98);
            this._fzLabel.Name = "_fzLabel";
            this._fzLabel.Size = new System.Drawing.Size(160, 13);
            this._fzLabel.TabIndex = 4;
            this._fzLabel.Text = "Fz(Reference force in z diection)";
            // 
            // _forceThresholdLabel
            // 
            this._forceThresholdLabel.AutoSize = true;
            this._forceThresholdLabel.Location = new System.Drawing.Point(3, 139);
            this._forceThresholdLabel.Name = "_forceThresholdLabel";
            this._forceThresholdLabel.Size = new System.Drawing.Size(84, 13);
            this._forceThresholdLabel.TabIndex = 6;
            this._forceThresholdLabel.Text = "Force Threshold";
            // 
            // _forceThresholdCtrl
            // 
            this._forceThresholdCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._forceThresholdCtrl.Location = new System.Drawing.Point(6, 156);
            this._forceThresholdCtrl.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this._forceThresholdCtrl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this._forceThresholdCtrl.Name = "_forceThresholdCtrl";
            this._forceThresholdCtrl.Size = new System.Drawing.Size(250, 20);
            this._forceThresholdCtrl.TabIndex = 7;
            this._forceThresholdCtrl.ValueChanged += new System.EventHandler(this._forceThresholdCtrl_ValueChanged);
            this._forceThresholdCtrl.Click += new System.EventHandler(this._forceThresholdCtrl_Click);
            // 
            // _forceFrameRefLabel
            // 
            this._forceFrameRefLabel.AutoSize = true;
            this._forceFrameRefLabel.Location = new System.Drawing.Point(3, 180);
            this._forceFrameRefLabel.Name = "_forceFrameRefLabel";
            this._forceFrameRefLabel.Size = new System.Drawing.Size(114, 13);
            this._forceFrameRefLabel.TabIndex = 8;
            this._forceFrameRefLabel.Text = "Force Frame reference";
            // 
            // _forceFrameRefCtrl
            // 
            this._forceFrameRefCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._forceFrameRefCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._forceFrameRefCtrl.FormattingEnabled = true;
            this._forceFrameRefCtrl.Location = new System.Drawing.Point(6, 197);
            this._forceFrameRefCtrl.Name = "_forceFrameRefCtrl";
            this._forceFrameRefCtrl.Size = new System.Drawing.Size(250, 21);
            this._forceFrameRefCtrl.TabIndex = 9;
            this._forceFrameRefCtrl.Click += new System.EventHandler(this._forceFrameRefCtrl_Click);
            // 
            // _forceChangeLabel
            // 
            this._forceChangeLabel.AutoSize = true;
            this._forceChangeLabel.Location = new System.Drawing.Point(3, 221);
            this._forceChangeLabel.Name = "_forceChangeLabel";
            this._forceChangeLabel.Size = new System.Drawing.Size(74, 13);
            this._forceChangeLabel.TabIndex = 10;
            this._forceChangeLabel.Text = "Force Change";
            // 
            // _forceChangeCtrl
            // 
            this._forceChangeCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._forceChangeCtrl.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._forceChangeCtrl.Location = new System.Drawing.Point(6, 238);
            this._forceChangeCtrl.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this._forceChangeCtrl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this._forceChangeCtrl.Name = "_forceChangeCtrl";
            this._forceChangeCtrl.Size = new System.Drawing.Size(250, 20);
            this._forceChangeCtrl.TabIndex = 11;
            this._forceChangeCtrl.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._forceChangeCtrl.ValueChanged += new System.EventHandler(this._forceChangeCtrl_ValueChanged);
            this._forceChangeCtrl.Click += new System.EventHandler(this._forceChangeCtrl_Click);
            // 
            // _dampingTuneCtrl
            // 
            this._dampingTuneCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._dampingTuneCtrl.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._dampingTuneCtrl.Location = new System.Drawing.Point(6, 279);
            this._dampingTuneCtrl.Maximum = new decimal(new int[] {
            20000000,
            0,
            0,
            0});
            this._dampingTuneCtrl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this._dampingTuneCtrl.Name = "_dampingTuneCtrl";
            this._dampingTuneCtrl.Size = new System.Drawing.Size(250, 20);
            this._dampingTuneCtrl.TabIndex = 13;
            this._dampingTuneCtrl.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this._dampingTuneCtrl.ValueChanged += new System.EventHandler(this._dampingTuneCtrl_ValueChanged);
            this._dampingTuneCtrl.Click += new System.EventHandler(this._dampingTuneCtrl_Click);
            // 
            // _dampingTuneLabel
            // 
            this._dampingTuneLabel.AutoSize = true;
            this._dampingTuneLabel.Location = new System.Drawing.Point(3, 262);
            this._dampingTuneLabel.Name = "_dampingTuneLabel";
            this._dampingTuneLabel.Size = new System.Drawing.Size(77, 13);
            this._dampingTuneLabel.TabIndex = 12;
            this._dampingTuneLabel.Text = "Damping Tune";
            // 
            // _timeOutCtrl
            // 
            this._timeOutCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._timeOutCtrl.Location = new System.Drawing.Point(6, 320);
            this._timeOutCtrl.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this._timeOutCtrl.Name = "_timeOutCtrl";
            this._timeOutCtrl.Size = new System.Drawing.Size(250, 20);
            this._timeOutCtrl.TabIndex = 15;
            this._timeOutCtrl.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this._timeOutCtrl.ValueChanged += new System.EventHandler(this._timeOutCtrl_ValueChanged);
            this._timeOutCtrl.Click += new System.EventHandler(this._timeOutCtrl_Click);
            // 
            // _timeOutLabel
            // 
            this._timeOutLabel.AutoSize = true;
            this._timeOutLabel.Location = new System.Drawing.Point(3, 303);
            this._timeOutLabel.Name = "_timeOutLabel";
            this._timeOutLabel.Size = new System.Drawing.Size(50, 13);
            this._timeOutLabel.TabIndex = 14;
            this._timeOutLabel.Text = "Time Out";
            // 
            // _cancelBtn
            // 
            this._cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelBtn.Location = new System.Drawing.Point(205, 517);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(75, 24);
            this._cancelBtn.TabIndex = 5;
            this._cancelBtn.Text = "Cancel";
            this._cancelBtn.UseVisualStyleBackColor = true;
            this._cancelBtn.Click += new System.EventHandler(this._cancelBtn_Click);
            // 
            // _oKBtn
            // 
            this._oKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._oKBtn.Location = new System.Drawing.Point(123, 517);
            this._oKBtn.Name = "_oKBtn";
            this._oKBtn.Size = new System.Drawing.Size(75, 24);
            this._oKBtn.TabIndex = 4;
            this._oKBtn.Text = "OK";
            this._oKBtn.UseVisualStyleBackColor = true;
            this._oKBtn.Click += new System.EventHandler(this._oKBtn_Click);
            // 
            // _forceCtrl
            // 
            this._forceCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._forceCtrl.Location = new System.Drawing.Point(6, 33);
            this._forceCtrl.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this._forceCtrl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this._forceCtrl.Name = "_forceCtrl";
            this._forceCtrl.Size = new System.Drawing.Size(250, 20);
            this._forceCtrl.TabIndex = 2;
            this._forceCtrl.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._forceCtrl.ValueChanged += new System.EventHandler(this._forceCtrl_ValueChanged);
            this._forceCtrl.Click += new System.EventHandler(this._forceCtrl_Click);
            // 
            // _forceLabel
            // 
            this._forceLabel.AutoSize = true;
            this._forceLabel.Location = new System.Drawing.Point(3, 16);
            this._forceLabel.Name = "_forceLabel";
            this._forceLabel.Size = new System.Drawing.Size(34, 13);
            this._forceLabel.TabIndex = 1;
            this._forceLabel.Text = "Force";
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // _zeroContactValueCtrl
            // 
            this._zeroContactValueCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._zeroContactValueCtrl.Location = new System.Drawing.Point(6, 33);
            this._zeroContactValueCtrl.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this._zeroContactValueCtrl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this._zeroContactValueCtrl.Name = "_zeroContactValueCtrl";
            this._zeroContactValueCtrl.Size = new System.Drawing.Size(250, 20);
            this._zeroContactValueCtrl.TabIndex = 2;
            this._zeroContactValueCtrl.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this._zeroContactValueCtrl.ValueChanged += new System.EventHandler(this._zeroContactValueCtrl_ValueChanged);
            this._zeroContactValueCtrl.Click += new System.EventHandler(this._zeroContactValueCtrl_Click);
            // 
            // _zeroContactValuelabel
            // 
            this._zeroContactValuelabel.AutoSize = true;
            this._zeroContactValuelabel.Location = new System.Drawing.Point(3, 16);
            this._zeroContactValuelabel.Name = "_zeroContactValuelabel";
            this._zeroContactValuelabel.Size = new System.Drawing.Size(93, 13);
            this._zeroContactValuelabel.TabIndex = 1;
            this._zeroContactValuelabel.Text = "ZeroContactValue";
            // 
            // _useSpdFFWCtrl
            // 
            this._useSpdFFWCtrl.AutoSize = true;
            this._useSpdFFWCtrl.Location = new System.Drawing.Point(6, 344);
            this._useSpdFFWCtrl.Name = "_useSpdFFWCtrl";
            this._useSpdFFWCtrl.Size = new System.Drawing.Size(90, 17);
            this._useSpdFFWCtrl.TabIndex = 16;
            this._useSpdFFWCtrl.Text = "Use SpdFFW";
            this._useSpdFFWCtrl.UseVisualStyleBackColor = true;
            this._useSpdFFWCtrl.CheckedChanged += new System.EventHandler(this._useSpdFFWCtrl_CheckedChanged);
            // 
            // _gbFCStart
            // 
            this._gbFCStart.Controls.Add(this._fxLabel);
            this._gbFCStart.Controls.Add(this._useSpdFFWCtrl);
            this._gbFCStart.Controls.Add(this._fxCtrl);
            this._gbFCStart.Controls.Add(this._fyLabel);
            this._gbFCStart.Controls.Add(this._fyCtrl);
            this._gbFCStart.Controls.Add(this._fzLabel);
            this._gbFCStart.Controls.Add(this._fzCtrl);
            this._gbFCStart.Controls.Add(this._forceThresholdLabel);
            this._gbFCStart.Controls.Add(this._forceThresholdCtrl);
            this._gbFCStart.Controls.Add(this._timeOutCtrl);
            this._gbFCStart.Controls.Add(this._forceFrameRefLabel);
            this._gbFCStart.Controls.Add(this._timeOutLabel);
            this._gbFCStart.Controls.Add(this._forceFrameRefCtrl);
            this._gbFCStart.Controls.Add(this._dampingTuneCtrl);
            this._gbFCStart.Controls.Add(this._forceChangeLabel);
            this._gbFCStart.Controls.Add(this._dampingTuneLabel);
            this._gbFCStart.Controls.Add(this._forceChangeCtrl);
            this._gbFCStart.Location = new System.Drawing.Point(6, 6);
            this._gbFCStart.Name = "_gbFCStart";
            this._gbFCStart.Size = new System.Drawing.Size(274, 368);
            this._gbFCStart.TabIndex = 1;
            this._gbFCStart.TabStop = false;
            this._gbFCStart.Text = "FC Pressure Start";
            // 
            // _gbVia
            // 
            this._gbVia.Controls.Add(this._forceCtrl);
            this._gbVia.Controls.Add(this._forceLabel);
            this._gbVia.Location = new System.Drawing.Point(6, 375);
            this._gbVia.Name = "_gbVia";
            this._gbVia.Size = new System.Drawing.Size(274, 62);
            this._gbVia.TabIndex = 2;
            this._gbVia.TabStop = false;
            this._gbVia.Text = "FC Pressure Via";
            // 
            // _gbEnd
            // 
            this._gbEnd.Controls.Add(this._zeroContactValuelabel);
            this._gbEnd.Controls.Add(this._zeroContactValueCtrl);
            this._gbEnd.Location = new System.Drawing.Point(6, 438);
            this._gbEnd.Name = "_gbEnd";
            this._gbEnd.Size = new System.Drawing.Size(274, 67);
            this._gbEnd.TabIndex = 3;
            this._gbEnd.TabStop = false;
            this._gbEnd.Text = "FC Pressure End";
            // 
            // FCParameterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(286, 544);
            this.Controls.Add(this._gbEnd);
            this.Controls.Add(this._gbVia);
            this.Controls.Add(this._gbFCStart);
            this.Controls.Add(this._oKBtn);
            this.Controls.Add(this._cancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FCParameterForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FCParameterForm";
            ((System.ComponentModel.ISupportInitialize)(this._fxCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._fyCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._fzCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._forceThresholdCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._forceChangeCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dampingTuneCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._timeOutCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._forceCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._zeroContactValueCtrl)).EndInit();
            this._gbFCStart.ResumeLayout(false);
            this._gbFCStart.PerformLayout();
            this._gbVia.ResumeLayout(false);
            this._gbVia.PerformLayout();
            this._gbEnd.ResumeLayout(false);
            this._gbEnd.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label _fxLabel;
        private System.Windows.Forms.NumericUpDown _fxCtrl;
        private System.Windows.Forms.NumericUpDown _fyCtrl;
        private System.Windows.Forms.Label _fyLabel;
        private System.Windows.Forms.NumericUpDown _fzCtrl;
        private System.Windows.Forms.Label _fzLabel;
        private System.Windows.Forms.Label _forceThresholdLabel;
        private System.Windows.Forms.NumericUpDown _forceThresholdCtrl;
        private System.Windows.Forms.Label _forceFrameRefLabel;
        private System.Windows.Forms.ComboBox _forceFrameRefCtrl;
        private System.Windows.Forms.Label _forceChangeLabel;
        private System.Windows.Forms.NumericUpDown _forceChangeCtrl;
        private System.Windows.Forms.NumericUpDown _dampingTuneCtrl;
        private System.Windows.Forms.Label _dampingTuneLabel;
        private System.Windows.Forms.NumericUpDown _timeOutCtrl;
        private System.Windows.Forms.Label _timeOutLabel;
        private System.Windows.Forms.Button _cancelBtn;
        private System.Windows.Forms.Button _oKBtn;
        private System.Windows.Forms.NumericUpDown _forceCtrl;
        private System.Windows.Forms.Label _forceLabel;
        private System.Windows.Forms.ErrorProvider _errorProvider;
        private System.Windows.Forms.NumericUpDown _zeroContactValueCtrl;
        private System.Windows.Forms.Label _zeroContactValuelabel;
        private System.Windows.Forms.CheckBox _useSpdFFWCtrl;
        private System.Windows.Forms.GroupBox _gbFCStart;
        private System.Windows.Forms.GroupBox _gbVia;
        private System.Windows.Forms.GroupBox _gbEnd;
    }
}
