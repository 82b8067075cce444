/*
 * A COM-visible base facade through which automation clients reach a platform. It keeps the
 * platform given at construction and reads almost everything through OwnerPlatform, which for a
 * BasePlatform is that object's OwnerPlatform. Name and state properties give null or a default
 * when there is no owner. Operations first call ThrowIfNotAccessible and raise a COMException once
 * the facade is disposed or the owner is gone. Flash and stop calls throw NotSupportedException
 * when the owner lacks the needed interface, and a false or null result becomes a COMException.
 * Application loads run under an automation flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.PlatformObjects.Automation
{
    /// <summary>
    /// The base of the automation facades of the platforms: what automation clients get for a
    /// registered platform. Once the platform is disposed, the facade is no longer accessible.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class BasePlatformNGAutomation : DisposableClass, IPlatformFacadeBase
    {
        /// <summary>
        /// The platform exactly as passed in; callers normally go through OwnerPlatform instead.
        /// </summary>
        private readonly IPlatformObject platform;

        protected BasePlatformNGAutomation(IPlatformObject platform)
        {
            this.platform = platform;
        }

        /// <summary>The platform behind the facade; null once it is disposed.</summary>
        public IPlatformObject OwnerPlatform => platform is BasePlatform basePlatform ? basePlatform.OwnerPlatform : platform;

        /// <summary>
        /// Null when there is no owner.
        /// </summary>
        public string DisplayName => OwnerPlatform?.PoDisplayName;

        /// <summary>
        /// Gives the same value as PoName.
        /// </summary>
        public string UniqueName => OwnerPlatform?.PoName;

        public string PoName => OwnerPlatform?.PoName;

        /// <summary>
        /// Reads the stored platform, not OwnerPlatform, so the type stays readable after the owner
        /// is gone.
        /// </summary>
        public PlatformType Type => platform.ProvidedPlatformType;

        /// <summary>A platform that is there may be assigned (to an experiment).</summary>
        public bool IsAssignable => OwnerPlatform != null;

        /// <summary>
        /// Null unless the owner is a BasePlatform.
        /// </summary>
        public torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper MessageWrapper => (OwnerPlatform as BasePlatform)?.MessageWrapper;

        /// <summary>
        /// Connected only for a BasePlatformNG whose Plugged is true; a missing owner reports
        /// Disconnected.
        /// </summary>
        public ConnectionState ConnectionState => (OwnerPlatform as BasePlatformNG)?.Plugged == true ? ConnectionState.Connected : ConnectionState.Disconnected;

        /// <summary>
        /// Falls back to Bus when the owner is missing, lacks IPlatformInformation or returns null.
        /// </summary>
        public InterfaceConnectionType ConnectionType => (InterfaceConnectionType)((OwnerPlatform as IPlatformInformation)?.GetPlatformInformation(PlatformInformation.InterfaceConnectionType) ?? InterfaceConnectionType.Bus);

        /// <summary>
        /// Convert.ToString turns a missing value into an empty string, not null.
        /// </summary>
        public string NetClient => Convert.ToString((OwnerPlatform as IPlatformInformation)?.GetPlatformInformation(PlatformInformation.IPAddressOrHostname));

        /// <summary>The application that the platform holds, or null.</summary>
        public IPmRealTimeApplication RealTimeApplication
        {
            get
            {
                ThrowIfNotAccessible();
                // Only the first application is wrapped; a platform without one gives null. Each
                // read creates a new wrapper.
                var application = ((IRTApplicationSupportingPlatform)OwnerPlatform).RTApplications.Cast<IRealTimeApplication>().FirstOrDefault();
                return application == null ? null : new RealTimeApplicationAutomation(application);
            }
        }

        /// <summary>The I/O boards connected to the platform.</summary>
        public IPmIOPlatforms IOPlatforms
        {
            get
            {
                ThrowIfNotAccessible();
                // A platform without I/O board support gives an empty collection. Only boards
                // implementing IPmIOPlatform are included.
                return new IOPlatforms.IOPlatformCollection(((OwnerPlatform as IIOBoardSupportingPlatform)?.IOBoards ?? Enumerable.Empty<IIOBoard>()).OfType<IPmIOPlatform>());
            }
        }

        /// <summary>Clears the whole flash: its application, flight recorder and non-volatile data.</summary>
        public virtual void ClearCompleteFlash()
        {
            ThrowIfNotAccessible();
            // ClearFlash does no accessibility check of its own, so callers make it first.
            ClearFlash(FlashOption.ClearEverything);
        }

        public virtual void LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            // The flash check comes before LoadApplication's accessibility check, so a missing
            // owner also ends here, with NotSupportedException.
            if (!(OwnerPlatform is IFlashSupportingPlatform))
            {
                throw new NotSupportedException("The platform " + UniqueName + " has no flash memory.");
            }
            // The combined flags store the application in flash and start it.
            LoadApplication(ApplicationFullPath, LoadOption.LoadToFlash | LoadOption.LoadAndStart);
        }

        public virtual void StopRTP()
        {
            ThrowIfNotAccessible();
            // Only PHS platforms can stop their real-time processor.
            if (!(OwnerPlatform is PhsBasePlatformNG phsPlatform))
            {
                throw new NotSupportedException("The platform " + UniqueName + " runs no real-time processor.");
            }
            if (!phsPlatform.StopRtp())
            {
                throw new COMException("The application on the platform " + UniqueName + " could not be stopped.");
            }
        }

        /// <summary>Clears the application in the flash.</summary>
        public void ClearFlashApplicationMemory()
        {
            ThrowIfNotAccessible();
            ClearFlash(FlashOption.ClearFlash);
        }

        /// <summary>
        /// The area names are passed unchanged to the PHS platform's ClearFlash.
        /// </summary>
        public void ClearFlightRecorderMemory() => ClearFlashArea("FlightRecorder");

        public void ClearNonvolatileData() => ClearFlashArea("NonVolatileData");

        private void ClearFlash(FlashOption options)
        {
            if (!(OwnerPlatform is IFlashSupportingPlatform flashPlatform))
            {
                throw new NotSupportedException("The platform " + UniqueName + " has no flash memory.");
            }
            if (!flashPlatform.ClearFlash(options))
            {
                throw new COMException("The flash of the platform " + UniqueName + " could not be cleared.");
            }
        }

        private void ClearFlashArea(string area)
        {
            ThrowIfNotAccessible();
            // A non-PHS platform and a failed clear both raise the same COMException.
            if (!(OwnerPlatform is PhsBasePlatformNG phsPlatform) || !phsPlatform.ClearFlash(area))
            {
                throw new COMException("The " + area + " memory of the platform " + UniqueName + " could not be cleared.");
            }
        }

        /// <summary>A platform's application for automation clients.</summary>
        [ComVisible(true)]
        [ClassInterface(ClassInterfaceType.None)]
        private sealed class RealTimeApplicationAutomation : IPmRealTimeApplication
        {
            private readonly IRealTimeApplication application;

            public RealTimeApplicationAutomation(IRealTimeApplication application)
            {
                this.application = application;
            }

            public string FullPath => application.FullPath;

            public string Name => application.Name;

            /// <summary>
            /// MinValue when the application is not a PhsRealTimeApplication.
            /// </summary>
            public DateTime BuildDateTime => (application as PhsRealTimeApplication)?.BuildTime ?? DateTime.MinValue;

            /// <summary>
            /// A new collection is built with null on every read.
            /// </summary>
            public IPmProperties Properties => new HardwareNodeBasedPropertiesCollection(null);
        }

        /// <summary>
        /// Throws a COMException for automation clients where the platform is gone.
        /// </summary>
        /// <summary>Loads the application onto the platform (and starts it).</summary>
        public virtual void LoadRealtimeApplication(string applicationFullPath)
        {
            // DownloadIfChanged with LoadAndStart loads and starts the application.
            LoadApplication(applicationFullPath, LoadOption.DownloadIfChanged | LoadOption.LoadAndStart);
        }

        /// <summary>Loads the application with the options, as an automation call; a failed load throws.</summary>
        protected virtual void LoadApplication(string applicationFullPath, LoadOption options)
        {
            ThrowIfNotAccessible();
            // The flag is disposed when the using ends, so it covers only the load call.
            using (new torneTec.Common.Automation.AutomationFlag(true))
            if (((IRTApplicationSupportingPlatform)OwnerPlatform).LoadRTApplication(applicationFullPath, options) == null)
            {
                throw new COMException("The application " + applicationFullPath + " could not be loaded to the platform " + UniqueName + ".");
            }
        }

        protected void ThrowIfNotAccessible()
        {
            // A COMException is what automation clients see for a disposed facade or a missing
            // owner.
            if (Disposed || OwnerPlatform == null)
            {
                throw new COMException("The platform is not accessible any more.");
            }
        }

        /// <summary>The platforms that a transaction of the facade's platform locks: the platform itself.</summary>
        protected virtual IEnumerable<string> GetAffectedPlatforms() => new[] { OwnerPlatform.PoName };

        /// <summary>The error text that a context's message holds, or null.</summary>
        protected static string GetError(torneTec.Common.MessageHandler.IMessage contextMessage) => torneTec.PlatformManagement.Foundation.Utils.TLSMessageWrapper.GetError(contextMessage);

        /// <summary>
        /// True only for a defined member; a flags combination that is not itself defined gives
        /// false.
        /// </summary>
        protected bool IsValidEnumValue(Type enumType, object value) => Enum.IsDefined(enumType, value);
    }
}
