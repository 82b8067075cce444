/*
 * Selectable row wrapping an installation set; DisplayName and RootPath read straight from the
 * set, and IsSelected is a plain flag without change notification.
 */
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    public class PromoteAndAddInstallationSet
    {
        public PromoteAndAddInstallationSet(IInstallationSet installationSet)
        {
            InstallationSet = installationSet;
        }

        public bool IsSelected { get; set; }
        public IInstallationSet InstallationSet { get; private set; }

        public string DisplayName { get { return InstallationSet.DisplayName; } }

        public string RootPath { get { return InstallationSet.RootDirectory; } }
    }
}
