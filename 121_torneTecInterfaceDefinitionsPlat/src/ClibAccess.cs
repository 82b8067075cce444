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
        Network,
        ctLocal = Bus,
        ctRemote = Network
    }

    /// <summary>
    /// The DSP error codes that the Clib layer reports.
    /// </summary>
    public enum ClibError
    {
        NoError = 0,
        NotInitialized = 1,
        BoardNotFound = 2,
        GigalinkError = 3,
        BoardLocked = 10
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

        public ClibAccessException(ClibError error, string message)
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

        /// <summary>The board's boot state: 10 when its firmware has booted.</summary>
        uint GetBootState();

        /// <summary>The board's own functions (its lock).</summary>
        IClibAccess ClibAccess { get; }
    }

    /// <summary>
    /// The functions of one board behind its handle.
    /// </summary>
    public interface IClibAccess
    {
        /// <summary>Takes the board for this client; ClibAccessException where another client holds it.</summary>
        void LockBoard();

        void UnlockBoard();
    }

    /// <summary>
    /// A client's connection to the Clib layer for one connection type.
    /// </summary>
    public interface IClibAccessManagement : IDisposable
    {
        void Initialize(string applicationName, ConnectionType connectionType);

        IClibPlatformAccess CreatePlatformAccess(IClibPlatformInfo platformInfo, string clientName);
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
    }
}
