/*
 * Defines a serializable exception deriving from DatatStoreException; it carries no fields of its
 * own, and its four constructors only forward message, inner exception or serialization data.
 */
using System;
using System.Runtime.Serialization;


namespace torneTec.SetupGen.Bootstrapper.DataStores.Exceptions
{
    [Serializable]
    public class KeyStoreInitializationException : DatatStoreException
    {
        public KeyStoreInitializationException()
            : base()
        { }

        public KeyStoreInitializationException(string message)
            : base(message)
        { }

        public KeyStoreInitializationException(string message, Exception inner)
            : base(message, inner)
        { }

        protected KeyStoreInitializationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
