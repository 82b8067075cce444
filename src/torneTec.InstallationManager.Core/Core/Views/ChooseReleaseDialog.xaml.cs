/*
 * Dialog that lets the user choose one release from those held by the current installations. The
 * constructor collects each distinct release once, sorts them and makes the dialog its own binding
 * source. Setting TargetRelease raises a change notification for every property, and the button
 * sets DialogResult to confirm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using torneTec.InstallationManager.Core.ViewModels;

namespace torneTec.InstallationManager.Core.Views
{
    /// <summary>
    /// Interaction logic for ChooseReleaseDialog.xaml
    /// </summary>
    public partial class ChooseReleaseDialog : INotifyPropertyChanged
    {
        private string targetRelease;

        private List<string> availableReleases = new List<string>();

        public ChooseReleaseDialog(InstallationsViewModel installations)
        {
            InitializeComponent();

            // Duplicates are skipped, so installations {R2, R1, R2} yield the list {R2, R1} before
            // sorting.
            foreach (InstallationViewModel installationViewModel in installations.Installations)
            {
                if (!this.availableReleases.Contains(installationViewModel.Release))
                {
                    this.availableReleases.Add(installationViewModel.Release);
                }
            }

            // Sorting uses the default string comparer, turning {R2, R1} into {R1, R2}.
            this.availableReleases.Sort();

            // The markup binds directly to this dialog's own properties.
            this.DataContext = this;
        }

        public string TargetRelease
        {
            get => this.targetRelease;

            set
            {
                this.targetRelease = value;
                // An empty property name notifies every binding, including IsTargetReleaseDefined,
                // which raises no notification of its own.
                OnPropertyChanged(string.Empty);
            }
        }

        public List<string> AvailableReleases => this.availableReleases;

        public bool IsTargetReleaseDefined => this.TargetRelease != null;

        public event PropertyChangedEventHandler PropertyChanged;

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes a dialog opened with ShowDialog and reports the
            // selection as confirmed.
            this.DialogResult = true;
        }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
