/*
 * Internal container kinds; Dongle is an alias of CmDongle (0).
 */
namespace torneTec.SessionManager.Licensing
{
    internal enum CmContainerType
    {
        CmDongle = 0,
        Dongle = CmDongle,
        Act = 1,
    }
}
