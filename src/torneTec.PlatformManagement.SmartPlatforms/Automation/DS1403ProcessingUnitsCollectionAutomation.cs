/*
 * Presents a platform's processing units to COM clients as a collection of DS1403ProcessingUnit
 * wrappers. The constructor loads the platform's ProcessingUnits into the typed base collection
 * and installs two callbacks. The first builds a wrapper for an item, and the second decides
 * whether an item matches a lookup key. The four explicit IPmPlatformsCollection members dispatch
 * through m_STAInvoker when InvokeRequired is set. Otherwise they call the base members inside an
 * AutomationFlag(true) scope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformManagement.Platforms.Automation
{
  [ComVisible(true)]
  [ComDefaultInterface(typeof (IPmPlatformsCollection))]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  public sealed class DS1403ProcessingUnitsCollectionAutomation : TypedAutomationCollection<IProcessingUnit, DS1403ProcessingUnit>, IPmPlatformsCollection
  {
    private STAInvoker m_STAInvoker = new STAInvoker();

    int IPmPlatformsCollection.Count
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<int>(new STAInvoker.STACallWrapper<int>(() => ((IPmPlatformsCollection) this).Count));
        int count;
        using (new AutomationFlag(true))
          count = this.Count;
        return count;
      }
    }

    bool IPmPlatformsCollection.Contains(object Index)
    {
      if (this.m_STAInvoker.InvokeRequired)
        return this.m_STAInvoker.Call<bool, object>(new STAInvoker.STACallWrapper<bool, object>(((IPmPlatformsCollection) this).Contains), Index);
      bool flag;
      using (new AutomationFlag(true))
        flag = this.Contains(Index);
      return flag;
    }

    IEnumerator IPmPlatformsCollection.GetEnumerator()
    {
      if (this.m_STAInvoker.InvokeRequired)
        return this.m_STAInvoker.Call<IEnumerator>(new STAInvoker.STACallWrapper<IEnumerator>(((IPmPlatformsCollection) this).GetEnumerator));
      IEnumerator enumerator;
      using (new AutomationFlag(true))
        enumerator = this.GetEnumerator();
      return enumerator;
    }

    object IPmPlatformsCollection.Item(object Index)
    {
      // Index is passed unchanged to the base Item. String keys are resolved by the
      // MatchSpecificCriteria callback set in the constructor.
      if (this.m_STAInvoker.InvokeRequired)
        return this.m_STAInvoker.Call<object, object>(new STAInvoker.STACallWrapper<object, object>(((IPmPlatformsCollection) this).Item), Index);
      object obj;
      using (new AutomationFlag(true))
        obj = this.Item(Index);
      return obj;
    }

    public DS1403ProcessingUnitsCollectionAutomation(IPlatformObject platformObject)
    {
      // The cast requires platformObject to implement IProcessingUnitOwningPlatform. The units are
      // added from its ProcessingUnits at construction time.
      IEnumerable<IProcessingUnit> processingUnits = (IEnumerable<IProcessingUnit>) ((IProcessingUnitOwningPlatform) platformObject).ProcessingUnits;
      this.AddRange(processingUnits);
      // Each wrapper gets a getter that reads puItem's Root on every call instead of a node
      // captured now. A new wrapper is created each time this callback runs.
      this.CurrentObjectGetter = (Func<IProcessingUnit, DS1403ProcessingUnit>) (puItem => new DS1403ProcessingUnit((Func<torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareNode>) (() => ((IHardwareTree) puItem).Root)));
      this.MatchSpecificCriteria = (Func<IProcessingUnit, object, bool>) ((puItem, criteria) =>
      {
        // Only a key whose runtime type is string is compared, so this callback returns false for
        // any other key.
        if (((object) criteria).GetType() == typeof (string))
        {
          // Tried in the order PoName, MACAddress, IPAddress, each ignoring case and skipping
          // empty values. For example, the key "pu_a" matches a unit whose PoName is "PU_A". A key
          // equal to a unit's IP address matches through the third test even when the name
          // differs.
          if (!string.IsNullOrEmpty((puItem as ProcessingUnit).PoName) && (puItem as ProcessingUnit).PoName.Equals((string) criteria, StringComparison.InvariantCultureIgnoreCase))
            return true;
          if (!string.IsNullOrEmpty(puItem.MACAddress) && puItem.MACAddress.Equals((string) criteria, StringComparison.InvariantCultureIgnoreCase))
            return true;
          if (!string.IsNullOrEmpty(puItem.IPAddress) && puItem.IPAddress.Equals((string) criteria, StringComparison.InvariantCultureIgnoreCase))
            return true;
        }
        return false;
      });
    }
  }
}
