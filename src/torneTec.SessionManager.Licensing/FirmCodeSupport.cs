/*
 * Internal firm code choices; RealUfc aliases TornetecUfc, both valued 0.
 */
namespace torneTec.SessionManager.Licensing
{
    internal enum FirmCodeSupport
    {
        TornetecUfc = 0,
        TestUfc = 1,
        RealUfc = TornetecUfc,
    }
}
