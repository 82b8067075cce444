/*
 * Wraps the processing-unit register info collection of a DS1403 for COM automation and limits it
 * to at most one entry. Each explicit interface member first checks the STAInvoker. When
 * InvokeRequired is set, it hands the invoker's Call a delegate that re-enters the same interface
 * member; otherwise it does the work inside an AutomationFlag scope. Add through the interface
 * goes to this class's own Add override, while Count, GetEnumerator and Item go straight to the
 * base collection.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
  using torneTec.Common.Automation;
  using torneTec.PlatformManagement.Automation;
  using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;
  using System.Collections;
  using System.Runtime.InteropServices;

  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [ComDefaultInterface(typeof(IPmProcessingUnitRegisterInfos))]
  [ComVisible(true)]
  public class DS1403PuRegisterInfoCollection : SmartPURegisterInfoCollection, IPmProcessingUnitRegisterInfos
  {
    /// <summary>
    /// One invoker per instance, shared by all the interface members below; each checks its
    /// InvokeRequired before touching the base collection.
    /// </summary>
    private STAInvoker m_STAInvoker = new STAInvoker();

    #region c'tor

    public DS1403PuRegisterInfoCollection(PlatformType platformType) 
      : base(platformType)
    {
    }

    #endregion

    #region IPmProcessingUnitRegisterInfos

    /// <inheritdoc />
    int IPmProcessingUnitRegisterInfos.Count
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<int> del = () => (this as IPmProcessingUnitRegisterInfos).Count;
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
    IPmProcessingUnitRegisterInfo IPmProcessingUnitRegisterInfos.Add()
    {
      if (this.m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfo> del = (this as IPmProcessingUnitRegisterInfos).Add;
        return this.m_STAInvoker.Call(del);
      }
      else
      {
        using (new AutomationFlag(true))
        {
          // Calls the override below, not base.Add, so the single-entry limit also applies to COM
          // callers.
          return this.Add();
        }
      }
    }

    /// <inheritdoc />
    IEnumerator IPmProcessingUnitRegisterInfos.GetEnumerator()
    {
      if (this.m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<IEnumerator> del = (this as IPmProcessingUnitRegisterInfos).GetEnumerator;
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
    IPmProcessingUnitRegisterInfo IPmProcessingUnitRegisterInfos.Item(int Index)
    {
      if (this.m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfo, int> del = (this as IPmProcessingUnitRegisterInfos).Item;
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

    #endregion

    #region SmartPURegisterInfoCollection

    /// <inheritdoc />
    public override IPmProcessingUnitRegisterInfo Add()
    {
      // Only an empty collection accepts a new entry: the first Add returns base.Add's result, and
      // a second Add sees Count 1 and throws the multiple-add COMException.
      if (Count == 0)
      {
        return base.Add();
      }
      else
      {
        throw new COMException(SmartPlatforms.Properties.Resources.COMExceptionMultipleAddNotSupported);
      }
    }

    #endregion
  }
}
