using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Parameter type.
    /// </summary>
    [ComVisible(true)]
    public enum ParameterType
    {
        /// <summary>
        /// A parameter item.
        /// </summary>
        Parameter,

        /// <summary>
        /// A parameter item with link information.
        /// </summary>
        Link
    }
}
