/*
 * Chooses the icons shown in a path list: an event-item icon from its procedure event type, a
 * cursor icon with its visibility, and a target icon from the instruction kind, the motion type
 * and the circular or via flags. Every image comes from AppSettings.GetPathItemImage by key, and
 * the target icons also pass the target's configuration status to that call. The methods share no
 * state and only write the Image, Tag and Visible properties of the labels passed to them.
 */
using System;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;


namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
    internal class PathItemHelper
    {

        /// <summary>
        /// Type is compared against eProcEventType values cast to int. Only the SyncMoveOff,
        /// SyncMoveOn and WaitSyncTask events get icons of their own. Every other value, listed or
        /// not, falls back to the RAPID icon.
        /// </summary>
        public static void SelectActionItemImage(Label Item, int Type)
        {
            switch (Type)
            {
            case (int)eProcEventType.rrlMoveJProcDP:
                Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("RAPID");
                break;

            case (int)eProcEventType.rrlMoveLProcDP:
                Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("RAPID");
                break;

            case (int)eProcEventType.rrlMoveCProcDP:
                Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("RAPID");
                break;

            case (int)eProcEventType.rrlSyncMoveOff:
                Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("SyncMoveOff");
                break;

            case (int)eProcEventType.rrlSyncMoveOn:
                Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("SyncMoveOn");
                break;

            case (int)eProcEventType.rrlWaitSyncTask:
                Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("WaitSyncTask");
                break;

            case (int)eProcEventType.rrlSingArea:
            case (int)eProcEventType.rrlConfL:
                Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("RAPID");
                break;

            default:
                Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("RAPID");
                break;
            }
        }


        /// <summary>
        /// Sets the cursor label's Image and stores the matching eCursorImage value in Tag, so
        /// callers can read back which cursor is shown.
        /// </summary>
        public static void SelectCursorImage(Label Cursor, int CursorImage)
        {
            switch (CursorImage)
            {
            case (int)PathView.eCursorImage.Empty:
                Cursor.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("EmptyCursor");
                Cursor.Tag = (int)PathView.eCursorImage.Empty;
                break;

            case (int)PathView.eCursorImage.CollisionOrMask:
                Cursor.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("Cursor");
                Cursor.Tag = (int)PathView.eCursorImage.CollisionOrMask;
                break;

            case (int)PathView.eCursorImage.ProgPointer:
                Cursor.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("ProgPointer");
                Cursor.Tag = (int)PathView.eCursorImage.ProgPointer;
                break;

            // An unknown value is treated as Empty: both the image and the Tag become Empty, so
            // Tag never holds a value outside the three cases.
            default:
                Cursor.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("EmptyCursor");
                Cursor.Tag = (int)PathView.eCursorImage.Empty;
                break;

            }
            
            // Visibility is decided from the raw argument, not from Tag. An unknown value
            // therefore gets the empty image but still makes the label visible.
            if (CursorImage != (int)PathView.eCursorImage.Empty)
            {
                Cursor.Visible = true;
            }
            else
            {
                Cursor.Visible = false;
            }

        }


        /// <summary>
        /// Picks the target icon in two steps: InstructionType chooses the family (approach,
        /// depart, move, start, end or circular process), then MotionType or the circ/via flags
        /// choose the variant within it. The robtarget's ConfigurationStatus is read before
        /// anything else, so Target and its RobTarget must not be null.
        /// </summary>
        public static void SelectTargetItemImage(Label Item, Label Connector, RsTarget Target, int InstructionType, int MotionType,
            bool IsCircTarget, bool IsViaTarget)
        {
            
            bool IconPosVertical = false;
            
            ConfigurationStatus TargetConfig;

            TargetConfig = Target.RobTarget.ConfigurationStatus;

            // The cases mix constants from eMotionProcedureType, eMotionProcType and
            // eMotionProcType2, all cast to int. Their integer values must stay distinct, because
            // duplicate case labels would not compile.
            switch (InstructionType)
            {
            // ApproachT
            case (int)eMotionProcedureType.ApproachType:
                // For the approach, depart, start and end families, only joint motion gets the J
                // icon; linear, circular or any other motion type gets the L icon.
                if (MotionType == (int)eMotionType.JointMotion)
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("PV_ApproachJ",TargetConfig);
                }
                else
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("PV_ApproachL",TargetConfig);
                }
                break;
            // DepartT
            case (int)eMotionProcedureType.DepartType:
                if (MotionType == (int)eMotionType.JointMotion)
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("PV_DepartJ",TargetConfig);
                }
                else
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("PV_DepartL",TargetConfig);
                }
                break;
            // Move<X>
            case (int)eMotionProcType.MotionProc:
            // Plain motion procedures and via points share the Move icons.
            case (int)eMotionProcType2.ViaType:
                switch (MotionType)
                {
                // MoveC
                case (int)eMotionType.CircularMotion:
                    // A circular move shows MoveC on the circle point itself and MoveC2 on any
                    // other target of that move.
                    if (IsCircTarget)
                    {
                        Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("MoveC", TargetConfig);
                    }
                    else
                    {
                        Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("MoveC2", TargetConfig);
                    }
                    break;
                // MoveJ
                case (int)eMotionType.JointMotion:
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("MoveJ", TargetConfig);
                    break;
                // MoveL
                case (int)eMotionType.LinearMotion:
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("MoveL", TargetConfig);
                    break;

                // Motion types other than circular, joint and linear show the MoveJ icon, the same
                // as the outer default.
                default:
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("MoveJ", TargetConfig);
                    break;
                }
                break;
            // Start<X>
            case (int)eMotionProcedureType.StartType:
                if (MotionType == (int)eMotionType.JointMotion)
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("PV_ProcStartJ",TargetConfig);
                }
                else
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("PV_ProcStartL",TargetConfig);
                }
                break;
            // End<X>
            case (int)eMotionProcedureType.EndType:
                if (MotionType == (int)eMotionType.JointMotion)
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("PV_ProcEndJ",TargetConfig);
                }
                else
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("PV_ProcEndL",TargetConfig);
                }
                break;
            case (int)eMotionProcType.MotionProcCirc:
                // In a circular process move, the via point shows the MoveC icon and any other
                // target shows the process-start icon.
                if (IsViaTarget)
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("MoveC",TargetConfig);
                }
                else
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("PV_ProcStart",TargetConfig);
                }
                break;
            case (int)eMotionProcType.MotionProcConnectCirc:
                if (IsCircTarget)
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("PV_ProcStart",TargetConfig);
                }
                else
                {
                    Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("PV_ProcStart",TargetConfig);
                }
                break;
            
            default:
                Item.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("MoveJ",TargetConfig);
                break;
            }

            // The item is made visible on every branch, including the fallback.
            Item.Visible = true;

            // IconPosVertical stays false in this method, so every call clears the connector's
            // image with the Nothing icon and hides it.
            if (IconPosVertical)
            {
                Connector.Visible = true;
            }
            else
            {
                Connector.Image = (System.Drawing.Image)AppSettings.GetPathItemImage("Nothing");
                Connector.Visible = false;
            }
        }
    }
}
