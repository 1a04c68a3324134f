// Stand-in for the host's API: the station's graphic components, and the few members of the
// station model (names, parents, frames, attachments) that the geometry part builds on.
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public partial class ProjectObject
    {
        public string Name { get; set; }

        /// <summary>The object that holds this one (face: shell, shell: body, body: part, part: station).</summary>
        public ProjectObject Parent { get; internal set; }
    }
}

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Station
    {
        private GraphicComponentCollection _graphicComponents;
        private AttachmentCollection _attachments;

        /// <summary>Parts (and other graphic components) placed in the station, keyed by name.</summary>
        public GraphicComponentCollection GraphicComponents
        {
            get { return _graphicComponents ?? (_graphicComponents = new GraphicComponentCollection(this)); }
        }

        public AttachmentCollection Attachments
        {
            get { return _attachments ?? (_attachments = new AttachmentCollection()); }
        }
    }

    /// <summary>
    /// A frame: Matrix is relative to the frame the owner sits in (ParentFrame), GlobalMatrix is in
    /// world coordinates.
    /// </summary>
    public partial class Transform
    {
        /// <summary>World frame of the owner's parent; none means the world itself.</summary>
        internal System.Func<Matrix4> ParentFrame;

        private Matrix4 _matrix = Matrix4.Identity;

        public Matrix4 Matrix
        {
            get { return _matrix; }
            set { _matrix = value; }
        }

        public Matrix4 GlobalMatrix
        {
            get { return ParentFrame == null ? _matrix : ParentFrame().Multiply(_matrix); }
            set { _matrix = ParentFrame == null ? value : ParentFrame().Inverse().Multiply(value); }
        }
    }

    public partial class Attachment
    {
        public ProjectObject AttachmentParent { get; set; }
        public ProjectObject AttachmentChild { get; set; }
    }

    public partial class AttachmentCollection : IEnumerable<Attachment>
    {
        private readonly List<Attachment> _items = new List<Attachment>();

        public int Count { get { return _items.Count; } }

        public void Add(Attachment attachment) { _items.Add(attachment); }

        public IEnumerator<Attachment> GetEnumerator() { return _items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return _items.GetEnumerator(); }
    }
}
