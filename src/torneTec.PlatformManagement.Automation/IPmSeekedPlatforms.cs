using torneTec.Common.Types.Automation;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using torneTec.Common.Types.InterfaceGenerator;
using torneTec.InterfaceDefinition.Attributes;

namespace torneTec.PlatformManagement.Automation {

[GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[Description("IPmSeekedPlatformsInternal Interface")]
[Guid("0d737fc7-dc9b-4dd1-8b13-14c956f120b4")]
[ComVisible(true)]
public interface IPmSeekedPlatforms
{
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSeekedPlatformsInternal))]    [Description("Checks whether a platform exists in the platforms collection.")]    bool Contains(object Index);
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSeekedPlatformsInternal))]    [Description("Returns an enumerator for the platforms collection.")]    IEnumerator GetEnumerator();
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSeekedPlatformsInternal))]    [Description("Returns the platform from the collection specified by the index.")]    [return: MarshalAs(UnmanagedType.IDispatch)]    object Item(object Index);
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSeekedPlatformsInternal))]    int Count { [Description("Returns the number of platforms in the collection.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSeekedPlatformsInternal))]    [Description("Returns the collection of platform unique names.")]    IPmPlatformNames UniqueNames { get; }
}
}
