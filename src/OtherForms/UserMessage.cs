/*
 * Builds and shows the add-in's message boxes from localized resource strings looked up by key.
 * The first constructor maps an eType to an action verb and a detail text, stored in private
 * fields, and one of the four Show methods must be called afterwards to display them and return
 * the clicked button. The invalid-entry types are the exception: they show an error box inside the
 * constructor and need no further call. The second constructor reports a failed check for a row of
 * an ItemListView, and the third joins a list of lines into one error box. The static helpers
 * compose undo step names from task and content names.
 */
using System;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;

using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.OtherForms
{
    public class UserMessage
    {
        /// <summary>
        /// The first constructor handles the delete, remove, load and entry-point types and the
        /// three Invalid types; CheckReachFailed, MoveToFailed, JumpToFailed and InterpolateError
        /// are handled only by the ItemListView constructor.
        /// </summary>
        public enum eType { DeletePart, DeleteGenData, DeletePath, DeleteItemRange, DeleteItemRangeWithData,
            DeleteTargetItem, DeleteJointTargetItem, DeleteActionItem, CheckReachFailed, MoveToFailed,
            JumpToFailed, InvalidVector, InvalidRapidName, InvalidTaskListCount, InterpolateError,
            LoadEmptyMain, ResetEntryPoint, DeleteSolution, DeleteSurface, DeleteScheduleSolution,
            DeleteProcessTemplate, DeleteApproachDepartTemplate, DeletePathGenerationSettingsTemplate,
            DeleteCalibration, DeleteWorkObj, DeleteApproachTarget, DeleteDepartTarget, DeleteSchedule,
            RemoveConfiguration };
        public DialogResult DialogResult;

        /// <summary>
        /// Holds the action verb (delete, remove, load program, set entry point), which each Show
        /// method places before or after the item name.
        /// </summary>
        private String _MessageType;
        private String _ItemName;
        /// <summary>
        /// Holds the detail text that each Show method puts on the second line, after a CRLF.
        /// </summary>
        private String _Message;
        
        /// <summary>
        /// Assigned only by the first constructor; the other two constructors leave it at the enum
        /// default, DeletePart, since that is member zero.
        /// </summary>
        public UserMessage.eType Type;

        //Message with result feedback
        public UserMessage(String ItemName, UserMessage.eType Type)
        {
            this.Type = Type;

            // An empty name is replaced by the "selected range" text, so range deletions read
            // sensibly; a null name is kept as null and concatenates as nothing in the Show
            // methods.
            if (ItemName != String.Empty)
                _ItemName = ItemName;
            else
                _ItemName = ResManager.GetString("MSG_SELECTED_RANGE");

            switch (Type)
            {
                // Delete
                case UserMessage.eType.DeleteGenData:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_GEN_DATA");
                    break;
                case UserMessage.eType.DeletePart:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_PART");
                    break;
                case UserMessage.eType.DeletePath:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_PATH");
                    break;
                case UserMessage.eType.DeleteSolution:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_SOLUTION");
                    break;
                case UserMessage.eType.DeleteSurface:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_SURFACE");
                    break;
                case UserMessage.eType.DeleteScheduleSolution:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_SCHEDULE_SOLUTION");
                    break;
                case UserMessage.eType.DeleteProcessTemplate:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_PROCESS_TEMPLATE");
                    break;
                case UserMessage.eType.DeleteApproachDepartTemplate:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_APPROACH_DEPART_TEMPLATE");
                    break;
                case UserMessage.eType.DeleteApproachTarget:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_APPROACH_TARGET");
                    break;
                case UserMessage.eType.DeleteDepartTarget:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_DEPART_TARGET");
                    break;
                case UserMessage.eType.DeletePathGenerationSettingsTemplate:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_PATH_GENERATION_SETTINGS_TEMPLATE");
                    break;
                case UserMessage.eType.DeleteCalibration:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_CALIBRATION");
                    break;
                case UserMessage.eType.DeleteWorkObj:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_WORKOBJ");
                    break;
                case UserMessage.eType.DeleteSchedule:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_CLEAR_SCHEDULE");
                    break;
                case UserMessage.eType.DeleteItemRange:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_ITEM_RANGE");
                    break;
                case UserMessage.eType.DeleteItemRangeWithData:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_ITEM_RANGE_WITH_DATA");
                    break;
                case UserMessage.eType.DeleteTargetItem:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_TARGET_ITEM");
                    break;
                case UserMessage.eType.DeleteJointTargetItem:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_JOINT_TARGET_ITEM");
                    break;
                case UserMessage.eType.DeleteActionItem:
                    _MessageType = ResManager.GetString("MSG_DELETE");
                    _Message = ResManager.GetString("MSG_DELETE_ACTION_ITEM");
                    break;
                case UserMessage.eType.RemoveConfiguration:
                    _MessageType = ResManager.GetString("MSG_REMOVE");
                    _Message = ResManager.GetString("MSG_REMOVE_CONFIGURATION");
                    break;
                // The three Invalid cases show their error box at once, with the item name after
                // the invalid-entry text, and leave _MessageType and _Message unset.
                case UserMessage.eType.InvalidVector:
                    MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_ENTRY") + " " + _ItemName + "\r\n" +
                    ResManager.GetString("MSG_VECTOR_CAN_NOT_BE_0"),
                    ResManager.GetString("PP_APPNAME"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case UserMessage.eType.InvalidRapidName:
                    MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_ENTRY") + " " + _ItemName + "\r\n" +
                    ResManager.GetString("MSG_INVALID_RAPID_NAME"),
                    ResManager.GetString("PP_APPNAME"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case UserMessage.eType.InvalidTaskListCount:
                    MessageBox.Show(ResManager.GetString("MSG_DLG_INVALID_ENTRY") + " " + _ItemName + "\r\n" +
                    ResManager.GetString("MSG_INVALID_TASKLIST_COUNT"),
                    ResManager.GetString("PP_APPNAME"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                // LoadEmptyMain and ResetEntryPoint reuse the same two fields as the delete cases,
                // so any of the Show methods can display them.
                case UserMessage.eType.LoadEmptyMain:
                    _MessageType = ResManager.GetString("MSG_LOAD_PROGRAM");
                    _Message = ResManager.GetString("MSG_LOAD_EMPTY_PROGRAM");
                    break;
                case UserMessage.eType.ResetEntryPoint:
                    _MessageType = ResManager.GetString("BRW_POPUPMENU_SET_ENTRY_POINT_TO_MAIN");
                    _Message = ResManager.GetString("MSG_ENTRY_POINT_CHANGED");
                    break;

                // Types not listed here, such as CheckReachFailed, leave both text fields null and
                // show nothing.
                default:
                    break;
            }
        }

        //Validate point error
        public UserMessage(ItemListView View, Int32 Index, UserMessage.eType Type, String ErrorText)
        {
            // Type is not stored here, and any type other than the four below shows no box at all.
            switch (Type)
            {
                //From ErrorReport
                case UserMessage.eType.CheckReachFailed:
                    DisplayErrorMessage(View, Index, ResManager.GetString("MSG_CHECK_REACH_FAILED"), ErrorText);
                    break;
                case UserMessage.eType.JumpToFailed:
                    DisplayErrorMessage(View, Index, ResManager.GetString("MSG_JUMP_TO_FAILED"), ErrorText);
                    break;
                case UserMessage.eType.MoveToFailed:
                    DisplayErrorMessage(View, Index, ResManager.GetString("MSG_MOVE_TO_FAILED"), ErrorText);
                    break;

                //Robotstudio error in Interpolate
                case UserMessage.eType.InterpolateError:
                    DisplayErrorMessage(View, Index, ResManager.GetString("MSG_INTERPOLATE_ERROR"), ErrorText);
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Title is the application name, a space, then Header. Each non-empty entry is followed by
        /// CRLF, so {"A", "", "B"} becomes "A\r\nB\r\n". A null entry is not equal to String.Empty,
        /// so it adds an empty line. A null array throws at Message.Length.
        /// </summary>
        public UserMessage(String Header, String[] Message)
        {
            String Title = ResManager.GetString("PP_APPNAME") + " " + Header;
            String DisplayMessage = String.Empty;
            
            for(int i = 0; i < Message.Length; i++)
                if (Message[i] != String.Empty)
                    DisplayMessage += Message[i] + "\r\n";
            MessageBox.Show(DisplayMessage, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Reads the task name through an LgTask built on the view's RsData, then asks the view for
        /// the item at Index. When one is found, the box reads, for example, "Task1 : Target_10 :
        /// &lt;MsgType&gt;" followed by ErrorText on the next line. When none is found, the item
        /// part is dropped and the box reads "Task1 : &lt;MsgType&gt;".
        /// </summary>
        private void DisplayErrorMessage(ItemListView View, Int32 Index, String MsgType, String ErrorText)
        {
            LgTask Tsk = new LgTask(View.RsData);
            PathItem Item = View.GetPathItemByIndex(Index);
            if (Item != null)
            {
                MessageBox.Show(Tsk.Task.Name + " : " + Item.ItemName + " : " + MsgType + "\r\n" + ErrorText,
                ResManager.GetString("PP_APPNAME"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(Tsk.Task.Name + " : " + MsgType + "\r\n" + ErrorText,
                ResManager.GetString("PP_APPNAME"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Puts the item name first, for example "Part1 : &lt;verb&gt;", then the detail on the
        /// next line. The return value is the button clicked, Yes or No.
        /// </summary>
        public DialogResult ShowMessageYesNo(MessageBoxDefaultButton DefaultButton)
        {
            return MessageBox.Show(_ItemName + " : " + _MessageType + "\r\n" + _Message,
                ResManager.GetString("PP_APPNAME"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, DefaultButton);
        }

        /// <summary>
        /// Same layout as ShowMessageYesNo, but it adds a Cancel button, so callers must also
        /// handle DialogResult.Cancel.
        /// </summary>
        public DialogResult ShowMessageYesNoCancel(MessageBoxDefaultButton DefaultButton)
        {
            return MessageBox.Show(_ItemName + " : " + _MessageType + "\r\n" + _Message,
                ResManager.GetString("PP_APPNAME"),
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, DefaultButton);
        }

        /// <summary>
        /// Puts the verb first, for example "&lt;verb&gt; : Part1", which reads as an action on the
        /// named item. DefaultButton chooses which button Enter activates.
        /// </summary>
        public DialogResult ShowDeleteMessageYesNo(MessageBoxDefaultButton DefaultButton)
        {
            return MessageBox.Show(_MessageType + " : " + _ItemName + "\r\n" + _Message,
                ResManager.GetString("PP_APPNAME"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, DefaultButton);
        }

        /// <summary>
        /// Verb-first layout with Yes, No and Cancel buttons. Cancel can be returned, so callers
        /// should not treat every non-Yes answer as No.
        /// </summary>
        public DialogResult ShowDeleteMessageYesNoCancel(MessageBoxDefaultButton DefaultButton)
        {
            return MessageBox.Show(_MessageType + " : " + _ItemName + "\r\n" + _Message,
                ResManager.GetString("PP_APPNAME"),
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, DefaultButton);
        }

        #region public static String GetUndoStepName(String taskName, String actionName, String targetName)
        /// <summary>
        /// Joins the three parts with ": " (no space before the colon, unlike the message boxes).
        /// For example, ("Task1", "Delete", "Target_10") gives "Task1: Delete: Target_10". Null
        /// parts concatenate as empty text.
        /// </summary>
        public static String GetUndoStepName(String taskName, String actionName, String targetName)
        {
            String undoStepName = taskName + ": " + actionName + ": " + targetName;
            return undoStepName;
        }
        #endregion

        /// <summary>
        /// Two-part form of the name above: ("Task1", "Move path") gives "Task1: Move path".
        /// </summary>
        public static String GetUndoStepName(String taskName, String contentName)
        {
            String undoStepName = taskName + ": " + contentName;
            return undoStepName;
        }
    }
}
