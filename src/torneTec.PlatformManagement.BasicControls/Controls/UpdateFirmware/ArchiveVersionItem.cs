using System.ComponentModel;

namespace torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware
{
    /// <summary>
    /// A firmware archive that the update can be made from: its release, version, folder and
    /// file; a limited item is shown apart (an archive that supports the platform in part only).
    /// </summary>
    public class ArchiveVersionItem : INotifyPropertyChanged
    {
        public string Name { get; set; }

        public string Release { get; set; }

        public string Version { get; set; }

        public string Path { get; set; }

        public string FileName { get; set; }

        public bool IsLimitedItem { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public override string ToString()
        {
            return Name ?? FileName;
        }
    }
}
