/*
 * Wraps a robot path procedure in an LgPath and shows it as one browser node. Its configuration
 * status picks one of four icons, each registered once in the shared ImageList. Open and selected
 * flags set the node's background colour and underline. Opening, closing and selecting go through
 * LgPath and then repaint the node. Renaming first checks the new name against the task that owns
 * the path.
 */
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
	public class NodePathProcedure : NodeBase
	{
		private LgPath _lgPath;
		private bool _pathOpen;
		private bool _pathSelected;
		private int _selectedImageIndex = -1;
		private int _imageIndex_PathExecuted = -1;
		private int _imageIndex_PathNoSolution = -1;
        private int _imageIndex_PathUndefine = -1;
		private int _imageIndex_PathUnValidate = -1;
		private static readonly System.Drawing.Font _underlineNodeFont = new System.Drawing.Font(SystemInformation.MenuFont, System.Drawing.FontStyle.Underline);
		private static readonly System.Drawing.Font _regularNodeFont = new System.Drawing.Font(SystemInformation.MenuFont, System.Drawing.FontStyle.Regular);


		public NodePathProcedure(int controllerIndex, int taskIndex, int pathViewListIndex, RsPathProcedure Path)
			: base(controllerIndex, taskIndex, pathViewListIndex)
		{

			_lgPath = new LgPath(Path);
			_lgPath.ShowPath = LgPath.ShowPath;
			
			_pathOpen = false;
			_pathSelected = false;

			// Each icon is added only when its key is missing, so every node shares one image
			// entry; the index is looked up afterwards in both cases.
			if (!ImageList.Images.ContainsKey("Brw16_PathExecuted")) {
			    ImageList.Images.Add("Brw16_PathExecuted", (System.Drawing.Image) BrowserImages.Brw16_PathExecuted);
			}
			_imageIndex_PathExecuted = ImageList.Images.IndexOfKey("Brw16_PathExecuted");
			
			if (!ImageList.Images.ContainsKey("Brw16_PathNoSolution")) {
			    ImageList.Images.Add("Brw16_PathNoSolution", (System.Drawing.Image) BrowserImages.Brw16_PathNoSolution);
			}
			_imageIndex_PathNoSolution = ImageList.Images.IndexOfKey("Brw16_PathNoSolution");
			
			if (!ImageList.Images.ContainsKey("Brw16_PathUndefine")) {
			    ImageList.Images.Add("Brw16_PathUndefine", (System.Drawing.Image) BrowserImages.Brw16_PathUndefine);
			}
			_imageIndex_PathUndefine = ImageList.Images.IndexOfKey("Brw16_PathUndefine");
			
			if (!ImageList.Images.ContainsKey("Brw16_PathUnValidate")) {
			    ImageList.Images.Add("Brw16_PathUnValidate", (System.Drawing.Image) BrowserImages.Brw16_PathUnValidate);
			}
			_imageIndex_PathUnValidate = ImageList.Images.IndexOfKey("Brw16_PathUnValidate");

			_selectedImageIndex = _imageIndex_PathExecuted;
		}

		public LgPath LgPath
		{
			get { return _lgPath; }
		}

		public override bool AllowLabelEdit
		{
			get { return true; }
		}

		public override void UpdateTreeNode(TreeNode treeNode)
		{
			// ImageIndex and SelectedImageIndex get the same value, so the icon stays the same
			// when the node is selected. Any status other than these three gets the undefined
			// icon.
			if (_lgPath.PathStatus == ConfigurationStatus.Unvalidated) {
				treeNode.SelectedImageIndex = _imageIndex_PathUnValidate;
				treeNode.ImageIndex = _imageIndex_PathUnValidate;				
			}
			else if (_lgPath.PathStatus == ConfigurationStatus.Executed) {
				treeNode.SelectedImageIndex = _imageIndex_PathExecuted;
				treeNode.ImageIndex = _imageIndex_PathExecuted;				
			}
			else if (_lgPath.PathStatus == ConfigurationStatus.NoSolution) {
				treeNode.SelectedImageIndex = _imageIndex_PathNoSolution;
				treeNode.ImageIndex = _imageIndex_PathNoSolution;				
			}
			else {
				treeNode.SelectedImageIndex = _imageIndex_PathUndefine;
				treeNode.ImageIndex = _imageIndex_PathUndefine;				
			}
			
			treeNode.Text = _lgPath.Path.Name;

			// While the path is open, the font is left alone, so it keeps whatever the last update
			// as a closed path gave it. Only closed paths switch between underlined (selected) and
			// regular.
			if (_pathOpen)
			{
				treeNode.BackColor = _lgPath.Color;
			}
			else
			{
				treeNode.BackColor = AppSettings.TreeNodeDefaultBackColor;

				if (_pathSelected)
				{
					treeNode.NodeFont = _underlineNodeFont;
				}
				else
				{
					treeNode.NodeFont = _regularNodeFont;
				}
			}

		}

		/// <summary>
		/// True only when LgPath exists and its path still has a parent. An exception while reading
		/// the parent also counts as invalid, so callers can use this as a guard without a try
		/// block.
		/// </summary>
		public bool PathValid
		{
			get
			{
				if (LgPath != null)
				{
					try
					{
						if (LgPath.Path.Parent != null)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
					catch
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Select Path
		/// </summary>
		public void SelectPath(bool Select)
		{
			// The flag is stored for any valid path, but LgPath highlighting is only passed on
			// while the path is not open.
			if (PathValid)
			{
				_pathSelected = Select;
                if (!_pathOpen && LgPath.Path.Parent != null)
				{
					LgPath.SelectPath(_pathSelected);
				}
			}
		}

		/// <summary>
		/// Select Path
		/// </summary>
		public void SelectPath(bool Select, bool ShowPath)
		{
		    if (PathValid)
		    {
		        // ShowPath is set before delegating, so the selection call below already sees the
		        // new value.
		        LgPath.ShowPath = ShowPath;
		        SelectPath(Select);
		    }
		}

		public bool PathSelected { get { return _pathSelected; } }


		public bool PathIsOpen { get { return _pathOpen; } }


		public void OpenPath(TreeNode n)
		{
			if (PathValid)
			{
				// The flag is set before UpdateTreeNode so the node is drawn with the path's
				// colour.
				_pathOpen = true;
				LgPath.OpenPath();
				UpdateTreeNode(n);
			}

		}

		public void ClosePath(TreeNode n)
		{
            // The flag is cleared even for an invalid path, so the node never stays marked as
            // open. LgPath gets the current selection so it can keep the highlight.
            _pathOpen = false;
			if (PathValid)
			{
				LgPath.ClosePath(_pathSelected);
				UpdateTreeNode(n);
			}
		}

		public bool ModifyPathName(string newName)
		{
			// The task is found from this node's ControllerIndex and TaskIndex in the active
			// station. The name is applied only if LgTask accepts it; otherwise a warning is shown
			// and false is returned.
			Station station = (Station)Project.ActiveProject;
			RsTask task = station.Irc5Controllers[ControllerIndex].Tasks[TaskIndex];
			LgTask lgTask = new LgTask(task);
			
			if(lgTask.IsValidRapidNameNotInUse(newName))
			{
				LgPath.Path.Name = newName;				
				return true;
			}
			MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_NAME"), ResManager.GetString("PP_APPNAME"),
				MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return false;
		}
	}
}
