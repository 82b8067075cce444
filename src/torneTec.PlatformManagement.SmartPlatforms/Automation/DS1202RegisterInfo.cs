using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;
using System;
using System.Collections.Generic;
using torneTec.Common.Automation;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// DS1202 register info
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1202RegistrationInfo))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DS1202RegisterInfo : RegisterInfoBase, IPmDS1202RegistrationInfo
    {
        /// <summary>
        /// STA Invoker for calls to automation methods
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        #region Properties

        /// <summary>
        /// Gets or sets the name of the platform register info
        /// </summary>
        /// <value>The name of the platform register info</value>
        string IPmDS1202RegistrationInfo.Name
        {
            get
            {
                // Each explicit member forwards to the public member of the same name, so getter
                // and setter both pass through the name validation in the override further down.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> d = () => ((IPmDS1202RegistrationInfo)this).Name;
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag())
                    {
                        return Name;
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The setter uses the void wrapper, which carries the new value to the
                    // automation thread and returns nothing.
                    STAInvoker.STACallWrapperVoid<string> d = name => ((IPmDS1202RegistrationInfo)this).Name = name;
                    m_STAInvoker.Call(d, value);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag())
                    {
                        Name = value;
                    }
                }
            }
        }

        /// <summary>
        /// Provides access to processing unit register infos
        /// </summary>
        /// <value>The registration infos.</value>
        IPmProcessingUnitRegisterInfos IPmDS1202RegistrationInfo.RegistrationInfos
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfos> d = () => ((IPmDS1202RegistrationInfo)this).RegistrationInfos;
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag())
                    {
                        return RegistrationInfos;
                    }
                }
            }
        }

        /// <summary>
        /// Provides access to registered DS1202 board type
        /// </summary>
        /// <value>Type of device</value>
        PlatformType IPmDS1202RegistrationInfo.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformType> d = () => ((IPmDS1202RegistrationInfo)this).Type;
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag())
                    {
                        return Type;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Registration infos for DS1202 processing units
        /// </summary>
        private DS1202PuRegisterInfoCollection registerInfos;

        /// <summary>
        /// Initializes a new instance of the <see cref="DS1202RegisterInfo"/> class.
        /// </summary>
        public DS1202RegisterInfo()
        {
            // Fill register infos
            registerInfos = new DS1202PuRegisterInfoCollection((PlatformType)torneTec.PlatformManagement.Automation.PlatformType.DS1202);
            // The collection is created with the fixed DS1202 type; the port is then reset to 0
            // and the processor name to an empty string.
            PortAddress = 0;
            // Emptying the configuration leaves a new instance with no optional entries.
            m_ProcessorName = String.Empty;

            // Clear optional configuration
            Configuration.Clear();
        }

        #region Properties
        /// <summary>
        /// Provides access to registered DS1202 board type
        /// </summary>
        /// <value>Type of device</value>
        public override PlatformType Type { get { return (PlatformType)torneTec.PlatformManagement.Automation.PlatformType.DS1202; } }

        /// <summary>
        /// Provides access to processing unit register infos
        /// </summary>
        /// <value>The registration infos.</value>
        public IPmProcessingUnitRegisterInfos RegistrationInfos { get { return registerInfos; } }

        /// <summary>
        /// Provides access to children processing unit register infos
        /// </summary>
        /// <value>The registration infos.</value>
        public override IEnumerable<IPlatformRegisterInfo> Children
        {
            get
            {
                return registerInfos;
            }
        }
        #endregion

        /// <summary>
        /// Gets the connection type
        /// </summary>
        /// <value>The type of connection.</value>
        public override InterfaceConnectionType ConnectionType { get { return InterfaceConnectionType.Net;} }

        /// <summary>
        /// Gets the internal connection type
        /// </summary>
        /// <value>The type of connection.</value>
        public override InterfaceConnectionType ConnectionTypeInternal { get { return InterfaceConnectionType.Net; } }

        /// <summary>
        /// Creates the specified register info
        /// </summary>
        /// <param name="featureManager">The feature manager.</param>
        /// <param name="configuration">The configuration.</param>
        /// <returns><c>true</c> if register successful, otherwise <c>false</c>.</returns>
        public override bool Create(object featureManager, object configuration)
        {
            // First, we need to register all remote PU register infos
            registerInfos.FeatureManager = featureManager as IFeatureManager;

            // The feature manager is handed to the child collection before base creation runs, so
            // the children already have it during that step. A featureManager of another type
            // becomes null through the as cast.
            return base.Create(featureManager, configuration);
        }

        /// <summary>
        /// Gets or sets the name of the platform register info
        /// </summary>
        /// <value>The name of the platform register info</value>
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // A null or empty name skips validation and is passed straight to the base.
                if (!string.IsNullOrEmpty(value))
                {
                    // Check whether new name is valid
                    PropertyValidationError errorDetails = PropertyValidationError.None;
                    // Validation uses the FeatureManager held by this object.
                    if (PlatformRegisterInfoValidator.IsValidCustomName(value, FeatureManager, out errorDetails))
                    {
                        base.Name = value;
                    }
                    else
                    {
                        // With no error flags set, only the generic invalid-name message can be
                        // given.
                        if (errorDetails == PropertyValidationError.None)
                        {
                            // Default exception
                            throw new COMException(torneTec.PlatformManagement.PlatformObjects.Properties.Resources.MessageCustomNameInvalid);
                        }
                        else
                        {
                            // Flags are checked in the order length, duplicate, syntax, and the
                            // first one set decides the message. A name both too long and already
                            // in use reports only the length error.
                            if (((errorDetails & PropertyValidationError.InvalidLength) == PropertyValidationError.InvalidLength))
                            {
                                throw new COMException(torneTec.PlatformManagement.PlatformObjects.Properties.Resources.MessageCustomNameLengthInvalid);
                            }

                            if((errorDetails & PropertyValidationError.AlreadyExists) == PropertyValidationError.AlreadyExists)
                            {
                                throw new COMException(torneTec.PlatformManagement.PlatformObjects.Properties.Resources.MessageCustomNameAlreadyInUse);
                            }

                            // If flags are set but none of these three, no exception is thrown and
                            // the name is left unchanged.
                            if ((errorDetails & PropertyValidationError.InvalidSyntax) == PropertyValidationError.InvalidSyntax)
                            {
                                throw new COMException(torneTec.PlatformManagement.PlatformObjects.Properties.Resources.MessageCustomNameSytaxInvalid);
                            }
                        }
                    }
                }
                else
                {
                    // A null or empty name is stored without validation.
                    base.Name = value;
                }
            }
        }   
    }
}
