using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.PlatformManagement.Foundation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformManagement.Platforms.Automation
{
#if NF_AUTOMATION || AUTOMATION_METADATA_GENERATION
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmPlatformsCollection))]
#endif
    public sealed class DS1007ProcessingUnitsCollectionAutomation : TypedAutomationCollection<IProcessingUnit, DS1007ProcessingUnit>, IPmPlatformsCollection, IDisposable
    {
        #region Private Members
        private STAInvoker m_STAInvoker;
        #endregion
        #region IPmPlatformsCollection
        int IPmPlatformsCollection.Count
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> staCall = new STAInvoker.STACallWrapper<int>(() => ((IPmPlatformsCollection)this).Count);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return base.Count;
            }
        }


        bool IPmPlatformsCollection.Contains(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool, object> staCall = new STAInvoker.STACallWrapper<bool, object>(((IPmPlatformsCollection)this).Contains);
                return m_STAInvoker.Call(staCall, Index);
            }
            using (new AutomationFlag(true)) return base.Contains(Index);
        }

        IEnumerator IPmPlatformsCollection.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IEnumerator> staCall = new STAInvoker.STACallWrapper<IEnumerator>(((IPmPlatformsCollection)this).GetEnumerator);
                return m_STAInvoker.Call(staCall);
            }
            using (new AutomationFlag(true)) return base.GetEnumerator();
        }

        object IPmPlatformsCollection.Item(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<object, object> staCall = new STAInvoker.STACallWrapper<object, object>(((IPmPlatformsCollection)this).Item);
                return m_STAInvoker.Call(staCall, Index);
            }
            using (new AutomationFlag(true)) return base.Item(Index);
        }
        #endregion
        #region constructor/destructor
        public DS1007ProcessingUnitsCollectionAutomation(IPlatformObject platformObject)
        {
            m_STAInvoker = new STAInvoker();
            IEnumerable<IProcessingUnit> pus = (platformObject as IProcessingUnitOwningPlatform).ProcessingUnits;
            base.AddRange(pus);
            base.CurrentObjectGetter = (IProcessingUnit tempPu) => new DS1007ProcessingUnit(() => tempPu.Root);
            base.MatchSpecificCriteria = delegate (IProcessingUnit tempPu, object criteria)
            {
                if (criteria.GetType() == typeof(string))
                {
                    string strCriteria = (string)criteria;
                    if (string.IsNullOrEmpty((tempPu as ProcessingUnit).PoName) == false && (tempPu as ProcessingUnit).PoName.Equals(strCriteria, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                    if (string.IsNullOrEmpty(tempPu.IPAddress) == false && tempPu.IPAddress.Equals(strCriteria, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                    if (string.IsNullOrEmpty(tempPu.MACAddress) == false && tempPu.MACAddress.Equals(strCriteria, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            };
        }
        #endregion

        #region IDisposable members

        public void Dispose()
        {
        }
        #endregion
    }
}
