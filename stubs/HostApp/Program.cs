// Stand-in for the host program: the short example that does the host's part.
using System;
using System.Windows.Forms;

namespace HostApp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Form { Text = "Host", Width = 1200, Height = 800 });
        }
    }
}
