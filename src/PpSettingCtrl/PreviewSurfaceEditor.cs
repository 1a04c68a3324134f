/*
 * Edits the face list of one machining-surface tree node. The list box's row 0 is an "add new"
 * entry, and every later row n mirrors _newSelectedFaceList[n-1]. Faces arrive from single picks
 * or box selections in the 3D view; the right-click menu examines or removes them. Constructing
 * with a node, or calling UpdateCtrl, reloads both lists through OnInitial and then hooks or
 * unhooks the graphics events according to Enabled; CtrlClosingEdit unhooks them. Apply checks the
 * faces, then replaces the node's data inside one undo step and saves the parent's machining data.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
    using System;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
    using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
    using RsRes = DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources;
    using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;

    public partial class PreviewSurfaceEditor : SettingEditor
    {
        /// <summary>
        /// Tree node being edited; apply replaces its Tag, and its Parent is the node passed to the
        /// save.
        /// </summary>
        private TreeNode _tnMachiningSurface;
        // 当前编辑的节点
        private NodeMachiningSurface _nodeSurface;
        // 激活技能的任务
        private LgTask _lgTask;
        // 加工面
        private List<Face> _newSelectedFaceList = new List<Face>();
        /// <summary>
        /// Face array of the node as loaded; OnInitial copies it into _newSelectedFaceList, and
        /// this class never writes to the array, so picks and removals stay off the node until
        /// apply.
        /// </summary>
        private Face[] _oldSelectedFaces;
        // 增加加工面的事件
        private bool _addPickSurfaceEvent = false;
        // 增加鼠标区域多选的事件
        private bool _addMouseRectEvent = false;

        /// <summary>
        /// List-box row currently marked with a leading "+" because a picked face was already
        /// listed; 0 means no row is marked, since row 0 is the add-new entry.
        /// </summary>
        private int _preSelectedFaceIndex = 0;

        /// <summary>
        /// Graphic control whose MouseRectangle event is hooked; it is fetched again before each
        /// hook, unhook and examine.
        /// </summary>
        private GraphicControl _gc;

        /// <summary>
        /// Leaves the node fields null; UpdateCtrl must supply a surface node before the editor can
        /// load or apply.
        /// </summary>
        public PreviewSurfaceEditor()
        {
            InitializeComponent();
        }

        public PreviewSurfaceEditor(TreeNode tnSurface)
        {
            InitializeComponent();

            _tnMachiningSurface = tnSurface;
            // The Tag must be a NodeMachiningSurface, because OnInitial reads its FaceList and a
            // null here fails there.
            _nodeSurface = tnSurface.Tag as NodeMachiningSurface;
            _lgTask = NodeBase.GetLgTask(_nodeSurface);

            OnInitial();

            // OnInitial has just set Enabled to true, so this call always takes the hooking
            // branch.
            ActivateGraphicEvent();
        }

        /// <summary>
        /// Hooks or unhooks the pick and box-select handlers according to Enabled. The two flags
        /// make repeated calls idempotent, so UpdateCtrl can call this every time without stacking
        /// duplicate handlers; unsubscribing with a new delegate works because delegates compare
        /// equal by target and method.
        /// </summary>
        public void ActivateGraphicEvent()
        {
            if ( this.Enabled )
            {
                if ( !_addPickSurfaceEvent )
                {
                    GraphicPicker.GraphicPick += new GraphicPickEventHandler( GraphicPicker_GraphicPickSurface );
                    _addPickSurfaceEvent = true;
                }

                if ( !_addMouseRectEvent )
                {
                    // The flag is set only when a graphic control exists, so a later call retries
                    // the hook if none was available yet.
                    _gc = MainClass.GetGraphicControl();
                    if ( _gc != null )
                    {
                        _gc.MouseRectangle += new MouseRectangleEventHandler( GraphicControl_MouseRectangle );
                        _addMouseRectEvent = true;
                    }
                }

                // Face selection mode makes picks and box selections yield Face objects, which
                // both handlers rely on.
                if ( GraphicControl.ActiveGraphicControl != null && GraphicControl.ActiveGraphicControl.Picker != null )
                {
                    MainClass.GetGraphicControl().Picker.SelectionMode = SelectionModes.Face;
                }
            }
            else
            {
                if ( _addPickSurfaceEvent )
                {
                    GraphicPicker.GraphicPick -= new GraphicPickEventHandler( GraphicPicker_GraphicPickSurface );
                    _addPickSurfaceEvent = false;
                }

                if ( _addMouseRectEvent )
                {
                    _gc = MainClass.GetGraphicControl();
                    if ( _gc != null )
                    {
                        _gc.MouseRectangle -= new MouseRectangleEventHandler( GraphicControl_MouseRectangle );
                        _addMouseRectEvent = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the working list and the list box from the node; for a node with faces A and B
        /// the rows become [add new, A, B] and the list becomes [A, B]. Apply starts disabled
        /// because nothing has changed yet.
        /// </summary>
        private void OnInitial()
        {
            this.Enabled = true;

            _btnApply.Enabled = false;


            _tbName.Text = _tnMachiningSurface.Text;

            _oldSelectedFaces = _nodeSurface.FaceList;

            _newSelectedFaceList.Clear();

            // The handler stays detached while rows are cleared and added, so the rebuild does not
            // push selections into the station.
            selectedFace.SelectedIndexChanged -= new EventHandler( selectedFace_SelectedIndexChanged );

            selectedFace.Items.Clear();
            _preSelectedFaceIndex = 0;

            selectedFace.Items.Add( ResManager.GetString( "CREATEMS_AddNew" ) );

            foreach ( Face face in _oldSelectedFaces )
            {
                _newSelectedFaceList.Add( face );
                selectedFace.Items.Add( face.TypeDisplayName + "(" + face.GetHashCode( ) + ")" );
            }

            // Reattached before selecting row 0, so this assignment runs the handler and clears
            // the station selection.
            selectedFace.SelectedIndexChanged += new EventHandler( selectedFace_SelectedIndexChanged );
            selectedFace.SelectedIndex = 0;
        }

        public override string Title
        {
            get
            {
                return ResManager.GetString( "TW_TITLE_SURFACE_PROPERTIES" );
            }
        }

        /// <summary>
        /// Clears the "+" mark by replacing the marked row with its text minus the first character,
        /// e.g. "+T (h)" becomes "T (h)", then resets the marker to 0. If validSelectedIndex is in
        /// range it is selected again after the swap; -1 leaves the selection alone. Nothing
        /// happens when no row is marked or the marker is past the end.
        /// </summary>
        private void removePreSelectedFlag( int validSelectedIndex )
        {
            if ( _preSelectedFaceIndex < selectedFace.Items.Count && _preSelectedFaceIndex > 0 )
            {
                // Detached so the row swap and reselection do not re-enter
                // selectedFace_SelectedIndexChanged.
                selectedFace.SelectedIndexChanged -= new EventHandler( selectedFace_SelectedIndexChanged );

                string preSelected = selectedFace.Items[_preSelectedFaceIndex].ToString( );

                selectedFace.Items.RemoveAt( _preSelectedFaceIndex );
                preSelected.Substring( 1 );
                selectedFace.Items.Insert( _preSelectedFaceIndex, preSelected.Substring( 1 ) );

                _preSelectedFaceIndex = 0;

                if ( validSelectedIndex >= 0 && validSelectedIndex < selectedFace.Items.Count )
                {
                    selectedFace.SelectedIndex = validSelectedIndex;
                }
                selectedFace.SelectedIndexChanged += new EventHandler( selectedFace_SelectedIndexChanged );
            }
        }


        /** @brief 在Graphics里面点击面事件
         *
         *
         *  @param  object sender
         *  @param  GraphicPickEventArgs e
         *  @return void
         */
        private void GraphicPicker_GraphicPickSurface( object sender, GraphicPickEventArgs e )
        {
            // A picked face takes one of three paths: already listed, its row gets the "+" mark;
            // new while row 0 is selected, it is appended; new while a face row is selected, only
            // an old mark is cleared.
            if ( e.PickedObject == null )
            {
                return;
            }

            if ( e.PickedObject is Face )
            {
                // First
                Face newFace = e.PickedObject as Face;

                // A face already in the list is only marked, never added a second time.
                int index = _newSelectedFaceList.IndexOf( newFace );
                if ( index >= 0 )
                {
                    // The earlier mark is cleared first so at most one row carries "+".
                    removePreSelectedFlag( -1 );
                    selectedFace.SelectedIndexChanged -= new EventHandler( selectedFace_SelectedIndexChanged );
                    // Row is list index plus one because of the add-new row; list index 2 marks
                    // row 3, and TopIndex scrolls to the row just above it.
                    _preSelectedFaceIndex = index + 1;
                    selectedFace.Items.RemoveAt( _preSelectedFaceIndex );
                    selectedFace.Items.Insert( _preSelectedFaceIndex, "+" + newFace.TypeDisplayName + " (" + newFace.GetHashCode( ) + ")" );

                    selectedFace.TopIndex = index;
                    selectedFace.SelectedIndexChanged += new EventHandler( selectedFace_SelectedIndexChanged );

                    return;
                }

                // Second
                if ( selectedFace.SelectedIndex == 0 )
                {
                    // New faces are added only while the add-new row is selected.
                    _newSelectedFaceList.Add( newFace );

                    selectedFace.SelectedIndexChanged -= new EventHandler( selectedFace_SelectedIndexChanged );
                    selectedFace.Items.Add( newFace.TypeDisplayName + " (" + newFace.GetHashCode( ) + ")" );
                    // Scrolls so the newly added last row is at the top of the view.
                    selectedFace.TopIndex = selectedFace.Items.Count - 1;

                    selectedFace.SelectedIndexChanged += new EventHandler( selectedFace_SelectedIndexChanged );

                    removePreSelectedFlag( -1 );

                    _btnApply.Enabled = true;

                    return;
                }

                removePreSelectedFlag( -1 );
            } // if ( e.PickedObject is Face )
        }

        /// <summary>
        /// Handles a box selection. First, visible faces in the station selection that do not face
        /// the eye are dropped from it. Then every selected face not yet listed is appended while
        /// row 0 is selected.
        /// </summary>
        private void GraphicControl_MouseRectangle( object sender, MouseRectangleEventArgs e )
        {
            if ( this.Visible && this.Enabled )
            {
                MachiningPP.Common.ThreadedProgressPane.StartProgressBar();

                List<object> removeList = new List<object>();

                foreach ( object pickedObject in Selection.SelectedObjects )
                {
                    Face faceFlag = pickedObject as Face;
                    if ( faceFlag != null && faceFlag.Visible )
                    {
                        bool bWantBack = false;
                        Vector3 vNor = new Vector3( 0, 0, 0 );
                        Vector3 vPointOnFace = new Vector3( 0, 0, 0 );
                        // GetNormalToSurface fills a point on the face and its normal for the eye
                        // position; when it returns false, bWantBack stays false and the face is
                        // dropped.
                        if ( faceFlag.GetNormalToSurface( _gc.LookFrom, ref vPointOnFace, ref vNor ) )
                        {
                            // The point is transformed by the body's transform matrix before the
                            // vector toward LookFrom is formed.
                            Vector3 vPoint = vPointOnFace.TransformPoint( faceFlag.Body.Transform.Matrix, Matrix4.Identity );
                            Vector3 vVec = new Vector3( _gc.LookFrom.x - vPoint.x, _gc.LookFrom.y - vPoint.y, _gc.LookFrom.z - vPoint.z );
                            vPoint.Normalize( );
                            vVec.Normalize( );
                            // Positive dot means the normal points toward the eye: eye (0,0,10),
                            // point (0,0,0), normal (0,0,1) gives 1 and is kept, while normal
                            // (0,0,-1) gives -1 and is dropped.
                            if ( vVec.Dot( vNor ) > 0 )
                            {
                                bWantBack = true;
                            }
                        }
                        if ( !bWantBack )
                        {
                            removeList.Add( faceFlag );
                        }
                    }
                }

                // Removal is deferred to this second loop so the selection is not altered while it
                // is being enumerated.
                foreach ( object pickedObject in removeList )
                {
                    Selection.SelectedObjects.Remove( pickedObject );
                }

                // The handler stays detached through the adds, so setting SelectedIndex to 0 does
                // not rewrite the station selection in the middle of this loop.
                selectedFace.SelectedIndexChanged -= new EventHandler( selectedFace_SelectedIndexChanged );
                foreach ( object pickedObject in Selection.SelectedObjects )
                {
                    Face faceFlag = pickedObject as Face;
                    if ( faceFlag != null )
                    {
                        // First
                        int index = _newSelectedFaceList.IndexOf( faceFlag );
                        if ( index < 0 )
                        {
                            // Second, Add.
                            if ( selectedFace.SelectedIndex == 0 )
                            {
                                _newSelectedFaceList.Add( faceFlag );

                                selectedFace.Items.Add( faceFlag.TypeDisplayName + " (" + faceFlag.GetHashCode( ) + ")" );
                                selectedFace.SelectedIndex = 0;

                                _btnApply.Enabled = true;
                            }
                            else
                            {
                                selectedFace.SelectedIndex = 0;
                            }
                        }
                    } // if(faceFlag!=null)
                } // End for
                selectedFace.SelectedIndexChanged += new EventHandler( selectedFace_SelectedIndexChanged );
            }
            MachiningPP.Common.ThreadedProgressPane.StopProgressBar();
        }


        /** @brief 替换技能面
         *
         *
         *  @param  objct sender
         *  @param  EventArgs e
         *  @return void
         */
        private void _btnApply_Click(object sender, EventArgs e)
        {
            // An empty surface is rejected before any undo step is opened.
            if ( _newSelectedFaceList.Count <= 0 )
            {
                MessageBox.Show( ResManager.GetString( "MSG_DLG_SURFACE_MUST_HAVE_FACE" ),
                    ResManager.GetString( "PP_APPNAME" ),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning );
                return;
            }


            Station station = Project.ActiveProject as Station;

            //验证选择的加工面是否为station里面的part对象的组成部分
            foreach ( Face face in _newSelectedFaceList )
            {
                // A face is accepted when its body's parent Part has a parent and its name is
                // found in the station's GraphicComponents; the first failing face stops the
                // apply.
                Part part = face.Body.Parent as Part;
                if ( part.Parent == null || !station.GraphicComponents.Contains( part.Name ) )
                {
                    MessageBox.Show( ResManager.GetString( "MSG_DLG_FACES_MUST_FROM_PART" ),
                        ResManager.GetString( "PP_APPNAME" ),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning );
                    return;
                }
            }

            //判断是否属于同一个模型
            Part oldBody = null;
            // Each face's part is compared with the previous face's part, so a mismatch anywhere
            // stops the apply; parts P, P, Q fail at the third face.
            foreach ( Face face in _newSelectedFaceList )
            {
                Part body = face.Body.Parent as Part;

                if ( oldBody != null && !oldBody.Equals( body ) )
                {
                    MessageBox.Show( ResManager.GetString( "MSG_DLG_FACES_MUST_FROM_THE_SAME_PART" ),
                        ResManager.GetString( "PP_APPNAME" ),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning );
                    return;
                }

                oldBody = body;
            }

            // The undo step name is built from the task name, a resource string and the surface
            // name, and it is reused in both log entries.
            string name = UserMessage.GetUndoStepName(
                _lgTask.Task.Name,
                ResManager.GetString( "CREATEMS_CreateMachiningSurface" ),
                 _tbName.Text
                 );

            // Everything up to UndoStepEnd forms one undo step; an exception rolls it back, and
            // the finally block ends the step in either case.
            MainClass.UndoStepStart( name, false );

            try
            {
                // The new node receives faces.ToArray(), an array separate from
                // _newSelectedFaceList, so later edits in the panel do not reach the saved node.
                List<Face> faces = new List<Face>( );
                foreach ( Face face in _newSelectedFaceList )
                {
                    faces.Add( face );
                }

                // A new node replaces the Tag, keeping the controller, task and path-view indices
                // and the surface name; only the faces change.
                NodeMachiningSurface nodeSurface = new NodeMachiningSurface(
                    _nodeSurface.ControllerIndex,
                    _nodeSurface.TaskIndex,
                    _nodeSurface.PathViewListIndex,
                     faces.ToArray( ),
                     _nodeSurface.SurfaceName
                     );

                _tnMachiningSurface.Tag = nodeSurface;
                nodeSurface.UpdateTreeNode( _tnMachiningSurface );

                // The save takes the task node, two levels above the surface node.
                _lgTask.SaveMachiningDataStructure( _tnMachiningSurface.Parent.Parent );

                // Apply stays disabled until the next add or remove.
                _btnApply.Enabled = false;

                MainClass.OutputLog(
                    LogMessageSeverity.Information,
                    name,
                    ResManager.GetString( "_SUCCEED" )
                    );

            }
            catch ( System.Exception ex )
            {
                // Rolls back the undo step; the log entry carries the exception message.
                MainClass.UndoStepRollback();

                MainClass.OutputLog(
                    LogMessageSeverity.Error,
                    name,
                    ResManager.GetString( "_FAILED" ) + ex.Message
                     );
            }
            finally
            {
                MainClass.UndoStepEnd();
            }
        }

        /** @brief 关闭技能面编辑控件
         *
         *
         *  @param  objct sender
         *  @param  EventArgs e
         *  @return void
         */
        private void _btnClose_Click(object sender, EventArgs e)
        {
            MainClass.PropertiesToolWindow.CloseSettingEditor( );
        }

        /// <summary>
        /// Reloads from tn when its Tag is a surface node; otherwise it disables the panel, and the
        /// following ActivateGraphicEvent then unhooks both handlers.
        /// </summary>
        public override void UpdateCtrl( TreeNode tn )
        {
            if ( tn.Tag is NodeMachiningSurface )
            {
                _tnMachiningSurface = tn;
                _tbName.Text = tn.Text;
                _nodeSurface = tn.Tag as NodeMachiningSurface;
                _lgTask = NodeBase.GetLgTask( _nodeSurface );
                OnInitial();
            }
            else
            {
                this.Enabled = false;
            }

            ActivateGraphicEvent();
        }

        /// <summary>
        /// Hides the panel, then unhooks both handlers; the box-select handler also checks Visible.
        /// </summary>
        public override void CtrlClosingEdit()
        {
            this.Visible = false;

            if ( _addPickSurfaceEvent )
            {
                GraphicPicker.GraphicPick -= new GraphicPickEventHandler( GraphicPicker_GraphicPickSurface );
                _addPickSurfaceEvent = false;
            }

            if ( _addMouseRectEvent )
            {
                _gc = MainClass.GetGraphicControl();
                if ( _gc != null )
                {
                    _gc.MouseRectangle -= new MouseRectangleEventHandler( GraphicControl_MouseRectangle );
                    _addMouseRectEvent = false;
                }
            }
        }

        /// <summary>
        /// The menu appears only when exactly one row is selected, that row is a face row, and the
        /// right click lands on it; clicks on row 0 or on another row show nothing.
        /// </summary>
        private void selectedFace_MouseUp(object sender, MouseEventArgs e)
        {
            if ( e.Button == MouseButtons.Right )
            {
                ListBox.SelectedIndexCollection indices = selectedFace.SelectedIndices;

                if ( indices != null && indices.Count == 1 )
                {
                    int index = selectedFace.IndexFromPoint( e.Location );
                    Point menuPos = new Point( );
                    menuPos = this.selectedFace.PointToScreen( e.Location );

                    if ( index != -1 && index > 0 && selectedFace.SelectedIndex == index && selectedFace.SelectedIndex > 0 )
                    {
                        // A new menu is built on every qualifying click.
                        ContextMenuStrip cmsCS2 = new ContextMenuStrip();
                        ToolStripMenuItem mItemCS21 = new ToolStripMenuItem(ResManager.GetString("CREATEMS_MenuExamine"));
                        mItemCS21.Click += new EventHandler(examineMenuItem_Click);
                        cmsCS2.Items.Add(mItemCS21);

                        ToolStripMenuItem mItemCS20 = new ToolStripMenuItem(ResManager.GetString("CREATEMS_MenuRemove"));
                        mItemCS20.Click += new EventHandler(removeMenuItem_Click);
                        cmsCS2.Items.Add(mItemCS20);

                        cmsCS2.Dock = DockStyle.Right;

                        if (selectedFace.Items.Count == 1)
                        {
                            cmsCS2.Enabled = false;
                        }

                        cmsCS2.Closed += ( s, a ) => this.BeginInvoke( new MethodInvoker( cmsCS2.Dispose ) );
                        cmsCS2.Show(menuPos);
                    }
                }	// if(indices != null && indices.Count==1)

            } // if ( e.Button == MouseButtons.Right )
        }

        /// <summary>
        /// Row n removes list entry n-1, e.g. row 2 removes entry 1. The row is removed with the
        /// handler detached, and row 0 is selected after reattaching, so the handler runs on that
        /// change. Apply is enabled.
        /// </summary>
        private void removeMenuItem_Click(object sender, EventArgs e)
        {
            if ( selectedFace.SelectedIndex > 0 )
            {
                _newSelectedFaceList.RemoveAt( selectedFace.SelectedIndex - 1 );
                selectedFace.SelectedIndexChanged -= new EventHandler( selectedFace_SelectedIndexChanged );
                selectedFace.Items.RemoveAt( selectedFace.SelectedIndex );
                selectedFace.SelectedIndexChanged += new EventHandler( selectedFace_SelectedIndexChanged );
                selectedFace.SelectedIndex = 0;

                _btnApply.Enabled = true;
            }
        }

        /// <summary>
        /// Row n maps to list entry n-1; the face is examined only when the graphic control reports
        /// that it can.
        /// </summary>
        private void examineMenuItem_Click(object sender, EventArgs e)
        {
            if ( selectedFace.SelectedIndex > 0 )
            {
                Face face = _newSelectedFaceList[selectedFace.SelectedIndex - 1];
                _gc = MainClass.GetGraphicControl( );
                if ( _gc != null && _gc.CanExamineObject( face ) )
                {
                    _gc.ExamineObject( face, 0.2f );
                }
            }
        }

        /// <summary>
        /// Mirrors the list-box selection into the station selection. Any "+" mark is cleared
        /// first, keeping the current row selected. A multi-selection that includes row 0 collapses
        /// to row 0 alone. The station selection is then replaced by the faces of the selected
        /// rows; rows 1 and 3 select entries 0 and 2.
        /// </summary>
        private void selectedFace_SelectedIndexChanged(object sender, EventArgs e)
        {
            removePreSelectedFlag( selectedFace.SelectedIndex );

            // Select first one is invalid, discard it.
            if ( selectedFace.SelectedIndex == 0 && selectedFace.SelectedIndices.Count > 1 )
            {
                selectedFace.SelectedIndexChanged -= new EventHandler( selectedFace_SelectedIndexChanged );
                selectedFace.SelectedIndices.Clear( );
                selectedFace.SelectedIndices.Add( 0 );
                selectedFace.SelectedIndexChanged += new EventHandler( selectedFace_SelectedIndexChanged );
            }

            ListBox.SelectedIndexCollection indices = selectedFace.SelectedIndices;

            Station station = Project.ActiveProject as Station;
            if ( station != null )
            {
                ((Project)station).Selection.Clear( );

                foreach ( int index in indices )
                {
                    // Skips row 0 and any row without a matching list entry.
                    if ( (index - 1) >= 0 && (index - 1) < _newSelectedFaceList.Count )
                    {
                        Face face = _newSelectedFaceList[index - 1];
                        ((Project)station).Selection.Add( face );
                    }
                }
            }
        }
    } // end class
}
