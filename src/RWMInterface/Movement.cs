/*
 * Three target movement kinds with implicit values 0, 1 and 2; Linear, being 0, is what an
 * unassigned field of this type holds.
 */
using System.Linq;

namespace DRAVEVIO.Robotics.RSPP.Machining.RWMInterface {
    /// <summary>
    /// Target Movement types.
    /// <param name="Linear">Linear movement from one point to the other</param>    
    /// <param name="Joint">Movement along the robot joints</param>
    /// <param name="Circular">Movement along a Circular path</param>
    /// </summary>
    public enum Movement {
        Linear,
        Joint,
        Circular,
    }
}
