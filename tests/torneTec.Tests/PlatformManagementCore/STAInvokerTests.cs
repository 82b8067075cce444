/*
 * A dedicated STA thread installs a PumpContext, creates the STAInvoker and then runs queued calls
 * until the queue is closed. The test thread calls through the invoker, checks that the result was
 * computed on the creator's thread, and checks that an exception thrown there reaches the caller
 * with its message.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using torneTec.Common.Automation;
using Xunit;

namespace torneTec.Tests.PlatformManagementCore
{
    /// <summary>
    /// The automation invoker runs calls of other threads on the thread that created it.
    /// </summary>
    public class STAInvokerTests
    {
        // Mono's WindowsFormsSynchronizationContext marshals to the thread that first used the class in
        // the process, not to its own; this context pumps the calls on the thread that runs it.
        private sealed class PumpContext : SynchronizationContext
        {
            /// <summary>
            /// This queue hands calls from other threads to the pumping thread.
            /// </summary>
            public readonly BlockingCollection<Action> Calls = new BlockingCollection<Action>();

            /// <summary>
            /// Only Send is overridden. It blocks the caller until the pumping thread has run the
            /// delegate.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state)
            {
                using (var done = new ManualResetEventSlim())
                {
                    Calls.Add(() => { d(state); done.Set(); });
                    done.Wait();
                }
            }
        }

        [Fact]
        public void CallFromAnotherThreadRunsOnTheCreatorsThreadAndCarriesItsException()
        {
            STAInvoker invoker = null;
            int creatorThread = 0;
            var context = new PumpContext();
            var ready = new ManualResetEventSlim();
            var ui = new Thread(() =>
            {
                // The context is installed on this thread before the invoker is constructed here.
                SynchronizationContext.SetSynchronizationContext(context);
                invoker = new STAInvoker();
                creatorThread = Thread.CurrentThread.ManagedThreadId;
                // The signal comes after invoker and creatorThread are assigned, so the test
                // thread reads both only after they are set.
                ready.Set();
                // This blocks while the queue is empty and ends once CompleteAdding is called.
                foreach (var call in context.Calls.GetConsumingEnumerable())
                {
                    call();
                }
            });
            // The apartment state has to be set before Start.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            try
            {
                Assert.True(ready.Wait(30000));
                Assert.True(invoker.InvokeRequired);

                STAInvoker.STACallWrapper<int, int> call = offset => Thread.CurrentThread.ManagedThreadId + offset;
                // If the creator's thread id is 12, the call returns 12 + 1 = 13. Had it run on
                // the test thread, the result would be that thread's id plus one.
                Assert.Equal(creatorThread + 1, invoker.Call(call, 1));

                STAInvoker.STACallWrapperVoid fails = () => throw new InvalidOperationException("on the STA");
                var error = Assert.Throws<InvalidOperationException>(() => invoker.Call(fails));
                Assert.Equal("on the STA", error.Message);
            }
            finally
            {
                // Closing the queue ends the pump loop so the thread can exit. The Join waits at
                // most 30 seconds.
                context.Calls.CompleteAdding();
                ui.Join(30000);
            }
        }
    }
}
