/*
 * Fixed container node that groups the approach targets of a template. It holds only the base
 * indices, shows a shared icon and a localized label, and cannot be renamed.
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
  internal class NodeTemplateApproachTargetList : NodeBase
  {
    #region Data Members
    private int _selectedImageIndex = -1;
    private int _imageIndex = -1;
    #endregion // Data Members

		#region Construction
    public NodeTemplateApproachTargetList(int controllerIndex, int taskIndex, int pathViewListIndex)
        : base(controllerIndex, taskIndex, pathViewListIndex) {
      // The image is added under this key only once and is then shared by every node of this kind.
      if (!NodeBase.ImageList.Images.ContainsKey("Brw16_ApproachTargets")) {
        NodeBase.ImageList.Images.Add("Brw16_ApproachTargets", ((System.Drawing.Image)(global::DRAVEVIO.Robotics.RSPP.Machining.Properties.BrowserImages.Brw16_ApproachTargets)));
      }
      // The index is looked up after the add, so it is valid whichever node added the image.
      _imageIndex = NodeBase.ImageList.Images.IndexOfKey("Brw16_ApproachTargets");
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

    public override void UpdateTreeNode(System.Windows.Forms.TreeNode treeNode) {
      treeNode.SelectedImageIndex = _selectedImageIndex;
      treeNode.ImageIndex = _imageIndex;
      // The label is a fixed resource string, so it is the same for every template.
      treeNode.Text = ResManager.GetString("BRW_NODE_APPROACH_TARGETS");
    }
  }
}
