/*
 * Bindable wrapper for one named boolean option with a display label and a visibility flag. Value
 * and Visible raise PropertyChanged on every set, while Name and DisplayName are fixed at
 * construction.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace torneTec.InstallationManager.ViewModels
{
    public class BoolPropertyViewModel : INotifyPropertyChanged
    {
        #region Constructors

        public BoolPropertyViewModel(string name, bool value, string displayName)
        {
            this.name = name;
            this.value = value;
            this.displayName = displayName;
        }

        #endregion

        #region Public Properties

        private bool value;

        public bool Value
        {
            get => value;
            set
            {
                // The change event fires even when the new value equals the old one.
                this.value = value;
                OnPropertyChanged();
            }
        }

        private readonly string name;

        public string Name => name;

        private readonly string displayName;

        public string DisplayName => displayName;

        /// <summary>
        /// Items start visible until a caller sets Visible to false.
        /// </summary>
        private bool visible = true;

        public bool Visible
        {
            get => visible;
            set
            {
                visible = value;
                this.OnPropertyChanged();
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters pass nothing and
        /// the event reports Value or Visible.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
