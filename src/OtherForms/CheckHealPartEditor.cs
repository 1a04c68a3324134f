/*
 * Provides a panel that finds geometry errors in the bodies of one station part and can swap that
 * part for a repaired copy. When it is built, it fills a drop-down list with the names of every
 * Part in the active station and selects the first one. Check runs Body.Check on each body of the
 * selected part and logs one summary line. Heal builds a new part from healed bodies, gives it the
 * old part's placement and name, and removes the old part. All of this happens inside one undo
 * step that is rolled back if any step fails.
 */
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms
{
    using System;
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;
    using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
    using MachiningPP.Common;

    public class CheckHealPartEditor : SettingEditor
    {
        #region vars
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox cbParts;
        private Button btnCheck;
        private Button btnHeal;
        private Button btnClose;

        #endregion vars

        #region constructor

        /// <summary>
        /// InitializeComponent must run before OnInit, because OnInit fills cbParts, and cbParts is
        /// created by InitializeComponent.
        /// </summary>
        public CheckHealPartEditor()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            //
            // Set form control properties manually, outside InitilizeComponent
            //
            this.OnInit();
        }

        #endregion constructor

        #region event handlers

        private void btnCheck_Click(object sender, System.EventArgs e)
        {
            try
            {
                // cbParts uses DropDownList style, so its text is empty only when nothing is
                // selected, for example when the station has no parts.
                if (cbParts.Text == null || cbParts.Text == "")
                {
                    MessageBox.Show("Please select a part first.", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // One flag covers all bodies, so a single body with errors marks the whole part as
                // faulty.
                bool err = false;
                ThreadedProgressPane.StartProgressBar();
                Cursor.Current = Cursors.WaitCursor;
                Station stn = Project.ActiveProject as Station;
                // The combo text is used as the key because OnInit filled the list with part
                // names.
                Part part = stn.GraphicComponents[cbParts.Text] as Part;
                foreach (Body body in part.Bodies)
                {
                    // Only a positive result counts as an error; zero or a negative value is
                    // treated as no error.
                    int error = body.Check();
                    if (error > 0)
                    {
                        err = true;
                    }
                }
                Cursor.Current = Cursors.Default;
                if (err)
                {
                    MainClass.OutputLog(LogMessageSeverity.Warning, "Error found in part:", cbParts.Text + ", please heal it.");
                }
                else
                {
                    MainClass.OutputLog(LogMessageSeverity.Information, "No error found in part:", cbParts.Text + ".");
                }
                ThreadedProgressPane.StopProgressBar();
                return;
            }
            catch (Exception ex)
            {
                ThreadedProgressPane.StopProgressBar();
                Cursor.Current = Cursors.Default;
                MainClass.OutputLog(LogMessageSeverity.Error, "Check part:", cbParts.Text + " " + ResManager.GetString("_FAILED") + ex.Message);
            }
        }

        private void btnHeal_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (cbParts.Text == null || cbParts.Text == "")
                {
                    MessageBox.Show("Please select a part first.", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The user must confirm, because healing removes the original part from the
                // station.
                if (MessageBox.Show("The selected part will be replaced.\r\nDo you want to continue?", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ThreadedProgressPane.StartProgressBar();
                    string undoStepName = UserMessage.GetUndoStepName("Heal part:", cbParts.Text);
                    // The undo step is opened before the station changes, so the add, the
                    // transform copy and the remove can be undone or rolled back as one unit.
                    MainClass.UndoStepStart(undoStepName, false);
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        Station stn = Project.ActiveProject as Station;
                        Part part = stn.GraphicComponents[cbParts.Text] as Part;
                        // The part is not repaired in place; each body is replaced by the result
                        // of Body.Heal in a new Part.
                        Part newPart = new Part();
                        foreach (Body body in part.Bodies)
                        {
                            newPart.Bodies.Add(Body.Heal(body));
                        }
                        stn.GraphicComponents.Add(newPart);
                        // The new part copies the original's global matrix, so the healed bodies
                        // keep the same world position.
                        newPart.Transform.GlobalMatrix = part.Transform.GlobalMatrix;
                        // The name is read before the original is removed and assigned only
                        // afterwards, so the two parts never carry the same name at the same time.
                        string name = part.Name;
                        stn.GraphicComponents.Remove(part);
                        newPart.Name = name;
                        MainClass._ObjectChangedDatas.UnReDone = true;
                        if (MainClass.BrowserToolWindow != null)
                        {
                            // The browser control is taken as the first child of the browser tool
                            // window's control.
                            PpBrowser ctrl = MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser;
                            ctrl.RefreshViewsIfNeeded();
                        }
                        MainClass.OutputLog(LogMessageSeverity.Information, "Heal part:", cbParts.Text + " " + ResManager.GetString("_SUCCEED"));
                    }
                    catch (Exception ex)
                    {
                        // After a rollback the finally block still ends the undo step, so the step
                        // is closed whether the heal succeeds or fails.
                        MainClass.UndoStepRollback();
                        MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
                    }
                    finally
                    {
                        // Runs on success and on failure, so the progress bar and the wait cursor
                        // are always reset.
                        MainClass.UndoStepEnd();
                        ThreadedProgressPane.StopProgressBar();
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch
            {
            }
        }

        public override string Title
        {
            get { return ResManager.GetString("TW_TITLE_CHECK_HEAL_PARTS"); }
        }

        #endregion event handlers

        #region implementation

        /// <summary>
        /// The part list is built only once, at construction, so parts added to the station later
        /// do not appear until the editor is created again.
        /// </summary>
        private void OnInit()
        {
            try
            {
                cbParts.Items.Clear();
                Station stn = Project.ActiveProject as Station;
                foreach (GraphicComponent gc in stn.GraphicComponents)
                {
                    // Only Part components are listed; other graphic components are skipped.
                    if (gc is Part)
                    {
                        cbParts.Items.Add(gc.Name);
                    }
                }
                if (cbParts.Items.Count > 0)
                {
                    // The first part is selected in advance, so Check and Heal work without the
                    // user making a choice.
                    cbParts.SelectedIndex = 0;
                }
            }
            catch
            {
                // If there is no active station, stn is null and the foreach throws; the list is
                // then left empty.
                cbParts.Items.Clear();
            }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Closing is handed to the properties tool window, which hosts this editor.
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cbParts = new System.Windows.Forms.ComboBox();
            this.btnCheck = new System.Windows.Forms.Button();
            this.btnHeal = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Part:";
            // 
            // cbParts
            // 
            this.cbParts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbParts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParts.FormattingEnabled = true;
            this.cbParts.Location = new System.Drawing.Point(3, 28);
            this.cbParts.Name = "cbParts";
            this.cbParts.Size = new System.Drawing.Size(249, 21);
            this.cbParts.TabIndex = 2;
            // 
            // btnCheck
            // 
            this.btnCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheck.Location = new System.Drawing.Point(13, 63);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(75, 24);
            this.btnCheck.TabIndex = 3;
            this.btnCheck.Text = "Check";
            this.btnCheck.UseVisualStyleBackColor = true;
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // btnHeal
            // 
            this.btnHeal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHeal.Location = new System.Drawing.Point(94, 63);
            this.btnHeal.Name = "btnHeal";
            this.btnHeal.Size = new System.Drawing.Size(75, 24);
            this.btnHeal.TabIndex = 4;
            this.btnHeal.Text = "Heal";
            this.btnHeal.UseVisualStyleBackColor = true;
            this.btnHeal.Click += new System.EventHandler(this.btnHeal_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(174, 63);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 24);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // CheckHealPartEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnHeal);
            this.Controls.Add(this.btnCheck);
            this.Controls.Add(this.cbParts);
            this.Controls.Add(this.label1);
            this.Name = "CheckHealPartEditor";
            this.Size = new System.Drawing.Size(252, 90);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion implementation
    }
}
