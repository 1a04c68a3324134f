/*
 * Tree nodes for the machining browser: a schedule with its solutions, and a surface list with
 * surfaces and their solutions. Each node wraps either a path procedure (through LgPath) or a set
 * of faces. It registers its icon in the shared ImageList and sets the tree node's image and label
 * when UpdateTreeNode is called. Surface solutions keep their wizard settings as XML text on the
 * path procedure. GetSolutionWizardData reads that text back and joins it with the faces of the
 * matching surface node, which it finds by the procedure's module name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.Slider;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
namespace TreeViewNodeData
{
	#region Schedule node
	/// <summary>
	/// Represents a Schedule node in a PP Tree.
	/// </summary>
	class NodeSchedule: NodeBase
	{
		/// <summary>
		/// Wraps the schedule's path procedure. Other browser code can read it through
		/// LgScheduleProc.
		/// </summary>
		public LgPath _lgScheduleProc;

		int _selectedImageIndex = -1;
        int _imageIndex = -1;

		public NodeSchedule(int controllerIndex, int taskIndex, int pathViewListIndex, RsPathProcedure proc)
			: base( controllerIndex, taskIndex, pathViewListIndex)
		{
			this._lgScheduleProc = new LgPath(proc);
			
			// The icon is added under its key only once, so every schedule node resolves to the
			// same image index.
			if(!ImageList.Images.ContainsKey("Brw16_Schedule"))
			{
				ImageList.Images.Add("Brw16_Schedule", BrowserImages.Brw16_Schedule);
			}
			this._imageIndex = ImageList.Images.IndexOfKey("Brw16_Schedule");
			this._selectedImageIndex =  this._imageIndex;
		}

		public LgPath LgScheduleProc
		{
			get
			{
				return this._lgScheduleProc;
			}
		}

		#region override methods
		public override bool AllowLabelEdit
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Only the schedule and surface-list nodes take their label from a localised resource
		/// string. Solution and surface nodes show their own names.
		/// </summary>
		public override void UpdateTreeNode(TreeNode treeNode)
		{
			treeNode.SelectedImageIndex = this._selectedImageIndex;
			treeNode.ImageIndex = this._imageIndex;
			treeNode.Text = ResManager.GetString("BRW_NODE_SCHEDULE");
		}
		#endregion
	}
	#endregion Schedule node

	#region ScheduleSolution node
	/// <summary>
	/// Represents a ScheduleSolution node in a PP Tree.
	/// </summary>
	class NodeScheduleSolution: NodeBase
	{
		public LgPath _lgScheduleSolutionProc;

		int _selectedImageIndex = -1;
        int _imageIndex = -1;

		public NodeScheduleSolution(int controllerIndex, int taskIndex, int pathViewListIndex, RsPathProcedure proc)
			: base( controllerIndex, taskIndex, pathViewListIndex)
		{
			this._lgScheduleSolutionProc = new LgPath(proc);
			
			if(!ImageList.Images.ContainsKey("Brw16_Solution"))
			{
				ImageList.Images.Add("Brw16_Solution", BrowserImages.Brw16_Solution);
			}
			this._imageIndex = ImageList.Images.IndexOfKey("Brw16_Solution");
			this._selectedImageIndex =  this._imageIndex;
		}

        /// <summary>
        /// Builds a schedule solution from an existing surface solution. It takes that node's
        /// indices and its LgPath instead of wrapping a new procedure.
        /// </summary>
        public NodeScheduleSolution(NodeMachiningSurfaceSolution surSolution)
            : base(surSolution.ControllerIndex, surSolution.TaskIndex, surSolution.PathViewListIndex)
        {
            this._lgScheduleSolutionProc = surSolution.LgSurfaceSolutionProc;

            if (!ImageList.Images.ContainsKey("Brw16_Solution"))
            {
                ImageList.Images.Add("Brw16_Solution", BrowserImages.Brw16_Solution);
            }
            this._imageIndex = ImageList.Images.IndexOfKey("Brw16_Solution");
            this._selectedImageIndex = this._imageIndex;
        }

        /// <summary>
        /// True only when the task's main procedure holds an instruction with the same name as this
        /// solution's path. If the main procedure can't be found, the result is false.
        /// </summary>
        public bool SchdeuleSolutionValid
        {
            get
            {
                LgTask task = new LgTask(this.LgScheduleSolutionProc.Task);
                RsPathProcedure pathProc;
                // TryGetPathProcedure leaves pathProc null when no procedure has the main
                // procedure's name, and that case falls through to false.
                task.Task.PathProcedures.TryGetPathProcedure(task.VcMainModuleInfo.ProcedureInfo.ProcedureName, out pathProc);
                
                if (pathProc != null)
                {
                    int count = pathProc.Instructions.Count;
                    // Scans from the last instruction to the first and returns at the first match.
                    // For example, with instructions [Init, Path_10], a solution path named
                    // path_10 matches at index 1.
                    for (int i = count - 1; i >= 0; i--)
                    {
                        RsInstruction curRsPathProc = pathProc.Instructions[i];
                        // Both names are lowercased, so the match ignores case.
                        if (curRsPathProc.Name.ToLower() == this.LgScheduleSolutionProc.Path.Name.ToLower())
                            return true;
                    }

                    return false;
                }

                return false;
            }

        }

		public LgPath LgScheduleSolutionProc
		{
			get
			{
				return this._lgScheduleSolutionProc;
			}
		}

		#region override methods
		public override bool AllowLabelEdit
		{
			get
			{
				return false;
			}
		}

		public override void UpdateTreeNode(TreeNode treeNode)
		{
			treeNode.SelectedImageIndex = this._selectedImageIndex;
			treeNode.ImageIndex = this._imageIndex;
			// Label follows the current path name, so a rename shows up the next time the node is
			// updated.
			treeNode.Text = _lgScheduleSolutionProc.Path.Name;
		}
		#endregion

	}
	#endregion SchuduleSolution node
	
	#region SurfaceList node
	/// <summary>
	/// Represents a SurfaceList node in a PP Tree.
	/// </summary>
	class NodeMachiningSurfaceList: NodeBase
	{
		int _selectedImageIndex = -1;
        int _imageIndex = -1;

		public NodeMachiningSurfaceList(int controllerIndex, int taskIndex, int pathViewListIndex)
			: base( controllerIndex, taskIndex, pathViewListIndex)
		{
			if(!ImageList.Images.ContainsKey("Brw16_Surfaces"))
			{
				ImageList.Images.Add("Brw16_Surfaces", BrowserImages.Brw16_Surfaces);
			}
			this._imageIndex = ImageList.Images.IndexOfKey("Brw16_Surfaces");
			this._selectedImageIndex =  this._imageIndex;
		}

		#region override methods
		public override bool AllowLabelEdit
		{
			get
			{
				return false;
			}
		}

		public override void UpdateTreeNode(TreeNode treeNode)
		{
			treeNode.SelectedImageIndex = this._selectedImageIndex;
			treeNode.ImageIndex = this._imageIndex;
			treeNode.Text = ResManager.GetString("BRW_NODE_SURFACES");
		}
		#endregion
	}
	#endregion SurfaceList node

	#region Surface node
	/// <summary>
	/// Represents a Surface node in a PP Tree.
	/// </summary>
	public class NodeMachiningSurface: NodeBase
	{
		/// <summary>
		/// The faces chosen for this surface. The FaceList getter prunes this array in place.
		/// </summary>
		Face[] _faceList;
		string _surfaceName;

		int _selectedImageIndex = -1;
        int _imageIndex = -1;

		public NodeMachiningSurface(int controllerIndex, int taskIndex, int pathViewListIndex, Face[] faceList, string surfaceName)
			: base( controllerIndex, taskIndex, pathViewListIndex)
		{
			this._faceList = faceList;
			this._surfaceName = surfaceName;

			if(!ImageList.Images.ContainsKey("Brw16_Surface"))
			{
				ImageList.Images.Add("Brw16_Surface", BrowserImages.Brw16_Surface);
			}
			this._imageIndex = ImageList.Images.IndexOfKey("Brw16_Surface");
			this._selectedImageIndex =  this._imageIndex;
		}

		/// <summary>
		/// Drops every face whose body's parent is not a Part still placed in the active station,
		/// stores the shorter array, and returns it. Any exception raised while checking a face
		/// removes that face.
		/// </summary>
		public Face[] FaceList
		{
			get
			{
				Station station = Project.ActiveProject as Station;
				int count = _faceList.Length;
				// Faces are removed from a copy while the original array is indexed, so each i
				// still points at the face being checked.
				List<Face> faceList = new List<Face>(_faceList);
				// Walks backwards so that RemoveAt(i) never shifts an index still to be visited.
				// For example, with [A,B,C] and B invalid: i=2 keeps C, i=1 removes B, and the
				// result is [A,C].
				for (int i = count - 1; i >= 0; i--)
				{
					try
					{
						Face face = _faceList[i];
						
						// A body whose parent is not a Part throws here and is treated as invalid
						// like the explicit check below.
						Part part = (Part)face.Body.Parent;
						if (part.Parent == null || station.GraphicComponents.Contains(part.Name) == false)
							throw new Exception("The part contains these faces is not valid.");
					}
					catch (Exception e)
					{
						string message = e.Message;
						faceList.RemoveAt(i);						
					}
				}

				// The pruned array replaces the stored one, so later reads start from the
				// surviving faces only.
				_faceList = faceList.ToArray();
				return _faceList;
			}
		}

		public string SurfaceName
		{
			get
			{
				return this._surfaceName;
			}
			set
			{
				this._surfaceName = value;
			}
		}

		#region override methods
		/// <summary>
		/// Surfaces and surface solutions allow label editing, while the schedule and list nodes
		/// return false.
		/// </summary>
		public override bool AllowLabelEdit
		{
			get
			{
				return true;
			}
		}

		public override void UpdateTreeNode(TreeNode treeNode)
		{
			treeNode.SelectedImageIndex = this._selectedImageIndex;
			treeNode.ImageIndex = this._imageIndex;
			treeNode.Text = this._surfaceName;
		}
		#endregion
	}
	#endregion Surface node

	#region Surface Solution node
	/// <summary>
	/// Represents a Surface Solution node in a PP Tree.
	/// </summary>
	public class NodeMachiningSurfaceSolution: NodeBase
	{
		/// <summary>
		/// Wraps the solution's path procedure. Its PathGenerationSettings string holds the
		/// serialized wizard settings.
		/// </summary>
		public LgPath _lgSurfaceSolutionProc;

		int _selectedImageIndex = -1;
        int _imageIndex = -1;

		public NodeMachiningSurfaceSolution(int ControllerIndex, int TaskIndex, int PathViewListIndex, RsPathProcedure Proc)
			: base( ControllerIndex, TaskIndex, PathViewListIndex)
		{
			this._lgSurfaceSolutionProc = new LgPath(Proc);

			if(!ImageList.Images.ContainsKey("Brw16_Solution"))
			{
				ImageList.Images.Add("Brw16_Solution", BrowserImages.Brw16_Solution);
			}
			this._imageIndex = ImageList.Images.IndexOfKey("Brw16_Solution");
			this._selectedImageIndex =  this._imageIndex;
		}

		public LgPath LgSurfaceSolutionProc
		{
			get
			{
				return this._lgSurfaceSolutionProc;
			}
		}

		#region override methods
		public override bool AllowLabelEdit
		{
			get
			{
				return true;
			}
		}

		public override void UpdateTreeNode(TreeNode treeNode)
		{
			treeNode.SelectedImageIndex = this._selectedImageIndex;
			treeNode.ImageIndex = this._imageIndex;
			treeNode.Text = _lgSurfaceSolutionProc.Path.Name;
		}
		#endregion

		/// <summary>
		/// Rebuilds wizard input from the XML on the procedure plus the owning surface's name and
		/// current faces. Returns null when no settings have been stored.
		/// </summary>
		public WizardData GetSolutionWizardData()
		{
			//Load data from vc Procedure
			string pgs = LgSurfaceSolutionProc.PathGenerationSettings;
			// Empty settings mean the wizard never saved data for this solution, so there is
			// nothing to rebuild.
			if (pgs != string.Empty)
			{
				XmlSerializer ser = new XmlSerializer(typeof(PathGeneration.PathGenerationSettings));
				PathGeneration.PathGenerationSettings settings = (PathGeneration.PathGenerationSettings)ser.Deserialize(new System.IO.StringReader(pgs));

				PpBrowser ppbrwTool = ((DRAVEVIO.Robotics.RobotStudio.Environment.Window)MainClass.BrowserToolWindow).Control.Controls[0] as PpBrowser;
				// The owning surface node is looked up in the browser by controller, task and the
				// procedure's module name.
				TreeNode surfaceNode = ppbrwTool.GetSurfaceNodeByName(ControllerIndex, TaskIndex, LgSurfaceSolutionProc.Path.ModuleName);
				NodeMachiningSurface surface = surfaceNode.Tag as NodeMachiningSurface;

				// FaceList is read here, so faces whose parts left the station are pruned before
				// the wizard sees them.
				WizardData data = new WizardData(ControllerIndex, TaskIndex, surface.SurfaceName, surface.FaceList, settings);
				
				return data;
			}
			else
			{
				return null;
			}

		}

		/// <summary>
		/// Stores the wizard's path generation settings as XML on the procedure. This is the
		/// inverse of GetSolutionWizardData, which deserializes with the same type.
		/// </summary>
		public void SetSolutionWizardData(WizardData data)
		{
			XmlSerializer ser = new XmlSerializer(typeof(PathGeneration.PathGenerationSettings));
			StringBuilder strb = new StringBuilder();
			// Serializes into the StringBuilder, whose text then replaces any settings previously
			// stored.
			ser.Serialize(new System.IO.StringWriter(strb), data.PathGenerationSettings);

			this.LgSurfaceSolutionProc.PathGenerationSettings = strb.ToString();
		}
	}
	#endregion Surface Solution node
}

}
