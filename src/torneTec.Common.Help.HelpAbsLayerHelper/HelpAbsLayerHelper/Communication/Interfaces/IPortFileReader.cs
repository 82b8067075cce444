/*
 * Contract for reading back a port number as an int.
 */
namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Interfaces
{
    public interface IPortFileReader
    {
        int ReadPort();
    }
}
