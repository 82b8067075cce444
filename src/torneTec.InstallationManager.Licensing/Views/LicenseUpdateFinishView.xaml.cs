/*
 * Code-behind for the last step of a license update; it only loads its XAML. The MEF export uses
 * the literal "LicenseUpdateFinishView", not the class name, so any lookup must use that string.
 */
using Prism.Regions;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.InstallationManager.Licensing.ViewModels;
using torneTec.SessionManager;
using System.ComponentModel.Composition;
using System.Windows;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;

namespace torneTec.InstallationManager.Licensing.Views
{
	/// <summary>
	/// Interaction logic for LicenseUpdateFinishView.xaml
	/// </summary>
	[Export("LicenseUpdateFinishView")]	
	public partial class LicenseUpdadteFinishView : LicenseAdministrationBaseView
	{
		public LicenseUpdadteFinishView()
		{
			InitializeComponent();

		}
	}
}
