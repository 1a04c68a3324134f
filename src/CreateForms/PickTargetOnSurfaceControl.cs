/*
 * Lets the user build an ordered list of points by clicking on a given set of faces in the 3D view
 * while EnableControl is true. Picks arrive through GraphicPicker.GraphicPick. They are converted
 * into the frame of the part that owns the first face and stored in _points. The collection's
 * Changed event drives _points_Changed, which rewrites the list box and calls UpdateIndicator to
 * redraw a sphere per point and a polyline through them. List-box row 0 is a fixed placeholder, so
 * row r shows _points[r - 1], and new picks are accepted only while that row is selected.
 * ListChanged tells the owner after each add, delete or clear.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using System.Globalization;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms
{
    /// <summary>
    /// Summary description for PickTargetOnSurfaceControl.
    /// </summary>
    public class PickTargetOnSurfaceControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Culture used to format the coordinates shown in the list box.
        /// </summary>
        CultureInfo _ci = ResManager.CultureInfo;

        /// <summary>
        /// Picked points in the reference part's frame, kept in pick order; list-box row i + 1
        /// shows element i.
        /// </summary>
        private PointCollection _points = new PointCollection();

        const double distanceError = 0.0001;
        const int validdig = 4;

        /// <summary>
        /// Guards against subscribing to GraphicPick twice when EnableControl is toggled on and
        /// off.
        /// </summary>
        private bool _addPickSurfaceEvent = false;

        /// <summary>
        /// Faces that accept picks; the part owning the first face gives the frame in which points
        /// are stored.
        /// </summary>
        public Face[] _facelist;

        /// <summary>
        /// Owner part of the first face; its global matrix converts stored points to world
        /// coordinates for the markers and for Examine.
        /// </summary>
        private Part _referencePart;

        public delegate void PickTargetOnSurfaceControlEventHandler(object r, EventArgs e);

        /// <summary>
        /// The event is raised while the user adds, removes or moves a sampled point
        /// </summary>
        public event PickTargetOnSurfaceControlEventHandler ListChanged;

        #region Indicator object to draw Sampled Points in graphics window
        //the picked points and the line through them are shown with these indicators

        //the indicator object to show the feature line
        IndicatorObject _indicatorFeatureLine = null;
        //the indicator objectlist to show the picked points
        private List<IndicatorObject> _indicatorPoints = new List<IndicatorObject>();
        #endregion


        /// <summary>
        /// The face list must hold at least one face, since its first face sets _referencePart. The
        /// placeholder row is added and selected before SetBtnStatus, so all three buttons start
        /// disabled. _points_Changed is hooked last, once the list box already holds its
        /// placeholder.
        /// </summary>
        public PickTargetOnSurfaceControl(Face[] facelist)
        {
            InitializeComponent();

            this._selectedPointsListLabel.Text = ResManager.GetString("Selected_Points");

            //add the "Click to select Targets.." item object in the ListBox
            this._selectedPointsListCtrl.Items.Add(ResManager.GetString("CustomizedFLPC_FeatureLineAddPoint"));

            this._btnClearAllPoints.Text = ResManager.GetString("CustomizedFLPC_ClearAllPoints");

            _facelist = facelist;

            //initialize the item "Click to select target.." as selected
            this._selectedPointsListCtrl.SelectedIndex = 0;                     
            

            SetBtnStatus();
            // These images replace the ones the designer assigned.
            m_btnMoveUp.Image = Resources.MoveUpArrow;
            m_btnMoveDown.Image = Resources.MoveDownArrow;
            m_btnDelete.Image = Resources.Remove;
            _referencePart = _facelist[0].Body.Parent as Part;
            _points.Changed += new PointCollection.ChangedHandler(_points_Changed);
        }

        /// <summary>
        /// Enables Move Up, Move Down and Delete from the current selection, treating row 0 as the
        /// placeholder. Several selected rows, the placeholder or no selection (-1) disable all
        /// three. Otherwise the first point cannot move up, the last cannot move down, and a lone
        /// point can only be deleted; for example with three points (four rows) and row 3 selected,
        /// only Up and Delete are on.
        /// </summary>
        private void SetBtnStatus()
        {

            if (this._selectedPointsListCtrl.SelectedIndices.Count > 1)
            {
                m_btnMoveUp.Enabled = false;
                this.m_btnMoveDown.Enabled = false;
                this.m_btnDelete.Enabled = false;
                return;
            }

            if (this._selectedPointsListCtrl.SelectedIndex <= 0)
            {
                m_btnMoveUp.Enabled = false;
                this.m_btnMoveDown.Enabled = false;
                this.m_btnDelete.Enabled = false;
            }
            else if (this._selectedPointsListCtrl.SelectedIndex == 1
                && this._selectedPointsListCtrl.Items.Count > 2)
            {
                m_btnMoveUp.Enabled = false;
                this.m_btnMoveDown.Enabled = true;
                this.m_btnDelete.Enabled = true;
            }
            else if (this._selectedPointsListCtrl.SelectedIndex == 1
                && this._selectedPointsListCtrl.Items.Count == 2)
            {
                m_btnMoveUp.Enabled = false;
                this.m_btnMoveDown.Enabled = false;
                this.m_btnDelete.Enabled = true;
            }
            else if (this._selectedPointsListCtrl.SelectedIndex == this._selectedPointsListCtrl.Items.Count - 1)
            {
                m_btnMoveUp.Enabled = true;
                this.m_btnMoveDown.Enabled = false;
                this.m_btnDelete.Enabled = true;
            }
            else
            {
                m_btnMoveUp.Enabled = true;
                this.m_btnMoveDown.Enabled = true;
                this.m_btnDelete.Enabled = true;
            }
            // With at most the placeholder row left, moving is never possible, whatever the
            // branches above chose.
            if (this._selectedPointsListCtrl.Items.Count <= 1)
            {
                m_btnMoveUp.Enabled = false;
                this.m_btnMoveDown.Enabled = false;
            }

        }

        /// <summary>
        /// Builds a new list on each call, so callers can change it without touching the stored
        /// points; the values stay in the reference part's frame.
        /// </summary>
        public List<Vector3> Points
        {
            get
            {
                List<Vector3> points = new List<Vector3>();

                points.AddRange(_points.ToList());

                return points;
            }
        }

        bool _enableControl = false;

        /// <summary>
        /// Turning on subscribes once to graphics picks and switches the active picker to part
        /// selection; turning off unsubscribes. Either way UpdateIndicator runs, which shows
        /// markers only while enabled and removes them otherwise. Assigning the current value does
        /// nothing.
        /// </summary>
        public bool EnableControl
        {
            set
            {
                if (_enableControl != value)
                {
                    _enableControl = value;
                    if (_enableControl)
                    {
                        if (!_addPickSurfaceEvent)
                        {
                            GraphicPicker.GraphicPick += new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                            _addPickSurfaceEvent = true;
                        }
                        // The picker mode is changed only when an active graphic control with a
                        // picker exists.
                        if (DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl.ActiveGraphicControl != null &&
                            DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl.ActiveGraphicControl.Picker != null)
                        {
                            DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl.ActiveGraphicControl.Picker.SelectionMode = SelectionModes.Part;
                        }

                    }
                    else
                    {
                        if (_addPickSurfaceEvent)
                        {
                            GraphicPicker.GraphicPick -= new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                            _addPickSurfaceEvent = false;
                        }
                    }

                    UpdateIndicator();
                }
            }
            get
            {
                return _enableControl;
            }
        }

        /// <summary>
        /// Update tjhe Indictator
        /// </summary>
        public void UpdateIndicator()
        {

            // Every marker and the line are removed first, so when disabled the view is left empty
            // and when enabled everything below is rebuilt from _points.
            RemoveIndicator(true);

            int points = _points.Count;

            int indicatorPoints = _indicatorPoints.Count;

            if (_enableControl)
            {
                if (_points == null)
                {
                    foreach (IndicatorObject indicator in _indicatorPoints)
                    {
                        indicator.Remove();
                    }
                    _indicatorPoints.Clear();
                }

                points = _points.Count;

                indicatorPoints = _indicatorPoints.Count;

                //remove the indicators that have no point in the _points list any more
                while (_points.Count < _indicatorPoints.Count)
                {
                    this._indicatorPoints[_indicatorPoints.Count - 1].Remove();
                    _indicatorPoints.RemoveAt(_indicatorPoints.Count - 1);
                }



                if (_indicatorFeatureLine != null)
                {
                    _indicatorFeatureLine.Remove();
                    _indicatorFeatureLine = null;
                }

                points = _points.Count;

                indicatorPoints = _indicatorPoints.Count;

                ListBox.SelectedIndexCollection selectedIndices = this._selectedPointsListCtrl.SelectedIndices;

                //create or update the indicator objects for all the points in the _points list
                if (_points != null)
                {
                    for (int i = 0; i < _points.Count; i++)
                    {
                        //get the point in world coordinates
                        Vector3 point = _points[i].TransformPoint(_referencePart.Transform.GlobalMatrix, Matrix4.Identity);

                        //create the indicator object at the first time
                        if (_indicatorPoints.Count < i + 1)
                        {
                            // New marker: a sphere with cross hair in half-transparent aqua,
                            // placed by translating an identity matrix to the point's world
                            // position.
                            Matrix4 PreviewMatrix = Matrix4.Identity;
                            PreviewMatrix.Translation = point;

                            IndicatorObject indicator = IndicatorObject.CreateIndicator_Sphere(PreviewMatrix, 0.003);
                            indicator.ShowCrossHair = true;
                            indicator.ObjectColor = Color.FromArgb(128, Color.Aqua);
                            _indicatorPoints.Add(indicator);

                        }
                        //if we have create the indicator object in the indicator object list earlier, we just need to update the position of these indicator objects 
                        //but don't need to create them again
                        else
                        {
                            if (_indicatorPoints[i] == null || _indicatorPoints[i].Position.Translation.AlmostEquals(point) == false)
                            {
                                Matrix4 PreviewMatrix = Matrix4.Identity;
                                PreviewMatrix.Translation = point;

                                _indicatorPoints[i].Position = PreviewMatrix;
                            }
                        }




                        //if some points are selected
                        if (selectedIndices.Count > 0)
                        {
                            // Selected rows are one ahead of point indexes, so row r turns marker
                            // r - 1 half-transparent dark green; the placeholder row highlights
                            // nothing.
                            foreach (int selectedIndex in selectedIndices)
                            {
                                //if this item is selected , the point should be shown in the indicator with the highlighted color DarkGreen
                                if ((selectedIndex > 0) && (i == selectedIndex - 1))
                                {
                                    _indicatorPoints[i].ObjectColor = Color.FromArgb(128, Color.DarkGreen);
                                }

                            }
                        }
                    }
                }


                //Create the feature line with the same position of the sampled points
                Body lineBody = CreateFeatureLine();
                // With fewer than two points, or when building the polyline fails, no line is
                // drawn. The body is wrapped in a new blue part only so a line indicator can be
                // made from it.
                if (lineBody != null)
                {
                    Part linePart = new Part();
                    linePart.Bodies.Add(lineBody);

                    //change the color of the indicator object to blue
                    linePart.Color = Color.Blue;
                    this._indicatorFeatureLine = IndicatorObject.CreateIndicator_FromPart(linePart, 1.0);
                }
            }

        }

        /// <summary>
        /// Brings the list box in line with _points after a change, then redraws the markers. The
        /// selection handler is detached meanwhile, so rewriting rows does not rerun SetBtnStatus
        /// and UpdateIndicator for each row. UpdateIndicator runs once at the end instead.
        /// </summary>
        void _points_Changed(object r, EventArgs e)
        {
            this._selectedPointsListCtrl.SelectedIndexChanged
                    -= new EventHandler(_selectedPointsListCtrl_SelectedIndexChanged);
            int editIndex = this._selectedPointsListCtrl.SelectedIndex;

            this._selectedPointsListCtrl.SuspendLayout();
            // Rows after the placeholder are overwritten in place or appended, each as Point(x y
            // z) with four decimals in _ci; surplus rows are trimmed afterwards.
            for (int i = 0; i < _points.Count; i++)
            {
                Vector3 r_Point = _points[i];

                if (this._selectedPointsListCtrl.Items.Count < i + 2)
                {
                    this._selectedPointsListCtrl.Items.Add("Point(" + r_Point.x.ToString("F04", _ci) + " " + r_Point.y.ToString("F04", _ci) + " " + r_Point.z.ToString("F04", _ci) + ")");
                }
                else
                {
                    this._selectedPointsListCtrl.Items[i + 1] = "Point(" + r_Point.x.ToString("F04", _ci) + " " + r_Point.y.ToString("F04", _ci) + " " + r_Point.z.ToString("F04", _ci) + ")";
                }

            }
            while (this._selectedPointsListCtrl.Items.Count > _points.Count + 1)
                this._selectedPointsListCtrl.Items.RemoveAt(this._selectedPointsListCtrl.Items.Count - 1);

            this._selectedPointsListCtrl.ResumeLayout();

            // The earlier selection is kept when that row still exists, else the last row is
            // selected; for example deleting the point on row 3 of four rows leaves three rows and
            // selects row 2.
            if (editIndex > this._selectedPointsListCtrl.Items.Count - 1)
                this._selectedPointsListCtrl.SelectedIndex = this._selectedPointsListCtrl.Items.Count - 1;
            else
                this._selectedPointsListCtrl.SelectedIndex = editIndex;

            UpdateIndicator();



            this._selectedPointsListCtrl.SelectedIndexChanged
                += new EventHandler(_selectedPointsListCtrl_SelectedIndexChanged);
        }


        /// <summary>
        /// Only points picked on the faces of the reference surface are added.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
        {
            // A pick is taken only on a Face in _facelist, while the placeholder row is selected
            // and the control is enabled.
            if (_facelist == null || (_facelist.Length == 0))
            {
                return;
            }

            Part referencePart = _facelist[0].Body.Parent as Part;

            if (e.PickedObject != null &&
                e.PickedObject is Face //select only face to create the points      
                && this._selectedPointsListCtrl.SelectedIndex == 0 && _enableControl)
            {
                // The position is converted with the matrix arguments in the reverse order of
                // UpdateIndicator, so the stored value is in the reference part's frame despite
                // the variable's name.
                Vector3 worldPoint = new Vector3(e.PickedPosition.x, e.PickedPosition.y, e.PickedPosition.z);
                worldPoint = worldPoint.TransformPoint(Matrix4.Identity, referencePart.Transform.GlobalMatrix);


                Face pickedface = e.PickedObject as Face;

                bool faceExist = false;


                //check if this picked face is the same as any of the pickded faces in the reference surface
                foreach (Face r_Face in _facelist)
                {
                    if (r_Face.Equals(pickedface))
                    {
                        faceExist = true;
                        break;
                    }
                }

                //if this point is picked from the face in the reference surface, add the point in
                if (faceExist)
                {

                    // A pick that almost equals the last stored point is dropped, so a repeated
                    // click adds no duplicate; the first pick is always added.
                    if (_points.Count > 0)
                    {
                        Vector3 lastPoint = _points[_points.Count - 1];

                        if (worldPoint.AlmostEquals(lastPoint) == false)
                        {
                            _points.Add(worldPoint);
                            // Row 0 is reselected so the next pick also adds a point.
                            this._selectedPointsListCtrl.SelectedIndex = 0;

                            EventArgs e1 = new EventArgs();
                            if (ListChanged != null)
                                ListChanged(this, e1);
                        }
                    }
                    else
                    {
                        _points.Add(worldPoint);
                        this._selectedPointsListCtrl.SelectedIndex = 0;

                        EventArgs e1 = new EventArgs();
                        if (ListChanged != null)
                            ListChanged(this, e1);
                    }
                    // Markers are rebuilt even when the pick was dropped as a duplicate.
                    UpdateIndicator();
                }


            }
        }

        /// <summary>
        /// Right-clicking the single selected point row, with the cursor on that same row, opens a
        /// menu holding an Examine item.
        /// </summary>
        private void _featureLinePointsListCtrl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ListBox.SelectedIndexCollection selectedIndices = this._selectedPointsListCtrl.SelectedIndices;

                if (selectedIndices != null && selectedIndices.Count == 1)
                {
                    // The row under the cursor must be the selected one and not the placeholder.
                    int index = this._selectedPointsListCtrl.IndexFromPoint(e.Location);
                    System.Drawing.Point pt = new System.Drawing.Point();
                    pt = this._selectedPointsListCtrl.PointToScreen(e.Location);

                    if (index != -1 && index > 0 && this._selectedPointsListCtrl.SelectedIndex == index)
                    {

                        if (_examineMenu != null)
                        {
                            _examineMenu.Dispose();
                        }
                        ContextMenuStrip cms = new ContextMenuStrip();
                        _examineMenu = cms;
                        ToolStripMenuItem toolExamine = new ToolStripMenuItem(ResManager.GetString("CREATEMS_MenuExamine"));
                        toolExamine.Click += new EventHandler(examineMenuItem_Click);

                        cms.Items.Add(toolExamine);
                        cms.Dock = DockStyle.Right;

                        if (this._selectedPointsListCtrl.Items.Count == 1)
                        {
                            cms.Enabled = false;
                        }

                        cms.Show(pt);
                    }
                }
            }
        }

        private ContextMenuStrip _examineMenu;
        private GraphicControl _gc;
        /// <summary>
        /// Moves the view to the selected point after converting it to world coordinates; nothing
        /// happens on the placeholder or when no graphic control is found.
        /// </summary>
        private void examineMenuItem_Click(object sender, EventArgs e)
        {
            if (this._selectedPointsListCtrl.SelectedIndex > 0)
            {
                Vector3 pickPoint = _points[this._selectedPointsListCtrl.SelectedIndex - 1];
                _gc = MainClass.GetGraphicControl();
                if (_gc != null)
                {
                    _gc.ExaminePoint(pickPoint.TransformPoint(_referencePart.Transform.GlobalMatrix, Matrix4.Identity), 0.01, 0.2f);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation first; ClearAllPoints itself never asks.
        /// </summary>
        private void _btnClearAllPoints_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show(ResManager.GetString("MSG_ClearAllSelectedPoints"), this.Text,
                MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                ClearAllPoints();
            }
        }


        /// <summary>
        /// Clears without confirmation, unlike the Clear All button, then resets the buttons and
        /// raises ListChanged.
        /// </summary>
        public void ClearAllPoints()
        {
            // Clear the _selectedPointsListCtrl,meanwhile remove all the indicators
            _points.Clear();
            SetBtnStatus();

            EventArgs e = new EventArgs();
            if (ListChanged != null)
                ListChanged(this, e);

        }

        /// <summary>
        /// Remove the indicator object from the drawing
        /// if removePoints == true, the points indicators are removed too, the feature line indicator is always removed
        /// </summary>
        /// <param name="removePoints"></param>
        private void RemoveIndicator(bool removePoints)
        {
            if (removePoints)
            {
                foreach (IndicatorObject indicator in _indicatorPoints)
                {
                    indicator.Remove();
                }
                _indicatorPoints.Clear();
            }

            if (_indicatorFeatureLine != null)
            {
                _indicatorFeatureLine.Remove();
                _indicatorFeatureLine = null;
            }
        }

        /// <summary>
        /// Builds a polyline through Points, which holds part-frame coordinates, then gives it the
        /// reference part's global matrix so it lies over the markers in the world. Returns null
        /// for fewer than two points or when creation throws.
        /// </summary>
        private Body CreateFeatureLine()
        {
            Part referencePart = _facelist[0].Body.Parent as Part;
            Body polyBody = null;
            try
            {
                if (_points != null && _points.Count > 1)
                {

                    //create PolyLine Body through the sampled points
                    polyBody = Body.CreatePolyLine(Points.ToArray());
                    //set the same position with the sampled points
                    polyBody.Transform.GlobalMatrix = referencePart.Transform.GlobalMatrix;

                }
            }
            catch
            {
                polyBody = null;
            }
            //return the body field
            return polyBody;
        }

        private void PickTargetOnSurfaceControl_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Row r holds _points[r - 1], so moving up reinserts that point at r - 2; for example row
        /// 3 moves _points[2] to _points[1] and row 2 becomes selected. SetBtnStatus keeps this
        /// button off unless r is at least 2.
        /// </summary>
        private void m_btnMoveUp_Click(object sender, EventArgs e)
        {
            int index = this._selectedPointsListCtrl.SelectedIndex;

            // The point is read before removal, after which its slot holds the next point.
            Vector3 point = new Vector3(_points[index - 1].x, _points[index - 1].y, _points[index - 1].z);

            // Changed is detached only around the removal, so _points_Changed does not run for the
            // list with the point missing.
            _points.Changed -= new PointCollection.ChangedHandler(_points_Changed);
            _points.RemoveAt(index - 1);
            _points.Changed += new PointCollection.ChangedHandler(_points_Changed);

            _points.Insert(index - 2, point);

            this._selectedPointsListCtrl.SelectedIndexChanged
             -= new EventHandler(_selectedPointsListCtrl_SelectedIndexChanged);
            // Clearing the selection with the handler detached drops the old selection without a
            // redraw. Setting SelectedIndex then fires the handler once, which updates the buttons
            // and the green highlight.
            this._selectedPointsListCtrl.SelectedIndices.Clear();
            this._selectedPointsListCtrl.SelectedIndexChanged
                += new EventHandler(_selectedPointsListCtrl_SelectedIndexChanged);

            this._selectedPointsListCtrl.SelectedIndex = index - 1;
        }

        /// <summary>
        /// Same steps as moving up but reinserting one place later; for example row 1 moves
        /// _points[0] to _points[1] and selects row 2.
        /// </summary>
        private void m_btnMoveDown_Click(object sender, EventArgs e)
        {
            int index = this._selectedPointsListCtrl.SelectedIndex;

            Vector3 point = new Vector3(this._points[index - 1].x, this._points[index - 1].y, this._points[index - 1].z);

            this._points.Changed -= new PointCollection.ChangedHandler(_points_Changed);
            this._points.RemoveAt(index - 1);
            this._points.Changed += new PointCollection.ChangedHandler(_points_Changed);

            this._points.Insert(index, point);

            this._selectedPointsListCtrl.SelectedIndexChanged
             -= new EventHandler(_selectedPointsListCtrl_SelectedIndexChanged);
            this._selectedPointsListCtrl.SelectedIndices.Clear();
            this._selectedPointsListCtrl.SelectedIndexChanged
                += new EventHandler(_selectedPointsListCtrl_SelectedIndexChanged);
            this._selectedPointsListCtrl.SelectedIndex = index + 1;
        }

        /// <summary>
        /// Removes the point on the selected row; Delete is enabled only for a single point row, so
        /// the index is at least 0.
        /// </summary>
        private void m_btnDelete_Click(object sender, EventArgs e)
        {
            this._points.RemoveAt(this._selectedPointsListCtrl.SelectedIndex - 1);
            // Runs after the removal so the buttons reflect the shorter list.
            SetBtnStatus();

            EventArgs args = new EventArgs();
            if (ListChanged != null)
                ListChanged(this, args);
        }

        /// <summary>
        /// In this multi-select list SelectedIndex is the lowest selected row, so 0 here means the
        /// placeholder is part of the selection. The selection is then narrowed to the placeholder
        /// alone, with the handler detached so the change does not re-enter.
        /// </summary>
        private void _selectedPointsListCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._selectedPointsListCtrl.SelectedIndex == 0 && this._selectedPointsListCtrl.SelectedIndices.Count > 0)
            {
                this._selectedPointsListCtrl.SelectedIndexChanged
                    -= new EventHandler(_selectedPointsListCtrl_SelectedIndexChanged);
                this._selectedPointsListCtrl.SelectedIndices.Clear();
                this._selectedPointsListCtrl.SelectedIndices.Add(0);
                this._selectedPointsListCtrl.SelectedIndexChanged
                    += new EventHandler(_selectedPointsListCtrl_SelectedIndexChanged);
            }

            // Buttons and marker highlights follow every selection change.
            SetBtnStatus();

            UpdateIndicator();
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label _selectedPointsListLabel;
        /// <summary>
        /// Public, so owners can read or set the selection directly.
        /// </summary>
        public System.Windows.Forms.ListBox _selectedPointsListCtrl;
        private System.Windows.Forms.Button _btnClearAllPoints;
        private System.Windows.Forms.Button m_btnMoveUp;
        private System.Windows.Forms.Button m_btnMoveDown;
        private System.Windows.Forms.Button m_btnDelete;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && _examineMenu != null)
            {
                _examineMenu.Dispose();
                _examineMenu = null;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._selectedPointsListLabel = new System.Windows.Forms.Label();
            this._selectedPointsListCtrl = new System.Windows.Forms.ListBox();
            this._btnClearAllPoints = new System.Windows.Forms.Button();
            this.m_btnMoveUp = new System.Windows.Forms.Button();
            this.m_btnMoveDown = new System.Windows.Forms.Button();
            this.m_btnDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _selectedPointsListLabel
            // 
            this._selectedPointsListLabel.AutoSize = true;
            this._selectedPointsListLabel.Location = new System.Drawing.Point(3, 0);
            this._selectedPointsListLabel.Name = "_selectedPointsListLabel";
            this._selectedPointsListLabel.Size = new System.Drawing.Size(100, 13);
            this._selectedPointsListLabel.TabIndex = 1;
            this._selectedPointsListLabel.Text = "Selected  point  List";
            // 
            // _selectedPointsListCtrl
            // 
            this._selectedPointsListCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._selectedPointsListCtrl.FormattingEnabled = true;
            this._selectedPointsListCtrl.HorizontalScrollbar = true;
            this._selectedPointsListCtrl.Location = new System.Drawing.Point(3, 18);
            this._selectedPointsListCtrl.Name = "_selectedPointsListCtrl";
            this._selectedPointsListCtrl.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._selectedPointsListCtrl.Size = new System.Drawing.Size(196, 147);
            this._selectedPointsListCtrl.TabIndex = 2;
            this._selectedPointsListCtrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this._featureLinePointsListCtrl_MouseUp);
            this._selectedPointsListCtrl.SelectedIndexChanged += new System.EventHandler(this._selectedPointsListCtrl_SelectedIndexChanged);
            // 
            // _btnClearAllPoints
            // 
            this._btnClearAllPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnClearAllPoints.AutoSize = true;
            this._btnClearAllPoints.Location = new System.Drawing.Point(6, 171);
            this._btnClearAllPoints.Name = "_btnClearAllPoints";
            this._btnClearAllPoints.Size = new System.Drawing.Size(75, 24);
            this._btnClearAllPoints.TabIndex = 6;
            this._btnClearAllPoints.Text = "Clear All";
            this._btnClearAllPoints.UseVisualStyleBackColor = true;
            this._btnClearAllPoints.Click += new System.EventHandler(this._btnClearAllPoints_Click);
            // 
            // m_btnMoveUp
            // 
            this.m_btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnMoveUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_btnMoveUp.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.ArrowUp;
            this.m_btnMoveUp.Location = new System.Drawing.Point(205, 19);
            this.m_btnMoveUp.Name = "m_btnMoveUp";
            this.m_btnMoveUp.Size = new System.Drawing.Size(29, 30);
            this.m_btnMoveUp.TabIndex = 3;
            this.m_btnMoveUp.UseVisualStyleBackColor = true;
            this.m_btnMoveUp.Click += new System.EventHandler(this.m_btnMoveUp_Click);
            // 
            // m_btnMoveDown
            // 
            this.m_btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnMoveDown.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.ArrowDown;
            this.m_btnMoveDown.Location = new System.Drawing.Point(205, 55);
            this.m_btnMoveDown.Name = "m_btnMoveDown";
            this.m_btnMoveDown.Size = new System.Drawing.Size(29, 28);
            this.m_btnMoveDown.TabIndex = 4;
            this.m_btnMoveDown.UseVisualStyleBackColor = true;
            this.m_btnMoveDown.Click += new System.EventHandler(this.m_btnMoveDown_Click);
            // 
            // m_btnDelete
            // 
            this.m_btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnDelete.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.Delete;
            this.m_btnDelete.Location = new System.Drawing.Point(205, 89);
            this.m_btnDelete.Name = "m_btnDelete";
            this.m_btnDelete.Size = new System.Drawing.Size(29, 28);
            this.m_btnDelete.TabIndex = 5;
            this.m_btnDelete.UseVisualStyleBackColor = true;
            this.m_btnDelete.Click += new System.EventHandler(this.m_btnDelete_Click);
            // 
            // PickTargetOnSurfaceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_btnDelete);
            this.Controls.Add(this.m_btnMoveDown);
            this.Controls.Add(this.m_btnMoveUp);
            this.Controls.Add(this._btnClearAllPoints);
            this.Controls.Add(this._selectedPointsListLabel);
            this.Controls.Add(this._selectedPointsListCtrl);
            this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Name = "PickTargetOnSurfaceControl";
            this.Size = new System.Drawing.Size(240, 202);
            this.Resize += new System.EventHandler(this.PickTargetOnSurfaceControl_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
