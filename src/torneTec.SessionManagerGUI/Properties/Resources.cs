using System.Drawing;

namespace torneTec.SessionManagerGUI.Properties
{
  /// <summary>
  /// The installation manager's texts, file templates and images. The MATLAB config templates put the
  /// installation set's root where they hold "§§§". The dongle images are blank.
  /// </summary>
  internal static class Resources
  {
    internal static string ProductName => "torneTec Installation Manager";
    internal static string IM_CaptionInstallationManager => "Installation Manager";
    internal static string IM_TornetecProductVersion => "1.0";
    internal static string IM_CheckRunningPrograms => "The following programs are running and must be closed first:";
    internal static string EventSourceName => "InstallationManager";
    internal static string LogName => "torneTec";
    internal static string TempLicenseDatFile => "LicBTemp.dat";

    internal static string Msg_ConfirmAction => "{0} the installation set. Do you want to continue?";
    internal static string Msg_ActivationInstSetCompleted => "Activation of installation set '{0}' completed.";
    internal static string Msg_ActivationInstSetFailed => "Activation of installation set '{0}' failed.";
    internal static string Msg_DeactivationInstSetCompleted => "Deactivation of installation set '{0}' completed.";
    internal static string Msg_DeactivationInstSetFailed => "Deactivation of installation set '{0}' failed.";
    internal static string Msg_RebootRequiredIsAdmin => "A reboot of the computer is pending. Do you want to reboot now?";
    internal static string Msg_RebootRequiredIsNotAdmin => "A reboot of the computer is pending. Please reboot first.";
    internal static string Msg_RebootFailed => "The reboot could not be started.";
    internal static string Msg_InvalidMatlabInstallationPath => "'{0}' is no valid MATLAB installation.";
    internal static string Msg_RemoveMatlabHook => "Do you want to remove the torneTec hook from the MATLAB installation?";
    internal static string Msg_Base => "The classic integration could not be changed:";
    internal static string Msg_UnknownReason => "The reason is unknown.";
    internal static string Msg_FolderDoesNotExist => "The folder '{0}' does not exist.";
    internal static string Msg_CannotRemoveFiles => "The file '{0}' cannot be removed from '{1}'.";
    internal static string Msg_CannotCreateFiles => "The file '{0}' cannot be created in '{1}'.";
    internal static string Msg_ClassicContainsInstSet => "The classic installation already holds {0}.";
    internal static string Msg_ClassicContainsConfigFile => "The folder '{0}' already holds '{1}'.";

    internal static string Info_CannotModifyTornetecClassic => "The classic integration cannot be modified.";
    internal static string Info_InvalidMatlabInstallationPath => "The path is no valid MATLAB installation.";
    internal static string Info_InvalidMatlabInstallationPath_1 => "Select the root folder of a MATLAB installation.";
    internal static string Info_DuringActivation => "Activating the installation set...";
    internal static string Info_DuringDeactivateInstSet => "Deactivating the installation set...";
    internal static string Info_DuringRemoveInstSet => "Removing the installation set...";
    internal static string Info_DuringRestoreFactorySettings => "Restoring the factory settings...";

    internal static string SmView_OfficiallySupported => "This MATLAB release is officially supported by the installation set. Do you want to connect it?";
    internal static string SmView_IdenticalInstallationSet => "An identical installation set is registered at '{0}'.";

    internal static string MlInt_Caption => "MATLAB integration:";
    internal static string MlInt_CorruptedMatlab => "The MATLAB installation is corrupted.";
    internal static string MlInt_InsufficientAccessRights => "The access rights are insufficient.";
    internal static string MlInt_InstalledButNotRemovable => "The torneTec hook is installed but cannot be removed.";
    internal static string MlInt_NotInstalledAndNotAddable => "The torneTec hook is not installed and cannot be added.";
    internal static string MlInt_MatlabBefore2007b => "MATLAB releases before R2007b are not supported.";

    internal static string HelpView_MissingPdfApp => "No application to show PDF files is installed.";

    internal static string Lic_LicenseFilesFilter => "License files (*.lic;*.dat)|*.lic;*.dat|All files (*.*)|*.*";
    internal static string Lic_RuntimeLicenseFilesFilter => "Runtime license files (*.lic)|*.lic|All files (*.*)|*.*";
    internal static string Lic_KeystoreFilesFilter => "Keystore files (*.zip)|*.zip|All files (*.*)|*.*";
    internal static string Lic_PackedKeyDiskFilesFilter => "Packed key disk files (*.zip)|*.zip|All files (*.*)|*.*";
    internal static string Lic_TextFilesFilter => "Text files (*.txt)|*.txt|All files (*.*)|*.*";
    internal static string LicB_XmlFilesFilter => "XML files (*.xml)|*.xml|All files (*.*)|*.*";
    internal static string LicB_IniFilesFilter => "INI files (*.ini)|*.ini|All files (*.*)|*.*";

    internal static string LicView_NoneSelected => "No license is selected.";
    internal static string LicView_NoRtLicSelected => "No runtime license is selected.";
    internal static string LicView_NoInstKeyLicSelected => "No installation key is selected.";
    internal static string LicView_RemoveExpired => "Do you want to remove the expired licenses?";
    internal static string LicView_CreateLocalCopy => "The license file '{0}' was copied to '{1}'.";
    internal static string LicView_Baseline_EmptyString => "Enter a name for the backup.";
    internal static string LicView_Baseline_Created => "The license backup '{0}' was created.";
    internal static string LicView_Merge_1 => "The files were merged:\n{0}\nDo you want to save them?";
    internal static string LicView_Merge_2 => "Merged files:";
    internal static string LicView_Merge_3 => "The files can't all be merged:\n{0}\nDo you want to continue?";
    internal static string LicView_Merge_4 => "Files that can't be merged:";
    internal static string LicView_MergeWriteFailed => "Writing the merged file '{0}' failed.";
    internal static string LicView_MergeWriteFileFailed_1 => "Writing the merged keys.dsp file failed.";
    internal static string LicView_MergeWriteFileFailed_2 => "Writing the merged license file failed.";
    internal static string LicView_MergeWriteFileFailed_3 => "Writing the merged files failed.";

    internal static string tl_3_2_config => "% TargetLink 3.2 configuration\ntl_3_2_root = '§§§';\n";
    internal static string dsdd_3_2_config => "% Data Dictionary 3.2 configuration\ndsdd_3_2_root = '§§§';\n";
    internal static string mdlcomp_2_1_config => "% Model Compare 2.1 configuration\nmdlcomp_2_1_root = '§§§';\n";
    internal static string mlcon_2_2_config => "% MATLAB connection 2.2 configuration\nmlcon_2_2_root = '§§§';\n";

    internal static string torneTecReleases => "<Releases />";

    internal static string ExecutableWhiteList =>
      "<Executables><Executable Name=\"HelpAbsLayerViewers.exe\" Gui=\"true\" /><Executable Name=\"HelpInstallerHandler.exe\" Gui=\"false\" /><Executable Name=\"HelpAbsLayerHandler.exe\" Gui=\"false\" /></Executables>";

    internal static Bitmap cmstick => new Bitmap(16, 16);
    internal static Bitmap wibu_box_u => new Bitmap(16, 16);
  }
}
