/*
 * Fixed container node that groups the calibrations of a task in the browser tree. It holds only
 * the base indices, adds its icon to the shared image list once, labels itself from the resources
 * and cannot be renamed.
 */
using System.Windows.Forms;
using System.Text;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
  /// <summary>
  /// This node represents a container for program calibrations (tools, work objects and reference frames)
  /// in the Path Generator navigation tree.
  /// </summary>
  internal class NodeCalibrationList : NodeBase
  {
    #region Data Members
    private int _selectedImageIndex = -1;
    private int _imageIndex = -1;
    #endregion // Data Members

		#region Construction
    public NodeCalibrationList(int controllerIndex, int taskIndex, int pathViewListIndex)
        : base(controllerIndex, taskIndex, pathViewListIndex) {
      // The image is added under this key only if it is missing, so the shared list keeps a single
      // entry.
      if (!NodeBase.ImageList.Images.ContainsKey("Brw16_Calibrations")) {
        NodeBase.ImageList.Images.Add("Brw16_Calibrations", ((System.Drawing.Image)(global::DRAVEVIO.Robotics.RSPP.Machining.Properties.BrowserImages.Brw16_Calibrations)));
      }
      // The index is read after the add, so it is valid whether this node or an earlier one added
      // the image.
      _imageIndex = NodeBase.ImageList.Images.IndexOfKey("Brw16_Calibrations");
      _selectedImageIndex = _imageIndex;		
    }
		#endregion // Construction
		
		#region Properties
    public override bool AllowLabelEdit {
      get {
        return false;
      }
    }
		#endregion // Properties

    /// <summary>
    /// Updates the specified tree node with data from this node.
    /// </summary>
    /// <param name="treeNode">The node to update.</param>
    public override void UpdateTreeNode(System.Windows.Forms.TreeNode treeNode) {
      treeNode.SelectedImageIndex = _selectedImageIndex;
      treeNode.ImageIndex = _imageIndex;
      // The label is a fixed localized string, the same for every task.
      treeNode.Text = ResManager.GetString("BRW_NODE_CALIBRATIONS");
    }
	}
}
