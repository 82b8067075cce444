/*
 * Exposes an access object and controls a platform: configure it from given info or from the last
 * configuration, start and stop simulation, and disconnect.
 */
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Platform;

public interface IXILAPIPlatform
{
    IXILAPIAccess XILAPIAccess { get; }

    void Configure(IAPIConfigurationInfo apiConfigurationInfo);

    void ConfigureLastConfiguration();

    void Disconnect();

    string GetConfigurationPathInterActive();

    void StartSimulation();

    void StopSimulation();
}
