/*
 * Tree node for a single robot task. It keeps the RsTask it finds at construction and shows the
 * task icon with a label made of the task name and its mechanical units text.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
  internal class NodeTask : NodeBase
  {
    #region Data Members
    private RsTask _task;
    #endregion // Data Members

    #region Construction
    public NodeTask(int controllerIndex, int taskIndex, int pathViewListIndex) : base(controllerIndex, taskIndex, pathViewListIndex)
    {
      // The task is resolved once here, from the active station, and exposed through Task.
      Station station = Project.ActiveProject as Station;
      _task = station.Irc5Controllers[controllerIndex].Tasks[taskIndex];

      // Checking the key first stops the shared list from gaining a duplicate image each time
      // another task node is built.
      if (!NodeBase.ImageList.Images.ContainsKey("Brw_Task"))
      {
        NodeBase.ImageList.Images.Add("Brw_Task",
          BrowserImages.Brw_Task);
      }
      _imageIndex = NodeBase.ImageList.Images.IndexOfKey("Brw_Task");
      _selectedImageIndex = _imageIndex;
    }
    #endregion // Construction

    #region Properties
    public RsTask Task
    {
      get { return _task; }
    }

    public override bool AllowLabelEdit
    {
      get
      {
        return false;
      }
    }
    #endregion // Properties

    public override void UpdateTreeNode(System.Windows.Forms.TreeNode treeNode)
    {
      treeNode.SelectedImageIndex = _selectedImageIndex;
      treeNode.ImageIndex = _imageIndex;

      Station station = (Station)Project.ActiveProject;
      // Looks the task up again from the indices instead of using _task, so the label follows
      // whatever task is at that position now.
      RsTask task = station.Irc5Controllers[ControllerIndex].Tasks[TaskIndex];

      ObjectLogic.LgTask lgTask = new ObjectLogic.LgTask(task);
      // For example, task T1 with mechanical units text R1 is shown as "T1 (R1)".
      treeNode.Text = task.Name + " (" + lgTask.MechUnitsAsText + ")";
    }

    #region Implementation
    /// <summary>
    /// -1 means no image; the constructor always replaces it with the index of the key it has just
    /// made sure exists.
    /// </summary>
    private int _selectedImageIndex = -1;
    private int _imageIndex = -1;
    #endregion // Implementation
  }
}
