/*
 * Hosts the edit panels of the path view: each of five show methods opens, shows again or hides
 * one panel inside the shared path-target tool window. The choice depends on a _...Shown flag and
 * on the active list view. On first use a panel is created at the mouse position, its Apply,
 * Cancel and Disposed events are wired to the handlers here, and it is bound to the active view.
 * Each Apply handler walks the selected index range of ItemLists.ActiveView and writes the entered
 * values into the qualifying items. It then refreshes the target data views, all inside one undo
 * step that is rolled back on any exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.EditForms;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
	public partial class PathView : UserControl
	{
		#region "FormModifyRcsPos"

		/// <summary>
		/// Show form for modifying the position of an target in the rcs.
		/// </summary>
		private void ShowModifyRcsPos()
		{
			// The task name prefix is only added when a view is active, so the log title still
			// works with no active view, for example "Show Form: Modify RCS position" alone.
			string undoStepName = string.Empty;
			if (ItemLists.ActiveView != null)
				undoStepName += ItemLists.ActiveView.TaskName + ": ";
			undoStepName += "Show Form: Modify RCS position";
			try
			{
				// The flag picks the direction: true means the panel should be on screen, false
				// means it should be taken down if it is currently visible.
				if ( this._ModifyRcsPosShown )
				{
					// With no active view there is nothing to edit, so an existing panel is hidden
					// together with the whole tool window; the panel object itself is kept for
					// later reuse.
					if ( this.ItemLists.ActiveView == null )
					{
						// A null panel has never been created or has been disposed, so there is
						// nothing to hide.
						if ( this.m_ModifyRcsPos != null )
						{
							(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = false;
							(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Clear();
							this.m_ModifyRcsPos.FormVisible = false;
						}					    
					}
					else if ( this.m_ModifyRcsPos == null & this.ItemLists.ActiveView.ActivePathItem != null )
					{
						// The panel is created only when an active path item exists; it opens at
						// the current mouse position so it appears next to where the menu command
						// was chosen.
						this.m_ModifyRcsPos = new FormModifyRcsPos(ResManager.GetString("PTH_MENU_MODIFY_RCS_POS"), new Point(Control.MousePosition.X, Control.MousePosition.Y));
						// The Disposed subscription is what resets m_ModifyRcsPos to null, so the
						// next call builds a new panel instead of adding a disposed one to the
						// window.
						this.m_ModifyRcsPos.Disposed += new EventHandler(this.m_ModifyRcsPos_Disposed);
						this.m_ModifyRcsPos.ApplyPressed += new FormModifyRcsPos.FormModifyRcsPosEventHandler(this.m_ModifyRcsPos_ApplyPressed);
						this.m_ModifyRcsPos.CancelPressed += new FormModifyRcsPos.FormModifyRcsPosEventHandler(this.m_ModifyRcsPos_CancelPressed);
						
						// UpdateControl binds the panel to the active view and the tool window
						// before it is added, so the fields are filled before the user sees them.
						this.m_ModifyRcsPos.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Add(this.m_ModifyRcsPos);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = true;
						// FormVisible is the state the later branches test; it must be set here,
						// or the next call would add the same panel to the window a second time.
						this.m_ModifyRcsPos.FormVisible = true;
						// A panel that was disabled is switched back on so the user can edit and
						// apply straight away.
						if ( !this.m_ModifyRcsPos.Enabled )
						{
							this.m_ModifyRcsPos.Enabled = true;
						}
					}
					else if ( this.ItemLists.ActiveView.ActivePathItem != null && !this.m_ModifyRcsPos.FormVisible )
					{
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Add(this.m_ModifyRcsPos);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = true;
						this.m_ModifyRcsPos.FormVisible = true;
						if ( !this.m_ModifyRcsPos.Enabled )
						{
							this.m_ModifyRcsPos.Enabled = true;
						}
					}
				}
				else
				{
					// Hiding restores the tool window to the visibility it had before
					// (bPathTargetShownBefore) instead of always closing it, and clearing its
					// controls removes the panel from the window.
					if ( this.m_ModifyRcsPos != null && this.m_ModifyRcsPos.FormVisible )
					{
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = this.bPathTargetShownBefore;
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Clear();
						this.m_ModifyRcsPos.FormVisible = false;
					}
				}
			}
			catch ( System.Exception ex )
			{
				// Errors while showing or hiding are only logged; no undo step is open in the show
				// methods, so nothing needs rolling back.
				MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
			}
		}

		private void m_ModifyRcsPos_CancelPressed(object r, System.EventArgs e)
		{
			// The flag is cleared before CloseAllTargetViews, so any show call made afterwards
			// takes the hiding branch rather than reopening the panel.
			this._ModifyRcsPosShown = false;
			this.CloseAllTargetViews();
		}

		private void m_ModifyRcsPos_ApplyPressed(object r, System.EventArgs e)
		{
			// Without an active view there is no selection to apply to, so the handler logs and
			// returns before any undo step is started.
			if (this.ItemLists.ActiveView == null) {
				MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Modify RCS position", ResManager.GetString("_FAILED"));
				return;
			}
			string undoStepName = UserMessage.GetUndoStepName(this.ItemLists.ActiveView.TaskName, "Modify RCS position");
			// Every target changed by one Apply press is grouped into this single undo step.
			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				// The bounds are inclusive and the loop covers the whole span between the lowest
				// and highest selected index; items inside it that are neither selected nor marked
				// are filtered out below. Example: Min 3, Max 7 with only 3, 5 and 7 selected
				// visits five items and changes three.
				for (int i = ItemLists.ActiveView.SelectedIndexMin; i <= ItemLists.ActiveView.SelectedIndexMax; i++)
				{
					PathItem pathItem = (PathItem) ItemLists.ActiveView.ItemList.Controls[i];
					// The non-short-circuit | and & still give the usual boolean result; an item
					// must be selected or marked and must carry a path target, so items without
					// one are left alone.
					if ( (pathItem.Selected | pathItem.Marked) & pathItem.HasTarget )
					{
						// The panel decides which instruction types it may change; other
						// instructions in the selection are skipped without error.
						if ( this.m_ModifyRcsPos.Ctrl.IsValidInstructionType(pathItem.InstructionType) )
						{
							// With a local reference the position is set without a reference frame
							// or relative flag; otherwise the chosen Reference and the
							// ModifyRelative switch are passed along. In both cases Mask limits
							// which components are written.
							if (this.m_ModifyRcsPos.Ctrl.UseLocalReference ) {
								pathItem.LgTarget.SetRcsPosition(this.m_ModifyRcsPos.Ctrl.Position, this.m_ModifyRcsPos.Ctrl.Mask, this.m_ModifyRcsPos.Ctrl.ModifyTargetMatrix);
							}
							else {
								pathItem.LgTarget.SetRcsPosition(this.m_ModifyRcsPos.Ctrl.Reference, this.m_ModifyRcsPos.Ctrl.Position, this.m_ModifyRcsPos.Ctrl.Mask, this.m_ModifyRcsPos.Ctrl.ModifyRelative, this.m_ModifyRcsPos.Ctrl.ModifyTargetMatrix);
							}
							// Each changed target updates its approach or depart point at once, so
							// points that are derived from it follow the new position.
							ItemLists.ActiveView.UpdateApproachOrDepartPoint(pathItem.Index);
						}
					}
				}
				// The data views are refreshed once after the loop instead of once per target.
				this.pvUpdateTargetDataViews();
				MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
			}
			catch ( Exception ex ) 
			{
				// On any exception the targets already changed in this step are rolled back, so
				// the selection is never left partly modified.
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
			}
			finally
			{
				// UndoStepEnd runs in finally, so the step is closed after success and after
				// rollback alike.
				MainClass.UndoStepEnd();
			}
		}

		private void m_ModifyRcsPos_Disposed(object sender, System.EventArgs e)
		{
			// Clearing the field lets ShowModifyRcsPos create a fresh panel the next time it is
			// needed.
			this.m_ModifyRcsPos = null;
		}

		#endregion

		#region "FormModifyRcsRot"

		/// <summary>
		/// Show form to modify the rotation of a target in the rcs.
		/// </summary>
		private void ShowModifyRcsRot()
		{
			string undoStepName = string.Empty;
			if ( ItemLists.ActiveView != null )
				undoStepName += ItemLists.ActiveView.TaskName + ": ";
			undoStepName += "Show Form: Modify RCS rotation";
			try
			{
				// Same show, reshow and hide logic as for the position panel, here for the
				// rotation panel and its own flag and field.
				if ( this._ModifyRcsRotShown )
				{
					if ( this.ItemLists.ActiveView == null )
					{
						if ( this.m_ModifyRcsRot != null )
						{
							(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = false;
							(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Clear();
							this.m_ModifyRcsRot.FormVisible = false;
						}
					}
					else if ( this.m_ModifyRcsRot == null & this.ItemLists.ActiveView.ActivePathItem != null )
					{
						// The rotation panel is created lazily in the same way and opens at the
						// mouse position.
						this.m_ModifyRcsRot = new FormModifyRcsRot(ResManager.GetString("PTH_MENU_MODIFY_RCS_ROT"), new Point(Control.MousePosition.X, Control.MousePosition.Y));
						this.m_ModifyRcsRot.Disposed += new EventHandler(this.m_ModifyRcsRot_Disposed);
						this.m_ModifyRcsRot.ApplyPressed += new FormModifyRcsRot.FormModifyRcsRotEventHandler(this.m_ModifyRcsRot_ApplyPressed);
						this.m_ModifyRcsRot.CancelPressed += new FormModifyRcsRot.FormModifyRcsRotEventHandler(this.m_ModifyRcsRot_CancelPressed);
						
						this.m_ModifyRcsRot.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Add(this.m_ModifyRcsRot);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = true;
						this.m_ModifyRcsRot.FormVisible = true;
						if ( !this.m_ModifyRcsRot.Enabled )
						{
							this.m_ModifyRcsRot.Enabled = true;
						}
					}
					else if ( this.ItemLists.ActiveView.ActivePathItem != null && !this.m_ModifyRcsRot.FormVisible )
					{
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Add(this.m_ModifyRcsRot);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = true;
						this.m_ModifyRcsRot.FormVisible = true;
						if ( !this.m_ModifyRcsRot.Enabled )
						{
							this.m_ModifyRcsRot.Enabled = true;
						}
					}
				}
				else
				{
					// The hide path again restores the tool window's earlier visibility and clears
					// its controls.
					if ( this.m_ModifyRcsRot != null && this.m_ModifyRcsRot.FormVisible )
					{
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = this.bPathTargetShownBefore;
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Clear();
						this.m_ModifyRcsRot.FormVisible = false;
					}
				}
			}
			catch ( System.Exception ex )
			{
				MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
			}
		}

		private void m_ModifyRcsRot_CancelPressed(object r, System.EventArgs e)
		{
			this._ModifyRcsRotShown = false;
			this.CloseAllTargetViews();
		}

		private void m_ModifyRcsRot_ApplyPressed(object r, System.EventArgs e)
		{
			if (this.ItemLists.ActiveView == null) {
				MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Modify RCS rotation", ResManager.GetString("_FAILED"));
				return;
			}
			// The undo step name joins the task name and the action, so the undo list shows which
			// task was changed.
			string undoStepName = UserMessage.GetUndoStepName(this.ItemLists.ActiveView.TaskName, "Modify RCS rotation");
			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				for (int i = ItemLists.ActiveView.SelectedIndexMin; i <= ItemLists.ActiveView.SelectedIndexMax; i++)
				{
					PathItem pathItem = (PathItem) ItemLists.ActiveView.ItemList.Controls[i];
					if ( (pathItem.Selected | pathItem.Marked) & pathItem.HasTarget )
					{
						if ( this.m_ModifyRcsRot.Ctrl.IsValidInstructionType(pathItem.InstructionType) )
						{
							// In relative mode the entered XYZ rotation is applied locally to the
							// target's reference matrix, with or without a local reference.
							if ( this.m_ModifyRcsRot.Ctrl.ModifyRelative && this.m_ModifyRcsRot.Ctrl.UseLocalReference) {
								pathItem.LgTarget.RefMatrixRotateXYZ_Local(this.m_ModifyRcsRot.Ctrl.Rotation, this.m_ModifyRcsRot.Ctrl.ModifyTargetMatrix);
							}
							else if (this.m_ModifyRcsRot.Ctrl.ModifyRelative) {
								pathItem.LgTarget.RefMatrixRotateXYZ_Local(this.m_ModifyRcsRot.Ctrl.Rotation, this.m_ModifyRcsRot.Ctrl.ModifyTargetMatrix);
							}
							else {
								// In absolute mode the entered direction vector is used; in a
								// process section the target is turned about its X axis until it
								// points along the vector, which keeps the rest of its orientation
								// tied to the path.
								if ( this.m_ModifyRcsRot.Ctrl.IsProcessSection ) {
									pathItem.LgTarget.RefMatrix_RotateAround_X_To_Vector(this.m_ModifyRcsRot.Ctrl.Vector, this.m_ModifyRcsRot.Ctrl.ModifyTargetMatrix);
								}
								else {
									// Outside a process section the vector is set directly on the
									// reference matrix, and ShowVector is passed along with it.
									pathItem.LgTarget.RefMatrixSet_Vector(this.m_ModifyRcsRot.Ctrl.Vector, this.m_ModifyRcsRot.Ctrl.ModifyTargetMatrix, this.m_ModifyRcsRot.Ctrl.ShowVector);
								}
							}
							// Rotation also moves the approach or depart points that depend on
							// this target, so they are updated per item.
							ItemLists.ActiveView.UpdateApproachOrDepartPoint(pathItem.Index);
						}
					}
				}
				this.pvUpdateTargetDataViews();
				MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
			}
			catch ( Exception ex ) 
			{
				MainClass.UndoStepRollback();
				// The exception text is added to the failure message so the log shows the cause.
				MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}

		private void m_ModifyRcsRot_Disposed(object sender, System.EventArgs e)
		{
			this.m_ModifyRcsRot = null;
		}
		
		#endregion

		#region "FormModifyOffset"

		/// <summary>
		/// Show form to modify the path targets of the selected PathItems.
		/// </summary>
		private void ShowModifyOffset()
		{
			string undoStepName = string.Empty;
			if ( ItemLists.ActiveView != null )
				undoStepName += ItemLists.ActiveView.TaskName + ": ";
			undoStepName += "Show Form: Modify offset";
			try
			{
				// The offset panel follows the same flag-driven pattern as the RCS panels.
				if ( this._ModifyOffsetShown )
				{
					if ( this.ItemLists.ActiveView == null )
					{
						if ( this.m_ModifyOffset != null )
						{
							(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = false;
							(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Clear();
							this.m_ModifyOffset.FormVisible = false;
						}
					}
					else if ( this.m_ModifyOffset == null & this.ItemLists.ActiveView.ActivePathItem != null )
					{
						// The offset panel is created and positioned at the mouse like the other
						// panels.
						this.m_ModifyOffset = new FormModifyOffset(ResManager.GetString("PTH_MENU_MODIFY_OFFSET"), new Point(Control.MousePosition.X, Control.MousePosition.Y));
						this.m_ModifyOffset.Disposed += new EventHandler(this.m_ModifyOffset_Disposed);
						this.m_ModifyOffset.ApplyPressed += new FormModifyOffset.FormModifyOffsetEventHandler(this.m_ModifyOffset_ApplyPressed);
						this.m_ModifyOffset.CancelPressed += new FormModifyOffset.FormModifyOffsetEventHandler(this.m_ModifyOffset_CancelPressed);
						
						this.m_ModifyOffset.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Add(this.m_ModifyOffset);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = true;
						this.m_ModifyOffset.FormVisible = true;
						if ( !this.m_ModifyOffset.Enabled )
						{
							this.m_ModifyOffset.Enabled = true;
						}
					}
					else if ( this.ItemLists.ActiveView.ActivePathItem != null && !this.m_ModifyOffset.FormVisible )
					{
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Add(this.m_ModifyOffset);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = true;
						this.m_ModifyOffset.FormVisible = true;
						if ( !this.m_ModifyOffset.Enabled )
						{
							this.m_ModifyOffset.Enabled = true;
						}
					}
				}
				else
				{
					// Only a panel that is both created and visible is taken down; otherwise the
					// call does nothing.
					if ( this.m_ModifyOffset != null && this.m_ModifyOffset.FormVisible )
					{
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = this.bPathTargetShownBefore;
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Clear();
						this.m_ModifyOffset.FormVisible = false;
					}
				}
			}
			catch ( System.Exception ex )
			{
				MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
			}
		}

		private void m_ModifyOffset_CancelPressed(object r, System.EventArgs e)
		{
			this._ModifyOffsetShown = false;
			// Cancel does not touch the targets; only Apply writes values.
			this.CloseAllTargetViews();
		}

		private void m_ModifyOffset_ApplyPressed(object r, System.EventArgs e)
		{
			if (this.ItemLists.ActiveView == null) {
				MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Modify offset", ResManager.GetString("_FAILED"));
				return;
			}
			string undoStepName = UserMessage.GetUndoStepName(this.ItemLists.ActiveView.TaskName, "Modify offset");
			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				for (int i = ItemLists.ActiveView.SelectedIndexMin; i <= ItemLists.ActiveView.SelectedIndexMax; i++)
				{
					PathItem pathItem = (PathItem) ItemLists.ActiveView.ItemList.Controls[i];
					// No instruction-type filter is used for offsets: every selected or marked
					// item with a target in the range is changed.
					if ( (pathItem.Selected | pathItem.Marked) & pathItem.HasTarget )
					{
						// In relative mode the entered values are added to each target's current
						// ones, so targets with different offsets keep their differences. Example:
						// current offset (10, 0, 5) plus entered (2, 0, -1) gives (12, 0, 4).
						if ( this.m_ModifyOffset.ModifyRelative )
						{
							Vector3 offset = pathItem.LgTarget.Offset.Add(this.m_ModifyOffset.Offset);
							// The mask limits which of the summed components are actually written
							// back to the target.
							pathItem.LgTarget.SetOffset(offset, this.m_ModifyOffset.OffsetMask);
							// The XYS angles are summed component-wise like the offset and written
							// under their own mask.
							Vector3 angleXYS = pathItem.LgTarget.AngleXYS.Add(this.m_ModifyOffset.AngleXYS);
							pathItem.LgTarget.SetAngleXYS(angleXYS, this.m_ModifyOffset.AngleXYSMask);
						}
						else
						{
							// In absolute mode every target gets the same entered offset and
							// angles, again limited by their masks.
							pathItem.LgTarget.SetOffset(this.m_ModifyOffset.Offset, this.m_ModifyOffset.OffsetMask);
							pathItem.LgTarget.SetAngleXYS(this.m_ModifyOffset.AngleXYS, this.m_ModifyOffset.AngleXYSMask);
						}
					}
				}
				// All offset changes are refreshed in the views once, after the loop ends.
				this.pvUpdateTargetDataViews();
				MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
			}
			catch ( System.Exception ex )
			{
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}

		private void m_ModifyOffset_Disposed(object sender, System.EventArgs e)
		{
			// Clearing the field lets the next show call create a new offset panel.
			this.m_ModifyOffset = null;
		}

		#endregion

		#region "FormModifyAxes"

		/// <summary>
		/// Show form for modifying external axes
		/// </summary>
		private void ShowModifyExternalAxesValues()
		{
			string undoStepName = string.Empty;
			if ( ItemLists.ActiveView != null )
				undoStepName += ItemLists.ActiveView.TaskName + ": ";
			undoStepName += "Show Form: Modify external axes values on selection";
			try
			{
				// The external axes panel uses the same show, reshow and hide pattern with its own
				// flag.
				if ( this._ModifyExtAxesShown )
				{
					if ( this.ItemLists.ActiveView == null )
					{
						if ( this.m_ModifyExtAxes != null )
						{
							(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = false;
							(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Clear();
							this.m_ModifyExtAxes.FormVisible = false;
						}
					}
					else if ( this.m_ModifyExtAxes == null & this.ItemLists.ActiveView.ActivePathItem != null )
					{
						// Created once on demand at the mouse position; later calls reuse it while
						// it is not disposed.
						this.m_ModifyExtAxes = new FormModifyExtAxes(ResManager.GetString("PTH_MENU_MODIFY_EXT_AXES"), new Point(Control.MousePosition.X, Control.MousePosition.Y));
						this.m_ModifyExtAxes.Disposed += new EventHandler(this.m_ModifyExtAxes_Disposed);
						this.m_ModifyExtAxes.ApplyPressed += new FormModifyExtAxes.FormModifyExtAxesEventHandler(this.m_ModifyExtAxes_ApplyPressed);
						this.m_ModifyExtAxes.CancelPressed += new FormModifyExtAxes.FormModifyExtAxesEventHandler(this.m_ModifyExtAxes_CancelPressed);
						
						this.m_ModifyExtAxes.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Add(this.m_ModifyExtAxes);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = true;
						this.m_ModifyExtAxes.FormVisible = true;
						if ( !this.m_ModifyExtAxes.Enabled )
						{
							this.m_ModifyExtAxes.Enabled = true;
						}
					}
					else if ( this.ItemLists.ActiveView.ActivePathItem != null && !this.m_ModifyExtAxes.FormVisible )
					{
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Add(this.m_ModifyExtAxes);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = true;
						this.m_ModifyExtAxes.FormVisible = true;
						if ( !this.m_ModifyExtAxes.Enabled )
						{
							this.m_ModifyExtAxes.Enabled = true;
						}
					}
				}
				else
				{
					// Hiding returns the tool window to its earlier visibility and empties it.
					if ( this.m_ModifyExtAxes != null && this.m_ModifyExtAxes.FormVisible )
					{
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = this.bPathTargetShownBefore;
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Clear();
						this.m_ModifyExtAxes.FormVisible = false;
					}
				}
			}
			catch ( System.Exception ex )
			{
				MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
			}
		}

		private void m_ModifyExtAxes_CancelPressed(object r, System.EventArgs e)
		{
			this._ModifyExtAxesShown = false;
			// The flag is cleared first, so a following show call hides this panel instead of
			// reopening it.
			this.CloseAllTargetViews();
		}

		private void m_ModifyExtAxes_ApplyPressed(object r, System.EventArgs e)
		{
			if (this.ItemLists.ActiveView == null) {
				MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Modify RCS position", ResManager.GetString("_FAILED"));
				return;
			}
			string undoStepName = UserMessage.GetUndoStepName(this.ItemLists.ActiveView.TaskName, "Modify external axes values on selection");
			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				// Values and mask are read once before the loop, so every item in the selection
				// gets the same input.
				ExternalAxisValues extAxesValues = this.m_ModifyExtAxes.Ctrl.ExtAxesValues;
				bool[] extAxesMask = this.m_ModifyExtAxes.Ctrl.ExtAxMask;
				for ( int i = ItemLists.ActiveView.SelectedIndexMin; i <= ItemLists.ActiveView.SelectedIndexMax; i++ )
				{
					PathItem pathItem = (PathItem) ItemLists.ActiveView.ItemList.Controls[i];
					// External axes apply to selected or marked items whether they hold a path
					// target or a joint target.
					if ( pathItem.Selected | pathItem.Marked )
					{
						if (pathItem.HasTarget) {
							// For a path target the masked axis values are written, either added
							// or replacing according to ModifyRelative, and the dependent approach
							// or depart point is updated.
							pathItem.LgTarget.ModifyExternalAxes(extAxesValues, true, extAxesMask, this.m_ModifyExtAxes.Ctrl.ModifyRelative);
							ItemLists.ActiveView.UpdateApproachOrDepartPoint(pathItem.Index);
						} else if (pathItem.HasJointTarget) {
							LgPpJointTarget tmpjtPointAPP = new LgPpJointTarget(pathItem.JointTarget);
							tmpjtPointAPP.ModifyExternalAxes(extAxesValues, extAxesMask, this.m_ModifyExtAxes.Ctrl.ModifyRelative);					
						}
						
						// A non-empty sync identifier means this item is paired with items in
						// other task views.
						if (pathItem.SyncMoveData.SyncIdentName != string.Empty) {
							// Every list view is searched, because the partner item can be in any
							// task.
							for (int i2 = 0; i2 < ItemLists.List.Count; i2++) {
								ItemListView ItemsList = ItemLists.List[i2];
								// Only views with open nodes are searched, and the active view is
								// skipped by comparing PathViewListIndex so the item does not
								// match itself.
								if (ItemsList.HasOpenNodes && ItemsList.PathViewListIndex != ItemLists.ActiveView.PathViewListIndex) {
									// The partner is looked up from this item's SyncMoveData; null
									// means the view has no matching item.
									PathItem partnerItem = ItemsList.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
									if (partnerItem != null && partnerItem.HasTarget) {
										// The partner's configuration status is reset to Undefined
										// after the shared axis values change, and only when the
										// partner has a path target.
										partnerItem.LgTarget.SetConfigurationStatus(DRAVEVIO.Robotics.RobotStudio.Stations.ConfigurationStatus.Undefined);
									}
								}
							}
						}
						
					}
				}
				// One refresh covers both the edited items and any partners whose configuration
				// was reset.
				this.pvUpdateTargetDataViews();
				MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
			}
			catch ( System.Exception ex )
			{
				// A failure rolls back the axis changes and partner resets made so far in this
				// step.
				MainClass.UndoStepRollback();
				MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}

		private void m_ModifyExtAxes_Disposed(object sender, System.EventArgs e)
		{
			// Clearing the field lets the next show call build a new external axes panel.
			this.m_ModifyExtAxes = null;
		}

		#endregion

		#region "FormModifyInterpolateExtAxes"

		/// <summary>
		/// Show form for interpolating external axes
		/// </summary>
		private void ShowModifyInterpolateExternalAxesValues()
		{
			string undoStepName = string.Empty;
			if ( ItemLists.ActiveView != null )
				undoStepName += ItemLists.ActiveView.TaskName + ": ";
			undoStepName += "Show Form: Interpolate external axes values on selection";
			try
			{
				// The interpolation panel is shown, shown again or hidden by the same flag-driven
				// logic as the other panels.
				if ( this._ModifyInterpolateExtAxesShown )
				{
					if ( this.ItemLists.ActiveView == null )
					{
						if ( this.m_ModifyInterpolateExtAxes != null )
						{
							(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = false;
							(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Clear();
							this.m_ModifyInterpolateExtAxes.FormVisible = false;
						}
					}
					else if ( this.m_ModifyInterpolateExtAxes == null & this.ItemLists.ActiveView.ActivePathItem != null )
					{
						// Created once at the mouse position and wired to the interpolation
						// handlers below.
						this.m_ModifyInterpolateExtAxes = new EditForms.FormModifyInterpolateExtAxes(ResManager.GetString("PTH_MENU_MODIFY_INTERPOLATE_EXT_AXES"), new Point(Control.MousePosition.X, Control.MousePosition.Y));
						this.m_ModifyInterpolateExtAxes.Disposed += new EventHandler(this.m_ModifyInterpolateExtAxes_Disposed);
						this.m_ModifyInterpolateExtAxes.ApplyPressed += new EditForms.FormModifyInterpolateExtAxes.FormModifyInterpolateExtAxesEventHandler(this.m_ModifyInterpolateExtAxes_ApplyPressed);
						this.m_ModifyInterpolateExtAxes.CancelPressed += new EditForms.FormModifyInterpolateExtAxes.FormModifyInterpolateExtAxesEventHandler(this.m_ModifyInterpolateExtAxes_CancelPressed);
						
						this.m_ModifyInterpolateExtAxes.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Add(this.m_ModifyInterpolateExtAxes);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = true;
						this.m_ModifyInterpolateExtAxes.FormVisible = true;
						if ( !this.m_ModifyInterpolateExtAxes.Enabled )
						{
							this.m_ModifyInterpolateExtAxes.Enabled = true;
						}
					}
					else if ( this.ItemLists.ActiveView.ActivePathItem != null && !this.m_ModifyInterpolateExtAxes.FormVisible )
					{
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Add(this.m_ModifyInterpolateExtAxes);
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = true;
						this.m_ModifyInterpolateExtAxes.FormVisible = true;
						if ( !this.m_ModifyInterpolateExtAxes.Enabled )
						{
							this.m_ModifyInterpolateExtAxes.Enabled = true;
						}
					}
				}
				else
				{
					// Hiding restores the tool window's earlier visibility and removes all its
					// controls.
					if ( this.m_ModifyInterpolateExtAxes != null && this.m_ModifyInterpolateExtAxes.FormVisible )
					{
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Visible = this.bPathTargetShownBefore;
						(MainClass.PathTargetViewToolWindow as DRAVEVIO.Robotics.RobotStudio.Environment.Window).Control.Controls.Clear();
						this.m_ModifyInterpolateExtAxes.FormVisible = false;
					}
				}
			}
			catch ( System.Exception ex )
			{
				MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
			}
		}

		private void m_ModifyInterpolateExtAxes_CancelPressed(object r, System.EventArgs e)
		{
			this._ModifyInterpolateExtAxesShown = false;
			// Clearing the flag before CloseAllTargetViews keeps a later show call from reopening
			// the panel.
			this.CloseAllTargetViews();
		}

		private void m_ModifyInterpolateExtAxes_ApplyPressed(object r, System.EventArgs e)
		{
			// The active view supplies both the selection range and the view index, so the handler
			// stops here without one.
			if (this.ItemLists.ActiveView == null) {
				MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("PATH_VIEW_NULL") + "Interpolate external axes", ResManager.GetString("_FAILED"));
				return;
			}
			string undoStepName = UserMessage.GetUndoStepName(this.ItemLists.ActiveView.TaskName, "Interpolate external axes values on selection");
			// The whole interpolation across the selection forms one undo step.
			MainClass.UndoStepStart(undoStepName, false);
			try
			{
				// InterpolateExternalAxes gets the active view index, the inclusive selection
				// range and the start and end axis values from the panel; it returns false when it
				// does nothing useful.
				if (this.InterpolateExternalAxes(ItemLists.IndexActiveView, ItemLists.ActiveView.SelectedIndexMin, ItemLists.ActiveView.SelectedIndexMax, this.m_ModifyInterpolateExtAxes.Ctrl.ExtAxesStartValues, this.m_ModifyInterpolateExtAxes.Ctrl.ExtAxesEndValues))
				{
					// Refresh and the success message happen only when interpolation reports
					// success; a false result logs nothing, and the undo step is still closed
					// below.
					this.pvUpdateTargetDataViews();
					MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
				}
			}
			catch ( System.Exception ex )
			{
				MainClass.UndoStepRollback();
				// An exception rolls back whatever interpolation already wrote, then logs the
				// cause.
				MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + ex.Message);
			}
			finally
			{
				// The undo step is always closed, whether interpolation succeeded, returned false
				// or threw.
				MainClass.UndoStepEnd();
			}
		}

		#endregion
	}
}
