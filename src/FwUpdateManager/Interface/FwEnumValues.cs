/*
 * Names PlatformType, PlugState and ConnectionType values for the engine and FwManagerCmd. Three
 * of the constants alias existing members, and the rest are casts of bare numbers.
 */
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// The platform types, plug state and Clib connection types that the firmware update engine and FwManagerCmd
    /// name beside the Automation enums' members. They are values, not members of the enums: more members
    /// would change the names that the enums' ToString gives for their aliased values.
    /// </summary>
    public static class FwEnumValues
    {
        /// <summary>
        /// UNDEFINED, PlatformUndefined, eUndefinedPlatform and Unknwon are four different values
        /// (100, 120, 121, 122), so a value equal to one of them is unequal to the other three.
        /// </summary>
        public const PlatformType UNDEFINED = (PlatformType)100;
        public const PlatformType PlatformUndefined = (PlatformType)120;
        public const PlatformType eUndefinedPlatform = (PlatformType)121;
        public const PlatformType Unknwon = (PlatformType)122;
        /// <summary>
        /// Equals the existing member it aliases, so both names compare equal, and ToString gives
        /// that member's name, never this one.
        /// </summary>
        public const PlatformType MicroAutobox3 = PlatformType.DS1403;
        /// <summary>
        /// Being const, these values are compiled into every caller, so changing one needs a
        /// rebuild of each assembly that uses it.
        /// </summary>
        public const PlatformType ds1006 = (PlatformType)101;
        public const PlatformType DS1006_Core = (PlatformType)102;
        public const PlatformType DS6001 = (PlatformType)103;
        public const PlatformType DS900X_MODULE = (PlatformType)104;
        public const PlatformType DSMC42 = (PlatformType)105;
        public const PlatformType DSMC44 = (PlatformType)106;
        public const PlatformType MidSizeBasicMIOSystem = (PlatformType)107;
        public const PlatformType MidSizePrototypingSystem = (PlatformType)108;
        public const PlatformType PHS_Bus = (PlatformType)109;
        public const PlatformType PHS_Bus_Adapter = (PlatformType)110;
        public const PlatformType PtMn = (PlatformType)111;
        public const PlatformType SCALEXIOLabBox = (PlatformType)112;
        public const PlatformType SCALEXIOsimulator = (PlatformType)113;
        public const PlatformType eMicroLabBoxFactory = (PlatformType)114;
        public const PlatformType eMicroLabBoxProduction = (PlatformType)115;
        public const PlatformType ePlatformType_SCALEXIO = (PlatformType)116;
        public const PlatformType ePlatformType_SCALEXIO6U_RT3316A = (PlatformType)117;
        public const PlatformType eScalexioAggregationFactory = (PlatformType)118;
        public const PlatformType eScalexioFactory = (PlatformType)119;
        /// <summary>
        /// A bare cast of 2 rather than a named PlugState member.
        /// </summary>
        public const PlugState ePlugUndefined = (PlugState)2;
        /// <summary>
        /// ctLocal and ctRemote are only other names for Bus and Network, so a comparison gives the
        /// same result under either name.
        /// </summary>
        public const torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.ConnectionType ctLocal = torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.ConnectionType.Bus;
        public const torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.ConnectionType ctRemote = torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.ConnectionType.Network;
    }
}
