/*
 * Routes the message and context calls of one label namespace to a shared
 * SimpleNamespacedMessageHandling, and holds the functor that maps a namespace to its message
 * handling. Each instance method adds its LabelNamespace as the first argument and passes the rest
 * on unchanged. Several instances can therefore share one handling object and stay apart by
 * namespace. GetMessageHandlingInstance throws until SetMessageHandlingFunctor has installed a
 * functor.
 */
using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.MessageHandling
{
    /// <summary>The message handling of one label namespace; it hands each call to its SimpleNamespacedMessageHandling.</summary>
    public class SimpleMessageHandling : IMessageHandling
    {
        private readonly SimpleNamespacedMessageHandling m_Handling;

        public SimpleMessageHandling(string labelNamespace, SimpleNamespacedMessageHandling handling)
        {
            LabelNamespace = labelNamespace;
            m_Handling = handling;
        }

        public string LabelNamespace { get; }

        public Pair<string, object> Arg(string name, object value)
        {
            // Only builds a name-value pair for the params arrays of the methods below; it doesn't
            // touch the handling.
            return new Pair<string, object>(name, value);
        }

        public void Info(string label, params Pair<string, object>[] namedArgs)
        {
            m_Handling.Info1(LabelNamespace, label, namedArgs);
        }

        public void Trace(string label, params Pair<string, object>[] namedArgs)
        {
            m_Handling.Trace1(LabelNamespace, label, namedArgs);
        }

        public void CreateContext(string label, params Pair<string, object>[] namedArgs)
        {
            m_Handling.CreateContext1(LabelNamespace, label, namedArgs);
        }

        public IMessageContext PeekContext(string label, params Pair<string, object>[] namedArgs)
        {
            return m_Handling.PeekContext1(LabelNamespace, label, namedArgs);
        }

        public void PopContext(string label, params Pair<string, object>[] namedArgs)
        {
            m_Handling.PopContext1(LabelNamespace, label, namedArgs);
        }

        public void PushContext(string label, IMessageContext context, params Pair<string, object>[] namedArgs)
        {
            m_Handling.PushContext1(LabelNamespace, label, context, namedArgs);
        }

        public IMessageContextStack GetMessageContextStack(string label)
        {
            return m_Handling.GetMessageContextStack(LabelNamespace, label);
        }

        public void SetMessageContextStack(string label, IMessageContextStack stack)
        {
            m_Handling.SetMessageContextStack(LabelNamespace, label, stack);
        }

        public void InitializeThread(string label, params Pair<string, object>[] namedArgs)
        {
            m_Handling.InitializeThread1(LabelNamespace, label, namedArgs);
        }
    }

    /// <summary>Hands out the message handling of a label namespace through the functor that a handling installed.</summary>
    public static class MessageHandlingFactory
    {
        /// <summary>
        /// Shared by the whole process: a later SetMessageHandlingFunctor call replaces the earlier
        /// functor, and setting null makes GetMessageHandlingInstance throw again.
        /// </summary>
        private static Functor<string, IMessageHandling> s_MessageHandlingFunctor;

        public static void SetMessageHandlingFunctor(Functor<string, IMessageHandling> f)
        {
            s_MessageHandlingFunctor = f;
        }

        public static IMessageHandling GetMessageHandlingInstance(string labelNamespace)
        {
            // Read once into a local, so the null check and the call use the same functor even if
            // another thread sets a new one in between.
            var f = s_MessageHandlingFunctor;
            if (f == null)
            {
                throw new InvalidOperationException("No message handling is installed.");
            }
            // Whatever the functor returns is passed on, null included.
            return f(labelNamespace);
        }
    }
}
