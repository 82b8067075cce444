namespace torneTec.SetupGen.Bootstrapper.Properties
{
    /// <summary>
    /// The texts of the information file that an uninstall leaves beside the files it could not
    /// remove.
    /// </summary>
    internal static class Resources
    {
        internal static string Bootstrapper_DoModifyRepairOrUninstall_Information_file____0__ => "Information file: {0}";

        internal static string Bootstrapper_DoModifyRepairOrUninstall_Information_file____2 => "The installation folder still held files after the uninstall; other programs may still use them.";

        internal static string Bootstrapper_DoModifyRepairOrUninstall_Information_file____3 => "The files were saved as a zip archive in: {0}";

        internal static string Bootstrapper_DoModifyRepairOrUninstall_Information_file____4 => "Keep the archive if you need data of this installation later.";

        internal static string Bootstrapper_DoModifyRepairOrUninstall_Information_file____5 => "Otherwise you can delete this folder.";
    }
}
