/*
 * Keeps real-time applications as Application elements under the processing-unit elements of the
 * simulated-hardware document. Queries go through Units, which looks up the handle's serials in
 * SimulatedHardware.Read, and every change goes through Change, which runs inside
 * SimulatedHardware.Update and fails when none of the platform's units is found. State changes are
 * then passed through Raise to the handle's ApplicationChanged and PartChanged lists, which the
 * Register and Unregister methods fill. Application ids sit in the Id attribute. A part id is the
 * unit's position among the units still found, so part ids shift when a unit of the platform is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.CorePlatformManagement.Operations;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Simulation;
using ApplicationState = torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.ApplicationState;

namespace torneTec.Common.CorePlatformManagement.ConnectionHandling
{
    /// <summary>
    /// The real-time applications of a platform, behind 018's RealTimeApplication facade. An application is
    /// an .sdf (<c>&lt;SystemDescription&gt;&lt;Application Path="unit1.rta"/&gt;...</c>, one .rta per processing unit in
    /// the platform's order) or a single .rta for the first unit; its id is the same on all its parts. A part
    /// is the application on one processing unit; its id is the unit's place in the platform, from 1. An
    /// application in flash (activated) stays there when the RAM is unloaded.
    /// </summary>
    public static class RealTimeApplicationManager
    {
        /// <summary>
        /// The result is set inside the Update callback and returned after Update has run. The
        /// change callback gets the units in the handle's serial order, so index 0 is part 1.
        /// </summary>
        private static IResult Change(IDisposable platform, Func<IList<XElement>, IResult> change)
        {
            var handle = CorePlatformManager.Handle(platform);
            IResult result = null;
            SimulatedHardware.Update(document =>
            {
                var units = handle.Units(document);
                result = units.Count == 0 ? CorePlatformManager.Fail("The platform is not accessible.") : change(units);
            });
            return result;
        }

        private static IList<XElement> Units(IDisposable platform) => CorePlatformManager.Handle(platform).Units(SimulatedHardware.Read());

        /// <summary>
        /// 0 means no application: a unit without an Application element, or an element without an
        /// Id attribute, yields 0, and GetApplicationIds drops 0.
        /// </summary>
        private static ulong Id(XElement application) => (ulong?)application?.Attribute("Id") ?? 0;

        /// <summary>
        /// Each handler list is copied with ToList before the calls, so a handler may register or
        /// unregister itself without breaking the iteration. The application handlers are called
        /// once, then the part handlers once for each part.
        /// </summary>
        private static void Raise(IDisposable platform, ulong applicationId, IEnumerable<ulong> parts, ApplicationState state)
        {
            var handle = CorePlatformManager.Handle(platform);
            handle.ApplicationChanged.ToList().ForEach(c => c(applicationId, state));
            parts.ToList().ForEach(p => handle.PartChanged.ToList().ForEach(c => c(p, state)));
        }

        public static IResult Download(IDisposable platform, string applicationFile) => Download(platform, applicationFile, null);

        /// <summary>Loads the application's parts to the RAM of their units, stopped; the progress goes from 0 to 100.</summary>
        public static IResult Download(IDisposable platform, string applicationFile, Action<int> progress)
        {
            IList<string> parts;
            try
            {
                var root = XDocument.Load(applicationFile).Root;
                // An .sdf names its parts relative to its own folder: for apps/sys.sdf with
                // Path="unit1.rta", the part is the full path of apps/unit1.rta. Any other root
                // element makes the file itself the single part.
                parts = root.Name == "SystemDescription"
                    ? root.Elements("Application").Select(a => Path.Combine(Path.GetDirectoryName(Path.GetFullPath(applicationFile)), (string)a.Attribute("Path"))).ToList()
                    : new List<string> { applicationFile };
            }
            catch (Exception e) when (e is IOException || e is System.Xml.XmlException || e is UnauthorizedAccessException)
            {
                // An unreadable or malformed file fails here, before the platform is touched.
                return CorePlatformManager.Fail("The application '" + applicationFile + "' can't be read: " + e.Message);
            }
            // The id is a 64-bit FNV-1a hash over the characters of the full path, so the same
            // file reached through different relative paths gets the same id, and a reload keeps
            // it.
            var id = Path.GetFullPath(applicationFile).Aggregate(14695981039346656037UL, (h, c) => (h ^ c) * 1099511628211UL);
            var result = Change(platform, units =>
            {
                // Spare units are allowed and left as they are, but more parts than units fails
                // before anything is loaded.
                if (parts.Count > units.Count)
                {
                    return CorePlatformManager.Fail("The application has " + parts.Count + " parts, the platform " + units.Count + " processing units.");
                }
                for (var i = 0; i < parts.Count; i++)
                {
                    // Part i goes to the unit at position i. A failure stops the loop and leaves
                    // the earlier units loaded and stamped with the id, and because the result
                    // fails, no event is raised.
                    var error = SmartDevices.Load(units[i], parts[i], false);
                    if (error != null)
                    {
                        return CorePlatformManager.Fail(error);
                    }
                    // Every part of one download shares this id, and that shared id is what groups
                    // the parts into one application for the queries and for SetState.
                    units[i].Element("Application").SetAttributeValue("Id", id);
                    // Integer division makes the steps uneven: with 3 parts the progress reports
                    // 33, 66 and then 100.
                    progress?.Invoke((i + 1) * 100 / parts.Count);
                }
                return Result.Success;
            });
            if (result.Succeeded)
            {
                // The loaded parts are reported as Stopped, numbered 1 to parts.Count.
                Raise(platform, id, Enumerable.Range(1, parts.Count).Select(p => (ulong)p), ApplicationState.Stopped);
            }
            return result;
        }

        /// <summary>
        /// Distinct ids in unit order, so an application spread over several units appears once.
        /// </summary>
        public static IEnumerable<ulong> GetApplicationIds(IDisposable platform) => Units(platform).Select(u => Id(u.Element("Application"))).Where(i => i != 0).Distinct().ToList();

        /// <summary>
        /// Part ids are 1-based positions, so an application on the first and third units gives 1
        /// and 3.
        /// </summary>
        public static IEnumerable<ulong> GetApplicationPartIds(IDisposable platform, ulong applicationId) =>
            Units(platform).Select((u, i) => new { u, i }).Where(x => Id(x.u.Element("Application")) == applicationId).Select(x => (ulong)x.i + 1).ToList();

        public static IEnumerable<ulong> GetApplicationPartIds(IDisposable platform) =>
            Units(platform).Select((u, i) => new { u, i }).Where(x => x.u.Element("Application") != null).Select(x => (ulong)x.i + 1).ToList();

        /// <summary>
        /// selects gets each unit's Application element and its 1-based part id. A running value of
        /// true starts and false stops. Null unloads: a flashed application is only stopped and
        /// stays, and one in RAM is removed.
        /// </summary>
        private static IResult SetState(IDisposable platform, Func<XElement, int, bool> selects, bool? running)
        {
            // This list is filled inside the Update callback and read after it, as pairs of
            // application id and part id.
            var changed = new List<Tuple<ulong, ulong>>();
            var result = Change(platform, units =>
            {
                for (var i = 0; i < units.Count; i++)
                {
                    if (units[i].Element("Application") != null && selects(units[i].Element("Application"), i + 1))
                    {
                        changed.Add(Tuple.Create(Id(units[i].Element("Application")), (ulong)i + 1));
                        if (running.HasValue)
                        {
                            SmartDevices.SetRunning(units[i], running.Value);
                        }
                        else if ((string)units[i].Element("Application").Attribute("Memory") == "Flash")
                        {
                            SmartDevices.SetRunning(units[i], false);
                        }
                        else
                        {
                            units[i].Element("Application").Remove();
                        }
                    }
                }
                // Fails when no unit matched, for example when part 3 is stopped on a platform
                // whose third unit holds no application.
                return changed.Count > 0 ? Result.Success : CorePlatformManager.Fail("No such application is loaded.");
            });
            // Events follow only on success, because a failed Change leaves the list empty.
            var state = running == true ? ApplicationState.Running : running == false ? ApplicationState.Stopped : ApplicationState.Unloaded;
            // Grouping by application id raises one application event per application, with that
            // application's own parts. An unload reports Unloaded even for flashed parts that stay
            // in place.
            changed.GroupBy(c => c.Item1).ToList().ForEach(g => Raise(platform, g.Key, g.Select(c => c.Item2), state));
            return result;
        }

        public static IResult StartApplication(IDisposable platform, ulong applicationId) => SetState(platform, (a, p) => Id(a) == applicationId, true);

        /// <summary>
        /// Selects by position only, so it starts whatever application is on that unit, whatever
        /// its id.
        /// </summary>
        public static IResult StartApplicationPart(IDisposable platform, ulong partId) => SetState(platform, (a, p) => (ulong)p == partId, true);

        public static IResult StopApplication(IDisposable platform, ulong applicationId) => SetState(platform, (a, p) => Id(a) == applicationId, false);

        public static IResult StopApplicationPart(IDisposable platform, ulong partId) => SetState(platform, (a, p) => (ulong)p == partId, false);

        public static IResult UnloadApplication(IDisposable platform, ulong applicationId) => SetState(platform, (a, p) => Id(a) == applicationId, null);

        public static IResult UnloadApplicationPart(IDisposable platform, ulong partId) => SetState(platform, (a, p) => (ulong)p == partId, null);

        public static void RegisterOnApplicationStateChanged(IDisposable platform, Action<ulong, ApplicationState> onChanged) => CorePlatformManager.Handle(platform).ApplicationChanged.Add(onChanged);

        public static void UnregisterOnApplicationStateChanged(IDisposable platform, Action<ulong, ApplicationState> onChanged) => CorePlatformManager.Handle(platform).ApplicationChanged.Remove(onChanged);

        public static void RegisterOnApplicationPartStateChanged(IDisposable platform, Action<ulong, ApplicationState> onChanged) => CorePlatformManager.Handle(platform).PartChanged.Add(onChanged);

        public static void UnregisterOnApplicationPartStateChanged(IDisposable platform, Action<ulong, ApplicationState> onChanged) => CorePlatformManager.Handle(platform).PartChanged.Remove(onChanged);

        /// <summary>
        /// Returns null for a unit without an application. A missing attribute becomes a null value
        /// under its key.
        /// </summary>
        private static IDictionary<string, object> Information(XElement application, XElement unit) => application == null ? null : new Dictionary<string, object>
        {
            { "Name", (string)application.Attribute("Name") }, { "Path", (string)application.Attribute("Path") }, { "BuildTime", (string)application.Attribute("BuildTime") },
            { "Memory", (string)application.Attribute("Memory") }, { "State", (string)application.Attribute("State") }, { "Unit", (string)unit.Attribute("Serial") }, { "IPAddress", (string)unit.Attribute("Address") },
        };

        /// <summary>
        /// The information comes from the first unit in platform order that holds the id.
        /// </summary>
        public static IDictionary<string, object> GetApplicationInformation(IDisposable platform, ulong applicationId) =>
            Units(platform).Where(u => Id(u.Element("Application")) == applicationId).Select(u => Information(u.Element("Application"), u)).FirstOrDefault();

        /// <summary>
        /// Part n is the n-th unit still found. A partId past the last unit yields null, and so
        /// does a unit without an application.
        /// </summary>
        public static IDictionary<string, object> GetApplicationPartInformation(IDisposable platform, ulong partId) =>
            Units(platform).Skip((int)partId - 1).Take(1).Select(u => Information(u.Element("Application"), u)).FirstOrDefault();

        /// <summary>
        /// The first application id in unit order, or null when none is loaded.
        /// </summary>
        public static ulong? GetLoadedApplication(IDisposable platform) => GetApplicationIds(platform).Select(i => (ulong?)i).FirstOrDefault();

        /// <summary>
        /// Only applications whose Memory attribute is "Flash" count. With a null id, every flashed
        /// application is taken.
        /// </summary>
        private static IEnumerable<XElement> Flashed(IDisposable platform, ulong? applicationId) =>
            Units(platform).Select(u => u.Element("Application")).Where(a => a != null && (string)a.Attribute("Memory") == "Flash" && (applicationId == null || Id(a) == applicationId));

        /// <summary>Puts the loaded application into the flash of its units, from where it is loaded on start.</summary>
        public static IResult ActivateFlashApplication(IDisposable platform, ulong applicationId) => SetMemory(platform, applicationId, "Flash");

        public static IResult DeactivateFlashApplication(IDisposable platform, ulong applicationId) => SetMemory(platform, applicationId, "RAM");

        /// <summary>
        /// Only the Memory attribute changes, and running or stopped applications keep their state.
        /// </summary>
        private static IResult SetMemory(IDisposable platform, ulong? applicationId, string memory) => Change(platform, units =>
        {
            var applications = units.Select(u => u.Element("Application")).Where(a => a != null && (applicationId == null || Id(a) == applicationId)).ToList();
            applications.ForEach(a => a.SetAttributeValue("Memory", memory));
            // With a null id, every application is set, and the result is a success even when none
            // is loaded. With an id, no match fails.
            return applications.Count > 0 || applicationId == null ? Result.Success : CorePlatformManager.Fail("No such application is loaded.");
        });

        /// <summary>Starts the flashed application as a boot does.</summary>
        public static IResult LoadApplicationFromFlash(IDisposable platform, ulong applicationId) =>
            Flashed(platform, applicationId).Any() ? StartApplication(platform, applicationId) : CorePlatformManager.Fail("No such application is in flash.");

        /// <summary>
        /// Does the same as DeactivateFlashApplication: the application stays loaded in RAM.
        /// </summary>
        public static IResult RemoveApplicationFromFlash(IDisposable platform, ulong applicationId) => SetMemory(platform, applicationId, "RAM");

        /// <summary>
        /// Moves every loaded application back to RAM. It fails only when none of the platform's
        /// units is found.
        /// </summary>
        public static IResult ClearFlash(IDisposable platform) => SetMemory(platform, null, "RAM");

        /// <summary>
        /// Distinct ids of the flashed applications, in unit order.
        /// </summary>
        public static IEnumerable<ulong> GetFlashedApplicationIds(IDisposable platform) => Flashed(platform, null).Select(Id).Distinct().ToList();

        /// <summary>
        /// Returns all parts of the application, flashed or not, when any of its parts is flashed,
        /// and otherwise none.
        /// </summary>
        public static IEnumerable<ulong> GetFlashedApplicationParts(IDisposable platform, ulong applicationId) =>
            GetApplicationPartIds(platform, applicationId).Where(p => Flashed(platform, applicationId).Any()).ToList();

        /// <summary>
        /// Positions of the units whose application is flashed, whatever its id.
        /// </summary>
        public static IEnumerable<ulong> GetFlashedApplicationParts(IDisposable platform) =>
            Units(platform).Select((u, i) => new { a = u.Element("Application"), i }).Where(x => x.a != null && (string)x.a.Attribute("Memory") == "Flash").Select(x => (ulong)x.i + 1).ToList();

        public static IDictionary<string, object> GetFlashedApplicationInformation(IDisposable platform, ulong applicationId) =>
            Flashed(platform, applicationId).Any() ? GetApplicationInformation(platform, applicationId) : null;

        /// <summary>
        /// Information only for a part whose unit holds a flashed application, and otherwise null.
        /// </summary>
        public static IDictionary<string, object> GetFlashedApplicationPartInformation(IDisposable platform, ulong partId) =>
            GetFlashedApplicationParts(platform).Contains(partId) ? GetApplicationPartInformation(platform, partId) : null;

        /// <summary>
        /// The first flashed application id in unit order, or null.
        /// </summary>
        public static ulong? GetLoadedFlashApplication(IDisposable platform) => GetFlashedApplicationIds(platform).Select(i => (ulong?)i).FirstOrDefault();
    }
}
