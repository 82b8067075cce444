using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.PlatformObjects.Automation
{
    /// <summary>
    /// The base of the automation facades of the platforms: what automation clients get for a
    /// registered platform.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class BasePlatformNGAutomation
    {
        protected BasePlatformNGAutomation(IPlatformObject platform)
        {
            Platform = platform;
        }

        /// <summary>The platform behind the facade.</summary>
        public IPlatformObject Platform { get; }
    }
}
