/*
 * Code-behind for the opening step of license deactivation; it loads its XAML and is exported
 * under its class name as a string.
 */
using Prism.Regions;
using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
	/// <summary>
	/// Interaction logic for LicenseDeactivationStartView.cs
	/// </summary>
	[Export(nameof(LicenseDeactivationStartView))]
	public partial class LicenseDeactivationStartView : LicenseAdministrationBaseView
	{		
		public LicenseDeactivationStartView()
		{
			InitializeComponent();																
		}		
	}
}
