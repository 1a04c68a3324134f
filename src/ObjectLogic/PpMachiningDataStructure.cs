/*
 * Models a machining job as plain data: a top-level structure ties a task name to a collection of
 * surfaces, calibration data and one chosen cycle, and each surface lists alternative cycles whose
 * paths are named procedures. Every collection is a thin typed wrapper over an ArrayList with no
 * locking, so callers that share one across threads must lock on its SyncRoot. A surface stores
 * its faces as XML holding each face's body, shell and face position within a named part.
 * SaveFaceList writes that XML, and GetAllFaces and IsValidSurface resolve it again against the
 * active station. Frames and PositionData build and hold orthonormal reference frames along a path
 * and can shift them along their x axes.
 */
using System;
using System.Collections;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
	/// <summary>
	/// Summary description for PpDataStructure.
	/// </summary>
	public class PpMachiningDataStructure
	{
		// name of the machining task currently used for this data structure
		public string TaskName;

		// description of the surface(s) to be machined
		public PpMachiningSurfaces MachiningSurfaces;

		// argument values for calibration
		public PpCalibDatas CalibDatas;

		// the solution chosen from those listed in the above description by (after) the optimization(s)
		public PpSolution Schedule;

		/// <summary>
		/// Leaves every field null; TaskName is never set by either constructor.
		/// </summary>
		public PpMachiningDataStructure(){}

		/// <summary>
		/// Stores the three references as given, so later edits to those collections show through
		/// this structure; the parameter named Sch becomes Schedule.
		/// </summary>
		public PpMachiningDataStructure(PpMachiningSurfaces MachiningSurfaces, PpSolution Sch, PpCalibDatas CalibDatas)
		{
			this.MachiningSurfaces = MachiningSurfaces;
			this.Schedule = Sch;
			this.CalibDatas = CalibDatas;
		}
	}

    /// <summary>
    /// Typed list of calibration data; IsSynchronized is false and SyncRoot is the wrapper itself,
    /// so concurrent users must lock on it.
    /// </summary>
    public class PpCalibDatas : ICollection
    {
        private ArrayList _CalibDataArray = new ArrayList();

        /// <summary>
        /// Read-only access; an index outside 0..Count-1 throws ArgumentOutOfRangeException from
        /// the ArrayList.
        /// </summary>
        public PpCalibData this[Int32 index]
        {
            get { return (PpCalibData)_CalibDataArray[index]; }
        }

        public void CopyTo(Array a, Int32 index)
        {
            _CalibDataArray.CopyTo(a, index);
        }

        public Int32 Count
        {
            get { return _CalibDataArray.Count; }
        }

        public Object SyncRoot
        {
            get { return this; }
        }

        public Boolean IsSynchronized
        {
            get { return false; }
        }

        public IEnumerator GetEnumerator()
        {
            return _CalibDataArray.GetEnumerator();
        }

        public void Add(PpCalibData newCalibData)
        {
            _CalibDataArray.Add(newCalibData);
        }

        public void Remove(PpCalibData oldCalibData)
        {
            // Removes only the first entry equal to the argument, by reference since PpCalibData
            // does not override Equals; an absent item is ignored.
            _CalibDataArray.Remove(oldCalibData);
        }
    }

    /// <summary>
    /// One named calibration set pairing target names with work object names; the two-argument
    /// constructor leaves CalibDataName null.
    /// </summary>
    public class PpCalibData
    {
        // the name of the calibration data
        public string CalibDataName;

        // the names of the target to be used when calibrating
        public PpCalibTargetNames TargetNames;

        public PpCalibWorkObjectNames WObjNames;

        public PpCalibData() { }

        public PpCalibData(PpCalibTargetNames targets, PpCalibWorkObjectNames WOBJs)
        {
            TargetNames = targets;
            WObjNames = WOBJs;
        }
    }

    /// <summary>
    /// Ordered list of target names; unlike the work object list its indexer can overwrite entries.
    /// </summary>
    public class PpCalibTargetNames : ICollection
    {

        private ArrayList _NameArray = new ArrayList();

        public string this[Int32 index]
        {
            get { return (string)_NameArray[index]; }
            // Replaces an existing slot only; the index must already be below Count, so new names
            // go through Add.
            set { _NameArray[index] = value; }
        }

        public void CopyTo(Array a, Int32 index)
        {
            _NameArray.CopyTo(a, index);
        }

        public Int32 Count
        {
            get { return _NameArray.Count; }
        }

        public Object SyncRoot
        {
            get { return this; }
        }

        public Boolean IsSynchronized
        {
            get { return false; }
        }

        public IEnumerator GetEnumerator()
        {
            return _NameArray.GetEnumerator();
        }

        public void Add(string newWorkObjectName)
        {
            _NameArray.Add(newWorkObjectName);
        }
    }

    /// <summary>
    /// Ordered list of work object names that only grows: there is no setter and no removal.
    /// </summary>
    public class PpCalibWorkObjectNames : ICollection
    {

        private ArrayList _NameArray = new ArrayList();

        public string this[Int32 index]
        {
            get { return (string)_NameArray[index]; }
        }

        public void CopyTo(Array a, Int32 index)
        {
            _NameArray.CopyTo(a, index);
        }

        public Int32 Count
        {
            get { return _NameArray.Count; }
        }

        public Object SyncRoot
        {
            get { return this; }
        }

        public Boolean IsSynchronized
        {
            get { return false; }
        }

        public IEnumerator GetEnumerator()
        {
            return _NameArray.GetEnumerator();
        }

        public void Add(string newWorkObjectName)
        {
            _NameArray.Add(newWorkObjectName);
        }
    }

    /// <summary>
    /// Collection of surfaces, reachable by position or by surface name.
    /// </summary>
    public class PpMachiningSurfaces : ICollection
    {
        private ArrayList _MachiningSurfaceArray = new ArrayList();

        public PpMachiningSurface this[Int32 index]
        {
            get { return (PpMachiningSurface)_MachiningSurfaceArray[index]; }
        }

        public PpMachiningSurface this[string name]
        {
            get
            {
                // Linear scan, so lookups cost time in proportion to Count.
                foreach (PpMachiningSurface MachSurf in _MachiningSurfaceArray)
                {
                    // Exact, case-sensitive comparison; Add does not reject duplicate names, so
                    // the first match in insertion order wins.
                    if (MachSurf.MachiningSurfaceName == name)
                        return MachSurf;
                }
                // Returns null for an unknown name rather than throwing, so callers must check the
                // result.
                return null;
            }
        }

        public void CopyTo(Array a, Int32 index)
        {
            _MachiningSurfaceArray.CopyTo(a, index);
        }


        public Int32 Count
        {
            get { return _MachiningSurfaceArray.Count; }
        }


        public Object SyncRoot
        {
            get { return this; }
        }


        public Boolean IsSynchronized
        {
            get { return false; }
        }
        public IEnumerator GetEnumerator()
        {
            return _MachiningSurfaceArray.GetEnumerator();
        }


        public void Add(PpMachiningSurface newPpMachiningSurface)
        {
            _MachiningSurfaceArray.Add(newPpMachiningSurface);
        }

        public void Remove(PpMachiningSurface item)
        {
            this._MachiningSurfaceArray.Remove(item);
        }
    }

    /// <summary>
    /// A named surface with its alternative cycles; its faces are kept by position inside a part,
    /// not as object references, so they can be stored as text and found again later.
    /// </summary>
    public class PpMachiningSurface
    {
        // the name of the surface
        public string MachiningSurfaceName;

        // the alternative machining cycles for this surface
        public PpSolutions Cycles;

        // list of the faces that form this machining surface.
        public string FaceList;

        public PpMachiningSurface() { }

        public PpMachiningSurface(PpSolutions PpCycles)
        {
            Cycles = PpCycles;
        }

        #region	codesnippet:75D25212-6DF8-43FE-A07E-22289AE45423

        /// <summary>
        /// Position of one face as indices into the part's bodies, that body's shells and that
        /// shell's faces; -1 marks an index that was not found.
        /// </summary>
        public class FaceDefinition
        {
            public Int32 BodyIndex = -1;
            public Int32 ShellIndex = -1;
            public Int32 FaceIndex = -1;
        }

        /// <summary>
        /// The XML-serialized form kept in FaceList: one part name plus an ordered list of face
        /// positions.
        /// </summary>
        public class SurfaceDefinition
        {
            public string PartName;
            public System.Collections.Generic.List<FaceDefinition> FaceList =
                new System.Collections.Generic.List<FaceDefinition>();
        }


        /// <summary>
        /// Save a set of faces from a single Part as a MachiningSurface
        /// </summary>
        /// <param name="faces">A set of faces to be saved</param>
        public void SaveFaceList(DRAVEVIO.Robotics.RobotStudio.Stations.Face[] faces)
        {
            // An empty array leaves FaceList unchanged.
            if (faces.Length > 0)
            {
                SurfaceDefinition surfaceDef = new SurfaceDefinition();
                // Walks face to shell to body to part; only the first face's part name is stored,
                // so every face passed in must belong to that same part.
                surfaceDef.PartName = faces[0].Parent.Parent.Parent.Name;
                foreach (DRAVEVIO.Robotics.RobotStudio.Stations.Face face in faces)
                {
                    FaceDefinition faceLocation = new FaceDefinition();
                    DRAVEVIO.Robotics.RobotStudio.Stations.Shell shell =
                        (face.Parent as DRAVEVIO.Robotics.RobotStudio.Stations.Shell);
                    DRAVEVIO.Robotics.RobotStudio.Stations.Body body =
                        (shell.Parent as DRAVEVIO.Robotics.RobotStudio.Stations.Body);
                    DRAVEVIO.Robotics.RobotStudio.Stations.Part part =
                        (body.Parent as DRAVEVIO.Robotics.RobotStudio.Stations.Part);

                    // Array.IndexOf yields -1 when an item is missing; for example, the third face
                    // of the first shell of the second body gives BodyIndex 1, ShellIndex 0,
                    // FaceIndex 2.
                    DRAVEVIO.Robotics.RobotStudio.Stations.Body[] bodies = part.Bodies.ToArray();
                    faceLocation.BodyIndex = System.Array.IndexOf(bodies, body);

                    DRAVEVIO.Robotics.RobotStudio.Stations.Shell[] shells = body.Shells.ToArray();
                    faceLocation.ShellIndex = System.Array.IndexOf(shells, shell);

                    DRAVEVIO.Robotics.RobotStudio.Stations.Face[] faces2 = shell.Faces.ToArray();
                    faceLocation.FaceIndex = System.Array.IndexOf(faces2, face);

                    surfaceDef.FaceList.Add(faceLocation);
                }

                // perform XML Serialization
                System.Xml.Serialization.XmlSerializer serializer =
                    new System.Xml.Serialization.XmlSerializer(typeof(SurfaceDefinition));
                System.Text.StringBuilder XMLString = new System.Text.StringBuilder();
                serializer.Serialize(new System.IO.StringWriter(XMLString), surfaceDef);
                // Overwrites any earlier definition; faces are kept in the order they were passed
                // in.
                FaceList = XMLString.ToString();
            }
        }

        /// <summary>
        /// Get all the faces from the selection
        /// </summary>
        /// <returns>Array of faces</returns>
        public DRAVEVIO.Robotics.RobotStudio.Stations.Face[] GetAllFaces()
        {
            // Reverses SaveFaceList: deserializes FaceList, finds the part by name in the active
            // station and follows the stored indices.
            System.Collections.Generic.List<DRAVEVIO.Robotics.RobotStudio.Stations.Face> Faces =
               new System.Collections.Generic.List<DRAVEVIO.Robotics.RobotStudio.Stations.Face>();
            System.Xml.Serialization.XmlSerializer serializer =
                new System.Xml.Serialization.XmlSerializer(typeof(SurfaceDefinition));
            // FaceList must hold XML written by SaveFaceList.
            System.IO.StringReader XMLString = new System.IO.StringReader(this.FaceList);
            SurfaceDefinition surfaceDef = serializer.Deserialize(XMLString) as SurfaceDefinition;
            // Expects the active project to be a Station.
            DRAVEVIO.Robotics.RobotStudio.Stations.Station station =
                DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject as DRAVEVIO.Robotics.RobotStudio.Stations.Station;
            DRAVEVIO.Robotics.RobotStudio.Stations.Part part =
                station.GraphicComponents[surfaceDef.PartName] as DRAVEVIO.Robotics.RobotStudio.Stations.Part;
            // A name that is absent or that names something other than a Part yields an empty
            // array instead of an error.
            if (part != null)
            {
                foreach (FaceDefinition faceLocation in surfaceDef.FaceList)
                {
                    // Resolves positions rather than identities, so if the part's bodies, shells
                    // or faces changed since saving, the same indices may pick different faces.
                    DRAVEVIO.Robotics.RobotStudio.Stations.Face face =
                        part.Bodies[faceLocation.BodyIndex].Shells[faceLocation.ShellIndex].Faces[faceLocation.FaceIndex];
                    // Keeps only faces that resolve, so the result can be shorter than the saved
                    // list; order follows the saved list.
                    if (face != null)
                    {
                        Faces.Add(face);
                    }
                }
            }
            return Faces.ToArray();
        }

        /// <summary>
        /// Tests if a selection is valid
        /// </summary>
        /// <returns>Whether the selection is valid or not</returns>
        public bool IsValidSurface()
        {
            // Checks only that the saved part name still refers to a Part in the active station;
            // the face indices are not checked. Any exception thrown while reading the saved
            // faces or during the lookup is turned into a false result.
            try
            {
                System.Xml.Serialization.XmlSerializer serializer =
                    new System.Xml.Serialization.XmlSerializer(typeof(SurfaceDefinition));
                System.IO.StringReader XMLString = new System.IO.StringReader(this.FaceList);
                SurfaceDefinition surfaceDef = serializer.Deserialize(XMLString) as SurfaceDefinition;
                DRAVEVIO.Robotics.RobotStudio.Stations.Station station =
                    DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject as DRAVEVIO.Robotics.RobotStudio.Stations.Station;
                if (station.GraphicComponents[surfaceDef.PartName] != null)
                {
                    DRAVEVIO.Robotics.RobotStudio.Stations.Part part =
                        station.GraphicComponents[surfaceDef.PartName] as DRAVEVIO.Robotics.RobotStudio.Stations.Part;
                    if (part != null)
                    {
                        return true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                string s = ex.Message;
                return false;
            }
            // Reached when the name is absent or refers to a component that is not a Part.
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Ordered list of solutions; used both as a surface's alternative cycles and, element by
    /// element, as candidates for the chosen Schedule.
    /// </summary>
    public class PpSolutions : ICollection
    {
        private ArrayList _CyclesArray = new ArrayList();

        public PpSolution this[Int32 index]
        {
            get { return (PpSolution)_CyclesArray[index]; }
        }

        public void CopyTo(Array a, Int32 index)
        {
            _CyclesArray.CopyTo(a, index);
        }


        public Int32 Count
        {
            get { return _CyclesArray.Count; }
        }

        public Object SyncRoot
        {
            get { return this; }
        }


        public Boolean IsSynchronized
        {
            get { return false; }
        }

        public IEnumerator GetEnumerator()
        {
            return _CyclesArray.GetEnumerator();
        }

        public void Add(PpSolution newPpCycle)
        {
            _CyclesArray.Add(newPpCycle);
        }

        public void Remove(PpSolution oldPpCycle)
        {
            _CyclesArray.Remove(oldPpCycle);
        }
    }

    /// <summary>
    /// One machining cycle: its name plus the alternative path procedure names that can carry it
    /// out.
    /// </summary>
    public class PpSolution
    {
        // the name of the machining cycle for the current surface
        public string Name;

        // the alternative names of the NCPROCs that implement the different solutions (movements) for this machining cycle
        public PpSolutionPathNames ProcNames;

        public PpSolution() { }

        public PpSolution(PpSolutionPathNames PpCycleProcNames)
        {
            ProcNames = PpCycleProcNames;
        }
    }

    /// <summary>
    /// Ordered list of path procedure names; unlike the other name lists it supports Remove and
    /// Clear.
    /// </summary>
    public class PpSolutionPathNames : ICollection
    {

        private ArrayList _NameArray = new ArrayList();

        public string this[Int32 index]
        {
            get { return (string)_NameArray[index]; }
        }

        public void CopyTo(Array a, Int32 index)
        {
            _NameArray.CopyTo(a, index);
        }

        public Int32 Count
        {
            get { return _NameArray.Count; }
        }

        public Object SyncRoot
        {
            get { return this; }
        }

        public Boolean IsSynchronized
        {
            get { return false; }
        }

        public IEnumerator GetEnumerator()
        {
            return _NameArray.GetEnumerator();
        }

        public void Add(string newPartProcName)
        {
            _NameArray.Add(newPartProcName);
        }

        /// <summary>
        /// Removes the first equal string (string equality is by value); an absent name is ignored.
        /// </summary>
        public void Remove(string oldPartProcName)
        {
            _NameArray.Remove(oldPartProcName);
        }

        public void Clear()
        {
            _NameArray.Clear();
        }
    }

    /// <summary>
    /// List of action instruction templates that can be ordered by Sort.
    /// </summary>
    public class PpActionInstructionTemplates : ICollection
    {
        private ArrayList TemplatesArray = new ArrayList();

        public PpActionInstructionTemplate this[Int32 index]
        {
            get { return (PpActionInstructionTemplate)TemplatesArray[index]; }
        }

        public void CopyTo(Array a, Int32 index)
        {
            TemplatesArray.CopyTo(a, index);
        }


        public Int32 Count
        {
            get { return TemplatesArray.Count; }
        }

        public Object SyncRoot
        {
            get { return this; }
        }


        public Boolean IsSynchronized
        {
            get { return false; }
        }

        public IEnumerator GetEnumerator()
        {
            return TemplatesArray.GetEnumerator();
        }

        public void Add(PpActionInstructionTemplate Template)
        {
            TemplatesArray.Add(Template);
        }

        /// <summary>
        /// ArrayList.Sort calls each element's CompareTo, so the order is by DescriptionName alone;
        /// the sort is not stable, so templates sharing a DescriptionName may come out in any
        /// order.
        /// </summary>
        public void Sort()
        {
            TemplatesArray.Sort();
        }
    }

    /// <summary>
    /// A template named by a description and a template name; both start as empty strings, never
    /// null, in the parameterless constructor.
    /// </summary>
    public class PpActionInstructionTemplate : System.IComparable
    {
        public string DescriptionName;
        public string TemplateName;

        public PpActionInstructionTemplate()
        {
            DescriptionName = string.Empty;
            TemplateName = string.Empty;
        }

        public PpActionInstructionTemplate(string DescriptionName, string TemplateName)
        {
            this.DescriptionName = DescriptionName;
            this.TemplateName = TemplateName;
        }

        /// <summary>
        /// Display text: DescriptionName "Drill" with TemplateName "Default" shows "Drill", while
        /// TemplateName "Fast" shows "Drill Fast".
        /// </summary>
        public override string ToString()
        {
            // The test ignores case, so "DEFAULT" and "default" both hide the template name.
            if (TemplateName.ToLower() == "default")
                return DescriptionName;
            else
                return DescriptionName + " " + TemplateName;
        }

        /// <summary>
        /// Orders by DescriptionName using culture-aware string comparison; TemplateName is
        /// ignored, so two templates differing only there compare as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is PpActionInstructionTemplate)
            {
                PpActionInstructionTemplate other = (PpActionInstructionTemplate)obj;
                return this.DescriptionName.CompareTo(other.DescriptionName);
            }
            // Also reached for a null argument, since the is test fails on null.
            throw new ArgumentException("object is not a PpActionInstructionTemplate");
        }
    }

    /// <summary>
    /// A class to store a collection of positions (Frames)
    /// </summary>
    public class PositionData
    {
        /// <summary>
        /// An enum used to decide the type of calculations to perform on the positions
        /// </summary>
        public enum eCalcMethod { FirstSegment, LastSegment };

        /// <summary>
        /// Holds Frames instances in insertion order; the index used here is the position along the
        /// path.
        /// </summary>
        private ArrayList DataArray = new ArrayList();

        /// <summary>
        /// Indexer for access to the FrameBefore, Frame and FrameAfter
        /// </summary>
        public Frames this[int index]
        {
            get
            {
                Frames pos = (Frames)DataArray[index];
                return pos;
            }
            // Replaces an existing entry; the index must be below Count.
            set
            {
                DataArray[index] = value;
            }
        }

        /// <summary>
        /// Returns the stored before-frame shifted along its own x axis by OffsetX; for example,
        /// with x axis (0,1,0) and OffsetX 5 the shift vector is (0,5,0).
        /// </summary>
        public DRAVEVIO.Robotics.Math.Matrix4 FrameBefore(int index, double OffsetX)
        {
            Frames pos = (Frames)DataArray[index];
            DRAVEVIO.Robotics.Math.Matrix4 T = pos.FrameBefore;
            // Builds the shift direction from the x column; the frames built in Frames have a unit
            // x column, so OffsetX acts as a distance.
            DRAVEVIO.Robotics.Math.Vector3 v = new DRAVEVIO.Robotics.Math.Vector3(T.x);
            T.Translate(v.Multiply(OffsetX));
            return T;
        }

        /// <summary>
        /// Same as FrameBefore but starts from the stored after-frame.
        /// </summary>
        public DRAVEVIO.Robotics.Math.Matrix4 FrameAfter(int index, double OffsetX)
        {
            Frames pos = (Frames)DataArray[index];
            DRAVEVIO.Robotics.Math.Matrix4 T = pos.FrameAfter;
            DRAVEVIO.Robotics.Math.Vector3 v = new DRAVEVIO.Robotics.Math.Vector3(T.x);
            T.Translate(v.Multiply(OffsetX));
            return T;
        }

        /// <summary>
        /// Add a Frames instance to the DataArray
        /// </summary>
        /// <param name="Positions">Frames instance to be added</param>
        public void Add(Frames Positions)
        {
            DataArray.Add(Positions);
        }

        /// <summary>
        /// Remove an instance from a position in the DataArray
        /// </summary>
        /// <param name="index">Index of the Frames instance in the DataArray</param>
        public void RemoveAt(int index)
        {
            // Later entries move down by one, so indices held by callers shift.
            DataArray.RemoveAt(index);
        }

        /// <summary>
        /// Get the number of entries in the DataArray
        /// </summary>
        public int Count
        {
            get { return DataArray.Count; }
        }

        /// <summary>
        /// Completely clear the DataArray
        /// </summary>
        public void Clear()
        {
            DataArray.Clear();
        }
    }

    /// <summary>
    /// This class is so far mostly a placeholder for the Frame Calculations
    /// </summary>
    public class Frames
    {
        /// <summary>
        /// Frame orientation just before, at and just after the target; the constructors either
        /// compute the three separately or make them all equal.
        /// </summary>
        public DRAVEVIO.Robotics.Math.Matrix4 FrameBefore;
        public DRAVEVIO.Robotics.Math.Matrix4 Frame;
        public DRAVEVIO.Robotics.Math.Matrix4 FrameAfter;
        public int InstructionType;  // move lin-ptp-circ
        public int MotionType;  // MoveJ
        public bool IsCircTarget;
        /// <summary>
        /// Assigned only by the single-frame constructor.
        /// </summary>
        public DRAVEVIO.Robotics.Math.Vector3 Curvature;

        // constructor
        public Frames()
        {
            // Starts with three default matrices; Curvature keeps its default value.
            this.FrameBefore = new DRAVEVIO.Robotics.Math.Matrix4();
            this.Frame = new DRAVEVIO.Robotics.Math.Matrix4();
            this.FrameAfter = new DRAVEVIO.Robotics.Math.Matrix4();
            this.InstructionType = 64;
            this.MotionType = (int)0x0001;
            this.IsCircTarget = false;
        }

        // single frame TP
        public Frames(DRAVEVIO.Robotics.Math.Matrix4 Frame, int InstructionType, int MotionType, bool IsCircTarget, DRAVEVIO.Robotics.Math.Vector3 curvature)
        {
            // A single known frame: before, at and after are the same matrix.
            this.InstructionType = InstructionType;
            this.MotionType = MotionType;
            this.IsCircTarget = IsCircTarget;
            this.FrameBefore = Frame;
            this.Frame = Frame;
            this.FrameAfter = Frame;
            Curvature = curvature;
        }

        // full reference frame available (circ motion)
        public Frames(DRAVEVIO.Robotics.Math.Vector3 Trans, DRAVEVIO.Robotics.Math.Vector3 PosBefore, DRAVEVIO.Robotics.Math.Vector3 PosAfter,
                      DRAVEVIO.Robotics.Math.Vector3 zv, int InstructionType, int MotionType, bool IsCircTarget)
        {
            // Full frame from neighbouring points: the before-frame's x axis follows the incoming
            // direction, the after-frame's x axis the outgoing one, and the middle frame's x axis
            // the average of the two.
            this.InstructionType = InstructionType;
            this.MotionType = MotionType;
            this.IsCircTarget = IsCircTarget;
            this.FrameBefore = RefFrameNegX(Trans, PosBefore, zv);
            this.Frame = RefFrameFrame(Trans, PosBefore, PosAfter, zv);
            this.FrameAfter = RefFramePosX(Trans, PosAfter, zv);
        }

        // fixed orientation frame available (joint motion)
        public Frames(DRAVEVIO.Robotics.Math.Vector3 Trans, DRAVEVIO.Robotics.Math.Vector3 PosX, DRAVEVIO.Robotics.Math.Vector3 zv, int CalcMethod,
                      int InstructionType, int MotionType, bool IsCircTarget)
        {
            // One frame from a single neighbouring point, copied into all three slots.
            this.InstructionType = InstructionType;
            this.MotionType = MotionType;
            this.IsCircTarget = IsCircTarget;
            // CalcMethod is an int holding an eCalcMethod value; FirstSegment aims x from Trans
            // toward PosX, LastSegment aims it from PosX toward Trans.
            switch (CalcMethod)
            {
                case (int)PositionData.eCalcMethod.FirstSegment:
                    this.FrameBefore = RefFramePosX(Trans, PosX, zv);
                    break;
                case (int)PositionData.eCalcMethod.LastSegment:
                    this.FrameBefore = RefFrameNegX(Trans, PosX, zv);
                    break;
                // Any other value behaves like FirstSegment.
                default:
                    this.FrameBefore = RefFramePosX(Trans, PosX, zv);
                    break;
            }
            this.Frame = this.FrameBefore;
            this.FrameAfter = this.FrameBefore;
        }

        // calculation methods for reference frame
        private static DRAVEVIO.Robotics.Math.Matrix4 RefFrameFrame(DRAVEVIO.Robotics.Math.Vector3 Trans, DRAVEVIO.Robotics.Math.Vector3 NegX, DRAVEVIO.Robotics.Math.Vector3 PosX,
                                                               DRAVEVIO.Robotics.Math.Vector3 zv)
        {
            // Example: NegX (0,0,0), Trans (1,0,0), PosX (1,1,0), zv (0,0,1) give outgoing
            // (0,1,0), incoming (1,0,0), x (0.707,0.707,0), y (-0.707,0.707,0), z (0,0,1).
            DRAVEVIO.Robotics.Math.Vector3 Xv = PosX - Trans;
            Xv.Normalize();
            DRAVEVIO.Robotics.Math.Vector3 Xva = Trans - NegX;
            Xva.Normalize();
            // The sum of the two unit directions bisects the corner; the incoming and outgoing
            // directions must not be exact opposites, or the sum is zero.
            Xv = Xv + Xva;
            Xv.Normalize();
            DRAVEVIO.Robotics.Math.Vector3 yv = zv;
            yv.Normalize();
            // y is perpendicular to both the hint zv and x; zv must not be parallel to x, or this
            // cross product is zero.
            yv = yv.Cross(Xv);
            yv.Normalize();
            // Recomputes z from x and y so the three axes are orthonormal and right-handed; z
            // stays as close to the hint zv as x allows.
            zv = Xv.Cross(yv);
            zv.Normalize();

            // Origin at Trans; the axis columns get w = 0 because they are directions, not points.
            return new DRAVEVIO.Robotics.Math.Matrix4(Trans)
            {
                x = new DRAVEVIO.Robotics.Math.Vector4(Xv, 0d),
                y = new DRAVEVIO.Robotics.Math.Vector4(yv, 0d),
                z = new DRAVEVIO.Robotics.Math.Vector4(zv, 0d)
            };
        }

        /// <summary>
        /// Same construction with x pointing from Trans toward PosX; Trans and PosX must differ.
        /// </summary>
        private static DRAVEVIO.Robotics.Math.Matrix4 RefFramePosX(DRAVEVIO.Robotics.Math.Vector3 Trans, DRAVEVIO.Robotics.Math.Vector3 PosX, DRAVEVIO.Robotics.Math.Vector3 zv)
        {
            DRAVEVIO.Robotics.Math.Vector3 Xv = PosX - Trans;
            Xv.Normalize();
            DRAVEVIO.Robotics.Math.Vector3 yv = zv;
            yv.Normalize();
            yv = yv.Cross(Xv);
            yv.Normalize();
            zv = Xv.Cross(yv);
            zv.Normalize();

            return new DRAVEVIO.Robotics.Math.Matrix4(Trans)
            {
                x = new DRAVEVIO.Robotics.Math.Vector4(Xv, 0d),
                y = new DRAVEVIO.Robotics.Math.Vector4(yv, 0d),
                z = new DRAVEVIO.Robotics.Math.Vector4(zv, 0d)
            };
        }

        /// <summary>
        /// Same construction with x pointing from NegX toward Trans, the direction of travel
        /// arriving at Trans.
        /// </summary>
        private static DRAVEVIO.Robotics.Math.Matrix4 RefFrameNegX(DRAVEVIO.Robotics.Math.Vector3 Trans, DRAVEVIO.Robotics.Math.Vector3 NegX, DRAVEVIO.Robotics.Math.Vector3 zv)
        {
            DRAVEVIO.Robotics.Math.Vector3 Xv = Trans - NegX;
            Xv.Normalize();
            DRAVEVIO.Robotics.Math.Vector3 yv = zv;
            yv.Normalize();
            yv = yv.Cross(Xv);
            yv.Normalize();
            zv = Xv.Cross(yv);
            zv.Normalize();

            return new DRAVEVIO.Robotics.Math.Matrix4(Trans)
            {
                x = new DRAVEVIO.Robotics.Math.Vector4(Xv, 0d),
                y = new DRAVEVIO.Robotics.Math.Vector4(yv, 0d),
                z = new DRAVEVIO.Robotics.Math.Vector4(zv, 0d)
            };
        }
    }
}
