using System.Windows;

namespace torneTec.SessionManagerGUI.LicenseInfoView.LicenseBorrowing
{
    /// <summary>
    /// Edits the text that warns of borrowed licences running out.
    /// </summary>
    public partial class NotificationMessageEditor : Window
    {
        public NotificationMessageEditor(string message)
        {
            InitializeComponent();
            this.textBoxMessage.Text = message;
        }

        public string LicenseBorrowingGuardMessage => this.textBoxMessage.Text;

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
