namespace torneTec.Common.XILAPIAccess.Exception
{
    using System;
    using System.Runtime.Serialization;
    using torneTec.Common.XILAPIAccess.Helper;

    /// <summary>
    /// Exceptionclass for API Exceptions <see cref="Exception"/>
    /// </summary>
    [Serializable]
    public class APIException : Exception
    {
        /// <summary>
        /// Readonly: the code is set only by the constructors.
        /// </summary>
        private readonly ErrorCode errorCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="APIException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="errorCode">The error code.</param>
        public APIException(string message, ErrorCode errorCode)
            : base(message)
        {
            this.errorCode = errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="APIException"/> class. This constructor is needed for the cross-AppDomain stuff in the AssemblyLoader class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected APIException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
             // The key "errorCode" must match the one written in GetObjectData, or deserialization
             // throws.
             this.errorCode = (ErrorCode)info.GetValue("errorCode", typeof(ErrorCode));
        }

        /// <summary>
        /// Gets the error code.
        /// </summary>
        public ErrorCode ErrorCode
        {
            get
            {
                return this.errorCode;
            }
        }

        /// <summary>
        /// Get the serialization data (only used by the AssemblyLoader class for cross-AppDomain stuff)
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // When crossing an application domain, the stream is tagged as APIException, so a
            // derived exception arrives as this base type.
            if (context.State == StreamingContextStates.CrossAppDomain)
            {
                info.SetType(typeof(APIException));
            }

            // Base data is written first; the error code is added to the same info afterwards.
            base.GetObjectData(info, context);

            info.AddValue("errorCode", this.errorCode);
        }
    }
}
