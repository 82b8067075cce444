/*
 * Internal contract for the collection of offline simulation applications, hidden from COM. The
 * attribute below ties it to the public dispatch interface IPmVEOSApplications, whose four members
 * each name this type as their origin, so member signatures here and there must stay in step.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using torneTec.Common.Types.InterfaceGenerator;
using torneTec.InterfaceDefinition.Attributes;

namespace torneTec.PlatformManagement.Automation {

/// <summary>
/// With COM visibility off, automation clients reach these members only through
/// IPmVEOSApplications.
/// </summary>
[ComVisible(false)]
[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation", "IPmVEOSApplications", ComInterfaceType.InterfaceIsIDispatch)]
[Description("IPmVEOSApplicationsInternal Interface")]
public interface IPmVEOSApplicationsInternal
{
    int Count { [Description("Returns the number of real-time applications in the collection.")] get; }
    [Description("Returns an enumerator for the realtime applications.")]
    IEnumerator GetEnumerator();
    /// <summary>
    /// Item accepts any object as index, while Contains only checks by application name string.
    /// </summary>
    [Description("Returns a VEOS application from the collection.")]
    IPmVEOSApplication Item(object Index);
    [Description("Returns True if an element that is accessible by the specified string is in the collection.")]
    bool Contains(string RTAppName);
}
}
