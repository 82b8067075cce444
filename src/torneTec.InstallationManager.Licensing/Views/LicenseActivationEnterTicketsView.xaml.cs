/*
 * Code-behind for the ticket entry step of license activation; it loads its XAML and is exported
 * under its class name as a string contract.
 */
using Prism.Regions;
using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
	/// <summary>
	/// Interaction logic for LicenseActivationEnterTicketsView.cs
	/// </summary>
	[Export(nameof(LicenseActivationEnterTicketsView))]
	public partial class LicenseActivationEnterTicketsView : LicenseAdministrationBaseView
	{
		public LicenseActivationEnterTicketsView()
		{
			InitializeComponent();
		}
	}
}
