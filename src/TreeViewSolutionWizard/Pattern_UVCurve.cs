/*
 * A Windows Forms panel that lists the selected faces in a grid and lets the user choose, for each
 * face, the direction of its guide curve and a position from 0 to 1 across the face. The state for
 * each face lives in a UVFaceInfo object. The constructor fills the grid from these objects, and
 * each grid row keeps a reference to its object in its Tag. Edits in the grid change those objects
 * and then call UpdateIndicator, which rebuilds a blue preview of every curve in the station, but
 * only while EnableControl is true. The public array properties let a caller read or load all
 * faces at once, in the same order as the face array given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    public class Pattern_UVCurve : UserControl
    {
        /// <summary>
        /// Holds the settings for one face. A grid row's Tag and _facesInfo point to the same
        /// instance, so an edit made through a row changes the array directly.
        /// </summary>
        public class UVFaceInfo
        {
            private Face _face;
            public Face UVFace
            {
                get { return _face; }
                set { _face = value; }
            }

            public string FaceName
            {
                get
                {
                    // The hash code only makes the label easier to tell apart when faces share a
                    // type name; the code does not check that it is unique.
                    return _face.TypeDisplayName + " (" + _face.GetHashCode() + ")";
                }
            }

            private bool _featureLineDirectionIsV;
            public bool FeatureLineDirectionIsV
            {
                get { return _featureLineDirectionIsV; }
                set { _featureLineDirectionIsV = value; }
            }

            private double _featureLineParam;
            public double FeatureLineParam
            {
                get { return _featureLineParam; }
                set { _featureLineParam = value; }
            }
        }

        /// <summary>
        /// Set once by the constructor and only read afterwards, through ReferencePart.
        /// </summary>
        private Part _referencePart = null;
        private UVFaceInfo[] _facesInfo = null;
        
        /// <summary>
        /// The preview currently shown in the station, or null when there is none; UpdateIndicator
        /// and RemoveIndicator keep at most one alive.
        /// </summary>
        private IndicatorObject _indicator = null;
        private bool _enableControl = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label _SetFeatureLineLabel;
        private System.Windows.Forms.CheckBox _autoConnectCurvesCtrl;
        private System.Windows.Forms.DataGridView _setFeatureLineCtrl;

        
        public Pattern_UVCurve(Part referencePart, Face[] faces)
        {
            // The controls must exist before the label texts and grid columns are set below.
            InitializeComponent();

            this._referencePart = referencePart;
            // _facesInfo must be filled before AddColsRows2DataGridView, because the row count is
            // taken from its length. Each face starts with the V direction and the midpoint 0.5.
            _facesInfo = new UVFaceInfo[faces.Length];
            for (int i = 0; i < faces.Length; i++) 
            {
                UVFaceInfo info= new UVFaceInfo();
                _facesInfo[i] = info;
                _facesInfo[i].UVFace = faces[i];
                _facesInfo[i].FeatureLineDirectionIsV = true;
                _facesInfo[i].FeatureLineParam = 0.5;
            }

            _SetFeatureLineLabel.Text = ResManager.GetString("UVCurve_SetFeatureLine");
            
            // Columns and rows must be created before UpdateData2DataGridView writes into Rows[i].
            AddColsRows2DataGridView();
            UpdateData2DataGridView();

            _autoConnectCurvesCtrl.Text = ResManager.GetString("UVCurve_AutoConnectCurves");

        }

        public bool[] FeatureLineDirectionsIsV
        {
            set
            {
                // A null array is ignored. A shorter array changes only the first faces, and any
                // extra entries are ignored.
                if (value != null)
                {
                    for (int i = 0; i < _facesInfo.Length; i++)
                    {
                        UVFaceInfo faceInfo = _facesInfo[i];
                        if(value.Length > i)
                        {
                            faceInfo.FeatureLineDirectionIsV = value[i];
                        }
                    }
                    UpdateData2DataGridView();
                    UpdateIndicator();
                }
            }
            get
            {
                List<bool> value = new List<bool>();
                foreach (UVFaceInfo faceInfo in _facesInfo)
                {
                    value.Add(faceInfo.FeatureLineDirectionIsV);
                }
                return value.ToArray();
            }
        }


        public double[] FeatureLineParams
        {
            set
            {
                if (value != null)
                {
                    for (int i = 0; i < _facesInfo.Length; i++)
                    {
                        UVFaceInfo faceInfo = _facesInfo[i];
                        if (value.Length > i)
                        {
                            // Values are rounded to 4 decimals, as the getter and the grid editor
                            // do, so all three paths store the same precision.
                            faceInfo.FeatureLineParam = System.Math.Round(value[i], 4);
                        }
                    }
                    UpdateData2DataGridView();
                    UpdateIndicator();
                }
            }
            get
            {
                List<double> value = new List<double>();
                foreach (UVFaceInfo faceInfo in _facesInfo)
                {
                    value.Add(System.Math.Round(faceInfo.FeatureLineParam, 4));
                }
                return value.ToArray();            
            }
        }

        public bool AutoConnectCurves
        {
            get
            {
                return _autoConnectCurvesCtrl.Checked;
            }
            set
            {
                // Checked is written only when it differs from the new value.
                if (_autoConnectCurvesCtrl.Checked != value)
                {
                    _autoConnectCurvesCtrl.Checked = value;
                }

            }
        }

        public bool EnableControl
        {
            set
            {
                // The preview is rebuilt only when the value changes. Setting it to false removes
                // the preview, because UpdateIndicator always removes the old one first.
                if(_enableControl != value)
                {
                    _enableControl = value;
                    UpdateIndicator();
                }
            }

            get
            {
                return _enableControl;
            }
        }

        public Part ReferencePart
        {
            get
            {
                return _referencePart;
            }
        }

      
        private void _setFeatureLineCtrl_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only the direction checkbox column reacts to content clicks. The stored flag is
            // flipped and written back to the cell, so the model and the grid stay in step without
            // waiting for CellEndEdit.
            if (e.ColumnIndex == 1 && e.RowIndex >= 0)
            {
                UVFaceInfo info = _setFeatureLineCtrl.Rows[e.RowIndex].Tag as UVFaceInfo;
                info.FeatureLineDirectionIsV = !info.FeatureLineDirectionIsV;
                _setFeatureLineCtrl.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = info.FeatureLineDirectionIsV;
                UpdateIndicator();
            }
        }

        private void _setFeatureLineCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the station selection and then selects the face of the chosen row, so the
            // face is highlighted in the 3D view. MultiSelect is off, so at most one row is
            // selected.
            Station station = DRAVEVIO.Robotics.RobotStudio.Project.ActiveProject as Station;
            station.Selection.Clear();
            if (_setFeatureLineCtrl.SelectedRows.Count > 0)
            {
                UVFaceInfo info = _setFeatureLineCtrl.SelectedRows[0].Tag as UVFaceInfo;
                if (info != null && info.UVFace != null)
                {
                    station.Selection.Add(info.UVFace);
                }
            }
        }

        private void _setFeatureLineCtrl_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Column 0 holds the face name and is read-only; columns 1 and 2 stay editable.
            if (e.ColumnIndex < 1)
            {
                e.Cancel = true;
            }
        }

        private void _setFeatureLineCtrl_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1)
            {
                UpdateIndicator();
            }
            else if (e.ColumnIndex == 2 && e.RowIndex >= 0)
            {
                try
                {
                    // Any exception in this block is caught, including a null cell value left by
                    // an emptied cell. In that case the old stored value is put back.
                    string strTemp = _setFeatureLineCtrl.Rows[e.RowIndex].Cells[2].Value.ToString();
                    // Commas become dots so that a decimal comma is accepted. For example, "0,25"
                    // parses as 0.25.
                    string strLineParam = strTemp.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", ".");

                    double param = double.Parse(strLineParam.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    // The value is rounded and then clamped to the range 0 to 1. For example,
                    // 1.23456 becomes 1.2346 and then 1.0, and -0.2 becomes 0.0. The cleaned value
                    // is shown again in the cell.
                    param = System.Math.Round(param, 4);
                    if (param < 0.0) param = 0.0;
                    if (param > 1.0) param = 1.0;
                    UVFaceInfo info = _setFeatureLineCtrl.Rows[e.RowIndex].Tag as UVFaceInfo;
                    info.FeatureLineParam = param;
                    _setFeatureLineCtrl.Rows[e.RowIndex].Cells[2].Value = info.FeatureLineParam.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    UpdateIndicator();
                }
                catch
                {
                    MessageBox.Show(ResManager.GetString("MSG_DLG_UVCURVE_PARA_FORMAT_ERROR"), ResManager.GetString("PP_APPNAME"),
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (e.RowIndex >= 0 && _setFeatureLineCtrl.Rows[e.RowIndex] != null)
                    {
                        UVFaceInfo info = _setFeatureLineCtrl.Rows[e.RowIndex].Tag as UVFaceInfo;
                        _setFeatureLineCtrl.Rows[e.RowIndex].Cells[2].Value = info.FeatureLineParam.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        public void UpdateIndicator()
        {
            // The old preview is always removed first. As a result, calling this while disabled
            // simply clears the preview.
            RemoveIndicator();
            if (_enableControl)
            {
                Part indicatorPart = new Part();

                for (int i = 0; i < _facesInfo.Length; i++)
                {
                    Face face = _facesInfo[i].UVFace;
                    // The values are read through the public getters, so the parameter comes back
                    // rounded to 4 decimals.
                    bool IsVDirection = FeatureLineDirectionsIsV[i];
                    double param = FeatureLineParams[i];

                    Body line = CreateIndicatorLine(face, IsVDirection, param);
                    // Faces whose curve could not be built are skipped, so the preview may show
                    // fewer curves than there are faces.
                    if (line != null)
                    {
                        line.Color = Color.Blue;
                        indicatorPart.Bodies.Add(line);
                    }
                }

                // All curves go into one temporary part, so a single indicator object holds the
                // whole preview and one Remove call clears it.
                _indicator = IndicatorObject.CreateIndicator_FromPart(indicatorPart, 1.0);
            }
        }

        private void RemoveIndicator()
        {
            if (_indicator != null)
            {
                _indicator.Remove();
                _indicator = null;
            }
        }

        /// <summary>
        /// Turns the stored position (0 to 1) into a real parameter on the face and builds the
        /// curve there. For the V direction, the position is scaled across the U range. For
        /// example, a U range of 10 to 30 with a position of 0.5 gives 20, and the V curve is built
        /// at that U. Any failure returns null instead of throwing.
        /// </summary>
        private Body CreateIndicatorLine(Face face, bool IsVDirection, double param)
        {
            Body featureLine = null;
            try
            {
                ParameterRange pr = new ParameterRange();
                if (IsVDirection)
                {
                    face.GetURange(ref pr);
                    param = pr.Start + (pr.End - pr.Start) * param;
                    featureLine = Body.CreateParametricCurveV(face, param);
                }
                else 
                {
                    face.GetVRange(ref pr);
                    param = pr.Start + (pr.End - pr.Start) * param;
                    featureLine = Body.CreateParametricCurveU(face, param);
                }

                if (featureLine != null)
                {
                    // The curve takes the global placement of the face's body, so the preview
                    // lines up with the face in the station.
                    featureLine.Transform.GlobalMatrix = face.Body.Transform.GlobalMatrix;
                }
                else
                {
                    throw new Exception("No feature line created.");
                }

            }
            catch
            {
                featureLine = null;
            }
            return featureLine;
        }

        private void AddColsRows2DataGridView()
        {
            // Columns are defined by hand in a fixed order: 0 is the name, 1 is the direction, 2
            // is the parameter. The event handlers rely on these indexes. Cell values are written
            // by UpdateData2DataGridView, not by data binding.
            _setFeatureLineCtrl.AutoGenerateColumns = false;
            _setFeatureLineCtrl.Columns.Clear();

            DataGridViewColumn columnFaceName = new DataGridViewTextBoxColumn();
            columnFaceName.DataPropertyName = "FaceName";
            columnFaceName.Name = "Face";
            columnFaceName.HeaderText = ResManager.GetString("UVCurve_Face");
            _setFeatureLineCtrl.Columns.Add(columnFaceName);

            DataGridViewColumn columnFeatureLineDirectionIsV = new DataGridViewCheckBoxColumn();
            columnFeatureLineDirectionIsV.DataPropertyName = "FeatureLineDirectionIsV";
            columnFeatureLineDirectionIsV.Name = "FeatureLineDirectionIsV";
            columnFeatureLineDirectionIsV.HeaderText = ResManager.GetString("UVCurve_FeatureLineDirection");
            _setFeatureLineCtrl.Columns.Add(columnFeatureLineDirectionIsV);

            DataGridViewColumn columnFeatureParam = new DataGridViewTextBoxColumn();
            columnFeatureParam.DataPropertyName = "FeatureLineParam";
            columnFeatureParam.Name = "FeatureLineParam";
            columnFeatureParam.HeaderText = ResManager.GetString("UVCurve_FeatureLineParam");
            _setFeatureLineCtrl.Columns.Add(columnFeatureParam);

            // Creates one empty row per face; the rows are filled later.
            _setFeatureLineCtrl.RowCount = _facesInfo.Length;
        }

        private void UpdateData2DataGridView()
        {
            for (int i = 0; i < _facesInfo.Length; i++)
            {
                // The Tag links the row to its UVFaceInfo, and the event handlers use it to reach
                // the model.
                _setFeatureLineCtrl.Rows[i].Tag = _facesInfo[i];
                _setFeatureLineCtrl.Rows[i].Cells[0].Value = _facesInfo[i].FaceName;
                _setFeatureLineCtrl.Rows[i].Cells[1].Value = _facesInfo[i].FeatureLineDirectionIsV;
                // The invariant culture keeps a dot as the decimal separator, which matches how
                // the edit handler parses the value.
                _setFeatureLineCtrl.Rows[i].Cells[2].Value = _facesInfo[i].FeatureLineParam.ToString(System.Globalization.CultureInfo.InvariantCulture);
                  
            }
        }   

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                EnableControl = false;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the grid events. SelectionChanged is handled by
        /// _setFeatureLineCtrl_SelectedIndexChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this._SetFeatureLineLabel = new System.Windows.Forms.Label();
            this._autoConnectCurvesCtrl = new System.Windows.Forms.CheckBox();
            this._setFeatureLineCtrl = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this._setFeatureLineCtrl)).BeginInit();
            this.SuspendLayout();
            // 
            // _SetFeatureLineLabel
            // 
            this._SetFeatureLineLabel.AutoSize = true;
            this._SetFeatureLineLabel.Location = new System.Drawing.Point(3, 3);
            this._SetFeatureLineLabel.Name = "_SetFeatureLineLabel";
            this._SetFeatureLineLabel.Size = new System.Drawing.Size(85, 13);
            this._SetFeatureLineLabel.TabIndex = 1;
            this._SetFeatureLineLabel.Text = "Set Feature Line";
            // 
            // _autoConnectCurvesCtrl
            // 
            this._autoConnectCurvesCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._autoConnectCurvesCtrl.AutoSize = true;
            this._autoConnectCurvesCtrl.Location = new System.Drawing.Point(3, 305);
            this._autoConnectCurvesCtrl.Name = "_autoConnectCurvesCtrl";
            this._autoConnectCurvesCtrl.Size = new System.Drawing.Size(127, 17);
            this._autoConnectCurvesCtrl.TabIndex = 3;
            this._autoConnectCurvesCtrl.Text = "Auto Connect Curves";
            this._autoConnectCurvesCtrl.UseVisualStyleBackColor = true;
            // 
            // _setFeatureLineCtrl
            // 
            this._setFeatureLineCtrl.AllowUserToAddRows = false;
            this._setFeatureLineCtrl.AllowUserToDeleteRows = false;
            this._setFeatureLineCtrl.AllowUserToResizeRows = false;
            this._setFeatureLineCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._setFeatureLineCtrl.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this._setFeatureLineCtrl.BackgroundColor = System.Drawing.SystemColors.Control;
            this._setFeatureLineCtrl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._setFeatureLineCtrl.Location = new System.Drawing.Point(3, 20);
            this._setFeatureLineCtrl.MultiSelect = false;
            this._setFeatureLineCtrl.Name = "_setFeatureLineCtrl";
            this._setFeatureLineCtrl.RowHeadersVisible = false;
            this._setFeatureLineCtrl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._setFeatureLineCtrl.Size = new System.Drawing.Size(195, 275);
            this._setFeatureLineCtrl.TabIndex = 2;
            this._setFeatureLineCtrl.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this._setFeatureLineCtrl_CellBeginEdit);
            this._setFeatureLineCtrl.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._setFeatureLineCtrl_CellContentClick);
            this._setFeatureLineCtrl.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this._setFeatureLineCtrl_CellEndEdit);
            this._setFeatureLineCtrl.SelectionChanged += new System.EventHandler(this._setFeatureLineCtrl_SelectedIndexChanged);
            // 
            // Pattern_UVCurve
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._setFeatureLineCtrl);
            this.Controls.Add(this._autoConnectCurvesCtrl);
            this.Controls.Add(this._SetFeatureLineLabel);
            this.Name = "Pattern_UVCurve";
            this.Size = new System.Drawing.Size(200, 330);
            ((System.ComponentModel.ISupportInitialize)(this._setFeatureLineCtrl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
