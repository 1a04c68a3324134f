/*
 * Builds one pass from edges the user picked on the part. Each EdgeInfo holds body, shell, face,
 * loop and coedge indices, resolved against the part of the first face. Every picked edge is
 * copied into a new wire body and paired with its owning face, and all wires are merged into one
 * pass using the tool's ignore-hole length.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    public class PatternEdges : PatternBase
    {
        private List<EdgeInfo> _edgeInfos = new List<EdgeInfo>();

        public PatternEdges()
        {
            PatternText = ResManager.GetString("W_P3_AlongEdge");
        }

        /// <summary>
        /// Points of body--feature lines.
        /// </summary>
        public List<EdgeInfo> Edges
        {
            get { return _edgeInfos; }
        }

        public override void CreateCurves(Face[] faces, PathGenerationSettings settings, out Pass[] passes, out Part otherPart)
        {
            double joinCurveTolerance = settings.ToolWOBJInfo.ToolIgnoreHoleLength;

            CreateCurve(faces, joinCurveTolerance, out passes, out otherPart);
        }

        public void CreateCurve(Face[] faceList, double joinCurveTolerance, out Pass[] passes, out Part otherPart)
        {
            Part part = faceList[0].Body.Parent as Part;
            Pass mergedPass = new Pass();
            foreach (EdgeInfo ei in Edges)
            {
                try
                {
                    // Indices are resolved on the first face's part. An out-of-range index throws,
                    // and the catch below skips only that edge.
                    Face face = part.Bodies[ei.BodyIndex].Shells[ei.ShellIndex].Faces[ei.FaceIndex];
                    Edge edge=face.Loops[ei.LoopIndex].Coedges[ei.CoedgeIndex].Edge;

                    // Copy edge to a part to show.
                    Body[] copyBodies = Body.JoinEdges(new Edge[] { edge, edge }, 0.0);

                    // The copy is given the source part's transform, so it sits where the edge is.
                    Part targetPart = edge.Body.Parent as Part;
                    copyBodies[0].Transform.GlobalMatrix = targetPart.Transform.GlobalMatrix;

                    if (copyBodies[0] != null)
                    {
                        foreach (Shell shell in copyBodies[0].Shells)
                        {
                            foreach (Wire wire in shell.Wires)
                            {
                                mergedPass.WireFaces.Add(new WireFace(wire, face));
                            }
                        }
                    }
                }
                catch (Exception er)
                {
                    string msg = er.Message;
                }
            }

            // With no usable edges, a pass without wires is still returned, and no merge is done.
            if(mergedPass.WireFaces.Count>0)
                mergedPass.MergeWires(true, joinCurveTolerance);

            otherPart = null;
            passes = new Pass[] { mergedPass };
        }
    }
}
