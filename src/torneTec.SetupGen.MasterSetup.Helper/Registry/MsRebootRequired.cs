using torneTec.SetupGen.Helpers;

namespace torneTec.SetupGen.MasterSetup.Helper.Registry
{
    /// <summary>
    /// The reboot mark of the master setup.
    /// </summary>
    public static class MsRebootRequired
    {
        public static void MarkForDsReboot()
        {
            RebootRequired.SetIsPrevRebootRequired(false);
        }
    }
}
