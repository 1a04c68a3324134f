/*
 * Holds the parameter groups attached to a project and its paths: default speed, zone and force
 * for new targets, per-path grinding and deburring settings, and learning settings. XmlSerializer
 * can write each class in a fixed element order. Each class also has a ToString that lists its
 * values in square brackets, separated by commas, in that same order. The grinding and deburring
 * groups reset to fixed defaults through Initialize, which their constructors call and which
 * MachiningCellV2 calls again when the process type changes.
 */
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface
{
    public class DefaultTargetParameter
    {
        string _speedname;
        string _zonename;
        double _force;
        [XmlElement(Order = 1)]
        public string SpeedName
        {
			// Both name properties pass the text through the RapidDomain String type's
			// FillFromString and back, on read and on write.
			get	{ String speedName = new String(); speedName.FillFromString(_speedname); return (string)speedName; }
			set	{ String speedName = new String();	speedName.FillFromString(value);		_speedname = speedName.ToString(); }
		}
		
        [XmlElement(Order = 2)]
        public string ZoneName
        {
			get	{ String zoneName = new String(); zoneName.FillFromString(_zonename); return (string)zoneName; }
			set	{ String zoneName = new String();	zoneName.FillFromString(value);		_zonename = zoneName.ToString(); }
		}
		[XmlElement(Order =3)]
        public double ForceMagn
        {
            get { return _force; }
            set { _force = value; }
        }
		
        /// <summary>
        /// MachiningCellV2.Clear replaces these defaults with v50, z1 and 10.
        /// </summary>
        public DefaultTargetParameter()
        {
            _speedname = "\"\"";
            _zonename = "\"\"";
            _force = 5.0;
        }
        public void FillFromString(string newValue)
	    {
	    }	
	    /// <summary>
	    /// Lists speed name, zone name and force in that order, each separated by a comma and a
	    /// space.
	    /// </summary>
	    public string ToString()
	    {
            string strPara = "[";

            strPara = strPara + _speedname.ToString() + ", ";
            strPara = strPara + _zonename.ToString() + ", ";
            strPara = strPara + _force.ToString();
            
            strPara = strPara + "]";
            return strPara;
        }
    }

    /// <summary>
    /// Public fields are serialized directly, and the Order values place UseFFW last.
    /// </summary>
    public class GrindingParameter
    {
        [XmlElement(Order = 1)]
		public int ForceX;
	    [XmlElement(Order = 2)]
        public int ForceY;
	    [XmlElement(Order = 3)]
        public int ForceZ;
	    [XmlElement(Order = 4)]
        public int ForceFrame;
		[XmlElement(Order = 5)]
		public int Threshold;
		[XmlElement(Order = 6)]
		public int ApproachChangeRate;
		[XmlElement(Order = 7)]
		public int DampingPara;
		[XmlElement(Order = 8)]
		public int TimeoutValue;
		[XmlElement(Order = 9)]
		public int RetreatChangeRate;
		[XmlElement(Order = 10)]
		public int ZeroContactForce;
		[XmlElement(Order = 11)]
		public bool UseFFW;
        public GrindingParameter()
        {
            Initialize();
        }

        /// <summary>
        /// Every field is reset, so calling this after edits discards them. ForceZ -5 and
        /// ForceFrame 1 are the starting values.
        /// </summary>
        public void Initialize()
        {
            ForceX = 0;
            ForceY = 0;
            ForceZ = -5;
            ForceFrame = 1;
            Threshold = 50;
            ApproachChangeRate = 50;
            DampingPara = 100;
            TimeoutValue = 5;
            RetreatChangeRate = 50;
            UseFFW = true;
            ZeroContactForce = 50;
        }
        public void FillFromString(string newValue)
        {
        }

        /// <summary>
        /// With the defaults this yields [0, 0, -5, 1, 50, 50, 100, 5, 50, 50, True], with
        /// ZeroContactForce before UseFFW as in the XML order.
        /// </summary>
        public string ToString()
        {
            string strPara = "[";

			strPara = strPara + ForceX.ToString() + ", ";
			strPara = strPara + ForceY.ToString() + ", ";
			strPara = strPara + ForceZ.ToString() + ", ";
			strPara = strPara + ForceFrame.ToString() + ", ";
			strPara = strPara + Threshold.ToString() + ", ";
			strPara = strPara + ApproachChangeRate.ToString() + ", ";
			strPara = strPara + DampingPara.ToString() + ", ";
			strPara = strPara + TimeoutValue.ToString() + ", ";
			strPara = strPara + RetreatChangeRate.ToString() + ", ";
            strPara = strPara + ZeroContactForce.ToString() + ", ";
			strPara = strPara + UseFFW.ToString();
            strPara = strPara + "]";
			return strPara;
		}
    }

    /// <summary>
    /// Deburring related parameters.
    /// </summary>
    public class DeburringParameter
    {
        [XmlElement(Order = 1)]
		public double RefForce;
	    [XmlElement(Order = 2)]
        public string RecoveryName
        {
			// Stored in _sRecoveryName after the same RapidDomain String round trip used for the
			// default speed and zone names.
			get	{ String speedName = new String(); speedName.FillFromString(_sRecoveryName); return (string)speedName; }
			set	{ String speedName = new String();	speedName.FillFromString(value);		_sRecoveryName = speedName.ToString(); }
		}

		[XmlElement(Order=3)]
		public bool MultiRecover;
		[XmlElement(Order=4)]
		public bool NonStop;
		[XmlElement(Order=5)]
		public double SpeedRatioMin;
		[XmlElement(Order=6)]
		public double SpeedLevels;
		[XmlElement(Order=7)]
		public double CutOffFreq;
		public DeburringParameter()
        {
            Initialize();
        }

        /// <summary>
        /// Resets all seven values. RecoveryName goes through its setter, so _sRecoveryName is
        /// filled by that round trip.
        /// </summary>
        public void Initialize()
        {
            RefForce = 5;
            RecoveryName = "";
            MultiRecover = false;
            NonStop = true;
            SpeedRatioMin = 0.2;
            SpeedLevels = 3;
            CutOffFreq = 125;
        }
        public void FillFromString(string newValue)
        {
        }
	    string _sRecoveryName;
        /// <summary>
        /// Lists the values in XML order: force, recovery name, the two flags, minimum speed ratio,
        /// speed levels and cut-off frequency.
        /// </summary>
        public string ToString()
        {
            string strPara = "[";

            strPara = strPara + RefForce.ToString() + ", ";
            strPara = strPara + _sRecoveryName + ",";
            strPara = strPara + MultiRecover.ToString() + ", ";
            strPara = strPara + NonStop.ToString() + ", ";
            strPara = strPara + SpeedRatioMin.ToString() + ", ";
            strPara = strPara + SpeedLevels.ToString() + ", ";
		    strPara = strPara + CutOffFreq.ToString();

            strPara = strPara + "]";
            return strPara;
        }
    }

    /// <summary>
    /// Has no constructor, so Speed stays null until it is assigned. MachiningCellV2.Clear always
    /// sets one.
    /// </summary>
    public class LearningParameter
    {
        /// <summary>
        /// In mm
        /// </summary>
        double _pathaccuracy;
        double _mindistance;
        double _maxdistance;
        SpeedData _speed;
        double _forceMagn;
        int _forceDirection;

        [XmlElement(Order = 1)]
        public double PathAccuracy
        {
            get { return _pathaccuracy; }
            set { _pathaccuracy = value; }
        }
        
        [XmlElement(Order = 2)]
        public double MinDistance
        {
            get { return _mindistance; }
            set { _mindistance = value; }
        }

        [XmlElement(Order = 3)]
        public double MaxDistance
        {
            get { return _maxdistance; }
            set { _maxdistance = value; }
        }

        [XmlElement(ElementName="SpeedData", Order = 4)]
        public SpeedData Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }
        [XmlElement(Order = 5)]

        public double LearningForceMagn
        {
            get { return _forceMagn; }
            set { _forceMagn = value; }
        }
        [XmlElement(Order = 6)]
        public int LearningForceDirection
        {
            get { return _forceDirection; }
            set { _forceDirection = value; }
        }
        public void FillFromString(string newValue)
        {
        }
        public string ToString()
        {
            string strPara = "[";

            strPara = strPara + _pathaccuracy.ToString() + ", ";
            strPara = strPara + _mindistance.ToString() + ", ";
            strPara = strPara + _maxdistance.ToString() + ", ";
            // The speed appears as its own bracketed list; for example, after Clear and with a dot
            // decimal separator the result is [0.2, 1, 100, [10,500,5000,1000], 10, 2]. A null
            // speed makes this line throw NullReferenceException.
            strPara = strPara + _speed.ToString() + ", ";
            strPara = strPara + _forceMagn.ToString() + ", ";
            strPara = strPara + _forceDirection.ToString();

            strPara = strPara + "]";
            return strPara;
        }
    }
}
