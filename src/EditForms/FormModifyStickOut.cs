/*
 * Hosts one stick-out editing control above OK and Cancel buttons, and tells its owner which
 * button was pressed through the ApplyPressed and CancelPressed events. The constructor lays out
 * the child control and the buttons after the designer has created the buttons. UpdateControl is
 * then called for each new selection: it retitles the panel and the host tool window, disables OK
 * and hands the view to the child control. OK is enabled again only when the child control raises
 * ValueChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls;

namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
    public partial class FormModifyStickOut : UserControl
    {
        public delegate void FormModifyStickOutEventHandler(object r, EventArgs e);
        public event FormModifyStickOutEventHandler CancelPressed;
        public event FormModifyStickOutEventHandler ApplyPressed;
        private string _Header;
        private Point _StartLocation;
        public bool FormVisible = false;
        public ucModifyStickOut Ctrl;

        public FormModifyStickOut(string Header, Point StartLocation)
        {
            _Header = Header;
            _StartLocation = StartLocation;
            InitializeComponent();
            BuildControls();
        }

        public void UpdateControl(ItemListView View, DRAVEVIO.Robotics.RobotStudio.Environment.ToolWindow tw)
        {
            m_Ok.Enabled = false;
            if (View.RangeSelected)
            {
                // A range gives a title such as "Header: 3 - 7"; otherwise the active item's name
                // follows the header.
                this.Text = _Header + ": " + View.SelectedIndexMin + " - " +
                            View.SelectedIndexMax;
            }
            else
            {
                this.Text = _Header + ": " + View.ActivePathItem.ItemName;
            }
            tw.Caption = this.Text;
            this.Ctrl.UpdateControl(View);
        }

        private void BuildControls()
        {
            this.SuspendLayout();
            this.Text = _Header;

            int left = 4;
            int top = 4;
            this.Ctrl = new ucModifyStickOut();
            Controls.Add(Ctrl);
            Ctrl.Location = new Point(left, top);
            // Leaves the same margin on both sides: with left at 4 and a 314-pixel client width,
            // the control is 306 wide.
            Ctrl.Width = this.ClientSize.Width - Ctrl.Left * 2;

            InterfaceHelper.DefineButton(m_Cancel, 1);
            InterfaceHelper.DefineButton(m_Ok, 0);

            m_Cancel.Location = new Point(ClientSize.Width - m_Cancel.Width - 12, Ctrl.Top + Ctrl.Height + 4);
            m_Ok.Location = new Point(m_Cancel.Left - m_Ok.Width - 4, m_Cancel.Top);

            // Fits the height so the buttons sit at the bottom with InterfaceHelper.BottomBorder
            // below them.
            this.ClientSize = new Size(ClientSize.Width, m_Cancel.Top + m_Cancel.Height + InterfaceHelper.BottomBorder);

            // Anchors are changed only after the resize above. With the designer's Top and Right
            // anchors, the buttons stay in place while the height changes; from here on they
            // follow the bottom-right corner.
            Ctrl.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            m_Cancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            m_Ok.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);

            Ctrl.ValueChanged += new ucModifyStickOut.ucModifyStickOutEventHandler(Ctrl_ValueChanged);

            this.Location = new Point(0, 0);
            this.Dock = DockStyle.Fill;
            this.ResumeLayout(true);
        }

        void Ctrl_ValueChanged(object r, EventArgs e)
        {
            m_Ok.Enabled = true;
        }

        private void m_Ok_Click(object sender, EventArgs e)
        {
            EventArgs args = new EventArgs();
            // With no subscriber, pressing OK does nothing.
            if (ApplyPressed != null)
                ApplyPressed(this, args);
        }

        private void m_Cancel_Click(object sender, EventArgs e)
        {
            EventArgs args = new EventArgs();
            if (CancelPressed != null)
                CancelPressed(this, args);
        }
    }
}
