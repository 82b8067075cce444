/*
 * Starts HelpInstaller.exe and HelpInstallerHandler.exe as Mono processes with
 * COBRILI_DATABASE_DIR pointing at a db folder inside the test folder. Each installed set shows up
 * there as a file named from its external id, release and language, with a .helpset or .deleted
 * extension. Only one handler runs at a time, and it is recognized by a named event. For that
 * reason the constructor and Dispose both wait until no handler is running, so one test never sees
 * the handler of another. Autostart instead writes the machine-wide job file in the default log
 * folder and starts the handler as at logon.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization.Event;
using torneTec.Common.Help.HelpInstaller;
using Xunit;

namespace torneTec.Tests.HelpInstaller
{
    /// <summary>
    /// Starts HelpInstaller.exe and HelpInstallerHandler.exe as a setup would, under Mono, and
    /// reads the Cobrili stand-in's database folder, the logs and the exit codes.
    /// </summary>
    public class HelpInstallerProgramTests : IDisposable
    {
        /// <summary>
        /// The programs are taken from the folder of the HelpInstaller assembly.
        /// </summary>
        private static readonly string BinFolder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
        private readonly string folder = HelpSetFiles.NewFolder();
        private readonly string database;
        private readonly string helpSet;

        public HelpInstallerProgramTests()
        {
            database = Path.Combine(folder, "db");
            // The marker entries give MyTool, RLS2026-A and en-us, and Record builds its file
            // names from these.
            helpSet = HelpSetFiles.Create(folder, "MyTool.cobz", "index.html", "MyTool.externalid", "RLS2026-A.release", "en-us.language");
            WaitUntilNoHandlerRuns();
        }

        public void Dispose()
        {
            WaitUntilNoHandlerRuns();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// For example, Record(".helpset") gives db/MyTool_RLS2026-A_en-us.helpset.
        /// </summary>
        private string Record(string extension) => Path.Combine(database, "MyTool_RLS2026-A_en-us" + extension);

        private int Run(string exe, string arguments)
        {
            var info = new ProcessStartInfo("mono", $"\"{Path.Combine(BinFolder, exe)}\" {arguments}") { UseShellExecute = false };
            // MONO_IOMAP=all makes Mono map paths case-insensitively and accept backslashes.
            info.EnvironmentVariables["COBRILI_DATABASE_DIR"] = database;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(info))
            {
                // Waits up to 120 s. The message names the program that did not end.
                Assert.True(process.WaitForExit(120000), exe + " did not end");
                return process.ExitCode;
            }
        }

        // The Cobrili log goes to the test folder, not to the viewer's log folder under the home folder.
        private int Client(string action, string more = "", int standbySeconds = 2) =>
            Run("HelpInstaller.exe", $"--action {action} --helpsetpath \"{helpSet}\" --timeout {standbySeconds} --logfile \"{Path.Combine(folder, "hi.log")}\" --cobrililogfile \"{Path.Combine(folder, "cobrili.log")}\" {more}");

        /// <summary>
        /// A handler counts as running while the event named by the running cookie can be opened.
        /// </summary>
        private static bool HandlerRuns() => new EventSync(Resources.HelpInstallerHandlerRunningCookie).AccessEvent() != null;

        /// <summary>
        /// Gives up after 60 checks one second apart without failing, so a handler that does not
        /// end only delays the test.
        /// </summary>
        private static void WaitUntilNoHandlerRuns()
        {
            for (var i = 0; i < 60 && HandlerRuns(); i++)
            {
                Thread.Sleep(1000);
            }
        }

        [Fact]
        public void InstallInSyncMode_StartsTheHandler_TheDatabaseHoldsTheSet_AndTheClientGetsTheCallback()
        {
            // In sync mode the client returns 0 only after the handler reports back. The handler's
            // log is expected at hi_HIH.log, next to the client's hi.log.
            Assert.Equal(0, Client("install", "--mode sync"));

            Assert.True(File.Exists(Record(".helpset")));
            var log = File.ReadAllText(Path.Combine(folder, "hi.log"));
            Assert.Contains("Handler not running. Starting initial Handler.", log);
            Assert.Contains("Handler processing complete.", log);
            Assert.Contains("Execution success on MyTool.cobz", File.ReadAllText(Path.Combine(folder, "hi_HIH.log")));
        }

        [Fact]
        public void RepairUninstallAndFinalDelete_ChangeWhatTheDatabaseHolds()
        {
            Assert.Equal(0, Client("install", "--mode sync"));
            // A repair of an installed set keeps its .helpset record.
            Assert.Equal(0, Client("repair", "--mode sync"));
            Assert.True(File.Exists(Record(".helpset")));

            // The uninstall names the release, language and id, and it swaps the .helpset record
            // for a .deleted one.
            Assert.Equal(0, Client("uninstall", "--mode sync --release RLS2026-A --language en-us --externalid MyTool"));
            Assert.False(File.Exists(Record(".helpset")));
            Assert.True(File.Exists(Record(".deleted")));

            // The final delete leaves the database folder empty, including the .deleted record.
            Assert.Equal(0, Client("finaldelete", "--mode sync"));
            Assert.Empty(Directory.GetFiles(database));
        }

        [Fact]
        public void AsyncMode_ReturnsBeforeTheJobIsDone_AndTheJobIsStillProcessed()
        {
            // In async mode the client returns without waiting for the handler's completion
            // message.
            Assert.Equal(0, Client("install", "--mode async"));
            Assert.DoesNotContain("Handler processing complete.", File.ReadAllText(Path.Combine(folder, "hi.log")));

            // Polls up to 30 times at 0.5 s, which is 15 s, for the job the handler is still
            // processing.
            for (var i = 0; i < 30 && !File.Exists(Record(".helpset")); i++)
            {
                Thread.Sleep(500);
            }
            Assert.True(File.Exists(Record(".helpset")));
        }

        [Fact]
        public void Handler_EndsAfterTheStandbyTimeOfItsLastJob()
        {
            Assert.Equal(0, Client("install", "--mode sync"));
            // The handler is still running right after the job, during its 2 s standby.
            Assert.True(HandlerRuns());

            WaitUntilNoHandlerRuns();
            Assert.False(HandlerRuns());
            // The handler writes a session end line to its log when it stops.
            Assert.Contains("HELPINSTALLERHANDLER SESSION END", File.ReadAllText(Path.Combine(folder, "hi_HIH.log")));
        }

        /// <summary>
        /// The job file lies in the machine's default log folder, so it is shared with any other
        /// handler on the machine.
        /// </summary>
        private static string JobFile => Path.Combine(new DefaultLogDirectoryManager(null, null).GetDefaultLogDirectory(), "HelpInstallerJobs.xml");

        // Leaves the given jobs, then an install job of the help set, in the job file and resumes them as at logon.
        private int Autostart(string jobsBefore = "")
        {
            // Job arguments are a semicolon-separated option list. The given jobs come before job
            // j1, so j1 runs after them.
            File.WriteAllText(JobFile,
                "<HelpInstallerJobs>" + jobsBefore + "<Job State=\"Initial\" Added=\"2026-01-01 10:00:00\" Guid=\"j1\" File=\"" + helpSet + "\" " +
                "Arguments=\"--action;Install;--helpsetpath;" + helpSet + ";--jobid;j1;--filetype;Helpset;--cobrililogfile;" + Path.Combine(folder, "cobrili.log") + ";\" /></HelpInstallerJobs>");

            // With a log file named, the handler writes no HIH_A_<guid>.log into the machine's log folder.
            return Run("HelpInstallerHandler.exe", $"--autostart --quiet --logfile \"{Path.Combine(folder, "autostart.log")}\"");
        }

        [Fact]
        public void Autostart_ResumesTheJobsLeftInTheJobFile_AndEndsWhenTheyAreDone()
        {
            Assert.Equal(0, Autostart());

            Assert.True(File.Exists(Record(".helpset")));
            // The handler removes the job file once every job in it is done.
            Assert.False(File.Exists(JobFile));
        }

        [Fact]
        public void Autostart_AJobThatCannotBeParsed_IsDropped_AndTheJobAfterItRuns()
        {
            // Job j0 has only an unknown option, so the handler logs the parse failure, drops j0
            // and still runs j1.
            Assert.Equal(0, Autostart("<Job State=\"Initial\" Added=\"2026-01-01 10:00:00\" Guid=\"j0\" File=\"" + helpSet + "\" Arguments=\"--nosuchoption;\" />"));

            Assert.Contains("Failed to parse job.", File.ReadAllText(Path.Combine(folder, "autostart.log")));
            Assert.True(File.Exists(Record(".helpset")));
            Assert.False(File.Exists(JobFile));
        }

        [Fact]
        public void SecondHandlerInstance_EndsWithSeven()
        {
            // A standby long enough that the first handler still runs when the second one starts,
            // however slowly this machine starts it.
            Assert.Equal(0, Client("install", "--mode async", 20));

            // Started directly while the first handler waits out its 20 s standby, the second
            // handler logs the conflict and exits with 7.
            Assert.Equal(7, Run("HelpInstallerHandler.exe", $"--logfile \"{Path.Combine(folder, "second.log")}\""));
            Assert.Contains("Another HelpInstallerHandler is running", File.ReadAllText(Path.Combine(folder, "second.log")));
        }

        [Fact]
        public void HandlerWithABadOption_PrintsUsageAndEndsWithFour()
        {
            // The handler exits with 4 on an unknown option, where HelpInstaller itself returns 7.
            Assert.Equal(4, Run("HelpInstallerHandler.exe", "--no-such-option"));
        }
    }
}
