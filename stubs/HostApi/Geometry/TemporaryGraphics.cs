// Stand-in for the host's API: temporary graphics. Drawing records what was asked for (a part at
// a frame, an arrow, a text) in the graphics control's list, where the graphics panel can show it
// until it is removed.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum TemporaryGraphicKind { Part, Arrow, Text }

    /// <summary>One drawn item; positions are in world coordinates.</summary>
    public partial class TemporaryGraphic
    {
        internal TemporaryGraphic() { }

        public TemporaryGraphicKind Kind { get; internal set; }

        /// <summary>Frame the part is drawn at.</summary>
        public Matrix4 Matrix { get; internal set; }

        public Part Part { get; internal set; }

        public double Opacity { get; internal set; } = 1.0;

        /// <summary>Arrow: tail then tip. Text: the anchor point.</summary>
        public Vector3[] Points { get; internal set; }

        public double Size { get; internal set; }

        public int Width { get; internal set; }

        public Color Color { get; internal set; }

        public string Text { get; internal set; }

        /// <summary>Keep the same size on screen while zooming.</summary>
        public bool FixedSize { get; set; }
    }

    public class TemporaryGraphicCollection : IEnumerable<TemporaryGraphic>
    {
        private readonly List<TemporaryGraphic> _items = new List<TemporaryGraphic>();

        public int Count
        {
            get { return _items.Count; }
        }

        public TemporaryGraphic DrawPart(Matrix4 matrix, Part part)
        {
            return DrawPart(matrix, part, 1.0);
        }

        public TemporaryGraphic DrawPart(Matrix4 matrix, Part part, double opacity)
        {
            TemporaryGraphic g = new TemporaryGraphic();
            g.Kind = TemporaryGraphicKind.Part;
            g.Matrix = matrix;
            g.Part = part;
            g.Opacity = opacity;
            g.Color = part.Color;
            return Added(g);
        }

        /// <summary>An arrow from tail to tip; size is the head's size, width the line width.</summary>
        public TemporaryGraphic DrawArrow(Vector3 tip, Vector3 tail, double size, int width, Color color)
        {
            TemporaryGraphic g = new TemporaryGraphic();
            g.Kind = TemporaryGraphicKind.Arrow;
            g.Points = new Vector3[] { tail, tip };
            g.Size = size;
            g.Width = width;
            g.Color = color;
            return Added(g);
        }

        public TemporaryGraphic DrawText(Vector3 position, string text)
        {
            TemporaryGraphic g = new TemporaryGraphic();
            g.Kind = TemporaryGraphicKind.Text;
            g.Points = new Vector3[] { position };
            g.Text = text;
            g.Color = Color.Black;
            return Added(g);
        }

        public void Remove(TemporaryGraphic graphic)
        {
            _items.Remove(graphic);
        }

        private TemporaryGraphic Added(TemporaryGraphic g)
        {
            _items.Add(g);
            return g;
        }

        public IEnumerator<TemporaryGraphic> GetEnumerator() { return _items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return _items.GetEnumerator(); }
    }
}
