/*
 * Describes an XIL API MAP port platform for registration and lets automation clients choose which
 * installed MAP port implementation it uses. The constructor selects the first entry of the
 * provider's ApiInfos, if there is one, and fills Configuration with four identifier strings taken
 * from that entry. Setting MAPortImplementation with a facade of the concrete type replaces the
 * selection through the internal ApiInfo setter, which rewrites those four entries. Each explicit
 * interface member either marshals itself through the STA invoker or runs the matching public
 * member under an AutomationFlag.
 */
using System;
using torneTec.Common.Automation;
using torneTec.Common.XILAPIAccess.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Contains a description of the XIL API MAP port platform.
    /// It can also be used to switch the XIL API MAP port implementation.
    /// </summary>
    /// <seealso cref="RegisterInfoBase" />
    /// <seealso cref="torneTec.PlatformManagement.Automation.IPmXILAPIMAPortRegisterInfo" />
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmXILAPIMAPortRegisterInfo))]
    public class XILMAPortRegisterInfo : RegisterInfoBase, IPmXILAPIMAPortRegisterInfo
    {
        #region Members

        /// <summary>
        /// Selected implementation info; it stays null when the provider lists no implementations,
        /// and Configuration then stays empty.
        /// </summary>
        private IAPIInfo apiInfo;
        /// <summary>
        /// Each instance has its own invoker, which the explicit interface members use to decide
        /// whether a call must be marshalled.
        /// </summary>
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();

        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XILMAPortRegisterInfo"/> class.
        /// </summary>
        public XILMAPortRegisterInfo()
        {
            XILAPIInfoProvider provider = XILAPIInfoProvider.GetInstance();
            if (provider.ApiInfos.Count > 0)
            {
                // The provider's list order sets the default: with two installed implementations,
                // the one at index 0 is chosen.
                apiInfo = provider.ApiInfos[0];
            }

            // These resets run before UpdateConfiguration, so the values that call writes are
            // kept.
            PortAddress = 0;
            m_ProcessorName = "---";
            // Clearing first drops any entries the base class holds, so afterwards only the four
            // keys written by UpdateConfiguration remain.
            Configuration.Clear();
            // UpdateConfiguration reads apiInfo.MAPortIdentifier, so it is skipped when no
            // implementation was found.
            if (apiInfo != null)
                UpdateConfiguration();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the list with all available XIL API implementations at the local machine.
        /// </summary>
        /// <returns>
        /// The list of <see cref="IPmXILAPIMAPortImplementation"/> objects.
        ///   </returns>
        public IPmXILAPIMAPortImplementations AvailableMAPortImplementations
        {
            get
            {
                XILAPIInfoProvider provider = XILAPIInfoProvider.GetInstance();

                // A new collection facade is built on every read, wrapping each entry of the
                // provider's current ApiInfos in its own implementation facade.
                return new XILMAPortImplementationsAutomationFacade(provider.ApiInfos);
            }
        }

        /// <summary>
        /// Gets or sets the map port implementation.
        /// </summary>
        /// <returns>
        /// The map port implementation.
        ///   </returns>
        public IPmXILAPIMAPortImplementation MAPortImplementation
        {
            get
            {
                // Each read returns a new facade around the same apiInfo, so two reads give
                // distinct objects with equal property values.
                return new XILMAPortImplementationAutomationFacade(apiInfo);
            }
            set
            {
                // Only the concrete facade type exposes an IAPIInfo; a null value or another
                // implementation of the interface is ignored, leaving the selection and
                // Configuration unchanged.
                XILMAPortImplementationAutomationFacade facade = value as XILMAPortImplementationAutomationFacade;
                if (facade != null)
                    this.ApiInfo = facade.ApiInfo;
            }
        }

        /// <summary>
        /// Gets the platform type.
        /// </summary>
        /// <returns>The type of the platform.</returns>
        public override PlatformType Type
        {
            // Fixed value, the same whichever implementation is selected.
            get { return torneTec.PlatformManagement.Automation.PlatformType.XILAPIMAPort; }
        }

        #region IPmXILApiMAPortRegisterInfo members
        IPmXILAPIMAPortImplementations IPmXILAPIMAPortRegisterInfo.AvailableMAPortImplementations
        {
            get
            {
                // Off the STA thread the lambda calls this interface member again through the
                // invoker; on that thread InvokeRequired is false, so the else branch returns the
                // public property while the AutomationFlag is held.
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmXILAPIMAPortImplementations> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmXILAPIMAPortImplementations>(() => ((IPmXILAPIMAPortRegisterInfo)this).AvailableMAPortImplementations);
                    return (IPmXILAPIMAPortImplementations)m_STAInvoker.Call<IPmXILAPIMAPortImplementations>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return AvailableMAPortImplementations;
            }
        }

        IPmXILAPIMAPortImplementation IPmXILAPIMAPortRegisterInfo.MAPortImplementation
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmXILAPIMAPortImplementation> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmXILAPIMAPortImplementation>(() => ((IPmXILAPIMAPortRegisterInfo)this).MAPortImplementation);
                    return (IPmXILAPIMAPortImplementation)m_STAInvoker.Call<IPmXILAPIMAPortImplementation>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return MAPortImplementation;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // Setters use the void wrapper and pass the assigned value as the call
                    // argument instead of capturing it.
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<IPmXILAPIMAPortImplementation> d = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<IPmXILAPIMAPortImplementation>(implementation => ((IPmXILAPIMAPortRegisterInfo)this).MAPortImplementation = implementation);
                    m_STAInvoker.Call<IPmXILAPIMAPortImplementation>(d, value);
                }
                else
                    using (var x = new AutomationFlag(true))
                        MAPortImplementation = value;
            }
        }

        PlatformType IPmXILAPIMAPortRegisterInfo.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformType> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformType>(() => ((IPmXILAPIMAPortRegisterInfo)this).Type);
                    return (PlatformType)m_STAInvoker.Call<PlatformType>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return Type;
            }
        }
        #endregion

        #region Internal
        /// <summary>
        /// Sets the <see cref="IAPIInfo"/> object.
        /// </summary>
        /// <value>
        /// The <see cref="IAPIInfo"/> object.
        /// </value>
        internal IAPIInfo ApiInfo
        {
            set
            {
                apiInfo = value;
                // Assigning through this setter keeps Configuration in step with the selection,
                // whereas writing the field directly would leave the previous implementation's
                // strings in place.
                UpdateConfiguration();
            }
        }
        #endregion
        #endregion

        #region Private methods

        /// <summary>
        /// Updates the configuration.
        /// </summary>
        private void UpdateConfiguration()
        {
            // apiInfo must be non-null here; the constructor checks it, and the ApiInfo setter is
            // reached only with a facade's ApiInfo.
            Configuration["VendorName"] = apiInfo.MAPortIdentifier.VendorName;
            Configuration["ProductName"] = apiInfo.MAPortIdentifier.ProductName;
            Configuration["ProductVersion"] = apiInfo.MAPortIdentifier.ProductVersion;
            Configuration["XILVersion"] = apiInfo.MAPortIdentifier.Version;
        }
        #endregion
    }
}
