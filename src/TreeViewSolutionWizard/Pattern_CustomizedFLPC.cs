/*
 * Lets the user build a feature line by picking points on a given set of faces of a reference
 * part, and keeps those points, a list box and a 3D preview in step. Picks from the graphics
 * window arrive through the static GraphicPick event, which is subscribed only while EnableControl
 * is true, and only while the first list item is selected. Points are stored in PointCollection in
 * the part's own frame, and every change to it raises Changed. That handler rebuilds the list
 * text, restores the selection and redraws the point spheres and the line body.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
  /// <summary>
  /// Panel whose list box keeps a fixed first item that stands for "add point"; list item k shows
  /// point k-1, so the list always holds Points.Count + 1 items.
  /// </summary>
  public class Pattern_CustomizedFLPC : System.Windows.Forms.UserControl
  {

    private System.ComponentModel.IContainer components;

    private Label _featureLinePointsListLabel;
    private ListBox _pointsListCtrl;
    private Button _btnClearAllPoints;
    private Button _btnDelete;
    private Button _btnMoveDown;
    private Button _btnMoveUp;
    private CheckBox _isLoopCtrl;
    private CheckBox _isSplineCtrl;

    /// <summary>
    /// Points are stored relative to this part, and its global matrix turns them back into world
    /// positions for previews and examining.
    /// </summary>
    private Part _referencePart;
    /// <summary>
    /// Only faces in this array accept picks; picks on any other face or object are ignored.
    /// </summary>
    private Face[] _faces;
    private PointCollection _points = new PointCollection();
    private GraphicControl _gc;
    /// <summary>
    /// Culture used to format the coordinates shown in the list.
    /// </summary>
    private CultureInfo _ci = ResManager.CultureInfo;
    /// <summary>
    /// Guards the static GraphicPick subscription so the handler is attached at most once and
    /// detached only if attached.
    /// </summary>
    private bool _addPickSurfaceEvent;
    /// <summary>
    /// Passed to Body.CreateSpline when the spline option is on; setting it does not redraw the
    /// preview.
    /// </summary>
    private double _splineTolerance = 0.001;
    private IndicatorObject _indicatorFeatureLine;
    /// <summary>
    /// Entry i is the preview sphere for point i.
    /// </summary>
    private List<IndicatorObject> _indicatorPoints = new List<IndicatorObject>();
    private bool _enableControl;

    /// <summary>
    /// The Changed handler is attached before the placeholder item is added, so any later point
    /// change rebuilds the list around that item.
    /// </summary>
    public Pattern_CustomizedFLPC(Part referencePart, Face[] faces)
    {
      this.InitializeComponent();

      this._points.Changed += new PointCollection.ChangedHandler(this._points_Changed);

      this._referencePart = referencePart;
      this._faces = faces;

      this._featureLinePointsListLabel.Text = ResManager.GetString("CustomizedFLPC_FeatureLinePoints");
      this._pointsListCtrl.Items.Add(ResManager.GetString("CustomizedFLPC_FeatureLineAddPoint"));
      this._btnClearAllPoints.Text = ResManager.GetString("CustomizedFLPC_ClearAllPoints");
      this._isLoopCtrl.Text = ResManager.GetString("CustomizedFLPC_IsLoop");
      this._isSplineCtrl.Text = ResManager.GetString("CustomizedFLPC_IsSpline");
      this._btnMoveUp.Image = Resources.MoveUpArrow;
      this._btnMoveDown.Image = Resources.MoveDownArrow;
      this._btnDelete.Image = Resources.Remove;
      // The list has only the placeholder and nothing is selected yet, so this leaves move and
      // delete disabled.
      this.SetBtnStatus();
    }

    public PointCollection Points
    {
      get { return this._points; }
    }

    /// <summary>
    /// Setting the box also raises its CheckedChanged handler, which redraws the preview as well.
    /// </summary>
    public bool IsLoop
    {
      get { return this._isLoopCtrl.Checked; }
      set
      {
        if (this._isLoopCtrl.Checked != value)
        {
          this._isLoopCtrl.Checked = value;
          this.UpdateIndicator();
        }
      }
    }

    public bool IsSpline
    {
      get { return this._isSplineCtrl.Checked; }
      set
      {
        if (this._isSplineCtrl.Checked != value)
        {
          this._isSplineCtrl.Checked = value;
          this.UpdateIndicator();
        }
      }
    }

    /// <summary>
    /// Plain stored value with no range check; the new value shows only at the next redraw.
    /// </summary>
    public double SplineTolerance
    {
      get { return this._splineTolerance; }

      set
      {
        this._splineTolerance = value;
      }
    }

    /// <summary>
    /// Turning on switches the active picker to face selection without snapping, subscribes to
    /// picks and selects the placeholder so the next pick adds a point. Turning off unsubscribes,
    /// and the closing UpdateIndicator then only removes the previews, because it returns early
    /// when disabled.
    /// </summary>
    public bool EnableControl
    {
      get { return this._enableControl; }
      set
      {
        if (this._enableControl != value)
        {
          this._enableControl = value;
          if (this._enableControl)
          {
            if (GraphicControl.ActiveGraphicControl != null && GraphicControl.ActiveGraphicControl.Picker != null)
            {
              GraphicControl.ActiveGraphicControl.Picker.SelectionMode = SelectionModes.Face;
              GraphicControl.ActiveGraphicControl.Picker.SnapMode = SnapMode.None;
            }

            if (!this._addPickSurfaceEvent)
            {
              GraphicPicker.GraphicPick += this.GraphicPicker_GraphicPick;
              this._addPickSurfaceEvent = true;
            }

            this._pointsListCtrl.SelectedIndex = 0;
          }
          else
          {
            if (this._addPickSurfaceEvent)
            {
              GraphicPicker.GraphicPick -= this.GraphicPicker_GraphicPick;
              this._addPickSurfaceEvent = false;
            }
          }
          this.UpdateIndicator();
        }
      }
    }

    public Part ReferencePart
    {
      get { return this._referencePart; }
    }

    #region functions

    /// <summary>
    /// Rebuilds the whole preview: RemoveIndicator clears every sphere and the line first, so each
    /// call creates new spheres for all points. When the control is disabled nothing is drawn.
    /// </summary>
    public void UpdateIndicator()
    {
      RemoveIndicator();
      if (!this._enableControl)
      {
        return;
      }

      if (this._points == null)
      {
        foreach (IndicatorObject item in this._indicatorPoints)
        {
          item.Remove();
        }
        this._indicatorPoints.Clear();
      }
      else
      {
        while (this._points.Count < this._indicatorPoints.Count)
        {
          this._indicatorPoints[this._indicatorPoints.Count - 1].Remove();
          this._indicatorPoints.RemoveAt(this._indicatorPoints.Count - 1);
        }
      }

      if (this._indicatorFeatureLine != null)
      {
        this._indicatorFeatureLine.Remove();
        this._indicatorFeatureLine = null;
      }

      System.Windows.Forms.ListBox.SelectedIndexCollection selectionIndexes = this._pointsListCtrl.SelectedIndices;
      if (this._points != null)
      {
        for (int i = 0; i < this._points.Count; i++)
        {
          Vector3 partPoint = this._points[i];
          // Stored points are in the part's frame; this gives the world position for the sphere.
          Vector3 worldPoint = partPoint.TransformPoint(this._referencePart.Transform.GlobalMatrix, Matrix4.Identity);

          if (this._indicatorPoints.Count >= i + 1)
          {
            if (this._indicatorPoints[i] == null || !this._indicatorPoints[i].Position.Translation.AlmostEquals(worldPoint))
            {
              Matrix4 mtx = Matrix4.Identity;
              mtx.Translation = worldPoint;
              this._indicatorPoints[i].Position = mtx;
            }
          }
          else
          {
            Matrix4 mtx = Matrix4.Identity;
            mtx.Translation = worldPoint;
            IndicatorObject indicator = IndicatorObject.CreateIndicator_Sphere(mtx, 0.003);
            indicator.ShowCrossHair = true;
            indicator.ObjectColor = Color.FromArgb(128, Color.Aqua);
            this._indicatorPoints.Add(indicator);
          }

          // Selected list index k highlights sphere k-1, and the placeholder at index 0 is
          // skipped. For example, selecting items 2 and 3 colours points 1 and 2 dark green.
          if (selectionIndexes.Count > 0)
          {
            foreach (int index in selectionIndexes)
            {
              if (index > 0 && i == index - 1)
              {
                this._indicatorPoints[i].ObjectColor = Color.FromArgb(128, Color.DarkGreen);
              }
            }
          }
        }
      }

      // A null body (fewer than two points or a failed build) simply leaves no line preview.
      Body body = CreateFeatureLine();
      if (body != null)
      {
        // The body is wrapped in a temporary blue part because the indicator is built from a part.
        Part _tempPart = new Part();
        _tempPart.Bodies.Add(body);
        _tempPart.Color = System.Drawing.Color.Blue;
        this._indicatorFeatureLine = IndicatorObject.CreateIndicator_FromPart(_tempPart, 1);
      }
    }

    /// <summary>
    /// The selection handler is detached while the items are rewritten, so the item and selection
    /// changes here don't run it again halfway through.
    /// </summary>
    private void _points_Changed(object sernder, EventArgs e)
    {
      this._pointsListCtrl.SelectedIndexChanged -= new System.EventHandler(this._featureLinePointsListCtrl_SelectedIndexChanged);

      int selectedItem = this._pointsListCtrl.SelectedIndex;

      this._pointsListCtrl.SuspendLayout();

      //update item
      for (int i = 0; i < this._points.Count; i++)
      {
        Vector3 point = this._points[i];
        if (this._pointsListCtrl.Items.Count < i + 2)
        {
          // The list is shorter than needed, so a new item is appended for this point, showing
          // four decimals in _ci.
          this._pointsListCtrl.Items.Add("Point(" + point.x.ToString("F04", this._ci) + " " + point.y.ToString("F04", this._ci) + " " + point.z.ToString("F04", this._ci) + ")");
        }
        else
        {
          this._pointsListCtrl.Items[i + 1] = "Point(" + point.x.ToString("F04", this._ci) + " " + point.y.ToString("F04", this._ci) + " " + point.z.ToString("F04", this._ci) + ")";
        }
      }

      //remove item
      while (this._pointsListCtrl.Items.Count > this._points.Count + 1)
      {
        this._pointsListCtrl.Items.RemoveAt(this._pointsListCtrl.Items.Count - 1);
      }
      this._pointsListCtrl.ResumeLayout();

      // Keeps the old selection, clamped to the last item. For example, with item 3 of 4 selected
      // and its point deleted, the list has 3 items and item 2 is selected.
      if (selectedItem > this._pointsListCtrl.Items.Count - 1)
      {
        this._pointsListCtrl.SelectedIndex = this._pointsListCtrl.Items.Count - 1;
      }
      else
      {
        this._pointsListCtrl.SelectedIndex = selectedItem;
      }

      UpdateIndicator();
      this._pointsListCtrl.SelectedIndexChanged += new System.EventHandler(this._featureLinePointsListCtrl_SelectedIndexChanged);
    }

    /// <summary>
    /// Adds a point only while the placeholder is the selected item, the control is enabled and the
    /// pick is on one of the allowed faces.
    /// </summary>
    private void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
    {
      if (this._pointsListCtrl.SelectedIndex == 0)
      {
        if (this._enableControl)
        {
          if (e.PickedObject is Face)
          {
            bool isSelectedFaceMatched = false;
            foreach (Face face in this._faces)
            {
              if (face.Equals(e.PickedObject))
              {
                isSelectedFaceMatched = true;
                break;
              }
            }

            if (!isSelectedFaceMatched)
            {
              return;
            }
          }
          else
          {
            return;
          }

          Vector3 pickedPoint = new Vector3(e.PickedPosition.x, e.PickedPosition.y, e.PickedPosition.z);
          // This transform is the reverse of the one UpdateIndicator applies, so the stored point
          // is in the reference part's frame.
          pickedPoint = pickedPoint.TransformPoint(Matrix4.Identity, this._referencePart.Transform.GlobalMatrix);
          if (this._points.Count > 0)
          {
            Vector3 lastpoint = this._points[this._points.Count - 1];
            // A pick that almost equals the last point is dropped, so double-clicking one spot
            // doesn't add a duplicate.
            if (!pickedPoint.AlmostEquals(lastpoint))
            {
              this._points.Add(pickedPoint);
              // Adding fires Changed, which may move the selection; this puts it back on the
              // placeholder so the next pick also adds a point.
              this._pointsListCtrl.SelectedIndex = 0;
            }
          }
          else
          {
            this._points.Add(pickedPoint);
            this._pointsListCtrl.SelectedIndex = 0;
          }
          this.UpdateIndicator();
        }
      }
    }

    /// <summary>
    /// On right-click, an Examine menu appears only when exactly one item is selected, it is a
    /// point item and it is the one under the cursor.
    /// </summary>
    private void _featureLinePointsListCtrl_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Right)
      {
        System.Windows.Forms.ListBox.SelectedIndexCollection selectionIndexes = this._pointsListCtrl.SelectedIndices;
        if (selectionIndexes != null && selectionIndexes.Count == 1)
        {
          int i = this._pointsListCtrl.IndexFromPoint(e.Location);
          System.Drawing.Point p = new System.Drawing.Point();
          p = this._pointsListCtrl.PointToScreen(e.Location);

          if (i != -1 && i > 0 && this._pointsListCtrl.SelectedIndex == i)
          {
            System.Windows.Forms.ContextMenuStrip ms = new ContextMenuStrip();

            ToolStripMenuItem examine = new ToolStripMenuItem(ResManager.GetString("CREATEMS_MenuExamine"));
            examine.Click += new System.EventHandler(this.examineMenuItem_Click);
            ms.Items.Add(examine);

            ms.Dock = System.Windows.Forms.DockStyle.Right;

            if (this._pointsListCtrl.Items.Count == 1)
            {
              ms.Enabled = false;
            }

            ms.Closed += delegate { this.BeginInvoke(new MethodInvoker(ms.Dispose)); };
            ms.Show(p);
          }
        }
      }
    }

    /// <summary>
    /// Converts the selected point back to world coordinates and asks the graphics control to
    /// examine it.
    /// </summary>
    private void examineMenuItem_Click(object sender, EventArgs e)
    {
      if (this._pointsListCtrl.SelectedIndex > 0)
      {
        Vector3 pos = this._points[this._pointsListCtrl.SelectedIndex - 1];

        this._gc = MainClass.GetGraphicControl();
        if (this._gc != null)
        {
          this._gc.ExaminePoint(pos.TransformPoint(this.ReferencePart.Transform.GlobalMatrix, Matrix4.Identity), 0.01, 0.2f);
        }
      }
    }

    /// <summary>
    /// Clearing fires Changed, which empties the list down to the placeholder and redraws the
    /// preview.
    /// </summary>
    private void _btnClearAllPoints_Click(object sender, EventArgs e)
    {
      if (MessageBox.Show(ResManager.GetString("MSG_ClearAllSelectedPoints"), this.Text, MessageBoxButtons.OKCancel) == DialogResult.OK)
      {
        this._points.Clear();
      }
      this.SetBtnStatus();
    }

    /// <summary>
    /// Decides the enabled state of move up, move down and delete from the selection. Several
    /// selected items disable all three. For example, with 4 items and item 1 selected, move up is
    /// off while move down and delete are on; with the last item selected, only move down is off.
    /// </summary>
    private void SetBtnStatus()
    {
      if (this._pointsListCtrl.SelectedIndices.Count > 1)
      {
        this._btnMoveUp.Enabled = false;
        this._btnMoveDown.Enabled = false;
        this._btnDelete.Enabled = false;
        return;
      }

      //single select
      if (this._pointsListCtrl.SelectedIndex <= 0)
      {
        this._btnMoveUp.Enabled = false;
        this._btnMoveDown.Enabled = false;
        this._btnDelete.Enabled = false;
      }
      else if (this._pointsListCtrl.SelectedIndex == 1 && this._pointsListCtrl.Items.Count > 2)
      {
        this._btnMoveUp.Enabled = false;
        this._btnMoveDown.Enabled = true;
        this._btnDelete.Enabled = true;
      }
      else if (this._pointsListCtrl.SelectedIndex == 1 && this._pointsListCtrl.Items.Count == 2)
      {
        this._btnMoveUp.Enabled = false;
        this._btnMoveDown.Enabled = false;
        this._btnDelete.Enabled = true;
      }

      else if (this._pointsListCtrl.SelectedIndex == this._pointsListCtrl.Items.Count - 1)
      {
        this._btnMoveUp.Enabled = true;
        this._btnMoveDown.Enabled = false;
        this._btnDelete.Enabled = true;
      }
      else
      {
        this._btnMoveUp.Enabled = true;
        this._btnMoveDown.Enabled = true;
        this._btnDelete.Enabled = true;
      }

      // With only the placeholder left, moving is always disabled.
      if (this._pointsListCtrl.Items.Count <= 1)
      {
        this._btnMoveUp.Enabled = false;
        this._btnMoveDown.Enabled = false;
      }
    }

    private void RemoveIndicator()
    {
      foreach (IndicatorObject io in this._indicatorPoints)
      {
        io.Remove();
      }
      this._indicatorPoints.Clear();

      if (this._indicatorFeatureLine != null)
      {
        this._indicatorFeatureLine.Remove();
        this._indicatorFeatureLine = null;
      }
    }

    /// <summary>
    /// Builds a polyline or spline through the points in order and gives it the part's global
    /// matrix. In loop mode the first point is appended again to close the curve. Any exception
    /// from the build gives null.
    /// </summary>
    private Body CreateFeatureLine()
    {
      Body fl = null;
      try
      {
        if (this._points != null && this._points.Count > 1)
        {
          if (this.IsLoop)
          {
            List<Vector3> points = new List<Vector3>();
            points.AddRange(this.Points.ToList());
            points.Add(this._points[0]);

            if (this.IsSpline)
            {
              fl = Body.CreateSpline(points.ToArray(), this.SplineTolerance);
            }
            else
            {
              fl = Body.CreatePolyLine(points.ToArray());
            }

            fl.Transform.GlobalMatrix = this._referencePart.Transform.GlobalMatrix;
          }
          else
          {
            List<Vector3> points = new List<Vector3>();
            points.AddRange(this.Points.ToList());

            if (this.IsSpline)
            {
              fl = Body.CreateSpline(points.ToArray(), this.SplineTolerance);
            }
            else
            {
              fl = Body.CreatePolyLine(points.ToArray());
            }

            fl.Transform.GlobalMatrix = this._referencePart.Transform.GlobalMatrix;
          }
        }
      }
      catch
      {
        fl = null;
      }

      return fl;
    }
    #endregion

    #region button and check box events

    /// <summary>
    /// Moves the selected point one step earlier. For item 3 (point 2), point 2 is removed and
    /// reinserted at 1, and item 2 is selected.
    /// </summary>
    private void _btnMoveUp_Click(object sender, EventArgs e)
    {
      if (this._pointsListCtrl.SelectedIndex > 1)
      {
        int index = this._pointsListCtrl.SelectedIndex;
        Vector3 movedPoint = this._points[index - 1];
        // Changed is off during RemoveAt, so the list is rebuilt once, by the Insert that follows.
        this._points.Changed -= new PointCollection.ChangedHandler(this._points_Changed);
        this._points.RemoveAt(index - 1);
        this._points.Changed += new PointCollection.ChangedHandler(this._points_Changed);
        this._points.Insert(index - 2, movedPoint);

        this._pointsListCtrl.SelectedIndexChanged -= new System.EventHandler(this._featureLinePointsListCtrl_SelectedIndexChanged);
        // Clearing the selection without the handler, then setting SelectedIndex, runs the handler
        // once to update buttons and preview.
        this._pointsListCtrl.SelectedIndices.Clear();
        this._pointsListCtrl.SelectedIndexChanged += new System.EventHandler(this._featureLinePointsListCtrl_SelectedIndexChanged);

        this._pointsListCtrl.SelectedIndex = index - 1;
      }
    }

    /// <summary>
    /// Moves the selected point one step later. For item 2 (point 1), point 1 is removed and
    /// reinserted at index 2, after its former successor, and item 3 is selected.
    /// </summary>
    private void _btnMoveDown_Click(object sender, EventArgs e)
    {
      if (this._pointsListCtrl.SelectedIndex > 0 && this._pointsListCtrl.SelectedIndex < this._pointsListCtrl.Items.Count - 1)
      {
        int index = this._pointsListCtrl.SelectedIndex;
        Vector3 movedPoint = this._points[index - 1];
        this._points.Changed -= new PointCollection.ChangedHandler(this._points_Changed);
        this._points.RemoveAt(index - 1);
        this._points.Changed += new PointCollection.ChangedHandler(this._points_Changed);
        this._points.Insert(index, movedPoint);

        this._pointsListCtrl.SelectedIndexChanged -= new System.EventHandler(this._featureLinePointsListCtrl_SelectedIndexChanged);
        this._pointsListCtrl.SelectedIndices.Clear();
        this._pointsListCtrl.SelectedIndexChanged += new System.EventHandler(this._featureLinePointsListCtrl_SelectedIndexChanged);

        this._pointsListCtrl.SelectedIndex = index + 1;
      }
    }

    /// <summary>
    /// Deleting fires Changed, which rebuilds the list and clamps the selection.
    /// </summary>
    private void _btnDelete_Click(object sender, EventArgs e)
    {
      if (this._pointsListCtrl.SelectedIndex > 0)
      {
        this._points.RemoveAt(this._pointsListCtrl.SelectedIndex - 1);
      }
      this.SetBtnStatus();
    }

    /// <summary>
    /// When the placeholder is part of the selection, the selection is cut down to the placeholder
    /// alone, so picking mode never runs with point items selected.
    /// </summary>
    private void _featureLinePointsListCtrl_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this._pointsListCtrl.SelectedIndex == 0 && this._pointsListCtrl.SelectedIndices.Count > 0)
      {
        this._pointsListCtrl.SelectedIndexChanged -= new System.EventHandler(this._featureLinePointsListCtrl_SelectedIndexChanged);
        this._pointsListCtrl.SelectedIndices.Clear();
        this._pointsListCtrl.SelectedIndices.Add(0);
        this._pointsListCtrl.SelectedIndexChanged += new System.EventHandler(this._featureLinePointsListCtrl_SelectedIndexChanged);
      }
      this.SetBtnStatus();
      this.UpdateIndicator();
    }

    private void _isSplineCtrl_CheckedChanged(object sender, EventArgs e)
    {
      this.UpdateIndicator();
    }

    private void _isLoopCtrl_CheckedChanged(object sender, EventArgs e)
    {
      this.UpdateIndicator();
    }

    #endregion

    /// <summary>
    /// Detaches the pick handler, removes the previews and disposes the designer container.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this._addPickSurfaceEvent)
        {
          GraphicPicker.GraphicPick -= this.GraphicPicker_GraphicPick;
          this._addPickSurfaceEvent = false;
        }
        this.RemoveIndicator();
      }
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout; the label text, button images and checkbox texts set here are replaced in
    /// the constructor. The list allows extended multi-selection.
    /// </summary>
    private void InitializeComponent()
    {
      this._featureLinePointsListLabel = new System.Windows.Forms.Label();
      this._pointsListCtrl = new System.Windows.Forms.ListBox();
      this._btnClearAllPoints = new System.Windows.Forms.Button();
      this._btnDelete = new System.Windows.Forms.Button();
      this._btnMoveDown = new System.Windows.Forms.Button();
      this._btnMoveUp = new System.Windows.Forms.Button();
      this._isLoopCtrl = new System.Windows.Forms.CheckBox();
      this._isSplineCtrl = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // _featureLinePointsListLabel
      // 
      this._featureLinePointsListLabel.AutoSize = true;
      this._featureLinePointsListLabel.Location = new System.Drawing.Point(3, 3);
      this._featureLinePointsListLabel.Name = "_featureLinePointsListLabel";
      this._featureLinePointsListLabel.Size = new System.Drawing.Size(114, 13);
      this._featureLinePointsListLabel.TabIndex = 1;
      this._featureLinePointsListLabel.Text = "Feature Line point  List";
      // 
      // _pointsListCtrl
      // 
      this._pointsListCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._pointsListCtrl.FormattingEnabled = true;
      this._pointsListCtrl.HorizontalScrollbar = true;
      this._pointsListCtrl.Location = new System.Drawing.Point(3, 20);
      this._pointsListCtrl.Name = "_pointsListCtrl";
      this._pointsListCtrl.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this._pointsListCtrl.Size = new System.Drawing.Size(166, 225);
      this._pointsListCtrl.TabIndex = 2;
      this._pointsListCtrl.SelectedIndexChanged += new System.EventHandler(this._featureLinePointsListCtrl_SelectedIndexChanged);
      this._pointsListCtrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this._featureLinePointsListCtrl_MouseUp);
      // 
      // _btnClearAllPoints
      // 
      this._btnClearAllPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._btnClearAllPoints.Location = new System.Drawing.Point(3, 261);
      this._btnClearAllPoints.Name = "_btnClearAllPoints";
      this._btnClearAllPoints.Size = new System.Drawing.Size(90, 23);
      this._btnClearAllPoints.TabIndex = 6;
      this._btnClearAllPoints.Text = "Clear All Points";
      this._btnClearAllPoints.UseVisualStyleBackColor = true;
      this._btnClearAllPoints.Click += new System.EventHandler(this._btnClearAllPoints_Click);
      // 
      // _btnDelete
      // 
      this._btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._btnDelete.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.Delete;
      this._btnDelete.Location = new System.Drawing.Point(171, 90);
      this._btnDelete.Name = "_btnDelete";
      this._btnDelete.Size = new System.Drawing.Size(26, 23);
      this._btnDelete.TabIndex = 5;
      this._btnDelete.UseVisualStyleBackColor = true;
      this._btnDelete.Click += new System.EventHandler(this._btnDelete_Click);
      // 
      // _btnMoveDown
      // 
      this._btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._btnMoveDown.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.ArrowDown;
      this._btnMoveDown.Location = new System.Drawing.Point(171, 55);
      this._btnMoveDown.Name = "_btnMoveDown";
      this._btnMoveDown.Size = new System.Drawing.Size(26, 23);
      this._btnMoveDown.TabIndex = 4;
      this._btnMoveDown.UseVisualStyleBackColor = true;
      this._btnMoveDown.Click += new System.EventHandler(this._btnMoveDown_Click);
      // 
      // _btnMoveUp
      // 
      this._btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._btnMoveUp.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.ArrowUp;
      this._btnMoveUp.Location = new System.Drawing.Point(171, 20);
      this._btnMoveUp.Name = "_btnMoveUp";
      this._btnMoveUp.Size = new System.Drawing.Size(26, 23);
      this._btnMoveUp.TabIndex = 3;
      this._btnMoveUp.UseVisualStyleBackColor = true;
      this._btnMoveUp.Click += new System.EventHandler(this._btnMoveUp_Click);
      // 
      // _isLoopCtrl
      // 
      this._isLoopCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._isLoopCtrl.AutoSize = true;
      this._isLoopCtrl.Location = new System.Drawing.Point(3, 310);
      this._isLoopCtrl.Name = "_isLoopCtrl";
      this._isLoopCtrl.Size = new System.Drawing.Size(67, 17);
      this._isLoopCtrl.TabIndex = 8;
      this._isLoopCtrl.Text = "Is Loop?";
      this._isLoopCtrl.UseVisualStyleBackColor = true;
      this._isLoopCtrl.CheckedChanged += new System.EventHandler(this._isLoopCtrl_CheckedChanged);
      // 
      // _isSplineCtrl
      // 
      this._isSplineCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._isSplineCtrl.AutoSize = true;
      this._isSplineCtrl.Location = new System.Drawing.Point(3, 290);
      this._isSplineCtrl.Name = "_isSplineCtrl";
      this._isSplineCtrl.Size = new System.Drawing.Size(72, 17);
      this._isSplineCtrl.TabIndex = 7;
      this._isSplineCtrl.Text = "Is Spline?";
      this._isSplineCtrl.UseVisualStyleBackColor = true;
      this._isSplineCtrl.CheckedChanged += new System.EventHandler(this._isSplineCtrl_CheckedChanged);
      // 
      // Pattern_CustomizedFLPC
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._isSplineCtrl);
      this.Controls.Add(this._isLoopCtrl);
      this.Controls.Add(this._btnDelete);
      this.Controls.Add(this._btnMoveDown);
      this.Controls.Add(this._btnMoveUp);
      this.Controls.Add(this._btnClearAllPoints);
      this.Controls.Add(this._featureLinePointsListLabel);
      this.Controls.Add(this._pointsListCtrl);
      this.Name = "Pattern_CustomizedFLPC";
      this.Size = new System.Drawing.Size(200, 330);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }

  /// <summary>
  /// Ordered list of points that raises Changed, with a null sender, after every Add, AddRange,
  /// Insert, Clear or RemoveAt. Items can only be read through the indexer, so points change only
  /// through these methods.
  /// </summary>
  public class PointCollection : IEnumerable
  {
    public delegate void ChangedHandler(object r, EventArgs e);

    List<Vector3> _points = new List<Vector3>();
    public event ChangedHandler Changed;

    public IEnumerator GetEnumerator()
    {
      return this._points.GetEnumerator();
    }

    public Vector3 this[int index] { get { return this._points[index]; } }

    public int Count { get { return this._points.Count; } }

    public object SyncRoot { get { return this; } }

    public bool IsSynchronized { get { return false; } }

    public void Add(Vector3 newPoint)
    {
      this._points.Add(newPoint);
      Fire_Changed();
    }

    public void AddRange(Vector3[] newPoints)
    {
      this._points.AddRange(newPoints);
      Fire_Changed();
    }

    public void Insert(int index, Vector3 newPoint)
    {
      this._points.Insert(index, newPoint);
      Fire_Changed();
    }

    public void Clear()
    {
      this._points.Clear();
      Fire_Changed();
    }

    public void RemoveAt(int index)
    {
      this._points.RemoveAt(index);
      Fire_Changed();
    }

    private void Fire_Changed()
    {
      EventArgs te = new EventArgs();
      if (Changed != null)
        Changed(null, te);
    }

    /// <summary>
    /// Returns a new list, so changing the result does not change the collection or fire Changed.
    /// </summary>
    public List<Vector3> ToList()
    {
      List<Vector3> points = new List<Vector3>();
      foreach (Vector3 point in this._points)
      {
        points.Add(point);
      }
      return points;
    }
  }
}
