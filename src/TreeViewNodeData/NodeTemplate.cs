/*
 * Defines the browser tree nodes for the template branch: a templates folder, a folder of path
 * generation settings templates with one node per settings object, and a process templates folder
 * with one node per application property. Each constructor registers its icon once in the shared
 * ImageList under a fixed key and caches the resulting index. UpdateTreeNode later copies that
 * index and a label onto the Windows Forms TreeNode it is given. Folder nodes take their label
 * from localized resource strings and refuse label editing. Leaf nodes show the Name of the object
 * they wrap, and only the process template leaf allows editing.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
    /// <summary>
    /// TemplateList
    /// </summary>
    internal class NodeTemplateList : NodeBase
    {

        /// <summary>
        /// Both indices start at -1 and are set in the constructor to the icon's position in the
        /// shared ImageList, so the node shows the same icon whether it is selected or not.
        /// </summary>
        int _selectedImageIndex = -1;
        int _imageIndex = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public NodeTemplateList(int controllerIndex, int taskIndex, int pathViewListIndex)
            : base(controllerIndex, taskIndex, pathViewListIndex)
        {
            // Set the template icon
            if (!ImageList.Images.ContainsKey("Brw16_Templates"))
            {
                // This runs only for the first node of this kind, because the ContainsKey check
                // keeps the shared ImageList from getting a second copy of the icon. Every later
                // node therefore finds the same index.
                ImageList.Images.Add("Brw16_Templates", BrowserImages.Brw16_Templates);
            }
            // IndexOfKey returns -1 if the key is missing, which is also the starting value of
            // both fields.
            _imageIndex = ImageList.Images.IndexOfKey("Brw16_Templates");
            _selectedImageIndex = _imageIndex;


        }



        #region NodeBase overrides

        /// <summary>
        /// The folder label comes from the resource strings, so renaming it from the tree is turned
        /// off.
        /// </summary>
        public override bool AllowLabelEdit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Icon and text are overwritten on every call, so the label always reflects the resource
        /// string at refresh time.
        /// </summary>
        public override void UpdateTreeNode(TreeNode treeNode)
        {
            treeNode.SelectedImageIndex = _selectedImageIndex;
            treeNode.ImageIndex = _imageIndex;
            treeNode.Text = ResManager.GetString("BRW_NODE_TEMPLATES");
        }

        #endregion
    }

    /// <summary>
    /// Process Machining PGS List 
    /// </summary>
    internal class NodeTemplateMachiningPGSList : NodeBase
    {
        
        int _selectedImageIndex = -1;
        int _imageIndex = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public NodeTemplateMachiningPGSList(int controllerIndex, int taskIndex, int pathViewListIndex)
            : base(controllerIndex, taskIndex, pathViewListIndex)
        {
            // Set path generation settings templates icon
            if (!ImageList.Images.ContainsKey("Brw16_PthGenerSettingTmpls"))
            {
                // This uses the same register-once pattern as the templates folder, with the icon
                // for the settings templates folder.
                ImageList.Images.Add("Brw16_PthGenerSettingTmpls", BrowserImages.Brw16_PthGenerSettingTmpls);
            }
            _imageIndex = ImageList.Images.IndexOfKey("Brw16_PthGenerSettingTmpls");
            _selectedImageIndex = _imageIndex;

        }

        #region NodeBase overrides

        public override bool AllowLabelEdit
        {
            get
            {
                return false;
            }
        }

        public override void UpdateTreeNode(TreeNode treeNode)
        {
            treeNode.SelectedImageIndex = _selectedImageIndex;
            treeNode.ImageIndex = _imageIndex;
            treeNode.Text = ResManager.GetString("BRW_NODE_PATH_GENERATION_SETTINGS_TEMPLATES");
        }

        #endregion
    }

    /// <summary>
    /// Machining Path Generation Settings
    /// </summary>
    public class NodeTemplateMachiningPGS : NodeBase
    {
        /// <summary>
        /// This is the settings object shown by the node, and its Name becomes the tree label.
        /// Assigning a new object through the setter changes the label only on the next
        /// UpdateTreeNode call.
        /// </summary>
        private PathGenerationSettings _pathGenerationSettings;

        int _selectedImageIndex = -1;
        int _imageIndex = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public NodeTemplateMachiningPGS(int controllerIndex, int taskIndex, int pathViewListIndex,
            PathGenerationSettings pathGenerationSettings)
            : base(controllerIndex, taskIndex, pathViewListIndex)
        {
            _pathGenerationSettings = pathGenerationSettings;

            // Set Machining Path Generation Setting icon
            if (!ImageList.Images.ContainsKey("Brw16_PthGenerSettingTmpl"))
            {
                ImageList.Images.Add("Brw16_PthGenerSettingTmpl", BrowserImages.Brw16_PthGenerSettingTmpl);
            }
            _imageIndex = ImageList.Images.IndexOfKey("Brw16_PthGenerSettingTmpl");
            _selectedImageIndex = _imageIndex;

        }

        /// <summary>
        /// Machinging path generation settings
        /// </summary>
        public PathGenerationSettings PathGenerationSettings
        {
            get
            {
                return _pathGenerationSettings;
            }
            set
            {
                _pathGenerationSettings = value;
            }
        }

        #region NodeBase overrides

        public override bool AllowLabelEdit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The settings object must be set before this runs, because its Name is read directly at
        /// refresh time.
        /// </summary>
        public override void UpdateTreeNode(TreeNode treeNode)
        {
            treeNode.SelectedImageIndex = _selectedImageIndex;
            treeNode.ImageIndex = _imageIndex;
            treeNode.Text = _pathGenerationSettings.Name;
        }

        #endregion
    }

    /// <summary>
    /// Process Template List
    /// </summary>
    public class NodeTemplateProcessTypeList : NodeBase
    {

        /// <summary>
        /// Task information given at construction and handed back read-only through TaskInfo, for
        /// callers that reach the task from this folder node.
        /// </summary>
        PpRsTaskInfo _taskInfo;

        int _selectedImageIndex = -1;
        int _imageIndex = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public NodeTemplateProcessTypeList(int controllerIndex, int taskIndex, int pathViewListIndex, int ActiveProcessIndex,
            PpRsTaskInfo taskInfo)
            : base(controllerIndex, taskIndex, pathViewListIndex)
        {
            
            _taskInfo = taskInfo;

            // Set process templates icon
            if (!ImageList.Images.ContainsKey("Brw16_Processes"))
            {
                ImageList.Images.Add("Brw16_Processes", BrowserImages.Brw16_Processes);
            }
            _imageIndex = ImageList.Images.IndexOfKey("Brw16_Processes");
            _selectedImageIndex = _imageIndex;

        }

        public PpRsTaskInfo TaskInfo
        {
            get
            {
                return _taskInfo;
            }
        }

        #region NodeBase overrides

        public override bool AllowLabelEdit
        {
            get
            {
                return false;
            }
        }

        public override void UpdateTreeNode(TreeNode treeNode)
        {
            treeNode.SelectedImageIndex = _selectedImageIndex;
            treeNode.ImageIndex = _imageIndex;
            treeNode.Text = ResManager.GetString("BRW_NODE_PROCESS_TEMPLATES");
        }

        #endregion
    }

    /// <summary>
    /// Maching Process Properties (Process Templates)
    /// </summary>
    public class NodeTemplateApplicationProperty : NodeBase
    {

        /// <summary>
        /// The process template wrapped by this node. There is no setter, so a node keeps the same
        /// ApplicationProperty instance for its whole life.
        /// </summary>
        ApplicationProperty _property;

        int _selectedImageIndex = -1;
        int _imageIndex = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public NodeTemplateApplicationProperty(int controllerIndex, int taskIndex, int pathViewListIndex, ApplicationProperty property)
            : base(controllerIndex, taskIndex, pathViewListIndex)
        {
            _property = property;

            // Set process icon
            if (!ImageList.Images.ContainsKey("Brw16_Process"))
            {
                ImageList.Images.Add("Brw16_Process", BrowserImages.Brw16_Process);
            }
            _imageIndex = ImageList.Images.IndexOfKey("Brw16_Process");
            _selectedImageIndex = _imageIndex;
        }

        /// <summary>
        /// Machining Process Properties
        /// </summary>
        public ApplicationProperty ApplicationProperty
        {
            get
            {
                return _property;
            }
        }

        #region NodeBase overrides

        /// <summary>
        /// Unlike the folder nodes, a process template can be renamed from the tree.
        /// </summary>
        public override bool AllowLabelEdit
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The text is read from the property's Name on every refresh, so a name stored in the
        /// ApplicationProperty shows up the next time the node is updated.
        /// </summary>
        public override void UpdateTreeNode(TreeNode treeNode)
        {
            treeNode.SelectedImageIndex = _selectedImageIndex;
            treeNode.ImageIndex = _imageIndex;
            treeNode.Text = _property.Name;
        }

        #endregion
    }
}
