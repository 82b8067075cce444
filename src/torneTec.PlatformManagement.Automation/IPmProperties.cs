namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.Internal;
    using System;
    using System.Collections;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Interface providing access to a collection of properties
    /// </summary>
    [ComVisible(true), Guid("341a7f77-970e-40c9-9353-2e2ca4b0cbc6"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17"), Description("Interface providing access to a collection of properties.")]
    public interface IPmProperties
    {
      /// <summary>
      /// Indicates whether the collection contains a property with the specified index or name.
      /// </summary>
      [Description("Indicates whether the collection contains a property with the specified index or name.")]
      [MethodOrigin(typeof(IPmPropertiesInternal))]
      bool Contains(object Index);

      /// <summary>
      /// Gets an enumerator for the collection.
      /// </summary>
      [Description("Gets an enumerator for the collection.")]
      [MethodOrigin(typeof(IPmPropertiesInternal))]
      IEnumerator GetEnumerator();

      /// <summary>
      /// Returns a property according to the specified index or name
      /// </summary>
      [Description("Returns a property according to the specified index or name.")]
      [MethodOrigin(typeof(IPmPropertiesInternal))]
      IPmProperty Item(object Index);

      /// <summary>
      /// Gets the number of the properties in the collection
      /// </summary>
      [MethodOrigin(typeof(IPmPropertiesInternal))]
      int Count { [Description("Gets the number of the properties in the collection.")] get; }
    }
}
