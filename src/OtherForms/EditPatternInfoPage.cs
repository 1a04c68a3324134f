/*
 * Shows the template's selected toolpath pattern: the constructor copies each pattern's text from
 * the parent form's settings into a drop-down list, selects the stored pattern index and disables
 * the list.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms {
    public class EditPatternInfoPage : UserControl {
        private PathGenerationSettings _pathGenerationSettings;
        private MachiningProcessParasTmplEditorForm _parentForm;
        private IContainer components;
        private ComboBox _patternCtrl;

        public EditPatternInfoPage(NodeTemplateMachiningPGS nmp, MachiningProcessParasTmplEditorForm parentForm) {
            this.InitializeComponent();
            _parentForm = parentForm;
            // The settings come from the parent form, not from nmp, so the parent must hold them
            // before this page is built.
            _pathGenerationSettings = _parentForm._pathGenerationSettings;
            for (int i = 0; i < this._pathGenerationSettings.PatternInfo.Patterns.Count; i++) {
                // Items keep the order of Patterns, so a list index equals a pattern index; with
                // three patterns, SelectedPattern 1 shows the second text.
                this._patternCtrl.Items.Add(this._pathGenerationSettings.PatternInfo.Patterns[i].PatternText);
            }
            // A value outside the item range, other than -1, makes the ComboBox throw
            // ArgumentOutOfRangeException.
            this._patternCtrl.SelectedIndex = this._pathGenerationSettings.PatternInfo.SelectedPattern;
            this._patternCtrl.Enabled = false;
        }

        public void ValidatePage() {
        }

        public void SetValues() {
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this._patternCtrl = new ComboBox();
            this.SuspendLayout();
            this._patternCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            this._patternCtrl.FormattingEnabled = true;
            this._patternCtrl.Location = new Point(25, 25);
            this._patternCtrl.Name = "_patternCtrl";
            this._patternCtrl.Size = new Size(203, 21);
            this._patternCtrl.TabIndex = 1;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this._patternCtrl);
            this.Name = "EditPatternInfoPage";
            this.Size = new Size(638, 440);
            this.ResumeLayout(false);
        }
    }
}
