// Stand-in for the host's API: the UI environment, logging, options, units and the licence server.
// Type declarations; members live beside them in this folder.

namespace DRAVEVIO.Robotics.RobotStudio
{
    public abstract partial class HostedAddInBase { }
    public partial class Logger { }
    public partial class LogMessage { }
    public partial class Options { }
    public partial class LicenseValidator { }
    public partial class LicenseInformation { }
    public partial class MeasuringUnit { }
    public partial class Quantity { }
    public enum LogMessageSeverity { Information, Warning, Error }
    public enum BuiltinQuantity { None, NoQuantity, Length, Position }
    public enum LicenseHoldType { SessionHold }
}

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public static partial class UIEnvironment { }
    public partial class VisualStyle { }
    public partial class MainForm : System.Windows.Forms.Form { }
    public partial class Window : System.IDisposable { }
    public partial class WindowCollection : System.Collections.Generic.IEnumerable<Window> { }
    public partial class DocumentWindow : Window { }
    public partial class RibbonTab { }
    public partial class RibbonGroup { }
    public partial class CommandBar { }
    public partial class CommandBarControl { }
    public partial class ChangeNotifyingCollection<T> : System.Collections.ObjectModel.Collection<T> { }
    public partial class CommandBarControlCollection : ChangeNotifyingCollection<CommandBarControl> { }
    public partial class ExecuteCommandEventArgs : System.EventArgs { }
    public partial class ExecutedCommandEventArgs : System.EventArgs { }
    public partial class TrackCommandBarControlEventArgs : System.EventArgs { }
    public partial class UpdateCommandUIEventArgs : System.EventArgs { }
    public partial class ToolWindow : Window { }
    public partial class CommandBarButton : CommandBarControl { }
    public partial class CommandBarComboBox : CommandBarControl { }
    public partial class CommandBarHeader : CommandBarControl { }
    public partial class CommandBarPopup : CommandBarControl { }
    public partial class CommandBarSeparator : CommandBarControl { }
    public partial class CommandBarComboBoxItem { }
    public enum RibbonControlLayout { Small, Medium, Large }
    public delegate void ExecuteCommandEventHandler(object sender, ExecuteCommandEventArgs e);
    public delegate void ExecutedCommandEventHandler(object sender, ExecutedCommandEventArgs e);
    public delegate void TrackCommandBarControlEventHandler(object sender, TrackCommandBarControlEventArgs e);
    public delegate void UpdateCommandUIEventHandler(object sender, UpdateCommandUIEventArgs e);
    public partial class ToolBarControl : System.Windows.Forms.ToolStrip { }
}
