/*
 * Declares the contract for one XIL API model access port. It covers the connection life cycle
 * through Configure, Disconnect and Dispose, starting and stopping the simulation, reading
 * variable descriptions and target time, and the Measurement and Calibration sub-interfaces.
 */
using System;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Access.Calibration;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Access;

/// <summary>
/// Access to one XIL API model access port: life cycle, simulation, variables, measurement and
/// calibration.
/// </summary>
public interface IXILAPIAccess : IDisposable
{
    IAPIConfigurationInfo ApiConfiguration { get; }

    IAPIInfo ApiInfo { get; }

    ICalibration Calibration { get; }

    bool IsInitialized { get; }

    IMeasurement Measurement { get; }

    APIState State { get; }

    long TargetTimeFrequency { get; }

    /// <summary>
    /// forceConfigMode picks how the configuration is applied; ForceConfigMode aliases such as YES
    /// and NO resolve to the same four modes.
    /// </summary>
    void Configure(IAPIConfigurationInfo apiConfigurationInfo, ForceConfigMode forceConfigMode, ConfigureEnvironment configureEnvironment);

    void Disconnect();

    void GetTargetTimeEx(out long targetTime, out long preTime, out long postTime);

    IVariableDescriptionInfos GetVariableDescriptionInfos();

    void Initialize(IAPIInfo apiInfoArg);

    void ReloadConfiguration();

    void StartSimulation();

    void StopSimulation();
}
