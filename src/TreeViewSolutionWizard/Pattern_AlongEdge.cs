/*
 * Keeps an ordered list of boundary edges for a set of selected faces and shows them in a list box
 * and as highlights in the 3D view. Each edge is stored as a chain of positions (body, shell,
 * face, loop, coedge) inside the reference part, and every lookup walks that chain back to the
 * Edge. Row 0 of the list box is a fixed "add edge" entry, so list row r always shows edge r-1.
 * While the control is enabled and row 0 is selected, clicking an edge of a selected face in the
 * 3D view appends it, or marks it with "+" if it is already listed. Any change to the edge
 * collection raises Changed, which rebuilds the rows and both highlight indicators.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
	/*
	  Along Edge, provide for user to define the starting location and working direction
	*/
	public class Pattern_AlongEdge : UserControl
	{
		/// <summary>
		/// Part that owns the selected faces; every stored index is a position inside this part's
		/// bodies.
		/// </summary>
		Part _referencePart;
		/// <summary>
		/// Faces the user chose; only their edges can be picked or auto-detected.
		/// </summary>
		Face[] _faces;
		bool _enableControl = false;
		/// <summary>
		/// Ordered edge list returned by Edges; its Changed event drives the list box rebuild.
		/// </summary>
		EdgeInfoCollection _edgeInfos = new EdgeInfoCollection();

		/// <summary>
		/// Wire bodies of all listed edges, used to build the blue indicator.
		/// </summary>
		Part edgesPart;
		/// <summary>
		/// Wire bodies of the selected rows, used to build the dark green indicator.
		/// </summary>
		Part selectedEdgePart;
		IndicatorObject _indicatorEdge;
		IndicatorObject _indicatorSelectedEdge;
		/// <summary>
		/// Set while GraphicPicker_GraphicPick is attached to the static GraphicPick event, so it
		/// is never attached twice.
		/// </summary>
		bool _addPickSurfaceEvent = false;
		/// <summary>
		/// List row shown with a "+" prefix; 0 means no row is marked, since row 0 is never an
		/// edge.
		/// </summary>
		int _preSelectedEdgeIndex = 0; //index 0 is not valued because of references is index as 1


		GraphicControl _gc;

		#region System generated code
	 /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				EnableControl = false;
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		private System.Windows.Forms.Button _btnDelete;
		private System.Windows.Forms.Button _btnMoveDown;
		private System.Windows.Forms.Button _btnMoveUp;
		private System.Windows.Forms.Button _btnClearAllEdges;
		private System.Windows.Forms.Label _edgesListLabel;
		private System.Windows.Forms.ListBox _edgeListCtrl;
		private System.Windows.Forms.Button _btnAutoSelectEdges;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._btnDelete = new System.Windows.Forms.Button();
			this._btnMoveDown = new System.Windows.Forms.Button();
			this._btnMoveUp = new System.Windows.Forms.Button();
			this._btnClearAllEdges = new System.Windows.Forms.Button();
			this._edgesListLabel = new System.Windows.Forms.Label();
			this._edgeListCtrl = new System.Windows.Forms.ListBox();
			this._btnAutoSelectEdges = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _btnDelete
			// 
			this._btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._btnDelete.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.Delete;
			this._btnDelete.Location = new System.Drawing.Point(171, 90);
			this._btnDelete.Name = "_btnDelete";
			this._btnDelete.Size = new System.Drawing.Size(26, 23);
			this._btnDelete.TabIndex = 4;
			this._btnDelete.UseVisualStyleBackColor = true;
			this._btnDelete.Click += new System.EventHandler(this._btnDelete_Click);
			// 
			// _btnMoveDown
			// 
			this._btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._btnMoveDown.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.ArrowDown;
			this._btnMoveDown.Location = new System.Drawing.Point(171, 55);
			this._btnMoveDown.Name = "_btnMoveDown";
			this._btnMoveDown.Size = new System.Drawing.Size(26, 23);
			this._btnMoveDown.TabIndex = 3;
			this._btnMoveDown.UseVisualStyleBackColor = true;
			this._btnMoveDown.Click += new System.EventHandler(this._btnMoveDown_Click);
			// 
			// _btnMoveUp
			// 
			this._btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._btnMoveUp.Image = global::DRAVEVIO.Robotics.RSPP.Machining.Properties.Resources.ArrowUp;
			this._btnMoveUp.Location = new System.Drawing.Point(171, 20);
			this._btnMoveUp.Name = "_btnMoveUp";
			this._btnMoveUp.Size = new System.Drawing.Size(26, 23);
			this._btnMoveUp.TabIndex = 2;
			this._btnMoveUp.UseVisualStyleBackColor = true;
			this._btnMoveUp.Click += new System.EventHandler(this._btnMoveUp_Click);
			// 
			// _btnClearAllEdges
			// 
			this._btnClearAllEdges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._btnClearAllEdges.Location = new System.Drawing.Point(3, 261);
			this._btnClearAllEdges.Name = "_btnClearAllEdges";
			this._btnClearAllEdges.Size = new System.Drawing.Size(114, 23);
			this._btnClearAllEdges.TabIndex = 5;
			this._btnClearAllEdges.Text = "Clear All Edges";
			this._btnClearAllEdges.UseVisualStyleBackColor = true;
			this._btnClearAllEdges.Click += new System.EventHandler(this._btnClearAllEdges_Click);
			// 
			// _edgesListLabel
			// 
			this._edgesListLabel.AutoSize = true;
			this._edgesListLabel.Location = new System.Drawing.Point(3, 3);
			this._edgesListLabel.Name = "_edgesListLabel";
			this._edgesListLabel.Size = new System.Drawing.Size(54, 13);
			this._edgesListLabel.TabIndex = 0;
			this._edgesListLabel.Text = "Edge  List";
			// 
			// _edgeListCtrl
			// 
			this._edgeListCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._edgeListCtrl.FormattingEnabled = true;
			this._edgeListCtrl.HorizontalScrollbar = true;
			this._edgeListCtrl.Location = new System.Drawing.Point(3, 20);
			this._edgeListCtrl.Name = "_edgeListCtrl";
			this._edgeListCtrl.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._edgeListCtrl.Size = new System.Drawing.Size(166, 225);
			this._edgeListCtrl.TabIndex = 1;
			this._edgeListCtrl.SelectedIndexChanged += new System.EventHandler(this._edgeListCtrl_SelectedIndexChanged);
			this._edgeListCtrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this._edgeListCtrl_MouseUp);
			// 
			// _btnAutoSelectEdges
			// 
			this._btnAutoSelectEdges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._btnAutoSelectEdges.Location = new System.Drawing.Point(3, 303);
			this._btnAutoSelectEdges.Name = "_btnAutoSelectEdges";
			this._btnAutoSelectEdges.Size = new System.Drawing.Size(114, 23);
			this._btnAutoSelectEdges.TabIndex = 6;
			this._btnAutoSelectEdges.Text = "Auto Select Edges";
			this._btnAutoSelectEdges.UseVisualStyleBackColor = true;
			this._btnAutoSelectEdges.Click += new System.EventHandler(this._btnAutoSelectEdges_Click);
			// 
			// Pattern_AlongEdge
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._btnAutoSelectEdges);
			this.Controls.Add(this._btnDelete);
			this.Controls.Add(this._btnMoveDown);
			this.Controls.Add(this._btnMoveUp);
			this.Controls.Add(this._btnClearAllEdges);
			this.Controls.Add(this._edgesListLabel);
			this.Controls.Add(this._edgeListCtrl);
			this.Name = "Pattern_AlongEdge";
			this.Size = new System.Drawing.Size(200, 330);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="referencePart">Part of selected face</param>
		/// <param name="faces">List of selected faces</param>
		public Pattern_AlongEdge( Part referencePart, Face[] faces )
		{
			InitializeComponent();
			_referencePart = referencePart;
			_faces = faces;
			_edgesListLabel.Text = ResManager.GetString( "AlongEdge_EdgeList" );
			// Fixed row 0, added before any edge so that edge rows start at 1.
			_edgeListCtrl.Items.Add( ResManager.GetString( "AlongEdge_AddEdge" ) );
			_btnClearAllEdges.Text = ResManager.GetString( "AlongEdge_ClearAllPoints" );
			_btnMoveUp.Image = Properties.Resources.MoveUpArrow;
			_btnMoveDown.Image = Properties.Resources.MoveDownArrow;
			_btnDelete.Image = Properties.Resources.Remove;
			SetBtnStatus();

			// Attached last, after the fixed row exists, so that later rebuilds keep row 0 in
			// place.
			_edgeInfos.Changed += _edgeInfoList_Changed;
		}

		//To get the edge collection of boundary
		public EdgeInfoCollection GetBoundary()
		{
			// Every index starts at -1 and is overwritten by the search loops below, which look up
			// the face's body, shell and face positions in ReferencePart.
			EdgeInfoCollection allEdgeInfos = new EdgeInfoCollection();
			int bodyIndex = -1;
			int shellIndex = -1;
			int faceIndex = -1;
			int loopIndex = -1;
			int coedgeIndex = -1;

			//To get all the edges; an edge shared by two selected faces occurs twice
			foreach( Face face in _faces )
			{
				Shell shell = face.Parent as Shell;
				Body body = shell.Parent as Body;
				for( int k = 0; k < ReferencePart.Bodies.Count; k++ )
				{
					if( body == ReferencePart.Bodies[k] )
					{
						bodyIndex = k;
						break;
					}
				}
				for( int j = 0; j < body.Shells.Count; j++ )
				{
					if( shell == body.Shells[j] )
					{
						shellIndex = j;
						break;
					}
				}
				for( int i = 0; i < shell.Faces.Count; i++ )
				{
					if( face == shell.Faces[i] )
					{
						faceIndex = i;
						break;
					}
				}

				for( int i = 0; i < face.Loops.Count; i++ )
				{
					Loop loop = face.Loops[i];
					loopIndex = i;
					for( int j = 0; j < loop.Coedges.Count; j++ )
					{
						coedgeIndex = j;
						EdgeInfo edgeInfo = new EdgeInfo();
						edgeInfo.BodyIndex = bodyIndex;
						edgeInfo.ShellIndex = shellIndex;
						edgeInfo.FaceIndex = faceIndex;
						edgeInfo.LoopIndex = loopIndex;
						edgeInfo.CoedgeIndex = coedgeIndex;

						allEdgeInfos.Add( edgeInfo );
					}
				}
			}

			//To find the edge which needed to be delete from Total collection
			EdgeInfoCollection retVal = new EdgeInfoCollection();
			// Takes entries from the front; when FindSameVerticeEdge returns a match, both entries
			// are dropped and neither is returned. Example: two selected faces with four coedges
			// each give 8 entries; if the only match is the one edge they share, that pair is
			// removed and 6 edges are returned.
			while( allEdgeInfos.Count > 0 )
			{
				EdgeInfo tmpEdgeInfo = allEdgeInfos [ 0 ];
				allEdgeInfos.RemoveAt( 0 );
				int sameVerticeEdgeIndex = allEdgeInfos.FindSameVerticeEdge( ReferencePart, tmpEdgeInfo );
				if( sameVerticeEdgeIndex > -1 )
					allEdgeInfos.RemoveAt( sameVerticeEdgeIndex );
				else
					retVal.Add( tmpEdgeInfo );
			}

			return retVal;
		}

		public EdgeInfoCollection Edges
		{
			get
			{
				return _edgeInfos;
			}
		}

		#region Surface, Helper method, and event handle for availability
		/// <summary>
		/// Turning the control on sets the 3D picker to faces, subscribes to picks and selects row
		/// 0. Turning it off unsubscribes. Both paths rebuild the indicators, and setting the same
		/// value again does nothing.
		/// </summary>
		public bool EnableControl
		{
			get
			{
				return _enableControl;
			}
			set
			{
				if( _enableControl != value )
				{
					_enableControl = value;
					if( _enableControl )
					{
						// Face selection with face and curve snapping lets a click land on a face
						// near one of its edges, which is what the pick handler looks for.
						if( GraphicControl.ActiveGraphicControl != null && GraphicControl.ActiveGraphicControl.Picker != null )
						{
							GraphicControl.ActiveGraphicControl.Picker.SelectionMode = SelectionModes.Face;
							GraphicControl.ActiveGraphicControl.Picker.SnapMode = DRAVEVIO.Robotics.RobotStudio.Stations.Forms.SnapMode.Face | DRAVEVIO.Robotics.RobotStudio.Stations.Forms.SnapMode.Curves;
						}
						if( !_addPickSurfaceEvent )
						{
							DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicPicker.GraphicPick += new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicPickEventHandler( GraphicPicker_GraphicPick );
							_addPickSurfaceEvent = true;
						}
						// Row 0 must be selected for picks to add edges.
						_edgeListCtrl.SelectedIndex = 0;
					}
					else
					{
						if( _addPickSurfaceEvent )
						{
							// A new delegate for the same target and method compares equal, so
							// this removes the handler attached earlier.
							DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicPicker.GraphicPick -= new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicPickEventHandler( GraphicPicker_GraphicPick );
							_addPickSurfaceEvent = false;
						}
					}
					// When disabled, the rebuild only removes the old indicators.
					UpdateIndicator();
				}	
			}
		}

		public Part ReferencePart
		{
			get
			{
				return _referencePart;
			}
		}

		public void UpdateIndicator()
		{
			// Old indicators are always removed first; new ones are built only while enabled.
			RemoveIndicator();
			if( _enableControl )
			{
				edgesPart = new Part();
				foreach( EdgeInfo edgeInfo in Edges )
				{
					try
					{
						Edge edge = ReferencePart.Bodies[edgeInfo.BodyIndex].Shells[edgeInfo.ShellIndex].Faces[edgeInfo.FaceIndex].Loops[edgeInfo.LoopIndex].Coedges[edgeInfo.CoedgeIndex].Edge;
						Part edgePart = edge.Body.Parent as Part;
						// Joining the edge with itself at zero tolerance gives a separate wire
						// body that can be shown without changing the part.
						Body[] joinedBodies = Body.JoinEdges(new Edge[] { edge, edge }, 0.0);
						if( joinedBodies != null && joinedBodies.Length > 0 )
						{
							// The copy gets the owning part's global matrix so the highlight lies
							// on the part in the 3D view.
							joinedBodies[0].Transform.GlobalMatrix = edgePart.Transform.GlobalMatrix;
							edgesPart.Bodies.Add(joinedBodies[0]);
						}
					}
					catch(Exception ex)
					{
						// An edge whose index chain or join fails is skipped, and the rest are
						// still drawn.
						string msg = ex.Message;
					}
				}
				_indicatorEdge = IndicatorObject.CreateIndicator_FromPart(edgesPart, 1.0, System.Drawing.Color.Blue);

				if( this._edgeInfos != null && this._edgeInfos.Count > 0 )
				{
					// Nothing is drawn in green when only row 0 is selected or nothing is
					// selected.
					if( _edgeListCtrl.SelectedIndex > 0 )
					{
						System.Windows.Forms.ListBox.SelectedIndexCollection indexCollection = _edgeListCtrl.SelectedIndices;
						if( indexCollection.Count > 0 )
						{
							selectedEdgePart = new Part();
							foreach( int i in indexCollection )
							{
								if( i > 0 )
								{
									// Row i shows edge i-1; row 0 is skipped by the check above.
									EdgeInfo edgeInfo = _edgeInfos[i - 1];

									Edge edge = ReferencePart.Bodies[edgeInfo.BodyIndex].Shells[edgeInfo.ShellIndex].Faces[edgeInfo.FaceIndex].Loops[edgeInfo.LoopIndex].Coedges[edgeInfo.CoedgeIndex].Edge;
									Part edgePart = edge.Body.Parent as Part;
									Body[] joinedBodies = Body.JoinEdges( new Edge[] { edge, edge }, 0.0 );
									if( joinedBodies != null && joinedBodies.Length > 0 )
									{
										joinedBodies[0].Transform.GlobalMatrix = edgePart.Transform.GlobalMatrix;
										selectedEdgePart.Bodies.Add( joinedBodies[0] );
									}
								}
							}
							_indicatorSelectedEdge = IndicatorObject.CreateIndicator_FromPart( selectedEdgePart, 1.0, System.Drawing.Color.DarkGreen );
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the list rows from _edgeInfos, reusing existing rows and trimming extra ones.
		/// The selection handler is detached meanwhile so that rewriting rows does not run
		/// selection logic.
		/// </summary>
		void _edgeInfoList_Changed( object r, EventArgs e )
		{
			_edgeListCtrl.SelectedIndexChanged -= _edgeListCtrl_SelectedIndexChanged;
			int index = _edgeListCtrl.SelectedIndex;
			_edgeListCtrl.SuspendLayout();
			for( int j = 0; j < _edgeInfos.Count; j++ )
			{
				EdgeInfo f = _edgeInfos [j];
				// Row j+1 shows edge j; a row is appended only when the list is too short, and
				// appended rows never carry the "+" mark.
				if( _edgeListCtrl.Items.Count < ( j + 2 ) )
				{
					_edgeListCtrl.Items.Add( "Edge(" + f.BodyIndex + " " + f.ShellIndex + " " + f.FaceIndex + " " + f.LoopIndex + " " + f.CoedgeIndex + ")" );
				}
				else
				{
					int i = j + 1;
					//The format is "Edge(0 0 5 2 3)"; the pre-selected item is marked as "+Edge(0 0 5 2 3)". 
					if( _preSelectedEdgeIndex == i )
						_edgeListCtrl.Items[ i ] = "+Edge(" + f.BodyIndex + " " + f.ShellIndex + " " + f.FaceIndex + " " + f.LoopIndex + " " + f.CoedgeIndex + ")";
					else
						_edgeListCtrl.Items[ i ] = "Edge(" + f.BodyIndex + " " + f.ShellIndex + " " + f.FaceIndex + " " + f.LoopIndex + " " + f.CoedgeIndex + ")";
				}
			}
			// Drops rows left over after removals, so the list always has exactly Count + 1 rows.
			while( _edgeListCtrl.Items.Count > ( _edgeInfos.Count + 1 ) )
			{
				_edgeListCtrl.Items.RemoveAt( _edgeListCtrl.Items.Count - 1 );
			}
			_edgeListCtrl.ResumeLayout();
			// The saved row is restored, clamped to the last row. Example: with 3 edges and row 3
			// selected, deleting one leaves rows 0 to 2, so row 2 is selected.

			//Calcalate whether the originnal index is valid or not
			if( index > _edgeListCtrl.Items.Count - 1 )
			{
				_edgeListCtrl.SelectedIndex = _edgeListCtrl.Items.Count - 1;
			}
			else
			{
				_edgeListCtrl.SelectedIndex = index;
			}
			UpdateIndicator();
			_edgeListCtrl.SelectedIndexChanged += _edgeListCtrl_SelectedIndexChanged;
		}

		//Delete the last effect
		void removePreSelectedFlag( int validSelectedIndex )
		{
			// Only rows 1 to Count-1 can hold the mark; 0 means none is marked.
			if( _preSelectedEdgeIndex < _edgeListCtrl.Items.Count && _preSelectedEdgeIndex > 0 )
			{
				_edgeListCtrl.SelectedIndexChanged -= _edgeListCtrl_SelectedIndexChanged;
				string preItem = _edgeListCtrl.Items[ _preSelectedEdgeIndex ] + "";
				// The row text is replaced by removing and re-inserting it without its first
				// character, the "+".
				_edgeListCtrl.Items.RemoveAt( _preSelectedEdgeIndex );

				//Insert a unselected item
				_edgeListCtrl.Items.Insert( _preSelectedEdgeIndex, preItem.Substring( 1 ) );
				// Removing the row can drop the selection, so the caller's index is re-selected
				// when it is in range; -1 skips this.
				_preSelectedEdgeIndex = 0;

				//Because unselected item is inserted, swith to right index
				if( validSelectedIndex >= 0 && validSelectedIndex < _edgeListCtrl.Items.Count )
				{
					_edgeListCtrl.SelectedIndex = validSelectedIndex;
				}
				_edgeListCtrl.SelectedIndexChanged += _edgeListCtrl_SelectedIndexChanged;
			}
		}

		void GraphicPicker_GraphicPick( object sender, DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicPickEventArgs e )
		{
			// Picks count only when row 0 is selected, the control is enabled and the picked
			// object is a face. Any other pick clears the "+" mark at the end of the method.
			if( _edgeListCtrl.SelectedIndex == 0 && _enableControl == true &&
				e.PickedObject is Face )
			{
				Face face = e.PickedObject as Face;

				//Take a sphere for calculation
				Vector3 relativePickedPosition = new Vector3( e.PickedPosition.x, e.PickedPosition.y, e.PickedPosition.z );

				//To see whether the face is in collection
				bool isFaceInCollection = false;
				// A face outside _faces returns early and leaves any "+" mark as it is.
				foreach( Face curFace in _faces )
				{
					if( curFace.Equals( face ) )
					{
						isFaceInCollection = true;
						break;
					}
				}

				//if it is out of collection region, all occur effect are same as no-pick effect
				if( isFaceInCollection == false )
					return;

					EdgeInfo edgeInfo = new EdgeInfo();
				// Searches ReferencePart for the picked face to get the same index chain that
				// EdgeInfo stores.
				for( int i = 0; i < ReferencePart.Bodies.Count; i++ )
				{
					Body refBody = ReferencePart.Bodies[i];
					for( int j = 0; j < refBody.Shells.Count; j++ )
					{
						Shell shell = refBody.Shells[j];
						for( int k = 0; k < shell.Faces.Count; k++ )
						{
							Face curFace = shell.Faces[k];
							if( curFace.Equals( face ) )
							{
								for( int m = 0; m < curFace.Loops.Count; m++ )
								{
									Loop loop = curFace.Loops[m];
									for( int n = 0; n < loop.Coedges.Count; n++ )
									{
										Coedge coedge = loop.Coedges[n];
										Edge curEdge = coedge.Edge;
										try
										{
											// The first coedge whose wire body meets a sphere of
											// radius 0.001 around the picked point is taken as the
											// picked edge.
											Body[] picBody = Body.JoinEdges( new Edge[] { curEdge, curEdge }, 0.0 );
											if( picBody != null && picBody.Length > 0 )
											{
												Part edgePart = curEdge.Body.Parent as Part;
												picBody[0].Transform.GlobalMatrix = edgePart.Transform.GlobalMatrix;

												Body border = Body.CreateSolidSphere( relativePickedPosition, 0.001 );
												Body contain = Body.CreateIntersectionCurve( picBody [0], border );
												if( contain != null )
												{
													edgeInfo.BodyIndex = i;
													edgeInfo.ShellIndex = j;
													edgeInfo.FaceIndex = k;
													edgeInfo.LoopIndex = m;
													edgeInfo.CoedgeIndex = n;
													// IndexOf locates the edge among the listed entries;
													// a match marks its row with "+" instead of adding
													// it again.
													int index = Edges.IndexOf( edgeInfo );
													if( index >= 0 )
													{
														//When edge is in the edge list control, mack the relevant items as advance flag "+", and move the current verticle bar to this item
														removePreSelectedFlag(-1); //Remve the advance flag at the first time
														_edgeListCtrl.SelectedIndexChanged -= _edgeListCtrl_SelectedIndexChanged;
														// List row = collection index + 1.
														_preSelectedEdgeIndex = index + 1;
														string preItem = _edgeListCtrl.Items[ _preSelectedEdgeIndex ] + "";
														_edgeListCtrl.Items.RemoveAt( _preSelectedEdgeIndex );
														_edgeListCtrl.Items.Insert( _preSelectedEdgeIndex, "+" + preItem );
														// Scrolls the list so the marked row is at the top.
														_edgeListCtrl.TopIndex = index;
														_edgeListCtrl.SelectedIndexChanged += _edgeListCtrl_SelectedIndexChanged;
													}
													else
													{
														//Because only one ItemCollection is allow to add at a time, only remove the selected flag at second time
														Edges.Add( edgeInfo );
														//Chage the advance flag coresponding to top of edge list control
														_edgeListCtrl.TopIndex = _edgeListCtrl.Items.Count - 1;
														// Edges.Add has already rebuilt the rows and kept
														// the old "+" text; this call strips it afterwards.
														removePreSelectedFlag(-1);
													}
													//Changed the selected flag for picked surface
													_edgeListCtrl.SelectedIndex = 0;
													return;
												}
											}
										}
										catch( Exception )
										{
										}
									}
								}
								// The picked face was found but no edge passed the sphere test, so
								// nothing changes and any mark stays.
								return;
							}
						}
					}
				}
				return;
			}
			removePreSelectedFlag(-1);
		}
		#endregion

		
		#region Event handle for list control
		void _edgeListCtrl_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Clears the "+" mark and re-selects the row the user just chose, because re-inserting
			// the row may have lost the selection.
			removePreSelectedFlag( _edgeListCtrl.SelectedIndex );

			// SelectedIndex is the lowest selected row, so row 0 among a multi-selection collapses
			// the selection to row 0 alone.
			if( _edgeListCtrl.SelectedIndex == 0 )
			{
				if( _edgeListCtrl.SelectedIndices.Count > 0 )
				{
					_edgeListCtrl.SelectedIndexChanged -= _edgeListCtrl_SelectedIndexChanged;
					_edgeListCtrl.SelectedIndices.Clear();
					_edgeListCtrl.SelectedIndices.Add( 0 );
					_edgeListCtrl.SelectedIndexChanged += _edgeListCtrl_SelectedIndexChanged;
				}
			}
			else if( _edgeListCtrl.SelectedIndex > 0 )
			{
				// Choosing an edge row clears the station's selection.
				Station station = Project.ActiveProject as Station;
				if( station != null )
					station.Selection.Clear();
			}
			SetBtnStatus();
			UpdateIndicator();
		}

		/// <summary>
		/// Row 1 cannot move up. Example: row 3 holds edge 2; it is removed, inserted at index 1
		/// and row 2 is then selected.
		/// </summary>
		private void _btnMoveUp_Click(object sender, System.EventArgs e)
		{
			if( _edgeListCtrl.SelectedIndex > 1 )
			{
				int i = _edgeListCtrl.SelectedIndex;
				EdgeInfo edgeInfo = Edges [_edgeListCtrl.SelectedIndex - 1];
				// Changed is detached for the removal so that only the insert rebuilds the list.
				_edgeInfos.Changed -= _edgeInfoList_Changed;
				Edges.RemoveAt( _edgeListCtrl.SelectedIndex - 1);
				_edgeInfos.Changed += _edgeInfoList_Changed;
				Edges.Insert(i-2, edgeInfo);
				// Clears the other selected rows without triggering the handler. Setting
				// SelectedIndex afterwards does trigger it, which refreshes the buttons and
				// indicators.
				_edgeListCtrl.SelectedIndexChanged -= _edgeListCtrl_SelectedIndexChanged;
				_edgeListCtrl.SelectedIndices.Clear();
				_edgeListCtrl.SelectedIndexChanged += _edgeListCtrl_SelectedIndexChanged;
				_edgeListCtrl.SelectedIndex = i-1;
			}
		}

		private void _btnMoveDown_Click(object sender, System.EventArgs e)
		{
			// Example with 4 edges: row 2 holds edge 1; after removal 3 remain, it is inserted at
			// index 2 and row 3 is selected.
			if( _edgeListCtrl.SelectedIndex > 0 &&
				_edgeListCtrl.SelectedIndex < _edgeListCtrl.Items.Count - 1 )
			{
				int i = _edgeListCtrl.SelectedIndex;
				EdgeInfo edgeInfo = Edges[_edgeListCtrl.SelectedIndex - 1];
				_edgeInfos.Changed -= _edgeInfoList_Changed;
				Edges.RemoveAt(_edgeListCtrl.SelectedIndex - 1);
				_edgeInfos.Changed += _edgeInfoList_Changed;
				Edges.Insert(i, edgeInfo);
				_edgeListCtrl.SelectedIndexChanged -= _edgeListCtrl_SelectedIndexChanged;
				_edgeListCtrl.SelectedIndices.Clear();
				_edgeListCtrl.SelectedIndexChanged += _edgeListCtrl_SelectedIndexChanged;
				_edgeListCtrl.SelectedIndex = i+1;
			}
		}

		private void _btnDelete_Click(object sender, System.EventArgs e)
		{
			// Only edge rows can be deleted; the Changed rebuild clamps the selection afterwards.
			if( _edgeListCtrl.SelectedIndex > 0 )
			{
				int index = _edgeListCtrl.SelectedIndex;
				Edges.RemoveAt( _edgeListCtrl.SelectedIndex - 1);
			}
			SetBtnStatus();
		}

		private void _btnClearAllEdges_Click(object sender, System.EventArgs e)
		{
			if( MessageBox.Show( ResManager.GetString( "MSG_ClearAllSelectedEdges" ), this.Text, MessageBoxButtons.OKCancel ) == DialogResult.OK )
			{
				Edges.Clear();
				// Returns to row 0 so that picking can resume, and drops any "+" row index.
				_edgeListCtrl.SelectedIndex = 0;
				_preSelectedEdgeIndex = 0;
				SetBtnStatus();
			}
		}

		/// <summary>
		/// Move and delete act on a single edge row. Multiple rows, no row or row 0 disable all
		/// three buttons. Row 1 cannot move up, and the last row cannot move down.
		/// </summary>
		private void SetBtnStatus()
		{
			if( _edgeListCtrl.SelectedIndices.Count > 1 )
			{
				this._btnMoveUp.Enabled = false;
				this._btnMoveDown.Enabled = false;
				this._btnDelete.Enabled = false;
			}
			else
			{
				//Solve the problem of selecting none item after deleteing the last item
				if( _edgeListCtrl.SelectedIndex <= 0 )
				{
					this._btnMoveUp.Enabled = false;
					this._btnMoveDown.Enabled = false;
					this._btnDelete.Enabled = false;
				}
				else if( _edgeListCtrl.SelectedIndex == 1 &&
					_edgeListCtrl.Items.Count > 2 )
				{
					// Row 1 with more edges below it can move down or be deleted.
					this._btnMoveUp.Enabled = false;
					this._btnMoveDown.Enabled = true;
					this._btnDelete.Enabled = true;
				}
				else if( _edgeListCtrl.SelectedIndex == 1 &&
					_edgeListCtrl.Items.Count == 2 )
				{
					// Row 1 is the only edge, so it can only be deleted.
					this._btnMoveUp.Enabled = false;
					this._btnMoveDown.Enabled = false;
					this._btnDelete.Enabled = true;
				}
				else if( _edgeListCtrl.SelectedIndex == _edgeListCtrl.Items.Count - 1 )
				{
					this._btnMoveUp.Enabled = true;
					this._btnMoveDown.Enabled = false;
					this._btnDelete.Enabled = true;
				}
				else
				{
					this._btnMoveUp.Enabled = true;
					this._btnMoveDown.Enabled = true;
					this._btnDelete.Enabled = true;
				}
			}
			// With only row 0 present nothing can move, whatever the branches above set.
			if( _edgeListCtrl.Items.Count <= 1 )
			{
				this._btnMoveUp.Enabled = false;
				this._btnMoveDown.Enabled = false;
			}
		}
		#endregion

		private void _edgeListCtrl_MouseUp(object sender, MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Right )
			{
				int index;
				System.Windows.Forms.ListBox.SelectedIndexCollection indexCollection = _edgeListCtrl.SelectedIndices;
				// The menu appears only when exactly one row is selected and the click lands on
				// that same edge row.
				if( indexCollection != null && indexCollection.Count == 1 )
				{
					index = _edgeListCtrl.IndexFromPoint( e.Location );
					System.Drawing.Point point;
					point = new System.Drawing.Point( );
					// The menu is placed at the click point converted to screen coordinates.
					point = _edgeListCtrl.PointToScreen( e.Location );
					if( index != -1 && index > 0 && _edgeListCtrl.SelectedIndex == index )
					{
						_edgeListCtrl.SelectedIndex = index;

						ContextMenuStrip listContextMenu = new ContextMenuStrip();
						ToolStripMenuItem examineMenuItem = new ToolStripMenuItem( ResManager.GetString( "CREATEMS_MenuExamine" ) );
						examineMenuItem.Click += new EventHandler( examineMenuItem_Click );
						listContextMenu.Items.Add( examineMenuItem );
						listContextMenu.Dock = DockStyle.Right;
						if( _edgeListCtrl.Items.Count == 1 )
							listContextMenu.Enabled = false;
						listContextMenu.Closed += ( s, a ) => BeginInvoke( new MethodInvoker( listContextMenu.Dispose ) );
						listContextMenu.Show( point );
					}
				}
			}
		}

		void examineMenuItem_Click( object sender, EventArgs e )
		{
			// Views the selected edge from its midpoint in world coordinates.
			if( _edgeListCtrl.SelectedIndex > 0 )
			{
				EdgeInfo edgeInfo = Edges [ _edgeListCtrl.SelectedIndex - 1 ];
				Edge edge = ReferencePart.Bodies[edgeInfo.BodyIndex].Shells[edgeInfo.ShellIndex].Faces[edgeInfo.FaceIndex].Loops[edgeInfo.LoopIndex].Coedges[edgeInfo.CoedgeIndex].Edge;
				_gc = MainClass.GetGraphicControl();
				if( _gc != null )
				{
					// The midpoint is taken through the body's global matrix so it matches the
					// edge's place in the 3D view.
					Vector3 edgeMidPoint = edge.MidPoint.TransformPoint( edge.Body.Transform.GlobalMatrix, Matrix4.Identity );
					// The distance passed is a quarter of the edge length; a 200 long edge gives
					// 50.
					_gc.ExaminePoint( edgeMidPoint, edge.Length / 4.0, 0.2f );
				}
			}
		}

		/*Remove indicator object*/
		private void RemoveIndicator()
		{
			// Fields are nulled after removal so repeated calls do nothing.
			if( _indicatorEdge != null )
			{
				_indicatorEdge.Remove();
				_indicatorEdge = null;
			}
			if( _indicatorSelectedEdge != null )
			{
				_indicatorSelectedEdge.Remove();
				_indicatorSelectedEdge = null;
			}
		}

        private void _btnAutoSelectEdges_Click(object sender, EventArgs e)
        {
			// Replacing a non-empty list needs confirmation; an empty list is filled straight from
			// GetBoundary.
			if( Edges.Count > 0 )
			{
				if( MessageBox.Show( ResManager.GetString( "MSG_AutoSelectedEdges" ), this.Text, MessageBoxButtons.OKCancel ) == DialogResult.OK )
				{
					// Cancelling keeps the current edges unchanged.
					_preSelectedEdgeIndex = 0;
					Edges.Clear();
					Edges.AddRange(GetBoundary().ToList().ToArray());
				}
			}
			else
			{
				Edges.AddRange(GetBoundary().ToList().ToArray());
			}

		}
    }
}
