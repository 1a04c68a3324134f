/*
 * Runs the path editor's context-menu actions against the active item list view
 * (ItemLists.ActiveView) and its selection: ActivePathItem, SelectedIndexMin/Max and
 * RangeSelected. Every action first checks that a view exists. It then builds an undo step name
 * and opens the step with MainClass.UndoStepStart. Inside a try it does its edit through the Lg
 * wrappers (LgPath, LgTask, LgMoveInstruction) and the view, then refreshes and logs; on an
 * exception it rolls back and logs the failure, and the finally block always ends the step.
 * ShowCreateMenu fills a Create submenu through AddToCreateMenu, whose items reach
 * mnuCreateMenu_Click by their Name; that method sets the _Create…Shown flags, which
 * CreateFormsHideOpenForms later clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
  public partial class PathView : UserControl
  {
    #region Context_Menu_on_Repath

    /// <summary>
    /// Modify menu item convert to departing instruction add.
    /// </summary>
    private void mnuModifyConvertToDepInst()
    {
      // With no active view there is nothing to convert, so only an error is logged and no undo
      // step is opened.
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Convert to departing instruction",
          ResManager.GetString("_FAILED"));
        return;
      }
      // The undo step name joins the task name, the action label and the active item's name, and
      // the same string is the header for both the success and the failure log lines.
      var UndoStepName = 
        UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Convert to departing instruction", ItemLists.ActiveView.ActivePathItem.ItemName);
      // The step is opened before any change, so the rollback in the catch block can revert every
      // edit made inside the try.
      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        m_Menu.Items.Clear();
        var activePpPathItem = ItemLists.ActiveView.ActivePathItem;
        var activeIndex = activePpPathItem.Index;
        // Fetches the item just before the active one; when none comes back, the instruction type
        // is left as it was and only the refresh steps below run.
        var prevPathItem = ItemLists.ActiveView.GetPathItemByIndex(activeIndex - 1);
        if (prevPathItem != null)
        {
          var ppDef = ItemLists.ActiveView.GetPpProcessDefinitionByIndex(activeIndex, false);
          var lgPath = new LgPath(activePpPathItem.PathProcedure);
          // Switches the instruction at the item's InstructionIndex in its path procedure to the
          // Depart type.
          lgPath.ConvertInstType(activePpPathItem.InstructionIndex, LgTarget.e_InstructionType.Depart);
          // Points the depart instruction at the previous item's target, then stores each item's
          // index in the other's RelatedIndex so the pair is linked in both directions.
          activePpPathItem.LgTarget.ReferenceTarget = prevPathItem.LgTarget.Target;
          activePpPathItem.RelatedIndex = prevPathItem.Index;
          prevPathItem.RelatedIndex = activeIndex;
        }
        // Redraws the item from the changed instruction, repositions the list and refreshes the
        // target data views, in that order.
        activePpPathItem.UpdateMotionItem(false, false);
        ItemLists.ActiveView.PositionPathItems();
        pvUpdateTargetDataViews();
        MainClass.OutputLog(LogMessageSeverity.Information, UndoStepName, ResManager.GetString("_SUCCEED"));
      }
      catch (Exception e)
      {
        // Reverts everything done since UndoStepStart; the finally block still closes the step.
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + e.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Remove configuration menu item on click.
    /// </summary>
    private void mnuRemoveConfigurationItem_Click(object sender, EventArgs e)
    {
      // Clears the context menu first so its items are gone whatever happens next.
      m_Menu.Items.Clear();
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Remove configuration",
          ResManager.GetString("_FAILED"));
        return;
      }
      var UndoStepName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Remove configuraiton");
      UserMessage message;
      var uiChangeOfTool = false;
      // Captures the zero-based selection bounds before the list is rebuilt; the undo name shows
      // them one-based, so min 2 and max 5 give "3 - 5".
      var tempUnprocessed_SelectedIndexMin = ItemLists.ActiveView.SelectedIndexMin;
      var tempUnprocessed_SelectedIndexMax = ItemLists.ActiveView.SelectedIndexMax;
      if (ItemLists.ActiveView.RangeSelected)
      {
        UndoStepName += (tempUnprocessed_SelectedIndexMin + 1) + " - " + (tempUnprocessed_SelectedIndexMax + 1);
        message = new UserMessage(string.Empty, UserMessage.eType.RemoveConfiguration);
      }
      else
      {
        UndoStepName += ItemLists.ActiveView.ActivePathItem.ItemName;
        message = new UserMessage(ItemLists.ActiveView.ActivePathItem.ItemName, UserMessage.eType.RemoveConfiguration);
      }
      DialogResult result = DialogResult.No;
      if (uiChangeOfTool)
      {
        result = message.ShowDeleteMessageYesNoCancel(MessageBoxDefaultButton.Button1);
        if (result == DialogResult.Cancel)
        {
          return;
        }
      }
      else
      {
        // Answering No returns before any undo step is opened, so nothing is recorded or changed.
        result = message.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
        if (result == DialogResult.No)
        {
          return;
        }
      }

      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        int i;

        // Walks the selection from its highest index down and skips missing indices and any item
        // that is not a Target.
        for (i = tempUnprocessed_SelectedIndexMax; i >= tempUnprocessed_SelectedIndexMin; i--)
        {
          var pathitem = ItemLists.ActiveView.GetPathItemByIndex(i);
          if (pathitem == null || pathitem.ItemType != (int)PathItem.eType.Target) continue;
          // Sets the configuration status of the item's robtarget to Off.
          pathitem.LgTarget.Target.RobTarget.ConfigurationStatus = ConfigurationStatus.Off;
        }
        if (ItemLists != null && ItemLists.ActiveView != null)
        {
          // Updates the status shown on the opened path's tree node after the targets change.
          ItemLists.ActiveView.UpdateOpenedPathTreeNodeStatus();
        }

        // Rebuilds the list positioned one before the first affected index (min 3 gives 2); if the
        // rebuild returns false, the view is closed instead of refreshing the data views.
        if (ItemLists.ActiveView.RefreshItemList(tempUnprocessed_SelectedIndexMin - 1, false))
        {
          pvUpdateTargetDataViews();
        }
        else
        {
          CloseView(ItemLists.ActiveView.PathViewListIndex, false, 0);
        }
        MainClass.OutputLog(LogMessageSeverity.Information, UndoStepName, ResManager.GetString("_SUCCEED"));
      }
      catch (Exception ex)
      {
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Delete menu item on click.
    /// </summary>
    private void mnuDeleteItem_Click(object sender, EventArgs e)
    {
      m_Menu.Items.Clear();
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Delete item",
          ResManager.GetString("_FAILED"));
        return;
      }
      var UndoStepName = UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Delete item");

      UserMessage message;
      var uiChangeOfTool = false;
      // Bounds are copied before deletion because the later refresh rebuilds the view's item list.
      var tempUnprocessed_SelectedIndexMin = ItemLists.ActiveView.SelectedIndexMin;
      var tempUnprocessed_SelectedIndexMax = ItemLists.ActiveView.SelectedIndexMax;
      if (ItemLists.ActiveView.RangeSelected)
      {
        UndoStepName += (tempUnprocessed_SelectedIndexMin + 1) + " - " + (tempUnprocessed_SelectedIndexMax + 1);
        message = new UserMessage(string.Empty, UserMessage.eType.DeleteItemRange);
      }
      else
      {
        UndoStepName += ItemLists.ActiveView.ActivePathItem.ItemName;
        message = new UserMessage(ItemLists.ActiveView.ActivePathItem.ItemName, UserMessage.eType.DeleteActionItem);
      }
      DialogResult result = DialogResult.No;
      if (uiChangeOfTool)
      {
        result = message.ShowDeleteMessageYesNoCancel(MessageBoxDefaultButton.Button1);
        if (result == DialogResult.Cancel)
        {
          return;
        }
      }
      else
      {
        result = message.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1);
        if (result == DialogResult.No)
        {
          return;
        }
      }

      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        int i;

        // Maps each target name to its kind ("RobTargetName" or "JointTargetName"); the
        // ContainsKey checks keep every name once, even when several deleted instructions share a
        // target.
        var targetsToBeDeleted = new Hashtable();
        // When list order follows instruction order, going from the highest index down removes
        // later instructions first, so the InstructionIndex of items still to be visited in the
        // same procedure keeps pointing at the right instruction.
        for (i = tempUnprocessed_SelectedIndexMax; i >= tempUnprocessed_SelectedIndexMin; i--)
        {
          var pathItem = ItemLists.ActiveView.GetPathItemByIndex(i);
          // Leaves items that are neither selected nor marked, the prior and next path items,
          // procedure calls, and circ or via targets; circ and via points are queued through the
          // move that owns them.
          if (pathItem == null || (!pathItem.Selected && !pathItem.Marked) || pathItem.PriorPath
              || pathItem.NextPath || pathItem.ItemType == (int)PathItem.eType.Rapid || pathItem.IsCircTarget
              || pathItem.IsViaTarget)
          {
            continue;
          }
          var rsPathProcedure = pathItem.PathProcedure;
          var rsInstruction = rsPathProcedure.Instructions[pathItem.InstructionIndex];

          // Only move instructions add targets to the queue; any other instruction is removed
          // without touching targets.
          if (rsInstruction is RsMoveInstruction)
          {
            var lgmove = new LgMoveInstruction((RsMoveInstruction)rsInstruction);
            // A joint-position move queues only its joint target; otherwise the circ point, via
            // point and to point each go in as robtargets, so a circular move with circ point p10
            // and to point p20 queues both names.
            if (lgmove.HasJointPos)
            {
              if (!targetsToBeDeleted.ContainsKey(lgmove.JointPosName))
              {
                targetsToBeDeleted.Add(lgmove.JointPosName, "JointTargetName");
              }
            }
            else
            {
              if (lgmove.HasCircPoint && !targetsToBeDeleted.ContainsKey(lgmove.CircPointName))
              {
                targetsToBeDeleted.Add(lgmove.CircPointName, "RobTargetName");
              }
              if (lgmove.HasViaPoint && !targetsToBeDeleted.ContainsKey(lgmove.ViaPointName))
              {
                targetsToBeDeleted.Add(lgmove.ViaPointName, "RobTargetName");
              }
              if (!targetsToBeDeleted.ContainsKey(lgmove.ToPointName))
              {
                targetsToBeDeleted.Add(lgmove.ToPointName, "RobTargetName");
              }
            }
          }
          //delete instructions
          rsPathProcedure.Instructions.Remove(rsInstruction);
        }
        // This was causing exceptions because the items were in the collection twice
        // (one for lin and one for circ) so the second one couldn't be deleted since 
        // the first one already had been deleted. Since the second one uses data from the first one the
        // data is now lost so deleteing the targets is not possible.
        // instead we fill the collection with unique items only, so has to be called after the for.
        var lgTask = new LgTask(
          ((Station)Project.ActiveProject).Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex]);
        // Removes each queued name from the task, choosing the removal call by the stored kind.
        foreach (DictionaryEntry kvp in targetsToBeDeleted)
        {
          //delete targets for keys in keyvaluepairs
          switch (kvp.Value as string)
          {
            case "RobTargetName":
              lgTask.RemoveTarget(kvp.Key as string);
              break;
            case "JointTargetName":
              lgTask.RemoveJointTarget(kvp.Key as string);
              break;
          }
        }
        // Same rebuild-or-close step as for configuration removal, positioned one before the
        // lowest selected index.
        if (ItemLists.ActiveView.RefreshItemList(tempUnprocessed_SelectedIndexMin - 1, false))
        {
          pvUpdateTargetDataViews();
        }
        else
        {
          CloseView(ItemLists.ActiveView.PathViewListIndex, false, 0);
        }
        MainClass.OutputLog(LogMessageSeverity.Information, UndoStepName, ResManager.GetString("_SUCCEED"));
      }
      catch (Exception ex)
      {
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Select this path menu item on click.
    /// </summary>
    private void mnuSelectThisPath_Click(object sender, EventArgs e)
    {
      m_Menu.Items.Clear();
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Select path",
          ResManager.GetString("_FAILED"));
        return;
      }
      var UndoStepName = 
        UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Select path", ItemLists.ActiveView.ActivePathItem.ItemName);
      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        var ppitemListView = ItemLists.ActiveView;
        // Selects the items of the current path in the view, then updates the toolbar to match the
        // new selection.
        ppitemListView.SelecteCurrentPath();
        ItemView_UpdateToolbar();
      }
      catch (Exception ex)
      {
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Move to menu item on click.
    /// </summary>
    private void mnuMoveTo_Click(object sender, EventArgs e)
    {
      m_Menu.Items.Clear();
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Move to",
          ResManager.GetString("_FAILED"));
        return;
      }
      var UndoStepName =
        UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Move to", ItemLists.ActiveView.ActivePathItem.ItemName);
      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        // Runs the Move to operation through StartOperation with its toolbar command id, inside
        // the undo step.
        StartOperation("PTH_TOOLBAR_EXECUTE_MOVE_TO");
      }
      catch (Exception ex)
      {
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Jump to menu item on click.
    /// </summary>
    private void mnuJumpTo_Click(object sender, EventArgs e)
    {
      m_Menu.Items.Clear();
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Jump to",
          ResManager.GetString("_FAILED"));
        return;
      }
      var UndoStepName =
        UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Jump to", ItemLists.ActiveView.ActivePathItem.ItemName);
      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        // Same as Move to but with the Jump to command id.
        StartOperation("PTH_TOOLBAR_EXECUTE_JUMP_TO");
      }
      catch (Exception ex)
      {
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Modify menu item convert to joint on click.
    /// </summary>
    private void mnuModifyConvertLinToJoint()
    {
      m_Menu.Items.Clear();
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Convert to joint move",
          ResManager.GetString("_FAILED"));
        return;
      }
      // Wraps the active item's path procedure; the conversion addresses the instruction by the
      // item's InstructionIndex.
      var lgPathProcedure =
        new LgPath(ItemLists.ActiveView.ActivePathItem.PathProcedure);

      var UndoStepName =
        UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Convert to joint move", ItemLists.ActiveView.ActivePathItem.ItemName);
      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        lgPathProcedure.ConvertMotionTypeLinearToJoint(ItemLists.ActiveView.ActivePathItem.InstructionIndex);

        // Redraws the item so it shows the new motion type.
        ItemLists.ActiveView.ActivePathItem.UpdateMotionItem(false, false);
        MainClass.OutputLog(LogMessageSeverity.Information, UndoStepName, ResManager.GetString("_SUCCEED"));
      }
      catch (Exception ex)
      {
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Modify menu item convert to linear on click.
    /// </summary>
    private void mnuModifyConvertJointToLin()
    {
      m_Menu.Items.Clear();
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Convert to linear move",
          ResManager.GetString("_FAILED"));
        return;
      }
      var lgPathProcedure =
        new LgPath(ItemLists.ActiveView.ActivePathItem.PathProcedure);

      var UndoStepName =
        UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Convert to linear move", ItemLists.ActiveView.ActivePathItem.ItemName);
      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        // Mirror of the linear-to-joint conversion, using the same InstructionIndex lookup and
        // redraw.
        lgPathProcedure.ConvertMotionTypeJointToLinear(ItemLists.ActiveView.ActivePathItem.InstructionIndex);

        ItemLists.ActiveView.ActivePathItem.UpdateMotionItem(false, false);
        MainClass.OutputLog(LogMessageSeverity.Information, UndoStepName, ResManager.GetString("_SUCCEED"));
      }
      catch (Exception ex)
      {
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Modify menu item convert circ to lin on click.
    /// </summary>
    private void mnuModifyConvertCircToLin()
    {
      m_Menu.Items.Clear();
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Convert to linear",
          ResManager.GetString("_FAILED"));
        return;
      }
      // The selection bounds are used as indexes into the list's controls: the lowest is taken as
      // the circular move's item and the highest as the end item.
      var circItem = (PathItem)ItemLists.ActiveView.ItemList.Controls[ItemLists.ActiveView.SelectedIndexMin];
      var endItem = (PathItem)ItemLists.ActiveView.ItemList.Controls[ItemLists.ActiveView.SelectedIndexMax];
      var path = new LgPath(circItem.PathProcedure);

      var UndoStepName =
        UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Convert to linear", circItem.ItemName);
      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        // Converting a circular move to linear adds an instruction to the path, so the view is
        // told so at the end item's index before the end item is redrawn.
        path.ConvertMotionTypeCircularToLinear(circItem.InstructionIndex);
        circItem.UpdateMotionItem(false, false);
        ItemLists.ActiveView.InstructionAddedToPath(endItem.Index);
        endItem.UpdateMotionItem(false, false);
        // Recomputes the path coordinate system from the converted item onward.
        ItemLists.ActiveView.UpdatePathCoordinateSystem(circItem.Index);
        MainClass.OutputLog(LogMessageSeverity.Information, UndoStepName, ResManager.GetString("_SUCCEED"));
      }
      catch (Exception ex)
      {
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Modify menu item convert lin to circ on click.
    /// </summary>
    private void mnuModifyConvertLinToCirc()
    {
      m_Menu.Items.Clear();
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Convert to circular",
          ResManager.GetString("_FAILED"));
        return;
      }
      var circItem = (PathItem)ItemLists.ActiveView.ItemList.Controls[ItemLists.ActiveView.SelectedIndexMin];
      var endItem = (PathItem)ItemLists.ActiveView.ItemList.Controls[ItemLists.ActiveView.SelectedIndexMax];
      var path = new LgPath(circItem.PathProcedure);

      var UndoStepName =
        UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Convert to circular", circItem.ItemName);
      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        // The reverse of the circular-to-linear case: after the conversion, the view is told that
        // an instruction was removed at the end item's index.
        path.ConvertMotionTypeLinearToCircular(circItem.InstructionIndex);
        // The circular item is redrawn with true as the first argument, unlike the other
        // conversions in this region.
        circItem.UpdateMotionItem(true, false);
        ItemLists.ActiveView.InstructionRemovedFromPath(endItem.Index);
        endItem.UpdateMotionItem(false, false);
        ItemLists.ActiveView.UpdatePathCoordinateSystem(circItem.Index);
        MainClass.OutputLog(LogMessageSeverity.Information, UndoStepName, ResManager.GetString("_SUCCEED"));
      }
      catch (Exception ex)
      {
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Modify menu item adjust circle point on click.
    /// </summary>
    private void mnuAdjustCirclePoint()
    {
      m_Menu.Items.Clear();
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Adjust circle point",
          ResManager.GetString("_FAILED"));
        return;
      }
      var UndoStepName =
        UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Adjust circle point", ItemLists.ActiveView.ActivePathItem.ItemName);
      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        // Adjusts the circle point of the item at the view's ActiveIndex, then refreshes the
        // target data views.
        ItemLists.ActiveView.AdjustCirclePoint(ItemLists.ActiveView.ActiveIndex);
        pvUpdateTargetDataViews();
        MainClass.OutputLog(LogMessageSeverity.Information, UndoStepName, ResManager.GetString("_SUCCEED"));
      }
      catch (Exception ex)
      {
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Create forms canceled pressed.
    /// </summary>
    private void CreateForms_CanceledPressed(object r, EventArgs e)
    {
      if (ItemLists.ActiveView == null)
      {
        MainClass.OutputLog(LogMessageSeverity.Error,
          ResManager.GetString("PATH_VIEW_NULL") + "Canceled create forms",
          ResManager.GetString("_FAILED"));
        return;
      }
      var UndoStepName =
        UserMessage.GetUndoStepName(ItemLists.ActiveView.TaskName, "Canceled create forms");
      // Closing the create forms runs inside its own undo step, like the other actions.
      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        CreateFormsHideOpenForms();
      }
      catch (Exception ex)
      {
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    /// <summary>
    /// Create forms hide open forms.
    /// </summary>
    private void CreateFormsHideOpenForms()
    {
      // Each shown-flag is cleared before CloseAllTargetViews runs; when several flags are set,
      // target views are closed once per set flag.
      if (_CreateNewPathShown)
      {
        _CreateNewPathShown = false;
        CloseAllTargetViews();
      }
      if (_CreateMachiningInstShown)
      {
        _CreateMachiningInstShown = false;
        CloseAllTargetViews();
      }
      if (_CreateAirInstShown)
      {
        _CreateAirInstShown = false;
        CloseAllTargetViews();
      }
      if (_CreateAbsInstShown)
      {
        _CreateAbsInstShown = false;
        CloseAllTargetViews();
      }
      if (_CreateActionInstShown)
      {
        _CreateActionInstShown = false;
        CloseAllTargetViews();
      }
      if (_CreateProcCallShown)
      {
        _CreateProcCallShown = false;
        CloseAllTargetViews();
      }
    }

    /// <summary>
    /// Show create menu.
    /// </summary>
    private void ShowCreateMenu()
    {
      // Undo won't be logged, no way to change anything.
      var UndoStepName = "";
      // The prefix is added only when a view exists, giving "Task: Show create menu"; this name is
      // used only for the error log.
      if (ItemLists.ActiveView != null)
      {
        UndoStepName = UndoStepName + ItemLists.ActiveView.TaskName + ": ";
      }
      UndoStepName += "Show create menu";
      try
      {
        var CreateMenu = new ToolStripMenuItem(ResManager.GetString("PTH_TOOLBAR_CREATE"));
        var station = (Station)Project.ActiveProject;
        // Looks up the task for the view's controller and task indexes, to decide which
        // instruction kinds the menu offers.
        var task = station.Irc5Controllers[ItemLists.ActiveView.ControllerIndex].Tasks[ItemLists.ActiveView.TaskIndex];
        // The robot-arm branch applies only to a single selection; a range selection here can
        // still get the approach and depart entries below.
        if (task.Mechanism.MechanismType == MechanismType.RobotArm && !ItemLists.ActiveView.RangeSelected)
        {
          // When everything except a procedure can be added and the active item is not a circ or
          // via target, the air, absolute joint, action and procedure call entries are offered.
          if (ItemLists.ActiveView.AllButProcCanbeAdded && !ItemLists.ActiveView.ActiveItemIsCircOrViaTarget)
          {
            // Finds the browser as the first child control of the browser tool window's control,
            // so that process templates can be checked.
            var browser = ((DRAVEVIO.Robotics.RobotStudio.Environment.Window)MainClass.BrowserToolWindow).Control.Controls[0] as PpBrowser;
            // New path is offered only when process templates exist for the view's data and the
            // active item is a procedure call.
            if (browser.HasProcessTemplates(ItemLists.ActiveView.RsData) && ItemLists.ActiveView.ActivePathItem.ItemType == (int)PathItem.eType.Rapid)
            {
              AddToCreateMenu(CreateMenu, "PTH_TOOLBAR_CREATE_NEW_PATH");
            }
            AddToCreateMenu(CreateMenu, "PTH_TOOLBAR_CREATE_AIR_INSTRUCTION");
            AddToCreateMenu(CreateMenu, "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION");
            AddToCreateMenu(CreateMenu, "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION");
            AddToCreateMenu(CreateMenu, "PTH_TOOLBAR_CREATE_PROC_CALL");
          }
          else
          {
            // Otherwise machining and action instructions are offered only when the active item is
            // not a circular, via or procedure call instruction.
            if (!ItemLists.ActiveView.ActiveItemIsCircOrViaTarget &&
              ItemLists.ActiveView.ActivePathItem.InstructionType != MoveInstructionType.Circular
              && ItemLists.ActiveView.ActivePathItem.InstructionType != MoveInstructionType.Via
              && ItemLists.ActiveView.ActivePathItem.InstructionType != MoveInstructionType.ProcCall)
            {
              AddToCreateMenu(CreateMenu, "PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION");
              AddToCreateMenu(CreateMenu, "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION");
            }
          }

          if (ItemLists.ActiveView.ShowAddApproachInstructionMenu)
          {
            //Add approach instruction.
            AddToCreateMenu(CreateMenu, "PTH_MENU_ADD_APPROACH_INSTRUCTION");
          }
          if (ItemLists.ActiveView.ShowAddDepartInstructionMenu)
          {
            //Add depart instruction.
            AddToCreateMenu(CreateMenu, "PTH_MENU_ADD_DEPART_INSTRUCTION");
          }
        }
        else
        {
          // Other mechanism types get the absolute joint, action and procedure call entries for a
          // single selection only, and nothing for a range.
          if (!ItemLists.ActiveView.RangeSelected)
          {
            AddToCreateMenu(CreateMenu, "PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION");
            AddToCreateMenu(CreateMenu, "PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION");
            AddToCreateMenu(CreateMenu, "PTH_TOOLBAR_CREATE_PROC_CALL");
          }
        }
        // The Create submenu is attached only when at least one entry was added, so an empty
        // submenu never appears.
        if (CreateMenu.DropDownItems.Count > 0)
        {
          m_Menu.Items.Add(CreateMenu);
        }
      }
      catch (Exception ex)
      {
        // Failures are only logged, because no undo step was opened for building the menu.
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
    }

    /// <summary>
    /// Add to create menu.
    /// </summary>
    private void AddToCreateMenu(ToolStripMenuItem CreateMenu, string Id)
    {
      // The menu text is the localized string for Id, while Name keeps Id itself, which
      // mnuCreateMenu_Click switches on.
      var mnuItem = new ToolStripMenuItem(ResManager.GetString(Id));
      mnuItem.Name = Id;
      // Every create entry shares one click handler and is told apart only by its Name.
      mnuItem.Click += new EventHandler(mnuCreateMenu_Click);

      CreateMenu.DropDownItems.Add(mnuItem);
    }

    /// <summary>
    /// Create menu on click.
    /// </summary>
    private void mnuCreateMenu_Click(object sender, EventArgs e)
    {
      var MenuItem = (ToolStripMenuItem)sender;
      var ItemName = MenuItem.Name;

      // Clears the context menu before acting on the chosen entry.
      m_Menu.Items.Clear();
      // Undo won't be logged, no way to change anything.
      var UndoStepName = "";
      if (ItemLists.ActiveView != null)
      {
        UndoStepName = UndoStepName + ItemLists.ActiveView.TaskName + ": ";
      }
      UndoStepName += "Click created menu";
      // An undo step is opened even though the form cases only show a form; an unmatched name
      // opens and ends an empty step.
      MainClass.UndoStepStart(UndoStepName, false);
      try
      {
        switch (ItemName)
        {
          case "PTH_TOOLBAR_CREATE_NEW_PATH":
            // Each form case closes the open target views, sets its shown-flag and then shows the
            // form; the flag is what CreateFormsHideOpenForms checks to close it again.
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
          case "PTH_MENU_ADD_APPROACH_INSTRUCTION":
            // The approach and depart entries call their own methods directly and set no
            // shown-flag.
            mnuCreateApproachInst();
            break;
          case "PTH_MENU_ADD_DEPART_INSTRUCTION":
            mnuCreateDepartInst();
            break;
        }
      }
      catch (Exception ex)
      {
        // Any exception from opening a form or adding an instruction rolls back the step and is
        // logged under the menu's undo name.
        MainClass.UndoStepRollback();
        MainClass.OutputLog(LogMessageSeverity.Error, UndoStepName, ResManager.GetString("_FAILED") + ex.Message);
      }
      finally
      {
        MainClass.UndoStepEnd();
      }
    }

    #endregion Context_Menu_on_Repath
  }
}
