/*
 * Exception type with only a parameterless constructor, carrying no message.
 */
using System;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    internal class CommandOptionException : Exception
    { 
        public CommandOptionException() 
        {
        }
    }
}
