/*
 * Drives a seven-page wizard and then turns the collected settings into a machining solution for
 * one surface of a part. Every page shares a single WizardData object; Back and Next close the
 * current page, build a fresh page control for the new index, open it and refresh the buttons, all
 * through IWizardPage. Finish validates the last page and then runs up to three undoable stages in
 * order: CreateSolution builds the solution procedure, per-pass path procedures, work object and
 * tool settings, and the form adds them to the browser tree and schedule; optional
 * auto-configuration checks each path; optional synchronization pushes the task to the virtual
 * controller. Failures are logged and shown in one message box, and only a successful creation
 * closes the form with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
	/// <summary>
	/// Summary description for WizardForm.
	/// </summary>
	public class WizardForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Settings shared by every page and read by the Finish stages; pages receive this same
		/// instance, so values entered on one page are seen by later pages and by CreateSolution.
		/// </summary>
		private WizardData		_wizardData;
		/// <summary>
		/// The page now hosted in _wizardPagesCtrl; every page built here is cast to IWizardPage,
		/// so each page type must implement that interface.
		/// </summary>
		private System.Windows.Forms.UserControl _currentPage;
		/// <summary>
		/// Zero-based page index, 0 to 6 while the form is open; it is set to -1 once the form is
		/// closing.
		/// </summary>
		private int				_nowIndex;
		/// <summary>
		/// Result of the current page's OpenThisPage; on the last page it decides whether Finish is
		/// enabled.
		/// </summary>
		private bool			_openThisPageIsOk;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox _logoPicture;
		private System.Windows.Forms.Label _DescriptionLabel;
		private System.Windows.Forms.Label _pageTitleLabel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button _finishButton;
		private System.Windows.Forms.Button _backButton;
		private System.Windows.Forms.Button _nextButton;
		private System.Windows.Forms.Panel _wizardPagesCtrl;
		private System.Windows.Forms.Button _cancelButton;

		/// <summary>
		/// Takes a WizardData that may already hold values from an earlier run, so pages open
		/// pre-filled.
		/// </summary>
		public WizardForm(WizardData wizardData)
		{
			// Designer controls must exist before the page panel is cleared and filled below.
			InitializeComponent();

			// These values are used when "Solution by wizard" used the second or more time in a Wizard.
			this.DialogResult = DialogResult.Cancel;
			// The same object is handed to every page, so it outlives any single page instance.
			_wizardData = wizardData;
			_nowIndex = 0;

			// The panel must hold only one page at a time; Back and Next clear it in the same way
			// before adding the next page.
			_wizardPagesCtrl.Controls.Clear();

			// Init page's parameters.
			_currentPage = new MachiningSolutionPage(_wizardData, true);
			// Fill docking makes the first page take up the whole page panel.
			_currentPage.Dock = DockStyle.Fill;
			_wizardPagesCtrl.Controls.Add(_currentPage);
			// The page is added to the panel before it is opened, so OpenThisPage runs with the
			// control already parented.
			_openThisPageIsOk = ((IWizardPage)_currentPage).OpenThisPage();
			_currentPage.Visible = true;
			// Runs after OpenThisPage because the Finish state depends on _openThisPageIsOk.
			UpdateUICtrls();
			_backButton.Text	= ResManager.GetString("BTN_BACK");
			_nextButton.Text	= ResManager.GetString("BTN_NEXT");
			_finishButton.Text	= ResManager.GetString("BTN_FINISH");
			_cancelButton.Text	= ResManager.GetString("BTN_CANCEL");
		}

		#region == Properties ==

		/// <summary>
		/// Access to wizard data.
		/// </summary>
		public WizardData WizardData
		{
			// Returns null after the form has closed, because FormClosing drops the reference.
			get {return _wizardData;}
		}

		#endregion


		#region == On Event handling ==
		
		/// <summary>
		/// Show the previous wizard page when this button clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _backButton_Click(object sender, System.EventArgs e)
		{
			// On the first page nothing happens; the Back button is also disabled there by
			// UpdateUICtrls.
			if (_nowIndex > 0)
			{
				((IWizardPage)_currentPage).CloseThisPage();

				// The index is changed before the switch, so the switch builds the page to go to,
				// not the one being left.
				_nowIndex -= 1;
				_wizardPagesCtrl.Controls.Clear();
				_currentPage = null;

				// Uses the same index-to-page mapping as the Next handler, so the two switches
				// must stay in step; the first page is built here with false, unlike the
				// constructor's true.
				switch(_nowIndex)
				{
					case 0:
						_currentPage = new MachiningSolutionPage(_wizardData, false);
						break;
					case 1:
						_currentPage = new MachiningSurfacePage(_wizardData);
						break;
					case 2:
						_currentPage = new MachiningInfoPage(_wizardData);
						break;
					case 3:
						_currentPage = new ToolAndWObjInfoPage(_wizardData);
						break;
					case 4:
						_currentPage = new PatternInfoPage(_wizardData);
						break;
					case 5:
						_currentPage = new TargetAndPathInfoPage(_wizardData);
						break;
					case 6:
						_currentPage = new PreviewResultPage(_wizardData);
						break;
					default:
						break;
				}
				// The old page is discarded and a new instance is built every time, so any state a
				// page must keep across navigation has to be held in _wizardData.
				_wizardPagesCtrl.Controls.Add(_currentPage);

				// Init page's parameters.
				_openThisPageIsOk = ((IWizardPage)_currentPage).OpenThisPage();
				// Refreshing the controls after opening keeps the title, help text and button
				// states in line with the new page.
				_currentPage.Visible = true;
				UpdateUICtrls();
			}
		}

		/// <summary>
		/// Show the next wizard page when this button clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _nextButton_Click(object sender, System.EventArgs e)
		{
			// Moving forward is blocked while the current page reports invalid input; going Back
			// never validates.
			if(((IWizardPage)_currentPage).ValidatePage() == false)
			{
				MessageBox.Show(ResManager.GetString("MSG_DLG_ERROR_IN_THIS_PAGE"),
					ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// On the last page (index 6) a valid Next does nothing further; the button is disabled
			// there anyway.
			if (_nowIndex < 6)
			{
				((IWizardPage)_currentPage).CloseThisPage();

				// Example: from index 5 the index becomes 6 and the switch builds the preview
				// page, which then enables Finish if it opened without error.
				_nowIndex += 1;
				_wizardPagesCtrl.Controls.Clear();
				_currentPage = null;

				switch(_nowIndex)
				{
					case 0:
						_currentPage = new MachiningSolutionPage(_wizardData, false);
						break;
					case 1:
						_currentPage = new MachiningSurfacePage(_wizardData);
						break;
					case 2:
						_currentPage = new MachiningInfoPage(_wizardData);
						break;
					case 3:
						_currentPage = new ToolAndWObjInfoPage(_wizardData);
						break;
					case 4:
						_currentPage = new PatternInfoPage(_wizardData);
						break;
					case 5:
						_currentPage = new TargetAndPathInfoPage(_wizardData);
						break;
					case 6:
						_currentPage = new PreviewResultPage(_wizardData);
						break;
					default:
						break;
				}
				_wizardPagesCtrl.Controls.Add(_currentPage);

				// Init page's parameters.
				_openThisPageIsOk = ((IWizardPage)_currentPage).OpenThisPage();
				_currentPage.Visible = true;
				UpdateUICtrls();
			}
		}

		/// <summary>
		/// This button is used to execute all actions when it is clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _finishButton_Click(object sender, System.EventArgs e)
		{			
			// The last page is validated again here, since Finish only needs that page's own
			// check.
			if(((IWizardPage)_currentPage).ValidatePage() == false)
			{
				MessageBox.Show(ResManager.GetString("MSG_DLG_ERROR_IN_THIS_PAGE"),
					ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The progress bar is started before any work and stopped near the end on both success
			// and failure paths.
			MachiningPP.Common.ThreadedProgressPane.StartProgressBar();

			// Wraps the wizard's task to reach its controller and task indexes and the save,
			// schedule and sync helpers used below.
			LgTask task = new LgTask(_wizardData.Task);

			//Find the snode in UI, may not exist.
			TreeNode surfaceListNode = null;
			TreeNode surfaceNode = null;
			TreeNode solutionNode = null;
			TreeNode solutionNodeCopy = null;
			RsPathProcedure solutionCopyProc = null;
			List<RsPathProcedure> solutionCopyPathProcs = null;
			// The browser tool window's first child control is taken to be the PpBrowser that owns
			// the tree.
			PpBrowser browserCtrl = (PpBrowser)((DRAVEVIO.Robotics.RobotStudio.Environment.Window)MainClass.BrowserToolWindow).Control.Controls[0];

			// Looks for an existing tree node for the chosen surface under this controller and
			// task; surfaceNode stays null if the name has no match.
			surfaceListNode = browserCtrl.GetSurfaceListNode(task.ControllerIndex, task.TaskIndex);
			foreach (TreeNode surfaceNodeItem in surfaceListNode.Nodes)
			{
				// Only an exact name match (CompareTo returning 0) reuses a node; otherwise a new
				// surface node is created inside the try block.
				if (surfaceNodeItem.Text.CompareTo(_wizardData.MachiningSurfaceName) == 0)
				{
					surfaceNode = surfaceNodeItem;
					break;
				}
			}

			//Create a solution then add it to UI tree and virtual controller.
			bool solutionCreatOk = true;
			bool autoConfigOk = true;
			bool syncToVcOk = true;
			string failedReason = "";

			// Groups all creation changes into one undo step; a failure inside the try block rolls
			// the whole step back.
			string undoStepName = UserMessage.GetUndoStepName(_wizardData.Task.Name, _wizardData.MachiningSurfaceName, "Create solution");
			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				NodeMachiningSurface surfaceNodeTag = null;

				#region 1. Create solution record, solution procedure and instructions
				//Create solution data.
				if (surfaceNode != null)
				{
					// An existing surface node already carries its surface data in Tag, so that
					// data is reused rather than rebuilt.
					surfaceNodeTag = (NodeMachiningSurface)surfaceNode.Tag;
				}
				else
				{
					// A new surface node takes its path view index from the surface list node's
					// own tag data.
					NodeBase mySurfaceListNodeData = (NodeBase)surfaceListNode.Tag;
					surfaceNodeTag = new NodeMachiningSurface(
						_wizardData.ControllerIndex,	// Controller index.
						_wizardData.TaskIndex,			// Task Index.
						mySurfaceListNodeData.PathViewListIndex,	// Path view
						_wizardData.MachiningSurface,	// LgObj array
						_wizardData.MachiningSurfaceName);	// Surface name

					//If no result in UI tree, create a new mechanical node.
					surfaceNode = new TreeNode();
					surfaceNode.Tag = surfaceNodeTag;
					// The tag fills in the node's display, so Tag must be set before
					// UpdateTreeNode is called.
					surfaceNodeTag.UpdateTreeNode(surfaceNode);

					surfaceListNode.Nodes.Add(surfaceNode);

					//Update the virtual controller.
					// Save PP Browser data to station if changed after last save time. 
					task.SaveMachiningDataStructure(surfaceListNode.Parent);
				}			

				//Create solution proc and instructions
				CreateSolution(surfaceNodeTag.SurfaceName, this.WizardData.MergedIntoOnePath, out solutionCopyProc, out solutionCopyPathProcs);
				// The solution tag wraps the solution procedure, not the path procedures; those
				// become child nodes below.
				NodeMachiningSurfaceSolution newSolutionNodeTag = new NodeMachiningSurfaceSolution(
					surfaceNodeTag.ControllerIndex, surfaceNodeTag.TaskIndex, surfaceNodeTag.PathViewListIndex,
					solutionCopyProc);

				//Update generation settings Name
				if (this.WizardData.PathGenerationSettings.Name.Length <= 0)
					this.WizardData.PathGenerationSettings.Name = newSolutionNodeTag.LgSurfaceSolutionProc.Path.Name;

				//Cache user input data
				newSolutionNodeTag.SetSolutionWizardData(this.WizardData);

				//Add new solution node to UI.
				solutionNode = new TreeNode();
				// The solution node's display comes from its tag, which also stores the wizard
				// data so the settings can be read back later.
				solutionNode.Tag = newSolutionNodeTag;
				newSolutionNodeTag.UpdateTreeNode(solutionNode);
				// Each path procedure from CreateSolution becomes a child of the solution node;
				// with merging on there is at most one.
				surfaceNode.Nodes.Add(solutionNode);

				//Update Solution nodes list members
				foreach (RsPathProcedure copyProcItem in solutionCopyPathProcs)
				{
					// Auto-configuration later casts these child tags to NodePathProcedure, so
					// every child of the solution node must carry one.
					NodePathProcedure copyNodeTag = new NodePathProcedure(
						surfaceNodeTag.ControllerIndex, surfaceNodeTag.TaskIndex, surfaceNodeTag.PathViewListIndex,
						copyProcItem);
					TreeNode copyProcNode = new TreeNode();
					copyProcNode.Tag = copyNodeTag;
					copyNodeTag.UpdateTreeNode(copyProcNode);
					solutionNode.Nodes.Add(copyProcNode);
				}

				//Add solution to schedule node.
				solutionNodeCopy = new TreeNode();
				// The schedule node gets a separate TreeNode that wraps the same solution tag,
				// since a TreeNode cannot have two parents.
				NodeScheduleSolution scheduleSolutionTag = new NodeScheduleSolution((NodeMachiningSurfaceSolution)solutionNode.Tag);
				solutionNodeCopy.Tag = scheduleSolutionTag;
				scheduleSolutionTag.UpdateTreeNode(solutionNodeCopy);

				// The schedule node is looked up by the same controller and task indexes as the
				// surface list.
				TreeNode scheduleNodeCopy = browserCtrl.GetScheduleNode(task.ControllerIndex, task.TaskIndex);
				scheduleNodeCopy.Nodes.Add(solutionNodeCopy);

				//Update the virtual controller.
				// Save PP Browser data to station if changed after last save time.
				task.SaveMachiningDataStructure(surfaceNode.Parent.Parent);
				// Saves from the grandparent of the surface node, which takes in both the surface
				// list and the schedule changes, then refreshes the schedule.
				task.UpdateSchedule();
				#endregion
			}
			catch(System.Exception myException)
			{
				// Rollback runs before UndoStepEnd in finally, so the tree and station changes
				// made so far are undone together.
				MainClass.UndoStepRollback();

				failedReason = ResManager.GetString("MSG_OUTPUT_CREATE_SOLUTION_FAILED") + ":"
					+ myException.Message + ". " + ResManager.GetString("MSG_TRY_AGAIN");
				solutionCreatOk = false;
			}
			finally
			{
				// Runs on both success and failure, closing the undo step opened before the try
				// block.
				MainClass.UndoStepEnd();
			}

			//After the wizard clicked solution generatioin finished, hide the form.
			if (solutionCreatOk == true)
			{
				// The form is hidden at once so the later stages run without the wizard on screen;
				// on failure it stays visible for a retry.
				this.Hide();
			}

			//Output the succeed message into output window
			if (solutionCreatOk == true)
			{
				MainClass.OutputLog(LogMessageSeverity.Information,
					((ProjectObject)_wizardData.Task).Name + ":",
					ResManager.GetString("MSG_OUTPUT_CREATE_SOLUTION_SUCCEED"));
			}
			else
			{
				MainClass.OutputLog(LogMessageSeverity.Error,
					((ProjectObject)_wizardData.Task).Name + ": Solution created failed.",
					failedReason);
			}

			#region 2. Auto configuration
			// Auto-configuration needs solutionNode, which exists only after a successful
			// creation.
			if (solutionCreatOk == true && _wizardData.AutoConfig == true)
			{
				// A solution with no path procedures has nothing to configure and only logs a
				// warning.
				if (solutionNode.Nodes.Count > 0)
				{
					undoStepName = UserMessage.GetUndoStepName(task.Task.Name, ResManager.GetString("Solution auto configuration"), solutionNode.Text);
					MainClass.UndoStepStart(undoStepName, false);
					try
					{
						// Paths are configured in tree order and each result is written back to
						// the path, its targets and its node's display.
						for (int j = 0; j < solutionNode.Nodes.Count; j++)
						{
							string undoStepName2 = UserMessage.GetUndoStepName(task.Task.Name, ResManager.GetString("Path auto configuration"), solutionNode.Nodes[j].Text);
							NodePathProcedure node = (NodePathProcedure)solutionNode.Nodes[j].Tag;

							// The first path that cannot be configured is marked Failed, recorded
							// in failedReason, and stops the loop, so later paths stay
							// unconfigured.
							if (AutoConfiguration.DoAutoConfig(node.LgPath.Path, true))
							{
								node.LgPath.PathStatus = ConfigurationStatus.OK;
								node.LgPath.SetAllTargetConfig(ConfigurationStatus.OK);
								node.UpdateTreeNode(solutionNode.Nodes[j]);

								MainClass.OutputLog(LogMessageSeverity.Information, undoStepName2, ResManager.GetString("_SUCCEED"));
							}
							else
							{
								node.LgPath.PathStatus = ConfigurationStatus.Failed;
								node.LgPath.SetAllTargetConfig(ConfigurationStatus.Failed);
								node.UpdateTreeNode(solutionNode.Nodes[j]);

	
								failedReason = undoStepName2 + " " + ResManager.GetString("_FAILED");
								autoConfigOk = false;
								// Leaving the loop keeps failedReason pointing at the first failed
								// path for the final message box.
								break;		//Exit the loop
							}
						}
					}
					catch (System.Exception autoConfigException)
					{
						// An exception undoes every configuration change made in this step, is
						// logged and clears autoConfigOk.
						MainClass.UndoStepRollback();

						MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + autoConfigException.Message);
						failedReason = undoStepName + " " + ResManager.GetString("_FAILED") + autoConfigException.Message;
						autoConfigOk = false;
					}
					finally
					{
						MainClass.UndoStepEnd();
					}
				}
				else	// No path procedure in the solution.
				{
					MainClass.OutputLog(LogMessageSeverity.Warning, ((ProjectObject)task.Task).Name + ": No path need to",
						"auto configuration.");
				}

				//Output the auto configuration result into output window.
				if (autoConfigOk == true)
				{
					MainClass.OutputLog(LogMessageSeverity.Information, ((ProjectObject)_wizardData.Task).Name + ":",
						ResManager.GetString("W_AutoConfigSuccessed"));
				}
				else
				{
					MainClass.OutputLog(LogMessageSeverity.Error, ((ProjectObject)_wizardData.Task).Name
						+ ": Auto configruation failed.", failedReason);
				}
			}
			#endregion

			#region 3. Synchronize to VC
			// Runs when the solution was created and auto-configuration did not report a failed
			// path, including when auto-configuration was turned off.
			if (solutionCreatOk == true && autoConfigOk == true && _wizardData.SyncToVC == true)
			{
				undoStepName = UserMessage.GetUndoStepName(_wizardData.Task.Name, _wizardData.MachiningSurfaceName,
					ResManager.GetString("W_SyncToVC"));
				MainClass.UndoStepStart(undoStepName, false);
				try
				{
					#region Sync before VC convert
					// The sync result is also stored on the task as its synchronized state.
					syncToVcOk = task.SyncTaskToVC();
					task.Synchronized = syncToVcOk;
					if (syncToVcOk == false)
					{
						failedReason = ResManager.GetString("W_SyncToVCFailed");
					}
					else
					{
						//If everything OK, then set the task active and show on plug-in title.
						Station station = Project.ActiveProject as Station;
						// After a successful sync this task becomes the station's active task,
						// with entry point main, the EntryPointExists attribute, and simulation
						// and visibility turned on.
						station.ActiveTask = task.Task;

						// Added EntryPointExists to indicate that the current active task has an entry point.
						task.Task.EntryPoint = "main";
						// The attribute is added on each successful sync of this task.
						task.Task.Attributes.Add("EntryPointExists", true);
						task.Task.Simulate = true;

						task.Task.Visible = true;
					}
					#endregion
				}
				catch(System.Exception myException)
				{
					MainClass.UndoStepRollback();

					failedReason = ResManager.GetString("W_SyncToVCFailed") + ":" + myException.Message;
					syncToVcOk = false;
				}
				finally
				{
					MainClass.UndoStepEnd();
				}

				//After Sync to VC finished, output succeed or failed messages.
				if (syncToVcOk == true)
				{
					MainClass.OutputLog(LogMessageSeverity.Information,
						((ProjectObject)_wizardData.Task).Name + ":",
						ResManager.GetString("W_SyncToVCSuccessed"));
				}
				else
				{
					MainClass.OutputLog(LogMessageSeverity.Error,
						((ProjectObject)_wizardData.Task).Name + ": Synchronize to VC failed.",
						failedReason);
				}
			}
			#endregion
		
			//Show the failed reason.
			if (solutionCreatOk == false || autoConfigOk == false || syncToVcOk == false)
			{
				// Only the last failure reason is shown, because each stage overwrites
				// failedReason.
				MessageBox.Show(failedReason, ResManager.GetString("PP_APPNAME"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Stopped before closing so the progress bar does not remain after the form goes away.
			MachiningPP.Common.ThreadedProgressPane.StopProgressBar();

			// After the wizard clicked solution generatioin finished, close the form, but don't dispose the wizard data.
			if (solutionCreatOk == true)
			{
				// OK is reported only when creation succeeded, even if configuration or sync
				// failed; otherwise DialogResult stays Cancel as set in the constructor.
				DialogResult = DialogResult.OK;
				this.Close();
			}
		}
		
		/// <summary>
		/// Closing runs FormClosing, which lets the open page clean up before the wizard data is
		/// dropped.
		/// </summary>
		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// After the wizard finished, create solution.
		/// </summary>
		/// <param name="moduleName">Module name.</param>
		/// <param name="MergedIntoOnePath">Merged into one path.</param>
		/// <param name="solutionProc">Return the solution procedure created.</param>
		/// <param name="solutionPathProcs">Return the solution path procedures created.</param>
		private void CreateSolution(string moduleName, bool MergedIntoOnePath,
			out RsPathProcedure solutionProc, out List<RsPathProcedure> solutionPathProcs)
		{
			// A separate wrapper for the same task, used for work object placement, RAPID name
			// checks, call instructions and the main module name.
			LgTask task = new LgTask(_wizardData.Task);

			// Create solution procedure then add it to virtual controller task.
			solutionProc = GeneratePathOnFace.CreatePathProcedure(_wizardData.Task,
				_wizardData.SolutionName, moduleName, 0);
			// The solution procedure lives in the module named after the surface and is marked for
			// synchronization.
			solutionProc.ModuleName = moduleName;
			solutionProc.Synchronize = true;

			// Stores the chosen application property name on the solution procedure's path data;
			// the same data is written again near the end of this method.
			LgPath lgSolutionPath = new LgPath(solutionProc);
			lgSolutionPath.ApplicationPropertyName = _wizardData.MachiningInfo.MachiningApplicationProperty;

			// Create pattern instructions.
			solutionPathProcs = new List<RsPathProcedure>();

			// Get the coordinate system of the current surface.
			Part part = _wizardData.MachiningSurface[0].Body.Parent as Part;

			// The pass array and curve part are replaced by GenerateCurves; the empty array keeps
			// the length check below safe if no passes come back.
			Pass[] passes = new Pass[0];
			Part machiningCurves = new Part();

			//Get the work object.
			DRAVEVIO.Robotics.RobotStudio.Stations.RsDataDeclaration wobj;

			//Check all work object.
			_wizardData.Task.DataDeclarations.TryGetDataDeclaration(_wizardData.ToolAndWobjInfo.WorkObject,
				out wobj);

			RsWorkObject workObject;

			//If there has no user work object then create a work object.
			bool userFramePossible = false;
			bool robotHold = false;
			RsMechanicalUnit mechanicalUnit =  null;
			// A new work object is created when the chosen name is not found or does not name a
			// work object.
			if ((!(wobj is RsWorkObject)) || wobj == null)
			{
				workObject = new RsWorkObject();
				string name = "Wobj_" + _wizardData.MachiningSurfaceName;
				// A RAPID name holds at most 32 characters: the cut leaves room for the "_" and
				// number the task adds; for example surface Face1 gives Wobj_Face1_1.
				if(name.Length > 28)
					name = name.Substring(0, 28);
				workObject.Name = _wizardData.Task.GetValidRapidName(name, "_", 1);
				_wizardData.ToolAndWobjInfo.WorkObject = workObject.Name;

				// By default, the work object is programmed not to use user frame.
				_wizardData.Task.DataDeclarations.Add(workObject);

				// If the part is stationary and is attached to the robot tool, 
				// set UserFrameProgrammed = false and put the part in the UserFrameMechanicalUnit
				task.GetRelationshipPartWithAttachment(part, out userFramePossible, out robotHold, out mechanicalUnit);
				// The attachment check returns whether a user frame is possible, whether the robot
				// holds the part, and which mechanical unit carries it.
				workObject.RobotHold = robotHold;
				if (userFramePossible)
				{
					workObject.UserFrameMechanicalUnit = mechanicalUnit.Name;
					workObject.UserFrameProgrammed = false;
				}

				// The object frame is placed on the part's global transform, so targets built on
				// this work object follow the part.
				workObject.ObjectFrame.GlobalMatrix = part.Transform.GlobalMatrix;

				// A part not held by the robot is attached to the work object, so moving the work
				// object moves the part with it.
				if (!workObject.RobotHold)
					part.Attach(workObject, false, Matrix4.Identity);
			}
			else
				workObject = (RsWorkObject)wobj;

			//Update the virtual controller & UI
			workObject.ModuleName = task.VcMainModuleName;
			workObject.Synchronize = true;

			// Get the working tool
			RsToolData workTool = (RsToolData)_wizardData.Task.DataDeclarations[_wizardData.ToolAndWobjInfo.ToolData];
			workTool.Synchronize = true;
			workTool.ModuleName = task.VcMainModuleName;

			// Caculate the approach and depart angle
			ToolType toolType = _wizardData.ToolAndWobjInfo.ToolType;
			Vector3 targetOffset = new Vector3(0, 0, 0);
			Vector3 endTargetOffset = new Vector3(0.003, 0, 0.003); ;
			Vector3 makeOffset = new Vector3(0, 0, 0);
			targetOffset.x = _wizardData.TargetAndPathInfo.TargetOffset_X;
			targetOffset.y = _wizardData.TargetAndPathInfo.TargetOffset_Y;
			// Target to the tool center, must offset the half of tool length.
			targetOffset.z = _wizardData.TargetAndPathInfo.TargetOffset_Z - _wizardData.ToolAndWobjInfo.ToolCompensation;

			// The three approach angles are packed into one vector as work, travel and spin angle
			// in x, y and z.
			makeOffset.x = _wizardData.TargetAndPathInfo.TargetWorkAngle;
			makeOffset.y = _wizardData.TargetAndPathInfo.TargetTravelAngle;
			makeOffset.z = _wizardData.TargetAndPathInfo.TargetSpinAngle;
			endTargetOffset.x = _wizardData.TargetAndPathInfo.EndTargetOffset_X;
			endTargetOffset.y = _wizardData.TargetAndPathInfo.EndTargetOffset_Y;
			endTargetOffset.z = _wizardData.TargetAndPathInfo.EndTargetOffset_Z;

			string approDepartStyle = _wizardData.TargetAndPathInfo.ApproachDepartStyle;

			double protectDistancePathStart = _wizardData.TargetAndPathInfo.ProtectDistancePathStart;
			double protectDistancePathEnd = _wizardData.TargetAndPathInfo.ProtectDistancePathEnd;
			PathConnectionType pathConnectionType = _wizardData.TargetAndPathInfo.PathConnectionType;

			bool optimizeSpeed = _wizardData.MachiningInfo.OptimizeSpeed;
			string speedHigh = _wizardData.MachiningInfo.MaxSpeedOnFace;
			string speedLow = _wizardData.MachiningInfo.MinSpeedOnFace;
			FCParameter machiningFCParameter = _wizardData.MachiningInfo.MachiningFCParameter;
			FCSpdChgParameter machiningFCSpdChgParameter = _wizardData.MachiningInfo.MachiningFCSpdChgParameter;

			//Get application property data
			ApplicationProperty applicationProperty = ApplicationProperty.GetApplicationProperty(
				_wizardData.Task, _wizardData.MachiningInfo.MachiningApplicationProperty);
			// A missing application property falls back to the default, so later checks on
			// RobotProcessType always have a value.
			if (applicationProperty == null)
				applicationProperty = ApplicationProperty.GetDefaultApplicationProperty();

			// Get tool base information
			Matrix4 robotLinkGlobalMatrix = Matrix4.Identity;
			Matrix4 robotTool0GlobalMatrix = Matrix4.Identity;
			Matrix4 tool0GlobalMatrix = workTool.Frame.GlobalMatrix;

			// Without a mechanism the robot link and tool0 matrices stay identity, and the tool
			// matrix is the one read above.
			if (_wizardData.Task.Mechanism != null)
			{
				//Update world tool base information
				robotLinkGlobalMatrix = _wizardData.Task.Mechanism.Transform.GlobalMatrix;

				// Update tool base information.
				// Get tool0 coordinate
				_wizardData.Task.ActiveTool = workTool;
				// Moving the robot home with the work tool active makes the tool0 and tool frames
				// read below correspond to the home pose.
				_wizardData.Task.JumpHome();

				//Get tool base global matrix
				RsToolData tool0 = (RsToolData)_wizardData.Task.DataDeclarations["tool0"];
				robotTool0GlobalMatrix = tool0.Frame.GlobalMatrix;
				tool0GlobalMatrix = workTool.Frame.GlobalMatrix;
			}

			// Create machining curves.
			GeneratePathOnFace.GenerateCurves(_wizardData.MachiningSurface,
				_wizardData.PathGenerationSettings,
				out passes, out machiningCurves);

			// Create the recover procedure for the speed change process type.
			if (applicationProperty.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg
				&& machiningFCSpdChgParameter.NonStopAllTime == false
				&& task.IsValidRapidNameNotInUse(machiningFCSpdChgParameter.RecoverFunName) == true)
			{
				// For the speed-change process, when not running non-stop and the recover name is
				// still free, an empty recover procedure is added and a call instruction is
				// created for it.
				RsPathProcedure pathProcedure = new RsPathProcedure(machiningFCSpdChgParameter.RecoverFunName);
				pathProcedure.Synchronize = true;
				pathProcedure.ModuleName = moduleName;
				pathProcedure.Visible = true;
				task.Task.PathProcedures.Add(pathProcedure);

				// The returned call instruction is not added to any procedure in this method.
				task.CreateProcedureCallInstruction(machiningFCSpdChgParameter.RecoverFunName);
			}

			// Machining instructions for CAPI
			if (passes != null && passes.Length > 0)
			{
				// For both machining process types the deactivate instruction is placed at index 0
				// and the calibrate instruction at index 1 of the solution procedure, ahead of the
				// procedure calls added at the end.
				if (applicationProperty.RobotProcessType == PpRobotProcess.RobotProcessType.Machining
					|| applicationProperty.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg)
				{
					// Add Deactivate instruction to the start of the solution procedure for CAPI mechining process type.
					GeneratePathOnFace.AddMachiningFCDeactInstruction(_wizardData.Task,
						solutionProc, 0);
					// Set Calibrate instruction to the start of the solution procedure for CAPI mechining process type.
					GeneratePathOnFace.AddMachiningFCCalibInstruction(_wizardData.Task,
						solutionProc, workTool.LoadData, 1);
				}

				// Start create procedures
				for (int passIndex = 0; passIndex < passes.Length; passIndex++)
				{
					// Each pass yields at most one path procedure and its target list; a null
					// procedure is skipped.
					RsPathProcedure pathProcedure = null;
					List<RsTarget> targetList = new List<RsTarget>();

					// Every pass uses the same work object, tool, offsets, angles and protection
					// distances; only the pass itself differs.
					GeneratePathOnFace.CreatePathOnCurve(_wizardData.Task, moduleName,
						applicationProperty, workObject,
						workTool, toolType, _wizardData.ToolAndWobjInfo.ToolIgnoreHoleLength,
						_wizardData.MachiningSurface, passes[passIndex],
						_wizardData.MachiningInfo.MachiningMaxTolerance,
						_wizardData.MachiningInfo.MachiningMaxAngle,
						targetOffset, makeOffset, approDepartStyle, protectDistancePathStart,
						protectDistancePathEnd,
						machiningFCParameter, machiningFCSpdChgParameter,
						_wizardData.SolutionIsLearning, _wizardData.PathGenerationSettings.OptimizeTargetsAtCorner,
						out pathProcedure, out targetList, endTargetOffset);

					//Add the procedure to the solutionProcedures and add solution instructions at below
					if (pathProcedure != null)
					{
						// The procedure is kept only when CreatePathOnCurve returned one, so
						// solutionPathProcs may hold fewer entries than there are passes.
						solutionPathProcs.Add(pathProcedure);

						// With automatic spin angle, the working point and range are set on the
						// path from the robot and tool matrices gathered above.
						if (_wizardData.TargetAndPathInfo.AutoCaculateSpinAngle == true)
						{
							LgPath lgPath = new LgPath(pathProcedure);
							lgPath.SetWorkingPointAndRange(0,
								_wizardData.TargetAndPathInfo.ToolAvailableMachiningAngle,
								robotLinkGlobalMatrix, tool0GlobalMatrix, robotTool0GlobalMatrix);
						}
						else	// _wizardData.TargetAndPathInfo.AutoCaculateSpinAngle = false;
						{
							#region Reverse oritention for special case
							// Without automatic spin, targets whose x angle is below -0.01 have
							// their spin angle turned by pi, but only when the tool type is the
							// enum's default value.
							foreach (RsTarget targetItem in targetList)
							{
								LgTarget lgTarget = new LgTarget(targetItem);
								Vector3 angleXYS = lgTarget.AngleXYS;

								// Example: with x at -1.0 and the default tool type, a spin of 0.2
								// becomes 0.2 + pi.
								if (angleXYS.x < -0.01		// Reversed value is 1.5708 * 2
									&& _wizardData.ToolAndWobjInfo.ToolType == default(ToolType))
								{
									//Reverse tool orientation
									angleXYS.z += System.Math.PI;
									lgTarget.SetAngleXYS(angleXYS);
								}
							}
							#endregion
						}
					}
				}
			}

			//Adjust speed
			if (solutionPathProcs.Count > 0)
			{
				// Extra targets are removed between procedures only for the two mini clipping
				// connection types; other types leave the procedures unchanged.
				if (pathConnectionType == PathConnectionType.MiniClipping)	// "Mini clipping"
					GeneratePathOnFace.RemoveExtraTargetAsMiniClipping(ref solutionPathProcs);
				else if (pathConnectionType == PathConnectionType.MiniClippingWithoutLifting)
					GeneratePathOnFace.RemoveExtraTargetAsMiniClippingWithoutLifting(ref solutionPathProcs);

				// The list is passed by ref above, so the speed adjustment works on the list as it
				// stands after clipping.
				if (optimizeSpeed)
				{
					//Adjust speed for path procedure
					double valueLow = double.Parse(speedLow.Substring(1));
					double valueHigh = double.Parse(speedHigh.Substring(1));

					//adjust viapoint speed for the path procedures.
					GeneratePathOnFace.AdjustProcViaPointSpeedInPath(
						solutionPathProcs.ToArray(), valueLow, valueHigh,
						_wizardData.MachiningInfo.ReverseOptimizedSpeed);
				}
			}

			//Merged into one path
			if (MergedIntoOnePath)
			{
				// With a single procedure there is nothing to merge.
				if (solutionPathProcs.Count > 1)
				{
					// All instructions are moved in order into the first procedure, so the merged
					// path runs the passes in the same order as before.
					RsPathProcedure firstProcedure = solutionPathProcs[0];
					for (int proIndex = 1; proIndex < solutionPathProcs.Count; proIndex++)
					{
						RsPathProcedure proceduer = solutionPathProcs[proIndex];

						//Add all instructions of procedure to the first procedure
						while (proceduer.Instructions.Count > 0)
						{
							// Always takes index 0 until the source is empty, which keeps the
							// original instruction order.
							RsInstruction instruction = proceduer.Instructions[0];
							proceduer.Instructions.Remove(proceduer.Instructions[0]);
							firstProcedure.Instructions.Add(instruction);
						}
					}

					//Delete the procedures except the first
					for (int proIndex = solutionPathProcs.Count - 1; proIndex > 0; proIndex--)
					{
						// Procedures are removed from the back so the indexes still to be visited
						// do not shift.
						_wizardData.Task.PathProcedures.Remove(solutionPathProcs[proIndex]);
						solutionPathProcs.RemoveAt(proIndex);
					}
				}
			}

			//Update solution path data
			LgPath compoundingPath = new LgPath(solutionProc);
			compoundingPath.ApplicationPropertyName = _wizardData.MachiningInfo.MachiningApplicationProperty;
			compoundingPath.IsLearningPath = _wizardData.SolutionIsLearning;
			compoundingPath.IsOptimizedPathAtCorner = _wizardData.PathGenerationSettings.OptimizeTargetsAtCorner;
			compoundingPath.PathGenerationSettings = _wizardData.PathGenerationSettings.ToString();
			compoundingPath.EndTargetOffset = new Vector3(
				_wizardData.TargetAndPathInfo.EndTargetOffset_X,
				_wizardData.TargetAndPathInfo.EndTargetOffset_Y,
				_wizardData.TargetAndPathInfo.EndTargetOffset_Z);

			//Update path data of each path procedure.
			foreach (RsPathProcedure pathProcedureItem in solutionPathProcs)
			{
				// Each remaining path procedure stores the settings used to build it, including
				// the generation settings as a string.
				LgPath path = new LgPath(pathProcedureItem);
				path.ApplicationPropertyName = _wizardData.MachiningInfo.MachiningApplicationProperty;
				path.IsLearningPath = _wizardData.SolutionIsLearning;
				path.IsOptimizedPathAtCorner = _wizardData.PathGenerationSettings.OptimizeTargetsAtCorner;
				path.PathGenerationSettings = _wizardData.PathGenerationSettings.ToString();
				path.EndTargetOffset = new Vector3(
					_wizardData.TargetAndPathInfo.EndTargetOffset_X,
					_wizardData.TargetAndPathInfo.EndTargetOffset_Y,
					_wizardData.TargetAndPathInfo.EndTargetOffset_Z);
			}

			//Add all path procedures into a solution procedure with a procedure call instruction.
			foreach (RsPathProcedure pathProcedureItem in solutionPathProcs)
			{
				// Calls are added after the deactivate and calibrate instructions, one per
				// remaining path procedure in list order.
				RsActionInstruction callInstruction = task.CreateProcedureCallInstruction(
					pathProcedureItem.Name);

				// A failed call creation is skipped, so the solution procedure can end up with
				// fewer calls than there are path procedures.
				if (callInstruction != null)
					solutionProc.Instructions.Add(callInstruction);
			}
		}
		#endregion

		#region == Private functions ==
		/// <summary>
		/// Refreshes the title, help text and buttons from _nowIndex and the current page; it must
		/// run after _currentPage is set and opened.
		/// </summary>
		private void UpdateUICtrls()
		{
			// Layout is suspended so the label and button changes are applied in one pass.
			SuspendLayout();

			// Title.
			int nowStep = _nowIndex + 1;
			// Shows the one-based step, for example index 2 gives step 3 of 7.
			this.Text = ResManager.GetString("W_WizardTitle") + nowStep + " - 7";
			_pageTitleLabel.Text = ((IWizardPage)_currentPage).GetPageTitle();

			// Description text.
			_DescriptionLabel.Text = ((IWizardPage)_currentPage).GetHelpDescription();

			// "Back" Button's status.
			if (_nowIndex > 0)
				_backButton.Enabled = true;
			else
				_backButton.Enabled = false;

			// "Next" Button's status.
			if (_nowIndex < 6)
				_nextButton.Enabled = true;
			else
				_nextButton.Enabled = false;

			// "Finish" button's status.
			if (_nowIndex >= 6)
				_finishButton.Enabled = _openThisPageIsOk;
			else
				_finishButton.Enabled = false;

			// "Cancel" button's status.
			_cancelButton.Enabled = true;

			// ResumeLayout(true) applies the layout at once, since the label sizes may have
			// changed with the new text.
			ResumeLayout(true);
		}
		#endregion

		/// <summary>
		/// Lets the open page clean up, then drops the data reference and sets the index to -1; the
		/// wizard data object itself is not disposed.
		/// </summary>
		private void WizardForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (_currentPage != null)
				((IWizardPage)_currentPage).CloseThisPage();

			_wizardData = null;
			_currentPage = null;
			_nowIndex = -1;
		}

		/// <summary>
		/// Marks the wizard as shown each time the form is activated; any exception is ignored.
		/// </summary>
		private void WizardForm_Activated(object sender, System.EventArgs e)
		{
			try
			{
				MainClass.IsWizardShowing = true;
			}
			catch
			{}
		}

		/// <summary>
		/// Clears the shown flag once the form has closed; any exception is ignored.
		/// </summary>
		private void WizardForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			try
			{
				MainClass.IsWizardShowing = false;
			}
			catch
			{}
		}
		#region Window Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only on explicit disposal, not from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base Form is disposed in every case.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._logoPicture = new System.Windows.Forms.PictureBox();
			this._DescriptionLabel = new System.Windows.Forms.Label();
			this._pageTitleLabel = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this._finishButton = new System.Windows.Forms.Button();
			this._backButton = new System.Windows.Forms.Button();
			this._nextButton = new System.Windows.Forms.Button();
			this._wizardPagesCtrl = new System.Windows.Forms.Panel();
			this._cancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._logoPicture)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _logoPicture
			// 
			this._logoPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._logoPicture.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.RSPP_logo_small;
			this._logoPicture.Location = new System.Drawing.Point(571, 3);
			this._logoPicture.Name = "_logoPicture";
			this._logoPicture.Size = new System.Drawing.Size(109, 30);
			this._logoPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this._logoPicture.TabIndex = 9;
			this._logoPicture.TabStop = false;
			this._logoPicture.Visible = false;
			// 
			// _DescriptionLabel
			// 
			this._DescriptionLabel.AutoSize = true;
			this._DescriptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._DescriptionLabel.Location = new System.Drawing.Point(3, 37);
			this._DescriptionLabel.Name = "_DescriptionLabel";
			this._DescriptionLabel.Size = new System.Drawing.Size(136, 13);
			this._DescriptionLabel.TabIndex = 2;
			this._DescriptionLabel.Text = "Description about this page";
			// 
			// _pageTitleLabel
			// 
			this._pageTitleLabel.AutoSize = true;
			this._pageTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._pageTitleLabel.Location = new System.Drawing.Point(2, 9);
			this._pageTitleLabel.Name = "_pageTitleLabel";
			this._pageTitleLabel.Size = new System.Drawing.Size(94, 24);
			this._pageTitleLabel.TabIndex = 1;
			this._pageTitleLabel.Text = "Page Title";
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this._logoPicture);
			this.panel1.Controls.Add(this._pageTitleLabel);
			this.panel1.Controls.Add(this._DescriptionLabel);
			this.panel1.Location = new System.Drawing.Point(1, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(680, 66);
			this.panel1.TabIndex = 1;
			// 
			// _finishButton
			// 
			this._finishButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._finishButton.BackColor = System.Drawing.SystemColors.Control;
			this._finishButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._finishButton.Location = new System.Drawing.Point(516, 519);
			this._finishButton.Name = "_finishButton";
			this._finishButton.Size = new System.Drawing.Size(80, 29);
			this._finishButton.TabIndex = 5;
			this._finishButton.Text = "Finish";
			this._finishButton.UseVisualStyleBackColor = false;
			this._finishButton.Click += new System.EventHandler(this._finishButton_Click);
			// 
			// _backButton
			// 
			this._backButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._backButton.BackColor = System.Drawing.SystemColors.Control;
			this._backButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._backButton.Location = new System.Drawing.Point(352, 519);
			this._backButton.Name = "_backButton";
			this._backButton.Size = new System.Drawing.Size(80, 29);
			this._backButton.TabIndex = 3;
			this._backButton.Text = "< Back";
			this._backButton.UseVisualStyleBackColor = false;
			this._backButton.Click += new System.EventHandler(this._backButton_Click);
			// 
			// _nextButton
			// 
			this._nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._nextButton.BackColor = System.Drawing.SystemColors.Control;
			this._nextButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._nextButton.Location = new System.Drawing.Point(434, 519);
			this._nextButton.Name = "_nextButton";
			this._nextButton.Size = new System.Drawing.Size(80, 29);
			this._nextButton.TabIndex = 4;
			this._nextButton.Text = "Next >";
			this._nextButton.UseVisualStyleBackColor = false;
			this._nextButton.Click += new System.EventHandler(this._nextButton_Click);
			// 
			// _wizardPagesCtrl
			// 
			this._wizardPagesCtrl.BackColor = System.Drawing.SystemColors.Control;
			this._wizardPagesCtrl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._wizardPagesCtrl.Location = new System.Drawing.Point(1, 72);
			this._wizardPagesCtrl.Name = "_wizardPagesCtrl";
			this._wizardPagesCtrl.Size = new System.Drawing.Size(680, 440);
			this._wizardPagesCtrl.TabIndex = 2;
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._cancelButton.BackColor = System.Drawing.SystemColors.Control;
			this._cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._cancelButton.Location = new System.Drawing.Point(598, 519);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(80, 29);
			this._cancelButton.TabIndex = 6;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.UseVisualStyleBackColor = false;
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// WizardForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(682, 553);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._wizardPagesCtrl);
			this.Controls.Add(this._finishButton);
			this.Controls.Add(this._backButton);
			this.Controls.Add(this._nextButton);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WizardForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "WizardForm";
			this.Activated += new System.EventHandler(this.WizardForm_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WizardForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WizardForm_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this._logoPicture)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
