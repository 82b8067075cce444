/*
 * Contract for storing a given port number, the counterpart of the reader.
 */
namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Interfaces
{
    public interface IPortFileWriter
    {
        void Write(int port);
    }
}
