/*
 * Hosts the licensing view model. MEF injects the model through the imported property's private
 * setter, which stores it as DataContext.
 */
using torneTec.InstallationManager.Licensing.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace torneTec.InstallationManager.Licensing.Views
{
	/// <summary>
	/// Interaction logic for LicensingView.xaml
	/// </summary>
	[Export(typeof(LicensingView))]
	public partial class LicensingView : UserControl
	{
		[Import]
		public LicensingViewModel ViewModel
		{
			get => DataContext as LicensingViewModel;
			// The getter reads the model back from DataContext and returns null if DataContext
			// holds an object of another type.
			private set
			{
				DataContext = value;
            }
		}

		public LicensingView()
		{
			InitializeComponent();                      
		}
	}
}
