using System;
using System.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using torneTec.SetupGen.MasterSetup.Commands.Base;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    /// <summary>
    /// Shows the page that the parameter names in the main window.
    /// </summary>
    public class UriCommand : BaseCommand
    {
        public void Execute(object parameter)
        {
            ((ModernWindow)Application.Current.MainWindow).ContentSource = new Uri(parameter.ToString(), UriKind.Relative);
        }
    }
}
