using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;

using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.Common.Automation;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Collection of EthernetSwitches
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmEthernetSwitches))]
    public sealed class EthernetSwitches :
        TypedAutomationCollection<IHardwareNode, IPmEthernetSwitch>,
        IPmEthernetSwitches
    {
        /// <summary>
        /// STAInvoker for STA invoke calls
        /// </summary>
        private STAInvoker m_STAInvoker;

        /// <summary>
        /// Get the Number of elements in the collection
        /// </summary>
        /// <value>Number of elements in the collecton</value>
        /// <remarks>Number of elements in the collecton.</remarks>
        int IPmEthernetSwitches.Count
        {
            get
            {
                // COM calls from other threads are marshalled to the STA thread by re-entering
                // this member there.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> staCallWrapper = new STAInvoker.STACallWrapper<int>(() => ((IPmEthernetSwitches)this).Count);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                using (new AutomationFlag(true))
                    return base.Count;
            }
        }

        /// <summary>
        /// Check if a specified element is part of the collection.
        /// </summary>
        /// <param name="Index">Index of the item to get. </param>
        /// <returns>True is the element is contained in the collection, false otherwise.</returns>
        /// <remarks>Check if a specified element is contained in the collection.</remarks>
        bool IPmEthernetSwitches.Contains(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The interface method itself is passed as the delegate, so the STA thread runs
                // this same method and then takes the direct branch.
                STAInvoker.STACallWrapper<bool, object> staCallWrapper = new STAInvoker.STACallWrapper<bool, object>(((IPmEthernetSwitches)this).Contains);
                return m_STAInvoker.Call(staCallWrapper, Index);
            }
            using (new AutomationFlag(true))
                return base.Contains(Index);
        }

        /// <summary>
        /// Enumerator to enumerate through all elements of the collection.
        /// </summary>
        /// <returns>Enumerator to enumerate through all elements.</returns>
        /// <remarks> Enumerator to enumerate through all elements.</remarks>
        System.Collections.IEnumerator IPmEthernetSwitches.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<System.Collections.IEnumerator> staCallWrapper = new STAInvoker.STACallWrapper<System.Collections.IEnumerator>(((IPmEthernetSwitches)this).GetEnumerator);
                return m_STAInvoker.Call(staCallWrapper);
            }
            using (new AutomationFlag(true))
                return base.GetEnumerator();
        }

        /// <summary>
        /// Gets an element of the collection.
        /// </summary>
        /// <returns>PMEthernetSwitch entry in the collection with given index.</returns>
        /// <remarks> Gets an element of the collection.</remarks>
        IPmEthernetSwitch IPmEthernetSwitches.Item(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IPmEthernetSwitch, object> staCallWrapper = new STAInvoker.STACallWrapper<IPmEthernetSwitch, object>(((IPmEthernetSwitches)this).Item);
                return m_STAInvoker.Call(staCallWrapper, Index);
            }
            using (new AutomationFlag(true))
                return base.Item(Index);
        }

        public EthernetSwitches(System.Collections.Generic.IEnumerable<IHardwareNode> items)
            : base(items)
        {
            m_STAInvoker = new STAInvoker();
            // Each node is captured in its own closure, so every wrapper is tied to the node it
            // was made for.
            CurrentObjectGetter = (IHardwareNode node) => { return new EthernetSwitch(() => { return node; }); };
            this.MatchSpecificCriteria = (node, criteria) =>
            {
                // A name matches only when criteria is exactly a string and equals the node's
                // non-empty name with case-sensitive invariant comparison; any other criteria type
                // never matches here.
                if (criteria.GetType() == typeof(string) && !String.IsNullOrEmpty(node.Name) && node.Name.Equals((string)criteria, StringComparison.InvariantCulture))
                {
                    return true;
                }
                return false;
            };
        }
    } // class EthernetSwitches
} // namespace torneTec.PlatformManagement.Platforms.Automation
