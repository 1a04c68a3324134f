// Stand-in for the host's API: reference frames that values can be shown in (world, user
// coordinate system, the parent's frame, a local frame) and the combo box that chooses one.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    /// <summary>A list of reference frames, one of them the current one.</summary>
    public partial class RefCoordSys
    {
        private RefCoordSysItem current;

        public RefCoordSys()
        {
            Items = new List<RefCoordSysItem>();
        }

        public List<RefCoordSysItem> Items { get; private set; }

        /// <summary>The chosen frame; the first one until another is chosen.</summary>
        public RefCoordSysItem Current
        {
            get { return current ?? (Items.Count > 0 ? Items[0] : null); }
            set { current = value; }
        }
    }

    /// <summary>A reference frame. By default it is the global frame of its Transform (the world frame without one).</summary>
    public partial class RefCoordSysItem
    {
        public RefCoordSysItem(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public Transform Transform { get; set; }

        /// <summary>The frame in world coordinates.</summary>
        public virtual Matrix4 GlobalMatrix
        {
            get { return Transform != null ? Transform.GlobalMatrix : Matrix4.Identity; }
        }

        /// <summary>
        /// A world frame expressed in this reference frame. The owner of the frame is not needed:
        /// the item carries its frame itself.
        /// </summary>
        public Matrix4 GetMatrixInReference(ProjectObject owner, Matrix4 globalMatrix)
        {
            return GlobalMatrix.Inverse().Multiply(globalMatrix);
        }

        /// <summary>A frame given in this reference frame, expressed in world coordinates.</summary>
        public Matrix4 GetGlobalMatrixFromReference(Matrix4 matrixInReference)
        {
            return GlobalMatrix.Multiply(matrixInReference);
        }

        public override string ToString() { return Name; }
    }

    public partial class WorldRefCoordSys
    {
        public WorldRefCoordSys(string name) : base(name) { }

        public override Matrix4 GlobalMatrix
        {
            get { return Matrix4.Identity; }
        }
    }

    /// <summary>The active station's user coordinate system.</summary>
    public partial class UcsRefCoordSys
    {
        public UcsRefCoordSys(string name) : base(name) { }

        public override Matrix4 GlobalMatrix
        {
            get
            {
                Station station = HostObjects.ActiveStation();
                return station != null ? station.UCS.GlobalMatrix : Matrix4.Identity;
            }
        }
    }

    /// <summary>The frame of an object's parent, given as Transform.</summary>
    public partial class ParentRefCoordSys
    {
        public ParentRefCoordSys(string name) : base(name) { }
    }

    /// <summary>An object's own frame, given as Transform.</summary>
    public partial class LocalRefCoordSys
    {
        public LocalRefCoordSys(string name) : base(name) { }
    }

    /// <summary>Chooses the current frame of a RefCoordSys.</summary>
    public partial class ReferenceComboBox
    {
        private RefCoordSys refCoordSys;
        private bool filling;

        public ReferenceComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            GraphicalFrameSize = 0.25;
            GraphicalFrameWidth = 5;
            ShowGraphicalFrame = true;
        }

        /// <summary>The frames to choose from; setting it lists them and selects the current one.</summary>
        public RefCoordSys RefCoordSys
        {
            get { return refCoordSys; }
            set
            {
                refCoordSys = value;
                filling = true;
                Items.Clear();
                if (value != null)
                {
                    foreach (RefCoordSysItem item in value.Items) Items.Add(item);
                    SelectedIndex = value.Items.IndexOf(value.Current);
                }
                filling = false;
            }
        }

        /// <summary>Size in metres of the chosen frame when the graphics view shows it.</summary>
        public double GraphicalFrameSize { get; set; }

        /// <summary>Line width of the chosen frame when the graphics view shows it.</summary>
        public int GraphicalFrameWidth { get; set; }

        /// <summary>Whether the graphics view shows the chosen frame; the view stand-in draws no frames.</summary>
        public bool ShowGraphicalFrame { get; set; }

        /// <summary>Raised when another frame was chosen, after RefCoordSys.Current was set to it.</summary>
        public event EventHandler SelectionChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (filling) return;
            if (refCoordSys != null && SelectedIndex >= 0 && SelectedIndex < refCoordSys.Items.Count)
            {
                refCoordSys.Current = refCoordSys.Items[SelectedIndex];
            }
            EventHandler handler = SelectionChanged;
            if (handler != null) handler(this, e);
        }
    }
}
