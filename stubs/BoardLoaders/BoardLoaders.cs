// Stand-in for the board loaders (DS1005, DS1006, DS1104, DS1401), which load real-time
// applications through the native DSP driver and can't load here: they load the application files
// of the simulated boards into the simulated-hardware file (stubs/SimulatedHardware).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.Simulation;

namespace torneTec.Common.BoardLoaders
{
    /// <summary>
    /// Loads an application file (XML: &lt;RealTimeApplication Board Name BuildTime&gt; with optional
    /// &lt;Message Severity AfterSeconds&gt;) onto the board of its index: the board's Application
    /// element (Memory RAM or Flash) takes its place, running where it starts at once. A file built
    /// for another board type is refused.
    /// </summary>
    public abstract class BoardLoader : IPNGLoader, IPNGLoaderProgress
    {
        private readonly int boardIndex;

        private readonly bool network;

        private Func<IClibAccess> clibAccessGetter;

        protected BoardLoader(int boardIndex, bool network)
        {
            this.boardIndex = boardIndex;
            this.network = network;
        }

        public event EventHandler<PNGLoaderEventArgs> Progressed;

        public bool StartAfterLoad { get; set; } = true;

        protected abstract string BoardType { get; }

        public bool InitLoader(Func<IClibAccess> clibAccessGetter)
        {
            this.clibAccessGetter = clibAccessGetter;
            return clibAccessGetter?.Invoke() != null;
        }

        public bool LoadApplication(string applicationFullPath, bool toFlash)
        {
            if (!File.Exists(applicationFullPath))
            {
                throw new ClibAccessException(DspError.FileNotFound, $"The file {applicationFullPath} does not exist.");
            }
            XElement file;
            try
            {
                file = XElement.Load(applicationFullPath);
            }
            catch (Exception ex) when (ex is System.Xml.XmlException || ex is IOException)
            {
                throw new ClibAccessException(DspError.ApplicationMismatch, $"{applicationFullPath} is no real-time application: {ex.Message}");
            }
            var builtFor = (string)file.Attribute("Board");
            if (file.Name != "RealTimeApplication" || !string.Equals(builtFor, BoardType, StringComparison.OrdinalIgnoreCase))
            {
                throw new ClibAccessException(DspError.ApplicationMismatch, $"{Path.GetFileName(applicationFullPath)} is built for {builtFor ?? "no board"}, not for a {BoardType}.");
            }

            Report(LoaderReason.ELR_RTAPACTIVITY, 1, 2, "Reading " + Path.GetFileName(applicationFullPath));
            SimulatedHardware.Update(document =>
            {
                var board = SimulatedHardware.FindBoard(document, network, boardIndex);
                if (board == null || (string)board.Attribute("Plugged") == "false")
                {
                    throw new ClibAccessException(DspError.BoardNotFound, $"Board {boardIndex} is not plugged.");
                }
                board.Elements("Application").Remove();
                board.Add(new XElement("Application",
                    new XAttribute("Name", (string)file.Attribute("Name") ?? Path.GetFileNameWithoutExtension(applicationFullPath)),
                    new XAttribute("Path", Path.GetFullPath(applicationFullPath)),
                    new XAttribute("BuildTime", (string)file.Attribute("BuildTime") ?? string.Empty),
                    new XAttribute("Memory", toFlash ? "Flash" : "RAM"),
                    new XAttribute("State", StartAfterLoad ? "Running" : "Stopped"),
                    new XAttribute("Started", DateTime.UtcNow.ToString("o")),
                    file.Elements("Message")));
            });
            Report(LoaderReason.ELR_SLRMANACTIVITY, 2, 2, toFlash ? "Programmed to flash" : "Loaded to RAM");
            return true;
        }

        public bool StartHardwareCheckLoop()
        {
            return clibAccessGetter?.Invoke() != null;
        }

        /// <summary>Removes the flash application, or empties the areas named (FlightRecorder, NonVolatileData).</summary>
        public bool ClearFlash(params string[] areas)
        {
            SimulatedHardware.Update(document =>
            {
                var board = SimulatedHardware.FindBoard(document, network, boardIndex) ?? throw new ClibAccessException(DspError.BoardNotFound, $"Board {boardIndex} is not plugged.");
                if (areas == null || areas.Length == 0)
                {
                    board.Elements("Application").Where(a => (string)a.Attribute("Memory") == "Flash").Remove();
                }
                foreach (var area in areas ?? new string[0])
                {
                    board.Elements(area).Elements().Remove();
                }
            });
            return true;
        }

        private void Report(LoaderReason reason, int progress, int totalSteps, string description)
        {
            Progressed?.Invoke(this, new PNGLoaderEventArgs(reason, progress, totalSteps, description));
        }
    }

    public class DS1005Loader : BoardLoader
    {
        public DS1005Loader(int boardIndex) : base(boardIndex, false)
        {
        }

        protected override string BoardType => "DS1005";
    }

    public class DS1006Loader : BoardLoader
    {
        public DS1006Loader(int boardIndex) : base(boardIndex, false)
        {
        }

        protected override string BoardType => "DS1006";
    }

    public class DS1104Loader : BoardLoader
    {
        public DS1104Loader(int boardIndex) : base(boardIndex, false)
        {
        }

        protected override string BoardType => "DS1104";
    }

    public class DS1401Loader : BoardLoader
    {
        public DS1401Loader(int boardIndex) : base(boardIndex, true)
        {
        }

        protected override string BoardType => "DS1401";
    }
}
