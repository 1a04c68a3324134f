/*
 * Static helpers that locate items in the path tree and in a path's item panel. FindPathBefore
 * walks the tree of path procedures to pick the procedure that runs before the selected one. If
 * none is found, it falls back to the first call of the start path and then to the task's home
 * path. The other helpers treat the panel's Controls as an ordered list of PathItem controls and
 * scan backward or forward from an index. They stop at start indicators, process or done
 * instructions, or motion items, and return null, -1 or an empty string when nothing matches.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
    internal class ListViewHelper
    {
        //###############################################

        public static RsPathProcedure FindPathBefore(LgTask lgTask, TreeNode SelectedNode)
        {
            RsPathProcedure pathProc = null;
            TreeViewNodeData.NodeBase NodeData = (TreeViewNodeData.NodeBase)SelectedNode.Tag;
            
            // If the selected tree node is a section node, select the parent node
            TreeNode SelectTreeNode = SelectedNode;
            if (NodeData is TreeViewNodeData.NodePathProcedureSection)
                SelectTreeNode = SelectedNode.Parent;

            // Search for previous path, the first path procedure section
            TreeViewNodeData.NodeBase NodeData2 = (TreeViewNodeData.NodeBase)SelectTreeNode.Tag;
            if (NodeData2 is TreeViewNodeData.NodePathProcedure && SelectTreeNode.Index == 0)
            {
                TreeNode PathProcSection = SelectTreeNode.Parent;

                int Count = PathProcSection.Nodes.Count;
                // A lone procedure has no sibling to wrap to, so the fallbacks below decide the
                // result.
                if (Count > 1)
                {
                    TreeNode PathNode = PathProcSection.Nodes[Count - 1];
                    pathProc = lgTask.FindPathProcedure(PathNode.Text);
                }
            }

                // Get path procedure which is prior to the current one
            else if (NodeData2 is TreeViewNodeData.NodePathProcedure)
            {
                TreeNode ParentNode = SelectTreeNode.Parent;
                TreeNode PriorNode = ParentNode.Nodes[SelectTreeNode.Index - 1];
                pathProc = lgTask.FindPathProcedure(PriorNode.Text);
            }


            // If no path before find the first path call in the start path
            if (pathProc == null)
            {
                // Looks up the selected node's own name as a procedure and takes the first
                // procedure it calls. An empty name from GetFirstPathProcCall means no call was
                // found.
                RsPathProcedure ShiftToWorkObj = lgTask.FindPathProcedure(SelectTreeNode.Text);
                if (ShiftToWorkObj != null)
                {
                    LgPath lgPath = new LgPath(ShiftToWorkObj);

                    string FirstCallName = lgPath.GetFirstPathProcCall();
                    if (FirstCallName != string.Empty)
                        pathProc = lgTask.FindPathProcedure(FirstCallName);

                }

                // If nothing found take Go Home, s typically the most common StartPath. Exclude Go Home
                if (pathProc == null && lgTask.GoHomePathName != string.Empty && SelectTreeNode.Text != lgTask.GoHomePathName)
                    pathProc = lgTask.GoHomePath;
            }

            return pathProc;   
        }  

        //###############################################        

        public static int ItemIndexForPathOfStart(Panel ItemList, int ItemIndex)
        {
            // Scans backward, ItemIndex included, for the nearest start indicator. ItemIndex must
            // be a valid control index.
            for (int i = ItemIndex; i >= 0; i--)
            {
                PathItem pathItem = (PathItem)ItemList.Controls[i];
                if (pathItem.ItemType == (int)PathItemType.StartIndicator)
                    return i;

            }

            return -1;
        }

        //###############################################


        public static string StoredApplicationPropertyNameByIndex(Panel ItemList, int ItemIndex, bool SearchForward)
        {
            // Searches from ItemIndex inclusive, forward or backward, for the first Process
            // instruction item and returns its target's stored application property name. The
            // single & evaluates both comparisons, with the same result as &&.
            if (ItemIndex >= 0 & ItemIndex < ItemList.Controls.Count)
            {
                if (SearchForward)
                {
                    for (int i = ItemIndex; i < ItemList.Controls.Count; i++)
                    {
                        PathItem pathItem = (PathItem)ItemList.Controls[i];
                        if (pathItem.InstructionType == (int)LgTarget.e_InstructionType.ProcStart)
                        {
                            return pathItem.LgTarget.StoredApplicationPropertyName;
                        }
                    }
                }
                else
                {
                    for (int i = ItemIndex; i >= 0; i--)
                    {
                        PathItem pathItem = (PathItem)ItemList.Controls[i];
                        if (pathItem.InstructionType == (int)LgTarget.e_InstructionType.ProcStart)
                        {
                            return pathItem.LgTarget.StoredApplicationPropertyName;
                        }
                    }
                }
            }
            return string.Empty;
        }

        //###############################################

        public static PathItem PathItemByIndex(Panel ItemList, int ItemIndex)
        {
            // An out-of-range index gives null instead of throwing.
            if (ItemIndex >= 0 & ItemIndex < ItemList.Controls.Count)
                return (PathItem)ItemList.Controls[ItemIndex];

            return null;
        }

        //###############################################

        public static PathItem GetPriorMotionItem(Panel ItemList, int StartIndex, bool TargetItemOnly, bool SamePathOnly, bool ExcludeCircPoints)
        {
            PathItem priorItem = null;

            // StartIndex 0 gives null, since nothing lies before it. The scan starts at the item
            // just before StartIndex.
            if(StartIndex > 0 & StartIndex < ItemList.Controls.Count)
            {
                for (int i = StartIndex - 1; i >= 0; i--)
                {
                    PathItem pathItem = (PathItem)ItemList.Controls[i];

                    // With SamePathOnly, reaching a start indicator returns null, so the result
                    // never comes from an earlier path. Without it, start indicators are stepped
                    // over.
                    if (SamePathOnly && pathItem.ItemType == (int)PathItemType.StartIndicator)
                        return null;
                    else if (pathItem.ItemType == (int)PathItemType.TargetInstruction)
                    {
                        // When ExcludeCircPoints is set, circular targets are skipped and the scan
                        // continues further back.
                        if (!ExcludeCircPoints || !pathItem.IsCircTarget)
                        {
                            priorItem = pathItem;
                            break;
                        }

                    }

                    // Section rows count as motion items only when TargetItemOnly is false.
                    if (!TargetItemOnly && pathItem.ItemType == (int)PathItemType.SectionRowInstruction)
                    {
                        priorItem = pathItem;
                        break;
                    }
                }
            }

            return priorItem;
        }

        //###############################################

        public static int IndexStartProcess(Panel ItemList, int StartIndex, bool IncludeApproach)
        {
            // For an item inside a process section, walks back inclusive to the Process
            // instruction. It returns that item's Index value, or its RelatedIndex when
            // IncludeApproach is set and RelatedIndex is not -1. It returns -1 for index 0, for
            // items outside a process section, or when no Process item is found.
            if (StartIndex > 0 & StartIndex < ItemList.Controls.Count)
            {
                PathItem pathItem = (PathItem)ItemList.Controls[StartIndex];
                if (pathItem.IsProcessSection)
                {
                    for (int i = StartIndex; i >= 0 ; i--)
                    {
                        PathItem svItem = (PathItem)ItemList.Controls[i];
                        if (svItem.InstructionType == (int)LgTarget.e_InstructionType.ProcStart)
                        {

                            if (IncludeApproach && svItem.RelatedIndex != -1)
                                return svItem.RelatedIndex;
                            else
                                return svItem.Index;
                        }
                    }
                }
            }

            return -1;
        }
        //###############################################

        public static int IndexEndProcess(Panel ItemList, int StartIndex, bool IncludeDepart)
        {
            // Mirrors IndexStartProcess going forward, to the first Done instruction that is not a
            // circular target. IncludeDepart selects its RelatedIndex when that is not -1.
            if (StartIndex > 0 & StartIndex < ItemList.Controls.Count)
            {
                PathItem pathItem = (PathItem)ItemList.Controls[StartIndex];
                if (pathItem.IsProcessSection)
                {
                    for (int i = StartIndex; i < ItemList.Controls.Count; i++)
                    {
                        PathItem svItem = (PathItem)ItemList.Controls[i];

                        if (!svItem.IsCircTarget && svItem.InstructionType == (int)LgTarget.e_InstructionType.ProcEnd)
                        {
                            if (IncludeDepart && svItem.RelatedIndex != -1)
                                return svItem.RelatedIndex;
                            else
                                return svItem.Index;
                        }

                    }
                }
            }

            return -1;
        }

        //###############################################

        public static PathItem GetMotionItem(Panel ItemList, int StartIndex, bool TargetItemOnly, bool SamePathOnly)
        {
            PathItem motionItem = null;

            // Scans forward with StartIndex included. A start indicator ends the scan with null
            // only under SamePathOnly. The last item is a valid start, since it is itself
            // examined.
            if (StartIndex >= 0 & StartIndex < ItemList.Controls.Count)
            {
                for (int i = StartIndex; i < ItemList.Controls.Count; i++)
                {
                    PathItem pathItemCtrl = (PathItem)ItemList.Controls[i];

                    if (pathItemCtrl.ItemType == (int)PathItemType.StartIndicator && SamePathOnly)
                        return null;
                    else if (pathItemCtrl.ItemType == (int)PathItemType.TargetInstruction)
                    {
                        motionItem = pathItemCtrl;
                        break;
                    }

                    if (pathItemCtrl.ItemType == (int)PathItemType.SectionRowInstruction && !TargetItemOnly)
                    {
                        motionItem = pathItemCtrl;
                        break;
                    }
                }
            }

            return motionItem;
        }

        //###############################################

        public static PathItem GetNextMotionItem(Panel ItemList, int StartIndex, bool TargetItemOnly)
        {
            PathItem motionItem = null;

            // Starts after StartIndex and always returns null at a start indicator, so the result
            // stays within the current path.
            if (StartIndex >= 0 & StartIndex < ItemList.Controls.Count - 1)
            {
                for (int i = StartIndex + 1; i < ItemList.Controls.Count; i++)
                {
                    PathItem pathItemCtrl = (PathItem)ItemList.Controls[i];

                    if (pathItemCtrl.ItemType == (int)PathItemType.StartIndicator)
                        return null;
                    else if (pathItemCtrl.ItemType == (int) PathItemType.TargetInstruction)
                    {
                        motionItem = pathItemCtrl;
                        break;
                    }
                    
                    if (pathItemCtrl.ItemType == (int) PathItemType.SectionRowInstruction && !TargetItemOnly)
                    {
                        motionItem = pathItemCtrl;
                        break;
                    }
                }
            }

            return motionItem;
        }

    }
}
