using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// A processor board that can be a member of a multiprocessor system: the system loads,
    /// stops and resets its members through the handle of each member's board.
    /// </summary>
    public interface IMultiprocessorMember
    {
        bool IsMpMember { get; set; }

        string ProcessorName { get; set; }

        /// <summary>The multiprocessor platform the board is a member of, or null.</summary>
        IPlatformObject ParentPlatform { get; set; }

        /// <summary>Loads the member's part of a multiprocessor application; null where it is not loaded.</summary>
        IRealTimeApplication LoadMPApplication(string applicationFullPath, LoadOption options, IClibPlatformAccess platformAccess);

        bool IsMemberApplicationTerminated(IClibPlatformAccess platformAccess);

        void WriteOptionalCPUArray(IList<int> serialNumbers, IClibPlatformAccess platformAccess);

        void ClearOptionalCPUArray(IClibPlatformAccess platformAccess);

        bool ResetRtp(IClibPlatformAccess platformAccess);

        bool WriteHWCheckKeyword(IClibPlatformAccess platformAccess);

        bool StartHardwareCheckLoop(IClibPlatformAccess platformAccess);

        bool WaitForHardwareCheckLoop(int timeout, IClibPlatformAccess platformAccess);

        void ResetIO(IClibPlatformAccess platformAccess);
    }

    /// <summary>
    /// The cores of a multi-core processor board, each of which is a platform of its own.
    /// </summary>
    public interface IMCInformation
    {
        long GetCurrentCoreNumber();

        long GetNumberOfAvailableCores();

        long GetTotalNumberOfCores();

        /// <summary>True where the platform is one core of a multi-core board.</summary>
        bool InstanceIsMCDevice();
    }
}
