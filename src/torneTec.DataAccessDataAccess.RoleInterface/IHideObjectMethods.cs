// Support of the generated typed access (AccessInterfaceCodeGenerator): the base of its marker
// types, through which they hide the members of object from a reader of the fluent API.
namespace torneTec.DataAccessDataAccess.RoleInterface
{
    using System;
    using System.ComponentModel;

    public interface IHideObjectMethods
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        Type GetType();
    }
}
