/*
 * Runs RepairPlugins.exe as a separate process on a fresh temporary machine per test, where sets A
 * and B are Solution sets also listed as custom sets, A holding the old plug-in and B the new one
 * built beside the program. Each test gives one command line and then checks the exit code, the
 * output and the bytes of A's plug-in and of its .old backup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace torneTec.Tests.SessionManagerCore
{
    /// <summary>
    /// Program 003 on a temp machine with two Solution sets, one holding an old plug-in.
    /// </summary>
    public class RepairPluginsTests : IDisposable
    {
        private readonly MachineLayout machine = new MachineLayout();

        public RepairPluginsTests()
        {
            this.machine.WriteSets(("A", "Solution", new XElement[0]), ("B", "Solution", new XElement[0]));
            this.machine.WriteCustomSets("A", "B");
            this.machine.PutPlugin("A", MachineLayout.OldPlugin);
            this.machine.PutPlugin("B", this.NewPlugin);
        }

        /// <summary>
        /// The new plug-in is the one built next to RepairPlugins.exe.
        /// </summary>
        private string NewPlugin => Path.Combine(Path.GetDirectoryName(MachineLayout.RepairPluginsExe), "SessionManagerPlugin.dll");

        private byte[] NewPluginBytes => File.ReadAllBytes(this.NewPlugin);

        public void Dispose() => this.machine.Dispose();

        [Fact]
        public void Info_ListsOnlyOldPluginsAndChangesNothing()
        {
            var (exitCode, output) = this.machine.Run("-Command:info");

            Assert.Equal(0, exitCode);
            // Info reports A, whose plug-in is old, but not B, which already holds the new one.
            Assert.Contains(this.machine.PluginPath("A"), output);
            Assert.DoesNotContain(this.machine.PluginPath("B"), output);
            // Info leaves the old plug-in in place.
            Assert.Equal(File.ReadAllBytes(MachineLayout.OldPlugin), File.ReadAllBytes(this.machine.PluginPath("A")));
        }

        [Fact]
        public void Execute_ReplacesAndDeletesBackup_ThenNothingIsLeft()
        {
            var (exitCode, output) = this.machine.Run("-Command:execute");

            Assert.Equal(0, exitCode);
            // Execute reports deleting A's .old backup, and the plug-in ends up as the new one.
            Assert.Contains("Deleted file " + this.machine.PluginPath("A") + ".old", output);
            Assert.Equal(this.NewPluginBytes, File.ReadAllBytes(this.machine.PluginPath("A")));
            Assert.False(File.Exists(this.machine.PluginPath("A") + ".old"));
            // A second info run finds nothing left to replace.
            Assert.Contains("There are no files to be replaced.", this.machine.Run("-Command:info").Output);
        }

        [Fact]
        public void ExecuteCopyOriginal_ReplacesAndKeepsBackup()
        {
            Assert.Equal(0, this.machine.Run("-Command:executeCopyOriginal").ExitCode);

            Assert.Equal(this.NewPluginBytes, File.ReadAllBytes(this.machine.PluginPath("A")));
            // executeCopyOriginal keeps the backup, holding the old bytes.
            Assert.Equal(File.ReadAllBytes(MachineLayout.OldPlugin), File.ReadAllBytes(this.machine.PluginPath("A") + ".old"));
        }

        [Fact]
        public void NoExecuteCopyOriginal_OnlyMakesBackup()
        {
            Assert.Equal(0, this.machine.Run("-Command:noExecuteCopyOriginal").ExitCode);

            // noExecuteCopyOriginal leaves the old plug-in and only adds the backup.
            Assert.Equal(File.ReadAllBytes(MachineLayout.OldPlugin), File.ReadAllBytes(this.machine.PluginPath("A")));
            Assert.True(File.Exists(this.machine.PluginPath("A") + ".old"));
        }

        [Fact]
        public void LogFilePath_WritesTheExtraLog()
        {
            string log = Path.Combine(this.machine.Root, "extra.log");

            // The exit code is not checked here, only the extra log's closing entry for Main.
            this.machine.Run("-Command:info", "-LogFilePath:" + log);

            Assert.Contains("Method torneTec.SessionManager.RepairPlugins.Program.Main: End. Return value = 0.", File.ReadAllText(log));
        }

        [Fact]
        public void VersionAndHelp_PrintTheirTexts()
        {
            Assert.Contains("File version: 1.0.0.0", this.machine.Run("-Version").Output);
            // Without arguments the program prints its syntax.
            Assert.Contains("SYNTAX:", this.machine.Run().Output);
        }

        [Fact]
        public void BadArguments_ExitWithSyntaxError()
        {
            // Two command options, one given with - and one with /, are a parse error, as is an
            // unknown option.
            var twoCommands = this.machine.Run("-Command:info", "/Command:execute");
            var unknown = this.machine.Run("-Bogus");

            // -1 is exit code 255 mapped back by MachineLayout.Run.
            Assert.Equal(-1, twoCommands.ExitCode);
            Assert.Contains("Failed parsing command line arguments.", twoCommands.Output);
            Assert.Equal(-1, unknown.ExitCode);
            Assert.Contains("Unknown command line option: '-Bogus'", unknown.Output);
        }

        [Fact]
        public void MissingCustomInstallationSets_ReplacesNothing()
        {
            // With the custom sets file gone nothing is replaced, although InstallationSets.xml
            // still lists A with its old plug-in.
            File.Delete(Path.Combine(this.machine.CommonAppData, "torneTec", "CustomInstallationSets", "CustomInstallationSets.xml"));

            var (exitCode, output) = this.machine.Run("-Command:execute");

            Assert.Equal(0, exitCode);
            Assert.Contains("There are no files to be replaced.", output);
            Assert.Equal(File.ReadAllBytes(MachineLayout.OldPlugin), File.ReadAllBytes(this.machine.PluginPath("A")));
        }

        /// <summary>
        /// A plug-in in use can't be written (here a running program copied to the plug-in's
        /// place, whose file Linux keeps from writes as Windows does a loaded DLL): the original and
        /// its backup stay, and the run ends with the general error when the restore fails too.
        /// </summary>
        [Fact]
        public void PluginInUse_KeepsOriginalAndEndsWithError()
        {
            string path = this.machine.PluginPath("A");
            // A copy of /bin/sleep replaces A's plug-in and is started from there for 60 seconds,
            // so Linux refuses writes to it while it runs.
            this.machine.PutPlugin("A", "/bin/sleep");
            using (Process running = Process.Start(new ProcessStartInfo(path, "60") { UseShellExecute = false }))
            {
                try
                {
                    var (exitCode, output) = this.machine.Run("-Command:execute");

                    // -2 is exit code 254 mapped back by MachineLayout.Run.
                    Assert.Equal(-2, exitCode);
                    Assert.Contains("An error occurred. Program will exit now.", output);
                    Assert.Equal(File.ReadAllBytes("/bin/sleep"), File.ReadAllBytes(path));
                    Assert.Equal(File.ReadAllBytes("/bin/sleep"), File.ReadAllBytes(path + ".old"));
                }
                finally
                {
                    // Killing and waiting in finally ends the sleeper before Dispose deletes the
                    // folder.
                    running.Kill();
                    running.WaitForExit();
                }
            }
        }
    }
}
