/*
 * Event handlers and helpers for the path view tool window, split across a partial class. A
 * right-click on a path item rebuilds the shared menu m_Menu, with entries chosen by the item
 * kind, the selection range and the configuration state. Target selection leads into
 * pvUpdateTargetDataViews. That method refreshes every shown editor form, mirrors the selection
 * into the station selection, draws the tool indicator and sets the station's active task, work
 * object and tool. Long operations are queued by StartOperation, which stores an id and starts a
 * timer whose tick runs the matching operation; a click while _StopButtonActive is set calls
 * pvStopOperation instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.PathLists;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
    public partial class PathView
    {

        #region Path list actions...

        /// <summary>
        /// Rebuilds m_Menu from scratch on every request and shows it at the mouse position. Each
        /// branch returns after showing its menu, so only one kind of menu is ever built: close
        /// entries for headers, distance presets for shifts, a lone jump entry for prior-path
        /// items, create entries plus select-this-path for path rows, and the full create, modify,
        /// config, jump, move, UCS, remove and delete set for everything else.
        /// </summary>
        void ItemView_ShowMenu(object r, PathItemEventData e)
        {
            m_Menu.Items.Clear();

            // No menu is shown while an undo step is open. The items were already cleared above,
            // so a stale menu from an earlier click cannot reappear either.
            if (MainClass.UndoStepIsInUndoStep()) return;

            PathItem ActiveItem = ItemLists.ActiveView.ActivePathItem;
            if ( e.Action == PathItemEventData.EAction.ShowPathHeaderMenu )
            {
                // The header menu is shown on the sender view, whereas every other branch shows
                // its menu on ItemLists.ActiveView.
                ItemListView ListView = (ItemListView)r;
                ToolStripMenuItem ms_Close = new ToolStripMenuItem ( ResManager.GetString("PTH_MENU_CLOSE_PATH") );
                ms_Close.Click += new System.EventHandler( mnuClosePath );
                m_Menu.Items.Add(ms_Close);

                // Close all is offered only when more than one path view is open; with a single
                // view it would do the same as Close.
                if (ItemLists.OpenViewCount > 1)
                {
                    ToolStripMenuItem ms_CloseAll = new ToolStripMenuItem ( ResManager.GetString("PTH_MENU_CLOSE_PATH_ALL"));
                    ms_CloseAll.Click += new System.EventHandler( mnuCloseAll );
                    m_Menu.Items.Add(ms_CloseAll);
                }
				m_Menu.Show(ListView, e.MousePosition);
                return;
            }
            else if ( e.Action == PathItemEventData.EAction.ShowShiftMenu )
            {
				string Txt;
                // An approach item gets the approach-distance wording, and any other instruction
                // type in this branch gets the departure wording.
                if ( ActiveItem.InstructionType == (int)LgTarget.e_InstructionType.Approach )
                    Txt = ResManager.GetString("PTH_MENU_SET_APP_DISTANCE") + ": ";
                else
                    Txt = ResManager.GetString("PTH_MENU_SET_DEP_DISTANCE") + ": ";

                // Adds one entry per preset in _AppDepOffsetArray, converted from SI into the
                // active length unit and followed by that unit's name. For example, a stored 0.01
                // shows as 10 with millimetres active. All entries share mnuConnector_Click, which
                // finds the preset through the entry's MergeIndex.
                for ( int Idx = 0; Idx < _AppDepOffsetArray.Length; Idx++ )
                {
                    ToolStripMenuItem ms_Connector = new ToolStripMenuItem ( Txt + m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(_AppDepOffsetArray[Idx]).ToString() + " " + m_LengthQuantity.ActiveMeasuringUnit.DisplayName.ToString() );
					ms_Connector.MergeIndex = Idx;
					ms_Connector.Click += new System.EventHandler(mnuConnector_Click);
					m_Menu.Items.Add(ms_Connector);
				}
                m_Menu.Show(ItemLists.ActiveView, e.MousePosition);
                return;
			}

            // If selected item from nested path !
            if ( ItemLists.ActiveView.ItemFromPriorPath && ActiveItem.IsMotionInst ||
                ItemLists.ActiveView.ActivePathItem.ItemType == PathItem.EItemType.ptPath && ItemLists.ActiveView.RangeSelected )
            {
                // && binds tighter than ||, so the condition reads as (prior-path item that is a
                // motion instruction) or (path row with a range selected). Either case gets only
                // the jump entry.
                ToolStripMenuItem ms_JumpTo = new ToolStripMenuItem ( ResManager.GetString("PTH_MENU_JUMP_TO") );
                ms_JumpTo.Click += new System.EventHandler( mnuJumpTo_Click );
                m_Menu.Items.Add(ms_JumpTo);
				m_Menu.Show(ItemLists.ActiveView, e.MousePosition);
				return;
			}

            // A path row gets the create entries first. Select-this-path is added only when the
            // next control in the list exists and is not itself a path row, meaning the path has
            // at least one item under it.
            if ( ItemLists.ActiveView.ActivePathItem.ItemType == PathItem.EItemType.ptPath )
            {
                ShowCreateMenu();

                int Idx = ItemLists.ActiveView.ActivePathItem.Index;
                PathItem ItemAfter = null;
                // The bounds check keeps Idx + 1 inside ItemList.Controls. Example: with 5
                // controls and the path row at index 4, Count 5 is not greater than 5, so
                // ItemAfter stays null and the select entry is left out.
                if ( ItemLists.ActiveView.ItemList.Controls.Count > Idx + 1 )
                    ItemAfter = ItemLists.ActiveView.ItemList.Controls[Idx + 1] as PathItem;
                if ( ItemAfter != null && ItemAfter.ItemType != PathItem.EItemType.ptPath )
                {
                    ToolStripMenuItem ms_SelectThisPath = new ToolStripMenuItem( ResManager.GetString("PTH_MENU_SELECT_THIS_PATH"));
                    ms_SelectThisPath.Click += new System.EventHandler(mnuSelectThisPath_Click);
                    m_Menu.Items.Add(ms_SelectThisPath);
                }

                m_Menu.Show(ItemLists.ActiveView, e.MousePosition);
                return;
            }
            else
            {
                // Any non-path item gets the create, modify and configuration entries in this
                // order, followed by entries that depend on the item type and on what the current
                // selection allows.
                ShowCreateMenu();
                ShowModifyMenu();
                ShowConfigMenu();

                // Procedure calls and instructions both get Jump to. Only instructions also get
                // Move to, and, when no range is selected, the set-target-reference-as-UCS entry.
                if (ActiveItem.ItemType == PathItem.EItemType.ptProcCall)
                {
                    // ----- Jump to call
                    ToolStripMenuItem ms_JumpTo = new ToolStripMenuItem(ResManager.GetString("PTH_MENU_JUMP_TO"));
                    ms_JumpTo.Click += new System.EventHandler(mnuJumpTo_Click);
                    m_Menu.Items.Add(ms_JumpTo);
                }

                else if (ActiveItem.ItemType == PathItem.EItemType.ptInstruction)
                {
                    // ----- Jump to call
                    ToolStripMenuItem ms_JumpTo = new ToolStripMenuItem(ResManager.GetString("PTH_MENU_JUMP_TO"));
                    ms_JumpTo.Click += new System.EventHandler(mnuJumpTo_Click);
                    m_Menu.Items.Add(ms_JumpTo);

                    // ----- Move to
                    ToolStripMenuItem ms_MoveTo = new ToolStripMenuItem(ResManager.GetString("PTH_MENU_MOVE_TO"));
                    ms_MoveTo.Click += new System.EventHandler(mnuMoveTo_Click);
                    m_Menu.Items.Add(ms_MoveTo);

                    // ----- Select as UCS
                    if (!ItemLists.ActiveView.RangeSelected)
                    {
                        ToolStripMenuItem ms_SetTargeAsUCS = new ToolStripMenuItem(ResManager.GetString("PTH_MENU_SET_TARGET_REF_AS_UCS"));
                        ms_SetTargeAsUCS.Click += new System.EventHandler(mnuSetTargetRefAsUCS_Click);
                        m_Menu.Items.Add(ms_SetTargeAsUCS);
                    }
                }

                // These two entries are appended last. Each appears only when the active view
                // reports that the current selection permits it.
                if (ItemLists.ActiveView.SelectionConfigurationCanBeRemoved)
                {
                    ToolStripMenuItem ms_RemoveConfig = new ToolStripMenuItem(ResManager.GetString("PTH_MENU_REMOVE_CONFIGURATION"));
                    ms_RemoveConfig.Click += new System.EventHandler(mnuRemoveConfigurationItem_Click);
                    m_Menu.Items.Add(ms_RemoveConfig);
                }
                if (ItemLists.ActiveView.SelectionCanBeDeleted)
                {
                    ToolStripMenuItem ms_Delete = new ToolStripMenuItem(ResManager.GetString("PTH_MENU_DELETE_ITEM"));
                    ms_Delete.Click += new System.EventHandler(mnuDeleteItem_Click);
                    m_Menu.Items.Add(ms_Delete);
                }

                m_Menu.Show(ItemLists.ActiveView, e.MousePosition);
            }
        }

        /// <summary>
        /// Adds a Configuration submenu holding Check and Set, but only for items that have no
        /// joint target and are not start/end procedure rows. Exceptions are logged rather than
        /// thrown, so the rest of the context menu is still shown.
        /// </summary>
        private void ShowConfigMenu()
        {
            // This name serves only as the error log title; no undo step is opened here.
            string UndoName = "";
            if (ItemLists.ActiveView != null) UndoName += ItemLists.ActiveView.TaskName + ": ";

            UndoName += "Show Form: Configuration menu";

            try
            {
                ToolStripMenuItem ms_Config = new ToolStripMenuItem(ResManager.GetString("PTH_TOOLBAR_CONFIG"));
                PathItem Item = ItemLists.ActiveView.ActivePathItem;
                
                // If target has joint coordinates: skip!
                if (!Item.HasJointTarget && Item.ItemType != PathItem.EItemType.ptStartEndProc)
                {
                    AddToConfigMenu(ms_Config, "PTH_TOOLBAR_CONFIG_CHECK");
                    AddToConfigMenu(ms_Config, "PTH_TOOLBAR_CONFIG_SET");
                }

                // When the item was skipped above, DropDownItems is empty and the parent entry is
                // not added, so the user never sees an empty submenu.
                if (ms_Config.DropDownItems.Count > 0)
                    m_Menu.Items.Add(ms_Config);
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, UndoName, ResManager.GetString("_FAILED") + e.Message);
            }
        }

        /// <summary>
        /// The resource id is also stored as the item's Name, which mnuConfigMenu_Click reads to
        /// pick the action. The ids passed here must therefore match the case labels there.
        /// </summary>
        private void AddToConfigMenu(ToolStripMenuItem Menu, string Id)
        {
            ToolStripMenuItem ms_Config2 = new ToolStripMenuItem(ResManager.GetString(Id));
            ms_Config2.Name = Id;
            ms_Config2.Click += new System.EventHandler(mnuConfigMenu_Click);
            Menu.DropDownItems.Add(ms_Config2);
        }

        /// <summary>
        /// Runs the chosen configuration action inside one undo step. Check queues the reach check
        /// through StartOperation. Set closes the target views, marks the robot configuration form
        /// as shown, shows it and fills it from ItemLists. An exception rolls the step back, and
        /// UndoStepEnd runs on every path that got past the null check.
        /// </summary>
        private void mnuConfigMenu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = (ToolStripMenuItem)sender;
            string Action = m.Name;

            // Removes the items of the shared menu; ItemView_ShowMenu rebuilds them on the next
            // request.
            m_Menu.Items.Clear();

            if (ItemLists.ActiveView == null)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Configuration menu", ResManager.GetString("_FAILED"));
                return;
            }

            // The name combines the task name with the action text and doubles as the log title on
            // failure.
            string UndoName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Configuration menu");
            MainClass.UndoStepStart(UndoName, false);
            try
            {
                switch ( Action )
                {
                    case "PTH_TOOLBAR_CONFIG_CHECK":
                            StartOperation("PTH_TOOLBAR_CONFIG_CHECK");
                        break;
                    case "PTH_TOOLBAR_CONFIG_SET":
                            // _ShowRobConfForm is set before ShowSetRobotConfigForm is called.
                            // UpdateControl then receives ItemLists and true when no range is
                            // selected.
                            CloseAllTargetViews();

                            _ShowRobConfForm = true;
                            ShowSetRobotConfigForm();
                            m_SetRobConfForm.UpdateControl(ItemLists, !ItemLists.ActiveView.RangeSelected, MainClass.PathTargetViewToolWindow);
                        break;
                }
            }
            catch (Exception exc)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, UndoName, ResManager.GetString("_FAILED") + exc.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }


        /// <summary>
        /// Toggles _AutoConficCalcOn and swaps the button image to match: image 0 when switched
        /// off, image 1 when switched on. il_ToolBar must therefore hold at least two images in
        /// that order.
        /// </summary>
        private void SetAutoConfigCalculation(CommandBarButton cmd)
        {
            Bitmap NewIcon;
            if (_AutoConficCalcOn)
            {
                _AutoConficCalcOn = false;
                NewIcon = (Bitmap)il_ToolBar.Images[0];
                cmd.Image = NewIcon;
            }
            else
            {
                _AutoConficCalcOn = true;
                NewIcon = (Bitmap)il_ToolBar.Images[1];
                cmd.Image = NewIcon;
            }
        }

        #endregion


        #region Shown forms and windows handling...

        /// <summary>
        /// Removes the tool indicator from the graphics, then disposes each target editor and
        /// create/modify form. The null checks skip any form that was never created.
        /// </summary>
        private void CleanUpUsedForms()
        {
            ToolIndicatorRemove();
            if (m_SetRobConfForm != null)
                m_SetRobConfForm.Dispose();
            if (m_EditInst != null) m_EditInst.Dispose();
            if (m_EditTarget != null) m_EditTarget.Dispose();
            if (m_EditAxesValues != null) m_EditAxesValues.Dispose();

            if (m_ModifyOffset != null) m_ModifyOffset.Dispose();
            if (m_ModifyRcsPos != null) m_ModifyRcsPos.Dispose();
            if (m_ModifyRcsRot != null) m_ModifyRcsRot.Dispose();
            if (m_ModifyExtAxes != null) m_ModifyExtAxes.Dispose();
            if (m_ModifyInterpolateExtAxes != null) m_ModifyInterpolateExtAxes.Dispose();

            if (m_CreateNewPath != null) m_CreateNewPath.Dispose();
            if (m_CreateMachiningInst != null) m_CreateMachiningInst.Dispose();
            if (m_CreateAirInst != null) m_CreateAirInst.Dispose();
            if (m_CreateAbsInst != null) m_CreateAbsInst.Dispose();
            if (m_CreateActionInst != null) m_CreateActionInst.Dispose();
            if (m_CreateProcCall != null) m_CreateProcCall.Dispose();
        }

        #endregion
		


		#region Miscellaneous events

		/// <summary>
		/// The item lists are laid out below the toolbar at the window's width only while
		/// _EnableReSize is set; other layout passes leave them where they are.
		/// </summary>
		void PathView_Layout(object sender, LayoutEventArgs e)
		{
			if ( _EnableReSize )
				ItemLists.Show(m_ToolStrip.Height, this.Width);
		}
		

        /// <summary>
        /// Any click in the item view while an operation is active stops that operation.
        /// </summary>
        void ItemView_AnyClick(object r, EventArgs e)
        {
            if (_StopButtonActive) pvStopOperation();
        }


        /// <summary>
        /// Selecting a target while an operation is active only stops the operation. The editors
        /// are refreshed only when no operation is active.
        /// </summary>
        void ItemView_TargetSelected(object r, EventArgs e)
        {
            if (_StopButtonActive) pvStopOperation();
            else
            {
                pvUpdateTargetDataViews();
            }
        }

        /// <summary>
        /// Public entry point that runs the same refresh a target selection triggers.
        /// </summary>
        public void UpdateTargetDataViews()
        {
            pvUpdateTargetDataViews();
        }

        /// <summary>
        /// The shared target view window is visible when at least one editor or create/modify flag
        /// is set, and hidden when all are false. The bool | evaluates every flag. The refresh
        /// below runs whether or not that window exists.
        /// </summary>
        public void pvShowOrHideShownWindows()
        {
            if (MainClass.PathTargetViewToolWindow != null)
            {
                MainClass.PathTargetViewToolWindow.Visible = _ShowEditInst | _ShowEditTarget |
                                                            _ShowEditAxesValues | _ShowRobConfForm |
                                                            _CreateProcCallShown | _CreateActionInstShown |
                                                            _CreateAbsInstShown | _CreateMachiningInstShown |
                                                            _CreateNewPathShown |
                                                            _ModifyOffsetShown | _ModifyRcsPosShown | _ModifyRcsRotShown |
                                                            _ModifyExtAxesShown | _ModifyInterpolateExtAxesShown | _CreateAirInstShown;
            }
            pvUpdateTargetDataViews();
        }

        // Updates all forms showing target data
        private void pvUpdateTargetDataViews()
        {
            // The Show* calls run unconditionally, before any check of the active item.
            // Afterwards, a valid item syncs the station selection, updates the toolbar, pushes
            // the active view into every shown form, and finally updates the tool indicator and
            // the station's active data. No view, no item and an invalid item all end the same
            // way: the toolbar is disabled and the axis values editor is reset.
            string UndoName = "";
            if (ItemLists.ActiveView != null) UndoName += ItemLists.ActiveView.TaskName + ": ";

            UndoName += "Update target data view";

            try
            {
                // target data
                ShowEditInst();
                ShowEditTarget();
                ShowEditAxesValues();
                ShowSetRobotConfigForm();

                // Create/Modify instructions
                ShowCreateProcCall();
                ShowCreateActionInst();
                ShowCreateAbsInst();

                ShowModifyOffset();
                ShowModifyRcsPos();
                ShowModifyRcsRot();
                ShowModifyExternalAxesValues();
                ShowModifyInterpolateExternalAxesValues();

                ShowCreateAirInst();
                ShowCreateMachiningInst();

                ShowCreateNewPath();

                if (ItemLists.ActiveView != null)
                {
                    PathItem Item = ItemLists.ActiveView.ActivePathItem;
                    if (Item != null)
                    {
                        if (Item.IsValid)
                        {
                            Item.SetMechanicalUnitActivationMode();
                            pvAddToStationSelectionCollection();
                            UpdateToolBar(false);
                            if (_ShowEditInst) m_EditInst.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                            if (_ShowEditTarget) m_EditTarget.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                            if (_ShowEditAxesValues) m_EditAxesValues.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);


                            // Unlike the other forms, the robot configuration form receives the
                            // whole ItemLists, plus true when no range is selected.
                            if (_ShowRobConfForm) m_SetRobConfForm.UpdateControl(ItemLists, !ItemLists.ActiveView.RangeSelected, MainClass.PathTargetViewToolWindow);

                            if (_CreateProcCallShown) m_CreateProcCall.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                            if (_CreateActionInstShown) m_CreateActionInst.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                            if (_CreateAbsInstShown) m_CreateAbsInst.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            if (_ModifyOffsetShown) m_ModifyOffset.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                            if (_ModifyRcsPosShown) m_ModifyRcsPos.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                            if (_ModifyRcsRotShown) m_ModifyRcsRot.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                            if (_ModifyExtAxesShown) m_ModifyExtAxes.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                            if (_ModifyInterpolateExtAxesShown) m_ModifyInterpolateExtAxes.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            if (_CreateAirInstShown) m_CreateAirInst.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                            if (_CreateMachiningInstShown) m_CreateMachiningInst.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            if (_CreateNewPathShown) m_CreateNewPath.UpdateControl(ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);

                            // The indicator and the station data are updated only after every form
                            // has received the item. UpdateStnActiveData opens its own undo step.
                            ToolIndicatorShow();
                            UpdateStnActiveData();
                        }
                        else
                        {
                            DisableToolBar();
                            if (_ShowEditAxesValues) m_EditAxesValues.ResetControl();
                        }
                    }
                    else
                    {
                        DisableToolBar();
                        if (_ShowEditAxesValues) m_EditAxesValues.ResetControl();
                    }
                }
                else
                {
                    DisableToolBar();
                    if (_ShowEditAxesValues) m_EditAxesValues.ResetControl();
                }
            }
            catch (Exception exc)
            {
                // Failures are logged under the task-prefixed name and swallowed, so one failing
                // form does not stop later selections from refreshing.
                MainClass.OutputLog(LogMessageSeverity.Error, UndoName, ResManager.GetString("_FAILED") + exc.Message);
            }
        }

        /// <summary>
        /// Replaces the station selection with the targets of the current list selection.
        /// Selection_ObjectAdded is detached while the selection is rebuilt, so the targets added
        /// here do not feed back and change the active index. It is attached again at the end;
        /// removing it first keeps a single subscription across repeated calls.
        /// </summary>
        private void pvAddToStationSelectionCollection()
        {
            Station station = (Station)Project.ActiveProject;
            // First remove listener for Selecttion_ObjectAddedd event
            station.Selection.ObjectAdded -= new SelectionEventHandler(Selection_ObjectAdded);

            // Clear any selected objects
            station.Selection.Clear();


            // Add target in selected item
            if (ItemLists.ActiveView != null && ItemLists.ActiveView.ActivePathItem != null)
            {
                PathItem Item = ItemLists.ActiveView.ActivePathItem;
                if (Item.IsValid)
                {
                    if (ItemLists.ActiveView.RangeSelected)
                    {
                        // For a range, every row from SelectedIndexMin to SelectedIndexMax
                        // inclusive is added if it is selected or marked and has a target.
                        // Example: min 2 and max 4 visit rows 2, 3 and 4, and any of them without
                        // a target is skipped.
                        for (int i = ItemLists.ActiveView.SelectedIndexMin; i <= ItemLists.ActiveView.SelectedIndexMax; i++)
                        {
                            PathItem RngItem = (PathItem)ItemLists.ActiveView.ItemList.Controls[i];
                            if ((RngItem.Selected | RngItem.Marked) && RngItem.HasTarget)
                                station.Selection.Add(RngItem.LgTarget.Target);
                        }
                    }
                    else
                    {
                        // A single item adds its target. If it has none, its joint target is added
                        // instead. An item with neither leaves the selection empty.
                        if (Item.HasTarget)
                            station.Selection.Add(Item.LgTarget.Target);
                        else if (Item.HasJointTarget)
                            station.Selection.Add(Item.JointTarget);
                    }
                }
            }

            // Add Selection_ObjectAdded event
            station.Selection.ObjectAdded += new SelectionEventHandler(Selection_ObjectAdded);
        }

        /// <summary>
        /// Makes the task that owns the active item's procedure the station's active task, and that
        /// procedure its active path procedure. For a motion instruction with a target it also sets
        /// the active work object and tool. All of this runs in an undo step that is rolled back on
        /// error and always ended.
        /// </summary>
        private void UpdateStnActiveData()
        {
            if (ItemLists.ActiveView == null)
                return;
            // A procedure without a parent has no task to activate, so the station is left
            // unchanged.
            if (ItemLists.ActiveView.ActivePathItem.PathProcedure.Parent == null)
                return;

            RsTask active_task = (RsTask)ItemLists.ActiveView.ActivePathItem.PathProcedure.Parent;
            string UndoName = "Update station";

            MainClass.UndoStepStart(UndoName, true);
            try
            {
                Station station = (Station)Project.ActiveProject;
                // The active task is set first because the procedure, work object and tool below
                // are all assigned through station.ActiveTask.
                station.ActiveTask = active_task;
                station.ActiveTask.ActivePathProcedure = ItemLists.ActiveView.ActivePathItem.PathProcedure;
                if (ItemLists.ActiveView.ActivePathItem.IsMotionInst && ItemLists.ActiveView.ActivePathItem.HasTarget)
                {
                    station.ActiveTask.ActiveWorkObject = ItemLists.ActiveView.ActivePathItem.LgTarget.Target.WorkObject;
                    station.ActiveTask.ActiveTool = ItemLists.ActiveView.ActivePathItem.Tool;
                }
            }
            catch (Exception e)
            {
                MainClass.UndoStepRollback();
                MainClass.OutputLog(LogMessageSeverity.Error, UndoName, ResManager.GetString("_FAILED") + e.Message);
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }


        /// <summary>
        /// Carries a selection made in the station back into the list. When exactly one object is
        /// selected, it is a target, and the active view finds it, that row becomes active. Any
        /// other selection, or a target the view does not hold (index -1), leaves the list
        /// unchanged.
        /// </summary>
        private void Selection_ObjectAdded(object sender, SelectionEventArgs e)
        {
            if (ItemLists.ActiveView != null)
            {
                Station stn = (Station)Project.ActiveProject;
                if (stn.Selection.Count == 1 && stn.Selection.SingleSelectedObject  is RsTarget)
                {
                    RsTarget Tg = (RsTarget)stn.Selection.SingleSelectedObject ;
                    int Idx = ItemLists.ActiveView.FindItemIndexByTarget(Tg);
                    if (Idx != -1)
                        ItemLists.ActiveView.ActiveIndex = Idx;
                }
            }
        }

        #endregion


        #region Tool indicator handling

        /// <summary>
        /// Shows a marker at the active item's target when the item has a target and the indicator
        /// is enabled; otherwise it removes the marker. An existing marker is only moved to the
        /// target's global matrix. Its shape is chosen once, at creation, and stays until
        /// ToolIndicatorRemove clears it.
        /// </summary>
        private void ToolIndicatorShow()
        {
            if (ItemLists.ActiveView.ActivePathItem.HasTarget && ToolIndicatorEnabled)
            {
                PathItem Item = ItemLists.ActiveView.ActivePathItem;
                RsTarget tg = Item.LgTarget.Target;

                if (m_ToolIndicator == null)
                {
                    if (Item.PathProcedure != null)
                    {
                        // The marker shape comes from the procedure's stored path generation
                        // settings, read as XML into PathGenerationSettings with DTD processing
                        // prohibited and no resolver.
                        LgPath LgProc = new LgPath(Item.PathProcedure);
                        PathGenerationSettings Settings = null;
                        try
                        {
                            XmlSerializer Reader = new XmlSerializer(typeof(PathGenerationSettings));
                            XmlReaderSettings ReaderSettings = new XmlReaderSettings();
                            ReaderSettings.DtdProcessing = DtdProcessing.Prohibit;
                            ReaderSettings.XmlResolver = null;
                            // Any failure while reading leaves Settings null, which selects the
                            // normal tool shape below.
                            using (XmlReader SettingsReader = XmlReader.Create(new System.IO.StringReader(LgProc.PathGenerationSettings), ReaderSettings))
                                Settings = (PathGenerationSettings)Reader.Deserialize(SettingsReader);
                        }
                        catch
                        {
                            // Unknown tool...
                            Settings = null;
                        }

                        if (Settings != null)
                        {
                            // Face-working tools get the face marker and every other tool type
                            // gets the side marker; all shapes use the same configured height.
                            if (Settings.ToolWOBJInfo.ToolType == ToolType.FaceWorking)
                                m_ToolIndicator = IndicatorObject.CreateIndicator_FaceTool(tg.Transform.GlobalMatrix, AppSettings.Global.TemporaryObjectSizes.SelectToolHeight);
                            else
                                m_ToolIndicator = IndicatorObject.CreateIndicator_SideTool(tg.Transform.GlobalMatrix, AppSettings.Global.TemporaryObjectSizes.SelectToolHeight);
                        }
                        else
                            m_ToolIndicator = IndicatorObject.CreateIndicator_NormalTool(tg.Transform.GlobalMatrix, AppSettings.Global.TemporaryObjectSizes.SelectToolHeight);
                    }
                    else
                        m_ToolIndicator = IndicatorObject.CreateIndicator_NormalTool(tg.Transform.GlobalMatrix, AppSettings.Global.TemporaryObjectSizes.SelectToolHeight);
                }
                else m_ToolIndicator.Position = tg.Transform.GlobalMatrix;
            }
            else ToolIndicatorRemove();
        }

        /// <summary>
        /// Removes the marker and nulls the field, so the next ToolIndicatorShow builds a new one.
        /// A second call does nothing.
        /// </summary>
        private void ToolIndicatorRemove()
        {
            if (m_ToolIndicator != null)
            {
                m_ToolIndicator.Remove();
                m_ToolIndicator = null;
            }
        }

        #endregion


        #region Misc

        /// <summary>
        /// Centres the graphic windows on the active item's target. When there is no target or an
        /// operation is active, it centres them on the active tool's frame instead, but only if the
        /// task's mechanism is a serial robot. The task is looked up by the active view's
        /// controller and task indices.
        /// </summary>
        private void SetViewCenterToTarget_ActiveTool()
        {
            if (ItemLists.ActiveView == null)
                return;
            if (ItemLists.ActiveView.ActivePathItem == null)
                return;
            Station station = (Station)Project.ActiveProject;
            RsTask MetTask = station.Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];

            if (ItemLists.ActiveView.ActivePathItem.HasTarget && !_StopButtonActive)
            {
                // Move viev to target position
                RsTarget tg = ItemLists.ActiveView.ActivePathItem.LgTarget.Target;
                Matrix4 Transform = tg.Transform.GlobalMatrix;
                Vector3 Position = Transform.Translation;
                SetViewCenter2(Position);
            }
            else
            {
                // Move viev to active tool TCP
                if (MetTask.Mechanism.MechanismType == MechanismType.SerialRobot)
                {
                    Vector3 Position = MetTask.ActiveTool.Frame.GlobalMatrix.Translation;
                    SetViewCenter2(Position);
                }
            }
        }


        /// <summary>
        /// Every graphic window that can take focus is centred on the position with the same 0.15
        /// argument; other windows are skipped.
        /// </summary>
        private void SetViewCenter2(Vector3 Position)
        {
            // Move viev to position
            foreach (DRAVEVIO.Robotics.RobotStudio.Environment.Window RsWindow in UIEnvironment.Windows)
            {
                // Is it a graphic window?
                if (RsWindow.Control is GraphicControl)
                {
                    GraphicControl GrControl = (GraphicControl)RsWindow.Control;
                    if (GrControl.CanFocus)
                        GrControl.ViewCenter(Position, 0.15F);
                }
            }
        }

        /// <summary>
        /// Returns the first graphic control in the environment's window list, or null when none is
        /// open.
        /// </summary>
        private GraphicControl GetGraphicControl()
        {
            // Return next available window
            foreach (DRAVEVIO.Robotics.RobotStudio.Environment.Window RsWindow in UIEnvironment.Windows)
            {
                // Is it a graphic window?
                if (RsWindow.Control is GraphicControl)
                {
                    GraphicControl GrControl = (GraphicControl)RsWindow.Control;
                    return GrControl;
                }
            }
            return null;
        }


        //Select all paths: _SelectPath_Click
        private void SelectAllOpenPaths()
        {
            // Selects the whole range in the active view, then refreshes the toolbar for that
            // selection.
            ItemListView ActiveView = ItemLists.ActiveView;
            ActiveView.SelecteAllRange();
            ItemView_UpdateToolbar();
        }

        #endregion



        #region Start operation methods

        /// <summary>
        /// Records the operation id and switches visible editors to range mode when several items
        /// are involved. It then calls UpdateToolBar with true, removes the tool indicator and
        /// starts _StartOperationTimer. The operation itself runs on the timer tick, after this
        /// handler has returned to the message loop.
        /// </summary>
        private void StartOperation(string OperationId)
        {
            if (ItemLists.ActiveView == null)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Start operation", ResManager.GetString("_FAILED"));
                return;
            }

            _StartOperationId = OperationId;

            // If any range selected: update editors for multiple select
            if (ItemLists.ActiveView.RangeSelected | _StartOperationId == "PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS")
            {
                // Only editors that exist and are currently visible are switched to range mode;
                // the bool | above evaluates both of its sides.
                if (m_EditTarget != null)
                {
                    if (m_EditTarget.FormVisible)
                        m_EditTarget.SetControlsAsRangeSelected();
                }
                if (m_EditAxesValues != null)
                {
                    if (m_EditAxesValues.FormVisible)
                        m_EditAxesValues.SetControlsAsRangeSelected();
                }
                if (m_EditInst != null)
                {
                    if (m_EditInst.FormVisible)
                        m_EditInst.SetControlsAsRangeSelected();
                }
            }

            // Lock operation
            UpdateToolBar(true);

            ToolIndicatorRemove();
            _StartOperationTimer.Start();
        }

        /// <summary>
        /// The timer is stopped first so each start runs its operation once. The operation runs
        /// only if _StopButtonActive is set when the tick arrives; otherwise the views are
        /// refreshed instead. An id without a case runs nothing but still updates the tree node
        /// status.
        /// </summary>
        private void _StartOperationTimer_Tick(object sender, EventArgs e)
        {
            if (ItemLists == null || ItemLists.ActiveView == null)
            {
                _StartOperationTimer.Stop();
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Start operation timer tick", ResManager.GetString("_FAILED"));
                return;
            }

            string UndoName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Start operation timer tick");

            try
            {
                _StartOperationTimer.Stop();
                if (_StopButtonActive)
                {
                    switch (_StartOperationId)
                    {
                        case "PTH_TOOLBAR_CONFIG_CHECK":
                            DoOperationCheckReach();
                            break;
                        case "PTH_TOOLBAR_EXECUTE_JUMP_TO":
                            DoOperationJumpToSelectedItems();
                            break;
                        case "PTH_TOOLBAR_EXECUTE_MOVE_TO":
                            DoOperationMoveToSelectedRange();
                            break;
                        case "PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS":
                            DoOperationSimulateOpenPaths();

                            break;
                    }
                    // ItemLists and its active view are checked again after the operation, before
                    // the opened path tree status is updated.
                    if (ItemLists != null && ItemLists.ActiveView != null)
                        ItemLists.ActiveView.UpdateOpenedPathTreeNodeStatus();
                }
                else
                {
                    pvUpdateTargetDataViews();
                }
            }
            catch (Exception exc)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, UndoName, ResManager.GetString("_FAILED") + exc.Message);
            }
        }


        /// <summary>
        /// Requests a stop by setting AppSettings.StopOperation, stops the simulator if it is
        /// running, and refreshes the tree status. Every exception is swallowed, so calling this
        /// from a click handler never throws.
        /// </summary>
        private void pvStopOperation()
        {
            try
            {
                AppSettings.StopOperation = true;
                if (Simulator.State == DRAVEVIO.Robotics.RobotStudio.Stations.SimulationState.Running)
                    Simulator.Stop();
                if (ItemLists != null && ItemLists.ActiveView != null)
                    ItemLists.ActiveView.UpdateOpenedPathTreeNodeStatus();
            }
            catch { }
        }

        #endregion


    }
}
