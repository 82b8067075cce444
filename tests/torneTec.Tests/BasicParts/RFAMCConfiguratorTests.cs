/*
 * Drives the configurator's Program.Main in process with command-line arguments and checks the
 * exit code it leaves in Environment.ExitCode and the UTF-16 name list it writes to RFAMCCFG.dat.
 * xUnit creates a new instance for each test, so each test gets a fresh temporary config folder,
 * which Dispose deletes. Names are appended in order and matched whole and case-insensitively, and
 * -r or -del removes them.
 */
using System;
using System.IO;
using System.Text;
using Tornetec.SetupGen.RFAMCConfigurator;
using Xunit;

namespace torneTec.Tests.BasicParts
{
    public class RFAMCConfiguratorTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix keeps concurrent tests and earlier runs from sharing one data file.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rfamc-" + Guid.NewGuid().ToString("N"));

        private string DatFile => Path.Combine(dir, "RFAMCCFG.dat");

        private static int Run(params string[] args)
        {
            // Cleared first, so a success that never sets ExitCode does not report a code left by
            // an earlier run.
            Environment.ExitCode = 0;
            Program.Main(args);
            int code = Environment.ExitCode;
            // Cleared again, or the test host process would itself end with the last failing code.
            Environment.ExitCode = 0;
            return code;
        }

        public void Dispose()
        {
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        [Fact]
        public void Add_WritesTheNameOnceCaseInsensitively()
        {
            Assert.Equal(0, Run("-cfg:" + dir, "-f:a.dll"));
            Assert.Equal(0, Run("-cfg:" + dir, "-f:A.DLL"));
            Assert.Equal(0, Run("-cfg:" + dir, "-f:b.dll"));
            // Trace: a.dll is written, A.DLL equals it ignoring case and is skipped, and b.dll is
            // appended after it.
            Assert.Equal(new[] { "a.dll", "b.dll" }, File.ReadAllLines(DatFile, Encoding.Unicode));
        }

        [Fact]
        public void Add_WritesANameThatALongerOneBeginsWith()
        {
            Run("-cfg:" + dir, "-f:a.dll.bak");
            Assert.Equal(0, Run("-cfg:" + dir, "-f:a.dll"));
            // Only a whole-name match counts as present, so the prefix a.dll is appended after
            // a.dll.bak.
            Assert.Equal(new[] { "a.dll.bak", "a.dll" }, File.ReadAllLines(DatFile, Encoding.Unicode));
        }

        [Fact]
        public void Arguments_KeepASeparateValueWithAColon()
        {
            // A switch without a colon takes the next argument as its value, and that value is
            // kept whole even though it contains a colon.
            var cmdArgs = new CmdArgParser(new[] { "-cfg", @"C:\Config", "-f:a.dll" });
            Assert.Equal(new object[] { @"C:\Config" }, cmdArgs["cfg"].ToArray());
            Assert.Equal("a.dll", cmdArgs["f"][0]);
        }

        [Fact]
        public void Remove_DropsTheNameWithEitherSwitch()
        {
            Run("-cfg:" + dir, "-f:a.dll");
            Run("-cfg:" + dir, "-f:b.dll");
            // Removal matches case-insensitively: A.dll removes a.dll.
            Assert.Equal(0, Run("-r", "-cfg:" + dir, "-f:A.dll"));
            Assert.Equal(new[] { "b.dll" }, File.ReadAllLines(DatFile, Encoding.Unicode));
            Assert.Equal(0, Run("-del", "-cfg:" + dir, "-f:b.dll"));
            Assert.Empty(File.ReadAllLines(DatFile, Encoding.Unicode));
        }

        [Fact]
        public void Remove_KeepsALongerNameThatBeginsWithIt()
        {
            Run("-cfg:" + dir, "-f:a.dll");
            Run("-cfg:" + dir, "-f:a.dll.bak");
            Assert.Equal(0, Run("-r", "-cfg:" + dir, "-f:a.dll"));
            Assert.Equal(new[] { "a.dll.bak" }, File.ReadAllLines(DatFile, Encoding.Unicode));
        }

        [Fact]
        public void Usage_AndExitCodesOfBadArguments()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, Run("-?"));
                Assert.Equal(1, Run("-f:a.dll"));
                Assert.Equal(2, Run("-cfg:" + dir));
                Assert.Equal(3, Run("-cfg:" + dir, "-f:"));
                // Removing from a folder that has no data file yet fails with 4, and no file is
                // created.
                Assert.Equal(4, Run("-r", "-cfg:" + dir, "-f:a.dll"));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("Usage:", output.ToString());
            Assert.False(File.Exists(DatFile));
        }

        [Fact]
        public void Add_LockedConfigFileExitsWithIoError()
        {
            Run("-cfg:" + dir, "-f:a.dll");
            // FileShare.None holds an exclusive lock while the second add runs, so writing fails
            // with the I/O code 5.
            using (new FileStream(DatFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.Equal(5, Run("-cfg:" + dir, "-f:b.dll"));
            }
        }

        [Fact]
        public void Log_GoesToTheTempInstallerFolder()
        {
            Run("-cfg:" + dir, "-f:logged.dll");
            // The log lives in a fixed folder that every run appends to, so the test only checks
            // that the line is there.
            string log = Path.Combine(Path.GetTempPath(), "torneTecInstaller", "RFAMCCollector.log");
            Assert.Contains("Adding 'logged.dll'", File.ReadAllText(log, Encoding.Unicode));
        }
    }
}
