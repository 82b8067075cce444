/*
 * Declares the dispatch-only source interface through which COM clients receive the platform
 * management events. Each event is one method with a fixed DispId from 1 to 14. The platform
 * events pass the platform as an untyped object, and the refresh and search events pass nothing.
 */
namespace torneTec.PlatformManagement.Automation.COMEvents
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The COM source interface of the platform management root: one method an event.
    /// </summary>
    [ComVisible(true), Guid("4d0ab2f0-5b56-4f57-9a4f-3c2b8e8d6a11"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmPlatformManagementEvents
    {
        /// <summary>
        /// Late-bound clients dispatch by these DispIds, so renumbering one sends its calls to
        /// another method.
        /// </summary>
        [DispId(1)]
        void InterfaceConnectionRefreshed();

        [DispId(2)]
        void InterfaceConnectionRefreshing();

        [DispId(3)]
        void PlatformAdded(object Platform);

        [DispId(4)]
        void PlatformConnected(object Platform);

        [DispId(5)]
        void PlatformDisconnected(object Platform);

        [DispId(6)]
        void PlatformPlugged(object Platform);

        [DispId(7)]
        void PlatformRemoving(object Platform);

        [DispId(8)]
        void PlatformSearchFinished();

        [DispId(9)]
        void PlatformUnplugged(object Platform);

        [DispId(10)]
        void RealTimeApplicationLoaded(object Platform);

        [DispId(11)]
        void RealTimeApplicationPaused(object Platform);

        [DispId(12)]
        void RealTimeApplicationStarted(object Platform);

        [DispId(13)]
        void RealTimeApplicationStopped(object Platform);

        [DispId(14)]
        void RealTimeApplicationUnloaded(object Platform);
    }
}
