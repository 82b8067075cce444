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
[Description("IPmUnits Interface")]
[Guid("a61f1602-c53b-40bb-9cce-9841b60fcb0f")]
[ComVisible(true)]
public interface IPmUnits
{
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmUnitsInternal))]    [Description("property _NewEnum")]    IEnumerator GetEnumerator();
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmUnitsInternal))]    [Description("Returns the registration info from the collection specified by the index.")]    object Item(int Index);
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmUnitsInternal))]    int Count { [Description("Returns the number of members in the collection.")] get; }
}
}
