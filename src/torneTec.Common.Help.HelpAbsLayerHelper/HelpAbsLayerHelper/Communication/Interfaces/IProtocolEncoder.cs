/*
 * Contract for turning a string into bytes, with a bool telling whether it succeeded.
 */
namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Interfaces
{
    public interface IProtocolEncoder
    {
        bool TryEncode(string valueToEncode, out byte[] encodedBytes);
    }
}
