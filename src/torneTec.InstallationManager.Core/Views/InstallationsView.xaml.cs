/*
 * Code-behind for the main installations view, holding an installations grid and several
 * selectable items. MEF injects an InstallationsViewModel, which the setter stores as DataContext
 * and subscribes to for "Sorting" changes, so the column sort arrows follow the view model's sort
 * descriptions. Two visibility handlers move the selection to the Products item when the Matlab
 * integrations or Extensions item collapses.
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
    /// Interaction logic for InstallationsView.xaml
    /// </summary>
    [Export(typeof(InstallationsView))]
    public partial class InstallationsView
    {
        public InstallationsView()
        {
            this.InitializeComponent();
        }

        [Import]
        public InstallationsViewModel ViewModel
        {
            get
            {
                return this.DataContext as InstallationsViewModel;
            }

            private set
            {
                this.DataContext = value;

                // The subscription happens before the first sync, and every later "Sorting" change
                // resyncs the arrows.
                value.PropertyChanged += ViewModelOnPropertyChanged;
                this.UpdateSortDirection();
            }
        }

        private void MatlabIntegrationsIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
          // Only Collapsed triggers the switch. If the item merely became Hidden, it could stay
          // selected.
          if (this.MatlabIntegrations.Visibility == Visibility.Collapsed)
          {
              this.Products.IsSelected = true;
          }
        }

        /// <summary>
        /// Same rule as the Matlab integrations handler: a collapsed Extensions item hands the
        /// selection to Products.
        /// </summary>
        private void ExtensionsIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
          if (this.Extensions.Visibility == Visibility.Collapsed)
          {
              this.Products.IsSelected = true;
          }
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The literal name must match what the view model raises, or the arrows stop updating.
            if (propertyChangedEventArgs.PropertyName == "Sorting")
            {
                this.UpdateSortDirection();
            }
        }

        private void UpdateSortDirection()
        {
            try
            {
                foreach (var column in this.DataGridInstallations.Columns)
                {
                    // Each column is reset before lookup, so one that was sorted earlier but no
                    // longer is loses its arrow.
                    column.SortDirection = null;

                    // The column is matched to a sort description by its SortMemberPath. A null
                    // result means the column is not sorted.
                    var sortDescription = this.ViewModel.Installations.SortDescriptions.GetSortDescription(column.SortMemberPath);

                    if (sortDescription != null)
                    {
                        column.SortDirection = sortDescription.Value.Direction;
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged under this method's name and swallowed, so the view stays
                // usable but the arrows may be outdated.
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, "UpdateSortDirection");
            }
        }
    }
}
