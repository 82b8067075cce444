/*
 * Serves as the common base of the data store exceptions below, deriving straight from Exception;
 * one catch of this type covers every subclass, and each constructor just forwards to Exception's
 * matching one.
 */
using System;

namespace torneTec.SetupGen.Bootstrapper.DataStores.Exceptions
{
    [Serializable]
    public class DatatStoreException : Exception
    {
        public DatatStoreException()
            : base()
        { }

        public DatatStoreException(string message)
            : base(message)
        { }

        public DatatStoreException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// The subclasses' protected serialization constructors chain to this one.
        /// </summary>
        protected DatatStoreException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

    }
}
