/*
 * Declares the internal, COM-hidden side of IPmEmbeddedIOPlatform, which its
 * InterfaceDeclarationAttribute names; the public interface's IOModules member cites
 * IPmIOModuleOwningPlatformInternal, the base listed here, as its origin.
 */
namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IPmEmbeddedIOPlatform interface
    /// </summary>
    [BaseInterfacesAttribute(new string[] {
            "IPmIOModuleOwningPlatformInternal"})]
    [ComVisible(false)]
    [Description("IPmEmbeddedIOPlatform interface")]
    [InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation", "IPmEmbeddedIOPlatform", ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmEmbeddedIOPlatformInternal
    {
        // Surfaces as IPmEmbeddedIOPlatform.Type, whose MethodOriginAttribute points back here.
        IOPlatformType Type
        {
            [Description("Gets the type of the I/O platform.")]
            get;
        }

        // Surfaces as IPmEmbeddedIOPlatform.Properties.
        IPmProperties Properties
        {
            [Description("Gets the supported property collection of the I/O platform.")]
            get;
        }
    }
}
