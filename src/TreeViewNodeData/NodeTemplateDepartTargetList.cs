/*
 * Fixed container node that groups the depart targets of a template. Like the approach target
 * list, it holds only the base indices, shows a shared icon and a localized label, and cannot be
 * renamed.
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
  internal class NodeTemplateDepartTargetList : NodeBase
  {
    #region Data Members
    private int _selectedImageIndex = -1;
    private int _imageIndex = -1;
    #endregion // Data Members

		#region Construction
    public NodeTemplateDepartTargetList(int controllerIndex, int taskIndex, int pathViewListIndex)
        : base(controllerIndex, taskIndex, pathViewListIndex) {
      // The image is added under this key only once, so building many nodes leaves one shared
      // entry.
      if (!NodeBase.ImageList.Images.ContainsKey("Brw16_DepartTargets")) {
        NodeBase.ImageList.Images.Add("Brw16_DepartTargets", ((System.Drawing.Image)(global::DRAVEVIO.Robotics.RSPP.Machining.Properties.BrowserImages.Brw16_DepartTargets)));
      }
      // The index is looked up after the add, so it points at the shared image either way.
      _imageIndex = NodeBase.ImageList.Images.IndexOfKey("Brw16_DepartTargets");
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
      // The label is a fixed resource string and does not depend on the template.
      treeNode.Text = ResManager.GetString("BRW_NODE_DEPART_TARGETS");
    }
  }
}
