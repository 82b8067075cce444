/*
 * Code-behind for the closing step of license deactivation. It only initializes its XAML and is
 * exported to MEF by a string contract matching its name.
 */
using torneTec.InstallationManager.Licensing.Properties;
using Prism.Regions;
using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
	/// <summary>
	/// Interaction logic for LicenseDeactivationFinishView.cs
	/// </summary>
	[Export(nameof(LicenseDeactivationFinishView))]
	public partial class LicenseDeactivationFinishView : LicenseAdministrationBaseView
	{
		public LicenseDeactivationFinishView()
		{
			InitializeComponent();
		}
	}
}
