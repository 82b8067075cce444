/*
 * Runs HelpSearchHost.exe as a separate process through TreeGrid.TreeViewExampleTests.RunProgram.
 * It checks that short argument lists are usage errors, and that a search naming the analyzer used
 * to build an index finds a phrase added to the sample topics.
 */
using System;
using System.IO;
using Xunit;

namespace torneTec.Tests.Tools
{
    public class HelpSearchHostArgumentsTests
    {
        /// <summary>
        /// The sample folder is reached by climbing five levels from the test build folder.
        /// </summary>
        static readonly string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../projects/HelpSearchHost/sample"));

        /// <summary>
        /// Each of these argument lists is too short for its verb. The program must exit with 2 and
        /// print its usage text to standard error.
        /// </summary>
        [Theory]
        [InlineData("index", "/tmp/T1-none", "/src")]
        [InlineData("search", "/tmp/T1-none", "QC", "en-us")]
        [InlineData("suggest", "/tmp/T1-none", "QC", "en-us")]
        public void TooFewArguments_AreAUsageError(params string[] args)
        {
            var r = TreeGrid.TreeViewExampleTests.RunProgram("HelpSearchHost.exe", args);

            Assert.Equal(2, r.exitCode);
            Assert.StartsWith("usage: HelpSearchHost", r.error);
        }

        [Fact]
        public void Search_InAnIndexMadeWithAnAnalyzer_TakesTheAnalyzer()
        {
            var dir = Path.Combine(Path.GetTempPath(), "Tools-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "en"));
            try
            {
                foreach (var topic in Directory.GetFiles(Path.Combine(sample, "topics", "en")))
                {
                    // The check is on the whole path, so every topic whose path does not contain
                    // "licence" gets the added sentence, and only those topics can match.
                    File.WriteAllText(Path.Combine(dir, "en", Path.GetFileName(topic)), File.ReadAllText(topic).Replace("</body>", topic.Contains("licence") ? "</body>" : "<p>Check the pressure gauge first.</p></body>"));
                }
                // The index is built with StandardAnalyzer. The search below passes the same
                // analyzer name.
                Assert.Equal(0, TreeGrid.TreeViewExampleTests.RunProgram("HelpSearchHost.exe", "index", Path.Combine(dir, "idx"), Path.Combine(dir, "en"), Path.Combine(sample, "IndexSettings.xml"), "en-us", "StandardAnalyzer").exitCode);

                var r = TreeGrid.TreeViewExampleTests.RunProgram("HelpSearchHost.exe", "search", Path.Combine(dir, "idx"), Path.Combine(sample, "QueryConfiguration.xml"), "en-us", "pressure gauge", "StandardAnalyzer");

                Assert.Equal(0, r.exitCode);
                // Success is read from the first line of standard output, which reports two hits.
                Assert.StartsWith("Hits: 2", r.output);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
