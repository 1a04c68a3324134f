/*
 * Carries the settings for one position input: a label, a vector text, integer selection and snap
 * modes, a face-selection flag, and whether the position and vector may be changed. The
 * parameterless form gives empty texts, zero modes and all flags false. The six-argument form
 * leaves VectorChangable false, and the seven-argument form sets every field.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
    public class PosInputData
    {
        /// <summary>
        /// Stored as plain integer codes, with no range check here.
        /// </summary>
        public int SelectionMode;
        public int SnapMode;
        public bool SelectFace;
        public string LabelText;
        public string VectorText;
        public bool PosChangable;
        public bool VectorChangable;
        public PosInputData()
        {
            LabelText = string.Empty;
            VectorText = string.Empty;
            SelectionMode = 0;
            SnapMode = 0;
            SelectFace = false;
            PosChangable = false;
            VectorChangable = false;
        }
        public PosInputData(string LabelText, string VectorText,
                                int SelectionMode, int SnapMode,
                                bool SelectFace, bool PosChangable)
        {
            this.LabelText = LabelText;
            this.VectorText = VectorText;
            this.SelectionMode = SelectionMode;
            this.SnapMode = SnapMode;
            this.SelectFace = SelectFace;
            this.PosChangable = PosChangable;
            this.VectorChangable = false;
        }
        public PosInputData(string LabelText, string VectorText,
                            int SelectionMode, int SnapMode,
                            bool SelectFace, bool PosChangable,
                            bool VectorChangable)
        {
            this.LabelText = LabelText;
            this.VectorText = VectorText;
            this.SelectionMode = SelectionMode;
            this.SnapMode = SnapMode;
            this.SelectFace = SelectFace;
            this.PosChangable = PosChangable;
            this.VectorChangable = VectorChangable;
        }
    }
}
