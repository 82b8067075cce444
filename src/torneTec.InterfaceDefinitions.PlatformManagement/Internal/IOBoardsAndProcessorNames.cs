using System.Collections.Generic;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// An I/O board that is connected to a platform (a PHS or IOCNET board).
    /// </summary>
    public interface IIOBoard
    {
        string Name { get; }

        /// <summary>The board's type, such as DS2002.</summary>
        string BoardType { get; }
    }

    /// <summary>
    /// A platform with I/O boards connected to it.
    /// </summary>
    public interface IIOBoardSupportingPlatform
    {
        IEnumerable<IIOBoard> IOBoards { get; }
    }

    /// <summary>
    /// A platform whose processors carry names (the processor names of a multiprocessor or
    /// multicore application): per platform, the pairs of old and new processor name.
    /// </summary>
    public interface IProcessorNameSupportingPlatform
    {
        IDictionary<string, IEnumerable<Pair<string, string>>> GetProcessorNames();

        bool SetProcessorNames(IDictionary<string, IEnumerable<Pair<string, string>>> processorNames);
    }
}
