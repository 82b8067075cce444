// Stand-in for the wrapper over the native DSP driver (Clib board access), which can't load here:
// it reaches the simulated boards of the simulated-hardware file (stubs/SimulatedHardware).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.Simulation;

namespace torneTec.Common.ClibAccessWrapper
{
    public class DsCClibAccessWrapperFactory : IClibAccessWrapperFactory
    {
        public IClibAccessManagement Create()
        {
            return new DsCClibAccessManagementWrapper();
        }
    }

    public class DsCClibAccessManagementWrapper : IClibAccessManagement
    {
        private string applicationName;

        private ConnectionType connectionType;

        public void Initialize(string applicationName, ConnectionType connectionType)
        {
            this.applicationName = applicationName;
            this.connectionType = connectionType;
        }

        public IClibPlatformAccess CreatePlatformAccess(IClibPlatformInfo platformInfo, string clientName)
        {
            if (applicationName == null)
            {
                throw new ClibAccessException(ClibError.NotInitialized, "The Clib access is not initialized.");
            }
            return new DsCClibPlatformAccessWrapper(platformInfo.BoardIndex, platformInfo.ConnectionType == ConnectionType.Network);
        }

        public IClibPlatformAccess CreatePlatformAccess(IClibPlatformInfo platformInfo)
        {
            return CreatePlatformAccess(platformInfo, string.Empty);
        }

        /// <summary>The board of the Clib board index (a bus board; a network board where the access was initialized for the network).</summary>
        public IClibPlatformInfo GetPlatformInfo(int boardIndex)
        {
            return new PlatformInfo(boardIndex, connectionType);
        }

        private sealed class PlatformInfo : IClibPlatformInfo
        {
            public PlatformInfo(int boardIndex, ConnectionType connectionType)
            {
                BoardIndex = boardIndex;
                ConnectionType = connectionType;
            }

            public int BoardIndex { get; }

            public ConnectionType ConnectionType { get; }
        }

        public void Dispose()
        {
            applicationName = null;
        }
    }

    /// <summary>
    /// The handle of one simulated board: each call reads the board's state from the file; the
    /// message counter and exception offset are the handle's own.
    /// </summary>
    public class DsCClibPlatformAccessWrapper : IClibPlatformAccess
    {
        private readonly int boardIndex;

        private readonly bool network;

        private readonly Dictionary<string, object> properties = new Dictionary<string, object> { { "MessageCounter", 0u }, { "ExceptionOffsetAddress", 0u } };

        public DsCClibPlatformAccessWrapper(int boardIndex, bool network)
        {
            this.boardIndex = boardIndex;
            this.network = network;
        }

        public bool GetPlugState()
        {
            var board = FindBoard();
            return board != null && (string)board.Attribute("Plugged") != "false";
        }

        public object GetBoardProperty(string name)
        {
            if (properties.TryGetValue(name, out object value))
            {
                return value;
            }
            return (string)Board().Attribute(name) ?? throw new ClibAccessException(ClibError.BoardNotFound, $"The board has no property {name}.");
        }

        public void SetBoardProperty(string name, object value)
        {
            properties[name] = value;
        }

        public IEnumerable<IClibAccessMessage> CheckParameters()
        {
            return Board().Elements("ParameterErrors").Elements("Message").Select(ToMessage).ToList();
        }

        public IEnumerable<IClibAccessMessage> CheckExceptions()
        {
            return ReadFrom("ExceptionOffsetAddress", false, Board().Elements("Exceptions").Elements("Message").ToList());
        }

        public IEnumerable<IClibAccessMessage> CheckMessageModule(bool resetCounter)
        {
            return ReadFrom("MessageCounter", resetCounter, SimulatedHardware.MessageModule(Board(), DateTime.UtcNow));
        }

        public IEnumerable<IClibAccessMessage> IsGoldenCodeBooted()
        {
            var board = Board();
            return (string)board.Attribute("BootState") == "GoldenCode"
                ? new[] { new ClibMessage(0, 2, false, $"{(string)board.Attribute("Name")} runs its fallback (golden code) firmware.") }
                : new IClibAccessMessage[0];
        }

        /// <summary>10 where the board booted its firmware, 11 where it runs its fallback (golden code).</summary>
        public uint GetBootState()
        {
            return (string)Board().Attribute("BootState") == "GoldenCode" ? 11u : 10u;
        }

        public IClibAccess ClibAccess => new BoardLock(this);

        /// <summary>The board's lock: the simulated-hardware file's Locked attribute names the process that holds it.</summary>
        private sealed class BoardLock : IClibAccess
        {
            private readonly DsCClibPlatformAccessWrapper access;

            public BoardLock(DsCClibPlatformAccessWrapper access)
            {
                this.access = access;
            }

            public void LockBoard()
            {
                string me = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
                SimulatedHardware.Update(document =>
                {
                    var board = SimulatedHardware.FindBoard(document, access.network, access.boardIndex);
                    if (board == null || (string)board.Attribute("Plugged") == "false")
                        throw new ClibAccessException(ClibError.BoardNotFound, $"Board {access.boardIndex} is not plugged.");
                    string holder = (string)board.Attribute("Locked");
                    if (holder != null && holder != me)
                        throw new ClibAccessException(ClibError.BoardLocked, $"Board {access.boardIndex} is locked by process {holder}.");
                    board.SetAttributeValue("Locked", me);
                });
            }

            public void UnlockBoard()
            {
                SimulatedHardware.Update(document => SimulatedHardware.FindBoard(document, access.network, access.boardIndex)?.SetAttributeValue("Locked", null));
            }
        }

        public IEnumerable<KeyValuePair<int, int>> GetGigalinkNeighbors()
        {
            var document = SimulatedHardware.Read();
            var board = SimulatedHardware.FindBoard(document, network, boardIndex);
            if (board == null || (string)board.Attribute("Plugged") == "false")
            {
                throw new ClibAccessException(ClibError.BoardNotFound, $"Board {boardIndex} ({(network ? "net" : "bus")}) is not plugged.");
            }
            return SimulatedGigalink.Neighbours(document, board) ?? throw new ClibAccessException(ClibError.GigalinkError, $"The Gigalink links of {(string)board.Attribute("Name")} can't be read: a cable names a missing board or port, or a port carries two cables.");
        }

        public void Dispose()
        {
        }

        /// <summary>The items from the counter on (from the first where reset, or where the area was cleared); the counter moves past them.</summary>
        private IEnumerable<IClibAccessMessage> ReadFrom(string counter, bool reset, IList<XElement> items)
        {
            var start = reset ? 0 : Convert.ToInt32(properties[counter]);
            if (start > items.Count)
            {
                start = 0;
            }
            properties[counter] = (uint)items.Count;
            return items.Skip(start).Select(ToMessage).ToList();
        }

        private static IClibAccessMessage ToMessage(XElement message)
        {
            return new ClibMessage((int?)message.Attribute("Id") ?? 0, (int?)message.Attribute("Severity") ?? 1, (bool?)message.Attribute("ShowDialog") ?? false, message.Value);
        }

        private XElement FindBoard()
        {
            return SimulatedHardware.FindBoard(SimulatedHardware.Read(), network, boardIndex);
        }

        private XElement Board()
        {
            var board = FindBoard();
            if (board == null || (string)board.Attribute("Plugged") == "false")
            {
                throw new ClibAccessException(ClibError.BoardNotFound, $"Board {boardIndex} ({(network ? "net" : "bus")}) is not plugged.");
            }
            return board;
        }

        private class ClibMessage : IClibAccessMessage
        {
            public ClibMessage(int id, int severity, bool showDialog, string text)
            {
                MessageID = id;
                Severity = severity;
                ShowDialog = showDialog;
                MessageParameters = new[] { text };
            }

            public int MessageID { get; }

            public int Severity { get; }

            public bool ShowDialog { get; }

            public IEnumerable<string> MessageParameters { get; }
        }
    }
}
