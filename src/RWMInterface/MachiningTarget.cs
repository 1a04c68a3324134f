/*
 * Represents one point of a machining path: its name, its role in the path, teach status, movement
 * type, force, speed and zone names, and the robot target position. Each property setter marks the
 * target dirty when it stores a change, and MachiningPath reads and writes that flag through
 * Dirty. XmlElement orders fix the element sequence when a path is serialized, while Dirty itself
 * is never written out. Three constructors create an empty untaught target, copy another target,
 * or build one from a RobotStudio station target.
 */
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Xml.Serialization;
using System;

namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface
{
    public class MachiningTarget
    {
		#region Fields

		private MachiningTargetType _targetType;
        private string _name;
		private Movement	_move;
        private StatusType _status;
        private double _force;
        private string _speed;
        private string _zone;
		private RobTarget _target; 
        /// <summary>
        /// Starts true in every constructor, so a new or copied target counts as unsaved until
        /// something sets Dirty to false.
        /// </summary>
        private bool _bInnerDirty;
        #endregion
		#region Properties
        [XmlElement(Order = 1)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Same-value assignments do not raise the flag. This holds for every setter here
                // except Target.
                if (_name != value)
                {
                    _name = value;
                    _bInnerDirty = true;
                }
            }
        }
		/// <summary>
		/// Type of target - Approach, Process, Withdraw
		/// </summary>
        [XmlElement(Order = 2)]
        public MachiningTargetType TargetType
        {
            get
            {
                return _targetType;
            }
            set
            {
                if (_targetType != value)
                {
                    _targetType = value;
                    _bInnerDirty = true;
                }
            }
        }
        /// <summary>
        /// Point teach status.
        /// </summary>
        [XmlElement(Order = 3)]
        public StatusType Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    _bInnerDirty = true;
                }
            }
        }
        /// <summary>
        /// The movement type - Joint, Linear or Circular.
        /// </summary>
        [XmlElement(Order = 4)]
        public Movement Move
        {
            get { return _move; }
            set { if (_move != value) { _move = value; _bInnerDirty = true; } }
        }

		[XmlElement(Order = 5)]
        public double Force
        {
            get { return _force; }
            set
            {
                if (_force != value) { _force = value; _bInnerDirty = true; }
			}
		}

        [XmlElement(Order = 6)]
        public string Speed
        {
            get { return _speed; }
            set { if (_speed != value) { _speed = value; _bInnerDirty = true; } }
        }

        [XmlElement(Order = 7)]
        public string Zone
        {
            get { return _zone; }
            set { if (_zone != value) { _zone = value; _bInnerDirty = true; } }
        }
        /// <summary>
        ///  This is the tool center point with regard to the robot base frame.
        /// </summary>
        [XmlElement(ElementName = "RobTarget", Order = 8)]
        public RobTarget Target
        {
            get { return _target; }
            // Always marks the target dirty, even when the same position is assigned again.
            set { _target = value; _bInnerDirty = true; }
        }
        #endregion
        /// <summary>
        /// Excluded from XML, so the saved file never carries change state.
        /// </summary>
        [XmlIgnore]
        public bool Dirty { get { return _bInnerDirty; } set { if (_bInnerDirty != value) { _bInnerDirty = value; } } }

        /// <summary>
        /// Also used by XmlSerializer. TargetType, Move and Force keep the language defaults until
        /// they are set.
        /// </summary>
        public MachiningTarget()
        {
            _status = StatusType.Untaught;
			_bInnerDirty = true;
        }
		public MachiningTarget(MachiningTarget mt)
		{
			// The position is copied by writing the source's RobTarget as text and parsing it into
			// a fresh RobTarget, so the copy holds its own position values.
			_target = new RobTarget();
			_target.FillFromString(mt.Target.ToString());
            _status = StatusType.Untaught;
			
			_targetType = mt.TargetType;
			_name = mt.Name;
			_move = mt.Move;
			// The copy ends up with the source's teach status.
			_status = mt.Status;
			_force = mt.Force;
			_speed = mt.Speed;
			_zone = mt.Zone;
			_bInnerDirty = true;
		}
		public MachiningTarget(RsTarget rt, MachiningTargetType tt, string name, string speed, string zone, double force)
		{
			// Translation is multiplied by 1000, converting the station transform's metres to the
			// millimetres RobTarget holds; for example, x = 0.25 becomes 250. Orientation,
			// configuration and external axes come from the station target, and the new point is
			// always Untaught.
			_target.Trans.X = (float)rt.Transform.Matrix.Translation.x * 1000;
			_target.Trans.Y = (float)rt.Transform.Matrix.Translation.y * 1000;
			_target.Trans.Z = (float)rt.Transform.Matrix.Translation.z * 1000;
			_target.Rot.Q1 = rt.Transform.Matrix.Quaternion.q1;
			_target.Rot.Q2 = rt.Transform.Matrix.Quaternion.q2;
			_target.Rot.Q3 = rt.Transform.Matrix.Quaternion.q3;
			_target.Rot.Q4 = rt.Transform.Matrix.Quaternion.q4;
			_target.Robconf.Cf1 = rt.RobTarget.ConfigurationData.Cf1;
			_target.Robconf.Cf4 = rt.RobTarget.ConfigurationData.Cf4;
			_target.Robconf.Cf6 = rt.RobTarget.ConfigurationData.Cf6;
			_target.Robconf.Cfx = rt.RobTarget.ConfigurationData.Cfx;
			_target.Extax.Eax_a = (float)rt.RobTarget.GetExternalAxes(true).Eax_a;
			_target.Extax.Eax_b = (float)rt.RobTarget.GetExternalAxes(true).Eax_b;
			_target.Extax.Eax_c = (float)rt.RobTarget.GetExternalAxes(true).Eax_c;
			_target.Extax.Eax_d = (float)rt.RobTarget.GetExternalAxes(true).Eax_d;
			_target.Extax.Eax_e = (float)rt.RobTarget.GetExternalAxes(true).Eax_e;
			_target.Extax.Eax_f = (float)rt.RobTarget.GetExternalAxes(true).Eax_f;
			
			_targetType = tt;
			_name = name;
			_speed = speed;
			_zone = zone;
			_force = force;
			_status = StatusType.Untaught;
			_bInnerDirty = true;
		}
    }

}
