using System;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Provides access to a memory page of a platform.
    /// </summary>
    public interface IPmPlatformPage
    {
        /// <summary>
        /// Returns the access type of the platform page.
        /// </summary>
        PageAccessType AccessType
        {
            // The text names three access kinds. Update it whenever PageAccessType gains or loses
            // a value, because callers see this string rather than the enum.
            [Description("Returns the platform page's access type (read only, write only, read/write)")]
            get;
        }

        /// <summary>
        /// Returns the activation state of the platform page.
        /// </summary>
        bool Active
        {
            [Description("Returns the platform page's activation state")]
            get;
        }

        /// <summary>
        /// Returns the type of the platform page.
        /// </summary>
        PageType Type
        {
            // Names reference and working pages. Keep this in step with the members of PageType.
            [Description("Returns the platform page's type (reference or Working page)")]
            get;
        }

        /// <summary>
        /// Activates the platform page.
        /// </summary>
        [Description("Activates the platform page.")]
        void Activate();
    }
}
