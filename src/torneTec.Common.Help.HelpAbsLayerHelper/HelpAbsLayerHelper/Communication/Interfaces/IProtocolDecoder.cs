/*
 * Contract for turning ProtocolBytes into a string, with a bool telling whether it succeeded.
 */
namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Interfaces
{
    public interface IProtocolDecoder
    {
        byte[] ProtocolBytes { get; set; }

        bool TryDecode(out string valueToDecode);
    }
}
