/*
 * Tests the navigator host executable end to end. Run starts it under mono with a platform file,
 * writes each command and then "quit" to its standard input, and returns the exit code with stdout
 * followed by stderr. The host echoes every command as "> command", so Rows and Header split the
 * output at each "> rows" echo to find the table printed by the n-th rows command. Each test sends
 * one command sequence and compares row names, headers and other printed lines with the expected
 * ones.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace torneTec.Tests.PlatformNavigator
{
    /// <summary>
    /// The jobs of the platform navigator (part 027) run from the example host as a user starts
    /// it, under the X server of the test run, on the sample platforms; commands go in on stdin.
    /// </summary>
    public class PlatformNavigatorHostTests
    {
        static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Climbs five levels from the output folder to the project's sample folder, so the result
        /// depends on how deep the build output lies.
        /// </summary>
        static readonly string sample = Path.GetFullPath(Path.Combine(bin, "../../../../../projects/PlatformNavigatorHost/sample"));
        internal static readonly string platforms = Path.Combine(sample, "platforms.xml");

        internal static (int exitCode, string output) Run(string file, params string[] commands)
        {
            string exe = Path.Combine(bin, "PlatformNavigatorHost.exe");
            // Each path is wrapped in quotes so that paths with spaces stay single arguments.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + file + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // Asks mono to treat paths case-insensitively and to accept backslash separators.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(start))
            {
                // Stderr is read asynchronously before any input is written, so a full stderr pipe
                // cannot stall the host while this thread writes stdin and reads stdout.
                var error = p.StandardError.ReadToEndAsync();
                // "quit" is always appended, so the host ends even when no commands are given.
                foreach (var c in commands.Concat(new[] { "quit" }))
                    p.StandardInput.WriteLine(c);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                // 120000 ms is two minutes; on a timeout the assertion fails the test.
                Assert.True(p.WaitForExit(120000), "the host did not end");
                // Result waits until stderr is fully read. Stderr text comes after all of stdout,
                // so the order between the two streams is lost.
                return (p.ExitCode, output + error.Result);
            }
        }

        /// <summary>The names of the rows printed by the n-th "rows" command.</summary>
        static string[] Rows(string output, int n)
        {
            // Removing "\r" makes Windows line endings split the same way. Block 0 is the text
            // before the first "> rows", so block n+1 follows the n-th (0-based) rows command, and
            // a missing block throws IndexOutOfRangeException. Rows start after the "  Name"
            // header and stop at a short line, a line without a tab or a prompt. Each row loses
            // its first character and keeps its first tab field, so " MABX_1\tTrue\t…" gives
            // "MABX_1".
            var blocks = output.Replace("\r", "").Split(new[] { "> rows\n" }, StringSplitOptions.None);
            return blocks[n + 1].Split('\n').SkipWhile(l => !l.StartsWith("  Name")).Skip(1).TakeWhile(l => l.Length > 2 && l.Contains("\t") && !l.StartsWith("> "))
                .Select(l => l.Substring(1).Split('\t')[0].Trim()).ToArray();
        }

        static string Header(string output, int n)
        {
            var blocks = output.Replace("\r", "").Split(new[] { "> rows\n" }, StringSplitOptions.None);
            // The header is the first line of the block starting with two spaces; with only the
            // Name column visible it is exactly "  Name".
            return blocks[n + 1].Split('\n').First(l => l.StartsWith("  "));
        }

        [Fact]
        public void Job1_PlaceholderThenPlatformsWithTheirColumns_VisibleColumnsFollowTheFlags()
        {
            // The rows blocks are: 0 at start, 1 after clear, 2 after recreate and columns 1, 3
            // after columns 9, and 4 after columnmove false and columns -1.
            var r = Run(platforms, "rows", "clear", "rows", "recreate", "columns 1", "rows", "columns 9", "rows", "columnmove false", "columns -1", "rows");
            Assert.Equal(new[] { "MABX_1", "Board_1", "App_1", "VEOS_1", "Board_2", "DS1006_1", "Board_3" }, Rows(r.output, 0));
            Assert.Contains(" MABX_1\tTrue\tSystem.Drawing.Bitmap\tIn experiment", r.output);
            // After clear, only the placeholder row "Device name" is listed.
            Assert.Equal(new[] { "Device name" }, Rows(r.output, 1));
            Assert.Equal("  Name", Header(r.output, 2));
            Assert.Equal("  Name\tExperiment", Header(r.output, 3));
            Assert.Equal("  Name\tActivate\tOverlay\tExperiment", Header(r.output, 4));
        }

        [Fact]
        public void Job2_UpdateRemoveRecreateClearChangeTheTree_RemovingNodesNeverAddedChangesNothing()
        {
            // Block 0 shows the rename. Block 1 lacks VEOS_1 and Board_2, and removing NOPE prints
            // no error. Block 3 shows that recreate and updatenodes keep the rename and the
            // removal.
            var r = Run(platforms, "update Board_1 Board_X", "rows", "remove VEOS_1", "remove NOPE", "rows", "clear", "rows", "recreate", "updatenodes", "rows");
            Assert.Equal(new[] { "MABX_1", "Board_X", "App_1", "VEOS_1", "Board_2", "DS1006_1", "Board_3" }, Rows(r.output, 0));
            Assert.Equal(new[] { "MABX_1", "Board_X", "App_1", "DS1006_1", "Board_3" }, Rows(r.output, 1));
            Assert.Equal(new[] { "Device name" }, Rows(r.output, 2));
            Assert.Equal(new[] { "MABX_1", "Board_X", "App_1", "DS1006_1", "Board_3" }, Rows(r.output, 3));
            Assert.DoesNotContain("Error", r.output);
        }

        [Fact]
        public void Job3_SelectionLockAndHelp_NullSelectionIgnored()
        {
            var r = Run(platforms, "select Board_1", "selected", "select Nowhere", "selected", "lock", "unlock", "key F1");
            Assert.Contains("SelectionChanged: (none) -> Board_1", r.output);
            // "select Nowhere" leaves Board_1 selected, so "Selected: Board_1" appears twice; the
            // split yields one more piece than there are matches.
            Assert.Equal(2, r.output.Split(new[] { "Selected: Board_1" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("Locked: True", r.output);
            Assert.Contains("HelpRequested: Board_1", r.output);
        }

        [Fact]
        public void Job4_ContextMenuRunsNodeGlobalAndDefaultItems()
        {
            var r = Run(platforms, "select Board_1", "menu", "click Advanced/Reset board", "click Board help", "default Load application", "key Return", "click Collapse all", "rows");
            Assert.Contains("Menu items: Properties | Board help | Load application | Advanced | - | Expand all | Collapse all | Filter.... | Customize columns...", r.output);
            Assert.Contains("Menu: Reset board on Board_1", r.output);
            Assert.Contains("Menu: Board help on", r.output);
            Assert.Contains("Menu: Load application on Board_1", r.output);
            // After "Collapse all", App_1 is the only row gone from the seven listed at start in
            // Job1.
            Assert.Equal(new[] { "MABX_1", "Board_1", "VEOS_1", "Board_2", "DS1006_1", "Board_3" }, Rows(r.output, 0));
        }

        [Fact]
        public void Job5_FilterKeepsOnlineConnectedDevicesAndNamesThem_NoneShowsAllAgain()
        {
            var r = Run(platforms, "filter Online,Connected", "rows", "filter", "rows");
            // The label lists the filter values sorted, although they were given as
            // "Online,Connected".
            Assert.Contains("Label: Filter: Connected, Online", r.output);
            Assert.Equal(new[] { "MABX_1", "Board_1", "App_1" }, Rows(r.output, 0));
            Assert.Equal(7, Rows(r.output, 1).Length);
            // Clearing the filter shows all seven rows and prints no second label line.
            Assert.Single(r.output.Split('\n').Where(l => l.StartsWith("Label:")));
        }

        [Fact]
        public void Job6_DropCallsTheCallbackOrOpensTheDropMenu_DropOnNoNodeDoesNothing()
        {
            var r = Run(platforms, "drop Board_1 /tmp/a.sdf /tmp/b.sdf", "drop Nowhere /tmp/c.sdf", "dragdrop off", "drop Board_1 /tmp/d.sdf", "dragdrop on", "drop Board_1 right /tmp/e.sdf");
            Assert.Contains("Dropped on Board_1: /tmp/a.sdf, /tmp/b.sdf", r.output);
            Assert.Single(r.output.Split('\n').Where(l => l.StartsWith("Dropped on")));
            // One effect line per drop in order: Board_1 Copy, the drop on no node Scroll, the
            // drop with drag-and-drop off Scroll, and the right-button drop Copy. Only the first
            // drop reaches the callback.
            Assert.Equal(new[] { "Copy", "Scroll", "Scroll", "Copy" }, r.output.Split('\n').Where(l => l.StartsWith("Drag effect: ")).Select(l => l.Substring(13).Trim()));
        }

        [Fact]
        public void Job7_AddNodesFromAWorkerThreadShowsThem()
        {
            var r = Run(platforms, "add " + Path.Combine(sample, "more.xml"), "rows");
            Assert.Contains("Added 1 platform(s) from thread", r.output);
            // The added platform and its board follow the seven rows of platforms.xml.
            Assert.Equal(new[] { "SCALEXIO_1", "Board_4" }, Rows(r.output, 0).Skip(7));
        }

        [Fact]
        public void CallsAfterDispose_AndAMissingPlatformFile()
        {
            // After Dispose, SelectedNode answers null; the other calls meet the released tree (NullReferenceException).
            var r = Run(platforms, "dispose", "selected", "add " + Path.Combine(sample, "more.xml"), "columns 1");
            Assert.Contains("Selected: (none)", r.output);
            Assert.Contains("Error: Object reference not set to an instance of an object", r.output);
            Assert.Contains("> columns 1\nError: NullReferenceException", r.output.Replace("\r", ""));
            // Even with no commands, Run sends "quit"; a missing platform file must end the host
            // with exit code 2.
            var missing = Run(Path.Combine(sample, "missing.xml"));
            Assert.Equal(2, missing.exitCode);
            Assert.Contains("Platform file not found", missing.output);
        }
    }
}
