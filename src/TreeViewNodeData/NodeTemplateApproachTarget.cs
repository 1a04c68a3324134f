/*
 * Tree node for one approach target of a template. It wraps a TargetPosition and exposes its
 * translation and orientation for editing. When the node has a parent, its label is the localized
 * target name plus a number that no sibling label uses, found by GetValidAppDepName. Without a
 * parent, the plain label is used.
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
  internal class NodeTemplateApproachTarget : NodeBase
  {
    #region Data Members
    private TargetPosition _targetPosition;
    private int _selectedImageIndex = -1;
    private int _imageIndex = -1;
    #endregion // Data Members

		#region Construction
    public NodeTemplateApproachTarget(int controllerIndex, int taskIndex, int pathViewListIndex, TargetPosition tp)
        : base(controllerIndex, taskIndex, pathViewListIndex) {
      // The node keeps the TargetPosition object it was given, so edits through Postion and
      // Orientation change that object.
      _targetPosition = tp;
      if (!NodeBase.ImageList.Images.ContainsKey("Brw16_ApproachTarget")) {
        NodeBase.ImageList.Images.Add("Brw16_ApproachTarget", ((System.Drawing.Image)(global::DRAVEVIO.Robotics.RSPP.Machining.Properties.BrowserImages.Brw16_ApproachTarget)));
      }
      _imageIndex = NodeBase.ImageList.Images.IndexOfKey("Brw16_ApproachTarget");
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
      // Parent is null until the node has been added to the tree, so numbering only happens once
      // the node has siblings.
      TreeNode tnParent = treeNode.Parent;
      if (tnParent != null) {
        // The label is the resource text, an underscore, and a number.
        treeNode.Text = string.Empty;
        treeNode.Text = GetValidAppDepName(ResManager.GetString("BRW_NODE_APPROACH_TARGET") + "_", tnParent);
      } else {
        treeNode.Text = ResManager.GetString("BRW_NODE_APPROACH_TARGET");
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
      // The search starts at the sibling count; for example, with three children and one already
      // labelled Name_3, the first pass rejects Name_3 and the second accepts Name_4.
      int idx = tnParent.Nodes.Count;
      string strName = strPreName + idx.ToString();
      // The caller clears the node's own label first, so only a change in siblings can give
      // this node a new number.
      while (nameOk == false) //do while unique name is not found
      {
        nameOk = true;
        // On a match, break restarts the scan from the first sibling with the next number, so a
        // name is accepted only after a full pass with no match; the loop ends because idx grows
        // and there are only so many siblings.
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

    /// <summary>
    /// Reads and writes the translation of the held TargetPosition directly.
    /// </summary>
    public DRAVEVIO.Robotics.Math.Vector3 Postion {
      get { return _targetPosition.Translation; }
      set { _targetPosition.Translation = value; }
    }

    public DRAVEVIO.Robotics.Math.Vector3 Orientation {
      // Reads and writes the orientation vector of the held TargetPosition directly.
      get { return _targetPosition.Orientation; }
      set { _targetPosition.Orientation = value; }
    }

    public TargetPosition Target {
      // Returns the same TargetPosition object the node holds, not a copy made here.
      get { return _targetPosition; }
    }
  }
}
