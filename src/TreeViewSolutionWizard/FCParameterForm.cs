/*
 * Edits a caller-supplied FCParameter in place through a dialog. The constructor copies each
 * stored value into its control, converting Force from SI into the active display unit. OK runs
 * every range check before writing anything back, then converts Force back to SI and closes the
 * form. Cancel closes without writing, so the object keeps its old values. Every click or value
 * change on an input control raises ControlsClicked with the form as sender, and subscribers
 * cannot tell which control fired it.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    public partial class FCParameterForm : Form
    {
        /// <summary>
        /// Subscribers always receive the form itself and an empty EventArgs, so they learn only
        /// that some input was touched, not which input or what its new value is.
        /// </summary>
        public delegate void FCParameterFormClickEventHandler(object r, EventArgs e);
        public event FCParameterFormClickEventHandler ControlsClicked = null;

        /// <summary>
        /// This is the caller's own object, not a copy. Its properties change only when OK passes
        /// validation; Cancel leaves it untouched.
        /// </summary>
        private FCParameter _fCParameter;

        public FCParameterForm(FCParameter fCParameter)
        {
            // Must run first because it creates every control the rest of the constructor fills
            // in, and it sets the designer Minimum and Maximum that each Value assignment below is
            // checked against.
            InitializeComponent();

            _fCParameter = fCParameter;

            //Form Text
            this.Text = ResManager.GetString("PP_APPNAME");
            //ForceFrameRefCtrl ComboBox
            _forceFrameRefCtrl.Items.Add(ResManager.GetString("FCPARAM_FFRTool"));
            // The item order must follow enumForceFrameRef, because the selected index is cast to
            // that enum on OK and the stored enum is cast back to an index below. Inserting an
            // item in the middle would shift every saved choice.
            _forceFrameRefCtrl.Items.Add(ResManager.GetString("FCPARAM_FFRWObj"));
            _forceFrameRefCtrl.Items.Add(ResManager.GetString("FCPARAM_FFRPath"));

            //CtrlLabels //Text
            _fxLabel.Text = ResManager.GetString("FCPARAM_FXLabel");
            _fyLabel.Text = ResManager.GetString("FCPARAM_FYLabel");
            _fzLabel.Text = ResManager.GetString("FCPARAM_FZLabel");
            _forceThresholdLabel.Text = ResManager.GetString("FCPARAM_ForceThresholdLabel");
            _forceFrameRefLabel.Text = ResManager.GetString("FCPARAM_ForceFrameRefLabel");
            _forceChangeLabel.Text = ResManager.GetString("FCPARAM_ForceChangeLabel");
            _dampingTuneLabel.Text = ResManager.GetString("FCPARAM_DampingTuneLabel");
            _timeOutLabel.Text = ResManager.GetString("FCPARAM_TimeOutLabel");
            _useSpdFFWCtrl.Text = ResManager.GetString("FCPARAM_UseSpdFFWLabel");
            _forceLabel.Text = ResManager.GetString("FCPARAM_ForceLabel");
            _zeroContactValuelabel.Text = ResManager.GetString("FCPARAM_ZeroContactValuelabel");

            // NumericUpDown throws ArgumentOutOfRangeException when Value falls outside the
            // designer limits. For example, a stored Fx of 1200 fails against the ±1000 range, and
            // a DampingTune above 20000000 fails too. Each assignment also fires ValueChanged, but
            // no one can have subscribed to ControlsClicked yet, so nothing is raised.
            _fxCtrl.Value = (decimal)_fCParameter.Fx;
            _fyCtrl.Value = (decimal)_fCParameter.Fy;
            _fzCtrl.Value = (decimal)_fCParameter.Fz;
            _forceThresholdCtrl.Value = (decimal)_fCParameter.ForceThreshold;
            // A stored enum whose integer is not 0, 1 or 2 throws here, since only three items
            // exist and SelectedIndex rejects anything other than -1 or a valid item index.
            _forceFrameRefCtrl.SelectedIndex = (int)_fCParameter.ForceFrameRef;
            _forceChangeCtrl.Value = (decimal)_fCParameter.ForceChange;
            _dampingTuneCtrl.Value = (decimal)_fCParameter.DampingTune;
            _timeOutCtrl.Value = (decimal)_fCParameter.TimeOut;
            _useSpdFFWCtrl.Checked = _fCParameter.UseSpdFFW;
            // Force is stored in SI and shown in the active unit, so the control's 2000 limit and
            // the later range check apply to the converted number, not to the stored one.
            _forceCtrl.Value = (decimal)Quantity.Force.ActiveMeasuringUnit.ConvertFromSI(_fCParameter.Force);
            _zeroContactValueCtrl.Value = (decimal)_fCParameter.ZeroContactValue;

        }

        /// <summary>
        /// Closes without touching _fCParameter, which discards everything typed in the dialog.
        /// </summary>
        private void _cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void _oKBtn_Click(object sender, EventArgs e)
        {
            // Every check runs before the first write, so a rejected entry never leaves the object
            // half-updated. On failure the form stays open with an error icon on the offending
            // control.
            if (ValidateParameter())
            {
                // The int cast drops any fractional part toward zero, so 12.7 would be stored as
                // 12.
                _fCParameter.Fx = (int)_fxCtrl.Value;
                _fCParameter.Fy = (int)_fyCtrl.Value;
                _fCParameter.Fz = (int)_fzCtrl.Value;
                _fCParameter.ForceThreshold = (int)_forceThresholdCtrl.Value;
                _fCParameter.ForceFrameRef = (enumForceFrameRef)_forceFrameRefCtrl.SelectedIndex;
                _fCParameter.ForceChange = (int)_forceChangeCtrl.Value;
                _fCParameter.DampingTune = (int)_dampingTuneCtrl.Value;
                _fCParameter.TimeOut = (int)_timeOutCtrl.Value;
                _fCParameter.UseSpdFFW = _useSpdFFWCtrl.Checked;
                // Converting back to SI keeps the stored unit independent of whichever display
                // unit was active while the dialog was open.
                _fCParameter.Force = Quantity.Force.ActiveMeasuringUnit.ConvertToSI((double)_forceCtrl.Value);
                _fCParameter.ZeroContactValue = (int)_zeroContactValueCtrl.Value;
                Close();
            }

        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so at most one error icon
        /// shows at a time. These ranges are tighter than the controls' own limits. For example, a
        /// ForceThreshold of 150 is accepted by its control (maximum 200) but is rejected at this
        /// point.
        /// </summary>
        private bool ValidateParameter()
        {
            // Clears the icon left by an earlier failed attempt, so a control that is now valid no
            // longer shows an error.
            _errorProvider.Clear();

            if (_fxCtrl.Value < -1000 || _fxCtrl.Value > 1000)
            {
                _errorProvider.SetError(_fxCtrl, ResManager.GetString("FCPARAM_FXBadValue"));
                return false;
            }

            if (_fyCtrl.Value < -1000 || _fyCtrl.Value > 1000)
            {
                _errorProvider.SetError(_fyCtrl, ResManager.GetString("FCPARAM_FYBadValue"));
                return false;
            }

            if (_fzCtrl.Value < -1000 || _fzCtrl.Value > 1000)
            {
                _errorProvider.SetError(_fzCtrl, ResManager.GetString("FCPARAM_FZBadValue"));
                return false;
            }
            // At least one reference force must be nonzero: 0, 0, 5 passes, while 0, 0, 0 fails.
            // The error is always attached to the Fx control.
            if (_fxCtrl.Value == 0 && _fyCtrl.Value == 0 && _fzCtrl.Value == 0)
            {
                _errorProvider.SetError(_fxCtrl, ResManager.GetString("FCPARAM_FXYZNotAll0"));
                return false;
            }

            if (_forceThresholdCtrl.Value < 0 || _forceThresholdCtrl.Value > 100)
            {
                _errorProvider.SetError(_forceThresholdCtrl, ResManager.GetString("FCPARAM_ForceThresholdBadValue"));
                return false;
            }

            if (_forceChangeCtrl.Value < 0 || _forceChangeCtrl.Value > 10000)
            {
                _errorProvider.SetError(_forceChangeCtrl, ResManager.GetString("FCPARAM_ForceChangeBadValue"));
                return false;
            }

            // The control allows values down to -1, but this check requires at least 50, so a
            // damping value of 49 is rejected here.
            if (_dampingTuneCtrl.Value < 50 || _dampingTuneCtrl.Value > 10000000)
            {
                _errorProvider.SetError(_dampingTuneCtrl, ResManager.GetString("FCPARAM_DampingTuneBadValue"));
                return false;
            }

            // The control accepts 0, yet the timeout must lie between 1 and 100, so 0 and 101 both
            // fail.
            if (_timeOutCtrl.Value < 1 || _timeOutCtrl.Value > 100)
            {
                _errorProvider.SetError(_timeOutCtrl, ResManager.GetString("FCPARAM_TimeOutBadValue"));
                return false;
            }

            // This range applies to the value in display units, because _forceCtrl holds the
            // converted figure.
            if (_forceCtrl.Value < 0 || _forceCtrl.Value > 1000)
            {
                _errorProvider.SetError(_forceCtrl, ResManager.GetString("FCPARAM_ForceBadValue"));
                return false;
            }
            // The zero-contact value must be strictly below the Force control's displayed value.
            // With Force at 50, an entry of 49 passes and 50 fails.
            if (_zeroContactValueCtrl.Value < 0 || _zeroContactValueCtrl.Value > 1000 || _zeroContactValueCtrl.Value >= _forceCtrl.Value)
            {
                _errorProvider.SetError(_zeroContactValueCtrl, ResManager.GetString("FCPARAM_ZeroContactValueBadValue"));
                return false;
            }
            return true;

        }


        /// <summary>
        /// Each input handler forwards to the same ControlsClicked event. The null check skips
        /// raising it when nothing has subscribed.
        /// </summary>
        private void _fxCtrl_Click(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _fyCtrl_Click(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _fzCtrl_Click(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _forceThresholdCtrl_Click(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        /// <summary>
        /// The combo box reports only clicks, so picking an item with the keyboard raises nothing.
        /// </summary>
        private void _forceFrameRefCtrl_Click(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _forceChangeCtrl_Click(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _dampingTuneCtrl_Click(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _timeOutCtrl_Click(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _forceCtrl_Click(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _zeroContactValueCtrl_Click(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        /// <summary>
        /// The check box is wired only to CheckedChanged, so it notifies on every toggle, whether
        /// by mouse or by keyboard.
        /// </summary>
        private void _useSpdFFWCtrl_CheckedChanged(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        /// <summary>
        /// Value changes raise the same event as clicks, so a single edit can produce more than one
        /// notification, and typing or spinning notifies even without a click.
        /// </summary>
        private void _fxCtrl_ValueChanged(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _fyCtrl_ValueChanged(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _fzCtrl_ValueChanged(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _forceThresholdCtrl_ValueChanged(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _forceChangeCtrl_ValueChanged(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _dampingTuneCtrl_ValueChanged(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _timeOutCtrl_ValueChanged(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _forceCtrl_ValueChanged(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }

        private void _zeroContactValueCtrl_ValueChanged(object sender, EventArgs e)
        {
            EventArgs ea = new EventArgs();
            if (ControlsClicked != null)
            {
                ControlsClicked(this, ea);
            }
        }
    }
}
