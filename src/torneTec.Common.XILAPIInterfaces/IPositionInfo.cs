/*
 * Describes a span by an unsigned offset and length.
 */
namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

public interface IPositionInfo
{
    ulong Length { get; }

    ulong Offset { get; }
}
