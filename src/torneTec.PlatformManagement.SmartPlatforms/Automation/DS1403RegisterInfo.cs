/*
 * Describes how a DS1403 platform is registered and exposes that description to COM. The
 * constructor builds a DS1403PuRegisterInfoCollection that admits at most one processing-unit
 * entry. That same object serves as RegistrationInfos for automation and as Children for the
 * platform tree. Create passes the feature manager on to the collection before the base creation
 * runs, and the Name setter uses the feature manager to check custom names. COM-facing explicit
 * members go through the STAInvoker or an AutomationFlag scope and then delegate to the public
 * members below.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
  using System.Collections.Generic;
  using System.Runtime.InteropServices;

  using torneTec.Common.Automation;
  using torneTec.PlatformManagement.Automation;
  using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;
  using torneTec.InterfaceDefinitions.PlatformManagement;
  using torneTec.PlatformManagement.Foundation.Utils;

  /// <summary>
  /// Register info for a DS1403 target system.
  /// Use this class to define and to specify configuration data you want to operate on.
  /// </summary>
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [ComDefaultInterface(typeof(IPmDS1403RegistrationInfo))]
  [ComVisible(true)]
  public class DS1403RegisterInfo : RegisterInfoBase, IPmDS1403RegistrationInfo
  {
    /// <summary>
    /// Created once in the constructor and never replaced; RegistrationInfos and Children both
    /// return this instance.
    /// </summary>
    private SmartPURegisterInfoCollection registerInfos;

    private STAInvoker m_STAInvoker = new STAInvoker();

    #region c'tor

    /// <summary>
    /// Initializes a new instance of the <see cref="DS1403RegisterInfo" /> class.
    /// </summary>
    public DS1403RegisterInfo()
    {
      registerInfos = new DS1403PuRegisterInfoCollection(torneTec.PlatformManagement.Automation.PlatformType.DS1403);
      
      // Resets the inherited registration state so a new DS1403 entry starts with port 0, an empty
      // processor name and no configuration entries.
      this.PortAddress = 0;
      this.m_ProcessorName = string.Empty;
      ((IDictionary<string, object>)this.Configuration).Clear();
    }

    #endregion

    #region COM Visible

    #region IPmDS1403RegistrationInfo

    /// <inheritdoc />
    string IPmDS1403RegistrationInfo.Name
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<string> del = () => (this as IPmDS1403RegistrationInfo).Name;
          return this.m_STAInvoker.Call(del);
        }
        else
        {
          using (new AutomationFlag(true))
          {
            return this.Name;
          }
        }
      }

      set
      {
        if (this.m_STAInvoker.InvokeRequired)
        {
          // The setter form of the invoker takes the new value as a parameter, so value is passed
          // through Call rather than captured by the lambda.
          STAInvoker.STACallWrapperVoid<string> del = (newValue) => (this as IPmDS1403RegistrationInfo).Name = newValue;
          this.m_STAInvoker.Call<string>(del, value);
        }
        else
        {
          using (new AutomationFlag(true))
          {
            // Assigns through the overridden Name, so COM writes undergo the same custom-name
            // validation as direct ones.
            this.Name = value;
          }
        }
      }
    }

    /// <inheritdoc />
    IPmProcessingUnitRegisterInfos IPmDS1403RegistrationInfo.RegistrationInfos
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfos> del = () => (this as IPmDS1403RegistrationInfo).RegistrationInfos;
          return this.m_STAInvoker.Call(del);
        }
        else
        {
          using (new AutomationFlag(true))
          {
            return this.RegistrationInfos;
          }
        }
      }
    }

    /// <inheritdoc />
    PlatformType IPmDS1403RegistrationInfo.Type
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<PlatformType> del = () => (this as IPmDS1403RegistrationInfo).Type;
          return this.m_STAInvoker.Call(del);
        }
        else
        {
          using (new AutomationFlag(true))
          {
            return this.Type;
          }
        }
      }
    }

    #endregion

    #region IPmPlatformRegisterInfo

    /// <inheritdoc />
    [ComVisible(false)]
    public override PlatformType Type
    {
      // Constant for every instance; the COM-visible Type on the explicit interface returns this
      // value.
      get { return torneTec.PlatformManagement.Automation.PlatformType.DS1403; }
    }

    /// <inheritdoc />
    public IPmProcessingUnitRegisterInfos RegistrationInfos
    {
      // Returned as the interface type; calls through it reach DS1403PuRegisterInfoCollection's
      // explicit members because that class re-implements IPmProcessingUnitRegisterInfos.
      get { return this.registerInfos; }
    }

    #endregion

    #endregion

    #region IPmHardwareRegistrationInfo

    /// <inheritdoc />
    [ComVisible(false)]
    public override IEnumerable<IPlatformRegisterInfo> Children
    {
      get
      {
        return this.registerInfos;
      }
    }

    /// <inheritdoc />
    [ComVisible(false)]
    public override InterfaceConnectionType ConnectionType
    {
      get { return InterfaceConnectionType.Net; }
    }

    /// <inheritdoc />
    public override InterfaceConnectionType ConnectionTypeInternal
    {
      get { return InterfaceConnectionType.Net; }
    }

    #endregion

    /// <inheritdoc />
    public override bool Create(object featureManager, object configuration)
    {
      // Set before base.Create, so the collection already holds the feature manager while creation
      // runs; an argument that is not an IFeatureManager leaves it null.
      this.registerInfos.FeatureManager = featureManager as IFeatureManager;
      return base.Create(featureManager, configuration);
    }

    #region RegisterInfoBase

    /// <inheritdoc />
    public override string Name
    {
      get
      {
        return base.Name;
      }

      set
      {
        // Null or empty names skip validation and are stored as given, which lets the name be
        // cleared.
        if (string.IsNullOrEmpty(value))
        {
          base.Name = value;
          return;
        }

        // Validation reports its reasons as flags; when it fails, they pick the message of the
        // COMException below.
        PropertyValidationError validationError = PropertyValidationError.Undefined;
        if (PlatformRegisterInfoValidator.IsValidCustomName(value, this.FeatureManager, out validationError))
        {
          // use the setter of the base class
          base.Name = value;
        }
        else if (validationError == PropertyValidationError.Undefined)
        {
          throw new COMException(PlatformObjects.Properties.Resources.MessageCustomNameInvalid);
        }
        else if ((validationError & PropertyValidationError.NullOrEmpty) == PropertyValidationError.NullOrEmpty)
        {
          throw new COMException(PlatformObjects.Properties.Resources.MessageCustomNameLengthInvalid);
        }
        else if ((validationError & PropertyValidationError.InUse) == PropertyValidationError.InUse)
        {
          throw new COMException(PlatformObjects.Properties.Resources.MessageCustomNameAlreadyInUse);
        }
        else if ((validationError & PropertyValidationError.InvalidSyntax) == PropertyValidationError.InvalidSyntax)
        {
          throw new COMException(PlatformObjects.Properties.Resources.MessageCustomNameSytaxInvalid);
        }
      }
    }
    #endregion
  }
}
