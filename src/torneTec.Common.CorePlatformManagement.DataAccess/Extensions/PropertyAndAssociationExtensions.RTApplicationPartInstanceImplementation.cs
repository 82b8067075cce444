namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
  using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;
  using torneTec.DataAccessDataAccess.RoleInterface;
  using System;

  /// <summary>
  /// Contains static methods that extend the existing methods with new behavior,
  /// where the new methods have the same name as existing methods, but the declaration type
  /// of the first parameter specifies the existing method that is extended: <c>IRoleInterface.GetRolePropertyValue</c> 
  /// and <c>IRoleInterface.SetRolePropertyValue</c>. <para />
  /// NOTE: For C# compilers, the use of this class requires a reference to the System.Core assembly. <para />
  /// Mono: The System.Core assembly can be found on the following path: "/mono/lib/mono/2.0/System.Core.dll".<para />
  /// About the "IHideObjectMethods" marker: C#'s extension methods can also be extensions methods of the
  /// System.Object type; this is why "IHideObjectMethods" type is added to
  /// the hierarchy to "hide" such "global" object methods in IntelliSense.
  /// 
  /// <para />
  /// <br />
  /// 
  /// WARNING: This file is generated. Changes to this file can lead to unexpected behavior
  /// and will be lost if the code is regenerated.
  /// </summary>
  /// 
  public static partial class PropertyAndAssociationExtensions
  {
    /// <summary>
    /// This class groups together partial implementations. This partial C# class declaration ensures that hard-coded, user-modifiable code and the
    ///  generated counterpart do not conflict in terms of naming (e.g. when generated code inherits from such user-generated
    /// code blocks that are located in a different file. Usage of this class can be necessary to make newly introduced types
    /// known to the compiler.
    /// </summary>
    
    public static partial class Implementation 
    {

    /// <summary>
    /// Type that represents class "CorePlatformFunctionsMethods::RTApplicationPartInstance"; IntelliSense hides all global
    /// object methods; this type is necessary because C# does not directly support
    /// extension methods for the Object type.
    /// To give access to role properties, IntelliSense provides the
    /// defined property name, and the binding framework binds them to the original
    /// role properties. To avoid name conflicts, the property name is preceded by
    /// "RP_". So, for example, the displayedName of a class "Foo" has the form: "Foo_RP_DisplayedName".
    /// To give access to references to assosication classes, IntelliSense provides the
    /// defined property name, and the binding framework binds them to the original
    /// relation. To avoid name conflicts, the property name is preceded by "Assoc_".
    /// </summary>
    
        public sealed partial class RTApplicationPartInstance : IHideObjectMethods 
        {

          /// <summary>
          /// Getter for role association.
          /// </summary>
          /// <value>Type of role association is: RTApplicationPartInstanceAssociation.</value>
          public RTApplicationPartInstanceAssociation Association
          {
            // The getter reads no instance state, so every instance and every call gives the same
            // result.
            get 
            {
                // This always yields the default of RTApplicationPartInstanceAssociation: null if
                // it is a reference type, or a zeroed value if it is a struct. Callers get no
                // association object from here.
                return default(RTApplicationPartInstanceAssociation);
            }
          }
          /// <summary>
          /// This is an explicit interface implementation, so it can only be called through an
          /// IHideObjectMethods reference and does not show in the class's own member list; that is
          /// how the marker hides the Object methods.
          /// </summary>
          Type IHideObjectMethods.GetType()
          {
            // The unqualified call binds to Object.GetType, not to this explicit member, so it
            // does not recurse and returns the runtime type, RTApplicationPartInstance.
            return GetType();
          }
        }    
    }  
  }
}
