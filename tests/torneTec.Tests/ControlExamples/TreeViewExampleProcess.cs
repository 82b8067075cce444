/*
 * Wraps TreeGrid.TreeViewExampleTests.Run so each call first writes the fixed Depot tree to a
 * fresh temporary XML file. That file is passed as the first argument, ahead of the caller's
 * options, and deleted afterwards. RowBlocks splits the normalized output at each printed column
 * header and pulls the row names out of each block. The filter, sort and menu tests compare those
 * names.
 */
using System;
using System.IO;
using System.Linq;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>Starts the tree view example host as a user does, on a tree of its own, and reads what it prints.</summary>
    internal static class TreeViewExampleProcess
    {
        /// <summary>
        /// RowBlocks splits the output on this exact text, so it must match the printed column
        /// names, order, tabs and two leading spaces.
        /// </summary>
        public const string Header = "  Name\tCount\tWeight\tActive\tColor\tTags\tComment\tId";

        /// <summary>Two roots of two kinds, their children of four kinds, every column filled.</summary>
        public const string Depot =
            "<Tree><Site name='Harbor' count='3' weight='40' active='true' color='Blue' tags='north,west' comment='Main harbor' id='10'>" +
            "<Hall name='Hall 1' count='11' weight='20.5' active='false' color='Red' tags='east' comment='Big hall' id='11'>" +
            "<Machine name='Crane' count='3' weight='9.25' active='true' color='Green' tags='south' comment='Harbor crane' id='12'/>" +
            "<Machine name='Lift' count='25' weight='1' active='false' color='Blue' tags='' comment='Fork lift' id='13'/></Hall>" +
            "<Hall name='Hall 2' count='0' weight='5' active='true' color='Green' tags='north' comment='Small hall' id='14'/></Site>" +
            "<Site name='Depot' count='2' weight='12' active='false' color='Red' tags='' comment='Inland depot' id='16'>" +
            "<Machine name='Pump' count='7' weight='3.5' active='true' color='Blue' tags='east,south' comment='Water pump' id='17'/>" +
            "<Sensor name='Meter' count='42' weight='0.2' active='false' color='Green' tags='north,east,south,west' comment='Flow meter' id='18'/></Site></Tree>";

        public static (int exitCode, string output, string error) Run(params string[] args)
        {
            // A new GUID per call gives each run its own file, so parallel runs cannot overwrite
            // one another's tree.
            string file = Path.Combine(Path.GetTempPath(), "G6A_depot_" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, Depot);
            try
            {
                var r = TreeGrid.TreeViewExampleTests.Run(new[] { file }.Concat(args).ToArray());
                // Only the output has carriage returns stripped, so RowBlocks can split its lines
                // on \n; error is returned as printed.
                return (r.exitCode, r.output.Replace("\r", ""), r.error);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>The row names of each "--print-rows" block, in order.</summary>
        public static string[][] RowBlocks(string output)
        {
            // Skip(1) drops the text before the first header. In each block, Skip(1) drops the
            // rest of the header line, and rows are read while they hold a tab. Each row loses its
            // first two characters before the name cell is taken and trimmed. Example: '    Hall
            // 1\t11...' becomes '  Hall 1', then 'Hall 1'.
            return output.Split(new[] { Header }, StringSplitOptions.None).Skip(1)
                .Select(b => b.Split('\n').Skip(1).TakeWhile(l => l.Contains("\t")).Select(l => l.Substring(2).Split('\t')[0].Trim()).ToArray()).ToArray();
        }
    }
}
