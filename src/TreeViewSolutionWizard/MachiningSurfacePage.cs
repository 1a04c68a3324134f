/*
 * Lets the user either pick an existing machining surface from the task's surface node in the
 * browser tree or build a new one in an embedded editor. The chosen name and faces are written
 * back to the shared WizardData when the page closes. OpenThisPage fills the combo box, where
 * index 0 always means "create new", and subscribes to the editor's change event; CloseThisPage
 * stores the results and unsubscribes. Picking another surface, or changing the faces in the
 * editor, empties the points and edges already chosen in three patterns, after a notice.
 * ValidatePage checks the faces in both modes, and the name and part rules only for a new surface.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.Properties;

using System;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable 1591

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
	public class MachiningSurfacePage : UserControl, IWizardPage
	{
		WizardData _wizardData;
		System.Windows.Forms.ComboBox _selectMSurfaceCtrl;
		CreateMachiningSurfaceEditor _createMSurfaceEdit;
		private System.Windows.Forms.Label _selectMSurfaceLabel;
		private System.Windows.Forms.Label _createMSurfaceLabel;
		/// <summary>
		/// Cleared at the start of OpenThisPage and set at its end, so selection changes made
		/// while the combo box is filled don't trigger the clearing notice.
		/// </summary>
		bool _pageOpened = false;

		public MachiningSurfacePage(WizardData wizardData)
		{
			InitializeComponent();
			
			_wizardData = wizardData;
			
            // With the designer sizes, the editor sits at Y = 66 + 13 + 3 = 82, matches the combo
            // box width (203), and its height is 428 - 79 = 349, so it ends level with the
            // description text box.
            _createMSurfaceEdit = new CreateMachiningSurfaceEditor();
			_createMSurfaceEdit.BorderStyle = BorderStyle.FixedSingle;
            _createMSurfaceEdit.InitializeEdit(_wizardData.ControllerIndex, _wizardData.TaskIndex, false);
            _createMSurfaceEdit.Location = new Point(3, _createMSurfaceLabel.Location.Y + _createMSurfaceLabel.Height + 3);
            _createMSurfaceEdit.Width = _selectMSurfaceCtrl.Width;
            _createMSurfaceEdit.Height = _descriptionTextCtrl.Bottom - _createMSurfaceLabel.Bottom;
			this.Controls.Add(_createMSurfaceEdit);

			_selectMSurfaceLabel.Text = ResManager.GetString("W_P0_SelectMachiningSurface");
			_createMSurfaceLabel.Text = ResManager.GetString("W_P0_CreateMachiningSurface");
			
			_descriptionPicCtrl.Image = WizardImages.W_P0_MachiningSurfacesPic;
			_descriptionTextCtrl.Text = ResManager.GetString("W_P0_MachiningSurfaceDescription");
		}

		//If exist other pattern, points, edges,
		//when change machining surface, should clear them to avoid to let
		//point or edge not out of the surface
		private void ClearPointEdgeSelection()
		{
			// One notice covers all three lists, and it shows only if at least one of them is
			// non-empty; the lists are then cleared together and the user has no way to keep them.
			if (_pageOpened)
			{
				//Should not use the name to find the instane, because name may be changed.
				PatternCustomizedPlaneCutting planeCuttingPattern = _wizardData.PatternInfo.Patterns[1] as PatternCustomizedPlaneCutting;
				PatternCustomizedPoints pointsPattern = _wizardData.PatternInfo.Patterns[4] as PatternCustomizedPoints;
				PatternEdges edgesPattern = _wizardData.PatternInfo.Patterns[5] as PatternEdges;

				if (planeCuttingPattern.Points.Count > 0 || pointsPattern.Points.Count > 0 || edgesPattern.Edges.Count > 0)
				{
					MessageBox.Show(ResManager.GetString("MSG_DLG_SURFACE_CHAGNED"), ResManager.GetString("PP_APPNAME"),
					MessageBoxButtons.OK, MessageBoxIcon.Information);
					planeCuttingPattern.Points.Clear();
					pointsPattern.Points.Clear();
					edgesPattern.Edges.Clear();
				}
			}
		}
		#region IWizardPage Members

		public string GetPageTitle()
		{
			return ResManager.GetString("W_P0_MachiningSurfacePageTitle");
		}

		public string GetHelpDescription()
		{
			return ResManager.GetString("W_P0_MachiningSurfacePageHelp"); 
		}

		public bool ValidatePage()
		{
            string mSurfaceName = _createMSurfaceEdit.GetSurfaceName();
            Face[] faceList = _createMSurfaceEdit.GetFaceList().ToArray();
			_errorProvider.Clear();
			// This check runs before the mode test, so even a selected existing surface must leave
			// the editor with at least one face.
			if (faceList == null || faceList.Length <= 0)
			{
                _errorProvider.SetError(_createMSurfaceEdit, ResManager.GetString("W_P0_Error_MustSelectMachiningSurface"));
				return false;
			}

			LgTask task = new LgTask(_wizardData.Task);
			PpBrowser browser = ((DRAVEVIO.Robotics.RobotStudio.Environment.Window)MainClass.BrowserToolWindow).Control.Controls[0] as PpBrowser;
			TreeNode surfaceListNode = browser.GetSurfaceListNode(task.ControllerIndex, task.TaskIndex);

			// Index 0 is the "create new surface" entry, and only a new surface needs its name and
			// faces checked.
			if (_selectMSurfaceCtrl.SelectedIndex == 0)
			{
				if (mSurfaceName == null || mSurfaceName == string.Empty)
				{
                    _errorProvider.SetError(_createMSurfaceEdit, ResManager.GetString("W_P0_Error_NameNotEmpty"));
					return false;
				}
				if (!task.IsValidRapidNameNotInUse(mSurfaceName))
				{
                    _errorProvider.SetError(_createMSurfaceEdit, ResManager.GetString("W_P0_Error_NameAlreadyExistOrRapidWrong"));
					return false;
				}

				// The browser comparison ignores case, so "Surface1" is rejected when "surface1"
				// is already listed, even if the RAPID check passed.
				foreach (TreeNode n in surfaceListNode.Nodes)
				{
					if (n.Text.ToLower() == mSurfaceName.ToLower())
					{
                        _errorProvider.SetError(_createMSurfaceEdit, ResManager.GetString("W_P0_Error_NameAlreadyExistOrRapidWrong"));
						return false;
					}
				}

				Station station = Project.ActiveProject as Station;
                
                // Each face's body must belong to a part that has a parent and whose name is among
                // the station's graphic components.
                foreach (Face f in faceList)
                {
                    Part part = f.Body.Parent as Part;
                    if (part.Parent == null || !station.GraphicComponents.Contains(part.Name))
                    {
                        _errorProvider.SetError(_createMSurfaceEdit, ResManager.GetString("MSG_DLG_FACES_MUST_FROM_PART"));
                        return false;
                    }
                }
                
				//Check if all of the faces are from the same part.

				Part fromPart = null;
				// The first face sets fromPart and each later face must equal it; with faces from
				// parts A, A, B the check fails on the third face.
				foreach (Face f in faceList)
				{
					Part p = f.Body.Parent as Part;
					if (fromPart != null && !fromPart.Equals(p))
					{
                        _errorProvider.SetError(_createMSurfaceEdit, ResManager.GetString("W_P0_Error_FacesMustFromTheSamePart"));
						return false;
					}
					fromPart = p;
				}
			}

			return true;
		}

		/// <summary>
		/// The handler is attached here and detached in CloseThisPage, so editor changes only clear
		/// patterns while this page is showing.
		/// </summary>
		public bool OpenThisPage()
        {
			_pageOpened = false;
            _createMSurfaceEdit.SurfaceChanged += new CreateMachiningSurfaceEditor.SurfaceChangedHandler(_createMSurfaceEdit_SurfaceChanged);
			LgTask task = new LgTask(_wizardData.Task);
			PpBrowser browser = ((DRAVEVIO.Robotics.RobotStudio.Environment.Window)MainClass.BrowserToolWindow).Control.Controls[0] as PpBrowser;
			TreeNode surfaceListNode = browser.GetSurfaceListNode(task.ControllerIndex, task.TaskIndex);
			// Setting index 0 on the freshly cleared list resets the editor through the selection
			// handler before any saved surface is restored.
			_selectMSurfaceCtrl.Items.Clear();
			_selectMSurfaceCtrl.Items.Add( ResManager.GetString("W_P0_CreateNewSurface"));
			_selectMSurfaceCtrl.SelectedIndex = 0;
			foreach (TreeNode i in surfaceListNode.Nodes)
			{
				NodeMachiningSurface ms = i.Tag as NodeMachiningSurface;
				if (ms != null)
				{
					// Surfaces without faces are left out of the list and can't be picked.
					if (ms.FaceList != null && ms.FaceList.Length > 0)
					{
						int pos = _selectMSurfaceCtrl.Items.Add(i.Text);
						if (_wizardData.MachiningSurfaceName != null)
						{
							// The match is exact and case-sensitive; a saved name that matches no
							// listed surface leaves the "create new" entry selected.
							if (i.Text.CompareTo(_wizardData.MachiningSurfaceName) == 0)
							{
								_selectMSurfaceCtrl.SelectedIndex = pos;
							}
						}
					}
				}
			}

            // Restores a new surface that was still being defined when the user last left this
            // page.
            if (_selectMSurfaceCtrl.SelectedIndex == 0 && _wizardData.MachiningSurfaceName != null)
            {
                _createMSurfaceEdit.InitializeEdit(_wizardData.ControllerIndex, _wizardData.TaskIndex, _wizardData.MachiningSurfaceName, _wizardData.MachiningSurface, false, true);
            }
			_pageOpened = true;
			return true;
		}

		/// <summary>
		/// Stores the editor's state even when an existing surface was picked, so later pages
		/// always read the name and faces from WizardData.
		/// </summary>
		public void CloseThisPage()
		{
            _wizardData.MachiningSurfaceName = _createMSurfaceEdit.GetSurfaceName();
            _wizardData.MachiningSurface = _createMSurfaceEdit.GetFaceList().ToArray();
            // Removing works with a new delegate instance because delegates compare equal by
            // target and method.
            _createMSurfaceEdit.SurfaceChanged -= new CreateMachiningSurfaceEditor.SurfaceChangedHandler(_createMSurfaceEdit_SurfaceChanged);
		}
		#endregion 

		/// <summary>
		/// Wired in InitializeComponent; the editor is loaded from the selected entry, then earlier
		/// point and edge choices are cleared.
		/// </summary>
		private void _selectMSurfaceCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_selectMSurfaceCtrl.SelectedIndex == 0)
            {
                _createMSurfaceEdit.InitializeEdit(_wizardData.ControllerIndex, _wizardData.TaskIndex, false);
			}
			else
			{
				bool found = false;
				PpBrowser browser = ((DRAVEVIO.Robotics.RobotStudio.Environment.Window)MainClass.BrowserToolWindow).Control.Controls[0] as PpBrowser;
				TreeNode surfaceListNode = browser.GetSurfaceListNode(_wizardData.ControllerIndex, _wizardData.TaskIndex);
				foreach (TreeNode node in surfaceListNode.Nodes)
				{
					// Entries are matched to tree nodes by exact text, the same key OpenThisPage
					// used when it filled the list.
					if (node.Text.CompareTo(_selectMSurfaceCtrl.Text) == 0)
					{
						NodeMachiningSurface mSurfaceNode = node.Tag as NodeMachiningSurface;
						_createMSurfaceEdit.InitializeEdit(_wizardData.ControllerIndex, _wizardData.TaskIndex, mSurfaceNode.SurfaceName, mSurfaceNode.FaceList, false, false);
						found = true;
						Station station = Project.ActiveProject as Station;

						// The surface's faces replace the current station selection, so they are
						// highlighted in the graphics view.
						station.Selection.Clear();

						foreach (Face face in mSurfaceNode.FaceList)
						{
							station.Selection.Add(face);
						}
					}
				}
				// If the tree no longer holds the entry, going back to index 0 fires this handler
				// again and resets the editor to an empty surface.
				if (!found)
				{
					_selectMSurfaceCtrl.SelectedIndex = 0;
				}
			}
			// Runs in both branches, so going back to "create new" also clears the points and
			// edges chosen for the previous surface.
			ClearPointEdgeSelection();
		}

        /// <summary>
        /// Changing faces in the editor leaves points and edges that may lie on the old surface, so
        /// they are cleared the same way.
        /// </summary>
        private void _createMSurfaceEdit_SurfaceChanged(object r, EventArgs e)
        {
            ClearPointEdgeSelection();
        }

		#region Windows Forms Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only managed components, here the error provider, are released through the container
			// when disposing is true.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this._selectMSurfaceCtrl = new System.Windows.Forms.ComboBox();
            this._selectMSurfaceLabel = new System.Windows.Forms.Label();
            this._createMSurfaceLabel = new System.Windows.Forms.Label();
            _errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            _descriptionTextCtrl = new System.Windows.Forms.TextBox();
            _descriptionPicCtrl = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(_errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_descriptionPicCtrl)).BeginInit();
            this.SuspendLayout();
            // 
            // _selectMSurfaceCtrl
            // 
            this._selectMSurfaceCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._selectMSurfaceCtrl.FormattingEnabled = true;
            this._selectMSurfaceCtrl.Location = new System.Drawing.Point(6, 33);
            this._selectMSurfaceCtrl.Name = "_selectMSurfaceCtrl";
            this._selectMSurfaceCtrl.Size = new System.Drawing.Size(203, 21);
            this._selectMSurfaceCtrl.TabIndex = 2;
            this._selectMSurfaceCtrl.SelectedIndexChanged += new System.EventHandler(this._selectMSurfaceCtrl_SelectedIndexChanged);
            // 
            // _selectMSurfaceLabel
            // 
            this._selectMSurfaceLabel.AutoSize = true;
            this._selectMSurfaceLabel.Location = new System.Drawing.Point(3, 16);
            this._selectMSurfaceLabel.Name = "_selectMSurfaceLabel";
            this._selectMSurfaceLabel.Size = new System.Drawing.Size(129, 13);
            this._selectMSurfaceLabel.TabIndex = 1;
            this._selectMSurfaceLabel.Text = "Select Machining Surface";
            // 
            // _createMSurfaceLabel
            // 
            this._createMSurfaceLabel.AutoSize = true;
            this._createMSurfaceLabel.Location = new System.Drawing.Point(3, 66);
            this._createMSurfaceLabel.Name = "_createMSurfaceLabel";
            this._createMSurfaceLabel.Size = new System.Drawing.Size(130, 13);
            this._createMSurfaceLabel.TabIndex = 3;
            this._createMSurfaceLabel.Text = "Create Machining Surface";
            // 
            // _errorProvider
            // 
            _errorProvider.ContainerControl = this;
            // 
            // _descriptionTextCtrl
            // 
            _descriptionTextCtrl.BackColor = System.Drawing.Color.White;
            _descriptionTextCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _descriptionTextCtrl.Location = new System.Drawing.Point(255, 273);
            _descriptionTextCtrl.Multiline = true;
            _descriptionTextCtrl.Name = "_descriptionTextCtrl";
            _descriptionTextCtrl.ReadOnly = true;
            _descriptionTextCtrl.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            _descriptionTextCtrl.Size = new System.Drawing.Size(412, 155);
            _descriptionTextCtrl.TabIndex = 4;
            // 
            // _descriptionPicCtrl
            // 
            _descriptionPicCtrl.BackColor = System.Drawing.Color.White;
            _descriptionPicCtrl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            _descriptionPicCtrl.Location = new System.Drawing.Point(255, 17);
            _descriptionPicCtrl.Name = "_descriptionPicCtrl";
            _descriptionPicCtrl.Size = new System.Drawing.Size(412, 250);
            _descriptionPicCtrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            _descriptionPicCtrl.TabIndex = 16;
            _descriptionPicCtrl.TabStop = false;
            // 
            // MachiningSurfacePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_descriptionTextCtrl);
            this.Controls.Add(_descriptionPicCtrl);
            this.Controls.Add(this._createMSurfaceLabel);
            this.Controls.Add(this._selectMSurfaceLabel);
            this.Controls.Add(this._selectMSurfaceCtrl);
            this.Name = "MachiningSurfacePage";
            this.Size = new System.Drawing.Size(680, 440);
            ((System.ComponentModel.ISupportInitialize)(_errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_descriptionPicCtrl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Owns the error provider created in InitializeComponent so that Dispose can release it.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider _errorProvider;
        private System.Windows.Forms.TextBox _descriptionTextCtrl;
        private PictureBox _descriptionPicCtrl;
		#endregion

	}
}
