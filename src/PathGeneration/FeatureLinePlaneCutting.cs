/*
 * Turns a circle defined around a user axis into machining passes. CreateCurves converts tool
 * settings into a pass spacing and an edge margin, builds the circle in the owning part's frame,
 * and moves the axis into world coordinates. CreateCuttingPlanes samples the circle and, at each
 * sample, places a rectangle framed by the radial direction to that point and the axis, sized from
 * the part's bounding box; it then drops repeated planes. CreateCurve intersects every plane with
 * every selected face and turns the resulting wires into one pass per plane. The returned part
 * holds the planes plus the circle.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    public class PatternCircularPlaneCutting : PatternBase
    {
	   /// <summary>
	   /// Holds Euler XYZ angles rather than a direction; AxisDirection_Vector turns them into the
	   /// unit vector actually used for the axis.
	   /// </summary>
	   Vector3 _axisDirection;
	   /// <summary>
	   /// Point on the axis, in the part's local coordinates; CreateCurves transforms it to world
	   /// coordinates before use.
	   /// </summary>
	   Vector3 _axisPoint;
	   /// <summary>
	   /// Radius of the sampled circle. Samples are spaced by arc length, so with the same offSet a
	   /// larger radius gives more sample points and therefore more planes.
	   /// </summary>
	   double _radius;
        
	   public PatternCircularPlaneCutting()
 	   : base()
        {
		  _axisDirection = new Vector3();
		  _axisPoint = new Vector3();
		  _radius = 0.1;

		  PatternText = ResManager.GetString("W_P3_RayingPlaneCutting");
        }

        public Vector3 AxisDirection
        {
            get { return _axisDirection; }
            set { _axisDirection = value; }
        }

        /// <summary>
        /// Derived from AxisDirection on every read, so it is kept out of XML serialization and
        /// only the angles are stored.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Vector3 AxisDirection_Vector
        {
            get
            {
                // Builds a rotation from the stored angles and rotates the unit Z vector with it,
                // giving the axis direction in part coordinates.
                Matrix4 xform = new Matrix4();
                xform.EulerXYZ = AxisDirection;
                return xform.MultiplyVector(Vector3.ZVector);
            }
        }

        public Vector3 AxisPoint
        {
            get { return _axisPoint; }
            set { _axisPoint = value; }
        }

		public double Radius
		{
			get { return _radius; }
			set { _radius = value; }
		}

        /// <summary>
        /// Needs at least one face, because faces[0] supplies the part whose frame places the
        /// circle and the axis.
        /// </summary>
        public override void CreateCurves(Face[] faces, PathGenerationSettings settings, 
		   out Pass[] passes, out Part otherPart)
        {
		  Vector3 axis = this.AxisDirection_Vector;

		  Vector3 axisPoint = this.AxisPoint;

		  double radius = this.Radius;

            // Spacing between samples along the circle, shrunk by the overlap percentage; for
            // example, tool width 10 and overlap 20 give 10 * 0.8 = 8.
            double offSet = settings.ToolWOBJInfo.ToolWidth * (1.0 - settings.MachiningInfo.MachiningOverlap / 100.0);
            // Half the tool width is kept free at each end of a feature edge, so an edge of length
            // 100 is sampled only between 5 and 95 when the width is 10.
            double protectionOffSet = settings.ToolWOBJInfo.ToolWidth / 2.0;
            double joinCurveTolerance = settings.ToolWOBJInfo.ToolIgnoreHoleLength;

            Quaternion rot = new Quaternion();
            rot.EulerXYZ = this.AxisDirection;
            
            // The circle frame uses the same rotation as the axis vector and is centred on the
            // axis point, so the circle lies around the axis.
            Matrix4 circleFrame = new Matrix4(axisPoint, rot);            

            Body featureLines = Body.CreateCircle(circleFrame, radius);

            Part fatherPart = ((Body)faces[0].Body).Parent as Part;
            // Gives the circle the part's global matrix, so the local axis point and rotation
            // become part-relative; CreateCuttingPlanes reads this matrix to bring sample points
            // into world space.
            featureLines.Transform.GlobalMatrix = fatherPart.Transform.GlobalMatrix;
 
            // Transform to World coordinate
            axis = axis.TransformVector(fatherPart.Transform.GlobalMatrix, Matrix4.Identity);
            axisPoint = axisPoint.TransformPoint(fatherPart.Transform.GlobalMatrix, Matrix4.Identity);
 
            CreateCurve(faces, featureLines,
                axis, axisPoint, offSet, protectionOffSet, joinCurveTolerance,
                out passes, out otherPart);

            // For every connection type except Nodes, all passes are given the clipping direction.
            if (settings.TargetPathInfo.PathConnectionType != PathConnectionType.Nodes)
            {
                Pass.SetAllPassesDirectionAsClipping(passes);
            }

		  // Adds the circle to the part that already holds the cutting planes, so both are
		  // returned together.
		  otherPart.Bodies.Add(featureLines);
        }

        /// <summary> <para>It is used for plane cutting method.</para>
        /// 
        /// <para>This method is run by do plane cutting operation.
        /// will generate some passes that make all cutting planes by SweepingCuttingPlanes.
        /// </para>
        /// </summary>
        /// <param name="faceList">Specify faces for transition curve calculation.</param>
        /// <param name="featureLines">Specify featureLines in this pass.</param>
        /// <param name="axis">Specify the normal that paralleled with tool cutter direction.</param> 
        /// <param name="axisPoint">Specify the axisPoint is the origin for all profile lines creation.</param> 
        /// <param name="offSet">Specify the detail that part geometric cut by each single knife blade, unit is mm.</param>
        /// <param name="protectionOffSet">Specify the protectionOffSet,unit is mm.</param>
        /// <param name="passes">Reference-type, out parameter. Output the passes stucture 
        /// with each of them created successful.</param>
        /// <param name="cuttingPlanes">Reference-type, out parameter. Output the planes.</param>
        void CreateCurve(Face[] faceList, Body featureLines, Vector3 axis, Vector3 axisPoint,
            double offSet, double protectionOffSet, double joinCurveTolerance,
            out Pass[] passes, out Part cuttingPlanes)
        {
		  // Outputs start as null, so an exception thrown by the checks below leaves nothing
		  // half-built in the caller's variables.
		  passes = null;
		  cuttingPlanes = null;
		  List<Pass> passList = new List<Pass>();
           
            // A zero-length axis cannot be normalized or used to build plane frames.
            if (axis.Length() <= 0)
            {
                throw new Exception("FeatureLinePlaneCutting.CreateCurve(), parameter axis.Length() must > 0");
            }
            // A non-positive spacing would stop the edge sampling from advancing.
            if (offSet <= 0)
            {
                throw new Exception("FeatureLinePlaneCutting.CreateCurve(), parameter offSet must > 0");
            }

            axis.Normalize();

            CreateCuttingPlanes(faceList, featureLines, axis, axisPoint, offSet, protectionOffSet, out cuttingPlanes);

            if (cuttingPlanes != null)
            {
                // Each face of each plane body yields at most one pass, so the order of passes
                // follows the order in which the planes were created.
                foreach (Body body in cuttingPlanes.Bodies)
                {
                    foreach (Shell shell in body.Shells)
                    {
                        foreach (Face pFace in shell.Faces)
                        {
                            Pass pass = new Pass();
                            for (int i = 0; i < faceList.Length; i++)
                            {
                                Face pSurface = faceList[i];
                                // A null result means this plane does not meet this face, and the
                                // face is skipped.
                                Body zCurve = Body.CreateIntersectionCurve(pFace, pSurface);
                                if (zCurve != null)
                                {
                                    // Add to wirefaces list
                                    foreach (Shell curveShell in zCurve.Shells)
                                    {
                                        // Add all wires
                                        foreach (Wire w in curveShell.Wires) {
                                            // Each wire stays paired with the face it was cut
                                            // from, so later steps know which surface the curve
                                            // belongs to.
                                            pass.WireFaces.Add(new WireFace(w, pSurface)); 
                                        }
                                    }
                                }                                
                            }

                            // Planes that hit none of the faces produce no pass. Wires whose gaps
                            // are within the ignore-hole length are merged into one pass.
                            if (pass.WireFaces.Count > 0)
                            {
                                pass.MergeWires(true, joinCurveTolerance);
                                passList.Add(pass);
                            }
                        }
                    }
                }
                passes = passList.ToArray();
            }
        }
        /// <summary>
        /// Create all single cutting plane by machining profile 
        /// </summary>
        /// <param name="faceList">Specify faces for creating cutting plane.</param>
        /// <param name="featureLines">Specify profile lines. </param>
        /// <param name="axis">Specify the normal that paralleled with tool cutter direction.</param>
        /// <param name="axisPoint">Specify the axisPoint is the origin for all profile lines creation.</param>
        /// <param name="offSet">Specify the detail that part geometric cut by each single knife blade, unit is mm. </param>
        /// <param name="protectionOffSet">Specify the protectionOffSet, unit is mm. </param>
        /// <param name="planes">Reference-type, out parameter. Output the planes in pass.</param>
        void CreateCuttingPlanes(Face[] faceList, Body featureLines, Vector3 axis, Vector3 axisPoint,
            double offSet, double protectionOffSet, out Part planes)
        {
		  // Created before the check below, so the out parameter is always assigned.
		  planes = new Part();
		  
            if (offSet <= 0)
            {
                throw new Exception("FeatureLinePlaneCutting.CreateCuttingPlanes(), parameter offSet must > 0");
            }

            axis.Normalize();

            Part part = faceList[0].Body.Parent as Part;

            double width = 1, height = 1;
            Matrix4 rangeXf = new Matrix4();

            // The part's bounding box sets the plane size. Example: min (0,0,0) and max (60,0,80)
            // give a diagonal of 100, radus 50 and centre (30,0,40).
            BoundingBox bbox = part.GetBoundingBox(true);
            Vector3 min = bbox.min;
            Vector3 max = bbox.max;

            double radus = max.Distance(min) / 2;

            Vector3 orginalPoint = new Vector3();
            orginalPoint.x = (max.x + min.x) / 2;
            orginalPoint.y = (max.y + min.y) / 2;
            orginalPoint.z = (max.z + min.z) / 2;

            Vector3 crossPoint = new Vector3();
            // Foot of the perpendicular from the box centre to the axis. With the axis along Z
            // through the origin, the example above gives (0,0,40) at distance 30.
            MathCommon.GetNormalFromPointToLine(orginalPoint, axis, axisPoint, out crossPoint);

            // Continuing the example, height = 30 + 50 = 80 and width = 100, so every plane is
            // large enough to cover the part's box.
            height = crossPoint.Distance(orginalPoint) + radus;

            width = radus * 2;

            // Moves the plane origin back along the axis by radus, to (0,0,-10) in the example, so
            // each plane starts before the part along the axis.
            Vector3 crossCenter = crossPoint - axis.Multiply(radus);

            foreach (Shell featureLine in featureLines.Shells)
            {
                foreach (Wire featureLineWire in featureLine.Wires)
                {
                    foreach (Coedge featureLineCoedge in featureLineWire.Coedges)
                    {
                        Vector3[] points = new Vector3[0];
                        double[] paras = new double[0];

                        // A zero-length edge gives no samples and so no planes.
                        if (featureLineCoedge.Edge.Length > 0)
                        {

                            // An edge too short to keep both margins is sampled once, at its
                            // middle.
                            if (featureLineCoedge.Edge.Length <= protectionOffSet * 2)
                            {
                                points = new Vector3[1];
                                paras = new double[1];

                                points[0] = featureLineCoedge.Edge.MidPoint;
                                paras[0] = featureLineCoedge.Edge.GetParameterAtLength(featureLineCoedge.Edge.Length / 2);
                            }
                            else
                            {
                                double startLen = 0, endLen = 0;
                                if (protectionOffSet > 0)
                                {
                                    startLen = protectionOffSet;
                                    endLen = featureLineCoedge.Edge.Length - protectionOffSet;
                                }
                                else
                                {
                                    startLen = 0;
                                    endLen = featureLineCoedge.Edge.Length;
                                }

                                // Samples the edge between startLen and endLen at steps of offSet,
                                // returning points and their curve parameters.
                                MathCommon.FacetEdgeByLength(featureLineCoedge.Edge, startLen, endLen, offSet, out points, out paras);

                                if (points != null && points.Length > 0 && startLen > endLen)
                                {

                                    List<Vector3> pointList = new List<Vector3>();
                                    List<double> parasList = new List<double>();

                                    for (int i = points.Length - 1; i >= 0; i--)
                                    {
                                        pointList.Add(points[i]);
                                        parasList.Add(paras[i]);
                                    }
                                    points = pointList.ToArray();
                                    paras = parasList.ToArray();
                                }
                            }

                        }

                        // Reversed coedges are walked from the last sample to the first, so planes
                        // are created in the direction of the wire.
                        if (featureLineCoedge.Reversed == false)
                        {

                            for (int i = 0; i < points.Length; i++)
                            {
                                Vector3 currentPoint = points[i];
                                // Sample points are in the circle's local frame; this moves them
                                // into world coordinates to match the axis.
                                Vector3 temp = currentPoint.TransformPoint(featureLines.Transform.GlobalMatrix, Matrix4.Identity);

                                Vector3 linePoint;
                                MathCommon.GetNormalFromPointToLine(temp, axis, axisPoint, out linePoint);

                                // The radial direction from the axis to the point becomes the
                                // plane's first axis; a point lying on the axis gives no direction
                                // and is skipped.
                                Vector3 xVector = temp.Subtract(linePoint);
                                if (xVector.Length() <= 0)
                                {
                                    continue;
                                }

                                Vector3 zVector = axis;
                                // The cross product with the axis is the plane normal. Recomputing
                                // xVector from it makes the frame exactly orthogonal even when the
                                // radial vector is not perpendicular to the axis.
                                Vector3 yVector = xVector.Cross(zVector);
                                if (yVector.Length() <= 0)
                                {
                                    continue;
                                }

                                xVector = zVector.Cross(yVector);
                                xVector.Normalize();
                                zVector.Normalize();
                                yVector.Normalize();

                                // The frame's first two axes are the radial direction and the
                                // axis, and its origin is on the axis, so the planes fan out
                                // around the axis.
                                rangeXf = new Matrix4(xVector, zVector, yVector, crossCenter);

                                // The rectangle is built at the identity and then moved, so its
                                // size is independent of the frame.
                                Body plane = Body.CreateSurfaceRectangle(Matrix4.Identity, height, width);
                                plane.Transform.GlobalMatrix = rangeXf;
                                planes.Bodies.Add(plane);
                            }
                        }
                        else
                        {

                            // Same frame construction as above, with the samples taken in reverse
                            // order.
                            for (int i = points.Length - 1; i >= 0 ; i--)
                            {
                                Vector3 currentPoint = points[i];
                                Vector3 temp = currentPoint.TransformPoint(featureLines.Transform.GlobalMatrix, Matrix4.Identity);

                                Vector3 linePoint;
                                MathCommon.GetNormalFromPointToLine(temp, axis, axisPoint, out linePoint);

                                Vector3 xVector = temp.Subtract(linePoint);
                                if (xVector.Length() <= 0)
                                {
                                    continue;
                                }

                                Vector3 zVector = axis;
                                Vector3 yVector = xVector.Cross(zVector);
                                if (yVector.Length() <= 0)
                                {
                                    continue;
                                }

                                xVector = zVector.Cross(yVector);
                                xVector.Normalize();
                                zVector.Normalize();
                                yVector.Normalize();

                                rangeXf = new Matrix4(xVector, zVector, yVector, crossCenter);

                                Body plane = Body.CreateSurfaceRectangle(Matrix4.Identity, height, width);
                                plane.Transform.GlobalMatrix = rangeXf;
                                planes.Bodies.Add(plane);
                            }
                        }
                    }
                }
            }

            // Remove duplicate planes
            List<Body> toRemove = new List<Body>(); 
            // When two planes have almost equal frames, the earlier one is removed, so of each
            // group of equal planes only the last survives.
            for(int i = 0; i < planes.Bodies.Count; i++) {
                Body iBody = planes.Bodies[i];
                for (int j = i + 1; j < planes.Bodies.Count; j++) {
                    Body jBody = planes.Bodies[j];

                    if (iBody.Transform.GlobalMatrix.AlmostEquals(jBody.Transform.GlobalMatrix)) {
                        toRemove.Add(iBody);
                        break;
                    }
                }
            }

            foreach (Body b in toRemove) {
                planes.Bodies.Remove(b);                        
            } 
        }
    }

    class ToolCompensation
    {
        public ToolCompensation()
        {
        }
    }
}
