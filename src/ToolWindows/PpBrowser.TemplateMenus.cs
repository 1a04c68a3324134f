/*
 * Handles the browser tree's context-menu commands for machining templates, approach/departure
 * templates and their approach and departing targets, and path-generation setting templates. Every
 * handler starts from ActiveTabView.SelectedNode, reads its Tag as the node-data type that menu
 * belongs to, and gets the owning LgTask through NodeBase.GetLgTask or through the controller and
 * task indices stored on the node. Handlers that change data update the LgTask first and the tree
 * second. That work sits between MainClass.UndoStepStart and an UndoStepEnd in finally, with
 * UndoStepRollback and an error log on failure. Import and export handlers move whole template
 * sets through .adt or .pgs files chosen in file dialogs, and imports then rebuild the affected
 * subtree so it shows the loaded data.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
	public partial class PpBrowser : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Removes the selected machining template, but only after the user confirms in a yes/no
        /// dialog. Nothing touches the task or the tree until Yes is chosen.
        /// </summary>
        private void mnuApplicationPropertyRemove_Click(object sender, EventArgs e)
		{
			_contextMenu.Items.Clear();
            TreeNode node = this.ActiveTabView.SelectedNode;
			// This is a direct cast, so the handler expects the menu to be offered only on nodes
			// whose Tag is a NodeTemplateApplicationProperty; any other Tag type throws here,
			// before any undo step is open.
			NodeTemplateApplicationProperty nodeBase = (NodeTemplateApplicationProperty)node.Tag;
			string applicationPropertyName = nodeBase.ApplicationProperty.Name;
			UserMessage msgForm = new UserMessage(applicationPropertyName,UserMessage.eType.DeleteProcessTemplate);
            DialogResult result = msgForm.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
			if(result == DialogResult.Yes)
			{
                Station station = (Station)Project.ActiveProject;
                // The task is found by position, from the controller and task indices kept on the
                // node data, so those indices must still match the station's current controller
                // and task order.
                RsTask task = station.Irc5Controllers[nodeBase.ControllerIndex].Tasks[nodeBase.TaskIndex];
                // The same name labels the undo step and is the caption of the error log if
                // removal fails.
                string undoStepName = UserMessage.GetUndoStepName(task.Name, "Remove machining template", nodeBase.ApplicationProperty.Name);
                // The step is opened only on the Yes path, so cancelling leaves no empty undo
                // entry.
                MainClass.UndoStepStart(undoStepName, false);
                try
                {
                    LgTask lgTask = new LgTask(task);
                    // The template is removed from the task data before the tree changes, so if
                    // this throws, the tree node stays where it was and the catch rolls the step
                    // back.
                    lgTask.RemoveApplicationProperty(lgTask, nodeBase.ApplicationProperty);
                    this.ActiveTabView.SelectedNode = node.Parent;   //把选中点设为父节点
                    // After selection has moved, SelectedNode is the parent, so this removes the
                    // template node from its parent's children.
                    this.ActiveTabView.SelectedNode.Nodes.Remove(node);
                }
                catch (Exception ex)
                {
                    // Rollback comes before the log, and UndoStepEnd in finally still closes the
                    // step.
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    // Runs on success and on failure, so every UndoStepStart in this handler is
                    // paired with exactly one end.
                    MainClass.UndoStepEnd();
                }
			}  //当选择no时，不进行操作，所以不需要else 
		}
        /// <summary>
        /// Imports approach/departure templates from an .adt file into the task of the selected
        /// node, then rebuilds that node's subtree. No undo step is opened. The node and task are
        /// captured before the try so that the catch can name the task in its message and log.
        /// </summary>
        private void mnuApproachDepartTemplatesImport_Click(object sender, EventArgs e)
		{
            TreeNode pathViewItem = this.ActiveTabView.SelectedNode;
            NodeBase node =  this.ActiveTabView.SelectedNode.Tag as NodeBase;
            LgTask lgTask = NodeBase.GetLgTask(node);
			try
			{
				_contextMenu.Items.Clear(); 
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.Title = ResManager.GetString("BRW_POPUPMENU_IMPORT_APPROACHDEPART_TMPL_FORM");
				// The dialog opens in the shared template directory, and CheckFileExists with the
				// filter limits the choice to existing .adt files.
				openFileDialog.InitialDirectory = AppSettings.cProcTemplateDirectory;
				openFileDialog.ValidateNames = true;
				openFileDialog.CheckFileExists = true;
				openFileDialog.DefaultExt="adt";
				openFileDialog.Filter="ApproachDepartTemplates (*.adt)| *.adt";
				if(openFileDialog.ShowDialog() == DialogResult.OK)
				{
					Stream inputStream;
					// OpenFileDialog.OpenFile opens the chosen file read-only, and the stream is
					// used only when one is returned.
					if((inputStream = openFileDialog.OpenFile()) != null)
					{
						// The using block disposes the stream even if the import throws; the
						// explicit Close below only releases the file earlier, before the tree
						// reload.
						using (inputStream)
						{
							lgTask.ImportApproachDepartTempalte(inputStream);
							inputStream.Close();
							// The subtree under the originally selected node is reloaded from the
							// task, using the node's controller, task and path-view list indices,
							// so it lists the templates just imported.
							this.LoadApproachDepartTemplates(pathViewItem,node.ControllerIndex ,node.TaskIndex ,node.PathViewListIndex );
							MainClass.OutputLog(LogMessageSeverity.Information,lgTask.Task.Name + ": Import approach/departing templates",ResManager.GetString("_COMPLETELY"));       //输出import成功
						}
					}
				}	
			}
			catch(Exception exception)
			{
				// Failures are reported both in a message box and in the log. No undo step is
				// involved, so nothing is rolled back.
				System.Windows.Forms.MessageBox.Show("Import approach/departing templates failed: " + exception.Message,
				ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				MainClass.OutputLog(LogMessageSeverity.Error, lgTask.Task.Name + ": Import approach/departing templates",exception.Message +ResManager.GetString("_FAILED"));     //失败	
			}
		}
        /// <summary>
        /// Writes all approach/departure templates of the selected list node's task to an .adt file
        /// chosen in a save dialog. Cancelling the dialog writes nothing and logs nothing.
        /// </summary>
        private void mnuApproachDepartTemplatesExport_Click(object sender, EventArgs e)
		{
			NodeTemplateApproachDepartList nodeBase = this.ActiveTabView.SelectedNode.Tag as NodeTemplateApproachDepartList;
			LgTask lgTask = NodeBase.GetLgTask(nodeBase);
			_contextMenu.Items.Clear();
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title = ResManager.GetString("BRW_POPUPMENU_EXPORT_APPROACHDEPART_TMPL_FORM"); 
			saveFileDialog.InitialDirectory = AppSettings.cProcTemplateDirectory;
			saveFileDialog.ValidateNames = true;
			saveFileDialog.CheckPathExists = true;
			// CheckFileExists off lets the user name a new file, and OverwritePrompt asks before
			// an existing one is replaced.
			saveFileDialog.CheckFileExists = false;
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.DefaultExt="adt";
			// Suggested file name; DefaultExt adds .adt when the user types a name without an
			// extension.
			saveFileDialog.FileName = "MyAppDepTemplates.adt";
			saveFileDialog.Filter="ApproachDepartTemplates (*.adt)| *.adt";
			try
			{
				if(saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					Stream outputStream;
					// SaveFileDialog.OpenFile creates the file or truncates an existing one, so an
					// earlier file with that name is replaced by the export.
					if((outputStream = saveFileDialog.OpenFile()) != null)
					{
						using(outputStream)
						{
							// The whole template set of the task is exported, not just the
							// selected node.
							lgTask.ExportApproachDepartTemplate(outputStream);
							outputStream.Close();
							MainClass.OutputLog(LogMessageSeverity.Information, lgTask.Task.Name + ": Export approach/departing templates", ResManager.GetString("_SUCCEED"));
						}
					}
				}
			}
			catch(Exception exception)
			{
				System.Windows.Forms.MessageBox.Show("Export approach/departing templates failed:" + exception.Message,
				ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				MainClass.OutputLog(LogMessageSeverity.Error, lgTask.Task.Name + ": Export approach/departing templates", exception.Message + ResManager.GetString("_FAILED"));
			}
		}
        /// <summary>
        /// Opens a CreatApproachDepartEditor for the selected node in the properties tool window.
        /// The undo step wraps building and showing the editor; if either throws, the step is
        /// rolled back and the failure is logged under the step name.
        /// </summary>
        private void mnuApproachDepartTemplatesCreate_Click(object sender, EventArgs e)
		{
			_contextMenu.Items.Clear();
            TreeNode pathViewItem =  this.ActiveTabView.SelectedNode;
            NodeBase node = pathViewItem.Tag as NodeBase;
            LgTask lgTask = NodeBase.GetLgTask(node);
            string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Create approach/departing template", pathViewItem.Text);
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                // The editor receives the tree node itself rather than its node data.
                CreatApproachDepartEditor addEditor = new CreatApproachDepartEditor(pathViewItem);
                MainClass.PropertiesToolWindow.ShowSettingEditor(addEditor);
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
		}
        /// <summary>
        /// Removes the selected approach/departure template after confirmation. The dialog shows
        /// the style's name, the task removal is keyed by the node-data name, and the undo step is
        /// labelled with the tree text.
        /// </summary>
        private void mnuApproachDepartTempalteRemove_Click(object sender, EventArgs e)
		{
			_contextMenu.Items.Clear();
            TreeNode pathViewItem = this.ActiveTabView.SelectedNode;
            NodeTemplateApproachDepart node = pathViewItem.Tag as NodeTemplateApproachDepart;
			string approachDepartTempName = node.ApproachDepartStyle.Name;
			UserMessage msgFormDelete = new UserMessage(approachDepartTempName,UserMessage.eType.DeleteApproachDepartTemplate);
            DialogResult result = msgFormDelete.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
			if(result == DialogResult.Yes)
			{
                LgTask lgTask = DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData.NodeBase.GetLgTask(node);

                string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Remove approach/departing template", pathViewItem.Text);
                MainClass.UndoStepStart(undoStepName, false);
                try
                {
                    // The template is deleted from the task first; the tree node is detached from
                    // its parent only if that succeeds.
                    lgTask.RemoveApproachDepartTemplate(node.Name);
                    TreeNode treeNode2 = pathViewItem.Parent.Parent.Parent;
                    pathViewItem.Parent.Nodes.Remove(pathViewItem);
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }

			}  //当选择no时，不进行操作，所以不需要else 
		}
        /// <summary>
        /// Adds a default approach target to the template that owns the selected targets folder.
        /// The selected node is the folder, and its parent's Tag must be the
        /// NodeTemplateApproachDepart that holds the style.
        /// </summary>
        private void mnuApproachTargetsAddTarget_Click(object sender, EventArgs e)
		{
			_contextMenu.Items.Clear();
            TreeNode targetsTr = this.ActiveTabView.SelectedNode;
            TreeNode templateTr= targetsTr.Parent;

			NodeTemplateApproachDepart nodeBasePre = templateTr.Tag as NodeTemplateApproachDepart;
			LgTask lgTask = NodeBase.GetLgTask(nodeBasePre);

            string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Add approach target", targetsTr.Text);
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                // A new TargetPosition with default values; the same object is shared by the tree
                // node data and the style, so both refer to one target.
                TargetPosition target = new TargetPosition();
                // The new node data inherits the controller, task and path-view list indices of
                // the template, so later lookups through NodeBase.GetLgTask reach the same task.
                NodeTemplateApproachTarget tr_target = new NodeTemplateApproachTarget(nodeBasePre.ControllerIndex, nodeBasePre.TaskIndex, nodeBasePre.PathViewListIndex, target);
                TreeNode childTr = new TreeNode();
                childTr.Tag = tr_target;
                targetsTr.Nodes.Add(childTr);
                // UpdateTreeNode runs after the node is attached and fills in the node's display,
                // whose Text is then used for the success log caption.
                tr_target.UpdateTreeNode(childTr);
                nodeBasePre.ApproachDepartStyle.AddApproachTarget(target);
                // The modified style is written back to the task under the template node's name,
                // which persists the added target.
                lgTask.ModifyApproachDepartStyle(nodeBasePre.Name, nodeBasePre.ApproachDepartStyle);
                this.ActiveTabView.SelectedNode = childTr;
                // Reassigning the local string changes only the log caption that follows; the undo
                // step keeps the name it was started with, which used the folder's text.
                undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Add approach target", childTr.Text);
                MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }

		}
        /// <summary>
        /// Same sequence as adding an approach target, but wraps the new TargetPosition in
        /// NodeTemplateDepartTarget and adds it to the style's departing targets.
        /// </summary>
        private void mnuDepartTargetsAddTarget_Click(object sender, EventArgs e)
		{
			_contextMenu.Items.Clear();
			TreeNode targetsTr = this.ActiveTabView.SelectedNode;
			TreeNode templateTr= targetsTr.Parent;

			NodeTemplateApproachDepart nodeBasePre = templateTr.Tag as NodeTemplateApproachDepart;
			LgTask lgTask = NodeBase.GetLgTask(nodeBasePre);

            string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Add departing target", targetsTr.Text);
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                TargetPosition target = new TargetPosition();
                NodeTemplateDepartTarget tr_target = new NodeTemplateDepartTarget(nodeBasePre.ControllerIndex, nodeBasePre.TaskIndex, nodeBasePre.PathViewListIndex, target);
                TreeNode childTr = new TreeNode();
                childTr.Tag = tr_target;
                targetsTr.Nodes.Add(childTr);
                tr_target.UpdateTreeNode(childTr);

                // The target goes into the departing list of the style, then the whole style is
                // written back under the template node's name.
                nodeBasePre.ApproachDepartStyle.AddDepartTarget(target);
                lgTask.ModifyApproachDepartStyle(nodeBasePre.Name, nodeBasePre.ApproachDepartStyle);
                this.ActiveTabView.SelectedNode = childTr;

                undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Add departing target", childTr.Text);
                MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
		}
        /// <summary>
        /// Opens an ApproachDepartTargetEditor for the selected approach target in the properties
        /// tool window, inside an undo step that is rolled back and logged if building or showing
        /// the editor throws.
        /// </summary>
        private void mnuApproachTargetShowProperties_Click(object sender, EventArgs e)
		{
			_contextMenu.Items.Clear();
            TreeNode pathViewItem = this.ActiveTabView.SelectedNode;
            NodeBase node = pathViewItem.Tag as NodeBase;
            LgTask lgTask = NodeBase.GetLgTask(node);

            string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Show properties of approach target", pathViewItem.Text);
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                ApproachDepartTargetEditor approachDepartStyle = new ApproachDepartTargetEditor(pathViewItem);
                MainClass.PropertiesToolWindow.ShowSettingEditor(approachDepartStyle);
               
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }

		}
        /// <summary>
        /// Same as showing an approach target's properties; the same editor class serves departing
        /// targets and gets the tree node to work from.
        /// </summary>
        private void mnuDepartTargetShowProperties_Click(object sender, EventArgs e)
		{
			_contextMenu.Items.Clear();
            TreeNode pathViewItem = this.ActiveTabView.SelectedNode;
			NodeBase node = pathViewItem.Tag as NodeBase;
			LgTask lgTask = NodeBase.GetLgTask(node);

            string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Show properties of departing target", pathViewItem.Text);
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                ApproachDepartTargetEditor approachDepartStyle = new ApproachDepartTargetEditor(pathViewItem);
                MainClass.PropertiesToolWindow.ShowSettingEditor(approachDepartStyle);

            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }

		}
        /// <summary>
        /// Removes the selected approach target after confirmation. The tree is expected to hold
        /// target under targets folder under template, which is how the template node is reached.
        /// </summary>
        private void mnuApproachTargetRemove_Click(object sender, EventArgs e)
		{
            TreeNode pathViewItem = this.ActiveTabView.SelectedNode;
            NodeTemplateApproachTarget node = pathViewItem.Tag as NodeTemplateApproachTarget;

			string approachTargetName = pathViewItem.Text;
			UserMessage msgForm = new UserMessage(approachTargetName,UserMessage.eType.DeleteApproachTarget);
            DialogResult result = msgForm.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
			if(result == DialogResult.Yes)
			{
                // Two levels up from the target is the template node whose Tag holds the
                // approach/departure style.
                TreeNode nodeTmpl = pathViewItem.Parent.Parent;
				NodeTemplateApproachDepart tmpl = nodeTmpl.Tag as NodeTemplateApproachDepart;
				LgTask lgTask = NodeBase.GetLgTask(node);

                TreeNode nodeApproachDeparts = pathViewItem.Parent.Parent.Parent.Parent.Parent;

                string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Remove Approach Target", pathViewItem.Text);
                MainClass.UndoStepStart(undoStepName, false);
                try
                {
                    // The target is removed from the style by the TargetPosition object held in
                    // the node data, which is the same object that was added to the style when the
                    // target was created here.
                    tmpl.ApproachDepartStyle.RemoveApproachTarget(node.Target);
                    // Here the style is written back under the style's own Name, whereas the add
                    // handlers use the template node's Name.
                    lgTask.ModifyApproachDepartStyle(tmpl.ApproachDepartStyle.Name,tmpl.ApproachDepartStyle);
                    // The tree node is removed only after the task has accepted the changed style.
                    pathViewItem.Parent.Nodes.Remove(pathViewItem);
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
			}  //当选择no时，不进行操作，所以不需要else 
		}
        /// <summary>
        /// Mirror of removing an approach target: confirms, removes node.Target from the style's
        /// departing targets, writes the style back under its name and detaches the tree node.
        /// </summary>
        private void mnuDepartTargetRemove_Click(object sender, EventArgs e)
		{
            TreeNode pathViewItem = this.ActiveTabView.SelectedNode;
            NodeTemplateDepartTarget node = pathViewItem.Tag as NodeTemplateDepartTarget;

            string departTargetName = pathViewItem.Text;
			UserMessage msgForm = new UserMessage(departTargetName,UserMessage.eType.DeleteDepartTarget);
            DialogResult result = msgForm.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
			if(result == DialogResult.Yes)
			{
                TreeNode nodeTmpl = pathViewItem.Parent.Parent;
				NodeTemplateApproachDepart tmpl = nodeTmpl.Tag as NodeTemplateApproachDepart;
				LgTask lgTask = NodeBase.GetLgTask(node);
                TreeNode nodeApproachDeparts = pathViewItem.Parent.Parent.Parent.Parent.Parent;

                string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Remove departing target", pathViewItem.Text);
                MainClass.UndoStepStart(undoStepName, false);
                try
                {
                    tmpl.ApproachDepartStyle.RemoveDepartTarget(node.Target);
                    lgTask.ModifyApproachDepartStyle(tmpl.ApproachDepartStyle.Name, tmpl.ApproachDepartStyle);
                    pathViewItem.Parent.Nodes.Remove(pathViewItem);
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
			}  //当选择no时，不进行操作，所以不需要else 
		}
        /// <summary>
        /// Opens the edit form for the selected path-generation setting template through
        /// ShowEditMachiningProcessParaForm, inside an undo step that is rolled back and logged if
        /// the form throws.
        /// </summary>
        private void mnuPathGenerationSettingsTemplateShowProperties_Click(object sender, EventArgs e)
		{
            TreeNode pathViewTreeNode = this.ActiveTabView.SelectedNode;
            NodeTemplateMachiningPGS node = pathViewTreeNode.Tag as NodeTemplateMachiningPGS;
            LgTask lgTask = NodeBase.GetLgTask(node);
            string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Show properties of solution configuration tempalte", pathViewTreeNode.Text);
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                ShowEditMachiningProcessParaForm(pathViewTreeNode, node);
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
		}
        /// <summary>
        /// Removes the selected path-generation setting template after confirmation. The name shown
        /// in the dialog comes from the node data, while the undo step is labelled with the tree
        /// text.
        /// </summary>
        private void mnuPathGenerationSettingsTemplateRemove_Click(object sender, EventArgs e)
		{
            TreeNode pathViewTreeNode = this.ActiveTabView.SelectedNode;
			NodeTemplateMachiningPGS node = pathViewTreeNode.Tag as NodeTemplateMachiningPGS;
			string parameterName = node.PathGenerationSettings.Name ;
			
			UserMessage msgForm = new UserMessage(parameterName,UserMessage.eType.DeletePathGenerationSettingsTemplate);
            DialogResult result = msgForm.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
			if(result == DialogResult.Yes)   //当选择yes时，去除当前选中的节点
			{
				LgTask lgTask = NodeBase.GetLgTask(node);
                string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Remove solution configuration tempalte", pathViewTreeNode.Text);
                MainClass.UndoStepStart(undoStepName, false);
                try
                {
                    // The template is removed by the tree node's position among its siblings, so
                    // the children under the templates list must be in the same order as the
                    // templates in the task. For example, the third child has Index 2 and removes
                    // the template at position 2. The index is read before the node is detached.
                    TreeNode pathParameters = this.ActiveTabView.SelectedNode;
                    lgTask.RemoveProcessParasTemplate(pathParameters.Index);
                    pathParameters.Remove();
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
			}//当选择no时，不进行操作，所以不需要else 
		}
        /// <summary>
        /// Exports all path-generation setting templates of the selected list node's task to a .pgs
        /// file. Unlike the .adt export, it runs inside an undo step, and failures are only logged,
        /// with no message box.
        /// </summary>
        private void mnuPathGenerationSettingsTemplatesExport_Click(object sender, EventArgs e)
		{
            NodeTemplateMachiningPGSList  node = this.ActiveTabView.SelectedNode.Tag as NodeTemplateMachiningPGSList;
            LgTask lgTask = NodeBase.GetLgTask(node);
            string undoStepName = UserMessage.GetUndoStepName(lgTask.Task.Name, "Export solution configuration templates");
            // The step opens before the dialog, so it is started and ended even when the user
            // cancels.
            MainClass.UndoStepStart(undoStepName, false);
            try
            {
                _contextMenu.Items.Clear();
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = ResManager.GetString("BRW_POPUPMENU_EXPORT_PATHGENERATIONSETTING_TMPL_FORM");
                saveFileDialog.InitialDirectory = AppSettings.cProcTemplateDirectory;
                saveFileDialog.ValidateNames = true;
                saveFileDialog.CheckPathExists = true;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.DefaultExt = "pgs";
                saveFileDialog.FileName = "MySolutionConfigurationTemplates.pgs";
                saveFileDialog.Filter = "SolutionConfigurationTemplates (*.pgs)| *.pgs";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    Stream outputStream;
                    // The null check guards the write; SaveFileDialog.OpenFile creates or
                    // truncates the chosen file.
                    if ((outputStream = saveFileDialog.OpenFile()) != null)
                    {
                        using (outputStream)
                        {
                            lgTask.ExportProcessParasTemplates(outputStream);
                            outputStream.Close();
                            MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ex.Message + ResManager.GetString("_FAILED"));
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
		}

        /// <summary>
        /// Imports path-generation setting templates from a .pgs file into the selected node's task
        /// and rebuilds that subtree. No undo step is opened, and failures go to a message box and
        /// the log.
        /// </summary>
        private void mnuPathGenerationSettingsTemplatesImport_Click(object sender, EventArgs e)
		{
			_contextMenu.Items.Clear();
            TreeNode pathViewItem = this.ActiveTabView.SelectedNode;
            NodeBase node = this.ActiveTabView.SelectedNode.Tag as NodeBase;
			LgTask lgTask = NodeBase.GetLgTask(node);
			
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = ResManager.GetString("BRW_POPUPMENU_IMPORT_PATHGENERATIONSETTING_TMPL_FORM");
			openFileDialog.InitialDirectory = AppSettings.cProcTemplateDirectory;
			openFileDialog.ValidateNames = true;
			openFileDialog.CheckFileExists = true;
			openFileDialog.DefaultExt="pgs";
			openFileDialog.Filter="SolutionConfigurationTemplates (*.pgs)| *.pgs";
			try
			{
                // The dialog is owned by the application's main window, so it stays modal over it.
                if (openFileDialog.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
				{
					Stream inputStream;
					if((inputStream = openFileDialog.OpenFile()) != null)
					{
						using (inputStream) 
						{
							// Import reads the whole stream; the stream is closed before the tree
							// reload, and the using block still disposes it if the import throws.
							lgTask.ImportProcessParasTempalte(inputStream);
							inputStream.Close();
							// The templates subtree under the originally selected node is rebuilt
							// from the task with that node's indices, so the imported templates
							// appear.
							LoadPathGenerationSettings_Templates(pathViewItem, node.ControllerIndex, node.TaskIndex, node.PathViewListIndex);
							MainClass.OutputLog(LogMessageSeverity.Information, lgTask.Task.Name + ": Import solution configuration templates",ResManager.GetString("_COMPLETELY"));       //输出import成功
						}
					}
				}
			}
			catch(Exception exception)
			{
				System.Windows.Forms.MessageBox.Show("Import solution configuration templates failed:" + exception.Message,
				ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Error); 
				MainClass.OutputLog(LogMessageSeverity.Error, lgTask.Task.Name + ": Import solution configuration templates", exception.Message + ResManager.GetString("_FAILED"));      
			}
		}
	}
}
