/*
 * Partial class of the path view control that shows and hides side forms in the path-target tool
 * window and applies their edits to the active task's path procedure. The show methods toggle a
 * form on the _CreateProcCallShown or _ShowRobConfForm flag: they create it once and re-attach it
 * on later shows, or detach and reset it on hide. The apply handlers and show methods each open
 * one undo step, roll it back and log on any exception, and end it in a finally block, so every
 * start is paired with exactly one end. Helper methods build air moves and absolute joint moves
 * and advance a caller's index by ref, while approach and depart insertion is delegated to
 * GeneratePathOnFace.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.Controllers;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.CreateForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;


namespace DRAVEVIO.Robotics.RSPP.Machining.ToolWindows
{
	public partial class PathView : UserControl
	{
		/// <summary>
		/// Forwards a form's undo requests. Start opens a step under the form's name, and any other
		/// action ends the current one, so the form must pair each Start with a later stop. Unlike
		/// the robot-configuration handler, it always passes false for appending and ignores
		/// AppendIfPossible.
		/// </summary>
		private void m_CreateActionInst_CreateGenData(object r, PathViewEventData e)
		{
			if (e.Action == (int)PathViewEventData.eAction.Start)
			{
				// if this form will create undo step
				MainClass.UndoStepStart(e.UndoStepName, false);
			}
			else
			{
				MainClass.UndoStepEnd();
			}
		}
		//-------------------------------------------------------------
		private void ShowCreateProcCall()
		{
			// The step name gets the task name as a prefix only when a view is active. For
			// example, a TaskName of T_ROB1 gives "T_ROB1: Show Form: Create procedure call".
			String UndoName = "";

			if (ItemLists.ActiveView != null)
			{
				UndoName += ItemLists.ActiveView.TaskName + ": ";
			}
			UndoName += "Show Form: Create procedure call";

			// The show or hide itself runs inside an undo step, so a failure part-way is rolled
			// back as a unit. The finally block still ends the step after a rollback.
			MainClass.UndoStepStart(UndoName, false);
			try
			{
				try
				{
					if (_CreateProcCallShown)
					{
                        // With no active path view, a visible form is detached by clearing the
                        // tool window. The form stays in m_CreateProcCall for reuse, but unlike
                        // the hide path below, ResetControl is not called here.
                        if (this.ItemLists.ActiveView == null)
                        {
                            // there is no active path view
                            if (m_CreateProcCall != null && m_CreateProcCall.FormVisible)
                            {
                                MainClass.PathTargetViewToolWindow.Visible = false;
                                MainClass.PathTargetViewToolWindow.Control.Controls.Clear();
                                m_CreateProcCall.FormVisible = false;
                            }
                        }
                        else if (m_CreateProcCall == null && this.ItemLists.ActiveView.ActivePathItem != null)
                        {
                            m_CreateProcCall = new FormCreateProcCall(ResManager.GetString("PTH_TOOLBAR_CREATE") + " " + ResManager.GetString("PTH_TOOLBAR_CREATE_PROC_CALL"),
                                MousePosition);
                            m_CreateProcCall.HideForm += new FormCreateProcCall.FormCreateProcCallEventHandler(CreateForms_CanceledPressed);
                            m_CreateProcCall.ApplyPressed +=new FormCreateProcCall.FormCreateProcCallEventHandler(m_CreateProcCall_ApplyPressed);
                            // UpdateControl binds the form to the active view before it is added
                            // to the tool window.
                            m_CreateProcCall.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                            MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateProcCall);
                            MainClass.PathTargetViewToolWindow.Visible = true;
                            m_CreateProcCall.FormVisible = true;
                            if (m_CreateProcCall.Enabled == false)
                            {
                                m_CreateProcCall.Enabled = true;
                            }
                        }
                        else
                        {
                            // Reuse path. The ActivePathItem test comes first, so when the form is
                            // still null and no item is active, the && short-circuits before
                            // m_CreateProcCall is dereferenced. A form that is already visible is
                            // left as it is.
                            if (this.ItemLists.ActiveView.ActivePathItem != null && m_CreateProcCall.FormVisible == false)
                            {
                                m_CreateProcCall.UpdateControl(this.ItemLists.ActiveView, MainClass.PathTargetViewToolWindow);
                                MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_CreateProcCall);
                                MainClass.PathTargetViewToolWindow.Visible = true;
                                m_CreateProcCall.FormVisible = true;
                                if (m_CreateProcCall.Enabled == false)
                                {
                                    m_CreateProcCall.Enabled = true;
                                }
                            }
                        }

					}
					else
					{
                        // Hiding restores the tool window to the visibility recorded in
                        // bPathTargetShownBefore rather than always hiding it. It then clears the
                        // window and resets the form, so the next show starts from a fresh state.
                        if (m_CreateProcCall != null && m_CreateProcCall.FormVisible)
                        {
                            MainClass.PathTargetViewToolWindow.Visible = this.bPathTargetShownBefore;
                            MainClass.PathTargetViewToolWindow.Control.Controls.Clear();
                            m_CreateProcCall.ResetControl();
                            m_CreateProcCall.FormVisible = false;
                        }
					}
				}
				catch (Exception ex)
				{
					// Rollback happens before logging. The outer finally still calls UndoStepEnd,
					// so the step is closed either way.
					MainClass.UndoStepRollback();

					MainClass.OutputLog(LogMessageSeverity.Error,
						UndoName, ResManager.GetString("_FAILED") + ex.Message);
				}
			}
			finally
			{
				MainClass.UndoStepEnd();
			}
		}

        private void m_CreateProcCall_ApplyPressed(object r, EventArgs e)
        {
            if (this.ItemLists.ActiveView == null || this.ItemLists.ActiveView.ActivePathItem != null)
            {
                // Set when a temporary copy of the first instruction is inserted for a new-path
                // item. It signals that the entry at index 0 must be removed after the call is
                // placed.
                bool bFirstTargetPointer = false;

                if (this.ItemLists.ActiveView == null)
                {
                    MainClass.OutputLog(LogMessageSeverity.Error,
                        ResManager.GetString("PATH_VIEW_NULL") + "Create procedure call", ResManager.GetString("_FAILED"));
                    return;
                }

                PathItem PathItemSelected = this.ItemLists.ActiveView.ActivePathItem;
                // LastIndex starts at the selected item's index and is raised by one for the
                // inserted call. The result is passed to RefreshItemList.
                int LastIndex = PathItemSelected.Index;

                Station Stn = (Station)Project.ActiveProject;
                // The task is resolved through the active view's controller and task indices. It
                // is then made the station's active task, and the item's procedure is made its
                // active path procedure, so every Stn.ActiveTask.ActivePathProcedure below refers
                // to the selected item's procedure.
                RsTask Task = Stn.Irc5Controllers[this.ItemLists.ActiveView.ControllerIndex].Tasks[this.ItemLists.ActiveView.TaskIndex];

                String UndoName = UserMessage.GetUndoStepName(this.ItemLists.ActiveView.TaskName,
                    "Create procedure call");

                MainClass.UndoStepStart(UndoName, false);
                try
                {
                    try
                    {
                        Stn.ActiveTask = Task;
                        RsActionInstruction ActInst = m_CreateProcCall.Instruction;
                        // A form with no instruction returns here without logging. The finally
                        // block still ends the undo step.
                        if (ActInst == null)
                        {
                            return;
                        }

                        Stn.ActiveTask.ActivePathProcedure = PathItemSelected.PathProcedure;
                        RsInstruction InstBefore = null;
                        // For a new-path item, the call is anchored to the first instruction, and
                        // a copy of that instruction is added next to it. Take a procedure [A, B].
                        // The copy and the call are both added around A, and removing the entry at
                        // index 0 afterwards leaves the call at the front of the procedure,
                        // followed by the first move.
                        if (PathItemSelected.ItemType == (int)PathItem.eType.PathDivider)
                        {
                            // For an empty procedure, InstBefore stays null and the call is simply
                            // appended below.
                            if (Stn.ActiveTask.ActivePathProcedure.Instructions.Count > 0)
                            {
                                InstBefore = Stn.ActiveTask.ActivePathProcedure.Instructions[0];
                                RsInstruction MoveInstCopy = (RsInstruction)InstBefore.Copy();
                                Stn.ActiveTask.ActivePathProcedure.Instructions.Add(MoveInstCopy, InstBefore);
                                bFirstTargetPointer = true;
                            }
                        }
                        else
                        {
                            // For any other item, the anchor is the instruction at the active
                            // item's InstructionIndex.
                            InstBefore = Stn.ActiveTask.ActivePathProcedure.Instructions[this.ItemLists.ActiveView.ActivePathItem.InstructionIndex];
                        }

                        if (InstBefore != null)
                        {
                            Stn.ActiveTask.ActivePathProcedure.Instructions.Add(ActInst, InstBefore);
                        }
                        else
                        {
                            Stn.ActiveTask.ActivePathProcedure.Instructions.Add(ActInst);
                        }
                        // Only the call is counted. Inserting and removing the temporary copy
                        // cancel each other out, so LastIndex is not adjusted for them.
                        LastIndex++;

                        if (bFirstTargetPointer)
                        {
                            RsInstruction RemInst = Stn.ActiveTask.ActivePathProcedure.Instructions[0];
                            Stn.ActiveTask.ActivePathProcedure.Instructions.Remove(RemInst);
                        }

                        // The item list is rebuilt before the target data views are refreshed, so
                        // the views read the new list.
                        this.ItemLists.ActiveView.RefreshItemList(LastIndex, false);

                        this.pvUpdateTargetDataViews();

                        MainClass.OutputLog(LogMessageSeverity.Information,
                            UndoName, ResManager.GetString("_SUCCEED"));
                    }
                    catch (Exception ex)
                    {
                        MainClass.UndoStepRollback();

                        MainClass.OutputLog(LogMessageSeverity.Error,
                            UndoName, ResManager.GetString("_FAILED") + ex.Message);
                    }
                }
                finally
                {
                    MainClass.UndoStepEnd();
                }
            }
        }
        //------------------------------------------------------------------------------------
        private void m_CreateNewPath_ApplyPressed(object r, EventArgs e)
        {
            // Expects the browser tool window's first control to be a PpBrowser. With any other
            // control, the "as" cast yields null and the next line throws.
            PpBrowser browserControl = MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser;
            browserControl.ActiveTabView.SelectedNode = m_CreateNewPath.newSelectedNode;
            browserControl.OpenSelectedNodeInPathView();
        }

        //-------------------------------------------------------------
        private void CreateAirMove(RsTask Task, RsInstruction InstBefore, ref int LastIndex, RobotConfigurationTools.RobotConfiguration ConfigSetting)
        {
            LgTask LTask = new LgTask(Task);
            ApplicationTemplate AppTempl = m_CreateAirInst.SelectedApplicationTemplate;
            // HasToPoint is tested first, so a template offering both kinds of point always takes
            // the Cartesian branch.
            if (AppTempl.HasToPoint(Task) == true)
            {
                RsTarget Target1 = null;
                if (AppTempl.HasViaPoint(Task) == true)
                {
                    // The via target is created from the same form data and configuration as the
                    // main target, then offset by 0.1 along Z, so it differs from the main target
                    // only by that offset.
                    Target1 = LTask.CreateTarget(m_CreateAirInst.Data, ConfigSetting, 1);
                    LgTarget LTarget1 = new LgTarget(Target1);
                    LTarget1.SetOffset(new Vector3(0, 0, 0.1), false);
                }
                RsTarget Target = LTask.CreateTarget(m_CreateAirInst.Data, ConfigSetting, 1);

                // The move names the task's active work object and active tool, so both must be
                // set on the task before this runs.
                RsMoveInstruction MoveInst = new RsMoveInstruction(Task, AppTempl.DefinitionName, AppTempl.TemplateName,
                    AppTempl.MotionType, Task.ActiveWorkObject.Name, Target.Name, Task.ActiveTool.Name);
                if (InstBefore == null)
                {
                    Task.ActivePathProcedure.Instructions.Add(MoveInst);
                }
                else
                {
                    Task.ActivePathProcedure.Instructions.Add(MoveInst, InstBefore);
                }
                LastIndex ++;

                if (Target1 != null)
                {
                    // The via-point argument is filled with the via target's robtarget name. This
                    // relies on the template's instruction having such an argument.
                    RsInstructionArgument Arg = MoveInst.GetViaPointArgument();
                    Arg.Value = Target1.RobTarget.Name;
                    LastIndex++;
                }
            }
            else if (AppTempl.HasToJointPos(Task) == true)
            {
                Mechanism Mech = Task.Mechanism;
                // One six-element buffer receives the six robot axes from each inverse-kinematics
                // call. The main solve overwrites any values left by the via solve.
                Double[] AxisVals = new Double[6];

                RsJointTarget ViaJointTarget = null;
                Matrix4 AirMatrix = m_CreateAirInst.Data.TargetMatrix;
                // The air target is expressed relative to the mechanism base by pre-multiplying
                // with the inverse of the mechanism transform. LDummy wraps that matrix and
                // supplies TargetMatrix for both solves.
                Matrix4 TransformInToRobotRef = Mech.Transform.Matrix.Inverse().Multiply(AirMatrix);
                LgTargetMath LDummy = new LgTargetMath(new Matrix4(new Vector3()), TransformInToRobotRef);
                LDummy.SetRefMatrixInvertOfTarget();

                bool ViaPointReachable = true;
                if (AppTempl.HasViaPoint(Task) == true)
                {
                    // The offset is applied to a copy, so LDummy keeps the unshifted pose that the
                    // main solve below uses.
                    LgTargetMath LTargMath = LDummy.Copy();
                    LTargMath.SetOffset(new Vector3(0, 0, 0.1), false);

                    if (Mech.CalculateInverseKinematics(LTargMath.TargetMatrix, Task.ActiveTool.Frame.Matrix, false, ref AxisVals) == true)
                    {
                        ViaJointTarget = new RsJointTarget();
                        // A new joint target gets a name generated from the configured prefix and
                        // is declared in the task. Its external axes are taken from the present
                        // values, because only the six robot axes come from the solve.
                        ViaJointTarget.Name = LTask.GetJointTargetName(AppSettings.Global.CreateDefaults.JointTargetPrefix);

                        RsDataDeclarationCollection Decls = Task.DataDeclarations;
                        Decls.Add(ViaJointTarget);

                        RobotAxisValues AxisValues = new RobotAxisValues();
                        AxisValues.Rax_1 = AxisVals[0];
                        AxisValues.Rax_2 = AxisVals[1];
                        AxisValues.Rax_3 = AxisVals[2];
                        AxisValues.Rax_4 = AxisVals[3];
                        AxisValues.Rax_5 = AxisVals[4];
                        AxisValues.Rax_6 = AxisVals[5];

                        ViaJointTarget.SetRobotAxes(AxisValues, true);
                        ViaJointTarget.SetExternalAxes(LTask.GetPresentExtAxValues(), true);
                    }
                    else
                    {
                        // An unreachable via point stops the whole move. ViaPointReachable turns
                        // false and no instruction is added, so LastIndex is unchanged.
                        MainClass.OutputLog(LogMessageSeverity.Warning, Task.Name + ": Create air instruction.", "Approach point un-reachable.");
                        ViaPointReachable = false;
                    }
                }
                if (ViaPointReachable)
                {
                    // The main joint target is solved with the active tool frame. On failure, only
                    // a warning is logged, and nothing is inserted into the path.
                    if (Mech.CalculateInverseKinematics(LDummy.TargetMatrix, Task.ActiveTool.Frame.Matrix, false, ref AxisVals) == true)
                    {
                        RsJointTarget JointTarget = new RsJointTarget();
                        JointTarget.Name = LTask.GetJointTargetName(AppSettings.Global.CreateDefaults.JointTargetPrefix);

                        RsDataDeclarationCollection Decls = Task.DataDeclarations;
                        Decls.Add(JointTarget);

                        RobotAxisValues AxisValues = new RobotAxisValues();
                        AxisValues.Rax_1 = AxisVals[0];
                        AxisValues.Rax_2 = AxisVals[1];
                        AxisValues.Rax_3 = AxisVals[2];
                        AxisValues.Rax_4 = AxisVals[3];
                        AxisValues.Rax_5 = AxisVals[4];
                        AxisValues.Rax_6 = AxisVals[5];

                        JointTarget.SetRobotAxes(AxisValues, true);
                        JointTarget.SetExternalAxes(LTask.GetPresentExtAxValues(), true);

                        // This move refers only to the joint target by name. The tool argument is
                        // filled afterwards, only when the template provides one.
                        RsMoveInstruction MoveInst = new RsMoveInstruction(Task, AppTempl.DefinitionName, AppTempl.TemplateName, JointTarget.Name);
                        if (InstBefore == null)
                        {
                            Task.ActivePathProcedure.Instructions.Add(MoveInst);
                        }
                        else
                        {
                            Task.ActivePathProcedure.Instructions.Add(MoveInst, InstBefore);
                        }
                        LastIndex++;

                        RsInstructionArgument Arg = MoveInst.GetToolArgument();
                        if (Arg != null)
                        {
                            Arg.Value = Task.ActiveTool.Name;
                        }

                        if (ViaJointTarget != null)
                        {
                            Arg = MoveInst.GetViaPointArgument();
                            Arg.Value = ViaJointTarget.Name;
                            LastIndex++;
                        }
                    }
                    else
                    {
                        MainClass.OutputLog(LogMessageSeverity.Warning, Task.Name + ": Create air instruction.", "Point un-reachable.");
                    }
                }
            }
        }

        //-------------------------------------------------------------
        private void CreateAbsJointMove(RsTask Task, RsInstruction InstBefore, ref int LastIndex)
        {
            // Declares a joint target whose robot and external axis values are taken directly from
            // the absolute-joint form, with no reachability check. It inserts one move for that
            // target and always raises LastIndex by exactly one.
            LgTask LTask = new LgTask(Task);

            RsJointTarget JointTarget = new RsJointTarget();
            JointTarget.Name = LTask.GetJointTargetName(AppSettings.Global.CreateDefaults.JointTargetPrefix);

            RsDataDeclarationCollection Decls = Task.DataDeclarations;
            Decls.Add(JointTarget);

            JointTarget.SetRobotAxes(m_CreateAbsInst.RobotAxesValues, true);
            JointTarget.SetExternalAxes(m_CreateAbsInst.ExternalAxesValues, true);

            ApplicationTemplate AppTempl = m_CreateAbsInst.SelectedApplicationTemplate;

            RsMoveInstruction MoveInst = new RsMoveInstruction(Task, AppTempl.DefinitionName, AppTempl.TemplateName, JointTarget.Name);
            if (InstBefore == null)
            {
                Task.ActivePathProcedure.Instructions.Add(MoveInst);
            }
            else
            {
                Task.ActivePathProcedure.Instructions.Add(MoveInst, InstBefore);
            }

            RsInstructionArgument Arg = MoveInst.GetToolArgument();
            if (Arg != null)
            {
                Arg.Value = Task.ActiveTool.Name;
            }

            LastIndex++;
        }

        //-------------------------------------------------------------
        private RsPathProcedure FindPathProcedure(RsTask Task, string PathName)
        {
            // Tests Contains first, so a missing name yields null rather than an indexer lookup.
            if (Task.PathProcedures.Contains(PathName) == true)
                return Task.PathProcedures[PathName];
            else
                return null;
        }
        //-------------------------------------------------------------
        private void m_CreateNewPath_Disposed(object sender, EventArgs e)
        {
            MainClass.OutputLogDebug("m_CreateNewPath_Disposed");
            // Clearing the field lets later code create a new path form instead of using a
            // disposed one.
            m_CreateNewPath = null;
        }

        #region AddApproachInstruction

        private void AddApproachInstruction(RsPathProcedure Path, int InstructionIndex, double ApproachDist)
        {
            // Adds an approach in front of the move at InstructionIndex using GeneratePathOnFace.
            // For non-learning paths whose move uses the Machining_SpdChg process, an FCSpdChgAct
            // action directly in front of the move is removed first and added again after the
            // generated approach, so the speed change stays just before the original move.
            int DLength = 0;
            DRAVEVIO.Robotics.RSPP.Machining.PathGeneration.FCSpdChgParameter FCSpdChgParam = new PathGeneration.FCSpdChgParameter();
            RsTask Task = (RsTask)Path.Parent;
            LgPath LPath = new LgPath(Path);
            // The instruction at InstructionIndex must be an RsMoveInstruction, or this cast
            // throws. Its application property decides whether the speed-change handling applies.
            LgMoveInstruction LgMove = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[InstructionIndex]);
            ApplicationProperty AppProp = LgMove.GetApplicationProperty();
            if ((LPath.IsLearningPath == false) && 
                (AppProp.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg))
            {
                // The speed-change parameters are read from the path before the existing action is
                // removed, so the re-added action gets the same values.
                FCSpdChgParam = LPath.GetFCSpdChgParameter();
                // Index 0 has no predecessor and is skipped. Removing the action shifts the move
                // down one place, so the index is lowered to match. For example, a move at 5 with
                // FCSpdChgAct at 4 leaves the move at 4.
                if (InstructionIndex - 1 >= 0)
                {
                    RsInstruction Instr = Path.Instructions[InstructionIndex - 1];
                    if (Instr is RsActionInstruction)
                    {
                        LgActionInstruction LgAct = new LgActionInstruction((RsActionInstruction)Instr);
                        if (LgAct.ActionInstruction.Name == "FCSpdChgAct")
                        {
                            Path.Instructions.Remove(Instr);
                            InstructionIndex--;
                        }
                    }
                }
            }

            List<RsTarget> TargetList = new List<RsTarget>();

            // The generator returns how many instructions it inserted. It fills TargetList with
            // the targets it created.
            DLength = DRAVEVIO.Robotics.RSPP.Machining.PathGeneration.GeneratePathOnFace.AddApproachInstruction(
                Task, Path, InstructionIndex, AppProp, LPath.ApproachDepartStyle, out TargetList);
            if ((LPath.IsLearningPath == false) &&
                (AppProp.RobotProcessType == CAPI.PpRobotProcess.RobotProcessType.Machining_SpdChg))
            {
                // The index is moved past the inserted approach instructions. Continuing the
                // example, a move at 4 with two inserted instructions gives 6 as the point where
                // the speed-change action is added.
                InstructionIndex += DLength;
                DRAVEVIO.Robotics.RSPP.Machining.PathGeneration.GeneratePathOnFace.AddMachiningFCSpdChgActInstruction(
                    Task, Path, InstructionIndex, FCSpdChgParam);
            }
        }

        #endregion

        #region AddDepartInstruction
        private void AddDepartInstruction(RsPathProcedure Path, int InstructionIndex, double DepartDist)
        {
            // Same as the approach case but without the speed-change handling. The instruction at
            // InstructionIndex must again be an RsMoveInstruction.
            RsTask Task = (RsTask)Path.Parent;
            LgPath LPath = new LgPath(Path);
            LgMoveInstruction LgMove = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[InstructionIndex]);
            ApplicationProperty AppProp = LgMove.GetApplicationProperty();
            List<RsTarget> TargetList = new List<RsTarget>();

            DRAVEVIO.Robotics.RSPP.Machining.PathGeneration.GeneratePathOnFace.AddDepartInstruction(
                Task, Path, InstructionIndex, AppProp, LPath.ApproachDepartStyle, out TargetList);
        }
        #endregion


        //-------------------------------------------------------------
        private void ShowSetRobotConfigForm()
        {
            // Follows the same show, reuse and hide rules as ShowCreateProcCall, all inside one
            // undo step. This form also reports its own undo requests and its disposal, and it is
            // not re-bound with UpdateControl when shown again.
            String UndoName = "";

            if (ItemLists.ActiveView != null)
            {
                UndoName += ItemLists.ActiveView.TaskName + ": ";
            }
            UndoName += "Show Form: Set robot configuration";

            MainClass.UndoStepStart(UndoName, false);
            try
            {
                try
                {
                    if (_ShowRobConfForm)
                    {
                        if (this.ItemLists.ActiveView == null)
                        {
                            // there is no active path view
                            if (m_SetRobConfForm != null && m_SetRobConfForm.FormVisible)
                            {
                                MainClass.PathTargetViewToolWindow.Visible = false;
                                MainClass.PathTargetViewToolWindow.Control.Controls.Clear();
                                // Here the form is reset even when it is hidden because no path
                                // view is active.
                                m_SetRobConfForm.ResetControl();
                                m_SetRobConfForm.FormVisible = false;
                            }
                        }
                        else
                        {
                            // On first creation, the form becomes visible at once, so the reuse
                            // check below is skipped in the same call. With no active item, that
                            // check short-circuits before the null form is touched.
                            if (m_SetRobConfForm == null && this.ItemLists.ActiveView.ActivePathItem != null)
                            {
                                m_SetRobConfForm = new RobotConfigurationTools.SetRobotConfig(
                                    ResManager.GetString("PTH_TOOLBAR_CONFIG_SET"), MousePosition);
                                m_SetRobConfForm.ApplyPressed += new RobotConfigurationTools.SetRobotConfig.SetRobotConfigEventHandler(m_SetRobConfForm_ApplyPressed);
                                m_SetRobConfForm.HideForm += new RobotConfigurationTools.SetRobotConfig.SetRobotConfigEventHandler(m_SetRobConfForm_HideForm);
                                // UndoStartStop lets the form open and close its own undo steps
                                // through m_SetRobConfForm_UndoStartStop. Disposed clears the
                                // field.
                                m_SetRobConfForm.UndoStartStop += new RobotConfigurationTools.SetRobotConfig.UndoEventHandler(m_SetRobConfForm_UndoStartStop);
                                m_SetRobConfForm.Disposed += new EventHandler(m_SetRobConfForm_Disposed);
                                MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_SetRobConfForm);
                                MainClass.PathTargetViewToolWindow.Visible = true;
                                m_SetRobConfForm.FormVisible = true;
                                if (m_SetRobConfForm.Enabled == false)
                                {
                                    m_SetRobConfForm.Enabled = true;
                                }
                            }
                            if (this.ItemLists.ActiveView.ActivePathItem != null && m_SetRobConfForm.FormVisible == false)
                            {
                                MainClass.PathTargetViewToolWindow.Control.Controls.Add(m_SetRobConfForm);
                                MainClass.PathTargetViewToolWindow.Visible = true;
                                m_SetRobConfForm.FormVisible = true;
                                if (m_SetRobConfForm.Enabled == false)
                                {
                                    m_SetRobConfForm.Enabled = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (m_SetRobConfForm != null && m_SetRobConfForm.FormVisible)
                        {
                            MainClass.PathTargetViewToolWindow.Visible = this.bPathTargetShownBefore;
                            MainClass.PathTargetViewToolWindow.Control.Controls.Clear();
                            m_SetRobConfForm.ResetControl();
                            m_SetRobConfForm.FormVisible = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();

                    MainClass.OutputLog(LogMessageSeverity.Error,
                        UndoName, ResManager.GetString("_FAILED") + ex.Message);
                }
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        //------------------------------------------------------------
        private void m_SetRobConfForm_UndoStartStop(object r, PathViewEventData e)
        {
            // Unlike the create-action handler, this one passes the form's AppendIfPossible flag,
            // so the form's step can be added to an existing step when the undo system allows it.
            if (e.Action == (int)PathViewEventData.eAction.Start)
            {
                // if this form will create undo step
                MainClass.UndoStepStart(e.UndoStepName, e.AppendIfPossible);
            }
            else
            {
                MainClass.UndoStepEnd();
            }
        }
        //------------------------------------------------------------
        private void m_SetRobConfForm_Disposed(object sender, EventArgs e)
        {
            // Clearing the field makes the next show build a new form and subscribe its handlers
            // again.
            m_SetRobConfForm = null;
        }
        //------------------------------------------------------------
        private void m_SetRobConfForm_HideForm(object r, EventArgs e)
        {
            // Clearing the flag keeps a later toggle from treating the form as shown. All target
            // views are closed with it.
            _ShowRobConfForm = false;
            CloseAllTargetViews();
        }
        //------------------------------------------------------------
        private void m_SetRobConfForm_ApplyPressed(object r, EventArgs e)
        {
            // The active view is checked first because the undo step name depends on its task
            // name.
            if (this.ItemLists.ActiveView == null)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, 
                    ResManager.GetString("PATH_VIEW_NULL") + "Set robot configuration", ResManager.GetString("_FAILED"));
                return;
            }

            String UndoName = UserMessage.GetUndoStepName(this.ItemLists.ActiveView.TaskName,
                "Set robot configuration");

            MainClass.UndoStepStart(UndoName, false);
            try
            {
                try
                {
                    // With SetConfig, the full configuration data, setting and status are applied
                    // to the active item only. When the status is Last, the program pointer is
                    // moved to the active index.
                    if (m_SetRobConfForm.SetConfig == true)
                    {
                        this.ItemLists.ActiveView.ActivePathItem.SetConfiguration(m_SetRobConfForm.ConfigData,
                            m_SetRobConfForm.ConfigSetting, m_SetRobConfForm.ConfigStatus);
                        if (m_SetRobConfForm.ConfigStatus == ConfigurationStatus.Last)
                        {
                            this.ItemLists.ActiveView.SetProgPointer(this.ItemLists.ActiveView.ActiveIndex);
                        }
                    }
                    else
                    {
                        // Otherwise only the configuration setting is applied, to every selected
                        // item in the range SelectedIndexMin through SelectedIndexMax inclusive.
                        // For example, Min 2 and Max 4 visit items 2, 3 and 4. Items without a
                        // target are skipped.
                        for (int i = this.ItemLists.ActiveView.SelectedIndexMin; i <= this.ItemLists.ActiveView.SelectedIndexMax; i++)
                        {
                            PathItem Item = this.ItemLists.ActiveView.ItemList.Controls[i] as PathItem;
                            if (Item.HasTarget == true)
                            {
                                Item.LgTarget.SetConfigSetting(m_SetRobConfForm.ConfigSetting);
                            }
                        }
                    }

                    // The target data views are refreshed only after every item has been updated,
                    // so they show the final configuration.
                    this.pvUpdateTargetDataViews();

                    MainClass.OutputLog(LogMessageSeverity.Information,
                        UndoName, ResManager.GetString("_SUCCEED"));
                }
                catch (Exception ex)
                {
                    MainClass.UndoStepRollback();

                    MainClass.OutputLog(LogMessageSeverity.Error,
                        UndoName, ResManager.GetString("_FAILED") + ex.Message);
                }
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }
        //-------------------------------------------------------------
    }
}
