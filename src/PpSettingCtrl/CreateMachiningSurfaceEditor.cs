/*
 * Collects faces picked in the RobotStudio 3D view into a list and turns them into a named
 * machining surface node for one task. InitializeEdit binds the panel to a task and its surface
 * list node, subscribes to single picks and rectangle selections, and fills the list box, either
 * empty for a new surface or from an existing surface. Picks and rectangle selections append faces
 * only while the first "add new" item is selected; selecting rows in the list mirrors them back
 * into the station selection. The Create button validates the name and faces, then adds the node
 * inside an undo step and saves the task's machining data. CtrlClosingEdit must run when the panel
 * closes so the view event handlers are detached.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    /// <summary>
    /// Editor for creating a machining surface from faces selected in the 3D view.
    /// </summary>
    public partial class CreateMachiningSurfaceEditor : SettingEditor
    {
        /// <summary>
        /// Changed handler of the surface/tool data, which will be triggered when the editor fields are changed.
        /// </summary>
        /// <param name="r">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        public delegate void SurfaceChangedHandler(object r, EventArgs e);

        /// <summary>
        /// Change Event of the pp list.
        /// </summary>
        public event SurfaceChangedHandler SurfaceChanged;

        #region private member variable
        /// <summary>
        /// Context captured at construction; rectangle selections are posted through it so the list
        /// is populated later rather than inside the graphics event.
        /// </summary>
        private System.Threading.SynchronizationContext _context;
        /// <summary>
        /// Faces of the surface being built; list box item i always shows face i - 1, because item
        /// 0 is the "add new" entry.
        /// </summary>
        private List<Face> _myAllSelFacesList = new List<Face>();
        private LgTask _lgTask = null;
        /// <summary>
        /// Browser node holding the task's machining surfaces; its children's texts are the names
        /// that count as taken.
        /// </summary>
        private TreeNode _machiningSurfacesNode = null;
        /// <summary>
        /// Last graphic control fetched; it is re-read from MainClass before each subscribe,
        /// unsubscribe or examine.
        /// </summary>
        private GraphicControl _gc = null;
        /// <summary>
        /// Guards make sure each view handler is subscribed at most once and only removed when it
        /// was added.
        /// </summary>
        private bool _addPickSurfaceEvent = false;
        private bool _addMouseRectEvent = false;
        /// <summary>
        /// List box index of the face currently marked with a leading "+" because it was picked
        /// again in the view; 0 means no face is marked.
        /// </summary>
        private int _preSelectedFaceIndex = 0;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateMachiningSurfaceEditor"/> class.
        /// </summary>
        public CreateMachiningSurfaceEditor()
        {
            // Only builds the controls; no task is bound, so InitializeEdit must be called before
            // any method that uses _lgTask or _machiningSurfacesNode.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateMachiningSurfaceEditor"/> class.
        /// </summary>
        /// <param name="lgTask">Task of the current edit node.</param>
        /// <param name="MachiningSurfacesNode">Current machining surface node.</param>
        public CreateMachiningSurfaceEditor(LgTask lgTask, TreeNode MachiningSurfacesNode)
        {
            // Binds to the task right away in create mode, with buttons shown.
            InitializeComponent();
            InitializeEdit(lgTask.ControllerIndex, lgTask.TaskIndex, true);
            // Without a current context a default SynchronizationContext is created so Post in
            // GraphicControl_MouseRectangle always has a target.
            _context = System.Threading.SynchronizationContext.Current;
            if (_context == null)
            {
                _context = new System.Threading.SynchronizationContext();
            }
        }

        /// <summary>
        /// Gets the title of this editor.
        /// </summary>
        /// <value>Title of the editor.</value>
        public override string Title
        {
            get
            {
                // Looked up from resources each time, so it follows the current UI language.
                return ResManager.GetString("TW_TITLE_CREATE_SURFACE");
            }
        }

        /// <summary>
        /// Resets to create mode: no faces, only the "add new" row selected, no "+" mark, and a
        /// fresh unused default name.
        /// </summary>
        private void ToDoRefresh()
        {
            this._myAllSelFacesList.Clear();
            // The handler is detached while items change so it does not clear and rebuild the
            // station selection part way through; it is reattached before index 0 is set, so that
            // final change does reach it.
            this.selectedFace.SelectedIndexChanged -= this.selectedFace_SelectedIndexChanged;
            this.selectedFace.Items.Clear();
            this.selectedFace.Items.Add(ResManager.GetString("CREATEMS_AddNew"));
            this.selectedFace.SelectedIndexChanged += this.selectedFace_SelectedIndexChanged;
            this.selectedFace.SelectedIndex = 0;
            this._preSelectedFaceIndex = 0;

            this._tbName.Text = CreateNewSurfaceName();
        }

        /// <summary>
        /// Counts up from 1 and returns the first "Surface_n" that the task accepts as an unused
        /// RAPID name and that no existing surface node uses, ignoring case; for example, with
        /// nodes Surface_1 and surface_2 the result is Surface_3.
        /// </summary>
        private string CreateNewSurfaceName()
        {
            int index = 1;

            while (true)
            {
                string newSurfaceName = "Surface_" + index.ToString();
                if (_lgTask.IsValidRapidNameNotInUse(newSurfaceName))
                {
                    bool isExisting = false;
                    foreach (TreeNode tn in _machiningSurfacesNode.Nodes)
                    {
                        if (tn.Text.ToLower() == newSurfaceName.ToLower())
                        {
                            isExisting = true;
                            break;
                        }
                    }
                    if (!isExisting)
                    {
                        return newSurfaceName;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Listeners always receive a null sender and empty EventArgs.
        /// </summary>
        private void Fire_SurfaceChanged()
        {
            EventArgs e = new EventArgs();
            if (this.SurfaceChanged != null)
            {
                SurfaceChanged.Invoke(null, e);
            }
        }

        /// <summary>
        /// Invoked when pressing F1.
        /// </summary>
        public override void ShowHelp()
        {
        }

        /// <summary>
        /// Will happen when this editor is going to stop.
        /// clear some temporarily visualization which couldn't be kept when the editor is invisible.
        /// </summary>
        public override void CtrlClosingEdit()
        {
            // Hidden first, so the pick and rectangle handlers, which check Visible, ignore
            // anything still arriving.
            this.Visible = false;
            if (_addPickSurfaceEvent)
            {
                // Removing a fresh delegate works because delegates compare equal by target and
                // method; clearing the flag lets a later InitializeEdit subscribe again.
                GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
                _addPickSurfaceEvent = false;
            }

            if (_addMouseRectEvent)
            {
                // The control is fetched again; if none is available the flag stays set and the
                // handler stays attached.
                _gc = MainClass.GetGraphicControl();
                if (_gc != null)
                {
                    _gc.MouseRectangle -= new MouseRectangleEventHandler(GraphicControl_MouseRectangle);
                    _addMouseRectEvent = false;
                }
            }
        }
         
        /// <summary>
        /// Initialize the editor with the selected logic object for create.
        /// </summary>
        /// <param name="controllerIndex">Controller index.</param>
        /// <param name="taskIndexe">Task of the current edit node.</param>
        /// <param name="showButtons">Whether the edit and close buttons will be displayed.</param>
        public void InitializeEdit(int controllerIndex, int taskIndexe, bool showButtons)
        {
            _btnClose.Text = ResManager.GetString("BTN_CLOSE");
            _btnClear.Text = ResManager.GetString("BTN_CLEAR");
            _btnCreate.Text = ResManager.GetString("BTN_CREATE");

            // Assumes the active project is a station with the given controller and task indices.
            Station station = Project.ActiveProject as Station;
            RsTask task = station.Irc5Controllers[controllerIndex].Tasks[taskIndexe];
            _lgTask = new LgTask(task);

            //  Get the browser
            ToolWindows.PpBrowser browser = MainClass.BrowserToolWindow.Control.Controls[0] as ToolWindows.PpBrowser;

            // Surface list node of this task, used for the duplicate-name checks and as the parent
            // of created surfaces.
            this._machiningSurfacesNode = browser.GetSurfaceListNode(_lgTask.ControllerIndex, _lgTask.TaskIndex);

            // A new list replaces the old one, so a list previously returned by GetFaceList no
            // longer follows this editor.
            _myAllSelFacesList = new List<Face>();

            this.Enabled = true;
            if (!_addPickSurfaceEvent)
            {
                // Single picks in the view add or mark faces in GraphicPicker_GraphicPick.
                GraphicPicker.GraphicPick += new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
                _addPickSurfaceEvent = true;
            }

            if (!_addMouseRectEvent)
            {
                _gc = MainClass.GetGraphicControl();
                if (_gc != null)
                {
                    // Rectangle selections in the view are handled by
                    // GraphicControl_MouseRectangle.
                    _gc.MouseRectangle += new MouseRectangleEventHandler(GraphicControl_MouseRectangle);
                    _addMouseRectEvent = true;
                }
            }

            //change the 3DControl selection setting
            if (GraphicControl.ActiveGraphicControl != null && GraphicControl.ActiveGraphicControl.Picker != null)
            {
                // Switches the view picker to faces so that picks deliver Face objects, the only
                // type this editor accepts.
                MainClass.GetGraphicControl().Picker.SelectionMode = SelectionModes.Faces;
            }

            // Runs after the task and node are set because the default name depends on both.
            ToDoRefresh();

            if (showButtons)
            {
                _btnClose.Visible = true;
                _btnClear.Visible = true;
                _btnCreate.Visible = true;
            }
            else
            {
                _btnClose.Visible = false;
                _btnClear.Visible = false;
                _btnCreate.Visible = false;
            }
        }

        /// <summary>
        /// Initialize the editor with a selected surface.
        /// </summary>
        /// <param name="machiningSurfaceName">Name of the selected machining surface.</param>
        /// <param name="faceList">Faces of the selected surface.</param>
        /// <param name="showButtons">Whether the edit and close buttons will be displayed.</param>
        /// <param name="enableModify">Whether the selected surface can be modified.</param>
        public void InitializeEdit(int controllerIndex, int taskIndexe, string machiningSurfaceName, Face[] faceList, bool showButtons, bool enableModify)
        {
            _btnClose.Text = ResManager.GetString("BTN_CLOSE");
            _btnClear.Text = ResManager.GetString("BTN_CLEAR");
            _btnCreate.Text = ResManager.GetString("BTN_CREATE");

            Station station = Project.ActiveProject as Station;
            RsTask task = station.Irc5Controllers[controllerIndex].Tasks[taskIndexe];
            _lgTask = new LgTask(task);

            //  Get the browser
            ToolWindows.PpBrowser browser = MainClass.BrowserToolWindow.Control.Controls[0] as ToolWindows.PpBrowser;

            this._machiningSurfacesNode = browser.GetSurfaceListNode(_lgTask.ControllerIndex, _lgTask.TaskIndex);

            _myAllSelFacesList = new List<Face>(); ;

            // A read-only editor detaches from the view entirely, so it cannot change the shown
            // surface.
            this.Enabled = enableModify;
            if (this.Enabled)
            {
                if (!_addPickSurfaceEvent)
                {
                    GraphicPicker.GraphicPick += new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
                    _addPickSurfaceEvent = true;
                }

                if (!_addMouseRectEvent)
                {
                    _gc = MainClass.GetGraphicControl();
                    if (_gc != null)
                    {
                        _gc.MouseRectangle += new MouseRectangleEventHandler(GraphicControl_MouseRectangle);
                        _addMouseRectEvent = true;
                    }
                }
                //change the 3DControl selection setting
                if (GraphicControl.ActiveGraphicControl != null && GraphicControl.ActiveGraphicControl.Picker != null)
                {
                    GraphicControl.ActiveGraphicControl.Picker.SelectionMode = SelectionModes.Faces;
                }
            }
            else
            {
                if (_addPickSurfaceEvent)
                {
                    GraphicPicker.GraphicPick -= new GraphicPickEventHandler(this.GraphicPicker_GraphicPick);
                    _addPickSurfaceEvent = false;
                }
                if (_addMouseRectEvent)
                {
                    _gc = MainClass.GetGraphicControl();
                    if (_gc != null)
                    {
                        _gc.MouseRectangle -= new MouseRectangleEventHandler(GraphicControl_MouseRectangle);
                        _addMouseRectEvent = false;
                    }
                }
            }

            this.selectedFace.SelectedIndexChanged -= this.selectedFace_SelectedIndexChanged;
            this.selectedFace.Items.Clear();
            this._preSelectedFaceIndex = 0;
            this.selectedFace.Items.Add(ResManager.GetString("CREATEMS_AddNew"));
            // Duplicate faces in faceList are listed once, keeping the one-to-one mapping between
            // list entries and rows after "add new".
            foreach (Face f in faceList)
            {
                if (!_myAllSelFacesList.Contains(f))
                {
                    _myAllSelFacesList.Add(f);
                    // Rows show the face type plus its hash code so that faces of the same type
                    // can be told apart.
                    this.selectedFace.Items.Add(f.TypeDisplayName + " (" + f.GetHashCode() + ")");
                }
            }
            this.selectedFace.SelectedIndexChanged += this.selectedFace_SelectedIndexChanged;

            // A read-only editor shows no selection; an editable one starts in "add new" mode.
            if (!this.Enabled)
            {
                this.selectedFace.SelectedIndex = -1;
            }
            else
            {
                this.selectedFace.SelectedIndex = 0;
            }

            this._tbName.Text = machiningSurfaceName;

            if (showButtons)
            {
                _btnClose.Visible = true;
                _btnClear.Visible = true;
                _btnCreate.Visible = true;
            }
            else
            {
                _btnClose.Visible = false;
                _btnClear.Visible = false;
                _btnCreate.Visible = false;
            }
        }

        /// <summary>
        /// GetSurfaceName from selectedMachiningSurface/name text field of this editor.
        /// </summary>
        /// <returns>Surface name.</returns>
        public string GetSurfaceName()
        {
            return _tbName.Text;
        }

        /// <summary>
        /// Get all faces selected
        /// </summary>
        /// <returns>all faces selected</returns>
        public List<Robotics.RobotStudio.Stations.Face> GetFaceList()
        {
            // Returns the live list, not a copy, so later picks, removals and clears show up in
            // it.
            return _myAllSelFacesList;
        }

        private void examineMenuItem_Click(object sender, EventArgs e)
        {
            // Index 0 is "add new" and has no face, so only rows from 1 upward map to
            // _myAllSelFacesList[index - 1].
            if (selectedFace.SelectedIndex > 0)
            {
                Face pfa = _myAllSelFacesList[selectedFace.SelectedIndex - 1];
                _gc = MainClass.GetGraphicControl();
                if (_gc != null)
                {
                    if (_gc.CanExamineObject(pfa))
                    {
                        // Asks the view to examine the face, only when the control reports it can.
                        _gc.ExamineObject(pfa, 0.2f);
                    }
                }
            }
        }

        private void removeMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedFace.SelectedIndex > 0)
            {
                // The face entry is removed first, while SelectedIndex still points at the row
                // being deleted.
                _myAllSelFacesList.RemoveAt(selectedFace.SelectedIndex - 1);

                selectedFace.SelectedIndexChanged -= this.selectedFace_SelectedIndexChanged;
                selectedFace.Items.RemoveAt(selectedFace.SelectedIndex);
                selectedFace.SelectedIndexChanged += this.selectedFace_SelectedIndexChanged;
                // Returns to "add new" mode; this time the handler runs and clears the station
                // selection.
                selectedFace.SelectedIndex = 0;
                Fire_SurfaceChanged();
            }
        }

        //Populate the editor with selected 3D object
        public void PopulateEditorWithSurfaces(object sender, MouseRectangleEventArgs e)
        {
            // Ignored while the panel is hidden or read-only.
            if (this.Visible && this.Enabled)
            {
                //prevent multiple selected objects from adding one by one.
                List<object> selObjectList = new List<object>();
                //filter and rearrange the selected Objects
                foreach (object o in DRAVEVIO.Robotics.RobotStudio.Selection.SelectedObjects)
                {
                    Face selectedFace = o as DRAVEVIO.Robotics.RobotStudio.Stations.Face;
                    // Hidden faces are neither checked nor removed here, but the second loop still
                    // adds them if they remain selected.
                    if (selectedFace != null && selectedFace.Visible == true)
                    {
                        bool visiable = false;
                        Robotics.Math.Vector3 viewDir = new Robotics.Math.Vector3(0.0, 0.0, 0.0);
                        Robotics.Math.Vector3 startPoint = new Robotics.Math.Vector3(0.0, 0.0, 0.0);
                        // A face is kept only when a normal is found at the surface point nearest
                        // the eye and that normal points toward the eye; faces with no normal
                        // count as not visible and are deselected.
                        if (selectedFace.GetNormalToSurface(_gc.LookFrom, ref startPoint, ref viewDir))
                        {
                            //transform the surface point to global coordinates
                            Robotics.Math.Vector3 globalViewDir = startPoint.TransformPoint(selectedFace.Body.Transform.Matrix, Matrix4.Identity);

                            Vector3 line = new Robotics.Math.Vector3(_gc.LookFrom.x - globalViewDir.x, _gc.LookFrom.y - globalViewDir.y, _gc.LookFrom.z - globalViewDir.z);
                            globalViewDir.Normalize();
                            line.Normalize();
                            // Example: eye at (0,0,10) and surface point at the origin give line
                            // (0,0,1); a normal of (0,0,1) gives dot 1 and the face stays, a
                            // normal of (0,0,-1) gives -1 and the face is removed.
                            if (line.Dot(viewDir) > 0.0)
                            {
                                visiable = true;
                            }
                        }
                        if (!visiable)
                        {
                            selObjectList.Add(selectedFace);
                        }
                    }
                }
                foreach (object o in selObjectList)
                {
                    DRAVEVIO.Robotics.RobotStudio.Selection.SelectedObjects.Remove(o);
                }

                //populate editor with the filtered and checked objects.
                this.selectedFace.SelectedIndexChanged -= this.selectedFace_SelectedIndexChanged;
                foreach (object o in DRAVEVIO.Robotics.RobotStudio.Selection.SelectedObjects)
                {
                    Face selectedFace = o as DRAVEVIO.Robotics.RobotStudio.Stations.Face;
                    if (selectedFace != null)
                    {
                        int index = _myAllSelFacesList.IndexOf(selectedFace);
                        if (index < 0)
                        {
                            // New faces are added only in "add new" mode; otherwise the list is
                            // put back into that mode and the face is not added, though a later
                            // face in the same selection can then be added.
                            if (this.selectedFace.SelectedIndex == 0)
                            {
                                _myAllSelFacesList.Add(selectedFace);
                                this.selectedFace.Items.Add(selectedFace.TypeDisplayName + " (" + selectedFace.GetHashCode() + ")");
                                // Reset to 0 because the handler is detached, so adding a row
                                // leaves the station selection alone.
                                this.selectedFace.SelectedIndex = 0;
                                Fire_SurfaceChanged();
                            }
                            else
                            {
                                this.selectedFace.SelectedIndex = 0;
                            }
                        }
                    }
                }
                this.selectedFace.SelectedIndexChanged += this.selectedFace_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Called on the graphics event; the work is posted so the handler returns at once and
        /// population runs later on the context's thread.
        /// </summary>
        private void GraphicControl_MouseRectangle(object sender, MouseRectangleEventArgs e)
        {
            if (_context == null)
            {
                // Fallback for a context not set at construction, as happens with the
                // parameterless constructor.
                _context = System.Threading.SynchronizationContext.Current;
            }
            _context.Post(delegate(object state)
            {
                this.PopulateEditorWithSurfaces(sender, e);
            },
            null);
        }

        /// <summary>
        /// Removes the leading "+" from the marked row by replacing the row with its text minus the
        /// first character, e.g. "+Face (1234)" becomes "Face (1234)", then clears the mark.
        /// </summary>
        private void removePreSelectedFlag(int validSelectedIndex)
        {
            // Does nothing when no row is marked or the marked index is past the end of the list.
            if (_preSelectedFaceIndex < this.selectedFace.Items.Count && _preSelectedFaceIndex > 0)
            {
                this.selectedFace.SelectedIndexChanged -= this.selectedFace_SelectedIndexChanged;
                string tmp = this.selectedFace.Items[_preSelectedFaceIndex].ToString();
                this.selectedFace.Items.RemoveAt(_preSelectedFaceIndex);
                this.selectedFace.Items.Insert(_preSelectedFaceIndex, tmp.Substring(1));
                _preSelectedFaceIndex = 0;
                // Replacing a row can change the selection, so the caller's index is restored if
                // it is in range; callers pass -1 when no index needs restoring.
                if (validSelectedIndex >= 0 && validSelectedIndex < this.selectedFace.Items.Count)
                {
                    this.selectedFace.SelectedIndex = validSelectedIndex;
                }
                this.selectedFace.SelectedIndexChanged += this.selectedFace_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// A single pick either marks a face already in the list or, in "add new" mode, appends a
        /// new one.
        /// </summary>
        private void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
        {
            if (this.Visible && this.Enabled)
            {
                // Picks on empty space and on objects other than faces are ignored.
                if (e.PickedObject == null)
                {
                    return;
                }
                if (e.PickedObject is Face)
                {
                    Face pickedFace = e.PickedObject as Face;
                    int index = this._myAllSelFacesList.IndexOf(pickedFace);
                    if (index >= 0)
                    {
                        // Any earlier mark is cleared first, so at most one row carries the "+".
                        removePreSelectedFlag(-1);
                        this.selectedFace.SelectedIndexChanged -= this.selectedFace_SelectedIndexChanged;
                        // The list box row is one past the list index because of the "add new"
                        // row; e.g. the face at list index 2 sits on row 3, which gets the "+" and
                        // becomes _preSelectedFaceIndex.
                        _preSelectedFaceIndex = index + 1;
                        this.selectedFace.Items.RemoveAt(_preSelectedFaceIndex);
                        this.selectedFace.Items.Insert(_preSelectedFaceIndex, "+" + pickedFace.TypeDisplayName + " (" + pickedFace.GetHashCode() + ")");
                        // Scrolls so the row just above the marked one is at the top, which keeps
                        // the marked row in view.
                        this.selectedFace.TopIndex = (int)index;
                        this.selectedFace.SelectedIndexChanged += this.selectedFace_SelectedIndexChanged;
                    }
                    else if (this.selectedFace.SelectedIndex == 0)
                    {
                        this._myAllSelFacesList.Add(pickedFace);
                        this.selectedFace.SelectedIndexChanged -= this.selectedFace_SelectedIndexChanged;
                        this.selectedFace.Items.Add(pickedFace.TypeDisplayName + " (" + pickedFace.GetHashCode() + ")");
                        // Scrolls to the new last row so the added face is visible.
                        this.selectedFace.TopIndex = this.selectedFace.Items.Count - 1;
                        this.selectedFace.SelectedIndexChanged += this.selectedFace_SelectedIndexChanged;
                        removePreSelectedFlag(-1);
                        Fire_SurfaceChanged();
                    }
                    else
                    {
                        // A new face picked while a face row is selected is not added; only the
                        // mark is cleared.
                        removePreSelectedFlag(-1);
                    }
                }
            }
        }

        //Create button onClick handler
        private void _btnCreate_Click(object sender, System.EventArgs e)
        {
            // Checks run in order and stop at the first failure: empty name, invalid or used RAPID
            // name, a name an existing surface node already has (ignoring case), no faces, faces
            // not from a part in the station, faces from more than one part.
            if (_tbName.Text.Length <= 0)
            {
                MessageBox.Show(ResManager.GetString("MSG_DLG_NAME_NOT_EMPTY"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Text is used as typed; surrounding spaces are not trimmed.
            if (!_lgTask.IsValidRapidNameNotInUse(_tbName.Text))
            {
                MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_NAME"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            foreach (TreeNode tn in _machiningSurfacesNode.Nodes)
            {
                if (tn.Text.ToLower() == _tbName.Text.ToLower())
                {
                    MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_NAME"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }


            if (_myAllSelFacesList.Count <= 0)
            {
                MessageBox.Show(ResManager.GetString("MSG_DLG_FACES_MUST_FROM_PART"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                Station station = Project.ActiveProject as Station;
                foreach (Face face in _myAllSelFacesList)
                {
                    // Accepted only when the face's body belongs to a part that has a parent and
                    // whose name is among the station's graphic components.
                    DRAVEVIO.Robotics.RobotStudio.Stations.Part part = face.Body.Parent as DRAVEVIO.Robotics.RobotStudio.Stations.Part;
                    //the Face shouldn't be directly from a Station, i.e. the part isn't directly under the station.
                    if (part.Parent == null || !station.GraphicComponents.Contains(part.Name))
                    {
                        MessageBox.Show(ResManager.GetString("MSG_DLG_FACES_MUST_FROM_PART"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                //all the faces should be under the same part.
                Part prePart = null;
                // Each face is compared with the previous one; since equality chains along the
                // list, all faces must share one part, e.g. faces from parts A, A, B fail at the
                // third.
                foreach (Face face in _myAllSelFacesList)
                {
                    Part part = face.Body.Parent as DRAVEVIO.Robotics.RobotStudio.Stations.Part;
                    if (prePart != null && !prePart.Equals(part))
                    {
                        MessageBox.Show(ResManager.GetString("MSG_DLG_FACES_MUST_FROM_THE_SAME_PART"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    prePart = part;
                }

                // Controller, task and path view indices for the new node come from the surface
                // list node's data.
                TreeViewNodeData.NodeBase parentData = _machiningSurfacesNode.Tag as TreeViewNodeData.NodeBase;

                TreeNode newNode = null;

                // The same name labels the undo step and both log lines.
                string undoStepName = OtherForms.UserMessage.GetUndoStepName(_lgTask.Task.Name, ResManager.GetString("CREATEMS_CreateMachiningSurface"), _tbName.Text);
                // Everything up to UndoStepEnd is grouped into one undo step, so the user can undo
                // the creation as a whole.
                MainClass.UndoStepStart(undoStepName, false);

                try
                {
                    //Create face list
                    List<Face> faceList = new List<Face>();
                    // The node gets its own array of faces, so later changes to the editor list do
                    // not affect it.
                    foreach (Face face in _myAllSelFacesList)
                    {
                        faceList.Add(face);
                    }

                    //Add face list into tool data
                    TreeViewNodeData.NodeMachiningSurface dataofNodeMachiningSurface = new DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData.NodeMachiningSurface(parentData.ControllerIndex, parentData.TaskIndex, parentData.PathViewListIndex, faceList.ToArray(), _tbName.Text);
                    newNode = new TreeNode();
                    newNode.Tag = dataofNodeMachiningSurface;

                    // Fills the new tree node's display from its data.
                    dataofNodeMachiningSurface.UpdateTreeNode(newNode);

                    // Added to the browser before saving, because the save walks the surface list
                    // node's parent.
                    _machiningSurfacesNode.Nodes.Add(newNode);

                    // Writes the task's whole machining data structure, which now includes the new
                    // surface.
                    _lgTask.SaveMachiningDataStructure(_machiningSurfacesNode.Parent);

                    MainClass.OutputLog(LogMessageSeverity.Information, undoStepName, ResManager.GetString("_SUCCEED"));
                }
                catch (System.Exception exp)
                {
                    // On failure the undo step is rolled back and the node removed again, so the
                    // browser matches the saved data.
                    MainClass.UndoStepRollback();
                    MainClass.OutputLog(LogMessageSeverity.Error, undoStepName, ResManager.GetString("_FAILED") + exp.Message);

                    if (newNode != null)
                    {
                        _machiningSurfacesNode.Nodes.Remove(newNode);
                        newNode = null;
                    }
                }
                finally
                {
                    // Ends the undo step whether creation worked or failed.
                    MainClass.UndoStepEnd();
                }

                // Runs after success and after failure alike, clearing the faces and proposing the
                // next free name.
                ToDoRefresh();
            }
        }


        /// <summary>
        /// A context menu with Examine and Remove opens only for a right click on the one selected
        /// row, and only if that row is a face, not "add new".
        /// </summary>
        private void selectedFace_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ListBox.SelectedIndexCollection indexes = selectedFace.SelectedIndices;
                if (indexes != null && indexes.Count == 1)
                {
                    // IndexFromPoint returns -1 when the click falls below the last row.
                    int x = selectedFace.IndexFromPoint(e.Location);
                    Point rightClickPoint = new Point();
                    rightClickPoint = selectedFace.PointToScreen(e.Location);
                    if (x != -1 && x > 0 && selectedFace.SelectedIndex == x)
                    {
                        // A new menu is built on each right click; both items act on the current
                        // SelectedIndex.
                        ContextMenuStrip strip = new ContextMenuStrip();
                        ToolStripMenuItem examineMenuItem = new ToolStripMenuItem(ResManager.GetString("CREATEMS_MenuExamine"));
                        examineMenuItem.Click += new EventHandler(examineMenuItem_Click);
                        strip.Items.Add(examineMenuItem);
                        ToolStripMenuItem removeMenuItem = new ToolStripMenuItem(ResManager.GetString("CREATEMS_MenuRemove"));
                        removeMenuItem.Click += new EventHandler(removeMenuItem_Click);
                        strip.Items.Add(removeMenuItem);
                        strip.Dock = DockStyle.Right;
                        if (selectedFace.Items.Count == 1)
                        {
                            strip.Enabled = false;
                        }

                        strip.Closed += delegate { this.BeginInvoke(new MethodInvoker(strip.Dispose)); };
                        strip.Show(rightClickPoint);
                    }
                }
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Asks for confirmation and does nothing unless the user chooses OK.
            if (MessageBox.Show(ResManager.GetString("MSG_ClearAllSelectedFaces"), this.Text, MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
            {
                _myAllSelFacesList.Clear();
                selectedFace.SelectedIndexChanged -= this.selectedFace_SelectedIndexChanged;
                selectedFace.Items.Clear();
                selectedFace.Items.Add(ResManager.GetString("CREATEMS_AddNew"));

                // Reattached before index 0 is set, so the handler clears the station selection.
                selectedFace.SelectedIndexChanged += this.selectedFace_SelectedIndexChanged;
                selectedFace.SelectedIndex = 0;
                this._preSelectedFaceIndex = 0;
                Fire_SurfaceChanged();
            }
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing goes through the properties window, which ends this editor.
            MainClass.PropertiesToolWindow.CloseSettingEditor();
        }

        /// <summary>
        /// Keeps the list box and the station selection in step, and keeps "add new" from being
        /// selected together with faces.
        /// </summary>
        private void selectedFace_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Removes any "+" mark and keeps the user's current row selected.
            this.removePreSelectedFlag(selectedFace.SelectedIndex);
            // If "add new" is selected along with face rows, only "add new" stays selected; the
            // handler is detached so the reset does not call this method again.
            if (selectedFace.SelectedIndex == 0 && selectedFace.SelectedIndices.Count > 1)
            {
                selectedFace.SelectedIndexChanged -= this.selectedFace_SelectedIndexChanged;
                selectedFace.SelectedIndices.Clear();
                selectedFace.SelectedIndices.Add(0);
                selectedFace.SelectedIndexChanged += this.selectedFace_SelectedIndexChanged;
            }
            ListBox.SelectedIndexCollection indexes = selectedFace.SelectedIndices;
            Station station = Project.ActiveProject as Station;

            if (station != null)
            {
                // The station selection is rebuilt from scratch to match the selected rows.
                station.Selection.Clear();
                foreach (int i in indexes)
                {
                    // Row 0 and rows past the end have no face and are skipped; e.g. rows {1,3}
                    // select faces 0 and 2.
                    if (i - 1 >= 0 && i - 1 < _myAllSelFacesList.Count)
                    {
                        station.Selection.Add(_myAllSelFacesList[i - 1]);
                    }
                }
            }
        }
    }
}
