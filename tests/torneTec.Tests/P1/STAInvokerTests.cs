using System;
using System.Threading;
using System.Windows.Forms;
using torneTec.Common.Automation;
using Xunit;

namespace torneTec.Tests.P1
{
    /// <summary>
    /// The automation invoker runs calls of other threads on the thread that created it.
    /// </summary>
    public class STAInvokerTests
    {
        [Fact]
        public void CallFromAnotherThreadRunsOnTheCreatorsThreadAndCarriesItsException()
        {
            STAInvoker invoker = null;
            int creatorThread = 0;
            var ready = new ManualResetEventSlim();
            Form form = null;
            var ui = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                invoker = new STAInvoker();
                creatorThread = Thread.CurrentThread.ManagedThreadId;
                form = new Form { ShowInTaskbar = false };
                form.Load += (s, e) => ready.Set();
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            try
            {
                Assert.True(ready.Wait(30000));
                Assert.True(invoker.InvokeRequired);

                STAInvoker.STACallWrapper<int, int> call = offset => Thread.CurrentThread.ManagedThreadId + offset;
                Assert.Equal(creatorThread + 1, invoker.Call(call, 1));

                STAInvoker.STACallWrapperVoid fails = () => throw new InvalidOperationException("on the STA");
                var error = Assert.Throws<InvalidOperationException>(() => invoker.Call(fails));
                Assert.Equal("on the STA", error.Message);
            }
            finally
            {
                form.BeginInvoke(new Action(form.Close));
                ui.Join(30000);
            }
        }
    }
}
