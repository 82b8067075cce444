/*
 * Starts the utility as a child process under mono with the given arguments and checks its exit
 * code and output. Run reads all of standard output before waiting for exit and appends standard
 * error afterwards, so error text always follows normal output in the returned string.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace torneTec.Tests.Licensing
{
    /// <summary>
    /// The jobs of ProtectionOnlyUtility.exe, started as a user starts it, against the CodeMeter
    /// stand-in, which holds no container and refuses every import.
    /// </summary>
    public class ProtectionOnlyUtilityTests
    {
        private static (int exitCode, string output) Run(params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProtectionOnlyUtility.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(start))
            {
                // Reading stdout to its end before WaitForExit keeps the child from blocking on a
                // full pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                output += process.StandardError.ReadToEnd();
                // The cast to sbyte turns an exit status read back as 255 into -1, the value the
                // tests expect for refusals.
                return ((sbyte)process.ExitCode, output);
            }
        }

        [Fact]
        public void Help_PrintsUsage_AndAnyOtherArgumentIsRefused()
        {
            var help = Run("-?");
            Assert.Equal(0, help.exitCode);
            Assert.Contains("Use exactly one of the following arguments:", help.output);
            Assert.Contains("-d\tRemoves all torneTec Crypt Container.", help.output);

            var wrong = Run("-x");
            Assert.Equal(-1, wrong.exitCode);
            Assert.Equal("Wrong parameters. For help use -?", wrong.output.Trim());

            // Two arguments are refused even when each one is valid alone.
            Assert.Equal(-1, Run("-i", "-d").exitCode);
        }

        [Fact]
        public void Remove_WithoutContainer_FindsNone()
        {
            var remove = Run("-d");
            Assert.Equal(0, remove.exitCode);
            Assert.Equal("No torneTec Crypt Container has been found.", remove.output.Trim());
        }

        [Fact]
        public void Import_IsRefusedByTheLicensingSystem()
        {
            // No argument and "-recover" behave as "-i": each prints the not-found line, then the
            // error line, and exits with -1.
            foreach (var run in new[] { Run("-i"), Run(), Run("-recover") })
            {
                Assert.Equal(-1, run.exitCode);
                Assert.Equal(new[] { "No torneTec Crypt Container has been found.", "Error 200: Entry not found." }, run.output.Trim().Split('\n'));
                Assert.DoesNotContain("has been imported", run.output);
            }
        }
    }
}
