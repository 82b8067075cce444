/*
 * Declares what a port wrapper offers: configuring it, starting and stopping simulation,
 * disconnecting, reading target time and tasks, and creating calibration and capture wrappers.
 */
namespace torneTec.Common.XILAPIAccess.Wrapper;

using torneTec.Common.XILAPIAccess.Wrapper.Interfaces;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using System.Collections.Generic;

public interface IMAPortWrapper
{
    event SimulationStartedEventHandler SimulationStartedEvent;

    /// <summary>
    /// The enum's aliases name the same values, so CONFIGURED is SimulationStopped and CONNECTED is
    /// SimulationStarted.
    /// </summary>
    APIStateInternal State { get; }
    long TargetTimeFrequency { get; }
    List<ITaskInfo> Tasks { get; }
    IVariableInfosWrapper VariableInfosWrapper { get; }

    void Configure(IAPIConfigurationInfo apiConfigurationInfo, bool forceConfiguration);
    ICalibrationWrapper CreateCalibration();
    ICaptureWrapper CreateCapture(Access.Capture.Capture capture);
    void Disconnect();
    void Dispose();
    void GetTargetTimeEx(out long targetTime, out long preTime, out long postTime);
    void StartSimulation();
    void StopSimulation();
}
