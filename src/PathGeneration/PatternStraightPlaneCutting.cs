/*
 * Turns a set of selected faces into machining passes by cutting them with a row of parallel disc
 * surfaces. CreateCurves finds the centre of the part's bounding box and turns the stored Euler
 * angles into a direction. It then builds a straight line from StartPosition to EndPosition along
 * that direction. The instance CreateCurve asks CreateCuttingPlanes for one disc at each spacing
 * step along that line, intersects every disc with every face, and merges the resulting wires into
 * one Pass per disc. When start and end coincide, the static CreateCurve cuts with a single disc
 * instead; in both cases the discs come back in a separate Part beside the passes.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    /// <summary>
    /// A pattern whose settings are an axis rotation and two offsets; CreateCurves is the entry
    /// point that uses them.
    /// </summary>
    public class PatternStraightPlaneCutting : PatternBase
    {
        /// <summary>
        /// Euler XYZ angles; only their effect on the Z axis is used, and that gives the slicing
        /// direction.
        /// </summary>
        private Vector3 _axisDirection;
        /// <summary>
        /// Signed distances from the bounding-box centre along the slicing direction, marking where
        /// the row of planes starts and ends.
        /// </summary>
        private double _startPosition;
        private double _endPosition;

        public PatternStraightPlaneCutting()
        {
            // All-zero angles leave the Z axis unrotated, so the default slicing direction is the
            // part's Z axis.
            _axisDirection  = new Vector3();
            _startPosition = -10;
            _endPosition = 10;
            PatternText = ResManager.GetString("W_P3_StraightPlaneCutting");
        }

        /// <summary>
        /// EulerXYZ
        /// </summary>
        public Vector3 AxisDirection
        {
            get { return _axisDirection; }
            set { _axisDirection = value; }
        }

        /// <summary>
        /// Worked out from AxisDirection on every read, so it is left out of XML and only the
        /// angles are stored.
        /// </summary>
        [XmlIgnore]
        public Vector3 AxisDirection_Vector
        {
            get
            {
                // Rotates the Z unit vector by the Euler angles; all-zero angles give (0,0,1). The
                // result serves as the plane normal when slicing.
                Matrix4 mat = new Matrix4();
                mat.EulerXYZ = AxisDirection;
                return mat.MultiplyVector(Vector3.ZVector);
            }
        }

        public double StartPosition
        {
            get { return this._startPosition; }
            set { _startPosition = value; }
        }

        public double EndPosition
        {
            get { return this._endPosition; }
            set { _endPosition = value; }
        }

        /// <summary>
        /// Fills passes with merged cut curves and otherPart with the cutting discs, plus the
        /// feature line when one is built. faces must hold at least one face, because faces[0]
        /// decides whose bounding box and frame are used.
        /// </summary>
        public override void CreateCurves(Face[] faces,
            PathGenerationSettings settings,
            out Pass[] passes,
            out Part otherPart)
        {
            Vector3 max, min;
            Vector3 center = new Vector3();
            Part theCurrentPart = faces[0].Body.Parent as Part;
            BoundingBox theBox = theCurrentPart.GetBoundingBox(true);
            min = theBox.min;
            max = theBox.max;
            // Centre of the bounding box, the origin for the start and end offsets.
            center.x = (max.x + min.x) / 2.0;
            center.y = (max.y + min.y) / 2.0;
            center.z = (max.z + min.z) / 2.0;

            // The direction goes from the part's frame into world coordinates so it turns with the
            // part. It is then normalised so the offsets are true distances.
            Vector3 planeNormalDirection = AxisDirection_Vector.TransformVector(theCurrentPart.Transform.GlobalMatrix, Matrix4.Identity);
            planeNormalDirection.Normalize();
            // Example: centre (0,0,0), normal (0,0,1) and offsets -10 and 10 give start (0,0,-10)
            // and end (0,0,10).
            Vector3 start = center + planeNormalDirection.Multiply(StartPosition);
            Vector3 end = center + planeNormalDirection.Multiply(EndPosition);

            // Plane spacing is the tool width less the overlap share: width 10 with overlap 20
            // gives 10 × 0.8 = 8. An overlap of 100 or more gives zero or less, which makes
            // CreateCurve throw.
            double spaceBetweenCuttingPlanes = settings.ToolWOBJInfo.ToolWidth * (1 - settings.MachiningInfo.MachiningOverlap / 100.0);
            // A zero offset means CreateCuttingPlanes samples each edge of the line over its full
            // length, with no trimming at the ends.
            double protectionOffSet = 0;
            // When the wires from one plane are merged into a pass, gaps up to this length are
            // bridged.
            double joinCurveTolerance = settings.ToolWOBJInfo.ToolIgnoreHoleLength;

            // Equal offsets give a zero-length line, so a single disc through that point is used.
            // This path returns before the clipping-direction step below.
            if (start.AlmostEquals(end))
            {
                CreateCurve(faces, start, planeNormalDirection, joinCurveTolerance, out passes, out otherPart);
                return;
            }
            else
            {
                Body featureLine = Body.CreateLine(start, end);
                // Passed in the planeNormalDirection slot. Because it is all zero,
                // CreateCuttingPlanes takes each disc's normal from the line's tangent instead.
                Vector3 planeCenterPoint = new Vector3(0, 0, 0);
                this.CreateCurve(faces, featureLine, planeCenterPoint, spaceBetweenCuttingPlanes, protectionOffSet, joinCurveTolerance, out passes, out otherPart);
                // The line is kept with the discs in the returned part.
                otherPart.Bodies.Add(featureLine);
            }

            // Unless the connection type is Skip, the passes are given a common direction through
            // Pass.SetAllPassesDirectionAsClipping.
            if (settings.TargetPathInfo.PathConnectionType != PathConnectionType.Skip)
            {
                Pass.SetAllPassesDirectionAsClipping(passes);
            }
        }

        /// <summary>
        /// Builds the discs along featureLines. For each disc face it collects every intersection
        /// wire with every face into one Pass, each wire tagged with the face it lies on. Passes
        /// follow the disc order, and a disc that misses all faces yields no pass.
        /// </summary>
        public void CreateCurve(Face[] faceList, Body featureLines, Vector3 planeNormalDirection, double spaceBetweenCuttingPlanes, double protectionOffSet, double joinCurveTolerance, out Pass[] passes, out Part cuttingPlanes)
        {
            // A spacing of zero or less would not step along the edge, so it is rejected before
            // any geometry is built.
            if (spaceBetweenCuttingPlanes <= 0)
            {
                throw new Exception("FeatureLinePlaneCutting.CreateCurve(), space between cutting planes must > 0");
            }
            List<Pass> passList = new System.Collections.Generic.List<Pass>();
            CreateCuttingPlanes(faceList, featureLines, planeNormalDirection, spaceBetweenCuttingPlanes, protectionOffSet, out cuttingPlanes);
            if (cuttingPlanes != null)
            {
                foreach (Body planeBody in cuttingPlanes.Bodies)
                {
                    foreach (Shell planeShell in planeBody.Shells)
                    {
                        foreach (Face planeFace in planeShell.Faces)
                        {
                            Pass pass = new Pass();
                            for (int i = 0; i < faceList.Length; i++)
                            {
                                Face face = faceList[i];
                                // A null result means the disc and the face do not meet, so that
                                // face adds nothing to this pass.
                                Body curveBody = Body.CreateIntersectionCurve(planeFace, face);
                                if (curveBody != null)
                                {
                                    foreach (Shell curveShell in curveBody.Shells)
                                    {
                                        foreach (Wire curveWire in curveShell.Wires)
                                        {
                                            pass.WireFaces.Add(new WireFace(curveWire, face));
                                        }
                                    }
                                }                                
                            }
                            // Wires are merged only after all faces are visited, so pieces from
                            // neighbouring faces can join into one curve within the tolerance.
                            if (pass.WireFaces.Count > 0)
                            {
                                pass.MergeWires(true, joinCurveTolerance);
                                passList.Add(pass);
                            }
                        }
                    }
                }
            }
            // Empty when no disc meets any face.
            passes = passList.ToArray();
        }

        /// <summary>
        /// Single-disc version: one disc through planeCenterPoint with planeNormalDirection as its
        /// normal, cut against every face as in the instance CreateCurve. It needs no spacing, so
        /// it works when the slicing line has no length.
        /// </summary>
        public static void CreateCurve(Face[] faceList, Vector3 planeCenterPoint, Vector3 planeNormalDirection, double joinCurveTolerance, out Pass[] passes, out Part cuttingPlanes)
        {
            Part part = faceList[0].Body.Parent as Part;
            Vector3 max, min;
            BoundingBox theBox = part.GetBoundingBox(true);
            min = theBox.min;
            max = theBox.max;
            double diagonalLength = max.Distance(min);

            Quaternion q;
            // Rotation that takes Z onto the normal: the axis is Z × normal and the angle is the
            // one between them. Example: normal (1,0,0) gives axis (0,1,0) and angle π/2.
            Vector3 axis = Vector3.ZVector.Cross(planeNormalDirection);
            double angle = Vector3.ZVector.Angle(planeNormalDirection);
            // A zero cross product means the normal is parallel to Z. Angle 0 takes the identity;
            // otherwise the anti-parallel case uses the fixed π rotation.
            if (axis.Length() != 0)
            {
                axis.Normalize();
                q = new Quaternion(axis, angle);
            }
            else
            {
                if (angle == 0)
                {
                    q = new Quaternion(0.0, 0.0, 0.0);
                }
                else
                {
                    q = new Quaternion(System.Math.PI, 0.0, 0.0);
                }
            }

            Matrix4 transform = new Matrix4(planeCenterPoint, q);

            // The disc is built at the origin and then moved by transform. Its size comes from the
            // bounding-box diagonal, so it is large enough to span the part.
            Body circlePlaneBody = Body.CreateSurfaceCircle(Matrix4.Identity, diagonalLength);
            circlePlaneBody.Transform.GlobalMatrix = transform;
            cuttingPlanes = new Part();
            cuttingPlanes.Bodies.Add(circlePlaneBody);

            List<Pass> passList = new List<Pass>();
            if (cuttingPlanes != null)
            {
                foreach (Body planeBody in cuttingPlanes.Bodies)
                {
                    foreach (Shell planeShell in planeBody.Shells)
                    {
                        foreach (Face planeFace in planeShell.Faces)
                        {
                            Pass pass = new Pass();
                            for (int i = 0; i < faceList.Length; i++)
                            {
                                Face face = faceList[i];
                                Body curveBody = Body.CreateIntersectionCurve(planeFace, face);
                                if (curveBody != null)
                                {
                                    foreach (Shell curveShell in curveBody.Shells)
                                    {
                                        foreach (Wire curveWire in curveShell.Wires)
                                        {
                                            pass.WireFaces.Add(new WireFace(curveWire, face));
                                        }
                                    }
                                }
                            }
                            if (pass.WireFaces.Count > 0)
                            {
                                pass.MergeWires(true, joinCurveTolerance);
                                passList.Add(pass);
                            }
                        }
                    }
                }
            }
            passes = passList.ToArray();
        }


        /// <summary>
        /// Walks every coedge of every wire in featureLines and samples points
        /// spaceBetweenCuttingPlanes apart along each one. It adds a disc at each point to planes,
        /// then removes near-identical discs at the end.
        /// </summary>
        private void CreateCuttingPlanes(Face[] faceList, Body featureLines, Vector3 planeNormalDirection, double spaceBetweenCuttingPlanes, double protectionOffSet, out Part planes)
        {
            planes = new Part();

            Part part = faceList[0].Body.Parent as Part;
            Vector3 max, min;
            BoundingBox theBox = part.GetBoundingBox(true);
            max = theBox.max;
            min = theBox.min;
            double diagonalLength = max.Distance(min);

            for (int i = 0; i < featureLines.Shells.Count; i++)
            {
                Shell s = featureLines.Shells[i];
                for (int j = 0; j < s.Wires.Count; j++)
                {
                    Wire w = s.Wires[j];
                    for (int k = 0; k < w.Coedges.Count; k++)
                    {
                        Coedge coEdge = w.Coedges[k];
                        Vector3[] vs = new Vector3[0];
                        double[] ds = new double[0];
                        // True only when i, j and k are all zero, the first shell has exactly one
                        // wire and that wire has exactly one coedge. In that case protectionOffSet
                        // is trimmed from both ends.
                        if (i == 0 && j == 0 && k == 0
                            && i == s.Wires.Count - 1 && j == s.Wires.Count - 1 && k == w.Coedges.Count - 1)
                        {
                            // An edge no longer than twice the offset cannot hold both trims, so
                            // one disc at its midpoint is used. With the zero offset from
                            // CreateCurves, this needs a zero-length edge.
                            if (coEdge.Edge.Length <= protectionOffSet * 2)
                            {
                                vs = new Vector3[1];
                                ds = new double[1];
                                vs[0] = coEdge.Edge.MidPoint;
                                ds[0] = coEdge.Edge.GetParameterAtLength(coEdge.Edge.Length / 2.0);
                            }
                            else
                            {
                                double prefac, postfac;
                                // prefac and postfac are lengths along the edge, swapped for a
                                // reversed coedge so sampling runs in the coedge's direction.
                                // Example: length 20 and offset 2 give 2 to 18, or 18 to 2 when
                                // reversed.
                                if (!coEdge.Reversed)
                                {
                                    prefac = protectionOffSet;
                                    postfac = coEdge.Edge.Length - protectionOffSet;
                                }
                                else
                                {
                                    prefac = coEdge.Edge.Length - protectionOffSet;
                                    postfac = protectionOffSet;
                                }
                                MathCommon.FacetEdgeByLength(coEdge.Edge, prefac, postfac, spaceBetweenCuttingPlanes, out vs, out ds);
                                // When sampling runs from the higher length down, both arrays are
                                // reversed together so vs[m] and ds[m] stay paired.
                                if (vs != null && vs.Length > 0 && prefac > postfac)
                                {
                                    List<Vector3> vls = new List<Vector3>();
                                    List<double> dls = new List<double>();
                                    for (int ii = vs.Length - 1; ii >= 0; ii--)
                                    {
                                        vls.Add(vs[ii]);
                                        dls.Add(ds[ii]);
                                    }
                                    vs = vls.ToArray();
                                    ds = dls.ToArray();
                                }
                            }
                        }
                        else if (i == 0 && j == 0 && k == 0)
                        {
                            if (coEdge.Edge.Length > protectionOffSet)
                            {
                                double prefac, postfac;
                                if (!coEdge.Reversed)
                                {
                                    prefac = protectionOffSet;
                                    postfac = coEdge.Edge.Length;
                                }
                                else
                                {
                                    prefac = coEdge.Edge.Length - protectionOffSet;
                                    postfac = 0;
                                }
                                MathCommon.FacetEdgeByLength(coEdge.Edge, prefac, postfac, spaceBetweenCuttingPlanes, out vs, out ds);
                                if (vs != null && vs.Length > 0 && prefac > postfac)
                                {
                                    List<Vector3> vls = new List<Vector3>();
                                    List<double> dls = new List<double>();
                                    for (int ii = vs.Length - 1; ii >= 0; ii--)
                                    {
                                        vls.Add(vs[ii]);
                                        dls.Add(ds[ii]);
                                    }
                                    vs = vls.ToArray();
                                    ds = dls.ToArray();
                                }
                            }
                        }
                        else if (i == s.Wires.Count - 1 && j == s.Wires.Count - 1 && k == w.Coedges.Count - 1)
                        {
                            if (coEdge.Edge.Length > protectionOffSet)
                            {
                                double prefac, postfac;
                                if (!coEdge.Reversed)
                                {
                                    prefac = 0;
                                    postfac = coEdge.Edge.Length - protectionOffSet;
                                }
                                else
                                {
                                    prefac = coEdge.Edge.Length;
                                    postfac = protectionOffSet;
                                }
                                MathCommon.FacetEdgeByLength(coEdge.Edge, prefac, postfac, spaceBetweenCuttingPlanes, out vs, out ds);
                                if (vs != null && vs.Length > 0 && prefac > postfac)
                                {
                                    List<Vector3> vls = new List<Vector3>();
                                    List<double> dls = new List<double>();
                                    for (int ii = vs.Length - 1; ii >= 0; ii--)
                                    {
                                        vls.Add(vs[ii]);
                                        dls.Add(ds[ii]);
                                    }
                                    vs = vls.ToArray();
                                    ds = dls.ToArray();
                                }
                            }
                        }
                        else
                        {
                            // Any other coedge is sampled over its full length, again following
                            // the coedge's direction.
                            double prefac, postfac;
                            if (!coEdge.Reversed)
                            {
                                prefac = 0;
                                postfac = coEdge.Edge.Length;
                            }
                            else
                            {
                                prefac = coEdge.Edge.Length;
                                postfac = 0;
                            }
                            MathCommon.FacetEdgeByLength(coEdge.Edge, prefac, postfac, spaceBetweenCuttingPlanes, out vs, out ds);
                            if (vs != null && vs.Length > 0 && prefac > postfac)
                            {
                                List<Vector3> vls = new List<Vector3>();
                                List<double> dls = new List<double>();
                                for (int ii = vs.Length - 1; ii >= 0; ii--)
                                {
                                    vls.Add(vs[ii]);
                                    dls.Add(ds[ii]);
                                }
                                vs = vls.ToArray();
                                ds = dls.ToArray();
                            }
                        }

                        // Each sample point becomes one disc. A failure on a point is caught, and
                        // only that disc is left out.
                        for (int m = 0; m < vs.Length; m++)
                        {
                            try
                            {
                                Vector3 stationCenterPoint = vs[m];
                                // Sample points move from the feature body's frame into world
                                // coordinates, the frame the discs are placed in.
                                stationCenterPoint = stationCenterPoint.TransformPoint(featureLines.Transform.GlobalMatrix, Matrix4.Identity);

                                Vector3 normalDirection;
                                // A non-zero given normal is used for every disc. An all-zero one
                                // makes the edge tangent at the point the normal, so the discs
                                // stand across the line.
                                if (planeNormalDirection.x != 0 || planeNormalDirection.y != 0 || planeNormalDirection.z != 0)
                                {
                                    normalDirection = planeNormalDirection;
                                }
                                else
                                {
                                    // The tangent is looked up with the point back in the body's
                                    // frame, and the result is then carried to world coordinates.
                                    // It is negated for non-reversed coedges.
                                    Vector3 localStationCenterPoint = stationCenterPoint.TransformPoint(Matrix4.Identity, featureLines.Transform.GlobalMatrix);
                                    normalDirection = coEdge.Edge.GetTangent(localStationCenterPoint);
                                    normalDirection = normalDirection.TransformVector(featureLines.Transform.GlobalMatrix, Matrix4.Identity);
                                    normalDirection.Normalize();
                                    if (!coEdge.Reversed)
                                    {
                                        normalDirection = normalDirection.Multiply(-1);
                                    }
                                }

                                // Same Z-to-normal rotation as in the static CreateCurve,
                                // including the parallel and anti-parallel cases.
                                Quaternion q;
                                Vector3 axis = Vector3.ZVector.Cross(normalDirection);
                                double angle = Vector3.ZVector.Angle(normalDirection);
                                if (axis.Length() != 0)
                                {
                                    axis.Normalize();
                                    q = new Quaternion(axis, angle);
                                }
                                else
                                {
                                    if (angle == 0)
                                    {
                                        q = new Quaternion(0.0, 0.0, 0.0);
                                    }
                                    else
                                    {
                                        q = new Quaternion(System.Math.PI, 0.0, 0.0);
                                    }
                                }


                                Matrix4 transform = new Matrix4(stationCenterPoint, q);

                                Body circlePlaneBody = Body.CreateSurfaceCircle(Matrix4.Identity, diagonalLength);
                                circlePlaneBody.Transform.GlobalMatrix = transform;
                                planes.Bodies.Add(circlePlaneBody);

                            }
                            catch
                            { 
                            
                            }
                        }
                    }
                }
            }

            // Sample points from different coedges can land on the same spot, giving repeated
            // discs. A body is marked when some later body has an almost equal matrix, so the last
            // copy stays; with A, B and C where A matches C, only A goes. Removal waits until the
            // scan ends so indices stay valid while comparing.
            List<Body> duplicateBodyList = new List<Body>();
            for (int i = 0; i < planes.Bodies.Count;i++ )
            {
                Body body = planes.Bodies[i];
                for (int j = i + 1; j < planes.Bodies.Count; j++)
                {
                    Body laterBody = planes.Bodies[j];
                    if (body.Transform.GlobalMatrix.AlmostEquals(laterBody.Transform.GlobalMatrix))
                    {
                        duplicateBodyList.Add(body);
                        break;
                    }
                }
            }
            foreach(Body removeBody in duplicateBodyList)
            {
                planes.Bodies.Remove(removeBody);
            }
        }
    }
}
