using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.PlatformObjectFactory
{
    /// <summary>
    /// The platform management's creation of register infos for the platform objects (a
    /// multiprocessor system's register info adds its members' through it), over the automation root.
    /// </summary>
    public static class PlatformObjectAccessInt
    {
        internal static PlatformManagementRoot Root { get; set; }

        /// <summary>A register info of the platform type (with the name, where one is given), or null where no root runs.</summary>
        public static IPlatformObjectBase CreatePlatformRegisterInfo(PlatformType platformType, string name)
        {
            var registerInfo = Root?.CreatePlatformRegistrationInfo(platformType) as IPlatformRegisterInfo;
            if (registerInfo != null && !string.IsNullOrEmpty(name))
            {
                registerInfo.Name = name;
            }
            return registerInfo as IPlatformObjectBase;
        }
    }
}
