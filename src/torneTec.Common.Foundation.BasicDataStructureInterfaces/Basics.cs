/*
 * Declares small shared contracts: operation results with message data, debug ids, a steering
 * callback surface, pin direction flags, and message handling scoped to a label namespace.
 * HandleTranslator keeps two dictionaries in step: object to handle, and handle to object.
 * GetHandle creates a handle lazily through the generator, and GetObject resolves it back. Both
 * methods lock the same object, so a handle given on one thread resolves on another.
 */
using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    /// <summary>Outcome of an operation: success flag and (namespace, label, named arguments) of its message.</summary>
    public interface IResult
    {
        bool Succeeded { get; }

        Triple<string, string, IList<Pair<string, object>>> MessageInformation { get; }
    }

    public interface IProblemDesc
    {
        bool Success { get; }
    }

    public interface IDebug
    {
        object DebugId { get; }

        object DebugTag { get; set; }
    }

    /// <summary>Steers an algorithm: answers queries by name, takes traces and errors.</summary>
    public interface ISteerer
    {
        object Query(string what, params object[] args);

        void Trace(string what, params object[] args);

        void Error(string what, params object[] args);
    }

    public interface IPinDirection
    {
        bool IsIn { get; set; }

        bool IsOut { get; set; }

        bool IsBus { get; set; }

        bool IsPower { get; set; }

        bool IsReference { get; set; }
    }

    public interface IMessageContext
    {
    }

    public interface IMessageContextStack
    {
    }

    /// <summary>Message handling of one label namespace.</summary>
    public interface IMessageHandling
    {
        string LabelNamespace { get; }

        Pair<string, object> Arg(string name, object value);

        void Info(string label, params Pair<string, object>[] namedArgs);

        void Trace(string label, params Pair<string, object>[] namedArgs);

        void CreateContext(string label, params Pair<string, object>[] namedArgs);

        IMessageContext PeekContext(string label, params Pair<string, object>[] namedArgs);

        void PopContext(string label, params Pair<string, object>[] namedArgs);

        void PushContext(string label, IMessageContext context, params Pair<string, object>[] namedArgs);

        IMessageContextStack GetMessageContextStack(string label);

        void SetMessageContextStack(string label, IMessageContextStack stack);

        void InitializeThread(string label, params Pair<string, object>[] namedArgs);
    }

    /// <summary>
    /// Hands out a handle for each object, generated once by the generator functor, and finds
    /// the object of a handle.
    /// </summary>
    public class HandleTranslator<T, H>
    {
        /// <summary>
        /// Called once per distinct object, on that object's first GetHandle.
        /// </summary>
        private readonly Functor<T, H> m_Generator;
        private readonly Dictionary<T, H> m_Handles = new Dictionary<T, H>();
        private readonly Dictionary<H, T> m_Objects = new Dictionary<H, T>();

        public HandleTranslator(Functor<T, H> generator)
        {
            m_Generator = generator;
        }

        public H GetHandle(T t)
        {
            // This one lock guards both dictionaries, and GetObject takes it as well.
            lock (m_Handles)
            {
                H h;
                if (!m_Handles.TryGetValue(t, out h))
                {
                    // Both inserts use Dictionary.Add: a null object throws ArgumentNullException,
                    // and a handle already mapped to another object makes m_Objects.Add throw
                    // ArgumentException.
                    h = m_Generator(t);
                    m_Handles.Add(t, h);
                    m_Objects.Add(h, t);
                }
                return h;
            }
        }

        public T GetObject(H h)
        {
            lock (m_Handles)
            {
                T t;
                // This class never removes an entry, so any handle it has given out keeps
                // resolving.
                if (!m_Objects.TryGetValue(h, out t))
                {
                    // A handle not produced by GetHandle fails here with KeyNotFoundException
                    // rather than returning a default.
                    throw new KeyNotFoundException("Unknown handle: " + h);
                }
                return t;
            }
        }
    }
}
