/*
 * Holds one license file path for display in a bound list. The path is set only by the
 * constructor, and the PropertyChanged event fires only when a caller invokes OnPropertyChanged.
 */
namespace torneTec.SessionManagerGUI.SessionManagerView
{
    using System.ComponentModel;

    // ReSharper disable once UnusedMember.Global - this class is used in markup
    public class LicenseFileInfo : INotifyPropertyChanged
    {
        #region Construction

        public LicenseFileInfo(string path)
        {
            this.Path = path;
        }

        #endregion

        #region Properties

        public string Path { get; private set; }
        
        #endregion

        #region RequestService

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion
    }
}
