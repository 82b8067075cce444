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

        public static Relation Relation
        {
            get
            {
                return null;
            }
        }

        public static DataAccessor DataAccessor
        {
            get
            {
                return null;
            }
        }

        public static Generator Generator
        {
            get
            {
                return null;
            }
        }
    }
}
