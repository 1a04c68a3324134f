/*
 * Holds one machining path: an ordered list of MachiningTarget points, the tool and work object
 * they were taught for, grinding and deburring parameters, and learning results kept only in
 * memory. Property setters and the list-like methods mark the path dirty, and Dirty also reports
 * any dirty target. Writing Dirty propagates to every target, which lets MachiningCellV2 check and
 * clear a whole project. Status and IsNewPath summarize teach state over the targets.
 * LastApproachIndex and FirstWithdrawIndex locate segment boundaries by target type, and
 * SegmentPath rewrites the types.
 */
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface
{
    public class MachiningPath : IDisposable
    {
		#region Fields
		string 	_name;			
		
		string _toolname;
		string _wobjname;

        GrindingParameter _grindingPara;
        DeburringParameter _deburringPara;

        /// <summary>
        /// The owned target list. Targets hands out this same list, so edits made through it bypass
        /// Add and do not mark the path dirty.
        /// </summary>
        List<MachiningTarget> _list;
        /// <summary>
        /// learned points
        /// </summary>
        #region learning related fields

        [XmlIgnore]
        public List<RobTarget> LearnedPointList;

        /// <summary>
        /// The three offset lists are read together by IsPathOffseted. ClearAllOffsetPaths empties
        /// them but leaves LearnedPointList, and all four start empty in both constructors.
        /// </summary>
        [XmlIgnore]
        public List<RobTarget> OffsetLearnedPointList;
        [XmlIgnore]
        public List<RobTarget> OffsetApproachPointList;
        [XmlIgnore]
        public List<RobTarget> OffsetWithdrawPointList;
        /// <summary>
        /// Not serialized, so a path read from XML always reports Learned as false until it is set.
        /// </summary>
        bool _bLearned;         // true denote the Machining Path has been learned    
        #endregion
        #endregion
        #region Properties
        /// <summary>
        /// Machining Path name.
        /// </summary>
        [XmlElement(Order = 1)]
        public string Name
        {
            get { return _name; }
			set { if (_name != value) { _name = value; _bInnerDirty = true; } }
        }

        [XmlElement(Order = 2)]
        public string ToolName
        {
			get	{  return _toolname;	}
            set
            {
                // A new tool drops every target to Untaught, so the path must be taught again
                // before its status rises. When a path is read from XML, ToolName and WobjName
                // come before Targets by their Order, so this loop finds no targets yet and the
                // stored statuses survive.
                if (_toolname != value)
                {
                    _toolname = value;
                    foreach(MachiningTarget mt in _list)
                    {
                        mt.Status = StatusType.Untaught;
                    }
                    _bInnerDirty = true;
                }
            }
        }
        [XmlElement(Order = 3)]
        public string WobjName
        {
			get	{  return _wobjname;}
            set
            {
                if (_wobjname != value)
                {
                    _wobjname = value;
                    foreach (MachiningTarget mt in _list)
                    {
                        mt.Status = StatusType.Untaught;
                    }
                    _bInnerDirty = true;
                }
            }
        }
        [XmlElement(Order = 4)]
        public GrindingParameter GrindingPara
        {
			get { return _grindingPara; }
			// Compares references, so assigning a different object with equal values still marks
			// the path dirty. Changing fields of the current object does not.
			set { if (_grindingPara != value) { _grindingPara = value; _bInnerDirty = true;} }
        }


        [XmlElement(Order = 5)]
        public DeburringParameter DeburringPara
        {
			get { return _deburringPara; }
			set { if (_deburringPara != value) { _deburringPara = value; _bInnerDirty = true;} }
        }

        [XmlArray(ElementName = "Targets", Order = 6)]
        [XmlArrayItem("Target", typeof(MachiningTarget))]
        public List<MachiningTarget> Targets
        {
            get { return _list; }
            set { _list = value; } //must not dirty.
        }

        [XmlIgnore]
        public MachiningTarget this[int i]
        {
            get
            {
                // Any out-of-range index, including every index on an empty path, throws
                // IndexOutOfRangeException naming the index.
                if (i >= 0 && i < _list.Count)
                    return _list[i];
                else
                    throw (new IndexOutOfRangeException("Attemp to retrieve MachiningTarget element " + i));
            }
        }

        [XmlIgnore]
        public bool IsPathOffseted
        {
            get
            {
                // All three offset lists must be non-empty. Learned points alone do not count as
                // an offset path.
                if (OffsetLearnedPointList.Count > 0 && OffsetApproachPointList.Count > 0 && OffsetWithdrawPointList.Count > 0)
                    return true;
                else return false;
            }
        }

        public void ClearAllOffsetPaths()
        {
            OffsetLearnedPointList.Clear();
            OffsetApproachPointList.Clear();
            OffsetWithdrawPointList.Clear();
        }

        [XmlIgnore]
        public bool Learned
        {
            get { return _bLearned; }
            set { _bLearned = value; }
        }
        /// <summary>
        /// Wrt Teachpoint status only.
        /// </summary>
        [XmlIgnore]
        public StatusType Status
        {
            get
            {
                // Starts at Tested and lowers it to the smallest target status under StatusType's
                // ordering, so the path reports its least advanced point. An empty path reports
                // Tested, and setting Status assigns the same value to every target.
                StatusType status = StatusType.Tested;
                foreach (MachiningTarget point in _list)
                {
                    if (status > point.Status)
                    {
                        status = point.Status;
                    }
                }
                return status;
            }
            set
            {
                foreach (MachiningTarget t in _list)
                {
                    t.Status = value;
                }
            }
        }


        [XmlIgnore]
        public bool IsNewPath
        {
            get
            {
                // True when every target is Untaught, including when there are no targets at all.
                foreach (var item in _list)
                {
                    if (item.Status != StatusType.Untaught)
                        return false;
                }
                return true;
            }
        }
        [XmlIgnore]
        public int Count
        {
            get { return _list.Count; }
        }
        #endregion
        #region List<MachiningPath>-like methods
        /// <summary>
        /// Each list-like method marks only the path's own flag. RemoveAt and Insert throw
        /// ArgumentOutOfRangeException from List&lt;T&gt; for a bad index.
        /// </summary>
        public void Add(MachiningTarget mt)
        {
            _list.Add(mt);
            _bInnerDirty = true;
        }
        public void RemoveAt(int i)
        {
            _list.RemoveAt(i);
            _bInnerDirty = true;
        }
        public void Insert(int i, MachiningTarget mt)
        {
            _list.Insert(i, mt);
            _bInnerDirty = true;
        }
        #endregion
        #region Dirty
        bool _bInnerDirty;

        [XmlIgnore]
        public bool Dirty
        {
            get
            {
                if (_bInnerDirty)
                {
                    return true;
                }
                for (int i = 0; i < _list.Count; i++)
                {
                    if (_list[i].Dirty == true)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                // Writing false after a save clears the path and all its targets, so the getter's
                // walk then finds only targets changed since.
                _bInnerDirty = value;
                for (int i = 0; i < _list.Count; i++)
                {
                    _list[i].Dirty = value;
                }
            }
        }
		#endregion
		#region Constructors
        /// <summary>
        /// The parameter objects are assigned through their setters, which also raise the flag, so
        /// a new path counts as unsaved.
        /// </summary>
        public MachiningPath()
        {
            _list = new List<MachiningTarget>();
            GrindingPara = new GrindingParameter();
            DeburringPara = new DeburringParameter();
            _bInnerDirty = true;
            _bLearned = false;
            LearnedPointList = new List<RobTarget>();
            OffsetLearnedPointList = new List<RobTarget>();
            OffsetApproachPointList = new List<RobTarget>();
            OffsetWithdrawPointList = new List<RobTarget>();
        }

        /// <summary>
        /// Only empties the target list. The learned and offset lists are left as they are.
        /// </summary>
        public void Dispose()
        {
            _list.Clear();
        }

        /// <summary>
        /// _list must be created first because the ToolName and WobjName setters below walk it. At
        /// that point it is empty, so the cloned targets added afterwards keep the source's
        /// statuses. Each target is copied with MachiningTarget's copy constructor, and learning
        /// results are not carried over.
        /// </summary>
        public MachiningPath(MachiningPath fRefTask)
        {
            _list = new List<MachiningTarget>();
            DeburringPara = new DeburringParameter();
            // New parameter objects are created and passed through ToString and FillFromString, so
            // the clone never shares the source's parameter objects.
            DeburringPara.FillFromString(fRefTask.DeburringPara.ToString());

            GrindingPara = new GrindingParameter();
            GrindingPara.FillFromString(fRefTask.GrindingPara.ToString());

            Name = fRefTask.Name;
            ToolName = fRefTask.ToolName;
            WobjName = fRefTask.WobjName;

            for (int i = 0; i < fRefTask.Count; i++)
            {
                MachiningTarget rtCloneTarget = new MachiningTarget(fRefTask[i]);
                _list.Add(rtCloneTarget);
            }
            _bInnerDirty = true;
            _bLearned = false;
            LearnedPointList = new List<RobTarget>();
            OffsetLearnedPointList = new List<RobTarget>();
            OffsetApproachPointList = new List<RobTarget>();
            OffsetWithdrawPointList = new List<RobTarget>();
        }
		#endregion


        [XmlIgnore]
        public int LastApproachIndex
        {
            get
            {
                // Returns the index just before the first Process target; for example, Approach,
                // Approach, Process, Process, Withdraw gives 1. With no Process target after index
                // 0 the result is 0, the same as when index 1 holds the first Process target.
                for (int i = 0; i < _list.Count - 1; i++)
                {
                    MachiningTarget trtnext = _list[i + 1];
                    if (trtnext.TargetType == MachiningTargetType.Process)
                    {
                        return i;
                    }
                }
                return 0;
            }
        }

        [XmlIgnore]
        public int FirstWithdrawIndex
        {
            get
            {
                // Returns the first Withdraw index, for example 4 for Approach, Approach, Process,
                // Process, Withdraw, and 0 when no target is Withdraw.
                for (int i = 0; i < _list.Count; i++)
                {
                    MachiningTarget trtnext = _list[i];
                    if (trtnext.TargetType == MachiningTargetType.Withdraw)
                    {
                        return i;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Specify the start of Process targets.
        /// </summary>
        /// <param name="approachindex">inclusive</param>
        public void SegmentPath(int approachindex, int withdrawindex)
        {
            // Targets up to and including approachindex become Approach, and those strictly
            // between the two indexes become Process; for example, indexes 1 and 4 make targets 2
            // and 3 Process. Both indexes must be valid for the list, or the direct indexing
            // throws ArgumentOutOfRangeException.
            for (int i = 0; i < approachindex; i++)
            {
                _list[i].TargetType = MachiningTargetType.Approach;
            }
            _list[approachindex].TargetType = MachiningTargetType.Approach;
            for (int i = approachindex + 1; i < withdrawindex; i++)
            {
                _list[i].TargetType = MachiningTargetType.Process;
            }
            _list[withdrawindex].TargetType = MachiningTargetType.Withdraw;
            for (int i = withdrawindex + 1; i < _list.Count; i++)
            {
                _list[i].TargetType = MachiningTargetType.Withdraw;
            }
            _bInnerDirty = true;
        }
		private string _ExportedModuleName = string.Empty;
		/// <summary>
		/// Both export names return the path's own name. ExportedModuleName is stored separately
		/// and is not derived from them.
		/// </summary>
		public string GetExportPathName()
        {
			return _name;
        }
  		
		public string GetExportModuleName()
        {
			return _name;
        }

        /// <summary>
        /// The offset deltas and ExportedModuleName live only in memory and are not written to XML.
        /// </summary>
        private double _OffsetPathDeltaY;
        [XmlIgnore]
        public double OffsetPathDeltaY
        {
            get { return _OffsetPathDeltaY; }
            set { _OffsetPathDeltaY = value; }
        }
        private double _OffsetPathDeltaZ;
        [XmlIgnore]
        public double OffsetPathDeltaZ
        {
            get { return _OffsetPathDeltaZ; }
            set { _OffsetPathDeltaZ = value; }
        }
        [XmlIgnore]
        public string ExportedModuleName
        {
            get { return _ExportedModuleName; }
            set { _ExportedModuleName = value; }
        }
    }
}
