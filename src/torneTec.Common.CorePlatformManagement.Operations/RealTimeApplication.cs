/*
 * Routes each real-time application operation (download, start, stop, unload, state callbacks,
 * information, flash handling) to a static delegate that the host installs through the nested
 * Setter class. The public methods add no logic of their own. Each one fetches its slot through
 * Call, invokes it with the arguments unchanged and returns whatever the delegate returns; Call
 * throws NotSupportedException while the slot is empty. Setter's properties are write-only, and
 * all except DownloadWithTransactionFunctor go through Set, which refuses to replace a filled
 * slot. So delegates must be installed before the matching methods are called, and each static
 * slot is shared by all callers.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using System;
using System.Collections.Generic;

namespace torneTec.Common.CorePlatformManagement.Operations
{
    /// <summary>
    /// Static entry point for the real-time applications of a platform handle (download, start, stop,
    /// unload, flash); every method forwards to a delegate set once through Setter, as Platform's do.
    /// An application is known by its id, its parts (one per processing unit) by theirs.
    /// </summary>
    public static class RealTimeApplication
    {
        /// <summary>
        /// The state passed, together with an id, to the callbacks registered through the Register
        /// methods; which transitions are reported is decided by the installed delegates.
        /// </summary>
        public enum ApplicationState { Unloaded, Stopped, Running }

        /// <summary>
        /// Holds one internal field per operation. The public properties have setters only, so code
        /// outside this assembly can install a delegate but cannot read or invoke it; the
        /// forwarding methods below read the fields.
        /// </summary>
        public static class Setter
        {
            internal static Func<IDisposable, string, IResult> f_Download;
            internal static Func<IDisposable, string, Action<int>, IResult> f_DownloadWithProgess;
            internal static Func<ISteerer, IDisposable, string, Pair<IResult, ulong>> f_DownloadWithTransaction;
            /// <summary>
            /// Two slots of the same shape, each taking an application id and returning part ids:
            /// one for loaded applications, one for flashed ones.
            /// </summary>
            internal static Func<IDisposable, ulong, IEnumerable<ulong>> f_GetApplicationPartIds, f_GetFlashedApplicationParts;
            /// <summary>
            /// The parameterless lists used by the overloads that take only the handle: every part
            /// id, every application id, every flashed part and every flashed application id.
            /// </summary>
            internal static Func<IDisposable, IEnumerable<ulong>> f_GetAllApplicationPartIds, f_GetApplicationIds, f_GetAllFlashedApplicationParts, f_GetFlashedApplicationIds;
            /// <summary>
            /// All operations that take one id and return an IResult share this shape; whether the
            /// id is an application id or a part id depends on the method that reads the slot.
            /// </summary>
            internal static Func<IDisposable, ulong, IResult> f_StartApplicationPart, f_StartApplication, f_StopApplicationPart, f_StopApplication, f_UnloadApplicationPart, f_UnloadApplication,
                f_LoadApplicationFromFlash, f_RemoveApplicationFromFlash, f_ActivateFlashApplication, f_DeactivateFlashApplication;
            /// <summary>
            /// Register and unregister are separate slots, for applications and for parts, so
            /// unregistering throws NotSupportedException unless its own functor was installed as
            /// well.
            /// </summary>
            internal static Action<IDisposable, Action<ulong, ApplicationState>> f_RegisterOnApplicationStateChanged, f_UnregisterOnApplicationStateChanged, f_RegisterOnApplicationPartStateChanged, f_UnregisterOnApplicationPartStateChanged;
            internal static Func<IDisposable, ulong, IDictionary<string, object>> f_GetApplicationPartInformation, f_GetApplicationInformation, f_GetFlashedApplicationInformation, f_GetFlashedApplicationPartInformation;
            /// <summary>
            /// Return a nullable id; the forwarding methods pass a null result through unchanged.
            /// </summary>
            internal static Func<IDisposable, ulong?> f_GetLoadedApplication, f_GetLoadedFlashApplication;
            internal static Func<IDisposable, IResult> f_ClearFlash;

            /// <summary>
            /// Writes through ref straight into the static field. If the slot is already filled, a
            /// second assignment throws InvalidOperationException. Assigning null to an empty slot
            /// leaves it empty without error, so it can still be set later.
            /// </summary>
            private static void Set<T>(ref T slot, T value) where T : class
            {
                if (slot != null)
                {
                    throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                }
                slot = value;
            }

            /// <summary>
            /// Each property below stores its value via Set, so it can be assigned once; assigning
            /// again, even the same delegate, throws.
            /// </summary>
            public static Func<IDisposable, string, IResult> DownloadFunctor { set { Set(ref f_Download, value); } }
            public static Func<IDisposable, string, Action<int>, IResult> DownloadWithProgessFunctor { set { Set(ref f_DownloadWithProgess, value); } }
            /// <summary>The host's download within its transaction; may be set again (it replaces the one before).</summary>
            public static Func<ISteerer, IDisposable, string, Pair<IResult, ulong>> DownloadWithTransactionFunctor { set { f_DownloadWithTransaction = value; } }
            public static Func<IDisposable, ulong, IEnumerable<ulong>> GetApplicationPartIdsFunctor { set { Set(ref f_GetApplicationPartIds, value); } }
            public static Func<IDisposable, IEnumerable<ulong>> GetAllApplicationPartIdsFunctor { set { Set(ref f_GetAllApplicationPartIds, value); } }
            public static Func<IDisposable, IEnumerable<ulong>> GetApplicationIdsFunctor { set { Set(ref f_GetApplicationIds, value); } }
            public static Func<IDisposable, ulong, IResult> StartApplicationPartFunctor { set { Set(ref f_StartApplicationPart, value); } }
            public static Func<IDisposable, ulong, IResult> StartApplicationFunctor { set { Set(ref f_StartApplication, value); } }
            public static Func<IDisposable, ulong, IResult> StopApplicationPartFunctor { set { Set(ref f_StopApplicationPart, value); } }
            public static Func<IDisposable, ulong, IResult> StopApplicationFunctor { set { Set(ref f_StopApplication, value); } }
            public static Func<IDisposable, ulong, IResult> UnloadApplicationPartFunctor { set { Set(ref f_UnloadApplicationPart, value); } }
            public static Func<IDisposable, ulong, IResult> UnloadApplicationFunctor { set { Set(ref f_UnloadApplication, value); } }
            public static Action<IDisposable, Action<ulong, ApplicationState>> RegisterOnApplicationStateChangedFunctor { set { Set(ref f_RegisterOnApplicationStateChanged, value); } }
            public static Action<IDisposable, Action<ulong, ApplicationState>> UnRegisterOnApplicationStateChangedFunctor { set { Set(ref f_UnregisterOnApplicationStateChanged, value); } }
            public static Action<IDisposable, Action<ulong, ApplicationState>> RegisterOnApplicationPartStateChangedFunctor { set { Set(ref f_RegisterOnApplicationPartStateChanged, value); } }
            public static Action<IDisposable, Action<ulong, ApplicationState>> UnRegisterOnApplicationPartStateChangedFunctor { set { Set(ref f_UnregisterOnApplicationPartStateChanged, value); } }
            public static Func<IDisposable, ulong, IDictionary<string, object>> GetApplicationPartInformationFunctor { set { Set(ref f_GetApplicationPartInformation, value); } }
            public static Func<IDisposable, ulong, IDictionary<string, object>> GetApplicationInformationFunctor { set { Set(ref f_GetApplicationInformation, value); } }
            /// <summary>
            /// Though it lacks the Functor suffix, this is a write-only setter like the others: it
            /// fills f_GetLoadedApplication through Set.
            /// </summary>
            public static Func<IDisposable, ulong?> GetLoadedApplication { set { Set(ref f_GetLoadedApplication, value); } }
            public static Func<IDisposable, ulong, IResult> LoadApplicationFromFlashFunctor { set { Set(ref f_LoadApplicationFromFlash, value); } }
            public static Func<IDisposable, ulong, IResult> RemoveApplicationFromFlashFunctor { set { Set(ref f_RemoveApplicationFromFlash, value); } }
            public static Func<IDisposable, ulong, IEnumerable<ulong>> GetFlashedApplicationPartsFunctor { set { Set(ref f_GetFlashedApplicationParts, value); } }
            public static Func<IDisposable, IEnumerable<ulong>> GetAllFlashedApplicationPartsFunctor { set { Set(ref f_GetAllFlashedApplicationParts, value); } }
            public static Func<IDisposable, IEnumerable<ulong>> GetFlashedApplicationIdsFunctor { set { Set(ref f_GetFlashedApplicationIds, value); } }
            public static Func<IDisposable, ulong, IDictionary<string, object>> GetFlashedApplicationInformationFunctor { set { Set(ref f_GetFlashedApplicationInformation, value); } }
            public static Func<IDisposable, ulong, IDictionary<string, object>> GetFlashedApplicationPartInformationFunctor { set { Set(ref f_GetFlashedApplicationPartInformation, value); } }
            public static Func<IDisposable, ulong?> GetLoadedFlashApplication { set { Set(ref f_GetLoadedFlashApplication, value); } }
            public static Func<IDisposable, ulong, IResult> ActivateFlashApplicationFunctor { set { Set(ref f_ActivateFlashApplication, value); } }
            /// <summary>
            /// Fills f_DeactivateFlashApplication, the slot that DeactivateFlashApplication reads.
            /// </summary>
            public static Func<IDisposable, ulong, IResult> DectivateFlashApplicationFunctor { set { Set(ref f_DeactivateFlashApplication, value); } }
            public static Func<IDisposable, IResult> ClearFlashFunctor { set { Set(ref f_ClearFlash, value); } }
        }

        /// <summary>
        /// Hands the delegate back for the caller to invoke in the same expression. A null slot
        /// throws NotSupportedException before invocation, so an uninstalled operation fails with
        /// that rather than a NullReferenceException. The class constraint allows the
        /// null-coalescing check for any delegate type.
        /// </summary>
        private static T Call<T>(T functor) where T : class
        {
            return functor ?? throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
        }

        /// <summary>Loads the application (an .sdf, or the .rta of one processing unit) to the platform's RAM.</summary>
        public static IResult Download(IDisposable platformHandle, string applicationFile) => Call(Setter.f_Download)(platformHandle, applicationFile);

        /// <summary>
        /// The progress callback is handed to the delegate as it is; when and with what integers it
        /// is called depends on the installed delegate, which uses a slot separate from the plain
        /// Download.
        /// </summary>
        public static IResult Download(IDisposable platformHandle, string applicationFile, Action<int> progress) => Call(Setter.f_DownloadWithProgess)(platformHandle, applicationFile, progress);

        /// <summary>Downloads through the host's transaction; gives the result and the application's id.</summary>
        public static Pair<IResult, ulong> DownloadWithTransaction(ISteerer steerer, IDisposable platformHandle, string applicationFile) => Call(Setter.f_DownloadWithTransaction)(steerer, platformHandle, applicationFile);

        /// <summary>
        /// Returns the delegate's enumerable directly, without copying, so whatever deferred
        /// behavior it has reaches the caller.
        /// </summary>
        public static IEnumerable<ulong> GetApplicationIds(IDisposable platformHandle) => Call(Setter.f_GetApplicationIds)(platformHandle);

        /// <summary>
        /// With an application id this reads f_GetApplicationPartIds, while the overload without
        /// one reads f_GetAllApplicationPartIds, so both slots must be installed for both overloads
        /// to work.
        /// </summary>
        public static IEnumerable<ulong> GetApplicationPartIds(IDisposable platformHandle, ulong applicationId) => Call(Setter.f_GetApplicationPartIds)(platformHandle, applicationId);

        public static IEnumerable<ulong> GetApplicationPartIds(IDisposable platformHandle) => Call(Setter.f_GetAllApplicationPartIds)(platformHandle);

        /// <summary>
        /// Application-level and part-level start, stop and unload each read their own slot;
        /// installing StartApplicationFunctor does not enable StartApplicationPart, and so on.
        /// </summary>
        public static IResult StartApplication(IDisposable platformHandle, ulong applicationId) => Call(Setter.f_StartApplication)(platformHandle, applicationId);

        public static IResult StartApplicationPart(IDisposable platformHandle, ulong partId) => Call(Setter.f_StartApplicationPart)(platformHandle, partId);

        public static IResult StopApplication(IDisposable platformHandle, ulong applicationId) => Call(Setter.f_StopApplication)(platformHandle, applicationId);

        public static IResult StopApplicationPart(IDisposable platformHandle, ulong partId) => Call(Setter.f_StopApplicationPart)(platformHandle, partId);

        public static IResult UnloadApplication(IDisposable platformHandle, ulong applicationId) => Call(Setter.f_UnloadApplication)(platformHandle, applicationId);

        public static IResult UnloadApplicationPart(IDisposable platformHandle, ulong partId) => Call(Setter.f_UnloadApplicationPart)(platformHandle, partId);

        /// <summary>
        /// The same callback object is forwarded to register and unregister; whether unregistering
        /// matches it is up to the installed delegates.
        /// </summary>
        public static void RegisterOnApplicationStateChanged(IDisposable platformHandle, Action<ulong, ApplicationState> onChanged) => Call(Setter.f_RegisterOnApplicationStateChanged)(platformHandle, onChanged);

        public static void UnregisterOnApplicationStateChanged(IDisposable platformHandle, Action<ulong, ApplicationState> onChanged) => Call(Setter.f_UnregisterOnApplicationStateChanged)(platformHandle, onChanged);

        /// <summary>
        /// Part-level registration uses its own pair of slots, independent of the application-level
        /// pair above.
        /// </summary>
        public static void RegisterOnApplicationPartStateChanged(IDisposable platformHandle, Action<ulong, ApplicationState> onChanged) => Call(Setter.f_RegisterOnApplicationPartStateChanged)(platformHandle, onChanged);

        public static void UnregisterOnApplicationPartStateChanged(IDisposable platformHandle, Action<ulong, ApplicationState> onChanged) => Call(Setter.f_UnregisterOnApplicationPartStateChanged)(platformHandle, onChanged);

        /// <summary>
        /// The information dictionaries come straight from the delegate; their keys are not defined
        /// in this class.
        /// </summary>
        public static IDictionary<string, object> GetApplicationInformation(IDisposable platformHandle, ulong applicationId) => Call(Setter.f_GetApplicationInformation)(platformHandle, applicationId);

        public static IDictionary<string, object> GetApplicationPartInformation(IDisposable platformHandle, ulong partId) => Call(Setter.f_GetApplicationPartInformation)(platformHandle, partId);

        /// <summary>The id of the application loaded in RAM, or null.</summary>
        public static ulong? GetLoadedApplication(IDisposable platformHandle) => Call(Setter.f_GetLoadedApplication)(platformHandle);

        public static IResult LoadApplicationFromFlash(IDisposable platformHandle, ulong applicationId) => Call(Setter.f_LoadApplicationFromFlash)(platformHandle, applicationId);

        public static IResult RemoveApplicationFromFlash(IDisposable platformHandle, ulong applicationId) => Call(Setter.f_RemoveApplicationFromFlash)(platformHandle, applicationId);

        public static IEnumerable<ulong> GetFlashedApplicationIds(IDisposable platformHandle) => Call(Setter.f_GetFlashedApplicationIds)(platformHandle);

        /// <summary>
        /// As with the part ids of loaded applications, the id-taking and the parameterless
        /// overload read two different slots.
        /// </summary>
        public static IEnumerable<ulong> GetFlashedApplicationParts(IDisposable platformHandle, ulong applicationId) => Call(Setter.f_GetFlashedApplicationParts)(platformHandle, applicationId);

        public static IEnumerable<ulong> GetFlashedApplicationParts(IDisposable platformHandle) => Call(Setter.f_GetAllFlashedApplicationParts)(platformHandle);

        public static IDictionary<string, object> GetFlashedApplicationInformation(IDisposable platformHandle, ulong applicationId) => Call(Setter.f_GetFlashedApplicationInformation)(platformHandle, applicationId);

        public static IDictionary<string, object> GetFlashedApplicationPartInformation(IDisposable platformHandle, ulong partId) => Call(Setter.f_GetFlashedApplicationPartInformation)(platformHandle, partId);

        /// <summary>The id of the application in flash, or null.</summary>
        public static ulong? GetLoadedFlashApplication(IDisposable platformHandle) => Call(Setter.f_GetLoadedFlashApplication)(platformHandle);

        /// <summary>
        /// Activate and deactivate each take the application id and use separate slots.
        /// </summary>
        public static IResult ActivateFlashApplication(IDisposable platformHandle, ulong applicationId) => Call(Setter.f_ActivateFlashApplication)(platformHandle, applicationId);

        public static IResult DeactivateFlashApplication(IDisposable platformHandle, ulong applicationId) => Call(Setter.f_DeactivateFlashApplication)(platformHandle, applicationId);

        public static IResult ClearFlash(IDisposable platformHandle) => Call(Setter.f_ClearFlash)(platformHandle);
    }
}
