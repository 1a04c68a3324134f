namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    partial class Pattern_CircumRotatePC
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                EnableControl = false;
                if( _addPickSurfaceEvent )
                {
                    DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicPicker.GraphicPick -= new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicPickEventHandler( GraphicPicker_GraphicPick );
                    _addPickSurfaceEvent = false;
                }
            }
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// This method is required for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._directionBox = new System.Windows.Forms.GroupBox();
            this._rotateZLable = new System.Windows.Forms.Label();
            this._rotateZCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._selDirectionCtrl = new System.Windows.Forms.ComboBox();
            this._rotateYLable = new System.Windows.Forms.Label();
            this._rotateXLable = new System.Windows.Forms.Label();
            this._rotateYCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._rotateXCtrl = new DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx();
            this._axisPointCtrl = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._radiusCtrl = new System.Windows.Forms.NumericUpDown();
            this._radiusLabel = new System.Windows.Forms.Label();
            this._directionBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._radiusCtrl)).BeginInit();
            this.SuspendLayout();
            // 
            // _directionBox
            // 
            this._directionBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._directionBox.Controls.Add(this._rotateZLable);
            this._directionBox.Controls.Add(this._rotateZCtrl);
            this._directionBox.Controls.Add(this._selDirectionCtrl);
            this._directionBox.Controls.Add(this._rotateYLable);
            this._directionBox.Controls.Add(this._rotateXLable);
            this._directionBox.Controls.Add(this._rotateYCtrl);
            this._directionBox.Controls.Add(this._rotateXCtrl);
            this._directionBox.Location = new System.Drawing.Point( 3, 3 );
            this._directionBox.Name = "_directionBox";
            this._directionBox.Size = new System.Drawing.Size(194, 196);
            this._directionBox.TabIndex = 1;
            this._directionBox.TabStop = false;
            this._directionBox.Text = "Axis Direction";
            // 
            // _rotateZLable
            // 
            this._rotateZLable.AutoSize = true;
            this._rotateZLable.Location = new System.Drawing.Point( 6, 149 );
            this._rotateZLable.Name = "_rotateZLable";
            this._rotateZLable.Size = new System.Drawing.Size(137, 13);
            this._rotateZLable.TabIndex = 6;
            this._rotateZLable.Text = "Rotate Around Local Z Axis";
            // 
            // _rotateZCtrl
            // 
            this._rotateZCtrl.AllowEdit = true;
            this._rotateZCtrl.BackColor = System.Drawing.Color.Transparent;
            this._rotateZCtrl.FineTune = false;
            this._rotateZCtrl.FineTuneDelta = 1D;
            this._rotateZCtrl.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F );
            this._rotateZCtrl.InnerMaxLimit = 180D;
            this._rotateZCtrl.InnerMinLimit = -180D;
            this._rotateZCtrl.IsExtAxis = false;
            this._rotateZCtrl.LargeDelta = 10D;
            this._rotateZCtrl.Location = new System.Drawing.Point(6, 166);
            this._rotateZCtrl.Name = "_rotateZCtrl";
            this._rotateZCtrl.OuterMaxLimit = 180D;
            this._rotateZCtrl.OuterMinLimit = -180D;
            this._rotateZCtrl.RubberBandMode = false;
            this._rotateZCtrl.ShowButtons = true;
            this._rotateZCtrl.ShowLimits = true;
            this._rotateZCtrl.ShowSliderValue = true;
            this._rotateZCtrl.Size = new System.Drawing.Size(181, 18);
            this._rotateZCtrl.SmallDelta = 1D;
            this._rotateZCtrl.TabIndex = 7;
            this._rotateZCtrl.Text = "sliderEx2";
            this._rotateZCtrl.Value = 0D;
            this._rotateZCtrl.ValueChanged += new System.EventHandler(this._rotateZCtrl_ValueChanged);
            // 
            // _selDirectionCtrl
            // 
            this._selDirectionCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._selDirectionCtrl.FormattingEnabled = true;
            this._selDirectionCtrl.Location = new System.Drawing.Point( 6, 19 );
            this._selDirectionCtrl.Name = "_selDirectionCtrl";
            this._selDirectionCtrl.Size = new System.Drawing.Size(181, 21);
            this._selDirectionCtrl.TabIndex = 1;
            this._selDirectionCtrl.SelectedIndexChanged += new System.EventHandler(this._selDirectionCtrl_SelectIndexChanged);
            // 
            // _rotateYLable
            // 
            this._rotateYLable.AutoSize = true;
            this._rotateYLable.Location = new System.Drawing.Point( 6, 101 );
            this._rotateYLable.Name = "_rotateYLable";
            this._rotateYLable.Size = new System.Drawing.Size(137, 13);
            this._rotateYLable.TabIndex = 4;
            this._rotateYLable.Text = "Rotate Around Local Y Axis";
            // 
            // _rotateXLable
            // 
            this._rotateXLable.AutoSize = true;
            this._rotateXLable.Location = new System.Drawing.Point( 6, 55 );
            this._rotateXLable.Name = "_rotateXLable";
            this._rotateXLable.Size = new System.Drawing.Size(137, 13);
            this._rotateXLable.TabIndex = 2;
            this._rotateXLable.Text = "Rotate Around Local X Axis";
            // 
            // _rotateYCtrl
            // 
            this._rotateYCtrl.AllowEdit = true;
            this._rotateYCtrl.BackColor = System.Drawing.Color.Transparent;
            this._rotateYCtrl.FineTune = false;
            this._rotateYCtrl.FineTuneDelta = 1D;
            this._rotateYCtrl.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F );
            this._rotateYCtrl.InnerMaxLimit = 180D;
            this._rotateYCtrl.InnerMinLimit = -180D;
            this._rotateYCtrl.IsExtAxis = false;
            this._rotateYCtrl.LargeDelta = 10D;
            this._rotateYCtrl.Location = new System.Drawing.Point(6, 118);
            this._rotateYCtrl.Name = "_rotateYCtrl";
            this._rotateYCtrl.OuterMaxLimit = 180D;
            this._rotateYCtrl.OuterMinLimit = -180D;
            this._rotateYCtrl.RubberBandMode = false;
            this._rotateYCtrl.ShowButtons = true;
            this._rotateYCtrl.ShowLimits = true;
            this._rotateYCtrl.ShowSliderValue = true;
            this._rotateYCtrl.Size = new System.Drawing.Size(181, 18);
            this._rotateYCtrl.SmallDelta = 1D;
            this._rotateYCtrl.TabIndex = 5;
            this._rotateYCtrl.Text = "sliderEx2";
            this._rotateYCtrl.Value = 0D;
            this._rotateYCtrl.ValueChanged += new System.EventHandler(this._rotateYCtrl_ValueChanged);
            // 
            // _rotateXCtrl
            // 
            this._rotateXCtrl.AllowEdit = true;
            this._rotateXCtrl.BackColor = System.Drawing.Color.Transparent;
            this._rotateXCtrl.FineTune = false;
            this._rotateXCtrl.FineTuneDelta = 1D;
            this._rotateXCtrl.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F );
            this._rotateXCtrl.InnerMaxLimit = 180D;
            this._rotateXCtrl.InnerMinLimit = -180D;
            this._rotateXCtrl.IsExtAxis = false;
            this._rotateXCtrl.LargeDelta = 10D;
            this._rotateXCtrl.Location = new System.Drawing.Point(6, 72);
            this._rotateXCtrl.Name = "_rotateXCtrl";
            this._rotateXCtrl.OuterMaxLimit = 180D;
            this._rotateXCtrl.OuterMinLimit = -180D;
            this._rotateXCtrl.RubberBandMode = false;
            this._rotateXCtrl.ShowButtons = true;
            this._rotateXCtrl.ShowLimits = true;
            this._rotateXCtrl.ShowSliderValue = true;
            this._rotateXCtrl.Size = new System.Drawing.Size(181, 18);
            this._rotateXCtrl.SmallDelta = 1D;
            this._rotateXCtrl.TabIndex = 3;
            this._rotateXCtrl.Text = "xx";
            this._rotateXCtrl.Value = 0D;
            this._rotateXCtrl.ValueChanged += new System.EventHandler(this._rotateXCtrl_ValueChanged);
            // 
            // _axisPointCtrl
            // 
            this._axisPointCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._axisPointCtrl.ErrorProviderControl = null;
            this._axisPointCtrl.ExpressionErrorString = "Bad Expression";
            this._axisPointCtrl.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._axisPointCtrl.LabelText = "Axis Point";
            this._axisPointCtrl.Location = new System.Drawing.Point(3, 205);
            this._axisPointCtrl.MaxValueErrorString = "Value exceeds maximum";
            this._axisPointCtrl.MinValueErrorString = "Value is below minimum";
            this._axisPointCtrl.Name = "_axisPointCtrl";
            this._axisPointCtrl.NumTextBoxes = 3;
            this._axisPointCtrl.ReadOnly = false;
            this._axisPointCtrl.RefCoordSys = null;
            this._axisPointCtrl.ShowLabel = true;
            this._axisPointCtrl.Size = new System.Drawing.Size(194, 34);
            this._axisPointCtrl.TabIndex = 2;
            this._axisPointCtrl.Text = "Axis Point";
            this._axisPointCtrl.VerticalLayout = false;
            this._axisPointCtrl.ValueChanged += new System.EventHandler(this._axisPointCtrl_ValueChanged);
            // 
            // _radiusCtrl
            // 
            this._radiusCtrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._radiusCtrl.Location = new System.Drawing.Point(3, 268);
            this._radiusCtrl.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this._radiusCtrl.Name = "_radiusCtrl";
            this._radiusCtrl.Size = new System.Drawing.Size(194, 20);
            this._radiusCtrl.TabIndex = 4;
            this._radiusCtrl.ValueChanged += new System.EventHandler(this._radiusCtrl_ValueChanged);
            // 
            // _radiusLabel
            // 
            this._radiusLabel.AutoSize = true;
            this._radiusLabel.Location = new System.Drawing.Point(3, 251);
            this._radiusLabel.Name = "_radiusLabel";
            this._radiusLabel.Size = new System.Drawing.Size(40, 13);
            this._radiusLabel.TabIndex = 3;
            this._radiusLabel.Text = "Radius";
            // 
            // Pattern_CircumRotatePC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._radiusLabel);
            this.Controls.Add(this._radiusCtrl);
            this.Controls.Add(this._axisPointCtrl);
            this.Controls.Add(this._directionBox);
            this.Name = "Pattern_CircumRotatePC";
            this.Size = new System.Drawing.Size(200, 296);
            this._directionBox.ResumeLayout(false);
            this._directionBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._radiusCtrl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox _directionBox;
        private System.Windows.Forms.ComboBox _selDirectionCtrl;
        private System.Windows.Forms.Label _rotateYLable;
        private System.Windows.Forms.Label _rotateXLable;
        private DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx _rotateYCtrl;
        private DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx _rotateXCtrl;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl _axisPointCtrl;
        private System.Windows.Forms.NumericUpDown _radiusCtrl;
        private System.Windows.Forms.Label _radiusLabel;
        private System.Windows.Forms.Label _rotateZLable;
        private DRAVEVIO.Robotics.RSPP.Machining.Slider.SliderEx _rotateZCtrl;
    }
}
