/*
 * Generates tool paths on the wizard's machining surfaces and previews them in an embedded 3D
 * view, then hands the chosen path options back to the shared wizard data. OpenThisPage clears the
 * previous preview, runs path generation behind a progress bar, and warns about passes shorter
 * than the start and end protect distances. It then draws the part, the joined curves, yellow
 * direction arrows and pass numbers. Every drawn graphic is tracked in fields so removeGraphic can
 * clear it when the page is reopened or closed. The page can also store the current generation
 * settings as a named template under the task.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
	/// <summary>
	/// Preview Result Control.
	/// </summary>
	public class PreviewResultPage : System.Windows.Forms.UserControl, IWizardPage
	{
		WizardData _wizardData;
		GraphicControl _graphicCtrl;
		TemporaryGraphic _partGraphic;
		TemporaryGraphic _curveGraphic;
		TemporaryGraphic _otherPartGraphic;
		TemporaryGraphic _curveOnEdgeGraphic;
		/// <summary>
		/// Per-pass arrow graphics, kept so removeGraphic can remove each one and then empty the
		/// list before the next preview.
		/// </summary>
		List<TemporaryGraphic> _curveDirectionGraphics;
		/// <summary>
		/// Per-pass number labels, cleared together with the arrows.
		/// </summary>
		List<TemporaryGraphic> _curveNumGraphics;
		#region Create Component
		System.ComponentModel.IContainer components;

		private System.Windows.Forms.ErrorProvider _errorProvider;
		private System.Windows.Forms.Panel _previewPanel;
		private System.Windows.Forms.Button _savePGSTemplateBtn;
		private System.Windows.Forms.CheckBox _mergedIntoOnePathCtrl;
		private System.Windows.Forms.CheckBox _syncToVCCtrl;
		private System.Windows.Forms.Label _previewNoteLabel;
		private System.Windows.Forms.CheckBox _autoConfigurationCtrl;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._previewPanel = new System.Windows.Forms.Panel();
			this._savePGSTemplateBtn = new System.Windows.Forms.Button();
			this._mergedIntoOnePathCtrl = new System.Windows.Forms.CheckBox();
			this._syncToVCCtrl = new System.Windows.Forms.CheckBox();
			this._previewNoteLabel = new System.Windows.Forms.Label();
			this._autoConfigurationCtrl = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// _errorProvider
			// 
			this._errorProvider.ContainerControl = this;
			// 
			// _previewPanel
			// 
			this._previewPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this._previewPanel.Location = new System.Drawing.Point(3, 18);
			this._previewPanel.Name = "_previewPanel";
			this._previewPanel.Size = new System.Drawing.Size(674, 377);
			this._previewPanel.TabIndex = 2;
			// 
			// _savePGSTemplateBtn
			// 
			this._savePGSTemplateBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._savePGSTemplateBtn.AutoSize = true;
			this._savePGSTemplateBtn.Location = new System.Drawing.Point(520, 401);
			this._savePGSTemplateBtn.Name = "_savePGSTemplateBtn";
			this._savePGSTemplateBtn.Size = new System.Drawing.Size(157, 23);
			this._savePGSTemplateBtn.TabIndex = 6;
			this._savePGSTemplateBtn.Text = "Add PGS Template";
			this._savePGSTemplateBtn.UseVisualStyleBackColor = true;
			this._savePGSTemplateBtn.Click += new System.EventHandler(this._savePGSTemplateBtn_Click);
			// 
			// _mergedIntoOnePathCtrl
			// 
			this._mergedIntoOnePathCtrl.AutoSize = true;
			this._mergedIntoOnePathCtrl.Location = new System.Drawing.Point(6, 400);
			this._mergedIntoOnePathCtrl.Name = "_mergedIntoOnePathCtrl";
			this._mergedIntoOnePathCtrl.Size = new System.Drawing.Size(130, 17);
			this._mergedIntoOnePathCtrl.TabIndex = 3;
			this._mergedIntoOnePathCtrl.Text = "Merged into One Path";
			this._mergedIntoOnePathCtrl.UseVisualStyleBackColor = true;
			// 
			// _syncToVCCtrl
			// 
			this._syncToVCCtrl.AutoSize = true;
			this._syncToVCCtrl.Location = new System.Drawing.Point(176, 420);
			this._syncToVCCtrl.Name = "_syncToVCCtrl";
			this._syncToVCCtrl.Size = new System.Drawing.Size(83, 17);
			this._syncToVCCtrl.TabIndex = 5;
			this._syncToVCCtrl.Text = "Sync To VC";
			this._syncToVCCtrl.UseVisualStyleBackColor = true;
			this._syncToVCCtrl.CheckedChanged += new System.EventHandler(this._syncToVCCtrl_CheckedChanged);
			// 
			// _previewNoteLabel
			// 
			this._previewNoteLabel.AutoSize = true;
			this._previewNoteLabel.ForeColor = System.Drawing.Color.Red;
			this._previewNoteLabel.Location = new System.Drawing.Point(3, 2);
			this._previewNoteLabel.Name = "_previewNoteLabel";
			this._previewNoteLabel.Size = new System.Drawing.Size(99, 13);
			this._previewNoteLabel.TabIndex = 1;
			this._previewNoteLabel.Text = "_previewNoteLabel";
			// 
			// _autoConfigurationCtrl
			// 
			this._autoConfigurationCtrl.AutoSize = true;
			this._autoConfigurationCtrl.Location = new System.Drawing.Point(176, 400);
			this._autoConfigurationCtrl.Name = "_autoConfigurationCtrl";
			this._autoConfigurationCtrl.Size = new System.Drawing.Size(113, 17);
			this._autoConfigurationCtrl.TabIndex = 4;
			this._autoConfigurationCtrl.Text = "Auto Configuration";
			this._autoConfigurationCtrl.UseVisualStyleBackColor = true;
			this._autoConfigurationCtrl.CheckedChanged += new System.EventHandler(this._autoConfigurationCtrl_CheckedChanged);
			// 
			// PreviewResultPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._previewNoteLabel);
			this.Controls.Add(this._syncToVCCtrl);
			this.Controls.Add(this._autoConfigurationCtrl);
			this.Controls.Add(this._mergedIntoOnePathCtrl);
			this.Controls.Add(this._savePGSTemplateBtn);
			this.Controls.Add(this._previewPanel);
			this.Name = "PreviewResultPage";
			this.Size = new System.Drawing.Size(680, 440);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion

		public PreviewResultPage(WizardData wizardData)
		{
			InitializeComponent();

			this._curveDirectionGraphics = new List<TemporaryGraphic>();
			this._curveNumGraphics = new List<TemporaryGraphic>();
			this._wizardData = wizardData;
			// The 3D view fills the preview panel, so it resizes with the panel's anchors.
			_graphicCtrl = new GraphicControl();
			_graphicCtrl.Dock = DockStyle.Fill;
			_previewPanel.Controls.Add(_graphicCtrl);
            
			this._previewNoteLabel.Text = ResManager.GetString("W_P5_PreviewNote");
			this._savePGSTemplateBtn.Text = ResManager.GetString("W_P5_SavePGSTemplate");
			this._autoConfigurationCtrl.Text = ResManager.GetString("W_PN1_CheckAutoConfig");
			this._syncToVCCtrl.Text = ResManager.GetString("W_PN1_CheckSyncToVC");
		}

		#region IWizardPage Members

		public string GetPageTitle()
		{
			return ResManager.GetString("W_PreviewResultPageTitle");
		}

		public string GetHelpDescription()
		{
			return ResManager.GetString("W_PreviewResultPageHelp");
		}

		public bool ValidatePage()
		{
			// Always accepts the page; its only effect is copying the checkbox states into the
			// wizard data.
			WriteToWizardData();

			return true;
		}

		private void WriteToWizardData()
		{
			_wizardData.AutoConfig = _autoConfigurationCtrl.Checked;
			_wizardData.SyncToVC = _syncToVCCtrl.Checked;
			_wizardData.MergedIntoOnePath = _mergedIntoOnePathCtrl.Checked;
		}

		/// <summary>
		/// Returns false when generation throws or yields no passes, but still draws the part and
		/// whatever passes exist, so the user sees the surface either way.
		/// </summary>
		public bool OpenThisPage()
		{
			bool bRet = true;
			//Remove the last created graphic
			removeGraphic();

			//Set option to ctrl
			this._autoConfigurationCtrl.Checked = _wizardData.AutoConfig;
			// Set after auto configuration on purpose: if the stored data has SyncToVC true and
			// AutoConfig false, this line's handler checks auto configuration again, so sync never
			// shows without it.
			this._syncToVCCtrl.Checked = _wizardData.SyncToVC;
			this._mergedIntoOnePathCtrl.Checked = _wizardData.MergedIntoOnePath;

			// Requires at least one machining surface; the first surface's owning part is used for
			// the preview and the view framing.
			Part machSurfacePart = (_wizardData.MachiningSurface[0].Body as Body).Parent as Part;
			Pass[] passes = new Pass[0];
			Part wireFacesPart = new Part();

			Part joinedOnEdgePart = null;

			// The progress bar is stopped in the finally block, so it closes even when generation
			// throws.
			MachiningPP.Common.ThreadedProgressPane.StartProgressBar();
			try
			{
				GeneratePathOnFace.GenerateCurves(this._wizardData.MachiningSurface,
					this._wizardData.PathGenerationSettings,
					out passes,
					out wireFacesPart);
			}
			catch (Exception exc)
			{
				string sTmp = exc.Message;
				MainClass.OutputLog(LogMessageSeverity.Error, ((ProjectObject)this._wizardData.Task).Name + ":",
					ResManager.GetString("MSG_OUTPUT_CREATE_CURVE_FAILED"));

				MessageBox.Show(ResManager.GetString("MSG_DLG_CREATE_CURVE_FAILED"),
					ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				bRet = false;
			}
			finally
			{
				MachiningPP.Common.ThreadedProgressPane.StopProgressBar();
			}

			// This also catches the case where generation threw, because passes then still holds
			// the empty array created above.
			if (passes == null || passes.Length <= 0)
			{
				MainClass.OutputLog(LogMessageSeverity.Error, ((ProjectObject)this._wizardData.Task).Name + ":",
					ResManager.GetString("MSG_OUTPUT_CREATE_CURVE_FAILED"));

				MessageBox.Show(ResManager.GetString("MSG_DLG_CREATE_CURVE_FAILED"),
					ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				bRet = false;
			}
			else
			{
				string sMsg = string.Empty;
				bool bFoundPathWhichHasCurvesLargeThanProtectDis = false;
				// Each pass is trimmed by the start and end protect distances; a false result
				// means the pass is too short for them. For example, with three passes where
				// passes 1 and 3 fail, the message reads "Path_1 ..." and "Path_3 ..." on separate
				// lines.
				for (int i = 0; i < passes.Length; i++)
				{
					int nStartWireFace = 0;
					double dProtectDisStart = _wizardData.TargetAndPathInfo.ProtectDistancePathStart;
					int nEndWireFace = passes[i].WireFaces.Count - 1;
					double dProtectDisEnd = _wizardData.TargetAndPathInfo.ProtectDistancePathEnd;
					bool bRettmp = passes[i].CaculateWithProtectDistance(dProtectDisStart, dProtectDisEnd,
						out nStartWireFace, out dProtectDisStart,
						out nEndWireFace, out dProtectDisEnd);

					if (bRettmp == false)
					{
						string sTmp = "Path_" + (i + 1).ToString() + " " + ResManager.GetString("W_P5_CurveSmallThanProtectDis");
						if (sMsg.Length > 0)
						{
							sMsg += "\r\n";
						}
						sMsg += sTmp;
					}
					else
					{
						bFoundPathWhichHasCurvesLargeThanProtectDis = true;
					}
				}
				// When every pass failed, a no-path line is added after the per-pass lines, so the
				// user gets one combined warning in the log and in a dialog.
				if (!bFoundPathWhichHasCurvesLargeThanProtectDis)
				{
					string sTmp = ResManager.GetString("W_P5_NoPathCreated");
					if (sMsg.Length > 0)
					{
						sMsg += "\r\n";
					}
					sMsg += sTmp;
				}
				if (sMsg.Length > 0)
				{
					MainClass.OutputLog(LogMessageSeverity.Warning, ((ProjectObject)this._wizardData.Task).Name + ":",
					sMsg);

					MessageBox.Show(sMsg,
					ResManager.GetString("PP_APPNAME"), MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				}
			}

			//Show graphics for preview
			this._partGraphic = _graphicCtrl.TemporaryGraphics.DrawPart(
				machSurfacePart.Transform.GlobalMatrix, machSurfacePart, .6);
			if (passes != null)
			{
				//show curves
				Part curvePart = new Part();
				// Several passes get one arrow each near their middle; a single pass gets an arrow
				// on every edge, handled in the branch below.
				if (passes.Length > 1)
				{
					for (int i = 0; i < passes.Length; i++)
					{
						// Any failure while drawing one pass is swallowed, so only that pass loses
						// its remaining graphics and the other passes are still drawn.
						try
						{
							Pass pass = passes[i];
							if (pass.WireFaces.Count > 0)
							{
								Vector3 midPos = new Vector3();
								Vector3 midTangent = new Vector3(0, 0, 1);
								double midLength = 0.0;
								//Add curves to part
								foreach (WireFace face in pass.WireFaces)
								{
									midLength += face.Wire.Length;
									// The first joined body is placed with the wire's global
									// matrix so the preview curve appears where the wire lies.
									Body[] bodies = Body.JoinCurves(new Wire[] { face.Wire, face.Wire });
									if (bodies != null && bodies.Length > 0)
									{
										bodies[0].Transform.GlobalMatrix = face.Wire.Body.Transform.GlobalMatrix;
										curvePart.Bodies.Add(bodies[0]);
									}
								}

								// Locates the arrow edge by length: faces and edges shorter than
								// the remaining half are subtracted and skipped. For wires of 4
								// and 6 the half is 5, the first wire is skipped leaving 1, and
								// edges of the second wire at least 1 long are used; the first such
								// edge sets the arrow position.
								midLength /= 2.0;
								bool midFound = false;
								foreach (WireFace face in pass.WireFaces)
								{
									if (face.Wire.Length < midLength)
									{
										midLength -= face.Wire.Length;
										continue;
									}

									foreach (Coedge coEdge in face.Wire.Coedges)
									{
										if (coEdge.Edge.Length < midLength)
										{
											midLength -= coEdge.Edge.Length;
											continue;
										}

										midPos = coEdge.Edge.MidPoint;
										midTangent = coEdge.Edge.GetTangent(midPos); //in local coordinate
										// A reversed coedge runs against its edge, so the tangent
										// is flipped to follow the pass direction.
										if (coEdge.Reversed)
										{
											midTangent = midTangent.Multiply(-1);
										}

										// The midpoint and tangent are local to the edge's body;
										// both are moved into global coordinates before drawing.
										midPos = midPos.TransformPoint(coEdge.Body.Transform.GlobalMatrix, Matrix4.Identity);	//global coordinate
										midTangent = midTangent.TransformVector(coEdge.Body.Transform.GlobalMatrix, Matrix4.Identity);	//global coordinate
										midTangent.Normalize();
										midFound = true;
										break;
									}
									if (midFound)
										break;
								}
                            
								Vector3 endArrowPoint = midPos;
								// The arrow runs from 0.008 behind the midpoint to the midpoint,
								// so it points along the pass direction; FixedSize keeps its
								// on-screen size constant while zooming.
								Vector3 beginArrowPoint = endArrowPoint - midTangent.Multiply(0.008);
								TemporaryGraphic curveDirectionGraphic = _graphicCtrl.TemporaryGraphics.DrawArrow(
									endArrowPoint, beginArrowPoint, 0.01, 6, System.Drawing.Color.Yellow);
								curveDirectionGraphic.FixedSize = true;
								_curveDirectionGraphics.Add(curveDirectionGraphic);

								//add number to current curve 
								Vector3 pos = pass.StartVertex;
								// Labels sit at each pass's start vertex and count from 1,
								// matching the "Path_N" numbers in the warning.
								int nPoint = (i + 1); //point's sequence number is from 1
								string sText = nPoint.ToString();
								TemporaryGraphic tempGraph = _graphicCtrl.TemporaryGraphics.DrawText(pos, sText);
								_curveNumGraphics.Add(tempGraph);
							}
						}
						catch
						{
						}
					}
				}
				else if (passes.Length == 1)
				{
					try
					{
						Pass pass = passes[0];
						if (pass.WireFaces.Count > 0)
						{
							Vector3 midPos = new Vector3();
							Vector3 midTangent = new Vector3(0, 0, 1);
							//Add curves to part
							foreach (WireFace face in pass.WireFaces)
							{
								Body[] bodies = Body.JoinCurves(new Wire[] { face.Wire, face.Wire });
								if (bodies != null && bodies.Length > 0)
								{
									bodies[0].Transform.GlobalMatrix = face.Wire.Body.Transform.GlobalMatrix;
									curvePart.Bodies.Add(bodies[0]);
								}
							}

							//Draw direction arrow
							foreach (WireFace face in pass.WireFaces)
							{
								// With one pass, an arrow is drawn at the midpoint of every edge,
								// showing the direction along the whole path.
								foreach (Coedge coEdge in face.Wire.Coedges)
								{
									midPos = coEdge.Edge.MidPoint;
									midTangent = coEdge.Edge.GetTangent(midPos); //in local coordinate
									if (coEdge.Reversed)
									{
										midTangent = midTangent.Multiply(-1);
									}

									midPos = midPos.TransformPoint(coEdge.Body.Transform.GlobalMatrix, Matrix4.Identity);	//global coordinate
									midTangent = midTangent.TransformVector(coEdge.Body.Transform.GlobalMatrix, Matrix4.Identity);	//global coordinate
									midTangent.Normalize();

									Vector3 endArrowPoint = midPos;
									Vector3 beginArrowPoint = endArrowPoint - midTangent.Multiply(0.008);
									TemporaryGraphic curveDirectionGraphic = _graphicCtrl.TemporaryGraphics.DrawArrow(
										endArrowPoint, beginArrowPoint, 0.01, 6, System.Drawing.Color.Yellow);
									curveDirectionGraphic.FixedSize = true;
									_curveDirectionGraphics.Add(curveDirectionGraphic);
								}
							}

							//add number to current curve 
							Vector3 pos = pass.StartVertex;
							int nPoint = 1; //point's sequence number is from 1
							string sText = nPoint.ToString();
							TemporaryGraphic tempGraph = _graphicCtrl.TemporaryGraphics.DrawText(pos, sText);
							_curveNumGraphics.Add(tempGraph);
						}
					}
					catch
					{
					}
				}

				// Curves of all passes share one part, so they are drawn as a single blue graphic.
				if (curvePart != null && curvePart.Bodies.Count > 0)
				{
					curvePart.Color = System.Drawing.Color.Blue;
					_curveGraphic = _graphicCtrl.TemporaryGraphics.DrawPart(curvePart.Transform.GlobalMatrix,
						curvePart);
				}
			}

			if (wireFacesPart != null)
			{
				wireFacesPart.Color = System.Drawing.Color.Red;
			}

			if (joinedOnEdgePart != null && joinedOnEdgePart.Bodies.Count > 0)
			{
				joinedOnEdgePart.Color = System.Drawing.Color.Blue;
				_curveOnEdgeGraphic = _graphicCtrl.TemporaryGraphics.DrawPart(joinedOnEdgePart.Transform.GlobalMatrix,
					joinedOnEdgePart);
			}

			//examine view
			Vector3 machSurfaceGlobalPosition = machSurfacePart.Transform.GlobalMatrix.Translation;
			// The view radius is half the bounding-box diagonal of the surface part. For a box
			// from (0,0,0) to (0.3,0.4,0) the diagonal is 0.5 and the radius 0.25, centred on the
			// part's global position.
			double dRadio = 0.0;
			{
				BoundingBox bBox = machSurfacePart.GetBoundingBox(true);
				Vector3 maxP = bBox.max;
				Vector3 minP = bBox.min;
				dRadio = maxP.Distance(minP);
			}
			dRadio = dRadio / 2.0;
			if (dRadio < 0)
			{
				dRadio = 1.0;
			}
			_graphicCtrl.ExaminePoint(machSurfaceGlobalPosition, dRadio, 0.0f);

			return bRet;
		}

		public void CloseThisPage()
		{
			// Options are saved before the preview is cleared, so leaving the page in either
			// direction keeps the user's checkbox choices.
			WriteToWizardData();
			removeGraphic();
		}

		/// <summary>
		/// Each graphic is removed from the view and its reference cleared, so calling this twice
		/// in a row does nothing the second time.
		/// </summary>
		private void removeGraphic()
		{
			if (this._partGraphic != null)
			{
				_graphicCtrl.TemporaryGraphics.Remove(this._partGraphic);
				this._partGraphic = null;
			}

			if (this._curveGraphic != null)
			{
				_graphicCtrl.TemporaryGraphics.Remove(this._curveGraphic);
				this._curveGraphic = null;
			}

			foreach (TemporaryGraphic curveDirectionGraphic in this._curveDirectionGraphics)
			{
				_graphicCtrl.TemporaryGraphics.Remove(curveDirectionGraphic);
			}
			this._curveDirectionGraphics.Clear();

			foreach (TemporaryGraphic curveNum in this._curveNumGraphics)
			{
				_graphicCtrl.TemporaryGraphics.Remove(curveNum);
			}
			this._curveNumGraphics.Clear();

			if (this._curveOnEdgeGraphic != null)
			{
				_graphicCtrl.TemporaryGraphics.Remove(this._curveOnEdgeGraphic);
				this._curveOnEdgeGraphic = null;
			}

			if (this._otherPartGraphic != null)
			{
				_graphicCtrl.TemporaryGraphics.Remove(this._otherPartGraphic);
				this._otherPartGraphic = null;
			}
		}

		#endregion

		private void _savePGSTemplateBtn_Click(object sender, EventArgs e)
		{
			// Wraps the wizard's task so the template collection and the browser indexes can be
			// reached.
			LgTask theTask = new LgTask(_wizardData.Task);
			SavePGSFileNameDlg savePGSFileNameDialog = new SavePGSFileNameDlg(theTask);
			savePGSFileNameDialog.Top = this.Top + this.Height / 2;
			savePGSFileNameDialog.Left = this.Left + this.Width / 2;
			if (savePGSFileNameDialog.ShowDialog() == DialogResult.OK)
			{
				string undostepname = UserMessage.GetUndoStepName(
					((ProjectObject)_wizardData.Task).Name,
					"Save solution configuration template");
				// The whole save runs in one undo step; any exception, including a duplicate name,
				// rolls the step back and is only logged, and the step is ended in every case.
				MainClass.UndoStepStart(undostepname, false);
				try
				{
					string newTemplateName = savePGSFileNameDialog.TemplateName;
					// The new name is written onto the wizard's own settings before the duplicate
					// check, so the comparison below uses the entered name.
					_wizardData.PathGenerationSettings.Name = newTemplateName;
					PathGenerationSettings newPGSTemplate = _wizardData.PathGenerationSettings;

					PathGenerationSettingsCollection settingsCollection
						= theTask.PathGenerationSettingsTemplates;
					if (settingsCollection != null)
					{
						foreach (PathGenerationSettings oldPGSTemplate in
							settingsCollection.PathGenerationSettingsList)
						{
							// Names are compared exactly, so names differing only in case count as
							// different templates.
							if (oldPGSTemplate.Name == newPGSTemplate.Name)
							{
								throw new Exception(
									"This template name has been used, please use other name.");
							}
						}
					}
					else
					{
						//create an new collection
						theTask.PathGenerationSettingsTemplates
							= new PathGenerationSettingsCollection();
					}

					// The template is rebuilt from the settings' string form, so the stored
					// template is a separate object from the settings the wizard keeps editing.
					PathGenerationSettings pgsclone
						= PathGenerationSettings.FromString(
							_wizardData.PathGenerationSettings.ToString());
					theTask.AddPathGenerationSettingsTemplate(pgsclone);

					//add tree node for it
					PpBrowser ppBrowser
						= MainClass.BrowserToolWindow.Control.Controls[0] as PpBrowser;
					// The new node is added under the template list node of the task's controller
					// and task index, so the browser shows the template immediately.
					TreeNode pgsRootNode = ppBrowser.GetPGSTemplateListNode(
						theTask.ControllerIndex, theTask.TaskIndex);

					NodeTemplateMachiningPGS nodeTemplateMachiningPGS
						= new NodeTemplateMachiningPGS(theTask.ControllerIndex,
						theTask.TaskIndex, theTask.PathViewListIndex, pgsclone);
					TreeNode tnPGS = new TreeNode();
					tnPGS.Tag = nodeTemplateMachiningPGS;
					nodeTemplateMachiningPGS.UpdateTreeNode(tnPGS);
					pgsRootNode.Nodes.Add(tnPGS);

					MainClass.OutputLog(LogMessageSeverity.Information, undostepname,
						ResManager.GetString("_SUCCEED"));
				}
				catch (Exception ex)
				{
					MainClass.UndoStepRollback();
					MainClass.OutputLog(LogMessageSeverity.Error, undostepname,
						ResManager.GetString("_FAILED") + ex.Message);
				}
				finally
				{
					MainClass.UndoStepEnd();
				}
			}
		}

		/// <summary>
		/// Clearing auto configuration also clears sync, because sync is only allowed with auto
		/// configuration.
		/// </summary>
		private void _autoConfigurationCtrl_CheckedChanged(object sender, EventArgs e)
		{
			if (this._autoConfigurationCtrl.Checked == false)
			{
				this._syncToVCCtrl.Checked = false;
			}
		}

		private void _syncToVCCtrl_CheckedChanged(object sender, EventArgs e)
		{
			// Checking sync forces auto configuration on; that change fires the other handler,
			// which only acts when unchecked, so the two handlers do not loop.
			if (this._syncToVCCtrl.Checked == true)
			{
				this._autoConfigurationCtrl.Checked = true;
			}
		}
	}
}
