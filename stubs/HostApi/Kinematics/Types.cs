// Stand-in for the kinematics libraries: pose and joint interpolation, the inverse-kinematics solver and the coordinated-motion calculation.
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
    public partial class CKT_WatchDog { }
    public partial class CKT_KinematicsCollection { }
    public partial class CKT_Kinematics { public enum eKT_KinRole { eKT_KinRoleRobot, eKT_KinRoleObject } }
    public partial class CKT_ResultsCollection { }
    public partial class CKT_Calculation
    {
        public enum eKT_EventCaller { eKT_CallerCalculation }
        public enum eKT_EventReason { eKT_ReasonNoSolution, eKT_ReasonTimeOut }
        public delegate bool EventHandler_Warn(CKT_Calculation parent_calculation, eKT_EventCaller caller, eKT_EventReason reason, CKT_ResultsCollection results_collection);
    }
}
