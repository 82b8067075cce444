/*
 * Formats and prints the tool's console output: usage text, version information and plain
 * messages, all of which go through WriteText to standard output.
 */
namespace torneTec.SessionManager.RepairPlugins
{
    using System.IO;
    using System.Text;

    internal static class ConsoleWriter
    {
        /// <summary>
        /// Builds the whole usage text in one StringBuilder and prints it with a single WriteText
        /// call. The return values listed match the Success, SyntaxError and Error constants that
        /// Program.Main returns.
        /// </summary>
        internal static void WriteUsage()
        {
            StringBuilder usage = new StringBuilder();

            usage.AppendLine();
            usage.AppendLine("SYNTAX:");
            usage.AppendLine("RepairPlugins [-Command:<command_arg>] [-Version] [-Help]");
            usage.AppendLine();
            usage.AppendLine("[-Command:<command_arg>]:");
            usage.AppendLine("    -Command:execute: Replaces the SessionManagerPlugin assemblies of those installations for which a corrected version is available.");
            usage.AppendLine("    -Command:info: Lists the paths of the SessionManagerPlugin assemblies which would be replaced by the execute command.");
            usage.AppendLine("[-Version]: Displays version information.");
            usage.AppendLine("[-Help]: Displays usage information.");
            usage.AppendLine();
            usage.AppendLine("RETURN VALUES:");
            usage.AppendLine("'0':    Success.");
            usage.AppendLine("'-1':   Syntax error.");
            usage.AppendLine("'-2':   Other errors.");

            WriteText(usage.ToString());
        }

        /// <summary>
        /// Writes the specified text to the console.
        /// </summary>
        /// <param name="text">The text to be written.</param>
        internal static void WriteText(string text)
        {
            System.Console.WriteLine(text);
        }

        /// <summary>
        /// Prints three lines. The version strings come from the Program properties, which read the
        /// entry assembly's file on each access.
        /// </summary>
        internal static void WriteVersionInfo()
        {
            WriteText("RepairPlugins torneTec InstallationManager utility.");
            WriteText("Product version: " + Program.ProductVersion);
            WriteText("File version: " + Program.FileVersion);
        }
    }
}
