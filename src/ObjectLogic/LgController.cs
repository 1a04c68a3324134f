/*
 * Wraps a virtual IRC5 controller. It keeps a controller index as a stored attribute on the
 * controller object, derives paths and a short name from its system path, and lists the tasks that
 * drive mechanical units as PpRsTaskInfo entries. RobotWarePath reads through the shared
 * virtual-controller list using ControllerIndex, so that index has to have been written to match
 * the controller's entry there.
 */
using System;
using System.IO;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
  public class LgController
  {
    const string cKeyControllerIndex = "ppKeyControllerIndex";
    public RsIrc5Controller Controller;

    public LgController(RsIrc5Controller Controller)
    {
      this.Controller = Controller;
    }

    public int ControllerIndex
    {
      get
      {
        // Kept as an attribute on the controller object; reads 0 when none has been written.
        return ObjAttributes.ReadInt(Controller, cKeyControllerIndex, 0);
      }
      set
      {
        ObjAttributes.WriteInt(Controller, cKeyControllerIndex, value);
      }
    }

    /// <summary>
    ///  BaseDirectory
    ///  e.g. C:/MyStation/Controller
    /// </summary>
    public string BaseDirectory
    {
      get
      {
        return Path.GetFullPath(Controller.SystemPath);
      }
    }

    /// <summary>
    ///  RobotWarePath
    ///  e.g. C:/MyStation/Controller/RW_5_0
    /// </summary>
    public string RobotWarePath
    {
      get
      {
        PpRsControllerInfo controllerInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(this.ControllerIndex);
        return controllerInfo.RobotWarePath;
      }
    }

    public string ShortName()
    {
      string system = Controller.SystemPath;
      char[] sIdSeperator = @"/\".ToCharArray();
      // Splits on both slash kinds, so "C:/MyStation/Controller" and "C:\MyStation\Controller"
      // both give "Controller". A trailing separator makes the last item, and so the name, an
      // empty string.
      string[] systemItems = system.Split(sIdSeperator);
      return systemItems[(systemItems.Length - 1)];
    }

    /// <summary>
    ///  HasRobots
    /// </summary>
    public bool HasRobots
    {
      get
      {
        for (int i = 0; i < Controller.Tasks.Count; i++)
        {
          for (int j = 0; j < Controller.Tasks.Count; j++)
          {
            RsTask task = Controller.Tasks[j];
            RsMechanicalUnit[] mechanicalUnits = RsIrc5Controller.FindMechanicalUnitsByTask(task);
            // True as soon as any task owns at least one mechanical unit.
            if (mechanicalUnits.Length > 0)
            {
              return true;
            }
          }
        }
        return false;
      }
    }

        public PpRsTaskInfoList GetAllMotionTasks()
        {
            int controllerIndex = this.ControllerIndex;
            PpRsTaskInfoList taskInfoList = new PpRsTaskInfoList();
            // Counts only the tasks added to the list, while i keeps the task's position in the
            // controller. Tasks [robot, no units, simple device] yield ids 0 and 1 with indices 0
            // and 2.
            int appTaskId = 0;
            // i = index of LgTask
            for (int i = 0; i < Controller.Tasks.Count; i++)
            {
                RsTask task = Controller.Tasks[i];
                RsMechanicalUnit[] mechanicalUnits = RsIrc5Controller.FindMechanicalUnitsByTask(task);
                if (mechanicalUnits.Length > 0)
                {
                    if (task.Mechanism.MechanismType == MechanismType.Robot)
                    {
                        PpRsTaskInfo rtn = new PpRsTaskInfo(task, appTaskId, controllerIndex, i, MechanismType.Robot);
                        appTaskId++;
                        taskInfoList.Add(rtn); 
                    }
                    else
                    {
                        PpRsTaskInfo info;
                        // A non-robot task is listed once if any of its units is a simple device.
                        // The break stops a second entry when several units qualify, and tasks
                        // with no simple device are skipped.
                        foreach (RsMechanicalUnit mechUnit in mechanicalUnits)
                        {
                            if (mechUnit.Mechanism.MechanismType == MechanismType.SimpleDevice)
                            {
                                info = new PpRsTaskInfo(task, appTaskId, controllerIndex, i, MechanismType.SimpleDevice);
                                appTaskId++;
                                taskInfoList.Add(info);
                                break;
                            }
                        }
                    }
                }
            }
            return taskInfoList;
        }
    }
}
