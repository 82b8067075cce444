using System.Threading;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.Bootstrapper.InternalBSFunctions
{
    /// <summary>
    /// Waits for another Windows Installer operation (the installer's "_MSIExecute" mutex).
    /// </summary>
    public static class MsiInProgress
    {
        public const string MsiExecuteMutex = @"Global\_MSIExecute";

        /// <summary>
        /// Polls up to <paramref name="count"/> times, <paramref name="intervalSeconds"/> apart;
        /// true when an MSI operation is still in progress at the end.
        /// </summary>
        public static bool PollIsNoMsiInProgress(int intervalSeconds, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Mutex mutex;
                if (!Mutex.TryOpenExisting(MsiExecuteMutex, out mutex))
                {
                    return false;
                }

                mutex.Dispose();
                Logger.Instance.LogTraceMessage("An MSI operation is in progress, waiting...");
                Thread.Sleep(intervalSeconds * 1000);
            }

            return true;
        }
    }
}
