/*
 * Small modal dialog that holds an annotation string, starting empty, and reports confirmation
 * through DialogResult.
 */
using System.Windows;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
  /// <summary>
  /// Interaction logic for CreateLicBaseline.xaml
  /// </summary>
  public partial class CreateLicBaseline : Window
  {
    public CreateLicBaseline()
    {
      Annotation = string.Empty;
      InitializeComponent();
    }

    public string Annotation { get; set; }

    private void buttonCreateBaselineOk_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
    }
  }
}
