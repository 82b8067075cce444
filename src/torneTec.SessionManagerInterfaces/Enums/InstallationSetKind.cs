/*
 * Lists the kinds of installation set that IInstallationSet.Type can hold. No member has an
 * explicit value, so each takes its position in declaration order, counted from zero. The members
 * are listed in ordinal, case-sensitive order.
 */
namespace torneTec.SessionManagerInterfaces.Enums
{
    /// <summary>
    /// The kind of an installation set, as recorded in its <c>Type</c>.
    /// </summary>
    public enum InstallationSetKind
    {
        /// <summary>
        /// Appconv is 0 and ApplicationTools is 1. Inserting a member here renumbers every member
        /// after it, so anything that keeps a kind as a number would then read a different kind.
        /// </summary>
        Appconv,

        ApplicationTools,

        AutomationDesk,

        AutomationDeskRuntime,

        AutomationRelayServer,

        COCKPIT,

        CaseManagement,

        ClassicPlatform,

        CommonHIL,

        CommonXiL,

        ConfigurationData,

        ConfigurationSuite,

        ControlDesk,

        ControlDeskBasic,

        DataDictionary,

        Delivery,

        DevelopmentTools,

        Execution,

        FirmwareManager,

        FirmwareManagerBasic,

        FmuManager,

        General,

        HIL_UI,

        HILandXIL,

        HardwareDevices,

        Help,

        HelpDesk,

        HostTarget,

        IOProducts,

        InstrumentationSuite,

        Mlip,

        ModelCompare,

        NetSDKInfra,

        Package,

        Profiler,

        PythonBasics,

        PythonExtension,

        PythonExtensions,

        PythonLibs,

        PythonModule,

        /// <summary>
        /// RCPandHIL, RcpAndHil and RcpHil are three distinct members with their own values, as are
        /// PythonExtension and PythonExtensions.
        /// </summary>
        RCPandHIL,

        REC,

        RTT,

        RcpAndHil,

        RcpHil,

        RealTimeTesting,

        Release,

        SCALEXIO,

        SDK,

        SDProductFamily,

        SLDD,

        SYNECTBoardTests,

        SYNECTPlatformApps,

        SensorSimulation,

        SetClassic,

        SetCockpitClassic,

        SetSystemDeskBS,

        SetTestModulePP,

        SimulinkAutomationInterface,

        Solution,

        SynBasics,

        Synect,

        SynectEditor,

        SynectSimulink,

        SynectTools,

        SystemDesk,

        TLBlocksetStandalone,

        TLProductFamily,

        TLStandalone,

        TargetLink,

        TargetLinkSingleBoard,

        TornetecClassic,

        VEOS,

        VEOSDeployment,

        VEOSRte,

        VariantBuilder,

        WebServices,

        XIL_API_Solution,

        /// <summary>
        /// This member comes last because lowercase letters sort after every uppercase one in
        /// ordinal order.
        /// </summary>
        torneTecRelease
    }
}
