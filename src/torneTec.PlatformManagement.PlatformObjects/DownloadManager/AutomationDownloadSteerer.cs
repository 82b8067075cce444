using System.Diagnostics;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.PlatformObjects.DownloadManager
{
    /// <summary>
    /// The steerer of a download that nobody watches (automation, command line): it asks nothing,
    /// loads to flash and starts the application as it was set up.
    /// </summary>
    public class AutomationDownloadSteerer : IDownloadSteerer, ISteerer
    {
        public AutomationDownloadSteerer(bool loadToFlash, bool autoStart)
        {
            LoadToFlash = loadToFlash;
            AutoStart = autoStart;
        }

        public bool LoadToFlash { get; private set; }

        public bool AutoStart { get; private set; }

        public string ApplicationPath { get; set; }

        public string PlatformName { get; set; }

        public System.Func<string, IPlatformObject> PlatformObjectGetterFunctor { get; set; }

        /// <summary>Set by the platform when the user would have aborted; never here.</summary>
        public DownloadResult DownloadResult { get; set; } = DownloadResult.ResultUnknown;

        /// <summary>
        /// The answer to a download's question: "AutoStart" and "LoadToFlash" as set up, every
        /// other question (load again, start the loaded one) yes.
        /// </summary>
        public object Query(string question, params object[] args)
        {
            switch (question)
            {
                case "AutoStart":
                    return AutoStart;
                case "LoadToFlash":
                case "ApplicationTargetFlash":
                    return LoadToFlash;
                default:
                    return true;
            }
        }

        public void Trace(string what, params object[] args)
        {
            System.Diagnostics.Trace.WriteLine(string.Format(what, args ?? new object[0]));
        }

        public void Error(string what, params object[] args)
        {
            System.Diagnostics.Trace.TraceError(what, args ?? new object[0]);
        }
    }
}
