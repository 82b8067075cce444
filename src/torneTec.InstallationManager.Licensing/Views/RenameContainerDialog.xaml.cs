/*
 * Modal dialog that edits a container name in a single text box. ContainerName has no backing
 * field and reads and writes the box's Text directly, so it works only after InitializeComponent
 * has created the control. The caller can preset the name, show the dialog, and read ContainerName
 * once the button has set DialogResult to true.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.ComponentModel;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for RenameContainerDialog.xaml
    /// </summary>
    public partial class RenameContainerDialog : Window, INotifyPropertyChanged
    {

        public RenameContainerDialog()
        {
            this.InitializeComponent();
            this.DataContext = this;
        }

 

        public string ContainerName
        {
            get
            {
                return this.TextBoxRenamContaiiner.Text;
            }
            
            set
            {
                this.TextBoxRenamContaiiner.Text = value;
            }
        }
        
        void ButtonClick(object sender, RoutedEventArgs e)
        {
            this.ContainerName = this.TextBoxRenamContaiiner.Text;
            // Closes the window and makes ShowDialog return true.
            this.DialogResult = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
