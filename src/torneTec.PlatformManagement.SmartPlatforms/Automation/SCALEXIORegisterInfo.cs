/*
 * Exposes SCALEXIO registration info to COM automation. It wraps one collection of processing-unit
 * register infos that is created for the SCALEXIO platform type. Each explicit
 * IPmSCALEXIORegistrationInfo member first checks the STAInvoker. When called from another thread,
 * it binds a delegate to itself by name and lets the invoker run it again, where the check no
 * longer holds. It then runs under an AutomationFlag scope and forwards to the matching public
 * member, so COM callers and .NET callers share one code path and one set of name checks.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
    using System;
    using System.Runtime.InteropServices;
    using torneTec.Common.Automation;
    using torneTec.InterfaceDefinitions.PlatformManagement;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.Platforms;
    using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;

    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmSCALEXIORegistrationInfo))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class SCALEXIORegisterInfo : RegisterInfoBase, IPmSCALEXIORegistrationInfo
    {
        /// <summary>
        /// Per-instance invoker whose InvokeRequired tells each explicit member whether to marshal
        /// its call or run it directly.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public SCALEXIORegisterInfo()
        {
            // This one collection is handed out both as RegistrationInfos and as Children, so
            // callers of either see the same items.
            registerInfos = new SmartPURegisterInfoCollection(torneTec.PlatformManagement.Automation.PlatformType.SCALEXIO);
            // A SCALEXIO entry starts with port address 0, an empty processor name and no
            // configuration entries.
            PortAddress = 0;
            m_ProcessorName = string.Empty;
            Configuration.Clear();
        }

        string IPmSCALEXIORegistrationInfo.Name
        {
            get
            {
                if(m_STAInvoker.InvokeRequired)
                {
                    // The string names the explicit implementation, for example
                    // "<namespace>.IPmSCALEXIORegistrationInfo.get_Name". The invoker therefore
                    // re-enters this same getter rather than the public Name property.
                    STAInvoker.STACallWrapper<string> method = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, typeof(IPmSCALEXIORegistrationInfo).FullName + ".get_Name");
                    return m_STAInvoker.Call<string>(method);
                }
                // The flag object lives only for the using block, which ends after the return
                // value has been read.
                using(new AutomationFlag(true))
                {
                    // This resolves to the public override Name, so reads from COM and from .NET
                    // return the same base value.
                    return Name;
                }
            }
            set
            {
                if(m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<String> method = (STAInvoker.STACallWrapperVoid<String>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<String>), this, typeof(IPmSCALEXIORegistrationInfo).FullName + ".set_Name");
                    // The return after the marshalled call keeps the assignment from running a
                    // second time on the calling thread.
                    m_STAInvoker.Call<String>(method, value);
                    return;
                }
                using(new AutomationFlag(true))
                {
                    // Assigning through the public override means COM writes go through the same
                    // custom-name validation as .NET writes.
                    Name = value;
                }
            }
        }

        /// <summary>
        /// Collection with register infos of children (e.g. processing units) 
        /// </summary>
        IPmProcessingUnitRegisterInfos IPmSCALEXIORegistrationInfo.RegistrationInfos
        {
            get
            {
                if(m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfos> method = (STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfos>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfos>), this, typeof(IPmSCALEXIORegistrationInfo).FullName + ".get_RegistrationInfos");
                    return m_STAInvoker.Call<IPmProcessingUnitRegisterInfos>(method);
                }
                using(new AutomationFlag(true))
                {
                    // Returns the collection typed as IPmProcessingUnitRegisterInfos, the same
                    // instance the public property exposes.
                    return RegistrationInfos;
                }
            }
        }

        /// <summary>
        /// Type of platform that should be registered
        /// </summary>
        PlatformType IPmSCALEXIORegistrationInfo.Type
        {
            get
            {
                if(m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformType> method = (STAInvoker.STACallWrapper<PlatformType>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformType>), this, typeof(IPmSCALEXIORegistrationInfo).FullName + ".get_Type");
                    return m_STAInvoker.Call<PlatformType>(method);
                }
                using(new AutomationFlag(true))
                {
                    // Forwards to the override below, so the result is always SCALEXIO no matter
                    // what base state holds.
                    return Type;
                }
            }
        }

        private SmartPURegisterInfoCollection registerInfos;

        /// <summary>
        /// Collection with register infos of children (e.g. processing units)
        /// </summary>
        public IPmProcessingUnitRegisterInfos RegistrationInfos
        {
            get { return registerInfos; }
        }

        /// <summary>
        /// Get the platform type of these register info
        /// </summary>
        public override PlatformType Type
        {
            get
            {
                return torneTec.PlatformManagement.Automation.PlatformType.SCALEXIO;
            }
        }

        /// <summary>
        /// Get all children (Processing unit register infos)
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IPlatformRegisterInfo> Children
        {
            // The collection is enumerated as IPlatformRegisterInfo items, so the base type can
            // walk processing units without knowing SCALEXIO details.
            get { return registerInfos; }
        }

        /// <summary>
        /// Support connection type for SCALEXIO register info = NoConnection
        /// </summary>
        public override InterfaceConnectionType ConnectionType
        {
            // A SCALEXIO entry has no connection of its own, so both connection-type properties
            // report NoConnection.
            get { return InterfaceConnectionType.NoConnection; }
        }

        /// <summary>
        /// Support connection type for SCALEXIO register info = NoConnection
        /// </summary>
        public override InterfaceConnectionType ConnectionTypeInternal
        {
            get { return InterfaceConnectionType.NoConnection; }
        }

        /// <summary>
        /// Creates the SCALEXIO register info.
        /// </summary>
        /// <param name="featureManager">The feature manager.</param>
        /// <param name="configuration">The configuration.</param>
        /// <returns><c>true</c> if success, <c>false</c> otherwise.</returns>
        public override bool Create(object featureManager, object configuration)
        {
            // The `as` cast leaves the collection's FeatureManager null when the argument does not
            // implement IFeatureManager. It is set before base.Create runs, so the children have
            // it from creation on.
            registerInfos.FeatureManager = featureManager as IFeatureManager;
            return base.Create(featureManager, configuration);
        }

        public override string Name
        {
            get { return base.Name; }
            set
            {
                // A null or empty value is stored without validation, which lets callers clear the
                // custom name.
                if(string.IsNullOrEmpty(value))
                {
                    base.Name = value;
                }
                else
                {
                    PropertyValidationError errors = PropertyValidationError.None;
                    // The check uses the FeatureManager held by the base class, which uses it to
                    // find names that are already in use.
                    if(PlatformRegisterInfoValidator.IsValidCustomName(value, FeatureManager, out errors))
                    {
                        base.Name = value;
                    }
                    else
                    {
                        // A failure that sets no flag still throws, with the general invalid-name
                        // message.
                        if(errors == PropertyValidationError.None)
                        {
                            throw new COMException(torneTec.PlatformManagement.PlatformObjects.Properties.Resources.MessageCustomNameInvalid);
                        }
                        // The flags are tested in a fixed order: length, then in use, then format.
                        // The first match throws. For example, errors = InvalidLength |
                        // InvalidFormat yields the length message only.
                        if((errors & PropertyValidationError.InvalidLength) == PropertyValidationError.InvalidLength)
                        {
                            throw new COMException(torneTec.PlatformManagement.PlatformObjects.Properties.Resources.MessageCustomNameLengthInvalid);
                        }
                        if((errors & PropertyValidationError.AlreadyInUse) == PropertyValidationError.AlreadyInUse)
                        {
                            throw new COMException(torneTec.PlatformManagement.PlatformObjects.Properties.Resources.MessageCustomNameAlreadyInUse);
                        }
                        if((errors & PropertyValidationError.InvalidFormat) == PropertyValidationError.InvalidFormat)
                        {
                            throw new COMException(torneTec.PlatformManagement.PlatformObjects.Properties.Resources.MessageCustomNameSytaxInvalid);
                        }
                    }
                }
            }
        }
    }
}
