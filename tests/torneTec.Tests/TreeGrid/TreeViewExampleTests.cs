/*
 * Drives the TreeViewExample program end to end: each test starts it under Mono with the sample
 * tree and a chain of command-line actions, expected to take effect in the order given, and then
 * reads what it printed. Every "--print-rows" prints the column header followed by one line per
 * visible row, so splitting the output on Header gives one block for the text before the first
 * print and one block for each print. RunProgram is also used by the XmlCommandHost tests, so it
 * stays internal and takes the program name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace torneTec.Tests.TreeGrid
{
    /// <summary>
    /// The jobs of the tree-grid control (parts 057, 010) run from the example host as a user
    /// starts it, under the X server of the test run, on the sample tree.
    /// </summary>
    public class TreeViewExampleTests
    {
        static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The sample folder is found five directory levels above the test output folder.
        /// </summary>
        static readonly string sample = Path.GetFullPath(Path.Combine(bin, "../../../../../projects/TreeViewExample/sample"));
        static readonly string tree = Path.Combine(sample, "tree.xml");
        /// <summary>
        /// The two leading spaces are the mark column, where a selected row shows "*" before its
        /// cells.
        /// </summary>
        const string Header = "  Name\tCount\tWeight\tActive\tColor\tTags\tComment\tId";

        internal static (int exitCode, string output, string error) Run(params string[] args) => RunProgram("TreeViewExample.exe", args);

        /// <summary>Starts a program of the test output folder with the arguments and waits for its end.</summary>
        internal static (int exitCode, string output, string error) RunProgram(string program, params string[] args)
        {
            string exe = Path.Combine(bin, program);
            // Each argument is wrapped in double quotes so a path or item name with a space, such
            // as "Plant/Line A", reaches the program as one argument.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // Turns on Mono's file path mapping for the child process.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(start))
            {
                // Both streams are read asynchronously before waiting, so a full pipe on either
                // cannot block the program while the test waits for it to end.
                var error = p.StandardError.ReadToEndAsync();
                var output = p.StandardOutput.ReadToEndAsync();
                // A run still going after two minutes is killed, and the assertion then fails the
                // test before the exit code is read.
                bool ended = p.WaitForExit(120000);
                if (!ended)
                    p.Kill();
                Assert.True(ended, "the example did not end");
                return (p.ExitCode, output.Result, error.Result);
            }
        }

        /// <summary>The printed rows ("--print-rows"), the last block: the mark column, then the cells.</summary>
        static string[] Rows(string output)
        {
            // Carriage returns are removed so the output splits the same way on either line
            // ending.
            var lines = output.Replace("\r", "").Split('\n');
            // Only the last printed block is used; if no header was printed, start is -1 and the
            // scan begins at the first line.
            int start = Array.FindLastIndex(lines, l => l.StartsWith("  Name\t"));
            // The rows end at the first line that is two characters or shorter or has no tab.
            return lines.Skip(start + 1).TakeWhile(l => l.Length > 2 && l.Contains("\t")).ToArray();
        }

        [Fact]
        public void Job1_TheTreeShowsColumnsOneLevelExpanded_ExpandsAndKeepsTheSelectionInTheSet()
        {
            // Prints rows three times: as loaded, after expanding Line A and selecting two rows,
            // and after collapsing Line A again.
            var r = Run(tree, "--print-rows", "--expand", "Plant/Line A", "--select", "Plant/Line A/Robot;Plant/Office", "--print-rows", "--collapse", "Plant/Line A", "--print-rows");
            Assert.Equal(0, r.exitCode);
            var blocks = r.output.Split(new[] { Header }, StringSplitOptions.None);
            // Three prints give four blocks, block 0 being what came before the first header.
            Assert.Equal(4, blocks.Length);
            // As loaded, only Plant's direct children are shown.
            Assert.Equal(new[] { "Plant", "Line A", "Line B", "Office" }, RowNames(blocks[1]));
            Assert.Contains("  Plant\t3\t12.5\tTrue\tGreen\tnorth\t", blocks[1]);
            Assert.Equal(new[] { "Plant", "Line A", "Press", "Robot", "Line B", "Office" }, RowNames(blocks[2]));
            Assert.Contains("Selection: Plant/Line A/Robot, Plant/Office", r.output);
            // After the mark, indentation grows by two spaces a level: Plant has none, Office two,
            // Robot four.
            Assert.Contains("*     Robot\t", blocks[2]);
            Assert.Contains("*   Office\t", blocks[2]);
            Assert.Equal(new[] { "Plant", "Line A", "Line B", "Office" }, RowNames(blocks[3]));
        }

        static string[] RowNames(string block)
        {
            // Drops the two-character mark column, then takes the text before the first tab and
            // trims the indentation, leaving the row's name.
            return block.Replace("\r", "").Split('\n').Where(l => l.Contains("\t")).Select(l => l.Substring(2).Split('\t')[0].Trim()).ToArray();
        }

        [Fact]
        public void Job2_CellEditorsWriteThroughTheColumn_RejectedValuesStayInTheEditor_ReadOnlyOpensNone()
        {
            // All edits act on one row; after the rename to Desk the row is addressed as
            // Plant/Desk.
            var r = Run(tree, "--edit", "Plant/Office@Count=9", "--edit", "Plant/Office@Count=5000", "--edit", "Plant/Office@Weight=abc",
                "--edit", "Plant/Office@Active=toggle", "--edit", "Plant/Office@Color=Blue", "--edit", "Plant/Office@Tags=west,east",
                "--edit", "Plant/Office@Name=Desk", "--edit", "Plant/Desk@Id=99", "--print-rows");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Set: Plant/Office Count = 9", r.output);
            // The edit asking for 5000 is reported as setting 1000.
            Assert.Contains("Set: Plant/Office Count = 1000", r.output);
            Assert.Contains("Rejected: abc (the editor keeps it)", r.output);
            // The rejected text never reaches the row, so no "Weight = abc" line is printed.
            Assert.DoesNotContain("Weight = abc", r.output);
            Assert.Contains("Set: Plant/Office Active = False", r.output);
            Assert.Contains("Set: Plant/Office Color = Blue", r.output);
            // "west,east" comes back sorted and joined with a comma and a space.
            Assert.Contains("Set: Plant/Office Tags = east, west", r.output);
            Assert.Contains("Set: Plant/Desk Name = Desk", r.output);
            Assert.Contains("No editor: Plant/Desk@Id", r.output);
            // The last row shows the accepted edits together, with Count at 1000 and Weight,
            // Comment and Id left as no successful edit touched them.
            Assert.Contains(Rows(r.output), l => l.EndsWith("Desk\t1000\t0.5\tFalse\tBlue\teast, west\tAdmin\t7"));
        }

        [Fact]
        public void Job3_ColumnFilters_TextRegexModesOverlayAndClear_AnInvalidRegexIsRefused()
        {
            // A "/re" ending marks the filter text as a regular expression, as the refusal of "[x"
            // shows; "zzz" then matches nothing and brings up the overlay.
            var r = Run(tree, "--expand", "Plant/Line A", "--filter", "Name=ress", "--print-rows", "--filter", "Name=^(Rob|Con)/re", "--filter-mode", "Exact", "--print-rows",
                "--filter", "Name=[x/re", "--filter", "Name=zzz", "--print-rows", "--header-menu", "Name:Clear Column Filter", "--print-rows");
            Assert.Equal(0, r.exitCode);
            var blocks = r.output.Split(new[] { Header }, StringSplitOptions.None);
            // "ress" matches inside the name Press, and Press is shown with its ancestors Plant
            // and Line A.
            Assert.Equal(new[] { "Plant", "Line A", "Press" }, RowNames(blocks[1]));
            // In the Exact mode the regular expression leaves no row at all.
            Assert.Empty(RowNames(blocks[2]));
            Assert.Contains("Filter refused: Not a valid regular expression: [x", r.output);
            Assert.Contains("Overlay: No node passes the column filters.", r.output);
            // Clearing the column filter brings back every row with Line A still expanded; block
            // 3, printed while "zzz" was active, is not checked.
            Assert.Equal(new[] { "Plant", "Line A", "Press", "Robot", "Line B", "Office" }, RowNames(blocks[4]));

            var maximal = Run(tree, "--filter", "Name=Line A", "--filter-mode", "Maximal", "--expand", "Plant/Line A", "--print-rows");
            // In the Maximal mode a match on Line A also shows Plant above it and Line A's
            // children Press and Robot.
            Assert.Equal(new[] { "Plant", "Line A", "Press", "Robot" }, RowNames(maximal.output.Split(new[] { Header }, StringSplitOptions.None)[1]));
        }

        [Fact]
        public void Job4_SortAndOriginalOrder_FixColumn_BestFit_ColumnChooser()
        {
            // Sorts by Count descending, then restores the original order from Plant's menu;
            // afterwards Comment is fixed to the left, Name best-fitted and the column chooser
            // opened.
            var r = Run(tree, "--header-menu", "Count:Sort Descending", "--print-rows", "--menu", "Plant@Name:Apply Original Order", "--print-rows",
                "--header-menu", "Comment:Fix Left", "--header-menu", "Name:Best Fit", "--header-menu", "Name:Column Chooser", "--print-columns", "--print-windows");
            Assert.Equal(0, r.exitCode);
            var blocks = r.output.Split(new[] { Header }, StringSplitOptions.None);
            // Descending by Count puts Office before Line A and Line B under Plant.
            Assert.Equal(new[] { "Plant", "Office", "Line A", "Line B" }, RowNames(blocks[1]));
            Assert.Equal(new[] { "Plant", "Line A", "Line B", "Office" }, RowNames(blocks[2]));
            var columns = r.output.Replace("\r", "").Split('\n').Where(l => l.StartsWith("Column: ")).ToList();
            // Fixing Comment to the left makes it the first column line.
            Assert.Equal("Column: Comment width=150 fixed=Left", columns[0]);
            Assert.StartsWith("Column: Name width=", columns[1]);
            // From "Column: Name width=123 ..." the text after the first "=" and before the next
            // space is the width, 123 here, and Best Fit has to bring it below 160.
            Assert.True(int.Parse(columns[1].Split('=')[1].Split(' ')[0]) < 160, columns[1]);
            Assert.Contains("Window: Column Chooser", r.output);
        }

        [Fact]
        public void Job5_FillDown_FillWithOneOf_PasteFromTheClipboard()
        {
            // Line B and Office are in the selection that Fill Down and the later paste act on,
            // with Line A as the source row.
            var r = Run(tree, "--select", "Plant/Line A;Plant/Line B;Plant/Office", "--menu", "Plant/Line A@Color:Fill Down", "--print-rows",
                "--menu", "Plant/Line A@Color:Fill with one of/Green", "--clipboard", "Blue", "--menu", "Plant/Line B@Color:Paste To Column", "--print-rows");
            Assert.Equal(0, r.exitCode);
            var blocks = r.output.Split(new[] { Header }, StringSplitOptions.None);
            // After Fill Down, Office shows Line A's color, Red.
            Assert.Contains("\tRed\t", blocks[1].Split('\n').First(l => l.Contains("Office")));
            // Fill Down copies from Line A without setting Line A itself.
            Assert.DoesNotContain("Set: Plant/Line A Color = Red", r.output);
            Assert.Contains("Set: Plant/Line A Color = Green", r.output);
            // The paste of the clipboard text Blue, started on Line B, also reaches Office.
            Assert.Contains("Set: Plant/Office Color = Blue", r.output);
            // All three selected rows end up Blue.
            foreach (var name in new[] { "Line A", "Line B", "Office" })
                Assert.Contains("\tBlue\t", blocks[2].Split('\n').First(l => l.Contains(name)));
        }

        [Fact]
        public void Job6_ExportsTheVisibleColumnsToXmlAndCsv_AndPreviewsThePrint()
        {
            // A fresh folder for each run, deleted at the end whatever the assertions do.
            string dir = Path.Combine(Path.GetTempPath(), "G1Export" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string xml = Path.Combine(dir, "tree.xml"), csv = Path.Combine(dir, "tree.csv");
                var r = Run(tree, "--header-menu", "Comment:Column Chooser", "--export-xml", xml, "--export-csv", csv,
                    "--menu", "Plant@Name:Export to XML", "--menu", "Plant@Name:Export to CSV", "--menu", "Plant@Name:Print Preview", "--print-windows");
                Assert.Equal(0, r.exitCode);
                var doc = System.Xml.Linq.XDocument.Load(xml);
                // The XML holds all seven nodes of the sample tree, Conveyor included, although
                // only one level is expanded on screen.
                Assert.Equal(7, doc.Descendants("Item").Count());
                Assert.Equal(new[] { "Name", "Count", "Weight", "Active", "Color", "Tags", "Comment", "Id" },
                    doc.Descendants("Item").First().Elements("Column").Select(c => (string)c.Attribute("Name")));
                var lines = File.ReadAllLines(csv);
                Assert.Equal("Level;Name;Count;Weight;Active;Color;Tags;Comment;Id", lines[0]);
                // Row 6 of the CSV is Conveyor at level 2, fields separated by semicolons and tags
                // joined by a comma and a space.
                Assert.Equal("2;Conveyor;12;2;True;Green;south, west;Belt;6", lines[6]);
                Assert.Contains("Window: Print Preview (1 page)", r.output);

                // A writer that throws: the failure is reported and the file still closed.
                var full = Run(tree, "--export-csv", "/dev/full", "--menu", "Plant@Name:Export to CSV");
                // Writing to /dev/full fails for lack of space on Linux, and the program still
                // ends with exit code 0.
                Assert.Equal(0, full.exitCode);
                Assert.Contains("Info: CommonTreeView.AddExportToCSVMenuItem1(Exception=System.IO.IOException", full.output);
                Assert.Contains("Export file closed: /dev/full", full.output);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Job7_ScriptCommandsAddMenuItemsThatActOnTheTree_AnUnknownCommandIsReported()
        {
            // The script adds the Expand, Show Selected Items and Refresh menu items used below.
            string script = Path.Combine(sample, "menu-script.xml");
            var r = Run(tree, "--script", script, "--select", "Plant/Line A", "--menu", "Plant/Line A@Name:Expand", "--print-rows",
                "--select", "Plant/Line A/Robot", "--collapse", "Plant/Line A", "--menu", "Plant@Name:Show Selected Items", "--print-rows",
                "--select", "Plant/Line A;Plant/Office", "--menu", "Plant/Line A@Weight:Fill Down", "--menu", "Plant@Name:Refresh", "--print-rows");
            Assert.Equal(0, r.exitCode);
            var blocks = r.output.Split(new[] { Header }, StringSplitOptions.None);
            Assert.Equal(new[] { "Plant", "Line A", "Press", "Robot", "Line B", "Office" }, RowNames(blocks[1]));
            // Show Selected Items expands Line A again so the selected Robot is visible.
            Assert.Equal(new[] { "Plant", "Line A", "Press", "Robot", "Line B", "Office" }, RowNames(blocks[2]));
            Assert.Contains("Set: Plant/Office Weight = 4.25", r.output);

            string bad = Path.Combine(Path.GetTempPath(), "G1Script" + Guid.NewGuid().ToString("N") + ".xml");
            // A valid command comes first, so the error has to come from the unknown one.
            File.WriteAllText(bad, "<Script><TreeViewRefresh/><TreeViewNoSuchCommand/></Script>");
            try
            {
                var u = Run(tree, "--script", bad);
                // A script error gives exit code 1, while a missing input file gives 2.
                Assert.Equal(1, u.exitCode);
                Assert.Contains("Unknown interpreter command: TreeViewNoSuchCommand", u.error);
            }
            finally
            {
                File.Delete(bad);
            }
        }

        [Fact]
        public void Job8_DroppingTheSelectionOnANode_RunsTheDropOnNodeCallback()
        {
            var r = Run(tree, "--select", "Plant/Office;Plant/Line B", "--drop", "Plant/Line A");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Dropped on Plant/Line A: ", r.output);
            // Both dropped paths are on one line, and their order is not checked.
            var dropped = r.output.Split('\n').First(l => l.StartsWith("Dropped on")).Trim();
            Assert.Contains("Plant/Office", dropped);
            Assert.Contains("Plant/Line B", dropped);
        }

        [Fact]
        public void Job9_SettingsWithAControlSitInTheStrip_TheRestInItsMenu_F1ReachesTheHelpHandler()
        {
            // Show Root is toggled from the strip, Row Height set from the settings menu, and F1
            // pressed with the Name cell of Line B focused.
            var r = Run(tree, "--strip", "Show Root", "--settings-menu", "Row Height 24", "--focus", "Plant/Line B@Name", "--key", "F1");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Setting: Show Root = False", r.output);
            Assert.Contains("Setting: Row Height = 24", r.output);
            Assert.Contains("Help requested for Plant/Line B", r.output);
        }

        [Fact]
        public void Job10_TheRichCommentControl_ShowsTheSelectedNodesRtfAndHtml()
        {
            // Each selection is followed by a print, so every printed comment belongs to the node
            // selected just before it.
            var r = Run(tree, "--select", "Plant", "--print-comment", "--select", "Plant/Line A", "--print-comment", "--select", "Plant/Office", "--print-comment");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Comment: The plant root.", r.output);
            Assert.Contains("Comment: Line A runs & works", r.output);
            Assert.Contains("Comment: Admin", r.output);
        }

        [Fact]
        public void AMissingInputFile_IsReported()
        {
            var r = Run(Path.Combine(sample, "no-such-tree.xml"));
            Assert.Equal(2, r.exitCode);
            Assert.Contains("Input file not found:", r.error);
        }
    }
}
