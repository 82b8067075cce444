/*
 * Code-behind for the first step of license activation: it only loads its XAML, and MEF exports it
 * under the class name string.
 */
using Prism.Regions;
using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
	/// <summary>
	/// Interaction logic for LicenseActivationStartView.cs
	/// </summary>
	[Export(nameof(LicenseActivationStartView))]
	public partial class LicenseActivationStartView : LicenseAdministrationBaseView
	{
		public LicenseActivationStartView()
		{
			InitializeComponent();			
		}
		
	}

}
