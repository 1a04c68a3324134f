/*
 * Each of the three constructors first resets every field to a default, then resolves the
 * controller and task from the active station by index. Only when both indexes are in range does
 * it seed SolutionName from LgTask.GetValidRapidName, passing "Solution", "_" and 1; otherwise the
 * name stays null. The Controller and Task properties resolve the same indexes again on every
 * read, against whatever project is active then. The four settings properties pass reads through
 * to the held PathGenerationSettings. For XML serialization, the faces, controller, task, template
 * name and settings sub-parts are skipped, while indexes, names, flags and the whole settings
 * object are kept.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    /// <summary>
    /// Plain holder that the wizard fills step by step; apart from the constructors, no setter
    /// validates or cross-checks its value.
    /// </summary>
    public class WizardData
    {
        //source
        private string _machiningSurfaceName;
        /// <summary>
        /// Null when the first constructor is used; the second constructor guarantees at least one
        /// face.
        /// </summary>
        private Face[] _machiningSurface;
        /// <summary>
        /// Zero-based index into the active station's Irc5Controllers; the constructors tolerate
        /// out-of-range values, but Controller and Task do not.
        /// </summary>
        private int _controllerIndex;
        private int _taskIndex;
        
        //target
        private string _selectedPGSTemplateName;
        private string _solutionName;
        private bool _autoConfig;
        private bool _syncToVC;
        private bool _mergedIntoOnePath;
        private bool _solutionIsLearning;
        private PathGenerationSettings _pathGenerationSettings;

        /// <summary>
        /// Builds data with no machining surface, so MachiningSurface and MachiningSurfaceName
        /// start null.
        /// </summary>
        public WizardData(int controllerIndex, int taskIndex)
        {
            this._machiningSurfaceName = null;
            this._machiningSurface = null;
            this._controllerIndex = controllerIndex;
            this._taskIndex = taskIndex;
            this._selectedPGSTemplateName = string.Empty;
            this._solutionName = null;
            this._autoConfig = false;
            this._syncToVC = false;
            this._mergedIntoOnePath = false;
            this._solutionIsLearning = false;
            this._pathGenerationSettings = new PathGenerationSettings();

            // The range checks below read station directly, so the active project must be a
            // Station for any constructor to run.
            Station station = Project.ActiveProject as Station;
            RsIrc5Controller controller = null;
            RsTask task = null;
            // Example: with two controllers, index 2 or -1 fails this check, controller stays null
            // and so do task and the solution name.
            if (this._controllerIndex >= 0 && this._controllerIndex < station.Irc5Controllers.Count)
            {
                // The cast with as yields null for a controller of another type, and the next
                // check then skips the task lookup.
                controller = station.Irc5Controllers[this._controllerIndex] as RsIrc5Controller;
            }
            if ((null != controller) && this._taskIndex >= 0 && this._taskIndex < controller.Tasks.Count)
            {
                task = controller.Tasks[this._taskIndex];
            }
            if (null != task)
            {
                // Runs only when both indexes resolved; the result is a default the user can
                // overwrite through SolutionName.
                this._solutionName = (new LgTask(task)).GetValidRapidName("Solution", "_", 1);
            }
        }

        /// <summary>
        /// Same as the first constructor, except that it also stores a surface name and faces.
        /// </summary>
        public WizardData(int controllerIndex, int taskIndex, string machiningSurfaceName, Face[] machiningSurface) 
        {
            // A null array and an empty array are both rejected before any field is set; the third
            // constructor has no such check.
            if (machiningSurface == null || machiningSurface.Length == 0)
            {
                throw new ArgumentException("This machining surface must have face inside.", "machiningSurface");
            }

            this._machiningSurfaceName = machiningSurfaceName;
            this._machiningSurface = machiningSurface;
            this._controllerIndex = controllerIndex;
            this._taskIndex = taskIndex;
            this._selectedPGSTemplateName = string.Empty;
            this._solutionName = null;
            this._autoConfig = false;
            this._syncToVC = false;
            this._mergedIntoOnePath = false;
            this._solutionIsLearning = false;
            this._pathGenerationSettings = new PathGenerationSettings();

            Station station = Project.ActiveProject as Station;
            RsIrc5Controller controller = null;
            RsTask task = null;
            if (this._controllerIndex >= 0 && this._controllerIndex < station.Irc5Controllers.Count)
            {
                controller = station.Irc5Controllers[this._controllerIndex] as RsIrc5Controller;
            }
            if ((null != controller) && this._taskIndex >= 0 && this._taskIndex < controller.Tasks.Count)
            {
                task = controller.Tasks[this._taskIndex];
            }
            if (null != task)
            {
                this._solutionName = (new LgTask(task)).GetValidRapidName("Solution", "_", 1);
            }
        }

        /// <summary>
        /// Stores the given settings object itself instead of a new one, so later changes made
        /// through this instance also show in the caller's object.
        /// </summary>
        public WizardData(int controllerIndex, int taskIndex,
                          string machiningSurfaceName, Face[] machiningSurface, PathGenerationSettings settings)
        {
            this._machiningSurfaceName = machiningSurfaceName;
            this._machiningSurface = machiningSurface;
            this._controllerIndex = controllerIndex;
            this._taskIndex = taskIndex;
            this._selectedPGSTemplateName = string.Empty;
            this._solutionName = null;
            this._autoConfig = false;
            this._syncToVC = false;
            this._mergedIntoOnePath = false;
            this._solutionIsLearning = false;
            // The four settings properties read through this reference, so it must be non-null
            // before they are used.
            this._pathGenerationSettings = settings;

            Station station = Project.ActiveProject as Station;
            RsIrc5Controller controller = null;
            RsTask task = null;
            if (this._controllerIndex >= 0 && this._controllerIndex < station.Irc5Controllers.Count)
            {
                controller = station.Irc5Controllers[this._controllerIndex] as RsIrc5Controller;
            }
            if ((null != controller) && this._taskIndex >= 0 && this._taskIndex < controller.Tasks.Count)
            {
                task = controller.Tasks[this._taskIndex];
            }
            if (null != task)
            {
                this._solutionName = (new LgTask(task)).GetValidRapidName("Solution", "_", 1);
            }
        }

        #region Get Data Property

        [XmlIgnore]
        public RsIrc5Controller Controller
        {
            // Resolved again on each read with no range check, unlike the constructors, so
            // ControllerIndex must be valid at that moment.
            get
            {
                Station station = (Station)Project.ActiveProject;
                RsIrc5Controller controller = station.Irc5Controllers[this._controllerIndex] as RsIrc5Controller;
                
                return controller;
            }
        }

        [XmlIgnore]
        public RsTask Task
        {
            get
            {
                Station station = (Station)Project.ActiveProject;
                // If the controller at this index is not an RsIrc5Controller, the as cast yields
                // null and reading Tasks throws NullReferenceException.
                RsTask task = (station.Irc5Controllers[this._controllerIndex] as RsIrc5Controller).Tasks[this._taskIndex];

                return task;
            }
        }

        public string MachiningSurfaceName
        {
            get
            {
                return this._machiningSurfaceName;
            }
            set
            {
                this._machiningSurfaceName = value;
            }
        }

        /// <summary>
        /// Get the faces of this face selection
        /// </summary>
        [XmlIgnore]
        public Face[] MachiningSurface
        {
            // Skipped by XML serialization, so after deserializing only MachiningSurfaceName comes
            // back, and the faces stay null until set again.
            get
            {
                return this._machiningSurface;
            }

            set
            {
                this._machiningSurface = value;
            }
        }

        public int ControllerIndex
        {
            get
            {
                return this._controllerIndex;
            }

            // Changing the index does not recompute SolutionName; the constructor's default name
            // stays tied to the original task.
            set
            {
                this._controllerIndex = value;
            }
        }

        public int TaskIndex
        {
            get
            {
                return this._taskIndex;
            }

            // Together with ControllerIndex, this selects the task that Task returns.
            set
            {
                this._taskIndex = value;
            }
        }

        /// <summary>
        /// The template name choosed by user in GUI.
        /// </summary>
        [XmlIgnore]
        public string SelectedPGSTemplateName
        {
            // Starts as an empty string rather than null, and it is not serialized.
            get
            {
                return _selectedPGSTemplateName;
            }
            set
            {
                _selectedPGSTemplateName = value;
            }
        }


        /// <summary>
        /// The new machining solution name.
        /// </summary>
        public string SolutionName
        {
            // May be null when the constructor could not resolve the task, so readers should
            // expect null.
            get
            {
                return _solutionName;
            }
            set
            {
                _solutionName = value;
            }           
        }

        /// <summary>
        /// Configurate Robot and Workpiece automatically.
        /// </summary>
        public bool AutoConfig
        {
            get
            {
                return _autoConfig;
            }
            // Stored only; all option flags start false and nothing here acts on them.
            set
            {
                _autoConfig = value;
            }
        }

        public bool SolutionIsLearning
        {
            get
            {
                // Defaults to false in every constructor.
                return _solutionIsLearning;
            }
            set
            {
                _solutionIsLearning = value;
            }
        }

        public bool SyncToVC
        {
            get
            {
                // Defaults to false in every constructor.
                return _syncToVC;
            }
            set
            {
                _syncToVC = value;
            }
        }

        public bool MergedIntoOnePath
        {
            get
            {
                return _mergedIntoOnePath;
            }
            // Defaults to false in every constructor.
            set
            { 
                _mergedIntoOnePath = value;
            }
        }

        public PathGenerationSettings PathGenerationSettings
        {
            get
            {
                return _pathGenerationSettings;
            }
            // Replacing this object also changes what MachiningInfo, ToolAndWobjInfo, PatternInfo
            // and TargetAndPathInfo return, because they keep no copies of their own.
            set
            {
                _pathGenerationSettings = value;
            }
        }

        /// <summary>
        /// Path generation settings: Proces.
        /// </summary>
        [XmlIgnore]
        public MachiningInfo MachiningInfo
        {
            get
            {
                // Skipped by XML serialization because it is already serialized as part of
                // PathGenerationSettings.
                return this._pathGenerationSettings.MachiningInfo;
            }
        }

        /// <summary>
        /// Path generation settings: Tool &amp; CoSys.
        /// </summary>
        [XmlIgnore]
        public ToolAndWobjInfo ToolAndWobjInfo
        {
            get
            {
                // Maps to ToolWOBJInfo on the settings object; the property name differs from the
                // name it reads.
                return this._pathGenerationSettings.ToolWOBJInfo;
            }
        }

        /// <summary>
        /// Path generation settings: Pattern.
        /// </summary>
        [XmlIgnore]
        public PatternInfo PatternInfo
        {
            get
            {
                // Read through the current settings object on every access.
                return this._pathGenerationSettings.PatternInfo;
            }
        }

        /// <summary>
        /// Path generation settings: Target &amp; Path
        /// </summary>
        [XmlIgnore]
        public TargetAndPathInfo TargetAndPathInfo
        {
            get
            {
                // Maps to TargetPathInfo on the settings object, and like the other three it
                // throws NullReferenceException while the settings are null.
                return this._pathGenerationSettings.TargetPathInfo;
            }
        }
        #endregion
    }
}
