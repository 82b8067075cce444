/*
 * Each test starts CmdLoader as its own process through CmdLoaderRun, in a fresh home folder, and
 * checks the exit code and the console text. The version and help switches end with 0, and every
 * refused command line or target ends with 1.
 */
using Xunit;

namespace torneTec.Tests.CmdLoaderVeos
{
    /// <summary>
    /// CmdLoader's command line: version, usage, output control, obsolete options and the errors
    /// of a wrong target (050, jobs 1, 6 and 7).
    /// </summary>
    public class CmdLoaderCommandLineTests
    {
        [Fact]
        public void VersionHelpAndNoArguments()
        {
            using (var run = new CmdLoaderRun())
            {
                var version = run.CmdLoader("-version");
                Assert.Equal(0, version.ExitCode);
                Assert.Matches(@"^CmdLoader Ver\. 1\.0 Copyright", version.Output);

                var help = run.CmdLoader("-?");
                Assert.Equal(0, help.ExitCode);
                Assert.Contains("-suppress_start", help.Output);

                // An empty argument string is refused with 1, followed by the usage.
                var none = run.CmdLoader(string.Empty);
                Assert.Equal(1, none.ExitCode);
                Assert.Contains("No parameter found.", none.Output);
                Assert.Contains("Usage: CmdLoader", none.Output);
            }
        }

        /// <summary>
        /// Each case names the target wrongly in one way: no type, an unknown type, both -p and -t,
        /// or a platform never registered in this home folder.
        /// </summary>
        [Theory]
        [InlineData("app.osa -rnc 127.0.0.1", "No platform type (-t)")]
        [InlineData("app.osa -rnc 127.0.0.1 -t DS9999", "'DS9999' is no valid platform type")]
        [InlineData("app.osa -p VEOS -rnc 127.0.0.1 -t VEOS", "The target platform is ambiguous")]
        [InlineData("-p NoSuchPlatform -start", "The platform 'NoSuchPlatform' is not registered.")]
        public void WrongTargetIsRefused(string arguments, string message)
        {
            using (var run = new CmdLoaderRun())
            {
                var result = run.CmdLoader(arguments);
                Assert.Equal(1, result.ExitCode);
                Assert.Contains(message, result.Output);
            }
        }

        [Fact]
        public void ObsoleteOptionsAreAcceptedWithAWarning()
        {
            using (var run = new CmdLoaderRun())
            {
                // All the obsolete options given together still end with 0; they are only listed
                // in the warning.
                var result = run.CmdLoader("-ra -s -l -uf -dg -setwb -r -rn -b -mp -c");
                Assert.Equal(0, result.ExitCode);
                Assert.Contains("Obsolete options are ignored:", result.Output);
                Assert.Contains("-setwb", result.Output);
            }
        }

        [Fact]
        public void QuietAndOutputLevelChangeTheConsole()
        {
            using (var run = new CmdLoaderRun())
            {
                // -q silences the console but not the product log, which still gets the error.
                var quiet = run.CmdLoader("-q -p NoSuchPlatform -start");
                Assert.Equal(1, quiet.ExitCode);
                Assert.DoesNotContain("not registered", quiet.Output);
                Assert.Contains("The platform 'NoSuchPlatform' is not registered.", run.ProductLog);

                // Output level 1 hides the line that level 5 shows.
                var errorsOnly = run.CmdLoader("-ol 1 -ra");
                Assert.DoesNotContain("Registering all recent platforms.", errorsOnly.Output);
                var all = run.CmdLoader("-ol 5 -ra");
                Assert.Contains("Registering all recent platforms.", all.Output);
            }
        }
    }
}
