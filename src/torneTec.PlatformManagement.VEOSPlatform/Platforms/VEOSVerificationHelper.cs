using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Verifies that the VEOS kernel of a platform is still there: once the kernel's connection
    /// is lost (the system is no longer visible), the platform disconnects from it.
    /// </summary>
    internal class VEOSVerificationHelper : PlatformVerificationHelper
    {
        private bool systemVisible = true;

        public VEOSVerificationHelper(IPlatformObject platform) : base(platform)
        {
        }

        /// <summary>Whether the kernel can be reached; set false when its connection is lost.</summary>
        public bool SystemVisible
        {
            get
            {
                return systemVisible;
            }
            set
            {
                systemVisible = value;
                if (!value)
                {
                    OnSystemLost();
                }
            }
        }
    }
}
