/*
 * The kinds of action instruction LgActionInstruction tells apart by name. The values are the
 * action-instruction values of PathItem.eType, because a path item takes its item type straight
 * from LgActionInstruction.InstructionType.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    public enum PpInstructionType
    {
        ActionInstruction = 0x8,
        RecoveryPosResetInstruction = 0x10,
        RecoveryPosSetInstruction = 0x20,
        SyncMoveOffInstruction = 0x40,
        SyncMoveOnInstruction = 0x80,
        WaitSyncTaskInstruction = 0x100,
        ActUnitInstruction = 0x200,
        DeActUnitInstruction = 0x400,
    }
}
