/*
 * Code-behind that only loads its XAML; MEF exports the view under a string contract equal to its
 * class name, not its type.
 */
using Prism.Regions;
using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
	/// <summary>
	/// Interaction logic for ChooseTargetContainerView.xaml
	/// </summary>
	[Export(nameof(ChooseTargetContainerView))]
	public partial class ChooseTargetContainerView : LicenseAdministrationBaseView
	{
		public ChooseTargetContainerView()
		{
			InitializeComponent();
		}

    }
}
