/*
 * Groups a list of task descriptions with a list of variable descriptions.
 */
using System.Collections.Generic;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

public interface IVariableDescriptionInfos
{
    IList<ITaskInfo> Tasks { get; }

    IList<IVariableInfo> VariableInfos { get; }
}
