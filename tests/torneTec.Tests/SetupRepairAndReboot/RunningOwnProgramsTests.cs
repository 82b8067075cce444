/*
 * Starts a program under Mono and checks how each component recognises it by its executable name.
 * The session manager's and master setup's running-program managers must list it, and the session
 * manager's must end it when it is listed GUI-less. The bootstrapper must refuse to install while
 * the program is listed as a GUI program, and end it when listed GUI-less. StartOwnProgram waits
 * until the process's command line shows the program. Each test kills the process in finally if it
 * is still running, and resets the shared white list or deletes its list file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using torneTec.Tests.ProductBootstrapper;
using Xunit;

namespace torneTec.Tests.SetupRepairAndReboot
{
    /// <summary>
    /// 081, 089 and 056 (on 090's lookup): a product's own program that runs under Mono, whose
    /// process the runtime names mono-sgen, is found by the program that it runs, so the conflicting
    /// programs' lists name it, and one without a window is ended.
    /// </summary>
    [Collection("MasterSetup")]
    public class RunningOwnProgramsTests
    {
        private const string Program = "InstallationManager.ServiceHost.exe";

        /// <summary>Starts the extraction host (047) under Mono with its service open; it waits until it is ended.</summary>
        private static Process StartOwnProgram()
        {
            // Base address of the service. It is passed twice below, once with a random suffix.
            string service = "net.pipe://localhost/ArchiveExtractionService/";
            // The program path is quoted because it may contain spaces. The GUID suffix gives each
            // start an endpoint of its own, and the final quoted empty string is passed as one
            // empty argument.
            Process process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Program) + "\" " + service + " " + service + Guid.NewGuid().ToString("N") + " \"\"") { UseShellExecute = false });
            // Up to 100 polls of 50 ms, about 5 s. Under Mono the process image is mono, so only
            // the command line shows which program runs. The process is returned even if the name
            // never appears.
            for (int i = 0; i < 100 && !File.ReadAllText("/proc/" + process.Id + "/cmdline").Contains(Program); i++)
            {
                Thread.Sleep(50);
            }

            return process;
        }

        [Fact]
        public void RunningProgramsManagers_ListAndEndAnOwnProgram()
        {
            string masterSetupList = Path.GetTempFileName();
            using (Process own = StartOwnProgram())
            {
                try
                {
                    // Listing the program with Gui="true" must put it among the GUI conflicts,
                    // named without its .exe extension.
                    SessionManager.RunningProgramsManager.Instance.SetWhiteList(XDocument.Parse("<Executables><Executable Name=\"" + Program + "\" Gui=\"true\" /></Executables>"));
                    Assert.Equal(new[] { "InstallationManager.ServiceHost" }, SessionManager.RunningProgramsManager.Instance.ConflictingGuiPrograms);

                    // The master setup reads its list from a file in a different format;
                    // Gui="false" puts the program among the GUI-less conflicts.
                    File.WriteAllText(masterSetupList, "<ExecutableList><Executable Name=\"" + Program + "\" Gui=\"false\" /></ExecutableList>");
                    var masterSetup = SetupGen.MasterSetup.Helper.RunningPrograms.RunningProgramsManager.Instance;
                    masterSetup.ReadListOfExecutables(masterSetupList);
                    Assert.Equal(new[] { "InstallationManager.ServiceHost" }, masterSetup.ConflictingGuiLessPrograms);

                    // Relisting the program as GUI-less makes it a target for ending, which must
                    // succeed and make the process exit within 5 s.
                    SessionManager.RunningProgramsManager.Instance.SetWhiteList(XDocument.Parse("<Executables><Executable Name=\"" + Program + "\" Gui=\"false\" /></Executables>"));
                    Assert.True(SessionManager.RunningProgramsManager.Instance.KillConflictingGuilessPrograms());
                    Assert.True(own.WaitForExit(5000));
                }
                finally
                {
                    // An empty list leaves the shared singleton with no entries for later tests.
                    SessionManager.RunningProgramsManager.Instance.SetWhiteList(XDocument.Parse("<Executables />"));
                    File.Delete(masterSetupList);
                    if (!own.HasExited)
                    {
                        own.Kill();
                    }
                }
            }
        }

        [Fact]
        public void Bootstrapper_AsksToCloseAnOwnGuiProgramAndEndsAGuilessOne()
        {
            using (var machine = new BootstrapperMachine())
            using (Process own = StartOwnProgram())
            {
                try
                {
                    string programs = Path.Combine(machine.Media, "programs.txt");
                    // One "name;GUI" line per program. The GUI marker makes the bootstrapper ask
                    // the user to close the program.
                    File.WriteAllText(programs, Program + ";GUI\n");
                    string load = machine.WriteLoadFile(string.Empty, BootstrapperMachine.Core);
                    var refused = machine.Run("--install", "--test", "--msisearchpath", machine.Media, "--load", load);
                    Assert.Contains("Close the following programs first: " + Program, refused.Log);
                    // A parent on Linux sees only the low 8 bits of an exit code, so -10 arrives
                    // as -10 & 0xFF = 246.
                    Assert.Equal(-10 & 0xFF, refused.ExitCode);
                    // The refused run must have installed nothing.
                    Assert.Null(machine.InstalledFeatures());

                    // With the GUIless marker the bootstrapper ends the program itself and the
                    // install goes on.
                    File.WriteAllText(programs, Program + ";GUIless\n");
                    Assert.Equal(0, machine.Run("--install", "--test", "--msisearchpath", machine.Media, "--load", load).ExitCode);
                    Assert.True(own.WaitForExit(5000));
                }
                finally
                {
                    if (!own.HasExited)
                    {
                        own.Kill();
                    }
                }
            }
        }
    }
}
