using System;
using System.Runtime.InteropServices;
using torneTec.Common.MessageHandler;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.Properties;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// A base for an automation object that interacts with a XIL API implementation
    /// </summary>
    public abstract class BaseXILAPIAutomation : DisposableClass, IPlatformFacadeBase
    {
        #region Members

        /// <summary>
        /// Cleared on dispose; after that every owner check reports the platform as disposed and
        /// not accessible.
        /// </summary>
        private IPlatformObject ownerPlatform;

        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseXILAPIAutomation"/> class.
        /// </summary>
        /// <param name="platform">The platform object this automation object belongs to.</param>
        public BaseXILAPIAutomation(IPlatformObject platform)
        {
            this.ownerPlatform = platform;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the owner platform this object belongs to.
        /// </summary>
        /// <value>The owner platform.</value>
        public IPlatformObject OwnerPlatform
        {
            get { return this.ownerPlatform; }
        }

        /// <summary>
        /// Gets the XIL API platform object this automation object belongs to.
        /// </summary>
        /// <value>The XIL API platform object this automation  object belongs to.</value>
        public XILAPIPlatform XILAPIPlatform
        {
            get
            {
                // Yields null when the owner is a different platform type, and callers that
                // dereference it then throw.
                return this.ownerPlatform as XILAPIPlatform;
            }
        }
        #endregion
        #region Protected members
        /// <summary>
        /// Releases unmanaged resources.
        /// </summary>
        /// <param name="disposing">Indicates whether resources have to be released.</param>
        protected override void Dispose(bool disposing)
        {
            // The disposed check keeps a second dispose from repeating the cleanup; the base call
            // still runs every time.
            if (disposing && (!Disposed))
            {
                this.ownerPlatform = null;
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Gets the error message string of the specified message content.
        /// </summary>
        /// <param name="msg">The torneTec message object containing the error information.</param>
        /// <returns>The localized error message.</returns>
        protected string GetError(IMessage msg)
        {
            return TLSMessageWrapper.GetError(msg);
        }
        /// <summary>
        /// Determines whether the owner platform is accessible or not.
        /// </summary>
        /// <returns><b>True</b> if the platform platform accessible; otherwise, <b>false</b>.</returns>
        protected bool IsOwnerPlatformAccessible()
        {
            bool result = false;

            // Only owners of this type count as accessible; any other platform type, or a cleared
            // owner, is treated as not accessible.
            APIBasedPlatformNG platform = this.ownerPlatform as APIBasedPlatformNG;
            if ((platform != null) && (!platform.Disposed))
                result = true;

            return result;
        }
        /// <summary>
        /// Determines whether the owner platform is disposed or not.
        /// </summary>
        /// <returns><b>True</b> if the platform platform disposed; otherwise, <b>false</b>.</returns>
        protected bool IsOwnerPlatformDisposed()
        {
            // Starts as disposed so that a null owner, or one of another type, is reported as
            // disposed rather than as live.
            bool result = true;

            APIBasedPlatformNG platform = this.ownerPlatform as APIBasedPlatformNG;
            if (platform != null)
                result = platform.Disposed;

            return result;
        }
        /// <summary>
        /// Checks if the own platform is disposed.
        /// </summary>
        protected void ThrowIfDisposed()
        {
            // The error is raised as a COM exception so automation clients receive it as a failed
            // call with the resource message.
            if (IsOwnerPlatformDisposed())
                throw new COMException(Resources.ThrowIfDisposed_This_operation_isn_t_executable_the_platform_is_invalid);
        }

        /// <summary>
        /// Checks if the own platform is accessible.
        /// </summary>
        /// <param name="ex">The exception to throw, if the platform is not accessible.</param>
        protected void ThrowIfNotAccessible(Exception ex)
        {
            // The caller-supplied exception is thrown as is, so its stack trace begins here.
            if (!IsOwnerPlatformAccessible())
                throw ex;
        }
        /// <summary>
        /// Checks if the own platform is accessible.
        /// </summary>
        protected void ThrowIfNotAccessible()
        {
            ThrowIfNotAccessible(new COMException(Resources.ThrowIfNotAccessible_This_operation_isn_t_executable_due_to_the_platform_state));
        }
        #endregion
    }
}
