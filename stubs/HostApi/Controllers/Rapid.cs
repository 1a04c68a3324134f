// Stand-in for the host's API: the controller SDK, RAPID domain of a virtual controller: its tasks,
// their modules kept as RAPID text, programs loaded from and saved to files, symbol search and data
// read from the declarations in the module text.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    /// <summary>The RAPID domain of one virtual controller.</summary>
    public partial class Rapid
    {
        private readonly VirtualController device;
        private readonly List<Task> tasks = new List<Task>();
        private int masterCount;

        internal Rapid(VirtualController device)
        {
            this.device = device;
        }

        /// <summary>One task per task of the station controller, in the station's order.</summary>
        public Task[] GetTasks()
        {
            List<Task> list = new List<Task>();
            foreach (string name in device.StationTaskNames())
            {
                Task t = tasks.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                list.Add(t ?? new Task(this, name));
            }
            tasks.Clear();
            tasks.AddRange(list);
            return list.ToArray();
        }

        internal Task FindTask(string name)
        {
            return GetTasks().FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public RapidData GetRapidData(string taskName, string moduleName, string dataName)
        {
            Task t = FindTask(taskName);
            if (t == null)
                throw new GenericControllerException("No task " + taskName + ".");
            Module m = t.FindModule(moduleName);
            if (m == null)
                throw new GenericControllerException("No module " + moduleName + " in task " + taskName + ".");
            return m.GetRapidData(dataName);
        }

        /// <summary>Nothing runs RAPID in the stand-in, so execution stays stopped.</summary>
        public ExecutionStatus ExecutionStatus { get { return ExecutionStatus.Stopped; } }

        public void Stop() { }

        /// <summary>True while a Mastership requested on this domain is held.</summary>
        public bool IsMaster { get { return masterCount > 0; } }

        internal void Take() { masterCount++; }

        internal void Give() { masterCount--; }

        /// <summary>Program changes need mastership of the domain, as on a controller.</summary>
        internal void CheckWrite()
        {
            if (masterCount <= 0)
                throw new GenericControllerException("RAPID mastership is not held.");
        }
    }

    /// <summary>A RAPID task: its modules, the program they form and its enabled state.</summary>
    public partial class Task
    {
        internal readonly Rapid Rapid;
        internal readonly List<Module> Modules = new List<Module>();
        private bool enabled = true;
        private string programName = string.Empty;
        private string entry = "main";

        internal Task(Rapid rapid, string name)
        {
            Rapid = rapid;
            Name = name;
            Modules.Add(Module.Parse(BaseModuleText(), this));
        }

        public string Name { get; private set; }

        public bool Enabled
        {
            get { return enabled; }
            set { Rapid.CheckWrite(); enabled = value; }
        }

        public ExecutionStatus ExecutionStatus { get { return Rapid.ExecutionStatus; } }

        public Module[] GetModules() { return Modules.ToArray(); }

        internal Module FindModule(string name)
        {
            return Modules.FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The named module, added as an empty program module when the task has none by that name.</summary>
        internal Module GetOrAddModule(string name)
        {
            Module m = FindModule(name);
            if (m == null)
            {
                m = Module.Parse("MODULE " + name + "\nENDMODULE\n", this);
                Modules.Add(m);
            }
            return m;
        }

        private void Put(Module module)
        {
            Module old = FindModule(module.Name);
            if (old != null)
                Modules[Modules.IndexOf(old)] = module;
            else
                Modules.Add(module);
        }

        /// <summary>Unloads the program: every module that is not a system module.</summary>
        public void DeleteProgram()
        {
            Rapid.CheckWrite();
            Modules.RemoveAll(m => !m.IsSystem);
            programName = string.Empty;
        }

        /// <summary>
        /// Loads a program file: an XML "Program" element with an "entry" routine and "Module"
        /// elements naming module files beside it. The task takes the program's name and entry;
        /// its modules replace loaded modules of the same name, and other loaded modules stay
        /// (DeleteProgram unloads them).
        /// </summary>
        public void LoadProgramFromFile(string fileName, RapidLoadMode mode)
        {
            Rapid.CheckWrite();
            string file = LocalPath(fileName);
            XElement program = XDocument.Load(file).Root;
            if (program == null || program.Name.LocalName != "Program")
                throw new GenericControllerException(fileName + " is not a program file.");
            List<Module> loaded = new List<Module>();
            foreach (XElement e in program.Elements().Where(x => x.Name.LocalName == "Module"))
                loaded.Add(Module.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(file), LocalPath(e.Value.Trim()))), this));
            foreach (Module m in loaded)
                Put(m);
            programName = Path.GetFileNameWithoutExtension(file);
            entry = (string)program.Attribute("entry") ?? "main";
        }

        /// <summary>Loads one module file (.mod or .sys), replacing a module of the same name.</summary>
        public void LoadModuleFromFile(string fileName, RapidLoadMode mode)
        {
            Rapid.CheckWrite();
            Put(Module.Parse(File.ReadAllText(LocalPath(fileName)), this));
        }

        /// <summary>
        /// Writes the program into the folder: the program file (named after the program, or after
        /// the task when no program was named) and the text of every program module.
        /// </summary>
        public void SaveProgramToFile(string directory)
        {
            string dir = LocalPath(directory);
            Directory.CreateDirectory(dir);
            string name = programName.Length > 0 ? programName : Name;
            XElement program = new XElement("Program", new XAttribute("entry", entry));
            foreach (Module m in Modules.Where(x => !x.IsSystem))
            {
                File.WriteAllText(Path.Combine(dir, m.Name + ".mod"), m.Text);
                program.Add(new XElement("Module", m.Name + ".mod"));
            }
            new XDocument(new XDeclaration("1.0", "UTF-8", null), program).Save(Path.Combine(dir, name + ".pgf"));
        }

        /// <summary>Sets the program pointer to the entry routine, which a module of the task must hold.</summary>
        public void ResetProgramPointer()
        {
            Rapid.CheckWrite();
            RapidSymbolSearchProperties p = RapidSymbolSearchProperties.CreateDefaultForRoutine(false);
            if (SearchRapidSymbol(p, Regex.Escape(entry)).Length == 0)
                throw new GenericControllerException(Name + ": entry routine " + entry + " not found.");
        }

        public RapidSymbol[] SearchRapidSymbol(RapidSymbolSearchProperties properties, string name)
        {
            return SearchRapidSymbol(properties, string.Empty, name);
        }

        public RapidSymbol[] SearchRapidSymbol(RapidSymbolSearchProperties properties, string dataType, string name)
        {
            return RapidSymbol.Search(Modules, properties, dataType, name, this);
        }

        /// <summary>Both separators are read as folder separators, as the host's system does.</summary>
        internal static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// The system module every task starts with: the predefined tool, work object and load,
        /// and the predefined speeds (v5..v7000) and zones (fine, z0..z200).
        /// </summary>
        private static string BaseModuleText()
        {
            StringBuilder sb = new StringBuilder("MODULE BASE (SYSMODULE, NOSTEPIN, VIEWONLY)\n");
            sb.Append("PERS tooldata tool0 := [TRUE,[[0,0,0],[1,0,0,0]],[0.001,[0,0,0.001],[1,0,0,0],0,0,0]];\n");
            sb.Append("PERS wobjdata wobj0 := [FALSE,TRUE,\"\",[[0,0,0],[1,0,0,0]],[[0,0,0],[1,0,0,0]]];\n");
            sb.Append("PERS loaddata load0 := [0.001,[0,0,0.001],[1,0,0,0],0,0,0];\n");
            foreach (int v in new[] { 5, 10, 20, 30, 40, 50, 60, 80, 100, 150, 200, 300, 400, 500, 600, 800, 1000, 1500, 2000, 2500, 3000, 4000, 5000, 6000, 7000 })
                sb.Append("CONST speeddata v" + v + " := [" + v + ",500,5000,1000];\n");
            sb.Append("CONST zonedata fine := [TRUE,0,0,0,0,0,0];\n");
            foreach (int z in new[] { 0, 1, 5, 10, 15, 20, 30, 40, 50, 60, 80, 100, 150, 200 })
                sb.Append("CONST zonedata z" + z + " := [FALSE," + RapidText.Text((double)z) + "," + RapidText.Text(1.5 * z) + "," + RapidText.Text(1.5 * z) + ","
                    + RapidText.Text(0.15 * z) + "," + RapidText.Text(1.5 * z) + "," + RapidText.Text(0.15 * z) + "];\n");
            return sb.Append("ENDMODULE\n").ToString();
        }
    }

    /// <summary>
    /// A RAPID module kept as its attribute list and its top-level blocks: comment lines, data
    /// declarations (one statement each) and routines (PROC/FUNC/TRAP up to their END line).
    /// </summary>
    public partial class Module
    {
        private static readonly Regex ModuleHead = new Regex(@"^\s*MODULE\s+(\w+)\s*(?:\(([^)]*)\))?", RegexOptions.IgnoreCase);
        private static readonly Regex RoutineHead = new Regex(@"^\s*(?:LOCAL\s+)?(PROC|TRAP|FUNC)\b", RegexOptions.IgnoreCase);

        internal readonly Task Task;
        internal readonly List<string> Blocks = new List<string>();
        private readonly List<string> attributes = new List<string>();

        private Module(Task task, string name)
        {
            Task = task;
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsSystem { get { return attributes.Contains("SYSMODULE"); } }

        public bool IsNoView { get { return attributes.Contains("NOVIEW"); } }

        public bool IsReadOnly { get { return attributes.Contains("READONLY"); } }

        public bool IsViewOnly { get { return attributes.Contains("VIEWONLY"); } }

        /// <summary>Modules are kept as plain text, so none is encoded.</summary>
        public bool IsEncoded { get { return false; } }

        /// <summary>The module as RAPID text, as it is written to a module file.</summary>
        public string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder("%%%\n  VERSION:1\n  LANGUAGE:ENGLISH\n%%%\n\nMODULE " + Name);
                if (attributes.Count > 0)
                    sb.Append(" (" + string.Join(", ", attributes) + ")");
                sb.Append("\n");
                foreach (string b in Blocks)
                    sb.Append(RoutineHead.IsMatch(b) ? "\n" + b + "\n" : "    " + b + "\n");
                return sb.Append("ENDMODULE\n").ToString();
            }
        }

        /// <summary>Unloads the module from its task.</summary>
        public void Delete()
        {
            Task.Rapid.CheckWrite();
            Task.Modules.Remove(this);
        }

        public RapidData GetRapidData(string name)
        {
            RapidSymbol s = Symbols().FirstOrDefault(x => (x.Type & SymbolTypes.RapidData) != 0 && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (s == null)
                throw new GenericControllerException("No data " + name + " in module " + Name + ".");
            return new RapidData(s);
        }

        public RapidSymbol[] SearchRapidSymbol(RapidSymbolSearchProperties properties, string dataType, string name)
        {
            return RapidSymbol.Search(new[] { this }, properties, dataType, name, Task);
        }

        internal IEnumerable<RapidSymbol> Symbols()
        {
            foreach (string b in Blocks)
            {
                RapidSymbol s = RapidSymbol.FromBlock(b, this);
                if (s != null) yield return s;
            }
        }

        /// <summary>
        /// Adds a block (a declaration or a routine), replacing the block that declares the same
        /// name; a new declaration goes before the first routine, a new routine at the end.
        /// </summary>
        internal void Put(string block)
        {
            RapidSymbol s = RapidSymbol.FromBlock(block, this);
            int i = s == null ? -1 : Blocks.FindIndex(b => { RapidSymbol o = RapidSymbol.FromBlock(b, this); return o != null && string.Equals(o.Name, s.Name, StringComparison.OrdinalIgnoreCase); });
            if (i >= 0)
                Blocks[i] = block;
            else if (RoutineHead.IsMatch(block) || Blocks.FindIndex(b => RoutineHead.IsMatch(b)) < 0)
                Blocks.Add(block);
            else
                Blocks.Insert(Blocks.FindIndex(b => RoutineHead.IsMatch(b)), block);
        }

        /// <summary>Reads module text: an optional %%% header, the MODULE line, the blocks, ENDMODULE.</summary>
        internal static Module Parse(string text, Task task)
        {
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            int i = 0;
            while (i < lines.Length && lines[i].Trim().Length == 0) i++;
            if (i < lines.Length && lines[i].Trim() == "%%%")
            {
                i++;
                while (i < lines.Length && lines[i].Trim() != "%%%") i++;
                i++;
            }
            while (i < lines.Length && lines[i].Trim().Length == 0) i++;
            Match head = i < lines.Length ? ModuleHead.Match(lines[i]) : Match.Empty;
            if (!head.Success)
                throw new GenericControllerException("No MODULE line in the module text.");
            Module m = new Module(task, head.Groups[1].Value);
            foreach (string a in head.Groups[2].Value.Split(','))
                if (a.Trim().Length > 0) m.attributes.Add(a.Trim().ToUpperInvariant());

            StringBuilder block = null;
            string end = null;
            for (i++; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd();
                string t = line.Trim();
                if (block == null)
                {
                    if (t.Length == 0) continue;
                    if (t.StartsWith("ENDMODULE", StringComparison.OrdinalIgnoreCase)) break;
                    if (t.StartsWith("!")) { m.Blocks.Add(t); continue; }
                    Match r = RoutineHead.Match(t);
                    end = r.Success ? "END" + r.Groups[1].Value.ToUpperInvariant() : null;
                    block = new StringBuilder(t);
                }
                else
                {
                    block.Append(end != null ? "\n" + line : " " + t);
                }
                bool complete = end != null
                    ? block.Length > t.Length && t.StartsWith(end, StringComparison.OrdinalIgnoreCase)
                    : StatementEnds(block.ToString());
                if (complete)
                {
                    m.Blocks.Add(block.ToString());
                    block = null;
                }
            }
            if (block != null)
                throw new GenericControllerException("Module " + m.Name + " ends inside a declaration or routine.");
            return m;
        }

        /// <summary>True when the statement holds a ';' outside string literals.</summary>
        private static bool StatementEnds(string statement)
        {
            bool inString = false;
            foreach (char c in statement)
            {
                if (c == '"') inString = !inString;
                else if (c == ';' && !inString) return true;
            }
            return false;
        }
    }

    /// <summary>Which symbols a search returns.</summary>
    public partial class RapidSymbolSearchProperties
    {
        /// <summary>Block: the symbols declared in the module or task searched; Scope: the same, as seen from it.</summary>
        public SymbolSearchMethod SearchMethod { get; set; }

        public SymbolTypes Types { get; set; }

        /// <summary>Symbols declared without LOCAL.</summary>
        public bool GlobalSymbols { get; set; }

        /// <summary>Symbols declared LOCAL.</summary>
        public bool LocalSymbols { get; set; }

        /// <summary>Only symbols whose name is used somewhere in the task besides their declaration.</summary>
        public bool InUse { get; set; }

        /// <summary>Data declared inside routines is not kept as symbols here, so this widens nothing.</summary>
        public bool Recursive { get; set; }

        /// <summary>Every data symbol, global and local, used or not, in the task's scope.</summary>
        public static RapidSymbolSearchProperties CreateDefault()
        {
            return new RapidSymbolSearchProperties { SearchMethod = SymbolSearchMethod.Block, Types = SymbolTypes.RapidData, GlobalSymbols = true, LocalSymbols = true, Recursive = true };
        }

        /// <summary>Every routine (procedures and traps), global and local.</summary>
        public static RapidSymbolSearchProperties CreateDefaultForRoutine(bool inUse)
        {
            return new RapidSymbolSearchProperties { SearchMethod = SymbolSearchMethod.Block, Types = SymbolTypes.Procedure | SymbolTypes.TrapInstruction, GlobalSymbols = true, LocalSymbols = true, InUse = inUse };
        }
    }

    /// <summary>A symbol declared at the top level of a module: a data declaration or a routine.</summary>
    public partial class RapidSymbol
    {
        private static readonly Regex DataDecl = new Regex(@"^\s*(LOCAL\s+|TASK\s+)?(VAR|PERS|CONST)\s+(\w+)\s+(\w+)\s*(\{[^}]*\})?\s*(?::=\s*([\s\S]*?))?\s*;", RegexOptions.IgnoreCase);
        private static readonly Regex RoutineDecl = new Regex(@"^\s*(LOCAL\s+)?(PROC|TRAP|FUNC\s+\w+)\s+(\w+)", RegexOptions.IgnoreCase);

        public string Name { get; private set; }

        public SymbolTypes Type { get; private set; }

        /// <summary>The data type of a data symbol, empty for a routine.</summary>
        public string DataType { get; private set; }

        internal Module Module;
        internal bool Local;
        internal string Initial;
        internal int[] Dimensions = new int[0];

        public override string ToString() { return Name; }

        /// <summary>The symbol a block declares, or null for comments and FUNC routines.</summary>
        internal static RapidSymbol FromBlock(string block, Module module)
        {
            Match d = DataDecl.Match(block);
            if (d.Success)
            {
                string storage = d.Groups[2].Value.ToUpperInvariant();
                return new RapidSymbol
                {
                    Name = d.Groups[4].Value,
                    DataType = d.Groups[3].Value,
                    Type = storage == "CONST" ? SymbolTypes.Constant : storage == "VAR" ? SymbolTypes.Variable : SymbolTypes.PersistentVariable,
                    Module = module,
                    Local = d.Groups[1].Value.Trim().ToUpperInvariant() == "LOCAL",
                    Initial = d.Groups[6].Success ? d.Groups[6].Value.Trim() : null,
                    Dimensions = d.Groups[5].Value.Trim('{', '}', ' ').Split(',').Where(x => x.Trim().Length > 0).Select(x => { int n; return int.TryParse(x.Trim(), out n) ? n : 0; }).ToArray(),
                };
            }
            Match r = RoutineDecl.Match(block);
            if (r.Success && !r.Groups[2].Value.ToUpperInvariant().StartsWith("FUNC"))
            {
                return new RapidSymbol
                {
                    Name = r.Groups[3].Value,
                    DataType = string.Empty,
                    Type = r.Groups[2].Value.ToUpperInvariant() == "PROC" ? SymbolTypes.Procedure : SymbolTypes.TrapInstruction,
                    Module = module,
                    Local = r.Groups[1].Success,
                };
            }
            return null;
        }

        /// <summary>
        /// The symbols of the modules that match the properties, the data type (any when empty) and
        /// the name, a regular expression matched against the whole name (any when empty), both
        /// without regard to case as in RAPID.
        /// </summary>
        internal static RapidSymbol[] Search(IEnumerable<Module> modules, RapidSymbolSearchProperties p, string dataType, string name, Task task)
        {
            Regex pattern = string.IsNullOrEmpty(name) ? null : new Regex("^(?:" + name + ")$", RegexOptions.IgnoreCase);
            List<RapidSymbol> found = new List<RapidSymbol>();
            foreach (Module m in modules.ToArray())
                foreach (RapidSymbol s in m.Symbols())
                {
                    if ((s.Type & p.Types) == 0) continue;
                    if (s.Local ? !p.LocalSymbols : !p.GlobalSymbols) continue;
                    if (!string.IsNullOrEmpty(dataType) && !string.Equals(s.DataType, dataType, StringComparison.OrdinalIgnoreCase)) continue;
                    if (pattern != null && !pattern.IsMatch(s.Name)) continue;
                    if (p.InUse && !IsUsed(s, task)) continue;
                    found.Add(s);
                }
            return found.ToArray();
        }

        private static bool IsUsed(RapidSymbol s, Task task)
        {
            Regex word = new Regex(@"\b" + Regex.Escape(s.Name) + @"\b", RegexOptions.IgnoreCase);
            return task.Modules.Sum(m => m.Blocks.Sum(b => word.Matches(b).Count)) > 1;
        }
    }

    /// <summary>A data symbol with its value, read from its declaration.</summary>
    public partial class RapidData
    {
        private readonly RapidSymbol symbol;

        internal RapidData(RapidSymbol symbol)
        {
            this.symbol = symbol;
        }

        public string Name { get { return symbol.Name; } }

        public string DataType { get { return symbol.DataType; } }

        /// <summary>The initial value as written in the declaration, or the type's zero value when it has none.</summary>
        public string StringValue
        {
            get { return symbol.Initial ?? DefaultValue(symbol.DataType, symbol.Dimensions, 0); }
        }

        /// <summary>Item index (from 0) of an array's value, as a RAPID value of the element type.</summary>
        public IRapidData ReadItem(int index)
        {
            string[] items = RapidText.Items(StringValue, -1);
            if (index < 0 || index >= items.Length)
                throw new GenericControllerException(Name + ": no item " + index + ".");
            IRapidData value = CreateValue(DataType);
            if (value == null)
                throw new GenericControllerException("No value type for RAPID data type " + DataType + ".");
            value.FillFromString(items[index]);
            return value;
        }

        internal static IRapidData CreateValue(string dataType)
        {
            switch (dataType.ToLowerInvariant())
            {
                case "robtarget": return new RobTarget();
                case "tooldata": return new ToolData();
                case "wobjdata": return new WobjData();
                case "loaddata": return new LoadData();
                case "pose": return new Pose();
                case "pos": return new Pos();
                case "orient": return new Orient();
                case "confdata": return new ConfData();
                case "extjoint": return new ExtJoint();
                case "bool": return new Bool();
                case "string": return new String();
                default: return null;
            }
        }

        private static string DefaultValue(string dataType, int[] dims, int level)
        {
            if (level < dims.Length)
                return "[" + string.Join(",", Enumerable.Repeat(DefaultValue(dataType, dims, level + 1), dims[level])) + "]";
            switch (dataType.ToLowerInvariant())
            {
                case "num": case "dnum": return "0";
                case "string": return "\"\"";
            }
            IRapidData value = CreateValue(dataType);
            return value != null ? value.ToString() : string.Empty;
        }
    }
}
