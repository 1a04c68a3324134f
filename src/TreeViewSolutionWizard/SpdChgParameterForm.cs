/*
 * Edits one FCSpdChgParameter in place. The constructor copies its values into the controls and
 * sets which of them are enabled. The two checkbox handlers keep "non-stop" and "recover routine"
 * mutually exclusive. OK validates, writes every control back into the same object and closes,
 * while Cancel closes without writing. Changes to the reference force control are reported to
 * listeners through ControlsClicked.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    public partial class SpdChgParameterForm : Form
    {
        public delegate void SpdChgParameterFormClickEventHandler( object r, EventArgs e );
        /// <summary>
        /// Raised with this form as sender when the reference force value changes or its control is
        /// clicked.
        /// </summary>
        public event SpdChgParameterFormClickEventHandler ControlsClicked;
        private LgTask _lgTask;
        /// <summary>
        /// The instance passed in by the caller; OK writes into it directly, so the caller sees the
        /// new values through its own reference too.
        /// </summary>
        private FCSpdChgParameter _fcSpdChgPara;

        public FCSpdChgParameter SpdChgParameter
        {
            get { return _fcSpdChgPara; }
        }

        /// <summary>
        /// The checkbox handlers are attached only after the initial values are set. Otherwise
        /// setting RecoverFunName checked at the end would clear NonStopAllTime through its
        /// handler.
        /// </summary>
        public SpdChgParameterForm( FCSpdChgParameter fcSpdChgPara, LgTask lgTask )
        {
            InitializeComponent();
            _fcSpdChgPara = fcSpdChgPara;
            _lgTask = lgTask;

            // Show parameter on Form
            _referenceForceValueCtrl.Value = (decimal)_fcSpdChgPara.Reference;
            _tbRecoverFunName.Text = _fcSpdChgPara.RecoverFunName;
            _cbMultipleRecover.Checked = _fcSpdChgPara.MultipleRecover;
            _cbNonStopAllTime.Checked = _fcSpdChgPara.NonStopAllTime;
            _cbRecoverFunName.Checked = _fcSpdChgPara.RecoverFunEnable;

            if( _cbNonStopAllTime.Checked )
            {
                _tbRecoverFunName.Enabled = false;
                _cbMultipleRecover.Enabled = false;

            }
            else
            {
                _tbRecoverFunName.Enabled = true;
                if( _cbRecoverFunName.Checked )
                {
                    _cbMultipleRecover.Enabled = true;
                }
                else
                {
                    _cbMultipleRecover.Enabled = false;
                    _cbMultipleRecover.Checked = false;
                }
            }

            _cbNonStopAllTime.CheckedChanged += new EventHandler( _cbNonStopAllTime_CheckedChanged );
            _cbRecoverFunName.CheckedChanged += new EventHandler( this._cbRecoverFunName_CheckedChanged );
        }

        void _referenceForceValueCtrl_ValueChanged( object sender, EventArgs e )
        {
            EventArgs args = new EventArgs();
            // During construction nobody can have subscribed yet, so the null check makes the
            // event from the initial Value assignment a no-op.
            if( ControlsClicked != null )
            {
                ControlsClicked( this, args );
            }
        }
        void _referenceForceValueCtrl_Click( object sender, EventArgs e )
        {
            EventArgs args = new EventArgs();
            if( ControlsClicked != null )
            {
                ControlsClicked( this, args );
            }
        }

        /// <summary>
        /// Stops at the first failure, so at most one error icon is shown. A value such as -5
        /// passes the control's range but fails here. The routine name is checked only when
        /// recovery is enabled and non-stop is off.
        /// </summary>
        private bool ValidateParameter()
        {
            // Clears icons from an earlier failed attempt so corrected fields stop showing them.
            _errorProvider.Clear();

            if( _referenceForceValueCtrl.Value < 0.0m || _referenceForceValueCtrl.Value > 1000.0m )
            {
                _errorProvider.SetError( this._referenceForceValueCtrl, ResManager.GetString( "SPDCHGPARAM_LargerThan0" ) );
                return false;
            }

            if( !_cbNonStopAllTime.Checked )
            {
                if( _cbRecoverFunName.Checked )
                {
                    if( string.IsNullOrEmpty( _tbRecoverFunName.Text ) || !( DRAVEVIO.Robotics.RobotStudio.Stations.RsTask.IsValidRapidName( _tbRecoverFunName.Text ) ) )
                    {
                        _errorProvider.SetError( this._tbRecoverFunName, ResManager.GetString( "SPDCHGPARAM_InvalidRecoverFunName" ) );
                        return false;
                    }
                }
            }
            return true;
        }

        private void _oKBtn_Click( object sender, EventArgs e )
        {
            if( this.ValidateParameter() )
            {
                this._fcSpdChgPara.Reference = (double)_referenceForceValueCtrl.Value;
                // All five values are written, including those of disabled or unchecked controls.
                this._fcSpdChgPara.RecoverFunName = _tbRecoverFunName.Text;
                this._fcSpdChgPara.MultipleRecover = _cbMultipleRecover.Checked;
                this._fcSpdChgPara.NonStopAllTime = _cbNonStopAllTime.Checked;
                this._fcSpdChgPara.RecoverFunEnable = _cbRecoverFunName.Checked;

                this.Close();
            }
        }

        private void _cancelBtn_Click( object sender, EventArgs e )
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Setting the recover checkbox to false runs its handler, which disables the name box and
        /// multiple-recover again. Unchecking non-stop leaves multiple-recover disabled until
        /// recovery is checked.
        /// </summary>
        private void _cbNonStopAllTime_CheckedChanged( object sender, EventArgs e )
        {
            if( _cbNonStopAllTime.Checked )
            {
                _tbRecoverFunName.Enabled = false;
                _cbMultipleRecover.Enabled = false;
                _cbRecoverFunName.Checked = false;
                _cbMultipleRecover.Checked = false;
            }
            else
            {
                _tbRecoverFunName.Enabled = true;
                _cbMultipleRecover.Enabled = false;
            }
        }

        private void _cbRecoverFunName_CheckedChanged( object sender, EventArgs e )
        {
            if( _cbRecoverFunName.Checked )
            {
                // If non-stop was checked, this runs its handler, which disables multiple-recover.
                // That is why the enabling lines must come after it.
                this._cbNonStopAllTime.Checked = false;
                _tbRecoverFunName.Enabled = true;
                _cbMultipleRecover.Enabled = true;
            }
            else
            {
                _tbRecoverFunName.Enabled = false;
                _cbMultipleRecover.Enabled = false;
                _cbMultipleRecover.Checked = false;
            }
        }
    }
}
