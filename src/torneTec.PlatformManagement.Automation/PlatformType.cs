using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// PlatformType enumeration type.
    /// </summary>
    [ComVisible(true)]
    [Description("PlatformType enumeration type.")]
    public enum PlatformType
    {
        /// Type is MABX platform
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_MABX", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        MABX = 0,

        /// Type is CAN data output
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_CAN_DATA_OUTPUT", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        CANDataOutput = 1,

        /// Type is GME interface
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_GME", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        GME = 2,

        /// Type is DS1005 processor board"
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_DS1005", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        DS1005 = 3,

        /// <summary>
        /// Type is XCP over CAN Interface
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_XCP_ON_CAN", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        XCPonCAN = 4,

        /// <summary>
        /// Type is XCP on USB
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_XCP_ON_USB", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        XCPonUSB = 5,

        /// <summary>
        /// Type is CCP
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_CCP", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        CCP = 6,

        /// <summary>
        /// Type is GSI Interface
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_GSI", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        GSI = 7,

        /// <summary>
        /// Type is RapidPro Interface
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_RAPID_PRO", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        RapidPro = 8,

        /// <summary>
        /// Type is RapidProIO Interface
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_RAPID_PRO_IO", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        RapidProIO = 9,

        /// CAN monitoring interface.
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_CAN_MONITORING", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        CANMonitoring = 10,

        /// Ipetronik SIM interface.
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_IPETRONIK_SIM", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        IpetronikSIM = 11,

        /// IMC CANSAS interface.
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_IMC_CANSAS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        IMCCansas = 12,

        /// CSM scanMess interface.
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_CSM_SCAN_MESS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        CSMScanMess = 13,

        /// Diagnostic interface.
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_DIAGNOSTIC", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        Diagnostic = 14,

        /// Type is DS1103 processor board
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_DS1103", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        DS1103 = 15,

        /// Type is DS1104 processor board
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_DS1104", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        DS1104 = 16,

        /// Type is DS1006 processor board
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_DS1006", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        DS1006 = 17,

        /// <summary>
        /// Multi Processor Hardware Board
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_MULTI_PROCESSOR", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        MultiProcessor = 18,

        /// <summary>
        /// LINMonitoring interface.
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_LIN_MONITORING", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        LINMonitoring = 19,

        /// <summary>
        /// XCP on Ethernet interface.
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_XCP_ON_ETHERNET", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        XCPonEthernet = 20,

        /// <summary>
        /// XCP on FlexRay interface.
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_XCP_ON_FLEXRAY", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        XCPonFlexRay = 21,

        /// Type is DS2510 processor board"
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_DS2510", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        SCALEXIO = 22,


        /// Type is not in use.
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_NOTINUSE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        NotInUse = 23,

        /// <summary>
        /// Type is FlexRay Monitoring interface
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_FLEXRAY_MONITORING", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        FlexRayMonitoring = 24,

        /// <summary>
        /// Type is GSI2 Interface
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_GSI2", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        GSI2 = 25,

        /// <summary>
        /// Type is VEOS processor
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_VEOS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        VEOS = 26,

        /// Short written diagnostic
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_DIAGNOSTIC2", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        Diagnostic2 = 27,

        /// Video capturing
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_VIDEO_CAPTURING", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        VideoCapturing = 28,


        /// <summary>
        /// Type is DS1007 processor hardware board
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_DS1007", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        DS1007 = 29,

        /// <summary>
        /// Type is DS1202 PowerPC Module
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_DS1202", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        DS1202 = 30,

        /// <summary>
        /// Type is XIL API MAPort
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_XILAPIMAPort", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        XILAPIMAPort = 31,

        /// <summary>
        /// Ethernet monitoring interface.
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_ETHERNET_MONITORING", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        EthernetMonitoring = 32,

        /// <summary>
        /// Type is DS1403 PowerPC Module
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_DS1403", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        DS1403 = 33,

        /// <summary>
        /// GNSS (Global Navigation Satellite System) Platform
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLATFORM_TYPE_GNSS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        GNSS = 34,

        /// <summary>
        /// Names that the platform and firmware parts use for the types above, and types that they
        /// name beside them (TestSimulator, MABX_III, XILSimulator, MicroMicroNet, BypassPowerPc,
        /// Unknown; MultiProcessorPlatform: a multiprocessor system of PHS processor boards;
        /// PCIboardsMono: the PHS processor board that such systems of single-processor boards are
        /// made of; Mp2Dualcore: a system of two cores of one board, never reset as a whole).
        /// Under Mono the order of the names decides which name of a value ToString() gives: in this
        /// order each value gives the name above (MABX as DS1401), SCALEXIO and DS1202 their own.
        /// </summary>
        MicroLabBox = DS1202,
        Veos = VEOS,
        DS1401 = MABX,
        MicroMicroNet = 39,
        TestSimulator = 35,
        Hardware = MABX,
        MABX_III = 36,
        Simulation = VEOS,
        PmDS1005 = DS1005,
        XILSimulator = 38,
        MicroLabBoxNet = MicroLabBox,
        MultiProcessorPlatform = MultiProcessor,
        Unknown = 41,
        BypassPowerPc = 40,
        Mp2Dualcore = 42,
        PCIboardsMono = DS1006



        
#pragma warning restore 1591 // missing XML comment
    }
}
