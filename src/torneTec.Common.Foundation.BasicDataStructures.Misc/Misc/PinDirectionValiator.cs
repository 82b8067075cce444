/*
 * Maps a pin direction to one word by checking its flags in priority order; null stays null.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    /// <summary>Writes a pin direction as the capitals that PinDirection.RegisterIType reads back.</summary>
    public static class PinDirectionValiator
    {
        public static string PinDirectionToString(IPinDirection pD)
        {
            if (pD == null) return null;
            if (pD.IsReference) return "REFERENCE";
            // Checked before IN and OUT, so a pin that is both reads INOUT, not IN.
            if (pD.IsIn && pD.IsOut) return "INOUT";
            if (pD.IsIn) return "IN";
            if (pD.IsOut) return "OUT";
            return "UNDEFINED";
        }
    }
}
