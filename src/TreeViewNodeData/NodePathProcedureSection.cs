/*
 * Browser node for a section under a path procedure. It stores a configuration status that callers
 * can read and replace, but does not allow label editing.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
	public class NodePathProcedureSection : NodeBase
	{
		private ConfigurationStatus _pathStatus;

		private int _selectedImageIndex = -1;
		private int _imageIndex = -1;


		public NodePathProcedureSection(int controllerIndex, int taskIndex, int pathViewListIndex, ConfigurationStatus pathStatus)
			: base(controllerIndex, taskIndex, pathViewListIndex)
		{
			_pathStatus = pathStatus;

			if (!ImageList.Images.ContainsKey("Brw16_PathUndefine")) {
			    ImageList.Images.Add("Brw16_PathUndefine", (System.Drawing.Image) BrowserImages.Brw16_PathUndefine);
			}
			_imageIndex = ImageList.Images.IndexOfKey("Brw16_PathUndefine");

			_selectedImageIndex = _imageIndex;
		}

		public ConfigurationStatus PathStatus
		{
			get { return _pathStatus; }
			set { _pathStatus = value; }
		}

		public override bool AllowLabelEdit
		{
			get { return false; }
		}

		/// <summary>
		/// The node is always drawn with the undefined-path icon and an empty label; the stored
		/// PathStatus is not used here.
		/// </summary>
		public override void UpdateTreeNode(TreeNode treeNode)
		{
			treeNode.SelectedImageIndex = _selectedImageIndex;
			treeNode.ImageIndex = _imageIndex;
			treeNode.Text = "";
		}
	}
}
