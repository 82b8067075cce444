/*
 * Extends a variable description with two unsigned sizes, X and Y.
 */
namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

public interface IMatrixVariableInfo : IVariableInfo
{
    ulong XSize { get; }

    ulong YSize { get; }
}
