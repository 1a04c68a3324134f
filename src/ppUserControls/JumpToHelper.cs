/*
 * Moves the simulated robot and its external-axis mechanisms to the target of a path item, or
 * moves only the external axes when asked. JumpToItem picks one of three routes from the item: a
 * circular or via target, a position target reached through its move instruction, or a joint
 * target. Each route first calls MoveAllExtAxesMechs, which copies the target's external-axis
 * values into the joints of the task's active swivel positioners. After a successful full jump,
 * the item stores the resulting joint values and shows the program pointer. Any exception is
 * logged and reported as false.
 */
using System;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.RSPP.Machining.PathLists;


namespace DRAVEVIO.Robotics.RSPP.Machining.ppUserControls
{
    internal class JumpToHelper
    {

        /// <summary>
        /// External-axis value that marks an axis without a value. Such axes are left where they
        /// are, and a warning is logged.
        /// </summary>
        const double cAXIS_NOT_USED = 9e+09;  
     
        public static bool JumpToItem(PathItem Item, bool MoveExtAxesOnly)
        {
            // Prerequisites:
            //   Item is not null.
            try
            {
                bool OK = true;
                RsTask Task;


                // The item's path procedure must belong to a task. Otherwise the cast throws, and
                // the catch returns false.
                Task = (RsTask)Item.PathProcedure.Parent;

                // Move Circ/PointTarget
                if ((Item.IsCircTarget) | (Item.IsViaTarget))
                {
                    ExternalAxisValues ExtAxes = Item.LgTarget.Target.RobTarget.GetExternalAxes(true);

                    OK = MoveAllExtAxesMechs(Task, ExtAxes);

                    // When the target has no stored solution, a SelectConfiguration form is built
                    // for the item. The jump happens only if the form reports solutions; otherwise
                    // OK is false and the robot is not moved.
                    if (!MoveExtAxesOnly)
                    {
                        if (!Item.LgTarget.HasSolution)
                        {
                            RobotConfigurationTools.SelectConfiguration SelectConfigurationForm = new RobotConfigurationTools.SelectConfiguration(Item, true, true);

                            if (SelectConfigurationForm.HasSolutions)
                            {
                                // From here on, OK reflects only the robot jump.
                                OK = Item.LgTarget.Target.JumpTo(Item.Tool);
                            }
                            else
                            {
                                OK = false;
                            }
                        }
                        else
                        {
                            OK = Item.LgTarget.Target.JumpTo(Item.Tool);
                        }
                        if (OK)
                        {
                            // The mechanism's joint values after the jump are cached on the item.
                            Item.JointValues = Task.Mechanism.GetJointValues();
                        }
                    }

                    // Move MoveL/MoveAbsJ
                }
                else
                    if ((Item.ItemType & (int)PathItem.eItemType.ItemType_Pos_Target) != 0)
                {

                    // Position targets are reached through the move instruction at
                    // InstructionIndex in the item's procedure, which must be an RsMoveInstruction
                    // for the cast to hold.
                    ExternalAxisValues ExtAxes = Item.LgTarget.Target.RobTarget.GetExternalAxes(true);

                    OK = MoveAllExtAxesMechs(Task, ExtAxes);

                    if (!MoveExtAxesOnly)
                    {
                        if (!Item.LgTarget.HasSolution)
                        {
                            RobotConfigurationTools.SelectConfiguration SelectConfigurationForm = new RobotConfigurationTools.SelectConfiguration(Item, true, true);

                            if (SelectConfigurationForm.HasSolutions)
                            {
                                RsMoveInstruction MoveInstruction = (RsMoveInstruction)Item.PathProcedure.Instructions[Item.InstructionIndex];

                                OK = MoveInstruction.JumpTo();
                            } 
                            else
                            {
                                OK = false;
                            }
                        }
                        else
                        {
                            RsMoveInstruction MoveInstruction = (RsMoveInstruction)Item.PathProcedure.Instructions[Item.InstructionIndex];

                            OK = MoveInstruction.JumpTo();
                        }
                        if (OK)
                        {
                            Item.JointValues = Task.Mechanism.GetJointValues();
                        }
                    }

                    // Move MoveAbsJ and MoveJ
                }
                else
                    if ((Item.ItemType & (int)PathItem.eItemType.ItemType_Joint_Target) != 0)
                {
                    // Joint targets carry their own external axes, which are read from JointTarget
                    // rather than from a robtarget.
                    ExternalAxisValues ExtAxes = Item.JointTarget.GetExternalAxes(true);
                    
                    OK = MoveAllExtAxesMechs(Task,ExtAxes);

                    // Robot axes are set directly as joint values, and only when the task's
                    // mechanism is a robot; for other mechanisms only the external axes move.
                    // Unlike the other routes, this one does not update the item's JointValues.
                    if (!MoveExtAxesOnly & 
                            Task.Mechanism.MechanismType == MechanismType.Robot)
                    {
                        // Only possible to convert robot axis to joint.
                        RobotAxisValues RobotAxes = Item.JointTarget.GetRobotAxes(true);
                        OK = Task.Mechanism.SetJointValues(RobotAxes.GetAxisValues(), true);
                    }
                }

                // The program pointer is shown only after a full jump that succeeded, never after
                // an external-axes-only move.
                if (OK & !MoveExtAxesOnly)
                {
                    Item.ShowProgPointer = true;
                }
                return OK;
            }
            catch (Exception ex)
            {
                MainClass.OutputLog(LogMessageSeverity.Error, "Failed to jump to path item.", ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Returns false if any positioner rejects its new joint values, but keeps going so that
        /// every other unit is still moved.
        /// </summary>
        static bool MoveAllExtAxesMechs(RsTask Task, ExternalAxisValues ExtAxesValues)
        {
            bool OK = true;
            RsMechanicalUnit[] MechUnits;


            double[] ExtAxes = ExtAxesValues.GetAxisValues();

            //  Find all mechanical units in the task that are active.
            MechUnits = RsIrc5Controller.FindMechanicalUnitsByTask(Task);
            // Only active swivel positioners are moved; robots and other mechanism types in the
            // task are skipped.
            foreach (RsMechanicalUnit MechUnit in MechUnits)
            {
                if ((MechUnit.Mechanism.MechanismType == MechanismType.SwivelPositioner) &&
                    (MechUnit.ActivationMode == MechanicalUnitActivationMode.Active))
                {
                    int[] MechanismJointIndex = MechUnit.GetMechanismJointIndex();
                    int[] LogicalAxis = MechUnit.GetLogicalAxis();
                    // Starts from the current joint values, so joints not mapped below keep their
                    // positions.
                    double[] JointValues = MechUnit.Mechanism.GetJointValues();
                    for (int i = 0; i < MechanismJointIndex.Length; i++)
                    {
                        // Logical axes above 6 are external axes. Axis 7 reads ExtAxes[0], axis 8
                        // reads ExtAxes[1], and so on, and the value goes to the mechanism joint
                        // at position i.
                        if (LogicalAxis[i] > 6)
                        {

                            if (ExtAxes[LogicalAxis[i] - 7] != cAXIS_NOT_USED)
                            {
                                JointValues[MechanismJointIndex[i]] = ExtAxes[LogicalAxis[i] - 7];
                            } 
                            else
                            {
                                MainClass.OutputLog(LogMessageSeverity.Warning, "JumpTo", MechUnit.Mechanism.Name + " LogicalAxis: " + LogicalAxis[i].ToString() + " has no value");
                            }
                        }
                    }
                  
                    if (!MechUnit.Mechanism.SetJointValues(JointValues, true))
                    {
                        OK = false;
                    }
                }
            }
            return OK;
        }
        
    }

}
