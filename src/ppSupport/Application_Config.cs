/*
 * Plain settings holders with public fields and built-in defaults, each with an empty constructor
 * that keeps those defaults and a full constructor that overwrites every field. AliasDataTypes
 * resolves an alias type name to its base type by a case-insensitive linear scan of the
 * AliasDataTypeList it holds. AliasDataTypeList and TemplateNames are typed, add-only collections
 * over a private ArrayList, offering an indexer, Count, enumeration and CopyTo for ICollection. No
 * state is shared between the classes apart from the list reference AliasDataTypes is given.
 */
using DRAVEVIO.Robotics.Math;
using System;
using DRAVEVIO.Robotics.RobotStudio.Environment;
namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport {

    /// Information that is visible under the Help menu item – Application information in RobotStudio
    public class ApplicationInformation {

        /// Name of this AddIn. The name is visible in a list of installed AddIns in the RobotStudio options
        public string Name;
        /// Major version number of the visible version number
        public int Major;
        /// Minor version number of the visible version number
        public int Minor;
        /// Build version number of the visible version number
        public int Build;
        /// Revision version number of the visible version number
        public int Revision;

        /// <summary>
        /// Leaves Name null and all four version numbers at zero.
        /// </summary>
        public ApplicationInformation() { }
        /// <summary>
        /// Copies every argument into its field as given, with no range or null checks.
        /// </summary>
        public ApplicationInformation(string Name, int Major, int Minor, int Build, int Revision ) {

            this.Name = Name;
            this.Major = Major;
            this.Minor = Minor;
            this.Build = Build;
            this.Revision = Revision;
        }
    }
    
    /// This holds the Application default settings that you can set in PpRoot. Example of a setting could be the name prefix used when creating a generic Program & Target
    public class PpCreateDefaults {
     
        /// <summary>
        /// A JointTarget  prefix is the first part of the JointTarget name
        /// </summary>
        public string JointTargetPrefix = "jt";
        /// <summary>
        /// A Target's prefix is the first part of the Target name
        /// </summary>
        public string TargetPrefix = "p";
        /// <summary>
        /// A Generic Program's prefix is the first part of the Generic Program name
        /// </summary>
        public string PartPrefix = "Part_";
        /// <summary>
        /// When a path is created, this prefix is included in the path name
        /// </summary>
        public string PathPrefix = "Path_";
        /// <summary>
        /// The value used when, for instance, creating a Target at the desired offset from the previous Target
        /// </summary>
        public Vector3 TargetOffset = new Vector3(0, 0, 0);
        /// <summary>
        /// How far should a target's orientation be different from the previous Target when created
        /// </summary>
        public Vector3 TargetAngle = new Vector3(0, 0, 0);

        /// <summary>
        /// Keeps the initializer defaults, such as the "p" target prefix and zero offset and angle
        /// vectors.
        /// </summary>
        public PpCreateDefaults() { }
        /// <summary>
        /// Overwrites all six fields, so a null prefix argument is stored as null rather than
        /// falling back to the default.
        /// </summary>
        public PpCreateDefaults(string JointTargetPrefix, string TargetPrefix, string PartPrefix, string PathPrefix, Vector3 TargetOffset, Vector3 TargetAngle ) {

            this.JointTargetPrefix = JointTargetPrefix;
            this.TargetPrefix = TargetPrefix;
            this.PartPrefix = PartPrefix;
            this.PathPrefix = PathPrefix;
            this.TargetOffset = TargetOffset;
            this.TargetAngle = TargetAngle;
        }
    }
    /// Collecting the settings used when creating temporary object sizes
    public class PpTemporaryObjectSizes {

        /// Height of the tool object that is displayed when you select a tool from the Select Tool dialog box
        public double SelectToolHeight = 0.1;
        /// Height of the tool object that is displayed when you tell PowerPack to modify the current tool
        public double ModifyToolHeight = 0.08;
        /// Radius of the spheres displayed in front of a target mark
        public double SphereRadius = 0.004;     // Radius of spheres created in front of selected Target marks
        /// Size of a small frame when displaying the TCP
        public double RefFrame = 0.008;
        /// Size of a big frame when displaying the TCP
        public double BigRefFrame = 0.05;
        /// Length of the line when creating a feature line
        public double FeatureLine = 0.005;      // Length of lines resembling a feature line

        /// <summary>
        /// Keeps the initializer sizes, for instance 0.1 for SelectToolHeight and 0.004 for
        /// SphereRadius.
        /// </summary>
        public PpTemporaryObjectSizes() { }
        public PpTemporaryObjectSizes(double SelectToolHeight, double ModifyToolHeight, double SphereRadius, double RefFrame, double BigRefFrame, double FeatureLine ) {
            this.SelectToolHeight = SelectToolHeight;
            this.ModifyToolHeight = ModifyToolHeight;
            this.SphereRadius = SphereRadius;
            this.RefFrame = RefFrame;
            this.BigRefFrame = BigRefFrame;
            this.FeatureLine = FeatureLine;
        }
    }
    

    /// <summary>
    /// Keep track on alias data types used.
    /// </summary>
    public class AliasDataTypes {

        /// The list
        public AliasDataTypeList List = new AliasDataTypeList();

        public AliasDataTypes() { }
        /// <summary>
        /// Stores the caller's list reference itself, so later Adds on that list are seen by
        /// GetBaseDataType; a null list makes GetBaseDataType throw when it reads Count.
        /// </summary>
        public AliasDataTypes(AliasDataTypeList List) {

            this.List = List;
        }

        /// <summary>
        /// Get the Base Data Type of the given DatTyp.
        /// </summary>
        public string GetBaseDataType(string DataType) {
    
            // Scans in insertion order and returns on the first match, so when an alias appears
            // twice the earlier entry wins.
            for (int i = 0; i < List.Count; i++) {

                // Both sides are lowercased with the current culture before comparing, so "Speed"
                // matches an entry "speed"; a null argument or an entry with a null DataType
                // throws here.
                if (List[i].DataType.ToLower() == DataType.ToLower()) {
                    
                    // Example: with the entry ("speed", "num"), asking for "SPEED" returns "num",
                    // spelled as stored in the entry.
                    if (List[i].BaseDataType != null ) {

                        return List[i].BaseDataType;
                    }
                    // A matched entry without a base type returns the input unchanged, the same
                    // result as no match at all.
                    return DataType;
                }
            }
            return DataType;
        }
    }
    public class AliasDataTypeList: System.Collections.ICollection   {
    
        /// <summary>
        /// Untyped store; Add only accepts AliasDataType, which keeps the cast in the indexer
        /// valid.
        /// </summary>
        private System.Collections.ArrayList List = new System.Collections.ArrayList();
        
        public AliasDataType this[int index] {
            get {
                // An index outside 0 to Count-1 makes the ArrayList throw
                // ArgumentOutOfRangeException.
                return (AliasDataType) List[index];
            }
        }

        public void CopyTo(System.Array a, int index) {
            // Copies the stored entries into a, starting at position index of that array.
            List.CopyTo(a, index );
        }
        public int Count {
            get {
                return List.Count;
            }
        }
        /// <summary>
        /// Returns the wrapper itself as the lock object; with IsSynchronized false, callers must
        /// lock it themselves for use across threads.
        /// </summary>
        public object SyncRoot {	
            get {
                return this;
            }
        }
        public bool IsSynchronized {
            get {
                return false;
            }
        }
        /// <summary>
        /// Enumerates the inner ArrayList directly, so an Add during enumeration makes that
        /// enumerator throw when it next moves.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator() {
            return List.GetEnumerator();
        }
        /// <summary>
        /// Accepts null and duplicates; a null entry makes GetBaseDataType throw when it reads that
        /// entry's DataType.
        /// </summary>
        public void Add(AliasDataType NewAliasDataType) {
            List.Add( NewAliasDataType );
        }
    }
    /// <summary>
    /// One mapping from an alias name (DataType) to the type it stands for (BaseDataType).
    /// </summary>
    public class AliasDataType {
    
        public string DataType;
        public string BaseDataType;

        public AliasDataType() {}
        public AliasDataType(string DataType, string BaseDataType ) {

            this.DataType = DataType;
            this.BaseDataType = BaseDataType;
        }
    }
    /// <summary>
    /// Same add-only wrapper pattern as AliasDataTypeList, holding template name strings.
    /// </summary>
    public class TemplateNames : System.Collections.ICollection {
        public string this[int index] {
            get {
                // The cast holds because Add accepts only strings; a null name added earlier comes
                // back as null.
                return (string) List[index];
            }
        }
        public void CopyTo(System.Array a, int index) {
            List.CopyTo(a, index);
        }
        public int Count {
            get {
                return List.Count;
            }
        }
        public object SyncRoot {
            get {
                return this;
            }
        }
        public bool IsSynchronized {
            get {
                return false;
            }
        }
        public System.Collections.IEnumerator GetEnumerator() {
            return List.GetEnumerator();
        }
        public void Add(string NewTemplateName) {
            
            List.Add(NewTemplateName);
        }

        /// <summary>
        /// Although declared last, this initializer runs before any constructor, so the list is
        /// never null.
        /// </summary>
        private System.Collections.ArrayList List = new System.Collections.ArrayList();
    }
}
