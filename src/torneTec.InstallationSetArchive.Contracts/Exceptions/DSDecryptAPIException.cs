/*
 * Wraps an exception raised around decryption, taking its message from the wrapped exception and
 * giving a numeric priority derived from that exception's type.
 */
using System;

namespace torneTec.InstallationSetArchive.Exceptions
{
    internal class DSDecryptAPIException : Exception
    {
        internal DSDecryptAPIException(Exception innerException) : base(string.Empty, innerException)
        { }

        /// <summary>
        /// A null inner exception yields int.MaxValue, which is above every value the type lookup
        /// can return.
        /// </summary>
        public int PriorityOrder => GetPriorityByExceptionType(InnerException) ?? int.MaxValue;

        /// <summary>
        /// The base constructor gets an empty message, so Message comes from the inner exception,
        /// or is null without one.
        /// </summary>
        public override string Message => InnerException?.Message;

        /// <summary>
        /// Checks run in order, so an earlier test decides for subtypes. IOExceptions derives from
        /// IOException and gets 254, not 255, and MutexNotAccessableException gets 1. Values rise
        /// from 1 to 4095, and any unlisted type gets 65535.
        /// </summary>
        private static int? GetPriorityByExceptionType(Exception innerException)
        {
            if (innerException == null) { return null; }

            if (innerException is MutexNotAccessableException)
                return 1;

            if (innerException is OutOfMemoryException)
                return 15;

            if (innerException is WibuException)
                return 31;

            if (innerException is IOExceptions)
                return 254;

            if (innerException is System.IO.IOException)
                return 255;

            if (innerException is System.IO.InvalidDataException)
                return 4080;

            if (innerException is System.InvalidOperationException)
                return 4088;

            if (innerException is ArgumentNullException)
                return 4094;

            if (innerException is NullReferenceException)
                return 4095;
            
            return ushort.MaxValue;
        }
    }
}
