/*
 * Lets the user pick a target folder and a program name, then exports the robot program into a
 * folder of that name under the chosen folder. The default name is built from the task and the
 * owner of its parent. OK joins folder and name, asks before reusing an existing folder, and hands
 * the path to MainClass.myVc.ExportRAPIDProgram. Success closes the dialog with DialogResult.OK;
 * failure shows a message and leaves the dialog open for another try.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Xml.Serialization;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms
{
    /// <summary>
    /// Summary description for RAPIDExportForm.
    /// </summary>
    public class RAPIDExportForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Task whose names form the default program name; the export call itself receives only the
        /// path.
        /// </summary>
        private LgTask _lgTask;
        private System.Windows.Forms.TextBox tbProgramName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnBrowser;
        private System.Windows.Forms.TextBox tbPathName;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RAPIDExportForm(LgTask task)
        {
            _lgTask = task;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.Text = ResManager.GetString("PP_APPNAME");
            // Example: a task named Main whose parent's parent is named Cell gives
            // RAPID_Cell_Main.
            tbProgramName.Text = "RAPID_" + _lgTask.Task.Parent.Parent.Name + "_" + _lgTask.Task.Name;
        }

        /// <summary>
        /// A cancelled folder dialog leaves the path box unchanged.
        /// </summary>
        private void btnBrowser_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    tbPathName.Text = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With either box empty nothing happens and the dialog stays open.
            if ((_lgTask != null) && (tbPathName.Text != "") && (tbProgramName.Text != ""))
            {
                string path = tbPathName.Text;
                string programName = tbProgramName.Text;
                // Trailing backslashes are trimmed so the join never doubles them: C:\Out\ and
                // Prog give C:\Out\Prog.
                path = path.TrimEnd(new char[] { '\\' });
                path += "\\" + programName;

                // Only an existing folder triggers the question. Yes exports to that path, No
                // moves focus to the name box for a new name, and Cancel sets DialogResult to
                // Cancel, which closes the modal dialog.
                if (System.IO.Directory.Exists(path))
                {
                    DialogResult dialogResult = MessageBox.Show("This folder already contained a folder named " + programName + ".\nDo you want to replace the folder?", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    switch (dialogResult)
                    {                        
                        case DialogResult.Yes:
                            ExportRAPIDProgram(path);
                            break;
                        case DialogResult.No:
                            tbProgramName.Focus();
                            break;
                        case DialogResult.Cancel:
                            this.DialogResult = DialogResult.Cancel;
                            break;
                    }
                }
                else
                {
                    ExportRAPIDProgram(path);
                }
            }
        }

        /// <summary>
        /// DialogResult is set to OK first so the result is fixed when the form disappears; the
        /// form is hidden so the success message stands alone, then closed.
        /// </summary>
        private void ExportRAPIDProgram(string path)
        {        
            if(MainClass.myVc.ExportRAPIDProgram(path))
            {
                DialogResult = DialogResult.OK;
                // This way I can get this form out of the way when exporting the 
                // rapid program.
                this.Hide();

                MessageBox.Show("Export RAPID sucessfully!", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();              
            }
            else
            {
                MessageBox.Show("Export RAPID failed!", ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it, so no explicit Close is needed.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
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
            this.tbProgramName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnBrowser = new System.Windows.Forms.Button();
            this.tbPathName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tbProgramName
            // 
            this.tbProgramName.Location = new System.Drawing.Point(63, 46);
            this.tbProgramName.Name = "tbProgramName";
            this.tbProgramName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tbProgramName.Size = new System.Drawing.Size(277, 20);
            this.tbProgramName.TabIndex = 11;
            this.tbProgramName.Text = "RAPIDName";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(2, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "Program";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(346, 72);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(265, 72);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.TabIndex = 14;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnBrowser
            // 
            this.btnBrowser.Location = new System.Drawing.Point(347, 19);
            this.btnBrowser.Name = "btnBrowser";
            this.btnBrowser.Size = new System.Drawing.Size(32, 24);
            this.btnBrowser.TabIndex = 13;
            this.btnBrowser.Text = "...";
            this.btnBrowser.UseVisualStyleBackColor = true;
            this.btnBrowser.Click += new System.EventHandler(this.btnBrowser_Click);
            // 
            // tbPathName
            // 
            this.tbPathName.Location = new System.Drawing.Point(63, 19);
            this.tbPathName.Name = "tbPathName";
            this.tbPathName.Size = new System.Drawing.Size(277, 20);
            this.tbPathName.TabIndex = 12;
            this.tbPathName.Text = "C:\\RAPIDDefault";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(2, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Path";
            // 
            // RAPIDExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 102);
            this.Controls.Add(this.tbProgramName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnBrowser);
            this.Controls.Add(this.tbPathName);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RAPIDExportForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Machining";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
