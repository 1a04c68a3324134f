/*
 * The add-in's settings. The directories of the shipped data files (process definitions,
 * instruction descriptions, default templates, tool defaults) lie below the add-in's own folder,
 * under Data. Global and DefaultRapidData hold the settings read from Data\AppSettings.xml, an
 * XmlSerializer form of AppSettings.SettingsFile; LoadAppSettings replaces them with the file's
 * content and keeps the built-in defaults when the file is missing or cannot be read. The colours,
 * StopOperation and the path item images are shared by all views and never read from the file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport
{
    public class AppSettings
    {
        /// <summary>
        /// Separator used when the code joins a folder and a file name.
        /// </summary>
        public const string cBackSlash = "\\";

        /// <summary>
        /// The folder of the add-in's assembly; the user manual is looked for here.
        /// </summary>
        public static readonly string cPowerPacDirectory = Path.GetDirectoryName(typeof(AppSettings).Assembly.Location);
        /// <summary>
        /// Folder of the shipped data files, Data below the add-in's folder.
        /// </summary>
        private static readonly string cDataDirectory = Path.Combine(cPowerPacDirectory, "Data");
        /// <summary>
        /// Ends with a separator, because callers append the file name directly.
        /// </summary>
        public static readonly string cProductAppDataDirectory = Path.Combine(cDataDirectory, "AppData") + Path.DirectorySeparatorChar;
        /// <summary>
        /// Where the template open and save dialogs start.
        /// </summary>
        public static readonly string cProcTemplateDirectory = Path.Combine(cDataDirectory, "Templates");
        /// <summary>
        /// Holds the default .prt, .adt and .pgs templates named in Global.
        /// </summary>
        public static readonly string cDefaultProcTemplateDirectory = Path.Combine(cProcTemplateDirectory, "Default");
        public static readonly string cDefaultProcDefinitionsDirectory = Path.Combine(cDataDirectory, "ProcessDefinitions");
        /// <summary>
        /// Action instruction descriptions, one file per instruction in an application subfolder.
        /// </summary>
        public static readonly string cDefaultActionInstructionDirectory = Path.Combine(cDataDirectory, "Instructions", "Action");
        /// <summary>
        /// Move instruction descriptions: the Common subfolder first, then the subfolder of the
        /// task's robot process.
        /// </summary>
        public static readonly string cDefaultMoveInstructionDirectory = Path.Combine(cDataDirectory, "Instructions", "Move");
        /// <summary>
        /// The settings file LoadAppSettings reads.
        /// </summary>
        private static readonly string cSettingsFile = Path.Combine(cDataDirectory, "AppSettings.xml");

        /// <summary>
        /// Path view background while the view is active and while it is not.
        /// </summary>
        public static readonly Color ActiveBackColor = SystemColors.Window;
        public static readonly Color NotActiveBackColor = SystemColors.Control;
        /// <summary>
        /// Background of the input that has the focus.
        /// </summary>
        public static readonly Color HighLightBackColor = Color.LightYellow;
        /// <summary>
        /// Background of the browser nodes in a multiple selection.
        /// </summary>
        public static readonly Color MultiSelectedBackColor = Color.LightSteelBlue;
        /// <summary>
        /// Empty, so a node reset to it takes the tree's own background again.
        /// </summary>
        public static readonly Color TreeNodeDefaultBackColor = Color.Empty;

        /// <summary>
        /// Set by the stop button; the running jump, move or simulation loops check it and stop.
        /// </summary>
        public static bool StopOperation = false;

        public static PpGlobalSettings Global = new PpGlobalSettings();
        public static PpDefaultRapidData DefaultRapidData = new PpDefaultRapidData();

        /// <summary>
        /// When true, MainClass.OutputLogDebug writes its messages to the log.
        /// </summary>
        public bool DebugMode = false;

        /// <summary>
        /// Reads the settings file. A missing file keeps the defaults; an unreadable one keeps them
        /// too and logs why.
        /// </summary>
        public void LoadAppSettings()
        {
            if (!File.Exists(cSettingsFile))
            {
                return;
            }
            try
            {
                SettingsFile settings;
                using (XmlTextReader reader = new XmlTextReader(cSettingsFile))
                {
                    reader.XmlResolver = null;
                    XmlSerializer serializer = new XmlSerializer(typeof(SettingsFile));
                    settings = (SettingsFile)serializer.Deserialize(reader);
                }
                DebugMode = settings.DebugMode;
                Global = settings.Global;
                DefaultRapidData = settings.DefaultRapidData;
            }
            catch (Exception e)
            {
                MainClass.OutputLog(LogMessageSeverity.Warning, "Settings file " + cSettingsFile + " not read, defaults used.", e.Message);
            }
        }

        /// <summary>
        /// Content of the settings file.
        /// </summary>
        public class SettingsFile
        {
            public bool DebugMode = false;
            public PpGlobalSettings Global = new PpGlobalSettings();
            public PpDefaultRapidData DefaultRapidData = new PpDefaultRapidData();
        }

        private static Dictionary<string, Image> _PathItemImages = new Dictionary<string, Image>();

        /// <summary>
        /// The path item icon of that name from the path item images, as a bitmap; null when there
        /// is none. Each image is made once and then shared.
        /// </summary>
        public static Image GetPathItemImage(string Name)
        {
            Image image;
            if (!_PathItemImages.TryGetValue(Name, out image))
            {
                Icon icon = Properties.PathItemImages.ResourceManager.GetObject(Name, Properties.PathItemImages.Culture) as Icon;
                image = (icon != null) ? icon.ToBitmap() : null;
                _PathItemImages[Name] = image;
            }
            return image;
        }

        /// <summary>
        /// The target icon of that name in the colour of the target's configuration status: green
        /// for a valid or calculated configuration, white while undefined (or no longer checked)
        /// and red otherwise. For example MoveL with Valid gives MoveL_G.
        /// </summary>
        public static Image GetPathItemImage(string Name, ConfigurationStatus Status)
        {
            string suffix;
            switch (Status)
            {
                case ConfigurationStatus.Valid:
                case ConfigurationStatus.Calculated:
                    suffix = "_G";
                    break;
                case ConfigurationStatus.Undefined:
                    suffix = "_W";
                    break;
                default:
                    suffix = "_R";
                    break;
            }
            return GetPathItemImage(Name + suffix);
        }
    }

    /// <summary>
    /// The global settings: defaults for new objects, module names, sizes of temporary graphics,
    /// the jump and move settings, path visibility and the default template names.
    /// </summary>
    public class PpGlobalSettings
    {
        public PpVcSettings VcSettings = new PpVcSettings();
        public PpCreateDefaults CreateDefaults = new PpCreateDefaults();
        public PpTemporaryObjectSizes TemporaryObjectSizes = new PpTemporaryObjectSizes();
        public AliasDataTypes AliasDataTypes = new AliasDataTypes();
        public PpMoveToSettings MoveToSettings = new PpMoveToSettings();
        public PpVisibilitySettings VisibilitySettings = new PpVisibilitySettings();
        /// <summary>
        /// Base names of the default template files in the default template directory, without
        /// the .prt, .adt and .pgs extensions; an empty name loads no such file.
        /// </summary>
        public string MachiningProcessTemplates = "Machining";
        public string MachiningApproachDepartStyles = "Machining";
        public string MachiningPathGenerationSettingsTemplates = "Machining";
        /// <summary>
        /// Milliseconds to wait between the targets of a jump at normal speed.
        /// </summary>
        public int JumpToWaitTime = 100;
    }

    /// <summary>
    /// Names of the modules the add-in writes into a task while it has not stored its own.
    /// </summary>
    public class PpVcSettings
    {
        public string DefaultMainModuleName = "MainModule";
        public string DefaultProcDataModuleName = "ProcessData";
        public string DefaultCalibDataModuleName = "CalibData";
        public string DefaultSetupModuleName = "SetupModule";
        public string DefaultServiceModuleName = "ServiceModule";
    }

    /// <summary>
    /// Step sizes and limits of the move-to interpolation and of the configuration checks.
    /// Lengths in metres, angles in radians, times in milliseconds.
    /// </summary>
    public class PpMoveToSettings
    {
        /// <summary>
        /// Largest position step of a linear or circular move.
        /// </summary>
        public double MaxDistPos = 0.002;
        /// <summary>
        /// Largest orientation or joint step.
        /// </summary>
        public double MaxDistOri = 0.02;
        public int MaxJointIncrements = 100;
        public int MaxLinIncrements = 100;
        /// <summary>
        /// Wait after each redraw of a move.
        /// </summary>
        public int IncrementWaitTime = 10;
        /// <summary>
        /// A joint moving further than this between two targets hints at a configuration change.
        /// </summary>
        public double LimitConfigCheck = System.Math.PI / 2;
        /// <summary>
        /// Axis 5 closer to zero than this is reported as near the wrist singularity.
        /// </summary>
        public double LimitSingularityCheck_Axis5 = 0.035;
    }

    /// <summary>
    /// The line thickness of paths in the graphics; the settings of the visibility modes are in
    /// the other part of this class.
    /// </summary>
    public partial class PpVisibilitySettings
    {
        /// <summary>
        /// Thickness of air, approach and depart moves, and of machining moves.
        /// </summary>
        public double PathThicknessDefault = 1;
        public double PathThicknessProcess = 3;
    }

    /// <summary>
    /// The generic RAPID data known by default, with the initial values new data of their types
    /// gets.
    /// </summary>
    public class PpDefaultRapidData
    {
        public PpGenericDataDescriptions GenericRapidDatas = new PpGenericDataDescriptions();
    }
}
