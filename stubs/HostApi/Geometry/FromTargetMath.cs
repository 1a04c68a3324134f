// Stand-in for the host's API: the parts, line and sphere bodies and temporary graphics that the
// add-in's indicators draw with.
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Part
    {
        private readonly List<Body> _Bodies = new List<Body>();

        public List<Body> Bodies { get { return _Bodies; } }

        public Color Color { get; set; }
    }

    public partial class Body
    {
        /// <summary>Corner points of a line or polyline body, in order; null for a sphere.</summary>
        private Vector3[] _Points;
        private Vector3 _Center;
        private double _Radius;

        public static Body CreateLine(Vector3 Start, Vector3 End)
        {
            return CreatePolyLine(new Vector3[] { Start, End });
        }

        public static Body CreatePolyLine(Vector3[] Points)
        {
            Body body = new Body();
            body._Points = (Vector3[])Points.Clone();
            return body;
        }

        public static Body CreateSolidSphere(Vector3 Center, double Radius)
        {
            Body body = new Body();
            body._Center = Center;
            body._Radius = Radius;
            return body;
        }
    }

    /// <summary>A part drawn into a graphics view for the time being, at a given frame.</summary>
    public partial class TemporaryGraphic
    {
        private Matrix4 _Matrix;
        private Part _Part;
        private double _Opacity;

        internal TemporaryGraphic(Matrix4 Matrix, Part Part, double Opacity)
        {
            _Matrix = Matrix;
            _Part = Part;
            _Opacity = Opacity;
        }
    }

    /// <summary>The temporary graphics shown in one graphics view.</summary>
    public partial class TemporaryGraphicCollection
    {
        private readonly List<TemporaryGraphic> _Items = new List<TemporaryGraphic>();

        /// <summary>Draws the part placed at Matrix; Opacity 1 is opaque.</summary>
        public TemporaryGraphic DrawPart(Matrix4 Matrix, Part Part, double Opacity)
        {
            TemporaryGraphic graphic = new TemporaryGraphic(Matrix, Part, Opacity);
            _Items.Add(graphic);
            return graphic;
        }

        public void Remove(TemporaryGraphic Graphic)
        {
            _Items.Remove(Graphic);
        }
    }
}
