/*
 * Exposes a multiprocessor platform's register info and a collection of multiprocessor platforms
 * through COM automation. Each explicit interface member first asks its STAInvoker whether the
 * call must be moved to another thread. If so, it wraps a call to the same interface member in a
 * delegate and runs it there, where the check takes the other branch. Otherwise it does the work
 * inside an AutomationFlag(true) scope and forwards to the public or base member. The register
 * info holds child register infos of one member platform type, chosen by the first Add, and pushes
 * its connection type and net client down to every child.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.MessageHandler;
using torneTec.PlatformManagement.PHSPlatforms.Properties;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.Platforms;
using torneTec.PlatformManagement.PlatformObjectFactory;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;
using torneTec.PlatformManagement.PlatformObjects.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
  /// <summary>
  /// This component implements the automation part of the associated platform.
  /// </summary>
  [ComVisible(true), ComDefaultInterface(typeof(IPmMultiprocessorRegisterInfo)), ClassInterface(ClassInterfaceType.AutoDispatch)]
  public class MPPlatformRegisterInfo : torneTec.PlatformManagement.PlatformObjects.RegisterInfo.RegisterInfoBase, torneTec.PlatformManagement.Automation.IPmMultiprocessorRegisterInfo
  {
    #region Private members
    /// <summary>
    /// Child register infos; created in Create, so Add, RegisterInfos and Children all depend on
    /// Create having run first.
    /// </summary>
    private RegisterInfoCollection m_RegisterInfos;
    #endregion

    #region IPmMultiprocessorRegisterInfo_DAF Members
    /// <summary>
    /// Decides per call whether the interface members of this instance must be marshaled before
    /// they run.
    /// </summary>
    private STAInvoker m_STAInvoker = new STAInvoker();

    /// <summary>
    /// Same pattern as every interface member below: the wrapped lambda re-enters this interface
    /// getter on the invoker's thread, and there InvokeRequired is false, so it reaches the
    /// AutomationFlag branch and returns the override of Type.
    /// </summary>
    torneTec.PlatformManagement.Automation.PlatformType IPmMultiprocessorRegisterInfo.Type
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.PlatformType> cd = new STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.PlatformType>(() => ((IPmMultiprocessorRegisterInfo)this).Type);
          return m_STAInvoker.Call<torneTec.PlatformManagement.Automation.PlatformType>(cd);
        }
        else using (new AutomationFlag(true))
          {
            return Type;
          }
      }
    }

    /// <summary>
    /// Forwards to the public TopologyCheck, so COM writes also update the Configuration entry.
    /// </summary>
    bool IPmMultiprocessorRegisterInfo.TopologyCheck
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<bool> cd = new STAInvoker.STACallWrapper<bool>(() => ((IPmMultiprocessorRegisterInfo)this).TopologyCheck);
          return m_STAInvoker.Call<bool>(cd);
        }
        else using (new AutomationFlag(true))
          {
            return TopologyCheck;
          }
      }
      set
      {
        if (m_STAInvoker.InvokeRequired)
        {
          // Setter wrappers take the value as a delegate parameter, and Call passes value through
          // to the re-entered setter.
          STAInvoker.STACallWrapperVoid<bool> cd = new STAInvoker.STACallWrapperVoid<bool>(v => ((IPmMultiprocessorRegisterInfo)this).TopologyCheck = v);
          m_STAInvoker.Call<bool>(cd, value);
        }
        else using (new AutomationFlag(true))
          {
            TopologyCheck = value;
          }
      }
    }

    /// <summary>
    /// Hands COM the child collection typed as object.
    /// </summary>
    object IPmMultiprocessorRegisterInfo.RegisterInfos
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<object> cd = new STAInvoker.STACallWrapper<object>(() => ((IPmMultiprocessorRegisterInfo)this).RegisterInfos);
          return m_STAInvoker.Call<object>(cd);
        }
        else using (new AutomationFlag(true))
          {
            return RegisterInfos;
          }
      }
    }

    /// <summary>
    /// Reads and writes base.ConnectionType directly rather than going through this class's
    /// ConnectionTypeInternal override.
    /// </summary>
    InterfaceConnectionType IPmMultiprocessorRegisterInfo.ConnectionType
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<InterfaceConnectionType> cd = new STAInvoker.STACallWrapper<InterfaceConnectionType>(() => ((IPmMultiprocessorRegisterInfo)this).ConnectionType);
          return m_STAInvoker.Call<InterfaceConnectionType>(cd);
        }
        else using (new AutomationFlag(true))
          {
            return base.ConnectionType;
          }
      }
      set
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapperVoid<InterfaceConnectionType> cd = new STAInvoker.STACallWrapperVoid<InterfaceConnectionType>(v => ((IPmMultiprocessorRegisterInfo)this).ConnectionType = v);
          m_STAInvoker.Call<InterfaceConnectionType>(cd, value);
        }
        else using (new AutomationFlag(true))
          {
            base.ConnectionType = value;
          }
      }
    }

    string IPmMultiprocessorRegisterInfo.NetClient
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<string> cd = new STAInvoker.STACallWrapper<string>(() => ((IPmMultiprocessorRegisterInfo)this).NetClient);
          return m_STAInvoker.Call<string>(cd);
        }
        else using (new AutomationFlag(true))
          {
            return NetClient;
          }
      }
      set
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapperVoid<string> cd = new STAInvoker.STACallWrapperVoid<string>(v => ((IPmMultiprocessorRegisterInfo)this).NetClient = v);
          m_STAInvoker.Call<string>(cd, value);
        }
        else using (new AutomationFlag(true))
          {
            NetClient = value;
          }
      }
    }

    /// <summary>
    /// The setter forwards to the overridden Name, so COM callers get the same custom-name
    /// validation and exceptions.
    /// </summary>
    string IPmMultiprocessorRegisterInfo.Name
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<string> cd = new STAInvoker.STACallWrapper<string>(() => ((IPmMultiprocessorRegisterInfo)this).Name);
          return m_STAInvoker.Call<string>(cd);
        }
        else using (new AutomationFlag(true))
          {
            return Name;
          }
      }
      set
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapperVoid<string> cd = new STAInvoker.STACallWrapperVoid<string>(v => ((IPmMultiprocessorRegisterInfo)this).Name = v);
          m_STAInvoker.Call<string>(cd, value);
        }
        else using (new AutomationFlag(true))
          {
            Name = value;
          }
      }
    }

    /// <summary>
    /// The wrapper binds to this interface method itself, so Add runs on the invoker's thread with
    /// PlatformType passed through.
    /// </summary>
    object IPmMultiprocessorRegisterInfo.Add(torneTec.PlatformManagement.Automation.PlatformType PlatformType)
    {
      if (m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<object, torneTec.PlatformManagement.Automation.PlatformType> cd = new STAInvoker.STACallWrapper<object, torneTec.PlatformManagement.Automation.PlatformType>(((IPmMultiprocessorRegisterInfo)this).Add);
        return m_STAInvoker.Call<object, torneTec.PlatformManagement.Automation.PlatformType>(cd, PlatformType);
      }
      else using (new AutomationFlag(true))
        {
          return Add(PlatformType);
        }
    }

    /// <summary>
    /// Both arguments are passed through the wrapper, and AddWithCustomName's uniqueness and type
    /// checks apply unchanged.
    /// </summary>
    object IPmMultiprocessorRegisterInfo.AddWithCustomName(torneTec.PlatformManagement.Automation.PlatformType PlatformType, string ProcessorName)
    {
      if (m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<object, torneTec.PlatformManagement.Automation.PlatformType, string> cd = new STAInvoker.STACallWrapper<object, torneTec.PlatformManagement.Automation.PlatformType, string>(((IPmMultiprocessorRegisterInfo)this).AddWithCustomName);
        return m_STAInvoker.Call<object, torneTec.PlatformManagement.Automation.PlatformType, string>(cd, PlatformType, ProcessorName);
      }
      else using (new AutomationFlag(true))
        {
          return AddWithCustomName(PlatformType, ProcessorName);
        }
    }

    #endregion

    /// <summary>
    /// Configuration key under which the topology check setting is stored.
    /// </summary>
    private const string DS_PROPERTY_ENABLE_TOPOLOGY_CHECK = "EnableTopologyCheck";
    /// <summary>
    /// Stored as an int (1 for enabled, the default) because that is the form written into
    /// Configuration.
    /// </summary>
    private int m_TopologyCheck = 1;
    /// <summary>
    /// MultiProcessorPlatform means no member type is chosen yet; the first successful Add replaces
    /// it with the member type.
    /// </summary>
    private torneTec.PlatformManagement.Automation.PlatformType m_MPMemberType = torneTec.PlatformManagement.Automation.PlatformType.MultiProcessorPlatform;

    /// <inheritdoc />
    public override bool Create(object featureManager, object configuration)
    {
      // Base initialisation runs first. The collection is created next, and then Configuration is
      // seeded with the current topology check value.
      bool result = base.Create(featureManager, configuration);
      m_RegisterInfos = new RegisterInfoCollection();
      Configuration.Add(DS_PROPERTY_ENABLE_TOPOLOGY_CHECK, m_TopologyCheck);
      return (result);
    }

    /// <inheritdoc />
    public override int PortAddress
    {
      // Always reports 0, and the setter stores 0 in the base whatever value is passed.
      get { return (0); }
      set { base.PortAddress = 0; }
    }

    /// <inheritdoc />
    public override torneTec.PlatformManagement.Automation.PlatformType Type
    {
      // Fixed type; the interface Type getter returns this.
      get { return (torneTec.PlatformManagement.Automation.PlatformType.MultiProcessorPlatform); }
    }

    public bool TopologyCheck
    {
      // Any nonzero stored value reads as true.
      get { return Convert.ToBoolean(m_TopologyCheck); }
      set { 
          // true becomes 1 and false becomes 0. The key is overwritten if present and added
          // otherwise, so a set before Create also creates the entry.
          m_TopologyCheck = Convert.ToInt32(value);
          if (Configuration.ContainsKey(DS_PROPERTY_ENABLE_TOPOLOGY_CHECK))
          {
              Configuration[DS_PROPERTY_ENABLE_TOPOLOGY_CHECK] = m_TopologyCheck;
          }
          else
          {
              Configuration.Add(DS_PROPERTY_ENABLE_TOPOLOGY_CHECK, m_TopologyCheck);
          }
      }
    }

    public object RegisterInfos
    {
      get { return m_RegisterInfos; }
    }

    public object Add(torneTec.PlatformManagement.Automation.PlatformType platformtype)
    {
      // First Add: the member type is still the sentinel, so the request decides which type every
      // later member must have.
      if (m_MPMemberType == torneTec.PlatformManagement.Automation.PlatformType.MultiProcessorPlatform)
      {
        // Only these two types may become the member type; any other type, including
        // MultiProcessorPlatform itself, throws below.
        if (platformtype == torneTec.PlatformManagement.Automation.PlatformType.PCIboardsMono | platformtype == torneTec.PlatformManagement.Automation.PlatformType.MicroLabBox)
        {
          m_MPMemberType = platformtype;
        }
        else
        {
          // At this point the message gets the sentinel type as the current type, followed by the
          // rejected requested type.
          throw new System.Runtime.InteropServices.COMException(string.Format(Resources.ExceptionTypeMismatch, m_MPMemberType, platformtype));
        }
      }
      else
      {
        // Later Adds must match the member type. For example, after Add(MicroLabBox), calling
        // Add(PCIboardsMono) throws and adds nothing.
        if (m_MPMemberType == platformtype)
        {
          m_MPMemberType = platformtype;  // Redundant
        }
        else
        {
          throw new System.Runtime.InteropServices.COMException(string.Format(Resources.ExceptionTypeMismatch, m_MPMemberType, platformtype));
        }
      }

      // The factory builds a child of the member type with an empty name.
      IPlatformObjectBase mpPlatformRegisterInfo = PlatformObjectAccessInt.CreatePlatformRegisterInfo(m_MPMemberType, "");
      // The child is set up only when the factory returned an object. It gets this object as
      // parent plus the current connection type and net client, so it matches its siblings.
      if (mpPlatformRegisterInfo != null)
      {
        (mpPlatformRegisterInfo as RegisterInfoBase).Parent = this;
        (mpPlatformRegisterInfo as RegisterInfoBase).ConnectionTypeInternal = ConnectionTypeInternal;
        (mpPlatformRegisterInfo as RegisterInfoBase).NetClientInternal = NetClientInternal;
        // Finds a free port address by stepping the factory's start address A through A, A+16,
        // A+32 and so on. With A and A+16 already used, the child ends at A+32. After 80 steps the
        // loop stops even if the address is still taken.
        for (Int32 i = 0; i < 80; i++)
        {
          // Searching before the child is added to the collection keeps the child from matching
          // itself.
          if (!m_RegisterInfos.Contains((mpPlatformRegisterInfo as RegisterInfoBase).PortAddress)) break;
          (mpPlatformRegisterInfo as RegisterInfoBase).PortAddress += 16;
        }
        // Checks the factory name first. If that name is taken, the loop sets the default name for
        // index 0 and checks it on the next pass, then index 1, and so on, stopping at the first
        // free name or after 80 tries.
        for (Int32 i = 0; i < 80; i++)
        {
          if (!m_RegisterInfos.Contains((mpPlatformRegisterInfo as RegisterInfoBase).ProcessorName)) break;
          (mpPlatformRegisterInfo as RegisterInfoBase).ProcessorName = MPPlatformHelper.CreateDefaultProcessorNameByIndex(i);
        }
      }
      // The child joins the collection only after its address and name have been chosen.
      m_RegisterInfos.Add(mpPlatformRegisterInfo);
      return mpPlatformRegisterInfo;
    }

    public object AddWithCustomName(torneTec.PlatformManagement.Automation.PlatformType platformtype, string processorname)
    {
      // The name is checked before Add, so a duplicate throws without creating or adding a member.
      if (m_RegisterInfos.Contains(processorname))
      {
        throw new System.Runtime.InteropServices.COMException(Resources.ExceptionProcessorNameNotUnique);
      }
      // Add enforces the member type, may throw a type mismatch, and gives the child a default
      // name first.
      RegisterInfoBase newregisterinfo = Add(platformtype) as RegisterInfoBase;
      if (newregisterinfo != null)
      {
        // The custom name replaces the default name chosen by Add; the port address chosen by Add
        // stays.
        newregisterinfo.ProcessorName = processorname;
      }
      return newregisterinfo;
    }

    /// <summary>
    /// Returns the same collection that RegisterInfos exposes; the connection and net client
    /// setters walk it.
    /// </summary>
    public override IEnumerable<IPlatformRegisterInfo> Children
    {
      get
      {
        return m_RegisterInfos;
      }
    }

    /// <inheritdoc />
    public override InterfaceConnectionType ConnectionTypeInternal
    {
      get
      {
        return base.ConnectionTypeInternal;
      }
      set
      {
        // Sets own value first, then copies it to every existing child. Children added later take
        // it over in Add.
        base.ConnectionTypeInternal = value;
        foreach (RegisterInfoBase ri in Children.Cast<RegisterInfoBase>())
        {
          ri.ConnectionTypeInternal = value;
        }
      }
    }

    /// <inheritdoc />
    public override string NetClientInternal
    {
      get
      {
        return base.NetClientInternal;
      }
      set
      {
        // Same propagation as ConnectionTypeInternal, applied to the net client.
        base.NetClientInternal = value;
        foreach (RegisterInfoBase ri in Children.Cast<RegisterInfoBase>())
        {
          ri.NetClientInternal = value;
        }
      }
    }

    public override string Name
    {
      get
      {
        return base.Name;
      }
      set
      {
        // Null or empty clears the custom name without validation.
        if (string.IsNullOrEmpty(value))
        {
          base.Name = value;
          return; // Clear custom name is always allowed
        }

        PropertyValidationError errors = PropertyValidationError.None;
        // The validator reports through errors which checks failed. The name is stored only when
        // the validator accepts it.
        if (PlatformRegisterInfoValidator.IsValidCustomName(value, FeatureManager, out errors))
        {
          base.Name = value;
        }
        else if (errors == PropertyValidationError.None)
        {
          // Rejected but no flag set, so the generic invalid-name message is used.
          throw new COMException(PlatformObjects.Properties.Resources.MessageCustomNameInvalid);
        }
        else if ((errors & PropertyValidationError.Length) == PropertyValidationError.Length)
        {
          // Flags are checked in the order Length, AlreadyInUse, Syntax, and only the first match
          // is reported; for example, Length together with Syntax yields the length message.
          throw new COMException(PlatformObjects.Properties.Resources.MessageCustomNameLengthInvalid);
        }
        else if ((errors & PropertyValidationError.AlreadyInUse) == PropertyValidationError.AlreadyInUse)
        {
          throw new COMException(PlatformObjects.Properties.Resources.MessageCustomNameAlreadyInUse);
        }
        else if ((errors & PropertyValidationError.Syntax) == PropertyValidationError.Syntax)
        {
          throw new COMException(PlatformObjects.Properties.Resources.MessageCustomNameSytaxInvalid);
        }
      }
    }
  }

  /// <summary>
  /// Implements the automation collection of the multiprocessor platforms.
  /// </summary>
  /// <seealso cref="torneTec.PlatformManagement.Automation.IPmPlatformsCollection" />
  [ComVisible(true), ComDefaultInterface(typeof(IPmPlatformsCollection)), ClassInterface(ClassInterfaceType.AutoDispatch)]
  public class MPPlatformSimpleCollectionAutomation : MPPlatformCollectionAutomation, torneTec.PlatformManagement.Automation.IPmPlatformsCollection
  {
    #region IPmPlatformsCollection_DAF Members
    /// <summary>
    /// Each collection instance has its own invoker, separate from the register info's.
    /// </summary>
    private STAInvoker m_STAInvoker = new STAInvoker();

    /// <summary>
    /// Count, enumeration, Item and Contains all follow the re-entry pattern and forward to the
    /// base collection.
    /// </summary>
    int torneTec.PlatformManagement.Automation.IPmPlatformsCollection.Count
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<int> cd = new STAInvoker.STACallWrapper<int>(() => ((torneTec.PlatformManagement.Automation.IPmPlatformsCollection)this).Count);
          return m_STAInvoker.Call<int>(cd);
        }
        else using (new AutomationFlag(true))
          {
            return base.Count;
          }
      }
    }

    /// <summary>
    /// The enumerator is created on the invoker's thread and returned to the caller as is.
    /// </summary>
    IEnumerator torneTec.PlatformManagement.Automation.IPmPlatformsCollection.GetEnumerator()
    {
      if (m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<IEnumerator> cd = new STAInvoker.STACallWrapper<IEnumerator>(((torneTec.PlatformManagement.Automation.IPmPlatformsCollection)this).GetEnumerator);
        return m_STAInvoker.Call<IEnumerator>(cd);
      }
      else using (new AutomationFlag(true))
        {
          return base.GetEnumerator();
        }
    }

    /// <summary>
    /// The index is passed through unchanged, so base.Item decides which index forms it accepts.
    /// </summary>
    object torneTec.PlatformManagement.Automation.IPmPlatformsCollection.Item(object Index)
    {
      if (m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<object, object> cd = new STAInvoker.STACallWrapper<object, object>(((torneTec.PlatformManagement.Automation.IPmPlatformsCollection)this).Item);
        return m_STAInvoker.Call<object, object>(cd, Index);
      }
      else using (new AutomationFlag(true))
        {
          return base.Item(Index);
        }
    }

    /// <summary>
    /// Also forwarded unchanged; base.Contains interprets Index.
    /// </summary>
    bool torneTec.PlatformManagement.Automation.IPmPlatformsCollection.Contains(object Index)
    {
      if (m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapper<bool, object> cd = new STAInvoker.STACallWrapper<bool, object>(((torneTec.PlatformManagement.Automation.IPmPlatformsCollection)this).Contains);
        return m_STAInvoker.Call<bool, object>(cd, Index);
      }
      else using (new AutomationFlag(true))
        {
          return base.Contains(Index);
        }
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="MPPlatformSimpleCollectionAutomation"/> class.
    /// </summary>
    /// <param name="ownerPlatform">The owner.</param>
    public MPPlatformSimpleCollectionAutomation(IPlatformObject ownerPlatform) : base(ownerPlatform)
    { }
  }
}
