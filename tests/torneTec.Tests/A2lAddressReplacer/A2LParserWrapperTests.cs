/*
 * Checks the A2L parser wrapper by writing A2L text to a temporary file, running Parser.Parse on
 * it with a listener that turns each callback into one string, and comparing that list with the
 * expected strings. The listener keeps the line from the latest line-info callback and adds it to
 * the project, module and characteristic entries. A valid file yields one entry per object in file
 * order, and a broken file ends the list with an error entry.
 */
using System.Collections.Generic;
using System.IO;
using torneTec.Common.A2LParserWrapper;
using torneTec.Common.A2LParserWrapper.Model;
using Xunit;

namespace torneTec.Tests.A2lAddressReplacer
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, never in parallel with each other.
    /// </summary>
    [Collection("A2L parser")]
    public class A2LParserWrapperTests
    {
        internal const string SmallA2l =
            "ASAP2_VERSION 1 61\n" +
            "/begin PROJECT demo \"Demo project\"\n" +
            "  /begin MODULE ecu \"The ECU\" // a comment\n" +
            "    /begin COMPU_METHOD cm \"identity\" IDENTICAL \"%6.2\" \"rpm\"\n" +
            "    /end COMPU_METHOD\n" +
            "    /begin RECORD_LAYOUT rl FNC_VALUES 1 ULONG COLUMN_DIR DIRECT\n" +
            "    /end RECORD_LAYOUT\n" +
            "    /begin CHARACTERISTIC gain \"a scalar\" VALUE 0x1234 rl 0 cm -5.5 100\n" +
            "      /begin IF_DATA XCP /begin X 1 /end X /end IF_DATA\n" +
            "    /end CHARACTERISTIC\n" +
            "    /begin MEASUREMENT speed \"a \\\"member\\\"\" ULONG cm 1 0 0 10000\n" +
            "      ECU_ADDRESS 0x20\n" +
            "    /end MEASUREMENT\n" +
            "    /begin AXIS_PTS axis \"an item\" 0x40 speed rl 0 cm 8 0 100\n" +
            "    /end AXIS_PTS\n" +
            "  /end MODULE\n" +
            "/end PROJECT\n";

        private sealed class Listener : ParseListenerBase
        {
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Object entries record this value, so their expected line numbers assume that the
            /// line info comes before the object's callback.
            /// </summary>
            public int Line;

            public override void OnA2LLineinfo(A2LLineInfo lineInfo) => Line = lineInfo.Line;
            public override void OnA2LProject(A2LProject project) => Calls.Add($"PROJECT {project.Name} {project.LongIdentifier} {Line}");
            public override void OnA2LModule(A2LModule module) => Calls.Add($"MODULE {module.Name} {module.LongIdentifier} {Line}");
            public override void OnA2LCompuMethod(A2LCompuMethod m) => Calls.Add($"COMPU_METHOD {m.Name} {m.ConversType} {m.Format} {m.Unit}");
            public override void OnA2LRecordLayout(A2LRecordLayout r) => Calls.Add($"RECORD_LAYOUT {r.Name}");
            public override void OnA2LCharacteristic(A2LCharacteristic c) =>
                Calls.Add($"CHARACTERISTIC {c.Name} {c.LongIdentifier} {c.Type} {c.Address:X} {c.Deposit} {c.Conversion} {c.LowerLimit} {c.UpperLimit} {Line}");
            public override void OnA2LMeasurement(A2LMeasurement m) =>
                Calls.Add($"MEASUREMENT {m.Name} {m.LongIdentifier} {m.DataType} {m.Resolution} {m.EcuAddress.Address:X} {m.UpperLimit}");
            public override void OnA2LAxisPts(A2LAxisPts a) => Calls.Add($"AXIS_PTS {a.Name} {a.Address:X} {a.InputQuantity} {a.MaxAxisPoints}");
            public override void OnA2LErrorDetailed(ParserMessage error, string file, int line, string token, string text) =>
                Calls.Add($"ERROR {error} {line} {token}");
        }

        /// <summary>
        /// The returned list holds the listener's entries in call order, and result is what
        /// Parser.Parse returned.
        /// </summary>
        private static List<string> Parse(string a2l, out bool result)
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".a2l");
            File.WriteAllText(file, a2l);
            var listener = new Listener();
            result = Parser.Parse(file, listener);
            File.Delete(file);
            return listener.Calls;
        }

        [Fact]
        public void Parse_CallsBackForEachObject()
        {
            // The entries show the values that were read: 0x1234 is printed with :X as 1234,
            // ECU_ADDRESS 0x20 as 20, and the escaped quotes arrive unescaped.
            var calls = Parse(SmallA2l, out var result);
            Assert.True(result);
            Assert.Equal(new[]
            {
                "PROJECT demo Demo project 2",
                "MODULE ecu The ECU 3",
                "COMPU_METHOD cm Identical %6.2 rpm",
                "RECORD_LAYOUT rl",
                "CHARACTERISTIC gain a scalar Value 1234 rl cm -5.5 100 8",
                "MEASUREMENT speed a \"member\" Ulong 1 20 10000",
                "AXIS_PTS axis 40 speed 8",
            }, calls);
        }

        [Theory]
        [InlineData("/begin PROJECT p \"\"\n/end MODULE\n", "ERROR ErrorWrongEnd 2 MODULE")]
        [InlineData("/begin PROJECT p \"\"\n/begin MEASUREMENT m \"\" ULONG cm x", "ERROR ErrorNumberExpected 2 x")]
        [InlineData("/begin PROJECT p \"\"\n\n/begin CHARACTERISTIC c \"\" CURVY", "ERROR ErrorInvalidEnumValue1 3 CURVY")]
        [InlineData("/begin PROJECT p \"\"\n", "ERROR ErrorUnexpectedEOF 2 ")]
        [InlineData("/* open\n comment", "ERROR ErrorEOFInComment 1 ")]
        public void Parse_SyntaxError_ReportedWithLine(string a2l, string error)
        {
            var calls = Parse(a2l, out var result);
            Assert.False(result);
            // Only the last entry is checked, because callbacks for objects parsed before the
            // error, such as PROJECT, come first.
            Assert.Equal(error, calls[calls.Count - 1]);
        }

        [Fact]
        public void IsAsapKeyword()
        {
            Assert.True(Parser.IsAsapKeyword("CHARACTERISTIC"));
            Assert.False(Parser.IsAsapKeyword("gain"));
        }
    }
}
