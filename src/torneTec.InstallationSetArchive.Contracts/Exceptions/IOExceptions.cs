/*
 * An IOException that can carry a group of related exceptions in its Data dictionary under
 * ExceptionsIdentifier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace torneTec.InstallationSetArchive.Exceptions
{
    internal class IOExceptions : IOException
    {
        internal const string ExceptionsIdentifier = "ExceptionsIdentifier";

        /// <summary>
        /// Runs the message constructor first, then stores the sequence under ExceptionsIdentifier.
        /// Data.Add throws if that key is already present.
        /// </summary>
        internal IOExceptions(IEnumerable<Exception> exceptions, string message) : this(message)
        {
            Data.Add(ExceptionsIdentifier, exceptions);
        }

        /// <summary>
        /// Per-instance key strings. The constructors shown here do not write them to Data.
        /// </summary>
        internal readonly string ExpectedIdentifier = "Expected";
        internal readonly string ExtractedIdentifier = "Extracted";
        private IOExceptions() { }
        internal IOExceptions(string message) : base(message) { }
        private IOExceptions(string message, int hresult) : base(message, hresult) { }
        private IOExceptions(string message, Exception innerException) : base(message, innerException) { }
        private IOExceptions(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
