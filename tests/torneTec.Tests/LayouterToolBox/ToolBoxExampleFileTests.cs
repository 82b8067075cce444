using System;
using System.IO;
using System.Reflection;
using torneTec.Visualization.Layouter.Example;
using Xunit;

namespace torneTec.Tests.LayouterToolBox
{
    /// <summary>
    /// The example's input file: a file that does not exist and an item before any category end
    /// the program with exit code 1 and the reason on stderr, before any window opens.
    /// </summary>
    public class ToolBoxExampleFileTests
    {
        private static int Run(string file, out string error)
        {
            TextWriter console = Console.Error;
            StringWriter output = new StringWriter();
            Console.SetError(output);
            try
            {
                MethodInfo main = typeof(ExampleForm).Assembly.GetType("torneTec.Visualization.Layouter.Example.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                return (int)main.Invoke(null, new object[] { new[] { file } });
            }
            finally
            {
                Console.SetError(console);
                error = output.ToString();
            }
        }

        [Fact]
        public void MissingFileAndItemBeforeCategory()
        {
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            string error;
            Assert.Equal(1, Run(missing, out error));
            Assert.Contains("does not exist", error);

            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "\n    Hammer\nTools\n");
                Assert.Equal(1, Run(file, out error));
                Assert.Contains("line 2: an item before any category", error);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
