/*
 * Holds eight shared lookup tables, each mapping a string key to an integer index; as static
 * reference fields they stay null until some code assigns them.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
    internal class MachiningTreeNodeKeyWords {
        internal static Dictionary<string, int> keyWordIndex1;

        internal static Dictionary<string, int> keyWordIndex2;

        internal static Dictionary<string, int> keyWordIndex3;

        internal static Dictionary<string, int> keyWordIndex4;

        internal static Dictionary<string, int> keyWordIndex5;

        internal static Dictionary<string, int> keyWordIndex6;

        internal static Dictionary<string, int> keyWordIndex7;

        internal static Dictionary<string, int> keyWordIndex8;
    }
}
