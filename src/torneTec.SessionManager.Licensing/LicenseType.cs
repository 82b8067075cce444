/*
 * Internal license categories valued 0 to 6; a default-initialized value is Unknown.
 */
namespace torneTec.SessionManager.Licensing
{
    internal enum LicenseType
    {
        Unknown = 0,
        Standard = 1,
        PlatformBound = 2,
        WibuKeyId = 3,
        TornetecId = 4,
        ProtectionOnly = 5,
        Named = 6,
    }
}
