/*
 * Declares reading and writing without an implementation. Each Read overload has a Write overload
 * that takes the same position arguments. Values pass as object, so callers cast what Read
 * returns.
 */
namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model.Access.Calibration;

/// <summary>
/// Reads and writes model variables: whole, a vector or matrix slice, or one element.
/// </summary>
public interface ICalibration
{
    object Read(IVariableInfo variableInfo);

    object Read(IVariableInfo variableInfo, int xStartIndex, int yStartIndex, int xDim, int yDim);

    object Read(IVariableInfo variableInfo, int xStartIndex, int xDim);

    object ReadNDimScalar(IVariableInfo variableInfo, long xPosition, long yPosition = -1);

    /// <summary>
    /// Write takes the value before the position arguments, unlike the matching Read overload.
    /// </summary>
    void Write(IVariableInfo variableInfo, object value, int xStartIndex, int yStartIndex, int xDim, int yDim);

    void Write(IVariableInfo variableInfo, object value, int xStartIndex, int xDim);

    void Write(IVariableInfo variableInfo, object value);

    void WriteNDimScalar(IVariableInfo variableInfo, object value, long xPosition, long yPosition = -1);
}
