/*
 * Holds the registration data of a VEOS platform that runs on the local computer, exposed to COM
 * as IPmVEOSRegisterInfo. Type, connection type and port are fixed values. NetClient and IPAddress
 * read and write the same address field, which starts at the loopback address. The explicit
 * interface members route through an STAInvoker or run the public member inside an AutomationFlag
 * scope. The Name setter accepts an empty name directly and checks any other name against
 * PlatformRegisterInfoValidator, turning each kind of rejection into its own COMException.
 */
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.Automation19;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Properties;
using System;
using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmVEOSRegisterInfo))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class VEOSRegisterInfo : RegisterInfoBase, IPmVEOSRegisterInfo
    {
        /// <summary>
        /// Each instance has its own invoker, which decides whether an interface call must be
        /// handed off before the public member runs.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Backing field for both NetClient and IPAddress, so setting either one changes the other.
        /// </summary>
        private string ip;
        private string name = string.Empty;

        PlatformType IPmVEOSRegisterInfo.Type
        {
            get
            {
                // When InvokeRequired is true, the getter wraps a call to itself and returns the
                // invoker's result; otherwise it reads Type directly under AutomationFlag.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformType> wrapper = new STAInvoker.STACallWrapper<PlatformType>(() => ((IPmVEOSRegisterInfo)this).Type);
                    return m_STAInvoker.Call<PlatformType>(wrapper);
                }
                using (new AutomationFlag(true))
                    return Type;
            }
        }

        string IPmVEOSRegisterInfo.NetClient
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> wrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmVEOSRegisterInfo)this).NetClient);
                    return m_STAInvoker.Call<string>(wrapper);
                }
                using (new AutomationFlag(true))
                    return NetClient;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The void wrapper takes the new value as its argument, and Call passes value
                    // along, so the setter is re-entered with the same string.
                    STAInvoker.STACallWrapperVoid<string> wrapper = new STAInvoker.STACallWrapperVoid<string>(v => ((IPmVEOSRegisterInfo)this).NetClient = v);
                    m_STAInvoker.Call<string>(wrapper, value);
                    return;
                }
                using (new AutomationFlag(true))
                    NetClient = value;
            }
        }

        string IPmVEOSRegisterInfo.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> wrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmVEOSRegisterInfo)this).Name);
                    return m_STAInvoker.Call<string>(wrapper);
                }
                // Casting to RegisterInfoBase still dispatches to the override below, so
                // validation in the Name setter applies to COM callers too.
                using (new AutomationFlag(true))
                    return ((RegisterInfoBase)this).Name;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<string> wrapper = new STAInvoker.STACallWrapperVoid<string>(v => ((IPmVEOSRegisterInfo)this).Name = v);
                    m_STAInvoker.Call<string>(wrapper, value);
                    return;
                }
                using (new AutomationFlag(true))
                    ((RegisterInfoBase)this).Name = value;
            }
        }

        public VEOSRegisterInfo()
        {
            // New instances point at the loopback address until NetClient or IPAddress is set.
            ip = "127.0.0.1";
        }

        public override PlatformType Type
        {
            get
            {
                // Fixed to Veos whatever the stored address or name.
                return torneTec.PlatformManagement.Automation.PlatformType.Veos;
            }
        }

        public override InterfaceConnectionType ConnectionType
        {
            get
            {
                // Always reported as a local-computer connection, matching the loopback default.
                return InterfaceConnectionType.LocalComputer;
            }
        }

        public override string NetClient
        {
            get
            {
                return ip;
            }
            set
            {
                ip = value;
            }
        }

        public override string IPAddress
        {
            get
            {
                // Delegates to NetClient in both directions, keeping a single source of truth in
                // the ip field.
                return NetClient;
            }
            set
            {
                NetClient = value;
            }
        }

        public override int PortAddress
        {
            get
            {
                // No port is used; 0 is returned for every instance.
                return 0;
            }
        }

        public override string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Null or empty names skip validation and are stored as given, which clears any
                // custom name.
                if (string.IsNullOrEmpty(value))
                {
                    name = value;
                    return;
                }

                PropertyValidationError message;
                // The validator checks the name against the FeatureManager and, on failure,
                // returns flags in message describing why.
                if (PlatformRegisterInfoValidator.IsValidCustomName(value, FeatureManager, out message))
                {
                    name = value;
                }
                else if (message == 0)
                {
                    // A failed check with no flags set gets the generic invalid-name message.
                    throw new COMException(Resources.MessageCustomNameInvalid);
                }
                else
                {
                    // Flags are tested in the order length, in use, format, and only the first
                    // match throws; for example, a name both too long and already in use gets the
                    // length message. If none of these three flags is set, nothing is thrown and
                    // the stored name stays as it was.
                    if ((message & PropertyValidationError.InvalidLength) == PropertyValidationError.InvalidLength)
                        throw new COMException(Resources.MessageCustomNameLengthInvalid);

                    if ((message & PropertyValidationError.AlreadyInUse) == PropertyValidationError.AlreadyInUse)
                        throw new COMException(Resources.MessageCustomNameAlreadyInUse);

                    if ((message & PropertyValidationError.InvalidFormat) == PropertyValidationError.InvalidFormat)
                        throw new COMException(Resources.MessageCustomNameSytaxInvalid);
                }
            }
        }
    }
}
