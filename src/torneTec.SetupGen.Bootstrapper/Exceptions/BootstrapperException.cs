/*
 * Defines a serializable exception deriving directly from Exception, outside the
 * DatatStoreException hierarchy, so a handler for DatatStoreException does not catch it.
 */
using System;

namespace torneTec.SetupGen.Bootstrapper.Exceptions
{
    [Serializable]
    public class BootstrapperException : Exception
    {
        public BootstrapperException()
            : base()
        { }

        public BootstrapperException(string message)
            : base(message)
        { }

        public BootstrapperException(string message, Exception inner)
            : base(message, inner)
        { }

        protected BootstrapperException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

    }
}
