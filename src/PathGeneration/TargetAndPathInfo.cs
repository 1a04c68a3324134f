/*
 * Holds the target orientation and path settings as plain SI values (radians and meters) behind
 * validating setters. Each numeric setting has an _ActiveQuantity twin that converts to and from
 * the unit currently active in the environment. Every twin passes its converted value through the
 * validating setter, so range checks are always made in SI, whatever unit the user edits in. The
 * twins carry XmlIgnore, so XML serialization writes only the SI values. The public parameterless
 * constructor together with public get/set pairs lets XmlSerializer round-trip the class.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
	/// <summary>
	/// Define the target location and the reference frame.
	/// </summary>
	/// <remarks>
	/// The reference frame is calculated by the following sequence:<br></br>
	/// 1. TargetWorkAngle<br></br>
	/// 2. TargetTravelAngle<br></br>
	/// The reference frame is defined as a local frame attached to the face:<br></br>
	/// Z: normal direction of the face.<br></br>
	/// Y: tangent at specified UV direction. If UV direction is V, Y is the tangent on the U grid line.<br></br>
	/// X: Y cross Z.
	/// </remarks>
	public class TargetAndPathInfo
	{
		#region Fields

		/// <summary>
		/// The three rotation angles, stored in radians and kept within [-PI, PI] by their setters.
		/// </summary>
		double _targetWorkAngle;
		double _targetTravelAngle;
		double _targetSpinAngle;

		/// <summary>
		/// Start offsets along the reference frame axes, in SI length, with no range check.
		/// </summary>
		double _targetOffset_X;
		double _targetOffset_Y;
		double _targetOffset_Z;

		/// <summary>
		/// End offsets in SI length; the constructor sets X and Z to 0.003 (3 mm) and Y to 0.
		/// </summary>
		double _endTargetOffset_X;
		double _endTargetOffset_Y;
		double _endTargetOffset_Z;

		bool _autoCaculateSpinAngle;

		/// <summary>
		/// Angle in radians, kept at zero or above by its setter, with no upper bound.
		/// </summary>
		double _toolAvailableMachiningAngle;

		PathConnectionType _pathConnectionType;

		/// <summary>
		/// Free-form style name; the setter does no check, so any string, null included, is stored.
		/// </summary>
		String _approachDepartStyle;
		/// <summary>
		/// Protection distances in SI length, each kept within [0, 10] by its setter.
		/// </summary>
		double _protectDistancePathStart;
		double _protectDistancPathEnd;

		#endregion

		/// <summary>
		/// Initialize the members with default value.
		/// </summary>
		public TargetAndPathInfo()
		{
			// All angles and start offsets begin at zero, so by default the target keeps the face
			// frame unrotated and unshifted.
			_targetWorkAngle = 0;
			_targetTravelAngle = 0;
			_targetSpinAngle = 0;

			_targetOffset_X = 0;
			_targetOffset_Y = 0;
			_targetOffset_Z = 0;

			// The double literal makes this a floating-point division; with integers, 3/1000 would
			// give 0.
			_endTargetOffset_X = 3.0/1000;
			_endTargetOffset_Y = 0;
			_endTargetOffset_Z = 3.0/1000;

			_autoCaculateSpinAngle = true;

			_toolAvailableMachiningAngle = 0;

			_pathConnectionType = PathConnectionType.Sweeping;

			_approachDepartStyle = "default";
			_protectDistancePathStart = 0;
			_protectDistancPathEnd = 0;
		}

		#region Properties

		/// <summary>
		/// The style of approach and depart.
		/// </summary>
		public string ApproachDepartStyle
		{
			get
			{
				return _approachDepartStyle;
			}
			set
			{
				_approachDepartStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the TargetAngle1 in radian.
		/// </summary>
		/// <remarks>
		/// The value must be between -PI and PI.
		/// The target angle rotate around z-axis of the reference frame.
		/// </remarks>
		public double TargetWorkAngle
		{
			get
			{
				return _targetWorkAngle;
			}
			set
			{
				// The bounds are inclusive, so exactly PI or -PI passes; when the exception is
				// thrown the field keeps its old value.
				if ((value > System.Math.PI) || (value < -System.Math.PI))
				{
					throw new ArgumentOutOfRangeException(
						"TargetAndPathInfo.TargetWorkAngle\r\nThe value must be between -PI and PI.");
				}
				_targetWorkAngle = value;
			}
		}

		/// <summary>
		/// Gets or sets the TargetAngle1 in current measuring unit.
		/// </summary>
		/// <remarks>
		/// The value must be between -PI and PI.
		/// The target angle rotate around z-axis of the reference frame.
		/// </remarks>
		/// <seealso cref="TargetWorkAngle"/>
		[System.Xml.Serialization.XmlIgnore]
		public double TargetWorkAngle_ActiveQuantity
		{
			get
			{
				// Converts the stored radians into the active angle unit: with degrees active, a
				// stored 1.5708 reads as about 90.
				return Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(TargetWorkAngle);
			}
			set
			{
				// The converted value goes through the validating setter, so with degrees active
				// 180 is accepted, but 200 (about 3.49 rad) throws ArgumentOutOfRangeException.
				TargetWorkAngle = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		/// <summary>
		/// Gets or sets the TargetAngle2 in radian.
		/// </summary>
		/// <remarks>
		/// The value must be between -PI and PI.
		/// The target angle rotate around current y-axis of the reference frame.
		/// </remarks>
		public double TargetTravelAngle
		{
			get
			{
				return _targetTravelAngle;
			}
			set
			{
				// The same inclusive [-PI, PI] check as the work angle.
				if ((value > System.Math.PI) || (value < -System.Math.PI))
				{
					throw new ArgumentOutOfRangeException(
						"TargetAndPathInfo.TargetTravelAngle\r\nThe value must be between -PI and PI.");
				}
				_targetTravelAngle = value;
			}
		}

		/// <summary>
		/// Gets or sets the TargetAngle2 in current measuring unit.
		/// </summary>
		/// <remarks>
		/// The value must be between -PI and PI.
		/// The target angle rotate around current y-axis of the reference frame.
		/// </remarks>
		/// <seealso cref="TargetTravelAngle"/>
		[System.Xml.Serialization.XmlIgnore]
		public double TargetTravelAngle_ActiveQuantity
		{
			get
			{
				return Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(TargetTravelAngle);
			}
			set
			{
				// Converts first, then validates; a value out of range in the active unit throws
				// rather than being clamped.
				TargetTravelAngle = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		/// <summary>
		/// Gets or sets the TargetSpinAngle in radian.
		/// </summary>
		/// <remarks>
		/// The value must be between -PI and PI.
		/// The target angle rotate around current z-axis of the reference frame.
		/// </remarks>
		public double TargetSpinAngle
		{
			get
			{
				return _targetSpinAngle;
			}
			set
			{
				// The same inclusive check. The setter does not consult AutoCaculateSpinAngle, so
				// the check applies whichever way that flag is set.
				if ((value > System.Math.PI) || (value < -System.Math.PI))
				{
					throw new ArgumentOutOfRangeException(
						"TargetAndPathInfo.TargetSpinAngle\r\nThe value must be between -PI and PI.");
				}
				_targetSpinAngle = value;
			}
		}

		/// <summary>
		/// Gets or sets the TargetSpinAngle in current measuring unit.
		/// </summary>
		/// <remarks>
		/// The value must be between -PI and PI.
		/// The target angle rotate around current z-axis of the reference frame.
		/// </remarks>
		/// <seealso cref="TargetSpinAngle"/>
		[System.Xml.Serialization.XmlIgnore]
		public double TargetSpinAngle_ActiveQuantity
		{
			get
			{
				return Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(TargetSpinAngle);
			}
			set
			{
				// Goes through the validating TargetSpinAngle setter after conversion.
				TargetSpinAngle = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		/// <summary>
		/// Gets or sets the offset along current X axis of the reference frame.
		/// </summary>
		public double TargetOffset_X
		{
			get
			{
				return _targetOffset_X;
			}
			set
			{
				// Offsets are not range checked, so negative values are accepted.
				_targetOffset_X = value;
			}
		}

		/// <summary>
		/// Gets or sets the offset along current X axis of the reference frame in current measuring unit.
		/// </summary>
		/// <seealso cref="TargetOffset_X"/>
		[System.Xml.Serialization.XmlIgnore]
		public double TargetOffset_X_ActiveQuantity
		{
			get
			{
				return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(TargetOffset_X);
			}
			set
			{
				// With millimeters active, writing 5 stores 0.005; reading converts back, so the
				// twin always reflects the SI field.
				TargetOffset_X = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		/// <summary>
		/// Gets or sets the offset along current Y axis of the reference frame.
		/// </summary>
		public double TargetOffset_Y
		{
			get
			{
				return _targetOffset_Y;
			}
			set
			{
				_targetOffset_Y = value;
			}
		}

		/// <summary>
		/// Gets or sets the offset along current Y axis of the reference frame in current measuring unit.
		/// </summary>
		/// <seealso cref="TargetOffset_Y"/>
		[System.Xml.Serialization.XmlIgnore]
		public double TargetOffset_Y_ActiveQuantity
		{
			get
			{
				return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(TargetOffset_Y);
			}
			set
			{
				TargetOffset_Y = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		/// <summary>
		/// Gets or sets the offset along current Z axis of the reference frame.
		/// </summary>
		public double TargetOffset_Z
		{
			get
			{
				return _targetOffset_Z;
			}
			set
			{
				_targetOffset_Z = value;
			}
		}

		/// <summary>
		/// Gets or sets the offset along current Z axis of the reference frame in current measuring unit.
		/// </summary>
		/// <seealso cref="TargetOffset_Z"/>
		[System.Xml.Serialization.XmlIgnore]
		public double TargetOffset_Z_ActiveQuantity
		{
			get
			{
				return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(TargetOffset_Z);
			}
			set
			{
				TargetOffset_Z = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		/// <summary>
		/// Gets or sets the end offset along current X axis of the reference frame.
		/// </summary>
		public double EndTargetOffset_X
		{
			get
			{
				return _endTargetOffset_X;
			}
			set
			{
				_endTargetOffset_X = value;
			}
		}

		/// <summary>
		/// Gets or sets the end offset along current X axis of the reference frame in current measuring unit.
		/// </summary>
		/// <seealso cref="EndTargetOffset_X"/>
		[System.Xml.Serialization.XmlIgnore]
		public double EndTargetOffset_X_ActiveQuantity
		{
			get
			{
				// With millimeters active, the default end X offset of 0.003 reads as 3.
				return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(EndTargetOffset_X);
			}
			set
			{
				EndTargetOffset_X = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		/// <summary>
		/// Gets or sets the end offset along current Y axis of the reference frame.
		/// </summary>
		public double EndTargetOffset_Y
		{
			get
			{
				return _endTargetOffset_Y;
			}
			set
			{
				_endTargetOffset_Y = value;
			}
		}

		/// <summary>
		/// Gets or sets the end offset along current Y axis of the reference frame in current measuring unit.
		/// </summary>
		/// <seealso cref="EndTargetOffset_Y"/>
		[System.Xml.Serialization.XmlIgnore]
		public double EndTargetOffset_Y_ActiveQuantity
		{
			get
			{
				return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(EndTargetOffset_Y);
			}
			set
			{
				EndTargetOffset_Y = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		/// <summary>
		/// Gets or sets the end offset along current Z axis of the reference frame.
		/// </summary>
		public double EndTargetOffset_Z
		{
			get
			{
				return _endTargetOffset_Z;
			}
			set
			{
				_endTargetOffset_Z = value;
			}
		}

		/// <summary>
		/// Gets or sets the end offset along current Z axis of the reference frame in current measuring unit.
		/// </summary>
		/// <seealso cref="EndTargetOffset_Z"/>
		[System.Xml.Serialization.XmlIgnore]
		public double EndTargetOffset_Z_ActiveQuantity
		{
			get
			{
				return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(EndTargetOffset_Z);
			}
			set
			{
				EndTargetOffset_Z = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether auto calulate spin angle is enabled.
		/// </summary>
		public bool AutoCaculateSpinAngle
		{
			get
			{
				return _autoCaculateSpinAngle;
			}
			set
			{
				_autoCaculateSpinAngle = value;
			}
		}


		/// <summary>
		/// Gets or sets the ToolAvailableMachiningAngle in radian.
		/// </summary>
		/// <remarks>
		/// The value must be more or equal to 0.
		/// </remarks>
		public double ToolAvailableMachiningAngle
		{
			get
			{
				return _toolAvailableMachiningAngle;
			}
			set
			{
				// Only negatives are rejected; zero, the default, is allowed.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(
						"TargetAndPathInfo.ToolAvailableMachiningAngle\r\nThe value must be more or equal to 0.");
				}
				_toolAvailableMachiningAngle = value;
			}
		}

		/// <summary>
		/// Gets or sets the ToolAvailableMachiningAngle in current measuring unit.
		/// </summary>
		/// <remarks>
		/// The value must be more or equal to 0.
		/// </remarks>
		/// <seealso cref="ToolAvailableMachiningAngle"/>
		[System.Xml.Serialization.XmlIgnore]
		public double ToolAvailableMachiningAngle_ActiveQuantity
		{
			get
			{
				return Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(ToolAvailableMachiningAngle);
			}
			set
			{
				// Converted from the active angle unit and then checked, so -1 degree throws.
				ToolAvailableMachiningAngle = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		/// <summary>
		/// Gets or sets the type of the path connection (sweeping or clipping).
		/// </summary>
		public PathConnectionType PathConnectionType
		{
			get
			{
				return _pathConnectionType;
			}
			set
			{
				_pathConnectionType = value;
			}
		}

		/// <summary>
		/// Gets or sets the index of the type of the path connection (sweeping = 0 or clipping = 1).
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public int PathConnectionType_ActiveQuantity
		{
			get
			{
				// Exposes the enum as its integer value. The cast in the setter does no check, so
				// an int that names no defined member is stored as it is.
				return ((int)PathConnectionType);
			}
			set
			{
				PathConnectionType = (PathConnectionType)value;
			}
		}

		/// <summary>
		/// Gets or sets the protectDistancePathStart.
		/// </summary>
		public double ProtectDistancePathStart
		{
			get
			{
				return _protectDistancePathStart;
			}
			set
			{
				// The range [0, 10] in SI length is inclusive; if the check throws, the field
				// keeps its old value.
				if ((value > 10) || (value < 0))
				{
					throw new ArgumentOutOfRangeException(
						"TargetAndPathInfo.ProtectDistancePathStart value must be between 0 and 10m.");
				}
				_protectDistancePathStart = value;
			}
		}

		/// <summary>
		/// Gets or sets the protectDistancePathStart in current measuring unit.
		/// </summary>
		/// <seealso cref="ProtectDistancePathStart"/>
		[System.Xml.Serialization.XmlIgnore]
		public double ProtectDistancePathStart_ActiveQuantity
		{
			get
			{
				return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(ProtectDistancePathStart);
			}
			set
			{
				// With millimeters active, 5000 converts to 5 and passes, while 20000 converts to
				// 20 and throws.
				ProtectDistancePathStart = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		/// <summary>
		/// Gets or sets the protectDistancPathEnd.
		/// </summary>
		public double ProtectDistancePathEnd
		{
			get
			{
				return _protectDistancPathEnd;
			}
			set
			{
				// The same inclusive [0, 10] check as the start distance.
				if ((value > 10) || (value < 0))
				{
					throw new ArgumentOutOfRangeException(
						"TargetAndPathInfo.ProtectDistancePathEnd\r\nThe value must be between 0 and 10m.");
				}
				_protectDistancPathEnd = value;
			}
		}

		/// <summary>
		/// Gets or sets the ProtectDistancPathEnd in current measuring unit.
		/// </summary>
		/// <seealso cref="ProtectDistancePathEnd"/>
		[System.Xml.Serialization.XmlIgnore]
		public double ProtectDistancePathEnd_ActiveQuantity
		{
			get
			{
				return Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(ProtectDistancePathEnd);
			}
			set
			{
				// The value is converted to SI before the range check, so the limit is always 10
				// in SI whatever the active unit.
				ProtectDistancePathEnd = Quantity.Length.ActiveMeasuringUnit.ConvertToSI(value);
			}
		}

		#endregion
	}
}
