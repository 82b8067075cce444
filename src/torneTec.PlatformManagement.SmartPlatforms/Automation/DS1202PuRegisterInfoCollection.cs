using System;
using System.Collections;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;
using torneTec.PlatformManagement.SmartPlatforms.Properties;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Processing unit register info collection for DS1202 platform
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmProcessingUnitRegisterInfos))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DS1202PuRegisterInfoCollection : SmartPURegisterInfoCollection, IPmProcessingUnitRegisterInfos
    {
        /// <summary>
        /// Count of objects in list
        /// </summary>
        int IPmProcessingUnitRegisterInfos.Count
        {
            get
            {
                // Same routing as the other members: off the automation thread, the call re-enters
                // this interface member through the invoker.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> d = () => ((IPmProcessingUnitRegisterInfos)this).Count;
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag())
                    {
                        return Count;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new processing unit register info to the collection
        /// </summary>
        /// <returns>Newly added processing unit register info</returns>
        IPmProcessingUnitRegisterInfo IPmProcessingUnitRegisterInfos.Add()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Binding to the interface member means the marshalled call still goes through the
                // override below, so the single-unit limit holds for COM callers too.
                STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfo> d = ((IPmProcessingUnitRegisterInfos)this).Add;
                return m_STAInvoker.Call(d);
            }
            else
            {
                using (AutomationFlag flag = new AutomationFlag())
                {
                    return Add();
                }
            }
        }

        /// <summary>
        /// Provides enumerator for collection
        /// </summary>
        /// <returns>Collection item enumerator</returns>
        IEnumerator IPmProcessingUnitRegisterInfos.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IEnumerator> d = ((IPmProcessingUnitRegisterInfos)this).GetEnumerator;
                return m_STAInvoker.Call(d);
            }
            else
            {
                using (AutomationFlag flag = new AutomationFlag())
                {
                    return GetEnumerator();
                }
            }
        }

        /// <summary>
        /// Provides item with a specific index from the collection
        /// </summary>
        /// <param name="Index">Index of item to be provided</param>
        /// <returns>Desired item</returns>
        IPmProcessingUnitRegisterInfo IPmProcessingUnitRegisterInfos.Item(int Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfo, int> d = ((IPmProcessingUnitRegisterInfos)this).Item;
                // Index is an int here, unlike the platform collection, which looks items up by
                // identifier.
                return m_STAInvoker.Call(d, Index);
            }
            else
            {
                using (AutomationFlag flag = new AutomationFlag())
                {
                    return Item(Index);
                }
            }
        }

        /// <summary>
        /// STA Invoker for calls to automation methods
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DS1202PuRegisterInfoCollection"/> class.
        /// </summary>
        /// <param name="platformType">Type of platform.</param>
        public DS1202PuRegisterInfoCollection(PlatformType platformType) : base(platformType)
        {
        }

        /// <summary>
        /// Adds the specified processing unit register info. Only one processing unit is supported
        /// </summary>
        /// <returns>New processing unit register info</returns>
        public override IPmProcessingUnitRegisterInfo Add()
        {
            // Only one processing unit register info is allowed: the first Add succeeds, and every
            // later one throws while the collection is not empty.
            if (Count == 0)
            {
                return base.Add();
            }
            else
            {
                // A COMException carries the message to automation clients as a failed call
                // instead of adding a second entry.
                throw new COMException(Resources.COMExceptionMultipleAddNotSupported);
            }
        }
    }
}
