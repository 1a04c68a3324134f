/*
 * Holds one machining project: its description, timestamp, program and picture file names, and
 * process type. It also holds the default target and learning parameters and the ordered list of
 * MachiningPath objects it owns. Every setter that changes saved content raises the project's own
 * dirty flag. Dirty combines that flag with each path's, so one read shows whether anything in the
 * tree is unsaved, and one write clears or sets the whole tree. The constructor builds the list
 * and parameter objects before calling Clear, which writes defaults into them and leaves the
 * project clean. MfcEnumUtility turns stored text back into enum values, and the small item and
 * speed classes are plain serializable records.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Diagnostics;

namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface
{
    /// <summary>
    /// Paths is the only child collection. The list-like members below forward to it and mark the
    /// project dirty, but replacing it through the Paths setter does not.
    /// </summary>
    public class MachiningCellV2
    {
        string _description;
        string _datetime;
		/// <summary>
		/// This starting value is replaced by Clear, which the constructor always calls.
		/// </summary>
		string _rapidPgfFilename = "";

        MachiningProcessType _processType;

        DefaultTargetParameter _defaultTargetPara;
        LearningParameter _learningPara;
		string _PictureName = string.Empty;
        /// <summary>
        /// The path name of loaded program represented in the tree node.
        /// </summary>
        public string RapidProgramFileName
        {
            get { return _rapidPgfFilename; }
            set
            {
                // Assigning the same value leaves the dirty flag alone, so writing back unchanged
                // values does not mark the project unsaved.
                if (_rapidPgfFilename != value)
                {
                    _rapidPgfFilename = value;
                    _bInnerDirty = true;
                }
            }
        }
		public string PictureName
		{
			get { return _PictureName; }
			// Unlike the other setters, this one marks the project dirty even when the same name
			// is assigned again.
			set { _bInnerDirty = true; _PictureName = value; }
		}

        List<MachiningPath> _pathlist;
        /// <summary>
        /// These two flags are separate from Dirty. Clear resets them to false, but neither Dirty
        /// nor InnerDirty reads or writes them.
        /// </summary>
        public bool DirtyUserData;
        public bool DirtyTaskModule;

        #region Properties
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    _bInnerDirty = true;
                }
            }
        }

        public string Datetime
        {
            get { return _datetime; }
            set
            {
                if (_datetime != value)
                {
                    _datetime = value;
                    _bInnerDirty = true;
                }
            }
        }

        public MachiningProcessType ProcessType
        {
            get { return _processType; }
            set
            {
                // Switching process type resets every path's grinding and deburring parameters to
                // their Initialize defaults, so per-path settings are lost; for example, a path's
                // ForceZ returns to -5. Only the project's flag is raised, not the paths' own
                // flags.
                if (_processType != value)
                {
                    _processType = value;
                    _bInnerDirty = true;
                    foreach (MachiningPath p in _pathlist)
                    {
                        p.GrindingPara.Initialize();
                        p.DeburringPara.Initialize();
                    }
                }
            }
        }

        /// <summary>
        /// Replacing either parameter object does not mark the project dirty, and edits made
        /// through the returned object do not either.
        /// </summary>
        public DefaultTargetParameter DefaultTargetPara
        {
            get { return _defaultTargetPara; }
            set { _defaultTargetPara = value; }
        }

        public LearningParameter LearningPara
        {
            get { return _learningPara; }
            set { _learningPara = value; }
        }

        /// <summary>
        /// Returns the live list, so adding to it directly bypasses Add and leaves InnerDirty
        /// unchanged. The setter also leaves the dirty state as it is.
        /// </summary>
        public List<MachiningPath> Paths
        {
            get { return _pathlist; }
            set
            {
                _pathlist = value;
            }
        }
        public string ProjectFileName
        {
            get { return _projectFileName; }
            set { if (_projectFileName != value) { _projectFileName = value; _bInnerDirty = true; } }
        }
        #endregion

        #region List<MachiningPath>-like methods
        /// <summary>
        /// Each of these forwards to the list and marks the project dirty. Insert and RemoveAt
        /// throw ArgumentOutOfRangeException from List&lt;T&gt; when i is out of range.
        /// </summary>
        public void Add(MachiningPath task)
        {
            _pathlist.Add(task);
            _bInnerDirty = true;
        }
        public void Insert(int i, MachiningPath task)
        {
            _pathlist.Insert(i, task);
            _bInnerDirty = true;
        }
        public void RemoveAt(int i)
        {
            _pathlist.RemoveAt(i);
            _bInnerDirty = true;
        }
        public int Count
        {
            get { return _pathlist.Count; }
        }

        #endregion

        #region Dirty
        /// <summary>
        /// Tracks changes to the project's own fields and to which paths the list holds. Changes
        /// inside a path are tracked by that path and are seen only through Dirty.
        /// </summary>
        bool _bInnerDirty;

        /// <summary>
        /// Reads or writes only the project's own flag, without touching the paths.
        /// </summary>
        public bool InnerDirty
        {
            get { return _bInnerDirty; }
            set { _bInnerDirty = value; }
        }

        public bool Dirty
        {
            get
            {
                // Checked first so that a project-level change answers without walking the paths.
                // Each path's Dirty in turn checks its targets.
                if (_bInnerDirty)
                {
                    return true;
                }
                for (int i = 0; i < _pathlist.Count; i++)
                {
                    if (_pathlist[i].Dirty == true)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                // Writing false after a save clears the project, every path and, through
                // MachiningPath.Dirty, every target. Writing true marks them all.
                _bInnerDirty = value;
                for (int i = 0; i < _pathlist.Count; i++)
                {
                    _pathlist[i].Dirty = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Bounds are checked here so that a bad index, such as 3 on a project with 3 paths, raises
        /// IndexOutOfRangeException instead of the list's own exception.
        /// </summary>
        public MachiningPath this[int i]
        {
            get
            {
                if (i >= 0 && i < _pathlist.Count)
                    return _pathlist[i];
                else
                    throw new IndexOutOfRangeException("Attemp to retrieve MachiningPath element " + i);
            }
        }

        /// <summary>
        /// Assigned by Clear. The ProjectFileName setter marks the project dirty only when the name
        /// differs.
        /// </summary>
        string _projectFileName;
        #region Constructor & Dispose
        /// <summary>
        /// The list and both parameter objects must exist before Clear runs, because Clear writes
        /// into them and empties the list.
        /// </summary>
        public MachiningCellV2()
        {
            _pathlist = new List<MachiningPath>();
            _defaultTargetPara = new DefaultTargetParameter();
            _learningPara = new LearningParameter();
            Clear();// All default values are loaded already.
        }

        /// <summary>
        /// Restores every project-level default and empties the path list, then clears all three
        /// dirty flags so a freshly reset project counts as saved. Paths removed here are not
        /// disposed.
        /// </summary>
        public void Clear()
        {
            // Fields are assigned directly, bypassing the setters, so no setter raises the flag
            // and ProcessType's per-path parameter reset does not run during the reset.
            _projectFileName = "My Product";
            _description = "My machining program for...";
            _rapidPgfFilename = "UserProgram.pgf";
            // Uses the current culture's date-time format, so the stored text depends on the
            // machine's settings.
            _datetime = System.DateTime.Now.ToString();
            _processType = MachiningProcessType.PressureProcess;

            _defaultTargetPara.SpeedName = "v50";
            _defaultTargetPara.ZoneName = "z1";
            _defaultTargetPara.ForceMagn = 10;

            _learningPara.PathAccuracy = 0.2;
            _learningPara.MinDistance = 1;
            _learningPara.MaxDistance = 100;

            // These are the same values the SpeedData constructor sets. Assigning them explicitly
            // gives the learning settings a fresh speed object on every Clear.
            SpeedData speed = new SpeedData();
            speed.vTcp = (float)10.0;
            speed.vOri = (float)500.0;
            speed.vLeax = (float)5000.0;
            speed.vReax = (float)1000.0;
            _learningPara.Speed = speed;

            _learningPara.LearningForceMagn = 10;
            _learningPara.LearningForceDirection = 2;
            _pathlist.Clear();

            _bInnerDirty = false;
            DirtyTaskModule = false;
            DirtyUserData = false;
        }
        #endregion
    }
    /// <summary>
    /// Each converter trims the text and matches it case-sensitively against the enum member names.
    /// Text that matches nothing falls back to a fixed default instead of throwing, and a null
    /// argument throws NullReferenceException from Trim.
    /// </summary>
    public class MfcEnumUtility
    {
        public static MachiningTargetType StringToMachiningTargetType(string strEnum)
        {
            // For example, " Process " maps to Process, while "process" in lower case falls
            // through to Withdraw.
            strEnum = strEnum.Trim();
            switch (strEnum)
            {
                case "Approach":
                    return MachiningTargetType.Approach;
                case "Process":
                    return MachiningTargetType.Process;
                case "Withdraw":
                    return MachiningTargetType.Withdraw;
            }
            return MachiningTargetType.Withdraw;
        }

        /// <summary>
        /// Unknown text comes back as Untaught.
        /// </summary>
        public static StatusType StringToTeachStatus(string strEnum)
        {
            strEnum = strEnum.Trim();
            switch (strEnum)
            {
                case "Untaught":
                    return StatusType.Untaught;
                case "Taught":
                    return StatusType.Taught;
                case "Learned":
                    return StatusType.Learned;
                case "Exported":
                    return StatusType.Exported;
                case "Tested":
                    return StatusType.Tested;
            }
            return StatusType.Untaught;
        }

        public static Movement StringToMovement(string strEnum)
        {
            strEnum = strEnum.Trim();
            switch (strEnum)
            {
                case "Linear":
                    return Movement.Linear;
                case "Joint":
                    return Movement.Joint;
                case "Circular":
                    return Movement.Circular;
            }
            return Movement.Linear;
        }

        public static MachiningProcessType StringToProcess(string strEnum)
        {
            strEnum = strEnum.Trim();
            switch (strEnum)
            {
                case "SpeedChangeProcess":
                    return MachiningProcessType.SpeedChangeProcess;
                case "PressureProcess":
                    return MachiningProcessType.PressureProcess;
            }
            return MachiningProcessType.PressureProcess;
        }

        /// <summary>
        /// Unknown text yields Y_Positive, not the first listed direction.
        /// </summary>
        public static ForceDirection StringToLearnDirection(string strEnum)
        {
            strEnum = strEnum.Trim();
            switch (strEnum)
            {
                case "X_Positive":
                    return ForceDirection.X_Positive;
                case "X_Negative":
                    return ForceDirection.X_Negative;
                case "Y_Positive":
                    return ForceDirection.Y_Positive;
                case "Y_Negative":
                    return ForceDirection.Y_Negative;
                case "Z_Positive":
                    return ForceDirection.Z_Positive;
                case "Z_Negative":
                    return ForceDirection.Z_Negative;
            }
            return ForceDirection.Y_Positive;
        }

        public static ReferenceForceFrame StringToForceFrame(string strEnum)
        {
            strEnum = strEnum.Trim();
            switch (strEnum)
            {
                case "Tool":
                    return ReferenceForceFrame.Tool;
                case "Wobj":
                    return ReferenceForceFrame.Wobj;
                case "Path":
                    return ReferenceForceFrame.Path;
            }
            return ReferenceForceFrame.Tool;
        }

        /// <summary>
        /// Maps four names onto the System.Drawing image formats. Any other name, such as "Tiff",
        /// yields Bmp.
        /// </summary>
        public static System.Drawing.Imaging.ImageFormat StringToImageFormat(string strImgFormat)
        {
            strImgFormat = strImgFormat.Trim();
            switch (strImgFormat)
            {
                case "Gif":
                    return System.Drawing.Imaging.ImageFormat.Gif;
                case "Bmp":
                    return System.Drawing.Imaging.ImageFormat.Bmp;
                case "Jpeg":
                    return System.Drawing.Imaging.ImageFormat.Jpeg;
                case "Png":
                    return System.Drawing.Imaging.ImageFormat.Png;
            }
            return System.Drawing.Imaging.ImageFormat.Bmp;
        }
    };
    /// <summary>
    /// Pairs a name with its ToolData, and the Order values place Name before the data in XML. The
    /// constructor creates a ToolData so the property is never null on a fresh item.
    /// </summary>
    public class ToolItem
    {
        public ToolItem() { _value = new ToolData(); return; }

        string _name = "";
        ToolData _value;

        [XmlElement(Order = 1)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlElement(Order = 2)]
        public ToolData ToolData
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    /// <summary>
    /// Same shape as ToolItem, holding a WobjData instead.
    /// </summary>
    public class WobjItem
    {
        public WobjItem() { _value = new WobjData(); return; }

        string _name = "";
        WobjData _value;

        [XmlElement(Order = 1)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlElement(Order = 2)]
        public WobjData WobjData
        {
            get { return _value; }
            set { _value = value; }
        }

    }

    /// <summary>
    /// A plain speed record whose constructor defaults match the values MachiningCellV2.Clear
    /// writes for the learning speed.
    /// </summary>
    public class SpeedData
    {
        public float vTcp;
        public float vOri;
        public float vLeax;
        public float vReax;
        public SpeedData()
        {
            vTcp = (float)10.0;
            vOri = (float)500.0;
            vLeax = (float)5000.0;
            vReax = (float)1000.0;
        }
        /// <summary>
        /// Produces a bracketed, comma-separated list without spaces, for example
        /// [10,500,5000,1000] for the defaults. Each number uses the current culture's format.
        /// </summary>
        public override string ToString()
        {
            string speedStr = "[" + vTcp.ToString() + "," + vOri.ToString() + "," +
                vLeax.ToString() + "," + vReax.ToString() + "]";
            return speedStr;
        }
    }

    /// <summary>
    /// Plain fields with no defaults beyond the language's zero and false.
    /// </summary>
    public class ZoneData
    {
        public bool FineP;
        public float pZoneTcp;
        public float pZoneOri;
        public float pZoneEax;
        public float ZoneLeax;
        public float ZoneReax;
        public float ZoneOri;
    }
}
