/*
 * Reports mode changes as OperationModeChanged and keeps the archive name only in the ArchiveName
 * text box, which CurrentArchiveName reads and writes directly. Browse asks the host's
 * BrowseFunctor for a path and shows it there.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.PlatformManagement.BasicControls.Controls
{
    /// <summary>
    /// The general settings of the update: the operation mode and the current archive, which
    /// Browse chooses through <see cref="BrowseFunctor"/>.
    /// </summary>
    public partial class FirmwareWizardGeneralSettingsPane : UserControl
    {
        public FirmwareWizardGeneralSettingsPane()
        {
            InitializeComponent();
        }

        public event EventHandler OperationModeChanged;

        public Func<string> BrowseFunctor { get; set; }

        public string CurrentArchiveName
        {
            get { return ArchiveName.Text; }
            set { ArchiveName.Text = value; }
        }

        private void Mode_Checked(object sender, RoutedEventArgs e)
        {
            OperationModeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            var archive = BrowseFunctor?.Invoke();
            // With no functor, or with a null or empty answer, the archive already shown stays as
            // it is.
            if (!string.IsNullOrEmpty(archive))
            {
                CurrentArchiveName = archive;
            }
        }
    }
}
