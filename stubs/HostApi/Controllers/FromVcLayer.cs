// Stand-in for the host's API: the controller SDK, the options of a controller system, as the
// add-in's virtual-controller layer reads them.

using System.IO;
using System.Linq;

namespace DRAVEVIO.Robotics.Controllers
{
    public partial class Controller
    {
        /// <summary>
        /// The options the controller system was built with: the lines of the file options.txt
        /// in its system folder, one option name a line (blank lines skipped); none when the
        /// system has no such file.
        /// </summary>
        public string[] Options
        {
            get
            {
                CheckConnected();
                string file = Path.Combine(device.SystemDirectory, "options.txt");
                if (!File.Exists(file))
                    return new string[0];
                return File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            }
        }
    }
}
