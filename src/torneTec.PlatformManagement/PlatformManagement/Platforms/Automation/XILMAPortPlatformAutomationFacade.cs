using System;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// A facade that represents automation object of type <see cref="XILAPIPlatform"/>.
    /// </summary>
    /// <seealso cref="BaseXILAPIAutomation" />
    /// <seealso cref="torneTec.PlatformManagement.Automation.IPmRegisteredXILAPIMAPortPlatform" />
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmRegisteredXILAPIMAPortPlatform))]
    public class XILMAPortPlatformAutomationFacade : BaseXILAPIAutomation, IPmRegisteredXILAPIMAPortPlatform
    {
        #region Members

        /// <summary>
        /// Created once from the same platform passed to the base class, so MAPort always returns
        /// this one instance.
        /// </summary>
        private readonly XILMAPortFacade maPortFacade;

        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XILMAPortPlatformAutomationFacade"/> class for the specified <see cref="XILAPIPlatform"/> object.
        /// </summary>
        /// <param name="platform">The <see cref="XILAPIPlatform"/> object.</param>
        public XILMAPortPlatformAutomationFacade(IPlatformObject platform)
            : base(platform)
        {
            // Built before the base class has been disposed, and it is not released here when this
            // facade is disposed.
            this.maPortFacade = new XILMAPortFacade(platform);
        }
        #endregion
        /// <summary>
        /// Used only by the explicit interface members below to move calls from other threads onto
        /// the apartment thread.
        /// </summary>
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();
        #region Properties

        /// <summary>
        /// Gets the display name of the XIL API MAP port platform.
        /// </summary>
        /// <returns>The platform's display name.</returns>
        public string DisplayName
        {
            get
            {
                // Throws a COM exception when the owner is not a live platform of the expected
                // base type, including after this facade has been disposed and the owner cleared.
                ThrowIfDisposed();
                return this.OwnerPlatform.PoDisplayName;
            }
        }
        /// <summary>
        /// Gets the MAP port automation facade object this platform is linked to.
        /// </summary>
        /// <returns>The MAP port automation facade object this platform is linked to.</returns>
        public IPmXILAPIMAPort MAPort
        {
            // Unlike the other properties this performs no disposal check, so the facade is still
            // returned after the platform goes away.
            get { return this.maPortFacade; }
        }

        /// <summary>
        /// Gets a value indicating whether the XIL API MAP port platform is assignable.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the platform is assignable; otherwise, <c>false</c>.
        ///   </returns>
        public bool IsAssignable
        {
            get
            {
                ThrowIfDisposed();
                // The feature manager comes from a cast of the owner; if the owner is not that
                // platform type the cast yields null and this line throws.
                return torneTec.PlatformManagement.PlatformObjects.AssignmentHelper.IsAssignablePlatform(this.OwnerPlatform, this.XILAPIPlatform.FeatureManager);
            }
        }

        /// <summary>
        /// Gets the type of the platform.
        /// </summary>
        /// <returns>The type of the platform.</returns>
        public PlatformType Type
        {
            get
            {
                ThrowIfDisposed();
                // Reads the type the platform reports, which may differ from the type a register
                // info object declares.
                return this.OwnerPlatform.ProvidedPlatformType;
            }
        }

        /// <summary>
        /// Gets the unique name of the XIL API MAP port platform.
        /// </summary>
        /// <returns>The platform's unique name.</returns>
        public string UniqueName
        {
            get
            {
                ThrowIfDisposed();
                // The unique name comes from the platform name, while DisplayName uses the
                // separate display name.
                return this.OwnerPlatform.PoName;
            }
        }

        #region IPmRegisteredXILAPIMAPortPlatform members
        IPmXILAPIMAPort IPmRegisteredXILAPIMAPortPlatform.MAPort
        {
            get
            {
                // Every explicit member repeats the same pattern: marshal onto the apartment
                // thread if needed, otherwise run under the automation flag.
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmXILAPIMAPort> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmXILAPIMAPort>(() => ((IPmRegisteredXILAPIMAPortPlatform)this).MAPort);
                    return (IPmXILAPIMAPort)m_STAInvoker.Call<IPmXILAPIMAPort>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return MAPort;
            }
        }

        string IPmRegisteredXILAPIMAPortPlatform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<string> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((IPmRegisteredXILAPIMAPortPlatform)this).DisplayName);
                    return (string)m_STAInvoker.Call<string>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return DisplayName;
            }
        }

        bool IPmRegisteredXILAPIMAPortPlatform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // Routing matters here because the assignability check reaches into platform
                    // state that may not be accessed from other threads.
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<bool> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>(() => ((IPmRegisteredXILAPIMAPortPlatform)this).IsAssignable);
                    return (bool)m_STAInvoker.Call<bool>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return IsAssignable;
            }
        }

        PlatformType IPmRegisteredXILAPIMAPortPlatform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformType> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformType>(() => ((IPmRegisteredXILAPIMAPortPlatform)this).Type);
                    return (PlatformType)m_STAInvoker.Call<PlatformType>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return Type;
            }
        }

        string IPmRegisteredXILAPIMAPortPlatform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<string> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((IPmRegisteredXILAPIMAPortPlatform)this).UniqueName);
                    return (string)m_STAInvoker.Call<string>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return UniqueName;
            }
        }
        #endregion

        #endregion
    }
}
