/*
 * An access-denied exception naming the mutex that could not be reached. Every constructor except
 * the parameterless one stores that name in Data under MutexIdentifier.
 */
using System;
using System.Runtime.Serialization;

namespace torneTec.InstallationSetArchive.Exceptions
{
    internal class MutexNotAccessableException : UnauthorizedAccessException
    {
        public const string MutexIdentifier = "MutexIdentifier";

        /// <summary>
        /// Records no mutex name, so Data lacks the key for instances built this way.
        /// </summary>
        private MutexNotAccessableException() { }
        internal MutexNotAccessableException(string mutexNameValue) 
        {
            Data.Add(MutexIdentifier, mutexNameValue);
        }
        
        internal MutexNotAccessableException(string mutexNameValue, string message) : base(message) 
        {
            Data.Add(MutexIdentifier, mutexNameValue);
        }
        internal MutexNotAccessableException(string mutexNameValue, string message, Exception inner) : base(message, inner) {
            Data.Add(MutexIdentifier, mutexNameValue);
        }
        /// <summary>
        /// Adds the name after the base restores state from info. If the restored Data already
        /// holds MutexIdentifier, Data.Add throws ArgumentException.
        /// </summary>
        protected MutexNotAccessableException(string mutexNameValue, SerializationInfo info, StreamingContext context) : base(info, context) {
            Data.Add(MutexIdentifier, mutexNameValue);
        }
    }
}
