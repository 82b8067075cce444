using System;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// The base of the automation objects over a node of a platform's hardware tree, which they
    /// get anew on each use (the node is replaced when the tree is rebuilt).
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class AccessibleHwNodeAutomationBase : DisposableClass
    {
        protected readonly Func<IHardwareNode> hwNodeGetter;

        protected AccessibleHwNodeAutomationBase(Func<IHardwareNode> hwNodeGetter)
        {
            this.hwNodeGetter = hwNodeGetter;
        }

        /// <summary>The node's platform is registered and the node is in its tree.</summary>
        protected bool IsOwnerPlatformAccessible() => !Disposed && hwNodeGetter?.Invoke()?.HardwareTree?.OwnerPlatform != null;

        protected void ThrowIfNotAccessible()
        {
            if (!IsOwnerPlatformAccessible())
            {
                throw new COMException("The hardware is not accessible any more.");
            }
        }

        protected object NodeValue(string property) => hwNodeGetter()?.GetProperty(property)?.Value;
    }

}
