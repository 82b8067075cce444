/*
 * Extends a variable description with one unsigned size; the matrix form has two.
 */
namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

public interface IVectorVariableInfo : IVariableInfo
{
    ulong XSize { get; }
}
