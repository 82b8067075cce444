/*
 * Handles the Next button of the setup wizard. Under a lock it moves to the next page and,
 * depending on the parameter, also starts the installation, checks the selection first, or sets
 * the run mode from an InstallStateEnum name and mirrors that mode into the main window's release
 * mode. The check stops progress on disk-space errors, on an uninstall run where nothing differs
 * from the defaults, when no product set instance is marked for an action, and when selected
 * target paths are blocked, showing an error dialog each time. CanExecute turns false once
 * DialogConnector reports that installation has started.
 */
using System.Linq;
using System.Text;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Pages;
using torneTec.SetupGen.MasterSetup.Properties;
using torneTec.SetupGen.MasterSetup.ViewModels;
using Tornetec.SetupGen.Logging;
using Path = torneTec.SetupGen.MasterSetup.Content.Release.Path;
using Release = torneTec.SetupGen.MasterSetup.Pages.Release;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    public class NextButtonCommand : BaseCommand
    {
        /// <summary>
        /// Serializes Execute calls made from different threads.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExecute(object parameter)
        {
            // Once installation has started, Next stays disabled whatever the base state is.
            return base.CanExecute(parameter) && !DialogConnector.Obj.InstallationStarted;
        }

        public void Execute(object parameter)
        {
            lock (_lock)
            {
                // The check sits inside the lock, so the guard and the navigation run as one step.
                if (!Executeable)
                {
                    return;
                }

                Logger.Instance.LogTraceMessage($"User pressed \'Next\' button.");

                // A null parameter means plain navigation to the next page.
                if (parameter == null)
                {
                    PageBase.GotoNextUri();
                }

                if (parameter != null)
                {
                    // "Start" navigates first and only then calls Start.
                    if (parameter.ToString() == "Start")
                    {
                        PageBase.GotoNextUri();
                        DialogConnector.Obj.Start();
                    }
                    else if (parameter.ToString() == "Validate")
                    {
                        // "Validate" navigates only when validate() passes; on failure the method
                        // returns before CanExecute(false) is reached.
                        if (!validate())
                        {
                            return;
                        }

                        PageBase.GotoNextUri();
                    }
                    else
                    {
                        // Any other parameter must be an exact InstallStateEnum name; Enum.Parse
                        // throws ArgumentException for any other text, such as "Next".
                        DialogConnector.Obj.RunMode = (InstallStateEnum)System.Enum.Parse(typeof(InstallStateEnum), parameter.ToString());

                        MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)MainWindow.Obj.DataContext;
                        // RepairService maps to the same Repair release mode as Repair; a state
                        // not listed here leaves __ReleaseMode unchanged.
                        switch (DialogConnector.Obj.RunMode)
                        {
                            case InstallStateEnum.Install:
                                mainWindowViewModel.__ReleaseMode =
                                    InstallModeEnum.Install.ToString();
                                break;
                            case InstallStateEnum.Modify:
                                mainWindowViewModel.__ReleaseMode =
                                    InstallModeEnum.Modify.ToString();
                                break;
                            case InstallStateEnum.Uninstall:
                                mainWindowViewModel.__ReleaseMode =
                                    InstallModeEnum.Uninstall.ToString();
                                break;
                            case InstallStateEnum.Repair:
                                mainWindowViewModel.__ReleaseMode =
                                    InstallModeEnum.Repair.ToString();
                                break;
                            case InstallStateEnum.RepairService:
                                mainWindowViewModel.__ReleaseMode =
                                    InstallModeEnum.Repair.ToString();
                                break;
                            case InstallStateEnum.Upgrade:
                                mainWindowViewModel.__ReleaseMode =
                                    InstallModeEnum.Upgrade.ToString();
                                break;
                        }

                        // Only this branch passes true to GotoNextUri.
                        PageBase.GotoNextUri(true);
                    }
                }

                CanExecute(false);
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order (disk space, then the uninstall-mode check, then
        /// selection and blocked paths) and returns false after showing the first failure.
        /// </summary>
        private bool validate()
        {
            // Disk-space errors block every run mode before any other check runs.
            if (Release.HasDiskSpaceErrors)
            {
                DsModernDialog.ShowMessage(Resources.Not_enough_disk_space_to_proceed, Resources.Error,
                    System.Windows.MessageBoxButton.OK, false);
                return false;
            }

            // In uninstall mode the flag turns true when any instance differs from its default: an
            // installed one not set to Uninstall or UeCheckCheckedAfterError, a non-installed one
            // set to anything other than NoAction or UeCheckCheckedAfterError, or any instance
            // whose default is IpInvalid. Example: one set holding one installed instance set to
            // Uninstall leaves the flag false.
            if (
                DialogConnector.Obj.RunMode == InstallStateEnum.Uninstall)
            {
                bool uninstallPerformed = false;
                foreach (var ps in DialogConnector.Obj.ProductSets)
                {
                    foreach (var item in ps.DsProductSetInstances.Where(i =>
                        i.UiActionDefaultState == InstallationActionStateEnum.Installed))
                    {
                        if (item.UiActionState != InstallationActionStateEnum.Uninstall &&
                            item.UiActionState != InstallationActionStateEnum.UeCheckCheckedAfterError)
                        {
                            uninstallPerformed = true;
                        }
                    }

                    foreach (var item in ps.DsProductSetInstances.Where(i =>
                        i.UiActionDefaultState != InstallationActionStateEnum.Installed))
                    {
                        if (item.UiActionState != InstallationActionStateEnum.NoAction &&
                            item.UiActionState != InstallationActionStateEnum.UeCheckCheckedAfterError)
                        {
                            uninstallPerformed = true;
                        }
                    }

                    if (ps.DsProductSetInstances.Any(i =>
                        i.UiActionDefaultState == InstallationActionStateEnum.IpInvalid))
                    {
                        uninstallPerformed = true;
                    }
                }

                // Config-only command-line mode skips this check.
                if (!uninstallPerformed && !MsCmdLineStates.Configonly)
                {
                    DsModernDialog.ShowMessage(string.Format(Resources.use_uninstall_mode, DialogConnector.Obj.ItemNamePlural), Resources.Error,
                        System.Windows.MessageBoxButton.OK, false);
                    return false;
                }
            }

            // Continues to the path check when any instance is set to Uninstall, Install or
            // Modify, or is IpInvalid while its parent set has no lock message; config-only mode
            // always continues.
            if (
                DialogConnector.Obj.ProductSets.Any(i =>
                    i.DsProductSetInstances.Any(e =>
                        e.UiActionState == InstallationActionStateEnum.Uninstall 
                        || e.UiActionState == InstallationActionStateEnum.Install 
                        || e.UiActionState == InstallationActionStateEnum.Modify
                        || ((e.UiActionState == InstallationActionStateEnum.IpInvalid) && string.IsNullOrEmpty(e.Parent.UiProdSetLockMessage))))
                || MsCmdLineStates.Configonly)
            {
                var badPaths = DialogConnector.Obj.FindBlockedPathsBySelection(DialogConnector.Obj.ProductSets);
                if (badPaths.Any())
                {
                    // Builds one block per key: a blank line, then "key:", then each path in
                    // single quotes. Example: a key Core with paths C:\A and C:\B yields "",
                    // "Core:", "'C:\A'", "'C:\B'".
                    StringBuilder sb = new StringBuilder();
                    foreach (var badPath in badPaths)
                    {
                        sb.AppendLine();
                        sb.AppendLine($"{badPath.Key}:");
                        foreach (var path in badPath.Value)
                        {
                            sb.AppendLine($"'{path}'");
                        }
                    }

                    string message = string.Format(Resources.DirAlreadyExistAndContainData, sb.ToString());
                    Logger.Instance.LogWarningMessage(message);
                    DsModernDialog.ShowMessage(message, Resources.NextButtonCommand_validate_Path_already_exist,
                        System.Windows.MessageBoxButton.OK, false);
                    return false;
                }

                return true;
            }

            // Reached when no instance has a qualifying action outside config-only mode; the
            // message names the run mode and the singular item name.
            DsModernDialog.ShowMessage(string.Format(Resources.x_at_least_one_product_set_to_proceed, DialogConnector.Obj.RunMode, DialogConnector.Obj.ItemNameSingular), Resources.Error,
                System.Windows.MessageBoxButton.OK, false);
            return false;
        }
    }
}
