/*
 * Backs a tabbed tree browser over the station's robot controllers. Each tab page is tagged with a
 * controller index and holds a TreeView whose root nodes carry NodeTask tags. The lookup methods
 * walk down from GetTaskNode through the task, list, surface, solution and path levels, matching
 * by Tag type or by node Text, so every finder depends on that fixed nesting. The path actions
 * (open in the 3D view, auto-configure, reverse) each run inside an undo step that is rolled back
 * and logged on an exception and is always ended in a finally block. The remaining methods build a
 * settings editor from a path node and show it in the Properties tool window.
 */
using System;
using System.Collections;           // For ArrayList
using System.Collections.Generic;   // For List<>
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Xml.XPath;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using MachiningPP.Common;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;
// ARC

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
	public partial class PpBrowser : System.Windows.Forms.UserControl
	{
		#region Member Variables
	
		/// <summary>
		/// Records which PP item we have selected when user selects with ctrl & mouse
		/// </summary>
		private bool _bMultiSelectedPath;

		/// <summary>
		/// Records the current selected treenodes' begin
		/// </summary>
		private System.Windows.Forms.TreeNode _tnNowSelectedBegin;

		/// <summary>
		/// Records the current selected treenodes' end
		/// </summary>
		private System.Windows.Forms.TreeNode _tnNowSelectedEnd;

		/// <summary>
		/// Records the pre selected treenodes' begin
		/// </summary>
		private System.Windows.Forms.TreeNode _tnPreSelectedBegin;

		/// <summary>
		/// Records the pre selected treenodes' end
		/// </summary>
		private System.Windows.Forms.TreeNode _tnPreSelectedEnd;

		/// <summary>
		/// Records the color of all treenodes between begin and end
		/// </summary>
		private System.Collections.ArrayList _originPreSelectedTreeNodeColorList;

		/// <summary>
		/// Records the current select treenodes' list ( when Ctrl and mouse are pressed)
		/// </summary>
		private System.Collections.ArrayList _multiSelectedTreeNodeList;

		/// <summary>
		/// the tabControl
		/// </summary>
		private System.Windows.Forms.TabControl _tabContrl;

		/// <summary>
		/// The 3D path view placed in the path-view tool window. A new one is created only when
		/// that window's control is not named "PathView"; otherwise the existing one is reused.
		/// </summary>
		private PathView m_PathView;

		/// <summary>
		/// Designer component container; the context menu strip is created with it, so the strip is
		/// disposed along with the control's other components.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion		// Member Variables

		#region Properties

		/// <summary>
		/// Assumes a tab is selected and that its page holds the TreeView as its first control;
		/// every selection-based action below reads the node through this property.
		/// </summary>
		public System.Windows.Forms.TreeView ActiveTabView
		{
			get
			{
				return TabCtrl.SelectedTab.Controls[0] as TreeView;
			}
		}

		private DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard.WizardForm _wizardForm;
		
		private PpSyncIdentLabelList _syncIdentLabelList;
		public DRAVEVIO.Robotics.RSPP.Machining.ppSupport.PpSyncIdentLabelList SyncIdentLabelList
		{
			get	{ return _syncIdentLabelList; }
			set	{ _syncIdentLabelList = value; }
		}
		
		/// <summary>
		/// The tab control created in the constructor, with pages found later by their integer
		/// controller-index Tag.
		/// </summary>
		public TabControl TabCtrl
		{
			get{	return _tabContrl;	}
		}

		/// <summary>
		/// The treenodes that have been selected
		/// </summary>
		public ArrayList MultiSelectedTreeNodes
		{
			get{	return _multiSelectedTreeNodeList;	}
		}

		private System.Windows.Forms.ContextMenuStrip _contextMenu;

		#endregion		// Properties

		/// <summary>
		/// AddControllerTabs is called last, after the tab control has been added and both
		/// selection lists created, so it runs against a fully set-up control.
		/// </summary>
		public PpBrowser()
		{
			InitializeComponent();

			_contextMenu = new ContextMenuStrip( this.components );
			
			// The tab control fills the whole user control; the finders below expect each of its
			// pages to be tagged with a boxed int controller index.
			_tabContrl = new TabControl();
			_tabContrl.Dock = DockStyle.Fill;
			this.Controls.Add(_tabContrl);
			
			_originPreSelectedTreeNodeColorList = new ArrayList();
			_multiSelectedTreeNodeList = new ArrayList();
			
			AddControllerTabs();
		}
		#region Public Methods

		/// <summary>
		/// Returns the treenode for the specified Controller and Task
		/// By Calling this we can ignore changes to the structure of the TreeView
		/// </summary>
		/// <param name="controllerIndex"></param>
		/// <param name="taskIndex"></param>
		/// <returns></returns>
		public TreeNode GetTaskNode(int controllerIndex, int taskIndex)
		{
			// The unboxing cast requires every page's Tag to be a boxed int; an untagged page or
			// one tagged with another type makes this throw.
			foreach (TabPage tabPage in _tabContrl.TabPages)
			{
				if ((int)tabPage.Tag == controllerIndex)
				{
					//Find the tree view control (should be TabPage.Controls[0]);
					TreeView treeView = tabPage.Controls[0] as TreeView;

					// Only root nodes are searched. A root whose Tag is not a NodeTask is skipped,
					// and the first one whose TaskIndex matches wins.
					foreach (TreeNode tn in treeView.Nodes)
					{
						NodeTask nt = tn.Tag as NodeTask;
						if (nt != null && nt.TaskIndex == taskIndex)
							return tn;
					}
				}
			}

			// Null when no page has the controller index or no root node on that page carries the
			// task index.
			return null;
		}

		/// <summary>
		/// returns the template list node for the specified controller/task
		/// </summary>
		/// <param name="controllerIndex">index of the controller</param>
		/// <param name="taskIndex">index of the task</param>
		/// <returns></returns>
		public TreeNode GetTemplateListNode(int controllerIndex, int taskIndex)
		{
			// The controller/task pair must exist in the tree, because the task node is iterated
			// without a null check. Only its direct children are searched.
			TreeNode tnTask = GetTaskNode(controllerIndex, taskIndex);

			foreach (TreeNode tn in tnTask.Nodes)
			{
				// Direct cast: every child of the task node must carry a NodeBase Tag or this
				// throws, whereas the finders that use 'as' simply skip such children.
				NodeBase nb = (NodeBase)tn.Tag;
				if (nb is NodeTemplateList)
				{
					return tn;
				}
			}

			return null;
		}

		/// <summary>
		/// returns the ProcessType Template List Node for the specified controller/task
		/// </summary>
		/// <param name="controllerIndex">index of the controller</param>
		/// <param name="taskIndex">index of the task</param>
		/// <returns></returns>
		public TreeNode GetProcessTypeTemplateListNode(int controllerIndex, int taskIndex)
		{
			// Goes one level below the template list. The process-type, PGS and approach/depart
			// finders share this pattern and differ only in the tag type they match, returning the
			// first match or null.
			TreeNode tnTemplateList = GetTemplateListNode(controllerIndex, taskIndex);

			foreach (TreeNode tn in tnTemplateList.Nodes)
			{
				NodeBase nb = (NodeBase)tn.Tag;
				if (nb is NodeTemplateProcessTypeList)
				{
					return tn;
				}
			}

			return null;
		}
		
		/// <summary>
		/// returns the PGS Template List Node for the specified controller/task
		/// </summary>
		/// <param name="controllerIndex">index of the controller</param>
		/// <param name="taskIndex">index of the task</param>
		/// <returns></returns>
		public TreeNode GetPGSTemplateListNode(int controllerIndex, int taskIndex)
		{
			TreeNode tnTemplateList = GetTemplateListNode(controllerIndex, taskIndex);

			foreach (TreeNode tn in tnTemplateList.Nodes)
			{
				NodeBase nb = (NodeBase)tn.Tag;
				if (nb is NodeTemplateMachiningPGSList)
				{
					return tn;
				}
			}

			return null;
		}

		/// <summary>
		/// returns the Approach Depart Template List Node for the specified controller/task
		/// </summary>
		/// <param name="controllerIndex"></param>
		/// <param name="taskIndex"></param>
		/// <returns></returns>
		public TreeNode GetApproachDepartTemplateListNode(int controllerIndex, int taskIndex)
		{
			// Uses 'as', so a child with a non-NodeBase Tag is skipped instead of throwing.
			TreeNode tnTemplateList = GetTemplateListNode(controllerIndex, taskIndex);

			foreach (TreeNode tn in tnTemplateList.Nodes)
			{
				NodeBase nb = tn.Tag as NodeBase;
				if (nb is NodeTemplateApproachDepartList)
				{
					return tn;
				}
			}

			return null;
		}
		
		/// <summary>
		/// returns the calibration list node for the specified controller/task
		/// </summary>
		/// <param name="controllerIndex">index of the controller</param>
		/// <param name="taskIndex">index of the task</param>
		/// <returns></returns>
		public TreeNode GetCalibrationListNode(int controllerIndex, int taskIndex)
		{
			// Searches the task node's direct children by Tag type, like the surface-list and
			// schedule finders below.
			TreeNode tnTask = GetTaskNode(controllerIndex, taskIndex);

			foreach (TreeNode tn in tnTask.Nodes)
			{
				NodeBase nb = tn.Tag as NodeBase;
				if (nb is NodeCalibrationList)
				{
					return tn;
				}
			}

			return null;
		}

		/// <summary>
		/// returns the Surface List Node for the specified controller/task
		/// </summary>
		/// <param name="controllerIndex"></param>
		/// <param name="taskIndex"></param>
		/// <returns></returns>
		public TreeNode GetSurfaceListNode(int controllerIndex, int taskIndex)
		{
			TreeNode tnTask = GetTaskNode(controllerIndex, taskIndex);

			foreach (TreeNode tn in tnTask.Nodes)
			{
				NodeBase nb = tn.Tag as NodeBase;
				if (nb is NodeMachiningSurfaceList)
				{
					return tn;
				}
			}

			return null;
		}
		
		/// <summary>
		/// returns the schedule node for the specified controller/task
		/// </summary>
		/// <param name="controllerIndex"></param>
		/// <param name="taskIndex"></param>
		/// <returns></returns>
		public TreeNode GetScheduleNode(int controllerIndex, int taskIndex)
		{
			TreeNode tnTask = GetTaskNode(controllerIndex, taskIndex);

			foreach (TreeNode tn in tnTask.Nodes)
			{
				NodeBase nb = tn.Tag as NodeBase;
				if (nb is NodeSchedule)
				{
					return tn;
				}
			}

			return null;
		}

		/// <summary>
		/// returns the surface node with the specified name for the specified controller/task
		/// </summary>
		/// <param name="controllerIndex"></param>
		/// <param name="taskIndex"></param>
		/// <param name="surfaceName"></param>
		/// <returns></returns>
		public TreeNode GetSurfaceNodeByName(int controllerIndex, int taskIndex, string surfaceName)
		{
			// Exact, case-sensitive Text match among the surface list's children. With duplicate
			// names, the first child in tree order wins, and a task without a surface list gives
			// null.
			TreeNode tnSurfaceList = GetSurfaceListNode(controllerIndex, taskIndex);
			if (tnSurfaceList != null)
			{
				// Children of Surface List are Surface Nodes
				for (int i = 0; i < tnSurfaceList.Nodes.Count; i++)
				{
					if (tnSurfaceList.Nodes[i].Text == surfaceName)
					{
						return tnSurfaceList.Nodes[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// returns the solution Node for the specified solution
		/// </summary>
		/// <param name="controllerIndex"></param>
		/// <param name="taskIndex"></param>
		/// <param name="solutionName"></param>
		/// <returns></returns>
		public TreeNode GetSolutionNodeByName(int controllerIndex, int taskIndex, string solutionName)
		{
			// Searches two levels, surface and then solution. A solution name reused under two
			// surfaces therefore resolves to the node under the earlier surface.
			TreeNode tnSurfaceList = GetSurfaceListNode(controllerIndex, taskIndex);
			if (tnSurfaceList != null)
			{
				// Children of Surface List are Surface Nodes
				foreach(TreeNode tnSurface in tnSurfaceList.Nodes)
				{
					// Children of Surface Nodes are Solution Nodes
					foreach(TreeNode tnSolution in tnSurface.Nodes)
					{
						if (tnSolution.Text == solutionName)
						{
							return tnSolution;
						}
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// returns the Path Node for the specified path
		/// </summary>
		/// <param name="controllerIndex"></param>
		/// <param name="taskIndex"></param>
		/// <param name="pathName"></param>
		/// <returns></returns>
		public TreeNode GetPathNodeByName(int controllerIndex, int taskIndex, string pathName)
		{
			// Searches three levels: surface, the node under it, then that node's children. Any
			// third-level node with matching Text is returned, whatever its Tag.
			TreeNode tnSurfaceList = GetSurfaceListNode(controllerIndex, taskIndex);
			if (tnSurfaceList != null)
			{
				// Children of Surface List are Surface Nodes
				foreach(TreeNode tnSurface in tnSurfaceList.Nodes)
				{	
					// Children of Surface Nodes are Path Group Nodes
					foreach(TreeNode tnPGNode in tnSurface.Nodes)
					{
						// Children of Path Group Nodes are Path Nodes
						foreach(TreeNode tnPath in tnPGNode.Nodes)
						{
							if (tnPath.Text == pathName)
							{
								return tnPath;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// returns a copy of all temporary TreeNode paths settings in the solution
		/// </summary>
		/// <param name="controllerIndex"></param>
		/// <param name="taskIndex"></param>
		/// <returns></returns>
		public PathGenerationSettingsCollection DuplicateTempPathGenerationSettings(int controllerIndex, int taskIndex)
		{
			// Always returns a collection. With no surface list or no solution nodes, it comes
			// back empty rather than null.
			PathGenerationSettingsCollection PGSC = new PathGenerationSettingsCollection();
			
			TreeNode tnSurfaceList = GetSurfaceListNode(controllerIndex, taskIndex);
			if (tnSurfaceList != null)
			{
				foreach(TreeNode tnSurface in tnSurfaceList.Nodes)
				{
					foreach(TreeNode tn in tnSurface.Nodes)
					{
						// Ignore next level and go directly to its child nodes
						if (tn.Tag is NodeMachiningSurfaceSolution)
						{
							NodeMachiningSurfaceSolution nms = (NodeMachiningSurfaceSolution)tn.Tag;
							WizardData sd = nms.GetSolutionWizardData();
							// Parses the string form of the solution wizard's settings into the
							// PathGenerationSettings that is renamed and collected below.
							PathGenerationSettings PGS = PathGenerationSettings.FromString(sd.PathGenerationSettings.ToString());
			
							//	Retrieve the LgTask object
							Station station = (Station)Project.ActiveProject;
							RsIrc5Controller rsi = station.Irc5Controllers[controllerIndex];
							LgTask task = new LgTask(rsi.Tasks[taskIndex]);
			
							// The suffix starts at 0. For a solution node named S1, the loop tries
							// S1_0, then S1_1, S1_2 and so on, until the task reports that the
							// name is not in use.
							int nUniqueID = 0;
							string tempName = tn.Text + "_" + nUniqueID;
			
							// Make sure this new PGS name is UNIQUE, otherwise keep incrementing until it is
							while (!task.IsValidProcessParasSettingsTemplateNameNotInUse(tempName))
							{
								nUniqueID ++;
								tempName = tn.Text + "_" + nUniqueID;
							}
			
							PGS.Name = tempName;
			
							PGSC.PathGenerationSettingsList.Add(PGS);
						}
					}
				}
			}

			return PGSC;
		}

		/// <summary>
		/// Returns true if this PP has any Process Templates
		/// </summary>
		/// <param name="RsData"></param>
		/// <returns></returns>
		public bool HasProcessTemplates(PpRsData RsData)
		{
			// True only when the process type template list node exists and has at least one
			// child; the controller and task indices come from RsData.
			bool bTemplateFound = false;

			TreeNode tnTemplateList = GetProcessTypeTemplateListNode(RsData.ControllerIndex, RsData.TaskIndex);

			if (tnTemplateList != null)
			{
				if (tnTemplateList.Nodes.Count > 0)
				{
					bTemplateFound = true;
				}
			}

			return bTemplateFound;
		}

		/// <summary>
		/// Check whether some paths are open (path window is displaying.
		/// </summary>
		/// <param name="Node"></param>
		/// <returns></returns>
		public bool IsPathOpen(TreeNode Node)
		{
			// Direct cast: the Tag must be a NodeBase. A solution node counts as open when any
			// child is open per GetPathOpenValue, a path node is checked on its own, and any other
			// type gives false.
			NodeBase nodeBase = (NodeBase)Node.Tag;

			if (nodeBase is NodeMachiningSurfaceSolution)
			{
				// Stops at the first open child; a solution with no children gives false.
				for (int i = 0; i < Node.Nodes.Count; i++)
				{
					if (GetPathOpenValue(Node.Nodes[i]))
						return true;
				}
			}
			else if (nodeBase is NodePathProcedure)
			{
				return GetPathOpenValue(Node);
			}

			return false;
		}

		/// <summary>
		/// Check whether some paths are visible in path window.
		/// </summary>
		/// <param name="Node"></param>
		/// <returns></returns>
		public bool IsPathShown(TreeNode Node)
		{
			// Only solution nodes are examined; a path node passed directly returns false, unlike
			// in IsPathOpen.
			NodeBase nodeBase = (NodeBase)Node.Tag;

			if (nodeBase is NodeMachiningSurfaceSolution)
			{
				for (int i = 0; i < Node.Nodes.Count; i++)
				{
					if (GetPathShownValue(Node.Nodes[i]))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Opens selected treeview nodes in the 3D path view window
		/// </summary>
		public void OpenSelectedNodeInPathView()
		{
			// The path-view tool window is created on demand before the child windows are closed
			// and the undo step opens.
			if (MainClass.PathViewToolWindow == null)
				MainClass.AddPathView();

			// Close all childWindow in pathview and preview
			CloseAllChildWindow();

			// Requires a selected node in the active tab whose Tag is a NodeBase; its RsData
			// supplies the task whose name labels the undo step.
			NodeBase NodeCurrent = (NodeBase)ActiveTabView.SelectedNode.Tag;

			LgTask lightTask = new LgTask(NodeCurrent.RsData);

			string undoStepName = UserMessage.GetUndoStepName(lightTask.Task.Name, "Open path", ActiveTabView.SelectedNode.Text);

			// Undo protocol shared by every action here: start a step, roll back and log the
			// message on an exception, and always end the step in the outer finally, so a step is
			// never left open.
			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				try
				{
					// Replaces the tool window's content with a new PathView when a different
					// control is there. DoEvents lets pending window messages be processed for the
					// new control before OpenPath runs.
					if (MainClass.PathViewToolWindow.Control.Name != "PathView")
					{
						m_PathView = new PathView();
						MainClass.PathViewToolWindow.Control = m_PathView;
						System.Windows.Forms.Application.DoEvents();
					}
					m_PathView.OpenPath(ActiveTabView.SelectedNode);

					// The window is shown and activated only after OpenPath returns, so an
					// exception from OpenPath skips these lines and goes to the rollback.
					MainClass.PathViewToolWindow.Visible = true;
					MainClass.ActivateWindow(MainClass.PathViewToolWindow);
					m_PathView.IsActive = true;
					m_PathView.Visible = true;

					MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
				}
				catch (Exception e)
				{
					MainClass.UndoStepRollback();
					MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + e.Message);
				}
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}

		/// <summary>
		/// Opens multiselected treeview nodes in the 3D path view window
		/// </summary>
		public void OpenSelectedNodesInPathView(ArrayList multiSelectedTreeNodeList)
		{
			// Same flow as OpenSelectedNodeInPathView; the list only changes the undo step's
			// label.
			if (MainClass.PathViewToolWindow == null)
				MainClass.AddPathView();

			// Close all childWindow in pathview and preview
			CloseAllChildWindow();

			NodeBase NodeCurrent = (NodeBase)ActiveTabView.SelectedNode.Tag;
			LgTask lightTask = new LgTask(NodeCurrent.RsData);

			// Builds a space-separated label. For selected nodes A and B, the text is "A B " with
			// a trailing space.
			string strNodeNames = "";
			TreeNode tn;
			for(int i = 0; i < multiSelectedTreeNodeList.Count; i++)
			{
				tn = (TreeNode) multiSelectedTreeNodeList[i];
				strNodeNames += tn.Text + " ";
			}
			
			string undoStepName = UserMessage.GetUndoStepName(lightTask.Task.Name, "Open paths", strNodeNames);

			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				try
				{
					if (MainClass.PathViewToolWindow.Control.Name != "PathView")
					{
						m_PathView = new PathView();
						MainClass.PathViewToolWindow.Control = m_PathView;
						System.Windows.Forms.Application.DoEvents();
					}
					PpRsControllerInfo rs = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(NodeCurrent.ControllerIndex);
					// OpenPath receives the active tab's selected node, as in the single-node
					// method.
					m_PathView.OpenPath(ActiveTabView.SelectedNode);
					MainClass.PathViewToolWindow.Visible = true;
					MainClass.ActivateWindow(MainClass.PathViewToolWindow);
					m_PathView.IsActive = true;
					m_PathView.Visible = true;
					MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
				}
				catch (Exception e)
				{
					MainClass.UndoStepRollback();
					MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + e.Message);
				}
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}

		/// <summary>
		/// Determine if all paths are opened in a solution
		/// </summary>
		/// <param name="trSolution"></param>
		/// <returns></returns>
		public bool PathsAreAllOpenInSolution(TreeNode trSolution)
		{
			// Uses 'as', so a null or non-NodeBase Tag simply yields false.
			NodeBase nodeBase = trSolution.Tag as NodeBase;

			if (nodeBase is NodeMachiningSurfaceSolution)
			{
				int index = 0;
				// The loop leaves index at the first closed path, so reaching Count means none was
				// closed. With three paths where the second is closed, index stops at 1 and the
				// method returns false. A solution with no child paths returns true.
				for (; index < trSolution.Nodes.Count; index++)
				{
					if (!GetPathOpenValue(trSolution.Nodes[index]))
						break;
				}

				// All paths have been opened
				if (index >= trSolution.Nodes.Count)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Get the application property by application property name.
		/// </summary>
		/// <param name="ControllerIndex"></param>
		/// <param name="TaskIndex"></param>
		/// <param name="applicationPropertyName"></param>
		/// <returns></returns>
		public ApplicationProperty GetApplicationPropertyByName(int ControllerIndex, int TaskIndex, string applicationPropertyName)
		{
			//Process Type Template List, see NodeTemplateProcessTypeList.
			TreeNode trApplications = GetProcessTypeTemplateListNode(ControllerIndex, TaskIndex);

			// Matches by exact Text among the process type template nodes, then casts the chosen
			// node's Tag to NodeTemplateApplicationProperty, which throws if the Tag is another
			// type.
			if (trApplications != null && trApplications.Nodes.Count > 0)
			{
				int nodeIndex = -1;
				for (int i = 0; i < trApplications.Nodes.Count; i++)
				{
					if (trApplications.Nodes[i].Text == applicationPropertyName)
					{
						nodeIndex = i;
						break;
					}
				}

				if (nodeIndex < 0)
					return null;

				// Process Type Template Node Index, see NodeTemplateApplicationProperty.
				NodeTemplateApplicationProperty ntpProperty = (NodeTemplateApplicationProperty)trApplications.Nodes[nodeIndex].Tag;

				return ntpProperty.ApplicationProperty;
			}

			// Null when the process type template list node is missing or has no children.
			return null;
		}

		/// <summary>
		/// Auto configure path.
		/// </summary>
		/// <param name="tn"></param>
		public void pathAutoConfiguration(TreeNode tn)
		{
			// The Tag must be a NodePathProcedure whose LgPath supplies both the path and the task
			// named in the undo step.
			NodePathProcedure npp = tn.Tag as NodePathProcedure;
			LgTask lgTask = new LgTask(npp.LgPath.Task);

			// The progress bar starts before the undo step and is stopped in the same finally that
			// ends the step, so it is cleared even when an exception is caught.
			ThreadedProgressPane.StartProgressBar();

			string undoStepName = UserMessage.GetUndoStepName(npp.LgPath.Task.Name, "Auto path configuration", tn.Text);

			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				try
				{
					// DoAutoConfig's boolean picks the status: true marks the path and all its
					// targets OK, false marks them Bad. Both branches refresh the tree node and
					// end the step normally; only an exception rolls back.
					if (DRAVEVIO.Robotics.RSPP.Machining.PathGeneration.AutoConfiguration.DoAutoConfig(npp.LgPath.Path, true))
					{
						npp.LgPath.PathStatus = ConfigurationStatus.OK;
						npp.LgPath.SetAllTargetConfig(ConfigurationStatus.OK);

						npp.UpdateTreeNode(tn);

						MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
					}
					else
					{
						npp.LgPath.PathStatus = ConfigurationStatus.Bad;
						npp.LgPath.SetAllTargetConfig(ConfigurationStatus.Bad);

						npp.UpdateTreeNode(tn);

						// An unsuccessful configuration is logged at Information severity; only
						// exceptions are logged at Error.
						MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_FAILED"));
					}

				}
				catch (Exception e)
				{
					MainClass.UndoStepRollback();
					MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + e.Message);
				}
			}
			finally
			{
				MainClass.UndoStepEnd();

				ThreadedProgressPane.StopProgressBar();
			}
		}

		/// <summary>
		/// Reverse the path
		/// </summary>
		/// <param name="tn">path tree node</param>
		public void pathReverse(TreeNode tn)
		{
			// The Tag must be a NodePathProcedure. ReversePath changes the path first, then
			// UpdateTreeNode refreshes the node's display, and an exception in either rolls the
			// whole step back.
			NodePathProcedure npp = tn.Tag as NodePathProcedure;
			string undoStepName = UserMessage.GetUndoStepName(npp.LgPath.Task.Name, "Reverse path", tn.Text);

			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				try
				{
					npp.LgPath.ReversePath();

					npp.UpdateTreeNode(tn);

					MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
				}
				catch (Exception e)
				{
					MainClass.UndoStepRollback();
					MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + e.Message);
				}
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}

		/// <summary>
		/// Updates the Properties tool window with the TreeNode's properties
		/// </summary>
		public void UpdatePropertiesToolWindow()
		{
			// Does nothing unless the Properties tool window exists, is visible and holds at least
			// one control.
			System.Windows.Forms.TreeNode SelectedTreeNode = this.ActiveTabView.SelectedNode;
			if (MainClass.PropertiesToolWindow != null)
			{
				if (MainClass.PropertiesToolWindow.Visible)
				{
					MainClass.PropertiesToolWindow.Control.Visible = true;
					if (MainClass.PropertiesToolWindow.Control.Controls.Count > 0)
					{
						//Get the single Control loaded into that tool window, call UpdateCtrl on it
						var SelectedToolWindowControl = (SettingEditor)MainClass.PropertiesToolWindow.Control.Controls[0];
						// The cast above throws if the first control is not a SettingEditor, so
						// this check only guards against a null entry.
						if (SelectedToolWindowControl != null)
						{
							SelectedToolWindowControl.UpdateCtrl(SelectedTreeNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the process-template editor from the node and shows it. The Properties tool
		/// window must already exist, because it is used here and in the editor methods below
		/// without a null check.
		/// </summary>
		public void pathsolutionModifyProcessTemplate(TreeNode tn)
		{
			ModifyProcessTemplateEditor newTempEditor = new ModifyProcessTemplateEditor(tn);
			MainClass.PropertiesToolWindow.ShowSettingEditor(newTempEditor);
		}

		/// <summary>
		/// Same pattern for the approach/depart template editor.
		/// </summary>
		public void pathsolutionModifyApplyNewAppDepTemp( TreeNode tn )
		{
			ModifyApplyNewAppDepTempEditor AppDepEditor = new ModifyApplyNewAppDepTempEditor( tn );
			MainClass.PropertiesToolWindow.ShowSettingEditor( AppDepEditor );
		}

		/// <summary>
		/// Same pattern for the machining speed editor.
		/// </summary>
		public void pathsolutionModifyMachiningSpeed(TreeNode tn)
		{
			ModifyMachiningSpeedEditor modifyEd = new ModifyMachiningSpeedEditor(tn);
			MainClass.PropertiesToolWindow.ShowSettingEditor(modifyEd);
		}

		/// <summary>
		/// Same pattern for the machining force editor.
		/// </summary>
		public void pathsolutionModifyMachiningForce(TreeNode tn)
		{
			ModifyMachiningForceEditor modifyEd = new ModifyMachiningForceEditor(tn);
			MainClass.PropertiesToolWindow.ShowSettingEditor(modifyEd);
		}

		/// <summary>
		/// Same pattern for the tool compensation editor.
		/// </summary>
		public void pathsolutionModifyToolCompensation(TreeNode tn)
		{
			ModifyMachiningToolCompensationEditor modifyEd = new ModifyMachiningToolCompensationEditor(tn);
			MainClass.PropertiesToolWindow.ShowSettingEditor(modifyEd);
		}

		/// <summary>
		/// Same pattern for the tool working range editor.
		/// </summary>
		public void pathsolutionModifyToolWorkRange(TreeNode tn)
		{
			ModifyMachiningToolWorkingRangeEditor modifyEd = new ModifyMachiningToolWorkingRangeEditor(tn);
			MainClass.PropertiesToolWindow.ShowSettingEditor(modifyEd);
		}
		#endregion		// Public Methods
	}
}
