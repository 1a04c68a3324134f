/*
 * Hosts the path list views of the machining tool window and routes toolbar and context-menu
 * actions onto them. A path is loaded into, or cleared from, the ItemListView at its tree node's
 * PathViewListIndex. The _ControllerIndex field pins all open views to one controller, so opening
 * or closing a path from another controller first closes every view. The _Show/_Create/_Modify
 * flags record which editing panel occupies the path target tool window: CloseAllTargetViews
 * clears them, then the toolbar handler sets the one it shows. Most actions end with
 * pvUpdateTargetDataViews so the target panel matches the active list.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using DRAVEVIO.Robotics.Math;
using System.Drawing;

using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.EditForms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.Operations;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
	public partial class PathView : System.Windows.Forms.UserControl
	{
		#region "Public"
		/// <summary>
		/// Clears every panel flag, which CloseAllTargetViews relies on before a toolbar command
		/// sets exactly one again. A flag added to the class must be cleared here and also tested
		/// in CloseAllTargetViews, or it stays set across panel switches.
		/// </summary>
		public void DisableAllShownFlag()
		{
			_ShowEditInst = false;
			_ShowEditTarget = false;
			_ShowEditAxesValues = false;
			_ShowRobConfForm = false;

   
			_CreateProcCallShown = false;
			_CreateActionInstShown = false;
			_CreateAbsInstShown = false;
			_CreateMachiningInstShown = false;
			_CreateNewPathShown = false;
			_ModifyOffsetShown = false;
			_ModifyRcsPosShown = false;
			_ModifyRcsRotShown = false;
			_ModifyExtAxesShown = false;
			_ModifyInterpolateExtAxesShown = false;
			_CreateAirInstShown = false;
		}

		/// <summary>
		/// Resets the path target tool window before another panel is shown. If the window has been
		/// closed it is recreated, and bPathTargetShownBefore records whether any panel was open.
		/// The flags are then cleared, the data views refreshed with none set, and the default
		/// window title restored. A failure is logged rather than thrown, so the calling toolbar
		/// case still sets its flag and shows its panel.
		/// </summary>
		public void CloseAllTargetViews()
		{
			// The undo step name is prefixed with the active task; for a task named T1 it reads
			// "T1: Close all target view", and with no active view only the fixed text remains.
			string strAll="";
			if (ItemLists.ActiveView!=null)
			{
				strAll+=ItemLists.ActiveView.TaskName + ": ";
			}
			strAll+="Close all target view";
			MainClass.UndoStepStart(strAll, false);
			try
			{

				//If the PathTargetViewToolWindow is closed it is created
				if(MainClass.PathTargetViewToolWindow==null)
				{
					// Has to run before the Caption assignment below, which dereferences
					// PathTargetViewToolWindow.
					MainClass.AddPathTargetView();
				}
				// The snapshot has to be taken here, before DisableAllShownFlag clears the flags
				// it reads.
				if (_ShowEditInst||_ShowEditTarget||_ShowEditAxesValues||_ShowRobConfForm||
					_CreateProcCallShown||_CreateActionInstShown||_CreateAbsInstShown||_CreateMachiningInstShown||_CreateNewPathShown||_ModifyOffsetShown||_ModifyRcsPosShown||_ModifyRcsRotShown
					|| _ModifyExtAxesShown || _ModifyInterpolateExtAxesShown || _CreateAirInstShown)
				{
					bPathTargetShownBefore = true;
				}
				else
				{
					bPathTargetShownBefore = false;
				}

	
					
				DisableAllShownFlag();
				// Runs after the flags are cleared, so the refresh sees no panel as shown.
				pvUpdateTargetDataViews();

				MainClass.PathTargetViewToolWindow.Caption = ResManager.GetString("TW_TITLE_PATH_TARGET_VIEW");
			}
			catch(Exception ex)
			{
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error,strAll,ResManager.GetString("_FAILED")+ex.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}

		#endregion

		/// <summary>
		/// Dispatches toolbar commands by their id string. Each panel command first calls
		/// CloseAllTargetViews, which clears all flags, and then sets its own flag before showing
		/// its panel, so at most one panel flag is set afterwards. Ids not listed in the switch do
		/// nothing.
		/// </summary>
		private void cmd_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{

			try
			{
   
				switch (e.Id)
				{
					case "PTH_TOOLBAR_SET_VIEW_CENTER":
						SetViewCenterToTarget_ActiveTool();
						break;

					case "PTH_TOOLBAR_SELECT_ALL_PATHS":
						SelectAllOpenPaths();
						break;

					case "PTH_TOOLBAR_ENABLE_TOOL_INDICATOR":
						// Toggles the stored state, mirrors it on the button that raised the
						// event, and then lets ToolIndicatorShow act on the new value.
						ToolIndicatorEnabled =! ToolIndicatorEnabled;
						CommandBarButton buttonCtrl = sender as CommandBarButton;
						buttonCtrl.Checked = ToolIndicatorEnabled;
						ToolIndicatorShow();
						break;

					case "PTH_TOOLBAR_EDIT_INSTRUCTION":
						CloseAllTargetViews();
						_ShowEditInst = true;
						ShowEditInst();
						break;

					case "PTH_TOOLBAR_EDIT_TARGET":
						CloseAllTargetViews();
						_ShowEditTarget = true;
						ShowEditTarget(); 
						break;

					case "PTH_TOOLBAR_EDIT_EXT_AXES":
						CloseAllTargetViews();
						_ShowEditAxesValues = true;
						ShowEditAxesValues(); 
						break;

					case "PTH_TOOLBAR_CREATE_NEW_PATH":
						CloseAllTargetViews();
						_CreateNewPathShown = true;
						ShowCreateNewPath();
						break;

					case "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION":
						CloseAllTargetViews();
						_CreateMachiningInstShown = true;
						ShowCreateMachiningInst();
						break;

                    case "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION":
                        CloseAllTargetViews();
                        _CreateAirInstShown = true;
                        ShowCreateAirInst();
                        break;

					case "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION":
						CloseAllTargetViews();
						_CreateAbsInstShown = true;
						ShowCreateAbsInst();
						break;

					case "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION":
						CloseAllTargetViews();
						_CreateActionInstShown = true;
						ShowCreateActionInst();
						break;

					case "PTH_TOOLBAR_CREATE_PROC_CALL":
						CloseAllTargetViews();
						_CreateProcCallShown = true;
						ShowCreateProcCall();
						break;

					// The three configuration ids share one form. UpdateControl's second argument
					// is true when the active view has no range selected.
					case "PTH_TOOLBAR_CONFIG_ARM":
					case "PTH_TOOLBAR_CONFIG_WRIST":
					case "PTH_TOOLBAR_CONFIG_TOOL":
						CloseAllTargetViews();
						_ShowRobConfForm = true;
						ShowSetRobotConfigForm();
						m_SetRobConfForm.UpdateControl(ItemLists,!(ItemLists.ActiveView.RangeSelected),MainClass.PathTargetViewToolWindow);
						break;

					case "PTH_TOOLBAR_CONFIG_SET":
						CloseAllTargetViews();
						_ShowRobConfForm = true;
						ShowSetRobotConfigForm();
						m_SetRobConfForm.UpdateControl(ItemLists,!(ItemLists.ActiveView.RangeSelected),MainClass.PathTargetViewToolWindow);
						// With a single target rather than a range selected, the tool indicator is
						// redrawn, and the edit target panel is refreshed when its flag is set.
						if (!ItemLists.ActiveView.RangeSelected)
						{
							if (_ShowEditTarget)
							{
								m_EditTarget.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
							}
							ToolIndicatorShow();
						}
						break;

					// All four ids go to one method, and the id itself is the only value passed to
					// tell them apart.
					case "PTH_TOOLBAR_CONFIG_CHECK":
					case "PTH_TOOLBAR_EXECUTE_JUMP_TO":
					case "PTH_TOOLBAR_EXECUTE_MOVE_TO":
					case "PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS":
						StartOperation(e.Id);
						break;

					case "PTH_TOOLBAR_EXECUTE_STOP":
						pvStopOperation();
						break;
				}
			}
			catch (System.Exception ex)
			{
				MainClass.OutputLog(LogMessageSeverity.Error,e.Id,ResManager.GetString("_FAILED")+ex.Message);
			}
		}
		
   
		#region Open and close paths
		/// <summary>
		/// Loads the path procedure or surface solution held by the tree node into the list at the
		/// node's PathViewListIndex and makes that list active. A node from a controller other than
		/// the pinned one first closes all views, and the node's controller then becomes
		/// _ControllerIndex. The tool indicator is replaced by one shaped for the tool: a face or
		/// side indicator for surface solutions, chosen by the solution's ToolType, and a normal
		/// indicator otherwise.
		/// </summary>
		public void OpenPath(TreeNode SelectedNode)
		{
			// Resizing is held off while the list is refilled and switched back on once the new
			// list is shown.
			_EnableReSize = false;

			NodeBase selectedNodeBase = (NodeBase)SelectedNode.Tag;

			// A value of -1 means no controller is pinned yet. For example, with controller 0
			// pinned, a node from controller 1 logs a warning and closes every view, and then
			// controller 1 is pinned.
			if (_ControllerIndex != -1 && _ControllerIndex != selectedNodeBase.ControllerIndex)
			{
				MainClass.OutputLog(LogMessageSeverity.Warning,ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC")+":","Only path from the same controller can be opened at the same time.");
				CloseAllViews(false);
			}
			_ControllerIndex = selectedNodeBase.ControllerIndex;

			// The task is looked up only to name the undo step.
			Station stn = (Station)Project.ActiveProject;

			RsTask rsTask = stn.Irc5Controllers[selectedNodeBase.ControllerIndex].Tasks[selectedNodeBase.TaskIndex];
			String strUndoStepName = UserMessage.GetUndoStepName(rsTask.Name, "Open path");
			MainClass.UndoStepStart(strUndoStepName, true);

			try
			{
				NodeMachiningSurfaceSolution _tmpSurfaceSolution = null;

				// A path procedure node takes its surface solution from the parent group node when
				// that parent holds one; a surface solution node is used directly.
				if( selectedNodeBase is NodePathProcedure)
				{
   
					TreeNode TreeNode_PathProcedureGroup = SelectedNode.Parent;				
					if( TreeNode_PathProcedureGroup.Tag is NodeMachiningSurfaceSolution)
					{	
						_tmpSurfaceSolution = TreeNode_PathProcedureGroup.Tag as NodeMachiningSurfaceSolution;
					}				
				}
				else if( selectedNodeBase is NodeMachiningSurfaceSolution )
				{	
					_tmpSurfaceSolution = SelectedNode.Tag as NodeMachiningSurfaceSolution;
				}
				
				// The previous indicator is removed before m_ToolIndicator is replaced, so the old
				// one is not left in the station.
				ToolIndicatorRemove();
				if( _tmpSurfaceSolution != null)
				{

					ToolType _toolType = _tmpSurfaceSolution.GetSolutionWizardData().ToolAndWobjInfo.ToolType;
					if( _toolType == ToolType.FaceWorking)
					{
						m_ToolIndicator = IndicatorObject.CreateIndicator_FaceTool(Matrix4.Identity, AppSettings.Global.TemporaryObjectSizes.SelectToolHeight); 
					}
					else
					{
						m_ToolIndicator = IndicatorObject.CreateIndicator_SideTool(Matrix4.Identity, AppSettings.Global.TemporaryObjectSizes.SelectToolHeight);
   
					}
				}
				else
				{
					// Nodes without a surface solution, including procedures under another kind of
					// parent, get the normal tool indicator.
					m_ToolIndicator = IndicatorObject.CreateIndicator_NormalTool(Matrix4.Identity, AppSettings.Global.TemporaryObjectSizes.SelectToolHeight);
				}

				ItemListView myItemList;
				myItemList = ItemLists.List[selectedNodeBase.PathViewListIndex];
				
				// FillItemList runs before ActivateList and the data view refresh so that both see
				// the newly loaded items.
				myItemList.FillItemList(SelectedNode);
				ItemLists.ActivateList(selectedNodeBase.PathViewListIndex);
				pvUpdateTargetDataViews();	

				_EnableReSize = true;

				// Set to false while paths are open; ClosePath restores the option's default
				// value.
				RobotStudio.Options.SetValue("RobotStudio", "OutputWindow.ActivateOnError",false);
			}
			catch (System.Exception e1)
			{
				string s=e1.Message;
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error,strUndoStepName,ResManager.GetString("_FAILED")+s);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}

		

		/// <summary>
		/// Clears the list at the node's PathViewListIndex and hides the path view tool window. The
		/// controller check mirrors OpenPath, so a node from another controller first closes all
		/// views. EntryPointMode 2 makes CloseView ask the user before resetting a temporary entry
		/// point to main.
		/// </summary>
		public void ClosePath(TreeNode SelectedNode)
		{
			_EnableReSize = false;

			NodeBase selectedNodeBase = (NodeBase)SelectedNode.Tag;

			if (_ControllerIndex != -1 && _ControllerIndex != selectedNodeBase.ControllerIndex)
			{
				MainClass.OutputLog(LogMessageSeverity.Warning,ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC")+":","Only path from the same controller can be closed at the same time.");
				CloseAllViews(false);
			}
			_ControllerIndex = selectedNodeBase.ControllerIndex;

			Station stn = (Station)Project.ActiveProject;

			RsTask rsTask = stn.Irc5Controllers[selectedNodeBase.ControllerIndex].Tasks[selectedNodeBase.TaskIndex];
			String strUndoStepName = UserMessage.GetUndoStepName(rsTask.Name, "Close path");
			MainClass.UndoStepStart(strUndoStepName, true);

			try
			{
				CloseView(selectedNodeBase.PathViewListIndex, false, 2);

				if (MainClass.PathViewToolWindow != null)
				{
					MainClass.PathViewToolWindow.Visible = false;
				}
				// Lets the window process pending messages, including the hide, before the option
				// is restored.
				Application.DoEvents();
				Thread.Sleep(100);

				//Restore "RobotStudio.OutputWindow.ActivateOnError" to default
				object defaultValue = RobotStudio.Options.GetDefaultValue("RobotStudio", "OutputWindow.ActivateOnError");
				RobotStudio.Options.SetValue("RobotStudio", "OutputWindow.ActivateOnError", (bool)defaultValue);
						
						
			}
			catch (System.Exception e1)
			{
				string s=e1.Message;
				MainClass.UndoStepRollback();
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}
		#endregion

		/// <summary>
		/// Only delegates to CleanUpUsedForms.
		/// </summary>
		public void ResetControl()
		{
			CleanUpUsedForms();
		}

		public bool SetControlEnabled
		{
			set { this.Enabled = value; }
		}

		/// <summary>
		/// Holds only the flag. The toolbar toggle in cmd_ExecuteCommand calls ToolIndicatorShow
		/// after changing it; setting it elsewhere redraws nothing.
		/// </summary>
		public bool ToolIndicatorEnabled
		{
			get
			{
				return _toolIndicatorEnabled;
			}
			set
			{
				_toolIndicatorEnabled = value;
			}
		}

		/// <summary>
		/// Read-only view of the pinned controller; OpenPath and ClosePath treat -1 as none pinned.
		/// </summary>
		public int ControllerIndex
		{
			get
			{
				return _ControllerIndex;
			}
		}

		/// <summary>
		/// Re-reads every list through ItemLists.RefreshAll inside one undo step, which is rolled
		/// back if the refresh throws.
		/// </summary>
		public void RefreshAllViews()
		{
			string strAll="";
			if (ItemLists.ActiveView!=null)
			{
				strAll+=ItemLists.ActiveView.TaskName + ": ";
			}
			strAll+="Refresh all path views";
			MainClass.UndoStepStart(strAll, true);
			try
			{
				ItemLists.RefreshAll();
			}
			catch (Exception e1)
			{
				string s=e1.Message;
				MainClass.UndoStepRollback();
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}
		/// <summary>
		/// Runs a MoveTo operation over every item in the first list and reports whether it
		/// completed. List 0 is activated, all its items are marked and selected, and the run
		/// starts at item 0; an empty list returns true at once. A nonzero result or a stop request
		/// clears the program pointer, moves the active item to where the operation stopped and
		/// returns false. Otherwise the data views are refreshed and true is returned.
		/// </summary>
		public bool AutoConfigAllPathView()
		{

			ItemLists.ActivateList(0);
			

			if (ItemLists.ActiveView.ItemList.Controls.Count<=0) return true;
			ItemLists.ActiveView.ActiveIndex = 0;

			for (int i=0;i<ItemLists.ActiveView.ItemList.Controls.Count;i++)
			{
				PathItem item = (PathItem)ItemLists.ActiveView.ItemList.Controls[i];
				item.Marked=true;
				ItemLists.ActiveView.SelectedItems.Add(item.Index);
			}

			MoveTo myOperation = new MoveTo(ItemLists,4);

			int iResult = myOperation.PerformOperation();
			if (iResult!=0||AppSettings.StopOperation) 
			{
				_StopButtonActive=false;

				if (ItemLists!=null && ItemLists.ActiveView!=null)
				{
					ItemLists.ActiveView.ClearProgPointer();
					ItemLists.ActiveView.ActiveIndex=myOperation.ItemIndex;
				}
				return false;
			}
			pvUpdateTargetDataViews();
			return true;

			
		}

		#region "CommonEvents and methods"

		//Close all views
		public void CloseAllViews(bool UpdateStationGrapichs)
		{
			// A running operation is stopped before any list is cleared.
			if (_StopButtonActive)
			{
				pvStopOperation();
			}
			string strUndoStepName=UserMessage.GetUndoStepName(ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC"),"Close all path views");

			// One question covers all open tasks when any list has a temporary entry point. Yes
			// gives mode 1, which resets each list's entry point to main with no further prompts;
			// No, or no temporary entry point, leaves mode 0, which keeps them. The question is
			// asked before the undo step starts.
			int EntryPS = 0;

			if (ItemLists.TempEntryPointSet)
			{
				UserMessage myUserMessage = new UserMessage(ResManager.GetString("MSG_TEXT_ALL_OPEN_TASKS"),UserMessage.eType.ResetEntryPoint);
				DialogResult result=myUserMessage.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
				if (result==System.Windows.Forms.DialogResult.Yes) 
				{
					EntryPS=1;
				}
			}
			MainClass.UndoStepStart(strUndoStepName, true);

			try
			{
				// Only lists with open nodes are closed; CloseView repeats the same check.
				for (int i = 0; i < ItemLists.List.Count; i++)
				{
					if (ItemLists.List[i].HasOpenNodes)
					{
						CloseView(i, UpdateStationGrapichs, EntryPS);		
					}
				}
			}
			catch (Exception e1)
			{
				string s=e1.Message;
				MainClass.UndoStepRollback();
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}
		
		//Close view
		public void CloseView(int PathViewListIndex, bool UpdateStationGrapichs, int EntryPointMode)
		{
			// Clears one list and, depending on EntryPointMode, handles a temporary entry point: 0
			// leaves it, 1 sets it to main without asking, and any other positive value asks the
			// user for that task. A list with no open nodes is left untouched and no undo step is
			// started.
			string strUndoStepName=string.Empty;
			if (_StopButtonActive)
			{
				pvStopOperation();
			}
			ItemListView myItemList = ItemLists.List[PathViewListIndex] as ItemListView;
			if (myItemList.HasOpenNodes)
			{
				strUndoStepName="";
				if (ItemLists.ActiveView!=null)
				{
					strUndoStepName+=ItemLists.ActiveView.TaskName + ": ";
				}
				strUndoStepName += "Close path view";
				MainClass.UndoStepStart(strUndoStepName, true);

				try
				{
					_EnableReSize = false;

					// The indicator belongs to the active list, so it is removed only when that
					// list is the one being closed.
					if (myItemList.IsActive) ToolIndicatorRemove();
					myItemList.Clear(UpdateStationGrapichs, true);

					ItemLists.Show();

					pvUpdateTargetDataViews();

					_EnableReSize = true;

					//Set back to Rapids
					if (EntryPointMode>0 && myItemList.TempEntryPointSet)
					{
						// LgTask wraps the list's RsData; a null Task skips the reset.
						LgTask rap = new LgTask(myItemList.RsData);
						if (rap.Task!=null)
						{
							PpRsControllerInfo ppConInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(rap.Task.Parent as RsIrc5Controller);
							// The entry point is reset only while the task's controller is in
							// ready mode; otherwise the temporary entry point stays.
							if (ppConInfo.InReadyMode())
							{
								if(EntryPointMode == 1)
								{
									MainClass.myVc.SetEntryPointToMain(rap.Task);
								}
								else
								{
									UserMessage myUserMessage = new UserMessage(rap.Task.Name,UserMessage.eType.ResetEntryPoint);
									DialogResult result=myUserMessage.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
									if (result==System.Windows.Forms.DialogResult.Yes) 
									{
										MainClass.myVc.SetEntryPointToMain(rap.Task);
									}
								}
							}
						}
					}
				}
				catch (Exception e1)
				{
					string s=e1.Message;
					MainClass.UndoStepRollback();
					MainClass.OutputLog(LogMessageSeverity.Error,strUndoStepName,ResManager.GetString("_FAILED")+s);
				}
				finally
				{
					MainClass.UndoStepEnd();
				}
			}
		}

		/// <summary>
		/// Only calls ItemLists.Show; no list is cleared here.
		/// </summary>
		public void ItemListsClear()
		{
			ItemLists.Show();
		}
		
		/// <summary>
		/// Context menu handler that clears the menu and closes all views without updating station
		/// graphics. Its undo step encloses the ones that CloseAllViews and CloseView start.
		/// </summary>
		private void mnuCloseAll(object sender, System.EventArgs e)
		{
			m_Menu.Items.Clear();
			string strUndoStepName="";
			if (ItemLists.ActiveView!=null)
			{
				strUndoStepName+=ItemLists.ActiveView.TaskName + ": ";
			}
			strUndoStepName += "Close all";
			MainClass.UndoStepStart(strUndoStepName, false);

			try
			{
				CloseAllViews(false);
			}
			catch (Exception e1)
			{
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error,strUndoStepName,ResManager.GetString("_FAILED")+e1.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
         
		}
		
		/// <summary>
		/// Closes the list that opened the context menu, found through m_Menu.SourceControl.
		/// Station graphics are updated, and the user is asked per task about a temporary entry
		/// point (mode 2).
		/// </summary>
		private void mnuClosePath(object sender, System.EventArgs e)
		{
			string strUndoStepName="";
			if (ItemLists.ActiveView!=null)
			{
				strUndoStepName+=ItemLists.ActiveView.TaskName + ": ";
			}
				strUndoStepName += "Close path: " + (ItemLists.ActiveView!=null ? ItemLists.ActiveView.ActivePathItem.ItemName : "");
			MainClass.UndoStepStart(strUndoStepName, false);
			try
			{
				ItemListView myItemList = (ItemListView)m_Menu.SourceControl as ItemListView;
				CloseView(myItemList.PathViewListIndex, true, 2);
				m_Menu.Items.Clear();
			}
			catch (Exception e1)
			{
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error,strUndoStepName,ResManager.GetString("_FAILED")+e1.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}
#endregion

#region "Handling of hard approach and depart distances"

		/// <summary>
		/// Sets the active item's approach and depart distance to the offset chosen in the menu.
		/// Each menu item's MergeIndex is the index into _AppDepOffsetArray, so the menu items must
		/// be built with MergeIndex matching the array order; MergeIndex 2, for example, applies
		/// _AppDepOffsetArray[2].
		/// </summary>
		private void mnuConnector_Click(object sender, System.EventArgs e)
		{
			ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
			if (ItemLists.ActiveView==null)
			{
				MainClass.OutputLog(LogMessageSeverity.Error,ResManager.GetString("PATH_VIEW_NULL")+"Set approach/departing distance", ResManager.GetString("_FAILED"));
				return;
			}	
			string strUndoStepName= UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName,"Set approach/departing distance",ItemLists.ActiveView.ActivePathItem.ItemName+" To: "+_AppDepOffsetArray[menuItem.MergeIndex].ToString());
			
			MainClass.UndoStepStart(strUndoStepName, false);

			try
			{
				ItemLists.ActiveView.ActivePathItem.LgTarget.SetAppDepPoint(_AppDepOffsetArray[menuItem.MergeIndex], true);
				m_Menu.Items.Clear();
				// Assigning ActiveIndex its own value runs the property setter again for the same
				// item before the data views refresh.
				ItemLists.ActiveView.ActiveIndex = ItemLists.ActiveView.ActiveIndex;
				pvUpdateTargetDataViews();
			}
			catch (Exception ex)
			{
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error,strUndoStepName,ResManager.GetString("_FAILED")+ex.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}
		#endregion	
	
		#region "Handling of instructions"
		#region "Approach And Depart Instructions"
		/// <summary>
		/// Inserts an approach instruction into the active item's path procedure at its instruction
		/// index. The list is then rebuilt from the item's list index so the new entry appears. The
		/// menu is cleared before the null check, so it is cleared even when no view is active.
		/// </summary>
		private void mnuCreateApproachInst()
		{
			m_Menu.Items.Clear();
			if (ItemLists.ActiveView==null)
			{
				MainClass.OutputLog(LogMessageSeverity.Error,ResManager.GetString("PATH_VIEW_NULL")+"Add approach instruction", ResManager.GetString("_FAILED"));
				return;
			}	
			PathItem item = ItemLists.ActiveView.ActivePathItem;
			int iIndex = item.Index;
			string strUndoStepName=UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName,"Add approach instruction");
			MainClass.UndoStepStart(strUndoStepName, false);

			try
			{
				AddApproachInstruction(item.PathProcedure, item.InstructionIndex, 0.05);
				ItemLists.ActiveView.RefreshItemList(iIndex,false);
				pvUpdateTargetDataViews();
				MainClass.OutputLog(LogMessageSeverity.Information, strUndoStepName, ResManager.GetString("_SUCCEED"));
			}
			catch (Exception ex)
			{
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error,strUndoStepName,ResManager.GetString("_FAILED")+ex.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}

		}

		/// <summary>
		/// Counterpart of mnuCreateApproachInst: it inserts a departing instruction relative to the
		/// active item's instruction index and rebuilds the list from the same item index.
		/// </summary>
		private void mnuCreateDepartInst()
		{
			m_Menu.Items.Clear();
			if (ItemLists.ActiveView==null)
			{
				MainClass.OutputLog(LogMessageSeverity.Error,ResManager.GetString("PATH_VIEW_NULL")+"Add departing instruction", ResManager.GetString("_FAILED"));
				return;
			}	
			PathItem item = ItemLists.ActiveView.ActivePathItem;
			int iIndex = item.Index;
			string strUndoStepName=UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName,"Add departing instruction");
			MainClass.UndoStepStart(strUndoStepName, false);

			try
			{
				int InstructionPos = item.InstructionIndex;
				RsPathProcedure PathProcedure =item.PathProcedure;
				AddDepartInstruction(PathProcedure, InstructionPos, 0.05);
				ItemLists.ActiveView.RefreshItemList(iIndex,false);
				pvUpdateTargetDataViews();
				MainClass.OutputLog(LogMessageSeverity.Information,strUndoStepName,ResManager.GetString("_SUCCEED"));
			}
			catch (Exception ex)
			{
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error,strUndoStepName,ResManager.GetString("_FAILED")+ex.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}
		#endregion "approach and depart"

		#region "Convert instruction type"
		/// <summary>
		/// Converts the active item's instruction to an air instruction. Any RelatedIndex link is
		/// cleared on both sides before converting; for example, item 5 related to item 6 leaves
		/// both at -1. The process definition is requested with FlyBy true only when
		/// InstructionType is 8.
		/// </summary>
		private void mnuModifyConvertToAirInst()
		{
			if (ItemLists.ActiveView==null)
			{
				MainClass.OutputLog(LogMessageSeverity.Error,ResManager.GetString("PATH_VIEW_NULL")+"Convert to air instruction", ResManager.GetString("_FAILED"));
				return;
			}
			string strUndoStepName=UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName,"Convert to air instruction",ItemLists.ActiveView.ActivePathItem.ItemName);
			MainClass.UndoStepStart(strUndoStepName, false);

			try
			{
				// Here the menu is cleared only after the null check and the start of the undo
				// step.
				m_Menu.Items.Clear();
				PathItem myItem = ItemLists.ActiveView.ActivePathItem;
				PathItem relatedItem = null;
				if (myItem.RelatedIndex!=-1)
				{
					relatedItem = ItemLists.ActiveView.GetPathItemByIndex(myItem.RelatedIndex);
				}
				if (relatedItem!=null) relatedItem.RelatedIndex=-1;
				myItem.RelatedIndex = -1;

				bool FlyBy;
				if (myItem.InstructionType == (int)LgTarget.e_InstructionType.Approach)
				{
					FlyBy = true;
				}
				else
				{
					FlyBy = false;
				}

				ItemLists.ActiveView.GetPpProcessDefinitionByIndex(myItem.Index, FlyBy);
				LgPath path = new LgPath(myItem.PathProcedure);
				path.ConvertInstType(myItem.InstructionIndex, LgTarget.e_InstructionType.Air);
				myItem.UpdateMotionItem();
				// The scroll position is reset to the top before PositionPathItems lays the items
				// out again.
				ItemLists.ActiveView.AutoScrollPosition = new Point(0,0);
				ItemLists.ActiveView.PositionPathItems();
				pvUpdateTargetDataViews();
				MainClass.OutputLog(LogMessageSeverity.Information,strUndoStepName,ResManager.GetString("_SUCCEED"));
			}
			catch (Exception ex)
			{
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error,strUndoStepName,ResManager.GetString("_FAILED")+ex.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}

		/// <summary>
		/// Converts the active item to an approach instruction that refers to the next item's
		/// target. The two items are linked through RelatedIndex in both directions; item 3 and
		/// item 4, for example, each store the other's index. When there is no next item nothing is
		/// converted, but the item is still redrawn and success is logged.
		/// </summary>
		private void mnuModifyConvertToAppInst()
		{
			if (ItemLists.ActiveView == null)
			{
				MainClass.OutputLog(LogMessageSeverity.Error,ResManager.GetString("PATH_VIEW_NULL")+"Convert to approach instruction", ResManager.GetString("_FAILED"));
				return;
			}
			string strUndoStepName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName,"Convert to approach instruction",ItemLists.ActiveView.ActivePathItem.ItemName);
			MainClass.UndoStepStart(strUndoStepName, false);

			try
			{
				
				m_Menu.Items.Clear();
				PathItem myItem = ItemLists.ActiveView.ActivePathItem;
				PathItem nextItem = ItemLists.ActiveView.GetPathItemByIndex(myItem.Index+1);
				if (nextItem!=null)
				{
					//Get ProcessDefinition
					ItemLists.ActiveView.GetPpProcessDefinitionByIndex(myItem.Index, true);
					LgPath path = new LgPath(myItem.PathProcedure);
					path.ConvertInstType(myItem.InstructionIndex, LgTarget.e_InstructionType.Approach);
					myItem.LgTarget.ReferenceTarget = nextItem.LgTarget.Target;
					myItem.RelatedIndex = nextItem.Index;
					nextItem.RelatedIndex = myItem.Index;
				}
				myItem.UpdateMotionItem(false, false);
				ItemLists.ActiveView.PositionPathItems();
				pvUpdateTargetDataViews();
				MainClass.OutputLog(LogMessageSeverity.Information,strUndoStepName,ResManager.GetString("_SUCCEED"));
			}
			catch (Exception ex)
			{
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error,strUndoStepName,ResManager.GetString("_FAILED")+ex.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}

		}

		/// <summary>
		/// Converts the active item to a ProcVia instruction and redraws it. When the item's
		/// MotionType is 2, the previous item is also redrawn, with different UpdateMotionItem
		/// arguments.
		/// </summary>
		private void mnuModifyConvertToProcVia()
		{
			m_Menu.Items.Clear();
			if (ItemLists.ActiveView==null)
			{
				MainClass.OutputLog(LogMessageSeverity.Error,ResManager.GetString("PATH_VIEW_NULL")+ResManager.GetString("PTH_MENU_CONVERT_TO_PROCVIA_INSTRUCTION"), ResManager.GetString("_FAILED"));
				return;
			}
			PathItem myItem = ItemLists.ActiveView.ActivePathItem;
            string strUndoStepName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, ResManager.GetString("PTH_MENU_CONVERT_TO_PROCVIA_INSTRUCTION"), myItem.ItemName);
			MainClass.UndoStepStart(strUndoStepName, false);

			try
			{
				LgPath path = new LgPath(myItem.PathProcedure);
				path.ConvertInstType(myItem.InstructionIndex, LgTarget.e_InstructionType.ProcVia);
				myItem.UpdateMotionItem(false, false);
				if (myItem.MotionType == (int)MotionTypes.CircularMove)
				{
					PathItem myItemPrev = ItemLists.ActiveView.GetPathItemByIndex(myItem.Index-1);
					if (myItemPrev!=null)
					{
						myItemPrev.UpdateMotionItem(true,false);
					}
				}
				ItemLists.ActiveView.AutoScrollPosition = new Point(0,0);
				ItemLists.ActiveView.PositionPathItems();
				pvUpdateTargetDataViews();
			}
			catch (Exception ex)
			{
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error,strUndoStepName,ResManager.GetString("_FAILED")+ex.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}
		#endregion "convert type"

		#endregion

	}
}
