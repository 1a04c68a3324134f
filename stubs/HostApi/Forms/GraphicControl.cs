// Stand-in for the host's API: the graphics view. There is no renderer: the view is a list of the
// active station's parts and their faces, the temporary graphics drawn into it, and the view centre
// the camera looks at. Clicking a face picks it at the point of the face nearest the view centre;
// selecting several rows (Shift or Ctrl) is a rectangle selection.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public partial class GraphicControl
    {
        private static readonly List<GraphicControl> controls = new List<GraphicControl>();
        private readonly ListView list = new ListView();
        private readonly PositionControl centerBox = new PositionControl();
        private Vector3 viewCenter;
        private Vector3 viewDirection = new Vector3(1, 1, 1).Divide(System.Math.Sqrt(3.0));
        private double viewDistance = 3.0;
        private bool viewCenterSet;
        private bool settingCenter;

        public GraphicControl()
        {
            Picker = new GraphicPicker();
            TemporaryGraphics = new TemporaryGraphicCollection();
            TemporaryGraphics.Changed += delegate { FillList(); };

            list.View = View.Details;
            list.FullRowSelect = true;
            list.MultiSelect = true;
            list.HideSelection = false;
            list.Dock = DockStyle.Fill;
            list.Columns.Add("Object", 260);
            list.Columns.Add("Part", 160);
            list.MouseUp += List_MouseUp;

            centerBox.LabelText = "View centre";
            centerBox.Dock = DockStyle.Bottom;
            centerBox.Height = 40;
            centerBox.ValueChanged += delegate
            {
                if (settingCenter) return;
                viewCenter = centerBox.Value;
                viewCenterSet = true;
            };

            Controls.Add(list);
            Controls.Add(centerBox);

            controls.Add(this);
            if (ActiveGraphicControl == null) ActiveGraphicControl = this;
        }

        /// <summary>The graphics view the user worked in last.</summary>
        public static GraphicControl ActiveGraphicControl { get; private set; }

        /// <summary>Lists the station's objects again in every graphics view.</summary>
        public static void UpdateAll()
        {
            foreach (GraphicControl control in controls.ToArray()) control.FillList();
        }

        /// <summary>Decides what a click picks and selects.</summary>
        public GraphicPicker Picker { get; private set; }

        public TemporaryGraphicCollection TemporaryGraphics { get; private set; }

        /// <summary>The object the view shows: the active station, or null when there is none.</summary>
        public object RootObject
        {
            get { return HostObjects.ActiveStation(); }
        }

        /// <summary>The eye point: on the view direction, at the view distance from the view centre.</summary>
        public Vector3 LookFrom
        {
            get { return viewCenter.Add(viewDirection.Multiply(viewDistance)); }
        }

        /// <summary>Raised after several objects were selected at once; Selection.SelectedObjects holds them.</summary>
        public event MouseRectangleEventHandler MouseRectangle;

        /// <summary>Turns the view to look at the point; the view stand-in moves at once, so the time is not used.</summary>
        public void ViewCenter(Vector3 center, float time)
        {
            SetViewCenter(center);
        }

        /// <summary>Looks at the point from so near that a sphere of the given radius fills the 45 degree view.</summary>
        public void ExaminePoint(Vector3 point, double radius, float time)
        {
            SetViewCenter(point);
            if (radius > 0) viewDistance = radius / System.Math.Sin(System.Math.PI / 8);
        }

        /// <summary>Whether the object is listed in the view (a part or a face of the active station).</summary>
        public bool CanExamineObject(object item)
        {
            return RowOf(item) != null;
        }

        /// <summary>Selects the object's row and looks at it.</summary>
        public void ExamineObject(object item, float time)
        {
            ListViewItem row = RowOf(item);
            if (row == null) return;
            list.SelectedItems.Clear();
            row.Selected = true;
            row.EnsureVisible();
            SetViewCenter(PointOf((Row)row.Tag));
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            ActiveGraphicControl = this;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible) FillList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                controls.Remove(this);
                if (ActiveGraphicControl == this) ActiveGraphicControl = controls.Count > 0 ? controls[0] : null;
            }
            base.Dispose(disposing);
        }

        private void SetViewCenter(Vector3 center)
        {
            viewCenter = center;
            viewCenterSet = true;
            settingCenter = true;
            centerBox.Value = center;
            settingCenter = false;
        }

        /// <summary>A listed object and the part it belongs to.</summary>
        private class Row
        {
            public object Item;
            public Part Part;
        }

        private void FillList()
        {
            list.BeginUpdate();
            list.Items.Clear();
            Station station = HostObjects.ActiveStation();
            List<Part> parts = new List<Part>();
            if (station != null)
            {
                foreach (object component in station.GraphicComponents)
                {
                    Part part = component as Part;
                    if (part == null) continue;
                    parts.Add(part);
                    AddRow(HostObjects.NameOf(part), string.Empty, part, part);
                    int number = 0;
                    foreach (Body body in part.Bodies)
                    {
                        foreach (Shell shell in body.Shells)
                        {
                            foreach (Face face in shell.Faces)
                            {
                                number++;
                                AddRow("    Face " + number, HostObjects.NameOf(part), face, part);
                            }
                        }
                    }
                }
            }
            foreach (string description in TemporaryGraphics.Descriptions)
            {
                ListViewItem row = list.Items.Add(description);
                row.SubItems.Add("(temporary)");
                row.ForeColor = SystemColors.GrayText;
            }
            list.EndUpdate();
            if (!viewCenterSet && parts.Count > 0) SetViewCenter(CenterOf(parts));
        }

        private void AddRow(string text, string partName, object item, Part part)
        {
            ListViewItem row = list.Items.Add(text);
            row.SubItems.Add(partName);
            row.Tag = new Row { Item = item, Part = part };
        }

        private ListViewItem RowOf(object item)
        {
            if (item == null) return null;
            foreach (ListViewItem row in list.Items)
            {
                Row tag = row.Tag as Row;
                if (tag != null && tag.Item == item) return row;
            }
            return null;
        }

        /// <summary>The centre of the parts' bounding boxes, in world coordinates.</summary>
        private static Vector3 CenterOf(List<Part> parts)
        {
            Vector3 sum = new Vector3();
            foreach (Part part in parts)
            {
                BoundingBox box = part.GetBoundingBox(true);
                sum = sum.Add(box.min.Add(box.max).Multiply(0.5));
            }
            return sum.Divide(parts.Count);
        }

        /// <summary>The point a pick on the row gives: on a face, its point nearest the view centre; on a part, its centre.</summary>
        private Vector3 PointOf(Row row)
        {
            Face face = row.Item as Face;
            if (face != null)
            {
                Vector3 point = new Vector3();
                Vector3 normal = new Vector3();
                if (face.GetNormalToSurface(viewCenter, ref point, ref normal)) return point;
            }
            return CenterOf(new List<Part> { row.Part });
        }

        private void List_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || list.SelectedItems.Count == 0) return;
            ActiveGraphicControl = this;
            List<Row> rows = new List<Row>();
            foreach (ListViewItem item in list.SelectedItems)
            {
                Row row = item.Tag as Row;
                if (row != null) rows.Add(row);
            }
            if (rows.Count == 0) return;
            SelectInStation(rows);
            if (rows.Count == 1)
            {
                GraphicPicker.OnGraphicPick(Picker, new GraphicPickEventArgs(rows[0].Item, PointOf(rows[0])));
            }
            else
            {
                MouseRectangleEventHandler handler = MouseRectangle;
                if (handler != null) handler(this, new MouseRectangleEventArgs());
            }
        }

        /// <summary>Makes the rows the station's selection: their parts in the Object and Part modes, else the rows' objects.</summary>
        private void SelectInStation(List<Row> rows)
        {
            Station station = HostObjects.ActiveStation();
            if (station == null) return;
            bool wholeParts = Picker.SelectionMode == SelectionModes.Object || Picker.SelectionMode == SelectionModes.Part;
            station.Selection.Clear();
            foreach (Row row in rows)
            {
                station.Selection.Add(wholeParts ? row.Part : row.Item);
            }
        }
    }

    public partial class GraphicPicker
    {
        internal GraphicPicker() { }

        /// <summary>What a click selects in the station: whole parts (Object, Part) or faces.</summary>
        public SelectionModes SelectionMode { get; set; }

        /// <summary>Where a picked point snaps to. The view stand-in picks face points only, whatever is set.</summary>
        public SnapMode SnapMode { get; set; }

        /// <summary>Raised when the user picks an object in any graphics view.</summary>
        public static event GraphicPickEventHandler GraphicPick;

        internal static void OnGraphicPick(GraphicPicker picker, GraphicPickEventArgs e)
        {
            GraphicPickEventHandler handler = GraphicPick;
            if (handler != null) handler(picker, e);
        }
    }

    public partial class GraphicPickEventArgs
    {
        public GraphicPickEventArgs(object pickedObject, Vector3 pickedPosition)
        {
            PickedObject = pickedObject;
            PickedPosition = pickedPosition;
        }

        /// <summary>The picked face or part.</summary>
        public object PickedObject { get; private set; }

        /// <summary>The picked point, in world coordinates (metres).</summary>
        public Vector3 PickedPosition { get; private set; }
    }

    public partial class MouseRectangleEventArgs
    {
    }

    /// <summary>Graphics drawn into a view for a while; the view lists them by what they show.</summary>
    public partial class TemporaryGraphicCollection
    {
        private readonly List<KeyValuePair<TemporaryGraphic, string>> graphics = new List<KeyValuePair<TemporaryGraphic, string>>();

        internal event EventHandler Changed;

        internal IEnumerable<string> Descriptions
        {
            get { foreach (KeyValuePair<TemporaryGraphic, string> graphic in graphics) yield return graphic.Value; }
        }

        public TemporaryGraphic DrawPart(Matrix4 matrix, Part part)
        {
            return DrawPart(matrix, part, 1.0);
        }

        public TemporaryGraphic DrawPart(Matrix4 matrix, Part part, double opacity)
        {
            return Add("Part " + HostObjects.NameOf(part) + " at " + Format(matrix.Translation));
        }

        public TemporaryGraphic DrawArrow(Vector3 head, Vector3 tail, double size, int width, Color color)
        {
            return Add("Arrow " + color.Name + " from " + Format(tail) + " to " + Format(head));
        }

        public TemporaryGraphic DrawText(Vector3 position, string text)
        {
            return Add("Text \"" + text + "\" at " + Format(position));
        }

        public bool Remove(TemporaryGraphic graphic)
        {
            int index = graphics.FindIndex(delegate(KeyValuePair<TemporaryGraphic, string> g) { return g.Key == graphic; });
            if (index < 0) return false;
            graphics.RemoveAt(index);
            OnChanged();
            return true;
        }

        private TemporaryGraphic Add(string description)
        {
            TemporaryGraphic graphic = new TemporaryGraphic();
            graphics.Add(new KeyValuePair<TemporaryGraphic, string>(graphic, description));
            OnChanged();
            return graphic;
        }

        private void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>A point in millimetres, as the user reads it.</summary>
        private static string Format(Vector3 point)
        {
            MeasuringUnit unit = Quantity.Length.ActiveMeasuringUnit;
            return string.Format("({0:0.#}, {1:0.#}, {2:0.#}) {3}", unit.ConvertFromSI(point.x), unit.ConvertFromSI(point.y), unit.ConvertFromSI(point.z), unit.DisplayName);
        }
    }
}
