namespace torneTec.Common.XILAPIServices
{
    using System.Collections.Generic;

    /// <summary>
    /// Service through which extensions name further folders to search for XIL API
    /// implementations (.imf files). It is registered in the service provider under the GUID of
    /// this interface.
    /// </summary>
    [System.Runtime.InteropServices.Guid("07A89734-4DFB-4CD9-966C-B71EE62A65C0")]
    public interface IXILAPISearchPathService
    {
        IEnumerable<string> GetSearchPathesFromExtensions();
    }
}
