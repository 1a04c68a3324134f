using System;
using System.Collections.Generic;

namespace MachiningPP.Common {
    /// <summary>
    /// List of features avaiable to user.
    /// </summary>
    /// <ingroup MachiningDotNet>
    public enum FeatureLevel {
        /// <summary>Online user.</summary>
        Online = 0,
        /// <summary>Free user.</summary>
        Free   = 1,
        /// <summary>Full user.</summary>
        Full   = 2,
    }

    /// <summary>
    /// FileTypes enumeration.
    /// </summary>
    [Flags]
    public enum FileTypes {
        /// <summary>Station file.</summary>
        Station = 0,
        /// <summary>Library file.</summary>
        Library = 1,
    }
}
