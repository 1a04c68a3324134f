// Stand-in for the host's API: the station side of the virtual controllers. Syncing a task's path
// procedures and data declarations writes them as RAPID text into the modules of the task's
// virtual controller; starting a station controller's virtual controller; the procedures the
// task's started virtual controller declares, as instruction descriptions.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Math;
using RapidDomain = DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class RsTask
    {
        /// <summary>
        /// Writes the procedure named in "Module/Name" into that module of the task's virtual
        /// controller as a PROC block, one RAPID line per instruction, after the data declarations
        /// its arguments name (each into its own module). Messages go to <paramref name="messages"/>
        /// as SyncLogMessage; false when the procedure, its module name or the controller task is
        /// missing. Every SyncDirection value means from the station to the controller.
        /// </summary>
        public bool SyncPathProcedure(string path, SyncDirection direction, ArrayList messages)
        {
            string moduleName, name;
            SplitSyncPath(path, out moduleName, out name);
            RapidDomain.Task task = ControllerTask(name, messages);
            if (task == null) return false;
            RsPathProcedure procedure = null;
            foreach (RsPathProcedure p in PathProcedures)
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) procedure = p;
            if (procedure == null)
            {
                messages.Add(new SyncLogMessage(SyncLogMessageSeverity.Error, "ProcedureNotFound", name));
                return false;
            }
            if (moduleName.Length == 0) moduleName = procedure.ModuleName ?? string.Empty;
            if (moduleName.Length == 0)
            {
                messages.Add(new SyncLogMessage(SyncLogMessageSeverity.Error, "NoModule", procedure.Name));
                return false;
            }

            List<RsDataDeclaration> referenced = new List<RsDataDeclaration>();
            StringBuilder proc = new StringBuilder("PROC " + procedure.Name + "()\n");
            foreach (RsInstruction instruction in procedure.Instructions)
                proc.Append("    " + RapidInstruction(instruction, referenced) + "\n");
            proc.Append("ENDPROC");

            foreach (RsDataDeclaration data in referenced)
                WriteData(task, data, string.IsNullOrEmpty(data.ModuleName) ? moduleName : data.ModuleName, messages);
            task.GetOrAddModule(moduleName).Put(proc.ToString());
            messages.Add(new SyncLogMessage(SyncLogMessageSeverity.Information, "ProcedureWritten", moduleName, procedure.Name));
            return true;
        }

        /// <summary>
        /// Writes the data declaration named in "Module/Name" into that module of the task's
        /// virtual controller; false when the declaration or the controller task is missing.
        /// </summary>
        public bool SyncData(string path, SyncDirection direction, List<SyncLogMessage> messages)
        {
            ArrayList list = new ArrayList();
            string moduleName, name;
            SplitSyncPath(path, out moduleName, out name);
            RapidDomain.Task task = ControllerTask(name, list);
            RsDataDeclaration data = null;
            foreach (RsDataDeclaration d in DataDeclarations)
                if (string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)) data = d;
            if (task != null && data == null)
                list.Add(new SyncLogMessage(SyncLogMessageSeverity.Error, "DataNotFound", name));
            bool written = task != null && data != null
                && WriteData(task, data, moduleName.Length > 0 ? moduleName : data.ModuleName, list);
            foreach (SyncLogMessage m in list) messages.Add(m);
            return written;
        }

        private static void SplitSyncPath(string path, out string moduleName, out string name)
        {
            int slash = path.LastIndexOf('/');
            moduleName = slash < 0 ? string.Empty : path.Substring(0, slash);
            name = path.Substring(slash + 1);
        }

        /// <summary>This task on the virtual controller of its station controller.</summary>
        private RapidDomain.Task ControllerTask(string item, IList messages)
        {
            RapidDomain.Task task = ControllerTask();
            if (task == null)
                messages.Add(new SyncLogMessage(SyncLogMessageSeverity.Error, "NoControllerTask", Name, item));
            return task;
        }

        private RapidDomain.Task ControllerTask()
        {
            RsIrc5Controller controller = Parent as RsIrc5Controller;
            VirtualController vc = controller != null ? VirtualController.For(controller) : null;
            return vc != null ? vc.Rapid.FindTask(Name) : null;
        }

        private bool WriteData(RapidDomain.Task task, RsDataDeclaration data, string moduleName, IList messages)
        {
            string declaration = RapidDeclaration(data);
            if (declaration == null || string.IsNullOrEmpty(moduleName))
            {
                messages.Add(new SyncLogMessage(SyncLogMessageSeverity.Error, declaration == null ? "DataTypeNotWritten" : "NoModule", data.Name));
                return false;
            }
            task.GetOrAddModule(moduleName).Put(declaration);
            messages.Add(new SyncLogMessage(SyncLogMessageSeverity.Information, "DataWritten", moduleName, data.Name));
            return true;
        }

        /// <summary>
        /// The instruction as a RAPID line: required arguments separated by commas, optional ones
        /// as \Name:=Value and switches as \Name, written only when enabled. The data declarations
        /// that arguments name (where the parameter syncs referenced data) are added to referenced.
        /// </summary>
        private string RapidInstruction(RsInstruction instruction, List<RsDataDeclaration> referenced)
        {
            RsInstructionDescription description = null;
            foreach (RsInstructionDescription d in InstructionDescriptions)
                if (d.Name == instruction.Name) description = d;
            StringBuilder line = new StringBuilder(instruction.Name);
            bool first = true;
            foreach (RsInstructionArgument argument in instruction.InstructionArguments)
            {
                RsInstructionParameter parameter = description != null ? description.FindInstructionParameter(argument.Name) : null;
                bool isSwitch = parameter != null && string.Equals(parameter.DataType, "switch", StringComparison.OrdinalIgnoreCase);
                bool optional = parameter != null && (parameter.Optional || isSwitch);
                if (!argument.Enabled && (parameter == null || optional)) continue;
                if (optional)
                    line.Append("\\" + argument.Name + (isSwitch ? string.Empty : ":=" + argument.Value));
                else
                    line.Append(first ? " " : ", ").Append(argument.Value);
                first = false;
                if (parameter != null && !parameter.SyncReferencedData) continue;
                foreach (RsDataDeclaration d in DataDeclarations)
                    if (d.Name == argument.Value && !referenced.Contains(d)) referenced.Add(d);
            }
            return line.Append(";").ToString();
        }

        /// <summary>The declaration as one RAPID statement, or null for a kind of data it cannot write.</summary>
        private static string RapidDeclaration(RsDataDeclaration data)
        {
            string type, value, name = data.Name;
            switch ((object)data)
            {
                case RsRobTarget t:
                    RapidDomain.RobTarget r = new RapidDomain.RobTarget();
                    RapidDomain.Pose p = RapidPose(t.Frame.Matrix);
                    r.Trans = p.Trans;
                    r.Rot = p.Rot;
                    r.Robconf.Cf1 = t.ConfigurationData.Cf1;
                    r.Robconf.Cf4 = t.ConfigurationData.Cf4;
                    r.Robconf.Cf6 = t.ConfigurationData.Cf6;
                    r.Robconf.Cfx = t.ConfigurationData.Cfx;
                    r.Extax = RapidExtJoint(t.GetExternalAxes(true));
                    type = "robtarget";
                    value = r.ToString();
                    break;
                case RsJointTarget j:
                    RobotAxisValues axes = j.GetRobotAxes(true);
                    double[] radians = axes != null ? axes.GetAxisValues() : new double[6];
                    string[] degrees = new string[6];
                    for (int i = 0; i < 6; i++)
                        degrees[i] = RapidDomain.RapidText.Text(i < radians.Length ? radians[i] * 180.0 / System.Math.PI : 0.0);
                    type = "jointtarget";
                    value = RapidDomain.RapidText.Join(RapidDomain.RapidText.Join(degrees), RapidExtJoint(j.GetExternalAxes(true)).ToString());
                    break;
                case RsToolData t:
                    RapidDomain.ToolData tool = new RapidDomain.ToolData();
                    tool.Robhold = t.RobotHold;
                    tool.Tframe = RapidPose(t.Frame.Matrix);
                    if (t.LoadData != null) tool.Tload = RapidLoad(t.LoadData);
                    type = "tooldata";
                    value = tool.ToString();
                    break;
                case RsWorkObject w:
                    RapidDomain.WobjData wobj = new RapidDomain.WobjData();
                    wobj.Robhold = w.RobotHold;
                    wobj.Ufprog = w.UserFrameProgrammed;
                    wobj.Ufmec = w.UserFrameMechanicalUnit;
                    wobj.Uframe = RapidPose(w.UserFrame.Matrix);
                    wobj.Oframe = RapidPose(w.ObjectFrame.Matrix);
                    type = "wobjdata";
                    value = wobj.ToString();
                    break;
                case RsLoadData l:
                    type = "loaddata";
                    value = RapidLoad(l).ToString();
                    break;
                case RsGenericDataDeclaration g:
                    type = g.DataType;
                    value = g.InitialExpression;
                    if (g.Dimensions.Length > 0)
                        name += "{" + string.Join(",", g.Dimensions) + "}";
                    break;
                default:
                    return null;
            }
            RapidStorageType s = data.StorageType;
            string storage = s == RapidStorageType.Constant || s == RapidStorageType.Const ? "CONST"
                : s == RapidStorageType.Variable || s == RapidStorageType.Var ? "VAR"
                : s == RapidStorageType.TVar ? "TASK PERS" : "PERS";
            return storage + " " + type + " " + name + (string.IsNullOrEmpty(value) ? string.Empty : " := " + value) + ";";
        }

        /// <summary>A station frame (metres) as a RAPID pose (millimetres, quaternion).</summary>
        private static RapidDomain.Pose RapidPose(Matrix4 frame)
        {
            RapidDomain.Pose p = new RapidDomain.Pose();
            Vector3 t = frame.Translation;
            p.Trans.X = t.x * 1000; p.Trans.Y = t.y * 1000; p.Trans.Z = t.z * 1000;
            Quaternion q = frame.Quaternion;
            p.Rot.Q1 = q.q1; p.Rot.Q2 = q.q2; p.Rot.Q3 = q.q3; p.Rot.Q4 = q.q4;
            return p;
        }

        private static RapidDomain.LoadData RapidLoad(RsLoadData load)
        {
            RapidDomain.LoadData r = new RapidDomain.LoadData();
            r.Mass = load.Mass;
            r.Cog.X = load.Cog.x * 1000; r.Cog.Y = load.Cog.y * 1000; r.Cog.Z = load.Cog.z * 1000;
            r.Aom.Q1 = load.Aom.q1; r.Aom.Q2 = load.Aom.q2; r.Aom.Q3 = load.Aom.q3; r.Aom.Q4 = load.Aom.q4;
            r.Ix = load.Inertia.x; r.Iy = load.Inertia.y; r.Iz = load.Inertia.z;
            return r;
        }

        /// <summary>The external axis values as written in the station (9E9 for all when there are none).</summary>
        private static RapidDomain.ExtJoint RapidExtJoint(ExternalAxisValues axes)
        {
            RapidDomain.ExtJoint e = new RapidDomain.ExtJoint();
            if (axes == null)
            {
                e.Eax_a = e.Eax_b = e.Eax_c = e.Eax_d = e.Eax_e = e.Eax_f = 9E9;
                return e;
            }
            e.Eax_a = axes.Eax_a; e.Eax_b = axes.Eax_b; e.Eax_c = axes.Eax_c;
            e.Eax_d = axes.Eax_d; e.Eax_e = axes.Eax_e; e.Eax_f = axes.Eax_f;
            return e;
        }
    }

    /// <summary>
    /// A task's instruction descriptions. Enumerating them also gives one action description for
    /// each procedure that the loaded modules of the task's started virtual controller declare,
    /// unless the task holds a description of that name; count, position and name lookups see
    /// the task's own descriptions alone.
    /// </summary>
    public class RsInstructionDescriptionCollection : ProjectObjectCollection<RsInstructionDescription>
    {
        internal RsInstructionDescriptionCollection(RsTask owner) : base(owner) { }

        public override IEnumerator<RsInstructionDescription> GetEnumerator()
        {
            List<RsInstructionDescription> all = new List<RsInstructionDescription>(ToArray());
            foreach (RsInstructionDescription d in ((RsTask)Owner).ControllerProcedureDescriptions())
                if (!all.Exists(x => string.Equals(x.Name, d.Name, StringComparison.OrdinalIgnoreCase))) all.Add(d);
            return all.GetEnumerator();
        }
    }

    public partial class RsTask
    {
        private static readonly Regex ProcedureHead = new Regex(@"^\s*PROC\s+(\w+)\s*\(([^)]*)\)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        private static readonly Regex ParameterDecl = new Regex(@"^\s*(\\)?\s*(?:(VAR|PERS|INOUT)\s+)?(\w+)\s+(\w+)\s*(\{[*,\s]*\})?\s*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// The global procedures in the modules of this task on its virtual controller, while the
        /// station controller is started: one parameter group per declared argument (alternatives
        /// joined by | share one), each parameter with its declared name, data type, access and
        /// whether it is optional (\).
        /// </summary>
        internal IEnumerable<RsInstructionDescription> ControllerProcedureDescriptions()
        {
            RsIrc5Controller controller = Parent as RsIrc5Controller;
            RapidDomain.Task task = controller != null && controller.SystemState == SystemState.Started ? ControllerTask() : null;
            if (task == null) yield break;
            foreach (RapidDomain.Module module in task.GetModules())
                foreach (string block in module.Blocks)
                {
                    Match procedure = ProcedureHead.Match(block);
                    if (!procedure.Success) continue;
                    RsActionInstructionDescription description = new RsActionInstructionDescription(procedure.Groups[1].Value);
                    foreach (string argument in procedure.Groups[2].Value.Split(','))
                    {
                        if (argument.Trim().Length == 0) continue;
                        RsInstructionParameterGroup group = new RsInstructionParameterGroup();
                        foreach (string alternative in argument.Split('|'))
                        {
                            Match m = ParameterDecl.Match(alternative);
                            if (!m.Success) continue;
                            string access = m.Groups[2].Value.ToUpperInvariant();
                            RsInstructionParameter parameter = new RsInstructionParameter(m.Groups[4].Value, m.Groups[3].Value);
                            parameter.Optional = m.Groups[1].Success;
                            parameter.AccessMode = access == "VAR" ? ParameterAccessMode.Variable : access == "PERS" ? ParameterAccessMode.Persistent
                                : access == "INOUT" ? ParameterAccessMode.InOut : ParameterAccessMode.ReadOnly;
                            parameter.Dimensions = m.Groups[5].Success ? m.Groups[5].Value.Split(',').Length : 0;
                            group.InstructionParameters.Add(parameter);
                        }
                        description.InstructionParameterGroups.Add(group);
                    }
                    yield return description;
                }
        }
    }

    public partial class RsIrc5Controller
    {
        /// <summary>
        /// Starts the controller's virtual controller, as the host does when it opens a station;
        /// false when the controller has no existing system folder.
        /// </summary>
        public bool Start()
        {
            return Controllers.VirtualController.For(this) != null;
        }
    }
}
