/*
 * The About dialog of the Help group: the add-in's picture, its version and the licence date
 * text that MainClass.GetLicenseValidDate gives (the expiry date, or the text saying no licence
 * was found). Closing it with OK or the window button just returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining;

namespace ppForm.PA
{
    public class AboutPP : Form
    {
        private PictureBox _picture;
        private Label _versionLabel;
        private Label _licenseLabel;
        private Button _okButton;

        public AboutPP()
        {
            // InitializeComponent has to run first, because the lines after it set the picture and
            // label texts on the controls it creates.
            InitializeComponent();
            this.Text = ResManager.GetString("ABOUT_About");
            _picture.Image = DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.AboutRSPP;
            // The version shows all four parts of the assembly version, for example 2.1.0.0.
            _versionLabel.Text = ResManager.GetString("ABOUT_Version") + ": " + typeof(AboutPP).Assembly.GetName().Version.ToString();
            _licenseLabel.Text = ResManager.GetString("ABOUT_LICENSE_DATE") + ": " + MainClass.GetLicenseValidDate();
        }

        /// <summary>
        /// The OK button is both the accept and the cancel button, so Enter and Escape both close
        /// the dialog with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            this._picture = new PictureBox();
            this._versionLabel = new Label();
            this._licenseLabel = new Label();
            this._okButton = new Button();
            this.SuspendLayout();
            // 
            // _picture
            // 
            this._picture.Location = new Point(12, 12);
            this._picture.Size = new Size(96, 96);
            this._picture.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // _versionLabel
            // 
            this._versionLabel.AutoSize = true;
            this._versionLabel.Location = new Point(120, 24);
            // 
            // _licenseLabel
            // 
            this._licenseLabel.AutoSize = true;
            this._licenseLabel.Location = new Point(120, 56);
            // 
            // _okButton
            // 
            this._okButton.DialogResult = DialogResult.OK;
            this._okButton.Location = new Point(252, 116);
            this._okButton.Size = new Size(75, 23);
            this._okButton.Text = ResManager.GetString("BTN_OK");
            // 
            // AboutPP
            // 
            this.AcceptButton = this._okButton;
            this.CancelButton = this._okButton;
            this.ClientSize = new Size(340, 150);
            this.Controls.Add(this._picture);
            this.Controls.Add(this._versionLabel);
            this.Controls.Add(this._licenseLabel);
            this.Controls.Add(this._okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
