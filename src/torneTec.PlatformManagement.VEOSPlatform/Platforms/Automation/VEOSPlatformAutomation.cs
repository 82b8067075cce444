using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// COM wrapper for a registered platform; each explicit interface member forwards to the public
    /// member or base member of the same name on the automation thread.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmRegisteredVEOSPlatform))]
    public sealed class VEOSPlatformAutomation : BasePlatformNGAutomation, IPmRegisteredVEOSPlatform
    {
        #region Fields

        private STAInvoker m_STAInvoker = new STAInvoker();

        #region members for direct API

        /// <summary>
        /// A new collection is built on every read, so it reflects the hardware tree at the moment
        /// of the call, and references taken earlier are not updated.
        /// </summary>
        public IPmPlatformsCollection ProcessingUnits
        {
            get
            {
                return new VEOSProcessingUnits(OwnerPlatform);
            }
        }

        /// <summary>
        /// Gets a collection of available real-time applications.
        /// </summary>
        public IPmVEOSApplications RealTimeApplications
        {
            get
            {
                // RealTimeApplications checks access before casting; the owner must implement
                // IRTApplicationSupportingPlatform or the cast throws InvalidCastException.
                ThrowIfNotAccessible();
                return new VEOSApplications(((IRTApplicationSupportingPlatform)OwnerPlatform).RTApplications, OwnerPlatform);
            }
        }

        /// <summary>
        /// Gets the reference to the simulation time options provider object.
        /// </summary>
        public IPmVEOSSimulationTimeOptions SimulationTimeOptions
        {
            get
            {
                // Like ProcessingUnits, each read creates a new options object over the same owner
                // platform.
                return new VEOSSimulationTimeOptions(OwnerPlatform);
            }
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        ///  Initializes a new instance of the <see cref="VEOSPlatformAutomation"/> class.
        /// </summary>
        /// <param name="veosPlatform">The platform object to encapsulate.</param>
        public VEOSPlatformAutomation(IPlatformObject veosPlatform) : base(veosPlatform)
        {
            // A null platform leaves node unset, so Properties is then built over a null node.
            if (veosPlatform != null)
            {
                // Only the first hardware node of type "ProcessorBoard" is kept; the loop returns
                // after its first pass, and any further boards are ignored.
                IEnumerable<IHardwareNode> puNodes = (veosPlatform as IHardwareTree).FindNodes(delegate (IHardwareNode x) { return x.HardwareType == "ProcessorBoard"; });
                if (puNodes != null)
                {
                    foreach (IHardwareNode node in puNodes)
                    {
                        this.node = node;
                        return;
                    }
                }
            }
        }
        #endregion

        #region Private members
        private IHardwareNode node;

        #endregion


        #region IPmRegisteredVEOSPlatform members

        /// <summary>
        /// Gets the collection of processing units of the platform.
        /// </summary>
        IPmPlatformsCollection IPmRegisteredVEOSPlatform.ProcessingUnits
        {
            get
            {
                // Every explicit member uses the same pattern: marshal to the automation thread
                // and re-enter, then run the direct member inside an AutomationFlag scope.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmPlatformsCollection> collectionCall = () => ((IPmRegisteredVEOSPlatform)this).ProcessingUnits;
                    return m_STAInvoker.Call(collectionCall);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return ProcessingUnits;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a collection of available real-time applications.
        /// The collection may include applications that are already downloaded to the platform.
        /// These applications are currently loaded, e.g., when the platform has already been used from software tools.
        /// </summary>
        /// <returns>
        /// Collection of available  real-time applications
        /// </returns>
        IPmVEOSApplications IPmRegisteredVEOSPlatform.RealTimeApplications
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmVEOSApplications> applicationsCall = () => ((IPmRegisteredVEOSPlatform)this).RealTimeApplications;
                    return m_STAInvoker.Call(applicationsCall);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return RealTimeApplications;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the reference to the simulation time options provider object.
        /// </summary>
        /// <returns>
        /// Simulation time options provider object
        /// </returns>
        IPmVEOSSimulationTimeOptions IPmRegisteredVEOSPlatform.SimulationTimeOptions
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmVEOSSimulationTimeOptions> optionsCall = () => ((IPmRegisteredVEOSPlatform)this).SimulationTimeOptions;
                    return m_STAInvoker.Call(optionsCall);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return SimulationTimeOptions;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the collection of additional properties.
        /// </summary>
        IPmProperties IPmRegisteredVEOSPlatform.Properties 
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProperties> propertiesCall = () => ((IPmRegisteredVEOSPlatform)this).Properties;
                    return m_STAInvoker.Call(propertiesCall);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // This.Properties is named explicitly so the public member is the one
                        // called, not this explicit implementation.
                        return this.Properties;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the display name of the platform.
        /// This name will be displayed in the Platform Manager's Registered Platforms list.         
        /// </summary>
        /// <returns>
        /// Display name
        /// </returns>
        String IPmRegisteredVEOSPlatform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stringCall = () => ((IPmRegisteredVEOSPlatform)this).DisplayName;
                    return m_STAInvoker.Call(stringCall);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // The base implementations supply DisplayName, IsAssignable, Type and
                        // UniqueName; this class only adds thread marshalling and the automation
                        // flag.
                        return base.DisplayName;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the platform can be assigned to the platform configuration.
        /// If it cannot be assigned to the platform configuration, then it will not be displayed in the Platform Configuration Editor's list of platform products.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the platform can be assigned to the platform configuration - otherwise <b>false</b>.
        /// </returns>
        bool IPmRegisteredVEOSPlatform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> boolCall = () => ((IPmRegisteredVEOSPlatform)this).IsAssignable;
                    return m_STAInvoker.Call(boolCall);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return base.IsAssignable;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the type of the platform.
        /// It allows categorizing a platform into a predefined set of fundamental types.
        /// This set of types will be visible in the Platform Configuration Editor.
        /// </summary>
        /// <returns>
        /// Type of the platform
        /// </returns>
        PlatformType IPmRegisteredVEOSPlatform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformType> typeCall = () => ((IPmRegisteredVEOSPlatform)this).Type;
                    return m_STAInvoker.Call(typeCall);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return base.Type;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a unique name that is used to identify the platform.
        /// </summary>
        /// <returns>
        /// Unique name
        /// </returns>
        String IPmRegisteredVEOSPlatform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stringCall = () => ((IPmRegisteredVEOSPlatform)this).UniqueName;
                    return m_STAInvoker.Call(stringCall);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return base.UniqueName;
                    }
                }
            }
        }

        /// <summary>
        /// Downloads a new real-time application from the ControlDesk project, but keeps all loaded applications and resets the whole system.
        /// Applications that were already running will not be stopped. If the new application got last time a CPU allocation by ControlDesk, this will be restored. Otherwise default allocation will be used.
        /// If your application needs parameters to be passed on startup, please refer to LoadRealTimeApplicationControlled in PlatformManager.
        /// </summary>
        /// <param name="ApplicationFullPath">File name of the real-time application to be loaded, including full path.</param>
        /// <remarks>
        /// COM interface supports late binding (IDispatch).
        /// </remarks>
        void IPmRegisteredVEOSPlatform.LoadRealtimeApplication(String ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The path is passed as a delegate argument rather than captured, so the
                // automation thread gets the value supplied by the caller.
                STAInvoker.STACallWrapperVoid<string> voidCall = path => ((IPmRegisteredVEOSPlatform)this).LoadRealtimeApplication(path);
                m_STAInvoker.Call(voidCall, ApplicationFullPath);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.LoadRealtimeApplication(ApplicationFullPath);
                }
            }
        }

        /// <summary>
        /// Downloads a new real-time application from the ControlDesk project, but keeps all loaded applications and resets the whole system.
        ///  Allows for user control about whether to stop the currently running application, to execute argument passing, and to execute starting of a downloaded application.
        ///  Argument passing will fail if there are currently running additional applications that do not support it.
        /// </summary>
        /// <param name="ApplicationFullPath">File name of the real-time application to be loaded, including full path.</param>
        /// <param name="UnloadConflictingApplication">If there is a currently running application, should it be stopped before starting the xodule?</param>
        /// <param name="StartAfterLoading">Shall the downloaded application be started after downloading?</param>
        /// <param name="ReducedCompatibilityBehavior">Ignore warnings about reduced compatibility?</param>
        /// <remarks>
        /// COM interface supports late binding (IDispatch).
        /// </remarks>
        void IPmRegisteredVEOSPlatform.LoadRealtimeApplicationControlled(string ApplicationFullPath, bool UnloadConflictingApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // All four arguments are forwarded in their original order, and the call re-enters
                // this member on the automation thread.
                STAInvoker.STACallWrapperVoid<string, bool, bool, ReducedCompatibilityBehavior> voidCall =
                    (path, unload, start, behavior) => ((IPmRegisteredVEOSPlatform)this).LoadRealtimeApplicationControlled(path, unload, start, behavior);
                m_STAInvoker.Call(voidCall, ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.LoadRealtimeApplicationControlled(ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior);
                }
            }
        }




        #endregion IPmRegisteredVEOSPlatform members


        #region IPmRegisteredVEOSPlatform members for direct API

        /// <summary>
        /// Returns the collection of additional properties.
        /// </summary>
        public IPmProperties Properties 
        {
            get
            {
                // Properties are read from the processor board node found in the constructor, with
                // a new collection on each read.
                return new HardwareNodeBasedPropertiesCollection(node);
            }
        }


        /// <summary>
        /// Allows uploading of a new real-time application from the ControlDesk project, to run on this platform.
        /// It makes sure that the new real-time application presets its parameters and variables properly.
        /// Any other already running real-time applications on the platform will keep on running.
        /// Note: This can cause issues concerning data consistency, as this module will be loaded and started when other
        /// applications are already running. Furthermore, other applications may re-apply parameter sets, so that the new
        /// module's presets might be erased.
        /// </summary>
        /// <param name="ApplicationFullPath">File name of the real-time application to be loaded, including full path.</param>
        /// <param name="StopCurrentlyRunningApplication">If there is a currently running application, should it be stopped before starting the xodule?</param>
        /// <param name="StartAfterLoading">Shall the downloaded application be started after downloading?</param>
        /// <param name="ReducedCompatibilityBehavior">Ignore warnings about reduced compatibility?</param> 
        public void LoadRealtimeApplicationControlled(String ApplicationFullPath, bool StopCurrentlyRunningApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
        {
            // Argument checks happen before any platform state is read, so a bad path fails with
            // ArgumentException even when applications are loaded.
            ThrowIfNotAccessible();
            // Null, empty and nonexistent paths are all rejected with the same parameterless
            // ArgumentException.
            if (String.IsNullOrEmpty(ApplicationFullPath) || !File.Exists(ApplicationFullPath))
            {
                throw new ArgumentException();
            }

            LoadOption lo = LoadOption.None;

            // Only the entry at index 0 is treated as the running application, and only if it is a
            // VEOSExecutableApplication; anything else counts as nothing running.
            VEOSExecutableApplication runningApp = (((IRTApplicationSupportingPlatform)OwnerPlatform).RTApplications.Item(0)) as VEOSExecutableApplication;

            // If the caller declines to stop, an already loaded application aborts the load with
            // InvalidOperationException, and nothing is loaded.
            if (StopCurrentlyRunningApplication)
            {
                lo = lo | LoadOption.StopCurrentlyRunningApplication;
            }
            else if (runningApp != null)
            {
                throw new InvalidOperationException();
            }
            if (StartAfterLoading)
            {
                lo = lo | LoadOption.StartAfterLoading;
            }
            // IgnoreIncompleteIO takes precedence; when both flags are set, only
            // IgnoreIncompletelyConfiguredIO is passed and the incompatible-settings flag is
            // dropped.
            if (ReducedCompatibilityBehavior.HasFlag(ReducedCompatibilityBehavior.IgnoreIncompleteIO))
            {
                lo = lo | LoadOption.IgnoreIncompletelyConfiguredIO;
            }
            else if (ReducedCompatibilityBehavior.HasFlag(ReducedCompatibilityBehavior.IgnoreIncompatibleIOSettings))
            {
                lo = lo | LoadOption.IgnoreIncompatibleIOSettings;
            }
            // DontResetProcessingUnits is always added, whatever options the caller passes.
            lo = lo | LoadOption.DontResetProcessingUnits;

            this.LoadApplication(ApplicationFullPath, lo);
        }
        #endregion
    }
}
