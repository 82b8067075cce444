namespace torneTec.Common.CorePlatformManagement.ConnectionHandling.Download
{
    /// <summary>The licence handling of the downloads. No licence check is named by its callers, so none is made here.</summary>
    public static class LicenseHandling
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize()
        {
            IsInitialized = true;
        }
    }
}
