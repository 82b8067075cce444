namespace torneTec.Common.XILAPIServices
{
    using System.Collections.Generic;

    /// <summary>
    /// Service through which extensions name further folders to search for XIL API
    /// implementations (.imf files). It is registered in the service provider under the GUID of
    /// this interface.
    /// </summary>
    public interface IXILAPISearchPathService
    {
        IEnumerable<string> GetSearchPathesFromExtensions();
    }
}
