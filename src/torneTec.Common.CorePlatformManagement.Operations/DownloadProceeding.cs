namespace torneTec.Common.CorePlatformManagement.Operations
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Gives information about possible ways to proceed with the download of a new executable.
    /// </summary>
    [Guid("6A651009-FA61-4e9f-A87F-55D1FB7AA9A1")]
    [Serializable]
    public enum DownloadProceeding
    {
        /// <summary>
        /// Abort the download.
        /// </summary>
        Abort,

        /// <summary>
        /// Fix issues like mismatching freezings.
        /// </summary>
        FixIssues,

        /// <summary>
        /// Ignore issues and download anyway.
        /// </summary>
        IgnoreIssues
    }
}
