using System;
using System.Reflection;
using System.Threading;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// Runs a call on the thread that created the invoker: the automation objects are created on the
    /// host's STA thread, and calls that come in on other threads are marshaled there through the
    /// synchronization context that thread had when the invoker was created.
    /// </summary>
    public class STAInvoker
    {
        public delegate TResult STACallWrapper<TResult>();

        public delegate TResult STACallWrapper<TResult, T1>(T1 arg1);

        public delegate TResult STACallWrapper<TResult, T1, T2>(T1 arg1, T2 arg2);

        public delegate void STACallWrapperVoid();

        public delegate void STACallWrapperVoid<T1>(T1 arg1);

        public delegate void STACallWrapperVoid<T1, T2>(T1 arg1, T2 arg2);

        public delegate void STACallWrapperVoid<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

        public delegate void STACallWrapperVoid<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);

        private readonly SynchronizationContext context;

        private readonly int ownerThreadId;

        /// <summary>
        /// Binds the invoker to the calling thread and its synchronization context.
        /// </summary>
        public STAInvoker()
        {
            context = SynchronizationContext.Current;
            ownerThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// True on any other thread than the creator's, while the creator has a synchronization
        /// context to marshal to.
        /// </summary>
        public bool InvokeRequired => context != null && Thread.CurrentThread.ManagedThreadId != ownerThreadId;

        public T Call<T>(STACallWrapper<T> method, params object[] args) => (T)Invoke(method, args);

        public TResult Call<TResult, T1>(STACallWrapper<TResult, T1> method, T1 arg1) => (TResult)Invoke(method, arg1);

        public TResult Call<TResult, T1, T2>(STACallWrapper<TResult, T1, T2> method, T1 arg1, T2 arg2) => (TResult)Invoke(method, arg1, arg2);

        public void Call(STACallWrapperVoid method, params object[] args) => Invoke(method, args);

        public void Call<T1>(STACallWrapperVoid<T1> method, T1 arg1) => Invoke(method, arg1);

        public void Call<T1, T2>(STACallWrapperVoid<T1, T2> method, T1 arg1, T2 arg2) => Invoke(method, arg1, arg2);

        public void Call<T1, T2, T3>(STACallWrapperVoid<T1, T2, T3> method, T1 arg1, T2 arg2, T3 arg3) => Invoke(method, arg1, arg2, arg3);

        public void Call<T1, T2, T3, T4>(STACallWrapperVoid<T1, T2, T3, T4> method, T1 arg1, T2 arg2, T3 arg3, T4 arg4) => Invoke(method, arg1, arg2, arg3, arg4);

        /// <summary>
        /// Calls the delegate on the creator's thread (directly where no marshaling is needed) and
        /// hands back its result; an exception of the call is thrown again on the caller's thread.
        /// </summary>
        private object Invoke(Delegate method, params object[] args)
        {
            if (!InvokeRequired)
            {
                return Run(method, args);
            }
            object result = null;
            Exception error = null;
            context.Send(state =>
            {
                try
                {
                    result = Run(method, args);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }, null);
            if (error != null)
            {
                throw error;
            }
            return result;
        }

        private static object Run(Delegate method, object[] args)
        {
            try
            {
                return method.DynamicInvoke(method.Method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw ex.InnerException;
            }
        }
    }
}
