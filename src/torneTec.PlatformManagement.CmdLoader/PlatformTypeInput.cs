/*
 * Platform types with fixed numeric values; UNKNOWN is 0, the enum's default.
 */
namespace torneTec.PlatformManagement.CmdLoader
{
    internal enum PlatformTypeInput
    {
        UNKNOWN = 0,
        DS1401 = 1,
        SCALEXIO = 2,
        DS1007 = 3,
        VEOS = 4,
        DS1202 = 5,
        DS1403 = 6
    }
}
