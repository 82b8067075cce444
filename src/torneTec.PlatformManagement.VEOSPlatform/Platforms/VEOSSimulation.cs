/*
 * Wraps a VEOS simulation access object and keeps its loaded executable application in a
 * lock-guarded list, re-raising changes as PropertyChanged notifications. The constructor
 * subscribes to the simulation's initialize, unload and settings events, connects, and wraps any
 * application that is already loaded. Later events dispose the wrapped application and then either
 * replace it with a new one or clear the list. Control commands and state queries act only on the
 * first list entry. Dispose unsubscribes the handlers, drops the unload callback and disposes the
 * wrapped applications.
 */
using torneTec.Common.ProductApis.VeosSimulationAccess;
using torneTec.Common.ProductApis.VeosSimulationAccess.Exceptions;
using torneTec.Common.ProductApis.VeosSimulationAccess.Simulation;
using torneTec.PlatformManagement.Automation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace torneTec.PlatformManagement.Platforms
{
    internal class VEOSSimulation : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Stays null when the access object has no simulation; HasSimulationSettings then reports
        /// false and VEOSSimulationSettings returns null.
        /// </summary>
        private ISimulation Simulation { get; set; }

        /// <summary>
        /// Doubles as the lock object, so it is cleared and refilled in place and never reassigned;
        /// the VEOSExecutableApps setter moves the Item_PropertyChanged subscription onto its
        /// contents.
        /// </summary>
        private List<VEOSExecutableApplication> veosExecutableApps = new List<VEOSExecutableApplication>();
        /// <summary>
        /// Handed to each wrapped application, and invoked by UnloadSimulation before the
        /// simulation itself is unloaded.
        /// </summary>
        private Action UnloadEventFunctor;
        private bool isDisposed;
        
        public VEOSSimulation(IVeosAccess access)
        {
            // Without a simulation nothing is subscribed and no connection is made, so IPAddress
            // stays null and the list stays empty.
            if(access.Simulation != null)
            {
                Simulation = access.Simulation;
                Simulation.ExecutableApplicationInitialized += Simulation_ExecutableApplicationChanged;
                Simulation.ExecutableApplicationUnloaded += Simulation_ExecutableApplicationChanged;
                Simulation.SimulationSettings.SimulationSettingChanged += SimulationSettings_SimulationSettingChanged;

                var connectResult = access.Connect();

                if (access.EndPoint != null)
                {
                    // Must be set before any application is created here, because each wrapped
                    // application receives the IPAddress value at construction.
                    IPAddress = access.EndPoint.IpAddress.ToString();
                }
               
                if(connectResult.ExecutableApplication != null)
                {
                    // When the two-argument constructor is used, this runs before it assigns
                    // UnloadEventFunctor, so the application created here reads the callback
                    // only when it signals its unload.
                    VEOSExecutableApps = new VEOSExecutableApplication[] { new VEOSExecutableApplication(Simulation, () => UnloadEventFunctor?.Invoke(), IPAddress, connectResult.ExecutableApplication, connectResult.State) };
                }
            }
        }

        public VEOSSimulation(IVeosAccess access, Action unloadEventFunctor)
            : this(access)
        {
            // Dispose sets this back to null, after which every ?.Invoke on it does nothing.
            this.UnloadEventFunctor = unloadEventFunctor;
        }

        private void SimulationSettings_SimulationSettingChanged(object sender, SimulationSettingEventArgs e)
        {
            // The setter ignores the assigned value and only raises a change notification for
            // VEOSSimulationSettings; the getter always reads the live settings from Simulation.
            VEOSSimulationSettings = null;
            // A second notification is named after the changed setting, using its ToString text.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e.SimulationSetting.ToString()));
        }
        
        private void Simulation_ExecutableApplicationChanged(object sender, EventArgs e)
        {
            // On initialize, the old wrappers are disposed and replaced by exactly one new
            // wrapper; on a SimulatorStateEventArgs the list is only cleared; any other EventArgs
            // type is ignored.
            if (e is ExecutableApplicationInitializedEventArgs)
            {
                if (this.VEOSExecutableApps != null)
                {
                    foreach (var app in this.VEOSExecutableApps)
                        app.Dispose();
                }

                // Clearing first unsubscribes the old items, so the disposed wrappers can no
                // longer forward State changes; listeners get two VEOSExecutableApps
                // notifications, one for empty and one for the new entry.
                VEOSExecutableApps = null;
                var args = (ExecutableApplicationInitializedEventArgs)e;
                // The state reported by the event is passed on unchanged.
                VEOSExecutableApps = new VEOSExecutableApplication[] { new VEOSExecutableApplication(Simulation, UnloadEventFunctor, IPAddress, args.ExecutableApplication, args.State) };
            }
            else if (e is SimulatorStateEventArgs)
            {
                if (this.VEOSExecutableApps != null)
                {
                    foreach (var app in this.VEOSExecutableApps)
                        app.Dispose();
                }

                VEOSExecutableApps = null;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (!isDisposed)
            {
                if (Simulation != null)
                {
                    Simulation.ExecutableApplicationInitialized -= Simulation_ExecutableApplicationChanged;
                    Simulation.ExecutableApplicationUnloaded -= Simulation_ExecutableApplicationChanged;
                    Simulation.SimulationSettings.SimulationSettingChanged -= SimulationSettings_SimulationSettingChanged;
                }
                UnloadEventFunctor = null;
                isDisposed = true;

                // Wrappers are disposed after the simulation events are detached, so no event can
                // add a new wrapper while the old ones are being disposed.
                if (this.VEOSExecutableApps != null)
                {
                    foreach (var app in this.VEOSExecutableApps)
                        app.Dispose();
                }
                // This still raises a VEOSExecutableApps notification, because the PropertyChanged
                // subscribers are not removed.
                VEOSExecutableApps = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public void StartSimulation()
        {
            // Holding the same lock as the setter keeps an event-driven replacement from
            // interleaving with the command; the HasSimulation check takes the lock again, which
            // Monitor allows on the same thread.
            lock (veosExecutableApps)
            {
                if (HasSimulation)
                    veosExecutableApps.First().Start();
            }
        }

        internal void StopSimulation()
        {
            lock (veosExecutableApps)
            {
                if (HasSimulation)
                    veosExecutableApps.First().Stop();
            }
        }

        internal void PauseSimulation()
        {
            lock (veosExecutableApps)
            {
                if (HasSimulation)
                    veosExecutableApps.First().Pause();
            }
        }

        internal void StepSimulation()
        {
            lock (veosExecutableApps)
            {
                if (HasSimulation)
                    veosExecutableApps.First().SingleStep();
            }
        }

        public bool HasSimulation
        {
            // Counts a snapshot copy, so an empty list gives false and every state query below
            // falls back to its default.
            get { return VEOSExecutableApps.Count() > 0; }
        }

        public bool HasSimulationSettings
        {
            get { return this.Simulation != null && this.Simulation.SimulationSettings != null; }
        }

        public bool HasStartableSimulation
        {
            get
            {
                if (HasSimulation)
                {
                    // Startable means Ready or Paused, so a paused application can be resumed by
                    // StartSimulation.
                    if (VEOSExecutableApps.First().State == ApplicationState.Ready || VEOSExecutableApps.First().State == ApplicationState.Paused)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool HasStopableApplication
        {
            get
            {
                if (HasSimulation)
                {
                    // Stoppable means Ready or Running; a Paused application is not reported as
                    // stoppable.
                    if (VEOSExecutableApps.First().State == ApplicationState.Ready || VEOSExecutableApps.First().State == ApplicationState.Running)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool HasPausableApplication
        {
            get
            {
                if (HasSimulation)
                {
                    // Only Running counts as pausable.
                    if (VEOSExecutableApps.First().State == ApplicationState.Running)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        internal void UnloadSimulation()
        {
            if (this.HasSimulation)
            {
                // The callback runs before Unload, and only while a wrapper exists; with an empty
                // list neither happens.
                UnloadEventFunctor?.Invoke();
                this.Simulation.Unload();
            }
        }

        internal VEOSExecutableApplication Download(string osaPath)
        {
            VEOSExecutableApplication createdApp = null;
            try
            {
                // The returned wrapper starts in the initialized state and is not added to the
                // list; the list changes only when the simulation raises
                // ExecutableApplicationInitialized.
                createdApp = new VEOSExecutableApplication(Simulation, UnloadEventFunctor, IPAddress, Simulation.Initialize(osaPath), SimulatorStateType.initialized);
                Simulation.Load();
            }
            catch (VeosAccessException)
            {
                // Access exceptions pass to the caller unchanged; in that case Load is not reached
                // and no wrapper is returned.
                throw;
            }

            return createdApp;
        }

        public string SimulationPath
        {
            get
            {
                if (HasSimulation)
                {
                    return this.VEOSExecutableApps.First().FullPath;
                }

                // An empty string, not null, signals that no application is wrapped.
                return string.Empty;
            }
        }

        public DateTime SimulationDateTime
        {
            get
            {
                if (HasSimulation)
                {
                    return this.VEOSExecutableApps.First().BuildDateTime;
                }

                // DateTime.MinValue is returned when no application is wrapped.
                return DateTime.MinValue;
            }
        }

        internal ApplicationState SimulationState
        {
            get
            {
                if (HasSimulation)
                {
                    return this.VEOSExecutableApps.First().State;
                }

                return ApplicationState.Unknown;
            }
            set
            {
                // The assigned value is discarded; assigning only raises the notification, which
                // Item_PropertyChanged also raises when a wrapper's State changes.
                OnPropertyChanged(nameof(SimulationState));
            }
        }

        public string SimulationName
        {
            get
            {
                var name = string.Empty;
                if (HasSimulation)
                {
                    name = VEOSExecutableApps.First().Name;
                }

                return name;
            }
        }

        internal bool IsSimulationDownloaded(string simulation)
        {
            // The && short-circuit means IsOsaFileLoaded is asked only while an application is
            // wrapped.
            return HasSimulation && this.Simulation.IsOsaFileLoaded(simulation);
        }

        public ISimulationSettings VEOSSimulationSettings
        {
            get
            {
                if (HasSimulationSettings)
                {
                    return this.Simulation.SimulationSettings;
                }

                return null;
            }
            set
            {
                OnPropertyChanged(nameof(VEOSSimulationSettings));
            }
        }

        public IEnumerable<VEOSExecutableApplication> VEOSExecutableApps
        {
            get
            {
                lock (veosExecutableApps)
                {
                    // Returns a copy, so callers can enumerate without holding the lock while the
                    // list is being replaced.
                    return veosExecutableApps.ToList();
                }
            }
            set
            {
                lock (veosExecutableApps)
                {
                    // Assigning null to an already empty list returns early and raises no
                    // notification.
                    if (value == null && veosExecutableApps.Count == 0) return;

                    foreach (var item in veosExecutableApps)
                    {
                        item.PropertyChanged -= Item_PropertyChanged;
                    }

                    veosExecutableApps.Clear();

                    if (value != null)
                    {
                        veosExecutableApps.AddRange(value);

                        foreach (var item in veosExecutableApps)
                        {
                            item.PropertyChanged += Item_PropertyChanged;
                        }
                    }
                }

                // Raised outside the lock, so handlers that read VEOSExecutableApps take the lock
                // afresh rather than inside the setter.
                OnPropertyChanged(nameof(VEOSExecutableApps));
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only State changes are forwarded, and they are renamed to SimulationState for
            // listeners of this object.
            if (e.PropertyName == "State")
            {
                OnPropertyChanged(nameof(SimulationState));
            }
        }

        /// <summary>
        /// Set once in the constructor, and only when the access object has an endpoint.
        /// </summary>
        private string IPAddress { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling member's name; the callers here all pass a nameof
        /// value explicitly instead.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
