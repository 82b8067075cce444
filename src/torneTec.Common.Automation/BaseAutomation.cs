using System.Linq;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// An automation object of a platform (its identification, connection settings, options): it
    /// is accessible while its platform is.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class BaseAutomation
    {
        private readonly IPlatformObject platform;

        protected BaseAutomation(IPlatformObject platform)
        {
            this.platform = platform;
        }

        /// <summary>The platform, or null once it is disposed.</summary>
        public IPlatformObject OwnerPlatform => (platform as DisposableClass)?.Disposed == true ? null : platform;

        protected void ThrowIfNotAccessible()
        {
            if (OwnerPlatform == null)
            {
                throw new COMException("The platform is not accessible any more.");
            }
        }

        /// <summary>The platform's processor board node, or null.</summary>
        protected IHardwareNode GetProcessorNode()
        {
            return (OwnerPlatform as IHardwareTree)?.FindNodes(node => node.HardwareType == "ProcessorBoard").FirstOrDefault();
        }
    }
}
