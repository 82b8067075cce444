// Stand-in for the VEOS simulation access API (the outside simulator's client library): the
// simulation contracts that 067 calls. The simulation itself runs in the stand-in kernel
// (stubs/VeosKernel, bin/VeosKernel.exe), reached over TCP by VeosAccess.
using System;
using System.Collections.Generic;

namespace torneTec.Common.ProductApis.VeosSimulationAccess.Simulation
{
    public enum ApplicationProcessType { Controller, Environment, VEcu }

    public enum SimulatorStateType { Unloaded, initialized, deinitialized, Loaded, Running, Stopped, Paused, Disposed }

    public enum SimulationSettingType { RealTimeAccelerationFactor, SingleStepTime, StopTime, PauseTime }

    public interface IApplicationProcess
    {
        string Name { get; }
        ApplicationProcessType Type { get; }
        ulong ApplicationId { get; }
        string Hash { get; }
        double Offset { get; }
        double Drift { get; }
        string Author { get; }
        DateTime BuildTime { get; }
        string Description { get; }
    }

    public interface IExecutableApplication
    {
        string Name { get; }
        string FilePath { get; }
        DateTime BuildTime { get; }
        IEnumerable<IApplicationProcess> ApplicationProcesses { get; }
    }

    public interface ISimulationSettings
    {
        double RealTimeAccelerationFactor { get; set; }
        double PauseTime { get; set; }
        double StepTime { get; set; }
        double StopTime { get; set; }
        event EventHandler<SimulationSettingEventArgs> SimulationSettingChanged;
    }

    public interface ISimulation
    {
        IExecutableApplication Initialize(string osaPath);
        void Load();
        void Start();
        void Stop();
        void Pause();
        void Step();
        void Unload();
        bool IsOsaFileLoaded(string osaPath);
        ISimulationSettings SimulationSettings { get; }
        event EventHandler<ExecutableApplicationInitializedEventArgs> ExecutableApplicationInitialized;
        event EventHandler<SimulatorStateEventArgs> ExecutableApplicationUnloaded;
        event EventHandler<SimulatorStateEventArgs> SimulationStarted;
        event EventHandler<SimulatorStateEventArgs> SimulationStopped;
        event EventHandler<SimulatorStateEventArgs> SimulationPaused;
        event EventHandler<SimulatorStateEventArgs> SimulationContinued;
        event EventHandler<SimulatorStateEventArgs> SimulationTerminated;
    }

    public class SimulatorStateEventArgs : EventArgs
    {
        public SimulatorStateEventArgs(SimulatorStateType state) { State = state; }
        public SimulatorStateType State { get; private set; }
    }

    public class ExecutableApplicationInitializedEventArgs : SimulatorStateEventArgs
    {
        public ExecutableApplicationInitializedEventArgs(IExecutableApplication application, SimulatorStateType state) : base(state) { ExecutableApplication = application; }
        public IExecutableApplication ExecutableApplication { get; private set; }
    }

    public class SimulationSettingEventArgs : EventArgs
    {
        public SimulationSettingEventArgs(SimulationSettingType setting) { SimulationSetting = setting; }
        public SimulationSettingType SimulationSetting { get; private set; }
    }
}

namespace torneTec.Common.ProductApis.VeosSimulationAccess.Exceptions
{
    public class VeosAccessException : Exception
    {
        public VeosAccessException(string message) : base(message) { }
    }
}
