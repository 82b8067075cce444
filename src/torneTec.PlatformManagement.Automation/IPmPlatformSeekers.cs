using torneTec.Common.Types.InterfaceGenerator;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Interface to the platform seekers.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Description("IPmPlatformSeekers Interface")]
    public interface IPmPlatformSeekers
    {
        /// <summary>
        /// Not implemented.
        /// </summary>
        object DS1005
        {
            // The Description sits on the get accessor, not on the property. Reflection-based
            // tools read this attribute and never see the XML summary, so keep the two texts in
            // step.
            [Description("Not implemented.")]
            get;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        object DS1006
        {
            [Description("Not implemented.")]
            get;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        object DS1104
        {
            [Description("Not implemented.")]
            get;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        object DS2510
        {
            // These members are get-only and typed as object, so callers always receive a
            // late-bound value. Keep the getter-only shape for every seeker property.
            [Description("Not implemented.")]
            get;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        object MABX
        {
            [Description("Not implemented.")]
            get;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        object MultiProcessor
        {
            [Description("Not implemented.")]
            get;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        object RapidPro
        {
            [Description("Not implemented.")]
            get;
        }
    }
}
