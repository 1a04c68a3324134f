/*
 * Numbers path generation gives to what it creates. The TARGET_NAME_INDEX_ values are the
 * instruction types stored on the generated targets (LgTarget.e_InstructionType, the same numbers as
 * LgMoveInstruction.e_InstructionType), so that LgPath, the path view and the exports read the
 * approach, start, work, end and depart targets back in those roles.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    public static class CommonData
    {
        public const int TARGET_NAME_INDEX_APPROACH = 8;     // Approach, APP
        public const int TARGET_NAME_INDEX_DEPART = 16;      // Depart, DEP
        public const int TARGET_NAME_INDEX_START = 32;       // ProcStart, MACHINING_START
        public const int TARGET_NAME_INDEX_WORK = 64;        // ProcVia, MACHINING
        public const int TARGET_NAME_INDEX_END = 128;        // ProcEnd, MACHINING_END

        /// <summary>
        /// Motion type of a circular move, as Frames.MotionType and PathItem.MotionType count it
        /// (0 linear, 1 joint, 2 circular).
        /// </summary>
        public const int MOTION_TYPE_CIRCULAR = 2;

        /// <summary>
        /// Type stored on a path procedure generated on faces (LgPath.PathType); also the motion
        /// type given to the positions of such a path, the default of Frames.
        /// </summary>
        public const int PATH_PROCEDURE_TYPE_PATH = 1;
    }
}
