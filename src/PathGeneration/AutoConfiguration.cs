/*
 * Gives every robtarget on a path procedure a configuration that follows on from its neighbours,
 * solving inverse kinematics in small interpolated steps, with a track when another unit moves the
 * robot's base. Control runs DoAutoConfig → RealConfig → CheckPath, which settles the first
 * target's configuration, → ApplyConfiguration, which calls Path2SegmentList and then
 * ValidateTarget and TakeAction for each instruction. All state is static and shared: the solver,
 * the track, the segment lists, usedTargets and newTargets. RealConfig resets the two tables at
 * its start, so runs must not overlap. Joint moves are not interpolated; they get their
 * configuration by jumping the robot to the target.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools;
using QualeLia.AdditionalTools;
using QualeLia.MultiMove.API;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    public class AutoConfiguration
    {
        /// <summary>
        /// Result of ValidateTarget, consumed by TakeAction. None keeps the instruction's own
        /// target. Update points the instruction at a copy already made for the same original
        /// target and tool. New asks the user whether to create a copy.
        /// </summary>
        public enum Action
        {
            None,
            Update,
            New
        }
        /// <summary>
        /// Record of a target copy created on conflict. It is stored in newTargets so that a later
        /// instruction with the same original target and tool reuses the copy rather than making
        /// another.
        /// </summary>
        public struct NewTarget
        {
            public RsTarget originalTarget;
            public RsTarget newTarget;
            public RsToolData newTool;
        }
        /// <summary>
        /// Ordered Cartesian interpolators, one for each linear or circular move after the first.
        /// Only Path2SegmentList fills it, and ApplyConfiguration reads it by index.
        /// </summary>
        private class SegmentListRobot : System.Collections.ReadOnlyCollectionBase
        {
            internal SegmentListRobot()
            {
                InnerList.Clear();
            }

            public CKT_IPOMatrix this[int index]
            {
                get { return InnerList[index] as CKT_IPOMatrix; }
            }
            internal void Add(CKT_IPOMatrix segment)
            {
                InnerList.Add(segment);
            }
            internal void Clear()
            {
                InnerList.Clear();
            }
        }
        /// <summary>
        /// Track joint interpolators that run parallel to SegmentListRobot. Entry i here belongs to
        /// the same move as entry i in the robot list.
        /// </summary>
        private class SegmentListTrack : System.Collections.ReadOnlyCollectionBase
        {
            internal SegmentListTrack()
            {
                InnerList.Clear();
            }

            public CKT_IPOJoint this[int index]
            {
                get { return InnerList[index] as CKT_IPOJoint; }
            }
            internal void Add(CKT_IPOJoint segment)
            {
                InnerList.Add(segment);
            }
            internal void Clear()
            {
                InnerList.Clear();
            }
        }

        /// <summary>
        /// Built in RealConfig with or without the track. Its ParentMechanismRobot and
        /// ParentMechanismTrack are the mechanisms whose joints are set during stepping.
        /// </summary>
        private static CKT_KinSolver m_KinSolver;
        /// <summary>
        /// Null when no unit moves the robot's base. Every robot-only or track branch in this class
        /// tests this field.
        /// </summary>
        private static Mechanism m_Track;
        private static SegmentListRobot m_SegmentlistRobot;
        private static SegmentListTrack m_SegmentlistTrack;
        /// <summary>
        /// Maps each target to the tool of the first instruction that reached it. CheckPath fills
        /// it for the first target and ValidateTarget for the others. Reuse with another tool and
        /// another configuration counts as a conflict.
        /// </summary>
        private static Dictionary<RsTarget, RsToolData> usedTargets = new Dictionary<RsTarget, RsToolData>();
        /// <summary>
        /// Holds NewTarget values, searched by TargetExists and TargetExistSameTool.
        /// </summary>
        private static ArrayList newTargets = new ArrayList();

        public AutoConfiguration()
        {
        }
        public static void Register()
        {
        }

        private static void Configuration_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
        {
        }
        /// <summary>
        /// Jumping home first matters because every KinInverse call later seeds from the robot's
        /// current joint values. Only move instructions that carry a ToPoint are counted. A path
        /// with just one such move forms no segment, so the method returns false and leaves every
        /// target unchanged.
        /// </summary>
        public static bool DoAutoConfig(RsPathProcedure path, bool robotJumpHome)
        {
            if (robotJumpHome)
            {
                RsTask t = path.Parent as RsTask;
                if (t != null && t.Mechanism != null)
                {
                    t.JumpHome();
                }
            }
            int nPathCount = 0;
            foreach (RsInstruction instruction in path.Instructions)
            {
                if (instruction is RsMoveInstruction)
                {
                    if ((instruction as RsMoveInstruction).GetToPointArgument() != null)
                        nPathCount++;
                }
            }
            if (nPathCount < 2)
            {
                return false;
            }
            return RealConfig(path);
        }
        /// <summary>
        /// Resets the shared tables and fixes the step limits. It then picks a solver by checking
        /// whether the robot's first mechanical unit has its base frame moved by another unit.
        /// Finally it filters the path, checks the start and applies the configurations.
        /// </summary>
        private static bool RealConfig(RsPathProcedure path)
        {
            //取到Station和Mechanism对象 
            Station station = Project.ActiveProject as Station;

            if (station == null)
                return false;

            // Both tables are static and outlive a run. Clearing them here means earlier runs
            // leave no recorded uses or copies behind.
            usedTargets.Clear();
            newTargets.Clear();

            //路径精度参数
            double max_dist_pos = 0.005; //distance in meter
            // π/180 is about 0.01745 rad, which is one degree, and 0.005 m is 5 mm. Both are
            // passed to every interpolator. ApplyConfiguration also uses max_dist_pos as the
            // distance within which a step counts as reaching a CirPoint.
            double max_dist_ori = 1.0 * (System.Math.PI / 180); //distance in radian

            m_SegmentlistRobot = new SegmentListRobot();
            m_SegmentlistTrack = new SegmentListTrack();

            Mechanism robot = (path.Parent as RsTask).Mechanism;

            RsIrc5Controller controller = robot.Task.Parent as RsIrc5Controller;
            //从Controller对象中获取所有与这个Mechanism对象关联的RsMechanicalUnit本地/局部对象
            RsMechanicalUnit[] units = controller.FindMechanicalUnitsByMechanism(robot);
            // Only the first unit found is inspected. A non-null unit that moves its base frame is
            // treated as the track and selects the two-mechanism solver.
            RsMechanicalUnit trackunit = (units[0] as RsMechanicalUnit).GetBaseFrameMovedBy();

            if (trackunit != null)
            {
                m_Track = trackunit.Mechanism;
                m_KinSolver = new CKT_KinSolver(robot, m_Track);
            }
            else
            {
                m_Track = null;
                m_KinSolver = new CKT_KinSolver(robot);
            }
            // Keeps the instruction order. Every later step walks this list and not
            // path.Instructions.
            ArrayList temppath = CreateTempPath(path);
            if (!CheckPath(robot, temppath))
                return false;

            if (ApplyConfiguration(m_KinSolver, path, temppath, max_dist_pos, max_dist_ori))
            {
                temppath.Clear();
                return true;
            }
            else
            {
                temppath.Clear();
                return false;
            }
        }
        /// <summary>
        /// Keeps move instructions whose ToJointPos argument is null, so only moves that address
        /// robtargets remain. Joint-position moves and non-move instructions are dropped, so they
        /// neither form segments nor get configured.
        /// </summary>
        private static ArrayList CreateTempPath(RsPathProcedure path)
        {
            ArrayList index = new ArrayList();

            foreach (RsInstruction ins in path.Instructions)
            {
                if (ins is RsMoveInstruction)
                {
                    RsMoveInstruction move = ins as RsMoveInstruction;

                    if (move.GetToJointPosArgument() == null)
                        index.Add(move);

                }

            }
            return index;
        }
        /// <summary>
        /// Only the first instruction in the list is checked. If it has a CirPoint, the method
        /// fails. If its ToPoint target's status is Used, the robot jumps there so later solving
        /// seeds from that pose. Otherwise the user picks a configuration. The first target is then
        /// registered with its tool in usedTargets. first turns false after the first item even
        /// when neither target was found.
        /// </summary>
        private static bool CheckPath(Mechanism mech, ArrayList path)
        {
            bool first = true;
            //检查第一个点的Configuration的赋值
            foreach (RsMoveInstruction item in path)
            {
                RsTarget[] circulartarg = null;
                RsTarget[] listtarg = null;

                RsInstructionArgument circArg = item.GetCirPointArgument();
                if (circArg != null && !string.IsNullOrEmpty(circArg.Value))
                {
                    circulartarg = mech.Task.FindTargetsByRobTarget(circArg.Value);
                }
                RsInstructionArgument toArg = item.GetToPointArgument();
                if (toArg != null && !string.IsNullOrEmpty(toArg.Value))
                {
                    listtarg = mech.Task.FindTargetsByRobTarget(toArg.Value);
                }

                // The CirPoint test comes before the ToPoint test, so a circular move can never be
                // the starting instruction.
                if (circulartarg != null)
                {
                    if (first)
                    {
                        //第一个点必须给定Configuration
                        return false;
                    }
                }
                else if (listtarg != null)
                {
                    if (first == true)
                    {
                        // Used means the stored configuration is enforced. Jumping there makes the
                        // robot's current joints the seed for the first segment in
                        // ApplyConfiguration.
                        if (listtarg[0].RobTarget.ConfigurationStatus == ConfigurationStatus.Used)
                        {
                            item.JumpTo();
                            CKT_Tools.GraphicUpdate();
                            Application.DoEvents();
                            // The redraw, DoEvents and a 500 ms pause let the view show the start
                            // pose before stepping begins.
                            Thread.Sleep(500);
                        }
                        else
                        {
                            //弹出对话框来选择Configuration
                            if (!SetConfigurationForFirstMoveInstruction(listtarg[0]))
                            {
                                return false;
                            }
                        }

                        // Dictionary.Add throws on a duplicate key. The table was cleared in
                        // RealConfig and this line runs only for the first item, so the key is
                        // new.
                        usedTargets.Add(listtarg[0], GetToolFromInstruction(item));
                    }
                }
                first = false;
            }
            return true;
        }
        private static bool ShowConfigurationsDialog(RsTarget target, RsMoveInstruction mi)
        {
            return true;
        }
        /// <summary>
        /// Builds SelectConfiguration for the target with arguments 0, 0. When it reports
        /// solutions, UpdateConfigurationData writes the chosen data onto the target. With no
        /// solutions it returns false, which makes CheckPath and RealConfig fail.
        /// </summary>
        private static bool SetConfigurationForFirstMoveInstruction(RsTarget target)
        {
            Project curAct = (Project)Project.ActiveProject;
            SelectConfiguration cfdlg = new SelectConfiguration(target, 0, 0);
            if (cfdlg.HasSolutions)
            {
                cfdlg.UpdateConfigurationData(target);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Several RsTarget objects can share one robtarget name under different work objects. This
        /// picks the one whose WorkObject is the given object by reference and returns null when
        /// none matches.
        /// </summary>
        private static RsTarget FindRsTargetFromWobj(RsTarget[] targets, RsWorkObject wobj)
        {
            foreach (RsTarget target in targets)
            {
                if (target.WorkObject == wobj)
                    return target;
            }
            return null;
        }
        /// <summary>
        /// Builds segments between consecutive instructions in list order. The first instruction
        /// only sets the begin target and tool. Each later linear or circular move adds one
        /// CKT_IPOMatrix and, with a track, one CKT_IPOJoint. Joint moves add nothing but still
        /// advance begin. For example, MoveJ p1, MoveL p2, MoveJ p3, MoveL p4 yields p1→p2 and
        /// p3→p4. ApplyConfiguration's counter advances only on linear or circular moves, so it
        /// stays in step with this list.
        /// </summary>
        private static void Path2SegmentList(RsPathProcedure pp, ArrayList path, double max_dist_pos, double max_dist_ori, ref SegmentListRobot seglistRobot, ref SegmentListTrack seglistTrack)
        {
            seglistRobot.Clear();
            seglistTrack.Clear();

            RsTask task = pp.Parent as RsTask;

            RsTarget begin = null;
            RsToolData begintool = null;

            foreach (RsMoveInstruction mp in path)
            {
                try
                {
                    CKT_IPOMatrix seg = null;
                    RsTarget[] circulartarg = null;
                    RsTarget[] listtarg = null;
                    RsTarget listRsTarget = null;
                    RsTarget circRsTarget = null;
                    RsWorkObject w = null;

                    string wobjstring = mp.GetWObjArgument().Value;
                    // An empty WObj argument is read as the default work object name, so the
                    // declaration lookup still succeeds.
                    if (wobjstring.Length == 0)
                        wobjstring = "wobj0";
                    w = task.DataDeclarations[wobjstring] as RsWorkObject;

                    RsInstructionArgument toArg = mp.GetToPointArgument();
                    if (toArg != null && !string.IsNullOrEmpty(toArg.Value))
                    {
                        listtarg = task.FindTargetsByRobTarget(toArg.Value);
                        listRsTarget = FindRsTargetFromWobj(listtarg, w);
                    }
                    RsInstructionArgument circArg = mp.GetCirPointArgument();
                    if (circArg != null && !string.IsNullOrEmpty(circArg.Value))
                    {
                        circulartarg = task.FindTargetsByRobTarget(circArg.Value);
                        circRsTarget = FindRsTargetFromWobj(circulartarg, w);
                    }
                    if (begin == null)
                    {
                        begin = listRsTarget;
                        begintool = task.DataDeclarations[mp.GetToolArgument().Value] as RsToolData;
                        continue;
                    }
                    RsToolData endtool = task.DataDeclarations[mp.GetToolArgument().Value] as RsToolData;
                    if (GetMotionType(mp) == MotionType.Linear || GetMotionType(mp) == MotionType.Circular)
                    {
                        // Robot-held tools interpolate between global target frames. For a
                        // stationary tool, each frame is the target's Transform.Matrix multiplied
                        // by its work object's ObjectFrame.Matrix.
                        if (endtool.RobotHold)
                        {
                            if (mp.GetCirPointArgument() == null)
                            {
                                seg = new CKT_IPOMatrix(begintool, endtool, begin.Transform.GlobalMatrix,
                                    listRsTarget.Transform.GlobalMatrix, max_dist_pos, max_dist_ori);
                            }
                            else
                            {
                                seg = new CKT_IPOMatrix(begintool, endtool, begin.Transform.GlobalMatrix,
                                    circRsTarget.Transform.GlobalMatrix,
                                    listRsTarget.Transform.GlobalMatrix, max_dist_pos, max_dist_ori);
                            }
                        }
                        else
                        {
                            if (mp.GetCirPointArgument() == null)
                            {
                                seg = new CKT_IPOMatrix(begintool, endtool, begin.Transform.Matrix * begin.WorkObject.ObjectFrame.Matrix,
                                    listRsTarget.Transform.Matrix * listRsTarget.WorkObject.ObjectFrame.Matrix, max_dist_pos, max_dist_ori);
                            }
                            else
                            {
                                seg = new CKT_IPOMatrix(begintool, endtool, begin.Transform.Matrix * begin.WorkObject.ObjectFrame.Matrix,
                                    circRsTarget.Transform.Matrix * circRsTarget.WorkObject.ObjectFrame.Matrix,
                                    listRsTarget.Transform.Matrix * listRsTarget.WorkObject.ObjectFrame.Matrix, max_dist_pos, max_dist_ori);
                            }
                        }
                        seglistRobot.Add(seg);

                        if (m_Track != null)
                        {
                            // GetExternalAxes values are converted by joint type: linear values
                            // from mm to m, revolute values from degrees to rad. For example, 1500
                            // becomes 1.5 and 90 becomes about 1.5708. Values of other joint types
                            // stay unchanged.
                            double[] beginTrackValues = begin.RobTarget.GetExternalAxes(false).GetAxisValues();
                            double[] endTrackValues = listRsTarget.RobTarget.GetExternalAxes(false).GetAxisValues();

                            JointType[] trackJointTypes = m_Track.GetJointTypes();
                            int nTrackJoints = trackJointTypes.Length;
                            //Convert all the joints out there to rad/m depends on their joint types.
                            for (int j = 0; j < nTrackJoints; j++)
                            {
                                if (trackJointTypes[j] == JointType.Linear)
                                {
                                    beginTrackValues[j] *= 0.001;
                                    endTrackValues[j] *= 0.001;
                                }
                                else if (trackJointTypes[j] == JointType.Revolute)
                                {
                                    beginTrackValues[j] *= (System.Math.PI / 180.0);
                                    endTrackValues[j] *= (System.Math.PI / 180.0);
                                }
                            }
                            // A track segment is added only right after its robot segment, which
                            // keeps the two lists the same length. The exception is an exception
                            // thrown between the two Adds.
                            seglistTrack.Add(new CKT_IPOJoint(beginTrackValues, endTrackValues, trackJointTypes, max_dist_pos, max_dist_ori));
                        }
                    }
                    // Begin advances after every instruction past the first, joint moves included,
                    // so the next segment starts at this instruction's ToPoint.
                    begin = listRsTarget;
                    begintool = endtool;
                }
                catch (Exception ex)
                {
                    // An exception in one instruction is logged and rethrown, which ends the build
                    // so that no segment goes missing from the list.
                    MainClass.OutputLog(LogMessageSeverity.Error, task.Name + ":", ex.Message + " : " + (begin != null ? begin.Name : string.Empty) + ".");
                    throw;
                }
            }
        }
        /// <summary>
        /// Builds the segments, equalises robot and track step counts, then walks the path. The
        /// first instruction is skipped because CheckPath settled it. For each linear or circular
        /// move, every step is solved from the robot's current joints and then applied, so the
        /// configuration carries over continuously. The last step's configuration goes onto the
        /// ToPoint. Any false result aborts the run, and targets written before that keep their new
        /// data.
        /// </summary>
        private static bool ApplyConfiguration(CKT_KinSolver invkin, RsPathProcedure pp, ArrayList path, double max_dist_pos, double max_dist_ori)
        {
            ConfigurationData confData = new ConfigurationData();

            RsTarget target, modifiedtarget;
            AutoConfiguration.Action action;
            bool first = true;

            try
            {
                // Path2SegmentList logs per-instruction errors and rethrows them. This catch
                // covers those and failures outside its loop.
                Path2SegmentList(pp, path, max_dist_pos, max_dist_ori, ref m_SegmentlistRobot, ref m_SegmentlistTrack);
            }
            catch
            {
                return false;
            }

            if (m_Track != null)
            {
                // Unequal counts would break the index pairing of robot and track segments used
                // below.
                if (m_SegmentlistRobot.Count != m_SegmentlistTrack.Count)
                {
                    return false;
                }

                for (int i = 0; i < m_SegmentlistRobot.Count; i++)
                {
                    CKT_IPOMatrix ipom = (CKT_IPOMatrix)m_SegmentlistRobot[i];
                    CKT_IPOJoint ipoj = (CKT_IPOJoint)m_SegmentlistTrack[i];
                    //保证Robot和Track这两个CKT_IPOMatrix对象的内容，既数量保持一致
                    int maxCount = System.Math.Max(ipom.Count, ipoj.Count);
                    // Both interpolators get the larger step count so step k of the robot and of
                    // the track are taken together. For example, 40 and 25 steps both become 40.
                    ipom.Count = ipoj.Count = maxCount;
                }
            }

            RsTask task = pp.Parent as RsTask;
            double[] jointBefore = null;
            // Counts only linear and circular moves after the first, which matches the segment
            // order built by Path2SegmentList.
            int iValueIndex = 0; // Index to get the robot config data.
            bool isFirstJointCmd = true; //是否是第一个点，其关节值不需要再行反解

            foreach (RsMoveInstruction jointTarget in path)
            {
                try
                {
                    if (!isFirstJointCmd)
                    {
                        if (GetMotionType(jointTarget) == MotionType.Linear || GetMotionType(jointTarget) == MotionType.Circular)
                        {
                            // The start value of 1 m is well above max_dist_pos, so the first step
                            // within 5 mm of the CirPoint always qualifies.
                            double minPosDista = 1; // The minimum of the distance.
                            CKT_IPOMatrix robotIPOM = m_SegmentlistRobot[iValueIndex];
                            CKT_IPOJoint trackIPOJnt = null;
                            if (m_SegmentlistTrack.Count > 0)
                            {
                                trackIPOJnt = m_SegmentlistTrack[iValueIndex];
                            }
                            iValueIndex++;
                            // Reset for each instruction. Once set, later steps skip the CirPoint
                            // test, so the CirPoint takes the configuration of the first step
                            // found within max_dist_pos.
                            bool circPointFlag = false;
                            for (int k = 0; k < robotIPOM.Count; k++)
                            {
                                Matrix4 frameRobot = robotIPOM.ExecuteStep(k);
                                RsToolData toolRsTarget = GetToolFromInstruction(jointTarget);

                                if (m_Track == null)
                                {
                                    // The seed is the robot's current joints, which were set at
                                    // the previous step. The track variant also passes the track
                                    // joints for step k.
                                    jointBefore = invkin.KinInverse(toolRsTarget, invkin.ParentMechanismRobot.GetJointValues(), frameRobot, out first);
                                }
                                else
                                {
                                    jointBefore = invkin.KinInverse(toolRsTarget, invkin.ParentMechanismRobot.GetJointValues(), trackIPOJnt.ExecuteStep(k), frameRobot, ref first);
                                }
                                RsInstructionArgument circArg = jointTarget.GetCirPointArgument();

                                if (circArg != null && circPointFlag == false && !string.IsNullOrEmpty(circArg.Value))
                                {
                                    // Takes the first target with the CirPoint name and does not
                                    // filter by work object.
                                    RsTarget currentTarget = invkin.ParentMechanismRobot.Task.FindTargetsByRobTarget(circArg.Value)[0];

                                    // Robot-held tools compare against the CirPoint's GlobalMatrix
                                    // translation. Other tools compare against its
                                    // Transform.Matrix translation.
                                    if (toolRsTarget.RobotHold)
                                    {
                                        Matrix4 circFramTemp = currentTarget.Transform.GlobalMatrix;
                                        if (frameRobot.Translation.Distance(circFramTemp.Translation) <=
                                            max_dist_pos)
                                        {
                                            Matrix4 circFramTempTemp = currentTarget.Transform.GlobalMatrix;
                                            if (frameRobot.Translation.Distance(circFramTempTemp.Translation) < minPosDista)
                                            {
                                                confData = invkin.ParentMechanismRobot.GetConfiguration(jointBefore);
                                                minPosDista = frameRobot.Translation.Distance(currentTarget.Transform.GlobalMatrix.Translation);
                                                circPointFlag = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Matrix4 circFramTemp2 = currentTarget.Transform.Matrix;
                                        if (frameRobot.Translation.Distance(circFramTemp2.Translation) <=
                                            max_dist_pos)
                                        {
                                            Matrix4 circFramTemp2Temp = currentTarget.Transform.Matrix;
                                            if (frameRobot.Translation.Distance(circFramTemp2Temp.Translation) < minPosDista)
                                            {
                                                confData = invkin.ParentMechanismRobot.GetConfiguration(jointBefore);
                                                minPosDista = frameRobot.Translation.Distance(currentTarget.Transform.Matrix.Translation);
                                                circPointFlag = true;
                                            }
                                        }
                                    }
                                    if (circPointFlag)
                                    {
                                        // ValidateTarget still inspects the instruction's ToPoint.
                                        // Passing true to TakeAction makes a New copy replace the
                                        // CirPoint argument. A Cancel returns null and aborts the
                                        // run.
                                        action = ValidateTarget(jointTarget, confData, out target, true);
                                        modifiedtarget = TakeAction(action, jointTarget, currentTarget, target, true);

                                        if (modifiedtarget == null)
                                            return false;
                                        modifiedtarget.RobTarget.ConfigurationData = confData;
                                        modifiedtarget.RobTarget.ConfigurationStatus = ConfigurationStatus.Preferred;
                                    }
                                }

                                // Joints are applied at every step because the next KinInverse
                                // seeds from them, and the view follows along. If either mechanism
                                // rejects its joint values, the run aborts after the redraw.
                                bool jointsRejected = false;
                                if (m_Track == null)
                                {
                                    if (!invkin.ParentMechanismRobot.SetJointValues(jointBefore, false))
                                        jointsRejected = true;
                                }
                                else
                                {
                                    if (!invkin.ParentMechanismTrack.SetJointValues(trackIPOJnt.ExecuteStep(k), false))
                                        jointsRejected = true;

                                    if (!invkin.ParentMechanismRobot.SetJointValues(jointBefore, false))
                                        jointsRejected = true;
                                }
                                // Pauses 5 ms per step, so run time grows with the step count.
                                UpdateGraphics(5);
                                if (jointsRejected == true)
                                {
                                    return false;
                                }
                            }

                            RsInstructionArgument toArg = jointTarget.GetToPointArgument();
                            if (toArg == null || string.IsNullOrEmpty(toArg.Value))
                                return false;
                            RsTarget[] targets = invkin.ParentMechanismRobot.Task.FindTargetsByRobTarget(toArg.Value);

                            // After the loop, jointBefore holds the last step's solution, which is
                            // the end of the segment, so its configuration belongs to the ToPoint.
                            confData = invkin.ParentMechanismRobot.GetConfiguration(jointBefore);

                            action = ValidateTarget(jointTarget, confData, out target, true);
                            // targets[0] is the first target with that name, not filtered by work
                            // object.
                            modifiedtarget = TakeAction(action, jointTarget, targets[0], target, false);

                            if (modifiedtarget == null)
                                return false;
                            modifiedtarget.RobTarget.ConfigurationData = confData;
                            modifiedtarget.RobTarget.ConfigurationStatus = ConfigurationStatus.Preferred;
                        }
                        else
                        {
                            RsInstructionArgument toArg = jointTarget.GetToPointArgument();
                            if (toArg == null || string.IsNullOrEmpty(toArg.Value))
                                return false;
                            RsTarget[] targets = invkin.ParentMechanismRobot.Task.FindTargetsByRobTarget(toArg.Value);

                            // Joint moves have no interpolated solution, so blank data is passed
                            // with checkconfig false. Any earlier use with another tool then
                            // counts as a conflict.
                            ConfigurationData dummyconfdata = new ConfigurationData();
                            action = ValidateTarget(jointTarget, dummyconfdata, out target, false);
                            modifiedtarget = TakeAction(action, jointTarget, targets[0], target, false);

                            //支持关节移动的路径Auto Config
                            if (modifiedtarget == null)
                                return false;

                            // A Used configuration is kept and the robot only jumps there.
                            // Otherwise the Mechanism.JumpCheckConfig option is switched off while
                            // jumping, and it is switched back on only if it was on before.
                            if (modifiedtarget.RobTarget.ConfigurationStatus != ConfigurationStatus.Used)
                            {
                                bool checkConfigWasOn = false;
                                if ((bool)Options.GetValue("RobotStudio", "Mechanism.JumpCheckConfig"))
                                {
                                    Options.SetValue("RobotStudio", "Mechanism.JumpCheckConfig", false);
                                    checkConfigWasOn = true;
                                }

                                try
                                {
                                    //添加Try控件跳试可用Config值
                                    ConfigurationData[] cds = invkin.ParentMechanismRobot.GetAllConfigurations(jointTarget);
                                    if (cds.Length > 0)
                                    {
                                        // A successful jump stores the configuration the robot
                                        // actually reached. If the jump fails, the first listed
                                        // configuration is stored and the jump is tried again with it.
                                        if (jointTarget.JumpTo())
                                        {
                                            modifiedtarget.RobTarget.ConfigurationData = invkin.ParentMechanismRobot.GetConfiguration();
                                            modifiedtarget.RobTarget.ConfigurationStatus = ConfigurationStatus.Preferred;
                                        }
                                        else
                                        {
                                            modifiedtarget.RobTarget.ConfigurationData = cds[0];
                                            modifiedtarget.RobTarget.ConfigurationStatus = ConfigurationStatus.Preferred;
                                            jointTarget.JumpTo();
                                        }
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                finally
                                {
                                    if (checkConfigWasOn == true)
                                        Options.SetValue("RobotStudio", "Mechanism.JumpCheckConfig", true);
                                }
                            }
                            else
                            {
                                jointTarget.JumpTo();
                            }
                        }
                    }
                    // Set after the first instruction, which is never configured in this loop.
                    isFirstJointCmd = false;
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Maps an Action to the target the instruction should use. For New, Yes creates a copy at
        /// the original's global pose, points the ToPoint or CirPoint argument at it and records it
        /// with the instruction's tool. No keeps the original. Cancel returns null, which stops
        /// ApplyConfiguration. Update always rewrites the ToPoint argument. None and unknown values
        /// return the original.
        /// </summary>
        private static RsTarget TakeAction(AutoConfiguration.Action action, RsMoveInstruction moveinst, RsTarget orgtarget, RsTarget newtarget, bool circularpoint)
        {
            string word = "ToPoint";
            if (circularpoint)
                word = "CirPoint";

            switch (action)
            {
                case AutoConfiguration.Action.New:
                    string title = "";
                    string content = "";
                    DialogResult choice = MessageBox.Show(content, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (choice == DialogResult.Yes)
                    {
                        RsTarget t = NewRsTarget(moveinst);
                        // The copy has the same global pose as the original, so only the
                        // configuration written afterwards tells them apart.
                        t.Transform.GlobalMatrix = orgtarget.Transform.GlobalMatrix;
                        moveinst.InstructionArguments[word].Value = t.RobTarget.Name;
                        NewTarget ntr = new NewTarget();
                        ntr.originalTarget = orgtarget;
                        ntr.newTarget = t;
                        RsTask mytask = moveinst.Parent.Parent as RsTask;
                        ntr.newTool = mytask.DataDeclarations[moveinst.GetToolArgument().Value] as RsToolData;
                        newTargets.Add(ntr);
                        return t;
                    }
                    else if (choice == DialogResult.Cancel)
                        return null;
                    else
                        return orgtarget;
                case AutoConfiguration.Action.Update:
                    moveinst.InstructionArguments["ToPoint"].Value = newtarget.RobTarget.Name;
                    return newtarget;
                case AutoConfiguration.Action.None:
                    return orgtarget;
                default:
                    return orgtarget;
            }
        }
        /// <summary>
        /// Redraws the station and pumps the message queue so the window keeps responding during
        /// the blocking loops, then sleeps the given number of milliseconds.
        /// </summary>
        private static void UpdateGraphics(int sleep)
        {
            //After setting the joints, call this thing here.
            CKT_Tools.GraphicUpdate();
            Application.DoEvents();
            Thread.Sleep(sleep);
        }
        /// <summary>
        /// Finds the instruction's description by name in the owning task, the instruction's
        /// grandparent. The result decides between interpolated solving and jump-based handling.
        /// </summary>
        private static MotionType GetMotionType(RsMoveInstruction moveinstruction)
        {
            RsTask tsk = moveinstruction.Parent.Parent as RsTask;
            RsMoveInstructionDescription desc = tsk.InstructionDescriptions[moveinstruction.Name] as RsMoveInstructionDescription;
            return desc.MotionType;
        }
        /// <summary>
        /// True when any copy was made from this original, whatever its tool.
        /// </summary>
        private static bool TargetExists(ArrayList list, RsTarget search)
        {
            foreach (NewTarget ntr in list)
            {
                if (ntr.originalTarget == search)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the first copy made from this original for exactly this tool, comparing both by
        /// reference.
        /// </summary>
        private static bool TargetExistSameTool(ArrayList list, RsTarget search, RsToolData tool, out RsTarget foundtarget)
        {
            foundtarget = null;
            foreach (NewTarget ntr in list)
            {
                if (ntr.originalTarget == search && ntr.newTool == tool)
                {
                    //If the target has already been used with the same Tool, we can update the target
                    foundtarget = ntr.newTarget;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// For example, p10 first reached with tool1 is recorded and gives None. Later, with tool2
        /// and a different configuration, it gives Update if a tool2 copy of p10 exists, otherwise
        /// New. The same tool, or equal Cf1, Cf4, Cf6 and Cfx when checkconfig is true, gives None
        /// with the original. A missing ToPoint gives None with a null target.
        /// </summary>
        private static AutoConfiguration.Action ValidateTarget(RsMoveInstruction moveinst, ConfigurationData confdata, out RsTarget target, bool checkconfig)
        {
            target = null;
            RsInstructionArgument ToArg = moveinst.GetToPointArgument();

            if (ToArg != null && !string.IsNullOrEmpty(ToArg.Value))
            {
                RsTask currenttask = moveinst.Parent.Parent as RsTask;
                RsTarget[] targets = currenttask.FindTargetsByRobTarget(ToArg.Value);
                RsToolData tool = GetToolFromInstruction(moveinst);

                // Only the first target with the ToPoint name is checked against the table.
                if (usedTargets.ContainsKey(targets[0]))
                {
                    bool sameconf = false;
                    if (checkconfig)
                    {
                        sameconf = ConfigDataEquals(targets[0].RobTarget.ConfigurationData, confdata);
                    }
                    else
                    {
                        sameconf = false;
                    }

                    //Target already used with different tool and different configurationdata?
                    if (usedTargets[targets[0]] != tool && !sameconf)
                    {
                        //check if this target has already been auto configured with the same tool, then reuse it
                        if (TargetExists(newTargets, targets[0]))
                        {
                            if (!TargetExistSameTool(newTargets, targets[0], tool, out target))
                            {
                                target = null;
                                return AutoConfiguration.Action.New;
                            }
                            else
                            {
                                return AutoConfiguration.Action.Update;
                            }
                        }
                        else
                        {
                            target = null;
                            return AutoConfiguration.Action.New;
                        }
                    }
                    else
                        target = targets[0];
                }
                else
                {
                    // The first sighting records the tool, so later uses are compared against it.
                    usedTargets.Add(targets[0], tool);
                    target = targets[0];
                }
            }
            return AutoConfiguration.Action.None;
        }
        /// <summary>
        /// Resolves the Tool argument by name in the owning task's declarations. The as-cast yields
        /// null when that declaration is not an RsToolData.
        /// </summary>
        private static RsToolData GetToolFromInstruction(RsMoveInstruction moveInst)
        {
            RsTask tsk = moveInst.Parent.Parent as RsTask;
            return tsk.DataDeclarations[moveInst.GetToolArgument().Value] as RsToolData;
        }
        /// <summary>
        /// Compares only cf1, cf4, cf6 and cfx. Two configurations that differ in no other field
        /// count as equal.
        /// </summary>
        private static bool ConfigDataEquals(ConfigurationData c1, ConfigurationData c2)
        {
            return (c1.Cf1 == c2.Cf1 && c1.Cf4 == c2.Cf4 && c1.Cf6 == c2.Cf6 && c1.Cfx == c2.Cfx);
        }
        /// <summary>
        /// Declares a new robtarget with a RAPID name that LgTask makes unique from the given
        /// prefix and separator. It wraps it in an RsTarget in the instruction's work object and
        /// adds it to the task's targets. The caller sets the pose.
        /// </summary>
        private static RsTarget NewRsTarget(RsMoveInstruction moveinst)
        {
            RsTask task = moveinst.Parent.Parent as RsTask;
            string wobjname = moveinst.GetWObjArgument().Value;
            if (wobjname.Length == 0)
                wobjname = "wobj0";
            RsWorkObject wobj = task.DataDeclarations[wobjname] as RsWorkObject;

            RsRobTarget newRobTarget = new RsRobTarget();
            newRobTarget.Name = new ObjectLogic.LgTask(task).GetValidRapidName("t", "_", 1);

            task.DataDeclarations.Add(newRobTarget);
            RsTarget newTarget = new RsTarget(wobj, newRobTarget);
            task.Targets.Add(newTarget);
            return newTarget;
        }
    }
}
