/*
 * Holds the path views of a window, tracks which one is active, and stacks the open views
 * vertically. Only views with open nodes take part in counting, searching, refreshing and layout;
 * closed views are hidden. ActivateList marks one view and re-runs Show, and Show picks a fallback
 * active view or clears it when no view is open. Two geometry helpers find the circle through
 * three points and the arc length along it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
	public class PathItemLists
	{
		/// <summary>
		/// _Top is the Y position of the first open view and _Width is the width handed to every
		/// view. They start at 30 and 500, and Show(int, int) replaces both.
		/// </summary>
		private int _Top;
		private int _Width;

		public ItemListViews List = new ItemListViews();
		/// <summary>
		/// ActiveView is null when no view is open; ActivateList and Show keep it in step with each
		/// view's IsActive flag.
		/// </summary>
		public ItemListView ActiveView;
		//--------------------------------------------------------------------------------------
		public PathItemLists()
		{
			_Top = 30;
			_Width = 500;
			ActiveView = null;
		}
		//--------------------------------------------------------------------------------------
		public bool IsActiveView(int ListIndex)
		{
			if (ActiveView == null)
				return false;
			if (ListIndex == ActiveView.PathViewListIndex)
				return true;
			else
				return false;
		}
		public int IndexActiveView
		{
			get
			{
				if (ActiveView != null)
					return ActiveView.PathViewListIndex;
				// Returns 0 when no view is active, which cannot be told apart from an active view
				// at index 0.
				return 0;
			}
		}
		public int OpenViewCount
		{
			get
			{
				int iCount = 0;
				for (int iIndex = 0; iIndex < List.Count; iIndex++)
				{
					if (List[iIndex].HasOpenNodes)
						iCount++;
				}
				return iCount;
			}
		}
		//--------------------------------------------------------------------
		public bool TempEntryPointSet
		{
			get
			{
				for (int iIndex = 0; iIndex < List.Count; iIndex++)
				{
					if (List[iIndex].TempEntryPointSet)
						return true;
				}
				return false;
			}
		}

		//--------------------------------------------------------------------

		public bool HasOpenViews
		{
			get
			{
				// Reports only whether ActiveView is set. Show clears ActiveView when no view is
				// open, so after each layout this matches OpenViewCount > 0.
				if (ActiveView != null)
					return true;
				return false;
			}
		}
		//------------------------------------------------------------------------------------------
		public void ResetItemListRefreshedFlag()
		{
			for (int iIndex = 0; iIndex < List.Count; iIndex++)
			{
				List[iIndex].ItemListRefreshed = false;
			}
		}

		public void RefreshAll()
		{
			for (int iIndex = 0; iIndex < List.Count; iIndex++)
			{
				if (List[iIndex].HasOpenNodes)
					List[iIndex].RefreshItemList(false);
			}
		}
		//--------------------------------------------------------------------
		public void ClearProgPointerAll()
		{
			for (int iIndex = 0; iIndex < List.Count; iIndex++)
			{
				if (List[iIndex].HasOpenNodes)
				{
					List[iIndex].ClearProgPointer();
				}
			}
		}
		//--------------------------------------------------------------------
		public ItemListView FindOpenViewByTaskName(string TaskName)
		{
			for (int iIndex = 0; iIndex < List.Count; iIndex++)
			{
				if (List[iIndex].HasOpenNodes && List[iIndex].TaskName == TaskName)
				{
					return List[iIndex];
				}
			}
			return null;
		}
		//--------------------------------------------------------------------
		public ArrayList GetTaskNamesForAllOpenViews(out string TaskDataName)
		{
			// Example: open views with controller index 1 and task indices 0 and 2 give
			// "tsPp_1_0_2" and both task names. The controller index comes from the first open
			// view only, and with no open view the name and list stay empty.
			TaskDataName = string.Empty;
			ArrayList alTaskNames = new ArrayList();
			for (int iIndex = 0; iIndex < List.Count; iIndex++)
			{
				if (List[iIndex].HasOpenNodes)
				{
					if (TaskDataName == string.Empty)
						TaskDataName = "tsPp_" + List[iIndex].ControllerIndex.ToString();
					TaskDataName = TaskDataName + "_" + List[iIndex].TaskIndex.ToString();
					alTaskNames.Add(List[iIndex].TaskName);
				}
			}
			return alTaskNames;
		}
		//--------------------------------------------------------------------
		public void ActivateList(int Index)
		{
			// Out-of-range indices are ignored, and the active view stays unchanged.
			if (Index < 0)
				return;
			if (Index >= List.Count)
				return;
			// The previous view is deactivated first, so only one view carries IsActive.
			if (ActiveView != null)
				ActiveView.IsActive = false;
			ActiveView = List[Index];
			ActiveView.IsActive = true;
			Show();
		}
		//--------------------------------------------------------------------
		public ItemListView GetObjecItemView(string UserFrameMechanicalUnit)
		{
			for (int iIndex = 0; iIndex < List.Count; iIndex++)
			{
				if (List[iIndex].HasOpenNodes && List[iIndex].IsInMechUnitCollection(UserFrameMechanicalUnit))
				{
					return List[iIndex];
				}
			}
			return null;
		}
		//--------------------------------------------------------------------
		public void Show(int Top, int Width)
		{
			_Top = Top;
			_Width = Width;
			Show();
		}
		//--------------------------------------------------------------------   
		public void Show()
		{
			bool bActiveLoaded = false;
			int iOpenCtr = 0;
			// Open views are stacked downward from _Top, each placed ControlSize plus 4 pixels
			// below the previous one. Example: _Top 30 and two views of size 200 land at Y 30 and
			// 234.
			Point ItemLocation = new Point(0, _Top);
			for (int iIndex = 0; iIndex < List.Count; iIndex++)
			{
				ItemListView AddView = List[iIndex];
				if (AddView.HasOpenNodes)
				{
					if (AddView.IsActive)
						bActiveLoaded = true;
					AddView.Location = ItemLocation;
					AddView.SetControlsSizeAndLocation(_Width);
					AddView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					ItemLocation.Y += AddView.ControlSize + 4;
					AddView.Visible = true;
					iOpenCtr++;
				}
				else
				{
					AddView.Visible = false;
				}
			}
			if (iOpenCtr > 0)
			{
				// If no open view was marked active, the first open view becomes active; with no
				// open views, ActiveView is cleared.
				if (bActiveLoaded == false)
				{
					for (int iIndex = 0; iIndex < List.Count; iIndex++)
					{
						if (List[iIndex].HasOpenNodes)
						{
							if (ActiveView != null)
								ActiveView.IsActive = false;
							ActiveView = List[iIndex];
							ActiveView.IsActive = true;
							return;
						}
					}
				}
			}
			else
			{
				if (ActiveView != null)
					ActiveView.IsActive = false;
				ActiveView = null;
			}
		}

		private bool pvShowUserErrorMessage(ItemListView View, int Index, UserMessage.eType Type, string ErrorText)
		{
			// Shows the message for the given view and item and always returns false, so a caller
			// can return the result directly.
			new UserMessage(View, Index, Type, ErrorText);
			return false;
		}

		private double GetCircleSegmentLength(Vector3 vStartPt, Vector3 vMidPt, Vector3 vEndPt)
		{
			double fSegmentLength = 0;
			double dRadius;
			Vector3 vCenter;
			Vector3 vPlaneN;

			// Returns 0 when the points are nearly collinear, because CalcCircleData3Pt then
			// fails.
			if (CalcCircleData3Pt(vStartPt, vMidPt, vEndPt, out dRadius, out vCenter, out vPlaneN))
			{
				Vector3 s = vStartPt.Subtract(vCenter);
				Vector3 m = vMidPt.Subtract(vCenter);
				Vector3 e = vEndPt.Subtract(vCenter);

				double sm = s.Angle(m);
				double me = m.Angle(e);
				double se = s.Angle(e);
				double dArcAngle;
				// Each angle between two vectors lies between 0 and π, so se alone is the short
				// arc. If the two angles through the middle point sum beyond π, the arc through it
				// goes the long way, with angle 2π minus se. Example: start at 0°, middle at 180°
				// and end at 270° on radius 10 give sm π, me π/2 and se π/2, so the length is
				// 1.5π·10 ≈ 47.1.
				if (sm + me > System.Math.PI)
				{
					dArcAngle = 2 * System.Math.PI - se;
				}
				else
				{
					dArcAngle = se;
				}
				fSegmentLength = dArcAngle * dRadius;
			}
			return fSegmentLength;
		}

		private bool CalcCircleData3Pt(Vector3 vStartPt, Vector3 vMidPt, Vector3 vEndPt, out double dRadius, out Vector3 vCenterPt, out Vector3 vNormal)
		{
			// Works relative to the start point: v0 and v1 run to the middle and end points, and
			// dd is the squared length of their cross product, four times the squared triangle
			// area.
			Vector3 v0 = vMidPt.Subtract(vStartPt);
			Vector3 v1 = vEndPt.Subtract(vStartPt);
			Vector3 v2 = v0.Cross(v1);
			double dd = v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2];
			// Below this threshold the points count as collinear; the out values are then
			// placeholders, and callers must check the false result.
			if (dd < 0.000000001)
			{   //points (almost) collinear...
				dRadius = 1;
				vCenterPt = new Vector3(1, 0, 0);
				vNormal = new Vector3(0, 0, 1);
				return false;
			}
			double a0 = v0[0] * v0[0] + v0[1] * v0[1] + v0[2] * v0[2];
			double a1 = v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2];
			double a10 = v1.Dot(v0);
			// Gives the circumradius |v0|·|v1|·|v1−v0| / (2|v0×v1|), with the squared lengths
			// under one root. Example: (0,0,0), (1,1,0), (2,0,0) give a0 2, a1 4, a10 2 and dd 4,
			// so the radius is √(2·4·2/16) = 1.
			dRadius = System.Math.Sqrt(a0 * a1 * (a0 - 2 * a10 + a1) / 4.0 / dd);
			// The same three points give (0 + (2,0,0)·4) / 2 / 4 + start = (1,0,0).
			vCenterPt = (v0 * (a1 * (a0 - a10)) + v1 * (a0 * (a1 - a10))) / 2.0 / dd + vStartPt;
			// The normal follows v0 then v1 by the right-hand rule, and dividing by √dd already
			// gives it unit length.
			vNormal = v2 / System.Math.Sqrt(dd);
			vNormal.Normalize();
			return true;
		}

	}  //PathItemLists class end
	//------------------------------------------------------------------------
	public class ItemListViews
	{
		/// <summary>
		/// Add accepts only ItemListView, so the cast in the indexer cannot fail. An index out of
		/// range makes the ArrayList throw ArgumentOutOfRangeException.
		/// </summary>
		private ArrayList _List = new ArrayList();
		//--------------------------------------------------------------------
		public ItemListView this[int index]
		{
			get { return (ItemListView)_List[index]; }
		}
		public int Count
		{
			get { return _List.Count; }
		}
		//--------------------------------------------------------------------	
		public void Add(ItemListView NewItemListView)
		{
			_List.Add(NewItemListView);
		}
		//--------------------------------------------------------------------			
		public void Clear()
		{
			_List.Clear();
		}

	} //ItemListViews class end
}
