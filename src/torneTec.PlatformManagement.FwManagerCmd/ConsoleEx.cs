using System;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    /// <summary>The state of the console that the prompts and the window sizing depend on.</summary>
    internal static class ConsoleEx
    {
        /// <summary>True where the input comes from a file or pipe, not a keyboard.</summary>
        internal static bool IsInputRedirected => Console.IsInputRedirected;
    }
}
