/*
 * Dialog code-behind that makes the application's main window its owner and sets DialogResult to
 * true whether it is closed by a button or by the window closing.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace torneTec.InstallationManager.Views
{
    public partial class ConfigureBooleanPropertiesDialog : Window
    {
        #region Constructors

        public ConfigureBooleanPropertiesDialog()
        {
            try
            {
                this.InitializeComponent();

                var mainWindow = Application.Current.MainWindow;

                // Ownership is skipped when there is no main window, or when this dialog is itself
                // the main window, because a window cannot own itself.
                if (mainWindow != null && mainWindow != this)
                {
                    Owner = Application.Current.MainWindow;
                }
            }
            catch (Exception ex)
            {
                // Construction errors go to the registered IErrorDialog instead of propagating to
                // the caller.
                CommonServiceLocator.ServiceLocator.Current.GetInstance<IErrorDialog>().ShowError(ex);
            }
        }

        #endregion

        #region Event Handlers

        private void ButtonClick(Object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void WindowClosing(Object sender, CancelEventArgs e)
        {
            DialogResult = true;
        }

        #endregion
    }
}
