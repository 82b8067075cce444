using System;

namespace torneTec.PlatformManagement.CmdLoader
{
    /// <summary>
    /// Signals a parse failure whose message is already queued; GetCommandOptions turns it into
    /// IsValid = false.
    /// </summary>
    class CommandOptionException : Exception
    {
        public CommandOptionException() : base()
        {
        }
    }
}
