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
