namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

/// <summary>
/// A variable that holds one value.
/// </summary>
public interface IScalarVariableInfo : IVariableInfo
{
}
