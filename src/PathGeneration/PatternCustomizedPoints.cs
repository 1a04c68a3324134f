/*
 * Turns an ordered list of user-picked points into a single pass, with no cutting. The points
 * become a polyline, or a spline within SplineTolerance when IsSpline is set, closed by repeating
 * the first point when IsLoop is set. The line is given the first face's part transform, and its
 * first wire, paired with a null face, forms the only pass; no helper part is returned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    public class PatternCustomizedPoints : PatternBase
    {
        private bool _isLoop;
        private bool _isSpline;
        private List<Vector3> _points = new List<Vector3>();
        /// <summary>
        /// Default tolerance handed to Body.CreateSpline; the setter rejects negative values.
        /// </summary>
        private double _splineTolerance = 0.005;

        public PatternCustomizedPoints()
        {
            PatternText = ResManager.GetString("W_P3_CustomizedPoints");
        }

        /// <summary>
        /// Points of body--feature lines.
        /// </summary>
        public List<Vector3> Points
        {
            get { return _points; }
        }

        /// <summary>
        /// If feature line is loop or not.
        /// </summary>
        public bool IsLoop
        {
            get
            {
                return _isLoop;
            }
            set
            {
                _isLoop = value;
            }
        }

        /// <summary>
        /// If feature line is spline or not.
        /// </summary>
        public bool IsSpline
        {
            get
            {
                return _isSpline;
            }
            set
            {
                _isSpline = value;
            }
        }

        /// <summary>
        /// Spline tolerance value.
        /// If spline tolerance values is too small, 
        /// it won't change what user appended (no spline).
        /// </summary>
        public double SplineTolerance
        {
            get
            {
                return _splineTolerance;
            }
            set
            {
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("PatternCustomizedPoints.SplineTolerance\r\nThe value must be more or equal to 0.");
                }
                _splineTolerance = value;
            }
        }

        public override void CreateCurves(Face[] faces, PathGenerationSettings settings, out Pass[] passes, out Part otherPart)
        {
            Part targetPart = faces[0].Body.Parent as Part;

            Body featureLines = null;
            if (IsLoop)
            {
                List<Vector3> pointList = new List<Vector3>();
                pointList.AddRange(Points);
                // Repeating the first point closes the loop, which needs at least one point.
                pointList.Add(Points[0]);
                if (IsSpline)
                {
                    featureLines = Body.CreateSpline(pointList.ToArray(), SplineTolerance);
                }
                else
                {
                    featureLines = Body.CreatePolyLine(pointList.ToArray());
                }
            }
            else
            {
                List<Vector3> pointList = new List<Vector3>(Points);
                if (IsSpline)
                {
                    featureLines = Body.CreateSpline(pointList.ToArray(), SplineTolerance);
                }
                else
                {
                    featureLines = Body.CreatePolyLine(pointList.ToArray());
                }
            }
            // Points are read in the frame of the first face's part.
            featureLines.Transform.GlobalMatrix = targetPart.Transform.GlobalMatrix;

            // Append a pass which has no Face
            otherPart = null;
            Pass pass = new Pass();
            // Only the first wire of the first shell is used. Its face is null because the line is
            // not tied to any selected face.
            pass.WireFaces.Add(new WireFace(featureLines.Shells[0].Wires[0], null));
            passes = new Pass[] { pass };
        }
    }
}
