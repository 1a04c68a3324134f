/*
 * WireFace pairs a wire with the face it lies on and turns that wire into ordered sample points,
 * trimming a protected length off each end of the path first. GetFacetPoints walks the wire's
 * coedges from both ends to use up those lengths on whole coedges and on the gaps between them. It
 * then facets only the coedges that remain and returns three index-aligned lists: points, edge
 * parameters and owning coedges. PatternBase is the serializable root of the path patterns, and
 * each pattern overrides CreateCurves to turn faces and settings into passes built from WireFace
 * objects.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Windows;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;


namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    /// <summary>
    /// Wire and its face
    /// </summary>
    public class WireFace
    {
        /// <summary>
        /// Wire whose coedges GetFacetPoints walks in order; the protect distances are measured
        /// along this chain of coedges.
        /// </summary>
        Wire _wire;
        /// <summary>
        /// Face the wire lies on; it may be null, as in the pass that PatternCustomizedPoints
        /// builds from a free feature line.
        /// </summary>
        Face _face;

        public WireFace(Wire wire, Face face)
        {
            _wire = wire;
            _face = face;
        }

        /// <summary>
        /// Wire
        /// </summary>
        public Wire Wire
        {
            get { return _wire; }
        }

        /// <summary>
        /// Face of wire.
        /// </summary>
        public Face Face
        {
            get { return _face; }
        }

        /// <summary>
        /// Finds the first and last coedge that the trimmed path still touches, then facets each
        /// coedge between them with maxTolerance and maxAngle. The outputs are either three lists
        /// of equal length, or all three null when the trims use up the whole wire.
        /// </summary>
        public void GetFacetPoints(double maxTolerance, double maxLength, double maxAngle,
            double protectDistancePathStart, double protectDistancePathEnd,
            out List<Vector3> pointList, out List<double> parameterList,
            out List<Coedge> coedgeList)
         {
            pointList = new List<Vector3>();
            parameterList = new List<double>();
            coedgeList = new List<Coedge>();

            // Protect distances are used as magnitudes, so -5 trims the same length as 5.
            if (protectDistancePathStart < 0.0)
            {
                protectDistancePathStart *= -1;
            }
            if (protectDistancePathEnd < 0.0)
            {
                protectDistancePathEnd *= -1;
            }

            // Walks forward from the wire start, spending protectDistancePathStart on whole
            // coedges and the gaps between them; startIndex becomes the coedge the remainder falls
            // on, and the leftover is the length to skip on it. Example: lengths 10, 20, 30 with
            // no gaps and 25 to skip give startIndex 1 with 15 left.
            int startIndex = 0;
            for (int i = 0; i < _wire.Coedges.Count; ++i)
            {
                Coedge coedge = _wire.Coedges[i];
                if (i > 0)
                {
                    Coedge preCoedge = _wire.Coedges[i - 1];

                    Vector3 posPreEnd = preCoedge.EndVertex.Position;
                    Vector3 posPreEndGlobal = posPreEnd.TransformPoint(preCoedge.Body.Transform.GlobalMatrix, Matrix4.Identity);
                    Vector3 posCoedgeStart = coedge.StartVertex.Position;
                    Vector3 posCoedgeStartGlobal = posCoedgeStart.TransformPoint(coedge.Body.Transform.GlobalMatrix, Matrix4.Identity);
                    // The gap is measured in global coordinates because each coedge's body carries
                    // its own transform.
                    double preEndToCoedgeStart = posPreEndGlobal.Distance(posCoedgeStartGlobal);

                    // If amount of ignore hole less than distance between two coedges, set it as zero
                    // else minus distance between two coedges
                    if (preEndToCoedgeStart < protectDistancePathStart)
                    {
                        protectDistancePathStart -= preEndToCoedgeStart;
                    }
                    else
                    {
                        // A gap at least as long as what remains uses all of it up, so the path
                        // starts at this coedge's own start.
                        protectDistancePathStart = 0.0;
                    }
                }


                // The last coedge always ends the walk, even with protection left over; the checks
                // after both loops deal with that remainder.
                if (i < _wire.Coedges.Count - 1)
                {
                    if (coedge.Edge.Length < protectDistancePathStart)
                    {
                        protectDistancePathStart -= coedge.Edge.Length;
                        continue;
                    }
                    else
                    {
                        startIndex = i;
                        break;
                    }
                }
                else
                {
                    startIndex = i;
                    break;
                }
            }

            // Mirror of the forward walk from the wire end: protectDistancePathEnd is spent on
            // whole coedges and gaps, endIndex is the coedge the remainder falls on, and coedge 0
            // always stops the walk.
            int endIndex = _wire.Coedges.Count - 1;
            for (int i = _wire.Coedges.Count - 1; i >= 0; --i)
            {
                Coedge coedge = _wire.Coedges[i];
                if (i < _wire.Coedges.Count - 1)
                {
                    // get next coedge
                    Coedge nextCoedge = _wire.Coedges[i + 1];

                    Vector3 posNextStart = nextCoedge.StartVertex.Position;
                    Vector3 posNextStartGlobal = posNextStart.TransformPoint(nextCoedge.Body.Transform.GlobalMatrix, Matrix4.Identity);
                    Vector3 posCoedgeEnd = coedge.EndVertex.Position;
                    Vector3 posCoedgeEndGlobal = posCoedgeEnd.TransformPoint(coedge.Body.Transform.GlobalMatrix, Matrix4.Identity);
                    double nextStartToCoedgeEnd = posNextStartGlobal.Distance(posCoedgeEndGlobal);

                    // If amount of ignore hole less than distance between two coedges, set it as zero
                    // else minus distance between two coedges
                    if (nextStartToCoedgeEnd < protectDistancePathEnd)
                    {
                        protectDistancePathEnd -= nextStartToCoedgeEnd;
                    }
                    else
                    {
                        protectDistancePathEnd = 0.0;
                    }
                }

                if (i > 0)
                {
                    if (coedge.Edge.Length < protectDistancePathEnd)
                    {
                        protectDistancePathEnd -= coedge.Edge.Length;
                        continue;
                    }
                    else
                    {
                        endIndex = i;
                        break;
                    }
                }
                else
                {
                    endIndex = i;
                    break;
                }
            }


            // The start and end trims cross each other, so nothing of the wire remains; the
            // outputs become null rather than empty, and callers must test for null.
            if (startIndex > endIndex)
            {
                pointList = null;
                parameterList = null;
                coedgeList = null;
                return;
            }
            else if (startIndex == endIndex)
            {
                // Both trims fall on one coedge. If together they cover its length, for example 6
                // + 5 on a coedge of length 10, no stretch is left.
                Coedge coedge = _wire.Coedges[startIndex];
                if (protectDistancePathStart + protectDistancePathEnd >= coedge.Edge.Length)
                {
                    pointList = null;
                    parameterList = null;
                    coedgeList = null;
                    return;
                }
            }

            // Only the first and last surviving coedges are cut short, by the leftover protect
            // lengths; the coedges between them use their full parameter range.
            for (int i = startIndex; i <= endIndex; ++i)
            {
                Edge edge = _wire.Coedges[i].Edge;
                bool isReversed = _wire.Coedges[i].Reversed;
                double start = 0.0;
                double end = 1.0;

                // A forward coedge runs from the start of the edge's range to its end, so the
                // start trim is a length measured from the edge start and the end trim is measured
                // back from the edge end.
                if (!isReversed)
                {
                    if (i == startIndex && protectDistancePathStart > 0)
                    {
                        start = edge.GetParameterAtLength(protectDistancePathStart);
                    }
                    else
                    {
                        ParameterRange pr = new ParameterRange();
                        edge.GetParameterRange(ref pr);
                        start = pr.Start;
                    }
                    if (i == endIndex && protectDistancePathEnd > 0)
                    {
                        end = edge.GetParameterAtLength(edge.Length - protectDistancePathEnd);
                    }
                    else
                    {
                        ParameterRange pr = new ParameterRange();
                        edge.GetParameterRange(ref pr);
                        end = pr.End;
                    }
                }
                else
                {
                    // A reversed coedge is traversed from the edge's end, so the trims swap sides:
                    // the start parameter sits at Length minus the start trim, and start ends up
                    // greater than end.
                    if (i == startIndex && protectDistancePathStart > 0)
                    {
                        start = edge.GetParameterAtLength(edge.Length - protectDistancePathStart);
                    }
                    else
                    {
                        ParameterRange pr = new ParameterRange();
                        edge.GetParameterRange(ref pr);
                        start = pr.End;
                    }
                    if (i == endIndex && protectDistancePathEnd > 0)
                    {
                        end = edge.GetParameterAtLength(protectDistancePathEnd);
                    }
                    else
                    {
                        ParameterRange pr = new ParameterRange();
                        edge.GetParameterRange(ref pr);
                        end = pr.Start;
                    }
                }

                Vector3[] points = null;
                double[] paras = null;
                edge.Facet(start, end, maxTolerance, 0.0, maxAngle, ref points, ref paras);
                if (points != null && points.Length > 0)
                {
                    // When start exceeds end the facet arrays are read backward, so points are
                    // added in wire order. Each point is stored at the same index as its edge
                    // parameter and its coedge.
                    if (start < end)
                    {
                        for (int j = 0; j < points.Length; ++j)
                        {
                            pointList.Add(points[j]);
                            parameterList.Add(paras[j]);
                            coedgeList.Add(_wire.Coedges[i]);
                        }
                    }
                    else
                    {
                        for (int j = points.Length - 1; j >= 0; --j)
                        {
                            pointList.Add(points[j]);
                            parameterList.Add(paras[j]);
                            coedgeList.Add(_wire.Coedges[i]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Base class of pattern CutterSurface and CutterPlane.
    /// </summary>
    [XmlInclude(typeof(PatternStraightPlaneCutting)),
    XmlInclude(typeof(PatternISOParametricCurve)),
    XmlInclude(typeof(PatternCustomizedPoints)),
    XmlInclude(typeof(PatternEdges)),
    XmlInclude(typeof(PatternCustomizedPlaneCutting)),
    XmlInclude(typeof(PatternCircularPlaneCutting))]
    public class PatternBase
    {

        /// <summary>
        /// Display name that each subclass constructor fills from a resource string. The XmlInclude
        /// list lets XmlSerializer write and read the listed subclasses wherever a PatternBase is
        /// declared, so a new pattern must be added to that list to round-trip.
        /// </summary>
        private string _patternText;

        /// <summary>
        /// Solution pattern's name.
        /// </summary>
        public string PatternText
        {
            get { return _patternText; }
            set { _patternText = value; }
        }

        /// <summary>
        /// Constructor of pattern.
        /// </summary>
        public PatternBase()
        {
        }

        /// <summary>
        /// Create curves.
        /// </summary>
        /// <param name="faces">Face list.</param>
        /// <param name="pgs">Path generation settings.</param>
        /// <param name="passes">Generated passes.</param>
        /// <param name="otherPart">Part which has the points or bodies used to define pass.</param>
        public virtual void CreateCurves(Face[] faces, PathGenerationSettings pgs, out Pass[] passes, out Part otherPart)
        {
            // The base version always throws; a pattern must override it to turn the chosen faces
            // and settings into passes, and to set otherPart to a helper part or to null.
            throw new Exception("Unimplemented CreateCurves");
        }

        /// <summary>
        /// Get user control of pattern setting.
        /// </summary>
        /// <returns>Control.</returns>
        public virtual UserControl GetPatternCtrl()
        {
            // Throws unless overridden, so every pattern shown in a settings page must supply its
            // own control.
            throw new Exception("Unimplemented CreateCurves");
        }
    }
}
