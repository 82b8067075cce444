/*
 * Runs the A2L address replacer's Program.Main end to end in a fresh temporary folder. The
 * constructor writes an input A2L, a map of symbol addresses and a config of object-to-expression
 * lines. Run may replace that config, captures the console and calls Main with a default or a
 * given command line. The tests then check the exit code, the captured text and the written
 * out.a2l.
 */
using System;
using System.IO;
using torneTec.Common.A2lAddressReplacerApplication;
using Xunit;

namespace torneTec.Tests.A2lAddressReplacer
{
    [Collection("A2L parser")]
    public class A2lAddressReplacerProgramTests : IDisposable
    {
        // An absolute path in mixed case: the values reach the replacer as given.
        private readonly string dir = Path.Combine(Path.GetTempPath(), "A2lAddressReplacer-" + Path.GetRandomFileName());

        /// <summary>
        /// xUnit makes a new instance for every test, so each test starts from these files; g_axis
        /// is given in decimal, 8192 being 0x2000.
        /// </summary>
        public A2lAddressReplacerProgramTests()
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "in.a2l"), A2LParserWrapperTests.SmallA2l);
            File.WriteAllText(Path.Combine(dir, "map.mapx"),
                "<Map><Symbol Name=\"g_gain\" Address=\"0x20001000\"/><Symbol Name=\"g_engine\" Address=\"0x20002000\"/>" +
                "<Symbol Name=\"g_axis\" Address=\"8192\"/></Map>");
            File.WriteAllText(Path.Combine(dir, "config"),
                "# object = address expression\n\n" +
                "gain = g_gain\n" +
                "speed = g_engine UINT8 UINT16 STRUCT{UINT8 UINT32}[3][2]\n" +
                "axis = g_axis UINT16[8][5] + 0x10\n");
        }

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// A null config keeps the constructor's file. Output is set in the finally block, so it
        /// holds whatever Main printed even when Main throws.
        /// </summary>
        private int Run(string config, out string output, params string[] args)
        {
            File.WriteAllText(Path.Combine(dir, "config"), config ?? File.ReadAllText(Path.Combine(dir, "config")));
            var console = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                return Program.Main(args.Length > 0 ? args : new[] { "-i", Path.Combine(dir, "in.a2l"), "/O", Path.Combine(dir, "out.a2l"), "-c", Path.Combine(dir, "config"), "-m", Path.Combine(dir, "map.mapx") });
            }
            finally
            {
                Console.SetOut(console);
                output = writer.ToString();
            }
        }

        [Fact]
        public void Replace_ScalarStructMemberAndArrayItem()
        {
            Assert.Equal(0, Run(null, out _));
            var a2l = File.ReadAllText(Path.Combine(dir, "out.a2l"));
            Assert.Contains("VALUE 0x20001000 rl", a2l);
            // 0x20002018 is g_engine's 0x20002000 plus 24: the UINT8 at 0, the UINT16 at 2, the
            // 8-byte STRUCT at 4, item 2 at 4 + 2 × 8 = 20, and its UINT32 at 24.
            Assert.Contains("ECU_ADDRESS 0x20002018\n", a2l);
            // 0x2000 plus item 5 of UINT16[8] at 10, plus the added 0x10, gives 0x201A, written
            // with eight hex digits.
            Assert.Contains("\"an item\" 0x0000201A speed", a2l);
            // Every new address has ten characters, so the file grows by their difference to the
            // old ones; the speed address 0x20, seen in the next test, gives one of the 6s.
            Assert.Equal(A2LParserWrapperTests.SmallA2l.Length + 4 + 6 + 6, a2l.Length);
        }

        [Fact]
        public void Replace_SymbolNotInMap_WritesTheRestAndReturnsMinus3()
        {
            // A symbol missing from the map fails only its own entry: gain is still replaced,
            // speed keeps 0x20, and the message counts the one written address.
            Assert.Equal(-3, Run("gain = g_gain\nspeed = g_nowhere\n", out var output));
            Assert.Contains("g_nowhere", output);
            Assert.Contains("1 address(es)", output);
            Assert.Contains("out.a2l", output);
            var a2l = File.ReadAllText(Path.Combine(dir, "out.a2l"));
            Assert.Contains("VALUE 0x20001000 rl", a2l);
            Assert.Contains("ECU_ADDRESS 0x20\n", a2l);
        }

        [Theory]
        [InlineData("speed = g_engine STRUCT UINT8", "position 15")]     // malformed expression
        [InlineData("nothing = g_gain", "no CHARACTERISTIC")]            // object not in the A2L
        public void Replace_BadConfigEntry_Counted(string config, string message)
        {
            // Position 15 counts within the expression after "=": "g_engine " is 9 characters and
            // STRUCT 6 more, so 15 is where its brace is expected.
            Assert.Equal(-3, Run(config, out var output));
            Assert.Contains(message, output);
        }

        [Fact]
        public void Replace_A2lSyntaxError_ReturnsMinus2()
        {
            File.WriteAllText(Path.Combine(dir, "in.a2l"), "/begin PROJECT p \"\"\n/end MODULE\n");
            Assert.Equal(-2, Run(null, out var output));
            Assert.Contains("(2): /end does not match /begin", output);
        }

        [Fact]
        public void CommandLine_MissingSwitchShowsUsage_VersionShowsVersion()
        {
            Assert.Equal(-1, Run(null, out var usage, "-i", "in.a2l", "-o", "out.a2l", "-c", "config"));
            Assert.Contains("Usage", usage);
            // A missing input file also ends with -1, and the output names the exception's type.
            Assert.Equal(-1, Run(null, out var missing, "-i", Path.Combine(dir, "none.a2l"), "-o", "o", "-c", "c", "-m", Path.Combine(dir, "map.mapx")));
            Assert.Contains("FileNotFoundException", missing);
            Assert.Equal(0, Run(null, out var version, "-VERSION"));
            Assert.Contains("1.0.0.0", version);
        }
    }
}
