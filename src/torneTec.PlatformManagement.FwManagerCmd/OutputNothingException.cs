/*
 * Marker exception, thrown by the severity lookup when the output level is quiet, meaning nothing
 * goes to the console.
 */
using System;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    class OutputNothingException : Exception
    {
        public OutputNothingException() : base() { }
    }
}
