/*
 * Geometry helpers that turn CAD wires and edges into ordered, connected machining paths.
 * ArrangeEdges chains a wire's edges end to end and records which way each edge is walked.
 * GetVertexOfWire reads the chain's two free ends from that result. The tolerance overload of
 * FindClosestWire moves those ends into world coordinates and uses them to pick a neighbouring
 * wire and build a bridging line. ArrangeWires orders whole wires by repeatedly calling the
 * point-based FindClosestWire, flipping wires in place as needed, while FacetEdgeByLength samples
 * an edge at fixed arc-length steps and CaculateSign and GetNormalFromPointToLine answer single
 * vector questions.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;


namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    /// <summary>
    /// All members are static and share no state, so they can be called in any order.
    /// </summary>
    internal class MathCommon
    {
        #region judge sign
        /// <summary>
        /// we will caculate the sign value, not caculate the angle between these two vectors.
        /// vectorFrom and rotationAxis will not be orthogonal.
        /// </summary>
        /// <param name="vectorFrom"></param>
        /// <param name="vectorTo"></param>
        /// <param name="rotationAxis"></param>
        /// <returns></returns>
        public static Boolean CaculateSign(Vector3 vectorFrom, Vector3 vectorTo, Vector3 rotationAxis)
        {
            // Builds a frame with vectorFrom as x, rotationAxis as z and rotationAxis × vectorFrom
            // as y. The y axis is perpendicular to both of the others, so the y coordinate of
            // vectorTo in this frame has the sign of vectorTo · (rotationAxis × vectorFrom).
            // Example: vectorFrom (1,0,0) and rotationAxis (0,0,1) give a y axis of (0,1,0);
            // vectorTo (0,1,0) then returns true and (0,-1,0) returns false.
            Matrix4 pathMat = new Matrix4();
            //XAxiseDirection
            pathMat.x = new Vector4(vectorFrom, 0.0);
            //YAxiseDirection = rotationAxis cross XAxiseDirection
            pathMat.y = new Vector4(rotationAxis.Cross(vectorFrom), 0.0);
            //ZAxiseDirection = rotationAxis
            pathMat.z = new Vector4(rotationAxis, 0.0);
            // A zero translation makes MultiplyPoint below act on vectorTo as a pure direction.
            pathMat.t = new Vector4(0.0, 0.0, 0.0, 1.0);

            // Each axis is scaled to unit length. x and z need not be perpendicular, so the frame
            // is not orthonormal, and a full inverse is taken below instead of a transpose. If
            // vectorFrom is parallel to rotationAxis, the y axis is the zero vector and the frame
            // is singular.
            pathMat.x.Normalize();
            pathMat.y.Normalize();
            pathMat.z.Normalize();

            // Expresses vectorTo in frame coordinates; only the y component is read.
            Vector3 tempPoint = pathMat.Inverse().MultiplyPoint(vectorTo);
            // A y of exactly zero, where vectorTo lies in the plane of vectorFrom and the axis,
            // falls to the true branch.
            if (tempPoint.y < 0.0)
            {
                return false;
            }
            else if (tempPoint.y >= 0.0)
            {
                return true;
            }
            else
            {
                // Reached only when y is NaN, because every other double satisfies one of the two
                // comparisons above.
                throw new Exception("CaculateSign get a exception.");
            }
        }

        #endregion

        #region Facet Edge

        /// <summary>
        /// Facet edge by given length, it will return points and parameters
        /// startlength and endlength must in the edge length.
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="startLength"></param>
        /// <param name="endLength"></param>
        /// <param name="length"></param>
        /// <param name="points"></param>
        /// <param name="parameters"></param>
        public static void FacetEdgeByLength(Edge edge, double startLength, double endLength, double length, out Vector3[] points, out double[] parameters)
        {
            double temp;
            // Bounds given in descending order are swapped, so samples always run from the smaller
            // length to the larger.
            if (startLength > endLength)
            {
                temp = endLength;
                endLength = startLength;
                startLength = temp;
            }

            List<Vector3> vectorList = new List<Vector3>();
            List<double> parameterList = new List<double>();

            // Samples every length units from startLength and clamps the last step to endLength,
            // so both bounds are always included and only the last gap can be shorter. Example:
            // start 0, end 25, length 10 gives lengths 0, 10, 20, 25. Equal bounds give a single
            // point. length must be positive, because a zero or negative step never moves
            // curLength forward.
            double curLength = startLength;
            while (curLength <= endLength)
            {
                // Each length is mapped to a curve parameter first and the point is taken at that
                // parameter, so points[i] and parameters[i] always describe the same sample.
                double curParameter = edge.GetParameterAtLength(curLength);
                Vector3 curVector = edge.GetPointAtParameter(curParameter);

                vectorList.Add(curVector);
                parameterList.Add(curParameter);

                // Leaves right after the endLength sample is stored. Otherwise the clamp below
                // would keep curLength at endLength and sample it again on every pass.
                if (curLength >= endLength)
                    break;                

                curLength += length;
                if (curLength > endLength)
                    curLength = endLength;
            }

            points = vectorList.ToArray();
            parameters = parameterList.ToArray();
        }

        #endregion

        #region GetNormalFromPointToLine
        /// <summary>
        /// Used In Circular Plane Cutting Pattern
        /// </summary>
        /// <param name="point">Point</param>
        /// <param name="line">Line</param>
        /// <param name="linePoint">Point On Line</param>
        /// <param name="hitPoint">Hit Point, the Normal's Position</param>
        public static void GetNormalFromPointToLine(Vector3 point, Vector3 line, Vector3 linePoint, out Vector3 hitPoint)
        {
            // Computes the foot of the perpendicular from point to the infinite line through
            // linePoint with direction line.
            hitPoint = new Vector3();
            // A zero direction cannot define a line, so it is rejected before any cross product is
            // taken.
            if (line.Length() <= 0.0)
            {
                throw new Exception("line's length can not be 0!");
            }
            // X is the offset from linePoint to point. When X is zero, the point is linePoint
            // itself and linePoint is returned.
            Vector3 X = point.Subtract(linePoint);
            if (X.Length() > 0.0)
            {
                // Z is normal to the plane holding both the line and the point. Z is exactly zero
                // when point lies on the line, and then point is its own foot.
                Vector3 Z = X.Cross(line);
                if (Z.Length() > 0.0)
                {
                    // Y lies in the line-and-point plane and is perpendicular to the line, so the
                    // plane through linePoint with normal Y contains the whole line. Projecting
                    // point onto it removes only the perpendicular offset. Example: line (1,0,0),
                    // linePoint at the origin and point (3,4,0) give Z (0,0,-4), Y (0,4,0) and
                    // hitPoint (3,0,0).
                    Vector3 Y = line.Cross(Z);
                    Plane plane = new Plane(Y, linePoint);
                    hitPoint = plane.ProjectPoint(point);
                }
                else
                {
                    hitPoint = point;
                }
            }
            else
            {
                hitPoint = linePoint;
            }
        }

        #endregion
    
        #region Get the Points of a Wire
        /// <summary>
        /// Returns the two free ends of a wire after ArrangeEdges has chained its edges. A reversed
        /// first edge starts at its EndVertex, and a reversed last edge ends at its StartVertex.
        /// Positions are taken as stored on the edges, without the body transform, so callers apply
        /// GlobalMatrix themselves. The wire needs at least one coedge, because an empty direction
        /// list makes the [0] index throw.
        /// </summary>
        public static void GetVertexOfWire(Wire wire, out Vector3 startVertex, out Vector3 endVertex)
        {
            List<Edge> edgelist;
            List<bool> directionList;
            ArrangeEdges(wire, out edgelist, out directionList);

            if (directionList[0])
            {
                startVertex = edgelist[0].StartVertex.Position;
            }
            else
            {
                startVertex = edgelist[0].EndVertex.Position;
            }

            if (directionList[directionList.Count - 1])
            {
                endVertex = edgelist[edgelist.Count - 1].EndVertex.Position;
            }
            else
            {
                endVertex = edgelist[edgelist.Count - 1].StartVertex.Position;
            }
        }

        #endregion

        #region Find the Closest
        /// <summary>
        /// Find the wire which has the closest distance with the current wire.
        /// If we find a wire which distance equal 0, we need not caculate the connect wire. (set the connectWire to null)
        /// </summary>
        /// <param name="currentWire"></param>
        /// <param name="searchListofWires"></param>
        /// <param name="tolerance"></param>
        /// <param name="findWire"></param>
        /// <param name="connectWire"></param>
        public static void FindClosestWire(Wire currentWire, Wire[] searchListofWires, double tolerance, out Wire findWire, out Wire connectWire)
        {
            // Starting minDistance at tolerance means only wires whose nearest end pair lies
            // within tolerance are accepted. If none does, findWire and connectWire both stay
            // null.
            double minDistance = tolerance;
            findWire = null;
            connectWire = null;

            Vector3 currentWire_StartVertex;
            Vector3 currentWire_EndVertex;

            GetVertexOfWire(currentWire, out currentWire_StartVertex, out currentWire_EndVertex);

            // Ends are moved into world coordinates with each body's global matrix, so wires on
            // differently placed bodies are compared in one frame and the bridging line is built
            // in that frame too.
            currentWire_StartVertex = currentWire_StartVertex.TransformPoint(currentWire.Body.Transform.GlobalMatrix, Matrix4.Identity);
            currentWire_EndVertex = currentWire_EndVertex.TransformPoint(currentWire.Body.Transform.GlobalMatrix, Matrix4.Identity);

            foreach (Wire wire in searchListofWires)
            {
                Vector3 wireSta;
                Vector3 wireEnd;
                GetVertexOfWire(wire, out wireSta, out wireEnd);
                wireSta = wireSta.TransformPoint(wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
                wireEnd = wireEnd.TransformPoint(wire.Body.Transform.GlobalMatrix, Matrix4.Identity);

                // For each candidate only the smallest of these four end-to-end distances is used.
                // The branch order below breaks ties as start-start, then start-end, then
                // end-start, then end-end.
                double curWire_StaDis_WireSta = currentWire_StartVertex.Distance(wireSta);
                double curWire_StaDis_WireEnd = currentWire_StartVertex.Distance(wireEnd);
                double curWire_EndDis_WireSta = currentWire_EndVertex.Distance(wireSta);
                double curWire_EndDis_WireEnd = currentWire_EndVertex.Distance(wireEnd);

                #region check all four distances
                // The comparison with minDistance uses <=, so a later wire at the same distance
                // replaces an earlier one. connectWire is rewritten together with findWire, so
                // both always belong to the same candidate.
                if (curWire_StaDis_WireSta <= curWire_StaDis_WireEnd && curWire_StaDis_WireSta <= curWire_EndDis_WireSta && curWire_StaDis_WireSta <= curWire_EndDis_WireEnd)
                {
                    if (curWire_StaDis_WireSta <= minDistance)
                    {
                        minDistance = curWire_StaDis_WireSta;
                        findWire = wire;

                        // A positive gap gets a straight connector from the current wire's end to
                        // the candidate's end. No connector is made when the two points are
                        // AlmostEquals.
                        if (curWire_StaDis_WireSta > 0.0)
                        {
                            Vector3 spt = currentWire_StartVertex;
                            Vector3 ept = wireSta;
                            if (spt.AlmostEquals(ept))
                            {
                                connectWire = null;
                            }
                            else
                            {
                                // If the line cannot be created, the exception is swallowed and
                                // the wire is still selected, only without a connector.
                                try
                                {
                                    // The connector is the first wire of the first shell of the
                                    // new line body.
                                    Body body = Body.CreateLine(spt, ept);
                                    connectWire = body.Shells[0].Wires[0];
                                }
                                catch (Exception ex)
                                {
                                    string msg = ex.Message;
                                    connectWire = null;
                                }
                            }

                        }
                        else
                        {
                            connectWire = null;
                        }
                    }
                }
                else if (curWire_StaDis_WireEnd <= curWire_StaDis_WireSta && curWire_StaDis_WireEnd <= curWire_EndDis_WireSta && curWire_StaDis_WireEnd <= curWire_EndDis_WireEnd)
                {
                    if (curWire_StaDis_WireEnd <= minDistance)
                    {
                        minDistance = curWire_StaDis_WireEnd;
                        findWire = wire;

                        if (curWire_StaDis_WireEnd > 0.0)
                        {
                            Vector3 spt = currentWire_StartVertex;
                            Vector3 ept = wireEnd;
                            if (spt.AlmostEquals(ept))
                            {
                                connectWire = null;
                            }
                            else
                            {
                                try
                                {
                                    Body body = Body.CreateLine(spt, ept);
                                    connectWire = body.Shells[0].Wires[0];
                                }
                                catch (Exception ex)
                                {
                                    string msg = ex.Message;
                                    connectWire = null;
                                }
                            }

                        }
                        else
                        {
                            connectWire = null;
                        }
                    }
                }
                else if (curWire_EndDis_WireSta <= curWire_StaDis_WireSta && curWire_EndDis_WireSta <= curWire_StaDis_WireEnd && curWire_EndDis_WireSta <= curWire_EndDis_WireEnd)
                {
                    if (curWire_EndDis_WireSta <= minDistance)
                    {
                        minDistance = curWire_EndDis_WireSta;
                        findWire = wire;

                        if (curWire_EndDis_WireSta > 0.0)
                        {
                            Vector3 spt = currentWire_EndVertex;
                            Vector3 ept = wireSta;
                            if (spt.AlmostEquals(ept))
                            {
                                connectWire = null;
                            }
                            else
                            {
                                try
                                {
                                    Body body = Body.CreateLine(spt, ept);
                                    connectWire = body.Shells[0].Wires[0];
                                }
                                catch (Exception ex)
                                {
                                    string msg = ex.Message;
                                    connectWire = null;
                                }
                            }
                        }
                        else
                        {
                            connectWire = null;
                        }
                    }
                }
                else if (curWire_EndDis_WireEnd <= minDistance)
                {
                    // This branch needs no minimum test of its own: if none of the three other
                    // distances is the smallest, end-end is.
                    minDistance = curWire_EndDis_WireEnd;
                    findWire = wire;

                    if (curWire_EndDis_WireEnd > 0.0)
                    {
                        Vector3 spt = currentWire_EndVertex;
                        Vector3 ept = wireEnd;
                        if (spt.AlmostEquals(ept))
                        {
                            connectWire = null;
                        }
                        else
                        {
                            try
                            {
                                Body body = Body.CreateLine(spt, ept);
                                connectWire = body.Shells[0].Wires[0];
                            }
                            catch (Exception ex)
                            {
                                string msg = ex.Message;
                                connectWire = null;
                            }
                        }
                    }
                    else
                    {
                        connectWire = null;
                    }
                } 

                #endregion
            }

        }

        /// <summary>
        /// Reorders wires into one chain grown at both ends. wires[0] stays as the seed, and each
        /// round the nearest remaining wire is flipped if needed and placed before or after the
        /// chain. Flipping acts on the wire objects themselves, so the caller's wires change
        /// direction, and the ordered array replaces wires through ref. Arrays of zero or one wire
        /// are left untouched.
        /// </summary>
        public static void ArrangeWires(ref Wire[] wires)
        {
            if (wires.Length > 1)
            {
                List<Wire> arrangedWireList = new List<Wire>();
                List<Wire> searchWireList = new List<Wire>();

                searchWireList.AddRange(wires);
                arrangedWireList.Add(wires[0]);
                searchWireList.Remove(wires[0]);

                while (searchWireList.Count > 0)
                {
                    // The chain's free ends are the first wire's start and the last wire's end in
                    // world coordinates. They are recomputed each round because the chain can grow
                    // at either side.
                    Vector3 currentWireStartVertex = arrangedWireList[0].StartVertex.Position;
                    Vector3 currentWireEndVertex = arrangedWireList[arrangedWireList.Count - 1].EndVertex.Position;
                    currentWireStartVertex = currentWireStartVertex.TransformPoint(arrangedWireList[0].Body.Transform.GlobalMatrix, Matrix4.Identity);
                    currentWireEndVertex = currentWireEndVertex.TransformPoint(arrangedWireList[arrangedWireList.Count - 1].Body.Transform.GlobalMatrix, Matrix4.Identity);

                    Wire findwire = null;
                    bool needReverseDirection = false;
                    bool addInFront = false;
                    // With a non-empty search list this always yields a wire, since the first
                    // candidate is taken unconditionally. The loop therefore places every wire and
                    // ends after wires.Length - 1 rounds.
                    FindClosestWire(currentWireStartVertex, currentWireEndVertex, searchWireList.ToArray(), out findwire, out needReverseDirection, out addInFront);

                    // The flip happens before insertion so that the wire's touching end faces the
                    // chain.
                    if (needReverseDirection)
                        findwire.ReverseDirection();

                    if (addInFront)
                        arrangedWireList.Insert(0, findwire);
                    else
                        arrangedWireList.Add(findwire);

                    searchWireList.Remove(findwire);
                }

                // When the chain's ends meet within 0.001, it is treated as a loop and rotated so
                // wires[0] is first again: each wire ahead of it moves to the back. Positions here
                // are compared without body transforms. Example: [C, A, B] with wires[0] = A
                // becomes [A, B, C].
                if (arrangedWireList[0].StartVertex.Position.Distance(arrangedWireList[arrangedWireList.Count - 1].EndVertex.Position) < 0.001)
                {
                    // Iterates over a copy because the list itself is modified inside the loop.
                    Wire[] list = arrangedWireList.ToArray();
                    foreach (Wire w in list)
                    {
                        if (w.Equals(wires[0]))
                            break;
                        arrangedWireList.Remove(w);
                        arrangedWireList.Add(w);
                    }
                }
                
                wires = arrangedWireList.ToArray();
            }
        }
        /// <summary>
        /// Find the connect wire of the currentWire, the connect wire is the wire which has the neaest distance with currentWire.
        /// </summary>
        /// <param name="currentWire"></param>
        /// <param name="searchListofWires"></param>
        /// <param name="findWire"></param>
        /// <param name="needReverseFindWireDirection"></param>
        /// <param name="findWireIsInfrontOfCurrentWire"></param>
        public static void FindClosestWire(Wire currentWire, Wire[] searchListofWires, out Wire findWire, out bool needReverseFindWireDirection, out bool findWireIsInfrontOfCurrentWire)
        {
            // Converts the current wire's own start and end to world coordinates and delegates, so
            // both overloads choose the same way.
            Vector3 currentWire_StartVertex = currentWire.StartVertex.Position;
            Vector3 currentWire_EndVertex = currentWire.EndVertex.Position;

            currentWire_StartVertex = currentWire_StartVertex.TransformPoint(currentWire.Body.Transform.GlobalMatrix, Matrix4.Identity);
            currentWire_EndVertex = currentWire_EndVertex.TransformPoint(currentWire.Body.Transform.GlobalMatrix, Matrix4.Identity);

            FindClosestWire(currentWire_StartVertex, currentWire_EndVertex, searchListofWires, out findWire, out needReverseFindWireDirection, out findWireIsInfrontOfCurrentWire);
        }

        /// <summary>
        /// Picks the wire in searchListofWires with an end nearest to either given chain end and
        /// reports how to attach it. findWireIsInfrontOfCurrentWire says whether it goes before the
        /// start or after the end. needReverseFindWireDirection says whether it must be flipped so
        /// its touching end faces the chain. There is no distance limit. An empty list leaves
        /// findWire null and both flags false.
        /// </summary>
        public static void FindClosestWire(Vector3 currentWire_StartVertex, Vector3 currentWire_EndVertex, Wire[] searchListofWires, out Wire findWire, out bool needReverseFindWireDirection, out bool findWireIsInfrontOfCurrentWire)
        {
            // -1 is only a placeholder. The findWire == null checks make the first candidate win,
            // and later ones must be strictly closer, so among equal distances the earliest wire
            // is kept.
            double minDistance = -1;
            findWire = null;
            needReverseFindWireDirection = false;
            findWireIsInfrontOfCurrentWire = false;

            Vector3 currentWire_StartVertextemp = currentWire_StartVertex;
            Vector3 currentWire_EndVertextemp = currentWire_EndVertex;

            foreach (Wire wire in searchListofWires)
            {
                Vector3 wire_StartVertex = wire.StartVertex.Position;
                Vector3 wire_EndVertex = wire.EndVertex.Position;

                wire_StartVertex = wire_StartVertex.TransformPoint(wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
                wire_EndVertex = wire_EndVertex.TransformPoint(wire.Body.Transform.GlobalMatrix, Matrix4.Identity);

                double curWire_StaDis_WireSta = currentWire_StartVertextemp.Distance(wire_StartVertex);
                double curWire_StaDis_WireEnd = currentWire_StartVertextemp.Distance(wire_EndVertex);
                double curWire_EndDis_WireSta = currentWire_EndVertextemp.Distance(wire_StartVertex);
                double curWire_EndDis_WireEnd = currentWire_EndVertextemp.Distance(wire_EndVertex);

                // Ties between the four distances prefer end-start, then end-end, then
                // start-start, then start-end. In the end-start case the wire is appended
                // unchanged, since its start already touches the chain's end.
                if (curWire_EndDis_WireSta <= curWire_StaDis_WireSta && curWire_EndDis_WireSta <= curWire_StaDis_WireEnd && curWire_EndDis_WireSta <= curWire_EndDis_WireEnd)//currentWire's EndV connects set wire's StartV
                {
                    if (findWire == null)
                    {
                        minDistance = curWire_EndDis_WireSta;
                        findWire = wire;
                        needReverseFindWireDirection = false;
                        findWireIsInfrontOfCurrentWire = false;
                    }
                    else if (curWire_EndDis_WireSta < minDistance)
                    {
                        minDistance = curWire_EndDis_WireSta;
                        findWire = wire;
                        needReverseFindWireDirection = false;
                        findWireIsInfrontOfCurrentWire = false;
                    }
                }
                else if (curWire_EndDis_WireEnd <= curWire_StaDis_WireSta && curWire_EndDis_WireEnd <= curWire_StaDis_WireEnd && curWire_EndDis_WireEnd <= curWire_EndDis_WireSta)//currentWire's EndV connects set wire's EndV
                {
                    if (findWire == null)
                    {
                        minDistance = curWire_EndDis_WireEnd;
                        findWire = wire;
                        // Two ends meet, so the wire is flipped to start at the chain's end before
                        // being appended.
                        needReverseFindWireDirection = true;
                        findWireIsInfrontOfCurrentWire = false;
                    }
                    else if (curWire_EndDis_WireEnd < minDistance)
                    {
                        minDistance = curWire_EndDis_WireEnd;
                        findWire = wire;
                        needReverseFindWireDirection = true;
                        findWireIsInfrontOfCurrentWire = false;
                    }
                }
                else if (curWire_StaDis_WireSta <= curWire_EndDis_WireSta && curWire_StaDis_WireSta <= curWire_StaDis_WireEnd && curWire_StaDis_WireSta <= curWire_EndDis_WireEnd)//currentWire's StartV connects set wire's StartV
                {
                    if (findWire == null)
                    {
                        minDistance = curWire_StaDis_WireSta;
                        findWire = wire;
                        // The wire's start touches the chain's start, so it is flipped so that
                        // start becomes its end before being put in front.
                        needReverseFindWireDirection = true;
                        findWireIsInfrontOfCurrentWire = true;
                    }
                    else if (curWire_StaDis_WireSta < minDistance)
                    {
                        minDistance = curWire_StaDis_WireSta;
                        findWire = wire;
                        needReverseFindWireDirection = true;
                        findWireIsInfrontOfCurrentWire = true;
                    }
                }
                else//currentWire's StartV connects set wire's EndV
                {
                    if (findWire == null)
                    {
                        minDistance = curWire_StaDis_WireEnd;
                        findWire = wire;
                        // The wire's end already touches the chain's start, so it goes in front
                        // unchanged.
                        needReverseFindWireDirection = false;
                        findWireIsInfrontOfCurrentWire = true;
                    }
                    else if (curWire_StaDis_WireEnd < minDistance)
                    {
                        minDistance = curWire_StaDis_WireEnd;
                        findWire = wire;
                        needReverseFindWireDirection = false;
                        findWireIsInfrontOfCurrentWire = true;
                    }
                }
            }
            //If the wire is closed, we don't need want it's direction to be changed.
            if (findWire != null && findWire.Closed)
            {
                // Only the flip is cancelled; the front-or-back placement found above is still
                // reported.
                needReverseFindWireDirection = false;
            }
        }
        #endregion

        #region Arranging Edge
        /// <summary>
        /// Orders a wire's edges into one connected chain and records, per edge, whether it is
        /// walked StartVertex to EndVertex (true) or backwards. The first coedge's edge seeds the
        /// chain as forward. FindFrontEdge then grows the chain backwards and FindNextEdge grows it
        /// forwards. Edges that never touch a chain end are left out and a debug message is logged.
        /// A wire with no coedges yields two empty lists. Example: edges E1 a→b, E2 b→c and E0 z→a
        /// give [E0, E1, E2], all true.
        /// </summary>
        public static void ArrangeEdges(Wire wire, out List<Edge> arrangedEdgeList, out List<bool> arrangedEdgeDirectionList)
        {
            arrangedEdgeList = new List<Edge>();
            arrangedEdgeDirectionList = new List<bool>();

            if (wire.Coedges.Count > 0)
            {
                List<Edge> notUsedEdgeList = new List<Edge>();
                foreach (Coedge c in wire.Coedges)
                {
                    notUsedEdgeList.Add(c.Edge);
                }

                Edge firstEdge = wire.Coedges[0].Edge;
                bool firstEdgeDirection = true;
                Edge frontEdge;
                Edge nextEdge;
                bool frontEdgeDirection;
                bool nextEdgeDirection;

                #region insert first
                arrangedEdgeList.Insert(0, firstEdge);
                arrangedEdgeDirectionList.Add(firstEdgeDirection);
                notUsedEdgeList.Remove(firstEdge);

                #endregion

                #region Check if front is null
                Edge currentEdge = firstEdge;
                bool currentEdgeDirection = firstEdgeDirection;
                while (notUsedEdgeList.Count > 0)
                {
                    FindFrontEdge(currentEdge, currentEdgeDirection, notUsedEdgeList, out frontEdge, out frontEdgeDirection);

                    if (frontEdge == null)
                        break;

                    // A front edge is inserted at the current edge's index, pushing the current
                    // edge right, so the list keeps reading in travel order.
                    int currentEdgeIndex = arrangedEdgeList.IndexOf(currentEdge);
                    arrangedEdgeList.Insert(currentEdgeIndex, frontEdge);
                    arrangedEdgeDirectionList.Insert(currentEdgeIndex, frontEdgeDirection);
                    notUsedEdgeList.Remove(frontEdge);
                    currentEdge = frontEdge;
                    currentEdgeDirection = frontEdgeDirection;
                }

                #endregion

                #region Check if next is null.

                // The forward pass restarts from the seed, because the backward pass only extended
                // the chain's start.
                currentEdge = wire.Coedges[0].Edge;
                currentEdgeDirection = true;
                while (notUsedEdgeList.Count > 0)
                {
                    FindNextEdge(currentEdge, currentEdgeDirection, notUsedEdgeList, out nextEdge, out nextEdgeDirection);

                    if (nextEdge == null)
                        break;

                    // +1 places each next edge directly after the edge it continues.
                    int currentEdgeIndex = arrangedEdgeList.IndexOf(currentEdge) + 1;
                    arrangedEdgeList.Insert(currentEdgeIndex, nextEdge);
                    arrangedEdgeDirectionList.Insert(currentEdgeIndex, nextEdgeDirection);
                    notUsedEdgeList.Remove(nextEdge);
                    currentEdge = nextEdge;
                    currentEdgeDirection = nextEdgeDirection;
                }

                if (wire.Coedges.Count > arrangedEdgeList.Count)
                {
                    MainClass.OutputLogDebug("Some is never used to generate path in function ArrangeEdges.");
                }

                #endregion
            }
        }

        /// <summary>
        /// Find the edge which connects in front of the current edge.
        /// If none is found, frontEdge is null.
        /// </summary>
        /// <param name="currentEdge"></param>
        /// <param name="currentEdgeDirection">true means currectEdge's StartVertex to EndVertex is Direction</param>
        /// <param name="myEdgeSearchList"></param>
        /// <param name="frontEdge"></param>
        /// <param name="edgeDirection"></param>
        private static void FindFrontEdge(Edge currentEdge, bool currentEdgeDirection, List<Edge> myEdgeSearchList, out Edge frontEdge, out bool edgeDirection)
        {
            frontEdge = null;
            edgeDirection = true;
            Vector3 currentCheckPoint;
            // Walking forward, an edge is entered at its StartVertex; walking backwards, at its
            // EndVertex. That entry point is where a front edge must arrive.
            if (currentEdgeDirection)
            {
                currentCheckPoint = currentEdge.StartVertex.Position;
            }
            else
            {
                currentCheckPoint = currentEdge.EndVertex.Position;
            }

            foreach (Edge edge in myEdgeSearchList)
            {
                // The first edge in list order that touches the check point wins. If its EndVertex
                // touches, the edge runs forward into the point. The distance test matters only
                // when both of its ends are AlmostEquals to the point, and then the closer end
                // decides.
                if (currentCheckPoint.AlmostEquals(edge.EndVertex.Position))
                {
                    frontEdge = edge;
                    if (currentCheckPoint.Distance(edge.EndVertex.Position) <= currentCheckPoint.Distance(edge.StartVertex.Position))
                    {
                        edgeDirection = true;
                    }
                    else
                    {
                        edgeDirection = false;
                    }
                    return;
                }
                else if (currentCheckPoint.AlmostEquals(edge.StartVertex.Position))
                {
                    // Only its StartVertex touches, so the edge must be walked backwards to end at
                    // the check point.
                    frontEdge = edge;
                    edgeDirection = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Mirrors FindFrontEdge. The check point is where the current edge is left: its EndVertex
        /// when forward, its StartVertex when reversed. A candidate starting there is walked
        /// forward and one ending there backwards. The first match in list order is returned, or
        /// null with direction true.
        /// </summary>
        private static void FindNextEdge(Edge currentEdge, bool currentEdgeDirection, List<Edge> myEdgeSearchList, out Edge nextEdge, out bool edgeDirection)
        {
            nextEdge = null;
            edgeDirection = true;
            Vector3 currentCheckPoint;
            if (currentEdgeDirection)
            {
                currentCheckPoint = currentEdge.EndVertex.Position;
            }
            else
            {
                currentCheckPoint = currentEdge.StartVertex.Position;
            }

            foreach (Edge edge in myEdgeSearchList)
            {
                if (currentCheckPoint.AlmostEquals(edge.StartVertex.Position))
                {
                    nextEdge = edge;
                    if (currentCheckPoint.Distance(edge.StartVertex.Position) <= currentCheckPoint.Distance(edge.EndVertex.Position))
                    {
                        edgeDirection = true;
                    }
                    else
                    {
                        edgeDirection = false;
                    }
                    return;
                }
                else if (currentCheckPoint.AlmostEquals(edge.EndVertex.Position))
                {
                    nextEdge = edge;
                    edgeDirection = false;
                    return;
                }
            }
        }
        #endregion
    }
}
