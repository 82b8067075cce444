/*
 * Defines a serializable exception deriving from DatatStoreException, whose constructors only
 * forward message, inner exception or serialization data to the base.
 */
using System;
using System.Runtime.Serialization;

namespace torneTec.SetupGen.Bootstrapper.DataStores.Exceptions
{
    [Serializable]
    public class FeatureStoreInitializationException : DatatStoreException
    {
        public FeatureStoreInitializationException()
            : base()
        { }

        public FeatureStoreInitializationException(string message)
            : base(message)
        { }

        /// <summary>
        /// The wrapped cause stays available as InnerException, and BsExceptions' handler logs the
        /// whole InnerException chain if the exception goes unhandled.
        /// </summary>
        public FeatureStoreInitializationException(string message, Exception inner)
            : base(message, inner)
        { }

        protected FeatureStoreInitializationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
