using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// A platform that keeps the register info it was registered with.
    /// </summary>
    public interface IPlatformRegister
    {
        IPlatformRegisterInfo RegisterInfo { get; }
    }

    /// <summary>
    /// A processing unit of a platform (a SCALEXIO or cluster member, a VEOS VPU).
    /// </summary>
    public interface IProcessingUnit : PlatformInterfaces.IHardwareTree
    {
        IPlatformRegisterInfo RegisterInfo { get; }

        string IPAddress { get; }

        string MACAddress { get; }
    }

    /// <summary>
    /// A platform made of processing units.
    /// </summary>
    public interface IProcessingUnitOwningPlatform
    {
        IEnumerable<IProcessingUnit> ProcessingUnits { get; }
    }
}
