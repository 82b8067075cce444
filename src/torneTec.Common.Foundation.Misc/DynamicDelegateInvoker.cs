using System;

namespace torneTec.Common.Foundation.Misc
{
    /// <summary>
    /// Calls the handlers of an event one by one, so that one that throws does not keep the others
    /// from their call.
    /// </summary>
    public static class DynamicDelegateInvoker
    {
        /// <summary>
        /// Calls each handler of the event; an exception of the type <typeparamref name="TException"/>
        /// goes to the exception handler and the next handler is called.
        /// </summary>
        public static void InvokeEvent<TEventArgs, TException>(EventHandler<TEventArgs> handlers, object sender, TEventArgs e, Action<TException> exceptionHandler)
            where TException : Exception
        {
            if (handlers == null)
            {
                return;
            }
            foreach (EventHandler<TEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (TException ex)
                {
                    exceptionHandler?.Invoke(ex);
                }
            }
        }
    }
}
