/*
 * Keeps the path settings as plain objects that XmlSerializer writes to and reads from text. A
 * PathGenerationSettingsCollection carries a list of PathGenerationSettings. Each of those groups
 * a name, target and path data, tool and work object data, machining limits and the pattern
 * choices. Length and angle properties store SI values and reject out-of-range input with
 * ArgumentOutOfRangeException. Their _ActiveQuantity twins convert to and from the active display
 * unit and are marked XmlIgnore, so only SI values reach the text. Failed loads give null and
 * failed saves give an empty string instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    /// <summary>
    /// Root object for saving several settings at once; the public list field is what the
    /// serializer writes and fills.
    /// </summary>
    public class PathGenerationSettingsCollection
    {
        public List<PathGenerationSettings> PathGenerationSettingsList = new List<PathGenerationSettings>();

        public PathGenerationSettingsCollection() { }

        /// <summary>
        /// Any failure, such as malformed or empty text, returns null rather than throwing, so
        /// callers must check for null.
        /// </summary>
        public static PathGenerationSettingsCollection FromString(string str)
        {
            StringReader reader = null;
            XmlSerializer ser = null;

            try
            {
                reader = new StringReader(str);

                ser = new XmlSerializer(typeof(PathGenerationSettingsCollection));

                return ser.Deserialize(reader) as PathGenerationSettingsCollection;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the whole collection as XML. A failure gives an empty string, which FromString
        /// turns into null.
        /// </summary>
        public override string ToString()
        {
            StringWriter writer = null;
            XmlSerializer ser = null;

            try
            {
                writer = new StringWriter();

                ser = new XmlSerializer(typeof(PathGenerationSettingsCollection));
                ser.Serialize(writer, this);

                return writer.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }
    }

    /// <summary>
    /// One named set of options. The parameterless constructor gives every part its defaults,
    /// including the six patterns.
    /// </summary>
    public class PathGenerationSettings 
    {
        #region variables
        private string _name = String.Empty;
        private TargetAndPathInfo _targetPathInfo = new TargetAndPathInfo();
        private ToolAndWobjInfo _toolWOBJInfo = new ToolAndWobjInfo();
        private MachiningInfo _machiningInfo = new MachiningInfo();
        /// <summary>
        /// PatternInfo(true) adds the six default patterns; the boolean's value is never read.
        /// </summary>
        private PatternInfo _patternInfo = new PatternInfo(true);
        private Boolean _optimizeTargetsAtCorner = false;
        #endregion

        public PathGenerationSettings()
        {
        }

        #region Get Set Properties
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public MachiningInfo MachiningInfo
        {
            get
            {
                return this._machiningInfo;
            }
            set
            {
                this._machiningInfo = value;
            }
        }

        public ToolAndWobjInfo ToolWOBJInfo
        {
            get
            {
                return this._toolWOBJInfo;
            }
            set
            {
                this._toolWOBJInfo = value;
            }
        }

        public PatternInfo PatternInfo
        {
            get
            {
                return this._patternInfo;
            }
            set
            {
                this._patternInfo = value;
            }
        }

        public TargetAndPathInfo TargetPathInfo
        {
            get
            {
                return this._targetPathInfo;
            }
            set
            {
                this._targetPathInfo = value;
            }
        }

        public Boolean OptimizeTargetsAtCorner
        {
            get
            {
                return this._optimizeTargetsAtCorner;
            }
            set
            {
                this._optimizeTargetsAtCorner = value;
            }
        }
        #endregion

        /// <summary>
        /// Same contract as the collection's FromString: null on any failure.
        /// </summary>
        public static PathGenerationSettings FromString(string str)
        {
            StringReader reader = null;
            XmlSerializer ser = null;

            try
            {
                reader = new StringReader(str);

                ser = new XmlSerializer(typeof(PathGenerationSettings));

                return ser.Deserialize(reader) as PathGenerationSettings;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string ToString()
        {
            StringWriter writer = null;
            XmlSerializer ser = null;

            try
            {
                writer = new StringWriter();

                ser = new XmlSerializer(typeof(PathGenerationSettings));
                ser.Serialize(writer, this);

                return writer.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }
    }

    public class MachiningInfo
    {
        #region member variables

        private double _machiningMaxTolerance;
        private double _machiningMaxAngle;
        private double _machiningOverlap;
        private string _machiningApplicationProperty;

        private bool _optimizeSpeed;
        private bool _reverseOptimizedSpeed;
        private string _maxSpeedOnFace;
        private string _minSpeedOnFace;

        private FCParameter _machiningFCParameter;

        private FCSpdChgParameter _machiningSpdChgParameter;
        #endregion

        #region methods

        /// <summary>
        /// Defaults: 0.001 m tolerance, zero angle and overlap, and the process name and face
        /// speeds kept as plain text.
        /// </summary>
        public MachiningInfo()
        {
            this._machiningMaxTolerance = 0.001;
            this._machiningMaxAngle = 0.0;
            this._machiningOverlap = 0.0;
            this._machiningApplicationProperty = "NormalProcess";
            this._optimizeSpeed = false;
            _reverseOptimizedSpeed = false;
            this._minSpeedOnFace = "v50";
            this._maxSpeedOnFace = "v100";
            this._machiningFCParameter = new FCParameter();
            this._machiningSpdChgParameter = new FCSpdChgParameter();
        }
        #endregion

        #region Get Set Properties

        public double MachiningMaxTolerance
        {
            get
            {
                return this._machiningMaxTolerance;
            }
            set
            {
                // Accepts 0 to 1 inclusive, in metres, since the SI value is what is stored.
                if (value > 1 || value < 0)
                    throw new ArgumentOutOfRangeException("MachiningInfo.MachiningMaxTolerance\r\nThe value must be between 0 and 1m.");

                this._machiningMaxTolerance = value;
            }
        }

        /// <summary>
        /// Shows the tolerance in the active length unit while storing SI, so the range check above
        /// still runs on the converted value. Example: with millimetres active, the default 0.001
        /// reads as 1.
        /// </summary>
        [XmlIgnore()]
        public double MachiningMaxTolerance_ActiveQuantity
        {
            get
            {
                return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(MachiningMaxTolerance);
            }
            set
            {
                MachiningMaxTolerance = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
            }
        }

        public double MachiningMaxAngle
        {
            get
            {
                return this._machiningMaxAngle;
            }
            set
            {
                // Stored in radians and accepted from 0 to 2π inclusive.
                if (value > System.Math.PI * 2.0 || value < 0.0)
                    throw new ArgumentOutOfRangeException("MachiningInfo.MachiningMaxAngle\r\nThe value must be between 0 and 2PI.");

                this._machiningMaxAngle = value;
            }
        }

        /// <summary>
        /// Angle twin in the active angle unit; it is not written to XML.
        /// </summary>
        [XmlIgnore()]
        public double MachiningMaxAngle_ActiveQuantity
        {
            get
            {
                return Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(MachiningMaxAngle);
            }
            set
            {
                MachiningMaxAngle = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(value);
            }
        }

        public double MachiningOverlap
        {
            get
            {
                return this._machiningOverlap;
            }
            set
            {
                // No unit conversion applies here; 0 to 99 inclusive is accepted.
                if (value > 99 || value < 0)
                    throw new ArgumentOutOfRangeException("MachiningInfo.MachiningOverlap\r\nThe value must be between 0 and 99.");

                this._machiningOverlap = value;
            }
        }

        public string MachiningApplicationProperty
        {
            get
            {
                return this._machiningApplicationProperty;
            }
            set
            {
                this._machiningApplicationProperty = value;
            }
        }

        public FCParameter MachiningFCParameter
        {
            get
            {
                return this._machiningFCParameter;
            }
            set
            {
                this._machiningFCParameter = value;
            }
        }

        public bool OptimizeSpeed
        {
            get { return this._optimizeSpeed; }
            set { this._optimizeSpeed = value; }
        }

        public bool ReverseOptimizedSpeed
        {
            get { return _reverseOptimizedSpeed; }
            set { _reverseOptimizedSpeed = value; }
        }

        public string MaxSpeedOnFace
        {
            get { return this._maxSpeedOnFace; }
            set { this._maxSpeedOnFace = value; }
        }

        public string MinSpeedOnFace
        {
            get { return this._minSpeedOnFace; }
            set { this._minSpeedOnFace = value; }
        }

        public FCSpdChgParameter MachiningFCSpdChgParameter
        {
            get
            {
                return this._machiningSpdChgParameter;
            }
            set
            {
                this._machiningSpdChgParameter = value;
            }
        }
        #endregion
    }

    public class ToolAndWobjInfo
    {
        #region member variables
        private string _toolData;
        private double _toolWidth;
        private ToolType _toolType;
        private double _toolCompensation;
        private double _toolIgnoreHoleLength;
        private string _workObject;

        #endregion
        #region methods
        /// <summary>
        /// Defaults: tool0 and wobj0, a 0.01 m face-working tool, no compensation and a 0.001 m
        /// ignore-hole length.
        /// </summary>
        public ToolAndWobjInfo()
        {
            this._toolData = "tool0";
            this._toolWidth = 0.01;
            this._toolType = ToolType.FaceWorking;
            this._toolCompensation = 0.0;
            this._toolIgnoreHoleLength = 0.001;
            this._workObject = "wobj0";
        }
        #endregion

        #region Get Set Properties
        public string ToolData
        {
            get
            {
                return this._toolData;
            }
            set
            {
                this._toolData = value;
            }
        }

        public double ToolWidth
        {
            get
            {
                return this._toolWidth;
            }
            set
            {
                // Width, compensation and ignore-hole length each accept 0 to 10 m inclusive,
                // checked in SI.
                if (value > 10 || value < 0)
                    throw new ArgumentOutOfRangeException("ToolAndWobjInfo.ToolWidth\r\nThe value must be between 0 and 10m.");

                this._toolWidth = value;
            }
        }

        [XmlIgnore()]
        public double ToolWidth_ActiveQuantity
        {
            get
            {
                return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(ToolWidth);
            }
            set
            {
                ToolWidth = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
            }
        }

        public ToolType ToolType
        {
            get
            {
                return this._toolType;
            }
            set
            {
                this._toolType = value;
            }
        }

        /// <summary>
        /// Exposes the enum as its underlying integer. It is excluded from XML, so only ToolType is
        /// stored.
        /// </summary>
        [XmlIgnore()]
        public int ToolType_ActiveQuantity
        {
            get
            {
                return (Int32)ToolType;
            }
            set
            {
                ToolType = (ToolType)value;
            }
        }

        public double ToolCompensation
        {
            get
            {
                return this._toolCompensation;
            }
            set
            {
                if (value > 10 || value < 0)
                    throw new ArgumentOutOfRangeException("ToolAndWobjInfo.ToolCompensation\r\nThe value must be between 0 and 10m.");

                this._toolCompensation = value;
            }
        }

        [XmlIgnore()]
        public double ToolCompensation_ActiveQuantity
        {
            get
            {
                return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(ToolCompensation);
            }
            set
            {
                ToolCompensation = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
            }
        }

        public double ToolIgnoreHoleLength
        {
            get
            {
                return this._toolIgnoreHoleLength;
            }
            set
            {
                if (value > 10 || value < 0)
                    throw new ArgumentOutOfRangeException("ToolAndWobjInfo.ToolIgnoreHoleLength\r\nThe value must be between 0 and 10m.");

                this._toolIgnoreHoleLength = value;
            }
        }

        [XmlIgnore()]
        public double ToolIgnoreHoleLength_ActiveQuantity
        {
            get
            {
                return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(this._toolIgnoreHoleLength);
            }
            set
            {
                ToolIgnoreHoleLength = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
            }
        }

        public string WorkObject
        {
            get
            {
                return this._workObject;
            }
            set
            {
                this._workObject = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds the available cutting patterns and the index of the chosen one.
    /// </summary>
    public class PatternInfo
    {
        #region member variables
        private List<PatternBase> _patterns;

        /// <summary>
        /// Index into Patterns; no range check is made on it here.
        /// </summary>
        private int _selectedPattern;
        #endregion

        /// <summary>
        /// Leaves the list empty, so it holds only patterns added later.
        /// </summary>
        public PatternInfo()
        {
            _patterns = new List<PatternBase>();
            _selectedPattern = 0;
        }

        /// <summary>
        /// Fills the six default patterns in a fixed order, which SelectedPattern indexes into.
        /// </summary>
        public PatternInfo(Boolean unUsed)
        {
            _selectedPattern = 0;
            _patterns = new List<PatternBase>();
            _patterns.Add(new PatternStraightPlaneCutting());
            _patterns.Add(new PatternCustomizedPlaneCutting());
            _patterns.Add(new PatternCircularPlaneCutting());
            _patterns.Add(new PatternISOParametricCurve());
            _patterns.Add(new PatternCustomizedPoints());
            _patterns.Add(new PatternEdges());
        }

        #region Get Set Properties
        public List<PatternBase> Patterns
        {
            get
            {
                // A list of exactly five patterns gets a PatternEdges appended, so a list holding
                // only the first five reads as the full six. Reading this property can therefore
                // change the list.
                if (_patterns.Count == 5)
                    _patterns.Add(new PatternEdges());

                return this._patterns;
            }
        }

        public int SelectedPattern
        {
            get
            {
                return this._selectedPattern;
            }
            set
            {
                this._selectedPattern = value;
            }
        }
        #endregion
    }
}
