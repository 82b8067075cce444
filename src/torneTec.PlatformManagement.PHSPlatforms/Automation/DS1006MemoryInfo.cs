/*
 * Adds DS1006 memory sizes to BaseMemoryInfo and publishes them, together with the inherited
 * GlobalRAMSize, through IPmDS1006MemoryInfo. The public getters check accessibility, read a value
 * from the processor node and multiply it by 1024 to give bytes. The explicit interface getters
 * either hand a self-calling lambda to m_STAInvoker.Call when an invoke is required, or read the
 * public property inside an AutomationFlag(true) scope.
 */
using System;
using torneTec.PlatformManagement.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects.Properties;
using torneTec.Common.Automation;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Represents the memory information of the DS1006 platform.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComDefaultInterface(typeof(IPmDS1006MemoryInfo)), ComVisible(true)]
    public class DS1006MemoryInfo : BaseMemoryInfo, IPmDS1006MemoryInfo
    {
		#region Fields
		/// <summary>
		/// Per-instance invoker consulted by the three explicit getters before any memory value is
		/// read.
		/// </summary>
		private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();
		#endregion
		#region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DS1006MemoryInfo"/> class.
        /// </summary>
        /// <param name="platform">The platform to which these memory information belong.</param>		
        public DS1006MemoryInfo(torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObject platform)
            : base(platform)
        {
        }
		#endregion

        #region IPmDS1006MemoryInfo Members

        /// <summary>
        /// Returns the size of the flash EPROM in bytes.
        /// </summary>
        public int FlashEPROMSize
        {
            get
            {
                ThrowIfNotAccessible();

                // A missing property and a null Value both give 0 instead of an exception, so
                // callers cannot tell an absent size from a zero size.
                IHardwareProperty flashSizeProp = GetProcessorNode().GetProperty("FlashEPROMSize");
                if (flashSizeProp != null)
                {
                    // Example: a stored 512 becomes 512 * 1024 = 524288 bytes. Any stored value
                    // above 2097151 no longer fits in an int after the multiplication.
                    if (flashSizeProp.Value != null)
                        return Convert.ToInt32(flashSizeProp.Value) * 1024;
                }

                return 0;
            }
        }
        

        /// <summary>
        /// Returns the size of the L2 cache in bytes.
        /// </summary>
        public int L2CacheSize
        {
            get
            {
                ThrowIfNotAccessible();
                // The property is read directly. A null Value converts to 0 and gives 0 bytes, and
                // the same 1024 factor and int range apply as for the flash size.
                return Convert.ToInt32(GetProcessorNode().GetProperty("L2CacheSize").Value) * 1024;
            }
        }

        int IPmDS1006MemoryInfo.L2CacheSize
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> caller = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1006MemoryInfo)this).L2CacheSize);
                    return m_STAInvoker.Call(caller);
                }
                using (new AutomationFlag(true))
                {
                    return L2CacheSize;
                }
            }
        }

        /// <summary>
        /// GlobalRAMSize is not declared here. Only the invoke routing and the automation scope are
        /// added around the inherited value.
        /// </summary>
        int IPmDS1006MemoryInfo.GlobalRAMSize
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> caller = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1006MemoryInfo)this).GlobalRAMSize);
                    return m_STAInvoker.Call(caller);
                }
                using (new AutomationFlag(true))
                {
                    return GlobalRAMSize;
                }
            }
        }

        int IPmDS1006MemoryInfo.FlashEPROMSize
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> caller = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1006MemoryInfo)this).FlashEPROMSize);
                    return m_STAInvoker.Call(caller);
                }
                using (new AutomationFlag(true))
                {
                    return FlashEPROMSize;
                }
            }
        }

        #endregion
    }
}
