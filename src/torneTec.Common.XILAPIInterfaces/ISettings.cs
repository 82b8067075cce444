using System;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Implements the API logic.
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// Return whether the sync api call functions are executed within the lock or not.
        /// </summary>
        bool EnableSynchronization { get; }

        /// <summary>
        /// Updates the "enable synchronization" function.
        /// </summary>
        void SetEnableSynchronizationFunction(Func<bool> enableSynchronization);
    }
