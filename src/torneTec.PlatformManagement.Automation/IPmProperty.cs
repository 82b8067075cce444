namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.Internal;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Interface providing methods to get or set the primitive data type value of a property.
    /// </summary>
    [ComVisible(true), Guid("82ce6a93-7f47-4056-a544-31c579b67fb3"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17"), Description("Interface providing methods to get or set the primitive data type value of a property.")]
    public interface IPmProperty
    {
      /// <summary>
      /// Returns true if the property value is read only, otherwise false.
      /// </summary>
      [MethodOrigin(typeof(IPmPropertyInternal))]
      bool IsReadOnly { [Description("Returns true if the property value is read only, otherwise false.")] get; }

      /// <summary>
      /// Returns the property name.
      /// </summary>
      [MethodOrigin(typeof(IPmPropertyInternal))]
      string Name { [Description("Returns the property name.")] get; }

      /// <summary>
      /// Returns the type of the property value.
      /// </summary>
      [MethodOrigin(typeof(IPmPropertyInternal))]
      string Type { [Description("Returns the type of the property value.")] get; }

      /// <summary>
      /// Returns the property value.
      /// </summary>
      [MethodOrigin(typeof(IPmPropertyInternal))]
      object Value { [Description("Returns the property value.")] get; [Description("Sets the property value.")] set; }
    }
}
