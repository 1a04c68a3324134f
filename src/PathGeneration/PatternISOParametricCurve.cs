/*
 * Turns selected spline faces into machining passes. For each face, a feature line is drawn at a
 * fractional position in one parameter direction. Parameters are then laid along that line one
 * stepover apart, keeping half a tool width from each edge end. At each of those parameters a
 * crossing iso-parametric curve is drawn on the face. All curves are gathered in one pass, which
 * is then either merged and split into groups by gap or split into one pass per curve. Every pass
 * then gets the sweeping or clipping direction, and the feature lines are returned separately as a
 * part.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;


namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
	/// <summary>
	/// Use non uniform parameter curves.
	/// </summary>
	public class PatternISOParametricCurve : PatternBase
	{

		/// <summary>
		/// Per-face settings, indexed like the faces array: which parameter direction the feature
		/// line uses, and its position as a fraction of that direction's range.
		/// </summary>
		bool[] _featureLineDirectionsIsV;
		double[] _featureLineParams;
		bool _autoConnectCurves;

		/// <summary>
		/// Default constructor.
		/// Initialize a class instance with default values.
		/// </summary>
		public PatternISOParametricCurve() : base()
		{
			_featureLineDirectionsIsV = new bool[]{};
			_featureLineParams = new double[]{};
			_autoConnectCurves = true;

            PatternText = ResManager.GetString("W_P3_Mathematic");
		}

		#region Properties

		/// <summary>
		/// Gets or sets the array of feature line directions.
		/// </summary>
		public bool[] FeatureLineDirectionsIsV
		{
			get
			{
				return _featureLineDirectionsIsV;
			}
			set
			{
				_featureLineDirectionsIsV = value;
			} 
		}

		/// <summary>
		/// Gets or sets the array of feature line parameters.
		/// </summary>
		public double[] FeatureLineParams
		{
			get
			{
				return _featureLineParams;
			}
			set
			{
				_featureLineParams = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether auto connect curves is enabled.
		/// </summary>
		public bool AutoConnectCurves
		{
			get
			{
				return _autoConnectCurves;
			}
			set
			{
				if (_autoConnectCurves != value)
				{
					_autoConnectCurves = value;
				}
			}
		}
		#endregion

		#region PatternBase methods

		/// <summary>
		/// Create passes for SmartMachining mathematic pattern.
		/// </summary>
		/// <param name="faces"></param>
		/// <param name="settings"></param>
		/// <param name="passes"></param>
		/// <param name="otherPart"></param>
		public override void CreateCurves(Face[] faces, PathGenerationSettings settings, out Pass[] passes, out Part otherPart)
		{
			// Stepover between passes: with a tool width of 0.02 and an overlap of 25, offSet is
			// 0.02 * 0.75 = 0.015; an overlap of 100 or more gives zero or less, which CreateCurve
			// rejects.
			double offSet = settings.ToolWOBJInfo.ToolWidth*(1 - settings.MachiningInfo.MachiningOverlap/100); //Overlap
			// Half the tool width, kept as a margin at each end of a feature line edge.
			double protectionOffSet = settings.ToolWOBJInfo.ToolWidth/2;
			double joinCurveTolerance = settings.ToolWOBJInfo.ToolIgnoreHoleLength;
			// A tolerance of zero makes CreateCurve put every curve into its own pass.
			if (!AutoConnectCurves)
				joinCurveTolerance = 0;

			CreateCurve(faces, FeatureLineDirectionsIsV, FeatureLineParams, offSet, protectionOffSet, joinCurveTolerance, out passes, out otherPart);

			// Any connection type other than Sweeping takes the clipping branch.
			if (settings.TargetPathInfo.PathConnectionType == PathConnectionType.Sweeping)
			{
				Pass.SetAllPassesDirectionAsSweeping(passes);
			}
			else
			{
				Pass.SetAllPassesDirectionAsClipping(passes);
			}
		}

		#endregion
		
		#region Private fundamental functions

        /// <summary>
        /// Create UV curves
        /// </summary>
        /// <param name="faces">The selected faces got by GetSurface();</param>
        /// <param name="featureLineDirections"></param>
        /// <param name="featureLineParams"></param>
        /// <param name="offSet"></param>
        /// <param name="protectionOffSet"></param>
        /// <param name="joinCurveTolerance"></param>
        /// <param name="passes">The paramaters for the path generation!!</param>
        /// <param name="featureLinePart"></param>
		private void CreateCurve(Face[] faces, bool[] featureLineDirections, double[] featureLineParams, double offSet, double protectionOffSet, double joinCurveTolerance, out Pass[] passes, out Part featureLinePart)
		{
			if (faces == null)
			{
				throw new Exception("UVCurve.CreateCurve(), faces can not be null.");
			}
			// Catches a zero or negative stepover, such as one from an overlap of 100 percent or
			// more.
			if (offSet <= 0)
			{
				throw new Exception("UVCurve.CreateCurve(), offSet can not be less or equal than 0.");
			}

			featureLinePart = new Part();

			// One collecting pass for every curve of every face; it is split into the returned
			// passes at the end.
			Pass pass = new Pass();

			// Index i also picks this face's entries in both feature line arrays, so each array
			// must be at least as long as faces; with the default empty arrays, a spline face
			// throws IndexOutOfRangeException.
			for(int i = 0; i < faces.Length; i++)
			{
				Face face = faces[i];
				// Faces of any other type are skipped and yield no curves, though they still use
				// up their index in the arrays.
				if (face.FaceType == FaceType.BSpline)
				{
					bool featureLineDirectionIsV = featureLineDirections[i];
					double featureLineParam = featureLineParams[i];
					// With the V flag, the fraction is mapped into the U range, the same range
					// GetOffsetParams checks it against.
					if (featureLineDirectionIsV)
					{
						ParameterRange range = new ParameterRange();
						face.GetURange(ref range);
						// Maps the fraction into the face's range: with a range of 2 to 6 and a
						// fraction of 0.25, the value is 2 + 4 * 0.25 = 3. A fraction outside 0 to
						// 1 lands outside the range, so no feature line is made and the face gives
						// no curves.
						featureLineParam = range.Start + (range.End - range.Start) * featureLineParam;
					}
					else
					{
						ParameterRange range = new ParameterRange();
						face.GetVRange(ref range);
						featureLineParam = range.Start + (range.End - range.Start) * featureLineParam;
					}

					List<double> offsetParams;
					Body featureline;
					GetOffsetParams(face, featureLineDirectionIsV, featureLineParam, offSet, protectionOffSet, out offsetParams, out featureline);

					// The feature line is kept even when its edges yield no parameters.
					if (featureline != null)
					{
						featureLinePart.Bodies.Add(featureline);
					}

					foreach(double offsetParam in offsetParams)
					{
						Body curveBody = null;
						// Each curve is built with the opposite constructor to the feature line (U
						// here when the feature line was built with V), one curve per offset
						// parameter.
						if (featureLineDirectionIsV)
						{
							curveBody = Body.CreateParametricCurveU(face, offsetParam);
						}
						else
						{
							curveBody = Body.CreateParametricCurveV(face, offsetParam);
						}
						if (curveBody != null)
						{
							// Places the curve in the same global frame as the face's body.
							curveBody.Transform.GlobalMatrix = face.Body.Transform.GlobalMatrix;

							foreach (Shell shell in curveBody.Shells)
							{
								foreach (Wire wire in shell.Wires)
								{
									// Each wire keeps the face it lies on; wires are added face by
									// face, in the order of the offset parameters.
									pass.WireFaces.Add(new WireFace(wire, face));
								}
							}
						}
					}
				}
			}

			if (joinCurveTolerance > 0)
			{
				List<Pass> passArray = new List<Pass>();

				// Wires are merged with the join tolerance before grouping; the loop below then
				// cuts the resulting list wherever consecutive wires do not meet.
				pass.MergeWires(true, joinCurveTolerance);

				WireFace previous = null;
				Pass subPass = new Pass();
				foreach(WireFace wireFace in pass.WireFaces)
				{
					if (previous != null)
					{
						Vector3 previousEnd = previous.Wire.EndVertex.Position;
						Vector3 currentStart = wireFace.Wire.StartVertex.Position;
						// Endpoints are moved into world coordinates with each wire's body matrix,
						// so gaps between curves on differently placed faces are measured in one
						// frame.
						previousEnd = previousEnd.TransformPoint(previous.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
						currentStart = currentStart.TransformPoint(wireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
						double gap = previousEnd.Distance(currentStart);
						// With a tolerance of 0.005, a gap of 0.003 keeps the wire in the current
						// pass, while a gap of 0.008 closes that pass and opens a new one.
						if (gap > joinCurveTolerance)
						{
							passArray.Add(subPass);
							subPass = new Pass();
						}
					}

					subPass.WireFaces.Add(new WireFace(wireFace.Wire, wireFace.Face));
					previous = wireFace;
				}
				// The last group is always added, so with no wires at all the result is a single
				// empty pass.
				passArray.Add(subPass);

				passes = passArray.ToArray();
			}
			else
			{
				// Without joining, every wire becomes its own pass, and no wires give an empty
				// array.
				List<Pass> passArray = new List<Pass>();

				foreach(WireFace wireFace in pass.WireFaces)
				{
					Pass subPass = new Pass();
					subPass.WireFaces.Add(new WireFace(wireFace.Wire, wireFace.Face));
					passArray.Add(subPass);
				}				
				passes = passArray.ToArray();
			}
		}

		/// <summary>
		/// Builds the feature line on the face at featureLineParam and returns, in wire order, the
		/// edge parameters of points spaced offSet apart along it; when the parameter lies outside
		/// the checked range, featureline stays null and the list stays empty.
		/// </summary>
		private void GetOffsetParams(Face face, bool featureLineDirectionIsV, double featureLineParam, double offSet, double protectionOffSet, out List<double> offsetParams, out Body featureline)
		{
			if (face == null)
			{
				throw new Exception("UVCurve.GetOffsetParams(), face can not be null.");
			}
			if (offSet <= 0)
			{
				throw new Exception("UVCurve.GetOffsetParams(), offSet can not be less or equal than 0.");
			}

			offsetParams = new List<double>();
			featureline = null;

			ParameterRange vRange = new ParameterRange();
			face.GetVRange(ref vRange);
			ParameterRange uRange = new ParameterRange();
			face.GetURange(ref uRange);

			if (featureLineDirectionIsV)
			{
				// The range test is inclusive, so a fraction of exactly 0 or 1 still produces a
				// feature line.
				if ((featureLineParam >= uRange.Start) && (featureLineParam <= uRange.End))
				{
					featureline = Body.CreateParametricCurveV(face, featureLineParam);
				}
				else
				{
					featureline = null;
				}
			}
			else
			{
				if ((featureLineParam >= vRange.Start) && (featureLineParam <= vRange.End))
				{
					featureline = Body.CreateParametricCurveU(face, featureLineParam);
				}
				else
				{
					featureline = null;
				}
			}

			if (featureline == null)
				return;

			// The same frame placement as the pass curves.
			featureline.Transform.GlobalMatrix = face.Body.Transform.GlobalMatrix;

			foreach(Shell shell in featureline.Shells)
			{
				foreach (Wire wire in shell.Wires)
				{
					foreach(Coedge coedge in wire.Coedges)
					{
						Vector3[] points = new Vector3[]{};
						double[] paras = new double[]{};
						// Zero-length edges add nothing, since paras stays empty.
						if (coedge.Edge.Length > 0)
						{
							//protection
							if (coedge.Edge.Length <= protectionOffSet*2)
							{
								points = new Vector3[1];
								paras = new double[1];
								points[0] = coedge.Edge.MidPoint;
								paras[0] = coedge.Edge.GetParameterAtLength(coedge.Edge.Length/2);
							}
							else
							{
								double start, end;
								// A positive margin trims both ends: a 0.1 edge with a margin of
								// 0.01 is faceted from 0.01 to 0.09 at offSet spacing; a margin of
								// zero uses the whole edge.
								if (protectionOffSet > 0)
								{
									start = protectionOffSet;
									end = coedge.Edge.Length - protectionOffSet;
								}
								else
								{
									start = 0;
									end = coedge.Edge.Length;
								}
								MathCommon.FacetEdgeByLength(coedge.Edge, start, end, offSet, out points, out paras);

								if (points != null && points.Length > 0 && start > end)
								{
									//Set reverse order.

									List<Vector3> pointlist = new List<Vector3>();
									List<double> parameterlist = new List<double>();

									for (int i = points.Length-1; i >= 0; i--)
									{
										pointlist.Add(points[i]);
										parameterlist.Add(paras[i]);
									}

									points = pointlist.ToArray();
									paras = parameterlist.ToArray();
								}
							}
						}

						// A reversed coedge runs against its edge, so its parameters are added
						// last to first, keeping the list in wire order.
						if (!coedge.Reversed)
						{
							offsetParams.AddRange(paras);
						}
						else
						{
							for (int i = paras.Length - 1; i >= 0; i--)
							{
								offsetParams.Add(paras[i]);
							}

						}
					}
				}
			}
		}

		#endregion

	}
}
