/*
 * When license activation reaches its finish view, this code warns the user with a message box if
 * any ticket queued for activation applies to an update. Navigation first runs the base handler
 * and then reads the tickets from the view model held in DataContext. Any exception is logged
 * rather than passed back to the navigation caller.
 */
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.InstallationManager.Licensing.ViewModels;
using torneTec.SessionManager;
using Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace torneTec.InstallationManager.Licensing.Views
{
	/// <summary>
	/// Interaction logic for LicenseActivationFinishView.cs
	/// </summary>
	[Export(nameof(LicenseActivationFinishView))]
	public partial class LicenseActivationFinishView : LicenseAdministrationBaseView
	{
		public LicenseActivationFinishView()
		{
			InitializeComponent();
		}

		public override void OnNavigatedTo(NavigationContext navigationContext)
		{
			base.OnNavigatedTo(navigationContext);

			try
			{
				bool showMessage = false;

				// When doing license activation: Handle the update information here (to be able to inform already at a point where it is still possible to cancel) 

				if (DataContext is LicenseActivationViewModel licenseActivationViewModel)
				{
					// The loop stops at the first ticket with AppliesToUpdate set, because one
					// such ticket is enough to show the message. With no tickets, or with a
					// DataContext of another type, showMessage stays false and no box appears.
					foreach (var ticketViewModel in licenseActivationViewModel.TicketsForActivation)
					{
						if (ticketViewModel.AppliesToUpdate)
						{
							showMessage = true;
							break;
						}
					}
				}

				if (showMessage)
				{
					UserInteraction.ShowMessageBox(
						Properties.Resources.LicenseActivationFinishView_Message_LicenseUpdateAvailable, 
						Properties.Resources.LicenseActivationFinishView_DialogCaption_LicenseUpdateAvailable, 
						MessageBoxButton.OK, 
						MessageBoxImage.Exclamation);
				}
			}
			catch (Exception exception)
			{
				// A failure while reading the tickets or showing the box is logged here, so
				// navigation still completes.
				SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, nameof(OnNavigatedTo));
			}
		}
	}
}
