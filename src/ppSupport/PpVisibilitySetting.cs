/*
 * How a path and its targets are shown in each of the four visibility modes LgPath switches
 * between: Normal for a path that is shown but not open, Hiden for a hidden path, Selected for the
 * path open in the path view and Restore for the plain display left behind when the add-in's
 * windows close. Each mode has one setting for the path and one target setting for the targets of
 * machining moves and one for all other targets. Plain settings holders with public fields, an
 * empty constructor that keeps the defaults and a full constructor that overwrites every field.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport {

    /// <summary>
    /// The modes passed as int to PpVisibilitySettings.GetSetting.
    /// </summary>
    public enum VisibilityMode {
        Normal,
        Hiden,
        Selected,
        Restore,
    }

    /// How one kind of target is shown
    public class PpTargetVisibilitySetting {

        public bool ShowTarget = true;
        public bool ShowTargetName = false;
        /// Shows the frame the target is placed on
        public bool ShowTargetReference = false;

        public PpTargetVisibilitySetting() { }
        public PpTargetVisibilitySetting(bool ShowTarget, bool ShowTargetName, bool ShowTargetReference) {
            this.ShowTarget = ShowTarget;
            this.ShowTargetName = ShowTargetName;
            this.ShowTargetReference = ShowTargetReference;
        }
    }

    /// How a path and its targets are shown in one visibility mode
    public class PpVisibilitySetting {

        public bool ShowPath = true;
        public bool ShowPathName = false;
        /// Targets of machining moves: process start, via and end
        public PpTargetVisibilitySetting ProcessTargets = new PpTargetVisibilitySetting();
        /// Air, search, approach and depart targets
        public PpTargetVisibilitySetting MoveTargets = new PpTargetVisibilitySetting();

        public PpVisibilitySetting() { }
        public PpVisibilitySetting(bool ShowPath, bool ShowPathName, PpTargetVisibilitySetting ProcessTargets, PpTargetVisibilitySetting MoveTargets) {
            this.ShowPath = ShowPath;
            this.ShowPathName = ShowPathName;
            this.ProcessTargets = ProcessTargets;
            this.MoveTargets = MoveTargets;
        }

        /// <summary>
        /// InstructionType is the target's LgTarget.e_InstructionType; any type holding ProcStart
        /// (32), ProcVia (64) or ProcEnd (128) counts as a machining move.
        /// </summary>
        public PpTargetVisibilitySetting GetTargetVisibilitySetting(int InstructionType) {
            if ((InstructionType & (32 | 64 | 128)) != 0) {
                return ProcessTargets;
            }
            return MoveTargets;
        }
    }

    /// <summary>
    /// The settings of the four visibility modes.
    /// </summary>
    public partial class PpVisibilitySettings {

        /// Path shown, targets hidden
        public PpVisibilitySetting Normal = new PpVisibilitySetting(true, false,
            new PpTargetVisibilitySetting(false, false, false), new PpTargetVisibilitySetting(false, false, false));
        /// Path and targets hidden
        public PpVisibilitySetting Hiden = new PpVisibilitySetting(false, false,
            new PpTargetVisibilitySetting(false, false, false), new PpTargetVisibilitySetting(false, false, false));
        /// Open path: every target shown, the air, approach and depart targets with their names
        public PpVisibilitySetting Selected = new PpVisibilitySetting(true, true,
            new PpTargetVisibilitySetting(true, false, false), new PpTargetVisibilitySetting(true, true, false));
        /// Everything shown with its name
        public PpVisibilitySetting Restore = new PpVisibilitySetting(true, true,
            new PpTargetVisibilitySetting(true, true, false), new PpTargetVisibilitySetting(true, true, false));

        /// <summary>
        /// Mode is a VisibilityMode; any other value gives the Normal setting.
        /// </summary>
        public PpVisibilitySetting GetSetting(int Mode) {
            switch (Mode) {
                case (int)VisibilityMode.Hiden:
                    return Hiden;
                case (int)VisibilityMode.Selected:
                    return Selected;
                case (int)VisibilityMode.Restore:
                    return Restore;
                default:
                    return Normal;
            }
        }
    }
}
