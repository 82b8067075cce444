/*
 * Drives the static command-line parser and checker of the master setup within this process. Parse
 * resets the parser's one-time guard through reflection, calls ParseCommandLine, and the tests
 * then read the options it filled in. The tests check which switches set which flags, how values
 * are cleaned up, that unknown options count as errors, that a second call without a reset throws,
 * and which switch combinations VerifyCmdLine refuses. The state is static, so each test puts back
 * what it changed.
 */
using System.Reflection;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Helper.Errors;
using Xunit;

namespace torneTec.Tests.MasterSetupEngine
{
    /// <summary>
    /// 005: the master setup's command line. ParseCommandLine runs once a process, so each case
    /// clears its guard first.
    /// </summary>
    [Collection("MasterSetup")]
    public class MasterSetupCmdLineTests
    {
        internal static bool Parse(params string[] args)
        {
            // IsInitialized has a non-public setter, so GetSetMethod(true) is needed to reach it,
            // and it is invoked with a null target because the property is static. Without this
            // reset, every parse after the first would throw InvalidOperationException, as the
            // second test shows.
            typeof(MsCmdLineArgs).GetProperty(nameof(MsCmdLineArgs.IsInitialized)).GetSetMethod(true).Invoke(null, new object[] { false });
            return MsCmdLineArgs.ParseCommandLine(args, false);
        }

        [Fact]
        public void ParseCommandLine_ReadsEveryOption()
        {
            // The log folder is passed with its own quotes and a trailing space. The test expects
            // both to be removed, leaving "/tmp/logs".
            Assert.True(Parse("/opt/setup/torneTec.MasterSetup.exe", "--install", "--verbose", "--noreboot", "--ignorependingreboot", "--logfolder", "\"/tmp/logs \"", "--load", "a.ini"));
            ClOptions o = MsCmdLineArgs.Options;
            Assert.True(o.Install && o.Verbose && o.NoReboot && o.Ignorependingreboot);
            Assert.False(o.Modify || o.Repair || o.Uninstall || o.Configonly || o.Multiinstance || o.Test);
            Assert.Equal("/tmp/logs", o.Logfolder);
            Assert.Equal("a.ini", o.LoadFileName);

            // This is a second parse with no --load. It shows that Options is rebuilt on each
            // parse rather than merged with the earlier result.
            Assert.True(Parse("--modify", "--dvdroot", "d:", "--repair", "--uninstall", "--configonly", "--multiinstance", "--test"));
            o = MsCmdLineArgs.Options;
            Assert.True(o.Modify && o.Repair && o.Uninstall && o.Configonly && o.Multiinstance && o.Test);
            // The bare drive "d:" comes back with a trailing backslash, "d:\".
            Assert.Equal("d:\\", o.Dvdroot);
            Assert.Equal(string.Empty, o.LoadFileName);
        }

        [Fact]
        public void ParseCommandLine_RefusesUnknownOptionsAndASecondCall()
        {
            // ErrorCount is global, so the test compares it with its own earlier reading instead
            // of expecting zero.
            int errors = DsErrorState.ErrorCount;
            Assert.False(Parse("--bogus"));
            Assert.Equal(errors + 1, DsErrorState.ErrorCount);
            // No reset is done here, so the guard set by the failed "--bogus" parse still counts
            // as initialised and the call throws.
            Assert.Throws<System.InvalidOperationException>(() => MsCmdLineArgs.ParseCommandLine(new[] { "--install" }, false));
        }

        [Fact]
        public void VerifyCmdLine_RefusesForbiddenCombinations()
        {
            try
            {
                // Install together with Configonly is one of the refused pairs.
                MsCmdLineStates.Install = true;
                MsCmdLineStates.Configonly = true;
                Assert.False(MsCmdLineStates.VerifyCmdLine());
                MsCmdLineStates.Install = false;
                MsCmdLineStates.Configonly = false;
                MsCmdLineStates.Repair = true;
                Assert.False(MsCmdLineStates.VerifyCmdLine()); // maintenance needs --dvdroot
                MsCmdLineStates.Dvdroot = "/media/dvd";
                Assert.True(MsCmdLineStates.VerifyCmdLine());
                MsCmdLineStates.Repair = false;
                MsCmdLineStates.NoReboot = true;
                Assert.False(MsCmdLineStates.VerifyCmdLine()); // --noreboot only unattended
            }
            finally
            {
                // The finally block clears the static flags and Dvdroot, so later tests in the
                // "MasterSetup" collection start from the defaults.
                MsCmdLineStates.Install = MsCmdLineStates.Configonly = MsCmdLineStates.Repair = MsCmdLineStates.NoReboot = false;
                MsCmdLineStates.Dvdroot = null;
            }
        }
    }
}
