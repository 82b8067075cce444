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
[Description("IPmVEOSApplicationsInternal Interface")]
[Guid("9da63b7d-cbf8-4aef-b818-08de10903165")]
[ComVisible(true)]
public interface IPmVEOSApplications
{
    [MethodOrigin(typeof(IPmVEOSApplicationsInternal))]    [Description("Returns True if an element that is accessible by the specified string is in the collection.")]    bool Contains(string RTAppName);
    [MethodOrigin(typeof(IPmVEOSApplicationsInternal))]    [Description("Returns an enumerator for the realtime applications.")]    IEnumerator GetEnumerator();
    [MethodOrigin(typeof(IPmVEOSApplicationsInternal))]    [Description("Returns a VEOS application from the collection.")]    IPmVEOSApplication Item(object Index);
    [MethodOrigin(typeof(IPmVEOSApplicationsInternal))]    int Count { [Description("Returns the number of real-time applications in the collection.")] get; }
}
}
