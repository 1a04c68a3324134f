namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms
{
  partial class FormCreateActionInst
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DRAVEVIO.Robotics.RSPP.Machining.CreateForms.FormCreateActionInst));
      this.m_lbInstruction = new System.Windows.Forms.Label();
      this.m_Instruction = new System.Windows.Forms.ComboBox();
      this.m_Cancel = new System.Windows.Forms.Button();
      this.m_Apply = new System.Windows.Forms.Button();
      this.m_FormImages = new System.Windows.Forms.ImageList(this.components);
      this.m_InstArgs = new DRAVEVIO.Robotics.RSPP.Machining.EditForms.DoubleBufferPanel();
      this.m_lbInstArgs = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // m_lbInstruction
      // 
      this.m_lbInstruction.AutoSize = true;
      this.m_lbInstruction.Location = new System.Drawing.Point(8, 8);
      this.m_lbInstruction.Name = "m_lbInstruction";
      this.m_lbInstruction.Size = new System.Drawing.Size(108, 13);
      this.m_lbInstruction.TabIndex = 1;
      this.m_lbInstruction.Text = "Instruction Templates";
      // 
      // m_Instruction
      // 
      this.m_Instruction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Instruction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_Instruction.Location = new System.Drawing.Point(8, 32);
      this.m_Instruction.Name = "m_Instruction";
      this.m_Instruction.Size = new System.Drawing.Size(318, 21);
      this.m_Instruction.TabIndex = 2;
      this.m_Instruction.SelectedIndexChanged += new System.EventHandler(this.m_Instruction_SelectedIndexChanged);
      // 
      // m_Cancel
      // 
      this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Cancel.Location = new System.Drawing.Point(241, 278);
      this.m_Cancel.Name = "m_Cancel";
      this.m_Cancel.Size = new System.Drawing.Size(75, 24);
      this.m_Cancel.TabIndex = 6;
      this.m_Cancel.Text = "Cancel";
      this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
      // 
      // m_Apply
      // 
      this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Apply.Location = new System.Drawing.Point(161, 278);
      this.m_Apply.Name = "m_Apply";
      this.m_Apply.Size = new System.Drawing.Size(75, 24);
      this.m_Apply.TabIndex = 5;
      this.m_Apply.Text = "Apply";
      this.m_Apply.Click += new System.EventHandler(this.m_Apply_Click);
      // 
      // m_FormImages
      // 
      this.m_FormImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_FormImages.ImageStream")));
      this.m_FormImages.TransparentColor = System.Drawing.Color.Transparent;
      this.m_FormImages.Images.SetKeyName(0, "");
      this.m_FormImages.Images.SetKeyName(1, "");
      // 
      // m_InstArgs
      // 
      this.m_InstArgs.AutoScroll = true;
      this.m_InstArgs.Location = new System.Drawing.Point(8, 72);
      this.m_InstArgs.Name = "m_InstArgs";
      this.m_InstArgs.Size = new System.Drawing.Size(308, 130);
      this.m_InstArgs.TabIndex = 4;
      // 
      // m_lbInstArgs
      // 
      this.m_lbInstArgs.AutoSize = true;
      this.m_lbInstArgs.Location = new System.Drawing.Point(8, 56);
      this.m_lbInstArgs.Name = "m_lbInstArgs";
      this.m_lbInstArgs.Size = new System.Drawing.Size(106, 13);
      this.m_lbInstArgs.TabIndex = 3;
      this.m_lbInstArgs.Text = "Instuction Arguments";
      // 
      // FormCreateActionInst
      // 
      this.AutoScroll = true;
      this.Controls.Add(this.m_lbInstArgs);
      this.Controls.Add(this.m_InstArgs);
      this.Controls.Add(this.m_Apply);
      this.Controls.Add(this.m_Cancel);
      this.Controls.Add(this.m_Instruction);
      this.Controls.Add(this.m_lbInstruction);
      this.Name = "FormCreateActionInst";
      this.Size = new System.Drawing.Size(326, 305);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label m_lbInstruction;
    private System.Windows.Forms.ComboBox m_Instruction;
    private System.Windows.Forms.Button m_Cancel;
    private System.Windows.Forms.Button m_Apply;
    private System.Windows.Forms.ImageList m_FormImages;
    private DRAVEVIO.Robotics.RSPP.Machining.EditForms.DoubleBufferPanel m_InstArgs;
    private System.Windows.Forms.Label m_lbInstArgs;
  }
}
