/*
 * Reports the software state of a DS1403 through COM, reading values from a hardware node fetched
 * on demand through the getter handed to the base class. Only FirmwareVersion returns data. Its
 * COM-visible explicit member routes through the STAInvoker or an AutomationFlag scope to the
 * public property, which reads the node's FirmwareVersion property. The other version and
 * update-date properties are hidden from COM. After the base accessibility check, each of them
 * throws a COMException saying it is no longer supported.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
  using torneTec.Common.Automation;
  using torneTec.PlatformManagement.Automation;
  using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Information about the software of a specific DS1403 (s. <see cref="IPmProcessingUnit"/>).
  /// </summary>
  /// <remarks>
  /// This object describes the software configuration with which the respective DS1403
  /// (s. <see cref="IPmProcessingUnit"/>) is currently running.
  /// </remarks>
  [ComDefaultInterface(typeof(IPmDS1403SoftwareInformation))]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [ComVisible(true)]
  public sealed class DS1403Software : AccessibleHwNodeAutomationBase, IPmDS1403SoftwareInformation
  {
    private STAInvoker m_STAInvoker = new STAInvoker();

    /// <summary>
    /// Initializes a new instance of the <see cref="DS1403Software" /> class.
    /// </summary>
    /// <param name="hwNodeGetter">Hardware node provider.</param>
    public DS1403Software(Func<IHardwareNode> hwNodeGetter)
      : base(hwNodeGetter)
    {
    }

    /// <inheritdoc />
    string IPmDS1403SoftwareInformation.FirmwareVersion
    {
      get
      {
        // When InvokeRequired is set, the invoker's Call re-enters this same explicit getter;
        // otherwise the public FirmwareVersion is read under an AutomationFlag.
        if (this.m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<string> del = () => (this as IPmDS1403SoftwareInformation).FirmwareVersion;
          return this.m_STAInvoker.Call(del);
        }
        else
        {
          using (new AutomationFlag(true))
          {
            return this.FirmwareVersion;
          }
        }
      }
    }

    /// <inheritdoc />
    [ComVisible(false)]
    public string BIOSVersion
    {
      get 
      {
        // The accessibility check comes first, so any exception it raises takes precedence over
        // the unsupported-property message.
        base.ThrowIfNotAccessible();

        throw new COMException(
          string.Format(PlatformObjects.Properties.Resources.COMExceptionNoLongerSupported));
      }
    }

    /// <inheritdoc />
    [ComVisible(false)]
    public string FPGACoreVersion
    {
      get 
      {
        base.ThrowIfNotAccessible();

        throw new COMException(
          string.Format(PlatformObjects.Properties.Resources.COMExceptionNoLongerSupported));
      }
    }

    /// <inheritdoc />
    [ComVisible(false)]
    public string FPGAVersion
    {
      get 
      {
        base.ThrowIfNotAccessible();

        throw new COMException(
          string.Format(PlatformObjects.Properties.Resources.COMExceptionNoLongerSupported));
      }
    }

    /// <inheritdoc />
    public string FirmwareVersion
    {
      get
      {
        base.ThrowIfNotAccessible();

        // Stays empty when no node is available or the node has no FirmwareVersion property.
        var returnValue = string.Empty;
        if (this.hwNodeGetter.Invoke() != null)
        {
          // The getter is invoked again here rather than reusing the result of the null check
          // above.
          IHardwareProperty prop = ((IHardwareNode)this.hwNodeGetter.Invoke()).GetProperty("FirmwareVersion");
          if (prop != null)
          {
            // A property value that is not a string yields null rather than an empty string.
            returnValue = prop.Value as string;
          }
        }

        return returnValue;
      }
    }

    /// <inheritdoc />
    [ComVisible(false)]
    public string LastFPGAUpdate
    {
      get
      {
        base.ThrowIfNotAccessible();

        throw new COMException(
          string.Format(PlatformObjects.Properties.Resources.COMExceptionNoLongerSupported));
      }
    }

    /// <inheritdoc />
    [ComVisible(false)]
    public string LastFirmwareUpdate
    {
      get 
      {
        base.ThrowIfNotAccessible();

        throw new COMException(
          string.Format(PlatformObjects.Properties.Resources.COMExceptionNoLongerSupported));
      }
    }
  }
}
