/*
 * Builds a COM-visible collection of the processing units of a platform object. The constructor
 * fills the base typed collection from the platform's ProcessingUnits and then sets two delegates
 * on it: one wraps a unit in a SCALEXIOProcessingUnit, the other tests a unit against a lookup
 * key. The explicit IPmPlatformsCollection members marshal through their own STAInvoker when
 * needed and otherwise defer to the base collection inside an AutomationFlag scope.
 */
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Represents a SCALEXIO ProcessingUnit in order to allow the automation clients to manage the ProcessingUnit.
    /// </summary>
    [ComVisible(true), ComDefaultInterface(typeof(IPmPlatformsCollection)), ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class SCALEXIOProcessingUnitsCollectionAutomation : TypedAutomationCollection<IProcessingUnit, SCALEXIOProcessingUnit>, IPmPlatformsCollection
    {
        /// <summary>
        /// Per-collection invoker that decides whether each interface call must be marshalled and
        /// runs it when it must.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public SCALEXIOProcessingUnitsCollectionAutomation(IPlatformObject platformObject)
        {

            // The platform's processing units are read once, here, when the collection is built.
            var processingUnits = (platformObject as IProcessingUnitOwningPlatform).ProcessingUnits;
            AddRange(processingUnits);

            CurrentObjectGetter = (puItem) =>
            {
                // The root is fetched through a lambda, so each time the wrapper calls it, it
                // reads the unit's current hardware tree root.
                return new SCALEXIOProcessingUnit(() => { return ((IHardwareTree)puItem).Root; });
            };
            
            MatchSpecificCriteria = (puItem, criteria) =>
            {
                // Only an exact string type is matched; any other key type falls through to false.
                // Name, MAC address and IP address are tried in that order, empty fields are
                // skipped, and case is ignored, so a key "pu1" matches a unit named "PU1".
                if (criteria.GetType() == typeof(string))
                {
                    if (!(string.IsNullOrEmpty((puItem as ProcessingUnit).PoName)) &&
                        (puItem as ProcessingUnit).PoName.Equals((string)criteria, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                    if (!(string.IsNullOrEmpty(puItem.MACAddress)) &&
                        puItem.MACAddress.Equals((string)criteria, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                    if (!(string.IsNullOrEmpty(puItem.IPAddress)) &&
                        puItem.IPAddress.Equals((string)criteria, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            };
        }

        int IPmPlatformsCollection.Count
        {
            get
            {
                // Same marshalling pattern as the platform class: re-enter through the interface
                // when the invoker requires it, else read the base count under the flag.
                if (m_STAInvoker.InvokeRequired)
                {
                    var method = new STAInvoker.STACallWrapper<int>(() => ((IPmPlatformsCollection)this).Count);
                    return m_STAInvoker.Call<int>(method);
                }
                using (AutomationFlag af = new AutomationFlag(true))
                {
                    return base.Count;
                }

            }

        }

        bool IPmPlatformsCollection.Contains(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                var method = new STAInvoker.STACallWrapper<bool, object>(index => ((IPmPlatformsCollection)this).Contains(index));
                return m_STAInvoker.Call<bool, object>(method, Index);
            }
            using (AutomationFlag af = new AutomationFlag(true))
            {
                // Contains and Item take an untyped key and leave the lookup to the base
                // collection.
                return base.Contains(Index);
            }
        }

        IEnumerator IPmPlatformsCollection.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                var method = new STAInvoker.STACallWrapper<IEnumerator>(() => ((IPmPlatformsCollection)this).GetEnumerator());
                return m_STAInvoker.Call<IEnumerator>(method);
            }
            using (AutomationFlag af = new AutomationFlag(true))
            {
                return base.GetEnumerator();
            }

        }

        object IPmPlatformsCollection.Item(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                var method = new STAInvoker.STACallWrapper<object, object>(index => ((IPmPlatformsCollection)this).Item(index));
                return m_STAInvoker.Call<object, object>(method, Index);
            }
            using (AutomationFlag af = new AutomationFlag(true))
            {
                return base.Item(Index);
            }

        }
    }
}
