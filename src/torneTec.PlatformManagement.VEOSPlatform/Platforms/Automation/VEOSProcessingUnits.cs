using System;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using System.Collections.Generic;
using nsCommonDSTypes = CmnDSTypes;
using torneTec.Common.Automation;

namespace torneTec.PlatformManagement.Platforms.Automation
{

    /// <summary>
    /// COM collection of the platform's processing units; the nodes are captured once at
    /// construction, and items are wrapped in VEOSProcessingUnit when accessed.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmPlatformsCollection))]
    public class VEOSProcessingUnits : TypedAutomationCollection<IHardwareNode, IPmVEOSProcessingUnit>, IPmPlatformsCollection
    {
        private STAInvoker m_STAInvoker;

        /// <summary>
        ///  Initializes a new instance of the <see cref="VEOSProcessingUnits"/> class.
        /// </summary>
        /// <param name="ownerPlatform">The platform to collect the processing units from.</param>
        public VEOSProcessingUnits(IPlatformObject ownerPlatform)
        {
            m_STAInvoker = new STAInvoker();
            List<IHardwareNode> list = new List<IHardwareNode>();
            // Every node of type "ProcessingUnit" in the tree is collected, in the order FindNodes
            // returns them; the owner must implement IHardwareTree or the cast throws.
            foreach (IHardwareNode puNode in ((IHardwareTree)ownerPlatform).FindNodes(delegate (IHardwareNode x) { return x.HardwareType == "ProcessingUnit"; }))
            {
                list.Add(puNode);
            }
            base.AddRange(list);
            // The getter creates a new VEOSProcessingUnit wrapper for each access, so repeated
            // reads of the same index give distinct objects.
            base.CurrentObjectGetter = delegate (IHardwareNode puNode) { return new VEOSProcessingUnit(puNode); };
        }

        #region IPmPlatformsCollection members

        /// <summary>
        /// Gets the number of processing units.
        /// The starting index is <b>1</b>.
        /// </summary>
        int IPmPlatformsCollection.Count
        {
            get
            {
                // The count reflects the snapshot taken at construction; processing units added
                // later are not counted until a new collection is built.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> intCall = () => ((IPmPlatformsCollection)this).Count;
                    return m_STAInvoker.Call(intCall);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return base.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// Enumerator that iterates through the collection
        /// </returns>
        System.Collections.IEnumerator IPmPlatformsCollection.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<System.Collections.IEnumerator> enumCall = () => ((IPmPlatformsCollection)this).GetEnumerator();
                return m_STAInvoker.Call(enumCall);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return base.GetEnumerator();
                }
            }
        }

        /// <summary>
        /// Gets the processing unit platform that matches the specified index.
        /// </summary>
        /// <param name="Index">Name or index of the requested processing unit</param>
        /// <returns>
        /// The requested processing unit
        /// </returns>
        object IPmPlatformsCollection.Item(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The index, which may be a name or a number, is passed through to the automation
                // thread unchanged; its interpretation is left to the base collection.
                STAInvoker.STACallWrapper<object, object> objectCall = index => ((IPmPlatformsCollection)this).Item(index);
                return m_STAInvoker.Call(objectCall, Index);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return base.Item(Index);
                }
            }
        }

        /// <summary>
        /// Returns whether the specified processing unit exists in the collection.
        /// </summary>
        /// <param name="Index">Name or index of the requested processing unit</param>
        /// <returns>
        /// True if the specified processing unit exists within the collection, otherwise false
        /// </returns>
        bool IPmPlatformsCollection.Contains(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool, object> boolCall = index => ((IPmPlatformsCollection)this).Contains(index);
                return m_STAInvoker.Call(boolCall, Index);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return base.Contains(Index);
                }
            }
        }
        #endregion
    }
}
