/*
 * Declares capture handling keyed by capture name. It covers registering tasks, signals and
 * hardware polling tasks, and the prestart, start and stop steps, each as a parameterless overload
 * and a per-capture overload. GetData returns one fetch as an ICaptureResult.
 */
using System;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model.Access;

/// <summary>
/// Captures of model variables, one per named capture on a task of the model.
/// </summary>
public interface IMeasurement
{
    void CreateHardwarePollingTaskInfo(string captureName);

    /// <summary>
    /// xPosition and yPosition default to -1 when the caller gives no position.
    /// </summary>
    void CreateSignalInfo(string captureName, string signalName, IVariableInfo variableInfo, long xPosition = -1, long yPosition = -1);

    void CreateTaskInfo(int taskId, string captureName, ulong downSamplingFactor, ITriggeredCaptureInfo trigger);

    void ExecuteSyncAction(Action action);

    CaptureState GetCaptureState(string captureName);

    ICaptureResult GetData(string captureName);

    IPositionInfo GetSignalPosition(string captureName, string signalName);

    ulong GetTaskSize(string captureName);

    void InitialMeasurement();

    void InitialMeasurement(string captureName);

    void PreStartMeasurement();

    void PreStartMeasurement(string taskName);

    void RemoveTask(string taskName);

    /// <summary>
    /// Takes the same down-sampling factor and trigger that CreateTaskInfo takes, keyed by capture
    /// name instead of task id.
    /// </summary>
    void RestartMeasurement(string captureName, ulong downSamplingFactor, ITriggeredCaptureInfo trigger);

    void StartMeasurement();

    void StartMeasurement(string captureName);

    void StopMeasurement();

    void StopMeasurement(string captureName);

    void SynchronizeVariableObserver(string variableName, object value, long xPosition = -1, long yPosition = -1);
}
