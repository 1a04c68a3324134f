/*
 * Two small data holders used with a manual search. SearchData bundles tool geometry, clear
 * distance, wire use and a clearance range, and derives the lower clearance bound from the wire
 * setting. ReferenceModifyType describes one change to a target reference vector, either setting a
 * vector or rotating around one, and turns it into display text built from InterfaceHelper
 * strings.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
	class SearchData
	{
		public bool UseWire;
		public double ClearDistance;
		public ProcessPacToolGeometryProperties ToolGeometryProperties;
		public double MaxClearance;
		public double MinClearance;

		public SearchData(
			ProcessPacToolGeometryProperties ToolGeometryProperties,
			double ClearDistance,
			bool UseWire,
			double MaxClearance)
		{
			this.ToolGeometryProperties = ToolGeometryProperties;
			this.ClearDistance = ClearDistance;
			this.UseWire = UseWire;
			this.MaxClearance = MaxClearance;

			// MinClearance comes from the tool geometry only when a wire is used; otherwise it is
			// 0.
			if (this.UseWire)
			{
				this.MinClearance = this.ToolGeometryProperties.MinWireClearance;
			}
			else
			{
				this.MinClearance = 0;
			}
		}
	}

	class ReferenceModifyType
	{
		public int TargetReferenceType;
		public int SetVector;
		public int RotateAroundVector;

		public ReferenceModifyType(int TargetReferenceType, int SetVector, int RotateAroundVector)
		{
			this.TargetReferenceType = TargetReferenceType;
			this.SetVector = SetVector;
			this.RotateAroundVector = RotateAroundVector;
		}

		public override string ToString()
		{
			// A SetVector of -1 marks a rotation entry, shown as rotate-around text with the
			// RotateAroundVector index; any other value is a set entry.
			if (SetVector != -1)
			{
				return SetVectorText(TargetReferenceType, SetVector);
			}
			else
			{
				return InterfaceHelper.TextRotateAround + " " + InterfaceHelper.TextVectorIndex(RotateAroundVector);
			}
		}

		private string SetVectorText(int TargetReferenceType, int SetVector)
		{
			// Reference type 5 shows base plate normal text and type 1 shows search vector text
			// whatever SetVector is; other types name the vector by its SetVector index.
			if (this.TargetReferenceType == 5)
			{
				return InterfaceHelper.TextSet + " " + InterfaceHelper.TextBasePlateNormal;
			}
			else if (this.TargetReferenceType == 1)
			{
				return InterfaceHelper.TextSet + " " + InterfaceHelper.TextSearchVector;
			}
			else
			{
				return InterfaceHelper.TextSet + " " + InterfaceHelper.TextVectorIndex(SetVector) + " " + InterfaceHelper.Textvector;
			}
		}
	}
}
