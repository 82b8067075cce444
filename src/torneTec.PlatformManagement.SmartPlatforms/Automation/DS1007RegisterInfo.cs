/*
 * Exposes DS1007 registration data to COM automation clients: a name, a collection of
 * processing-unit registration entries, and the platform type. The platform type and both
 * connection kinds are fixed constants. Each explicit interface accessor first asks its own
 * STAInvoker whether a hand-off is needed. If so, it passes the invoker a delegate bound to that
 * same accessor; if not, it reads or writes the public member inside an AutomationFlag scope. The
 * collection built in the constructor backs both RegistrationInfos and Children, and Create gives
 * it the feature manager before the base class runs. A non-empty name must pass custom-name
 * validation, and each kind of failure becomes a COMException.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using torneTec.Common.Automation;
    using torneTec.InterfaceDefinitions.PlatformManagement;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.Foundation.Utils;
    using torneTec.PlatformManagement.PlatformObjects;
    using torneTec.PlatformManagement.PlatformObjects.Properties;
    using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;

    /// <summary>
    /// Implements IPmDS1007RegistrationInfo.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1007RegistrationInfo))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class DS1007RegisterInfo : RegisterInfoBase, IPmDS1007RegistrationInfo
    {
        /// <summary>
        /// Backing field for the STA invoker.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Holds the registration infos.
        /// </summary>
        private Ds1007PuRegisterInfoCollection registerInfos;

        /// <summary>
        /// Initializes a new instance of the <see cref="DS1007RegisterInfo"/> class.
        /// </summary>
        public DS1007RegisterInfo()
        {
            // The collection is created only here and never reassigned, so RegistrationInfos and
            // Children always hand out this same instance. It has no feature manager until Create
            // supplies one.
            this.registerInfos = new Ds1007PuRegisterInfoCollection(torneTec.PlatformManagement.Automation.PlatformType.DS1007);
            // A new instance starts with port address 0 and an empty processor name, and clears
            // the base configuration, so it carries no settings in.
            this.PortAddress = 0;
            this.m_ProcessorName = string.Empty;
            this.Configuration.Clear();
        }

        /// <inheritdoc/>
        public override torneTec.PlatformManagement.Automation.PlatformType Type
        {
            get { return torneTec.PlatformManagement.Automation.PlatformType.DS1007; }
        }

        /// <inheritdoc/>
        public override torneTec.PlatformManagement.Automation.InterfaceConnectionType ConnectionType
        {
            // The public and internal connection types both report Bus, whatever the instance
            // state.
            get { return torneTec.PlatformManagement.Automation.InterfaceConnectionType.Bus; }
        }

        /// <inheritdoc/>
        public override torneTec.PlatformManagement.Automation.InterfaceConnectionType ConnectionTypeInternal
        {
            get { return torneTec.PlatformManagement.Automation.InterfaceConnectionType.Bus; }
        }

        /// <inheritdoc/>
        string IPmDS1007RegistrationInfo.Name
        {
            get
            {
                // When a hand-off is required, the call goes through the invoker instead of
                // running directly. The delegate points back at this same accessor, so the actual
                // read happens in the else branch when the invoker runs it.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // The string must equal this explicit getter's compiled name, which is the
                    // interface's full name plus get_Name. If the interface or property is renamed
                    // without updating it, CreateDelegate throws ArgumentException at run time.
                    var delegateInstance = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1007RegistrationInfo.get_Name");
                    return this.m_STAInvoker.Call<string>(delegateInstance);
                }
                else
                {
                    // The flag object is disposed when the block exits, including when the getter
                    // throws, so it lasts only for the inner member access.
                    using (new AutomationFlag(true))
                    {
                        // this.Name binds to the public override below, not to this explicit
                        // accessor, so the call does not recurse.
                        return this.Name;
                    }
                }
            }

            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1007RegistrationInfo.set_Name");
                    this.m_STAInvoker.Call(delegateInstance, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Assigning through the public setter gives automation writes the same
                        // validation and COMException mapping as direct callers.
                        this.Name = value;
                    }
                }
            }
        }

        /// <inheritdoc/>
        IPmProcessingUnitRegisterInfos IPmDS1007RegistrationInfo.RegistrationInfos
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfos>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfos>), this, "torneTec.PlatformManagement.Automation.IPmDS1007RegistrationInfo.get_RegistrationInfos");
                    return this.m_STAInvoker.Call<IPmProcessingUnitRegisterInfos>(delegateInstance);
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

        /// <inheritdoc/>
        PlatformType IPmDS1007RegistrationInfo.Type
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<PlatformType>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformType>), this, "torneTec.PlatformManagement.Automation.IPmDS1007RegistrationInfo.get_Type");
                    return this.m_STAInvoker.Call<PlatformType>(delegateInstance);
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

        /// <inheritdoc/>
        public IPmProcessingUnitRegisterInfos RegistrationInfos
        {
            get { return this.registerInfos; }
        }

        /// <inheritdoc/>
        public override IEnumerable<IPlatformRegisterInfo> Children
        {
            // Children and RegistrationInfos return the same object, so walking the hierarchy
            // yields exactly the processing-unit entries.
            get { return this.registerInfos; }
        }

        /// <inheritdoc/>
        public override bool Create(object featureManager, object configuration)
        {
            // The 'as' cast leaves the collection's manager null when featureManager is not an
            // IFeatureManager. The assignment comes before base.Create, so the collection already
            // holds it while base creation runs.
            this.registerInfos.FeatureManager = featureManager as IFeatureManager;
            return base.Create(featureManager, configuration);
        }

        /// <inheritdoc/>
        public override string Name
        {
            get
            {
                return base.Name;
            }

            set
            {
                // Null or empty skips validation and is stored as given, which lets callers clear
                // the name.
                if (string.IsNullOrEmpty(value))
                {
                    base.Name = value;
                    return;
                }

                PropertyValidationError error;

                // The name is checked against this instance's FeatureManager, and error receives
                // flags describing why it was rejected.
                if (PlatformRegisterInfoValidator.IsValidCustomName(value, this.FeatureManager, out error))
                {
                    // Valid name
                    base.Name = value;
                }
                else
                {
                    // A rejection that carries no flag still fails, with the generic invalid-name
                    // message.
                    if (error == PropertyValidationError.NoError) // error fallback
                    {
                        throw new COMException(Resources.MessageCustomNameInvalid);
                    }

                    // The flags are tested in a fixed order and the first match wins. For example,
                    // a name that is both too long and already used reports only the length
                    // message.
                    if ((error & PropertyValidationError.InvalidLength) == PropertyValidationError.InvalidLength)
                    {
                        throw new COMException(Resources.MessageCustomNameLengthInvalid);
                    }

                    if ((error & PropertyValidationError.AlreadyUsed) == PropertyValidationError.AlreadyUsed)
                    {
                        throw new COMException(Resources.MessageCustomNameAlreadyInUse);
                    }

                    if ((error & PropertyValidationError.InvalidSyntax) == PropertyValidationError.InvalidSyntax)
                    {
                        throw new COMException(Resources.MessageCustomNameSytaxInvalid);
                    }
                }
            }
        }
    }
}
