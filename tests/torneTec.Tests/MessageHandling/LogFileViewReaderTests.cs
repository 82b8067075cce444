/*
 * Writes a product log through a handler from TestEnvironment, then reads it back with
 * LogMessageViewModelCollection.ReadLogFiles. The header and terminator come back as start and
 * stop entries, the submitted messages get their catalog text, and errors and warnings are
 * counted. UpdateViewFilter narrows the view, and exporting that view to XML and reading it back
 * gives the same entries. Hiding a session keeps only its start entry in view. A malformed log
 * line makes reading throw InvalidDataException.
 */
using System.IO;
using System.Linq;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.LogFileView;
using Xunit;

namespace torneTec.Tests.MessageHandling
{
    [Collection("MessageHandler")]
    public class LogFileViewReaderTests
    {
        [Fact]
        public void ReadLogFiles_ReadsTheProductLog_FiltersAndExportsXml()
        {
            using (var environment = new TestEnvironment())
            {
                var handler = environment.CreateHandler("Reader");
                handler.ProductInfo.WriteProductLogHeader("Reader 1.0", true);
                // The first parameter holds a tab, and the text read back still holds it, so the
                // log format must keep tabs inside parameter values.
                handler.SubmitChildMessage(40, Severity.Error, DialogFormat.OK, new[] { new ParameterListItem("T\t1"), new ParameterListItem("B") });
                handler.SubmitChildMessage(41, Severity.Warning, DialogFormat.OK, new[] { new ParameterListItem("slow") });
                handler.ProductInfo.WriteProductLogTerminator("Reader 1.0");
                string logFile = Path.Combine(environment.LogFilePath, "Reader.log");

                // The first three arguments are null; only the list of files is used here.
                var messages = LogMessageViewModelCollection.ReadLogFiles(null, null, null, new[] { logFile });

                // The four entries are, in order, the header's start entry, the error, the warning
                // and the terminator's stop entry.
                Assert.Equal(new[] { "Reader started.", "Task T\t1 failed on B.", "Cause: slow", "Reader stopped." }, messages.Select(m => m.MessageText));
                Assert.True(messages[0].IsStartMessage);
                Assert.Equal(Severity.Error, messages[1].Severity);
                Assert.Equal(1, messages.ErrorCount);
                Assert.Equal(1, messages.WarningCount);

                // These flags drop the error entry while the start, warning and stop entries stay,
                // as the next assertion shows.
                messages.UpdateViewFilter(false, false, true, true);
                Assert.Equal(new[] { "Reader started.", "Cause: slow", "Reader stopped." }, messages.Select(m => m.MessageText));

                string xmlFile = Path.Combine(environment.Root, "export.xml");
                // Only the filtered view is exported: three entries, not four.
                messages.ExportXmlFile(xmlFile);
                var imported = LogMessageViewModelCollection.ReadXmlFile(null, null, null, xmlFile);
                Assert.Equal(new[] { "Reader started.", "Cause: slow", "Reader stopped." }, imported.Select(m => m.MessageText));
                // The product name survives the export and comes from the handler's module name,
                // "Reader".
                Assert.Equal("Reader", imported[1].ProductName);
            }
        }

        [Fact]
        public void SessionShown_False_HidesTheSessionButItsStartMessage()
        {
            using (var environment = new TestEnvironment())
            {
                var handler = environment.CreateHandler("Sessions");
                // No header is written this time, yet ReadLogFiles still returns two entries, as
                // the count after toggling shows.
                handler.SubmitChildMessage(41, Severity.Info, DialogFormat.OK, new[] { new ParameterListItem("x") });
                var messages = LogMessageViewModelCollection.ReadLogFiles(null, null, null, new[] { Path.Combine(environment.LogFilePath, "Sessions.log") });

                // Hiding the session through its first entry leaves only that entry in view;
                // ToggleShowAllSessions then shows both again.
                messages[0].IsSessionShown = false;

                Assert.Single(messages);
                Assert.False(messages.ShowAllSessions);
                messages.ToggleShowAllSessions();
                Assert.Equal(2, messages.Count);
            }
        }

        [Fact]
        public void ReadLogFiles_CorruptFile_ThrowsInvalidData()
        {
            using (var environment = new TestEnvironment())
            {
                string file = Path.Combine(environment.Root, "corrupt.log");
                // This line does not parse as a log record, and the reader must throw
                // InvalidDataException rather than skip it.
                File.WriteAllText(file, "M\t12\tnot a number\n");
                Assert.Throws<InvalidDataException>(() => LogMessageViewModelCollection.ReadLogFiles(null, null, null, new[] { file }));
            }
        }
    }
}
