using CommonServiceLocator;

namespace torneTec.InstallationManager.Core.Utils
{
    /// <summary>
    /// Singleton class providing access to the <see cref="ILaunchBackgroundOperation"/> instance.
    /// </summary>
    internal static class BackgroundOperationLauncher
    {
        private static ILaunchBackgroundOperation instance;

        /// <summary>
        /// Gets the (single) instance of the <see cref="ILaunchBackgroundOperation"/> interface.
        /// </summary>
        internal static ILaunchBackgroundOperation Instance
        {
            get
            {
                // Resolved from the service locator on first read and cached for later reads.
                // ServiceLocator.Current must be set before that first read.
                if (instance == null)
                    instance = (ILaunchBackgroundOperation)ServiceLocator.Current.GetInstance(typeof(ILaunchBackgroundOperation));
                return instance;
            }
        }
    }
}
