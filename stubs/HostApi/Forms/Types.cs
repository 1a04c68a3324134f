// Stand-in for the host's API: the controls of the host's forms namespace.
// Type declarations; members live beside them in this folder.

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public partial class GraphicControl : System.Windows.Forms.UserControl { }
    public partial class GraphicPicker { }
    public partial class GraphicPickEventArgs : System.EventArgs { }
    public partial class MouseRectangleEventArgs : System.EventArgs { }
    public partial class TemporaryGraphicCollection { }
    public partial class RefCoordSys { }
    public partial class RefCoordSysItem { }
    public partial class NumericTextBox : System.Windows.Forms.UserControl { }
    public partial class NumericTextBoxArray : System.Windows.Forms.UserControl { }
    public partial class PositionControl : NumericTextBoxArray { }
    public partial class ReferenceComboBox : System.Windows.Forms.ComboBox { }
    public partial class WorldRefCoordSys : RefCoordSysItem { }
    public partial class UcsRefCoordSys : RefCoordSysItem { }
    public partial class ParentRefCoordSys : RefCoordSysItem { }
    public partial class LocalRefCoordSys : RefCoordSysItem { }
    public delegate void GraphicPickEventHandler(object sender, GraphicPickEventArgs e);
    public delegate void MouseRectangleEventHandler(object sender, MouseRectangleEventArgs e);
    [System.Flags] public enum SnapMode { None = 0, Face = 1, Curves = 2 }
}

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum SelectionModes { Object, Part, Face, Faces, FaceMode, Surfaces }
}
