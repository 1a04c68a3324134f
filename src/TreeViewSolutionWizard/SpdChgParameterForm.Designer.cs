using System;
using System.Windows.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    partial class SpdChgParameterForm
    {
        private Button _oKBtn;
        private Button _cancelBtn;
        private ErrorProvider _errorProvider;
        private NumericUpDown _referenceForceValueCtrl;
        private Label _labelReferenceForceValue;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._oKBtn = new System.Windows.Forms.Button();
            this._cancelBtn = new System.Windows.Forms.Button();
            this._errorProvider = new System.Windows.Forms.ErrorProvider( this.components );
            this._referenceForceValueCtrl = new System.Windows.Forms.NumericUpDown();
            this._labelReferenceForceValue = new System.Windows.Forms.Label();
            this._tbRecoverFunName = new System.Windows.Forms.TextBox();
            this._cbNonStopAllTime = new System.Windows.Forms.CheckBox();
            this._cbMultipleRecover = new System.Windows.Forms.CheckBox();
            this._gbSpdChgAct = new System.Windows.Forms.GroupBox();
            this._cbRecoverFunName = new System.Windows.Forms.CheckBox();
            ( (System.ComponentModel.ISupportInitialize)( this._errorProvider ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._referenceForceValueCtrl ) ).BeginInit();
            this._gbSpdChgAct.SuspendLayout();
            this.SuspendLayout();
            // _oKBtn
            this._oKBtn.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._oKBtn.Location = new System.Drawing.Point( 125, 173 );
            this._oKBtn.Name = "_oKBtn";
            this._oKBtn.Size = new System.Drawing.Size( 75, 24 );
            this._oKBtn.TabIndex = 2;
            this._oKBtn.Text = "OK";
            this._oKBtn.UseVisualStyleBackColor = true;
            this._oKBtn.Click += new System.EventHandler( this._oKBtn_Click );
            // _cancelBtn
            this._cancelBtn.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._cancelBtn.Location = new System.Drawing.Point( 207, 173 );
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size( 75, 24 );
            this._cancelBtn.TabIndex = 3;
            this._cancelBtn.Text = "Cancel";
            this._cancelBtn.UseVisualStyleBackColor = true;
            this._cancelBtn.Click += new System.EventHandler( this._cancelBtn_Click );
            // _errorProvider
            this._errorProvider.ContainerControl = this;
            // _referenceForceValueCtrl
            this._referenceForceValueCtrl.Location = new System.Drawing.Point( 6, 33 );
            this._referenceForceValueCtrl.Maximum = new decimal( new int[] {
            1000,
            0,
            0,
            0} );
            this._referenceForceValueCtrl.Minimum = new decimal( new int[] {
            1000,
            0,
            0,
            -2147483648} );
            this._referenceForceValueCtrl.Name = "_referenceForceValueCtrl";
            this._referenceForceValueCtrl.Size = new System.Drawing.Size( 250, 20 );
            this._referenceForceValueCtrl.TabIndex = 2;
            this._referenceForceValueCtrl.ValueChanged += new System.EventHandler( this._referenceForceValueCtrl_ValueChanged );
            this._referenceForceValueCtrl.Click += new System.EventHandler( this._referenceForceValueCtrl_Click );
            // _labelReferenceForceValue
            this._labelReferenceForceValue.AutoSize = true;
            this._labelReferenceForceValue.Location = new System.Drawing.Point( 3, 17 );
            this._labelReferenceForceValue.Name = "_labelReferenceForceValue";
            this._labelReferenceForceValue.Size = new System.Drawing.Size( 74, 13 );
            this._labelReferenceForceValue.TabIndex = 1;
            this._labelReferenceForceValue.Text = "Reference (N)";
            // _tbRecoverFunName
            this._tbRecoverFunName.Location = new System.Drawing.Point( 6, 82 );
            this._tbRecoverFunName.Name = "_tbRecoverFunName";
            this._tbRecoverFunName.Size = new System.Drawing.Size( 250, 20 );
            this._tbRecoverFunName.TabIndex = 3;
            // _cbNonStopAllTime
            this._cbNonStopAllTime.AutoSize = true;
            this._cbNonStopAllTime.Location = new System.Drawing.Point( 6, 133 );
            this._cbNonStopAllTime.Name = "_cbNonStopAllTime";
            this._cbNonStopAllTime.Size = new System.Drawing.Size( 102, 17 );
            this._cbNonStopAllTime.TabIndex = 6;
            this._cbNonStopAllTime.Text = "NonStopAllTime";
            this._cbNonStopAllTime.UseVisualStyleBackColor = true;
            // _cbMultipleRecover
            this._cbMultipleRecover.AutoSize = true;
            this._cbMultipleRecover.Location = new System.Drawing.Point( 6, 107 );
            this._cbMultipleRecover.Name = "_cbMultipleRecover";
            this._cbMultipleRecover.Size = new System.Drawing.Size( 103, 17 );
            this._cbMultipleRecover.TabIndex = 5;
            this._cbMultipleRecover.Text = "MultipleRecover";
            this._cbMultipleRecover.UseVisualStyleBackColor = true;
            // _gbSpdChgAct
            this._gbSpdChgAct.Controls.Add( this._cbRecoverFunName );
            this._gbSpdChgAct.Controls.Add( this._referenceForceValueCtrl );
            this._gbSpdChgAct.Controls.Add( this._cbMultipleRecover );
            this._gbSpdChgAct.Controls.Add( this._labelReferenceForceValue );
            this._gbSpdChgAct.Controls.Add( this._cbNonStopAllTime );
            this._gbSpdChgAct.Controls.Add( this._tbRecoverFunName );
            this._gbSpdChgAct.Location = new System.Drawing.Point( 6, 6 );
            this._gbSpdChgAct.Name = "_gbSpdChgAct";
            this._gbSpdChgAct.Size = new System.Drawing.Size( 274, 161 );
            this._gbSpdChgAct.TabIndex = 1;
            this._gbSpdChgAct.TabStop = false;
            this._gbSpdChgAct.Text = "FC SpdChg Act";
            // _cbRecoverFunName
            this._cbRecoverFunName.AutoSize = true;
            this._cbRecoverFunName.Location = new System.Drawing.Point( 6, 61 );
            this._cbRecoverFunName.Name = "_cbRecoverFunName";
            this._cbRecoverFunName.Size = new System.Drawing.Size( 113, 17 );
            this._cbRecoverFunName.TabIndex = 2;
            this._cbRecoverFunName.Text = "RecoverFunName";
            this._cbRecoverFunName.UseVisualStyleBackColor = true;
            // SpdChgParameterForm
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 286, 201 );
            this.Controls.Add( this._gbSpdChgAct );
            this.Controls.Add( this._oKBtn );
            this.Controls.Add( this._cancelBtn );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SpdChgParameterForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SpdChgParameterForm";
            ( (System.ComponentModel.ISupportInitialize)( this._errorProvider ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._referenceForceValueCtrl ) ).EndInit();
            this._gbSpdChgAct.ResumeLayout( false );
            this._gbSpdChgAct.PerformLayout();
            this.ResumeLayout( false );
        }

        #endregion

        private TextBox _tbRecoverFunName;
        private CheckBox _cbMultipleRecover;
        private CheckBox _cbNonStopAllTime;
        private GroupBox _gbSpdChgAct;
        private CheckBox _cbRecoverFunName;

    }
}
