/*
 * Five status values numbered 0 to 4 in declaration order; new fields start as Untaught, and
 * inserting a member mid-list would shift every later value.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface {
    /// <summary>
    /// A referesentation of an enum with state types.
    /// <param name="Untaught">Untaught</param>
    /// <param name="Taught">Taught</param>
    /// <param name="Learned">Learned</param>
    /// <param name="Exported">Exported</param>
    /// <param name="Tested">Tested</param>
    /// </summary>
    public enum StatusType {
        Untaught,
        Taught,
        Learned,
        Exported,
        Tested,
    }
}
