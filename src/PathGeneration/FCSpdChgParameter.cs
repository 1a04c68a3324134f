/*
 * Holds the speed-change settings used with force control: a reference force checked against a
 * fixed range, plus the name and on/off switches of a recovery routine, with defaults set in the
 * constructor.
 */
using System;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
	/// <summary>
	/// Because the max spindle speed is limited, the tool speed need to be adjust to maintain a contact force.
	/// </summary>
	public class FCSpdChgParameter
	{
		#region Fields
		double _referenceForce;
		string _recoverFunName;
		bool _nonStopAllTime;
		bool _multipleRecover;
		bool _recoverFunEnable;

		#endregion

		/// <summary>
		/// Initializes an instance of FCSpdChgParameter with default value.
		/// </summary>
		public FCSpdChgParameter()
		{
			// Defaults: reference 10, routine name "RecoveryRoutine", non-stop on, multiple
			// recover off, recovery function off.
			_referenceForce = 10;
			_recoverFunName = "RecoveryRoutine";
			_nonStopAllTime = true;
			_multipleRecover = false;
			_recoverFunEnable = false;
		}

		#region Properties
		/// <summary>
		/// Gets or sets the ref of speed change activity.
		/// </summary>
		public double Reference
		{
			get
			{
				return _referenceForce;
			}
			set
			{
				// Accepts 0 to 1000 inclusive; outside that range the field keeps its old value.
				if (value > 1000 || value < 0)
				{
					throw new ArgumentOutOfRangeException("FCSpdChgAct.Reference\r\nThe value must be between 0 and 100.");
				}
				_referenceForce = value;
			}
		}

		/// <summary>
		/// Gets or sets the recovery routine name, string.
		/// </summary>
		public string RecoverFunName
		{
			get
			{
				return _recoverFunName;
			}
			set
			{
				// The name is stored as given; null or empty is not rejected.
				_recoverFunName = value;
			}
		}
		public bool NonStopAllTime
		{
			get
			{
				return _nonStopAllTime;
			}
			set
			{
				_nonStopAllTime = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether M recover is enabled.
		/// </summary>
		public bool MultipleRecover
		{
			get
			{
				return _multipleRecover;
			}
			set
			{
				_multipleRecover = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the recover function is enabled.
		/// </summary>
		public bool RecoverFunEnable
		{
			get
			{
				return _recoverFunEnable;
			}
			set
			{
				_recoverFunEnable = value;
			}
		}

		#endregion

	}
}
