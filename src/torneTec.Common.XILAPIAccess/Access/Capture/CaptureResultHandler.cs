/*
 * Hands capture results from a background task to a polling consumer through a single slot guarded
 * by captureResultLock. The worker calls the fetch delegate, puts the result in the empty slot,
 * then waits on the lock until the consumer takes it or Dispose signals abort. Reading
 * CaptureResult empties the slot and pulses the worker, so fetching is paced by the reader and at
 * most one result is pending. SynchronizeVariableObserver writes values into the pending result's
 * bytes under the same lock.
 */
using System;
using System.Threading.Tasks;

using torneTec.Common.XILAPIAccess.Messages;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;

namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    using Exception = System.Exception;

    internal class CaptureResultHandler : IDisposable
    {
        private readonly Capture capture;
        private readonly FetchDataDelegate fetchDataDelegateFunction;
        private readonly MessageHandlerWrapper messageHandler;

        /// <summary>
        /// The monitor guards captureResult and abortTask and carries the pulses between the worker
        /// and its callers.
        /// </summary>
        private readonly object captureResultLock = new object();
        private bool abortTask;
        private ICaptureResult captureResult;
        private Task task;

        public CaptureResultHandler(Capture capture, FetchDataDelegate fetchDataDelegateFunction, MessageHandlerWrapper messageHandler)
        {
            this.capture = capture;
            this.fetchDataDelegateFunction = fetchDataDelegateFunction;
            this.messageHandler = messageHandler;
        }

        public ICaptureResult CaptureResult
        {
            get
            {
                // TryEnter does not block. The getter returns null both when the slot is empty and
                // when the worker holds the lock, so null means "nothing now", not "finished".
                ICaptureResult localCaptureResult = null;
                if (this.captureResult != null)
                {
                    if (System.Threading.Monitor.TryEnter(this.captureResultLock))
                    {
                        try
                        {
                            if (this.captureResult != null)
                            {
                                localCaptureResult = this.captureResult;
                                this.captureResult = null;
                            }

                            if (localCaptureResult != null)
                            {
                                if (localCaptureResult.UnexpectedErroroccurred)
                                {
                                    // After a result flagged with an unexpected error is handed
                                    // out, the worker stops once the pulse below wakes it.
                                    this.abortTask = true;
                                }
                            }

                            // The pulse wakes a worker waiting in Monitor.Wait even when nothing
                            // was taken, letting it retry storing its result or fetch the next
                            // one.
                            System.Threading.Monitor.Pulse(this.captureResultLock);
                        }
                        finally
                        {
                            System.Threading.Monitor.Exit(this.captureResultLock);
                        }
                    }
                }

                return localCaptureResult;
            }
        }

        public void Dispose()
        {
            // Setting the flag and pulsing under the lock wakes a waiting worker so it breaks out.
            // A worker still inside the fetch delegate only notices after that call returns.
            lock (this.captureResultLock)
            {
                this.abortTask = true;
                System.Threading.Monitor.Pulse(this.captureResultLock);
            }
        }

        public void SynchronizeVariableObserver(string variableName, object value, long xPosition = -1, long yPosition = -1)
        {
            lock (this.captureResultLock)
            {
                // Only a result that is still pending gets patched. Its bytes at the signal's
                // position, as found from the name and the x/y values, are overwritten with the
                // new value.
                if (this.captureResult != null && this.captureResult.Result != null)
                {
                    Model.SignalInfo signalInfo = this.capture.GetSignalInfoByVariableName(variableName, xPosition, yPosition);
                    if (signalInfo != null)
                    {
                        XILAPIInterfaces.Base.ByteCopyHelper copyHelper = new XILAPIInterfaces.Base.ByteCopyHelper(this.captureResult.Result);
                        copyHelper.CopyToResult(value, signalInfo);
                    }
                }
            }
        }

        public void StartWorker()
        {
            // A second call does nothing while a task exists, so only one worker ever runs per
            // handler.
            if (this.task == null)
            {
                this.task = new Task(this.Worker);
                this.task.Start();
            }
        }

        private void Worker()
        {
            try
            {
                if (this.capture != null)
                {
                    while (!this.abortTask)
                    {
                        ICaptureResult localCaptureResult = this.fetchDataDelegateFunction();
                        // This loop retries until the slot accepts the fetched result. Even after
                        // a successful hand-off the worker still waits once, so it does not fetch
                        // again before the consumer reads or Dispose pulses. The break leaves only
                        // this inner loop, and the outer while then sees abortTask and ends.
                        do
                        {
                            lock (this.captureResultLock)
                            {
                                if (this.captureResult == null)
                                {
                                    this.captureResult = localCaptureResult;
                                    localCaptureResult = null;
                                }

                                if (this.abortTask)
                                {
                                    break;
                                }

                                _ = System.Threading.Monitor.Wait(this.captureResultLock);
                            }
                        } while (localCaptureResult != null);
                    }

                    // The abort flag is cleared once the worker loop has finished.
                    this.abortTask = false;
                }
            }
            catch (Exception exception)
            {
                // Any exception ends the worker and is reported with the capture's name instead of
                // escaping the task.
                IDS_EXCEPTION_ON_TASK_THREAD msg = new IDS_EXCEPTION_ON_TASK_THREAD(this.capture.Name, exception.Message);
                this.messageHandler.ShowMessage(msg);
            }
        }
    }
}
