/*
 * Builds a PpInterpolateInfoList from the selected motion items of one path view, has it
 * interpolate, and writes the results back to the targets. Each entry in the list holds the item's
 * external-axis values and its path length from the previous entry. A robot path measures lengths
 * between its own target positions. An external-axis path borrows its lengths from the matching
 * targets of an open robot view, found through sync identifiers. After writing, paired targets in
 * other open views are set to nearest configuration, and any unusable selection or data returns
 * false with a logged error.
 */
using System;
using System.Windows.Forms;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Controllers.Discovery;

using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
	public partial class PathView : UserControl
	{
		/// <summary>
		/// ViewIndex indexes ItemLists.List, and both item indices are inclusive indices into that
		/// view. A mechanism that is neither robot nor external skips both branches and still
		/// returns true.
		/// </summary>
		public bool InterpolateExternalAxes(int ViewIndex, int ItemStartIndex, int ItemEndIndex, ExternalAxisValues startExtValues, ExternalAxisValues endExtValues)
		{
			ItemListView view = ItemLists.List[ViewIndex];
			PpInterpolateInfoList objPP = new PpInterpolateInfoList();
			// previousPosition is only read once objPP already has an entry, so its zero starting
			// value never becomes a segment length.
			Vector3 previousPosition = new Vector3();
			LgTask taskLg = new LgTask(view.RsData);

			if (taskLg.Task.Mechanism.MechanismType == MechanismType.Robot)
			{
				for (int index = ItemStartIndex; index <= ItemEndIndex; index++)
				{
					PathItem pathItem = view.GetPathItemByIndex(index);
					// Via and circle-point items never become entries of their own; a circle point
					// is reached through the circular instruction that follows it, both when
					// lengths are measured and when values are written back.
					if (pathItem.IsMotionInst && !pathItem.IsViaTarget && !pathItem.IsCircTarget)
					{
						PpInterpolateInfo objPPInterpolateInfo = new PpInterpolateInfo(index);
						LgMoveInstruction mvInst = pathItem.GetLgMoveInstruction;
						if (mvInst == null)
						{
							// A motion item without a move instruction ends the whole call with no
							// log message and nothing written.
							return false;
						}
						if (mvInst.HasToPoint)
						{
							RsTarget target = mvInst.ToPoint;
							
							
							Vector3 currentPosition = target.Transform.GlobalMatrix.Translation;

							ExternalAxisValues eav = new ExternalAxisValues();
							// The supplied start and end values are used only when the items at
							// exactly ItemStartIndex and ItemEndIndex qualify; otherwise the first
							// and last qualifying items enter with their own current values. Items
							// in between enter with their current values.
							if (index == ItemStartIndex)
							{
								eav = startExtValues;
							}
							else if (index == ItemEndIndex)
							{
								eav = endExtValues;
							}
							else
							{
								eav = target.RobTarget.GetExternalAxes(true);
							}

							objPPInterpolateInfo.ExternalAxesValuesArray = Helper.CleanJointValues(eav.GetAxisValues());



							// Each entry needs exactly six external-axis values after
							// CleanJointValues; any other count stops the operation before
							// anything is written back.
							if (objPPInterpolateInfo.ExternalAxesValuesArray.Length != 6) {
								MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", ResManager.GetString("MSG_MISSING_EXT_AXES_VALUES"));
								return false;
							}

							// The first entry gets no segment length; each later entry stores the
							// distance from the previous entry, so entry k covers the stretch
							// between entries k-1 and k.
							if (objPP.Count > 0)
							{
								if (mvInst.HasCircPoint)
								{
									RsTarget circtarget = mvInst.CircPoint;
									Vector3 circPosition = circtarget.Transform.GlobalMatrix.Translation;
									// For a circular move, the length comes from
									// GetCircleSegmentLength with the circle point between the
									// previous and current positions, instead of the straight
									// chord used below.
									objPPInterpolateInfo.SegmentLength = this.GetCircleSegmentLength(previousPosition, circPosition, currentPosition);
								}
								else
								{
									objPPInterpolateInfo.SegmentLength = currentPosition.Subtract(previousPosition).Length();
								}
							}
							objPP.Add(objPPInterpolateInfo);

							previousPosition = currentPosition;
						}
						else if (mvInst.HasJointPos && pathItem.JumpTo(false))
						{
							// Only items whose JumpTo call returns true reach this point, and the
							// flange position below is read after that call, which is how a joint
							// target gets a Cartesian position.
							RsJointTarget target = mvInst.JointTarget;

							ExternalAxisValues eav = new ExternalAxisValues();


							if (index == ItemStartIndex)
							{
								eav = startExtValues;
							}
							else if (index == ItemEndIndex)
							{
								eav = endExtValues;
							}
							else
							{
								eav = target.GetExternalAxes(true);
							}

							objPPInterpolateInfo.ExternalAxesValuesArray = Helper.CleanJointValues(eav.GetAxisValues());

							if (objPPInterpolateInfo.ExternalAxesValuesArray.Length == 6)
							{
								Flange[] flanges = taskLg.Task.Mechanism.GetFlanges();
								Vector3 currentPosition = new Vector3(0, 0, 0);
								// With no flanges the position stays at the origin, so the lengths
								// to and from this entry are measured from (0,0,0).
								if (flanges.Length > 0)
								{
									currentPosition = flanges[0].GlobalMatrix.Translation;
								}
								if (objPP.Count > 0)
								{
									objPPInterpolateInfo.SegmentLength = currentPosition.Subtract(previousPosition).Length();
								}
								objPP.Add(objPPInterpolateInfo);
								previousPosition = currentPosition;
							}
							else {
								MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", ResManager.GetString("MSG_MISSING_EXT_AXES_VALUES"));
								return false;
							}
						}
					}
				}
				// At least three entries are needed: two endpoints and one item between them.
				// Example: items 4 to 6 with item 5 a via target leave two entries, and the call
				// fails.
				if (objPP.Count <= 2)
				{
					MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", ResManager.GetString("MSG_InvalidSelection"));
					return false;
				}
				if (objPP.InterpolateExtAxesValues())
				{
					for (int iIndex = 0; iIndex < objPP.Count; iIndex++)
					{
						// Each entry keeps the view index of its item, so skipped items leave gaps
						// that the write-back still maps correctly.
						PathItem pathItem = view.GetPathItemByIndex(objPP[iIndex].ItemIndex);
						if (pathItem.HasTarget)
						{
							if (iIndex < objPP.Count)
							{
								pathItem.LgTarget.SetExternalAxes(objPP[iIndex].GetExternalAxisValues, true, true);
							}
							// When MotionType is 2, the item directly before this one is treated
							// as its circle point, matching the circle-point items skipped during
							// collection. That item gets the value GetCircPointExternalAxisValues
							// computes for this entry.
							if (iIndex > 0 && pathItem.MotionType == (int)MotionTypes.CircularMove)
							{
								PathItem circTarget = view.GetPathItemByIndex(objPP[iIndex].ItemIndex - 1);
								if (circTarget.HasTarget)
								{
									circTarget.LgTarget.SetExternalAxes(objPP.GetCircPointExternalAxisValues(iIndex), true, true);
								}
							}
						}
						else if (pathItem.HasJointTarget && iIndex < objPP.Count)
						{
							pathItem.JointTarget.SetExternalAxes(objPP[iIndex].GetExternalAxisValues, true);
						}
						// For a synchronized item, the partner item with the same sync identifier
						// and ident number in each other open view gets Nearest configuration
						// status. Its axis values are not changed here.
						if (pathItem.SyncMoveData.SyncIdentName != string.Empty)
						{
							for (int iViewIndex = 0; iViewIndex < ItemLists.List.Count; iViewIndex++)
							{
								ItemListView syncView = ItemLists.List[iViewIndex];
								if (syncView.HasOpenNodes && syncView.PathViewListIndex != view.PathViewListIndex)
								{
									PathItem syncItem = syncView.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
									if (syncItem != null && syncItem.HasTarget)
									{
										syncItem.LgTarget.SetConfigurationStatus(ConfigurationStatus.Nearest);
									}
								}
							}
						}
					}
				}
			}
			else if (taskLg.Task.Mechanism.MechanismType == MechanismType.External)
			{
				// Get pointer to active robot path
				ItemListView viewRob = null;
				bool hasSyncPosition = false;
				// Looks for the first other open view whose mechanism is a robot; its synchronized
				// targets supply the path lengths for this external-axis path.
				for (int iViewIndex = 0; iViewIndex < ItemLists.List.Count; iViewIndex++)
				{
					if (iViewIndex != ViewIndex)
					{
						viewRob = ItemLists.List[iViewIndex];
						if (viewRob.HasOpenNodes)
						{
							LgTask taskLgRob = new LgTask(viewRob.RsData);
							if (taskLgRob.Task.Mechanism.MechanismType == MechanismType.Robot)
							{
								break;
							}
						}
						viewRob = null;
					}
				}

				for (int index = ItemStartIndex; index <= ItemEndIndex; index++)
				{
					PathItem pathItem = view.GetPathItemByIndex(index);
					// Only joint-target items become entries, because an external-axis path has no
					// Cartesian targets of its own.
					if (pathItem.HasJointTarget)
					{
						PpInterpolateInfo objPPInterpolateInfo = new PpInterpolateInfo(index);
						RsJointTarget target = pathItem.JointTarget;

						ExternalAxisValues eav = new ExternalAxisValues();
						if (index == ItemStartIndex)
						{
							eav = startExtValues;
						}
						else if (index == ItemEndIndex)
						{
							eav = endExtValues;
						}
						else
						{
							eav = target.GetExternalAxes(true);
						}

						// Unlike in the robot branch, these values are not passed through
						// CleanJointValues before the six-value check.
						objPPInterpolateInfo.ExternalAxesValuesArray = eav.GetAxisValues();

						if (objPPInterpolateInfo.ExternalAxesValuesArray.Length != 6)
						{
							MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", ResManager.GetString("MSG_MISSING_EXT_AXES_VALUES"));
							return false;
						}

						if (pathItem.SyncMoveData.SyncIdentName != string.Empty && viewRob != null)
						{
							// Each synchronized item needs a partner in the robot view that has a
							// move instruction with a to-point. A missing partner stops the
							// operation, and the log names the sync identifier and ident number.
							PathItem syncItem = viewRob.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
							if (syncItem == null)
							{
								MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", ResManager.GetString("MSG_MissingSyncIdent") + ": " + pathItem.SyncMoveData.SyncIdentName.ToString() + ": " + pathItem.SyncMoveData.IdentNo.ToString());
								return false;
							}
							LgMoveInstruction mvInst = syncItem.GetLgMoveInstruction;
							if (mvInst == null)
							{
								MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", ResManager.GetString("MSG_InvalidPathItem"));
								return false;
							}
							if (!mvInst.HasToPoint)
							{
								MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", ResManager.GetString("MSG_MustBeAnInstructionWithATarget"));
								return false;
							}

							RsTarget toTarget = mvInst.ToPoint;


							// Lengths are measured between the robot targets paired with
							// consecutive entries, so the external axes follow the robot's path
							// distance.
							Vector3 currentPosition = toTarget.Transform.GlobalMatrix.Translation;

							if (objPP.Count > 0 && !hasSyncPosition)
							{
								objPPInterpolateInfo.SegmentLength = 0.1;
							}
							else if (objPP.Count > 0)
							{
								if (mvInst.HasCircPoint)
								{
									RsTarget circtarget = mvInst.CircPoint;
									Vector3 circPosition = circtarget.Transform.GlobalMatrix.Translation;
									objPPInterpolateInfo.SegmentLength = GetCircleSegmentLength(previousPosition, circPosition, currentPosition);
								}
								else
								{
									objPPInterpolateInfo.SegmentLength = currentPosition.Subtract(previousPosition).Length();
								}
							}
							previousPosition = currentPosition;
							hasSyncPosition = true;
						}
						else if (objPP.Count > 0)
						{
							// An entry without a sync partner gets a fixed length of 0.1 and
							// leaves previousPosition unchanged, so the next synchronized entry
							// measures from the last synchronized position.
							objPPInterpolateInfo.SegmentLength = 0.1;
						}
						objPP.Add(objPPInterpolateInfo);
					}
				}
				if (objPP.Count <= 2)
				{
					MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", ResManager.GetString("MSG_InvalidSelection"));
					return false;
				}
				if (objPP.InterpolateExtAxesValues())
				{
					// As in the robot branch, every entry is written back, the first item's joint
					// target included.
					for (int iIndex = 0; iIndex < objPP.Count; iIndex++)
					{
						PathItem pathItem = view.GetPathItemByIndex(objPP[iIndex].ItemIndex);
						if (pathItem.HasJointTarget)
						{
							pathItem.JointTarget.SetExternalAxes(objPP[iIndex].GetExternalAxisValues, true);
							if (pathItem.SyncMoveData.SyncIdentName != string.Empty)
							{
								for (int iViewIndex = 0; iViewIndex < ItemLists.List.Count; iViewIndex++)
								{
									ItemListView syncView = ItemLists.List[iViewIndex];
									if (syncView.HasOpenNodes && syncView.PathViewListIndex != view.PathViewListIndex)
									{
										PathItem syncItem = syncView.GetPathItemBySyncIdentAndIdentNo(0, pathItem.SyncMoveData);
										if (syncItem != null && syncItem.HasTarget)
										{
											syncItem.LgTarget.SetConfigurationStatus(ConfigurationStatus.Nearest);
										}
									}
								}
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Members run in order from 0 for Slowest to 4 for Fastest.
		/// </summary>
		public enum eMoveToSpeed
		{
			Slowest = 0,
			Slow,
			Normal,
			Fast,
			Fastest
		};

		/// <summary>
		/// Images of a path item's mark row, as the mask bits of PathItem.eCursorImage: no mark,
		/// the cursor and the program pointer.
		/// </summary>
		public enum eCursorImage
		{
			Empty = (int)PathItem.eCursorImage.Nothing,
			CollisionOrMask = (int)PathItem.eCursorImage.Cursor,
			ProgPointer = (int)PathItem.eCursorImage.PP
		};

		/// <summary>
		/// OK is 0, and UserAbort, Failed and Error follow as 1 to 3.
		/// </summary>
		public enum eOperationResult
		{
			OK = 0,
			UserAbort,
			Failed,
			Error
		};

		/// <summary>
		/// Several members share a value: the three insert members at 8, EditInstForm and ConfigSet
		/// at 5, and ConfigCheck and ArmElbowUpInFront at 24. Comparisons cannot tell these members
		/// apart, and converting such a value back to a name may yield any of them.
		/// </summary>
		public enum eToolBarImage
		{
			SetViewCenter = 19,
			ActiveDataForm = 11,
			InsertNewPath = 9,
			InsertMachiningInst = 8,
			InsertAirInst = 8,
			InsertSearchInst = 8,
			EditInstForm = 5,
			EditPosForm = 7,
			EditOrientForm = 6,
			EditExtAxForm = 4,
			Cut = 3,
			Copy = 2,
			PasteOn = 15,
			PasteOff = 16,
			ConfigAutoCalcOn = 1,
			ConfigAutoCalcOff = 0,
			ConfigCheck = 24,
			ConfigSet = 5,
			ArmElbowUpInFront = 24,
			ArmElbowUpBehind = 23,
			ArmElbowDownInFront = 22,
			ArmElbowDownBehind = 21,
			WristPositive = 29,
			WristNegative = 28,
			ToolPositive = 27,
			ToolNeutral = 26,
			ToolNegative = 25,
			ExecJumpTo = 12,
			ExecJumpToRev = 10,
			ExecMoveTo = 14,
			ExecMoveToRev = 13,
			ExecPath = 18,
			ExecStop = 20
		};

		/// <summary>
		/// Members are numbered 0 to 5 in declaration order.
		/// </summary>
		public enum InstNonMoveType
		{
			Rapid = 0,
			RecoveryPosReset,
			RecoveryPosSet,
			SyncMoveOff,
			SyncMoveOn,
			WaitSyncTask
		};
	}
}
