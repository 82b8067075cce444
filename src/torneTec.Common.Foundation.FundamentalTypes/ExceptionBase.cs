/*
 * An exception that carries extra caller data in two forms. One is a positional argument array
 * fixed at construction. The other is a name-to-value map filled by SetNamedArgument and read by
 * GetNamedArgument.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace torneTec.Common.Foundation.FundamentalTypes
{
    public class ExceptionBase : Exception
    {
        private object[] m_AddArgs;
        private IDictionary<string, object> m_NamedArgs = new Dictionary<string, object>();

        #region constructors

        public ExceptionBase(string message, Exception innerException, params object[] addArgs)
            : base(message, innerException)
        {
            m_AddArgs = addArgs;
        }

        #endregion

        /// <summary>
        /// The named-argument map starts empty here too; nothing from info is read back into it.
        /// </summary>
        public ExceptionBase(SerializationInfo info, StreamingContext context, params object[] addArgs) 
            : base(info, context)
	    {
            m_AddArgs = addArgs;
	    }

        public IEnumerable<object> AdditionalArguments
        {
            get { return m_AddArgs; }
        }

        public void SetNamedArgument(string name, object value)
        {
            m_NamedArgs[name] = value;
        }

        /// <summary>
        /// Returns null both for an unknown name and for a name stored with a null value.
        /// </summary>
        public object GetNamedArgument(string name)
        {
            if(!m_NamedArgs.ContainsKey(name))
                return null;
            return m_NamedArgs[name];
        }
    }
}
