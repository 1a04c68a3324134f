// Stand-in for the host program: the short example that does the host's part. It builds the
// example station, opens the main window, loads the add-in's MainClass from Machining.dll as the
// host loads an add-in, calls OnLoad, CanActivate and OnActivate, and runs the window.
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace HostApp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            MainForm mainWindow = new MainForm();
            ExampleStation.Build();

            string file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Machining.dll");
            Type type = System.Reflection.Assembly.LoadFrom(file).GetType("DRAVEVIO.Robotics.RSPP.Machining.MainClass");
            if (type == null)
            {
                Logger.AddMessage(new LogMessage("The add-in has no MainClass.", LogMessageSeverity.Error));
            }
            else
            {
                HostedAddInBase addIn = (HostedAddInBase)Activator.CreateInstance(type);
                addIn.OnLoad();
                string reason;
                if (addIn.CanActivate(out reason))
                    addIn.OnActivate();
                else
                    Logger.AddMessage(new LogMessage("The add-in cannot be activated: " + reason, LogMessageSeverity.Warning));
            }
            Application.Run(mainWindow);
        }
    }
}
