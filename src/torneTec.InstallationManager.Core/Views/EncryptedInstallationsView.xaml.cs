/*
 * Code-behind for the encrypted installations grid, keeping the column sort arrows in line with
 * the sort descriptions of the view model's Installations view. MEF injects the view model, whose
 * setter makes it the DataContext, subscribes to its PropertyChanged and syncs the arrows once.
 * After that, a "Sorting" notification triggers another sync.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using torneTec.InstallationManager.Core.ViewModels;
using torneTec.InstallationManager.Types;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.Views
{
    /// <summary>
    /// Interaction logic for EncryptedInstallationsView.xaml
    /// </summary>
    [Export(typeof(EncryptedInstallationsView))]
    public partial class EncryptedInstallationsView
    {
        public EncryptedInstallationsView()
        {
            this.InitializeComponent();
        }

        [Import]
        public EncryptedInstallationsViewModel ViewModel
        {
            get
            {
                return this.DataContext as EncryptedInstallationsViewModel;
            }

            private set
            {
                this.DataContext = value;

                // Subscribing first and then syncing right away means arrows are correct both at
                // start and after any later change to Sorting.
                value.PropertyChanged += ViewModelOnPropertyChanged;
                this.UpdateSortDirection();
            }
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only this literal name triggers a sync, so it must match the name the view model
            // raises.
            if (propertyChangedEventArgs.PropertyName == "Sorting")
            {
                this.UpdateSortDirection();
            }
        }

        private void UpdateSortDirection()
        {
            try
            {
                foreach (var column in this.DataGridEncryptedInstallations.Columns)
                {
                    // Clearing first removes the arrow from columns that are no longer part of the
                    // sort.
                    column.SortDirection = null;

                    // The lookup uses the column's SortMemberPath, so a column whose path is not
                    // among the sort descriptions keeps no arrow.
                    var sortDescription = this.ViewModel.Installations.SortDescriptions.GetSortDescription(column.SortMemberPath);

                    if (sortDescription != null)
                    {
                        column.SortDirection = sortDescription.Value.Direction;
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures are logged with the method name and not rethrown, so a bad sync leaves
                // the arrows stale.
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, "UpdateSortDirection");
            }
        }
    }
}
