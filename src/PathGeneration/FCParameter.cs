/*
 * Holds force control settings: integer force components, threshold, change, damping and timeout
 * values, the force reference frame and a speed feed-forward switch. Each numeric setter checks
 * its own inclusive range and throws ArgumentOutOfRangeException without changing the field. The
 * constructor defaults are therefore the only values stored without passing a check, and they all
 * lie inside those ranges.
 */
using System;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
	/// <summary>
	/// Provide force control parameter.
	/// </summary>
	public class FCParameter
	{
		#region Fields
		/// <summary>
		/// Integer force components, each kept within [-1000, 1000].
		/// </summary>
		int _fx;
		int _fy;
		int _fz;
		int _forceThreshold;
		enumForceFrameRef _forceFrameRef;
		int _forceChange;
		int _dampingTune;
		int _timeOut;
		bool _useSpdFFW;
		double _force;
		int _zeroContactValue;
		#endregion

		/// <summary>
		/// Initializes a FCParameter with default value.
		/// </summary>
		public FCParameter()
		{
			// Only Fz is non-zero by default, and its magnitude of 10 matches the default Force of
			// 10; the frame defaults to the tool frame.
			_fx = 0;
			_fy = 0;
			_fz = -10;
			_forceThreshold = 50;
			_forceFrameRef = enumForceFrameRef.FC_REFFRAME_TOOL;
			_forceChange = 50;
			_dampingTune = 100;
			// By the TimeOut remark, the default value of 5 means 1.25 s.
			_timeOut = 5;
			_useSpdFFW = false;
			_force = 10;
			_zeroContactValue = 5;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the first value of the Force, integer.
		/// The Fx, Fy, Fz is used for override protection.
		/// Example: Fx = 5, Fy=0, Fz=-15, then the scaled fast is the velocity scale in both planform is 5%, compared with ~7% in Fz equaly. 
		/// This is a way to say the cutter with a force tendecy.
		/// </summary>
		public int Fx
		{
			get
			{
				return _fx;
			}
			set
			{
				// The bounds are inclusive: -1000 and 1000 are accepted, while 1001 throws.
				if (value > 1000 || value < -1000)
				{
					throw new ArgumentOutOfRangeException("FCParameter.Fx\r\nThe value must be between -1000 and 1000.");
				}
				_fx = value;
			}
		}

		/// <summary>
		/// Gets or sets the second value of the Force, integer.
		/// </summary>
		public int Fy
		{
			get
			{
				return _fy;
			}
			set
			{
				if (value > 1000 || value < -1000)
				{
					throw new ArgumentOutOfRangeException("FCParameter.Fy\r\nThe value must be between -1000 and 1000.");
				}
				_fy = value;
			}
		}

		/// <summary>
		/// Gets or sets the third value of the Force, integer.
		/// </summary>
		public int Fz
		{
			get
			{
				return _fz;
			}
			set
			{
				if (value > 1000 || value < -1000)
				{
					throw new ArgumentOutOfRangeException("FCParameter.Fz\r\nThe value must be between -1000 and 1000.");
				}
				_fz = value;
			}
		}

		/// <summary>
		/// Gets or sets the % and force threshold.
		/// </summary>
		/// <remarks>
		/// <para>
		/// F = (1 + threshold%)*F second.
		///
		/// The Force Threshold is an absolute force. 
		/// It is the maximum force variation that can be accepted before the speed is 
		/// adjusted to the cut force. 
		/// </para>
		/// </remarks>
		public int ForceThreshold
		{
			get
			{
				return _forceThreshold;
			}
			set
			{
				// Checked as a percentage, 0 to 100 inclusive.
				if (value > 100 || value < 0)
				{
					throw new ArgumentOutOfRangeException(
						"FCParameter.ForceThreshold\r\nThe value must be between 0 and 100.");
				}
				_forceThreshold = value;
			}
		}

		/// <summary>
		/// Gets or sets the coordinate of force vector, TOOL, WOBJ.
		/// </summary>
		public enumForceFrameRef ForceFrameRef
		{
			get
			{
				return _forceFrameRef;
			}
			set
			{
				_forceFrameRef = value;
			}
		}

		/// <summary>
		/// Gets or sets the force change, integer.
		/// Force Change(SpeedRatio) = FcDesForce / force, if contact force is greater.
		/// </summary>
		public int ForceChange
		{
			get
			{
				return _forceChange;
			}
			set
			{
				// 0 to 10000 inclusive; no relation to the force values is checked.
				if (value < 0 || value > 10000)
				{
					throw new ArgumentOutOfRangeException("FCParameter.ForceChange\r\nThe value must be between 0 and 10000.");
				}
				_forceChange = value;
			}
		}

		/// <summary>
		/// Gets or sets the damping tune, integer.
		/// Damping Tune = 100 (FC_DAMPING_TUNE)" is a part of the core control loop that is used to 
		/// stabilize the FC control.
		/// </summary>
		public int DampingTune
		{
			get
			{
				return _dampingTune;
			}
			set
			{
				// The lower bound is 50 rather than 0, so 0 and other small values throw; the
				// upper bound is 10,000,000, written as a product.
				if (value < 50 || value > 10*1000*1000)
				{
					throw new ArgumentOutOfRangeException(
						"FCParameter.DampingTune\r\nThe value must be between 50 and 10000000.");
				}
				_dampingTune = value;
			}
		}

		/// <summary>
		/// Gets or sets the time out before ErrorProcedure execute, integer.
		/// </summary>
		/// <remarks>
		/// Time out time = value/4 sec.
		/// </remarks>
		public int TimeOut
		{
			get
			{
				return _timeOut;
			}
			set
			{
				// The lowest accepted value is 1, which by the remark gives 0.25 s; the highest,
				// 100, gives 25 s.
				if (value < 1 || value > 100)
				{
					throw new ArgumentOutOfRangeException("FCParameter.TimeOut\r\nThe value must be between 0 and 100.");
				}
				_timeOut = value;
			}
		}

		/// <summary>
		/// Gets or sets the boolean indicating whether use speed feed forward.
		/// </summary>
		public bool UseSpdFFW
		{
			get
			{
				return _useSpdFFW;
			}
			set
			{
				_useSpdFFW = value;
			}
		}

		/// <summary>
		/// Gets or sets the Force, from 0 to 1000.
		/// </summary>
		public double Force
		{
			get
			{
				return _force;
			}
			set
			{
				// Force is a double, so fractional values such as 12.5 pass the same inclusive 0
				// to 1000 check.
				if (value < 0 || value > 1000)
				{
					throw new ArgumentOutOfRangeException("FCParameter.Force\r\nThe value must be between 0 and 1000.");
				}
				_force = value;
			}
		}

		/// <summary>
		/// Gets or sets the zero contact value, integer.
		/// It is the value of the contact force that is desired to have before moving towards the surface.
		/// </summary>
		/// <remarks>
		/// It must be set a value so that the cutting performance is maintained, otherwise the adapting motion performance may drop severely.
		/// It is recommended to keep this value low when using spindle speed feed forward, a value in the range 5-20 is reasonable.
		/// </remarks>
		public int ZeroContactValue
		{
			get
			{
				return _zeroContactValue;
			}
			set
			{
				// 0 to 1000 inclusive; the setter does not compare it with Force or
				// ForceThreshold.
				if (value < 0 || value > 1000)
				{
					throw new ArgumentOutOfRangeException(
						"FCParameter.ZeroContactValue\r\nThe value must be between 0 and 1000.");
				}
				_zeroContactValue = value;
			}
		}

		#endregion
	}
}
