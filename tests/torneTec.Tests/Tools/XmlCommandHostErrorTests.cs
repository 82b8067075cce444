/*
 * Runs the XmlCommandHost program on faulty inputs and checks that each mistake ends the run with
 * the expected exit code and a single line on standard error, with nothing on standard output.
 * Each case gets its own temporary folder holding a copy of the sample database and two broken
 * command files, and the folder is deleted afterwards even when an assertion fails.
 */
using System;
using System.IO;
using Xunit;

namespace torneTec.Tests.Tools
{
    public class XmlCommandHostErrorTests
    {
        static readonly string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../projects/XmlCommandHost/sample"));

        [Theory]
        [InlineData("Rack.xml", "none.xml", "Slot", "2", 1, "Could not find file")]                    // no command file
        [InlineData("Rack.xml", "bad.xml", "Slot", "2", 1, "The following elements are not closed")]  // malformed command file
        [InlineData("Rack.xml", "nothing.xml", "Slot", "2", 1, "Unknown interpreter command: Nothing")]
        [InlineData("nomodel.xml", "Copy.xml", "Slot", "2", 1, "The metamodel")]
        [InlineData("Rack.xml", "Copy.xml", "", "2", 1, "An empty ENTITY_TYPE")]
        [InlineData("Rack.xml", "Copy.xml", "Slot", "-1", 2, "usage:")]
        public void Mistake_ReportedInOneLine_WithItsExitCode(string metamodel, string commands, string type, string quantity, int exitCode, string message)
        {
            var dir = Path.Combine(Path.GetTempPath(), "Tools-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // The run works on a copy, so whatever it does leaves the sample database as it
                // was.
                File.Copy(Path.Combine(sample, "data.db"), Path.Combine(dir, "data.db"));
                File.WriteAllText(Path.Combine(dir, "bad.xml"), "<GetCopyFunctor>");
                File.WriteAllText(Path.Combine(dir, "nothing.xml"), "<Nothing/>");
                // A name is taken from the sample folder when it exists there, else from the
                // temporary folder; a name found in neither, such as none.xml, yields a path to a
                // missing file.
                string Find(string name) => File.Exists(Path.Combine(sample, name)) ? Path.Combine(sample, name) : Path.Combine(dir, name);

                var r = TreeGrid.TreeViewExampleTests.RunProgram("XmlCommandHost.exe", Find(metamodel), Path.Combine(dir, "data.db"), Find(commands), type, quantity);

                Assert.Equal(exitCode, r.exitCode);
                Assert.Contains(message, r.error);
                // Trimming first lets a trailing newline pass, while any second line fails the
                // test.
                Assert.Equal(1, r.error.Trim().Split('\n').Length);
                Assert.Equal(string.Empty, r.output);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
