namespace torneTec.SetupGen.MasterSetup.Core.Enums
{
    /// <summary>
    /// What the setup does with a product-set instance, as the dialogs show it.
    /// </summary>
    public enum InstallationActionStateEnum
    {
        NoAction,
        NoChanges,
        Unchanged,
        Install,
        Installed,
        Keep,
        Manage,
        Modify,
        Repair,
        Reinstall,
        Uninstall,
        UninstallAndInstall,
        NotInstallable,
        IpInvalid,
        Install_Unavailable_Read_Only,
        Uninstall_Unavailable_Read_Only,
        UeCheckCheckedAfterError
    }

    /// <summary>
    /// The selection of a product-set instance or of a product feature.
    /// </summary>
    public enum SelectionStateEnum
    {
        NotSelected,
        Selected,
        SelectedFixed,
        PartiallySelected,
        HalfyChecked,
        UnChecked,
        ImplicitSelected,
        ExplicitUnselected,
        Locked,
        InstalledAndSelected,
        InstalledAndNotSelected,
        NotInstalledAndNotSelected,
        NotInstalledButSelectedViaUnattended,
        SelectedForInstallation,
        // the same states under the names that the dialogs use
        InstalledButNotSelected = InstalledAndNotSelected
    }
}

namespace torneTec.SetupGen.MasterSetup.Core.Entities
{
    /// <summary>
    /// What a bootstrapper run does with its product.
    /// </summary>
    public enum BsInstallActionEnum
    {
        None,
        NoAction,
        Install,
        Modify,
        Repair,
        Uninstall,
        RefCountHandlingOnly
    }

    /// <summary>
    /// The kind of a product setup on the media.
    /// </summary>
    public enum SetupKindEnum
    {
        MSI,
        Gr,
        Grs,
        SetupKindInformation
    }
}
