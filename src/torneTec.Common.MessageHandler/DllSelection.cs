using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Enumerates the integer values of the DLL selection.
    /// </summary>
    [ComVisible(true)]
    public enum DllSelection
    {
        /// <summary>
        /// Use the Common DLL.
        /// </summary>
        CommonDll = 0,

        /// <summary>
        /// Use the Module DLL.
        /// </summary>
        ModuleDll = 1
    }
}
