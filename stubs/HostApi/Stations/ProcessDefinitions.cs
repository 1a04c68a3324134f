// Stand-in for the host's API: process definitions, process templates and the import of
// instruction descriptions, instruction templates and process definitions from XML.
//
// ---------------------------------------------------------------------------------------------
// The XML format that RsTask.ImportProcessDefinitions(XmlReader) reads
// ---------------------------------------------------------------------------------------------
// One file holds any mix of move instruction descriptions, action instruction descriptions and
// process definitions under one root element. Element and attribute names are case-sensitive.
// An imported description or definition replaces one of the same name in the task. Anything
// the reader does not know (element, attribute value) makes the import throw, so a bad file
// fails as a whole before it changes the task. Comments are allowed anywhere.
//
// <ProcessDefinitions>
//
//   <!-- A move instruction: Name is the RAPID instruction name; MotionType is Joint, Linear or
//        Circular; InformationText is free text (the add-in looks for "SearchType=1" or
//        "SearchType=2" in it; optional, default empty). -->
//   <MoveInstructionDescription Name="MoveL" MotionType="Linear" InformationText="">
//     <!-- One ParameterGroup per argument position, in RAPID order. Several parameters in one
//          group are alternatives of each other (like \V and \T). -->
//     <ParameterGroup>
//       <Parameter Name="Conc" DataType="switch" Optional="true"/>
//     </ParameterGroup>
//     <ParameterGroup>
//       <Parameter Name="ToPoint" DataType="robtarget" PointType="ToPoint" SyncReferencedData="true"/>
//     </ParameterGroup>
//     <ParameterGroup>
//       <Parameter Name="V" DataType="num" Optional="true"/>
//       <Parameter Name="T" DataType="num" Optional="true"/>
//     </ParameterGroup>
//     <ParameterGroup>
//       <Parameter Name="Tool" DataType="tooldata" AccessMode="Persistent" SyncReferencedData="true"/>
//     </ParameterGroup>
//   </MoveInstructionDescription>
//
//   Parameter attributes:
//     Name                (required) parameter name.
//     DataType            (required) RAPID data type: robtarget, jointtarget, tooldata, wobjdata,
//                         speeddata, zonedata, num, string, switch, ...
//     Optional            true/false, default false.
//     AccessMode          ReadOnly (default), ReadWrite, InOut, Persistent, Variable, Reference
//                         or I5Struct.
//     SyncReferencedData  true/false, default false: the argument names a data declaration of
//                         the task (target, tool, work object, speed data, ...).
//     Dimensions          array dimensions, default 0.
//     PointType           None (default), Normal, Via, Circle, ToPoint, ToJointPos or Path:
//                         which point of the motion a robtarget/jointtarget parameter is
//                         (ToPoint: end point, Circle: circle point, Via: via point,
//                         ToJointPos: joint end position).
//
//   <!-- An action (non-moving) instruction with its instruction templates. -->
//   <ActionInstructionDescription Name="FCDeact" InformationText="">
//     <ParameterGroup> ... as above ... </ParameterGroup>
//     <InstructionTemplate Name="Default">
//       <Argument Name="..." Enabled="true" Value="..."/>
//     </InstructionTemplate>
//   </ActionInstructionDescription>
//
//   Instruction templates (in action descriptions and in process templates) list one Argument
//   per parameter of the instruction, in the description's order (the add-in pairs arguments
//   and parameters by position and by name). Argument attributes:
//     Name     (required) the parameter's name.
//     Enabled  true/false, default true: whether the argument is written (for an optional
//              parameter: whether it is used; for a switch: whether it is set).
//     Value    default value as RAPID text (data name, number, expression), default empty.
//              Point, tool and work object arguments get their values when an instruction is
//              made from the template.
//
//   <!-- A process definition with its process templates. Each process template holds at
//        most one instruction template per motion type; the template's Name is the name of
//        the move instruction (description) it uses. -->
//   <ProcessDefinition Name="NormalProcess_0">
//     <ProcessTemplate Name="Default">
//       <InstructionTemplate Name="MoveJ" MotionType="Joint">
//         <Argument Name="Conc" Enabled="false"/>
//         <Argument Name="ToPoint" Value="*"/>
//         ...
//       </InstructionTemplate>
//       <InstructionTemplate Name="MoveL" MotionType="Linear"> ... </InstructionTemplate>
//       <InstructionTemplate Name="MoveC" MotionType="Circular"> ... </InstructionTemplate>
//     </ProcessTemplate>
//   </ProcessDefinition>
//
// </ProcessDefinitions>
//
// Every new task already holds what the host's controller gives it (DefaultDefinitions below):
// the move instructions MoveJ, MoveL, MoveC, MoveAbsJ and MoveExtJ, the process definition "Move"
// (process template "Default": MoveJ, MoveL, MoveC) and the joint-position definitions "MoveAbs"
// (MoveAbsJ) and "MoveExt" (MoveExtJ), each with the process template "Default". A file that
// imports one of these instructions again replaces its description, so it keeps the same
// parameters in the same order (the templates above are paired with them by position).
// ---------------------------------------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Xml;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class RsProcessDefinition
    {
        public RsProcessDefinition(string name)
        {
            Name = name;
            ProcessTemplates = new ProjectObjectCollection<RsProcessTemplate>(this);
        }

        public ProjectObjectCollection<RsProcessTemplate> ProcessTemplates { get; private set; }
    }

    public partial class RsProcessTemplate
    {
        public RsProcessTemplate(string name)
        {
            Name = name;
            InstructionTemplates = new ProjectObjectCollection<RsInstructionTemplate>(this);
        }

        internal ProjectObjectCollection<RsInstructionTemplate> InstructionTemplates { get; private set; }

        /// <summary>The instruction template used for that motion, or null.</summary>
        public RsInstructionTemplate GetTemplate(MotionType motionType)
        {
            foreach (RsInstructionTemplate t in InstructionTemplates)
                if (t.MotionType == motionType) return t;
            return null;
        }
    }

    public partial class RsTask
    {
        /// <summary>What the host's controller gives every new task (see the top of this file).</summary>
        internal const string DefaultDefinitions = @"<ProcessDefinitions>
    <MoveInstructionDescription Name=""MoveJ"" MotionType=""Joint"">
        <ParameterGroup><Parameter Name=""Conc"" DataType=""switch"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""ToPoint"" DataType=""robtarget"" PointType=""ToPoint"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Speed"" DataType=""speeddata"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""V"" DataType=""num"" Optional=""true""/><Parameter Name=""T"" DataType=""num"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Zone"" DataType=""zonedata"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Z"" DataType=""num"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Tool"" DataType=""tooldata"" AccessMode=""Persistent"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""WObj"" DataType=""wobjdata"" Optional=""true"" AccessMode=""Persistent"" SyncReferencedData=""true""/></ParameterGroup>
    </MoveInstructionDescription>
    <MoveInstructionDescription Name=""MoveL"" MotionType=""Linear"">
        <ParameterGroup><Parameter Name=""Conc"" DataType=""switch"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""ToPoint"" DataType=""robtarget"" PointType=""ToPoint"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Speed"" DataType=""speeddata"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""V"" DataType=""num"" Optional=""true""/><Parameter Name=""T"" DataType=""num"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Zone"" DataType=""zonedata"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Z"" DataType=""num"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Tool"" DataType=""tooldata"" AccessMode=""Persistent"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""WObj"" DataType=""wobjdata"" Optional=""true"" AccessMode=""Persistent"" SyncReferencedData=""true""/></ParameterGroup>
    </MoveInstructionDescription>
    <MoveInstructionDescription Name=""MoveC"" MotionType=""Circular"">
        <ParameterGroup><Parameter Name=""Conc"" DataType=""switch"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""CirPoint"" DataType=""robtarget"" PointType=""Circle"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""ToPoint"" DataType=""robtarget"" PointType=""ToPoint"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Speed"" DataType=""speeddata"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""V"" DataType=""num"" Optional=""true""/><Parameter Name=""T"" DataType=""num"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Zone"" DataType=""zonedata"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Z"" DataType=""num"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Tool"" DataType=""tooldata"" AccessMode=""Persistent"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""WObj"" DataType=""wobjdata"" Optional=""true"" AccessMode=""Persistent"" SyncReferencedData=""true""/></ParameterGroup>
    </MoveInstructionDescription>
    <MoveInstructionDescription Name=""MoveAbsJ"" MotionType=""Joint"">
        <ParameterGroup><Parameter Name=""Conc"" DataType=""switch"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""ToJointPos"" DataType=""jointtarget"" PointType=""ToJointPos"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""NoEOffs"" DataType=""switch"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Speed"" DataType=""speeddata"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""V"" DataType=""num"" Optional=""true""/><Parameter Name=""T"" DataType=""num"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Zone"" DataType=""zonedata"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Z"" DataType=""num"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Tool"" DataType=""tooldata"" AccessMode=""Persistent"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""WObj"" DataType=""wobjdata"" Optional=""true"" AccessMode=""Persistent"" SyncReferencedData=""true""/></ParameterGroup>
    </MoveInstructionDescription>
    <MoveInstructionDescription Name=""MoveExtJ"" MotionType=""Joint"">
        <ParameterGroup><Parameter Name=""Conc"" DataType=""switch"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""ToJointPos"" DataType=""jointtarget"" PointType=""ToJointPos"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Speed"" DataType=""speeddata"" SyncReferencedData=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""T"" DataType=""num"" Optional=""true""/></ParameterGroup>
        <ParameterGroup><Parameter Name=""Zone"" DataType=""zonedata"" SyncReferencedData=""true""/></ParameterGroup>
    </MoveInstructionDescription>
    <ProcessDefinition Name=""Move"">
        <ProcessTemplate Name=""Default"">
          <InstructionTemplate Name=""MoveJ"" MotionType=""Joint"">
            <Argument Name=""Conc"" Enabled=""false""/><Argument Name=""ToPoint""/>
            <Argument Name=""Speed"" Value=""v1000""/><Argument Name=""V"" Enabled=""false""/><Argument Name=""T"" Enabled=""false""/>
            <Argument Name=""Zone"" Value=""z50""/><Argument Name=""Z"" Enabled=""false""/>
            <Argument Name=""Tool"" Value=""tool0""/><Argument Name=""WObj"" Value=""wobj0""/>
          </InstructionTemplate>
          <InstructionTemplate Name=""MoveL"" MotionType=""Linear"">
            <Argument Name=""Conc"" Enabled=""false""/><Argument Name=""ToPoint""/>
            <Argument Name=""Speed"" Value=""v1000""/><Argument Name=""V"" Enabled=""false""/><Argument Name=""T"" Enabled=""false""/>
            <Argument Name=""Zone"" Value=""z50""/><Argument Name=""Z"" Enabled=""false""/>
            <Argument Name=""Tool"" Value=""tool0""/><Argument Name=""WObj"" Value=""wobj0""/>
          </InstructionTemplate>
          <InstructionTemplate Name=""MoveC"" MotionType=""Circular"">
            <Argument Name=""Conc"" Enabled=""false""/><Argument Name=""CirPoint""/><Argument Name=""ToPoint""/>
            <Argument Name=""Speed"" Value=""v1000""/><Argument Name=""V"" Enabled=""false""/><Argument Name=""T"" Enabled=""false""/>
            <Argument Name=""Zone"" Value=""z50""/><Argument Name=""Z"" Enabled=""false""/>
            <Argument Name=""Tool"" Value=""tool0""/><Argument Name=""WObj"" Value=""wobj0""/>
          </InstructionTemplate>
        </ProcessTemplate>
    </ProcessDefinition>
    <ProcessDefinition Name=""MoveAbs"">
        <ProcessTemplate Name=""Default"">
          <InstructionTemplate Name=""MoveAbsJ"" MotionType=""Joint"">
            <Argument Name=""Conc"" Enabled=""false""/><Argument Name=""ToJointPos""/><Argument Name=""NoEOffs"" Enabled=""false""/>
            <Argument Name=""Speed"" Value=""v1000""/><Argument Name=""V"" Enabled=""false""/><Argument Name=""T"" Enabled=""false""/>
            <Argument Name=""Zone"" Value=""z50""/><Argument Name=""Z"" Enabled=""false""/>
            <Argument Name=""Tool"" Value=""tool0""/><Argument Name=""WObj"" Value=""wobj0""/>
          </InstructionTemplate>
        </ProcessTemplate>
    </ProcessDefinition>
    <ProcessDefinition Name=""MoveExt"">
        <ProcessTemplate Name=""Default"">
          <InstructionTemplate Name=""MoveExtJ"" MotionType=""Joint"">
            <Argument Name=""Conc"" Enabled=""false""/><Argument Name=""ToJointPos""/>
            <Argument Name=""Speed"" Value=""v1000""/><Argument Name=""T"" Enabled=""false""/><Argument Name=""Zone"" Value=""z50""/>
          </InstructionTemplate>
        </ProcessTemplate>
    </ProcessDefinition>
</ProcessDefinitions>";

        /// <summary>Reads the format described at the top of this file into the task.</summary>
        public void ImportProcessDefinitions(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(reader);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "ProcessDefinitions")
                throw new XmlException("Root element ProcessDefinitions expected.");

            // Everything is read first, so a bad file changes nothing.
            List<ProjectObject> read = new List<ProjectObject>();
            foreach (XmlElement e in Elements(root))
            {
                switch (e.Name)
                {
                    case "MoveInstructionDescription":
                        RsMoveInstructionDescription move = new RsMoveInstructionDescription(Required(e, "Name"), ParseEnum(e, "MotionType", MotionType.None));
                        ReadDescription(move, e, null);
                        read.Add(move);
                        break;
                    case "ActionInstructionDescription":
                        RsActionInstructionDescription action = new RsActionInstructionDescription(Required(e, "Name"));
                        ReadDescription(action, e, action);
                        read.Add(action);
                        break;
                    case "ProcessDefinition":
                        read.Add(ReadProcessDefinition(e));
                        break;
                    default:
                        throw new XmlException("Unknown element " + e.Name + ".");
                }
            }

            foreach (ProjectObject o in read)
            {
                if (o is RsInstructionDescription)
                {
                    InstructionDescriptions.Remove(o.Name);
                    InstructionDescriptions.Add((RsInstructionDescription)o);
                }
                else
                {
                    ProcessDefinitions.Remove(o.Name);
                    ProcessDefinitions.Add((RsProcessDefinition)o);
                }
            }
        }

        private static void ReadDescription(RsInstructionDescription description, XmlElement e, RsActionInstructionDescription action)
        {
            description.InformationText = e.GetAttribute("InformationText");
            foreach (XmlElement c in Elements(e))
            {
                if (c.Name == "ParameterGroup")
                {
                    RsInstructionParameterGroup group = new RsInstructionParameterGroup();
                    foreach (XmlElement p in Elements(c))
                    {
                        if (p.Name != "Parameter") throw new XmlException("Unknown element " + p.Name + " in ParameterGroup.");
                        RsInstructionParameter parameter = new RsInstructionParameter(Required(p, "Name"), Required(p, "DataType"));
                        parameter.Optional = ParseBool(p, "Optional", false);
                        parameter.AccessMode = ParseEnum(p, "AccessMode", ParameterAccessMode.ReadOnly);
                        parameter.SyncReferencedData = ParseBool(p, "SyncReferencedData", false);
                        parameter.Dimensions = p.HasAttribute("Dimensions") ? XmlConvert.ToInt32(p.GetAttribute("Dimensions")) : 0;
                        parameter.PointType = ParseEnum(p, "PointType", RsPointType.None);
                        group.InstructionParameters.Add(parameter);
                    }
                    description.InstructionParameterGroups.Add(group);
                }
                else if (c.Name == "InstructionTemplate" && action != null)
                {
                    action.InstructionTemplates.Add(ReadInstructionTemplate(c));
                }
                else
                {
                    throw new XmlException("Unknown element " + c.Name + " in " + e.Name + ".");
                }
            }
        }

        private static RsProcessDefinition ReadProcessDefinition(XmlElement e)
        {
            RsProcessDefinition definition = new RsProcessDefinition(Required(e, "Name"));
            foreach (XmlElement t in Elements(e))
            {
                if (t.Name != "ProcessTemplate") throw new XmlException("Unknown element " + t.Name + " in ProcessDefinition.");
                RsProcessTemplate template = new RsProcessTemplate(Required(t, "Name"));
                foreach (XmlElement i in Elements(t))
                {
                    if (i.Name != "InstructionTemplate") throw new XmlException("Unknown element " + i.Name + " in ProcessTemplate.");
                    RsInstructionTemplate instructionTemplate = ReadInstructionTemplate(i);
                    instructionTemplate.MotionType = ParseEnum(i, "MotionType", MotionType.None);
                    if (instructionTemplate.MotionType == MotionType.None || template.GetTemplate(instructionTemplate.MotionType) != null)
                        throw new XmlException("Process template " + template.Name + ": one instruction template per motion type (Joint, Linear, Circular).");
                    template.InstructionTemplates.Add(instructionTemplate);
                }
                definition.ProcessTemplates.Add(template);
            }
            return definition;
        }

        private static RsInstructionTemplate ReadInstructionTemplate(XmlElement e)
        {
            RsInstructionTemplate template = new RsInstructionTemplate();
            template.Name = Required(e, "Name");
            foreach (XmlElement a in Elements(e))
            {
                if (a.Name != "Argument") throw new XmlException("Unknown element " + a.Name + " in InstructionTemplate.");
                template.InstructionArguments.Add(new RsInstructionArgument(Required(a, "Name"), a.GetAttribute("Value"), ParseBool(a, "Enabled", true)));
            }
            return template;
        }

        private static IEnumerable<XmlElement> Elements(XmlElement parent)
        {
            foreach (XmlNode n in parent.ChildNodes)
                if (n is XmlElement) yield return (XmlElement)n;
        }

        private static string Required(XmlElement e, string attribute)
        {
            if (!e.HasAttribute(attribute)) throw new XmlException(e.Name + ": attribute " + attribute + " missing.");
            return e.GetAttribute(attribute);
        }

        private static bool ParseBool(XmlElement e, string attribute, bool fallback)
        {
            return e.HasAttribute(attribute) ? XmlConvert.ToBoolean(e.GetAttribute(attribute)) : fallback;
        }

        private static T ParseEnum<T>(XmlElement e, string attribute, T fallback) where T : struct
        {
            if (!e.HasAttribute(attribute)) return fallback;
            T value;
            if (!Enum.TryParse(e.GetAttribute(attribute), false, out value) || !Enum.IsDefined(typeof(T), value))
                throw new XmlException(e.Name + ": " + attribute + " " + e.GetAttribute(attribute) + " unknown.");
            return value;
        }
    }
}
