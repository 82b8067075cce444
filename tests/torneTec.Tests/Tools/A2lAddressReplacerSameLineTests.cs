/*
 * Calls the replacer's Program.Main in-process, with an A2L file holding two measurements on one
 * line, a config file and a symbol map. It checks that only the configured measurement gets a new
 * address, even though it is not the first object on its line.
 */
using System.IO;
using torneTec.Common.A2lAddressReplacerApplication;
using Xunit;

namespace torneTec.Tests.Tools
{
    /// <summary>
    /// Tests in this collection run one at a time.
    /// </summary>
    [Collection("A2L parser")]
    public class A2lAddressReplacerSameLineTests
    {
        [Fact]
        public void Replace_SecondObjectOnOneLine_GetsItsOwnAddress()
        {
            var dir = Path.Combine(Path.GetTempPath(), "Tools-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // Both MEASUREMENT blocks sit on one line, each with its own ECU_ADDRESS.
                File.WriteAllText(Path.Combine(dir, "in.a2l"), "ASAP2_VERSION 1 61\n/begin PROJECT p \"\"\n/begin MODULE m \"\"\n" +
                    "/begin MEASUREMENT a1 \"\" UBYTE NO_COMPU_METHOD 0 0 0 1 ECU_ADDRESS 0x11111111 /end MEASUREMENT " +
                    "/begin MEASUREMENT a2 \"\" UBYTE NO_COMPU_METHOD 0 0 0 1 ECU_ADDRESS 0x44444444 /end MEASUREMENT\n/end MODULE\n/end PROJECT\n");
                File.WriteAllText(Path.Combine(dir, "map.mapx"), "<Map><Symbol Name=\"s_a\" Address=\"0x10000000\"/></Map>");
                // Only a2 is configured, mapped to the symbol s_a.
                File.WriteAllText(Path.Combine(dir, "config"), "a2 = s_a BOOL INT\n");
                Assert.Equal(0, Program.Main(new[] { "-i", Path.Combine(dir, "in.a2l"), "-o", Path.Combine(dir, "out.a2l"), "-c", Path.Combine(dir, "config"), "-m", Path.Combine(dir, "map.mapx") }));
                var a2l = File.ReadAllText(Path.Combine(dir, "out.a2l"));
                // a1 is not in the config, so its address stays as written.
                Assert.Contains("ECU_ADDRESS 0x11111111 /end", a2l);
                // a2's address now derives from s_a's 0x10000000 and no longer from its own
                // 0x44444444.
                Assert.Contains("ECU_ADDRESS 0x10000004 /end", a2l);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
