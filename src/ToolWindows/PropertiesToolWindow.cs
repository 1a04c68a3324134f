/*
 * Hosts at most one SettingEditor at a time inside the tool window's content control.
 * ShowSettingEditor closes any editor already open, docks the new one to fill the window, makes
 * the window visible and copies the editor's title into the caption. While an editor is open, its
 * TitleChanged event keeps the caption in step. CloseSettingEditor detaches that handler, lets the
 * editor finish through CtrlClosingEdit, clears the controls, restores the default caption, hides
 * the window and moves focus back to the browser's active tab view. The _settingEditor field is
 * the only state the methods share, and it is null whenever nothing is shown.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
  using System;
  using System.Windows.Forms;
  using DRAVEVIO.Robotics.RobotStudio;
  using DRAVEVIO.Robotics.RobotStudio.Environment;
  using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;

  /// <summary>
  /// The properties tool window that is located to the right of the 3D workspace on the default
  /// layout and contains the properties editor control.
  /// </summary>
  public class PropertiesToolWindow : ToolWindow
  {
    #region Data Members
    /// <summary>
    /// Editor currently docked in the window; null after CloseEditor runs or when OpenEditor was
    /// given null.
    /// </summary>
    private SettingEditor _settingEditor;
    #endregion // Data Members

    #region Properties
    /// <summary>
    /// Gets the properties editor that is shown on the properties tool window.
    /// </summary>
    public SettingEditor SettingEditor
    {
      get { return _settingEditor; }
    }
    #endregion // Properties

    #region Construction
    /// <summary>
    /// Initializes a new instance of the PropertiesToolWindow class.
    /// </summary>
    /// <param name="id">The object used for identifying the tool window.</param>
    /// <param name="control">The control used as the content of the tool window.</param>
    /// <param name="caption">The caption drawn on the tool window.</param>
    public PropertiesToolWindow(object id, Control control, string caption)
      : base(id, control, caption)
    { }
    #endregion // Construction

    #region Interface
    /// <summary>
    /// Displays the specified editor on the properties tool window by adding
    /// the editor control to the Controls collection of the window.
    /// </summary>
    /// <param name="editor">The editor to display.</param>
    public void ShowSettingEditor(SettingEditor editor)
    {
      // OpenEditor closes the previous editor first, so the old TitleChanged handler is removed
      // before the new one is attached.
      OpenEditor(editor);
      Visible = true;
      // UpdateTitle reads the editor's Title, so it runs only for a non-null editor; with null
      // the default caption set by CloseEditor stays.
      if (editor != null)
        UpdateTitle(editor);
    }

    /// <summary>
    /// Hides the displayed editor by removing the editor control from the Controls
    /// collection of the window.
    /// </summary>
    public void CloseSettingEditor()
    {
      CloseEditor();
      Visible = false;
      // The browser tool window's first child control is expected to be a PpBrowser; giving focus
      // to its active tab view moves keyboard input away from the window that was just hidden.
      PpBrowser browser = ((DRAVEVIO.Robotics.RobotStudio.Environment.Window)MainClass.BrowserToolWindow).Control.Controls[0] as PpBrowser;
      browser.ActiveTabView.Focus();
    }
    #endregion // Interface

    #region Implementation
    /// <summary>
    /// Opens the specified editor by setting the editor control as the contents of the 
    /// properties tool window.
    /// </summary>
    /// <param name="editor">The editor to display.</param>
    private void OpenEditor(SettingEditor editor)
    {
      // If another editor control exist, close it
      CloseEditor();

      // Set the form that we are supposed to show on the properties tool window
      _settingEditor = editor;
      // With a null editor the window is left empty and shows the default caption set by
      // CloseEditor.
      if (_settingEditor != null) {
        _settingEditor.Visible = true;
        // listen to when title is changed
        _settingEditor.TitleChanged += new SettingEditor.TitleChangedEventHandler(_settingEditor_TitleChanged);

        // Add control to the tool window
        Control.Controls.Add(_settingEditor);
        // Docking after the add makes the editor fill the tool window's content area and resize
        // with it.
        _settingEditor.Dock = DockStyle.Fill;
      }
    }

    /// <summary>
    /// Sets the field as well as the caption; ShowSettingEditor passes the same editor it just
    /// opened, so on that path the field does not change.
    /// </summary>
    public void UpdateTitle(SettingEditor editor)
    {
      _settingEditor = editor;
      Caption = _settingEditor.Title;
    }

    /// <summary>
    /// Closes the currently open editor.
    /// </summary>
    private void CloseEditor() {
      // Removing the handler before CtrlClosingEdit stops the closed editor from changing this
      // window's caption afterwards.
      if (_settingEditor != null) {
        // Remove listener
        _settingEditor.TitleChanged -= new SettingEditor.TitleChangedEventHandler(_settingEditor_TitleChanged);

        //close editor
        _settingEditor.CtrlClosingEdit();
        _settingEditor = null;
      }

      // Clear any controls from tool window
      Control.Controls.Clear();
      // Controls are cleared and the localized default caption is restored even when no editor was
      // open.
      Caption = ResManager.GetString("TW_TITLE_PROPERTIES_VIEW");
    }

    /// <summary>
    /// Invoked when the title of the currently open properties editor has been changed.
    /// Updates the caption of the tool window with the new title.
    /// </summary>
    private void _settingEditor_TitleChanged() {
      // The handler is attached only while _settingEditor is set, so the field is non-null
      // whenever this runs.
      Caption = _settingEditor.Title;
    }
    #endregion  // Implementation
  }
}
