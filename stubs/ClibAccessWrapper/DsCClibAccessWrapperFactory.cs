// Stand-in for the wrapper over the native DSP driver (Clib board access), which can't load here:
// it reaches the simulated boards of the simulated-hardware file (stubs/SimulatedHardware): board
// properties are the Board element's attributes, its application the Application element.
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
                throw new ClibAccessException(DspError.NotInitialized, "The Clib access is not initialized.");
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

        /// <summary>The Clib board indexes (SimulatedHardware.BusBoardIndex) of the bus boards of the type in the file.</summary>
        public IEnumerable<int> GetBoardIndexes(string boardType)
        {
            return SimulatedHardware.Read().Root.Elements("Board")
                .Where(b => b.Attribute("BusIndex") != null && string.Equals((string)b.Attribute("Type"), boardType, StringComparison.OrdinalIgnoreCase))
                .Select(SimulatedHardware.BusBoardIndex).ToList();
        }

        /// <summary>The board index of the network board at the address: its place among the boards with an address; -1 where none has it.</summary>
        public int RegisterNetClient(string address)
        {
            var boards = SimulatedHardware.Read().Root.Elements("Board").Where(b => b.Attribute("Address") != null).ToList();
            return boards.FindIndex(b => (string)b.Attribute("Address") == address);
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
            var board = Board();
            var application = board.Element("Application");
            switch (name)
            {
                case "ApplicationName":
                    return (string)application?.Attribute("Name");
                case "ApplicationFullPath":
                    return (string)application?.Attribute("Path");
                case "ApplicationBuildDate":
                    return (string)application?.Attribute("BuildTime");
                case "ApplicationMemory":
                    return application == null ? null : (string)application.Attribute("Memory") ?? "RAM";
                case "ApplicationState":
                    return (string)application?.Attribute("State");
                case "ProcessorState":
                    return GetProcessorState();
                case "Inventory":
                    return GetVcmXmlStream();
                case "HasGigalinkModule":
                    return SimulatedGigalink.HasGigalinkModule(board);
            }
            return (string)board.Attribute(name);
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

        public IEnumerable<KeyValuePair<int, int>> GetGigalinkNeighbors()
        {
            var document = SimulatedHardware.Read();
            var board = SimulatedHardware.FindBoard(document, network, boardIndex);
            if (board == null || (string)board.Attribute("Plugged") == "false")
            {
                throw new ClibAccessException(DspError.BoardNotFound, $"Board {boardIndex} ({(network ? "net" : "bus")}) is not plugged.");
            }
            return SimulatedGigalink.Neighbours(document, board) ?? throw new ClibAccessException(DspError.GigalinkError, $"The Gigalink links of {(string)board.Attribute("Name")} can't be read: a cable names a missing board or port, or a port carries two cables.");
        }

        public IClibAccess ClibAccess => new BoardProgramAccess(this);

        /// <summary>The I/O boards: the board's IOBoard elements (Type, Name and their other attributes).</summary>
        public IEnumerable<IClibSubItemInfo> SubItems => Board().Elements("IOBoard").Select(e => (IClibSubItemInfo)new SubItem(e)).ToList();

        /// <summary>Null unless the board has Cores (with Core, its own core, and AvailableCores).</summary>
        public IClibMcInformation McInformation
        {
            get
            {
                var board = Board();
                return board.Attribute("Cores") == null ? null : new McInfo((int?)board.Attribute("Core") ?? 0, (int?)board.Attribute("AvailableCores") ?? (int)board.Attribute("Cores"), (int)board.Attribute("Cores"));
            }
        }

        /// <summary>1 running, 2 stopped, 9 reset (nothing loaded), 4 error (terminated).</summary>
        public int GetProcessorState()
        {
            switch ((string)Board().Element("Application")?.Attribute("State"))
            {
                case "Running":
                    return 1;
                case "Stopped":
                    return 2;
                case "Terminated":
                    return 4;
                default:
                    return 9;
            }
        }

        /// <summary>10 where the firmware runs, 5 where the board booted its fallback firmware.</summary>
        public uint GetBootState() => (string)Board().Attribute("BootState") == "GoldenCode" ? 5u : 10u;

        public int GetLoadedApplicationState()
        {
            var state = (string)Board().Element("Application")?.Attribute("State");
            return state == null ? 0 : state == "Terminated" ? 2 : 1;
        }

        public bool IsConfigSectionValid() => FindBoard() is XElement board && (string)board.Attribute("Plugged") != "false" && (string)board.Attribute("ConfigSectionValid") != "false";

        /// <summary>The board's VCM inventory: its Firmware elements (Name, Version) under its Variant.</summary>
        public string GetVcmXmlStream()
        {
            var board = Board();
            return new XElement("Vcm", new XAttribute("Variant", (string)board.Attribute("Variant") ?? (string)board.Attribute("Type")), board.Elements("Firmware").Select(f => new XElement("Module", f.Attributes()))).ToString();
        }

        public string GetBootFirmwareVersion() => (string)Board().Attribute("BootFirmwareVersion");

        public void ResetDSP(bool hardReset) => SetApplicationState("Stopped");

        public void RestartDSP(int timeout) => SetApplicationState("Running");

        public void WriteHWCheckLoopKeyword()
        {
        }

        public void WriteOptionalCPUArray(IList<int> serialNumbers) => UpdateBoard(board => board.SetAttributeValue("OptionalCPUArray", string.Join(",", serialNumbers)));

        public void ClearOptionalCPUArray() => UpdateBoard(board => board.SetAttributeValue("OptionalCPUArray", null));

        public uint GetRebootFlag() => (uint?)Board().Attribute("RebootFlag") ?? 0;

        public void SetRebootFlag(uint rebootFlag) => UpdateBoard(board => board.SetAttributeValue("RebootFlag", rebootFlag));

        public void Dispose()
        {
        }

        /// <summary>Changes the board in the file; a board that does not answer throws.</summary>
        internal void UpdateBoard(Action<XElement> change)
        {
            var found = false;
            SimulatedHardware.Update(document =>
            {
                var board = SimulatedHardware.FindBoard(document, network, boardIndex);
                if (board != null && (string)board.Attribute("Plugged") != "false")
                {
                    found = true;
                    change(board);
                }
            });
            if (!found)
            {
                throw new ClibAccessException(DspError.BoardNotFound, $"Board {boardIndex} ({(network ? "net" : "bus")}) is not plugged.");
            }
        }

        /// <summary>The board's application runs (from now on) or stops.</summary>
        internal void SetApplicationState(string state)
        {
            UpdateBoard(board =>
            {
                var application = board.Element("Application");
                if (application != null)
                {
                    application.SetAttributeValue("State", state);
                    if (state == "Running")
                    {
                        application.SetAttributeValue("Started", DateTime.UtcNow.ToString("o"));
                    }
                }
            });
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

        internal XElement Board()
        {
            var board = FindBoard();
            if (board == null || (string)board.Attribute("Plugged") == "false")
            {
                throw new ClibAccessException(DspError.BoardNotFound, $"Board {boardIndex} ({(network ? "net" : "bus")}) is not plugged.");
            }
            return board;
        }

        /// <summary>The program and lock functions of the board.</summary>
        private sealed class BoardProgramAccess : IClibAccess
        {
            private readonly DsCClibPlatformAccessWrapper board;

            public BoardProgramAccess(DsCClibPlatformAccessWrapper board)
            {
                this.board = board;
            }

            public void LockBoard() => board.Board();

            public void UnlockBoard()
            {
            }

            public void UnlockProgram()
            {
            }

            public void ResetDSP() => board.SetApplicationState("Stopped");

            public int IsRunning() => (string)board.Board().Element("Application")?.Attribute("State") == "Running" ? 1 : 0;

            public string GetDspApp(out string path)
            {
                var fullPath = (string)board.Board().Element("Application")?.Attribute("Path") ?? throw new ClibAccessException(DspError.FileNotFound, "The board holds no application.");
                path = System.IO.Path.GetDirectoryName(fullPath);
                return System.IO.Path.GetFileName(fullPath);
            }

            /// <summary>The board runs the application that it holds (its file in the folder) from its start again.</summary>
            public void SetDSPApp(string dspFile, string path)
            {
                board.UpdateBoard(b =>
                {
                    var application = b.Element("Application");
                    if (application == null || !string.Equals(System.IO.Path.GetFileName((string)application.Attribute("Path")), dspFile, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ClibAccessException(DspError.FileNotFound, $"The board does not hold {dspFile}.");
                    }
                    application.SetAttributeValue("State", "Running");
                    application.SetAttributeValue("Started", DateTime.UtcNow.ToString("o"));
                });
            }

            public void StoreEEPROMContents()
            {
            }
        }

        private sealed class SubItem : IClibSubItemInfo
        {
            private readonly XElement element;

            public SubItem(XElement element)
            {
                this.element = element;
            }

            public string Name => (string)element.Attribute("Name") ?? (string)element.Attribute("Type");

            /// <summary>The PHS board type code: 10 DS2301, 21 DS2302, 0 others.</summary>
            public new int GetType()
            {
                switch ((string)element.Attribute("Type"))
                {
                    case "DS2301":
                        return 10;
                    case "DS2302":
                        return 21;
                    default:
                        return 0;
                }
            }

            public object GetProperty(string name) => (string)element.Attribute(name == "BoardType" ? "Type" : name);

            public void SetProperty(string name, object value)
            {
            }
        }

        private sealed class McInfo : IClibMcInformation
        {
            public McInfo(int current, int available, int total)
            {
                CurrentCoreNumber = current;
                AvailableCoreNumber = available;
                TotalCoreNumber = total;
            }

            public int CurrentCoreNumber { get; }

            public int AvailableCoreNumber { get; }

            public int TotalCoreNumber { get; }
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
