/*
 * Modal WPF dialog that binds to itself and asks one yes/no question, held in
 * CreateDefaultCmContainerType and preset to true. The caller shows the dialog and reads that flag
 * once ShowDialog returns true after the button click.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for ChooseContainerTypeDialog.xaml
    /// </summary>
    public partial class ChooseContainerTypeDialog : Window, INotifyPropertyChanged
    {
        public ChooseContainerTypeDialog()
        {
            InitializeComponent();

            // Set before DataContext is assigned so the first binding pass reads true, because the
            // property raises no change notification of its own.
            CreateDefaultCmContainerType = true; // default

            DataContext = this;
        }

        public bool CreateDefaultCmContainerType { get; set; }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
