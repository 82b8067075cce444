/*
 * Exposes a list of variable infos, reached through IMAPortWrapper.VariableInfosWrapper.
 */
namespace torneTec.Common.XILAPIAccess.Wrapper.Interfaces;

using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using System.Collections.Generic;

public interface IVariableInfosWrapper
{
    IList<IVariableInfo> VariableInfos { get; }
}
