/*
 * Keeps the path view's toolbar, and the dialogs opened from it, in step with the current path
 * selection. UpdateToolBar either locks every button except stop while an operation runs, or works
 * out each button's enabled state from the active list view, its active path item and the
 * mechanism type of the view's task. It then calls UpdatePathTargetViewStatus, which copies the
 * final button states onto each visible edit, create and configuration dialog and refreshes the
 * modify dialogs through UpdateDynamicModifyViewStatus. The _StopButtonActive flag set here also
 * gates the list-view event handlers, so list activation and selection events are ignored while
 * the stop button is showing. Buttons are found by string id through small helpers, either at the
 * top level of the command bar or inside a named popup.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Windows.Forms;
namespace DRAVEVIO.Robotics.RSPP.Machining
{
	namespace ToolWindows
	{
		public partial class PathView : UserControl
		{
			/// <summary>
			/// Switches between the stop-only layout used while an operation runs and the normal
			/// layout driven by the selection. Any exception from a button lookup or from the path
			/// model is caught and logged, not rethrown, so a failure leaves the buttons in
			/// whatever partial state had been reached by then.
			/// </summary>
			private void UpdateToolBar(bool ShowStopButtonOnly)
			{
				try
				{
					// The strip as a whole is enabled in both modes; only individual buttons are
					// turned on or off below.
					m_ToolStrip.Enabled = true;
					if (ShowStopButtonOnly)
					{
						// ItemView_SetViewActive and ItemView_ReActivateView read this flag and do
						// nothing while it is true.
						_StopButtonActive = true;
						SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_STOP", true);
						// Resets the shared StopOperation setting to false on entering the
						// stop-only layout; it lives in application settings, not in this control.
						ppSupport.AppSettings.StopOperation = false;
						SetEnableComandBarButtonById("PTH_TOOLBAR_SET_VIEW_CENTER", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_SELECT_ALL_PATHS", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_ENABLE_TOOL_INDICATOR", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_NEW_PATH", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_PROC_CALL", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_INSTRUCTION", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_TARGET", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_EXT_AXES", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_CHECK", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_SET", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_JUMP_TO", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_MOVE_TO", false);
						SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS", false);
						// Refresh makes the strip repaint straight away with the stop-only layout.
						m_ActiveConfigSetting.DisableControl();
						m_ToolStrip.Refresh();
					}
					else
					{
						// ActiveView may be null here; it is passed on as it is.
						m_ActiveConfigSetting.UpdateControl(ItemLists.ActiveView);
						if (ItemLists.ActiveView != null && ItemLists.ActiveView.ActivePathItem != null)
						{
							// When there is no active item the caption keeps whatever text it
							// already had.
							m_SelectedObjectName.Caption = ItemLists.ActiveView.ActivePathItem.ItemName;
						}
						// Both line-break characters become spaces so a multi-line item name fits
						// on the one-line toolbar label; for example "Path\r\nA" becomes "Path  A"
						// with two spaces.
						m_SelectedObjectName.Caption = m_SelectedObjectName.Caption.Replace('\r', ' ');
						m_SelectedObjectName.Caption = m_SelectedObjectName.Caption.Replace('\n', ' ');
						_StopButtonActive = false;
						SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_STOP", false);
						// task stays null when there is no active view, which later sends control
						// into the non-robot branch. ControllerIndex and TaskIndex pick the
						// controller and then the task within it.
						Station station = (Station)Project.ActiveProject;
						RsTask task = null;
						if (ItemLists.ActiveView != null)
						{
							task = station.Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];
						}
						SetEnableComandBarButtonById("PTH_TOOLBAR_SET_VIEW_CENTER", true);
						SetEnableComandBarButtonById("PTH_TOOLBAR_SELECT_ALL_PATHS", true);
						SetEnableComandBarButtonById("PTH_TOOLBAR_ENABLE_TOOL_INDICATOR", true);
						if (ItemLists.HasOpenViews)
						{
							SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS", true);
						}
						else
						{
							SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS", false);
						}
						// Because | binds tighter than &&, this reads ActiveView != null &&
						// (RangeSelected | SelectionIncludesItemFromPriorPath | ActivePathItem ==
						// null), so the flags are only read once a view exists. It covers range
						// selections, selections reaching into a prior path and having no active
						// item; in all of them every create and edit entry is disabled.
						if (ItemLists.ActiveView != null && ItemLists.ActiveView.RangeSelected | ItemLists.ActiveView.SelectionIncludesItemFromPriorPath | ItemLists.ActiveView.ActivePathItem == null)
						{
							SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_NEW_PATH", false);
							SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION", false);
							SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION", false);
							SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION", false);
							SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION", false);
							SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_PROC_CALL", false);
							SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_INSTRUCTION", false);
							SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_TARGET", false);
							SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_EXT_AXES", false);
							// Jump-to stays available for a multi-item selection as long as it
							// contains a target.
							if (ItemLists.ActiveView.SelectionNotIncludesTarget)
							{
								SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_JUMP_TO", false);
							}
							else
							{
								SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_JUMP_TO", true);
							}
							// Checking or setting configuration and move-to need targets, all of
							// them from the current path.
							if (ItemLists.ActiveView.SelectionIncludesItemFromPriorPath || ItemLists.ActiveView.SelectionNotIncludesTarget)
							{
								SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_CHECK", false);
								SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_SET", false);
								SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_MOVE_TO", false);
							}
							else
							{
								SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_CHECK", true);
								SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_SET", true);
								SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_MOVE_TO", true);
							}
						}
						else
						{
							// Reached when there is no active view, or when a single current-path
							// item is active. With | binding tighter than &&, jump-to and move-to
							// are on when either a Cartesian or a joint target is present, and off
							// when there is no view.
							if (ItemLists.ActiveView != null && ItemLists.ActiveView.ActivePathItem.HasTarget | ItemLists.ActiveView.ActivePathItem.HasJointTarget)
							{
								SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_JUMP_TO", true);
								SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_MOVE_TO", true);
							}
							else
							{
								SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_JUMP_TO", false);
								SetEnableComandBarButtonById("PTH_TOOLBAR_EXECUTE_MOVE_TO", false);
							}
							// A non-null task implies a non-null ActiveView, so the ActivePathItem
							// reads inside this branch only run when a view exists. Robot tasks
							// get the detailed creation rules below; any other mechanism, or no
							// view at all, takes the simpler else branch.
							if (task != null && task.Mechanism.MechanismType == MechanismType.Robot)
							{
								// A circular or via target allows no new item of any kind.
								if (ItemLists.ActiveView.ActiveItemIsCircOrViaTarget)
								{
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_NEW_PATH", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_PROC_CALL", false);
								}
								else if (ItemLists.ActiveView.AllButProcCanbeAdded)
								{
									_ = MainClass.BrowserToolWindow.Control.Controls[0];
									// In this case a new path can only be created after a path
									// divider item; machining instructions are off, while air,
									// absolute joint, action and procedure-call items can be
									// added.
									if (ItemLists.ActiveView.ActivePathItem.ItemType == (int)ppUserControls.PathItem.eType.PathDivider)
									{
										SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_NEW_PATH", true);
									}
									else
									{
										SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_NEW_PATH", false);
									}
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION", true);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION", true);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION", true);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_PROC_CALL", true);
								}
								else
								{
									// Remaining case: machining and action instructions can be
									// added unless the active item is an Approach, Depart or
									// ProcEnd instruction; air, absolute joint and procedure-call
									// items and new paths are off.
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_NEW_PATH", false);
									if (ItemLists.ActiveView.ActivePathItem.InstructionType == (int)ObjectLogic.LgTarget.e_InstructionType.Approach || ItemLists.ActiveView.ActivePathItem.InstructionType == (int)ObjectLogic.LgTarget.e_InstructionType.Depart || ItemLists.ActiveView.ActivePathItem.InstructionType == (int)ObjectLogic.LgTarget.e_InstructionType.ProcEnd)
									{
										SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION", false);
									}
									else
									{
										SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION", true);
									}
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION", false);
									if (ItemLists.ActiveView.ActivePathItem.InstructionType == (int)ObjectLogic.LgTarget.e_InstructionType.Approach || ItemLists.ActiveView.ActivePathItem.InstructionType == (int)ObjectLogic.LgTarget.e_InstructionType.Depart || ItemLists.ActiveView.ActivePathItem.InstructionType == (int)ObjectLogic.LgTarget.e_InstructionType.ProcEnd)
									{
										SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION", false);
									}
									else
									{
										SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION", true);
									}
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_PROC_CALL", false);
								}
								SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_INSTRUCTION", false);
								// Edit and configuration rights depend on the kind of item, tested
								// in order: a Cartesian target on the current path enables
								// everything, a joint target or a Rapid item enables only
								// instruction editing, and anything else, including any item from
								// a prior path, enables nothing.
								if (ItemLists.ActiveView.ActivePathItem.HasTarget && !ItemLists.ActiveView.ActivePathItem.PriorPath)
								{
									SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_CHECK", true);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_SET", true);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_INSTRUCTION", true);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_TARGET", true);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_EXT_AXES", true);
								}
								else if (ItemLists.ActiveView.ActivePathItem.HasJointTarget && !ItemLists.ActiveView.ActivePathItem.PriorPath)
								{
									SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_CHECK", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_SET", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_INSTRUCTION", true);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_TARGET", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_EXT_AXES", false);
								}
								else if (ItemLists.ActiveView.ActivePathItem.ItemType == (int)ppUserControls.PathItem.eType.Rapid && !ItemLists.ActiveView.ActivePathItem.PriorPath)
								{
									SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_CHECK", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_SET", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_INSTRUCTION", true);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_TARGET", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_EXT_AXES", false);
								}
								else
								{
									SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_CHECK", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_SET", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_TARGET", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_EXT_AXES", false);
								}
							}
							else
							{
								// Parsed as ActiveView != null && (RangeSelected |
								// ItemFromPriorPath). With no active view the else branch runs, so
								// absolute joint, action and procedure-call creation stay enabled
								// even then.
								if (ItemLists.ActiveView != null && ItemLists.ActiveView.RangeSelected | ItemLists.ActiveView.ItemFromPriorPath)
								{
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_NEW_PATH", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_PROC_CALL", false);
								}
								else
								{
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_NEW_PATH", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION", false);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION", true);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION", true);
									SetEnableComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_PROC_CALL", true);
								}
								// Outside the robot branch, editing and configuration are never
								// offered.
								SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_INSTRUCTION", false);
								SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_TARGET", false);
								SetEnableComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_EXT_AXES", false);
								SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_CHECK", false);
								SetEnableComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_SET", false);
							}
						}
					}
					// Must run after all button states are set, since the dialogs copy their
					// enabled state from the buttons; it runs in both layouts.
					UpdatePathTargetViewStatus();
				}
				catch (Exception ex)
				{
					// The message is the localized _FAILED text followed by the exception message.
					MainClass.OutputLog(LogMessageSeverity.Error, "Update tool bar", ResManager.GetString("_FAILED") + ex.Message);
				}
			}

			/// <summary>
			/// Update all target modify dialogs behind the Target ToolWindow.
			/// </summary>
			private void UpdateDynamicModifyViewStatus()
			{
				// Every visible modify dialog is first disabled and refreshed; only when a range
				// is selected is each one enabled and refreshed again, so a single-item selection
				// leaves them all disabled. With no ItemLists or no active view nothing is
				// touched. The log title carries the task name as a prefix, for example "T1:
				// Update dynamic modify view status" for a task named T1.
				string logTitle = "";
				if (ItemLists != null && ItemLists.ActiveView != null)
				{
					logTitle = logTitle + ItemLists.ActiveView.TaskName + ": ";
					logTitle += "Update dynamic modify view status";
					try
					{
						if (m_ModifyRcsPos != null && m_ModifyRcsPos.FormVisible)
						{
							m_ModifyRcsPos.Enabled = false;
							m_ModifyRcsPos.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
						}
						if (m_ModifyRcsRot != null && m_ModifyRcsRot.FormVisible)
						{
							m_ModifyRcsRot.Enabled = false;
							m_ModifyRcsRot.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
						}
						if (m_ModifyOffset != null && m_ModifyOffset.FormVisible)
						{
							m_ModifyOffset.Enabled = false;
							m_ModifyOffset.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
						}
						if (m_ModifyExtAxes != null && m_ModifyExtAxes.FormVisible)
						{
							m_ModifyExtAxes.Enabled = false;
							m_ModifyExtAxes.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
						}
						if (m_ModifyInterpolateExtAxes != null && m_ModifyInterpolateExtAxes.FormVisible)
						{
							m_ModifyInterpolateExtAxes.Enabled = false;
							m_ModifyInterpolateExtAxes.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
						}
						if (ItemLists.ActiveView.RangeSelected)
						{
							if (m_ModifyRcsPos != null && m_ModifyRcsPos.FormVisible)
							{
								m_ModifyRcsPos.Enabled = true;
								m_ModifyRcsPos.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
							}
							if (m_ModifyRcsRot != null && m_ModifyRcsRot.FormVisible)
							{
								m_ModifyRcsRot.Enabled = true;
								m_ModifyRcsRot.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
							}
							if (m_ModifyOffset != null && m_ModifyOffset.FormVisible)
							{
								m_ModifyOffset.Enabled = true;
								m_ModifyOffset.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
							}
							if (m_ModifyExtAxes != null && m_ModifyExtAxes.FormVisible)
							{
								m_ModifyExtAxes.Enabled = true;
								m_ModifyExtAxes.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
							}
							if (m_ModifyInterpolateExtAxes != null && m_ModifyInterpolateExtAxes.FormVisible)
							{
								m_ModifyInterpolateExtAxes.Enabled = true;
								m_ModifyInterpolateExtAxes.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
							}
						}
					}
					catch (Exception ex)
					{
						MainClass.OutputLog(LogMessageSeverity.Error, logTitle, ResManager.GetString("_FAILED") + ex.Message);
					}
				}
			}

			/// <summary>
			/// Mirrors the toolbar onto open dialogs: each visible dialog takes the enabled state
			/// of its matching popup button, so it has to be called after UpdateToolBar has set the
			/// buttons. Hidden or null dialogs are skipped. The modify dialogs have no button of
			/// their own; their state comes from the range selection in
			/// UpdateDynamicModifyViewStatus.
			/// </summary>
			private void UpdatePathTargetViewStatus()
			{
				if (m_EditInst != null && m_EditInst.FormVisible)
				{
					m_EditInst.Enabled = IsEnableOfComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_INSTRUCTION");
				}
				if (m_EditTarget != null && m_EditTarget.FormVisible)
				{
					m_EditTarget.Enabled = IsEnableOfComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_TARGET");
				}
				if (m_EditAxesValues != null && m_EditAxesValues.FormVisible)
				{
					m_EditAxesValues.Enabled = IsEnableOfComandBarButtonById("PTH_TOOLBAR_EDIT", "PTH_TOOLBAR_EDIT_EXT_AXES");
				}
				UpdateDynamicModifyViewStatus();
				if (m_SetRobConfForm != null && m_SetRobConfForm.FormVisible)
				{
					m_SetRobConfForm.Enabled = IsEnableOfComandBarButtonById("PTH_TOOLBAR_CONFIG", "PTH_TOOLBAR_CONFIG_SET");
				}
				if (m_CreateNewPath != null && m_CreateNewPath.FormVisible)
				{
					m_CreateNewPath.Enabled = IsEnableOfComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_NEW_PATH");
				}
				if (m_CreateMachiningInst != null && m_CreateMachiningInst.FormVisible)
				{
					m_CreateMachiningInst.Enabled = IsEnableOfComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION");
				}
				if (m_CreateAirInst != null && m_CreateAirInst.FormVisible)
				{
					m_CreateAirInst.Enabled = IsEnableOfComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION");
				}
				if (m_CreateAbsInst != null && m_CreateAbsInst.FormVisible)
				{
					m_CreateAbsInst.Enabled = IsEnableOfComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION");
				}
				if (m_CreateActionInst != null && m_CreateActionInst.FormVisible)
				{
					m_CreateActionInst.Enabled = IsEnableOfComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION");
				}
				if (m_CreateProcCall != null && m_CreateProcCall.FormVisible)
				{
					m_CreateProcCall.Enabled = IsEnableOfComandBarButtonById("PTH_TOOLBAR_CREATE", "PTH_TOOLBAR_CREATE_PROC_CALL");
				}
			}

			/// <summary>
			/// Sets a button that sits directly on the command bar. A missing id or a control that
			/// is not a CommandBarButton ends in an exception, which UpdateToolBar catches and
			/// logs.
			/// </summary>
			private void SetEnableComandBarButtonById(string Id, bool Enable)
			{
				CommandBarButton button = (CommandBarButton)m_ToolStrip.CommandBar.Controls[Id];
				button.Enabled = Enable;
			}

			/// <summary>
			/// Two-step lookup: the popup by PopUpId on the command bar, then the button by Id
			/// within that popup; the same exception behavior applies to either step.
			/// </summary>
			private void SetEnableComandBarButtonById(string PopUpId, string Id, bool Enable)
			{
				CommandBarPopup popup = (CommandBarPopup)m_ToolStrip.CommandBar.Controls[PopUpId];
				CommandBarButton button = (CommandBarButton)popup.Controls[Id];
				button.Enabled = Enable;
			}

			/// <summary>
			/// Reads back the state written by the popup overload of SetEnableComandBarButtonById,
			/// using the same two-step lookup.
			/// </summary>
			private bool IsEnableOfComandBarButtonById(string PopUpId, string Id)
			{
				CommandBarPopup popup = (CommandBarPopup)m_ToolStrip.CommandBar.Controls[PopUpId];
				CommandBarButton button = (CommandBarButton)popup.Controls[Id];
				return button.Enabled;
			}

			/// <summary>
			/// Picks out the ItemListView in question and activates it.
			/// </summary>
			/// <param name="sender">Sender of the event</param>
			/// <param name="e">Event info</param>
			private void ItemView_SetViewActive(object sender, EventArgs e)
			{
				// While the stop button is active, clicks that would switch the active list are
				// ignored, so the active view cannot change during a run. Otherwise the sender's
				// PathViewListIndex selects the list to activate and the target data views are
				// refreshed for it.
				if (!_StopButtonActive)
				{
					ppUserControls.ItemListView listView = (ppUserControls.ItemListView)sender;
					ItemLists.ActivateList(listView.PathViewListIndex);
					pvUpdateTargetDataViews();
				}
			}

			/// <summary>
			/// Adds the selection to the station selection collection unless the stop button is active.
			/// </summary>
			/// <param name="sender">Sender of the event</param>
			/// <param name="e">Event info</param>
			private void ItemView_ReActivateView(object sender, EventArgs e)
			{
				if (!_StopButtonActive)
				{
					// Uses the same stop-button gate as ItemView_SetViewActive before adding the
					// selection to the station.
					pvAddToStationSelectionCollection();
				}
			}

			/// <summary>
			/// Handles the event when an item in the path list is double clicked.
			/// Opens the edit instruction dialog for the active item.
			/// </summary>
			/// <param name="sender">Sender of the event</param>
			/// <param name="e">Event data of the path item</param>
			private void ItemView_ItemDoubleClick(object sender, PathLists.PathItemEventData e)
			{
				// The item comes from the active view, not from the event data; only the click
				// action is taken from e. A motion instruction with a Cartesian or joint target,
				// or a Rapid item, opens or refreshes the edit-instruction dialog; a motion
				// instruction without any target, and any other item, does nothing.
				ppUserControls.PathItem pathItem = ItemLists.ActiveView.ActivePathItem;
				if (e.Action == (int)ppUserControls.ItemListView.e_ItemClickAction.DoubleClick && pathItem.IsMotionInst)
				{
					if (pathItem.HasTarget || pathItem.HasJointTarget)
					{
						// Opening the dialog for the first time closes all other target views
						// first, so only the edit dialog is shown; when it is already open it is
						// just refreshed with the active view.
						if (!_ShowEditInst)
						{
							CloseAllTargetViews();
							_ShowEditInst = true;
							ShowEditInst();
						}
						m_EditInst.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
						return;
					}
				}
				else if (e.Action == (int)ppUserControls.ItemListView.e_ItemClickAction.DoubleClick && pathItem.ItemType == (int)ppUserControls.PathItem.eType.Rapid)
				{
					// Rapid items need no target check; they open or refresh the edit dialog the
					// same way.
					if (!_ShowEditInst)
					{
						CloseAllTargetViews();
						_ShowEditInst = true;
						ShowEditInst();
					}
					m_EditInst.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
				}
			}
		}
	}
}
