namespace DRAVEVIO.Robotics.RSPP.Machining.Properties {
    /// <summary>
    ///   Represents a strongly typed resource class.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string _Blank {
            get {
                return ResourceManager.GetString("_Blank", resourceCulture);
            }
        }
        
        internal static string _COMPLETELY {
            get {
                return ResourceManager.GetString("_COMPLETELY", resourceCulture);
            }
        }
        
        internal static string _FAILED {
            get {
                return ResourceManager.GetString("_FAILED", resourceCulture);
            }
        }
        
        internal static string _SUCCEED {
            get {
                return ResourceManager.GetString("_SUCCEED", resourceCulture);
            }
        }
        
        internal static string ABOUT_About {
            get {
                return ResourceManager.GetString("ABOUT_About", resourceCulture);
            }
        }
        
        internal static string ABOUT_LICENSE_DATE {
            get {
                return ResourceManager.GetString("ABOUT_LICENSE_DATE", resourceCulture);
            }
        }
        
        internal static string ABOUT_Version {
            get {
                return ResourceManager.GetString("ABOUT_Version", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap AboutRSPP {
            get {
                object obj = ResourceManager.GetObject("AboutRSPP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AlongEdge_AddEdge {
            get {
                return ResourceManager.GetString("AlongEdge_AddEdge", resourceCulture);
            }
        }
        
        internal static string AlongEdge_ClearAllPoints {
            get {
                return ResourceManager.GetString("AlongEdge_ClearAllPoints", resourceCulture);
            }
        }
        
        internal static string AlongEdge_EdgeList {
            get {
                return ResourceManager.GetString("AlongEdge_EdgeList", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ArrowDown {
            get {
                object obj = ResourceManager.GetObject("ArrowDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ArrowLeft {
            get {
                object obj = ResourceManager.GetObject("ArrowLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ArrowRight {
            get {
                object obj = ResourceManager.GetObject("ArrowRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ArrowUp {
            get {
                object obj = ResourceManager.GetObject("ArrowUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string BROWSER_ClearSchedItems {
            get {
                return ResourceManager.GetString("BROWSER_ClearSchedItems", resourceCulture);
            }
        }
        
        internal static string BRW_NODE_APPROACH_DEPART_TEMPLATES {
            get {
                return ResourceManager.GetString("BRW_NODE_APPROACH_DEPART_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string BRW_NODE_APPROACH_TARGET {
            get {
                return ResourceManager.GetString("BRW_NODE_APPROACH_TARGET", resourceCulture);
            }
        }
        
        internal static string BRW_NODE_APPROACH_TARGETS {
            get {
                return ResourceManager.GetString("BRW_NODE_APPROACH_TARGETS", resourceCulture);
            }
        }
        
        internal static string BRW_NODE_CALIBRATIONS {
            get {
                return ResourceManager.GetString("BRW_NODE_CALIBRATIONS", resourceCulture);
            }
        }
        
        internal static string BRW_NODE_DEPART_TARGET {
            get {
                return ResourceManager.GetString("BRW_NODE_DEPART_TARGET", resourceCulture);
            }
        }
        
        internal static string BRW_NODE_DEPART_TARGETS {
            get {
                return ResourceManager.GetString("BRW_NODE_DEPART_TARGETS", resourceCulture);
            }
        }
        
        internal static string BRW_NODE_PATH_GENERATION_SETTINGS_TEMPLATES {
            get {
                return ResourceManager.GetString("BRW_NODE_PATH_GENERATION_SETTINGS_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string BRW_NODE_PROCESS_TEMPLATES {
            get {
                return ResourceManager.GetString("BRW_NODE_PROCESS_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string BRW_NODE_SCHEDULE {
            get {
                return ResourceManager.GetString("BRW_NODE_SCHEDULE", resourceCulture);
            }
        }
        
        internal static string BRW_NODE_SURFACES {
            get {
                return ResourceManager.GetString("BRW_NODE_SURFACES", resourceCulture);
            }
        }
        
        internal static string BRW_NODE_TEMPLATES {
            get {
                return ResourceManager.GetString("BRW_NODE_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_APPROACH_DEPART_TEMPLATES_CREATE {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_APPROACH_DEPART_TEMPLATES_CREATE", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_APPROACH_TARGETS_ADD_TARGET {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_APPROACH_TARGETS_ADD_TARGET", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_CALIBRATIONS_ADJUST_WORKOBJECT {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_CALIBRATIONS_ADJUST_WORKOBJECT", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_DELETE {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_DELETE", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_DEPART_TARGETS_ADD_TARGET {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_DEPART_TARGETS_ADD_TARGET", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_EXPORT {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_EXPORT", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_EXPORT_APPROACHDEPART_TMPL_FORM {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_EXPORT_APPROACHDEPART_TMPL_FORM", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_EXPORT_PATHGENERATIONSETTING_TMPL_FORM {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_EXPORT_PATHGENERATIONSETTING_TMPL_FORM", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_EXPORT_PROC_TMPL_FORM {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_EXPORT_PROC_TMPL_FORM", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_IMPORT {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_IMPORT", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_IMPORT_APPROACHDEPART_TMPL_FORM {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_IMPORT_APPROACHDEPART_TMPL_FORM", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_IMPORT_PATHGENERATIONSETTING_TMPL_FORM {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_IMPORT_PATHGENERATIONSETTING_TMPL_FORM", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_IMPORT_PROC_TMPL_FORM {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_IMPORT_PROC_TMPL_FORM", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_PATH_CLOSE {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_PATH_CLOSE", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_PATH_CONFIGURATION {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_PATH_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_PATH_HIDE {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_PATH_HIDE", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_PATH_OPEN {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_PATH_OPEN", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_PATH_REVERSE {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_PATH_REVERSE", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_PATH_SHOW {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_PATH_SHOW", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_PROCESS_TEMPLATES_COPY {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_PROCESS_TEMPLATES_COPY", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_PROPERTIES {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_REMOVE {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_REMOVE", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_RENAME {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_RENAME", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_ROBOT_CLEAN_VC {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_ROBOT_CLEAN_VC", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_ROBOT_REFRESH {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_ROBOT_REFRESH", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_ROBOT_SET_ENTRY_POINT_TO_MAIN {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_ROBOT_SET_ENTRY_POINT_TO_MAIN", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_ROBOT_SYNC_TO_VC {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_ROBOT_SYNC_TO_VC", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_SCHEDULE_CLEARALL_ITEMS {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_SCHEDULE_CLEARALL_ITEMS", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_SCHEDULESOLUTION_MOVEDOWN {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_SCHEDULESOLUTION_MOVEDOWN", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_SCHEDULESOLUTION_MOVEUP {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_SCHEDULESOLUTION_MOVEUP", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_SET_ENTRY_POINT_TO_MAIN {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_SET_ENTRY_POINT_TO_MAIN", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_SOLUTION_CLOSE {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_SOLUTION_CLOSE", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_SOLUTION_CONFIGURATION {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_SOLUTION_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_SOLUTION_HIDE_ALL_PATHS {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_SOLUTION_HIDE_ALL_PATHS", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_SOLUTION_OPEN {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_SOLUTION_OPEN", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_SOLUTION_REVERSE {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_SOLUTION_REVERSE", resourceCulture);
            }
        }
        
        internal static string BRW_POPUPMENU_SOLUTION_SHOW_ALL_PATHS {
            get {
                return ResourceManager.GetString("BRW_POPUPMENU_SOLUTION_SHOW_ALL_PATHS", resourceCulture);
            }
        }
        
        internal static string BTN_ADD {
            get {
                return ResourceManager.GetString("BTN_ADD", resourceCulture);
            }
        }
        
        internal static string BTN_APPLY {
            get {
                return ResourceManager.GetString("BTN_APPLY", resourceCulture);
            }
        }
        
        internal static string BTN_BACK {
            get {
                return ResourceManager.GetString("BTN_BACK", resourceCulture);
            }
        }
        
        internal static string BTN_CANCEL {
            get {
                return ResourceManager.GetString("BTN_CANCEL", resourceCulture);
            }
        }
        
        internal static string BTN_CLEAR {
            get {
                return ResourceManager.GetString("BTN_CLEAR", resourceCulture);
            }
        }
        
        internal static string BTN_CLOSE {
            get {
                return ResourceManager.GetString("BTN_CLOSE", resourceCulture);
            }
        }
        
        internal static string BTN_CREATE {
            get {
                return ResourceManager.GetString("BTN_CREATE", resourceCulture);
            }
        }
        
        internal static string BTN_FINISH {
            get {
                return ResourceManager.GetString("BTN_FINISH", resourceCulture);
            }
        }
        
        internal static string BTN_MODIFY {
            get {
                return ResourceManager.GetString("BTN_MODIFY", resourceCulture);
            }
        }
        
        internal static string BTN_NEXT {
            get {
                return ResourceManager.GetString("BTN_NEXT", resourceCulture);
            }
        }
        
        internal static string BTN_OK {
            get {
                return ResourceManager.GetString("BTN_OK", resourceCulture);
            }
        }
        
        internal static string BTN_PRESENT {
            get {
                return ResourceManager.GetString("BTN_PRESENT", resourceCulture);
            }
        }
        
        internal static string BTN_SYNC_TO_STATION {
            get {
                return ResourceManager.GetString("BTN_SYNC_TO_STATION", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_AlongFaceNormal {
            get {
                return ResourceManager.GetString("CircumRotatePC_AlongFaceNormal", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_AlongGlobalAxisX {
            get {
                return ResourceManager.GetString("CircumRotatePC_AlongGlobalAxisX", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_AlongGlobalAxisY {
            get {
                return ResourceManager.GetString("CircumRotatePC_AlongGlobalAxisY", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_AlongGlobalAxisZ {
            get {
                return ResourceManager.GetString("CircumRotatePC_AlongGlobalAxisZ", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_AlongLocalAxisX {
            get {
                return ResourceManager.GetString("CircumRotatePC_AlongLocalAxisX", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_AlongLocalAxisY {
            get {
                return ResourceManager.GetString("CircumRotatePC_AlongLocalAxisY", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_AlongLocalAxisZ {
            get {
                return ResourceManager.GetString("CircumRotatePC_AlongLocalAxisZ", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_AlongUCSAxisX {
            get {
                return ResourceManager.GetString("CircumRotatePC_AlongUCSAxisX", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_AlongUCSAxisY {
            get {
                return ResourceManager.GetString("CircumRotatePC_AlongUCSAxisY", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_AlongUCSAxisZ {
            get {
                return ResourceManager.GetString("CircumRotatePC_AlongUCSAxisZ", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_AxisPointLable {
            get {
                return ResourceManager.GetString("CircumRotatePC_AxisPointLable", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_DirectionBox {
            get {
                return ResourceManager.GetString("CircumRotatePC_DirectionBox", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_EnableModifyDirection {
            get {
                return ResourceManager.GetString("CircumRotatePC_EnableModifyDirection", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_RadiusLable {
            get {
                return ResourceManager.GetString("CircumRotatePC_RadiusLable", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_RotateXLable {
            get {
                return ResourceManager.GetString("CircumRotatePC_RotateXLable", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_RotateYLable {
            get {
                return ResourceManager.GetString("CircumRotatePC_RotateYLable", resourceCulture);
            }
        }
        
        internal static string CircumRotatePC_SelDirectionAs {
            get {
                return ResourceManager.GetString("CircumRotatePC_SelDirectionAs", resourceCulture);
            }
        }
        
        internal static string CREATE_NEW_GEN_DATA {
            get {
                return ResourceManager.GetString("CREATE_NEW_GEN_DATA", resourceCulture);
            }
        }
        
        internal static string CREATEMS_AddNew {
            get {
                return ResourceManager.GetString("CREATEMS_AddNew", resourceCulture);
            }
        }
        
        internal static string CREATEMS_CreateMachiningSurface {
            get {
                return ResourceManager.GetString("CREATEMS_CreateMachiningSurface", resourceCulture);
            }
        }
        
        internal static string CREATEMS_MenuExamine {
            get {
                return ResourceManager.GetString("CREATEMS_MenuExamine", resourceCulture);
            }
        }
        
        internal static string CREATEMS_MenuRemove {
            get {
                return ResourceManager.GetString("CREATEMS_MenuRemove", resourceCulture);
            }
        }
        
        internal static string CustomizedFLPC_ClearAllPoints {
            get {
                return ResourceManager.GetString("CustomizedFLPC_ClearAllPoints", resourceCulture);
            }
        }
        
        internal static string CustomizedFLPC_FeatureLineAddPoint {
            get {
                return ResourceManager.GetString("CustomizedFLPC_FeatureLineAddPoint", resourceCulture);
            }
        }
        
        internal static string CustomizedFLPC_FeatureLinePoints {
            get {
                return ResourceManager.GetString("CustomizedFLPC_FeatureLinePoints", resourceCulture);
            }
        }
        
        internal static string CustomizedFLPC_IsLoop {
            get {
                return ResourceManager.GetString("CustomizedFLPC_IsLoop", resourceCulture);
            }
        }
        
        internal static string CustomizedFLPC_IsSpline {
            get {
                return ResourceManager.GetString("CustomizedFLPC_IsSpline", resourceCulture);
            }
        }
        
        internal static string CustomizedFLPC_MenuRemove {
            get {
                return ResourceManager.GetString("CustomizedFLPC_MenuRemove", resourceCulture);
            }
        }
        
        internal static string CustomizedPoints_ClearAllPoints {
            get {
                return ResourceManager.GetString("CustomizedPoints_ClearAllPoints", resourceCulture);
            }
        }
        
        internal static string CustomizedPoints_FeatureLineAddPoint {
            get {
                return ResourceManager.GetString("CustomizedPoints_FeatureLineAddPoint", resourceCulture);
            }
        }
        
        internal static string CustomizedPoints_FeatureLinePoints {
            get {
                return ResourceManager.GetString("CustomizedPoints_FeatureLinePoints", resourceCulture);
            }
        }
        
        internal static string CustomizedPoints_IsLoop {
            get {
                return ResourceManager.GetString("CustomizedPoints_IsLoop", resourceCulture);
            }
        }
        
        internal static string CustomizedPoints_IsSpline {
            get {
                return ResourceManager.GetString("CustomizedPoints_IsSpline", resourceCulture);
            }
        }
        
        internal static string CustomizedPoints_MenuRemove {
            get {
                return ResourceManager.GetString("CustomizedPoints_MenuRemove", resourceCulture);
            }
        }
        
        internal static string DEFAULT_NEWPATH_PRE_FIX {
            get {
                return ResourceManager.GetString("DEFAULT_NEWPATH_PRE_FIX", resourceCulture);
            }
        }
        
        internal static string DEFAULT_WELD_PRE_FIX {
            get {
                return ResourceManager.GetString("DEFAULT_WELD_PRE_FIX", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Delete {
            get {
                object obj = ResourceManager.GetObject("Delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DIR_NAME_ADDINS {
            get {
                return ResourceManager.GetString("DIR_NAME_ADDINS", resourceCulture);
            }
        }
        
        internal static string DIR_NAME_MACHINING {
            get {
                return ResourceManager.GetString("DIR_NAME_MACHINING", resourceCulture);
            }
        }
        
        internal static string DIR_NAME_MACHINING_64 {
            get {
                return ResourceManager.GetString("DIR_NAME_MACHINING_64", resourceCulture);
            }
        }
        
        internal static string E_MachiningInfoPageTitle {
            get {
                return ResourceManager.GetString("E_MachiningInfoPageTitle", resourceCulture);
            }
        }
        
        internal static string E_OtherInfoPageTitle {
            get {
                return ResourceManager.GetString("E_OtherInfoPageTitle", resourceCulture);
            }
        }
        
        internal static string E_PatternInfoPageTitle {
            get {
                return ResourceManager.GetString("E_PatternInfoPageTitle", resourceCulture);
            }
        }
        
        internal static string E_ToolAndWorkObjectInfoPageTitle {
            get {
                return ResourceManager.GetString("E_ToolAndWorkObjectInfoPageTitle", resourceCulture);
            }
        }
        
        internal static byte[] editpick {
            get {
                object obj = ResourceManager.GetObject("editpick", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string EXCEPTION_INVALID_NAME {
            get {
                return ResourceManager.GetString("EXCEPTION_INVALID_NAME", resourceCulture);
            }
        }
        
        internal static string FCExport_ExportFailure {
            get {
                return ResourceManager.GetString("FCExport_ExportFailure", resourceCulture);
            }
        }
        
        internal static string FCPARAM_DampingTuneBadValue {
            get {
                return ResourceManager.GetString("FCPARAM_DampingTuneBadValue", resourceCulture);
            }
        }
        
        internal static string FCPARAM_DampingTuneLabel {
            get {
                return ResourceManager.GetString("FCPARAM_DampingTuneLabel", resourceCulture);
            }
        }
        
        internal static string FCPARAM_FFRPath {
            get {
                return ResourceManager.GetString("FCPARAM_FFRPath", resourceCulture);
            }
        }
        
        internal static string FCPARAM_FFRTool {
            get {
                return ResourceManager.GetString("FCPARAM_FFRTool", resourceCulture);
            }
        }
        
        internal static string FCPARAM_FFRWObj {
            get {
                return ResourceManager.GetString("FCPARAM_FFRWObj", resourceCulture);
            }
        }
        
        internal static string FCPARAM_ForceBadValue {
            get {
                return ResourceManager.GetString("FCPARAM_ForceBadValue", resourceCulture);
            }
        }
        
        internal static string FCPARAM_ForceChangeBadValue {
            get {
                return ResourceManager.GetString("FCPARAM_ForceChangeBadValue", resourceCulture);
            }
        }
        
        internal static string FCPARAM_ForceChangeLabel {
            get {
                return ResourceManager.GetString("FCPARAM_ForceChangeLabel", resourceCulture);
            }
        }
        
        internal static string FCPARAM_ForceFrameRefLabel {
            get {
                return ResourceManager.GetString("FCPARAM_ForceFrameRefLabel", resourceCulture);
            }
        }
        
        internal static string FCPARAM_ForceLabel {
            get {
                return ResourceManager.GetString("FCPARAM_ForceLabel", resourceCulture);
            }
        }
        
        internal static string FCPARAM_ForceThresholdBadValue {
            get {
                return ResourceManager.GetString("FCPARAM_ForceThresholdBadValue", resourceCulture);
            }
        }
        
        internal static string FCPARAM_ForceThresholdLabel {
            get {
                return ResourceManager.GetString("FCPARAM_ForceThresholdLabel", resourceCulture);
            }
        }
        
        internal static string FCPARAM_FXBadValue {
            get {
                return ResourceManager.GetString("FCPARAM_FXBadValue", resourceCulture);
            }
        }
        
        internal static string FCPARAM_FXLabel {
            get {
                return ResourceManager.GetString("FCPARAM_FXLabel", resourceCulture);
            }
        }
        
        internal static string FCPARAM_FXYZNotAll0 {
            get {
                return ResourceManager.GetString("FCPARAM_FXYZNotAll0", resourceCulture);
            }
        }
        
        internal static string FCPARAM_FYBadValue {
            get {
                return ResourceManager.GetString("FCPARAM_FYBadValue", resourceCulture);
            }
        }
        
        internal static string FCPARAM_FYLabel {
            get {
                return ResourceManager.GetString("FCPARAM_FYLabel", resourceCulture);
            }
        }
        
        internal static string FCPARAM_FZBadValue {
            get {
                return ResourceManager.GetString("FCPARAM_FZBadValue", resourceCulture);
            }
        }
        
        internal static string FCPARAM_FZLabel {
            get {
                return ResourceManager.GetString("FCPARAM_FZLabel", resourceCulture);
            }
        }
        
        internal static string FCPARAM_TimeOutBadValue {
            get {
                return ResourceManager.GetString("FCPARAM_TimeOutBadValue", resourceCulture);
            }
        }
        
        internal static string FCPARAM_TimeOutLabel {
            get {
                return ResourceManager.GetString("FCPARAM_TimeOutLabel", resourceCulture);
            }
        }
        
        internal static string FCPARAM_UseSpdFFWLabel {
            get {
                return ResourceManager.GetString("FCPARAM_UseSpdFFWLabel", resourceCulture);
            }
        }
        
        internal static string FCPARAM_ZeroContactValueBadValue {
            get {
                return ResourceManager.GetString("FCPARAM_ZeroContactValueBadValue", resourceCulture);
            }
        }
        
        internal static string FCPARAM_ZeroContactValuelabel {
            get {
                return ResourceManager.GetString("FCPARAM_ZeroContactValuelabel", resourceCulture);
            }
        }
        
        internal static byte[] FILE_CALIBRATION_MODULE {
            get {
                object obj = ResourceManager.GetObject("FILE_CALIBRATION_MODULE", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string FUNCTION_DISABLED {
            get {
                return ResourceManager.GetString("FUNCTION_DISABLED", resourceCulture);
            }
        }
        
        internal static string FUNCTION_ENABLED {
            get {
                return ResourceManager.GetString("FUNCTION_ENABLED", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap GapEmptyPart200 {
            get {
                object obj = ResourceManager.GetObject("GapEmptyPart200", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string LABEL_TEXT_ANGLE_CLEARDIST_SPIN {
            get {
                return ResourceManager.GetString("LABEL_TEXT_ANGLE_CLEARDIST_SPIN", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_ANGLE_XYS {
            get {
                return ResourceManager.GetString("LABEL_TEXT_ANGLE_XYS", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_AUTO_OK {
            get {
                return ResourceManager.GetString("LABEL_TEXT_AUTO_OK", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_DATA_INPUT {
            get {
                return ResourceManager.GetString("LABEL_TEXT_DATA_INPUT", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_FROM {
            get {
                return ResourceManager.GetString("LABEL_TEXT_FROM", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_LINK_TO_REFERENCE {
            get {
                return ResourceManager.GetString("LABEL_TEXT_LINK_TO_REFERENCE", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_LINK_TO_TARGET {
            get {
                return ResourceManager.GetString("LABEL_TEXT_LINK_TO_TARGET", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_OFFSET {
            get {
                return ResourceManager.GetString("LABEL_TEXT_OFFSET", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_OFFSET_XYZ {
            get {
                return ResourceManager.GetString("LABEL_TEXT_OFFSET_XYZ", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_POSITION {
            get {
                return ResourceManager.GetString("LABEL_TEXT_POSITION", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_REFERENCE {
            get {
                return ResourceManager.GetString("LABEL_TEXT_REFERENCE", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_ROTATE_WORKING_POINT {
            get {
                return ResourceManager.GetString("LABEL_TEXT_ROTATE_WORKING_POINT", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_ROTATION {
            get {
                return ResourceManager.GetString("LABEL_TEXT_ROTATION", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_SEARCH_TEMPLATE {
            get {
                return ResourceManager.GetString("LABEL_TEXT_SEARCH_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_TARGET {
            get {
                return ResourceManager.GetString("LABEL_TEXT_TARGET", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_TARGET_REFERENCE {
            get {
                return ResourceManager.GetString("LABEL_TEXT_TARGET_REFERENCE", resourceCulture);
            }
        }
        
        internal static string LABEL_TEXT_TO {
            get {
                return ResourceManager.GetString("LABEL_TEXT_TO", resourceCulture);
            }
        }
        
        internal static string MACHINING_RIBBON_TAB_NAME {
            get {
                return ResourceManager.GetString("MACHINING_RIBBON_TAB_NAME", resourceCulture);
            }
        }
        
        internal static string ModifyApplyNewAppDepTemp_Title {
            get {
                return ResourceManager.GetString("ModifyApplyNewAppDepTemp_Title", resourceCulture);
            }
        }
        
        internal static string ModifyForce_SetForceLabel {
            get {
                return ResourceManager.GetString("ModifyForce_SetForceLabel", resourceCulture);
            }
        }
        
        internal static string ModifyForce_Title {
            get {
                return ResourceManager.GetString("ModifyForce_Title", resourceCulture);
            }
        }
        
        internal static string ModifyProcTemp_NoProcTemplate {
            get {
                return ResourceManager.GetString("ModifyProcTemp_NoProcTemplate", resourceCulture);
            }
        }
        
        internal static string ModifyProcTemp_Title {
            get {
                return ResourceManager.GetString("ModifyProcTemp_Title", resourceCulture);
            }
        }
        
        internal static string ModifySpeed_OptimizeViaSpeed {
            get {
                return ResourceManager.GetString("ModifySpeed_OptimizeViaSpeed", resourceCulture);
            }
        }
        
        internal static string ModifySpeed_SetAirSpeedLabel {
            get {
                return ResourceManager.GetString("ModifySpeed_SetAirSpeedLabel", resourceCulture);
            }
        }
        
        internal static string ModifySpeed_SetApproachSpeedLabel {
            get {
                return ResourceManager.GetString("ModifySpeed_SetApproachSpeedLabel", resourceCulture);
            }
        }
        
        internal static string ModifySpeed_SetDepartSpeedLabel {
            get {
                return ResourceManager.GetString("ModifySpeed_SetDepartSpeedLabel", resourceCulture);
            }
        }
        
        internal static string ModifySpeed_SetEndSpeedLabel {
            get {
                return ResourceManager.GetString("ModifySpeed_SetEndSpeedLabel", resourceCulture);
            }
        }
        
        internal static string ModifySpeed_SetOtherSpeedLabel {
            get {
                return ResourceManager.GetString("ModifySpeed_SetOtherSpeedLabel", resourceCulture);
            }
        }
        
        internal static string ModifySpeed_SetStartSpeedLabel {
            get {
                return ResourceManager.GetString("ModifySpeed_SetStartSpeedLabel", resourceCulture);
            }
        }
        
        internal static string ModifySpeed_SetViaSpeedLabel {
            get {
                return ResourceManager.GetString("ModifySpeed_SetViaSpeedLabel", resourceCulture);
            }
        }
        
        internal static string ModifySpeed_Title {
            get {
                return ResourceManager.GetString("ModifySpeed_Title", resourceCulture);
            }
        }
        
        internal static string ModifyToolCompensation_SetToolCompensationLabel {
            get {
                return ResourceManager.GetString("ModifyToolCompensation_SetToolCompensationLabel", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap MoveDownArrow {
            get {
                object obj = ResourceManager.GetObject("MoveDownArrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MoveUpArrow {
            get {
                object obj = ResourceManager.GetObject("MoveUpArrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string MSG_APPROACH_DEPARTING {
            get {
                return ResourceManager.GetString("MSG_APPROACH_DEPARTING", resourceCulture);
            }
        }
        
        internal static string MSG_AutoSelectedEdges {
            get {
                return ResourceManager.GetString("MSG_AutoSelectedEdges", resourceCulture);
            }
        }
        
        internal static string MSG_CAN_NOT_BE_CIRCULAR {
            get {
                return ResourceManager.GetString("MSG_CAN_NOT_BE_CIRCULAR", resourceCulture);
            }
        }
        
        internal static string MSG_CHECK_REACH_FAILED {
            get {
                return ResourceManager.GetString("MSG_CHECK_REACH_FAILED", resourceCulture);
            }
        }
        
        internal static string MSG_CLEAR_SCHEDULE {
            get {
                return ResourceManager.GetString("MSG_CLEAR_SCHEDULE", resourceCulture);
            }
        }
        
        internal static string MSG_ClearAllSelectedEdges {
            get {
                return ResourceManager.GetString("MSG_ClearAllSelectedEdges", resourceCulture);
            }
        }
        
        internal static string MSG_ClearAllSelectedFaces {
            get {
                return ResourceManager.GetString("MSG_ClearAllSelectedFaces", resourceCulture);
            }
        }
        
        internal static string MSG_ClearAllSelectedPoints {
            get {
                return ResourceManager.GetString("MSG_ClearAllSelectedPoints", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE {
            get {
                return ResourceManager.GetString("MSG_DELETE", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_ACTION_ITEM {
            get {
                return ResourceManager.GetString("MSG_DELETE_ACTION_ITEM", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_APPROACH_DEPART_TEMPLATE {
            get {
                return ResourceManager.GetString("MSG_DELETE_APPROACH_DEPART_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_APPROACH_TARGET {
            get {
                return ResourceManager.GetString("MSG_DELETE_APPROACH_TARGET", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_CALIBRATION {
            get {
                return ResourceManager.GetString("MSG_DELETE_CALIBRATION", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_DEPART_TARGET {
            get {
                return ResourceManager.GetString("MSG_DELETE_DEPART_TARGET", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_GEN_DATA {
            get {
                return ResourceManager.GetString("MSG_DELETE_GEN_DATA", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_ITEM_RANGE {
            get {
                return ResourceManager.GetString("MSG_DELETE_ITEM_RANGE", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_ITEM_RANGE_WITH_DATA {
            get {
                return ResourceManager.GetString("MSG_DELETE_ITEM_RANGE_WITH_DATA", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_JOINT_TARGET_ITEM {
            get {
                return ResourceManager.GetString("MSG_DELETE_JOINT_TARGET_ITEM", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_PART {
            get {
                return ResourceManager.GetString("MSG_DELETE_PART", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_PATH {
            get {
                return ResourceManager.GetString("MSG_DELETE_PATH", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_PATH_GENERATION_SETTINGS_TEMPLATE {
            get {
                return ResourceManager.GetString("MSG_DELETE_PATH_GENERATION_SETTINGS_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_PROCESS_TEMPLATE {
            get {
                return ResourceManager.GetString("MSG_DELETE_PROCESS_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_SCHEDULE_SOLUTION {
            get {
                return ResourceManager.GetString("MSG_DELETE_SCHEDULE_SOLUTION", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_SOLUTION {
            get {
                return ResourceManager.GetString("MSG_DELETE_SOLUTION", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_SURFACE {
            get {
                return ResourceManager.GetString("MSG_DELETE_SURFACE", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_TARGET_ITEM {
            get {
                return ResourceManager.GetString("MSG_DELETE_TARGET_ITEM", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_WORKOBJ {
            get {
                return ResourceManager.GetString("MSG_DELETE_WORKOBJ", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_CHANGE_SOLUTION_CONFIGURATION_TEMP {
            get {
                return ResourceManager.GetString("MSG_DLG_CHANGE_SOLUTION_CONFIGURATION_TEMP", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_CLEAN_TASK_MODULES_QUESTION {
            get {
                return ResourceManager.GetString("MSG_DLG_CLEAN_TASK_MODULES_QUESTION", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_CLEAN_VC_AUTOMATICALLY {
            get {
                return ResourceManager.GetString("MSG_DLG_CLEAN_VC_AUTOMATICALLY", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_CLEAN_VC_QUESTION {
            get {
                return ResourceManager.GetString("MSG_DLG_CLEAN_VC_QUESTION", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_CREATE_CURVE_FAILED {
            get {
                return ResourceManager.GetString("MSG_DLG_CREATE_CURVE_FAILED", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_ERROR_IN_THIS_PAGE {
            get {
                return ResourceManager.GetString("MSG_DLG_ERROR_IN_THIS_PAGE", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_EXPORT_RAPID_QUESTION {
            get {
                return ResourceManager.GetString("MSG_DLG_EXPORT_RAPID_QUESTION", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_EXPORT_RAPID_WARNING {
            get {
                return ResourceManager.GetString("MSG_DLG_EXPORT_RAPID_WARNING", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_EXPORT_RWM_ERROR {
            get {
                return ResourceManager.GetString("MSG_DLG_EXPORT_RWM_ERROR", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_EXPORT_RWM_QUESTION {
            get {
                return ResourceManager.GetString("MSG_DLG_EXPORT_RWM_QUESTION", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_EXPORT_RWM_WARNING {
            get {
                return ResourceManager.GetString("MSG_DLG_EXPORT_RWM_WARNING", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_FACES_MUST_FROM_PART {
            get {
                return ResourceManager.GetString("MSG_DLG_FACES_MUST_FROM_PART", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_FACES_MUST_FROM_THE_SAME_PART {
            get {
                return ResourceManager.GetString("MSG_DLG_FACES_MUST_FROM_THE_SAME_PART", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_FORCE_ERROR {
            get {
                return ResourceManager.GetString("MSG_DLG_FORCE_ERROR", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_INVALID_ENTRY {
            get {
                return ResourceManager.GetString("MSG_DLG_INVALID_ENTRY", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_INVALID_NAME {
            get {
                return ResourceManager.GetString("MSG_DLG_INVALID_NAME", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_MODIFY_MACHINING_TEMP_WARNNING {
            get {
                return ResourceManager.GetString("MSG_DLG_MODIFY_MACHINING_TEMP_WARNNING", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_NAME_NOT_EMPTY {
            get {
                return ResourceManager.GetString("MSG_DLG_NAME_NOT_EMPTY", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_NO_CTRL_HELP_INFORMATION {
            get {
                return ResourceManager.GetString("MSG_DLG_NO_CTRL_HELP_INFORMATION", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_NO_MACHINING_TEMP_EXIST {
            get {
                return ResourceManager.GetString("MSG_DLG_NO_MACHINING_TEMP_EXIST", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_SURFACE_CHAGNED {
            get {
                return ResourceManager.GetString("MSG_DLG_SURFACE_CHAGNED", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_SURFACE_MUST_HAVE_FACE {
            get {
                return ResourceManager.GetString("MSG_DLG_SURFACE_MUST_HAVE_FACE", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_TOOL_TYPE_CHAGNED {
            get {
                return ResourceManager.GetString("MSG_DLG_TOOL_TYPE_CHAGNED", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_UVCURVE_FEATURELINELINE_PARA_ERROR {
            get {
                return ResourceManager.GetString("MSG_DLG_UVCURVE_FEATURELINELINE_PARA_ERROR", resourceCulture);
            }
        }
        
        internal static string MSG_DLG_UVCURVE_PARA_FORMAT_ERROR {
            get {
                return ResourceManager.GetString("MSG_DLG_UVCURVE_PARA_FORMAT_ERROR", resourceCulture);
            }
        }
        
        internal static string MSG_ENTRY_POINT_CHANGED {
            get {
                return ResourceManager.GetString("MSG_ENTRY_POINT_CHANGED", resourceCulture);
            }
        }
        
        internal static string MSG_INTERPOLATE_ERROR {
            get {
                return ResourceManager.GetString("MSG_INTERPOLATE_ERROR", resourceCulture);
            }
        }
        
        internal static string MSG_INVALID_RAPID_NAME {
            get {
                return ResourceManager.GetString("MSG_INVALID_RAPID_NAME", resourceCulture);
            }
        }
        
        internal static string MSG_INVALID_TASKLIST_COUNT {
            get {
                return ResourceManager.GetString("MSG_INVALID_TASKLIST_COUNT", resourceCulture);
            }
        }
        
        internal static string MSG_InvalidPathItem {
            get {
                return ResourceManager.GetString("MSG_InvalidPathItem", resourceCulture);
            }
        }
        
        internal static string MSG_InvalidSelection {
            get {
                return ResourceManager.GetString("MSG_InvalidSelection", resourceCulture);
            }
        }
        
        internal static string MSG_JUMP_TO_FAILED {
            get {
                return ResourceManager.GetString("MSG_JUMP_TO_FAILED", resourceCulture);
            }
        }
        
        internal static string MSG_LOAD_EMPTY_PROGRAM {
            get {
                return ResourceManager.GetString("MSG_LOAD_EMPTY_PROGRAM", resourceCulture);
            }
        }
        
        internal static string MSG_LOAD_PROGRAM {
            get {
                return ResourceManager.GetString("MSG_LOAD_PROGRAM", resourceCulture);
            }
        }
        
        internal static string MSG_MACHINING_PROCESS {
            get {
                return ResourceManager.GetString("MSG_MACHINING_PROCESS", resourceCulture);
            }
        }
        
        internal static string MSG_MISSING_EXT_AXES_VALUES {
            get {
                return ResourceManager.GetString("MSG_MISSING_EXT_AXES_VALUES", resourceCulture);
            }
        }
        
        internal static string MSG_MissingSyncIdent {
            get {
                return ResourceManager.GetString("MSG_MissingSyncIdent", resourceCulture);
            }
        }
        
        internal static string MSG_MOVE_TO_FAILED {
            get {
                return ResourceManager.GetString("MSG_MOVE_TO_FAILED", resourceCulture);
            }
        }
        
        internal static string MSG_MUST_BE_MOTION_ITEM {
            get {
                return ResourceManager.GetString("MSG_MUST_BE_MOTION_ITEM", resourceCulture);
            }
        }
        
        internal static string MSG_MustBeAnInstructionWithATarget {
            get {
                return ResourceManager.GetString("MSG_MustBeAnInstructionWithATarget", resourceCulture);
            }
        }
        
        internal static string MSG_NOT_AN_AIR_MOVE {
            get {
                return ResourceManager.GetString("MSG_NOT_AN_AIR_MOVE", resourceCulture);
            }
        }
        
        internal static string MSG_OUPUT_SOLUTION_REVERSE {
            get {
                return ResourceManager.GetString("MSG_OUPUT_SOLUTION_REVERSE", resourceCulture);
            }
        }
        
        internal static string MSG_OUTPUT_CREATE_ACTION_INSTRUCTION {
            get {
                return ResourceManager.GetString("MSG_OUTPUT_CREATE_ACTION_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string MSG_OUTPUT_CREATE_CURVE_FAILED {
            get {
                return ResourceManager.GetString("MSG_OUTPUT_CREATE_CURVE_FAILED", resourceCulture);
            }
        }
        
        internal static string MSG_OUTPUT_CREATE_SOLUTION_FAILED {
            get {
                return ResourceManager.GetString("MSG_OUTPUT_CREATE_SOLUTION_FAILED", resourceCulture);
            }
        }
        
        internal static string MSG_OUTPUT_CREATE_SOLUTION_SUCCEED {
            get {
                return ResourceManager.GetString("MSG_OUTPUT_CREATE_SOLUTION_SUCCEED", resourceCulture);
            }
        }
        
        internal static string MSG_OUTPUT_IMPORTED_FAILED {
            get {
                return ResourceManager.GetString("MSG_OUTPUT_IMPORTED_FAILED", resourceCulture);
            }
        }
        
        internal static string MSG_OUTPUT_IMPORTED_SUCCEED {
            get {
                return ResourceManager.GetString("MSG_OUTPUT_IMPORTED_SUCCEED", resourceCulture);
            }
        }
        
        internal static string MSG_PATH_GENERATION_SETTINGS {
            get {
                return ResourceManager.GetString("MSG_PATH_GENERATION_SETTINGS", resourceCulture);
            }
        }
        
        internal static string MSG_REMOVE {
            get {
                return ResourceManager.GetString("MSG_REMOVE", resourceCulture);
            }
        }
        
        internal static string MSG_REMOVE_CONFIGURATION {
            get {
                return ResourceManager.GetString("MSG_REMOVE_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string MSG_SELECTED_RANGE {
            get {
                return ResourceManager.GetString("MSG_SELECTED_RANGE", resourceCulture);
            }
        }
        
        internal static string MSG_TEXT_ALL_OPEN_TASKS {
            get {
                return ResourceManager.GetString("MSG_TEXT_ALL_OPEN_TASKS", resourceCulture);
            }
        }
        
        internal static string MSG_TEXT_MACHININT_POWERPAC {
            get {
                return ResourceManager.GetString("MSG_TEXT_MACHININT_POWERPAC", resourceCulture);
            }
        }
        
        internal static string MSG_TEXT_MACHININT_POWERPAC_COLON {
            get {
                return ResourceManager.GetString("MSG_TEXT_MACHININT_POWERPAC_COLON", resourceCulture);
            }
        }
        
        internal static string MSG_TRY_AGAIN {
            get {
                return ResourceManager.GetString("MSG_TRY_AGAIN", resourceCulture);
            }
        }
        
        internal static string MSG_VECTOR_CAN_NOT_BE_0 {
            get {
                return ResourceManager.GetString("MSG_VECTOR_CAN_NOT_BE_0", resourceCulture);
            }
        }
        
        internal static string NAME {
            get {
                return ResourceManager.GetString("NAME", resourceCulture);
            }
        }
        
        internal static string PATH_OPTIMIZATION {
            get {
                return ResourceManager.GetString("PATH_OPTIMIZATION", resourceCulture);
            }
        }
        
        internal static string PATH_VIEW_NULL {
            get {
                return ResourceManager.GetString("PATH_VIEW_NULL", resourceCulture);
            }
        }
        
        internal static string PO_PathOptFailed {
            get {
                return ResourceManager.GetString("PO_PathOptFailed", resourceCulture);
            }
        }
        
        internal static string POWERPAC {
            get {
                return ResourceManager.GetString("POWERPAC", resourceCulture);
            }
        }
        
        internal static string PP_APPNAME {
            get {
                return ResourceManager.GetString("PP_APPNAME", resourceCulture);
            }
        }
        
        internal static string PP_ConnectingVC {
            get {
                return ResourceManager.GetString("PP_ConnectingVC", resourceCulture);
            }
        }
        
        internal static string PP_LOADED {
            get {
                return ResourceManager.GetString("PP_LOADED", resourceCulture);
            }
        }
        
        internal static string PP_ReadyToStart {
            get {
                return ResourceManager.GetString("PP_ReadyToStart", resourceCulture);
            }
        }
        
        internal static string PREFIX_CALIBRATION {
            get {
                return ResourceManager.GetString("PREFIX_CALIBRATION", resourceCulture);
            }
        }
        
        internal static string PREFIX_CALIBRATION_POINT {
            get {
                return ResourceManager.GetString("PREFIX_CALIBRATION_POINT", resourceCulture);
            }
        }
        
        internal static string PROGRAM_MODULE {
            get {
                return ResourceManager.GetString("PROGRAM_MODULE", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_ADD_APPROACH_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_MENU_ADD_APPROACH_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_ADD_DEPART_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_MENU_ADD_DEPART_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_ADJUST_CIRCLE_POINT {
            get {
                return ResourceManager.GetString("PTH_MENU_ADJUST_CIRCLE_POINT", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CHECK_MULTIMOVE {
            get {
                return ResourceManager.GetString("PTH_MENU_CHECK_MULTIMOVE", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CLOSE_PATH {
            get {
                return ResourceManager.GetString("PTH_MENU_CLOSE_PATH", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CLOSE_PATH_ALL {
            get {
                return ResourceManager.GetString("PTH_MENU_CLOSE_PATH_ALL", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CONVERT_FROM_CIRCULAR_TO_LINEAR {
            get {
                return ResourceManager.GetString("PTH_MENU_CONVERT_FROM_CIRCULAR_TO_LINEAR", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CONVERT_FROM_LINEAR_TO_CIRCULAR {
            get {
                return ResourceManager.GetString("PTH_MENU_CONVERT_FROM_LINEAR_TO_CIRCULAR", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CONVERT_TO_AIR_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_MENU_CONVERT_TO_AIR_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CONVERT_TO_APPROACH_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_MENU_CONVERT_TO_APPROACH_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CONVERT_TO_DEPART_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_MENU_CONVERT_TO_DEPART_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CONVERT_TO_JOINT_MOVE {
            get {
                return ResourceManager.GetString("PTH_MENU_CONVERT_TO_JOINT_MOVE", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CONVERT_TO_LINEAR_MOVE {
            get {
                return ResourceManager.GetString("PTH_MENU_CONVERT_TO_LINEAR_MOVE", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CONVERT_TO_PROCESS {
            get {
                return ResourceManager.GetString("PTH_MENU_CONVERT_TO_PROCESS", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CONVERT_TO_PROCVIA_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_MENU_CONVERT_TO_PROCVIA_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_CREATE_MULTIMOVE {
            get {
                return ResourceManager.GetString("PTH_MENU_CREATE_MULTIMOVE", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_DELETE_ITEM {
            get {
                return ResourceManager.GetString("PTH_MENU_DELETE_ITEM", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_EXECUTE_PATH {
            get {
                return ResourceManager.GetString("PTH_MENU_EXECUTE_PATH", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_EXPORT_PROCESS_SECTION {
            get {
                return ResourceManager.GetString("PTH_MENU_EXPORT_PROCESS_SECTION", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_IMPORT_PROCESS_SECTION {
            get {
                return ResourceManager.GetString("PTH_MENU_IMPORT_PROCESS_SECTION", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_INTERPOLATE_EXT_AXES {
            get {
                return ResourceManager.GetString("PTH_MENU_INTERPOLATE_EXT_AXES", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_INTERPOLATE_ROBOT_WRIST_AXES {
            get {
                return ResourceManager.GetString("PTH_MENU_INTERPOLATE_ROBOT_WRIST_AXES", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_JUMP_TO {
            get {
                return ResourceManager.GetString("PTH_MENU_JUMP_TO", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_MODIFY_EXT_AXES {
            get {
                return ResourceManager.GetString("PTH_MENU_MODIFY_EXT_AXES", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_MODIFY_INTERPOLATE_EXT_AXES {
            get {
                return ResourceManager.GetString("PTH_MENU_MODIFY_INTERPOLATE_EXT_AXES", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_MODIFY_OFFSET {
            get {
                return ResourceManager.GetString("PTH_MENU_MODIFY_OFFSET", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_MODIFY_RCS_POS {
            get {
                return ResourceManager.GetString("PTH_MENU_MODIFY_RCS_POS", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_MODIFY_RCS_ROT {
            get {
                return ResourceManager.GetString("PTH_MENU_MODIFY_RCS_ROT", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_MODIFY_STICKOUT {
            get {
                return ResourceManager.GetString("PTH_MENU_MODIFY_STICKOUT", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_MOVE_TO {
            get {
                return ResourceManager.GetString("PTH_MENU_MOVE_TO", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_REMOVE_CONFIGURATION {
            get {
                return ResourceManager.GetString("PTH_MENU_REMOVE_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_RESEQUENCE_MULTIMOVE {
            get {
                return ResourceManager.GetString("PTH_MENU_RESEQUENCE_MULTIMOVE", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_SELECT_THIS_PATH {
            get {
                return ResourceManager.GetString("PTH_MENU_SELECT_THIS_PATH", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_SET_APP_DISTANCE {
            get {
                return ResourceManager.GetString("PTH_MENU_SET_APP_DISTANCE", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_SET_DEP_DISTANCE {
            get {
                return ResourceManager.GetString("PTH_MENU_SET_DEP_DISTANCE", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_SET_TARGET_REF_AS_UCS {
            get {
                return ResourceManager.GetString("PTH_MENU_SET_TARGET_REF_AS_UCS", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_SHOW_ITEM_INFO {
            get {
                return ResourceManager.GetString("PTH_MENU_SHOW_ITEM_INFO", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG_ARM {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG_ARM", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG_ARM_HELP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG_ARM_HELP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG_AUTO_CALC {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG_AUTO_CALC", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG_CHECK {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG_CHECK", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG_SET {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG_SET", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG_TOOL {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG_TOOL", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG_TOOL_HELP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG_TOOL_HELP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG_TOOLTIP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG_WRIST {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG_WRIST", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG_WRIST_HELP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG_WRIST_HELP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_COPY {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_COPY", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE_ABS_JOINT_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE_ACTION_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE_AIR_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE_AIR_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE_MACHINING_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE_NEW_PATH {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE_NEW_PATH", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE_PROC_CALL {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE_PROC_CALL", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE_PROC_INSTRUCTION_OLD {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE_PROC_INSTRUCTION_OLD", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE_PROC_SECTION {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE_PROC_SECTION", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE_PROC_SECTION_OLD {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE_PROC_SECTION_OLD", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE_SEARCH_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE_SEARCH_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CREATE_TOOLTIP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CREATE_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EDIT {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EDIT", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EDIT_EXT_AXES {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EDIT_EXT_AXES", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EDIT_INSTRUCTION {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EDIT_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EDIT_TARGET {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EDIT_TARGET", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EDIT_TOOLTIP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EDIT_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_ENABLE_TOOL_INDICATOR {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_ENABLE_TOOL_INDICATOR", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_ENABLE_TOOL_INDICATOR_HELP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_ENABLE_TOOL_INDICATOR_HELP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EXECUTE_JUMP_TO {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EXECUTE_JUMP_TO", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EXECUTE_JUMP_TO_HELP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EXECUTE_JUMP_TO_HELP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EXECUTE_MOVE_TO {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EXECUTE_MOVE_TO", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EXECUTE_MOVE_TO_HELP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EXECUTE_MOVE_TO_HELP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EXECUTE_PATH {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EXECUTE_PATH", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS_HELP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EXECUTE_SIMULATE_OPEN_PATHS_HELP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EXECUTE_STOP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EXECUTE_STOP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EXECUTE_STOP_HELP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EXECUTE_STOP_HELP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_SELECT_ALL_PATHS {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_SELECT_ALL_PATHS", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_SELECT_ALL_PATHS_HELP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_SELECT_ALL_PATHS_HELP", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_SET_VIEW_CENTER {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_SET_VIEW_CENTER", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_SET_VIEW_CENTER_HELP {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_SET_VIEW_CENTER_HELP", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Question {
            get {
                object obj = ResourceManager.GetObject("Question", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Remove {
            get {
                object obj = ResourceManager.GetObject("Remove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string RIBBON_CREATE_CALIBRATION {
            get {
                return ResourceManager.GetString("RIBBON_CREATE_CALIBRATION", resourceCulture);
            }
        }
        
        internal static string RIBBON_CREATE_CALIBRATION_HELP {
            get {
                return ResourceManager.GetString("RIBBON_CREATE_CALIBRATION_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_CREATE_SOLUTIONWIZARD {
            get {
                return ResourceManager.GetString("RIBBON_CREATE_SOLUTIONWIZARD", resourceCulture);
            }
        }
        
        internal static string RIBBON_CREATE_SOLUTIONWIZARD_HELP {
            get {
                return ResourceManager.GetString("RIBBON_CREATE_SOLUTIONWIZARD_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_CREATE_SURFACE {
            get {
                return ResourceManager.GetString("RIBBON_CREATE_SURFACE", resourceCulture);
            }
        }
        
        internal static string RIBBON_CREATE_SURFACE_HELP {
            get {
                return ResourceManager.GetString("RIBBON_CREATE_SURFACE_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_DIAGNOSTICS_HEAL {
            get {
                return ResourceManager.GetString("RIBBON_DIAGNOSTICS_HEAL", resourceCulture);
            }
        }
        
        internal static string RIBBON_DIAGNOSTICS_HEAL_HELP {
            get {
                return ResourceManager.GetString("RIBBON_DIAGNOSTICS_HEAL_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_EXPORT_RAPID {
            get {
                return ResourceManager.GetString("RIBBON_EXPORT_RAPID", resourceCulture);
            }
        }
        
        internal static string RIBBON_EXPORT_RAPID_HELP {
            get {
                return ResourceManager.GetString("RIBBON_EXPORT_RAPID_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_EXPORT_RWM {
            get {
                return ResourceManager.GetString("RIBBON_EXPORT_RWM", resourceCulture);
            }
        }
        
        internal static string RIBBON_EXPORT_RWM_HELP {
            get {
                return ResourceManager.GetString("RIBBON_EXPORT_RWM_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_GENERAL_HELP {
            get {
                return ResourceManager.GetString("RIBBON_GENERAL_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_GENERAL_HELP_ABOUT {
            get {
                return ResourceManager.GetString("RIBBON_GENERAL_HELP_ABOUT", resourceCulture);
            }
        }
        
        internal static string RIBBON_GENERAL_HELP_ABOUT_HELP {
            get {
                return ResourceManager.GetString("RIBBON_GENERAL_HELP_ABOUT_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_GENERAL_HELP_CONTENTS {
            get {
                return ResourceManager.GetString("RIBBON_GENERAL_HELP_CONTENTS", resourceCulture);
            }
        }
        
        internal static string RIBBON_GENERAL_HELP_CONTENTS_HELP {
            get {
                return ResourceManager.GetString("RIBBON_GENERAL_HELP_CONTENTS_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_GENERAL_START {
            get {
                return ResourceManager.GetString("RIBBON_GENERAL_START", resourceCulture);
            }
        }
        
        internal static string RIBBON_GENERAL_START_HELP {
            get {
                return ResourceManager.GetString("RIBBON_GENERAL_START_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_GENERAL_STOP {
            get {
                return ResourceManager.GetString("RIBBON_GENERAL_STOP", resourceCulture);
            }
        }
        
        internal static string RIBBON_GENERAL_STOP_HELP {
            get {
                return ResourceManager.GetString("RIBBON_GENERAL_STOP_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_GROUP_CREATE {
            get {
                return ResourceManager.GetString("RIBBON_GROUP_CREATE", resourceCulture);
            }
        }
        
        internal static string RIBBON_GROUP_DIAGNOSTICS {
            get {
                return ResourceManager.GetString("RIBBON_GROUP_DIAGNOSTICS", resourceCulture);
            }
        }
        
        internal static string RIBBON_GROUP_EXPORT {
            get {
                return ResourceManager.GetString("RIBBON_GROUP_EXPORT", resourceCulture);
            }
        }
        
        internal static string RIBBON_GROUP_GENERAL {
            get {
                return ResourceManager.GetString("RIBBON_GROUP_GENERAL", resourceCulture);
            }
        }
        
        internal static string RIBBON_GROUP_HELP {
            get {
                return ResourceManager.GetString("RIBBON_GROUP_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_GROUP_MODIFY {
            get {
                return ResourceManager.GetString("RIBBON_GROUP_MODIFY", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE_HELP {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_MACHINING_FORCE {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_MACHINING_FORCE", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_MACHINING_FORCE_HELP {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_MACHINING_FORCE_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_MACHINING_SPEED {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_MACHINING_SPEED", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_MACHINING_SPEED_HELP {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_MACHINING_SPEED_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_PROCESS_TEMPLATE {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_PROCESS_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_PROCESS_TEMPLATE_HELP {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_PROCESS_TEMPLATE_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_TOOL_COMPENSATION {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_TOOL_COMPENSATION", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_TOOL_COMPENSATION_HELP {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_TOOL_COMPENSATION_HELP", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_TOOL_WORKRANGE {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_TOOL_WORKRANGE", resourceCulture);
            }
        }
        
        internal static string RIBBON_MODIFY_TOOL_WORKRANGE_HELP {
            get {
                return ResourceManager.GetString("RIBBON_MODIFY_TOOL_WORKRANGE_HELP", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap RSPP_logo_small {
            get {
                object obj = ResourceManager.GetObject("RSPP_logo_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SelectAllPaths {
            get {
                object obj = ResourceManager.GetObject("SelectAllPaths", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Selected_Points {
            get {
                return ResourceManager.GetString("Selected_Points", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap SmallCloseMark {
            get {
                object obj = ResourceManager.GetObject("SmallCloseMark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SmallHelpMark {
            get {
                object obj = ResourceManager.GetObject("SmallHelpMark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SPDCHGPARAM_InvalidRecoverFunName {
            get {
                return ResourceManager.GetString("SPDCHGPARAM_InvalidRecoverFunName", resourceCulture);
            }
        }
        
        internal static string SPDCHGPARAM_LargerThan0 {
            get {
                return ResourceManager.GetString("SPDCHGPARAM_LargerThan0", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_AlongFaceNormal {
            get {
                return ResourceManager.GetString("StraightFLPC_AlongFaceNormal", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_AlongGlobalAxisX {
            get {
                return ResourceManager.GetString("StraightFLPC_AlongGlobalAxisX", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_AlongGlobalAxisY {
            get {
                return ResourceManager.GetString("StraightFLPC_AlongGlobalAxisY", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_AlongGlobalAxisZ {
            get {
                return ResourceManager.GetString("StraightFLPC_AlongGlobalAxisZ", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_AlongLocalAxisX {
            get {
                return ResourceManager.GetString("StraightFLPC_AlongLocalAxisX", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_AlongLocalAxisY {
            get {
                return ResourceManager.GetString("StraightFLPC_AlongLocalAxisY", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_AlongLocalAxisZ {
            get {
                return ResourceManager.GetString("StraightFLPC_AlongLocalAxisZ", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_AlongUCSAxisX {
            get {
                return ResourceManager.GetString("StraightFLPC_AlongUCSAxisX", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_AlongUCSAxisY {
            get {
                return ResourceManager.GetString("StraightFLPC_AlongUCSAxisY", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_AlongUCSAxisZ {
            get {
                return ResourceManager.GetString("StraightFLPC_AlongUCSAxisZ", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_DirectionBox {
            get {
                return ResourceManager.GetString("StraightFLPC_DirectionBox", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_EndPoint {
            get {
                return ResourceManager.GetString("StraightFLPC_EndPoint", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_PointBox {
            get {
                return ResourceManager.GetString("StraightFLPC_PointBox", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_RotateXLable {
            get {
                return ResourceManager.GetString("StraightFLPC_RotateXLable", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_RotateYLable {
            get {
                return ResourceManager.GetString("StraightFLPC_RotateYLable", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_RotateZLable {
            get {
                return ResourceManager.GetString("StraightFLPC_RotateZLable", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_SelDirectionAs {
            get {
                return ResourceManager.GetString("StraightFLPC_SelDirectionAs", resourceCulture);
            }
        }
        
        internal static string StraightFLPC_StartPoint {
            get {
                return ResourceManager.GetString("StraightFLPC_StartPoint", resourceCulture);
            }
        }
        
        internal static string TEXT_BLANK {
            get {
                return ResourceManager.GetString("TEXT_BLANK", resourceCulture);
            }
        }
        
        internal static string TEXT_COLON {
            get {
                return ResourceManager.GetString("TEXT_COLON", resourceCulture);
            }
        }
        
        internal static string TEXT_COLON_BLANK {
            get {
                return ResourceManager.GetString("TEXT_COLON_BLANK", resourceCulture);
            }
        }
        
        internal static string TEXT_INSTRUCTION_TYPE_AIR {
            get {
                return ResourceManager.GetString("TEXT_INSTRUCTION_TYPE_AIR", resourceCulture);
            }
        }
        
        internal static string TEXT_INSTRUCTION_TYPE_APPROACH {
            get {
                return ResourceManager.GetString("TEXT_INSTRUCTION_TYPE_APPROACH", resourceCulture);
            }
        }
        
        internal static string TEXT_INSTRUCTION_TYPE_DEPART {
            get {
                return ResourceManager.GetString("TEXT_INSTRUCTION_TYPE_DEPART", resourceCulture);
            }
        }
        
        internal static string TEXT_INSTRUCTION_TYPE_PROCEND {
            get {
                return ResourceManager.GetString("TEXT_INSTRUCTION_TYPE_PROCEND", resourceCulture);
            }
        }
        
        internal static string TEXT_INSTRUCTION_TYPE_PROCSTART {
            get {
                return ResourceManager.GetString("TEXT_INSTRUCTION_TYPE_PROCSTART", resourceCulture);
            }
        }
        
        internal static string TEXT_INSTRUCTION_TYPE_PROCVIA {
            get {
                return ResourceManager.GetString("TEXT_INSTRUCTION_TYPE_PROCVIA", resourceCulture);
            }
        }
        
        internal static string TOOL_WORK_RANGE_ADJUST {
            get {
                return ResourceManager.GetString("TOOL_WORK_RANGE_ADJUST", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_AUTO_OK {
            get {
                return ResourceManager.GetString("TOOLTIP_AUTO_OK", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_CREATE_CIRC_SEGMENT {
            get {
                return ResourceManager.GetString("TOOLTIP_CREATE_CIRC_SEGMENT", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_CREATE_MACHINING_INST {
            get {
                return ResourceManager.GetString("TOOLTIP_CREATE_MACHINING_INST", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_SelectObjectName {
            get {
                return ResourceManager.GetString("TOOLTIP_SelectObjectName", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_SLIDER_ANGLE_X {
            get {
                return ResourceManager.GetString("TOOLTIP_SLIDER_ANGLE_X", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_SLIDER_ANGLE_Y {
            get {
                return ResourceManager.GetString("TOOLTIP_SLIDER_ANGLE_Y", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_SLIDER_ANGLE_Z {
            get {
                return ResourceManager.GetString("TOOLTIP_SLIDER_ANGLE_Z", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_SLIDER_SEARCH_CLEAR_DIST {
            get {
                return ResourceManager.GetString("TOOLTIP_SLIDER_SEARCH_CLEAR_DIST", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_ADJUST_PATH_RANGE_TOOL_WORK_POINT {
            get {
                return ResourceManager.GetString("TW_TITLE_ADJUST_PATH_RANGE_TOOL_WORK_POINT", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_BROWSER {
            get {
                return ResourceManager.GetString("TW_TITLE_BROWSER", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_CALIBRATION_ADJUST_WORKOBJECT {
            get {
                return ResourceManager.GetString("TW_TITLE_CALIBRATION_ADJUST_WORKOBJECT", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_CALLIBRATION_POINT_PROPERTIES {
            get {
                return ResourceManager.GetString("TW_TITLE_CALLIBRATION_POINT_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_CHECK_HEAL_PARTS {
            get {
                return ResourceManager.GetString("TW_TITLE_CHECK_HEAL_PARTS", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_CREATE_APPROACH_DEPART_TEMPLATES {
            get {
                return ResourceManager.GetString("TW_TITLE_CREATE_APPROACH_DEPART_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_CREATE_CALIBRATION {
            get {
                return ResourceManager.GetString("TW_TITLE_CREATE_CALIBRATION", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_CREATE_SURFACE {
            get {
                return ResourceManager.GetString("TW_TITLE_CREATE_SURFACE", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_MODIFY_TOOL_COMPENSATION {
            get {
                return ResourceManager.GetString("TW_TITLE_MODIFY_TOOL_COMPENSATION", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_PATH_PROPERTIES {
            get {
                return ResourceManager.GetString("TW_TITLE_PATH_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_PATH_TARGET_VIEW {
            get {
                return ResourceManager.GetString("TW_TITLE_PATH_TARGET_VIEW", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_PATH_VIEW {
            get {
                return ResourceManager.GetString("TW_TITLE_PATH_VIEW", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_PROPERTIES_VIEW {
            get {
                return ResourceManager.GetString("TW_TITLE_PROPERTIES_VIEW", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_SOLUTION_PROPERTIES {
            get {
                return ResourceManager.GetString("TW_TITLE_SOLUTION_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string TW_TITLE_SURFACE_PROPERTIES {
            get {
                return ResourceManager.GetString("TW_TITLE_SURFACE_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string UVCurve_AutoConnectCurves {
            get {
                return ResourceManager.GetString("UVCurve_AutoConnectCurves", resourceCulture);
            }
        }
        
        internal static string UVCurve_Face {
            get {
                return ResourceManager.GetString("UVCurve_Face", resourceCulture);
            }
        }
        
        internal static string UVCurve_FeatureLineDirection {
            get {
                return ResourceManager.GetString("UVCurve_FeatureLineDirection", resourceCulture);
            }
        }
        
        internal static string UVCurve_FeatureLineParam {
            get {
                return ResourceManager.GetString("UVCurve_FeatureLineParam", resourceCulture);
            }
        }
        
        internal static string UVCurve_SetFeatureLine {
            get {
                return ResourceManager.GetString("UVCurve_SetFeatureLine", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap W_ArrowDown {
            get {
                object obj = ResourceManager.GetObject("W_ArrowDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap W_ArrowUp {
            get {
                object obj = ResourceManager.GetObject("W_ArrowUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string W_AutoConfig {
            get {
                return ResourceManager.GetString("W_AutoConfig", resourceCulture);
            }
        }
        
        internal static string W_AutoConfigFailed {
            get {
                return ResourceManager.GetString("W_AutoConfigFailed", resourceCulture);
            }
        }
        
        internal static string W_AutoConfigSuccessed {
            get {
                return ResourceManager.GetString("W_AutoConfigSuccessed", resourceCulture);
            }
        }
        
        internal static string W_CreateMachiningCurveFailed {
            get {
                return ResourceManager.GetString("W_CreateMachiningCurveFailed", resourceCulture);
            }
        }
        
        internal static string W_CreateMachiningPathFailed {
            get {
                return ResourceManager.GetString("W_CreateMachiningPathFailed", resourceCulture);
            }
        }
        
        internal static string W_CreateSolution {
            get {
                return ResourceManager.GetString("W_CreateSolution", resourceCulture);
            }
        }
        
        internal static string W_P0_CreateMachiningSurface {
            get {
                return ResourceManager.GetString("W_P0_CreateMachiningSurface", resourceCulture);
            }
        }
        
        internal static string W_P0_CreateNewSurface {
            get {
                return ResourceManager.GetString("W_P0_CreateNewSurface", resourceCulture);
            }
        }
        
        internal static string W_P0_Error_FacesMustFromTheSamePart {
            get {
                return ResourceManager.GetString("W_P0_Error_FacesMustFromTheSamePart", resourceCulture);
            }
        }
        
        internal static string W_P0_Error_MustHasFace {
            get {
                return ResourceManager.GetString("W_P0_Error_MustHasFace", resourceCulture);
            }
        }
        
        internal static string W_P0_Error_MustSelectMachiningSurface {
            get {
                return ResourceManager.GetString("W_P0_Error_MustSelectMachiningSurface", resourceCulture);
            }
        }
        
        internal static string W_P0_Error_NameAlreadyExistOrRapidWrong {
            get {
                return ResourceManager.GetString("W_P0_Error_NameAlreadyExistOrRapidWrong", resourceCulture);
            }
        }
        
        internal static string W_P0_Error_NameNotEmpty {
            get {
                return ResourceManager.GetString("W_P0_Error_NameNotEmpty", resourceCulture);
            }
        }
        
        internal static string W_P0_MachiningSurfaceDescription {
            get {
                return ResourceManager.GetString("W_P0_MachiningSurfaceDescription", resourceCulture);
            }
        }
        
        internal static string W_P0_MachiningSurfacePageHelp {
            get {
                return ResourceManager.GetString("W_P0_MachiningSurfacePageHelp", resourceCulture);
            }
        }
        
        internal static string W_P0_MachiningSurfacePageTitle {
            get {
                return ResourceManager.GetString("W_P0_MachiningSurfacePageTitle", resourceCulture);
            }
        }
        
        internal static string W_P0_SelectMachiningSurface {
            get {
                return ResourceManager.GetString("W_P0_SelectMachiningSurface", resourceCulture);
            }
        }
        
        internal static string W_P1_Error_MaxSpeedCanNotLessThanMinSpeed {
            get {
                return ResourceManager.GetString("W_P1_Error_MaxSpeedCanNotLessThanMinSpeed", resourceCulture);
            }
        }
        
        internal static string W_P1_Error_MustSelectMachiningMaxSpeed {
            get {
                return ResourceManager.GetString("W_P1_Error_MustSelectMachiningMaxSpeed", resourceCulture);
            }
        }
        
        internal static string W_P1_Error_MustSelectMachiningMinSpeed {
            get {
                return ResourceManager.GetString("W_P1_Error_MustSelectMachiningMinSpeed", resourceCulture);
            }
        }
        
        internal static string W_P1_Error_MustSelectMachiningProcessType {
            get {
                return ResourceManager.GetString("W_P1_Error_MustSelectMachiningProcessType", resourceCulture);
            }
        }
        
        internal static string W_P1_Error_ToleranceAndAngleNotBoth0 {
            get {
                return ResourceManager.GetString("W_P1_Error_ToleranceAndAngleNotBoth0", resourceCulture);
            }
        }
        
        internal static string W_P1_FCParamBtnLabel {
            get {
                return ResourceManager.GetString("W_P1_FCParamBtnLabel", resourceCulture);
            }
        }
        
        internal static string W_P1_MachiningInfoPageHelp {
            get {
                return ResourceManager.GetString("W_P1_MachiningInfoPageHelp", resourceCulture);
            }
        }
        
        internal static string W_P1_MachiningInfoPageTitle {
            get {
                return ResourceManager.GetString("W_P1_MachiningInfoPageTitle", resourceCulture);
            }
        }
        
        internal static string W_P1_MachiningMaxSpeedDescription {
            get {
                return ResourceManager.GetString("W_P1_MachiningMaxSpeedDescription", resourceCulture);
            }
        }
        
        internal static string W_P1_MachiningMinSpeedDescription {
            get {
                return ResourceManager.GetString("W_P1_MachiningMinSpeedDescription", resourceCulture);
            }
        }
        
        internal static string W_P1_MachiningOverLapDescription {
            get {
                return ResourceManager.GetString("W_P1_MachiningOverLapDescription", resourceCulture);
            }
        }
        
        internal static string W_P1_MachiningOverlapLabel {
            get {
                return ResourceManager.GetString("W_P1_MachiningOverlapLabel", resourceCulture);
            }
        }
        
        internal static string W_P1_MachiningPressureForceDescription {
            get {
                return ResourceManager.GetString("W_P1_MachiningPressureForceDescription", resourceCulture);
            }
        }
        
        internal static string W_P1_MachiningPressureForceLabel {
            get {
                return ResourceManager.GetString("W_P1_MachiningPressureForceLabel", resourceCulture);
            }
        }
        
        internal static string W_P1_MachiningProcessTypeDescription {
            get {
                return ResourceManager.GetString("W_P1_MachiningProcessTypeDescription", resourceCulture);
            }
        }
        
        internal static string W_P1_MachiningProcessTypeLabel {
            get {
                return ResourceManager.GetString("W_P1_MachiningProcessTypeLabel", resourceCulture);
            }
        }
        
        internal static string W_P1_MaxAngelLabel {
            get {
                return ResourceManager.GetString("W_P1_MaxAngelLabel", resourceCulture);
            }
        }
        
        internal static string W_P1_MaxAngleDescription {
            get {
                return ResourceManager.GetString("W_P1_MaxAngleDescription", resourceCulture);
            }
        }
        
        internal static string W_P1_MaxSpeedOnFaceLabel {
            get {
                return ResourceManager.GetString("W_P1_MaxSpeedOnFaceLabel", resourceCulture);
            }
        }
        
        internal static string W_P1_MaxToleranceDescription {
            get {
                return ResourceManager.GetString("W_P1_MaxToleranceDescription", resourceCulture);
            }
        }
        
        internal static string W_P1_MaxToleranceLabel {
            get {
                return ResourceManager.GetString("W_P1_MaxToleranceLabel", resourceCulture);
            }
        }
        
        internal static string W_P1_MinSpeedOnFaceLabel {
            get {
                return ResourceManager.GetString("W_P1_MinSpeedOnFaceLabel", resourceCulture);
            }
        }
        
        internal static string W_P1_OptimizeSpeed {
            get {
                return ResourceManager.GetString("W_P1_OptimizeSpeed", resourceCulture);
            }
        }
        
        internal static string W_P1_OptimizeSpeedDescription {
            get {
                return ResourceManager.GetString("W_P1_OptimizeSpeedDescription", resourceCulture);
            }
        }
        
        internal static string W_P1_OptimizeSpeedGroup {
            get {
                return ResourceManager.GetString("W_P1_OptimizeSpeedGroup", resourceCulture);
            }
        }
        
        internal static string W_P1_ReverseOptimizedSpeed {
            get {
                return ResourceManager.GetString("W_P1_ReverseOptimizedSpeed", resourceCulture);
            }
        }
        
        internal static string W_P2_CREATE_DEFAULT_WORK_OBJECT {
            get {
                return ResourceManager.GetString("W_P2_CREATE_DEFAULT_WORK_OBJECT", resourceCulture);
            }
        }
        
        internal static string W_P2_Error_ToolDataInvalid {
            get {
                return ResourceManager.GetString("W_P2_Error_ToolDataInvalid", resourceCulture);
            }
        }
        
        internal static string W_P2_Error_ToolWidthMustMoreThanZero {
            get {
                return ResourceManager.GetString("W_P2_Error_ToolWidthMustMoreThanZero", resourceCulture);
            }
        }
        
        internal static string W_P2_Error_WorkObjectChanged {
            get {
                return ResourceManager.GetString("W_P2_Error_WorkObjectChanged", resourceCulture);
            }
        }
        
        internal static string W_P2_Error_WorkObjectInvalid {
            get {
                return ResourceManager.GetString("W_P2_Error_WorkObjectInvalid", resourceCulture);
            }
        }
        
        internal static string W_P2_Error_WorkObjectSelectedNotBelongExternalAxis {
            get {
                return ResourceManager.GetString("W_P2_Error_WorkObjectSelectedNotBelongExternalAxis", resourceCulture);
            }
        }
        
        internal static string W_P2_FaceWorking {
            get {
                return ResourceManager.GetString("W_P2_FaceWorking", resourceCulture);
            }
        }
        
        internal static string W_P2_SideWorking {
            get {
                return ResourceManager.GetString("W_P2_SideWorking", resourceCulture);
            }
        }
        
        internal static string W_P2_ToolAndWorkObjectInfoPageHelp {
            get {
                return ResourceManager.GetString("W_P2_ToolAndWorkObjectInfoPageHelp", resourceCulture);
            }
        }
        
        internal static string W_P2_ToolCompensationDescription {
            get {
                return ResourceManager.GetString("W_P2_ToolCompensationDescription", resourceCulture);
            }
        }
        
        internal static string W_P2_ToolCompensationLabel {
            get {
                return ResourceManager.GetString("W_P2_ToolCompensationLabel", resourceCulture);
            }
        }
        
        internal static string W_P2_ToolDataDescription {
            get {
                return ResourceManager.GetString("W_P2_ToolDataDescription", resourceCulture);
            }
        }
        
        internal static string W_P2_ToolDataNameLabel {
            get {
                return ResourceManager.GetString("W_P2_ToolDataNameLabel", resourceCulture);
            }
        }
        
        internal static string W_P2_ToolIgnoreHoleLengthDescription {
            get {
                return ResourceManager.GetString("W_P2_ToolIgnoreHoleLengthDescription", resourceCulture);
            }
        }
        
        internal static string W_P2_ToolIgnoreHoleLengthLabel {
            get {
                return ResourceManager.GetString("W_P2_ToolIgnoreHoleLengthLabel", resourceCulture);
            }
        }
        
        internal static string W_P2_ToolTypeDescription {
            get {
                return ResourceManager.GetString("W_P2_ToolTypeDescription", resourceCulture);
            }
        }
        
        internal static string W_P2_ToolTypeLabel {
            get {
                return ResourceManager.GetString("W_P2_ToolTypeLabel", resourceCulture);
            }
        }
        
        internal static string W_P2_ToolWidthDescription {
            get {
                return ResourceManager.GetString("W_P2_ToolWidthDescription", resourceCulture);
            }
        }
        
        internal static string W_P2_ToolWidthLabel {
            get {
                return ResourceManager.GetString("W_P2_ToolWidthLabel", resourceCulture);
            }
        }
        
        internal static string W_P2_WobjectNameLabel {
            get {
                return ResourceManager.GetString("W_P2_WobjectNameLabel", resourceCulture);
            }
        }
        
        internal static string W_P2_WorkObjectDescription {
            get {
                return ResourceManager.GetString("W_P2_WorkObjectDescription", resourceCulture);
            }
        }
        
        internal static string W_P3_AlongEdge {
            get {
                return ResourceManager.GetString("W_P3_AlongEdge", resourceCulture);
            }
        }
        
        internal static string W_P3_AlongEdgeDescription {
            get {
                return ResourceManager.GetString("W_P3_AlongEdgeDescription", resourceCulture);
            }
        }
        
        internal static string W_P3_CanNotUseMathematicPattern {
            get {
                return ResourceManager.GetString("W_P3_CanNotUseMathematicPattern", resourceCulture);
            }
        }
        
        internal static string W_P3_CustomizedPlaneCutting {
            get {
                return ResourceManager.GetString("W_P3_CustomizedPlaneCutting", resourceCulture);
            }
        }
        
        internal static string W_P3_CustomizedPlaneCuttingDescription {
            get {
                return ResourceManager.GetString("W_P3_CustomizedPlaneCuttingDescription", resourceCulture);
            }
        }
        
        internal static string W_P3_CustomizedPoints {
            get {
                return ResourceManager.GetString("W_P3_CustomizedPoints", resourceCulture);
            }
        }
        
        internal static string W_P3_CustomizedPointsDescription {
            get {
                return ResourceManager.GetString("W_P3_CustomizedPointsDescription", resourceCulture);
            }
        }
        
        internal static string W_P3_Error_AllFaceMustHaveFeatureLine {
            get {
                return ResourceManager.GetString("W_P3_Error_AllFaceMustHaveFeatureLine", resourceCulture);
            }
        }
        
        internal static string W_P3_Error_HaveNoFeatureLine {
            get {
                return ResourceManager.GetString("W_P3_Error_HaveNoFeatureLine", resourceCulture);
            }
        }
        
        internal static string W_P3_Error_MustSelectPattern {
            get {
                return ResourceManager.GetString("W_P3_Error_MustSelectPattern", resourceCulture);
            }
        }
        
        internal static string W_P3_Error_NeedMoreEdges {
            get {
                return ResourceManager.GetString("W_P3_Error_NeedMoreEdges", resourceCulture);
            }
        }
        
        internal static string W_P3_Error_NeedMorePoints {
            get {
                return ResourceManager.GetString("W_P3_Error_NeedMorePoints", resourceCulture);
            }
        }
        
        internal static string W_P3_Error_RadiusMustMoreThan0 {
            get {
                return ResourceManager.GetString("W_P3_Error_RadiusMustMoreThan0", resourceCulture);
            }
        }
        
        internal static string W_P3_Error_StartTheSameToEndPoint {
            get {
                return ResourceManager.GetString("W_P3_Error_StartTheSameToEndPoint", resourceCulture);
            }
        }
        
        internal static string W_P3_Mathematic {
            get {
                return ResourceManager.GetString("W_P3_Mathematic", resourceCulture);
            }
        }
        
        internal static string W_P3_MathematicDescription {
            get {
                return ResourceManager.GetString("W_P3_MathematicDescription", resourceCulture);
            }
        }
        
        internal static string W_P3_PatternInfoPageHelp {
            get {
                return ResourceManager.GetString("W_P3_PatternInfoPageHelp", resourceCulture);
            }
        }
        
        internal static string W_P3_PatternInfoPageTitle {
            get {
                return ResourceManager.GetString("W_P3_PatternInfoPageTitle", resourceCulture);
            }
        }
        
        internal static string W_P3_RayingPlaneCutting {
            get {
                return ResourceManager.GetString("W_P3_RayingPlaneCutting", resourceCulture);
            }
        }
        
        internal static string W_P3_RayingPlaneCuttingDescription {
            get {
                return ResourceManager.GetString("W_P3_RayingPlaneCuttingDescription", resourceCulture);
            }
        }
        
        internal static string W_P3_StraightPlaneCutting {
            get {
                return ResourceManager.GetString("W_P3_StraightPlaneCutting", resourceCulture);
            }
        }
        
        internal static string W_P3_StraightPlaneCuttingDescription {
            get {
                return ResourceManager.GetString("W_P3_StraightPlaneCuttingDescription", resourceCulture);
            }
        }
        
        internal static string W_P3_ToolAndWorkObjectInfoPageHelp {
            get {
                return ResourceManager.GetString("W_P3_ToolAndWorkObjectInfoPageHelp", resourceCulture);
            }
        }
        
        internal static string W_P3_ToolAndWorkObjectInfoPageTitle {
            get {
                return ResourceManager.GetString("W_P3_ToolAndWorkObjectInfoPageTitle", resourceCulture);
            }
        }
        
        internal static string W_P4_ApproachDepartStyleDescription {
            get {
                return ResourceManager.GetString("W_P4_ApproachDepartStyleDescription", resourceCulture);
            }
        }
        
        internal static string W_P4_ApproachDepartStyleLabel {
            get {
                return ResourceManager.GetString("W_P4_ApproachDepartStyleLabel", resourceCulture);
            }
        }
        
        internal static string W_P4_AutoCaculateSpinAngle {
            get {
                return ResourceManager.GetString("W_P4_AutoCaculateSpinAngle", resourceCulture);
            }
        }
        
        internal static string W_P4_AutoCaculateSpinAngleDescription {
            get {
                return ResourceManager.GetString("W_P4_AutoCaculateSpinAngleDescription", resourceCulture);
            }
        }
        
        internal static string W_P4_EndOffsetLabel {
            get {
                return ResourceManager.GetString("W_P4_EndOffsetLabel", resourceCulture);
            }
        }
        
        internal static string W_P4_EndTargetOffsetDescription {
            get {
                return ResourceManager.GetString("W_P4_EndTargetOffsetDescription", resourceCulture);
            }
        }
        
        internal static string W_P4_Error_MustSelectApproachDepartStyle {
            get {
                return ResourceManager.GetString("W_P4_Error_MustSelectApproachDepartStyle", resourceCulture);
            }
        }
        
        internal static string W_P4_Error_NumericInputFormatInvalid {
            get {
                return ResourceManager.GetString("W_P4_Error_NumericInputFormatInvalid", resourceCulture);
            }
        }
        
        internal static string W_P4_Error_NumericInputOutOfRange {
            get {
                return ResourceManager.GetString("W_P4_Error_NumericInputOutOfRange", resourceCulture);
            }
        }
        
        internal static string W_P4_OffsetLabel {
            get {
                return ResourceManager.GetString("W_P4_OffsetLabel", resourceCulture);
            }
        }
        
        internal static string W_P4_PathConnectionTypeClipping {
            get {
                return ResourceManager.GetString("W_P4_PathConnectionTypeClipping", resourceCulture);
            }
        }
        
        internal static string W_P4_PathConnectionTypeDescription {
            get {
                return ResourceManager.GetString("W_P4_PathConnectionTypeDescription", resourceCulture);
            }
        }
        
        internal static string W_P4_PathConnectionTypeLabel {
            get {
                return ResourceManager.GetString("W_P4_PathConnectionTypeLabel", resourceCulture);
            }
        }
        
        internal static string W_P4_PathConnectionTypeMiniclipping {
            get {
                return ResourceManager.GetString("W_P4_PathConnectionTypeMiniclipping", resourceCulture);
            }
        }
        
        internal static string W_P4_PathConnectionTypeMiniclippingWithoutLifting {
            get {
                return ResourceManager.GetString("W_P4_PathConnectionTypeMiniclippingWithoutLifting", resourceCulture);
            }
        }
        
        internal static string W_P4_PathConnectionTypeSweeping {
            get {
                return ResourceManager.GetString("W_P4_PathConnectionTypeSweeping", resourceCulture);
            }
        }
        
        internal static string W_P4_PathGroup {
            get {
                return ResourceManager.GetString("W_P4_PathGroup", resourceCulture);
            }
        }
        
        internal static string W_P4_ProtectDistancePathEndDescription {
            get {
                return ResourceManager.GetString("W_P4_ProtectDistancePathEndDescription", resourceCulture);
            }
        }
        
        internal static string W_P4_ProtectDistancePathEndLabel {
            get {
                return ResourceManager.GetString("W_P4_ProtectDistancePathEndLabel", resourceCulture);
            }
        }
        
        internal static string W_P4_ProtectDistancePathStartDescription {
            get {
                return ResourceManager.GetString("W_P4_ProtectDistancePathStartDescription", resourceCulture);
            }
        }
        
        internal static string W_P4_ProtectDistancePathStartLabel {
            get {
                return ResourceManager.GetString("W_P4_ProtectDistancePathStartLabel", resourceCulture);
            }
        }
        
        internal static string W_P4_SpinAngleLable {
            get {
                return ResourceManager.GetString("W_P4_SpinAngleLable", resourceCulture);
            }
        }
        
        internal static string W_P4_TargetAndPathInfoPageHelp {
            get {
                return ResourceManager.GetString("W_P4_TargetAndPathInfoPageHelp", resourceCulture);
            }
        }
        
        internal static string W_P4_TargetAndPathInfoPageTitle {
            get {
                return ResourceManager.GetString("W_P4_TargetAndPathInfoPageTitle", resourceCulture);
            }
        }
        
        internal static string W_P4_TargetGroup {
            get {
                return ResourceManager.GetString("W_P4_TargetGroup", resourceCulture);
            }
        }
        
        internal static string W_P4_TargetOffsetDescription {
            get {
                return ResourceManager.GetString("W_P4_TargetOffsetDescription", resourceCulture);
            }
        }
        
        internal static string W_P4_TargetSpinAngleDescription {
            get {
                return ResourceManager.GetString("W_P4_TargetSpinAngleDescription", resourceCulture);
            }
        }
        
        internal static string W_P4_TargetTravelAngleDescription {
            get {
                return ResourceManager.GetString("W_P4_TargetTravelAngleDescription", resourceCulture);
            }
        }
        
        internal static string W_P4_TargetWorkAngleDescription {
            get {
                return ResourceManager.GetString("W_P4_TargetWorkAngleDescription", resourceCulture);
            }
        }
        
        internal static string W_P4_ToolAvailableMachiningAngleDescription {
            get {
                return ResourceManager.GetString("W_P4_ToolAvailableMachiningAngleDescription", resourceCulture);
            }
        }
        
        internal static string W_P4_ToolAvailableMachiningAngleLabel {
            get {
                return ResourceManager.GetString("W_P4_ToolAvailableMachiningAngleLabel", resourceCulture);
            }
        }
        
        internal static string W_P4_TravelAngleLable {
            get {
                return ResourceManager.GetString("W_P4_TravelAngleLable", resourceCulture);
            }
        }
        
        internal static string W_P4_WorkAngleLable {
            get {
                return ResourceManager.GetString("W_P4_WorkAngleLable", resourceCulture);
            }
        }
        
        internal static string W_P5_AddPGSTemplateFailed {
            get {
                return ResourceManager.GetString("W_P5_AddPGSTemplateFailed", resourceCulture);
            }
        }
        
        internal static string W_P5_CurveSmallThanProtectDis {
            get {
                return ResourceManager.GetString("W_P5_CurveSmallThanProtectDis", resourceCulture);
            }
        }
        
        internal static string W_P5_NoCurves {
            get {
                return ResourceManager.GetString("W_P5_NoCurves", resourceCulture);
            }
        }
        
        internal static string W_P5_NoPathCreated {
            get {
                return ResourceManager.GetString("W_P5_NoPathCreated", resourceCulture);
            }
        }
        
        internal static string W_P5_PreviewNote {
            get {
                return ResourceManager.GetString("W_P5_PreviewNote", resourceCulture);
            }
        }
        
        internal static string W_P5_SavePGSTemplate {
            get {
                return ResourceManager.GetString("W_P5_SavePGSTemplate", resourceCulture);
            }
        }
        
        internal static string W_PleaseEnterTemplateName {
            get {
                return ResourceManager.GetString("W_PleaseEnterTemplateName", resourceCulture);
            }
        }
        
        internal static string W_PleaseEnterUniqueTemplateName {
            get {
                return ResourceManager.GetString("W_PleaseEnterUniqueTemplateName", resourceCulture);
            }
        }
        
        internal static string W_PleaseEnterValidTemplateName {
            get {
                return ResourceManager.GetString("W_PleaseEnterValidTemplateName", resourceCulture);
            }
        }
        
        internal static string W_PN1_CheckAutoConfig {
            get {
                return ResourceManager.GetString("W_PN1_CheckAutoConfig", resourceCulture);
            }
        }
        
        internal static string W_PN1_CheckSyncToVC {
            get {
                return ResourceManager.GetString("W_PN1_CheckSyncToVC", resourceCulture);
            }
        }
        
        internal static string W_PN1_DefaultPGS {
            get {
                return ResourceManager.GetString("W_PN1_DefaultPGS", resourceCulture);
            }
        }
        
        internal static string W_PN1_Error_ControllerNotExist {
            get {
                return ResourceManager.GetString("W_PN1_Error_ControllerNotExist", resourceCulture);
            }
        }
        
        internal static string W_PN1_Error_InvalidSolutionName {
            get {
                return ResourceManager.GetString("W_PN1_Error_InvalidSolutionName", resourceCulture);
            }
        }
        
        internal static string W_PN1_Error_InvalidTemplate {
            get {
                return ResourceManager.GetString("W_PN1_Error_InvalidTemplate", resourceCulture);
            }
        }
        
        internal static string W_PN1_Error_TaskNotExist {
            get {
                return ResourceManager.GetString("W_PN1_Error_TaskNotExist", resourceCulture);
            }
        }
        
        internal static string W_PN1_MachiningSolutionPageHelp {
            get {
                return ResourceManager.GetString("W_PN1_MachiningSolutionPageHelp", resourceCulture);
            }
        }
        
        internal static string W_PN1_MachiningSolutionPageTitle {
            get {
                return ResourceManager.GetString("W_PN1_MachiningSolutionPageTitle", resourceCulture);
            }
        }
        
        internal static string W_PN1_NotUsePGS {
            get {
                return ResourceManager.GetString("W_PN1_NotUsePGS", resourceCulture);
            }
        }
        
        internal static string W_PN1_SelectController {
            get {
                return ResourceManager.GetString("W_PN1_SelectController", resourceCulture);
            }
        }
        
        internal static string W_PN1_SelectExistingPGSTemplate {
            get {
                return ResourceManager.GetString("W_PN1_SelectExistingPGSTemplate", resourceCulture);
            }
        }
        
        internal static string W_PN1_SelectPGSTemplate {
            get {
                return ResourceManager.GetString("W_PN1_SelectPGSTemplate", resourceCulture);
            }
        }
        
        internal static string W_PN1_SelectTask {
            get {
                return ResourceManager.GetString("W_PN1_SelectTask", resourceCulture);
            }
        }
        
        internal static string W_PN1_SolutionName {
            get {
                return ResourceManager.GetString("W_PN1_SolutionName", resourceCulture);
            }
        }
        
        internal static string W_PreviewResultPageHelp {
            get {
                return ResourceManager.GetString("W_PreviewResultPageHelp", resourceCulture);
            }
        }
        
        internal static string W_PreviewResultPageTitle {
            get {
                return ResourceManager.GetString("W_PreviewResultPageTitle", resourceCulture);
            }
        }
        
        internal static string W_SyncToVC {
            get {
                return ResourceManager.GetString("W_SyncToVC", resourceCulture);
            }
        }
        
        internal static string W_SyncToVCFailed {
            get {
                return ResourceManager.GetString("W_SyncToVCFailed", resourceCulture);
            }
        }
        
        internal static string W_SyncToVCSuccessed {
            get {
                return ResourceManager.GetString("W_SyncToVCSuccessed", resourceCulture);
            }
        }
        
        internal static string W_WizardTitle {
            get {
                return ResourceManager.GetString("W_WizardTitle", resourceCulture);
            }
        }
    }
}
