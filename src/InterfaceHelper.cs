/*
 * Supplies the shared look of the add-in's dialogs. FormSettings sizes a form from a size code and
 * strips its title-bar buttons, DefineButton sets a button's caption and layout from a button-type
 * code, and static properties return fixed English labels for the UI. Both methods take plain
 * ints, so callers pass enum members cast to int, and values with no matching case fall through to
 * a default. Button captions come from ResManager by key, while the label texts here are literal
 * strings.
 */
using System;
using System.Text;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
    /// <summary>
    /// All members are static; the public constructor has no state to set up.
    /// </summary>
    public class InterfaceHelper
    {
        public InterfaceHelper()
        {
        }

        #region "Forms"
        public static void FormSettings(System.Windows.Forms.Form Form)
        {
            // With no size given the form gets the Small layout, 300 by 400.
            InterfaceHelper.FormSettings(Form, (int)eFormSize.Small);
        }

        public static void FormSettings(System.Windows.Forms.Form Form, int Size)
        {
            // Minimum and maximum are set before the switch, so Small and unknown sizes keep a 600
            // by 600 ceiling, while Medium and Large overwrite the maximum with a taller one.
            Form.MinimumSize = new System.Drawing.Size(100, 100);
            Form.MaximumSize = new System.Drawing.Size(600, 600);
            switch (Size)
            {
                case (int)eFormSize.Small:

                    Form.Size = new System.Drawing.Size(300, 400);
                    break;
                case (int)eFormSize.Medium:
                    Form.Size = new System.Drawing.Size(300, 475);
                    Form.MaximumSize = new System.Drawing.Size(600, 800);
                    break;
                case (int)eFormSize.Large:
                    Form.Size = new System.Drawing.Size(700, 700);
                    Form.MaximumSize = new System.Drawing.Size(700, 800);
                    break;
                // Any size code without its own case gets 300 by 450, between Small and Medium in
                // height.
                default:
                    Form.Size = new System.Drawing.Size(300, 450);
                    break;
            }

            Form.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            Form.MinimizeBox = false;
            Form.MaximizeBox = false;
            // With ControlBox off the title bar shows no close, minimize or maximize buttons, so
            // the form must offer its own way to close.
            Form.ControlBox = false;
            Form.ShowInTaskbar = false;
            // Manual placement means the form opens at its Location, so the caller must set
            // Location before showing it.
            Form.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Form.BackColor = System.Drawing.SystemColors.Control;
        }

        /// <summary>
        /// Members take implicit values 0 to 12 in declaration order. DefineButton receives them as
        /// int, so reordering changes the numbers every caller passes. OnTool and Calculate have no
        /// case there and leave the button unchanged.
        /// </summary>
        public enum eButtonType
        {
            Apply,
            Close,
            Cancel,
            Modify,
            Nail,
            OnTool,
            Present,
            Calculate,
            OK,
            Invert,
            Add,
            SyncToStation,
            Create,
        }

        /// <summary>
        /// NotNailed is 0 and Nailed is 1. The value is used directly as a button's ImageIndex, so
        /// it must match the image order of that button's image list.
        /// </summary>
        public enum eFormImages
        {
            NotNailed,
            Nailed,
        }

        /// <summary>
        /// Size codes for FormSettings.
        /// </summary>
        public enum eFormSize
        {
            Small,
            Medium,
            Large,
        }

        /// <summary>
        /// This gives the bottom space between different controls
        /// </summary>
        public static int BottomBorder
        {
            get
            {
                return 12;
            }
        }

        /// <summary>
        /// This gives the standard text of position XYZ
        /// </summary>
        public static string TextPositionXYZ
        {
            get
            {
                return "Position X,Y,Z";
            }
        }

        /// <summary>
        /// This gives the standard text rotaion around
        /// </summary>
        public static string TextRotationXYS
        {
            get
            {
                return "Rotate around x,y,z";
            }
        }

        /// <summary>
        /// This gives the standard text of angle
        /// </summary>
        public static string TextAngle
        {
            get
            {
                return "Angle";
            }
        }

        /// <summary>
        /// This gives the standard sentense of "apply on Process instruction"
        /// </summary>
        public static string TextApplyOnProcInst
        {
            get
            {
                return "Apply on process instruction";
            }
        }

        /// <summary>
        /// This gives the standard sentense of "apply on"
        /// </summary>
        public static string TextApplyOn
        {
            get
            {
                return "Apply on";
            }
        }

        /// <summary>
        /// This gives the standard text of instruction
        /// </summary>
        public static string TextInstruction
        {
            get
            {
                return "instruction";
            }
        }

        /// <summary>
        /// This gives the standard text of process 
        /// </summary>
        public static string TextProcess
        {
            get
            {
                return "Machining Template";
            }
        }
        /// <summary>
        /// This gives the standard text of approach depart process template
        /// </summary>
        public static string TextApproachDepartTmpl
        {
            get
            {
                return "Appraoch/Departing Template";
            }
        }

        /// <summary>
        /// This gives the standard text of after
        /// </summary>
        public static string TextAfter
        {
            get
            {
                return "after";
            }
        }

        /// <summary>
        /// This gives the standard text of Data input
        /// </summary>
        public static string TextDataInput
        {
            get
            {
                return "Data Input";
            }
        }

        /// <summary>
        /// This gives the standard text of rotate around
        /// </summary>
        public static string TextRotateAround
        {
            get
            {
                return "Rotate around";
            }
        }

        /// <summary>
        /// This gives the standard text of vector
        /// </summary>
        public static string Textvector
        {
            get
            {
                return "vector";
            }
        }

        /// <summary>
        /// This gives the standard text of set
        /// </summary>
        public static string TextSet
        {
            get
            {
                return "Set";
            }
        }

        /// <summary>
        /// This gives the standard text of invert
        /// </summary>
        public static string TextInvert
        {
            get
            {
                return "Invert";
            }
        }

        /// <summary>
        /// This gives the standard text of Base Plate
        /// </summary>
        public static string TextBasePlate
        {
            get
            {
                return "Base Plate";
            }
        }

        /// <summary>
        /// This gives the standard text of Base Plate Normal
        /// </summary>
        public static string TextBasePlateNormal
        {
            get
            {
                return "Base Plate Normal";
            }
        }

        /// <summary>
        /// This gives the standard text of Search Vector
        /// </summary>
        public static string TextSearchVector
        {
            get
            {
                return "Search Vector";
            }
        }

        /// <summary>
        /// Returns the same text as TextPosition.
        /// </summary>
        public static string TextPreviousPosition
        {
            get
            {
                return "Position";
            }
        }

        /// <summary>
        /// This gives the standard text of To Point
        /// </summary>
        public static string TextToPoint
        {
            get
            {
                return "To Point";
            }
        }

        public static string TextPosition
        {
            get
            {
                return "Position";
            }
        }

        public static string TextOrientation
        {
            get
            {
                return "Orientation";
            }
        }

        /// <summary>
        /// Maps a component index to its axis letter: 0 gives x, 1 gives y and 2 gives z; any other
        /// index, negative ones included, also gives x.
        /// </summary>
        public static string TextVectorIndex(int Index)
        {
            switch (Index)
            {
                case 0:
                    return "x";
                case 1:
                    return "y";
                case 2:
                    return "z";
                default:
                    return "x";
            }
        }

        /// <summary>
        /// Defines the standard text of button
        /// </summary>
        public static void DefineButton(System.Windows.Forms.Button Button, int ButtonType)
        {
            // The int is compared with each enum member cast to int; an unmatched value leaves the
            // button untouched.
            switch (ButtonType)
            {
                case (int)eButtonType.Add:
                    Button.Text = ResManager.GetString("BTN_ADD");
                    break;
                case (int)eButtonType.OK:
                    Button.Text = ResManager.GetString("BTN_OK");
                    break;
                case (int)eButtonType.Apply:
                    Button.Text = ResManager.GetString("BTN_APPLY");
                    break;
                case (int)eButtonType.Close:
                    Button.Text = ResManager.GetString("BTN_CLOSE");
                    break;
                case (int)eButtonType.Cancel:
                    Button.Text = ResManager.GetString("BTN_CANCEL");
                    break;
                case (int)eButtonType.Invert:
                    // Invert takes its caption from the literal TextInvert rather than from a
                    // resource key, unlike the other text buttons.
                    Button.Text = TextInvert;
                    break;
                case (int)eButtonType.Modify:
                    Button.Text = ResManager.GetString("BTN_MODIFY");
                    // Modify buttons start disabled, so the form has to enable them itself.
                    Button.Enabled = false;
                    break;
                case (int)eButtonType.Create:
                    Button.Text = ResManager.GetString("BTN_CREATE");
                    break;
                case (int)eButtonType.Present:
                    Button.Text = ResManager.GetString("BTN_PRESENT");
                    break;
                case (int)eButtonType.Nail:
                    // The nail button becomes a 21-pixel-wide button with no caption, showing the
                    // not-nailed image.
                    Button.Width = 21;
                    Button.Text = "";
                    Button.ImageIndex = (int)eFormImages.NotNailed;
                    break;
                case (int)eButtonType.SyncToStation:
                    // This is the only text button whose width is set here, to 140 pixels.
                    Button.Width = 140;
                    Button.Text = ResManager.GetString("BTN_SYNC_TO_STATION");
                    break;
                default:
                    break;
            }
        }

        #endregion
    }
}
