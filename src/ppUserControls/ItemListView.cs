/*
 * Shows the instructions of one or more opened path procedures of one controller task as a
 * horizontal strip of PathItem controls inside the ItemList panel, with a narrow task-name label
 * on its left. FillItemList stores the tree node to show, resolves the controller and task, and
 * collects the mechanical units that start out active. RefreshItemList then reuses or adds
 * PathItem controls, loads the tail of the preceding path and each opened path, trims any leftover
 * controls and lays the strip out. The selection is shared state kept in ActivePathItem, the
 * SelectedItems index list and the cached minimum and maximum indexes, and those caches must be
 * reset to -1 whenever the selection changes. Item clicks and arrow keys are turned into public
 * events, while the target-editing methods keep process reference frames and approach and depart
 * points consistent.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
  using System.IO;
  using System;
  using System.Collections;
  using System.Data;
  using System.Diagnostics;
  using System.Drawing;
  using System.Windows.Forms;
  using DRAVEVIO.Robotics.Math;
  using DRAVEVIO.Robotics.RobotStudio;
  using DRAVEVIO.Robotics.RobotStudio.Environment;
  using DRAVEVIO.Robotics.RobotStudio.Stations;
  using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
  using DRAVEVIO.Robotics.RSPP.Machining;
  using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
  using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
  using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
  using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
  using DRAVEVIO.Robotics.RSPP.Machining.PathLists;
  using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
  using DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools;
  using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;

  /// <summary>
  /// Items are addressed by their position in ItemList.Controls. Each PathItem is initialised with
  /// the running ItemCount, so PathItem.Index equals that position, and most members cast
  /// Controls[i] straight to PathItem because every child of the panel is expected to be one.
  /// </summary>
  public class ItemListView : System.Windows.Forms.UserControl
  {
    #region DelegatesAndEnums
    public delegate void ItemListViewEventHandler(object r, System.EventArgs e);
    public delegate void ItemListItemClickEventHandler(object r, PathItemEventData e);
    /// <summary>
    /// Raised by a left click on the panel or label while the view is inactive, and when an item
    /// reports the ActivateItemList action, so the owner can make this view the active one.
    /// </summary>
    public event ItemListViewEventHandler SetViewActive;
    /// <summary>
    /// Raised by a left click on the panel or task label while the view is already active.
    /// </summary>
    public event ItemListViewEventHandler ReActivateView;
    /// <summary>
    /// Raised by pvActivateItem once a new active item is set and the selection has been reduced to
    /// that single item.
    /// </summary>
    public event ItemListViewEventHandler TargetSelected;
    /// <summary>
    /// Raised before an item is activated, either by a plain or control click or by unshifted
    /// arrow-key navigation.
    /// </summary>
    public event ItemListViewEventHandler ItemClick;
    /// <summary>
    /// Raised first in every item click and double-click handler, before the action is examined.
    /// </summary>
    public event ItemListViewEventHandler AnyClick;
    /// <summary>
    /// Raised after the selection or marking has changed, for example after MarkOne, MarkRange, a
    /// double click or a shift-arrow key, so the owner can re-evaluate the Selection... properties.
    /// </summary>
    public event ItemListViewEventHandler UpdateToolbar;
    /// <summary>
    /// Carries the item index, item type, action and mouse position for context menus. It is also
    /// raised on a right mouse-up over the panel or label with the ClosePath action.
    /// </summary>
    public event ItemListItemClickEventHandler ShowMenu;
    public event ItemListItemClickEventHandler ItemDoubleClick;

    /// <summary>
    /// Action codes arrive as ints in PathItemEventData.Action, and the click handlers compare them
    /// after casting, so these numeric values must stay in step with the values the items send.
    /// </summary>
    public enum e_ItemClickAction
    {
      ActivateItemList = 0,
      ControlClick = 1,
      Click = 2,
      MarkOne = 3,
      MarkRange = 4,
      MarkSpecial = 5,
      ShowMenu = 6,
      ConnectorMenu = 7,
      ClosePath = 8,
      DoubleClick = 9
    }

    /// <summary>
    /// Target item kinds as the external-axis panel compares them with PathItem.ItemType.
    /// </summary>
    public static class ItemTypes
    {
      public const int cLINEARTARGET = (int)PathItem.eType.Target;
      public const int cJOINTTARGET = (int)PathItem.eType.JointTarget;
    }
    #endregion DelegatesAndEnums

    #region Constants
    /// <summary>
    /// Heights of the strip in pixels. SetItemListHeight picks 70 when a horizontal scroll bar eats
    /// into the client height and 56 when it does not.
    /// </summary>
    private const int _SizeWithNoSlideBar = 56;
    private const int _SizeWithSlideBar = 70;
    #endregion

    #region ControlDefinitions
    /// <summary>
    /// Child order in this panel is the item order, and a child's position in Controls is the index
    /// used by every method here.
    /// </summary>
    public System.Windows.Forms.Panel ItemList;
    #endregion ControlDefinitions

    #region pu_VariableDefinitionss
    /// <summary>
    /// The single selected item. After pvActivateItem its index is also entry 0 of SelectedItems.
    /// </summary>
    public PathItem ActivePathItem;
    /// <summary>
    /// History of active mechanical unit sets. Entry 0 is the set collected in FillItemList, and
    /// each MechStart or MechEnd instruction appends a changed copy. Each item receives the last
    /// entry at the point where it is loaded, and ClearKeepFirst drops everything but entry 0 on
    /// each refresh.
    /// </summary>
    private PpActiveMechUnitsList _ActiveMechUnitsList = new PpActiveMechUnitsList();
    /// <summary>
    /// Tree nodes whose path procedures are opened in the strip. Clear closes each of them through
    /// pvCloseOpenPaths.
    /// </summary>
    private ArrayList _PathNodeList;
    /// <summary>
    /// Path names used as keys, holding the preceding path and every loaded path; the values are
    /// unused empty strings. PathIsOpen reads it, so the preceding path also counts as open.
    /// </summary>
    private System.Collections.Hashtable _PathNamesOpenPaths;
    /// <summary>
    /// Each approach item's shift from its start target's reference frame, and each depart item's
    /// from its end target's, as the last refresh found them; a moved start or end puts its
    /// approach and depart items back at these shifts.
    /// </summary>
    private System.Collections.Generic.Dictionary<PathItem, Matrix4> _AppDepShifts = new System.Collections.Generic.Dictionary<PathItem, Matrix4>();
    /// <summary>
    /// Boxed int indexes kept in selection order rather than sorted. Entry 0 is the anchor or
    /// active item and later entries are marked items, which is why the unmarking loops start at 1.
    /// </summary>
    public System.Collections.ArrayList SelectedItems;
    private VLabel m_TaskName;
    private static Color _BackColorActive;
    private static Color _BackColorNotActive;
    private bool _IsActive;
    private int _SizeLast;
    /// <summary>
    /// Item currently showing the program pointer; at most one item shows it at a time.
    /// </summary>
    private PathItem m_PointerItem;
    private PathItem m_CursorItem;
    private int _PathViewListIndex;
    /// <summary>
    /// Tree node given to FillItemList, or the first node of a browser multi-selection. Its Tag
    /// type decides which paths RefreshItemList opens.
    /// </summary>
    private TreeNode _FirstSelectedNode;
    /// <summary>
    /// Last horizontal scroll offset accepted by the code or by the user's scroll bar.
    /// ItemList_Paint scrolls back to it when the panel has scrolled in some other way.
    /// </summary>
    private Point _LastAutoScrollPosition = new Point(0, 0);
    /// <summary>
    /// Cached results of SelectedIndexMin and SelectedIndexMax, where -1 means the value must be
    /// recomputed from SelectedItems.
    /// </summary>
    private int _SelectedIndexMin;
    private int _SelectedIndexMax;
    /// <summary>
    /// Number of items taken from the preceding path. Indexes below it belong to that prior path,
    /// and the selection checks refuse to delete or convert across it.
    /// </summary>
    private int _IndexStartOfFirstPath;
    public bool BaseFrameMoved;
    /// <summary>
    /// TreeView that only exists to take keyboard focus and deliver KeyDown. InitControls moves it
    /// 100 pixels below the label, beyond the strip's height.
    /// </summary>
    private System.Windows.Forms.TreeView m_KeyEventControl;
    PpRsData _RsData;
    /// <summary>
    /// True if Item List has been changed due to path  
    /// refresh do to path change in opened Tree node   
    /// </summary>
    public bool ItemListRefreshed;
    /// <summary>
    /// True while code sets the scroll position, so the Paint and Scroll handlers neither undo nor
    /// record it.
    /// </summary>
    private bool _SettingAutoScrollPosition;
    /// <summary>
    /// Set while a Right or Down key is handled; pvSetAutoScrollPosition clears it when it scrolls
    /// right.
    /// </summary>
    private bool _KeyRightDown;
    #endregion pu_VariableDefinitions

    #region Construct

    public ItemListView()
    {
      _RsData = new PpRsData(0, 0);   // Set default data, hence the view is activated even without open paths (refresh path view)
      InitializeComponent();
      this._PathViewListIndex = 0;
      this._IsActive = false;
      // InitControls must run after InitializeComponent because it wires up the ItemList and
      // m_KeyEventControl created there.
      InitControls();
    }

    /// <summary>
    /// PathViewListIndex is only stored and exposed through the property of the same name.
    /// </summary>
    public ItemListView(int PathViewListIndex)
    {
      _RsData = new PpRsData(0, 0);   // Set default data, hence the view is activated even without open paths (refresh path view)
      InitializeComponent();
      this._PathViewListIndex = PathViewListIndex;

      this._IsActive = false;
      InitControls();
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }
    #endregion

    /// <summary>
    /// Builds the panel and the key-event TreeView with fixed sizes. InitControls and
    /// SetControlsSizeAndLocation then replace the panel's size and location and the TreeView's
    /// location.
    /// </summary>
    private void InitializeComponent()
    {
      System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Node0");
      this.ItemList = new System.Windows.Forms.Panel();
      this.m_KeyEventControl = new System.Windows.Forms.TreeView();
      this.SuspendLayout();
      // 
      // ItemList
      // 
      this.ItemList.AutoScroll = true;
      this.ItemList.Location = new System.Drawing.Point(3, 0);
      this.ItemList.Name = "ItemList";
      this.ItemList.Size = new System.Drawing.Size(248, 40);
      this.ItemList.TabIndex = 1;
      // 
      // m_KeyEventControl
      // 
      this.m_KeyEventControl.Location = new System.Drawing.Point(3, 59);
      this.m_KeyEventControl.Name = "m_KeyEventControl";
      treeNode1.Name = "Node0";
      treeNode1.Text = "Node0";
      this.m_KeyEventControl.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
      this.m_KeyEventControl.Size = new System.Drawing.Size(86, 55);
      this.m_KeyEventControl.TabIndex = 2;
      // 
      // ItemListView
      // 
      this.Controls.Add(this.m_KeyEventControl);
      this.Controls.Add(this.ItemList);
      this.Name = "ItemListView";
      this.Size = new System.Drawing.Size(293, 154);
      this.ResumeLayout(false);
    }

    private void InitControls()
    {
      SuspendLayout();

      // The colours are static, so all instances share them and every construction assigns the
      // same two values again.
      _BackColorActive = Color.White;
      _BackColorNotActive = Color.FromArgb(200, 200, 200);

      _PathNodeList = new ArrayList();
      _PathNamesOpenPaths = new Hashtable();
      SelectedItems = new ArrayList();
      // The task-name label is created here rather than in InitializeComponent, and it is brought
      // to the front after the panel's back colour is set.
      m_TaskName = new VLabel();
      m_TaskName.DisplayNormal = false;
      m_TaskName.BorderStyle = BorderStyle.None;
      Controls.Add(m_TaskName);

      _IsActive = false;
      ItemList.BackColor = _BackColorNotActive;
      m_TaskName.BringToFront();

      // Starts at the height without a scroll bar; SetControlsSizeAndLocation switches to 70 once
      // it measures a reduced client height.
      _SizeLast = ItemListView._SizeWithNoSlideBar;
      SetControlsSizeAndLocation(Width);

      // Add events
      this.ItemList.Click += new EventHandler(Form_Click);
      // The panel and the label share the same three handlers. MouseDown runs before Click, so
      // Form_Click sees the right-button flag for the current press.
      this.ItemList.MouseDown += new MouseEventHandler(Form_MouseDown);
      this.ItemList.MouseUp += new MouseEventHandler(Form_MouseUp);
      this.m_TaskName.Click += new EventHandler(Form_Click);
      this.m_TaskName.MouseDown += new MouseEventHandler(Form_MouseDown);
      this.m_TaskName.MouseUp += new MouseEventHandler(Form_MouseUp);
      this.m_KeyEventControl.Location = new Point(this.m_TaskName.Left, this.m_TaskName.Top + this.m_TaskName.Height + 100);
      this.m_KeyEventControl.KeyDown += new KeyEventHandler(this.m_KeyEventControl_KeyDown);
      this.ItemList.Paint += new PaintEventHandler(this.ItemList_Paint);

      ResumeLayout(true);
    }

    /// <summary>
    /// Undoes scrolling that did not come from the scroll bar or the positioning methods.
    /// AutoScrollPosition reads back as negative offsets but is set with positive ones, hence
    /// Math.Abs. For example, a recorded (-280, 0) is restored by assigning (280, 0).
    /// </summary>
    private void ItemList_Paint(object sender, PaintEventArgs e)
    {
      if (!_SettingAutoScrollPosition)
      {
        Point point = ItemList.AutoScrollPosition;
        if (_LastAutoScrollPosition.X != point.X)
        {
          // The Scroll handler is detached during the reset so it cannot overwrite
          // _LastAutoScrollPosition in the middle of the restore.
          ItemList.Scroll -= new ScrollEventHandler(ItemList_Scroll);
          ItemList.AutoScrollPosition = new Point(System.Math.Abs(_LastAutoScrollPosition.X), 0);
          _LastAutoScrollPosition = ItemList.AutoScrollPosition;
          ItemList.Scroll += new ScrollEventHandler(ItemList_Scroll);
        }
      }
    }

    /// <summary>
    /// Records positions the user reaches with the scroll bar, so later repaints keep them instead
    /// of undoing them.
    /// </summary>
    private void ItemList_Scroll(object sender, ScrollEventArgs e)
    {
      if (!_SettingAutoScrollPosition)
      {
        _LastAutoScrollPosition = ItemList.AutoScrollPosition;
      }
    }

    /// <summary>
    /// Returns the configuration of the item at Index when it is a motion item. Otherwise it uses
    /// the nearest earlier motion item, skipping circle points. If the index is out of range or no
    /// motion item exists, it falls back to the task mechanism's configuration, or to a default
    /// RobotConfiguration when the task has no mechanism.
    /// </summary>
    public RobotConfiguration GetConfigSetting(int Index)
    {
      PathItem path;
      if (Index >= 0 && Index < ItemList.Controls.Count)
      {
        path = (PathItem)ItemList.Controls[Index];
        if (!path.IsMotionInst)
        {
          path = ListViewHelper.GetPriorMotionItem(ItemList, Index, false, false, true);
        }
        if (path != null)
        {
          return path.GetConfigSetting;
        }
      }
      LgTask lgTask = new LgTask(_RsData);
      Mechanism mechanism = lgTask.Task.Mechanism;
      if (mechanism is not null)
      {
        LgMech lgMech = new LgMech(mechanism);
        return lgMech.GetConfigSetting();
      }
      return new RobotConfiguration();
    }

    public bool IsInMechUnitCollection(string MechUnitName)
		{
      return _ActiveMechUnitsList.Contains(MechUnitName);
    }

    public string GetStoredProcessTemplateName(int Index, bool SearchForward)
    {
      return ListViewHelper.StoredApplicationPropertyNameByIndex(ItemList, Index, SearchForward);
    }

    /// <summary>
    /// Reads the stored process name from the strip, searching from Index in the given direction.
    /// It then resolves that name through the browser control, which is taken as the first child of
    /// the browser tool window, for this view's controller and task.
    /// </summary>
    public ApplicationProperty GetPpProcessDefinitionByIndex(int Index, bool SearchForward)
    {
      string storedProcessName = ListViewHelper.StoredApplicationPropertyNameByIndex(ItemList, Index, SearchForward);
      PpBrowser bro = MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser;
      return bro.GetApplicationPropertyByName(_RsData.ControllerIndex, _RsData.TaskIndex, storedProcessName);
    }

    public PathItem GetPathItemByIndex(int Index)
    {
      return ListViewHelper.PathItemByIndex(ItemList, Index);
    }

    public PathItem GetPriorMotionPathItemByIndex(int Index, bool TargetItemOnly, bool SamePathOnly, bool ExcludeCircPoints)
    {
      return ListViewHelper.GetPriorMotionItem(ItemList, Index, TargetItemOnly, SamePathOnly, ExcludeCircPoints);
    }

    public PathItem GetNextMotionPathItemByIndex(int Index, bool TargetItemOnly)
    {
      return ListViewHelper.GetNextMotionItem(ItemList, Index, TargetItemOnly);
    }

    public PathItem GetMotionItemByIndex(int Index, bool TargetItemOnly, bool SamePathOnly)
    {
      return ListViewHelper.GetMotionItem(ItemList, Index, TargetItemOnly, SamePathOnly);
    }

    /// <summary>
    /// Scans motion items forward from StartIndex. With SyncMoveOn set, it returns the first item
    /// whose sync ident name and IdentNo both match. Otherwise, among items with the same ident
    /// name, an equal MotionItemIndex wins, and the last one with a lower index is kept as a
    /// fallback. The first non-matching motion item after a fallback ends the scan: it returns that
    /// item if its MotionItemIndex is 0, else the fallback. For example, when looking for A:5, the
    /// items A:3, A:4, B:2 return A:4. It returns null for a bad StartIndex or when nothing
    /// matches.
    /// </summary>
    public PathItem GetPathItemBySyncIdentAndIdentNo(int StartIndex, PpSyncMoveData SyncMoveData)
		{
      if (StartIndex >= 0 && StartIndex < ItemList.Controls.Count)
      {
        PathItem itemMotionInstIdentOnly = null;
        for (int index = StartIndex; index < ItemList.Controls.Count; index++)
        {
          PathItem pathItem = (PathItem)ItemList.Controls[index];
          if (pathItem.IsMotionInst)
          {
            // Debug trace of each compared motion item.
            MainClass.OutputLogDebug(this.Name, "Item: " + pathItem.SyncMoveData.SyncIdentName + " " + pathItem.SyncMoveData.MotionItemIndex.ToString() + 
              " SyncMoveData: " + SyncMoveData.SyncIdentName + " " + SyncMoveData.MotionItemIndex.ToString() + 
              " SyncMoveOn: " + SyncMoveData.SyncMoveOn.ToString() + " IdentNo: " + pathItem.SyncMoveData.IdentNo.ToString());
            if (SyncMoveData.SyncMoveOn && pathItem.SyncMoveData.SyncIdentName == SyncMoveData.SyncIdentName & pathItem.SyncMoveData.IdentNo == SyncMoveData.IdentNo)
            {
              return pathItem;
            }
            else if (!SyncMoveData.SyncMoveOn && pathItem.SyncMoveData.SyncIdentName == SyncMoveData.SyncIdentName)
            {
              if (pathItem.SyncMoveData.MotionItemIndex == SyncMoveData.MotionItemIndex)
              {
                return pathItem;
              }
              else if (pathItem.SyncMoveData.MotionItemIndex < SyncMoveData.MotionItemIndex)
              {
                itemMotionInstIdentOnly = pathItem;
              }
            }
            else if (itemMotionInstIdentOnly != null)
            {
              if (pathItem.SyncMoveData.MotionItemIndex == 0)
              {
                return pathItem; // Just take the first one after start, hence the search is made from the start
              }
              return itemMotionInstIdentOnly;
            }
          }
        }
        // Reached when the list ends without an exact match, in which case the closest lower-index
        // item of the same ident is returned.
        if (itemMotionInstIdentOnly != null)
        {
          MainClass.OutputLogDebug(this.Name, "End of list itemLast: " + itemMotionInstIdentOnly.SyncMoveData.SyncIdentName + " " + itemMotionInstIdentOnly.SyncMoveData.MotionItemIndex.ToString() +
              " SyncMoveData: " + SyncMoveData.SyncIdentName + " " + SyncMoveData.MotionItemIndex.ToString());
          return itemMotionInstIdentOnly;
        }
      }
			return null;
		}

    public int PathViewListIndex
    {
      get
      {
        return _PathViewListIndex;
      }
    }

    public int ControllerIndex
    {
      get
      {
        return _RsData.ControllerIndex;
      }
    }

    public int TaskIndex
    {
      get
      {
        return _RsData.TaskIndex;
      }
    }

    public PpRsData RsData
    {
      get
      {
        return _RsData;
      }
    }

    /// <summary>
    /// Returns -1 when nothing is active. The setter activates motion items only, so assigning the
    /// index of an action item activates the next motion item after it.
    /// </summary>
    public int ActiveIndex
    {
      get
      {
        if (ActivePathItem != null)
        {
          return ActivePathItem.Index;
        }
        else
        {
          return -1;
        }
      }
      set
      {
        pvActivateItem(value, true, false);
      }
    }

    /// <summary>
    /// Resolution order: the active item's own target if it is a target item, then the nearest
    /// earlier target item in the same path, then the next target item, and finally the task's
    /// active work object. With no active item it goes straight to the task.
    /// </summary>
    public string WorkObjectName
    {
      get
      {
        if (ActivePathItem != null)
        {
          if (ActivePathItem.ItemType == PathItem.PathItemType.PThTarget)
          {
            return ActivePathItem.LgTarget.Target.WorkObject.Name;
          }
          
          PathItem path = ListViewHelper.GetPriorMotionItem(ItemList, ActivePathItem.Index, true, true, false);
          if (path != null)
          {
            return path.LgTarget.Target.WorkObject.Name;
          }
          path = ListViewHelper.GetNextMotionItem(ItemList, ActivePathItem.Index, true);
          if (path != null)
          {
            return path.LgTarget.Target.WorkObject.Name;
          }

          Station station = (Station)Project.ActiveProject;
          RsTask task = station.Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex];
          return task.ActiveWorkObject.Name;
        }
        else
        {
          Station station = (Station)Project.ActiveProject;
          RsTask task = station.Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex];
          return task.ActiveWorkObject.Name;
        }
      }
    }

    /// <summary>
    /// Uses the same resolution order as WorkObjectName, but returns tool names and ends with the
    /// task's active tool.
    /// </summary>
    public string ToolDataName
    {
      get
      {
        if (ActivePathItem != null)
        {
          if (ActivePathItem.ItemType == PathItem.PathItemType.PThTarget)
          {
            return ActivePathItem.Tool.Name;
          }

          PathItem path = ListViewHelper.GetPriorMotionItem(ItemList, ActivePathItem.Index, true, true, false);
          if (path != null)
          {
            return path.Tool.Name;
          }
          path = ListViewHelper.GetNextMotionItem(ItemList, ActivePathItem.Index, true);
          if (path != null)
          {
            return path.Tool.Name;
          }

          Station station = (Station)Project.ActiveProject;
          RsTask task = station.Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex];
          return task.ActiveTool.Name;
        }
        else
        {
          Station station = (Station)Project.ActiveProject;
          RsTask task = station.Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex];
          return task.ActiveTool.Name;
        }
      }
    }

    /// <summary>
    /// For a range, refuses when any selected index lies in the preceding path's items. For a
    /// single item, refuses only path dividers, and this branch reads ActivePathItem, so an active
    /// item must exist.
    /// </summary>
    public bool SelectionCanBeDeleted
    {
      get
      {
        if (SelectedItems.Count > 1)
        {
          if (SelectedIndexMin < _IndexStartOfFirstPath)
          {
            return false;
          }
          else
          {
            return true;
          }
        }
        else
        {
          if (ActivePathItem.ItemType == PathItem.PathItemType.PathProcedureDivider)
          {
            return false;
          }
          else
          {
            return true;
          }
        }
      }
    }

    /// <summary>
    /// True when the selection holds at least one target item and, for a range, nothing from the
    /// preceding path. For a single item only the active item's type is checked.
    /// </summary>
    public bool SelectionConfigurationCanBeRemoved
    {
      get
      {
        if (SelectedItems.Count > 1)
        {
          if (SelectedIndexMin < _IndexStartOfFirstPath)
          {
            return false;
          }
          for (int i = 0; i < SelectedItems.Count; i++)
          {
            PathItem path = ItemList.Controls[(int)SelectedItems[i]] as PathItem;
            if (path != null)
            {
              if (path.ItemType == PathItem.PathItemType.PThTarget)
              {
                return true;
              }
            }
          }
          return false;
        }
        else
        {
          if (ActivePathItem.ItemType == PathItem.PathItemType.PThTarget)
          {
            return true;
          }
          else
          {
            return false;
          }
        }
      }
    }
    /// <summary>
    /// Every index from min to max must be selected or marked, so a gap fails. Each of those items
    /// must also belong to the first item's path procedure, have a target and be of Linear
    /// instruction type. For example, items 10 to 12 that are all marked linear targets in one path
    /// pass, but a non-target action item at 11 fails.
    /// </summary>
    public bool SelectionCanBeConvertedToProcess
    {
      get
      {
        PathItem item = (PathItem)ItemList.Controls[SelectedIndexMin];
        string path = item.PathProcedure.Name;
        for (int i = this.SelectedIndexMin; i <= this.SelectedIndexMax; i++)
        {
          item = (PathItem)ItemList.Controls[i];
          if (item.Selected | item.Marked)
          {
            if (item.PathProcedure.Name != path)
            {
              return false;
            }
            if (!item.HasTarget | item.InstructionType != PathItem.PathItemInstructionType.Linear)
            {
              return false;
            }
          }
          else
          {
            return false;
          }
        }
        return true;
      }
    }

    /// <summary>
    /// True only when the lowest selected item is a PThMoveStart and the highest is a PThMoveEnd;
    /// the items between are not examined.
    /// </summary>
    public bool IsMultiMoveSection
    {
      get
      {
        PathItem item = ListViewHelper.PathItemByIndex(ItemList, SelectedIndexMin);
        if (item.ItemType == PathItem.PathItemType.PThMoveStart)
        {
          item = ListViewHelper.PathItemByIndex(ItemList, SelectedIndexMax);
          if (item.ItemType == PathItem.PathItemType.PThMoveEnd)
          {
            return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Checks every item between min and max, including unselected ones in between, for active
    /// synchronised motion.
    /// </summary>
    public bool HasMultiMoveInstructions
    {
      get
      {
        for (int index = SelectedIndexMin; index <= SelectedIndexMax; index++)
        {
          PathItem item = (PathItem)ItemList.Controls[index];
          if (item.SyncMoveData.SyncMoveOn)
          {
            return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Only an active item that is not a circle point qualifies: either the first Approach of a run
    /// of Approach items, or the last Depart of a run of Depart items.
    /// </summary>
    public bool SelectionCanBeConvertedToAir
    {
      get
      { // First Approach or last
        if (!ActivePathItem.IsCircTarget)
        {
          if (ActivePathItem.InstructionType == PathItem.PathItemInstructionType.Approach)
          {
            if (ActiveItemIsFirstApproachInPath)
              return true;
          }
          else if (ActivePathItem.InstructionType == PathItem.PathItemInstructionType.Depart)
          {
            if (ActiveItemIsLastDepartInPath)
              return true;
          }
          return false;
        }
        return false;
      }
    }

    /// <summary>
    /// The active item must be a non-circle item outside the Approach, Begin, Process, End and
    /// Depart types, and the next target item must be one of those types. That puts the active item
    /// directly before a process section.
    /// </summary>
    public bool SelectionCanBeConvertedToApproach
    {
      get
      {// All but approach and depart
        if (!ActivePathItem.IsCircTarget &&
               ActivePathItem.InstructionType != PathItem.PathItemInstructionType.Approach &&
               ActivePathItem.InstructionType != PathItem.PathItemInstructionType.Begin &&
               ActivePathItem.InstructionType != PathItem.PathItemInstructionType.Process &&
               ActivePathItem.InstructionType != PathItem.PathItemInstructionType.End &&
               ActivePathItem.InstructionType != PathItem.PathItemInstructionType.Depart)
        {
          PathItem path = ListViewHelper.GetNextMotionItem(ItemList, ActivePathItem.Index, true);
          if (path != null)
          {
            if (path.InstructionType == PathItem.PathItemInstructionType.Approach || path.InstructionType == PathItem.PathItemInstructionType.Begin ||
             path.InstructionType == PathItem.PathItemInstructionType.Process || path.InstructionType == PathItem.PathItemInstructionType.End ||
             path.InstructionType == PathItem.PathItemInstructionType.Depart)
              return true;
            else
              return false;
          }
          return false;
        }
        return false;
      }
    }

    /// <summary>
    /// Mirror of SelectionCanBeConvertedToApproach: the nearest earlier target item in the same
    /// path must belong to the process types, putting the active item directly after a process
    /// section.
    /// </summary>
    public bool SelectionCanBeConvertedToDepart
    { // All but approach and depart
      get
      {
        if (!ActivePathItem.IsCircTarget &&
              ActivePathItem.InstructionType != PathItem.PathItemInstructionType.Approach &&
              ActivePathItem.InstructionType != PathItem.PathItemInstructionType.Depart &&
              ActivePathItem.InstructionType != PathItem.PathItemInstructionType.Begin &&
              ActivePathItem.InstructionType != PathItem.PathItemInstructionType.Process &&
              ActivePathItem.InstructionType != PathItem.PathItemInstructionType.End)
        {
          PathItem path = ListViewHelper.GetPriorMotionItem(ItemList, ActivePathItem.Index, true, true, false);
          if (path != null)
          {
            if (path.InstructionType == PathItem.PathItemInstructionType.Approach || path.InstructionType == PathItem.PathItemInstructionType.Begin ||
             path.InstructionType == PathItem.PathItemInstructionType.Process || path.InstructionType == PathItem.PathItemInstructionType.End ||
             path.InstructionType == PathItem.PathItemInstructionType.Depart)
              return true;
            else
              return false;
          }
          return false;
        }
        return false;
      }
    }

    /// <summary>
    /// RelatedIndex is -1 when LoadPathProcedure found no Approach target directly before this
    /// Begin target.
    /// </summary>
    public bool ShowAddApproachInstructionMenu
    {
      get
      { //Active and first
        if (ActivePathItem.InstructionType == PathItem.PathItemInstructionType.Begin && ActivePathItem.RelatedIndex == -1)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Same test for an End target without a linked Depart target after it.
    /// </summary>
    public bool ShowAddDepartInstructionMenu
    {
      get
      { //Active and first
        if (ActivePathItem.InstructionType == PathItem.PathItemInstructionType.End && ActivePathItem.RelatedIndex == -1)
        {
          return true;
        }
        return false;
      }
    }

    public bool SelectionCanBeConvertedToProcVia
    { // All but approach and depart
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Adding is blocked inside Approach and process runs; in a Depart run it is only allowed at
    /// the last Depart.
    /// </summary>
    public bool AllButProcCanbeAdded
    { // All but approach and depart, when depart then only after last depart
      get
      {
        switch (ActivePathItem.InstructionType)
        {
          case PathItem.PathItemInstructionType.Approach:
          case PathItem.PathItemInstructionType.Begin:
          case PathItem.PathItemInstructionType.Process:
          case PathItem.PathItemInstructionType.End:
            return false;
          case PathItem.PathItemInstructionType.Depart:
            if (ActiveItemIsLastDepartInPath)
              return true;
            else
              return false;
        }
        return true;
      }
    }

    public bool ActiveItemIsCircOrViaTarget
    {
      get
      {
        if (ActivePathItem.IsCircTarget | ActivePathItem.IsViaTarget)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Looks only at the next strip item, not the next motion item. An action item after a Depart
    /// therefore counts as the end of the run, and the end of the list also returns true.
    /// </summary>
    public bool ActiveItemIsLastDepartInPath
    {
      get
      {
        if (ActivePathItem.InstructionType == PathItem.PathItemInstructionType.Depart)
        {
          int _nextIndex = ActivePathItem.Index;
          _nextIndex++;
          if (ItemList.Controls.Count > _nextIndex)
          {
            PathItem activeItem = ItemList.Controls[_nextIndex] as PathItem;
            if (activeItem != null)
            {
              if (activeItem.InstructionType != PathItem.PathItemInstructionType.Depart)
                return true;
            }
          }
          else
            return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Mirror of ActiveItemIsLastDepartInPath using the previous strip item; an Approach at index 0
    /// counts as first.
    /// </summary>
    public bool ActiveItemIsFirstApproachInPath
    {
      get
      {
        if (ActivePathItem.InstructionType == PathItem.PathItemInstructionType.Approach)
        {
          int _previousIndex = ActivePathItem.Index;
          _previousIndex--;
          if (_previousIndex >= 0)
          {
            PathItem activeItem = ItemList.Controls[_previousIndex] as PathItem;
            if (activeItem != null)
            {
              if (activeItem.InstructionType != PathItem.PathItemInstructionType.Approach)
                return true;
            }
          }
          else
            return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Expects exactly two adjacent selected items laid out as LoadPathProcedure builds a circular
    /// move: first the circle-point item, then the Circ move's own to-point item. Begin, End and
    /// Approach circle points are refused, as are Begin, Approach and Depart to-points.
    /// </summary>
    public bool SelectionCanBeConvertedToLinear
    {
      get
      {// Two consecutive items.
        if (TwoConsecutiveItemsSelected())
        {
          PathItem firstItem = (PathItem)ItemList.Controls[SelectedIndexMin];
          PathItem lastItem = (PathItem)ItemList.Controls[SelectedIndexMax];
          if (firstItem.MotionType != PathItem.PathItemMotionType.Circ || !firstItem.IsCircTarget)
          {
            return false;
          }
          else
          {
            if (firstItem.InstructionType == PathItem.PathItemInstructionType.Begin ||
                firstItem.InstructionType == PathItem.PathItemInstructionType.End ||
                firstItem.InstructionType == PathItem.PathItemInstructionType.Approach)
            { 
              return false;
            }
          }
          if (lastItem.MotionType != PathItem.PathItemMotionType.Circ || lastItem.IsCircTarget)
          {
            return false;
          }
          else
          {
            if (lastItem.InstructionType == PathItem.PathItemInstructionType.Begin ||
                lastItem.InstructionType == PathItem.PathItemInstructionType.Approach ||
                lastItem.InstructionType == PathItem.PathItemInstructionType.Depart)
            { 
              return false;
            }
          }
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Two adjacent linear items that are both Process targets can become one circular move.
    /// </summary>
    public bool SelectionCanBeConvertedToCircular
    {
      get
      {// Two consecutive items.
        if (TwoConsecutiveItemsSelected())
        {
          PathItem firstItem = (PathItem)ItemList.Controls[SelectedIndexMin];
          PathItem lastItem = (PathItem)ItemList.Controls[SelectedIndexMax];
          if (firstItem.MotionType != PathItem.PathItemMotionType.Lin)
          {
            return false;
          }
          if (lastItem.MotionType != PathItem.PathItemMotionType.Lin)
          {
            return false;
          }
          if (firstItem.InstructionType == PathItem.PathItemInstructionType.Process && lastItem.InstructionType == PathItem.PathItemInstructionType.Process)
          {
            return true;
          }
          return false;
        }
        return false;
      }
    }

    /// <summary>
    /// Adjacency is judged by the cached min and max, so those must be current; for example,
    /// selected indexes 7 and 8 pass while 7 and 9 fail.
    /// </summary>
    private bool TwoConsecutiveItemsSelected()
    {
      if (SelectedItems.Count == 2)
      {
        if (SelectedIndexMin == SelectedIndexMax - 1)
        {
          return true;
        }
        else
          return false;
      }
      return false;
    }

    public bool SelectionIncludesItemFromPriorPath
    {
      get
      {
        if (SelectedIndexMin < _IndexStartOfFirstPath)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
    }

    public bool SelectionNotIncludesTarget
    {
      get
      {
        for (int i = 0; i < SelectedItems.Count; i++)
        {
          PathItem path = (PathItem)ItemList.Controls[(int)SelectedItems[i]];
          if (path.HasTarget)
          {
            return false;
          }
        }
        return true;
      }
    }

    public bool ItemFromPriorPath
    {
      get
      {
        if (ActivePathItem.Index < _IndexStartOfFirstPath)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
    }

    public bool RangeSelected
    {
      get
      {
        if (SelectedItems.Count > 1)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Computed lazily and cached until a caller resets _SelectedIndexMin to -1. For example,
    /// SelectedItems [7, 5, 9] gives 5. An empty selection returns 0 without caching.
    /// </summary>
    public int SelectedIndexMin
    {
      get
      {
        if (_SelectedIndexMin == -1)
        {
          if (SelectedItems.Count > 0)
          {
            _SelectedIndexMin = (int)SelectedItems[0];
            for (int i = 0; i < SelectedItems.Count; i++)
            {
              if (_SelectedIndexMin > (int)SelectedItems[i])
              {
                _SelectedIndexMin = (int)SelectedItems[i];
              }
            }
            return _SelectedIndexMin;
          }
          else
          {
            return 0;
          }
        }
        return _SelectedIndexMin;
      }
    }

    /// <summary>
    /// Same lazy caching as SelectedIndexMin; for example, [7, 5, 9] gives 9, and an empty
    /// selection returns 0.
    /// </summary>
    public int SelectedIndexMax
    {
      get
      {
        if (_SelectedIndexMax == -1)
        {
          if (SelectedItems.Count > 0)
          {
            _SelectedIndexMax = (int)SelectedItems[0];
            for (int i = 0; i < SelectedItems.Count; i++)
            {
              if (_SelectedIndexMax < (int)SelectedItems[i])
              {
                _SelectedIndexMax = (int)SelectedItems[i];
              }
            }
            return _SelectedIndexMax;
          }
          else
          {
            return 0;
          }
        }
        return _SelectedIndexMax;
      }
    }

    /// <summary>
    /// For a range this gives the two end items' ids joined by " - ", and for a single item the
    /// active item's id.
    /// </summary>
    public string SelectedRangeAsText
    {
      get
      {
        int min = SelectedIndexMin;
        int max = SelectedIndexMax;
        if (min != max)
        {
          PathItem pathItemMin = (PathItem)ItemList.Controls[min];
          PathItem pathItemMax = (PathItem)ItemList.Controls[max];
          return pathItemMin.ItemId + " - " + pathItemMax.ItemId;
        }
        else
        {
          return ActivePathItem.ItemId;
        }
      }
    }

    /// <summary>
    /// Does nothing unless paths are open. For each item the checks run in order: a changed target
    /// refreshes only items using that target, a changed joint target only items using it, a work
    /// object change every target item, and a tool change every motion item. Because the checks
    /// form an else chain per item, an item with a target never reaches the work object check when
    /// a target is also supplied.
    /// </summary>
    public void UpdateItem(PpObjectChangedData ChangedData)
    {
      if (HasOpenNodes)
      {
        for (int i = 0; i < ItemList.Controls.Count; i++)
        {
          PathItem item = (PathItem)ItemList.Controls[i];
          if (ChangedData.Target != null && item.HasTarget)
          {
            if (ChangedData.Target == item.LgTarget.Target)
            {
              item.UpdateMotionItem();
            }
          }
          else if (ChangedData.JointTarget != null && item.HasJointTarget)
          {
            if (ChangedData.JointTarget == item.JointTarget)
            {
              item.UpdateMotionItem();
            }
          }
          else if (ChangedData.WorkObject != null && item.HasTarget)
          {
            item.UpdateMotionItem();
          }
          else if (ChangedData.ToolData != null && item.IsMotionInst)
          {
            item.UpdateMotionItem();
          }
        }
      }
    }

    /// <summary>
    /// Widens a one-item refresh to the whole circular or via pair. A circle or via point item adds
    /// the move item after it, and a move item adds the point item before it. For example, with a
    /// circle point at 8, both UpdateItem(8) and UpdateItem(9) refresh items 8 to 9.
    /// </summary>
    public void UpdateItem(int Index)
    {
      int startIndex = Index;
      int endIndex = Index;
      PathItem item = GetPathItemByIndex(Index);
      if (item is not null)
      {
        if (item.IsCircTarget)
        {
          endIndex += 1;
        }
        else if (item.IsViaTarget)
        {
          endIndex += 1;
        }
        else if (item.IsViaJointPos)
        {
          endIndex += 1;
        }
        else
        {
          PathItem prevItem = GetPathItemByIndex(Index - 1);
          if (prevItem is not null)
          {
            if (prevItem.IsCircTarget)
            {
              startIndex -= 1;
            }
            else if (prevItem.IsViaTarget)
            {
              startIndex -= 1;
            }
            else if (prevItem.IsViaJointPos)
            {
              startIndex -= 1;
            }
          }
        }
      }
      UpdateItem(startIndex, endIndex);
    }

    /// <summary>
    /// Does nothing if either bound is out of range, so a pair reaching past the last item is
    /// skipped as a whole. Dividers get no refresh, and other non-motion items get an action
    /// refresh.
    /// </summary>
    public void UpdateItem(int StartIndex, int EndIndex)
    {
      if (StartIndex <= EndIndex & StartIndex >= 0 & StartIndex < ItemList.Controls.Count & EndIndex >= 0 & EndIndex < ItemList.Controls.Count)
      {
        for (int i = StartIndex; i <= EndIndex; i++)
        {
          PathItem path = (PathItem)ItemList.Controls[i];
          if (path.IsMotionInst)
          {
            path.UpdateMotionItem();
          }
          else if (path.ItemType != PathItem.PathItemType.PathProcedureDivider)
          {
            path.UpdateActionItem();
          }
        }
      }
    }

    /// <summary>
    /// Only targets whose parent has the task's name are searched. Matching is by RobTarget name,
    /// the first match is returned, and the loop starts at 1, so item 0 is never matched.
    /// </summary>
    public int FindItemIndexByTarget(RsTarget Target)
    {
      Station station = (Station)Project.ActiveProject;
      RsTask task = station.Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex];
      if (ItemList.Controls.Count > 0 & Target.Parent.Name == task.Name)
      {
        for (int i = 1; i < ItemList.Controls.Count; i++)
        {
          PathItem path = (PathItem)ItemList.Controls[i];
          if ((path.ItemType == PathItem.PathItemType.PThTarget) && (Target.RobTarget.Name == path.LgTarget.Target.RobTarget.Name))
          {
            return i;
          }
        }
      }
      return -1;
    }

    /// <summary>
    /// Returns ItemIndex unchanged when no earlier motion item exists or ItemIndex is 1 or less.
    /// For example, 5 with motion items at 3 and 1 gives 3.
    /// </summary>
    public int GetPriorMotionItemIndex(int ItemIndex)
    {
      int motionItemIndex = ItemIndex;
      if (ItemIndex > 1 & ItemIndex < ItemList.Controls.Count)
      {
        for (int i = ItemIndex - 1; i >= 0; i--)
        {
          PathItem path = (PathItem)ItemList.Controls[i];
          if (path.IsMotionInst)
          {
            motionItemIndex = i;
            break;
          }
        }
      }
      return motionItemIndex;
    }

    public TreeNode SelectedNode
    {
      get
      {
        return _FirstSelectedNode;
      }
    }

    /// <summary>
    /// Returns ItemIndex unchanged when nothing follows, which GetNextMotionItem uses as its "none"
    /// test.
    /// </summary>
    public int GetNextMotionItemIndex(int ItemIndex)
    {
      int motionItemIndex = ItemIndex;
      if (ItemIndex >= 0 & ItemIndex < ItemList.Controls.Count - 1)
      {
        for (int i = ItemIndex + 1; i < ItemList.Controls.Count; i++)
        {
          PathItem path = (PathItem)ItemList.Controls[i];
          if (path.IsMotionInst)
          {
            motionItemIndex = i;
            break;
          }
        }
      }
      return motionItemIndex;
    }

    public PathItem GetStartOfProcessItem(int ItemIndex, bool IncludeApproach)
    {
      int index = ListViewHelper.IndexStartProcess(ItemList, ItemIndex, IncludeApproach);
      if (index != -1)
      {
        return (PathItem)ItemList.Controls[index];
      }
      return null;
    }
    public PathItem GetEndOfProcessItem(int ItemIndex, bool IncludeDepart)
    {
      int index = ListViewHelper.IndexEndProcess(ItemList, ItemIndex, IncludeDepart);
      if (index != -1)
      {
        return (PathItem)ItemList.Controls[index];
      }
      return null;
    }

    public PathItem GetNextMotionItem(int ItemIndex)
    {
      int motionIndex = GetNextMotionItemIndex(ItemIndex);
      if (motionIndex != ItemIndex)
      {
        return (PathItem)ItemList.Controls[motionIndex];
      }
      return null;
    }

    public bool IsMotionInstruction(int ItemIndex)
    {
      if (ItemIndex >= 0 & ItemIndex < ItemList.Controls.Count)
      {
        PathItem path = (PathItem)ItemList.Controls[ItemIndex];
        if (path.IsMotionInst)
        {
          return true;
        }
      }
      return false;
    }

    public void ProgPointerEnsureVisible()
    {
      if (m_PointerItem != null)
      {
        pvSetAutoScrollPosition(m_PointerItem);
      }
    }

    /// <summary>
    /// Only motion items can carry the pointer; an action item's index leaves the current pointer
    /// in place. Moving the pointer clears the flag on the old item before setting it on the new
    /// one, so only one item shows it.
    /// </summary>
    public void SetProgPointer(int ItemIndex)
    {
      if (ItemIndex >= 0 && ItemIndex < ItemList.Controls.Count)
      {
        ItemList.SuspendLayout();
        PathItem item = (PathItem)ItemList.Controls[ItemIndex];
        if (m_PointerItem != null && item.IsMotionInst)
        {
          if (m_PointerItem.Index != ItemIndex)
          {
            m_PointerItem.ShowProgPointer = false;
            m_PointerItem = item;
            m_PointerItem.ShowProgPointer = true;
          }
        }
        else if (item.IsMotionInst)
        {
          m_PointerItem = item;
          m_PointerItem.ShowProgPointer = true;
        }
        ItemList.ResumeLayout();
      }
    }

    public void ClearProgPointer()
    {
      if (m_PointerItem != null)
      {
        m_PointerItem.ShowProgPointer = false;
        m_PointerItem = null;
      }
    }

    /// <summary>
    /// Unlike the program pointer, the cursor may sit on any item, including action items and
    /// dividers.
    /// </summary>
    public void SetCursor(int ItemIndex)
    {
      if (ItemIndex >= 0 & ItemIndex < ItemList.Controls.Count)
      {
        ItemList.SuspendLayout();
        PathItem item = (PathItem) ItemList.Controls[ItemIndex];
        if (m_CursorItem != null)
        {
          if (m_CursorItem.Index != ItemIndex)
          {
            m_CursorItem.ShowCursor = false;
            m_CursorItem = item;
            m_CursorItem.ShowCursor = true;
          }
        }
        else
        {
          m_CursorItem = item;
          m_CursorItem.ShowCursor = true;
        }
        ItemList.ResumeLayout();
      }
    }

    public void ClearCursor()
    {
      if (m_CursorItem != null)
      {
        m_CursorItem.ShowCursor = false;
        m_CursorItem = null;
      }
    }

    /// <summary>
    /// Acts only when paths are open. ClearItemList false keeps the PathItem controls so the next
    /// refresh can reuse them, and UpdateStationGrapichs lets the graphics repaint between path
    /// closes.
    /// </summary>
    public void Clear(bool UpdateStationGrapichs, bool ClearItemList)
    {
      if (_PathNodeList.Count > 0)  // If path is open
      {
        if (Project.ActiveProject is not null)
        {
          // To reset the mechanical units back to the state the user left it in
          Station station = (Station)Project.ActiveProject;
          RsTask task = station.Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex];
          LgTask lgTask = new LgTask(task);
          // Entry 0 of the history is the set captured when the view was filled, so the task's
          // unit activation returns to that starting set.
          if (_ActiveMechUnitsList.Count > 0)
          {
            lgTask.SetMechanicalUnitActivationMode(_ActiveMechUnitsList[0]);
          }
          pvCloseOpenPaths(_PathNodeList, UpdateStationGrapichs);
        }
        _ActiveMechUnitsList.Clear();
        // _FirstSelectedNode is set whenever nodes were opened, so it is non-null here.
        _FirstSelectedNode.BackColor = AppSettings.TreeNodeDefaultBackColor;
        _FirstSelectedNode = null;
        _PathNodeList.Clear();
        _PathNamesOpenPaths.Clear();
        if (ClearItemList)
        {
          ItemList.Controls.Clear();
        }
        SelectedItems.Clear();
        m_TaskName.Text = "";
        if (ActivePathItem != null)
        {
          ActivePathItem = null;
        }
        if (m_CursorItem != null)
        {
          m_CursorItem = null;
        }
        if (m_PointerItem != null)
        {
          m_PointerItem = null;
        }
      }
    }

    /// <summary>
    /// Clear(false, false) keeps the existing controls for reuse. The scroll flag suppresses the
    /// paint restore while the strip is rebuilt and is cleared at the end.
    /// </summary>
    public void FillItemList(TreeNode SelectedNode)
    {
      Clear(false, false);
      _SettingAutoScrollPosition = true;
      _LastAutoScrollPosition = new Point(0, 0);
      ItemList.AutoScrollPosition = new Point(0, 0);
      _ActiveMechUnitsList = new PpActiveMechUnitsList();
      PpActiveMechUnits activeMechUnits = new PpActiveMechUnits();
      _FirstSelectedNode = SelectedNode;
      NodeBase firstNodeBase = SelectedNode.Tag as NodeBase;
      // When a path procedure node is part of a browser multi-selection, the first multi-selected
      // node becomes the anchor instead of the clicked one.
      if (firstNodeBase is NodePathProcedure)
      {
        PpBrowser bro = MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser;
        int selectedPathCount = bro.MultiSelectedTreeNodes.Count;
        if (selectedPathCount > 1)
        {
          _FirstSelectedNode = (TreeNode)bro.MultiSelectedTreeNodes[0];
        }
      }
      NodeBase nodeBase = (NodeBase)(_FirstSelectedNode.Tag);
      _RsData = new PpRsData(nodeBase.ControllerIndex, nodeBase.TaskIndex);

      Station station = (Station)Project.ActiveProject;
      LgTask lgTask = new LgTask(_RsData);
      m_TaskName.Text = lgTask.Task.Name;
      PpRsTaskInfo taskInfo = lgTask.GetPpRsTaskInfo;
      BaseFrameMoved = taskInfo.BaseFrameMoved;

      // Collect active MechUnits
      RsMechanicalUnit[] unit = RsIrc5Controller.FindMechanicalUnitsByTask(lgTask.Task);
      // Robots are always collected with false as the second argument. General mechanisms are
      // collected only if currently active, passing their DeactivationAllowed; other mechanism
      // types are ignored.
      foreach (RsMechanicalUnit mu in unit)
      {
        if (mu.Mechanism.MechanismType == MechanismType.Robot)
        {   
          activeMechUnits.Add(new PpActiveMechUnit(mu.Name, false));
        }
        else if (mu.Mechanism.MechanismType == MechanismType.GeneralMechanism && mu.ActivationMode == MechanicalUnitActivationMode.Active)
        {
          activeMechUnits.Add(new PpActiveMechUnit(mu.Name, mu.DeactivationAllowed));
        }
      }
      // This set becomes entry 0, which ClearKeepFirst preserves across refreshes.
      _ActiveMechUnitsList.Add(activeMechUnits);
      
      // -1 is clamped to 0 by pvActivateItem, so the first strip item becomes active.
      RefreshItemList(-1, true);

      _SettingAutoScrollPosition = false;
    }

    /// <summary>
    /// Keeps item instruction indexes in step after an instruction was inserted into the path. The
    /// walk runs from StartItemIndex up to the next divider, so other paths' items are untouched.
    /// For example, an insert at item 12 with the next divider at 20 increments items 12 to 19.
    /// </summary>
    public void InstructionAddedToPath(int StartItemIndex)
    { // Update all the items indexes after
      MainClass.OutputLogDebug("InstructionAddedToPath, StartItemIndex: " + StartItemIndex.ToString());
      if (StartItemIndex >= 0 & StartItemIndex < ItemList.Controls.Count)
      {
        for (int i = StartItemIndex; i < ItemList.Controls.Count; i++) // Update from the inserted item
        {
          PathItem item = (PathItem)ItemList.Controls[i];
          // ItemType is tested as a flag value, and any overlap with the divider bit stops the
          // walk.
          if ((item.ItemType & (PathItem.PathItemType.PathProcedureDivider)) > 0)
          {
            break;
          }
          item.IncrementInstructionIndex();
        }
      }
    }

    /// <summary>
    /// Counterpart of InstructionAddedToPath for a removed instruction, decrementing instead.
    /// </summary>
    public void InstructionRemovedFromPath(int StartItemIndex)
    { // Update all the items indexes after
      MainClass.OutputLogDebug("InstructionRemovedFromPath, StartItemIndex: " + StartItemIndex.ToString());
      if (StartItemIndex >= 0 & StartItemIndex < ItemList.Controls.Count)
      {
        for (int i = StartItemIndex; i < ItemList.Controls.Count; i++) // Update from removed item
        {
          PathItem item = (PathItem)ItemList.Controls[i];
          if ((item.ItemType & PathItem.PathItemType.PathProcedureDivider) > 0)
          {
            break;
          }
          item.DecrementInstructionIndex();
        }
      }
    }

    /// <summary>
    /// Refreshes the current itemlist for the active controller
    /// </summary>
    /// <param name="ClearNodeList">Clears the node list (bool)</param>
    public void RefreshItemList(bool ClearNodeList)
    {
      // Keeps the current active index; with nothing active, -1 becomes item 0.
      RefreshItemList(ActiveIndex, ClearNodeList);
    }

    /// <summary>
    /// Refreshes the itemlist for a controller by recalculating all the items in the path view list 
    /// </summary>
    /// <param name="SelectIndex">Index to be selected for DatView list</param>
    /// <param name="ClearNodeList">Clears the node list</param>
    public bool RefreshItemList(int SelectIndex, bool ClearNodeList)
    {
      bool result = false;
      try  // Need an error handler because the RobotStudio API exceptions are not handled
      {
        ItemList.SuspendLayout();
        // Only the starting set survives, and MechStart and MechEnd entries are rebuilt while
        // loading.
        _ActiveMechUnitsList.ClearKeepFirst();
        // One sync-motion state is threaded through the prior path and every opened path in load
        // order.
        PpSyncMoveData syncMoveData = new PpSyncMoveData(-1, string.Empty, false);
        // Selection caches are invalidated because the selection is rebuilt below.
        _SelectedIndexMin = -1;
        _SelectedIndexMax = -1;
        Station station = (Station)Project.ActiveProject;
        RsTask task = station.Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex];
        LgTask lgTask = new LgTask(task);
        m_TaskName.BackColor = lgTask.PathColor;
        SelectedItems.Clear();
        ActivePathItem = null;
        m_CursorItem = null;
        m_PointerItem = null;
        if (ClearNodeList)
        {
          _PathNodeList.Clear();
        }
        _PathNamesOpenPaths.Clear();

        // Remove all the pathitem events
        int index;
        PathItem pathItem;
        // The load methods subscribe these handlers again on each reused item, so without this
        // removal every refresh would add another subscription and handlers would fire repeatedly.
        // Removing a handler that was never added has no effect.
        for (index = 0; index < ItemList.Controls.Count; index++)
        {
          pathItem = (PathItem)ItemList.Controls[index];
          pathItem.ItemClick -= new PathItem.PathItemEventHandler(pathItem_ItemClick);
          pathItem.ItemDoubleClick -= new PathItem.PathItemEventHandler(pathItem_ItemDoubleClick);
          pathItem.ImageChanged -= new PathItem.PathItemEventHandler(pathItem_ImageChanged);
        }
        NodeBase nodeBase = (NodeBase)_FirstSelectedNode.Tag;
        RsPathProcedure pathBefore = ListViewHelper.FindPathBefore(lgTask, _FirstSelectedNode);
        if (nodeBase is NodePathProcedure && pathBefore is null)
        {
          NodePathProcedure pthLoop = nodeBase as NodePathProcedure;
          pathBefore = pthLoop.LgPath.Path;
        }
        int ItemCount = LoadEndOfLastPathProcedure(ItemList, lgTask, _RsData, syncMoveData, pathBefore);
        // Items loaded so far come from the preceding path and sit before the first opened path.
        _IndexStartOfFirstPath = ItemCount;
        // A surface-solution node opens all of its child path nodes in tree order.
        if (nodeBase is NodeMachiningSurfaceSolution)
        {
          _FirstSelectedNode.BackColor = lgTask.PathColor;
          for (int i = 0; i < _FirstSelectedNode.Nodes.Count; i++)
          {
            NodePathProcedure nodeTag = _FirstSelectedNode.Nodes[i].Tag as NodePathProcedure;
            nodeTag.OpenPath(_FirstSelectedNode.Nodes[i]);
            ItemCount = LoadPathProcedure(ItemList, ItemCount, task, nodeTag.LgPath, syncMoveData);
            if (ClearNodeList)
            {
              _PathNodeList.Add(_FirstSelectedNode.Nodes[i]);
            }
          }
          // Drops controls left over from a longer earlier strip; for example, 40 previous items
          // and 31 new ones remove indexes 31 to 39.
          RemoveUnusedPathItems(ItemList, ItemCount);
          // Scrolling to 0 before placing the items makes each x = Width * i position count from
          // the start of the strip, since child locations are relative to the visible area.
          ItemList.AutoScrollPosition = new Point(0, 0);
          PositionPathItems();
          pvActivateItem(SelectIndex, false, false);
        }
        else if (nodeBase is NodePathProcedureSection)
        {
          NodePathProcedure nodeTag = _FirstSelectedNode.Parent.Tag as NodePathProcedure;
          nodeTag.OpenPath(_FirstSelectedNode.Parent);
          ItemCount = LoadPathProcedure(ItemList, ItemCount, task, nodeTag.LgPath, syncMoveData);
          if (ClearNodeList)
          {
            _PathNodeList.Add(_FirstSelectedNode.Parent);
          }
          RemoveUnusedPathItems(ItemList, ItemCount);
          ItemList.AutoScrollPosition = new Point(0, 0);
          PositionPathItems();
          pvActivateItem(SelectIndex, false, false);
        }
        else
        {
          PpBrowser bro = MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser;
          int selectedPathCount = bro.MultiSelectedTreeNodes.Count;
          // The parent node is coloured as opened when every sibling path is selected, or below
          // when it has a single child.
          if (selectedPathCount == _FirstSelectedNode.Parent.Nodes.Count)
          {
            _FirstSelectedNode.Parent.BackColor = lgTask.PathColor;
          }
          if (selectedPathCount > 1)
          {
            for (int i = 0; i < selectedPathCount; i++)
            {
              NodePathProcedure nodeTag = ((TreeNode)bro.MultiSelectedTreeNodes[i]).Tag as NodePathProcedure;
              nodeTag.OpenPath((TreeNode)bro.MultiSelectedTreeNodes[i]);
              ItemCount = LoadPathProcedure(ItemList, ItemCount, task, nodeTag.LgPath, syncMoveData);
              if (ClearNodeList)
              {
                _PathNodeList.Add(bro.MultiSelectedTreeNodes[i]);
              }
            }
          }
          else
          {
            NodePathProcedure nodeTag = _FirstSelectedNode.Tag as NodePathProcedure;
            if (_FirstSelectedNode.Parent.Nodes.Count == 1)
            {
              _FirstSelectedNode.Parent.BackColor = lgTask.PathColor;
            }
            nodeTag.OpenPath(_FirstSelectedNode);
            ItemCount = LoadPathProcedure(ItemList, ItemCount, task, nodeTag.LgPath, syncMoveData);
            if (ClearNodeList)
            {
              _PathNodeList.Add(_FirstSelectedNode);
            }
          }
          RemoveUnusedPathItems(ItemList, ItemCount);
          ItemList.AutoScrollPosition = new Point(0, 0);
          PositionPathItems();
          pvActivateItem(SelectIndex, false, false);
        }
        // Reinitialised and newly added items get the active look again.
        if (_IsActive)
        {
          SetItemListActive();
        }
        _AppDepShifts.Clear();
        foreach (PathItem item in ItemList.Controls)
        {
          foreach (PathItem appDepItem in AppDepItems(item))
          {
            _AppDepShifts[appDepItem] = item.LgTarget.Target.ReferenceFrame.GlobalMatrix.Inverse().Multiply(appDepItem.LgTarget.Target.ReferenceFrame.GlobalMatrix);
          }
        }
        ItemListRefreshed = true;
        result = true;
      }
      catch (System.Exception e)
      {
        MainClass.OutputLog(LogMessageSeverity.Error, "Failed to refresh item list.", e.Message);
      }
      finally
      {
        ItemList.ResumeLayout(true);
      }
      return result;
    }

    /// <summary>
    /// Loads only the last move instruction of the preceding path, plus the sync, MoveEnd,
    /// ProcStart, MechStart and MechEnd actions after it, all flagged PriorPath. Actions before the
    /// last move are initialised into the next slot without advancing ItemCount, so that slot is
    /// later overwritten; they still update the sync data and unit history. For example, [Act0,
    /// Move1, Move2, SyncAct3] gives Move2 in slot 0 and SyncAct3 in slot 1, and returns 2.
    /// </summary>
    public int LoadEndOfLastPathProcedure(Panel List, LgTask lgTask, PpRsData RsData, PpSyncMoveData SyncMoveData, RsPathProcedure PathBefore)
    {
      int ItemCount = 0;
      int approachDepartCount = -1;
      if (PathBefore is not null)
      {
        // Hashtable.Add throws on a duplicate key; RefreshItemList clears the table before calling
        // this.
        _PathNamesOpenPaths.Add(PathBefore.Name, string.Empty);
        if (PathBefore.Instructions.Count > 0)
        {
          int LastMoveInstIndex = -1;
          for (int i = PathBefore.Instructions.Count - 1; i >= 0; i--)
          {
            if (PathBefore.Instructions[i] is RsMoveInstruction)
            {
              LastMoveInstIndex = i;
              break;
            }
          }

          for (int i = 0; i < PathBefore.Instructions.Count; i++)
          {
            if (i == LastMoveInstIndex)
            {
              if (List.Controls.Count <= ItemCount)
              {
                List.Controls.Add(new PathItem());
              }
              PathItem MoveItem = (PathItem)List.Controls[ItemCount];
              // Remembers the slot of the last move so a following sync instruction can pass its
              // sync data back to it.
              approachDepartCount = ItemCount;
              MoveItem.Init(ItemCount, RsData, PathBefore, i, false, false, SyncMoveData);
              ItemCount++;
              MoveItem.PriorPath = true;
              MoveItem.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
              MoveItem.ItemDoubleClick += new PathItem.PathItemEventHandler(pathItem_ItemDoubleClick);
              MoveItem.ImageChanged += new PathItem.PathItemEventHandler(pathItem_ImageChanged);
              MoveItem.ActiveMechUnits = _ActiveMechUnitsList.LastActiveMechUnits;
            }
            else if (PathBefore.Instructions[i] is RsActionInstruction)
            {
              if (List.Controls.Count <= ItemCount)
              {
                List.Controls.Add(new PathItem());
              }
              PathItem ActionItem = (PathItem)List.Controls[ItemCount];
              ActionItem.Init(ItemCount, RsData, PathBefore, i);
              ActionItem.PriorPath = true;
              switch (ActionItem.ItemType)
              {
                case PathItem.PathItemType.PThMoveSynchronization:
                  if (i > LastMoveInstIndex)
                  {
                    SyncMoveData = ActionItem.SyncMoveData;
                    ItemCount++;

                    if (approachDepartCount != -1) // Update sync move data
                    {
                      PathItem moveItem = (PathItem)List.Controls[approachDepartCount];
                      moveItem.UpdateSyncData(SyncMoveData);
                      approachDepartCount = -1;
                    }
                  }
                  break;
                // MoveStart only changes the sync state and never occupies a slot.
                case PathItem.PathItemType.PThMoveStart:
                  SyncMoveData = ActionItem.SyncMoveData;
                  break;
                case PathItem.PathItemType.PThMoveEnd:
                  SyncMoveData = ActionItem.SyncMoveData;
                  if (i > LastMoveInstIndex)
                  {
                    ItemCount++;
                  }
                  
                  break;
                case PathItem.PathItemType.PThProcStart:
                  if (i > LastMoveInstIndex)
                  {
                    ItemCount++;
                  }
                  break;
                // A copy of the latest set gains the unit and is appended only when the unit was
                // not already active. The slot advances after the last move only when the MechUnit
                // argument is non-empty.
                case PathItem.PathItemType.PThMechStart:
                  {
                    PpActiveMechUnits actMechUnits = _ActiveMechUnitsList.LastActiveMechUnits.Copy();
                    LgActionInstruction lgAct = new LgActionInstruction((RsActionInstruction)PathBefore.Instructions[i]);
                    string nameMechUnit = lgAct.GetArgumentValueByArgName("MechUnit");
                    if (nameMechUnit.Length > 0)
                    {
                      RsMechanicalUnit mU = lgTask.GetMechUnitByName(nameMechUnit);
                      if (mU is not null)
                      {
                        if (!actMechUnits.Contains(mU.Name))
                        {
                          actMechUnits.Add(new PpActiveMechUnit(mU.Name, mU.DeactivationAllowed));
                          _ActiveMechUnitsList.Add(actMechUnits);
                        }
                      }
                      if (i > LastMoveInstIndex)
                      {
                        ItemCount++;
                      }
                    }
                  }
                  break;
                // The copy is appended whenever the unit exists, even if it was not in the set.
                case PathItem.PathItemType.PThMechEnd:
                  {
                    PpActiveMechUnits actMechUnits = _ActiveMechUnitsList.LastActiveMechUnits.Copy();
                    LgActionInstruction lgAct = new LgActionInstruction((RsActionInstruction)PathBefore.Instructions[i]);
                    string nameMechUnit = lgAct.GetArgumentValueByArgName("MechUnit");
                    if (nameMechUnit.Length > 0)
                    {
                      RsMechanicalUnit mU = lgTask.GetMechUnitByName(nameMechUnit);
                      if (mU is not null)
                      {
                        actMechUnits.Remove(mU.Name);
                        _ActiveMechUnitsList.Add(actMechUnits);
                      }
                      if (i > LastMoveInstIndex)
                      {
                        ItemCount++;
                      }
                    }
                  }
                  break;
              }
              // Each action item is given the unit set in force after its own instruction.
              ActionItem.ActiveMechUnits = _ActiveMechUnitsList.LastActiveMechUnits;
            }
          }
        }
      }
      return ItemCount;  // First item in the last opened path procedure
    }

    /// <summary>
    /// Removes from the end backwards so the indexes still to be visited stay valid.
    /// </summary>
    private void RemoveUnusedPathItems(Panel List, int ItemCount)
    {
      if (ItemCount < List.Controls.Count)
      { // remove the unused ones
        for (int i = List.Controls.Count - 1; i >= ItemCount; i--)
        {
          Control unusedItem = List.Controls[i];
          List.Controls.Remove(unusedItem);
          unusedItem.Dispose();
        }
      }
    }

    /// <summary>
    /// Adds a divider, then items per instruction. A move gets an extra circle-point or via item
    /// before its own item when that point is valid, and invalid circular or via moves are
    /// converted to linear first. Approach-Begin and End-Depart target pairs are linked through
    /// RelatedIndex and ReferenceTarget. Returns the next free slot.
    /// </summary>
    private int LoadPathProcedure(Panel List, int ItemCount, RsTask Task, LgPath lgPth, PpSyncMoveData SyncMoveData)
    {
      if (!_PathNamesOpenPaths.Contains(lgPth.Path.Name))
      {
        _PathNamesOpenPaths.Add(lgPth.Path.Name, string.Empty);
      }
      // Invalid instructions are removed first so the instruction indexes passed to Init match the
      // cleaned list.
      lgPth.RemoveInvalidInstructions();
      RsPathProcedure Path = lgPth.Path;
      ItemCount = AddPathDivider(List, ItemCount, Path);
      if (Path.Instructions.Count > 0)
      {
        PathItem MoveItem = null;
        PathItem prevItem = null;
        PathItem ActionItem = null;

        for (int i = 0; i < Path.Instructions.Count; i++)
        {
          if (Path.Instructions[i] is RsMoveInstruction)
          {
            // Every move, converted or not, advances the motion index that the sync lookups
            // compare against.
            SyncMoveData.IncrementMotionItemIndex();
            RsMoveInstruction move = (RsMoveInstruction)Path.Instructions[i];
            RsInstructionArgument cirPointArg = move.GetCirPointArgument();
            if (cirPointArg is not null)
            { // Add item for the circpoint
              LgMoveInstruction lgMove = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
              if (lgMove.CirclePointValid())
              {
                if (List.Controls.Count <= ItemCount)
                {
                  List.Controls.Add(new PathItem());
                }
                PathItem Item = (PathItem)List.Controls[ItemCount];
                Item.Init(ItemCount, _RsData, Path, i, true, false, SyncMoveData);
                ItemCount++;
                Item.ActiveMechUnits = _ActiveMechUnitsList.LastActiveMechUnits;
                Item.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
                Item.ImageChanged += new PathItem.PathItemEventHandler(pathItem_ImageChanged);
              }
              else
              { // Make it a linear because one of the points is missing
                lgPth.ConvertMotionTypeBadCircularToLinear(i);
                move = (RsMoveInstruction)Path.Instructions[i];    // Update for instructions after circul
              }
            }
            else
            { // Possibly add item for the via point
              RsInstructionArgument viaPointArg = move.GetViaPointArgument();
              if (viaPointArg is not null)
              {
                LgMoveInstruction lgMove = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[i]);
                if (lgMove.HasToPoint)  // Contains a point or none and should be corrected
                {
                  if (lgMove.ViaPointValid())
                  {
                    if (List.Controls.Count <= ItemCount)
                    {
                      List.Controls.Add(new PathItem());
                    }
                    PathItem Item = (PathItem)List.Controls[ItemCount];
                    Item.Init(ItemCount, _RsData, Path, i, false, true, SyncMoveData);
                    ItemCount++;
                    Item.ActiveMechUnits = _ActiveMechUnitsList.LastActiveMechUnits;
                    Item.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
                    Item.ImageChanged += new PathItem.PathItemEventHandler(pathItem_ImageChanged);
                  }
                  else
                  { // Make it a linear because one of the points is missing
                    lgPth.ConvertMotionTypeBadViaToLinear(i);
                    move = (RsMoveInstruction)Path.Instructions[i];  // Update for instructions after circul
                  }
                }
                else if (lgMove.HasJointPos)
                {
                  if (List.Controls.Count <= ItemCount)
                  {
                    List.Controls.Add(new PathItem());
                  }
                  PathItem Item = (PathItem)List.Controls[ItemCount];
                  Item.Init(ItemCount, _RsData, Path, i, false, true, SyncMoveData);
                  ItemCount++;
                  Item.ActiveMechUnits = _ActiveMechUnitsList.LastActiveMechUnits;
                  Item.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
                  Item.ImageChanged += new PathItem.PathItemEventHandler(pathItem_ImageChanged);
                }
              }
            }
            if (List.Controls.Count <= ItemCount)
            {
              List.Controls.Add(new PathItem());
            }
            MoveItem = (PathItem)List.Controls[ItemCount];
            MoveItem.Init(ItemCount, _RsData, Path, i, false, false, SyncMoveData);
            ItemCount++;
            MoveItem.ActiveMechUnits = _ActiveMechUnitsList.LastActiveMechUnits;
            MoveItem.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
            MoveItem.ItemDoubleClick += new PathItem.PathItemEventHandler(pathItem_ItemDoubleClick);
            MoveItem.ImageChanged += new PathItem.PathItemEventHandler(pathItem_ImageChanged);
            // prevItem is the last target move and survives action items in between, so Approach,
            // action, Begin still links. Joint moves reset it to null.
            if (prevItem is not null & MoveItem.ItemType == PathItem.PathItemType.PThTarget)
            {
              switch (MoveItem.LgTarget.InstructionType)
              { // Update relation between item Approach-First
                // The Approach item gets the Begin target as its reference, and both items record
                // each other's index.
                case PathItem.PathItemInstructionType.Begin:
                  if (prevItem.InstructionType == PathItem.PathItemInstructionType.Approach)
                  {
                    prevItem.RelatedIndex = MoveItem.Index;
                    prevItem.LgTarget.ReferenceTarget = MoveItem.LgTarget.Target;
                    MoveItem.RelatedIndex = prevItem.Index;
                  }
                  break;
                // The Depart item takes the End target as its reference, the reverse direction of
                // the approach link.
                case PathItem.PathItemInstructionType.Depart:
                  if (prevItem.InstructionType == PathItem.PathItemInstructionType.End)
                  {
                    prevItem.RelatedIndex = MoveItem.Index;
                    MoveItem.LgTarget.ReferenceTarget = prevItem.LgTarget.Target;
                    MoveItem.RelatedIndex = prevItem.Index;
                  }
                  break;
              }
              // An action between two target moves counts as in-process when either neighbouring
              // target is.
              if (ActionItem is not null)
              {
                if (prevItem.IsProcessSection)
                {
                  ActionItem.IsProcessSection = true;
                }
                else
                {
                  ActionItem.IsProcessSection = MoveItem.IsProcessSection;
                }
              }
            }
            if (MoveItem.ItemType == PathItem.PathItemType.PThTarget)
            {
              prevItem = MoveItem;
            }
            else
            {
              prevItem = null;
            }
            ActionItem = null;
          }
          else if (Path.Instructions[i] is RsActionInstruction)
          {
            if (List.Controls.Count <= ItemCount)
            {
              List.Controls.Add(new PathItem());
            }
            ActionItem = (PathItem)List.Controls[ItemCount];
            ActionItem.Init(ItemCount, _RsData, Path, i);
            ItemCount++;
            switch (ActionItem.ItemType)
            {
              // The new sync state is pushed back only into a preceding move that is not already
              // in synchronised motion.
              case PathItem.PathItemType.PThMoveSynchronization:
                SyncMoveData = ActionItem.SyncMoveData;

                if (MoveItem is not null)
                {
                  if (!MoveItem.SyncMoveData.SyncMoveOn)
                  {
                    MoveItem.UpdateSyncData(SyncMoveData);
                  }
                  MoveItem = null; // To handle sequencenes of Sync.. Sync.. Move..
                }

                break;
              case PathItem.PathItemType.PThMoveStart:
                SyncMoveData = ActionItem.SyncMoveData;
                break;
              case PathItem.PathItemType.PThMoveEnd:
                SyncMoveData = ActionItem.SyncMoveData;
                break;
              // Same copy-and-append rule as in LoadEndOfLastPathProcedure, but without advancing
              // any slot count, since every action here gets its own slot.
              case PathItem.PathItemType.PThMechStart:
                {
                  PpActiveMechUnits actMechUnits = _ActiveMechUnitsList.LastActiveMechUnits.Copy();
                  LgActionInstruction lgAct = new LgActionInstruction((RsActionInstruction)Path.Instructions[i]);
                  string nameMechUnit = lgAct.GetArgumentValueByArgName("MechUnit");
                  if (nameMechUnit.Length > 0)
                  {
                    LgTask lgTask = new LgTask(Task);
                    RsMechanicalUnit mU = lgTask.GetMechUnitByName(nameMechUnit);
                    if (mU is not null)
                    {
                      if (!actMechUnits.Contains(mU.Name))
                      {
                        actMechUnits.Add(new PpActiveMechUnit(mU.Name, mU.DeactivationAllowed));
                        _ActiveMechUnitsList.Add(actMechUnits);
                      }
                    }
                  }
                }
                break;
              case PathItem.PathItemType.PThMechEnd:
                {
                  PpActiveMechUnits actMechUnits = _ActiveMechUnitsList.LastActiveMechUnits.Copy();
                  LgActionInstruction lgAct = new LgActionInstruction((RsActionInstruction)Path.Instructions[i]);
                  string nameMechUnit = lgAct.GetArgumentValueByArgName("MechUnit");
                  if (nameMechUnit.Length > 0)
                  {
                    LgTask lgTask = new LgTask(Task);
                    RsMechanicalUnit mU = lgTask.GetMechUnitByName(nameMechUnit);
                    if (mU is not null)
                    {
                      actMechUnits.Remove(mU.Name);
                      _ActiveMechUnitsList.Add(actMechUnits);
                    }
                  }
                }
                break;
            }
            ActionItem.ActiveMechUnits = _ActiveMechUnitsList.LastActiveMechUnits;
            // Action items subscribe to click and double click but not ImageChanged, so they do
            // not report pointer or cursor changes through it.
            ActionItem.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
            ActionItem.ItemDoubleClick += new PathItem.PathItemEventHandler(pathItem_ItemDoubleClick);
          }
        }
      }
      return ItemCount;  // First item in the last opened path procedure
    }

    /// <summary>
    /// Adds a new divider item to the itemlist
    /// </summary>
    /// <param name="List">The path list (Panel)</param>
    /// <param name="ItemCount">The number of total items (int)</param>
    /// <param name="Path">The RsPathProcedure</param>
    /// <returns></returns>
    private int AddPathDivider(Panel List, int ItemCount, RsPathProcedure Path)
    {
      int counter = ItemCount;
      if (List.Controls.Count <= counter)
      {
        List.Controls.Add(new PathItem());
      }

      // The three-argument Init turns the reused slot into a divider, which only reports clicks.
      PathItem DividerItem = (PathItem)List.Controls[counter];
      DividerItem.Init(counter, _RsData, Path);
      counter++;
      DividerItem.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
      return counter;
    }

    const string TempEntryPointName = "PpTempSim";  // The TEMP point name used in wizards 
    /// <summary>
    /// True when the task's entry point is the temporary name; a missing task gives false.
    /// </summary>
    public bool TempEntryPointSet
    {
      get
      {
        LgTask lgTask = new LgTask(this.RsData);
        if (lgTask.Task is not null)
        {
          if (lgTask.Task.EntryPoint == ItemListView.TempEntryPointName)
          {
            return true;
          }
        }
        return false;
      }
    }

    public bool HasOpenNodes
    {
      get
      {
        if (_PathNodeList.Count > 0)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// The preceding path's name is included, so a path shown only by its last move also reports as
    /// open.
    /// </summary>
    public bool PathIsOpen(string PathName)
    {
      if (_PathNamesOpenPaths.Count > 0 && _PathNamesOpenPaths.ContainsKey(PathName))
      {
        return true;
      }
      return false;
    }

    public ArrayList OpenedNodeList
    {
      get
      {
        return _PathNodeList;
      }
    }

    /// <summary>
    /// False with no anchor node, or when any opened node's path no longer has a parent. With no
    /// opened nodes it is true.
    /// </summary>
    public bool OpenPathsValid
    {
      get
      {
        if (_FirstSelectedNode is null)
        {
          return false;
        }
        NodeBase currentNodeBase = (NodeBase)_FirstSelectedNode.Tag;
        if (_PathNodeList.Count > 0)
        {
          for (int i = 0; i < _PathNodeList.Count; i++)
          {
            TreeNode node = (TreeNode)_PathNodeList[i];
            NodePathProcedure nodePathProcedure = (NodePathProcedure)node.Tag;
            if (nodePathProcedure.LgPath.Path.Parent is null)
            {
              return false;
            }
          }
        }
        return true;
      }
    }

    public string TaskName
    {
      get
      {
        return m_TaskName.Text;
      }
      set
      {
        m_TaskName.Text = value;
      }
    }

    /// <summary>
    /// The colours are only re-applied on a real change of state.
    /// </summary>
    public bool IsActive
    {
      get
      {
        return _IsActive;
      }
      set
      {
        if (_IsActive != value)
        {
          _IsActive = value;
          if (_IsActive)
          {
            SetItemListActive();
          }
          else
          {
            SetItemListNotActive();
          }
        }
      }
    }

    /// <summary>
    /// Last measured strip height, 56 or 70.
    /// </summary>
    public int ControlSize
    {
      get
      {
        return _SizeLast;
      }
    }

    /// <summary>
    /// Walks min to max: the first target item becomes Begin, later ones Process, and the last one
    /// is then set to End; items without a target are skipped. A single target ends up as End.
    /// Callers must ensure the range has a target, as SelectionCanBeConvertedToProcess does.
    /// </summary>
    public void ConvertSelectionToProcess()
    {
      PathItem lastItemInProc = null;
      int nextInstructionType = PathItem.PathItemInstructionType.Begin;
      for (int i = this.SelectedIndexMin; i <= this.SelectedIndexMax; i++)
      {
        PathItem item = (PathItem)ItemList.Controls[i];
        if (item.HasTarget)
        {
          item.LgTarget.SetRefMatrixInvertOfTarget();
          item.LgTarget.InstructionType = nextInstructionType;
          nextInstructionType = PathItem.PathItemInstructionType.Process;
          lastItemInProc = item;
        }
      }
      lastItemInProc.LgTarget.InstructionType = PathItem.PathItemInstructionType.End;

      // Path frames for the new section are computed over the same range and written to each
      // listed item.
      LgPathMath lgPathMath = new LgPathMath(ItemList, SelectedIndexMin, SelectedIndexMax);
      lgPathMath.UpdatePathCoordinateSystem();
      for (int i = 0; i < lgPathMath.RefFrameDatas.Count; i++)
      {
        RefFrameData refFrame = (RefFrameData)lgPathMath.RefFrameDatas[i];
        PathItem item = (PathItem)ItemList.Controls[refFrame.PathItemIndex];
        item.LgTarget.RefMatrixSet(refFrame.RefMatrix,false);
      }
    }

    /// <summary>
    /// Only target motion items inside a process section trigger a recompute. Modified frames are
    /// written back, and for Begin or End items the linked approach or depart point is refreshed.
    /// The item at ItemIndex also gets that refresh when its own frame did not change.
    /// </summary>
    public void UpdatePathCoordinateSystem(int ItemIndex)
    {
      if (ItemIndex >= 0 & ItemIndex < ItemList.Controls.Count)
      {
        PathItem item = (PathItem)ItemList.Controls[ItemIndex];
        if (item.IsMotionInst & item.HasTarget && item.LgTarget.IsProcessSection)
        {
          LgPathMath lgPathMath = new LgPathMath(ItemList, ItemIndex);
          lgPathMath.UpdatePathCoordinateSystem();
          for (int i = 0; i < lgPathMath.RefFrameDatas.Count; i++)
          {
            RefFrameData refFrame = (RefFrameData)lgPathMath.RefFrameDatas[i];
            PathItem changedItem = (PathItem)ItemList.Controls[refFrame.PathItemIndex];
            if (refFrame.Modified)
            {
              changedItem.LgTarget.RefMatrixSet(refFrame.RefMatrix, true);
              if (refFrame.InstructionType == PathItem.PathItemInstructionType.Begin)
              {
                UpdateApproachPointIfPresent(refFrame.PathItemIndex);
              }
              if (refFrame.InstructionType == PathItem.PathItemInstructionType.End)
              {
                UpdateDepartPointIfPresent(refFrame.PathItemIndex);
              }
            }
            else if (refFrame.PathItemIndex == ItemIndex)
            {
              if (refFrame.InstructionType == PathItem.PathItemInstructionType.Begin)
              {
                UpdateApproachPointIfPresent(refFrame.PathItemIndex);
              }
              if (refFrame.InstructionType == PathItem.PathItemInstructionType.End)
              {
                UpdateDepartPointIfPresent(refFrame.PathItemIndex);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Copies the to-point's reference matrix, for Normal search type only, and its AngleXYS to the
    /// via item directly before it, so the via point follows the to-point's orientation.
    /// </summary>
    public void AdjustViaPoint(int ItemIndexToPoint)
    {
      if (ItemIndexToPoint >= 0 & ItemIndexToPoint < ItemList.Controls.Count)
      {
        PathItem toItem = (PathItem)ItemList.Controls[ItemIndexToPoint];
        if (toItem.HasTarget && toItem.InstructionType == PathItem.PathItemMotionType.Circ && !toItem.IsViaTarget)
        { // Check priorMotion item if circular
          PathItem prevItem = GetPathItemByIndex(ItemIndexToPoint - 1);
          if (prevItem is not null && prevItem.HasTarget && prevItem.IsViaTarget)
          {
            LgTargetMath lgMath = new LgTargetMath(toItem.LgTarget.Target);
            if (toItem.LgTarget.SearchType == PathItem.PathItemSearchType.Normal)
            {
              prevItem.LgTarget.RefMatrixSet(lgMath.RefMatrix, true);
            }
            Vector3 angleXYS = lgMath.AngleXYS;
            prevItem.LgTarget.SetAngleXYS(angleXYS);
          }
        }
      }
    }

    /// <summary>
    /// For a circular move, recomputes the selected circle point and writes back only modified
    /// frames, refreshing approach or depart points next to modified Begin or End items.
    /// </summary>
    public void AdjustCirclePoint(int ItemIndex)
    {
      if (ItemIndex >= 0 & ItemIndex < ItemList.Controls.Count)
      {
        PathItem item = (PathItem)ItemList.Controls[ItemIndex];
        if (item.MotionType == PathItem.PathItemMotionType.Circ)
        {
          LgPathMath lgPathMath = new LgPathMath(ItemList, ItemIndex);
          lgPathMath.UpdateSelectedViaPoint();
          for (int i = 0; i < lgPathMath.RefFrameDatas.Count; i++)
          {
            RefFrameData refFrame = (RefFrameData)lgPathMath.RefFrameDatas[i];
            if (refFrame.Modified)
            {
              PathItem changedItem = (PathItem)ItemList.Controls[refFrame.PathItemIndex];
              changedItem.LgTarget.RefMatrixSet(refFrame.RefMatrix, true);
              if (refFrame.InstructionType == PathItem.PathItemInstructionType.Begin)
              {
                UpdateApproachPointIfPresent(refFrame.PathItemIndex);
              }
              if (refFrame.InstructionType == PathItem.PathItemInstructionType.End)
              {
                UpdateDepartPointIfPresent(refFrame.PathItemIndex);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Called after the target of the item at ItemIndex was changed: the approach point before a
    /// Begin item, or the depart point after an End item, is recomputed from it, so it follows the
    /// target's new pose and external axes. Other items leave the list unchanged. An approach or
    /// depart point that is selected or marked is left alone: the same command changes it itself.
    /// </summary>
    public void UpdateApproachOrDepartPoint(int ItemIndex)
    {
      if (ItemIndex >= 0 & ItemIndex < ItemList.Controls.Count)
      {
        UpdateAppDepPoints((PathItem)ItemList.Controls[ItemIndex], true);
      }
    }

    /// <summary>
    /// Rereads each opened path and updates its tree node's display.
    /// </summary>
    public void UpdateOpenedPathTreeNodeStatus()
    {
      if (_PathNodeList != null && _PathNodeList.Count > 0)
      {
        for (int i = 0; i < _PathNodeList.Count; i++)
        {
          TreeNode openedNode = (TreeNode)_PathNodeList[i];
          NodePathProcedure openedNodePath = (NodePathProcedure)openedNode.Tag;
          openedNodePath.LgPath.UpdatePath();
          openedNodePath.UpdateTreeNode(openedNode);
        }
      }
    }

    /// <summary>
    /// For a Begin item, every Approach target right before it in the same path, excluding circle
    /// points, is put back at its shift from the Begin target and takes over its offset, angles and
    /// external axes.
    /// </summary>
    private void UpdateApproachPointIfPresent(int ItemIndex)
    {
      PathItem _approachItem = (PathItem)ItemList.Controls[ItemIndex];
      if (_approachItem.InstructionType == PathItem.PathItemInstructionType.Begin)
      {
        UpdateAppDepPoints(_approachItem);
      }
    }

    /// <summary>
    /// For an End item, every Depart target right after it is updated the same way; this search is
    /// not limited to the same path.
    /// </summary>
    private void UpdateDepartPointIfPresent(int ItemIndex)
    {
      PathItem _departItem = (PathItem)ItemList.Controls[ItemIndex];
      if (_departItem.InstructionType == PathItem.PathItemInstructionType.End)
      {
        UpdateAppDepPoints(_departItem);
      }
    }

    private void UpdateAppDepPoints(PathItem Item, bool leaveSelected = false)
    {
      foreach (PathItem motionItem in AppDepItems(Item))
      {
        if (leaveSelected && (motionItem.Selected | motionItem.Marked))
        {
          continue;
        }
        Matrix4 shift;
        if (_AppDepShifts.TryGetValue(motionItem, out shift))
        {
          motionItem.LgTarget.RefMatrixSet(Item.LgTarget.Target.ReferenceFrame.GlobalMatrix.Multiply(shift), false);
        }
        motionItem.LgTarget.SetAppDepPoint(Item.LgTarget.Target, true);
      }
    }

    /// <summary>
    /// The Approach targets before a Begin item, or the Depart targets after an End item, nearest
    /// first; empty for any other item.
    /// </summary>
    private System.Collections.Generic.List<PathItem> AppDepItems(PathItem Item)
    {
      System.Collections.Generic.List<PathItem> items = new System.Collections.Generic.List<PathItem>();
      bool begin = Item.InstructionType == PathItem.PathItemInstructionType.Begin;
      if (Item.HasTarget && (begin || Item.InstructionType == PathItem.PathItemInstructionType.End))
      {
        PathItem motionItem = Item;
        while ((motionItem = begin ? GetPriorMotionPathItemByIndex(motionItem.Index, true, true, true) : GetNextMotionPathItemByIndex(motionItem.Index, true)) is not null
          && motionItem.LgTarget.InstructionType == (begin ? PathItem.PathItemInstructionType.Approach : PathItem.PathItemInstructionType.Depart))
        {
          items.Add(motionItem);
        }
      }
      return items;
    }

    /// <summary>
    /// Sets the size and location of the controls
    /// </summary>
    /// <param name="ControlLength"></param>
    public void SetControlsSizeAndLocation(int ControlLength)
    {
      // The label is fixed at 16 pixels wide on the left, and the panel fills the rest of the
      // width.
      Width = ControlLength;
      m_TaskName.Location = new Point(0, 0);
      m_TaskName.Size = new Size(16, _SizeLast);
      m_TaskName.DisplayNormal = false;
      ItemList.Size = new Size(Width - m_TaskName.Width, _SizeLast);
      ItemList.Location = new Point(m_TaskName.Width, 0);
      // A horizontal scroll bar shrinks the client height. For example, a 56-pixel panel with a
      // 17-pixel bar has 39 pixels left, which is below 53, so the strip grows to 70. At 70
      // without a bar, 70 is above 56, so it shrinks back. Values from 53 to 56 keep the last
      // size.
      int heightItems = SetItemListHeight(ItemList);
      if (heightItems != _SizeLast)
      {
        _SizeLast = heightItems;
        m_TaskName.Height = _SizeLast;
        ItemList.Height = _SizeLast;
        Height = _SizeLast;
      }
    }

    private int SetItemListHeight(Panel ItemList)
    {
      Rectangle rect = ItemList.ClientRectangle;
      if (rect.Height < 53)
      {
        return _SizeWithSlideBar;
      }
      else if (ItemList.ClientRectangle.Height > _SizeWithNoSlideBar)
      {
        return _SizeWithNoSlideBar;
      }
      return _SizeLast;
    }
    private int SetItemListWidth(Panel ItemList)
    {
      Rectangle rect = ItemList.ClientRectangle;
      if (rect.Width < 53)
      {
        return _SizeWithSlideBar;
      }
      else if (ItemList.ClientRectangle.Width > _SizeWithNoSlideBar)
      {
        return _SizeWithNoSlideBar;
      }
      return _SizeLast;
    }
    /// <summary>
    /// Places items side by side assuming equal widths; with 60-pixel items, item 3 lands at x =
    /// 180.
    /// </summary>
    public void PositionPathItems()
    {
      for (int i = 0; i < ItemList.Controls.Count; i++)
      {
        PathItem path = (PathItem)ItemList.Controls[i];
        path.PositionControls();
        path.Location = new Point(path.Width * i, 0);
      }
    }


    /// <summary>
    /// Focus moves to the hidden TreeView so arrow keys reach m_KeyEventControl_KeyDown.
    /// </summary>
    void ActivateKeyBoardEvents()
    {
      m_KeyEventControl.Select();
    }

    /// <summary>
    /// Left and Right step to the adjacent motion item, while Up and Down jump to section
    /// boundaries. With Shift held, the range is extended instead of moving the active item.
    /// Nothing happens with an empty selection.
    /// </summary>
    private void m_KeyEventControl_KeyDown(object sender, KeyEventArgs e)
    {
      _SelectedIndexMin = -1;
      _SelectedIndexMax = -1;
      if (SelectedItems.Count > 0)
      {
        switch (e.KeyCode)
        {
          case Keys.Down:
            _KeyRightDown = true;
            pvItemIndexIncrement(true);
            break;
          case Keys.Left:
            pvItemIndexDecrement(false);
            if ((ModifierKeys & System.Windows.Forms.Keys.Shift) != 0)
            {
              EventArgs a = new EventArgs();
              if (UpdateToolbar is not null)
              {
                UpdateToolbar(this, a);
              }
            }
            break;
          case Keys.Right:
            _KeyRightDown = true;
            pvItemIndexIncrement(false);
            if ((ModifierKeys & System.Windows.Forms.Keys.Shift) != 0)
            {
              EventArgs a = new EventArgs();
              if (UpdateToolbar is not null)
              {
                UpdateToolbar(this, a);
              }
            }
            break;
          case Keys.Up:
            pvItemIndexDecrement(true);
            break;
        }
        _KeyRightDown = false;
      }
    }

    /// <summary>
    /// Starts at the active item, or with Shift at the last SelectedItems entry, which is the
    /// range's far end. Without Section it stops at the first later motion item; with Section it
    /// stops at the first Begin or End, otherwise at the last motion item seen. For example, from 4
    /// with Process at 6 and End at 8, Right goes to 6 and Down to 8.
    /// </summary>
    private void pvItemIndexIncrement(bool Section)
    {
      int activeIndex = ActivePathItem.Index;
      if ((ModifierKeys & System.Windows.Forms.Keys.Shift) != 0)
      {
        activeIndex = (int)SelectedItems[SelectedItems.Count - 1];
      }
      int index = activeIndex;
      if (activeIndex + 1 < ItemList.Controls.Count)
      {
        for (int i = activeIndex + 1; i < ItemList.Controls.Count; i++)
        {
          PathItem pathItem = (PathItem)ItemList.Controls[i];
          if (pathItem.IsMotionInst)
          {
            index = i;
            if (!Section ||
                (pathItem.InstructionType == PathItem.PathItemInstructionType.Begin |
                 pathItem.InstructionType == PathItem.PathItemInstructionType.End))
            {
              break;
            }
          }
        }
      }
      if (index != activeIndex)
      {
        if ((ModifierKeys & System.Windows.Forms.Keys.Shift) != 0)
        {
          SelectedRange(index);
        }
        else
        {
          EventArgs e = new EventArgs();
          if (ItemClick is not null)
          {
            ItemClick(this, e);
          }
          pvActivateItem(index, true, false);
        }
      }
    }

    /// <summary>
    /// Backward counterpart of pvItemIndexIncrement, where Section stops only at a Begin item.
    /// </summary>
    private void pvItemIndexDecrement(bool Section)
    {
      int activeIndex = ActivePathItem.Index;
      if ((ModifierKeys & System.Windows.Forms.Keys.Shift) != 0)
      {
        activeIndex = (int)SelectedItems[SelectedItems.Count - 1];
      }
      int index = activeIndex;
      if (activeIndex > 0)
      {
        for (int i = activeIndex - 1; i >= 0; i--)
        {
          PathItem pathItem = (PathItem)ItemList.Controls[i];
          if (pathItem.IsMotionInst)
          {
            index = i;
            if (!Section || (pathItem.InstructionType == PathItem.PathItemInstructionType.Begin))
            {
              break;
            }
          }
        }
      }

      if (index != activeIndex)
      {
        if ((ModifierKeys & System.Windows.Forms.Keys.Shift) != 0)
        {
          SelectedRange(index);
        }
        else
        {
          EventArgs e = new EventArgs();
          if (ItemClick is not null)
          {
            ItemClick(this, e);
          }
          pvActivateItem(index, true, false);
        }
      }
    }

    /// <summary>
    /// Only the DoubleClick action is forwarded, as a fresh copy of the event data, after
    /// UpdateToolbar.
    /// </summary>
    private void pathItem_ItemDoubleClick(object r, PathItemEventData e)
    {
      EventArgs ee = new EventArgs();
      if (AnyClick is not null)
      {
        AnyClick(this, ee);
      }
      _SelectedIndexMin = -1;
      _SelectedIndexMax = -1;
      switch (e.Action)
      {
        case (int)e_ItemClickAction.DoubleClick:
          EventArgs args = new EventArgs();
          if (UpdateToolbar is not null)
          {
            UpdateToolbar(this, args);
          }
          PathItemEventData eee = new PathItemEventData(e.Index, e.ItemType, e.Action, e.MousePosition);
          if (ItemDoubleClick is not null)
          {
            ItemDoubleClick(this, eee);
          }
          break;
      }
      ActivateKeyBoardEvents();
    }

    /// <summary>
    /// Keyboard focus is taken first, so later arrow keys act on this strip.
    /// </summary>
    private void pathItem_ItemClick(object r, PathItemEventData e)
    {
      ActivateKeyBoardEvents();
      EventArgs a = new EventArgs();
      if (AnyClick is not null)
      {
        AnyClick(this, a);
      }
      _SelectedIndexMin = -1;
      _SelectedIndexMax = -1;
      switch (e.Action)
      {
        case (int)e_ItemClickAction.ActivateItemList:
          EventArgs ee = new EventArgs();
          if (SetViewActive is not null)
          {
            SetViewActive(this, ee);
          }
          break;
        // Marks the item and appends its index, so the active item stays entry 0.
        case (int)e_ItemClickAction.MarkOne:
          PathItem itemControl = (PathItem)ItemList.Controls[e.Index];
          itemControl.Marked = true;
          SelectedItems.Add(e.Index);
          EventArgs aa = new EventArgs();
          if (UpdateToolbar is not null)
          {
            UpdateToolbar(this, aa);
          }
          break;
        case (int)e_ItemClickAction.MarkRange:
          SelectedRange(e.Index);
          EventArgs aaa = new EventArgs();
          if (UpdateToolbar is not null)
          {
            UpdateToolbar(this, aaa);
          }
          break;
        case (int)e_ItemClickAction.ControlClick:
        case (int)e_ItemClickAction.Click:
          EventArgs aaaa = new EventArgs();
          if (ItemClick is not null)
          {
            ItemClick(this, aaaa);
          }
          pvActivateItem(e.Index, false, false);
          break;
        // Accepted and ignored.
        case (int)e_ItemClickAction.MarkSpecial:   // for future use to e.g. mark all between for cicle points.. for Approach Etc..
          break;
        case (int)e_ItemClickAction.ShowMenu:
        case (int)e_ItemClickAction.ConnectorMenu:
        case (int)e_ItemClickAction.ClosePath:
          PathItemEventData eeee = new PathItemEventData(e.Index, e.ItemType, e.Action, e.MousePosition);
          if (ShowMenu is not null)
          {
            ShowMenu(this, eeee);
          }
          break;
      }
    }

    /// <summary>
    /// Keeps one pointer and one cursor at a time. When an item reports either, the previously
    /// recorded item loses its flag, and a newly shown pointer is scrolled into view.
    /// </summary>
    private void pathItem_ImageChanged(object r, PathItemEventData e)
    {
      PathItem pathItem = (PathItem)r;
      switch (e.Action)
      {
        case (int)PathItemEventData.eAction.ShowPointer:
          if (m_PointerItem is not null && (m_PointerItem.Index != pathItem.Index))
          {
            m_PointerItem.ShowProgPointer = false;
          }
          if (pathItem.ShowProgPointer)
          {
            m_PointerItem = pathItem;
            pvSetScrollPosition(m_PointerItem);
          }
          else
          {
            m_PointerItem = null;
          }
          break;
        case (int)PathItemEventData.eAction.ShowCursor:
          if (m_CursorItem is not null && (m_CursorItem.Index != pathItem.Index))
          {
            m_CursorItem.ShowCursor = false;
          }
          if (pathItem.ShowCursor)
          {
            m_CursorItem = pathItem;
          }
          else
          {
            m_CursorItem = null;
          }
          break;
      }
    }
    #region FormEvents

    /// <summary>
    /// The right-button flag is the shared PathView.MouseButtenRightPressed set in Form_MouseDown,
    /// so right clicks raise neither event, but focus still moves to the key control.
    /// </summary>
    private void Form_Click(object sender, EventArgs e)
    {
      if (!_IsActive & !PathView.MouseButtenRightPressed)
      {
        EventArgs ee = new EventArgs();
        if (SetViewActive is not null)
        {
          SetViewActive(this, ee);
        }
      }
      else if (_IsActive & !PathView.MouseButtenRightPressed)
      {
        EventArgs ee = new EventArgs();
        if (this.ReActivateView is not null)
        {
          this.ReActivateView(this, ee);
        }
      }
      ActivateKeyBoardEvents();
    }

    private void Form_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Right)
        PathView.MouseButtenRightPressed = true;
      else
        PathView.MouseButtenRightPressed = false;
    }

    private void Form_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Right)
      {
        // Uses the active index, item type 0 and the position relative to the control under the
        // mouse.
        PathItemEventData ee = new PathItemEventData(ActiveIndex, 0, (int)e_ItemClickAction.ClosePath, new Point(e.X, e.Y));
        if (ShowMenu is not null)
        {
          ShowMenu(this, ee);
        }
      }
    }

    #endregion FormEvents

    // This procedure is followed by: EventArgs e = new EventArgs(); UpdateToolbar...
    private void pvActivateItem(int ItemIndex, bool ActivateMotionItemOnly, bool FindFirstPathDivider)
    {
      // Clamps the index into range, for example -1 to 0 and 50 to 30 with 31 items, and unmarks
      // every marked entry after entry 0. FindFirstPathDivider moves index 0 forward to the first
      // divider, past prior-path items. ActivateMotionItemOnly then moves forward to the first
      // motion item, or to the last item if none exists. The chosen item ends as the only
      // selection and is scrolled into view.
      _SelectedIndexMin = -1;
      _SelectedIndexMax = -1;
      if (ItemList.Controls.Count == 0)
      {
        return;
      }
      if (SelectedItems.Count > 1)
      {
        for (int i = 1; i < SelectedItems.Count; i++)
        {
          PathItem itemTmp = (PathItem)ItemList.Controls[(int)SelectedItems[i]];
          itemTmp.Marked = false;
        }
      }

      if (ItemIndex < 0)
      {
        ItemIndex = 0;
      }
      if (ItemIndex >= ItemList.Controls.Count)
      {
        ItemIndex = ItemList.Controls.Count - 1;
      }
      PathItem item = (PathItem)ItemList.Controls[ItemIndex];
      if (FindFirstPathDivider && ItemIndex == 0)
      {
        for (int i = ItemIndex; i < ItemList.Controls.Count; i++)
        {
          item = ItemList.Controls[i] as PathItem;
          if (item.ItemType == PathItem.PathItemType.PathProcedureDivider)
          {
            break;
          }
        }
      }
      if (ActivateMotionItemOnly)
      {
        for (int i = item.Index; i < ItemList.Controls.Count; i++)
        {
          item = (PathItem)ItemList.Controls[i];
          if (item.IsMotionInst)
          {
            break;
          }
        }
      }
      // The previous active item is deselected only when it differs, so reactivating the same item
      // keeps its selected look.
      item.Selected = true;
      if (ActivePathItem != null && item.Selected)
      {
        if (ActivePathItem.Index != item.Index)
        {
          ActivePathItem.Selected = false;
        }
        ActivePathItem = item;
      }
      else if (item.Selected)
      {
        ActivePathItem = item;
      }
      else
      {
        ActivePathItem = null;
      }
      if (ActivePathItem != null)
      {
        pvSetAutoScrollPosition(ActivePathItem);
        SelectedItems.Clear();
        SelectedItems.Add(ActivePathItem.Index);        
        EventArgs e = new EventArgs();
        if (TargetSelected is not null)
        {
          TargetSelected(this, e);
        }
      }
      else
      {
        SelectedItems.Clear();
      }
    }

    /// <summary>
    /// An item past the right edge is scrolled so its left edge sits 8 item widths before the right
    /// edge. For example, width 60, client width 600 and index 20 give 1200 - 600 + 480 = 1080. An
    /// item left of view lands 8 widths from the left, giving 1200 - 480 = 720. Results below zero
    /// become 0.
    /// </summary>
    private void pvSetScrollPosition(PathItem Item)
    {
      if (Item is null)
      {
        return;
      }
      try
      {
        _SettingAutoScrollPosition = true;
        if (Item.Location.X > ItemList.ClientSize.Width - Item.Width)
        {
          int NewPos = ((Item.Index * Item.Width) - ItemList.ClientSize.Width) + (Item.Width * 8);
          if (NewPos < 0)
          {
            NewPos = 0;
          }
          ItemList.AutoScrollPosition = new Point(NewPos, 0);
        }
        else if (Item.Location.X < 0)
        {
          int NewPos = ((Item.Index * Item.Width) - (Item.Width * 8));
          if (NewPos < 0)
          {
            NewPos = 0;
          }
          ItemList.AutoScrollPosition = new Point(NewPos, 0);
        }
      }
      catch (System.Exception e)
      {
        MainClass.OutputLog(LogMessageSeverity.Information, "Failed to set scroll position.", e.Message);
      }
      finally
      {
        // The reached position is recorded so the next paint does not scroll back to an older one.
        _LastAutoScrollPosition = ItemList.AutoScrollPosition;
        _SettingAutoScrollPosition = false;
      }
    }

    /// <summary>
    /// Same placement as pvSetScrollPosition, but a scroll to the right also clears _KeyRightDown.
    /// </summary>
    private void pvSetAutoScrollPosition(PathItem Item)
    {
      if (Item is null)
      {
        return;
      }
      try
      {
        _SettingAutoScrollPosition = true;
        if (Item.Location.X > ItemList.ClientSize.Width - Item.Width)
        {
          int NewPos = (int)((Item.Index * Item.Width) - ItemList.ClientSize.Width) + (Item.Width * 8);
          if (NewPos < 0)
          {
            NewPos = 0;

          }
          ItemList.AutoScrollPosition = new Point(NewPos, 0);
          if (_KeyRightDown)
          {
            _KeyRightDown = false;
          }
        }
        else if (Item.Location.X < 0)
        {
          int NewPos = (int)((Item.Index * Item.Width) - (Item.Width * 8));
          if (NewPos < 0)
          {
            NewPos = 0;
          }
          ItemList.AutoScrollPosition = new Point(NewPos, 0);
        }
      }
      catch (System.Exception e)
      {
        MainClass.OutputLog(LogMessageSeverity.Information, "Failed to set auto scroll position.", e.Message);
      }
      finally
      {
        _LastAutoScrollPosition = ItemList.AutoScrollPosition;
        _SettingAutoScrollPosition = false;
      }
    }

    private bool IsVisible(int ItemIndex)
    {
      PathItem item = (PathItem)ItemList.Controls[ItemIndex];
      if (item.Location.X + item.Width < ItemList.DisplayRectangle.Width)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Selects from the active item to the end of its path, meaning the next divider. The item
    /// after it becomes active and selected, and the start keeps entry 0. For example, active 5
    /// with a divider at 12 gives [5, 6, …, 11], with 6 active.
    /// </summary>
    public void SelecteCurrentPath()
    {
      if (SelectedItems.Count > 1)
      {
        for (int i = 1; i < SelectedItems.Count; i++)
        {
          PathItem pathItem = ItemList.Controls[(int)SelectedItems[i]] as PathItem;
          if (pathItem is not null)
          {
            pathItem.Marked = false;
          }
        }
      }
      SelectedItems.Clear();
      _SelectedIndexMin = -1;
      _SelectedIndexMax = -1;
      int startIndx = ActivePathItem.Index;
     SelectedItems.Add(startIndx);
      for (int i = startIndx + 1; i < ItemList.Controls.Count; i++)
      {
        PathItem pathItem = ItemList.Controls[i] as PathItem;
        if (pathItem is not null)
        {
          if (pathItem.ItemType == PathItem.PathItemType.PathProcedureDivider)
          {
            break;
          }
          pathItem.Marked = true;
          pathItem.Selected = false;
          SelectedItems.Add(i);
        }
      }
      PathItem itemLast = ItemList.Controls[startIndx] as PathItem;
      if (itemLast is not null)
      {
        itemLast.Selected = false;
      }
      PathItem itemnow = ItemList.Controls[startIndx + 1] as PathItem;
      if (itemnow is not null)
      {
        itemnow.Selected = true;
        ActivePathItem = itemnow;
      }
    }

    /// <summary>
    /// Finds the first divider followed by a non-divider and selects from that divider to the end
    /// of the strip, across all opened paths. For example, prior items 0 to 1, a divider at 2 and
    /// an item at 3 give [2, 3, …, last] with 3 active; the divider entry itself is not marked.
    /// </summary>
    public void SelecteAllRange()
    {
      _SelectedIndexMin = -1;
      _SelectedIndexMax = -1;
      if (SelectedItems.Count == 1)
      {
        PathItem itemLast = ItemList.Controls[(int)SelectedItems[0]] as PathItem;
        if (itemLast is not null)
        {
          itemLast.Selected = false;
          itemLast.Marked = false;
        }
      }
      else if (SelectedItems.Count > 1)
      {
        for (int i = 1; i < SelectedItems.Count; i++)
        {
          PathItem pathItem = ItemList.Controls[(int)SelectedItems[i]] as PathItem;
          if (pathItem is not null)
          {
            pathItem.Marked = false;
          }
        }
      }
      SelectedItems.Clear();
      int startIndx = -1;
      for (int i = 0; i < ItemList.Controls.Count; i++)
      {
        PathItem pathItem = ItemList.Controls[i] as PathItem;
        if (pathItem is not null && pathItem.ItemType == PathItem.PathItemType.PathProcedureDivider)
        {
          if (i + 1 < ItemList.Controls.Count)
          {
            PathItem logItem = ItemList.Controls[i + 1] as PathItem;
            if (logItem is not null)
            {
              if (logItem.ItemType != PathItem.PathItemType.PathProcedureDivider)
              {
                startIndx = i + 1;
                break;
              }
            }
          }
        }
      }
      if (startIndx > 0) // 0 (zero) should be handled as a path divider.
      {
        SelectedItems.Add(startIndx - 1);
        for (int i = startIndx; i < ItemList.Controls.Count; i++)
        {
          PathItem pathItem = ItemList.Controls[i] as PathItem;
          if (pathItem is not null)
          {
            pathItem.Marked = true;
            pathItem.Selected = false;
            SelectedItems.Add(i);
          }
        }
        PathItem itemnow = ItemList.Controls[startIndx] as PathItem;
        if (itemnow is not null)
        {
          itemnow.Selected = true;
          ActivePathItem = itemnow;
        }
      }
    }

    /// <summary>
    /// Rebuilds the selection from the active item to Index inclusive, in either direction. For
    /// example, active 5 to 8 gives [5, 6, 7, 8], and active 5 to 2 gives [5, 4, 3, 2].
    /// </summary>
    private void SelectedRange(int Index)
    {
      if (SelectedItems.Count > 1)
      {
        for (int i = 1; i < SelectedItems.Count; i++)
        {
          PathItem itemTmp = (PathItem)ItemList.Controls[(int)SelectedItems[i]];
          itemTmp.Marked = false;
        }
      }
      SelectedItems.Clear();
      SelectedItems.Add(ActivePathItem.Index);
      if (Index > ActivePathItem.Index)
      {
        for (int i = ActivePathItem.Index + 1; i <= Index; i++)
        {
          PathItem itemTmp = (PathItem)ItemList.Controls[i];
          itemTmp.Marked = true;
          SelectedItems.Add(i);
        }
      }
      else if (Index < ActivePathItem.Index)
      {
        for (int i = ActivePathItem.Index - 1; i >= Index; i--)
        {
          PathItem itemTmp = (PathItem)ItemList.Controls[i];
          itemTmp.Marked = true;
          SelectedItems.Add(i);
        }
      }
    }

    private void SetItemListActive()
    {
      ItemList.BackColor = _BackColorActive;
      for (int i = 0; i < ItemList.Controls.Count; i++)
      {
        PathItem path = (PathItem)ItemList.Controls[i];
        path.IsActive = true;
      }
    }

    private void SetItemListNotActive()
    {
      ItemList.BackColor = _BackColorNotActive;
      for (int i = 0; i < ItemList.Controls.Count; i++)
      {
        PathItem path = (PathItem)ItemList.Controls[i];
        path.IsActive = false;
      }
    }

    /// <summary>
    /// The first node's parent colour is reset once, before each node's path is closed in list
    /// order.
    /// </summary>
    private void pvCloseOpenPaths(ArrayList List, bool UpdateStationGrapichs)
    {
      if (List.Count > 0)
      {
        TreeNode parentNode = (TreeNode)List[0];
        parentNode.Parent.BackColor = AppSettings.TreeNodeDefaultBackColor;
        for (int i = 0; i < List.Count; i++)
        {
          TreeNode node = (TreeNode)List[i];
          NodePathProcedure nodePathProcedure = (NodePathProcedure)node.Tag;
          nodePathProcedure.ClosePath(node);
          if (UpdateStationGrapichs)
          {
            Application.DoEvents();   // to allow the graphics to be updated after each path is closed.
          }
        }
      }
    }

    /// <summary>
    /// Walks up from the node's parent until a node tagged NodeTask is found and returns that
    /// node's text.
    /// </summary>
    private string GetRobotTaskName(TreeNode Node)
    {
      TreeNode node = Node;
      TreeNode currentNode;
      NodeBase nodeBase;
      do
      {
        currentNode = node;
        node = currentNode.Parent;
        nodeBase = (NodeBase)node.Tag;
      }
      while (!(nodeBase is NodeTask));
      return node.Text;
    }

    /// <summary>
    /// Returns the RsPathProcedure by name
    /// </summary>
    /// <param name="Task">The RsTask</param>
    /// <param name="PathName">The path name (string)</param>
    /// <returns></returns>
    private RsPathProcedure FindPathProcedure(RsTask Task, string PathName)
    {
      // Returns null when the task has no procedure with that name.
      if (Task.PathProcedures.Contains(PathName))
      {
        return Task.PathProcedures[PathName];
      }
      return null;
    }
  }//public class ItemListView : System.Windows.Forms.UserControl
}//namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
