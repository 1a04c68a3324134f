// Stand-in for the host's API: the station (the project the add-in works in), frames
// (Transform) and attachments.

using System;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Station
    {
        public Station()
        {
            Irc5Controllers = new ProjectObjectCollection<RsIrc5Controller>(this);
            Attachments = new AttachmentCollection(this);
            UCS = new Transform();
        }

        public ProjectObjectCollection<RsIrc5Controller> Irc5Controllers { get; private set; }
        public AttachmentCollection Attachments { get; private set; }

        /// <summary>The task new paths and targets go to.</summary>
        public RsTask ActiveTask { get; set; }

        /// <summary>The user coordinate system.</summary>
        public Transform UCS { get; set; }

        public event EventHandler Closed;

        /// <summary>Called by the host when it closes the station.</summary>
        public void Close()
        {
            if (Closed != null) Closed(this, EventArgs.Empty);
            if (ActiveProject == this) ActiveProject = null;
        }
    }

    /// <summary>
    /// A frame: Matrix is relative to the parent frame, GlobalMatrix relative to the world.
    /// Changing it is an undo step and raises Moved for the object it places.
    /// </summary>
    public partial class Transform
    {
        private Matrix4 _matrix = Matrix4.Identity;
        private readonly ProjectObject _owner;
        private readonly Func<Matrix4> _parentGlobal;

        public Transform() { }

        internal Transform(ProjectObject owner, Func<Matrix4> parentGlobal)
        {
            _owner = owner;
            _parentGlobal = parentGlobal;
        }

        internal Matrix4 ParentGlobal { get { return _parentGlobal != null ? _parentGlobal() : Matrix4.Identity; } }

        public virtual Matrix4 Matrix
        {
            get { return _matrix; }
            set
            {
                if (_owner == null) { _matrix = value; return; }
                _owner.SetValue(_matrix, value, v => _matrix = v, ProjectObjectChangeType.Moved);
            }
        }

        public Matrix4 GlobalMatrix
        {
            get { return ParentGlobal.Multiply(Matrix); }
            set { Matrix = ParentGlobal.Inverse().Multiply(value); }
        }

        /// <summary>The translation relative to the parent frame, one coordinate at a time.</summary>
        public double X { get { return Matrix.Translation.x; } set { SetTranslation(0, value); } }
        public double Y { get { return Matrix.Translation.y; } set { SetTranslation(1, value); } }
        public double Z { get { return Matrix.Translation.z; } set { SetTranslation(2, value); } }

        private void SetTranslation(int index, double value)
        {
            Matrix4 m = Matrix;
            Vector3 t = m.Translation;
            t[index] = value;
            m.Translation = t;
            Matrix = m;
        }
    }

    /// <summary>Something (a part, a tool) mounted on another object (a mechanism link, a part).</summary>
    public partial class Attachment
    {
        public Attachment(ProjectObject attachmentParent, ProjectObject attachmentChild)
        {
            AttachmentParent = attachmentParent;
            AttachmentChild = attachmentChild;
        }

        public ProjectObject AttachmentParent { get; private set; }
        public ProjectObject AttachmentChild { get; private set; }
    }

    public partial class AttachmentCollection
    {
        internal AttachmentCollection(ProjectObject owner) : base(owner) { }
    }
}
