/*
 * Wraps an action instruction description and one of its named instruction templates. It flattens
 * the description's grouped parameters into one indexed array, so a parameter and the template
 * argument with the same name can be reached by a single index. The constructor resolves the
 * template first, because the array size comes from the template's argument count.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
	public class LgActionInstructionDescription	{
		public RsActionInstructionDescription ActionInstructionDescription;
        public RsInstructionTemplate InstructionTemplate;
		public InstructionParameterData[] InstructionParameterDatas;

    public LgActionInstructionDescription(RsActionInstructionDescription ActionInstructionDescription, string TemplateName)
    {
        this.ActionInstructionDescription = ActionInstructionDescription;
        this.InstructionTemplate = this.ActionInstructionTemplate(TemplateName);
        this.InstructionParameterDatas = this.UpdateInstructionParameterDatas();
    }


		
		public RsInstructionParameter InstructionParameter(int Index) {
			// Maps the flattened index to a parameter name, then looks that name up in the
			// description.
			return ActionInstructionDescription.FindInstructionParameter(InstructionParameterDatas[Index].ParameterName);
		}

		public RsInstructionArgument InstructionArgument(int Index) {
			return InstructionTemplate.InstructionArguments[InstructionParameterDatas[Index].ParameterName];
		}	

    private InstructionParameterData[] UpdateInstructionParameterDatas()
    {
      InstructionParameterData[] paramdata = new InstructionParameterData[InstructionTemplate.InstructionArguments.Count];
      int paramdataindex = 0;
      for (int i = 0; i < ActionInstructionDescription.InstructionParameterGroups.Count; i++)
      {
        RsInstructionParameterGroup paramgroup = ActionInstructionDescription.InstructionParameterGroups[i];
        for (int j = 0; j < paramgroup.InstructionParameters.Count; j++)
        {
          RsInstructionParameter param = paramgroup.InstructionParameters[j];
          // Each entry keeps its group's size and its position inside the group. Groups [A,B] and
          // [C] give A(2,0), B(2,1) and C(1,0) at indices 0, 1 and 2.
          paramdata[paramdataindex] = new InstructionParameterData(param.Name, param.Optional, (paramgroup.InstructionParameters.Count), j);
          paramdataindex++;
        }
      }

      return paramdata;
    }

    private RsInstructionTemplate ActionInstructionTemplate(string TemplateName)
    {
      for (int i = 0; i < ActionInstructionDescription.InstructionTemplates.Count; i++)
      {
        // The name match is case-sensitive and the first matching template wins; if no template
        // matches, the result is null.
        if (ActionInstructionDescription.InstructionTemplates[i].Name == TemplateName)
        {
          return ActionInstructionDescription.InstructionTemplates[i];
        }
      }

      return null;
    }	
	}
}
