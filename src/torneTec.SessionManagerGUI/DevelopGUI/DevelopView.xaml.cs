/*
 * Provides developer buttons that open application folders in an external process, clear or show
 * the trace log, and delete a pending-reboot key under HKEY_LOCAL_MACHINE. The handlers are
 * independent of each other and share only the ApplicationState and MessageHandler singletons. The
 * folder buttons pass the folder's full path with an empty argument string. Most failures are
 * ignored; only the registry deletion logs its exception.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using torneTec.SessionManagerGUI.OS;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerInterfaces;
using Microsoft.Win32;

namespace torneTec.SessionManagerGUI.DevelopGUI
{
    public partial class DevelopView : UserControl
    {

        public DevelopView()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        #region Application Folders Button Operations

        private void buttonExploreTempDir_Click(object sender, RoutedEventArgs e)
        {
            // The temp folder is taken from ApplicationState by its full path, with no existence
            // check here.
            SystemService.StartExternalProcess(ApplicationState.Instance.DemandSessionManagerTempFolder().FullName, "");
        }

        private void buttonExploreBinDir_Click(object sender, RoutedEventArgs e)
        {
            SystemService.StartExternalProcess(ApplicationState.Instance.AppDirBin, "");
        }

        private void buttonExploreAppDataDir_Click(object sender, RoutedEventArgs e)
        {
            System.IO.DirectoryInfo info;
            // The folder opens only when the lookup succeeds; otherwise the click does nothing and
            // shows no message.
            if (ApplicationState.Instance.TryGetAppDataPath(out info))
            {
                SystemService.StartExternalProcess(info.FullName, "");
            }
        }


        private void ButtonExploreConfigDir_Click(object sender, RoutedEventArgs e)
        {
            System.IO.DirectoryInfo info;
            // Follows the same try-then-open pattern as the AppData button, using the config
            // folder.
            if (ApplicationState.Instance.TryGetAppDataConfigFolder(out info))
            {
                SystemService.StartExternalProcess(info.FullName, "");
            }
        }

        private void ButtonExploreLicBDir_Click(object sender, RoutedEventArgs e)
        {
            System.IO.DirectoryInfo info;
            // Follows the same try-then-open pattern, using the LicB folder.
            if (ApplicationState.Instance.TryGetAppDataLicBFolder(out info))
            {
                SystemService.StartExternalProcess(info.FullName, "");
            }
        }

        private void ButtonExploreAddDataTORNETECDir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Resolves the machine-wide common application data folder, which is shared by all
                // users.
                String addDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                System.IO.DirectoryInfo sControlDeskDir = new System.IO.DirectoryInfo(addDataDir);
                // CreateSubdirectory returns the existing folder or creates it first, so this
                // button both makes sure the folder exists and opens it.
                System.IO.DirectoryInfo torneTecDir = sControlDeskDir.CreateSubdirectory("torneTec");
                SystemService.StartExternalProcess(torneTecDir.FullName, "");
            }
            catch
            {
            }
        }

        private void ButtonClearLog_Click(object sender, RoutedEventArgs e)
        {
            MessageHandler.Instance.ClearTrace();
        }

        private void ButtonShowLog_Click(object sender, RoutedEventArgs e)
        {
            MessageHandler.Instance.ShowTrace();
        }

        private void ButtonCleardSPACEPendingReboot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The key is opened only to test whether it exists; a null result means there is
                // nothing to delete.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\torneTec\\_PendingReboot"))
                {
                    if (key != null)
                    {
                        // The handle is closed before the delete so the key is not held open while
                        // it is removed.
                        key.Close();
                        // Passing false means a missing key does not throw. A key that still has
                        // child keys, or a process without rights to write under
                        // HKEY_LOCAL_MACHINE, makes the call throw, and that exception is logged
                        // below.
                        Registry.LocalMachine.DeleteSubKey("SOFTWARE\\torneTec\\_PendingReboot", false);
                    }
                }
            }
            catch(Exception ex)
            {
                MessageHandler.Instance.WriteExceptionToLog(@"Failed deleting subkey.", ex, bTrace:true);
            }
        }

        private void ButtonSetdSPACEPendingReboot_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ButtonExportPendingReboot_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ButtonClearPendingReboot_Click(object sender, RoutedEventArgs e)
        {
        }



        #endregion
    }
}
