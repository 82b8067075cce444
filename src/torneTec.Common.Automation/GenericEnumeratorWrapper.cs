using System.Collections;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// Hands an inner enumerator to automation clients; with an invoker, each step runs on the
    /// invoker's thread, where the collection lives.
    /// </summary>
    public class GenericEnumeratorWrapper : IEnumerator
    {
        private readonly IEnumerator inner;

        private readonly STAInvoker invoker;

        public GenericEnumeratorWrapper(IEnumerator inner) : this(inner, null)
        {
        }

        public GenericEnumeratorWrapper(IEnumerator inner, STAInvoker invoker)
        {
            this.inner = inner;
            this.invoker = invoker;
        }

        public object Current => invoker != null && invoker.InvokeRequired ? invoker.Call(() => inner.Current) : inner.Current;

        public bool MoveNext() => invoker != null && invoker.InvokeRequired ? invoker.Call(inner.MoveNext) : inner.MoveNext();

        public void Reset()
        {
            if (invoker != null && invoker.InvokeRequired)
            {
                invoker.Call(new STAInvoker.STACallWrapperVoid(inner.Reset));
            }
            else
            {
                inner.Reset();
            }
        }
    }
}
