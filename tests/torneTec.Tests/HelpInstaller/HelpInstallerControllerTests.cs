/*
 * Runs HelpInstaller's command-line jobs through a new Controller for each call and checks their
 * effects in the registry, in DefaultLogDirectoryManager and in console output. The help file
 * checks call HelpFileProcessor directly with an options object and read back its Valid flag and
 * the fields it filled in. Each test gets its own temp folder from HelpSetFiles.NewFolder. Dispose
 * deletes that folder and puts Environment.ExitCode back to 0, so nothing a Controller run set
 * reaches the exit code of the test process.
 */
using System;
using System.IO;
using Microsoft.Win32;
using torneTec.Common.Help.HelpInstaller;
using torneTec.Common.Help.HelpInstaller.FileHandling;
using Xunit;

namespace torneTec.Tests.HelpInstaller
{
    /// <summary>
    /// HelpInstaller's own jobs (autostart, default log folder, usage) run in this process through
    /// its Controller; the help file checks run through HelpFileProcessor, as the Controller calls it.
    /// </summary>
    public class HelpInstallerControllerTests : IDisposable
    {
        private readonly string folder = HelpSetFiles.NewFolder();

        public void Dispose()
        {
            Environment.ExitCode = 0;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Returns the value of Run, which is the code the program would exit with.
        /// </summary>
        private int Run(params string[] arguments)
        {
            return new Controller(arguments).Run();
        }

        [Fact]
        public void EnableAndDisableAutostart_WriteAndRemoveTheRunValue()
        {
            // The machine-wide Run key, under which Windows starts the handler at logon.
            const string runKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            const string valueName = "torneTec HelpInstallerHandler Autostart";

            Assert.Equal(0, Run("--enableautostart"));
            // The value starts with the quoted handler path and ends with the autostart and quiet
            // options.
            Assert.EndsWith("HelpInstallerHandler.exe\" --autostart --quiet", (string)Registry.LocalMachine.OpenSubKey(runKey).GetValue(valueName));

            Assert.Equal(0, Run("--disableautostart"));
            // Disabling removes only the value. The Run key itself stays, so OpenSubKey does not
            // return null here.
            Assert.Null(Registry.LocalMachine.OpenSubKey(runKey).GetValue(valueName));
        }

        [Fact]
        public void EnableAndDisableDefaultLogDir_SetAndClearTheFolderThatHandlersLogTo()
        {
            // Created with null arguments only to read back the state that the Controller runs
            // change.
            var manager = new DefaultLogDirectoryManager(null, null);

            Assert.Equal(0, Run("--enabledefaultlogdir", folder));
            Assert.Equal(folder, manager.GetDefaultLogDirectory());

            Assert.Equal(0, Run("--disabledefaultlogdir"));
            Assert.False(manager.DefaultLogDirectoryEnabled());
            // Once disabled, the folder is no longer the one returned, and the manager gives some
            // other default instead.
            Assert.NotEqual(folder, manager.GetDefaultLogDirectory());
        }

        [Fact]
        public void BadOption_PrintsUsageAndReturnsSeven()
        {
            var output = new StringWriter();
            var console = Console.Out;
            // Console output is redirected to check the usage text and restored in finally, so
            // later tests write to the real console.
            Console.SetOut(output);
            try
            {
                // An option the parser does not know makes Run return 7 after printing the parse
                // error and the usage, which lists --helpsetpath.
                Assert.Equal(7, Run("--no-such-option"));
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("Unable to parse command line arguments.", output.ToString());
            Assert.Contains("--helpsetpath", output.ToString());
        }

        /// <summary>
        /// Returns the same options object it was given, because HelpFileProcessor writes its
        /// findings (file type, id, release, language) into that object.
        /// </summary>
        private HelpInstallerOptions Process(HelpInstallerOptions options, out bool valid)
        {
            var processor = new HelpFileProcessor(new FileLogger(Path.Combine(folder, "hi.log")), options);
            processor.Process();
            valid = processor.Valid;
            return options;
        }

        [Fact]
        public void HelpSet_GivesItsIdReleaseAndLanguageFromItsMarkerEntries()
        {
            // The set's ids come from the names of its marker entries: Tool42.externalid gives the
            // external id, RLS2026-A.release gives the release, and ja-jp.language gives the
            // language.
            var path = HelpSetFiles.Create(folder, "MyTool.cobz", "index.html", "Tool42.externalid", "RLS2026-A.release", "ja-jp.language");

            var options = Process(new HelpInstallerOptions { Action = Arguments.Action.Install, HelpSetPath = path }, out var valid);

            Assert.True(valid);
            Assert.Equal(FileTypeEnum.FileTypes.Helpset, options.FileTypeEnum);
            Assert.Equal(new[] { "Tool42", "RLS2026-A", "ja-jp" }, new[] { options.ExternalId, options.Release, options.Language });
        }

        [Fact]
        public void MissingHelpSet_IsNotValid()
        {
            // A path to a file that does not exist must fail validation instead of throwing.
            Process(new HelpInstallerOptions { Action = Arguments.Action.Install, HelpSetPath = Path.Combine(folder, "missing.cobz") }, out var valid);

            Assert.False(valid);
        }

        [Fact]
        public void FileThatIsNoHelpSetArchive_IsNotValid()
        {
            // The file has the help set extension but holds plain text, so opening it as an
            // archive fails.
            var path = Path.Combine(folder, "broken.cobz");
            File.WriteAllText(path, "not an archive");

            Process(new HelpInstallerOptions { Action = Arguments.Action.Install, HelpSetPath = path }, out var valid);

            Assert.False(valid);
        }

        [Fact]
        public void UninstallOfAMasterHelpset_IsBlocked()
        {
            // The .cobmz extension marks a master help set, and the test expects uninstalling one
            // to be refused.
            var path = HelpSetFiles.Create(folder, "torneTecHelp.cobmz", "index.html");

            Process(new HelpInstallerOptions { Action = Arguments.Action.Uninstall, HelpSetPath = path }, out var valid);

            Assert.False(valid);
        }

        [Fact]
        public void UninstallOfAHelpsetWithoutANamedRelease_IsBlocked()
        {
            var path = HelpSetFiles.Create(folder, "MyTool.cobz", "index.html");

            // "N.N." counts as no named release, so the uninstall is refused even though the id
            // and language are given.
            Process(new HelpInstallerOptions { Action = Arguments.Action.Uninstall, HelpSetPath = path, Release = "N.N.", ExternalId = "MyTool", Language = "en-us" }, out var valid);

            Assert.False(valid);
        }
    }
}
