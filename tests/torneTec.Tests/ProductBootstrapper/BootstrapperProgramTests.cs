/*
 * Drives the bootstrapper end to end through BootstrapperMachine. Each Run takes a command line
 * and returns the process exit code and the log text, and the tests check the log, the selected
 * features, the ARP registry entry and the installation history. Within one machine the calls
 * depend on their order: an install must come before the repair, modify and uninstall that act on
 * the product code it registers. The "MasterSetup" collection keeps these tests from running in
 * parallel with each other, because they share HKLM keys and the pending-reboot marker. One test
 * calls Main in this process through reflection to hold the named mutex.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace torneTec.Tests.ProductBootstrapper
{
    /// <summary>
    /// 056: Bootstrapper.exe installs, maintains and removes a product of a release medium
    /// through the Windows Installer stand-in. The runs share the registry, so they run one by
    /// one.
    /// </summary>
    [Collection("MasterSetup")]
    public class BootstrapperProgramTests
    {
        /// <summary>
        /// HKLM key where a pending reboot is recorded. The reboot test removes its value in a
        /// finally block, because a value left behind would make every later repair or install in
        /// the collection refuse to run.
        /// </summary>
        private const string RebootKey = @"SOFTWARE\torneTec\_PendingReboot";

        /// <summary>
        /// Checks the logged global return and the process exit code together. The exit code keeps
        /// only the low byte, so a logged -1 is expected as -1 &amp; 0xFF = 255, and -1000 as 24.
        /// </summary>
        private static void AssertResult(int expected, (int ExitCode, string Log) run)
        {
            Assert.Contains("BOOTSTRAPPER_GLOBALRETURN: " + expected, run.Log);
            Assert.Equal(expected & 0xFF, run.ExitCode);
        }

        [Fact]
        public void Install_InstallsTheSelectedFeaturesAndWritesArpAndHistory()
        {
            using (var machine = new BootstrapperMachine())
            {
                // Writes a load file that holds the property line and the features to select. The
                // path it returns is passed to --load.
                string load = machine.WriteLoadFile("RELEASEVERSION=1.0", BootstrapperMachine.Core);

                // --test lets a direct call through, as the refused run in
                // DirectStart_WithoutTestOrForce_IsRefused shows. --logfolder sends the log files
                // to the folder checked further down.
                var run = machine.Run("--install", "--test", "--msisearchpath", machine.Media, "--load", load, "--logfolder", Path.Combine(machine.Root, "logs"));

                AssertResult(0, run);
                Assert.Equal(BootstrapperMachine.Core, machine.InstalledFeatures());
                using (RegistryKey arp = machine.OpenArpEntry())
                {
                    Assert.Equal(machine.DisplayName, arp.GetValue("DisplayName"));
                    Assert.Equal(machine.TargetDir, arp.GetValue("InstallLocation"));
                    // InstalledMsiProductCodes is a multi-string value, so it is read back as a
                    // string[] that holds the one package code.
                    Assert.Equal(new[] { machine.MsiProductCode }, (string[])arp.GetValue("InstalledMsiProductCodes"));
                    Assert.Contains("--uninstall " + machine.MainProductCode, (string)arp.GetValue("UninstallString"));
                }

                // The history file lies under CommonApplicationData and not under machine.Root, so
                // earlier runs may also have written to it. For that reason the test only checks
                // that the text contains this entry.
                string history = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "torneTec", "torneTec_InstallationHistoryLog.csv");
                Assert.Contains(machine.DisplayName + ";Setup;Install;", File.ReadAllText(history));
                // At least one log named BootStrapper_*.log must exist in the folder given by
                // --logfolder.
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(machine.Root, "logs"), "BootStrapper_*.log"));

                // A second install of the product without transformations is refused.
                var again = machine.Run("--install", "--test", "--msisearchpath", machine.Media, "--load", load);
                Assert.Contains("installation of product transformations is not enabled", again.Log);
                // -10 gives exit code 246. Only the exit code is checked here, next to the refusal
                // text.
                Assert.Equal(-10 & 0xFF, again.ExitCode);
            }
        }

        [Fact]
        public void RepairModifyUninstall_MaintainTheInstalledProduct()
        {
            using (var machine = new BootstrapperMachine())
            {
                // The load file has an empty property part and selects only Core.
                AssertResult(0, machine.Run("--install", "--test", "--msisearchpath", machine.Media, "--load", machine.WriteLoadFile(string.Empty, BootstrapperMachine.Core)));

                // Repair takes the main product code and no load file. The installed features must
                // stay just Core.
                AssertResult(0, machine.Run("--repair", machine.MainProductCode, "--test", "--msisearchpath", machine.Media));
                Assert.Equal(BootstrapperMachine.Core, machine.InstalledFeatures());

                // Modify selects Core and Docs. InstalledFeatures then returns the names joined by
                // a comma in that order.
                var modify = machine.Run("--modify", machine.MainProductCode, "--test", "--msisearchpath", machine.Media, "--load", machine.WriteLoadFile(string.Empty, BootstrapperMachine.Core, BootstrapperMachine.Docs));
                AssertResult(0, modify);
                Assert.Equal(BootstrapperMachine.Core + "," + BootstrapperMachine.Docs, machine.InstalledFeatures());

                // Uninstall gets --force instead of --test. Either flag admits a direct call, and
                // without one of them the uninstall is refused.
                AssertResult(0, machine.Run("--uninstall", machine.MainProductCode, "--force"));
                Assert.Null(machine.InstalledFeatures());
                Assert.Null(machine.OpenArpEntry());

                // The product is gone: a second uninstall finds no active instance.
                var again = machine.Run("--uninstall", machine.MainProductCode, "--force");
                Assert.Contains("is not active", again.Log);
                Assert.Equal(-10 & 0xFF, again.ExitCode);
            }
        }

        [Fact]
        public void DirectStart_WithoutTestOrForce_IsRefused()
        {
            using (var machine = new BootstrapperMachine())
            {
                // No --test or --force is given, so the install is refused with -1 (exit code 255)
                // before anything is installed.
                var install = machine.Run("--install", "--msisearchpath", machine.Media, "--load", machine.WriteLoadFile(string.Empty, BootstrapperMachine.Core));
                Assert.Contains("Direct calls of BootStrapper are not allowed. Use torneTec Setup", install.Log);
                AssertResult(-1, install);

                var uninstall = machine.Run("--uninstall", machine.MainProductCode);
                Assert.Contains("Direct calls of BootStrapper are not allowed for uninstall", uninstall.Log);
                AssertResult(-1, uninstall);
                Assert.Null(machine.InstalledFeatures());
            }
        }

        [Fact]
        public void SecondInstance_IsRefusedByTheMutex()
        {
            // Mono's named mutexes are per process, so the first instance is played by a thread of
            // this process that holds the mutex while Main runs.
            using (var held = new ManualResetEventSlim())
            using (var release = new ManualResetEventSlim())
            {
                // This thread takes the mutex at creation with initiallyOwned set to true. It
                // signals held and then keeps the mutex until release is set, so Main always runs
                // while the mutex is owned.
                var holder = new Thread(() =>
                {
                    using (var mutex = new Mutex(true, "nameMutex"))
                    {
                        held.Set();
                        release.Wait();
                        mutex.ReleaseMutex();
                    }
                });
                holder.Start();
                held.Wait();
                // Main is non-public and static, so it is found with NonPublic | Static on the
                // type loaded from the bootstrapper assembly.
                MethodInfo main = Assembly.LoadFrom(BootstrapperMachine.BootstrapperExe).GetType("torneTec.SetupGen.Bootstrapper.Bootstrapper")
                                          .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);

                // The current log file is saved first, so the test can show later that Main
                // started no new log.
                string logFile = Tornetec.SetupGen.Logging.Logger.Instance.LogFile;

                // The string array is wrapped in an object array, so that it reaches Main as its
                // single parameter. The boxed int that Main returns is compared with -1.
                object result = main.Invoke(null, new object[] { new[] { "--install", "--test" } });

                // The mutex is released and the thread joined before any assert. A failed assert
                // would otherwise leave the holder thread waiting for ever.
                release.Set();
                holder.Join();
                Assert.Equal(-1, result);
                // Refused before the log and the command line: no log file was started.
                Assert.Equal(logFile, Tornetec.SetupGen.Logging.Logger.Instance.LogFile);
                // The command-line options stay uninitialized, which shows the refusal comes
                // before parsing.
                Assert.False(torneTec.SetupGen.Bootstrapper.CommandLineOptions.CmdLineOptions.IsInitialized);
            }
        }

        [Fact]
        public void PendingReboot_IsMarkedAndStopsTheNextRunUnlessIgnored()
        {
            // The extra package XML adds a ScheduleReboot action to the install sequence, so the
            // package asks for a restart.
            using (var machine = new BootstrapperMachine("<InstallExecuteSequence Action=\"ScheduleReboot\" />"))
            {
                try
                {
                    // The package schedules a restart; the load file asks for it as admin, which marks it as such (2).
                    var install = machine.Run("--install", "--test", "--noreboot", "--msisearchpath", machine.Media,
                        "--load", machine.WriteLoadFile("_BsActionAdminRebootNeeded=1", BootstrapperMachine.Core));
                    AssertResult(0, install);
                    Assert.Contains("msiFileRebootRequired == true", install.Log);
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RebootKey))
                    {
                        // The value 2 is the marker an admin reboot request leaves behind.
                        Assert.Equal(2, key.GetValue("IsPrevRebootRequired"));
                    }

                    // The marker left by the install makes a plain repair fail with -1.
                    var refused = machine.Run("--repair", machine.MainProductCode, "--test", "--msisearchpath", machine.Media);
                    Assert.Contains("requires a restart", refused.Log);
                    AssertResult(-1, refused);

                    // --ignorependingreboot logs the detected restart but goes on, and the result
                    // is 0.
                    var ignored = machine.Run("--repair", machine.MainProductCode, "--test", "--ignorependingreboot", "--msisearchpath", machine.Media);
                    Assert.Contains("Pending restart was detected!", ignored.Log);
                    Assert.Contains("Restart cancelled by commandline option --ignorependingreboot.", ignored.Log);
                    AssertResult(0, ignored);
                }
                finally
                {
                    // CreateSubKey opens or creates the key, so the cleanup works even if the run
                    // never wrote it. DeleteValue with false does not throw when the value is
                    // missing.
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RebootKey))
                    {
                        key.DeleteValue("IsPrevRebootRequired", false);
                    }
                }
            }
        }

        [Fact]
        public void BadCommandLine_GivesErrorLevelMinusOne()
        {
            using (var machine = new BootstrapperMachine())
            {
                // An unknown option fails parsing with -1.
                var unknown = machine.Run("--bogus");
                Assert.Contains("Command line error!", unknown.Log);
                AssertResult(-1, unknown);

                // An install that has neither --load nor --all is rejected as a command-line
                // error.
                var noFeatures = machine.Run("--install", "--test", "--msisearchpath", machine.Media);
                Assert.Contains("At least one of the parameter is reqired: --load or --all", noFeatures.Log);
                AssertResult(-1, noFeatures);

                // Repair expects a GUID product code, so text that does not parse as one gives -1.
                var badGuid = machine.Run("--repair", "not-a-guid", "--test");
                AssertResult(-1, badGuid);
            }
        }

        [Fact]
        public void Install_FailingVitalActionOrPackage_InstallsNothing()
        {
            // A vital action runs before the MSI step when Core is newly selected ("&amp;" is the
            // XML form of "&" in the condition). /bin/false exits with 1, so the run stops with
            // -1000 (exit code 24) and installs nothing.
            using (var machine = new BootstrapperMachine("<CT_BS_Actions Name=\"Check\" ExecutePoint=\"PreMsi\" Condition=\"[&amp;" + BootstrapperMachine.Core + "]==1\" Command=\"/bin/false\" Vital=\"1\" />"))
            {
                var run = machine.Run("--install", "--test", "--msisearchpath", machine.Media, "--load", machine.WriteLoadFile(string.Empty, BootstrapperMachine.Core));

                Assert.Contains("Action \"Check\" failed: Exit code 1.", run.Log);
                AssertResult(-1000, run);
                Assert.Null(machine.InstalledFeatures());
                Assert.Null(machine.OpenArpEntry());
            }

            using (var machine = new BootstrapperMachine())
            {
                // A package that the Windows Installer refuses (no product code): rolled back, no ARP entry.
                string msi = Path.Combine(machine.Media, "Product.msi");
                // The package is XML text. Renaming the ProductCode property leaves the package
                // without a product code.
                File.WriteAllText(msi, File.ReadAllText(msi).Replace("<Property Property=\"ProductCode\"", "<Property Property=\"NoProductCode\""));

                var run = machine.Run("--install", "--test", "--msisearchpath", machine.Media, "--load", machine.WriteLoadFile(string.Empty, BootstrapperMachine.Core));

                Assert.Contains("returned error code: 1620", run.Log);
                // The refused package gives -100 (exit code 156), and no ARP entry is left behind.
                AssertResult(-100, run);
                Assert.Null(machine.OpenArpEntry());
            }
        }
    }
}
