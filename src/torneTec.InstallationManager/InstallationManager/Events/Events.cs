/*
 * Declares Prism pub/sub event types for the event aggregator; each generic argument is the
 * payload, such as a restriction list, a busy flag, or cancellable closing arguments.
 */
using System.Collections.Generic;
using Prism.Events;
using System.ComponentModel;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.Events
{
    public class StatusBarRelevantSelectionChanged : PubSubEvent<object>
    {
    }

    public class TriggerCollectRestrictionsEvent : PubSubEvent<object>
    {
    }

    public class CollectRestrictionsEvent : PubSubEvent<IList<RestrictionItem>>
    {
    }

    public class LongRunningTaskEvent : PubSubEvent<bool>
    {
    }

    public class MainWindowClosingEvent : PubSubEvent<CancelEventArgs>
    {
    }
}
