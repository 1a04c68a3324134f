/*
 * Fixed container node that groups the approach and depart templates of a task. It holds nothing
 * beyond the base indices, shows a shared icon and a localized label, and cannot be renamed in the
 * tree.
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
  internal class NodeTemplateApproachDepartList : NodeBase
  {
    #region Data Members
    private int _selectedImageIndex = -1;
    private int _imageIndex = -1;
    #endregion // Data Members

		#region Construction
    public NodeTemplateApproachDepartList(int controllerIndex, int taskIndex, int pathViewListIndex)
        : base(controllerIndex, taskIndex, pathViewListIndex) {
      // The key "Brw16_AppraochDeparts" must be spelled the same in the check, the add and the
      // index lookup, or the node gets no icon.
      if (!NodeBase.ImageList.Images.ContainsKey("Brw16_AppraochDeparts")) {
        NodeBase.ImageList.Images.Add("Brw16_AppraochDeparts", ((System.Drawing.Image)(global::DRAVEVIO.Robotics.RSPP.Machining.Properties.BrowserImages.Brw16_AppraochDeparts)));
      }
      // The index is read after the add, so it is valid whether this node or an earlier one added
      // the image.
      _imageIndex = NodeBase.ImageList.Images.IndexOfKey("Brw16_AppraochDeparts");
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
    /// Updates the specified TreeNode with icon and text from this node object.
    /// </summary>
    /// <param name="treeNode">The Node to update.</param>
    public override void UpdateTreeNode(System.Windows.Forms.TreeNode treeNode) {
      treeNode.SelectedImageIndex = _selectedImageIndex;
      treeNode.ImageIndex = _imageIndex;
      // The label comes from the resources, so every node of this kind shows the same localized
      // text.
      treeNode.Text = ResManager.GetString("BRW_NODE_APPROACH_DEPART_TEMPLATES");
    }
  }
}
