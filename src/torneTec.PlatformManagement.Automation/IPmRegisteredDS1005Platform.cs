namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.BaseTypes;
    using torneTec.PlatformManagement.Automation.Internal;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    #region IPmRegisteredDS1005PlatformInternal Interface

    /// <summary>
    /// IPmRegisteredDS1005PlatformInternal Interface
    /// </summary>
    [ComVisible(true), Guid("0916ea7e-a0ec-447c-ad18-7bbf937b7b1f"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17"), Description("IPmRegisteredDS1005PlatformInternal Interface")]
    public interface IPmRegisteredDS1005Platform
    {
        /// <summary>
        /// Returns the BoardDetails object
        /// </summary>
        [MethodOrigin(typeof(IPmRegisteredDS1005PlatformInternal))]
        IPmDS1005BoardDetails BoardDetails { [Description("Returns the BoardDetails object")] get; }

        /// <summary>
        /// Gets the current connection state to indicate whether the device is connected.
        /// </summary>
        [MethodOrigin(typeof(IPmRegisteredDS1005PlatformInternal))]
        ConnectionState ConnectionState { [Description("Gets the current connection state to indicate whether the device is connected.")] get; }

        /// <summary>
        /// Gets or sets the connection type (BUS/Net).
        /// </summary>
        [MethodOrigin(typeof(IPmRegisteredDS1005PlatformInternal))]
        InterfaceConnectionType ConnectionType { [Description("Gets or sets the connection type (BUS/Net).")] get; }

        /// <summary>
        /// Returns the memory information object
        /// </summary>
        [MethodOrigin(typeof(IPmRegisteredDS1005PlatformInternal))]
        IPmDS1005MemoryInfo MemoryInfo { [Description("Returns the memory information object")] get; }

        /// <summary>
        /// To specify a net connection by IP address or alias name. Always returns the IP address.
        /// </summary>
        [MethodOrigin(typeof(IPmRegisteredDS1005PlatformInternal))]
        string NetClient { [Description("To specify a net connection by IP address or alias name. Always returns the IP address.")] get; }

        /// <summary>
        /// Gets the supported property collection of the pu properties.
        /// </summary>
        [MethodOrigin(typeof(IPmRegisteredDS1005PlatformInternal))]
        IPmProperties Properties { [Description("Gets the supported property collection of the pu properties.")] get; }

        /// <summary>
        /// Clears the complete flash memory. Its MethodOrigin is
        /// IPmFlashRealTimeApplicationSupportingPlatform, the same interface as
        /// LoadRealTimeApplicationToFlash, so both are served by one implementation. Unlike the
        /// three ClearXxx methods further down, which clear only the application, the flight
        /// recorder or the nonvolatile data, this call covers the whole flash. It carries no
        /// Description attribute, so automation clients see no help text for it. On this interface,
        /// ConnectionType and NetClient expose only a getter, even though the ConnectionType
        /// summary says "gets or sets". The getter of NetClient always returns the IP address, even
        /// when the connection was given by alias name.
        /// </summary>
        [MethodOrigin(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void ClearCompleteFlash();

        /// <summary>
        /// Loads the specified real-time application to the flash memory.
        /// </summary>
        [MethodOrigin(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void LoadRealTimeApplicationToFlash(string ApplicationFullPath);

        /// <summary>
        /// Gets the connected I/O platforms.
        /// </summary>
        [MethodOrigin(typeof(IPmIOPlatformSupportingPlatform))]
        IPmIOPlatforms IOPlatforms { [Description("Gets the connected I/O platforms.")] get; }

        /// <summary>
        /// Gets the inventory information as an XML-formatted string. This might be only the DLL version if no more details are available.
        /// </summary>
        [MethodOrigin(typeof(IPmInventoryInformationSupportingPlatform))]
        IPmInventoryInformation InventoryInformation { [Description("Gets the inventory information as an XML-formatted string. This might be only the DLL version if no more details are available.")] get; }

        /// <summary>
        /// Loads a real-time application from the specified file.
        /// </summary>
        [MethodOrigin(typeof(IPmRealTimeApplicationSupportingPlatform))]
        void LoadRealtimeApplication(string ApplicationFullPath);

        /// <summary>
        /// Calls StopRTP, which comes from IPmRealTimeApplicationSupportingPlatform, the same
        /// origin as LoadRealtimeApplication and RealTimeApplication. It carries no Description
        /// attribute, so automation clients see no help text for it. The MethodOrigin attributes in
        /// this interface map each member to the interface that implements it. A member moved to a
        /// different origin must have its attribute updated to match.
        /// </summary>
        [MethodOrigin(typeof(IPmRealTimeApplicationSupportingPlatform))]
        void StopRTP();

        /// <summary>
        /// Gets the platform's currently loaded real-time application.
        /// </summary>
        [MethodOrigin(typeof(IPmRealTimeApplicationSupportingPlatform))]
        IPmRealTimeApplication RealTimeApplication { get; }

        /// <summary>
        /// Gets the name of the platform, including type information, as shown in the navigator.
        /// </summary>
        [MethodOrigin(typeof(IPmSimpleBasePlatform2))]
        string DisplayName { [Description("Gets the name of the platform, including type information, as shown in the navigator.")] get; }

        /// <summary>
        /// Gets a value indicating whether the platform is assignable.
        /// </summary>
        [MethodOrigin(typeof(IPmSimpleBasePlatform2))]
        bool IsAssignable { [Description("Gets a value indicating whether the platform is assignable.")] get; }

        /// <summary>
        /// Gets the type of the platform.
        /// </summary>
        [MethodOrigin(typeof(IPmSimpleBasePlatform2))]
        PlatformType Type { [Description("Gets the type of the platform.")] get; }

        /// <summary>
        /// Gets the name of the platform used in the Platform Manager.
        /// </summary>
        [MethodOrigin(typeof(IPmSimpleBasePlatform2))]
        string UniqueName { [Description("Gets the name of the platform used in the Platform Manager.")] get; }

        /// <summary>
        /// Clears the real-time application from the flash memory.
        /// </summary>
        [Description("Clears the real-time application from the flash memory.")]
        [MethodOrigin(typeof(IPmSimpleFlightRecorderSupportingPlatform))]
        void ClearFlashApplicationMemory();

        /// <summary>
        /// Clears the flight recorder from the flash memory.
        /// </summary>
        [Description("Clears the flight recorder from the flash memory.")]
        [MethodOrigin(typeof(IPmSimpleFlightRecorderSupportingPlatform))]
        void ClearFlightRecorderMemory();

        /// <summary>
        /// Clears the nonvolatile data from the flash memory.
        /// </summary>
        [Description("Clears the nonvolatile data from the flash memory.")]
        [MethodOrigin(typeof(IPmSimpleFlightRecorderSupportingPlatform))]
        void ClearNonvolatileData();
    }

    #endregion IPmRegisteredDS1005PlatformInternal Interface
}
