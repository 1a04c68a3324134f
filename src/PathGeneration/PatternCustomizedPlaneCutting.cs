/*
 * Cuts the selected faces with planes placed at even spacing along a feature line built from
 * user-picked points. CreateCurves builds the line as a polyline or spline, works out the spacing
 * and end offset from the tool settings, and hands them to CreateCurve. CreateCurve gets the
 * planes from CreateCuttingPlanes and intersects each plane with every face; each plane that hits
 * a face becomes one pass of merged wires. CreateCuttingPlanes samples each coedge of the line,
 * places a circular disc at each sample with its normal along the line's tangent, and drops discs
 * that repeat the same pose. The part holding the discs, with the feature line added, is returned
 * as otherPart.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    public class PatternCustomizedPlaneCutting : PatternBase
    {
        private bool _isLoop;
        private bool _isSpline;
        /// <summary>
        /// User-picked points in order; the list itself is exposed, so callers fill it in place.
        /// </summary>
        private List<Vector3> _points = new List<Vector3>();
        /// <summary>
        /// Default tolerance handed to Body.CreateSpline; the setter rejects negative values.
        /// </summary>
        private double _splineTolerance = 0.001;

        public PatternCustomizedPlaneCutting()
        {
            PatternText = ResManager.GetString("W_P3_CustomizedPlaneCutting");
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

        /// <summary>
        /// Needs at least one face, because the target part is taken from the first face, and at
        /// least one point when IsLoop is set.
        /// </summary>
        public override void CreateCurves(Face[] faces, PathGenerationSettings settings, out Pass[] passes, out Part otherPart)
        {
            Part targetPart = faces[0].Body.Parent as Part;
            Body featureLines = null;
            // For a loop the first point is added again at the end, so the polyline or spline
            // closes on itself.
            if (IsLoop)
            {
                List<Vector3> pointList = new List<Vector3>();
                pointList.AddRange(Points);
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
                List<Vector3> pointList = new List<Vector3>();
                pointList.AddRange(Points);
                if (IsSpline)
                {
                    featureLines = Body.CreateSpline(pointList.ToArray(), SplineTolerance);
                }
                else
                {
                    featureLines = Body.CreatePolyLine(pointList.ToArray());
                }
            }
            // The line takes the target part's global matrix, so Points are read in that part's
            // frame; later steps map sampled points through this matrix to global coordinates.
            featureLines.Transform.GlobalMatrix = targetPart.Transform.GlobalMatrix;

            // The zero vector makes CreateCuttingPlanes orient each plane by the feature line's
            // tangent instead of a fixed direction.
            Vector3 planeNormalDirection = new Vector3(0.0, 0.0, 0.0);
            // Planes are one tool width apart, less the overlap share: width 10 with overlap 20
            // gives 10 * 0.8 = 8. An overlap of 100 or more gives zero or less, and CreateCurve
            // then throws.
            double spaceBetweenCuttingPlanes = settings.ToolWOBJInfo.ToolWidth * (1 - (settings.MachiningInfo.MachiningOverlap / 100.0));
            // Half a tool width is kept clear at each end of the feature line, for example 5 for a
            // width of 10.
            double protectionOffset = settings.ToolWOBJInfo.ToolWidth / 2.0;
            // When each pass merges its wires, wire ends closer than ToolIgnoreHoleLength are
            // joined.
            double joinCurveTolerance = settings.ToolWOBJInfo.ToolIgnoreHoleLength;

            CreateCurve(faces, featureLines, planeNormalDirection, spaceBetweenCuttingPlanes, protectionOffset, joinCurveTolerance, out passes, out otherPart);

            // Set as project direction if is welding type.
            if (settings.TargetPathInfo.PathConnectionType != PathConnectionType.AirPath)
            {
                // Every connection type other than AirPath sets all passes to the clipping
                // direction.
                Pass.SetAllPassesDirectionAsClipping(passes);
            }

            // otherPart always comes back from CreateCuttingPlanes as a new part, never null, so
            // the feature line is kept beside the discs.
            otherPart.Bodies.Add(featureLines); // put functional line into Part
        }

        /// <summary>
        /// Create curve.
        /// </summary>
        /// <param name="faceList">Face list.</param>
        /// <param name="featureLines">Functional lines (body).</param>
        /// <param name="planeNormalDirection">Normal direction of plane cutting's planes.</param>
        /// <param name="spaceBetweenCuttingPlanes">Space between cutting planes.</param>
        /// <param name="protectionOffSet">Protect offset value.</param>
        /// <param name="joinCurveTolerance">Join curve tolerance.</param>
        /// <param name="passes">Output passes.</param>
        /// <param name="cuttingPlanes">Output cutting planes same as each pass.</param>
        private void CreateCurve(Face[] faceList, Body featureLines, Vector3 planeNormalDirection,
            double spaceBetweenCuttingPlanes, double protectionOffSet, double joinCurveTolerance,
            out Pass[] passes, out Part cuttingPlanes)
        {
            // Check input parameters.
            if (spaceBetweenCuttingPlanes <= 0.0)
            {
                throw new Exception("FeatureLinePlaneCutting.CreateCurve(), space between cutting planes must > 0");
            }

            // Create cutting planes
            List<Pass> passeList = new List<Pass>();
            // Each face of each body in the planes part is one cutting plane, and each plane gives
            // at most one pass.
            CreateCuttingPlanes(faceList, featureLines, planeNormalDirection, spaceBetweenCuttingPlanes, protectionOffSet, out cuttingPlanes);
            if (cuttingPlanes != null)
            {
                // Trim cutting planes by tool surface and get intersection curves.
                foreach (Body cuttingPlanesBody in cuttingPlanes.Bodies)
                {
                    foreach (Shell cuttingPlanesShell in cuttingPlanesBody.Shells)
                    {
                        foreach (Face cuttingPlane in cuttingPlanesShell.Faces)
                        {
                            // One pass per plane collects that plane's intersection wires with
                            // every selected face, each wire paired with the face it lies on, so a
                            // plane crossing several faces gives one pass with several wires.
                            Pass pass = new Pass();
                            for (int j = 0; j < faceList.Length; ++j)
                            {
                                Face face = faceList[j];
                                // A null result means the plane misses this face, and the face
                                // adds nothing.
                                Body curveBodyTemp = Body.CreateIntersectionCurve(cuttingPlane, face);
                                if (curveBodyTemp != null)
                                {
                                    foreach (Shell shell in curveBodyTemp.Shells)
                                    {
                                        foreach (Wire wire in shell.Wires)
                                        {
                                            pass.WireFaces.Add(new WireFace(wire, face));
                                        }
                                    }
                                }
                            }
                            // A plane that meets no face gives no pass. Otherwise the wires are
                            // merged, joining ends within joinCurveTolerance, before the pass is
                            // kept.
                            if (pass.WireFaces.Count > 0)
                            {
                                pass.MergeWires(true, joinCurveTolerance);
                                passeList.Add(pass);
                            }
                        }
                    }
                }
            }
            // Passes follow the order of bodies in the planes part, which is the sampling order
            // along the feature line once repeated poses are removed.
            passes = passeList.ToArray();
        }

        /// <summary>
        /// Create cutting planes.
        /// </summary>
        /// <param name="planeNormalDirection">Normal direction of cutting plane if it's not a default value.</param>
        /// <param name="spaceBetweenCuttingPlanes">Space between cutting planes.</param>
        /// <param name="protectionOffSet">Protection offset or default value.</param>
        /// <param name="planes">Output part include cutting planes.</param>
        private void CreateCuttingPlanes(Face[] faceList, Body featureLines, Vector3 planeNormalDirection,
            double spaceBetweenCuttingPlanes, double protectionOffSet, out Part planes)
        {
            // Create a part to hold cutting plane bodies.
            planes = new Part();

            // All faces are taken to belong to the first face's part, and that part's bounding box
            // sizes the discs.
            Part targetPart = faceList[0].Body.Parent as Part;

            // Get largest dimension of target solid and to make the max radius
            // of cutting plane.
            BoundingBox bbox = targetPart.GetBoundingBox(true);
            Vector3 max = bbox.max;
            Vector3 min = bbox.min;
            // The bounding-box diagonal is used as the disc radius, so a disc centred at a point
            // inside the box reaches across the whole part.
            double maxRadius = max.Distance(min);

            // Parse functional lines to get every coedge in 2 level way (shell -->> wire)
            for (int i = 0; i < featureLines.Shells.Count; ++i)
            {
                // Each coedge of the line is sampled every spaceBetweenCuttingPlanes. The branches
                // below differ only in which ends keep protectionOffSet clear.
                Shell shell = featureLines.Shells[i];
                for (int j = 0; j < shell.Wires.Count; ++j)
                {
                    Wire wire = shell.Wires[j];
                    for (int k = 0; k < wire.Coedges.Count; ++k)
                    {
                        // Empty defaults mean the plane loop below does nothing when a branch
                        // produces no sample.
                        Vector3[] points = new Vector3[] { };
                        double[] pointParams = new double[] { };
                        // Create points on coedge every spaceBetweenCuttingPlanes value.
                        Coedge coedge = wire.Coedges[k];
                        // Branch for a coedge that both starts and ends the line: the offset is
                        // kept clear at both of its ends.
                        if (i == 0 && j == 0 && k == 0 &&
                            i == shell.Wires.Count - 1 && j == shell.Wires.Count - 1 && k == wire.Coedges.Count - 1)
                        {
                            // A coedge too short for both offsets gets a single plane at its
                            // midpoint; with offset 5, a length of 10 or less takes this path.
                            if (coedge.Edge.Length <= protectionOffSet * 2)
                            {
                                points = new Vector3[1];
                                pointParams = new double[1];
                                points[0] = coedge.Edge.MidPoint;
                                pointParams[0] = coedge.Edge.GetParameterAtLength( coedge.Edge.Length / 2.0);
                            }
                            else
                            {
                                double paramStart;
                                double paramEnd;
                                // These values are lengths along the edge. For a reversed coedge
                                // the range runs from the far end back, so start is larger than
                                // end.
                                if (!coedge.Reversed)
                                {
                                    paramStart = protectionOffSet;
                                    paramEnd = coedge.Edge.Length - protectionOffSet;
                                }
                                else
                                {
                                    paramStart = coedge.Edge.Length - protectionOffSet;
                                    paramEnd = protectionOffSet;
                                }

                                // Create cutting planes.
                                MathCommon.FacetEdgeByLength(coedge.Edge, paramStart, paramEnd, spaceBetweenCuttingPlanes, out points, out pointParams);
                                if (points != null && points.Length > 0)
                                {
                                    // For a backward range the points and parameters are reversed
                                    // together, so each point stays with its parameter.
                                    if (paramStart > paramEnd)
                                    {
                                        List<Vector3> tmpPoints = new List<Vector3>();
                                        List<double> tmpPointParams = new List<double>();
                                        for (int m = points.Length - 1; m >= 0; --m)
                                        {
                                            tmpPoints.Add(points[m]);
                                            tmpPointParams.Add(pointParams[m]);
                                        }
                                        points = tmpPoints.ToArray();
                                        pointParams = tmpPointParams.ToArray();
                                    }
                                }
                            }

                        }
                        else if (i == 0 && j == 0 && k == 0)
                        {
                            // First coedge of the line: only its leading offset is kept clear, and
                            // a coedge no longer than the offset gives no plane.
                            if (coedge.Edge.Length > protectionOffSet)
                            {
                                double paramStart;
                                double paramEnd;
                                if (!coedge.Reversed)
                                {
                                    paramStart = protectionOffSet;
                                    paramEnd = coedge.Edge.Length;
                                }
                                else
                                {
                                    paramStart = coedge.Edge.Length - protectionOffSet;
                                    paramEnd = 0;
                                }
                                MathCommon.FacetEdgeByLength(coedge.Edge, paramStart, paramEnd, spaceBetweenCuttingPlanes, out points, out pointParams);
                                if (points != null && points.Length > 0)
                                {
                                    if (paramStart > paramEnd)
                                    {
                                        List<Vector3> tmpPoints = new List<Vector3>();
                                        List<double> tmpPointParams = new List<double>();
                                        for (int m = points.Length - 1; m >= 0; --m)
                                        {
                                            tmpPoints.Add(points[m]);
                                            tmpPointParams.Add(pointParams[m]);
                                        }
                                        points = tmpPoints.ToArray();
                                        pointParams = tmpPointParams.ToArray();
                                    }
                                }
                            }
                        }
                        else if (i == shell.Wires.Count - 1 && j == shell.Wires.Count - 1 && k == wire.Coedges.Count - 1)
                        {
                            // Last coedge: only the trailing offset is trimmed. It is measured
                            // from the wire's end, which is the edge start when the coedge is
                            // reversed.
                            if (coedge.Edge.Length > protectionOffSet)
                            {
                                double paramStart;
                                double paramEnd;
                                if (!coedge.Reversed)
                                {
                                    paramStart = 0;
                                    paramEnd = coedge.Edge.Length - protectionOffSet;
                                }
                                else
                                {
                                    paramStart = coedge.Edge.Length;
                                    paramEnd = protectionOffSet;
                                }
                                MathCommon.FacetEdgeByLength(coedge.Edge, paramStart, paramEnd, spaceBetweenCuttingPlanes, out points, out pointParams);
                                if (points != null && points.Length > 0)
                                {
                                    if (paramStart > paramEnd)
                                    {
                                        List<Vector3> tmpPoints = new List<Vector3>();
                                        List<double> tmpPointParams = new List<double>();
                                        for (int m = points.Length - 1; m >= 0; --m)
                                        {
                                            tmpPoints.Add(points[m]);
                                            tmpPointParams.Add(pointParams[m]);
                                        }
                                        points = tmpPoints.ToArray();
                                        pointParams = tmpPointParams.ToArray();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Inner coedges are sampled over their full length in traversal order.
                            double paramStart;
                            double paramEnd;
                            if (!coedge.Reversed)
                            {
                                paramStart = 0;
                                paramEnd = coedge.Edge.Length;
                            }
                            else
                            {
                                paramStart = coedge.Edge.Length;
                                paramEnd = 0;
                            }
                            MathCommon.FacetEdgeByLength(coedge.Edge, paramStart, paramEnd, spaceBetweenCuttingPlanes, out points, out pointParams);
                            if (points != null && points.Length > 0)
                            {
                                if (paramStart > paramEnd)
                                {
                                    List<Vector3> tmpPoints = new List<Vector3>();
                                    List<double> tmpPointParams = new List<double>();
                                    for (int m = points.Length - 1; m >= 0; --m)
                                    {
                                        tmpPoints.Add(points[m]);
                                        tmpPointParams.Add(pointParams[m]);
                                    }
                                    points = tmpPoints.ToArray();
                                    pointParams = tmpPointParams.ToArray();
                                }
                            }
                        }


                        // Each sample gives one disc. An exception for one sample is caught, and
                        // only that plane is lost.
                        for (int m = 0; m < points.Length; ++m)
                        {
                            try
                            {
                                Vector3 point = points[m];
                                // Sample points are in the feature line's local frame and are
                                // mapped to global coordinates here.
                                point = point.TransformPoint(featureLines.Transform.GlobalMatrix, Matrix4.Identity);
                                double length = pointParams[m];
                                Vector3 normalDirection;
                                // A nonzero planeNormalDirection fixes every plane's normal; only
                                // the zero vector passed by CreateCurves makes the normal follow
                                // the line.
                                if (planeNormalDirection.x != 0.0 || planeNormalDirection.y != 0.0 || planeNormalDirection.z != 0.0)
                                {
                                    normalDirection = planeNormalDirection;
                                }
                                else
                                {
                                    // The tangent is queried with the point taken back into the
                                    // line's local frame, then turned into a global direction and
                                    // normalized.
                                    Vector3 pointGlobal = point.TransformPoint(Matrix4.Identity, featureLines.Transform.GlobalMatrix);
                                    normalDirection = coedge.Edge.GetTangent(pointGlobal);
                                    normalDirection = normalDirection.TransformVector(featureLines.Transform.GlobalMatrix, Matrix4.Identity);
                                    normalDirection.Normalize();
                                    // Forward coedges use the negated edge tangent and reversed
                                    // ones keep it, which ties the normal's sign to the coedge's
                                    // sense.
                                    if (!coedge.Reversed)
                                    {
                                        normalDirection = normalDirection.Multiply(-1.0);
                                    }
                                }
                                

                                // Convert normalDirection as a quaternion.
                                Vector3 axis = Vector3.ZVector.Cross(normalDirection);
                                // The rotation turns Z onto the normal about Z × normal. A zero
                                // cross product means the two are parallel and the axis is
                                // undefined, so fixed rotations are used instead.
                                double angle = Vector3.ZVector.Angle(normalDirection);
                                Quaternion quatern;
                                if (axis.Length() != 0.0)
                                {
                                    // [-180, 180]
                                    axis.Normalize();
                                    quatern = new Quaternion(axis, angle);
                                }
                                else if (angle == 0.0)
                                {
                                    // The normal already lies along +Z, so no rotation is needed.
                                    quatern = new Quaternion(0.0, 0.0, 0.0);
                                }
                                else
                                {
                                    // The normal lies along -Z, so a half turn of π is used.
                                    quatern = new Quaternion(System.Math.PI, 0, 0);
                                }

                                // The matrix puts the origin at the sample point with local Z
                                // turned onto the normal; the disc is built at identity and then
                                // moved there.
                                Matrix4 matrix = new Matrix4(point, quatern);
                                Body plane = Body.CreateSurfaceCircle(Matrix4.Identity, maxRadius);
                                plane.Transform.GlobalMatrix = matrix;
                                planes.Bodies.Add(plane);
                            }
                            catch (Exception)
                            {
                                // Do nothing
                            }
                        }
                    }
                }
            }

            // Remove bodies which have same transform
            List<Body> needToRemove = new List<Body>();
            // Removes planes that repeat a pose, as when the end of one coedge and the start of
            // the next give the same point and tangent. Each body is compared with the ones after
            // it and the earlier copy is dropped, so the last of each set of equal poses stays.
            for (int i = 0; i < planes.Bodies.Count; ++i)
            {
                Body body = planes.Bodies[i];
                for (int j = i + 1; j < planes.Bodies.Count; ++j)
                {
                    Body laterBody = planes.Bodies[j];
                    // Whole matrices are compared, so where a shared vertex has a kink in the
                    // tangent, both planes stay.
                    if (body.Transform.GlobalMatrix.AlmostEquals(laterBody.Transform.GlobalMatrix))
                    {
                        needToRemove.Add(body);
                        break;
                    }
                }
            }
            // Removal waits until the scan ends, so the indices used in the loop above stay valid.
            foreach (Body body in needToRemove)
            {
                planes.Bodies.Remove(body);
            }
        }
    }
}
