using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;

namespace torneTec.Common.CorePlatformManagement.DataAccess
{

    /// <summary>
    /// Static entry point to easily access the required interfaces.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("AccessInterfaceCodeGenerator", "18.2.1")]
    public static class ClientAccess
    {
        public static Role Role
        {
            get
            {
                return null;
            }
        }

        public static RoleInterface.Relation Relation
        {
            get
            {
                return null;
            }
        }

        public static RoleInterface.DataAccessor DataAccessor
        {
            get
            {
                return null;
            }
        }

        public static RoleInterface.Generator Generator
        {
            get
            {
                return null;
            }
        }
    }
}
