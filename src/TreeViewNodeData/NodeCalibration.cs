/*
 * Tree node for one calibration procedure. It wraps the RsPathProcedure in an LgPath, and on
 * construction sets the procedure's module to the default calibration data module named in the
 * global settings, so creating the node changes the procedure. The label is the procedure name,
 * and renaming in the tree is allowed.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
  /// <summary>
  /// A node representation of a calibration procedure. The procedure is placed in the
  /// default calibration data module.
  /// </summary>
  internal class NodeCalibration : NodeBase
  {
    #region Data Members
    private LgPath _lgCalibrationProc;
    private int _selectedImageIndex = -1;
    private int _imageIndex = -1;
    #endregion // Data Members

    #region Construction
    /// <summary>
    /// Initializes a node with calibration procedure.
    /// </summary>
    /// <param name="controllerIndex">Robot controller number,</param>
    /// <param name="taskIndex">Path task number.</param>
    /// <param name="calibrationProc">Calibration procedure to work with.</param>
    /// <param name="pathViewListIndex">Index of the view this node belong in.</param>
    public NodeCalibration(int controllerIndex, int taskIndex, int pathViewListIndex, RsPathProcedure calibrationProc)
        : base(controllerIndex, taskIndex, pathViewListIndex) {
      // Each node builds its own LgPath wrapper around the procedure it is given.
      _lgCalibrationProc = new Machining.ObjectLogic.LgPath(calibrationProc);
	    // Overwrites whatever module the procedure had each time a node is created for it.
	    _lgCalibrationProc.Path.ModuleName = AppSettings.Global.VcSettings.DefaultCalibDataModuleName;
      if (!NodeBase.ImageList.Images.ContainsKey("Brw16_Calibration")) {
        NodeBase.ImageList.Images.Add("Brw16_Calibration", ((System.Drawing.Image)(global::DRAVEVIO.Robotics.RSPP.Machining.Properties.BrowserImages.Brw16_Calibration)));
      }
      // The index is read after the add, so it is valid whichever node added the image.
      _imageIndex = NodeBase.ImageList.Images.IndexOfKey("Brw16_Calibration");
      _selectedImageIndex = _imageIndex;
    }
    #endregion // Construction

    #region Properties
    public LgPath LgCalibrationProc {
      get { return _lgCalibrationProc; }
    }

    public override bool AllowLabelEdit {
      get {
        // Unlike the template and list nodes, calibration procedures can be renamed in the tree.
        return true;
      }
    }
		#endregion // Properties

    public override void UpdateTreeNode(System.Windows.Forms.TreeNode treeNode) {
      treeNode.SelectedImageIndex = _selectedImageIndex;
      treeNode.ImageIndex = _imageIndex;
	    // The name is read again on every refresh, so the label follows renames of the procedure.
	    treeNode.Text = _lgCalibrationProc.Path.Name;
	  }
  }
}
