/*
 * Identifies an edge of a part by its index path of body, shell, face, loop and coedge, and turns
 * that path back into the edge by walking the part's geometry. Two paths are compared in two ways:
 * field by field, or by whether the edges they reach lie in the same place. EdgeInfoCollection
 * keeps an ordered list of paths and raises Changed after every edit. It uses field equality for
 * Contains and IndexOf, and position for FindSameVerticeEdge. EdgeIndicator pairs a path with an
 * IndicatorObject and a part.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using RsStation = DRAVEVIO.Robotics.RobotStudio.Stations;
using RsStationForm = DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using RsEnv = DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    public class EdgeInfo
    {
        public int BodyIndex;
        public int ShellIndex;
        public int FaceIndex;
        public int LoopIndex;
        public int CoedgeIndex;
        public EdgeInfo()
        {
        }
        /// <summary>
        /// Compares index paths only, so two paths that reach the same physical edge through
        /// different faces compare unequal; SameVertice handles that case. A null argument gives
        /// false.
        /// </summary>
        public bool Equals(EdgeInfo anotherEdgeInfo)
        {
            if (null == anotherEdgeInfo)
                return false;
            if ((BodyIndex == anotherEdgeInfo.BodyIndex)
                && (ShellIndex == anotherEdgeInfo.ShellIndex)
                && (FaceIndex == anotherEdgeInfo.FaceIndex)
                && (LoopIndex == anotherEdgeInfo.LoopIndex)
                && (CoedgeIndex == anotherEdgeInfo.CoedgeIndex))
                return true;
            return false;
        }

        public RsStation.Edge GetEdge(RsStation.Part part)
        {
            // Each index must be valid for the level it selects, and the path is resolved fresh on
            // every call.
            return part.Bodies[BodyIndex].Shells[ShellIndex].Faces[FaceIndex].Loops[LoopIndex].Coedges[CoedgeIndex].Edge;
        }

        public bool SameVertice(RsStation.Part part, EdgeInfo edgeInfo)
        {
            RsStation.Edge firstEdge = GetEdge(part);
            RsStation.Edge currentEdge = edgeInfo.GetEdge(part);

            // Forward match: start to start, end to end and midpoint to midpoint, each closer than
            // 0.001 in the part's distance units.
            if (firstEdge.StartVertex.Position.Distance(currentEdge.StartVertex.Position) < 0.001 &&
                firstEdge.EndVertex.Position.Distance(currentEdge.EndVertex.Position) < 0.001 &&
                firstEdge.MidPoint.Distance(currentEdge.MidPoint) < 0.001)
                return true;

            // Reversed match: the same edge reached the other way round, for example from the
            // neighbouring face's loop, has its start and end swapped. The midpoint test in both
            // branches tells apart different edges with equal endpoints, such as two arcs between
            // the same vertices.
            if (firstEdge.StartVertex.Position.Distance(currentEdge.EndVertex.Position) < 0.001 &&
                firstEdge.EndVertex.Position.Distance(currentEdge.StartVertex.Position) < 0.001 &&
                firstEdge.MidPoint.Distance(currentEdge.MidPoint) < 0.001)
                return true;

            return false;
        }
    }
    public class EdgeInfoCollection : System.Collections.IEnumerable
    {
        public delegate void ChangedHandler(object r, EventArgs e);
        public event ChangedHandler Changed;
        public EdgeInfo this[int index]
        {
            get
            {
                return _edgeInfos[index];
            }
        }
        public int Count
        {
            get
            {
                return _edgeInfos.Count;
            }
        }
        public object SyncRoot
        {
            get
            {
                return this;
            }
        }
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }
        public System.Collections.IEnumerator GetEnumerator()
        {
            return _edgeInfos.GetEnumerator();
        }
        public void Add(EdgeInfo newEdgeInfo)
        {
            _edgeInfos.Add(newEdgeInfo);
            // Every edit raises Changed once, after the list has changed, so handlers see the new
            // contents; AddRange also raises it only once for the whole array.
            Fire_Changed();
        }
        public void AddRange(EdgeInfo[] newEdgeInfos)
        {
            _edgeInfos.AddRange(newEdgeInfos);
            Fire_Changed();
        }
        public void Insert(int index, EdgeInfo newEdgeInfo)
        {
            _edgeInfos.Insert(index, newEdgeInfo);
            Fire_Changed();
        }
        public void Clear()
        {
            _edgeInfos.Clear();
            Fire_Changed();
        }
        public void RemoveAt(int index)
        {
            _edgeInfos.RemoveAt(index);
            Fire_Changed();
        }
        public bool Contains(EdgeInfo newEdgeInfo)
        {
            foreach (EdgeInfo curEdgeInfo in _edgeInfos)
            {
                if (curEdgeInfo.Equals(newEdgeInfo))
                    return true;
            }
            return false;
        }

        public int IndexOf(EdgeInfo newEdgeInfo)
        {
            int count = _edgeInfos.Count;
            // An empty list returns -1 at once; the loop below would return the same.
            if (count <= 0)
            {
                return -1;
            }
            for (int index = 0; index < count; index++)
            {
                if (_edgeInfos[index].Equals(newEdgeInfo))
                {
                    return index;
                }
            }
            return -1;
        }

        public List<EdgeInfo> ToList()
        {
            // Copies the list but not its items, so a change made to a returned EdgeInfo also
            // changes the collection, and Changed is not raised.
            List<EdgeInfo> retEdgeInfos = new List<EdgeInfo>();
            foreach (EdgeInfo curEdgeInfo in _edgeInfos)
            {
                retEdgeInfos.Add(curEdgeInfo);
            }
            return retEdgeInfos;
        }
        private void Fire_Changed()
        {
            EventArgs e = new EventArgs();
            // The sender is passed as null rather than the collection, so a handler cannot tell
            // from the arguments which collection changed.
            if (Changed != null)
                Changed(null, e);
        }
        private List<EdgeInfo> _edgeInfos = new List<EdgeInfo>();
        public int FindSameVerticeEdge(RsStation.Part part, EdgeInfo edgeInfo)
        {
            // Returns the first stored index whose edge lies on the given one in either direction,
            // or -1. Both paths are resolved against the same part, and a stored copy of edgeInfo
            // matches itself.
            for (int i = 0; i < _edgeInfos.Count; i++)
            {
                EdgeInfo curEdgeInfo = _edgeInfos[i];
                if (true == curEdgeInfo.SameVertice(part, edgeInfo))
                    return i;
            }
            return -1;
        }
    }

    public class EdgeIndicator
    {
        private IndicatorObject _edgeIndiactorObj;
        private EdgeInfo _edgeInfo;
        public RsStation.Part _part;
        public IndicatorObject EdgeIndicatorObj
        {
            get
            {
                return _edgeIndiactorObj;
            }
            set
            {
                _edgeIndiactorObj = value;
            }
        }
        public EdgeInfo EdgeInfor
        {
            get
            {
                return _edgeInfo;
            }
            set
            {
                _edgeInfo = value;
            }
        }
    }
}
