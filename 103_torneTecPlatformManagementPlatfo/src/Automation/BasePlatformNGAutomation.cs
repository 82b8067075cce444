using System;
using System.Runtime.InteropServices;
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
    public abstract partial class BasePlatformNGAutomation : DisposableClass
    {
        private readonly IPlatformObject platform;

        protected BasePlatformNGAutomation(IPlatformObject platform)
        {
            this.platform = platform;
        }

        /// <summary>The platform behind the facade; null once it is disposed.</summary>
        public IPlatformObject OwnerPlatform => platform is BasePlatform basePlatform ? basePlatform.OwnerPlatform : platform;

        public string DisplayName => OwnerPlatform?.PoDisplayName;

        public string UniqueName => OwnerPlatform?.PoName;

        public string PoName => OwnerPlatform?.PoName;

        public PlatformType Type => platform.ProvidedPlatformType;

        /// <summary>A platform that is there may be assigned (to an experiment).</summary>
        public bool IsAssignable => OwnerPlatform != null;

        public torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper MessageWrapper => (OwnerPlatform as BasePlatform)?.MessageWrapper;

        public virtual void ClearCompleteFlash()
        {
            throw new NotSupportedException("The platform " + UniqueName + " has no flash memory.");
        }

        public virtual void LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            throw new NotSupportedException("The platform " + UniqueName + " has no flash memory.");
        }

        public virtual void StopRTP()
        {
            throw new NotSupportedException("The platform " + UniqueName + " runs no real-time processor.");
        }

        /// <summary>
        /// Throws a COMException for automation clients where the platform is gone.
        /// </summary>
        /// <summary>Loads the application onto the platform (and starts it).</summary>
        public virtual void LoadRealtimeApplication(string applicationFullPath)
        {
            LoadApplication(applicationFullPath, LoadOption.DownloadIfChanged | LoadOption.LoadAndStart);
        }

        /// <summary>Loads the application with the options; a failed load throws.</summary>
        protected virtual void LoadApplication(string applicationFullPath, LoadOption options)
        {
            ThrowIfNotAccessible();
            if (((IRTApplicationSupportingPlatform)OwnerPlatform).LoadRTApplication(applicationFullPath, options) == null)
            {
                throw new COMException("The application " + applicationFullPath + " could not be loaded to the platform " + UniqueName + ".");
            }
        }

        protected void ThrowIfNotAccessible()
        {
            if (Disposed || OwnerPlatform == null)
            {
                throw new COMException("The platform is not accessible any more.");
            }
        }

        protected bool IsValidEnumValue(Type enumType, object value) => Enum.IsDefined(enumType, value);
    }
}
