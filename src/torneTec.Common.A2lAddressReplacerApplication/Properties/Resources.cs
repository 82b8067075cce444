/*
 * Holds the command line texts: the usage help, the version line and the summary of failed
 * replacements, whose placeholders a caller fills in.
 */
namespace torneTec.Common.A2lAddressReplacerApplication.Properties
{
    /// <summary>
    /// The message strings of the command line.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The lines are joined with "\n" rather than Environment.NewLine, so the breaks are the
        /// same on every platform.
        /// </summary>
        internal static string Usage =>
            "Usage: A2lAddressReplacer -i <input.a2l> -o <output.a2l> -c <config> -m <map.mapx>\n" +
            "       A2lAddressReplacer -version\n" +
            "  -i        input A2L file\n" +
            "  -o        output A2L file, written with the replaced addresses\n" +
            "  -c        configuration: one 'OBJECT = address expression' a line\n" +
            "  -m        linker map (.mapx): the symbols and their addresses\n" +
            "  -version  shows the version";

        internal static string Version => "A2lAddressReplacer version {0}";

        /// <summary>
        /// {0} is the number of addresses that failed, and {1} names where the details can be read.
        /// </summary>
        internal static string ErrorsOccurred => "{0} address(es) could not be replaced; see {1}.";
    }
}
