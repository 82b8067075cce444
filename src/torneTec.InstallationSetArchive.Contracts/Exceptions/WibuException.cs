/*
 * An exception that keeps a second error text, passed by the caller, next to its own message, in a
 * read-only field.
 */
using System;

namespace torneTec.InstallationSetArchive.Exceptions
{
    internal class WibuException : Exception
    {
        private readonly string originalWibuErrorMessage;
        internal string OriginalWibuErrorMessage => originalWibuErrorMessage;

        /// <summary>
        /// Chains to the full constructor with no inner exception.
        /// </summary>
        internal WibuException(string message, string originalWibuErrorMessage) : this(message, null, originalWibuErrorMessage) { }
        
        internal WibuException(string message, Exception innerException, string originalWibuErrorMessage) : base(message, innerException)
        {
            this.originalWibuErrorMessage = originalWibuErrorMessage;
        }
    }
}
