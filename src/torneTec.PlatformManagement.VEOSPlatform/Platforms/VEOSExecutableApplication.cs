/*
 * Tracks a loaded executable inside a simulation and exposes start, stop, pause, step and unload
 * control over it. State is seeded from the simulator state given at construction. It is then
 * updated both from five simulation events and from the control methods, and
 * PropertyChanged("State") fires only on a real change. The constructor creates one application
 * part per process. Each part gets lambdas that read this object's State, FullPath and IsAlive
 * live. Dispose detaches the event handlers and sets a flag, after which control methods return
 * false and getters return defaults.
 */
using torneTec.Common.ProductApis.VeosSimulationAccess.Simulation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ComAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Platforms
{
    public class VEOSExecutableApplication : IControllableRealTimeApplication2, IOfflineSimulationApplication, IDisposable, INotifyPropertyChanged
    {
        private ISimulation simulation;
        private Action SignalUnloadFunctor;
        private IExecutableApplication exeApp;
        /// <summary>
        /// Holds the boxed ApplicationState. The Unloaded initializer is always overwritten in the
        /// constructor.
        /// </summary>
        private object currentState = ApplicationState.Unloaded;
        /// <summary>
        /// Serializes state writes with the control calls that drive the simulation.
        /// </summary>
        private readonly object stateLock = new object();
        /// <summary>
        /// Once true, every getter returns its default and every control method returns false.
        /// </summary>
        private bool disposedValue = false;

        delegate bool StateChangeFunctor();
        delegate ApplicationState StateGetterFunctorType();

        public VEOSExecutableApplication(ISimulation sim, Action unloadFunctor, string IPAddress, IExecutableApplication exeApp, SimulatorStateType initialState)
        {
            this.SignalUnloadFunctor = unloadFunctor;
            this.simulation = sim;
            // State is set before the handlers are attached, so an early event cannot be
            // overwritten by the initial value.
            currentState = SimulatorToAppState(initialState);
            simulation.SimulationContinued += Simulation_StateChanged;
            simulation.SimulationPaused += Simulation_StateChanged;
            simulation.SimulationStarted += Simulation_StateChanged;
            simulation.SimulationStopped += Simulation_StateChanged;
            simulation.SimulationTerminated += Simulation_StateChanged;
            this.IPAddress = IPAddress;
            this.exeApp = exeApp;
            var appParts = new List<IRealTimeApplicationPart>();
            foreach (var appPart in exeApp.ApplicationProcesses)
            {
                // The lambdas capture this object, not snapshots. After Dispose, each part's
                // IsAlive turns false and its ApplicationState throws.
                appParts.Add(new VEOSApplicationPart(appPart, () => this.State, () => this.FullPath, this.IPAddress, () => this.IsAlive));
            }
            this.ApplicationParts = appParts;
        }

        /// <summary>
        /// Simulator Disposed maps to Terminated, and any unlisted value falls back to Loaded.
        /// </summary>
        private ApplicationState SimulatorToAppState(SimulatorStateType state)
        {
            switch (state)
            {
                case SimulatorStateType.Loaded:
                    return ApplicationState.Loaded;
                case SimulatorStateType.Running:
                    return ApplicationState.Running;
                case SimulatorStateType.Stopped:
                    return ApplicationState.Stopped;
                case SimulatorStateType.Paused:
                    return ApplicationState.Paused;
                case SimulatorStateType.Disposed:
                    return ApplicationState.Terminated;
                default:
                    return ApplicationState.Loaded;
            }
        }

        /// <summary>
        /// All five events share this handler. The new state comes from the event arguments, not
        /// from which event fired.
        /// </summary>
        private void Simulation_StateChanged(object sender, SimulatorStateEventArgs e)
        {
            State = SimulatorToAppState(e.State);
        }

        public VEOSExecutableApplication(ISimulation sim, Action unloadFunctor, string IPAddress, ExecutableApplicationInitializedEventArgs args) :
            this(sim, unloadFunctor, IPAddress, args.ExecutableApplication, args.State)
        {
        }

        public ApplicationState State
        {
            get
            {
                // After disposal this reports Unloaded regardless of the last stored value.
                return disposedValue ? ApplicationState.Unloaded : (ApplicationState)currentState;
            }

            private set
            {
                // Unknown values and unchanged values are ignored, so no event fires for them. The
                // test is repeated under the lock because another thread may change currentState
                // between the first check and acquiring it. Handlers run on the setting thread
                // while stateLock is held.
                if ((ApplicationState)currentState != value 
                    && value != ApplicationState.Unknown)
                {
                    lock (stateLock)
                    {
                        if ((ApplicationState)currentState != value 
                            && value != ApplicationState.Unknown)
                        {
                            currentState = value;
                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("State"));
                        }
                    }
                }
            }
        }

        public IEnumerable<IRealTimeApplicationPart> ApplicationParts { get; private set; }

        /// <summary>
        /// Returns true unless the object has been disposed
        /// </summary>
        internal bool IsAlive { get { return disposedValue == false; } }

        public IComAccessibleApplicationParts RealTimeApplicationParts
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns 0 after disposal, otherwise the hash code of the executable object.
        /// </summary>
        public ulong ID { get { return disposedValue ? 0ul : (ulong)exeApp.GetHashCode(); } }

        /// <summary>
        /// Calls the simulation and sets Running under the lock. When the Started event later
        /// reports Running, the setter sees no change and raises no second notification. Exceptions
        /// from simulation.Start propagate, and false is returned only when disposed.
        /// </summary>
        public bool Start()
        {
            if (disposedValue == false)
            {
                lock (stateLock)
                {
                    simulation.Start();
                    State = ApplicationState.Running;
                    return true;
                }
            }
            return false;
        }

        public bool Stop()
        {
            if (disposedValue == false)
            {
                lock (stateLock)
                {
                    simulation.Stop();
                    State = ApplicationState.Stopped;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The unload callback runs before the simulation unloads, without the lock. State is not
        /// set here and changes only if the simulation raises an event.
        /// </summary>
        public bool Unload()
        {
            if (!disposedValue)
            {
                SignalUnloadFunctor?.Invoke();
                simulation.Unload();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Steps without taking the lock or changing State. Any state update depends on simulation
        /// events.
        /// </summary>
        public bool SingleStep()
        {
            if (!disposedValue)
            {
                simulation.Step();
                return true;
            }
            return false;
        }

        public bool Pause()
        {
            if (!disposedValue)
            {
                lock (stateLock)
                {
                    simulation.Pause();
                    State = ApplicationState.Paused;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// DateTime.MinValue marks a disposed object.
        /// </summary>
        public DateTime BuildDateTime
        {
            get { return disposedValue ? DateTime.MinValue : exeApp.BuildTime; }
        }

        public string FullPath
        {
            get
            {
                return disposedValue ? string.Empty : exeApp.FilePath;
            }
        }

        public string Name
        {
            get
            {
                return disposedValue ? string.Empty : exeApp.Name;
            }
        }

        /// <summary>
        /// Private and used only to pass the address to each application part at construction.
        /// </summary>
        private string IPAddress { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With disposing false, only the flag is set and the handlers stay attached. Repeat calls
        /// do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    simulation.SimulationContinued -= Simulation_StateChanged;
                    simulation.SimulationPaused -= this.Simulation_StateChanged;
                    simulation.SimulationStarted -= this.Simulation_StateChanged;
                    simulation.SimulationStopped -= this.Simulation_StateChanged;
                    simulation.SimulationTerminated -= this.Simulation_StateChanged;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
