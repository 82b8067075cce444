using Microsoft.Win32;

namespace torneTec.SetupGen.Helpers.Repair
{
    /// <summary>
    /// What a bootstrapper run of an instance achieved.
    /// </summary>
    public enum ActionLevel
    {
        InstallSuccessful = 1,
        RepairSuccessful = 2
    }

    /// <summary>
    /// Notes the instances that a running setup already installed or repaired
    /// (HKLM\SOFTWARE\torneTec\Setup\RepairOptimization), so that a repair after a restart skips
    /// them; the node lives only while a setup runs.
    /// </summary>
    public static class RepairOptimization
    {
        public const string RepairNode = @"SOFTWARE\torneTec\Setup\RepairOptimization";

        public static void CreateRepairNode()
        {
            Registry.LocalMachine.CreateSubKey(RepairNode)?.Dispose();
        }

        public static void RemoveRepairNode()
        {
            Registry.LocalMachine.DeleteSubKeyTree(RepairNode, false);
        }

        public static void AddRegValue(string valueName, ActionLevel level)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RepairNode))
            {
                key.SetValue(valueName, (int)level, RegistryValueKind.DWord);
            }
        }
    }
}
