using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.InstallationManager.Licensing.ViewModels;
using torneTec.InstallationManager.Types;
using torneTec.SessionManager;
using Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.InstallationManager.Licensing.Views
{
	/// <summary>
	/// Interaction logic for LicenseOverview.xaml
	/// </summary>
	[Export(typeof(LicenseOverviewView))]
	public partial class LicenseOverviewView : UserControl
	{
		/// <summary>
		/// MEF injects the view model after construction, so the setter runs after
		/// InitializeComponent and DataGridLicenses already exists when sorting is synced.
		/// </summary>
		[Import]
		public LicenseOverviewViewModel ViewModel
		{
			get => DataContext as LicenseOverviewViewModel;
			private set
			{
				DataContext = value;
				// The view never unsubscribes, so the view model keeps this view alive as long as
				// it lives.
				value.PropertyChanged += ViewModelOnPropertyChanged;
				// update sort direction between the datagrid and ViewModel.Licenses.SortDescriptions
				UpdateSortDirection();
			}
		}

		/// <summary>
		/// Update sort direction between the datagrid and ViewModel.Licenses.SortDescriptions on 
		/// changed SortDescriptions
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="propertyChangedEventArgs"></param>
		private void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
		{
			// Only a Sorting change triggers a resync; other property changes leave the column
			// arrows untouched.
			if (propertyChangedEventArgs.PropertyName == nameof(LicenseOverviewViewModel.Sorting))
			{
				UpdateSortDirection();
			}
		}

		/// <summary>
		/// Update sort direction between the datagrid and ViewModel.Licenses.SortDescriptions
		/// </summary>
		private void UpdateSortDirection()
		{
			try
			{
				// Every column is cleared first, so columns no longer in the sort descriptions
				// lose their arrow instead of keeping a stale one.
				foreach (var dataGridColumn in DataGridLicenses.Columns)
				{
					// set all sort directions to none for all columns
					dataGridColumn.SortDirection = null;

					// Columns are matched by SortMemberPath; a column whose path has no sort
					// description stays unsorted.
					var sortDescription = ViewModel.Licenses.SortDescriptions.GetSortDescription(dataGridColumn.SortMemberPath);

					if (sortDescription != null)
					{
						dataGridColumn.SortDirection = sortDescription.Value.Direction;
					}

				}
			}

			catch (Exception exception)
			{
				// Failures are logged and swallowed, so a sync error leaves the arrows out of date
				// but never breaks the view.
				SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, nameof(UpdateSortDirection));
			}
		}
		public LicenseOverviewView()
		{
			InitializeComponent();
		}
	}
}
