/*
 * Extends a variable description with an unsigned character count.
 */
namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

public interface IStringVariableInfo : IVariableInfo
{
    ulong NumberOfCharacters { get; }
}
