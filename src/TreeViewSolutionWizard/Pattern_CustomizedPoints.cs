/*
 * Keeps an ordered list of points the user picks on a given set of faces of a reference part,
 * shows them in a list box and previews them in the 3D view as sphere markers plus a polyline or
 * spline. Row 0 of the list box is a fixed "add point" entry, and row i+1 always shows point i, so
 * every handler converts between row and point index by one. Points are stored in the reference
 * part's frame and converted to world coordinates only for markers and zooming. Every change to
 * the point collection raises Changed, which rebuilds the list rows and then the indicators.
 * Picking only adds points while EnableControl is true and row 0 is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    public partial class Pattern_CustomizedPoints : UserControl
    {
        #region Fields
        private Part _referencePart;
        private Face[] _faces;
        GraphicControl _gc;

        /// <summary>
        /// Points in the reference part's coordinate frame, in pick order; the feature line follows
        /// this order.
        /// </summary>
        private PointCollection _points = new PointCollection();
        System.Globalization.CultureInfo _ci = ResManager.CultureInfo;
        /// <summary>
        /// Chord tolerance passed to the spline builder when IsSpline is checked.
        /// </summary>
        private double _splineTolerance = 0.001;
        /// <summary>
        /// Tracks whether GraphicPick_GraphicPick is attached to the static
        /// GraphicPicker.GraphicPick event, so it is attached or detached only once.
        /// </summary>
        bool _addPickSurfaceEvent = false;
        private IndicatorObject _indicatorFeatureLine = null;
        /// <summary>
        /// One marker per point, at the same index as in _points.
        /// </summary>
        private List<IndicatorObject> _indicatorPoints = new List<IndicatorObject>();
        bool _enableControl = false;
        #endregion Fields

        public Pattern_CustomizedPoints(Part referencePart, Face[] faces)
        {
            InitializeComponent();
            // Subscribed first, so every later add, remove or clear refreshes the list rows and
            // the preview.
            _points.Changed += new PointCollection.ChangedHandler(_points_Changed);

            _referencePart = referencePart;
            _faces = faces;
            _targetPointsListLabel.Text = ResManager.GetString("CustomizedPoints_FeatureLinePoints");
            // The fixed row 0; selecting it puts the control in "add by picking" mode.
            _pointsListCtrl.Items.Add(ResManager.GetString("CustomizedPoints_FeatureLineAddPoint"));
            _btnClearAllPoints.Text = ResManager.GetString("CustomizedPoints_ClearAllPoints");
            _isLoopCtrl.Text = ResManager.GetString("CustomizedPoints_IsLoop");
            _isSplineCtrl.Text = ResManager.GetString("CustomizedPoints_IsSpline");
            _btnMoveUp.Image = DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.MoveUpArrow;
            _btnMoveDown.Image = DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.MoveDownArrow;
            _btnDelete.Image = DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.Remove;
            // Nothing is selected yet, so all three list buttons start disabled.
            SetBtnStatus();
        }

        #region Public Properties
        public PointCollection Points
        {
            get { return _points; }
        }

        public bool IsLoop
        {
            get
            {
                return _isLoopCtrl.Checked;
            }
            set
            {
                // Setting Checked also raises CheckedChanged, whose handler redraws the preview as
                // well.
                if (_isLoopCtrl.Checked != value)
                {
                    _isLoopCtrl.Checked = value;
                    UpdateIndicator();
                }
            }
        }

        public bool IsSpline
        {
            get
            {
                return _isSplineCtrl.Checked;
            }
            set
            {
                if (_isSplineCtrl.Checked != value)
                {
                    _isSplineCtrl.Checked = value;
                    UpdateIndicator();
                }
            }
        }

        public double SplineTolerance
        {
            get { return _splineTolerance; }
            set { _splineTolerance = value; }
        }

        public bool EnableControl
        {
            get { return _enableControl; }
            set
            {
                if (_enableControl != value)
                {
                    _enableControl = value;
                    if (_enableControl)
                    {
                        // Switch the active view to whole-object picking with no snapping, so a
                        // pick reports the face under the cursor.
                        if (GraphicControl.ActiveGraphicControl != null && GraphicControl.ActiveGraphicControl.Picker != null)
                        {
                            GraphicControl.ActiveGraphicControl.Picker.SelectionMode = SelectionModes.Object;
                            GraphicControl.ActiveGraphicControl.Picker.SnapMode = SnapMode.None;
                        }
                        if (!_addPickSurfaceEvent)
                        {
                            // GraphicPick is a static event, so the handler stays attached after
                            // this control is gone unless EnableControl is set back to false.
                            GraphicPicker.GraphicPick += new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                            _addPickSurfaceEvent = true;
                        }
                        // Selecting the add row lets the next pick on a listed face append a point
                        // at once.
                        _pointsListCtrl.SelectedIndex = 0;
                    }
                    else
                    {
                        if (_addPickSurfaceEvent)
                        {
                            GraphicPicker.GraphicPick -= new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                            _addPickSurfaceEvent = false;
                        }
                    }
                    // When disabling, _enableControl is already false, so this call only removes
                    // the existing markers and line.
                    UpdateIndicator();
                }
            }
        }

        public Part ReferencePart
        {
            get { return _referencePart; }
        }
        #endregion Public Properties

        #region Public Method
        public void UpdateIndicator()
        {
            // All markers and the line are removed first and rebuilt from _points on every call.
            RemoveIndicator(true);
            if (_enableControl)
            {
                if (_points != null)
                {
                    for (int i = 0; i < _points.Count; i++)
                    {
                        Vector3 p = _points[i];
                        // Converts the stored part-frame point to world coordinates through the
                        // part's global matrix, because markers live in world space.
                        Vector3 worldPoint = p.TransformPoint(_referencePart.Transform.GlobalMatrix, Matrix4.Identity);
                        if (_indicatorPoints.Count >= i + 1)
                        {
                            if (_indicatorPoints[i] == null || !_indicatorPoints[i].Position.Translation.AlmostEquals(worldPoint))
                            {
                                Matrix4 m = Matrix4.Identity;
                                m.Translation = worldPoint;
                                _indicatorPoints[i].Position = m;
                            }
                        }
                        else
                        {
                            Matrix4 m = Matrix4.Identity;
                            m.Translation = worldPoint;
                            // Sphere of radius 0.003 with a crosshair, drawn half-transparent
                            // aqua.
                            IndicatorObject io = IndicatorObject.CreateIndicator_Sphere(m, 0.003);
                            io.ShowCrossHair = true;
                            io.ObjectColor = Color.FromArgb(128, Color.Aqua);
                            _indicatorPoints.Add(io);
                        }
                        if (_pointsListCtrl.SelectedIndices.Count > 0)
                        {
                            foreach (int j in _pointsListCtrl.SelectedIndices)
                            {
                                // Selected row j shows point j-1, so a selected point's marker
                                // turns dark green; row 0 has no point and is skipped.
                                if (j > 0 && i == j - 1)
                                {
                                    _indicatorPoints[i].ObjectColor = Color.FromArgb(128, Color.DarkGreen);
                                }
                            }
                        }
                    }
                }

                Body body = CreateFeatureLine();
                if (body != null)
                {
                    // The line body is wrapped in a temporary blue part because the indicator is
                    // made from a part.
                    Part p = new Part();
                    p.Bodies.Add(body);
                    p.Color = Color.Blue;
                    _indicatorFeatureLine = IndicatorObject.CreateIndicator_FromPart(p, 1);
                }
            }
        }
        #endregion Public Method

        #region Private Method
        void _points_Changed(object sender, EventArgs e)
        {
            // Detached while rows are rewritten and the selection restored, so those changes don't
            // trigger button and preview updates midway; one UpdateIndicator runs at the end
            // instead.
            _pointsListCtrl.SelectedIndexChanged -= new EventHandler(_featureLinePointsListCtrl_SelectedIndexChanged);
            int index = _pointsListCtrl.SelectedIndex;
            _pointsListCtrl.SuspendLayout();
            for (int i = 0; i < _points.Count; i++)
            {
                Vector3 p = _points[i];
                // Existing rows are overwritten in place and missing ones appended; coordinates
                // use four decimals in the resource culture.
                if (_pointsListCtrl.Items.Count >= i + 2)
                {
                    _pointsListCtrl.Items[i + 1] = "Point(" + p.x.ToString("F04", _ci)
                      + " " + p.y.ToString("F04", _ci)
                      + " " + p.z.ToString("F04", _ci) + ")";
                }
                else
                {
                    _pointsListCtrl.Items.Add("Point(" + p.x.ToString("F04", _ci)
                      + " " + p.y.ToString("F04", _ci)
                      + " " + p.z.ToString("F04", _ci) + ")");
                }
            }
            // Drops rows left over after a removal, keeping exactly one row per point plus the add
            // row.
            while (_pointsListCtrl.Items.Count > _points.Count + 1)
            {
                _pointsListCtrl.Items.RemoveAt(_pointsListCtrl.Items.Count - 1);
            }
            _pointsListCtrl.ResumeLayout();

            // Clamps the old selection to the new last row. Example: three points, row 3 selected,
            // last point deleted; rows drop to three, 3 > 2, so row 2 is selected.
            if (index > _pointsListCtrl.Items.Count - 1)
            {
                _pointsListCtrl.SelectedIndex = _pointsListCtrl.Items.Count - 1;
            }
            else
            {
                _pointsListCtrl.SelectedIndex = index;
            }

            _pointsListCtrl.SelectedIndexChanged += new EventHandler(_featureLinePointsListCtrl_SelectedIndexChanged);

            UpdateIndicator();
        }

        private void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
        {
            if (_pointsListCtrl.SelectedIndex == 0 && _enableControl)
            {
                // Only picks on faces in _faces count; anything else is ignored.
                if (!(e.PickedObject is Face)) return;

                bool found = false;
                foreach (Face face in _faces)
                {
                    if (face.Equals(e.PickedObject))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found) return;

                Vector3 pos = new Vector3(e.PickedPosition.x, e.PickedPosition.y, e.PickedPosition.z);
                // Converts the world-space pick into the reference part's frame, the reverse of
                // the conversion used for markers and zooming.
                pos = pos.TransformPoint(Matrix4.Identity, _referencePart.Transform.GlobalMatrix);

                if (_points.Count > 0)
                {
                    Vector3 p = _points[_points.Count - 1];
                    // A pick almost equal to the previous point is dropped, so a repeated click
                    // doesn't add a zero-length segment.
                    if (!pos.AlmostEquals(p))
                    {
                        _points.Add(pos);
                        // Row 0 is reselected after Changed has refreshed the list, so picking
                        // keeps adding points.
                        _pointsListCtrl.SelectedIndex = 0;
                    }
                }
                else
                {
                    _points.Add(pos);
                    _pointsListCtrl.SelectedIndex = 0;
                }
            }
        }

        private void _featureLinePointsListCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // If the add row is part of a multi-selection, the selection collapses to row 0 alone,
            // so adding never mixes with selected points; the handler is detached so this change
            // doesn't call itself again.
            if (_pointsListCtrl.SelectedIndex == 0 && _pointsListCtrl.SelectedIndices.Count > 0)
            {
                _pointsListCtrl.SelectedIndexChanged -= new EventHandler(_featureLinePointsListCtrl_SelectedIndexChanged);
                _pointsListCtrl.SelectedIndices.Clear();
                _pointsListCtrl.SelectedIndices.Add(0);
                _pointsListCtrl.SelectedIndexChanged += new EventHandler(_featureLinePointsListCtrl_SelectedIndexChanged);
            }
            SetBtnStatus();
            UpdateIndicator();
        }

        private void _featureLinePointsListCtrl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                System.Windows.Forms.ListBox.SelectedIndexCollection selectedIndices = _pointsListCtrl.SelectedIndices;
                // The menu is offered only when exactly one point row is selected and the right
                // click lands on that same row.
                if (selectedIndices != null && selectedIndices.Count == 1)
                {
                    int index = _pointsListCtrl.IndexFromPoint(e.Location);
                    Point point = new Point();
                    point = _pointsListCtrl.PointToScreen(e.Location);
                    if (index != ListBox.NoMatches && index > 0 && _pointsListCtrl.SelectedIndex == index)
                    {
                        ContextMenuStrip menu = new ContextMenuStrip();
                        ToolStripMenuItem item = new ToolStripMenuItem(ResManager.GetString("CREATEMS_MenuExamine"));
                        item.Click += new EventHandler(examineMenuItem_Click);
                        menu.Items.Add(item);
                        menu.Dock = DockStyle.Right;
                        menu.Closed += (s, args) => BeginInvoke(new MethodInvoker(menu.Dispose));
                        if (_pointsListCtrl.Items.Count == 1)
                        {
                            menu.Enabled = false;
                        }
                        menu.Show(point);
                    }
                }
            }
        }

        private void examineMenuItem_Click(object sender, EventArgs e)
        {
            if (_pointsListCtrl.SelectedIndex > 0)
            {
                // Row index minus one gives the point index; the point is converted to world
                // coordinates before the view zooms to it.
                Vector3 point = _points[_pointsListCtrl.SelectedIndex - 1];
                _gc = MainClass.GetGraphicControl();
                if (_gc != null)
                {
                    _gc.ExaminePoint(point.TransformPoint(ReferencePart.Transform.GlobalMatrix, Matrix4.Identity), 0.01, 0.2f);
                }
            }

        }

        private void _isSplineCtrl_CheckedChanged(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        private void _isLoopCtrl_CheckedChanged(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        private void _btnMoveUp_Click(object sender, EventArgs e)
        {
            // Only rows 2 and up can move up. Example: rows [add, A, B, C] with row 3 selected:
            // point 2 (C) is removed and reinserted at 1, giving A, C, B, and row 2 is selected.
            if (_pointsListCtrl.SelectedIndex > 1)
            {
                int index = _pointsListCtrl.SelectedIndex;
                Vector3 new_p = _points[index - 1];
                // Changed is detached for the removal so the list is rebuilt only once, by the
                // Insert that follows.
                _points.Changed -= new PointCollection.ChangedHandler(_points_Changed);
                _points.RemoveAt(index - 1);
                _points.Changed += new PointCollection.ChangedHandler(_points_Changed);
                _points.Insert(index - 2, new_p);

                _pointsListCtrl.SelectedIndexChanged -= new EventHandler(_featureLinePointsListCtrl_SelectedIndexChanged);
                // The list allows several selected rows, so the old selection is cleared first;
                // setting SelectedIndex then raises the handler, which refreshes buttons and
                // markers.
                _pointsListCtrl.SelectedIndices.Clear();
                _pointsListCtrl.SelectedIndexChanged += new EventHandler(_featureLinePointsListCtrl_SelectedIndexChanged);
                _pointsListCtrl.SelectedIndex = index - 1;
            }
        }

        private void _btnMoveDown_Click(object sender, EventArgs e)
        {
            // Point rows except the last can move down. Example: rows [add, A, B, C] with row 1
            // selected: point 0 (A) is removed and reinserted at 1, giving B, A, C, and row 2 is
            // selected.
            if (_pointsListCtrl.SelectedIndex > 0 && _pointsListCtrl.SelectedIndex < _pointsListCtrl.Items.Count - 1)
            {
                int index = _pointsListCtrl.SelectedIndex;
                Vector3 new_p = _points[index - 1];
                _points.Changed -= new PointCollection.ChangedHandler(_points_Changed);
                _points.RemoveAt(index - 1);
                _points.Changed += new PointCollection.ChangedHandler(_points_Changed);
                _points.Insert(index, new_p);

                _pointsListCtrl.SelectedIndexChanged -= new EventHandler(_featureLinePointsListCtrl_SelectedIndexChanged);
                _pointsListCtrl.SelectedIndices.Clear();
                _pointsListCtrl.SelectedIndexChanged += new EventHandler(_featureLinePointsListCtrl_SelectedIndexChanged);
                _pointsListCtrl.SelectedIndex = index + 1;
            }
        }

        private void _btnDelete_Click(object sender, EventArgs e)
        {
            if (_pointsListCtrl.SelectedIndex > 0)
            {
                // Removing the point raises Changed, which drops a row and clamps the selection
                // before the buttons are re-evaluated.
                _points.RemoveAt(_pointsListCtrl.SelectedIndex - 1);
            }
            SetBtnStatus();
        }

        private void _btnClearAllPoints_Click(object sender, EventArgs e)
        {
            // Clearing asks for confirmation; Cancel leaves the points unchanged.
            if (System.Windows.Forms.MessageBox.Show(ResManager.GetString("MSG_ClearAllSelectedPoints"), this.Text, MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
            {
                _points.Clear();
                SetBtnStatus();
            }
        }

        private void SetBtnStatus()
        {
            // Move and delete act on one point, so all three are disabled for a multi-selection or
            // when the add row or nothing is selected.
            if (_pointsListCtrl.SelectedIndices.Count > 1)
            {
                _btnMoveUp.Enabled = false;
                _btnMoveDown.Enabled = false;
                _btnDelete.Enabled = false;
            }
            else
            {
                if (_pointsListCtrl.SelectedIndex <= 0)
                {
                    _btnMoveUp.Enabled = false;
                    _btnMoveDown.Enabled = false;
                    _btnDelete.Enabled = false;
                }
                else
                {
                    // The first point cannot move up, and it cannot move down either when it is
                    // the only point; the last point cannot move down.
                    if (_pointsListCtrl.SelectedIndex == 1 && _pointsListCtrl.Items.Count > 2)
                    {
                        _btnMoveUp.Enabled = false;
                        _btnMoveDown.Enabled = true;
                        _btnDelete.Enabled = true;
                    }
                    else if (_pointsListCtrl.SelectedIndex == 1 && _pointsListCtrl.Items.Count == 2)
                    {
                        _btnMoveUp.Enabled = false;
                        _btnMoveDown.Enabled = false;
                        _btnDelete.Enabled = true;
                    }
                    else if (_pointsListCtrl.SelectedIndex == (_pointsListCtrl.Items.Count - 1))
                    {
                        _btnMoveUp.Enabled = true;
                        _btnMoveDown.Enabled = false;
                        _btnDelete.Enabled = true;
                    }
                    else
                    {
                        _btnMoveUp.Enabled = true;
                        _btnMoveDown.Enabled = true;
                        _btnDelete.Enabled = true;
                    }
                }

                if (_pointsListCtrl.Items.Count <= 1)
                {
                    _btnMoveUp.Enabled = false;
                    _btnMoveDown.Enabled = false;
                }
            }
        }

        /// <summary>
        /// With removePoints false only the feature line is removed and the point markers stay.
        /// </summary>
        private void RemoveIndicator(bool removePoints)
        {
            if (removePoints)
            {
                foreach (IndicatorObject io in _indicatorPoints)
                {
                    io.Remove();
                }
                _indicatorPoints.Clear();
            }

            if (_indicatorFeatureLine != null)
            {
                _indicatorFeatureLine.Remove();
                _indicatorFeatureLine = null;
            }
        }

        private Body CreateFeatureLine()
        {
            Body body = null;
            try
            {
                // A line needs at least two points; with fewer, null is returned and no line is
                // drawn.
                if (_points != null && _points.Count > 1)
                {
                    if (IsLoop)
                    {
                        List<Vector3> v = new List<Vector3>();
                        v.AddRange(Points.ToList());
                        // For a loop the first point is appended again, so the line ends where it
                        // started.
                        v.Add(_points[0]);

                        if (IsSpline)
                        {
                            body = Body.CreateSpline(v.ToArray(), SplineTolerance);
                        }
                        else
                        {
                            body = Body.CreatePolyLine(v.ToArray());
                        }
                        // The points are in the part's frame, so the body takes the part's global
                        // matrix to appear in place.
                        body.Transform.GlobalMatrix = _referencePart.Transform.GlobalMatrix;
                    }
                    else
                    {
                        List<Vector3> pointList = new List<Vector3>();
                        pointList.AddRange(Points.ToList());

                        if (IsSpline)
                        {
                            body = Body.CreateSpline(pointList.ToArray(), SplineTolerance);
                        }
                        else
                        {
                            body = Body.CreatePolyLine(pointList.ToArray());
                        }
                        body.Transform.GlobalMatrix = _referencePart.Transform.GlobalMatrix;
                    }
                }
            }
            catch
            {
                // Any failure while building the line yields null, so the preview simply shows no
                // line.
                body = null;
            }
            return body;
        }
        #endregion Private Method
    }
}
