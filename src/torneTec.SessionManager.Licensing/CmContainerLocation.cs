/*
 * Internal container locations where Lan, Network and LocalSubnet all alias LAN (1).
 */
namespace torneTec.SessionManager.Licensing
{
    internal enum CmContainerLocation
    {
        Local = 0,
        LAN = 1,
        Lan = LAN,
        Network = LAN,
        LocalSubnet = LAN,

        /// <summary>Local and LAN.</summary>
        All = 2,
    }
}
