/*
 * Exposes one platform's XIL API MA port to COM automation clients: the port state, the current
 * configuration path, loading a configuration, and starting, stopping or disconnecting the
 * simulation. Each member exists twice. The public member checks disposal and forwards to the
 * owner platform or to its XILAPIAccess. The explicit IPmXILAPIMAPort member is what callers reach
 * through the COM default interface. It re-dispatches itself through the shared STAInvoker when
 * InvokeRequired is set, and otherwise runs the public member inside an AutomationFlag scope.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.Common.XILAPIAccess.Wrapper;

using torneTec.PlatformManagement.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Automation facade of the XIL API MA port of a platform.
    /// </summary>
    [ComVisible(true), ComDefaultInterface(typeof(IPmXILAPIMAPort)), ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class XILMAPortFacade : BaseXILAPIAutomation, IPmXILAPIMAPort
    {
        /// <summary>
        /// One invoker per facade instance is shared by every explicit interface member, and its
        /// InvokeRequired decides whether a call is re-dispatched through Call.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// The platform is handed to the base class, and members below reach it through the
        /// inherited OwnerPlatform and XILAPIPlatform.
        /// </summary>
        public XILMAPortFacade(IPlatformObject platform) : base(platform)
        {
        }

        /// <summary>
        /// ConfigurationFile property
        /// </summary>
        /// <value>string: The configuration file.</value>
        public string ConfigurationFile
        {
            get
            {
                ThrowIfDisposed();

                // When ApiConfiguration is null, the getter returns an empty string instead of
                // dereferencing FullPath.
                if (this.XILAPIPlatform.XILAPIAccess.ApiConfiguration != null)
                {
                    return (this.XILAPIPlatform.XILAPIAccess.ApiConfiguration.FullPath);
                }

                return string.Empty;
            }
        }

        public IPmXILAPIMAPortImplementation Implementation
        {
            get
            {
                ThrowIfDisposed();

                // A new wrapper is built from the current ApiInfo on every read, so two reads
                // return two distinct objects.
                return new XILMAPortImplementationAutomationFacade(XILAPIPlatform.XILAPIAccess.ApiInfo);
            }
        }

        /// <summary>
        /// Returns the state of a platform as one of the values specified by the XILAPIMAPortState enumeration.
        /// </summary>
        /// <value>XILAPIMAPortState:State</value>
        public XILAPIMAPortState State
        {
            get
            {
                ThrowIfDisposed();

                // The three listed APIState values map one to one onto the automation enum, and
                // any other value throws NotSupportedException rather than being given a default
                // state.
                switch (this.XILAPIPlatform.XILAPIAccess.State)
                {
                    case APIState.Disconnected:
                        return XILAPIMAPortState.Disconnected;
                    case APIState.Configured:
                        return XILAPIMAPortState.Configured;
                    case APIState.SimulationStarted:
                        return XILAPIMAPortState.SimulationStarted;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Closes the connection between the simulation software and the platform and cleans up related resources. The simulation must be stopped.
        /// </summary>
        public void Disconnect()
        {
            ThrowIfDisposed();

            // Disconnect, configuration, start and stop run only when the owner is a
            // XILAPIPlatform. Any other owner type gets a COMException carrying the
            // Wrong_platform_type resource text.
            if (this.OwnerPlatform is XILAPIPlatform)
            {
                (this.OwnerPlatform as XILAPIPlatform).Disconnect();
            }
            else
            {
                throw new COMException(torneTec.PlatformManagement.Properties.Resources.Wrong_platform_type);
            }
        }

        /// <summary>
        ///  Loads a configuration and configures all XIL API implementations.
        /// </summary>
        /// <param name="ConfigurationPath">Path to configuration that should be loaded and configured.</param>
        /// <param name="forceConfiguration">Specifies if a forced configuration should be performed. A forced configuration allows overriding the variable descriptions of the extensions in the platform.</param>
        public void LoadAndConfigure(string ConfigurationPath, bool forceConfiguration)
        {
            ThrowIfDisposed();

            if (this.OwnerPlatform is XILAPIPlatform)
            {
                try
                {
                    // The configuration is built from the path alone, with null passed for the
                    // list argument.
                    ApiConfigurationInfo configuration = new ApiConfigurationInfo(ConfigurationPath, (IList<string>)null);

                    // For example, forceConfiguration true becomes ForceConfigMode.YES and false
                    // becomes ForceConfigMode.NO before it reaches Configure.
                    ForceConfigMode forceConfigurationMode = forceConfiguration ? ForceConfigMode.YES : ForceConfigMode.NO;

                    (this.OwnerPlatform as XILAPIPlatform).Configure(configuration, forceConfigurationMode);
                }
                catch (Exception exception)
                {
                    // Any failure while building or applying the configuration is rethrown as a
                    // COMException holding only the original message, so the inner exception and
                    // its stack trace do not travel with it.
                    throw new COMException(exception.Message); // to suppress the exception to the end-user, otherwise have to deal with AutomationException stuff
                }
            }
            else
            {
                throw new COMException(torneTec.PlatformManagement.Properties.Resources.Wrong_platform_type);
            }
        }

        /// <summary>
        /// Starts the simulation on the real-time hardware.
        /// </summary>
        public void StartSimulation()
        {
            ThrowIfDisposed();

            if (this.OwnerPlatform is XILAPIPlatform)
            {
                (this.OwnerPlatform as XILAPIPlatform).StartSimulation();
            }
            else
            {
                throw new COMException(torneTec.PlatformManagement.Properties.Resources.Wrong_platform_type);
            }
        }

        /// <summary>
        /// Stops the simulation on the real-time hardware.
        /// </summary>
        public void StopSimulation()
        {
            ThrowIfDisposed();

            if (this.OwnerPlatform is XILAPIPlatform)
            {
                (this.OwnerPlatform as XILAPIPlatform).StopSimulation();
            }
            else
            {
                throw new COMException(torneTec.PlatformManagement.Properties.Resources.Wrong_platform_type);
            }
        }

        IPmXILAPIMAPortImplementation IPmXILAPIMAPort.Implementation
        {
            get
            {
                // When re-dispatch is required, the lambda re-enters this explicit getter through
                // the interface on the invoker's side, and Call returns its result to the original
                // caller.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmXILAPIMAPortImplementation> call = () => ((IPmXILAPIMAPort)this).Implementation;
                    return m_STAInvoker.Call<IPmXILAPIMAPortImplementation>(call);
                }

                // The using block sets the AutomationFlag with true around the public getter and
                // disposes it on return, even if the getter throws.
                using (new AutomationFlag(true))
                {
                    return Implementation;
                }
            }
        }

        string IPmXILAPIMAPort.ConfigurationFile
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = () => ((IPmXILAPIMAPort)this).ConfigurationFile;
                    return m_STAInvoker.Call<string>(call);
                }

                using (new AutomationFlag(true))
                {
                    return ConfigurationFile;
                }
            }
        }

        XILAPIMAPortState IPmXILAPIMAPort.State
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // A NotSupportedException from the public State getter starts inside this same
                    // dispatch path.
                    STAInvoker.STACallWrapper<XILAPIMAPortState> call = () => ((IPmXILAPIMAPort)this).State;
                    return m_STAInvoker.Call<XILAPIMAPortState>(call);
                }

                using (new AutomationFlag(true))
                {
                    return State;
                }
            }
        }

        void IPmXILAPIMAPort.Disconnect()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Void members pass an STACallWrapperVoid and return right after Call, so the
                // local branch below does not run a second time for the same request.
                STAInvoker.STACallWrapperVoid call = () => ((IPmXILAPIMAPort)this).Disconnect();
                m_STAInvoker.Call(call);
                return;
            }

            using (new AutomationFlag(true))
            {
                Disconnect();
            }
        }

        void IPmXILAPIMAPort.LoadAndConfigure(string ConfigurationPath, bool ForceConfiguration)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The path and force flag are handed to Call as arguments rather than captured,
                // and the lambda forwards them unchanged to the explicit LoadAndConfigure.
                STAInvoker.STACallWrapperVoid<string, bool> call = (path, force) => ((IPmXILAPIMAPort)this).LoadAndConfigure(path, force);
                m_STAInvoker.Call<string, bool>(call, ConfigurationPath, ForceConfiguration);
                return;
            }

            using (new AutomationFlag(true))
            {
                // The public LoadAndConfigure runs here, so configuration errors still reach the
                // automation caller as COMException with the original message.
                LoadAndConfigure(ConfigurationPath, ForceConfiguration);
            }
        }

        void IPmXILAPIMAPort.StartSimulation()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid call = () => ((IPmXILAPIMAPort)this).StartSimulation();
                m_STAInvoker.Call(call);
                return;
            }

            using (new AutomationFlag(true))
            {
                // The facade checks no State before forwarding start or stop, so this code does
                // not enforce a calling order such as configuring before starting.
                StartSimulation();
            }
        }

        void IPmXILAPIMAPort.StopSimulation()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid call = () => ((IPmXILAPIMAPort)this).StopSimulation();
                m_STAInvoker.Call(call);
                return;
            }

            using (new AutomationFlag(true))
            {
                StopSimulation();
            }
        }
    }
}
