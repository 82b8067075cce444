/*
 * Code-behind for the first step of a license update. Like the other step views, it only loads its
 * XAML and is exported under its class name as a string contract.
 */
using torneTec.InstallationManager.Licensing.ViewModels;
using torneTec.InstallationManager.Types;
using Prism.Regions;
using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
	/// <summary>
	/// Interaction logic for LicenseUpdateStartView.cs
	/// </summary>
	[Export(nameof(LicenseUpdateStartView))]
	public partial class LicenseUpdateStartView : LicenseAdministrationBaseView
	{		
		public LicenseUpdateStartView()
		{
			InitializeComponent();																
		}		
	}
}
