/*
 * Tree node for one depart target of a template, built the same way as the approach target node.
 * It wraps a TargetPosition, exposes its translation and orientation for editing, and numbers its
 * label so that it differs from its siblings when it has a parent.
 */
using System;
using System.Windows.Forms;
using System.Text;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
  internal class NodeTemplateDepartTarget : NodeBase
  {
    #region Data Members
    private TargetPosition _targetPosition;
    private int _selectedImageIndex = -1;
    private int _imageIndex = -1;
    #endregion // Data Members

		#region Construction
    public NodeTemplateDepartTarget(int controllerIndex, int taskIndex, int pathViewListIndex, TargetPosition tp)
        : base(controllerIndex, taskIndex, pathViewListIndex) {
      // The node keeps the TargetPosition object it was given, so edits through Postion and
      // Orientation change that object.
      _targetPosition = tp;
      if (!NodeBase.ImageList.Images.ContainsKey("Brw16_DepartTarget")) {
        NodeBase.ImageList.Images.Add("Brw16_DepartTarget", ((System.Drawing.Image)(global::DRAVEVIO.Robotics.RSPP.Machining.Properties.BrowserImages.Brw16_DepartTarget)));
      }
      _imageIndex = NodeBase.ImageList.Images.IndexOfKey("Brw16_DepartTarget");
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
      // Until the node is added to the tree it has no parent, and the plain depart label is used.
      TreeNode tnParent = treeNode.Parent;
      if (tnParent != null) {
        // The label is the resource text, an underscore, and a number that no sibling uses.
        treeNode.Text = string.Empty;
        treeNode.Text = GetValidAppDepName(ResManager.GetString("BRW_NODE_DEPART_TARGET") + "_", tnParent);
      } else {
        treeNode.Text = ResManager.GetString("BRW_NODE_DEPART_TARGET");
      }
    }

    /// <summary>
    /// Returns a unique name in the collection, by adding the current number of objects
    /// to the defined prefix.
    /// </summary>
    /// <param name="strPreName">Prefix to use for unique name.</param>
    /// <returns>A unique name for the new object.</returns>
    private string GetValidAppDepName(string strPreName, System.Windows.Forms.TreeNode tnParent) {
      bool nameOk = false;
      // The first try uses the number of siblings; for example, a parent with two children
      // labelled X_0 and X_2 yields X_3, because X_2 is skipped.
      int idx = tnParent.Nodes.Count;
      string strName = strPreName + idx.ToString();
      // The caller clears the node's own label first, so only a change in siblings can give
      // this node a new number.
      while (nameOk == false) //do while unique name is not found
      {
        nameOk = true;
        // Each match restarts the scan from the first sibling with the next number, so the result
        // differs from every sibling label; the loop ends because idx only grows.
        foreach (System.Windows.Forms.TreeNode tn in tnParent.Nodes) {
          if (tn.Text == strName) {
            nameOk = false;
            //name exist try next number
            idx++;
            strName = strPreName + idx.ToString();
            break;
          }
        }
      }
      return strName;
    }

    public DRAVEVIO.Robotics.Math.Vector3 Postion {
      // Reads and writes the translation of the held TargetPosition directly.
      get { return _targetPosition.Translation; }
      set { _targetPosition.Translation = value; }
    }

    public DRAVEVIO.Robotics.Math.Vector3 Orientation {
      // Reads and writes the orientation vector of the held TargetPosition directly.
      get { return _targetPosition.Orientation; }
      set { _targetPosition.Orientation = value; }
    }

    public TargetPosition Target {
      // Returns the TargetPosition object held by the node.
      get { return _targetPosition; }
    }
  }
}
