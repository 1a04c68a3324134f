/*
 * Immutable record of one path-list event: the item's index, its type, the requested action and,
 * optionally, the mouse position.
 */
using System;
using System.Drawing;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathLists
{
    public class PathItemEventData
    {
        /// <summary>
        /// Action is stored as an int, so these values are passed in cast to int and must be
        /// compared the same way.
        /// </summary>
        public enum eAction
        {
            ActivateItemList,
            ControlClick,
            Click,
            MarkOne,
            MarkRange,
            MarkSpecial,
            ShowMenu,
            ConnectorMenu,
            ClosePath,
            ShowPointer,
            ShowCursor
        };

        /// <summary>
        /// The events a path item raises, as eAction values: a click in an inactive list
        /// activates the list, a click in the active list selects the item, Shift extends the
        /// range and Ctrl marks one more item. The right button asks for the item menu, in an
        /// inactive list for the list's own menu, and on the connector of a selected target for
        /// the connector menu. The item passes its double click on as ItemImageChanged, the value
        /// the list reads as a double click on that event.
        /// </summary>
        public static class ePathItemEvent
        {
            public const int ItemClick = (int)eAction.ActivateItemList;
            public const int ItemShowAsGeomTarget = (int)eAction.ControlClick;
            public const int PathItemSelect = (int)eAction.Click;
            public const int EditMoveTo = (int)eAction.MarkOne;
            public const int EditMoveFrom = (int)eAction.MarkRange;
            public const int ItemsOnlineMenuPopUp = (int)eAction.ShowMenu;
            public const int EditMenuPopUp = (int)eAction.ConnectorMenu;
            public const int ItemsOfflineMenuPopUp = (int)eAction.ClosePath;
            public const int ItemImageChanged = (int)eAction.ShowPointer;
            public const int ItemToCursorPos = (int)eAction.ShowCursor;
        }

        /// <summary>
        /// The menus the path view shows for an action: the list's own menu (close the path) and
        /// the connector menu with the approach and depart distances.
        /// </summary>
        public static class EAction
        {
            public const int ShowPathHeaderMenu = (int)eAction.ClosePath;
            public const int ShowShiftMenu = (int)eAction.ConnectorMenu;
        }

        int _Index;
        int _ItemType;
        int _Action;
        Point _MousePosition;

        /// <summary>
        /// Without a mouse position, the point defaults to (0,0).
        /// </summary>
        public PathItemEventData(int Index, int ItemType, int Action)
        {
            _Index = Index;
            _ItemType = ItemType;
            _Action = Action;
            _MousePosition = new Point(0, 0);
        }

        public PathItemEventData(int Index, int ItemType, int Action, Point MousePosition)
        {
            _Index = Index;
            _ItemType = ItemType;
            _Action = Action;
            _MousePosition = MousePosition;
        }

        public int Index
        {
            get { return _Index; }
        }

        public int ItemType
        {
            get { return _ItemType; }
        }

        public int Action
        {
            get { return _Action; }
        }

        public Point MousePosition
        {
            get { return _MousePosition; }
        }
    }
}
