namespace torneTec.Common.CorePlatformManagement.Operations
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Contains possible download states.
    /// </summary>
    [Guid("6DD699DF-E14F-438d-8376-5AE09BDFF8B9")]
    [Serializable]
    public enum DownloadStatus
    {
        /// <summary>
        /// The download is still running.
        /// </summary>
        DownloadRunning,

        /// <summary>
        /// The download is finished.
        /// </summary>
        DownloadFinished,

        /// <summary>
        /// The download failed.
        /// </summary>
        DownloadFailed
    }
}
