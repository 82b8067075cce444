/*
 * Code-behind for a modal dialog that, when possible, takes the application's main window as its
 * owner and shows construction errors through the registered IErrorDialog.
 */
using torneTec.InstallationManager.ViewModels;
using System;
using System.Windows;

namespace torneTec.InstallationManager.Views
{
    /// <summary>
    /// Interaction logic for ConfigureBooleanPropertiesDialog.xaml
    /// </summary>
    public partial class ConfigureBooleanPropertiesDialog : Window
    {
        public ConfigureBooleanPropertiesDialog()
        {
            try
            {
                InitializeComponent();

                var mainWindow = Application.Current.MainWindow;

                // Skips setting the owner when there is no main window or when this dialog is
                // itself the main window, since a window cannot own itself.
                if(mainWindow != null && mainWindow != this)
                {
                    Owner = Application.Current.MainWindow;
                }
            }
            catch (Exception ex)
            {
                // Failures during construction are shown in an error dialog rather than thrown to
                // the code that creates the window.
                CommonServiceLocator.ServiceLocator.Current.GetInstance<IErrorDialog>().ShowError(ex);
            }
        }
    }
}
