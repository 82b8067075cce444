/*
 * Defines a serializable exception deriving from DatatStoreException, so handlers that catch that
 * base also catch it; each constructor only passes its message, inner exception or serialization
 * data on to the base.
 */
using System;
using System.Runtime.Serialization;

namespace torneTec.SetupGen.Bootstrapper.DataStores.Exceptions
{
    [Serializable]
    public class ActionExecutionException : DatatStoreException
    {
        public ActionExecutionException()
            : base()
        { }

        public ActionExecutionException(string message)
            : base(message)
        { }

        public ActionExecutionException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Needed alongside [Serializable] so the runtime can rebuild the exception from
        /// SerializationInfo.
        /// </summary>
        protected ActionExecutionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
