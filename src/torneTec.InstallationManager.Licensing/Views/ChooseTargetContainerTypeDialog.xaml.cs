/*
 * Modal picker that lists supported target container types and reports the chosen one. The window
 * is its own data context, so its XAML binds straight to these properties. The caller assigns
 * SupportedContainerTypes, which preselects the first entry, and once the button has set
 * DialogResult, reads CurrentContainerType.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.ComponentModel;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for ChooseTargetContainerTypeDialog.xaml
    /// </summary>
    public partial class ChooseTargetContainerTypeDialog : Window, INotifyPropertyChanged
    {

        public ChooseTargetContainerTypeDialog()
        {
            this.InitializeComponent();
            this.DataContext = this;
        }


        private List<TargetContainerViewModel> supportedContainerTypes;
        public List<TargetContainerViewModel> SupportedContainerTypes
        {
            get
            {
                return this.supportedContainerTypes;
            }
            set
            {
                this.supportedContainerTypes = value;
                OnPropertyChanged("SupportedContainerTypes");
                // A null list throws here; an empty list leaves CurrentContainerType as it was.
                if (this.supportedContainerTypes.Count > 0)
                {
                    this.CurrentContainerType = this.SupportedContainerTypes[0];
                }
            }
        }

        public TargetContainerViewModel CurrentContainerType { get; set; }

        void ButtonClick(object sender, RoutedEventArgs e)
        {
            // Closes a window opened with ShowDialog and makes that call return true.
            this.DialogResult = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The setter above passes its name explicitly; a caller inside a property may omit it
            // and CallerMemberName fills it in.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
