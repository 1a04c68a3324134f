// Stand-in for the host's API: the kinematics libraries.
// Type declarations; members live beside them in this folder.

namespace QualeLia.AdditionalTools
{
    public partial class CKT_IPOMatrix { }
    public partial class CKT_IPOJoint { }
    public partial class CKT_KinSolver { }
    public partial class CKT_Tools { }
}

namespace QualeLia.MultiMove.API
{
    public partial class CKT_QualeLia { }
}

namespace KIRTech.MultiMove.API
{
    public partial class CKT_KIRTech { }
    public partial class CKT_Kinematics { }
    public partial class CKT_ResultsCollection { }
    public partial class CKT_Calculation { public enum eKT_EventCaller { } public enum eKT_EventReason { } }
}
