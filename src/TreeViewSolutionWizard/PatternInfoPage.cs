/*
 * Lets the user pick one of six path patterns in a combo box and edit its settings in a matching
 * control, keeping those settings in the shared WizardData. The combo box items come from
 * PatternInfo.Patterns, and the selected index is also the index into that list and into every
 * switch and cast below, so the list order must stay: straight plane, customized plane, circular
 * plane, ISO parametric curve, customized points, edges. Selecting an entry shows one control and,
 * the first time, loads it from the stored pattern. ValidatePage checks the shown pattern and then
 * WriteToWizardData copies every loaded control back into its pattern; CloseThisPage writes
 * without checking and hides all controls, and OpenThisPage restores the stored selection.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

// RobotStudio SDK
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

// math 
using DRAVEVIO.Robotics.Math;

// RobotStudio Machining Features SDK
using DRAVEVIO.Robotics.RSPP.Machining.PathGeneration;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard
{
    public partial class PatternInfoPage : UserControl, IWizardPage
    {
        // The overall data info.
        WizardData _wizardData;

        /// <summary>
        /// One editing control per pattern, all built in the constructor and stacked in the group
        /// box; the selected combo index decides which one is shown and enabled.
        /// </summary>
        Pattern_StraightFLPC _pattern_StraightFLPC;
        Pattern_CustomizedFLPC _pattern_CustomizedFLPC;
        Pattern_CircumRotatePC _pattern_CircumRotatePC;
        Pattern_UVCurve _pattern_UVCurve;
        Pattern_CustomizedPoints _pattern_CustomizedPoints;
        Pattern_AlongEdge _pattern_AlongEdge;

        /// <summary>
        /// Each flag is set the first time its pattern is selected, once its control has been
        /// loaded from WizardData; WriteToWizardData copies back only patterns whose flag is set,
        /// so a pattern the user never opened keeps its stored values.
        /// </summary>
        bool _bInitedStraightFLPC = false;
        bool _bInitedCustomizedFLPC = false;
        bool _bInitedCircumRotatePC = false;
        bool _bInitedUVCurve = false;
        bool _bInitedCustomizedPoints = false;
        bool _bInitedAlongEdge = false;

        List<System.Drawing.Color> _orginalFaceColorList = new List<System.Drawing.Color>();

        /// <summary>
        /// Builds all six controls against the part and faces held in wizardData, so
        /// MachiningSurface must hold at least one face before the page is created; no control is
        /// filled with stored settings here, that happens on the first selection of each pattern.
        /// </summary>
        public PatternInfoPage(WizardData wizardData)
        {
            InitializeComponent();

            _wizardData = wizardData;

            // All six controls share the part that owns the body of the first face, so the first
            // face decides the part for the whole selection.
            Part machiningSurfacePart = _wizardData.MachiningSurface[0].Body.Parent as Part;

            //
            // As it takes a lot of calculation time to prepare these controls, so here we use this trick
            // to avoid the display blink when this page shows.
            //
            this.SuspendLayout();

            PathGenerationSettings pathGenerationSettings = _wizardData.PathGenerationSettings;
            // Items are added in list order, so combo index i names Patterns[i]; the switch cases
            // and the casts in WriteToWizardData rely on that order.
            for (int i = 0; i < pathGenerationSettings.PatternInfo.Patterns.Count; ++i)
            {
                _patternCtrl.Items.Add(pathGenerationSettings.PatternInfo.Patterns[i].PatternText);
            }

            // Create all the pattern controllers here.
            _pattern_StraightFLPC = new Pattern_StraightFLPC(
                machiningSurfacePart,
                _wizardData.MachiningSurface,
                _wizardData.ToolAndWobjInfo.ToolWidth / 2);
            // Only the straight pattern above takes a third value, half the tool width, e.g. a
            // tool width of 20 gives 10; the other controls take just the part and the faces.
            _pattern_CustomizedFLPC = new Pattern_CustomizedFLPC(machiningSurfacePart, _wizardData.MachiningSurface);
            _pattern_CircumRotatePC = new Pattern_CircumRotatePC(machiningSurfacePart, _wizardData.MachiningSurface);
            _pattern_UVCurve = new Pattern_UVCurve(machiningSurfacePart, _wizardData.MachiningSurface);
            _pattern_CustomizedPoints = new Pattern_CustomizedPoints(machiningSurfacePart, _wizardData.MachiningSurface);
            _pattern_AlongEdge = new Pattern_AlongEdge(machiningSurfacePart, _wizardData.MachiningSurface);


            // Every control sits at the same point in the group box, on top of one another, so
            // visibility alone picks which one the user sees.
            _pattern_StraightFLPC.Location = new System.Drawing.Point(3, 8);
            _pattern_CustomizedFLPC.Location = new System.Drawing.Point(3, 8);
            _pattern_CircumRotatePC.Location = new System.Drawing.Point(3, 8);
            _pattern_UVCurve.Location = new System.Drawing.Point(3, 8);
            _pattern_CustomizedPoints.Location = new System.Drawing.Point(3, 8);
            _pattern_AlongEdge.Location = new System.Drawing.Point(3, 8);

            // Anchoring to all four sides makes each control stretch with the group box when the
            // page is resized.
            _pattern_StraightFLPC.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _pattern_CustomizedFLPC.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _pattern_CircumRotatePC.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _pattern_UVCurve.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _pattern_CustomizedPoints.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _pattern_AlongEdge.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            // 
            // _patternGroupCtrl
            // 
            _patternGroupCtrl.Controls.Add(_pattern_StraightFLPC);
            _patternGroupCtrl.Controls.Add(_pattern_CustomizedFLPC);
            _patternGroupCtrl.Controls.Add(_pattern_CircumRotatePC);
            _patternGroupCtrl.Controls.Add(_pattern_UVCurve);
            _patternGroupCtrl.Controls.Add(_pattern_CustomizedPoints);
            _patternGroupCtrl.Controls.Add(_pattern_AlongEdge);

            Vector3 bboxMax = machiningSurfacePart.GetBoundingBox(true).max;
            Vector3 bboxMin = machiningSurfacePart.GetBoundingBox(true).min;
            double radius = bboxMax.Distance(bboxMin) / 2;
            if (radius <= 0)
            {
                radius = 0.1;
            }

            // Lines the arrow picture up vertically with the combo box while keeping its designed
            // X position.
            _leftArrowCtrl.Location = new System.Drawing.Point(_leftArrowCtrl.Location.X, _patternCtrl.Location.Y);

            // Pairs with SuspendLayout above, so layout runs once after all six controls have been
            // added.
            this.ResumeLayout();
        }

        public string GetPageTitle()
        {
            return ResManager.GetString("W_P3_PatternInfoPageTitle");
        }

        public string GetHelpDescription()
        {
            return ResManager.GetString("W_P3_PatternInfoPageHelp"); ;
        }

        /// <summary>
        /// Checks only the pattern that is selected, shows the first failure on the group box
        /// through the error provider and returns false without writing anything; on success it
        /// writes every loaded pattern to WizardData and returns true.
        /// </summary>
        public bool ValidatePage()
        {
            // Clearing first removes a message left by an earlier failed check, so a passing check
            // leaves no stale error on the group box.
            _errorProvider.Clear();

            // A start position equal to the end position, as judged by AlmostEquals, is rejected.
            if (_patternCtrl.SelectedIndex == 0)    // StraightFLPC
            {
                if (_pattern_StraightFLPC.StartPosition.AlmostEquals(_pattern_StraightFLPC.EndPosition) == true)
                {
                    _errorProvider.SetError(_patternGroupCtrl, ResManager.GetString("W_P3_Error_StartTheSameToEndPoint"));
                    return false;
                }
            }
            else if (_patternCtrl.SelectedIndex == 1)    // CustomizedFLPC
            {
                // At least two points are needed; an empty list or a single point fails.
                if (_pattern_CustomizedFLPC.Points.Count <= 1)
                {
                    _errorProvider.SetError(_patternGroupCtrl, ResManager.GetString("W_P3_Error_NeedMorePoints"));
                    return false;
                }
            }
            else if (_patternCtrl.SelectedIndex == 2)    // CircumRotatePC
            {
                // A zero or negative radius fails; any positive value passes.
                if (_pattern_CircumRotatePC.Radius <= 0)
                {
                    _errorProvider.SetError(_patternGroupCtrl, ResManager.GetString("W_P3_Error_RadiusMustMoreThan0"));
                    return false;
                }
            }
            else if (_patternCtrl.SelectedIndex == 3)    // UVCurve
            {
                // Each face must yield a parameter curve at its stored setting; the first face
                // that fails stops the loop and is named in the message.
                for (int i = 0; i < _wizardData.MachiningSurface.Length; ++i)
                {
                    Face face = _wizardData.MachiningSurface[i];
                    // Both arrays are indexed by face position, so they must hold an entry for
                    // every face in MachiningSurface.
                    bool bIsV = _pattern_UVCurve.FeatureLineDirectionsIsV[i];
                    // The stored value is a fraction of the face's parameter range and is mapped
                    // to a real parameter below.
                    double param = _pattern_UVCurve.FeatureLineParams[i];

                    try
                    {
                        // A V curve is placed at a fixed U value, so the fraction is mapped into
                        // the U range; the else branch does the reverse for a U curve.
                        if (bIsV == true)
                        {
                            ParameterRange pRange = new ParameterRange();
                            face.GetURange(ref pRange);
                            // Example: a U range from 2 to 6 with a stored 0.25 gives 2 + 4 × 0.25
                            // = 3; fractions 0 and 1 give the range ends.
                            param = pRange.Start + (pRange.End - pRange.Start) * param;

                            // The body is built only to prove the curve exists and is not kept; a
                            // null result is turned into an exception so it reaches the same catch
                            // as a failing call.
                            Body paraBody = Body.CreateParametricCurveV(face, param);
                            if (paraBody == null)
                            {
                                throw new Exception("There is no ParametricCurve generated.");
                            }
                        }
                        else
                        {
                            ParameterRange pRange = new ParameterRange();
                            face.GetVRange(ref pRange);
                            // Same mapping over the V range, e.g. V from 0 to 10 with a stored 0.5
                            // gives 5.
                            param = pRange.Start + (pRange.End - pRange.Start) * param;

                            Body paraBody = Body.CreateParametricCurveU(face, param);
                            if (paraBody == null)
                            {
                                throw new Exception("There is no ParametricCurve generated.");
                            }
                        }
                    }
                    catch
                    {
                        // Any failure becomes one message naming the face by its display type and
                        // hash code, the hash code telling apart faces of the same type.
                        string strError = ResManager.GetString("W_P3_Error_AllFaceMustHaveFeatureLine");
                        strError += " " + face.TypeDisplayName + " (" + face.GetHashCode() + ") " + ResManager.GetString("W_P3_Error_HaveNoFeatureLine");
                        _errorProvider.SetError(_patternGroupCtrl, strError);
                        return false;
                    }
                    
                }
            }
            else if (_patternCtrl.SelectedIndex == 4)    // CustomizedPoints
            {
                if (_pattern_CustomizedPoints.Points.Count <= 1)
                {
                    _errorProvider.SetError(_patternGroupCtrl, ResManager.GetString("W_P3_Error_NeedMorePoints"));
                    return false;
                }
            }
            else if (_patternCtrl.SelectedIndex == 5)    // AlongEdge
            {
                // Edges need only one entry, unlike the point patterns, and this case reuses the
                // need-more-points message.
                if (_pattern_AlongEdge.Edges.Count < 1)
                {
                    _errorProvider.SetError(_patternGroupCtrl, ResManager.GetString("W_P3_Error_NeedMorePoints"));
                    return false;
                }
            }
            else
            {
                // Reached when nothing is selected (index -1) or for an index past the six known
                // patterns.
                _errorProvider.SetError(_patternGroupCtrl, ResManager.GetString("W_P3_Error_MustSelectPattern"));
                return false;
            }

            // Runs only after the check passed, so a failed check leaves WizardData as it was.
            WriteToWizardData();

            return true;
        }

        /// <summary>
        /// Restores the stored choice; setting SelectedIndex raises SelectedIndexChanged when it
        /// changes the selection, which shows the matching control and loads it on its first visit.
        /// </summary>
        public bool OpenThisPage()
        {
            _patternCtrl.SelectedIndex = _wizardData.PatternInfo.SelectedPattern;

            return true;
        }

        //
        // Here in CloseThisPage, we will call WriteToWizardData to save 
        // the pattern type and its parameters. What's more, we will record
        // this obtained value or user input into the _wizardData.
        //
        public void CloseThisPage()
        {
            // Saves without validating, so leaving the page keeps what the user entered even where
            // ValidatePage would reject it.
            WriteToWizardData();

            // All controls are hidden and disabled so none stays active while another page shows;
            // SelectedIndexChanged turns the right one back on.
            _pattern_StraightFLPC.Visible = false;
            _pattern_CustomizedFLPC.Visible = false;
            _pattern_CircumRotatePC.Visible = false;
            _pattern_UVCurve.Visible = false;
            _pattern_CustomizedPoints.Visible = false;
            _pattern_AlongEdge.Visible = false;

            _pattern_StraightFLPC.EnableControl = false;
            _pattern_CustomizedFLPC.EnableControl = false;
            _pattern_CircumRotatePC.EnableControl = false;
            _pattern_UVCurve.EnableControl = false;
            _pattern_CustomizedPoints.EnableControl = false;
            _pattern_AlongEdge.EnableControl = false;
        }

        /// <summary>
        /// Copies every pattern the user has opened from its control into the matching entry of
        /// PatternInfo.Patterns, then copies the pattern back into the control so both hold the
        /// same values afterwards; the casts assume Patterns[0] to Patterns[5] hold these six types
        /// in combo order.
        /// </summary>
        void WriteToWizardData()
        {
            // When called from CloseThisPage with nothing selected this stores -1, which
            // OpenThisPage later restores.
            _wizardData.PatternInfo.SelectedPattern = _patternCtrl.SelectedIndex;

            if (_bInitedStraightFLPC)
            {
                PatternStraightPlaneCutting pattern = _wizardData.PatternInfo.Patterns[0] as PatternStraightPlaneCutting;
                pattern.AxisDirection = _pattern_StraightFLPC.AxisDirection;
                pattern.StartPosition = _pattern_StraightFLPC.StartPosition;
                pattern.EndPosition = _pattern_StraightFLPC.EndPosition;

                _pattern_StraightFLPC.AxisDirection = pattern.AxisDirection;
                _pattern_StraightFLPC.StartPosition = pattern.StartPosition;
                _pattern_StraightFLPC.EndPosition = pattern.EndPosition;
            }
            if (_bInitedCustomizedFLPC)
            {
                PatternCustomizedPlaneCutting pattern = _wizardData.PatternInfo.Patterns[1] as PatternCustomizedPlaneCutting;
                // Clearing before adding makes the pattern hold exactly the control's points
                // rather than an earlier write's points plus these.
                pattern.Points.Clear();
                pattern.Points.AddRange(_pattern_CustomizedFLPC.Points.ToList());
                pattern.IsSpline = _pattern_CustomizedFLPC.IsSpline;
                pattern.IsLoop = _pattern_CustomizedFLPC.IsLoop;
                pattern.SplineTolerance = _pattern_CustomizedFLPC.SplineTolerance;

                // Refills the control from the pattern so it shows what was just stored.
                _pattern_CustomizedFLPC.Points.Clear();
                _pattern_CustomizedFLPC.Points.AddRange(pattern.Points.ToArray());
                _pattern_CustomizedFLPC.IsSpline = pattern.IsSpline;
                _pattern_CustomizedFLPC.IsLoop = pattern.IsLoop;
                _pattern_CustomizedFLPC.SplineTolerance = pattern.SplineTolerance;
            }
            if (_bInitedCircumRotatePC)
            {
                PatternCircularPlaneCutting pattern = _wizardData.PatternInfo.Patterns[2] as PatternCircularPlaneCutting;
                // Axis direction, a point on the axis and the radius travel together; the radius
                // is the value ValidatePage requires to be above zero.
                pattern.AxisDirection = _pattern_CircumRotatePC.AxisDirection;
                pattern.AxisPoint = _pattern_CircumRotatePC.AxisPoint;
                pattern.Radius = _pattern_CircumRotatePC.Radius;

                _pattern_CircumRotatePC.AxisDirection = pattern.AxisDirection;
                _pattern_CircumRotatePC.AxisPoint = pattern.AxisPoint;
                _pattern_CircumRotatePC.Radius = pattern.Radius;
            }
            if (_bInitedUVCurve)
            {
                PatternISOParametricCurve pattern = _wizardData.PatternInfo.Patterns[3] as PatternISOParametricCurve;
                // The per-face fractions and directions go across whole, one entry per face, as
                // ValidatePage reads them.
                pattern.FeatureLineParams = _pattern_UVCurve.FeatureLineParams;
                pattern.FeatureLineDirectionsIsV = _pattern_UVCurve.FeatureLineDirectionsIsV;
                pattern.AutoConnectCurves = _pattern_UVCurve.AutoConnectCurves;

                _pattern_UVCurve.FeatureLineParams = pattern.FeatureLineParams;
                _pattern_UVCurve.FeatureLineDirectionsIsV = pattern.FeatureLineDirectionsIsV;
                _pattern_UVCurve.AutoConnectCurves = pattern.AutoConnectCurves;
            }
            if (_bInitedCustomizedPoints)
            {
                PatternCustomizedPoints pattern = _wizardData.PatternInfo.Patterns[4] as PatternCustomizedPoints;
                pattern.Points.Clear();
                pattern.Points.AddRange(_pattern_CustomizedPoints.Points.ToList());
                pattern.IsSpline = _pattern_CustomizedPoints.IsSpline;
                pattern.IsLoop = _pattern_CustomizedPoints.IsLoop;
                pattern.SplineTolerance = _pattern_CustomizedPoints.SplineTolerance;

                _pattern_CustomizedPoints.Points.Clear();
                _pattern_CustomizedPoints.Points.AddRange(pattern.Points.ToArray());
                _pattern_CustomizedPoints.IsSpline = pattern.IsSpline;
                _pattern_CustomizedPoints.IsLoop = pattern.IsLoop;
                _pattern_CustomizedPoints.SplineTolerance = pattern.SplineTolerance;
            }
            if (_bInitedAlongEdge)
            {
                PatternEdges pattern = _wizardData.PatternInfo.Patterns[5] as PatternEdges;
                // Same clear-then-add as the point lists, so the pattern holds exactly the
                // control's edges.
                pattern.Edges.Clear();
                pattern.Edges.AddRange(_pattern_AlongEdge.Edges.ToList());

                _pattern_AlongEdge.Edges.Clear();
                _pattern_AlongEdge.Edges.AddRange(pattern.Edges.ToArray());
            }
        }

        /// <summary>
        /// Shows and enables only the control for the new index, sets its picture and description,
        /// and on the first selection loads that control from its stored pattern; each case repeats
        /// these steps for its own control.
        /// </summary>
        void _patternCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (_patternCtrl.SelectedIndex)
            {
                case 0:
                    _pattern_StraightFLPC.Visible = true;
                    _pattern_CustomizedFLPC.Visible = false;
                    _pattern_CircumRotatePC.Visible = false;
                    _pattern_UVCurve.Visible = false;
                    _pattern_CustomizedPoints.Visible = false;
                    _pattern_AlongEdge.Visible = false;

                    // EnableControl is switched together with Visible so only the shown control is
                    // active.
                    _pattern_StraightFLPC.EnableControl = true;
                    _pattern_CustomizedFLPC.EnableControl = false;
                    _pattern_CircumRotatePC.EnableControl = false;
                    _pattern_UVCurve.EnableControl = false;
                    _pattern_CustomizedPoints.EnableControl = false;
                    _pattern_AlongEdge.EnableControl = false;

                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_StraightPlaneCuttingPic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_StraightPlaneCuttingDescription");

                    // The first selection loads the stored settings into the control and then
                    // writes the control's values back to the pattern so both agree from the
                    // start; later selections keep the control's current edits instead of
                    // reloading.
                    if (_bInitedStraightFLPC == false)
                    {
                        // From now on WriteToWizardData includes this pattern.
                        _bInitedStraightFLPC = true;

                        PatternStraightPlaneCutting pattern = _wizardData.PatternInfo.Patterns[0] as PatternStraightPlaneCutting;
                        _pattern_StraightFLPC.AxisDirection = pattern.AxisDirection;
                        _pattern_StraightFLPC.StartPosition = pattern.StartPosition;
                        _pattern_StraightFLPC.EndPosition = pattern.EndPosition;

                        pattern.AxisDirection = _pattern_StraightFLPC.AxisDirection;
                        pattern.StartPosition = _pattern_StraightFLPC.StartPosition;
                        pattern.EndPosition = _pattern_StraightFLPC.EndPosition;
                    }
                    break;
                case 1:
                    _pattern_StraightFLPC.Visible = false;
                    _pattern_CustomizedFLPC.Visible = true;
                    _pattern_CircumRotatePC.Visible = false;
                    _pattern_UVCurve.Visible = false;
                    _pattern_CustomizedPoints.Visible = false;
                    _pattern_AlongEdge.Visible = false;

                    _pattern_StraightFLPC.EnableControl = false;
                    _pattern_CustomizedFLPC.EnableControl = true;
                    _pattern_CircumRotatePC.EnableControl = false;
                    _pattern_UVCurve.EnableControl = false;
                    _pattern_CustomizedPoints.EnableControl = false;
                    _pattern_AlongEdge.EnableControl = false;

                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_CustomizedPlaneCuttingPic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_CustomizedPlaneCuttingDescription");

                    if (_bInitedCustomizedFLPC == false)
                    {
                        _bInitedCustomizedFLPC = true;

                        PatternCustomizedPlaneCutting pattern = _wizardData.PatternInfo.Patterns[1] as PatternCustomizedPlaneCutting;
                        // Clearing first makes the control hold only the stored points.
                        _pattern_CustomizedFLPC.Points.Clear();
                        _pattern_CustomizedFLPC.Points.AddRange(pattern.Points.ToArray());
                        _pattern_CustomizedFLPC.IsSpline = pattern.IsSpline;
                        _pattern_CustomizedFLPC.IsLoop = pattern.IsLoop;
                        _pattern_CustomizedFLPC.SplineTolerance = pattern.SplineTolerance;

                        // Writing back right away means the pattern holds the control's view even
                        // if the page is closed without further edits.
                        pattern.Points.Clear();
                        pattern.Points.AddRange(_pattern_CustomizedFLPC.Points.ToList());
                        pattern.IsSpline = _pattern_CustomizedFLPC.IsSpline;
                        pattern.IsLoop = _pattern_CustomizedFLPC.IsLoop;
                        pattern.SplineTolerance = _pattern_CustomizedFLPC.SplineTolerance;
                    }
                    break;
                case 2:
                    _pattern_StraightFLPC.Visible = false;
                    _pattern_CustomizedFLPC.Visible = false;
                    _pattern_CircumRotatePC.Visible = true;
                    _pattern_UVCurve.Visible = false;
                    _pattern_CustomizedPoints.Visible = false;
                    _pattern_AlongEdge.Visible = false;

                    _pattern_StraightFLPC.EnableControl = false;
                    _pattern_CustomizedFLPC.EnableControl = false;
                    _pattern_CircumRotatePC.EnableControl = true;
                    _pattern_UVCurve.EnableControl = false;
                    _pattern_CustomizedPoints.EnableControl = false;
                    _pattern_AlongEdge.EnableControl = false;

                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_RayingPlaneCuttingPic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_RayingPlaneCuttingDescription");

                    if (_bInitedCircumRotatePC == false)
                    {
                        // From now on WriteToWizardData includes the circular pattern.
                        _bInitedCircumRotatePC = true;

                        PatternCircularPlaneCutting pattern = _wizardData.PatternInfo.Patterns[2] as PatternCircularPlaneCutting;
                        _pattern_CircumRotatePC.AxisDirection = pattern.AxisDirection;
                        _pattern_CircumRotatePC.AxisPoint = pattern.AxisPoint;
                        _pattern_CircumRotatePC.Radius = pattern.Radius;

                        pattern.AxisDirection = _pattern_CircumRotatePC.AxisDirection;
                        pattern.AxisPoint = _pattern_CircumRotatePC.AxisPoint;
                        pattern.Radius = _pattern_CircumRotatePC.Radius;
                    }
                    break;
                case 3:
                    _pattern_StraightFLPC.Visible = false;
                    _pattern_CustomizedFLPC.Visible = false;
                    _pattern_CircumRotatePC.Visible = false;
                    _pattern_UVCurve.Visible = true;
                    _pattern_CustomizedPoints.Visible = false;
                    _pattern_AlongEdge.Visible = false;

                    _pattern_StraightFLPC.EnableControl = false;
                    _pattern_CustomizedFLPC.EnableControl = false;
                    _pattern_CircumRotatePC.EnableControl = false;
                    _pattern_UVCurve.EnableControl = true;
                    _pattern_CustomizedPoints.EnableControl = false;
                    _pattern_AlongEdge.EnableControl = false;

                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_MathematicPic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_MathematicDescription");

                    if (_bInitedUVCurve == false)
                    {
                        _bInitedUVCurve = true;

                        PatternISOParametricCurve pattern = _wizardData.PatternInfo.Patterns[3] as PatternISOParametricCurve;
                        // Loads the per-face fractions and directions that ValidatePage later
                        // turns into test curves.
                        _pattern_UVCurve.FeatureLineParams = pattern.FeatureLineParams;
                        _pattern_UVCurve.FeatureLineDirectionsIsV = pattern.FeatureLineDirectionsIsV;
                        _pattern_UVCurve.AutoConnectCurves = pattern.AutoConnectCurves;

                        pattern.FeatureLineParams = _pattern_UVCurve.FeatureLineParams;
                        pattern.FeatureLineDirectionsIsV = _pattern_UVCurve.FeatureLineDirectionsIsV;
                        pattern.AutoConnectCurves = _pattern_UVCurve.AutoConnectCurves;
                    }
                    break;
                case 4:
                    _pattern_StraightFLPC.Visible = false;
                    _pattern_CustomizedFLPC.Visible = false;
                    _pattern_CircumRotatePC.Visible = false;
                    _pattern_UVCurve.Visible = false;
                    _pattern_CustomizedPoints.Visible = true;
                    _pattern_AlongEdge.Visible = false;

                    _pattern_StraightFLPC.EnableControl = false;
                    _pattern_CustomizedFLPC.EnableControl = false;
                    _pattern_CircumRotatePC.EnableControl = false;
                    _pattern_UVCurve.EnableControl = false;
                    _pattern_CustomizedPoints.EnableControl = true;
                    _pattern_AlongEdge.EnableControl = false;

                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_CustomizedPointsPic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_CustomizedPointsDescription");

                    if (_bInitedCustomizedPoints == false)
                    {
                        // From now on WriteToWizardData includes the customized points pattern.
                        _bInitedCustomizedPoints = true;

                        PatternCustomizedPoints pattern = _wizardData.PatternInfo.Patterns[4] as PatternCustomizedPoints;
                        _pattern_CustomizedPoints.Points.Clear();
                        _pattern_CustomizedPoints.Points.AddRange(pattern.Points.ToArray());
                        _pattern_CustomizedPoints.IsSpline = pattern.IsSpline;
                        _pattern_CustomizedPoints.IsLoop = pattern.IsLoop;
                        _pattern_CustomizedPoints.SplineTolerance = pattern.SplineTolerance;

                        pattern.Points.Clear();
                        pattern.Points.AddRange(_pattern_CustomizedPoints.Points.ToList());
                        pattern.IsSpline = _pattern_CustomizedPoints.IsSpline;
                        pattern.IsLoop = _pattern_CustomizedPoints.IsLoop;
                        pattern.SplineTolerance = _pattern_CustomizedPoints.SplineTolerance;
                    }
                    break;
                case 5:
                    _pattern_StraightFLPC.Visible = false;
                    _pattern_CustomizedFLPC.Visible = false;
                    _pattern_CircumRotatePC.Visible = false;
                    _pattern_UVCurve.Visible = false;
                    _pattern_CustomizedPoints.Visible = false;
                    _pattern_AlongEdge.Visible = true;

                    _pattern_StraightFLPC.EnableControl = false;
                    _pattern_CustomizedFLPC.EnableControl = false;
                    _pattern_CircumRotatePC.EnableControl = false;
                    _pattern_UVCurve.EnableControl = false;
                    _pattern_CustomizedPoints.EnableControl = false;
                    _pattern_AlongEdge.EnableControl = true;

                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_PathFromEdgePic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_AlongEdgeDescription");

                    if (_bInitedAlongEdge == false)
                    {
                        _bInitedAlongEdge = true;

                        // The edge list is the only setting this pattern keeps.
                        PatternEdges pattern = _wizardData.PatternInfo.Patterns[5] as PatternEdges;
                        _pattern_AlongEdge.Edges.Clear();
                        _pattern_AlongEdge.Edges.AddRange(pattern.Edges.ToArray());

                        pattern.Edges.Clear();
                        pattern.Edges.AddRange(_pattern_AlongEdge.Edges.ToList());
                    }
                    break;
                // Reached for index -1, so no control stays visible or enabled when nothing is
                // selected.
                default:
                    _pattern_StraightFLPC.Visible = false;
                    _pattern_CustomizedFLPC.Visible = false;
                    _pattern_CircumRotatePC.Visible = false;
                    _pattern_UVCurve.Visible = false;
                    _pattern_CustomizedPoints.Visible = false;
                    _pattern_AlongEdge.Visible = false;

                    _pattern_StraightFLPC.EnableControl = false;
                    _pattern_CustomizedFLPC.EnableControl = false;
                    _pattern_CircumRotatePC.EnableControl = false;
                    _pattern_UVCurve.EnableControl = false;
                    _pattern_CustomizedPoints.EnableControl = false;
                    _pattern_AlongEdge.EnableControl = false;
                    break;
            }
        }

        /// <summary>
        /// A click on the combo box re-aligns the arrow and refreshes the picture and text for the
        /// current index; unlike the change handler it never changes which control is shown and
        /// never loads settings.
        /// </summary>
        void _patternCtrl_Click(object sender, EventArgs e)
        {
            _leftArrowCtrl.Location = new System.Drawing.Point(_leftArrowCtrl.Location.X, _patternCtrl.Location.Y);

            switch (_patternCtrl.SelectedIndex)
            {
                // Uses the same image and resource pairs as _patternCtrl_SelectedIndexChanged, so
                // the two switches must be changed together.
                case 0:
                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_StraightPlaneCuttingPic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_StraightPlaneCuttingDescription");
                    break;
                case 1:
                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_CustomizedPlaneCuttingPic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_CustomizedPlaneCuttingDescription");
                    break;
                case 2:
                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_RayingPlaneCuttingPic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_RayingPlaneCuttingDescription");
                    break;
                case 3:
                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_MathematicPic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_MathematicDescription");
                    break;
                case 4:
                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_CustomizedPointsPic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_CustomizedPointsDescription");
                    break;
                case 5:
                    _descriptionPicCtrl.Image = Properties.WizardImages.W_P3_PathFromEdgePic;
                    _descriptionTextCtrl.Text = ResManager.GetString("W_P3_AlongEdgeDescription");
                    break;
                // With nothing selected the previous picture and text stay as they were.
                default:
                    break;
            }
        }
    }
}
