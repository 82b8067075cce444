using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.MessageHandling
{
    /// <summary>
    /// The states of a message adaptor: Undefined before its first platform and after its
    /// disposal, Running while it observes platforms, Initial when the last one left.
    /// </summary>
    public enum MessageAdaptorState
    {
        Undefined,
        Initial,
        Running
    }

    public class AdaptorStateEventArgs : EventArgs
    {
        public AdaptorStateEventArgs(MessageAdaptorState oldState, MessageAdaptorState newState)
        {
            OldState = oldState;
            NewState = newState;
        }

        public MessageAdaptorState OldState { get; }

        public MessageAdaptorState NewState { get; }
    }

    /// <summary>
    /// Collects the messages of the platforms of one family for the message dispatcher. Each
    /// subscribed platform is kept as (id, (platform info, the adaptor's own data for it)). With a
    /// polling interval above zero the platforms are polled on a task of their own while the
    /// adaptor runs, and at each collection.
    /// </summary>
    public abstract class MessageAdaptorBase : IDisposable
    {
        protected readonly List<Pair<Guid, Pair<IMessagePlatformInfo, object>>> _observedPlatforms = new List<Pair<Guid, Pair<IMessagePlatformInfo, object>>>();

        protected readonly List<Pair<Guid, Pair<IMessagePlatformInfo, object>>> _suspendedPlatforms = new List<Pair<Guid, Pair<IMessagePlatformInfo, object>>>();

        private readonly object pollLock = new object();

        private IList<IPlatformMessage> pendingMessages = new List<IPlatformMessage>();

        private IList<object> pendingErrors = new List<object>();

        private CancellationTokenSource pollCancellation;

        private Task pollTask;

        protected MessageAdaptorBase()
        {
            Configuration = new MessageAdaptorConfiguration((name, value) => name != "PollingInterval" || (int)value > 0);
        }

        public abstract PlatformFamily Family { get; }

        public string Name { get; protected set; }

        public IMessageAdaptorConfiguration Configuration { get; }

        public MessageAdaptorState State { get; private set; }

        public event EventHandler<AdaptorStateEventArgs> StateChanged;

        /// <summary>
        /// Polls the platforms and moves the messages collected since the last call into the buffer.
        /// </summary>
        public virtual void CollectMessages(ref IList<IPlatformMessage> messageBuffer)
        {
            Poll();
            lock (pollLock)
            {
                foreach (var message in pendingMessages)
                {
                    messageBuffer.Add(message);
                }
                pendingMessages = new List<IPlatformMessage>();
            }
        }

        public virtual void Dispose()
        {
            StopPolling();
            SetState(MessageAdaptorState.Undefined);
        }

        /// <summary>
        /// Subscribes the platform, or gives the id it has where an equal platform is subscribed.
        /// </summary>
        internal Guid SubscribePlatform(IMessagePlatformInfo info, out bool alreadySubscribed)
        {
            var comparer = new PlatformInfoComparer();
            var known = GetSubscribedPlatforms(true).FirstOrDefault(x => comparer.Equals(x.Item2.Item1, info));
            alreadySubscribed = known != null;
            if (alreadySubscribed)
            {
                return known.Item1;
            }
            var entry = new Pair<Guid, Pair<IMessagePlatformInfo, object>>(Guid.NewGuid(), new Pair<IMessagePlatformInfo, object>(info, SubscribePlatformInternal(info)));
            lock (_observedPlatforms)
            {
                _observedPlatforms.Add(entry);
            }
            if (State != MessageAdaptorState.Running)
            {
                SetState(MessageAdaptorState.Running);
                StartPolling();
            }
            return entry.Item1;
        }

        /// <summary>
        /// Unsubscribes the platform; false where the adaptor does not hold it.
        /// </summary>
        internal bool UnsubscribePlatform(Guid platformId)
        {
            var entry = GetSubscribedPlatforms(true).FirstOrDefault(x => x.Item1 == platformId);
            if (entry == null)
            {
                return false;
            }
            WaitUntilPollingIsFinished(Timeout.Infinite);
            UnsubscribePlatformInternal(entry.Item2.Item2);
            lock (_observedPlatforms)
            {
                _observedPlatforms.Remove(entry);
            }
            lock (_suspendedPlatforms)
            {
                _suspendedPlatforms.Remove(entry);
            }
            if (!GetSubscribedPlatforms(true).Any())
            {
                StopPolling();
                SetState(MessageAdaptorState.Initial);
            }
            return true;
        }

        /// <summary>
        /// The errors collected since the last call.
        /// </summary>
        internal IList<object> TakeErrors()
        {
            lock (pollLock)
            {
                var errors = pendingErrors;
                pendingErrors = new List<object>();
                return errors;
            }
        }

        protected abstract void CollectPlatformMessages(ref IList<IPlatformMessage> messageBuffer, ref IList<object> errorBuffer);

        protected abstract void CollectPlatformMessages(ref IList<IPlatformMessage> messageBuffer, ref IList<object> errorBuffer, Guid platformId, params object[] additionalInformation);

        /// <summary>
        /// Starts observing the platform; the result is the adaptor's data for it.
        /// </summary>
        protected abstract object SubscribePlatformInternal(IMessagePlatformInfo info);

        protected abstract void UnsubscribePlatformInternal(object specificPlatformInfo);

        protected virtual bool SuspendPlatformInternal(Pair<Guid, Pair<IMessagePlatformInfo, object>> platform)
        {
            return true;
        }

        protected virtual bool ResumePlatformInternal(Pair<Guid, Pair<IMessagePlatformInfo, object>> platform)
        {
            return true;
        }

        /// <summary>
        /// Called once the polling task has ended.
        /// </summary>
        protected virtual void CleanUpTimer(Task timerTask)
        {
        }

        /// <summary>
        /// The observed platforms, with the suspended ones where asked.
        /// </summary>
        protected IEnumerable<Pair<Guid, Pair<IMessagePlatformInfo, object>>> GetSubscribedPlatforms(bool includeSuspended = false)
        {
            var result = new List<Pair<Guid, Pair<IMessagePlatformInfo, object>>>();
            lock (_observedPlatforms)
            {
                result.AddRange(_observedPlatforms);
            }
            if (includeSuspended)
            {
                result.AddRange(GetSuspendedPlatforms());
            }
            return result;
        }

        protected IEnumerable<Pair<Guid, Pair<IMessagePlatformInfo, object>>> GetSuspendedPlatforms()
        {
            lock (_suspendedPlatforms)
            {
                return new List<Pair<Guid, Pair<IMessagePlatformInfo, object>>>(_suspendedPlatforms);
            }
        }

        /// <summary>
        /// Waits at most the milliseconds for a running poll to end; false where it did not.
        /// </summary>
        protected bool WaitUntilPollingIsFinished(int millisecondsTimeout)
        {
            if (!Monitor.TryEnter(pollLock, millisecondsTimeout))
            {
                return false;
            }
            Monitor.Exit(pollLock);
            return true;
        }

        private void Poll()
        {
            lock (pollLock)
            {
                try
                {
                    CollectPlatformMessages(ref pendingMessages, ref pendingErrors);
                }
                catch (Exception ex)
                {
                    pendingErrors.Add(ex.Message);
                }
            }
        }

        private void StartPolling()
        {
            int interval = Configuration.PollingInterval;
            if (interval <= 0 || pollTask != null)
            {
                return;
            }
            pollCancellation = new CancellationTokenSource();
            var token = pollCancellation.Token;
            pollTask = Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    Poll();
                    try
                    {
                        await Task.Delay(interval, token).ConfigureAwait(false);
                    }
                    catch (TaskCanceledException)
                    {
                    }
                }
            });
        }

        private void StopPolling()
        {
            var task = pollTask;
            if (task == null)
            {
                return;
            }
            pollCancellation.Cancel();
            task.Wait();
            pollTask = null;
            pollCancellation.Dispose();
            pollCancellation = null;
            CleanUpTimer(task);
        }

        private void SetState(MessageAdaptorState newState)
        {
            var oldState = State;
            if (oldState != newState)
            {
                State = newState;
                StateChanged?.Invoke(this, new AdaptorStateEventArgs(oldState, newState));
            }
        }
    }
}
