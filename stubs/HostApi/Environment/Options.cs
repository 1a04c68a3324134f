// Stand-in for the host's API: the host's options (language and named settings).
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public partial class Options
    {
        // Options are kept by name: the category names the owner of an option, and the names used
        // here are unique across categories.
        private static readonly Dictionary<string, object> defaults = new Dictionary<string, object>
        {
            { "VirtualTime.AutoVTMode", true },
            { "VirtualTime.FreeRun", false },
            { "OutputWindow.ActivateOnError", true },
            { "Mechanism.JumpCheckConfig", true },
        };
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>Language code of the user interface, for example "en" or "de".</summary>
        public static string Language { get; set; } = "en";

        /// <summary>The value set for the option, else its default; null for an unknown option.</summary>
        public static object GetValue(string category, string name)
        {
            object value;
            if (values.TryGetValue(name, out value)) return value;
            return GetDefaultValue(category, name);
        }

        public static void SetValue(string category, string name, object value)
        {
            values[name] = value;
        }

        public static object GetDefaultValue(string category, string name)
        {
            object value;
            return defaults.TryGetValue(name, out value) ? value : null;
        }
    }
}
