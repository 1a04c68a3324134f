/*
 * A marker shown in the graphics while the user picks or edits something: a tool, a frame, a
 * sphere, a circle, an arrow, a square or a whole part. Each CreateIndicator_ factory builds the
 * marker's geometry as temporary parts and draws them through the temporary graphics of the active
 * graphics control. Position, ObjectSize, ObjectColor and ShowCrossHair redraw the marker at once;
 * Remove takes it out of the graphics for good. Without a graphics control nothing is drawn, but
 * the marker keeps its settings.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
    public class IndicatorObject
    {
        /// <summary>
        /// The position inputs keep their indicator type as an int: 0 shows nothing, 5 a sphere
        /// for a picked position and 11 an arrow for a picked direction.
        /// </summary>
        public enum IndicatorObjectType
        {
            None = 0,
            NormalTool = 1,
            FaceTool = 2,
            SideTool = 3,
            RefFrame = 4,
            Sphere = 5,
            Circle = 6,
            RSFrame = 7,
            SearchVector = 8,
            ArrowAlongZ = 11,
        }

        /// <summary>
        /// What the factories can draw: the types above and two more.
        /// </summary>
        private enum Shape { NormalTool, FaceTool, SideTool, RefFrame, RSFrame, Sphere, Circle, SearchVector, ArrowAlongZ, SquareFace, Part }

        private Shape _Shape;
        private Matrix4 _Position;
        private double _Size;
        private Color _Color;
        private bool _ShowCrossHair;
        private bool _Removed;
        /// <summary>
        /// The caller's part for CreateIndicator_FromPart, drawn as it is, with _Size as its opacity.
        /// </summary>
        private Part _Part;
        private GraphicControl _Control;
        private List<TemporaryGraphic> _Graphics = new List<TemporaryGraphic>();

        private IndicatorObject(Shape Shape, Matrix4 Position, double Size, Color Color, Part Part)
        {
            _Shape = Shape;
            _Part = Part;
            _Position = Position;
            _Size = Size;
            _Color = Color;
            Draw();
        }

        #region Factories
        /// <summary>
        /// A plain tool of length Size whose tip is the frame origin and whose axis is the frame's
        /// z axis.
        /// </summary>
        public static IndicatorObject CreateIndicator_NormalTool(Matrix4 Position, double Size)
        {
            return new IndicatorObject(Shape.NormalTool, Position, Size, Color.Orange, null);
        }

        /// <summary>
        /// A tool that cuts with its face: a wide short cylinder ending in the frame's xy plane.
        /// </summary>
        public static IndicatorObject CreateIndicator_FaceTool(Matrix4 Position, double Size)
        {
            return new IndicatorObject(Shape.FaceTool, Position, Size, Color.Orange, null);
        }

        /// <summary>
        /// A tool that cuts with its side: a slim long cylinder along the frame's z axis.
        /// </summary>
        public static IndicatorObject CreateIndicator_SideTool(Matrix4 Position, double Size)
        {
            return new IndicatorObject(Shape.SideTool, Position, Size, Color.Orange, null);
        }

        /// <summary>
        /// The three axes of the frame, Size long, in red, green and blue.
        /// </summary>
        public static IndicatorObject CreateIndicator_RefFrame(Matrix4 Position, double Size)
        {
            return new IndicatorObject(Shape.RefFrame, Position, Size, Color.Empty, null);
        }

        /// <summary>
        /// The three axes of the frame drawn as arrows, in red, green and blue.
        /// </summary>
        public static IndicatorObject CreateIndicator_RSFrame(Matrix4 Position, double Size)
        {
            return new IndicatorObject(Shape.RSFrame, Position, Size, Color.Empty, null);
        }

        /// <summary>
        /// A sphere of radius Size at the frame origin.
        /// </summary>
        public static IndicatorObject CreateIndicator_Sphere(Matrix4 Position, double Size)
        {
            return new IndicatorObject(Shape.Sphere, Position, Size, Color.Yellow, null);
        }

        public static IndicatorObject CreateIndicator_Sphere(Matrix4 Position, double Size, Color Color)
        {
            return new IndicatorObject(Shape.Sphere, Position, Size, Color, null);
        }

        /// <summary>
        /// A circle of radius Size in the frame's xy plane around its origin.
        /// </summary>
        public static IndicatorObject CreateIndicator_Circle(Matrix4 Position, double Size)
        {
            return new IndicatorObject(Shape.Circle, Position, Size, Color.Yellow, null);
        }

        /// <summary>
        /// An arrow of length Size along the frame's z axis that ends at the frame origin: the
        /// direction in which a search moves onto the point.
        /// </summary>
        public static IndicatorObject CreateIndicator_SearchVector(Matrix4 Position, double Size)
        {
            return new IndicatorObject(Shape.SearchVector, Position, Size, Color.Red, null);
        }

        /// <summary>
        /// An arrow of length Size from the frame origin along its z axis.
        /// </summary>
        public static IndicatorObject CreateIndicator_ArrowAlongZ(Matrix4 Position, double Size)
        {
            return new IndicatorObject(Shape.ArrowAlongZ, Position, Size, Color.Yellow, null);
        }

        /// <summary>
        /// A square of side Size in the frame's xy plane, centred on its origin.
        /// </summary>
        public static IndicatorObject CreateIndicator_SquareFace(Matrix4 Position, double Size)
        {
            return new IndicatorObject(Shape.SquareFace, Position, Size, Color.LightBlue, null);
        }

        /// <summary>
        /// Draws the part as it is, with the given opacity (1 is opaque) and its own colour.
        /// </summary>
        public static IndicatorObject CreateIndicator_FromPart(Part Part, double Opacity)
        {
            return new IndicatorObject(Shape.Part, Matrix4.Identity, Opacity, Color.Empty, Part);
        }

        public static IndicatorObject CreateIndicator_FromPart(Part Part, double Opacity, Color Color)
        {
            return new IndicatorObject(Shape.Part, Matrix4.Identity, Opacity, Color, Part);
        }
        #endregion Factories

        #region Properties
        public Matrix4 Position
        {
            get { return _Position; }
            set { _Position = value; Draw(); }
        }

        /// <summary>
        /// The length or radius given to the factory; the opacity for a part.
        /// </summary>
        public double ObjectSize
        {
            get { return _Size; }
            set { _Size = value; Draw(); }
        }

        /// <summary>
        /// Colour of the whole marker; frames keep their axis colours.
        /// </summary>
        public Color ObjectColor
        {
            get { return _Color; }
            set { _Color = value; Draw(); }
        }

        /// <summary>
        /// Adds three short lines through the origin that mark the point.
        /// </summary>
        public bool ShowCrossHair
        {
            get { return _ShowCrossHair; }
            set { _ShowCrossHair = value; Draw(); }
        }
        #endregion Properties

        public void Remove()
        {
            Erase();
            _Removed = true;
        }

        #region Drawing
        private void Draw()
        {
            Erase();
            if (_Removed)
                return;
            _Control = GraphicControl.ActiveGraphicControl;
            if (_Control == null)
                return;

            if (_Shape == Shape.Part)
            {
                if (!_Color.IsEmpty)
                    _Part.Color = _Color;
                _Graphics.Add(_Control.TemporaryGraphics.DrawPart(_Position, _Part, _Size));
                return;
            }
            foreach (Part part in BuildParts())
            {
                _Graphics.Add(_Control.TemporaryGraphics.DrawPart(_Position, part, 1.0));
            }
        }

        private void Erase()
        {
            if (_Control != null)
            {
                foreach (TemporaryGraphic graphic in _Graphics)
                {
                    _Control.TemporaryGraphics.Remove(graphic);
                }
            }
            _Graphics.Clear();
        }

        /// <summary>
        /// The marker's geometry in the frame of Position, scaled by the size.
        /// </summary>
        private List<Part> BuildParts()
        {
            double s = _Size;
            List<Part> parts = new List<Part>();
            Part main = NewPart(_Color);
            switch (_Shape)
            {
                case Shape.NormalTool:
                    AddCylinder(main, s / 10, -s, -s / 4);
                    AddCone(main, s / 10, -s / 4);
                    break;
                case Shape.FaceTool:
                    AddCylinder(main, s / 4, -s / 4, 0);
                    main.Bodies.Add(Body.CreateLine(new Vector3(0, 0, -s), new Vector3(0, 0, -s / 4)));
                    break;
                case Shape.SideTool:
                    AddCylinder(main, s / 8, -s / 2, 0);
                    main.Bodies.Add(Body.CreateLine(new Vector3(0, 0, -s), new Vector3(0, 0, -s / 2)));
                    break;
                case Shape.RefFrame:
                case Shape.RSFrame:
                    bool arrows = _Shape == Shape.RSFrame;
                    parts.Add(AxisPart(new Vector3(s, 0, 0), new Vector3(0, 0, 1), Color.Red, arrows));
                    parts.Add(AxisPart(new Vector3(0, s, 0), new Vector3(0, 0, 1), Color.Green, arrows));
                    parts.Add(AxisPart(new Vector3(0, 0, s), new Vector3(1, 0, 0), Color.Blue, arrows));
                    break;
                case Shape.Sphere:
                    main.Bodies.Add(Body.CreateSolidSphere(new Vector3(), s));
                    break;
                case Shape.Circle:
                    // A circle of no radius (a radius box still at 0) shows nothing.
                    if (s > 0) main.Bodies.Add(Body.CreatePolyLine(CirclePoints(s, 0)));
                    break;
                case Shape.SearchVector:
                    AddArrow(main, new Vector3(0, 0, -s), new Vector3(), new Vector3(1, 0, 0));
                    break;
                case Shape.ArrowAlongZ:
                    AddArrow(main, new Vector3(), new Vector3(0, 0, s), new Vector3(1, 0, 0));
                    break;
                case Shape.SquareFace:
                    double h = s / 2;
                    main.Bodies.Add(Body.CreatePolyLine(new Vector3[] {
                        new Vector3(-h, -h, 0), new Vector3(h, -h, 0), new Vector3(h, h, 0),
                        new Vector3(-h, h, 0), new Vector3(-h, -h, 0) }));
                    break;
            }
            if (_ShowCrossHair)
            {
                for (int i = 0; i < 3; i++)
                {
                    Vector3 end = new Vector3();
                    end[i] = 2 * s;
                    main.Bodies.Add(Body.CreateLine(-end, end));
                }
            }
            if (main.Bodies.Count > 0)
                parts.Add(main);
            return parts;
        }

        private static Part NewPart(Color Color)
        {
            Part part = new Part();
            if (!Color.IsEmpty)
                part.Color = Color;
            return part;
        }

        private Part AxisPart(Vector3 End, Vector3 Side, Color AxisColor, bool Arrow)
        {
            Part part = NewPart(AxisColor);
            if (Arrow)
                AddArrow(part, new Vector3(), End, Side);
            else
                part.Bodies.Add(Body.CreateLine(new Vector3(), End));
            return part;
        }

        /// <summary>
        /// A line from Start to End with a head of two short strokes in the plane of Side.
        /// </summary>
        private static void AddArrow(Part Part, Vector3 Start, Vector3 End, Vector3 Side)
        {
            Vector3 back = (Start - End) * 0.2;
            Vector3 side = Side * back.Length() * 0.5;
            Part.Bodies.Add(Body.CreateLine(Start, End));
            Part.Bodies.Add(Body.CreateLine(End, End + back + side));
            Part.Bodies.Add(Body.CreateLine(End, End + back - side));
        }

        /// <summary>
        /// Two circles of the radius at heights Z1 and Z2 joined by four lines.
        /// </summary>
        private static void AddCylinder(Part Part, double Radius, double Z1, double Z2)
        {
            Part.Bodies.Add(Body.CreatePolyLine(CirclePoints(Radius, Z1)));
            Part.Bodies.Add(Body.CreatePolyLine(CirclePoints(Radius, Z2)));
            foreach (Vector3 p in SidePoints(Radius))
            {
                Part.Bodies.Add(Body.CreateLine(new Vector3(p.x, p.y, Z1), new Vector3(p.x, p.y, Z2)));
            }
        }

        /// <summary>
        /// Four lines from a circle at height Z to the origin.
        /// </summary>
        private static void AddCone(Part Part, double Radius, double Z)
        {
            foreach (Vector3 p in SidePoints(Radius))
            {
                Part.Bodies.Add(Body.CreateLine(new Vector3(p.x, p.y, Z), new Vector3()));
            }
        }

        private static Vector3[] SidePoints(double Radius)
        {
            return new Vector3[] { new Vector3(Radius, 0, 0), new Vector3(0, Radius, 0), new Vector3(-Radius, 0, 0), new Vector3(0, -Radius, 0) };
        }

        /// <summary>
        /// A closed polygon of 36 sides approximating a circle around the z axis at height Z.
        /// </summary>
        private static Vector3[] CirclePoints(double Radius, double Z)
        {
            Vector3[] points = new Vector3[37];
            for (int i = 0; i <= 36; i++)
            {
                double a = i * System.Math.PI / 18;
                points[i] = new Vector3(Radius * System.Math.Cos(a), Radius * System.Math.Sin(a), Z);
            }
            return points;
        }
        #endregion Drawing
    }
}
