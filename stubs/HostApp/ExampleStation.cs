// Stand-in for the host program: builds the example station in code, as a user would have set it
// up in the host: one controller with one robot task and its six-axis robot, tool0 and a machining
// tool, wobj0, and a workpiece with flat faces and one curved face within the robot's reach.
using System.IO;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace HostApp
{
    public static class ExampleStation
    {
        /// <summary>
        /// Builds the station, makes it the active project, starts its controller and returns it.
        /// The controller's system folder (its virtual controller keeps its HOME folder there) is
        /// systemPath, by default a folder under the system temp folder.
        /// </summary>
        public static Station Build(string systemPath = null)
        {
            Station station = new Station { Name = "MachiningStation" };
            Project.ActiveProject = station;

            if (systemPath == null) systemPath = Path.Combine(Path.GetTempPath(), station.Name, "Controller1");
            Directory.CreateDirectory(systemPath);
            RsIrc5Controller controller = new RsIrc5Controller("Controller1", systemPath);
            station.Irc5Controllers.Add(controller);

            RsTask task = new RsTask("T_ROB1");
            controller.Tasks.Add(task);
            Mechanism robot = Mechanism.CreateRobot();
            robot.Name = "Robot1";
            robot.Task = task;
            task.Mechanism = robot;
            controller.MechanicalUnits.Add(new RsMechanicalUnit("ROB_1", robot, task,
                new int[] { 1, 2, 3, 4, 5, 6 }, new int[] { 0, 1, 2, 3, 4, 5 }));
            station.GraphicComponents.Add(robot);

            RsToolData tool0 = new RsToolData { Name = "tool0" };
            RsToolData tool = new RsToolData { Name = "tMachining" };
            tool.Frame.Matrix = new Matrix4(new Vector3(0, 0, 0.15));
            tool.LoadData.Mass = 2;
            RsWorkObject wobj0 = new RsWorkObject { Name = "wobj0" };
            task.DataDeclarations.Add(tool0);
            task.DataDeclarations.Add(tool);
            task.DataDeclarations.Add(wobj0);
            task.ActiveTool = tool;
            task.ActiveWorkObject = wobj0;
            station.ActiveTask = task;

            // A block 0.4 x 0.3 x 0.1 m on a table in front of the robot (top at 0.7 m), and above
            // it a curved patch: a sector of a cylinder lying along y, radius 0.3 m, seen from above.
            Part workpiece = new Part { Name = "Workpiece" };
            workpiece.Bodies.Add(Body.CreateSolidBox(new Matrix4(new Vector3(0.6, -0.15, 0.6)), 0.4, 0.3, 0.1));
            Matrix4 axis = new Matrix4(new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, -1, 0), new Vector3(0.8, 0.15, 0.5));
            workpiece.Bodies.Add(Body.CreateSurfaceCylinderSector(axis, 0.3, System.Math.PI / 3, 2 * System.Math.PI / 3, 0.3));
            station.GraphicComponents.Add(workpiece);

            controller.Start();
            return station;
        }
    }
}
