/*
 * A tree node that wraps one work object used for calibration. It registers the work object icon
 * once in the shared ImageList, shows the work object's name as its label and allows the label to
 * be edited. When the node has no work object, a refresh leaves the TreeNode untouched.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
    /// <summary>
    /// Calibration workobject
    /// </summary>
    internal class NodeCalibWOBJ : NodeBase
    {
        /// <summary>
        /// Set once by the constructor and exposed read-only through WorkObject.
        /// </summary>
        private RsWorkObject _workObject;

        int _selectedImageIndex = -1;
        int _imageIndex = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public NodeCalibWOBJ(int controllerIndex, int taskIndex, int pathViewListIndex, RsWorkObject wobj)
            : base(controllerIndex, taskIndex, pathViewListIndex)
        {
            _workObject = wobj;
            if (!ImageList.Images.ContainsKey("Brw16_WorkObject"))
            {
                ImageList.Images.Add("Brw16_WorkObject", BrowserImages.Brw16_WorkObject);
            }
            _imageIndex = ImageList.Images.IndexOfKey("Brw16_WorkObject");
            _selectedImageIndex = _imageIndex;
        }

        /// <summary>
        /// The work object
        /// </summary>
        public RsWorkObject WorkObject
        {
            get
            {
                return _workObject;
            }
        }

        #region NodeBase overrides

        public override bool AllowLabelEdit
        {
            get
            {
                return true;
            }
        }

        public override void UpdateTreeNode(TreeNode treeNode)
        {
            // With no work object there is no name to show, so the node keeps whatever icon and
            // text it already had.
            if (_workObject == null)
            {
                return;
            }
            treeNode.SelectedImageIndex = _selectedImageIndex;
            treeNode.ImageIndex = _imageIndex;
            treeNode.Text = _workObject.Name;
        }

        #endregion
    }
}
