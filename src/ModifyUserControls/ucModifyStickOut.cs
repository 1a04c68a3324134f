/*
 * Shows the stick-out of a selected path target, its offset against the nominal stick-out of the
 * instruction's tool, in the active length unit, and reports edits through ValueChanged.
 * UpdateControl chooses the target as the other modify panels do and fills the three boxes. The
 * _SetValues flag is cleared while the boxes are filled in code, so only user edits raise
 * ValueChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;

namespace DRAVEVIO.Robotics.RSPP.Machining.ModifyUserControls
{
	public class ucModifyStickOut : System.Windows.Forms.UserControl
	{
		public delegate void ucModifyStickOutEventHandler(object r, EventArgs e);
		public event ucModifyStickOutEventHandler ValueChanged;

		private NumericTextBoxArray m_StickOut;
		/// <summary>
		/// While false, box changes made in code do not raise ValueChanged.
		/// </summary>
		private bool _SetValues = false;
		private Quantity m_LengthQuantity = Quantity.Length;

		public ucModifyStickOut() : base()
		{
			BuildControls();
		}

		/// <summary>
		/// The active item is used when it has a target; otherwise the first item with a target
		/// in the selected index range. Without one the boxes show zeros.
		/// </summary>
		public void UpdateControl(ItemListView View)
		{
			_SetValues = false;
			m_StickOut.LabelText = "Stick-Out (" + m_LengthQuantity.ActiveMeasuringUnit.DisplayName + ")";

			PathItem Item = null;
			if (View.ActivePathItem != null && View.ActivePathItem.HasTarget)
			{
				Item = View.ActivePathItem;
			}
			else
			{
				for (int i = View.SelectedIndexMin; i <= View.SelectedIndexMax; i++)
				{
					PathItem RangeItem = (PathItem)View.ItemList.Controls[i];
					if (RangeItem.HasTarget)
					{
						Item = RangeItem;
						break;
					}
				}
			}

			Vector3 StickOut = new Vector3(0, 0, 0);
			if (Item != null)
			{
				LgPpTool MechTool = new LgPpTool(Item.Tool);
				LgTargetMath TargetMath = new LgTargetMath(Item.LgTarget.Target);
				StickOut = TargetMath.GetStickOut(MechTool.Properties.NominalStickOut);
			}
			m_StickOut[0].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(StickOut.x);
			m_StickOut[1].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(StickOut.y);
			m_StickOut[2].Value = m_LengthQuantity.ActiveMeasuringUnit.ConvertFromSI(StickOut.z);
			_SetValues = true;
		}

		private void BuildControls()
		{
			this.SuspendLayout();
			m_StickOut = new NumericTextBoxArray();
			m_StickOut.NumTextBoxes = 3;
			for (int i = 0; i < m_StickOut.NumTextBoxes; i++)
			{
				m_StickOut[i].ValueChanged += new EventHandler(ucModifyStickOut_ValueChanged);
			}
			this.Controls.Add(m_StickOut);
			m_StickOut.Location = new Point(0, 0);
			m_StickOut.Width = this.Width;
			m_StickOut.LabelText = "Stick-Out (" + m_LengthQuantity.ActiveMeasuringUnit.DisplayName + ")";
			m_StickOut.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			// The panel ends a little below the boxes.
			this.Height = m_StickOut.Top + m_StickOut.Height + 4;
			this.ResumeLayout(false);
		}

		private void ucModifyStickOut_ValueChanged(object sender, EventArgs e)
		{
			if (_SetValues)
			{
				EventArgs ev = new EventArgs();
				if (ValueChanged != null) ValueChanged(this, ev);
			}
		}
	}
}
