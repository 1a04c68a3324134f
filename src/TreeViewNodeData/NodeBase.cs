/*
 * Base data for every node in the machining browser tree. It identifies a task by controller index
 * and task index, together with the index of the path view list the node belongs to. Subclasses
 * add their icon to the shared static ImageList once, under a name key. They override
 * UpdateTreeNode to set a TreeNode's icons and text, and AllowLabelEdit to allow renaming. Station
 * objects are not stored here; RsData and GetLgTask build new wrappers from the indices on every
 * call, using the active station.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
  /// <summary>
  /// Data container for items in the treeview of the PathGen GUI.
  /// </summary>
  [Serializable()]
    public class NodeBase
    {
    #region Data Members
    /// <summary>
    /// Created on first access and shared by all node types; images are looked up by name, so each
    /// icon is stored once whatever the number of nodes.
    /// </summary>
    static private ImageList _imageList;    // Every Node has a pointer to the ImageList to use in the Tree control.

    int _controllerIndex;
    int _taskIndex;
    int _pathViewListIndex;
    #endregion // Data Members
		
		#region Construction
    public NodeBase(int ControllerIndex, int TaskIndex, int PathViewListIndex) {
      _controllerIndex = ControllerIndex;
      _taskIndex = TaskIndex;
      _pathViewListIndex = PathViewListIndex;
    }
		#endregion // Construction
		
		#region Properties
    public static ImageList ImageList {
      get {
        if (_imageList == null) {
          _imageList = new ImageList();
	        _imageList.TransparentColor = System.Drawing.Color.Transparent;
	        _imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
        }
        return _imageList;
      }
    }

    /// <summary>
    /// A new PpRsData is built from the two indices on each read.
    /// </summary>
    public PpRsData RsData {
      get {
        return new PpRsData(this._controllerIndex, this._taskIndex);
      }
    }

    public int ControllerIndex {
      get {
        return _controllerIndex;
      }
    }
    public int TaskIndex {
      get {
        return _taskIndex;
      }
    }
    public int PathViewListIndex {
      get {
        return _pathViewListIndex;
      }
    }
    public virtual bool AllowLabelEdit {
      get {
        return false;
      }
    }
		#endregion // Properties

		#region Interface

    /// <summary>
    /// Modify TreeNode accoding to data
    /// </summary>
		public virtual void UpdateTreeNode(TreeNode treeNode) {}

    /// <summary>
    /// Returns a bool indicating if the specified node is beloning to the same task.
    /// </summary>
    /// <param name="nb">Node to check if part of the same task.</param>
    /// <returns>True if specified node is in the same task.</returns>
    public bool IsSameTask(NodeBase nb) {
      // Only the controller and task indices are compared; nodes from different path view lists of
      // the same task count as the same task.
      if (ControllerIndex == nb.ControllerIndex && TaskIndex == nb.TaskIndex)
        return true;
      return false;
    }
    #endregion // Interface

    #region Implementation
    public static ObjectLogic.LgTask GetLgTask(NodeBase nc) {
      // The active project must be a Station, and both indices must be within range of its
      // controllers and tasks.
      Station station = (Station)Project.ActiveProject;
      ObjectLogic.LgTask task = new ObjectLogic.LgTask(station.Irc5Controllers[nc.ControllerIndex].Tasks[nc.TaskIndex]);
      return task;
    }
    #endregion // Implementation
  }  // end NodeBase
}
