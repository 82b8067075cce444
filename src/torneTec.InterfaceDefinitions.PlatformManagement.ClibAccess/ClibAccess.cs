using System;
using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess
{
    /// <summary>
    /// How the Clib layer reaches a board: over the PHS bus or PCI, or over the network.
    /// </summary>
    public enum ConnectionType
    {
        Bus,
        Network
    }

    /// <summary>
    /// The DSP error codes that the Clib layer reports (its messages are PlatformObjects.Messages.ClibError).
    /// </summary>
    public enum DspError
    {
        NoError = 0,
        NotInitialized = 1,
        BoardNotFound = 2,
        GigalinkError = 3,
        ApplicationMismatch = 4,
        FileNotFound = 5
    }

    /// <summary>The boot states of a board (PHS_BOOT_RUNNING: its firmware runs).</summary>
    public enum BootState
    {
        PHS_BOOT_NONE = 0,
        PHS_BOOT_GOLDEN_CODE = 5,
        PHS_BOOT_RUNNING = 10
    }

    /// <summary>
    /// The multi-core information of a board whose processor has several cores (DS1006).
    /// </summary>
    public interface IClibMcInformation
    {
        int CurrentCoreNumber { get; }

        int AvailableCoreNumber { get; }

        int TotalCoreNumber { get; }
    }

    /// <summary>
    /// An item below a board: an I/O board.
    /// </summary>
    public interface IClibSubItemInfo
    {
        string Name { get; }

        /// <summary>The PHS board type code of the item.</summary>
        new int GetType();

        object GetProperty(string name);

        void SetProperty(string name, object value);
    }

    /// <summary>
    /// The program and lock functions of a board.
    /// </summary>
    public interface IClibAccess
    {
        void LockBoard();

        void UnlockBoard();

        void UnlockProgram();

        void ResetDSP();

        /// <summary>1 where the board's application runs, else 0.</summary>
        int IsRunning();

        /// <summary>The application file that the board runs, with its folder.</summary>
        string GetDspApp(out string path);

        void SetDSPApp(string dspFile, string path);

        void StoreEEPROMContents();
    }

    /// <summary>
    /// A failed call of the Clib layer, with its DSP error code.
    /// </summary>
    public class ClibAccessException : Exception
    {
        public ClibAccessException(int dspErrorCode, string message)
            : base(message)
        {
            DspErrorCode = dspErrorCode;
        }

        public ClibAccessException(DspError error, string message)
            : this((int)error, message)
        {
        }

        public int DspErrorCode { get; }
    }

    /// <summary>
    /// A message that a board's message module, exception area or parameter check holds.
    /// </summary>
    public interface IClibAccessMessage
    {
        int MessageID { get; }

        /// <summary>0 or below: stored only; 2 warning, 3 error, 4 hardware error, 5 internal error.</summary>
        int Severity { get; }

        bool ShowDialog { get; }

        /// <summary>The message text first, then its further parameters.</summary>
        IEnumerable<string> MessageParameters { get; }
    }

    /// <summary>
    /// A board as the Clib layer knows it.
    /// </summary>
    public interface IClibPlatformInfo
    {
        int BoardIndex { get; }

        ConnectionType ConnectionType { get; }
    }

    /// <summary>
    /// The handle of one board.
    /// </summary>
    public interface IClibPlatformAccess : IDisposable
    {
        /// <summary>True where the board answers.</summary>
        bool GetPlugState();

        /// <summary>A board property (MessageCounter, ExceptionOffsetAddress).</summary>
        object GetBoardProperty(string name);

        void SetBoardProperty(string name, object value);

        IEnumerable<IClibAccessMessage> CheckParameters();

        /// <summary>The exceptions from the ExceptionOffsetAddress on.</summary>
        IEnumerable<IClibAccessMessage> CheckExceptions();

        /// <summary>The messages from the MessageCounter on, or all when resetCounter is set.</summary>
        IEnumerable<IClibAccessMessage> CheckMessageModule(bool resetCounter);

        /// <summary>A notice where the board booted its fallback (golden code) firmware, else none.</summary>
        IEnumerable<IClibAccessMessage> IsGoldenCodeBooted();

        /// <summary>Per Gigalink port, in port order: the neighbour's port (key) and serial number (value; 0 where not connected).</summary>
        IEnumerable<KeyValuePair<int, int>> GetGigalinkNeighbors();

        IClibAccess ClibAccess { get; }

        /// <summary>The I/O boards of the board.</summary>
        IEnumerable<IClibSubItemInfo> SubItems { get; }

        /// <summary>Null where the board's processor is no multi-core one.</summary>
        IClibMcInformation McInformation { get; }

        int GetProcessorState();

        uint GetBootState();

        /// <summary>0 none, 1 loaded, 2 and above terminated.</summary>
        int GetLoadedApplicationState();

        bool IsConfigSectionValid();

        string GetVcmXmlStream();

        string GetBootFirmwareVersion();

        void ResetDSP(bool hardReset);

        void RestartDSP(int timeout);

        void WriteHWCheckLoopKeyword();

        void WriteOptionalCPUArray(IList<int> serialNumbers);

        void ClearOptionalCPUArray();

        uint GetRebootFlag();

        void SetRebootFlag(uint rebootFlag);
    }

    /// <summary>
    /// A client's connection to the Clib layer for one connection type.
    /// </summary>
    public interface IClibAccessManagement : IDisposable
    {
        void Initialize(string applicationName, ConnectionType connectionType);

        IClibPlatformAccess CreatePlatformAccess(IClibPlatformInfo platformInfo, string clientName);

        /// <summary>The board indexes of the connection's boards of the type (a bus scan).</summary>
        IEnumerable<int> GetBoardIndexes(string boardType);

        /// <summary>The board index of the network board at the address (a net client registration); -1 where none answers.</summary>
        int RegisterNetClient(string address);
    }

    public interface IClibAccessWrapperFactory
    {
        IClibAccessManagement Create();
    }

    /// <summary>
    /// The class names that the platforms hand to the object factory.
    /// </summary>
    public static class ObjectFactoryTypeNames
    {
        public const string ClibAccessWrapperFactory = "torneTec.Common.ClibAccessWrapper.DsCClibAccessWrapperFactory";

        public const string DS1005Loader = "torneTec.Common.BoardLoaders.DS1005Loader";

        public const string DS1006Loader = "torneTec.Common.BoardLoaders.DS1006Loader";

        public const string DS1104Loader = "torneTec.Common.BoardLoaders.DS1104Loader";

        public const string DS1401Loader = "torneTec.Common.BoardLoaders.DS1401Loader";
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.ClibComDefs
{
}
