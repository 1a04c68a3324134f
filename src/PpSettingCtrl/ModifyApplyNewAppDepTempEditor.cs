/*
 * Lets the user choose an approach/departure template from the task's template list and apply it
 * to every path call of a surface solution or to one path procedure. UpdateCtrl runs first, from
 * the constructor and whenever the panel is reused for another tree node. It fills the combo box,
 * stores the target paths in _paths and the current template name, and enables or disables the
 * panel. The Apply handler then reads _paths and the combo selection. It updates the solution
 * wizard data for a solution node, reapplies the template path by path inside one undo step, and
 * refreshes each path's browser node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;

namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
  public class ModifyApplyNewAppDepTempEditor : SettingEditor
  {
    

    /// <summary>
    /// Template name of the first target path when the panel was filled; it is replaced by the
    /// combo text only after a successful apply.
    /// </summary>
    string _oldAppDepTempName;
    /// <summary>
    /// Paths the Apply handler works on, all treated as belonging to the task of the first entry.
    /// It holds either the solution's path calls or exactly one path procedure.
    /// </summary>
    List<RsPathProcedure> _paths;

    /// <summary>
    /// Node the panel was last filled from; its Tag picks the branch in UpdateCtrl and in the Apply
    /// handler, and its Text ends the title.
    /// </summary>
    TreeNode _selectTreeNode;

    IContainer components;
    System.Windows.Forms.Label _selAppDepTempLabel;
    System.Windows.Forms.Button _btnClose;
    System.Windows.Forms.Button _btnApply;
    System.Windows.Forms.ComboBox _selAppDepTempCtrl;

    public ModifyApplyNewAppDepTempEditor(TreeNode treeNode)
    {
      // The controls must exist before UpdateCtrl writes to them, so InitializeComponent has to
      // run first.
      InitializeComponent();
      UpdateCtrl(treeNode);
    }

    public override string Title
    {
      // This reads _selectTreeNode, so it is only valid after UpdateCtrl has stored a node; both
      // UpdateTitle calls below come after that assignment.
      get { return ResManager.GetString("ModifyApplyNewAppDepTemp_Title") + ResManager.GetString("TEXT_COLON_BLANK") + _selectTreeNode.Text; }
    }
    public override void ShowHelp()
    {
    }
    public override void CtrlClosingEdit()
    {

    }
    public override void UpdateCtrl(TreeNode tn)
    {
      _selAppDepTempLabel.Text = ResManager.GetString("RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE");
      _btnApply.Text = ResManager.GetString("BTN_APPLY");
      _btnClose.Text = ResManager.GetString("BTN_CLOSE");
      // The list is rebuilt on every call, so reusing the panel for another node leaves no old
      // entries behind.
      _selAppDepTempCtrl.Items.Clear();

      _selectTreeNode = tn;
      if (_selectTreeNode.Tag is NodeMachiningSurfaceSolution)
      {
        NodeMachiningSurfaceSolution tnData = tn.Tag as NodeMachiningSurfaceSolution;
        _paths = tnData.LgSurfaceSolutionProc.GetAllPathProcCalls();
        if (_paths != null && _paths.Count > 0)
        {
          LgTask lgTaskTmp = new LgTask(tnData.LgSurfaceSolutionProc.Task);
          // Index 0 is always "default", placed before the task's own templates; the Apply handler
          // turns that index into an empty template name.
          _selAppDepTempCtrl.Items.Add("default");
          _selAppDepTempCtrl.SelectedIndex = 0;
          if (lgTaskTmp.ApproachDepartTemplates != null && lgTaskTmp.ApproachDepartTemplates.ApproachDepartStyles != null)
          {
            foreach (var appDepStyle in lgTaskTmp.ApproachDepartTemplates.ApproachDepartStyles)
            {
              _selAppDepTempCtrl.Items.Add(appDepStyle.Name);
            }
          }

          // The preselection follows the first path only. If its template name is null or not in
          // the list, "default" stays selected.
          LgPath lgPathTmp = new LgPath(_paths[0]);
          _oldAppDepTempName = lgPathTmp.ApproachDepartStyle;
          if (_oldAppDepTempName != null && _selAppDepTempCtrl.Items.Contains(_oldAppDepTempName))
          {
            _selAppDepTempCtrl.SelectedIndex = _selAppDepTempCtrl.Items.IndexOf(_oldAppDepTempName);
          }

          _btnApply.Enabled = true;
          MainClass.PropertiesToolWindow.UpdateTitle(this);
          Enabled = true;
        }
        else
        {
          // With no paths the panel is disabled and the user is warned, so Apply cannot run on an
          // empty list.
          MainClass.PropertiesToolWindow.UpdateTitle(this);
          Enabled = false;
          MessageBox.Show("It is invalid to modify the approach/departing template since there is no path in this solution!",
                         ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
          _selAppDepTempCtrl.Items.Clear();
        }
      }
      else if (_selectTreeNode.Tag is TreeViewNodeData.NodePathProcedure)
      {
        NodePathProcedure tnData = tn.Tag as NodePathProcedure;
        _paths = new List<RsPathProcedure>();
        _paths.Add(tnData.LgPath.Path);

        LgTask lgTaskTmp = new LgTask(tnData.LgPath.Task);
        _selAppDepTempCtrl.Items.Add("default");
        _selAppDepTempCtrl.SelectedIndex = 0;
        if (lgTaskTmp.ApproachDepartTemplates != null && lgTaskTmp.ApproachDepartTemplates.ApproachDepartStyles != null)
        {
          foreach (var appDepStyle in lgTaskTmp.ApproachDepartTemplates.ApproachDepartStyles)
          {
            _selAppDepTempCtrl.Items.Add(appDepStyle.Name);
          }
        }

        LgPath lgPathTmp = new LgPath(_paths[0]);
        _oldAppDepTempName = lgPathTmp.ApproachDepartStyle;
        if (_oldAppDepTempName != null && _selAppDepTempCtrl.Items.Contains(_oldAppDepTempName))
        {
          _selAppDepTempCtrl.SelectedIndex = _selAppDepTempCtrl.Items.IndexOf(_oldAppDepTempName);
        }

        // Setting SelectedIndex above raised SelectedIndexChanged, which turned Apply on. This
        // line runs afterwards, so a single path starts with Apply off until the user changes the
        // choice, while the solution branch leaves it on.
        _btnApply.Enabled = false;
        MainClass.PropertiesToolWindow.UpdateTitle(this);
        Enabled = true;
      }
      else
      {
        // Any other node type only disables the panel; the items are already cleared, and _paths
        // keeps its previous value.
        Enabled = false;
      }
    }

    void _btnApply_Click (Object sender, EventArgs e)
    {
      // The task comes from the first path's parent and is the context for every node lookup and
      // application property below.
      LgTask lgTask = new LgTask(_paths[0].Parent as RsTask);

      // Builds space-separated names for the undo step label; paths P1 and P2 give "P1 P2 ".
      string pathList = "";
      foreach (RsPathProcedure path in _paths)
      {
        pathList += path.Name + " ";
      }
      string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Modify appraoch/departing template", pathList);
      // Everything after this belongs to one undo step. On any exception the step is rolled back
      // before the finally block ends it.
      MainClass.UndoStepStart(undoStepName, false);

      try
      {
        // Apply is switched off at the start, so it stays off after the run, even a failed one,
        // until the selection changes again.
        _btnApply.Enabled = false;

        #region update solution wizard data
        TreeNode solutionNodeTmp = null;
        NodeMachiningSurfaceSolution solutionDataTmp = null;
        WizardData wizardDataTmp = null;
        // The solution node is the browser parent of the first path's node. Its wizard data also
        // supplies PathConnectionType for every path below, including in single-path mode.
        if (_paths.Count > 0)
        {
          new LgPath(_paths[0]);
          PpBrowser browser = MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser;
          solutionNodeTmp = browser.GetPathNodeByName(lgTask.ControllerIndex, lgTask.TaskIndex, _paths[0].Name);
          solutionDataTmp = solutionNodeTmp.Parent.Tag as NodeMachiningSurfaceSolution;
          wizardDataTmp = solutionDataTmp.GetSolutionWizardData();
        }
        if (_selectTreeNode.Tag is NodeMachiningSurfaceSolution)
        {
          if (_paths.Count > 0)
          {
            // Only whole-solution edits store the choice in the wizard settings. The stored value
            // is the item text, so "default" is stored as that word, while the paths receive an
            // empty name.
            wizardDataTmp.TargetAndPathInfo.ApproachDepartStyle = _selAppDepTempCtrl.SelectedItem as string;
            solutionDataTmp.SetSolutionWizardData(wizardDataTmp);
          }
        }
        #endregion

        foreach (RsPathProcedure rsPath in _paths)
        {
          bool _isFirst = false;
          bool _isLast = false;
          LgPath lgPath = new LgPath(rsPath);
          // Each path looks up its own application property by name and falls back to the default
          // one when none is found.
          ApplicationProperty appProperty = ApplicationProperty.GetApplicationProperty(lgTask.Task, lgPath.ApplicationPropertyName);
          if (appProperty == null)
          {
            appProperty = ApplicationProperty.GetDefaultApplicationProperty();
          }

          PpBrowser browser = MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser;
          TreeNode _pathNodeTmp = browser.GetPathNodeByName(lgTask.ControllerIndex, lgTask.TaskIndex, rsPath.Name);
          TreeNode parentNodeTmp = _pathNodeTmp.Parent;
          NodeMachiningSurfaceSolution nodeSolutionTmp = parentNodeTmp.Tag as NodeMachiningSurfaceSolution;
          // The FC parameter comes from the solution that holds this path, read from its wizard
          // data.
          FCParameter fcParameter = nodeSolutionTmp.GetSolutionWizardData().PathGenerationSettings.MachiningInfo.MachiningFCParameter;

          // First and last are judged by position among the parent node's children; a solution
          // with one path makes that path both first and last.
          if (parentNodeTmp.FirstNode.Equals(_pathNodeTmp))
          {
            _isFirst = true;
          }
          if (parentNodeTmp.LastNode.Equals(_pathNodeTmp))
          {
            _isLast = true;
          }

          // Index 0 is "default" and becomes string.Empty; any later index passes the template
          // name. With items default, T1 and T2 and T1 chosen, index 1 passes "T1".
          if (_selAppDepTempCtrl.SelectedIndex > 0)
          {
            lgPath.ApplyAppDepTemp(_selAppDepTempCtrl.Text, appProperty, fcParameter, _isFirst, _isLast, wizardDataTmp.TargetAndPathInfo.PathConnectionType);
          }
          else
          {
            lgPath.ApplyAppDepTemp(string.Empty, appProperty, fcParameter, _isFirst, _isLast, wizardDataTmp.TargetAndPathInfo.PathConnectionType);
          }

          NodePathProcedure tmpLgPath = _pathNodeTmp.Tag as NodePathProcedure;
          // Refreshes the path's browser node so the tree shows the newly applied template.
          tmpLgPath.UpdateTreeNode(_pathNodeTmp);
        }
        MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
        // The recorded template moves to the new choice only after every path has been processed
        // without an exception.
        _oldAppDepTempName = _selAppDepTempCtrl.Text;
      }
      catch (Exception ex)
      {
        // Any exception during the step undoes the changes made so far and logs the message next
        // to the undo step name.
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }
    void _btnClose_Click (Object sender, EventArgs e)
    {
      MainClass.PropertiesToolWindow.CloseSettingEditor();
    }
    void _selAppDepTempCtrl_SelectedIndexChanged (Object sender, EventArgs e)
    {
      // Every selection change re-enables Apply, including the one made in code while UpdateCtrl
      // fills the list.
      _btnApply.Enabled = true;
    }

    void _approachDistanceCtrl_ValueChanged (Object sender, EventArgs e)
    {
      _btnApply.Enabled = true;
    }

    void _departDistanceCtrl_ValueChanged (Object sender, EventArgs e)
    {
      _btnApply.Enabled = true;
    }

    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose (bool disposing)
    {
      // Only the designer container is disposed here; the base class disposes the child controls.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion
    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    void InitializeComponent ()
    {
      this._selAppDepTempLabel = new System.Windows.Forms.Label();
      this._btnClose = new System.Windows.Forms.Button();
      this._btnApply = new System.Windows.Forms.Button();
      this._selAppDepTempCtrl = new System.Windows.Forms.ComboBox();
      this.SuspendLayout();
      // 
      // _selAppDepTempLabel
      // 
      this._selAppDepTempLabel.AutoSize = true;
      this._selAppDepTempLabel.Location = new System.Drawing.Point(3, 10);
      this._selAppDepTempLabel.Name = "_selAppDepTempLabel";
      this._selAppDepTempLabel.Size = new System.Drawing.Size(147, 13);
      this._selAppDepTempLabel.TabIndex = 1;
      this._selAppDepTempLabel.Text = "Set approach depart template";
      // 
      // _btnClose
      // 
      this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
      this._btnClose.Location = new System.Drawing.Point(174, 62);
      this._btnClose.Name = "_btnClose";
      this._btnClose.Size = new System.Drawing.Size(75, 24);
      this._btnClose.TabIndex = 4;
      this._btnClose.Text = "Close";
      this._btnClose.UseVisualStyleBackColor = true;
      this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
      // 
      // _btnApply
      // 
      this._btnApply.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
      this._btnApply.Location = new System.Drawing.Point(94, 62);
      this._btnApply.Name = "_btnApply";
      this._btnApply.Size = new System.Drawing.Size(75, 24);
      this._btnApply.TabIndex = 3;
      this._btnApply.Text = "Apply";
      this._btnApply.UseVisualStyleBackColor = true;
      this._btnApply.Click += new System.EventHandler(this._btnApply_Click);
      // 
      // _selAppDepTempCtrl
      // 
      this._selAppDepTempCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      // A drop-down list does not allow typed text, so the combo's Text always equals one of its
      // items. The Apply handler relies on this when it passes Text as the template name.
      this._selAppDepTempCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._selAppDepTempCtrl.FormattingEnabled = true;
      this._selAppDepTempCtrl.Location = new System.Drawing.Point(6, 27);
      this._selAppDepTempCtrl.Name = "_selAppDepTempCtrl";
      this._selAppDepTempCtrl.Size = new System.Drawing.Size(243, 21);
      this._selAppDepTempCtrl.TabIndex = 2;
      this._selAppDepTempCtrl.SelectedIndexChanged += new System.EventHandler(this._selAppDepTempCtrl_SelectedIndexChanged);
      // 
      // ModifyApplyNewAppDepTempEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._selAppDepTempCtrl);
      this.Controls.Add(this._selAppDepTempLabel);
      this.Controls.Add(this._btnClose);
      this.Controls.Add(this._btnApply);
      this.Name = "ModifyApplyNewAppDepTempEdit";
      this.Size = new System.Drawing.Size(252, 93);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
