/*
 * Presents a set of hardware nodes to COM as a collection of Ethernet adapters. The constructor
 * gives the base collection two callbacks. One wraps each node in an EthernetAdapter whose getter
 * always returns that node. The other decides whether a node matches a lookup criterion by name or
 * by MAC address. The explicit interface members route through the STAInvoker when InvokeRequired
 * is set and otherwise call the base collection inside an AutomationFlag scope.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
  using torneTec.Common.Automation;
  using torneTec.PlatformManagement.Automation;
  using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
  using torneTec.PlatformManagement.Foundation;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Collection of existing Ethernet adapters.
  /// </summary>
  [ComDefaultInterface(typeof(IPmEthernetAdapters))]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [ComVisible(true)]
  public sealed class EthernetAdapters : TypedAutomationCollection<IHardwareNode, IPmEthernetAdapter>, IPmEthernetAdapters
  {
    private STAInvoker m_STAInvoker;

    /// <summary>
    /// Initializes a new instance of the <see cref="EthernetAdapters"/> class.
    /// </summary>
    /// <param name="items">Enumerable hardware nodes.</param>
    public EthernetAdapters(IEnumerable<IHardwareNode> items)
      : base(items)
    {
      this.m_STAInvoker = new STAInvoker();

      this.CurrentObjectGetter = (node) =>
      {
        // The lambda captures the node, so each adapter keeps reading the same hardware node.
        return new EthernetAdapter(() => { return node; });
      };

      this.MatchSpecificCriteria = (node, criteria) =>
      {
        // Check if fits NAME or MACADRESS
        if (criteria.GetType() == typeof(string))
        {
          // Check if fits NAME
          if (!string.IsNullOrEmpty(node.Name) && node.Name.Equals((string)criteria, StringComparison.InvariantCulture))
          {
            return true;
          }

          // If not try to find by MAC address
          var mac = string.Empty;
          {
            IHardwareProperty prop = node.GetProperty("MACAddress");
            if (prop != null)
            {
              mac = prop.Value as string;
            }
          }

          if (mac != null && mac.Equals((string)criteria, StringComparison.InvariantCulture))
          {
            return true;
          }
        }

        return false;
      };
    }

    /// <inheritdoc />
    [ComVisible(false)]
    int IPmEthernetAdapters.Count
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
        {
          // A property getter has no method group to hand over, so a lambda re-reads the interface
          // property instead.
          STAInvoker.STACallWrapper<int> del = () => (this as IPmEthernetAdapters).Count;
          return this.m_STAInvoker.Call(del);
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

    /// <inheritdoc />
    bool IPmEthernetAdapters.Contains(object Index)
    {
      if (this.m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<bool, object> del = (this as IPmEthernetAdapters).Contains;
        // Index is handed on unchanged, either to the invoker or to the base Contains.
        return this.m_STAInvoker.Call(del, Index);
      }
      else
      {
        using (new AutomationFlag(true))
        {
          return base.Contains(Index);
        }
      }
    }

    /// <inheritdoc />
    [ComVisible(false)]
    IEnumerator IPmEthernetAdapters.GetEnumerator()
    {
      if (this.m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<IEnumerator> del = (this as IPmEthernetAdapters).GetEnumerator;
        return this.m_STAInvoker.Call(del);
      }
      else
      {
        using (new AutomationFlag(true))
        {
          return base.GetEnumerator();
        }
      }
    }

    /// <inheritdoc />
    IPmEthernetAdapter IPmEthernetAdapters.Item(object Index)
    {
      if (this.m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<IPmEthernetAdapter, object> del = (this as IPmEthernetAdapters).Item;
        // As with Contains, the object index goes unchanged to the invoker or to base.Item.
        return this.m_STAInvoker.Call(del, Index);
      }
      else
      {
        using (new AutomationFlag(true))
        {
          return base.Item(Index);
        }
      }
    }
  }
}
