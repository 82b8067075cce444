// Stand-in: the simulated boards that stand for the hardware the product reaches through its
// native drivers (here: the Clib board access). There is no hardware and no driver here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace torneTec.Simulation
{
    /// <summary>
    /// The simulated-hardware file: one XML file (named by TORNETEC_SIMULATED_HARDWARE, else
    /// torneTec/SimulatedHardware.xml under the common application data) that lists the boards and
    /// keeps their state between program runs. Writes take a lock file beside it, since named
    /// mutexes do not cross processes under Mono.
    /// </summary>
    public static class SimulatedHardware
    {
        public static string FilePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "torneTec", "SimulatedHardware.xml")
                    : path;
            }
        }

        /// <summary>The file as it is now; an empty one where there is none.</summary>
        public static XDocument Read()
        {
            using (TakeLock())
            {
                return Load();
            }
        }

        /// <summary>Changes the file under its lock.</summary>
        public static void Update(Action<XDocument> change)
        {
            using (TakeLock())
            {
                var document = Load();
                change(document);
                document.Save(FilePath);
            }
        }

        /// <summary>
        /// The boards of a connection: the bus (and PCI) boards by their Clib board index (see
        /// BusBoardIndex), the network boards by their place among the boards with an Address.
        /// </summary>
        public static XElement FindBoard(XDocument document, bool network, int boardIndex)
        {
            if (network)
            {
                return document.Root.Elements("Board").Where(b => b.Attribute("Address") != null).ElementAtOrDefault(boardIndex);
            }
            return document.Root.Elements("Board").FirstOrDefault(b => b.Attribute("BusIndex") != null && BusBoardIndex(b) == boardIndex);
        }

        /// <summary>
        /// The Clib board index of a bus board, as the bus scan counts it per board type: its
        /// BusIndex and its type's number in one (BusIndex * 10000 + 1104 for a DS1104), so that
        /// boards of two types at one BusIndex are two boards.
        /// </summary>
        public static int BusBoardIndex(XElement board)
        {
            return (int)board.Attribute("BusIndex") * 10000 + int.Parse("0" + new string(((string)board.Attribute("Type") ?? string.Empty).Where(char.IsDigit).ToArray())) % 10000;
        }

        /// <summary>
        /// The board's message module in the order of time: its stored messages (at their Time, if
        /// given) and those of its running application whose AfterSeconds have passed since its start.
        /// </summary>
        public static IList<XElement> MessageModule(XElement board, DateTime now)
        {
            var messages = board.Elements("MessageModule").Elements("Message").Select(m => Tuple.Create(TimeOf(m, "Time", DateTime.MinValue), m)).ToList();
            var application = board.Elements("Application").FirstOrDefault(a => (string)a.Attribute("State") == "Running");
            if (application != null)
            {
                var started = TimeOf(application, "Started", now);
                messages.AddRange(application.Elements("Message").Select(m => Tuple.Create(started.AddSeconds((double?)m.Attribute("AfterSeconds") ?? 0), m)).Where(m => m.Item1 <= now));
            }
            return messages.OrderBy(m => m.Item1).Select(m => m.Item2).ToList();
        }

        private static DateTime TimeOf(XElement element, string attribute, DateTime fallback)
        {
            return DateTime.TryParse((string)element.Attribute(attribute), null, System.Globalization.DateTimeStyles.RoundtripKind, out DateTime time) ? time.ToUniversalTime() : fallback;
        }

        private static XDocument Load()
        {
            return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("SimulatedHardware"));
        }

        private static IDisposable TakeLock()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            var lockPath = FilePath + ".lock";
            for (var waited = 0; ; waited += 50)
            {
                try
                {
                    return new FileStream(lockPath, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose);
                }
                catch (IOException) when (waited < 10000)
                {
                    Thread.Sleep(50);
                }
            }
        }
    }
}
