using System.Collections;
using System.Runtime.InteropServices;
namespace torneTec.Common.ECUDiagnostics.Base.UCDAccess
{
    /// <summary>
    /// Extends the <see cref="ICmnDSConfigurationAdapter"/> with methods for comomn configuration.
    /// That means this configurator can not only be used for XIL API based modules.
    /// </summary>   
    [Guid("590DEA7A-51ED-4196-BD02-3408861867DF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ICmnDSConfigurationConfigurator : ICmnDSConfigurationAdapter
    {
        #region Methods
        /// <summary>
        /// Reset the configurator's control's values to the configuration values.
        /// Note: Use this method in <c>ControlVisibleChanged</c> method of the configurator's
        ///       Windows Control.
        /// </summary>
        void ResetValuesToConfiguration();

        /// <summary>
        /// Applies the values of the configurator's control to the configuration.
        /// Note: Use this method in <c>Dispose</c> method of the configurator's Windows Control.
        /// </summary>
        void ApplyValuesToConfiguration();
        #endregion

        #region Members of the base interface
        /// <summary>
        /// Initializes the configurator
        /// </summary>
        /// <param name="type">Type of the module</param>
        new void Initialize(ModuleTypes type);

        /// <summary>
        /// Converts an enumerable list to a list with delimiters.
        /// </summary>
        /// <param name="enumerable">Enumerable list</param>
        /// <returns>List with delimiters</returns>
        new string ConvertListToString(IEnumerable enumerable);

        /// <summary>
        /// Converts a string list with delimiters to an enumerable list.
        /// </summary>
        /// <param name="textList">List with delimiters</param>
        /// <returns>Enumerable list with the items found in string list</returns>
        new IEnumerable ConvertStringToList(string textList);

        /// <summary>
        /// Gets/Sets the availability of the adapter to configure the module 
        /// </summary>
        new int ConfigureMAPortStartUp { get; set; }

        /// <summary>
        /// Gets/Sets the availability of the adapter to configure the module 
        /// </summary>
        new int ConfigureMAPortRefreshInterfaces { get; set; }
        #endregion
    }
}
