//---------------------------------------------------
//
// Description:
//     It's the GeneratePathOnFace class for path generation
//
//---------------------------------------------------

using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools;
using System.Globalization;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    /// <summary>
    /// Turns faceted curves on selected faces into force-controlled robot path procedures, then
    /// reshapes those procedures. GenerateCurves gets passes from the selected pattern.
    /// CreatePathOnCurve samples each pass's wires into surface-aligned frames and hands each run
    /// of frames to CreatePathInstruction. That method builds the start, work and end moves, the
    /// approach and depart moves, unit activation and speed-change actions through the Add helpers.
    /// Each Add helper inserts after an instruction index, so every caller must advance its index
    /// counter by each insertion. Later steps set work-move speeds from the curvature stored on
    /// targets, turn tool spin through CaculateBestTCPFrame, and join consecutive paths by the
    /// chosen connection style.
    /// </summary>
    public class GeneratePathOnFace
    {
        /// <summary>
        /// Names of controller action instructions. The Add helpers import each template from an
        /// XML file of the same name when the task lacks it. The mini-clipping pass and
        /// AddApproachInstruction find instructions by comparing against these names.
        /// </summary>
        public const string FCDeactInstName = "FCDeact";
        public const string FCCalibInstName = "FCCalib";
        public const string FCSpdChgActInstName = "FCSpdChgAct";
        public const string FCSpdChgDeactInstName = "FCSpdChgDeact";

        //Generate Curves on selected region
        public static void GenerateCurves(Face[] faceList, PathGenerationSettings settings, out Pass[] passes,
            out Part otherPart)
        {
            otherPart = null;

            // All curve generation is delegated to the pattern chosen in the settings.
            // SelectedPattern is used directly as the index into Patterns, so a matching entry has
            // to exist.
            var pattern = settings.PatternInfo.Patterns[settings.PatternInfo.SelectedPattern];
            pattern.CreateCurves(faceList, settings, out passes, out otherPart);
        }

        /// <summary>
        /// Creates an empty path procedure marked for synchronization, registers it in the task and
        /// returns it. CreatePathOnCurve calls it once per valid pass, before any instruction is
        /// inserted.
        /// </summary>
        public static RsPathProcedure CreatePathProcedure(RsTask task, string pathName, string moduleName, int pathType)
        {
            var curPath = new RsPathProcedure(pathName)
            {
                Synchronize = true
            };

            var tsk = new LgTask(task);

            task.PathProcedures.Add(curPath);
            // Called after the Add, so the stored procedure count already includes the new path.
            tsk.StorePathProceduresCount();

            // The LgPath wrapper is created only for its side effects. It tags the new procedure
            // with the task's path colour and the requested path type.
            var pd = new LgPath(curPath) {Color = tsk.PathColor, PathType = pathType};

            curPath.ModuleName = moduleName;

            curPath.Visible = true;

            return curPath;
        }

        /// <summary>
        /// Builds one path procedure for a pass. Each wire is faceted into global frames that carry
        /// curvature, and the frames collect in posData while consecutive wires stay within
        /// toolMergeGap of each other. Each finished run becomes one start-to-depart block through
        /// CreatePathInstruction. newTargets gathers every target created for the pass, in program
        /// order. Both outputs are null when the protect distances leave nothing to machine.
        /// </summary>
        public static void CreatePathOnCurve(RsTask task, string moduleName,
            InstTemplates.ApplicationProperty property,
            RsWorkObject wObj, RsToolData toolData, ToolType toolType, double toolMergeGap, Face[] faceList, Pass pass,
            double maxTolerance, double maxAngle, Vector3 targetOffSet, Vector3 targetAngleXYS,
            string ApproachDepartStyle, double protectDistancePathStart, double protectDistancePathEnd,
            FCParameter fCParam, FCSpdChgParameter fcSpdChgPara,
            bool isLearning, bool isOptimizedTargetsAtCorner,
            out RsPathProcedure newPath, out List<RsTarget> newTargets, Vector3 endTargetOffset)
        {
            newPath = null;
            newTargets = new List<RsTarget>();

            // A negative merge gap is used by its magnitude, so -0.5 and 0.5 behave the same. A
            // gap of zero turns merging off in the check further down.
            if (toolMergeGap < 0)
            {
                toolMergeGap = toolMergeGap * -1;
            }

            var posData = new PositionData();

            int startPos;
            double startParam;
            int endPos;
            double endParam;
            // Trims the pass by the protect distances at both ends. It returns the wire indices
            // and curve parameters where the usable section starts and ends, and a false result
            // stops the method before any procedure exists.
            var valid = pass.CaculateWithProtectDistance(protectDistancePathStart, protectDistancePathEnd,
                out startPos, out startParam, out endPos, out endParam);
            if (!valid)
            {
                newPath = null;
                newTargets = null;
                return;
            }

            var tsk = new LgTask(task);
            // The procedure name is asked from the task with the prefix Path, and the procedure is
            // created only after the pass has proved valid.
            var pathName = tsk.GetValidRapidName("Path", "_", 1);

            newPath = CreatePathProcedure(task, pathName, moduleName, CommonData.PATH_PROCEDURE_TYPE_PATH);

            // Each wire face from startPos to endPos is faceted in turn; wires that the protect
            // distances use up are left out. Positions accumulate in posData across wires and
            // turn into instructions only when a run closes, so wires whose ends nearly touch
            // share one start, work and end sequence.
            for (var wireFaceCount = startPos; wireFaceCount <= endPos; wireFaceCount++)
            {
                var curWireFace = pass.WireFaces[wireFaceCount];
                var curWire = curWireFace.Wire;

                var curFace = curWireFace.Face;

                List<Vector3> pList;
                List<double> eList;
                List<Coedge> coedges;
                // The protect distance left at the start belongs to the wire at startPos and the
                // one left at the end to the wire at endPos; wires between are not trimmed. pList,
                // eList and coedges come back index-aligned: one point, its curve parameter and
                // its coedge per facet.
                curWireFace.GetFacetPoints(maxTolerance, 0, maxAngle, wireFaceCount == startPos ? startParam : 0,
                    wireFaceCount == endPos ? endParam : 0, out pList, out eList, out coedges);
                if (pList != null)
                {
                    for (int facetCount = 0; facetCount < pList.Count; facetCount++)
                    {
                        var point = pList[facetCount];
                        var param = eList[facetCount];
                        var coEdge = coedges[facetCount];

                        Vector3 curvature = new Vector3();

                        // Facet points arrive in the body's coordinates and are moved into global
                        // coordinates with the body's global matrix, so every frame of the path
                        // shares one coordinate system.
                        point = point.TransformPoint(coEdge.Body.Transform.GlobalMatrix, Matrix4.Identity);

                        var face = curFace;
                        // When the wire face carries no face, the point is matched to the nearest
                        // selected face. Each face's surface point from GetNormalToSurface is
                        // measured against the point, and the smallest distance wins. The distance
                        // of -1 acts as "not set yet", so the first face always seeds the search.
                        if (face == null)
                        {
                            var distance = -1.0;
                            foreach (var faceItem in faceList)
                            {
                                var center = new Vector3();
                                var normal = new Vector3();
                                faceItem.GetNormalToSurface(point, ref center, ref normal);
                                if (distance < 0)
                                {
                                    distance = center.Distance(point);
                                    face = faceItem;
                                    continue;
                                }

                                var curDistance = center.Distance(point);
                                if (curDistance < distance)
                                {
                                    distance = curDistance;
                                    face = faceItem;
                                }
                            } //try to find the nearest face
                        }

                        var paraRange = new ParameterRange();
                        coEdge.Edge.GetParameterRange(ref paraRange);
                        // The facet parameter is clamped into the edge's own range before
                        // curvature is read. For example, 1.0000001 on a range of 0 to 1 is read
                        // at 1.
                        if (param < paraRange.Start)
                            param = paraRange.Start;
                        else if (param > paraRange.End)
                            param = paraRange.End;
                        // This curvature travels with the frame to the work target. There
                        // AdjustProcViaPointSpeedInPath later reads its length to choose a speed.
                        curvature = coEdge.Edge.GetCurvature(param);

                        // Builds the tool frame at the point from the face normal and the edge
                        // tangent. The tangent is flipped when the coedge runs against its edge,
                        // so X follows the wire's direction of travel.
                        var tmatrix = CaculateTargetRCSGlobalFrame(face, coEdge.Edge, coEdge.Reversed, point);

                        // The integer passed to Frames depends on whether this is the first
                        // position of the run. It also depends on how the facet index compares
                        // with the count already collected, and that count can include points
                        // carried over from earlier merged wires.
                        if (posData.Count <= 0)
                        {
                            posData.Add(new Frames(tmatrix, 32, CommonData.PATH_PROCEDURE_TYPE_PATH,
                                false, curvature));
                        }
                        else if (facetCount >= pList.Count - 1)
                        {
                            posData.Add(new Frames(tmatrix, 128, CommonData.PATH_PROCEDURE_TYPE_PATH,
                                false, curvature));
                        }
                        else
                        {
                            posData.Add(new Frames(tmatrix, 64,
                                CommonData.PATH_PROCEDURE_TYPE_PATH, false, curvature));
                        }
                    }
                }

                //If current wire is final wire or gap toolMergeGap between currrent wire and next wire is larger than 0.1,we need to create instuction and switch to the next path
                if (posData.Count >= 2)
                {
                    // A run is only closed once it holds at least two positions. A shorter run
                    // carries into the next wire, and if the pass ends first it produces no
                    // instructions.
                    var isSwitchNext = false;
                    // The run always closes at the protected end index and at the last
                    // wire, whatever the gap.
                    if (wireFaceCount >= endPos || wireFaceCount + 1 >= pass.WireFaces.Count)
                    {
                        isSwitchNext = true;
                    }
                    else
                    {
                        // Otherwise the gap is measured in global space from this wire's end
                        // vertex to the next wire's start vertex. With toolMergeGap 0.5, a gap of
                        // 0.3 keeps collecting into the same run, while a gap of 0.7 closes it. A
                        // toolMergeGap of zero closes every run.
                        var endPoint = curWire.EndVertex.Position;
                        endPoint = endPoint.TransformPoint(curWire.Body.Transform.GlobalMatrix, Matrix4.Identity);
                        var nextWireFace = pass.WireFaces[wireFaceCount + 1];
                        var startPoint = nextWireFace.Wire.StartVertex.Position.TransformPoint(
                            nextWireFace.Wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
                        var distance = endPoint.Distance(startPoint);
                        if (toolMergeGap <= 0 || distance > toolMergeGap)
                        {
                            isSwitchNext = true;
                        }
                    }

                    if (isSwitchNext)
                    {
                        //Create Instructions according to posData and switch to the next wire path ,so we clear posData
                        var lrcs = new RobotConfiguration();
                        // Every run gets a fresh default RobotConfiguration for all of its
                        // targets.
                        List<RsTarget> newInstructTargets;
                        if (isLearning)
                        {
                            // Passing Count - 1 (which is -1 on an empty procedure) appends the
                            // run's whole block after the last existing instruction, so runs
                            // follow one another in wire order.
                            CreatePathInstruction(task, moduleName, newPath, wObj,
                                toolData, toolType, property, newPath.Instructions.Count - 1, posData,
                                targetOffSet, targetAngleXYS, ApproachDepartStyle, lrcs, fCParam, fcSpdChgPara,
                                isOptimizedTargetsAtCorner, out newInstructTargets, endTargetOffset);

                            // Targets from each run are appended in program order: approach,
                            // start, work, end, then depart.
                            newTargets.AddRange(newInstructTargets);
                            // posData is replaced rather than reused, so the next wire starts a
                            // new run with its first position again.
                            posData = new PositionData();
                        }
                        else
                        {
                            CreatePathInstruction(task, moduleName, newPath, wObj,
                                toolData, toolType, property, newPath.Instructions.Count - 1, posData,
                                targetOffSet, targetAngleXYS, ApproachDepartStyle, lrcs, fCParam, fcSpdChgPara,
                                isOptimizedTargetsAtCorner, out newInstructTargets, endTargetOffset);

                            newTargets.AddRange(newInstructTargets);
                            posData = new PositionData();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a right-handed frame at TargetPosition. Z is the negated face normal and X is the
        /// edge tangent, made perpendicular to Z. Y completes the frame as Z × X, and X is then
        /// recomputed as Y × Z. For example, normal (0,0,1) and tangent (1,0,0.1) give Z (0,0,-1),
        /// Y (0,-1,0) and X (1,0,0), so the tilt of the tangent out of the surface plane is
        /// removed.
        /// </summary>
        public static Matrix4 CaculateTargetRCSGlobalFrame(Face selectedFace, Edge edge, bool edgeDirectionReversed,
            Vector3 TargetPosition)
        {
            var curEdge = edge;
            var center = new Vector3();
            var normal = new Vector3();
            // The normal is negated so the frame's Z axis points against the face normal, into the
            // face.
            selectedFace.GetNormalToSurface(TargetPosition, ref center, ref normal);
            normal = normal.Multiply(-1);
            normal.Normalize();

            // The tangent is read at the point expressed in the edge body's local coordinates. It
            // is reversed for a reversed coedge, then mapped back to global so it matches the
            // global normal before the cross products.
            var tangent = curEdge.GetTangent(TargetPosition.TransformPoint(Matrix4.Identity, curEdge.Body.Transform
                .GlobalMatrix));
            if (edgeDirectionReversed)
            {
                tangent = tangent.Multiply(-1);
            }

            tangent = tangent.TransformVector(
                curEdge.Body.Transform.GlobalMatrix,
                Matrix4.Identity);
            tangent.Normalize();
            var TCPXAxis = tangent;
            Vector3 TCPYAxis;
            var TCPZAxis = normal;

            // The order of the two cross products matters. Z is kept exactly, and X loses any
            // component along Z, so the three axes are orthogonal even when the tangent is not
            // tangent to the face.
            TCPYAxis = TCPZAxis.Cross(TCPXAxis);
            TCPXAxis = TCPYAxis.Cross(TCPZAxis);

            TCPXAxis.Normalize();
            TCPYAxis.Normalize();
            TCPZAxis.Normalize();

            // The axes become the matrix columns with TargetPosition as translation, so the frame
            // sits on the facet point itself; offsets are applied later when targets are created.
            var newTargetMatrix = new Matrix4(TCPXAxis, TCPYAxis, TCPZAxis, TargetPosition);
            return newTargetMatrix;
        }

        //Creat targets and path from positions
        public static int CreatePathInstruction(
            RsTask task,
            string moduleName,
            RsPathProcedure path,
            RsWorkObject wObj,
            RsToolData toolData,
            ToolType toolType,
            InstTemplates.ApplicationProperty property,
            int instBeforeIndex,
            PositionData geometryPositions,
            Vector3 offSet,
            Vector3 angleXYS,
            String ApproachDepartStyle,
            RobotConfiguration configSetting,
            FCParameter fCParam,
            FCSpdChgParameter fcSpdChgPara,
            bool isOptimizedTargetsAtCorner,
            out List<RsTarget> allNewTargets,
            Vector3 endTargetOffset)
        {
            // Inserts a whole block after the instruction at instBeforeIndex (-1 means the front)
            // and returns how many instructions it added. Every Add call gets instBeforeIndex +
            // instIndex, so instIndex must count each insertion, or later instructions land in the
            // wrong place. Any negative index is treated as -1.
            if (instBeforeIndex < 0)
            {
                instBeforeIndex = -1;
            }

            // Fewer than two positions produce no instructions, a null target list and a return
            // value of 0.
            if (geometryPositions.Count < 2)
            {
                allNewTargets = null;
                return 0;
            }

            allNewTargets = new List<RsTarget>();

            int instIndex = 0;
            RsTarget startTarget = null;
            int indexProcIn;
            var startFrame = geometryPositions[0].Frame;
            // The first position becomes the start move, inserted after the instruction at
            // instBeforeIndex, so it ends up at index instBeforeIndex + 1.
            AddMachiningStartInstruction(task, moduleName, path, wObj, toolData, property, instBeforeIndex + instIndex,
                startFrame, offSet, angleXYS,
                configSetting, fCParam, out startTarget);
            instIndex++;

            // indexProcIn holds the start move's index. It is shifted by every instruction later
            // inserted ahead of the start, so the speed-change activation can be placed directly
            // in front of the start move.
            indexProcIn = instBeforeIndex + instIndex;

            var posTargets = new List<RsTarget>();

            // The loop begins at 1 because position 0 became the start move. The last position is
            // emitted here as a work move and again, shifted, as the end move below.
            for (var posCounter = 1; posCounter < geometryPositions.Count; posCounter++)
            {
                var newTargets = new List<RsTarget>();

                if (isOptimizedTargetsAtCorner)
                {
                    //Optimize position at corner which is easy to occur singularities
                    var orgOffSet = offSet;
                    var mainOffSet = new Vector3(0, 0, 0);
                    var nextMainOffSet = new Vector3(0, 0, 0);
                    var optimezed = false;

                    //in3points
                    if (posCounter + 1 < geometryPositions.Count && orgOffSet.y != 0)
                    {
                        var posBeforeOriginal = geometryPositions[posCounter - 1];
                        var posOriginal = geometryPositions[posCounter];
                        var posAfterOriginal = geometryPositions[posCounter + 1];
                        var posBeforeMatrix = posBeforeOriginal.Frame;
                        var posMatrix = posOriginal.Frame;
                        var posAfterMatrix = posAfterOriginal.Frame;
                        var posLocation = posMatrix.Translation;

                        // A corner is recognised as two consecutive positions at the same
                        // location, followed by a third position that gives the outgoing
                        // direction.
                        if (posLocation.AlmostEquals(posAfterMatrix.Translation) &&
                            posCounter + 2 < geometryPositions.Count)
                        {
                            var posAfterAfterOriginal = geometryPositions[posCounter + 2];
                            var posAfterAfterMatrix = posAfterAfterOriginal.Frame;

                            var posBeforeLgMath = new LgTargetMath(posBeforeMatrix);
                            posBeforeLgMath.SetTargetMatrix(orgOffSet, angleXYS.x, angleXYS.y, angleXYS.z);
                            var posLgMath = new LgTargetMath(posMatrix);
                            posLgMath.SetTargetMatrix(orgOffSet, angleXYS.x, angleXYS.y, angleXYS.z);
                            var posAfterLgMath = new LgTargetMath(posAfterMatrix);
                            posAfterLgMath.SetTargetMatrix(orgOffSet, angleXYS.x, angleXYS.y, angleXYS.z);
                            var posLgAfterAfterMath = new LgTargetMath(posAfterAfterMatrix);
                            posLgAfterAfterMath.SetTargetMatrix(orgOffSet, angleXYS.x, angleXYS.y, angleXYS.z);

                            var posTargetCurTab = posLgMath.TargetMatrix;
                            var posTargetNextTab = posAfterLgMath.TargetMatrix;

                            // If the offset targets of the two coincident positions already fall
                            // on one point, nothing is changed and the normal path below emits
                            // them.
                            if (!((posTargetCurTab.Translation).AlmostEquals(posTargetNextTab.Translation)))
                            {
                                // All corner geometry is worked in the frame of the position
                                // before the corner. The corner position and the position two
                                // ahead define the direction angle theta in that frame's XY plane.
                                var posTargetBeforeTabInv = posBeforeMatrix.Inverse();
                                var posTargetBeforeInCurTab =
                                    posTargetBeforeTabInv.Multiply(posMatrix); //target frame in 0tab sys
                                var posTargetBeforeInNextTab = posTargetBeforeTabInv.Multiply(posAfterMatrix);
                                var posTargetBeforeInNextNextTab = posTargetBeforeTabInv.Multiply(posAfterAfterMatrix);


                                //cal position in posTargetBeforeTabInvM
                                var theta = System.Math.Atan(-posTargetBeforeInNextNextTab.Translation.y /
                                                      (posTargetBeforeInNextNextTab.Translation.x -
                                                       posTargetBeforeInCurTab.Translation.x));
                                // xyPosition pulls the corner point back along X so the offset
                                // paths meet. For example, offset.y = 5 and theta = π/4 give
                                // tan(3π/8) ≈ 2.414 and xyPosition ≈ -2.07. The corner's x then
                                // becomes x + 2.07, with y = 5 and z = 0 in the frame of the
                                // position before.
                                var xyPosition = -(orgOffSet.y) / System.Math.Tan(((System.Math.PI - theta) / 2));
                                var posInBeforeNewFrame = new Matrix4(posTargetBeforeInCurTab.Translation,
                                    posTargetBeforeInCurTab.EulerZYX);
                                posInBeforeNewFrame.Translation = new Vector3(
                                    posTargetBeforeInCurTab.Translation.x - xyPosition, orgOffSet.y, 0);

                                // The shifted point is mapped to global and then into the corner
                                // position's own frame, so mainOffSet is an offset relative to
                                // that position.
                                var posBeforeNewFrame = posBeforeMatrix.Multiply(posInBeforeNewFrame);
                                var posNewTargetFrameInBeforeTargetTab = posMatrix.Inverse().Multiply(posBeforeNewFrame);
                                mainOffSet = posNewTargetFrameInBeforeTargetTab.Translation;

                                // The same shifted point, combined with the second coincident
                                // position's orientation, is expressed relative to that position
                                // to give nextMainOffSet. Both coincident targets thus land on one
                                // point, each with its own orientation.
                                var posInBeforeNextFrame = posBeforeMatrix.Multiply(new Matrix4(
                                    posTargetBeforeInNextTab.Translation, posTargetBeforeInNextTab.EulerZYX)
                                {
                                    Translation = posInBeforeNewFrame.Translation
                                });
                                var posNewTargetInBeforeNextTab = posAfterMatrix.Inverse().Multiply(posInBeforeNextFrame);
                                nextMainOffSet = posNewTargetInBeforeNextTab.Translation;

                                // The original y offset is dropped because both computed offsets
                                // already contain the sideways displacement. Only the original x
                                // and z are added back.
                                orgOffSet.y = 0;
                                mainOffSet = orgOffSet.Add(mainOffSet);
                                nextMainOffSet = orgOffSet.Add(nextMainOffSet);

                                optimezed = true;
                            }
                        }
                    }


                    //do positions according to optimization and if no optimization exit this loop
                    //cur position
                    if (optimezed)
                    {
                        // Both coincident positions are emitted here with their own offsets, and
                        // posCounter is advanced past the second, so the loop does not emit it
                        // twice. The positions after the corner keep the path's own offset.
                        AddMachiningInstruction(task, moduleName, path, wObj, toolData, property,
                            instBeforeIndex + instIndex, geometryPositions[posCounter].Frame, mainOffSet, angleXYS,
                            geometryPositions[posCounter].Curvature, geometryPositions[posCounter].MotionType,
                            geometryPositions[posCounter].IsCircTarget, configSetting, fCParam.Force, out newTargets);

                        instIndex++;
                        posTargets.AddRange(newTargets);
                        //next position
                        AddMachiningInstruction(task, moduleName, path, wObj, toolData, property,
                            instBeforeIndex + instIndex, geometryPositions[posCounter + 1].Frame, nextMainOffSet, angleXYS,
                            geometryPositions[posCounter + 1].Curvature, geometryPositions[posCounter + 1].MotionType,
                            geometryPositions[posCounter + 1].IsCircTarget, configSetting, fCParam.Force,
                            out newTargets);

                        instIndex++;
                        posTargets.AddRange(newTargets);
                        posCounter = posCounter + 1;
                    }
                    else
                    {
                        AddMachiningInstruction(task, moduleName, path, wObj, toolData, property,
                            instBeforeIndex + instIndex, geometryPositions[posCounter].Frame, offSet,
                            angleXYS, geometryPositions[posCounter].Curvature,
                            geometryPositions[posCounter].MotionType,
                            geometryPositions[posCounter].IsCircTarget, configSetting, fCParam.Force, out newTargets);

                        instIndex++;
                        posTargets.AddRange(newTargets);
                    }
                }
                else
                {
                    AddMachiningInstruction(task, moduleName, path, wObj, toolData, property,
                        instBeforeIndex + instIndex, geometryPositions[posCounter].Frame, offSet,
                        angleXYS, geometryPositions[posCounter].Curvature,
                        geometryPositions[posCounter].MotionType,
                        geometryPositions[posCounter].IsCircTarget, configSetting, fCParam.Force, out newTargets);

                    instIndex++;
                    posTargets.AddRange(newTargets);
                }
            }

            RsTarget endTarget = null;

            // The end target is the last position moved by endTargetOffset: x along the frame's X
            // axis, y along Y, and z along the negated Z axis. For frames from
            // CaculateTargetRCSGlobalFrame, offset (0, 0, 2) moves the end target 2 units toward
            // the side the face normal points to.
            var endIndex = geometryPositions.Count - 1;
            var endFrame = geometryPositions[endIndex].Frame;

            var endTransX = new Vector3(endFrame.x);
            var endTransY = new Vector3(endFrame.y);
            var endTransZ = new Vector3(endFrame.z);

            // An axis of zero length is neither normalised nor scaled, so no movement happens
            // along it.
            if (endTransX.Length() > 0)
            {
                endTransX.Normalize();
                endTransX = endTransX.Multiply(endTargetOffset.x);
            }

            endFrame.Translate(endTransX);

            if (endTransY.Length() > 0)
            {
                endTransY.Normalize();
                endTransY = endTransY.Multiply(endTargetOffset.y);
            }

            endFrame.Translate(endTransY);

            endTransZ = endTransZ.Multiply(-1);
            if (endTransZ.Length() > 0)
            {
                endTransZ.Normalize();
                endTransZ = endTransZ.Multiply(endTargetOffset.z);
            }

            endFrame.Translate(endTransZ);

            // The end move follows the last work move. At this point instBeforeIndex + instIndex
            // is that work move's index.
            AddMachiningEndInstruction(task, moduleName, path, wObj, toolData, property, instBeforeIndex + instIndex,
                endFrame, offSet, angleXYS,
                configSetting, fCParam, out endTarget);
            instIndex++;

            var apppoachTargetList = new List<RsTarget>();
            int procInCount;
            // Approach moves go in front of the start move at instBeforeIndex + 1. Both counters
            // grow by the returned count because the start move and everything after it shift
            // right by that much.
            if (property.ApplicationData.Approach != null)
            {
                procInCount = AddApproachInstruction(task, path, instBeforeIndex + 1, property,
                    ApproachDepartStyle, out apppoachTargetList);
                instIndex = instIndex + procInCount;
                indexProcIn = indexProcIn + procInCount;
            }

            // For a workobject moved by an external unit (not programmed, not robot-held, with a
            // unit name), an ActUnit goes before everything else in the block, ahead of the
            // approach moves. A matching DeactUnit goes after the last depart move.
            if (!wObj.UserFrameProgrammed && !wObj.RobotHold && wObj.UserFrameMechanicalUnit.Length > 0)
            {
                AddMachiningUnitActInstruction(task, path, instBeforeIndex + 1, wObj.UserFrameMechanicalUnit);
                instIndex++;
                indexProcIn++;
            }

            // For speed-change machining, FCSpdChgAct goes directly before the start move and
            // after any approach moves. FCSpdChgDeact goes directly before the end move: after the
            // activation, instBeforeIndex + instIndex is the end move's index, and the helper
            // attaches to the instruction just before it.
            if (property.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg)
            {
                AddMachiningFCSpdChgActInstruction(task, path, indexProcIn, fcSpdChgPara);
                instIndex++;
                AddMachiningFCSpdChgDeactActInstruction(task, path, instBeforeIndex + instIndex);
                instIndex++;
            }


            var departTargetList = new List<RsTarget>();
            // Here instBeforeIndex + instIndex is the end move's index, so depart moves are
            // chained after the end move.
            if (property.ApplicationData.Depart != null)
            {
                procInCount = AddDepartInstruction(task, path, instBeforeIndex + instIndex, property,
                    ApproachDepartStyle, out departTargetList);
                instIndex = instIndex + procInCount;
            }
            
            // The counter is advanced before the call so DeactUnit attaches to the last depart
            // move, or to the end move when there are no departs.
            if (!wObj.UserFrameProgrammed && !wObj.RobotHold && wObj.UserFrameMechanicalUnit.Length > 0)
            {
                instIndex++;
                AddMachiningUnitDeactInstruction(task, path, instBeforeIndex + instIndex, wObj.UserFrameMechanicalUnit);
            }
            
            // The returned list follows program order: approach, start, work, end, depart.
            allNewTargets.AddRange(apppoachTargetList);
            if (startTarget != null)
            {
                allNewTargets.Add(startTarget);
            }

            allNewTargets.AddRange(posTargets);

            if (endTarget != null)
            {
                allNewTargets.Add(endTarget);
            }

            allNewTargets.AddRange(departTargetList);
            // The returned count covers every instruction inserted, so a caller placing another
            // block right after this one can add it to its own index.
            return instIndex;
        }

        //Modify parameters of a instruction
        public static bool ModifyInstructionArgument(Int32 argumentIndex, Boolean enable, String value,
            RsInstruction inst)
        {
            // Returns false when the index is beyond the argument list or the slot is null.
            // Otherwise it sets both the enabled flag and the value, and returns true.
            if (inst.InstructionArguments.Count > argumentIndex)
            {
                var arg = inst.InstructionArguments[argumentIndex];
                if (arg != null)
                {
                    arg.Enabled = enable;
                    arg.Value = value;
                    return true;
                }

                return false;
            }

            return false;
        }

        public static bool ModifyInstructionArgument(String argumentName, Boolean enable, String value,
            RsInstruction inst)
        {
            // Same as the index overload, except the argument is looked up by name; it returns
            // false when the lookup yields null.
            var arg = inst.InstructionArguments[argumentName];
            if (arg != null)
            {
                arg.Enabled = enable;
                arg.Value = value;
                return true;
            }

            return false;
        }

        //Create a parameters required instructions
        public static int AddApproachInstruction(RsTask task, RsPathProcedure path, int indexProcStart,
            InstTemplates.ApplicationProperty property, String approachDepartStyleName,
            out List<RsTarget> newTargets)
        {
            var lgTask = new LgTask(task);
            // indexProcStart must point at a move instruction, normally the start move; the cast
            // fails for any other kind. That move's target anchors every approach target.
            var firstMoveInst = (RsMoveInstruction) path.Instructions[indexProcStart];
            RsInstruction preInst = null;

            // With the start move at index 0 there is no predecessor, and the approach moves are
            // added with a null previous instruction.
            if (indexProcStart == 0)
            {
                preInst = null;
            }
            else
            {
                var insts = path.Instructions.ToArray();
                var instCount = insts.Length;
                var instIndex = 0;
                for (instIndex = 0; instIndex < instCount; instIndex++)
                {
                    if (insts[instIndex] is RsActionInstruction &&
                        insts[instIndex].Name == FCSpdChgActInstName)
                    {
                        if (instIndex > 0)
                        {
                            preInst = insts[instIndex - 1];
                            break;
                        }

                        preInst = null;
                        break;
                    }
                }

                if (instIndex <= instCount)
                {
                    // The approach chain is attached to the instruction just before the start
                    // move, so the new moves sit between that instruction and the start move, in
                    // creation order.
                    preInst = path.Instructions[indexProcStart - 1];
                }
            }

            var moveInst = new LgMoveInstruction(firstMoveInst);
            // A named approach/depart style from the task's templates takes priority. Without one,
            // three default targets are generated further down.
            var styleSetting = lgTask.ApproachDepartTemplates.GetApproachDepartStyleByName(approachDepartStyleName);

            RsTarget[] curTargets = null;
            if (!string.IsNullOrEmpty(moveInst.ToPoint.RobTarget.Name))
            {
                // The start move's robtarget name is used to find the station target, and the
                // first match becomes the anchor.
                curTargets = task.FindTargetsByRobTarget(moveInst.ToPoint.RobTarget.Name);
            }

            var targetOrigN = curTargets[0];
            var lgTargetOriginal = new LgTarget(targetOrigN);
            var laTargetOriginal = new LgTargetMath(targetOrigN);

            //Create new targets
            if (styleSetting != null)
            {
                newTargets = new List<RsTarget>();
                for (var i = 0; i < styleSetting.ApproachTargets.Count; i++)
                {
                    var target = styleSetting.ApproachTargets[i];

                    // Each style target's translation and orientation become a matrix applied on
                    // top of the anchor's reference frame. The new target copies the anchor's
                    // offset, angles and configuration and is named with the approach index.
                    var newApproachMat = targetOrigN.ReferenceFrame.GlobalMatrix;
                    var trans = LgTargetMath.Matrix_from_Trans_XYS(target.Translation, target.Orientation);
                    newApproachMat = newApproachMat.Multiply(trans);
                    RsTarget newTarget = null;
                    RsMoveInstruction newMoveInst = null;
                    newTarget = lgTask.CreateTarget(moveInst.ToPoint.RobTarget.ModuleName, newApproachMat,
                        laTargetOriginal.Offset, laTargetOriginal.AngleXYS,
                        lgTargetOriginal.ConfigSetting, CommonData.TARGET_NAME_INDEX_APPROACH, targetOrigN.WorkObject);
                    newMoveInst = new RsMoveInstruction(task, property.ApplicationData.Approach.DefinitionName,
                        property.ApplicationData.Approach.TemplateName,
                        property.ApplicationData.Approach.MotionType, newTarget.WorkObject.Name, newTarget.Name,
                        task.ActiveTool.Name);
                    // preInst moves on to each new move, so the approach moves keep the order of
                    // the style's target list.
                    path.Instructions.Add(newMoveInst, preInst);
                    preInst = newMoveInst;
                    newTargets.Add(newTarget);
                }

                // The caller adds this count to its instruction indexes, because all of these
                // moves sit in front of the start move.
                return styleSetting.ApproachTargets.Count;
            }

            {
                // Default approach: i runs 2, 1, 0 and gives translations (-0.04, 0, -0.05),
                // (-0.02, 0, -0.03) and (0, 0, -0.01) in the anchor's reference frame. Each step
                // moves closer to that frame's origin.
                var count = 3;
                var distance = 0.01;

                newTargets = new List<RsTarget>();

                for (var i = count - 1; i >= 0; i--)
                {
                    var transVector3 = new Vector3(distance * -(i * 2), 0, distance * -(1 + i * 2));
                    var eulerZYX = new Vector3(0, 0, 0);

                    var target = new TargetPosition(transVector3, eulerZYX);

                    var newApproachMat = targetOrigN.ReferenceFrame.GlobalMatrix;
                    var trans = LgTargetMath.Matrix_from_Trans_XYS(target.Translation, target.Orientation);
                    newApproachMat = newApproachMat.Multiply(trans);
                    RsTarget newTarget = null;
                    RsMoveInstruction newMoveInst = null;

                    newTarget = lgTask.CreateTarget(moveInst.ToPoint.RobTarget.ModuleName, newApproachMat,
                        laTargetOriginal.Offset, laTargetOriginal.AngleXYS,
                        lgTargetOriginal.ConfigSetting, CommonData.TARGET_NAME_INDEX_APPROACH, targetOrigN.WorkObject);

                    newMoveInst = new RsMoveInstruction(task, property.ApplicationData.Approach.DefinitionName,
                        property.ApplicationData.Approach.TemplateName,
                        property.ApplicationData.Approach.MotionType, newTarget.WorkObject.Name, newTarget.Name,
                        task.ActiveTool.Name);

                    path.Instructions.Add(newMoveInst, preInst);
                    preInst = newMoveInst;
                    newTargets.Add(newTarget);
                }

                return count;
            }
        }

        /// <summary>
        /// Inserts depart moves after the move at indexProcEnd, normally the end move, and returns
        /// how many it inserted. Targets are derived from that move's target the same way
        /// AddApproachInstruction derives approach targets.
        /// </summary>
        public static int AddDepartInstruction(RsTask task, RsPathProcedure path, int indexProcEnd,
            InstTemplates.ApplicationProperty property, String approachDepartStyleName, out List<RsTarget> newTargets)
        {
            var lgTask = new LgTask(task);
            var preInst = path.Instructions[indexProcEnd];

            // indexProcEnd must point at a move instruction, because the cast fails for an action
            // instruction.
            var lastMove = new LgMoveInstruction((RsMoveInstruction) path.Instructions[indexProcEnd]);
            var laStyle = lgTask.ApproachDepartTemplates.GetApproachDepartStyleByName(approachDepartStyleName);

            RsTarget[] curTargets = null;

            if (!string.IsNullOrEmpty(lastMove.ToPoint.RobTarget.Name))
            {
                curTargets = task.FindTargetsByRobTarget(lastMove.ToPoint.RobTarget.Name);
            }

            var targetOrigN = curTargets[0];
            var lgTargetOriginal = new LgTarget(targetOrigN);
            var laTargetOriginal = new LgTargetMath(targetOrigN);

            if (laStyle != null)
            {
                //Create depart instruction according to costumize
                newTargets = new List<RsTarget>();
                for (var i = 0; i < laStyle.DepartTargets.Count; i++)
                {
                    var target = laStyle.DepartTargets[i];

                    var transMat = targetOrigN.ReferenceFrame.GlobalMatrix;
                    var trans = LgTargetMath.Matrix_from_Trans_XYS(target.Translation, target.Orientation);
                    transMat = transMat.Multiply(trans);

                    RsTarget newTarget = null;
                    RsMoveInstruction newMoveInst = null;
                    newTarget = lgTask.CreateTarget(lastMove.ToPoint.RobTarget.ModuleName, transMat,
                        laTargetOriginal.Offset, laTargetOriginal.AngleXYS, lgTargetOriginal.ConfigSetting,
                        CommonData.TARGET_NAME_INDEX_DEPART, targetOrigN.WorkObject);

                    newMoveInst = new RsMoveInstruction(task, property.ApplicationData.Depart.DefinitionName,
                        property.ApplicationData.Depart.TemplateName,
                        property.ApplicationData.Depart.MotionType, newTarget.WorkObject.Name, newTarget.Name,
                        task.ActiveTool.Name);
                    // Each depart move is chained after the previous one, starting from the end
                    // move, so they run in style order after it.
                    path.Instructions.Add(newMoveInst, preInst);

                    preInst = newMoveInst;
                    newTargets.Add(newTarget);
                }

                return laStyle.DepartTargets.Count;
            }

            {
                newTargets = new List<RsTarget>();

                // Default depart: i runs 0, 1, 2 and gives translations (0, 0, -0.01), (0.02, 0,
                // -0.03) and (0.04, 0, -0.05). This mirrors the default approach in x and moves
                // progressively farther from the reference frame's origin.
                var count = 3;
                var distance = 0.01;

                for (var i = 0; i < count; i++)
                {
                    var transVector3 = new Vector3(distance * (i * 2), 0, distance * -(1 + i * 2));
                    var eulerZYX = new Vector3(0, 0, 0);

                    var target = new TargetPosition(transVector3, eulerZYX);

                    var transMat = targetOrigN.ReferenceFrame.GlobalMatrix;
                    var trans = LgTargetMath.Matrix_from_Trans_XYS(target.Translation, target.Orientation);
                    transMat = transMat.Multiply(trans);
                    RsTarget newTarget = null;
                    RsMoveInstruction newMoveInst = null;
                    newTarget = lgTask.CreateTarget(lastMove.ToPoint.RobTarget.ModuleName, transMat,
                        laTargetOriginal.Offset, laTargetOriginal.AngleXYS, lgTargetOriginal.ConfigSetting,
                        CommonData.TARGET_NAME_INDEX_DEPART, targetOrigN.WorkObject);

                    newMoveInst = new RsMoveInstruction(task, property.ApplicationData.Depart.DefinitionName,
                        property.ApplicationData.Depart.TemplateName,
                        property.ApplicationData.Depart.MotionType, newTarget.WorkObject.Name, newTarget.Name,
                        task.ActiveTool.Name);
                    path.Instructions.Add(newMoveInst, preInst);

                    preInst = newMoveInst;
                    newTargets.Add(newTarget);
                }

                return count;
            }
        }

        /// <summary>
        /// Creates one work target from refFrame with the given offset and angles, and stores the
        /// curvature on it for speed tuning. It then inserts a Via-template move after the
        /// instruction at instBeforeIndex, or at the front when the index is negative.
        /// </summary>
        public static RsInstruction AddMachiningInstruction(RsTask task, string moduleName,
            RsPathProcedure path, RsWorkObject wObj, RsToolData toolData, InstTemplates.ApplicationProperty property,
            int instBeforeIndex, Matrix4 refFrame, Vector3 offset, Vector3 angleXYS, Vector3 curvature, Int32 motionType,
            bool isCircTarget,
            RobotConfiguration ConfigSetting, Double force, out List<RsTarget> newTargets)
        {
            newTargets = new List<RsTarget>();
            var lgTask = new LgTask(task);

            RsInstruction preInst;
            if (instBeforeIndex < 0)
            {
                preInst = null;
            }
            else
            {
                preInst = path.Instructions[instBeforeIndex];
            }

            var target = lgTask.CreateTarget(moduleName, refFrame, offset, angleXYS, ConfigSetting,
                CommonData.TARGET_NAME_INDEX_WORK, wObj);
            newTargets.Add(target);
            var lgTarget = new LgTarget(target);
            lgTarget.Curvature = curvature;

            RsMoveInstruction newMoveInst;
            // A circular position that is not itself a circle target becomes a circular move,
            // using the previous move's target as its circle point. This needs a previous
            // instruction, and that instruction is cast to a move.
            if (motionType == CommonData.MOTION_TYPE_CIRCULAR && !isCircTarget && preInst != null)
            {
                var preLgMove = new LgMoveInstruction((RsMoveInstruction) preInst);
                var circTarget = preLgMove.ToPoint;
                newMoveInst = new RsMoveInstruction(task, property.ApplicationData.Via.DefinitionName,
                    property.ApplicationData.Via.TemplateName,
                    target.WorkObject.Name, circTarget.Name, target.Name,
                    toolData.Name);

                // Only in plain Machining is the force written: into argument 3 of the circular
                // form and argument 2 of the linear form. It is formatted with the invariant
                // culture, so a decimal point and not a locale comma reaches the program.
                if (property.RobotProcessType == PpRobotProcess.RobotProcessType.Machining)
                {
                    ModifyInstructionArgument(3, true,
                        force.ToString(CultureInfo.InvariantCulture), newMoveInst);
                }

                path.Instructions.Add(newMoveInst, preInst);
            }
            else
            {
                newMoveInst = new RsMoveInstruction(task, property.ApplicationData.Via.DefinitionName,
                    property.ApplicationData.Via.TemplateName,
                    property.ApplicationData.Via.MotionType,
                    target.WorkObject.Name, target.Name, toolData.Name);

                if (property.RobotProcessType == PpRobotProcess.RobotProcessType.Machining)
                {
                    ModifyInstructionArgument(2, true,
                        force.ToString(CultureInfo.InvariantCulture), newMoveInst);
                }

                path.Instructions.Add(newMoveInst, preInst);
            }

            return newMoveInst;
        }

        /// <summary>
        /// Inserts an FCDeact action after the instruction at instIndex - 1, so the action takes
        /// index instIndex. If the task lacks the FCDeact description, it is first imported from
        /// the Machining folder of the default action directory. The method throws when that file
        /// does not exist or the import fails.
        /// </summary>
        public static RsInstruction AddMachiningFCDeactInstruction(RsTask task,
            RsPathProcedure path, int instIndex)
        {
            var lgTask = new LgTask(task);
            RsInstruction preInst;
            if (instIndex - 1 < 0)
            {
                preInst = null;
            }
            else
            {
                preInst = path.Instructions[instIndex - 1];
            }

            //FCDeact action instruction import
            var actInstFCDeactive = FCDeactInstName;
            if (!task.InstructionDescriptions.Contains(actInstFCDeactive))
            {
                var deactFilePath = AppSettings.cDefaultActionInstructionDirectory + "\\Machining\\FCDeact.xml";
                if (!File.Exists(deactFilePath))
                {
                    throw (new Exception("FCDeact action instruction template missed."));
                }

                var controllerInst = new InstTemplates.ControllerInstructions(task);
                if (!controllerInst.ImportActionInstruction(deactFilePath))
                {
                    throw (new Exception("FCDeact action instruction template import failed."));
                }
            }

            //FCDeact action
            var deactiveInst = new RsActionInstruction(task, actInstFCDeactive, "Default");
            path.Instructions.Add(deactiveInst, preInst);
            return deactiveInst;
        }

        /// <summary>
        /// Inserts FCSpdChgAct after the instruction at instIndex - 1, importing its template first
        /// if needed and throwing on failure. The arguments are filled from fcSpdChgPara before
        /// insertion.
        /// </summary>
        public static RsInstruction AddMachiningFCSpdChgActInstruction(RsTask task,
            RsPathProcedure path, int instIndex, FCSpdChgParameter fcSpdChgPara)
        {
            var lgTask = new LgTask(task);
            RsInstruction preInst;
            if (instIndex - 1 < 0)
            {
                preInst = null;
            }
            else
            {
                preInst = path.Instructions[instIndex - 1];
            }

            //FCSpdChgAct action instruction import
            var actInstFCSpdChgActive = FCSpdChgActInstName;
            if (!task.InstructionDescriptions.Contains(actInstFCSpdChgActive))
            {
                var spdChgActFilePath = AppSettings.cDefaultActionInstructionDirectory + "\\Machining\\FCSpdChgAct.xml";
                if (!File.Exists(spdChgActFilePath))
                {
                    throw (new Exception("FCSpdChgAct action instruction template missed."));
                }

                var controllerInst = new InstTemplates.ControllerInstructions(task);
                if (!controllerInst.ImportActionInstruction(spdChgActFilePath))
                {
                    throw (new Exception("FCSpdChgAct action instruction template import failed."));
                }
            }

            //FCSpdChgAct action
            var spdChgActinst = new RsActionInstruction(task, actInstFCSpdChgActive, "Default");
            ModifyFCSpdChgActivateInstructionArguments(fcSpdChgPara, spdChgActinst);

            path.Instructions.Add(spdChgActinst, preInst);
            return spdChgActinst;
        }

        /// <summary>
        /// Inserts FCSpdChgDeact after the instruction at instIndex - 1, importing the template
        /// first if needed and throwing when it cannot.
        /// </summary>
        public static RsInstruction AddMachiningFCSpdChgDeactActInstruction(RsTask task,
            RsPathProcedure path, int instIndex)
        {
            var lgTask = new LgTask(task);
            RsInstruction preInst;
            if (instIndex - 1 < 0)
            {
                preInst = null;
            }
            else
            {
                preInst = path.Instructions[instIndex - 1];
            }

            //FCSpdChgDeact action instruction import
            var actInstFCSpdChgDeactive = FCSpdChgDeactInstName;
            if (!task.InstructionDescriptions.Contains(actInstFCSpdChgDeactive))
            {
                var spdChgDeactFilePath =
                    AppSettings.cDefaultActionInstructionDirectory + "\\Machining\\FCSpdChgDeact.xml";
                if (!File.Exists(spdChgDeactFilePath))
                {
                    throw (new Exception("FCSpdChgDeact action instruction template missed."));
                }

                var controllerInst = new InstTemplates.ControllerInstructions(task);
                if (!controllerInst.ImportActionInstruction(spdChgDeactFilePath))
                {
                    throw (new Exception("FCSpdChgDeact action instruction template import failed."));
                }
            }

            //FCSpdChgDeact action
            var spdChgDeactinst =
                new RsActionInstruction(task, actInstFCSpdChgDeactive, "Default");
            path.Instructions.Add(spdChgDeactinst, preInst);
            return spdChgDeactinst;
        }

        /// <summary>
        /// Inserts an FCCalib action that names the force-control load data. Unlike the other
        /// force-control helpers, a template that does not exist or fails to import is logged, and
        /// the method returns null instead of throwing.
        /// </summary>
        public static RsInstruction AddMachiningFCCalibInstruction(RsTask task, RsPathProcedure path,
            RsLoadData loadData, int instIndex)
        {
            var lgTask = new LgTask(task);
            RsInstruction preInst;
            if (instIndex - 1 < 0)
            {
                preInst = null;
            }
            else
            {
                preInst = path.Instructions[instIndex - 1];
            }

            //FCCalib action instruction import
            var actInstFCCalib = FCCalibInstName;
            if (!task.InstructionDescriptions.Contains(actInstFCCalib))
            {
                var calibFilePath = AppSettings.cDefaultActionInstructionDirectory + "\\Machining\\FCCalib.xml";
                if (!File.Exists(calibFilePath))
                {
                    MainClass.OutputLog(LogMessageSeverity.Error, "", " Template:" + calibFilePath + " importing failed!");
                    return null;
                }

                var controllerInst = new InstTemplates.ControllerInstructions(task);
                if (!controllerInst.ImportActionInstruction(calibFilePath))
                {
                    MainClass.OutputLog(LogMessageSeverity.Error, "", " Template:" + calibFilePath + " importing failed!");
                    return null;
                }
            }

            RsGenericDataDeclaration fCLoadData = null;

            // FCLoadData holds the load as a loaddata literal built from mass, centre of gravity,
            // axes of moment and inertia, formatted with the invariant culture. Mass 1.5, cog (0,
            // 0, 0.1), aom (1, 0, 0, 0) and inertia (0, 0, 0) give [ 1.5, [0, 0, 0.1], [1, 0, 0,
            // 0], 0, 0, 0].
            if (!task.DataDeclarations.TryGetDataDeclaration("FCLoadData", out var dataDeclaration) ||
                dataDeclaration == null)
            {
                var loadValue = "[ " +
                                loadData.Mass.ToString(CultureInfo.InvariantCulture) + ", [" +
                                loadData.Cog.x.ToString(CultureInfo.InvariantCulture) + ", " +
                                loadData.Cog.y.ToString(CultureInfo.InvariantCulture) + ", " +
                                loadData.Cog.z.ToString(CultureInfo.InvariantCulture) + "], [" +
                                loadData.Aom.q1.ToString(CultureInfo.InvariantCulture) + ", " +
                                loadData.Aom.q2.ToString(CultureInfo.InvariantCulture) + ", " +
                                loadData.Aom.q3.ToString(CultureInfo.InvariantCulture) + ", " +
                                loadData.Aom.q4.ToString(CultureInfo.InvariantCulture) + "], " +
                                loadData.Inertia.x.ToString(CultureInfo.InvariantCulture) + ", " +
                                loadData.Inertia.y.ToString(CultureInfo.InvariantCulture) + ", " +
                                loadData.Inertia.z.ToString(CultureInfo.InvariantCulture) +
                                "]";


                // A new declaration is created as a constant in the task's main module.
                fCLoadData = lgTask.CreateGenericData("loaddata", "FCLoadData", loadValue,
                    RapidStorageType.Constant,
                    lgTask.VcMainModuleName);
            }
            else
            {
                // An existing declaration under this name that is not generic data throws. A
                // generic one is overwritten with the current load and made a synchronized
                // variable in the main module.
                fCLoadData = dataDeclaration as RsGenericDataDeclaration;
                if (fCLoadData == null)
                {
                    throw (new Exception(
                        "The name FCLoadData can not used by user. It's default name for force control loaddata."));
                }


                {
                    var loadValue = "[ " +
                                    loadData.Mass.ToString(CultureInfo.InvariantCulture) + ", [" +
                                    loadData.Cog.x.ToString(CultureInfo.InvariantCulture) + ", " +
                                    loadData.Cog.y.ToString(CultureInfo.InvariantCulture) + ", " +
                                    loadData.Cog.z.ToString(CultureInfo.InvariantCulture) + "], [" +
                                    loadData.Aom.q1.ToString(CultureInfo.InvariantCulture) + ", " +
                                    loadData.Aom.q2.ToString(CultureInfo.InvariantCulture) + ", " +
                                    loadData.Aom.q3.ToString(CultureInfo.InvariantCulture) + ", " +
                                    loadData.Aom.q4.ToString(CultureInfo.InvariantCulture) + "], " +
                                    loadData.Inertia.x.ToString(CultureInfo.InvariantCulture) + ", " +
                                    loadData.Inertia.y.ToString(CultureInfo.InvariantCulture) + ", " +
                                    loadData.Inertia.z.ToString(CultureInfo.InvariantCulture) +
                                    "]";

                    fCLoadData.InitialExpression = loadValue;
                    fCLoadData.ModuleName = lgTask.VcMainModuleName;
                    fCLoadData.StorageType = RapidStorageType.Variable;
                    fCLoadData.Synchronize = true;
                }
            }

            //FCCalib action
            var calibrateInst =
                new RsActionInstruction(task, actInstFCCalib, "Default");
            // Argument 0 of FCCalib receives the load data's name, so FCCalib always refers to
            // FCLoadData.
            ModifyInstructionArgument(0, true, fCLoadData.Name, calibrateInst);
            path.Instructions.Add(calibrateInst, preInst);
            return calibrateInst;
        }

        /// <summary>
        /// Creates the start target with the start name index and records the application property
        /// name on it. It then inserts the Start-template move after the instruction at
        /// instBeforeIndex. In plain Machining, the move's force-control arguments are filled from
        /// fCParam.
        /// </summary>
        public static RsInstruction AddMachiningStartInstruction(RsTask task, string moduleName,
            RsPathProcedure path, RsWorkObject wObj, RsToolData toolData, InstTemplates.ApplicationProperty property,
            int instBeforeIndex, Matrix4 refFrame, Vector3 offset, Vector3 angleXYS, RobotConfiguration ConfigSetting,
            FCParameter fCParam,
            out RsTarget newTarget)
        {
            var lgTask = new LgTask(task);
            RsInstruction preInst;
            if (instBeforeIndex < 0)
            {
                preInst = null;
            }
            else
            {
                preInst = path.Instructions[instBeforeIndex];
            }

            var target = lgTask.CreateTarget(moduleName, refFrame, offset, angleXYS, ConfigSetting,
                CommonData.TARGET_NAME_INDEX_START, wObj);
            newTarget = target;
            var lgTarget = new LgTarget(target);
            lgTarget.StoredApplicationPropertyName = property.Name;

            var newMoveInst = new RsMoveInstruction(task, property.ApplicationData.Start.DefinitionName,
                property.ApplicationData.Start.TemplateName,
                property.ApplicationData.Start.MotionType,
                target.WorkObject.Name, target.Name, toolData.Name);

            if (property.RobotProcessType == PpRobotProcess.RobotProcessType.Machining)
            {
                ModifyFCPressureStartInstructionArguments(fCParam, newMoveInst);
            }

            path.Instructions.Add(newMoveInst, preInst);
            return newMoveInst;
        }

        /// <summary>
        /// Creates the end target with the end name index and inserts the End-template move after
        /// the instruction at instBeforeIndex. In plain Machining, ForceChange and ZeroContactValue
        /// are written into its arguments.
        /// </summary>
        public static RsInstruction AddMachiningEndInstruction(RsTask task, string moduleName,
            RsPathProcedure path, RsWorkObject wObj, RsToolData toolData, InstTemplates.ApplicationProperty property,
            int instBeforeIndex, Matrix4 refFrame, Vector3 offset, Vector3 angleXYS, RobotConfiguration ConfigSetting,
            FCParameter fCParam,
            out RsTarget newTarget)
        {
            var lgTask = new LgTask(task);
            RsInstruction preInst;
            if (instBeforeIndex < 0)
            {
                preInst = null;
            }
            else
            {
                preInst = path.Instructions[instBeforeIndex];
            }

            var target = lgTask.CreateTarget(moduleName, refFrame, offset, angleXYS, ConfigSetting,
                CommonData.TARGET_NAME_INDEX_END, wObj);
            newTarget = target;

            var newMoveInst = new RsMoveInstruction(task, property.ApplicationData.End.DefinitionName,
                property.ApplicationData.End.TemplateName,
                property.ApplicationData.End.MotionType,
                target.WorkObject.Name, target.Name, toolData.Name);

            if (property.RobotProcessType == PpRobotProcess.RobotProcessType.Machining)
            {
                ModifyFCPressureEndInstructionArguments(fCParam, newMoveInst);
            }

            path.Instructions.Add(newMoveInst, preInst);
            return newMoveInst;
        }

        /// <summary>
        /// Inserts an ActUnit action whose argument 0 is unitName, after the instruction at
        /// instIndex - 1 (at the front when instIndex is 0).
        /// </summary>
        public static RsInstruction AddMachiningUnitActInstruction(RsTask task,
            RsPathProcedure path, int instIndex, string unitName)
        {
            var lgTask = new LgTask(task);
            RsInstruction preInst;
            if (instIndex - 1 < 0)
            {
                preInst = null;
            }
            else
            {
                preInst = path.Instructions[instIndex - 1];
            }

            var actInst = lgTask.CreateActionInstruction(
                new PpActionInstructionTemplate(
                    "ActUnit",
                    "Default"));

            ModifyInstructionArgument(0, true, unitName, actInst);
            path.Instructions.Add(actInst, preInst);
            return actInst;
        }

        /// <summary>
        /// Inserts a DeactUnit action whose argument 0 is unitName, after the instruction at
        /// instIndex - 1.
        /// </summary>
        public static RsInstruction AddMachiningUnitDeactInstruction(RsTask task,
            RsPathProcedure path, int instIndex, string unitName)
        {
            var lgTask = new LgTask(task);
            RsInstruction preInst;
            if (instIndex - 1 < 0)
            {
                preInst = null;
            }
            else
            {
                preInst = path.Instructions[instIndex - 1];
            }

            var actInst = lgTask.CreateActionInstruction(
                new PpActionInstructionTemplate(
                    "DeactUnit",
                    "Default"));

            ModifyInstructionArgument(0, true, unitName, actInst);
            path.Instructions.Add(actInst, preInst);
            return actInst;
        }

        /// <summary>
        /// Gives every work move in every path a speed. The speed is fixed, or it is interpolated
        /// linearly between minSpeed and maxSpeed by where the target's curvature length falls
        /// between the smallest and largest found. It reads the curvature that
        /// AddMachiningInstruction stored on work targets and creates speed data on demand. The
        /// task is taken from the first path, so paths must not be empty.
        /// </summary>
        public static void AdjustProcViaPointSpeedInPath(RsPathProcedure[] paths, double minSpeed, double maxSpeed,
            bool reverseOptimizedSpeed)
        {
            var lgTask = new LgTask((paths[0].Parent as RsTask));

            // toLargestCurvature keeps the largest curvature length over all work moves. tolargest
            // keeps the smallest, except that a zero-length value counts as unset and is replaced
            // by the next work point's curvature.
            var toLargestCurvature = new Vector3(0, 0, 0);
            var tolargest = new Vector3(0, 0, 0);

            //find the max and min curvature
            foreach (var path in paths)
            {
                for (var insIndex = 0; insIndex < path.Instructions.Count; insIndex++)
                {
                    if (path.Instructions[insIndex] is RsMoveInstruction)
                    {
                        var mi = new LgMoveInstruction(path.Instructions[insIndex] as RsMoveInstruction);

                        if (mi != null && mi.ToPoint != null)
                        {
                            if (mi.InstructionType == CommonData.TARGET_NAME_INDEX_WORK)
                            {
                                var pd = new LgTarget(mi.ToPoint);
                                if (toLargestCurvature.Length() < pd.Curvature.Length())
                                {
                                    toLargestCurvature = pd.Curvature;
                                }

                                if (tolargest.Length() <= 0)
                                {
                                    tolargest = pd.Curvature;
                                }

                                if (tolargest.Length() > pd.Curvature.Length())
                                {
                                    tolargest = pd.Curvature;
                                }
                            }
                        }
                    }
                }
            }

            //adjust, fixed speed or a speed based on curevature
            var deltaCurvature = toLargestCurvature.Length() - tolargest.Length();
            // A fixed minSpeed is used when the speed band is under 10, when no curvature was
            // found, or when all curvatures are practically equal. For example, min 100 and max
            // 105 give every work move the speed v100.
            if (maxSpeed < minSpeed + 10 || toLargestCurvature.Length() <= 0 || deltaCurvature < 0.000001)
            {
                foreach (var path in paths)
                {
                    for (var insIndex = 0; insIndex < path.Instructions.Count; insIndex++)
                    {
                        if (path.Instructions[insIndex] is RsMoveInstruction)
                        {
                            var mi = new LgMoveInstruction(path.Instructions[insIndex] as RsMoveInstruction);

                            if (mi != null && mi.ToPoint != null)
                            {
                                if (mi.InstructionType == CommonData.TARGET_NAME_INDEX_WORK)
                                {
                                    var desiredSpeed = minSpeed;
                                    var desiredSpeedName = "v" + desiredSpeed.ToString(CultureInfo.InvariantCulture);

                                    // Speed data named v plus the value is created only when
                                    // neither the list checked by IsSpeedInVC nor the task's
                                    // declarations already hold that name. Its first field is the
                                    // speed and the other three fields are fixed.
                                    if (!lgTask.IsSpeedInVC(desiredSpeedName) &&
                                        !lgTask.Task.DataDeclarations.Contains(desiredSpeedName))
                                    {
                                        var speedValue = "[" + desiredSpeed.ToString(CultureInfo.InvariantCulture) +
                                                         ",500,5000,1000]";
                                        lgTask.CreateGenericData("speed", desiredSpeedName,
                                            speedValue, RapidStorageType.Variable,
                                            lgTask.VcMainModuleName);
                                    }

                                    mi.SetArgumentValueByArgName("speed", desiredSpeedName);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var path in paths)
                {
                    for (var insIndex = 0; insIndex < path.Instructions.Count; insIndex++)
                    {
                        if (path.Instructions[insIndex] is RsMoveInstruction)
                        {
                            var mi = new LgMoveInstruction(path.Instructions[insIndex] as RsMoveInstruction);

                            if (mi != null && mi.ToPoint != null)
                            {
                                if (mi.InstructionType == CommonData.TARGET_NAME_INDEX_WORK)
                                {
                                    var pd = new LgTarget(mi.ToPoint);
                                    double computSpeed = 0;
                                    // Example: min 100, max 300, smallest curvature 0.01, largest
                                    // 0.05, point 0.035. The ratio is 0.025 / 0.04 = 0.625, giving
                                    // 225 normally, or 300 − 125 = 175 with reverseOptimizedSpeed.
                                    // The reverse mode therefore slows down as curvature grows.
                                    if (reverseOptimizedSpeed)
                                    {
                                        computSpeed = maxSpeed -
                                                      (maxSpeed - minSpeed) *
                                                      ((pd.Curvature.Length() - tolargest.Length()) /
                                                       deltaCurvature);
                                    }
                                    else
                                    {
                                        computSpeed = minSpeed +
                                                      (maxSpeed - minSpeed) *
                                                      ((pd.Curvature.Length() - tolargest.Length()) /
                                                       deltaCurvature);
                                    }

                                    // Rounded, then cut down to a multiple of 10: 225 becomes 220
                                    // and the move gets v220. This keeps the number of speed
                                    // declarations small.
                                    computSpeed = System.Math.Round(computSpeed, 0);
                                    computSpeed = computSpeed - computSpeed % 10;
                                    var desiredSpeedName = "v" + computSpeed.ToString(CultureInfo.InvariantCulture);

                                    if (!lgTask.IsSpeedInVC(desiredSpeedName) &&
                                        !lgTask.Task.DataDeclarations.Contains(desiredSpeedName))
                                    {
                                        var speedValue = "[" + computSpeed.ToString(CultureInfo.InvariantCulture) +
                                                         ",500,5000,1000]";
                                        lgTask.CreateGenericData("speed", desiredSpeedName,
                                            speedValue, RapidStorageType.Variable,
                                            lgTask.VcMainModuleName);
                                    }

                                    mi.SetArgumentValueByArgName("speed", desiredSpeedName);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks only the first target. If its Z axis is more than 90° from the best TCP Z axis at
        /// its location (120°, for example), π is added to the x angle of every target, turning the
        /// whole set around together.
        /// </summary>
        public static void AdjustTargetZAxisForSideTool(List<RsTarget> targets, Matrix4 robotGlobalFrame,
            Matrix4 homePositionTCP)
        {
            var target = targets[0];
            var targetMatrix = target.Transform.GlobalMatrix;
            var location = targetMatrix.Translation;
            var targetZAxis = new Vector3(target.Transform.GlobalMatrix.z); //target Z Axis

            Matrix4 bestTCP;
            CaculateBestTCPFrame(location, robotGlobalFrame, homePositionTCP, out bestTCP);

            var bestZAxis = new Vector3(bestTCP.z);//best tcp z axis

            var angle = targetZAxis.Angle(bestZAxis);
            if (angle > System.Math.PI / 2) //residual angle between tcp z-axis and target z-axis,if angle is large than 90 ,we need turn around
            {
                foreach (var tmpTarget in targets)
                {
                    var tmpLgTarget = new LgTarget(tmpTarget);
                    var allXYS = tmpLgTarget.AngleXYS;
                    allXYS.x = allXYS.x + System.Math.PI;
                    tmpLgTarget.SetAngleXYS(allXYS);
                }
            }
        }

        /// <summary>
        /// For each target, replaces its global matrix with the best TCP frame at its location,
        /// rotated so that frame's Z axis matches the target's Z axis. The spin about Z therefore
        /// comes from the best TCP frame and not from the original target.
        /// </summary>
        public static void AdjustTargetSpinAngle(List<RsTarget> targets, Matrix4 robotGlobalFrame,
            Matrix4 homePositionTCP)
        {
            foreach (var target in targets)
            {
                var location = target.Transform.GlobalMatrix.Translation;
                Matrix4 bestTCP;
                CaculateBestTCPFrame(location, robotGlobalFrame, homePositionTCP, out bestTCP);

                var bestZAxis = new Vector3(bestTCP.z);//best tcp z axis
                var targetCoord = new Vector3(target.Transform.GlobalMatrix.z);//target z axis 
                var spinAngle = bestZAxis.Angle(targetCoord);//residual angle between tcp z-axis and target z-axis

                var spinRotateAxis = bestZAxis.Cross(targetCoord);

                // With no residual angle, the best frame is used unchanged. At 180° the cross
                // product vanishes, so the frame is turned by π about its own Y axis. Otherwise it
                // is rotated about the normalised cross axis, with the sign chosen by
                // CaculateSign.
                if (!Globals.AlmostEquals(spinAngle, 0))
                {
                    if (Globals.AlmostEquals(spinAngle, System.Math.PI))
                    {
                        spinRotateAxis = new Vector3(bestTCP.y);
                        spinRotateAxis.Normalize();
                        bestTCP.Rotate(bestTCP.Translation, spinRotateAxis, System.Math.PI);
                    }
                    else
                    {
                        spinRotateAxis.Normalize();
                        if (!(MathCommon.CaculateSign(bestZAxis, targetCoord, spinRotateAxis)))
                        {
                            spinAngle *= -1;
                        }

                        bestTCP.Rotate(bestTCP.Translation, spinRotateAxis, spinAngle);
                    }
                }
                //set new matrix to current target
                target.Transform.GlobalMatrix = bestTCP;

                var trager = new LgTarget(target);
                // The configuration is reset after the frame change, since the previous
                // configuration belonged to the old orientation.
                trager.SetConfiguration(new ConfigurationData(), new RobotConfiguration(),
                    default(ConfigurationStatus));//this is for the robot can't Inverse Position of the target
            }
        }

        /// <summary>
        /// Spreads the spin (z angle) of the targets over a working range centred on
        /// availableMidWorkingPoint, in proportion to the distance travelled along the targets. It
        /// builds the spin angles for both sweep directions and keeps the one whose derived frames
        /// travel the shorter total distance. Targets at or above -0.01 in their x angle use
        /// -angle, and the others use -angle - π.
        /// </summary>
        public static void AdjustTargetSpinAngleByTargetLocation(List<RsTarget> targets,
            Matrix4 robotGlobalFrame, Matrix4 homePositionTool0, Matrix4 homePositionTCP,
            bool robotHoldTool, double availableMidWorkingPoint, double availableWorkingRange)
        {
            // A negative working range is used by its magnitude.
            if (availableWorkingRange < 0)
            {
                availableWorkingRange = availableWorkingRange * -1;
            }

            foreach (var tmpTarget in targets)
            {
                var tmpLgTarget = new LgTarget(tmpTarget);
                // Configurations are cleared first because every branch below changes target
                // angles.
                tmpLgTarget.SetConfiguration(new ConfigurationData(), new RobotConfiguration(),
                    default(ConfigurationStatus));//this is for the robot can't Inverse Position of the target
            }

            // With a zero range, every target's z angle becomes 0 or π depending on the sign of
            // its x angle, and only the z component is written.
            if (availableWorkingRange == 0)
            {
                foreach (var tmpTarget in targets)
                {
                    var tmpLgTarget = new LgTarget(tmpTarget);

                    if (tmpLgTarget.AngleXYS.x >= -0.01)
                    {
                        tmpLgTarget.SetAngleXYS(new Vector3(0, 0, 0),
                            new[] {false, false, true});
                    }
                    else
                    {
                        tmpLgTarget.SetAngleXYS(new Vector3(0, 0, System.Math.PI),
                            new[] {false, false, true});
                    }
                }

                return;
            }

            // The two ends of the working range, wrapped together so the left end lies within [-π,
            // π]. Example: mid 3.0 and range 1 give left 3.5 and right 2.5, shifted by 2π to about
            // -2.78 and -3.78. Only the left end is guaranteed to fall inside the interval.
            var leftMidWorkingAngle = availableMidWorkingPoint + availableWorkingRange / 2;
            var rightMidWorkingAngle = availableMidWorkingPoint - availableWorkingRange / 2;

            while (leftMidWorkingAngle < (-System.Math.PI) || leftMidWorkingAngle > System.Math.PI)
            {
                if (leftMidWorkingAngle < (-System.Math.PI))
                {
                    leftMidWorkingAngle = leftMidWorkingAngle + 2 * System.Math.PI;
                    rightMidWorkingAngle = rightMidWorkingAngle + 2 * System.Math.PI;
                }
                else
                {
                    leftMidWorkingAngle = leftMidWorkingAngle - 2 * System.Math.PI;
                    rightMidWorkingAngle = rightMidWorkingAngle - 2 * System.Math.PI;
                }
            }

            //only one targets paras changed by availableMidWorkingPoint
            if (targets.Count == 1)
            {
                var target = targets[0];
                var laTarget = new LgTargetMath(target);
                var xys = laTarget.AngleXYS;
                var midWorkingAngle = availableMidWorkingPoint;
                if (xys.x >= -0.01)
                {
                    xys.z = -midWorkingAngle;
                }
                else
                {
                    xys.z = -midWorkingAngle - System.Math.PI;
                }

                laTarget.SetAngleXYS(xys);
                laTarget.UpdateTarget(ref target);
                return;
            }

            //capcity the angle by the dinstance of targets
            var targetDistanceFromStart = new List<double>();
            // Cumulative path length up to each target. For example, targets 10 apart give 0, 10,
            // 20, and each target's share of the range is its value divided by the last one.
            for (var i = 0; i < targets.Count; i++)
            {
                var target = targets[i];
                var distance = 0.0;
                if (i > 0)
                {
                    var tragetMatFrame = target.ReferenceFrame.GlobalMatrix;
                    var targetPos = tragetMatFrame.Translation;
                    var targetPreMatFrame = targets[i - 1].ReferenceFrame.GlobalMatrix;
                    distance = targetPos.Distance(targetPreMatFrame.Translation);
                }

                if (i == 0)
                {
                    targetDistanceFromStart.Add(distance);
                }
                else
                {
                    targetDistanceFromStart.Add(distance + targetDistanceFromStart[i - 1]);
                }
            }

            var reverseTargetFringe = new List<double>();

            var ls = 0.0;
            var preReverse = Matrix4.Identity;
            // First candidate: the angle sweeps from the right end to the left end. With mid 0,
            // range π/2 and cumulative lengths 0, 10, 20, the end angles are -π/4, 0 and π/4, so z
            // becomes π/4, 0 and -π/4 for targets whose x angle is not negative.
            for (var i = 0; i < targets.Count; i++)
            {
                var target = targets[i];
                var laTarget = new LgTargetMath(target);
                var xys = laTarget.AngleXYS;
                var endAngle = rightMidWorkingAngle + targetDistanceFromStart[i] /
                               targetDistanceFromStart[targetDistanceFromStart.Count - 1] * availableWorkingRange;
                

                if (xys.x >= -0.01)
                {
                    reverseTargetFringe.Add(-endAngle);
                    xys.z = -endAngle;
                }
                else
                {
                    reverseTargetFringe.Add(-endAngle - System.Math.PI);
                    xys.z = -endAngle - System.Math.PI;
                }

                laTarget.SetAngleXYS(xys);
                Matrix4 sholdReverseTargetFrame;
                // Each candidate target is turned into a frame using the home TCP and tool0 poses.
                // The formula depends on whether the robot holds the tool or the workobject, and
                // ls sums the distances between consecutive frames. These loops only compute;
                // targets are not updated here.
                if (robotHoldTool)
                {
                    var toolFrame = homePositionTCP.Multiply(homePositionTool0.Inverse());
                    sholdReverseTargetFrame = toolFrame.Inverse().Multiply(laTarget.TargetMatrix);
                }
                else
                {
                    var wobjFrame = laTarget.TargetMatrix
                        .Multiply(homePositionTool0.Inverse())
                        .Inverse().Multiply(homePositionTCP);
                    sholdReverseTargetFrame = wobjFrame;
                }

                if (i > 0)
                {
                    ls = ls + preReverse.Translation.Distance(sholdReverseTargetFrame.Translation);
                }


                preReverse = sholdReverseTargetFrame;
            }

            var rightReverseTargetFringe = new List<double>();

            var lr = 0.0;
            preReverse = Matrix4.Identity;
            // Second candidate: the angle sweeps from the left end to the right end, and lr sums
            // the distances between the frames this loop builds.
            for (var i = 0; i < targets.Count; i++)
            {
                var target = targets[i];
                var laTarget = new LgTargetMath(target);
                var xys = laTarget.AngleXYS;
                var endAngle = leftMidWorkingAngle -
                               targetDistanceFromStart[i] / targetDistanceFromStart[targetDistanceFromStart.Count - 1] *
                               availableWorkingRange;

                if (xys.x >= -0.01)
                {
                    rightReverseTargetFringe.Add(-endAngle);
                    xys.z = -endAngle;
                }
                else
                {
                    rightReverseTargetFringe.Add(-endAngle - System.Math.PI);
                    xys.z = -endAngle - System.Math.PI;
                }

                laTarget.SetAngleXYS(xys);
                Matrix4 rReverseTargetFrame;
                if (robotHoldTool)
                {
                    var toolFrame = homePositionTCP.Multiply(homePositionTool0.Inverse());
                    rReverseTargetFrame = toolFrame.Inverse().Multiply(laTarget.TargetMatrix);
                }
                else
                {
                    var wobjFrame = laTarget.TargetMatrix.Multiply(homePositionTool0.Inverse())
                        .Inverse().Multiply(homePositionTCP);
                    rReverseTargetFrame = wobjFrame;
                }

                if (i > 0)
                {
                    lr = lr + preReverse.Translation.Distance(rReverseTargetFrame.Translation);
                }


                preReverse = rReverseTargetFrame;
            }

            //Choose the best way to do rotation
            if (ls >= lr)
            {
                for (var i = 0; i < targets.Count; i++)
                {
                    var target = targets[i];
                    var laTarget = new LgTargetMath(target);
                    var xys = laTarget.AngleXYS;
                    xys.z = rightReverseTargetFringe[i];
                    laTarget.SetAngleXYS(xys);
                    laTarget.UpdateTarget(ref target);
                }
            }
            else
            {
                for (var i = 0; i < targets.Count; i++)
                {
                    var target = targets[i];
                    var laTarget = new LgTargetMath(target);
                    var xys = laTarget.AngleXYS;
                    xys.z = reverseTargetFringe[i];
                    laTarget.SetAngleXYS(xys);
                    laTarget.UpdateTarget(ref target);
                }
            }
        }

        /// <summary>
        /// Finds the frame the home TCP would take if turned about the robot base Z axis and then
        /// tilted, so that it points at the target location. The work is done in base coordinates,
        /// and the result is translated to the target and returned in global coordinates.
        /// </summary>
        private static void CaculateBestTCPFrame(Vector3 targetLocation, Matrix4 robotGlobalFrame,
            Matrix4 homePositionTCP, out Matrix4 bestTCP)
        {
            targetLocation = targetLocation.TransformPoint(Matrix4.Identity, robotGlobalFrame);
            homePositionTCP = robotGlobalFrame.Inverse().Multiply(homePositionTCP);

            var toolLocation = homePositionTCP.Translation;
            // A home TCP on the base Z axis has no horizontal direction to measure from, so x is
            // set to 1 to give it one.
            if (toolLocation.x == 0 && toolLocation.y == 0)//target on tcp z-axis
            {
                toolLocation.x = 1;
            }

            var vectorToPosition = targetLocation;

            var rotateZAxis = 0.0;
            var rotateYAxis = 0.0;

            Vector3 zAxis = new Vector3(0, 0, 1);
            var yAxis = Vector3.ZVector.Cross(vectorToPosition);
            zAxis.Normalize();
            yAxis.Normalize();

            // For a target on the base Z axis, only a tilt of ±90° about Y is used, chosen by
            // whether the target is above or below the home TCP. At equal height there is no
            // rotation.
            if ((targetLocation.x == 0 && targetLocation.y == 0) || (toolLocation.x == 0 && toolLocation.y == 0))
            {
                yAxis = Vector3.YVector;
                if (targetLocation.z > homePositionTCP.Translation.z)
                {
                    rotateYAxis = (-1) * (System.Math.PI / 2);
                }
                else if (targetLocation.z < homePositionTCP.Translation.z)
                {
                    rotateYAxis = System.Math.PI / 2;
                }
            }
            else
            {
                //Y and Z (Spin)
                var horizontalVectorTool = new Vector3(toolLocation.x, toolLocation.y, 0);
                var horizontalVectorTarget = new Vector3(vectorToPosition.x, vectorToPosition.y, 0);
                // rotateZAxis is the angle between the horizontal directions of the tool and the
                // target, with its sign from CaculateSign about the base Z axis. Tool (1, 0) and
                // target (0, 2) give a magnitude of 90°.
                rotateZAxis = horizontalVectorTool.Angle(horizontalVectorTarget);
                if (!MathCommon.CaculateSign(horizontalVectorTool, horizontalVectorTarget, zAxis))
                {
                    rotateZAxis *= -1;
                }

                var zRotateHomeFrame = new Matrix4(toolLocation);
                zRotateHomeFrame.Rotate(new Vector3(0, 0, 0), zAxis, rotateZAxis);
                var rotatetoolLocation = zRotateHomeFrame.Translation;
                // After turning the tool location by rotateZAxis, rotateYAxis is the angle from it
                // to the target vector. Its sign comes from CaculateSign about Z × target, the
                // axis perpendicular to the vertical plane through the target.
                rotateYAxis = rotatetoolLocation.Angle(vectorToPosition);

                if (!MathCommon.CaculateSign(rotatetoolLocation, vectorToPosition, yAxis))
                {
                    rotateYAxis *= -1;
                }
            }


            // The home TCP orientation is rotated about the base origin by both angles, moved onto
            // the target, and brought back to global with the robot frame.
            bestTCP = homePositionTCP;
            bestTCP.Rotate(new Vector3(0, 0, 0), zAxis, rotateZAxis);
            bestTCP.Rotate(new Vector3(0, 0, 0), yAxis, rotateYAxis);
            bestTCP.Translation = targetLocation;
            bestTCP = robotGlobalFrame.Multiply(bestTCP);
        }

        /// <summary>
        /// Returns the station targets of the first and last move instructions in the path, found
        /// through their robtarget names. Either output stays null when the path has no move or the
        /// name matches no target.
        /// </summary>
        private static void FindFirstAndLastTargetInPath(
            RsPathProcedure path, out RsTarget startTarget, out RsTarget endTarget)
        {
            var activeTask = path.Parent as RsTask;
            LgMoveInstruction firstMove = null;
            LgMoveInstruction lastMove = null;
            foreach (var tInst in path.Instructions)
            {
                if (tInst is RsMoveInstruction)
                {
                    if (firstMove == null)
                        firstMove = new LgMoveInstruction((RsMoveInstruction) tInst);
                    lastMove = new LgMoveInstruction((RsMoveInstruction) tInst);
                }
            }

            startTarget = null;
            endTarget = null;

            if (firstMove != null)
            {
                var robTarget = firstMove.ToPoint.RobTarget.Name;
                if (!string.IsNullOrEmpty(robTarget))
                {
                    var targets = activeTask.FindTargetsByRobTarget(robTarget);
                    if (targets.Length > 0)
                        startTarget = targets[0];
                }
            }

            if (lastMove != null)
            {
                var robTarget = lastMove.ToPoint.RobTarget.Name;
                if (!string.IsNullOrEmpty(robTarget))
                {
                    var targets = activeTask.FindTargetsByRobTarget(robTarget);
                    if (targets.Length > 0)
                        endTarget = targets[0];
                }
            }
        }

        /// <summary>
        /// Joins consecutive paths by the chosen style. Sweeping and Clipping only reverse path
        /// directions. The mini-clipping styles also strip the approach and depart moves between
        /// paths, and the variant without lifting also merges force control across paths. An empty
        /// list is returned unchanged; any other style value does nothing.
        /// </summary>
        public static void ApplyPathConnectionType(ref List<RsPathProcedure> paths,
            PathConnectionType pathConnectionType)
        {
            if (paths.Count <= 0)
                return;
            var activeTask = paths[0].Parent as RsTask;
            var lgTask = new LgTask(activeTask);
            switch (pathConnectionType)
            {
                case PathConnectionType.Sweeping:
                    AdjustPathsDirectionSweeping(ref paths);
                    break;
                case PathConnectionType.Clipping:
                    AdjustPathsDirectionClipping(ref paths);
                    break;
                case PathConnectionType.MiniClipping:
                    AdjustPathsDirectionClipping(ref paths);
                    RemoveExtraTargetAsMiniClipping(ref paths);
                    break;
                case PathConnectionType.MiniClippingWithoutLifting:
                    AdjustPathsDirectionClipping(ref paths);
                    RemoveExtraTargetAsMiniClippingWithoutLifting(ref paths);
                    break;
            }
        }

        /// <summary>
        /// Reverses a path when its end lies closer to the previous path's start than its own start
        /// does. Example: previous start (0,0,0), current start (100,0,0), current end (0,10,0); 10
        /// &lt; 100, so the current path is reversed and begins near where the previous one began.
        /// </summary>
        public static void AdjustPathsDirectionSweeping(
            ref List<RsPathProcedure> paths)
        {
            if (paths.Count <= 0)
                return;
            var activeTask = paths[0].Parent as RsTask;
            RsPathProcedure prePath = null;
            foreach (var path in paths)
            {
                var curPath = path;
                if (prePath != null)
                {
                    // The previous path is read again after any reversal of its own, so each
                    // decision uses the order already chosen for the path before it.
                    FindFirstAndLastTargetInPath(prePath, out var preStartTarget, out _);

                    var preStartMat = preStartTarget.Transform.GlobalMatrix;
                    var preStart = preStartMat.Translation;

                    FindFirstAndLastTargetInPath(curPath, out var curStartTarget, out var curEndTarget);
                    var curStartMat = curStartTarget.Transform.GlobalMatrix;
                    var curStart = curStartMat.Translation;

                    var curEnd = curEndTarget.Transform.GlobalMatrix.Translation;
                    if (preStart.Distance(curEnd) < preStart.Distance(curStart))
                    {
                        var lgPath = new LgPath(curPath);
                        lgPath.ReversePath();
                    }
                }

                prePath = curPath;
            }
        }

        /// <summary>
        /// Reverses a path when its end lies closer to the previous path's end than its own start
        /// does, so each path begins near where the previous one finished. The decisions chain,
        /// because a reversed path's new end is what the next path is compared against.
        /// </summary>
        public static void AdjustPathsDirectionClipping(
            ref List<RsPathProcedure> paths)
        {
            if (paths.Count <= 0)
                return;
            var activeTask = paths[0].Parent as RsTask;
            RsPathProcedure prePath = null;
            foreach (var path in paths)
            {
                var curPath = path;
                if (prePath != null)
                {
                    FindFirstAndLastTargetInPath(prePath, out var preStartTarget, out var preEndTarget);

                    var preEndMat = preEndTarget.Transform.GlobalMatrix;//Path order change, end target -> start target

                    var preEnd = preEndMat.Translation;

                    FindFirstAndLastTargetInPath(curPath, out var curStartTarget, out var curEndTarget);
                    var curStartMat = curStartTarget.Transform.GlobalMatrix;
                    var curStart = curStartMat.Translation;

                    var curEnd = curEndTarget.Transform.GlobalMatrix.Translation;
                    if (preEnd.Distance(curEnd) < preEnd.Distance(curStart))
                    {
                        var lgPath = new LgPath(curPath);
                        lgPath.ReversePath();
                    }
                }

                prePath = curPath;
            }
        }

        /// <summary>
        /// Removes approach moves from every path but the first and depart moves from every path
        /// but the last, so paths link directly. It reads paths[0], so the list must not be empty;
        /// ApplyPathConnectionType checks this before calling.
        /// </summary>
        public static void RemoveExtraTargetAsMiniClipping(
            ref List<RsPathProcedure> paths)
        {
            var activeTask = paths[0].Parent as RsTask;
            var lgTask = new LgTask(activeTask);
            for (var i = 0; i < paths.Count; i++)
            {
                var path = paths[i];
                var insts = path.Instructions.ToArray();
                // The loop walks a copied array, so removing instructions from the live list does
                // not disturb it.
                foreach (var inst in insts)
                {
                    if (inst is RsMoveInstruction)
                    {
                        var lgMove = new LgMoveInstruction((inst as RsMoveInstruction));
                        if (lgMove.InstructionType == CommonData.TARGET_NAME_INDEX_APPROACH)
                        {
                            if (i > 0)
                            {
                                var jointNames = new List<string>();
                                var cirjNames = new List<string>();
                                if (lgMove.HasJointPos)
                                {
                                    jointNames.Add(lgMove.JointPosName);
                                }

                                if (lgMove.HasCircPoint)
                                {
                                    cirjNames.Add(lgMove.CircPointName);
                                }

                                if (lgMove.HasViaPoint)
                                {
                                    cirjNames.Add(lgMove.ViaPointName);
                                }

                                if (lgMove.HasToPoint)
                                {
                                    cirjNames.Add(lgMove.ToPointName);
                                }

                                // The move is removed first, so IsTargetInUse no longer counts it.
                                // Its joint, circle, via and to targets are deleted only when no
                                // other instruction still uses them.
                                path.Instructions.Remove(inst);
                                foreach (var tmpName in jointNames)
                                {
                                    if (!lgTask.IsTargetInUse(tmpName))
                                    {
                                        lgTask.RemoveJointTarget(tmpName);
                                    }
                                }

                                foreach (var tmpName in cirjNames)
                                {
                                    if (!lgTask.IsTargetInUse(tmpName))
                                    {
                                        lgTask.RemoveTarget(tmpName);
                                    }
                                }
                            }
                        }
                        else if (lgMove.InstructionType == CommonData.TARGET_NAME_INDEX_DEPART)
                        {
                            {
                                if (i < paths.Count - 1)
                                {
                                    var jointNames = new List<string>();
                                    var cirjNames = new List<string>();
                                    if (lgMove.HasJointPos)
                                    {
                                        jointNames.Add(lgMove.JointPosName);
                                    }

                                    if (lgMove.HasCircPoint)
                                    {
                                        cirjNames.Add(lgMove.CircPointName);
                                    }

                                    if (lgMove.HasViaPoint)
                                    {
                                        cirjNames.Add(lgMove.ViaPointName);
                                    }

                                    if (lgMove.HasToPoint)
                                    {
                                        cirjNames.Add(lgMove.ToPointName);
                                    }

                                    path.Instructions.Remove(inst);
                                    foreach (var tmpName in jointNames)
                                    {
                                        if (!lgTask.IsTargetInUse(tmpName))
                                        {
                                            lgTask.RemoveJointTarget(tmpName);
                                        }
                                    }

                                    foreach (var tmpName in cirjNames)
                                    {
                                        if (!lgTask.IsTargetInUse(tmpName))
                                        {
                                            lgTask.RemoveTarget(tmpName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //Do not need to go back to initial position and cancel force control now.
        public static void RemoveExtraTargetAsMiniClippingWithoutLifting(
            ref List<RsPathProcedure> paths)
        {
            // Joins paths into one force-controlled sequence. Inner approach and depart moves are
            // removed, End moves and inner speed-change actions are removed, and the last work
            // move of each path is retyped as its End. One FCSpdChgDeact is then added before the
            // end of the last path. It reads paths[0], so the list must not be empty.
            var activeTask = paths[0].Parent as RsTask;
            var lgTask = new LgTask(activeTask);
            // isRemovedSpdChgAction is set when any path, the first included, contains an
            // FCSpdChgAct. It decides whether a deactivation is added to the last path at the end.
            var isRemovedSpdChgAction = false;
            for (var i = 0; i < paths.Count; i++)
            {
                var path = paths[i];
                var insts = path.Instructions.ToArray();
                foreach (var inst in insts)
                {
                    if (inst is RsMoveInstruction)
                    {
                        var lgMove = new LgMoveInstruction((inst as RsMoveInstruction));
                        if (lgMove.InstructionType == CommonData.TARGET_NAME_INDEX_APPROACH)
                        {
                            if (i > 0)
                            {
                                var jointNames = new List<string>();
                                var cirjNames = new List<string>();
                                if (lgMove.HasJointPos)
                                {
                                    jointNames.Add(lgMove.JointPosName);
                                }

                                if (lgMove.HasCircPoint)
                                {
                                    cirjNames.Add(lgMove.CircPointName);
                                }

                                if (lgMove.HasViaPoint)
                                {
                                    cirjNames.Add(lgMove.ViaPointName);
                                }

                                if (lgMove.HasToPoint)
                                {
                                    cirjNames.Add(lgMove.ToPointName);
                                }

                                path.Instructions.Remove(inst);
                                foreach (var tmpName in jointNames)
                                {
                                    if (!lgTask.IsTargetInUse(tmpName))
                                    {
                                        lgTask.RemoveJointTarget(tmpName);
                                    }
                                }

                                foreach (var tmpName in cirjNames)
                                {
                                    if (!lgTask.IsTargetInUse(tmpName))
                                    {
                                        lgTask.RemoveTarget(tmpName);
                                    }
                                }
                            }
                        }
                        else if (lgMove.InstructionType == CommonData.TARGET_NAME_INDEX_DEPART)
                        {
                            {
                                if (i < paths.Count - 1)
                                {
                                    var jointNames = new List<string>();
                                    var cirjNames = new List<string>();
                                    if (lgMove.HasJointPos)
                                    {
                                        jointNames.Add(lgMove.JointPosName);
                                    }

                                    if (lgMove.HasCircPoint)
                                    {
                                        cirjNames.Add(lgMove.CircPointName);
                                    }

                                    if (lgMove.HasViaPoint)
                                    {
                                        cirjNames.Add(lgMove.ViaPointName);
                                    }

                                    if (lgMove.HasToPoint)
                                    {
                                        cirjNames.Add(lgMove.ToPointName);
                                    }

                                    path.Instructions.Remove(inst);
                                    foreach (var tmpName in jointNames)
                                    {
                                        if (!lgTask.IsTargetInUse(tmpName))
                                        {
                                            lgTask.RemoveJointTarget(tmpName);
                                        }
                                    }

                                    foreach (var tmpName in cirjNames)
                                    {
                                        if (!lgTask.IsTargetInUse(tmpName))
                                        {
                                            lgTask.RemoveTarget(tmpName);
                                        }
                                    }
                                }
                            }
                        }
                        else if (lgMove.InstructionType == CommonData.TARGET_NAME_INDEX_END)
                        {
                            
                            {
                                // End moves are removed from every path, together with their
                                // targets once unused. The shifted end targets that
                                // CreatePathInstruction made are dropped, and a work move takes
                                // their place below.
                                if (i <= paths.Count - 1)
                                {
                                    var jointNames = new List<string>();
                                    var cirjNames = new List<string>();
                                    if (lgMove.HasJointPos)
                                    {
                                        jointNames.Add(lgMove.JointPosName);
                                    }

                                    if (lgMove.HasCircPoint)
                                    {
                                        cirjNames.Add(lgMove.CircPointName);
                                    }

                                    if (lgMove.HasViaPoint)
                                    {
                                        cirjNames.Add(lgMove.ViaPointName);
                                    }

                                    if (lgMove.HasToPoint)
                                    {
                                        cirjNames.Add(lgMove.ToPointName);
                                    }

                                    path.Instructions.Remove(inst);
                                    foreach (var tmpName in jointNames)
                                    {
                                        if (!lgTask.IsTargetInUse(tmpName))
                                        {
                                            lgTask.RemoveJointTarget(tmpName);
                                        }
                                    }

                                    foreach (var tmpName in cirjNames)
                                    {
                                        if (!lgTask.IsTargetInUse(tmpName))
                                        {
                                            lgTask.RemoveTarget(tmpName);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (inst is RsActionInstruction)
                    {
                        var actInst = new LgActionInstruction((RsActionInstruction) inst);
                        // FCSpdChgAct is kept only in the first path, so speed change is activated
                        // once for the whole joined sequence.
                        if (actInst.ActionInstruction.Name == FCSpdChgActInstName)
                        {
                            isRemovedSpdChgAction = true;
                            
                            if (i > 0)
                            {
                                path.Instructions.Remove(inst);
                            }
                        }
                        
                        // FCSpdChgDeact is removed from every path; a single one is added again
                        // before the final end move below.
                        if (actInst.ActionInstruction.Name == FCSpdChgDeactInstName)
                        {
                            if (i <= paths.Count - 1)
                            {
                                path.Instructions.Remove(inst);                      
                            }
                        }
                    }
                }
            }

            
            // Scanning backwards, the last work move of each path is retyped as an End move,
            // replacing the End moves removed above.
            for (var i = 0; i < paths.Count; i++)
            {
                var path = paths[i];
                var instArray = path.Instructions.ToArray();
                for (var j = instArray.Length - 1; j >= 0; j--)
                {
                    var inst = instArray[j];
                    if (inst is RsMoveInstruction)
                    {
                        var lgMove = new LgMoveInstruction((inst as RsMoveInstruction));
                        if (lgMove.InstructionType == CommonData.TARGET_NAME_INDEX_WORK)
                        {
                            var lgPath = new LgPath(path);
                            lgPath.ChangeInstructionType(j,CommonData.TARGET_NAME_INDEX_END);
                            break;
                        }
                    }
                }
            }

            //Deact force
            var endLgPath = paths[paths.Count - 1];
            // The last path is scanned from the back. The deactivation is attached to the
            // instruction just before each End-type move, so it lands directly in front of that
            // move.
            var lgEndPath = new LgPath(endLgPath);
            var endPathInstArray = endLgPath.Instructions.ToArray();
            for (var i = endPathInstArray.Length - 1; i >= 0; i--)
            {
                var inst = endPathInstArray[i];
                if (inst is RsMoveInstruction)
                {
                    var lgMove = new LgMoveInstruction((inst as RsMoveInstruction));
                    if (lgMove.InstructionType == CommonData.TARGET_NAME_INDEX_END)
                    {
                        if (isRemovedSpdChgAction)
                        {
                            var actInstFCSpdChgDeactive = new RsActionInstruction(lgEndPath.Task,FCSpdChgDeactInstName,"Default");
                            RsInstruction preInst = null;
                            if (i>=1)
                            {
                                preInst = endLgPath.Instructions[i-1];
                            }
                            endLgPath.Instructions.Add(actInstFCSpdChgDeactive, preInst);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the force-control start arguments 3 to 11 from fCParam, formatting numbers with
        /// the invariant culture. The argument order must match the Start move template.
        /// </summary>
        public static void ModifyFCPressureStartInstructionArguments(FCParameter fCParam, RsMoveInstruction fcStartInst)
        {
            ModifyInstructionArgument(3, true,
                fCParam.Fx.ToString(CultureInfo.InvariantCulture), fcStartInst);
            ModifyInstructionArgument(4, true,
                fCParam.Fy.ToString(CultureInfo.InvariantCulture), fcStartInst);
            ModifyInstructionArgument(5, true,
                fCParam.Fz.ToString(CultureInfo.InvariantCulture), fcStartInst);

            ModifyInstructionArgument(6, true,
                fCParam.ForceThreshold.ToString(CultureInfo.InvariantCulture), fcStartInst);
            ModifyInstructionArgument(7, true,
                fCParam.ForceFrameRef + "", fcStartInst);

            ModifyInstructionArgument(8, true,
                fCParam.ForceChange.ToString(CultureInfo.InvariantCulture), fcStartInst);
            ModifyInstructionArgument(9, true,
                fCParam.DampingTune.ToString(CultureInfo.InvariantCulture), fcStartInst);
            ModifyInstructionArgument(10, true,
                fCParam.TimeOut.ToString(CultureInfo.InvariantCulture), fcStartInst);

            // Argument 11 is enabled with the text True only when UseSpdFFW is set; otherwise it
            // is disabled and emptied, so the optional argument is left out.
            if (fCParam.UseSpdFFW)
            {
                ModifyInstructionArgument(11, true,
                    fCParam.UseSpdFFW + "", fcStartInst);
            }
            else
            {
                ModifyInstructionArgument(11, false,
                    "", fcStartInst);
            }
        }

        /// <summary>
        /// Writes ForceChange into argument 2 and ZeroContactValue into argument 3 of the end move,
        /// in invariant-culture format.
        /// </summary>
        public static void ModifyFCPressureEndInstructionArguments(FCParameter fCParam, RsMoveInstruction fcEndInst)
        {
            ModifyInstructionArgument(2, true,
                fCParam.ForceChange.ToString(CultureInfo.InvariantCulture), fcEndInst);
            ModifyInstructionArgument(3, true,
                fCParam.ZeroContactValue.ToString(CultureInfo.InvariantCulture), fcEndInst);
        }

        /// <summary>
        /// Fills the FCSpdChgAct arguments. Argument 0 is the reference value. Argument 1 is the
        /// recovery function name, converted by PpHelper.RapidStringValue, or empty when recovery
        /// is off. Arguments 2 and 3 are optional switches, enabled only when their flags are true.
        /// </summary>
        public static void ModifyFCSpdChgActivateInstructionArguments(FCSpdChgParameter fCSpdChgParam,
            RsActionInstruction fcSpdChgActInst)
        {
            ModifyInstructionArgument(0, true,
                fCSpdChgParam.Reference.ToString(CultureInfo.InvariantCulture), fcSpdChgActInst);
            // Argument 1 stays enabled even without a recovery function; it then carries an empty
            // value instead of being left out.
            if (fCSpdChgParam.RecoverFunEnable)
            {
                ModifyInstructionArgument(1, true,
                    PpHelper.RapidStringValue(fCSpdChgParam.RecoverFunName), fcSpdChgActInst);
            }
            else
            {
                ModifyInstructionArgument(1, true,
                    "", fcSpdChgActInst);
            }

            if (fCSpdChgParam.NonStopAllTime)
            {
                ModifyInstructionArgument(2, true,
                    fCSpdChgParam.NonStopAllTime.ToString(CultureInfo.InvariantCulture), fcSpdChgActInst);
            }
            else
            {
                ModifyInstructionArgument(2, false,
                    "", fcSpdChgActInst);
            }

            if (fCSpdChgParam.MultipleRecover)
            {
                ModifyInstructionArgument(3, true,
                    fCSpdChgParam.MultipleRecover.ToString(CultureInfo.InvariantCulture), fcSpdChgActInst);
            }
            else
            {
                ModifyInstructionArgument(3, false,
                    "", fcSpdChgActInst);
            }
        }
    }
}
