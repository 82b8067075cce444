using System.Collections;
using System.Runtime.InteropServices;

namespace torneTec.Common.ECUDiagnostics.Base.UCDAccess
{
    /// <summary>
    /// Defines the module types
    /// </summary>
    [ComVisible(true)]
    [Guid("FCD33649-3FD1-45AC-930E-EC258C8ADEAF")]
    public enum ModuleTypes
    {
        /// <summary>
        /// Represents the XIL API MAP port.
        /// </summary>
        XILAPIMAPort                        = 0x00000000,
    };
    /// <summary>
    /// Defines the basic members for every basic torneTec Configuration adapter for XIL API modules
    /// </summary>   
    [Guid("C9EFEBF7-C16D-4A60-AA6F-0079FC381E49")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ICmnDSConfigurationAdapter
    {
        #region Common methods
        /// <summary>
        /// Initializes the configurator
        /// </summary>
        /// <param name="type">Type of the module</param>
        void Initialize(ModuleTypes type);
        #region Helper
        /// <summary>
        /// Converts an enumerable list to a list with delimiters.
        /// FOR TEXT LISTS ONLY!
        /// </summary>
        /// <param name="enumerable">Enumerable list</param>
        /// <returns>List with delimiters, each item is a text, empty on error!</returns>
        string ConvertListToString(IEnumerable enumerable);

        /// <summary>
        /// Converts a string list with delimiters to an enumerable list.
        /// FOR TEXT LIST ONLY!
        /// </summary>
        /// <param name="textList">List with delimiters</param>
        /// <returns>Enumerable list with the items found in string list</returns>
        IEnumerable ConvertStringToList(string textList);
        #endregion
        #endregion

        #region Methods or Properties which can be directly implemented by using the interface of XIL API
        /// <summary>
        /// Gets/Sets the availability of the adapter to configure the module 
        /// </summary>
        int ConfigureMAPortStartUp { get; set; }
        /// <summary>
        /// Gets/Sets the availability of the adapter to configure the module 
        /// </summary>
        int ConfigureMAPortRefreshInterfaces { get; set; }
        #endregion
    }
}
