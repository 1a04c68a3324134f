namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    partial class PatternInfoPage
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
            this.components = new System.ComponentModel.Container();
            this._patternGroupCtrl = new System.Windows.Forms.GroupBox();
            this._patternCtrl = new System.Windows.Forms.ComboBox();
            this._leftArrowCtrl = new System.Windows.Forms.PictureBox();
            this._descriptionTextCtrl = new System.Windows.Forms.TextBox();
            this._descriptionPicCtrl = new System.Windows.Forms.PictureBox();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._leftArrowCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._descriptionPicCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _patternGroupCtrl
            // 
            this._patternGroupCtrl.Location = new System.Drawing.Point(3, 42);
            this._patternGroupCtrl.Name = "_patternGroupCtrl";
            this._patternGroupCtrl.Size = new System.Drawing.Size(210, 386);
            this._patternGroupCtrl.TabIndex = 2;
            this._patternGroupCtrl.TabStop = false;
            // 
            // _patternCtrl
            // 
            this._patternCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._patternCtrl.FormattingEnabled = true;
            this._patternCtrl.Location = new System.Drawing.Point(3, 15);
            this._patternCtrl.Name = "_patternCtrl";
            this._patternCtrl.Size = new System.Drawing.Size(210, 21);
            this._patternCtrl.TabIndex = 1;
            this._patternCtrl.SelectedIndexChanged += new System.EventHandler(this._patternCtrl_SelectedIndexChanged);
            this._patternCtrl.Click += new System.EventHandler(this._patternCtrl_Click);
            // 
            // _leftArrowCtrl
            // 
            this._leftArrowCtrl.BackColor = System.Drawing.Color.Transparent;
            this._leftArrowCtrl.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.WizardImages.W_ArrowLeft;
            this._leftArrowCtrl.Location = new System.Drawing.Point(226, 14);
            this._leftArrowCtrl.Name = "_leftArrowCtrl";
            this._leftArrowCtrl.Size = new System.Drawing.Size(25, 25);
            this._leftArrowCtrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._leftArrowCtrl.TabIndex = 17;
            this._leftArrowCtrl.TabStop = false;
            this._leftArrowCtrl.Visible = false;
            // 
            // _descriptionTextCtrl
            // 
            this._descriptionTextCtrl.BackColor = System.Drawing.Color.White;
            this._descriptionTextCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._descriptionTextCtrl.Location = new System.Drawing.Point(255, 273);
            this._descriptionTextCtrl.Multiline = true;
            this._descriptionTextCtrl.Name = "_descriptionTextCtrl";
            this._descriptionTextCtrl.ReadOnly = true;
            this._descriptionTextCtrl.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._descriptionTextCtrl.Size = new System.Drawing.Size(412, 155);
            this._descriptionTextCtrl.TabIndex = 3;
            // 
            // _descriptionPicCtrl
            // 
            this._descriptionPicCtrl.BackColor = System.Drawing.Color.White;
            this._descriptionPicCtrl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._descriptionPicCtrl.Location = new System.Drawing.Point(255, 17);
            this._descriptionPicCtrl.Name = "_descriptionPicCtrl";
            this._descriptionPicCtrl.Size = new System.Drawing.Size(412, 250);
            this._descriptionPicCtrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._descriptionPicCtrl.TabIndex = 18;
            this._descriptionPicCtrl.TabStop = false;
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // PatternInfoPage
            // 
            this.Controls.Add(this._patternGroupCtrl);
            this.Controls.Add(this._descriptionTextCtrl);
            this.Controls.Add(this._descriptionPicCtrl);
            this.Controls.Add(this._leftArrowCtrl);
            this.Controls.Add(this._patternCtrl);
            this.Name = "PatternInfoPage";
            this.Size = new System.Drawing.Size(680, 440);
            ((System.ComponentModel.ISupportInitialize)(this._leftArrowCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._descriptionPicCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox _patternGroupCtrl;
        private System.Windows.Forms.ComboBox _patternCtrl;
        private System.Windows.Forms.PictureBox _leftArrowCtrl;
        private System.Windows.Forms.TextBox _descriptionTextCtrl;
        private System.Windows.Forms.PictureBox _descriptionPicCtrl;
        private System.Windows.Forms.ErrorProvider _errorProvider;
    }
}
