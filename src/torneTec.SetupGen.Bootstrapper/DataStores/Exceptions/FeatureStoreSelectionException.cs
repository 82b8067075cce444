/*
 * Defines a serializable exception deriving from DatatStoreException, so a DatatStoreException
 * handler also catches it; its constructors add no state and only forward to the base.
 */
using System;
using System.Runtime.Serialization;

namespace torneTec.SetupGen.Bootstrapper.DataStores.Exceptions
{
    [Serializable]
    public class FeatureStoreSelectionException : DatatStoreException
    {
        public FeatureStoreSelectionException()
            : base()
        { }

        public FeatureStoreSelectionException(string message)
            : base(message)
        { }

        public FeatureStoreSelectionException(string message, Exception inner)
            : base(message, inner)
        { }

        protected FeatureStoreSelectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
