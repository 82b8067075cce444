namespace torneTec.Common.Matlab
{
    /// <summary>
    /// Which MATLAB installations a query gives.
    /// </summary>
    public enum MatlabPlatformFilter
    {
        /// <summary>Every installation found, valid or not.</summary>
        Any,

        /// <summary>The valid installations that can be integrated (64-bit, version 7.5 or later).</summary>
        IsValidAndCandidate,

        /// <summary>The valid installations that run 64-bit applications.</summary>
        Matching64BitApps
    }

    /// <summary>
    /// How far an installation set supports a MATLAB version.
    /// </summary>
    public enum MatlabVersionSupport
    {
        Unknown,
        NotSupported,
        NotOfficiallySupported,
        Supported,
        Official,
        PreRelease
    }
}
