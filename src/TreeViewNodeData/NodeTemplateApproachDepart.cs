/*
 * Tree node for one approach and depart template, wrapping an ApproachDepartStyle. The label is
 * the style's name, and the Name property reads and writes that name on the held style. Label
 * editing in the tree is off, so renaming goes through Name.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
  internal class NodeTemplateApproachDepart : NodeBase
  {
    #region Data Members
    private ApproachDepartStyle _approachDepartStyle;
    private int _selectedImageIndex = -1;
    private int _imageIndex = -1;
    #endregion // Data Members

		#region Construction
    public NodeTemplateApproachDepart(int controllerIndex, int taskIndex, int pathViewListIndex, ApproachDepartStyle _adStyle)
        : base(controllerIndex, taskIndex, pathViewListIndex) {
      // The style is stored as given; UpdateTreeNode and Name both read it, so it must not be
      // null.
      _approachDepartStyle = _adStyle;
      if (!NodeBase.ImageList.Images.ContainsKey("Brw16_ApproachDepart")) {
        NodeBase.ImageList.Images.Add("Brw16_ApproachDepart", ((System.Drawing.Image)(global::DRAVEVIO.Robotics.RSPP.Machining.Properties.BrowserImages.Brw16_ApproachDepart)));
      }
      _imageIndex = NodeBase.ImageList.Images.IndexOfKey("Brw16_ApproachDepart");
      _selectedImageIndex = _imageIndex;		
    }
		#endregion // Construction
		
		#region Properties
    public ApproachDepartStyle ApproachDepartStyle {
      get {
        return this._approachDepartStyle;
      }
    }

    /// <summary>
    /// Renaming is not offered in the tree even though Name has a setter.
    /// </summary>
    public override bool AllowLabelEdit {
      get {
        return false;
      }
    }
		#endregion // Properties

    public override void UpdateTreeNode(System.Windows.Forms.TreeNode treeNode) {
      treeNode.SelectedImageIndex = _selectedImageIndex;
      treeNode.ImageIndex = _imageIndex;
      // The label is copied only when this runs, so after setting Name the caller must call
      // UpdateTreeNode again to show it.
      treeNode.Text = _approachDepartStyle.Name;
    }

    public string Name {
      get { return _approachDepartStyle.Name; }
      set { _approachDepartStyle.Name = value; }
    }
  }
}
