/*
 * Tree node for one calibration point. It wraps an RsTarget in an LgTarget, and on construction
 * sets the target's RobTarget module to the default calibration data module from the global
 * settings, so creating the node changes the target. The label is the target name, and renaming in
 * the tree is allowed.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
  /// <summary>
  /// A node representation of a calibration (also known as the frame) offset.
  /// </summary>
  internal class NodeCalibPoint : NodeBase
  {
    #region Data Members
    private LgTarget _lgCalibPoint;
    private int _selectedImageIndex = -1;
    private int _imageIndex = -1; 
    #endregion // Data Members

		#region Construction
    /// <summary>
    /// Initializes a node for calibration offset.
    /// </summary>
    /// <param name="controllerIndex">Robot controller number.</param>
    /// <param name="taskIndex">Path task number.</param>
    /// <param name="pathViewListIndex">Index of the view this node belong in.</param>
    /// <param name="target">Calibration target to work with.</param>
    public NodeCalibPoint(int controllerIndex, int taskIndex, int pathViewListIndex, RsTarget target)
        : base(controllerIndex, taskIndex, pathViewListIndex) {
      // Each node builds its own LgTarget wrapper around the given target.
      _lgCalibPoint = new Machining.ObjectLogic.LgTarget(target);
	    // The RobTarget behind the target is moved to the default calibration data module,
	    // replacing any module it had before.
	    _lgCalibPoint.Target.RobTarget.ModuleName = AppSettings.Global.VcSettings.DefaultCalibDataModuleName;
      if (!NodeBase.ImageList.Images.ContainsKey("Brw16_CalibPoint")) {
        NodeBase.ImageList.Images.Add("Brw16_CalibPoint", ((System.Drawing.Image)(global::DRAVEVIO.Robotics.RSPP.Machining.Properties.BrowserImages.Brw16_CalibPoint)));
      }
      // The index is read after the add, so it is valid whichever node added the image.
      _imageIndex = NodeBase.ImageList.Images.IndexOfKey("Brw16_CalibPoint");
      _selectedImageIndex = _imageIndex;
		}
		#endregion // Construction
		
		#region Properties
    public LgTarget LgCalibPoint {
      get { return _lgCalibPoint; }
    }

    public override bool AllowLabelEdit {
      get {
        // Calibration points, like calibration procedures, can be renamed in the tree.
        return true;
      }
    }
		#endregion // Properties

    public override void UpdateTreeNode(System.Windows.Forms.TreeNode treeNode) {
      treeNode.SelectedImageIndex = _selectedImageIndex;
      treeNode.ImageIndex = _imageIndex;
	    // The name is read on every refresh, so the label follows renames of the target.
	    treeNode.Text = _lgCalibPoint.Target.Name;
	  }
  }
}
