using System.Collections;
using System.Collections.Generic;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Automation19;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using System;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Processing unit collection for DS1202 platform
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmPlatformsCollection))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DS1202ProcessingUnitsCollection : TypedAutomationCollection<IProcessingUnit, DS1202ProcessingUnitAutomation>, IPmPlatformsCollection
    {
        /// <summary>
        /// Count of objects in list
        /// </summary>
        int IPmPlatformsCollection.Count
        {
            get
            {
                // If this call is off the automation thread, it re-enters the same explicit member
                // through the invoker, so the work below only ever runs on that thread.
                if (m_STAInvoker.InvokeRequired)
                {
                    // The delegate binds to the interface member, not the base Count, so the
                    // marshalled call passes through this branch again and sets the automation
                    // flag there.
                    STAInvoker.STACallWrapper<int> d = () => ((IPmPlatformsCollection)this).Count;
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    // The flag is held only while the base member runs; disposing it at the end of
                    // the using block clears it even when the call throws.
                    using (AutomationFlag flag = new AutomationFlag())
                    {
                        return Count;
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether an item is part of the collection
        /// </summary>
        /// <param name="Index">Object to be checked</param>
        /// <returns>True if object is part of collection, false otherwise</returns>
        bool IPmPlatformsCollection.Contains(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool, object> d = ((IPmPlatformsCollection)this).Contains;
                // Index is passed as it came in, so a string name, IP address or MAC address
                // reaches Contains unchanged on the automation thread.
                return m_STAInvoker.Call(d, Index);
            }
            else
            {
                using (AutomationFlag flag = new AutomationFlag())
                {
                    return Contains(Index);
                }
            }
        }

        /// <summary>
        /// Provides enumerator for collection
        /// </summary>
        /// <returns>Collection item enumerator</returns>
        IEnumerator IPmPlatformsCollection.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IEnumerator> d = ((IPmPlatformsCollection)this).GetEnumerator;
                // The enumerator is created on the automation thread but returned to the caller;
                // the flag does not cover later MoveNext calls.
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
        /// Provides an item from the collection based on its name, IP address or other persistant identifiers.
        /// </summary>
        /// <param name="Index">Identifier for desired object</param>
        /// <returns>Desired object</returns>
        object IPmPlatformsCollection.Item(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<object, object> d = ((IPmPlatformsCollection)this).Item;
                // A lookup that matches nothing gets whatever the base Item returns or throws for
                // no match; this wrapper adds nothing to that.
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
        private STAInvoker m_STAInvoker;

        /// <summary>
        /// Initializes a new instance of the <see cref="DS1202ProcessingUnitsCollection" /> class.
        /// </summary>
        /// <param name="platformObject">The platform object.</param>
        public DS1202ProcessingUnitsCollection(IPlatformObject platformObject)
            : base()
        {
            // Created before anything else, so the invoker exists before any explicit member can
            // route calls through it.
            m_STAInvoker = new STAInvoker();

            // Fill collection based on information in processing unit list
            IEnumerable<IProcessingUnit> unitList = ((IProcessingUnitOwningPlatform)(platformObject)).ProcessingUnits;

            // Create a new collection from this list
            AddRange(unitList);

            // Each access wraps the unit in a fresh automation object. The lambda reads the
            // hardware root only when the wrapper calls it, not at construction, so the root is
            // looked up at that later time.
            CurrentObjectGetter = (IProcessingUnit tempPu) =>
            {
                return new DS1202ProcessingUnitAutomation(() =>
                {
                    return ((IHardwareTree)tempPu).Root;
                });
            };

            // Check whether a processing unit matches given criteria
            MatchSpecificCriteria = (IProcessingUnit tempPu, object criteria) =>
            {
                // Check if criteria is a string (= name, IP address, MAC address)
                if (criteria.GetType() == typeof(string))
                {
                    // Check whether its the processing unit name
                    if (!string.IsNullOrEmpty((tempPu as ProcessingUnit).PoName))
                    {
                        // Name, IP address and MAC address are tried in that order with
                        // case-insensitive invariant comparison, so "PU1" also matches a unit
                        // named "pu1", and a MAC address given in lower or upper case both match.
                        if ((tempPu as ProcessingUnit).PoName.Equals((string)criteria, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }

                    // Next: IP address of PU
                    if (!string.IsNullOrEmpty(tempPu.IPAddress))
                    {
                        if (tempPu.IPAddress.Equals((string)criteria, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }

                    // Next: MAC address of PU
                    if (!string.IsNullOrEmpty(tempPu.MACAddress))
                    {
                        if (tempPu.MACAddress.Equals((string)criteria, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }
                }

                // Reached for any non-string criteria, such as an integer index, and for a string
                // equal to none of the three fields; empty fields are skipped and never match.
                return false;
            };
        }
    }
}
