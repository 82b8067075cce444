/*
 * Exception type for help-desk errors, offering the standard constructor set: empty, with a
 * message, with a message and inner exception, and the protected serialization constructor used
 * when an instance is rebuilt from serialized data.
 */
using System;

namespace torneTec.Common.Help
{
    [Serializable]
    public class HelpDeskException : Exception
    {
        public HelpDeskException()
        {
            //Ctor
        }

        public HelpDeskException(string message)
            : base(message)
        {
            //Ctor
        }

        public HelpDeskException(string message, Exception inner)
            : base(message, inner)
        {
            // ctor
        }

        protected HelpDeskException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }

}
