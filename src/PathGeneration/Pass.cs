/*
 * Models one machining pass as an ordered sequence of wires, each paired with a face, held in a
 * WireFaceCollection. Every position is taken from a wire vertex and transformed by that wire's
 * body global matrix into world coordinates, so wires from different bodies can be compared. The
 * sequence is first put in order (ArrangedWiresSequence), then small gaps are bridged with
 * straight line wires (MergeWires). After that it is trimmed at both ends by protect distances
 * (GetFirstAndLastPoint, CaculateWithProtectDistance). Those steps walk the list by position, so
 * the order must be correct before trims or gaps mean anything. ReverseDirection flips both the
 * list order and each wire's own direction, and the static helpers use it to orient a whole set of
 * passes.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    /// <summary>
    /// This class is used to indicate one pass which will be used to generate the first level path.
    /// </summary>
    public class Pass
    {
        /// <summary>
        /// Holds the pass's wire-and-face sequence. ArrangedWiresSequence replaces this field with
        /// a new collection; MergeWires and ReverseDirection change it in place.
        /// </summary>
        private WireFaceCollection _wireFaces = new WireFaceCollection();       //all wires relate to this pass. They will maybe be processed during generating level 1 path(means stereo shape of this pass).

        #region Constructor
        /// <summary>
        /// Constructor of Pass.
        /// </summary>
        public Pass()
        {
        }

        /// <summary>
        /// Constructor of Pass.
        /// </summary>
        public Pass(WireFaceCollection wireFaces)
        {
            // Stores the caller's collection by reference, so later Insert and Clean calls change
            // that same object until ArrangedWiresSequence swaps in a new one.
            _wireFaces = wireFaces;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// All wires relate to this pass. They will maybe be processed during generating level 1 path(means stereo shape of this pass).
        /// </summary>
        public WireFaceCollection WireFaces
        {
            get { return _wireFaces; }
        }

        /// <summary>
        /// Get if this is a closed pass.
        /// </summary>
        public bool Closed
        {
            get
            {
                // An empty pass returns false here, before StartVertex is read, because
                // StartVertex indexes element 0 and would throw.
                if (_wireFaces.Count <= 0)
                    return false;

                // A pass is closed when the world start of its first wire and the world end of its
                // last wire are almost equal, within the AlmostEquals tolerance.
                if (this.StartVertex.AlmostEquals(this.EndVertex))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Get the length of this pass, including the gaps between the wires.
        /// </summary>
        public double length
        {
            get
            {
                // Adds each wire's length plus the straight world-space distance from each wire's
                // end to the next wire's start; for example, wires of 10 and 20 with a gap of 3
                // give 33.
                double lenth = 0.0;

                Wire preWire = null;
                foreach (WireFace wf in _wireFaces)
                {
                    if (preWire != null)
                    {
                        // Both gap ends are moved into world coordinates, because the two wires
                        // may sit in bodies with different transforms.
                        Vector3 gapStart = preWire.EndVertex.Position.TransformPoint(preWire.Body.Transform.GlobalMatrix, Matrix4.Identity);

                        Vector3 gapEnd = wf.Wire.StartVertex.Position.TransformPoint(wf.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);

                        lenth += gapStart.Distance(gapEnd);
                    }

                    lenth += wf.Wire.Length;
                    preWire = wf.Wire;
                }

                return lenth;
            }
        }

        /// <summary>
        /// Get the start point in world coordinates.
        /// </summary>
        public Vector3 StartVertex
        {
            get
            {
                // Throws on an empty collection; Closed checks Count first for this reason.
                return (_wireFaces[0].Wire.StartVertex.Position.TransformPoint(this._wireFaces[0].Wire.Body.Transform.GlobalMatrix, Matrix4.Identity));
            }
        }

        /// <summary>
        /// Get the end point in world coordinates.
        /// </summary>
        public Vector3 EndVertex
        {
            get
            {
                return (_wireFaces[_wireFaces.Count - 1].Wire.EndVertex.Position.TransformPoint(this._wireFaces[_wireFaces.Count - 1].Wire.Body.Transform.GlobalMatrix, Matrix4.Identity));
            }
        }

        /// <summary>
        /// Get the middle point in world coordinates.
        /// </summary>
        public Vector3 MiddleVertex
        {
            get
            {
                // Stays the zero vector when the pass has no wires.
                Vector3 v;  //middle point
                v = new Vector3();

                // Half of the sum of the wire lengths is the target; gaps between wires are not
                // counted here, unlike in length.
                double totalLenth = 0.0;    //total lenth
                foreach (WireFace wf in this.WireFaces)
                {
                    totalLenth += wf.Wire.Length;
                }
                totalLenth = totalLenth / 2;

                //cacluate the middle wire
                foreach (WireFace wf in this.WireFaces)
                {
                    // The walk subtracts whole wire lengths until it reaches the wire holding the
                    // halfway distance. The test is strict, so a wire whose length equals the
                    // remaining distance is chosen. For example, wires of 10 and 30 give a half of
                    // 20: the first wire leaves 10, and the walk goes on into the second wire.
                    if (wf.Wire.Length < totalLenth)
                    {
                        totalLenth -= wf.Wire.Length;
                        continue;
                    }

                    //the middle wire, and then find the middle point
                    foreach (Coedge ce in wf.Wire.Coedges)
                    {
                        // The same walk then runs over the chosen wire's edges. For example, edges
                        // of 4 and 8 with 10 remaining leave 6, and the 8 edge is chosen.
                        if (ce.Edge.Length < totalLenth)
                        {
                            totalLenth -= ce.Edge.Length;
                            continue;
                        }

                        //found the middle point, get the middle pos of the middle dege/midpont.
                        v = ce.Edge.MidPoint.TransformPoint(wf.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
                        break;
                    }
                    // The outer loop always stops after the first wire that reaches this point,
                    // whether or not an edge was found.
                    break;
                }

                return v;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Arranges the wires sequence.
        /// </summary>
        public void ArrangedWiresSequence()
        {
            // With zero or one wire there is nothing to order.
            if (_wireFaces.Count > 1)
            {
                Wire[] wires = this._wireFaces.GetWires();
                // The order is decided by MathCommon.ArrangeWires on the bare wires.
                MathCommon.ArrangeWires(ref wires);

                WireFaceCollection wireFaces = new WireFaceCollection();
                foreach (Wire w in wires)
                {
                    // Each ordered wire is mapped back to its WireFace by a linear Equals search,
                    // so every wire keeps its original face.
                    WireFace wf = this._wireFaces.GetWireFaceByWire(w);
                    wireFaces.Add(wf);
                }
                // The result is a new collection, so a collection passed to the constructor no
                // longer tracks this pass.
                _wireFaces = wireFaces;
            }
        }

        /// <summary>
        /// Merge the wires if they are separated to some parts.
        /// </summary>
        /// <param name="arrangeWireSequence">Arrange the wire sequence first.</param>
        /// <param name="mergeGapLength">If the gap of the 2 ednpoints of 2 wires are less this value, then we'll add a wire between of them.</param>
        public void MergeWires(bool arrangeWireSequence, double mergeGapLength)
        {
            // Arranging first makes neighbouring list entries neighbours in space, which the gap
            // test below relies on.
            if (arrangeWireSequence)
            {
                //first arrange the wire sequence.
                this.ArrangedWiresSequence();
            }

            // Zero or a negative value turns gap bridging off.
            if (mergeGapLength <= 0)
                return;

            //arrange the wires
            WireFace[] wires = _wireFaces.ToArray();
            for (int i = wires.Length - 2; i >= 0; i--)
            {
                WireFace curWireFace = wires[i];
                WireFace nextWireFace = wires[i + 1];

                Vector3 curEnd = curWireFace.Wire.EndVertex.Position;
                Vector3 nextStart = nextWireFace.Wire.StartVertex.Position;

                curEnd = curEnd.TransformPoint(curWireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
                nextStart = nextStart.TransformPoint(nextWireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);

                double gap = curEnd.Distance(nextStart);
                // Gaps that already almost touch are skipped, and so are gaps longer than the
                // limit. For example, with a limit of 2 a gap of 1.5 is bridged and a gap of 3 is
                // left open.
                if (!Globals.AlmostEquals(gap, 0) && gap <= mergeGapLength)
                {
                    Wire wire = null;
                    try
                    {
                        // The line runs between the two world points. If creating it fails, the
                        // gap simply stays open and the merge goes on.
                        Body lineBody = Body.CreateLine(curEnd, nextStart);
                        if (lineBody != null)
                        {
                            wire = lineBody.Shells[0].Wires[0];
                        }
                    }
                    catch
                    {
                        wire = null;
                    }

                    if (wire != null)
                    {
                        // The bridging wire takes the face of the wire before it.
                        WireFace wireFace = new WireFace(wire, curWireFace.Face);
                        _wireFaces.Insert(i + 1, wireFace);
                    }
                }
            }
        }

        /// <summary>
        /// Get the first and last point of this pass.
        /// </summary>
        /// <param name="protectDistancePathStart">protect distance at pass start.</param>
        /// <param name="protectDistancePathEnd">protect distance at pass end.</param>
        /// <param name="firstPoint">First point in local coordinate system.</param>
        /// <param name="lastPoint">Last point in local coordinate system.</param>
        public void GetFirstAndLastPoint(double protectDistancePathStart, double protectDistancePathEnd,
            out Vector3 firstPoint, out Vector3 lastPoint)
        {
            // Both points stay the zero vector if the protect distances use up the whole pass.
            firstPoint = new Vector3();
            lastPoint = new Vector3();

            // The forward walk spends the start distance on each wire and, from the second wire
            // on, on the gap before it. For example, a distance of 12 over wires of 5 and 8 with a
            // gap of 2 leaves 7 after the first wire and 5 after the gap, so the walk stops on
            // wire 1 with 5 left.
            int startWireIndex = WireFaces.Count;
            int i;
            for (i = 0; i < WireFaces.Count; i++)
            {
                WireFace wireFace = WireFaces[i];
                #region gap length process
                if (i > 0)
                {
                    WireFace preWireFace = WireFaces[i - 1];

                    //the end point of the previous wire.
                    Vector3 gapStart = preWireFace.Wire.EndVertex.Position;
                    //the start point of the current wire.
                    Vector3 gapEnd = wireFace.Wire.StartVertex.Position;

                    gapStart = gapStart.TransformPoint(preWireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
                    gapEnd = gapEnd.TransformPoint(wireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);

                    double gapLength = gapStart.Distance(gapEnd);
                    // A gap at least as long as the distance still left ends the trim at the start
                    // of the wire after that gap.
                    if (gapLength < protectDistancePathStart)
                    {
                        protectDistancePathStart -= gapLength;
                    }
                    else
                    {
                        protectDistancePathStart = 0;
                        startWireIndex = i;
                        break;
                    }
                }
                #endregion

                // The test is strict, so a wire exactly as long as the distance still left is
                // chosen, and the trim ends at that wire's end.
                if (wireFace.Wire.Length < protectDistancePathStart)
                {
                    protectDistancePathStart -= wireFace.Wire.Length;
                    continue;
                }

                //start position of this wire.
                startWireIndex = i;
                break;
            }

            int endWireIndex = -1;
            // Mirrors the forward walk from the last wire backwards, spending the end distance on
            // each wire and on the gap after it.
            for (i = WireFaces.Count - 1; i >= 0; i--)
            {
                WireFace wireFace = WireFaces[i];
                #region gap length process
                if (i < WireFaces.Count - 1)
                {
                    WireFace nextWireFace = WireFaces[i + 1];

                    //the start point of the next wire.
                    Vector3 gapStart = nextWireFace.Wire.StartVertex.Position;
                    //the end point of the current wire.
                    Vector3 gapEnd = wireFace.Wire.EndVertex.Position;

                    gapStart = gapStart.TransformPoint(nextWireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
                    gapEnd = gapEnd.TransformPoint(wireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);

                    double gapLength = gapStart.Distance(gapEnd);
                    if (gapLength < protectDistancePathEnd)
                    {
                        protectDistancePathEnd -= gapLength;
                    }
                    else
                    {
                        protectDistancePathEnd = 0;
                        endWireIndex = i;
                        break;
                    }
                }
                #endregion

                if (wireFace.Wire.Length < protectDistancePathEnd)
                {
                    protectDistancePathEnd -= wireFace.Wire.Length;
                    continue;
                }

                endWireIndex = i;
                break;
            }

            // When the two trims cross, the pass is used up and both points stay zero.
            if (startWireIndex > endWireIndex)
                return;
            else if (startWireIndex == endWireIndex)
            {
                WireFace wf = this.WireFaces[startWireIndex];
                if (protectDistancePathStart + protectDistancePathEnd >= wf.Wire.Length)
                    return;
            }

            List<Vector3> points;
            List<double> moveCoefs;
            List<Coedge> coedges;
            WireFace firstWireFace = this.WireFaces[startWireIndex];

            // On a single wire both trims are applied in one call. Otherwise the first wire gets
            // only the start trim and the last wire only the end trim.
            if (startWireIndex == endWireIndex)
                firstWireFace.GetFacetPoints(1000, 0, 0, protectDistancePathStart, protectDistancePathEnd,
                    out points, out moveCoefs, out coedges);
            else
                firstWireFace.GetFacetPoints(1000, 0, 0, protectDistancePathStart, 0,
                    out points, out moveCoefs, out coedges);

            firstPoint = points[0];

            List<Vector3> lastPoints;
            List<double> lastMoveCoefs;
            List<Coedge> lastCoedges;
            WireFace lastWireFace = this.WireFaces[endWireIndex];

            if (startWireIndex == endWireIndex)
                lastWireFace.GetFacetPoints(1000, 0, 0, protectDistancePathStart, protectDistancePathEnd,
                    out lastPoints, out lastMoveCoefs, out lastCoedges);
            else
                lastWireFace.GetFacetPoints(1000, 0, 0, 0, protectDistancePathEnd,
                    out lastPoints, out lastMoveCoefs, out lastCoedges);

            // The last point is the final entry of the trimmed point list of the last wire.
            lastPoint = lastPoints[lastPoints.Count - 1];
        }

        /// <summary>
        /// Reverse the current wires' direction, Including every wire's direction and sequence.
        /// </summary>
        public void ReverseDirection()
        {
            // Snapshot, clear, then re-insert each wire at the front, which reverses the order;
            // for example, A, B, C becomes C, B, A. Each wire is also reversed in place, so any
            // other holder of these Wire objects sees the new direction.
            WireFace[] wfs = WireFaces.ToArray();
            WireFaces.Clean();

            foreach (WireFace wf in wfs)
            {
                wf.Wire.ReverseDirection();
                WireFaces.Insert(0, wf);
            }
        }

        /// <summary>
        /// Caculate the protect distance, which is used to trim the path's lenth.
        /// </summary>
        /// <param name="protectDisStart">Input: The protect distance protectDisStart.</param>
        /// <param name="protectDisEnd">Input: The protect distance protectDisEnd.</param>
        /// <param name="startWireIndex">Output: The wire index which the protect distance protectDisStart finished on it.</param>
        /// <param name="protectDisOnStartWire">Output: The left protect distance protectDisStart at startWireIndex wire.</param>
        /// <param name="endWireIndex">Output: The wire index which the protect distance protectDisEnd finished on it.</param>
        /// <param name="protectDisOnEndWire">Output: The left protect distance protectDisEnd at startWireIndex wire.</param>
        public bool CaculateWithProtectDistance(double protectDisStart, double protectDisEnd,
            out int startWireIndex, out double protectDisOnStartWire, out int endWireIndex, out double protectDisOnEndWire)
        {
            // Same two-ended walk as GetFirstAndLastPoint, but it returns the indices and leftover
            // distances instead of points. It also handles a gap that uses up the distance
            // differently: the distance is set to zero and the same wire is then chosen by the
            // length test below.
            startWireIndex = 0;
            protectDisOnStartWire = protectDisStart;
            int i;
            for (i = 0; i < this.WireFaces.Count; i++)
            {
                WireFace wireFace = this.WireFaces[i];
                #region gap length process
                if (i > 0)
                {
                    WireFace preWireFace = WireFaces[i - 1];

                    //the end point of the previous wire.
                    Vector3 gapStart = preWireFace.Wire.EndVertex.Position;
                    //the start point of the current wire.
                    Vector3 gapEnd = wireFace.Wire.StartVertex.Position;

                    gapStart = gapStart.TransformPoint(preWireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
                    gapEnd = gapEnd.TransformPoint(wireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);

                    double gapLength = gapStart.Distance(gapEnd);
                    if (gapLength < protectDisOnStartWire)
                    {
                        protectDisOnStartWire = protectDisOnStartWire - gapLength;
                    }
                    else
                    {
                        protectDisOnStartWire = 0;
                    }
                }
                #endregion

                // The forward walk never goes past the last wire; any distance left over stays on
                // that wire and is checked at the end.
                if (i >= this.WireFaces.Count - 1)
                {
                    startWireIndex = i;
                    break;
                }

                if (wireFace.Wire.Length < protectDisOnStartWire)
                {
                    protectDisOnStartWire = protectDisOnStartWire - wireFace.Wire.Length;
                    continue;
                }
                else
                {
                    startWireIndex = i;
                    break;
                }
            }

            endWireIndex = this.WireFaces.Count - 1;
            protectDisOnEndWire = protectDisEnd;
            for (i = this.WireFaces.Count - 1; i >= 0; i--)
            {
                WireFace wireFace = this.WireFaces[i];
                #region gap length process
                if (i < this.WireFaces.Count - 1)
                {
                    WireFace nextWireFace = this.WireFaces[i + 1];

                    //the start point of the next wire.
                    Vector3 gapStart = nextWireFace.Wire.StartVertex.Position;
                    //the end point of the current wire.
                    Vector3 gapEnd = wireFace.Wire.EndVertex.Position;

                    gapStart = gapStart.TransformPoint(nextWireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
                    gapEnd = gapEnd.TransformPoint(wireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);

                    double gapLength = gapStart.Distance(gapEnd);
                    if (gapLength < protectDisOnEndWire)
                    {
                        protectDisOnEndWire = protectDisOnEndWire - gapLength;
                    }
                    else
                    {
                        protectDisOnEndWire = 0;
                    }
                }
                #endregion

                // In the same way, the backward walk stops at wire 0 and keeps any distance left
                // over.
                if (i <= 0)
                {
                    endWireIndex = i;
                    break;
                }

                if (wireFace.Wire.Length < protectDisOnEndWire)
                {
                    protectDisOnEndWire = protectDisOnEndWire - wireFace.Wire.Length;
                    continue;
                }
                else
                {
                    endWireIndex = i;
                    break;
                }
            }

            // Returns false when nothing would remain. For example, a single wire of 10 with
            // leftover trims of 4 and 6 gives 10 >= 10, which is false; otherwise it returns true.
            if (startWireIndex > endWireIndex)
            {
                return false;
            }
            else if (startWireIndex == endWireIndex)
            {
                Wire wire = this.WireFaces[startWireIndex].Wire;
                if (protectDisOnStartWire + protectDisOnEndWire >= wire.Length)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Set all passes' direction as sweeping, which means the start point will be between End point and middle point.
        /// It is convenient for pengType's Example, PengCondition will be caculated with one point direct.
        /// </summary>
        /// <param name="passes">Input, passes.</param>
        public static void SetAllPassesDirectionAsSweeping(Pass[] passes)
        {
            // Each pass is handled on its own, and the decision rests only on the Reversed flag of
            // the first coedge of the first wire.
            foreach (Pass p in passes)
            {
                //Direction of the wire:
                //          start       end
                //             o---------x(external prot. dis)----->
                if (p.WireFaces[0].Wire.Coedges[0].Reversed)
                {
                    p.ReverseDirection();
                }
            }
        }

        /// <summary>
        /// Set all passes' direction as clipping, which means the start point will be between end point and middle point.
        /// It is convenient for pengType's Example, PengCondition will be caculated with one point direct.
        /// </summary>
        /// <param name="passes">Input, passes.</param>
        public static void SetAllPassesDirectionAsClipping(Pass[] passes)
        {
            // priPass is the previous pass in array order, taken after its own direction has been
            // set, so each decision uses the final end point of the pass before it.
            Pass priPass = null;

            foreach (Pass p in passes)
            {
                // Closed passes, and the first pass in the array, are oriented by the first
                // coedge's Reversed flag, the same rule as sweeping.
                if (p.Closed)
                {
                    if (p.WireFaces[0].Wire.Coedges[0].Reversed)
                    {
                        p.ReverseDirection();
                    }
                }
                else if (priPass == null)
                {
                    if (p.WireFaces[0].Wire.Coedges[0].Reversed)
                    {
                        p.ReverseDirection();
                    }
                }
                else
                {
                    double distToStart = priPass.EndVertex.Distance(p.StartVertex);
                    double distToEnd = priPass.EndVertex.Distance(p.EndVertex);
                    // Later open passes are turned so that they start at the end nearer to the
                    // previous pass's end. For example, a start 10 away and an end 2 away causes a
                    // reverse. When the distances are equal, the direction is kept.
                    if (distToStart > distToEnd)
                    {
                        p.ReverseDirection();
                    }
                }
                priPass = p;
            }
        }
        #endregion
    }
}
