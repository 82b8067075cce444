/*
 * Receives COM events for one subscriber and hands each one to a .NET delegate. Every event method
 * has a matching public delegate field. A method whose field is null does nothing, so a sink set
 * up for one event lets the other thirteen calls pass silently.
 */
namespace torneTec.PlatformManagement.Automation
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The sink that the event provider advises on the connection point for one subscriber: it
    /// calls the subscriber's delegate for the one event it was made for.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IPmPlatformManagementEvents_SinkHelper : COMEvents.IPmPlatformManagementEvents
    {
        /// <summary>
        /// The sink's own methods never read or write this. It is an int of the kind
        /// IConnectionPoint.Advise returns and Unadvise takes, so the code that advises the sink
        /// can keep it here.
        /// </summary>
        public int Cookie;

        public IPmPlatformManagementEvents_InterfaceConnectionRefreshed_EventHandler InterfaceConnectionRefreshedDelegate;

        public void InterfaceConnectionRefreshed()
        {
            // ?.Invoke reads the field once, so clearing it between the null check and the call
            // cannot cause a null call.
            InterfaceConnectionRefreshedDelegate?.Invoke();
        }

        public IPmPlatformManagementEvents_InterfaceConnectionRefreshing_EventHandler InterfaceConnectionRefreshingDelegate;

        public void InterfaceConnectionRefreshing()
        {
            InterfaceConnectionRefreshingDelegate?.Invoke();
        }

        /// <summary>
        /// The platform arrives as the raw object the COM source passed, and it is forwarded
        /// unchanged without a cast.
        /// </summary>
        public IPmPlatformManagementEvents_PlatformAdded_EventHandler PlatformAddedDelegate;

        public void PlatformAdded(object Platform)
        {
            PlatformAddedDelegate?.Invoke(Platform);
        }

        public IPmPlatformManagementEvents_PlatformConnected_EventHandler PlatformConnectedDelegate;

        public void PlatformConnected(object Platform)
        {
            PlatformConnectedDelegate?.Invoke(Platform);
        }

        public IPmPlatformManagementEvents_PlatformDisconnected_EventHandler PlatformDisconnectedDelegate;

        public void PlatformDisconnected(object Platform)
        {
            PlatformDisconnectedDelegate?.Invoke(Platform);
        }

        public IPmPlatformManagementEvents_PlatformPlugged_EventHandler PlatformPluggedDelegate;

        public void PlatformPlugged(object Platform)
        {
            PlatformPluggedDelegate?.Invoke(Platform);
        }

        public IPmPlatformManagementEvents_PlatformRemoving_EventHandler PlatformRemovingDelegate;

        public void PlatformRemoving(object Platform)
        {
            PlatformRemovingDelegate?.Invoke(Platform);
        }

        /// <summary>
        /// Like the refresh events, this one has no argument, so its delegate takes none.
        /// </summary>
        public IPmPlatformManagementEvents_PlatformSearchFinished_EventHandler PlatformSearchFinishedDelegate;

        public void PlatformSearchFinished()
        {
            PlatformSearchFinishedDelegate?.Invoke();
        }

        public IPmPlatformManagementEvents_PlatformUnplugged_EventHandler PlatformUnpluggedDelegate;

        public void PlatformUnplugged(object Platform)
        {
            PlatformUnpluggedDelegate?.Invoke(Platform);
        }

        public IPmPlatformManagementEvents_RealTimeApplicationLoaded_EventHandler RealTimeApplicationLoadedDelegate;

        public void RealTimeApplicationLoaded(object Platform)
        {
            RealTimeApplicationLoadedDelegate?.Invoke(Platform);
        }

        public IPmPlatformManagementEvents_RealTimeApplicationPaused_EventHandler RealTimeApplicationPausedDelegate;

        public void RealTimeApplicationPaused(object Platform)
        {
            RealTimeApplicationPausedDelegate?.Invoke(Platform);
        }

        public IPmPlatformManagementEvents_RealTimeApplicationStarted_EventHandler RealTimeApplicationStartedDelegate;

        public void RealTimeApplicationStarted(object Platform)
        {
            RealTimeApplicationStartedDelegate?.Invoke(Platform);
        }

        public IPmPlatformManagementEvents_RealTimeApplicationStopped_EventHandler RealTimeApplicationStoppedDelegate;

        public void RealTimeApplicationStopped(object Platform)
        {
            RealTimeApplicationStoppedDelegate?.Invoke(Platform);
        }

        /// <summary>
        /// This is the last of the fourteen field and method pairs. Because the class implements
        /// the source interface, an event added there needs a method here too, or the class no
        /// longer builds.
        /// </summary>
        public IPmPlatformManagementEvents_RealTimeApplicationUnloaded_EventHandler RealTimeApplicationUnloadedDelegate;

        public void RealTimeApplicationUnloaded(object Platform)
        {
            RealTimeApplicationUnloadedDelegate?.Invoke(Platform);
        }
    }
}
