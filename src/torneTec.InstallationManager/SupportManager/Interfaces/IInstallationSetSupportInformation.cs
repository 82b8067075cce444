/*
 * Selectable support information group that also exposes the installation set it describes.
 */
using torneTec.SupportManager;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SupportManager.Interfaces
{
    public interface IInstallationSetSupportInformation : ISupportInformationGroup, ISelectable
    {
        IInstallationSet InstallationSet { get; }
    }
}
