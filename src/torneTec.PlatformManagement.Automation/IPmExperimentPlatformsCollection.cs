namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.Automation;
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.BaseInterfaces;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IPmPlatformsSmartExtensionInternal Interface
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("A200772F-70AB-4031-9285-184BDBEAAF92")]
    [ComVisible(true)]
    [Description("IPmPlatformsSmartExtensionInternal Interface")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmExperimentPlatformsCollection
    {

        [MemberAccess("torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
        [MethodOriginAttribute(typeof(IPmExperimentPlatformsCollectionInternal))]
        [Description("Renames an existing platform/device..")]
        void Rename(object Index, string NewPlatformName);

        [MethodOriginAttribute(typeof(IPmPlatformsCollectionInternal))]
        [Description("property _NewEnum")]
        IEnumerator GetEnumerator();

        [MethodOriginAttribute(typeof(IPmPlatformsCollectionInternal))]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [Description("Returns the platform from the collection specified by the index.")]
        object Item(object Index);

        [MethodOriginAttribute(typeof(IPmPlatformsCollectionInternal))]
        [Description("Checks whether a platform exists in the platforms collection.")]
        bool Contains(object Index);

        [MethodOriginAttribute(typeof(IPmPlatformsCollectionInternal))]
        int Count
        {
            [Description("Returns the number of platforms in the collection.")]
            get;
        }
    }
}
