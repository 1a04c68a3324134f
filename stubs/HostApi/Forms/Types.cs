// Stand-in for the host's API: the controls of the host's forms namespace.
// Type declarations; members live beside them in this folder.

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public partial class GraphicControl { }
    public partial class GraphicPicker { }
    public partial class GraphicPickEventArgs { }
    public partial class MouseRectangleEventArgs { }
    public partial class RefCoordSys { }
    public partial class RefCoordSysItem { }
    public partial class NumericTextBox : System.Windows.Forms.Control { }
    public partial class NumericTextBoxArray : System.Windows.Forms.Control { }
    public partial class PositionControl : System.Windows.Forms.Control { }
    public partial class ReferenceComboBox : System.Windows.Forms.Control { }
    public partial class WorldRefCoordSys : RefCoordSys { }
    public partial class UcsRefCoordSys : RefCoordSys { }
    public partial class ParentRefCoordSys : RefCoordSys { }
    public partial class LocalRefCoordSys : RefCoordSys { }
    public delegate void GraphicPickEventHandler(object sender, GraphicPickEventArgs e);
    public delegate void MouseRectangleEventHandler(object sender, MouseRectangleEventArgs e);
    public enum SnapMode { None, Face, Curves }
}

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum SelectionModes { Object, Part, Face, Faces, FaceMode, Surfaces }
}
