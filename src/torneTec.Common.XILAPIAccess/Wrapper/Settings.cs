namespace torneTec.Common.XILAPIAccess.Wrapper
{
    using System;

    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// This class contains some settings parameters used in the XIL API.
    /// E.g. the readermessage appendNameSpace will be set in measurement off mode.
    /// </summary>
    /// <seealso cref="MarshalByRefObject" />
    /// <seealso cref="ISettings" />
    internal class Settings : MarshalByRefObject, ISettings
    {
        private Func<bool> enableSynchronizationFunction;

        /// <inheritdoc />
        public bool EnableSynchronization
        {
            get
            {
                // While no function has been set, synchronization is on by default.
                if (this.enableSynchronizationFunction == null)
                {
                    return true;
                }

                // The function is called on every read, so the result can change between reads.
                return this.enableSynchronizationFunction.Invoke();
            }
        }

        /// <summary>
        /// Set the function witch is called when <see cref="EnableSynchronization"/> is called.
        /// </summary>
        /// <param name="enableSynchronization">The function.</param>
        public void SetEnableSynchronizationFunction(Func<bool> enableSynchronization)
        {
            this.enableSynchronizationFunction = enableSynchronization;
        }
    }
}
